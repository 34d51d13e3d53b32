/*
 * Login form. Init fills in the saved user name and password from PlayerPrefs. OnLogin checks that
 * neither field is empty and sends the request. LoginBack, on code "5035", saves or deletes the
 * credentials according to the toggle and stores the account. It then either shows a
 * change-password prompt when the password equals the initial one, or posts MSG_LOGIN with true,
 * which LoginMSceen handles.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using static @global;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The tip panel starts at zero scale and is scaled up and down with iTween; its callbacks are
/// found by method name on this object.
/// </summary>
public class LoginPanel : PanelBase
{
    /// <summary>
    /// 修改密码提示面板
    /// </summary>
    public GameObject obj_TipChangePWPanel;

    /// <summary>
    /// 用户名输入框
    /// </summary>
    public InputField ipt_UserName;

    /// <summary>
    ///  用户密码
    /// </summary>
    public InputField ipt_PassWord;

    /// <summary>
    ///  登录按钮
    /// </summary>
    public Button btn_Login;

    /// <summary>
    ///  关闭按钮
    /// </summary>
    public Button btn_Close;

    /// <summary>
    ///  关闭提示PW 按钮
    /// </summary>
    public Button btn_CloseTipPanel;

    /// <summary>
    ///  修改密码按钮
    /// </summary>
    public Button btn_ChangePW;

    /// <summary>
    ///  记住密码
    /// </summary>
    public Toggle tog_RememberPassWord;

    /// <summary>
    /// 找回密码
    /// </summary>
    public Text txt_ForgetPassword;

    /// <summary>
    ///  修改密码提示文本
    /// </summary>
    public Text txt_Message;

    public LoginPanel()
    {
    }

    // Use this for initialization
    private void Start()
    {
        Init();
        // The ButtonEvent is added here and fetched again on the next lines, so Start must run
        // only once per object.
        txt_ForgetPassword.gameObject.AddComponent<ButtonEvent>().OnClick = OnForgetPassword;
        txt_ForgetPassword.gameObject.GetComponent<ButtonEvent>().OnEnter = OnMouseEnter;
        txt_ForgetPassword.gameObject.GetComponent<ButtonEvent>().OnExit = OnMouseExit;
        btn_ChangePW.onClick.AddListener(() =>
        {
            ipt_PassWord.text = string.Empty;
            CloseTipPanel();
            // Account and password are percent-escaped so characters such as & or = cannot break
            // the query string.
            var changePWUrl = General.InstanceGeneralClasss.CHANGE_PW_URL + "&ucode=" + Uri.EscapeDataString(Global.PlayerInfo.account) + "&password=" + Uri.EscapeDataString(Global.PlayerInfo.password);
            Application.OpenURL(changePWUrl);
        });
        btn_CloseTipPanel.onClick.AddListener(() =>
        {
            CloseTipPanel();
        });
        tog_RememberPassWord.onValueChanged.AddListener(OnToggleChange);
        btn_Login.onClick.AddListener(OnLogin);
        btn_Close.onClick.AddListener(OnClose);
    }

    private void CloseTipPanel()
    {
        // Shrinks the panel to zero, then HideObj, named as oncomplete with the panel as its
        // parameter, deactivates it.
        iTween.ScaleTo(obj_TipChangePWPanel, iTween.Hash("scale", Vector3.zero, "time", General.InstanceGeneralClasss.ITweenScaleTime,
            "oncomplete", "HideObj", "oncompleteparams", obj_TipChangePWPanel, "oncompletetarget", gameObject));
    }

    /// <summary>
    /// iTween calls this by name with one GameObject argument; the name and signature must stay as
    /// they are.
    /// </summary>
    private void HideObj(GameObject go)
    {
        go.SetActive(false);
    }


    private void ShowTipChangePWMSG(string tipMsg)
    {
        obj_TipChangePWPanel.SetActive(true);
        txt_Message.text = tipMsg;
    }

    private void OnForgetPassword(GameObject go)
    {
        Application.OpenURL(General.InstanceGeneralClasss.PASSWORD_BACK_URL);
    }

    private void OnMouseExit(GameObject go)
    {
        Text txt = go.GetComponent<Text>();
        // Only alpha changes: 0.7 while the pointer is over the link, 1 when it leaves.
        txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 1f);
    }

    private void OnMouseEnter(GameObject go)
    {
        Text txt = go.GetComponent<Text>();
        txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 0.7f);
    }

    private void Init()
    {
        // GetString returns an empty string for a missing key, so keys that were never saved are
        // skipped.
        if (PlayerPrefs.GetString("UserName") != string.Empty)
        {
            ipt_UserName.text = PlayerPrefs.GetString("UserName");
        }
        if (PlayerPrefs.GetString("PassWord") != string.Empty)
        {
            // Kept protected for the current user of the machine (see LoginBack); a value that
            // does not read back, such as one kept in plain text, is left out.
            try
            {
                ipt_PassWord.text = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(PlayerPrefs.GetString("PassWord")), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException)
            {
            }
        }
        obj_TipChangePWPanel.SetActive(false);
        // Zero scale lets LoginBack's ScaleTo grow the panel from nothing.
        obj_TipChangePWPanel.transform.localScale = Vector3.zero;
        // Defaults to "True" when never set. OnToggleChange writes "True" or "False"; any other
        // string would make ToBoolean throw.
        tog_RememberPassWord.isOn = Convert.ToBoolean(PlayerPrefs.GetString("RememberPassword", "True"));
    }

    //密码
    private void OnToggleChange(bool isOn)
    {
        PlayerPrefs.SetString("RememberPassword", isOn.ToString());
    }

    private void Update()
    {
        // Tab moves from the user name to the password. With nothing selected, or anything else
        // selected, it goes to the user name. Fields are matched by GameObject name.
        if (Input.GetKeyDown(KeyCode.Tab) && gameObject.active)
        {  //按键盘tab键时会切换输入框的焦点，实现输入的上下跳转。如按两次键盘tab键，  
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem.currentSelectedGameObject == null)
            {
                ipt_UserName.Select();
            }
            else if (eventSystem.currentSelectedGameObject.name == ipt_UserName.name)
            {
                ipt_PassWord.Select();
            }
            else
            {
                ipt_UserName.Select();
            }
        }

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (btn_Login.enabled == true)
            {
                // Enter only logs in while the panel sits at x = 0.
                if (gameObject.transform.position.x == 0)//当有多个窗口时的解决方法
                {
                    OnLogin();
                }
            }
        }
    }

    /// <summary>
    /// 提交登录验证
    /// </summary>
    private void OnLogin()
    {
        // The button is disabled and re-enabled after 5 s whatever happens. Because Update checks
        // enabled, this also blocks Enter for that time.
        btn_Login.enabled = false;
        Invoke("SetButtonEnable", 5f);
        if (ipt_UserName.text.Trim() == string.Empty || ipt_PassWord.text.Trim() == string.Empty)
        {
            Global.GlobalSC.ShowMessage("用户名或密码不能为空", 0 , true);
            // The empty-field path cancels the pending re-enable and enables the button at once.
            CancelInvoke("SetButtonEnable");
            btn_Login.enabled = true;
            return;
        }
        Global.GlobalSC.ShowToast("正在登录……");
        StartCoroutine(WebServers.Instance().LoginClientRequeset(ipt_UserName.text.Trim(), ipt_PassWord.text.Trim(), "POST", LoginBack));
        // interactable stays off until LoginBack or OnClose turns it back on.
        btn_Login.GetComponent<Button>().interactable = false;
        btn_Close.GetComponent<Button>().interactable = false;
    }

    private void SetButtonEnable()
    {
        btn_Login.enabled = true;
    }

    private void OnClose()
    {
        HidePanel(null, true);
        btn_Login.GetComponent<Button>().interactable = true;
        btn_Close.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    ///  用户登录返回
    /// </summary>
    /// <param name="data"></param>
    private void LoginBack(loginAccreditBack data)
    {
        loginAccreditBack back = data;

        if (!back.code.Equals("5035"))
        {
            back.message = data.message;
        }
        btn_Login.GetComponent<Button>().interactable = true;
        btn_Close.GetComponent<Button>().interactable = true;
        // "5035" is the only code treated as success.
        if (back.code.Equals("5035"))
        {
            if (tog_RememberPassWord.isOn)
            {
                PlayerPrefs.SetString("UserName", ipt_UserName.text.Trim());
                PlayerPrefs.SetString("PassWord", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(ipt_PassWord.text.Trim()), null, DataProtectionScope.CurrentUser)));
            }
            else
            {
                PlayerPrefs.DeleteKey("UserName");
                PlayerPrefs.DeleteKey("PassWord");
            }
            Global.PlayerInfo.account = ipt_UserName.text.Trim();
            Global.PlayerInfo.password = ipt_PassWord.text.Trim();
            // With the initial password, the change prompt replaces the MSG_LOGIN post, and
            // AccreditData is not set.
            if (Global.PlayerInfo.password.Trim().Equals(General.InstanceGeneralClasss.userInitPW))
            {
                Global.GlobalSC.HideToast();
                obj_TipChangePWPanel.SetActive(true);
                // ShowTipPanel is called by name once the panel has grown to full scale.
                iTween.ScaleTo(obj_TipChangePWPanel,  iTween.Hash("scale", Vector3.one, "time",General.InstanceGeneralClasss.ITweenScaleTime,"oncomplete", "ShowTipPanel", "oncompletetarget", gameObject));
            }
            else
            {
                General.InstanceGeneralClasss.AccreditData = data.data;
                Debug.Log("已获取AccreditData的信息");
                //登录成功
                Global.GlobalSC.ShowToast("正在加载个人信息……");
                // The true passed here becomes IsLoginRequest in LoginMSceen.
                MsgManager.instance.PostMessage(MsgDef.MSG_LOGIN,true, null, null);
                // Stores the local date only, year-month-day, both in General and in PlayerPrefs.
                General.InstanceGeneralClasss.IsCurrentLoginDay = System.DateTime.Now.ToString("yyyy-MM-dd");
                PlayerPrefs.SetString("CurrentLoginDay", General.InstanceGeneralClasss.IsCurrentLoginDay);
            }
        }
        else
        {
            Global.GlobalSC.HideToast();
            Global.GlobalSC.ShowMessage(back.message,0 , true);
        }
    }

    private void ShowTipPanel()
    {
        ShowTipChangePWMSG(Global.PlayerInfo.account +"您好！欢迎进入视知觉学习治疗系统，由于您首次登录，为确保您的账户安全，请点击修改密码，完成登录！");
    }

    /// <summary>
    /// 显示并淡入
    /// </summary>
    private void Show()
    {
        ShowPanel(null, true);
    }

    /// <summary>
    /// 重新显示并淡入
    /// </summary>
    private void ReShow()
    {
        // Restores full scale and tries the login again straight away with the current field
        // contents.
        gameObject.SetActive(true);
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        OnLogin();
    }
}
