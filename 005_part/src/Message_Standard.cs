/*
 * Data classes for messages exchanged with the server, holding values in get/set properties or
 * public fields. There are two response families: backMessage subclasses carry ustatus and
 * umessage beside their own fields, while backMessageMain subclasses carry code and message plus a
 * data member whose type differs per response. Request shapes derive from message. Nearly every
 * value is a string, so callers parse numbers and flags themselves. Only unowtaskpromptlist and
 * the uvImageResLocal constructor contain logic.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Request shape deriving from message; all seven values are strings.
/// </summary>
public class uvDoubleEyeTest : message{
    public uvDoubleEyeTest()
    {
        
    }
    //清晰还是模糊
    //用的图片的一套
    public string ugmax { get; set; }
    public string ubmax { get; set; }
    public string ubhalfmax { get; set; }
    public string ubhalfmin { get; set; }
    public string udoubleeyetask { get; set; }
    public string ughalfmax { get; set; }
    public string ughalfmin { get; set; }
}
/// <summary>
/// Base of the older response family; status and message are strings, and each subclass adds its
/// own flat fields beside them.
/// </summary>
public class backMessage
{
    public backMessage()
    {

    }
    public string ustatus { get; set; }
    public string umessage { get; set; }
}
/// <summary>
/// Login response adding three string values to the shared status and message.
/// </summary>
public class umwLoginBack : backMessage
{
    public umwLoginBack()
    {

    }
    public string uyk { get; set; }
    public string uid { get; set; }
    public string ucode { get; set; }
}
/// <summary>
/// Flat user profile response; counts, times and scores all arrive as strings and must be parsed by
/// the reader.
/// </summary>
public class uvLoadUserInfoBack : backMessage{
    public uvLoadUserInfoBack(){
	
	}
	public string ulname {get; set;}
	public string urname {get; set;}
	public string utestflag {get; set;}
	public string unowtaskprompt {get; set;}
	public string utotaltraintimes {get; set;}
	public string utotaltraintime {get; set;}
	public string usex {get; set;} 
    /// <summary>
    /// 存储正常训练到的小课
    /// </summary>
	public string utask {get; set;}
    public string ufinishtraintime {get; set;}
	public string unotraintime {get; set;}
    /// <summary>
    /// Each read first rewrites unowtaskprompt in place, turning the two characters backslash and n
    /// into a real newline, then splits on commas. For example "a\nb,c" typed with a literal
    /// backslash yields "a" newline "b" and "c". An empty prompt gives one empty element, and the
    /// prompt must be non-null before reading.
    /// </summary>
    public string[] unowtaskpromptlist
    {
        get { unowtaskprompt = unowtaskprompt.Replace("\\n","\n");return unowtaskprompt.Split(new char[] { ',' }); }
    }
    /*
		 * 弱视类型
		 */
	public string uamblyopiatype {get; set;}
	public string uleftneva {get; set;}
	public string urightneva {get; set;}
	public string uleftcva {get; set;}
	public string urightcva {get; set;}
    //Double eye test two
    public string ucsfareaundercurve { get; set; }
    public string uefscore { get; set; }
    public string unoiseeliminationability { get; set; }
    public string uvernieracuity { get; set; }
    //Double eye test three
    public string udoubleeyetaskscore { get; set; }

    public string uaddress {get; set;} 
	public string uage {get; set;} 
	public string uattendingdoctor {get; set;} 
	public string ubirth {get; set;} 
	public string ucheckvisiontime {get; set;} 
	public string udocumentnumber {get; set;} 
	public string udocumenttype {get; set;} 
	public string uemail {get; set;} 
	public string uhospitaladdress {get; set;} 
	public string uphone {get; set;} 
	public string usighthospital {get; set;} 
	public string utel {get; set;} 
	public string uwidths {get; set;} 
	public string uheights {get; set;} 
	public string udistance {get; set;} 
	public string unowtaskname {get; set;} 
	public string unowtask {get; set;} 
	public string unotraintimes {get; set;} 
	public string ufinishtraintimes {get; set;} 
	public string ucreate {get; set;}
    public string upollcode { get; set; }
    //小课
    public string udoubleeyetask { get; set; }
    public string ucategorycode { get; set; }
    public string udoubleeyetasktscore { get; set; }
    public string udoubleeyetasklscore { get; set; }
    public string udoubleeyetaskrscore { get; set; }

    /// <summary>
    /// Array of catalog entries sent inside the profile response; null unless the sender fills it.
    /// </summary>
    public UVCatalog[] uvCatalogList { get; set; }
}
public class uvDoubleEyeTrainBack : backMessage{
    /// <summary>
    /// utaskflag is a public field while the other members are properties.
    /// </summary>
    public string utaskflag;
    public uvDoubleEyeTrainBack(){

    }
    /// <summary>
    /// Image data and the ux and uy coordinates all travel as strings.
    /// </summary>
    public string uimages { get; set; }
	public string uimage {get; set;} 
	public string ux {get; set;} 
	public string uy {get; set;} 
}
public class uvLoadGameDataBack : backMessage{
    public uvLoadGameDataBack(){

    }
    //卷数
    public string ugold { get; set; }
	/// <summary>
	/// Seven numbered health slots, seven numbered pet level slots and three numbered weapon level
	/// slots are separate string properties rather than arrays, so adding a slot means adding a
	/// property.
	/// </summary>
	public string upackage {get; set;} 
	public string upethealth1 {get; set;} 
	public string upethealth2 {get; set;} 
	public string upethealth3 {get; set;} 
	public string upethealth4 {get; set;} 
	public string upethealth5 {get; set;} 
	public string upethealth6 {get; set;} 
	public string upethealth7 {get; set;}
    //宠物等级
    public string upetlevel1 { get; set; }
    public string upetlevel2 { get; set; }
    public string upetlevel3 { get; set; }
    public string upetlevel4 { get; set; }
    public string upetlevel5 { get; set; }
    public string upetlevel6 { get; set; }
    public string upetlevel7 { get; set; }
    //武器等级
    public string uarmslevel1 { get; set; }
    public string uarmslevel2 { get; set; }
    public string uarmslevel3 { get; set; }
}
public class uvUploadUserInfoBack : backMessage{
    /// <summary>
    /// Response with no members beyond the inherited status and message, like the upload, start and
    /// quit responses.
    /// </summary>
    public uvUploadUserInfoBack(){
	
	}
}
public class uvUploadGameDataBack : backMessage{
    public uvUploadGameDataBack(){

	}
}
public class uvStartBack : backMessage{
	public uvStartBack(){
	
	}
}
public class uvEndBack : backMessage{
	public uvEndBack(){
	
	}
    /// <summary>
    /// The same three score names as in uvLoadUserInfoBack, returned when a session ends.
    /// </summary>
    public string udoubleeyetasktscore { get; set; }
    public string udoubleeyetasklscore { get; set; }
    public string udoubleeyetaskrscore { get; set; }
}
/// <summary>
/// Belongs to the backMessageMain family, so it carries code and message rather than ustatus and
/// umessage.
/// </summary>
public class umVersionBack : backMessageMain{
    public umVersionBack(){
	
	}
    //data中为单文本字符串,需处理
    public string data {get; set;} 
}
public class umNoticeBack : backMessage{
    public umNoticeBack(){
	
	}

