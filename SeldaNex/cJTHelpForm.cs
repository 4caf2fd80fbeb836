/*
 * Builds a help window with a decision tree for the category passed to the constructor, placed in
 * a group control above a bottom panel holding OK and Cancel buttons. The constructor stores the
 * connection, lays out the controls, sets s_skjcat and then calls AddDecisionTree, so the tree is
 * built for that category. ChosenValue reads the selection back from that tree.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JTDBConn;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Shows the decision tree for a category as read-only help, with OK and Cancel buttons.
    /// </summary>
    public class cJTHelpForm : cJTRibbonFormWindow
    {
        private cJTGroupControl grp_besl;
        private cJTGroupControl grp_risiko;
        private cAnalysisGraphicForm decisiontree;
        private cAnalysisRiskMatrixTabForm riskmatrix;
        /// <summary>
        /// Starts empty and gets its category from the constructor's s_type just before the tree is
        /// built.
        /// </summary>
        private string s_skjcat = "";


        private JTDBConn.cDBConn formactiveconn;

        /// <summary>
        /// Stays null as declared and goes to the risk matrix as is, while the decision tree gets a
        /// new object of its own.
        /// </summary>
        private WELDEBEX.cObject dbval_object = null;

        public string ChosenValue
        {
            // Return value chosen
            get { return decisiontree.ChosenValue; }
        }

        private void AddRiskMatrix()
        {
            string s_myval = s_skjcat;

            // The risk matrix uses the same category as the tree, so s_skjcat must be set before
            // this runs.
            riskmatrix = new cAnalysisRiskMatrixTabForm(formactiveconn, dbval_object, "kvittskjema", s_skjcat, "A", false);
            riskmatrix.Dock = DockStyle.Fill;
            grp_risiko.Controls.Add(riskmatrix);
        }

        private void AddDecisionTree()
        {
            // This uses the short constructor, with no workflow nodes and no change handler, so
            // nothing is linked or saved from here.
            decisiontree = new cAnalysisGraphicForm(formactiveconn, new WELDEBEX.cObject(), "objekter", s_skjcat, false);
            decisiontree.Dock = DockStyle.Fill;
            grp_besl.Controls.Add(decisiontree);
        }

        private void SetFields()
        {
        }

        #region Initialize database
        #endregion

        #region Constructor
        public cJTHelpForm(JTDBConn.cDBConn conn, string s_type)
        {

            formactiveconn = conn;
            // Initialize form
            InitializeRibbonForm("LOVSTD");

            grp_besl = new cJTGroupControl();
            grp_besl.Dock = DockStyle.Fill;
            this.Controls.Add(grp_besl);

            // The bottom panel is added after the Fill group, so it is docked first and takes its
            // 50 pixels before the group fills the rest.
            cJTPanelControl bot_panel = new cJTPanelControl();
            bot_panel.Height = 50;
            bot_panel.Dock = DockStyle.Bottom;
            this.Controls.Add(bot_panel);

            cJTButton btn_ok = new cJTButton();
            btn_ok.Text = JTLib.cJTApplicationText.GetUserMessage("OK");
            btn_ok.Size = new Size(80, 25);
            // Both buttons use fixed positions from the panel's left edge, so they do not move
            // when the form is resized.
            btn_ok.Location = new Point(400, 10);
            btn_ok.Click += new System.EventHandler(this.btn_ok_Click);

            cJTButton btn_cancel = new cJTButton();
            btn_cancel.Text = JTLib.cJTApplicationText.GetUserMessage("CANCEL");
            btn_cancel.Size = new Size(80, 25);
            btn_cancel.Location = new Point(520, 10);
            btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            bot_panel.Controls.Add(btn_cancel);

            bot_panel.Controls.Add(btn_ok);



            // Add decisiontree
            s_skjcat = s_type;
            // s_skjcat is set on the line above because AddDecisionTree passes it to the tree, and
            // setting it afterwards would build the tree with an empty category.
            AddDecisionTree();

            this.Size = new Size(1000, 600);
            this.StartPosition = FormStartPosition.CenterParent;

            AddRibbon();
        }
        #endregion


        // Cancel button
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, so no Close call is needed.
            this.DialogResult = DialogResult.Cancel;
        }


        // OK button
        private void btn_ok_Click(object sender, EventArgs e)
        {

            // Closes the dialog the same way Cancel does, and only the result differs.
            this.DialogResult = DialogResult.OK;
        }

    }
}
