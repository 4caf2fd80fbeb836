/*
 * Provides a dialog that can turn a condition reading into a defect, plus detail forms for
 * condition readings and concept texts. cConditionDefectWindow hosts a cConditionDefectForm and
 * closes when that form raises jtconddefectfinished, setting DialogResult.OK only for an "OK"
 * event. The defect form works on one row of a caller-owned data set, chosen by table name and row
 * index. On save it may create a defect, and optionally a job, and write their ids back onto that
 * row before the form itself is saved. cConditionReadingForm and cConceptTextForm load one reading
 * through their data object and bind it to the detail panel. Only the reading form writes back,
 * inside a transaction that includes a limit check.
 */
using CommonLibraries.DatabaseManager;
using CommonUserControls;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SeldaNex;

namespace QuadaNix
{
	public class cConditionDefectWindow : cJTRibbonFormWindow
	{
		/// <summary>
		/// Builds the window around one defect form; the form gets the same connection, data
		/// object, table name and row index, so both work on the caller's row.
		/// </summary>
		public cConditionDefectWindow(DatabaseHandler conn, cObject dbval, string s_tablename, int i_dsindex)
		{
			InitializeRibbonForm("LOVSTD");
			cConditionDefectForm def_form = new cConditionDefectForm(conn, dbval, s_tablename, i_dsindex);
			def_form.jtconddefectfinished += new EventHandler(def_form_jtconddefectfinished);
			def_form.Dock = DockStyle.Fill;
			Controls.Add(def_form);
			AddRibbon();
			// The window size is derived from the form's own width and height plus the height of
			// the ribbon added just before, so AddRibbon has to run before this line.
			Size = new Size(def_form.FormWidth + 20, def_form.FormHeight + 25 + Ribbon.Height + 200);
		}

		/// <summary>
		/// Expects e to be a cJTEventArgs, since the cast fails for any other type. Only "OK" sets
		/// DialogResult.OK; "Cancel" or any other type closes the window with DialogResult
		/// unchanged.
		/// </summary>
		private void def_form_jtconddefectfinished(object sender, EventArgs e)
		{
			if (((cJTEventArgs)e).EventType == "OK")
			{
				DialogResult = DialogResult.OK;
			}
			Close();
		}
	}
	/// <summary>
	/// Edits one condition-reading row in the caller's data set and, on save, can create a defect
	/// and job for it. The row is found through s_thisformtablename and i_conddsindex.
	/// </summary>
	public class cConditionDefectForm : cForm
	{
		/// <summary>
		/// Checkboxes found by name in SetDetPanel. A field stays null when the panel has no
		/// control of that name.
		/// </summary>
		private cJTCheckEdit chb_def;

		private cJTCheckEdit chb_defjob;

		private cJTCheckEdit chb_defcorr;

		/// <summary>
		/// The new-value editors and their label are created on the first check of the corrected
		/// box, then only shown or hidden. A lookup is used for condition type "D", a text box
		/// otherwise.
		/// </summary>
		private cJTLookUpEdit com_newvalue;

		private cJTTextEdit txb_newvalue;

		private cJTLabel newvalue_label;

		private int i_conddsindex;

		/// <summary>
		/// Condition type returned by cCondition.GetCondType; "D" selects the lookup editor both in
		/// the checkbox handler and in AddAction.
		/// </summary>
		private string s_condtype;

		public event EventHandler jtconddefectfinished;

