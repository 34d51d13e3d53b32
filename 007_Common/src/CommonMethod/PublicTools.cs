/*
 * Static helpers for path arithmetic, MD5 hex digests, calendar-day checks, seeded Random
 * factories and parsing of six-part date strings. They also assemble underscore-joined .png file
 * names, map edition codes, and manage a four-bit flag byte that records which editions have
 * started. The file-name builders use GetFormat for zero padding and GetRandom for the bar
 * variant, and GetRandom advances the shared RandomSeed counter on each call. The day checks all
 * go through IsSameDay, and all of them except IsSameDay itself compare against DateTime.Now.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Common.ParameterClass;
using Commmon.Enum;


namespace Common.CommonMethod
{
    public class PublicTools
    {
        /// <summary>
		/// 计算相对路径
		/// </summary>
		/// <param name="basedir">起始绝对路径</param>
		/// <param name="filePath">目标绝对路径</param>
		/// <returns>相对路径的字符串</returns>
		public static string GetRelativePath(string basedir, string filePath)
        {

            // With no base directory, the target is returned unchanged and is not even made
            // absolute.
            if (string.IsNullOrEmpty(basedir))
            {
                return filePath;
            }

            // UNC is detected before the leading backslashes are trimmed below, so the prefix can
            // be restored when no segment is shared.
            var isUnc = filePath.StartsWith("\\\\");
            basedir = Path.GetFullPath(basedir);
            // A base that is not an existing directory is treated as a file path and replaced by
            // its parent folder.
            if (!Directory.Exists(basedir))
            {
                basedir = Path.GetDirectoryName(basedir);
            }

            // Outer backslashes are stripped from both paths so that Split yields no empty first
            // or last segment.
            basedir = basedir.TrimEnd('\\');
            basedir = basedir.TrimStart('\\');
            filePath = Path.GetFullPath(filePath);
            filePath = filePath.TrimEnd('\\');
            filePath = filePath.TrimStart('\\');
            var baseDirs = basedir.Split('\\');
            var fileDirs = filePath.Split('\\');

            // After the loop, i is the count of leading segments the two paths share, compared
            // case-insensitively. For example, base C:\a\b and target C:\a\c\d.txt split into [C:,
            // a, b] and [C:, a, c, d.txt], giving i = 2.
            var len = baseDirs.Length > fileDirs.Length ? fileDirs.Length : baseDirs.Length;
            int i;
            for (i = 0; i < len; i++)
            {
                if (string.Equals(baseDirs[i], fileDirs[i], StringComparison.OrdinalIgnoreCase))
                {   //相同，即可以执行相对路径的添加
                    continue;
                }
                else
                    break;
            }

            var sb = new StringBuilder();
            // One ..\ is added for each base segment past the shared prefix. The example gets one,
            // then c\ and d.txt\ are added below, and the trailing backslash is trimmed to give
            // ..\c\d.txt.
            if (i > 0)
            {
                for (int m = i; m < baseDirs.Length; m++)
                {
                    sb.Append("..\\");
                }
            }
            else if (isUnc)
            {
                // With no shared segment, the rest of the target is emitted whole, and for a UNC
                // path the stripped \\ is put back first. Identical paths yield an empty string.
                sb.Append("\\\\");
            }

            for (int m = i; m < fileDirs.Length; m++)
            {
                sb.Append(string.Format("{0}\\", fileDirs[m]));
            }

            var relativePath = sb.ToString().TrimEnd('\\');
            return relativePath;

        }

        /// <summary>
        /// 字符串md5加密
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string MD5(string str)
        {
            // Encoding.Default is platform-dependent, so non-ASCII input can hash differently
            // across runtimes, while ASCII text hashes the same everywhere.
            byte[] b = Encoding.Default.GetBytes(str);
            b = new MD5CryptoServiceProvider().ComputeHash(b);
            string ret = "";
            for (int i = 0; i < b.Length; i++)
                ret += b[i].ToString("x").PadLeft(2, '0');
            return ret;
        }

        /// <summary>
        /// This counter is advanced only by GetRandom, through Interlocked.Increment, so concurrent
        /// calls each get a distinct increment.
        /// </summary>
        private static int RandomSeed = 0;

        /// <summary>
        /// 判断是否再同一天
        /// </summary>
        /// <param name="oldDay"></param>
        /// <param name="newDay"></param>
        /// <returns></returns>
        public static bool IsSameDay(DateTime oldDay, DateTime newDay)
        {
            // Only the calendar fields are compared; the time of day and DateTimeKind are ignored.
            return (oldDay.Year == newDay.Year) && (oldDay.Month == newDay.Month) && (oldDay.Day == newDay.Day);
        }

        /// <summary>
        /// 随机一个一天的随机数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Random RandomOneDayTask(DateTime dt)
        {
            //采用时间的Ticks来做Seed,Ticks是64位整数,为时间的最小单位.
            long tick = dt.Date.Ticks;   //这里直接利用日期做种子
            // The seed comes from midnight of dt, so every call for the same calendar date gets a
            // Random that yields the same sequence, and the next day's sequence differs. The
            // 64-bit tick count is folded into one int by OR-ing its low and high 32-bit halves.
            System.Random rnd = new System.Random((int)(tick & 0xffffffffL) | (int)(tick >> 32));
            return rnd;

        }

        /// <summary>
        /// 获得一个随机数
        /// </summary>
        /// <returns></returns>
        public static System.Random GetRandom()
        {
            //采用时间的Ticks来做Seed,Ticks是64位整数,为时间的最小单位.
            long tick = DateTime.Now.Ticks;

            // RandomSeed advances on every call, so calls that see the same DateTime.Now reading
            // still get different seeds.
            System.Random ran = new System.Random(((int)(tick & 0xffffffffL) | (int)(tick >> 32)) + System.Threading.Interlocked.Increment(ref RandomSeed));
            return ran;
        }
        /// <summary>
        /// 注意forma为yyyy-MM-dd HH:mm:ss格式的字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static DateTime GetDateTimeByString(string data)
        {
            // Null or empty input returns a fixed fallback value instead of throwing.
            // GetWxUserLoginReturnInfo hits this case when a start-time column is DBNull, because
            // Convert.ToString of DBNull is empty.
            if (string.IsNullOrEmpty(data))
            {
                return new DateTime(2000, 1, 1, 0, 0, 0);
            }
            // Any of -, space, : and / separates fields, so yyyy/MM/dd HH:mm:ss also parses, but
            // fields must come in year, month, day, hour, minute, second order. Parts beyond the
            // sixth are ignored. Fewer than six parts throws IndexOutOfRangeException, and a
            // doubled separator yields an empty part that makes int.Parse throw.
            var dataArr = data.Split(new char[] { '-', ' ', ':', '/' });
            return new DateTime(int.Parse(dataArr[0]), int.Parse(dataArr[1]), int.Parse(dataArr[2]), int.Parse(dataArr[3]), int.Parse(dataArr[4]), int.Parse(dataArr[5]));
        }

        public static bool IsTrainInYesteday(System.DateTime funStartTime, System.DateTime proStartTime)
        {
            // Returns true when either start time falls on the calendar day before the local
            // current date, at any time of that day.
            if (IsSameDay(proStartTime, System.DateTime.Now.AddDays(-1)) || IsSameDay(funStartTime, System.DateTime.Now.AddDays(-1)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// changeIndex wins over barIndex when the two coincide. left is written only when barIndex
        /// matches an index other than changeIndex; otherwise it keeps the caller's value.
        /// </summary>
        public static string CombinationString(string[] data, int changeIndex, string changeContent, int barIndex, GetImageSpecialType specialType, ref int left)
        {
            string str = "";

            for (int i = 0; i < data.Length; i++)
            {
                if (i == changeIndex)
                    str += GetFormat(data[i].Length, changeContent);
                else
                {
                    if (i == barIndex)
                    {
                        // Each call draws a fresh Random from GetRandom and takes 0 or 1. For
                        // Animal images, 0 is written as C and 1 as M, other types write the digit
                        // itself, and the caller reads the choice back through left.
                        left = GetRandom().Next(0, 2);

                        if (specialType == GetImageSpecialType.Animal)
                        {
                            str += left == 0 ? "C" : "M";
                        }
                        else
                        {
                            str += left;
                        }
                    }
                    else
                        str += data[i];
                }
                // For example, data [3, 05, 1] with changeIndex 1 and changeContent 7 gives
                // 3_07_1.png. An empty array returns an empty string with no extension.
                if (i < data.Length - 1)
                    str += "_";
                else
                    str += ".png";
            }
            return str.ToString();
        }
        /// <summary>
        /// This overload works like the one above but has no bar substitution.
        /// </summary>
        public static string CombinationString(string[] data, int changeIndex, string changeContent)
        {
            string str = "";

            for (int i = 0; i < data.Length; i++)
            {
                if (i == changeIndex)
                    str += GetFormat(data[i].Length, changeContent);
                else
                    str += data[i];
                if (i < data.Length - 1)
                    str += "_";
                else
                    str += ".png";
            }
            return str.ToString();
        }

        /// <summary>
        /// Joins the parts unchanged with underscores and appends .png.
        /// </summary>
        public static string CombinationString(string[] data)
        {
            string str = "";

            for (int i = 0; i < data.Length; i++)
            {
                str += data[i];
                if (i < data.Length - 1)
                    str += "_";
                else
                    str += ".png";
            }

            return str.ToString();
        }

        public static string GetFormat(int Length, string data)
        {
            // Pads with zeros on the left up to Length. Longer data is returned uncut, so 123 at
            // width 2 stays 123 and that part of the name grows.
            return data.PadLeft(Length, '0');
        }


        /// <summary>
        /// 判断是否需要解锁单项任务
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public static bool IsOpenSingleTask (PrescriptionInfo infos)
        {
            // The task unlocks when either the interest count or the major count is at least 1.
            return ((infos.taskInterestNumber >= 1) || (infos.taskMajorNumber >= 1)) ;
        }
        /// <summary>
        /// 完成单项任务数量
        /// </summary>
        /// <param name="_SingleTaskInfos"></param>
        /// <returns></returns>
        public static int CompletTaskCount(List<SingleTaskInfo> _SingleTaskInfos)
        {
            int complete = 0;
            for (int i = 0; i < _SingleTaskInfos.Count; i++)
            {
                // Counts the entries for which SingleUserInfo.isOrNotComleletCurrentTask returns
                // true, so an empty list gives 0.
                if (SingleUserInfo.isOrNotComleletCurrentTask(_SingleTaskInfos[i]))
                {
                    complete++;
                }
            }
            return complete;
        }

        /// <summary>
        /// 判断是否需要解锁双眼任务
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public static bool IsOpenDoubleTask(PrescriptionInfo infos) {

            return infos.doubleTaskNumber >= 1;
        }

        //判断登陆的时候是否为第一次登陆
        public static bool IsFirstLogin(DateTime StartTime1, DateTime StartTime2)
        {
            // Returns true only when neither start time falls on today's local date.
            if (!IsSameDay(StartTime1, DateTime.Now) && !IsSameDay(StartTime2, DateTime.Now))
            {
                //first login
                return true;
            }
            else
            {
                return false;
            }
        }

        //根据不同的客户端返回不通的版本，根据云端数据库的定义返回数值
        public static int GetVersionByClientVision(ClientVision clientVision)
        {
            // Each group of platform-specific fun editions collapses into one database code.
            // Defult, OnlyLeft and any unlisted value return 0, which equals ClientToDB.CommonFun,
            // so a caller cannot tell them apart from a common fun client.
            switch (clientVision)
            {
                case ClientVision.CommonProfession:
                    return (int)ClientToDB.CommonProfession;
                    break;
                case ClientVision.CustomizedProfession:
                    return (int)ClientToDB.CustomizedProfession;
                    break;
                case ClientVision.CommonFunPC:
                case ClientVision.CommonFunAndroid:
                case ClientVision.CommonFuniOS:
                    return (int)ClientToDB.CommonFun;
                    break;
                case ClientVision.CustomizedFunPC:
                case ClientVision.CustomizedFunAndroid:
                case ClientVision.CustomizedFuniOS:
                    return (int)ClientToDB.CustomizedFun;
                    break;
                default:
                    return 0;
                    break;
            }
        }

        //根据数据库返回数值，在管理端中显示对应客户端名称
        public static string GetDBClientName(int type)
        {
            // This is the reverse of GetVersionByClientVision, used for display, and an unknown
            // code yields an empty string.
            string result = "";
            switch (type)
            {
                case (int)ClientToDB.CommonProfession:
                    result = "普通专业版";
                    break;
                case (int)ClientToDB.CustomizedProfession:
                    result = "定制专业版";
                    break;
                case (int)ClientToDB.CommonFun:
                    result = "普通趣味版";
                    break;
                case (int)ClientToDB.CustomizedFun:
                    result = "定制趣味版";
                    break;
                default:
                    break;
            }
            return result;
        }

        //返回检查项目
        public static string GetTaskIndexByType(SQLTaskType type)
        {
            // Defult and unlisted values both give an empty label.
            string result = "";
            switch (type)
            {
                case SQLTaskType.Defult:
                    result ="";
                    break;
                case SQLTaskType.FrequencyTest:
                    result = "截止频率";
                    break;
                case SQLTaskType.CSFCurveTest:
                    result = "CSF曲线下面积";
                    break;
                case SQLTaskType.FrequencyTrain:
                    result = "截止频率对比度";
                    break;
                case SQLTaskType.CursorSensitivityTest:
                    result = "游标锐度";
                    break;
                case SQLTaskType.GratingNoiseRemovalTest:
                    result = "光栅噪音排除能力";
                    break;
                case SQLTaskType.BarNoiseRemovalTest:
                    result = "游标锐度噪音排除能力";
                    break;
                case SQLTaskType.AnimalNoiseRemovalTest:
                    result = "自然图片噪音排除能力";
                    break;
                case SQLTaskType.AnimalContrastRatio:
                    result = "动物的对比度";
                    break;
                case SQLTaskType.SecondorderContrastRatio:
                    result = "二阶对比度";
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// 获取CSF任务对应的最大截止频率阶数
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="cutoffFrequencyLog2"></param>
        /// <returns></returns>
        public static int GetCSFMaxCutoffFrequencyLog2(SingleUserInfo userInfo, out int cutoffFrequencyLog2)
        {
            // The out value is the user's cutoff order capped at 5, with no lower bound applied.
            cutoffFrequencyLog2 = userInfo.GetintCutoffFrequencyLog2 > 5 ? 5 : userInfo.GetintCutoffFrequencyLog2;
            int innerMaxStairswellOrder = 7;
            // Orders 4 and 5 return 7, orders 1 to 3 return 5, and 0 or a negative order keeps the
            // initial 7. For example, a stored order of 6 becomes 5 and returns 7, while an order
            // of 2 returns 5.
            switch (cutoffFrequencyLog2)
            {
                case 5:
                    innerMaxStairswellOrder = 7;
                    break;
                case 4:
                    innerMaxStairswellOrder = 7;
                    break;
                case 3:
                    innerMaxStairswellOrder = 5;
                    break;
                case 2:
                    innerMaxStairswellOrder = 5;
                    break;
                case 1:
                    innerMaxStairswellOrder = 5;
                    break;
            }
            return innerMaxStairswellOrder;
        }

        /// <summary>
        /// 取的某一位的当前状态
        /// 
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static bool GetIsStartCommonFun(byte date)
        {
            // Four flags share one byte: 1 for CommonFun, 2 for CommonProfession, 4 for
            // CustomizedFun and 8 for CustomizedProfession. These masks differ from the ClientToDB
            // numbers of the same names.
            return ((date & 1) > 0);
        }
        public static bool GetIsStartCommonProfession(byte date)
        {
            return ((date & 2) > 0);
        }
        public static bool GetIsStartCustomizedFun(byte date)
        {
            return ((date & 4) > 0);
        }
        public static bool GetIsStartCustomizedProfession(byte date)
        {
            return ((date & 8) > 0);
        }

        /// <summary>
        /// 设置某一位为1 
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static byte  SetStartCommonFun(byte date)
        {
            // The setters only OR a bit in and never clear one, so repeating a call changes
            // nothing. For example, 0 becomes 1 after SetStartCommonFun, then 9 after
            // SetStartCustomizedProfession, and GetIsStartCustomizedFun(9) is false.
            return (byte)(date | 1);
        }
        public static byte SetStartCommonProfession(byte date)
        {
            return (byte)(date | 2);
        }
        public static byte SetStartCustomizedFun(byte date)
        {
            return (byte)(date | 4);
        }
        public static byte SetStartCustomizedProfession(byte date)
        {
            return (byte)(date | 8);
        }
    }
}
