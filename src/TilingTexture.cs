/*
 * On start, fills the object's BoxCollider2D width with child tiles placed at odd local x
 * positions 1, 3, 5 and so on.
 */
using UnityEngine;

public class TilingTexture : MonoBehaviour
{

    public GameObject tilePrefab;

    // ボックスコライダー
    private BoxCollider2D box;
    public int rowNomber = 1;


    // Use this for initialization
    void Start()
    {
        // ボックスコライダーを取得する
        box = this.gameObject.GetComponent<BoxCollider2D>();

        // The count comes from the collider width over the prefab's x scale. Width 10 with scale 1
        // gives 10, so tiles go at x 1, 3, 5, 7 and 9.
        for (int i = 1; i < Mathf.RoundToInt(box.size.x / tilePrefab.transform.localScale.x); i += 2)
        {
            // 子要素を作る
            var obj = (GameObject)Instantiate(tilePrefab);
            obj.name = "tile_" + i;
            // 地面のゲームオブジェクトの子要素にする。
            obj.transform.SetParent(this.gameObject.transform);

            // ポジションを配置する。
            obj.transform.localPosition = new Vector3(i,0.01f,0f);

        }
    }

}
