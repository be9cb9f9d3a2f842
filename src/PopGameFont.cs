/*
 * Pop-in effect for a sprite. After StartPop, the scale grows from zero by 0.05 per frame. Past
 * three quarters of the target, the sprite fades out and is destroyed once alpha goes below zero.
 * It is also destroyed when it goes off screen.
 */
using UnityEngine;

public class PopGameFont : MonoBehaviour
{
    bool isStartPop;
    SpriteRenderer render;
    float targetScale = 0.8f;
    float speed = 0.05f;

    // Start is called before the first frame update
    void Start()
    {
        // Update uses the cached renderer, so the object needs a SpriteRenderer.
        render = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// スケールはフロートで拡大する！
    /// </summary>
    public void StartPop(float _targetScale=0.8f)
    {
        isStartPop = true;
        // Scale is reset to zero so each pop starts from nothing; _targetScale only decides when
        // fading begins.
        this.transform.localScale = new Vector3(0, 0, 0);

        targetScale = _targetScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStartPop) return;

        float scale = this.transform.localScale.x;
        // The growth is a fixed step per frame with no time scaling, and it does not stop at
        // targetScale.
        scale += speed;

        float alpa = render.color.a;
        // Destruction happens on the frame after alpha first drops below zero.
        if (alpa < 0)
        {
            Destroy(this.gameObject);
        }
        else if (scale > targetScale / 4 * 3)
        {
            // Each frame this cuts alpha by 0.06 and sets RGB to white. With a target of 0.8,
            // fading begins once scale passes 0.6, and from full alpha it takes about 17 frames to
            // go below zero.
            this.render.color = new Color(1, 1, 1, alpa - speed * 1.2f);
        }

        this.transform.localScale = new Vector3(scale, scale, scale);
    }


    // 画面外に行ったら削除する！
    void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
}
