/*
 * Lets a user configure one page panel: what it shows, its size and type-specific settings, stored
 * as one row in brukersporringer keyed by user and panel index. The constructor lays out the fixed
 * editors, and choosing a type in com_type creates that type's editors on first use and shows only
 * them. ShowCurrentConfig must run first: it records the user that Save writes for, loads the
 * stored row through cUserQuery and fills the editors. Save encodes the editors into a chain of
 * bracketed groups and then updates or inserts the row.
 */
using System;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using JTLib;
using JTDBConn;
using JTUserMessage;
using SeldaNex;
using WELDEBEX;

namespace SeldaNex
{
    public class cJTMyPageItemSetup : cJTPanelControl
    {
        /// <summary>
        /// Save writes category MYPAGE only when this is checked and the encoded config is
        /// non-empty; ShowCurrentConfig clears it whenever nothing usable is stored.
        /// </summary>
        cJTCheckEdit chb_show;
        cJTTextEdit navn;
        cJTTextEdit bredde;
        cJTTextEdit hoyde;
        cJTLookUpEdit com_type;
        cJTLookUpEdit com_list;

        /// <summary>
        /// These type-specific editors and their labels stay null until com_type_EditValueChanged
        /// first creates them, so every later use checks for null.
        /// </summary>
        cJTLookUpEdit com_kpichart;
        cJTTextEdit txb_kpichart;
        cJTLookUpEdit com_kpicharttype;
        DevExpress.XtraEditors.CheckedListBoxControl list_wiz;
        DevExpress.XtraEditors.CheckedListBoxControl list_kpis;

        cJTTextEdit web_url;

        cJTTextEdit periode_fra;
        cJTTextEdit periode_til;

        cJTLabel lab_list;
        cJTLabel lab_wiz;
        cJTLabel lab_kpis;
        cJTLabel lab_kpichart;
        cJTLabel lab_kpichart2;
        cJTLabel lab_kpicharttype;
        cJTLabel lab_web;
        cJTLabel lab_periodefra;
        cJTLabel lab_periodetil;

        /// <summary>
        /// Connection used for lookups and for the select, update and insert in Save and
        /// ShowCurrentConfig.
        /// </summary>
        cDBConn activeconn;
        /// <summary>
        /// Value of the indeks column that identifies this panel's row for the user.
        /// </summary>
        int i_panelindeks;

        /// <summary>
        /// When true, width and height are swapped on both save and load, and Save appends a
        /// vertikal group.
        /// </summary>
        bool b_vertical;

        /// <summary>
        /// Null until ShowCurrentConfig runs; Save then passes null through SqlText, which turns it
        /// into an empty user id.
        /// </summary>
        string s_thisuser;

        #region ConstructorAndPageLayout
        ////************************************************************************
        //// constructor
        ////************************************************************************
        public cJTMyPageItemSetup(cDBConn conn, int i_basind, int i_indeks, bool b_vert)
        {
            // Example: base 100 and item 2 give indeks 102, so each item of one base maps to its
            // own row.
            i_panelindeks = i_basind + i_indeks;
            activeconn = conn;
            // Only the first item (i_indeks 1) can be vertical; with b_vert true and i_indeks 2
            // the flag stays false.
            if (b_vert && i_indeks == 1)
            {
                b_vertical = true;
            }
            else
            {
                b_vertical = false;
            }

            // The fixed controls are placed on a grid with labels at x 10 and editors at x 70, one
            // row every 30 pixels; type-specific editors start at y 160.
            chb_show = new cJTCheckEdit();
            chb_show.Location = new Point(70, 10);
            this.Controls.Add(chb_show);

            cJTLabel con_txt = new cJTLabel();
            con_txt.Location = new Point(10, 10);
            con_txt.Width = 55;
            con_txt.Text = cJTApplicationText.GetUserMessage("MView");
            this.Controls.Add(con_txt);
            con_txt = null;


            navn = new cJTTextEdit();
            navn.Location = new Point(70, 40);
            navn.Width = 180;
            this.Controls.Add(navn);

            con_txt = new cJTLabel();
            con_txt.Location = new Point(10, 40);
            con_txt.Width = 55;
            con_txt.Text = cJTApplicationText.GetUserMessage("JOBNAME");
            this.Controls.Add(con_txt);

            bredde = new cJTTextEdit();
            bredde.Location = new Point(70, 70);
            bredde.Width = 50;
            // Width and height both default to 200 until ShowCurrentConfig loads stored values.
            bredde.EditValue = 200;
            this.Controls.Add(bredde);

            con_txt = new cJTLabel();
            con_txt.Location = new Point(10, 70);
            con_txt.Width = 55;
            con_txt.Text = cJTApplicationText.GetUserMessage("BREDDE");
            this.Controls.Add(con_txt);
            con_txt = null;

            hoyde = new cJTTextEdit();
            hoyde.Location = new Point(190, 70);
            hoyde.Width = 50;
            hoyde.EditValue = 200;
            this.Controls.Add(hoyde);

            con_txt = new cJTLabel();
            con_txt.Location = new Point(130, 70);
            con_txt.Width = 55;
            con_txt.Text = cJTApplicationText.GetUserMessage("MHoyde");
            this.Controls.Add(con_txt);
            con_txt = null;

            // The type lookup's value is one of the type codes that the handler and Save compare
            // against, such as TASKS, WIZARDS, KPI or WEB.
            com_type = new cJTLookUpEdit(activeconn, cJTApplicationText.GetUserMessage("MYPAGETYPES"));

            // Attaching this handler is what makes the type-specific editors exist, since none are
            // created in the constructor.
            com_type.EditValueChanged += new EventHandler(com_type_EditValueChanged);
            com_type.Location = new Point(70, 100);
            com_type.Width = 200;
            this.Controls.Add(com_type);

            con_txt = new cJTLabel();
            con_txt.Location = new Point(10, 100);
            con_txt.Width = 55;
            con_txt.Text = cJTApplicationText.GetUserMessage("TYPE");
            this.Controls.Add(con_txt);
            con_txt = null;
        }
        #endregion

