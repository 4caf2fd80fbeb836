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

        private void GetEMails()
        {
        }
    }
}
