/*
 * Plays a two-stage splash before the title screen. In stage 0, after 1 s the panel is shown fully
 * and then fades out over 0.8 s. In stage 1 a logo sprite is swapped in, faded in, the sound is
 * played, and the logo fades out. Stage 2 stops the sound and asks AppManager to open the title.
 * sequence picks the stage and chariSeq the step within it, while timeElapsed and fadeTime drive
 * the step changes and the alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashScene : MonoBehaviour
{

	private int sequence = 0;
	private enum CHARISO_OFFICAIL
	{
		START,
		LOGO_FADEIN,
		SE,
		LOGO_FADEIN_FINISH,
		LOGO_FADEOUT,
		LOGO_FADEOUT_FINISH,
		END,
	}
		
	private CHARISO_OFFICAIL chariSeq;

	private float fadeTime=0;
	private float timeElapsed=0;

	private const float FADEIN_TIME=0.45f;
	private const float FADEOUT_TIME=0.8f;

	public AudioSource se;
	public Image panel;

	// Use this for initialization
	void Start ()
	{
		chariSeq = CHARISO_OFFICAIL.START;
	}

	// Update is called once per frame
	void Update ()
	{
		// タッチで次のシーケンスに飛ばす
		if (Input.anyKeyDown) {
			// Any key or touch skips to the start of the next stage and hides the panel, so a tap
			// during the first fade jumps straight to the logo.
			sequence++;
			timeElapsed = 0;
			chariSeq = CHARISO_OFFICAIL.START;
			panel.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		} 



		timeElapsed += Time.deltaTime;

		if (sequence == 0) {
			if (timeElapsed >= 1.0f && chariSeq == CHARISO_OFFICAIL.START) {
				//フェードイン完了時
				chariSeq = CHARISO_OFFICAIL.LOGO_FADEOUT;
				panel.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				fadeTime = 0.0f;
			} else if (timeElapsed >= 1.8 && chariSeq == CHARISO_OFFICAIL.LOGO_FADEOUT) {
				//フェードアウト完了時
				sequence += 1;
				timeElapsed = 0.0f;
				chariSeq = CHARISO_OFFICAIL.START;
				panel.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
			}
		} else if (sequence == 1) {
		
			// Checks run from the latest time down, so at most one step fires per frame. The logo
			// loads at 0 s, the sound plays at 0.15 s, the logo is fully shown at 0.45 s, it fades
			// out from 2.5 to 3.3 s, and the title opens at 4.3 s.
			if (timeElapsed >= 4.3f) {
				sequence += 1;
			}else if(timeElapsed>=3.3f && chariSeq==CHARISO_OFFICAIL.LOGO_FADEOUT){
					//フェードアウト完了時
					chariSeq = CHARISO_OFFICAIL.END;
					panel.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
				} else if(timeElapsed>=2.5f && chariSeq==CHARISO_OFFICAIL.LOGO_FADEIN_FINISH){
					chariSeq = CHARISO_OFFICAIL.LOGO_FADEOUT;
					fadeTime = 0.0f;
				} else if(timeElapsed>=FADEIN_TIME && chariSeq==CHARISO_OFFICAIL.SE) {
					chariSeq = CHARISO_OFFICAIL.LOGO_FADEIN_FINISH;
				panel.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				} else if(timeElapsed>=0.15f && chariSeq==CHARISO_OFFICAIL.LOGO_FADEIN) {
					chariSeq = CHARISO_OFFICAIL.SE;
					se.Play ();
			} else if (chariSeq == CHARISO_OFFICAIL.START) {
					chariSeq = CHARISO_OFFICAIL.LOGO_FADEIN;
				panel.sprite = (Sprite)Resources.Load ("Sprite/CharisoOfficialLogo", typeof(Sprite));
					panel.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
					fadeTime = 0.0f;
				} 

		} else if (sequence == 2) {
			if(se.isPlaying){
				se.Stop ();
			}
				SingletonMonoBehaviour<AppManager>.Instance.OpenTitle();
		} 



		// Alpha follows fadeTime: 0.225 s into the fade-in gives 0.225 / 0.45 = 0.5.
		if (chariSeq == CHARISO_OFFICAIL.LOGO_FADEIN || chariSeq==CHARISO_OFFICAIL.SE) {
			panel.color = new Color (1.0f, 1.0f, 1.0f, fadeTime / FADEIN_TIME);
		} else if(chariSeq ==CHARISO_OFFICAIL.LOGO_FADEOUT){
			panel.color = new Color (1.0f, 1.0f, 1.0f, 1.0f - fadeTime / FADEOUT_TIME);
		}



		fadeTime += Time.deltaTime;
	}
}
