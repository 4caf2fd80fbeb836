/*
 * Shows the given rental objects in a grid. The constructor binds the list directly as the grid's
 * data source and does nothing else.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns; 
using RentalModule.Model.Areas;

namespace RentalModule.View {
    public partial class VacantObjects : DevExpress.XtraEditors.XtraUserControl {

        public VacantObjects(List<RentalObject> objectsToBeShown){
            InitializeComponent();
            VacantObjectsList.DataSource = objectsToBeShown;
        }
    }
}
