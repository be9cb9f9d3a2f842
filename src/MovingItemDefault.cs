/*
 * Items that drift sideways and bob up and down, but only while play is running and after the main
 * camera has rendered them. FixedUpdate moves each item by speedX on x per step and sets y on a
 * sine wave around the first y it records. The motion stops once a magnet sets isMagneted.
 */
using UnityEngine;

// 左右に移動する
// 上下に弾ける
// 描画されている時だけ作動する
public class MovingItemDefault : ItemDefault {

    /// <summary>
    /// Bob amplitude: the item moves up to 1.2 units above and below its starting y.
    /// </summary>
    const float POS_Y = 1.2f;

    // メインカメラに描画されたかどうか
    protected bool isRendered = false;

    // 初期のY座標
    protected float posY = 0f;

	// 上下に動かす為のループ変数
	protected float loopR;

	// 上昇下降判定
	protected bool isUp;

	// アイテムを前方に動かすスピード
	protected float speedX = 0.04f;


	//=========================================
	//	初期化
	//=========================================
	void Start () {
		// A random starting phase from 0 to 10 keeps neighbouring items from bobbing in step.
		loopR = Random.value * 10f;
	}


	//======================================================
	//
	// 何かに当たった際に判定
	//
	//======================================================
	void OnTriggerEnter2D(Collider2D col) {

		if (col.gameObject.tag == "Rider") {
			EffectItem ();
			DestroyParticle ();

			Destroy(gameObject);
		}
	}


	//=========================================
	//	フレーム生成
	//=========================================
	void FixedUpdate () {
		// Items stay still until the main camera has rendered them and while the game is not
		// playing.
		if (GameManager.IsPlaying == false || !isRendered)
			return;

        // Once magneted, the Rigidbody2D's motion is left to run without being overwritten here.
        if (isMagneted)
            return;

		Vector3 pos = gameObject.transform.localPosition;

        // 初期のY座標を保持する
        if (posY == 0f) posY = pos.y;

        // The sine phase advances by 2.2 per second of deltaTime, so one full bob lasts about
        // 2π/2.2 ≈ 2.9 s. The item is placed at z -0.1.
        gameObject.transform.localPosition = new Vector3(pos.x + speedX,
                                                         posY + Mathf.Sin((loopR += Time.deltaTime * 2.2f)) * POS_Y, -0.1f);
	}

	void OnWillRenderObject() {
		// The flag only latches on; nothing here resets it.
		if (Camera.current.tag == "MainCamera")
			isRendered = true;
	}
}
