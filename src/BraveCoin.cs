/*
 * Collecting the item awards combo and experience for card 302 and spawns the companion named
 * "Brave".
 */
using UnityEngine;

public class BraveCoin : MovingItemDefault {

	protected override void EffectItem () {
		CalExpAndComboByCardId (302);
		SingletonMonoBehaviour<CourseManager>.Instance.CreateCompanion ("Brave");

		SoundManager.SeOut (SeDataIndex.ENERGY_ITEM);
	}
}
