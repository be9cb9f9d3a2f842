/*
 * Closing this popup first opens the title and then runs the shared close steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndPopUp : DefaultPopUp
{

	//ゲームをタイトルに戻す
	public override void ClickClose()
	{
		AppManager instAM = AppManager.Instance;
		instAM.OpenTitle();

        base.ClickClose();
    }
}
