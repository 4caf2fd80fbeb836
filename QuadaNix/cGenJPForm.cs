/*
 * Lets the user type an area code and generates that area's job plan on a background worker, so
 * the window stays responsive. The start click hands the typed text to the worker, which calls the
 * generation controller with the shared database handler. Progress reports move the bar or show an
 * error text. On completion the start button is enabled again, and the label shows an error, the
 * returned message, or "OK" with the elapsed seconds.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using CommonLibraries.DatabaseManager;
using FDVLib;
using JobPlanGeneration.Controller;
using JobPlanGeneration.Model;

namespace QuadaNix
{
	/// <summary>
	/// Generates the job plan of one area (the area code is typed in), in the background with its
	/// progress shown, and tells the result when it is done. Opened from the job plan window.
	/// </summary>
	public class cGenJPForm : XtraForm
	{
		private DatabaseHandler activeconn;
		private TextEdit txb_area;
		private SimpleButton btn_start;
		private SimpleButton btn_close;
		private ProgressBarControl progress;
		private LabelControl lbl_result;
		private BackgroundWorker bgw_gen;
		/// <summary>
		/// Written by the worker through the out argument and read only in the completion handler,
		/// which runs after the work has ended; the text "OK" marks success.
		/// </summary>
		private string s_message;

		public cGenJPForm(DatabaseHandler conn)
		{
			activeconn = conn;

			this.Text = cJTApplicationText.GetUserMessage("GenJobPlan");
			this.StartPosition = FormStartPosition.CenterParent;
			this.Size = new System.Drawing.Size(400, 170);

			LabelControl lbl_area = new LabelControl();
			lbl_area.Text = cJTApplicationText.GetUserMessage("AREA") + ":";
			lbl_area.Location = new System.Drawing.Point(10, 15);

			txb_area = new TextEdit();
			txb_area.Location = new System.Drawing.Point(110, 12);
			txb_area.Width = 120;

			btn_start = new SimpleButton();
			btn_start.Text = cJTApplicationText.GetUserMessage("BtnOK");
			btn_start.Location = new System.Drawing.Point(240, 11);
			btn_start.Click += new EventHandler(btn_start_Click);

			btn_close = new SimpleButton();
			btn_close.Text = cJTApplicationText.GetUserMessage("BTNCancel");
			btn_close.Location = new System.Drawing.Point(310, 11);
			// With the form shown modally, clicking this closes it, and setting it as CancelButton
			// below lets Esc do the same.
			btn_close.DialogResult = DialogResult.Cancel;

			progress = new ProgressBarControl();
			progress.Location = new System.Drawing.Point(10, 50);
			progress.Width = 365;

			lbl_result = new LabelControl();
			lbl_result.Location = new System.Drawing.Point(10, 85);

			this.Controls.Add(lbl_area);
			this.Controls.Add(txb_area);
			this.Controls.Add(btn_start);
			this.Controls.Add(btn_close);
			this.Controls.Add(progress);
			this.Controls.Add(lbl_result);
			this.CancelButton = btn_close;

			bgw_gen = new BackgroundWorker();
			bgw_gen.WorkerReportsProgress = true;
			bgw_gen.DoWork += new DoWorkEventHandler(bgw_gen_DoWork);
			bgw_gen.ProgressChanged += new ProgressChangedEventHandler(bgw_gen_ProgressChanged);
			bgw_gen.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_gen_RunWorkerCompleted);
		}

		private void btn_start_Click(object sender, EventArgs e)
		{
			// Starting a busy BackgroundWorker throws, so repeat clicks are ignored; the button
			// also stays disabled until the completion handler enables it again.
			if (bgw_gen.IsBusy)
				return;
			btn_start.Enabled = false;
			progress.Position = 0;
			lbl_result.Text = "";
			// The text is read here on the UI thread and passed as the argument, because the work
			// method runs on another thread and must not touch controls.
			bgw_gen.RunWorkerAsync(txb_area.Text);
		}

		private void bgw_gen_DoWork(object sender, DoWorkEventArgs e)
		{
			e.Result = JobPlanGenerationController.GenerateJobPlan(bgw_gen, activeconn, (string)e.Argument, out s_message);
		}

		/// <summary>
		/// The generation reports whole percents of a step, 400 when a step is done and -999 on an
		/// error (its text is then in Generation.ErrorMessage).
		/// </summary>
		private void bgw_gen_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (e.ProgressPercentage == -999)
				lbl_result.Text = Generation.ErrorMessage;
			else if (e.ProgressPercentage == 400)
				progress.Position = 100;
			else if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= 100)
				progress.Position = e.ProgressPercentage;
		}

		private void bgw_gen_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			btn_start.Enabled = true;
			if (e.Error != null)
				lbl_result.Text = e.Error.Message;
			else if (s_message != "OK")
				lbl_result.Text = s_message;
			else
			{
				progress.Position = 100;
				// The result is read as milliseconds, so 12345 is shown as "OK (12.3 s)".
				lbl_result.Text = "OK (" + Math.Round((double)e.Result / 1000, 1) + " s)";
			}
		}
	}
}
