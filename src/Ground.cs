/*
 * Draws the ground's colliders in the Scene view. It draws each edge of an EdgeCollider2D as a
 * yellow line and the outline of a BoxCollider2D as a red rectangle. Both shapes are placed by
 * adding their local coordinates to the object's world position, so rotation and scale are not
 * applied.
 */
using UnityEngine;


public class Ground : MonoBehaviour {
	
	//=====================================================
	//
	// 初期化
	//
	//=====================================================
	void Start () {
		
	}


	//=====================================================
	//
	// Gizmos　当たり判定を確認できるようにする
	//
	//=====================================================
	void OnDrawGizmos() {

		// エッジコライダーを取得
		EdgeCollider2D edgeCol = GetComponent<EdgeCollider2D> ();
		// Both colliders are looked up; each one is drawn only if present, so an object may have
		// either, both or neither.
		BoxCollider2D boxCol = GetComponent<BoxCollider2D> ();
		Transform trans = GetComponent<Transform> ();

		// EdgeColliderが空でなければ（nilチェック）
		if (edgeCol != null) {
			int idx = 0;
			// Each point except the last is joined to the next. Four points give three segments,
			// and idx advances only when a segment is drawn.
			foreach (Vector2 p in edgeCol.points) {

				// ラストの点でなければ直線を引く
				if (idx != edgeCol.points.Length - 1) {

					// 始点
					Vector3 start = new Vector3 (p.x + trans.position.x,
						p.y + trans.position.y,
						0f);

					// 終点
					Vector3 end = new Vector3 (edgeCol.points [idx+1].x + trans.position.x,
						edgeCol.points [idx+1].y + trans.position.y,
						0f);

					// 線の色を黄色に
					Gizmos.color = Color.yellow;

					// 直線を引画く
					Gizmos.DrawLine (start, end);

					idx++;
				}
			}
		}


		// BoxColliderが空でなければ（nilチェック）
		if (boxCol != null) {

			// 変数宣言
			float offsetX = boxCol.offset.x;
			// The corners are the position plus or minus half the size, shifted by the offset. A
			// size of (4,2) at x=10, y=0 with no offset gives x 8 and 12, and y -1 and 1.
			float offsetY = boxCol.offset.y;

		// 四角を描く場合には左上から順番に線を引いていく

			// 左上
			Vector3 upLeft = new Vector3 (trans.position.x - boxCol.size.x / 2f + offsetX,
				trans.position.y + boxCol.size.y / 2f + offsetY,
				0f + offsetX);

			// 左下
			Vector3 downLeft = new Vector3 (trans.position.x - boxCol.size.x / 2f + offsetX,
				trans.position.y - boxCol.size.y / 2f + offsetY,
				0f + offsetX);

			// 右下
			Vector3 downRight = new Vector3 (trans.position.x + boxCol.size.x / 2f + offsetX,
				trans.position.y - boxCol.size.y / 2f + offsetY,
				0f + offsetX);

			// 右上
			Vector3 upRight = new Vector3 (trans.position.x + boxCol.size.x / 2f + offsetX,
				trans.position.y + boxCol.size.y / 2f + offsetY,
				0f + offsetX);


			// 線の色を赤にして設定
			Gizmos.color = Color.red;


			// The four edges are drawn in order: left, bottom, right, top.
			Gizmos.DrawLine (upLeft, downLeft);

			Gizmos.DrawLine (downLeft, downRight);

			Gizmos.DrawLine (downRight, upRight);

			Gizmos.DrawLine (upRight, upLeft);


		}
	}
}
