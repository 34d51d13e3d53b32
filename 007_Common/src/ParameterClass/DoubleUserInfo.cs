/*
 * Extends UserInfoBase with one user's task-session state: four task buttons, per-side difficulty
 * IDs and correct/error counters for the FeelBF and stereopsis variants, and several last-start
 * timestamps. GetUserInfoDataRow builds an instance from a user row and a consumption row. It
 * derives today's login and first-training flags from stored times and lays out the buttons by
 * slot index. SetDoubleUserTrainInfo expects such an instance, since it reads DoubleTaskInfo and
 * DoubleType, and overlays today's completion counts and difficulty state from a training row.
 * GetCompleteProgress then turns a progress count into a ratio against the current button's
 * TotalCount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Common.CommonMethod;
using Commmon.Enum;
using Pritenor.Serialization;

namespace Common.ParameterClass
{
    /// <summary>
    /// 继承自UserInfoBase
    /// </summary>
    [PacketContract]
    [NonH5Serializer]
    public class DoubleUserInfo : UserInfoBase
    {
        /// <summary>
        /// Only the two consumption lists are created here. DoubleTaskInfo and
        /// DoubleComplateProgresses stay null until GetUserInfoDataRow assigns them, so
        /// SetDoubleUserTrainInfo and GetCompleteProgress throw NullReferenceException on an
        /// instance built with just this constructor.
        /// </summary>
        public DoubleUserInfo()
        {
            userConsumptionInfos = new List<ConsumptionInfos>();
            userNeedCoConsumptionInfos = new List<ConsumptionInfos>();
        }

        //是否是持续性补单
        public bool IsPersistent { get; set; }

        //是否是红绿左右
        public bool IsRedLeft;

        //竞技性补单过程中，是否是第一次从界面进入训练
        public bool IsFirstTodayTrain { get; set; }

        /// <summary>
        /// 视训类别
        /// </summary>
        public DoubleType DoubleType { get; set; }

        /// <summary>
        /// 视训类型
        /// </summary>
        public ClientVision ClientVision { get; set; }

        /// <summary>
        /// 上次趣味性登录视标开始时间
        /// </summary>
        public DateTime GameFunStartTime { get; set; }

        /// <summary>
        /// 上次竞技性登录视标开始时间
        /// </summary>
        public DateTime GameProfessionStartTime { get; set; }

        /// <summary>
        /// 趣味性一次双眼视标开始训练时间
        /// </summary>
        public DateTime GameFunDoubleStartTime { get; set; }

        /// <summary>
        /// 竞技性一次双眼视标开始训练时间
        /// </summary>
        public DateTime GameProfessionDoubleStartTime { get; set; }

        /// <summary>
        /// 任务按钮信息，共4个按钮，前三个按数据库设置派发任务，第四个为继续训练的按钮
        /// </summary>
        public List<UserDoubleTaskInfo> DoubleTaskInfo { get; set; }


        //红左选择的难度ID
        public int FeelBFRedLeftDifficultyID { get; set; }

        //红右选择的难度ID
        public int FeelBFRedRightDifficultyID { get; set; }

        //绿左选择的难度ID
        public int StereopsisRedLeftDifficultyID { get; set; }

        //绿右选择的难度ID
        public int StereopsisRedRightDifficultyID { get; set; }

        //红左正确次数
        public int FeelBFRedLeftCorrectCount { get; set; }

        //红左错误次数
        public int FeelBFRedLeftErrorCount { get; set; }

        //红右正确次数
        public int FeelBFRedRightCorrectCount { get; set; }

        //红右错误次数
        public int FeelBFRedRightErrorCount { get; set; }

        //绿左正确次数
        public int StereopsisRedLeftCorrectCount { get; set; }

        //绿左错误次数
        public int StereopsisRedLeftErrorCount { get; set; }

        //绿右正确次数
        public int StereopsisRedRightCorrectCount { get; set; }

        //绿右错误次数
        public int StereopsisRedRightErrorCount { get; set; }



        /// <summary>
        /// 游趣视（左）和游趣视（右）上次开始训练的时间
        /// </summary>
        public DateTime FeelBFStartTime { get; set; }

        /// <summary>
        /// 立体视（左）和立体视（右）上次开始训练的时间
        /// </summary>
        public DateTime StereopsisStartTime { get; set; }

        /// <summary>
        /// 当前派发的任务是否为第一次派发状态
        /// </summary>
        public bool CurrentTaskIsFirst { get; set; }


        /// <summary>
        /// 训练开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 是否是首次登录客户端(志愿者端或定制端等等)
        /// </summary>
        public byte LoginedClient { get; set; }


        /// <summary>
        /// 完成视训的进度，完成度最大为1
        /// </summary>
        public List<DoubleComplateProgress> DoubleComplateProgresses { get; set; }

        /// <summary>
        /// Loaded from the ContinuityTrain column and raised by one in GetUserInfoDataRow when
        /// IsTrainInYesteday holds for the two game start times and todayFirstTrain is set; e.g. a
        /// stored 3 becomes 4.
        /// </summary>
        public int ContinuityTrain
        {
            get;
            set;
        }



        /// <summary>
        /// 根据数据库的数据表datarow获取DoubleUserInfo实例 （用户数据+双眼单训练数据）
        /// </summary>
        /// <param name="userdr"></param>
        /// <param name="consumdr"></param>
        /// <param name="_doubleType"></param>
        /// <param name="vision"></param>
        /// <param name="_taskButtonID"></param>
        /// <param name="BSPCount"></param>
        /// <param name="BFCount"></param>
        /// <param name="StereopsisCount"></param>
        /// <param name="_feeDeduction"></param>
        /// <returns></returns>
        public static DoubleUserInfo GetUserInfoDataRow(DataRow userdr, DataRow consumdr, DoubleType _doubleType, ClientVision vision, TaskButtonID _taskButtonID,int BSPCount,int BFCount,int StereopsisCount,ref bool _feeDeduction)
        {
            // Read up front but used only by the fee check further down; a DBNull or non-numeric
            // value throws before the instance is built.
            int SurplusTimes = Convert.ToInt32(consumdr["SurplusTimes"]);
            DoubleUserInfo dui = new DoubleUserInfo();
            dui.DoubleComplateProgresses = new List<DoubleComplateProgress>();
            dui.ContinuityTrain = Convert.ToInt32(userdr["ContinuityTrain"]);
            dui.UserID = Convert.ToString(userdr["UserID"]);
            dui.Account = Convert.ToString(userdr["Account"]);
            // The session start is kept as text in local time with a 24-hour clock, not as a
            // DateTime.
            dui.StartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            dui.IsPersistent = false;
            // Taken from the row first so that the day check just below can reset it.
            dui.LoginedClient = Convert.ToByte(userdr["LoginedClient"]);
            // These four parsed times feed every same-day and first-login check that follows.
            dui.GameFunStartTime = PublicTools.GetDateTimeByString(Convert.ToString(userdr["GameFunStartTime"]));
            dui.GameProfessionStartTime = PublicTools.GetDateTimeByString(Convert.ToString(userdr["GameProfessionStartTime"]));
            dui.GameFunDoubleStartTime = PublicTools.GetDateTimeByString(Convert.ToString(userdr["GameFunDoubleStartTime"]));
            dui.GameProfessionDoubleStartTime = PublicTools.GetDateTimeByString(Convert.ToString(userdr["GameProfessionDoubleStartTime"]));
            // When none of the four stored start times falls on today, LoginedClient drops to 0,
            // so client markers from an earlier day do not carry into today; the vision switch
            // below then passes the value through the PublicTools setter for the current client.
            if (!PublicTools.IsSameDay(dui.GameFunStartTime, DateTime.Now) && !PublicTools.IsSameDay(dui.GameFunDoubleStartTime, DateTime.Now)
                && !PublicTools.IsSameDay(dui.GameProfessionStartTime, DateTime.Now) && !PublicTools.IsSameDay(dui.GameProfessionDoubleStartTime, DateTime.Now))
                dui.LoginedClient = 0;
            // todayFirstTrain is true only when IsFirstLogin holds for both pairs: the two game
            // login times and the two double start times.
            if (PublicTools.IsFirstLogin(dui.GameFunStartTime, dui.GameProfessionStartTime) &&
               PublicTools.IsFirstLogin(dui.GameFunDoubleStartTime, dui.GameProfessionDoubleStartTime))
            {
                dui.todayFirstTrain = true;
            }
            else
            {
                dui.todayFirstTrain = false;
            }

            // todayFirstTrain must already be computed here because it gates the streak increment.
            if (PublicTools.IsTrainInYesteday(dui.GameFunStartTime, dui.GameProfessionStartTime) && dui.todayFirstTrain)
            {
                dui.ContinuityTrain++;
            }
            // Profession clients judge CurrentTaskIsFirst by GameProfessionDoubleStartTime and fun
            // clients by GameFunDoubleStartTime; true means that time is not today. A ClientVision
            // outside these eight cases leaves CurrentTaskIsFirst false and LoginedClient as it
            // was.
            switch (vision)
            {
                case ClientVision.CommonProfession:
                    dui.CurrentTaskIsFirst = !PublicTools.IsSameDay(dui.GameProfessionDoubleStartTime, DateTime.Now);
                    dui.LoginedClient = PublicTools.SetStartCommonProfession(dui.LoginedClient);
                    break;
                case ClientVision.CustomizedProfession:
                    dui.CurrentTaskIsFirst = !PublicTools.IsSameDay(dui.GameProfessionDoubleStartTime, DateTime.Now);
                    dui.LoginedClient = PublicTools.SetStartCustomizedProfession(dui.LoginedClient);
                    break;
                // The PC, Android and iOS common fun clients share one setter, as do the three
                // customized fun clients below.
                case ClientVision.CommonFunPC:
                    dui.CurrentTaskIsFirst = !PublicTools.IsSameDay(dui.GameFunDoubleStartTime, DateTime.Now);
                    dui.LoginedClient = PublicTools.SetStartCommonFun(dui.LoginedClient);
                    break;
                case ClientVision.CommonFunAndroid:
                    dui.CurrentTaskIsFirst = !PublicTools.IsSameDay(dui.GameFunDoubleStartTime, DateTime.Now);
                    dui.LoginedClient = PublicTools.SetStartCommonFun(dui.LoginedClient);
                    break;
                case ClientVision.CommonFuniOS:
                    dui.CurrentTaskIsFirst = !PublicTools.IsSameDay(dui.GameFunDoubleStartTime, DateTime.Now);
                    dui.LoginedClient = PublicTools.SetStartCommonFun(dui.LoginedClient);
                    break;
                case ClientVision.CustomizedFunPC:
                    dui.CurrentTaskIsFirst = !PublicTools.IsSameDay(dui.GameFunDoubleStartTime, DateTime.Now);
                    dui.LoginedClient = PublicTools.SetStartCustomizedFun(dui.LoginedClient);
                    break;
                case ClientVision.CustomizedFunAndroid:
                    dui.CurrentTaskIsFirst = !PublicTools.IsSameDay(dui.GameFunDoubleStartTime, DateTime.Now);
                    dui.LoginedClient = PublicTools.SetStartCustomizedFun(dui.LoginedClient);
                    break;
                case ClientVision.CustomizedFuniOS:
                    dui.CurrentTaskIsFirst = !PublicTools.IsSameDay(dui.GameFunDoubleStartTime, DateTime.Now);
                    dui.LoginedClient = PublicTools.SetStartCustomizedFun(dui.LoginedClient);

                    break;
            }
            //只有在消耗次数大于0的情况下才扣除，否者不做赠与次数的扣除
            if (dui.IsConsumption && SurplusTimes <= 0)
            {
                _feeDeduction = false;
            }
            // SetDoubleUserTrainInfo later reads DoubleType to decide whether the FeelBF or STP
            // new-day reset applies.
            dui.DoubleType = _doubleType;
            dui.TaskButtonID = _taskButtonID;
            // All four slots exist before any switch runs, so the index assignments below stay in
            // range; slot 3 is the continue button and slots 0 to 2 hold the stored buttons.
            dui.DoubleTaskInfo = new List<UserDoubleTaskInfo>
            {
                new UserDoubleTaskInfo {TaskButtonID = TaskButtonID.Defult},
                new UserDoubleTaskInfo {TaskButtonID = TaskButtonID.Defult},
                new UserDoubleTaskInfo {TaskButtonID = TaskButtonID.Defult},
                new UserDoubleTaskInfo {TaskButtonID = TaskButtonID.Defult},
            };

            #region 设置双眼单任务的按钮信息
            // BF, SportBF and FeelBF all give the continue button ButtonType BF and the BFCount
            // target. Any other DoubleType leaves slot 3 as Defult with no ButtonType and
            // TotalCount 0, and TaskName is never set for slot 3.
            switch (_doubleType)
            {
                case DoubleType.BSP:
                    dui.DoubleTaskInfo[3].TaskButtonID = TaskButtonID.Continue;
                    dui.DoubleTaskInfo[3].ButtonType = GlobalDef.BSP;
                    dui.DoubleTaskInfo[3].ComplateCount = 0;
                    dui.DoubleTaskInfo[3].specialComplateCount = 0;
                    dui.DoubleTaskInfo[3].TotalCount = BSPCount;
                    break;
                case DoubleType.BF:
                case DoubleType.SportBF:
                case DoubleType.FeelBF:
                    dui.DoubleTaskInfo[3].TaskButtonID = TaskButtonID.Continue;
                    dui.DoubleTaskInfo[3].ButtonType = GlobalDef.BF;
                    dui.DoubleTaskInfo[3].ComplateCount = 0;
                    dui.DoubleTaskInfo[3].specialComplateCount = 0;
                    dui.DoubleTaskInfo[3].TotalCount = BFCount;
                    break;
                case DoubleType.STP:
                    dui.DoubleTaskInfo[3].TaskButtonID = TaskButtonID.Continue;
                    dui.DoubleTaskInfo[3].ButtonType = GlobalDef.Stereopsis;
                    dui.DoubleTaskInfo[3].ComplateCount = 0;
                    dui.DoubleTaskInfo[3].specialComplateCount = 0;
                    dui.DoubleTaskInfo[3].TotalCount = StereopsisCount;

                    break;
            }


            // The column text picks the first button: "BSP", "BF" or "STP" give TaskButtonID One
            // with the matching count and display name. Any other text leaves it as Defult with
            // TotalCount 0 and keeps the raw text as its ButtonType.
            switch (Convert.ToString(userdr["u_task_button_one"]))
            {
                case "BSP":
                    dui.DoubleTaskInfo[0].TaskButtonID = TaskButtonID.One;
                    dui.DoubleTaskInfo[0].ButtonType = GlobalDef.BSP;
                    dui.DoubleTaskInfo[0].ComplateCount = 0;
                    dui.DoubleTaskInfo[0].specialComplateCount = 0;
                    dui.DoubleTaskInfo[0].TotalCount = BSPCount;
                    dui.DoubleTaskInfo[0].TaskName = GlobalDef.BSPName;
                    break;
                case "BF":
                    dui.DoubleTaskInfo[0].TaskButtonID = TaskButtonID.One;
                    dui.DoubleTaskInfo[0].ButtonType = GlobalDef.BF;
                    dui.DoubleTaskInfo[0].ComplateCount = 0;
                    dui.DoubleTaskInfo[0].specialComplateCount = 0;
                    dui.DoubleTaskInfo[0].TotalCount = BFCount;
                    dui.DoubleTaskInfo[0].TaskName = GlobalDef.BFName;
                    break;
                case "STP":
                    dui.DoubleTaskInfo[0].TaskButtonID = TaskButtonID.One;
                    dui.DoubleTaskInfo[0].ButtonType = GlobalDef.Stereopsis;
                    dui.DoubleTaskInfo[0].ComplateCount = 0;
                    dui.DoubleTaskInfo[0].specialComplateCount = 0;
                    dui.DoubleTaskInfo[0].TotalCount = StereopsisCount;
                    dui.DoubleTaskInfo[0].TaskName = GlobalDef.StereopsisName;
                    break;
                default:
                    dui.DoubleTaskInfo[0].TaskButtonID = TaskButtonID.Defult;
                    dui.DoubleTaskInfo[0].ButtonType = Convert.ToString(userdr["u_task_button_one"]);
                    dui.DoubleTaskInfo[0].ComplateCount = 0;
                    dui.DoubleTaskInfo[0].specialComplateCount = 0;
                    dui.DoubleTaskInfo[0].TotalCount = 0;
                    break;
            }

            // Same mapping as the first button, written to slot 1 with TaskButtonID Two.
            switch (Convert.ToString(userdr["u_task_button_two"]))
            {
                case "BSP":
                    dui.DoubleTaskInfo[1].TaskButtonID = TaskButtonID.Two;
                    dui.DoubleTaskInfo[1].ButtonType = GlobalDef.BSP;
                    dui.DoubleTaskInfo[1].ComplateCount = 0;
                    dui.DoubleTaskInfo[1].specialComplateCount = 0;
                    dui.DoubleTaskInfo[1].TotalCount = BSPCount;
                    dui.DoubleTaskInfo[1].TaskName = GlobalDef.BSPName;
                    break;
                case "BF":
                    dui.DoubleTaskInfo[1].TaskButtonID = TaskButtonID.Two;
                    dui.DoubleTaskInfo[1].ButtonType = GlobalDef.BF;
                    dui.DoubleTaskInfo[1].ComplateCount = 0;
                    dui.DoubleTaskInfo[1].specialComplateCount = 0;
                    dui.DoubleTaskInfo[1].TotalCount = BFCount;
                    dui.DoubleTaskInfo[1].TaskName = GlobalDef.BFName;
                    break;
                case "STP":
                    dui.DoubleTaskInfo[1].TaskButtonID = TaskButtonID.Two;
                    dui.DoubleTaskInfo[1].ButtonType = GlobalDef.Stereopsis;
                    dui.DoubleTaskInfo[1].ComplateCount = 0;
                    dui.DoubleTaskInfo[1].specialComplateCount = 0;
                    dui.DoubleTaskInfo[1].TotalCount = StereopsisCount;
                    dui.DoubleTaskInfo[1].TaskName = GlobalDef.StereopsisName;
                    break;
                default:
                    dui.DoubleTaskInfo[1].TaskButtonID = TaskButtonID.Defult;
                    dui.DoubleTaskInfo[1].ButtonType = Convert.ToString(userdr["u_task_button_two"]);
                    dui.DoubleTaskInfo[1].ComplateCount = 0;
                    dui.DoubleTaskInfo[1].specialComplateCount = 0;
                    dui.DoubleTaskInfo[1].TotalCount = 0;
                    break;
            }

            // Same mapping again, written to slot 2 with TaskButtonID Three.
            switch (Convert.ToString(userdr["u_task_button_three"]))
            {
                case "BSP":
                    dui.DoubleTaskInfo[2].TaskButtonID = TaskButtonID.Three;
                    dui.DoubleTaskInfo[2].ButtonType = GlobalDef.BSP;
                    dui.DoubleTaskInfo[2].ComplateCount = 0;
                    dui.DoubleTaskInfo[2].specialComplateCount = 0;
                    dui.DoubleTaskInfo[2].TotalCount = BSPCount;
                    dui.DoubleTaskInfo[2].TaskName = GlobalDef.BSPName;
                    break;
                case "BF":
                    dui.DoubleTaskInfo[2].TaskButtonID = TaskButtonID.Three;
                    dui.DoubleTaskInfo[2].ButtonType = GlobalDef.BF;
                    dui.DoubleTaskInfo[2].ComplateCount = 0;
                    dui.DoubleTaskInfo[2].specialComplateCount = 0;
                    dui.DoubleTaskInfo[2].TotalCount = BFCount;
                    dui.DoubleTaskInfo[2].TaskName = GlobalDef.BFName;
                    break;
                case "STP":
                    dui.DoubleTaskInfo[2].TaskButtonID = TaskButtonID.Three;
                    dui.DoubleTaskInfo[2].ButtonType = GlobalDef.Stereopsis;
                    dui.DoubleTaskInfo[2].ComplateCount = 0;
                    dui.DoubleTaskInfo[2].specialComplateCount = 0;
                    dui.DoubleTaskInfo[2].TotalCount = StereopsisCount;
                    dui.DoubleTaskInfo[2].TaskName = GlobalDef.StereopsisName;
                    break;
                default:
                    dui.DoubleTaskInfo[2].TaskButtonID = TaskButtonID.Defult;
                    dui.DoubleTaskInfo[2].ButtonType = Convert.ToString(userdr["u_task_button_three"]);
                    dui.DoubleTaskInfo[2].ComplateCount = 0;
                    dui.DoubleTaskInfo[2].specialComplateCount = 0;
                    dui.DoubleTaskInfo[2].TotalCount = 0;
                    break;
            }
            #endregion
            // All four sides start at difficulty 5 with zero counters; SetDoubleUserTrainInfo
            // overwrites these from the training row.
            dui.FeelBFRedLeftDifficultyID = 5;
            dui.FeelBFRedRightDifficultyID = 5;
            dui.StereopsisRedLeftDifficultyID = 5;
            dui.StereopsisRedRightDifficultyID = 5;
            dui.FeelBFRedLeftCorrectCount = 0;
            dui.FeelBFRedLeftErrorCount = 0;
            dui.FeelBFRedRightCorrectCount = 0;
            dui.FeelBFRedRightErrorCount = 0;
            dui.StereopsisRedLeftCorrectCount = 0;
            dui.StereopsisRedLeftErrorCount = 0;
            dui.StereopsisRedRightCorrectCount = 0;
            dui.StereopsisRedRightErrorCount = 0;
            return dui;
        }

        /// <summary>
        /// 根据类型获取对应的游戏类型
        /// </summary>
        /// <param name="doubleType"></param>
        /// <returns></returns>
        public static string GetTaskNameByDoubleType(DoubleType doubleType)
        {
            // Unlike the button setup, SportBF and FeelBF keep their own names here instead of
            // collapsing to BF. Any other value yields the text "null" from NoButtonTask, not a
            // null reference.
            switch (doubleType)
            {
                case DoubleType.BSP:
                    return GlobalDef.BSP;
                case DoubleType.SportBF:
                    return GlobalDef.SportBF;
                case DoubleType.FeelBF:
                    return GlobalDef.FeelBF;
                case DoubleType.BF:
                    return GlobalDef.BF;
                case DoubleType.STP:
                    return GlobalDef.Stereopsis;
            }
            return GlobalDef.NoButtonTask;
        }

        /// <summary>
        /// 根据数据库的数据表datarow 设置DoubleUserInfo实例
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="dr"></param>
        /// <param name="FeelBFDMinID"></param>
        /// <param name="FeelBFDMaxID"></param>
        /// <param name="StereopsisMinID"></param>
        /// <param name="StereopsisMaxID"></param>
        public static void SetDoubleUserTrainInfo(DoubleUserInfo userInfo, DataRow dr, int FeelBFDMinID, int FeelBFDMaxID, int StereopsisMinID, int StereopsisMaxID)
        {
            // Both start times are read before the day checks below, which compare them with now;
            // the row itself is never written to.
            userInfo.FeelBFStartTime = Convert.ToDateTime(dr["u_feel_bf_ts"]);
            userInfo.StereopsisStartTime = Convert.ToDateTime(dr["u_stereopsis_ts"]);
            // Completion counts are loaded only when u_creat_time is today; otherwise the buttons
            // keep whatever counts they already had. Each column holds two comma-separated
            // integers, count then special count, e.g. "3,1" gives 3 and 1. Text without a comma
            // throws IndexOutOfRangeException at index 1.
            if (PublicTools.IsSameDay(Convert.ToDateTime(dr["u_creat_time"]), DateTime.Now))
            {
                // Slot 3, the continue button, has no case, so its counts are left untouched.
                for (int i = 0; i < userInfo.DoubleTaskInfo.Count; i++)
                {
                    switch (i)
                    {
                        case 0:
                            userInfo.DoubleTaskInfo[i].ComplateCount = int.Parse(Convert.ToString(dr["u_button_one_complate_count"]).Split(',')[0]);
                            userInfo.DoubleTaskInfo[i].specialComplateCount = int.Parse(Convert.ToString(dr["u_button_one_complate_count"]).Split(',')[1]);
                            break;
                        case 1:
                            userInfo.DoubleTaskInfo[i].ComplateCount = int.Parse(Convert.ToString(dr["u_button_two_complate_count"]).Split(',')[0]);
                            userInfo.DoubleTaskInfo[i].specialComplateCount = int.Parse(Convert.ToString(dr["u_button_two_complate_count"]).Split(',')[1]);
                            break;
                        case 2:
                            userInfo.DoubleTaskInfo[i].ComplateCount = int.Parse(Convert.ToString(dr["u_button_three_complate_count"]).Split(',')[0]);
                            userInfo.DoubleTaskInfo[i].specialComplateCount = int.Parse(Convert.ToString(dr["u_button_three_complate_count"]).Split(',')[1]);
                            break;
                    }
                }
            }

            //识别时间是否是红左游趣视或者是红右游趣视
            if (!PublicTools.IsSameDay(userInfo.FeelBFStartTime, DateTime.Now) && userInfo.DoubleType == DoubleType.FeelBF)
            {
                // On a new day in a FeelBF session, the start time moves to now and today's
                // counters restart at 0. Each side's difficulty shifts by the change earned from
                // the stored counts, then is clamped into [FeelBFDMinID, FeelBFDMaxID]. Example: a
                // stored ID of 5 with 19 correct and 1 error gives a rate of 0.95, so +2 makes 7,
                // and with a maximum of 6 it ends at 6.
                userInfo.FeelBFStartTime = DateTime.Now;
                userInfo.FeelBFRedLeftCorrectCount = 0;
                userInfo.FeelBFRedLeftErrorCount = 0;
                userInfo.FeelBFRedRightCorrectCount = 0;
                userInfo.FeelBFRedRightErrorCount = 0;
                userInfo.FeelBFRedLeftDifficultyID = Convert.ToInt32(dr["u_feel_bf_red_left_difficulty_id"]) + GetDifficultyIDChangeValue(Convert.ToInt32(dr["u_feel_bf_red_left_correct_count"]), Convert.ToInt32(dr["u_feel_bf_red_left_error_count"]));
                userInfo.FeelBFRedRightDifficultyID = Convert.ToInt32(dr["u_feel_bf_red_right_difficulty_id"]) + GetDifficultyIDChangeValue(Convert.ToInt32(dr["u_feel_bf_red_right_correct_count"]), Convert.ToInt32(dr["u_feel_bf_red_right_error_count"]));
                // The lower bound is applied before the upper one, so if the minimum exceeds the
                // maximum the result is the maximum.
                userInfo.FeelBFRedLeftDifficultyID = userInfo.FeelBFRedLeftDifficultyID < FeelBFDMinID ? FeelBFDMinID : userInfo.FeelBFRedLeftDifficultyID;
                userInfo.FeelBFRedLeftDifficultyID = userInfo.FeelBFRedLeftDifficultyID > FeelBFDMaxID ? FeelBFDMaxID : userInfo.FeelBFRedLeftDifficultyID;
                userInfo.FeelBFRedRightDifficultyID = userInfo.FeelBFRedRightDifficultyID < FeelBFDMinID ? FeelBFDMinID : userInfo.FeelBFRedRightDifficultyID;
                userInfo.FeelBFRedRightDifficultyID = userInfo.FeelBFRedRightDifficultyID > FeelBFDMaxID ? FeelBFDMaxID : userInfo.FeelBFRedRightDifficultyID;
            }
            else
            {
                // On the same day, or in a session of another type, difficulty IDs and counters
                // are copied from the row unchanged and FeelBFStartTime keeps its stored value.
                userInfo.FeelBFRedLeftDifficultyID = Convert.ToInt32(dr["u_feel_bf_red_left_difficulty_id"]);
                userInfo.FeelBFRedRightDifficultyID = Convert.ToInt32(dr["u_feel_bf_red_right_difficulty_id"]);
                userInfo.FeelBFRedLeftCorrectCount = Convert.ToInt32(dr["u_feel_bf_red_left_correct_count"]);
                userInfo.FeelBFRedLeftErrorCount = Convert.ToInt32(dr["u_feel_bf_red_left_error_count"]);
                userInfo.FeelBFRedRightCorrectCount = Convert.ToInt32(dr["u_feel_bf_red_right_correct_count"]);
                userInfo.FeelBFRedRightErrorCount = Convert.ToInt32(dr["u_feel_bf_red_right_error_count"]);
            }

            //识别时间是否是红左立体视或者是红右立体视
            if (!PublicTools.IsSameDay(userInfo.StereopsisStartTime, DateTime.Now) && userInfo.DoubleType == DoubleType.STP)
            {
                // Same new-day rule as the FeelBF branch, applied to the stereopsis columns only
                // in STP sessions and clamped into [StereopsisMinID, StereopsisMaxID].
                userInfo.StereopsisStartTime = DateTime.Now;
                userInfo.StereopsisRedLeftCorrectCount = 0;
                userInfo.StereopsisRedLeftErrorCount = 0;
                userInfo.StereopsisRedRightCorrectCount = 0;
                userInfo.StereopsisRedRightErrorCount = 0;
                userInfo.StereopsisRedLeftDifficultyID = Convert.ToInt32(dr["u_stereopsis_red_left_difficulty_id"]) + GetDifficultyIDChangeValue(Convert.ToInt32(dr["u_stereopsis_red_left_correct_count"]), Convert.ToInt32(dr["u_stereopsis_red_left_error_count"]));
                userInfo.StereopsisRedRightDifficultyID = Convert.ToInt32(dr["u_stereopsis_red_right_difficulty_id"]) + GetDifficultyIDChangeValue(Convert.ToInt32(dr["u_stereopsis_red_right_correct_count"]), Convert.ToInt32(dr["u_stereopsis_red_right_error_count"]));
                userInfo.StereopsisRedLeftDifficultyID = userInfo.StereopsisRedLeftDifficultyID < StereopsisMinID ? StereopsisMinID : userInfo.StereopsisRedLeftDifficultyID;
                userInfo.StereopsisRedLeftDifficultyID = userInfo.StereopsisRedLeftDifficultyID > StereopsisMaxID ? StereopsisMaxID : userInfo.StereopsisRedLeftDifficultyID;
                userInfo.StereopsisRedRightDifficultyID = userInfo.StereopsisRedRightDifficultyID < StereopsisMinID ? StereopsisMinID : userInfo.StereopsisRedRightDifficultyID;
                userInfo.StereopsisRedRightDifficultyID = userInfo.StereopsisRedRightDifficultyID > StereopsisMaxID ? StereopsisMaxID : userInfo.StereopsisRedRightDifficultyID;
            }
            else
            {
                // Otherwise the stored stereopsis values are copied unchanged.
                userInfo.StereopsisRedLeftDifficultyID = Convert.ToInt32(dr["u_stereopsis_red_left_difficulty_id"]);
                userInfo.StereopsisRedRightDifficultyID = Convert.ToInt32(dr["u_stereopsis_red_right_difficulty_id"]);
                userInfo.StereopsisRedLeftCorrectCount = Convert.ToInt32(dr["u_stereopsis_red_left_correct_count"]);
                userInfo.StereopsisRedLeftErrorCount = Convert.ToInt32(dr["u_stereopsis_red_left_error_count"]);
                userInfo.StereopsisRedRightCorrectCount = Convert.ToInt32(dr["u_stereopsis_red_right_correct_count"]);
                userInfo.StereopsisRedRightErrorCount = Convert.ToInt32(dr["u_stereopsis_red_right_error_count"]);
            }
        }

        /// <summary>
        /// 获取下一次训练时难度系数的修改值
        /// </summary>
        /// <param name="correntCount">训练正确的次数</param>
        /// <param name="errorCount">训练错误的次数</param>
        /// <returns></returns>
        private static int GetDifficultyIDChangeValue(double correntCount, double errorCount)
        {
            // With no attempts there is no rate, so difficulty stays where it was instead of
            // computing 0/0.
            if (correntCount + errorCount == 0)
                return 0;
            
            // The parameters are double, so int counts convert implicitly and this is not integer
            // division; e.g. 7 correct and 3 errors give 0.7.
            double correctRate = correntCount / (correntCount + errorCount);

            // The bands are: 0.9 and up gives +2; 0.75 up to 0.9 gives +1; 0.6 up to 0.75 gives 0;
            // 0.3 up to 0.6 gives -1; below 0.3 gives -2. So 0.7 yields 0, and 2 of 10 (0.2)
            // yields -2.
            if (correctRate >= 0.9)
                return 2;
            else if (correctRate < 0.9 && correctRate >= 0.75)
                return 1;
            else if (correctRate < 0.75 && correctRate >= 0.6)
                return 0;
            else if (correctRate < 0.6 && correctRate >= 0.3)
                return -1;
            else
                return -2;
        }

        /// <summary>
        ///获取视训完成的进度，完成度最大为1
        /// </summary>
        /// <param name="userInfo">用户信息</param>
        /// <param name="doubleComplateProgress">完成的视训进度</param>
        /// <returns></returns>
        public static double GetCompleteProgress(DoubleUserInfo userInfo, DoubleComplateProgress doubleComplateProgress)
        {
            //查找用户当前的视训按钮类型
            UserDoubleTaskInfo currentUserDoubleTaskInfo = userInfo.DoubleTaskInfo.Find(e => e.TaskButtonID == userInfo.TaskButtonID);

            //返回0 代表未待查找到
            if (currentUserDoubleTaskInfo == null)
                return 0;

            //返回0表示需要训练的次数为0  
            if (currentUserDoubleTaskInfo.TotalCount == 0)
                return 0;
            // The casts make the division floating-point, and ratios above 1 are capped; e.g. 1 of
            // 2 gives 0.5 and 3 of 2 gives 1. The button is chosen by the session's TaskButtonID
            // through Find, which takes the first match, so when several slots share Defult the
            // earliest of them is used.
            return (double)doubleComplateProgress.ComplateCount / currentUserDoubleTaskInfo.TotalCount > 1 ? 1: (double)doubleComplateProgress.ComplateCount / currentUserDoubleTaskInfo.TotalCount;
        }
    }
}
