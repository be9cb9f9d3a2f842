/*
 * Stationary coin that spins while visible and awards the small-point reward for card 105 when
 * collected.
 */
using UnityEngine;

// 左右に移動しない
// 自分で回転する
public class PointCoin : ItemDefault {
	bool isRendered = false;

	void Update () {

		// Rotation
		// 描画されている時だけ動く！
		if (!isRendered) return;

		// The angle is read from CourseManager's shared value, so every visible point coin shows
		// the same rotation.
		transform.localRotation = Quaternion.Euler(0, SingletonMonoBehaviour<CourseManager>.Instance.pointCoinRy, 0);
	}

	void OnWillRenderObject() {
		// Spinning starts only after the main camera has rendered the coin, and the flag is never
		// cleared.
		if (Camera.current.tag == "MainCamera")
			isRendered = true;
	}

	void OnBecameInvisible () {
		// 消す
		Destroy (gameObject);
	}



    protected override void EffectItem()
    {
		CalExpAndComboByCardId (105);

		SoundManager.SeOut(SeDataIndex.POINT_SMALL);
    }
}
