/*
 * Base for the single-eye training games. It registers for bus messages, opens the socket and
 * drives a chain of steps: the connect reply starts or resumes the task, and the start reply
 * requests bundle info. The bundle is then loaded, and the task tip's confirm callback sends the
 * first result request. Each image reply fills _gamePassData from the bundle and calls GameStart.
 * Once ShowImage opens the hit window, one left or right click is scored against the image
 * direction, reported through Result and sent with the next request. Game over opens the
 * settlement panel, and OnClickScene tears the scene down and reactivates the main scene.
 */
using Message;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Only ClickResult reads this state, and it ignores clicks while the state is Disconnection. It
/// starts as Disconnection, becomes Connection on each connect reply and drops back on a socket
/// disconnect.
/// </summary>
enum GameState
{
    Connection,
    Disconnection,
}

public class GameBaseClass : PanelBase
{
    public GameObject img_ShowImage;
    /// <summary>
    /// Gold text owned by the shared UI and fetched in Start. Its number minus PlayerInfo.gold.Num
    /// is the gold won this session; Close and Account both use it.
    /// </summary>
    protected Text txt_Glod;
    private string uimage = string.Empty; //uv图片的相对路径
    private string tempuimage = string.Empty;  //uv图片的相对路径
    /// <summary>
    /// Outcome of the last shown image, sent with each request: "-1" means no answer, "0" means the
    /// click matched the image direction and "1" means it missed.
    /// </summary>
    private string uresult = "-1";  //结果
    /// <summary>
    /// Maps the first task entry: "0" gives "1", anything else gives "0". It indexes utaskList[0],
    /// so it throws if the list is empty.
    /// </summary>
    private string GetUserType   //获取用户的类型
    {
        get
        {
            if (global.Global.PlayerInfo.utaskList[0] == "0")
            {
                return "1";
            }
            else
            {
                return "0";
            }
        }
    }
    private string gameId = "0";
    /// <summary>
    /// The getter returns "0" whenever the first task entry is "0", whatever was set. The setter
    /// stores the value and switches background music for "1" to "4", leaving the music unchanged
    /// for any other value. TaskStart parses the value as an int.
    /// </summary>
    protected string GameId
    {
        get
        {
            if (global.Global.PlayerInfo.utaskList[0] == "0")
            {
                return "0";
            }
            return gameId;
        }
        set
        {
            gameId = value;
            if (value == "1")
            { global.Global.GlobalSC.PlayBackGroundSound("树林"); }
            else if (value == "2")
            { global.Global.GlobalSC.PlayBackGroundSound("打地鼠"); }
            else if (value == "3")
            { global.Global.GlobalSC.PlayBackGroundSound("竞技"); }
            else if (value == "4")
            { global.Global.GlobalSC.PlayBackGroundSound("捕鱼"); }
        }
    }

    /// <summary>
    /// Limits the pet tip to at most once per 50 seconds. It is cleared at Start and after each
    /// tip, then set again by ControlTipAnimation through Invoke.
    /// </summary>
    private bool IsCanPlayAnimation;  //是否可以开启表情动画
    /// <summary>
    /// Kept from the last connect reply so that GetAssetBundleInfoBack can skip reloading a bundle
    /// it already holds.
    /// </summary>
    private bool reconnect;  //是否是断线重连
    private int continueNum; //自定义模式的连续点击次数
    protected long playerScore = 0;  //玩家的点击数量
    /// <summary>
    /// Counts scored clicks; ClickResult compares it against the timeout threshold.
    /// </summary>
    private int TrialCount = 0; //正常训练模式的时候使用
    protected GamePassData _gamePassData;  //游戏闯关的数据存储
    /// <summary>
    /// Hit window flag. ImageOpen sets it and every click clears it, so each shown image scores at
    /// most one click.
    /// </summary>
    private bool isCanAttack = false;  //是否可以出击
    private bool IsTrainTimeOut = false; //正常训练是否超时
    /// <summary>
    /// Current streak of matching clicks; a miss resets it to 0.
    /// </summary>
    private int ContinuityCount = 0; //连续出击计数
    /// <summary>
    /// Bundle that image textures are read from. OnDestroy unloads it with false, which keeps
    /// objects already loaded from it.
    /// </summary>
    private AssetBundle assetBundle;  //当前资源
    private bool IsCanRequestImage = false; //当前是否可以请求新的图

