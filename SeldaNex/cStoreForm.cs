/*
 * Shows a store record form that, on construction, checks the "lager" privilege and then creates a
 * new record or loads an existing one before building its detail panel. SetDetPanel finds the
 * detail grids by name and turns on grouping for several of them. It also hooks the reception grid
 * ("MOTTATTE_ART") and the withdrawal grid ("RES_STORE") to modal dialogs. Both dialogs share
 * obj_form, whose OK and Cancel buttons set its DialogResult. Their entered values are passed to
 * the cStore object in dbval_object. Save opens a transaction on the form connection before the
 * base save and reloads the detail panel only when b_corr_chg is set.
 */
namespace SeldaNex
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Windows.Forms;

	using DevExpress.XtraGrid;
	using DevExpress.XtraTreeList;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.Data.Filtering;
	using DevExpress.Utils;				// Contains FormatType used in FormatType-statement

	using JTDBConn;
	using WELDEBEX;
	using JTLib;
	using QuadaNix;
	using JTUserMessage;
	using System.Data.SqlClient;


	public class cStoreForm : cForm
	{
		/// <summary>
		/// Reception grid ("MOTTATTE_ART"); stays null until SetDetPanel finds it among the panel
		/// grids.
		/// </summary>
		cJTDetailGridControl  det_mott;
		/// <summary>
		/// Withdrawal grid ("RES_STORE"); set in SetDetPanel, like det_mott.
		/// </summary>
		cJTDetailGridControl  det_manuttak;
		/// <summary>
		/// Dialog shared by AddReception and AddManual; btn_Click and btn2_Click write its
		/// DialogResult, so it must be assigned before ShowDialog is called.
		/// </summary>
		cObjectWindow obj_form;
		private int i_jobsubform_index = -1;
		/// <summary>
		/// When true, a successful Save reloads the detail panel; Save sets it back to false
		/// whether the save succeeded or not.
		/// </summary>
		private bool b_corr_chg = false;

		public cStoreForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
			: base(conn, jtnode, s_category, s_objevent)
		{
			try
			{
				// An event string shorter than three characters makes Substring throw, which lands
				// in the general catch below and disposes the form; events not starting with "New"
				// or "Get" skip data loading and go straight to SetDetPanel.
				if (s_objevent.Substring(0, 3) == "New")
				{
					if (cStartData.CheckUpdatePriv("lager"))
					{
						NewData(FormCategory, FormObjectID);
					}
					else
					{
						throw (new Exception("NoPrivilegies"));
					}
				}
				else if (s_objevent.Substring(0, 3) == "Get")
				{
					if (cStartData.CheckSelectPriv("lager"))
					{
						// A null or empty object ID is handled the same way as a record that
						// GetData cannot find.
						if ((FormObjectID != null) && (FormObjectID.Length > 0))
						{
							if (!GetData(FormObjectID))
							{
								throw (new Exception("DataNotFound"));
							}
						}
						else
						{
							throw (new Exception("DataNotFound"));
						}
					}
					else
					{
						throw (new Exception("NoPrivilegies"));
					}
				}
				// A failed panel build disposes the form without showing any message.
				if (!SetDetPanel())
				{
					this.Dispose();
				}
			}
			catch (cDBException dbex)
			{
				// Database errors show their message but leave the form undisposed.
				cUserMessage.ShowMessage(dbex.JTMessage);
			}
			catch (Exception Ex)
			{
				// The cases are told apart only by the exception message text, so these strings
				// must match the ones thrown above.
				if (Ex.Message == "DataNotFound")
				{
					this.Dispose();
				}
				else if (Ex.Message == "NoPrivilegies")
				{
					// CancelFormShow is set only for the "NoPrivilegies" message.
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
					this.Dispose();
					CancelFormShow = true;
				}
				else
				{
					cUserMessage.ExceptionHandling(Ex);
					this.Dispose();
				}
			}
		}
 
		protected override bool SetDetPanel()
		{
			
			
			// Grids are only wired after the base class has built pan_detpanel; if that fails,
			// nothing below runs.
			bool retvalue = base.SetDetPanel();
			if (retvalue)
			{
				pan_detpanel.jtdetpaneldataupdated +=
					new EventHandler(pan_detpanel_jtdetpaneldataupdated);

				this.Controls.Add(pan_detpanel);
				for (int i = 0; i<pan_detpanel.ListGrids.Count; i++)
				{

					// Grid names are upper-cased before comparison, so "Res_Store" and "RES_STORE"
					// both match.
					string ss = ((Control)pan_detpanel.ListGrids[i]).Name.ToUpper();
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "MOTTATTE_ART")
					{
						det_mott = (QuadaNix.cJTDetailGridControl)pan_detpanel.ListGrids[i];
						det_mott.jtgridpredelete += new EventHandler(det_mott_jtgridpredelete);
						det_mott.jtcreaterowevent += new EventHandler(det_mott_jtcreaterowevent);
					}
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "NC_JOBB")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel = true;
				
					}					
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "USED_RES")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel = true;
				
					}					
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PLANNED_RES")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel = true;
				
					}					
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "RES_STORE")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel = true;
						det_manuttak = (QuadaNix.cJTDetailGridControl)pan_detpanel.ListGrids[i];
						det_manuttak.jtcreaterowevent += new EventHandler(det_req_jtcreaterowevent);
						// The parameter must be exactly "true"; any other value leaves the
						// requisition columns editable.
						if (cStartData.GetJTParameter("AUT_REQ")=="true")
						{
							
							cJTGridView view = (cJTGridView)det_manuttak.DefaultView;
							for (int k = 0; k < view.Columns.Count; k++)
							{
								// Matches any column whose name contains "REKVISISJON" in any
								// letter case, e.g. "Rekvisisjon_nr".
								if (view.Columns[k].Name.ToUpper().IndexOf("REKVISISJON") > -1)
								{
									view.Columns[k].OptionsColumn.ReadOnly = true;
									view.Columns[k].OptionsColumn.AllowEdit = false;
								}
							}
						}
					}

					// "MOTTATTE_ART" is matched a second time here only to turn on its group
					// panel; its events are wired in the first check.
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "MOTTATTE_ART")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel = true;
				
					}					
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "STORE_TOOLS")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel = true;
				
					}					
				}
			}

			return(retvalue);
		}

        private void det_req_jtcreaterowevent(object sender, EventArgs e)
		{
			AddManual();
		}
		private void det_mott_jtcreaterowevent(object sender, EventArgs e)
		{
			AddReception();

		}

		/// <summary>
		/// A row may be deleted only when its laget_fra is "MANUAL" and the current user equals the
		/// database owner, ignoring case; either failure throws a cDBException with a user message.
		/// For example, a manual row deleted by the owner only triggers the DELETEMANMOTTAK notice.
		/// </summary>
		private void det_mott_jtgridpredelete(object sender, EventArgs e)
		{
			DataRow sqlrow = ((FDVSQL.cJTEventArgs)e).EventNode.NodeRow;
			if (sqlrow["laget_fra"].ToString() != "MANUAL")
			{
				throw(new cDBException(cJTApplicationText.GetUserMessage("CANNOTDELEMOTT")));
			}
			if (cStartData.JTUser.ToLower()!= cStartData.DBOwner.ToLower())
			{
				
				throw(new cDBException(cJTApplicationText.GetUserMessage("ONLYUSERJTDELETE")));

			}
			else
			{
				cUserMessage.ShowMessage((cJTApplicationText.GetUserMessage("DELETEMANMOTTAK")));
			}
		}
		/// <summary>
		/// Opens the "NYMOTTAK" static dialog in "New" mode and finds its editors by control name;
		/// art2_Validating checks the article as the user leaves that field.
		/// </summary>
		public void AddReception()
		{
			
			obj_form = new cObjectWindow(formactiveconn,
				"0",
				"STATIC",
				"NYMOTTAK",
				"New");

			if (obj_form != null)
			{
				cJTButton okbtn = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
				cJTButton cancelbtn = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
				cJTTextEdit nybest = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYBEST");
				cJTCodeTextEdit nyart = (cJTCodeTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYART");
				cJTTextEdit okmaeng = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYANT");
				cJTTextEdit nybesk = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYBESK");
				nyart.Validating += new System.ComponentModel.CancelEventHandler(this.art2_Validating);

                string autmott = cStartData.GetJTParameter("AUT_MOTTAK");
				cJTLabel nybestlabel;
				// With AUT_MOTTAK "true", the order number editor and its label are hidden, but
				// its value is still read after OK.
				if (autmott=="true")
				{
					nybestlabel = (cJTLabel)((cStaticForm)obj_form.ObjectForm).GetControl("LABEL_NYBEST");
					nybest.Visible = false;
					nybestlabel.Visible = false;
				}

				// Set Dataeditor for antaltext
				if (okmaeng != null)
				{
					okmaeng.Properties.DisplayFormat.FormatType = FormatType.Numeric;
				}

				cJTTextEdit pristxt = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYPRIS");
				if (pristxt != null)
				{
					pristxt.Properties.DisplayFormat.FormatType = FormatType.Numeric;
				}


				if (okbtn != null)
				{
					okbtn.Click += new EventHandler(btn_Click);
				}
				if (cancelbtn != null)
				{
					cancelbtn.Click += new EventHandler(btn2_Click);
				}

		
				// Values are collected only on OK, and only when the order number editor exists;
				// otherwise nothing is added.
				if (obj_form.ShowDialog()==DialogResult.OK)
				{
					if (nybest != null)
					{
						string ordno = "";
						string artno = "";
						string art1no = "";
						double smttxt = 0;
						double pristxtdbl = 0;

						if (nybest.EditValue != null)
						{
							ordno = nybest.EditValue.ToString();
						}
						if (nyart.EditValue != null)
						{
							art1no = nyart.EditValue.ToString();
						}
						if (nybesk.EditValue != null)
						{
							artno = nybesk.EditValue.ToString();
						}
						if (okmaeng.EditValue != null)
						{
							 // A non-numeric quantity such as "abc" leaves smttxt at 0 rather than
							 // failing.
							 double.TryParse(okmaeng.EditValue.ToString(), out smttxt);
                        }
                        if (pristxt.EditValue != null)
						{
							 pristxtdbl = Convert.ToDouble(pristxt.EditValue);
						}

						// The article is checked again after the dialog closes, because a
						// "NOTVALID" result from GetArticleName means the reception must not be
						// added.
						string art1noname = cCommonSQL.GetArticleName(formactiveconn, art1no);
						if (art1noname=="NOTVALID")
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDART")); 
						}
						else
						{
							((cStore)this.dbval_object).AddReceivement(ordno, art1no, smttxt
								,pristxtdbl, "", artno);
						}

					}
				}
			}
		}
		/// <summary>
		/// Setting Cancel keeps focus in the article editor until a valid article is entered; an
		/// empty value is allowed through.
		/// </summary>
		private void art2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			cJTCodeTextEdit art1 = (cJTCodeTextEdit)sender;
			if (art1.EditValue != null)
			{
				string art1no = cCommonSQL.GetArticleName(formactiveconn, art1.EditValue.ToString());
				if (art1no=="NOTVALID")
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDART")); 
					e.Cancel = true;
				}


			}

		}
		/// <summary>
		/// Opens the "NYUTTAK" dialog for a manual withdrawal; art_Validating checks both the
		/// article and its stock.
		/// </summary>
		public void AddManual()
		{
			
			obj_form = new cObjectWindow(formactiveconn,
				"0",
				"STATIC",
				"NYUTTAK",
				"New");

			if (obj_form != null)
			{
				cJTButton okbtn = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
				cJTButton cancelbtn = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
				cJTTextEdit nyreq = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYREQ");
				cJTCodeTextEdit nyart = (cJTCodeTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYART");
				cJTTextEdit okmaeng = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYANT");
				cJTDateEdit nydato = (cJTDateEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYDATO");
				cJTTextEdit nybesk = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYBESK");
				nyart.Validating += new System.ComponentModel.CancelEventHandler(this.art_Validating);

				
				string autreq = cStartData.GetJTParameter("AUT_REQ");
				// With AUT_REQ "true", the requisition field and its label are hidden, matching
				// the read-only requisition columns set in SetDetPanel.
				if (autreq=="true")
				{
					cJTLabel nyreqlabel = (cJTLabel)((cStaticForm)obj_form.ObjectForm).GetControl("LABEL_NYREQ");
					nyreq.Visible = false;
					nyreqlabel.Visible = false;
				}


				// Set Dataeditor for antaltext
				if (okmaeng != null)
				{
					okmaeng.Properties.DisplayFormat.FormatType = FormatType.Numeric;
				}

				if (okbtn != null)
				{
					okbtn.Click += new EventHandler(btn_Click);
				}
				if (cancelbtn != null)
				{
					cancelbtn.Click += new EventHandler(btn2_Click);
				}

		
				if (obj_form.ShowDialog()==DialogResult.OK)
				{
					if (nyreq != null)
					{
						string reqno = "";
						string artno = "";
						string artname = "";
						double smttxt = 0;
						// The date defaults to the current time when the date editor is empty.
						DateTime datotxt = System.DateTime.Now;

						if (nyreq.EditValue != null)
						{
							reqno = nyreq.EditValue.ToString();
						}
						if (nyart.EditValue != null)
						{
							artno = nyart.EditValue.ToString();
						}
						if (nybesk.EditValue != null)
						{
							artname = nybesk.EditValue.ToString();
						}
						if (okmaeng.EditValue != null)
						{
							 double.TryParse(okmaeng.EditValue.ToString(), out smttxt);
						}
						if (nydato.EditValue != null)
						{
							 datotxt = nydato.DateTime;
						}

						// A withdrawal is added only when an article number was entered; no name
						// lookup is repeated here, unlike AddReception.
						if (artno.Length>0)
						{
							((cStore)this.dbval_object).AddManual(reqno, 
								artno, smttxt,datotxt, artname); 
						}

					}
				}
			}
		}
		private void art_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			cJTCodeTextEdit art1 = (cJTCodeTextEdit)sender;
			if (art1.EditValue != null)
			{
				string art1no = cCommonSQL.GetArticleName(formactiveconn, art1.EditValue.ToString());
				if (art1no=="NOTVALID")
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDART")); 
					e.Cancel = true;
				}

				// Stock is checked even after an invalid-article message; for example, an
				// available amount of 0 clears the editor and blocks leaving it.
				if (cStore.AmountAvailable(formactiveconn, art1.EditValue.ToString(), this.FormObjectID) < 1)
				{
					MessageBox.Show(cJTApplicationText.GetUserMessage("NOTINSTORE")); 
					art1.EditValue = null;
					e.Cancel = true;
	
				}
			}

		}
		/// <summary>
		/// ShowDialog in AddReception and AddManual reports the DialogResult set by these two
		/// handlers.
		/// </summary>
		private void btn_Click(object sender, EventArgs e)
		{
			obj_form.DialogResult = DialogResult.OK;
		}
		private void btn2_Click(object sender, EventArgs e)
		{
			obj_form.DialogResult = DialogResult.Cancel;
		}

		public override bool Save()
		{
			if (cStartData.CheckUpdatePriv("lager"))
			{
				// The transaction is opened before base.Save, so the save runs inside it; it is
				// neither committed nor rolled back in this method.
				this.formactiveconn.BeginTransaction();
				bool retvalue =  base.Save();
				if ((retvalue)&&(b_corr_chg))
				{

					pan_detpanel.UpdatePanelData(
						this.FormObjectID,
						this.FormCategory,FormObjectPropType);
				}
				b_corr_chg = false;
				return (retvalue);
			}
			else
			{
				// Without update privilege, the user is told and false is returned, with no
				// transaction opened.
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV")); 
				return false;
			}
		}
       
        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
		{
		}
	}
}
