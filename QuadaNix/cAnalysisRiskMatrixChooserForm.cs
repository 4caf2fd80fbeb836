/*
 * Shows the risk parameters configured for one analysis category as a grid, one row per parameter,
 * with each row's consequence, probability and risk, and lets the user read the row's description
 * and edit its comment. The constructor loads the parameters from t178rcm_risikokonf and builds an
 * in-memory grid table. It fills each row's current values either from the t166rcm_risiko rows of
 * an analysis dataset or from per-parameter columns of a kvittskjema row, then lays out the grid
 * and memo boxes. A change of focused row stores the parameter number in s_currentparam, refreshes
 * both memo boxes and raises jtactiveriskparamchanged. Comments and chosen combinations are
 * written to the grid table and the object's dataset for s_currentparam, so Initialize or a focus
 * change must set it before those writes.
 */
using SeldaNex;
namespace QuadaNix {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using CommonLibraries.DatabaseManager;
    using DevExpress.XtraGrid;
    using FDVSQL;
    using FDVLib;
    using FDVUserMessage;

    public class cAnalysisRiskMatrixChooserForm : cForm {
        private GridControl grid_matrices;
        private cJTMemoEdit mem_desc;
        private cJTMemoEdit mem_comment;

        // Datatables
        private DataTable dt_riskparam;
        /// <summary>
        /// One row per risk parameter, bound to the grid; its risikopar column holds the parameter
        /// number that later Select calls use to find the row again.
        /// </summary>
        private DataTable dt_gridsource;
        /// <summary>
        /// Set only when the object table is t163rcm_analyse; it is the object's own t166rcm_risiko
        /// table, holding the saved values for each parameter.
        /// </summary>
        private DataTable dt_t166;

        private GridView dgr_view;

        private cJTPanelControl pan;

        private String s_layout;
        /// <summary>
        /// Parameter number of the focused grid row, set in Initialize and UpdateMatrixControl;
        /// every write-back uses it to pick the target row or column.
        /// </summary>
        private String s_currentparam;
        /// <summary>
        /// When exactly "ReadOnly", the labels and both memo boxes are never added to the panel, so
        /// only the grid is shown.
        /// </summary>
        private string s_readonly;
        /// <summary>
        /// Category used for the t178rcm_risikokonf query and for the acceptance limits, while
        /// s_skjemakategori keeps the full analysis type and prefixes the kvittskjema column names.
        /// </summary>
        private string s_analysekategori;
        private string s_skjemakategori;

        /// <summary>
        /// Count of configured parameters from the latest GetRiskParams call; the tab form hides
        /// the chooser when it is below 2.
        /// </summary>
        private int i_noofparams;
        public int NoOfParams {
            get { return i_noofparams; }
        }

        /// <summary>
        /// Raised with a cJTEventArgs whose EventType is the parameter number of the row that
        /// became current.
        /// </summary>
        public event EventHandler jtactiveriskparamchanged;

        #region JT Procedures

        /// <summary>
        /// Unhooks the view's handlers before disposing it, so the view can no longer call back
        /// into this form. The two tables built here are cleared and disposed, but dt_t166 is left
        /// alone because it belongs to the object's dataset.
        /// </summary>
        private void ReleaseForm() {
            if (grid_matrices != null) {
                pan.Controls.Remove(grid_matrices);
                grid_matrices.DataSource = null;
                grid_matrices.MainView = null;
                if (dgr_view != null) {
                    dgr_view.RowStyle -= new RowStyleEventHandler(dgr_view_RowStyle);
                    dgr_view.FocusedRowChanged -= new FocusedRowChangedEventHandler(dgr_view_FocusedRowChanged);
                    dgr_view.Dispose();
                    dgr_view = null;
                }
            }
            if (dt_riskparam != null) {
                dt_riskparam.Clear();
                dt_riskparam.Dispose();
                dt_riskparam = null;
            }
            if (dt_gridsource != null) {
                dt_gridsource.Clear();
                dt_gridsource.Dispose();
                dt_gridsource = null;
            }

            if (mem_comment != null) {
                mem_comment.Validating -= new System.ComponentModel.CancelEventHandler(mem_comment_Validating);
            }
        }
        #endregion

