/*
 * Collecting the item awards combo and experience for card 304 and spawns the companion named
 * "Snipe".
 */
using UnityEngine;

public class SnipeCoin : MovingItemDefault {
	protected override void EffectItem () {
		CalExpAndComboByCardId (304);
		SingletonMonoBehaviour<CourseManager>.Instance.CreateCompanion ("Snipe");

		SoundManager.SeOut (SeDataIndex.ENERGY_ITEM);
	}
}
