/*
 * Builds a window that shows one analysis as a graphic. A toolstrip runs along the top, an info
 * form of fixed width sits on the left, and the graphic form fills the rest. Clicking the
 * toolstrip item tagged "Close" closes the window. Disposing the window releases all three child
 * controls.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

using CommonLibraries.DatabaseManager;
using FDVUserMessage;

using CalvetixClientApp;
using FDVLib;
using ElneRel;
using FDVSQL;

namespace QuadaNix
{
    public class cAnalysisGraphicWindow : cJTRibbonFormWindow
    {
        #region declarations
        cAnalysisGraphicForm def_form;
        cAnalsyisInfoForm info_form;
        cJTDevExToolStrip det_tstr;
        #endregion declarations
        #region methods
        /// <summary>
        /// Unhooks the click handler before the toolstrip is disposed, then nulls each field. A
        /// second call, such as a repeated Dispose, then skips controls that are already released.
        /// </summary>
        void ReleaseForm()
        {
            if (this.det_tstr != null)
            {
                this.det_tstr.ItemClicked -= new System.EventHandler(det_tstr_ItemClicked);
                this.det_tstr.Dispose();
                this.det_tstr = null;
            }

            if (this.def_form != null)
            {
                this.def_form.Dispose();
                this.def_form = null;
            }

            if (this.info_form != null)
            {
                this.info_form.Dispose();
                this.info_form = null;
            }


        }
        #endregion methods


        public cAnalysisGraphicWindow(DatabaseHandler conn,  cObject dbval, string s_tablename, string s_analysetype, bool b_ro)
        {
            InitializeRibbonForm("LOVSTD");

            this.det_tstr = null;
            // The toolstrip raises ItemClicked, and the handler below reads the clicked item's Tag
            // to decide what to do.
            this.det_tstr = new cJTDevExToolStrip(conn, "FORMCLOSE", "Get", null);
            this.det_tstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);
            this.det_tstr.Dock = DockStyle.Top;
            
            this.info_form = new cAnalsyisInfoForm(conn, dbval, s_tablename, s_analysetype, "BTRCM");
            this.info_form.Width = 295;
            
            this.info_form.Dock = DockStyle.Left;
            
            this.def_form = new cAnalysisGraphicForm(conn, dbval, s_tablename, s_analysetype,b_ro, "Modalt","A",null , null);
            this.def_form.Dock = DockStyle.Fill;
            // Docking follows the reverse of the order in which controls are added. The toolstrip
            // is added last, so it takes the full top width. The info form takes the left side
            // below it, and the graphic form fills what remains.
            this.Controls.Add(this.def_form);
            this.Controls.Add(this.info_form);
            this.Controls.Add(this.det_tstr);
            
            this.AddRibbon();
            // The ribbon height is only known after AddRibbon, so the content area below the
            // ribbon stays 700 pixels high.
            this.Size = new Size(1150, 700+this.Ribbon.Height);
            this.Closing += new System.ComponentModel.CancelEventHandler(cAnalysisGraphicWindow_Closing);
        }

        private void cAnalysisGraphicWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            // Expects e to be a DevExpress ItemClickEventArgs whose item has a Tag. Only the key
            // "Close" is acted on, and any other key does nothing.
            string s_key = ((DevExpress.XtraBars.ItemClickEventArgs)(e)).Item.Tag.ToString();
            switch (s_key.ToString())
            {
                case "Close":
                    this.Close();
                    break;
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Child controls are released whether or not disposing is true, before the base class
            // disposes.
            ReleaseForm();
            base.Dispose(disposing);
        }

    }
}