        #region JC Procedures
        /// <summary>
        /// Passes an empty read-only flag, so the full layout with both memo boxes is shown.
        /// </summary>
        public cAnalysisRiskMatrixChooserForm(DatabaseHandler conn, cObject dbval, String s_tablename, String s_analysetype, String s_layoutmode) : this(conn, dbval, s_tablename, s_analysetype, s_layoutmode, "") { }

        public cAnalysisRiskMatrixChooserForm(DatabaseHandler conn, cObject dbval, String s_tablename, String s_analysetype, String s_layoutmode, string s_readonly) {
            try {
                formactiveconn = conn;
                s_skjemakategori = s_analysetype;
                // A type starting with RISK loses its first five characters, e.g. "RISK_ABC" gives
                // category "ABC"; any other type is used unchanged.
                if (s_analysetype.StartsWith("RISK")) {
                    this.s_analysekategori = s_analysetype.Substring(5);
                } else {
                    this.s_analysekategori = s_analysetype;
                }
                s_layout = s_layoutmode;
                this.s_readonly = s_readonly;
                this.dbval_object = dbval;
                this.FormCategory = "ANAINFO";
                this.FormObjectVariant = dbval_object.ObjectVariant;
                this.FormLevel = 1;
                this.FormObjectTableName = s_tablename;

                // The object ID is read from the first row of the named table. For any table name
                // other than these two, FormObjectID and dt_t166 stay unset.
                if (FormObjectTableName == "t163rcm_analyse") {
                    this.FormObjectID = dbval_object.DSObject.Tables[s_tablename].Rows[0]["analyse_id"].ToString();
                    dt_t166 = dbval_object.DSObject.Tables["t166rcm_risiko"];
                } else if (FormObjectTableName == "kvittskjema") {
                    this.FormObjectID = dbval_object.DSObject.Tables[s_tablename].Rows[0]["skjemaid"].ToString();
                }
                
                // The panel and grid must exist before GetRiskParams, because that method binds
                // the grid and adds it to the panel.
                pan = new cJTPanelControl();
                pan.Dock = DockStyle.Fill;
                this.Controls.Add(pan);
                grid_matrices = new GridControl();
                // Hent risikokonfigurasjon
                string s = GetRiskParams();
                if (s != "OK") {
                    throw new DatabaseException(s);
                }

                // SetDetPanel in this class always returns true, so this dispose is not reached.
                if (!SetDetPanel()) {
                    base.Dispose();
                }
            } catch (DatabaseException dbe) {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
                base.Dispose();
            } catch (Exception ex) {
                if (ex.Message == "DataNotFound") {
                    base.Dispose();
                } else if (ex.Message == "NoPrivilegies") {
                    base.Dispose();
                    CancelFormShow = true;
                } else {
                    cUserMessage.ExceptionHandling(ex);
                    base.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns "OK" or an error message and never throws. Each call builds new dt_riskparam and
        /// dt_gridsource tables and rebinds the grid, which is how UpdateData reloads the current
        /// values.
        /// </summary>
        private string GetRiskParams() {
            string s_retmsg = "OK";
            try {
                // Hent risikoparamerene som skal være med på matrisen
                dt_riskparam = new DataTable();
                // Doubles single quotes so the category can sit inside the quoted SQL literal; a
                // null category queries for the empty string.
                string s_kategori = (s_analysekategori ?? "").Replace("'", "''");
                s_retmsg = formactiveconn.GetDataTable(dt_riskparam, "select par_nr, type, kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, sikkerhet_k, k1, k2, k3 from t178rcm_risikokonf where kategori = '" + s_kategori + "' order by par_nr");
                if (s_retmsg != "OK") {
                    throw new DatabaseException(s_retmsg);
                }

                // Lag dt_gridsource
                dt_gridsource = new DataTable();
                // Every column is untyped except risiko_nr, which is Int32 so the colour rules
                // compare numbers. Only the caption and description for the current language
                // suffix are copied.
                dt_gridsource.Columns.Add(new DataColumn("risikopar"));
                dt_gridsource.Columns.Add(new DataColumn("kommentar"));
                dt_gridsource.Columns.Add(new DataColumn("beskrivelse_" + cStartData.LangSuffix));
                dt_gridsource.Columns.Add(new DataColumn("ledetekst_" + cStartData.LangSuffix));
                dt_gridsource.Columns.Add(new DataColumn("konsekvens"));
                dt_gridsource.Columns.Add(new DataColumn("sannsynlighet"));
                dt_gridsource.Columns.Add(new DataColumn("risiko"));
                dt_gridsource.Columns.Add(new DataColumn("risiko_nr", typeof(System.Int32)));
                
                // Set before the loop from the query's row count, so it matches the number of grid
                // rows added below.
                i_noofparams = dt_riskparam.Rows.Count;

                foreach (DataRow rp in dt_riskparam.Rows) {
                    DataRow grow = dt_gridsource.NewRow();
                    grow["risikopar"] = rp["par_nr"];
                    grow["ledetekst_" + cStartData.LangSuffix] = rp["ledetekst_" + cStartData.LangSuffix];
                    grow["beskrivelse_" + cStartData.LangSuffix] = rp["beskrivelse_" + cStartData.LangSuffix];

                    // Hent gjeldende matriseverdier fra tabellen
                    // Hvis ingen matriseverdier finnes, la denne være tom

                    // Sjekk ut analysetabellen
                    if (FormObjectTableName == "t163rcm_analyse") {
                        // Values are filled only when exactly one t166 row matches; with none or
                        // with several, the grid row's values stay empty.
                        DataRow[] arr = dt_t166.Select("risikopar = '" + rp["par_nr"].ToString() + "'");
                        if (arr.Length == 1) {
                            DataRow row = arr[0];
                            grow["konsekvens"] = row["konsekvens"];
                            grow["sannsynlighet"] = row["sannsynlighet"];
                            grow["risiko"] = row["risiko"];
                            grow["risiko_nr"] = row["risiko_nr"];
                            grow["kommentar"] = row["kommentar"];
                        }
                    } else if (FormObjectTableName == "kvittskjema") {
                        // Hvis skjema, les av verdiene fra tabellfeltet.
                        String s_tmp = "";
                        // A kvittskjema keeps each parameter in a column named by analysis type
                        // plus parameter number. For example, type "RISK_A" and parameter 3 give
                        // column "RISK_A3", with the comment in "RISK_A3_rem". A missing column
                        // leaves the row empty.
                        if (dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(s_skjemakategori + rp["par_nr"].ToString())) {
                            s_tmp = dbval_object.DSObject.Tables["kvittskjema"].Rows[0][s_skjemakategori + rp["par_nr"].ToString()].ToString();
                        }
                        if (s_tmp.Length > 0) {
                            string s_konsekvens = "";
                            string s_sannsynlighet = "";
                            string s_riskverdi = "";
                            string s_riskvalue = "";
                            // A risk value that is not an integer gives risiko_nr 0, so the
                            // numeric column always gets a value once a combination is stored.
                            cAnalysisRiskMatrixForm.DecodeRiskParams(s_tmp, out s_konsekvens, out s_sannsynlighet, out s_riskverdi, out s_riskvalue);
                            grow["konsekvens"] = s_konsekvens;
                            grow["sannsynlighet"] = s_sannsynlighet;
                            grow["risiko"] = s_riskverdi;
                            if (cFunctions.IsIntegerNumber(s_riskverdi)) {
                                grow["risiko_nr"] = System.Convert.ToInt32(s_riskverdi);
                            } else {
                                grow["risiko_nr"] = 0;
                            }
                        }
                        if (dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(s_skjemakategori + rp["par_nr"].ToString() + "_rem")) {
                           grow["kommentar"] = dbval_object.DSObject.Tables["kvittskjema"].Rows[0][s_skjemakategori + rp["par_nr"].ToString() + "_rem"].ToString(); 
                        }
                        
                    }

                    dt_gridsource.Rows.Add(grow);
                }
                // Rebinding on every call makes the view regenerate its columns from
                // dt_gridsource.
                grid_matrices.DataSource = dt_gridsource;
                pan.Controls.Add(grid_matrices);
            } catch (DatabaseException dbe) {
                s_retmsg = dbe.DatabaseMessage;
            } catch (Exception ex) {
                s_retmsg = ex.Message;
            }

            return s_retmsg;
        }

        /// <summary>
        /// Configures the view, hooks its events, captions the shown columns and hides the rest. It
        /// also places the memo boxes and adds colour rules on risiko_nr. Positions are set for the
        /// free layout first and shifted afterwards for "Docked".
        /// </summary>
        protected override bool SetDetPanel() {

            LabelControl lab0 = new LabelControl();
            lab0.Text = cJTApplicationText.GetUserMessage("CHOOSERISKPARAM");
            lab0.Left = 10;
            lab0.Top = 10;

            grid_matrices.Top = 30;
            grid_matrices.Left = 0;
            grid_matrices.Width = 275;
            grid_matrices.Height = 300;

            // ForceInitialize creates the default GridView and its columns from the bound table,
            // which the cast and the column loop below depend on.
            grid_matrices.ForceInitialize();
            dgr_view = (GridView)grid_matrices.MainView;
            // Gridegenskaper
            dgr_view.OptionsView.ShowIndicator = false;
            dgr_view.OptionsView.ShowGroupPanel = false;
            dgr_view.OptionsSelection.EnableAppearanceFocusedCell = false;
            dgr_view.OptionsBehavior.Editable = false;
            dgr_view.OptionsView.RowAutoHeight = true;
            

            dgr_view.RowStyle += new RowStyleEventHandler(dgr_view_RowStyle);
            dgr_view.FocusedRowChanged += new FocusedRowChangedEventHandler(dgr_view_FocusedRowChanged);

            // Every column gets a word-wrapping memo editor, so RowAutoHeight can grow rows for
            // long text.
            foreach (GridColumn col in dgr_view.Columns) {
                RepositoryItemMemoEdit jtmemo = new RepositoryItemMemoEdit();
                jtmemo.WordWrap = true;
                col.ColumnEdit = jtmemo;

                switch (col.FieldName) {
                    // Only the column for the current language suffix exists, so only one of these
                    // labels can match.
                    case "ledetekst_no":
                    case "ledetekst_en":
                    case "ledetekst_se":
                    case "ledetekst_de":
                    case "ledetekst_es":
                    case "ledetekst_fr":

                        col.Caption = cJTApplicationText.GetUserMessage("RISKPARAM");
                        col.Width = 120;
                        break;

                    case "konsekvens":
                        col.Caption = cJTApplicationText.GetUserMessage("CONSEQUENCEABB");
                        col.ToolTip = cJTApplicationText.GetUserMessage("CONSEQUENCE");
                        col.Width = 60;
                        break;

                    case "sannsynlighet":
                        col.Caption = cJTApplicationText.GetUserMessage("PROBABB");
                        col.ToolTip = cJTApplicationText.GetUserMessage("PROBABILITY");
                        col.Width = 60;
                        break;

                    // Both risk columns get the same caption. Any other field, such as risikopar,
                    // kommentar or the description, falls to default and is hidden.
                    case "risiko":
                    case "risiko_nr":
                        col.Caption = cJTApplicationText.GetUserMessage("RISK");
                        col.ToolTip = cJTApplicationText.GetUserMessage("RISK");
                        col.Width = 60;
                        break;
                    default:
                        col.VisibleIndex = -1;
                        break;
                }
            }

            LabelControl lab = new LabelControl();
            lab.Text = cJTApplicationText.GetUserMessage("RISKDESCRIPTION");
            lab.Left = 10;
            lab.Top = 345;
            mem_desc = new cJTMemoEdit();
            mem_desc.Properties.ReadOnly = true;
            mem_desc.Top = 370;
            mem_desc.Left = 10;
            mem_desc.Width = 255;
            mem_desc.Height = 100;

            LabelControl lac = new LabelControl();
            lac.Text = cJTApplicationText.GetUserMessage("RISKCOMMENTARY");
            lac.Left = 10;
            lac.Top = 480;
            mem_comment = new cJTMemoEdit();
            mem_comment.Left = 10;
            mem_comment.Height = 100;
            mem_comment.Width = 255;
            mem_comment.Top = 505;
            // The comment text is copied to the dataset each time the comment box validates,
            // usually when focus leaves it.
            mem_comment.Validating += new System.ComponentModel.CancelEventHandler(mem_comment_Validating);

            // In read-only mode the memo boxes are still created and hooked but never placed on
            // the panel.
            if (s_readonly != "ReadOnly") {
                pan.Controls.Add(lab0);
                pan.Controls.Add(lab);
                pan.Controls.Add(mem_desc);
                pan.Controls.Add(lac);
                pan.Controls.Add(mem_comment);
            }

            // The docked layout shortens the grid and memo boxes so the chooser fits beside the
            // matrix in the tab form.
            if (s_layout == "Docked") {
                grid_matrices.Height = 250;
                lab.Top = 295;
                mem_desc.Top = 320;
                mem_desc.Height = 60;
                lac.Top = 395;
                mem_comment.Top = 420;
                mem_comment.Height = 60;
            }

            // Egengskaper
            if (dgr_view != null) {
                GridColumn ncol = dgr_view.Columns["risiko_nr"];

                if (ncol != null) {

                    // Both limits come from cAnalysis for this category. Example with accepted
                    // limit 4 and unaccepted limit 8: risk 3 gets green, risk 5 gets yellow, and
                    // risk 9 meets both the yellow and the red rules. A limit of 0 or below skips
                    // its rules.
                    int i_grense = cFunctions.ObjectIdToInt(cAnalysis.UnAcceptedRisk(formactiveconn, this.s_analysekategori));
                    int i_middels = cFunctions.ObjectIdToInt(cAnalysis.AcceptedRisk(formactiveconn, this.s_analysekategori));

                    if (i_middels > 0) {
                        StyleFormatCondition sfc_middels = new StyleFormatCondition();
                        dgr_view.FormatConditions.Add(sfc_middels);
                        sfc_middels.Column = ncol;
                        sfc_middels.Value1 = i_middels;
                        sfc_middels.Appearance.BackColor = Color.LightGreen;
                        sfc_middels.Condition = FormatConditionEnum.LessOrEqual;
                        sfc_middels.ApplyToRow = true;
                    }
                    if (i_middels > 0) {
                        StyleFormatCondition sfc_groroms = new StyleFormatCondition();
                        dgr_view.FormatConditions.Add(sfc_groroms);
                        sfc_groroms.Column = ncol;
                        sfc_groroms.Value1 = i_middels;
                        sfc_groroms.Appearance.BackColor = Color.Yellow;
                        sfc_groroms.Condition = FormatConditionEnum.Greater;
                        sfc_groroms.ApplyToRow = true;
                    }
                    if (i_grense > 0) {
                        StyleFormatCondition sfc_storre = new StyleFormatCondition();
                        dgr_view.FormatConditions.Add(sfc_storre);
                        sfc_storre.Column = ncol;
                        sfc_storre.Value1 = i_grense;
                        sfc_storre.Appearance.BackColor = Color.Red;
                        sfc_storre.Condition = FormatConditionEnum.GreaterOrEqual;
                        sfc_storre.ApplyToRow = true;
                    }
                    // Added whatever the limits are; it compares risiko_nr with null and paints
                    // such rows white.
                    StyleFormatCondition sfc = new StyleFormatCondition();
                    dgr_view.FormatConditions.Add(sfc);
                    sfc.Column = ncol;
                    sfc.Value1 = null;
                    sfc.Appearance.BackColor = System.Drawing.Color.White;
                    sfc.Condition = FormatConditionEnum.Equal;
                    sfc.ApplyToRow = true;
                }
            }

            return true;
        }
        #endregion

        #region JC Events
        private void mem_comment_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            TransferCommentToDataSet();
        }

        /// <summary>
        /// Writes the comment box text only when it differs from the focused row's stored comment.
        /// It writes to the grid table and then to the object: the analysis case updates the
        /// parameter's t166 row or adds one, and the kvittskjema case writes the "_rem" column if
        /// that column exists. Any exception is swallowed.
        /// </summary>
        internal void TransferCommentToDataSet() {
            try {
                if ((dgr_view != null) && dgr_view.RowCount > 0) {

                    // Les ut gjeldende rad
                    DataRow rad = dgr_view.GetDataRow(dgr_view.FocusedRowHandle);
                    if (rad != null) {
                        string s_val = rad["kommentar"].ToString();
                        if (mem_comment.Text != s_val) {
                            // Finn riktig rad i fyllingsdatasettet
                            DataRow[] arr = dt_gridsource.Select("risikopar = '" + s_currentparam + "'");
                            if (arr.Length != 0) {
                                arr[0]["kommentar"] = mem_comment.Text;
                            }
                            if (FormObjectTableName == "t163rcm_analyse") {
                                // Skal sjekke om rader må legges til eller kun sendes til update.
                                DataRow[] Concrows = dbval_object.DSObject.Tables["t166rcm_risiko"].Select("risikopar = '" + s_currentparam + "'");
                                if (Concrows.Length != 0) {
                                    Concrows[0]["kommentar"] = mem_comment.Text;
                                } else {
                                    // A new t166 row gets only the id, parameter and comment, without
                                    // consequence or probability, since no combination has been
                                    // chosen for it yet.
                                    DataRow newrow = dbval_object.DSObject.Tables["t166rcm_risiko"].NewRow();
                                    newrow["analyse_id"] = this.FormObjectID;
                                    newrow["risikopar"] = s_currentparam;
                                    newrow["kommentar"] = mem_comment.Text;
                                    // Ikke mulig å sette konsekvens og sannsynlighet her, fordi vi ikke vet om risikoforeningen er reell
                                    dbval_object.DSObject.Tables["t166rcm_risiko"].Rows.Add(newrow);
                                }
                            } else if (FormObjectTableName == "kvittskjema") {
                                // Hvis skjema, skriv kommentaren til tabellfeltet.
                                if (dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(s_skjemakategori + s_currentparam + "_rem")) {
                                    // The kvittskjema has a single row, so the comment always goes
                                    // to row 0.
                                    dbval_object.DSObject.Tables["kvittskjema"].Rows[0][s_skjemakategori + s_currentparam + "_rem"] = mem_comment.Text;
                                }
                            }
                        }
                    }
                }
            } catch { }
        }

        /// <summary>
        /// Shows the focused row's description for the current language; with no rows the box keeps
        /// its old text.
        /// </summary>
        private void FillDescriptionEdit() {
            if ((dgr_view != null) && dgr_view.RowCount > 0) {

                // Les ut gjeldende rad
                DataRow rad = dgr_view.GetDataRow(dgr_view.FocusedRowHandle);
                if (rad != null) {
                    mem_desc.EditValue = rad["beskrivelse_" + cStartData.LangSuffix].ToString();
                }
            }
        }

        /// <summary>
        /// Loads the focused row's comment into the comment box, replacing whatever was typed
        /// there.
        /// </summary>
        private void FillCommentEdit() {
            if ((dgr_view != null) && dgr_view.RowCount > 0) {

                // Les ut gjeldende rad
                DataRow rad = dgr_view.GetDataRow(dgr_view.FocusedRowHandle);
                if (rad != null) {
                    mem_comment.Text = rad["kommentar"].ToString();
                }
            }
        }

        #endregion

        #region Trigger events
        /// <summary>
        /// Selects the first row and pushes its parameter out the same way a focus change does, so
        /// the matrix shows a parameter from the start. With no rows nothing happens and
        /// s_currentparam stays null.
        /// </summary>
        public void Initialize() {
            if ((dgr_view != null) && dgr_view.RowCount > 0) {
                dgr_view.SelectRow(0);
                String s_param = dgr_view.GetDataRow(dgr_view.FocusedRowHandle)["risikopar"].ToString();
                this.s_currentparam = s_param;
                FillCommentEdit();
                FillDescriptionEdit();
                if (jtactiveriskparamchanged != null) {
                    jtactiveriskparamchanged(dgr_view, new cJTEventArgs(s_param));
                }
            }
        }

        private void dgr_view_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
            UpdateMatrixControl();
        }

        /// <summary>
        /// When no data row is focused, for example on an empty grid, it returns at once and leaves
        /// s_currentparam and both memo boxes as they were.
        /// </summary>
        private void UpdateMatrixControl() {
            DataRow rad = dgr_view.GetDataRow(dgr_view.FocusedRowHandle);
            if (rad == null) {
                return;
            }
            String s_param = rad["risikopar"].ToString();
            this.s_currentparam = s_param;
            FillCommentEdit();
            FillDescriptionEdit();
            if (jtactiveriskparamchanged != null) {
                jtactiveriskparamchanged(this, new cJTEventArgs(s_param));
            }
        }

        /// <summary>
        /// Draws every row in bold by deriving a new font from the row's current appearance font.
        /// </summary>
        private void dgr_view_RowStyle(object sender, RowStyleEventArgs e) {
            Font f = e.Appearance.Font;
            e.Appearance.Font = new Font(f, FontStyle.Bold);
        }

        #endregion
        #region Referances from matrix
        /// <summary>
        /// Stores a combination chosen in the matrix for s_currentparam, first in the grid table
        /// and then in the object. The analysis case updates or adds the t166 row and, when the
        /// object was found, also copies probability and consequence to the t163 row as frekvens
        /// and konsekvens. Any exception is swallowed.
        /// </summary>
        internal void InsertChosenRiskCombination(String s_risk, String s_sanns, String s_kons) {
            try {
                DataRow[] arr = dt_gridsource.Select("risikopar = '" + s_currentparam + "'");
                if (arr.Length != 0) {
                    DataRow row = arr[0];
                    row["sannsynlighet"] = s_sanns;
                    row["konsekvens"] = s_kons;
                    row["risiko"] = s_risk;
                    if (cFunctions.IsIntegerNumber(s_risk)) {
                        // Example: risk "6" gives risiko_nr 6, while an empty or non-numeric risk
                        // gives 0.
                        row["risiko_nr"] = System.Convert.ToInt32(s_risk);
                    } else {
                        row["risiko_nr"] = 0;
                    }
                }
                if (FormObjectTableName == "t163rcm_analyse") {
                    DataRow[] Concrows = dbval_object.DSObject.Tables["t166rcm_risiko"].Select("risikopar = '" + s_currentparam + "'");
                    if (Concrows.Length != 0) {
                        DataRow Concrow = Concrows[0];
                        Concrow["risiko"] = s_risk;
                        if (cFunctions.IsIntegerNumber(s_risk)) {
                            Concrow["risiko_nr"] = System.Convert.ToInt32(s_risk);
                        } else {
                            Concrow["risiko_nr"] = 0;
                        }
                        Concrow["konsekvens"] = s_kons;
                        Concrow["sannsynlighet"] = s_sanns;
                    } else {
                        DataRow newrow = dbval_object.DSObject.Tables["t166rcm_risiko"].NewRow();
                        // An empty FormObjectID leaves analyse_id unset on the new row.
                        if (FormObjectID.Length > 0) {
                            newrow["analyse_id"] = this.FormObjectID;
                        }
                        newrow["risikopar"] = s_currentparam;
                        newrow["sannsynlighet"] = s_sanns;
                        newrow["konsekvens"] = s_kons;
                        newrow["risiko"] = s_risk;
                        if (cFunctions.IsIntegerNumber(s_risk)) {
                            newrow["risiko_nr"] = System.Convert.ToInt32(s_risk);
                        } else {
                            newrow["risiko_nr"] = 0;
                        }
                        dbval_object.DSObject.Tables["t166rcm_risiko"].Rows.Add(newrow);
                    }
                    // Fyll riskotabelll t163rcm_analyse
                    if (dbval_object.ObjectFound) {
                        dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["frekvens"] = s_sanns;
                        dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["konsekvens"] = s_kons;
                    }
                } else if (FormObjectTableName == "kvittskjema") {
                    // Only a complete combination is written, as
                    // "consequence;probability;risk;flag", e.g. "3;2;6;J". The flag is "J" when
                    // risk is at or above the unaccepted limit (none when it is 0); a non-numeric
                    // risk counts as -1 and so gets "N".
                    if (dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(s_skjemakategori + s_currentparam) && 
                        s_kons.Length > 0 && s_sanns.Length > 0 && s_risk.Length > 0) {

                        // Reads the unaccepted-risk limit again on each call, so the J/N flag
                        // always uses the current setting.
                        int i_grense = cFunctions.ObjectIdToInt(cAnalysis.UnAcceptedRisk(formactiveconn, this.s_analysekategori));
                        string s_grense = "N";
                        int i_risk = -1;
                        try {
                            i_risk = System.Convert.ToInt32(s_risk);
                        } catch { }
                        if (i_grense > 0 && i_risk >= i_grense) {
                            s_grense = "J";
                        }

                        // Overwrites the whole packed value; the separate "_rem" comment column is
                        // not touched.
                        dbval_object.DSObject.Tables["kvittskjema"].Rows[0][s_skjemakategori + s_currentparam] = s_kons + ";" + s_sanns + ";" + s_risk + ";" + s_grense;
                    }
                }

            } catch { }
        }
        #endregion

        #region Other
        /// <summary>
        /// Reloads parameters and values, rebinds the grid and refreshes the comment box. It then
        /// runs the focus-change path so the matrix and listeners follow the focused row.
        /// </summary>
        internal void UpdateData() {
            GetRiskParams();
            grid_matrices.RefreshDataSource();
            FillCommentEdit();
            UpdateMatrixControl();
        }

        /// <summary>
        /// Does the same as UpdateData.
        /// </summary>
        internal void UpdateAfterChanges() {
            UpdateData();

        }
        #endregion

        /// <summary>
        /// Releases the grid, view handlers and local tables before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            ReleaseForm();
            b_reusedbval = true;
            base.Dispose(disposing);
        }

    }
}
