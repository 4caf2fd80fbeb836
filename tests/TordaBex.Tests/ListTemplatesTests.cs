using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibraries.DatabaseManager;
using QuadaNix.PeriodicTask.Database;
using QuadaNix.PeriodicTask.Model.Areas;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// Values filled into the SQL of the list editors, and the area lookup's search, behind the
    /// licence check.
    /// </summary>
    public class ListTemplatesTests : IClassFixture<AdminMainWindow>
    {
        public ListTemplatesTests(AdminMainWindow window)
        {
        }

        /// <summary>
        /// A value with an apostrophe (O'Brien) in the list SQL of both versions' MRU editors and
        /// in the detail grid's combo SQL stays one text: the list shows it as it is.
        /// </summary>
        [Fact]
        public void AValueWithAnApostropheFillsTheListSql()
        {
            var selda = new SeldaNex.cJTMRUEdit(JTDBConn.cActiveConn.ActiveConn, "select '{code}' from dual", true);
            selda.UpdateData("O'Brien", "select '{code}' from dual");
            Assert.Equal("O'Brien", selda.Properties.Items[0]);
            var quada = new QuadaNix.cJTMRUEdit(ActiveDatabase.DatabaseHandler, "select '{code}' from dual", true);
            quada.UpdateData("O'Brien", "select '{code}' from dual");
            Assert.Equal("O'Brien", quada.Properties.Items[0]);

            var ds = new DataSet();
            ds.Tables.Add("tabeller").Columns.Add("navn");
            ds.Tables[0].Rows.Add("O'Brien");
            var parent = new DevExpress.XtraEditors.XtraUserControl();
            var grid = new QuadaNix.cJTDetailGridControl(ref ds, "TABELLER", ref parent, null, false, true);
            string sql = grid.ParseSQLForComboBox(ds.Tables[0].Rows[0], "select 'p_navn_p' from dual");
            Assert.Equal("O'Brien", FDVLib.HelpClasses.GetDataTable(sql).Rows[0][0]);
        }

        /// <summary>
        /// The area lookup with search text keeps to the user's access: a user with access to
        /// one property finds that property, not the other one with the same name.
        /// </summary>
        [Fact]
        public void TheAreaSearchKeepsToTheUsersAccess()
        {
            string user = DatabaseStandIn.NewKey("A").ToUpper().Substring(0, 10), group = DatabaseStandIn.NewKey("G").Substring(0, 10);
            int objid = DatabaseStandIn.NewNumber();
            Root("insert into utstyr (objid, parent_objid, navn, kategori, nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, individoppf, timestamp) values (" + objid + ", 50, 'Hus', 'U', 2, '" + group + "', 'P1', '.', '.', '.', '.', '.', '.', '.', '.', 'N', 1);" +
                 "insert into t122bruk_o (brukerid, kategori, nivaa, objid, rettighet) values ('" + user + "', 'U', 2, " + objid + ", 'Les');");
            try
            {
                PropertyObjectDatabaseHandler.AllPropertyObjects = new List<RentalObject>
                {
                    new RentalObject { ObjectType = "PRO", ProGroupCode = group, ProCode = "P1", Name = "Hus 1" },
                    new RentalObject { ObjectType = "PRO", ProGroupCode = group, ProCode = "P2", Name = "Hus 2" },
                };
                var found = PropertyObjectDatabaseHandler.GetAreas(user, "Hus", true, false, false, false, false);
                Assert.Equal("Hus 1", string.Join(", ", found.Select(o => o.Name)));
            }
            finally
            {
                // (null: the next use loads the objects again.)
                PropertyObjectDatabaseHandler.AllPropertyObjects = null;
                Root("delete from utstyr where objid = " + objid + "; delete from t122bruk_o where brukerid = '" + user + "';");
            }
        }
    }
}
