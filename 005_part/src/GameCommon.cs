/*
 * Drives the shared in-game overlay: a progress bar, a collapsible task tip, a gold text and a pet
 * that pops up with praise or encouragement. Left and right input comes from buttons, arrow keys
 * or joystick buttons and is posted as messages rather than handled here, so the running game
 * decides what it means. GlobalDefSceen forwards its overlay calls to this component, and
 * ShowGameCommon resets fill, prompt and tip before each game. Tween timings come from
 * General.InstanceGeneralClasss, which must exist before any tip or pet animation runs.
 */
using Commmon.Enum;
using UnityEngine;
using UnityEngine.UI;


public class GameCommon : MonoBehaviour
{
    public Image img_Progress;
    public Text txt_Progress;
    public Button btn_Left;
    public Button btn_Right;
    public Button btn_Set;
    public Button btn_Minimize;
    public Button btn_OnClickarea;
    public Button btn_CloseTip;
    /// <summary>
    /// OnCloseTip and OnShowTip scale this panel's y between 0 and 1, and btn_ShowTip is shown only
    /// while the tip is collapsed.
    /// </summary>
    public GameObject obj_Tip;
    public Text txt_TipText;
    public Text txt_GetGlod;
    public Image img_TipPet;
    public Button btn_ShowTip;


    private string[] PetSuccessTip = new string[] { "您真棒啊！", "您真厉害!", "您真是我的偶像啊!", "漂亮，漂亮！" };
    private string[] PetFailTip = new string[] { "请继续努力！", "不要灰心，继续加油！", "加油，加油！" };

    static UnityEngine.Events.UnityAction cv;
    void Start()
    {
        btn_ShowTip.gameObject.SetActive(false);
        
        btn_ShowTip.onClick.AddListener(OnShowTip);

        btn_Left.onClick.AddListener(OnLeft);
        btn_Right.onClick.AddListener(OnRight);
        btn_Set.onClick.AddListener(OnSet);
        btn_OnClickarea.onClick.AddListener(OnOnClickarea);
        btn_CloseTip.onClick.AddListener(OnCloseTip);

        btn_Minimize.gameObject.SetActive(false);
        btn_Minimize.gameObject.SetActive(true);
        btn_Minimize.onClick.AddListener(delegate
        {
            MsgManager.instance.PostMessage(MsgDef.MSG_MIMIMIZE, null, null);
        });
    }

