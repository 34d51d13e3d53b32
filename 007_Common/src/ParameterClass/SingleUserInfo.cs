/*
 * Builds and queries a per-user training-state object for single-task sessions. GetUserInfoDataRow
 * is the entry point. It reads a user DataRow and uses the stored start times to decide whether
 * this is the first login of the day. It then advances day counters and the alternating eye,
 * stamps the start time for the connecting client family, and fills TaskToComplateInfos with up to
 * four tasks. Several properties hold one value per eye and route reads and writes by CurrentEye,
 * so CurrentEye must be settled before they are used. The static helpers (task choice, correct
 * rate, progress and completion checks) read their counts from TaskToComplateInfos.
 */
using Common.CommonMethod;
using Commmon.Enum;
using System;
using System.Collections.Generic;
using System.Data;
using Pritenor.Serialization;
namespace Common.ParameterClass
{
    [PacketContract]
    [NonH5Serializer]
    public class SingleUserInfo : UserInfoBase
    {
        /// <summary>
        /// Creates the task and consumption lists so that Add calls work at once.
        /// SingleComplateProgresses and LatelyThreeTimesCFAVG are not created here;
        /// GetUserInfoDataRow creates them.
        /// </summary>
        public SingleUserInfo()
        {
            TaskToComplateInfos = new List<SingleTaskInfo>();
            TaskTrainInfos = new List<TaskTrainInfo>();
            BlockTrainInfos = new List<BlockTrainInfo>();
            userConsumptionInfos = new List<ConsumptionInfos>();
            userNeedCoConsumptionInfos = new List<ConsumptionInfos>();
        }

        /// <summary>
        /// 当前显示的图片名
        /// </summary>
        public string CurrentImageName { get; set; }
        /// <summary>
        /// Day count for the current eye. Defult and Left read and write OneEyeDay, and any other
        /// CurrentEye uses OtheEyeDay. Changing CurrentEye between a write and a read therefore
        /// switches to the other eye's counter.
        /// </summary>
        public int CurrentDay
        {
            get
            {
                if (CurrentEye == CurrentEyeType.Defult || CurrentEye == CurrentEyeType.Left)
                {
                    return OneEyeDay;
                }
                else
                {
                    return OtheEyeDay;
                }
            }
            set
            {
                if (CurrentEye == CurrentEyeType.Defult || CurrentEye == CurrentEyeType.Left)
                {
                    OneEyeDay = value;
                }
                else
                {
                    OtheEyeDay = value;
                }
            }
        }
        /// <summary>
        /// 没有闭目时间 （天）
        /// </summary>
        public int OneEyeDay { get; set; }

        /// <summary>
        /// 闭目时间（天）
        /// </summary>
        public int OtheEyeDay { get; set; }
        /// <summary>
        /// 训练总天数（天）
        /// </summary>
        public int TotalDay { get; set; }
        /// <summary>
        /// 当前Block 正确数 （日消费类型客户端，如果职业，游戏有更改的话，需要重置该字段） 
        /// </summary>
        public int CurrentBlockCorrectCount { get; set; }

        /// <summary>
        /// GetUserInfoDataRow sets this to 0 and does not use it again.
        /// </summary>
        public int currentTaskNum { get; set; }

        /// <summary>
        /// 当前Block 完成数 （日消费类型客户端，如果职业，游戏有更改的话，需要重置该字段）
        /// </summary>
        public int CurrentBlockComplateCount { get; set; }

        /// <summary>
        /// 本次训练开始时间
        /// </summary>
        public DateTime GameFunStartTime { get; set; }
        /// <summary>
        /// 本次训练开始时间
        /// </summary>
        public DateTime GameProfessionStartTime { get; set; }
        /// <summary>
        /// 本次训练开始时间
        /// </summary>
        public DateTime GameFunDoubleStartTime { get; set; }
        /// <summary>
        /// 本次训练开始时间
        /// </summary>
        public DateTime GameProfessionDoubleStartTime { get; set; }
        public bool IsNeedFrequencyTest { get; set; }
        public bool IsNeedCSFTest { get; set; }

        /// <summary>
        /// Per-eye backing values for CutoffFrequencyLog2. One serves Defult and Left, and Two
        /// serves any other eye. GetUserInfoDataRow fills both straight from the row, without going
        /// through the CurrentEye routing.
        /// </summary>
        private double cutoffFrequencyLog2One { get; set; }
        private double cutoffFrequencyLog2Two { get; set; }

