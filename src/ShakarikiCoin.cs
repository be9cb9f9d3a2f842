/*
 * Collecting the item awards combo and experience for card 306 and starts the rider's timed effect
 * for that card's duration.
 */
using UnityEngine;

public class ShakarikiCoin : MovingItemDefault {
	protected override void EffectItem () {
		CalExpAndComboByCardId (306);
		SingletonMonoBehaviour<Rider>.Instance.ShakarikiSportsByShakarikiCoin (CalEffectiveTime(306));

		SoundManager.SeOut(SeDataIndex.ENERGY_ITEM);
	}
}