    /// <summary>
    /// Notice text as one string.
    /// </summary>
    public string ucontent {get; set;} 
}
public class umQuitBack : backMessage{
    public umQuitBack(){
	
	}
}

/// <summary>
/// Real-time image response: the image and a download flag, both strings.
/// </summary>
public class uvRealTimeImageBack : backMessage{
    public uvRealTimeImageBack(){
	
	}
	public string uimage {get; set;} 
	public string udownloadflag {get; set;} 

}
public class uvImageResMainLocal : backMessage
{
    /// <summary>
    /// Created empty with each instance, so it is never null right after construction.
    /// </summary>
    public List<uvImageResLocal> listUVImageRes = new List<uvImageResLocal>();
}
public class uvImageResLocal
{
    /// <summary>
    /// Every instance allocates a 600 by 600 Texture2D, so it must be constructed on Unity's main
    /// thread and each one holds texture memory; ubufferedImage is not allocated and stays null
    /// until set.
    /// </summary>
    public uvImageResLocal()
    {
        uimageRes = new UnityEngine.Texture2D(600, 600);
    }
    public string uimage {get; set;} 
    public string uimagelr { get; set; }
	public string urotate {get; set;} 
	public UnityEngine.Texture2D uimageRes {get; set;} 
	public string ucontent {get; set;} 
	public UnityEngine.Texture2D ubufferedImage {get; set;} 
  
	
}
public class UVCatalog
{
    /// <summary>
    /// Catalog entry in which only ulimit and uskip are integers; every other value, timestamps
    /// included, is a string.
    /// </summary>
    public UVCatalog(){
       
	}
	public string ucode {get; set;} 
	public string uname {get; set;} 
	public string ucreate {get; set;} 
	public string ucreatets {get; set;} 
	public string uenable {get; set;} 
	public string uendtime {get; set;} 
	public string uenterpriseid {get; set;} 
	public string uid {get; set;} 
	public string uidcode {get; set;} 
	public int ulimit {get; set;} 
	public string umemo {get; set;} 
	public int uskip {get; set;} 
	public string ustarttime {get; set;} 
	public string uts {get; set;} 
	public string uupdate {get; set;} 
	public string uupdatets {get; set;} 
	public string uuserid {get; set;} 
	public string ucategorycode {get; set;} 
	public string ucategoryname {get; set;}
}

