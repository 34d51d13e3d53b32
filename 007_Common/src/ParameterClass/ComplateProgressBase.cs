/*
 * Holds the progress properties shared by completed-task records; DoubleComplateProgress derives
 * from it and adds type and button fields.
 */
using System;

namespace Common.ParameterClass
{
    //双眼融合综合视力，已完成进度基类
    public class ComplateProgressBase
    {
        public string UserID { get; set; }            //学员ID
        public int ClientType { get; set; }            //设备类型
        public int ComplateCount { get; set; }          //完成的次数
        public int currentSectionNum { get; set; }          //当前已完成的节数 
        public Boolean IsChange { get; set; }           //是否闯关
    }
}
