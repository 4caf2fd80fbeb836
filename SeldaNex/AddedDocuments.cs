/*
 * Shows a borderless, topmost confirmation dialog that lists the descriptions of the files about
 * to be added, and stores those files in the database through SaveDocuments. The constructor keeps
 * the caller's file list, builds the whole layout in code and wires OK and Cancel, which close the
 * modal dialog by setting DialogResult. SaveDocuments does not look at the dialog result. It sends
 * image extensions to one save object and all other files to another, and it fills the lists
 * behind AddedDocIds and AddedImgIds only when every file is saved.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using DevExpress.XtraEditors;

using JTWin32;
using JTDBConn;
using WELDEBEX;
using JTLib;
using QuadaNix;
using GalbeLor;

namespace SeldaNex
{
	public class AddedDocuments : DevExpress.XtraEditors.XtraForm
	{

		private DevExpress.XtraEditors.GroupControl grp_reg;

		/// <summary>
		/// Both id lists stay null until SaveDocuments finishes without throwing; they then hold
		/// the SavedDocObjects of the document and image save objects.
		/// </summary>
		private ArrayList al_added;
		private ArrayList al_addedimg;

		private System.Collections.Generic.List<ISYFileList> files;

		public ArrayList AddedImgIds
		{
			get { return al_addedimg; }
		}

		public ArrayList AddedDocIds
		{
			get { return al_added; }
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public AddedDocuments( List<ISYFileList> in_files )
		{
			// The caller's list is kept by reference: the listing below is built from it once,
			// while SaveDocuments reads it when called.
			this.files = in_files;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// OK and Cancel buttons. Using Ok and CancelButton not working for some reason, 
			// so adding own events.
			this.StartPosition = FormStartPosition.CenterParent;
	
			// Panel for OK or Cancel 
			cJTPanelControl buttonpanel = new cJTPanelControl();
			buttonpanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
			buttonpanel.Dock = DockStyle.Bottom;
			buttonpanel.Height = 45;

			// Add OK button
			SimpleButton bpbtnOk = new SimpleButton();
			bpbtnOk.Size = new System.Drawing.Size(60, 25);
			bpbtnOk.Location = new Point( 
				175,
				10
				);
			bpbtnOk.Text = cJTApplicationText.GetUserMessage("OK");
			bpbtnOk.Click += new EventHandler(this.btnok_Click);
			buttonpanel.Controls.Add(bpbtnOk);

			// Add Cancel button
			SimpleButton bpbtnCancel = new SimpleButton();
			bpbtnCancel.Size = new System.Drawing.Size(60, 25);
			bpbtnCancel.Location = new Point( 
				255,
				10
				);
			bpbtnCancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
			bpbtnCancel.Click += new EventHandler(this.btncancel_Click);
			buttonpanel.Controls.Add(bpbtnCancel);

			this.Size = new System.Drawing.Size(490,400);
			this.ClientSize = new System.Drawing.Size(490,400);

			// Remove titlebar and sysmenu
			this.ShowIcon = false;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ControlBox = false;
			this.CloseBox = false;
			// With no title bar or control box, the two buttons are the dialog's visible way to
			// close.
			this.FormBorderStyle = FormBorderStyle.None;
			this.TopMost = true;

			// Form
			grp_reg = new GroupControl();
			// Dock Fill overrides the size and location set on the next lines.
			grp_reg.Dock = DockStyle.Fill;
			grp_reg.Size = new System.Drawing.Size(320, 320);
			grp_reg.Location = new System.Drawing.Point( 0, 0 );
			grp_reg.Text = "Legger til følgende filer";

			// Build string list  from image files
			List<string> l_imgfiles = new List<string>();
			foreach ( ISYFileList l_file in this.files )
			{
				l_imgfiles.Add(l_file.description);
			}

			ListBoxControl imglist = new ListBoxControl();
			// Disabled so the list only displays the descriptions and takes no selection.
			imglist.Enabled = false;
			imglist.DataSource = l_imgfiles;
			imglist.Location = new System.Drawing.Point( 10, 40 );
			imglist.Size = new System.Drawing.Size(470,270);

			grp_reg.Controls.Add(imglist);

			// grp_reg is added before the bottom panel so that WinForms docks the panel first and
			// the filled group takes only the space above it; swapping these two lines lets the
			// group run under the buttons.
			this.Controls.Add(grp_reg);
			this.Controls.Add(buttonpanel);
		}

		private void btncancel_Click(object sender, EventArgs e)
		{
			// Setting DialogResult on a modal form closes it and becomes ShowDialog's return
			// value.
			this.DialogResult = DialogResult.Cancel;
		}

		private void btnok_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		public void SaveDocuments()
		{
			cJTSaveDocObject saveDoc = new cJTSaveDocObject(cActiveConn.ActiveConn);
			// Two save objects keep document ids and image ids apart, since each collects the ids
			// it saves in its own SavedDocObjects.
			cJTSaveDocObject saveImg = new cJTSaveDocObject(cActiveConn.ActiveConn);
			for ( int i = 0; i<this.files.Count; i++ )
			{
				// The privilege is checked once per file; without it the first file throws
				// "NoPrivilegies", while an empty list saves nothing and is never checked.
				if ( cStartData.CheckUpdatePriv( "dokument" ) )
				{
					int l_objid = 0;
					// The item's string form is taken as the file path. Example: "Scan.TIFF" gives
					// ".TIFF", then ".tiff", then "tiff" and goes to the IMAGE branch;
					// "Report.pdf" ends as "pdf" and is saved as DOCUMENT.
					string l_extension = System.IO.Path.GetExtension(files[i].ToString());
					l_extension = l_extension.ToLower();
					l_extension = l_extension.Replace(".","");

					string l_s_ok;
					if ( l_extension == "jpg" || l_extension == "jpeg" || l_extension == "bmp" || l_extension == "png" || l_extension == "tif" || l_extension == "tiff")
					{
						l_s_ok = saveImg.SaveNewDocFromFile(ref l_objid, "IMAGE", files[i].ToString());
						// SaveNewDocFromFile reports by string; anything but "OK" is thrown as
						// cDBException, which stops the loop and leaves the id lists unassigned.
						if ( l_s_ok != "OK" )
						{
							throw new cDBException( l_s_ok );
						}
					}
					else
					{
						l_s_ok = saveDoc.SaveNewDocFromFile(ref l_objid, "DOCUMENT", files[i].ToString());
						if ( l_s_ok != "OK" )
						{
							throw new cDBException( l_s_ok );
						}
					}
				}
				else
				{
					throw new Exception("NoPrivilegies");
				}
			}
			// Reached only when every file was saved.
			this.al_added = saveDoc.SavedDocObjects;
			this.al_addedimg = saveImg.SavedDocObjects;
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
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
