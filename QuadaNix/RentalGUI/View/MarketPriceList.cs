/*
 * Shows and saves a grid of market rent rows from leaseproreg, one per contract, building and
 * flat, either for every contract or for the contract passed to the constructor. GetData loads the
 * rows, plus four read-only lookup columns, into a single-table DataSet that the grid edits. The
 * fetch button first runs PopulateMarketPriceList, which inserts the missing contract-flat rows
 * inside an open database transaction, and then reloads through GetData. SaveGrid writes grid
 * edits and commits that same transaction, while closing without saving rolls it back, so fetched
 * rows persist only after a save.
 */
using System;
using System.Collections.Generic;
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
using SeldaNex;

namespace QuadaNix.RentalGUI.View
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
    public partial class MarketPriceList : XtraForm
    {
        #region Private fields
        /// <summary>
        /// DataSet bound to the grid; it holds only leaseproregTable and is created once, on the
        /// first GetData call.
        /// </summary>
        DataSet _DataModel;
        DataTable leaseproregTable;
        cJTDetailGridControl priceListGrid;
        /// <summary>
        /// Contract id from the constructor; null means every contract, otherwise loading and
        /// fetching are limited to this one contract.
        /// </summary>
        string fromContractId;
        /// <summary>
        /// Result of the last SaveGrid call; the closing and fetch paths read it right after
        /// calling SaveGrid to decide whether to go on.
        /// </summary>
        bool saveSucceeded;
        #endregion

        #region Constructors
        public MarketPriceList() : this(null)
        {
        }

        public MarketPriceList(string contractId)
        {
            InitializeComponent();

            this.fromContractId = contractId;

            this.Text = cJTApplicationText.GetUserMessage("GJENGSLEIEPRISER");
            labelControl1.Text = cJTApplicationText.GetUserMessage("FetchNewPriceFromPricelist");
            this.Icon = cFDVImageRes.GetJTIcon(cStartData.JTFormIcon);

            XtraUserControl gridUserControl = new XtraUserControl();

            // Data must be loaded before the grid is built, because the grid receives the DataSet
            // by reference when it is constructed.
            this.GetData(fromContractId);
            priceListGrid = new cJTDetailGridControl(ref _DataModel, "LEASEPROREG_CONTR",
                ref gridUserControl, null, false, true);
            // Hides the new-row button: rows are added only by the fetch action, which creates one
            // per contract flat.
            priceListGrid.HideToolbarItem("NewRel");
            // Save is offered only to users with update privilege for "UTLEIE"; other users get a
            // read-only grid at the end of the constructor.
            if (cStartData.CheckUpdatePriv("UTLEIE"))
            {
                priceListGrid.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");
            }
            // The fetch button keeps the same event name in both cases and only its caption
            // changes; a null id fetches for all contracts, a given id only for that contract's
            // flats.
            if (contractId == null)
            {
                priceListGrid.AddToolbarItem("FetchContractsAndRentalObjects", cJTApplicationText.GetUserMessage("FETCHCONTRACTSPRICELIST"), "GenJobPlanSmall");
            }
            else
            {
                priceListGrid.AddToolbarItem("FetchContractsAndRentalObjects", cJTApplicationText.GetUserMessage("FETCHFLATSFORCONTRACT"), "GenJobPlanSmall");
            }

            priceListGrid.ShowGridAutoFilterRow = true;
            priceListGrid.HandleToolbarEvent = false;
            // Toolbar clicks go to gridlealogsum_jttoolbarclicked, which dispatches on the event
            // name.
            priceListGrid.jttoolbarclicked += new EventHandler(gridlealogsum_jttoolbarclicked);
            // The grid's own double-click handling is removed and replaced by one that opens the
            // row's contract.
            priceListGrid.RemoveDoubleClickEvent();
            priceListGrid.DoubleClick += new EventHandler(priceListGrid_DoubleClick);

            gridUserControl.Dock = DockStyle.Fill;

            GroupControl contentControl = new GroupControl();

            contentControl.Dock = DockStyle.Fill;
            contentControl.Text = cJTApplicationText.GetUserMessage("GJENGSLEIEPRISER");
            contentControl.Controls.Add(gridUserControl);
            this.panelControl2.Controls.Add(contentControl);

            this.FormClosing += new FormClosingEventHandler(MarketPriceList_FormClosing);

            if (!cStartData.CheckUpdatePriv("UTLEIE"))
            {
                priceListGrid.SetReadOnly();
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Turns a contract id into an integer literal for splicing into SQL: "42" stays "42",
        /// "007" becomes "7", and anything long.TryParse rejects, such as "abc" or null, becomes
        /// null, so the comparison "= null" matches no rows.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "null";
        }

        private void GetData(string contractId)
        {
            // The table and its four extra columns are created once; later calls reuse them so the
            // grid's binding stays valid.
            if (_DataModel == null)
            {
                this.leaseproregTable = HelpClasses.CreateDataTable("leaseproreg");
                // These four columns are filled by the query below and are not part of
                // leaseproreg, so SaveGrid lists them in skipToDatabase to keep them out of
                // writes.
                leaseproregTable.Columns.Add(new DataColumn("lease_ident", typeof(string)));
                leaseproregTable.Columns.Add(new DataColumn("lease_name", typeof(string)));
                leaseproregTable.Columns.Add(new DataColumn("currentcost_month", typeof(double)));
                leaseproregTable.Columns.Add(new DataColumn("pricelistcost_month", typeof(double)));
                _DataModel = new DataSet();
                _DataModel.Tables.Add(this.leaseproregTable);
            }
            // Clearing drops all rows, including unsaved grid edits, before the reload; the fetch
            // action asks about saving before it gets here.
            this.leaseproregTable.Clear();
            // currentcost_month is the highest cost_month in leasepro for the same contract,
            // building and flat; pricelistcost_month is the highest proleaadd cost_month reached
            // through leasepro's leaadd_id for that contract, building and flat. Without a
            // contract id no where clause is added and all rows load, sorted by building and then
            // flat.
            string SQLsel = "select leaseproreg.*, " +
                            "(select lease_ident from lealease where lealease_id = leaseproreg.lealease_id) lease_ident, " +
                            "(select description from lealease where lealease_id = leaseproreg.lealease_id) lease_name, " +
                            "(select max(cost_month) from leasepro where leasepro.probldflat_code is not null and leasepro.probld_code is not null and leasepro.lealease_id = leaseproreg.lealease_id and leasepro.probld_code = leaseproreg.probld_code and leasepro.probldflat_code = leaseproreg.probldflat_code) currentcost_month, " +
                            "(select max(proleaadd.cost_month) from proleaadd inner join leasepro on proleaadd.probld_code = leasepro.probld_code and proleaadd.probldflat_code = leasepro.probldflat_code and proleaadd.leaadd_id = leasepro.leaadd_id where leaseproreg.lealease_id = leasepro.lealease_id and proleaadd.probldflat_code is not null and proleaadd.probld_code is not null and proleaadd.probld_code = leaseproreg.probld_code and proleaadd.probldflat_code = leaseproreg.probldflat_code) pricelistcost_month " +
                            "from leaseproreg " +
                            (contractId == null ? "" : "where leaseproreg.lealease_id = " + ToSqlNumber(contractId) + " ") +
                            "order by probld_code, probldflat_code";
            HelpClasses.GetDataForTable(DatabaseManager.ActiveDatabase.DatabaseHandler, ref leaseproregTable, SQLsel);
        }

        private void MarketPriceList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Ends any open cell edit and pushes the current row into the DataTable, so HasChanges
            // sees the last typed value.
            this.priceListGrid.MainView.CloseEditor();
            this.priceListGrid.MainView.UpdateCurrentRow();
            // NeedsCommit covers rows inserted by PopulateMarketPriceList, which sit in an open
            // transaction and may not show up as DataSet changes.
            if (_DataModel.HasChanges() || DatabaseManager.ActiveDatabase.DatabaseHandler.NeedsCommit())
            {
                string databaseMessage = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKSAVE"), "ISY DravoRia");
                // Yes saves and commits; a failed save cancels the close so the user can correct
                // the data and retry.
                if (databaseMessage == "Yes")
                {
                    SaveGrid();
                    if (!saveSucceeded)
                    {
                        e.Cancel = true;
                    }
                }
                else if (databaseMessage == "No")
                {
                    // No rolls back the open transaction, discarding fetched rows that were not
                    // saved; grid edits are dropped along with the form.
                    DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                }
                else if (databaseMessage == "Cancel")
                {
                    e.Cancel = true;
                }
            }
        }

        private void gridlealogsum_jttoolbarclicked(object sender, EventArgs e)
        {
            // The event name is matched by prefix, so each branch handles any toolbar item whose
            // name starts with that text.
            cJTEventArgs JTArgs = (cJTEventArgs)e;
            if (JTArgs.EventType.StartsWith("Delete"))
            {
                ((ColumnView)priceListGrid.MainView).DeleteSelectedRows();
            }
            else if (JTArgs.EventType.StartsWith("Save"))
            {
                // Flushes the pending cell edit so that SaveGrid sees it.
                this.priceListGrid.MainView.CloseEditor();
                this.priceListGrid.MainView.UpdateCurrentRow();

                SaveGrid();
            }
            else if (JTArgs.EventType.StartsWith("FetchContractsAndRentalObjects"))
            {
                this.priceListGrid.MainView.CloseEditor();
                this.priceListGrid.MainView.UpdateCurrentRow();
                // Only grid edits are checked here, because GetData below clears the table and
                // would lose them. Cancel stops the fetch, Yes saves and stops if the save fails,
                // and No goes on and discards the edits.
                if (_DataModel.HasChanges())
                {
                    string databaseMessage = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKSAVE"), "ISY DravoRia");
                    if (databaseMessage == "Cancel")
                    {
                        return;
                    }
                    if (databaseMessage == "Yes")
                    {
                        SaveGrid();
                        if (!saveSucceeded)
                        {
                            return;
                        }
                    }
                }
                // The inserts run before the reload so that the refreshed grid includes the newly
                // created rows.
                this.PopulateMarketPriceList(fromContractId);
                this.GetData(fromContractId);
            }
        }

        /// <summary>
        /// Creates one leaseproreg row for each flat on a qualifying contract that has no such row
        /// yet. A contract qualifies when its sch_method is 'G' and its status has a non-zero
        /// invoice_flag, with null counted as 0; both the building and flat codes must be set. The
        /// not exists clause makes repeated runs add only what is missing. Errors, including a
        /// missing privilege, are shown as a message rather than passed to the caller.
        /// </summary>
        private void PopulateMarketPriceList(string contractId)
        {
            try
            {
                if (cStartData.CheckUpdatePriv("UTLEIE"))
                {
                    DataTable rentalFlatsTable = HelpClasses.GetDataTable("select lealease.lealease_id, leasepro.probld_code, leasepro.probldflat_code from lealease inner join leasepro on leasepro.lealease_id = lealease.lealease_id inner join leastatus on lealease.lea_status = leastatus.lea_status and " + isyDBC.isyNvl("leastatus.invoice_flag", "0") + " <> 0 where lealease.sch_method = 'G' " + (contractId == null ? "" : "and lealease.lealease_id = " + ToSqlNumber(contractId) + " ") + "and leasepro.probld_code is not null and leasepro.probldflat_code is not null and not exists (select 1 from leaseproreg where leaseproreg.lealease_id = lealease.lealease_id and leaseproreg.probld_code = leasepro.probld_code and leaseproreg.probldflat_code = leasepro.probldflat_code) order by 1");
                    if ((rentalFlatsTable != null) && (rentalFlatsTable.Rows.Count > 0))
                    {
                        // The transaction is opened only when there is something to insert and is
                        // left open here; SaveGrid commits it, and closing the form without saving
                        // rolls it back.
                        DatabaseManager.ActiveDatabase.DatabaseHandler.BeginTransaction();
                        foreach (DataRow rentalFlatsRow in rentalFlatsTable.Rows)
                        {
                            // The price is 0 unless the checkbox is ticked, in which case
                            // GetCostMonth looks it up in the price list.
                            double costMonth = 0;
                            if (priceFromPriceList.Checked)
                            {
                                costMonth = GetCostMonth(rentalFlatsRow["lealease_id"].ToString(), rentalFlatsRow["probld_code"].ToString(), rentalFlatsRow["probldflat_code"].ToString());
                            }
                            DatabaseManager.ActiveDatabase.DatabaseHandler.NewInsertCommand("insert into leaseproreg (lealease_id, probld_code, probldflat_code, cost_month, date_created, user_created, osuser_created) values (?, ?, ?, ?, ?, ?, ?)");
                            DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lealease_id", "int", 0, rentalFlatsRow["lealease_id"]);
                            DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "probld_code", "varchar2", 0, rentalFlatsRow["probld_code"].ToString());
                            DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "probldflat_code", "varchar2", 0, rentalFlatsRow["probldflat_code"].ToString());
                            DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cost_month", "double", 0, costMonth);
                            DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "date_created", "date", 70, DateTime.Now);
                            DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "user_created", "varchar2", 0, cStartData.JTUser);
                            DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "osuser_created", "varchar2", 0, cStartData.JTOSUser);
                            int rowsAffected = -1;
                            string databaseResult = DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref rowsAffected);
                            // Any result other than "OK" stops the loop; rows inserted before it
                            // stay pending in the open transaction.
                            if (databaseResult != "OK")
                            {
                                throw new DatabaseException(databaseResult);
                            }
                        }
                    }
                }
                else
                {
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("NoPrivilegies"));
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Returns the highest proleaadd cost_month for a contract, building and flat, joined
        /// through leasepro's leaadd_id; this is the same figure GetData shows as
        /// pricelistcost_month. The codes are quoted with single quotes doubled, so A'1 becomes
        /// 'A''1'.
        /// </summary>
        private double GetCostMonth(string lealeaseId, string probldCode, string probldFlatCode)
        {
            return HelpClasses.GetDBDouble("select max(proleaadd.cost_month)" +
                " from proleaadd" +
                " inner join leasepro on proleaadd.leaadd_id = leasepro.leaadd_id and proleaadd.probld_code = leasepro.probld_code and proleaadd.probldflat_code = leasepro.probldflat_code" +
                " where leasepro.lealease_id = " + ToSqlNumber(lealeaseId) + " and leasepro.probld_code = '" + probldCode.Replace("'", "''") + "' and leasepro.probldflat_code = '" + probldFlatCode.Replace("'", "''") + "'");
        }

        /// <summary>
        /// Writes the DataSet's deletes, updates and inserts to leaseproreg and commits, which also
        /// commits rows inserted by PopulateMarketPriceList. On any failure it rolls back,
        /// discarding those pending rows as well, and shows the message.
        /// </summary>
        private void SaveGrid()
        {
            string databaseResult = "OK";
            // Reset first, so that any failure leaves false for the callers that check the flag.
            saveSucceeded = false;
            try
            {
                // Stamps the creation fields on added rows and the modification fields on changed
                // rows before writing; the HasChanges checks skip each loop when no row of that
                // kind exists.
                if (_DataModel.HasChanges(DataRowState.Added))
                {
                    foreach (DataRow row in this._DataModel.Tables["leaseproreg"].Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            row["date_created"] = DateTime.Now;
                            row["user_created"] = cStartData.JTUser;
                            row["osuser_created"] = cStartData.JTOSUser;
                        }
                    }
                }
                if (_DataModel.HasChanges(DataRowState.Modified))
                {
                    foreach (DataRow row in this._DataModel.Tables["leaseproreg"].Rows)
                    {
                        if (row.RowState == DataRowState.Modified)
                        {
                            row["date_modified"] = DateTime.Now;
                            row["user_modified"] = cStartData.JTUser;
                            row["osuser_modified"] = cStartData.JTOSUser;
                        }
                    }
                }

                // The lookup columns from GetData are not leaseproreg columns and must not be
                // written.
                List<string> skipToDatabase = new List<string>(new string[] { "lease_ident", "lease_name", "currentcost_month", "pricelistcost_month" });
                // Each step returns "OK" or an error text; any other text is thrown and handled
                // below, so the later steps and the commit are skipped.
                databaseResult = HelpClasses.DeleteFromTable(_DataModel, "leaseproreg", "leaseproreg", null, skipToDatabase);
                if (databaseResult != "OK")
                {
                    throw new DatabaseException(databaseResult);
                }
                databaseResult = HelpClasses.UpdateTable(_DataModel, "leaseproreg", "leaseproreg", null, skipToDatabase);
                if (databaseResult != "OK")
                {
                    throw new DatabaseException(databaseResult);
                }
                databaseResult = HelpClasses.InsertIntoTable(_DataModel, "leaseproreg", "leaseproreg", null, skipToDatabase);
                if (databaseResult != "OK")
                {
                    throw new DatabaseException(databaseResult);
                }
                DatabaseManager.ActiveDatabase.DatabaseHandler.Commit();
                saveSucceeded = true;
            }
            catch (DatabaseException ex)
            {
                DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(ex.Message);
            }
        }
        #endregion
        #region sjekkeliste methods
        void FaktureringUI_MasterRowExpanding(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowCanExpandEventArgs e)
        {
            DataRow mainRecord = ((DevExpress.XtraGrid.Views.Grid.GridView)priceListGrid.MainView).GetDataRow(e.RowHandle);
        }
        #endregion
        
        /// <summary>
        /// Opens the contract of the double-clicked row by raising a "Get" event for object
        /// category LEALEASE with the row's lealease_id. The column check guards against rows whose
        /// table lacks that column.
        /// </summary>
        void priceListGrid_DoubleClick(object sender, EventArgs e)
        {
            DataRow selectedRow = priceListGrid.FirstSelectedRowNode.NodeRow;
            if ((selectedRow != null) && (selectedRow.Table.Columns.Contains("lealease_id")))
            {
                cNodeType nt = new cNodeType();
                nt.ObjectCategory = "LEALEASE";
                nt.NodeCode = selectedRow["lealease_id"].ToString();
                cJTEvent editAirport = new cJTEvent();
                editAirport.PerformEvent("Get", nt);
            }
        }
    }
}
