/*
 * Several WinForms dialogs and user controls built with DevExpress editors. NewObject opens a
 * lease-contract editor in a modal window when it gets the one event name it handles. LoggTabeller
 * lets the user pick a table from a DataSet to show in a grid. PayDates turns a payment-frequency
 * code and a previously saved "dd.mm;dd.mm" string into rows of day and month editors, and reads
 * them back through ChosenDates. ContractHistory and ManualRegulation place cJTDetailGridControl
 * grids over DataSet tables; ManualRegulation commits pending grid edits before returning OK.
 */
using FDVLib;
using FDVSQL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Repository;
using WelriLix;
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;
using FDVLib.Database;
using System.Drawing.Printing;
using System.Data.SqlClient;
using FDVLib.Domains;
using DevExpress.XtraEditors.Repository;
using DevExpress.Data;
using System.Collections;
using SeldaNex;

namespace QuadaNix.Egenskapsbilder
{
    public class Egenskapsbilder
    {
        #region egenskapsbilder

        #region New_LEALEASE

        /// <summary>
        /// Returns true only when sevent is "New_LEALEASE_Old", after the modal editor has closed;
        /// for any other event name nothing is shown and false is returned.
        /// </summary>
        public static bool NewObject(string sevent, cNodeType jtnode)
        {
            bool blnUserDefined = false;

            switch (sevent)
            {
                case "New_LEALEASE_Old":
                    {
                        blnUserDefined = true;

                        DevExpress.XtraEditors.XtraForm frm = new XtraForm();

                        LeiekontraktUI tabLeiekontraktUI = new LeiekontraktUI(jtnode, "New", false);

                        tabLeiekontraktUI.Dock = DockStyle.Fill;

                        frm.Size = new System.Drawing.Size(2000, 1200);
                        frm.ClientSize = new System.Drawing.Size(2000, 1200);

                        frm.Controls.Add(tabLeiekontraktUI);
                        frm.Text = "Ny Leiekontrakt";
                        frm.Icon = cJTIconLists.getFormIcon();
                        // ShowDialog blocks until the window closes, so Close on the contract UI
                        // runs only after the user has finished with the form.
                        frm.ShowDialog();
                        tabLeiekontraktUI.Close();
                        break;
                    }
            }
            return blnUserDefined;
        }
        #endregion
        #endregion
    }
    public class LoggTabeller : XtraUserControl
    {
        ComboBoxEdit logtab;
        GridControl grid;
        /// <summary>
        /// Each value in ht_logtables becomes one item in the combo box, and a chosen item is used
        /// as a DataSet table name. Items are added in Hashtable key order, which is unspecified,
        /// so the list order is not guaranteed.
        /// </summary>
        public LoggTabeller(DataSet _DataModel, Hashtable ht_logtables)
        {
            cJTPanelControl pnltop = new cJTPanelControl();
            pnltop.Dock = DockStyle.Top;
            pnltop.Height = 60;

            cJTPanelControl pnlquery = new cJTPanelControl();
            pnlquery.Dock = DockStyle.Fill;
            logtab = new ComboBoxEdit();
            logtab.Location = new System.Drawing.Point(10,10);
            logtab.Width = 150;
            logtab.EditValueChanged += new EventHandler(logtab_EditValueChanged);
            foreach (object key in ht_logtables.Keys)
            {
                logtab.Properties.Items.Add(ht_logtables[key]);
            }

            grid = new GridControl();
            grid.Dock = DockStyle.Fill;
            // Binding the grid to the whole DataSet shows no particular table until DataMember is
            // set from the combo box.
            grid.DataSource = _DataModel;
            pnltop.Controls.Add(logtab);
            pnlquery.Controls.Add(grid);
            // The fill panel is added before the top panel. WinForms docks later-added controls
            // first, so the 60-pixel top panel takes its strip and the grid panel fills the rest.
            this.Controls.Add(pnlquery);
            this.Controls.Add(pnltop);
        }
        private void logtab_EditValueChanged(object sender, EventArgs e)
        {
            // EditValue must name a table in the bound DataSet for the grid to show it.
            grid.DataMember = logtab.EditValue.ToString();
        }

       



    }
    public class PayDates : XtraForm
    {
        GroupControl grp_reg;
        List<datefields> dates;
        private Hashtable olddates;
        /// <summary>
        /// leafreq_type picks how many payment rows to show and how many months apart their default
        /// months are. oldvalues seeds the rows and must not be null, because SetOldDates reads its
        /// Length.
        /// </summary>
        public PayDates(string leafreq_type,string oldvalues)
        {
            cJTPanelControl pnl_OKCancel = new cJTPanelControl();
            pnl_OKCancel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            pnl_OKCancel.Dock = DockStyle.Bottom;
            pnl_OKCancel.Height = 45;
            DevExpress.XtraEditors.SimpleButton btn_ok = new DevExpress.XtraEditors.SimpleButton();
            btn_ok.Size = new System.Drawing.Size(60,25);
            btn_ok.Location = new Point(10,10);
            btn_ok.Text = cJTApplicationText.GetUserMessage("OK");
            btn_ok.Click += new EventHandler(btnok_Click);
            pnl_OKCancel.Controls.Add(btn_ok);
            DevExpress.XtraEditors.SimpleButton btn_cancel = new DevExpress.XtraEditors.SimpleButton();
            btn_cancel.Size = new System.Drawing.Size(60, 25);
            btn_cancel.Location = new Point(160, 10);
            btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
            btn_cancel.Click += new EventHandler(btncancel_Click);
            pnl_OKCancel.Controls.Add(btn_cancel);



            
            this.ShowIcon=false;
            
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ControlBox = false;
            this.CloseBox = false;
            this.FormBorderStyle = FormBorderStyle.None;


            grp_reg = new GroupControl();
            grp_reg.Dock = DockStyle.Fill;
            grp_reg.Location = new System.Drawing.Point(0, 0);
            grp_reg.Text = FDVLib.cJTApplicationText.GetUserMessage("GIVEDUEDATES");

            // An unknown frequency code keeps these values, so one row is shown with default month
            // 1.
            int periods=1;
            int distanceperiods=1;
            if (leafreq_type == "M1")
            {
                periods = 12;
                distanceperiods = 1;
            }
            else if (leafreq_type == "M2") 
            { 
                periods = 6;
                distanceperiods = 2;
            }
            else if (leafreq_type == "M3") 
            {
                periods = 4;
                distanceperiods = 3;
            }
            else if (leafreq_type == "M4") 
            {
                periods = 3;
                distanceperiods = 4;
            }
            else if (leafreq_type == "M6")
            {
                periods = 2; 
                distanceperiods = 6;
            }
            else if (leafreq_type == "M12") 
            { 
                periods = 1;
                distanceperiods = 12;
            }

            // Each row takes 30 pixels below a 30-pixel header offset. For M1 (12 rows)
            // topposition ends at 30 + 12*30 = 390, and the form height becomes 390 + 75 = 465.
            int topposition =30;
            SetOldDates(oldvalues, periods);
            dates = new List<datefields>();
            TextEdit memo;

            for (int i = 0; i < periods; i++)
            {
                memo = new TextEdit();
                memo.Properties.EditFormat.FormatString = "n0";
                memo.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                memo.Location = new System.Drawing.Point(10, topposition);
                memo.Width = 60;
                cJTLookUpEdit cboPayMonth = new cJTLookUpEdit(ActiveDatabase.DatabaseHandler, "RESOURCE_MND");
                cboPayMonth.Location = new System.Drawing.Point(70, topposition);
                cboPayMonth.Width = 150;

                grp_reg.Controls.Add(memo);
                grp_reg.Controls.Add(cboPayMonth);
                topposition+=30;
                if (olddates != null && olddates.ContainsKey(i))
                {
                    // The stored value has the form "dd:mm", so characters 0–1 are the day and 3–4
                    // are the month.
                    memo.EditValue = Convert.ToInt32(olddates[i].ToString().Substring(0, 2));
                    cboPayMonth.EditValue = Convert.ToInt32(olddates[i].ToString().Substring(3, 2));
                }
                else
                {
                    memo.EditValue = 1;
                    // Default months are spread evenly from January. For M3 (distance 3) rows 0..3
                    // get months 1, 4, 7 and 10. For M6 they get 1 and 7.
                    cboPayMonth.EditValue = ((i * distanceperiods) + 1);
                }

                datefields field;
                field.i = i + 1;
                field.mnd = cboPayMonth;
                field.day = memo;
                dates.Add(field);
            }
            this.StartPosition = FormStartPosition.Manual;
            // The form opens at the mouse cursor, 195 pixels to its left and with its bottom edge
            // near the cursor, so it appears above the point that was clicked.
            this.Location = new Point(System.Windows.Forms.Cursor.Position.X-195,System.Windows.Forms.Cursor.Position.Y - (topposition+40));
            Size = new System.Drawing.Size(230, topposition +75);
            ClientSize = new System.Drawing.Size(230, topposition +75);
            grp_reg.Size = new System.Drawing.Size(230, topposition + 30);

            // The group control is added before the bottom OK/Cancel panel, so the panel docks
            // first and the rows fill the space above it.
            this.Controls.Add(grp_reg);
            this.Controls.Add(pnl_OKCancel);
        }
        
