/*
 * Runs an equipment detail form on top of cForm. The constructors send a "New…" or "Get…" event to
 * NewData or GetData, and choose FormObjectVariant and FormObjectPropType from the event, the
 * record's nivaa value and start parameters. SetDetPanel then finds the panel's named controls,
 * wires their events and shows or hides the budget tabs. Paint handlers arm the change handlers,
 * so the owner, status and approved flags are set only by changes after a control has been drawn;
 * Save reads those flags and runs the matching cEquipment updates after base.Save. The budget
 * grids refill read-only total boxes whenever the focused row or tab changes, and the static
 * MoveIndivid moves, scraps or creates cIndividual records after prompts and a date dialog.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;
using WELDEBEX;
using Isy.Nis.WinMapLink;
using DevExpress.XtraTab;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid;
using JTReports;
using QuadaNix;


namespace SeldaNex
{
	/// <summary>
	/// Summary description for EquipForm.
	/// </summary>
	public class cEquipForm : SeldaNex.cForm
	{
		/// <summary>
		/// Read-only total boxes in the detail panel of the BUD grid. SetDetPanel finds them by the
		/// names TOT_BUD, TOT_INCCOST and so on, and FocusedBudgetRowChanged fills them. Any of
		/// them stays null when the panel has no control of that name, so every use checks for null
		/// first.
		/// </summary>
		private cJTTextEdit txb_totBudget;
		private cJTTextEdit txb_totIncurredCost;
		private cJTTextEdit txb_totPlannedCost;
		private cJTTextEdit txb_totOrderedCost;
		private cJTTextEdit txb_totRest;
		private cJTTextEdit txb_totCost;

		/// <summary>
		/// Last computed budget figures, kept as fields so the cost and rest boxes can be derived
		/// from the query results. d_totCost is d_totInc + d_totOrd + d_totPlan, and the rest is
		/// d_totBud - d_totCost. For example, budget 1000, incurred 200, planned 300 and ordered
		/// 100 give cost 600 and rest 400.
		/// </summary>
		private double d_totInc;
		private double d_totPlan;
		private double d_totOrd;
		private double d_totCost;
		private double d_totBud;

		/// <summary>
		/// The same set of read-only total boxes, found in the detail panel of the BUD_H grid and
		/// filled by FocusedBudgetHistoryRowChanged.
		/// </summary>
		private cJTTextEdit txb_totHistBudget;
		private cJTTextEdit txb_totHistIncurredCost;
		private cJTTextEdit txb_totHistPlannedCost;
		private cJTTextEdit txb_totHistOrderedCost;
		private cJTTextEdit txb_totHistRest;
		private cJTTextEdit txb_totHistCost;

		/// <summary>
		/// History counterparts of the budget figures above, combined the same way: cost is the sum
		/// of the three cost parts and rest is budget minus cost.
		/// </summary>
		private double d_totHistInc;
		private double d_totHistPlan;
		private double d_totHistOrd;
		private double d_totHistCost;
		private double d_totHistBud;

		/// <summary>
		/// Exposes b_includepers. The VELGPERS checkbox changes it through
		/// pan_detpanel_jtdetpaneldataupdated, and it is passed to the planned and ordered cost
		/// queries.
		/// </summary>
		public bool IncludePersCost
		{
			get
			{
				return b_includepers;
			}
		}
		/// <summary>
		/// Exposes b_includeart, which the VELGART checkbox sets; it filters the planned and
		/// ordered cost queries.
		/// </summary>
		public bool IncludeArtCost
		{
			get
			{
				return b_includeart;
			}
		}
		/// <summary>
		/// Exposes b_includediv, which the VELGDIV checkbox sets; it filters the planned and
		/// ordered cost queries.
		/// </summary>
		public bool IncludeDivCost
		{
			get
			{
				return b_includediv;
			}
		}

		/// <summary>
		/// All three include flags start true, so the first cost figures count every resource type
		/// until a checkbox clears one.
		/// </summary>
		private bool b_includepers = true;
		private bool b_includeart  = true;
		private bool b_includediv  = true;
		/// <summary>
		/// Each *painted flag becomes true on the first Paint of its control. Until then the
		/// matching change handler ignores events, so changes raised before the control is first
		/// drawn never mark the field as changed. Save reads the *changed flags and clears each one
		/// after its update has run.
		/// </summary>
		private bool b_approvedchanged = false;
		private bool b_approvedpainted = false;
		private bool b_ownerchanged = false;
		private bool b_ownerpainted = false;
		private bool b_statuspainted = false;
		private bool b_statuschanged = false;
		private bool b_chbind_painted = false;
		private bool b_equiptypepainted = false;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Controls looked up by name in SetDetPanel. Each is null when the panel lacks the
		/// control, which is why Save, the handlers and ReleaseDetPanel test for null before use.
		/// </summary>
		private cJTLookUpEdit txb_equiptype;
		private cJTLookUpEdit txb_equipowner;
		private cJTLookUpEdit txb_equipstatus;
		private cJTCheckEdit chb_individ;
		private cJTCheckEdit chb_approved;
		private cJTTextEdit txb_equipcode;
		private cJTLabel lab_equipcode;

		/// <summary>
		/// Grids found by their names BUD, BUDCOST and BUD_H. SetFields sets their layout and
		/// summaries, and the focus handlers read their focused rows.
		/// </summary>
		private cJTDetailGridControl budget;
		private cJTDetailGridControl budget_cost;
		private cJTDetailGridControl budget_history;

		/// <summary>
		/// tab_control comes from pan_detpanel.PanTabControl. The two budget pages are kept as
		/// fields so they can be taken out of and put back into tab_control.TabPages.
		/// </summary>
		private cJTXtraTabControl tab_control;
		private cJTXtraTabPage tabpage_budget;
		private cJTXtraTabPage tabpage_budget_history;

		/// <summary>
		/// b_budgetshowing records whether the budget pages are currently in the tab control.
		/// b_budgetInitialized is false while GetData loads, so the row-focus handlers skip
		/// recalculation during that time. i_budgettab_index is the original position of TAB_BUD,
		/// or -1 when there is no such page.
		/// </summary>
		private bool b_budgetshowing = false;
		private bool b_budgetInitialized = false;
		private int i_budgettab_index = -1;

		/// <summary>
		/// Save is refused with the NOTPRIV message when the user lacks update privilege on
		/// "utstyr". Otherwise it saves through base.Save and then may push owner, status and
		/// approved changes through separate cEquipment calls.
		/// </summary>
		public override bool Save()
		{
			if (cStartData.CheckUpdatePriv("utstyr"))
			{
				bool b_ownerupdate = false;
				bool b_statusupdate = false;
				bool b_approvedupdate = false;

				// The three confirmation prompts appear only when a loaded utstyr row exists and
				// cEquipment.HasChildren reports children for its objid. Without children, every
				// *update flag stays false.
				if (dbval_object != null && dbval_object.DSObject != null && dbval_object.DSObject.Tables["utstyr"] != null && dbval_object.DSObject.Tables["utstyr"].Rows.Count > 0)
				{
					if (cEquipment.HasChildren(formactiveconn, dbval_object.DSObject.Tables["utstyr"].Rows[0]["objid"].ToString()))
					{
						if (b_ownerchanged)
						{
							if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("CHANGEOWNER"), cStartData.JTAppMainName) == "Yes")
							{
								b_ownerupdate = true;
							}
						}
						if (b_statuschanged)
						{
							if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("CHANGEEQUIPSTATUS"), cStartData.JTAppMainName) == "Yes")
							{
								b_statusupdate = true;
							}
						}
						if (b_approvedchanged)
						{
							if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("CHANGEEQUIPAPPROVED"), cStartData.JTAppMainName) == "Yes")
							{
								b_approvedupdate = true;
							}
						}
					}
				}

				// s_formmode is copied before base.Save, so the "New" test below sees the mode the
				// form had when saving started, whatever base.Save does to s_formmode.
				formactiveconn.BeginTransaction();
				String s_save_mode = s_formmode;
				bool b_save = base.Save();
				if (b_save)
				{
					if (s_save_mode == "New")
					{
						// A record saved for the first time gets its panel reloaded with the
						// now-known FormObjectID, category and property type.
						pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
					}

					String s_owner;
					String s_result;
					// The owner update runs in its own transaction: any result other than "OK"
					// rolls back, "OK" commits. An empty owner string is sent when the lookup has
					// no value, and b_ownerchanged is cleared whatever the result.
					if (b_ownerupdate)
					{
						s_owner = "";
						if (txb_equipowner != null && txb_equipowner.EditValue != null)
						{
							s_owner = txb_equipowner.EditValue.ToString();
						}
						formactiveconn.BeginTransaction();
						s_result = cEquipment.UpdateEquipOwner(formactiveconn, FormObjectID, s_owner);
						if (s_result != "OK")
						{
							formactiveconn.Rollback();
						}
						else
						{
							formactiveconn.Commit();
						}
						b_ownerchanged = false;
					}
					String s_status;
					// There are two status paths. If the user agreed to cascade, UpdateEquipStatus
					// runs. If the status changed but no cascade was chosen, either because the
					// user said No or because there are no children and so no question,
					// cJobSpes.UpdateAOSStatus runs instead. Each path uses its own transaction
					// and clears b_statuschanged.
					if (b_statusupdate)
					{
						s_status = "";
						if (txb_equipstatus != null && txb_equipstatus.EditValue != null)
						{
							s_status = txb_equipstatus.EditValue.ToString();
						}
						formactiveconn.BeginTransaction();




						s_result = cEquipment.UpdateEquipStatus(formactiveconn, FormObjectID, s_status);
						if (s_result != "OK")
						{
							formactiveconn.Rollback();
						}
						else
						{
							formactiveconn.Commit();
						}
						b_statuschanged = false;
					}
					else
					{
						if(b_statuschanged)
						{
							s_status = "";
							if (txb_equipstatus != null && txb_equipstatus.EditValue != null)
							{
								s_status = txb_equipstatus.EditValue.ToString();
							}
							formactiveconn.BeginTransaction();
							s_result = cJobSpes.UpdateAOSStatus(formactiveconn, FormObjectID, s_status, "", false);
							if (s_result != "OK")
							{
								formactiveconn.Rollback();
							}
							else
							{
								formactiveconn.Commit();
							}
							b_statuschanged = false;
						}

					}
					if (b_approvedupdate)
					{
						// The approved value comes from the godkjent column of the row, not from
						// the checkbox, so it is whatever the binding wrote there before
						// base.Save.
						s_status = dbval_object.DSObject.Tables["utstyr"].Rows[0]["godkjent"].ToString();
						formactiveconn.BeginTransaction();
						s_result = cEquipment.UpdateEquipApprovedStatus(formactiveconn, FormObjectID, s_status);
						if (s_result != "OK")
						{
							formactiveconn.Rollback();
						}
						else
						{
							formactiveconn.Commit();
						}
						b_approvedchanged = false;
					}
				}
				// The result reflects only base.Save; a rolled-back owner, status or approved
				// update does not make Save return false.
				return b_save;
			}
			else
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
				return false;
			}
		}

		/// <summary>
		/// b_budgetInitialized is held false for the whole load and set true at the end, even when
		/// base.GetData fails, so focus events fired by rebinding grids do not query costs for
		/// half-loaded data.
		/// </summary>
		public override bool GetData(String s_nodecode)
		{
			bool b_return = false;
			b_budgetInitialized = false;
			b_return = base.GetData (s_nodecode);
			if (b_return)
			{
				// A DataRow column value becomes a string through ToString, so a DBNull kategori
				// reads as an empty string.
				String s_category = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["kategori"].ToString();
				int i;
				String s_colcode;
				if (txb_equipcode != null)
				{
					// The code box binds to column "k" + nivaa only for category "U", with nivaa
					// below 1 falling back to k1. For example, nivaa 3 binds utstyr.k3 and nivaa 0
					// binds utstyr.k1; every other category binds k1.
					i = cFunctions.ObjectIdToInt(dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["nivaa"]);
					s_colcode = "k1";
					if (s_category == "U")
					{
						if (i < 1)
						{
							s_colcode = "k1";
						}
						else
						{
							s_colcode = "k" + i.ToString();
						}
					}

					// The old binding is cleared first because WinForms refuses a second binding
					// to the same EditValue property.
					txb_equipcode.DataBindings.Clear();
					txb_equipcode.DataBindings.Add("EditValue", dbval_object.DSObject, "utstyr." + s_colcode);
					if (lab_equipcode != null)
					{
						lab_equipcode.PromptText = cCommonSQL.EquipLevelPrompt(formactiveconn,s_category,i.ToString());
					}
				}

				s_image_id = FormDataSet.Tables[FormObjectTableName].Rows[0]["image_id"].ToString();
				if (pan_detpanel != null)
				{
					pan_detpanel.UpdatePicture(dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["image_id"].ToString());
				}
				String s_equipmentvariant = FormDataSet.Tables[FormObjectTableName].Rows[0]["utstyr_k"].ToString();
				// i_level defaults to 10 when the table has no nivaa column or the value is empty,
				// so the level comparisons below never see a missing value.
				int i_level = 10;
				if (FormDataSet.Tables[FormObjectTableName].Columns.Contains("nivaa") && FormDataSet.Tables[FormObjectTableName].Rows[0]["nivaa"].ToString().Length > 0)
				{
					i_level = Convert.ToInt32(FormDataSet.Tables[FormObjectTableName].Rows[0]["nivaa"]);
				}
				else
				{
					i_level = 10;
				}
				// The variant is chosen only for the utstyr table with a non-empty utstyr_k. Under
				// code plan "EBL" with category "U", nivaa is compared with NoOfEquipLevels - 5.
				// With 8 levels: nivaa below 3 gives EQUIPGROUP, 3 gives AREA, 4 gives GROUP, and
				// 5 or more falls to the utstyr_k rules below. Other plans or categories use
				// utstyr_k as it is.
				if (FormObjectTableName.ToLower() == "utstyr" && s_equipmentvariant.Length > 0)
				{
					if (cStartData.CodePlanName == "EBL")
					{
						if (s_category == "U")
						{
							if (i_level < ((cStartData.NoOfEquipLevels) - 5))
							{
								FormObjectVariant = "EQUIPGROUP";
							}
							else if (i_level == ((cStartData.NoOfEquipLevels) - 5))
							{
								FormObjectVariant = "AREA";
							}
							else if (i_level == ((cStartData.NoOfEquipLevels) - 4))
							{
								FormObjectVariant = "GROUP";
							}
							else 
							{
								if (s_equipmentvariant.Length > 0)
								{
									if (s_equipmentvariant == "STD")
									{
										FormObjectVariant = s_equipmentvariant;
									}
									else
									{
										// A non-STD utstyr_k is replaced by the StdKatIkkeKomp
										// parameter when that parameter is set; otherwise utstyr_k
										// is kept.
										String s_dbstdframecode = cStartData.GetJTParameter("StdKatIkkeKomp");
										if (s_dbstdframecode != null && s_dbstdframecode.Length > 0)
										{
											FormObjectVariant = s_dbstdframecode;
										}
										else
										{
											FormObjectVariant = s_equipmentvariant;
										}
									}
								}
								else
								{
									FormObjectVariant = "";
								}
							}
						}
						else
						{
							FormObjectVariant = s_equipmentvariant;
						}

					}
					else
					{
						FormObjectVariant = s_equipmentvariant;
					}
				}

				// Any exception here, such as a missing budsjett or nivaa column, is swallowed so
				// the form still loads. b_budgetshowing is only ever set true here, never reset to
				// false.
				try
				{
					if (FormObjectTableName.ToLower() == "utstyr")
					{
						if (FormDataSet.Tables[FormObjectTableName].Rows[0]["budsjett"].ToString() == "J")
						{
							b_budgetshowing = true;
						}

						// EIENDOM objects pick the variant from nivaa and override any choice made
						// above: 1 gives STD, 2 GNR, 3 BNR, 4 FNR, 5 SNR, and any other value STD.
						if (FormCategory == "EIENDOM")
						{
							String s_eqlevel = FormDataSet.Tables[FormObjectTableName].Rows[0]["nivaa"].ToString();
							if (s_eqlevel == "1")
								FormObjectVariant = "STD";
							else if (s_eqlevel == "2")
								FormObjectVariant = "GNR";
							else if (s_eqlevel == "3")
								FormObjectVariant = "BNR";
							else if (s_eqlevel == "4")
								FormObjectVariant = "FNR";
							else if (s_eqlevel == "5")
								FormObjectVariant = "SNR";
							else
								FormObjectVariant = "STD";
						}
					}
				}
				catch {}

				// SetEquipmentFields runs only for an object the data object reports as found.
				if (this.dbval_object.ObjectFound)
				{
					SetEquipmentFields(s_db_event);
				}

			}
			b_budgetInitialized = true;
			return b_return;
		}

		/// <summary>
		/// Zero rows after base.NewData is reported as cDBException "NoPrivilegies". The
		/// constructor's cDBException handler shows its JTMessage and does not dispose the form.
		/// </summary>
		public override void NewData (String scat, String scode)
		{
			base.NewData (scat, scode);
			if (this.dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count == 0)
			{
				throw new cDBException("NoPrivilegies");
			}
		}

		#region Constructors and Destructor
		public cEquipForm(cDBConn conn)
		{	
		}

		/// <summary>
		/// Convenience overload that passes b_sub as false.
		/// </summary>
		public cEquipForm(cDBConn conn, cNodeType jtnode, String s_category, String s_objevent)
            : this(conn, jtnode, s_category, s_objevent, false)
		{
		}
		/// <summary>
		/// The first three characters of s_objevent select the path. An event shorter than three
		/// characters makes Substring throw; the general catch then reports the exception and
		/// disposes the form.
		/// </summary>
		public cEquipForm(cDBConn conn, cNodeType jtnode, String s_category, String s_objevent, bool b_sub)
            : base (conn, jtnode, s_category, s_objevent, b_sub)
		{
			try
			{
				#region NEW
				// Missing update privilege shows NOTPRIV and throws "NoPrivilegies". The catch
				// disposes the form and sets CancelFormShow.
				if (s_objevent.Substring(0,3) == "New")
				{
					if (!cStartData.CheckUpdatePriv("utstyr"))
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
						throw new Exception("NoPrivilegies");
					}

					// "New_Equip" gives STD. Any longer event starting with "New_Equip" uses its
					// upper-cased remainder as both variant and property type, so "New_EquipArea"
					// gives AREA and "New_EquipPump" gives PUMP.
					if (s_objevent == "New_Equip")
					{
						FormObjectVariant = "STD";
					}
					else if (s_objevent.Length > 9 && s_objevent.Substring(0, 9) == "New_Equip")
					{
						FormObjectVariant = s_objevent.Substring(9).ToUpper();
						FormObjectPropType = FormObjectVariant;
					}
					else if (s_objevent == "New_EquipEquipGroup")
					{
						FormObjectVariant = "EQUIPGROUP";
						FormObjectPropType = "EQUIPGROUP";
					}
					else if (s_objevent == "New_EquipArea")
					{
						FormObjectVariant = "AREA";
						FormObjectPropType = "AREA";
					}
					else if (s_objevent == "New_EquipGroup")
					{
						FormObjectVariant = "GROUP";
						FormObjectPropType = "GROUP";
					}
					else if (s_objevent == "New_Property")
					{
						// For New_Property, node levels 1 to 4 map to GNR, BNR, FNR and SNR, and
						// -99 maps to STD. Any other level leaves FormObjectVariant unchanged.
						if (jtnode.NodeLevel == 1)
							FormObjectVariant = "GNR";
						else if (jtnode.NodeLevel == 2)
							FormObjectVariant = "BNR";
						else if (jtnode.NodeLevel == 3)
							FormObjectVariant = "FNR";
						else if (jtnode.NodeLevel == 4)
							FormObjectVariant = "SNR";
						else if (jtnode.NodeLevel == -99)
							FormObjectVariant = "STD";
					}

					// A New_Individ event on a node that is not an object passes category plus
					// node code and the id "0" to NewData; every other event passes FormCategory
					// and FormObjectID.
					if (s_objevent == "New_Individ" && !jtnode.IsObject)
					{
						NewData(FormCategory + jtnode.NodeCode, "0");
					}
					else
					{
						NewData(FormCategory, FormObjectID);
					}

					#region FURTHER PROCESSING ...
					// This setup runs after NewData because it writes into the new row. New_Equip
					// sets fysiskutstyr to "J". Other New_Equip* events store the variant in
					// utstyr_k and create its properties. New_EquipArea is excluded from that
					// branch so it reaches its own branch, which also sets nivaa.
					if (s_objevent == "New_Equip")
					{
						FormDataSet.Tables[FormObjectTableName].Rows[0]["fysiskutstyr"] = "J";
					}
					else if (s_objevent.Length > 9 && s_objevent.Substring(0, 9) == "New_Equip" && s_objevent != "New_EquipArea")
					{
						FormDataSet.Tables[FormObjectTableName].Rows[0]["utstyr_k"] = FormObjectVariant;
						((cEquipment)dbval_object).NewProperties(FormObjectVariant);						
					}
					else if (s_objevent == "New_EquipEquipGroup")
					{
						FormDataSet.Tables[FormObjectTableName].Rows[0]["utstyr_k"] = FormObjectVariant;
						((cEquipment)dbval_object).NewProperties("EQUIPGROUP");						
					}
					else if (s_objevent == "New_EquipArea")
					{
						FormDataSet.Tables[FormObjectTableName].Rows[0]["utstyr_k"] = FormObjectVariant;
						if (cStartData.CodePlanName == "EBL" && cStartData.NoOfEquipLevels > 6)
						{
							// With code plan "EBL" and more than 6 levels, a new area gets nivaa =
							// NoOfEquipLevels - 5; for example, 9 levels give nivaa 4, the level
							// GetData maps back to AREA.
							FormDataSet.Tables[FormObjectTableName].Rows[0]["nivaa"] = cStartData.NoOfEquipLevels - 5;
						}
						((cEquipment)dbval_object).NewProperties("AREA");						
					}
					else if (s_objevent == "New_EquipGroup")
					{
						FormDataSet.Tables[FormObjectTableName].Rows[0]["utstyr_k"] = FormObjectVariant;
						((cEquipment)dbval_object).NewProperties("GROUP");						
					}
					#endregion
				}
				#endregion

				#region GET
				else if (s_objevent.Substring(0,3) == "Get")
				{
					// RCMKOMM nodes force that variant before loading. A failed GetData throws
					// "DataNotFound", and the catch disposes the form.
					if (jtnode.ObjectCatType == "RCMKOMM")
					{
						FormObjectVariant = "RCMKOMM";
					}

					if (!GetData(FormObjectID))
					{
						throw new System.Exception("DataNotFound");
					}
				}
				#endregion

				#region FORM
				// The form disposes itself when no detail panel could be built, which includes the
				// "EMPTY" variant.
				if (!SetDetPanel())
				{
					this.Dispose();
				}
				#endregion
			}
			catch (cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}
			catch (System.Exception e)
			{
				// Known messages dispose the form quietly. Only "NoPrivilegies" also sets
				// CancelFormShow. Anything else goes to ExceptionHandling first.
				if (e.Message == "DataNotFound")
				{
					this.Dispose();
				}
				else if (e.Message == "NoPrivilegies")
				{
					this.Dispose();
					CancelFormShow = true;
				}
				else
				{
					cUserMessage.ExceptionHandling(e);
					this.Dispose();
				}
			}
		}
		#endregion

		/// <summary>
		/// The "EMPTY" variant builds no panel and returns false. Otherwise, after base.SetDetPanel
		/// succeeds, the panel is added to Controls and its named children are bound to this form's
		/// fields and handlers.
		/// </summary>
		protected override bool SetDetPanel()
		{
			bool b_return = false;
			String s_labeltext = String.Empty;
			if (FormObjectVariant != "EMPTY")
			{
				b_return = base.SetDetPanel();
				if (b_return)
				{
					pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
					this.Controls.Add(pan_detpanel);

					int i;
					// The UTS_KODE box is rebound here as in GetData, except that categories "U"
					// and "ADM" both use column k + nivaa, minimum k1. For "DP", the label text
					// read before PromptText is assigned is written back afterwards.
					for (i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
					{
						if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "UTS_KODE")
						{
							txb_equipcode = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
							lab_equipcode = (cJTLabel)GetControl("LABEL_UTS_KODE");
							if (dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count > 0)
							{
								String s_category = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["kategori"].ToString();
								int i_level = cFunctions.ObjectIdToInt(dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["nivaa"]);
								String s_colcode = "k1";
								if (s_category == "U" || s_category == "ADM")
								{
									if (i_level < 1)
									{
										s_colcode = "k1";
									}
									else
									{
										s_colcode = "k" + i_level.ToString();
									}
								}
								txb_equipcode.DataBindings.Clear();
								txb_equipcode.DataBindings.Add("EditValue", dbval_object.DSObject, "utstyr." + s_colcode);
								s_labeltext = (lab_equipcode != null) ? lab_equipcode.Text : String.Empty;
								if (lab_equipcode != null)
								{
									lab_equipcode.PromptText = cCommonSQL.EquipLevelPrompt(formactiveconn, s_category, i_level.ToString());
								}
								if (s_category == "DP" && lab_equipcode != null)
								{
									lab_equipcode.Text = s_labeltext;
								}
							}
						}
					}

					// Lookups are matched by upper-cased control name. STATUS is made read-only
					// for non-admin users, and each matched lookup gets a Paint handler that arms
					// its change handler.
					for (i = 0; i < pan_detpanel.LookupEdits.Count; i++)
					{
						String s_name = ((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper();
						if (s_name == "UTSTYR_K")
						{
							txb_equiptype = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
							txb_equiptype.Paint += new System.Windows.Forms.PaintEventHandler(this.txb_equiptype_Paint);
							txb_equiptype.jtcombochanged += new EventHandler(txb_equiptype_jtvalidate);
						}
						else if (s_name == "EIER")
						{
							txb_equipowner = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
							txb_equipowner.Paint += new PaintEventHandler(txb_equipowner_Paint);
							txb_equipowner.jtcombochanged += new System.EventHandler(this.txb_equipowner_jtcombochanged);
						}
						else if (s_name == "STATUS")
						{
							txb_equipstatus = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
							if (!cStartData.CheckIfAdmin())
							{
								txb_equipstatus.Properties.ReadOnly = true;
							}
							txb_equipstatus.Paint += new PaintEventHandler(txb_equipstatus_Paint);
							txb_equipstatus.jtcombochanged += new EventHandler(txb_equipstatus_jtcombochanged);
						}
					}

					// INDIVIDOPPF and GODKJENT get the same paint-then-change pairing as the
					// lookups.
					for (i = 0; i < pan_detpanel.CheckEdits.Count; i++)
					{
						String s_name = ((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper();
						if (s_name == "INDIVIDOPPF")
						{
							chb_individ = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
							chb_individ.Paint += new System.Windows.Forms.PaintEventHandler(chb_individ_Paint);
							chb_individ.CheckedChanged += new System.EventHandler(chb_individ_CheckedChanged);
						}
						else if (s_name == "GODKJENT")
						{
							chb_approved = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
							chb_approved.Paint += new System.Windows.Forms.PaintEventHandler(chb_approved_Paint);
							chb_approved.CheckedChanged += new System.EventHandler(chb_approved_CheckedChanged);
						}
					}

					// The picture control gets a two-item context menu: one item picks an image
					// through mnu_image_Click, the other clears it through mnu_imagedel_Click.
					if (pan_detpanel.THB != null)
					{
						ContextMenu mnu_image = new ContextMenu();
						MenuItem mnu_connect = new MenuItem();
						mnu_connect.Text = cJTApplicationText.GetUserMessage("CONNIMAGE");
						mnu_connect.Click += new System.EventHandler(this.mnu_image_Click);
						mnu_connect.Index = 0;
						mnu_image.MenuItems.Add(0, mnu_connect);
						MenuItem mnu_delete = new MenuItem();
						mnu_delete.Text = cJTApplicationText.GetUserMessage("DELETEIMAGE");
						mnu_delete.Click += new System.EventHandler(this.mnu_imagedel_Click);
						mnu_delete.Index = 0;
						mnu_image.MenuItems.Add(1, mnu_delete);
						pan_detpanel.THB.ContextMenu = mnu_image;
					}

					// Only BUD and BUD_H have their total boxes and, for BUD_H, their memo fields
					// made read-only; BUDCOST is just stored.
					if (pan_detpanel.ListGrids != null)
					{
						for (i = 0; i < pan_detpanel.ListGrids.Count; i++)
						{
							String s_gridname = ((Control)pan_detpanel.ListGrids[i]).Name.ToUpper();
							int j;
							if (s_gridname == "BUD")
							{
								budget = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
								if (budget.GridControlDetPanel != null)
								{
									if (budget.GridControlDetPanel.TextControlsVal != null)
									{
										for (j = 0; j < budget.GridControlDetPanel.TextControlsVal.Count; j++)
										{
											String s_name = ((Control)budget.GridControlDetPanel.TextControlsVal[j]).Name.ToUpper();
											if (s_name == "TOT_BUD")
											{
												txb_totBudget = (cJTTextEdit)budget.GridControlDetPanel.TextControlsVal[j];
												txb_totBudget.Properties.ReadOnly = true;
											}
											else if (s_name == "TOT_INCCOST")
											{
												txb_totIncurredCost = (cJTTextEdit)budget.GridControlDetPanel.TextControlsVal[j];
												txb_totIncurredCost.Properties.ReadOnly = true;
											}
											else if (s_name == "TOT_PLANCOST")
											{
												txb_totPlannedCost = (cJTTextEdit)budget.GridControlDetPanel.TextControlsVal[j];
												txb_totPlannedCost.Properties.ReadOnly = true;
											}
											else if (s_name == "TOT_ORDCOST")
											{
												txb_totOrderedCost = (cJTTextEdit)budget.GridControlDetPanel.TextControlsVal[j];
												txb_totOrderedCost.Properties.ReadOnly = true;
											}
											else if (s_name == "TOT_REST")
											{
												txb_totRest = (cJTTextEdit)budget.GridControlDetPanel.TextControlsVal[j];
												txb_totRest.Properties.ReadOnly = true;
											}
											else if (s_name == "TOT_COST")
											{
												txb_totCost = (cJTTextEdit)budget.GridControlDetPanel.TextControlsVal[j];
												txb_totCost.Properties.ReadOnly = true;
											}
										}
									}
								}
							}
							else if (s_gridname == "BUDCOST")
							{
								budget_cost = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
							}
							else if (s_gridname == "BUD_H")
							{
								budget_history = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
								if (budget_history.GridControlDetPanel != null)
								{
									if (budget_history.GridControlDetPanel.TextControlsVal != null)
									{
										for (j = 0; j < budget_history.GridControlDetPanel.TextControlsVal.Count; j++)
										{
											String s_name = ((Control)budget_history.GridControlDetPanel.TextControlsVal[j]).Name.ToUpper();
											if (s_name == "TOT_BUD")
											{
												txb_totHistBudget = (cJTTextEdit)budget_history.GridControlDetPanel.TextControlsVal[j];
												txb_totHistBudget.Properties.ReadOnly = true;
											}
											else if (s_name == "TOT_INCCOST")
											{
												txb_totHistIncurredCost = (cJTTextEdit)budget_history.GridControlDetPanel.TextControlsVal[j];
												txb_totHistIncurredCost.Properties.ReadOnly = true;
											}
											else if (s_name == "TOT_PLANCOST")
											{
												txb_totHistPlannedCost = (cJTTextEdit)budget_history.GridControlDetPanel.TextControlsVal[j];
												txb_totHistPlannedCost.Properties.ReadOnly = true;
											}
											else if (s_name == "TOT_ORDCOST")
											{
												txb_totHistOrderedCost = (cJTTextEdit)budget_history.GridControlDetPanel.TextControlsVal[j];
												txb_totHistOrderedCost.Properties.ReadOnly = true;
											}
											else if (s_name == "TOT_REST")
											{
												txb_totHistRest = (cJTTextEdit)budget_history.GridControlDetPanel.TextControlsVal[j];
												txb_totHistRest.Properties.ReadOnly = true;
											}
											else if (s_name == "TOT_COST")
											{
												txb_totHistCost = (cJTTextEdit)budget_history.GridControlDetPanel.TextControlsVal[j];
												txb_totHistCost.Properties.ReadOnly = true;
											}
										}
									}
									if (budget_history.GridControlDetPanel.MemoEdits != null)
									{
										for (j = 0; j < budget_history.GridControlDetPanel.MemoEdits.Count; j++)
										{
											((cJTMemoEdit)budget_history.GridControlDetPanel.MemoEdits[j]).Properties.ReadOnly = true;
										}
									}
								}
							}
							else
							{
								// The casts to GridView sit in empty catches, so a grid whose
								// MainView is another view type keeps its layout. TILSTAND grids
								// and grids whose names contain one of the measurement names
								// switch to list view only when the matching start parameter is
								// "J".
								cJTDetailGridControl grid;
								if (s_gridname == "ALERT_U")
								{
									grid = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
									try
									{
										((GridView)grid.MainView).OptionsView.ColumnAutoWidth = false;
									}
									catch {}
								}
								else if (s_gridname.IndexOf("RESSURSER") > -1)
								{
									grid = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
									try
									{
										((GridView)grid.MainView).OptionsView.ColumnAutoWidth = false;
									}
									catch {}
								}
								else if (s_gridname.IndexOf("TILSTAND") > -1)
								{
									grid = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
									if (cStartData.GetJTParameter("ShowCondInList") == "J")
									{
										grid.ToggleListView();
									}
								}
								else if (s_gridname.IndexOf("DEFORMASJON") > -1 || s_gridname.IndexOf("LEKKASJE") > -1 || s_gridname.IndexOf("NEDBOR") > -1 || s_gridname.IndexOf("PORE") > -1 || s_gridname.IndexOf("VANNSTAND") > -1)
								{
									grid = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
									if (cStartData.GetJTParameter("ShowMeasurePointsInList") == "J")
									{
										grid.ToggleListView();
									}
								}
							}
						}
					}

					// The index of TAB_BUD is remembered so InitializeEqBudget can put the page
					// back where it was after SetFields or DisableEqBudget removes it.
					if (pan_detpanel.PanTabControl != null)
					{
						tab_control = (cJTXtraTabControl)pan_detpanel.PanTabControl;
						tab_control.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(tab_control_SelectedPageChanged);
						for (i = 0; i < tab_control.TabPages.Count; i++)
						{
							cJTXtraTabPage page = (cJTXtraTabPage)tab_control.TabPages[i];
							if (page.Name.ToUpper() == "TAB_BUD")
							{
								tabpage_budget = page;
								i_budgettab_index = i;
							}
							else if (page.Name.ToUpper() == "TAB_BUDHIST")
							{
								tabpage_budget_history = page;
							}
						}
					}

					// InitEquipmentFields always runs once the panel is built; SetEquipmentFields
					// runs only for a found object.
					InitEquipmentFields();
					if (dbval_object.ObjectFound)
					{
						SetEquipmentFields(s_db_event);
					}
				}
				// SetFields runs in Get and New modes whether or not base.SetDetPanel succeeded,
				// as long as the variant is not "EMPTY".
				if (s_formmode == "Get" || s_formmode == "New")
				{
					SetFields();
				}
			}
			return b_return;
		}

		/// <summary>
		/// Clearing sets image_id to 0 and shows picture "0". Nothing changes unless exactly one
		/// object row is loaded.
		/// </summary>
		private void mnu_imagedel_Click(object sender, EventArgs e)
		{
			if (dbval_object.DSObject.Tables[FormObjectTableName] != null && dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count == 1)
			{
				int i_imageid = 0;
				dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["image_id"] = i_imageid;
				pan_detpanel.UpdatePicture(i_imageid.ToString());
			}
		}

		/// <summary>
		/// Marks the approved value as changed only after the checkbox has painted once.
		/// </summary>
		private void chb_approved_CheckedChanged(object sender, System.EventArgs e)
		{
			if (b_approvedpainted)
			{
				b_approvedchanged = true;
			}
		}
		private void chb_approved_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			b_approvedpainted = true;
		}
		/// <summary>
		/// Marks the status as changed only after the status lookup has painted once.
		/// </summary>
		private void txb_equipstatus_jtcombochanged(object sender, System.EventArgs e)
		{
			if (b_statuspainted)
			{
				b_statuschanged = true;
			}
		}
		private void txb_equipstatus_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			b_statuspainted = true;
		}

		/// <summary>
		/// Detaches the handlers SetDetPanel attached and drops the control references; Dispose
		/// calls it. Removing a freshly created delegate works because C# delegate equality
		/// compares target and method.
		/// </summary>
		protected void ReleaseDetPanel()
		{
			if (pan_detpanel != null)
			{
				pan_detpanel.jtdetpaneldataupdated -= new EventHandler(pan_detpanel_jtdetpaneldataupdated);

				if (txb_equiptype != null)
				{
					txb_equiptype.Paint -= new System.Windows.Forms.PaintEventHandler(this.txb_equiptype_Paint);
					txb_equiptype.jtcombochanged -= new EventHandler(txb_equiptype_jtvalidate);
					txb_equiptype = null;
				}
				else if (txb_equipowner != null)
				{
					txb_equipowner.Paint -= new PaintEventHandler(txb_equipowner_Paint);
					txb_equipowner.jtcombochanged -= new System.EventHandler(this.txb_equipowner_jtcombochanged);
					txb_equipowner = null;
				}
				if (chb_individ != null)
				{
					chb_individ.Paint -= new System.Windows.Forms.PaintEventHandler(chb_individ_Paint);
					chb_individ.CheckedChanged -= new System.EventHandler(chb_individ_CheckedChanged);
					chb_individ = null;
				}
				if (txb_equipcode != null)
				{
					txb_equipcode = null;
				}
				if (lab_equipcode != null)
				{
					lab_equipcode = null;
				}

				if (pan_detpanel.THB != null)
				{
					// Detaches the click handler from the first menu item, the one that
					// mnu_image_Click was attached to.
					pan_detpanel.THB.ContextMenu.MenuItems[0].Click -= new System.EventHandler(this.mnu_image_Click);
				}
				if (tabpage_budget != null)
				{
					tabpage_budget = null;
				}
				if (tabpage_budget_history != null)
				{
					tabpage_budget_history = null;
				}

				if (budget != null)
				{
					if (budget.MainView != null)
					{
						((GridView)budget.MainView).FocusedRowChanged -= new FocusedRowChangedEventHandler(FocusedBudgetRowChanged);
						budget.jtgridcellvalidating -= new EventHandler(budget_jtgridcellvalidating);
					}
					budget = null;
				}
				if (budget_history != null)
				{
					if (budget_history.MainView != null)
					{
						((GridView)budget_history.MainView).FocusedRowChanged -= new FocusedRowChangedEventHandler(FocusedBudgetHistoryRowChanged);
					}
					budget_history = null;
				}
				if (budget_cost != null)
				{
					budget_cost = null;
				}
			}

		}

		private void txb_equipowner_Paint(object sender, PaintEventArgs e)
		{
			b_ownerpainted = true;
		}
		/// <summary>
		/// Marks the owner as changed only after the owner lookup has painted once.
		/// </summary>
		private void txb_equipowner_jtcombochanged(object sender, System.EventArgs e)
		{
			if (b_ownerpainted)
			{
				b_ownerchanged = true;
			}
		}



		/// <summary>
		/// Showing a budget page recomputes its totals for row handle 0, the first data row, by
		/// calling the focus handler directly. Any error is ignored.
		/// </summary>
		private void tab_control_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
		{
			try
			{
				if (e.Page == tabpage_budget)
				{
					FocusedBudgetRowChanged(sender, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(0,0));
				}
				else if (e.Page == tabpage_budget_history)
				{
					FocusedBudgetHistoryRowChanged(sender, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(0,0));
				}
			}
			catch {}
		}

		private void chb_individ_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			b_chbind_painted = true;
		}

		/// <summary>
		/// This handler writes to the database at once rather than waiting for Save. It acts only
		/// after the checkbox has painted and when the new value differs from the stored
		/// individoppf. The cIndividual linked to this object is loaded, child individuals are
		/// flagged "J" or "N", and an individual record is adjusted or created. Any exception is
		/// shown with the method name.
		/// </summary>
		private void chb_individ_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (b_chbind_painted)
				{
					if (dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count > 0)
					{
						String s_val = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["individoppf"].ToString();
						String s_newval = ((cJTCheckEdit)sender).EditValue.ToString();
						if (s_newval != s_val)
						{
							String s_update;
							formactiveconn.BeginTransaction();
							cIndividual func = new cIndividual(formactiveconn);
							func.GetData(FormObjectID, true);
							if (((cJTCheckEdit)sender).Checked)
							{
								s_update = cEquipment.UpdateChildIndivids(formactiveconn, FormObjectID, func.ObjectID, "J", null, null);
								if (func.DSObject.Tables["t243individ"].Rows.Count == 1)
								{
									// Checking the box copies this object's code at its own level
									// into the individual's kode: nivaa 4 reads column k4, and
									// nivaa 0 or below reads k1. An empty nivaa makes Convert
									// throw, which the catch below reports.
									int i_nolevels = Convert.ToInt32(dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["nivaa"].ToString());
									if (i_nolevels<1)
									{
										i_nolevels = 1;
									}
									func.DSObject.Tables["t243individ"].Rows[0]["kode"] = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["k" + i_nolevels.ToString()].ToString();
									func.Save();
								}
							}
							else
							{
								s_update = cEquipment.UpdateChildIndivids(formactiveconn, FormObjectID, func.ObjectID, "N", null, null);
								// Unchecking the box creates a category "C" individual under this
								// object when none exists yet, then saves it.
								if (func.DSObject.Tables["t243individ"].Rows.Count == 0)
								{
									func.NewObject(FormObjectID, "C", null);
									func.Save();
								}
							}
							func.Dispose();
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message + " - Exception caught in cEquipForm - chb_individ_CheckedChanged()");
			}
		}

		/// <summary>
		/// Budget grids get a group panel, fixed column widths and a group footer that sums bsum,
		/// shown as "Totalt" followed by a two-decimal currency value. The focus and validation
		/// handlers are attached here. When the record has no budget, both budget pages are removed
		/// from the tab control.
		/// </summary>
		private void SetFields()
		{

			if (budget != null)
			{
				if (budget.MainView != null)
				{
					((GridView)budget.MainView).OptionsView.ColumnAutoWidth = false;
					((GridView)budget.MainView).OptionsView.ShowGroupPanel = true;
					((GridView)budget.MainView).FocusedRowChanged += new FocusedRowChangedEventHandler(FocusedBudgetRowChanged);
					budget.jtgridcellvalidating += new EventHandler(budget_jtgridcellvalidating);
					((GridView)budget.MainView).GroupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;
					GridGroupSummaryItem item = new GridGroupSummaryItem();
					item.FieldName = "bsum";
					item.SummaryType = DevExpress.Data.SummaryItemType.Sum;
					item.DisplayFormat = "Totalt {0:c2}";
					item.ShowInGroupColumnFooter = ((GridView)budget.MainView).Columns["bsum"];
					((GridView)budget.MainView).GroupSummary.Add(item);
				}
			}

			if(budget_cost != null)
			{
				if (budget_cost.MainView != null)
				{
					((GridView)budget_cost.MainView).OptionsView.ColumnAutoWidth = false;
					((GridView)budget_cost.MainView).OptionsView.ShowGroupPanel = true;
				}
			}

			if (budget_history != null)
			{
				if (budget_history.MainView != null)
				{
					((GridView)budget_history.MainView).OptionsView.ColumnAutoWidth = false;
					((GridView)budget_history.MainView).OptionsView.ShowGroupPanel = true;
					((GridView)budget_history.MainView).FocusedRowChanged += new FocusedRowChangedEventHandler(FocusedBudgetHistoryRowChanged);
					((GridView)budget_history.MainView).GroupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;
					GridGroupSummaryItem item = new GridGroupSummaryItem();
					item.FieldName = "bsum";
					item.SummaryType = DevExpress.Data.SummaryItemType.Sum;
					item.DisplayFormat = "Totalt {0:c2}";
					item.ShowInGroupColumnFooter = ((GridView)budget_history.MainView).Columns["bsum"];
					((GridView)budget_history.MainView).GroupSummary.Add(item);
				}
			}

			if (b_budgetshowing == false)
			{
				if (tabpage_budget != null)
				{
					tab_control.TabPages.Remove(tabpage_budget);
				}
				if (tabpage_budget_history != null)
				{
					tab_control.TabPages.Remove(tabpage_budget_history);
				}
				b_budgetshowing = false;
			}

		}
		/// <summary>
		/// Validates edits in the budget grid against the budget revision of the focused row. A
		/// closed revision rejects edits to every column except merknad. On an open revision, a new
		/// aar or periode value is checked again; aar is checked only on rows that are not newly
		/// added. When a year is set but no revision, a new periode is accepted only if
		/// GetValidBudgetRevision finds a revision for that year and period.
		/// </summary>
		private void budget_jtgridcellvalidating(object sender, System.EventArgs e)
		{
			// The cast assumes the grid raises this event with
			// BaseContainerValidateEditorEventArgs; any other argument type throws
			// InvalidCastException.
			DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs ev = (DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs)e;
			cControl col_ctr = (cControl)(((GridView)budget.MainView).FocusedColumn.Tag);
			GridView gr_view = (GridView)budget.MainView;
			System.Data.DataRow dr = gr_view.GetDataRow(gr_view.FocusedRowHandle);
			if (dr != null)
			{
				String s_year = dr["aar"].ToString();
				String s_period = dr["periode"].ToString();
				String s_revision = dr["rev"].ToString();

				if (s_year.Length > 0 && s_period.Length > 0 && s_revision.Length > 0)
				{
					if (!cFunctions.IsBudgetRevisionOpen(formactiveconn, s_year, s_period, s_revision))
					{
						if (col_ctr.FieldName.ToLower() != "merknad")
						{
							ev.Valid = false;
							ev.Value = dr["bsum", System.Data.DataRowVersion.Original];
							ev.ErrorText = cJTApplicationText.GetUserMessage("BUGREVISLOCKED");
						}
					}
					// Changing Year
					else if (col_ctr.FieldName.ToLower() == "aar")
					{
						if (dr.RowState != DataRowState.Added)
						{
							try
							{
								// EditingValue holds the value being typed, not yet written to the
								// row. A null value throws, and the empty catch then lets the edit
								// through unchecked.
								s_year = gr_view.EditingValue.ToString();
								if (!cFunctions.IsBudgetRevisionOpen(formactiveconn, s_year, s_period, s_revision))
								{
									ev.Valid = false;
									ev.Value = dr["aar", System.Data.DataRowVersion.Original];
									ev.ErrorText = "Denne kombinasjonen er ikke gyldig";
								}
							}
							catch {}
						}
					}
					else if (col_ctr.FieldName.ToLower() == "periode")
					{
						try
						{
							s_period = gr_view.EditingValue.ToString();
							if (!cFunctions.IsBudgetRevisionOpen(formactiveconn, s_year, s_period, s_revision))
							{
								ev.Valid = false;
								ev.Value = dr["periode", System.Data.DataRowVersion.Original];
								ev.ErrorText = cJTApplicationText.GetUserMessage("NOTAVALIDBUDGETREV");
							}
						}
						catch {}
					}
				}
				else if (s_year.Length > 0 && s_revision.Length == 0)
				{
					if (col_ctr.FieldName.ToLower() == "periode")
					{
						s_period = gr_view.EditingValue.ToString();
						if (s_period.Length > 0)
						{
							// GetValidBudgetRevision returns -1 when no revision fits, for example
							// year 2020 with a period that has no revision. The edit is then
							// rejected and the cell cleared.
							int i_rev = cFunctions.GetValidBudgetRevision(formactiveconn, s_year, s_period);
							if (i_rev == -1)
							{
								ev.Valid = false;
								ev.Value = string.Empty;
								ev.ErrorText = cJTApplicationText.GetUserMessage("NOTAVALIDBUDGETREV");
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Recomputes the six budget totals for the focused row's aar, periode, rev and konto;
		/// nothing is computed while loading or when no row is focused. Each box has its own try,
		/// so a failing query blanks only that box.
		/// </summary>
		private void FocusedBudgetRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			DataRow dr = ((GridView)budget.MainView).GetDataRow(e.FocusedRowHandle);
			if (dr != null && b_budgetInitialized)
			{
				String s_year = dr["aar"].ToString();
				String s_period = dr["periode"].ToString();
				String s_revision = dr["rev"].ToString();
				String s_konto = dr["konto"].ToString();
				#region BUDGET
				if (txb_totBudget != null)
				{
					try
					{
						// The budget total needs both year and revision. Without them d_totBud is
						// reset to 0 and the box is left empty.
						if (s_year.Length > 0 && s_revision.Length > 0)
						{
							d_totBud = cFunctions.GetAccumulatedBudget(formactiveconn, FormObjectID, s_year, s_period, s_revision, s_konto);
							txb_totBudget.Text = String.Format("{0:C}", d_totBud);
							String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_BUD");
							txb_totBudget.ToolTip = String.Format(s_messval, s_year, s_konto);
						}
						else
						{
							d_totBud = 0;
							txb_totBudget.Text = "";
						}
					}
					catch
					{
						txb_totBudget.Text = "";
					}
				}
				#endregion
				#region RESOURCE INCURRED COST
				if (txb_totIncurredCost != null)
				{
					try
					{
						// Incurred cost is queried with fixed flags and ignores the include
						// checkboxes. The planned and ordered queries below pass b_includepers,
						// b_includeart and b_includediv.
						d_totInc = cFunctions.GetAccResourceUseIncurredForObject(formactiveconn, s_year, FormObjectID, s_konto,
																		false,
																		false, false, false, false,
																		true,	true);
						txb_totIncurredCost.Text = String.Format("{0:C}", d_totInc);
						String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_INCCOST");
						txb_totIncurredCost.ToolTip = String.Format(s_messval, s_year, s_konto);
					}
					catch
					{
						txb_totIncurredCost.Text = "";
					}
				}
				#endregion
				#region RESOURCE PLANNED COST
				if (txb_totPlannedCost != null)
				{
					try
					{
						d_totPlan = cFunctions.
							GetAccResourceUsePlannedForObject(
							formactiveconn, 
							s_year, 
							FormObjectID, 
							s_konto,
							b_includepers,
							b_includeart,
							b_includediv,
							true,true,false,false);
						txb_totPlannedCost.Text = String.Format("{0:C}", d_totPlan);
						String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_PLANCOST");
						txb_totPlannedCost.ToolTip = String.Format(s_messval, s_year, s_konto);
					}
					catch
					{
						txb_totPlannedCost.Text = "";
					}
				}
				#endregion
				#region RESOURCE ORDERED COST
				if (txb_totOrderedCost != null)
				{
					try
					{
						d_totOrd = cFunctions.
							GetAccResourceUseOrderedForObject(
							formactiveconn, 
							s_year, 
							FormObjectID, 
							s_konto,
							b_includepers,
							b_includeart,
							b_includediv,
							true,true,false,false);
						txb_totOrderedCost.Text = String.Format("{0:C}", d_totOrd);
						String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_ORDCOST");
						txb_totOrderedCost.ToolTip = String.Format(s_messval, s_year, s_konto);
					}
					catch
					{
						txb_totOrderedCost.Text = "";
					}
				}
				#endregion
				#region COST
				if (txb_totCost != null)
				{
					try
					{
						// Total cost is built from the three fields just assigned. For example,
						// incurred 12 000, ordered 5 000 and planned 8 000 give 25 000; with a
						// budget of 30 000 the rest below is 5 000.
						d_totCost = d_totInc + d_totOrd + d_totPlan;
						txb_totCost.Text = String.Format("{0:C}", d_totCost);
						String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_COST");
						txb_totCost.ToolTip = String.Format(s_messval, s_year, s_konto);
					}
					catch
					{
						txb_totCost.Text = "";
					}
				}
				#endregion
				#region REST
				// The rest goes negative when cost exceeds the budget. Text uses the "C" format,
				// which follows the current culture's currency.
				if (txb_totRest != null)
				{
					try
					{
						double d = d_totBud - d_totCost;
						txb_totRest.Text = String.Format("{0:C}", d);
						String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_REST");
						txb_totRest.ToolTip = String.Format(s_messval, s_year, s_konto);
					}
					catch
					{
						txb_totRest.Text = "";
					}
				}
				#endregion
			}
		}
		/// <summary>
		/// Same calculation as FocusedBudgetRowChanged, reading the BUD_H grid and writing the
		/// history total boxes and d_totHist* fields.
		/// </summary>
		private void FocusedBudgetHistoryRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			DataRow dr = ((GridView)budget_history.MainView).GetDataRow(e.FocusedRowHandle);
			if (dr != null && b_budgetInitialized)
			{
				String s_year = dr["aar"].ToString();
				String s_period = dr["periode"].ToString();
				String s_revision = dr["rev"].ToString();
				String s_konto = dr["konto"].ToString();
				#region BUDGET
				if (txb_totHistBudget != null)
				{
					try
					{
						if (s_year.Length > 0 && s_revision.Length > 0)
						{
							d_totHistBud = cFunctions.GetAccumulatedBudget(formactiveconn, FormObjectID, s_year, s_period, s_revision, s_konto);
							txb_totHistBudget.Text = String.Format("{0:C}", d_totHistBud);
							String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_BUD");
							txb_totHistBudget.ToolTip = String.Format(s_messval, s_year, s_konto);
						}
						else
						{
							txb_totHistBudget.Text = "";
						}
					}
					catch
					{
						txb_totHistBudget.Text = "";
					}
				}
				#endregion
				#region RESOURCE INCURRED COST
				if (txb_totHistIncurredCost != null)
				{
					try
					{
						d_totHistInc = cFunctions.GetAccResourceUseIncurredForObject(formactiveconn, s_year, FormObjectID, s_konto,
							false,
							false, false, false, false,
							true,	true);
						txb_totHistIncurredCost.Text = String.Format("{0:C}", d_totHistInc);
						String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_INCCOST");
						txb_totHistIncurredCost.ToolTip = String.Format(s_messval, s_year, s_konto);
					}
					catch
					{
						txb_totHistIncurredCost.Text = "";
					}
				}
				#endregion
				#region RESOURCE PLANNED COST
				if (txb_totHistPlannedCost != null)
				{
					try
					{
						d_totHistPlan = cFunctions.
							GetAccResourceUsePlannedForObject(
							formactiveconn, 
							s_year, 
							FormObjectID, 
							s_konto,
							b_includepers,
							b_includeart,
							b_includediv,
							true,true,false,false);
						txb_totHistPlannedCost.Text = String.Format("{0:C}", d_totHistPlan);
						String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_PLANCOST");
						txb_totHistPlannedCost.ToolTip = String.Format(s_messval, s_year, s_konto);
					}
					catch
					{
						txb_totHistPlannedCost.Text = "";
					}
				}
				#endregion
				#region RESOURCE ORDERED COST
				if (txb_totHistOrderedCost != null)
				{
					try
					{
						d_totHistOrd = cFunctions.
							GetAccResourceUseOrderedForObject(
							formactiveconn, 
							s_year, 
							FormObjectID, 
							s_konto,
							b_includepers,
							b_includeart,
							b_includediv,
							true,true,false,false);
						txb_totHistOrderedCost.Text = String.Format("{0:C}", d_totHistOrd);
						String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_ORDCOST");
						txb_totHistOrderedCost.ToolTip = String.Format(s_messval, s_year, s_konto);
					}
					catch
					{
						txb_totHistOrderedCost.Text = "";
					}
				}
				#endregion
				#region COST
				if (txb_totHistCost != null)
				{
					try
					{
						d_totHistCost = d_totHistInc + d_totHistOrd + d_totHistPlan;
						txb_totHistCost.Text = String.Format("{0:C}", d_totHistCost);
						String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_COST");
						txb_totHistCost.ToolTip = String.Format(s_messval, s_year, s_konto);
					}
					catch
					{
						txb_totHistCost.Text = "";
					}
				}
				#endregion
				#region REST
				if (txb_totHistRest != null)
				{
					try
					{
						double d = d_totHistBud - d_totHistCost;
						txb_totHistRest.Text = String.Format("{0:C}", d);
						String s_messval = cJTApplicationText.GetUserMessage("TOOLTIPTOT_REST");
						txb_totHistRest.ToolTip = String.Format(s_messval, s_year, s_konto);
					}
					catch
					{
						txb_totHistRest.Text = "";
					}
				}
				#endregion
			}
		}
		private void txb_equiptype_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			b_equiptypepainted = true;
		}
		/// <summary>
		/// Lets the user pick one media document through ShowLOV, then copies that document's
		/// image_id onto the object and refreshes the picture. The node code goes through
		/// Convert.ToInt64, so a non-numeric code throws FormatException and is shown as a message.
		/// A non-"OK" query result is raised as cDBException and shown as its JTMessage.
		/// </summary>
		private void mnu_image_Click(object sender, EventArgs e)
		{
			String s_result = "OK";
			System.Collections.ArrayList al_lov = null;
			try
			{
				al_lov = cWinFunctions.ShowLOV(formactiveconn, "", @"JTMediaS");
				if (al_lov != null && al_lov.Count == 1)
				{
					cNodeType jtnode = (cNodeType)al_lov[0];
					if (jtnode != null)
					{
						int i_imageid = 0;
                        s_result = formactiveconn.GetInteger("select image_id from t110dok_dokument where objectid = " + Convert.ToInt64(jtnode.NodeCode).ToString(), ref i_imageid);
						if (s_result != "OK")
						{
							throw new cDBException(s_result);
						}

						if (dbval_object.DSObject.Tables[FormObjectTableName] != null && dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count == 1)
						{
							dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["image_id"] = i_imageid;
							pan_detpanel.UpdatePicture(i_imageid.ToString());
						}
					}
				}
			}
			catch (cDBException ex)
			{
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			catch (System.Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}
		}

		/// <summary>
		/// Runs when the equipment type lookup changes, and only after it has painted. Changing
		/// from one type to another asks for confirmation; changing from an empty type does not.
		/// FormObjectPropType is updated from the lookup whether or not anything changed.
		/// </summary>
		private void txb_equiptype_jtvalidate(object sender, System.EventArgs e)
		{
			if (b_equiptypepainted)
			{
				if (dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count > 0)
				{
					String s_value = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["utstyr_k"].ToString();
					String s_newvalue = "";
					String s_answer = "No";
					if (txb_equiptype.EditValue != null)
					{
						s_newvalue = txb_equiptype.EditValue.ToString();
					}
					// Empty strings stand in as "NULL" on both sides, so an empty stored value and
					// an empty selection compare equal and trigger nothing.
					if (s_newvalue == null || s_newvalue.Length == 0)
					{
						s_newvalue = "NULL";
					}
					if (s_value == null || s_value.Length == 0)
					{
						s_value = "NULL";
					}
					if (s_newvalue != s_value)
					{
						if (s_value == "NULL")
						{
							s_answer = "Yes";
						}
						else
						{
							s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCHANGEEQUIPTYPE"), cStartData.JTFormTitle);
						}

						if (s_answer == "Yes")
						{
							// The properties in t137uts_tekn are deleted from the last row to the
							// first, because Delete on an added row removes it from the collection
							// and would shift later indexes in a forward loop.
							for (int i = dbval_object.DSObject.Tables["t137uts_tekn"].Rows.Count - 1; i > -1 ; i--)
							{
								DataRow dr_prop = dbval_object.DSObject.Tables["t137uts_tekn"].Rows[i];
								dr_prop.Delete();
							}

							if (s_newvalue != "NULL")
							{
								dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["utstyr_k"] = s_newvalue;
								dbval_object.NewProperties(s_newvalue);
								pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, s_newvalue);
							}
							else
							{
								dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["utstyr_k"] = "";
								pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, "");
							}
						}
						else
						{
							// When the user says No, the old type is written back into the lookup
							// text and the row is left unchanged.
							txb_equiptype.Text = s_value;
						}
					}
					if (txb_equiptype.EditValue != null)
					{
						FormObjectPropType = txb_equiptype.EditValue.ToString();
					}
					else
					{
						FormObjectPropType = "";
					}
				}
			}
		}

		/// <summary>
		/// Reacts to panel checkboxes by sender name. VELGPERS, VELGART and VELGDIV set the include
		/// flags and reload the panel so the cost figures use them. BUDSJETT shows or hides the
		/// budget pages. Events from other control types are ignored.
		/// </summary>
		private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
		{
			cJTEventArgs args = (cJTEventArgs)e;
			if (args.EventObjectType == "SeldaNex.cJTCheckEdit")
			{
				if (args.SenderName == "VELGPERS")
				{
					b_includepers = (((cJTCheckEdit)sender).CheckState == CheckState.Checked);
					pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
				}
				else if (args.SenderName == "VELGART")
				{
					b_includeart = (((cJTCheckEdit)sender).CheckState == CheckState.Checked);
					pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
				}
				else if (args.SenderName == "VELGDIV")
				{
					b_includediv = (((cJTCheckEdit)sender).CheckState == CheckState.Checked);
					pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
				}

				else if (args.SenderName == "BUDSJETT")
				{	
					if (((cJTCheckEdit)sender).CheckState == CheckState.Checked)
					{
						InitializeEqBudget();
					}
					else
					{
						DisableEqBudget();
					}
				}
			}
		}

		/// <summary>
		/// Deletes open budget rows through cEquipment before hiding the pages, but only after
		/// loading has finished. A non-"OK" result is thrown and shown, and the pages then stay
		/// visible.
		/// </summary>
		private void DisableEqBudget()
		{
			try
			{
				if (b_budgetInitialized && dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count > 0)
				{
					String result = ((cEquipment)dbval_object).DeleteOpenBudgetRows();
					if (result != "OK")
					{
						throw new Exception(result);
					}
				}
				if (b_budgetshowing)
				{
					if (tabpage_budget != null)
					{
						tab_control.TabPages.Remove(tabpage_budget);
					}
					if (tabpage_budget_history != null)
					{
						tab_control.TabPages.Remove(tabpage_budget_history);
					}
					b_budgetshowing = false;
				}
			}
			catch (System.Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}
		/// <summary>
		/// Reinserts the budget page at its remembered index when that index is still within the
		/// page count, otherwise appends it. The history page goes right after it, for example at 3
		/// when the budget page returns to 2. Both pages come back only if b_budgetshowing was
		/// false.
		/// </summary>
		private void InitializeEqBudget()
		{
			try
			{
				if (b_budgetshowing == false)
				{
					if (tabpage_budget != null)
					{
						if (i_budgettab_index > -1 && i_budgettab_index < tab_control.TabPages.Count)
						{
							tab_control.TabPages.Insert(i_budgettab_index, tabpage_budget);
						}
						else
						{
							tab_control.TabPages.Add(tabpage_budget);
						}
						// Widens the panel by one pixel after a page is inserted or appended.
						pan_detpanel.Width = pan_detpanel.Width + 1;
					}
					if (tabpage_budget_history != null)
					{
						if (i_budgettab_index > -1 && i_budgettab_index < tab_control.TabPages.Count)
						{
							tab_control.TabPages.Insert(i_budgettab_index+1, tabpage_budget_history);
						}
						else
						{
							tab_control.TabPages.Add(tabpage_budget_history);
							pan_detpanel.Width = pan_detpanel.Width + 1;
						}
					}
					b_budgetshowing = true;
				}
			}
			catch (System.Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// ReleaseDetPanel runs before the disposing check, so handlers are detached on both
			// the Dispose and the finalizer path.
			ReleaseDetPanel();
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

			}
			base.Dispose( disposing );
		}

		#region Static Methods
		/// <summary>
		/// Moves an individual to a plant folder, a store or the dump, or creates one under the
		/// node, after the user confirms and, for moves, picks a date. Returns true only when the
		/// chosen action was saved. A cancelled date dialog throws "Cancel", which the catch
		/// swallows silently; every other failure is shown.
		/// </summary>
		public static bool MoveIndivid(cDBConn conn, cNodeType jtnode, String s_event)
		{
			String s_childcode = "";
			String s_result = "OK";
			String s_answer = "Yes";
			bool b_return = false;

			try
			{
                cIndividual indiv;
				if (jtnode.ObjectCategory == "C")
				{
					s_childcode = jtnode.NodeCode;
				}
				else if (jtnode.ObjectCategory == "U")
				{
					// For a "U" node the individual is the t243individ row whose funksjon_objectid
					// is the node code. A missing individual for MoveToStore only triggers the
					// COMPMISSING warning, and the method continues.
					s_childcode = jtnode.NodeCode;
					int i_indid = 0;
                    s_result = conn.GetInteger("select objectid from t243individ where funksjon_objectid = " + Convert.ToInt64(jtnode.NodeCode).ToString(), ref i_indid);

					if (s_result != "OK")
					{
						throw new cDBException(s_result);
					}
					s_childcode = i_indid.ToString();
					if (s_event == "MoveToStore")
					{
						if (!cEquipment.HasIndividualAssigned(conn, jtnode.NodeCode))
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("COMPMISSING"));
						}
					}
				}
                // Whether the loaded individual has rows decides the branch: existing individuals
                // can be moved, and a "U" node without one can only get a new one through
                // AddIndivid.
                indiv = new cIndividual(conn, s_childcode);
				if (indiv.DSObject.Tables[0].Rows.Count > 0)
				{
					if (s_event == "MoveToPlant")
					{
						// The question differs when the individual is already attached to a
						// function object, meaning FunctionObject is non-empty and not "0".
						if (indiv.FunctionObject.Length > 0 && indiv.FunctionObject != "0")
						{
							s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("INDUSED1"), cStartData.JTFormTitle);
						}
						else
						{
							s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("INDMOVE"), cStartData.JTFormTitle);
						}
                        if (s_answer == "Yes")
                        {
                            ArrayList al_lov = cWinFunctions.ShowLOV(conn, "", "FOLDER_U_C");
                            if (al_lov != null)
                            {
                                DateTime dt_move = DateTime.Now;
                                cJTChooseDate frm_date = new cJTChooseDate();
                                if (frm_date.ShowDialog() == DialogResult.OK)
                                {
                                    dt_move = frm_date.ChosenDate;
                                }
                                else
                                {
                                    throw new cDBException("Cancel");
                                }

                                cNodeType jtnode_lov = (cNodeType)al_lov[0];
                                String s_lov_code = jtnode_lov.NodeCode;
                                // MoveToPlant passes the chosen folder as the second Move argument
                                // and "0" as the third; MoveToStore below swaps them, and
                                // MoveToDump passes "0" for both.
                                s_result = indiv.Move(s_event, s_lov_code, "0", dt_move);
                                if (s_result != "OK")
                                {
                                    throw new cDBException(s_result);
                                }
                                s_result = indiv.Save();
                                if (s_result != "OK")
                                {
                                    throw new cDBException(s_result);
                                }
                                b_return = true;
                            }
                        }

					}
					else if (s_event == "MoveToStore")
					{
						ArrayList al_lov = new ArrayList();

						al_lov = cWinFunctions.ShowLOV(conn, "", "FOLDER_LAG");
						if (al_lov != null)
						{
							if (al_lov.Count > 0)
							{
								DateTime dt_move = DateTime.Now;
								cJTChooseDate frm_date = new cJTChooseDate();
								if (frm_date.ShowDialog() == DialogResult.OK)
								{
									dt_move = frm_date.ChosenDate;
								}
								else
								{
									throw new cDBException("Cancel");
								}
								cNodeType jtnode_lov = (cNodeType)al_lov[0];
								String s_lov_code = jtnode_lov.NodeCode;
                                s_result = indiv.Move(s_event, "0", s_lov_code, dt_move);
								if (s_result != "OK")
								{
									throw new cDBException(s_result);
								}
								s_result = indiv.Save();
								if (s_result != "OK")
								{
									throw new cDBException(s_result);
								}
								b_return = true;
							}
						}
					}
					else if (s_event == "MoveToDump")
					{
						s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("INDDEL"), cStartData.JTFormTitle);
						if (s_answer == "Yes")
						{
							DateTime dt_move = DateTime.Now;
							cJTChooseDate frm_date = new cJTChooseDate();
							if (frm_date.ShowDialog() == DialogResult.OK)
							{
								dt_move = frm_date.ChosenDate;
							}
							else
							{
								throw new cDBException("Cancel");
							}
							s_result = indiv.Move(s_event, "0", "0", dt_move);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							s_result = indiv.Save();
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							b_return = true;
						}
					}
					else if (s_event == "AddIndivid")
					{
						s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("INDMOVE3"), cStartData.JTFormTitle);
						if (s_answer == "Yes")
						{
                            // AddIndivid first moves the existing individual to store with today's
                            // date, then creates a new category "C" individual on the node, and
                            // saves once at the end. A non-integer node code is rethrown with a
                            // note on where it failed.
                            s_result = indiv.Move("MoveToStore", "0", "0", DateTime.Now);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
                            int i_nodeid = -1;
                            try
                            {
                                i_nodeid = System.Convert.ToInt32(jtnode.NodeCode);
                            }
                            catch (System.Exception e)
                            {
                                throw new System.Exception(e.Message + " - Invalid nodecode for node in EquipForm.MoveIndivid");
                            }
                            indiv.NewObject(i_nodeid.ToString(), "C", null);
							s_result = indiv.Save();
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							b_return = true;
						}
					}
				}
				else
				{
					// With no individual loaded, only AddIndivid on a "U" node does anything:
					// after INDCREATE is confirmed, a new individual is created and saved.
					if (jtnode.ObjectCategory == "U")
					{
						if (s_event == "AddIndivid")
						{
							s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("INDCREATE"), cStartData.JTFormTitle);
							if (s_answer == "Yes")
							{
                                int i_nodeid = -1;
                                try
                                {
                                    i_nodeid = System.Convert.ToInt32(jtnode.NodeCode);
                                }
                                catch (System.Exception e)
                                {
                                    throw new System.Exception(e.Message + " - Invalid nodecode for node in cEquipForm.MoveIndivid");
                                }
                                indiv.NewObject(i_nodeid.ToString(), "C", null);
								s_result = indiv.Save();
								if (s_result != "OK")
								{
									throw new cDBException(s_result);
								}
								b_return = true;
							}
						}
					}
				}
			}
			catch (cDBException e)
			{
				if (e.JTMessage != "Cancel")
				{
					cUserMessage.ShowMessage(e.JTMessage);
				}
			}
			catch (System.Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
			return b_return;
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// cEquipForm
			// 
			this.Name = "cEquipForm";
			this.ResumeLayout(false);
		}
		#endregion

	}
}
