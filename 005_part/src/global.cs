/*
 * Holds the app-wide state and the scene's shared panels. General is a scene singleton, published
 * through InstanceGeneralClasss in Awake, that carries configuration constants, server addresses,
 * per-session task fields and small helpers for distances, sprites and random numbers. global is a
 * lazily created plain singleton holding the current Player, the EyeScore and GlobalSC, and Player
 * keeps currencies and item levels in SelfNum, which stores each value as a digit-substituted
 * string. GlobalDefSceen registers itself as GlobalSC in Start, pumps MsgManager and ActionManager
 * every frame, and raises each overlay panel above earlier ones before showing it.
 */
using Commmon.Enum;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using EagleEyeHelp;
using System.Linq;
using Pritenor.Serialization;


/// <summary>
/// Defins All class.
/// </summary>
public class General : MonoBehaviour
{
    public float pixelLengh;
    public readonly string APP_ID = "YOUR_APP_ID";
    public SingleTaskInfo SingleTaskInfo;//保存vip单屏任务的信息
    public DoubleTaskInfo doubleTaskInfo;//保存vip双屏任务的信息

    public readonly int PetTotalCount = 7;//宠物总数
    public int NotHavTrainTemp = 0;   //  保存任务是视觉训练
    public int HaveTrainTemp = 0;     // 保存任务是专项训练
    public bool IsClickArea = false;

    private string backUdoubleeyetask = "1";
    public string Udoubleeyetask = "d1";

    public string SystemNotice = string.Empty;//- 不可用

    public string FilePath = string.Empty;
    public AccreditData AccreditData = new AccreditData();
    public Canvas canvas;
    public Texture2D mouseTexture2D;
    public GameObject MainScene;
    public readonly int CustomPraticeNum = 240;          //设置的缺省练习时间
    public readonly int ScoreAddAndReduceValue = 1;      //分数 加一或者减一
    public readonly int ContinuityAttackGlod = 4;        //连续选中打击打击得到的奖励值


    public string AppCode = "YOUR_APP_CODE";  //App的唯一识别号
    public string AppScrect = "YOUR_APP_SECRET"; //App对应的secret
    public readonly int customTotalNum = 100;//- 不可用
    public string imageResPath = string.Empty;

    public string IsCurrentLoginDay = null;  //单双屏用户首次登录判定
    public NewTaskInfoData newTaskInfoData;
    public HistoryRecordInfo historyData;
    public int SingleTrainNum = 0;            //是否允许单屏的视觉训练
    public int SingleTrainComplete = 0;       //完整的的任务的单屏视觉训练
    public readonly Size SceenSize = new Size(1280, 720);
    public float delayResponseClickTime = 0.02f;

    public float FrequencyTrainResultsMaxScore = 0; //- 不可用  保存视觉训练最大值 
    public float AnimalNoiseRemovalTestMaxScore = 0;//- 不可用  保存专项训练最大值
    public string NoticeContent = string.Empty;//公告内容
    public string HelpContent = string.Empty; //帮忙选项卡里面的内容
    public string ActionContent = string.Empty;//活动选项卡里面的内容

    public readonly string UpdateExeName = "EagleEyeFunNewUpdate.exe";
    public readonly float NetworkTimeoutTime = 120f; //超时时间
    public readonly float LoadNetworkTimeoutTime = 600f;//网络加载超时时间
    public readonly float PixelsPerUnit = 100;
    public readonly float ITweenScaleTime = 0.5f;
    public readonly float ITweenMoveTime = 1f;
    public readonly float DelayLoadTime = 5f;
    public readonly float TimeOutTime = 10f;
    public string distance = "80";//单眼平均瞳距
    public string doubleEyeDistance = "60";//双眼平均瞳距

    /// <summary>
    /// The server addresses below are field initializers, so each environment variable is read once
    /// when General is constructed, and the built-in address is used when the variable is not set.
    /// </summary>
    public readonly int PortNumberValue = 9001;

    /// <summary>
    /// 应用服务器的socket url
    /// </summary>
    public readonly string socketServerUrl = Environment.GetEnvironmentVariable("EYE_SOCKET_SERVER") ?? "203.0.113.10";

    /// <summary>
    /// 服务器主机url
    /// </summary>
    public readonly string severURL = Environment.GetEnvironmentVariable("EYE_SERVER_URL") ?? @"http://203.0.113.20:6061/api";

