/*
 * Holds four values together: a type string, a DataSet, a list-table name and an edit flag. Each
 * is a plain get/set property with no checks or side effects.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using System;
using System.Data;
using System.Windows.Forms;
using JTLib;
using WELDEBEX;
using System.Drawing.Printing;
using DevExpress.XtraGrid.Views.Grid;
using QuadaNix;

namespace SeldaNex
{
    public class LastPopulate
    {
        /// <summary>
        /// Until set, both strings and the DataSet are null and the flag is false, so readers must
        /// handle those defaults.
        /// </summary>
        private String s_type;
        private DataSet ds;
        private String s_listtable;
        private Boolean b_edit;
        public String S_type
        {
            get { return s_type; }
            set { s_type = value; }
        }
        public DataSet Ds
        {
            // Returns the same DataSet reference that was stored, so changes made through either
            // reference are shared.
            get { return ds; }
            set { ds = value; }
        }

        public String S_listtable
        {
            get { return s_listtable; }
            set { s_listtable = value; }
        }

        public Boolean B_edit
        {
            get { return b_edit; }
            set { b_edit = value; }
        }
    }
}
