/*
 * Shows one risk parameter as a clickable grid and passes the clicked cell to the host. Nothing
 * appears until UpdateData is called with a parameter. UpdateData loads the header, the classes
 * and the cell values from four tables through the shared DatabaseHandler, then FillMatrix
 * rebuilds every cell. FillMatrix gets the stored combination from ChosenCombination and the
 * colour thresholds for the analysis category. s_currentparam holds the last parameter passed to
 * UpdateData, and cell clicks and the window button reload with it. The modal copy gets the same
 * connection and record object, and its choices come back through this control's event.
 */
namespace QuadaNix {
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using CommonLibraries.DatabaseManager;
    using FDVSQL;
    using FDVLib;
    using FDVUserMessage;

    /// <summary>
    /// The risk matrix of one risk parameter: probability classes (t180rcm_sannskonf) down,
    /// consequence classes (t179rcm_konskonf) across, each cell the risk value (t181rcm_risikokar
    /// karakter), green up to the accepted risk of the analysis category, yellow above it and red
    /// from the unaccepted risk. The combination stored on the record is framed. A click on a cell
    /// raises jtriskcombinationchosen (EventType risk, EventParameter probability, EventParameter2
    /// consequence) unless read-only. Outside a modal window ("Modalt") the matrix can be opened
    /// larger in one; jtriskmodularwindowclosed tells when that window has closed.
    /// </summary>
    public class cAnalysisRiskMatrixForm : XtraUserControl {
        /// <summary>
        /// Used for every query here, and handed unchanged to the modal copy.
        /// </summary>
        private DatabaseHandler formactiveconn;
        /// <summary>
        /// Its DSObject holds the stored combination; this control only reads it, in
        /// ChosenCombination.
        /// </summary>
        private cObject dbval_object;
        private string s_tablename;
        private string s_analysetype;
        private string s_analysekategori;
        /// <summary>
        /// Only the value "Modalt" is tested, and it hides the window button.
        /// </summary>
        private string s_mode;
        private bool b_readonly;
        /// <summary>
        /// Null until the first UpdateData call; clicks and the window button reload with this
        /// value.
        /// </summary>
        private string s_currentparam;

        private LabelControl lab_header;
        private TableLayoutPanel tab_matrix;
        private SimpleButton btn_window;

        public event EventHandler jtriskcombinationchosen;
        public event EventHandler jtriskmodularwindowclosed;

        /// <summary>
        /// Empty mode, so this control gets the button that opens the larger window.
        /// </summary>
        public cAnalysisRiskMatrixForm(DatabaseHandler conn, cObject dbval, String s_tablename, String s_analysetype, bool b_ro)
            : this(conn, dbval, s_tablename, s_analysetype, b_ro, "") {
        }

        public cAnalysisRiskMatrixForm(DatabaseHandler conn, cObject dbval, String s_tablename, String s_analysetype, bool b_ro, String s_mode) {
            formactiveconn = conn;
            dbval_object = dbval;
            this.s_tablename = s_tablename;
            this.s_analysetype = s_analysetype;
            // As in the chooser: "RISK_FMEA" gives the category "FMEA".
            s_analysekategori = s_analysetype.StartsWith("RISK") ? s_analysetype.Substring(5) : s_analysetype;
            this.s_mode = s_mode;
            b_readonly = b_ro;

            // The Fill panel is added first so that it is docked last and takes the space left by
            // the header and the button.
            tab_matrix = new TableLayoutPanel();
            tab_matrix.Dock = DockStyle.Fill;
            tab_matrix.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            Controls.Add(tab_matrix);
            lab_header = new LabelControl();
            lab_header.Dock = DockStyle.Top;
            lab_header.Font = new Font(lab_header.Font.FontFamily, 12, FontStyle.Bold);
            Controls.Add(lab_header);
            // A copy in "Modalt" mode gets no button, so the modal window cannot open another
            // window.
            if (s_mode != "Modalt") {
                btn_window = new SimpleButton();
                btn_window.Text = "Vis i eget vindu";
                btn_window.Dock = DockStyle.Bottom;
                btn_window.Click += new EventHandler(btn_window_Click);
                Controls.Add(btn_window);
            }
        }