    /// <summary>
    /// 默认密码 - 单双屏
    /// </summary>
    public readonly string userInitPW = "123456";

    /// <summary>
    /// 默认的正确率 - 单双屏
    /// </summary>
    public readonly string rightCode = "2000";

    /// <summary>
    /// 官方客服手机号 - 单双屏
    /// </summary>
    public string CustomerService = string.Empty;

    /// <summary>
    /// 频率测试的的单屏最大值 原来 40
    /// </summary>
    public float FrequencyTestResultsMaxScore = 40;
    
    /// <summary>
    /// 对比度测试的单屏最大值 
    /// </summary> 
    public float CSFCurveTestMaxScore = 4;
    
    /// <summary>
    /// 光标测试
    /// </summary>
    public float CursorSensitivityTestResultsMaxScore = 0.4f;
    
    public float GratingNoiseRemovalTestResultsMaxScore = 2.1f;
    //过滤噪声圆特性软件原来数据是0.6 
    public float BarNoiseRemovalTestMaxScore = 1;

    public readonly int maxScore = 100; 

    /// <summary>
    /// 下次更新时候检测的U盘
    /// </summary>
    public readonly string onLineFlag = "9";
    private static string FixedUrl = "http://www.eyetrain.example/";
    private static string PCVersion = "1.2.6";
	private static string AndroidVersion = "1.2.0";
	private static string IphoneVersion = "1.1.10";
	public static string ProProductUrl = "http://www.eyetrain.example/index.php?m=Home&c=Product&a=major";
	public static string FunProductUrl = "http://www.eyetrain.example/index.php?m=Home&c=Product&a=interesting";
	/// <summary>
    /// 充值获取跳转URL
    /// </summary>
    public readonly string BELSAVIO_SITE = @"http://www.eyetrain.example/index.php";

    /// <summary>
    /// 充值
    /// </summary>
    public readonly string RechargeMoneyUrl =@"http://www.eyetrain.example/index.php?m=Home&c=Pay&a=payIndex";


    /// <summary>
    /// 找回密码跳转URL
    /// </summary>
    public readonly string PASSWORD_BACK_URL = @"http://www.eyetrain.example/index.php?m=Home&c=Login&a=retrieve";

    /// <summary>
    /// 修改密码跳转URL
    /// </summary>
    public readonly string CHANGE_PW_URL = @"http://www.eyetrain.example/index.php?m=Home&c=User&a=modifypassword";

    /// <summary>
    /// 关于我们跳转URL
    /// </summary>
    public readonly string ABOUT_US = @"http://www.eyetrain.example/index.php?m=Home&c=About&a=company";

    /// <summary>
    /// 联系我们跳转URL
    /// </summary>
    public readonly string ConnectUS = @"http://www.eyetrain.example/index.php?m=Home&c=About&a=contact";

    /// <summary>
    ///资源跳转URL
    /// </summary>
    public readonly string assetBundleUrl = Environment.GetEnvironmentVariable("EYE_ASSETBUNDLE_URL") ?? @"http://file.eyecloud.example/client/AssetInfo.xml";

    /// <summary>
    /// 更新URL
    /// </summary>
    public readonly string UpdateURL = @"http://train.eyetrain.example:81/";

    /// <summary>
    /// 注册URL
    /// </summary>
    public readonly string REGISTER_URL = @"http://www.eyetrain.example/index.php?m=Home&c=Login&a=register";

    /// <summary>
    /// 提交问题URL
    /// </summary>
    public readonly string SUBMIT_QUESTION = @"http://www.eyetrain.example/index.php?m=Home&c=Question&a=questionIndex";

    /// <summary>
    /// 活动的URL
    /// </summary>
    public readonly string NoticeInfoUrl = @"http://www.eyetrain.example/ResourceManageAdmin/index.php?m=Home&c=Extra&a=getNotify";

    /// <summary>
    /// 直链地址
    /// </summary>
    public readonly string MainUrl = @"http://server.eyetrain.example/EyeTrainServer/EyeTrain/";
    /// <summary>
    /// 产品说明的URL
    /// </summary>
    public readonly string BELSAVIO_UnderstandTip = @"http://www.eyetrain.example/index.php?m=Home&c=Product&a=protarget";

