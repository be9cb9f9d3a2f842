/*
 * Pulls items toward the rider when they enter this trigger. An item-layer object that has no
 * Rigidbody2D gets one without gravity, is pushed toward the rider's current position, and is then
 * handed to ItemDefault.EraseRigidBody.
 */
using UnityEngine;

public class MagnetArea : MonoBehaviour {
    
    void OnTriggerEnter2D(Collider2D col)
    {
		// アイテムであれば、ライダーに引き寄せられる！
		if(col.gameObject.layer == LayerMask.NameToLayer("Item") && col.gameObject.GetComponent<Rigidbody2D>() == null)
        {
			// RigitBodyを設定
			Rigidbody2D rigidbody = col.gameObject.AddComponent<Rigidbody2D> ();

			// With gravity off, the added force alone sets the item's path.
			rigidbody.gravityScale = 0;
			// This is the vector from the item to the rider. It is not normalised, so an item
			// twice as far away gets twice the push.
			Vector2 relativeForce = new Vector2 (SingletonMonoBehaviour<Rider>.Instance.transform.position.x - col.gameObject.transform.position.x, SingletonMonoBehaviour<Rider>.Instance.transform.position.y - col.gameObject.transform.position.y);
            
            rigidbody.AddForce(relativeForce*500f);
			// The Rigidbody2D check above means each item is pulled only once; later entries are
			// skipped. The item must carry an ItemDefault component.
			col.gameObject.GetComponent<ItemDefault> ().EraseRigidBody ();
    
        }
    }
}
