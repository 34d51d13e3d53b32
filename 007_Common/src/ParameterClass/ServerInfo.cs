/*
 * Plain data holder pairing a server ID with a pipe ID, with no behavior.
 */
namespace Common.ParameterClass
{
    public class ServerInfo
    {
        public int ServerID;
        public int PipeID;
    }
}
