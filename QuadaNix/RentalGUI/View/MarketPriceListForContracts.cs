/*
 * Shows and edits proleaadd price list rows in a grid, either all of them or only those matching
 * rental objects on a given contract. GetData fills a single-table DataSet once, in the
 * constructor, and DataFound tells a caller whether anything was loaded. Toolbar clicks add blank
 * rows, delete selected rows or save. Saving and closing share SaveGrid, whose bool result decides
 * whether the form may close.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using GaldeVik;
using System.Data.SqlClient;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Card;
using FDVLib;
using WelriLix;
using FDVUserMessage;
using FDVSQL;

using CommonLibraries.DatabaseManager;

namespace QuadaNix.RentalGUI.View
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
    public partial class MarketPriceListForContracts : XtraForm
    {
        #region Private fields
        DataSet _DataModel;
        DataTable proleaaddTable;
        cJTDetailGridControl priceListGrid;
        #endregion

        #region Public properties
        /// <summary>
        /// True only when the table exists and has at least one row, so a caller can skip showing
        /// an empty form.
        /// </summary>
        public bool DataFound
        {
            get
            {
                return (proleaaddTable != null) && (proleaaddTable.Rows.Count > 0);
            }
        }
        #endregion

        #region Constructors
        public MarketPriceListForContracts() : this(null)
        {
        }

        /// <summary>
        /// Unlike MarketPriceList, this form does not keep the contract id, because it is used only
        /// for the initial load.
        /// </summary>
        public MarketPriceListForContracts(string contractId)
        {
            InitializeComponent();

            this.Text = cJTApplicationText.GetUserMessage("PRICELIST");
            this.Icon = cFDVImageRes.GetJTIcon(cStartData.JTFormIcon);

            XtraUserControl gridUserControl = new XtraUserControl();

            // Loaded before the grid is built, because the grid receives the DataSet by reference.
            this.GetData(contractId);
            priceListGrid = new cJTDetailGridControl(ref _DataModel, "PROLEAADD",
                ref gridUserControl, null, false, true);
            // Save appears only with update privilege for "EBA"; without it, the grid is made
            // read-only at the end of the constructor.
            if (cStartData.CheckUpdatePriv("EBA"))
            {
                priceListGrid.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");
            }

            priceListGrid.ShowGridAutoFilterRow = true;
            priceListGrid.HandleToolbarEvent = false;
            priceListGrid.jttoolbarclicked += new EventHandler(gridlealogsum_jttoolbarclicked);

            gridUserControl.Dock = DockStyle.Fill;

            GroupControl contentControl = new GroupControl();

            contentControl.Dock = DockStyle.Fill;
            contentControl.Text = cJTApplicationText.GetUserMessage("PRICELIST");
            contentControl.Controls.Add(gridUserControl);
            this.Controls.Add(contentControl);

            this.FormClosing += new FormClosingEventHandler(MarketPriceList_FormClosing);

            if (!cStartData.CheckUpdatePriv("EBA"))
            {
                priceListGrid.SetReadOnly();
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Same conversion as in MarketPriceList: a parsable id becomes its integer text, and
        /// anything else becomes the literal null, which matches no rows.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "null";
        }

        private void GetData(string contractId)
        {
            if (_DataModel == null)
            {
                this.proleaaddTable = HelpClasses.CreateDataTable("proleaadd");
                _DataModel = new DataSet();
                _DataModel.Tables.Add(this.proleaaddTable);
            }
            string whereString = "";
            // A row matches when some leasepro row of the contract has the same leaadd_id and the
            // same value in each of eight object code columns, with two nulls counted as equal.
            // For example, if leasepro and proleaadd both have a null probldfloor_code, they still
            // match, where a plain "=" would fail because null = null is not true in SQL.
            if (contractId != null)
            {
                whereString = " where exists (select 1 from leasepro where leasepro.lealease_id = " + ToSqlNumber(contractId) + " " +
                                "and leasepro.leaadd_id = proleaadd.leaadd_id " +
                                "and (leasepro.pro_code = proleaadd.pro_code or (leasepro.pro_code is null and proleaadd.pro_code is null)) " +
                                "and (leasepro.probld_code = proleaadd.probld_code or (leasepro.probld_code is null and proleaadd.probld_code is null)) " +
                                "and (leasepro.probldfloor_code = proleaadd.probldfloor_code or (leasepro.probldfloor_code is null and proleaadd.probldfloor_code is null)) " +
                                "and (leasepro.probldflat_code = proleaadd.probldflat_code or (leasepro.probldflat_code is null and proleaadd.probldflat_code is null)) " +
                                "and (leasepro.probldzone_code = proleaadd.probldzone_code or (leasepro.probldzone_code is null and proleaadd.probldzone_code is null)) " +
                                "and (leasepro.probldrom_code = proleaadd.probldrom_code or (leasepro.probldrom_code is null and proleaadd.probldrom_code is null)) " +
                                "and (leasepro.proground_code = proleaadd.proground_code or (leasepro.proground_code is null and proleaadd.proground_code is null)) " +
                                "and (leasepro.proland_code = proleaadd.proland_code or (leasepro.proland_code is null and proleaadd.proland_code is null)) " +
                                ") ";
            }
            string SQLsel = "select proleaadd.* " +
                            "from proleaadd " +
                            whereString +
                            "order by proleaadd.leaadd_id, proleaadd.pro_code, proleaadd.probld_code, proleaadd.probldflat_code";
            // Clears earlier rows before filling, so a reload does not duplicate them.
            proleaaddTable.Clear();
            HelpClasses.GetDataForTable(DatabaseManager.ActiveDatabase.DatabaseHandler, ref proleaaddTable, SQLsel);
        }

        private void MarketPriceList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Flushes the open cell edit so that HasChanges sees it.
            this.priceListGrid.MainView.CloseEditor();
            this.priceListGrid.MainView.UpdateCurrentRow();
            // Yes saves and keeps the form open if the save fails; Cancel keeps it open; No closes
            // without writing the edits.
            if (_DataModel.HasChanges())
            {
                string databaseMessage = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKSAVE"), "ISY DravoRia");
                if (databaseMessage == "Yes")
                {
                    if (!SaveGrid())
                    {
                        //Save failed, dont close form
                        e.Cancel = true;
                        return;
                    }
                }
                else if (databaseMessage == "Cancel")
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Validates through the grid, stamps new and changed rows, then writes deletes, updates
        /// and inserts in that order. Each step returns "OK" or an error text; an error is thrown,
        /// shown and turned into false, so true means every step returned "OK".
        /// </summary>
        private bool SaveGrid()
        {
            string databaseResult = "OK";
            try
            {
                databaseResult = priceListGrid.Validate("Save");
                if (databaseResult != "OK")
                {
                    throw new DatabaseException(databaseResult);
                }

                if (_DataModel.HasChanges(DataRowState.Added))
                {
                    foreach (DataRow row in this.proleaaddTable.Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            // New rows get their key from the sequence and the current time and
                            // user as their registration stamp; modified rows get that stamp
                            // refreshed below.
                            row["proleaadd_id"] = HelpClasses.NextSequenceId("proleaadd__proleaadd_id");
                            row["prize_reg_date"] = DateTime.Now;
                            row["prize_reg_fsuser_code"] = cStartData.JTUser;
                        }
                    }
                }
                if (_DataModel.HasChanges(DataRowState.Modified))
                {
                    foreach (DataRow row in this.proleaaddTable.Rows)
                    {
                        if (row.RowState == DataRowState.Modified)
                        {
                            row["prize_reg_date"] = DateTime.Now;
                            row["prize_reg_fsuser_code"] = cStartData.JTUser;
                        }
                    }
                }
                // Deletes run first, then updates, then inserts; a failing step skips the rest.
                databaseResult = HelpClasses.DeleteFromTable(_DataModel, "proleaadd");
                if (databaseResult != "OK")
                {
                    throw new DatabaseException(databaseResult);
                }
                databaseResult = HelpClasses.UpdateTable(_DataModel, "proleaadd");
                if (databaseResult != "OK")
                {
                    throw new DatabaseException(databaseResult);
                }
                databaseResult = HelpClasses.InsertIntoTable(_DataModel, "proleaadd");
                if (databaseResult != "OK")
                {
                    throw new DatabaseException(databaseResult);
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
                return false;
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
                return false;
            }
            return true;
        }

        private void gridlealogsum_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs JTArgs = (cJTEventArgs)e;
            // Event names are matched by prefix. NewRel adds an empty row straight to the table,
            // and the grid, being bound to the DataSet, then displays it for editing.
            if (JTArgs.EventType.StartsWith("NewRel"))
            {
                DataRow newRow = proleaaddTable.NewRow();
                proleaaddTable.Rows.Add(newRow);
            }
            else if (JTArgs.EventType.StartsWith("Delete"))
            {
                ((ColumnView)priceListGrid.MainView).DeleteSelectedRows();
            }
            else if (JTArgs.EventType.StartsWith("Save"))
            {
                // Flushes the pending cell edit before saving; the save result is not used here,
                // and SaveGrid has already shown any error.
                this.priceListGrid.MainView.CloseEditor();
                this.priceListGrid.MainView.UpdateCurrentRow();

                SaveGrid();
            }
        }

        #endregion
    }
}
