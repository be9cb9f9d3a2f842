/*
 * Weapon hit area: any enemy entering this trigger is destroyed through Rider.DestroyEnemy,
 * raising the hit combo, with a hammer or sword sound chosen from the rider's unlocked weapon.
 */
using UnityEngine;

public class WeaponArea : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            SingletonMonoBehaviour<Rider>.Instance.DestroyEnemy(col.gameObject);
            // SEを鳴らす
            if (SingletonMonoBehaviour<Rider>.Instance.unlockWeapon == Rider.WEAPON.HAMMER)
            {
                SoundManager.SeOut(SeDataIndex.BLOW_HAMMER);
            }
            else if(SingletonMonoBehaviour<Rider>.Instance.unlockWeapon == Rider.WEAPON.SWORD)
            {
                SoundManager.SeOut(SeDataIndex.BLOW_SWORD);
            }
        }
    }
}
