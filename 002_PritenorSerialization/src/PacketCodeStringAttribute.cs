/*
 * A property attribute that holds a type string and one or more code lines. CodeStr returns the
 * lines joined with newlines, each prefixed by SpaceStr, with no newline after the last one. For
 * example, the lines {"a","b"} with SpaceStr set to two spaces give "  a", a newline, then "  b".
 * A null or empty line array gives an empty string.
 */
using System;
using System.Text;
namespace Pritenor.Serialization
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PacketCodeStringAttribute : Attribute
    {
        public string CodeStr
        {
            get
            {
                if (code_line == null || code_line.Length == 0)
                    return "";
                else
                {
                    var sb = new StringBuilder();
                    // The counter starts at 1 so that every line except the last gets AppendLine.
                    int i = 1;
                    foreach (string str in code_line)
                    {
                        if (i < code_line.Length)
                            sb.AppendLine(SpaceStr + str);
                        else
                            sb.Append(SpaceStr + str);

                        i++;
                    }
                    return sb.ToString();
                }
            }
        }

        public string TypeStr { get; private set; }
        string[] code_line = new string[] { };
        /// <summary>
        /// 用于格式化的前置空白字符
        /// </summary>
        public string SpaceStr { get; set; } = "";

        public PacketCodeStringAttribute(string typestr, string code_str)
        {
            code_line = new string[] { code_str };
            TypeStr = typestr;
        }

        /// <summary>
        /// The array is stored by reference, not copied.
        /// </summary>
        public PacketCodeStringAttribute(string typestr, string[] code_line)
        {
            this.code_line = code_line;
            TypeStr = typestr;
        }

        public PacketCodeStringAttribute()
        {
            // A null line array makes CodeStr return an empty string.
            code_line = null;
            TypeStr = "";
        }
    }
}
