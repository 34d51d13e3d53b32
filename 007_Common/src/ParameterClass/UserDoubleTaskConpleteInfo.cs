/*
 * Turns each row of a table into one record, in row order, holding the completion counts of three
 * task buttons and the current section. Each button column stores two comma-separated integers
 * that are split into a normal and a special count.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Common.ParameterClass
{
    /// <summary>
    /// 视训用户的双眼完成信息
    /// </summary>
    public class UserDoubleTaskConpleteInfo
    {
        public int ComplateTaskOneCount;

        public int ComplateTaskTwoCount;

        public int ComplateTaskThreeCount;

        public int specialComplateOneCount;
        public int specialComplateTwoCount;
        public int specialComplateThreeCount;

        public int currentSection;

        public static List<UserDoubleTaskConpleteInfo> GetUserDoubleTaskCompleteInfo(DataTable DT)
        {
            var list = new List<UserDoubleTaskConpleteInfo>();
            // An empty table yields an empty list, never null.
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                // For example, "4,2" gives 4 and 2. Text without a comma, or with non-numeric
                // parts, throws, and no partial list is returned.
                var tasks = new UserDoubleTaskConpleteInfo
                {
                    ComplateTaskOneCount = int.Parse(Convert.ToString(DT.Rows[i]["u_button_one_complate_count"]).Split(',')[0]),
                    specialComplateOneCount = int.Parse(Convert.ToString(DT.Rows[i]["u_button_one_complate_count"]).Split(',')[1]),

                    ComplateTaskTwoCount = int.Parse(Convert.ToString(DT.Rows[i]["u_button_two_complate_count"]).Split(',')[0]),
                    specialComplateTwoCount = int.Parse(Convert.ToString(DT.Rows[i]["u_button_two_complate_count"]).Split(',')[1]),

                    ComplateTaskThreeCount = int.Parse(Convert.ToString(DT.Rows[i]["u_button_three_complate_count"]).Split(',')[0]),
                    specialComplateThreeCount = int.Parse(Convert.ToString(DT.Rows[i]["u_button_three_complate_count"]).Split(',')[1]),

                    currentSection = Convert.ToInt32(DT.Rows[i]["u_current_section"])
                };
                list.Add(tasks);
            }
            return list;
        }


    }
}
