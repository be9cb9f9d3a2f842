/*
 * Collecting the item awards combo and experience for card 104 and starts the rider's magnet for
 * that card's effect time.
 */
using UnityEngine;

public class MagnetCoin : MovingItemDefault
{
    protected override void EffectItem()
    {
		CalExpAndComboByCardId (104);
        SingletonMonoBehaviour<Rider>.Instance.MagnetByMagnetCoin (CalEffectiveTime(104));

        SoundManager.SeOut(SeDataIndex.ENERGY_ITEM);
    }
}
