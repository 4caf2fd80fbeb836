/*
 * Builds and runs a detail panel of editors, grids and tabs bound to one cObject data object, and
 * keeps a shared cache of built panels. The constructors store the connection, category, variant,
 * form mode and data object, then create the control lists and build the content; the full
 * constructor also applies the form mode. Enter, check and context-menu handlers refresh editors
 * from the data object or raise jtdetpaneldataupdated. ht_detforms and al_forms together form a
 * cache of at most ten panels, and b_keep makes Dispose skip cleanup for cached panels.
 * ValidateDetPanel runs the editors' own Validate calls and returns one result code.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraReports.UI;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraWizard;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using JTWin32;
using QuadaNix;
using cWinNavTree=JTLib.cWinNavTree;

namespace SeldaNex
{
	public partial class cDetPanel : cJTPanelControl
	{
		private bool b_equipgroupexists=false;
		/// <summary>
		/// Set in the full constructor when extra tabs are requested or the variant contains
		/// "SEARCH"; lookup editors are then filled without a form mode.
		/// </summary>
		private bool b_searchform=false;
		/// <summary>
		/// Object id of the node the panel shows, "0" when none; passed to text-edit validation and
		/// used as the document id for image panels.
		/// </summary>
		private string s_panobjid="0";
		private bool b_properties=false;
		private bool b_listgrid=false;
		private bool b_doc_var=false;
		private bool b_binddataonbuild=false;
		private int i_tabindex=0;

		/// <summary>
		/// Keys of ht_detforms in the order they were added, oldest first, so the cache can evict
		/// the oldest panel.
		/// </summary>
		private static ArrayList al_forms = new ArrayList();
		/// <summary>
		/// Shared cache of built panels keyed by s_pantype; kept in step with al_forms by
		/// AddDetPanelToCache.
		/// </summary>
		public static  System.Collections.Hashtable ht_detforms=new System.Collections.Hashtable();
		public static System.Collections.Hashtable ht_detpaneltypes=new System.Collections.Hashtable();
		/// <summary>
		/// Replaced by the data object's ConfigDB whenever a constructor receives a non-null data
		/// object.
		/// </summary>
		private string s_isyeconf = "EBA";
		private string s_proptype = "U";
		private bool b_isygroup = true;

		/// <summary>
		/// Per-tab settings: the field name, type, variant, category and user id, plus read-only
		/// and fetched flags.
		/// </summary>
		public struct TabPageInfo
		{
			public string   feltnavn;
			public string   felttype;
			public string   variant;
			public string   kategori;
			public string   brukerid;
			public bool     b_readonly;
			public bool     b_fetched;
		}

		//FillLookUpEdit
		internal void FillLookUpEdit(ref cJTLookUpEdit mru_active)
		{
			try
			{
				// Only editors carrying a cControl tag are refreshed, and only when the panel has
				// a data object; search forms pass null in place of the form mode.
				if ((cControl) ((Control) mru_active).Tag != null && this.pan_dataobject != null)
				{
					if (b_searchform)
						mru_active.UpdateData(this.pan_dataobject.DSObject, null);
					else
						mru_active.UpdateData(this.pan_dataobject.DSObject, this.s_formmode);
				}
			} 
			catch (Exception e) 
			{
				// Errors go to the shared handler and are not rethrown.
				cUserMessage.ExceptionHandling(e);
			}
		}
		//FillCheckedComboBoxEdit
		internal void FillCheckedComboBoxEdit(ref cJTCheckedComboBoxEdit mru_active)
		{
			try
			{
				if ((cControl) ((Control) mru_active).Tag != null && this.pan_dataobject != null)
				{
					mru_active.UpdateData(this.pan_dataobject.DSObject);
				}
			} 
			catch (Exception e) 
			{
				cUserMessage.ExceptionHandling(e);
			}
		}
		/// <summary>
		/// Fills an MRU editor when the user enters it; the empty catch discards any error, so
		/// entering the field never fails.
		/// </summary>
		private void txb_MRUfield_Enter(object sender, System.EventArgs e)
		{
			try
			{
				cJTMRUEdit mru_active;
				mru_active=(cJTMRUEdit) sender;
				FillMRUEdit(ref mru_active);
			}
			catch
			{
			}
		}

		private void cob_detfield_Enter(object sender, System.EventArgs e)
		{
			try
			{
				cJTLookUpEdit mru_active;
				mru_active=(cJTLookUpEdit) sender;
				FillLookUpEdit(ref mru_active);
			}
			catch
			{
			}
		}

		private void lis_view_jtdetaillistviewupdated(object sender, EventArgs e)
		{
			// Forwards the list grid's update to this panel's own listeners, with the original
			// sender and arguments.
			if (this.jtdetpaneldataupdated != null) this.jtdetpaneldataupdated(sender,e);
		}

		private void tac_dettab_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{

		}

		private void pic_doc_Enter(object sender, System.EventArgs e)
		{
			string            s_tooltip="";

			// A tooltip is built only for a set image id other than "0"; an empty tooltip text
			// leaves the current tooltip in place.
			if (this.s_image_id != null && this.s_image_id.Length > 0 && this.s_image_id != "0") 
			{
				s_tooltip=cCommonSQL.LagToolTip(this.activeconn,this.s_image_id);
				if (s_tooltip != "")
				{
					tt_doc.ShowAlways=true;
					// The tooltip is attached to pic_thb, whichever picture raised the event.
					tt_doc.SetToolTip(this.pic_thb,s_tooltip);
				}
			}
		}

		private void chb_detfield_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Wraps the change in cJTEventArgs that carry "CheckStateChanged", the sender's type
			// name and its control name.
			if (jtdetpaneldataupdated != null) jtdetpaneldataupdated(sender,new cJTEventArgs("CheckStateChanged",sender,sender.GetType().ToString(),((Control) sender).Name));
		}

		/// <summary>
		/// Each editor gets its own context menu holding one item tagged "ShowDetails"; the click
		/// handler acts only for the field named LEV_K.
		/// </summary>
		private void AddPopUpMenu(BaseEdit ctl)
		{
			ContextMenuStrip stat_con_men=new ContextMenuStrip();
			((Control) ctl).ContextMenuStrip=stat_con_men;
			ToolStripMenuItem tsm_itm_1 = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MSearch_ShowDetails"));
			tsm_itm_1.Tag="ShowDetails";
			stat_con_men.Items.Add(tsm_itm_1);
			stat_con_men.ItemClicked+=new ToolStripItemClickedEventHandler(stat_con_men_ItemClicked);
		}

		private void stat_con_men_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if ((BaseEdit) ((ContextMenuStrip) sender).SourceControl != null)
			{
				string s_sourceName=((Control)(BaseEdit) ((ContextMenuStrip) sender).SourceControl).Name;
				// Only the supplier code field opens a details view; other fields ignore the
				// click.
				if (s_sourceName == "LEV_K")
				{
					if (((BaseEdit) ((ContextMenuStrip) sender).SourceControl).EditValue != null && ((BaseEdit) ((ContextMenuStrip) sender).SourceControl).EditValue.ToString().Length > 0)
					{
						try
						{
							string s_tmp="";
							// Quotes in the code are doubled before it goes into the SQL literal,
							// so a value of O'Hara becomes 'O''Hara'. The object id arrives
							// through s_tmp, not the return value.
							string s_result=activeconn.GetText("select objectid from t33leverandor where lev_k = '" + ((BaseEdit) ((ContextMenuStrip) sender).SourceControl).EditValue.ToString().Replace("'","''") + "'",ref s_tmp);
							// An empty id or "NOTVALID" means no supplier was found, and nothing
							// is opened.
							if (s_tmp.Length>0 && s_tmp!="NOTVALID")
							{
								// The found supplier is passed as a one-item list of cNodeType
								// with type and category "LEV" to a "Get" event.
								cJTEvent cJTE=new cJTEvent();
								cNodeType dbc=new cNodeType();
								dbc.NodeCode=s_tmp;
								dbc.NodeType="LEV";
								dbc.ObjectCategory="LEV";
								ArrayList al_tmp=new ArrayList();
								al_tmp.Add(dbc);
								cJTE.PerformEvent("Get",al_tmp);
							}
						}
						catch
						{
						}
					}
				}
			}
		}

		private void pic_doc_DoubleClick(object sender, System.EventArgs e)
		{
			string            s_result="OK";

			try
			{
				PictureBox pic_active=(PictureBox) sender;
				// Acts on the picture's name: DOC_TYPE opens the panel's document, IMAGE_ID shows
				// or picks an image, and SIGNEDDOC does nothing.
				if (pic_active.Name == "DOC_TYPE") 
				{
					cShowDocument.ShowDocObject(cActiveConn.ActiveConn,this.s_panobjid);
				}
				else if (pic_active.Name == "IMAGE_ID") 
				{
					string s_test="0";
					// On an image-category panel the panel object is itself the document;
					// otherwise the document id is looked up from image_id.
					if (this.s_pancategory == "I")
						s_test=this.s_panobjid;
					else
					{
						s_test="";
						int i_result=0;

						if (this.s_image_id != null && this.s_image_id.Length > 0 && this.s_image_id != "0")
						{
							s_result=activeconn.GetInteger("select objectid from t110dok_dokument where image_id = "+ Convert.ToInt64(this.s_image_id),ref i_result);
							if (s_result != "OK")
								throw new cDBException(s_result);
						}
						// With no image id, i_result stays 0, so s_test becomes "0" and the picker
						// branch below runs.
						s_test=i_result.ToString();
					}
					if (s_test != null && s_test.Length > 0 && s_test != "0")
					{
						// The Windows viewer needs the raw image id and is not used for the
						// BILDESERIE variant; otherwise the document is shown in a modal
						// cShowPicture dialog.
						if (cStartData.ShowWindowsPictureViewer && this.s_panvariant != "BILDESERIE")
						{
							if (this.s_image_id != null && this.s_image_id.Length > 0)
								cShowDocument.ShowImage(this.activeconn,Convert.ToInt32(this.s_image_id));
						}
						else
						{
							cShowPicture t99form=null;
							t99form=new cShowPicture(this.activeconn,s_test);
							if (t99form != null)
							{
								if (t99form.ShowDialog() == DialogResult.OK)
								{
								}
							}
							t99form.Dispose();
							t99form=null;
						}
					} 
					else
					{
						// No image is set yet: the user picks from the JTMediaS list, and only a
						// single selection is used.
						ArrayList al_AP=cWinFunctions.ShowLOV(cActiveConn.ActiveConn,"","JTMediaS");
						if (al_AP != null && al_AP.Count == 1)
						{
							cNodeType dbc=(cNodeType) al_AP[0];
							if (dbc != null)
							{
								int i_image_id=0;
								s_result=cActiveConn.ActiveConn.GetInteger("select image_id from t110dok_dokument where objectid = " + Convert.ToInt64(dbc.NodeCode),ref i_image_id);
								if (s_result != "OK")
									throw new cDBException(s_result);

								if (this.DBValObject != null && this.DBValObject.DSObject != null && this.DBValObject.ObjectTableName != null)
								{
									// The chosen image_id is written into the first row of the
									// object's table and the row edit is ended, so the bound data
									// holds it before the picture is redrawn.
									this.DBValObject.DSObject.Tables[this.DBValObject.ObjectTableName].Rows[0]["image_id"]=i_image_id;
									this.DBValObject.DSObject.Tables[this.DBValObject.ObjectTableName].Rows[0].EndEdit();
									this.s_image_id=i_image_id.ToString();
									this.UpdatePicture();
								}
							}
						}
					}
				}
				else if (pic_active.Name == "SIGNEDDOC") 
				{
				}
			}
			catch (cDBException ex)
			{
				// Database errors show their own JTMessage; any other error shows its plain
				// message.
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			catch (Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}
		}

		/// <summary>
		/// Returns true only when this panel's type was not cached yet and has now been added; a
		/// type already present leaves the cache unchanged.
		/// </summary>
		public bool AddDetPanelToCache()
		{
			bool      b_return=false;
			if (!cDetPanel.ht_detforms.ContainsKey(this.s_pantype))
			{
				// When ten panels are cached, the oldest, taken from al_forms[0], is removed from
				// both collections before the new one goes in.
				if (cDetPanel.ht_detforms.Count > 9)
				{
					cDetPanel dpa_tmp=(cDetPanel) cDetPanel.ht_detforms[cDetPanel.al_forms[0]];
					cDetPanel.ht_detforms.Remove(cDetPanel.al_forms[0]);
					cDetPanel.al_forms.RemoveAt(0);
					// A panel still shown on an open window is left to that window.
					if (dpa_tmp != null && (dpa_tmp.Parent == null || dpa_tmp.Parent.IsDisposed))
					{
						dpa_tmp.b_keep=false;
						dpa_tmp.Dispose();
					}
				}
				cDetPanel.ht_detforms.Add(this.s_pantype,this);
				// Marks the panel as cached, so Dispose skips its cleanup while it is in the
				// cache.
				this.b_keep=true;
				cDetPanel.al_forms.Add(this.s_pantype);
				b_return=true;
			}
			return b_return;
		}

		public void RefreshLabels()
		{
			// Setting each label's PromptText to its current value runs the property setter again
			// for every label.
			for (int i=0;i<this.a_labels.Count;i++)
			{
				((cJTLabel) this.a_labels[i]).PromptText=((cJTLabel) this.a_labels[i]).PromptText;
			}
		}

		private bool b_keep=false;

		protected override void Dispose( bool disposing )
		{
			// Panels held in the cache skip all cleanup here, including base.Dispose, so their
			// controls and data stay usable for reuse; so does one on the finalizer's thread
			// (disposing false), whose grids and editors are left to their own finalizers.
			if (disposing && !this.b_keep)
		   {
			   this.ReleaseSubForms();
			   // The lists are walked from the end because each grid is removed from its list
			   // inside the loop. Clearing the parent's Controls detaches every control in that
			   // host, not just the grid.
			   if (this.a_detgrids != null && this.a_detgrids.Count > 0)
			   {
					for (int i=this.a_detgrids.Count-1; i >= 0;i--)
					{
						if (this.a_detgrids[i] != null)
						{
							cJTDetailGridControl dgr_active=(cJTDetailGridControl) this.a_detgrids[i];
							this.a_detgrids.Remove(dgr_active);
							// Handlers are unhooked before disposal, so disposed grids no longer
							// hold references to this panel.
							dgr_active.jtgridrowchanged-=new EventHandler(this.dgr_detail_jtgridrowchanged);
							if (dgr_active.Parent != null)
								dgr_active.Parent.Controls.Clear();
							dgr_active.Dispose();
						}
					}
					this.a_detgrids.Clear();
					this.a_detgrids=null;
				}
				if (this.a_listgrids != null && this.a_listgrids.Count > 0)
				{
					for (int i=this.a_listgrids.Count-1; i >= 0;i--)
					{
						if (this.a_listgrids[i] != null)
						{
							cJTDetailListGrid lgr_active=(cJTDetailListGrid) this.a_listgrids[i];
							this.a_listgrids.Remove(lgr_active);
							lgr_active.jtdetaillistviewupdated-=new EventHandler(this.lis_view_jtdetaillistviewupdated);
							if (lgr_active.Parent != null)
								lgr_active.Parent.Controls.Clear();
							lgr_active.Dispose();
						}
					}
					this.a_listgrids.Clear();
					this.a_listgrids=null;
				}
				if (this.a_rtfeditribbonfields.Count > 0)
				{
					for (int i=0; i<this.a_rtfeditribbonfields.Count;i++)
					{
						if (this.a_rtfeditribbonfields[i] != null)
						{
							((cJTRichEditControlRibbon) this.a_rtfeditribbonfields[i]).jtshowrtfeditor-=new EventHandler(this.cDetPanel_jtshowrtfeditor);
							((cJTRichEditControlRibbon) this.a_rtfeditribbonfields[i]).Dispose();
							this.a_rtfeditribbonfields[i]=null;
						}
					}
					this.a_rtfeditribbonfields.Clear();
				}
				if (this.a_buttonedits.Count > 0)
				{
					for (int i=0; i<this.a_buttonedits.Count;i++)
					{
						if (this.a_buttonedits[i] != null)
						{
							((cJTCodeTextEdit) this.a_buttonedits[i]).jtbuttoneditclick-=new EventHandler(this.txb_detfield_jtbuttoneditclick);
							((cJTCodeTextEdit) this.a_buttonedits[i]).Dispose();
							this.a_buttonedits[i]=null;
						}
					}
					this.a_buttonedits.Clear();
				}
				if (this.tac_dettab != null)
				{
					this.tac_dettab.SelectedPageChanged-=new DevExpress.XtraTab.TabPageChangedEventHandler(this.tac_dettab_SelectedPageChanged);
					this.tac_dettab.Dispose();
					this.tac_dettab=null;
				}
				activeconn=null;
				this.pan_dataobject=null;
				// The base cleanup runs last, after every child list has been emptied.
				base.Dispose (disposing);
			}
		}

		/// <summary>
		/// Same as the full constructor but with no master binding source and no master grid
		/// category.
		/// </summary>
		public cDetPanel(cDBConn conn, string s_formctltype,bool b_readonly, string sformmode, string scategory, string slevel,string svariant,string stablename,ref cObject dbval_object,bool b_extra,string snodecode,string simage_id, string s_prop):this(conn,s_formctltype,b_readonly,sformmode,scategory,slevel,svariant,stablename,ref dbval_object,b_extra,snodecode,simage_id,s_prop,null,null)
		{
		}
		/// <summary>
		/// Uses the fixed form control type "SeldaNex.cDetailDataViews" and passes the master
		/// binding on.
		/// </summary>
		public cDetPanel(cDBConn conn, bool b_readonly, string sformmode, string scategory, string slevel,string svariant,string stablename,ref cObject dbval_object,bool b_extra,string snodecode,string simage_id, string s_prop,BindingSource bindingMaster,string s_masterGridCat):this(conn,"SeldaNex.cDetailDataViews",b_readonly,sformmode,scategory,slevel,svariant,stablename,ref dbval_object,b_extra,snodecode,simage_id,s_prop,bindingMaster,s_masterGridCat)
		{
		}
		public cDetPanel(cDBConn conn, string s_formctltype,bool b_readonly, string sformmode, string s_incategory, string slevel,string svariant,string stablename,ref cObject dbval_object,bool b_extra,string snodecode,string simage_id, string s_prop,BindingSource bindingMaster,string s_masterGridCat)
		{
			try
			{
				if (dbval_object != null)
				{
					this.s_isyeconf=dbval_object.ConfigDB;
				}
				string       s_category=s_incategory;
				// "RCMJP" is built as the "RCM" category; the stored panel category is the mapped
				// one.
				if (s_incategory == "RCMJP")
					s_category="RCM";
				activeconn=conn;
				this.b_panelreadonly=b_readonly;
				this.s_formcontroltype=s_formctltype;
				this.s_pancategory=s_category;
				this.s_panvariant=svariant;
				this.s_panobjid=snodecode;
				this.s_image_id=simage_id;
				this.s_formmode=sformmode;
				this.s_panlevel=slevel;
				this.s_objproptype=s_prop;
				this.s_mastergridcategory=s_masterGridCat;
				this.mastergridbinding=bindingMaster;
				this.s_tablename=stablename;
				if (dbval_object != null)
					this.ds_object=dbval_object.DSObject;
				else
					this.ds_object=null;
				pan_dataobject=dbval_object;
				b_extratabs=b_extra;
				b_doc_var=false;
				this.BorderStyle=DevExpress.XtraEditors.Controls.BorderStyles.Simple;
				this.AutoScroll=true;
				//initialisere diverse arraylister som brukes
				if (b_extra || svariant.IndexOf("SEARCH") > -1)
				{
					// Extra-tab and search variants are built without data binding; all others
					// bind.
					this.b_databind=false;
					this.b_searchform=true;
				}
				else
					this.b_databind=true;
				CreateArrayLists();
				// Content is built before the form mode is applied; an exception anywhere is
				// reported and leaves a partly built panel.
				CreateDetPanelContent(s_category,svariant,null);
				this.ChangeFormMode(s_formmode);
				tt_doc=new ToolTip();
			}
			catch (Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
			}
		}

		/// <summary>
		/// Builds a blank panel in "New" mode for one named tab, with a level of "1" and object and
		/// image ids of "0". It always binds data and never calls ChangeFormMode.
		/// </summary>
		public cDetPanel(cDBConn conn, string s_formctltype,cObject dbval_object, string scategory,string svariant,string s_tabname,string stablename)
		{
			try
			{
				if (dbval_object != null)
				{
					this.s_isyeconf=dbval_object.ConfigDB;
				}
				activeconn=conn;
				this.s_formcontroltype=s_formctltype;
				this.s_pancategory=scategory;
				this.s_panvariant=svariant;
				this.s_panobjid="0";
				this.s_image_id="0";
				this.s_formmode="New";
				this.s_panlevel="1";
				this.s_objproptype="";
				this.s_tablename=stablename;
				if (dbval_object != null)
					this.ds_object=dbval_object.DSObject;
				else
					this.ds_object=null;
				pan_dataobject=dbval_object;
				b_extratabs=false;
				b_doc_var=false;
				this.BorderStyle=DevExpress.XtraEditors.Controls.BorderStyles.Simple;
				this.AutoScroll=true;
				this.b_databind=true;
				CreateArrayLists();
				CreateDetPanelContent(scategory,svariant,s_tabname);
				tt_doc=new ToolTip();
			}
			catch (Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
			}
		}

		/// <summary>
		/// Only the connection and the control lists are set up; no content is built.
		/// </summary>
		public cDetPanel(cDBConn conn)
		{
			activeconn=conn;
			CreateArrayLists();
		}
		
		/// <summary>
		/// Stretches every control whose name starts with "DYNAMIC_" to the panel width. For a
		/// width of 800 and a Left of 10 in MainControl: 800-20-20=760.
		/// </summary>
		private void cDetPanel_SizeChanged(object sender, System.EventArgs e)
		{
			foreach (Control ctl in this.Controls)
			{
				if (ctl.Name == "MainControl")
				{
					foreach (Control c in ctl.Controls)
					{
						// The length check keeps Substring in range; a name of exactly "DYNAMIC_"
						// is not resized.
						if (c.Name.Length > 8 && c.Name.Substring(0,8) == "DYNAMIC_")
						{
							 c.Width=this.Width-c.Left*2-20;
						}
					}
				}
				else if (ctl.Name == "DetailControl")
				{
					foreach (Control c in ctl.Controls)
					{
						if (c.Name.Length > 8 && c.Name.Substring(0,8) == "DYNAMIC_")
						{
							// Controls further right than 20 keep only a right margin: with a Left
							// of 30 the width is 800-30-20=750.
							if (c.Left > 20)
							   c.Width=this.Width-c.Left-20;
							else
							   c.Width=this.Width-c.Left*2-20;
						}
					}
				}
				else if (ctl.Name == "TabControl") 
				{
					foreach (cJTXtraTabPage tab in ((cJTXtraTabControl) ctl).TabPages)
					{
						// Tab pages are resized one at a time against the tab control's position.
						this.AdjustTagPageContents(ctl,tab);
					}
				}
			}
		}

		private void AdjustTagPageContents(Control ctl,cJTXtraTabPage tab)
		{
			foreach (Control c in tab.Controls)
			{
				if (c.Name == "pan_dettab")
				{
					foreach (Control tag_child_control in c.Controls)
					{
						if (tag_child_control.Name.Length > 8 && tag_child_control.Name.Substring(0,8) == "DYNAMIC_")
						{
							// Within a tab panel, DYNAMIC_ controls keep a 30-pixel right margin.
							// "DYNAMICHEIGHT_" starts with "DYNAMICH", so the two branches never
							// match the same name.
							tag_child_control.Width=this.Width-tag_child_control.Left-30;
							if (c.Controls.Count == 1)
								tag_child_control.Height=this.Height-ctl.Top-tag_child_control.Top-50;
						}
						else if (tag_child_control.Name.Length > 14 && tag_child_control.Name.Substring(0,14) == "DYNAMICHEIGHT_")
						{
							tag_child_control.Width=this.Width-tag_child_control.Left*2-20;
							if (c.Controls.Count == 1)
								tag_child_control.Height=this.Height-ctl.Top-tag_child_control.Top-50;
						}
					}
				}
			}
		}
		public string ValidateDetPanel()
		{
			// Validates with the "New" event.
			return ValidateDetPanel("New");
		}

		public string ValidateDetPanel(string s_event)
		{
			string            s_res_code="OK";
			string            s_result_code="OK";
			int               i;
			// Search mode skips every check and returns "OK".
			if (this.s_formmode != "Search")
			{
				for (i=0;i<this.a_txb_tags.Count;i++) 
				{
					//12.01.2006 sett inn this.s_panobjid som 4. param. Brukes ved validering/unikhet på annet felt enn bare tjeneste.

					s_res_code=((cJTTextEdit) this.a_txb_tags[i]).Validate(activeconn,s_event,this.s_panobjid);
					if (s_res_code != "OK")
					{
						// Every editor is validated even after a failure; a later failing code
						// overwrites an earlier one, so the last failure is returned.
						s_result_code=s_res_code;
					}
				}
				for (i=0;i<this.a_memoedits.Count;i++) 
				{
					s_res_code=((cJTMemoEdit) this.a_memoedits[i]).Validate();
					if (s_res_code != "OK")
					{
						s_result_code=s_res_code;
					}
				}
				for (i=0;i<this.a_buttonedits.Count;i++) 
				{
					s_res_code=((cJTButtonEdit) this.a_buttonedits[i]).Validate();
					if (s_res_code != "OK")
					{
						s_result_code=s_res_code;
					}
				}
				for (i=0;i<this.a_dateedits.Count;i++) 
				{
					s_res_code=((cJTDateEdit) this.a_dateedits[i]).Validate();
					if (s_res_code != "OK")
					{
						s_result_code=s_res_code;
					}
				}
				for (i=0;i<this.a_lookupedits.Count;i++) 
				{
					s_res_code=((cJTLookUpEdit) this.a_lookupedits[i]).Validate();
					if (((Control) (cJTLookUpEdit) this.a_lookupedits[i]).Tag != null)
					{
						// An empty lookup gets its tag's default value after Validate has run, so
						// the returned code reflects the value from before the default.
						if ((((cJTLookUpEdit) this.a_lookupedits[i]).EditValue == null) || (((cJTLookUpEdit) this.a_lookupedits[i]).EditValue.ToString().Length  <= 0))
						{
							if (((cControl) ((Control) (cJTLookUpEdit) this.a_lookupedits[i]).Tag).DefaultValue != null && ((cControl) ((Control) (cJTLookUpEdit) this.a_lookupedits[i]).Tag).DefaultValue.Length > 0)
							{
								((cJTLookUpEdit) this.a_lookupedits[i]).EditValue=((cControl) ((Control) (cJTLookUpEdit) this.a_lookupedits[i]).Tag).DefaultValue;
							}
						}
					}	
					if (s_res_code != "OK")
					{
						s_result_code=s_res_code;
					}
				}
				for (i=0;i<this.a_checkedcomboboxes.Count;i++) 
				{
					s_res_code=((cJTCheckedComboBoxEdit) this.a_checkedcomboboxes[i]).Validate();
					if (s_res_code != "OK")
					{
						s_result_code=s_res_code;
					}
				}
				for (i=0;i<this.a_mruedits.Count;i++) 
				{
					s_res_code=((cJTMRUEdit) this.a_mruedits[i]).Validate();
					if (s_res_code != "OK")
					{
						s_result_code=s_res_code;
					}
				}
				for (i=0;i<this.a_specialcomboboxes.Count;i++) 
				{
					s_res_code=((cJTPopupContainerEdit) this.a_specialcomboboxes[i]).Validate();
					if (s_res_code != "OK")
					{
						s_result_code=s_res_code;
					}
				}
				for (i=0;i<this.a_detgrids.Count;i++) 
				{
					s_res_code="OK";
					((cJTDetailGridControl) this.a_detgrids[i]).PostDataChanges();
					s_res_code=((cJTDetailGridControl) this.a_detgrids[i]).Validate(s_event);
					if (s_res_code != "OK")
					{
						s_result_code=s_res_code;
						// Setting i to Count ends the loop, so grids after the first failing one
						// are not validated.
						i=this.a_detgrids.Count;
					}
				}
			}
			return s_result_code;
		}
	}
}