		/// <summary>
		/// After the base panel is built, links this form to the panel's controls by Name. The
		/// three checkboxes go to fields, and the corrected box gets a change handler. The save and
		/// cancel buttons are wired to their handlers.
		/// </summary>
		protected override bool SetDetPanel()
		{
			bool ok = base.SetDetPanel();
			if (ok)
			{
				base.Controls.Add(pan_detpanel);
				for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
				{
					if (((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Name == "CREATEDEFECT")
					{
						chb_def = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
					}
					else if (((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Name == "CREATEDEFECTJOB")
					{
						chb_defjob = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
					}
					else if (((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Name == "DEFECTCORRECTED")
					{
						chb_defcorr = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
						chb_defcorr.CheckedChanged += new EventHandler(chb_defcorr_CheckedChanged);
					}
				}
				for (int j = 0; j < pan_detpanel.Buttons.Count; j++)
				{
					if (((cJTButton)pan_detpanel.Buttons[j]).Name == "SAVEBTN")
					{
						((cJTButton)pan_detpanel.Buttons[j]).Click += new EventHandler(savebtn_Click);
					}
					else if (((cJTButton)pan_detpanel.Buttons[j]).Name == "CANCELBTN")
					{
						((cJTButton)pan_detpanel.Buttons[j]).Click += new EventHandler(cancelbtn_Click);
					}
				}
			}
			return ok;
		}

		/// <summary>
		/// Checking the corrected box places an editor and its label 30 pixels below it, inside the
		/// same parent. If the box has no parent, the control is created but not added. Unchecking
		/// hides only the editor matching s_condtype, plus the label.
		/// </summary>
		private void chb_defcorr_CheckedChanged(object sender, EventArgs e)
		{
			if (chb_defcorr.Checked)
			{
				if (s_condtype == "D")
				{
					if (com_newvalue == null)
					{
						// Lists the values available for this condition, ordered by the first
						// selected column. FormObjectID, the row's tilst_objectid, is spliced into
						// the query text.
						com_newvalue = new cJTLookUpEdit(formactiveconn, "select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = " + FormObjectID + " order by 1");
						com_newvalue.Top = chb_defcorr.Top + 30;
						com_newvalue.Left = 140;
						com_newvalue.Width = 300;
						if (chb_defcorr.Parent != null)
						{
							chb_defcorr.Parent.Controls.Add(com_newvalue);
						}
					}
					else
					{
						com_newvalue.Visible = true;
					}
				}
				else if (txb_newvalue == null)
				{
					txb_newvalue = new cJTTextEdit();
					txb_newvalue.Top = chb_defcorr.Top + 30;
					txb_newvalue.Left = 140;
					txb_newvalue.Width = 300;
					if (chb_defcorr.Parent != null)
					{
						chb_defcorr.Parent.Controls.Add(txb_newvalue);
					}
				}
				else
				{
					txb_newvalue.Visible = true;
				}
				if (newvalue_label == null)
				{
					newvalue_label = new cJTLabel();
					newvalue_label.Text = cJTApplicationText.GetUserMessage("NEWVALUECOND") + ":";
					newvalue_label.Top = chb_defcorr.Top + 30;
					newvalue_label.Left = 10;
					newvalue_label.Width = 120;
					if (chb_defcorr.Parent != null)
					{
						chb_defcorr.Parent.Controls.Add(newvalue_label);
					}
				}
				else
				{
					newvalue_label.Visible = true;
				}
			}
			else
			{
				if (s_condtype == "D")
				{
					if (com_newvalue != null)
					{
						com_newvalue.Visible = false;
					}
				}
				else if (txb_newvalue != null)
				{
					txb_newvalue.Visible = false;
				}
				if (newvalue_label != null)
				{
					newvalue_label.Visible = false;
				}
			}
		}

		/// <summary>
		/// Builds the defect name from the pieces it finds, joined by " - ". It starts with the
		/// equipment name, or with the full path of the condition row when one exists. The
		/// condition name and the value text are appended when the row has them. Any exception
		/// returns the text built so far; for example, a null d_row with an empty s_uts returns "".
		/// </summary>
		private string NewDefectName(string s_uts, DataRow d_row)
		{
			string s_name = "";
			try
			{
				if (s_uts.Length > 0)
				{
					s_name = cCommonSQL.EquipmentName(formactiveconn, s_uts, false);
					if (d_row != null && d_row.Table.Columns.Contains("tilst_objectid") && cFunctions.ObjectIdToString(d_row["tilst_objectid"]).Length > 0)
					{
						DataTable dataTable = HelpClasses.GetDataTable("select * from t160tilstander where objectid = " + cFunctions.ObjectIdToString(d_row["tilst_objectid"]));
						if (dataTable.Rows.Count > 0)
						{
							s_name = new ISYParentObject(dataTable.Rows[0], false).FullPathName;
						}
					}
				}
				if (d_row["tilst_objectid"].ToString().Length > 0)
				{
					s_name = s_name + " - " + cCondition.GetCondName(formactiveconn, cFunctions.ObjectIdToString(d_row["tilst_objectid"]), false, null);
				}
				if (d_row["verdi"].ToString().Length > 0)
				{
					s_name = s_name + " - " + cCondition.GetValueText(formactiveconn, d_row);
				}
				// Caps the name at 240 characters; a 250-character name keeps its first 240.
				if (s_name.Length > 240)
				{
					s_name = s_name.Substring(0, 240);
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}
			return s_name;
		}

		/// <summary>
		/// Returns "OK" when nothing needs creating or a defect was created and saved. Otherwise it
		/// returns the error text after showing it. The checkboxes map to a code: no defect box
		/// gives "I", which creates nothing. The defect box alone gives "A", a defect only. The
		/// defect and job boxes together give "J", a defect with a job. A checked job box without
		/// the defect box still gives "I".
		/// </summary>
		private string AddAction()
		{
			string ok = "OK";
			try
			{
				string s_chjbselect = "I";
				if (chb_def.Checked)
				{
					if (chb_defjob.Checked)
					{
						s_chjbselect = "J";
					}
					else
					{
						s_chjbselect = "A";
					}
				}
				// b_correct is passed twice to AddJob, so the checkbox for a corrected defect drives
				// both of those job arguments at once.
				bool b_correct = false;
				if (chb_defcorr.Checked)
				{
					b_correct = true;
				}
				DataRow dataRow = dbval_object.DSObject.Tables[s_thisformtablename].Rows[i_conddsindex];
				// A row that already holds a created defect or job id is left alone. Saving twice
				// therefore does not create a second defect.
				if (dataRow["nyfeil_objectid"].ToString().Length > 0 || dataRow["nyjobb_objectid"].ToString().Length > 0)
				{
					return ok;
				}
				string s_eqid = cCondition.GetEquipId(formactiveconn, cFunctions.ObjectIdToString(dataRow["tilst_objectid"]));
				DataTable dataTable = HelpClasses.GetDataTable("select * from t160tilstander where objectid = " + dataRow["tilst_objectid"].ToString());
				// With equipment id "0" and no condition row in t160tilstander there is nothing to
				// attach a defect to, so the method returns "OK" without creating one.
				if (s_eqid == "0" && dataTable.Rows.Count == 0)
				{
					return ok;
				}
				if (s_chjbselect == "I")
				{
					return ok;
				}
				if (s_chjbselect == "A" || s_chjbselect == "J")
				{
					// The new defect takes its text and date from the reading row and its name
					// from NewDefectName.
					cDefect def = new cDefect(formactiveconn);
					def.NewObject(s_eqid, "F", callingnode);
					def.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = dataRow["avvik_tekst"];
					def.DSObject.Tables["t119feil"].Rows[0]["navn"] = NewDefectName(s_eqid, dataRow);
					def.DSObject.Tables["t119feil"].Rows[0]["dato"] = dataRow["avlest_dato"];
					if (s_chjbselect == "J")
					{
						// The new value comes from whichever editor matches the condition type. It
						// stays "" when that editor was never created or holds no value.
						string s_newvalue = "";
						if (s_condtype == "D")
						{
							if (com_newvalue != null && com_newvalue.EditValue != null)
							{
								s_newvalue = com_newvalue.EditValue.ToString();
							}
						}
						else if (txb_newvalue != null && txb_newvalue.EditValue != null)
						{
							s_newvalue = txb_newvalue.EditValue.ToString();
						}
						def.AddJob("DefectJob", null, 0, cFunctions.ObjectIdToString(dataRow["tilst_objectid"]), b_correct, b_correct, s_newvalue);
						def.DSObject.Tables["t119feil"].Rows[0]["feiljobb"] = "J";
					}
					// Save returns a status string. Anything other than "OK" is raised and shown
					// by the catch blocks below, so the method returns the failing text instead of
					// "OK".
					ok = def.Save();
					if (ok != "OK")
					{
						throw new DatabaseException(ok);
					}
					// Only after a successful save are the new defect id and, if a job row exists,
					// the job id copied back onto the reading row. They are then stored when the
					// form saves.
					dataRow["nyfeil_objectid"] = def.DSObject.Tables["t119feil"].Rows[0]["objectid"];
					if (def.DSObject.Tables["t121feiljob"].Rows.Count > 0)
					{
						dataRow["nyjobb_objectid"] = def.DSObject.Tables["t121feiljob"].Rows[0]["j_objectid"];
					}
					def.Dispose();
					def = null;
				}
				else if (s_chjbselect == "V" || s_chjbselect == "K")
				{
					cDefect def = new cDefect(formactiveconn);
					def.NewObject(s_eqid, "A", callingnode);
					def.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = dataRow["avvik_tekst"];
					def.DSObject.Tables["t119feil"].Rows[0]["navn"] = NewDefectName(s_eqid, dataRow);
					def.DSObject.Tables["t119feil"].Rows[0]["dato"] = dataRow["avlest_dato"];
					if (s_chjbselect == "K")
					{
						string s_newvalue = "";
						if (s_condtype == "D")
						{
							if (com_newvalue != null && com_newvalue.EditValue != null)
							{
								s_newvalue = com_newvalue.EditValue.ToString();
							}
						}
						else if (txb_newvalue != null && txb_newvalue.EditValue != null)
						{
							s_newvalue = txb_newvalue.EditValue.ToString();
						}
						def.AddJob("NCCA", null, 0, cFunctions.ObjectIdToString(dataRow["tilst_objectid"]), b_correct, b_correct, s_newvalue);
						def.DSObject.Tables["t119feil"].Rows[0]["korrtilt"] = "J";
					}
					ok = def.Save();
					if (ok != "OK")
					{
						throw new DatabaseException(ok);
					}
					dataRow["nyfeil_objectid"] = def.DSObject.Tables["t119feil"].Rows[0]["objectid"];
					if (def.DSObject.Tables["t121feiljob"].Rows.Count > 0)
					{
						dataRow["nyjobb_objectid"] = def.DSObject.Tables["t121feiljob"].Rows[0]["j_objectid"];
					}
					def.Dispose();
					def = null;
				}
			}
			catch (DatabaseException ex)
			{
				// When the exception comes from a failed Save, ok already holds that failing text
				// and is kept. Earlier database errors put their message into ok instead, so the
				// result is never "OK" after a catch.
				if (ok == "OK")
				{
					ok = ex.Message;
				}
				cUserMessage.ShowMessage(ex.DatabaseMessage);
			}
			catch (Exception ex2)
			{
				ok = ex2.Message;
				cUserMessage.ExceptionHandling(ex2);
			}
			return ok;
		}

		private void savebtn_Click(object sender, EventArgs e)
		{
			// AddAction runs before Save, so the defect and job ids it writes onto the row are
			// saved with the reading. If AddAction fails, the form is not saved and no event is raised.
			if (AddAction() != "OK")
			{
				return;
			}
			Save();
			if (this.jtconddefectfinished != null)
			{
				this.jtconddefectfinished(sender, new cJTEventArgs("OK"));
			}
			// The row's "newvalue" column is cleared after the finished event has been raised, on
			// save as well as on cancel.
			dbval_object.DSObject.Tables[s_thisformtablename].Rows[i_conddsindex]["newvalue"] = DBNull.Value;
		}

		/// <summary>
		/// Cancelling creates nothing and saves nothing. It only raises the finished event with
		/// "Cancel", which the window answers by closing without DialogResult.OK.
		/// </summary>
		private void cancelbtn_Click(object sender, EventArgs e)
		{
			if (this.jtconddefectfinished != null)
			{
				this.jtconddefectfinished(sender, new cJTEventArgs("Cancel"));
			}
			dbval_object.DSObject.Tables[s_thisformtablename].Rows[i_conddsindex]["newvalue"] = DBNull.Value;
		}

		/// <summary>
		/// Stores the context first, because FormObjectID is read from the target row's
		/// tilst_objectid and later passed to the cCondition queries.
		/// </summary>
		public cConditionDefectForm(DatabaseHandler conn, cObject dbval, string s_tablename, int i_dsindex)
		{
			try
			{
				formactiveconn = conn;
				dbval_object = dbval;
				FormCategory = "TR";
				FormObjectVariant = "TILST_FEIL";
				FormLevel = 1;
				s_thisformtablename = s_tablename;
				i_conddsindex = i_dsindex;
				FormObjectID = dbval_object.DSObject.Tables[s_tablename].Rows[i_dsindex]["tilst_objectid"].ToString();
				if (!SetDetPanel())
				{
					Dispose();
				}
				// Moves the binding position to the target row, so the bound panel controls show
				// that row and not the first one.
				BindingContext[dbval_object.DSObject, s_tablename].Position = i_dsindex;
				string condition = cCondition.GetAction(conn, FormObjectID);
				s_condtype = cCondition.GetCondType(conn, FormObjectID);
				// Pre-checks the boxes from the stored action. "A" checks the defect box, "J"
				// checks the defect and job boxes, and "I" or an empty action leaves both
				// unchecked.
				if (condition.Length <= 0)
				{
					return;
				}
				if (!(condition == "I"))
				{
					if (condition == "A")
					{
						if (chb_def != null)
						{
							chb_def.Checked = true;
						}
						return;
					}
					if (condition == "J")
					{
						if (chb_def != null)
						{
							chb_def.Checked = true;
						}
						if (chb_defjob != null)
						{
							chb_defjob.Checked = true;
						}
						return;
					}
				}
			}
			catch (DatabaseException ex)
			{
				cUserMessage.ShowMessage(ex.DatabaseMessage);
			}
			catch (Exception ex2)
			{
				// "DataNotFound" and "NoPrivilegies" dispose the form without a message. Any other
				// exception is shown and then the form is disposed.
				if (ex2.Message == "DataNotFound")
				{
					Dispose();
				}
				else if (ex2.Message == "NoPrivilegies")
				{
					Dispose();
				}
				else
				{
					cUserMessage.ExceptionHandling(ex2);
					Dispose();
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			dbval_object = null;
			base.Dispose(disposing);
		}
	}
	/// <summary>
	/// Shows one condition reading, with links to the job and the defect tied to it, and saves
	/// changes inside a transaction.
	/// </summary>
	public class cConditionReadingForm : cForm
	{
		private cJTLinkLabel joblink;

		private cJTLinkLabel defectlink;

		private string s_jobobj = "";

		private string s_defobj = "";

		/// <summary>
		/// Hands FormObjectID to each popup container on the panel. The job and defect links start
		/// hidden and share one click handler.
		/// </summary>
		protected override bool SetDetPanel()
		{
			bool ok = base.SetDetPanel();
			if (ok)
			{
				base.Controls.Add(pan_detpanel);
				for (int i = 0; i < pan_detpanel.SpecialComboBoxes.Count; i++)
				{
					((cJTPopupContainerEdit)pan_detpanel.SpecialComboBoxes[i]).SetObjId(FormObjectID);
				}
				for (int j = 0; j < pan_detpanel.HyperLinks.Count; j++)
				{
					if (((cJTLinkLabel)pan_detpanel.HyperLinks[j]).Name == "SHOWJOB")
					{
						joblink = (cJTLinkLabel)pan_detpanel.HyperLinks[j];
						joblink.Visible = false;
						joblink.OpenLink += joblink_OpenLink;
					}
					else if (((cJTLinkLabel)pan_detpanel.HyperLinks[j]).Name == "SHOWDEFECT")
					{
						defectlink = (cJTLinkLabel)pan_detpanel.HyperLinks[j];
						defectlink.Visible = false;
						defectlink.OpenLink += joblink_OpenLink;
					}
				}
				// The constructor calls GetReading before SetDetPanel, so the link fields can
				// still be null when GetReading refreshes them. UpdateLinks skips null links, and
				// this call brings the links up to date once they are found.
				UpdateLinks();
			}
			return ok;
		}

		/// <summary>
		/// A link is shown only while its object id is non-empty. Its text is a user message
		/// followed by the name looked up for that id.
		/// </summary>
		private void UpdateLinks()
		{
			if (joblink != null)
			{
				if (s_jobobj.Length > 0)
				{
					joblink.Visible = true;
					joblink.Text = cJTApplicationText.GetUserMessage("RELJOBCOND") + ": " + cCommonSQL.JobName(formactiveconn, s_jobobj);
				}
				else
				{
					joblink.Visible = false;
				}
			}
			if (defectlink != null)
			{
				if (s_defobj.Length > 0)
				{
					defectlink.Visible = true;
					defectlink.Text = cJTApplicationText.GetUserMessage("RELDEFECT") + ": " + cCommonSQL.DefectName(formactiveconn, s_defobj);
				}
				else
				{
					defectlink.Visible = false;
				}
			}
		}

		/// <summary>
		/// Picks the target by the sender's Name. "SHOWJOB" opens the job; any other link opens the
		/// defect. A "Get" event is then sent with a one-element list holding the node.
		/// </summary>
		private void joblink_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
		{
			if (((BaseEdit)sender).Name == "SHOWJOB")
			{
				cJTEvent event1 = new cJTEvent(formactiveconn);
				cNodeType node = new cNodeType
				{
					NodeCode = s_jobobj,
					ObjectCategory = "J",
					NodeType = "HISTORY",
					ObjectCatType = "STDU"
				};
				ArrayList al = new ArrayList();
				al.Add(node);
				event1.PerformEvent("Get", al);
			}
			else
			{
				cJTEvent event1 = new cJTEvent(formactiveconn);
				cNodeType node = new cNodeType
				{
					NodeType = "DEFECT",
					ObjectCategory = "F",
					NodeCode = s_defobj
				};
				ArrayList al = new ArrayList();
				al.Add(node);
				event1.PerformEvent("Get", al);
			}
		}

		/// <summary>
		/// Clears the old binding and data before loading, so no rows from an earlier reading
		/// remain. Exactly one row is accepted, unless s_nodecode is "KODER". Zero or several rows
		/// raise DBE_DATANOTFOUND, which is shown unless this is a subform, and false is returned.
		/// In that case UpdatePanelBinding is skipped.
		/// </summary>
		public bool GetReading(string s_nodecode, string s_verdinr)
		{
			FormObjectID = s_nodecode;
			bool ok = false;
			try
			{
				if (pan_detpanel != null)
				{
					pan_detpanel.ClearDataBinding();
				}
				FormParent = 0;
				if (FormDataSet.Tables.Count > 0)
				{
					FormDataSet.Clear();
				}
				((cConditionReading)dbval_object).GetReading(s_nodecode, s_verdinr);
				FormDSIndex = 0;
				if (FormDataSet.Tables[FormObjectTableName].Rows.Count == 1 || s_nodecode == "KODER")
				{
					ok = true;
					if (FormObjectParentFieldName != null && FormObjectParentFieldName.Length > 0 && FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName].ToString().Length > 0)
					{
						FormParent = cFunctions.ObjectIdToInt(FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName]);
					}
					// The length check guards Substring(0, 4): a three-character variant such as
					// "TXT" is skipped. A TEXT variant whose row has a negative paramnr gets "_S"
					// appended; for example, "TEXT" becomes "TEXT_S".
					if (FormObjectVariant.Length > 3 && FormObjectVariant.Substring(0, 4) == "TEXT")
					{
						if (Convert.ToInt32(FormDataSet.Tables[FormObjectTableName].Rows[0]["paramnr"]) < 0)
						{
							FormObjectVariant += "_S";
						}
						s_jobobj = FormDataSet.Tables[FormObjectTableName].Rows[0]["job_objectid"].ToString();
						s_defobj = FormDataSet.Tables[FormObjectTableName].Rows[0]["nyfeil_objectid"].ToString();
						UpdateLinks();
					}
				}
				else
				{
					throw new DatabaseException("DBE_DATANOTFOUND");
				}
				if (ok)
				{
					UpdatePanelData();
				}
				UpdatePanelBinding();
			}
			catch (DatabaseException ex)
			{
				if (!b_subform)
				{
					cUserMessage.ShowMessage(ex.DatabaseMessage);
				}
			}
			return ok;
		}

		/// <summary>
		/// Saves and checks limits in one transaction. CheckLimits may answer "OK" or "Refresh";
		/// any other answer is thrown, so it rolls back and is shown. The commit and AcceptChanges
		/// happen only when base.Save returns true. Otherwise intrans stays set and the finally
		/// block rolls back.
		/// </summary>
		public override bool Save()
		{
			bool result = true;
			bool intrans = false;
			string ok = "OK";
			try
			{
				if (cStartData.CheckUpdatePriv("jobordre") || cStartData.CheckUpdatePriv("utstyr") || (cStartData.CheckUpdatePriv("jobordre") && cStartData.CheckUpdatePriv("utstyr")))
				{
					formactiveconn.BeginTransaction();
					intrans = true;
					result = base.Save(false);
					if (dbval_object.DSObject.Tables["t161tilstander_verdi"] != null)
					{
						ok = cConditionForm.CheckLimits(formactiveconn, dbval_object, "t161tilstander_verdi");
						if (ok != "OK" && ok != "Refresh")
						{
							throw new DatabaseException(ok);
						}
					}
					if (result)
					{
						formactiveconn.Commit();
						intrans = false;
						dbval_object.DSObject.AcceptChanges();
						if (result)
						{
							SendEventFormUpdated("Save");
						}
					}
				}
				else
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
					result = false;
				}
			}
			catch (DatabaseException ex)
			{
				result = false;
				// A database message of "Cancel" makes the save fail without a message.
				if (ex.DatabaseMessage != "Cancel")
				{
					cUserMessage.ShowMessage(ex.DatabaseMessage);
				}
			}
			catch (Exception ex2)
			{
				result = false;
				cUserMessage.ExceptionHandling(ex2);
			}
			finally
			{
				if (intrans)
				{
					formactiveconn.Rollback();
				}
			}
			return result;
		}

		/// <summary>
		/// Dispatches on the first three characters of s_objevent: "New" creates data and "Get"
		/// loads the reading. A string shorter than three characters throws, and the general catch
		/// shows the error and disposes the form.
		/// </summary>
		public cConditionReadingForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
			: base(conn, jtnode, s_category, s_objevent)
		{
			try
			{
				if (s_objevent.Substring(0, 3) == "New")
				{
					NewData(FormCategory, FormObjectID);
				}
				else if (s_objevent.Substring(0, 3) == "Get")
				{
					if (FormObjectID != null && FormObjectID.Length > 0)
					{
						// The parent node code is passed as the reading's object id and the node
						// code as the value number. GetReading then overwrites FormObjectID with
						// the parent code.
						if (!GetReading(jtnode.ParentNodeCode, jtnode.NodeCode))
						{
							throw new Exception("DataNotFound");
						}
					}
					else
					{
						throw new Exception("DataNotFound");
					}
				}
				if (!SetDetPanel())
				{
					Dispose();
				}
			}
			catch (DatabaseException ex)
			{
				cUserMessage.ShowMessage(ex.DatabaseMessage);
			}
			catch (Exception ex2)
			{
				if (ex2.Message == "DataNotFound")
				{
					Dispose();
				}
				else if (ex2.Message == "NoPrivilegies")
				{
					// Besides disposing, CancelFormShow is set here so the form is not shown.
					Dispose();
					CancelFormShow = true;
				}
				else
				{
					cUserMessage.ExceptionHandling(ex2);
					Dispose();
				}
			}
		}
	}
	/// <summary>
	/// Shows one concept-text reading read-only, using the same load steps as cConditionReadingForm
	/// but without links.
	/// </summary>
	public class cConceptTextForm : cForm
	{
		protected override bool SetDetPanel()
		{
			bool ok = base.SetDetPanel();
			if (ok)
			{
				base.Controls.Add(pan_detpanel);
				for (int i = 0; i < pan_detpanel.SpecialComboBoxes.Count; i++)
				{
					((cJTPopupContainerEdit)pan_detpanel.SpecialComboBoxes[i]).SetObjId(FormObjectID);
				}
			}
			return ok;
		}

		public bool GetReading(string s_nodecode, string s_verdinr)
		{
			FormObjectID = s_nodecode;
			bool ok = false;
			try
			{
				if (pan_detpanel != null)
				{
					pan_detpanel.ClearDataBinding();
				}
				FormParent = 0;
				if (FormDataSet.Tables.Count > 0)
				{
					FormDataSet.Clear();
				}
				((cConceptText)dbval_object).GetReading(s_nodecode, s_verdinr);
				FormDSIndex = 0;
				if (FormDataSet.Tables[FormObjectTableName].Rows.Count == 1 || s_nodecode == "KODER")
				{
					ok = true;
					if (FormObjectParentFieldName != null && FormObjectParentFieldName.Length > 0 && FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName].ToString().Length > 0)
					{
						FormParent = cFunctions.ObjectIdToInt(FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName]);
					}
				}
				else
				{
					throw new DatabaseException("DBE_DATANOTFOUND");
				}
				if (ok)
				{
					UpdatePanelData();
				}
				UpdatePanelBinding();
			}
			catch (DatabaseException ex)
			{
				if (!b_subform)
				{
					cUserMessage.ShowMessage(ex.DatabaseMessage);
				}
			}
			return ok;
		}

		/// <summary>
		/// Returns true without writing anything, so a save from this form succeeds and stores no
		/// changes.
		/// </summary>
		public override bool Save()
		{
			return true;
		}

		/// <summary>
		/// Uses the same "New"/"Get" dispatch and disposal rules as the reading form's constructor.
		/// </summary>
		public cConceptTextForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
			: base(conn, jtnode, s_category, s_objevent)
		{
			try
			{
				if (s_objevent.Substring(0, 3) == "New")
				{
					NewData(FormCategory, FormObjectID);
				}
				else if (s_objevent.Substring(0, 3) == "Get")
				{
					if (FormObjectID != null && FormObjectID.Length > 0)
					{
						if (!GetReading(jtnode.ParentNodeCode, jtnode.NodeCode))
						{
							throw new Exception("DataNotFound");
						}
					}
					else
					{
						throw new Exception("DataNotFound");
					}
				}
				if (!SetDetPanel())
				{
					Dispose();
				}
			}
			catch (DatabaseException ex)
			{
				cUserMessage.ShowMessage(ex.DatabaseMessage);
			}
			catch (Exception ex2)
			{
				if (ex2.Message == "DataNotFound")
				{
					Dispose();
				}
				else if (ex2.Message == "NoPrivilegies")
				{
					Dispose();
					CancelFormShow = true;
				}
				else
				{
					cUserMessage.ExceptionHandling(ex2);
					Dispose();
				}
			}
		}
	}
}
