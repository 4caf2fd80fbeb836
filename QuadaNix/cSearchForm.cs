/*
 * Runs a search form whose detail panel builds a query list, either opening a saved user query or
 * starting a new one. A new search can restore the last query and equipment-field mode per
 * category. That state lives in static hashtables shared by every instance, and Dispose writes to
 * them. The constructor must call SetDetPanel before restoring state, because that call creates
 * the panel that SetQuery fills and the eq_search helper. SetDetPanel also hooks the
 * equipment-type and object-group lookups, so edits in them rebuild the panel or refill dependent
 * lists. Save asks for a unique name in a loop before storing the query in a transaction.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
	public class cSearchForm : cForm
	{

		/// <summary>
		/// Static and shared by every instance: maps a category to the ArrayList query last built
		/// in a form of that category. It is created lazily in Dispose, so it stays null until a
		/// form with a non-empty query has been disposed.
		/// </summary>
		private static Hashtable prev_queries = null;
		/// <summary>
		/// Static map from category to the equipment-field mode taken from eq_search in Dispose.
		/// The constructor acts only on "checked" and "text"; any other value, including the empty
		/// string stored when there was no eq_search, leaves the mode as it is.
		/// </summary>
		private static Hashtable prev_equipfieldstype = null;
        /// <summary>
        /// Category of the most recently constructed form, used as a fallback key when the new
        /// form's own category has no stored entry.
        /// </summary>
        private static string s_lastcat = "";

		private System.ComponentModel.Container components = null;
		private ContextMenu mnu_doc;

		private SeldaNex.cJTLookUpEdit txb_equiptype=null;
		private SeldaNex.cJTLookUpEdit txb_objgrpcode=null;
		private SeldaNex.cJTLookUpEdit txb_objgrptype=null;

		/// <summary>
		/// Last equipment type seen by txb_equiptype_Validating, with empty normalised to "NULL",
		/// so the panel is rebuilt only on a real change.
		/// </summary>
		private string s_oldtype = null;

		/// <summary>
		/// Set only when the panel reports equipment search fields; while it is null, both
		/// restoring and storing the field mode are skipped.
		/// </summary>
		private QuadaNix.cJTEquipSearchFields eq_search=null;

		#region  Methods

		/// <summary>
		/// Loads the stored object for the node through dbval_object and always returns true, so a
		/// failure can only surface as an exception.
		/// </summary>
		public override bool GetData(string s_nodecode)
		{
			dbval_object.GetData(s_nodecode);
			return true;
		}

		public cSearchForm(DatabaseHandler conn,
			FDVSQL.cNodeType jtnode, 
			string s_category, 
			string s_event): base(conn,jtnode,s_category,s_event)
		{
			// A database exception shows its message. Exceptions whose message is "FileNotFound",
			// "DataNotFound" or "NoPrivilegies" dispose the form, and the first also rolls back
			// the active connection; any other exception goes to the generic handler.
			try
			{                
				InitializeComponent();

				FormCategory = s_category;

				// Must come before the branches below, which rely on pan_detpanel and eq_search
				// being set up here.
				if (SetDetPanel()==false)
				{
					this.Dispose();
				}

                // A USERQUERY node opens a saved search and shows its stored query list; any other
                // node starts a new record and may restore earlier state.
                if (jtnode.NodeType == "USERQUERY")
                {
                    GetData(jtnode.NodeCode);
					this.SetQuery((((FDVSQL.cUserQuery)dbval_object).QryList));
				}
				else
				{
                    NewRecord(jtnode.NodeCode,s_category);

					// Looks up this category first, then s_lastcat. Example: closing a form of
					// category "A" stores state under "A"; opening category "B" with no "B" entry
					// then uses the "A" entry, because s_lastcat is still "A".
					if ((prev_equipfieldstype!=null) && (eq_search!=null))
					{
						string prevstate = "";

						if (prev_equipfieldstype.ContainsKey(s_category)) 
						{
							prevstate = prev_equipfieldstype[s_category].ToString();
						} 
						else if (prev_equipfieldstype.ContainsKey(s_lastcat))
						{
							prevstate = prev_equipfieldstype[s_lastcat].ToString();
						}

						if (prevstate=="checked")
						{
							eq_search.SwitchToCheckedFields();
						}
						else if (prevstate=="text")
						{
							eq_search.SwitchToTextFields();
						}
					}

					// Restores the previous query only when the start parameter
					// "UsePreviousSearch" is "J", using the same fallback order as the field mode.
					if ((FDVLib.cStartData.GetJTParameter("UsePreviousSearch")=="J") && (prev_queries!=null))
					{
						if (prev_queries.ContainsKey(s_category)) 
						{
							this.SetQuery((ArrayList)prev_queries[s_category]);
						} 
                        else if (prev_queries.ContainsKey(s_lastcat))
						{
                            this.SetQuery((ArrayList)prev_queries[s_lastcat]);
						}
					}
				}

				// Set after the restore steps so that the fallback above sees the previous form's
				// category, not this one.
				s_lastcat = s_category;

				mnu_doc = new ContextMenu();
				this.ContextMenu = mnu_doc;
			}
			catch (DatabaseException jt)
			{
				FDVUserMessage.cUserMessage.ShowMessage(jt.DatabaseMessage);
			}
			catch (System.Exception e)
			{
				if (e.Message == "FileNotFound")
				{
					formactiveconn.Rollback();
					this.Dispose();
				}
				else if (e.Message == "DataNotFound")
				{
					this.Dispose();
				}
				else if (e.Message == "NoPrivilegies")
				{
					this.Dispose();
				}
				else
				{
					FDVUserMessage.cUserMessage.ExceptionHandling(e);
				}
			}
		}

		public override string SaveChanges()
		{
			return base.SaveChanges();
		}

		public void SetQuery(System.Collections.ArrayList qrylist)
		{
			this.pan_detpanel.SetQuery(qrylist,false);
		}

		/// <summary>
		/// Accepts every search for any event, so validation never blocks Save.
		/// </summary>
		public override string ValidateForm(string s_event)
		{
			return "OK";
		}

		/// <summary>
		/// Returns true without prompting or saving when the built query is empty. Returns false
		/// when the user cancels the name prompt or an exception occurs; otherwise it returns the
		/// base save result.
		/// </summary>
		public override bool Save()
		{
			bool retOk = true;

			try
			{
				System.Collections.ArrayList qrylist = this.pan_detpanel.BuildQuery();

				if (qrylist.Count > 0)
				{
					((FDVSQL.cUserQuery)dbval_object).QryList = qrylist;

					// Save the query

					bool isWaitingForName = true;
					string oldqryname = ((FDVSQL.cUserQuery)dbval_object).QueryName;

					if (oldqryname == null)
					{
						oldqryname = "";
					}

					string newqryname = "";
					bool saveIt = false;

					// Keeps asking until the user confirms a usable name or cancels. An empty name
					// asks again. A name equal to the current one saves over it without the
					// existence check. A new name that CheckName reports as "Exists" shows a
					// message and asks again. Example: a reopened query "Weekly" saved again as
					// "Weekly" goes straight to saving.
					while (isWaitingForName)
					{
						cJTInputBox saveDialog = new cJTInputBox(FDVLib.cJTApplicationText.GetMenuText("NAMEYOURSAVEDSEARCH"),oldqryname); 
						if (saveDialog.ShowDialog()==DialogResult.OK)
						{
							newqryname = saveDialog.InputValue;

							if (newqryname.Length>0)
							{
								if (newqryname!=oldqryname)
								{
									if (((FDVSQL.cUserQuery)dbval_object).CheckName(newqryname)=="Exists")
									{
										FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("QUERYEXISTS"));
										isWaitingForName = true;
									}
									else
									{
										isWaitingForName = false;
										saveIt = true;
									}
								}
								else
								{
									isWaitingForName = false;
									saveIt = true;
								}
							}
							else
							{
								isWaitingForName = true;
								saveIt = false;
							}
						}
						else
						{
							isWaitingForName = false;
							saveIt = false;
						}

						// A new dialog is created for each prompt, so each one is disposed here
						// before the next loop pass.
						saveDialog.Dispose();
						saveDialog = null;
					}

					// The transaction is begun before base.Save. The "SavedSearchAdded" event is
					// sent whatever base.Save returns.
					if (saveIt)
					{
						if (newqryname != oldqryname) 
						{
							((FDVSQL.cUserQuery)dbval_object).QueryName = newqryname;
						}

						this.formactiveconn.BeginTransaction();
						retOk = base.Save();
                        base.SendEventFormUpdated("SavedSearchAdded");
					}
					else
					{
						retOk = false;
					}
				}
			}
			catch (System.Exception e)
			{
				FDVUserMessage.cUserMessage.ExceptionHandling(e);
				retOk = false;
			}

			return retOk;
		}

		/// <summary>
		/// Does nothing unless dbval_object exists and the node code is non-empty.
		/// </summary>
		public override void NewRecord(string s_nodecode, string scat)
		{
			if ((dbval_object!=null) && ((s_nodecode!=null) && s_nodecode.Length>0))
			{
				dbval_object.NewObject(s_nodecode,
				scat,
				callingnode);
			}
		}

		/// <summary>
		/// For sparam "B", it joins the "U" and "PROOBJECT" level prompts with "/" when both are
		/// non-empty, and otherwise concatenates them, so only the non-empty one remains. Other
		/// values of sparam use the category's own prompt. A ":" is always appended; for example,
		/// "Building" and "" give "Building:".
		/// </summary>
		private string GetCommonPrompt(string level,string sparam,string s_category)
		{
			string s_prompt = "";
            
			if (sparam=="B")
			{
				string s_equipprompt = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"U",level);
				string s_proobjectprompt = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"PROOBJECT",level);

				if ((s_equipprompt.Length>0) && (s_proobjectprompt.Length>0))
				{
					s_prompt = s_equipprompt + "/" + s_proobjectprompt;
				}
				else
				{
					s_prompt = s_equipprompt + s_proobjectprompt;
				}
			}
			else
			{
				s_prompt = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,s_category,level);				
			}


			return s_prompt + ":";
		}

		/// <summary>
		/// Uses the "SEARCHPRKSKJ" variant only for app type "ISYPark" with category "JS", and
		/// "SEARCH" otherwise. Event handlers are wired and the panel is added to the form only
		/// when base.SetDetPanel succeeds.
		/// </summary>
		protected override bool SetDetPanel()
		{
			if (FDVLib.cStartData.JTAppType=="ISYPark" && FormCategory=="JS")
			{
				FormObjectVariant = "SEARCHPRKSKJ";
			}
			else
			{
				FormObjectVariant = "SEARCH";
			}
            s_image_id = null;
            bool retresult = base.SetDetPanel();

			if (retresult==true)
			{
				this.pan_detpanel.jtdetpaneldataupdated += new System.EventHandler(this.pan_detpanel_jtdetpaneldataupdated);
				base.Controls.Add(this.pan_detpanel);

				// find the textbox - we need to know if it changes
				
				if (this.pan_detpanel.TextControlsVal != null)
				{
					// Matches the UTSTYR_K control by its upper-cased name and by its exact
					// runtime type name, so a subclass of cJTLookUpEdit is not hooked. The
					// LookupEdits scan below can hook the same field again, and txb_equiptype then
					// refers to the last match. A repeated handler call sees an unchanged
					// s_oldtype and does not rebuild.
					for (int i_control = 0; i_control < this.pan_detpanel.TextControlsVal.Count; i_control++)
					{
						if ((((Control)this.pan_detpanel.TextControlsVal[i_control]).Name.ToUpper()=="UTSTYR_K") &&
							(this.pan_detpanel.TextControlsVal[i_control].GetType().ToString() == "SeldaNex.cJTLookUpEdit"))
						{
							this.txb_equiptype = (cJTLookUpEdit)this.pan_detpanel.TextControlsVal[i_control];
							this.txb_equiptype.EditValueChanged += new System.EventHandler(this.txb_equiptype_Validating);
						}
					}
				}

                // eq_search always uses the "U" category for its combos, and the combos are not
                // filled for ISYPark.
                if (this.pan_detpanel.HasEquipSearchFields)
                {
                    this.eq_search = new cJTEquipSearchFields(this.formactiveconn, this.pan_detpanel, "U", FormCategory);

                    if (FDVLib.cStartData.JTAppType != "ISYPark")
                    {
                        this.eq_search.SetCombos("U");
                    }
                }

				//
				// Set EquipLevelPrompt and hide K1-K10 above the highest shown level
				//

				if (this.pan_detpanel.MRUEdits!=null)
				{
					// For each edit Kn, with n from 1 to 10, the edit is labelled with the "U"
					// level prompt for n when MaxShownLevel is at least n. Otherwise the edit and
					// its LABEL_Kn label are hidden. Example: MaxShownLevel 3 labels K1 to K3 and
					// hides K4 to K10. Names are compared in upper case.
					for (int i = 0; i<this.pan_detpanel.MRUEdits.Count; i++)
					{
						if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "K1")
						{
							QuadaNix.cJTMRUEdit k1 = (cJTMRUEdit) this.pan_detpanel.MRUEdits[i];
							SeldaNex.cJTLabel k1_label = (cJTLabel)GetControl("LABEL_K1");

							if (FDVLib.cStartData.MaxShownLevel > 0) 
							{
								if (k1_label!=null)
								{
									k1_label.Text = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"U","1");
								}
							}
							else
							{
								k1.Visible = false;
								// label kan ikke remove
								k1_label.Visible = false;
							}
						}
						else if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "K2")
						{
							QuadaNix.cJTMRUEdit k2 = (cJTMRUEdit) this.pan_detpanel.MRUEdits[i];
							SeldaNex.cJTLabel k2_label = (cJTLabel)GetControl("LABEL_K2");

							if (FDVLib.cStartData.MaxShownLevel > 1) 
							{
								if (k2_label!=null)
								{
									k2_label.Text = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"U","2");
								}
							}
							else
							{
								k2.Visible = false;
								// label kan ikke remove
								k2_label.Visible = false;
							}
						}
						else if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "K3")
						{
							QuadaNix.cJTMRUEdit k3 = (cJTMRUEdit) this.pan_detpanel.MRUEdits[i];
							SeldaNex.cJTLabel k3_label = (cJTLabel)GetControl("LABEL_K3");

							if (FDVLib.cStartData.MaxShownLevel > 2) 
							{
								if (k3_label!=null)
								{
									k3_label.Text = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"U","3");
								}
							}
							else
							{
								k3.Visible = false;
								// label kan ikke remove
								k3_label.Visible = false;
							}
						}
						else if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "K4")
						{
							QuadaNix.cJTMRUEdit k4 = (cJTMRUEdit) this.pan_detpanel.MRUEdits[i];
							SeldaNex.cJTLabel k4_label = (cJTLabel)GetControl("LABEL_K4");

							if (FDVLib.cStartData.MaxShownLevel > 3) 
							{
								if (k4_label!=null)
								{
									k4_label.Text = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"U","4");
								}
							}
							else
							{
								k4.Visible = false;
								// label kan ikke remove
								k4_label.Visible = false;
							}
						}
						else if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "K5")
						{
							QuadaNix.cJTMRUEdit k5 = (cJTMRUEdit) this.pan_detpanel.MRUEdits[i];
							SeldaNex.cJTLabel k5_label = (cJTLabel)GetControl("LABEL_K5");

							if (FDVLib.cStartData.MaxShownLevel > 4) 
							{
								if (k5_label!=null)
								{
									k5_label.Text = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"U","5");
								}
							}
							else
							{
								k5.Visible = false;
								// label kan ikke remove
								k5_label.Visible = false;
							}
						}
						else if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "K6")
						{
							QuadaNix.cJTMRUEdit k6 = (cJTMRUEdit) this.pan_detpanel.MRUEdits[i];
							SeldaNex.cJTLabel k6_label = (cJTLabel)GetControl("LABEL_K6");

							if (FDVLib.cStartData.MaxShownLevel > 5) 
							{
								if (k6_label!=null)
								{
									k6_label.Text = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"U","6");
								}
							}
							else
							{
								k6.Visible = false;
								// label kan ikke remove
								k6_label.Visible = false;
							}
						}
						else if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "K7")
						{
							QuadaNix.cJTMRUEdit k7 = (cJTMRUEdit) this.pan_detpanel.MRUEdits[i];
							SeldaNex.cJTLabel k7_label = (cJTLabel)GetControl("LABEL_K7");

							if (FDVLib.cStartData.MaxShownLevel > 6) 
							{
								if (k7_label!=null)
								{
									k7_label.Text = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"U","7");
								}
							}
							else
							{
								k7.Visible = false;
								// label kan ikke remove
								k7_label.Visible = false;
							}
						}
						else if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "K8")
						{
							QuadaNix.cJTMRUEdit k8 = (cJTMRUEdit) this.pan_detpanel.MRUEdits[i];
							SeldaNex.cJTLabel k8_label = (cJTLabel)GetControl("LABEL_K8");

							if (FDVLib.cStartData.MaxShownLevel > 7) 
							{
								if (k8_label!=null)
								{
									k8_label.Text = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"U","8");
								}
							}
							else
							{
								k8.Visible = false;
								// label kan ikke remove
								k8_label.Visible = false;
							}
						}
						else if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "K9")
						{
							QuadaNix.cJTMRUEdit k9 = (cJTMRUEdit) this.pan_detpanel.MRUEdits[i];
							SeldaNex.cJTLabel k9_label = (cJTLabel)GetControl("LABEL_K9");

							if (FDVLib.cStartData.MaxShownLevel > 8) 
							{
								if (k9_label!=null)
								{
									k9_label.Text = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"U","9");
								}
							}
							else
							{
								k9.Visible = false;
								// label kan ikke remove
								k9_label.Visible = false;
							}
						}
						else if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "K10")
						{
							QuadaNix.cJTMRUEdit k10 = (cJTMRUEdit) this.pan_detpanel.MRUEdits[i];
							SeldaNex.cJTLabel k10_label = (cJTLabel)GetControl("LABEL_K10");

							if (FDVLib.cStartData.MaxShownLevel > 9) 
							{
								if (k10_label!=null)
								{
									k10_label.Text = FDVSQL.cCommonSQL.EquipLevelPrompt(formactiveconn,"U","10");
								}
							}
							else
							{
								k10.Visible = false;
								// label kan ikke remove
								k10_label.Visible = false;
							}
						}
					}
				}

				// visible eller opdater combobokse

				if (this.pan_detpanel.LookupEdits!=null)
				{
					// OBJGRP_CODE is hooked so that a change refreshes the type list. OBJGRP_TYPE
					// starts with the list loaded for an empty code until a code is chosen.
					for (int i = 0; i<this.pan_detpanel.LookupEdits.Count; i++)
					{
						if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper()=="UTSTYR_K")
						{
							if (this.pan_detpanel.LookupEdits[i].GetType().ToString() == "SeldaNex.cJTLookUpEdit")
							{
								this.txb_equiptype = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
								this.txb_equiptype.EditValueChanged += new System.EventHandler(this.txb_equiptype_Validating);
							}
						}
						else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper()=="OBJGRP_CODE")
						{
							// opdater objgrp_type hvis objgrp_code ændres
							this.txb_objgrpcode = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
							this.txb_objgrpcode.jtcombochanged += new System.EventHandler(this.txb_objgrpcode_jtcombochanged);
						}
						else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper()=="OBJGRP_TYPE")
						{
							this.txb_objgrptype = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
							this.txb_objgrptype.jtcombochanged += new System.EventHandler(this.txb_objgrptype_jtcombochanged);

							UpdateObjGrpTypeList("");
						}
                    }
                }

				// styr datosættet - ikke muligt group_code i search

				if (this.pan_detpanel.DateEdits != null)
				{
					// Each date edit's Tag holds its cControl settings. A non-empty DefaultValue
					// is converted with Convert.ToDateTime; an empty value or any exception clears
					// the edit. Example: a default of "abc" throws a FormatException and leaves
					// the edit empty.
					for (int i = 0; i < this.pan_detpanel.DateEdits.Count; i++)
					{
						FDVLib.cControl thecontrol = (FDVLib.cControl) ((Control)this.pan_detpanel.DateEdits[i]).Tag;

						try
						{
							if (thecontrol.DefaultValue.Length > 0) 
							{
								((QuadaNix.cJTDateEdit) this.pan_detpanel.DateEdits[i]).EditValue = System.Convert.ToDateTime(thecontrol.DefaultValue);
							} 
							else 
							{
								((QuadaNix.cJTDateEdit) this.pan_detpanel.DateEdits[i]).EditValue = null;
							}
						}
						catch
						{
							((QuadaNix.cJTDateEdit) this.pan_detpanel.DateEdits[i]).EditValue = null;
						}
					}
				}
			}

			return retresult;
		}

		/// <summary>
		/// Runs on EditValueChanged. Null and empty values are treated as "NULL", so clearing the
		/// field after "PUMP" counts as a change and rebuilds the panel through UpdatePanelData,
		/// while setting "PUMP" twice rebuilds it only once.
		/// </summary>
		private void txb_equiptype_Validating(object sender, System.EventArgs e)
		{
			string s_newtype = string.Empty;

			if (this.txb_equiptype.EditValue != null) 
			{
				s_newtype = this.txb_equiptype.EditValue.ToString();
			} 

			if (s_newtype == null || s_newtype.Length == 0) 
			{
				s_newtype = "NULL";
			}
			
			if (s_oldtype == null || s_oldtype.Length == 0)
			{
				s_oldtype = "NULL";
			}

			if (s_newtype != s_oldtype) 
			{
				this.pan_detpanel.UpdatePanelData(this.FormObjectID,this.FormCategory,s_newtype,true);
			}

			s_oldtype = s_newtype;
		}

		private void txb_objgrpcode_jtcombochanged(object sender, System.EventArgs e)
		{
			// EditValue and OldEditValue are compared as object references, so the chosen type is
			// cleared unless both refer to the same object.
			if (this.txb_objgrpcode.EditValue != this.txb_objgrpcode.OldEditValue)
			{
				this.txb_objgrptype.EditValue = null;
			}

			if (this.txb_objgrpcode.EditValue != null && this.txb_objgrpcode.EditValue.ToString().Length > 0)
			{
				UpdateObjGrpTypeList(this.txb_objgrpcode.EditValue.ToString());
			}
			else
			{
				UpdateObjGrpTypeList("");
			}
		}

		/// <summary>
		/// Does nothing until the OBJGRP_TYPE lookup has been found. Null is treated as empty, and
		/// single quotes are doubled so the code fits a SQL string literal (for example, A'B
		/// becomes 'A''B'). The display column joins code, type and the description column chosen
		/// by LangSuffix.
		/// </summary>
		private void UpdateObjGrpTypeList(string objGrpCode)
		{
			if (this.txb_objgrptype!=null)
			{
				string safeObjGrpCode = (objGrpCode ?? "").Replace("'", "''");
				this.txb_objgrptype.UpdateDataFromSQL("select objgrp_type, objgrp_code || '. ' || objgrp_type || ' - ' || description_" + FDVLib.cStartData.LangSuffix + " from objgrptype where objgrp_code = '" + safeObjGrpCode + "' order by 1");
			}
		}

		private void txb_objgrptype_jtcombochanged(object sender, System.EventArgs e)
		{
		}

		private void pan_detpanel_jtdetpaneldataupdated(object sender, System.EventArgs e)
		{

		}

		#endregion Methods

		#region  Constructor & Destructor

		/// <summary>
		/// Before base disposal, it stores the current query and equipment-field mode under
		/// FormCategory in the static maps. This happens only when the built query is non-empty, so
		/// closing an empty search leaves earlier entries untouched. Both maps are always updated
		/// together.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			ArrayList qryList = this.pan_detpanel.BuildQuery();
			string eqprevstate = "";

			if (this.eq_search != null)
			{
				if (this.eq_search.EquipFieldsType != null)
				{
					eqprevstate = this.eq_search.EquipFieldsType;
				}
			}

			if (qryList.Count > 0) 
			{
				if (prev_queries != null) 
				{
					if (prev_queries.ContainsKey(this.FormCategory)) 
					{
						prev_queries[this.FormCategory] = qryList;
					} 
					else 
					{
						prev_queries.Add(this.FormCategory, qryList);
					}
				} 
				else 
				{
					prev_queries = new Hashtable();
					prev_queries.Add(this.FormCategory, qryList);
				}

				if (prev_equipfieldstype != null) 
				{
					if (prev_equipfieldstype.ContainsKey(this.FormCategory)) 
					{
						prev_equipfieldstype[this.FormCategory] = eqprevstate;
					} 
					else 
					{
						prev_equipfieldstype.Add(this.FormCategory, eqprevstate);
					}
				} 
				else 
				{
					prev_equipfieldstype = new Hashtable();
					prev_equipfieldstype.Add(this.FormCategory, eqprevstate);
				}
			}

			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion Constructor & Destructor

		#region  Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// cSearchForm
			// 
            this.Name = "cSearchForm";
        }

		#endregion

		/// <summary>
		/// The Save result is ignored. Disposing the parent also disposes this form as its child,
		/// and Dispose then remembers the query.
		/// </summary>
		private void btn_save_Click(object sender, System.EventArgs e)
		{
			this.Save();
			this.Parent.Dispose();
		}

		/// <summary>
		/// Closes without saving, but the query is still remembered through Dispose as long as it
		/// is non-empty.
		/// </summary>
		private void btn_cancel_Click(object sender, System.EventArgs e)
		{
			this.Parent.Dispose();
		}

	}
}
