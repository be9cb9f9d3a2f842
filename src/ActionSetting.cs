/*
 * Holds tunable movement and camera values as static fields and works out the run speed.
 */
using UnityEngine;

public class ActionSetting {

    public static float RiderSpeed = 7.8f;
	public static float ShakarikiSpeed = 10.4f;

    public static float RiderJumpPower = 680;

    public static float CameraOffsetX = 4.3f;
    public static float CameraOffsetY = 3.1f;
    public static float CameraSize = 4.7f;

	/// <summary>
	/// A fixed 10.4 while isShakarikiSports is set; otherwise 0.4 faster per combo level, e.g.
	/// level 3 gives 7.8 + 2 × 0.4 = 8.6.
	/// </summary>
	public static float RideSpeedByLevel() {
		if (SingletonMonoBehaviour<Rider>.Instance.isShakarikiSports)
			return ShakarikiSpeed;

        return RiderSpeed + (RiderComboManager.level-1) * 0.4f;
    }
}
