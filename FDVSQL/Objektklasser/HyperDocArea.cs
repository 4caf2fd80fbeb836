/*
 * Opens a HyperDoc link for a tree node by appending a node-specific ID to the configured
 * HyperDocURL parameter and starting it through the shell. Any exception from the launch is
 * reported to the user together with the URL.
 */
using System;
using CommonLibraries.DatabaseManager;
using FDVLib;


namespace FDVSQL.Objektklasser
{
    public class HyperDocArea
    {
        public static void ShowArea(cNodeType jtnode)
        {
            string hdUrl = cStartData.GetJTParameter("HyperDocURL");

            string hdId = "";
            // Only PROBLDZONE nodes get an ID. For example, building "B1" and floor "02" give
            // "LEVEL_4&ID=B1/02". For any other category hdId stays empty and nothing is opened.
            if (jtnode.ObjectCategory == "PROBLDZONE")
                hdId = string.Format("LEVEL_4&ID={0}/{1}", 
                    jtnode.NodeRow["PROBLD_CODE"].ToString(), 
                    jtnode.NodeRow["PROBLDFLOOR_CODE"].ToString());

            if (hdId.Length > 0)
            {
                string url = string.Format("{0}{1}", hdUrl, hdId);
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                    FDVUserMessage.cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("InvalidHyperDocUrl"), url));
                }
            }
        }
    }
}