	// Update is called once per frame
	void Update ()
    {
        if (gameObject.activeSelf)
        {
            // Keyboard arrows fire on key press but joystick buttons fire on release, and both
            // reach the same handlers as the on-screen buttons, so each press of either kind posts
            // one message.
            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.JoystickButton6) || Input.GetKeyUp(KeyCode.JoystickButton4))
            {
                Debug.Log("点击左！！");
                OnLeft();
            }
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.JoystickButton5) || Input.GetKeyUp(KeyCode.JoystickButton7))
            {
                Debug.Log("点击右！！");
                OnRight();
            }
        }
        
    }
    void OnLeft()
    {
        MsgManager.instance.PostMessage(MsgDef.MSG_GAME_LEFT, null, null);
    }
    void OnRight()
    {
        MsgManager.instance.PostMessage(MsgDef.MSG_GAME_RIGHT, null, null);
    }
    void OnSet()
    {
        global.Global.GlobalSC.ShowSet(VoiceControlType.Game);
    }
    void OnOnClickarea()
    {
    }
    void OnCloseTip()
    {
        // Collapses the tip vertically over General's ITweenScaleTime (0.5 s) with back easing,
        // then offers the reopen button; OnShowTip reverses both steps.
        iTween.ScaleTo(obj_Tip, iTween.Hash("y", 0f, "time", General.InstanceGeneralClasss.ITweenScaleTime, "easetype", iTween.EaseType.easeInOutBack));
        btn_ShowTip.gameObject.SetActive(true);
    }
    void OnShowTip()
    {
        iTween.ScaleTo(obj_Tip, iTween.Hash("y", 1f, "time", General.InstanceGeneralClasss.ITweenScaleTime, "easetype", iTween.EaseType.easeInOutBack));
        btn_ShowTip.gameObject.SetActive(false);
    }
    public void GetGlodText(out Text txt_Glod)
    {
        txt_Glod = txt_GetGlod;
    }
    /// <summary>
    /// Resets the progress fill and restores the tip to full scale with its reopen button hidden,
    /// so each game starts with the tip open even if it was closed before.
    /// </summary>
    public void ShowGameCommon()
    {
        img_TipPet.gameObject.SetActive(false);
        gameObject.SetActive(true);
        img_Progress.GetComponent<Image>().fillAmount = 0.0f;
        txt_TipText.text = global.Global.PlayerInfo.unowtaskprompt;
        txt_TipText.text = txt_TipText.text.Replace("\\n","\n");
        Debug.Log("  txt_TipText.text = " + global.Global.PlayerInfo.unowtaskprompt);
        obj_Tip.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        btn_ShowTip.gameObject.SetActive(false);

    }
    public void ShowPetTip(bool isSuccess)
    {
        img_TipPet.gameObject.SetActive(true);
        if (isSuccess)
        {
            img_TipPet.gameObject.GetComponentInChildren<Text>().text = this.PetSuccessTip[General.InstanceGeneralClasss.GetRandomObject().Next(0, PetSuccessTip.Length)];
        }
        else
        {
            img_TipPet.gameObject.GetComponentInChildren<Text>().text = this.PetFailTip[General.InstanceGeneralClasss.GetRandomObject().Next(0, PetFailTip.Length)];
        }
        // The chosen line is voiced through a coroutine started on this component, so deactivating
        // the overlay with Hide stops it.
        StartCoroutine(WebServers.Instance().PlayStoryVoice(img_TipPet.gameObject.GetComponentInChildren<Text>().text));

        img_TipPet.GetComponent<Animator>().Stop();

		#region New
        // The sprite index is the chosen pet's index times three plus its level minus one, with
        // the pet picked by the account's ChoosePet preference (default slot 0); pet index 2 at
        // level 1 gives sprite 6.
        img_TipPet.sprite = ResourcesManage.Instance().sp_AllPetsSprite[global.Global.PlayerInfo.pet[PlayerPrefs.GetInt(global.Global.PlayerInfo.account + "ChoosePet",0)].index * 3 + global.Global.PlayerInfo.pet[PlayerPrefs.GetInt(global.Global.PlayerInfo.account + "ChoosePet",0)].lvl-1];
     	#endregion


        img_TipPet.SetNativeSize();
        img_TipPet.gameObject.SetActive(false);
        img_TipPet.gameObject.SetActive(true);
        img_TipPet.GetComponent<Animator>().enabled = true;
        // The animation number is one higher than the sprite index, so the same pet with index 2
        // at level 1 plays Pet7Animation.
        img_TipPet.GetComponent<Animator>().Play(string.Format("Pet{0}Animation",global.Global.PlayerInfo.pet[PlayerPrefs.GetInt(global.Global.PlayerInfo.account + "ChoosePet", 0)].index * 3 + global.Global.PlayerInfo.pet[PlayerPrefs.GetInt(global.Global.PlayerInfo.account + "ChoosePet", 0)].lvl));
        // With ITweenMoveTime at 1 s, the pet slides to y -1.8 between 0.5 s and 1.5 s, then the
        // next tween moves it off to y -6 between 2 s and 3 s.
        iTween.MoveTo(img_TipPet.gameObject, iTween.Hash("y", -1.8f, "time", General.InstanceGeneralClasss.ITweenMoveTime, "delay", 0.5f, "easetype", iTween.EaseType.easeInOutBack));
        // iTween calls PetTipOver on this GameObject by name when the exit move ends, so renaming
        // that method silently drops the cleanup that hides the pet.
        iTween.MoveTo(img_TipPet.gameObject, iTween.Hash("y", -6f, "time", General.InstanceGeneralClasss.ITweenMoveTime, "delay", 2f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "PetTipOver", "oncompletetarget", gameObject));
    }

    void PetTipOver()
    {
        img_TipPet.GetComponent<Animator>().enabled = false;
        img_TipPet.gameObject.SetActive(false);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void SetProgress(int complateCount,int totleCount)
    {
        // With no items at all the bar shows full and "100%" instead of dividing by zero.
        if (totleCount == 0)
        {
            img_Progress.GetComponent<Image>().fillAmount = 1f;
            txt_Progress.text = "100%";
        }
        else
        {
            // For 1 of 3 the fill is 0.333 and the text floors 33.3 to "33%"; Image clamps
            // fillAmount to 0..1 and the text reads it back, so counts above the total show
            // "100%".
            img_Progress.GetComponent<Image>().fillAmount = complateCount / (float)totleCount;
            txt_Progress.text = Mathf.FloorToInt(img_Progress.GetComponent<Image>().fillAmount * 100) + "%";
        }
    }

}
