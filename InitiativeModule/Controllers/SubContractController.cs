using InitiativeModule.Common;
using InitiativeModule.Interface;
using InitiativeModule.Localization;
using InitiativeModule.Models;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using FDVLib;
using FDVSQL;
using System.Collections.Generic;
using System.Windows.Forms;
using FDVUserMessageManager;
using InitiativeModule.Interface;

namespace InitiativeModule.Controllers {
    /// <summary>
    /// Edits one subcontract through its view; save errors are not caught here.
    /// </summary>
    public class SubContractController {
        private ISubContractView subContractView;

        public SubContract CurrentSubContract { get; set; }

        public SubContractController(ISubContractView view, SubContract contract) {
            this.subContractView = view;
            this.CurrentSubContract = contract;

            subContractView.SetController(this);
        }
        /// <summary>
        /// Save.
        /// </summary>
        public void SaveSubContract() {
            CurrentSubContract.Save();
        }
        /// <summary>
        /// Resets this.CurrentSubContract to values of the parent contract of this.CurrentSubContract in the database.
        /// </summary>
        public void ResetCurrentSubContractToOriginalValues() {
            // Read by contract id within the parent contract, as the lookup is scoped by parent.
            SubContract subContractFromDatabase = SubContract.GetSubContractForIdWithParentContract(CurrentSubContract.ContractId, CurrentSubContract.ParentContract);
            if (subContractFromDatabase != null) {
                CurrentSubContract = ModelHelper.CopyObjectProperties(subContractFromDatabase, CurrentSubContract);
            }
            else {
                // Null-conditional calls make a missing subcontract or parent a no-op.
                CurrentSubContract?.ParentContract?.SubContracts.Remove(CurrentSubContract);
            }
        }/// <summary>
        /// Sets data source for this.CurrentSubContract in this.subContractView.
        /// </summary>
        public void SetSubContractDataSource() {
            subContractView.SubContractFormDataSource = CurrentSubContract;
        }
        /// <summary>
        /// Returns whether or not this.CurrentSubContract has changed in a grid within this MainContractForm.
        /// </summary>
        /// <returns>whether or not this.CurrentSubContract has changed in a grid within this MainContractForm</returns>
        internal bool IsContractChanged() {
            // If nothing is found, the answer depends on how IsObjectChanged treats a null stored
            // object.
            SubContract subContractFromDatabase = SubContract.GetSubContractForIdWithParentContract(CurrentSubContract.ContractId, CurrentSubContract.ParentContract);
            if (ModelHelper.IsObjectChanged(subContractFromDatabase, CurrentSubContract)) {
                return true;
            }
            return false;
        }
    }
}
