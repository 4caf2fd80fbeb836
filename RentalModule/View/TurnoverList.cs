/*
 * Lists the turnover rows of one contract in an editable grid and writes the user's changes back
 * in a single database transaction. UpdateData fetches the rows, binds them to the grid and sets
 * up the Amount and Notes editors. Cell edits, new rows and reused rows mark a row through its
 * IsChanged flag. Removed rows move to a pending-delete list. Save then stores every flagged row,
 * deletes every pending row, and commits or rolls back. HasChanges reports whether anything is
 * still waiting for Save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FDVLib;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using RentalModule.Model.Turnover;
using RentalModule.Database;
using QuadaNix;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Mask;
using CommonLibraries.DatabaseManager;
using CommonUserControls;
using InitiativeModule.Localization;

namespace RentalModule.View {
    public partial class TurnoverList : DevExpress.XtraEditors.XtraUserControl {

        /// <summary>
        /// Backing list that UpdateData binds as the grid's DataSource. It stays null until
        /// UpdateData runs, which is why AddNewTurnover, Save and HasChanges test it for null.
        /// </summary>
        private List<Turnover> turnoversinList;

        /// <summary>
        /// Frequency type passed to the NewTurnover dialog and stamped on new rows. When it is null
        /// or empty, adding is refused. Save overwrites it with the frequency type it is given.
        /// </summary>
        private String FreqType; // Bruk som filter ved opprneting av ny omsetning
        
        private int orgTurnoverId;
        private decimal orgTurnover;
        private string orgComment;

        /// <summary>
        /// Scratch list of the grid's selected rows, rebuilt by SetChosenObjects before each
        /// removal.
        /// </summary>
        private List<Turnover> _ChosenTurnovers;
        /// <summary>
        /// Rows taken out of the visible list but not yet deleted in the database. Save deletes
        /// them and then clears the list, and while it holds any row HasChanges is true.
        /// </summary>
        private List<Turnover> _DeletedTurnovers; // Lagrerer slettede omsetninger i databasen.

        /// <summary>
        /// Read anew on every access. UpdateData uses these field definitions to configure the grid
        /// columns.
        /// </summary>
        private static List<FieldInfo> FieldInfos {
            get {
                return FieldInfo.GetFieldInfosForCategory("LEATURNOVER");
            }
        }

        /// <summary>
        /// Created on first read so callers never get null.
        /// </summary>
        private List<Turnover> DeletedTurnovers {
            get {
                if (_DeletedTurnovers == null) {
                    _DeletedTurnovers = new List<Turnover>();
                }
                return _DeletedTurnovers;
            }
            set { _DeletedTurnovers = value; }
        }

        private List<Turnover> ChosenTurnovers {
            get {
                if (_ChosenTurnovers == null) {
                    _ChosenTurnovers = new List<Turnover>();
                }
                return _ChosenTurnovers;
            }
            set {
                _ChosenTurnovers = value;
            }
        }

        /// <summary>
        /// The setter only replaces the field. The grid keeps whatever list UpdateData last bound
        /// as its DataSource.
        /// </summary>
        public List<Turnover> TurnoversInList {
            get {
                if (turnoversinList == null) {
                    turnoversinList = new List<Turnover>();
                }
                return turnoversinList;
            }
            set {
                turnoversinList = value;
            }
        }

        /// <summary>
        /// Rebuilds ChosenTurnovers from the focused view's selected row handles. Null rows are
        /// skipped, and so is any object whose runtime type is not exactly Turnover, since the test
        /// compares types rather than using is.
        /// </summary>
        private void SetChosenObjects() {
            ChosenTurnovers.Clear();

            int[] rowHandles = (gridControl1.FocusedView as GridView).GetSelectedRows();

            if (rowHandles.Count() > 0) {
                foreach (int rowHandle in rowHandles) {
                    object o = gridControl1.FocusedView.GetRow(rowHandle);
                    if (o != null && o.GetType() == typeof(Turnover)) {
                        ChosenTurnovers.Add((Turnover)o);
                    }
                }
            }
        }
        /// <summary>
        /// True if any row is flagged IsChanged or any deletion is pending. For example, with no
        /// list loaded and one row removed, the first condition holds, DeletedTurnovers.Count is 1,
        /// and the result is true.
        /// </summary>
        public bool HasChanges {
            get {
                if (turnoversinList == null ||
                    !turnoversinList.Any(tu => tu.IsChanged == true)) {
                    return DeletedTurnovers.Count > 0;
                }
                else {
                    return true;
                }
            }
        }

        /// <summary>
        /// The frequency type is stored before InitializeComponent. The toolbar is then built in
        /// code and placed in the top panel, and its item clicks are routed to Toolbar_ItemClicked.
        /// </summary>
        public TurnoverList(String freqType) {
            this.FreqType = freqType;

            InitializeComponent();

            gridControl1.ViewRegistered += GridControl1_ViewRegistered;
            QuadaNix.cJTDevExToolStrip tb = new QuadaNix.cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "Get");
            tb.Name = "toolbar";
            tb.Dock = DockStyle.Bottom;

            // These two keys must match the strings compared in Toolbar_ItemClicked, or the
            // buttons do nothing.
            tb.AddToolbarItem("regOmsetning", cJTApplicationText.GetUserMessage("AddTurnover"), cJTApplicationText.GetUserMessage("ToolTipNewPost"), "NewSmall");
            tb.AddToolbarItem("slettRad", cJTApplicationText.GetUserMessage("TBMDelete"), cJTApplicationText.GetUserMessage("ToolTipDeletePost"), "DeleteSmall");

            tb.ItemClicked += new EventHandler(Toolbar_ItemClicked);
            panelControl1.Controls.Add(tb);

            // The editors are attached only if the Amount and Notes columns already exist at this
            // point. The n2 numeric mask restricts Amount input to a number with two decimals.
            if ((gridControl1.MainView as ColumnView).Columns["Amount"] != null) {
                DevExpress.XtraEditors.Repository.RepositoryItemTextEdit ce =
                  new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                ce.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                ce.Mask.EditMask = "n2";
                (gridControl1.MainView as ColumnView).Columns["Amount"].ColumnEdit = ce;
            }

            // Notes gets a plain text editor with no mask, so free text is allowed.
            if ((gridControl1.MainView as ColumnView).Columns["Notes"] != null) {
                RepositoryItemTextEdit ce = new RepositoryItemTextEdit();
                ce.Mask.MaskType = MaskType.None;
                (gridControl1.MainView as ColumnView).Columns["Notes"].ColumnEdit = ce;
            }

            // Aktiverer footer 
            (gridControl1.MainView as GridView).OptionsView.ShowFooter = true;
            (gridControl1.MainView as GridView).OptionsMenu.ShowGroupSummaryEditorItem = true;
            (gridControl1.MainView as GridView).OptionsMenu.ShowConditionalFormattingItem = true;

             (gridControl1.FocusedView as GridView).OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
             (gridControl1.FocusedView as GridView).OptionsMenu.EnableGroupPanelMenu = true;
             (gridControl1.FocusedView as GridView).OptionsMenu.EnableColumnMenu = true;
             (gridControl1.FocusedView as GridView).OptionsMenu.EnableFooterMenu = true;
        }

        /// <summary>
        /// Reads the clicked item's Tag through ItemClickEventArgs. A tag that matches neither key
        /// is ignored.
        /// </summary>
        private void Toolbar_ItemClicked(object sender, EventArgs e){
            String tag = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();
            if (tag.Equals("regOmsetning")){
                AddNewTurnover();
            }
            else if (tag.Equals("slettRad")){
                RemoveTurnover();
            }
        }

        /// <summary>
        /// Handles views the grid registers after construction. The Amount mask is applied to the
        /// registered view's own column, while the Notes editor is set on the main view's column.
        /// </summary>
        private void GridControl1_ViewRegistered(object sender, ViewOperationEventArgs e) {
            if (e.View != null) {
                // Registrerer begrensninger i editor for visse felt.
                if ((e.View as ColumnView).Columns["Amount"] != null) {
                    DevExpress.XtraEditors.Repository.RepositoryItemTextEdit ce =
                      new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                    ce.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                    ce.Mask.EditMask = "n2";
                    (e.View as ColumnView).Columns["Amount"].ColumnEdit = ce;
                }

                if ((gridControl1.MainView as ColumnView).Columns["Notes"] != null) {
                    RepositoryItemTextEdit ce = new RepositoryItemTextEdit();
                    ce.Mask.MaskType = MaskType.None;
                    (gridControl1.MainView as ColumnView).Columns["Notes"].ColumnEdit = ce;
                }
            }
        }

        /// <summary>
        /// Returns "OK" on success, otherwise the error text. Every exception is caught, so callers
        /// must check the returned string. Changed rows are saved before pending deletions are
        /// carried out.
        /// </summary>
        public String Save(String lealeaseId, String leaFreqType) {
            String result = "OK";

            try{
                // Posts any edit still open in a cell, which makes CellValueChanged flag that row.
                // Without this, the last typed value would not be among the rows that get saved.
                gridControl1.MainView.CloseEditor();
                gridControl1.MainView.UpdateCurrentRow(); // Sikrer at posten også er oppdatert.

                // From here on, every save and delete is committed together or rolled back
                // together.
                ActiveDatabase.DatabaseHandler.BeginTransaction();

                // Sjekk om Frekvenstype er endret.
                if (leaFreqType != FreqType){
                    // Lets rows added after this save use the lease's current frequency type.
                    FreqType = leaFreqType;
                }

                // Registrer endrede omsetninger
                if (turnoversinList != null) {
                    // ToList takes a snapshot of the flagged rows. Any result other than "OK" is
                    // thrown as a DatabaseException so control jumps to the rollback.
                    foreach (Turnover tu in turnoversinList.Where(tu => tu.IsChanged == true).ToList()) {
                        result = tu.Save(lealeaseId);

                        if (result != "OK") {
                            throw new DatabaseException(result);
                        }
                    }
                }

                // Slett ev slettede omsetninger
                if (DeletedTurnovers.Count > 0) {
                    foreach (Turnover turnover in DeletedTurnovers) {
                        // The list is cleared only after every delete succeeds. After a failure
                        // the pending rows remain, so a later Save tries them again.
                        result = turnover.Delete(lealeaseId);

                        if (result != "OK") {
                            throw new DatabaseException(result);
                        }
                    }
                    DeletedTurnovers.Clear();
                }
                ActiveDatabase.DatabaseHandler.Commit();
            }
            catch (DatabaseException dbe) {
                // The database's own message becomes the return value, and the whole transaction
                // is undone.
                result = dbe.DatabaseMessage;
                ActiveDatabase.DatabaseHandler.Rollback();
            }
            catch (Exception e) {
                result = e.Message;
                ActiveDatabase.DatabaseHandler.Rollback();
            }

            return result;
        }

        /// <summary>
        /// The contract id is converted with Convert.ToInt32, so non-numeric text throws a
        /// FormatException. The fetched list replaces the previous one, and its rows start with
        /// whatever IsChanged state the fetch gives them.
        /// </summary>
        public void UpdateData(String contractId) {
            List<int> contractsId = new List<int>();
            contractsId.Add(Convert.ToInt32(contractId));

            turnoversinList = TurnoverDatabaseHandler.Instance.FetchTurnovers(contractsId, true);

            gridControl1.DataSource = turnoversinList;

            // Registrerer editor og endringshendelse.
            if ((gridControl1.MainView as ColumnView).Columns["Amount"] != null) {
                RepositoryItemTextEdit ce =
                    new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                ce.Mask.MaskType = MaskType.Numeric;
                ce.Mask.EditMask = "n2";
                // Cells that are not being edited also show the n2 format.
                ce.Mask.UseMaskAsDisplayFormat = true;
                (gridControl1.MainView as ColumnView).Columns["Amount"].ColumnEdit = ce;

                // EditValueChanged fires while the user is still typing, so the row is flagged
                // even before its value is posted.
                ce.EditValueChanged += Ce_EditValueChanged;
            }

            if ((gridControl1.MainView as ColumnView).Columns["Notes"] != null) {
                RepositoryItemTextEdit ce = new RepositoryItemTextEdit();
                ce.Mask.MaskType = MaskType.None;
                (gridControl1.MainView as ColumnView).Columns["Notes"].ColumnEdit = ce;

                ce.EditValueChanged += Ce_EditValueChanged;
            }

            // Column setup from the field definitions runs last, after the data is bound and the
            // editors are attached.
            InitiativeModule.Localization.FieldInfo.SetGridColumnsForFieldInfoList(gridControl1.MainView as ColumnView, TurnoverList.FieldInfos);
        }

        /// <summary>
        /// The editor event carries no row handle, so the row is taken from the main view's focused
        /// row.
        /// </summary>
        private void Ce_EditValueChanged(object sender, EventArgs e){
            Turnover turnover = (Turnover)gridControl1.MainView.GetRow((gridControl1.MainView as ColumnView).FocusedRowHandle);
            if (turnover != null){
                turnover.IsChanged = true;
            }
        }

        /// <summary>
        /// Does nothing and shows a message if no frequency type is set. Otherwise it asks the
        /// NewTurnover dialog for a period, year, amount and notes, and acts only when the dialog
        /// ends with OK.
        /// </summary>
        private void AddNewTurnover() {
            if (String.IsNullOrEmpty(FreqType)) {
                XtraMessageBox.Show(cJTApplicationText.GetUserMessage("TURNOVERCANNOTREGISTER"));
                return;
            }
            NewTurnover frm = new NewTurnover(FreqType);
            DialogResult dlgRes = frm.ShowDialog();

            if (dlgRes == DialogResult.OK) {
                Turnover turnover = null;

                // The checks run in order and the first match wins. Take period 3 of some year: if
                // an open row (not invoiced, not settled) exists for it, the user may overwrite
                // that row. Otherwise, an invoiced row for the period blocks the entry. Otherwise,
                // any settled row in that year blocks it. Otherwise a new row is created.
                if (turnoversinList != null && turnoversinList.Any(tu => tu.Period == frm.Period && tu.Year == frm.Year && tu.Invoiced == false && tu.Settled == false)) {
                    DialogResult d = XtraMessageBox.Show(cJTApplicationText.GetUserMessage("TURNOVERREGISTERED"),"",MessageBoxButtons.YesNo);
                    
                    if (d == DialogResult.Yes) {
                        turnover = turnoversinList.First(tu => tu.Period == frm.Period && tu.Year == frm.Year && tu.Invoiced == false);
                    }
                    else {
                        turnover = null;
                    }
                }
                else if (turnoversinList != null && turnoversinList.Any(tu => tu.Period == frm.Period && tu.Year == frm.Year && tu.Invoiced == true)) {
                    XtraMessageBox.Show(cJTApplicationText.GetUserMessage("TURNOVERINVOICED"));
                    turnover = null;
                }
                else if (turnoversinList != null && turnoversinList.Any(tu => tu.Year == frm.Year && tu.Settled == true)) {
                    XtraMessageBox.Show(cJTApplicationText.GetUserMessage("TURNOVERSETTLED"));
                    turnover = null;
                }
                else if (turnoversinList != null) {
                    // The new row is added straight to the bound list and shows up after
                    // RefreshDataSource.
                    turnover = new Turnover();
                    turnover.Year = frm.Year;
                    turnover.Period = frm.Period;
                    turnover.FreqType = FreqType;
                    turnoversinList.Add(turnover);
                }


                // For a reused row, the existing amount and notes are replaced by the dialog's
                // values.
                if (turnover != null) {
                    turnover.Amount = frm.Amount;
                    turnover.Notes = frm.Notes;
                    turnover.IsChanged = true;
                }

                gridControl1.RefreshDataSource();
            }
        }

        /// <summary>
        /// Each invoiced row in the selection stays and shows its own message. Every other selected
        /// row moves from the list to DeletedTurnovers, and the database delete waits for Save.
        /// </summary>
        private void RemoveTurnover() {
            SetChosenObjects();

            foreach (Turnover t in ChosenTurnovers) {
                if (t.Invoiced == true) {
                    XtraMessageBox.Show(cJTApplicationText.GetUserMessage("TURNOVERNOTDELETELINE"));
                    continue;
                }
                else {
                    DeletedTurnovers.Add(t);  // Husk at denne også må slettes i databasen.
                    turnoversinList.Remove(t);
                }                      
            }

            gridControl1.RefreshDataSource();
        }

        /// <summary>
        /// Fires once a cell edit is posted, and flags the edited row for Save.
        /// </summary>
        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e){
            Turnover turnover = (Turnover)gridControl1.MainView.GetRow(e.RowHandle);
            if (turnover != null) {
                turnover.IsChanged = true;
            }
        }

        /// <summary>
        /// Blocks editing of the Amount and Notes columns on settled rows. The columns are matched
        /// by their Name values "colAmount" and "colNotes", so renaming them removes the block.
        /// Other columns are not affected here.
        /// </summary>
        private void gridView1_ShowingEditor(object sender, CancelEventArgs e) {
            GridView view = sender as GridView;
            if (view != null) {
                if (view.FocusedColumn.Name.Equals("colAmount") || view.FocusedColumn.Name.Equals("colNotes")) {
                    Turnover r = view.GetFocusedRow() as Turnover;
                    if (r != null) {
                        if (r.Settled == true) {
                            e.Cancel = true;
                        }
                    }
                }
            }
        }
    }
}
