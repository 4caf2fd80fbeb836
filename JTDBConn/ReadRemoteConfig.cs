/*
 * Loads .NET Remoting settings from a fixed config file, with ensureSecurity off.
 */
using System.Runtime.Remoting;

namespace JTDBConn
{
    public class ReadRemoteConfig
    {
        public static void ReadConfig()
        {
            RemotingConfiguration.Configure("GARDETODravoRia.exe.config", false);
        }
    }
}