    //充值接口
    public readonly string RechargeUrl = @"http://www.eyetrain-cn.example/ResourceManageAdmin/index.php?m=Home&c=Extra&a=hasPayEntry&";
    public readonly string RealTimeUrl = @"http://train.eyetrain.example/EyeTrainServer/EyeTrain/";
    public readonly string ReturnUserInfoUrl = @"http://www.eyetrain-cn.example/ResourceManageAdmin/index.php?m=Home&c=Extra&a=getUserCurrentTask&user_id=";

    /// <summary>
    /// FAQ的URL
    /// </summary>
    public readonly string FAQ = @"http://www.eyetrain.example/index.php?m=Home&c=Intruction&a=intructionIndex";
    public string tip = string.Empty;

    /// <summary>
    /// Set in Awake and null before it; every reader of General.InstanceGeneralClasss, such as
    /// GameCommon's tweens and GlobalDefSceen.GetConfigInfo, depends on this object having woken
    /// first.
    /// </summary>
    public static General InstanceGeneralClasss;

    /// <summary>
    /// Each assignment, even of the same value, stores it and posts MSG_BACK_UDOUBLEEYETASK, while
    /// reads post nothing; the backing value starts as "1".
    /// </summary>
    public string BackUdoubleeyetask
    {
        get
        {
            return backUdoubleeyetask;
        }
        set
        {
            this.backUdoubleeyetask = value;
            MsgManager.instance.PostMessage(MsgDef.MSG_BACK_UDOUBLEEYETASK, null, null, null);
        }
    }

    /// <summary>
    /// Always returns PCVersion.
    /// </summary>
    public string Version {
        get {
            return PCVersion;
        }
    }

    /// <summary>
    /// Unity runs every Awake in a loaded scene before any Start, so Start-time readers elsewhere
    /// find the instance, provided this object is active when the scene loads.
    /// </summary>
    void Awake()
    {
        InstanceGeneralClasss = this;
    }

    void Start()
    {
    }

    void Update()
    {

    }
    /// <summary>
    /// Keeps two forms: the string fields hold the value divided by ten and truncated, while
    /// PlayerPrefs keeps the whole truncated value, so 805.6 and 603 give "80" and "60" in memory
    /// and 805 and 603 in preferences.
    /// </summary>
    public void SetPerfectDistance(float _singleEyeDistance, float _doubleEyeDistance)
    {
        distance = ((int)(_singleEyeDistance / 10)).ToString();
        doubleEyeDistance = ((int)(_doubleEyeDistance / 10)).ToString();
        PlayerPrefs.SetInt("distance", (int)_singleEyeDistance);
        PlayerPrefs.SetInt("doubleEyeDistance", (int)_doubleEyeDistance);
    }

    /// <summary>
    /// Multiplies by 57 and 64 and truncates, so width 0.5 gives 1824; since 57 times 64 is 3648,
    /// GetPixelLengh(1824) returns 0.5 again, and the two undo each other up to truncation.
    /// </summary>
    public int GetSingleEyeDistanceByPixel(float width)
    {
        return (int)(57f * width * 64);
    }

    public int GetDoubleEyeDistanceByPixel(float width)
    {
        return 600; 
    }


    /// <summary>
    /// An integer divided by a float constant, so the result keeps its fraction: 3648 gives 1 and
    /// 912 gives 0.25.
    /// </summary>
    public float GetPixelLengh(int _distance)
    {
        return _distance / 3648f;
    }

    /// <summary>
    /// The sprite covers the whole texture with its pivot in the centre; texture2 must not be null,
    /// since its width and height are read first.
    /// </summary>
    public Sprite GetSpriteByTexture2D(Texture2D texture2)
    {
        Sprite sp = Sprite.Create(texture2, new Rect(0, 0, texture2.width, texture2.height), new Vector2(.5f, .5f));
        return sp;
    }

    /// <summary>
    /// Seeds a fresh generator from the clock by ORing the low 32 bits of the tick count with the
    /// bits above them; two calls within the same tick get the same seed and so the same sequence,
    /// and callers such as ShowPetTip draw a value right away.
    /// </summary>
    public System.Random GetRandomObject()
    {
        long tick = DateTime.Now.Ticks;   //返回当前时间的 Ticks
        System.Random ran = new System.Random((int)(tick & 0xffffffffL) | (int)(tick >> 32));    //for里面不要声明随机量 不然每次出来的都是不变 
        return ran;
    }

