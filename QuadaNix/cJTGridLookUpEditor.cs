/*
 * Supplies DevExpress grid lookup editors whose list rows and visible columns come from the
 * database. The repository item runs the control's list query into a DataTable and builds grid
 * columns from the setup rows for the control's list type. The editor builds one such repository
 * item and copies its data source and column layout into its own Properties. The editor also
 * offers a mandatory-value check that sets or clears ErrorText.
 */
using System;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using System.Data.Common;

namespace QuadaNix
{
    /// <summary>
    /// Repository item that holds the list query, list type and connection taken from a cControl,
    /// and fills its own DataSource and View columns when constructed.
    /// </summary>
    public class cJTRepositoryItemGridLookUpEditor : RepositoryItemGridLookUpEdit
    {
        public event EventHandler jtpopupreturn;
        public event EventHandler jtcombochanged;

        private string s_listsql;
        private string s_listname;
        private bool b_dynamic = false;
        private DatabaseHandler activeconn;
        private bool b_comboupdating = false;
        private bool b_datafetched = false;
        private cControl fieldtag;

        public bool Dynamic
        {
            get { return b_dynamic; }
        }

        private DataSet ds = new DataSet();

        /// <summary>
        /// Builds grid columns from listledetekster DETAIL rows for the list type, in index order;
        /// column captions come from overskrift_ plus the language suffix. AutoPopulateColumns is
        /// off, so only the configured fields appear.
        /// </summary>
        public cJTRepositoryItemGridLookUpEditor(DatabaseHandler conn, cControl jt_ctl, RepositoryItemGridLookUpEdit thiseditor)
        {
            b_comboupdating = true;

            fieldtag = jt_ctl;
            // Tag also carries jt_ctl, so the control description can be read from the repository
            // item's Tag as well as from the private field.
            base.Tag = jt_ctl;

            activeconn = conn;
            s_listsql = fieldtag.ControlLOV;
            s_listname = fieldtag.ControlLOVType;

            DataTable dt_Setup = new DataTable();
            // Single quotes in the list name are doubled before it is placed in the SQL text, and
            // a null list name is treated as an empty string.
            conn.GetDataTable(dt_Setup, "select * from listledetekster where listtype = 'DETAIL' and listnavn = '" + (s_listname ?? "").Replace("'", "''") + "' order by indeks");
            DataTable dt_List = new DataTable("listsource");
            // The list query taken from ControlLOV runs as given, and its result table becomes the
            // DataSource.
            conn.GetDataTable(dt_List, s_listsql);
            DataSource = dt_List;

            int i_width = 0;
            View.OptionsBehavior.AutoPopulateColumns = false;

            foreach (DataRow dr_col in dt_Setup.Rows)
            {
                // Field names are upper-cased, so query result columns must match those names in
                // upper case.
                GridColumn gc_new = View.Columns.AddField(dr_col["feltnavn"].ToString().ToUpper());
                gc_new.Caption = dr_col["overskrift_" + cStartData.LangSuffix].ToString();
                // An empty width cell keeps the grid's default column width.
                if (dr_col["bredde"].ToString().Length > 0)
                {
                    // A non-empty width that does not convert to an integer makes Convert.ToInt32
                    // throw, so construction fails.
                    gc_new.Width = Convert.ToInt32(dr_col["bredde"]);
                }
                i_width = i_width + gc_new.Width;
            }

        }

        public void SetDataSet(DataSet ds)
        {
            b_datafetched = false;

            UpdateData(ds);
        }

        /// <summary>
        /// Both single-argument overloads pass into UpdateData(string, DataSet) and give null for
        /// the argument they do not take.
        /// </summary>
        public void UpdateData(DataSet ds_values)
        {
            UpdateData(null, ds_values);
        }

        public void UpdateData(string s_newobj)
        {
            UpdateData(s_newobj, null);
        }

        public void UpdateData(string s_newobj, DataSet ds_values)
        {
        }
    }

    /// <summary>
    /// Editor control that wraps a cJTRepositoryItemGridLookUpEditor and can report a missing value
    /// when marked mandatory.
    /// </summary>
    public class cJTGridLookUpEditor : GridLookUpEdit
    {
        private string s_listsql;
        private DatabaseHandler activeconn;

        public event EventHandler jtpopupeditpopup;
        public event EventHandler jtcombochanged;

        private cControl fieldtag;
        private cJTRepositoryItemGridLookUpEditor thisrepository;

        private bool b_mand = false;

        public bool Mandatory
        {
            set { b_mand = value; }
            get { return b_mand; }
        }

        public string Validate()
        {
            // With Mandatory true and an EditValue of null or "", the missing-value message is
            // both set and returned. Any other case clears ErrorText and returns "OK", so callers
            // check for success by comparing with "OK".
            if (b_mand && (EditValue == null || EditValue.ToString().Length == 0))
            {
                ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                return ErrorText;
            }
            ErrorText = "";
            return "OK";
        }

        private string s_ctlobjid = "";

        /// <summary>
        /// jt_ctl must not be null; its ControlLOV and ControlLOVType drive both the list query and
        /// the column setup.
        /// </summary>
        public cJTGridLookUpEditor(DatabaseHandler conn, cControl jt_ctl)
        {
            fieldtag = jt_ctl;
            activeconn = conn;
            s_listsql = fieldtag.ControlLOV;

            // With an empty NullText, the editor shows blank when it has no value.
            this.Properties.NullText = string.Empty;
            // The repository item runs the queries and sets up the columns. Its results are then
            // copied across, because this editor's Properties is a separate repository item.
            thisrepository = new cJTRepositoryItemGridLookUpEditor(conn, fieldtag, this.Properties);
            this.Properties.DataSource = thisrepository.DataSource;
            this.Properties.View.OptionsBehavior.AutoPopulateColumns = false;
            // Each copied column keeps its field name, caption and width and is forced visible.
            // With AutoPopulateColumns off, only these columns appear.
            foreach (GridColumn src_column in thisrepository.View.Columns)
            {
                GridColumn gc_new = this.Properties.View.Columns.AddField(src_column.FieldName);
                gc_new.Caption = src_column.Caption;
                gc_new.Width = src_column.Width;
                gc_new.Visible = true;
            }
        }
    }
}
