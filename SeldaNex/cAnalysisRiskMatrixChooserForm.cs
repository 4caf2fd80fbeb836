/*
 * Builds a panel for choosing one risk parameter of an analysis or a form, showing each parameter
 * with its current consequence, probability and risk values. The constructor reads the parameter
 * list for the category from t178rcm_risikokonf into a grid table and fills each row from the
 * object's dataset, either from t166rcm_risiko rows or from coded columns of the kvittskjema row.
 * Focusing a grid row sets the current parameter, fills the description and comment boxes and
 * raises jtactiveriskparamchanged. Matrix picks arrive through InsertChosenRiskCombination and
 * comment edits through TransferCommentToDataSet; both write to the grid table and back into the
 * shared dataset for the current parameter. Owners call Initialize after construction to focus the
 * first row and raise the first event.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using JTLib;
using WELDEBEX;
using JTDBConn;
using JTUserMessage;
using QuadaNix;


namespace SeldaNex
{
    /// <summary>
    /// Data for the grid lives in dt_gridsource, one row per parameter, while changes are also
    /// mirrored into dbval_object.DSObject so they reach the object being edited.
    /// </summary>
    public class cAnalysisRiskMatrixChooserForm : cForm
    {
        #region internal variables

        /// <summary>
        /// Created in the constructor before GetRiskParams, because GetRiskParams binds it to its
        /// data and adds it to the panel.
        /// </summary>
        DevExpress.XtraGrid.GridControl grid_matrices;
        /// <summary>
        /// Read-only box showing the description of the focused parameter in the current language.
        /// </summary>
        cJTMemoEdit mem_desc;
        /// <summary>
        /// Editable comment box for the focused parameter; its Validating event writes the text
        /// back through TransferCommentToDataSet.
        /// </summary>
        cJTMemoEdit mem_comment;

        /// <summary>
        /// Parameter rows for the category from t178rcm_risikokonf, ordered by par_nr.
        /// </summary>
        DataTable dt_riskparam;
        /// <summary>
        /// Grid data: one row per parameter, keyed by risikopar, with texts, values and comment;
        /// risiko_nr is the integer form of risiko used by the colour conditions.
        /// </summary>
        DataTable dt_gridsource;
        /// <summary>
        /// Points to the dataset's t166rcm_risiko table only in analysis mode; it stays null for
        /// kvittskjema.
        /// </summary>
        DataTable dt_t166;

        /// <summary>
        /// Main view of grid_matrices, set in SetDetPanel; most methods check it for null because
        /// Dispose may run before it exists.
        /// </summary>
        GridView dgr_view;
        cJTPanelControl pan;
        string s_layout;
        /// <summary>
        /// par_nr of the parameter whose values and comment are being edited; empty until
        /// Initialize or a focus change sets it, and all write-back methods select rows by it.
        /// </summary>
        string s_currentparam = "";
        /// <summary>
        /// The value "ReadOnly" leaves out the labels and memo boxes, so only the grid is shown.
        /// </summary>
        string s_readonly="";
        /// <summary>
        /// Category used in database lookups: the analysis type with a leading "RISK" prefix
        /// removed.
        /// </summary>
        string s_analysekategori;
        /// <summary>
        /// Full analysis type as given; in kvittskjema mode it prefixes the column names holding
        /// each parameter's values.
        /// </summary>
        string s_skjemakategori;

        #endregion
        #region events
        /// <summary>
        /// Backing delegate for jtactiveriskparamchanged; raised with a cJTEventArgs carrying the
        /// par_nr of the new current parameter.
        /// </summary>
        private event EventHandler ec;


        /// <summary>
        /// Custom accessors make subscribing and unsubscribing lock-free so concurrent callers do
        /// not lose each other's handlers.
        /// </summary>
        public event EventHandler jtactiveriskparamchanged
        {
            add
            {
                EventHandler ec_prev;
                EventHandler ec_cur = ec;

                // Retries until CompareExchange finds ec unchanged since it was read; if another
                // thread swapped in a new delegate meanwhile, the combine is redone on that new
                // value.
                do
                {
                    ec_prev = ec_cur;
                    ec_cur = System.Threading.Interlocked.CompareExchange(ref ec, (EventHandler)System.Delegate.Combine(ec_prev, value), ec_prev);
                }
                while ((object)ec_cur != (object)ec_prev);
            }

            remove
            {
                EventHandler ec_prev;
                EventHandler ec_cur = ec;

                // Same retry loop as add, removing the handler from whichever delegate is current.
                do
                {
                    ec_prev = ec_cur;
                    ec_cur = System.Threading.Interlocked.CompareExchange(ref ec, (EventHandler)System.Delegate.Remove(ec_prev, value), ec_prev);
                }
                while ((object)ec_cur != (object)ec_prev);
            }
        }
        #endregion
        #region public variables

        /// <summary>
        /// Number of parameter rows read for the category, reset on each GetRiskParams call.
        /// </summary>
        int i_noofparams = 0;

        public int NoOfParams
        {
            get { return i_noofparams; }
        }
        #endregion
        #region constructors


        #region   plan analyse og sjekklist

        /// <summary>
        /// Same as the full constructor with an empty readonly mode, so the memo boxes are shown.
        /// </summary>
        public cAnalysisRiskMatrixChooserForm(cDBConn conn, cObject dbval, string s_tablename, string s_analysetype, string s_layoutmode)
            : this(conn, dbval, s_tablename, s_analysetype, s_layoutmode, "")
        {
        }


        /// <summary>
        /// Any failure is caught here and the form disposes itself instead of throwing to the
        /// caller; the caller must check the form's state before showing it.
        /// </summary>
        public cAnalysisRiskMatrixChooserForm(cDBConn conn, cObject dbval, string s_tablename, string s_analysetype, string s_layoutmode, string s_readonly)
        {
            try
            {

                formactiveconn = conn;
                s_skjemakategori = s_analysetype;
                // A "RISK" type loses its first five characters, for example "RISK_ABC" becomes
                // the category "ABC"; other types are used unchanged.
                if (s_analysetype.StartsWith("RISK"))
                {
                    s_analysekategori = s_analysetype.Substring(5);
                }
                else
                {
                    s_analysekategori = s_analysetype;
                }
                s_layout = s_layoutmode;
                this.s_readonly = s_readonly;

                dbval_object = dbval;
                FormCategory = "ANAINFO";
                FormObjectVariant = dbval_object.ObjectVariant;
                FormLevel = 1;
                FormObjectTableName = s_tablename;
                // The object id column depends on the table: analyse_id for analyses, skjemaid for
                // forms; other table names leave FormObjectID unset and fill no values from the
                // dataset.
                if (FormObjectTableName == "t163rcm_analyse")
                {
                    FormObjectID = dbval_object.DSObject.Tables[s_tablename].Rows[0]["analyse_id"].ToString();
                    dt_t166 = dbval_object.DSObject.Tables["t166rcm_risiko"];

                }else if (FormObjectTableName == "kvittskjema")
                {
                    FormObjectID = dbval_object.DSObject.Tables[s_tablename].Rows[0]["skjemaid"].ToString();
                }

                // The panel must exist before GetRiskParams, which adds the grid to it, and before
                // SetDetPanel, which adds the remaining controls.
                pan = new cJTPanelControl();
                pan.Dock = DockStyle.Fill;
                Controls.Add(pan);


                grid_matrices = new DevExpress.XtraGrid.GridControl();
                
                


                // GetRiskParams reports errors as a return string rather than an exception, so it
                // is turned into a cDBException here to reach the catch below.
                string s_result = GetRiskParams();
                if (s_result != "OK")
                {
                    throw new cDBException(s_result);
                }


                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (cDBException edb)
            {
                cUserMessage.ShowMessage(edb.JTMessage);
                this.Dispose();
            }
            catch (Exception e)
            {
                // These two messages are treated as silent aborts with no message shown; only
                // "NoPrivilegies" also sets CancelFormShow.
                if (e.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    this.Dispose();
                    CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(e);
                    this.Dispose();
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Returns "OK" on success or the error text; exceptions are caught and turned into that
        /// text. Each call builds a new dt_gridsource and binds it to the grid, which is how
        /// UpdateData reloads.
        /// </summary>
        string GetRiskParams()
        {
            string s_result = "OK";
            try
            {
                dt_riskparam = new DataTable();

                // Only the category is quote-escaped; the language columns cStartData.LangSuffix
                // picks from must be among those selected here.
                s_result = formactiveconn.GetDataTable(ref dt_riskparam, "select par_nr, type, kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, "
                    + "ledetekst_es, ledetekst_fr, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, sikkerhet_k, k1, k2, k3 "
                    + "from t178rcm_risikokonf where kategori = '" + (s_analysekategori ?? "").Replace("'", "''") + "' order by par_nr");



                if (s_result != "OK")
                {
                    throw new cDBException(s_result);
                }

                GridColumn dgc_group = new GridColumn();


                dt_gridsource = new DataTable();

                // risikopar holds the parameter number and is the key that every later Select on
                // this table uses.
                dt_gridsource.Columns.Add(new DataColumn("risikopar"));
                dt_gridsource.Columns.Add(new DataColumn("kommentar"));
                dt_gridsource.Columns.Add(new DataColumn("beskrivelse_" + cStartData.LangSuffix));
                dt_gridsource.Columns.Add(new DataColumn("ledetekst_" + cStartData.LangSuffix));
                dt_gridsource.Columns.Add(new DataColumn("konsekvens"));
                dt_gridsource.Columns.Add(new DataColumn("sannsynlighet"));
                dt_gridsource.Columns.Add(new DataColumn("risiko"));
                // Typed as int so the format conditions in SetDetPanel compare numbers, not
                // strings.
                dt_gridsource.Columns.Add(new DataColumn("risiko_nr",typeof (int)));


                i_noofparams = dt_riskparam.Rows.Count;

                DataRow dr;
                foreach (DataRow dr_param in dt_riskparam.Rows)
                {
                    dr = dt_gridsource.NewRow();

                    dr["risikopar"] = dr_param["par_nr"];
                    dr["ledetekst_" + cStartData.LangSuffix] = dr_param["ledetekst_" + cStartData.LangSuffix];
                    dr["beskrivelse_" + cStartData.LangSuffix] = dr_param["beskrivelse_" + cStartData.LangSuffix];
                    if (FormObjectTableName == "t163rcm_analyse")
                    {
                        DataRow[] dra = dt_t166.Select("risikopar = '" + dr_param["par_nr"].ToString() + "'");
                        // Values are copied only when exactly one t166rcm_risiko row matches; none
                        // or several leave the row's values empty.
                        if (dra.Length == 1)
                        {
                            DataRow dr160 = dra[0];
                            dr["konsekvens"] = dr160["konsekvens"];
                            dr["sannsynlighet"] = dr160["sannsynlighet"];
                            dr["risiko"] = dr160["risiko"];
                            dr["risiko_nr"] = dr160["risiko_nr"];
                            dr["kommentar"] = dr160["kommentar"];
                        }
                    }
                    else if (FormObjectTableName == "kvittskjema")
                    {
                        string s_param = "";
                        // Each parameter's values sit in a column named type plus par_nr, for
                        // example "RISKX" and par_nr 4 give "RISKX4"; a missing column leaves the
                        // row empty.
                        if (dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(s_skjemakategori + dr_param["par_nr"].ToString()))
                        {
                            s_param = dbval_object.DSObject.Tables["kvittskjema"].Rows[0][s_skjemakategori + dr_param["par_nr"].ToString()].ToString();
                        }

                        if (s_param.Length > 0)
                        {
                            string s_kons = "";
                            string s_sanns = "";
                            string s_risiko = "";
                            string s_unacceptable = "";
                            // DecodeRiskParams splits the stored string into consequence,
                            // probability, risk and the unacceptable flag, the reverse of the
                            // string built in InsertChosenRiskCombination.
                            cAnalysisRiskMatrixForm.DecodeRiskParams(s_param, out s_kons, out s_sanns, out s_risiko, out s_unacceptable);

                            dr["konsekvens"] = s_kons;
                            dr["sannsynlighet"] = s_sanns;
                            dr["risiko"] = s_risiko;
                            // A non-integer risk text still shows in risiko but gets risiko_nr 0,
                            // so it falls below any positive colour threshold.
                            if (cFunctions.IsIntegerNumber(s_risiko))
                            {
                                dr["risiko_nr"] = System.Convert.ToInt32(s_risiko);
                            }
                            else
                            {
                                dr["risiko_nr"] = 0;
                            }
                        }
                        // The comment lives in a sibling column with the suffix "_rem", for
                        // example "RISKX4_rem".
                        if (dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(s_skjemakategori + dr_param["par_nr"].ToString()+"_rem"))
                        {
                            dr["kommentar"] =  dbval_object.DSObject.Tables["kvittskjema"].Rows[0][s_skjemakategori + dr_param["par_nr"].ToString() + "_rem"].ToString();
                        }
                    }
                    dt_gridsource.Rows.Add(dr);

                }

                grid_matrices.DataSource = dt_gridsource;
                pan.Controls.Add(grid_matrices);

            }
            catch (cDBException q)
            {
                s_result = q.JTMessage;
            }
            catch (Exception e)
            {
                s_result = e.Message;
            }
            return s_result;
        }
        /// <summary>
        /// Lays out the label, grid and memo boxes, configures the grid's columns and adds colour
        /// rules for risk levels; it always returns true.
        /// </summary>
        protected override bool SetDetPanel()
        {
            LabelControl lcAktuell = new LabelControl();
            lcAktuell.Text = cJTApplicationText.GetUserMessage("CHOOSERISKPARAM");
            lcAktuell.Left = 10;
            lcAktuell.Top = 10;

            //sett grid_matrices properties
            

            grid_matrices.Top = 30;
            grid_matrices.Left = 0;
            grid_matrices.Width =300;
            grid_matrices.Height=300;
            // Forces the grid to create its view and columns from the bound dt_gridsource now, so
            // the column loop below has columns to work on.
            grid_matrices.ForceInitialize();
            dgr_view = (GridView)grid_matrices.MainView;
            dgr_view.OptionsView.ShowIndicator = false;
            dgr_view.OptionsView.ShowGroupPanel = false;
            dgr_view.OptionsSelection.EnableAppearanceFocusedCell = false;
            // The grid is for choosing only; values change through InsertChosenRiskCombination and
            // comments through the memo box.
            dgr_view.OptionsBehavior.Editable = false;
            dgr_view.OptionsView.RowAutoHeight = true;
            dgr_view.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(dgr_view_RowStyle);
            dgr_view.FocusedRowChanged += new FocusedRowChangedEventHandler(dgr_view_FocusedRowChanged);

            // Every column gets a word-wrapping memo editor so long texts wrap, combined with
            // RowAutoHeight above.
            foreach (GridColumn dgc_gridcol in dgr_view.Columns)
            {
                RepositoryItemMemoEdit mem_gridedit = new RepositoryItemMemoEdit();
                mem_gridedit.WordWrap = true;
                dgc_gridcol.ColumnEdit = mem_gridedit;
                string s_lang = "ledetekst_" + cStartData.LangSuffix;

                switch (dgc_gridcol.FieldName)
                {
                    case "ledetekst_no":
                    case "ledetekst_en":
                    case "ledetekst_se":
                    case "ledetekst_de":
                    case "ledetekst_es":
                    case "ledetekst_fr":
                        dgc_gridcol.Caption = cJTApplicationText.GetUserMessage("RISKPARAM");
                        dgc_gridcol.Width = 120;
                        break;
                    case "konsekvens":
                        dgc_gridcol.Caption = cJTApplicationText.GetUserMessage("CONSEQUENCEABB");
                        dgc_gridcol.ToolTip = cJTApplicationText.GetUserMessage("CONSEQUENCE");
                        dgc_gridcol.Width = 60;
                        break;
                    case "sannsynlighet":
                        dgc_gridcol.Caption = cJTApplicationText.GetUserMessage("PROBABB");
                        dgc_gridcol.ToolTip = cJTApplicationText.GetUserMessage("PROBABILITY");
                        dgc_gridcol.Width = 60;
                        break;
                    case "risiko":
                        dgc_gridcol.Visible=false;
                        break;
                    case "risiko_nr":
                        dgc_gridcol.Caption = cJTApplicationText.GetUserMessage("RISK");
                        dgc_gridcol.ToolTip = cJTApplicationText.GetUserMessage("RISK");
                        dgc_gridcol.Width = 60;
                        break;
                    // Columns not named above, such as risikopar, kommentar and the description,
                    // stay bound but are hidden.
                    default:
                        dgc_gridcol.VisibleIndex = -1;
                        break;




                }

            }

            LabelControl lcBeskrivelse = new LabelControl();
            lcBeskrivelse.Text = cJTApplicationText.GetUserMessage("RISKDESCRIPTION");;
            lcBeskrivelse.Left = 10;
            lcBeskrivelse.Top = 345;

            mem_desc = new cJTMemoEdit();
            mem_desc.Properties.ReadOnly = true;
            mem_desc.Top = 370;
            mem_desc.Left = 10;
            mem_desc.Width = 255;
            mem_desc.Height = 100;

            LabelControl lcComment = new LabelControl();
            lcComment.Text = cJTApplicationText.GetUserMessage("RISKCOMMENTARY");
            lcComment.Left = 10;
            lcComment.Top = 480;

            mem_comment = new cJTMemoEdit();

            mem_comment.Left = 10;
            mem_comment.Height = 100;
            mem_comment.Width = 255;
            mem_comment.Top = 505;
            mem_comment.Validating += new System.ComponentModel.CancelEventHandler(mem_comment_Validating);


            // In read-only mode the memo boxes are still created but never added, so the fill
            // methods can set their text without null checks.
            if (s_readonly != "ReadOnly")
            {
                pan.Controls.Add(lcAktuell);
                pan.Controls.Add(lcBeskrivelse);
                pan.Controls.Add(mem_desc);
                pan.Controls.Add(lcComment);
                pan.Controls.Add(mem_comment);
            }

            // Docked layout moves and shrinks the controls to fit a smaller space, for example the
            // grid goes from 300 to 250 pixels high.
            if (s_layout == "Docked")
            {
                grid_matrices.Height = 250;
                lcBeskrivelse.Top = 295;
                mem_desc.Top = 320;
                mem_desc.Height = 60;
                lcComment.Top = 395;
                mem_comment.Top = 420;
                mem_comment.Height = 60;

            }

            if (dgr_view != null)
            {
                DevExpress.XtraGrid.Columns.GridColumn gc_risiko_nr = dgr_view.Columns["risiko_nr"];
                if (gc_risiko_nr != null)
                {
                    // Both thresholds come from the category's configuration; zero or less means
                    // no threshold and skips its rule.
                    int i_unacceptablerisk = cFunctions.ObjectIdToInt(cAnalysis.UnAcceptedRisk(formactiveconn, s_analysekategori));
                    int i_acceptablerisk = cFunctions.ObjectIdToInt(cAnalysis.AcceptedRisk(formactiveconn, s_analysekategori));

                    // Rows whose risk number is at most the acceptable level, for example risk 4
                    // with level 6, turn light green.
                    if (i_acceptablerisk > 0)
                    {
                        DevExpress.XtraGrid.StyleFormatCondition cond = new DevExpress.XtraGrid.StyleFormatCondition();
                        dgr_view.FormatConditions.Add(cond);
                        cond.Column = gc_risiko_nr;
                        cond.Value1 = i_acceptablerisk;
                        cond.Appearance.BackColor= System.Drawing.Color.LightGreen;
                        cond.Condition = DevExpress.XtraGrid.FormatConditionEnum.LessOrEqual;
                        cond.ApplyToRow = true;
                    }

                    // Rows above the acceptable level, for example risk 8 with level 6, turn
                    // yellow.
                    if (i_acceptablerisk > 0)
                    {
                        DevExpress.XtraGrid.StyleFormatCondition cond = new DevExpress.XtraGrid.StyleFormatCondition();
                        dgr_view.FormatConditions.Add(cond);
                        cond.Column = gc_risiko_nr;
                        cond.Value1 = i_acceptablerisk;
                        cond.Appearance.BackColor = Color.Yellow;
                        cond.Condition = DevExpress.XtraGrid.FormatConditionEnum.Greater;
                        cond.ApplyToRow = true;
                    }

                    // Rows at or above the unacceptable level, for example risk 12 with level 12,
                    // turn red.
                    if (i_unacceptablerisk > 0)
                    {
                        DevExpress.XtraGrid.StyleFormatCondition cond = new DevExpress.XtraGrid.StyleFormatCondition();
                        dgr_view.FormatConditions.Add(cond);
                        cond.Column = gc_risiko_nr;
                        cond.Value1 = i_unacceptablerisk;
                        cond.Appearance.BackColor = System.Drawing.Color.Red;
                        cond.Condition = DevExpress.XtraGrid.FormatConditionEnum.GreaterOrEqual;
                        cond.ApplyToRow = true;
                    
                    }

                    // Added whatever the thresholds: rows whose risk number is null get a white
                    // background.
                    DevExpress.XtraGrid.StyleFormatCondition cond1 = new DevExpress.XtraGrid.StyleFormatCondition();
                    dgr_view.FormatConditions.Add(cond1);
                    cond1.Column = gc_risiko_nr;
                    cond1.Value1 = null;
                    cond1.Appearance.BackColor = System.Drawing.Color.White;
                    cond1.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
                    cond1.ApplyToRow = true;
                }
            }
            return true;
            
        }
        void mem_comment_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TransferCommentToDataSet();
        }
        /// <summary>
        /// Writes the comment box text back for the current parameter, but only when it differs
        /// from the focused grid row's comment. Errors are swallowed, so a failed write leaves the
        /// data unchanged without notice.
        /// </summary>
        internal void TransferCommentToDataSet()
        {
            try
            {
            if (dgr_view != null)
            {
                if (dgr_view.RowCount > 0)
                {
                    DataRow dr = dgr_view.GetDataRow(dgr_view.FocusedRowHandle);
                    if (dr != null)
                    {
                    string s_oldcomment = dr["kommentar"].ToString();

                    if (mem_comment.Text != s_oldcomment)
                    {
                        // The grid table row is updated first so the grid shows the new comment.
                        DataRow[] dra = dt_gridsource.Select("risikopar = '" + s_currentparam + "'");
                        DataRow dr160;
                        if (dra.Length > 0)
                        {
                            dr160 = dra[0];

                            dr160["kommentar"] = mem_comment.Text;
                        }
                        // In analysis mode a parameter with no t166rcm_risiko row yet gets a new
                        // one holding just the analysis id, parameter and comment.
                        if (FormObjectTableName == "t163rcm_analyse")
                        {
                            DataRow[] dra_t160 = dbval_object.DSObject.Tables["t166rcm_risiko"].Select("risikopar = '" + s_currentparam + "'");
                            if (dra_t160.Length > 0)
                            {
                                dr160 = dra_t160[0];

                                dr160["kommentar"] = mem_comment.Text;

                            }
                            else
                            {

                                DataRow drow = dbval_object.DSObject.Tables["t166rcm_risiko"].NewRow();

                                drow["analyse_id"] = FormObjectID;

                                drow["risikopar"] = s_currentparam;
                                drow["kommentar"] = mem_comment.Text;

                                dbval_object.DSObject.Tables["t166rcm_risiko"].Rows.Add(drow);

                            }
                        }
                        else if (FormObjectTableName == "kvittskjema")
                        {
                            if (dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(s_skjemakategori + s_currentparam+"_rem"))
                            {
                                dbval_object.DSObject.Tables["kvittskjema"].Rows[0][s_skjemakategori + s_currentparam+"_rem"] = mem_comment.Text;
                            }

                        }
                        

                    }
                    }
                }
            }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Shows the focused row's description in the current language; empty or uninitialised
        /// grids leave the box unchanged.
        /// </summary>
        private void FillDescriptionEdit()
        {
            if (dgr_view != null)
            {
                if (dgr_view.RowCount > 0)
                {
                    DataRow dr = dgr_view.GetDataRow(dgr_view.FocusedRowHandle);
                    if (dr != null)
                    {
                        mem_desc.EditValue = dr["beskrivelse_" + cStartData.LangSuffix].ToString();
                    }

                }
            }
        }
        /// <summary>
        /// Loads the focused row's comment into the comment box, which resets the text
        /// TransferCommentToDataSet later compares against.
        /// </summary>
        private void FillCommentEdit()
        {
            if (dgr_view != null)
            {
                if (dgr_view.RowCount > 0)
                {
                    DataRow dr = dgr_view.GetDataRow(dgr_view.FocusedRowHandle);
                    if (dr != null)
                    {
                        mem_comment.Text = dr["kommentar"].ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Called by the owner after construction to focus the first parameter; it sends the grid
        /// view, not the form, as the event's sender.
        /// </summary>
        public void Initialize()
        {

            if (dgr_view != null)
            {
                if (dgr_view.RowCount > 0)
                {
                    dgr_view.SelectRow(0);

                    DataRow dr = dgr_view.GetDataRow(dgr_view.FocusedRowHandle);
                    // Reads from the focused row after SelectRow(0).
                    string s_param = dr["risikopar"].ToString();

                    s_currentparam = s_param;
                    FillCommentEdit();
                    FillDescriptionEdit();
                    if (ec != null)
                    {
                        ec(dgr_view, new cJTEventArgs(s_param));
                    }
                }
            }
        }
        /// <summary>
        /// Every change of focused row, including those caused by reloading data, makes the new row
        /// the current parameter.
        /// </summary>
        private void dgr_view_FocusedRowChanged(Object sender, FocusedRowChangedEventArgs e)
        {
            UpdateMatrixControl();
        }
        /// <summary>
        /// Does nothing when no focused data row exists.
        /// </summary>
        private void UpdateMatrixControl()
        {
            DataRow dr = dgr_view.GetDataRow(dgr_view.FocusedRowHandle);
            if (dr == null)
            {
                return;
            }
            string s_param = dr["risikopar"].ToString();

            s_currentparam = s_param;
            FillCommentEdit();
            FillDescriptionEdit();
            if (ec != null)
            {
                ec(this, new cJTEventArgs(s_param));
            }

        }
        /// <summary>
        /// Shows every grid row in bold; a new Font is built from the current one on each call.
        /// </summary>
        private void dgr_view_RowStyle(Object sender, RowStyleEventArgs e)
        {

            Font fonta = e.Appearance.Font;
            e.Appearance.Font = new Font(fonta, System.Drawing.FontStyle.Bold);
        }
        /// <summary>
        /// Stores a risk combination picked for the current parameter in the grid table and the
        /// dataset. A risk that is not an integer gets risiko_nr 0. Errors are swallowed.
        /// </summary>
        internal void InsertChosenRiskCombination(string s_risk, string s_sanns, string s_kons)
        {

            try
            {

               DataRow[] dra = dt_gridsource.Select("risikopar = '" + s_currentparam + "'");
                if (dra.Length > 0)
                {
                    DataRow dr16 = dra[0];

                    dr16["sannsynlighet"] = s_sanns;
                    dr16["konsekvens"] = s_kons;
                    dr16["risiko"] = s_risk;
                    if (cFunctions.IsIntegerNumber(s_risk))
                    {
                        dr16["risiko_nr"] = System.Convert.ToInt32(s_risk);
                    }
                    else
                    {
                        dr16["risiko_nr"] =0;
                    }

                }
                // Analysis mode updates the parameter's t166rcm_risiko row or adds one; the
                // analysis id is set only when FormObjectID is not empty.
                if (FormObjectTableName == "t163rcm_analyse")
                {
                    DataRow[] dra_t168 = dbval_object.DSObject.Tables["t166rcm_risiko"].Select("risikopar = '" + s_currentparam + "'");
                    if (dra_t168.Length > 0)
                    {
                        DataRow dr168 = dra_t168[0];
                        dr168["risiko"] = s_risk;
                        if (cFunctions.IsIntegerNumber(s_risk))
                        {
                            dr168["risiko_nr"] = System.Convert.ToInt32(s_risk);
                        }
                        else
                        {
                            dr168["risiko_nr"] = 0;
                        }
                        dr168["konsekvens"] = s_kons;
                        dr168["sannsynlighet"] = s_sanns;

                    }
                    else
                    {

                        DataRow drow = dbval_object.DSObject.Tables["t166rcm_risiko"].NewRow();

                        if (FormObjectID.Length > 0)
                        {
                            drow["analyse_id"] = FormObjectID;
                        }

                        drow["risikopar"] = s_currentparam;

                        drow["sannsynlighet"] = s_sanns;
                        drow["konsekvens"] = s_kons;
                        drow["risiko"] = s_risk;
                        if (cFunctions.IsIntegerNumber(s_risk))
                        {
                            drow["risiko_nr"] = System.Convert.ToInt32(s_risk);
                        }
                        else
                        {
                            drow["risiko_nr"] = 0;
                        }
                        dbval_object.DSObject.Tables["t166rcm_risiko"].Rows.Add(drow);

                    }
                    // The chosen probability and consequence are also copied to the analysis
                    // header as frekvens and konsekvens, so the header holds the last pick.
                    if (dbval_object.ObjectFound)
                    {
                        dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["frekvens"] = s_sanns;
                        dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["konsekvens"] = s_kons;
                    }

                }
                else if (FormObjectTableName == "kvittskjema")
                {
                    
                    // Form mode writes only when the parameter's column exists and all three
                    // values are given; otherwise the dataset keeps its old value.
                    if (dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(s_skjemakategori + s_currentparam))
                    {
                        if (s_kons.Length>0 && s_sanns.Length>0 && s_risk.Length>0)
                        {

                            // Despite its name this holds the unacceptable-risk threshold used for
                            // the flag below.
                            int i_accepted=cFunctions.ObjectIdToInt(cAnalysis.UnAcceptedRisk(formactiveconn, s_analysekategori));
                            string s_unacceptableflag = "N";
                            int i_riskvalue = -1;
                            // A non-numeric risk leaves the value at -1, so the flag stays "N".
                            try
                            {
                                i_riskvalue = System.Convert.ToInt32(s_risk);
                            }
                            catch
                            {
                            }
                            if (i_accepted > 0 && i_riskvalue >= i_accepted)
                            {
                                s_unacceptableflag = "J";
                            }
                            // Stored as "consequence;probability;risk;flag", for example "3;2;6;J"
                            // when the unacceptable level is 6 and risk is 6, or "3;2;4;N" with
                            // risk 4.
                            dbval_object.DSObject.Tables["kvittskjema"].Rows[0][s_skjemakategori + s_currentparam] = s_kons + ";" + s_sanns + ";" + s_risk + ";" + s_unacceptableflag;
                        }
                    }
                }
               
            }
            catch
            {
            }

        }
        /// <summary>
        /// Rebuilds the grid table from the database and the dataset, then refreshes the boxes and
        /// raises the change event for the focused row; its return code is not checked.
        /// </summary>
        internal void UpdateData()
        {
            GetRiskParams();
            grid_matrices.RefreshDataSource();
            
            FillCommentEdit();
            UpdateMatrixControl();
        }
        /// <summary>
        /// Reloads all parameter data through UpdateData after outside changes.
        /// </summary>
        internal void UpdateAfterChanges()
        {
            int i_rowhandle = dgr_view.FocusedRowHandle;
            UpdateData();
        }


        #region dispose
        /// <summary>
        /// Releases the grid and tables before the base class disposes; the constructor also
        /// reaches this on failure, so everything it touches is checked for null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ReleaseForm();
            this.b_reusedbval = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// pan is created before grid_matrices, so pan exists whenever the grid does. Handlers are
        /// removed with new delegates, which match the ones added because they name the same method
        /// on this form.
        /// </summary>
        private void ReleaseForm()
        {
            if (grid_matrices != null)
            {
                pan.Controls.Remove(grid_matrices);
                grid_matrices.DataSource = null;
                grid_matrices.MainView = null;
                if (dgr_view != null)
                {
                    dgr_view.RowStyle -= new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(dgr_view_RowStyle);
                    dgr_view.FocusedRowChanged -= new FocusedRowChangedEventHandler(dgr_view_FocusedRowChanged);
                    dgr_view.Dispose();
                    dgr_view = null;

                }

            }
            if (dt_riskparam != null)
            {
                dt_riskparam.Clear();
                dt_riskparam.Dispose();
                dt_riskparam = null;
            }

            if (dt_gridsource != null)
            {
                dt_gridsource.Clear();
                dt_gridsource.Dispose();
                dt_gridsource = null;
            }
            // Only the Validating handler is detached here; the memo control itself is left to the
            // panel's disposal.
            if (mem_comment != null)
            {
                mem_comment.Validating -= new System.ComponentModel.CancelEventHandler(mem_comment_Validating);
            }

        }

        #endregion

    }
}
