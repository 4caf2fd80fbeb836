/*
 * Opens an equipment object in an external map program. The object's alt_k value is read from the
 * utstyr table by objid and passed as the command-line argument to the program at
 * cStartData.NISProgramPath. Any failure is shown to the user in a message box instead of being
 * thrown to the caller.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using FDVLib;

namespace FDVSQL
{
    public class cGeoNISData
    {
        public cGeoNISData(DatabaseHandler conn)
        {
        }

		
        static public string ShowInMap(DatabaseHandler conn,string s_objid)
        {
            string s_ret = "OK";
            try
            {
                string s_alt_k = string.Empty;
                // Parsing as a long and writing it back with the invariant culture means only a
                // plain integer reaches the SQL text. For example, " 42" becomes "42", while "42a"
                // throws and is reported by the catch below.
                string s_objid_num = long.Parse(s_objid, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                s_ret = conn.GetText("select alt_k from utstyr where objid = " + s_objid_num, ref s_alt_k);
                if (s_ret != "OK")
                {
                    throw new Exception(s_ret);
                }
                // An empty alt_k would give the map program nothing to open, so the method stops
                // here before a process is started.
                if (s_alt_k == "")
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("NOALTK"));
                }
                string s_nispath = cStartData.NISProgramPath;
                Process myProcess = new Process();
                myProcess.StartInfo.FileName = s_nispath;
                myProcess.StartInfo.Arguments = s_alt_k;
                myProcess.Start();
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message,cStartData.JTAppMainName);
            }
            return s_ret;
        }


    }
}