    /// <summary>
    /// A null button is ignored rather than throwing.
    /// </summary>
    public void SetButtonState(Button _button, bool _bool)
    {
        if (_button != null)
        {
            _button.interactable = _bool;

        }
    }

    public static void CustomDebug(object sts)
    {
    }
}

/// <summary>
/// Plain width-and-height pair; SceenSize uses it for 1280 by 720.
/// </summary>
public class Size
{
    public Size(float wight, float height)
    {
        this.Wight = wight;
        this.Height = height;
    }
    public float Wight { get; set; }
    public float Height { get; set; }
}

/// <summary>
/// The constructor takes the maximum before the minimum, the reverse of the usual min-max order.
/// </summary>
public class ColorRange
{
    public ColorRange(float max, float min)
    {
        this.Max = max;
        this.Min = min;
    }
    public float Max { get; set; }
    public float Min { get; set; }
}

public class GlobalDef
{
    public static bool isFirstLoad = true;
}


//
//  PC Define Here.
//
public class global{
    /// <summary>
    /// The player info.
    /// </summary>
    public Player PlayerInfo = new Player();
    public EyeScore EyeScore = new EyeScore();

    /// <summary>
    /// Created on the first read of Global and reused afterwards, so every caller shares one
    /// PlayerInfo, EyeScore and GlobalSC.
    /// </summary>
    private static global _global;

    /// <summary>
    /// Null until GlobalDefSceen.GetConfigInfo assigns it, so calls such as GameCommon's settings
    /// button need that Start to have run.
    /// </summary>
    public IGlobalDefSceen GlobalSC;

    public string tipContent = "不遮盖";

    public static global Global
    {
        get
        {
            if (_global == null)
                _global = new global();
            return _global;
        }
    }
}

public class Player
{
    /// <summary>
    /// 显示提示 - 给用户家长 - 不可用
    /// </summary>
    public string unowtaskprompt = null;

    /// <summary>
    /// account prefixes PlayerPrefs keys, as in the ChoosePet key that GameCommon reads to pick the
    /// displayed pet.
    /// </summary>
    public string account { get; set; }
    public string password { get; set; }
    /// <summary>
    /// Currencies live in SelfNum, so the value in memory is a substituted digit string plus a sign
    /// flag rather than a plain int.
    /// </summary>
    public SelfNum gold = new SelfNum(0);
    public SelfNum diamond = new SelfNum(0);
    public SelfNum chip = new SelfNum(0);

    private string _utask = string.Empty;

    /// <summary>
    /// Setting utask rebuilds utaskList by splitting on commas: "a,b" gives ["a", "b"], an empty
    /// string gives one empty entry, and null throws on Split. The old list is cleared before being
    /// replaced, so anyone still holding it sees it emptied.
    /// </summary>
    public string utask
    {
        get
        {
            return _utask;
        }
        set
        {
            _utask = value;
            utaskList.Clear();
            utaskList = _utask.Split(',').ToList();
        }
    }

    public List<string> utaskList = new List<string>();

    void randomTask()
    {
        int _randomTaskNum = General.InstanceGeneralClasss.newTaskInfoData.taskinterestnumber;
        for (int i = 0; i < _randomTaskNum; i++)
        {
        }
    }


    public SelfNum[] item_lvl = new SelfNum[3] { new SelfNum(0), new SelfNum(0), new SelfNum(0) };
    /// <summary>
    /// No initializer, so pet is null until assigned; GameCommon.ShowPetTip indexes it with the
    /// chosen pet slot.
    /// </summary>
    public List<Pet> pet { get; set; }
    public  List<MagickInfo> Magick  = new List<MagickInfo>();


    public UserInfo UserInfos { get; set; }


    /// <summary>
    ///  视觉训练
    /// </summary>
    public List<uvImageResLocal> listUVImageRes = new List<uvImageResLocal>();
    public List<uvImageResLocal> TemplistUVImageRes = new List<uvImageResLocal>();
}
/// <summary>
/// Pet 宠物 名字
/// </summary>
public class Pet{
    public Pet(int index, int hp, int lvl)
    {
        _index = index;
        _hp = hp;
        _lvl = lvl;
    }

    private int _index;
    public int index { get { return _index; } set { _index = value; } }
    private int _hp;
    public int hp { get { return _hp; } set { _hp = value; } }
    private int _lvl;
    public int lvl { get { return _lvl; } set { _lvl = value; } }
} 