    private GameState gameState;   //当前游戏的网络状态

    /// <summary>
    /// Paired with the unregistration in OnDestroy, so onMessage stops receiving messages once this
    /// object is gone.
    /// </summary>
    protected void Awake()
    {
        MsgManager.instance.registerMsgDelegate(this);
    }

    // Use this for initialization
    protected void Start()
    {
        gameState = GameState.Disconnection;
        _gamePassData = new GamePassData();
        ContinuityCount = 0;
        isCanAttack = false;
        IsTrainTimeOut = false;
        img_ShowImage.gameObject.SetActive(false);
        global.Global.GlobalSC.GetGlodText(out txt_Glod);
        // Invoke and iTween oncomplete find methods by name string, so renaming InitBaseGameScenc,
        // ControlTipAnimation, ImageOpen or ImageHide breaks those calls.
        Invoke("InitBaseGameScenc", 1);
        General.InstanceGeneralClasss.MainScene.SetActive(false);

        IsCanPlayAnimation = false;
        // The first pet tip becomes possible 50 seconds after start.
        Invoke("ControlTipAnimation", 50);
        MsgManager.instance.PostMessage(Message.MessageID.OpenSocket, null, null, null);
        HideLoadingShowObject();
    }

    void ControlTipAnimation()
    {
        IsCanPlayAnimation = true;
    }

    protected  void InitBaseGameScenc()
    {
        // Runs one second after Start, after txt_Glod has been fetched there. playerScore starts
        // from the same gold count.
        txt_Glod.text = global.Global.PlayerInfo.gold.Num.ToString();  //钢蹦游戏开始的时候初始化
        playerScore = global.Global.PlayerInfo.gold.Num;
    }

    void OnDestroy()
    {
        if (assetBundle != null)
        {
            assetBundle.Unload(false);
        }
        global.Global.GlobalSC.HideGameCommon();
        SocketHandle.Instance().Close();
        MsgManager.instance.unregisterMsgDelegate(this);
    }

    void TimeOut()  //训练时间到
    {
        IsTrainTimeOut = true;
    }


    /// <summary>
    /// Reports uresult to the server, parsed into SingleEyeResultEnum, so uresult must stay an
    /// integer string. Before any click it sends -1.
    /// </summary>
    public void StartRealTimeImage()
    {
        Message.Message.SingleEyeResult customMessage = new Message.Message.SingleEyeResult();
        customMessage.result = (Commmon.Enum.SingleEyeResultEnum)int.Parse(uresult);
        SocketHandle.Instance().SendData(customMessage);
    }

    protected void Close()
    {    
        global.Global.GlobalSC.HideGameAnimation();
        Message.Message.ClientRequestExit customMessage = new Message.Message.ClientRequestExit();
        customMessage.UserID = global.Global.PlayerInfo.UserInfos.uid;
        customMessage.GameType = Commmon.Enum.GameType.SigleEye;
        // The exit request goes out before the gold record and the plaza return. The record is the
        // text's number minus gold.Num: text 120 with gold.Num 100 records 20.
        SocketHandle.Instance().SendData(customMessage);

        //在这个地方用做提示
        MsgManager.instance.PostMessage(MessageID.HandleRecord, Convert.ToInt32(txt_Glod.text) - global.Global.PlayerInfo.gold.Num, null, null);   //将本次得到的钢镚数量记录

        MsgManager.instance.PostMessage(MessageID.OnBackPlazaByHall, true, null, null);
        global.Global.PlayerInfo.listUVImageRes.Clear();
        global.Global.PlayerInfo.TemplistUVImageRes.Clear();
        // The image lists are cleared and unused assets freed before the scene unloads. The main
        // scene, hidden in Start, is reactivated last.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        SceneManager.UnloadScene(gameObject.scene.name);
        General.InstanceGeneralClasss.MainScene.SetActive(true);
    }

