/*
 * Supports the invoice form's line grid and its save path. SetColumnsForCorrection swaps each cost
 * description column for its editable code column, binds every lookup editor to its full list and
 * hooks Delete/Backspace clearing. When a lookup cell editor opens, GridView_ShownEditor narrows
 * that editor's list using the property and building codes already on the focused row.
 * gridView_CellValueChanged blanks a line's dependent location codes when its property or building
 * changes. Save validates currentInvoice, writes it only while invoiceHasChanges is set and then
 * saves the document relations; the remaining handlers open related invoices or the period list in
 * modal dialogs.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.DXErrorProvider;
using RentalModule.Database;
using RentalModule.Model.Areas;
using RentalModule.Model.Contracts;
using RentalModule.Model.Invoices;
using RentalModule.Model.LookupValues;
using FDVUserMessage;
using FDVLib;
using CommonLibraries.DatabaseManager;
using System.Data;
using CommonUserControls.UserMessageChoice;
using CommonUserControls.Misc;

namespace RentalModule.View
{
    public partial class InvoiceView : DevExpress.XtraEditors.XtraForm
    {

        /// <summary>
        /// Each cost column is handled only if the grid has it, so a layout without some of these
        /// columns is skipped rather than failing. A found code column is shown and made editable.
        /// If its matching Description column also exists, the code column takes the description's
        /// place and the description is hidden.
        /// </summary>
        private void SetColumnsForCorrection()
        {
            if (gridView.Columns["CostItemDescription"] != null)
                gridView.Columns["CostItemDescription"].OptionsColumn.AllowEdit = true; 
            if (gridView.Columns["PeriodsStartDate"] != null)
                gridView.Columns["PeriodsStartDate"].OptionsColumn.AllowEdit = true; 
            if (gridView.Columns["PeriodsNumber"] != null)
                gridView.Columns["PeriodsNumber"].OptionsColumn.AllowEdit = true;
            if (gridView.Columns["CostCategory"] != null)
            {
                gridView.Columns["CostCategory"].Visible = true;
                gridView.Columns["CostCategory"].OptionsColumn.AllowEdit = true;
                if (gridView.Columns["CostCategoryDescription"] != null)
                {
                    // The description's VisibleIndex is read before that column is hidden, because
                    // a hidden DevExpress column reports -1. Reversing these two lines would lose
                    // the slot the code column should take.
                    gridView.Columns["CostCategory"].VisibleIndex = gridView.Columns["CostCategoryDescription"].VisibleIndex;
                    gridView.Columns["CostCategoryDescription"].Visible = false;
                }
            }
            if (gridView.Columns["CostAccount"] != null)
            {
                gridView.Columns["CostAccount"].Visible = true;
                gridView.Columns["CostAccount"].OptionsColumn.AllowEdit = true;
                if (gridView.Columns["CostAccountDescription"] != null)
                {
                    gridView.Columns["CostAccount"].VisibleIndex = gridView.Columns["CostAccountDescription"].VisibleIndex;
                    gridView.Columns["CostAccountDescription"].Visible = false;
                }
            }
            if (gridView.Columns["CostCenter"] != null)
            {
                gridView.Columns["CostCenter"].Visible = true;
                gridView.Columns["CostCenter"].OptionsColumn.AllowEdit = true;
                if (gridView.Columns["CostCenterDescription"] != null)
                {
                    gridView.Columns["CostCenter"].VisibleIndex = gridView.Columns["CostCenterDescription"].VisibleIndex;
                    gridView.Columns["CostCenterDescription"].Visible = false;
                }
            }
            if (gridView.Columns["CostArticle"] != null)
            {
                gridView.Columns["CostArticle"].Visible = true;
                gridView.Columns["CostArticle"].OptionsColumn.AllowEdit = true;
                if (gridView.Columns["CostArticleDescription"] != null)
                {
                    gridView.Columns["CostArticle"].VisibleIndex = gridView.Columns["CostArticleDescription"].VisibleIndex;
                    gridView.Columns["CostArticleDescription"].Visible = false;
                }
            }
            if (gridView.Columns["CostOrg"] != null)
            {
                gridView.Columns["CostOrg"].Visible = true;
                gridView.Columns["CostOrg"].OptionsColumn.AllowEdit = true;
                if (gridView.Columns["CostOrgDescription"] != null)
                {
                    gridView.Columns["CostOrg"].VisibleIndex = gridView.Columns["CostOrgDescription"].VisibleIndex;
                    gridView.Columns["CostOrgDescription"].Visible = false;
                }
            }

            // The cost category lookup shows Description in the list but stores Code in the cell.
            CostCategoryLookUpEdit.DataSource = CostCategory.CostCategoryItems;
            CostCategoryLookUpEdit.ValueMember = "Code";
            CostCategoryLookUpEdit.DisplayMember = "Description";
            
            #region LOOKUP_CLEAR_HANDELER

            // Delete or Backspace in any of these lookups clears its value through
            // DeleteControlContent. The handlers are added with +=, so each call of this method
            // adds one more subscription per editor.
            ProCodeLookUpEdit.KeyDown += DeleteControlContent;
            ProBldCodeLookUpEdit.KeyDown += DeleteControlContent;
            ProRoomLookUpEdit.KeyDown += DeleteControlContent;
            ProFloorLookUpEdit.KeyDown += DeleteControlContent;
            ProFlatLookUpEdit.KeyDown += DeleteControlContent;
            ProGroundLookUpEdit.KeyDown += DeleteControlContent;
            ProLandLookUpEdit.KeyDown += DeleteControlContent;
            ProZoneLookUpEdit.KeyDown += DeleteControlContent;
            BuildingCostCodeLookUpEdit.KeyDown += DeleteControlContent;
            PropertyCostCodeLookUpEdit.KeyDown += DeleteControlContent;

            // These are the full, unfiltered lists. GridView_ShownEditor later gives an opened
            // editor a narrower list based on its row.
            ProCodeLookUpEdit.DataSource = ProObject.ProObjectItems;
            PropertyCostCodeLookUpEdit.DataSource = ProObject.ProObjectItems;
            ProBldCodeLookUpEdit.DataSource = ProBldObject.ProBldObjectItems;
            BuildingCostCodeLookUpEdit.DataSource = BuildingCostCodeObject.BuildingCostCodeObjectItems;
            ProRoomLookUpEdit.DataSource = ProBldRoomObject.ProBldRoomObjectItems;
            ProFloorLookUpEdit.DataSource = ProBldFloorObject.ProBldFloorObjectItems;
            ProFlatLookUpEdit.DataSource = ProBldFlatObject.ProBldFlatObjectItems;
            ProZoneLookUpEdit.DataSource = ProBldZoneObject.ProBldZoneObjectItems;
            ProGroundLookUpEdit.DataSource = ProGroundObject.ProGroundObjectItems;
            ProLandLookUpEdit.DataSource = ProLandObject.ProLandObjectItems;

            CostAccountLookUpEdit.DataSource = CostAccount.CostAccountItems;
            CostCenterLookUpEdit.DataSource = CostCenter.CostCenterItems;
            CostServiceLookUpEdit.DataSource = CostService.CostServiceItems;
            CostOrgLookUpEdit.DataSource = CostOrgItem.CostOrgItems;
            CostCategoryLookUpEdit.DataSource = CostCategory.CostCategoryItems;
            CostArticleLookUpEdit.DataSource = CostArticle.CostArticleItems;
            #endregion
        }

        /// <summary>
        /// On Delete or Backspace, the sending editor's EditValue is set to null and the cell
        /// becomes empty; other keys pass through unchanged. The sender must be a BaseEdit,
        /// otherwise the cast throws.
        /// </summary>
        private void DeleteControlContent(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = null;
            }
        }

        /// <summary>
        /// Only lookup editors are handled. The focused row's ProCode and ProBldCode are read once,
        /// and the branch is then chosen by the focused column. A code counts as set only when it
        /// is non-null and its string form is non-empty. When no code the filter needs is set, the
        /// editor keeps the full list bound in SetColumnsForCorrection.
        /// </summary>
        private void GridView_ShownEditor(object sender, EventArgs e)
        {
            DevExpress.XtraGrid.Views.Base.ColumnView view = sender as DevExpress.XtraGrid.Views.Base.ColumnView;
            if (view == null || !(view.ActiveEditor is DevExpress.XtraEditors.LookUpEdit))
                return;
            var proCode = view.GetFocusedRowCellValue(colProCode.FieldName);
            var proBldCode = view.GetFocusedRowCellValue(colProBldCode.FieldName);
            // The property code editor gets no filtered list and is only made read-only.
            if (view.FocusedColumn.FieldName == colProCode.FieldName)
            {
                ((DevExpress.XtraEditors.BaseEdit)view.ActiveEditor).Properties.ReadOnly = true;

            }
            else if (view.FocusedColumn.FieldName == colProBldCode.FieldName)
            {
                DevExpress.XtraEditors.LookUpEdit lookUp = view.ActiveEditor as DevExpress.XtraEditors.LookUpEdit;
                if (proCode != null && !string.IsNullOrEmpty(proCode.ToString()))
                {
                    // For example, with ProCode "P1" only buildings whose ProCode is "P1" remain.
                    // ToList builds a separate list at the moment the editor opens.
                    lookUp.Properties.DataSource = ProBldObject.ProBldObjectItems.Where(b => b.ProCode == proCode.ToString()).ToList();
                }
                // ReadOnly is set whether or not a filter was applied.
                lookUp.Properties.ReadOnly = true;
            }
            else if (view.FocusedColumn.FieldName == colBuildingCostCode.FieldName)
            {
                DevExpress.XtraEditors.LookUpEdit lookUp = view.ActiveEditor as DevExpress.XtraEditors.LookUpEdit;
                // The building cost code is filtered by the row's property cost code, not by
                // ProCode. This branch leaves the editor's ReadOnly unchanged.
                var proCostCode = view.GetFocusedRowCellValue(colPropertyCostCode.FieldName);
                if (proCostCode != null && !string.IsNullOrEmpty(proCostCode.ToString()))
                {
                    lookUp.Properties.DataSource = BuildingCostCodeObject.BuildingCostCodeObjectItems.Where(b => b.ProCode == proCostCode.ToString()).ToList();
                }
            }
            else if (view.FocusedColumn.FieldName == colProFloorCode.FieldName)
            {
                DevExpress.XtraEditors.LookUpEdit lookUp = view.ActiveEditor as DevExpress.XtraEditors.LookUpEdit;
                if (proBldCode != null && !string.IsNullOrEmpty(proBldCode.ToString()))
                {
                    // A set building code takes precedence. For example, with ProBldCode "B2" and
                    // ProCode "P1", only floors of "B2" are listed. The list falls back to all
                    // floors of "P1" only when the building is blank.
                    lookUp.Properties.DataSource = ProBldFloorObject.ProBldFloorObjectItems.Where(b => b.ProBldCode == proBldCode.ToString()).ToList();
                }
                else if (proCode != null && !string.IsNullOrEmpty(proCode.ToString()))
                {
                    lookUp.Properties.DataSource = ProBldFloorObject.ProBldFloorObjectItems.Where(b => b.ProCode == proCode.ToString()).ToList();
                }
                lookUp.Properties.ReadOnly = true;
            }
            else if (view.FocusedColumn.FieldName == colProFlatCode.FieldName)
            {
                DevExpress.XtraEditors.LookUpEdit lookUp = view.ActiveEditor as DevExpress.XtraEditors.LookUpEdit;
                if (proBldCode != null && !string.IsNullOrEmpty(proBldCode.ToString()))
                {
                    // This uses the same building-then-property precedence as floors.
                    lookUp.Properties.DataSource = ProBldFlatObject.ProBldFlatObjectItems.Where(b => b.ProBldCode == proBldCode.ToString()).ToList();
                }
                else if (proCode != null && !string.IsNullOrEmpty(proCode.ToString()))
                {
                    lookUp.Properties.DataSource = ProBldFlatObject.ProBldFlatObjectItems.Where(b => b.ProCode == proCode.ToString()).ToList();
                }
                lookUp.Properties.ReadOnly = true;
            }
            else if (view.FocusedColumn.FieldName == colProZoneCode.FieldName)
            {
                DevExpress.XtraEditors.LookUpEdit lookUp = view.ActiveEditor as DevExpress.XtraEditors.LookUpEdit;
                if (proBldCode != null && !string.IsNullOrEmpty(proBldCode.ToString()))
                {
                    // This uses the same building-then-property precedence as floors.
                    lookUp.Properties.DataSource = ProBldZoneObject.ProBldZoneObjectItems.Where(b => b.ProBldCode == proBldCode.ToString()).ToList();
                }
                else if (proCode != null && !string.IsNullOrEmpty(proCode.ToString()))
                {
                    lookUp.Properties.DataSource = ProBldZoneObject.ProBldZoneObjectItems.Where(b => b.ProCode == proCode.ToString()).ToList();
                }
                lookUp.Properties.ReadOnly = true;
            }
            else if (view.FocusedColumn.FieldName == colProRoomCode.FieldName)
            {
                DevExpress.XtraEditors.LookUpEdit lookUp = view.ActiveEditor as DevExpress.XtraEditors.LookUpEdit;
                if (proBldCode != null && !string.IsNullOrEmpty(proBldCode.ToString()))
                {
                    // This uses the same building-then-property precedence as floors.
                    lookUp.Properties.DataSource = ProBldRoomObject.ProBldRoomObjectItems.Where(b => b.ProBldCode == proBldCode.ToString()).ToList();
                }
                else if (proCode != null && !string.IsNullOrEmpty(proCode.ToString()))
                {
                    lookUp.Properties.DataSource = ProBldRoomObject.ProBldRoomObjectItems.Where(b => b.ProCode == proCode.ToString()).ToList();
                }
                lookUp.Properties.ReadOnly = true;
            }
            else if (view.FocusedColumn.FieldName == colProLandCode.FieldName)
            {
                DevExpress.XtraEditors.LookUpEdit lookUp = view.ActiveEditor as DevExpress.XtraEditors.LookUpEdit;
                if (proCode != null && !string.IsNullOrEmpty(proCode.ToString()))
                {
                    // Land is filtered by property alone, ignoring the building code.
                    lookUp.Properties.DataSource = ProLandObject.ProLandObjectItems.Where(b => b.ProCode == proCode.ToString()).ToList();
                }
                lookUp.Properties.ReadOnly = true;
            }
            else if (view.FocusedColumn.FieldName == colProGroundCode.FieldName)
            {
                DevExpress.XtraEditors.LookUpEdit lookUp = view.ActiveEditor as DevExpress.XtraEditors.LookUpEdit;
                var proLandCode = view.GetFocusedRowCellValue(colProLandCode.FieldName);
                // Each of the three codes becomes a string, which stays "" when the value is
                // unset. GetRelatedProGroundObjects always receives all three, with empty strings
                // for the missing ones.
                string proCodeStr = "";
                string proBldCodeStr = "";
                string proLandCodeStr = "";
                if (proCode != null && !string.IsNullOrEmpty(proCode.ToString()))
                {
                    proCodeStr = proCode.ToString();
                }
                if (proBldCode != null && !string.IsNullOrEmpty(proBldCode.ToString()))
                {
                    proBldCodeStr = proBldCode.ToString();
                }
                if (proLandCode != null && !string.IsNullOrEmpty(proLandCode.ToString()))
                {
                    proLandCodeStr = proLandCode.ToString();
                }
                // The ground list is replaced only if at least one of the property, building or
                // land codes is set.
                if (!string.IsNullOrEmpty(proCodeStr) || !string.IsNullOrEmpty(proBldCodeStr)
                    || !string.IsNullOrEmpty(proLandCodeStr))
                {
                    lookUp.Properties.DataSource = ProGroundObject.GetRelatedProGroundObjects(proCodeStr, proBldCodeStr, proLandCodeStr);
                }
                lookUp.Properties.ReadOnly = true;
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // Save's bool result is discarded. Failures are reported to the user inside Save
            // itself.
            Save();
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // The period list dialog is modal and receives currentInvoice.Perioder directly.
            PeriodList frm = new PeriodList(currentInvoice.Perioder);
            frm.ShowDialog();
        }

        /// <summary>
        /// This does the same as relatedInvoice_OpenLink, triggered by a double-click instead of a
        /// link.
        /// </summary>
        private void textEdit16_DoubleClick(object sender, EventArgs e)
        {
            // Both null and 0 mean there is no related invoice. After this check, the cast to int
            // cannot fail.
            if (currentInvoice.RelatedInvoice != null && currentInvoice.RelatedInvoice != 0)
            {
                int relatedInvoiceId = (int)currentInvoice.RelatedInvoice;
                // The fetch is first tried with its last argument false. It is retried with true
                // only when that returns null; if both return null, nothing opens.
                Invoice relatedInvoice = InvoiceDatabaseHandler.Instance.FetchInvoiceAndDetails(0, relatedInvoiceId, false);
                if (relatedInvoice == null)
                {
                    relatedInvoice = InvoiceDatabaseHandler.Instance.FetchInvoiceAndDetails(0, relatedInvoiceId, true);
                }
                if (relatedInvoice != null)
                {
                    // The related invoice opens in a new modal InvoiceView, and this form waits
                    // until it closes. The new form can itself open further related invoices the
                    // same way.
                    InvoiceView frm = new InvoiceView(relatedInvoice);
                    frm.ShowDialog();
                }
            }
        }

        private void relatedCorrection_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            // This follows the same null-or-0 check and two-step fetch as the related invoice
            // links, but uses RelatedCorrectionInvoice.
            if (currentInvoice.RelatedCorrectionInvoice != null && currentInvoice.RelatedCorrectionInvoice != 0)
            {
                int relatedCorrectionInvoiceId = (int)currentInvoice.RelatedCorrectionInvoice;
                Invoice relatedCorInvoice = InvoiceDatabaseHandler.Instance.FetchInvoiceAndDetails(0, relatedCorrectionInvoiceId, false);
                if (relatedCorInvoice == null)
                {
                    relatedCorInvoice = InvoiceDatabaseHandler.Instance.FetchInvoiceAndDetails(0, relatedCorrectionInvoiceId, true);
                }
                if (relatedCorInvoice != null)
                {
                    // This is a modal form for the correction invoice.
                    InvoiceView frm = new InvoiceView(relatedCorInvoice);
                    frm.ShowDialog();
                }
            }
        }

        private void relatedInvoice_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            if (currentInvoice.RelatedInvoice != null && currentInvoice.RelatedInvoice != 0)
            {
                // Both null and 0 mean there is no related invoice, so the cast is reached only
                // with a real id.
                int relatedInvoiceId = (int)currentInvoice.RelatedInvoice;
                // The fetch is first tried with false, then with true only if the first returns
                // null.
                Invoice relatedInvoice = InvoiceDatabaseHandler.Instance.FetchInvoiceAndDetails(0, relatedInvoiceId, false);
                if (relatedInvoice == null)
                {
                    relatedInvoice = InvoiceDatabaseHandler.Instance.FetchInvoiceAndDetails(0, relatedInvoiceId, true);
                }
                if (relatedInvoice != null)
                {
                    InvoiceView frm = new InvoiceView(relatedInvoice);
                    frm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Returns true only when validation passes and every save that was needed succeeded. Only
        /// DatabaseException is caught here, so any other exception reaches the caller.
        /// </summary>
        private bool Save()
        {
            try
            {
                // Validate must return exactly "OK"; any other string is shown as the message, and
                // nothing is written.
                string validationResult = currentInvoice.Validate();
                if (validationResult != "OK")
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(validationResult);
                    return false;
                }

                // The invoice is written only while invoiceHasChanges is set, and invoicesIsInLog
                // is passed to its Save.
                if (invoiceHasChanges)
                {
                    string resultMessage = currentInvoice.Save(invoicesIsInLog);
                    if (resultMessage != "OK")
                    {
                        // A non-"OK" result is thrown so that the catch below reports it and
                        // returns false. invoiceHasChanges stays true, so a later Save tries
                        // again.
                        throw new DatabaseException(resultMessage);
                    }

                    // ResetBindings(false) makes the bound controls reread their values without
                    // rebuilding the binding schema. The changes flag is cleared only after a
                    // successful write.
                    invoiceBindingSource.ResetBindings(false);
                    invoiceHasChanges = false;
                }

                // Document relations are saved even when the invoice itself had no changes. They
                // are not reached when validation or the invoice save failed.
                if (documentRelationControl.HasChanges())
                {
                    documentRelationControl.SaveData();
                }
                return true;
            }
            catch (DatabaseException ex)
            {
                // The database message is shown through cUserMessage together with
                // cStartData.JTAppMainName, and the method then reports failure.
                cUserMessage.ShowMessage(ex.DatabaseMessage, cStartData.JTAppMainName);
                return false;
            }
        }

        /// <summary>
        /// This copies the checked and approved names and dates from currentInvoice into their
        /// editors. It is one-way: nothing here writes editor values back to the invoice.
        /// </summary>
        private void SetDateAndByFields()
        {
            CheckedByTextEdit.EditValue = currentInvoice.CheckedBy;
            CheckedDateTextEdit.EditValue = currentInvoice.CheckedDate;

            ApprovedByTextEdit.EditValue = currentInvoice.ApprovedBy;
            ApprovedDateTextEdit.EditValue = currentInvoice.ApprovedDate;
        }

        /// <summary>
        /// Only changes to the property or building column trigger clearing. Other columns fall
        /// through with no effect.
        /// </summary>
        private void gridView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Changing the property invalidates everything beneath it, so the building, its
            // sub-codes, the land, the ground and the building cost code are blanked. This keeps a
            // line from pointing at a building or land of another property.
            if (e.Column == colProCode)
            {
                // The focused row, not the row from the event arguments, is cleared. It is cast to
                // InvoiceLine, so a row of another type would throw.
                var currentInvoiceLineObj = gridView.GetFocusedRow();
                if (currentInvoiceLineObj != null)
                {
                    ((InvoiceLine)currentInvoiceLineObj).ProBldCode = "";
                    ((InvoiceLine)currentInvoiceLineObj).ProFlatCode = "";
                    ((InvoiceLine)currentInvoiceLineObj).ProFloorCode = "";
                    ((InvoiceLine)currentInvoiceLineObj).ProZoneCode = "";
                    ((InvoiceLine)currentInvoiceLineObj).ProRoomCode = "";
                    ((InvoiceLine)currentInvoiceLineObj).ProLandCode = "";
                    ((InvoiceLine)currentInvoiceLineObj).ProGroundCode = "";
                    ((InvoiceLine)currentInvoiceLineObj).BuildingCostCode = "";
                }
            }
            else if (e.Column == colProBldCode)
            {
                // A new building blanks only flat, floor, zone and room. Land, ground and building
                // cost code are kept, because they depend on the property, not on the building.
                var currentInvoiceLineObj = gridView.GetFocusedRow();
                if (currentInvoiceLineObj != null)
                {
                    ((InvoiceLine)currentInvoiceLineObj).ProFlatCode = "";
                    ((InvoiceLine)currentInvoiceLineObj).ProFloorCode = "";
                    ((InvoiceLine)currentInvoiceLineObj).ProZoneCode = "";
                    ((InvoiceLine)currentInvoiceLineObj).ProRoomCode = "";
                }
            }
        }

        /// <summary>
        /// The designer's components container is disposed only on an explicit dispose. The base
        /// form is disposed in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
