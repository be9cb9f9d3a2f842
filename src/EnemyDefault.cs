/*
 * The base class for course enemies: they move only after the main camera has rendered them and
 * are removed as soon as they leave view. Destroy is the kill path, which grants the reward
 * through DestroyExperimence, spawns a flash and a score pop, and then removes the object. Damage
 * is the penalty path, which cuts the combo. Subclasses override the reward and penalty amounts.
 */
using UnityEngine;

public class EnemyDefault : MonoBehaviour {
	public Rigidbody2D body;
	public float speed;

	protected bool isRendered;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Destroy() {
		DestroyExperimence();
		DestroyParticle();
		// The effects are spawned before removal because they read this object's parent and
		// position.
		Destroy(this.gameObject);
	}

	/**ノーマルのバグスターはデストロイと同時にのみ経験値加算 **/
	protected virtual void DestroyExperimence() {
		RiderComboManager.AddCombo(10f);
		PointManager.Instance.AddPointWithCombo(10);
	}

	/**エリートバグスター用に経験値加算メソッドを作った**/
	protected void CalExpAndComboByCardId(int id) {
		// Combo and points come from the card's ItemInformation entry instead of the fixed 10s
		// above.
		RiderComboManager.AddCombo(ItemInformation.GetInfo(id).combo);
		PointManager.Instance.AddPointWithCombo(ItemInformation.CalExp(id));
	}

	public virtual void Damage() {
		RiderComboManager.CutCombo(100);
	}

	protected virtual void DestroyParticle() {
		GameObject objDestroyParticle = (GameObject)Instantiate(Resources.Load("Prefab/Game/DestroyEnemyFlash"));
		// The enemy must have a parent; the effects are attached to it so they outlive the enemy.
		objDestroyParticle.transform.SetParent(this.gameObject.transform.parent.transform);
		objDestroyParticle.transform.localScale = new Vector3(1, 1, 1);
		Vector3 objPos = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y + 0.5f, -1f);
		objDestroyParticle.transform.localPosition = objPos;

		//ポイントアップフラッシュ 
		string replaceUrl = "_Hit";
		float popSize = 0.5f;
		// A hitCombo of 1 gives Great at 0.7 scale, 2 or more gives Perfect at 1.0, and anything
		// else gives Hit at 0.5, each with its own sound.
		if(RiderComboManager.hitCombo == 1) {
			SoundManager.SeOut(SeDataIndex.DESTROY_GREAT);
			replaceUrl = "_Great";
			popSize = 0.7f;
		}
		else if(RiderComboManager.hitCombo >= 2) {
			replaceUrl = "_Perfect";
			popSize = 1.0f;
			SoundManager.SeOut(SeDataIndex.DESTROY_PERFECT);
		}
		else {
			SoundManager.SeOut(SeDataIndex.DESTROY_HIT);
		}

		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/Game/GamePopFont/GamePopFont" + replaceUrl));
		obj.transform.SetParent(this.gameObject.transform.parent.transform);
		obj.transform.localPosition = objPos;
		obj.GetComponent<PopGameFont>().StartPop(popSize);
	}

	void FixedUpdate () {
		if(!GameManager.IsPlaying || isRendered == false) {
			return;
		}

		body.velocity = new Vector2(speed, body.velocity.y);
	}

	void OnWillRenderObject() {
		if(Camera.current.tag == "MainCamera") {
			this.isRendered = true;
		}
	}

	void OnBecameInvisible() {
		Destroy(this.gameObject);
	}

}
