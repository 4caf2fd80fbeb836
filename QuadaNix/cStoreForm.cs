/*
 * Opens a store record and lets the user add receptions and manual withdrawals to it through modal
 * dialogs. The constructor either creates or loads the record, depending on privileges and the
 * event prefix, and then calls SetDetPanel. SetDetPanel hooks row creation in the MOTTATTE_ART
 * grid to AddReception and in the RES_STORE grid to AddManual. Both dialogs are held in the shared
 * obj_form field, and the OK and Cancel handlers close whichever dialog was assigned there last.
 * Validated values are passed to the cStore in dbval_object.
 */
using System;
using System.Windows.Forms;
using FDVLib;
using DevExpress.XtraEditors;
using DevExpress.Data;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVUserMessage;
using DevExpress.XtraEditors.Repository;
using SeldaNex;


namespace QuadaNix
{
	/// <summary>
	/// Summary description for StoreForm.
	/// </summary>
	public class cStoreForm:cForm
	{
		int i_jobsubform_index=-1;

		/// <summary>
		/// When true after a successful save, the detail panel is reloaded; Save clears it after
		/// every privileged save.
		/// </summary>
		bool					b_corr_chg=false;
		cJTDetailGridControl det_mott;
		cJTDetailGridControl det_manuttak;
		/// <summary>
		/// Set by AddReception and AddManual before ShowDialog; btn_Click and btn2_Click act on
		/// whichever dialog was assigned here last.
		/// </summary>
		cObjectWindow obj_form;