        /// <summary>
        /// Routes to cutoffFrequencyLog2One or cutoffFrequencyLog2Two by CurrentEye, in the same
        /// way as CurrentDay.
        /// </summary>
        public double CutoffFrequencyLog2
        {
            get
            {
                if (CurrentEye == CurrentEyeType.Defult || CurrentEye == CurrentEyeType.Left)
                {
                    return cutoffFrequencyLog2One;
                }
                else
                {
                    return cutoffFrequencyLog2Two;
                }
            }
            set
            {
                if (CurrentEye == CurrentEyeType.Defult || CurrentEye == CurrentEyeType.Left)
                {
                    cutoffFrequencyLog2One = value;
                }
                else
                {
                    cutoffFrequencyLog2Two = value;
                }
            }
        }

        /// <summary>
        /// Rounds the current eye's cutoff up to a whole number. For example, 2.3 gives 3, 3.0
        /// stays 3 and 7.01 gives 8.
        /// </summary>
        public int GetintCutoffFrequencyLog2
        {
            get
            {
                return (int)Math.Ceiling(CutoffFrequencyLog2);
            }
        }

        /// <summary>
        /// 左眼对比度敏感度
        /// </summary>
        private double log10CS0One;

        /// <summary>
        /// 右眼对比度敏感度
        /// </summary>
        private double log10CS0Two;
        /// <summary>
        /// Same per-eye routing as CurrentDay, over log10CS0One and log10CS0Two.
        /// </summary>
        public double Log10CS0
        {
            get
            {
                if (CurrentEye == CurrentEyeType.Defult || CurrentEye == CurrentEyeType.Left)
                {
                    return log10CS0One;
                }
                else
                {
                    return log10CS0Two;
                }
            }
            set
            {
                if (CurrentEye == CurrentEyeType.Defult || CurrentEye == CurrentEyeType.Left)
                {
                    log10CS0One = value;
                }
                else
                {
                    log10CS0Two = value;
                }
            }
        }
        /// <summary>
        /// 左眼光标敏感距离
        /// </summary>
        private double cursorSensitivityDistenceOne;
        /// <summary>
        /// 右眼光标敏感距离
        /// </summary>
        private double cursorSensitivityDistenceTwo;
        /// <summary>
        /// Same per-eye routing as CurrentDay, over the two cursor-sensitivity fields.
        /// </summary>
        public double CursorSensitivityDistence
        {
            get
            {
                if (CurrentEye == CurrentEyeType.Defult || CurrentEye == CurrentEyeType.Left)
                {
                    return cursorSensitivityDistenceOne;
                }
                else
                {
                    return cursorSensitivityDistenceTwo;
                }
            }
            set
            {
                if (CurrentEye == CurrentEyeType.Defult || CurrentEye == CurrentEyeType.Left)
                {
                    cursorSensitivityDistenceOne = value;
                }
                else
                {
                    cursorSensitivityDistenceTwo = value;
                }
            }
        }

        /// <summary>
        /// 最近3次实施频率对数平均值
        /// </summary>
        public List<int> LatelyThreeTimesCFAVG { get; set; }

        public List<TaskTrainInfo> TaskTrainInfos { get; set; }

        /// <summary>
        /// 玩的训练时间和次数，一个任务
        /// </summary>
        public List<BlockTrainInfo> BlockTrainInfos { get; set; }

        /// <summary>
        /// One entry per task in Tasks, in the same order. TaskOneCount through TaskFourCount and
        /// every progress helper below read this list by position.
        /// </summary>
        public List<SingleTaskInfo> TaskToComplateInfos { get; set; }
        /// <summary>
        /// 当前任务已经完成
        /// </summary>
        public bool CurrentTaskComplate { get; set; }

        /// <summary>
        /// 客户端展现形式
        /// </summary>
        public ClientVision ClientVision { get; set; }

        /// <summary>
        /// 是否持久化
        /// </summary>
        public bool IsPersistent { get; set; }

        /// <summary>
        /// 资源更新标识 图集
        /// </summary>
        public string AssetBundleName { get; set; }
        /// <summary>
        /// 当前的任务是否是第一次完成(废弃数据)
        /// </summary>
        public bool CurrentTaskIsFirst { get; set; }

        /// <summary>
        /// 请求服务器的时间
        /// </summary>
        public string StartTime { get; set; }
        /// <summary>
        /// 登录客户端类型 标志位
        /// </summary>
        public byte LoginedClient { get; set; }
        /// <summary>
        /// 玩的的任务
        /// </summary>
        public byte TaskTypes { get; set; }

        public List<SingleComplateProgress> SingleComplateProgresses { get; set; }

        /// <summary>
        /// 1像素的长度
        /// </summary>
        public double PixelLength { get; set; }


        /// <summary>
        /// 弱视训练模式，双眼，单眼
        /// </summary>
        public AmblyopiaSingleEyeCountType AmblyopiaSingleEyeType { get; set; }

