/*
 * Runs a multi-page data-entry wizard whose pages are not fixed in code but read from the
 * objektledetekster configuration table for the chosen wizard type. The constructor picks or
 * creates the data object for that type, and GetPages and AddOnePage build one WizardPage per
 * configured row, each holding a cDetPanel bound to the object's DSObject. AddOnePage also stores
 * named controls from those panels in fields. Wizard_BeforeSwitchPages then reads those fields to
 * validate, to loop the reading page once per row of the condition table, to shape chart pages and
 * to preview imports. Wizard_Finish saves and commits the object and fires follow-up events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using LanmeVia.Controls;

using CommonLibraries.DatabaseManager;

using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

using isyDBC = FDVLib.isyDBC;

namespace QuadaNix
{
	/// <summary>
	/// A ribbon form hosting one Wizard control; most fields are shared state written by the page
	/// builders and read by the page-switch and finish handlers, so the constructor must build
	/// pages before any switch can happen.
	/// </summary>
	public class cJTWizard : cJTRibbonFormWindow
	{
		/// <summary>
		/// Connection passed in by the caller; used for configuration reads, for the data objects
		/// created here, and for Commit in Wizard_Finish.
		/// </summary>
		private DatabaseHandler activeconn;
		/// <summary>
		/// Holds the wizard pages; AddOnePage adds each page to both its Controls and its Pages
		/// collections.
		/// </summary>
		private Wizard historyWizard;
		/// <summary>
		/// Data object whose DSObject dataset backs every panel; set from the caller or replaced
		/// per wizard type in the constructor.
		/// </summary>
		private cObject dbval_object;
		/// <summary>
		/// Name of the condition-reading table inside DSObject. It stays empty unless the wizard is
		/// a job wizard (taken from ConditionExists) or a TILST_FEIL wizard, and that decides
		/// whether the reading and defect pages are built at all.
		/// </summary>
		private string s_condtable = "";

		private cJTCheckEdit cb_kvitter_check;
		private cJTCheckEdit cb_kvitter_tilst;
		private cJTCheckEdit cb_opprett_korrAO;
		private cJTCheckEdit cb_kvitter_korrAO;
		private cJTLabel lbl_kvitter_korrAO;
		/// <summary>
		/// Mirrors the CB_EXECJOB check box; Wizard_Finish reads it to decide whether to raise
		/// NewWizard_ExecuteJob for a saved defect.
		/// </summary>
		private bool b_kvitter_korrAO;
		private cJTCheckEdit cb_setning;
		private cJTCheckEdit cb_normal;
		private cJTCheckEdit cb_parallell;
		private cJTCheckEdit cb_autogen;
		private cJTCheckEdit cb_replace;
		private cJTCodeTextEdit be_equip;
		private cJTTextEdit txb_condreading;
		private cJTTextEdit txb_chartname;
		private cJTCodeTextEdit txb_objid;
		private cJTCodeTextEdit txb_u_objid;
		/// <summary>
		/// num_cond and chr_cond are created lazily by NextCondParam the first time a row of type N
		/// or C is shown.
		/// </summary>
		private cJTTextEdit num_cond;
		private cJTTextEdit chr_cond;
		private cJTDateEdit dt_cond;
		private cJTDateEdit dt_exeDate;
		private cJTDateEdit dt_defectDate;
		private cJTLookUpEdit com_cond;
		private cJTLookUpEdit com_chart;
		private cJTLookUpEdit com_nedbor;
		private cJTLookUpEdit com_vannst;
		private cJTLookUpEdit com_pore;
		private cJTLookUpEdit com_lekk;
		private cJTLookUpEdit com_bolt;
		private cJTLookUpEdit com_typetoimport;
		private cJTListBox lob_bolter;
		private cJTListBox lob_chart;
		private cJTCodeTextEdit txb_importfile;
		/// <summary>
		/// Defect panel built for the TILST_FEIL page but held off the page in wizards of other
		/// types, so the page stays empty until a reading needs it.
		/// </summary>
		private cDetPanel pan_defect;

		/// <summary>
		/// Wizard type from the constructor; JOBEVENT_EXECUTE is rewritten to EXECUTEJOB, so later
		/// checks never see the former.
		/// </summary>
		private string s_wizardtype;
		/// <summary>
		/// "OK" unless the configuration produced no pages, in which case the constructor sets
		/// "NoWizard".
		/// </summary>
		private string s_status = "OK";

		/// <summary>
		/// Cleared by InsertAllChartDetails on any error; Wizard_Finish returns before saving when
		/// it is false.
		/// </summary>
		private bool b_chartdetails_ok = true;
		/// <summary>
		/// Chart type and name are captured when leaving TAB1_CHARTDP and reused by HideFields,
		/// CheckListBox and InsertAllChartDetails.
		/// </summary>
		private string s_charttype = string.Empty;
		private string s_chartname = string.Empty;
		/// <summary>
		/// Import settings are captured when leaving TAB1_IMPORTONE; s_autogen and s_replace end up
		/// as either "J" or "N".
		/// </summary>
		private string s_importfile = string.Empty;
		private string s_objid = string.Empty;
		private string s_u_objid = string.Empty;
		private string s_typetoimport = string.Empty;
		private string s_autogen = string.Empty;
		private string s_replace = string.Empty;

		/// <summary>
		/// Page indexes of TILST_AVL and TILST_FEIL, recorded when those pages are appended; they
		/// stay 0 when the pages are not built.
		/// </summary>
		private int i_cond_page;
		private int i_conddef_page;
		private cNodeType wiznode;
		/// <summary>
		/// Row of the condition table currently being read. It starts at the caller's i_dsindex for
		/// TILST_FEIL wizards and at 0 otherwise.
		/// </summary>
		private int i_cond_ind;
		/// <summary>
		/// Largest page height and width seen while building pages; the constructor sizes the form
		/// and every panel to these.
		/// </summary>
		private int i_height;
		private int i_width;

		/// <summary>
		/// Form size recorded at the end of the constructor and restored when leaving the import
		/// preview page.
		/// </summary>
		private int i_default_form_height;
		private int i_default_form_width;
		private cJTDetailGridControl grid_excel;
		/// <summary>
		/// Dates read from the first page; an unparsable value becomes DateTime.Now instead of
		/// failing.
		/// </summary>
		private DateTime d_exeDate;
		private DateTime d_defectDate;

		/// <summary>
		/// Lets the caller tell a wizard that had no configured pages ("NoWizard") from one that
		/// ran.
		/// </summary>
		public string WizardStatus
		{
			get
			{
				return s_status;
			}
		}

		/// <summary>
		/// Builds one page for configuration row s_fieldname of variant s_type. It skips the
		/// reading and defect pages when they do not apply, remembers their page indexes, and
		/// copies named controls from the new panel into fields for the switch and finish handlers.
		/// It then grows the running maximum page size.
		/// </summary>
		private void AddOnePage( string s_type, string s_fieldname, string s_title, string s_desc )
		{
			bool showthispage = true;
                  
			// Unless the condition table is one of the two suffixed variants or the wizard is itself
			// a TILST_FEIL wizard, the reading and defect pages are left out.
			if (s_fieldname == "TILST_AVL" || s_fieldname == "TILST_FEIL")
			{
				if (s_wizardtype != "TILST_FEIL")
				{
					// Worked example: an EXECUTEJOB wizard whose ConditionExists returned
					// "t161tilstander_verdi_s" gets both pages, while one that returned an empty
					// name gets neither.
					if (this.s_condtable != "t161tilstander_verdi_t" && this.s_condtable != "t161tilstander_verdi_s")
					{
						showthispage = false;
					}
				}
			}

			if (showthispage)
			{
				// The page must be in Pages before the index below is taken, because the index is
				// computed from the new Count.
				WizardPage wizpage = new WizardPage();
				this.historyWizard.Controls.Add(wizpage);
				this.historyWizard.Pages.Add(wizpage);

				// Count - 1 is the index of the page just appended; BeforeSwitchPages jumps
				// straight to these indexes.
				if (s_fieldname == "TILST_AVL")
				{
					i_cond_page = this.historyWizard.Pages.Count - 1;
				}           

				if (s_fieldname == "TILST_FEIL")
				{
					i_conddef_page = this.historyWizard.Pages.Count - 1;
				}

				wizpage.Description = s_desc;
				wizpage.Location = new Point(0, 0);
				wizpage.Name = s_fieldname;
				wizpage.Size = new Size(444, 300);
				wizpage.Title = s_title;                                                      

				// Only the defect page passes the condition table name to cDetPanel; the other
				// pages pass an empty string.
				string s_extratablename = "";
			    
				if (s_fieldname == "TILST_FEIL")
				{
					s_extratablename = this.s_condtable;
				}

				cDetPanel pan_det = new cDetPanel(this.activeconn, "QuadaNix.cJTWizard", this.dbval_object, "WIZARD", s_type, s_fieldname, s_extratablename);
				// The VERDI text edit becomes the template for NextCondParam: its Tag, Location
				// and Size are copied into the editors built there.
				for (int i = 0; i < pan_det.TextControlsVal.Count; i++)
				{
					if (s_fieldname == "TILST_AVL" && ((Control)pan_det.TextControlsVal[i]).Name.ToUpper() == "VERDI")
					{
						this.txb_condreading = (cJTTextEdit)pan_det.TextControlsVal[i];
					}
				}

				// Each popup editor is given the dataset only when it opens, through
				// cDefectForm_jtpopupeditpopup.
				for (int i = 0; i < pan_det.SpecialComboBoxes.Count; i++)
				{
					((cJTPopupContainerEdit)pan_det.SpecialComboBoxes[i]).jtpopupeditpopup += new EventHandler(cDefectForm_jtpopupeditpopup);
				}


				// This runs for every page, so when several pages have an OBJID button edit, the
				// one on the last-built page ends up in be_equip.
				for (int i = 0; i < pan_det.ButtonEdits.Count; i++)
				{
					if (((cJTCodeTextEdit)pan_det.ButtonEdits[i]).Name.ToUpper() == "OBJID")
					{
						this.be_equip = (cJTCodeTextEdit)pan_det.ButtonEdits[i];
					}
				}

				// RETTET and CB_EXECJOB are wired here so that checking RETTET can reveal
				// CB_EXECJOB; CB_EXECJOB and its label start hidden.
				for (int i = 0; i < pan_det.CheckEdits.Count; i++)
				{
					if (((cJTCheckEdit)pan_det.CheckEdits[i]).Name.ToUpper() == "KVITTER_SJEKK")
					{
						this.cb_kvitter_check = (cJTCheckEdit)pan_det.CheckEdits[i];
					}

					if (((cJTCheckEdit)pan_det.CheckEdits[i]).Name.ToUpper() == "KVITTER_TILST")
					{
						this.cb_kvitter_tilst = (cJTCheckEdit)pan_det.CheckEdits[i];
					}

					if (((cJTCheckEdit)pan_det.CheckEdits[i]).Name.ToUpper() == "RETTET")
					{
						this.cb_opprett_korrAO = (cJTCheckEdit)pan_det.CheckEdits[i];
						this.cb_opprett_korrAO.CheckStateChanged += new EventHandler(cb_opprett_korrAO_CheckStateChanged);
					}

					if (((cJTCheckEdit)pan_det.CheckEdits[i]).Name.ToUpper() == "CB_EXECJOB")
					{
						this.cb_kvitter_korrAO = (cJTCheckEdit)pan_det.CheckEdits[i];
						this.cb_kvitter_korrAO.CheckStateChanged += new EventHandler(cb_kvitter_korrAO_CheckStateChanged);
						this.cb_kvitter_korrAO.Visible = false;
					}
				}

				for (int i = 0; i < pan_det.Labels.Count; i++)
				{
					if (pan_det.Labels[i] != null)
					{
						if (((cJTLabel)pan_det.Labels[i]).Name.ToUpper() == "LABEL_CB_EXECJOB")
						{
							this.lbl_kvitter_korrAO = (cJTLabel)pan_det.Labels[i];
							this.lbl_kvitter_korrAO.Visible = false;
						}
					}
				}

				// Date edits are searched on every page; PABEGYNT_DATO feeds the job start date
				// and DATO feeds the defect date check.
				for (int i = 0; i < pan_det.DateEdits.Count; i++)
				{
					if (((Control)pan_det.DateEdits[i]).Name.ToUpper() == "PABEGYNT_DATO")
					{
						dt_exeDate = (cJTDateEdit)pan_det.DateEdits[i];
					}
					if (((Control)pan_det.DateEdits[i]).Name.ToUpper() == "DATO")
					{
						dt_defectDate = (cJTDateEdit)pan_det.DateEdits[i];
					}
				}


				// On the reading page the value lookup and reading date are kept; ValidateForm
				// copies the lookup into the VERDI template and requires the date.
				if (s_fieldname == "TILST_AVL")
				{
					if (pan_det.LookupEdits != null)
					{
						for (int i = 0; i < pan_det.LookupEdits.Count; i++)
						{
							if (((Control)pan_det.LookupEdits[i]).Name.ToUpper() == "VERDI_STRING")
							{
								com_cond = (cJTLookUpEdit)pan_det.LookupEdits[i];                              
							}
						}
					}
					if (pan_det.DateEdits != null)
					{
						for (int i = 0; i < pan_det.DateEdits.Count; i++)
						{
							if (((Control)pan_det.DateEdits[i]).Name.ToUpper() == "AVLEST_DATO")
							{
								dt_cond = (cJTDateEdit)pan_det.DateEdits[i];                                
							}
						}
					}
				}

				// TAB1_CHARTDP supplies chart type, chart name and, for CHARTDPMIN, the object
				// whose code becomes the node code.
				if (s_fieldname == "TAB1_CHARTDP")
				{
					if (pan_det.LookupEdits != null)
					{
						for (int i = 0; i < pan_det.LookupEdits.Count; i++)
						{
							if (((Control)pan_det.LookupEdits[i]).Name.ToUpper() == "TYPE")
							{
								com_chart = (cJTLookUpEdit)pan_det.LookupEdits[i];
							}
						}
					}
					if (pan_det.TextControlsVal != null)
					{
						for (int i = 0; i < pan_det.TextControlsVal.Count; i++)
						{
							if (((Control)pan_det.TextControlsVal[i]).Name.ToUpper() == "KURVENAVN")
							{
								txb_chartname = (cJTTextEdit)pan_det.TextControlsVal[i];
							}
						}
					}
					if (pan_det.ButtonEdits != null)
					{
						for (int i = 0; i < pan_det.ButtonEdits.Count; i++)
						{
							if (((Control)pan_det.ButtonEdits[i]).Name.ToUpper() == "UTS_OBJECTID")
							{
								txb_u_objid = (cJTCodeTextEdit)pan_det.ButtonEdits[i];
							}
						}
					}
				}

				// com_chart is set here as well, so after both chart pages are built it refers to
				// the TYPE lookup found last.
				if (s_fieldname == "TAB2_POINTS")
				{
					if (pan_det.LookupEdits != null)
					{
						for (int i = 0; i < pan_det.LookupEdits.Count; i++)
						{
							if (((Control)pan_det.LookupEdits[i]).Name.ToUpper() == "TYPE")
							{
								com_chart = (cJTLookUpEdit)pan_det.LookupEdits[i];
							}
							if (((Control)pan_det.LookupEdits[i]).Name.ToUpper() == "BOLT")
							{
								com_bolt = (cJTLookUpEdit)pan_det.LookupEdits[i];
							}
							if (((Control)pan_det.LookupEdits[i]).Name.ToUpper() == "LEKKASJE")
							{
								com_lekk = (cJTLookUpEdit)pan_det.LookupEdits[i];
							}
							if (((Control)pan_det.LookupEdits[i]).Name.ToUpper() == "PORE")
							{
								com_pore = (cJTLookUpEdit)pan_det.LookupEdits[i];
							}
							if (((Control)pan_det.LookupEdits[i]).Name.ToUpper() == "VANNSTAND")
							{
								com_vannst = (cJTLookUpEdit)pan_det.LookupEdits[i];
							}
							if (((Control)pan_det.LookupEdits[i]).Name.ToUpper() == "NEDBOR")
							{
								com_nedbor = (cJTLookUpEdit)pan_det.LookupEdits[i];
							}
						}
					}
					if (pan_det.ListBoxes != null)
					{
						for (int i = 0; i < pan_det.ListBoxes.Count; i++)
						{
							if (((Control)pan_det.ListBoxes[i]).Name.ToUpper() == "BOLTER")
							{
								this.lob_bolter = (cJTListBox)pan_det.ListBoxes[i];
							}
						}
					}
					if (pan_det.CheckEdits != null)
					{
						for (int i = 0; i < pan_det.CheckEdits.Count; i++)
						{
							if (((Control)pan_det.CheckEdits[i]).Name.ToUpper() == "SETNING")
							{
								this.cb_setning = (cJTCheckEdit)pan_det.CheckEdits[i];
							}

							if (((Control)pan_det.CheckEdits[i]).Name.ToUpper() == "RADIELL")
							{
								this.cb_normal = (cJTCheckEdit)pan_det.CheckEdits[i];
							}

							if (((Control)pan_det.CheckEdits[i]).Name.ToUpper() == "TANGENTIELL")
							{
								this.cb_parallell = (cJTCheckEdit)pan_det.CheckEdits[i];
							}                         
						}
					}
				}

				// The import page pre-fills IMPDAMPART with the node code and stores the file,
				// object, parameter and option controls read when leaving it.
				if (s_fieldname == "TAB1_IMPORTONE")
				{
					if (pan_det.ButtonEdits != null)
					{
						for (int i = 0; i < pan_det.ButtonEdits.Count; i++)
						{
							if (((Control)pan_det.ButtonEdits[i]).Name.ToUpper() == "IMPORTFILE")
							{
								this.txb_importfile = (cJTCodeTextEdit)pan_det.ButtonEdits[i];
							}
							if (((Control)pan_det.ButtonEdits[i]).Name.ToUpper() == "IMPDAMPART")
							{
								((cJTCodeTextEdit)pan_det.ButtonEdits[i]).EditValue = wiznode.NodeCode;
							}
						}
					}

					for (int i = 0; i < pan_det.ButtonEdits.Count; i++)
					{
						if (((Control)pan_det.ButtonEdits[i]).Name.ToUpper() == "OBJID")
						{
							this.txb_objid = (cJTCodeTextEdit)pan_det.ButtonEdits[i];
						}
					}

					if (pan_det.LookupEdits != null)
					{
						for (int i = 0; i < pan_det.LookupEdits.Count; i++)
						{
							if (((Control)pan_det.LookupEdits[i]).Name.ToUpper() == "PARAMNR")
							{
								this.com_typetoimport = (cJTLookUpEdit)pan_det.LookupEdits[i];
							}
						}
					}

					if (pan_det.CheckEdits != null)
					{
						for (int i = 0; i < pan_det.CheckEdits.Count; i++)
						{
							if (((Control)pan_det.CheckEdits[i]).Name.ToUpper() == "AUTOGENERATE")
							{
								cb_autogen = (cJTCheckEdit)pan_det.CheckEdits[i];
							}
						}

						for (int i = 0; i < pan_det.CheckEdits.Count; i++)
						{
							if (((Control)pan_det.CheckEdits[i]).Name.ToUpper() == "REPLACEMEASUREVALUE")
							{
								cb_replace = (cJTCheckEdit)pan_det.CheckEdits[i];
							}
						}
					}
				}
                          
				((Control)pan_det).Location = new Point(0, 100);
				((Control)pan_det).Size = new Size(pan_det.WorkWidth, pan_det.WorkHeight + 10);
				wizpage.Height = pan_det.WorkHeight + 110;
				wizpage.Width = ((Control)pan_det).Width;
				// These maxima only grow; the constructor later applies them to every page's first
				// control.
				if (wizpage.Width > i_width)
				{
					i_width = wizpage.Width;
				}
				if (wizpage.Height > i_height)
				{
					i_height = wizpage.Height;
				}

				// An empty panel is not attached. Here s_fieldname is TILST_FEIL, so the second
				// test is the same as the wizard not being a TILST_FEIL wizard.
				if (((Control)pan_det).Controls.Count > 0)
				{
					if (s_fieldname == "TILST_FEIL" && s_fieldname != s_wizardtype)
					{
						pan_defect = pan_det;
					}
					else
					{
						wizpage.Controls.Add(pan_det);
					}
				}

				// Binding is done whether or not the panel was attached, so a held-back pan_defect
				// is already bound when it is added later.
				pan_det.UpdatePanelBinding(dbval_object.DSObject);


                              
			}
		}

		/// <summary>
		/// Keeps b_kvitter_korrAO equal to the check box, so Wizard_Finish can read it without
		/// touching the control.
		/// </summary>
		private void cb_kvitter_korrAO_CheckStateChanged(object sender, EventArgs e)
		{
             
		    if (this.cb_kvitter_korrAO.Checked)
			{
				this.b_kvitter_korrAO = true;
			}
			else
			{
				this.b_kvitter_korrAO = false;
			}

		}

		/// <summary>
		/// Only when cStartData.CheckModule("TEKOK") returns false does RETTET control CB_EXECJOB;
		/// unchecking RETTET also clears CB_EXECJOB, which clears b_kvitter_korrAO through its own
		/// handler.
		/// </summary>
		private void cb_opprett_korrAO_CheckStateChanged(object sender, EventArgs e)
		{
			if (!FDVLib.cStartData.CheckModule( "TEKOK" ))
			{
				if (this.cb_opprett_korrAO.Checked)
				{
					this.cb_kvitter_korrAO.Visible = true;
					this.lbl_kvitter_korrAO.Visible = true;
				}
				else
				{
					this.cb_kvitter_korrAO.Checked = false;
					cb_kvitter_korrAO.Visible = false;
					this.lbl_kvitter_korrAO.Visible = false;
				}
			}
		}

		/// <summary>
		/// Appends the pages of configuration variant s_var in sortering order. A row named
		/// WIZ_&lt;variant&gt; is replaced in place by the pages of that variant, so variants nest
		/// recursively. Errors end the load; the constructor then sees only the pages built so far.
		/// </summary>
		private void GetPages( string s_var )
		{
			string sqlselect, sqlwhere, sqlorder;
			string status = "OK";

			try
			{
				DataSet dsobjled = new DataSet();

				// All language columns are read; the one matching LangSuffix is picked per row
				// when the page is added.
				sqlselect = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, " +
					"tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, feltnavn, felttype, sortering " +
					"from objektledetekster" + FDVLib.cStartData.KonfTableSuffix;
				// Both values put into the SQL text have single quotes doubled so a quote cannot
				// end the string literal.
				sqlwhere = " " +
					" brukerid = '" + FDVLib.cStartData.DBOwner.ToUpper().Replace("'", "''") + "' " +
					"and felttype = 'TABPAGE' " +
					"and vis <> 'N' " +
					"and kategori = 'WIZARD' " +
					"and nivaa = 1 " +
					"and variant = '" + (s_var ?? string.Empty).Replace("'", "''") + "' " +
					"and skjermopplosning = 'DEFAULT'";
				sqlorder = " order by sortering";

				status = this.activeconn.GetConfigDataSet(dsobjled, "objektledetekster", sqlselect, sqlwhere, sqlorder);
				if (status != "OK")
				{
					throw new DatabaseException(status);
				}

				if (dsobjled.Tables["objektledetekster"].Rows.Count > 0)
				{
					foreach (DataRowView drdata in dsobjled.Tables["objektledetekster"].DefaultView)
					{
						DataRow dr = drdata.Row;

						string s_fieldname = dr["feltnavn"].ToString();
						// Example: "WIZ_TILST_FEIL" calls GetPages("TILST_FEIL"), and those pages
						// are built with "TILST_FEIL" as their variant. A field named exactly
						// "WIZ_" fails the length test and is added as an ordinary page.
						if (s_fieldname.Length > 4 && s_fieldname.Substring(0, 4) == "WIZ_")
						{
							GetPages(s_fieldname.Substring(4));
							// Nulling the name keeps the WIZ_ row itself from also becoming a
							// page.
							s_fieldname = null;
						}
						if (s_fieldname != null)
						{
							AddOnePage(s_var, s_fieldname, dr["ledetekst_" + FDVLib.cStartData.LangSuffix].ToString(), dr["tooltip_" + FDVLib.cStartData.LangSuffix].ToString());
						}
					}
				}
			}
			catch (DatabaseException e)
			{
				status = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				status = e.Message;
			}
		}

		/// <summary>
		/// Wizard over an existing data object with no tree node; the main constructor then gives
		/// it an empty node.
		/// </summary>
		public cJTWizard( DatabaseHandler conn, string s_t, cObject dbval): this(conn, s_t, (cNodeType)null, dbval, 0)
		{
		}

		/// <summary>
		/// Wizard started from a tree node with no data object; the type branches create the
		/// object.
		/// </summary>
		public cJTWizard( DatabaseHandler conn, string s_t, cNodeType jtnode ): this(conn, s_t, jtnode, (cObject)null, 0)
		{
		}

		public cJTWizard( DatabaseHandler conn, string s_t, cNodeType jtnode, cObject dbval, int i_dsindex ): this(conn, s_t, jtnode, dbval, i_dsindex, null)
		{
		}

		/// <summary>
		/// Sets up the data object and node for wizard type s_t, builds the wizard control and its
		/// pages, sizes everything to the largest page, and marks the last page as the finish page.
		/// Any failure is shown, the form's controls are cleared, and DialogResult is set to
		/// Cancel.
		/// </summary>
		public cJTWizard( DatabaseHandler conn, string s_t, cNodeType jtnode, cObject dbval, int i_dsindex, string s_intablename )
		{
			string status = "OK";

			this.activeconn = conn;

			this.s_wizardtype = s_t;

			// The caller's object is kept with an empty node; the type branches below may replace
			// both.
			if (dbval != null)
			{
				this.dbval_object = dbval;
				this.wiznode = new cNodeType();
			}
			try
			{
				if (s_wizardtype == "DEFECT")
				{
					this.dbval_object = new cDefect(this.activeconn);
					// Defect and nonconformance wizards differ only in the object category passed
					// to NewObject ("F" or "A") and the title; Wizard_Finish later tests these
					// categories.
					this.dbval_object.NewObject("0", "F", null);
					this.wiznode = new cNodeType();
					this.wiznode.NodeType = "DEFECT";
					this.wiznode.ObjectCategory = "F";
					this.Text = cJTApplicationText.GetUserMessage("REGDEFECT");
				}
				else if (s_wizardtype == "NONCONF")
				{
					this.dbval_object = new cDefect(this.activeconn);
					this.dbval_object.NewObject("0", "A", null);
					this.wiznode = new cNodeType();
					this.wiznode.NodeType = "NONCONF";
					this.wiznode.ObjectCategory = "A";
					this.Text = cJTApplicationText.GetUserMessage("REGNONCONF");
				}
				else if (s_wizardtype == "EXECUTEJOB")
				{
					// ExecuteJob runs before any page is built; a non-OK status throws, so no
					// pages are built and the form is cancelled.
					this.dbval_object = new cJob(this.activeconn, jtnode.NodeCode);
					status = ((cJob)this.dbval_object).ExecuteJob();
					if (status != "OK")
					{
						throw new DatabaseException(status);
					}
					// The table name returned here decides whether reading and defect pages are
					// built.
					s_condtable = ((cJob)this.dbval_object).ConditionExists;
					this.wiznode = jtnode;
					this.Text = cJTApplicationText.GetUserMessage("EXECUTEJOB");
				}
				else if (s_wizardtype == "JOBEVENT_EXECUTE")
				{
					// Unlike EXECUTEJOB, ExecuteJob is not called here, but the type is then
					// renamed so every later check treats the wizard as EXECUTEJOB.
					this.dbval_object = new cJob(this.activeconn, jtnode.NodeCode);
					s_condtable = ((cJob)this.dbval_object).ConditionExists;
					this.wiznode = jtnode;
					this.Text = cJTApplicationText.GetUserMessage("EXECUTEJOB");
					this.s_wizardtype = "EXECUTEJOB";
				}
				else if(s_wizardtype == "TILST_FEIL")
				{
					// TILST_FEIL works on the caller's object, so dbval must be set; the binding
					// position is moved to the caller's row so the defect panel shows that
					// reading.
					if( s_intablename != null )
					{
						s_condtable = s_intablename;
					}
					else
					{
						s_condtable = "t161tilstander_verdi";
					}
					i_cond_ind = i_dsindex;
					this.BindingContext[ this.dbval_object.DSObject, this.s_condtable ].Position = i_cond_ind;
				}
				else if (s_wizardtype == "CHARTDP")
				{
					this.dbval_object = new cMDChartProperty(this.activeconn);
					// CHARTDP creates the chart object for the node at once; CHARTDPMIN defers
					// this until the object is chosen on TAB1_CHARTDP.
					dbval_object.NewObject(jtnode.NodeCode, "", jtnode);
					this.wiznode = jtnode;
					this.Text = cJTApplicationText.GetUserMessage("NEWCHART");
				}
				else if (s_wizardtype == "CHARTDPMIN")
				{
					this.dbval_object = new cMDChartProperty(this.activeconn);
					this.wiznode = jtnode;
					this.Text = cJTApplicationText.GetUserMessage("NEWCHART");
				}
				else if (s_wizardtype == "IMPORTONE")
				{
					this.dbval_object = new cCondition(this.activeconn);
					this.wiznode = jtnode;
					this.Text = cJTApplicationText.GetUserMessage("IMPORTONE");
				}
				else if (s_wizardtype == "IMPMINSIDE")
				{
					this.dbval_object = new cCondition(this.activeconn);
					this.wiznode = jtnode;
					this.Text = cJTApplicationText.GetUserMessage("IMPORTONE");
				}

				InitializeRibbonForm("LOVSTD");

				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cHistoryWizard));
				// The wizard and its event handlers must exist before GetPages, because AddOnePage
				// adds pages straight into historyWizard.
				this.historyWizard = new Wizard();
				this.SuspendLayout();
				this.historyWizard.SuspendLayout();
				this.historyWizard.Size = new System.Drawing.Size(444, 400);
				this.historyWizard.TabIndex = 0;
				this.historyWizard.Finish += new EventHandler(this.Wizard_Finish);
				this.historyWizard.BeforeSwitchPages += new Wizard.BeforeSwitchPagesEventHandler(this.Wizard_BeforeSwitchPages);
				this.historyWizard.Cancel += new System.ComponentModel.CancelEventHandler(this.Wizard_Cancel);
				this.historyWizard.HeaderImage = WelriLix.cFDVImageRes.GetJTImage("isyJTSmall");

				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.ClientSize = new System.Drawing.Size(444, 400);
				this.Controls.Add(this.historyWizard);
				this.Name = "cJTWizard";
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				this.historyWizard.ResumeLayout(false);
				this.ResumeLayout(false);

				// Pages are built for the final wizard type, so a JOBEVENT_EXECUTE wizard reads
				// the EXECUTEJOB configuration.
				GetPages(s_wizardtype);

				// 200 extra pixels leave room for the wizard's header and buttons around the
				// tallest page.
				this.ClientSize = new Size(i_width, i_height + 200);
				// Each page's first control, and pan_defect, get the maximum size so all pages
				// look the same height and width.
				for (int i = 0; i < this.historyWizard.Pages.Count; i++)
				{
					if (this.historyWizard.Pages[i].Controls.Count > 0)
					{
						Control _c = (Control)this.historyWizard.Pages[i].Controls[0];
						_c.Height = i_height;
						_c.Width = i_width;
					}
					if (pan_defect != null)
					{
						pan_defect.Height = i_height;
						pan_defect.Width = i_width;
					}
				}

				if (this.historyWizard.Pages.Count > 0)
				{
					// The last configured page becomes the finish page, whatever its name.
					this.historyWizard.Pages[this.historyWizard.Pages.Count - 1].Style = WizardPageStyle.Finish;
					if (this.historyWizard.Pages[this.historyWizard.Pages.Count - 1].Controls.Count == 1)
					{
						// The last page's panel is scanned for controls named cb_*; their
						// CheckedChanged handler blocks CB_EXECJOB until the defect is marked
						// corrected.
						cJTPanelControl _pan = (cJTPanelControl)this.historyWizard.Pages[this.historyWizard.Pages.Count - 1].Controls[0];
						if (_pan.Controls.Count > 0)
						{
							foreach (Control _c in _pan.Controls)
							{
								if (_c.Name.Length > 3 && _c.Name.ToLower().Substring(0, 3) == "cb_")
								{
									((cJTCheckEdit)_c).CheckedChanged += new EventHandler(cJTWizard_CheckedChanged);
								}
							}

							// In a TILST_FEIL wizard the defect panel is loaded for the reading at
							// i_cond_ind, the row chosen by the caller.
							if (s_wizardtype == "TILST_FEIL")
							{
                                ((cDetPanel)_pan).UpdatePanelData(this.dbval_object.DSObject.Tables[this.s_condtable].Rows[i_cond_ind]["tilst_objectid"].ToString(), "T", "");
							}
						}
					}

					AddRibbon();
					this.historyWizard.Pages[0].Focus();
				}
				else
				{
					// No configured pages: the form reports "NoWizard" and closes at once.
					this.s_status = "NoWizard";
					this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					this.Close();
				}

				// Import wizards use a fixed size regardless of page sizes.
				if (s_wizardtype == "IMPORTONE" || s_wizardtype == "IMPMINSIDE")
				{
					this.ClientSize = new Size(400, 550);
				}

				// Recorded after every resize above, so restoring it returns to the size the user
				// first saw.
				i_default_form_height = this.Height;
				i_default_form_width = this.Width;
			}
			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage, cStartData.JTFormTitle);
				this.Controls.Clear();
				this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			}
			catch (Exception e)
			{
				cUserMessage.ExceptionHandling(e);
				this.Controls.Clear();
				this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Hands the shared dataset to a popup editor as it opens.
		/// </summary>
		private void cDefectForm_jtpopupeditpopup(object sender, EventArgs e)
		{
			((cJTPopupContainerEdit)sender).SetDataSet(dbval_object.DSObject);
		}

		/// <summary>
		/// Checking CB_EXECJOB is undone with a message unless row 0 of t119feil has rettet = "J";
		/// the data object must be a cDefect for this cast.
		/// </summary>
		private void cJTWizard_CheckedChanged(object sender, EventArgs e)
		{
			if (((Control)sender).Name.ToLower() == "cb_execjob" && ((cJTCheckEdit)sender).Checked)
			{
				if (((cDefect)this.dbval_object).DSObject.Tables["t119feil"].Rows[0]["rettet"].ToString() != "J")
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JOBNOTEXIST"), cStartData.JTFormTitle);
					((cJTCheckEdit)sender).Checked = false;
				}
			}
		}      

		private void UpdateConditionData( cDetPanel pan_det )
		{
		}

		/// <summary>
		/// Validates the panel of page s_page and returns "OK", an error message, or for the
		/// reading page the limit status from cCondition.CheckValue (for example "OVERLIMIT"),
		/// which BeforeSwitchPages uses to route to the defect page.
		/// </summary>
		public string ValidateForm(cDetPanel pan_detpanel, string s_page)
		{
			string status = "OK";

			try
			{
				if (pan_detpanel != null)
				{
					status = pan_detpanel.ValidateDetPanel();
					if (status != "OK")
					{
						throw new cValidateFormException(status);
					}

					if (s_page == "TILST_AVL")
					{
						// The VERDI template takes the value of whichever reading editor
						// NextCondParam currently has on the panel, checked in the order lookup,
						// number, text.
						if (this.com_cond != null && pan_detpanel.Controls.Contains(this.com_cond))
						{
							this.txb_condreading.EditValue = this.com_cond.EditValue;
						}
						else if (this.num_cond != null && pan_detpanel.Controls.Contains(this.num_cond))
						{
							this.txb_condreading.EditValue = this.num_cond.EditValue;
						}
						else if (this.chr_cond != null && pan_detpanel.Controls.Contains(this.chr_cond))
						{
							this.txb_condreading.EditValue = this.chr_cond.EditValue;
						}
                    
						// A reading without a date gets today's date written to the dataset, and
						// the step is still refused with MISSINGDATE so the user sees the filled
						// date; the next attempt passes.
						if( this.txb_condreading.EditValue.ToString().Length > 0 )
						{
							if( this.dt_cond.EditValue.ToString().Length == 0 )
							{
								this.dt_cond.EditValue = DateTime.Now;
								this.dt_cond.DataBindings[0].WriteValue();
								throw new cValidateFieldException( cJTApplicationText.GetUserMessage("MISSINGDATE") );
							}
						}

						// The reading is written into the current row before the limit check so
						// CheckValue sees the new value.
						dbval_object.DSObject.Tables[this.s_condtable].Rows[i_cond_ind]["verdi"] = this.txb_condreading.EditValue;

						status = cCondition.CheckValue(this.activeconn, cFunctions.ObjectIdToString( dbval_object.DSObject.Tables[this.s_condtable].Rows[i_cond_ind]["tilst_objectid"] ), cFunctions.ObjectIdToString( dbval_object.DSObject.Tables[this.s_condtable].Rows[i_cond_ind]["verdi"] ));
						// limitstatus is stored on the row; stepping back later uses it to decide
						// whether that row returns to the defect page.
						dbval_object.DSObject.Tables[this.s_condtable].Rows[i_cond_ind]["limitstatus"] = status;

					}
					else if (s_page == "TILST_FEIL")
					{
						UpdateConditionData( pan_detpanel );
					}
				}
			}
			catch (cValidateFormException e)
			{
				status = e.GetJTEventMessage("New");
			}
			catch (cValidateFieldException e)
			{
				status = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				status = e.Message;
			}
			return status;
		}

		/// <summary>
		/// Returns true when the points page lacks a required choice: for the plan-like chart
		/// types, no bolt selected in BOLTER; for TRDF, also none of the setning, parallell or
		/// normal boxes checked. Otherwise, and on any exception (which is shown), it returns
		/// false.
		/// </summary>
		private bool CheckListBox(WizardPage wiz_page, string s_charttype)
		{
			cDetPanel pan_det = null;
			bool b_selected = false;

			try
			{
				// The page's last control is taken as its panel.
				for (int i = 0; i < wiz_page.Controls.Count; i++ )
				{
					pan_det = (cDetPanel)wiz_page.Controls[i];
				}

				if( pan_det != null )
				{
					if( s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS" || s_charttype == "TRDF" )
					{
						for( int i = 0; i < pan_det.ListBoxes.Count; i++ )
						{
							if( ((cJTListBox)pan_det.ListBoxes[i]).Name.ToString() == "BOLTER" )
							{
								if( ((cJTListBox)pan_det.ListBoxes[i]).SelectedIndex == -1 )
								{
									b_selected = true;
									return b_selected;
								}
							}
						}

						if( s_charttype == "TRDF" && pan_det.ListBoxes.Count > 0 )
						{
							if( this.cb_setning != null && this.cb_setning.Checked )
							{
								b_selected = false;
								return b_selected;
							}
							else if( this.cb_parallell != null && this.cb_parallell.Checked )
							{
								b_selected = false;
								return b_selected;
							}
							else if( this.cb_normal != null && this.cb_normal.Checked )
							{
								b_selected = false;
								return b_selected;
							}
							else
							{
								b_selected = true;
								return b_selected;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message, cStartData.JTFormTitle);
			}
			return b_selected;
		}

		/// <summary>
		/// Shapes the points page for chart type s_charttype before it is shown. Controls that do
		/// not apply are hidden with their LABEL_&lt;name&gt; labels, and the kept lookups are
		/// refreshed for the node, painted with the mandatory colour and marked mandatory.
		/// </summary>
		private void HideFields(WizardPage wiz_page, string s_charttype)
		{
			cDetPanel pan_det = null;
			string s_name = string.Empty;
			Color bgcolor = cJTWinLayout.Mandatory_BackColor;
		    
			for( int i = 0; i < wiz_page.Controls.Count; i++ )
			{
				pan_det = (cDetPanel)wiz_page.Controls[i];
			}
			if( pan_det != null )
			{
				// Make Checkboxes for setning, radiell and tangentiell invisible for anything except trådføringsdiagram

				for (int i = 0; i < pan_det.CheckEdits.Count; i++)
				{
					if (s_charttype != "TRDF")
					{
						s_name = ((cJTCheckEdit)pan_det.CheckEdits[i]).Name.ToString();
						if (s_name == "SETNING" || s_name == "RADIELL" || s_name == "TANGENTIELL")
						{
							((cJTCheckEdit)pan_det.CheckEdits[i]).Visible = false;

							for (int j = 0; j < pan_det.Labels.Count; j++)
							{
								if (((cJTLabel)pan_det.Labels[j]).Name.ToString() == "LABEL_" + s_name)
								{
									((cJTLabel)pan_det.Labels[j]).Visible = false;
								}
							}
						}
					}
				}

				// Make all ListBoxes invisible for anything except plan-, snitt-, oppriss-, relskur- and trådføringsdiagrammer

				for (int i = 0; i < pan_det.ListBoxes.Count; i++)
				{
					// For plan-like types BOLTER is kept and refreshed with the node code; for all
					// other types only BOLTER is hidden.
					if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS" || s_charttype == "TRDF")
					{
						s_name = ((cJTListBox)pan_det.ListBoxes[i]).Name.ToString();
						if (s_name != "BOLTER")
						{
							((cJTListBox)pan_det.ListBoxes[i]).Visible = false;

							for (int j = 0; j < pan_det.Labels.Count; j++)
							{
								if (((cJTLabel)pan_det.Labels[j]).Name.ToString() == "LABEL_" + s_name)
								{
									((cJTLabel)pan_det.Labels[j]).Visible = false;
								}
							}
						}
						else
						{
							this.lob_chart = (cJTListBox)pan_det.ListBoxes[i];
							this.lob_chart.UpdateData(this.wiznode.NodeCode);
							this.lob_chart.BackColor = bgcolor;
						}
					}
					else
					{
						s_name = ((cJTListBox)pan_det.ListBoxes[i]).Name.ToString();
						if (s_name == "BOLTER")
						{
							((cJTListBox)pan_det.ListBoxes[i]).Visible = false;

							for (int j = 0; j < pan_det.Labels.Count; j++)
							{
								if (((cJTLabel)pan_det.Labels[j]).Name.ToString() == "LABEL_" + s_name)
								{
									((cJTLabel)pan_det.Labels[j]).Visible = false;
								}
							}
						}
					}
				}

				// Only pore for Poregrafer
				// Only vannstand for Vannstand- and Lekkasjetiais-grafer
				// Only lekkasje for Lekkasjegrafer and Lekkasjetiais-grafer
				// Only lekkasje and nedbor for Lekkasje/nedbør-grafer
				// Only vannstand and nedbor for Vannstand/nedbør-grafer
				// Only pore and vannstand for Porevannstand-grafer
				// Only vannstand and lekkasje for Volum/lekkasje grafer
				// Only vannstand and lekkasje mot volum for Volum/Lekkasje - vannstand grafer
				// Only bolt and vannstand for Setningsgrafer                 

				for (int i = 0; i < pan_det.LookupEdits.Count; i++)
				{
					// For types with two or three kept lookups, com_chart ends up pointing at the
					// last kept one in panel order; InsertAllChartDetails reads the named lookup
					// fields instead. Chart types not listed here leave all lookups unchanged.
					if (s_charttype == "PORE")
					{
						s_name = ((cJTLookUpEdit)pan_det.LookupEdits[i]).Name.ToString();
						if (s_name != "PORE")
						{
							((cJTLookUpEdit)pan_det.LookupEdits[i]).Visible = false;

							for (int j = 0; j < pan_det.Labels.Count; j++)
							{
								if (((cJTLabel)pan_det.Labels[j]).Name.ToString() == "LABEL_" + s_name)
								{
									((cJTLabel)pan_det.Labels[j]).Visible = false;
								}
							}
						}
						else
						{
							this.com_chart = (cJTLookUpEdit)pan_det.LookupEdits[i];
							this.com_chart.UpdateData(this.wiznode.NodeCode);
							this.com_chart.BackColor = bgcolor;
							this.com_chart.Mandatory = true;
						}
					}
					else if (s_charttype == "VANN")
					{
						s_name = ((cJTLookUpEdit)pan_det.LookupEdits[i]).Name.ToString();
						if (s_name != "VANNSTAND")
						{
							((cJTLookUpEdit)pan_det.LookupEdits[i]).Visible = false;

							for (int j = 0; j < pan_det.Labels.Count; j++)
							{
								if (((cJTLabel)pan_det.Labels[j]).Name.ToString() == "LABEL_" + s_name)
								{
									((cJTLabel)pan_det.Labels[j]).Visible = false;
								}
							}
						}
						else
						{
							this.com_chart = (cJTLookUpEdit)pan_det.LookupEdits[i];
							this.com_chart.UpdateData(this.wiznode.NodeCode);
							this.com_chart.BackColor = bgcolor;
							this.com_chart.Mandatory = true;
						}
					}
					else if (s_charttype == "LEKK")
					{
						s_name = ((cJTLookUpEdit)pan_det.LookupEdits[i]).Name.ToString();
						if (s_name != "LEKKASJE")
						{
							((cJTLookUpEdit)pan_det.LookupEdits[i]).Visible = false;

							for (int j = 0; j < pan_det.Labels.Count; j++)
							{
								if (((cJTLabel)pan_det.Labels[j]).Name.ToString() == "LABEL_" + s_name)
								{
									((cJTLabel)pan_det.Labels[j]).Visible = false;
								}
							}
						}
						else
						{
							this.com_chart = (cJTLookUpEdit)pan_det.LookupEdits[i];
							this.com_chart.UpdateData(this.wiznode.NodeCode);
							this.com_chart.BackColor = bgcolor;
							this.com_chart.Mandatory = true;
						}
					}
					else if (s_charttype == "LOGN")
					{
						s_name = ((cJTLookUpEdit)pan_det.LookupEdits[i]).Name.ToString();
						if (s_name != "LEKKASJE" && s_name != "NEDBOR")
						{
							((cJTLookUpEdit)pan_det.LookupEdits[i]).Visible = false;

							for (int j = 0; j < pan_det.Labels.Count; j++)
							{
								if (((cJTLabel)pan_det.Labels[j]).Name.ToString() == "LABEL_" + s_name)
								{
									((cJTLabel)pan_det.Labels[j]).Visible = false;
								}
							}
						}
						else
						{
							this.com_chart = (cJTLookUpEdit)pan_det.LookupEdits[i];
							this.com_chart.UpdateData(this.wiznode.NodeCode);
							this.com_chart.BackColor = bgcolor;
							this.com_chart.Mandatory = true;
						}
					}
					else if (s_charttype == "VOGP")
					{
						s_name = ((cJTLookUpEdit)pan_det.LookupEdits[i]).Name.ToString();
						if (s_name != "PORE" && s_name != "VANNSTAND")
						{
							((cJTLookUpEdit)pan_det.LookupEdits[i]).Visible = false;

							for (int j = 0; j < pan_det.Labels.Count; j++)
							{
								if (((cJTLabel)pan_det.Labels[j]).Name.ToString() == "LABEL_" + s_name)
								{
									((cJTLabel)pan_det.Labels[j]).Visible = false;
								}
							}
						}
						else
						{
							this.com_chart = (cJTLookUpEdit)pan_det.LookupEdits[i];
							this.com_chart.UpdateData(this.wiznode.NodeCode);
							this.com_chart.BackColor = bgcolor;
							this.com_chart.Mandatory = true;
						}
					}
					else if (s_charttype == "VOGL" || s_charttype == "VMOL")
					{
						s_name = ((cJTLookUpEdit)pan_det.LookupEdits[i]).Name.ToString();
						if (s_name != "VANNSTAND" && s_name != "LEKKASJE")
						{
							((cJTLookUpEdit)pan_det.LookupEdits[i]).Visible = false;

							for (int j = 0; j < pan_det.Labels.Count; j++)
							{
								if (((cJTLabel)pan_det.Labels[j]).Name.ToString() == "LABEL_" + s_name)
								{
									((cJTLabel)pan_det.Labels[j]).Visible = false;
								}
							}
						}
						else
						{
							this.com_chart = (cJTLookUpEdit)pan_det.LookupEdits[i];
							this.com_chart.UpdateData(this.wiznode.NodeCode);
							this.com_chart.BackColor = bgcolor;
							this.com_chart.Mandatory = true;
						}
					}
					else if (s_charttype == "SMOV")
					{
						s_name = ((cJTLookUpEdit)pan_det.LookupEdits[i]).Name.ToString();
						if (s_name != "BOLT" && s_name != "VANNSTAND")
						{
							((cJTLookUpEdit)pan_det.LookupEdits[i]).Visible = false;

							for (int j = 0; j < pan_det.Labels.Count; j++)
							{
								if (((cJTLabel)pan_det.Labels[j]).Name.ToString() == "LABEL_" + s_name)
								{
									((cJTLabel)pan_det.Labels[j]).Visible = false;
								}
							}
						}
						else
						{
							this.com_chart = (cJTLookUpEdit)pan_det.LookupEdits[i];
							this.com_chart.UpdateData(this.wiznode.NodeCode);
							this.com_chart.BackColor = bgcolor;
							this.com_chart.Mandatory = true;
						}
					}
					else if (s_charttype == "VLON")
					{
						s_name = ((cJTLookUpEdit)pan_det.LookupEdits[i]).Name.ToString();
						if (s_name != "VANNSTAND" && s_name != "LEKKASJE" && s_name != "NEDBOR")
						{
							((cJTLookUpEdit)pan_det.LookupEdits[i]).Visible = false;

							for (int j = 0; j < pan_det.Labels.Count; j++)
							{
								if (((cJTLabel)pan_det.Labels[j]).Name.ToString() == "LABEL_" + s_name)
								{
									((cJTLabel)pan_det.Labels[j]).Visible = false;
								}
							}
						}
						else
						{
							this.com_chart = (cJTLookUpEdit)pan_det.LookupEdits[i];
							this.com_chart.UpdateData(this.wiznode.NodeCode);
							this.com_chart.BackColor = bgcolor;
							this.com_chart.Mandatory = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs before every page change and does all per-step work. It captures chart and import
		/// inputs, checks dates, commits pending edits, validates the page being left when moving
		/// forward, and walks the condition rows by redirecting to the reading or defect page.
		/// Errors are shown as messages; the change is cancelled only where e.Cancel is set before
		/// the throw.
		/// </summary>
		private void Wizard_BeforeSwitchPages(object sender, Wizard.BeforeSwitchPagesEventArgs e)
		{
			string status = "OK";
			cDetPanel pan_det = null;

			try
			{                                                 
				string s_newpagename = historyWizard.Pages[e.NewIndex].Name;
				string s_oldpagename = historyWizard.Pages[e.OldIndex].Name;

				// For CHARTDPMIN the chosen object becomes the node code; the chart object is
				// created from it further down.
				if (s_wizardtype == "CHARTDPMIN" && s_oldpagename == "TAB1_CHARTDP" && this.txb_u_objid != null)
				{
					this.s_u_objid  = this.txb_u_objid.EditValue.ToString();
					this.wiznode.NodeCode = this.s_u_objid;
				}

				// Change selections and make fields invisible for CHARTDP-wizards

				if (s_oldpagename == "TAB1_CHARTDP")
				{
					// Type and name are taken before HideFields so the next page is shaped for
					// this chart type.
					s_charttype = ((cJTLookUpEdit)com_chart).EditValue.ToString();
					s_chartname = ((cJTTextEdit)txb_chartname).EditValue.ToString();

					HideFields(historyWizard.Pages[e.NewIndex], s_charttype);
				}

				// Could not change tabpage if nothing selected in listbox for CHARTDP-wizards

				else if (s_oldpagename == "TAB2_POINTS" && s_newpagename == "TAB7" && CheckListBox(historyWizard.Pages[e.OldIndex], s_charttype))
				{
					e.Cancel = true;
					throw new Exception(cJTApplicationText.GetUserMessage("NoChosenBolt")); 
				}               

				// Kann nicht Datum größer ist als das Tagesdatum.
                 
				if (s_wizardtype == "DEFECT" || s_wizardtype == "NONCONF")
				{
					if( s_oldpagename == "TAB1" )
					{
						try
						{
							// An unparsable date counts as now and so passes the future-date
							// check.
							d_defectDate = Convert.ToDateTime( this.dt_defectDate.EditValue );
						}
						catch
						{
							d_defectDate = DateTime.Now;
						}

						if( d_defectDate > DateTime.Now )
						{
							e.Cancel = true;
							throw new Exception(cJTApplicationText.GetUserMessage("DATENOTFUT")); 
						}
					}
				}


				if (s_wizardtype == "EXECUTEJOB")
				{
					if (s_oldpagename == "TAB1")
					{
						try
						{
							// The job start date goes into the first history row; an unparsable
							// date becomes now.
							d_exeDate = Convert.ToDateTime(this.dt_exeDate.EditValue);
						}
						catch
						{
							d_exeDate = DateTime.Now;
						}

						this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["startet_dato"] = d_exeDate;
					}
				}




				// New detail should not be added when trying to change tabpage

				if (s_newpagename == "TAB1_CHARTDP")
				{
					// Any move onto TAB1_CHARTDP is cancelled, but the rest of this handler still
					// runs.
					e.Cancel = true;
				}
				// Set when stepping back lands on the defect page, so the defect panel is reloaded
				// for that row below.
				bool b_resetcondval = false;

				int i_oldindex = e.OldIndex;
				int i_newindex = e.NewIndex;
				// Pending edits of bound controls are pushed into the dataset first, so validation
				// reads the values on screen.
				if (s_condtable == "t161tilstander_verdi_t")
				{
					this.BindingContext[this.dbval_object.DSObject, "t161tilstander_verdi_t"].EndCurrentEdit();
				}
				if (s_condtable == "t161tilstander_verdi_s")
				{
					this.BindingContext[this.dbval_object.DSObject, "t161tilstander_verdi_s"].EndCurrentEdit();
				}
				this.BindingContext[this.dbval_object.DSObject, this.dbval_object.ObjectTableName].EndCurrentEdit();

				// Only pages holding exactly one control (their panel) are validated, so an empty
				// defect page is passed over.
				if (historyWizard.Pages[e.OldIndex].Controls.Count == 1)
				{
					pan_det = (cDetPanel)historyWizard.Pages[e.OldIndex].Controls[0];
					if (pan_det.Controls.Count > 0)
					{
						// Validation runs only on forward moves; backward moves keep status "OK".
						if (i_newindex > i_oldindex)
						{
							status = ValidateForm(pan_det, s_oldpagename);
						}
						if (status == "OK")
						{
							if (i_newindex > i_oldindex)
							{
								// Forward from a reading or defect page repeats the reading page
								// while rows remain. Example with 3 rows: index 0 to 1 and 1 to 2
								// return to the reading page; after row 2 the wizard goes to the
								// page after the defect page.
								if (s_oldpagename == "TILST_AVL" || s_oldpagename == "TILST_FEIL")
								{
									if (this.i_cond_ind < dbval_object.DSObject.Tables[this.s_condtable].Rows.Count - 1)
									{
										this.i_cond_ind++;
										e.Cancel = true;
										historyWizard.SelectedIndex = i_cond_page;
										s_newpagename = historyWizard.Pages[historyWizard.SelectedIndex].Name;
									}
									else
									{
										e.Cancel = true;
										historyWizard.SelectedIndex = i_conddef_page + 1;
										s_newpagename = historyWizard.Pages[historyWizard.SelectedIndex].Name;
									}
								}
							}
							else if (i_oldindex > i_newindex)
							{
								// Backward from the reading page, or backward onto the defect
								// page, moves to the previous row when one exists. A row whose
								// limitstatus is not "OK" goes back to the defect page with the
								// binding on that row; otherwise the reading page is shown again.
								if ((s_oldpagename == "TILST_AVL" || s_newpagename == "TILST_FEIL") && i_cond_ind > 0)
								{
									if (s_oldpagename == "TILST_AVL")
									{
										this.i_cond_ind--;
									}
									e.Cancel = true;
									if (dbval_object.DSObject.Tables[this.s_condtable].Rows[i_cond_ind]["limitstatus"].ToString() != "OK")
									{
										historyWizard.SelectedIndex = i_conddef_page;
										this.BindingContext[this.dbval_object.DSObject, this.s_condtable].Position = i_cond_ind;
										b_resetcondval = true;
									}
									else
									{
										historyWizard.SelectedIndex = i_cond_page;
									}
									s_newpagename = historyWizard.Pages[historyWizard.SelectedIndex].Name;
								}
							}
						}
						else if (status == "OVERLIMIT")
						{
							e.Cancel = true;
							historyWizard.SelectedIndex = i_conddef_page;
							s_newpagename = historyWizard.Pages[historyWizard.SelectedIndex].Name;

							if (pan_defect != null)
							{
								pan_defect.UpdatePanelData(dbval_object.DSObject.Tables[this.s_condtable].Rows[i_cond_ind]["tilst_objectid"].ToString(), "T", "");
								if (historyWizard.Pages[i_conddef_page].Controls.Count == 0)
								{
									historyWizard.Pages[i_conddef_page].Controls.Add(pan_defect);
								}
							}
						}
						else
						{
							e.Cancel = true;
							throw new DatabaseException(status);
						}
						// Only for the suffixed condition tables: the reading editor is rebuilt
						// for the row now shown, and the defect panel is detached unless the
						// defect page is the one being shown.
						if (s_condtable == "t161tilstander_verdi_t" || s_condtable == "t161tilstander_verdi_s")
						{
							if (s_newpagename == "TILST_AVL")
							{
								NextCondParam();
							}
							if (s_newpagename != "TILST_FEIL")
							{
								if (pan_defect != null)
								{
									historyWizard.Pages[i_conddef_page].Controls.Remove(pan_defect);
								}
							}
							else if (b_resetcondval)
							{
								if (pan_defect != null)
								{
									pan_defect.UpdatePanelData(dbval_object.DSObject.Tables[this.s_condtable].Rows[i_cond_ind]["tilst_objectid"].ToString(), "T", "");
									if (historyWizard.Pages[i_conddef_page].Controls.Count == 0)
									{
										historyWizard.Pages[i_conddef_page].Controls.Add(pan_defect);
									}
								}
							}
						}
					}
				}

				if (s_wizardtype == "CHARTDPMIN" && s_oldpagename == "TAB1_CHARTDP")
				{
					// The chart object is created only after the object was picked on
					// TAB1_CHARTDP, with the node code set above.
					this.dbval_object.NewObject(wiznode.NodeCode, "", wiznode);
				}

				if(s_wizardtype == "IMPORTONE" || s_wizardtype == "IMPMINSIDE" )
				{
					cDetPanel pan_det2 = null;
					// Every panel on the incoming page is docked to fill it; pan_det2 ends as the
					// page's last control and receives the preview grid.
					for (int i = 0; i < historyWizard.Pages[e.NewIndex].Controls.Count; i++)
					{
						pan_det2 = (cDetPanel)historyWizard.Pages[e.NewIndex].Controls[i];
						pan_det2.Dock = DockStyle.Fill;
					}
					if (s_newpagename == "TAB1_IMPORTONE" && s_oldpagename == "TAB2_IMPORTONE")
					{
						// Going back from the preview to the first import page discards the
						// prepared import data before it is rebuilt.
						status = ((cCondition)this.dbval_object).RemoveImportDS();
						if (status != "OK")
						{
							e.Cancel = true;
							throw new DatabaseException(status);
						}
					}

					if (s_oldpagename == "TAB1_IMPORTONE" )
					{
						DataTable dt_excel = null;

						if (this.grid_excel != null)
						{
							grid_excel = null;
						}                       
                      
						if (this.txb_importfile.EditValue != null)
						{
							s_importfile = this.txb_importfile.EditValue.ToString();
						}
						if (this.txb_objid != null)
						{
							s_objid = this.txb_objid.EditValue.ToString();
							wiznode.NodeCode = s_objid;
						}
						if (this.com_typetoimport.EditValue != null)
						{
							s_typetoimport = this.com_typetoimport.EditValue.ToString();
						}
						s_autogen = this.cb_autogen.EditValue.ToString();
						
						if( this.cb_replace != null )
						{
							s_replace = this.cb_replace.EditValue.ToString();
						}
						else
						{
							s_replace = "N";
						}
						// Anything other than "J", including an empty or null-text value, is
						// stored as "N".
						if( s_autogen != "J" )
						{
							s_autogen = "N";
						}
						if( s_replace != "J" )
						{
							s_replace = "N";
						}

						// SetImportDS reads the file and hands back the preview table in dt_excel;
						// a non-OK status cancels the move.
						status = ((cCondition)this.dbval_object).SetImportDS(this.wiznode, this.s_importfile, this.s_typetoimport, this.s_autogen, this.s_replace, ref dt_excel);
						if (status != "OK")
						{
							e.Cancel = true;
							throw new DatabaseException(status);
						}

						// The event column is dropped before the table is bound, so the preview
						// grid does not show it.
						dt_excel.Columns.Remove("event");

						for (int i = 0; i < pan_det2.ListGrids.Count; i++)
						{
                            if (((Control)pan_det2.ListGrids[i]).Name == "STATIC_IMP_GRID")
							{
								grid_excel = (cJTDetailGridControl)pan_det2.ListGrids[i];
								grid_excel.DataSource = dt_excel;
								grid_excel.Dock = DockStyle.Fill;
								grid_excel.SetReadOnly();
							}
						}
					}

					// The preview page enlarges the form to 770 by 710; every other page restores
					// the size recorded by the constructor.
					if (s_newpagename == "TAB2_IMPORTONE")
					{
						this.Height = 710;
						this.Width = 770;
					}
					else
					{
						this.Width = i_default_form_width;
						this.Height = i_default_form_height;
					}
				}
			}
			catch (DatabaseException dbe)
			{
				cUserMessage.ShowMessage(dbe.DatabaseMessage, cStartData.JTFormTitle);
			}
			catch (Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message, cStartData.JTFormTitle);
			}
		}

		private void Wizard_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		/// <summary>
		/// Rebuilds the reading editor on the reading page for row i_cond_ind, using the row's
		/// condition type. "D" gets a lookup bound to verdi and reloaded from the row, "N" a text
		/// edit bound to verdi, and "C" a 60-high text edit bound to verdi_tekst. Out-of-range
		/// indexes do nothing.
		/// </summary>
		private void NextCondParam()
		{
			if (i_cond_ind < dbval_object.DSObject.Tables[this.s_condtable].Rows.Count && i_cond_ind >= 0)
			{
				cDetPanel pan_det = (cDetPanel)historyWizard.Pages[i_cond_page].Controls[0];

				// The panel is taken off the page while its editors are swapped and put back at
				// the end.
				historyWizard.Pages[i_cond_page].Controls.Remove(pan_det);
				DataRow dr_param = dbval_object.DSObject.Tables[this.s_condtable].Rows[i_cond_ind];
				string s_condtype = cCondition.GetCondType(this.activeconn, cFunctions.ObjectIdToString(dr_param["tilst_objectid"]));

				// The VERDI template and every earlier editor are removed, so a condition type
				// other than D, N or C leaves the row with no editor.
				if (this.txb_condreading != null && pan_det.Controls.Contains(this.txb_condreading))
				{
					pan_det.Controls.Remove(this.txb_condreading);
				}
				if (this.com_cond != null && pan_det.Controls.Contains(this.com_cond))
				{
					pan_det.Controls.Remove(this.com_cond);
				}
				if (this.num_cond != null && pan_det.Controls.Contains(this.num_cond))
				{
					pan_det.Controls.Remove(this.num_cond);
				}
				if (this.chr_cond != null && pan_det.Controls.Contains(this.chr_cond))
				{
					pan_det.Controls.Remove(this.chr_cond);
				}
				if (s_condtype == "D")
				{
					if (this.com_cond == null)
					{
						// Editors are created once, copying the template's Tag, position and size,
						// and reused for later rows; their bindings use the table name current at
						// creation.
						this.com_cond = new cJTLookUpEdit(this.activeconn, (cControl)this.txb_condreading.Tag, "", this.dbval_object.DSObject);
						this.com_cond.Tag = this.txb_condreading.Tag;
						this.com_cond.Location = this.txb_condreading.Location;
						this.com_cond.Size = this.txb_condreading.Size;
						this.com_cond.DataBindings.Add("EditValue", this.dbval_object.DSObject, this.s_condtable + ".verdi");
					}
					if (this.com_cond != null)
					{
						com_cond.UpdateData(dr_param);
						if (!pan_det.Controls.Contains(this.com_cond))
						{
							pan_det.Controls.Add(this.com_cond);
						}
					}
				}
				else if (s_condtype == "N")
				{
					if (this.num_cond == null)
					{
						this.num_cond = new cJTTextEdit();
						this.num_cond.Tag = this.txb_condreading.Tag;
						this.num_cond.Location = this.txb_condreading.Location;
						this.num_cond.Size = this.txb_condreading.Size;
						this.num_cond.DataBindings.Add("EditValue", this.dbval_object.DSObject, this.s_condtable + ".verdi");
					}
					if (this.num_cond != null && !pan_det.Controls.Contains(this.num_cond))
					{
						pan_det.Controls.Add(this.num_cond);
					}
				}
				else if (s_condtype == "C")
				{
					if (this.chr_cond == null)
					{
						this.chr_cond = new cJTTextEdit();
						this.chr_cond.Tag = this.txb_condreading.Tag;
						this.chr_cond.Location = this.txb_condreading.Location;
						this.chr_cond.Size = this.txb_condreading.Size;
						this.chr_cond.Height = 60;
						this.chr_cond.DataBindings.Add("EditValue", this.dbval_object.DSObject, this.s_condtable + ".verdi_tekst");
					}
					if (this.chr_cond != null && !pan_det.Controls.Contains(this.chr_cond))
					{
						pan_det.Controls.Add(this.chr_cond);
					}
				}
                               
				// Moving the binding position makes the bound editor show and edit row i_cond_ind.
				this.BindingContext[this.dbval_object.DSObject,this.s_condtable].Position = this.i_cond_ind;
				historyWizard.Pages[i_cond_page].Controls.Add(pan_det);
			}
		}

		/// <summary>
		/// Adds the chart's detail rows to the cMDChartProperty object from the choices on the
		/// points page, branching on the s_charttype field. Any error is shown and clears
		/// b_chartdetails_ok so Wizard_Finish stops before saving.
		/// </summary>
		private void InsertAllChartDetails(string s_chart_type, string s_chartname)
		{
			string status = "OK";
			b_chartdetails_ok = true;

			try
			{
				int i_nodecode = 0;
				double d_angle = 0;

				// For plan-, snitt-, oppriss-, relskur- and trådføringsdiagram pick coordinates for boltpoints from table

				if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS" || s_charttype == "TRDF")
				{
					int j = 0;
					DataSet ds_angle = new DataSet();
					cCalculateValues cc = new cCalculateValues(this.activeconn);

					foreach (DataRowView drdata in ((cJTListBox)lob_bolter).SelectedItems)
					{
						// Initial coordinates with nulls read as 0 are loaded for the bolt's
						// object id in column 1 of the list item.
						status = this.activeconn.GetDataSet(ds_angle, "t160_initcoord", "select " + isyDBC.isyNvl("init_x", "0") + " init_x, " + isyDBC.isyNvl("init_y", "0") + " init_y, " + isyDBC.isyNvl("init_z", "0") + " init_z, paramnr from t160tilstander where objectid = " + Convert.ToInt64(drdata[1]).ToString());
						if (status != "OK")
						{
							throw new Exception(status);
						}

						d_angle = d_angle + cc.vinkel(ref ds_angle, System.Convert.ToInt32(wiznode.NodeCode), drdata[1].ToString());
						j++;
					}

					if (j > 0)
					{
						d_angle = Math.Round(d_angle / j, 0);
					}
				}

				if (s_charttype == "PORE" || s_charttype == "VANN" || s_charttype == "LEKK")
				{
					if (s_charttype == "PORE")
					{
						i_nodecode = Convert.ToInt32(this.com_pore.EditValue.ToString());
					}
					else if (s_charttype == "VANN")
					{
						i_nodecode = Convert.ToInt32(this.com_vannst.EditValue.ToString());
					}
					else if (s_charttype == "LEKK")
					{
						i_nodecode = Convert.ToInt32(this.com_lekk.EditValue.ToString());
					}

					// A chosen value of 0 adds no detail for single-series charts.
					if (i_nodecode != 0)
					{

						((cMDChartProperty)this.dbval_object).InsertOneNewDetail(i_nodecode, 1, "Y", 0, s_charttype, s_chartname);
					}
				}
				else if (s_charttype == "VLON")
				{
					((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_lekk.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
					((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_nedbor.EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
					((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_vannst.EditValue.ToString()), 3, "Y", 0, s_charttype, s_chartname);
				}
				else if (s_charttype == "LOGN" || s_charttype == "VOGP" || s_charttype == "VOGL" || s_charttype == "VMOL" || s_charttype == "SMOV")
				{
					if (s_charttype == "LOGN")
					{
						((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_lekk.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
						((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_nedbor.EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
					}
					else if (s_charttype == "VOGP")
					{
						((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_pore.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
						((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_vannst.EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
					}
					else if (s_charttype == "VOGL")
					{
						((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_lekk.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
						((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_vannst.EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
					}
					else if (s_charttype == "VMOL")
					{
						((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_vannst.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
						((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_lekk.EditValue.ToString()), 2, "X", 0, s_charttype, s_chartname);
					}
					else if (s_charttype == "SMOV")
					{
						((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_vannst.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
						((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(this.com_bolt.EditValue.ToString()), 2, "Setning", 0, s_charttype, s_chartname);
					}
				}
				else
				{
					// One detail per selected bolt in list order, order numbers from 1, all
					// sharing the averaged angle; RELS uses "Setning" and the others "K".
					if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS")
					{
						string s_value = string.Empty;
						string s_bdr_type = string.Empty;
						int i_node_order = 1;
						foreach (System.Data.DataRowView drdata in ((cJTListBox)lob_bolter).SelectedItems)
						{
							if (s_charttype == "RELS")
							{
								s_bdr_type = "Setning";
							}
							else
							{
								s_bdr_type = "K";
							}

							s_value = drdata[1].ToString();
							((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(s_value), i_node_order, s_bdr_type, d_angle, s_charttype, s_chartname);
							i_node_order++;
						}
					}
					else if (s_charttype == "TRDF")
					{
						string s_node = string.Empty;
						int i_node_order = 1;
						// TRDF adds one detail per checked box per bolt, with one running order.
						// Example: two bolts with normal and setning checked give bolt1 Normal 1,
						// bolt1 Setning 2, bolt2 Normal 3, bolt2 Setning 4.
						foreach (System.Data.DataRowView drdata in ((cJTListBox)lob_bolter).SelectedItems)
						{
							s_node = drdata[1].ToString();
							if (this.cb_normal != null && this.cb_normal.Checked)
							{
								((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(s_node), i_node_order, "Normal", d_angle, s_charttype, s_chartname);
								i_node_order++;
							}
							if (this.cb_parallell != null && this.cb_parallell.Checked)
							{
								((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(s_node), i_node_order, "Parallell", d_angle, s_charttype, s_chartname);
								i_node_order++;
							}
							if (this.cb_setning != null && this.cb_setning.Checked)
							{
								((cMDChartProperty)this.dbval_object).InsertOneNewDetail(Convert.ToInt32(s_node), i_node_order, "Setning", d_angle, s_charttype, s_chartname);
								i_node_order++;
							}
						}
					}
				}
			}
			catch (DatabaseException e)
			{
				b_chartdetails_ok = false;
				cUserMessage.ShowMessage(e.DatabaseMessage, cStartData.JTFormTitle);
			}
			catch (Exception e)
			{
				b_chartdetails_ok = false;
				cUserMessage.ShowMessage(e.Message, cStartData.JTFormTitle);
			}
		}

		/// <summary>
		/// Completes the wizard in a fixed order: push pending edits, sign condition parameters,
		/// add chart details or import data, save, commit, send automatic mail, then fire events
		/// chosen on the last page. A failing step shows its message and skips every later step.
		/// </summary>
		private void Wizard_Finish(object sender, EventArgs e)
		{
			string status = "OK";

			try
			{
				// Edits are ended on every table so values typed on the last page reach the
				// dataset before saving.
				foreach (DataTable dt in this.dbval_object.DSObject.Tables)
				{
					this.BindingContext[this.dbval_object.DSObject, dt.TableName].EndCurrentEdit();
				}

				if (cb_kvitter_check != null)
				{
					// Signing applies only when the node is a job (category "J"); the object is
					// then treated as a cJob.
					if (cb_kvitter_check.Checked && (this.wiznode.ObjectCategory == "J"))
					{
						((cJob)this.dbval_object).SignCondParams("DefaultForCheck");
					}
				}

				if (cb_kvitter_tilst != null)
				{
					if (cb_kvitter_tilst.Checked && (this.wiznode.ObjectCategory == "J"))
					{
						((cJob)this.dbval_object).SignCondParams("DefaultForCond");
					}
				}

				if (this.s_wizardtype == "CHARTDP" || this.s_wizardtype == "CHARTDPMIN")
				{
					InsertAllChartDetails(s_charttype, s_chartname);
					if (!b_chartdetails_ok)
					{
						return;
					}
				}

				if (this.s_wizardtype == "IMPORTONE" || this.s_wizardtype == "IMPMINSIDE")
				{
					status = ((cCondition)this.dbval_object).ImportMeasuringData( this.wiznode, this.com_typetoimport.EditValue.ToString());
					if (status != "OK")
					{
						throw new DatabaseException(status);
					}
				}

				// Commit is reached only after Save returns "OK".
				status = this.dbval_object.Save();
				if (status != "OK")
				{
					throw new DatabaseException(status);
				}

				this.activeconn.Commit();

				cObjectForm.CheckAutoSendEMail(this.dbval_object);

				if (this.historyWizard.Pages[this.historyWizard.Pages.Count - 1].Controls.Count == 1)
				{
					cJTPanelControl _pan = (cJTPanelControl)this.historyWizard.Pages[this.historyWizard.Pages.Count - 1].Controls[0];
					if (_pan.Controls.Count > 0)
					{
						foreach (Control _c in _pan.Controls)
						{
							// Each checked cb_* box on the last page whose Tag holds a non-empty
							// ControlLOV fires that event, with the node pointing at the saved
							// object.
							if (_c.Name.Length > 3 && _c.Name.ToLower().Substring(0, 3) == "cb_")
							{
								cJTCheckEdit _checkedit = (cJTCheckEdit)_c;

								if (_c.Tag != null)
								{
									cControl ctl = (cControl)_c.Tag;

									if (ctl.ControlLOV.Length > 0 && _checkedit != null)
									{
										if (_checkedit.Checked && this.wiznode != null)
										{
											this.wiznode.NodeCode = this.dbval_object.ObjectID;
											this.wiznode.ObjectCategory = this.dbval_object.ObjectCategory;

											cJTEvent _event = new cJTEvent(this.activeconn);
											ArrayList arrev = new ArrayList();
											arrev.Add(this.wiznode);
											_event.PerformEvent(ctl.ControlLOV, arrev);
										}
									}
								}
							}
						}
					}

					// For defects and nonconformances with CB_EXECJOB checked,
					// NewWizard_ExecuteJob is raised for the linked job when JobID is set,
					// otherwise for the defect itself.
					this.wiznode.ObjectCategory = this.dbval_object.ObjectCategory;
					if (this.wiznode.ObjectCategory == "F" || this.wiznode.ObjectCategory == "A")
					{
						if (this.b_kvitter_korrAO == true )
						{
							this.wiznode.NodeCode = this.dbval_object.ObjectID;
							if (((cDefect)this.dbval_object).JobID != null && ((cDefect)this.dbval_object).JobID.Length > 0)
							{
								this.wiznode.ObjectCategory = "J";
								this.wiznode.NodeCode = ((cDefect)this.dbval_object).JobID;
								this.wiznode.NodeType = "WORKORDER";
							}

							cJTEvent _event = new cJTEvent(this.activeconn);
							ArrayList arrev = new ArrayList();
							arrev.Add(this.wiznode);
							_event.PerformEvent("NewWizard_ExecuteJob", arrev);
						}
					}
				}
			}
			catch (DatabaseException dbe)
			{
				cUserMessage.ShowMessage(dbe.DatabaseMessage, cStartData.JTFormTitle);
			}
			catch (System.Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message, cStartData.JTFormTitle);
			}
		}

	}
}