        #region EventHandles
        /// <summary>
        /// Each type's editors are created once, the first time that type is chosen, and are only
        /// shown or hidden after that. Several types share the same screen positions (y 160 and
        /// 190), so hiding the editors of all other types is what keeps them from overlapping. A
        /// null EditValue makes the first ToString throw, and the general catch then ends the
        /// handler with nothing changed.
        /// </summary>
        void com_type_EditValueChanged(object sender, EventArgs e)
        {

            string s_sql = "OK";
            try
            {
                // TASKS adds a single lookup listing rows from brukersporringer in two index
                // ranges; its chosen value becomes the second group in Save.
                if (com_type.EditValue.ToString() == "TASKS")
                {
                    if (com_list == null)
                    {
                        s_sql = "select to_char(indeks), navn_" + cStartData.LangSuffix + " from brukersporringer where (indeks > 800 and indeks < 1000) or indeks > 1000000000 order by 2";
                        com_list = new cJTLookUpEdit(activeconn, s_sql);
                        com_list.Location = new Point(70, 160);
                        com_list.Width = 200;
                        com_list.EditValueChanged += new EventHandler(com_list_EditValueChanged);
                        this.Controls.Add(com_list);
                        lab_list = new cJTLabel();
                        lab_list.Location = new Point(10, 160);
                        lab_list.Width = 55;
                        lab_list.Text = cJTApplicationText.GetUserMessage("MList");

                        this.Controls.Add(lab_list);
                    }
                    // After the creation block these controls are non-null unless creation threw,
                    // so the checks only guard that case.
                    if (com_list != null)
                    {
                        com_list.Visible = true;
                    }
                    if (lab_list != null)
                    {
                        lab_list.Visible = true;
                    }
                }
                else
                {
                    if (com_list != null)
                    {
                        com_list.Visible = false;
                    }
                    if (lab_list != null)
                    {                        
                        lab_list.Visible = false;
                    }
                }

                // WIZARDS adds a checked list whose item values are arbeidsprosesser codes and
                // whose shown text is the configuration text in the current language.
                if (com_type.EditValue.ToString() == "WIZARDS")
                {
                    if (list_wiz == null)
                    {
                        list_wiz = new DevExpress.XtraEditors.CheckedListBoxControl();
                        list_wiz.Location = new Point(10, 190);
                        list_wiz.Size = new System.Drawing.Size(300, 200);

                        s_sql = "select kode, konfigtekst_" + cStartData.LangSuffix + " from arbeidsprosesser order by 2";
                        DataSet ds = new DataSet();
                        // This query goes through cActiveConn.ActiveConn rather than activeconn; a
                        // result other than "OK" is raised as cDBException and swallowed by the
                        // catch below.
                        s_sql = cActiveConn.ActiveConn.GetDataSet(ref ds, "arbeidsprosesser", s_sql);
                        if (s_sql != "OK")
                        {
                            throw new cDBException(s_sql);
                        }
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            list_wiz.Items.Add(dr["kode"].ToString(), dr["konfigtekst_" + cStartData.LangSuffix].ToString());
                        }

                        // The list is added to Controls only after it has been filled, so a failed
                        // query leaves it off the panel.
                        this.Controls.Add(list_wiz);

                        lab_wiz = new cJTLabel();
                        lab_wiz.Location = new Point(10, 160);
                        lab_wiz.Width = 55;
                        lab_wiz.Text = cJTApplicationText.GetUserMessage("CHOOSEWIZ");
                        this.Controls.Add(lab_wiz);
                    }
                    if (list_wiz != null)
                    {
                        list_wiz.Visible = true;
                    }
                    if (lab_wiz != null)
                    {
                        lab_wiz.Visible = true;
                    }
                }
                else
                {
                    if (list_wiz != null)
                    {
                        list_wiz.Visible = false;
                    }
                    if (lab_wiz != null)
                    {
                        lab_wiz.Visible = false;
                    }
                }
                if (com_type.EditValue.ToString() == "SHORTCUTS")
                {
                }
                // KPI adds a checked list with a horizontal scrollbar for long names, filled from
                // brukersporringer codes in the range given by the query.
                if (com_type.EditValue.ToString() == "KPI")
                {
                    if (list_kpis == null)
                    {
                        list_kpis = new DevExpress.XtraEditors.CheckedListBoxControl();
                        list_kpis.Location = new Point(10, 190);
                        list_kpis.Size = new System.Drawing.Size(300, 300);
                        list_kpis.HorizontalScrollbar = true;

                        // her må vi velge blant alle indeksene mellom 300 og 400, dvs alle brukersporringer som er KPI
                        s_sql = "select to_char(indeks) kode, navn_" + cStartData.LangSuffix + " from brukersporringer where indeks > 300 and indeks < 400 order by 2";
                        DataSet ds = new DataSet();
                        s_sql = cActiveConn.ActiveConn.GetDataSet(ref ds, "brukersporringer", s_sql);
                        if (s_sql != "OK")
                        {
                            throw new cDBException(s_sql);
                        }
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            // Item values are the indeks as text, which Save writes into each KPI
                            // group and ShowCurrentConfig compares against stored fieldvalue
                            // entries.
                            list_kpis.Items.Add(dr["kode"].ToString(), dr["navn_" + cStartData.LangSuffix].ToString());
                        }

                        this.Controls.Add(list_kpis);

                        lab_kpis = new cJTLabel();
                        lab_kpis.Location = new Point(10, 160);
                        lab_kpis.Width = 150;
                        lab_kpis.Text = cJTApplicationText.GetUserMessage("CHOOSEKPIS");
                        this.Controls.Add(lab_kpis);
                    }
                    if (list_kpis != null)
                    {
                        list_kpis.Visible = true;
                    }
                    if (lab_kpis != null)
                    {
                        lab_kpis.Visible = true;
                    }
                    
                }
                else
                {
                    if (list_kpis != null)
                    {
                        list_kpis.Visible = false;
                    }
                    if (lab_kpis != null)
                    {
                        lab_kpis.Visible = false;
                    }
                }