public class ScoreResult
{
    /// <summary>
    /// One score record: eye and type as integers, the result as a double and the timestamp as a
    /// long.
    /// </summary>
    public ScoreResult(){

    }
	public int uCurrentEye {get; set;} 
	public int uType {get; set;} 
	public double uResult{get; set;} 
	public long uTs {get; set;}
}
/// <summary>
/// 获取最近的测试得分
/// </summary>
public class GetLatelyScoreResultBack : backMessageMain
{
    /// <summary>
    /// Score response whose data holds a list of ScoreResult; the list stays null unless the sender
    /// fills it.
    /// </summary>
    public GetLatelyScoreResultBack() { }
    public List<ScoreResult> data { get; set; }
    
}

public class IphponeNUMInfo
{
    /// <summary>
    /// Device record whose two distance values are integers, unlike most values in these classes.
    /// </summary>
    public IphponeNUMInfo() { }
    public int uId { get; set; }
    /// <summary>
    /// 设备型号
    /// </summary>
    public string uModelNumber { get; set; }
    /// <summary>
    /// 单眼x轴方向屏幕单位像素
    /// </summary>
    public int uTaskDistance { get; set; }
    /// <summary>
    /// 单眼y轴方向屏幕单位像素
    /// </summary>
    public int uDoubleDistance { get; set; }

}
public class GetIphponeNUMInfoBack : backMessageMain
{
    public GetIphponeNUMInfoBack() { }
    /// <summary>
    /// Payload holding one IphponeNUMInfo record.
    /// </summary>
    public IphponeNUMInfo data { get; set; }
}
public class SingleTaskInfoBack : backMessageMain
{
    /// <summary>
    /// data is a public field, while most other responses expose data as a property.
    /// </summary>
    public SingleTaskInfo data;
    public SingleTaskInfoBack() { }
}
public class DoubleTaskInfoBack : backMessageMain
{
    /// <summary>
    /// Declares no data member, so any payload sent with it has nowhere to go; DoubleTaskInfo below
    /// is equally empty.
    /// </summary>
    public DoubleTaskInfoBack() { }
}
public class HistoryRecordInfoBack : backMessageMain
{
    public HistoryRecordInfoBack() { }

    /// <summary>
    /// Payload wrapping a HistoryRecordInfo.
    /// </summary>
    public HistoryRecordInfo data { get; set; }
}
public class CheckNotesBack : backMessageMain
{
    public CheckNotesBack() { }
    /// <summary>
    /// Payload wrapping a UVCheckVision record.
    /// </summary>
    public UVCheckVision data { get; set; }
}
public class HistoryRecordInfo
{
    /// <summary>
    /// Initialised to an empty list so readers can iterate it before anything is added; total is a
    /// separate count property.
    /// </summary>
    public List<UVTaskTrainInfo> dataList = new List<UVTaskTrainInfo>();
    public HistoryRecordInfo() { }
    public int total { get; set; }
}
public class SingleTaskInfo
{
    public SingleTaskInfo() { }
    /// <summary>
    /// Task state as strings; the four Custom properties below mirror the plain finish and
    /// remaining values for majors and interest.
    /// </summary>
    public string ucurrenteye { get; set; }
    public string utasktypes { get; set; }
    public string utasks { get; set; }
    public string utaskmajor { get; set; }
    public string uFinishTrainTimeForMajors { get; set; }
    public string uNoTrainTimeForMajors { get; set; }
    public string utaskinterest { get; set; }
    public string uFinishTrainTimeInterest { get; set; }
    public string uNoTrainTimeForInterest { get; set; }