        /// <summary>
        /// A stored combination "consequence;probability;risk;flag" (the kvittskjema columns) in
        /// its parts; missing parts are empty. "3;2;6;J" gives 3, 2, 6 and J.
        /// </summary>
        public static void DecodeRiskParams(String s_param, out String s_kons, out String s_sanns, out String s_risk, out String s_flag) {
            // Null is read as one empty part, so every output is empty. Parts after the fourth are
            // ignored, so "3;2" gives 3, 2 and two empty strings.
            string[] a_parts = (s_param ?? "").Split(';');
            s_kons = a_parts.Length > 0 ? a_parts[0] : "";
            s_sanns = a_parts.Length > 1 ? a_parts[1] : "";
            s_risk = a_parts.Length > 2 ? a_parts[2] : "";
            s_flag = a_parts.Length > 3 ? a_parts[3] : "";
        }

        /// <summary>
        /// Reads s_sql, whose one value is the risk parameter, into table s_table of ds.
        /// </summary>
        private string GetParamTable(DataSet ds, string s_table, string s_sql, string s_param) {
            // The single ? placeholder is bound to the parameter. The returned string goes back
            // unchanged; UpdateData treats any value other than "OK" as error text.
            formactiveconn.NewSelectCommand(s_sql);
            formactiveconn.NewParameterValue("Select", "risikopar", "varchar2", 30, s_param ?? "");
            return formactiveconn.GetDataSetForSelectCommand(ds, s_table);
        }

