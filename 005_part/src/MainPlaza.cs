/*
 * Runs the game's main plaza screen, where the player sees their profile and currencies and starts
 * one of four training games. Awake registers the panel with MsgManager, so onMessage receives
 * posted IDs until OnDestroy unregisters it. When ReturnInMianPlaze arrives, LoadUserInfo starts
 * several web requests. Their callbacks fill Global.PlayerInfo and General.InstanceGeneralClasss,
 * and LoadGameDataBack chains further requests from there. The four game buttons share one gate,
 * IsCanPlaySingleEye, and then per-game flags (IsTodayTask from showLightFlag, IsbindConsume from
 * bindConsume) decide whether to ask for confirmation before a scene loads. Exit loads the start
 * page scene additively and then unloads this scene.
 */
using Commmon;
using Commmon.Enum;
using static @global;
using Message;
using Monitorproperty;
using ResolutionLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// As a PanelBase it overrides onMessage, which is the only route by which posted message IDs reach
/// this panel's logic.
/// </summary>
public class MainPlaza : PanelBase
{
    /// <summary>游戏主场景遮罩</summary>
    [Header("游戏主场景的遮罩")]
    public Image img_Mask;
    /// <summary>云的图片</summary>
    public Image img_Cloud1;
    /// <summary>云的图片</summary>
    public Image img_Cloud2;
    /// <summary>黄旗显示数组</summary>
    public GameObject[] DailyTask;
    /// <summary>用户的头像</summary>
    public Image img_Head;
    /// <summary>用户的男性头像</summary>
    public Sprite sp_MaleHead;
    /// <summary>女性图片头像</summary>
    public Sprite sp_FemaleHead;
    /// <summary>鱼的图片</summary>
    public Image img_FishJump;
    /// <summary>返回标识</summary>
    private bool IsBack;

    //Panel
    /// <summary>玩家个人基础信息面板预设</summary>
    [Header("界面预设")]
    public GameObject obj_UserInfo;
    /// <summary>宠物房预设界面</summary>
    public GameObject obj_PetRoom;
    /// <summary>铁匠铺预设界面</summary>
    public GameObject obj_Smithy;
    /// <summary>书柜预设界面</summary>
    public GameObject obj_Book;

    /// <summary>
    /// btn_Task needs at least four entries, because Start indexes it from 0 to 3. SetDailyTask
    /// also indexes it in step with DailyTask, so DailyTask must not be longer than btn_Task.
    /// </summary>
    [Header("按钮控件")]
    /// <summary>设置按钮</summary>
    public Button btn_Set;
    /// <summary>帮助按钮</summary>
    public Button btn_Help;
    /// <summary>退出按钮</summary>
    public Button btn_Exit;
    /// <summary>最小化按钮</summary>
    public Button btn_Minimize;

    /// <summary>查看用户基础信息按钮</summary>
    public Button btn_UserInfo;
    /// <summary>钻石金币提示窗</summary>
    public Image img_GlodDiamondsTip;
    /// <summary>介绍金币按钮</summary>
    public Button btn_GlodIntroduce;
    /// <summary>介绍钻石的按钮</summary>
    public Button btn_DiamondsIntroduce;
    /// <summary>合成钻石</summary>
    public Button btn_FragmentDiamondsIntroduce;

    /// <summary>训练按钮类型</summary>
    public Button[] btn_Task;
    /// <summary>寂静的森林</summary>
    public Button btn_Forest;
    /// <summary>抓地鼠</summary>
    public Button btn_Plain;
    /// <summary>宠物对战</summary>
    public Button btn_PetVS;
    /// <summary>宠物房</summary>
    public Button btn_PetRoom;
    /// <summary>铁匠铺</summary>
    public Button btn_Book;
    /// <summary>训练大厅的按钮</summary>
    public Button btn_Smithy;
    /// <summary>钓鱼</summary>
    public Button btn_Fishing;
    /// <summary>充值按钮</summary>
    public Button btn_RechargeMoney;
    /// <summary>当前的按钮ID</summary>
    public TaskButtonID CurrentTaskButtonId;

    /// <summary>用户的昵称</summary>
    public Text txt_UserNickName;
    /// <summary>金币数量</summary>
    public Text txt_Glod;
    /// <summary>钻石数量</summary>
    public Text txt_Diamond;
    /// <summary>钻石碎片</summary>
    public Text txt_FragmentDiamonds;
    /// <summary>钻石碎片显示的窗口</summary>

    private GlodDiamondsTip glodDiamondsTip;
    /// <summary>显示小黄旗的方位</summary>
    private Vector2[] GlodDiamondsTipPos = new Vector2[] { new Vector2(136f, 253f), new Vector2(415f, 253f), new Vector2(694f, 253f) };
    /// <summary>判断是否有绑定消费</summary>
    private bool[] IsbindConsume = new bool[4];
    /// <summary>杯子是否点亮</summary>
    private bool[] IsTodayTask = new bool[4];
    /// <summary>点击无效</summary>
    private bool isClickInvalid;

    /// <summary>
    /// Registration happens here, before Start posts its own messages, and OnDestroy undoes it. The
    /// scene object is also published through General so other code can reach it.
    /// </summary>
    private void Awake()
    {

        MsgManager.instance.registerMsgDelegate(this);
        General.InstanceGeneralClasss.MainScene = this.gameObject;
        try
        {
            // Monitorproperty supplies the full-screen size. If it throws, the resolution falls
            // back to ScreenResolution's width and height.
            Screen.SetResolution(Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerX(), Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerY(), true);
        }
        catch (Exception)
        {

            Screen.SetResolution(ScreenResolution.GetWidth(), ScreenResolution.GetHeight(), true);
        }

    }

