/*
 * Declares an empty public class with no members.
 */
namespace Pritenor.Serialization
{
    public class XmlSerializer
    {
    }
}
