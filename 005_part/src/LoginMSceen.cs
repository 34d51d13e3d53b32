/*
 * Runs the login screen. Awake sets a full-screen resolution and shows a mask that blocks clicks.
 * Start registers for messages, wires the buttons and keeps the login button disabled until the
 * asset-bundle info has loaded. A successful login arrives as MSG_LOGIN through onMessage and
 * starts a chain of web requests, each callback starting the next: single-task info, then user
 * info, then game data, then new-task info and training history side by side. When the new-task
 * request succeeds, the main scene is loaded additively and this scene is unloaded. Exit asks for
 * confirmation, then swaps this scene for the start page scene in the same way.
 */
using System.Collections;
using System.Runtime.InteropServices;
using static @global;
using Monitorproperty;
using ResolutionLibrary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Message-driven panel. InitScene registers it with MsgManager and OnDestroy unregisters it, so
/// onMessage only receives messages while the object is alive.
/// </summary>
public class LoginMSceen : PanelBase
{
    /// <summary>
    ///  点击屏幕遮罩
    /// </summary>
    public Image img_MasK;

    /// <summary>
    ///  提示
    /// </summary>
    public Text txt_Tip;

    /// <summary>
    ///  猫女
    /// </summary>
    public Image img_CatGirl;

    /// <summary>
    ///  角色和标题Logo
    /// </summary>
    public Image img_Logo;

    /// <summary>
    ///  登录按钮
    /// </summary>
    public Button btn_Login;

    /// <summary>
    ///  注册按钮
    /// </summary>
    public Button btn_Register;

    /// <summary>
    /// 退出按钮
    /// </summary>
    public Button btn_Exit;

    public Button btn_Minimize;

    /// <summary>
    /// 电脑退出按钮
    /// </summary>
    public Button btn_PCExit;

    public Button btn_PCMinimize;

    /// <summary>
    /// 登录面板
    /// </summary>
    public GameObject obj_LoginPanel;

    /// <summary>
    ///  移动端登录
    /// </summary>
    public GameObject obj_Iphone;

    /// <summary>
    ///  电脑端登录
    /// </summary>
    public GameObject obj_PC;

    /// <summary>
    /// 打开背景蝴蝶
    /// </summary>
    public GameObject sp_butterfly;

    /// <summary>
    /// Set in Awake. If a second instance wakes, it overwrites this reference.
    /// </summary>
    public static LoginMSceen LoginMSceeInstance; 

    private double FrontClickTime;

    /// <summary>
    /// 是否往服务器发出过登录请求，如果是这里为true，否则为false
    /// </summary>
    private bool IsLoginRequest;

    public LoginMSceen()
    {
    }

    /// <summary>
    /// Sets the instance before anything else so other code can reach it from the first frame. The
    /// mask stays up until InitScene hides it in Start.
    /// </summary>
    private void Awake()
    {
        LoginMSceeInstance = this;
        try
        {
            // Uses the monitor-reported resolution first; any exception from that call falls
            // through to the ScreenResolution width and height below.
            Screen.SetResolution(Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerX(),
                Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerY(), true);
        }
        catch (System.Exception)
        {
            Screen.SetResolution(ScreenResolution.GetWidth(), ScreenResolution.GetHeight(), true);
        }

        SetShowMask();
    }

    private void Start()
    {
        InitScene();
        Global.GlobalSC.SetEventSystem();
    }

    /// <summary>
    /// Waits 0.1 s, then slides the cat girl in. The animation's oncomplete names CatGirlMoveOver
    /// on this object, which then animates the logo, so the two play one after the other.
    /// </summary>
    IEnumerator DelyCatGirl()
    {
        yield return new WaitForSeconds(0.1f);
        img_CatGirl.gameObject.SetActive(true);
        // MoveFrom starts the object at x = -8.94 and eases it back to its placed position over
        // ITweenMoveTime.
        iTween.MoveFrom(img_CatGirl.gameObject, iTween.Hash("x", -8.94f, "time", General.InstanceGeneralClasss.ITweenMoveTime, "easetype",
            iTween.EaseType.easeInOutBack, "oncomplete", "CatGirlMoveOver", "oncompletetarget", gameObject));
    }

    /// <summary>
    ///  设置登录方式，显示电脑端登录
    /// </summary>
    public void SetLoginPanelByVersion()
    {
        // Hides the mobile login panel, shows the PC one, and activates its second child at full
        // scale.
        obj_Iphone.SetActive(false);
        obj_PC.SetActive(false);
        obj_PC.SetActive(true);
        obj_PC.transform.GetChild(1).gameObject.SetActive(true);
        obj_PC.transform.GetChild(1).transform.localScale = Vector3.one;
    }

