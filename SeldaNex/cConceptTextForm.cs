/*
 * Shows a form for a concept text object, set up by the base form from the connection, node,
 * category and event. A "New" event creates empty data. A "Get" event loads the data through
 * GetReading, using the node's parent code and node code, and a failed load disposes the form.
 * SetDetPanel then adds the panel and gives the object id to each special combo box.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using JTDBConn;
using JTUserMessage;
using JTLib;
using WELDEBEX;

namespace SeldaNex
{
	public class cConceptTextForm : cForm
	{
		public cConceptTextForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
			:base(conn, jtnode, s_category, s_objevent)
		{
			try
			{
				// Only the first three characters are compared. An event shorter than three
				// characters throws here and ends in the generic catch, which reports it and
				// disposes the form.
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
					// Unlike DataNotFound, NoPrivilegies also sets CancelFormShow.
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
			}
			return ok;
		}
		private string s_jobobj = "";
		private string s_defobj = "";

		/// <summary>
		/// Clears the bindings and data, then loads through the cConceptText object. The load
		/// succeeds when exactly one row comes back or the node code is "KODER". Otherwise
		/// DBE_DATANOTFOUND is thrown, caught here, shown only when this is not a subform, and
		/// false is returned. When the parent field name is set and the first row has a value
		/// there, FormParent takes that id.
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

				((cConceptText)dbval_object).GetReading(s_nodecode, s_verdinr);
				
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

		public override bool Save()
		{
			bool retval = true;
			string ok = "OK";
			try
			{
			}
			catch (cDBException)
			{}
			catch (Exception)
			{}
			return retval;
		}
	}
}
