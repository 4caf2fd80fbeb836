/*
 * Fills a WinForms list box either from a fixed "VALUES=" list or from SQL run on a database
 * connection. The SQL can also be read from the resource text table under a "RESOURCE_" key. The
 * constructor resolves the SQL and keeps it as a template. UpdateData replaces its placeholders
 * and binds the result's first two columns as display text and value. A selection change raises
 * jtcombochanged only while the control has focus.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using JTDBConn;
using WELDEBEX;
using JTLib;

namespace SeldaNex
{
	/// <summary>
	/// MELNOTIX udvidelse af listbox; Med mulighed for at angive fast liste eller dynamisk liste fra database
	/// </summary>
	public class cJTListBox : ListBox
	{

		#region Event handling
		private EventHandler ew;
		public event EventHandler jtcombochanged
		{
			// Each accessor retries CompareExchange until no other thread replaced the handler
			// list in between, so no concurrent subscription is lost.
			add
			{
				EventHandler ew_current = ew;
				EventHandler ew_previous;
				do
				{
					ew_previous = ew_current;
					EventHandler ew_combined = (EventHandler)System.Delegate.Combine(ew_previous, value);
					ew_current = System.Threading.Interlocked.CompareExchange(ref ew, ew_combined, ew_previous);
				} while (ew_current != ew_previous);
			}
			remove
			{
				EventHandler ew_current = ew;
				EventHandler ew_previous;
				do
				{
					ew_previous = ew_current;
					EventHandler ew_combined = (EventHandler)System.Delegate.Remove(ew_previous, value);
					ew_current = System.Threading.Interlocked.CompareExchange(ref ew, ew_combined, ew_previous);
				} while (ew_current != ew_previous);
			}
		}

		#endregion

		private string s_listsql;
		private bool b_mand = false;
		private cDBConn activeconn;

		public void UpdateData(string s_obj)
		{
			UpdateData(s_obj, null, false);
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
		/// Needs the SQL template and connection that the SQL constructor stores.
		/// </summary>
		public void UpdateData(string s_newobj, string s_objcat, bool b_update)
		{
			string s_obj = s_newobj;
			// A null or empty id becomes "0", so {objectid} and {code} are always filled. Quotes
			// are doubled, so O'Hara becomes O''Hara.
			if ((s_obj == null)||(s_obj.Length==0))
				s_obj = "0";

			string s_useSql = s_listsql;
			s_useSql = s_useSql.Replace("{objectid}", s_obj.Replace("'", "''"));
			s_useSql = s_useSql.Replace("{code}", s_obj.Replace("'", "''"));
			if (s_objcat != null)
			{
				s_useSql = s_useSql.Replace("{kategori}", s_objcat);
			}
			DataSet dsRegData = new DataSet();
			string res = "OK";
			res = activeconn.GetDataSet(ref dsRegData, null, s_useSql);
			if (res != "OK")
			{
				throw new cDBException(res);
			}
			// Column 0 is shown and column 1 is the value, so the query must return at least two
			// columns.
			this.DataSource = dsRegData.Tables[0];
			this.DisplayMember = dsRegData.Tables[0].Columns[0].ColumnName;
			this.ValueMember = dsRegData.Tables[0].Columns[1].ColumnName;
		}


		public cJTListBox(cDBConn conn, string s_sql)
		{
			activeconn = conn;
			string s_thisSQL = s_sql;
			// "RESOURCE_" has nine characters, so "RESOURCE_ABC" looks up key "ABC". The length
			// check guards Substring(0, 9).
			if (s_thisSQL.Length > 8)
			{
				if (s_thisSQL.Substring(0, 9) == "RESOURCE_")
				{ // SQL står i resourcetabel
					string s_resKey = s_thisSQL.Substring(9);
					s_thisSQL = cJTApplicationText.GetUserMessage(s_resKey);
					if (s_thisSQL == null)
					{
						throw (new Exception(cJTApplicationText.GetUserMessage("COMBOCONTENTSNOTDEF") + " (" + s_resKey + ")"));
					}
				}
			}

			// Text that is not a "VALUES=" list, including short text, is used as SQL and loaded
			// at once.
			if (s_thisSQL.Length > 6)
			{
				if (s_thisSQL.Substring(0, 7) == "VALUES=")
				{   // Almindelig liste -- ikke fra opslag i tabelfelt
					System.Collections.ArrayList vallist = cJTComboBox.DecodeComboValues(s_thisSQL);
					this.DataSource = vallist;
					this.DisplayMember = "LongName";
					this.ValueMember = "ShortName";
				}
				else
				{
					s_listsql = s_thisSQL;
					UpdateData(null);
				}
			}
			else
			{
				s_listsql = s_thisSQL;
				UpdateData(null);
			}

			this.SelectedIndexChanged += new EventHandler(cJTListBox_SelectedIndexChanged);
		}

		public cJTListBox()
		{
		}

		private void cJTListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Event til opdatering af skrivebord etc. ved valg
			if (this.ContainsFocus)
			{ // beskyttelse for at sikre at kun aktive combo'er kan foranledige skrivebordsskift
				if (ew != null)
				{
					ew(this, new cJTEventArgs());
				}
			}
		}
	}
}
