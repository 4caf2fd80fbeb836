/*
 * Creates a single new proground row in a borderless form. Its input fields are generated from the
 * objektledetekster configuration rows for PROGROUND on tab GRP_MAIN that have vis = 'J'. Each
 * generated editor is matched to a column through its lower-cased Name. On OK, SetDataRow copies
 * the editor values into the one row held in _DataModel, and the row is inserted. On "OK", the
 * row's proground_code is kept for ProGroundCode and the form closes.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using FDVSQL;
using FDVLib;
using FDVDBLobs;
using CommonLibraries.DatabaseManager;

using FDVUserMessage;
using EphorteClient;
using JobPlanGeneration;
using Invoicing;
using CommonLibraries.NorbeVo;

namespace QuadaNix.Dialogbilder
{
    public class NyProGround : XtraForm
    {
        private GroupControl grp_reg;
        private DataSet _DataModel;
        /// <summary>
        /// Null until an insert succeeds, so callers should read ProGroundCode only after a
        /// DialogResult of OK.
        /// </summary>
        private string s_proground_code;

        public string ProGroundCode
        {
            get
            {
                return s_proground_code;
            }
        }

        /// <summary>
        /// Loads a row into the editors: each control whose lower-cased Name is a column of the row
        /// gets that column's value.
        /// </summary>
        private void SetFromDataRow(DataRow dr)
        {
            foreach (Control cntrl in grp_reg.Controls)
            {
                // A control matched to a column must be a BaseEdit, or the cast that follows
                // throws.
                if (dr.Table.Columns.Contains(cntrl.Name.ToLower()))
                {
                    ((BaseEdit)cntrl).EditValue = dr[cntrl.Name.ToLower()];
                }
            }
        }

        /// <summary>
        /// Writes into row 0, the single empty row the constructor adds. An empty value becomes
        /// DBNull; for example, "" is stored as null, but 0 is stored as 0 because its text "0" is
        /// not empty.
        /// </summary>
        private void SetDataRow()
        {
            DataRow dr = _DataModel.Tables["proground"].Rows[0];
            foreach (Control cntrl in grp_reg.Controls)
            {
                if (dr.Table.Columns.Contains(cntrl.Name.ToLower()))
                {
                    if (((BaseEdit)cntrl).EditValue != null && ((BaseEdit)cntrl).EditValue.ToString().Length > 0)
                    {
                        dr[cntrl.Name.ToLower()] = ((BaseEdit)cntrl).EditValue;
                    }
                    else
                    {
                        dr[cntrl.Name.ToLower()] = DBNull.Value;
                    }
                }
            }
        }

        private void btncancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// On failure, the message is shown and the form stays open. The row keeps its values and
        /// is written again from the editors on the next OK.
        /// </summary>
        private void btnok_Click(object sender, EventArgs e)
        {
            SetDataRow();
            string s_ret = HelpClasses.InsertIntoTable(_DataModel, "proground");
            if (s_ret == "OK")
            {
                // The code is read from row 0 only after the insert reported "OK".
                s_proground_code = _DataModel.Tables["proground"].Rows[0]["proground_code"].ToString();
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                MessageBox.Show(s_ret);
            }
        }

        public NyProGround()
        {
            this.StartPosition = FormStartPosition.CenterParent;

            cJTPanelControl grp_knapp = new cJTPanelControl();
            grp_knapp.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            grp_knapp.Dock = DockStyle.Bottom;
            grp_knapp.Height = 45;

            SimpleButton btnok = new SimpleButton();
            btnok.Size = new System.Drawing.Size(60, 25);
            btnok.Location = new System.Drawing.Point(175, 10);
            btnok.Text = cJTApplicationText.GetUserMessage("OK");
            btnok.Click += new EventHandler(btnok_Click);
            grp_knapp.Controls.Add(btnok);

            SimpleButton btncanc = new SimpleButton();
            btncanc.Size = new System.Drawing.Size(60, 25);
            btncanc.Location = new System.Drawing.Point(255, 10);
            btncanc.Text = cJTApplicationText.GetUserMessage("CANCEL");
            btncanc.Click += new EventHandler(btncancel_Click);
            grp_knapp.Controls.Add(btncanc);            

            this.Size = new System.Drawing.Size(490, 450);
            this.ClientSize = new System.Drawing.Size(490, 450);
            this.ShowIcon = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ControlBox = false;
            this.CloseBox = false;
            // With no border and no control box, the two buttons are the only way to close the
            // form.
            this.FormBorderStyle = FormBorderStyle.None;

            grp_reg = new GroupControl();
            grp_reg.Dock = DockStyle.Fill;
            grp_reg.Size = new System.Drawing.Size(490, 390);
            grp_reg.Location = new System.Drawing.Point(0, 0);
            this.Controls.Add(grp_reg);

            // Builds the editors inside grp_reg from the configuration rows loaded below, in their
            // sortering order.
            cDetPanel detpanelobj = new cDetPanel(ActiveDatabase.DatabaseHandler);
            DataSet _tempDataModel = new DataSet();
            // The configuration table name is formed by appending KonfTableSuffix to
            // objektledetekster.
            ActiveDatabase.DatabaseHandler.GetDataSet(_tempDataModel, "objektledetekster",
                "select * from objektledetekster" + cStartData.KonfTableSuffix +
                " where vis = 'J' and kategori = 'PROGROUND' and tabpage = 'GRP_MAIN' " +
                "order by sortering");

            detpanelobj.AddFieldsForGroup(grp_reg, ref _tempDataModel);

            _DataModel = new DataSet();
            _DataModel.Tables.Add(HelpClasses.CreateDataTable("proground"));
            // Exactly one empty row is added here; SetDataRow and btnok_Click both rely on Rows[0]
            // existing.
            _DataModel.Tables["proground"].Rows.Add(_DataModel.Tables["proground"].NewRow());

            this.Controls.Add(grp_knapp);
        }
    }    
}