    private void Update()
    {
        // Escape posts a message instead of calling OnExit directly, so it takes the same
        // onMessage path as every other exit request and ends in the confirmation dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MsgManager.instance.PostMessage(MsgDef.MSG_DESTORY_APPLICATION,null, null, null);
        }
    }

    private void OnDestroy()
    {
        // Unregistering here keeps MsgManager from delivering messages to a destroyed object.
        WebServers.Instance().StopStoryVoice();
        MsgManager.instance.unregisterMsgDelegate(this);
    }

    public override void onMessage(int uMsg, object pMsgObj, object wParam, object lParam)
    {
        switch (uMsg)
        {
            case MsgDef.MSG_LOGIN:

                sp_butterfly.SetActive(false);
                // pMsgObj must be a boxed bool; LoginPanel posts true. Any other type makes this
                // cast throw.
                IsLoginRequest = (bool) pMsgObj;
                // The mask blocks input while the request chain runs. Most failing callbacks below
                // hide it again.
                SetShowMask();
                LoadUserInfo();
                break;
            case MsgDef.MSG_WEBHANDLE_FINISH:
                
                // Tip text and the butterflies follow the web handler's result: the finish message
                // shows both, the error message only changes the text.
                txt_Tip.text = "当前网络状况非常好\n抓紧时间开始吧！";
                sp_butterfly.SetActive(true);
                break;
                
            case MsgDef.MSG_DESTORY_APPLICATION:
                OnExit();
                break;
            case MsgDef.MSG_WEBHANDLE_ERROR:
                
                txt_Tip.text = "当前网络状况太差了\n请换个时间再开始吧！";
                break;
            case MsgDef.MSG_MIMIMIZE:
                Minimize();
                break;
            // Reactivates this object and uploads game info; pMsgObj must be a boxed int here.
            case MessageIDLibrary.ConsumeNotPlay:
                gameObject.SetActive(true);
                StartCoroutine(WebServers.Instance().UpGameInfo("POST", null, null,  (int)pMsgObj));
                break;
        }
    }

    public void Minimize()
    {
        // Calls Win32 ShowWindow with 2, the show-minimized command, on the foreground window,
        // which is the game's own while its button is being clicked.
        ShowWindow(FindWindow(), 2);
    }

    /// <summary>
    /// Waits delayTime seconds, loads the scene on top of the open ones, and calls action only once
    /// loading has finished. LoadGlobalSceen passes InitScene; DelayLoadMainScene passes
    /// SetHideGameobj.
    /// </summary>
    IEnumerator loadAdditiveAsync(string sceenName, float delayTime, System.Action action = null)
    {
        yield return new WaitForSeconds(delayTime);
        Debug.Log("加载场景名 ：" + sceenName);
        AsyncOperation async = SceneManager.LoadSceneAsync(sceenName, LoadSceneMode.Additive);
        yield return async;
        if (async.isDone)
        {
            async = null;
            if (action != null)
                action();
        }
    }

    //同步加载
    IEnumerator loadSingleAsyn(string sceenName, System.Action action = null)
    {
        yield return new WaitForSeconds(0.0f);
        Debug.Log("加载场景名 ：" + sceenName);
        // With no LoadSceneMode given, this loads in Single mode, which replaces every open scene,
        // this one included.
        AsyncOperation async = SceneManager.LoadSceneAsync(sceenName);
        yield return async;
        if (async.isDone)
        {
            async = null;
            if (action != null)
                action();
        }
    }


    /// <summary>
    ///  初始化界面
    /// </summary>
    private void InitScene()
    {
        // Registers before anything that can post a message back. It also hides the mask from
        // Awake and keeps the logo hidden until CatGirlMoveOver shows it.
        MsgManager.instance.registerMsgDelegate(this);
        SetHideMask();
        img_Logo.gameObject.SetActive(false);

        btn_Login.onClick.AddListener(OnLogin);
        btn_Register.onClick.AddListener(OnRegister);
        btn_Exit.onClick.AddListener(OnExit);
        btn_PCExit.onClick.AddListener(OnExit);    //退出
        btn_Minimize.gameObject.SetActive(false);
        btn_PCMinimize.gameObject.SetActive(false);
        btn_Minimize.gameObject.SetActive(true);
        btn_PCMinimize.gameObject.SetActive(true);
        // Both minimize buttons post MSG_MIMIMIZE instead of calling Minimize, so minimizing goes
        // through onMessage like Escape does.
        btn_Minimize.onClick.AddListener(() =>
        {
            MsgManager.instance.PostMessage(MsgDef.MSG_MIMIMIZE,null, null, null);
        });
        btn_PCMinimize.onClick.AddListener(() =>
        {
            MsgManager.instance.PostMessage(MsgDef.MSG_MIMIMIZE,null, null, null);
        });
        txt_Tip.text = "当前网络状况非常好\n抓紧时间开始吧！";
        img_CatGirl.gameObject.SetActive(false);
        // The login button stays disabled until LoadAssetInfo calls back. If that callback never
        // runs, the button is never enabled.
        btn_Login.enabled = false;
        StartCoroutine(LoadAssets.Instence().LoadAssetInfo(General.InstanceGeneralClasss.assetBundleUrl, () =>
        {
            btn_Login.enabled = true;
        }));

    }

    public void SimulateSomeModifiedKeystrokes()
    {
        // Sends left Windows key plus D as one modified keystroke.
        WindowsInput.InputSimulator.SimulateModifiedKeyStroke(WindowsInput.VirtualKeyCode.LWIN,WindowsInput.VirtualKeyCode.VK_D);
    }

    /// <summary>
    ///  加载全局场景
    /// </summary>
    private void LoadGlobalSceen()
    {
        // Loads GlobalDefSceen additively after a 1 s wait, then runs InitScene.
        StartCoroutine(loadAdditiveAsync("GlobalDefSceen", 1, InitScene));
    }

	/// <summary>
	/// Called by iTween through the name given as oncomplete in DelyCatGirl, so renaming it breaks
	/// the chain. The logo drops in from y = 5.17.
	/// </summary>
	private void CatGirlMoveOver()
	{
        //角色和标题Logo
        img_Logo.gameObject.SetActive(true);
        iTween.MoveFrom(img_Logo.gameObject, iTween.Hash("y", 5.17f, "time", General.InstanceGeneralClasss.ITweenMoveTime, "easetype",
                iTween.EaseType.easeInOutBack));
	}

    /// <summary>
    ///  点击后弹出登录面板
    /// </summary>
    private void OnLogin()
    {
        ShowPanel(obj_LoginPanel.gameObject, true);
    }
		

    /// <summary>
    ///  点击后打开注册页面
    /// </summary>
    private void OnRegister()
    {
        // Opens the registration page in the system browser; the user does not leave the game.
        Application.OpenURL("http://www.vision-portal.example/index.php?m=Home&c=Login&a=register");
    }

    /// <summary>
    /// 推出游戏
    /// </summary>
    private void OnExit()
    {
        // Shows a confirmation dialog and passes Exit as its callback.
        Global.GlobalSC.ShowMessage("您确定退出吗？", 0f, true,Exit,true);
    }

    private void SetShowMask()
    {
        img_MasK.gameObject.SetActive(true);
    }

    private void SetHideMask()
    {
        img_MasK.gameObject.SetActive(false);
    }

    /// <summary>
    /// 获取个人信息
    /// </summary>
    private void LoadUserInfo()
    {
        // Starts two requests side by side. Only SingleTaskInfoBack continues the login chain; the
        // purchase callback only stores day counts.
        StartCoroutine(WebServers.Instance().GetSingleTaskInfo("POST", SingleTaskInfoBack));
        StartCoroutine(WebServers.Instance().GetUserPurchaseInfo("POST","0", ShowPurchaseAccountBack));

        Global.GlobalSC.PlayBackGroundSound("Plaza");
    }

    private void ShowPurchaseAccountBack(PurchaseInfoBack back)
    {
        // On the success code, copies consumed days into HaveTrainTemp and surplus days into
        // NotHavTrainTemp. Any other code only shows a message and leaves the mask as it is.
        if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            if (back.data != null)
            {
                var test = (int)back.data.current_days;
                General.InstanceGeneralClasss.HaveTrainTemp = (int)back.data.consumption_days;
                General.InstanceGeneralClasss.NotHavTrainTemp = (int)back.data.surplus_days;
            }
            Debug.Log("当前用户的购买天数：" + back.data);
        }
        else
        {
            Global.GlobalSC.ShowMessage("获取用户的购买疗程失败", 0, true);
        }
    }

    private void SingleTaskInfoBack(SingleTaskInfoBack back)
    {
        // A null response does nothing, so the mask and toast stay as they were.
        if (back != null)
        {
            if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
            {
                // int.Parse throws if the field isn't numeric. Chips are always three times the
                // diamonds: "4" gives 4 diamonds and 12 chips.
                Global.PlayerInfo.diamond.Num = int.Parse(back.data.uNoTrainTimeForInterest);
                Global.PlayerInfo.chip.Num = Global.PlayerInfo.diamond.Num * 3;
                General.InstanceGeneralClasss.SingleTaskInfo = back.data;
                Global.PlayerInfo.utask = back.data.utasks;
                // Only "0" lets the chain go on to user info. Any other value stops it with a
                // message that the fun edition is not opened.
                if (back.data.utaskinterest.Equals("0"))
                {
                    if (back.data.utasks != null)
                    {
                        //获取个人信息
                        StartCoroutine(WebServers.Instance().GetUserInfoMain("POST", LoadUserInfoBack));
                    }
                    else
                    {
                        SetHideMask();
                        Global.GlobalSC.HideToast();
                        Global.GlobalSC.ShowMessage("获取单眼任务错误", 0, true);
                    }
                }
                else
                {
                    SetHideMask();
                    Global.GlobalSC.HideToast();
                    Global.GlobalSC.ShowMessage("没有开通趣味版，请开通", 0, true);
                }
            }
            else
            {
                SetHideMask();
                Global.GlobalSC.HideToast();
                Global.GlobalSC.ShowMessage("获取单眼任务错误", 0, true);
            }
        }
    }

    private void LoadUserInfoBack(uLoadUserInfoBack back)
    {
        if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            Global.PlayerInfo.UserInfos = back.data;
            // Maps the cover-eye setting to tip text: 0 cover left, 1 cover right, 2 no cover. Any
            // other value leaves tipContent as it was.
            if (Global.PlayerInfo.UserInfos.uoverspreadeye == 0)
            {
                Global.tipContent = "遮左眼";
            }
            else if (Global.PlayerInfo.UserInfos.uoverspreadeye == 1)
            {
                Global.tipContent = "遮右眼";
            }
            else if (Global.PlayerInfo.UserInfos.uoverspreadeye == 2)
            {
                Global.tipContent = "不遮盖";
            }
			Global.GlobalSC.ShowToast("正在加载游戏信息……");
            StartCoroutine(WebServers.Instance().GetGameInfo("POST", LoadGameDataBack));
        }
        else
        {
            SetHideMask();
            Global.GlobalSC.HideToast();
            Global.GlobalSC.ShowMessage(back.message, 0, true);
        }
    }

    private void LoadGameDataBack(uvLoadGameDataInfoBack back)
    {
		// The toast is hidden first because every path out of this method ends the loading toast.
		Global.GlobalSC.HideToast();
        if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            // Gold is only overwritten when the server sends a value.
            if (back.data.ugold != null)
            {
                Global.PlayerInfo.gold.Num = int.Parse(back.data.ugold);
            }
            // The pet list is rebuilt from scratch, with as many pets as upackage says. upackage
            // "3" reads upethealth1..3 and upetlevel1..3 by reflection.
            Global.PlayerInfo.pet = new System.Collections.Generic.List<Pet>();
            System.Type ty = typeof(GameDataInfo);
            for (int i = 0; i < int.Parse(back.data.upackage); i++)
            {
                // Defaults of 100 health and level 1 remain when a property is missing or won't
                // parse. If health parses but level fails, the parsed health is kept with level 1.
                int health = 100;
                int lvl = 1;
                try
                {
                    System.Reflection.PropertyInfo pro1 = ty.GetProperty("upethealth" + (i + 1).ToString());
                    health = int.Parse((string) (pro1.GetValue(back.data, null)));
                    System.Reflection.PropertyInfo pro2 = ty.GetProperty("upetlevel" + (i + 1).ToString());
                    lvl = int.Parse((string) (pro2.GetValue(back.data, null)));
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.Message);
                }

                Global.PlayerInfo.pet.Add(new Pet(i, health, lvl));
            }


            try
            {
                // Needs at least three item_lvl entries. A parse failure stops at that index;
                // entries set before it keep their new values.
                Global.PlayerInfo.item_lvl[0].Num = int.Parse(back.data.uarmslevel1);
                Global.PlayerInfo.item_lvl[1].Num = int.Parse(back.data.uarmslevel2);
                Global.PlayerInfo.item_lvl[2].Num = int.Parse(back.data.uarmslevel3);
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }

            // Both requests run side by side. Only the new-task callback moves on to the main
            // scene, so it can load before the history data arrives.
            StartCoroutine(WebServers.Instance().GetNewTaskInfo("POST", GetNewTaskInfoBack));            
			StartCoroutine(WebServers.Instance().GetUserTraninInfo("POST", GetHistoryRecordInfoBack));
        }
        else
        {
            SetHideMask();
            Global.GlobalSC.ShowMessage(back.message,0, true);
        }
    }

	public void GetHistoryRecordInfoBack(HistoryRecordInfoBack back)
	{
		
		
		if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
		{
			General.InstanceGeneralClasss.historyData = back.data;
			SingleTrainHistory();

		}
		else
		{
			Global.GlobalSC.ShowMessage("获取历史记录失败", 0, true);

		}
	}

	public void SingleTrainHistory()
	{
		// Counters are reset first so a second call recounts instead of adding on.
		General.InstanceGeneralClasss.SingleTrainNum = 0;
		General.InstanceGeneralClasss.SingleTrainComplete =0;
		if (General.InstanceGeneralClasss.historyData != null&& General.InstanceGeneralClasss.historyData.dataList!=null)
		{
			for (int i = 0; i < General.InstanceGeneralClasss.historyData.dataList.Count; i++)
			{
			   General.InstanceGeneralClasss.SingleTrainNum++;
			   // Counts as complete only when the text is exactly "100.00%". Five entries with two
			   // at "100.00%" give SingleTrainNum 5 and SingleTrainComplete 2.
			   if (General.InstanceGeneralClasss.historyData.dataList[i].ufinishnum == "100.00%")
			   {
				   General.InstanceGeneralClasss.SingleTrainComplete++;
			   }
			}
		}
	}



	private void GetNewTaskInfoBack(GetNewTaskInfoBack back)
    {
        if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            General.InstanceGeneralClasss.newTaskInfoData = back.data;
            // Invoke calls the method by name after ITweenScaleTime seconds, so the name must
            // match DelayLoadMainScene.
            Invoke("DelayLoadMainScene",General.InstanceGeneralClasss.ITweenScaleTime);
        }
        else
        {
            SetHideMask();
            Global.GlobalSC.ShowMessage("获取任务信息失败",0, true);
        }
    }

    private void DelayLoadMainScene()
    {
        Global.GlobalSC.ShowLoading("正在加载场景中.....");
        // The Invoke delay and this coroutine's wait add up: with ITweenScaleTime at 0.3, loading
        // starts about 0.6 s after the task info arrives.
        StartCoroutine(loadAdditiveAsync("MainSceen", General.InstanceGeneralClasss.ITweenScaleTime, SetHideGameobj));
    }

    private void SetHideGameobj()
    {
        // Unloads the scene this object belongs to, which destroys it and runs OnDestroy.
        SceneManager.UnloadScene(gameObject.scene.name);
    }

    /// <summary>
    /// 进行退出操作
    /// </summary>
    private void Exit()
    {
        // Delayed by name through Invoke, the same way DelayLoadMainScene is.
        Invoke("DelayLoadScene",General.InstanceGeneralClasss.ITweenScaleTime);
    }

    private void DelayLoadScene()
    {
        Global.GlobalSC.ShowLoading("正在加载场景中.....");
        if (Global.GlobalSC != null)
        {
            Global.GlobalSC.CloseBackGroundSound();
        }
        SetShowMask();
        StartCoroutine(load("StartPageScene", General.InstanceGeneralClasss.ITweenScaleTime));
    }

    /// <summary>
    /// After the wait, loads the start page additively. Once it is done, it hides the loading
    /// screen, unloads this scene, frees unused assets and forces a garbage collection.
    /// </summary>
    private IEnumerator load(string sceenName, float delayTime)
    {

        yield return new WaitForSeconds(delayTime);
        Debug.Log("加载场景名 ：" + sceenName);
        AsyncOperation async = SceneManager.LoadSceneAsync(sceenName, LoadSceneMode.Additive);
        yield return async;
        if (async.isDone)
        {
            async = null;
            Global.GlobalSC.HideLoading();
            SceneManager.UnloadScene(gameObject.scene.name);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }



    /// <summary>
    /// 设置窗口样式
    /// </summary>
    /// <param name="hwnd"></param>
    /// <param name="nCmdShow">0 X 1 2 桌面 3 4 5 6 7 8</param>
    /// <returns></returns>
    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    public static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);

    /// <summary>
    /// 获取前台窗口句柄
    /// </summary>
    /// <returns></returns>
    [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
    public static extern System.IntPtr FindWindow();
}
