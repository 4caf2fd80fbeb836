/*
 * Edits text archive entries in a master grid, with rich-text fields in its detail panel. The
 * constructor fills dbval_object's DataSet from table t52tekst_arkiv, places the grid in a group
 * control and keeps the rich-text field named TEKST. When the focused row changes, each rich-text
 * field is saved for the old row and loaded for the new row by its tekst_k key. Save commits the
 * pending grid edit, records the focused row's data source index and begins a transaction before
 * base.Save.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using FDVLib;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Data;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVUserMessage;

namespace QuadaNix
{
	/// <summary>
	/// Summary description for cTextArchiveForm.
	/// </summary>
	public class cTextArchiveForm:cForm
	{
		cJTDetailGridControl	gridC_master;
		DevExpress.XtraEditors.GroupControl grp;
		ArrayList				a_detgrids;
		cJTRichEditControlRibbon rtf_action2;

		#region SetDetPanel
		protected override Boolean SetDetPanel()
		{
			Boolean b = base.SetDetPanel ();
			if (b)
			{
				Controls.Add(pan_detpanel);
			}
			return b;
		}
		#endregion

		public string ActiveTextID
		{
			get 
			{
				return ((ColumnView)gridC_master.MainView).GetDataRow(((ColumnView)gridC_master.MainView).FocusedRowHandle)["tekst_k"].ToString();
			}
		}
		
		public cJTRichEditControlRibbon RTFTextBox
		{
			get
			{
				return rtf_action2;
			}
		}



		public override bool Save()
		{
			// Pushes the open cell editor's value into the data row, so the last typed value is
			// part of the save.
			gridC_master.MainView.CloseEditor();
			gridC_master.MainView.UpdateCurrentRow();
			DataRow dr = ((ColumnView)gridC_master.MainView).GetDataRow(((ColumnView)gridC_master.MainView).FocusedRowHandle);

			// Stores the data source index rather than the view's row handle, which differs when
			// the grid is sorted or filtered.
			FormDSIndex=((ColumnView)gridC_master.MainView).GetDataSourceRowIndex(((ColumnView)gridC_master.MainView).FocusedRowHandle);
			formactiveconn.BeginTransaction();
			
			return base.Save ();

		}

		#region constructor
		public cTextArchiveForm(DatabaseHandler conn, cNodeType jtnode)
			: this(conn,jtnode,null)
		{
		}

		/// <summary>
		/// With no base(...) call, cForm's parameterless constructor runs, so the connection and
		/// data object are assigned here.
		/// </summary>
		public cTextArchiveForm(DatabaseHandler conn, cNodeType jtnode, string s_type) 
		{
			string s_string="OK";

			try
			{
				a_detgrids=new ArrayList();
				formactiveconn=conn;
				dbval_object=new cTextArchive(formactiveconn);

				DataSet ds_data = dbval_object.DSObject;
				// Any result other than "OK" is thrown as a DatabaseException, which the catch
				// below shows before disposing the form.
				s_string = formactiveconn.GetDataSet(ds_data ,"t52tekst_arkiv",cTextArchive.TextArchiveSelect);

				if (s_string!="OK") throw(new DatabaseException(s_string));

				grp = new DevExpress.XtraEditors.GroupControl();
				grp.Dock=System.Windows.Forms.DockStyle.Fill;
				grp.Text=cJTApplicationText.GetUserMessage("CODESFOR") + " " + jtnode.NodeName;

				DevExpress.XtraEditors.XtraUserControl XCntDetPanel  = new DevExpress.XtraEditors.XtraUserControl();
				gridC_master = new cJTDetailGridControl(formactiveconn, ref ds_data ,null, jtnode.ObjectCatType , 
					"",jtnode.ObjectCatType  ,false,815,false, ref XCntDetPanel);


				gridC_master.Dock=System.Windows.Forms.DockStyle.Fill;
				gridC_master.jtgridrowchanged+=new EventHandler(gridC_master_jtgridrowchanged);

				XCntDetPanel.Left=10;
				XCntDetPanel.Top=10;
				XCntDetPanel.Width=980;
				XCntDetPanel.Height=780;
				XCntDetPanel.Dock=DockStyle.Fill;
				grp.Controls.Add(XCntDetPanel);

				// The detail panel comes from the grid here, not from the base SetDetPanel.
				pan_detpanel = gridC_master.GridControlDetPanel;

				// If several fields are named TEKST the last one wins; if none is, rtf_action2
				// stays null and RTFTextBox returns null.
				for (int i=0; i<pan_detpanel.RTFEditRibbonFields.Count; i++)
				{
					if (((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[i]).Name=="TEKST")
						rtf_action2=(cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[i];

				}

				iformheight=800;
				iformwidth=1000;

				a_detgrids.Add(gridC_master);
				Controls.Add(grp);

			}
			catch(DatabaseException eDatabase)
			{
				cUserMessage.ShowMessage(eDatabase.DatabaseMessage);
				base.Dispose();
			}
			catch(Exception e)
			{
				if (e.Message=="DataNotFound") 
					base.Dispose();
				else if (e.Message=="NoPrivilegies") 
					base.Dispose();
				else
				{
					cUserMessage.ExceptionHandling(e);
					base.Dispose();
				}
			}

		}
		#endregion

		/// <summary>
		/// EventParameter is the new row and EventParameter2 the old one, and -1 means none. For
		/// each field, the old row is saved first and the new row is then loaded by tekst_k. For
		/// example, moving from row 2 to row 5 of a 10-row table saves row 2 and loads row 5, while
		/// a new index of 10 is skipped.
		/// </summary>
		private void gridC_master_jtgridrowchanged(object sender, System.EventArgs e)
		{
			try
			{
				cDetPanel ppan = gridC_master.GridControlDetPanel;
				if (ppan!=null && ppan.RTFEditRibbonFields!=null)
				{
					int i_newrow = Convert.ToInt32(((cJTEventArgs)e).EventParameter);
					int i_oldrow = Convert.ToInt32(((cJTEventArgs)e).EventParameter2);

					for (int i=0; i<ppan.RTFEditRibbonFields.Count; i++)
					{
						cJTRichEditControlRibbon rtf = (cJTRichEditControlRibbon)ppan.RTFEditRibbonFields[i];

						//lagre rtf-felt
						if (i_oldrow>-1)
						{
							// A transaction is begun for each rich-text field before its format
							// and text are written.
							formactiveconn.BeginTransaction();
							PostRTFFormat(rtf,i_oldrow);
							SaveRTFText(rtf,i_oldrow);
						}

						//hent rtf-felt
						if (i_newrow>-1 && dbval_object.DSObject.Tables[0].Rows.Count>i_newrow)
						{
							string s = "";
							if (dbval_object.DSObject.Tables[0].TableName.ToLower()=="t52tekst_arkiv")
							{
								s=dbval_object.DSObject.Tables[0].Rows[i_newrow]["tekst_k"].ToString();
							}

							// An empty key leaves the field as it was, without loading.
							if (s.Length>0)
							{
								GetOneRTFFieldData(rtf,i_newrow,s);
							}
						}
					}
				}
			}
			catch(Exception jex)
			{
				// Errors are only shown; the focus change is not undone.
				cUserMessage.ShowMessage(jex.Message);
			}
		}

	}
}
