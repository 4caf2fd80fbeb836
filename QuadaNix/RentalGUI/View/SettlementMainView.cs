/*
 * Shows one settlement period's property settlements in a grid, lets the user narrow them by cost
 * centre and settled state, opens a settlement dialog for a selected row, and exports the grid to
 * Excel. The full list for the chosen year is held in settlementForProperties and refetched only
 * when the period changes. UpdateDataSource derives the shown rows and the summary counts from
 * that list, CostPlacesChosen and the settled checkbox. Cost-centre changes are ignored until the
 * form's Load event clears isInit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using RentalModule.Model.Settlement;
using RentalModule.Database;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using System.Data;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using RentalModule.View;
using System.Diagnostics;

namespace QuadaNix.RentalGUI.View
{
    public partial class SettlementMainView : XtraForm
    {
        private List<PropertySettlement> settlementForProperties;
        private List<string> CostPlacesChosen;
        /// <summary>
        /// Re-read on every access; the constructor reads it once to apply field settings to the
        /// grid's columns.
        /// </summary>
        private List<InitiativeModule.Localization.FieldInfo> FieldInfos
        {
            get { return InitiativeModule.Localization.FieldInfo.GetFieldInfosForCategory("SETTLEMENTPROPERTIES"); }
        }
        private List<PropertySettlement> _ChosenItems;


        /// <summary>
        /// Created lazily, so callers never see null unless null is assigned through the setter.
        /// </summary>
        private List<PropertySettlement> ChosenItems
        {
            get
            {
                if (_ChosenItems == null)
                {
                    _ChosenItems = new List<PropertySettlement>();
                }
                return _ChosenItems;
            }
            set { _ChosenItems = value; }
        }

        /// <summary>
        /// Rebuilds ChosenItems from the focused view's selected rows. Only rows whose runtime type
        /// is exactly PropertySettlement are kept, so a derived type would be skipped.
        /// </summary>
        private void SetChosenObjects()
        {
            ChosenItems.Clear();
            int[] selectedrows = ((GridView) gridControl1.FocusedView).GetSelectedRows();
            if (selectedrows.Count() > 0)
            {
                foreach (int selcetedrow in selectedrows)
                {
                    object o = ((BaseView) gridControl1.FocusedView).GetRow(selcetedrow);
                    if (o != null && o.GetType() == typeof (PropertySettlement))
                    {
                        ChosenItems.Add((PropertySettlement) o);
                    }
                }
            }
        }

        /// <summary>
        /// Stays true until Load runs, so the cost-centre handler does nothing while the
        /// constructor sets up the checked combo box.
        /// </summary>
        private bool isInit = true;

        public SettlementMainView()
        {
            InitializeComponent();

            CostPlacesChosen = new List<string>();

            periodLabelControl.Text = cJTApplicationText.GetUserMessage("SettlementPeriod");
            accountPeriodMruEdit.Properties.Items.AddRange(new[] {(DateTime.Now.Year - 1).ToString(),
                                                        DateTime.Now.Year.ToString(),
                                                        (DateTime.Now.Year + 1).ToString()});

            // The handler is refreshed before the first query, so the initial list reflects
            // current database state.
            PropertySettlementDatabaseHandler.Instance.RefreshData();

            // The previous year is loaded first, matching the period value set below.
            settlementForProperties = PropertySettlementDatabaseHandler.Instance.SettlementsForProperties(DateTime.Now.Year - 1);
            UpdateDataSource();
            InitiativeModule.Localization.FieldInfo.SetGridColumnsForFieldInfoList((DevExpress.XtraGrid.Views.Base.ColumnView)gridControl1.MainView, FieldInfos);

            // Setting EditValue raises the period handler, which accepts a four-digit string such
            // as "2023" and loads that year.
            accountPeriodMruEdit.EditValue = (DateTime.Now.Year - 1).ToString();

            costPlaceCheckedComboBoxEdit.Properties.DataSource = RentalModule.Model.LookupValues.CostOrgItem.CostOrgItems;
            costPlaceCheckedComboBoxEdit.Properties.ValueMember = "Code";
            costPlaceCheckedComboBoxEdit.Properties.DisplayMember = "Description";

            Load += SettlementMainView_Load;

            settlementButton.Image = WelriLix.cFDVImageRes.GetJTImage("CoinLarge");
            exportToXlsButton.Image = WelriLix.cFDVImageRes.GetJTImage("ExcelDocumentNewLarge");

            Text = cJTApplicationText.GetUserMessage("SettlementOverview");

            //Sets labels based on localizations
            DataTable dataTable = new DataTable();
            // The label column name is built from the language suffix, so the query reads the text
            // for the current language.
            ActiveDatabase.DatabaseHandler.GetDataTable(dataTable, "select feltnavn, ledetekst_" + FDVLib.cStartData.LangSuffix + " from objektledetekster where kategori = 'SETTLEMENTMAINVIEW' order by sortering");
            // Maps field names to label text; if the result holds the same field name twice,
            // ToDictionary throws.
            var labelSettings = dataTable.AsEnumerable().Select(listledetekster => new
            {
                Feltnavn = listledetekster.Field<string>("feltnavn"),
                Ledetekst = listledetekster.Field<string>("ledetekst_" + FDVLib.cStartData.LangSuffix)
            }).AsEnumerable().ToDictionary(k => k.Feltnavn, v => v.Ledetekst);

            foreach (var s in labelSettings.Keys)
            {
                // A name that matches no control is skipped, so unknown rows in the table change
                // nothing.
                var Control = FindControl(this, s);
                if (Control != null)
                {
                    Control.Text = labelSettings[s];
                }
            }
        }

        /// <summary>
        /// Searches depth-first through nested containers and returns the first control whose Name
        /// matches, or null when none matches or parent is null.
        /// </summary>
        private Control FindControl(Control parent, string name)
        {
            Control mresult = null;
            if (parent != null)
            {
                foreach (Control control in parent.Controls)
                {
                    if (control.Name == name)
                    {
                        mresult = control;
                        break;
                    }
                    var result = FindControl(control, name);
                    if (result != null)
                    {
                        mresult = result;
                        break;
                    }
                }
            }

            return mresult;
        }

        /// <summary>
        /// Rebuilds the grid rows from the cached list without querying the database; showwait only
        /// controls whether a wait form is shown during the update.
        /// </summary>
        private void UpdateDataSource(bool showwait = false)
        {
            JTWaitForm jTWaitForm = null;
            if (showwait)
            {
                jTWaitForm = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
            }
            try
            {
                if (showwait)
                {
                    jTWaitForm.Show();
                    jTWaitForm.Refresh();
                }

                List<PropertySettlement> chosenSettlements = new List<PropertySettlement>();

                // An empty CostPlacesChosen means no cost-centre filter; otherwise rows are
                // gathered per chosen code.
                if (CostPlacesChosen.Count > 0)
                {
                    foreach (string costPlace in CostPlacesChosen)
                    {
                        chosenSettlements.AddRange(settlementForProperties.Where(s => s.CostOrgCode == costPlace).ToList());
                    }

                }
                else
                {
                    chosenSettlements.AddRange(settlementForProperties);
                }

                // Rows are assigned to the grid directly, bypassing the designer's binding source.
                // Approved rows are hidden unless the checkbox is on.
                gridControl1.DataSource = chosenSettlements.Where(s => !s.SettlementApproved || showSettledCheckEdit.Checked).ToList();

                // Counts come from the cost-filtered list before the settled filter. Example: 10
                // rows with 4 approved and the checkbox off give a 6-row grid, finished 4 and
                // remaining 6.
                SetSummaryFields(chosenSettlements);
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage, cStartData.JTAppMainName);
            }
            finally
            {
                // The wait form is closed whether the update succeeds or fails.
                if (showwait) jTWaitForm.Close();
            }
        }

        private void SetSummaryFields(List<PropertySettlement> chosenSettlements)
        {
            // Remaining is the total minus approved rows, so both fields always add up to the list
            // size.
            var noofsettled = chosenSettlements.Count(s => s.SettlementApproved);
            noOfFinishedTextEdit.EditValue = noofsettled;
            noOfRemainingTextEdit.EditValue = chosenSettlements.Count() - noofsettled;
        }

        void SettlementMainView_Load(object sender, EventArgs e)
        {
            isInit = false;
        }

        private void accountPeriodMruEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Only a non-null integer string of exactly four characters triggers a reload; a
            // partial entry like "24" leaves the current data in place.
            if (accountPeriodMruEdit.EditValue != null
                && cFunctions.IsIntegerNumber(accountPeriodMruEdit.EditValue.ToString())
                && (accountPeriodMruEdit.EditValue.ToString().Length == 4))
            {
                settlementForProperties = PropertySettlementDatabaseHandler.Instance.SettlementsForProperties(Convert.ToInt32(accountPeriodMruEdit.EditValue));
                UpdateDataSource(true);
            }
        }

        private void costPlaceCheckedComboBoxEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (!isInit)
            {
                // isChecked tracks whether every item is checked and hasChecked whether any is.
                var isChecked = true;
                var hasChecked = false;
                CostPlacesChosen.Clear();
                foreach (CheckedListBoxItem item in costPlaceCheckedComboBoxEdit.Properties.Items)
                {
                    if (item.CheckState == CheckState.Checked)
                    {
                        hasChecked = true;
                        CostPlacesChosen.Add(item.Value.ToString());
                    }
                    else
                    {
                        isChecked = false;
                    }
                }
                // Checking all items or none clears the filter. Example: with 3 cost centres,
                // checking 2 filters on those 2, while checking all 3 shows every row.
                if (isChecked || hasChecked == false)
                {
                    CostPlacesChosen.Clear();
                }
                UpdateDataSource(true);
            }
        }

        private void settlementButton_Click(object sender, EventArgs e)
        {
            SetChosenObjects();
            // Only the first selected row is settled, even when several are selected.
            if (ChosenItems != null && ChosenItems.Count > 0)
            {
                SettlementForm f = new SettlementForm(ChosenItems[0]);
                // The dialog is modal, so the values copied below are read only after it closes.
                f.ShowDialog();
                // The dialog's result is copied back onto the same object held in
                // settlementForProperties, so the cached list stays current without a new query.
                ChosenItems[0].SettlementId = f.CurrentSettlement.SettlementId;
                ChosenItems[0].ResetSettlementAmount();
                ChosenItems[0].SettlementApproved = f.CurrentSettlement.SettlementApproved;
                ChosenItems[0].SettlementApprovedBy = f.CurrentSettlement.SettlementApprovedBy;
                ChosenItems[0].SettlementApprovedDate = f.CurrentSettlement.SettlementApprovedDate;
                
            }
            // The grid is refreshed even when nothing was selected, so edits made to rows
            // elsewhere still show. The summary is recomputed from the same cost-centre subset
            // used by UpdateDataSource, so the counts match the filtered list.
            gridControl1.RefreshDataSource();
            SetSummaryFields(settlementForProperties.Where(s => CostPlacesChosen.Count == 0 || CostPlacesChosen.Contains(s.CostOrgCode)).ToList());
        }

        private void showSettledCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            UpdateDataSource(true);
        }

        private void exportToXlsButton_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog s = new SaveFileDialog())
            {
                // The dialog filter follows the configured Excel extension; any other value leaves
                // the filter unset.
                var ext = cStartData.ExcelExtension.ToLower();
                if (ext == "xls")
                {
                    s.Filter = @"Excel files (*.xls)|*.xls|All files (*.*)|*.*";
                }
                else if (ext == "xlsx")
                {
                    s.Filter = @"Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
                }
                if (s.ShowDialog() == DialogResult.OK)
                {
                    string file;
                    file = s.FileName;
                    var fileInfoExtension = System.IO.Path.GetExtension(file).ToLower();
                    // The export format is picked from the extension of the chosen file name; any
                    // other extension writes nothing.
                    if (fileInfoExtension == ".xls")
                    {
                        gridControl1.ExportToXls(file, new DevExpress.XtraPrinting.XlsExportOptions() { TextExportMode = DevExpress.XtraPrinting.TextExportMode.Value, ShowGridLines = true });
                    }
                    else if (fileInfoExtension == ".xlsx")
                    {
                        gridControl1.ExportToXlsx(file, new DevExpress.XtraPrinting.XlsxExportOptions() { TextExportMode = DevExpress.XtraPrinting.TextExportMode.Value, ShowGridLines = true });
                    }
                    // A file with another extension is still opened if it already existed on disk.
                    if (System.IO.File.Exists(file))
                    {
                        var prc = new Process();
                        try
                        {
                            // Starting the file path opens it in the program associated with that
                            // file type.
                            prc.StartInfo.FileName = file;
                            prc.Start();

                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // Shown when neither export wrote the file and no file existed at that
                        // path.
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCNOTFOUNDONDISK") + " (" + file + ")");
                    }
                }
            }
        }
    }
}