        /// <summary>
        /// 单弱视训练眼睛 左眼右眼
        /// </summary>
        public CurrentEyeType CurrentEye { get; set; }

        /// <summary>
        /// 选择的遮盖类型
        /// </summary>
        public EyeType EyeType { get; set; }

        /// <summary>
        /// 左右眼轮换的周期
        /// </summary>
        public int EyeSwitchingCycle { get; set; }

        /// <summary>
        /// 连续训练天数
        /// </summary>
        public int ContinuityTrain { get; set; }

        /// <summary>
        /// Filled by splitting the comma-separated Tasks column. Each entry becomes a TaskID
        /// through int.Parse, so an empty column yields one empty entry and the parse throws.
        /// </summary>
        public string[] Tasks { get; set; }

        public string[] taskList { get; set; }

        /// <summary>
        /// On the first login of a day this is replaced by a single "ufly" entry; otherwise it
        /// keeps the split column.
        /// </summary>
        public string[] Finishtasks { get; set; }

        /// <summary>
        /// 设置的间隔
        /// </summary>
        public string TimeTnterval { get; set; }

        /// <summary>
        /// 最后按键的时间
        /// </summary>
        public DateTime LastKeyTime { get; set; }

        /// <summary>
        /// 进入本组第一题  前一次的值
        /// </summary>
        public double FrontTaskIndex { get; set; }

        /// <summary>
        /// 功能类
        /// </summary>
        public String FunTime;
        /// <summary>
        /// 变化类
        /// </summary>
        public String FunChangeTime;
        /// <summary>
        /// 专业类
        /// </summary>
        public String ProfessionTime;
        /// <summary>
        /// 变化类
        /// </summary>
        public String ProfessionChangeTime;

        /// <summary>
        /// Copy of the first-login decision that GetUserInfoDataRow made from the stored start
        /// times.
        /// </summary>
        public bool FirstLogin;




        /// <summary>
        /// Answers given so far per task slot (CorrectCount plus ErrorCount), taken from
        /// TaskToComplateInfos in order. Slots beyond the number of tasks stay 0.
        /// </summary>
        public int TaskOneCount;
        public int TaskTwoCount;
        public int TaskThreeCount;
        public int TaskFourCount;

