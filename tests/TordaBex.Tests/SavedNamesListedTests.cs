using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>A name saved in the explorer's side panel shows at once in its list and tree.</summary>
    public class SavedNamesListedTests
    {
        /// <summary>
        /// Eiendommer → Alle eiendommer, a property's row, a new Navn in the side panel, Lagre: the
        /// row and the property's node in the tree show the new name.
        /// </summary>
        [Fact]
        public void APropertyRenamedInTheSidePanelIsRenamedInTheListAndTheTree()
        {
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    PropertyEquipmentTests.PropertyAndBuilding(main, pro, bld);
                    main.Show();
                    TreeNode root = User.Node(main, "Alle eiendommer");
                    User.Row(User.List(main), "EIENDOM " + pro);
                    User.Type(User.Explorer(main), "name", "EIENDOM " + pro + " NY");
                    User.Click(main, "Save");
                    Assert.Equal("EIENDOM " + pro + " NY", ReportAdminClicksTests.Text("select name from pro where pro_code = '" + pro + "'"));
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)User.List(main).MainView;
                    Assert.Contains("EIENDOM " + pro + " NY", Enumerable.Range(0, view.RowCount).SelectMany(r => view.GetDataRow(r).ItemArray.Select(Convert.ToString)));
                    Assert.Contains("EIENDOM " + pro + " NY", root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Equal("", string.Join("\n", start.Prompts));
                }
                finally
                {
                    PropertyEquipmentTests.Delete(pro, bld);
                }
            }
        }
    }
}
