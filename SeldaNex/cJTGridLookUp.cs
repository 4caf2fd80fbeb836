/*
 * Provides a DevExpress grid lookup editor whose list rows and grid columns are defined in the
 * database. A repository item runs the control's ControlLOV query into a DataTable and builds its
 * view columns from listledetekster DETAIL rows for the control's list type. The editor control
 * creates that repository item, then copies its data source and each column's field, caption and
 * width into its own Properties view. The editor also offers a Mandatory flag that Validate
 * checks.
 */
using System;
using System.Windows.Forms;
using JTWin32;
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using JTDBConn;
using JTUserMessage;
using JTLib;

// Kombinasjon av combovelger og oppslag i utvalgslister
namespace SeldaNex
{
    /// <summary>
    /// Loads the list and its column layout once, in the constructor, keeping the connection and
    /// control descriptor on the instance.
    /// </summary>
    public class cJTRepositoryItemGridLookUpEditor : DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit
    {
        private string s_listsql;
        private string s_listname;
        private bool b_dynamic;
        private cDBConn activeconn;
        private cControl fieldtag;
        private bool b_comboupdating = false;
        private bool b_datafetched = false;
        private System.Data.DataSet ds = new System.Data.DataSet();

        /// <summary>
        /// Column definitions come from listledetekster rows of type DETAIL for the control's list
        /// type, in indeks order; a null list type is queried as an empty name, with quotes
        /// doubled.
        /// </summary>
        public cJTRepositoryItemGridLookUpEditor(cDBConn conn, cControl jt_ctl,
            DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit thiseditor)
        {
            b_comboupdating = true;

            this.fieldtag = jt_ctl;
            // To be able to recognize controltype
            this.Tag = jt_ctl;

            activeconn = conn;
            // get data from typetabell
            s_listsql = fieldtag.ControlLOV;
            // ControlLOV is the list query; ControlLOVType is the list name used to find the
            // column definitions.
            s_listname = fieldtag.ControlLOVType;

            DataTable dtdetail = new DataTable();
            conn.GetDataTable(ref dtdetail, "select * from listledetekster where listtype = 'DETAIL' and listnavn = '" + (s_listname ?? "").Replace("'", "''") + "' order by indeks");

            // The query result, named listsource, becomes the item's DataSource.
            DataTable dtcombo = new DataTable("listsource");
            // This fills the list table; its result is not checked.
            conn.GetDataTable(ref dtcombo, s_listsql);
            this.DataSource = dtcombo;

            int itotwidth = 0;
            // Fill all detailcolumns
            this.View.OptionsBehavior.AutoPopulateColumns = false;
            DevExpress.XtraGrid.Columns.GridColumn jt_column;
            foreach (DataRow dr in dtdetail.Rows)
            {
                // Each detail row adds a column bound to the upper-cased feltnavn, captioned from
                // the column overskrift_ plus cStartData.LangSuffix; an empty bredde keeps the
                // default width.
                jt_column = this.View.Columns.AddField(dr["feltnavn"].ToString().ToUpper());
                jt_column.Caption = dr["overskrift_" + cStartData.LangSuffix].ToString();
                if (dr["bredde"].ToString().Length > 0)
                {
                    jt_column.Width = Convert.ToInt32(dr["bredde"]);
                }
                itotwidth += jt_column.Width;
            }
        }

        public void SetDataSet(System.Data.DataSet ds)
        {
            b_datafetched = false;
            UpdateData(ds);
        }

        public void UpdateData(DataSet ds_values)
        {
            UpdateData(null, ds_values);
        }

        public bool Dynamic
        {
            get { return b_dynamic; }
        }

        /// <summary>
        /// Update contents, used for dynamic combos, oe each object opening
        /// Does parameter exist in dataset ?
        /// </summary>
        public void UpdateData(string s_newobj)
        {
            UpdateData(s_newobj, null);
        }

        public void UpdateData(string s_newobj, DataSet ds_values)
        {
            string result = "OK";
            try
            {

            }
            catch (cDBException derr)
            {
                cUserMessage.ShowMessage(derr.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }

        }

        /// event combochanged
        event EventHandler comboChanged;

        public event EventHandler jtcombochanged
        {
            add { comboChanged += value; }
            remove { comboChanged -= value; }
        }

        event EventHandler popupReturn;

        public event EventHandler jtpopupreturn
        {
            add { popupReturn += value; }
            remove { popupReturn -= value; }
        }
    }

    /// <summary>
    /// Editor control that takes its rows and column layout from a
    /// cJTRepositoryItemGridLookUpEditor built for the same control descriptor.
    /// </summary>
    public class cJTGridLookUpEditor : GridLookUpEdit
    {
        private string s_listsql;

        private cDBConn activeconn;
        private cControl fieldtag;
        private bool b_mand = false;
        private string s_ctlobjid = "";

        private cJTRepositoryItemGridLookUpEditor thisrepository;

        public cJTGridLookUpEditor(cDBConn conn, cControl jt_ctl)
        {
            this.fieldtag = jt_ctl;

            activeconn = conn;
            s_listsql = fieldtag.ControlLOV;
            this.Properties.NullText = string.Empty;
            // The repository item is used only to load data and column definitions; its DataSource
            // table object is then assigned to this control's Properties as well.
            thisrepository = new cJTRepositoryItemGridLookUpEditor(conn, fieldtag, this.Properties);
            this.Properties.DataSource = thisrepository.DataSource;
            this.Properties.View.OptionsBehavior.AutoPopulateColumns = false;
            // Columns are recreated on this control's own Properties view, since that is the view
            // this editor shows; each copy is forced visible.
            foreach (DevExpress.XtraGrid.Columns.GridColumn src_column in thisrepository.View.Columns)
            {
                DevExpress.XtraGrid.Columns.GridColumn jt_column = this.Properties.View.Columns.AddField(src_column.FieldName);
                jt_column.Caption = src_column.Caption;
                jt_column.Width = src_column.Width;
                jt_column.Visible = true;
            }
        }

        event EventHandler comboChanged;

        public event EventHandler jtcombochanged
        {
            add { comboChanged += value; }
            remove { comboChanged -= value; }
        }

        event EventHandler popupEditPopup;

        public event EventHandler jtpopupeditpopup
        {
            add { popupEditPopup += value; }
            remove { popupEditPopup -= value; }
        }

        public bool Mandatory
        {
            get { return b_mand; }
            set { b_mand = value; }
        }

        /// <summary>
        /// An empty value fails only when Mandatory is set; returns "OK" or the MISSINGVALUE text,
        /// which is also stored in ErrorText.
        /// </summary>
        public string Validate()
        {
            if (b_mand && (this.EditValue == null || this.EditValue.ToString().Length == 0))
            {
                this.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                return this.ErrorText;
            }
            else
            {
                this.ErrorText = "";
                return "OK";
            }
        }

    }
}