    /// <summary>
    /// pMsgObj carries the payload: a bool for OnSocketReconnect, a reply message for the *Back IDs
    /// and a bundle name for OnAssetBundleDownComplete.
    /// </summary>
    public override void onMessage(int uMsg, object pMsgObj, object wParam, object lParam)
    {
        switch (uMsg)
        {
            case Message.MessageID.ClickLeft:
                ClickResult(0);
                break;
            case Message.MessageID.ClickRight:
                ClickResult(1);
                break;
            case Message.MessageID.OnClickScene:   //退出游戏
                // Also reached from the failure dialogs in HandleLoginBack and from GameAccount's
                // back button, since both post OnClickScene.
                Close();
                break;
            case Message.MessageID.OnSocketReconnect:
                SocketConnectSuccess((bool)pMsgObj);
                break;
            case Message.MessageID.OnLoginBack:   //登录账号返回
                HandleLoginBack((pMsgObj as Message.Message.CustomMessage));
                break;
            case Message.MessageID.OnDownLoadSingleEyeResBack:
                GetAssetBundleInfoBack(pMsgObj as Message.Message.CustomMessage);
                break;
            case Message.MessageID.OnDownLoadSingleEyeInfoBack:
                SingleEyeResBack((pMsgObj as Message.Message.CustomMessage));
                break;
            case Message.MessageID.OnGameOver:
                HandleGameOver();
                break;
            case MessageID.OnAssetBundleDownComplete:
                StartCoroutine(LoadAssets.Instence().GetAssetBundle(pMsgObj.ToString(),LoadAssetBundleBack));
                break;
            case MessageID.OnSocketDisconnect:
                HandleServerClosed();
                break;
            case MessageID.OnTaskStart:
                TaskStart();
                break;
            default:
                break;
        }
    }

    void HandleServerClosed()  //断线重连
    {
        // Clicks are ignored until the next connect reply. OpenSocket is posted here with true,
        // where Start posts null.
        gameState = GameState.Disconnection;
        SocketHandle.Instance().Close();
        MsgManager.instance.PostMessage(MessageID.OpenSocket, true, null, null);
        global.Global.GlobalSC.ShowLoading("网络断开，正在重新连接.....");
    }


    void HandleGameOver()
    {
        // The dialog's confirm callback is Account, which opens the settlement panel.
        global.Global.GlobalSC.ShowMessage("此任务结束", 0, true, Account);
    }

    void SingleEyeResBack(Message.Message.CustomMessage cm)
    {
        Message.Message.DownLoadSingleEyeResBack data = cm as Message.Message.DownLoadSingleEyeResBack;
        // Custom mode here means any "0" in utaskList, while GameId and GetUserType check only the
        // first entry.
        if (global.Global.PlayerInfo.utaskList.Contains("0"))  //自定义模式
        {
            // The round counter is checked before it is raised, so custom mode plays
            // CustomPraticeNum rounds before the game ends. With a limit of 5, rounds 1 to 5
            // play and the sixth reply ends it.
            if (continueNum >= General.InstanceGeneralClasss.CustomPraticeNum)
            {
                HandleGameOver();
                return;
            }
            else
            {
                continueNum++;
                Debug.Log("继续继续");
                global.Global.GlobalSC.SetProgress(continueNum, General.InstanceGeneralClasss.CustomPraticeNum);
            }
        }
        else  //正常训练模式
        {
            // In normal mode, progress comes from the server's completed and total counts.
            global.Global.GlobalSC.SetProgress(data.ComplateCount, data.TotleCount);
        }

        _gamePassData.horizontal = data.datas.ImageLr;
        _gamePassData.rotation = data.datas.imageRotate;
        Texture2D texture = new Texture2D(600, 600);
        // assetBundle must already be set. DelayShowScene assigns it before TaskTip's callback
        // sends the first request.
        if (!assetBundle.Contains(data.datas.ImageName))
        {
            EagleEyeHelp.EagleEyeHelpClass.WriterLog(string.Format("当前获得的实时图片ID ： {0}", data.datas.ImageName));
            // An image name missing from the bundle is logged and another image is asked for,
            // with no answer (-1) for the one that could not be shown.
            uresult = "-1";
            StartRealTimeImage();
            return;
        }
        texture = assetBundle.LoadAsset(data.datas.ImageName) as Texture2D;
        // Sprite, direction and rotation are all in _gamePassData before GameStart runs.
        _gamePassData.sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(texture);
        GameStart();
        Resources.UnloadUnusedAssets();
    }

