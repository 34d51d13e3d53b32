/*
 * An empty public class in the Commmon.Enum namespace, with no members.
 */
using System;

namespace Commmon.Enum
{
    public class Eunms
    {
    }
}
