using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;
using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// A user made in Administrasjon → Brukere logs on with its password and works by
    /// the privilege on Utstyrsregister that the user's window gave it.
    /// </summary>
    public class UserLogonTests
    {
        /// <summary>
        /// Logged on as <paramref name="user"/> with its password: Anlegg, the equipment's node,
        /// Egenskaper, a new name typed and Lagre; gives the messages the user got.
        /// </summary>
        static string RenameEquipment(string user, int objid, string name)
        {
            string prompts = null;
            RoleGrantsTests.AsUser(user, (start, main) =>
            {
                User.Module(main, "Anlegg");
                User.Node(main, "50", objid.ToString());
                User.Click(main, "Get");
                var window = User.Window();
                User.Type(window, "navn", name);
                User.Type(window, "uts_kode", "K" + objid);
                User.Click(window, "Save");
                window.Close();
                prompts = string.Join(" | ", start.Prompts);
            });
            return prompts;
        }

        // An equipment of one's own under the register's root, of no area code yet (k1 empty), which
        // a user of no areas sees; the window's save asks for its code.
        static int NewEquipment(string name)
        {
            int objid = DatabaseStandIn.NewNumber();
            Root("insert into utstyr (objid, parent_objid, navn, kategori, nivaa, k2, k3, k4, k5, k6, k7, k8, k9, k10, individoppf, timestamp) values (" + objid + ", 50, '" + name + "', 'U', 1, '.', '.', '.', '.', '.', '.', '.', '.', '.', 'N', 1);");
            return objid;
        }

        static void Remove(string user, int objid)
        {
            Root("delete from utstyr where objid = " + objid + "; delete from t11bruker where brukerid = '" + user + "'; drop user if exists '" + user + "'@'%'; drop role if exists '" + user + "';");
        }

        /// <summary>
        /// A user made with Utstyrsregister "Lese" logs on and reads the equipment in its window,
        /// but its save there is refused with the program's message: the name stays.
        /// </summary>
        [Fact]
        public void AReadingUserLogsOnAndIsRefusedASaveInUtstyr()
        {
            string user = DatabaseStandIn.NewKey("L").ToUpper().Substring(0, 10), name = DatabaseStandIn.NewKey("Pumpe ");
            int objid = NewEquipment(name);
            try
            {
                RoleGrantsTests.NewUser(user, null, "utstyr", "Les");
                string prompts = RenameEquipment(user, objid, name + " ny");
                Assert.Equal(name, Text("select navn from utstyr where objid = " + objid));
                Assert.True(prompts.Contains(": " + JTLib.cJTApplicationText.GetUserMessage("NOTPRIV")), prompts);
            }
            finally
            {
                Remove(user, objid);
            }
        }

        /// <summary>
        /// A user made with Utstyrsregister "Skrive" logs on and saves a new name of the equipment
        /// in its window.
        /// </summary>
        [Fact]
        public void AWritingUserLogsOnAndSavesInUtstyr()
        {
            string user = DatabaseStandIn.NewKey("S").ToUpper().Substring(0, 10), name = DatabaseStandIn.NewKey("Pumpe ");
            int objid = NewEquipment(name);
            try
            {
                RoleGrantsTests.NewUser(user, null, "utstyr", "Skriv");
                string prompts = RenameEquipment(user, objid, name + " ny");
                Assert.True(prompts == "", prompts);
                Assert.Equal((name + " ny").ToUpper(), Text("select navn from utstyr where objid = " + objid));
            }
            finally
            {
                Remove(user, objid);
            }
        }
    }
}