        /// <summary>
        /// Builds the user state from userdr. consumdr supplies only SurplusTimes, and vision
        /// selects the client family whose flag and start time are updated. _feeDeduction is left
        /// as passed unless cleared here. An eyeCycle of 0 falls back to EyeSwitchingCycle. The
        /// steps depend on order: isFirstLogin and the copies in FunTime and ProfessionTime must
        /// come from the stored times before they are overwritten with now.
        /// </summary>
        public static SingleUserInfo GetUserInfoDataRow(DataRow userdr, DataRow consumdr, ClientVision vision, ref bool _feeDeduction,int eyeCycle)
        {
            var surplusTime = Convert.ToInt32(consumdr["SurplusTimes"]);
            var info = new SingleUserInfo();

            // Sentinel defaults for a fresh session. PipelineID below is set to -1 for the same
            // purpose.
            info.FrontTaskIndex = -1;
            info.EyeSwitchingCycle = GlobalDef.EyeSwitchingCycle;

            info.SingleComplateProgresses = new List<SingleComplateProgress>();
            // A null EyeType column falls back to NoCover.
            info.EyeType = (EyeType)Convert.ToInt32(userdr["EyeType"] != DBNull.Value ? userdr["EyeType"] : EyeType.NoCover);
            info.IsPersistent = false;
            info.AssetBundleName = string.Empty;
            info.ContinuityTrain = Convert.ToInt32(userdr["ContinuityTrain"]);
            info.Tasks = Convert.ToString(userdr["Tasks"]).Split(',');
            info.Finishtasks = Convert.ToString(userdr["Finishtasks"]).Split(',');
            info.taskList = Convert.ToString(userdr["taskList"]).Split(',');
            info.UserID = Convert.ToString(userdr["UserID"]);
            info.Account = Convert.ToString(userdr["Account"]);
            info.cutoffFrequencyLog2One = Convert.ToDouble(userdr["CutoffFrequencyLog2"]);
            info.cutoffFrequencyLog2Two = Convert.ToDouble(userdr["OtherCutoffFrequencyLog2"]);
            info.log10CS0One = Convert.ToDouble(userdr["Log10CS0"]);
            info.log10CS0Two = Convert.ToDouble(userdr["OtherLog10CS0"]);
            info.cursorSensitivityDistenceOne = Convert.ToDouble(userdr["CursorSensitivity"]);
            info.cursorSensitivityDistenceTwo = Convert.ToDouble(userdr["OtherCursorSensitivity"]);
            info.LoginedClient = Convert.ToByte(userdr["LoginedClient"]);
            info.TaskTypes = Convert.ToByte(userdr["TaskTypes"]);

            info.PipelineID = -1;
            info.currentTaskNum = 0;
            info.LatelyThreeTimesCFAVG = new List<int> { 70, 90, 80 };
            // The four stored start times are parsed through PublicTools. The later first-login,
            // yesterday and same-day checks compare against these values.
            info.GameFunStartTime = Common.CommonMethod.PublicTools.GetDateTimeByString(Convert.ToString(userdr["GameFunStartTime"]));
            info.GameProfessionStartTime = Common.CommonMethod.PublicTools.GetDateTimeByString(Convert.ToString(userdr["GameProfessionStartTime"]));
            info.GameFunDoubleStartTime = Common.CommonMethod.PublicTools.GetDateTimeByString(Convert.ToString(userdr["GameFunDoubleStartTime"]));
            info.GameProfessionDoubleStartTime = Common.CommonMethod.PublicTools.GetDateTimeByString(Convert.ToString(userdr["GameProfessionDoubleStartTime"]));
            // If none of the four start times falls on today, LoginedClient is cleared. Login
            // flags from earlier days are then dropped before this client's flag is set in the
            // switch below.
            if (!Common.CommonMethod.PublicTools.IsSameDay(info.GameFunStartTime, DateTime.Now) && !Common.CommonMethod.PublicTools.IsSameDay(info.GameFunDoubleStartTime, DateTime.Now) && !Common.CommonMethod.PublicTools.IsSameDay(info.GameProfessionStartTime, DateTime.Now) && !Common.CommonMethod.PublicTools.IsSameDay(info.GameProfessionDoubleStartTime, DateTime.Now)) info.LoginedClient = 0;
            info.StartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // For each client family, CurrentTaskIsFirst is true when the matching stored start
            // time is not today. LoginedClient is then passed through the PublicTools setter for
            // that family. A vision outside these cases changes neither value.
            switch (vision)
            {
                case ClientVision.CommonProfession:
                    info.CurrentTaskIsFirst = !Common.CommonMethod.PublicTools.IsSameDay(info.GameProfessionStartTime, DateTime.Now);
                    info.LoginedClient = Common.CommonMethod.PublicTools.SetStartCommonProfession(info.LoginedClient);
                    break;
                case ClientVision.CustomizedProfession:
                    info.CurrentTaskIsFirst = !Common.CommonMethod.PublicTools.IsSameDay(info.GameProfessionStartTime, DateTime.Now);
                    info.LoginedClient = Common.CommonMethod.PublicTools.SetStartCustomizedProfession(info.LoginedClient);
                    break;
                case ClientVision.CommonFunPC:
                case ClientVision.CommonFunAndroid:
                case ClientVision.CommonFuniOS:
                    info.CurrentTaskIsFirst = !Common.CommonMethod.PublicTools.IsSameDay(info.GameFunStartTime, DateTime.Now);
                    info.LoginedClient = Common.CommonMethod.PublicTools.SetStartCommonFun(info.LoginedClient);
                    break;
                case ClientVision.CustomizedFunPC:
                case ClientVision.CustomizedFunAndroid:
                case ClientVision.CustomizedFuniOS:
                    info.CurrentTaskIsFirst = !Common.CommonMethod.PublicTools.IsSameDay(info.GameFunStartTime, DateTime.Now);
                    info.LoginedClient = Common.CommonMethod.PublicTools.SetStartCustomizedFun(info.LoginedClient);
                    break;
            }

            if (info.IsConsumption && !(surplusTime > 0))
            {
                _feeDeduction = false;
            }

            // Computed from the stored start times before they are replaced with now below. This
            // keeps the "first login" check about earlier sessions, not this one.
            var isFirstLogin = Common.CommonMethod.PublicTools.IsFirstLogin(info.GameFunStartTime, info.GameProfessionStartTime);

            // ContinuityTrain goes up by one only when IsTrainInYesteday holds for the stored
            // single times and IsFirstLogin holds for both the single and the double time pairs.
            if (Common.CommonMethod.PublicTools.IsTrainInYesteday(info.GameFunStartTime, info.GameProfessionStartTime) &&
                Common.CommonMethod.PublicTools.IsFirstLogin(info.GameFunStartTime, info.GameProfessionStartTime) &&
                Common.CommonMethod.PublicTools.IsFirstLogin(info.GameFunDoubleStartTime, info.GameProfessionDoubleStartTime))
                info.ContinuityTrain++;

            // FunTime and ProfessionTime keep the raw column text. The Change variants keep the
            // parsed value's ToString. Both are taken before the start times are overwritten with
            // now.
            info.FunTime = Convert.ToString(userdr["GameFunStartTime"]);
            info.FunChangeTime = info.GameFunStartTime.ToString();
            info.ProfessionTime = Convert.ToString(userdr["GameProfessionStartTime"]);
            info.ProfessionChangeTime = info.GameProfessionStartTime.ToString();
            info.FirstLogin = isFirstLogin;
            info.CurrentEye = (CurrentEyeType)Convert.ToInt32(userdr["CurrentEye"]);
            // A null AmblyopiaSingleEyeType column is treated as 0. In mode One the eye is forced
            // to Defult, so the per-eye properties use the "One" slots.
            info.AmblyopiaSingleEyeType = (AmblyopiaSingleEyeCountType)Convert.ToInt32(userdr["AmblyopiaSingleEyeType"] == DBNull.Value ? 0 : userdr["AmblyopiaSingleEyeType"]);

            if (info.AmblyopiaSingleEyeType == AmblyopiaSingleEyeCountType.One)
            {
                info.CurrentEye = CurrentEyeType.Defult;
            }

            // Stamps the start time for the client family now connecting. The fun families and the
            // profession families each touch only their own field.
            if (vision == ClientVision.CommonFunPC || vision == ClientVision.CommonFunAndroid || vision == ClientVision.CommonFuniOS || vision == ClientVision.CustomizedFunAndroid || vision == ClientVision.CustomizedFuniOS || vision == ClientVision.CustomizedFunPC)
            {
                info.GameFunStartTime = DateTime.Now;
            }
            if (vision == ClientVision.CommonProfession || vision == ClientVision.CustomizedProfession)
            {
                info.GameProfessionStartTime = DateTime.Now;
            }
            // First login of the day: counters restart at zero with totals from the row, and
            // TotalDay advances by one. Otherwise the stored counters and image name are restored
            // as they are.
            if (isFirstLogin)
            {
                info.Finishtasks = new string[1] { "ufly" };
                info.CurrentImageName = string.Empty;
                info.TotalDay = Convert.ToInt32(userdr["TotalDay"]) + 1;
                // In two-eye mode Defult becomes Left. The eye then flips when TotalDay modulo the
                // cycle equals 1. For example, with a cycle of 7, TotalDay 8 gives 8 % 7 = 1 and
                // flips the eye, while TotalDay 9 does not. The flip adds one to the eye's integer
                // value modulo 2, so the result is always 0 or 1.
                if (info.AmblyopiaSingleEyeType == AmblyopiaSingleEyeCountType.Two)
                {
                    if (info.CurrentEye == CurrentEyeType.Defult)
                    {
                        info.CurrentEye = CurrentEyeType.Left;
                    }
                    if (info.TotalDay % (eyeCycle == 0 ? info.EyeSwitchingCycle : eyeCycle )== 1)
                    {
                        info.CurrentEye = (CurrentEyeType)(((int)info.CurrentEye + 1) % 2);
                    }
                }

                info.CurrentBlockComplateCount = 0;
                // Adds one entry per task ID, up to four. Entry N takes its TotalCount from the
                // Nth TotalCount column, so the Tasks order must match the column order. Task IDs
                // past the fourth are ignored.
                if (info.Tasks.Length > 0)
                {
                    info.TaskToComplateInfos.Add(new SingleTaskInfo { TaskID = int.Parse(info.Tasks[0]), TotalCount = Convert.ToInt32(userdr["TotalCountOne"]), CorrectCount = 0, ErrorCount = 0 });
                }
                if (info.Tasks.Length > 1)
                {
                    info.TaskToComplateInfos.Add(new SingleTaskInfo { TaskID = int.Parse(info.Tasks[1]), TotalCount = Convert.ToInt32(userdr["TotalCountTwo"]), CorrectCount = 0, ErrorCount = 0 });
                }
                if (info.Tasks.Length > 2)
                {
                    info.TaskToComplateInfos.Add(new SingleTaskInfo { TaskID = int.Parse(info.Tasks[2]), TotalCount = Convert.ToInt32(userdr["TotalCountThree"]), CorrectCount = 0, ErrorCount = 0 });
                }
                if (info.Tasks.Length > 3)
                {
                    info.TaskToComplateInfos.Add(new SingleTaskInfo { TaskID = int.Parse(info.Tasks[3]), TotalCount = Convert.ToInt32(userdr["TotalCountFour"]), CorrectCount = 0, ErrorCount = 0 });
                }
            }
            else
            {
                info.CurrentImageName = Convert.ToString(userdr["CurrentImageName"]);
                info.TotalDay = Convert.ToInt32(userdr["TotalDay"]);
                info.CurrentBlockComplateCount = 0;
                if (info.Tasks.Length > 0)
                {
                    info.TaskToComplateInfos.Add(new SingleTaskInfo { TaskID = Convert.ToInt32(info.Tasks[0]), CorrectCount = Convert.ToInt32(userdr["CorrectCountOne"]), ErrorCount = Convert.ToInt32(userdr["ErrorCountOne"]), TotalCount = Convert.ToInt32(userdr["TotalCountOne"]) });
                }
                if (info.Tasks.Length > 1)
                {
                    info.TaskToComplateInfos.Add(new SingleTaskInfo { TaskID = Convert.ToInt32(info.Tasks[1]), CorrectCount = Convert.ToInt32(userdr["CorrectCountTwo"]), ErrorCount = Convert.ToInt32(userdr["ErrorCountTwo"]), TotalCount = Convert.ToInt32(userdr["TotalCountTwo"]) });
                }
                if (info.Tasks.Length > 2)
                {
                    info.TaskToComplateInfos.Add(new SingleTaskInfo { TaskID = Convert.ToInt32(info.Tasks[2]), CorrectCount = Convert.ToInt32(userdr["CorrectCountThree"]), ErrorCount = Convert.ToInt32(userdr["ErrorCountThree"]), TotalCount = Convert.ToInt32(userdr["TotalCountThree"]) });
                }
                if (info.Tasks.Length > 3)
                {
                    info.TaskToComplateInfos.Add(new SingleTaskInfo { TaskID = Convert.ToInt32(info.Tasks[3]), CorrectCount = Convert.ToInt32(userdr["CorrectCountFour"]), ErrorCount = Convert.ToInt32(userdr["ErrorCountFour"]), TotalCount = Convert.ToInt32(userdr["TotalCountFour"]) });
                }
                // True when every restored task has reached its TotalCount, and also true when no
                // tasks were added.
                info.CurrentTaskComplate = GetCurrentTaskComplate(info.TaskToComplateInfos);
            }
            

            if (info.TaskToComplateInfos.Count > 0)
            {
                info.TaskOneCount = info.TaskToComplateInfos[0].ErrorCount + info.TaskToComplateInfos[0].CorrectCount;
            }
            if (info.TaskToComplateInfos.Count > 1)
            {
                info.TaskTwoCount = info.TaskToComplateInfos[1].ErrorCount + info.TaskToComplateInfos[1].CorrectCount;
            }
            if (info.TaskToComplateInfos.Count > 2)
            {
                info.TaskThreeCount = info.TaskToComplateInfos[2].ErrorCount + info.TaskToComplateInfos[2].CorrectCount;
            }
            if (info.TaskToComplateInfos.Count > 3)
            {
                info.TaskFourCount = info.TaskToComplateInfos[3].ErrorCount + info.TaskToComplateInfos[3].CorrectCount;
            }
            // CurrentEye is settled now, so the clamp acts on the current eye's cutoff. Out-of-range
            // values are replaced by 3.
            if (info.CutoffFrequencyLog2 < 1 || info.CutoffFrequencyLog2 > 8) info.CutoffFrequencyLog2 = 3;
            // Writes the day into OneEyeDay for mode One, Left or Defult, and into OtheEyeDay
            // otherwise. This matches the slot the CurrentDay property reads for the settled eye.
            if (info.AmblyopiaSingleEyeType == AmblyopiaSingleEyeCountType.One || info.CurrentEye == CurrentEyeType.Left || info.CurrentEye == CurrentEyeType.Defult)
            {
                info.OneEyeDay = GetCurrentEyeDay(isFirstLogin, userdr, info.CurrentEye);
            }
            else
            {
                info.OtheEyeDay = GetCurrentEyeDay(isFirstLogin, userdr, info.CurrentEye);
            }
            return info;
        }


