/*
 * Moves this object, the tag constant suggesting the main camera, to track the rider. It follows
 * the target's x with a fixed offset, uses a fixed y, and updates only while the game is playing
 * or paused. It also hosts effects parented to it: a card rainbow and the level-up belt animation
 * that Rider.LevelUp triggers through StartBeltAnimation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RiderFollower : SingletonMonoBehaviour<RiderFollower>
{

    public const string MAIN_CAMERA_TAG_NAME = "MainCamera";

    public Transform target;
    // Use this for initialization
    void Start()
    {
        SetPosition();
    }

    public void StartCardRainbow()
    {
        Debug.Log("Start card");
        GameObject rainbow = Instantiate(Resources.Load("Prefab/Game/CardRainbow")) as GameObject;
        // The prefab's own local position is saved and reapplied after parenting, so it ends up at
        // that offset from the follower.
        Vector3 lPos = rainbow.transform.localPosition;
        rainbow.transform.SetParent(gameObject.transform); //　自分の子供にする
        rainbow.transform.localPosition = lPos;
    }

    public void StartBeltAnimation()
    {
        StartCoroutine("BeltAnimation");
    }
    /// <summary>
    /// Sequence: show the belt, wait 0.5 s, trigger Open with a sound, wait 0.5 s, pop the level-up
    /// text for 2 s, then fade the belt and destroy it.
    /// </summary>
    IEnumerator BeltAnimation()
    {
        GameObject belt = Instantiate(Resources.Load("Prefab/Belt_Animation")) as GameObject;
        belt.transform.SetParent(gameObject.transform);
        belt.transform.localPosition = new Vector3(0, 1);
        belt.transform.localScale = new Vector3(0.8f, 0.8f);
        yield return new WaitForSeconds(0.5f);
        belt.GetComponent<Animator>().SetTrigger("Open");
        SoundManager.SeOut(SeDataIndex.BELT_SWITCH);
        yield return new WaitForSeconds(0.5f);
        GameObject font = Instantiate(Resources.Load("Prefab/Game/GamePopFont/GamePopFont_Levelup")) as GameObject;
        font.transform.SetParent(gameObject.transform);
        font.transform.localPosition = new Vector3(0f, 2f, -1);
        font.GetComponent<PopGameFont>().StartPop(2f);

        SpriteRenderer render = belt.GetComponent<SpriteRenderer>();
        // Alpha drops by 0.08 every 0.05 s, so from 1 it takes 13 steps, about 0.65 s, before
        // reaching 0 or below. Colour is also forced to white.
        while (render.color.a > 0)
        {
            float currentAlpha = render.color.a;
            render.color = new Color(1, 1, 1, currentAlpha - 0.08f);
            yield return new WaitForSeconds(0.05f);
        }
        Destroy(belt);
    }

    // Update is called once per frame
    void Update()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance.sequence == GameManager.SEQUENCE.PLAYING ||
            SingletonMonoBehaviour<GameManager>.Instance.sequence == GameManager.SEQUENCE.PAUSE)
        {
            SetPosition();
        }
    }
    private void SetPosition()
    {
        // Only x follows the target; y is the fixed camera offset, so jumps do not move it
        // vertically.
        this.transform.localPosition = new Vector3(target.localPosition.x + ActionSetting.CameraOffsetX, ActionSetting.CameraOffsetY, target.localPosition.z);
    }
}
