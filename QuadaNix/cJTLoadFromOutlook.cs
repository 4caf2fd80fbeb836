using System;
using System.ComponentModel;
using QuadaNix;
using FDVLib;
using FDVSQL;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraSplashScreen;
using FDVUserMessage;
using JobPlanGeneration;
using DevExpress.XtraGrid.Views.Layout;

namespace QuadaNix
{
    public partial class cJTLoadFromOutlook : DevExpress.XtraEditors.XtraForm
    {
        WaitInstall waitform;

        public cJTLoadFromOutlook()
        {
            InitializeComponent();
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            BackgroundWorker bgw = new BackgroundWorker();
            bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
            // ShowDialog blocks this handler, and the completed event is posted back to this UI
            // thread, so it runs only after the dialog pumps messages and waitform is set. Closing
            // it lets ShowDialog return.
            bgw.RunWorkerAsync();
            waitform = new WaitInstall("Henter e-poster og lagrer i database");
            waitform.ShowDialog();
        }

        void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            waitform.Close();
        }

        void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            GetEMails();
        }

        /// <summary>
        /// Saves each mail of the Inbox subfolder named in the text box as a document: the mail is
        /// written as a .msg file under the temporary path (named by its subject, as a mail dropped
        /// on a grid is) and stored from there, all in one transaction. Runs on the worker thread,
        /// so no window of its own is opened.
        /// </summary>
        private void GetEMails()
        {
            SeldaNex.cJTSaveDocObject savedoc = new SeldaNex.cJTSaveDocObject(ActiveDatabase.DatabaseHandler, true, false);
            try
            {
                Microsoft.Office.Interop.Outlook.Application outlook = cShowDocument.GetOutlookApplication();
                Microsoft.Office.Interop.Outlook.MAPIFolder folder = outlook.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox).Folders[textEdit1.EditValue.ToString()];
                foreach (object item in folder.Items)
                {
                    Microsoft.Office.Interop.Outlook.MailItem mail = item as Microsoft.Office.Interop.Outlook.MailItem;
                    if (mail == null)
                        continue;
                    string s_file = System.IO.Path.Combine(cStartData.JTTempPath, string.Join("_", mail.Subject.Trim().Split(System.IO.Path.GetInvalidFileNameChars())) + ".msg");
                    mail.SaveAs(s_file, Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSG);
                    int i_docid = 0;
                    string s_result = savedoc.SaveNewDocFromFile(ref i_docid, "DOCUMENT", s_file);
                    if (s_result != "OK")
                        throw new Exception(s_result);
                }
                // cJTSaveDocObject leaves its transaction open on the cDBConn of the handler.
                ((JTDBConn.cDBConn)ActiveDatabase.DatabaseHandler).Commit();
            }
            catch (Exception ex)
            {
                ((JTDBConn.cDBConn)ActiveDatabase.DatabaseHandler).Rollback();
                cUserMessage.ShowMessage(ex.Message);
            }
        }
    }
}