                // KPICHART needs three editors: a chart type lookup at y 160, a lookup of
                // jtmaltallstyper at y 190 and a free text box at y 220; Save prefers the text box
                // whenever it is non-empty.
                if (com_type.EditValue.ToString() == "KPICHART")
                {
                    if (com_kpichart == null)
                    {
                        s_sql = "select mttype, beskrivelse_" + cStartData.LangSuffix + " from jtmaltallstyper order by 2";
                        com_kpichart = new cJTLookUpEdit(activeconn, s_sql);
                        com_kpichart.Location = new Point(130, 190);
                        com_kpichart.Width = 200;
                        this.Controls.Add(com_kpichart);

                        lab_kpichart = new cJTLabel();
                        lab_kpichart.Location = new Point(10, 190);
                        lab_kpichart.Width = 110;
                        lab_kpichart.Text = cJTApplicationText.GetUserMessage("CHOOSEKPIS");
                        this.Controls.Add(lab_kpichart);
                    }
                    if (txb_kpichart == null)
                    {
                        txb_kpichart = new cJTTextEdit();
                        txb_kpichart.Location = new Point(130, 220);
                        txb_kpichart.Width = 200;
                        this.Controls.Add(txb_kpichart);

                        lab_kpichart2 = new cJTLabel();
                        lab_kpichart2.Location = new Point(10, 220);
                        lab_kpichart2.Width = 110;
                        lab_kpichart2.Text = cJTApplicationText.GetUserMessage("CHOOSEKPIS2");
                        this.Controls.Add(lab_kpichart2);
                    }
                    if (com_kpichart != null)
                    {
                        com_kpichart.Visible = true;
                    }
                    if (lab_kpichart != null)
                    {
                        lab_kpichart.Visible = true;
                    }
                    if (txb_kpichart != null)
                    {
                        txb_kpichart.Visible = true;
                    }
                    if (lab_kpichart2 != null)
                    {
                        lab_kpichart2.Visible = true;
                    }
                    if (com_kpicharttype == null)
                    {
                        s_sql = "select kode, beskrivelse_" + cStartData.LangSuffix + " from kpicharttype order by 2";
                        com_kpicharttype = new cJTLookUpEdit(activeconn, s_sql);
                        com_kpicharttype.Location = new Point(130, 160);
                        com_kpicharttype.Width = 200;
                        this.Controls.Add(com_kpicharttype);

                        lab_kpicharttype = new cJTLabel();
                        lab_kpicharttype.Location = new Point(10, 160);
                        lab_kpicharttype.Width = 110;
                        lab_kpicharttype.Text = cJTApplicationText.GetUserMessage("CHARTTYPE");
                        this.Controls.Add(lab_kpicharttype);
                    }
                    if (com_kpicharttype != null)
                    {
                        com_kpicharttype.Visible = true;
                    }
                    if (lab_kpicharttype != null)
                    {
                        lab_kpicharttype.Visible = true;
                    }
                }
                else
                {
                    if (com_kpichart != null)
                    {
                        com_kpichart.Visible = false;
                    }
                    if (lab_kpichart != null)
                    {
                        lab_kpichart.Visible = false;
                    }
                    if (txb_kpichart != null)
                    {
                        txb_kpichart.Visible = false;
                    }
                    if (lab_kpichart2 != null)
                    {
                        lab_kpichart2.Visible = false;
                    }
                    if (com_kpicharttype != null)
                    {
                        com_kpicharttype.Visible = false;
                    }
                    if (lab_kpicharttype != null)
                    {
                        lab_kpicharttype.Visible = false;
                    }

                }

