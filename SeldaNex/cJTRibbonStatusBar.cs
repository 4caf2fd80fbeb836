/*
 * Defines a DevExpress ribbon status bar subclass that adds no behaviour and only calls the base
 * constructor.
 */
using System.Windows.Forms;


using JTDBConn;
using WELDEBEX;
using JTLib;
using JTReports;
using JTUserMessage;

using DevExpress.XtraTreeList;
using DevExpress.XtraTab;

using DevExpress.XtraNavBar;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraBars.Ribbon;

namespace SeldaNex
{
    public class cJTRibbonStatusBar : RibbonStatusBar
    {
        public cJTRibbonStatusBar()
            : base()
        {
        }
    }
}