        /// <summary>
        /// Returns the day for the given eye within a 14-day cycle, in the range 1 to 14. On the
        /// first login of a day the stored day advances by one when IsComeplateYesterday holds. A
        /// brand-new user (eye day 0 and TotalDay 0) starts at 1. For example, a stored 13 with
        /// yesterday completed gives 14, 14 % 14 = 0, and the result is 14. A stored 14 with
        /// yesterday completed gives 15 % 14 = 1.
        /// </summary>
        public static int GetCurrentEyeDay(bool isFirstLogin, DataRow dr, CurrentEyeType currentEyeType)
        {
            if (currentEyeType == CurrentEyeType.Left || currentEyeType == CurrentEyeType.Defult)
            {
                int day1;
                if (isFirstLogin)
                {
                    var leftDay = IsComeplateYesterday(dr) ? Convert.ToInt32(dr["OneEyeDay"]) + 1 : Convert.ToInt32(dr["OneEyeDay"]);
                    if (leftDay == 0)
                    {
                        if (Convert.ToInt32(dr["OneEyeDay"]) == 0 && Convert.ToInt32(dr["TotalDay"]) == 0)
                        {
                            leftDay = 1;
                        }
                    }
                    day1 = GetEffectiveDay(leftDay);
                }
                else
                {
                    day1 = GetEffectiveDay(Convert.ToInt32(dr["OneEyeDay"]));
                }
                if (day1 == 0) day1 = 14;
                return day1;
            }
            else
            {
                int day2;
                if (isFirstLogin)
                {
                    // Same steps as the left branch, reading the OtherEyeDay column.
                    var otherday = IsComeplateYesterday(dr) ? Convert.ToInt32(dr["OtherEyeDay"]) + 1 : Convert.ToInt32(dr["OtherEyeDay"]);
                    if (otherday == 0)
                    {
                        if (Convert.ToInt32(dr["OtherEyeDay"]) == 0 && Convert.ToInt32(dr["TotalDay"]) == 0)
                        {
                            otherday = 1;
                        }
                    }
                    day2 = GetEffectiveDay(otherday);
                }
                else
                {
                    day2 = GetEffectiveDay(Convert.ToInt32(dr["OtherEyeDay"]));
                }
                if (day2 == 0) day2 = 14;
                return day2;
            }
        }

