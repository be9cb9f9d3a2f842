/*
 * A tuning panel whose five sliders show and edit the rider and camera values held statically in
 * ActionSetting, each with a text label. Start loads the sliders from ActionSetting, and
 * MoveSlider writes all five back whenever any slider moves, so changes take effect in play at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI_Pause : MonoBehaviour
{
	public Slider riderSpeedSlider;
	public Slider riderJumpSlider;
	public Slider cameraOffsetXSlider;
	public Slider cameraOffsetYSlider;
	public Slider cameraSizeSlider;

	public Text riderSpeedTx;
	public Text riderJumpTx;
	public Text cameraOffsetXTx;
	public Text cameraOffsetYTx;
	public Text cameraSizeTx;


	void Start ()
	{
		// Speed is read from RideSpeedByLevel but written back to RiderSpeed.
		this.riderSpeedSlider.value = ActionSetting.RideSpeedByLevel();
		this.riderJumpSlider.value = ActionSetting.RiderJumpPower;
		this.cameraOffsetXSlider.value = ActionSetting.CameraOffsetX;
		this.cameraOffsetYSlider.value = ActionSetting.CameraOffsetY;
		this.cameraSizeSlider.value = ActionSetting.CameraSize;

		this.UpdateText();
	}

	private void UpdateText() {

		this.riderSpeedTx.text = this.riderSpeedSlider.value.ToString();
		this.riderJumpTx.text = this.riderJumpSlider.value.ToString();
		this.cameraOffsetXTx.text = this.cameraOffsetXSlider.value.ToString();
		this.cameraOffsetYTx.text = this.cameraOffsetYSlider.value.ToString();
		this.cameraSizeTx.text = this.cameraSizeSlider.value.ToString();
	}

	public void MoveSlider() {
		// All five values are written on every move, not just the slider that changed.
		ActionSetting.RiderSpeed = this.riderSpeedSlider.value;
		ActionSetting.RiderJumpPower = this.riderJumpSlider.value;
		ActionSetting.CameraOffsetX = this.cameraOffsetXSlider.value;
		ActionSetting.CameraOffsetY = this.cameraOffsetYSlider.value;
		ActionSetting.CameraSize = this.cameraSizeSlider.value;
		this.UpdateText();
		// Camera size is also applied directly to the main camera, which is found by tag on each
		// call.
		GameObject.FindWithTag("MainCamera").GetComponent<Camera>().orthographicSize = this.cameraSizeSlider.value;
	}
}
