using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using SeldaNex;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// SeldaNex (the JT family's window layer): the user's logon settings panel cJTIniConfig
    /// (reads and writes the user's encrypted DravoRia ini file) and the code/description pairs of the drop-down lists.
    /// </summary>
    [CollectionDefinition("SeldaNex start data", DisableParallelization = true)]
    public class SeldaNexStartDataCollection { }

    // Saving re-reads the start data from the ini file (it sets the user), so these run alone.
    [Collection("SeldaNex start data")]
    public class SeldaNexTests : IDisposable
    {
        private readonly string dir;
        private readonly string olddatadir;
        private readonly string olduser = JTLib.cStartData.JTUser;

        public SeldaNexTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "s038-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            olddatadir = JTLib.cStartData.DataDirectory;
            // The ini folder is the folder of the data directory.
            JTLib.cStartData.DataDirectory = Path.Combine(dir, "data");
            if (Environment.GetEnvironmentVariable("TEMP") == null)
                Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
        }

        public void Dispose()
        {
            JTLib.cStartData.DataDirectory = olddatadir;
            JTLib.cStartData.JTUser = olduser;
            try { Directory.Delete(dir, true); } catch { }
        }

        // The file name as the panel builds it: <ini folder>\DravoRia<os user>.ini
        private static string UserIniFile()
        {
            string user = WindowsIdentity.GetCurrent().Name;
            if (user.IndexOf(@"\") > -1)
                user = user.Substring(user.IndexOf(@"\") + 1);
            return JTLib.cStartData.GetIniFilePath() + "\\DravoRia" + user + ".ini";
        }

        private static T Find<T>(Control c, string name) where T : Control
        {
            return (T)c.Controls.Find(name, true).Single();
        }

        [Fact]
        public void IniPanelShowsTheUsersSavedLogon()
        {
            File.WriteAllLines(UserIniFile(), new[] {
                JTLib.cStartData.Cryptate("Logon=No"),
                JTLib.cStartData.Cryptate("Username=scott"),
                JTLib.cStartData.Cryptate("DatabaseAlias=ISY"),
                JTLib.cStartData.Cryptate("JTTempPath=C:\\Temp") });

            using (var panel = new cJTIniConfig())
            {
                Assert.Equal("No", Find<DevExpress.XtraEditors.RadioGroup>(panel, "radio_logontype").EditValue);
                // the user name is always shown upper-cased
                Assert.Equal("SCOTT", Find<DevExpress.XtraEditors.TextEdit>(panel, "txb_username").EditValue);
                Assert.Equal("ISY", Find<DevExpress.XtraEditors.TextEdit>(panel, "txb_database").EditValue);
                Assert.Equal("C:\\Temp", Find<DevExpress.XtraEditors.TextEdit>(panel, "txb_temppath").EditValue);
                Assert.Null(Find<DevExpress.XtraEditors.TextEdit>(panel, "txb_password").EditValue);
            }
        }

        [Fact]
        public void SaveWritesOneEncryptedLinePerFilledFieldAndCloses()
        {
            using (var form = new Form())
            using (var panel = new cJTIniConfig())
            {
                form.Controls.Add(panel);
                form.Show();
                int closed = 0;
                panel.jtiniconfigclose += (s, e) => closed++;
                Find<DevExpress.XtraEditors.TextEdit>(panel, "txb_username").EditValue = "ola";
                Find<DevExpress.XtraEditors.TextEdit>(panel, "txb_database").EditValue = "";
                Find<DevExpress.XtraEditors.TextEdit>(panel, "txb_password").EditValue = null;
                Find<DevExpress.XtraEditors.TextEdit>(panel, "txb_temppath").EditValue = null;
                Find<DevExpress.XtraEditors.RadioGroup>(panel, "radio_logontype").EditValue = null;

                Find<Button>(panel, "btn_save").PerformClick();

                Assert.Equal(1, closed);
                string[] lines = File.ReadAllLines(UserIniFile());
                Assert.All(lines, l => Assert.StartsWith("{", l));
                // null fields are left out, an empty one is still written as "Key="
                Assert.Equal(new[] { "Username=ola", "DatabaseAlias=" },
                    lines.Select(JTLib.cStartData.DeCryptate).ToArray());
            }
        }

        [Fact]
        public void CancelClosesWithoutWriting()
        {
            using (var form = new Form())
            using (var panel = new cJTIniConfig())
            {
                form.Controls.Add(panel);
                form.Show();
                int closed = 0;
                panel.jtiniconfigclose += (s, e) => closed++;
                Find<DevExpress.XtraEditors.TextEdit>(panel, "txb_username").EditValue = "ola";

                Find<Button>(panel, "btn_cancel").PerformClick();

                Assert.Equal(1, closed);
                Assert.False(File.Exists(UserIniFile()));
            }
        }

        [Fact]
        public void ComboValueShowsCodeBeforeName()
        {
            var v = new cComboValues("Oslo", "OSL");
            Assert.Equal("OSL - Oslo", v.ToString());
        }
    }

    /// <summary>
    /// The menu that SeldaNex's cJTPopupMenu offers after a drag and drop, chosen by the dragged node
    /// and the node it is dropped on. Without a database the menu texts are empty.
    /// </summary>
    public class SeldaNexDragDropMenuTests
    {
        private static WELDEBEX.cNodeType Node(string category, string type)
        {
            return new WELDEBEX.cNodeType((JTDBConn.cDBConn)null) { ObjectCategory = category, NodeType = type };
        }

        [Fact]
        public void JobSpecificationDroppedOnEquipmentOffersANewWorkOrder()
        {
            using (var menu = new cJTPopupMenu(Node("U", "OBJEKTER"), Node("M_A", "JOBBSPES"), "DragDrop"))
            {
                // new work order, new and edit, a separator line, cancel
                Assert.Equal(new object[] { "DragDropNewJob", "DragDropNewJobEdit", null, null },
                    menu.Items.Cast<ToolStripItem>().Select(i => i.Tag).ToArray());
            }
        }

        [Fact]
        public void FromADocumentFolderOnlyMoveCanBeChosen()
        {
            using (var menu = new cJTPopupMenu(Node("U", "OBJEKTER"), Node("MD", "OBJFOLDERS"), "DragDrop"))
            {
                // copy, move, shortcut, separator, cancel
                Assert.Equal(5, menu.Items.Count);
                Assert.Equal(new[] { false, true, false },
                    menu.Items.Cast<ToolStripItem>().Take(3).Select(i => i.Enabled).ToArray());
            }
        }

        [Fact]
        public void AnyOtherDropOffersCopyMoveAndShortcut()
        {
            // A job specification dropped on something other than equipment, and equipment
            // dropped on equipment.
            foreach (var drop in new[] { new[] { Node("R", "OBJEKTER"), Node("M_A", "JOBBSPES") },
                                         new[] { Node("U", "OBJEKTER"), Node("U", "OBJEKTER") } })
            {
                using (var menu = new cJTPopupMenu(drop[0], drop[1], "DragDrop"))
                {
                    Assert.Equal(5, menu.Items.Count);
                    Assert.True(menu.Items.Cast<ToolStripItem>().Take(3).All(i => i.Enabled));
                    Assert.IsType<ToolStripSeparator>(menu.Items[3]);
                }
            }
        }
    }

    /// <summary>SeldaNex's wait screen for long jobs (saving documents, a search in the background).</summary>
    public class SeldaNexWaitScreenTests
    {
        [Fact]
        public void CancelButtonAppearsOnRequestAndAsksTheJobToStop()
        {
            using (var wait = new cJTWaitScreen("Søker..."))
            {
                var cancel = wait.Controls.Find("btn_cancel", true).OfType<DevExpress.XtraEditors.SimpleButton>().Single();
                Assert.False(cancel.Visible);
                int asked = 0;
                wait.jtcancel += (s, e) => asked++;

                wait.Show();
                wait.ShowCancelButton("Avbryt");
                wait.RefreshText("Lagrer dokumenter");
                Assert.True(cancel.Visible);
                Assert.Equal("Avbryt", cancel.Text);
                Assert.Equal("Lagrer dokumenter", wait.Controls.Find("lbl_text", true).Single().Text);

                cancel.PerformClick();
                Assert.Equal(1, asked);
            }
        }
    }
}