                // WEB adds one text box whose content Save writes as the URL part of the web
                // group.
                if (com_type.EditValue.ToString() == "WEB")
                {
                    if (web_url == null)
                    {
                        web_url = new cJTTextEdit();
                        web_url.Location = new Point(70, 160);
                        web_url.Width = 200;
                        this.Controls.Add(web_url);

                        lab_web = new cJTLabel();
                        lab_web.Location = new Point(10, 160);
                        lab_web.Width = 55;
                        lab_web.Text = cJTApplicationText.GetUserMessage("WEBURL");
                        this.Controls.Add(lab_web);

                    }
                    if (web_url != null)
                    {
                        web_url.Visible = true;
                    }
                    if (lab_web != null)
                    {
                        lab_web.Visible = true;
                    }
                }
                else
                {
                    if (web_url != null)
                    {
                        web_url.Visible = false;
                    }
                    if (lab_web != null)
                    {
                        lab_web.Visible = false;
                    }
                }

                // CALENDAR adds from and to text boxes whose values Save joins with an underscore
                // and ShowCurrentConfig splits again.
                if (com_type.EditValue.ToString() == "CALENDAR")
                {
                    if (periode_fra == null)
                    {
                        periode_fra = new cJTTextEdit();
                        periode_fra.Location = new Point(70, 160);
                        periode_fra.Width = 200;
                        this.Controls.Add(periode_fra);

                        lab_periodefra = new cJTLabel();
                        lab_periodefra.Location = new Point(10, 160);
                        lab_periodefra.Width = 55;
                        lab_periodefra.Text = cJTApplicationText.GetUserMessage("CalendarFrom");
                        this.Controls.Add(lab_periodefra);

                    }
                    if (periode_fra != null)
                    {
                        periode_fra.Visible = true;
                    }
                    if (lab_periodefra != null)
                    {
                        lab_periodefra.Visible = true;
                    }

                    if (periode_til == null)
                    {
                        periode_til = new cJTTextEdit();
                        periode_til.Location = new Point(70, 190);
                        periode_til.Width = 200;
                        this.Controls.Add(periode_til);

                        lab_periodetil = new cJTLabel();
                        lab_periodetil.Location = new Point(10, 190);
                        lab_periodetil.Width = 55;
                        lab_periodetil.Text = cJTApplicationText.GetUserMessage("CalendarTo");
                        this.Controls.Add(lab_periodetil);

                    }
                    if (periode_til != null)
                    {
                        periode_til.Visible = true;
                    }
                    if (lab_periodetil != null)
                    {
                        lab_periodetil.Visible = true;
                    }

                }
                else
                {
                    if (periode_fra != null)
                    {
                        periode_fra.Visible = false;
                    }
                    if (lab_periodefra != null)
                    {
                        lab_periodefra.Visible = false;
                    }
                    if (periode_til != null)
                    {
                        periode_til.Visible = false;
                    }
                    if (lab_periodetil != null)
                    {
                        lab_periodetil.Visible = false;
                    }
                }                
                
                if (com_type.EditValue.ToString() == "RESOURCES")
                {
                }
                if (com_type.EditValue.ToString() == "ALERTS")
                {
                }
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
        }

