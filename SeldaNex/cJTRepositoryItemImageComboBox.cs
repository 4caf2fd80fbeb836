/*
 * A grid repository image combo box that fills its items from a list definition held in a
 * cControl's ControlLOV. InitializeLookUp stores the connection and resolves "RESOURCE_" keys
 * through application text. It then either builds a fixed list from a "VALUES=" string or treats
 * the text as SQL. SQL containing {name} placeholders other than {bruker_omrade} is marked
 * dynamic, and the names go to SQLParameters; SQL without them is queried at once. The
 * PopulateCombo overloads fill in placeholders from a DataRow, expand area codes and the language
 * suffix, run the query through the stored connection, and rebuild Items. InitializeLookUp must
 * run before PopulateCombo, since it sets the connection and the SQL.
 */
using System;
using System.Data;
using System.Collections;

using DevExpress.XtraEditors.Repository;

using JTDBConn;
using DevExpress.XtraEditors.Controls;

using JTUserMessage;
using JTLib;
using WELDEBEX;


namespace SeldaNex
{
	/// <summary>
	/// MELNOTIX udvidelse af RepositoryItemImageComboBox til brug ved gridfelter
	/// </summary>
	public class cJTRepositoryItemImageComboBox : RepositoryItemImageComboBox
	{
		private bool b_dynamic;
		private string s_objid;
		private ArrayList al_param = null;

		private cDBConn activeconn;

		private string slistnavn;
		private string s_combosql;
		private string scolheader;
		private int icolwidth;
		private bool b_showAllCols;

		public bool Dynamic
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
		
		public string LookUpObjectid
		{
			get
			{
				return s_objid;
			}
			set
			{
				s_objid = value;
			}
		}

		public ArrayList SQLParameters
		{
			get
			{
				return al_param;
			}
			set
			{
				al_param = value;
			}
		}

