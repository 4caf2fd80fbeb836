/*
 * Object form that hides two of its four named tab pages depending on the node it is opened for. A
 * node whose NodeProperty1 equals "Pro" loses the room and floor tabs, and any other node loses
 * the building and land tabs.
 */
using System.Windows.Forms;
using FDVLib;

using DevExpress.XtraEditors;
using FDVSQL;
using DevExpress.XtraGrid.Views.Grid;
using QuadaNix.ISYControls;
using DevExpress.Data;
using FDVSQL.Objektklasser;
using System.Data.OleDb;
using DevExpress.XtraGrid;
using QuadaNix.Dialogbilder;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraWaitForm;
using DevExpress.XtraGrid.Columns;
using CommonLibraries.DatabaseManager;
using QuadaNix.Egenskapsbilder;


namespace QuadaNix.Egenskapsbilder
{
    public class CadRuleForm : cObjectForm
    {
        public CadRuleForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent) : base(conn, jtnode, s_category, s_objevent) 
        {
            // A null jtnode falls through to the else branch, so TAB_BLD and TAB_LAND are hidden
            // for it.
            if (jtnode != null && jtnode.NodeProperty1 == "Pro")
            {
                SetTabPages("TAB_ROOM", false);
                SetTabPages("TAB_FLOOR", false);
            }
            else
            {
                SetTabPages("TAB_BLD", false);
                SetTabPages("TAB_LAND", false);
            }
        }
    }
}
