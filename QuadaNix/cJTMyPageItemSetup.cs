/*
 * Builds a settings panel for one item on a user's start page. The user picks the item's kind and
 * size, and the choice is stored as one brukersporringer row keyed by user id and panel index. The
 * constructor lays out the fixed controls. Picking a kind in com_type makes
 * com_type_EditValueChanged create that kind's extra inputs on first use; after that it only
 * switches which group is visible. ShowCurrentConfig must run before Save, because it records the
 * user that Save needs for the row key and loads the stored settings into the controls. Save
 * writes the controls as a chain of bracketed, semicolon-separated segments, and GetLocation
 * parses the size text back out of the first stored entry.
 */
using System;
using System.Data;
using System.Drawing;

using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

using FDVDBLobs;
using FDVUserMessage;
using FDVLib;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix {
    /// <summary>
    /// One instance edits one panel slot. All controls are placed at fixed pixel positions, and the
    /// kind-specific groups share rows 160 and 190, so at most one group may be visible at a time.
    /// </summary>
    public class cJTMyPageItemSetup : cJTPanelControl {
        /// <summary>
        /// Save stores category MYPAGE only when this box is checked and some item text was built;
        /// otherwise it stores NULL.
        /// </summary>
        private cJTCheckEdit chb_show;
        /// <summary>
        /// navn is written to the navn_&lt;LangSuffix&gt; column. bredde gives the w part and hoyde
        /// the h part of the size text. periode_fra and periode_til hold the two halves of a
        /// calendar period. Only navn, bredde and hoyde exist from the start; the others are
        /// created on demand.
        /// </summary>
        private cJTTextEdit navn, bredde, hoyde, txb_kpichart, web_url, periode_fra, periode_til;
        /// <summary>
        /// com_type selects the item kind and is always present. Every other lookup here stays null
        /// until its kind is first chosen, so each use is guarded by a null check.
        /// </summary>
        private cJTLookUpEdit com_type, com_list, com_kpichart, com_kpicharttype, com_searchmodule, comboBoxInvoiceListType;
        /// <summary>
        /// Checked lists whose item Value is the code Save writes out. Each is filled once, when
        /// its kind is first chosen.
        /// </summary>
        private CheckedListBoxControl list_wiz, list_kpis;

        /// <summary>
        /// Each label is created together with its input and is shown or hidden together with it.
        /// </summary>
        private cJTLabel lab_list, lab_wiz, lab_kpis, lab_kpichart, labelInvoiceListType,
            lab_searchmodule, lab_kpichart2, lab_kpicharttype, lab_web, lab_periodefra, lab_periodetil;

        /// <summary>
        /// Connection used by the lookup controls and by every read and write in Save and
        /// ShowCurrentConfig.
        /// </summary>
        DatabaseHandler activeconn;

        /// <summary>
        /// Value of the indeks column that identifies this panel's row, together with the user id.
        /// </summary>
        int i_panelindeks;
        /// <summary>
        /// When true, Save swaps the two size inputs in the stored text and ShowCurrentConfig swaps
        /// them back.
        /// </summary>
        bool b_vertical;
        /// <summary>
        /// Set only by ShowCurrentConfig. Save refuses to run while it is "%" or empty.
        /// </summary>
        string s_thisuser;

        /// <summary>
        /// The panel index is the sum of the base and the slot number. For example, base 100 and
        /// slot 1 give row index 101.
        /// </summary>
        public cJTMyPageItemSetup(DatabaseHandler conn, int i_basind, int i_indeks, bool b_vert) {
            i_panelindeks = i_basind + i_indeks;
            activeconn = conn;
            // Only slot 1 of a vertical layout is treated as vertical. Every other slot keeps the
            // normal width and height order, even when b_vert is true.
            if (b_vert && i_indeks == 1) {
                b_vertical = true;
            } else {
                b_vertical = false;
            }

            chb_show = new cJTCheckEdit();
            chb_show.Text = "";
            chb_show.Location = new Point(70, 10);
            Controls.Add(chb_show);

            cJTLabel lab = new cJTLabel();
            lab.Location = new Point(10, 10);
            lab.Width = 55;
            lab.Text = cJTApplicationText.GetUserMessage("MView");
            Controls.Add(lab);
            // The same lab variable is reused for each label below. Each new label is already
            // owned by Controls, so reassigning the variable does not remove it.
            lab = null;

            navn = new cJTTextEdit();
            navn.Location = new Point(70, 40);
            navn.Width = 180;
            Controls.Add(navn);

            lab = new cJTLabel();
            lab.Location = new Point(10, 40);
            lab.Width = 55;
            lab.Text = cJTApplicationText.GetUserMessage("JOBNAME");
            Controls.Add(lab);

            bredde = new cJTTextEdit();
            bredde.Location = new Point(70, 70);
            bredde.Width = 50;
            // Both size boxes start at 200. With no stored config, Save produces "w200:h200".
            bredde.EditValue = 200;
            Controls.Add(bredde);

            lab = new cJTLabel();
            lab.Location = new Point(10, 70);
            lab.Width = 55;
            lab.Text = cJTApplicationText.GetUserMessage("BREDDE");
            Controls.Add(lab);

            hoyde = new cJTTextEdit();
            hoyde.Location = new Point(190, 70);
            hoyde.Width = 50;
            hoyde.EditValue = 200;
            Controls.Add(hoyde);

            lab = new cJTLabel();
            lab.Location = new Point(130, 70);
            lab.Width = 55;
            lab.Text = cJTApplicationText.GetUserMessage("MHoyde");
            Controls.Add(lab);

            // The second argument here is the text GetUserMessage returns for MYPAGETYPES, where
            // the other lookups receive a select statement or a resource name.
            com_type = new cJTLookUpEdit(activeconn, cJTApplicationText.GetUserMessage("MYPAGETYPES"));
            // This subscription drives the whole dynamic part of the panel. Without it, no
            // kind-specific input would ever be created.
            com_type.EditValueChanged += new EventHandler(com_type_EditValueChanged);
            com_type.Location = new Point(70, 100);
            com_type.Width = 200;
            Controls.Add(com_type);

            lab = new cJTLabel();
            lab.Location = new Point(10, 100);
            lab.Width = 55;
            lab.Text = cJTApplicationText.GetUserMessage("TYPE");
            Controls.Add(lab);
        }

        /// <summary>
        /// Runs each time the chosen kind changes, whether the user changes it or ShowCurrentConfig
        /// assigns it. Each kind block first creates its controls if they are still null, then
        /// shows them; every non-matching block hides its own controls. Because all blocks run in
        /// turn, exactly the chosen kind's group ends up visible. A null EditValue throws on
        /// ToString inside the try and is absorbed by the catch, which leaves visibility as it was.
        /// </summary>
        private void com_type_EditValueChanged(object sender, EventArgs e) {
            string s_status = "OK";

            try {
                if (com_type.EditValue.ToString() == "TASKS") {
                    if (com_list == null) {
                        // Lists the shortcut targets. Only rows with indeks strictly between 800
                        // and 1000, or above 2000000, are offered, sorted by their localized name.
                        string cmdtxt = "select " + isyDBC.isyNumberToString("indeks") + ", navn_" + cStartData.LangSuffix + " from brukersporringer"
                            + " where (indeks > 800 and indeks < 1000) or indeks > 2000000 order by 2";

                        com_list = new cJTLookUpEdit(activeconn, cmdtxt);
                        com_list.Location = new Point(70, 160);
                        com_list.Width = 200;
                        com_list.EditValueChanged += new EventHandler(com_list_EditValueChanged);
                        Controls.Add(com_list);

                        lab_list = new cJTLabel();
                        lab_list.Location = new Point(10, 160);
                        lab_list.Width = 55;
                        lab_list.Text = cJTApplicationText.GetUserMessage("MList");
                        Controls.Add(lab_list);
                    }
                    // These checks always pass after the creation block above. They keep the show
                    // step separate from the one-time creation.
                    if (com_list != null)
                        com_list.Visible = true;
                    if (lab_list != null)
                        lab_list.Visible = true;
                } else {
                    if (com_list != null)
                        com_list.Visible = false;
                    if (lab_list != null)
                        lab_list.Visible = false;
                }

                if (com_type.EditValue.ToString() == "WIZARDS") {
                    if (list_wiz == null) {
                        list_wiz = new CheckedListBoxControl();
                        list_wiz.Location = new Point(10, 190);
                        list_wiz.Size = new Size(300, 200);
                        // Wizards come from arbeidsprosesser. The item Value is kode and the shown
                        // text is the configuration text in the current language suffix.
                        string wizcmdtxt = "select kode, konfigtekst_" + cStartData.LangSuffix + " from arbeidsprosesser order by 2";
                        DataSet wiz = new DataSet();
                        // A status other than "OK" becomes a DatabaseException. The outer catch
                        // swallows it, and list_wiz stays null and unadded, so the next selection
                        // of WIZARDS tries again.
                        s_status = ActiveDatabase.DatabaseHandler.GetDataSet(wiz, "arbeidsprosesser", wizcmdtxt);
                        if (s_status != "OK")
                            throw new DatabaseException(s_status);

                        foreach (DataRow dr in wiz.Tables[0].Rows) {
                            list_wiz.Items.Add(dr["kode"].ToString(), dr["konfigtekst_" + cStartData.LangSuffix].ToString());
                        }
                        Controls.Add(list_wiz);

                        lab_wiz = new cJTLabel();
                        lab_wiz.Location = new Point(10, 160);
                        lab_wiz.Width = 55;
                        lab_wiz.Text = cJTApplicationText.GetUserMessage("CHOOSEWIZ");
                        Controls.Add(lab_wiz);
                    }
                    if (list_wiz != null)
                        list_wiz.Visible = true;
                    if (lab_wiz != null)
                        lab_wiz.Visible = true;
                } else {
                    if (list_wiz != null)
                        list_wiz.Visible = false;
                    if (lab_wiz != null)
                        lab_wiz.Visible = false;
                }

                if (com_type.EditValue.ToString() == "KPI") {
                    if (list_kpis == null) {
                        list_kpis = new CheckedListBoxControl();
                        list_kpis.Location = new Point(10, 190);
                        list_kpis.Size = new Size(300, 300);
                        list_kpis.HorizontalScrollbar = true;
                        // KPIs are brukersporringer rows with indeks strictly between 300 and 400.
                        // The index is converted to text and aliased kode, so the item Value is
                        // that text.
                        string wizcmdtxt = "select " + isyDBC.isyNumberToString("indeks")
                            + " kode, navn_" + cStartData.LangSuffix + " from brukersporringer"
                            + " where indeks > 300 and indeks < 400 order by 2";
                        DataSet wiz = new DataSet();
                        s_status = ActiveDatabase.DatabaseHandler.GetDataSet(wiz, "brukersporringer", wizcmdtxt);
                        if (s_status != "OK")
                            throw new DatabaseException(s_status);

                        foreach (DataRow dr in wiz.Tables[0].Rows) {
                            // If the query succeeds but returns no rows, the list is still added,
                            // empty, and Save then writes only the bare kpi segment.
                            list_kpis.Items.Add(dr["kode"].ToString(), dr["navn_" + cStartData.LangSuffix].ToString());
                        }
                        Controls.Add(list_kpis);

                        lab_kpis = new cJTLabel();
                        lab_kpis.Location = new Point(10, 160);
                        lab_kpis.Width = 150;
                        lab_kpis.Text = cJTApplicationText.GetUserMessage("CHOOSEKPIS");
                        Controls.Add(lab_kpis);
                    }
                    if (list_kpis != null)
                        list_kpis.Visible = true;
                    if (lab_kpis != null)
                        lab_kpis.Visible = true;
                } else {
                    if (list_kpis != null)
                        list_kpis.Visible = false;
                    if (lab_kpis != null)
                        lab_kpis.Visible = false;
                }

                if (com_type.EditValue.ToString() == "MYINVOICELIST") {
                    if (comboBoxInvoiceListType == null) {
                        // Unlike the other lookups, this one gets a resource name instead of a
                        // select statement.
                        string t_sqlcmd = "RESOURCE_HOMEINVOICELISTTYPE";

                        comboBoxInvoiceListType = new cJTLookUpEdit(activeconn, t_sqlcmd);
                        comboBoxInvoiceListType.Location = new Point(130, 190);
                        comboBoxInvoiceListType.Width = 200;
                        Controls.Add(comboBoxInvoiceListType);

                        labelInvoiceListType = new cJTLabel();
                        labelInvoiceListType.Location = new Point(10, 190);
                        labelInvoiceListType.Width = 110;
                        labelInvoiceListType.Text = cJTApplicationText.GetUserMessage("CHOOSEINVOICELISTTYPE");
                        Controls.Add(labelInvoiceListType);
                    }
                    if (comboBoxInvoiceListType != null) {
                        comboBoxInvoiceListType.Visible = true;
                    }
                    if (labelInvoiceListType != null) {
                        labelInvoiceListType.Visible = true;
                    }
                } else {
                    if (comboBoxInvoiceListType != null) {
                        comboBoxInvoiceListType.Visible = false;
                    }
                    if (labelInvoiceListType != null) {
                        labelInvoiceListType.Visible = false;
                    }
                }

                if (com_type.EditValue.ToString() == "KPICHART") {
                    // KPICHART shows two lookups: the chart source at row 190 and the chart type
                    // at row 160. Each is created independently on first use.
                    if (com_kpichart == null) {
                        string cmdtxt = "select mttype, beskrivelse_" + cStartData.LangSuffix + " from jtmaltallstyper order by 2";

                        com_kpichart = new cJTLookUpEdit(activeconn, cmdtxt);
                        com_kpichart.Location = new Point(130, 190);
                        com_kpichart.Width = 200;
                        Controls.Add(com_kpichart);

                        lab_kpichart = new cJTLabel();
                        lab_kpichart.Location = new Point(10, 190);
                        lab_kpichart.Width = 110;
                        lab_kpichart.Text = cJTApplicationText.GetUserMessage("CHOOSEKPIS");
                        Controls.Add(lab_kpichart);
                    }
                    if (com_kpichart != null)
                        com_kpichart.Visible = true;
                    if (lab_kpichart != null)
                        lab_kpichart.Visible = true;
                    if (txb_kpichart != null)
                        txb_kpichart.Visible = true;
                    if (lab_kpichart2 != null)
                        lab_kpichart2.Visible = true;

                    // The chart-type lookup is required by Save in both KPICHART variants. Without
                    // a chosen type, no kpichart text is written.
                    if (com_kpicharttype == null) {
                        string cmdtxt = "select kode, beskrivelse_" + cStartData.LangSuffix + " from kpicharttype order by 2";

                        com_kpicharttype = new cJTLookUpEdit(activeconn, cmdtxt);
                        com_kpicharttype.Location = new Point(130, 160);
                        com_kpicharttype.Width = 200;
                        Controls.Add(com_kpicharttype);

                        lab_kpicharttype = new cJTLabel();
                        lab_kpicharttype.Location = new Point(10, 160);
                        lab_kpicharttype.Width = 110;
                        lab_kpicharttype.Text = cJTApplicationText.GetUserMessage("CHARTTYPE");
                        Controls.Add(lab_kpicharttype);
                    }
                    if (com_kpicharttype != null)
                        com_kpicharttype.Visible = true;
                    if (lab_kpicharttype != null)
                        lab_kpicharttype.Visible = true;
                } else {
                    if (com_kpichart != null)
                        com_kpichart.Visible = false;
                    if (lab_kpichart != null)
                        lab_kpichart.Visible = false;
                    if (txb_kpichart != null)
                        txb_kpichart.Visible = false;
                    if (lab_kpichart2 != null)
                        lab_kpichart2.Visible = false;
                    if (com_kpicharttype != null)
                        com_kpicharttype.Visible = false;
                    if (lab_kpicharttype != null)
                        lab_kpicharttype.Visible = false;
                }

                if (com_type.EditValue.ToString() == "WEB") {
                    // The URL box is plain text with no check; Save stores whatever it holds.
                    if (web_url == null) {
                        web_url = new cJTTextEdit();
                        web_url.Location = new Point(70, 160);
                        web_url.Width = 200;
                        Controls.Add(web_url);

                        lab_web = new cJTLabel();
                        lab_web.Location = new Point(10, 160);
                        lab_web.Width = 55;
                        lab_web.Text = cJTApplicationText.GetUserMessage("WEBURL");
                        Controls.Add(lab_web);
                    }
                    if (web_url != null) {
                        web_url.Visible = true;
                    }
                    if (lab_web != null) {
                        lab_web.Visible = true;
                    }
                } else {
                    if (web_url != null) {
                        web_url.Visible = false;
                    }
                    if (lab_web != null) {
                        lab_web.Visible = false;
                    }
                }

                if (com_type.EditValue.ToString() == "CALENDAR") {
                    // The from and to boxes are created and shown as a pair. Save writes a
                    // calendar item only when both have a value.
                    if (periode_fra == null) {
                        periode_fra = new cJTTextEdit();
                        periode_fra.Location = new Point(70, 160);
                        periode_fra.Width = 200;
                        Controls.Add(periode_fra);

                        lab_periodefra = new cJTLabel();
                        lab_periodefra.Location = new Point(10, 160);
                        lab_periodefra.Width = 55;
                        lab_periodefra.Text = cJTApplicationText.GetUserMessage("CalendarFrom");
                        Controls.Add(lab_periodefra);
                    }
                    if (periode_fra != null) {
                        periode_fra.Visible = true;
                    }
                    if (lab_periodefra != null) {
                        lab_periodefra.Visible = true;
                    }

                    if (periode_til == null) {
                        periode_til = new cJTTextEdit();
                        periode_til.Location = new Point(70, 190);
                        periode_til.Width = 200;
                        Controls.Add(periode_til);

                        lab_periodetil = new cJTLabel();
                        lab_periodetil.Location = new Point(10, 190);
                        lab_periodetil.Width = 55;
                        lab_periodetil.Text = cJTApplicationText.GetUserMessage("CalendarTo");
                        Controls.Add(lab_periodetil);
                    }
                    if (periode_til != null) {
                        periode_til.Visible = true;
                    }
                    if (lab_periodetil != null) {
                        lab_periodetil.Visible = true;
                    }
                } else {
                    if (periode_fra != null) {
                        periode_fra.Visible = false;
                    }
                    if (lab_periodefra != null) {
                        lab_periodefra.Visible = false;
                    }
                    if (periode_til != null) {
                        periode_til.Visible = false;
                    }
                    if (lab_periodetil != null) {
                        lab_periodetil.Visible = false;
                    }
                }

                if (com_type.EditValue.ToString() == "SEARCH") {
                    if (com_searchmodule == null) {
                        // Search modules are brukersporringer rows with indeks strictly between
                        // 200 and 300. Here indeks is selected without the number-to-string
                        // conversion the other lookups use.
                        string cmdtxt = "select indeks, navn_" + cStartData.LangSuffix + " from brukersporringer where indeks > 200 and indeks < 300 order by 2";

                        com_searchmodule = new cJTLookUpEdit(activeconn, cmdtxt);
                        com_searchmodule.Location = new Point(130, 190);
                        com_searchmodule.Width = 200;
                        Controls.Add(com_searchmodule);

                        lab_searchmodule = new cJTLabel();
                        lab_searchmodule.Location = new Point(10, 190);
                        lab_searchmodule.Width = 110;
                        lab_searchmodule.Text = cJTApplicationText.GetUserMessage("CHOOSESEARCHMOD");
                        Controls.Add(lab_searchmodule);
                    }
                    if (com_searchmodule != null)
                        com_searchmodule.Visible = true;
                    if (lab_searchmodule != null)
                        lab_searchmodule.Visible = true;
                } else {
                    if (com_searchmodule != null)
                        com_searchmodule.Visible = false;
                    if (lab_searchmodule != null)
                        lab_searchmodule.Visible = false;
                }

            } catch (DatabaseException) {
            } catch (Exception) {
            }
        }

        private void com_list_EditValueChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// Returns "Cancel" only from the two user checks. Database and other errors are shown in a
        /// message, after which the method still returns "OK".
        /// </summary>
        public string Save() {
            // "%" marks the shared standard configuration, which ShowCurrentConfig also opens
            // read-only.
            if (s_thisuser == "%") {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTCHGSTD"));
                return "Cancel";
            }
            // A null user means ShowCurrentConfig has not run yet.
            if (string.IsNullOrEmpty(s_thisuser)) {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MUSTENTERUSER"));
                return "Cancel";
            }

            string s_status = "OK";
            try {
                string s_datastring = "";
                // Without a chosen kind, s_datastring stays empty, and the row is still written
                // below with category NULL.
                if (com_type != null && com_type.EditValue != null) {
                    string s_dim = "";
                    // Both size boxes need non-empty text; if either is empty, s_dim stays empty
                    // and no item text is built.
                    if (bredde != null && hoyde != null && bredde.EditValue != null && bredde.EditValue.ToString().Length > 0
                        && hoyde.EditValue != null && hoyde.EditValue.ToString().Length > 0) {
                        // In vertical mode the boxes swap roles. For example, bredde 300 and hoyde
                        // 100 give "w100:h300", and ShowCurrentConfig restores bredde 300 and
                        // hoyde 100 from it.
                        if (b_vertical) {
                            s_dim = "w" + hoyde.EditValue.ToString() + ":h" + bredde.EditValue.ToString();
                        } else {
                            s_dim = "w" + bredde.EditValue.ToString() + ":h" + hoyde.EditValue.ToString();
                        }
                    }
                    if (s_dim.Length > 0) {
                        string s_type = com_type.EditValue.ToString();
                        // Each kind writes a first segment "[kind;PLASSERING;TEKST;size...]". Some
                        // kinds then add fields to it or append more segments. A kind whose inputs
                        // are incomplete leaves s_datastring empty.
                        if (s_type == "TASKS") {
                            if (com_list != null && com_list.EditValue != null)
                                s_datastring = "[tasks;PLASSERING;TEKST;" + s_dim + "],[shortcut;NULL;NULL;" + com_list.EditValue.ToString() + "]";
                        } else if (s_type == "CALENDAR") {
                            // The period is stored as from_to. For example, 7 and 30 give
                            // "[calendar;PLASSERING;TEKST;w200:h200],[t100jobbplan;PERIODE;INTERVAL;7_30]".
                            if (periode_fra != null && periode_fra.EditValue != null && periode_til != null && periode_til.EditValue != null)
                                s_datastring = "[calendar;PLASSERING;TEKST;" + s_dim + "],[t100jobbplan;PERIODE;INTERVAL;" + periode_fra.EditValue.ToString() + "_" + periode_til.EditValue.ToString() + "]";
                        } else if (s_type == "WIZARDS") {
                            // The wizards segment is written even when nothing is checked. Each
                            // checked wizard then appends its own segment.
                            s_datastring = "[wizards;PLASSERING;TEKST;" + s_dim + "]";
                            if (list_wiz != null && list_wiz.CheckedIndices.Count > 0) {
                                for (int x = 0; x < list_wiz.CheckedIndices.Count; x++) {
                                    // CheckedIndices gives positions in Items, and the Value at
                                    // that position is the kode loaded from arbeidsprosesser.
                                    string s_chkind = list_wiz.Items[list_wiz.CheckedIndices[x]].Value.ToString();
                                    try {
                                        DataSet ds_proses = new DataSet();
                                        // The checked code is placed in a quoted literal with
                                        // single quotes doubled. Lookup failures, an empty result
                                        // and exceptions each skip only this wizard.
                                        s_status = activeconn.GetDataSet(ds_proses, "arbeidsprosesser", "select kode, kategori, modul, beskrivelse_no, beskrivelse_en, beskrivelse_se,"
                                            + " beskrivelse_de, beskrivelse_es, beskrivelse_fr from arbeidsprosesser where kode = '" + s_chkind.Replace("'", "''") + "'");
                                        if (s_status == "OK" && ds_proses.Tables[0].Rows.Count > 0) {
                                            DataRow dr = ds_proses.Tables[0].Rows[0];
                                            // Builds "[kategori;kode;LANG_DEP;" followed by each
                                            // non-empty description as {lang}'text'. For example,
                                            // kategori K, kode A, only a no text X and modul M
                                            // give ",[K;A;LANG_DEP;{no}'X';;;M]".
                                            s_datastring += ",[" + dr["kategori"].ToString() + ";" + dr["kode"].ToString() + ";LANG_DEP;";
                                            if (dr["beskrivelse_no"].ToString().Length > 0)
                                                s_datastring += "{no}'" + dr["beskrivelse_no"].ToString() + "'";
                                            if (dr["beskrivelse_en"].ToString().Length > 0)
                                                s_datastring += "{en}'" + dr["beskrivelse_en"].ToString() + "'";
                                            if (dr["beskrivelse_se"].ToString().Length > 0)
                                                s_datastring += "{se}'" + dr["beskrivelse_se"].ToString() + "'";
                                            if (dr["beskrivelse_de"].ToString().Length > 0)
                                                s_datastring += "{de}'" + dr["beskrivelse_de"].ToString() + "'";
                                            if (dr["beskrivelse_es"].ToString().Length > 0)
                                                s_datastring += "{es}'" + dr["beskrivelse_es"].ToString() + "'";
                                            if (dr["beskrivelse_fr"].ToString().Length > 0)
                                                s_datastring += "{fr}'" + dr["beskrivelse_fr"].ToString() + "'";
                                            // When modul is empty the segment closes straight
                                            // after the descriptions, with no ;;; part.
                                            if (dr["modul"].ToString().Length > 0)
                                                s_datastring += ";;;" + dr["modul"].ToString() + "]";
                                            else
                                                s_datastring += "]";
                                        }
                                    } catch {
                                    }

                                }
                            }
                        } else if (s_type == "KPI") {
                            // For example, checked codes 301 and 305 give
                            // "[kpi;PLASSERING;TEKST;w200:h200],[KPI;KPIID;KPI;301],[KPI;KPIID;KPI;305]".
                            s_datastring = "[kpi;PLASSERING;TEKST;" + s_dim + "]";
                            if (list_kpis != null && list_kpis.CheckedIndices.Count > 0) {
                                for (int x = 0; x < list_kpis.CheckedIndices.Count; x++) {
                                    string s_chkind = list_kpis.Items[list_kpis.CheckedIndices[x]].Value.ToString();
                                    s_datastring += ",[KPI;KPIID;KPI;" + s_chkind + "]";
                                }
                            }
                        } else if (s_type == "KPICHART") {
                            // Non-empty text in txb_kpichart takes precedence over the
                            // com_kpichart choice. Both variants write chart type then source as
                            // the fifth and sixth fields.
                            if (txb_kpichart != null && txb_kpichart.EditValue != null && txb_kpichart.EditValue.ToString().Length > 0
                                && com_kpicharttype != null && com_kpicharttype.EditValue != null) {
                                s_datastring = "[kpichart;PLASSERING;TEKST;" + s_dim + ";" + com_kpicharttype.EditValue.ToString()
                                    + ";" + txb_kpichart.EditValue.ToString() + "]";
                            } else if (com_kpichart != null && com_kpichart.EditValue != null
                                && com_kpicharttype != null && com_kpicharttype.EditValue != null) {
                                s_datastring = "[kpichart;PLASSERING;TEKST;" + s_dim + ";" + com_kpicharttype.EditValue.ToString()
                                    + ";" + com_kpichart.EditValue.ToString() + "]";
                            }
                        } else if (s_type == "WEB") {
                            if (web_url != null && web_url.EditValue != null) {
                                s_datastring = "[web;PLASSERING;TEKST;" + s_dim + ";" + web_url.EditValue.ToString() + ";URL]";
                            }
                        } else if (s_type == "RESOURCES") {
                            // These kinds need no extra input; the size alone completes their
                            // text.
                            s_datastring = "[resources;PLASSERING;TEKST;" + s_dim + ";ShowResources;My]";
                        } else if (s_type == "SHORTCUTS") {
                            s_datastring = "[shortcuts;PLASSERING;TEKST;" + s_dim + "]";
                        } else if (s_type == "ALERTS") {
                            s_datastring = "[alerts;PLASSERING;TEKST;" + s_dim + "]";
                        } else if (s_type == "LEASESUMMARY") {
                            s_datastring = "[leasesummary;PLASSERING;TEKST;" + s_dim + "]";
                        } else if (s_type == "BTAFROMHYPERDOC") {
                            s_datastring = "[btafromhyperdoc;PLASSERING;TEKST;" + s_dim + "]";
                        } else if (s_type == "MYINVOICELIST") {
                            // With no list type chosen, the fixed value APPROVED is written in its
                            // place.
                            if (comboBoxInvoiceListType != null && comboBoxInvoiceListType.EditValue != null) {
                                s_datastring = "[myinvoicelist;PLASSERING;TEKST;" + s_dim + ";"
                                    + comboBoxInvoiceListType.EditValue.ToString() + ";INVOICELIST]";
                            } else {
                                s_datastring = "[myinvoicelist;PLASSERING;TEKST;" + s_dim + ";APPROVED;INVOICELIST]";
                            }
                        } else if (s_type == "SEARCH") {
                            // With a module chosen, the segment ends in ";" before the closing
                            // bracket; without one, the segment has only the size.
                            if (com_searchmodule != null && com_searchmodule.EditValue != null) {
                                s_datastring = "[search;PLASSERING;TEKST;" + s_dim + ";" + com_searchmodule.EditValue.ToString() + ";]";
                            } else {
                                s_datastring = "[search;PLASSERING;TEKST;" + s_dim + "]";
                            }
                        }
                        // This marker segment is appended after whatever the chosen kind produced.
                        if (b_vertical) {
                            s_datastring += ",[vertikal;VERTIKAL;VERTIKAL;VERTIKAL]";
                        }
                    }
                }
                // ShowCurrentConfig treats category NULL as "not shown", so unchecking the box
                // keeps the stored text but hides the item.
                string s_category = "MYPAGE";
                if (!chb_show.Checked || s_datastring.Length == 0) {
                    s_category = "NULL";
                }

                DataSet ds_default = new DataSet();
                // The user id and panel index together select this panel's row. The same condition
                // is reused by the update below.
                string s_where = "brukerid = '" + s_thisuser.Replace("'", "''") + "' and indeks = " + i_panelindeks.ToString();
                s_status = activeconn.GetDataSet(ds_default, "brukersporringer", "select sql_tekst from brukersporringer where " + s_where);
                if (s_status != "OK")
                    throw new DatabaseException(s_status);

                string s_navn = "";
                if (navn.EditValue != null)
                    s_navn = navn.EditValue.ToString();

                // Exactly one existing row is updated. Zero rows, or more than one, lead to an
                // insert.
                if (ds_default.Tables[0].Rows.Count == 1) {
                    int i_updcount = 0;
                    // Name and item text have their single quotes doubled so they fit inside the
                    // quoted SQL literals; the category is only ever MYPAGE or NULL.
                    string cmdtxt = "update brukersporringer set navn_" + cStartData.LangSuffix + " = '" + s_navn.Replace("'", "''")
                        + "', kategori = '" + s_category + "', sql_tekst = '" + s_datastring.Replace("'", "''") + "' where " + s_where;
                    activeconn.NewNonQueryCommand(cmdtxt);
                    s_status = activeconn.ExecuteNonQuerySQL(ref i_updcount);
                    if (s_status != "OK")
                        throw new DatabaseException(s_status);
                } else {
                    int i_updcount = 0;
                    // The new row gets this panel's index, the user, the category, the name in the
                    // current language column and the item text.
                    string cmdtxt = "insert into brukersporringer (indeks, brukerid, kategori, navn_" + cStartData.LangSuffix + ", sql_tekst) values("
                        + i_panelindeks.ToString() + ", '" + s_thisuser.Replace("'", "''") + "', '" + s_category + "', '" + s_navn.Replace("'", "''") + "', '" + s_datastring.Replace("'", "''") + "')";
                    activeconn.NewNonQueryCommand(cmdtxt);
                    s_status = activeconn.ExecuteNonQuerySQL(ref i_updcount);
                    if (s_status != "OK")
                        throw new DatabaseException(s_status);
                }

            } catch (DatabaseException exDb) {
                // DatabaseException carries its message in DatabaseMessage; other exceptions use
                // Message.
                cUserMessage.ShowMessage(exDb.DatabaseMessage);
            } catch (Exception ex) {
                cUserMessage.ShowMessage(ex.Message);
            }

            return "OK";
        }

        /// <summary>
        /// Loads the stored row for this user and panel into the controls. It sets com_type first,
        /// so its change handler has already created the matching dependent controls before they
        /// are filled. If those controls are still null, their saved values are skipped.
        /// </summary>
        public void ShowCurrentConfig(string s_user) {
            s_thisuser = s_user;

            bool b_readonly = false;
            // The "%" configuration is shown but locked, matching Save's refusal to overwrite it.
            if (s_thisuser == "%") {
                b_readonly = true;
            }
            try {
                // Reads the stored row for this panel index and user. ObjectName fills the name
                // box even when the item is not shown.
                FDVSQL.cUserQuery user_qry = new FDVSQL.cUserQuery(activeconn, i_panelindeks.ToString(), s_user, true);
                navn.EditValue = user_qry.ObjectName;
                // A missing entry list or a category of NULL leaves the checkbox unchecked and the
                // other controls untouched.
                if (user_qry.QryList != null && user_qry.ObjectCategory != "NULL") {
                    if (chb_show != null) {
                        chb_show.Checked = true;
                        chb_show.Properties.ReadOnly = b_readonly;
                    }
                    if (com_type != null) {
                        com_type.Properties.ReadOnly = b_readonly;
                    }
                    if (bredde != null && hoyde != null) {
                        bredde.Properties.ReadOnly = b_readonly;
                        hoyde.Properties.ReadOnly = b_readonly;
                    }

                    System.Collections.ArrayList _list = user_qry.QryList;
                    if (_list.Count > 0) {
                        // The first entry carries the kind in tablename and the size text in
                        // fieldvalue.
                        FDVSQL.cObject.PanQuery _row1 = ((FDVSQL.cObject.PanQuery)_list[0]);
                        Size _size = new Size();

                        // GetLocation fills _size from text such as "w200:h150", giving Width 200
                        // and Height 150.
                        GetLocation(_row1.fieldvalue, ref _size);

                        // Reverses the swap Save makes for vertical slots, so the boxes show the
                        // same numbers the user entered.
                        if (bredde != null && hoyde != null) {
                            if (b_vertical) {
                                bredde.EditValue = _size.Height;
                                hoyde.EditValue = _size.Width;
                            } else {
                                bredde.EditValue = _size.Width;
                                hoyde.EditValue = _size.Height;
                            }
                        }

                        if (_row1.tablename.ToUpper() == "TASKS") {
                            com_type.EditValue = "TASKS";
                            // The shortcut target is the second entry's fieldvalue.
                            if (_list.Count > 1 && com_list != null) {
                                com_list.EditValue = ((FDVSQL.cObject.PanQuery)_list[1]).fieldvalue;
                            }
                        } else if (_row1.tablename.ToUpper() == "CALENDAR") {
                            com_type.EditValue = "CALENDAR";
                            if (_list.Count > 1 && periode_fra != null && periode_til != null) {
                                string s_temp = ((FDVSQL.cObject.PanQuery)_list[1]).fieldvalue;
                                // The period splits at the first "_". For example, "7_30" gives
                                // from 7 and to 30, while "30" with no underscore gives from 0 and
                                // to 30.
                                int i_pos = s_temp.IndexOf("_");
                                string s_til = "0";
                                string s_fra = "0";
                                if (i_pos > -1) {
                                    s_fra = s_temp.Substring(0, i_pos);
                                    s_til = s_temp.Substring(i_pos + 1);
                                } else {
                                    s_til = s_temp;
                                }
                                periode_fra.EditValue = s_fra;
                                periode_til.EditValue = s_til;
                                periode_fra.Properties.ReadOnly = b_readonly;
                                periode_til.Properties.ReadOnly = b_readonly;
                            }
                        } else if (_row1.tablename.ToUpper() == "WIZARDS") {
                            com_type.EditValue = "WIZARDS";
                            // Every entry after the first is matched against the wizard codes by
                            // its fieldname; each match is checked.
                            if (_list.Count > 1 && list_wiz != null) {
                                for (int j = 1; j < _list.Count; j++) {
                                    try {
                                        for (int i = 0; i < list_wiz.Items.Count; i++) {
                                            if (list_wiz.Items[i].Value.ToString() == ((FDVSQL.cObject.PanQuery)_list[j]).fieldname) {
                                                list_wiz.Items[i].CheckState = System.Windows.Forms.CheckState.Checked;
                                            }
                                        }
                                    } catch {
                                    }
                                }
                            }
                        } else if (_row1.tablename.ToUpper() == "KPI") {
                            com_type.EditValue = "KPI";
                            if (_list.Count > 1 && list_kpis != null) {
                                for (int j = 1; j < _list.Count; j++) {
                                    try {
                                        for (int i = 0; i < list_kpis.Items.Count; i++) {
                                            // KPI entries are matched by fieldvalue, unlike
                                            // wizards, which are matched by fieldname.
                                            if (list_kpis.Items[i].Value.ToString() == ((FDVSQL.cObject.PanQuery)_list[j]).fieldvalue) {
                                                list_kpis.Items[i].CheckState = System.Windows.Forms.CheckState.Checked;
                                            }
                                        }
                                    } catch {
                                    }
                                }
                            }
                        } else if (_row1.tablename.ToUpper() == "KPICHART") {
                            com_type.EditValue = "KPICHART";
                            if (_list.Count > 0) {
                                string s_sql = ((FDVSQL.cObject.PanQuery)_list[0]).validatesql;
                                // A source containing "%" is routed to the free-text box; any
                                // other source is routed to the lookup. Both routes also restore
                                // the chart type.
                                if (s_sql.IndexOf("%") > -1) {
                                    if (txb_kpichart != null) {
                                        txb_kpichart.EditValue = ((FDVSQL.cObject.PanQuery)_list[0]).validatesql;
                                        txb_kpichart.Properties.ReadOnly = b_readonly;
                                        if (com_kpicharttype != null) {
                                            com_kpicharttype.EditValue = ((FDVSQL.cObject.PanQuery)_list[0]).validatetype;
                                            com_kpicharttype.Properties.ReadOnly = b_readonly;
                                        }
                                    }
                                } else {
                                    if (com_kpichart != null) {
                                        com_kpichart.EditValue = ((FDVSQL.cObject.PanQuery)_list[0]).validatesql;
                                        com_kpichart.Properties.ReadOnly = b_readonly;
                                        if (com_kpicharttype != null) {
                                            com_kpicharttype.EditValue = ((FDVSQL.cObject.PanQuery)_list[0]).validatetype;
                                            com_kpicharttype.Properties.ReadOnly = b_readonly;
                                        }
                                    }
                                }
                            }
                        } else if (_row1.tablename.ToUpper() == "WEB") {
                            com_type.EditValue = "WEB";
                            if (_list.Count > 0) {
                                if (web_url != null) {
                                    // The URL is read from the first entry's validatetype.
                                    web_url.EditValue = ((FDVSQL.cObject.PanQuery)_list[0]).validatetype;
                                    web_url.Properties.ReadOnly = b_readonly;
                                }
                            }
                        } else if (_row1.tablename.ToUpper() == "NULL") {
                            if (chb_show != null) {
                                chb_show.Checked = false;
                            }
                        } else if (_row1.tablename.ToUpper() == "MYINVOICELIST") {
                            // The list type follows the size in "[myinvoicelist;...;size;type;INVOICELIST]".
                            com_type.EditValue = "MYINVOICELIST";
                            // A null EditValue is written as is; Save then falls back to APPROVED.
                            if (comboBoxInvoiceListType != null) {
                                comboBoxInvoiceListType.EditValue = _row1.validatetype;
                                comboBoxInvoiceListType.Properties.ReadOnly = b_readonly;
                            }
                        } else if (_row1.tablename.ToUpper() == "SEARCH") {
                            // The search module follows the size in "[search;...;size;module;]".
                            com_type.EditValue = "SEARCH";
                            // An empty module is not assigned, so a search item saved without a
                            // module keeps the lookup blank.
                            if (com_searchmodule != null && !string.IsNullOrEmpty(_row1.validatetype)) {
                                com_searchmodule.EditValue = _row1.validatetype;
                                com_searchmodule.Properties.ReadOnly = b_readonly;
                            }
                        } else {
                            // Any other stored kind, such as RESOURCES, SHORTCUTS or ALERTS, is
                            // selected by its uppercased name and needs no extra control.
                            com_type.EditValue = _row1.tablename.ToUpper();
                        }
                    } else {
                        // A category other than NULL but with an empty entry list counts as not
                        // shown.
                        if (chb_show != null) {
                            chb_show.Checked = false;
                        }
                    }
                
                } else {
                    if (chb_show != null) {
                        chb_show.Checked = false;
                    }
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Parses text of the form written by Save, "w&lt;width&gt;:h&lt;height&gt;". The width is
        /// the text after the first "w" up to the first ":", and the height is the text after the
        /// "h" that follows that colon. Always returns true; unparsable numbers throw from
        /// Convert.ToInt32.
        /// </summary>
        private bool GetLocation(string s_text, ref Size str) {
            // Example: for "w200:h150", the colon is at 4 and "w" at 0, so the width length is 3
            // and the width text is "200".
            int i_pos = s_text.IndexOf(":");
            int i_p1 = s_text.IndexOf("w");
            int i_len = i_pos - i_p1 - 1;
            string s_wid = null;
            if (i_len > 0) {
                s_wid = s_text.Substring(i_p1 + 1, i_len);
            } else {
                // When no colon follows the "w", the width runs to the end. For example, "w200"
                // gives width 200.
                s_wid = s_text.Substring(i_p1 + 1);
            }
            // The text is cut after the first colon, so a second colon, if present, ends the
            // height. In the example, "h150" has no colon, so the height runs to the end and is
            // "150".
            if (i_pos > 0) {
                s_text = s_text.Substring(i_pos + 1);
                i_pos = s_text.IndexOf(":");
                i_p1 = s_text.IndexOf("h");
                i_len = i_pos - i_p1 - 1;
                string s_hgt = null;
                if (i_len > 0) {
                    s_hgt = s_text.Substring(i_p1 + 1, i_len);
                } else {
                    s_hgt = s_text.Substring(i_p1 + 1);
                }
                str.Height = Convert.ToInt32(s_hgt);
            } else {
                // Without a colon there is no height part, and the height is 0.
                str.Height = 0;
            }
            // The width is converted last, so a bad width throws only after the height has been
            // set.
            str.Width = Convert.ToInt32(s_wid);
            return true;
        }
    }
}
