/*
 * Extends the DevExpress MRU editor with a dropdown list that comes either from a fixed VALUES=
 * list parsed once in the constructor, or from a database query run through UpdateData. A query
 * can be plain SQL or a stdlov code that is looked up in isylov. Its placeholders are filled in
 * before it runs on the stored connection. The b_dynamic flag gates UpdateData: the constructor
 * and the Enter handler raise it only around their own calls, so other callers reload only when
 * DynamicUpdate is set or they pass an override query.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JTLib;
using JTUserMessage;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.LookAndFeel;
using System.Collections;
using JTDBConn;
using System.Data;
using WELDEBEX;
using DevExpress.Utils;


namespace SeldaNex
{
	/// <summary>
	/// MELNOTIX udvidelse af MRUedit
	/// </summary>
	public class cJTMRUEdit : DevExpress.XtraEditors.MRUEdit
	{
		#region Event handling
		private EventHandler ey;
		public event EventHandler jtcombochanged
		{
			add
			{
				// Lock-free add: CompareExchange returns the value it found in ey, so a mismatch
				// means another thread changed the list after it was read, and the combine is
				// redone on that newer list.
				EventHandler ey_current = ey;
				EventHandler ey_previous;
				do
				{
					ey_previous = ey_current;
					EventHandler ey_combined = (EventHandler)System.Delegate.Combine(ey_previous, value);
					ey_current = System.Threading.Interlocked.CompareExchange(ref ey, ey_combined, ey_previous);
				} while (ey_current != ey_previous);
			}
			remove
			{
				// Same retry loop as add, using Delegate.Remove, so concurrent subscribe and
				// unsubscribe calls cannot overwrite each other.
				EventHandler ey_current = ey;
				EventHandler ey_previous;
				do
				{
					ey_previous = ey_current;
					EventHandler ey_combined = (EventHandler)System.Delegate.Remove(ey_previous, value);
					ey_current = System.Threading.Interlocked.CompareExchange(ref ey, ey_combined, ey_previous);
				} while (ey_current != ey_previous);
			}
		}

		#endregion

		private cDBConn activeconn;
		/// <summary>
		/// Holds a VALUES= list, a stdlov code, or SQL with placeholders. It is fixed at
		/// construction, although UpdateData can run a different query through its override
		/// argument.
		/// </summary>
		private string s_listsql;
		private bool b_dynamic;
		private bool b_mand = false;

		public bool DynamicUpdate
		{
			get
			{
				return b_dynamic;
			}
			set
			{
				b_dynamic = value;
			}
		}

		public bool Mandatory
		{
			get
			{
				return b_mand;
			}
			set
			{
				b_mand = value;
			}
		}

		/// <summary>
		/// Returns "OK" on success, otherwise the localized missing-value text, which is also left
		/// in ErrorText. Only the length is checked, so a value of spaces passes.
		/// </summary>
		public string Validate()
		{
			if (b_mand)
			{ // Mandatory..
				if ((this.EditValue == null) || ((this.EditValue).ToString().Length == 0))
				{
					this.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
					return this.ErrorText;
				}
			}
			this.ErrorText = "";
			return "OK";
		}

		public cJTMRUEdit(cDBConn conn, string s_sql)
			: this(conn, s_sql, false)
		{
		}

		/// <summary>
		/// With b_wait true the query is not run here but on each Enter; a VALUES= list is still
		/// filled at once.
		/// </summary>
		public cJTMRUEdit(cDBConn conn, string s_sql, bool b_wait)
			: base()
		{
			this.ToolTipController = new DevExpress.Utils.ToolTipController();
			this.ToolTipController.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);

			this.activeconn = conn;
			s_listsql = s_sql;
			this.Properties.NullText = "";
			if (b_wait)
			{
				this.Enter +=new EventHandler(cJTMRUEdit_Enter);
			}
			// The length test guards Substring(0, 7). A string of six characters or fewer, such as
			// "VALUES", goes to the dynamic branch.
			if (s_listsql.Length > 6)
			{
				if (s_listsql.Substring(0, 7) == "VALUES=")
				{   // Almindelig liste -- ikke fra opslag i tabelfelt
					b_dynamic = false;
					// The whole string, prefix included, is passed to DecodeComboValues, and only
					// the ShortName of each entry becomes a list item.
					System.Collections.ArrayList vallist = cJTComboBox.DecodeComboValues(s_listsql);
					foreach (cComboValues cv in vallist)
						((ComboBoxItemCollection)this.Properties.Items).Add(cv.ShortName);
				}
				else
				{   // dynamisk liste
					if (!b_wait)
					{
						// b_dynamic is raised just for this call, because UpdateData ignores calls
						// without an override while it is false. It is then lowered again so that
						// later calls do nothing unless DynamicUpdate is set.
						b_dynamic = true;
						UpdateData(null);
						b_dynamic = false;
					}
				}
			}
			else
			{   // dynamisk liste
				if (!b_wait)
				{
					b_dynamic = true;
					UpdateData(null);
					b_dynamic = false;
				}
			}
		}

		/// <summary>
		/// Runs on every Enter, not only the first, so the list is requeried each time the editor
		/// gets focus.
		/// </summary>
		private void cJTMRUEdit_Enter(object sender, EventArgs e)
		{
			b_dynamic = true;
			UpdateData(null);
			b_dynamic = false;
		}

		private void ToolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
		{
			if (!cStartData.ShowToolTip)
			{
				e.Show = false;
			}
		}

		public void ToolTipTxt(string TipText, bool b_DB)
		{
			if (b_DB)
			{
				this.ToolTip = TipText;
			}
			else
			{
				this.ToolTip = cJTApplicationText.GetUserMessage(TipText);
			}
		}

		public void UpdateData(string s_obj)
		{
			UpdateData(s_obj, null);
		}

		/// <summary>
		/// s_obj fills both {objectid} and {code}, and null or empty becomes "0". Single quotes are
		/// doubled first, so O'Neil is inserted as O''Neil.
		/// </summary>
		public void UpdateData(string s_obj, string s_overrideSQL)
		{
			if ((b_dynamic)||(s_overrideSQL != null))
			{
				DataSet dsRegData = new DataSet();
				string res = "OK";
				string s_useSql = s_listsql;

				if (s_overrideSQL != null)
				{
					s_useSql = s_overrideSQL;
				}
				int lovitem = 0;
				// Substring(7) skips the six-letter prefix and one separator, so "stdlov ABC"
				// looks up code ABC. kodekol picks which result column fills the list. With no
				// matching row the text is passed on unchanged.
				if (s_useSql.ToLower().StartsWith("stdlov"))
				{ // von SQL skal hentes fra Lov tabellen og i øvrigt erstatte kendte felter
					System.Data.DataTable LovtableData = HelpClasses.GetDataTable("select * from isylov where kode = '" + s_useSql.Substring(7).ToUpper().Replace("'", "''") + "'");
					if ((LovtableData != null)&&(LovtableData.Rows.Count>0))
					{
						s_useSql = LovtableData.Rows[0]["lovsql"].ToString();
						lovitem = LovtableData.Rows[0]["kodekol"].ToString().Length > 0 ? Convert.ToInt32(LovtableData.Rows[0]["kodekol"]) : 0;
					}
				}
				// The language suffix picks the column: suffix NO turns beskrivelse_lang into
				// beskrivelse_no.
				s_useSql = s_useSql.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
				if ((s_obj == null) || (s_obj.Length == 0))
					s_obj = "0";
				s_useSql = s_useSql.Replace("{objectid}", s_obj.Replace("'", "''"));
				s_useSql = s_useSql.Replace("{code}", s_obj.Replace("'", "''"));
				s_useSql = s_useSql.Replace("{omradefield}", cFunctions.GetAreaCodeName());
				s_useSql = s_useSql.Replace("{omradelevel}", (cFunctions.GetAreaCodeLevel().ToString()));
				s_useSql = cJTGetDataLists.ReplaceSQLText(activeconn, s_useSql, "", cStartData.JTUser, null, null);
				res = activeconn.GetDataSet(ref dsRegData, null, s_useSql);
				if (res != "OK")
				{
					throw new cDBException(res);
				}
				// The items are cleared before the refill, so a reload replaces the list. The rows
				// are read from last to first, so they appear in reverse query order.
				if (dsRegData.Tables[0] != null)
				{
                    ((ComboBoxItemCollection)this.Properties.Items).Clear();
					ArrayList sAry = new ArrayList();
					for (int vl = dsRegData.Tables[0].Rows.Count - 1; vl >= 0; vl--)
					{
						DataRow dataRow = dsRegData.Tables[0].Rows[vl];
						sAry.Add(dataRow[lovitem].ToString());
					}
					((ComboBoxItemCollection)this.Properties.Items).AddRange(sAry);
				}
			}
		}
	}
}