        /// <summary>
        /// Parses a saved value such as "01.03;15.09" into olddates, with keys 0..i_periods-1. Each
        /// entry is read as 2 day characters, one separator and 2 month characters, and the cursor
        /// moves 6 characters per entry. With i_periods 2 this gives 0 → "01:03" and 1 → "15:09".
        /// An empty string leaves olddates null, so every row gets its default values.
        /// </summary>
        private void SetOldDates(string pay_dates,int i_periods)
        {
            string sdates = pay_dates;
            if (sdates.Length > 0)
            {
                olddates = new Hashtable();
                for (int i = 0; i < i_periods; i++)
                {
                    string tmpday = sdates.Substring(0, 2);
                    string tmpmnd = sdates.Substring(3, 2);
                    olddates.Add(i, tmpday + ":" + tmpmnd);


                    // Once the remaining text is 6 characters or shorter it is no longer trimmed,
                    // so the last entry fills any remaining keys. For example "05.01" with 4
                    // periods stores "05:01" under all four keys.
                    if (sdates.Length > 6)
                    {
                        sdates = sdates.Substring(6);
                    }

                }
            }
        }
        /// <summary>
        /// Links one payment row's day editor and month lookup to its 1-based row number.
        /// </summary>
        private struct datefields
        {
            public int i;
            public TextEdit day;
            public cJTLookUpEdit mnd;
        }
        /// <summary>
        /// Builds "dd.mm" pairs joined by ";" in row order, the same layout SetOldDates reads. Day
        /// 5 with month 3, followed by day 15 with month 9, gives "05.03;15.09". Rows with an empty
        /// day or month are left out, and with no rows an empty string is returned.
        /// </summary>
        public string ChosenDates
        {
            get
            {
                string chosendates = "";
                if (dates != null)
                {
                    foreach (datefields @field in dates)
                    {
                        if (@field.day.EditValue != null && @field.day.EditValue.ToString().Length > 0 && @field.mnd.EditValue != null && @field.mnd.EditValue.ToString().Length > 0)
                        {
                            // Formatting with "00" pads to two digits, so each pair keeps the
                            // fixed 5-character width that SetOldDates depends on.
                            string tmpday = Convert.ToInt32(@field.day.EditValue).ToString("00");
                            string tmpmnd = Convert.ToInt32(@field.mnd.EditValue).ToString("00");
                            if (chosendates.Length > 0)
                            {
                                chosendates = chosendates + ";" + tmpday + "." + tmpmnd;
                            }
                            else
                            {
                                chosendates = tmpday + "." + tmpmnd;
                            }

                        }
                    }
                }
                return chosendates;
            }
        }
        private void btncancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, so the buttons need no explicit
            // Close call.
            DialogResult = DialogResult.Cancel;
        }
        private void btnok_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
    public class ContractHistory : XtraUserControl 
    {
        private cJTDetailGridControl grid; 
        public ContractHistory(DataSet _DataModel)
        {
            XtraUserControl ctlmnthlyperiod = new XtraUserControl();
            ctlmnthlyperiod.Dock =DockStyle.Fill;
            // The constructor receives the user control to fill, along with the "DATESUM" and
            // "DATEDET" names. Only that control is added to this one; the grid field keeps the
            // returned instance.
            grid = new cJTDetailGridControl(ref _DataModel, "DATESUM", ref ctlmnthlyperiod, "DATEDET", false);
            this.Controls.Add(ctlmnthlyperiod);
        }
    }
    public class ManualRegulation : XtraForm
    {
        private cJTDetailGridControl grid;
        private cJTDetailGridControl gridpro;
        /// <summary>
        /// Shows a grid for each of the "regcostspro" and "regcostsadd" tables that exists and has
        /// rows. Two grids are stacked in a vertical split, one fills the form alone, and with none
        /// the user gets a message and the form closes with Cancel.
        /// </summary>
        public ManualRegulation(DataSet _DataModel)
        {
            cJTPanelControl ctlOKCancel = new cJTPanelControl();
            ctlOKCancel.Dock = DockStyle.Top;
            ctlOKCancel.Height = 50;
            cJTButton btnOK = new cJTButton();
            btnOK.Image = cFDVImageRes.GetJTImage("SaveSmall");
            btnOK.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            btnOK.Size = new Size(130, 30);
            btnOK.Text = "Lagre og lukk";
            btnOK.Location = new Point(100, 10);
            btnOK.Click += new EventHandler(btn_ok_Click);
            ctlOKCancel.Controls.Add(btnOK);
            cJTButton btnCancel = new cJTButton();
            btnCancel.Size = new Size(130, 30);
            btnCancel.Image = cFDVImageRes.GetJTImage("CancelSmall");
            btnCancel.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            btnCancel.Text = "Avbryt";
            btnCancel.Location = new Point(250, 10);
            btnCancel.Click += new EventHandler(btn_cancel_Click);
            ctlOKCancel.Controls.Add(btnCancel);
            
            int gridcount = 0;
            XtraUserControl ctlpro=null;
            XtraUserControl ctladd=null;

            cJTSplitContainerControl splitContainer=null;
            if (_DataModel.Tables["regcostspro"] != null && _DataModel.Tables["regcostspro"].Rows.Count > 0)
            {
                ctlpro = new XtraUserControl();
                ctlpro.Dock =DockStyle.Fill;
                gridpro = new cJTDetailGridControl(ref _DataModel, "REGCOSTSPRO", ref ctlpro, null, false);
                // grid first points at the pro grid. If the add grid is built below it replaces
                // this reference, and gridpro alone keeps the pro grid.
                grid = gridpro;
                gridcount++;
            }
            if (_DataModel.Tables["regcostsadd"] != null && _DataModel.Tables["regcostsadd"].Rows.Count > 0)
            {
                ctladd = new XtraUserControl();
                ctladd.Dock =DockStyle.Fill;
                grid = new cJTDetailGridControl(ref _DataModel, "REGCOSTSADD", ref ctladd, null, false);
                gridcount++;

            }
            // The split container is created only when both grids exist, which is why the branches
            // below use splitContainer only when gridcount is 2.
            if (gridcount == 2)
            {
                splitContainer = new cJTSplitContainerControl();
                splitContainer.Dock = DockStyle.Fill;
                splitContainer.Horizontal = false;
                splitContainer.SplitterPosition=300;
            }
            
            if (ctlpro != null)
            {
                if (gridcount == 1)
                {
                    this.Controls.Add(ctlpro);
                }
                else
                {
                    splitContainer.Panel1.Controls.Add(ctlpro);
                }
            }
            if (ctladd != null)
            {
                if (gridcount == 1)
                {
                    this.Controls.Add(ctladd);
                }
                else
                {
                    splitContainer.Panel2.Controls.Add(ctladd);
                }
            }
            if (splitContainer != null)
            {
                this.Controls.Add(splitContainer);
            }
            // The top button panel is added last so it docks first, leaving the rest of the form
            // to the grids.
            this.Controls.Add(ctlOKCancel);
            Size = new System.Drawing.Size(1000, 800);
            ClientSize = new System.Drawing.Size(1000, 800);
            this.StartPosition = FormStartPosition.CenterParent;
            // This runs inside the constructor, so a caller that shows the form should check
            // DialogResult for Cancel when no table has rows.
            if (gridcount == 0)
            {
                FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOAMOUNTREG"));
                this.DialogResult = DialogResult.Cancel;
                this.Close();

            }

        }
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Finishes any open cell edit and pushes the current row into the DataSet before returning
        /// OK. The pro grid is handled separately only when it is not the same object as grid, so a
        /// single grid is never committed twice. If no grid was created, grid is null here.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            if (gridpro != null && gridpro != grid)
            {
                gridpro.MainView.CloseEditor();
                gridpro.MainView.UpdateCurrentRow();
            }
            grid.MainView.CloseEditor();
            grid.MainView.UpdateCurrentRow();
            this.DialogResult = DialogResult.OK;
        }

    }



}