/// <summary>
/// Keeps an int as a string in which each decimal digit is replaced through a fixed substitution,
/// with the sign kept apart; every read of Num decodes the string again.
/// </summary>
public class SelfNum {
    /// <summary>
    /// ee maps a real digit to its stored digit and ff is the inverse built from it, so ff[ee[d]]
    /// equals d for every digit.
    /// </summary>
    private static int[] ee;
    private static int[] ff;
    /// <summary>
    /// fushu carries the sign because only the absolute value is encoded; SS holds that encoded
    /// digit string.
    /// </summary>
    private bool fushu;
    private string SS; 
    
    public SelfNum(int num)
    {
        Num = num;
    }

    /// <summary>
    /// Fills ff by walking ee, which works only because ee holds each digit from 0 to 9 exactly
    /// once.
    /// </summary>
    static SelfNum()
    {
        ee = new int[]{  1,3,5,7,9,  0,2,4,6,8  };
        
        ff = new int[ 10 ];
        for(int i = 0; i < 10; i++)
        {
            ff[ ee[ i ] ] = i;
        }
    }
    
    /// <summary>
    /// Peels digits from the least significant end and inserts each at the front, so the stored
    /// string keeps the number's digit order; a one-digit number, including 0, skips the loop and
    /// is written by the final insert.
    /// </summary>
    private void Encode( int num )
    {
        var sb = new System.Text.StringBuilder();
        
        var div = 10;
        while( num >= div )
        {
            var res = num % 10;
            num = num / 10;
            sb.Insert( 0, ee[ res ].ToString() );
        }
        sb.Insert( 0, ee[ num ].ToString() );

        SS = sb.ToString();
    }

    /// <summary>
    /// Parses SS as a long, then reads its digits from the right, mapping each back through ff and
    /// weighting it by a growing power of ten.
    /// </summary>
    private int Decrypt()
    {
        if( string.IsNullOrEmpty( SS ) )
        {
            // An empty SS cannot follow a set of Num, since Encode always writes at least one
            // digit and the constructor sets Num.
            throw new System.ArgumentException();
        }
      
        var ans = 0;
        var ii = 0;
        
        long num2;
        
        var len = SS.Length;
        
        
        if( !long.TryParse( SS, out num2 ) )
        {
            throw new System.ArgumentException();
        }
        
        // The loop handles every stored character except the leftmost; the step after the loop
        // adds that one at the highest power of ten.
        while( ( len = len - 1 ) >= 1 )
        {
            var res = num2 % 10;
            num2 = num2 / 10;
            
            var t = ff[ (int)res ];
            var div = (int) System.Math.Pow( 10, (ii++) );

            ans += ( t * div );
        }
        
        ans += (int) ( ff[ num2 ] * System.Math.Pow( 10, (ii ) ) );
        
        return ans;
    }
    
    /// <summary>
    /// The getter decodes and reapplies the sign; the setter records the sign and encodes the
    /// absolute value, so -42 stores the code for 42 with fushu true. int.MinValue makes Math.Abs
    /// throw OverflowException.
    /// </summary>
    public int Num
    {
        get
        {
            var res = Decrypt();
            return fushu ? -res : res;
        }
        
        set
        {
            fushu = value < 0;
            var num = System.Math.Abs( value );

            Encode( num );
        }
    }
    
    /// <summary>
    /// Prints the decoded signed value, never the stored digit string.
    /// </summary>
    public override string ToString()
    {
        return Num.ToString();
    }
}

public class MagickInfo{
    public MagickInfo(string _ucode, string _name, string _ucategorycode, string _ucategoryname)
    {
        ucode = _ucode;
        name = _name;
        ucategorycode = _ucategorycode;
        ucategoryname = _ucategoryname; 
    }

    public string ucode { get; set; }
    public string name { get; set; }
    public string ucategorycode { get; set; }
    public string ucategoryname { get; set; }
}