        void com_list_EditValueChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region Functions
        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL literal, for example
        /// O'Hara becomes O''Hara; null becomes an empty string.
        /// </summary>
        static string SqlText(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the config string, picks the category and writes the row for s_thisuser and
        /// i_panelindeks. The string's first group is always [type;PLASSERING;TEKST;size...] and
        /// any further groups carry the type's parameters. Database errors arrive as cDBException
        /// and are shown with their JTMessage; any other exception shows its Message.
        /// </summary>
        public void Save()
        {
            // The "%" user is the one ShowCurrentConfig loads read-only, so saving for it is
            // refused with a message before anything is written.
            if (s_thisuser == "%")
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTCHGSTD"));
                return;
            }

            string s_sql = "OK";
            try
            {
                // Stays empty when no type is chosen, a size is missing or the type's required
                // editors are empty, and an empty value forces the NULL category below.
                string s_valc = "";
                if (com_type != null && com_type.EditValue != null)
                {
                    string s_strc = "";
                    // Both sizes must be present. Example: width 300 and height 150 give
                    // w300:h150, and a vertical panel gives w150:h300, which ShowCurrentConfig
                    // swaps back.
                    if (bredde != null && hoyde != null && bredde.EditValue != null && bredde.EditValue.ToString().Length > 0 && hoyde.EditValue != null && hoyde.EditValue.ToString().Length > 0)
                    {
                        if (b_vertical)
                        {
                            s_strc = "w" + hoyde.EditValue.ToString() + ":h" + bredde.EditValue.ToString();
                        }
                        else
                        {
                            s_strc = "w" + bredde.EditValue.ToString() + ":h" + hoyde.EditValue.ToString();
                        }
                    }
                    //valg
                    if (s_strc.Length > 0)
                    {
                        string s_val2 = com_type.EditValue.ToString();

                        // tasks
                        if (s_val2 == "TASKS")
                        {
                            if (com_list != null && com_list.EditValue != null)
                            {
                                // Example with size w200:h200 and a chosen value 850:
                                // [tasks;PLASSERING;TEKST;w200:h200],[shortcut;NULL;NULL;850].
                                s_valc = "[tasks;PLASSERING;TEKST;" + s_strc + "],[shortcut;NULL;NULL;" + com_list.EditValue.ToString() + "]";
                            }
                        }
                        else if (s_val2 == "CALENDAR")
                        {
                            // Both period editors need a value; from 0 and to 7 are written as the
                            // interval 0_7.
                            if (periode_fra != null && periode_fra.EditValue != null && periode_til != null && periode_til.EditValue != null)
                            {
                                s_valc = "[calendar;PLASSERING;TEKST;" + s_strc + "],[t100jobbplan;PERIODE;INTERVAL;" + periode_fra.EditValue.ToString() + "_" + periode_til.EditValue.ToString() + "]";
                            }
                        }
                        // wizards
                        else if (s_val2 == "WIZARDS")
                        {
                            // The head group is written even when nothing is checked, so an empty
                            // selection still saves as MYPAGE.
                            s_valc = "[wizards;PLASSERING;TEKST;" + s_strc + "]";
                            if (list_wiz != null)
                            {
                                if (list_wiz.CheckedIndices.Count > 0)
                                {
                                    for (int i = 0; i < list_wiz.CheckedIndices.Count; i++)
                                    {
                                        // Each checked item's value is an arbeidsprosesser code,
                                        // and its full row is fetched so that the group carries
                                        // every language's description.
                                        string s_kode = list_wiz.Items[list_wiz.CheckedIndices[i]].Value.ToString();
                                        try
                                        {
                                            DataSet ds = new DataSet();
                                            s_sql = activeconn.GetDataSet(ref ds, "arbeidsprosesser", "select kode, kategori, modul, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from arbeidsprosesser where kode = '" + SqlText(s_kode) + "'");
                                            // A failed query or a missing row adds no group for
                                            // that code, and the empty catch below also skips any
                                            // exception, so the other checked codes are still
                                            // saved.
                                            if (s_sql == "OK" && ds.Tables[0].Rows.Count > 0)
                                            {
                                                DataRow dr = ds.Tables[0].Rows[0];
                                                // Example: category X, code A1, only the English
                                                // text Setup filled and no module give
                                                // ,[X;A1;LANG_DEP;{en}'Setup'].
                                                s_valc = s_valc + ",[" + dr["kategori"].ToString()+ ";"+ dr["kode"].ToString() + ";LANG_DEP;";
                                                if (dr["beskrivelse_no"].ToString().Length > 0)
                                                {
                                                    s_valc += "{no}'" + dr["beskrivelse_no"].ToString() + "'";
                                                }
                                                if (dr["beskrivelse_en"].ToString().Length > 0)
                                                {
                                                    s_valc += "{en}'" + dr["beskrivelse_en"].ToString() + "'";
                                                }
                                                if (dr["beskrivelse_se"].ToString().Length > 0)
                                                {
                                                    s_valc += "{se}'" + dr["beskrivelse_se"].ToString() + "'";
                                                }
                                                if (dr["beskrivelse_de"].ToString().Length > 0)
                                                {
                                                    s_valc += "{de}'" + dr["beskrivelse_de"].ToString() + "'";
                                                }
                                                if (dr["beskrivelse_es"].ToString().Length > 0)
                                                {
                                                    s_valc += "{es}'" + dr["beskrivelse_es"].ToString() + "'";
                                                }
                                                if (dr["beskrivelse_fr"].ToString().Length > 0)
                                                {
                                                    s_valc += "{fr}'" + dr["beskrivelse_fr"].ToString() + "'";
                                                }
                                                // A module, when present, is appended after three
                                                // semicolons before the closing bracket.
                                                if (dr["modul"].ToString().Length > 0)
                                                {
                                                    s_valc += ";;;" + dr["modul"].ToString() + "]";
                                                }
                                                else
                                                {
                                                    s_valc += "]";
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                        // KPI
                        else if (s_val2 == "KPI")
                        {
                            // Example with codes 301 and 305 checked:
                            // [kpi;PLASSERING;TEKST;w200:h200],[KPI;KPIID;KPI;301],[KPI;KPIID;KPI;305].
                            s_valc = "[kpi;PLASSERING;TEKST;" + s_strc + "]";
                            if (list_kpis != null)
                            {
                                if (list_kpis.CheckedIndices.Count > 0)
                                {
                                    for (int i = 0; i < list_kpis.CheckedIndices.Count; i++)
                                    {
                                        string s_kode = list_kpis.Items[list_kpis.CheckedIndices[i]].Value.ToString();
                                        s_valc = s_valc + ",[KPI;KPIID;KPI;" + s_kode + "]";
                                    }
                                }
                            }
                        }
                        else if (s_val2 == "KPICHART")
                        {
                            // A non-empty text box wins over the lookup, and either one needs a
                            // chart type; with neither, s_valc stays empty.
                            if (txb_kpichart != null && txb_kpichart.EditValue != null && txb_kpichart.EditValue.ToString().Length > 0 &&
                                com_kpicharttype != null && com_kpicharttype.EditValue != null)
                            {
                                // On load, ShowCurrentConfig puts this last value back into the
                                // text box only if it contains "%", otherwise into the lookup.
                                s_valc = "[kpichart;PLASSERING;TEKST;" + s_strc + ";" + com_kpicharttype.EditValue.ToString() + ";" + txb_kpichart.EditValue.ToString() + "]";
                            }
                            else
                            {
                                if (com_kpichart != null && com_kpichart.EditValue != null &&
                                    com_kpicharttype != null && com_kpicharttype.EditValue != null)
                                {
                                    s_valc = "[kpichart;PLASSERING;TEKST;" + s_strc + ";" + com_kpicharttype.EditValue.ToString() + ";" + com_kpichart.EditValue.ToString() + "]";
                                }
                            }
                        }
                        // WEB
                        else if (s_val2 == "WEB")
                        {
                            if (web_url != null && web_url.EditValue != null)
                            {
                                // The URL goes in the fifth slot followed by the literal URL;
                                // ShowCurrentConfig reads it back from validatetype.
                                s_valc = "[web;PLASSERING;TEKST;" + s_strc + ";" + web_url.EditValue.ToString() + ";URL]";
                            }
                        }
                        else if (s_val2 == "RESOURCES")
                        {
                            // RESOURCES, SHORTCUTS and ALERTS need only the head group; RESOURCES
                            // adds two fixed values after the size.
                            s_valc = "[resources;PLASSERING;TEKST;" + s_strc + ";ShowResources;My]";
                        }
                        else if (s_val2 == "SHORTCUTS")
                        {
                            s_valc = "[shortcuts;PLASSERING;TEKST;" + s_strc + "]";
                        }
                        else if (s_val2 == "ALERTS")
                        {
                            s_valc = "[alerts;PLASSERING;TEKST;" + s_strc + "]";
                        }
                        
                        // The vertikal group is appended to whatever the type produced, even when
                        // that is empty, so a vertical panel whose type lacked input still saves
                        // as MYPAGE if the box is checked.
                        if (b_vertical)
                        {
                            s_valc = s_valc + ",[vertikal;VERTIKAL;VERTIKAL;VERTIKAL]";
                        }
                    }
                }

                string s_cat = "MYPAGE";
                // A row is written even when the panel is off; it then gets category NULL, which
                // ShowCurrentConfig reads back as an unchecked panel.
                if (!chb_show.Checked || s_valc.Length == 0)
                {
                    s_cat = "NULL";
                }

                DataSet dsq = new DataSet();
                // User id and panel index together locate the row; both the select and the update
                // use this same condition.
                string s_where = "brukerid = '" + SqlText(s_thisuser) + "' and indeks = " + i_panelindeks.ToString();
                s_sql = activeconn.GetDataSet(ref dsq, "brukersporringer", "select sql_tekst from brukersporringer where " + s_where);
                if (s_sql != "OK")
                {
                    throw new cDBException(s_sql);
                }
                string s_nav = "";
                if (navn.EditValue != null)
                {
                    s_nav = navn.EditValue.ToString();
                }
                // Exactly one match is updated in place; zero matches, and also more than one,
                // take the insert path.
                if (dsq.Tables[0].Rows.Count == 1)
                {
                    int i = 0;
                    string s_sql2 = "update brukersporringer set navn_" + cStartData.LangSuffix + " = '" + SqlText(s_nav) + "', kategori = '" + s_cat + "', sql_tekst = '" + SqlText(s_valc) + "' where " + s_where;
                    activeconn.NewNonQueryCommand(s_sql2);
                    s_sql = activeconn.ExecuteNonQuerySQL(ref i);
                    if (s_sql != "OK")
                    {
                        throw new cDBException(s_sql);
                    }
                }
                else
                {
                    int i = 0;
                    // The new row gets this panel's index, the user, the category, the name in the
                    // current language and the escaped config.
                    string s_sql2 = "insert into brukersporringer (indeks, brukerid, kategori, navn_" + cStartData.LangSuffix + ", sql_tekst) values(" + i_panelindeks.ToString() + ", '" + SqlText(s_thisuser) + "', '" + s_cat + "', '" + SqlText(s_nav) + "', '" + SqlText(s_valc) + "')";
                    activeconn.NewNonQueryCommand(s_sql2);
                    s_sql = activeconn.ExecuteNonQuerySQL(ref i);
                    if (s_sql != "OK")
                    {
                        throw new cDBException(s_sql);
                    }
                    // After a successful insert, a row at the same index for the user id with _OLD
                    // appended is removed, for example ABC_OLD for user ABC; a failure is raised
                    // like the other errors.
                    s_sql2 = "delete from brukersporringer where indeks = " + i_panelindeks.ToString() + " and brukerid = '" + SqlText(s_thisuser) + "_OLD'";
                    s_sql = HelpClasses.RunDeleteCommand(s_sql2);
                    if (s_sql != "OK")
                    {
                        throw new cDBException(s_sql);
                    }
                }
            }
            catch (cDBException dx)
            {
                cUserMessage.ShowMessage(dx.JTMessage);
            }
            catch (Exception gx)
            {
                cUserMessage.ShowMessage(gx.Message);
            }
        }
        #endregion

        #region GetValues
        /// <summary>
        /// Parses a size string of the form wWIDTH:hHEIGHT into str and always returns true. For
        /// w300:h150, the colon is at 4 and w at 0, so width is 300; the rest h150 has no colon, so
        /// height is everything after h, 150. Without a colon the whole text after w is the width
        /// and the height is 0. Non-numeric parts make Convert.ToInt32 throw, which
        /// ShowCurrentConfig's catch absorbs.
        /// </summary>
        bool GetLocation(string s_text, ref System.Drawing.Size str)
        {
            int i_ind = s_text.IndexOf(":");
            int i_start = s_text.IndexOf("w");
            // A negative length means no colon follows, so the substring runs to the end instead.
            int ilen = i_ind - i_start - 1;
            string stemp = null;
            if (ilen > 0)
            {
                stemp = s_text.Substring(i_start + 1, ilen);
            }
            else
            {
                stemp = s_text.Substring(i_start + 1);
            }

            // Only a colon after the first character leads on to the height part; text after a
            // second colon is ignored.
            if (i_ind > 0)
            { 
                s_text = s_text.Substring(i_ind + 1);
                i_ind = s_text.IndexOf(":");
                i_start = s_text.IndexOf("h");
                ilen = i_ind - i_start - 1;
                string stemp2 = null;
                if (ilen > 0)
                {
                    stemp2 = s_text.Substring(i_start + 1, ilen);
                }
                else
                {
                    stemp2 = s_text.Substring(i_start + 1);
                }
                str.Height = Convert.ToInt32(stemp2);

            }
            else
            {
                str.Height = 0;
            }
            str.Width = Convert.ToInt32(stemp);

            return true;
        }

        /// <summary>
        /// Records s_user for Save, loads the stored row for this panel and fills the editors from
        /// it. For the "%" user every editor it touches, except the name, is made read-only.
        /// Setting com_type.EditValue is what can create the type's editors through
        /// com_type_EditValueChanged, and the null checks after it leave a type's settings unfilled
        /// if those editors do not exist. Any exception, including size parsing, ends loading
        /// silently with whatever was filled so far.
        /// </summary>
        public void ShowCurrentConfig(string s_user)
        {
            s_thisuser = s_user;

            bool b_readonly = false;
            if (s_thisuser == "%")
            {
                b_readonly = true;
            }
            try
            {
                cUserQuery user_qry = new cUserQuery(activeconn, i_panelindeks.ToString(), s_user, true);
                // The name is filled before the category check, so it is shown even for a panel
                // stored as NULL.
                navn.EditValue = user_qry.ObjectName;
                // A missing list or category NULL leaves the panel unchecked, and the read-only
                // flags are then not applied.
                if (user_qry.QryList != null && user_qry.ObjectCategory != "NULL")
                {
                    if (chb_show != null)
                    {
                        chb_show.Checked = true;
                        chb_show.Properties.ReadOnly = b_readonly;
                    }
                    if (com_type != null)
                    {
                        com_type.Properties.ReadOnly = b_readonly;
                    }
                    if (bredde != null && hoyde != null)
                    {
                        bredde.Properties.ReadOnly = b_readonly;
                        hoyde.Properties.ReadOnly = b_readonly;
                    }

                    ArrayList _list = user_qry.QryList;
                    if (_list.Count > 0)
                    {
                        // The first entry carries the type in tablename and the size string in
                        // fieldvalue; any further entries hold the type's parameters.
                        cObject.PanQuery _row1 = ((cObject.PanQuery)_list[0]);
                        Size _size = new Size();

                        GetLocation(_row1.fieldvalue, ref _size);

                        // A vertical panel stores height first, so GetLocation's Width goes to the
                        // height editor; example: w150:h300 gives width editor 300 and height
                        // editor 150.
                        if (bredde != null && hoyde != null)
                        {
                            if (b_vertical)
                            {
                                bredde.EditValue = _size.Height;
                                hoyde.EditValue = _size.Width;
                            }
                            else
                            {
                                bredde.EditValue = _size.Width;
                                hoyde.EditValue = _size.Height;
                            }
                        }

                        if (_row1.tablename.ToUpper() == "TASKS")
                        {
                            com_type.EditValue = "TASKS";
                            if (_list.Count > 1 && com_list != null)
                            {
                                // The second entry's value selects the stored item in the task
                                // lookup.
                                com_list.EditValue = ((cObject.PanQuery)_list[1]).fieldvalue;
                            }
                        }
                        else if (_row1.tablename.ToUpper() == "CALENDAR")
                        {
                            com_type.EditValue = "CALENDAR";
                            if (_list.Count > 1 && periode_fra != null && periode_til != null)
                            {
                                string s_temp = ((cObject.PanQuery)_list[1]).fieldvalue;
                                // Splits at the first underscore: 0_7 gives from 0 and to 7; a
                                // value without an underscore goes wholly into to, while from
                                // stays 0.
                                int i_pos = s_temp.IndexOf("_");
                                string s_til = "0";
                                string s_fra = "0";
                                if (i_pos > -1)
                                {
                                    s_fra = s_temp.Substring(0, i_pos);
                                    s_til = s_temp.Substring(i_pos + 1);
                                }
                                else
                                {
                                    s_til = s_temp;
                                }
                                periode_fra.EditValue = s_fra;
                                periode_til.EditValue = s_til;
                                periode_fra.Properties.ReadOnly = b_readonly;
                                periode_til.Properties.ReadOnly = b_readonly;
                            }
                        }
                        else if (_row1.tablename.ToUpper() == "WIZARDS")
                        {
                            com_type.EditValue = "WIZARDS";
                            if (_list.Count > 1 && list_wiz != null)
                            {
                                // Entries after the first are matched by fieldname here but by
                                // fieldvalue for KPI, so both must stay in step with how Save lays
                                // out each group.
                                for (int j = 1; j < _list.Count; j++)
                                {
                                    try
                                    {
                                        for (int i = 0; i < list_wiz.Items.Count; i++)
                                        {
                                            if (list_wiz.Items[i].Value.ToString() == ((cObject.PanQuery)_list[j]).fieldname)
                                            {
                                                list_wiz.Items[i].CheckState = CheckState.Checked;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else if (_row1.tablename.ToUpper() == "KPI")
                        {
                            com_type.EditValue = "KPI";
                            if (_list.Count > 1 && list_kpis != null)
                            {
                                for (int j = 1; j < _list.Count; j++)
                                {
                                    try
                                    {
                                        for (int i = 0; i < list_kpis.Items.Count; i++)
                                        {
                                            if (list_kpis.Items[i].Value.ToString() == ((cObject.PanQuery)_list[j]).fieldvalue)
                                            {
                                                list_kpis.Items[i].CheckState = CheckState.Checked;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else if (_row1.tablename.ToUpper() == "KPICHART")
                        {
                            com_type.EditValue = "KPICHART";
                            // Always true here since the list was non-empty; the chart settings
                            // are read from the first entry's validatesql and validatetype.
                            if (_list.Count > 0)
                            {
                                string s_sql = ((cObject.PanQuery)_list[0]).validatesql;
                                // A "%" in the stored value marks free text, which goes to the
                                // text box; any other value is taken as a jtmaltallstyper choice
                                // for the lookup.
                                if (s_sql.IndexOf("%") > -1)
                                {
                                    if (txb_kpichart != null)
                                    {
                                        txb_kpichart.EditValue = ((cObject.PanQuery)_list[0]).validatesql;
                                        txb_kpichart.Properties.ReadOnly = b_readonly;
                                        if (com_kpicharttype != null)
                                        {
                                            com_kpicharttype.EditValue = ((cObject.PanQuery)_list[0]).validatetype;
                                            com_kpicharttype.Properties.ReadOnly = b_readonly;
                                        }
                                    }
                                }
                                else
                                {
                                    if (com_kpichart != null)
                                    {
                                        com_kpichart.EditValue = ((cObject.PanQuery)_list[0]).validatesql;
                                        com_kpichart.Properties.ReadOnly = b_readonly;
                                        if (com_kpicharttype != null)
                                        {
                                            com_kpicharttype.EditValue = ((cObject.PanQuery)_list[0]).validatetype;
                                            com_kpicharttype.Properties.ReadOnly = b_readonly;
                                        }
                                    }
                                }
                            }
                        }
                        else if (_row1.tablename.ToUpper() == "WEB")
                        {
                            com_type.EditValue = "WEB";
                            if (_list.Count > 0)
                            {
                                if (web_url != null)
                                {
                                    web_url.EditValue = ((cObject.PanQuery)_list[0]).validatetype;
                                    web_url.Properties.ReadOnly = b_readonly;
                                }
                            }
                        }
                        else if (_row1.tablename.ToUpper() == "NULL")
                        {
                            if (chb_show != null)
                            {
                                chb_show.Checked = false;
                            }
                        }
                        else
                        {
                            // Types with no extra settings, such as SHORTCUTS, RESOURCES and
                            // ALERTS, just select their code in the type lookup.
                            com_type.EditValue = _row1.tablename.ToUpper();
                        }
                    }
                    else 
                    {
                        if (chb_show != null)
                        {
                            chb_show.Checked = false;
                        }
                    }
                
                }
                else
                {
                    if (chb_show != null)
                    {
                        chb_show.Checked = false;
                    }
                }
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
