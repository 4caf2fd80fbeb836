/*
 * Shows a dialog for one condition row of a shared data set, where the user ticks whether to
 * create a defect, a defect with a job, and whether the condition is corrected.
 * cConditionDefectWindow hosts cConditionDefectForm in a ribbon window and closes when the form
 * raises jtconddefectfinished. The form builds its panel, wires the named check boxes and buttons,
 * and presets the boxes from the condition's stored action. On save it first creates and saves the
 * defect and any job, writing their new ids back into the row, and then saves the form; either
 * button then clears the row's newvalue column.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using System.Data;

using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using JTLib;

namespace SeldaNex
{
	/// <summary>
	/// JTConditionDefect owns functionality for handle those dialogs when
	/// creating defect and/or jobs.
	/// </summary>
	public class cConditionDefectWindow : cJTRibbonFormWindow
	{
		/// <summary>
		/// The form is built before the ribbon so that its reported FormWidth and FormHeight,
		/// together with the ribbon height, can size the window.
		/// </summary>
		public cConditionDefectWindow(cDBConn conn, cObject dbval,string s_tablename, int i_dsindex)
		{
			InitializeRibbonForm("LOVSTD");
			cConditionDefectForm def_form = new cConditionDefectForm(conn,dbval,s_tablename, i_dsindex);
			def_form.jtconddefectfinished += new EventHandler(def_form_jtconddefectfinished);
			def_form.Dock = DockStyle.Fill;
			this.Controls.Add(def_form);
			AddRibbon();
			this.Size = new System.Drawing.Size(def_form.FormWidth + 20,def_form.FormHeight + 25 + Ribbon.Height+200);
		}
		/// <summary>
		/// Any event type other than "OK", such as "Cancel", closes the window and leaves
		/// DialogResult unchanged.
		/// </summary>
		private void def_form_jtconddefectfinished(object sender, EventArgs e)
		{
			if (((cJTEventArgs)e).EventType == "OK")
				this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}

	/// <summary>
	/// Bound to one row of the given table; every handler reads and writes that same row, which
	/// i_conddsindex points to.
	/// </summary>
	public class cConditionDefectForm : cForm
	{
		private cJTCheckEdit chb_def;
		private cJTCheckEdit chb_defjob;
		private cJTCheckEdit chb_defcorr;
		/// <summary>
		/// Created the first time the corrected box is ticked, and afterwards only shown or hidden.
		/// </summary>
		private cJTLookUpEdit com_newvalue;
		private cJTTextEdit txb_newvalue;
		private cJTLabel newvalue_label;
		private int i_conddsindex = 0;
		/// <summary>
		/// Condition type read in the constructor. "D" makes the new-value input a lookup list; any
		/// other value makes it a free text box.
		/// </summary>
		private string s_condtype = "";

		public cConditionDefectForm(cDBConn conn, cObject dbval, string s_tablename, int i_dsindex)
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

				// An out-of-range row index throws here; the generic catch then reports the error
				// and disposes the form.
				FormObjectID = dbval_object.DSObject.Tables[s_tablename].Rows[i_dsindex]["tilst_objectid"].ToString();

				// Must run before the action presets below, because it is what finds chb_def and
				// chb_defjob. The null checks cover panels that lack those boxes.
				if (!SetDetPanel())
					this.Dispose();

				// Moves the binding to the chosen row, so the panel's bound editors show and edit
				// that row.
				this.BindingContext[dbval_object.DSObject,s_tablename].Position = i_dsindex;

                string s_action = cCondition.GetAction(conn, FormObjectID);
                s_condtype = cCondition.GetCondType(conn, FormObjectID);

				// Action "A" ticks the defect box and "J" ticks both the defect and job boxes.
				// "I", "V", "K" and any other code leave the boxes unticked.
				if (s_action.Length > 0)
				{
					if (s_action == "I")
					{
					}
					else if (s_action == "A")
					{
						if (chb_def != null)
							chb_def.Checked = true;
					}
					else if (s_action == "J")
					{
						if (chb_def != null)
							chb_def.Checked = true;
						if (chb_defjob != null)
							chb_defjob.Checked = true;
					}
					else if (s_action == "V" || s_action == "K")
					{
					}
				}
			}
			catch (cDBException e1)
			{
				cUserMessage.ShowMessage(e1.JTMessage);
			}
			catch (Exception e)
			{
				// DataNotFound and NoPrivilegies dispose the form without a message; any other
				// error is reported first.
				if (e.Message == "DataNotFound")
					this.Dispose();
				else if (e.Message == "NoPrivilegies")
					this.Dispose();
				else
				{
					cUserMessage.ExceptionHandling(e);
					this.Dispose();
				}
			}
		}

		/// <summary>
		/// Adds the panel built by the base class and picks controls out by name. The three check
		/// boxes are kept in fields, and the corrected box gets a change handler. SAVEBTN and
		/// CANCELBTN get click handlers, and controls with any other name are ignored.
		/// </summary>
		protected override bool SetDetPanel()
		{
			bool ok = base.SetDetPanel();
			if (ok)
			{
				this.Controls.Add(pan_detpanel);

				for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
				{
					if (((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Name == "CREATEDEFECT")
						chb_def = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
					else if (((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Name == "CREATEDEFECTJOB")
						chb_defjob = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
					else if (((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Name == "DEFECTCORRECTED")
					{
						chb_defcorr = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
						chb_defcorr.CheckedChanged += new EventHandler(chb_defcorr_CheckedChanged);
					}
				}

				for (int i = 0; i < pan_detpanel.Buttons.Count; i++)
				{
					if (((cJTButton)pan_detpanel.Buttons[i]).Name == "SAVEBTN")
						((cJTButton)pan_detpanel.Buttons[i]).Click += new EventHandler(savebtn_Click);
					else if (((cJTButton)pan_detpanel.Buttons[i]).Name == "CANCELBTN")
						((cJTButton)pan_detpanel.Buttons[i]).Click += new EventHandler(cancelbtn_Click);
				}
			}
			return ok;
		}

		/// <summary>
		/// Raised with a cJTEventArgs whose EventType is "OK" after a successful save, or "Cancel"
		/// from the cancel button.
		/// </summary>
		public event EventHandler jtconddefectfinished;

		/// <summary>
		/// Shows or hides the new-value input and a label to its left. Both are placed 30 pixels
		/// below the corrected box, on that box's parent.
		/// </summary>
		private void chb_defcorr_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chb_defcorr.Checked)
			{
				if (s_condtype == "D")
				{
					if (com_newvalue == null)
					{
						long l_condid;
						// If FormObjectID does not parse, l_condid stays 0, and 0 is what goes
						// into the query below.
						long.TryParse(this.FormObjectID, out l_condid);
						// Lists the value ranks and long descriptions for the measuring type of
						// this condition's parameter, sorted by the first column.
						com_newvalue = new cJTLookUpEdit(formactiveconn, "select to_char(v.rang), v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = " + l_condid.ToString() + " order by 1");
						com_newvalue.Top = chb_defcorr.Top + 30;
						com_newvalue.Left = 140;
						com_newvalue.Width = 300;
						if (chb_defcorr.Parent != null)
							chb_defcorr.Parent.Controls.Add(com_newvalue);
					}
					else
						com_newvalue.Visible = true;
				}
				else
				{
					if (txb_newvalue == null)
					{
						txb_newvalue = new cJTTextEdit();
						txb_newvalue.Top = chb_defcorr.Top + 30;
						txb_newvalue.Left = 140;
						txb_newvalue.Width = 300;
						if (chb_defcorr.Parent != null)
							chb_defcorr.Parent.Controls.Add(txb_newvalue);
					}
					else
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
						chb_defcorr.Parent.Controls.Add(newvalue_label);
				}
				else
					newvalue_label.Visible = true;
			}
			else
			{
				// Unticking only hides the controls, so a value already entered stays in them;
				// AddAction still reads it whenever the control exists.
				if (s_condtype == "D")
				{
					if (com_newvalue != null)
						com_newvalue.Visible = false;
				}
				else
				{
					if (txb_newvalue != null)
						txb_newvalue.Visible = false;
				}
				if (newvalue_label != null)
					newvalue_label.Visible = false;
			}
		}
		/// <summary>
		/// Joins the equipment name, condition name and reading value text with " - ", adding each
		/// part only when its source is non-empty. For example, "Pump 1", "Vibration" and "High"
		/// give "Pump 1 - Vibration - High". Any exception is swallowed and the name built so far
		/// is returned. The result is cut to 240 characters.
		/// </summary>
		private string NewDefectName(string s_uts,DataRow d_row)
		{
			string s_name = "";
			try
			{
				if (s_uts.Length > 0)
					s_name = cCommonSQL.EquipmentName(formactiveconn, s_uts,false);
				if (d_row["tilst_objectid"].ToString().Length > 0)
					s_name = s_name + " - " + cCondition.GetCondName(formactiveconn,cFunctions.ObjectIdToString(d_row["tilst_objectid"]),false,null);
				if (d_row["verdi"].ToString().Length > 0)
					s_name = s_name + " - " + cCondition.GetValueText(formactiveconn, d_row);

				if (s_name.Length > 240)
					s_name = s_name.Substring(0,240);

			}
			catch (cDBException)
			{ }
			catch (Exception)
			{ }
			return s_name;
		}
		/// <summary>
		/// Turns the ticked boxes into a code: no defect gives "I", defect only gives "A", defect
		/// with job gives "J". It then creates and saves a defect, or a defect with a job. Errors
		/// are shown, and the returned text holds the save result or the error.
		/// </summary>
		private string AddAction()
		{
			string ok ="OK";
			try
			{
				string s_chjbselect = "I";
				if (chb_def.Checked)
				{
					if (chb_defjob.Checked)
						s_chjbselect = "J";
					else
						s_chjbselect = "A";
				}
				bool b_correct = false;
				if (chb_defcorr.Checked)
					b_correct = true;

				DataRow d_row = dbval_object.DSObject.Tables[s_thisformtablename].Rows[i_conddsindex];

				// If the row already holds a new defect or job id, nothing is created, so saving
				// again does not make a second defect.
				if ((d_row["nyfeil_objectid"].ToString().Length > 0) || (d_row["nyjobb_objectid"].ToString().Length > 0)) return ok;

				string s_eqid = cCondition.GetEquipId(formactiveconn,cFunctions.ObjectIdToString(d_row["tilst_objectid"]));

				// When the equipment id comes back as "0", nothing is created and "OK" is
				// returned.
				if (s_eqid != "0")
				{
					if (s_chjbselect == "I") return ok;
					
					if (s_chjbselect == "A" || s_chjbselect == "J")
					{
						cDefect def = new cDefect(formactiveconn);
						// Creates a category "F" defect for the equipment, then fills its text,
						// name and date from the reading row.
						def.NewObject(s_eqid,"F",callingnode);
						def.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = d_row["avvik_tekst"];
						def.DSObject.Tables["t119feil"].Rows[0]["navn"] = NewDefectName(s_eqid, d_row);
						// Meterstand 20061227--------
						def.DSObject.Tables["t119feil"].Rows[0]["dato"]=d_row["avlest_dato"];
						// ---------------------------

						if (s_chjbselect == "J")
						{
							string s_newvalue = "";
							// The new value comes from the lookup for type "D" and from the text
							// box otherwise. It stays empty if the corrected box was never ticked.
							if (s_condtype == "D")
							{
								if (com_newvalue != null && com_newvalue.EditValue != null)
									s_newvalue = com_newvalue.EditValue.ToString();
							}
							else
							{
								if (txb_newvalue != null && txb_newvalue.EditValue != null)
									s_newvalue = txb_newvalue.EditValue.ToString();
							}
							// The corrected flag is passed twice, along with the condition id and
							// the new value. The defect is then marked as having a job.
							def.AddJob("DefectJob",null,0,cFunctions.ObjectIdToString(d_row["tilst_objectid"]),b_correct,b_correct,s_newvalue);
							def.DSObject.Tables["t119feil"].Rows[0]["feiljobb"] = "J";
						}

						// A save result other than "OK" is thrown as cDBException, so the catch
						// shows it and returns it, and savebtn_Click stops before the form save.
						ok = def.Save();
						if (ok != "OK")
							throw new cDBException(ok);

						// These ids are stored with the row by the form save that follows, and
						// they block a repeat creation.
						d_row["nyfeil_objectid"] = def.DSObject.Tables["t119feil"].Rows[0]["objectid"];
						if (def.DSObject.Tables["t121feiljob"].Rows.Count > 0)
							d_row["nyjobb_objectid"] = def.DSObject.Tables["t121feiljob"].Rows[0]["j_objectid"];
						def.Dispose();
						def = null;
					}
					else if (s_chjbselect == "V" || s_chjbselect == "K")
					{
						cDefect def = new cDefect(formactiveconn);
						def.NewObject(s_eqid,"A",callingnode);
						def.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = d_row["avvik_tekst"];
						def.DSObject.Tables["t119feil"].Rows[0]["navn"] = NewDefectName(s_eqid, d_row);
						def.DSObject.Tables["t119feil"].Rows[0]["dato"]=d_row["avlest_dato"];
						
						if (s_chjbselect == "K")
						{
							string s_newvalue = "";
							if (s_condtype == "D")
							{
								if (com_newvalue != null && com_newvalue.EditValue != null)
									s_newvalue = com_newvalue.EditValue.ToString();
							}
							else
							{
								if (txb_newvalue != null && txb_newvalue.EditValue != null)
									s_newvalue = txb_newvalue.EditValue.ToString();
							}
							def.AddJob("NCCA",null,0,cFunctions.ObjectIdToString(d_row["tilst_objectid"]),b_correct,b_correct,s_newvalue);
							def.DSObject.Tables["t119feil"].Rows[0]["korrtilt"] = "J";
						}

						ok = def.Save();
						if (ok != "OK")
							throw new cDBException(ok);

						d_row["nyfeil_objectid"] = def.DSObject.Tables["t119feil"].Rows[0]["objectid"];
						if (def.DSObject.Tables["t121feiljob"].Rows.Count > 0)
							d_row["nyjobb_objectid"] = def.DSObject.Tables["t121feiljob"].Rows[0]["j_objectid"];
						def.Dispose();
						def = null;
					}
				}
			}
			catch (cDBException e1)
			{
				// If ok is still "OK", the exception did not come from the save result, so its
				// message becomes the return value; a failed save result is kept as it is.
				if (ok == "OK")
					ok = e1.Message;
				cUserMessage.ShowMessage(e1.JTMessage);
			}
			catch (Exception e)
			{
				// Any other exception returns its message, so the caller skips the form save.
				ok = e.Message;
				cUserMessage.ExceptionHandling(e);
			}
			return ok;
		}
		/// <summary>
		/// Creates the defect or job before saving the form, so the new ids are on the row when it
		/// is saved. If creation fails, the form is not saved and no event is raised.
		/// </summary>
		private void savebtn_Click(object sender, System.EventArgs e)
		{
			if (AddAction() != "OK")
				return;

			Save();

			if (jtconddefectfinished != null)
				jtconddefectfinished (sender, new cJTEventArgs("OK"));

			// The row's newvalue column is cleared after the event is raised, on both save and
			// cancel.
			dbval_object.DSObject.Tables[s_thisformtablename].Rows[i_conddsindex]["newvalue"] = DBNull.Value;
		}

		private void cancelbtn_Click(object sender, System.EventArgs e)
		{
			if (jtconddefectfinished != null)
				jtconddefectfinished(sender, new cJTEventArgs("Cancel"));

			dbval_object.DSObject.Tables[s_thisformtablename].Rows[i_conddsindex]["newvalue"] = DBNull.Value;
		}
		/// <summary>
		/// Drops only this form's reference to the shared data object; the object itself is not
		/// disposed here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			dbval_object = null;
			base.Dispose(disposing);
		}
	}
}
