/*
 * Shows a card's details. SetCardById fills the texts and builds a rich-text list of parameters
 * whose lines depend on the card type. It also keeps the id so that closing the popup can start
 * the matching tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPopUp : DefaultPopUp
{
    //チュートリアル分岐のために、必要なもの

    //ポップアップされているカードのID
    private int id;

    //UI系
    public Text Name;
	public Text LvTx;
	public Text ParamTx;
	public Image Icon;

    // Use this for initialization
    void Start()
	{

	}

	//アイテムのIDからポップアップのデータをセットする
	public void SetCardById(int cardId)
	{

        //チュートリアル分岐のため、IDを取得
        id = cardId;

		// The level shown is the number of copies owned, so 0 for a card not yet obtained.
		int lv = ItemManager.SumOwnCard(cardId);
		ItemData itemData = ItemInformation.GetInfo(id);

		Name.text = itemData.name;
		LvTx.text = lv.ToString();
		SetMessage(itemData.description);
		Icon.sprite = ItemInformation.GetCardSprite(cardId);

		// Auto charge is the per-card rate times the copies owned; for example, a rate of 3 with 4
		// copies shows 12pt.
		string param = MakeParamString("オートチャージ", (ItemManager.ReturnAutoPointByCard(cardId) * lv).ToString("N0") + "pt");

		if (itemData.type == ItemData.TYPE.UPGRADE)
		{
            param += MakeParamString(itemData.mainParam, PointFormatter.N0(ItemInformation.CalExp(cardId)) + "pt");
		}
		//自動ポイントガチャタイプ(exp、自働ポイントの有効期限(time)、
		else if (itemData.type == ItemData.TYPE.GAIN_POINT)
		{
			//共通のexpとtime
			//スーパーレアは同行時間を計算するために場合分け
			float time = (cardId < 300 ? ItemInformation.CalEffectiveTime(cardId) : ItemInformation.CalCompanionTime(cardId));
			// Cards below 300 show their effective time and super rares their companion time, each
			// with one decimal place.
			param += MakeParamString(itemData.mainParam, time.ToString("F1") + "秒");
			param += MakeParamString("取得ポイント", PointFormatter.N0(ItemInformation.CalExp(cardId)) + "pt");
		}

		//その他のタイプ
		else
		{
			string param2Type = ItemInformation.GetParamType2(cardId);
			// Other types add a line only when GetParamType2 returns non-empty text.
			if (param2Type != string.Empty)
			{
				param += MakeParamString(itemData.mainParam, param2Type);
			}
		}

		ParamTx.text = param;
    }

    //渡された２つのオブジェクトを、画面描画用に編集して返す
    private string MakeParamString(string subject,string param)
    {
        // Each entry takes two lines: the label, then the value wrapped in a Unity rich-text green
        // colour tag.
        return subject + "\n<color=\"green\">" + param + "</color>\n";
    }

    //クリックされた
    public override void ClickClose()
	{
		// The shared close runs first, and the tutorial checks follow.
		base.ClickClose(); //上位クラスを呼び出してから～


        // At most one tutorial starts per close. The draw tutorial has priority, then the
        // SHAKRIKI_DAD tutorial, then the POPPY_MASTER tutorial, each only while its flag is still
        // unset.
        if (!TutorialManager.IsPlayedGatya)
        {
            //　まだガチャを引いていない場合はガチャを引いてもらうチュートリアル
            TutorialManager.PlayedGatyaTutorial();
        }
        //ガチャのできかたゲットゲット！の場合はポーズに関するチュートリアル
        else if (id == (int)ItemData.ID.SHAKRIKI_DAD
                    && !TutorialManager.IsOwnedShakarikiSports)
        {
            TutorialManager.OwnedShakarikiTutorial();
        }
        //ポピーゲットの場合はタイムポイントに関するチュートリアル
        else if (id == (int)ItemData.ID.POPPY_MASTER
                    && !TutorialManager.IsOwnedPoppy)
        {
            TutorialManager.OwnedPoppyTutorial();
        }
	}
}
