/*
 * Shows the invoices of one lease contract in a user control and lets the user generate, transfer
 * and save them. The constructor builds the layout: a header label bound to the lease ident, a
 * detail group built from configuration rows, and an optional colour legend. Below these sit two
 * invoice lists in a split container, the unposted one above the posted log, with a toolbar on
 * top. Toolbar clicks go to generating invoicing data for a period range, transferring flagged
 * invoices to the log, or saving the unposted list. Both lists reload through GetData at
 * construction, after either list raises its change event, and after a completed generation or
 * transfer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using FDVLib;
using QuadaNix.Dialogbilder;
using FDVSQL.Objektklasser;
using Invoicing;
using RentalModule.Model.Users;
using RentalModule.View;

namespace QuadaNix.Egenskapsbilder
{
    /// <summary>
    /// Both invoice lists read the contract's Lealease_ID, so the control only ever shows one
    /// contract's invoices.
    /// </summary>
    public class FakturaHistorikk : XtraUserControl
    {
        /// <summary>
        /// Taken from the contract's DSObject. It feeds the header label and detail panel bindings,
        /// and its "lealease" rows are checked for pending changes before generation.
        /// </summary>
        private DataSet _DataModel;
        /// <summary>
        /// The unposted list: its ListHasChanges flag gates closing, transfer and generation, and
        /// it is the only list Save writes.
        /// </summary>
        private InvoiceList InvoiceListOut { get; set; }
        /// <summary>
        /// The posted list, loaded with true as the last SetDataSource argument; readable from
        /// outside but assigned only in the constructor.
        /// </summary>
        public InvoiceList InvoiceListLog { get; private set; }
        /// <summary>
        /// Supplies the lease id for every query, the frequency type for both period dialogs and
        /// the descriptive fields copied into result messages.
        /// </summary>
        private LeieKontrakt kontrakt;
        private IContainer components;

        /// <summary>
        /// Returns false only when the user picks Cancel. It returns true when there is nothing to
        /// save, after a Yes (save) or any other answer, and after a database error on save, which
        /// is shown first.
        /// </summary>
        public bool CheckDataBeforeClosing()
        {
            try
            {
                if (!InvoiceListOut.ListHasChanges)
                    return true;

                // The answer arrives as a string, so only the exact values "Yes" and "Cancel"
                // change the outcome; any other answer falls through without saving.
                string result = FDVUserMessage.cUserMessage.AskMessageYesNoCancel(FDVLib.cJTApplicationText.GetUserMessage("ASKSAVE"), FDVLib.cStartData.JTFormTitle);

                if (result == "Yes")
                    InvoiceListOut.Save();
                else if (result == "Cancel")
                    return false;

                return true;
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(ex.DatabaseMessage, FDVLib.cStartData.JTAppMainName);
                // The error is reported and closing still goes ahead.
                return true;
            }
        }

        /// <summary>
        /// kontrakt and _DataModel are set before any control binds to them. GetData runs last
        /// because it needs both invoice lists to exist.
        /// </summary>
        public FakturaHistorikk(LeieKontrakt kont)
        {
            kontrakt = kont;
            _DataModel = kontrakt.DSObject;
            InitializeComponent();

            cJTPanelControl pnl = new cJTPanelControl();
            pnl.Dock = DockStyle.Fill;

            LabelControl lblKeyValue = new LabelControl();
            lblKeyValue.Font = cJTFonts.HeaderFont(14);
            lblKeyValue.Location = new System.Drawing.Point(10, 10);
            // Binds through the "lealease" table of the contract dataset, so the label follows the
            // current lease row.
            lblKeyValue.DataBindings.Add("Text", _DataModel, "lealease.lease_ident");
            pnl.Controls.Add(lblKeyValue);

            // Detaljbilde
            DevExpress.XtraEditors.GroupControl grp = new DevExpress.XtraEditors.GroupControl();
            grp.Text = FDVLib.cJTApplicationText.GetUserMessage("LeaseInfo");
            grp.Size = new System.Drawing.Size(600, 120);
            grp.Location = new System.Drawing.Point(10, 40);

            cDetPanel pnlDet = new cDetPanel(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
            DataSet ds = new DataSet();
            // Loads the visible field definitions (vis = 'J') for category LEALEASE_FAKT, tab
            // GRP_MAIN, ordered by sortering. The table name gets the configured suffix.
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds, "objektledetekster", "select * from objektledetekster" + cStartData.KonfTableSuffix + " where vis = 'J' and kategori = 'LEALEASE_FAKT' and tabpage = 'GRP_MAIN' order by sortering");
            pnlDet.AddFieldsForGroup(grp, ref ds, true);
            // Binds the generated fields to the same contract dataset as the header label.
            pnlDet.UpdatePanelBinding(_DataModel);
            pnl.Controls.Add(grp);

            if (cStartData.GetJTParameterBool("UseColorMarkingForInvoiceLists"))
            {
                InvoiceLegend invLegend = new InvoiceLegend();
                invLegend.Size = new System.Drawing.Size(320, 120);
                // x = 620 puts the legend just right of the detail group, which starts at 10 and
                // is 600 wide.
                invLegend.Location = new System.Drawing.Point(620, 40);
                pnl.Controls.Add(invLegend);
            }

            DevExpress.XtraEditors.GroupControl grpOut = new DevExpress.XtraEditors.GroupControl();
            grpOut.Dock = DockStyle.Fill;
            grpOut.Text = cJTApplicationText.GetUserMessage("FAKT_IKKEBOK");
            InvoiceListOut = new InvoiceList(false);
            InvoiceListOut.Dock = DockStyle.Fill;
            // Each change event on either list reloads both lists.
            InvoiceListOut.ISYInvoiceListChanged += new EventHandler(InvoiceListOut_ISYInvoiceListChanged);
            grpOut.Controls.Add(InvoiceListOut);

            DevExpress.XtraEditors.GroupControl grpLog = new DevExpress.XtraEditors.GroupControl();
            grpLog.Dock = DockStyle.Fill;
            grpLog.Text = cJTApplicationText.GetUserMessage("FAKT_BOK");
            InvoiceListLog = new InvoiceList(false);
            InvoiceListLog.Dock = DockStyle.Fill;
            InvoiceListLog.ISYInvoiceListChanged += new EventHandler(InvoiceListLog_ISYInvoiceListChanged);
            grpLog.Controls.Add(InvoiceListLog);

            DevExpress.XtraEditors.SplitContainerControl sccOut = new DevExpress.XtraEditors.SplitContainerControl();
            sccOut.Horizontal = false;
            sccOut.Dock = DockStyle.Fill;
            sccOut.Panel1.Controls.Add(grpOut);
            sccOut.Panel2.Controls.Add(grpLog);
            // The upper pane, holding the unposted list, starts 380 pixels high; the log takes the
            // rest.
            sccOut.SplitterPosition = 380;

            DevExpress.XtraEditors.SplitContainerControl scc = new DevExpress.XtraEditors.SplitContainerControl();
            scc.Horizontal = false;
            scc.Dock = DockStyle.Fill;
            scc.Panel1.Controls.Add(pnl);
            scc.Panel2.Controls.Add(sccOut);
            // 170 pixels reserve room for the header label (y 10) and the 120-high detail group at
            // y 40.
            scc.SplitterPosition = 170;

            // Added before the toolbar. WinForms docks the last-added control first, so the top
            // strip claims its space and the split container fills what remains.
            this.Controls.Add(scc);

            cJTDevExToolStrip ts = new cJTDevExToolStrip(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "FORM", "Get", null);
            ts.Dock = DockStyle.Top;
            ts.AddToolbarItem("GenerateInvoicingData", cJTApplicationText.GetUserMessage("GenerateInvoicingDataButtonText"), "CoinSmall");
            // The transfer button exists only when the DBFakturering parameter is false.
            if (!cStartData.GetJTParameterBool("DBFakturering"))
            {
                ts.AddToolbarItem("ExecuteInvoicing", cJTApplicationText.GetUserMessage("ExecuteInvoicingButtonText"), "CoinSmall");
            }
            ts.ItemClicked += new EventHandler(ToolStrip_ItemClicked);
            this.Controls.Add(ts);

            GetData();
        }

        private void InvoiceListLog_ISYInvoiceListChanged(object sender, EventArgs e)
        {
            GetData();
        }

        private void InvoiceListOut_ISYInvoiceListChanged(object sender, EventArgs e)
        {
            GetData();
        }

        private void GetData()
        {
            // A one-element id list, because SetDataSource takes a list of lease ids.
            List<Int32> listLeaseIds = new List<int>(new int[] { Convert.ToInt32(kontrakt.Lealease_ID) });
            InvoiceListOut.SetDataSource(listLeaseIds, null, false);
            // The last argument selects the log contents: false for the unposted list, true for
            // the posted one.
            InvoiceListLog.SetDataSource(listLeaseIds, null, true);
        }

        private void Save()
        {
            try
            {
                // Database errors are shown to the user and not rethrown.
                if (InvoiceListOut != null)
                    InvoiceListOut.Save();
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(ex.DatabaseMessage, FDVLib.cStartData.JTAppMainName);
            }
        }

        /// <summary>
        /// Collects this lease's leaout rows that match the active invoice workflow and hands their
        /// ids to Fakturering.TransferToLog.
        /// </summary>
        private void TransferToLog(int accountingYear, int accountingPeriod)
        {
            int leaseId = Convert.ToInt32(kontrakt.Lealease_ID);
            string sqlString = "";
            // CheckAndApprove needs both check_flag and approved_flag at -1.
            // CheckAndApproveAndReject also excludes rows whose rejected_flag is -1. Any other
            // workflow needs only check_flag at -1.
            if (Fakturering.WorkFlowForInvoice == "CheckAndApprove")
            {
                sqlString = "select leaout.leaout_id, leaout.check_flag, leaout.approved_flag from leaout " +
                    "where check_flag = -1 and approved_flag = -1 and lealease_id = " + leaseId;
            }
            else if (Fakturering.WorkFlowForInvoice == "CheckAndApproveAndReject")
            {
                // isyNvl maps a NULL rejected_flag to 0, so a row with check -1, approved -1 and
                // rejected NULL compares 0 <> -1 and is selected.
                sqlString = "select leaout.leaout_id, leaout.check_flag, leaout.approved_flag, leaout.rejected_flag from leaout " +
                   "where check_flag = -1 and approved_flag = -1 and " + FDVLib.isyDBC.isyNvl("rejected_flag", "0") + " <> -1 " +
                   "and lealease_id = " + leaseId;
            }
            else
            {
                sqlString = "select leaout.leaout_id, leaout.check_flag from leaout " +
                    "where check_flag = -1 and lealease_id = " + leaseId;
            }

            DataTable dtchk = new DataTable();
            string retval = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(dtchk, sqlString);
            // Anything other than "OK" becomes a DatabaseException; neither this method nor
            // ExecuteInvoicing catches it.
            if (retval != "OK")
                throw new CommonLibraries.DatabaseManager.DatabaseException(retval);

            List<int> listSelectedInvoicesIdsAsInt = new List<int>();

            foreach (DataRow dr in dtchk.Rows)
            {
                int selectedInvoiceId = Convert.ToInt32(dr["leaout_id"]);
                listSelectedInvoicesIdsAsInt.Add(selectedInvoiceId);
            }

            // When no row matches, an empty list is passed on.
            Fakturering.TransferToLog(listSelectedInvoicesIdsAsInt, accountingYear, accountingPeriod, null);
        }

        private void ToolStrip_ItemClicked(object sender, EventArgs e)
        {
            // The Tag strings are the item names given to AddToolbarItem.
            string tag = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();
            if (tag == "GenerateInvoicingData")
                GenerateInvoicingData();
            else if (tag == "ExecuteInvoicing")
                ExecuteInvoicing();
            else if (tag == "Save")
                Save();
        }

        private void ExecuteInvoicing()
        {
            // Either privilege is enough to run the transfer.
            if (!ISYUser.ActiveUser.MayGenerateInvoicingData && !ISYUser.ActiveUser.MayApproveInvoices)
            {
                FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("NoPrivilegesExecuteInvoicing"), FDVLib.cStartData.JTAppMainName);
                return;
            }

            // Unsaved edits block the transfer, so the user must save first.
            if (InvoiceListOut.ListHasChanges)
            {
                FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("SaveBeforeExecuteInvoicing"), FDVLib.cStartData.JTAppMainName);
                return;
            }

            int periodeNr = 0;
            int periodeAr = 0;

            // Only the exact string "true" opens the dialog; otherwise year and period stay 0 and
            // are passed on as 0.
            if (FDVLib.cStartData.GetJTParameter("AUT_ACCOUNTINGPERIOD") == "true")
            {
                using (ChooseAccountingPeriod frmInvoicingPeriod = new ChooseAccountingPeriod(kontrakt.LeaFreqType))
                {
                    // Cancelling the dialog aborts without transferring or reloading.
                    if (frmInvoicingPeriod.ShowDialog() != DialogResult.OK)
                        return;

                    periodeNr = frmInvoicingPeriod.AccountingPeriod;
                    periodeAr = frmInvoicingPeriod.AccountingYear;
                }
            }

            // Year comes first here, matching TransferToLog's (accountingYear, accountingPeriod)
            // order.
            TransferToLog(periodeAr, periodeNr);

            GetData();
        }

        private void GenerateInvoicingData()
        {
            if (!ISYUser.ActiveUser.MayGenerateInvoicingData)
            {
                FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("NoPrivilegesGenerateInvoicingData"), FDVLib.cStartData.JTAppMainName);
                return;
            }

            // The basis is made of the saved contract: the contract's own changes (their edits
            // ended, as a save ends them) are saved first too.
            foreach (DataRow dr in _DataModel.Tables["lealease"].Rows)
                dr.EndEdit();
            // Checked after the EndEdit loop above, so an open edit on a lease row also counts as
            // an unsaved change.
            if (InvoiceListOut.ListHasChanges || _DataModel.HasChanges())
            {
                FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("SaveBeforeGenerateInvoicingData"), FDVLib.cStartData.JTAppMainName);
                return;
            }

            using (ChooseInvPeriod frmInvoicingPeriod = new ChooseInvPeriod(kontrakt.LeaFreqType))
            {
                // The lists reload only when the user confirmed a period range.
                if (frmInvoicingPeriod.ShowDialog() == DialogResult.OK)
                {
                    GenerateInvoicingData(frmInvoicingPeriod.ChosenYear, frmInvoicingPeriod.ChosenPeriodFrom, frmInvoicingPeriod.ChosenPeriodTo);
                    GetData();
                }
            }

        }

        /// <summary>
        /// Runs Generate once per period from periodFrom to periodTo inclusive; for example, 3 to 5
        /// means periods 3, 4 and 5. If periodFrom exceeds periodTo, no period runs, but the
        /// contract update, message insert and an empty result dialog still happen.
        /// </summary>
        private void GenerateInvoicingData(int year, int periodFrom, int periodTo)
        {
            //fakturering
            Fakturering fakt = new Fakturering();
            fakt.FreqType = kontrakt.LeaFreqType;

            DataTable dt = new DataTable();
            DataColumn column = new DataColumn("Result", System.Type.GetType("System.String"));
            column.Caption = cJTApplicationText.GetUserMessage("GenerateInvoicingDataResult");
            dt.Columns.Add(column);

            // One tick value shared by every period's message in this run.
            string tsstring = FDVLib.cFunctions.JTTicks().ToString();

            List<InvoiceMessageForPeriod> messageList = new List<InvoiceMessageForPeriod>();

            for (int i = periodFrom; i <= periodTo; i++)
            {
                // Reset per period so the amount read after Generate belongs to this period alone.
                fakt.TotalInvoicedAmount = 0;
                bool boolDisplayMessage = false;
                int leaseId = Convert.ToInt32(kontrakt.Lealease_ID);

                bool boolIsPosted = false;
                Double tempReferanseBelop = 0;

                List<InvoiceKeyData> listIdsSaved = new List<InvoiceKeyData>();
                List<InvoiceKeyData> listIdsSavedExtra = new List<InvoiceKeyData>();

                // Generate is called with period type "P", matching the PeriodType stored in the
                // message below.
                string retvaltemp = fakt.Generate(out boolDisplayMessage, leaseId, year, i, true, "P", true, out boolIsPosted, out tempReferanseBelop, out listIdsSaved);

                DataRow dRow = dt.NewRow();
                dRow[0] = retvaltemp;
                dt.Rows.Add(dRow);

                InvoiceMessageForPeriod m = new InvoiceMessageForPeriod();
                m.LealeaseId = leaseId;
                m.Message = retvaltemp;
                m.Period = i;
                m.Year = year;
                m.Amount = fakt.TotalInvoicedAmount;
                m.SuppressMessage = boolDisplayMessage;
                m.EcoOrgCode = kontrakt.ContractEcoOrgCodeForProperty;
                m.LeaseDescription = kontrakt.ContractName;
                m.LeaseIdent = kontrakt.ContractID;
                m.LeaseStatus = kontrakt.ContractStatus;
                m.PeriodFromDate = fakt.CurrentInvoiceFromDate;
                m.PeriodToDate = fakt.CurrentInvoiceToDate;
                m.PeriodType = "P";
                m.TimeStamp = tsstring;
                // Generated records whether Generate reported the invoice as posted.
                m.Generated = boolIsPosted;

                if (FDVLib.cStartData.CheckModule("ENKELTFAKTURA") == true)
                {
                    bool boolIsPostedEnkel = false;
                    bool boolDisplayMessageEnkel = false;
                    double enkeltInvoiceAmount = 0;
                   
                    // The single-invoice step is given the ids just saved by Generate and keeps
                    // adding to TotalInvoicedAmount.
                    retvaltemp = fakt.GenererEnkeltFaktura(Convert.ToInt32(kontrakt.Lealease_ID), listIdsSaved, out boolIsPostedEnkel, out boolDisplayMessageEnkel, true, out enkeltInvoiceAmount, 0, 0, out listIdsSavedExtra);

                    if (retvaltemp == "OK")
                    {
                        // An "OK" result is replaced by the NOSINGLEINVOICEGEN message text before
                        // it is stored and shown.
                        retvaltemp = cJTApplicationText.GetUserMessage("NOSINGLEINVOICEGEN");
                    }

                    m.ExtraGenerated = boolIsPostedEnkel;
                    m.ExtraMessage = retvaltemp;
                    // The difference isolates the single-invoice part: for example, 1000 after
                    // Generate and 1250 after this step give an ExtraAmount of 250.
                    m.ExtraAmount = fakt.TotalInvoicedAmount - m.Amount;

                    // A second result row is added only when this step posted something or asked
                    // for its message to be shown.
                    if (boolIsPostedEnkel || boolDisplayMessageEnkel)
                    {
                        dRow = dt.NewRow();
                        dRow[0] = retvaltemp;
                        dt.Rows.Add(dRow);
                    }
                }

                
                // Merges the id lists: with both present, the extra ids are appended to
                // listIdsSaved; with one present, that one is used; with neither, SavedInvoiceIds
                // stays unset.
                if (listIdsSaved != null)
                {
                    if (listIdsSavedExtra != null)
                        listIdsSaved.AddRange(listIdsSavedExtra);

                    m.SavedInvoiceIds = listIdsSaved;
                }
                else if (listIdsSavedExtra != null)
                {
                    m.SavedInvoiceIds = listIdsSavedExtra;
                }

                messageList.Add(m);
            }

            // Runs once after the loop, passing WasRegulated as it stands after the last period.
            Fakturering.UpdateOneContract((object)kontrakt.Lealease_ID, null, false, fakt.WasRegulated);

            DateTime runTimeStamp = DateTime.Now;

            // All period messages are stored together under one run time, taken after generation
            // finished.
            InvoiceMessageForPeriod.InsertResultMessagesForContract(Convert.ToInt32(kontrakt.Lealease_ID), year, messageList, runTimeStamp);
         
            DisplayGenerateInvoicingDataResult(dt);
        }

        private void DisplayGenerateInvoicingDataResult(DataTable resultDataTable)
        {
            XtraForm frm = new XtraForm();
            frm.Icon = WelriLix.cFDVImageRes.GetJTIcon("ISY_Eiendom");
            frm.Text = cStartData.JTFormTitle;
            // Height grows 25 pixels per result row; three rows give 125 + 75 = 200.
            frm.Size = new System.Drawing.Size(600, 125 + (resultDataTable.Rows.Count * 25));
            frm.StartPosition = FormStartPosition.CenterParent;

            GridControl gc = new GridControl();
            gc.Dock = DockStyle.Fill;
            gc.DataSource = resultDataTable;
            // Hides the group panel whenever a grid view gains focus.
            gc.FocusedViewChanged += new ViewFocusEventHandler(GridControl_FocusedViewChanged);
            frm.Controls.Add(gc);

            PanelControl pnl = new PanelControl();
            pnl.Height = 45;
            pnl.Dock = DockStyle.Bottom;

            SimpleButton btnCancel = new SimpleButton();
            btnCancel.Text = "OK";
            btnCancel.Location = new System.Drawing.Point(250, 10);
            btnCancel.Size = new System.Drawing.Size(100, 25);
            // Setting DialogResult lets this button close the modal form.
            btnCancel.DialogResult = DialogResult.OK;
            pnl.Controls.Add(btnCancel);

            frm.Controls.Add(pnl);

            frm.ShowDialog();
        }

        private void GridControl_FocusedViewChanged(object sender, ViewFocusEventArgs e)
        {
            GridView view = (GridView)e.View;
            view.OptionsView.ShowGroupPanel = false;
        }

        protected override void Dispose(bool disposing)
        {
            // components holds only what InitializeComponent registered; the controls built in the
            // constructor are released through base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the components container and sets font-based auto scaling.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
