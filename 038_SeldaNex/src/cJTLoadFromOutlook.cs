using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

using JTDBConn;
using WELDEBEX;
using JTWin32;
using JTLib;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
	/// <summary>
	/// Form for fetching e-mails from the Inbox subfolder named in textEdit1 and storing them in
	/// the database.
	/// </summary>
	public class cJTLoadFromOutlook : DevExpress.XtraEditors.XtraForm
	{

		private WaitInstall waitform;

		private DevExpress.XtraEditors.SimpleButton simpleButton1;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.TextEdit textEdit1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public cJTLoadFromOutlook()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void simpleButton1_Click( object sender, System.EventArgs e )
		{
			// do work async
			BackgroundWorker bgw = new BackgroundWorker();

			bgw.DoWork += new DoWorkEventHandler( bgw_DoWork );
			bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler( bgw_RunWorkerCompleted );
				
			// The worker starts before the modal wait form opens. ShowDialog blocks this handler
			// until RunWorkerCompleted closes the wait form.
			bgw.RunWorkerAsync();

			// show WaitForm
			this.waitform = new WaitInstall( "Henter e-poster og lagrer i database" );
			this.waitform.ShowDialog();

		}

		private void bgw_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
		{
			this.waitform.Close();
		}

		private void bgw_DoWork( object sender, DoWorkEventArgs e )
		{
			// DoWork runs on a thread-pool thread, so GetEMails must not touch controls directly.
			this.GetEMails();
		}

		private void GetEMails()
		{

		}		
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.textEdit1 = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButton1
			// 
			this.simpleButton1.Location = new System.Drawing.Point(25, 105);
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Size = new System.Drawing.Size(288, 23);
			this.simpleButton1.TabIndex = 0;
			this.simpleButton1.Text = "Hent e-poster og lagre i database";
			this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(25, 51);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(288, 13);
			this.labelControl1.TabIndex = 1;
			this.labelControl1.Text = "Angi navn på undermappe til Inbox der e-poster skal hentes";
			// 
			// textEdit1
			// 
			this.textEdit1.EditValue = "Support.DravoRia";
			this.textEdit1.Location = new System.Drawing.Point(25, 70);
			this.textEdit1.Name = "textEdit1";
			this.textEdit1.Size = new System.Drawing.Size(288, 20);
			this.textEdit1.TabIndex = 2;
			// 
			// cJTLoadFromOutlook
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(345, 180);
			this.Controls.Add(this.textEdit1);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.simpleButton1);
			this.Name = "cJTLoadFromOutlook";
			this.Text = "cJTLoadFromOutlook";
			((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