    public string uFinishTrainTimeForMajorsCustom { get; set; }
    public string uNoTrainTimeForMajorsCustom { get; set; }
    public string uFinishTrainTimeInterestCustom { get; set; }
    public string uNoTrainTimeForInterestCustom { get; set; }

}
public class DoubleTaskInfo
{
    public DoubleTaskInfo() { }
}
public class UVCheckVision
{
    /// <summary>
    /// Vision check record made entirely of public string fields rather than properties.
    /// </summary>
    public string uid;
    public string ucode;
    public string uname;
    public string uenterpriseid;
    public string uuserid;
    public string uleftcva;
    public string urightcva;
    public string uleftneva;
    public string urightneva;
    public string usighthospital;
    public string ucheckvisiontime;
    public string uhospitaladdress;
    public string ucreate;
    public string ucreatets;
    public string uupdate;
    public string uupdatets;
    public string umemo;
    public string uenable;

    public UVCheckVision() { }
}
public class UVTaskTrainInfo
{
    /// <summary>
    /// Mixes three properties with public fields; ubuttonid is the only integer.
    /// </summary>
    public string uid { get; set; }
    public string ucode { get; set;}
    public string uname { get; set; }
    public string ucreate;
    public string ucreatets;
    public string uupdate;
    public string uupdatets;
    public string umemo;
    public string uenable;
    public string uenterpriseid;
    public string uuserid;
    public string utask;
    public string ufinishnum;
    public string uscorename;
    public string uscore;
    public int ubuttonid;
    public UVTaskTrainInfo() { }
}
//----------------------------------------------
//通用类型
public class backMessageMain
{
    /// <summary>
    /// Base of the newer response family; code and message are strings, and each subclass adds a
    /// data member of its own type.
    /// </summary>
    public backMessageMain()
    {

    }
    public string code { get; set; }
    public string message { get; set; }
}
/// <summary>
/// 授权数据实体
/// </summary>
public class AccreditData
{
    /// <summary>
    /// Authorisation values; timestamp is a long and the rest are strings.
    /// </summary>
    public AccreditData() { }
    public string uucode { get; set; }
    public string uappcode { get; set; }
    public string auth_code { get; set; }
    public long timestamp { get; set; }
    public string auth_sign { get; set; }
}

 /// <summary>
 /// 此类返回之后就显示窗口登陆成功
 /// </summary>
public class UserInfo
{
    /// <summary>
    /// Profile payload returned by uLoadUserInfoBack. Most values are strings, with integers for
    /// the type and status codes, booleans for empty, uisOrdinary and uisCustom, and a byte for
    /// utask.
    /// </summary>
    public UserInfo() { }
    
    /// <summary>
    /// SC 获取测试时鼠标应该停留的位置
    /// </summary>
    public int uamblyopiasingleeyetype { get; set; }
    public string uip { get; set; }
    public string ucode { get; set; }
    public string uid { get; set; }
    public string uaddress { get; set; }
    public string uage { get; set; }
    public int uamblyopiatype { get; set; }
    public string uattendingdoctor { get; set; }
    public string ubirth { get; set; }
    public string ucheckvisiontime { get; set; }
    public string u_task_types { get; set; }
    public string udocumentnumber { get; set; }
    public string udocumenttype { get; set; }
    public string uemail { get; set; }
    public string uhospitaladdress { get; set; }
    public string uleftcva { get; set; }
    public string uleftneva { get; set; }
    public string ulname { get; set; }
    public string urname { get; set; }
    public string upassword { get; set; }
    public string uphone { get; set; }
    public string urightcva { get; set; }
    public string urightneva { get; set; }
    public string usex { get; set; }
    public string usighthospital { get; set; }
    public string utel { get; set; }
    public string uphoto { get; set; }
    public string uversionflag { get; set; }
    public string utestflag { get; set; }
    public string uday { get; set; }
    public string udownloadflag { get; set; }
    public string uloginresourceflag { get; set; }
    public string uloginflag { get; set; }
    public string uimloginflag { get; set; }
    public string umemo { get; set; }
    public string utaskone { get; set; }
    public string udoubleeyetaskt { get; set; } 
    public string udoubleeyetaskr { get; set; }
    public string udoubleeyetaskl { get; set; }
    public string uynfirstdiagnosis { get; set; }
    public string umedicalrecordno { get; set; }
    public bool empty { get; set; }
    public string ucreate { get; set; }
    public string ucreatets { get; set; }
    public string uversionstatusStr { get; set; }
    public string uenterpriseid { get; set; }
    public string ubelongtonationalitycode { get; set; }
    public string ubelongtonationalityname { get; set; }
    public string ubelongtoprovincecode { get; set; }
    public string ubelongtoprovincename { get; set; }
    public string ubelongtocitycode { get; set; }
    public string ubelongtocityname { get; set; }
    public string ubelongtoareacode { get; set; }
    public string ubelongtoareaname { get; set; }
    public string unationalitycode { get; set; }
    public string unationalityname { get; set; }
    public string uprovincecode { get; set; }
    public string uprovincename { get; set; }
    public string ucitycode { get; set; }
    public string ucityname { get; set; }
    public string uareacode { get; set; }
    public string uareaname { get; set; }
    /// <summary>
    /// 辖区
    /// </summary>
    public string upollcode { get; set; }
    /// <summary>
    /// Integer and boolean values here are typed, unlike their string counterparts in
    /// uvLoadUserInfoBack.
    /// </summary>
    public int uoverspreadeye { get; set; }
    public bool uisOrdinary { get; set; }
    public bool uisCustom { get; set; }
    public int uversionstatus { get; set; }
    /// <summary>
    /// 0全部，1，普通，2定制，3重新训练
    /// </summary>
    public byte utask { get; set; }
    
}
public class EyeScore
{
    /// <summary>
    /// Scores held as doubles, one per test or training kind.
    /// </summary>
    public EyeScore() { }
    /// <summary>
    /// 频率测试分数
    /// </summary>
    public double FrequencyTest { get; set; }
    /// <summary>
    /// CSF曲线面积
    /// </summary>
    public double CSFCurveTest { get; set; }
    /// <summary>
    /// 对比度灵敏度训练进度
    /// </summary>
    public double FrequencyTrain { get; set; }
    /// <summary>
    /// 光标跟随测试分数
    /// </summary>
    public double CursorSensitivityTest { get; set; }
    /// <summary>
    /// 消除噪声实验一频率
    /// </summary>
    public double GratingNoiseRemovalTest { get; set; }

