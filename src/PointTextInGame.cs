/*
 * Moves a floating "+points" label left at the rider's speed and up 1.5 units per frame once it
 * has been placed, and destroys it when it passes x = -640.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointTextInGame : MonoBehaviour {
    #region member
    private bool isStart = false;
    #endregion

    void Start() {
    }
    void Update() {
        // Stays still until SetPosAndStartAnimation gives it a start position.
        if (!isStart) {
            return;
        }
        Vector3 currentPos = gameObject.transform.localPosition;
        if (currentPos.x < -640) {
            Destroy(gameObject);
        } else {
            gameObject.transform.localPosition = new Vector3(currentPos.x - ActionSetting.RiderSpeed, currentPos.y + 1.5f);
        }
    }
    public void SetPosAndStartAnimation(Vector3 pos) {
        isStart = true;
        gameObject.transform.localPosition = pos;
    }
}