    void Start()
    {
        Debug.Log("平滑的移动距离为：" + Mathf.Lerp(0, 10, 1));
        IsBack = false;
        // Hides the loading overlay that was shown while this scene loaded, then prepares the
        // event system before any button listener is added.
        Global.GlobalSC.HideLoading();
        Global.GlobalSC.SetEventSystem();
        SetDailyTask();
        SetUserHeadInfo();
        // The tip starts as the Diamonds kind. The toggle handlers hide the tip only when the same
        // kind is already set and the tip is active, so this value shows nothing on its own.
        glodDiamondsTip = GlodDiamondsTip.Diamonds;
        // Each cloud method restarts itself through iTween's oncomplete, so these two calls start
        // loops that run for the life of this object.
        Cloud1Move();
        Cloud2Move();
        btn_Set.onClick.AddListener(this.OnSet);
        btn_Help.onClick.AddListener(this.OnHelp);
        btn_Exit.onClick.AddListener(this.OnExit);
        #region 窗口最小化
        btn_Minimize.gameObject.SetActive(false);
        btn_Minimize.gameObject.SetActive(true);
        // The button posts MinimizeWindow instead of calling Minimize directly. onMessage then
        // routes that ID to Minimize, so anything else that posts the same ID minimizes the window
        // too.
        btn_Minimize.onClick.AddListener(delegate ()
        {
            MsgManager.instance.PostMessage(MessageIDLibrary.MinimizeWindow, null);
        });
        #endregion
        btn_UserInfo.onClick.AddListener(this.OnUserInfo);
        btn_GlodIntroduce.onClick.AddListener(this.OnGlodIntroduce);
        btn_DiamondsIntroduce.onClick.AddListener(this.OnDiamondsIntroduce);
        btn_FragmentDiamondsIntroduce.onClick.AddListener(this.OnFragmentDiamondsIntroduce);
        // Indices 0 to 3 map to Forest, Plain, PetVS and Fishing. These are the same indices each
        // handler uses into IsTodayTask and IsbindConsume.
        btn_Task[0].onClick.AddListener(this.OnForest);
        btn_Task[1].onClick.AddListener(this.OnPlain);
        btn_Task[2].onClick.AddListener(this.OnPetVS);
        btn_Task[3].onClick.AddListener(this.OnFishing);
        btn_PetRoom.onClick.AddListener(this.OnPetRoom);
        btn_Book.onClick.AddListener(this.OnBook);
        btn_Smithy.onClick.AddListener(this.OnSmithy);
        btn_RechargeMoney.onClick.AddListener(this.OnRechargeMoney);
        // The fish is placed and shown once here. After that, each FishJumpStart message hides it
        // and schedules this method again.
        FishJumpStart();//开始鱼跳
        // Handled by onMessage as SetInfo, which copies nickname, gold and chip counts from
        // Global.PlayerInfo into the labels, so PlayerInfo.UserInfos must already be set.
        MsgManager.instance.PostMessage(MessageIDLibrary.MainPlazaSetInfo, null);
        // This must run before the tip text below, which embeds
        // General.InstanceGeneralClasss.distance.
        CalculationSingleEyeDistanceByPixel();//开启游戏计算屏幕的像素距离
        SetHideMask();//隐藏遮罩
        // The tip text also reads newTaskInfoData.taskinterestnumber, so newTaskInfoData must
        // already be set at this point.
        img_GlodDiamondsTip.GetComponentInChildren<Text>().text = "视知觉训练：" + General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber + "次/天" + "\n" + "为了您的治疗效果，请距屏幕" + General.InstanceGeneralClasss.distance + "厘米使用";
        txt_Diamond.text = General.InstanceGeneralClasss.NotHavTrainTemp.ToString();
        // SetDailyTask above already called showLightFlag. This second call re-marks the same
        // day's tasks, because the selection is seeded by date.
        showLightFlag();
    }

    /// <summary>
    /// 最小化窗口
    /// </summary>
    public void Minimize()
    {
        // nCmdShow 2 is the Win32 minimized-show command. It applies to whatever window is in the
        // foreground when the call runs.
        ShowWindow(FindWindow(), 2);
    }


    #region 缩放窗口

    /// <summary>
    /// Win32 imports from user32.dll. FindWindow is bound to the GetForegroundWindow entry point,
    /// so it takes no arguments and returns the current foreground window handle, whatever its name
    /// suggests.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);//显示或隐藏窗口

    [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
    public static extern IntPtr FindWindow();
    #endregion

    void Update()
    {

    }

    void OnDestroy()
    {
        // Pairs with the registration in Awake, so a destroyed panel stops receiving messages.
        MsgManager.instance.unregisterMsgDelegate(this);
    }
    /// <summary>
    /// 实现充值功能
    /// </summary>
    public void OnRechargeMoney()
    {
        // Opens the recharge page in the system browser, and the game keeps running.
        Application.OpenURL("http://www.training-portal.example/Portal/index.php?m=Home&c=Pay&a=payIndex");
    }
    /// <summary>
    /// 消息响应函数。自定义的消息响应函数
    /// </summary>
    /// <param name="uMsg">消息Id</param>
    /// <param name="pMsgObj">消息对象</param>
    /// <param name="wparam">发送消息的wparam参数</param>
    /// <param name="lparam">发送消息的lparam参数</param>
    public override void onMessage(int uMsg, object pMsgObj, object wParam, object lParam)
    {
        // Any message ID not listed here is ignored.
        switch (uMsg)
        {
            case MessageIDLibrary.ReturnInMianPlaze:
                // pMsgObj must be a boxed bool for this ID, or the cast throws. IsBack is read
                // later by LoadGameDataBack to skip the socket login and notice on a return visit.
                IsBack = (bool)pMsgObj;
                LoadUserInfo();
                break;
            case MessageIDLibrary.Task:
                SetDailyTask();
                break;
            case MessageIDLibrary.UpLoadHead:
                SetUserHeadInfo();
                break;
            case MessageIDLibrary.socketLogin:
                break;
            case MessageIDLibrary.LoadNotice:
                // The notice text arrives as a string in RequestStartNoticeBack.
                StartCoroutine(WebServers.Instance().RequestStartNotice("GET", this.RequestStartNoticeBack));
                break;
            case MessageIDLibrary.FishJumpStart:
                // Hides the fish and shows it again after a delay. The Invoke call names
                // FishJumpStart as a string, so renaming that method breaks the loop.
                img_FishJump.gameObject.SetActive(false);
                // The int overload of Random.Range excludes the maximum, so the delay is 4 or 5
                // seconds.
                Invoke("FishJumpStart", UnityEngine.Random.Range(4, 6));
                break;
            case MessageIDLibrary.MainPlazaSetInfo:
                SetInfo();
                break;
            case MessageIDLibrary.ConsumeNotPlay:
                // Reactivates this panel, then sends game info with pMsgObj unboxed as an int, so
                // that object must be a boxed int.
                gameObject.SetActive(true);
                StartCoroutine(WebServers.Instance().UpGameInfo("POST", null, null, (int)pMsgObj));
                break;
            case MessageIDLibrary.MinimizeWindow:
              
                Minimize();
                break;
        }
    }
    /// <summary>
    /// 设置显示遮罩
    /// </summary>
    private void SetShowMask()
    {
        // The mask is shown only on the exit path, in DelayLoadScene, and Start hides it.
        img_Mask.gameObject.SetActive(true);
    }
    /// <summary>
    /// 设置隐藏遮罩
    /// </summary>
    private void SetHideMask()
    {
        img_Mask.gameObject.SetActive(false);
    }
    /// <summary>
    /// 加载用户信息
    /// </summary>
    private void LoadUserInfo()
    {
        // These three requests each run as their own coroutine, so their callbacks can arrive in
        // any order relative to one another.
        StartCoroutine(WebServers.Instance().GetUserInfoMain("POST", this.LoadUserInfoBack));
        StartCoroutine(WebServers.Instance().GetSingleTaskInfo("POST", SingleTaskInfoBack));
        StartCoroutine(WebServers.Instance().GetUserPurchaseInfo("POST", "0", ShowPurchaseAccountBack));
        #region 音乐播放
        // Restarts the plaza background music each time user info is reloaded.
        Global.GlobalSC.PlayBackGroundSound("Plaza");
        #endregion
    }

    /// <summary>
    /// 获取单眼任务
    /// </summary>
    /// <param name="back"></param>
    void SingleTaskInfoBack(SingleTaskInfoBack back)
    {
        // A null response is ignored with no message.
        if (back != null)
        {
            if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
            {//更新消费钻石次数
                // int.Parse throws if uNoTrainTimeForInterest is not an integer string. Chips are
                // derived as three per diamond, so 4 diamonds gives 12 chips.
                Global.PlayerInfo.diamond.Num = int.Parse(back.data.uNoTrainTimeForInterest);
                Global.PlayerInfo.chip.Num = Global.PlayerInfo.diamond.Num * 3;
                // IsCanPlaySingleEye later refuses every game while SingleTaskInfo is null or its
                // utaskinterest is "1".
                General.InstanceGeneralClasss.SingleTaskInfo = back.data;
                Global.PlayerInfo.utask = back.data.utasks;
                // Only "0" counts as single-eye enabled, and only then with a non-null task list
                // are the flag and avatar refresh messages posted.
                if (back.data.utaskinterest.Equals("0"))
                {//已开启单眼
                    if (back.data.utasks != null)
                    {
                        MsgManager.instance.PostMessage(MessageIDLibrary.Task, null);
                        MsgManager.instance.PostMessage(MessageIDLibrary.UpLoadHead, null);
                    }
                }
                else
                {// 未开启
                }
            }
            else
            {
                Global.GlobalSC.ShowMessage("获取单眼任务错误");
            }
        }
    }
    /// <summary>
    /// 加载用户信息返回
    /// </summary>
    /// <param name="back"></param>
    private void LoadUserInfoBack(uLoadUserInfoBack back)
    {
        // On success the toast is shown with duration 0 and stays up. LoadGameDataBack hides it,
        // so both callbacks must run as a pair.
        if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            Global.PlayerInfo.UserInfos = back.data;
            Global.GlobalSC.ShowToast("正在加载游戏信息……", 0);
            StartCoroutine(WebServers.Instance().GetGameInfo("POST", this.LoadGameDataBack));
        }
        else
        {
            Global.GlobalSC.HideToast();
            Global.GlobalSC.ShowMessage(back.message);
        }
    }