    /// <summary>
    /// 消除噪声实验二频率
    /// </summary>
    public double BarNoiseRemovalTest { get; set; }
    /// <summary>
    /// 消除噪声实验三频率
    /// </summary>
    public double AnimalNoiseRemovalTest { get; set; }
}

public class uUpLoadUserInfoBack : backMessageMain
{
    public uUpLoadUserInfoBack() { }
    /// <summary>
    /// Upload result reported as a single boolean.
    /// </summary>
    public bool data { get; set; }
}

public class uLoadUserInfoBack : backMessageMain
{
    public uLoadUserInfoBack() { }
    /// <summary>
    /// Payload wrapping a UserInfo profile.
    /// </summary>
    public UserInfo data { get; set; }
}

public class loginAccreditBack : backMessageMain
{
    public loginAccreditBack() { }
    /// <summary>
    /// Payload wrapping an AccreditData record.
    /// </summary>
    public AccreditData data { get; set; }
}
public class SafeRequestInfo : message
{
    /// <summary>
    /// The method name is preset on every instance, so callers set only the account, password and
    /// signature values.
    /// </summary>
    public string method = "core.signw.bypwd.get";
    public SafeRequestInfo() { }
    public string uappcode { get; set; }
    public string upassword { get; set; }
    public string uaccount { get; set; }
    public string app_sign { get; set; }
}
//-------------新增加新任务

public class GetNewTaskInfoBack : backMessageMain
{
    /// <summary>
    /// New task response whose data holds an interest count, a consumption list and a
    /// single-finished string.
    /// </summary>
    public GetNewTaskInfoBack() { }
    public NewTaskInfoData data { get; set; }
}
public class NewTaskInfoData
{
    public int taskinterestnumber;
    /// <summary>
    /// Initialised empty, so it is never null right after construction.
    /// </summary>
    public List<TaskConsumeFinishList> consumptionList = new List<TaskConsumeFinishList>();
    public string singleFinished;
    public NewTaskInfoData() { }
}

public class TaskConsumeFinishList
{
    /// <summary>
    /// Each entry carries only a task type string.
    /// </summary>
    public string utasktype;
    public TaskConsumeFinishList() { }
}


//购买时长数据返回
public class PurchaseInfoBack : backMessageMain
{
    /// <summary>
    /// Starts with an empty PurchaseInfo, so data is non-null even before any values are filled in.
    /// </summary>
    public PurchaseInfo data = new PurchaseInfo();
    public PurchaseInfoBack() { }
}
/// <summary>
/// Remaining, consumed and current durations, each held as a double.
/// </summary>
public class PurchaseInfo
{
    /// <summary>
    /// 剩余时长
    /// </summary>
    public double surplus_days;
    /// <summary>
    /// 已消耗时长
    /// </summary>
    public double consumption_days;
    /// <summary>
    /// 当前天数
    /// </summary>
    public double current_days;
    public PurchaseInfo() { }
}
