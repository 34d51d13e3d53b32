/*
 * Carries the login reply for a user identified by openId, including the login state, the result
 * and task data. GetWxUserLoginReturnInfo fills it from one user row and one task row. It parses
 * the comma-separated task list and sets utask either to that day's task string or to the full
 * list, depending on whether a start time is today.
 */
using System.Collections.Generic;
using System.Data;
using Common.CommonMethod;
using Commmon.Enum;

namespace Common.ParameterClass
{
    public class WXLoginInfo : UserInfoBase
    {

        public WxLoginState wxLoginState { get; set; }

        public Result backResult { get; set; }

        public string openId { get; set; }
        public string userPassWord { get; set; }
        public string utask { get; set; }

        public List<int> utasksList { get; set; }

        public string userNickName { get; set; }

        public static WXLoginInfo GetWxUserLoginReturnInfo(DataRow userDr, DataRow userTaskDr,string _openid)
        {
            // DBNull columns in the user row fall back to the string 0, and openId and Account
            // both come from u_code.
            WXLoginInfo _WXLoginInfo = new WXLoginInfo
            {
                openId = System.Convert.ToString(userDr["u_code"] != System.DBNull.Value ? userDr["u_code"] : "0"),
                Account = System.Convert.ToString(userDr["u_code"] != System.DBNull.Value ? userDr["u_code"] : "0"),
                userPassWord = "<DEFAULT_PASSWORD>",
                UserID = System.Convert.ToString(userDr["u_id"] != System.DBNull.Value ? userDr["u_id"] : "0"),
                userNickName = System.Convert.ToString(userDr["u_l_name"] != System.DBNull.Value ? userDr["u_l_name"] : "0"),
              
            };

            // A DBNull start time converts to an empty string, which GetDateTimeByString turns
            // into its fixed fallback, so that time never counts as today.
            var _GameFunStartTime = PublicTools.GetDateTimeByString(System.Convert.ToString(userTaskDr["GameFunStartTime"]));
            var _GameProfStartTime = PublicTools.GetDateTimeByString(System.Convert.ToString(userTaskDr["GameProfessionStartTime"]));
           
           
            // A DBNull list becomes 0 and so the list [0], while an empty string leaves utasksList
            // null. For example, 1,3,4 gives [1, 3, 4]. A trailing comma leaves an empty part that
            // makes Convert.ToInt32 throw FormatException.
            var taskTable_u_task_list = System.Convert.ToString(userTaskDr["u_task_list"] != System.DBNull.Value ? userTaskDr["u_task_list"] : "0");
            if (!string.IsNullOrEmpty(taskTable_u_task_list))
            {
                _WXLoginInfo.utasksList = new List<int>();
                string[] strs= taskTable_u_task_list.Split(',');
                for (int i = 0; i < strs.Length; i++)
                {
                    _WXLoginInfo.utasksList.Add(System.Convert.ToInt32(strs[i]));

                }
            }

            // If either start time is today, utask is the row's u_task, or 0 when that column is
            // DBNull. Otherwise utask falls back to the whole list string, which is still 0 if
            // that column was DBNull.
            if (PublicTools.IsSameDay(System.DateTime.Now, _GameFunStartTime) || PublicTools.IsSameDay(System.DateTime.Now, _GameProfStartTime))
            {
                _WXLoginInfo.utask = System.Convert.ToString(userTaskDr["u_task"] != System.DBNull.Value ? userTaskDr["u_task"] : "0");
            }
            else
            {
                _WXLoginInfo.utask = taskTable_u_task_list; 
            }


              
            return _WXLoginInfo;

        }

       
    }
}