    void GetAssetBundleInfoBack(Message.Message.CustomMessage cm)
    {
        Message.Message.GetAssetBundleInfoBack info = cm as Message.Message.GetAssetBundleInfoBack;
        // On a reconnect with the bundle already available, loading is skipped and the next image
        // is requested at once with the stored uresult.
        if (reconnect && LoadAssets.Instence().IsHaveAssetBundle(info.AssetBundleName))
        {
            IsCanRequestImage = true;    //此时可以请求下一张图了
            StartRealTimeImage();
        }
        else
        {
            StartCoroutine(DelayLoadAssetBundle(info, 0f));
        }
    }

    IEnumerator DelayLoadAssetBundle(Message.Message.GetAssetBundleInfoBack data, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        StartCoroutine(LoadAssets.Instence().GetAssetBundle(data.AssetBundleName, LoadAssetBundleBack));
    }

    /// <summary>
    /// Waits DelayLoadTime, shows the shared UI and stores the bundle. TaskTip then shows the tip,
    /// and its confirm callback sends the first request, so image replies find assetBundle set.
    /// </summary>
    IEnumerator DelayShowScene(AssetBundle _assetBundle)
    {
        yield return new WaitForSeconds(General.InstanceGeneralClasss.DelayLoadTime);
        MsgManager.instance.PostMessage(MessageID.showloginpanel, null, null, null);
        global.Global.GlobalSC.ShowGameCommon();
        ShowLoadingShowObject();
        assetBundle = _assetBundle;
        IsCanRequestImage = true;    //此时可以请求下一张图了
        TaskTip();
    }

    /// <summary>
    /// Shared callback for both load paths: the bundle-info reply and OnAssetBundleDownComplete.
    /// </summary>
    void LoadAssetBundleBack(AssetBundle _assetBundle)
    {
        StartCoroutine(DelayShowScene(_assetBundle));
    }

