using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using InitiativeModule.Models.NavigatorModels;

namespace InitiativeModule.NavigatorItems
{
    /// <summary>
    /// creates a initiativeNavigator control
    /// </summary>
    public partial class InitiativeNavigatorControlTreeList : DevExpress.XtraEditors.XtraUserControl
    {
        #region CONSTRUCTORS
        /// <summary>
        /// creates the navigator plugin instance and sets the tree populated with the lookup information descendning from the given root
        /// </summary>
        public InitiativeNavigatorControlTreeList()
        {
            InitializeComponent();

            // Nodes whose ParentNodeCode equals "0" become top-level nodes. KeyFieldName and
            // ParentFieldName are set in the designer.
            if (this.navigatortree.Columns.Count == 0)
                this.navigatortree.PopulateColumns();
            this.navigatortree.RootValue = "0";
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            // The navigator data is bound last, after the columns and root value are set.
            this.navigatortree.DataSource = InitiativeNavigator.GetInitiativeNavigator();


        }

        #endregion
    }
}
