using System.Runtime.Remoting;

namespace PelmeVex
{
	/// <summary>
	/// Summary description for ReadRemoteConfig.
	/// </summary>
	public class ReadRemoteConfig
	{
		/// <summary>
		/// Reads the remoting setup from a fixed file name relative to the working directory, with
		/// security checks disabled by the false argument.
		/// </summary>
		static public void ReadConfig()
		{
			RemotingConfiguration.Configure("ISYDravoRia.exe.config",false);
		}
	}

}
