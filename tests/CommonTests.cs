// In a namespace so that its usings win over the client's global types of the same names.
namespace CommonLibraryTests
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using Commmon.Enum;
    using Common.CommonClass;
    using Common.CommonMethod;
    using Common.ParameterClass;
    using Xunit;

    public class CommonTests
    {
        /// <summary>
        /// Yesterday keeps the current time of day one day back, while Today is midnight. Both are
        /// written in the "yyyy-MM-dd HH:mm:ss" form that the row builders parse.
        /// </summary>
        static readonly string Yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
        static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");

        // One row of a new table: "a,b,c" names the columns, vals fills them (null gives DBNull).
        static DataRow Row(string cols, params object[] vals)
        {
            // Every column is typed object, so strings, numbers and DBNull can share a row. The
            // returned row stays attached to its table, which callers reach through Table.
            var t = new DataTable();
            foreach (var c in cols.Split(',')) t.Columns.Add(c, typeof(object));
            return t.Rows.Add(vals.Select(v => v ?? DBNull.Value).ToArray());
        }

        // Builds a row whose columns ("column=Member ...") hold 1, 2, 3..., then checks each member got its own column's value.
        static void Maps<T>(Func<DataRow, T> build, string spec)
        {
            // Example: "a=X b=Y" builds columns a and b holding the strings "1" and "2", then
            // expects member X to be 1 and member Y to be 2. Enum members are compared through
            // their int value.
            var pairs = spec.Split(' ').Select(p => p.Split('=')).ToArray();
            var obj = build(Row(string.Join(",", pairs.Select(p => p[0])), pairs.Select((p, i) => (object)(i + 1).ToString()).ToArray()));
            for (int i = 0; i < pairs.Length; i++)
            {
                // GetMember returns both fields and properties, and the first match is read
                // whichever kind it is.
                var m = typeof(T).GetMember(pairs[i][1])[0];
                var v = m is FieldInfo f ? f.GetValue(obj) : ((PropertyInfo)m).GetValue(obj);
                Assert.Equal((i + 1).ToString(), Convert.ToString(v is Enum ? Convert.ToInt32(v) : v, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The order of these columns matches, one to one, the order of the values given in
        /// UserRow.
        /// </summary>
        const string UserCols = "EyeType,ContinuityTrain,Tasks,Finishtasks,taskList,UserID,Account,CutoffFrequencyLog2,OtherCutoffFrequencyLog2,Log10CS0,OtherLog10CS0,CursorSensitivity,OtherCursorSensitivity,LoginedClient,TaskTypes,"
            + "GameFunStartTime,GameProfessionStartTime,GameFunDoubleStartTime,GameProfessionDoubleStartTime,CurrentEye,AmblyopiaSingleEyeType,TotalDay,CurrentImageName,OneEyeDay,OtherEyeDay,"
            + "TotalCountOne,TotalCountTwo,TotalCountThree,TotalCountFour,CorrectCountOne,ErrorCountOne,CorrectCountTwo,ErrorCountTwo,CorrectCountThree,ErrorCountThree,CorrectCountFour,ErrorCountFour";

        /// <summary>
        /// Fixed values include ContinuityTrain 4, LoginedClient 2, TotalDay 14, OneEyeDay 5,
        /// OtherEyeDay 13 and a current cutoff of 5.5. Task one has 20 right and 10 wrong of 30,
        /// task two 25 and 5 of 30, and tasks three and four are untouched. Only the fun start
        /// time, CurrentEye and the other eye's cutoff vary.
        /// </summary>
        static DataRow UserRow(string funStart, int currentEye, double otherCutoff) =>
            Row(UserCols, 0, 4, "1,2,3", "1", "1,2,3,4", "7", "user1", 5.5, otherCutoff, 1.5, 1.2, 2.0, 3.0, 2, 0,
                funStart, "", "", "", currentEye, 1, 14, "img.png", 5, 13, 30, 30, 30, 30, 20, 10, 25, 5, 0, 0, 0, 0);

        static SingleUserInfo BuildUser(DataRow row)
        {
            bool fee = true;
            // The user is built for CommonFunPC, with a SurplusTimes row holding 0; every caller
            // expects the fee flag to stay true.
            var u = SingleUserInfo.GetUserInfoDataRow(row, Row("SurplusTimes", 0), ClientVision.CommonFunPC, ref fee, 0);
            Assert.True(fee);
            return u;
        }

        [Fact]
        public void SingleUserFirstLoginOfTheDayStartsANewDay()
        {
            // A fun start time of yesterday makes this the first login of the day.
            var u = BuildUser(UserRow(Yesterday, 0, 0));
            Assert.True(u.FirstLogin);
            Assert.True(u.CurrentTaskIsFirst);
            Assert.Equal(1, u.LoginedClient);          // yesterday's flags dropped, this client's set
            Assert.Equal(5, u.ContinuityTrain);        // trained yesterday
            Assert.Equal(15, u.TotalDay);
            Assert.Equal(CurrentEyeType.RightEye, u.CurrentEye); // day 15 of a 14-day cycle switches eye
            Assert.Equal(14, u.CurrentDay);            // OtherEyeDay 13 + 1, yesterday's amount done
            Assert.Equal(0, u.OneEyeDay);
            Assert.Equal(3.0, u.CutoffFrequencyLog2);  // the current eye's 0 is out of 1..8
            // The value 1.2 comes from OtherLog10CS0 rather than the 1.5 in Log10CS0, which fits
            // the switch to the right eye.
            Assert.Equal(1.2, u.Log10CS0);
            // On a new day, Finishtasks is replaced and the tasks listed in Tasks ("1,2,3") start
            // over with no attempts.
            Assert.Equal(new[] { "ufly" }, u.Finishtasks);
            Assert.Equal(new[] { 1, 2, 3 }, u.TaskToComplateInfos.Select(t => t.TaskID));
            Assert.All(u.TaskToComplateInfos, t => Assert.Equal(0, t.CorrectCount + t.ErrorCount));
            // The fun start time is stamped with the current login.
            Assert.True(PublicTools.IsSameDay(u.GameFunStartTime, DateTime.Now));
            Assert.Equal("user1", u.Account);
        }

        [Fact]
        public void SingleUserRepeatLoginKeepsTodaysProgress()
        {
            // A start time of today makes this a repeat login, so the stored counters carry over.
            var u = BuildUser(UserRow(Today, 0, 0));
            Assert.False(u.FirstLogin);
            Assert.False(u.CurrentTaskIsFirst);
            // The stored 2 combined with this client's 1 gives 3.
            Assert.Equal(3, u.LoginedClient);
            Assert.Equal(4, u.ContinuityTrain);
            Assert.Equal(14, u.TotalDay);
            Assert.Equal(CurrentEyeType.Left, u.CurrentEye);
            // Left is current, so the day comes from OneEyeDay, which is 5.
            Assert.Equal(5, u.CurrentDay);
            Assert.Equal(5.5, u.CutoffFrequencyLog2);
            Assert.Equal("img.png", u.CurrentImageName);
            // Each count is correct plus wrong: 20+10 and 25+5 for tasks one and two, and nothing
            // for three and four.
            Assert.Equal(new[] { 30, 30, 0, 0 }, new[] { u.TaskOneCount, u.TaskTwoCount, u.TaskThreeCount, u.TaskFourCount });
            Assert.False(u.CurrentTaskComplate);
            // Tasks one and two are complete, so the current task is the third.
            Assert.Equal(2, PublicTools.CompletTaskCount(u.TaskToComplateInfos));
            Assert.Equal(3, SingleUserInfo.GetCurrentTask(u));
            // The rate is correct answers over attempts: (20+25)/(30+30).
            Assert.Equal(45.0 / 60, SingleUserInfo.GetCorrectRate(u));
            Assert.Equal(0.5, SingleUserInfo.GetCompleteProgress(u, 45));
            // Progress is 0.5 at 45 and is held at 1 for 200.
            Assert.Equal(1, SingleUserInfo.GetCompleteProgress(u, 200));
            int cutoffFrequencyLog2;
            Assert.Equal(7, PublicTools.GetCSFMaxCutoffFrequencyLog2(u, out cutoffFrequencyLog2)); // 5.5 rounds up to 6, capped at 5
            Assert.Equal(5, cutoffFrequencyLog2);

            // Right eye current on a repeat day: its out-of-range cutoff is clamped too.
            var r = BuildUser(UserRow(Today, 1, 9.5));
            Assert.Equal(CurrentEyeType.RightEye, r.CurrentEye);
            // An other-eye cutoff of 9.5 lies outside 1..8 and is clamped to 3.0, as 0 was on the
            // new day.
            Assert.Equal(3.0, r.CutoffFrequencyLog2);
            Assert.Equal(5, PublicTools.GetCSFMaxCutoffFrequencyLog2(r, out cutoffFrequencyLog2));
            Assert.Equal(3, cutoffFrequencyLog2);
        }

        [Fact]
        public void SingleUserTwoEyeRepeatLoginWithDefultEyeReadsTheLeftEyeDay()
        {
            var u = BuildUser(UserRow(Today, -1, 0));
            // A CurrentEye of -1 reads back as Defult, and the day is then taken from OneEyeDay.
            Assert.Equal(CurrentEyeType.Defult, u.CurrentEye);
            Assert.Equal(5, u.CurrentDay);
        }

        [Fact]
        public void SingleUserRules()
        {
            // done has 20+10 answers, which fills its total of 30; fresh has no answers yet.
            var done = new SingleTaskInfo { CorrectCount = 20, ErrorCount = 10, TotalCount = 30 };
            var fresh = new SingleTaskInfo { TotalCount = 30 };
            Assert.True(SingleUserInfo.isOrNotComleletCurrentTask(done));
            Assert.False(SingleUserInfo.isOrNotComleletCurrentTask(fresh));
            Assert.True(SingleUserInfo.IsOrNotStartedThisTask(fresh));
            Assert.True(SingleUserInfo.GetCurrentTaskComplate(new List<SingleTaskInfo> { done }));
            // One unfinished task in the list makes the whole list incomplete.
            Assert.False(SingleUserInfo.GetCurrentTaskComplate(new List<SingleTaskInfo> { done, fresh }));
            var u = new SingleUserInfo { singleTaskNum = 1 };
            u.TaskToComplateInfos.Add(done);
            // With one task expected and that task done, no current task is left, which is shown
            // as -1.
            Assert.Equal(-1, SingleUserInfo.GetCurrentTask(u));
            // A user with no tasks gets a rate of 0.
            Assert.Equal(0, SingleUserInfo.GetCorrectRate(new SingleUserInfo()));

            Assert.Equal(1, SingleUserInfo.GetEffectiveDay(15));
            Assert.Equal(0, SingleUserInfo.GetEffectiveDay(28));
            // Nine values whose first-of-three entries add up to 30 pass. Lowering one of those
            // entries to 9 fails, and a single 90 also fails.
            Assert.True(SingleUserInfo.IsAsComeplate(new List<int> { 10, 0, 30, 10, 0, 30, 10, 0, 30 }));
            Assert.False(SingleUserInfo.IsAsComeplate(new List<int> { 10, 0, 30, 9, 0, 30, 10, 0, 30 }));
            Assert.False(SingleUserInfo.IsAsComeplate(new List<int> { 90 }));

            // New day: the eye day moves on only when yesterday's amount was done; a new user starts at 1.
            Func<int, int, int, DataRow> day = (oneDay, total, correct) => Row("OneEyeDay,OtherEyeDay,TotalDay,CorrectCountOne,ErrorCountOne,TotalCountOne,CorrectCountTwo,ErrorCountTwo,TotalCountTwo,CorrectCountThree,ErrorCountThree,TotalCountThree",
                oneDay, 3, total, correct, 0, 30, 0, 0, 30, 0, 0, 30);
            // Left eye with 30 correct, so yesterday's amount was done and day 5 moves to 6.
            Assert.Equal(6, SingleUserInfo.GetCurrentEyeDay(true, day(5, 9, 30), CurrentEyeType.Left));
            // With nothing correct yesterday, the day stays at 5.
            Assert.Equal(5, SingleUserInfo.GetCurrentEyeDay(true, day(5, 9, 0), CurrentEyeType.Defult));
            Assert.Equal(1, SingleUserInfo.GetCurrentEyeDay(true, day(0, 0, 0), CurrentEyeType.Left));
            // Day 13 moves on to 14 once yesterday's amount was done.
            Assert.Equal(14, SingleUserInfo.GetCurrentEyeDay(true, day(13, 20, 30), CurrentEyeType.Left));
            // When it is not a new day, a stored day of 28 reads back as 14.
            Assert.Equal(14, SingleUserInfo.GetCurrentEyeDay(false, day(28, 40, 0), CurrentEyeType.Left));
            // The right eye reads OtherEyeDay, so 3 becomes 4.
            Assert.Equal(4, SingleUserInfo.GetCurrentEyeDay(true, day(5, 9, 30), CurrentEyeType.RightEye));

            // Three distinct task ids, each between 1 and 4.
            var picks = SingleUserInfo.GetRandomTask();
            Assert.Equal(3, picks.Distinct().Count());
            Assert.All(picks, p => Assert.InRange(p, 1, 4));
        }

        [Fact]
        public void DoubleUserBuildsButtonsAndAdaptsDifficulty()
        {
            bool fee = true;
            var dui = DoubleUserInfo.GetUserInfoDataRow(
                Row("ContinuityTrain,UserID,Account,LoginedClient,GameFunStartTime,GameProfessionStartTime,GameFunDoubleStartTime,GameProfessionDoubleStartTime,u_task_button_one,u_task_button_two,u_task_button_three",
                    2, "8", "u2", 4, Yesterday, "", Yesterday, "", "BSP", "STP", "xyz"),
                Row("SurplusTimes", 0), DoubleType.FeelBF, ClientVision.CustomizedFunPC, TaskButtonID.One, 2, 3, 4, ref fee);
            Assert.True(fee);
            Assert.True(dui.todayFirstTrain);
            Assert.True(dui.CurrentTaskIsFirst);
            // The last training was yesterday, so ContinuityTrain goes from 2 to 3, while
            // LoginedClient keeps its stored 4.
            Assert.Equal(3, dui.ContinuityTrain);
            Assert.Equal(4, dui.LoginedClient);
            var b = dui.DoubleTaskInfo;
            // "BSP" and "STP" become buttons One and Two. The unknown "xyz" becomes Defult, and a
            // Continue button of type "BF" is added at the end.
            Assert.Equal(new[] { TaskButtonID.One, TaskButtonID.Two, TaskButtonID.Defult, TaskButtonID.Continue }, b.Select(x => x.TaskButtonID).ToArray());
            Assert.Equal(new[] { "BSP", "STP", "xyz", "BF" }, b.Select(x => x.ButtonType));
            // Button One takes 2, button Two takes 4, Continue takes 3, and the unknown button
            // gets 0.
            Assert.Equal(new[] { 2, 4, 0, 3 }, b.Select(x => x.TotalCount));
            Assert.Equal(GlobalDef.BSPName, b[0].TaskName);

            // FeelBF last played yesterday: difficulty moves by the hit rate (90% +2, 10% -2) within 3..6.
            var now = DateTime.Now;
            DoubleUserInfo.SetDoubleUserTrainInfo(dui, Row("u_feel_bf_ts,u_stereopsis_ts,u_creat_time,u_button_one_complate_count,u_button_two_complate_count,u_button_three_complate_count,"
                + "u_feel_bf_red_left_difficulty_id,u_feel_bf_red_left_correct_count,u_feel_bf_red_left_error_count,u_feel_bf_red_right_difficulty_id,u_feel_bf_red_right_correct_count,u_feel_bf_red_right_error_count,"
                + "u_stereopsis_red_left_difficulty_id,u_stereopsis_red_left_correct_count,u_stereopsis_red_left_error_count,u_stereopsis_red_right_difficulty_id,u_stereopsis_red_right_correct_count,u_stereopsis_red_right_error_count",
                now.AddDays(-1), now, now, "3,1", "0,0", "2,0", 5, 9, 1, 4, 1, 9, 7, 4, 1, 2, 0, 3), 3, 6, 1, 9);
            // The left eye starts at 5 with 9 of 10 right, goes up 2 to 7 and is held at 6. The
            // right eye starts at 4 with 1 of 10 right, drops to 2 and is raised to 3. Both counts
            // restart at 0.
            Assert.Equal(new[] { 6, 3, 0, 0 }, new[] { dui.FeelBFRedLeftDifficultyID, dui.FeelBFRedRightDifficultyID, dui.FeelBFRedLeftCorrectCount, dui.FeelBFRedRightErrorCount });
            Assert.True(PublicTools.IsSameDay(dui.FeelBFStartTime, now));
            // Stereopsis was played today, so its stored values pass through unchanged, including
            // a difficulty of 7 above the upper bound of 6.
            Assert.Equal(new[] { 7, 2, 4, 1, 3 }, new[] { dui.StereopsisRedLeftDifficultyID, dui.StereopsisRedRightDifficultyID, dui.StereopsisRedLeftCorrectCount, dui.StereopsisRedLeftErrorCount, dui.StereopsisRedRightErrorCount });
            // Each "count,special" pair is split, so "3,1" gives button One 3 completions and 1
            // special completion.
            Assert.Equal(new[] { 3, 0, 2, 0 }, b.Select(x => x.ComplateCount));
            Assert.Equal(1, b[0].specialComplateCount);

            // Button One's total is 2, so 1 completion is halfway and 5 completions are held at 1.
            Assert.Equal(0.5, DoubleUserInfo.GetCompleteProgress(dui, new DoubleComplateProgress { ComplateCount = 1 }));
            Assert.Equal(1, DoubleUserInfo.GetCompleteProgress(dui, new DoubleComplateProgress { ComplateCount = 5 }));
            dui.TaskButtonID = TaskButtonID.Four;
            // No button has the id Four, so progress is 0.
            Assert.Equal(0, DoubleUserInfo.GetCompleteProgress(dui, new DoubleComplateProgress { ComplateCount = 1 }));
            Assert.Equal("SportBF", DoubleUserInfo.GetTaskNameByDoubleType(DoubleType.SportBF));
            Assert.Equal(GlobalDef.NoButtonTask, DoubleUserInfo.GetTaskNameByDoubleType(DoubleType.Defult));
        }

        [Fact]
        public void WxLoginTakesTodaysTaskOrTheList()
        {
            const string cols = "GameFunStartTime,GameProfessionStartTime,u_task_list,u_task";
            var user = Row("u_code,u_id,u_l_name", "wx1", 9, null);
            // The professional start is today, so today's list "1,3,4" and task "3" are used. The
            // null nickname reads as "0".
            var w = WXLoginInfo.GetWxUserLoginReturnInfo(user, Row(cols, "", Today, "1,3,4", "3"), "wx1");
            Assert.Equal(new[] { "wx1", "wx1", "9", "0" }, new[] { w.openId, w.Account, w.UserID, w.userNickName });
            Assert.Equal(new List<int> { 1, 3, 4 }, w.utasksList);
            Assert.Equal("3", w.utask);
            // With no start today and a null list, the list becomes { 0 } and the task becomes
            // "0".
            w = WXLoginInfo.GetWxUserLoginReturnInfo(user, Row(cols, Yesterday, null, null, "3"), "wx1");
            Assert.Equal(new List<int> { 0 }, w.utasksList);
            Assert.Equal("0", w.utask);
        }

        [Fact]
        public void PrescriptionUnlocksTasks()
        {
            // A null major number reads as 0. An interest number of 1 opens single-eye tasks, and
            // a double number of 0 keeps double tasks closed.
            var p = PrescriptionInfo.GetPrescription(Row("u_user_id,u_task_major_number,u_task_Interest_number,u_double_eye_number", "7", null, 1, 0));
            Assert.Equal(new[] { 0, 1, 0, 1, 1, 1 }, new[] { p.taskMajorNumber, p.taskInterestNumber, p.doubleTaskNumber, p.BSPCount, p.BFCount, p.STPCount });
            Assert.True(PublicTools.IsOpenSingleTask(p));
            Assert.False(PublicTools.IsOpenDoubleTask(p));
            // With both single numbers at 0, single tasks close; a double number of 2 opens double
            // tasks.
            p = PrescriptionInfo.GetPrescription(Row("u_user_id,u_task_major_number,u_task_Interest_number,u_double_eye_number", "7", 0, 0, 2));
            Assert.False(PublicTools.IsOpenSingleTask(p));
            Assert.True(PublicTools.IsOpenDoubleTask(p));
        }

        [Fact]
        public void TableBuildersReadEveryRow()
        {
            var t = Row("u_id,u_time,u_task_type,u_create_ts,u_version_flag", "a", 1.5, 2, Today, 3).Table;
            // A second row of DBNull values shows the defaults: "-1" for the id and -1 for each
            // number.
            t.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
            var c = ConsumptionInfos.GetConsumptionInfos(t);
            Assert.Equal(new[] { "a", "-1" }, c.Select(x => x.id));
            Assert.Equal(new[] { 1.5, -1 }, c.Select(x => x.time));
            Assert.Equal(new[] { 3, -1 }, c.Select(x => x.visionFlag));
            Assert.Equal(Today, c[0].createts);
            // A table with no columns or rows gives an empty list.
            Assert.Empty(ConsumptionInfos.GetConsumptionInfos(new DataTable()));

            // Each "count,special" column is split into two values, and u_current_section is read
            // as an int.
            var d = UserDoubleTaskConpleteInfo.GetUserDoubleTaskCompleteInfo(Row("u_button_one_complate_count,u_button_two_complate_count,u_button_three_complate_count,u_current_section", "3,1", "4,0", "0,2", 5).Table)[0];
            Assert.Equal(new[] { 3, 1, 4, 0, 0, 2, 5 }, new[] { d.ComplateTaskOneCount, d.specialComplateOneCount, d.ComplateTaskTwoCount, d.specialComplateTwoCount, d.ComplateTaskThreeCount, d.specialComplateThreeCount, d.currentSection });
        }

        [Fact]
        public void RowBuildersReadTheirColumns()
        {
            // Each row builder must copy every listed column into its own member. Names on the two
            // sides of each pair differ where the column and member names differ.
            Maps(TaskTrainInfo.GetScoreTrainInfoByDataRow, "Name=Name Scoreid=Scoreid CorrectCount=CorrectCount ErrorCount=ErrorCount");
            Maps(TaskInfos.GetTaskInfos, "TaskID=TaskID ChangeIndex=ChangeIndex LoadChangeIndex=LoadChangeIndex MaxBlockFlag=MaxBlockFlag MinBlockFlag=MinBlockFlag TotleCount=TotleCount CurrentImageName=CurrentImageName TaskName=TaskName"
                + " ChangeIndexbyCutoffFrequency=ChangeIndexbyCutoffFrequency TaskCode=TaskCode TaskTip=TaskTip BelongType=BelongType Rotate=Rotate IgnoreLength=IgnoreLength Duration=Duration");
            Maps(DoubleTaskInfo.GetTaskInfos, "TaskID=TaskID TaskName=TaskName Duration=Duration");
            Maps(ScoreInfo.GetScoreInfoByDateRow, "ScoreID=ScoreID TaskID=TaskID BlockName=BlockName Num=Num Score=Score Spatialfrequency=Spatialfrequency");
            Maps(DayTaskInfo.GetDayTaskInfokByDataRow, "u_day=Day u_task_info_id=TaskInfoID u_two_task_info_id=TwoTaskInfoId u_task_type=TaskType");
            Maps(SingleComplateProgress.GetSingleComplateProgress, "UserID=UserID ClientType=ClientType ComplateCount=ComplateCount");
            Maps(DoubleComplateProgress.GetDoubleComplateProgress, "UserID=UserID ClientType=ClientType ComplateCount=ComplateCount DoubleType=DoubleType ButtonID=ButtonID currentSectionNum=currentSectionNum");
            Maps(BinocularFusionInfo.GetBinocularFusionInfoByDataRow, "u_double_bf_task_id=BFID u_image_name=ImageName u_s_change_index=SChangeIndex u_s_change_min=SChangeMin u_s_change_max=SChangeMax"
                + " u_p_change_index=PChangeIndex u_p_change_min=PChangeMin u_p_change_max=PChangeMax u_rgb_index=RGBIndex u_trial_count=TrialCount");
            Maps(BinocularSimultaneousPerceptionInfo.GetBinocularSimultaneousPerceptionInfoByDataRow, "u_double_bsf_task_id=BSPID u_border_name=BorderName u_border_change_index=BorderChangeIndex"
                + " u_border_change_min=BorderChangeMin u_border_change_max=BorderChangeMax u_border_rgb_index=BorderRGBIndex u_content_name=ContentName u_equal_border_index=ContentEqualBorderIndex"
                + " u_content_change_index=ContentChangeIndex u_content_change_min=ContentChangeMin u_content_change_max=ContentChangeMax u_content_rgb_index=ContentRGBIndex"
                + " u_level_offset_min=LevelOffsetMin u_level_offset_max=LevelOffsetMax u_vertical_offset_min=VerticalOffsetMin u_vertical_offset_max=VerticalOffsetMax u_trial_count=TrialCount");
            Maps(StereopsisInfo.GetStereopsisInfoByDataRow, "u_double_stereopsis_task_id=StereopsisID u_image_name=ImageName u_s_change_index=SChangeIndex u_s_change_min=SChangeMin u_s_change_max=SChangeMax"
                + " u_rgb_index=RGBIndex u_trial_count=TrialCount u_p_change_index=PChangeIndex u_p_change_min=PChangeMin u_p_change_max=PChangeMax");
            Maps(DoubleDifficultyInfo.GetBinocularFusionDifficultyInfoByDataRow, "u_id=ID u_difficulty_id=Difficulty_ID u_offset_pixel=Offset_Pixel");
        }

        [Fact]
        public void BlockTrainAndCoordinate()
        {
            // The task id is copied as given, and the user id and image name come from the user
            // passed in.
            var b = BlockTrainInfo.GetBlockTrainInfo("t1", new SingleUserInfo { UserID = "7", CurrentImageName = "a.png" }, SingleEyeResultEnum.Error);
            Assert.Equal(new[] { "t1", "7", "a.png" }, new[] { b.TaskId, b.UserId, b.ImageName });
            Assert.Equal(SingleEyeResultEnum.Error, b.Result);
            var p = new Coordinate(1, 2); var q = new Coordinate(3, 4);
            // p and q change after being passed by value, so Coordinate is a reference type that
            // Swap changes in place.
            Coordinate.Swap(p, q);
            Assert.Equal(new[] { 3.0, 4, 1, 2 }, new[] { p.X, p.Y, q.X, q.Y });
        }

        [Fact]
        public void DatesAndDays()
        {
            // Both "-" and "/" work as date separators.
            Assert.Equal(new DateTime(2020, 5, 1, 8, 30, 0), PublicTools.GetDateTimeByString("2020-05-01 08:30:00"));
            Assert.Equal(new DateTime(2020, 5, 1, 8, 30, 0), PublicTools.GetDateTimeByString("2020/05/01 08:30:00"));
            // null gives 2000-01-01. A date with no time part throws IndexOutOfRangeException.
            Assert.Equal(new DateTime(2000, 1, 1), PublicTools.GetDateTimeByString(null));
            Assert.Throws<IndexOutOfRangeException>(() => PublicTools.GetDateTimeByString("2020-05-01"));
            // Only the calendar date is compared, so times at the two ends of a day still match.
            Assert.True(PublicTools.IsSameDay(new DateTime(2020, 5, 1, 0, 0, 1), new DateTime(2020, 5, 1, 23, 59, 0)));
            Assert.False(PublicTools.IsSameDay(new DateTime(2020, 5, 1), new DateTime(2021, 5, 1)));
            var old = new DateTime(2000, 1, 1);
            // Both checks look at whether the second date is yesterday or today; the 2000 date is
            // only a placeholder for the first argument.
            Assert.True(PublicTools.IsTrainInYesteday(old, DateTime.Now.AddDays(-1)));
            Assert.False(PublicTools.IsTrainInYesteday(old, DateTime.Now));
            Assert.True(PublicTools.IsFirstLogin(old, DateTime.Now.AddDays(-1)));
            Assert.False(PublicTools.IsFirstLogin(old, DateTime.Now));
        }

        [Fact]
        public void RandomsAndImageNames()
        {
            // Takes the first two draws from the generator returned for a date.
            Func<DateTime, int[]> seq = d => { var r = PublicTools.RandomOneDayTask(d); return new[] { r.Next(), r.Next() }; };
            // Two hours on the same day give the same draws, and two different days give different
            // ones.
            Assert.Equal(seq(new DateTime(2020, 5, 1, 8, 0, 0)), seq(new DateTime(2020, 5, 1, 22, 0, 0)));
            Assert.NotEqual(seq(new DateTime(2020, 5, 1)), seq(new DateTime(2020, 5, 2)));

            // Parts are joined with "_" and ".png" is added.
            Assert.Equal("a_07_x.png", PublicTools.CombinationString(new[] { "a", "07", "x" }));
            // Replacing part 1 pads "3" to two digits, giving "03", but "123" is kept whole.
            Assert.Equal("a_03_x.png", PublicTools.CombinationString(new[] { "a", "07", "x" }, 1, "3"));
            Assert.Equal("a_123_x.png", PublicTools.CombinationString(new[] { "a", "07", "x" }, 1, "123"));
            Assert.Equal("", PublicTools.CombinationString(new string[0]));
            int left = -1;
            var name = PublicTools.CombinationString(new[] { "a", "07", "x" }, 1, "3", 2, GetImageSpecialType.Animal, ref left);
            // For Animal at index 2, the last part becomes "C" when left comes back as 0 and "M"
            // otherwise.
            Assert.Equal(left == 0 ? "a_03_C.png" : "a_03_M.png", name);
            name = PublicTools.CombinationString(new[] { "a", "07", "x" }, 1, "3", 0, GetImageSpecialType.Bar, ref left);
            // For Bar at index 0, the first part is replaced by the number returned in left.
            Assert.Equal(left + "_03_x.png", name);
            left = -1;
            // Bar at index 1 leaves the name as plain replacement and does not touch left.
            Assert.Equal("a_03_x.png", PublicTools.CombinationString(new[] { "a", "07", "x" }, 1, "3", 1, GetImageSpecialType.Bar, ref left));
            Assert.Equal(-1, left);
        }

        [Fact]
        public void ToolsAndClientFlags()
        {
            // The digest is written as lower-case hex.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", PublicTools.MD5("abc"));
            // An empty base path returns the target unchanged.
            Assert.Equal("..\\x", PublicTools.GetRelativePath("", "..\\x"));

            // Every client vision up to CustomizedFuniOS is mapped to a version and then to its
            // stored client name.
            var names = Enum.GetValues(typeof(ClientVision)).Cast<ClientVision>().Where(v => v <= ClientVision.CustomizedFuniOS).Select(v => PublicTools.GetDBClientName(PublicTools.GetVersionByClientVision(v)));
            Assert.Equal(new[] { "普通趣味版", "普通专业版", "普通趣味版", "普通趣味版", "普通趣味版", "定制专业版", "定制趣味版", "定制趣味版", "定制趣味版" }, names);
            // An unknown version or task type gives an empty string.
            Assert.Equal("", PublicTools.GetDBClientName(7));
            Assert.Equal("游标锐度", PublicTools.GetTaskIndexByType(SQLTaskType.CursorSensitivityTest));
            Assert.Equal("", PublicTools.GetTaskIndexByType((SQLTaskType)42));

            // Together the two profession flags make 10 (binary 1010) and the two fun flags make 5
            // (0101), so the four flags use separate bits. Setting a flag that is already set
            // changes nothing.
            byte f = PublicTools.SetStartCustomizedProfession(PublicTools.SetStartCommonProfession(0));
            Assert.Equal(10, f);
            Assert.Equal(f, PublicTools.SetStartCommonProfession(f));
            Assert.Equal(new[] { false, true, false, true }, new[] { PublicTools.GetIsStartCommonFun(f), PublicTools.GetIsStartCommonProfession(f), PublicTools.GetIsStartCustomizedFun(f), PublicTools.GetIsStartCustomizedProfession(f) });
            Assert.Equal(5, PublicTools.SetStartCustomizedFun(PublicTools.SetStartCommonFun(0)));

            // 67305985 is 4·2^24 + 3·2^16 + 2·2^8 + 1, so the first octet is the lowest byte.
            Assert.Equal(67305985L, IPConvert.ConvertIPToUInt("1.2.3.4"));
            Assert.Equal("1.2.3.4", IPConvert.ConvertIPToString(67305985L));
        }
    }

    // Binds 127.0.0.1:25 and sets SMTP_HOST, so it runs apart from other tests in the same collection.
    [Collection("SMTP")]
    public class CommonMailTests
    {
        [Fact]
        public void SendEmailDeliversToSmtpHost()
        {
            // Needs Debian's python3-aiosmtpd (its aiosmtpd command prints each mail it receives).
            var psi = new ProcessStartInfo("aiosmtpd", "-n -l 127.0.0.1:25") { UseShellExecute = false, RedirectStandardOutput = true };
            // PYTHONUNBUFFERED makes the server print each line at once, so the output can be
            // watched while the test runs.
            psi.EnvironmentVariables["PYTHONUNBUFFERED"] = "1";
            var got = new StringBuilder();
            using (var server = Process.Start(psi))
            {
                // Output arrives on another thread, so the handler appends under a lock on the
                // builder.
                server.OutputDataReceived += (s, e) => { lock (got) got.AppendLine(e.Data); };
                server.BeginOutputReadLine();
                try
                {
                    // Polls the port every 100 ms, up to 100 times, until the server accepts a
                    // connection.
                    for (int i = 0; i < 100; i++)
                        try { new TcpClient("127.0.0.1", 25).Close(); break; } catch (SocketException) { Thread.Sleep(100); }
                    Environment.SetEnvironmentVariable("SMTP_HOST", "127.0.0.1");
                    // Two-argument Send calls have no recipient of their own, and the asserts find
                    // them under the alert recipient.
                    SendEmail.Send("not an address", "bad", "c");  // errors are swallowed
                    SendEmail.Send("alert one", "first");
                    SendEmail.Send("alert two", "second");         // only the first alert is mailed
                    SendEmail.Send("someone@mail.example", "direct", "body");
                    // Waits up to about five seconds for the last mail to be printed.
                    for (int i = 0; i < 50 && !got.ToString().Contains("Subject: direct"); i++) Thread.Sleep(100);
                }
                finally
                {
                    // SMTP_HOST is cleared again so later tests run without it.
                    Environment.SetEnvironmentVariable("SMTP_HOST", null);
                    server.Kill();
                }
            }
            var text = got.ToString();
            Assert.Contains("Subject: alert one", text);
            Assert.Contains("To: alerts@mail.example", text);
            Assert.DoesNotContain("alert two", text);
            Assert.Contains("Subject: direct", text);
            Assert.Contains("To: someone@mail.example", text);
            Assert.Contains("From: sender@mail.example", text);
        }
    }
}
