/*
 * Collecting the item awards combo and experience for card 107, then boosts the rider for that
 * card's effect time.
 */
using UnityEngine;


public class BoosterCoin : MovingItemDefault {

    protected override void EffectItem()
    {
		CalExpAndComboByCardId (107);
        SingletonMonoBehaviour<Rider>.Instance.BoostByBoosterCoin (CalEffectiveTime(107));

        SoundManager.SeOut(SeDataIndex.ENERGY_ITEM);
    }
}