		/// <summary>
		/// Existing rows are cleared and dt is refilled through activeconn. A result other than
		/// "OK" becomes a cDBException, and its message is shown. Errors are reported but not
		/// rethrown, so callers carry on with whatever dt holds.
		/// </summary>
		private void UpdateDataTable(ref DataTable dt, string s_sql)
		{ // Overloaded funktion til opdatering af datatabel - brugt til at overføre relevante felter fra sagstabellen til editform
			string res = "OK";
			try
			{
				if (dt.Rows.Count > 0)
				{
					dt.Rows.Clear();
				}
				res = activeconn.GetDataTable(ref dt, s_sql);
				if (res != "OK")
				{
					throw (new cDBException(res));
				}

			}
			catch (cDBException ex)
			{
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			catch (Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
			}

		}

		public void PopulateCombo(DataRow dr)
		{
			PopulateCombo(this, dr);
		}

		/// <summary>
		/// Each name in al_param replaces {name} with that column's value from dr, with single
		/// quotes doubled; a value O'Hara for {kunde} becomes O''Hara.
		/// </summary>
		public void PopulateCombo(RepositoryItemImageComboBox thiseditor, DataRow dr)
		{
			string s_sql = s_combosql;
			if (al_param != null)
			{
				for (int i = 0; i < al_param.Count; i++)
				{
					s_sql = s_sql.Replace("{" + al_param[i].ToString() + "}", dr[(string)al_param[i]].ToString().Replace("'", "''"));
				}
			}

			PopulateCombo(thiseditor, s_sql);
		}

		public void PopulateCombo(string s_sql)
		{
			PopulateCombo(this, s_sql);
		}

		public void PopulateCombo(RepositoryItemImageComboBox thiseditor, string s_sql)
		{
			PopulateCombo(thiseditor, s_sql, false);
		}

		public void PopulateCombo(RepositoryItemImageComboBox thiseditor, string s_sql, bool b_update)
		{
			// Does nothing unless the list is dynamic or b_update forces the query.
			if ((b_dynamic) || (b_update))
			{
				DataTable dtKal = new System.Data.DataTable();
				string s_sqlRaw = s_sql;
				// {bruker_omrade} becomes the area codes for "U", and beskrivelse_lang becomes the
				// column for the current language, for example beskrivelse_en for suffix "EN".
				s_sqlRaw = s_sqlRaw.Replace("{bruker_omrade}", cStartData.ValidAreaCodes("U"));
				s_sqlRaw = s_sqlRaw.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
				UpdateDataTable(ref dtKal, s_sqlRaw);

				// For list PRIV_A, a wildcard row "%" with the ALLDEPVIS text is appended after
				// the query rows.
				if (slistnavn == "PRIV_A")
				{
					DataRow drow = dtKal.NewRow();
					drow[0] = "%";
					drow[1] = cJTApplicationText.GetUserMessage("ALLDEPVIS");
					dtKal.Rows.Add(drow);
				}
				this.Items.Clear();
				this.SmallImages = cJTIconLists.TreeIcons;
				foreach (System.Data.DataRow dr in dtKal.Rows)
				{
					// Column 1 is shown as the text and column 0 is stored as the value; each item
					// gets the "Execute" tree icon.
					Items.Add(new ImageComboBoxItem(dr[1].ToString(), dr[0].ToString(), cJTIconLists.GetTreeIconIndex("Execute")));
				}
			}
		}

		public void InitializeLookUp(cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl)
		{
			InitializeLookUp(this, conn, slist, scolh, icolw, jt_ctl);
		}

		public void InitializeLookUp(RepositoryItemImageComboBox thiseditor, cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl)
		{
			try
			{
				this.activeconn = conn;
				slistnavn = slist;
				scolheader = scolh;
				icolwidth = icolw;

				s_combosql = jt_ctl.ControlLOV;
				// The length check guards the nine-character prefix test; "RESOURCE_X" looks up
				// key "X", and a null result aborts with a COMBOCONTENTSNOTDEF message.
				if (s_combosql.Length > 8)
				{
					if (s_combosql.Substring(0, 9) == "RESOURCE_")
					{ // SQL står i resourcetabel
						string s_resKey = s_combosql.Substring(9);
						s_combosql = cJTApplicationText.GetUserMessage(s_resKey);
						if (s_combosql == null)
						{
							throw (new Exception(cJTApplicationText.GetUserMessage("COMBOCONTENTSNOTDEF") + " (" + s_resKey + ")"));
						}
					}
				}
				// Reset here, so the editor only becomes dynamic if row parameters are found
				// below.
				b_dynamic = false;

				// A "VALUES=" string is decoded by cJTComboBox.DecodeComboValues; LongName is
				// displayed and ShortName is stored.
				if ((s_combosql != null) && (s_combosql.Length > 6) && (s_combosql.Substring(0, 7) == "VALUES="))
				{   // Almindelig liste -- ikke fra opslag i tabelfelt
					System.Collections.ArrayList vallist = cJTComboBox.DecodeComboValues(s_combosql);
					this.Items.Clear();
					this.SmallImages = cJTIconLists.TreeIcons;
					for (int i = 0; i < vallist.Count; i++)
					{
						Items.Add(new ImageComboBoxItem(((cComboValues)(vallist[i])).LongName, ((cComboValues)(vallist[i])).ShortName, cJTIconLists.GetTreeIconIndex("Execute")));
					}
				}
				else if ((s_combosql != null) && (s_combosql.Length > 0))
				{   // Test for at undersøge om der er parametre i en dynamisk liste
					// Scans each {...} pair left to right, so "{a} ... {bruker_omrade} ... {b}"
					// yields parameters a and b; bruker_omrade is skipped because PopulateCombo
					// fills it itself.
					int i1 = s_combosql.IndexOf("{", 0);
					int i2 = s_combosql.IndexOf("}", i1 + 1);
					if ((i1 > -1) && (i2 > -1) && (i2 > i1))
					{ // Der er indhold i paranteserne.. og der må jo formodes at være parametre i SQL'en
						ArrayList pa = new ArrayList();
						while ((i1 > -1) && (i2 > -1))
						{ // Find alle i formen "{parametre}"
							if ((i1 > -1) && (i2 > -1))
							{
								string s_par = s_combosql.Substring(i1 + 1, i2 - i1-1);
								if (s_par != "bruker_omrade")
									pa.Add(s_par);
							}
							else
							{
								i1 = -1;
							}

							i1 = s_combosql.IndexOf("{", i2+1);
							i2 = s_combosql.IndexOf("}", i1 + 1);
						}

						if (pa.Count > 0)
							b_dynamic = true;
						SQLParameters = pa;
					}
					// SQL with no row parameters, including SQL with only {bruker_omrade}, is
					// loaded once now, with b_update forcing the query; dynamic lists wait for
					// PopulateCombo(DataRow).
					if (!b_dynamic)
					{
						PopulateCombo(thiseditor, s_combosql, true);
					}
				}

			}
			catch (Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
			}
		}

		public cJTRepositoryItemImageComboBox(cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl, bool b_showAllColumns)
		{
			// The control is kept in Tag before the lookup is initialized.
			base.Tag = jt_ctl;
			this.b_showAllCols = b_showAllColumns;
			InitializeLookUp(conn, slist, scolh, icolw, jt_ctl);
		}

		public cJTRepositoryItemImageComboBox(cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl)
			: this(conn, slist, scolh, icolw, jt_ctl,false)
		{
		}

		public cJTRepositoryItemImageComboBox(cDBConn conn, string scolh, cControl jt_ctl)
		{
		}

	}

}
