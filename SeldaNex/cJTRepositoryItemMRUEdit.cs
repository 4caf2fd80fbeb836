/*
 * Provides a DevExpress MRU edit for grid cells whose list is either fixed or loaded by SQL. The
 * constructor reads the list string: a "VALUES=" prefix means a fixed list that is decoded once.
 * Any other non-empty string is SQL that UpdateData runs to refill the items. The constructor
 * loads that SQL at once unless b_wait is set.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using JTDBConn;
using System.Collections;
using System.Data;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using JTUserMessage;
using WELDEBEX;
using JTLib;

namespace SeldaNex
{
	/// <summary>
	/// MELNOTIX udvidelse af MRUedit til brug ved gridfelter (repository controls)
	/// </summary>
	public class cJTRepositoryItemMRUEdit : RepositoryItemMRUEdit
	{
		#region Event handling
		/// <summary>
		/// Backing delegate for jtcombochanged. Add and remove swap it with compare-exchange, so
		/// two threads subscribing at once cannot lose each other's handler.
		/// </summary>
		private EventHandler ex;
		public event EventHandler jtcombochanged
		{
			add
			{
				EventHandler ex_current = ex;
				EventHandler ex_previous;
				do
				{
					ex_previous = ex_current;
					EventHandler ex_combined = (EventHandler)System.Delegate.Combine(ex_previous, value);
					// If ex changed after it was read, the swap fails and the loop retries with
					// the newer value.
					ex_current = System.Threading.Interlocked.CompareExchange(ref ex, ex_combined, ex_previous);
				} while (ex_current != ex_previous);
			}
			remove
			{
				EventHandler ex_current = ex;
				EventHandler ex_previous;
				do
				{
					ex_previous = ex_current;
					EventHandler ex_combined = (EventHandler)System.Delegate.Remove(ex_previous, value);
					ex_current = System.Threading.Interlocked.CompareExchange(ref ex, ex_combined, ex_previous);
				} while (ex_current != ex_previous);
			}
		}

		#endregion

		private cDBConn activeconn;
		private string s_listsql;
		private bool b_dynamic;
		private bool b_mand = false;

		public cJTRepositoryItemMRUEdit(cDBConn conn, string s_sql)
			: this(conn, s_sql, false)
		{
		}

		public cJTRepositoryItemMRUEdit(cDBConn conn, string s_sql, bool b_wait) : base()
		{
			this.activeconn = conn;
			s_listsql = s_sql;
			// An empty string leaves no items and b_dynamic false. UpdateData then returns without
			// loading, even with override SQL, because it checks s_listsql's length.
			if (s_listsql.Length > 0)
			{
				// The length check guards Substring(0, 7). Strings of 1 to 6 characters are taken
				// as SQL.
				if (s_listsql.Length > 6)
				{
					if (s_listsql.Substring(0, 7) == "VALUES=")
					{   // Almindelig liste -- ikke fra opslag i tabelfelt
						b_dynamic = false;
						System.Collections.ArrayList vallist = cJTComboBox.DecodeComboValues(s_listsql);
						foreach (cComboValues cv in vallist)
							((ComboBoxItemCollection)this.Items).Add(cv.ShortName);
					}
					else
					{   // dynamisk liste
						b_dynamic = true;
						// With b_wait the first load is left to the caller, which can then pass an
						// object id.
						if (!b_wait)
						{
							UpdateData(null);
						}
					}
				}
				else
				{   // dynamisk liste
					b_dynamic = true;
					if (!b_wait)
					{
						UpdateData(null);
					}
				}
			}
		}

		public void UpdateData(string s_obj)
		{
			UpdateData(s_obj,null);
		}

		public void UpdateData(string s_obj, string s_overrideSQL)
		{
			// A fixed list is reloaded only when override SQL is passed.
			if ((b_dynamic)||(s_overrideSQL != null))
			{
				string s_useSql = s_listsql;
				if (s_useSql.Length > 0)
				{
					DataSet dsRegData = new DataSet();
					string res = "OK";
					if (s_overrideSQL != null)
					{
						s_useSql = s_overrideSQL;
					}
					s_useSql = s_useSql.Replace("beskrivelse_lang","beskrivelse_" + cStartData.LangSuffix.ToLower());
					// A null or empty object becomes "0", so the placeholders never stay in the
					// SQL.
					if ((s_obj == null)||(s_obj.Length==0))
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

					if (dsRegData.Tables[0] != null)
					{
						((ComboBoxItemCollection)this.Items).Clear();
						ArrayList sAry = new ArrayList();
						// Rows are read from last to first, so query rows A, B, C become items C,
						// B, A.
						for (int vl = dsRegData.Tables[0].Rows.Count - 1; vl >= 0; vl--)
						{
							DataRow dataRow = dsRegData.Tables[0].Rows[vl];
							sAry.Add(dataRow[0].ToString());
						}
						((ComboBoxItemCollection)this.Items).AddRange(sAry);

					}
				}                           
			}
		}
	}
}