    /// <summary>
    /// 加载游戏信息返回
    /// </summary>
    /// <param name="back"></param>
    private void LoadGameDataBack(uvLoadGameDataInfoBack back)
    {
        // The toast is hidden first, whatever the response code.
        Global.GlobalSC.HideToast();
        if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            // When ugold is absent, the previous gold count is kept.
            if (back.data.ugold != null)
            {
                Global.PlayerInfo.gold.Num = int.Parse(back.data.ugold);
            }

            // The pet list is rebuilt from scratch on every load.
            Global.PlayerInfo.pet = new List<Pet>();

            // Pets are read by reflection from numbered string properties: pet i uses
            // upethealth(i+1) and upetlevel(i+1), so i = 0 reads upethealth1 and upetlevel1.
            Type du = typeof(GameDataInfo);

            // upackage is parsed on each pass and gives the number of pets. A non-integer value
            // throws here, outside the try.
            for (int i = 0; i < int.Parse(back.data.upackage); i++)
            {
                // These are the defaults used when a property is missing, because GetProperty
                // returns null and the call throws, or when a value will not parse. If the health
                // read fails, the level is never read and both defaults apply. If only the level
                // fails, the parsed health is kept.
                int petHealthTemp = 100;
                int petLevelTemp = 1;
                try
                {
                    PropertyInfo pro = du.GetProperty("upethealth" + (i + 1));
                    petHealthTemp = int.Parse((string)pro.GetValue(back.data, null));

                    PropertyInfo pl = du.GetProperty("upetlevel" + (i + 1));
                    petLevelTemp = int.Parse((string)pl.GetValue(back.data, null));
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }
                Global.PlayerInfo.pet.Add(new Pet(i, petHealthTemp, petLevelTemp));
            }
            // The three weapon levels are assigned in order. A parse failure stops the remaining
            // assignments, and earlier ones stay set.
            try
            {
                Global.PlayerInfo.item_lvl[0].Num = int.Parse(back.data.uarmslevel1);
                Global.PlayerInfo.item_lvl[1].Num = int.Parse(back.data.uarmslevel2);
                Global.PlayerInfo.item_lvl[2].Num = int.Parse(back.data.uarmslevel3);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            // These two further requests start only after game data loads successfully. Their
            // callbacks fill newTaskInfoData and historyData, which the game buttons depend on.
            StartCoroutine(WebServers.Instance().GetNewTaskInfo("POST", this.GetNewTaskInfoBack));
            //加载训练的历史记录
            StartCoroutine(WebServers.Instance().GetUserTraninInfo("POST", GetHistoryRecordInfoBack));
            // On the first entry, IsBack is false and the socket login and notice messages are
            // posted. A return from a game passes true and skips both.
            if (!IsBack)
            {
                MsgManager.instance.PostMessage(MessageIDLibrary.socketLogin, null);
                MsgManager.instance.PostMessage(MessageIDLibrary.LoadNotice, null);
            }
        }
        else
        {
            Global.GlobalSC.ShowMessage(back.message);
        }
    }
    /// <summary>
    /// 获取历史记录过程
    /// </summary>
    /// <param name="back"></param>
    public void GetHistoryRecordInfoBack(HistoryRecordInfoBack back)
    {
        if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            // Each successful response replaces the stored history, and the daily counts are then
            // recomputed from it.
            General.InstanceGeneralClasss.historyData = back.data;
            SingleTrainHistory();
        }
        else
        {
            Global.GlobalSC.ShowMessage("获取历史记录失败");
        }
    }
    /// <summary>
    /// 计算今天单眼训练的总数和完成数
    /// </summary>
    public void SingleTrainHistory()
    {
        // Both counters are reset before counting, so repeated calls do not add up. Every history
        // entry counts as one training, and it counts as complete only when ufinishnum is exactly
        // "100.00%". For example, entries "100.00%", "50.00%" and "100.00%" give 3 trainings and 2
        // complete.
        General.InstanceGeneralClasss.SingleTrainNum = 0;
        General.InstanceGeneralClasss.SingleTrainComplete = 0;
        if (General.InstanceGeneralClasss.historyData != null && General.InstanceGeneralClasss.historyData.dataList != null)
        {
            for (int i = 0; i < General.InstanceGeneralClasss.historyData.dataList.Count; i++)
            {
                General.InstanceGeneralClasss.SingleTrainNum++;
                if (General.InstanceGeneralClasss.historyData.dataList[i].ufinishnum == "100.00%")
                {
                    General.InstanceGeneralClasss.SingleTrainComplete++;
                }
            }
        }
    }
    //获取新的任务信息
    private void GetNewTaskInfoBack(GetNewTaskInfoBack back)
    {
        if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            // On failure the previous newTaskInfoData stays in place. The game buttons, the tip
            // text and showLightFlag all read taskinterestnumber from it.
            General.InstanceGeneralClasss.newTaskInfoData = back.data;
        }
        else
        {
            Global.GlobalSC.ShowMessage("获取任务信息失败");
        }
    }
    /// <summary>
    /// 设置个人界面的信息
    /// </summary>
    private void SetInfo()
    {
        // This reads UserInfos directly, so it needs LoadUserInfoBack or earlier code to have set
        // it.
        txt_UserNickName.text = Global.PlayerInfo.UserInfos.urname;
        txt_Glod.text = Global.PlayerInfo.gold.Num.ToString();
        txt_FragmentDiamonds.text = Global.PlayerInfo.chip.Num.ToString();
    }
    private void RequestStartNoticeBack(string str)
    {
        // Both an empty reply and the literal text "null" count as no notice. A real notice is
        // stored and the help panel is opened with true.
        if (str != "null" && !string.IsNullOrEmpty(str))
        {
            General.InstanceGeneralClasss.SystemNotice = str;

            Global.GlobalSC.ShowHelp(true);
        }
        else
        {
            General.InstanceGeneralClasss.SystemNotice = "暂无系统公告";
        }

    }
    private void RechargeBack(string str)
    {
        if (str.Equals("true"))
        {
            // Both outcomes hide the recharge button.
            btn_RechargeMoney.gameObject.SetActive(false);
        }
        else
        {
            btn_RechargeMoney.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 出鱼
    /// </summary>
    private void FishJumpStart()
    {
       
        // The int Random.Range overload excludes the maximum, so x falls between -83 and 56.
        img_FishJump.GetComponent<RectTransform>().anchoredPosition = new Vector2(UnityEngine.Random.Range(-83, 57), UnityEngine.Random.Range(-297, -342));
        img_FishJump.gameObject.SetActive(true);
    }
    /// <summary>
    /// 设置用户的头像数据
    /// </summary>
    private void SetUserHeadInfo()
    {
        try
        {
            // usex "0" selects the male sprite and any other value the female one. Any exception,
            // such as null user info, falls back to the male sprite.
            img_Head.sprite = Global.PlayerInfo.UserInfos.usex.Equals("0") ? sp_MaleHead : sp_FemaleHead;
        }
        catch (Exception)
        {
            img_Head.sprite = sp_MaleHead;
        }
    }
    /// <summary>
    /// 设置当日任务
    /// </summary>
    private void SetDailyTask()
    {
        // Active flags are numbered one after another into the button names. With task list
        // {"1","3"}, DailyTask[0] and DailyTask[2] are active, and btn_Task[0] is named "0" while
        // btn_Task[2] is named "1".
        int PanelTaskTemp = 0;//用于在任务面板中显示的点击事件的标识
        for (int i = 0; i < DailyTask.Length; i++)
        {
            // utaskList holds string IDs, and flag index i matches ID i+1, so the Forest flag
            // shows when the list contains "1".
            DailyTask[i].SetActive(Global.PlayerInfo.utaskList.Contains((i + 1).ToString()));
            if (DailyTask[i].activeSelf)
            {
                btn_Task[i].name = PanelTaskTemp.ToString();
                PanelTaskTemp++;
                // Active flags are reset to child 1 visible. showLightFlag below switches today's
                // tasks back to child 0.
                DailyTask[i].transform.GetChild(0).gameObject.SetActive(false);
                DailyTask[i].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        showLightFlag();
    }

    /// <summary>
    /// 训练大厅
    /// </summary>
    private void OnSmithy()
    {
        obj_Smithy.GetComponent<SmithyPanel>().Show();
    }

    /// <summary>
    /// 关于酋长
    /// </summary>
    private void OnBook()
    {
        Global.GlobalSC.ShowMessage("敬请期待！");
    }

    private void hideMessage()
    {
        // Used as the cancel callback for the consume confirmation dialogs in the game handlers.
        Global.GlobalSC.HideMessage();
    }
    /// <summary>
    /// 宠物房
    /// </summary>
    private void OnPetRoom()
    {
        obj_PetRoom.GetComponent<PetRoomPanel>().Show();
    }
    /// <summary>
    /// 钓鱼
    /// </summary>
    private void OnFishing()
    {
        // Fishing uses index 3. A game that is not among today's tasks opens only once today's
        // training count and complete count both reach taskinterestnumber. Then, if the task list
        // does not start with "0", the count has reached the target, and history has no entry for
        // button 3, IsShowFeedPanel decides whether to ask before continuing. For example, with
        // target 2, counts 2 and 2, and no history for 3, IsShowFeedPanel returns false and the
        // scene opens directly.
        if (!IsCanPlaySingleEye(Level.Fishing))
        {
            return;
        }
        if (!IsTodayTask[3])
        {
            if (General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && General.InstanceGeneralClasss.SingleTrainComplete >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber)
            {
                // This refreshes IsbindConsume from history just before the flag is read.
                bindConsume();
                if (Global.PlayerInfo.utaskList[0] != "0" && General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && !IsbindConsume[3])
                {
                    if (IsShowFeedPanel(3))
                    {
                        Global.GlobalSC.ShowMessage("您好，您已完成今日" + General.InstanceGeneralClasss.SingleTrainNum + "个任务，是否继续下一个，如需继续需要另外消费账户次数,是否继续 ?", 0, true, PechargeFishingContinue, true, hideMessage);
                    }
                    else
                    {
                        PechargeFishingContinue();
                    }
                }
                else
                {
                    PechargeFishingContinue();
                }
            }
            else
            {
                Global.GlobalSC.ShowMessage("请先完成红色旗子的任务！");
            }
        }
        else
        {
            // One of today's tasks skips the count requirement and goes straight to the consume
            // check.
            bindConsume();
            if (Global.PlayerInfo.utaskList[0] != "0" && General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && !IsbindConsume[3])
            {
                if (IsShowFeedPanel(3))
                {
                    Global.GlobalSC.ShowMessage("您好，您已完成今日" + General.InstanceGeneralClasss.SingleTrainNum + "个任务，是否继续下一个，如需继续需要另外消费账户次数,是否继续 ?", 0, true, PechargeFishingContinue, true, hideMessage);
                }
                else
                {
                    PechargeFishingContinue();
                }
            }
            else
            {
                PechargeFishingContinue();
            }
        }
    }
    /// <summary>
    /// 继续跳转界面
    /// </summary>
    private void PechargeFishingContinue()
    {
        // Records which button started the scene, then loads it through the progress screen.
        // Clicks stay blocked for 0.5 s. InitisClickInvalid is named as a string in Invoke, so
        // renaming it breaks the unlock.
        CurrentTaskButtonId = TaskButtonID.Four;
        Global.GlobalSC.ShowProgress("FishSceen", true, false);
        isClickInvalid = true;
        Invoke("InitisClickInvalid", 0.5f);
    }
    /// <summary>
    /// 宠物对战
    /// </summary>
    private void OnPetVS()
    {
        // PetVS follows the same gate as Fishing, using index 2 in IsTodayTask, IsbindConsume and
        // IsShowFeedPanel.
        if (!IsCanPlaySingleEye(Level.PetVS))
        {
            return;
        }
        if (!IsTodayTask[2])
        {
            if (General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && General.InstanceGeneralClasss.SingleTrainComplete >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber)
            {
                bindConsume();
                if (Global.PlayerInfo.utaskList[0] != "0" && General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && !IsbindConsume[2])
                {
                    if (IsShowFeedPanel(2))
                    {
                        Global.GlobalSC.ShowMessage("您好，您已完成今日" + General.InstanceGeneralClasss.SingleTrainNum + "个任务，是否继续下一个，如需继续需要另外消费账户次数,是否继续 ?", 0, true, PechargePetVSContinue, true, hideMessage);
                    }
                    else
                    {
                        PechargePetVSContinue();
                    }
                }
                else
                {
                    PechargePetVSContinue();
                }
            }
            else
            {
                Global.GlobalSC.ShowMessage("请先完成红色旗子的任务！");
            }
        }
        else
        {
            bindConsume();
            if (Global.PlayerInfo.utaskList[0] != "0" && General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && !IsbindConsume[2])
            {
                if (IsShowFeedPanel(2))
                {
                    Global.GlobalSC.ShowMessage("您好，您已完成今日" + General.InstanceGeneralClasss.SingleTrainNum + "个任务，是否继续下一个，如需继续需要另外消费账户次数,是否继续 ?", 0, true, PechargePetVSContinue, true, hideMessage);
                }
                else
                {
                    PechargePetVSContinue();
                }
            }
            else
            {
                PechargePetVSContinue();
            }
        }
    }
    /// <summary>
    /// 继续跳转界面
    /// </summary>
    private void PechargePetVSContinue()
    {
        // PetVS launch: records button Three, loads "PetVSPet", and blocks clicks for 0.5 s.
        CurrentTaskButtonId = TaskButtonID.Three;
        Global.GlobalSC.ShowProgress("PetVSPet", true, false);
        isClickInvalid = true;
        Invoke("InitisClickInvalid", 0.5f);
    }
    /// <summary>
    /// 寂静的平原
    /// </summary>
    private void OnPlain()
    {
        // Plain follows the same gate as Fishing, using index 1.
        if (!IsCanPlaySingleEye(Level.Plain))
        {
            return;
        }
        if (!IsTodayTask[1])
        {
            if (General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && General.InstanceGeneralClasss.SingleTrainComplete >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber)
            {
                bindConsume();
                if (Global.PlayerInfo.utaskList[0] != "0" && General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && !IsbindConsume[1])
                {
                    if (IsShowFeedPanel(1))
                    {
                        Global.GlobalSC.ShowMessage("您好，您已完成今日" + General.InstanceGeneralClasss.SingleTrainNum + "个任务，是否继续下一个，如需继续需要另外消费账户次数,是否继续 ?", 0, true, PechargePlainContinue, true, hideMessage);
                    }
                    else
                    {
                        PechargePlainContinue();
                    }
                }
                else
                {
                    PechargePlainContinue();
                }
            }
            else
            {
                Global.GlobalSC.ShowMessage("请先完成红色旗子的任务！");
            }
        }
        else
        {
            bindConsume();
            if (Global.PlayerInfo.utaskList[0] != "0" && General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && !IsbindConsume[1])
            {
                if (IsShowFeedPanel(1))
                {
                    Global.GlobalSC.ShowMessage("您好，您已完成今日" + General.InstanceGeneralClasss.SingleTrainNum + "个任务，是否继续下一个，如需继续需要另外消费账户次数,是否继续 ?", 0, true, PechargePlainContinue, true, hideMessage);
                }
                else
                {
                    PechargePlainContinue();
                }
            }
            else
            {
                PechargePlainContinue();
            }
        }
    }
    /// <summary>
    /// 继续跳转界面
    /// </summary>
    private void PechargePlainContinue()
    {
        // Plain launch: records button Two, loads the "Whac-A-Mole" scene, and blocks clicks for
        // 0.5 s.
        CurrentTaskButtonId = TaskButtonID.Two;
        Global.GlobalSC.ShowProgress("Whac-A-Mole", true, false);
        isClickInvalid = true;
        Invoke("InitisClickInvalid", 0.5f);
    }

    /// <summary>
    /// 寂静的森林
    /// </summary>
    private void OnForest()
    {
        // Forest follows the same gate as Fishing, using index 0.
        if (!IsCanPlaySingleEye(Level.Forest))
        {
            return;
        }
        if (!IsTodayTask[0])
        {
            if (General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && General.InstanceGeneralClasss.SingleTrainComplete >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber)
            {
                bindConsume();
                if (Global.PlayerInfo.utaskList[0] != "0" && General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && !IsbindConsume[0])
                {
                    if (IsShowFeedPanel(0))
                    {
                        Global.GlobalSC.ShowMessage("您好，您已完成今日" + General.InstanceGeneralClasss.SingleTrainNum + "个任务，是否继续下一个，如需继续需要另外消费账户次数,是否继续 ?", 0, true, PechargeForestContinue, true, hideMessage);
                    }
                    else
                    {
                        PechargeForestContinue();
                    }
                }
                else
                {
                    PechargeForestContinue();
                }
            }
            else
            {
                Global.GlobalSC.ShowMessage("请先完成红色旗子的任务！");
            }
        }
        else
        {
            bindConsume();
            if (Global.PlayerInfo.utaskList[0] != "0" && General.InstanceGeneralClasss.SingleTrainNum >= General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber && !IsbindConsume[0])
            {
                if (IsShowFeedPanel(0))
                {
                    Global.GlobalSC.ShowMessage("您好，您已完成今日" + General.InstanceGeneralClasss.SingleTrainNum + "个任务，是否继续下一个，如需继续需要另外消费账户次数,是否继续 ?", 0, true, PechargeForestContinue, true, hideMessage);
                }
                else
                {
                    PechargeForestContinue();
                }
            }
            else
            {
                PechargeForestContinue();
            }
        }
    }
    /// <summary>
    /// 继续跳转界面
    /// </summary>
    private void PechargeForestContinue()
    {
        // Forest launch: records button One, loads "ForestSceen", and blocks clicks for 0.5 s.
        CurrentTaskButtonId = TaskButtonID.One;
        Global.GlobalSC.ShowProgress("ForestSceen", true, false);
        isClickInvalid = true;
        Invoke("InitisClickInvalid", 0.5f);
    }
    /// <summary>
    /// 判断这个游戏是否有绑定消费开关
    /// </summary>

    private void bindConsume()
    {
        // historyData must already be set, because its dataList is read directly. An empty or null
        // list leaves the flags as they are. Flags are only ever set to true here, so a button
        // stays marked for the life of this object, and ubuttonid values outside 0 to 3 are
        // ignored.
        if (General.InstanceGeneralClasss.historyData.dataList == null || General.InstanceGeneralClasss.historyData.dataList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < General.InstanceGeneralClasss.historyData.dataList.Count; i++)
        {
            if (General.InstanceGeneralClasss.historyData.dataList[i].ubuttonid == 0)
            {
                IsbindConsume[0] = true;
            }
            else if (General.InstanceGeneralClasss.historyData.dataList[i].ubuttonid == 1)
            {
                IsbindConsume[1] = true;
            }
            else if (General.InstanceGeneralClasss.historyData.dataList[i].ubuttonid == 2)
            {
                IsbindConsume[2] = true;
            }
            else if (General.InstanceGeneralClasss.historyData.dataList[i].ubuttonid == 3)
            {
                IsbindConsume[3] = true;
            }
        }
    }
    /// <summary>
    ///判断直接进入反馈界面
    /// </summary>
    /// <returns></returns>
    public bool IsShowFeedPanel(int buttonid)
    {
        // The result depends only on the daily target. Targets 1 and 3 always ask. Target 2 asks
        // only when history has no entry for this button and more than 2 trainings were done, so 3
        // trainings with none for this button gives true and 2 gives false. Any other target never
        // asks.
        if (General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber == 1)
        {
            return true;
        }
        else if (General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber == 2)
        {
            if (General.InstanceGeneralClasss.historyData.dataList.FindAll(e => e.ubuttonid == buttonid).Count <= 0 && General.InstanceGeneralClasss.SingleTrainNum > General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber)
            {
                return true;
            }
            return false;
        }
        else if (General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber == 3)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 是否有资格玩这个游戏，主要判断是否为单眼，单眼时间到了没有，关是否有开启这个游戏
    /// 是否在规定的点击时间内,时间间隔0.5s
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private bool IsCanPlaySingleEye(Commmon.Enum.Level level)
    {

        // Set for 0.5 s after a launch, this blocks all four game buttons without showing a
        // message.
        if (isClickInvalid)
        {//不允许点击
            return false;
        }
        if (General.InstanceGeneralClasss.SingleTaskInfo == null)
        {//请先完成黄色旗子的每日任务
            Global.GlobalSC.ShowMessage("亲！您目前不能开始单眼任务");
            return false;
        }
        if (General.InstanceGeneralClasss.SingleTaskInfo.utaskinterest.Equals("1"))
        {//1不允许开启单眼
            Global.GlobalSC.ShowMessage("亲！您目前不能开始单眼任务");
            return false;
        }
        // utaskList must hold at least one element, or this indexing throws. An empty first ID
        // refuses every game.
        if (string.IsNullOrEmpty(Global.PlayerInfo.utaskList[0]))
        {
            Global.GlobalSC.ShowMessage("亲！您目前不能开始单眼任务");
            return false;
        }
        // The numeric value of level is matched as a string against utaskList in
        // IsCanPlayThisGame.
        if (!IsCanPlayThisGame((int)level))
        {//请先完成黄色旗子的每日任务
            Global.GlobalSC.ShowMessage("亲！先完成黄色旗子的每日任务");
            return false;
        }
        // A missing key defaults to today's date and passes. A stored day that differs from
        // today's yyyy-MM-dd string refuses play.
        if (PlayerPrefs.GetString("CurrentLoginDay", DateTime.Now.ToString("yyyy-MM-dd")) != DateTime.Now.ToString("yyyy-MM-dd"))
        {
            Global.GlobalSC.ShowMessage("您的登录已超时，请退出重新登录");
            return false;
        }
        return true;
    }


    /// <summary>
    /// 在游戏开启时计算一次距离,当数据为0的时候才能计算
    /// 测量两个距离.
    /// </summary>
    private void CalculationSingleEyeDistanceByPixel()
    {
        // Default distances, which stay in place whenever the stored or computed value is
        // unavailable.
        General.InstanceGeneralClasss.distance = "80";
        General.InstanceGeneralClasss.doubleEyeDistance = "60";

        if (PlayerPrefs.GetInt("distance", 0) != 0)
        {
            // Values are stored in tenths and divided by 10 with integer division, so 755 becomes
            // "75". Only the "distance" key is checked, and the double-eye value uses its own
            // default of 600 when missing.
            General.InstanceGeneralClasss.distance = (PlayerPrefs.GetInt("distance", 800) / 10).ToString();
            General.InstanceGeneralClasss.doubleEyeDistance = (PlayerPrefs.GetInt("doubleEyeDistance", 600) / 10).ToString();
            return;
        }
        // The pixel dimensions come from Monitorproperty, falling back to ScreenResolution if that
        // throws, as in Awake.
        int x = 0;
        int y = 0;
        try
        {
            x = Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerX();
            y = Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerY();
        }
        catch (Exception)
        {

            x = ScreenResolution.GetWidth();
            y = ScreenResolution.GetHeight();
        }

        // With any zero size or pixel dimension, pixelLengh becomes 0 and the default distances
        // remain.
        if (Monitorproperty.Monitorproperty.Instance().SizeHight == 0 || Monitorproperty.Monitorproperty.Instance().SizeWidth == 0
            || x == 0 || y == 0)
        {
            General.InstanceGeneralClasss.pixelLengh = 0;
            return;
        }

        //单位为厘米，手机宽为某某厘米
        float pixelLengh = ((Monitorproperty.Monitorproperty.Instance().SizeHight >= Monitorproperty.Monitorproperty.Instance().SizeWidth) ?
       Monitorproperty.Monitorproperty.Instance().SizeHight * 10f : Monitorproperty.Monitorproperty.Instance().SizeWidth * 10f)
                   / ((y >= x) ? y : x);
        // pixelLengh above is the larger physical size times 10 divided by the larger pixel
        // dimension. For example, sizes 30 and 50 with 1920×1080 pixels give 500 / 1920 ≈ 0.26. A
        // non-positive result is stored as 0 and the distances are left at their defaults.
        if (pixelLengh <= 0)
        {
            General.InstanceGeneralClasss.pixelLengh = 0f;
            return;
        }
        General.InstanceGeneralClasss.pixelLengh = pixelLengh;
        // Both distances are derived from the same per-pixel length and stored together.
        General.InstanceGeneralClasss.SetPerfectDistance(General.InstanceGeneralClasss.GetSingleEyeDistanceByPixel(pixelLengh),
            General.InstanceGeneralClasss.GetDoubleEyeDistanceByPixel(pixelLengh));

    }
    /// <summary>
    /// 像素的距离返回
    /// </summary>
    /// <param name="back"></param>
    private void ShowIphoneEyeDistance(GetIphponeNUMInfoBack back)
    {
        // On success the per-pixel length is derived from the server's single-eye distance, and
        // both server distances are stored. Otherwise the length is cleared and the personal panel
        // opens on its Data page.
        if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            //有iPhpne信息像素
            General.InstanceGeneralClasss.pixelLengh = General.InstanceGeneralClasss.GetPixelLengh(back.data.uTaskDistance);
            General.InstanceGeneralClasss.SetPerfectDistance(back.data.uTaskDistance, back.data.uDoubleDistance);
        }
        else
        {
            General.InstanceGeneralClasss.pixelLengh = 0;
            ShowPanel(obj_UserInfo, true);
            obj_UserInfo.GetComponent<PersonalPanel>().SetShowPaper(PaperType.Data);
        }
    }
    /// <summary>
    /// 查看用户基础信息
    /// </summary>
    private void OnUserInfo()
    {
        obj_UserInfo.GetComponent<PersonalPanel>().Show();
    }
    /// <summary>  
    /// 请求模拟充值账户剩余天数
    /// </summary>
    /// <param name="back"></param>
    private void ShowPurchaseAccountBack(PurchaseInfoBack back)
    {
        // Only a success code with data updates the values. Other codes are silently ignored.
        if (back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            if (back.data != null)
            {
                int currentDay = General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber;
                int dayTemp = (int)back.data.current_days;
                // Consumed and surplus days are stored as ints, and the diamond label shows the
                // surplus.
                General.InstanceGeneralClasss.HaveTrainTemp = (int)back.data.consumption_days;
                General.InstanceGeneralClasss.NotHavTrainTemp = (int)back.data.surplus_days;
                txt_Diamond.text = General.InstanceGeneralClasss.NotHavTrainTemp.ToString();
                Debug.Log("当前用户的购买天数：" + back.data);
            }
            else
            {
                Global.GlobalSC.ShowMessage("获取用户的购买疗程失败");
            }
        }
    }
    /// <summary>
    /// 合成钻石
    /// </summary>
    private void OnFragmentDiamondsIntroduce()
    {
        // Pressing the same tip button again while its tip is visible hides the tip. Otherwise the
        // tip switches to this kind and shows at that kind's position.
        img_GlodDiamondsTip.GetComponentInChildren<Text>(true).text = "视知觉训练：" + General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber + "次/天" + "\n" + "为了您的治疗效果，请距屏幕" + General.InstanceGeneralClasss.distance + "厘米使用";
        if (glodDiamondsTip == GlodDiamondsTip.FragmentDiamonds && img_GlodDiamondsTip.gameObject.activeSelf)
        {
            GlodDiamondsTipHide();
        }
        else
        {
            glodDiamondsTip = GlodDiamondsTip.FragmentDiamonds;
            GlodDiamondsTipShow();
        }
    }
    /// <summary>
    /// 钻石
    /// </summary>
    private void OnDiamondsIntroduce()
    {
        img_GlodDiamondsTip.GetComponentInChildren<Text>(true).text = "每天的治疗都会消耗钻石，但每天最多消耗一颗。购买疗程时即可获得相应数量的钻石";

        img_GlodDiamondsTip.GetComponentInChildren<Text>(true).text = "视知觉训练：" + General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber + "次/天" + "\n" + "为了您的治疗效果，请距屏幕" + General.InstanceGeneralClasss.distance + "厘米使用";
        // Toggle logic is the same as for fragments, keyed on the Diamonds kind.
        if (glodDiamondsTip == GlodDiamondsTip.Diamonds && img_GlodDiamondsTip.gameObject.activeSelf)
        {
            GlodDiamondsTipHide();
        }
        else
        {
            glodDiamondsTip = GlodDiamondsTip.Diamonds;
            GlodDiamondsTipShow();
        }
    }
    /// <summary>
    /// 金币
    /// </summary>
    private void OnGlodIntroduce()
    {
        img_GlodDiamondsTip.GetComponentInChildren<Text>(true).text = "可以使用金币到宠物小屋升级宠物,也可以用到铁匠铺升级道具。在寂静森林等各个场景中完成任务均可获得金币";
        if (glodDiamondsTip == 0 && img_GlodDiamondsTip.gameObject.activeSelf)
        {
            GlodDiamondsTipHide();
        }
        else
        {
            // A different kind, or a hidden tip, selects the gold kind and shows the tip at its
            // position.
            glodDiamondsTip = GlodDiamondsTip.Glod;
            GlodDiamondsTipShow();
        }
    }
    /// <summary>
    /// 点击设置按钮的响应事件
    /// </summary>
    private void OnSet()
    {
        // Opens settings with the plaza sound type.
        Global.GlobalSC.ShowSet(Commmon.Enum.VoiceControlType.plaza);
    }



    /// <summary>
    /// 点击帮助按钮的响应事件
    /// </summary>
    private void OnHelp()
    {
        Global.GlobalSC.ShowHelp();
    }

    /// <summary>
    /// 点击退出按钮的响应事件
    /// </summary>
    private void OnExit()
    {
        // Exit runs only when the player confirms the dialog.
        Global.GlobalSC.ShowMessage("您确定退出吗？", 0f, true, this.Exit, true);
    }

    private void Exit()
    {
        // Waits ITweenScaleTime seconds, the same duration as the tip tweens, before starting the
        // scene change.
        Invoke("DelayLoadScene", General.InstanceGeneralClasss.ITweenScaleTime);
    }

    private void DelayLoadScene()
    {
        // Closes the dialog, shows the loading screen, stops music and covers the plaza with the
        // mask before the new scene loads.
        Global.GlobalSC.HideMessage(false);
        Global.GlobalSC.ShowLoading("正在加载场景中.....");

        if (Global.GlobalSC != null)
        {
            Global.GlobalSC.CloseBackGroundSound();
        }
        SetShowMask();
        StartCoroutine(load("StartPageScene", General.InstanceGeneralClasss.ITweenScaleTime));
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="sceenName">场景名称</param>
    /// <returns></returns>
    private IEnumerator load(string sceenName, float delayTime)
    {
        // The start page loads additively, so both scenes exist until this one is unloaded by
        // name. Unused assets and garbage are then released.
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
            GC.Collect();
        }
    }

    /// <summary>
    /// 本地判断是否可以玩这个游戏，需要判断是不是每日任务
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private bool IsCanPlayThisGame(int level)
    {
        // "0" in the task list opens every game. Otherwise the level's number must be listed.
        if (Global.PlayerInfo.utaskList.Contains("0"))
        {
            return true;
        }
        else
        {
            return Global.PlayerInfo.utaskList.Contains(level.ToString());
        }
    }

    private void InitisClickInvalid()
    {
        // Called by name through Invoke 0.5 s after a launch.
        isClickInvalid = false;
    }
    /// <summary>
    /// 云的移动
    /// </summary>
    private void Cloud1Move()
    {
        // Each pass resets the cloud to its start point and moves it linearly over a random whole
        // number of seconds from 8 to 19. The oncomplete calls this method again by name on this
        // object.
        img_Cloud1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-800f, 249f, 0);
        iTween.MoveTo(img_Cloud1.gameObject, iTween.Hash("x", 8f, "time", UnityEngine.Random.Range(8, 20), "easetype", iTween.EaseType.linear, "oncomplete", "Cloud1Move", "oncompletetarget", gameObject));
    }
    private void Cloud2Move()
    {
        img_Cloud2.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-788f, 314f, 0);
        iTween.MoveTo(img_Cloud2.gameObject, iTween.Hash("x", 7.88f, "time", UnityEngine.Random.Range(8, 20), "easetype", iTween.EaseType.linear, "oncomplete", "Cloud2Move", "oncompletetarget", gameObject));
    }
    /// <summary>
    /// 钻石或者金币的提示窗口隐藏
    /// </summary>
    private void GlodDiamondsTipHideOver()
    {
        img_GlodDiamondsTip.gameObject.SetActive(false);
    }
    /// <summary>
    /// 钻石或者金币的提示窗口隐藏
    /// </summary>
    private void GlodDiamondsTipHide()
    {
        // The tip hides only when almost fully scaled, so a click during the show animation does
        // nothing. Once the y scale reaches 0, GlodDiamondsTipHideOver deactivates it.
        if (img_GlodDiamondsTip.gameObject.transform.localScale.y < 0.98)
        {
            return;
        }
        iTween.ScaleTo(img_GlodDiamondsTip.gameObject, iTween.Hash("y", 0f, "time", General.InstanceGeneralClasss.ITweenScaleTime, "easetype", iTween.EaseType.easeInBack, "oncomplete", "GlodDiamondsTipHideOver", "oncompletetarget", gameObject));
    }
    /// <summary>
    /// 钻石或者金币的提示窗口显示
    /// </summary>
    private void GlodDiamondsTipShow()
    {
        img_GlodDiamondsTip.gameObject.SetActive(true);
        // Scale is reset to 1 so that ScaleFrom grows the tip from y 0 back to full size.
        img_GlodDiamondsTip.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        // The enum value indexes the position array: one entry for each GlodDiamondsTip.
        img_GlodDiamondsTip.GetComponent<RectTransform>().anchoredPosition = GlodDiamondsTipPos[(int)glodDiamondsTip];
        iTween.ScaleFrom(img_GlodDiamondsTip.gameObject, iTween.Hash("y", 0f, "time", General.InstanceGeneralClasss.ITweenScaleTime, "easetype", iTween.EaseType.easeOutBack));
    }
    /// <summary>
    /// 显示小黄旗的聚光灯效果
    /// </summary>
    private void showLightFlag()
    {
        // Picks taskinterestnumber distinct flag indices out of 0 to 3, removing each pick so it
        // cannot repeat. taskinterestnumber is expected to be between 0 and 4.
        List<int> taskTempAll = new List<int>();
        taskTempAll.Add(0);
        taskTempAll.Add(1);
        taskTempAll.Add(2);
        taskTempAll.Add(3);

        List<int> taskTemp = new List<int>();
        for (int i = 0; i < General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber; i++)
        {
            // A fresh Random is built from yesterday's date on every pass, so the picks are the
            // same for every call and every launch on the same day. Only the shrinking range
            // changes the index: Next(0,4), then Next(0,3), and so on.
            int tangTemp = RandomOneDayTask(DateTime.Now.Date.AddDays(-1)).Next(0, taskTempAll.Count);
            taskTemp.Add(taskTempAll[tangTemp]);
            taskTempAll.RemoveAt(tangTemp);
        }

        //2.验证数组
        for (int i = 0; i < taskTemp.Count; i++)
        {
            // This is the reverse of SetDailyTask's child states. IsTodayTask is only ever set to
            // true here, never cleared.
            DailyTask[taskTemp[i]].transform.GetChild(0).gameObject.SetActive(true);
            DailyTask[taskTemp[i]].transform.GetChild(1).gameObject.SetActive(false);
            IsTodayTask[taskTemp[i]] = true;
        }
    }

    /// <summary>
    /// 根据时间返回随机数
    /// </summary>
    /// <returns></returns>
    public static System.Random RandomOneDayTask(DateTime dt)
    {
        // The seed combines the low and high 32 bits of the date's Ticks with a bitwise OR, so
        // equal dates always give equal seeds and equal sequences.
        long date = dt.Date.Ticks;
        return new System.Random((int)(date & 0xffffffffL) | (int)(date >> 32));
    }

}
