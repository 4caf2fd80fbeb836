/*
 * Runs RomStatus.UpdateAllFlatsAndRooms on a BackgroundWorker while a small progress window shows
 * a marquee bar, a status text and an Avbryt button. Update creates and wires a fresh worker,
 * shows the window and starts the work. Progress values up to 100 are shown as rooms and those
 * from 101 to 200 as flats. Cancelling only requests a stop. On completion any error is shown and
 * the window is closed and disposed.
 */
using System;

using FDVLib;
using System.ComponentModel;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Drawing;

using Invoicing;

namespace QuadaNix.Dialogbilder
{
    public class UpdateRoomStatusForm
    {
        /// <summary>
        /// Recreated by each Update call. The same worker is passed to
        /// RomStatus.UpdateAllFlatsAndRooms in bgw_konv_DoWork.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgw_konv;
        private XtraForm progrfrm;
        private MarqueeProgressBarControl progrbar;
        private LabelControl progrlabel;
        private SimpleButton cancelbtn;

        public UpdateRoomStatusForm()
        {

        }

        private void ShowProgressBar()
        {
            progrfrm = new XtraForm();
            // Without a control box, the Avbryt button is the only stop the window offers.
            progrfrm.ControlBox = false;
            progrfrm.MaximizeBox = false;
            progrfrm.MinimizeBox = false;
            progrfrm.StartPosition = FormStartPosition.CenterScreen;
            progrfrm.Size = new Size(500, 150);

            progrbar = new MarqueeProgressBarControl();
            progrbar.Location = new Point(10, 10);
            progrbar.Size = new Size(480, 30);
            progrfrm.Controls.Add(progrbar);

            progrlabel = new LabelControl();
            progrlabel.Location = new Point(10, 50);
            progrlabel.Font = cJTFonts.HeaderFont();
            progrlabel.Size = new Size(480, 30);
            progrfrm.Controls.Add(progrlabel);

            cancelbtn = new SimpleButton();
            cancelbtn.Location = new Point(150, 80);
            cancelbtn.Size = new Size(200, 30);
            cancelbtn.Text = "Avbryt";
            cancelbtn.Click += new EventHandler(cancelbtn_Click);
            progrfrm.Controls.Add(cancelbtn);

            // Show, not ShowDialog, so Update returns as soon as the worker has started.
            progrfrm.Show();
        }

        /// <summary>
        /// Called only from bgw_konv_RunWorkerCompleted. It clears the fields so the next Update
        /// builds new controls.
        /// </summary>
        private void HideProgressBar()
        {
            progrfrm.Close();
            progrfrm.Dispose();
            progrfrm = null;

            progrbar = null;
            progrlabel = null;
            cancelbtn = null;
        }

        private void cancelbtn_Click(object sender, EventArgs e)
        {
            // Update always enables cancellation, so this holds. CancelAsync only requests a stop,
            // and the window stays open until the worker completes.
            if (bgw_konv.WorkerSupportsCancellation)
            {
                bgw_konv.CancelAsync();
            }
        }

        private void UpdateProgress(string s_text)
        {
            progrlabel.Text = s_text;
        }

        private void bgw_konv_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string s_progr = "";
            // Example: 150 gives "leiligheter 50 % utført". A value above 200 leaves the label
            // empty.
            if (e.ProgressPercentage <= 100)
            {
                s_progr = "Oppdaterer status for rom " + e.ProgressPercentage.ToString() + " % utført";
            }
            else if (e.ProgressPercentage <= 200)
            {
                s_progr = "Oppdaterer status for leiligheter " + (e.ProgressPercentage - 100).ToString() + " % utført";
            }
            UpdateProgress(s_progr);
        }

        private void bgw_konv_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled or successful run closes the window without a message. An error is shown
            // first.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
            }
            HideProgressBar();
        }

        private void bgw_konv_DoWork(object sender, DoWorkEventArgs e)
        {
            // The result is true only when the call returns "OK".
            bool b_ok = RomStatus.UpdateAllFlatsAndRooms(bgw_konv) == "OK";
            e.Result = b_ok;
        }

        public void Update()
        {
            this.bgw_konv = new System.ComponentModel.BackgroundWorker();
            this.bgw_konv.WorkerSupportsCancellation = true;
            this.bgw_konv.WorkerReportsProgress = true;
            this.bgw_konv.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgw_konv_DoWork);
            this.bgw_konv.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgw_konv_RunWorkerCompleted);
            this.bgw_konv.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgw_konv_ProgressChanged);
            // The window is built before the worker starts, so progrlabel exists when the first
            // progress report arrives.
            ShowProgressBar();
            bgw_konv.RunWorkerAsync();
        }
    }
}
