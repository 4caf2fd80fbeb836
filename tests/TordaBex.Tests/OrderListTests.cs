using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>Issue 77: a new order is listed under Bestillinger at its first save.</summary>
    public class OrderListTests
    {
        /// <summary>
        /// Bestillinger, its root selected: Ny (the ribbon's), a text and a line, Lagre, close; the
        /// root's list and its node in the tree then hold the order; so again with a second order.
        /// </summary>
        [Fact]
        public void TwoNewOrdersAreListedAtOnceInTheListAndTheTree()
        {
            string key = DatabaseStandIn.NewKey("ORDRE ").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Bestillinger");
                    TreeNode root = User.Node(main, "Bestillinger");
                    foreach (string order in new[] { key + " EN", key + " TO" })
                    {
                        User.Click(main, "NewEvent");
                        var window = User.Window();
                        User.Type(window, "bestinfo_t", order);
                        var lines = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "ANMODNLINJER_DENNE");
                        User.Tool(lines, "NewRel");
                        ReportAdminClicksTests.TypeInRow(lines, ((DevExpress.XtraGrid.Views.Base.ColumnView)lines.MainView).FocusedRowHandle, "beskrivelse", "Linje", "antall", "2");
                        User.Click(window, "Save");
                        window.Close();
                        var view = (DevExpress.XtraGrid.Views.Base.ColumnView)User.List(main).MainView;
                        Assert.Contains(order, Enumerable.Range(0, view.RowCount).SelectMany(r => view.GetDataRow(r).ItemArray.Select(Convert.ToString)));
                        root.Expand();
                        Assert.Contains(order, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    }
                    start.CloseDialogs();
                    Assert.Equal("", string.Join("\n", start.Prompts));
                }
                finally
                {
                    RentalClicksTests.S("delete from t10bestillings_linje where bestref_k in (select bestref_k from t09bestilling where bestinfo_t like '" + key + "%')");
                    RentalClicksTests.S("delete from t09bestilling where bestinfo_t like '" + key + "%'");
                }
            }
        }
    }
}
