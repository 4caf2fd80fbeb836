/*
 * Hosts the risk parameter chooser docked on the left and the risk matrix filling the rest, and
 * relays events between the two. A focus change in the chooser makes the matrix show that
 * parameter. In editable mode, a combination chosen in the matrix is written through the chooser
 * and announced as "RiskUpdated", and closing the matrix's modal window reloads the chooser. The
 * chooser is hidden when fewer than two parameters exist.
 */
namespace QuadaNix {
    using System;
    using System.Windows.Forms;
    using CommonLibraries.DatabaseManager;
    using FDVSQL;
    using FDVUserMessage;

    public class cAnalysisRiskMatrixTabForm : cForm {
        private cJTPanelControl pan;
        private cAnalysisRiskMatrixForm form_matrix;
        private cAnalysisRiskMatrixChooserForm form_chooser;

        #region JT Procedures
        /// <summary>
        /// Matrix handlers are unhooked only when not read-only, the same condition under which the
        /// constructor hooks them.
        /// </summary>
        private void ReleaseForm() {
            if (form_matrix != null) {
                if (!b_readonly) {
                    form_matrix.jtriskcombinationchosen -= new System.EventHandler(form_matrix_jtriskcombinationchosen);
                    form_matrix.jtriskmodularwindowclosed -= new System.EventHandler(form_matrix_jtriskmodularwindowclosed);
                }
                pan.Controls.Remove(form_matrix);
                form_matrix.Dispose();
                form_matrix = null;
            }
            if (form_chooser != null) {
                form_chooser.jtactiveriskparamchanged -= new System.EventHandler(form_chooser_jtactiveriskparamchanged);
                pan.Controls.Remove(form_chooser);
                form_chooser.Dispose();
                form_chooser = null;
            }
            this.Controls.Remove(pan);
            pan.Dispose();
            pan = null;
        }

        #endregion

        #region JC Procedures
        /// <summary>
        /// The chooser is built first so its parameter count can decide whether it is shown.
        /// Initialize runs only after the matrix exists and the chooser handler is hooked, so the
        /// first parameter reaches the matrix.
        /// </summary>
        public cAnalysisRiskMatrixTabForm(DatabaseHandler conn, cObject dbval, String s_tablename, String s_analysetype, String s_risktype, bool b_ro) {
            b_readonly = b_ro;
            pan = new cJTPanelControl();
            // Always uses the docked layout and never read-only mode, so the comment box stays
            // editable even when b_ro is true.
            form_chooser = new cAnalysisRiskMatrixChooserForm(conn, dbval, s_tablename, s_analysetype, "Docked");
            form_chooser.Width = 275;
            form_chooser.Dock = DockStyle.Left;
            form_chooser.jtactiveriskparamchanged += new EventHandler(form_chooser_jtactiveriskparamchanged);

            if (form_chooser.NoOfParams < 2) {
                form_chooser.Visible = false;
            }

            form_matrix = new cAnalysisRiskMatrixForm(conn, dbval, s_tablename, s_analysetype, b_readonly);
            form_matrix.Dock = DockStyle.Fill;
            // Skal tolke og fylle kolonner og resterende felt med initialverdier
            if (!b_readonly) {
                form_matrix.jtriskcombinationchosen += new System.EventHandler(form_matrix_jtriskcombinationchosen);
                form_matrix.jtriskmodularwindowclosed += new EventHandler(form_matrix_jtriskmodularwindowclosed);
            }
            form_chooser.Initialize();

            pan.Controls.Add(form_matrix);
            pan.Controls.Add(form_chooser);
            pan.Dock = DockStyle.Fill;
            this.Controls.Add(pan);

        }
        #endregion


        #region Endring i matrise - propagering til parameterform.

        private void form_matrix_jtriskmodularwindowclosed(object sender, EventArgs e) {
            // The modal window may have changed stored values, so the chooser reloads them and
            // pushes the focused parameter back to the matrix.
            form_chooser.UpdateData();
        }

        // Konsekvensen av valget må overføres til underliggende vindu
        private void form_matrix_jtriskcombinationchosen(object sender, EventArgs e) {
            // The matrix packs risk, probability and consequence into EventType, EventParameter
            // and EventParameter2.
            String s_risk = ((cJTEventArgs)e).EventType;
            String s_sanns = ((cJTEventArgs)e).EventParameter;
            String s_kons = ((cJTEventArgs)e).EventParameter2;
            form_chooser.InsertChosenRiskCombination(s_risk, s_sanns, s_kons);
            SendEventFormUpdated("RiskUpdated");
        }
        #endregion

        #region Endring i valgform - gjør bildet mer dekkende
        // risiko-parameter. Oppdater tekst og riktig punkt.
        private void form_chooser_jtactiveriskparamchanged(object sender, EventArgs e) {
            // EventType carries the parameter number of the chooser's current row.
            String s_param = ((cJTEventArgs)e).EventType;
            form_matrix.UpdateData(s_param);
        }
        #endregion

        #region Publike metoder
        /// <summary>
        /// Reads the analysis ID from t163rcm_analyse, so this expects an analysis object; the
        /// chooser is then reloaded.
        /// </summary>
        internal void UpdateData(cObject dbval, String s_newvariant) {
            dbval_object = dbval;
            this.FormObjectID = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();
            form_chooser.UpdateData();
        }

        /// <summary>
        /// Copies the comment box text into the dataset even if the box has not yet lost focus.
        /// </summary>
        internal void SaveRiskSettings() {
            form_chooser.TransferCommentToDataSet();
        }
        #endregion

        protected override void Dispose(bool disposing) {
            ReleaseForm();
            b_reusedbval = true;
            base.Dispose(disposing);
        }
    }
}
