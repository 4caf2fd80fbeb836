/*
 * Builds a window that docks three panels around a risk matrix: a chooser on the left, an info
 * panel at the bottom, the matrix filling the rest, and a toolbar on top. The window relays events
 * between panels: a changed active parameter in the chooser makes the matrix reload for it, and a
 * combination picked in the matrix is inserted into the chooser. On closing, the chooser's comment
 * is pushed to its dataset, and disposal unhooks and frees every panel.
 */
#region USING_DIRECTIVES

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using JTReports;
using JTDBConn;
using WELDEBEX;
using JTLib;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using JTCharts;
using QuadaNix;

#endregion

namespace SeldaNex
{
    public class cAnalysisRiskMatrixWindow : cJTRibbonFormWindow
    {
        #region PRIVATE_MEMBER_VARIABLES

        private cAnalysisRiskMatrixForm def_form;
        private cAnalsyisInfoForm info_form;
        private cAnalysisRiskMatrixChooserForm choose_form;
        private cJTDevExToolStrip det_tstr;

        #endregion

        /// <summary>
        /// Each handler is detached before its panel is disposed, so a disposing panel's events no
        /// longer reach this window, and each field is nulled so a second call skips panels already
        /// freed.
        /// </summary>
        private void ReleaseForm()
        {
            ///important we release in order so the risk matrix doesn't need to send signals around
            if (det_tstr != null)
            {
                det_tstr.ItemClicked -= det_tstr_ItemClicked;
                this.Controls.Remove(det_tstr);
                det_tstr.Dispose();
                det_tstr = null;
            }
            if (def_form != null)
            {
                def_form.jtriskcombinationchosen -= def_form_jtriskcombinationchosen;
                this.Controls.Remove(def_form);
                def_form.Dispose();
                def_form = null;
            }
            if (info_form != null)
            {
                this.Controls.Remove(info_form);
                info_form.Dispose();
                info_form = null;
            }
            if (choose_form != null)
            {
                choose_form.jtactiveriskparamchanged -= choose_form_jtactiveriskparamchanged;
                this.Controls.Remove(choose_form);
                choose_form.Dispose();
                choose_form = null;
            }
        }

        public cAnalysisRiskMatrixWindow(cDBConn conn, cObject dbval, string s_tablename, string s_analysetype, bool b_ro)
            : base()
        {
            base.InitializeRibbonForm("LOVSTD");

            cJTDevExToolStrip mytstr = null;

            mytstr = new cJTDevExToolStrip(conn, "FORMCLOSE", "Get");

            mytstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);
            mytstr.Dock = DockStyle.Top;


            // Only the info panel gets the link type, which stays RMRCM unless the analysis type
            // is exactly ROSNEW.
            string link_type = "RMRCM";
            if (s_analysetype == "ROSNEW")
            {
                link_type = "RMROSNEW";
            }

            info_form = new cAnalsyisInfoForm(conn, dbval, s_tablename, s_analysetype,link_type);
            info_form.Height = 200;
            info_form.Dock = DockStyle.Bottom;

            choose_form = new cAnalysisRiskMatrixChooserForm(conn, dbval, s_tablename, s_analysetype,"");
            choose_form.Width = 275;
            choose_form.Dock = DockStyle.Left;
            choose_form.jtactiveriskparamchanged += choose_form_jtactiveriskparamchanged;

            def_form = new cAnalysisRiskMatrixForm(conn, dbval, s_tablename, s_analysetype, b_ro,"Modalt");
            def_form.Dock = DockStyle.Fill;
            def_form.jtriskcombinationchosen += def_form_jtriskcombinationchosen;
            // If Initialize raises the chooser's parameter event, the handler calls
            // def_form.UpdateData, so the matrix must already exist and be created before this
            // call.
            choose_form.Initialize();

            // WinForms docks the last added control first, so the toolbar takes the full top edge,
            // then the chooser the left, then the info panel the bottom, and the Fill matrix,
            // added first, gets what is left.
            this.Controls.Add(def_form);
            this.Controls.Add(info_form);
            this.Controls.Add(choose_form);
            
            this.Controls.Add(mytstr);

            AddRibbon();

            // The ribbon height is added so the docked panels still get 700 pixels of height below
            // it.
            this.Size = new System.Drawing.Size(1024, 700 + Ribbon.Height);
            this.Closing += new CancelEventHandler(cAnalysisRiskMatrixWindow_Closing);

        }

        void cAnalysisRiskMatrixWindow_Closing(object sender, CancelEventArgs e)
        {
            // Runs before the panels are released, while the chooser still exists to copy its
            // comment into the dataset.
            choose_form.TransferCommentToDataSet();
        }

        void def_form_jtriskcombinationchosen(object sender, EventArgs e)
        {
            // The cast throws if another EventArgs type is raised; the row values are passed to
            // the chooser as received.
            string s_riskcombtype = ((cJTEventArgs)e).EventType;
            string s_pirow = ((cJTEventArgs)e).EventParameter;
            string s_cirow = ((cJTEventArgs)e).EventParameter2;
            choose_form.InsertChosenRiskCombination(s_riskcombtype, s_pirow, s_cirow);
        }

        void choose_form_jtactiveriskparamchanged(object sender, EventArgs e)
        {
            string s_parameterfor = ((cJTEventArgs)e).EventType;
            def_form.UpdateData(s_parameterfor);
        }

        #region FORM_EVENTS

        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            // A toolbar item without a Tag throws here; only the Close action acts, and every
            // other tag is ignored.
            string s_action = ((ItemClickEventArgs)e).Item.Tag.ToString();
            switch (s_action)
            {
                case "Close":
                    Close();
                    break;
                default:
                    break;
            }
        }


        #endregion

        #region CLEAN_UP_CODE

        protected override void Dispose(bool disposing)
        {
            // Runs whether or not disposing is true, so the panels are freed before the base form
            // disposes.
            ReleaseForm();
            base.Dispose(disposing);
        }

        #endregion

    }
}
