using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;
using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// A user made in Administrasjon → Brukere is given an area in its window's tab
    /// "Rettigheter til områder" and sees the equipment of that area.
    /// </summary>
    public class UserAreasTests
    {
        /// <summary>
        /// The owner gives a new user (Lese on Utstyrsregister) an equipment as its area in the
        /// user's window (the tab's Ny, the equipment chosen in Gyldige verdier (Anlegg) and OK, the
        /// privilege typed in its row, Lagre); the user logs on, finds that equipment under Anlegg
        /// and opens it.
        /// </summary>
        [Fact]
        public void AnAreaGivenInTheUsersWindowShowsItsEquipmentToTheUser()
        {
            string user = DatabaseStandIn.NewKey("A").ToUpper().Substring(0, 10), code = DatabaseStandIn.NewKey("K").Substring(0, 10), name = DatabaseStandIn.NewKey("Pumpe ");
            int objid = DatabaseStandIn.NewNumber();
            Root("insert into utstyr (objid, parent_objid, navn, kategori, nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, individoppf, timestamp) values (" + objid + ", 50, '" + name + "', 'U', 1, '" + code + "', '.', '.', '.', '.', '.', '.', '.', '.', '.', 'N', 1);");
            try
            {
                RoleGrantsTests.NewUser(user, (start, window) =>
                {
                    var grid = All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Parent.Parent is DevExpress.XtraTab.XtraTabPage && g.Parent.Parent.Text == "Rettigheter til områder");
                    start.Answering<SeldaNex.cLOV, object>(f => true, lov =>
                    {
                        var tree = All<SeldaNex.cLOVTree>(lov).First();
                        Assert.NotEqual(IntPtr.Zero, tree.Handle);
                        tree.Nodes[0].Expand();
                        tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Name == objid.ToString());
                        User.Press(Field<Control>(lov, "btnOK"));
                    }, () => { User.Tool(grid, "NewRel_UserAreas"); return null; });
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    TypeInRow(grid, view.RowCount - 1, "rettighet", "Les");
                    User.Tool(window, "Save");
                }, "utstyr", "Les");
                Assert.Equal("Les", Text("select rettighet from t122bruk_o where brukerid = '" + user + "' and kategori = 'U' and objid = " + objid));
                RoleGrantsTests.AsUser(user, (start, main) =>
                {
                    User.Module(main, "Anlegg");
                    User.Node(main, "50", objid.ToString());
                    User.Click(main, "Get");
                    var window = User.Window();
                    Assert.Contains(name.ToUpper(), All<Control>(window).Select(c => c.Text.ToUpper()));
                    window.Close();
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                });
            }
            finally
            {
                Root("delete from utstyr where objid = " + objid + "; delete from t122bruk_o where brukerid = '" + user + "'; delete from t11bruker where brukerid = '" + user + "'; drop user if exists '" + user + "'@'%'; drop role if exists '" + user + "';");
            }
        }
    }
}
