/*
 * Base behaviour for collectible items. A trigger hit from an object tagged "Rider" applies
 * EffectItem, spawns the flash particle and destroys the item. Subclasses override EffectItem and
 * use the card-id helpers, which get combo, experience and duration from ItemInformation.
 * EraseRigidBody is how a magnet pull hands an item over: it sets isMagneted and, shortly after,
 * makes the body kinematic.
 */
using UnityEngine;

public class ItemDefault : MonoBehaviour {

	// 磁石に吸い寄せられる状態かどうか
	protected bool isMagneted;


	//======================================================
	//
	// 何かに当たった際に判定
	//
	//======================================================
	void OnTriggerEnter2D(Collider2D col) {

		// Only an object tagged "Rider" triggers the pickup; any other collider is ignored.
		if (col.gameObject.tag == "Rider") {
			EffectItem ();
			// The particle is spawned before Destroy, so it can read this item's parent and
			// position.
			DestroyParticle ();

			Destroy(gameObject);
		}
	}

	//==================================
	// アイテムの効果
	//==================================
	protected virtual void EffectItem() {
        // コンボ数に５加算
        RiderComboManager.AddCombo(5f);

		// ポイントの取得＆コンボ加算
		SingletonMonoBehaviour<PointManager>.Instance.AddPointWithCombo(5ul);
		

	}

	// 引き当てたカード情報からコンボ＆経験値を取得する。
	//======================================
	protected void CalExpAndComboByCardId(int id) {
		// コンボ
		RiderComboManager.AddCombo(ItemInformation.GetInfo(id).combo);
		// 経験値
		SingletonMonoBehaviour<PointManager>.Instance.AddPointWithCombo(ItemInformation.CalExp(id));
	}

	// カードIDから取得時間を割り出す！
	//======================================
	protected float CalEffectiveTime(int id) {
		// The duration comes straight from ItemInformation for that card id and is passed on to
		// the rider's timed effects.
		return ItemInformation.CalEffectiveTime(id);
	}

	//===========================
	// 消滅する際に
	//===========================
	protected virtual void DestroyParticle() {
		// エフェクトオブジェクトの生成
		GameObject particle = Instantiate (Resources.Load("Prefab/Game/EnergyFlash")) as GameObject;

		// ステージオブジェクトの親要素に子要素として登録
		particle.transform.SetParent ( gameObject.transform.parent.transform );
		// The particle is parented to this item's parent with unit scale, at the item's x and y
		// but at z -1.
		particle.transform.localScale = new Vector3 (1f, 1f, 1f );
		particle.transform.localPosition = new Vector3 (gameObject.transform.localPosition.x,gameObject.transform.localPosition.y,-1f);
	}

	//===========================
	//	アイテムが画面外に出た時
	//===========================
	void OnBecameInvisible () {
		// Leaving every camera's view also removes the item.
		Destroy (gameObject);
	}

    public void EraseRigidBody()
    {
		// isMagneted takes effect at once, so moving subclasses stop their own motion from this
		// point on.
		isMagneted = true;
		// EraseRigid runs 0.09 s later, giving the force added in MagnetArea a short time to act
		// before the body turns kinematic.
		Invoke ("EraseRigid", 0.09f);
    }

	void EraseRigid() {
		Rigidbody2D rb = GetComponent<Rigidbody2D> ();

		isMagneted = true;

		if (rb != null) {
            // A kinematic body stops responding to forces. The null check covers items that never
            // got a Rigidbody2D.
            rb.isKinematic = true;
        }
	}
}