    /// <summary>
    /// Each listed error code shows a dialog whose confirm posts OnClickScene, which runs Close.
    /// Any other code counts as success: it stores the task tip and requests bundle info for
    /// OnlyLeft vision.
    /// </summary>
    void HandleLoginBack(Message.Message.CustomMessage cm)
    {
        Message.Message.StartGameBack data=(cm as Message.Message.StartGameBack);
        if (data.ErrorCode == Commmon.Enum.LoginEnum.OnLine)
        {
            global.Global.GlobalSC.ShowMessage("您已经在线了，请关闭之前客户端", 0, true, () => { MsgManager.instance.PostMessage(MessageID.OnClickScene, null, null, null); });
            global.Global.GlobalSC.HideProgress();
        }
        else if (data.ErrorCode == Commmon.Enum.LoginEnum.NoTimes)
        {
            global.Global.GlobalSC.ShowMessage("您好，您次数不足请充值", 0, true, () => { MsgManager.instance.PostMessage(MessageID.OnClickScene, null, null, null); });
            global.Global.GlobalSC.HideProgress();
        }
        else if (data.ErrorCode == Commmon.Enum.LoginEnum.Fail)
        {
            global.Global.GlobalSC.ShowMessage("您好，您开始游戏失败", 0, true, () => { MsgManager.instance.PostMessage(MessageID.OnClickScene, null, null, null); });
            global.Global.GlobalSC.HideProgress();
        }
        else if (data.ErrorCode == Commmon.Enum.LoginEnum.SeverMaintaining)
        {
            global.Global.GlobalSC.ShowMessage("系统维护中，请稍后重试", 0, true, () => { MsgManager.instance.PostMessage(MessageID.OnClickScene, null, null, null); });
            global.Global.GlobalSC.HideProgress();
        }
        else if (data.ErrorCode == Commmon.Enum.LoginEnum.TaskComplete)
        {
            global.Global.GlobalSC.ShowMessage("此任务已在其他设备上完成", 0, true, () => { MsgManager.instance.PostMessage(MessageID.OnClickScene, null, null, null); });
            global.Global.GlobalSC.HideProgress();
        }
        else if (data.ErrorCode == Commmon.Enum.LoginEnum.NoAuthority)
        {
            global.Global.GlobalSC.ShowMessage("您今天不可在此版本中治疗", 0, true, () => { MsgManager.instance.PostMessage(MessageID.OnClickScene, null, null, null); });
            global.Global.GlobalSC.HideProgress();
        }
        else
        {
            //登录成功
            global.Global.PlayerInfo.unowtaskprompt = data.TaskTip;
            Debug.Log("start.TaskTip = " + data.TaskTip);
            Message.Message.GetSingleEyeAssetbundleInfo customMessage = new Message.Message.GetSingleEyeAssetbundleInfo();
            customMessage.vision = Commmon.Enum.ClientVision.OnlyLeft;
            SocketHandle.Instance().SendData(customMessage);
        }
    }

    void TaskTip()
    {
        // Turns each literal backslash-n pair in the server text into a real line break.
        global.Global.PlayerInfo.unowtaskprompt = global.Global.PlayerInfo.unowtaskprompt.Replace(@"\n", "\n");
        global.Global.GlobalSC.ShowMessage(global.Global.PlayerInfo.unowtaskprompt, 0, true, StartRealTimeImage);
    }

    void SocketConnectSuccess(bool _reconnect)
    {
        // Stored for GetAssetBundleInfoBack. A reconnect asks to resume the task instead of
        // starting it again.
        reconnect = _reconnect;
        gameState = GameState.Connection;
        if (_reconnect)
        {
            Debug.Log("断线连接模式");
            Message.Message.ClientRequestReconnect customMessage = new Message.Message.ClientRequestReconnect();
            customMessage.UserID = global.Global.PlayerInfo.UserInfos.uid;
            customMessage.GameType = Commmon.Enum.GameType.SigleEye;
            SocketHandle.Instance().SendData(customMessage);
            global.Global.GlobalSC.HideLoading();
        }
        else
        {
            Debug.Log("正常连接模式");
            TaskStart();
        }
    }

    void TaskStart()
    {
        Message.Message.SingleEyeStartGame customMessage = new Message.Message.SingleEyeStartGame();
        customMessage.userAccount = global.Global.PlayerInfo.account;
        customMessage.userPassword = global.Global.PlayerInfo.password;
        customMessage.vision = Commmon.Enum.ClientVision.OnlyLeft;
        // GameId must parse as an int; in custom mode it is always 0.
        customMessage.currentTaskNum = int.Parse(GameId);
        customMessage.taskButtonID = General.InstanceGeneralClasss.MainScene.GetComponent<MainPlaza>().CurrentTaskButtonId;
        // The device id and graphics device id are joined as strings.
        customMessage.UniqueIdentification=SystemInfo.deviceUniqueIdentifier+SystemInfo.graphicsDeviceID;  //自定义信息，每个终端独有
        customMessage.pixelLength = General.InstanceGeneralClasss.pixelLengh;
        SocketHandle.Instance().SendData(customMessage);
    }

