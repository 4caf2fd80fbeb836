/*
 * Lays out a window with a toolbar on top, a cAnalsyisInfoForm in variant "BTRCM" docked on the
 * left, and a cAnalysisGraphicForm filling the rest, all built from the same connection and data
 * object. A toolbar item tagged "Close" closes the window. Disposal goes through ReleaseForm,
 * which unhooks and disposes the three children.
 */
using System;

using System.Windows.Forms;

using System.ComponentModel;
using System.Drawing;

using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using QuadaNix;

namespace SeldaNex
{
    public class cAnalysisGraphicWindow : cJTRibbonFormWindow
    {
        cAnalysisGraphicForm def_form;
        cAnalsyisInfoForm info_form;
        cJTDevExToolStrip det_tstr;

        /// <summary>
        /// Each part is set to null after disposal, so a second call does nothing. The click
        /// handler is removed first, so the toolbar no longer holds a delegate back to this window.
        /// </summary>
        private void ReleaseForm()
        {
            if (det_tstr != null)
            {
                det_tstr.ItemClicked -= det_tstr_ItemClicked;
                det_tstr.Dispose();
                det_tstr = null;
            }

            if (def_form != null)
            {
                def_form.Dispose();
                def_form = null;
            }

            if (info_form != null)
            {
                info_form.Dispose();
                info_form = null;
            }
        }

        public cAnalysisGraphicWindow(JTDBConn.cDBConn conn, WELDEBEX.cObject dbval, string s_tablename, string s_analysetype, bool b_ro)
        {
            this.InitializeRibbonForm("LOVSTD");

            det_tstr = null;
            det_tstr = new cJTDevExToolStrip(conn, "FORMCLOSE", "Get", null);
            det_tstr.ItemClicked += det_tstr_ItemClicked;
            det_tstr.Dock = DockStyle.Top;

            info_form = new cAnalsyisInfoForm(conn, dbval, s_tablename, s_analysetype, "BTRCM");
            info_form.Width = 295;
            info_form.Dock = DockStyle.Left;

            def_form = new cAnalysisGraphicForm(conn, dbval, s_tablename, s_analysetype, b_ro, "Modalt", "A", null, null);
            def_form.Dock = DockStyle.Fill;

            // WinForms docks controls in reverse order of addition. So the toolbar takes the top,
            // the info form the left strip, and the graphic form only the space left over.
            this.Controls.Add(def_form);
            this.Controls.Add(info_form);
            this.Controls.Add(det_tstr);

            AddRibbon();
            // Set after AddRibbon so that Ribbon.Height is known and the content keeps 700 pixels
            // of height.
            this.Size = new Size(1150, 700 + Ribbon.Height);

            this.Closing += cAnalysisGraphicWindow_Closing;
        }

        private void cAnalysisGraphicWindow_Closing(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        #region TOOLSTRIP 
        private void det_tstr_ItemClicked(System.Object sender, System.EventArgs e)
        {
            // The item's tag decides the action; only "Close" does anything.
            string item_tag = ((BarItem)((ItemClickEventArgs)e).Item).Tag.ToString();

            switch (item_tag)
            {
                case "Close":
                    this.Close();
                    break;
                default:
                    break;

            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            ReleaseForm();
            base.Dispose(disposing);
        }

    }
}
