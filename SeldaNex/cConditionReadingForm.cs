/*
 * Shows a reading of a condition measuring parameter: a "New" event creates data and a "Get" event
 * loads one reading through GetReading. For TEXT variants the loaded row also supplies the related
 * job and new-defect ids. UpdateLinks turns those ids into visible link labels, which open the
 * objects through cJTEvent. Save writes the form inside a transaction and checks the value limits
 * on t161tilstander_verdi, committing only when the save succeeds and the limits pass, and rolling
 * back otherwise.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Data;

using JTDBConn;
using JTUserMessage;
using JTLib;
using WELDEBEX;

namespace SeldaNex
{
	/// <summary>
	/// For creating readings of condition measuring parameter values
	/// </summary>
	public class cConditionReadingForm : cForm
	{
		public cConditionReadingForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
		:base(conn, jtnode, s_category, s_objevent)
		{
			try
			{
				if (s_objevent.Substring(0,3) == "New")
					NewData(FormCategory,FormObjectID);
				
				else if (s_objevent.Substring(0,3) == "Get")
				{
					if (FormObjectID != null && FormObjectID.Length > 0)
					{
						if (!GetReading(jtnode.ParentNodeCode, jtnode.NodeCode))
							throw new Exception("DataNotFound");
					}
					else
						throw new Exception("DataNotFound");
				}

				if (!SetDetPanel())
					this.Dispose();
			}
			catch (cDBException e1)
			{
				cUserMessage.ShowMessage(e1.JTMessage);
			}
			catch (Exception e)
			{
				if (e.Message == "DataNotFound")
					this.Dispose();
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

		protected override bool SetDetPanel()
		{
			bool ok = base.SetDetPanel();
			if (ok)
			{
				this.Controls.Add(pan_detpanel);

				for (int i = 0; i < pan_detpanel.SpecialComboBoxes.Count; i++)
				{
					((cJTPopupContainerEdit)pan_detpanel.SpecialComboBoxes[i]).SetObjId(this.FormObjectID);
				}

				// Both links share one handler, which tells them apart by name. They start hidden,
				// and UpdateLinks shows the ones that have an id.
				for (int i = 0; i < pan_detpanel.HyperLinks.Count; i++)
				{
					if (((cJTLinkLabel)pan_detpanel.HyperLinks[i]).Name == "SHOWJOB")
					{
						joblink = (cJTLinkLabel)pan_detpanel.HyperLinks[i];
						joblink.Visible = false;
						joblink.OpenLink += new OpenLinkEventHandler(joblink_OpenLink);
					}
					else if (((cJTLinkLabel)pan_detpanel.HyperLinks[i]).Name == "SHOWDEFECT")
					{
						defectlink = (cJTLinkLabel)pan_detpanel.HyperLinks[i];
						defectlink.Visible = false;
						defectlink.OpenLink += new OpenLinkEventHandler(joblink_OpenLink);
					}
				}
				// In the constructor GetReading runs before the panel exists, so its UpdateLinks
				// call finds no links. This call is what first shows them.
				UpdateLinks();
			}
			return ok;
		}
		/// <summary>
		/// Each found link is shown with a message text, ": " and the object's name when its id is
		/// non-empty, and is hidden otherwise.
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
					joblink.Visible = false;
			}
			if (defectlink != null)
			{
				if (s_defobj.Length > 0)
				{
					defectlink.Visible = true;
					defectlink.Text = cJTApplicationText.GetUserMessage("RELDEFECT") + ": " + cCommonSQL.DefectName(formactiveconn, s_defobj);
				}
				else
					defectlink.Visible = false;
			}
		}
		private string s_jobobj = "";
		private string s_defobj = "";

		private cJTLinkLabel joblink;
		private cJTLinkLabel defectlink;

		/// <summary>
		/// SHOWJOB opens the job as a "HISTORY" node of category "J". Any other sender, here
		/// SHOWDEFECT, opens the defect as a "DEFECT" node of category "F". Each is passed as a
		/// one-item list with the "Get" event.
		/// </summary>
		private void joblink_OpenLink(object sender, OpenLinkEventArgs e)
		{
			if (((BaseEdit)sender).Name == "SHOWJOB")
			{
				cJTEvent event1 = new cJTEvent(formactiveconn);
				cNodeType node = new cNodeType();
				node.NodeCode = s_jobobj;
				node.ObjectCategory = "J";
				node.NodeType = "HISTORY";
				node.ObjectCatType = "STDU";
				ArrayList al = new ArrayList();
				al.Add(node);
				event1.PerformEvent("Get",al);
			}
			else
			{
				cJTEvent event1 = new cJTEvent(formactiveconn);
				cNodeType node = new cNodeType();
				node.NodeType = "DEFECT";
				node.ObjectCategory = "F";
				node.NodeCode = s_defobj;
				ArrayList al = new ArrayList();
				al.Add(node);
				event1.PerformEvent("Get",al);
			}
		}

		/// <summary>
		/// The load succeeds on exactly one row or on node code "KODER". Otherwise DBE_DATANOTFOUND
		/// is caught here, shown unless this is a subform, and false is returned.
		/// </summary>
		public bool GetReading(string s_nodecode, string s_verdinr)
		{
			FormObjectID = s_nodecode;
			bool ok = false;
			
			try
			{
				if (pan_detpanel != null)
					pan_detpanel.ClearDataBinding();

				this.FormParent = 0;
				if (this.FormDataSet.Tables.Count > 0)
					this.FormDataSet.Clear();

				((cConditionReading)dbval_object).GetReading(s_nodecode, s_verdinr);
				
				this.FormDSIndex = 0;

				if (this.FormDataSet.Tables[this.FormObjectTableName].Rows.Count ==1 
					|| s_nodecode == "KODER")
				{
					ok = true;
					// Setting Parent Value
					if (this.FormObjectParentFieldName != null && this.FormObjectParentFieldName.Length > 0)
					{
						if (this.FormDataSet.Tables[this.FormObjectTableName].Rows[0][this.FormObjectParentFieldName].ToString().Length > 0)
							FormParent = cFunctions.ObjectIdToInt(this.FormDataSet.Tables[this.FormObjectTableName].Rows[0][FormObjectParentFieldName]);
					}
					
					// The length check guards Substring(0,4). For a TEXT variant, a negative
					// paramnr switches to the "_S" variant, so "TEXT" becomes "TEXT_S". The job
					// and defect ids for the links are then read from the row.
					if (FormObjectVariant.Length > 3 && FormObjectVariant.Substring(0,4) == "TEXT") 
					{
						if (Convert.ToInt32(FormDataSet.Tables[FormObjectTableName].Rows[0]["paramnr"]) < 0)
							FormObjectVariant = FormObjectVariant + "_S";
						s_jobobj = FormDataSet.Tables[FormObjectTableName].Rows[0]["job_objectid"].ToString();
						s_defobj = FormDataSet.Tables[FormObjectTableName].Rows[0]["nyfeil_objectid"].ToString();

						UpdateLinks();
					}
				}
				else
					throw new cDBException("DBE_DATANOTFOUND");
				
				if (ok)
					UpdatePanelData();
				
				UpdatePanelBinding();
			}
			catch (cDBException e)
			{
				if (!b_subform)
					cUserMessage.ShowMessage(e.JTMessage);
			}
			return ok;
		}

		/// <summary>
		/// Runs base.Save(false) inside a transaction opened here. The limit check accepts "OK" and
		/// "Refresh" and turns any other result into cDBException. Commit happens only when the
		/// base save returned true. If the base save returned false or anything threw, intrans is
		/// still set and finally rolls back.
		/// </summary>
		public override bool Save()
		{
			bool retval = true;
			bool intrans = false;
			string ok = "OK";
			try
			{
				// Saving needs update privilege on jobordre or utstyr. Without it, NOTPRIV is
				// shown and false is returned before any transaction starts.
				if (cStartData.CheckUpdatePriv("jobordre")
					|| cStartData.CheckUpdatePriv("utstyr")
					|| (cStartData.CheckUpdatePriv("jobordre") && cStartData.CheckUpdatePriv("utstyr")))
				{
					formactiveconn.BeginTransaction();
					intrans = true;
					retval = base.Save(false);
					// Starter på å sjekke limits.............
					if (dbval_object.DSObject.Tables.Contains("t161tilstander_verdi"))
					{
						DataTable d_table = dbval_object.DSObject.Tables["t161tilstander_verdi"];
						ok = cConditionForm.CheckLimits(formactiveconn, dbval_object, "t161tilstander_verdi");
						if (ok != "OK" && ok != "Refresh")
							throw new cDBException(ok);
					}
					// ----------------------------------------------------

					if (retval)
					{
						formactiveconn.Commit();
						intrans = false;
						// Rows are marked unchanged only after the commit has succeeded.
						this.dbval_object.DSObject.AcceptChanges();
						if (retval)
							SendEventFormUpdated("Save");
						
					}
				}
				else
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
					retval = false;
				}
			}
			catch (cDBException e1)
			{
				retval = false;
				// A cDBException whose message is "Cancel" fails the save without a message.
				if (e1.JTMessage != "Cancel")
					cUserMessage.ShowMessage(e1.JTMessage);
			}
			catch (Exception e1)
			{
				retval = false;
				cUserMessage.ExceptionHandling(e1);
			}
			finally
			{
				if (intrans)
					formactiveconn.Rollback();
			}
			return retval;
		}
	}
}
