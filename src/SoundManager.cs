/*
 * Plays background music and sound effects, with BGM and SE on/off flags loaded from and saved to
 * SettingSceneManager. Awake creates one child AudioSource per clip in _seClips, and SeOut uses
 * the SeDataIndex value as the index into that array. The static properties all go through
 * Instance, so they need the singleton to exist in the scene.
 */
using UnityEngine;
using System;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	#region member
	public AudioSource GameBgm;
    public AudioSource ShortBgm;

	//効果音源は配列
	[SerializeField]
	private AudioClip[] _seClips;
	/// <summary>
	/// Parallel to _seClips: index i plays clip i.
	/// </summary>
	AudioSource[] _seSource;
	#endregion

    private static AudioSource[] SeSource {
        get { return Instance._seSource; }
    }

    private bool _enableBgm = true;
    public static bool EnableBgm {
        get { return Instance._enableBgm; }
        private set { Instance._enableBgm = value; }
    }
    private bool _enableSe = true;
    public static bool EnableSe {
        get { return Instance._enableSe; }
        private set { Instance._enableSe = value; }
    }

    void Awake() {
        if (CheckInstance()) {
            InitSe();
            SetSetting();
        }
    }
    void Start() {

    }

    public void SetSetting() {
        _enableBgm = SettingSceneManager.LoadBgmEnabled();
        _enableSe = SettingSceneManager.LoadSeEnabled();
    }

    void InitSe() {
        _seSource = new AudioSource[_seClips.Length];
        for (int i = 0; i < _seSource.Length; i++) {
            GameObject go = new GameObject("SeSource_" + i);
            go.transform.parent = transform;
            _seSource[i] = go.AddComponent<AudioSource>();
            _seSource[i].loop = false;
            _seSource[i].playOnAwake = false;
			SeSource [i].volume = 0.8f;
            _seSource[i].clip = _seClips[i];
        }
    }

    ///<summary>音楽をオンにする</summary>
    public void SoundOn() {
        // Both flags are set to false first so that each toggle turns its sound on and saves that
        // setting.
        _enableBgm = false;
        _enableSe = false;
        toggleBGM();
        toggleSE();
    }
    public void SoundOff() {
        // Both flags are set to true first so that each toggle turns its sound off and saves that
        // setting.
        _enableBgm = true;
        _enableSe = true;
        toggleBGM();
        toggleSE();
    }
    public void PlayBGM() {
        if (!_enableBgm || SingletonMonoBehaviour<AppManager>.Instance.sequence == AppManager.SEQUENCE.SPLASH || SingletonMonoBehaviour<AppManager>.Instance.sequence == AppManager.SEQUENCE.INIT) {
            //初めに読み込まれるときは再生されないようにする
            return;
        }
        // Only one track plays at a time: GameBgm during the GAME sequence and ShortBgm in every
        // other allowed sequence.
        if (SingletonMonoBehaviour<AppManager>.Instance.sequence == AppManager.SEQUENCE.GAME) {
            if (!GameBgm.isPlaying) {
                GameBgm.Play();
            }
            if (ShortBgm.isPlaying) {
                ShortBgm.Stop();
            }
        } else {
            if (!ShortBgm.isPlaying) {
                ShortBgm.Play();
            }
            if (GameBgm.isPlaying) {
                GameBgm.Stop();
            }
        }
    }
    public void StopBGM() {
        if (ShortBgm.isPlaying) {
            ShortBgm.Stop();
        }
        if (GameBgm.isPlaying) {
            GameBgm.Stop();
        }
    }
    /// <summary>音楽をトグルする</summary>
    public bool toggleBGM() {
        if (_enableBgm) {
            _enableBgm = false;
            StopBGM();
        } else {
            _enableBgm = true;
            PlayBGM();
        }

        // The new state is saved on each toggle, and SetSetting reloads it in Awake.
        SettingSceneManager.SetBgmEnabled(_enableBgm);
        return _enableBgm;
    }

    /// <summary>効果音をトグルする</summary>
    public bool toggleSE() {
        if (_enableSe) {
            _enableSe = false;
        } else {
            _enableSe = true;
        }
        SettingSceneManager.SetSeEnabled(_enableSe);
        return _enableSe;
    }

    public void onGameBgm() {
        if (!_enableBgm) {
            return;
        }
    }

    public static void SeOut(SeDataIndex id) {
        if (!EnableSe) {
            return;
        }

        try {
            SeSource[(int)id].Play();
        } catch (NullReferenceException e) {
            Debug.Log(e);
            Instance.InitSe();
        }
    }
    public static void SeStop(SeDataIndex id) {
        if (!EnableSe) {
            return;
        }
        SeSource[(int)id].Stop();
    }

    public static void ClickBtn() {
        SeOut(SeDataIndex.CLICKABLE);
    }
}
