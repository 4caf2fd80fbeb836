/*
 * Opens an eDOCS QuickViewer browse window and records the document the user picks. Browse stores
 * the number and name from the returned array and sets bNotCanceled to show whether a document was
 * chosen.
 */
using System;

using FDVSQL;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;



using eDOCSQuickViewer;



namespace QuadaNix
{

    public class eDOCS
    {
        private QuickViewer q_QuickViewer;
        public string s_eDocNo = string.Empty;
        public string s_eDocName = string.Empty;
        public bool bNotCanceled = true;

        public eDOCS()
        {

        }

        public void Browse()
        {
            string[] strs;

            try
            {
                q_QuickViewer = new QuickViewer();
                // A null result means no document was picked. On cancel or error only bNotCanceled
                // is cleared, and the earlier number and name are kept.
                strs = q_QuickViewer.ShowQuickViewer();
                if (strs != null)
                {
                    s_eDocNo = strs[0].ToString();
                    s_eDocName = strs[1].ToString();
                    bNotCanceled = true;
                }
                else
                {
                    bNotCanceled = false;
                }
            }
            catch(Exception e)
            {
                bNotCanceled = false;
                cUserMessage.ShowMessage("Problemer med å starte eDOCS QuickViewer: " + e.Message, cStartData.JTFormTitle);
            }

        }


    }

}
