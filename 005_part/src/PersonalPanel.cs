/*
 * Drives a Unity personal-statistics panel with five tabbed pages. A row of buttons selects the
 * page, and a highlight image moves under the active button. Each page is filled when it is
 * opened: user info from Global.PlayerInfo, scores from a server call through WebServers whose
 * callback picks a one-eye or two-eye layout, and the pet page from PlayerPrefs and the player's
 * item levels. Score bars are clamped to the range 0 to max, then drawn as child widths
 * proportional to the score. Name edits are sent as a copied UserInfo and written back to the
 * global player only when the reply carries the success code.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using static @global;

/// <summary>
/// Derives from PanelBase, whose ShowPanel and HidePanel are called by Show and OnClose.
/// </summary>
public class PersonalPanel : PanelBase
{
    //个性行统计面板
    public GameObject[] obj_OneEyeCurrentPanel;
    /// <summary>
    /// Paired with obj_OneEyeCurrentPanel by index. ShowOneEye and ShowTwoEye loop over the one-eye
    /// array's length and toggle the same slot in both arrays, so this array must be at least as
    /// long.
    /// </summary>
    public GameObject[] obj_TwoEyeCurrentPanel;

    /// <summary>
    /// Slot i shows the score of test type i+1 for the eye recorded as 0, and ShowTwoEye fills
    /// slots 0, 1, 3, 4 and 5. Each image needs a Text as child 0 and a bar RectTransform as child
    /// 1, because SetTextContent reaches both through GetChild.
    /// </summary>
    public Image[] img_leftEyeScore;
    /// <summary>
    /// Same layout as img_leftEyeScore, filled from results whose eye value is 1.
    /// </summary>
    public Image[] img_RighttEyeScore;

    public GameObject obj_LeftTitlte;
    public GameObject obj_RightTitlte;

    public Text txt_Tip;

    #region 任务信息
    /// <summary>
    /// SetShowPaper moves this image onto the anchored position of the active tab button, so it
    /// marks the selected tab.
    /// </summary>
    public Image img_ButtonBG;

    public Button btn_UserInfo;
    public Button btn_Monocular;
    public Button btn_BothEyes;
    public Button btn_Pet;
    public Button btn_Data;

    /// <summary>
    /// Pages toggled by SetShowPaper: index 0 user info, 1 monocular scores, 2 both eyes, 3 pet, 4
    /// data. At least five entries are needed.
    /// </summary>
    public GameObject[] obj_Paper;

    public Button btn_Close;

    public InputField ipt_RealName;
    public InputField ipt_NickName;
    public Text txt_Amblyopiatype;//0斜视性弱视1屈光参差性弱视2屈光不正性弱视3形觉剥夺性弱视4混合性弱视5其他
    public Text txt_LeftEyeOptimumVision;
    public Text txt_RightEyeOptimumVision;
    public Text txt_LeftEyeBareVision;
    public Text txt_RightEyeBareVision;
    public Button btn_ModifyRealName;
    public Button btn_ModifyNickName;

    public Text txt_FrequencyTest;
    public Image img_FrequencyTest;
    public Text txt_FrequencyTrain;
    public Image img_FrequencyTrain;
    public Text txt_CurveArea;
    public Image img_CurveArea;
    public Text txt_GratingNoiseRemovalTes;
    public Image img_GratingNoiseRemovalTest;
    public Text txt_CursorSensitivityTest;
    public Image img_CursorSensitivityTest;
    public Text txt_BarNoiseRemovalTest;
    public Image img_BarNoiseRemovalTest;
    public Text txt_AnimalNoiseRemovalTest;
    public Image img_AnimalNoiseRemovalTest;
    public Text txt_DoubleEyeTaskScore;
    public Image img_DoubleEyeTaskScore;
    public Text txt_DoubleEyeTaskScoretscore;
    public Image img_DoubleEyeTaskScoretscore;
    public Text txt_DoubleEyeTaskScorerscore;
    public Image img_DoubleEyeTaskScorerscore;
    public Text txt_DoubleEyeTaskScorelscore;
    public Image img_DoubleEyeTaskScorelscore;

    /// <summary>
    /// Each child of these level rows holds a marker as its own child 0. UpdatePanel4 turns on the
    /// first N markers for a level of N.
    /// </summary>
    public GameObject obj_Petlvl;
    public GameObject obj_Hammerlvl;
    public GameObject obj_Gunlvl;
    public GameObject obj_Bowlvl;

    public Image img_ChoosePet;
    public Image img_ChoosePetName;
    public Image img_Hammer;
    public Image img_Gun;
    public Image img_Bow;
    #endregion

    public PersonalPanel()
    {

    }

    void Awake()
    {
        // Awake runs before Start wires the buttons, so the panel starts on the user-info page
        // with the highlight under its button before any data is filled in.
        SetShowPaper(PaperType.UserInfo);
    }

    // Use this for initialization
    void Start()
    {
        // Listeners are added once here rather than in Show, so reopening the panel does not stack
        // duplicate handlers on each button.
        btn_UserInfo.onClick.AddListener(OnUserInfo);
        btn_Monocular.onClick.AddListener(OnMonocular);
        btn_BothEyes.onClick.AddListener(OnBothEyes);
        btn_Pet.onClick.AddListener(OnPet);
        btn_Close.onClick.AddListener(OnClose);
        btn_ModifyRealName.onClick.AddListener(OnModifyRealName);
        // The nickname button shares the real-name handler. OnModifyRealName checks and submits
        // both name fields together, so either button saves the pair.
        btn_ModifyNickName.onClick.AddListener(OnModifyRealName);
        btn_Data.onClick.AddListener(OnData);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Upper clamp that returns the smaller of the two values. Paired with DealMinValue, it keeps a
    /// score within 0 to max; for example, 75 with a max of 60 gives 60.
    /// </summary>
    private double DealMaxValue(double value, double maxValue)
    {
        return value < maxValue ? value : maxValue;
    }

    /// <summary>
    /// Lower clamp: -3 with a minimum of 0 gives 0, while 42 passes through unchanged.
    /// </summary>
    private double DealMinValue(double value, double minValue)
    {
        return value > minValue ? value : minValue;
    }

    #region 个人信息统计界面

    /// <summary>
    /// Callback for the GetLatelyScoreValue request started by OnMonocular. Single-eye type 1
    /// selects the separate left/right layout; 0 and any other value fall back to the combined
    /// one-eye layout.
    /// </summary>
    void ShowScoreFuction(GetLatelyScoreResultBack back)
    {
        if (Global.PlayerInfo.UserInfos.uamblyopiasingleeyetype == 0)
        {
            ShowOneEye(back);
        }
        else if (Global.PlayerInfo.UserInfos.uamblyopiasingleeyetype == 1)
        {
            ShowTwoEye(back);
        }
        else
        {
            ShowOneEye(back);
        }

        // The page switch happens here, after the server reply is drawn, rather than when the
        // button is clicked.
        SetShowPaper(PaperType.Monocular);
    }

    /// <summary>
    /// Hides the per-eye titles, shows the one-eye rows, looks up results whose eye value is -1,
    /// and draws five bars through SetTextContent. Each bar is scaled against its own test's max
    /// score.
    /// </summary>
    void ShowOneEye(GetLatelyScoreResultBack back)
    {
        obj_LeftTitlte.SetActive(false);
        obj_RightTitlte.SetActive(false);

        for (int i = 0; i < obj_OneEyeCurrentPanel.Length; i++)
        {
            obj_OneEyeCurrentPanel[i].SetActive(true);
            obj_TwoEyeCurrentPanel[i].SetActive(false);
        }
        ScoreResult type1scoreResult = null, type2scoreResult = null, type3scoreResult = null, type4scoreResult = null, type5scoreResult = null,
            type6scoreResult=null,type7scoreResult=null;
        // Find returns the first matching entry, so if a type/eye pair appears twice, the earliest
        // entry in back.data is shown. A null or empty list leaves every result null, and every
        // bar is drawn at zero.
        if (back.data != null && back.data.Count != 0)
        {
            type1scoreResult = back.data.Find(e => { return e.uType == 1 && e.uCurrentEye == -1; });

            type2scoreResult = back.data.Find(e => { return e.uType == 2 && e.uCurrentEye == -1; });

            type3scoreResult = back.data.Find(e => { return e.uType == 3 && e.uCurrentEye == -1; });

            type4scoreResult = back.data.Find(e => { return e.uType == 4 && e.uCurrentEye == -1; });

            type5scoreResult = back.data.Find(e => { return e.uType == 5 && e.uCurrentEye == -1; });

            type6scoreResult = back.data.Find(e => { return e.uType == 6 && e.uCurrentEye == -1; });

            type7scoreResult = back.data.Find(e => { return e.uType == 7 && e.uCurrentEye == -1; });
        }

        if (type1scoreResult == null)
        {
            // With no result for this test, the label shows 0 and the bar width becomes 0. This
            // also clears a width left over from an earlier reply.
            SetTextContent(img_FrequencyTest.rectTransform.GetChild(0).GetComponent<Text>(), img_FrequencyTest, General.InstanceGeneralClasss.FrequencyTestResultsMaxScore, 0);
        }
        else
        {
            // Clamps in place: the clamped value is written back into the ScoreResult held in
            // back.data, so any later reader of that list sees the clamped score.
            type1scoreResult.uResult = DealMaxValue(type1scoreResult.uResult, General.InstanceGeneralClasss.FrequencyTestResultsMaxScore);
            type1scoreResult.uResult = DealMinValue(type1scoreResult.uResult, 0);
            SetTextContent(img_FrequencyTest.rectTransform.GetChild(0).GetComponent<Text>(), img_FrequencyTest, General.InstanceGeneralClasss.FrequencyTestResultsMaxScore, type1scoreResult.uResult);
        }


        if (type4scoreResult == null)
        {
            SetTextContent(img_CursorSensitivityTest.rectTransform.GetChild(0).GetComponent<Text>(), img_CursorSensitivityTest, General.InstanceGeneralClasss.CursorSensitivityTestResultsMaxScore, 0);
        }
        else
        {
            type4scoreResult.uResult = DealMaxValue(type4scoreResult.uResult, General.InstanceGeneralClasss.CursorSensitivityTestResultsMaxScore);
            type4scoreResult.uResult = DealMinValue(type4scoreResult.uResult, 0);
            SetTextContent(img_CursorSensitivityTest.rectTransform.GetChild(0).GetComponent<Text>(), img_CursorSensitivityTest, General.InstanceGeneralClasss.CursorSensitivityTestResultsMaxScore, type4scoreResult.uResult);
        }

        if (type2scoreResult == null)
        {
            SetTextContent(img_CurveArea.rectTransform.GetChild(0).GetComponent<Text>(), img_CurveArea, General.InstanceGeneralClasss.CSFCurveTestMaxScore, 0);
        }
        else
        {
            type2scoreResult.uResult = DealMaxValue(type2scoreResult.uResult, General.InstanceGeneralClasss.CSFCurveTestMaxScore);
            type2scoreResult.uResult = DealMinValue(type2scoreResult.uResult, 0);
            SetTextContent(img_CurveArea.rectTransform.GetChild(0).GetComponent<Text>(), img_CurveArea, General.InstanceGeneralClasss.CSFCurveTestMaxScore, type2scoreResult.uResult);
        }

        if (type5scoreResult == null)
        {
            SetTextContent(img_GratingNoiseRemovalTest.rectTransform.GetChild(0).GetComponent<Text>(), img_GratingNoiseRemovalTest, General.InstanceGeneralClasss.GratingNoiseRemovalTestResultsMaxScore, 0);
        }
        else
        {
            type5scoreResult.uResult = DealMaxValue(type5scoreResult.uResult, General.InstanceGeneralClasss.GratingNoiseRemovalTestResultsMaxScore);
            type5scoreResult.uResult = DealMinValue(type5scoreResult.uResult, 0);
            SetTextContent(img_GratingNoiseRemovalTest.rectTransform.GetChild(0).GetComponent<Text>(), img_GratingNoiseRemovalTest, General.InstanceGeneralClasss.GratingNoiseRemovalTestResultsMaxScore, type5scoreResult.uResult);
        }

        if (type6scoreResult == null)
        {
            SetTextContent(img_BarNoiseRemovalTest.rectTransform.GetChild(0).GetComponent<Text>(), img_BarNoiseRemovalTest, General.InstanceGeneralClasss.BarNoiseRemovalTestMaxScore, 0);
        }
        else
        {
            type6scoreResult.uResult = DealMaxValue(type6scoreResult.uResult, General.InstanceGeneralClasss.BarNoiseRemovalTestMaxScore);
            type6scoreResult.uResult = DealMinValue(type6scoreResult.uResult, 0);
            SetTextContent(img_BarNoiseRemovalTest.rectTransform.GetChild(0).GetComponent<Text>(), img_BarNoiseRemovalTest, General.InstanceGeneralClasss.BarNoiseRemovalTestMaxScore, type6scoreResult.uResult);
        }
    }

    /// <summary>
    /// Two-eye version of ShowOneEye. It shows the left and right titles and the two-eye rows, then
    /// draws the same five test types twice: from eye value 0 into img_leftEyeScore and from eye
    /// value 1 into img_RighttEyeScore, using slot = type - 1.
    /// </summary>
    void ShowTwoEye(GetLatelyScoreResultBack back)
    {
        obj_LeftTitlte.SetActive(true);
        obj_RightTitlte.SetActive(true);
        ScoreResult type1LeftscoreResult = null, type2LeftscoreResult = null, type3LeftscoreResult = null, type4LeftscoreResult = null, type5LeftscoreResult = null
          , type6LeftscoreResult = null, type7LeftscoreResult = null;
        ScoreResult type1RightscoreResult = null, type2RightscoreResult = null, type3RightscoreResult = null, type4RightscoreResult = null, type5RightscoreResult = null
          , type6RightscoreResult = null, type7RightscoreResult = null;
        for (int a = 0; a < obj_OneEyeCurrentPanel.Length; a++)
        {
            obj_OneEyeCurrentPanel[a].SetActive(false);
            obj_TwoEyeCurrentPanel[a].SetActive(true);
        }

        #region 左眼数据
        if (back.data != null && back.data.Count != 0)
        {
            type1LeftscoreResult = back.data.Find(e => { return e.uType == 1 && e.uCurrentEye == 0; });

            type2LeftscoreResult = back.data.Find(e => { return e.uType == 2 && e.uCurrentEye == 0; });

            type3LeftscoreResult = back.data.Find(e => { return e.uType == 3 && e.uCurrentEye == 0; });

            type4LeftscoreResult = back.data.Find(e => { return e.uType == 4 && e.uCurrentEye == 0; });

            type5LeftscoreResult = back.data.Find(e => { return e.uType == 5 && e.uCurrentEye == 0; });

            type6LeftscoreResult = back.data.Find(e => { return e.uType == 6 && e.uCurrentEye == 0; });

            type7LeftscoreResult = back.data.Find(e => { return e.uType == 7 && e.uCurrentEye == 0; });
        }

        // As in the one-eye layout, a missing result still redraws its bar at zero width, so each
        // left-eye slot reflects only the current reply.
        if (type1LeftscoreResult == null)
        {
            SetTextContent(img_leftEyeScore[0].rectTransform.GetChild(0).GetComponent<Text>(), img_leftEyeScore[0], General.InstanceGeneralClasss.FrequencyTestResultsMaxScore, 0);
        }
        else
        {
            type1LeftscoreResult.uResult = DealMaxValue(type1LeftscoreResult.uResult, General.InstanceGeneralClasss.FrequencyTestResultsMaxScore);
            type1LeftscoreResult.uResult = DealMinValue(type1LeftscoreResult.uResult, 0);
            SetTextContent(img_leftEyeScore[0].rectTransform.GetChild(0).GetComponent<Text>(), img_leftEyeScore[0], General.InstanceGeneralClasss.FrequencyTestResultsMaxScore, type1LeftscoreResult.uResult);
        }

        if (type2LeftscoreResult == null)
        {
            SetTextContent(img_leftEyeScore[1].rectTransform.GetChild(0).GetComponent<Text>(), img_leftEyeScore[1], General.InstanceGeneralClasss.CSFCurveTestMaxScore, 0);
        }
        else
        {
            type2LeftscoreResult.uResult = DealMaxValue(type2LeftscoreResult.uResult, General.InstanceGeneralClasss.CSFCurveTestMaxScore);
            type2LeftscoreResult.uResult = DealMinValue(type2LeftscoreResult.uResult, 0);
            SetTextContent(img_leftEyeScore[1].rectTransform.GetChild(0).GetComponent<Text>(), img_leftEyeScore[1], General.InstanceGeneralClasss.CSFCurveTestMaxScore, type2LeftscoreResult.uResult);
        }

        if (type4LeftscoreResult == null)
        {
            SetTextContent(img_leftEyeScore[3].rectTransform.GetChild(0).GetComponent<Text>(), img_leftEyeScore[3], General.InstanceGeneralClasss.CursorSensitivityTestResultsMaxScore, 0);
        }
        else
        {
            type4LeftscoreResult.uResult = DealMaxValue(type4LeftscoreResult.uResult, General.InstanceGeneralClasss.CursorSensitivityTestResultsMaxScore);
            type4LeftscoreResult.uResult = DealMinValue(type4LeftscoreResult.uResult, 0);
            SetTextContent(img_leftEyeScore[3].rectTransform.GetChild(0).GetComponent<Text>(), img_leftEyeScore[3], General.InstanceGeneralClasss.CursorSensitivityTestResultsMaxScore, type4LeftscoreResult.uResult);
        }

        if (type5LeftscoreResult == null)
        {
            SetTextContent(img_leftEyeScore[4].rectTransform.GetChild(0).GetComponent<Text>(), img_leftEyeScore[4], General.InstanceGeneralClasss.GratingNoiseRemovalTestResultsMaxScore, 0);
        }
        else
        {
            type5LeftscoreResult.uResult = DealMaxValue(type5LeftscoreResult.uResult, General.InstanceGeneralClasss.GratingNoiseRemovalTestResultsMaxScore);
            type5LeftscoreResult.uResult = DealMinValue(type5LeftscoreResult.uResult, 0);
            SetTextContent(img_leftEyeScore[4].rectTransform.GetChild(0).GetComponent<Text>(), img_leftEyeScore[4], General.InstanceGeneralClasss.GratingNoiseRemovalTestResultsMaxScore, type5LeftscoreResult.uResult);
        }

        if (type6LeftscoreResult == null)
        {
            SetTextContent(img_leftEyeScore[5].rectTransform.GetChild(0).GetComponent<Text>(), img_leftEyeScore[5], General.InstanceGeneralClasss.BarNoiseRemovalTestMaxScore, 0);
        }
        else
        {
            type6LeftscoreResult.uResult = DealMaxValue(type6LeftscoreResult.uResult, General.InstanceGeneralClasss.BarNoiseRemovalTestMaxScore);
            type6LeftscoreResult.uResult = DealMinValue(type6LeftscoreResult.uResult, 0);
            SetTextContent(img_leftEyeScore[5].rectTransform.GetChild(0).GetComponent<Text>(), img_leftEyeScore[5], General.InstanceGeneralClasss.BarNoiseRemovalTestMaxScore, type6LeftscoreResult.uResult);
        }
        #endregion

        #region 右眼数据
        // back.data is checked again for the right eye, with the same null and empty handling as
        // the left-eye block.
        if (back.data != null && back.data.Count != 0)
        {
            type1RightscoreResult = back.data.Find(e => { return e.uType == 1 && e.uCurrentEye == 1; });

            type2RightscoreResult = back.data.Find(e => { return e.uType == 2 && e.uCurrentEye == 1; });

            type3RightscoreResult = back.data.Find(e => { return e.uType == 3 && e.uCurrentEye == 1; });

            type4RightscoreResult = back.data.Find(e => { return e.uType == 4 && e.uCurrentEye == 1; });

            type5RightscoreResult = back.data.Find(e => { return e.uType == 5 && e.uCurrentEye == 1; });

            type6RightscoreResult = back.data.Find(e => { return e.uType == 6 && e.uCurrentEye == 1; });

            type7RightscoreResult = back.data.Find(e => { return e.uType == 7 && e.uCurrentEye == 1; });
        }

        // Right-eye slots use the same type-to-slot mapping and max scores as the left eye, so
        // both columns share one scale.
        if (type1RightscoreResult == null)
        {
            SetTextContent(img_RighttEyeScore[0].rectTransform.GetChild(0).GetComponent<Text>(), img_RighttEyeScore[0], General.InstanceGeneralClasss.FrequencyTestResultsMaxScore, 0);
        }
        else
        {
            type1RightscoreResult.uResult = DealMaxValue(type1RightscoreResult.uResult, General.InstanceGeneralClasss.FrequencyTestResultsMaxScore);
            type1RightscoreResult.uResult = DealMinValue(type1RightscoreResult.uResult, 0);
            SetTextContent(img_RighttEyeScore[0].rectTransform.GetChild(0).GetComponent<Text>(), img_RighttEyeScore[0], General.InstanceGeneralClasss.FrequencyTestResultsMaxScore, type1RightscoreResult.uResult);
        }

        if (type2RightscoreResult == null)
        {
            SetTextContent(img_RighttEyeScore[1].rectTransform.GetChild(0).GetComponent<Text>(), img_RighttEyeScore[1], General.InstanceGeneralClasss.CSFCurveTestMaxScore, 0);
        }
        else
        {
            type2RightscoreResult.uResult = DealMaxValue(type2RightscoreResult.uResult, General.InstanceGeneralClasss.CSFCurveTestMaxScore);
            type2RightscoreResult.uResult = DealMinValue(type2RightscoreResult.uResult, 0);
            SetTextContent(img_RighttEyeScore[1].rectTransform.GetChild(0).GetComponent<Text>(), img_RighttEyeScore[1], General.InstanceGeneralClasss.CSFCurveTestMaxScore, type2RightscoreResult.uResult);
        }

        if (type4RightscoreResult == null)
        {
            SetTextContent(img_RighttEyeScore[3].rectTransform.GetChild(0).GetComponent<Text>(), img_RighttEyeScore[3], General.InstanceGeneralClasss.CursorSensitivityTestResultsMaxScore, 0);
        }
        else
        {
            type4RightscoreResult.uResult = DealMaxValue(type4RightscoreResult.uResult, General.InstanceGeneralClasss.CursorSensitivityTestResultsMaxScore);
            type4RightscoreResult.uResult = DealMinValue(type4RightscoreResult.uResult, 0);
            SetTextContent(img_RighttEyeScore[3].rectTransform.GetChild(0).GetComponent<Text>(), img_RighttEyeScore[3], General.InstanceGeneralClasss.CursorSensitivityTestResultsMaxScore, type4RightscoreResult.uResult);
        }

        if (type5RightscoreResult == null)
        {
            SetTextContent(img_RighttEyeScore[4].rectTransform.GetChild(0).GetComponent<Text>(), img_RighttEyeScore[4], General.InstanceGeneralClasss.GratingNoiseRemovalTestResultsMaxScore, 0);
        }
        else
        {
            type5RightscoreResult.uResult = DealMaxValue(type5RightscoreResult.uResult, General.InstanceGeneralClasss.GratingNoiseRemovalTestResultsMaxScore);
            type5RightscoreResult.uResult = DealMinValue(type5RightscoreResult.uResult, 0);
            SetTextContent(img_RighttEyeScore[4].rectTransform.GetChild(0).GetComponent<Text>(), img_RighttEyeScore[4], General.InstanceGeneralClasss.GratingNoiseRemovalTestResultsMaxScore, type5RightscoreResult.uResult);
        }

        if (type6RightscoreResult == null)
        {
            SetTextContent(img_RighttEyeScore[5].rectTransform.GetChild(0).GetComponent<Text>(), img_RighttEyeScore[5], General.InstanceGeneralClasss.BarNoiseRemovalTestMaxScore, 0);
        }
        else
        {
            type6RightscoreResult.uResult = DealMaxValue(type6RightscoreResult.uResult, General.InstanceGeneralClasss.BarNoiseRemovalTestMaxScore);
            type6RightscoreResult.uResult = DealMinValue(type6RightscoreResult.uResult, 0);
            SetTextContent(img_RighttEyeScore[5].rectTransform.GetChild(0).GetComponent<Text>(), img_RighttEyeScore[5], General.InstanceGeneralClasss.BarNoiseRemovalTestMaxScore, type6RightscoreResult.uResult);
        }
        #endregion
    }

    /// <summary>
    /// Writes scoreValue into the label and sets child 1 of the image to 400 * value / maxValue
    /// wide, keeping the image's own height. For example, 30 with a max of 60 gives a bar 200 wide.
    /// Callers clamp first, so the width stays between 0 and 400.
    /// </summary>
    void SetTextContent(Text txt_Target, Image _image, float maxValue, double scoreValue)
    {
        #region 进度条展示
        // The "F" format uses the current culture's default number of decimals, unlike the "F1"
        // used in UpdatePanel2.
        txt_Target.text = scoreValue.ToString("F");
        float value = (float)scoreValue;
        _image.rectTransform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(400 * (value / maxValue), _image.rectTransform.sizeDelta.y);
        #endregion
    }
    #endregion



    #region 基本信息面板
    /// <summary>
    /// Fills the user-info page directly from Global.PlayerInfo.UserInfos. It overwrites any
    /// unsaved text in the two name fields with the stored names.
    /// </summary>
    void SetPaper1()
    {
        ipt_RealName.text = Global.PlayerInfo.UserInfos.urname;
        ipt_NickName.text = Global.PlayerInfo.UserInfos.ulname;
        // Codes 0 to 4 map to named types, and any other value, including a negative one, shows
        // the last label.
        switch (Global.PlayerInfo.UserInfos.uamblyopiatype)
        {
            case 0:
                txt_Amblyopiatype.text = "斜视性弱视";
                break;
            case 1:
                txt_Amblyopiatype.text = "屈光参差性弱视";
                break;
            case 2:
                txt_Amblyopiatype.text = "屈光不正性弱视";
                break;
            case 3:
                txt_Amblyopiatype.text = "形觉剥夺性弱视";
                break;
            case 4:
                txt_Amblyopiatype.text = "混合性弱视";
                break;
            default:
                txt_Amblyopiatype.text = "其他";
                break;
        }

        // The vision values are assigned to Text as they are stored, with no formatting applied.
        txt_LeftEyeBareVision.text = Global.PlayerInfo.UserInfos.uleftneva;
        txt_RightEyeBareVision.text = Global.PlayerInfo.UserInfos.urightneva;
        txt_LeftEyeOptimumVision.text = Global.PlayerInfo.UserInfos.uleftcva;
        txt_RightEyeOptimumVision.text = Global.PlayerInfo.UserInfos.urightcva;

    }
    #endregion

    #region 配置面板
    //配置面板开始
    void UpdatePanel2()
    {
        // Reads Global.EyeScore rather than a server reply and sizes each image itself, at a fixed
        // height of 19. Nothing is clamped here, so a score above its max gives a width above 400.
        txt_FrequencyTest.text = Global.EyeScore.FrequencyTest.ToString("F1");
        float score = (float)Global.EyeScore.FrequencyTest;
        img_FrequencyTest.rectTransform.sizeDelta = new Vector2(400 * (score / General.InstanceGeneralClasss.FrequencyTestResultsMaxScore), 19);
        txt_CurveArea.text = Global.EyeScore.CSFCurveTest.ToString("F1");
        score = (float)Global.EyeScore.CSFCurveTest;
        img_CurveArea.rectTransform.sizeDelta = new Vector2(400 * (score / General.InstanceGeneralClasss.CSFCurveTestMaxScore), 19);

        txt_CursorSensitivityTest.text = Global.EyeScore.CursorSensitivityTest.ToString("F1");
        score = (float)Global.EyeScore.CursorSensitivityTest;
        img_CursorSensitivityTest.rectTransform.sizeDelta = new Vector2(400 * (score / General.InstanceGeneralClasss.CursorSensitivityTestResultsMaxScore), 19);
        txt_GratingNoiseRemovalTes.text = Global.EyeScore.GratingNoiseRemovalTest.ToString("F1");
        score = (float)Global.EyeScore.GratingNoiseRemovalTest;
        img_GratingNoiseRemovalTest.rectTransform.sizeDelta = new Vector2(400 * (score / General.InstanceGeneralClasss.GratingNoiseRemovalTestResultsMaxScore), 19);
        txt_BarNoiseRemovalTest.text = Global.EyeScore.BarNoiseRemovalTest.ToString("F1");
        score = (float)Global.EyeScore.BarNoiseRemovalTest;
        img_BarNoiseRemovalTest.rectTransform.sizeDelta = new Vector2(400 * (score / General.InstanceGeneralClasss.BarNoiseRemovalTestMaxScore), 19);

    }
    #endregion

    #region 宠物面板
    void UpdatePanel3()
    {
    }
    #endregion

    #region 任务信息
    /// <summary>
    /// Fills the pet page. The chosen pet index is stored per account in PlayerPrefs under the
    /// account name followed by "ChoosePet", and defaults to 0 when absent.
    /// </summary>
    void UpdatePanel4()
    {
        //获取宠物等级
        int index = PlayerPrefs.GetInt(Global.PlayerInfo.account + "ChoosePet", 0);//0-14
        // All markers are switched off before the first lvl markers are switched on, so a level
        // lower than the last one drawn leaves no stale markers. lvl must not exceed the child
        // count.
        for (int i = 0; i < obj_Petlvl.transform.childCount; i++)
        {
            obj_Petlvl.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
        for (int i = 0; i < Global.PlayerInfo.pet[index].lvl; i++)
        {
            obj_Petlvl.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }


        // Pet sprites are laid out three per pet, so lvl must be 1 to 3 for the index to stay
        // inside that pet's block. For example, pet 2 at level 3 gives 2*3+3-1 = 8.
        img_ChoosePet.sprite = ResourcesManage.Instance().sp_AllPetsSprite[index * 3 + Global.PlayerInfo.pet[index].lvl - 1];
        // The name sprite is picked by pet index alone, so it does not change with the pet's
        // level.
        img_ChoosePetName.sprite = ResourcesManage.Instance().sp_allPetsName2[index];

        img_ChoosePet.SetNativeSize();
        img_ChoosePetName.SetNativeSize();

        //获取工具等级
        img_Gun.sprite = ResourcesManage.Instance().sp_AllGun[Global.PlayerInfo.item_lvl[0].Num - 1]; for (int i = 0; i < obj_Gunlvl.transform.childCount; i++)
        {
            obj_Gunlvl.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
        // Entries 0, 1 and 2 of item_lvl drive the gun, bow and hammer rows. Each Num picks sprite
        // Num-1, so it must be at least 1, and it also sets how many markers are shown.
        for (int i = 0; i < Global.PlayerInfo.item_lvl[0].Num; i++)
        {
            obj_Gunlvl.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }

        img_Bow.sprite = ResourcesManage.Instance().sp_AllBow[Global.PlayerInfo.item_lvl[1].Num - 1]; for (int i = 0; i < obj_Bowlvl.transform.childCount; i++)
        {
            obj_Bowlvl.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
        for (int i = 0; i < Global.PlayerInfo.item_lvl[1].Num; i++)
        {
            obj_Bowlvl.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }

        img_Hammer.sprite = ResourcesManage.Instance().sp_AllHammer[Global.PlayerInfo.item_lvl[2].Num - 1];
        for (int i = 0; i < obj_Hammerlvl.transform.childCount; i++)
        {
            obj_Hammerlvl.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
        for (int i = 0; i < Global.PlayerInfo.item_lvl[2].Num; i++)
        {
            obj_Hammerlvl.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }


        // SetNativeSize is called after the sprites are swapped, so each image takes the size of
        // its new sprite.
        img_Gun.SetNativeSize();
        img_Bow.SetNativeSize();
        img_Hammer.SetNativeSize();
    }
    #endregion

    #region 按钮点击事件
    /// <summary>
    /// Checks the real name first, then the nickname. On either failure, both fields are reset to
    /// the stored names and a message is shown, so a partly edited pair is dropped as a whole and
    /// nothing is sent.
    /// </summary>
    public void OnModifyRealName()
    {
        if (ipt_RealName.text == string.Empty)
        {
            ipt_RealName.text = Global.PlayerInfo.UserInfos.urname;
            ipt_NickName.text = Global.PlayerInfo.UserInfos.ulname;
            Global.GlobalSC.ShowMessage("真实姓名不能为空！", 0, true);
            return;
        }
        if (ipt_NickName.text == string.Empty)
        {
            ipt_RealName.text = Global.PlayerInfo.UserInfos.urname;
            ipt_NickName.text = Global.PlayerInfo.UserInfos.ulname;
            Global.GlobalSC.ShowMessage("昵称不能为空！", 0, true);
            return;
        }
        UserInfo info = new UserInfo();
        // info is a copy of Global.PlayerInfo.UserInfos, so the stored names change only when the
        // server takes the new ones.
        info = Newtonsoft.Json.JsonConvert.DeserializeObject<UserInfo>(Newtonsoft.Json.JsonConvert.SerializeObject(Global.PlayerInfo.UserInfos));
        info.urname = ipt_RealName.text;
        info.ulname = ipt_NickName.text;
        // The lambda captures info, so the callback receives exactly the values that were
        // submitted.
        StartCoroutine(WebServers.Instance().UpdateUserInfoMain("POST", info, back => ChangeMessageBack(back, info)));
    }

    /// <summary>
    /// Runs when the update request returns. The server's message is shown whether or not the code
    /// matched, and ChangePacientInfoClick is posted in both cases.
    /// </summary>
    private void ChangeMessageBack(uUpLoadUserInfoBack backInfo, UserInfo info)
    {
        if (backInfo.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            // The names sent are what gets stored, not edits made while the request was pending.
            Global.PlayerInfo.UserInfos.urname = info.urname;
            Global.PlayerInfo.UserInfos.ulname = info.ulname;
            // RefreshNickName is posted only after the global names are updated, so listeners read
            // the new values.
            MsgManager.instance.PostMessage(MsgID.RefreshNickName, true);
        }

        Global.GlobalSC.ShowMessage(backInfo.message, 0, true);

        MsgManager.instance.PostMessage(MsgID.ChangePacientInfoClick);//修改用户信息后再点击一下保存按钮，以获取到正确的单双眼类型
    }

    public void OnClose()
    {
        // Only hides the panel. The current page and filled content stay as they are until Show
        // refreshes the user-info page.
        HidePanel();
    }

    /// <summary>
    /// Returns early, without filling or switching pages, when no SingleTaskInfo has been loaded.
    /// The treatment-day counts are shown only when both interest strings are non-empty; otherwise
    /// the tip reports zero for both.
    /// </summary>
    private void OnUserInfo()
    {
        if (General.InstanceGeneralClasss.SingleTaskInfo == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(General.InstanceGeneralClasss.SingleTaskInfo.uFinishTrainTimeInterest) ||
            string.IsNullOrEmpty(General.InstanceGeneralClasss.SingleTaskInfo.uNoTrainTimeForInterest))
        {
            txt_Tip.text = "您已治疗0天，账户余额还可治疗0天";
        }
        else
        {
            txt_Tip.text = "您已治疗" + General.InstanceGeneralClasss.HaveTrainTemp + "天，账户余额还可治疗" + General.InstanceGeneralClasss.NotHavTrainTemp + "天";
        }

        SetPaper1();
        SetShowPaper(PaperType.UserInfo);
    }

    private void OnMonocular()
    {
        // Starts an asynchronous request. The page changes only when ShowScoreFuction is called
        // with the reply, so a failed or pending request leaves the current page showing.
        StartCoroutine(WebServers.Instance().GetLatelyScoreValue("POST", ShowScoreFuction));
    }

    private void OnBothEyes()
    {
        UpdatePanel3();
        SetShowPaper(PaperType.BothEyes);
    }

    private void OnPet()
    {
        // The pet page is filled before it is made visible, so it never appears with stale levels.
        UpdatePanel4();
        SetShowPaper(PaperType.Pet);
    }

    private void OnData()
    {
        // Switches to the data page without refreshing any of its content.
        SetShowPaper(PaperType.Data);
    }
    #endregion

    /// <summary>
    /// Hides every page first, then shows the one matching paperType and moves img_ButtonBG onto
    /// that tab's button. A value matching no branch leaves every page hidden and the highlight
    /// where it was.
    /// </summary>
    public void SetShowPaper(PaperType paperType)
    {
        for (int i = 0; i < obj_Paper.Length; i++)
        {
            obj_Paper[i].SetActive(false);
        }

        if (paperType == PaperType.UserInfo)
        {
            obj_Paper[0].SetActive(true);
            img_ButtonBG.GetComponent<RectTransform>().anchoredPosition3D = btn_UserInfo.GetComponent<RectTransform>().anchoredPosition3D;
        }
        else if (paperType == PaperType.Monocular)
        {
            obj_Paper[1].SetActive(true);
            img_ButtonBG.GetComponent<RectTransform>().anchoredPosition3D = btn_Monocular.GetComponent<RectTransform>().anchoredPosition3D;
        }
        else if (paperType == PaperType.BothEyes)
        {
            obj_Paper[2].SetActive(true);
            img_ButtonBG.GetComponent<RectTransform>().anchoredPosition3D = btn_BothEyes.GetComponent<RectTransform>().anchoredPosition3D;
        }
        else if (paperType == PaperType.Pet)
        {
            obj_Paper[3].SetActive(true);
            img_ButtonBG.GetComponent<RectTransform>().anchoredPosition3D = btn_Pet.GetComponent<RectTransform>().anchoredPosition3D;
        }
        else if (paperType == PaperType.Data)
        {
            obj_Paper[4].SetActive(true);
            img_ButtonBG.GetComponent<RectTransform>().anchoredPosition3D = btn_Data.GetComponent<RectTransform>().anchoredPosition3D;
        }
    }

    /// <summary>
    /// Opens the panel, then refreshes and selects the user-info page, so each opening starts on
    /// that tab. If SingleTaskInfo is null, the page last shown stays visible.
    /// </summary>
    public void Show()
    {
        ShowPanel();
        OnUserInfo();
    }
}