        /// <summary>
        /// Wraps a day count into a 14-day cycle. Multiples of 14 give 0, which GetCurrentEyeDay
        /// turns into 14.
        /// </summary>
        public static int GetEffectiveDay(int day)
        {
            return day % 14;
        }


        /// <summary>
        /// Returns false at the first task whose answers (correct plus error) are still below
        /// TotalCount. An empty list returns true.
        /// </summary>
        public static bool GetCurrentTaskComplate(List<SingleTaskInfo> datas)
        {
            foreach (var item in datas)
            {
                if ((item.CorrectCount + item.ErrorCount) < item.TotalCount)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Picks three different values from 1 to 4 in random order. Each pick is removed from the
        /// pool, so the pool shrinks from 4 to 3 to 2 and no value repeats. Exactly one of the four
        /// is always left out.
        /// </summary>
        public static int[] GetRandomTask()
        {
            List<int> pool = new List<int> { 1, 2, 3, 4 };
            int[] result = new int[3];
            var random = PublicTools.GetRandom();
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = pool[random.Next(0, pool.Count)];
                pool.Remove(result[i]);

            }
            return result;
        }

        /// <summary>
        /// A task counts as complete once its answers reach TotalCount. A TotalCount of 0 or less
        /// is complete from the start.
        /// </summary>
        public static bool isOrNotComleletCurrentTask(SingleTaskInfo singleTaskInfo)
        {
            return (singleTaskInfo.CorrectCount + singleTaskInfo.ErrorCount) >= singleTaskInfo.TotalCount;
        }

        public static bool IsOrNotStartedThisTask(SingleTaskInfo singleTaskInfo)
        {
            return (singleTaskInfo.CorrectCount + singleTaskInfo.ErrorCount) == 0;
        }

        /// <summary>
        /// Returns 1 plus the number of finished tasks, wherever they sit in the list. For example,
        /// with three tasks of which two are done, it returns 3. It returns -1 when singleTaskNum
        /// is positive and at least that many tasks are finished.
        /// </summary>
        public static int GetCurrentTask(SingleUserInfo userInfo)
        {
            int result = 1;
            int finishedCount = 0;
            foreach (var item in userInfo.TaskToComplateInfos)
            {
                if (!(item.TotalCount > (item.CorrectCount + item.ErrorCount)))
                {
                    result++;
                    finishedCount++;
                }
            }
            if (finishedCount >= userInfo.singleTaskNum && userInfo.singleTaskNum > 0)
                return -1;
            return result;
        }

        /// <summary>
        /// Correct answers divided by all answers, across all tasks. For example, 6 correct and 2
        /// errors, plus 2 correct and 0 errors, gives 8 / 10 = 0.8. It returns 0 when nothing has
        /// been answered.
        /// </summary>
        public static double GetCorrectRate(SingleUserInfo userInfo)
        {
            double total = 0;
            double count = 0;
            foreach (var item in userInfo.TaskToComplateInfos)
            {
                total += item.CorrectCount + item.ErrorCount;
                count += item.CorrectCount;
            }
            if (total == 0)
                return 0;
            return count / total;
        }

        /// <summary>
        /// Divides the caller's ComplateCount by the sum of TotalCount across tasks and caps the
        /// result at 1. For example, 45 of 60 gives 0.75, and 70 of 60 gives 1. It returns 0 when
        /// the totals sum to 0.
        /// </summary>
        public static double GetCompleteProgress(SingleUserInfo userInfo, int ComplateCount)
        {
            double complateCount = 0;
            double totalCount = 0;
            foreach (var item in userInfo.TaskToComplateInfos)
            {
                complateCount += item.CorrectCount;
                complateCount += item.ErrorCount;
                totalCount += item.TotalCount;
            }
            var progress = totalCount == 0 ? 0 : ComplateCount / totalCount;

            return progress > 1 ? 1 : progress;
        }

        public static double CurrentTaskCompleteProgress()
        {
            return 0;
        }

        /// <summary>
        /// 是否昨天完成训练量
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private static bool IsComeplateYesterday(System.Data.DataRow dr)
        {
            // Packs the first three task slots as correct, error and total for each task, in the
            // order IsAsComeplate indexes them. The fourth slot is not read.
            List<int> data = new List<int>
            {
                Convert.ToInt32(dr["CorrectCountOne"]),
                Convert.ToInt32(dr["ErrorCountOne"]),
                Convert.ToInt32(dr["TotalCountOne"]),
                Convert.ToInt32(dr["CorrectCountTwo"]),
                Convert.ToInt32(dr["ErrorCountTwo"]),
                Convert.ToInt32(dr["TotalCountTwo"]),
                Convert.ToInt32(dr["CorrectCountThree"]),
                Convert.ToInt32(dr["ErrorCountThree"]),
                Convert.ToInt32(dr["TotalCountThree"])
            };
            return IsAsComeplate(data);
        }

        /// <summary>
        /// Needs at least nine values. Returns true when the answers in all three slots reach a
        /// third of the summed totals, using integer division. For example, totals 30, 30 and 30
        /// give 90 / 3 = 30, so 30 or more answers pass. Totals 10, 10 and 11 give 31 / 3 = 10.
        /// </summary>
        public static bool IsAsComeplate(List<int> data)
        {
            if (data.Count < 9)
                return false;
            else
            {
                if (!(data[0] + data[1] + data[3] + data[4] + data[6] + data[7] < (data[2] + data[5] + data[8]) / 3))
                {
                    return true;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Per-task running totals loaded by Name. Equality and hashing use Name only, so two entries
    /// with the same Name count as one in sets and dictionaries. A null Name makes both Equals and
    /// GetHashCode throw.
    /// </summary>
    public class TaskTrainInfo
    {
        /// <summary>
        /// 任务名字
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 任务次数
        /// </summary>
        public int Scoreid { get; set; }
        /// <summary>
        /// 正确数的累加
        /// </summary>
        public int CorrectCount { get; set; }
        /// <summary>
        /// 错误数的累加
        /// </summary>
        public int ErrorCount { get; set; }
        /// <summary>
        /// 正确率
        /// </summary>
        public double CorrectRate
        {
            // Returns 0 before any answer. For example, 3 correct and 1 error give 0.75.
            get
            {
                if (ErrorCount + CorrectCount <= 0)
                    return 0;
                return (double)CorrectCount / (ErrorCount + CorrectCount);
            }
        }

        #region 类型转换区
        public static TaskTrainInfo GetScoreTrainInfoByDataRow(DataRow dr)
        {
            TaskTrainInfo info = new TaskTrainInfo();

            info.Name = Convert.ToString(dr["Name"]);
            info.Scoreid = Convert.ToInt32(dr["Scoreid"]);
            info.CorrectCount = Convert.ToInt32(dr["CorrectCount"]);
            info.ErrorCount = Convert.ToInt32(dr["ErrorCount"]);
            return info;
        }
        #endregion

        public override bool Equals(object obj)
        {
            var other = obj as TaskTrainInfo;
            return other != null && this.Name.Equals(other.Name);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }

    /// <summary>
    /// Per-task counters used by every SingleUserInfo helper. A task is finished once CorrectCount
    /// plus ErrorCount reaches TotalCount.
    /// </summary>
    public class SingleTaskInfo
    {
        /// <summary>
        /// 是否是最后增加的任务
        /// </summary>
        public bool isAddtionalTask { get; set; }
        /// <summary>
        /// 任务ID
        /// </summary>
        public int TaskID { get; set; }
        /// <summary>
        /// 正确数
        /// </summary>
        public int CorrectCount { get; set; }
        /// <summary>
        /// 错误数
        /// </summary>
        public int ErrorCount { get; set; }
        /// <summary>
        /// 总量
        /// </summary>
        public int TotalCount { get; set; }
    }
}