/// <summary>
/// In Scrpit.
/// Define Global Soureces Managment.
/// Defien Global Canvas Managment such as MessageBox Toast Set and so on.
/// </summary>
public class GlobalDefSceen : PanelBase,IGlobalDefSceen{
    /// <summary>
    /// Defien Global Canvas Managment such as MessageBox Toast Set and so on.
    /// </summary>
    public GameObject obj_MessageBox;
    /// <summary>
    /// Each panel object here must carry the component its Show and Hide methods look up, for
    /// example MessagePanel on obj_MessageBox; otherwise GetComponent returns null and the call
    /// throws.
    /// </summary>
    public GameObject obj_Toast;
    public GameObject obj_Set;
    public GameObject obj_Help;
    public GameObject obj_GameCommon;
    public GameObject obj_Progress;
    public GameObject obj_GameAnimation;
    public GameObject obj_GameAccount;
    public GameObject obj_Loading;

  	public Canvas canvas;
	public EventSystem eventSystem;

    /// <summary>
    /// _depath is the next sibling index for a shown panel: it starts at this object's child count
    /// and only grows.
    /// </summary>
    private int _depath;

    /// <summary>
    /// GetConfigInfo has to run before anything reaches GlobalSC or SetIndex, so both calls sit in
    /// Start; HideLoading then clears any loading panel.
    /// </summary>
    void Start()
    {

        GetConfigInfo();
        HideLoading() ;
        
    }

    /// <summary>
    /// Pumps MsgManager and ActionManager once per frame, so the message and action systems advance
    /// only while this component is enabled and its object active.
    /// </summary>
    void Update()
    {
        MsgManager.instance.update();
        ActionManager.instance.Update();
    }

    public void GetConfigInfo()
	{
        // The order matters: _depath and GlobalSC are set before PlayBackGroundSound and
        // ShowToast, which go through GlobalSC and SetIndex.
        General.InstanceGeneralClasss.canvas = canvas ;
        _depath = gameObject.transform.childCount;
        global.Global.GlobalSC = this;
		global.Global.GlobalSC.PlayBackGroundSound("Login");


        // Five seconds after the config request starts, NoticeWebNetBad posts MSG_WEBERR; nothing
        // in GetConfigInfo cancels it.
        Invoke("NoticeWebNetBad", 5f);
		global.Global.GlobalSC.ShowToast("获取配置信息",0);
    }

	private void NoticeWebNetBad(){
		MsgManager.instance.PostMessage(MsgDef.MSG_WEBERR,null, null, null);
	}
    /// <summary>
    /// Messagebox support
    /// </summary>
    /// <param name="szMessage"></param>
    public void ShowMessage( string szMessage,float showTime = 0.0f, bool bShowOk = true, UnityAction okDelgate = null, bool bShowCancel = false, UnityAction cancelDelgate = null)
    {
        // Each Show method first calls SetIndex so the panel draws above everything shown before
        // it, while the Hide methods leave the order as it is.
        SetIndex(obj_MessageBox);
        obj_MessageBox.GetComponent<MessagePanel>().ShowMessage(szMessage,showTime, bShowOk, okDelgate, bShowCancel, cancelDelgate);
    }
    /// <summary>
    /// gameObject set to iniziral 
    /// </summary>
    public void SetEventSystem()
    {
        
        // Turning the event system's object off and on runs its OnDisable and then its OnEnable.
        eventSystem.gameObject.SetActive(false);
        eventSystem.gameObject.SetActive(true);
    }
    /// <summary>
    /// Hide the message box.
    /// </summary>
    /// <param name="isAnimationEffects">Is animation effects.</param>
    public void HideMessage( bool isAnimationEffects )
    {
       obj_MessageBox.GetComponent<MessagePanel>().HideMessage(isAnimationEffects);
    }




    /// <summary>
    /// Toast support
    /// </summary>
    /// <param name="szMessage"></param>
    public void ShowToast(string szMessage,float showTime = 0)
    {
        SetIndex(obj_Toast);
        obj_Toast.GetComponent<ToastPanel>().ShowToast(szMessage,showTime);
    }

    public void HideToast()
    {
        obj_Toast.GetComponent<ToastPanel>().HideToast();
    }


    /// <summary>
    /// Help support
    /// </summary>
    ///  Show or Hide Help Window
    public void ShowHelp(bool isSystemNotice = false)
    {
        SetIndex(obj_Help);
        obj_Help.GetComponent<HelpPanel>().Show(isSystemNotice);
    }

    /// <summary>
    /// VioceControl support
    /// </summary>
    public void ShowSet(VoiceControlType type)
    {
        // Settings open through VoiceControl, and the volume, story-switch and sound calls below
        // all read or drive that same component.
        SetIndex(obj_Set);
        obj_Set.GetComponent<VoiceControl>().Show(type, null, null);
    }

