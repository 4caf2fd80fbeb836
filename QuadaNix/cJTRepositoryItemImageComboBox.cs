/*
 * A DevExpress image combo box whose items come from the list-of-values text of a cControl.
 * InitializeLookUp stores the connection and settings and resolves a "RESOURCE_" key to stored
 * text. A "VALUES=" string becomes a fixed item list. Any other text is SQL: if it holds {name}
 * placeholders other than bruker_omrade, the combo is marked dynamic and those names become
 * SQLParameters; otherwise it is queried once. The PopulateCombo overloads fill placeholders from
 * a DataRow, run the query through UpdateDataTable and rebuild Items.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using System.Data;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using FDVLib;
using FDVUserMessage;
using System.ComponentModel.DataAnnotations;
using SeldaNex;
using cComboValues = FDVLib.cComboValues;

namespace QuadaNix
{
    public class cJTRepositoryItemImageComboBox : RepositoryItemImageComboBox
    {
        /// <summary>
        /// True only when the SQL has placeholders besides {bruker_omrade}; while false,
        /// PopulateCombo does nothing unless forced with b_update.
        /// </summary>
        private bool b_dynamic;
        private String s_objid;
        /// <summary>
        /// Placeholder names found between braces in the SQL, each filled from the DataRow column
        /// of the same name.
        /// </summary>
        private ArrayList al_param;
        private DatabaseHandler activeconn;
        /// <summary>
        /// The value "PRIV_A" makes PopulateCombo append a "%" entry.
        /// </summary>
        private String slistnavn;
        /// <summary>
        /// Either a "VALUES=" list or SQL text, after any resource lookup.
        /// </summary>
        private String s_combosql;
        private String scolheader;
        private int icolwidth;
        private bool b_showAllCols;

        public bool Dynamic 
        { 
            get { return b_dynamic; } 
            set { b_dynamic = value; } 
        }
        public String LookUpObjectid 
        {
            get { return s_objid; }
            set { s_objid = value; }
        }
        public ArrayList SQLParameters
        {
            get { return al_param; }
            set { al_param = value; }
        }

        public cJTRepositoryItemImageComboBox(DatabaseHandler conn, String slist, String scolh, int icolw, cControl jt_ctl, bool b_showAllColumns)
        {
            // Keeps the owning control reachable through Tag.
            this.Tag = jt_ctl;
            b_showAllCols = b_showAllColumns;
            this.InitializeLookUp(conn, slist, scolh, icolw, jt_ctl);
        }

        public cJTRepositoryItemImageComboBox(DatabaseHandler conn, String slist, String scolh, int icolw, cControl jt_ctl)
            : this(conn, slist, scolh, icolw,jt_ctl,false)
        {
        }
        public cJTRepositoryItemImageComboBox(DatabaseHandler conn, String scolh, cControl jt_ctl)
        {
        }
        /// <summary>
        /// Clears old rows and refills dt from the query. A result other than "OK" becomes a
        /// DatabaseException and is shown to the user. All errors are swallowed, so callers get an
        /// empty or partly filled table rather than an exception.
        /// </summary>
        private void UpdateDataTable(ref DataTable dt, String s_sql)
        {
            string s_ret = "OK";
            try
            {
                if (dt.Rows.Count > 0)
                    dt.Rows.Clear();

                s_ret = activeconn.GetDataTable(dt, s_sql);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
            }
            catch (DatabaseException dbexc)
            {
                cUserMessage.ShowMessage(dbexc.DatabaseMessage);
                return;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
                return;

            }
        }

        public void PopulateCombo(DataRow dr)
        {
            this.PopulateCombo(this, dr);
        }

        public void PopulateCombo(RepositoryItemImageComboBox thiseditor, DataRow dr)
        {
            String s_sql = this.s_combosql;

            if (this.al_param != null)
            {
                for (int i = 0; i < this.al_param.Count; i++)
                {
                    // Single quotes in the row value are doubled before insertion, e.g. {dep} with
                    // dr["dep"] = "O'Neil" becomes O''Neil. A parameter with no matching column
                    // makes the DataRow indexer throw.
                    s_sql = s_sql.Replace("{" + al_param[i].ToString() + "}", dr[al_param[i].ToString()].ToString().Replace("'", "''"));
                }
            }

            PopulateCombo(thiseditor, s_sql);
        }

        public void PopulateCombo(String s_sql)
        {
            this.PopulateCombo(this, s_sql);
        }

        public void PopulateCombo(RepositoryItemImageComboBox thiseditor, String s_sql)
        {
            this.PopulateCombo(thiseditor, s_sql, false);
        }
        public void PopulateCombo(RepositoryItemImageComboBox thiseditor, String s_sql, bool b_update)
        {
            // Uses a non-short-circuit OR; both flags are read, and when both are false the
            // existing items are kept.
            if (this.b_dynamic | b_update)
            {
                DataTable dt = new DataTable();

                String s_tmpsql = s_sql;

                // Area codes for "U" fill {bruker_omrade}, and beskrivelse_lang becomes
                // beskrivelse_ plus the lower-cased language suffix, e.g. suffix "DK" gives
                // beskrivelse_dk.
                s_tmpsql = s_tmpsql.Replace("{bruker_omrade}", cStartData.ValidAreaCodes("U"));
                s_tmpsql = s_tmpsql.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
                
                UpdateDataTable(ref dt, s_tmpsql);
                
                //Tilføj evt. "alle-poster "
                if (slistnavn == "PRIV_A")
                {
                    // Assumes the result has at least two columns, value first and text second.
                    DataRow dr = dt.NewRow();
                    dr[0] = "%";
                    dr[1] = cJTApplicationText.GetUserMessage("ALLDEPVIS");
                    dt.Rows.Add(dr);
                }

                // Items are cleared even when the query failed, leaving an empty list or only the
                // "%" entry.
                Items.Clear();
                SmallImages = cJTIconLists.TreeIcons;
                foreach (DataRow dr in dt.Rows)
                {
                    // Column 1 is the display text and column 0 the stored value; every item gets
                    // the same "Execute" icon.
                    Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(dr[1].ToString(), dr[0].ToString(), cJTIconLists.GetTreeIconIndex("Execute")));
                }
            }
        }

        #region Layout - initialisering af combo'en
        public void InitializeLookUp(DatabaseHandler conn, String slist, String scolh, int icolw, cControl jt_ctl)
        {
            this.InitializeLookUp(this, conn, slist, scolh, icolw, jt_ctl);
        }
        public void InitializeLookUp(RepositoryItemImageComboBox thiseditor, DatabaseHandler conn, String slist, String scolh, int icolw, cControl jt_ctl)
        {
            try
            {
                activeconn = conn;
                slistnavn = slist;
                scolheader = scolh;
                icolwidth = icolw;
                s_combosql = jt_ctl.ControlLOV;


                //Kan evt. være et "Resource" ID. Hvis det er tilfældet hentes den korrekte sql fra tabellen ISYUSERTEXT.
                if (s_combosql.Length > 8)
                {
                    // The Length > 8 check above keeps Substring(0, 9) in range.
                    if (s_combosql.Substring(0, 9) == "RESOURCE_")
                    {
                        s_combosql = cJTApplicationText.GetUserMessage(s_combosql.Substring(9));
                        if (s_combosql == null)
                            throw new Exception(cJTApplicationText.GetUserMessage("COMBOCONTENTSNOTDEF") + " (" + s_combosql + ")"); 
                    }
                }

                b_dynamic = false;
                // "VALUES=" is seven characters, hence Length > 6 before Substring(0, 7).
                if (s_combosql != null && s_combosql.Length > 6 && s_combosql.Substring(0, 7) == "VALUES=")
                {
                    //Combo indeholder værdier (korte beskrivelser).
                    System.Collections.ArrayList cv_list = cComboValues.DecodeComboValues(s_combosql);
                    Items.Clear();
                    SmallImages = cJTIconLists.TreeIcons;
                    for (int i = 0; i < cv_list.Count; i++)
                    {
                        // LongName is shown and ShortName is the stored value.
                        Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(((FDVLib.cComboValues)cv_list[i]).LongName, ((FDVLib.cComboValues)cv_list[i]).ShortName, cJTIconLists.GetTreeIconIndex("Execute")));
                    }
                }
                else if (s_combosql != null && s_combosql.Length > 0)
                {
                    int i_start = 0;
                    int i_end = 0;

                    i_end = 0;
                    // Finds brace pairs, e.g. "where x={dep} and y in ({bruker_omrade})" yields
                    // the list ["dep"] and dynamic mode. SQL whose only placeholder is
                    // {bruker_omrade} leaves the list empty and is loaded at once.
                    i_start = s_combosql.IndexOf("{", i_end);
                    i_end = s_combosql.IndexOf("}", i_start + 1);
                    if (i_start > -1 && i_end > -1 && i_end > i_start)
                    {
                        ArrayList al_list = new ArrayList();
                        while (i_start > -1 && i_end > -1)
                        {
                            if (i_start > -1 && i_end > -1)
                            {
                                string s_param = s_combosql.Substring(i_start + 1, i_end - i_start - 1);
                                if (s_param != "bruker_omrade")
                                {
                                    al_list.Add(s_param);
                                }
                            }
                            else
                            {
                                i_start = -1;
                            }
                            // Searches resume after the last closing brace. Once no "{" remains,
                            // i_start is -1 and the loop ends.
                            i_start = s_combosql.IndexOf("{", i_end + 1);
                            i_end = s_combosql.IndexOf("}", i_start + 1);
                        }
                        if (al_list.Count > 0)
                        {
                            b_dynamic = true;
                        }
                        // Set only when a brace pair exists, even as an empty list; SQL without
                        // braces leaves SQLParameters as it was.
                        this.SQLParameters = al_list;
                    }
                    if (!b_dynamic)
                    {
                        // Static SQL is loaded now with b_update forced true, because b_dynamic is
                        // false.
                        this.PopulateCombo(thiseditor, s_combosql, true);
                    }
                }

            }
            catch (Exception exc)
            {
                // Any failure, including a null ControlLOV, is reported to the user, and the combo
                // keeps whatever state was set before the error.
                cUserMessage.ExceptionHandling(exc);
                return;
            }
        }
        #endregion
    }
}
