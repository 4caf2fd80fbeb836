using System.Linq;
using System.Data;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// 017's database scripts as the install and update jobs (041's cJTDBUpdate) read them
    /// through FDVDBScripts.GetTextFile.
    /// </summary>
    public class FDVSQLScriptsTests
    {
        [Fact]
        public void DatabaseScriptsAreFoundByName()
        {
            var scripts = new FDVDBScripts.FDVDBScripts();
            Assert.Equal("", scripts.GetTextFile("jt_ddl_drop"));
            Assert.Equal("", scripts.GetTextFile("PelraNo"));
            var setup = new DataSet();
            setup.ReadXml(new System.IO.StringReader(scripts.GetTextFile("isydravoriasetup")));
            Assert.Contains(setup.Tables.Cast<DataTable>(), t => t.TableName == "jtparameters");
            Assert.Null(scripts.GetTextFile("no_such_script"));
        }
    }
}
