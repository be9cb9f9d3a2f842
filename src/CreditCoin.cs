/*
 * Collecting the item either opens the credit-coin popup or adds one credit directly, then plays
 * the pickup sound and marks the first-credit-coin tutorial step once.
 */
using UnityEngine;

public class CreditCoin : MovingItemDefault {

    protected override void EffectItem()
    {
        // && binds tighter than ||, so the DEBUG market always takes the popup path, while
        // OPEN_MARKET takes it only when an ad movie is prepared.
        if(SingletonMonoBehaviour<AppManager>.Instance.market == AppManager.MARKET.OPEN_MARKET && SingletonMonoBehaviour<AppManager>.Instance.IsPreparedAdMovie() || SingletonMonoBehaviour<AppManager>.Instance.market == AppManager.MARKET.DEBUG)
        {
            PopUpManager.CreditCoinPopUp();
        }
        else
        {
            DataManager.AddCredit(1);
            SingletonMonoBehaviour <PointManager>.Instance.UpdateCreditTx();
        }
        
        
        SoundManager.SeOut(SeDataIndex.ENERGY_ITEM);

        // The tutorial call runs only on the first pickup, while the flag is still false.
        if (!TutorialManager.IsFirstGetCreditCoin)
        {
            TutorialManager.FirstGetCreditCoin();
        }
    }
}
