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
	/// <summary>
	/// This is a host window for cConditionDefectForm. The window closes on either outcome and
	/// reports OK only for "OK".
	/// </summary>
	public class cConditionDefectWindow : cJTRibbonFormWindow
	{
		public cConditionDefectWindow(DatabaseHandler conn, cObject dbval, string s_tablename, int i_dsindex)
		{
			InitializeRibbonForm("LOVSTD");
			cConditionDefectForm cConditionDefectForm = new cConditionDefectForm(conn, dbval, s_tablename, i_dsindex);
			cConditionDefectForm.jtconddefectfinished += new EventHandler(def_form_jtconddefectfinished);
			cConditionDefectForm.Dock = DockStyle.Fill;
			Controls.Add(cConditionDefectForm);
			AddRibbon();
			// The size comes from the form's own dimensions plus the ribbon height and fixed
			// padding.
			Size = new Size(cConditionDefectForm.FormWidth + 20, cConditionDefectForm.FormHeight + 25 + Ribbon.Height + 200);
		}

		private void def_form_jtconddefectfinished(object sender, EventArgs e)
		{
			// Only events raised as cJTEventArgs reach this handler. Any other EventArgs would
			// fail on this cast.
			if (((cJTEventArgs)(object)e).EventType == "OK")
			{
				DialogResult = DialogResult.OK;
			}
			Close();
		}
	}
	public class cConditionDefectForm : cForm
	{
		private cJTCheckEdit chb_def;

		private cJTCheckEdit chb_defjob;

		private cJTCheckEdit chb_defcorr;

		private cJTLookUpEdit com_newvalue;

		private cJTTextEdit txb_newvalue;

		private cJTLabel newvalue_label;

		private int i_conddsindex;

		private string s_condtype;

		public event EventHandler jtconddefectfinished;

		protected override bool SetDetPanel()
		{
			bool num = base.SetDetPanel();
			if (num)
			{
				base.Controls.Add(pan_detpanel);
				for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
				{
					if (((Control)(cJTCheckEdit)pan_detpanel.CheckEdits[i]).Name == "CREATEDEFECT")
					{
						chb_def = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
					}
					else if (((Control)(cJTCheckEdit)pan_detpanel.CheckEdits[i]).Name == "CREATEDEFECTJOB")
					{
						chb_defjob = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
					}
					else if (((Control)(cJTCheckEdit)pan_detpanel.CheckEdits[i]).Name == "DEFECTCORRECTED")
					{
						chb_defcorr = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
						chb_defcorr.CheckedChanged += new EventHandler(chb_defcorr_CheckedChanged);
					}
				}
				for (int j = 0; j < pan_detpanel.Buttons.Count; j++)
				{
					if (((Control)(cJTButton)pan_detpanel.Buttons[j]).Name == "SAVEBTN")
					{
						((Control)(cJTButton)pan_detpanel.Buttons[j]).Click += new EventHandler(savebtn_Click);
					}
					else if (((Control)(cJTButton)pan_detpanel.Buttons[j]).Name == "CANCELBTN")
					{
						((Control)(cJTButton)pan_detpanel.Buttons[j]).Click += new EventHandler(cancelbtn_Click);
					}
				}
			}
			return num;
		}

		/// <summary>
		/// The new-value editors are created lazily on the first check and only hidden on uncheck.
		/// Their entered values stay in place if the box is checked again.
		/// </summary>
		private void chb_defcorr_CheckedChanged(object sender, EventArgs e)
		{
			if (chb_defcorr.Checked)
			{
				if (s_condtype == "D")
				{
					if (com_newvalue == null)
					{
						// For a "D" condition the choices come from the value list of the
						// condition's measure type, sorted by the rank column.
						com_newvalue = new cJTLookUpEdit(formactiveconn, "select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = " + FormObjectID + " order by 1");
						((Control)com_newvalue).Top = ((Control)chb_defcorr).Top + 30;
						((Control)com_newvalue).Left = 140;
						((Control)com_newvalue).Width = 300;
						// If the checkbox has no parent yet, the editor is created but never added
						// to a container.
						if (((Control)chb_defcorr).Parent != null)
						{
							((Control)chb_defcorr).Parent.Controls.Add(com_newvalue);
						}
					}
					else
					{
						((Control)(object)com_newvalue).Visible = true;
					}
				}
				else if (txb_newvalue == null)
				{
					txb_newvalue = new cJTTextEdit();
					((Control)txb_newvalue).Top = ((Control)chb_defcorr).Top + 30;
					((Control)txb_newvalue).Left = 140;
					((Control)txb_newvalue).Width = 300;
					if (((Control)chb_defcorr).Parent != null)
					{
						((Control)chb_defcorr).Parent.Controls.Add(txb_newvalue);
					}
				}
				else
				{
					((Control)(object)txb_newvalue).Visible = true;
				}
				if (newvalue_label == null)
				{
					newvalue_label = new cJTLabel();
					((Control)newvalue_label).Text = cJTApplicationText.GetUserMessage("NEWVALUECOND") + ":";
					((Control)newvalue_label).Top = ((Control)chb_defcorr).Top + 30;
					((Control)newvalue_label).Left = 10;
					((Control)newvalue_label).Width = 120;
					if (((Control)chb_defcorr).Parent != null)
					{
						((Control)chb_defcorr).Parent.Controls.Add(newvalue_label);
					}
				}
				else
				{
					((Control)(object)newvalue_label).Visible = true;
				}
			}
			else
			{
				if (s_condtype == "D")
				{
					if (com_newvalue != null)
					{
						((Control)(object)com_newvalue).Visible = false;
					}
				}
				else if (txb_newvalue != null)
				{
					((Control)(object)txb_newvalue).Visible = false;
				}
				if (newvalue_label != null)
				{
					((Control)(object)newvalue_label).Visible = false;
				}
			}
		}

		private string NewDefectName(string s_uts, DataRow d_row)
		{
			string text = "";
			try
			{
				// An empty equipment id skips the equipment and path prefix, so the name then
				// starts with " - " followed by the condition name.
				if (s_uts.Length > 0)
				{
					text = cCommonSQL.EquipmentName(formactiveconn, s_uts, false);
					if (d_row != null && d_row.Table.Columns.Contains("tilst_objectid") && cFunctions.ObjectIdToString(d_row["tilst_objectid"]).Length > 0)
					{
						DataTable dataTable = HelpClasses.GetDataTable("select * from t160tilstander where objectid = " + cFunctions.ObjectIdToString(d_row["tilst_objectid"]));
						if (dataTable.Rows.Count > 0)
						{
							// If the condition row exists, its full path replaces the plain
							// equipment name, not added after it.
							text = new ISYParentObject(dataTable.Rows[0], false).FullPathName;
						}
					}
				}
				// This line and the "verdi" check below index d_row without a null check. A null
				// row throws, the catch blocks swallow it, and the method returns whatever name
				// was built so far.
				if (d_row["tilst_objectid"].ToString().Length > 0)
				{
					text = text + " - " + cCondition.GetCondName(formactiveconn, cFunctions.ObjectIdToString(d_row["tilst_objectid"]), false, null);
				}
				if (d_row["verdi"].ToString().Length > 0)
				{
					text = text + " - " + cCondition.GetValueText(formactiveconn, d_row);
				}
				// The name is cut to its first 240 characters. For example, a 300-character path
				// becomes its first 240 characters.
				if (text.Length > 240)
				{
					text = text.Substring(0, 240);
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}
			return text;
		}

		private string AddAction()
		{
			string text = "OK";
			try
			{
				// Action code: "I" makes nothing, "A" makes a defect only, and "J" makes a defect
				// plus a corrective job. "V" and "K" are never assigned here, so the branch for
				// them below is not reached from this method.
				string text2 = "I";
				if (chb_def.Checked)
				{
					if (chb_defjob.Checked)
					{
						text2 = "J";
					}
					else
					{
						text2 = "A";
					}
				}
				// flag is passed twice to AddJob, so the checkbox for a corrected defect drives
				// both of those job arguments at once.
				bool flag = false;
				if (chb_defcorr.Checked)
				{
					flag = true;
				}
				DataRow dataRow = dbval_object.DSObject.Tables[s_thisformtablename].Rows[i_conddsindex];
				// If the reading already points to a defect or job, a second save must not create
				// another one. This keeps repeated saves idempotent.
				if (dataRow["nyfeil_objectid"].ToString().Length > 0 || dataRow["nyjobb_objectid"].ToString().Length > 0)
				{
					return text;
				}
				string text3 = cCondition.GetEquipId(formactiveconn, cFunctions.ObjectIdToString(dataRow["tilst_objectid"]));
				DataTable dataTable = HelpClasses.GetDataTable("select * from t160tilstander where objectid = " + dataRow["tilst_objectid"].ToString());
				// When the equipment lookup gives "0" and the condition row is missing, there is
				// nothing to attach a defect to, so the method returns "OK" without doing
				// anything.
				if (text3 == "0" && dataTable.Rows.Count == 0)
				{
					return text;
				}
				if (text2 == "I")
				{
					return text;
				}
				if (text2 == "A" || text2 == "J")
				{
					cDefect cDefect = new cDefect(formactiveconn);
					cDefect.NewObject(text3, "F", callingnode);
					cDefect.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = dataRow["avvik_tekst"];
					cDefect.DSObject.Tables["t119feil"].Rows[0]["navn"] = NewDefectName(text3, dataRow);
					cDefect.DSObject.Tables["t119feil"].Rows[0]["dato"] = dataRow["avlest_dato"];
					if (text2 == "J")
					{
						// A new value is taken only from the editor that matches the condition
						// type. A "D" condition reads the lookup and any other type reads the text
						// box. An editor that was never shown leaves an empty string.
						string text4 = "";
						if (s_condtype == "D")
						{
							if (com_newvalue != null && ((BaseEdit)com_newvalue).EditValue != null)
							{
								text4 = ((BaseEdit)com_newvalue).EditValue.ToString();
							}
						}
						else if (txb_newvalue != null && ((BaseEdit)txb_newvalue).EditValue != null)
						{
							text4 = ((BaseEdit)txb_newvalue).EditValue.ToString();
						}
						cDefect.AddJob("DefectJob", null, 0, cFunctions.ObjectIdToString(dataRow["tilst_objectid"]), flag, flag, text4);
						cDefect.DSObject.Tables["t119feil"].Rows[0]["feiljobb"] = "J";
					}
					// Save returns a status string. Anything other than "OK" is raised and shown
					// by the catch blocks below, so the method returns the failing text instead of
					// "OK".
					text = cDefect.Save();
					if (text != "OK")
					{
						throw new DatabaseException(text);
					}
					// The new ids are written back onto the reading row, so the guard above sees
					// them next time. This only takes effect if Save in savebtn_Click persists the
					// row.
					dataRow["nyfeil_objectid"] = cDefect.DSObject.Tables["t119feil"].Rows[0]["objectid"];
					if (cDefect.DSObject.Tables["t121feiljob"].Rows.Count > 0)
					{
						dataRow["nyjobb_objectid"] = cDefect.DSObject.Tables["t121feiljob"].Rows[0]["j_objectid"];
					}
					cDefect.Dispose();
					cDefect = null;
				}
				else if (text2 == "V" || text2 == "K")
				{
					cDefect cDefect2 = new cDefect(formactiveconn);
					cDefect2.NewObject(text3, "A", callingnode);
					cDefect2.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = dataRow["avvik_tekst"];
					cDefect2.DSObject.Tables["t119feil"].Rows[0]["navn"] = NewDefectName(text3, dataRow);
					cDefect2.DSObject.Tables["t119feil"].Rows[0]["dato"] = dataRow["avlest_dato"];
					if (text2 == "K")
					{
						string text5 = "";
						if (s_condtype == "D")
						{
							if (com_newvalue != null && ((BaseEdit)com_newvalue).EditValue != null)
							{
								text5 = ((BaseEdit)com_newvalue).EditValue.ToString();
							}
						}
						else if (txb_newvalue != null && ((BaseEdit)txb_newvalue).EditValue != null)
						{
							text5 = ((BaseEdit)txb_newvalue).EditValue.ToString();
						}
						cDefect2.AddJob("NCCA", null, 0, cFunctions.ObjectIdToString(dataRow["tilst_objectid"]), flag, flag, text5);
						cDefect2.DSObject.Tables["t119feil"].Rows[0]["korrtilt"] = "J";
					}
					text = cDefect2.Save();
					if (text != "OK")
					{
						throw new DatabaseException(text);
					}
					dataRow["nyfeil_objectid"] = cDefect2.DSObject.Tables["t119feil"].Rows[0]["objectid"];
					if (cDefect2.DSObject.Tables["t121feiljob"].Rows.Count > 0)
					{
						dataRow["nyjobb_objectid"] = cDefect2.DSObject.Tables["t121feiljob"].Rows[0]["j_objectid"];
					}
					cDefect2.Dispose();
					cDefect2 = null;
				}
			}
			catch (DatabaseException ex)
			{
				if (text == "OK")
				{
					text = ex.Message;
				}
				cUserMessage.ShowMessage(ex.DatabaseMessage);
			}
			catch (Exception ex2)
			{
				text = ex2.Message;
				cUserMessage.ExceptionHandling(ex2);
			}
			return text;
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
			// newvalue is cleared after the finished event is raised. The handler may already have
			// closed the window, so this only touches the shared dataset row.
			dbval_object.DSObject.Tables[s_thisformtablename].Rows[i_conddsindex]["newvalue"] = DBNull.Value;
		}

		private void cancelbtn_Click(object sender, EventArgs e)
		{
			if (this.jtconddefectfinished != null)
			{
				this.jtconddefectfinished(sender, new cJTEventArgs("Cancel"));
			}
			dbval_object.DSObject.Tables[s_thisformtablename].Rows[i_conddsindex]["newvalue"] = DBNull.Value;
		}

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
				// FormObjectID must be set before SetDetPanel, because the new-value lookup query
				// is built from it.
				FormObjectID = dbval_object.DSObject.Tables[s_tablename].Rows[i_dsindex]["tilst_objectid"].ToString();
				if (!SetDetPanel())
				{
					Dispose();
				}
				// This moves the bound row to the reading being handled, so the panel fields edit
				// that row.
				BindingContext[dbval_object.DSObject, s_tablename].Position = i_dsindex;
				string condition = cCondition.GetAction(conn, FormObjectID);
				s_condtype = cCondition.GetCondType(conn, FormObjectID);
				// The default action of the condition pre-ticks the checkboxes: "A" ticks the
				// defect box, and "J" ticks the defect and job boxes. An empty or "I" action
				// leaves them unticked.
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
				// exception is reported first.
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
			// The shared data object is dropped before the base disposes, so disposal does not
			// reach into it.
			dbval_object = null;
			base.Dispose(disposing);
		}
	}
	public class cConditionReadingForm : cForm
	{
		private cJTLinkLabel joblink;

		private cJTLinkLabel defectlink;

		private string s_jobobj = "";

		private string s_defobj = "";

		protected override bool SetDetPanel()
		{
			bool num = base.SetDetPanel();
			if (num)
			{
				base.Controls.Add(pan_detpanel);
				for (int i = 0; i < pan_detpanel.SpecialComboBoxes.Count; i++)
				{
					((cJTPopupContainerEdit)pan_detpanel.SpecialComboBoxes[i]).SetObjId(FormObjectID);
				}
				for (int j = 0; j < pan_detpanel.HyperLinks.Count; j++)
				{
					if (((Control)(cJTLinkLabel)pan_detpanel.HyperLinks[j]).Name == "SHOWJOB")
					{
						joblink = (cJTLinkLabel)pan_detpanel.HyperLinks[j];
						((Control)joblink).Visible = false;
						joblink.OpenLink += joblink_OpenLink;
					}
					else if (((Control)(cJTLinkLabel)pan_detpanel.HyperLinks[j]).Name == "SHOWDEFECT")
					{
						defectlink = (cJTLinkLabel)pan_detpanel.HyperLinks[j];
						((Control)defectlink).Visible = false;
						// Both links share one handler, which tells them apart by control name.
						defectlink.OpenLink += joblink_OpenLink;
					}
				}
				// The links start hidden and are shown only when the related ids are known. Those
				// ids are filled in by GetReading for "TEXT" variants.
				UpdateLinks();
			}
			return num;
		}

		private void UpdateLinks()
		{
			if (joblink != null)
			{
				if (s_jobobj.Length > 0)
				{
					((Control)joblink).Visible = true;
					((Control)joblink).Text = cJTApplicationText.GetUserMessage("RELJOBCOND") + ": " + cCommonSQL.JobName(formactiveconn, s_jobobj);
				}
				else
				{
					((Control)joblink).Visible = false;
				}
			}
			if (defectlink != null)
			{
				if (s_defobj.Length > 0)
				{
					((Control)defectlink).Visible = true;
					((Control)defectlink).Text = cJTApplicationText.GetUserMessage("RELDEFECT") + ": " + cCommonSQL.DefectName(formactiveconn, s_defobj);
				}
				else
				{
					((Control)defectlink).Visible = false;
				}
			}
		}

		private void joblink_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
		{
			if (((Control)(BaseEdit)sender).Name == "SHOWJOB")
			{
				cJTEvent cJTEvent = new cJTEvent(formactiveconn);
				cNodeType value = new cNodeType
				{
					NodeCode = s_jobobj,
					ObjectCategory = "J",
					NodeType = "HISTORY",
					ObjectCatType = "STDU"
				};
				ArrayList arrayList = new ArrayList();
				arrayList.Add(value);
				cJTEvent.PerformEvent("Get", arrayList);
			}
			else
			{
				cJTEvent cJTEvent2 = new cJTEvent(formactiveconn);
				cNodeType value2 = new cNodeType
				{
					NodeType = "DEFECT",
					ObjectCategory = "F",
					NodeCode = s_defobj
				};
				ArrayList arrayList2 = new ArrayList();
				arrayList2.Add(value2);
				cJTEvent2.PerformEvent("Get", arrayList2);
			}
		}

		public bool GetReading(string s_nodecode, string s_verdinr)
		{
			FormObjectID = s_nodecode;
			bool flag = false;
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
				// The "KODER" node code is accepted even when it does not give exactly one row. In
				// every other case, zero or several rows count as not found.
				if (FormDataSet.Tables[FormObjectTableName].Rows.Count == 1 || s_nodecode == "KODER")
				{
					flag = true;
					if (FormObjectParentFieldName != null && FormObjectParentFieldName.Length > 0 && FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName].ToString().Length > 0)
					{
						FormParent = cFunctions.ObjectIdToInt(FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName]);
					}
					// The Length check keeps Substring(0, 4) from throwing on a short variant
					// name.
					if (FormObjectVariant.Length > 3 && FormObjectVariant.Substring(0, 4) == "TEXT")
					{
						// A negative parameter number adds "_S" to the variant. This runs on every
						// successful load, so repeated calls add it again each time.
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
				if (flag)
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
			return flag;
		}

		public override bool Save()
		{
			bool result = true;
			bool intrans = false;
			string text = "OK";
			try
			{
				// The last clause is already covered by the first two, so update rights on either
				// "jobordre" or "utstyr" are enough.
				if (cStartData.CheckUpdatePriv("jobordre") || cStartData.CheckUpdatePriv("utstyr") || (cStartData.CheckUpdatePriv("jobordre") && cStartData.CheckUpdatePriv("utstyr")))
				{
					// The reading save and the limit check share one transaction, so a limit
					// failure throws before anything is committed.
					formactiveconn.BeginTransaction();
					intrans = true;
					result = base.Save(false);
					if (dbval_object.DSObject.Tables["t161tilstander_verdi"] != null)
					{
						text = cConditionForm.CheckLimits(formactiveconn, dbval_object, "t161tilstander_verdi");
						// "Refresh" from the limit check counts as success, the same as "OK".
						if (text != "OK" && text != "Refresh")
						{
							throw new DatabaseException(text);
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
				// A "Cancel" message is a silent abort, so no message box is shown.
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

		public cConditionReadingForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
			: base(conn, jtnode, s_category, s_objevent)
		{
			try
			{
				// Substring(0, 3) throws on an event name shorter than 3 characters. That
				// exception ends up in the generic catch block, which reports the error and
				// disposes the form.
				if (s_objevent.Substring(0, 3) == "New")
				{
					NewData(FormCategory, FormObjectID);
				}
				else if (s_objevent.Substring(0, 3) == "Get")
				{
					if (FormObjectID != null && FormObjectID.Length > 0)
					{
						// The parent node code is the reading's object and the node code is its
						// value number.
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
					// Only a missing privilege also sets CancelFormShow, so the caller does not
					// show the disposed form.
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
	public class cConceptTextForm : cForm
	{
		protected override bool SetDetPanel()
		{
			bool num = base.SetDetPanel();
			if (num)
			{
				base.Controls.Add(pan_detpanel);
				for (int i = 0; i < pan_detpanel.SpecialComboBoxes.Count; i++)
				{
					((cJTPopupContainerEdit)pan_detpanel.SpecialComboBoxes[i]).SetObjId(FormObjectID);
				}
			}
			return num;
		}

		public bool GetReading(string s_nodecode, string s_verdinr)
		{
			FormObjectID = s_nodecode;
			bool flag = false;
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
					flag = true;
					if (FormObjectParentFieldName != null && FormObjectParentFieldName.Length > 0 && FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName].ToString().Length > 0)
					{
						FormParent = cFunctions.ObjectIdToInt(FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName]);
					}
				}
				else
				{
					throw new DatabaseException("DBE_DATANOTFOUND");
				}
				if (flag)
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
			return flag;
		}

		/// <summary>
		/// Concept text is read-only, so saving reports success and writes nothing.
		/// </summary>
		public override bool Save()
		{
			return true;
		}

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
