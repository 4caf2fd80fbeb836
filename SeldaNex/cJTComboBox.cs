/*
 * Fills a WinForms drop-down list either from a fixed list written as "VALUES=" text or from a
 * database query. The constructor picks the path, and a query is run once through UpdateData while
 * b_dynamic is briefly set. The query result shows column 0 and uses column 1 as the value, with
 * an optional extra first row. DecodeComboValues is static and turns "VALUES=" text into
 * cComboValues items, and the checked combo's repository item also calls it. A change of selection
 * raises jtcombochanged only while the box has focus.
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
	/// MELNOTIX udvidelse af combobox; Med mulighed for at angive fast liste eller dynamisk liste fra database
	/// </summary>
	public class cJTComboBox : ComboBox
	{

		#region Event handling
		private EventHandler ev;

		public event EventHandler jtcombochanged
		{
			add
			{
				// The add and remove accessors retry the compare-exchange until no other thread
				// has replaced ev between the read and the swap, so a handler added at the same
				// time is not lost.
				EventHandler ev_current = ev;
				EventHandler ev_previous;
				do
				{
					ev_previous = ev_current;
					EventHandler ev_combined = (EventHandler)System.Delegate.Combine(ev_previous, value);
					ev_current = System.Threading.Interlocked.CompareExchange(ref ev, ev_combined, ev_previous);
				} while (ev_current != ev_previous);
			}
			remove
			{
				EventHandler ev_current = ev;
				EventHandler ev_previous;
				do
				{
					ev_previous = ev_current;
					EventHandler ev_combined = (EventHandler)System.Delegate.Remove(ev_previous, value);
					ev_current = System.Threading.Interlocked.CompareExchange(ref ev, ev_combined, ev_previous);
				} while (ev_current != ev_previous);
			}
		}

		#endregion

		private string s_listsql;
		/// <summary>
		/// b_dynamic is true only while the constructor runs its first fill, so later calls to
		/// UpdateData skip the query.
		/// </summary>
		private bool b_dynamic;
		private string s_addExtra;
		private cDBConn activeconn;

		public void UpdateData(string s_obj)
		{
			if (b_dynamic)
			{
				DataSet dsRegData = new DataSet();
				string res = "OK";
				res = activeconn.GetDataSet(ref dsRegData, null, s_listsql);
				if (res != "OK")
				{
					throw new cDBException(res);
				}

				if (s_addExtra != null)
				{   // tilføj blank i listen som en ny øverste række !!
					// The extra row goes in at index 0 with its text in column 0, the display
					// column, and its value column is left empty.
					dsRegData.Tables[0].Rows.InsertAt(dsRegData.Tables[0].NewRow(),0);
					dsRegData.Tables[0].Rows[0][0] = s_addExtra;
				}

				this.DataSource = dsRegData.Tables[0];
				// The query result needs at least two columns: column 0 is shown and column 1 is
				// the value.
				this.DisplayMember = dsRegData.Tables[0].Columns[0].ColumnName;
				this.ValueMember = dsRegData.Tables[0].Columns[1].ColumnName;			
			}
		}

		/// <summary>
		/// Funktion til at nedbryde string til valgliste -- som et backup til den tilsvarende funktion i cJTValueList
		/// </summary>
		/// <param name="s_sql"></param>
		/// <returns></returns>
		public static System.Collections.ArrayList DecodeComboValues(string s_sql)
		{
			System.Collections.ArrayList vallist = new System.Collections.ArrayList();
			// Both parts start after the seven characters of the VALUES= prefix. Text before the
			// first comma holds the short names and text after it holds the long names, each
			// separated by semicolons.
			string s_part1 = s_sql.Substring(7);
			string s_part2 = s_sql.Substring(7);
			int iPos1 = s_part1.IndexOf(",");
			if (iPos1 > -1)
			{
				s_part2 = s_part1.Substring(iPos1 + 1);
				s_part1 = s_part1.Substring(0, iPos1);
			}
			// For VALUES=A;B,Alpha;Beta the parts become A;B; and Alpha;Beta;, and the loop then
			// yields A with Alpha and B with Beta.
			if (s_part1.Length > 0 && !s_part1.EndsWith(";"))
			{ // Sidste valgmulighed uden semicolon får en, så den også dekodes i løkken
				s_part1 += ";";
				if (s_part2.Length > 0 && !s_part2.EndsWith(";"))
				{
					s_part2 += ";";
				}
			}
			int i1 = s_part1.IndexOf(";");
			int i2 = s_part2.IndexOf(";");
			while (i1 > -1)
			{
				if (i2 > -1)
				{
					string s_tmp = s_part2.Substring(0, i2);
					try
					{
						int nok = 0;
						string ss_longname = s_tmp;
						// A long name may carry tagged texts such as {no}[Yes]. The text tagged
						// with the current language suffix is used when it is present and not
						// empty, and otherwise the {no} text is used.
						nok = s_tmp.IndexOf("{no}");
						if (nok > -1)
						{
							string ss_rest = s_tmp.Substring(nok);
							ss_longname = ss_rest.Substring(ss_rest.IndexOf("[") + 1, ss_rest.IndexOf("]") - ss_rest.IndexOf("[") - 1);

							int isy = s_tmp.IndexOf("{" + cStartData.LangSuffix.ToLower() + "}");
							if (isy > -1)
							{
								ss_rest = s_tmp.Substring(isy);
								string sisy = ss_rest.Substring(ss_rest.IndexOf("[") + 1, ss_rest.IndexOf("]") - ss_rest.IndexOf("[") - 1);
								if (sisy.Length > 0)
								{
									s_tmp = sisy;
								}
								else
								{
									s_tmp = ss_longname;
								}
							}
							else
							{
								s_tmp = ss_longname;
							}
						}
					}
					catch { }
					vallist.Add(new cComboValues(s_tmp, s_part1.Substring(0, i1)));
				}
				else
				{ // Blank som longname
					// When the long names run out, the short name is used for both. s_part2 is
					// cleared so every later round takes this branch too.
					vallist.Add(new cComboValues(s_part1.Substring(0, i1), s_part1.Substring(0, i1)));
					s_part2 = "";
				}
				s_part1 = s_part1.Substring(i1 + 1);
				s_part2 = s_part2.Substring(i2 + 1);
				i1 = s_part1.IndexOf(";");
				i2 = s_part2.IndexOf(";");
			}
			if (s_part1.Length > 0)
			{ // Allow som en valgmulighed også uden efterfølgende semicolon
				if (s_part2.Length > 0)
				{
					vallist.Add(new cComboValues(s_part2, s_part1));
				}
				else
				{
					vallist.Add(new cComboValues(s_part1, s_part1));
				}
			}
			return vallist;
		}

		public cJTComboBox(cDBConn conn, string s_sql, string s_addItem)
		{
			activeconn = conn;
			s_addExtra = s_addItem;

			// A text of six characters or fewer cannot hold the prefix and is treated as a query.
			if (s_sql.Length > 6)
			{
				if (s_sql.Substring(0, 7) == "VALUES=")
				{   // Almindelig liste -- ikke fra opslag i tabelfelt
					b_dynamic = false;
					System.Collections.ArrayList vallist = DecodeComboValues(s_sql);
					this.DataSource = vallist;
					this.DisplayMember = "LongName";
					this.ValueMember = "ShortName";
				}
				else
				{   // dynamisk liste
					s_listsql = s_sql;
					b_dynamic = true;
					UpdateData(null);
					b_dynamic = false;
				}
			}
			else
			{   // dynamisk liste
				s_listsql = s_sql;
				b_dynamic = true;
				UpdateData(null);
				b_dynamic = false;
			}
			// DropDownList lets the user pick only listed items, not type free text.
			this.DropDownStyle = ComboBoxStyle.DropDownList;

			SelectedIndexChanged += new EventHandler(cJTComboBox_SelectedIndexChanged);
		}

		public cJTComboBox(cDBConn conn, string s_sql)
			: this(conn, s_sql, null)
		{
		}

		public cJTComboBox()
		{
		}

		private void cJTComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Event til opdatering af skrivebord etc. ved valg
			if (this.ContainsFocus)
			{ // beskyttelse for at sikre at kun aktive combo'er kan foranledige skrivebordsskift
				if (ev != null)
				{
					ev(this, new cJTEventArgs());
				}
			}
		}
	}
}
