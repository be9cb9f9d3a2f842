/*
 * Collecting the item awards combo and experience for card 303 and spawns the companion named
 * "Poppypipopapo".
 */
using UnityEngine;

public class PoppyCoin : MovingItemDefault {

	protected override void EffectItem () {
		CalExpAndComboByCardId (303);
		SingletonMonoBehaviour<CourseManager>.Instance.CreateCompanion ("Poppypipopapo");

		SoundManager.SeOut (SeDataIndex.ENERGY_ITEM);
	}
}
