/*
 * Collecting the item awards combo and experience for card 202 and makes the rider invincible for
 * that card's effect time.
 */
using UnityEngine;

public class MutekiCoin : MovingItemDefault
{
    protected override void EffectItem()
    {

		CalExpAndComboByCardId (202);
        SingletonMonoBehaviour<Rider>.Instance.InvincibleByMutekiCoin (CalEffectiveTime(202));

		SoundManager.SeOut(SeDataIndex.ENERGY_ITEM);
    }
}
