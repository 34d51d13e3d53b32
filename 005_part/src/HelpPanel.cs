/*
 * Help panel with five tabs. Each tab button records the current Help type, moves the highlight
 * image onto that button, and either shows cached text or starts a web request. Texts live in
 * fields of General.InstanceGeneralClasss. GetNoticeBack stores a successful reply there and
 * redraws through SetTxtContent, which shows the text for whichever tab is current when the reply
 * arrives. The Help tab swaps the scroll view for the tip animation instead of showing text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 帮助面板
/// </summary>
public class HelpPanel : PanelBase {
    public Image img_BtnBG;
    public Text txt_Content;
    //当前查看界面
    private Help _helpType;
    // 选项按钮
    public Button btn_Notice;
    public Button btn_Help;
    public Button btn_Action;
    public Button btn_Exit;
    public Button btn_CustomerService;
    public Button btn_SystemNotice;
    public GameObject obj_ImportantTipAnimation;
    public ScrollRect _ScrollView;
    // Use this for initialization
    void Awake()
    {

    }
    // Use this for initialization
    void Start() {

        _helpType = Help.Notice;
        btn_Notice.onClick.AddListener(OnNotice);
        btn_Help.onClick.AddListener(OnHelp);
        btn_Action.onClick.AddListener(OnAction);
        btn_Exit.onClick.AddListener(OnExit);
        btn_CustomerService.onClick.AddListener(OnCustomerServer);
        btn_SystemNotice.onClick.AddListener(OnSystemNotice);
        if (obj_ImportantTipAnimation.gameObject)
        {
            obj_ImportantTipAnimation.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 设置说明页文本内容
    /// </summary>
    void SetTxtContent()
    {
        // Picks the cached text for the current tab; a type with no branch keeps the old text and
        // only filters it again.
        if (_helpType == Help.Notice)
        {
            txt_Content.text = General.InstanceGeneralClasss.NoticeContent;
        }
        else if (_helpType == Help.Help)
        {
            txt_Content.text = General.InstanceGeneralClasss.HelpContent;
        }
        else if (_helpType == Help.Action)
        {
            txt_Content.text = General.InstanceGeneralClasss.ActionContent;
        }
        else if (_helpType == Help.CustomerService)
        {
            txt_Content.text = General.InstanceGeneralClasss.CustomerService;
        }
        else if (_helpType == Help.SystemNotice)
        {
            txt_Content.text = General.InstanceGeneralClasss.SystemNotice;
        }
        //对string进行过滤
        txt_Content.text = txt_Content.text.Replace("\\n", "\n");
        txt_Content.text = txt_Content.text.Replace("\\u3000", "\u3000");
        txt_Content.text = txt_Content.text.Replace(" ", string.Empty);
        Debug.Log(txt_Content.text);
    }

    private void SetOnClickSprite(Button bt)
    {
        // The highlight is moved by copying anchoredPosition, so the image must sit under the same
        // parent anchors as the buttons to land on them.
        img_BtnBG.GetComponent<RectTransform>().anchoredPosition = bt.GetComponent<RectTransform>().anchoredPosition;
    }

    /// <summary>
    /// 隐藏面板
    /// </summary>
    void OnExit()
    {
        HidePanel(null, true);
    }

    void OnNotice()
    {
        _helpType = Help.Notice;
        StartGetNptice();
        SetOnClickSprite(btn_Notice);
        hideImportantTip();

    }

    void OnHelp()
    {
        _helpType = Help.Help;
        // No fetch on this tab: the scroll view is hidden and the tip animation shown, and
        // hideImportantTip reverses this on the other tabs.
        obj_ImportantTipAnimation.gameObject.SetActive(true);
        _ScrollView.gameObject.SetActive(false);

        SetOnClickSprite(btn_Help);
    }

    void OnAction()
    {
        _helpType = Help.Action;
        StartGetNptice();
        SetOnClickSprite(btn_Action);
        hideImportantTip();
    }

    /// <summary>
    /// CustomerService:客服
    /// </summary>
    void OnCustomerServer()
    {
        _helpType = Help.CustomerService;
        StartGetNptice();
        SetOnClickSprite(btn_CustomerService);
        hideImportantTip();
    }

    void OnSystemNotice()
    {
        _helpType = Help.SystemNotice;
        // The system notice is never requested here; it shows whatever text is already cached.
        SetOnClickSprite(btn_SystemNotice);
        SetTxtContent();
        hideImportantTip();
    }

    void hideImportantTip()
    {
        obj_ImportantTipAnimation.SetActive(false);
        _ScrollView.gameObject.SetActive(true);
    }

    /// <summary>
    /// 是否启用系统公告
    /// </summary>
    /// <param name="isSystemNotice"></param>
    public void Show(bool isSystemNotice)
    {
        this.ShowPanel(null, true);
        if (isSystemNotice == true)
        {
            _helpType = Help.SystemNotice;
            SetOnClickSprite(btn_SystemNotice);
            SetTxtContent();
            return;
        }
        _helpType = Help.Notice;
        SetOnClickSprite(btn_Notice);
        SetTxtContent();
        // The cached notice shows at once, and the refresh request starts half a second later.
        // Invoke finds the method by name, so renaming StartGetNptice silently stops the refresh.
        Invoke("StartGetNptice", 0.5f);

    }

    void StartGetNptice()
    {
        // The callback gets the Help type the request was made for, which can differ from
        // _helpType if the user changes tab before the reply arrives.
        StartCoroutine(WebServers.Instance().GetNoticeInfo("GET", _helpType, GetNoticeBack));
    }

    void GetNoticeBack(umVersionBack back, Help help)
    {
        // A failed reply shows its message and leaves every cached text and the display unchanged.
        if (back.code != General.InstanceGeneralClasss.rightCode)
        {
            global.Global.GlobalSC.ShowMessage(back.message, 0, true);
            return;
        }
        if (help == Help.Notice)
        {
            General.InstanceGeneralClasss.NoticeContent = back.data;
        }
        else if (help == Help.Help)
        {
            General.InstanceGeneralClasss.HelpContent = back.data;
        }
        else if (help == Help.Action)
        {
            General.InstanceGeneralClasss.ActionContent = back.data;
        }
        else if (help == Help.CustomerService)
        {
            General.InstanceGeneralClasss.CustomerService = back.data;
        }
        // Redraws the current tab, not the replied one. For example, a Notice reply arriving after
        // the user picked Action updates the notice cache, but the Action text is what gets
        // redrawn.
        this.SetTxtContent();
    }

}
