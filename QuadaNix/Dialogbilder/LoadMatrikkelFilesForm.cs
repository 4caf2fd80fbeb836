/*
 * Dialog that collects a ground-property file path, a building file path and a version
 * description, and hands them back through read-only properties. The browse buttons fill the two
 * path boxes from an open-file dialog. Cancel closes the form with DialogResult.Cancel. OK closes
 * it with DialogResult.OK only after these pass in order: two update-privilege checks, a non-empty
 * and existing path for each file, and a Yes on a warning prompt. Until then the form stays open.
 * Read the properties after ShowDialog returns OK, because they read the current edit text
 * directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using DevExpress.XtraEditors;

using FDVLib;
using WelriLix;
using FDVUserMessage;

namespace QuadaNix.Dialogbilder
{
	public class LoadMatrikkelFilesForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.SimpleButton okButton;
		private DevExpress.XtraEditors.SimpleButton cancelButton;
		private DevExpress.XtraEditors.LabelControl matrikkelVersionDescriptionLabel;
		private DevExpress.XtraEditors.TextEdit matrikkelVersionDescriptionEdit;
		private DevExpress.XtraEditors.LabelControl groundPropertyMatrikkelFileLabel;
		private DevExpress.XtraEditors.TextEdit groundPropertyMatrikkelFileEdit;
		private DevExpress.XtraEditors.SimpleButton groundPropertyMatrikkelFileButton;
		private DevExpress.XtraEditors.LabelControl buildingMatrikkelFileLabel;
		private DevExpress.XtraEditors.TextEdit buildingMatrikkelFileEdit;
		private DevExpress.XtraEditors.SimpleButton buildingMatrikkelFileButton;
		
		#region Public properties
		
		public string BuildingMatrikkelFileName
		{
			// Returns the text as typed, so it is empty if nothing was chosen; only after OK is it
			// known to be non-empty and to exist on disk.
			get { return buildingMatrikkelFileEdit.Text; }
		}
		
		public string GroundPropertyMatrikkelFileName
		{
			get { return groundPropertyMatrikkelFileEdit.Text; }
		}
		
		public string MatrikkelVersionDescription
		{
			// The description is never validated, so it can be empty even after OK.
			get { return matrikkelVersionDescriptionEdit.Text; }
		}
		
		#endregion Public properties
		
		#region Constructors and destructor
		
		public LoadMatrikkelFilesForm()
		{
			InitializeComponent();
			
			// Must follow InitializeComponent, because it replaces the designer's English texts
			// and adds images to controls created there.
			LocalizeForm();
		}
		
		private void LocalizeForm()
		{
			this.Icon = cFDVImageRes.GetJTIcon("ISY_Eiendom");
			this.groundPropertyMatrikkelFileButton.Image = cFDVImageRes.GetJTImage("NewSmall");
			this.buildingMatrikkelFileButton.Image = cFDVImageRes.GetJTImage("NewSmall");
			
			this.Text = cJTApplicationText.GetUserMessage("LoadMatrikkelFilesFormText");
			this.groundPropertyMatrikkelFileLabel.Text = cJTApplicationText.GetUserMessage("LoadMatrikkelFilesGroundPropertyMatrikkelFile");
			this.buildingMatrikkelFileLabel.Text = cJTApplicationText.GetUserMessage("LoadMatrikkelFilesBuildingMatrikkelFile");
			this.matrikkelVersionDescriptionLabel.Text = cJTApplicationText.GetUserMessage("LoadMatrikkelFilesMatrikkelVersionDescription");
			this.okButton.Text = cJTApplicationText.GetUserMessage("OK");
			this.cancelButton.Text = cJTApplicationText.GetUserMessage("CANCEL");
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#endregion Constructors and destructor
		
		#region Designer generated code
		
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.okButton = new DevExpress.XtraEditors.SimpleButton();
			this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.matrikkelVersionDescriptionLabel = new DevExpress.XtraEditors.LabelControl();
			this.matrikkelVersionDescriptionEdit = new DevExpress.XtraEditors.TextEdit();
			this.groundPropertyMatrikkelFileLabel = new DevExpress.XtraEditors.LabelControl();
			this.groundPropertyMatrikkelFileEdit = new DevExpress.XtraEditors.TextEdit();
			this.groundPropertyMatrikkelFileButton = new DevExpress.XtraEditors.SimpleButton();
			this.buildingMatrikkelFileLabel = new DevExpress.XtraEditors.LabelControl();
			this.buildingMatrikkelFileEdit = new DevExpress.XtraEditors.TextEdit();
			this.buildingMatrikkelFileButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.matrikkelVersionDescriptionEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groundPropertyMatrikkelFileEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buildingMatrikkelFileEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(150, 130);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(100, 23);
			this.okButton.TabIndex = 9;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(305, 130);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(100, 23);
			this.cancelButton.TabIndex = 0;
			this.cancelButton.Text = "Cancel";
			// 
			// matrikkelVersionDescriptionLabel
			// 
			this.matrikkelVersionDescriptionLabel.Location = new System.Drawing.Point(20, 80);
			this.matrikkelVersionDescriptionLabel.Name = "matrikkelVersionDescriptionLabel";
			this.matrikkelVersionDescriptionLabel.Size = new System.Drawing.Size(139, 13);
			this.matrikkelVersionDescriptionLabel.TabIndex = 7;
			this.matrikkelVersionDescriptionLabel.Text = "Matrikkel version description:";
			// 
			// matrikkelVersionDescriptionEdit
			// 
			this.matrikkelVersionDescriptionEdit.Location = new System.Drawing.Point(195, 77);
			this.matrikkelVersionDescriptionEdit.Name = "matrikkelVersionDescriptionEdit";
			this.matrikkelVersionDescriptionEdit.Size = new System.Drawing.Size(320, 20);
			this.matrikkelVersionDescriptionEdit.TabIndex = 8;
			// 
			// groundPropertyMatrikkelFileLabel
			// 
			this.groundPropertyMatrikkelFileLabel.Location = new System.Drawing.Point(20, 20);
			this.groundPropertyMatrikkelFileLabel.Name = "groundPropertyMatrikkelFileLabel";
			this.groundPropertyMatrikkelFileLabel.Size = new System.Drawing.Size(169, 13);
			this.groundPropertyMatrikkelFileLabel.TabIndex = 1;
			this.groundPropertyMatrikkelFileLabel.Text = "Matrikkel file for ground properties:";
			// 
			// groundPropertyMatrikkelFileEdit
			// 
			this.groundPropertyMatrikkelFileEdit.Location = new System.Drawing.Point(195, 17);
			this.groundPropertyMatrikkelFileEdit.Name = "groundPropertyMatrikkelFileEdit";
			this.groundPropertyMatrikkelFileEdit.Size = new System.Drawing.Size(320, 20);
			this.groundPropertyMatrikkelFileEdit.TabIndex = 2;
			// 
			// groundPropertyMatrikkelFileButton
			// 
			this.groundPropertyMatrikkelFileButton.Location = new System.Drawing.Point(514, 17);
			this.groundPropertyMatrikkelFileButton.Name = "groundPropertyMatrikkelFileButton";
			this.groundPropertyMatrikkelFileButton.Size = new System.Drawing.Size(25, 20);
			this.groundPropertyMatrikkelFileButton.TabIndex = 3;
			this.groundPropertyMatrikkelFileButton.Click += new System.EventHandler(this.GroundPropertyMatrikkelFileButton_Click);
			// 
			// buildingMatrikkelFileLabel
			// 
			this.buildingMatrikkelFileLabel.Location = new System.Drawing.Point(20, 50);
			this.buildingMatrikkelFileLabel.Name = "buildingMatrikkelFileLabel";
			this.buildingMatrikkelFileLabel.Size = new System.Drawing.Size(124, 13);
			this.buildingMatrikkelFileLabel.TabIndex = 4;
			this.buildingMatrikkelFileLabel.Text = "Matrikkel file for buildings:";
			// 
			// buildingMatrikkelFileEdit
			// 
			this.buildingMatrikkelFileEdit.Location = new System.Drawing.Point(195, 47);
			this.buildingMatrikkelFileEdit.Name = "buildingMatrikkelFileEdit";
			this.buildingMatrikkelFileEdit.Size = new System.Drawing.Size(320, 20);
			this.buildingMatrikkelFileEdit.TabIndex = 5;
			// 
			// buildingMatrikkelFileButton
			// 
			this.buildingMatrikkelFileButton.Location = new System.Drawing.Point(514, 47);
			this.buildingMatrikkelFileButton.Name = "buildingMatrikkelFileButton";
			this.buildingMatrikkelFileButton.Size = new System.Drawing.Size(25, 20);
			this.buildingMatrikkelFileButton.TabIndex = 6;
			this.buildingMatrikkelFileButton.Click += new System.EventHandler(this.BuildingMatrikkelFileButton_Click);
			// 
			// LoadMatrikkelFilesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(559, 175);
			this.Controls.Add(this.buildingMatrikkelFileEdit);
			this.Controls.Add(this.groundPropertyMatrikkelFileEdit);
			this.Controls.Add(this.matrikkelVersionDescriptionEdit);
			this.Controls.Add(this.buildingMatrikkelFileLabel);
			this.Controls.Add(this.groundPropertyMatrikkelFileLabel);
			this.Controls.Add(this.matrikkelVersionDescriptionLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.buildingMatrikkelFileButton);
			this.Controls.Add(this.groundPropertyMatrikkelFileButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoadMatrikkelFilesForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Load matrikkel files";
			((System.ComponentModel.ISupportInitialize)(this.matrikkelVersionDescriptionEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groundPropertyMatrikkelFileEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buildingMatrikkelFileEdit.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		#endregion Designer generated code
		
		#region Private methods
		
		private void BuildingMatrikkelFileButton_Click(object sender, System.EventArgs e)
		{
			// The using block disposes the picker after each browse; cancelling it leaves the
			// previous path untouched.
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				// The first entry is the default, so .xlsx files show first, but the second entry
				// lets any file through.
				openFileDialog.Filter = "Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";

				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					buildingMatrikkelFileEdit.Text = openFileDialog.FileName;
				}
			}
		}

		private void GroundPropertyMatrikkelFileButton_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.Filter = "Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";

				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					groundPropertyMatrikkelFileEdit.Text = openFileDialog.FileName;
				}
			}
		}
		
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// Check privilege
			if (!cStartData.CheckUpdatePriv("GRUNNEIENDOMMER"))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"),cStartData.JTAppMainName);
				return;
			}
			
			if (!cStartData.CheckUpdatePriv("EBA"))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"),cStartData.JTAppMainName);
				return;
			}
			
			// Checks run ground property first, then building, and stop at the first failure, so
			// the user sees one message at a time; the empty check comes first to give its own
			// message.
			if (groundPropertyMatrikkelFileEdit.Text.Length == 0)
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LoadMatrikkelFilesGroundPropertyFileNotGiven"),cStartData.JTAppMainName);
				return;
			}
			if (!File.Exists(groundPropertyMatrikkelFileEdit.Text))
			{
				// The entered path is passed to string.Format, so it appears wherever the message
				// template places {0}.
				cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("LoadMatrikkelFilesGroundPropertyFileDoesNotExist"),groundPropertyMatrikkelFileEdit.Text),cStartData.JTAppMainName);
				return;
			}
			
			if (buildingMatrikkelFileEdit.Text.Length == 0)
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LoadMatrikkelFilesBuildingFileNotGiven"),cStartData.JTAppMainName);
				return;
			}
			if (!File.Exists(buildingMatrikkelFileEdit.Text))
			{
				cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("LoadMatrikkelFilesBuildingFileDoesNotExist"),buildingMatrikkelFileEdit.Text),cStartData.JTAppMainName);
				return;
			}
			
			// Button2 makes No the default, so pressing Enter cancels rather than confirms.
			if (XtraMessageBox.Show(cJTApplicationText.GetUserMessage("LoadMatrikkelFilesSaveWarning"),cStartData.JTFormTitle,
			                  MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2) == DialogResult.No)
			{
				return;
			}

			// Setting DialogResult on a modal form closes it and makes ShowDialog return OK; every
			// earlier return leaves the form open for corrections.
			DialogResult = DialogResult.OK;
		}

		#endregion Private methods
	}
}