        /// <summary>
        /// Shows the matrix of risk parameter s_param (par_nr).
        /// </summary>
        public void UpdateData(String s_param) {
            // Set before the queries, so it keeps the new parameter even if a query fails.
            s_currentparam = s_param;
            try {
                DataSet ds = new DataSet();
                // Each query runs only if the one before it returned "OK". The first failure is
                // thrown, caught below and shown to the user, and the matrix keeps its old
                // content. Column names take the language suffix from cStartData.
                string s_ret = GetParamTable(ds, "par", "select ledetekst_" + cStartData.LangSuffix + " from t178rcm_risikokonf where par_nr = ?", s_param);
                if (s_ret == "OK") s_ret = GetParamTable(ds, "kons", "select kode, beskrivelse_" + cStartData.LangSuffix + " from t179rcm_konskonf where risikopar = ? order by kode", s_param);
                // Sorted descending so that the highest probability is on the top row.
                if (s_ret == "OK") s_ret = GetParamTable(ds, "sanns", "select kode, beskrivelse_" + cStartData.LangSuffix + " from t180rcm_sannskonf where risikopar = ? order by kode desc", s_param);
                if (s_ret == "OK") s_ret = GetParamTable(ds, "risk", "select kons, sanns, karakter from t181rcm_risikokar where risikopar = ?", s_param);
                if (s_ret != "OK") {
                    throw new DatabaseException(s_ret);
                }
                // The header stays empty when the parameter has no t178rcm_risikokonf row.
                lab_header.Text = ds.Tables["par"].Rows.Count > 0 ? ds.Tables["par"].Rows[0][0].ToString() : "";
                FillMatrix(ds.Tables["kons"], ds.Tables["sanns"], ds.Tables["risk"]);
            } catch (DatabaseException dbe) {
                // Only DatabaseException is caught here; any other exception reaches the caller.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
        }

        private void FillMatrix(DataTable dt_kons, DataTable dt_sanns, DataTable dt_risk) {
            string s_chosenkons, s_chosensanns;
            ChosenCombination(out s_chosenkons, out s_chosensanns);
            // A threshold of zero or less switches off that colour in the BackColor rule below.
            int i_accepted = cFunctions.ObjectIdToInt(cAnalysis.AcceptedRisk(formactiveconn, s_analysekategori));
            int i_unaccepted = cFunctions.ObjectIdToInt(cAnalysis.UnAcceptedRisk(formactiveconn, s_analysekategori));

            tab_matrix.SuspendLayout();
            // Old cells and styles are removed, so each call replaces the whole grid.
            tab_matrix.Controls.Clear();
            tab_matrix.ColumnStyles.Clear();
            tab_matrix.RowStyles.Clear();
            // One extra column and row hold the headers. For example, 5 consequence classes and 4
            // probability classes give 6 columns and 5 rows, and each column gets 100/6, about
            // 16.7 percent.
            tab_matrix.ColumnCount = dt_kons.Rows.Count + 1;
            tab_matrix.RowCount = dt_sanns.Rows.Count + 1;
            for (int c = 0; c < tab_matrix.ColumnCount; c++)
                tab_matrix.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / tab_matrix.ColumnCount));
            for (int r = 0; r < tab_matrix.RowCount; r++)
                tab_matrix.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / tab_matrix.RowCount));

            // Headers: the consequence classes on the top row, the probability classes in the
            // first column (highest first).
            tab_matrix.Controls.Add(CellLabel(cJTApplicationText.GetUserMessage("PROBABILITY") + " / " + cJTApplicationText.GetUserMessage("CONSEQUENCE")), 0, 0);
            for (int c = 0; c < dt_kons.Rows.Count; c++)
                tab_matrix.Controls.Add(CellLabel(dt_kons.Rows[c][0] + " " + dt_kons.Rows[c][1]), c + 1, 0);
            for (int r = 0; r < dt_sanns.Rows.Count; r++) {
                string s_sanns = dt_sanns.Rows[r][0].ToString();
                tab_matrix.Controls.Add(CellLabel(s_sanns + " " + dt_sanns.Rows[r][1]), 0, r + 1);
                for (int c = 0; c < dt_kons.Rows.Count; c++) {
                    string s_kons = dt_kons.Rows[c][0].ToString();
                    // Apostrophes in the codes are doubled so that the DataTable filter expression
                    // still parses. A pair with no t181rcm_risikokar row gets empty text and
                    // counts as risk 0.
                    DataRow[] arr = dt_risk.Select("kons = '" + s_kons.Replace("'", "''") + "' and sanns = '" + s_sanns.Replace("'", "''") + "'");
                    string s_risk = arr.Length > 0 ? arr[0]["karakter"].ToString() : "";
                    // A non-integer or empty value counts as 0, which is always green, because
                    // neither threshold test can hold for 0 when the thresholds are positive.
                    int i_risk = cFunctions.IsIntegerNumber(s_risk) ? Convert.ToInt32(s_risk) : 0;

                    Button btn = new Button();
                    btn.Dock = DockStyle.Fill;
                    btn.FlatStyle = FlatStyle.Flat;
                    btn.Text = s_risk;
                    // The order is risk, probability, consequence, which btn_cell_Click passes on
                    // in the same order as the event arguments.
                    btn.Tag = new string[] { s_risk, s_sanns, s_kons };
                    // Red is tested first, so it wins over yellow. For example, with accepted 6
                    // and unaccepted 12, risk 6 is green, 8 is yellow and 12 is red.
                    btn.BackColor = (i_unaccepted > 0 && i_risk >= i_unaccepted) ? Color.Red : (i_accepted > 0 && i_risk > i_accepted) ? Color.Yellow : Color.LightGreen;
                    // Codes are compared as text. With empty stored codes no cell is framed.
                    if (s_kons == s_chosenkons && s_sanns == s_chosensanns) {
                        btn.FlatAppearance.BorderSize = 4;
                        btn.Font = new Font(btn.Font, FontStyle.Bold);
                    }
                    // In read-only mode the buttons are disabled, so no click event is raised.
                    btn.Enabled = !b_readonly;
                    btn.Click += new EventHandler(btn_cell_Click);
                    tab_matrix.Controls.Add(btn, c + 1, r + 1);
                }
            }
            tab_matrix.ResumeLayout();
        }

        /// <summary>
        /// A header cell that fills its grid position.
        /// </summary>
        private static LabelControl CellLabel(string s_text) {
            LabelControl lab = new LabelControl();
            lab.Dock = DockStyle.Fill;
            lab.Text = s_text;
            return lab;
        }

        /// <summary>
        /// The combination stored for the current parameter: the t166rcm_risiko row of an
        /// analysis, or the kvittskjema column named analysis type + parameter.
        /// </summary>
        private void ChosenCombination(out string s_kons, out string s_sanns) {
            // These empty defaults stay when there is no record, no matching table or no matching
            // row.
            s_kons = "";
            s_sanns = "";
            if (dbval_object == null || dbval_object.DSObject == null) return;
            DataSet ds = dbval_object.DSObject;
            // Only these two table names are handled; any other name frames no cell.
            if (s_tablename == "t163rcm_analyse" && ds.Tables["t166rcm_risiko"] != null) {
                // The first t166rcm_risiko row for the parameter is used.
                DataRow[] arr = ds.Tables["t166rcm_risiko"].Select("risikopar = '" + (s_currentparam ?? "").Replace("'", "''") + "'");
                if (arr.Length > 0) {
                    s_kons = arr[0]["konsekvens"].ToString();
                    s_sanns = arr[0]["sannsynlighet"].ToString();
                }
            } else if (s_tablename == "kvittskjema" && ds.Tables["kvittskjema"] != null && ds.Tables["kvittskjema"].Rows.Count > 0
                && ds.Tables["kvittskjema"].Columns.Contains(s_analysetype + s_currentparam)) {
                string s_risk, s_flag;
                // The risk and flag parts are read but not used.
                DecodeRiskParams(ds.Tables["kvittskjema"].Rows[0][s_analysetype + s_currentparam].ToString(), out s_kons, out s_sanns, out s_risk, out s_flag);
            }
        }

        /// <summary>
        /// After the event, the grid is rebuilt from all four queries, so the frame follows
        /// whatever the host stored in dbval_object.
        /// </summary>
        private void btn_cell_Click(object sender, EventArgs e) {
            string[] a_comb = (string[])((Button)sender).Tag;
            if (jtriskcombinationchosen != null) {
                jtriskcombinationchosen(this, new cJTEventArgs(a_comb[0], a_comb[1], a_comb[2]));
            }
            // The chosen cell is now the stored one.
            UpdateData(s_currentparam);
        }

        /// <summary>
        /// The same matrix in a modal window; its choices go on through this form's event.
        /// </summary>
        private void btn_window_Click(object sender, EventArgs e) {
            // The using block disposes the window after ShowDialog returns, together with the
            // matrix it contains.
            using (XtraForm frm = new XtraForm()) {
                cAnalysisRiskMatrixForm big = new cAnalysisRiskMatrixForm(formactiveconn, dbval_object, s_tablename, s_analysetype, b_readonly, "Modalt");
                big.Dock = DockStyle.Fill;
                // The event is raised again with this control as sender and the same arguments, so
                // the host's handlers need not know about the copy.
                big.jtriskcombinationchosen += delegate(object s, EventArgs ea) {
                    if (jtriskcombinationchosen != null) jtriskcombinationchosen(this, ea);
                };
                // The copy is loaded before the window title is set, and the title comes from this
                // control's header as loaded by the last UpdateData.
                big.UpdateData(s_currentparam);
                frm.Text = lab_header.Text;
                frm.Size = new Size(900, 650);
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.Controls.Add(big);
                frm.ShowDialog();
            }
            // Reloads after the window closes so that choices made there show here, and only then
            // tells the host.
            UpdateData(s_currentparam);
            if (jtriskmodularwindowclosed != null) {
                jtriskmodularwindowclosed(this, EventArgs.Empty);
            }
        }
    }
}
