/*
 * Shows a borderless, cursor-positioned dialog whose edit fields are built at run time from
 * configuration rows in the database, then moves values between those fields and a DataRow by
 * matching each control's lowercase name to a column. A caller fills the fields with
 * SetFromDataRow, shows the form modally, and on OK reads the edits back with SetDataRow. The OK
 * and Cancel buttons only set DialogResult, which ends the modal display.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;

namespace QuadaNix
{
    /// <summary>
    /// Lease-cost entry dialog that holds its generated fields in one group control.
    /// </summary>
    public class NyLeiekostnad : DevExpress.XtraEditors.XtraForm
    {

        /// <summary>
        /// Container for the generated edit fields, and the only control collection the row-mapping
        /// methods scan.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl grp_reg;

        private System.ComponentModel.IContainer components;

        public NyLeiekostnad(bool b_cost)
        {
            InitializeComponent();

            // Location is ignored unless StartPosition is Manual, so this must be set before
            // placing the form's corner at the mouse pointer.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(Cursor.Position.X, Cursor.Position.Y);

            cJTPanelControl pnl_buttons = new cJTPanelControl();
            pnl_buttons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            pnl_buttons.Dock = DockStyle.Bottom;
            pnl_buttons.Height = 45;

            DevExpress.XtraEditors.SimpleButton btn_ok = new DevExpress.XtraEditors.SimpleButton();
            btn_ok.Size = new Size(60, 25);
            btn_ok.Location = new Point(175, 10);
            btn_ok.Text = cJTApplicationText.GetUserMessage("OK");
            btn_ok.Click += new EventHandler(this.btnok_Click);
            pnl_buttons.Controls.Add(btn_ok);
            DevExpress.XtraEditors.SimpleButton btn_cancel = new DevExpress.XtraEditors.SimpleButton();
            btn_cancel.Size = new Size(60, 25);
            btn_cancel.Location = new Point(255, 10);
            btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
            btn_cancel.Click += new EventHandler(this.btncancel_Click);
            pnl_buttons.Controls.Add(btn_cancel);

            // With no border or caption, the outer size and the client area are the same 490 by
            // 400.
            this.Size = new Size(490, 400);
            this.ClientSize = new Size(490, 400);
            this.ShowIcon = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ControlBox = false;
            this.CloseBox = false;
            this.FormBorderStyle = FormBorderStyle.None;

            grp_reg = new DevExpress.XtraEditors.GroupControl();
            grp_reg.Dock = DockStyle.Fill;
            grp_reg.Size = new Size(490, 355);
            grp_reg.Location = new Point(0, 0);
            this.Controls.Add(this.grp_reg);

            cDetPanel objDet = new cDetPanel(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
            DataSet dsds = new DataSet();
            // Loads the visible field definitions for the LEASEADD category on the GRP_MAIN tab,
            // in sort order, from the table name with the configured suffix appended.
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(dsds, "objektledetekster", "select * from objektledetekster" + cStartData.KonfTableSuffix + " where vis = 'J' and kategori = 'LEASEADD' and tabpage = 'GRP_MAIN' order by sortering");
            objDet.AddFieldsForGroup(this.grp_reg, ref dsds);

            // Added after the fill group so WinForms docks this panel to the bottom first and the
            // group fills only the remaining space.
            this.Controls.Add(pnl_buttons);


        }

        public void SetFromDataRow(DataRow dr)
        {
            foreach (Control ctrl in grp_reg.Controls)
            {
                // Controls without a matching column are skipped, and every matched control is
                // cast to BaseEdit.
                if (dr.Table.Columns.Contains(ctrl.Name.ToLower()))
                {
                    ((DevExpress.XtraEditors.BaseEdit)ctrl).EditValue = dr[ctrl.Name.ToLower()];
                }
            }
        }
        public void SetDataRow(ref DataRow dr)
        {
            foreach (Control ctrl in grp_reg.Controls)
            {
                if (dr.Table.Columns.Contains(ctrl.Name.ToLower()))
                {
                    // An empty string counts as no value, so a cleared text field is stored as
                    // DBNull rather than "".
                    if (((DevExpress.XtraEditors.BaseEdit)ctrl).EditValue != null && ((DevExpress.XtraEditors.BaseEdit)ctrl).EditValue.ToString().Length > 0)
                    {
                        dr[ctrl.Name.ToLower()] = ((DevExpress.XtraEditors.BaseEdit)ctrl).EditValue;
                    }
                    else
                    {
                        dr[ctrl.Name.ToLower()] = DBNull.Value;
                    }
                }
            }
        }
        private void btncancel_Click(object sender, EventArgs e)
        {
            // On a modal form, assigning DialogResult closes it and returns this value from
            // ShowDialog.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        private void btnok_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion

    }
}
