/*
 * Collects search criteria by binding the form's editors to one empty Initiative. The Søk button
 * then runs that object's advanced search, stores the result in FoundInitiatives and sets
 * DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using InitiativeModule.Localization;
using InitiativeModule.Models;


namespace InitiativeModule.Views
{
    public partial class InitiativeSearchForm : XtraForm
    {
        private Initiative Initiative { get; set; }
        private static List<FieldInfo> FieldInfos => FieldInfo.GetFieldInfosForCategory("INITIATIVE");
        public List<Initiative> FoundInitiatives { get; set; }

        public InitiativeSearchForm()
        {
            InitializeComponent();

            Initiative = new Initiative();

            foreach (FieldInfo info in FieldInfos)
            {
                FormDifferenceHandler.ChangeControl(this, info);
            }
        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Validate commits the focused editor's pending value into the bound Initiative, so
            // the search sees the last edit.
            Validate();
            FoundInitiatives = Initiative.AdvancedSearch();
            DialogResult = DialogResult.OK;
        }

        private void InitiativeSearchForm_Load(object sender, EventArgs e)
        {
            // The constructor has already created Initiative, so every bound editor reads and
            // writes this same object.
            initiativeBindingSource.DataSource = Initiative;
        }
    }
}