    /// <summary>
    /// _ClickDirection is 0 for left and 1 for right. A click scores only inside the hit window:
    /// uresult is "0" if the click equals horizontal, else "1". With horizontal 1, a right click
    /// gives "0" and extends the streak, while a left click gives "1" and resets it.
    /// </summary>
    void ClickResult(int _ClickDirection)
    {
        if (gameState == GameState.Disconnection) return;
        if (isCanAttack)
        {
            uresult = (_gamePassData.horizontal == _ClickDirection ? 0 : 1).ToString();
            // Result sees the streak before this click updates it.
            Result(uresult, ContinuityCount);
            if (uresult == "0")
            {
                ContinuityCount += 1;
            }
            else
            {
                ContinuityCount = 0;
            }
            if (IsCanPlayAnimation)
            {

                // Passes true when the streak is above zero, which means the click just matched.
                global.Global.GlobalSC.ShowPetTip(ContinuityCount > 0);
                IsCanPlayAnimation = false;
                Invoke("ControlTipAnimation", 50);
            }
            // The post-increment compares the old count, so TimeOut first runs on the 102nd scored
            // click, and only while GameId is "0". The count rises either way.
            if (TrialCount++ > 100 && GameId == "0")
            {
                TimeOut();
            }
        }
        // Cleared even outside the window, so each image takes only one click.
        isCanAttack = false;
    }

    /// <summary>
    /// Shows the stored sprite at z -0.5 with scale 1/scaleFactor, for example 0.5 at a scale
    /// factor of 2. The image rotation is applied only when horizontal is 0.
    /// </summary>
    public void ShowImage()
    {
        if (_gamePassData.sprite == null) { global.Global.GlobalSC.ShowMessage("获得的光栅图为null!"); return; }
        img_ShowImage.GetComponent<SpriteRenderer>().sprite = _gamePassData.sprite;
        img_ShowImage.transform.position = new Vector3(0, 0, -0.5f);
        img_ShowImage.transform.localScale = new Vector3((1f / General.InstanceGeneralClasss.canvas.scaleFactor), (1f / General.InstanceGeneralClasss.canvas.scaleFactor), 100f);
        if (_gamePassData.horizontal == 0)
        {
            img_ShowImage.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, _gamePassData.rotation);
        }
        else
        {
            img_ShowImage.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
        img_ShowImage.gameObject.SetActive(true);
        // A zero-time ScaleFrom whose oncomplete calls ImageOpen, which opens the hit window.
        iTween.ScaleFrom(img_ShowImage.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0f, "easetype", iTween.EaseType.linear, "oncomplete", "ImageOpen", "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// The image hides after 0.5 s, but the window stays open until the next click.
    /// </summary>
    void ImageOpen()  //此时光栅可以击打
    {
        isCanAttack = true;
        Invoke("ImageHide", 0.5f);
    }


    private void ImageHide()  //光栅隐藏
    {
        img_ShowImage.gameObject.SetActive(false);
    }


    /// <summary>
    /// Hook called after each image reply has filled _gamePassData; empty here.
    /// </summary>
    protected virtual void GameStart()  //开始
    {

    }

    /// <summary>
    /// Hook that gets uresult and the streak before this click updates it.
    /// </summary>
    protected virtual void Result(string result, int continuityCount)
    { }

    /// <summary>
    /// Hook called at the end of Start.
    /// </summary>
    protected virtual void HideLoadingShowObject()  //停止点击的操作
    {

    }

    /// <summary>
    /// Hook called in DelayShowScene once the bundle is loaded.
    /// </summary>
    protected virtual void ShowLoadingShowObject()  //开始点击的操作
    { 

    }

    /// <summary>
    /// Passes gold won, the text's number minus gold.Num. A negative value shows as a loss in
    /// GameAccount.
    /// </summary>
    protected void Account()  //游戏结束的结算回调
    {
        global.Global.GlobalSC.ShowGameAccount(int.Parse(txt_Glod.text) - global.Global.PlayerInfo.gold.Num);
    }
}

/// <summary>
/// Per-image data. horizontal is compared with the click direction and decides whether rotation is
/// applied, and ShowImage checks sprite for null.
/// </summary>
public class GamePassData   //游戏闯关数据存储
{
    public int horizontal = -1;   //-1代表没有值
    public float rotation = 0;
    public Sprite sprite = null;
}
