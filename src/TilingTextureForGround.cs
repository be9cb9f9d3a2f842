/*
 * On start, covers the object's BoxCollider2D width with child ground tiles laid end to end by
 * sprite width. When isNigiyakashi is set, it also adds ten guard rails spaced evenly across that
 * width behind the ground.
 */
using UnityEngine;

public class TilingTextureForGround : MonoBehaviour
{

    public GameObject tilePrefab;

    // ボックスコライダー
    private BoxCollider2D box;

    public bool isNigiyakashi = true;


    // Use this for initialization
    void Start()
    {
        // ボックスコライダーを取得する
        box = this.gameObject.GetComponent<BoxCollider2D>();

        // Step size is the prefab sprite's rendered width, which must be positive for the loop to
        // end.
        float tileWidth = tilePrefab.GetComponent<SpriteRenderer>().bounds.size.x;

        float i = 0;
        // A 10-wide box with tiles 2 wide places tiles at i 0, 2, 4, 6 and 8, each shifted by 0.5.
        while(i < box.size.x)
        {
            // 子要素を作る
            var obj = (GameObject)Instantiate(tilePrefab);
            obj.name = "tile_" + i;
            // 地面のゲームオブジェクトの子要素にする。
            obj.transform.SetParent(this.gameObject.transform);

            // ポジションを配置する。
            obj.transform.localPosition = new Vector3(i+0.5f, 0.01f, 0f);
            // A slight oversize so neighbouring tiles overlap and leave no visible seams.
            obj.transform.localScale = new Vector3(1.02f, 1.02f);

            i += tileWidth;
        }

        if (isNigiyakashi)
        {
            int count = 10;
            // Ten rails, each a tenth of the width apart, starting at local x 0.
            float width = box.size.x / count;
            for (var j = 0; j < count; j++)
            {
                // 子要素を作る
                var obj = (GameObject)Instantiate(Resources.Load("Prefab/Game/CourseObject/GuardRail"));
                // 地面のゲームオブジェクトの子要素にする。
                obj.transform.SetParent(this.gameObject.transform);

                // ポジションを配置する。
                obj.transform.localPosition = new Vector3(j * width, 0, 6.0f);
                obj.transform.localScale = new Vector3(1.2f, 1.0f);


            }
        }
    }

}
