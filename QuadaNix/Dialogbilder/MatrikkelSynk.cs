using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using FDVLib;
using FDVUserMessage;

namespace QuadaNix.Dialogbilder
{
	/// <summary>
	/// Synchronises the ground properties and buildings with the land register extract already
	/// loaded into matrikkel_grunn and matrikkel_bygg (RaldaFen.MatrikkelSynk), in the background,
	/// showing each step. With no extract loaded it says so and closes before it is shown.
	/// </summary>
	public class MatrikkelSynk : XtraForm
	{
		private SimpleButton btn_start;
		private ProgressBarControl progress;
		private LabelControl lbl_step;
		private BackgroundWorker bgw_synk;

		public MatrikkelSynk()
		{
			if (HelpClasses.GetDBInt("select count(*) from matrikkel_grunn") == 0 && HelpClasses.GetDBInt("select count(*) from matrikkel_bygg") == 0)
			{
				cUserMessage.ShowMessage("Ingen matrikkeldata er lest inn (matrikkel_grunn, matrikkel_bygg).");
				Dispose();
				return;
			}

			this.Text = cJTApplicationText.GetMenuText("SyncWithMatrikkelen");
			this.StartPosition = FormStartPosition.CenterParent;
			this.Size = new System.Drawing.Size(420, 160);

			btn_start = new SimpleButton();
			btn_start.Text = cJTApplicationText.GetUserMessage("BtnOK");
			btn_start.Location = new System.Drawing.Point(10, 10);
			btn_start.Click += new EventHandler(btn_start_Click);
			progress = new ProgressBarControl();
			progress.Location = new System.Drawing.Point(10, 45);
			progress.Width = 385;
			lbl_step = new LabelControl();
			lbl_step.Location = new System.Drawing.Point(10, 80);
			this.Controls.Add(btn_start);
			this.Controls.Add(progress);
			this.Controls.Add(lbl_step);

			bgw_synk = new BackgroundWorker();
			bgw_synk.WorkerReportsProgress = true;
			bgw_synk.DoWork += new DoWorkEventHandler(bgw_synk_DoWork);
			bgw_synk.ProgressChanged += new ProgressChangedEventHandler(bgw_synk_ProgressChanged);
			bgw_synk.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_synk_RunWorkerCompleted);
		}

		private void btn_start_Click(object sender, EventArgs e)
		{
			if (bgw_synk.IsBusy)
				return;
			btn_start.Enabled = false;
			bgw_synk.RunWorkerAsync();
		}

		private void bgw_synk_DoWork(object sender, DoWorkEventArgs e)
		{
			RaldaFen.MatrikkelSynk synk = new RaldaFen.MatrikkelSynk(bgw_synk);
			try
			{
				synk.SynkroniserGrunnEiendommerInsert();
				synk.SynkroniserBygningerInsert();
			}
			finally
			{
				synk.CloseStream();
			}
		}

		/// <summary>
		/// The synchronisation reports 0..100 for the ground property steps and 101..200 for the
		/// building steps, 1000 + n for n new ground properties and -n for n new buildings; other
		/// values (300 ... 700) mark the start of a phase.
		/// </summary>
		private void bgw_synk_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			int i = e.ProgressPercentage;
			if (i >= 1000)
				lbl_step.Text = "Nye grunneiendommer: " + (i - 1000).ToString();
			else if (i < 0)
				lbl_step.Text = "Nye bygninger: " + (-i).ToString();
			else if (i <= 100)
				progress.Position = i;
			else if (i <= 200)
				progress.Position = i - 100;
		}

		private void bgw_synk_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			btn_start.Enabled = true;
			lbl_step.Text = e.Error != null ? e.Error.Message : "OK";
		}
	}
}