    public float GetVolumeValue()
    {
        return obj_Set.GetComponent<VoiceControl>().VolumeValue;
    }

    public bool GetStorySwitch()
    {
        return obj_Set.GetComponent<VoiceControl>().StorySwitch;
    }
    public void PlayBackGroundSound(string _name)
    {
        obj_Set.GetComponent<VoiceControl>().PlayBackGroundSound(_name);
    }

    public void CloseBackGroundSound()
    {
        obj_Set.GetComponent<VoiceControl>().CloseSound();
    }

    public void PlayGameSound(string _name)
    {
        obj_Set.GetComponent<VoiceControl>().PlayGameSound(_name);
    }

    public void PlayStorySound(AudioClip _audioClip)
    {
        obj_Set.GetComponent<VoiceControl>().PlayStorySound(_audioClip);
    }

    public void CloseStorySound()
    {
        obj_Set.GetComponent<VoiceControl>().CloseStorySound();
    }

    /// <summary>
    /// GameCommon support
    /// </summary>
    public void ShowGameCommon()
    {
        // The GameCommon methods here forward to the component on obj_GameCommon; only
        // HideGameCommon tolerates that object being null.
        SetIndex(obj_GameCommon);
        obj_GameCommon.GetComponent<GameCommon>().ShowGameCommon();
    }
    public void GetGlodText(out Text txt_Glod)
    {
        obj_GameCommon.GetComponent<GameCommon>().GetGlodText(out txt_Glod);
    }
    public void ShowPetTip(bool isSuccess)
    {
        obj_GameCommon.GetComponent<GameCommon>().ShowPetTip(isSuccess);
    }
    public void SetProgress(int complateCount,int totleCount)
    {
        obj_GameCommon.GetComponent<GameCommon>().SetProgress(complateCount,totleCount);
    }
    public void HideGameCommon()
    {
        if (obj_GameCommon == null)return;
        obj_GameCommon.GetComponent<GameCommon>().Hide();
    }

    /// <summary>
    /// Progress support
    /// </summary>
    public void ShowProgress( string sceenName, bool IsShowPanelAnimation = true ,bool IsCompleteHide = true)
    {
        SetIndex(obj_Progress);
        obj_Progress.GetComponent<ProgressPanel>().Show( sceenName, IsShowPanelAnimation, IsCompleteHide);
    }

    /// <summary>
    /// The overloads pick different ProgressPanel.Show calls: by scene name, by a WWW download, or
    /// with no arguments.
    /// </summary>
    public void ShowProgress(WWW _w,bool isUpdate = false,bool isDoubleEye = false)
    {
        SetIndex(obj_Progress);
        obj_Progress.GetComponent<ProgressPanel>().Show(_w,isUpdate,isDoubleEye);
    }

    public void ShowProgress( )
    {
        SetIndex(obj_Progress);
        obj_Progress.GetComponent<ProgressPanel>().Show();
    }

    public void CancelloadResouce()
    {
        obj_Progress.GetComponent<ProgressPanel>().CancelloadResouce();
    }

    public void SetProgress( float progress )
    {
        obj_Progress.GetComponent<ProgressPanel>().SetProgress( progress);
    }

    public void HideProgress()
    {
        obj_Progress.GetComponent<ProgressPanel>().Hide();
    }

    /// <summary>
    /// The animation panel has no component call; it is simply raised and activated.
    /// </summary>
    public void ShowGameAnimation()
    {
        SetIndex(obj_GameAnimation);
        obj_GameAnimation.SetActive(true);
    }

    public void HideGameAnimation()
    {
        obj_GameAnimation.SetActive(false);
    }

    public void ShowGameAccount(int getGold)
    {
        SetIndex(obj_GameAccount);
        obj_GameAccount.GetComponent<GameAccount>().Show(getGold);
    }

    public void ShowLoading(string message)
    {
        SetIndex(obj_Loading);
        obj_Loading.GetComponent<LoadingPanel>().Show(message);
    }

    public void HideLoading()
    {
        obj_Loading.GetComponent<LoadingPanel>().Hide();
    }



    private void SetIndex(GameObject obj)
    {
        
        // Pre-increments _depath, so each call asks for a larger index than any call before it;
        // Unity draws later siblings on top, so the newest panel appears in front.
        obj.transform.SetSiblingIndex(_depath += 1);
    }
}
