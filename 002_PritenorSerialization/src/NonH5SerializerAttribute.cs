using System;

namespace Pritenor.Serialization
{
    /// <summary>
    ///     指定被标记的属性不确保序列化。
    /// </summary>
    public class NonH5SerializerAttribute : Attribute
    {
    }
}
