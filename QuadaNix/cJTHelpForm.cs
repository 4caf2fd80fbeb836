/*
 * Hosts a decision tree for a skjema category in a dialog with OK and Cancel buttons. The
 * constructor builds a fill group and a bottom button panel, then stores the category passed as
 * s_type. Only after that does it call AddDecisionTree, which reads that category. The buttons
 * only set DialogResult, and a caller reads ChosenValue from the tree after the dialog returns.
 */
using SeldaNex;
namespace QuadaNix
{
    using CommonLibraries.DatabaseManager;
    using FDVLib;
    using FDVSQL;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class cJTHelpForm : cJTRibbonFormWindow
    {
        private cJTGroupControl grp_besl;
        private cJTGroupControl grp_risiko;
        private cAnalysisGraphicForm decisiontree;
        private cAnalysisRiskMatrixTabForm riskmatrix;
        private string s_skjcat = "";
        private CommonLibraries.DatabaseManager.DatabaseHandler formactiveconn;
        private cObject dbval_object;

        /// <summary>
        /// Returns the value chosen in the decision tree
        /// </summary>
        public string ChosenValue
        {
            // Reads through to the tree created in the constructor.
            get { return this.decisiontree.ChosenValue; }
        }

        private void AddRiskMatrix()
        {
            riskmatrix = new cAnalysisRiskMatrixTabForm(this.formactiveconn, dbval_object, "kvittskjema", s_skjcat, "A", false);
            riskmatrix.Dock = DockStyle.Fill;
            this.grp_risiko.Controls.Add(this.riskmatrix);
        }
        private void AddDecisionTree()
        {
            // The tree gets a fresh cObject and the "objekter" name rather than this form's
            // dbval_object.
            this.decisiontree = new cAnalysisGraphicForm(this.formactiveconn, new cObject(), "objekter", s_skjcat, false);
            this.decisiontree.Dock = DockStyle.Fill;
            this.grp_besl.Controls.Add(decisiontree);
        }

        private void SetFields()
        {
        }

        public cJTHelpForm(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_type)
        {
            this.formactiveconn = conn;

            this.InitializeRibbonForm("LOVSTD");

            grp_besl = new cJTGroupControl();
            grp_besl.Dock = DockStyle.Fill;
            Controls.Add(grp_besl);

            #region Bottom panel
            cJTPanelControl posbottompanel = new cJTPanelControl();
            posbottompanel.Height = 50;
            posbottompanel.Dock = DockStyle.Bottom;
            Controls.Add(posbottompanel);

            cJTButton btn_ok;
            btn_ok = new cJTButton();
            btn_ok.Text = cJTApplicationText.GetUserMessage("OK");
            btn_ok.Size = new System.Drawing.Size(80, 25);
            btn_ok.Location = new Point(400, 10);
            btn_ok.Click += new EventHandler(btn_ok_Click);

            cJTButton btn_cancel;
            btn_cancel = new cJTButton();
            btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
            btn_cancel.Size = new System.Drawing.Size(80, 25);
            btn_cancel.Location = new Point(520, 10);
            btn_cancel.Click += new EventHandler(btn_cancel_Click);

            posbottompanel.Controls.Add(btn_cancel);
            posbottompanel.Controls.Add(btn_ok);

            #endregion

            // s_skjcat must be set before AddDecisionTree, which passes it to the tree.
            this.s_skjcat = s_type;
            this.AddDecisionTree();

            this.Size = new System.Drawing.Size(1000, 600);
            this.StartPosition = FormStartPosition.CenterParent;
            this.AddRibbon();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it was opened with ShowDialog.
            DialogResult = DialogResult.Cancel;
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Same as Cancel but with OK, which tells the caller to read ChosenValue.
            DialogResult = DialogResult.OK;
        }
    }
}
