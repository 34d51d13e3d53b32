using System;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 表示方向通讯的方法。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PackCommonIDAttribute : Attribute
    {

    }
}
