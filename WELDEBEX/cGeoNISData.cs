/*
 * Opens an external map program at an equipment item, after looking up that item's map key alt_k
 * in utstyr by objid.
 */
using System;
using System.Diagnostics;
using JTLib;
using System.Data.SqlClient;
using JTDBConn;
using JTUserMessage;

namespace WELDEBEX
{
    public class cGeoNISData
    {
        public cGeoNISData(cDBConn conn)
        {

        }

        public static string ShowInMap(cDBConn conn, string s_objid)
        {
            string s_out = "OK";

            try
            {
                string s_altk = string.Empty;

                // s_objid is placed into the SQL unquoted, so it must be numeric text.
                s_out = conn.GetText("select alt_k from utstyr where objid = " + s_objid, ref s_altk);

                if (s_out != "OK") { throw new Exception(s_out); }

                // An item without a map link raises the NOALTK user message, so the program is not
                // started.
                if (s_altk == "") throw new Exception(cJTApplicationText.GetUserMessage("NOALTK")); // Utstyret har ikke knytning til kartet

                // The program at NISProgramPath is started with alt_k as its only argument.
                string s_cmdline = cStartData.NISProgramPath;
                Process p = new Process();
                p.StartInfo.FileName = s_cmdline;
                p.StartInfo.Arguments = s_altk;
                p.Start();
            }
            catch (Exception ex1)
            {
                cUserMessage.ShowMessage(ex1.Message, cStartData.JTAppMainName);
            }

            // Only a failed lookup changes s_out. A missing link or a failed process start is
            // shown to the user, and the method still returns "OK".
            return s_out;
        }
    }
}
