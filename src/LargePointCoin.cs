/*
 * Collecting the item awards combo and experience for card 106 and plays the large-point sound.
 */
using UnityEngine;

public class LargePointCoin : MovingItemDefault
{
    protected override void EffectItem()
    {
        CalExpAndComboByCardId (106);

		SoundManager.SeOut (SeDataIndex.POINT_LARGE);
    }
}