		#region SetDetPanel
		/// <summary>
		/// Only when the base call returns true is the panel added and its grids hooked; the flag
		/// is returned unchanged, and the constructor disposes the form on false.
		/// </summary>
		protected override Boolean SetDetPanel()
		{
			Boolean b = base.SetDetPanel ();
			if (b)
			{
				pan_detpanel.jtdetpaneldataupdated+=new EventHandler(pan_detpanel_jtdetpaneldataupdated);
				Controls.Add(pan_detpanel);

				// Grids are matched on the upper-cased control name, so "Res_Store" is treated the
				// same as "RES_STORE".
				for (int i=0;i<pan_detpanel.ListGrids.Count;i++)
				{
					string st = ((Control)pan_detpanel.ListGrids[i]).Name.ToUpper();

					//kobler eventhandler for når gridet får nye rader
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "MOTTATTE_ART")
					{
						det_mott=(cJTDetailGridControl)pan_detpanel.ListGrids[i];
						// The predelete handler can stop a deletion by throwing.
						det_mott.jtgridpredelete+=new EventHandler(det_mott_jtgridpredelete);
						det_mott.jtcreaterowevent+=new EventHandler(det_mott_jtcreaterowevent);
					}
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "NC_JOBB")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel=true;
					}
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "USED_RES")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel=true;
					}
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PLANNED_RES")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel=true;
					}
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "RES_STORE")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel=true;

						det_manuttak=(cJTDetailGridControl)pan_detpanel.ListGrids[i];
						// A new row in RES_STORE is entered through the AddManual dialog.
						det_manuttak.jtcreaterowevent+=new EventHandler(det_req_jtcreaterowevent);

						//manuelle uttak er ikke rekvisisjoner
						if (cStartData.GetJTParameter("AUT_REQ")=="true")
						{
							// Runs only when parameter AUT_REQ is exactly "true": every column
							// whose upper-cased name contains REKVISISJON, such as
							// "KOL_REKVISISJON_NR", becomes read-only and not editable.
							cJTGridView jgv = (cJTGridView)det_manuttak.DefaultView;
							for (int j=0;j<jgv.Columns.Count;j++)
							{
								if (jgv.Columns[j].Name.ToUpper().IndexOf("REKVISISJON")>-1)
								{
								jgv.Columns[j].OptionsColumn.ReadOnly=true;
								jgv.Columns[j].OptionsColumn.AllowEdit=false;
								}
							}
						}

					}
					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "MOTTATTE_ART")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel=true;
					}

					if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "STORE_TOOLS")
					{
						((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel=true;
					}
				}
			}
			
			return b;
		}
		#endregion

		#region row-add
		void det_req_jtcreaterowevent(object sender, EventArgs e)
		{
			AddManual();
		}

		void det_mott_jtcreaterowevent(object sender, EventArgs e)
		{
			AddReception();
		}

		/// <summary>
		/// Blocks the delete by throwing unless laget_fra is "MANUAL" and the user equals the
		/// database owner, ignoring case. The origin is checked first, so a non-manual row gives
		/// CANNOTDELEMOTT even for the owner. The message is shown only when both checks pass.
		/// </summary>
		private void det_mott_jtgridpredelete(object sender, EventArgs e)
		{
			if (((cJTEventArgs)e).EventNode.NodeRow["laget_fra"].ToString()!="MANUAL")
			{
				throw (new DatabaseException(cJTApplicationText.GetUserMessage("CANNOTDELEMOTT")));
			}

			if (cStartData.JTUser.ToLower() != cStartData.DBOwner.ToLower())
			{
				throw (new DatabaseException(cJTApplicationText.GetUserMessage("ONLYUSERJTDELETE")));
			}

			cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DELETEMANMOTTAK"));

		}

		#region manuall add
		/// <summary>
		/// Builds the static NYMOTTAK form and looks up its controls by name. It shows the form
		/// modally and, on OK, reads the fields, checks the article again and calls AddReceivement
		/// with an empty string in the fifth argument.
		/// </summary>
		public void AddReception()
		{
			//ny mottaksform
			obj_form = new cObjectWindow(formactiveconn,"0","STATIC","NYMOTTAK","New");

			if (obj_form!=null)
			{
				//felter
				cJTButton btnok = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
				cJTButton btnnei = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
				cJTTextEdit NyBestTxt = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYBEST");
				cJTCodeTextEdit NyArtTxt = (cJTCodeTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYART");
				cJTTextEdit NyAntTxt = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYANT");
				cJTTextEdit NyBeskTxt = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYBESK");

				// Cancelling in the handler keeps focus in the article field until a known code is
				// entered.
				NyArtTxt.Validating+=new System.ComponentModel.CancelEventHandler(art2_Validating);

				// When AUT_MOTTAK is "true" the order field and its label are only hidden, so the
				// field is still read below and a null value becomes an empty order number.
				if (cStartData.GetJTParameter("AUT_MOTTAK")=="true")
				{
					cJTLabel lblNyBest = (cJTLabel)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("LABEL_NYBEST");
					NyBestTxt.Visible=false;
					lblNyBest.Visible=false;
				}

				//Sett antall og pris til numerisk format
				if (NyAntTxt!=null)
					NyAntTxt.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
				cJTTextEdit NyPrisTxt = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYPRIS");
				if (NyPrisTxt!=null)
					NyPrisTxt.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;

				//eventhandler
				if (btnok!=null)
					btnok.Click+=new EventHandler(btn_Click);
				if (btnnei!=null)
					btnnei.Click+=new EventHandler(btn2_Click);

				// OK is returned only through btn_Click setting DialogResult on obj_form.
				if (obj_form.ShowDialog()==DialogResult.OK)
				{
					// The whole save step depends on the order field control having been found.
					if (NyBestTxt!=null)
					{
						string s_best="";
						string s_art="";
						string s_beskrivning="";
						double s_antall=0;
						double s_pris=0;

						if (NyBestTxt.EditValue!=null)
							s_best=NyBestTxt.EditValue.ToString();
						if (NyArtTxt.EditValue!=null)
							s_art=NyArtTxt.EditValue.ToString();
						if (NyBeskTxt.EditValue!=null)
							s_beskrivning=NyBeskTxt.EditValue.ToString();
						if (NyAntTxt.EditValue!=null)
							double.TryParse(NyAntTxt.EditValue.ToString(),out s_antall);
						if (NyPrisTxt.EditValue!=null)
							s_pris=Convert.ToDouble(NyPrisTxt.EditValue);
						// A "NOTVALID" result shows a message and returns without saving anything.
						if (cCommonSQL.GetArticleName(formactiveconn,s_art)=="NOTVALID")
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDART"));
							return;
						}
						((cStore)dbval_object).AddReceivement(s_best,s_art,s_antall,s_pris,"",s_beskrivning);
					}
				}
			}
		}

		/// <summary>
		/// Checks only that the article exists; an empty (null) value passes.
		/// </summary>
		void art2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			cJTCodeTextEdit art=(cJTCodeTextEdit)sender;
			if (art.EditValue!=null)
			{
				if (cCommonSQL.GetArticleName(formactiveconn,art.EditValue.ToString())=="NOTVALID")
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDART"));
					e.Cancel=true;
				}
			}
		}

		/// <summary>
		/// Same pattern as AddReception, using the NYUTTAK form. The requisition field is hidden
		/// when AUT_REQ is "true". The date defaults to now when the date edit is empty, and
		/// nothing is saved unless an article code was entered.
		/// </summary>
		public void AddManual()
		{

			//ny uttaksform
			obj_form = new cObjectWindow(formactiveconn,"0","STATIC","NYUTTAK","New");

			if (obj_form!=null)
			{
				//felter
				cJTButton btnok = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
				cJTButton btnnei = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
				cJTTextEdit NyReqTxt = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYREQ");
				cJTCodeTextEdit NyArtTxt = (cJTCodeTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYART");
				cJTTextEdit NyAntTxt = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYANT");
				SeldaNex.cJTDateEdit NyDatoTxt = (SeldaNex.cJTDateEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYDATO");
				cJTTextEdit NyBeskTxt = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYBESK");

				NyArtTxt.Validating+=new System.ComponentModel.CancelEventHandler(art_Validating);
				if (cStartData.GetJTParameter("AUT_REQ")=="true")
				{
					cJTLabel lblNyreq = (cJTLabel)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("LABEL_NYREQ");
					NyReqTxt.Visible=false;
					lblNyreq.Visible=false;
				}


				//Sett antall til numerisk format
				if (NyAntTxt!=null)
					NyAntTxt.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;

				//eventhandler
				if (btnok!=null)
					btnok.Click+=new EventHandler(btn_Click);
				if (btnnei!=null)
					btnnei.Click+=new EventHandler(btn2_Click);

				if (obj_form.ShowDialog()==DialogResult.OK)
				{
					if (NyReqTxt!=null)
					{
						string s_req="";
						string s_art="";
						string s_beskrivning="";
						double s_antall=0;
						// Used unless the date edit holds a value.
						DateTime s_dato=DateTime.Now;
						if (NyReqTxt.EditValue!=null)
							s_req=NyReqTxt.EditValue.ToString();
						if (NyArtTxt.EditValue!=null)
							s_art=NyArtTxt.EditValue.ToString();
						if (NyBeskTxt.EditValue!=null)
							s_beskrivning=NyBeskTxt.EditValue.ToString();
						if (NyAntTxt.EditValue!=null)
							double.TryParse(NyAntTxt.EditValue.ToString(),out s_antall);
						if (NyDatoTxt.EditValue!=null)
							s_dato=NyDatoTxt.DateTime;

						// An empty article code ends the method silently, without a message.
						if (s_art.Length>0)
							((cStore)dbval_object).AddManual(s_req,s_art,s_antall,s_dato,s_beskrivning);
					}
				}
			}
		}

		/// <summary>
		/// Runs two checks in sequence on the same value. An unknown code cancels with NOTVALIDART.
		/// A stock of less than 1 for this store's FormObjectID shows NOTINSTORE, clears the field
		/// and cancels; for example, AmountAvailable returning 0 empties the field.
		/// </summary>
		void art_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			cJTCodeTextEdit art=(cJTCodeTextEdit)sender;
			if (art.EditValue!=null)
			{
				if (cCommonSQL.GetArticleName(formactiveconn,art.EditValue.ToString())=="NOTVALID")
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDART"));
					e.Cancel=true;
				}
				//sjekk at det finnes nok av denne artikkelen på lager
				if (cStore.AmountAvailable(formactiveconn,art.EditValue.ToString(),FormObjectID)<1)
				{
					MessageBox.Show(cJTApplicationText.GetUserMessage("NOTINSTORE"));
					art.EditValue=null;
					e.Cancel=true;					
				}
			}
		}
		#endregion manuall add

		#endregion

		#region button methods
		private void btn_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it and makes ShowDialog return that
			// value.
			obj_form.DialogResult=DialogResult.OK;
		}

		private void btn2_Click(object sender, System.EventArgs e)
		{
			obj_form.DialogResult=DialogResult.Cancel;
		}
		#endregion

		#region save
		/// <summary>
		/// Without the "lager" update privilege, shows NOTPRIV and returns false before any
		/// transaction is started. With it, a transaction is begun first and base.Save runs inside
		/// it.
		/// </summary>
		public override bool Save()
		{
			if (cStartData.CheckUpdatePriv("lager"))
			{
			formactiveconn.BeginTransaction();
			bool b= base.Save ();
			if (b && b_corr_chg)
			{
//				Pass på at endringer i kode/beskrivelse blir synlig i panelet
				pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
			}
			// Cleared whether or not the save succeeded.
			b_corr_chg=false;

			return b;
			}
			else
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
				return false;
			}
		}
		#endregion
		#region pan_detpaneldata
		private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
		{
		}
		#endregion

		#region constructor
		/// <summary>
		/// The first three characters of s_objevent choose the path: "New" creates data, "Get"
		/// loads FormObjectID, and any other prefix goes straight to SetDetPanel. A string shorter
		/// than three characters makes Substring throw, which the general catch reports before
		/// disposing the form.
		/// </summary>
		public cStoreForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent) 
		: base (conn, jtnode, s_category, s_objevent)
		{
			try
			{
				if (s_objevent.Substring(0,3)=="New") 
				{
					if (cStartData.CheckUpdatePriv("lager"))
						NewData(FormCategory, FormObjectID);
					else
						throw(new Exception("NoPrivilegies"));

				}
				else if ( s_objevent.Substring(0,3)=="Get") 
				{
					if (cStartData.CheckSelectPriv("lager"))
					{
						if (FormObjectID!=null && FormObjectID.Length>0)
						{
							// A missing id and a failed load both end as "DataNotFound".
							if (!GetData(FormObjectID)) throw(new Exception("DataNotFound"));
						}
						else
							throw(new Exception("DataNotFound"));
					}
					else
						throw(new Exception("NoPrivilegies"));
				}
				if (!SetDetPanel())
					base.Dispose();
			}
			catch(DatabaseException eDatabase)
			{
				// A DatabaseException only shows its message; the form is not disposed on this
				// path.
				cUserMessage.ShowMessage(eDatabase.DatabaseMessage);
			}
			catch(Exception ex)
			{
				// Failures are told apart by message text. "DataNotFound" disposes silently, and
				// "NoPrivilegies" also shows NOTPRIV and sets CancelFormShow. Anything else goes
				// to ExceptionHandling before disposing.
				if (ex.Message=="DataNotFound") 
					base.Dispose();
				else if (ex.Message=="NoPrivilegies") 
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
					base.Dispose();
					CancelFormShow=true;
				}
				else
				{
					cUserMessage.ExceptionHandling(ex);
					base.Dispose();	
				}
			}

		}
		#endregion


	}
}
