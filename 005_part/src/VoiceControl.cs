/*
 * Settings panel for three sound groups: background music on the camera's AudioSource, effects on
 * two game-sound sources, and story sound on its own source. One slider sets the shared volume,
 * and each toggle button flips its icons and enables or disables its sources. The navigation
 * buttons post MsgManager messages and then hide the panel. Other code plays sounds through the
 * Play methods and reads VolumeValue and StorySwitch.
 */
using Commmon.Enum;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class VoiceControl : PanelBase {
    public Slider sl_VoiceSl;
    //背景音乐开关
    public Button btn_BGMusicSwitch;
    //音效开关
    public Button btn_MusicSwitch;
    public Button btn_StorySound;
    //返回游戏
    public Button btn_BackGame;
    //返回大厅
    public Button btn_BackPalza;
    //返回登陆
    public Button btn_BackLogin;
    //关闭 
    public Button btn_Close;

		public Camera _Camera;
		public GameObject obj_GameSound1;
		public GameObject obj_GameSound2;
		public GameObject obj_StorySound;
		/// <summary>
		/// Last slider value, kept so that a source switched back on gets the current volume.
		/// </summary>
		float volumeValue = 1;
		public float VolumeValue{
			get{ return volumeValue;} 
		}
		bool storySwitch = true;
		public bool StorySwitch{
			get{ return storySwitch;}
		}

		void Start () {
        btn_BGMusicSwitch.onClick.AddListener(OnBGMusicSwitch);
        btn_MusicSwitch.onClick.AddListener(OnMusicSwitch);
        btn_StorySound.onClick.AddListener(OnStorySwitch);
        btn_BackGame.onClick.AddListener( OnBackGame);
        btn_BackPalza.onClick.AddListener(OnBackPalza);
        btn_BackLogin.onClick.AddListener(OnBackLogin);
        btn_Close.onClick.AddListener(Hide);
        sl_VoiceSl.onValueChanged.AddListener( ValueChange);

			volumeValue = 1;
			storySwitch = true;
    }

	///开关故事中的的声音
	private void OnStorySwitch(){
			// Child 0 is flipped first, then child 1 is set to the opposite of child 0's new
			// state, so exactly one of them shows. Example: if child 0 is active it becomes
			// inactive, child 1 becomes active, and the story source is disabled.
			btn_StorySound.transform.GetChild (0).gameObject.SetActive (!btn_StorySound.transform.GetChild (0).gameObject.activeSelf);
			btn_StorySound.transform.GetChild (1).gameObject.SetActive (!btn_StorySound.transform.GetChild (0).gameObject.activeSelf);
			if(btn_StorySound.transform.GetChild(0).gameObject.activeSelf){
				obj_StorySound.GetComponent<AudioSource> ().enabled = true;
				obj_StorySound.GetComponent<AudioSource> ().volume = volumeValue;
				this.storySwitch = true;
			}else{
				obj_StorySound.GetComponent<AudioSource> ().enabled = false;
				this.storySwitch = false;
			}
	}

    //背景音乐按钮
    void OnBGMusicSwitch()
    {
        // Same icon pairing as the story toggle, applied to the camera's music source.
        btn_BGMusicSwitch.transform.GetChild(0).gameObject.SetActive( !btn_BGMusicSwitch.transform.GetChild(0).gameObject.activeSelf);
        btn_BGMusicSwitch.transform.GetChild(1).gameObject.SetActive( !btn_BGMusicSwitch.transform.GetChild(0).gameObject.activeSelf);
				if (btn_BGMusicSwitch.transform.GetChild (0).gameObject.activeSelf) {
					_Camera.GetComponent<AudioSource> ().enabled = true;
					_Camera.GetComponent<AudioSource> ().volume = volumeValue;
				} else {
					_Camera.GetComponent<AudioSource> ().enabled = false;
				}
    }
    //音效按钮
    void OnMusicSwitch()
    {
			btn_MusicSwitch.transform.GetChild (0).gameObject.SetActive (!btn_MusicSwitch.transform.GetChild (0).gameObject.activeSelf);
			btn_MusicSwitch.transform.GetChild (1).gameObject.SetActive (!btn_MusicSwitch.transform.GetChild (0).gameObject.activeSelf);
			if(btn_MusicSwitch.transform.GetChild(0).gameObject.activeSelf){
				// Both effect sources follow child 0's state; their volume is refreshed only when
				// switching on.
				obj_GameSound1.GetComponent<AudioSource> ().enabled = btn_MusicSwitch.transform.GetChild (0).gameObject.activeSelf;
				obj_GameSound2.GetComponent<AudioSource> ().enabled = btn_MusicSwitch.transform.GetChild (0).gameObject.activeSelf;
				obj_GameSound1.GetComponent<AudioSource> ().volume = volumeValue;
				obj_GameSound2.GetComponent<AudioSource> ().volume = volumeValue;
			}else{
				obj_GameSound1.GetComponent<AudioSource> ().enabled = btn_MusicSwitch.transform.GetChild (0).gameObject.activeSelf;
				obj_GameSound2.GetComponent<AudioSource> ().enabled = btn_MusicSwitch.transform.GetChild (0).gameObject.activeSelf;
			}
    }

		/// <summary>
		/// Applied to music and both effect sources at once; the story source picks up the value
		/// only when its toggle is switched on.
		/// </summary>
		void ValueChange( float Value){
			volumeValue = Value;
			_Camera.GetComponent<AudioSource> ().volume = Value;
			obj_GameSound1.GetComponent<AudioSource> ().volume = Value;
			obj_GameSound2.GetComponent<AudioSource> ().volume = Value;
		} 
    //返回游戏界面
    void OnBackGame()
    {
        Hide();
    }
    //返回大厅按钮
    void OnBackPalza()
    {
        // Posts with false as msgObj, then hides; handlers see the message at MsgManager's next
        // update.
        MsgManager.instance.PostMessage( PLAZA_MsgIdentification.msg_ReturnPlaza, false);
        Hide();
    }
    //返回登陆按钮
    void OnBackLogin()
    {
        MsgManager.instance.PostMessage(PLAZA_MsgIdentification.msg_ReturnLogin);
        Hide();
    }
    

		public void Show(VoiceControlType type,UnityAction okDelgate = null, UnityAction cancelDelgate= null){
			// Exactly one of the two exit buttons is shown: back-to-login when the type is
			// StartingGame, back-to-plaza otherwise.
			if (type == VoiceControlType.StartingGame) {
				this.btn_BackLogin.gameObject.SetActive (true);
			} else {
				this.btn_BackLogin.gameObject.SetActive (false);
			}
			this.btn_BackPalza.gameObject.SetActive(!this.btn_BackLogin.gameObject.activeSelf);

			ShowPanel (null, true);
    }

		public void Hide(){
			HidePanel (null, true);
		}

		public void PlayBackGroundSound(string _name){
				// Clips load by name from Resources under Music/BackgroundSound; a missing clip
				// stops whatever music is playing.
				AudioClip ac =  Resources.Load<AudioClip> ("Music/BackgroundSound/" + _name);
		if (ac != null) {
			_Camera.GetComponent<AudioSource> ().clip = ac;
			_Camera.GetComponent<AudioSource> ().Play ();
			_Camera.GetComponent<AudioSource> ().loop = true;
		} else {
			_Camera.GetComponent<AudioSource> ().Stop ();
		}
	}
	
		public void PlayGameSound(string _name){
				// A missing effect clip is ignored and leaves both sources untouched.
				AudioClip ac =  Resources.Load<AudioClip> ("Music/GameSound/" + _name);
		if (ac != null) {
			// Two sources let effects overlap: a playing clip is moved to source 2 (from its start)
			// and the new one starts on source 1, so source 2's earlier sound is cut off.
			if (obj_GameSound1.GetComponent<AudioSource> ().isPlaying) {
				obj_GameSound2.GetComponent<AudioSource> ().clip = obj_GameSound1.GetComponent<AudioSource> ().clip;
				obj_GameSound2.GetComponent<AudioSource> ().Play ();
			}
			obj_GameSound1.GetComponent<AudioSource> ().clip = ac;
			obj_GameSound1.GetComponent<AudioSource> ().Play ();
		}
	}

		public void PlayStorySound(AudioClip _audioClip){
				if (_audioClip != null) {
            obj_StorySound.GetComponent<AudioSource>().clip = _audioClip;
            obj_StorySound.GetComponent<AudioSource>().Play ();

        }
    }
		public void CloseStorySound(){
				obj_StorySound.GetComponent<AudioSource>().Stop();
    }
		/// <summary>
		/// Stops music and both effect sources; story sound is stopped separately through
		/// CloseStorySound.
		/// </summary>
		public void CloseSound(){
		_Camera.GetComponent<AudioSource> ().Stop ();
		obj_GameSound1.GetComponent<AudioSource> ().Stop ();
		obj_GameSound2.GetComponent<AudioSource> ().Stop ();
    }

}
