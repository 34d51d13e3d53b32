/*
 * Declares the integer-backed enums that the other files pass around as status codes, client
 * editions, eye and game modes, task kinds and image kinds. PublicTools switches on ClientVision,
 * ClientToDB and SQLTaskType, and WXLoginInfo carries WxLoginState and Result. Every enum except
 * VoiceControlType gives its members explicit values, so reordering those members leaves their
 * numbers unchanged.
 */
using System;
using Pritenor.Serialization;

namespace Commmon.Enum
{
    /// <summary>
    /// Success is 0, so a default-initialised LoginEnum reads as Success rather than as a failure;
    /// the same holds for Result below.
    /// </summary>
    public enum LoginEnum
    {
        Success = 0,
        Fail = 1,
        OnLine = 2,
        NoTimes = 3,//已经完成治疗疗程
        NoThisTask = 4,//服务器无此任务
        Updata = 5,//APK更新或者其他的更新文件
        clientEndTreat = 6,//已经超出了整个治疗的时间期限
        SeverMaintaining = 7,//服务器维护中
        TaskComplete = 8,//此任务已在其他设备上完成
        NoAuthority = 9,//今天不可在此版本中治疗
    }

    public enum DoubleType{
         Defult = 0,
         BSP = 1,
        BF =2,
        STP=3,
        SportBF =4,
        FeelBF=5,
    }


    public enum Result
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 失败
        /// </summary>
        Fail = 1,
    }

   /// <summary>
   /// Defult is -1 so the numbered buttons take zero-based values 0 to 3, with Continue at 4. A
   /// default-initialised field is One, not Defult, because One is 0.
   /// </summary>
   public enum TaskButtonID
    {
        Defult = -1,
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3,
        Continue = 4,
    }

   /// <summary>
   /// Fun editions use even codes and profession editions odd codes. GetVersionByClientVision maps
   /// into these, and GetDBClientName turns them back into labels. CommonFun is 0, the same number
   /// GetVersionByClientVision returns for editions it has no case for.
   /// </summary>
   public enum ClientToDB
   {
       CommonProfession = 1,//普通专业版
       CommonFun = 0,//普通趣味版
        CustomizedProfession =3,//定制专业版
       CustomizedFun=2,//定制趣味版
   }

   /// <summary>
   /// Each fun edition is split per platform here but collapses to a single ClientToDB code. Defult
   /// and OnlyLeft have no ClientToDB case.
   /// </summary>
   public enum ClientVision
   {
       Defult = 0,
       CommonProfession = 1,//普通专业版
       CommonFunPC =2 ,//普通趣味版-Windows
       CommonFunAndroid = 3,//普通趣味版-Android
       CommonFuniOS = 4,// 普通趣味版-iOS
       CustomizedProfession = 5,//定制专业版
       CustomizedFunPC =6 ,//定制趣味版-Windows
       CustomizedFunAndroid = 7,//定制趣味版-Android
       CustomizedFuniOS =8 ,//定制趣味版-iOS  
       OnlyLeft = 9,//单眼游戏客户端
   }


    public enum TaskType
    {
        Defult = 0,
        No1 = 1,
        No2 = 2,
        No3 = 3,
        No4 = 4,
    }

    /// <summary>
    /// 改版游戏类型单双眼
    /// </summary>
    public enum GameType
    {
        SigleEye = 1,
        DoubleEye = 2,
    }
    /// <summary>
    /// 当前游戏眼睛类型
    /// </summary>
    public enum CurrentEyeType : int
    {
         Defult = -1,
        Left = 0,
        RightEye = 1,
    }
    /// <summary>
    /// 单只眼的结果类型
    /// </summary>
    public enum SingleEyeResultEnum : int
    {
         /// <summary>
         /// Correct is 0, so an unset field of this type or of DoubleEyeResultEnum defaults to
         /// Correct, not Defult.
         /// </summary>
         Defult = -1,
        Correct = 0,
        Error = 1,
    }
    /// <summary>
    /// 双眼的结果类型
    /// </summary>
    public enum DoubleEyeResultEnum : int
    {
        Defult = -1,
        Correct = 0,
        Error = 1,
    }
    public enum EyeType
    {
        CoverLeft = 0,
        CoverRight = 1,
        NoCover = 2,
    }
    public enum AmblyopiaSingleEyeCountType
    {
        One = 0,
        Two = 1,
    }
  
    public enum WxLoginState
    {
        Default = -1,
        UserInfoComplete = 0,
        NoCompleteUserInfo = 1,
    }

    public enum GetImageSpecialType
    {
        Defult = 0,
        Bar = 1,
        Animal = 2,
    }
    /// <summary>
    /// 持久性图片类型
    /// </summary>
    public enum PersistentType
    {
        CutoffFrequencyLog2 = 0,
        Log10CS0 = 1,
        CursorSensitivity = 2,
    }

    public enum DownResError
    {
        Defult = 0,
        NotUserInfo = 1,
    }

    /// <summary>
    /// These numbers skip 6, 14, 16 and 17, so casting one of those ints gives a value with no
    /// member name.
    /// </summary>
    [NonH5Serializer]
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        PS3 = 9,
        XBOX360 = 10,
        Android = 11,
        NaCl = 12,
        LinuxPlayer = 13,
        FlashPlayer = 15,
        MetroPlayerX86 = 18,
        MetroPlayerX64 = 19,
        MetroPlayerARM = 20,
        WP8Player = 21,
        BB10Player = 22,
        BlackBerryPlayer = 23,
        TizenPlayer = 24,
        PSP2 = 25,
        PS4 = 26,
        PSMPlayer = 27,
        XboxOne = 28,
        SamsungTVPlayer = 29,
    }

    /// <summary>
    /// GetTaskIndexByType gives each member a display label, and Defult gets an empty one.
    /// </summary>
    public enum SQLTaskType
    {
        Defult = 0,
        FrequencyTest = 1,
        CSFCurveTest = 2,
        FrequencyTrain = 3,
        CursorSensitivityTest = 4,
        GratingNoiseRemovalTest = 5,
        BarNoiseRemovalTest = 6,
        AnimalNoiseRemovalTest = 7,
        AnimalContrastRatio = 8,
        SecondorderContrastRatio = 9,
    }

    /// <summary>
    /// 单眼游戏关卡，数值即每日任务 utasks 中的编号
    /// </summary>
    public enum Level
    {
        Forest = 1,
        Plain = 2,
        PetVS = 3,
        Fishing = 4,
    }

    /// <summary>
    /// 设置面板从哪里打开
    /// </summary>
    public enum VoiceControlType
    {
        /// <summary>
        /// There are no explicit values, so plaza is 0, Game 1 and StartingGame 2. Inserting a
        /// member renumbers every member after it.
        /// </summary>
        plaza,
        Game,
        StartingGame,
    }
}
