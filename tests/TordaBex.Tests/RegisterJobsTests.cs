using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>The main window, opened once behind the licence check for the register jobs.</summary>
    public sealed class RegisterMainWindow : IDisposable
    {
        internal readonly BehindLicence Start;

        public RegisterMainWindow()
        {
            Start = BehindLicence.Open("FENRIVIO");
        }

        public void Dispose()
        {
            Start.Dispose();
        }
    }

    /// <summary>
    /// The main window's jobs of the property and equipment registers, search and saved queries,
    /// store and purchasing and map links, from the main window behind the licence
    /// check: a node selected in the explorer opens its form, and the events the explorer hands on
    /// (SeldaNex.cJTEvent) run on rows that each test makes.
    /// </summary>
    public class RegisterJobsTests : IClassFixture<RegisterMainWindow>
    {
        readonly BehindLicence start;
        readonly DatabaseHandler db;
        readonly JTDBConn.cDBConn conn;

        public RegisterJobsTests(RegisterMainWindow window)
        {
            start = window.Start;
            db = ActiveDatabase.DatabaseHandler;
            conn = JTDBConn.cActiveConn.ActiveConn;
            start.Prompts.Clear();
        }

        QuadaNix.cJTExplorerTL Explorer
        {
            get { return Field<QuadaNix.cJTExplorerTL>(start.Form, "jtexplorer"); }
        }

        // A row through a parameterised insert: column, type, value.
        void Insert(string table, params object[] values)
        {
            DatabaseStandIn.Insert(conn, table, values);
        }

        void Sql(string sql)
        {
            int rows = 0;
            conn.NewUpdateCommand(sql);
            Assert.Equal("OK", conn.ExecuteUpdateSQL(ref rows));
        }

        string Text(string sql)
        {
            var dt = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref dt, sql));
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0].ToString();
        }

        decimal? Number(string sql)
        {
            var dt = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref dt, sql));
            return dt.Rows.Count == 0 || dt.Rows[0][0] is DBNull ? (decimal?)null : Convert.ToDecimal(dt.Rows[0][0]);
        }

        // The node of a tree row, as the navigator's tree gives it in a module whose tree shows
        // the details of the selected node (no list: the tree and its detail form).
        static FDVSQL.cNodeType Node(string category, string code)
        {
            return new FDVSQL.cNodeType(ActiveDatabase.DatabaseHandler) { ObjectCategory = category, NodeCode = code, NodeName = code, ShowList = false };
        }

        // The same node as SeldaNex's events take it.
        WELDEBEX.cNodeType OldNode(string category, string code)
        {
            return new WELDEBEX.cNodeType(conn) { ObjectCategory = category, NodeCode = code, NodeName = code, NodeType = category == "U" || category == "R" ? "UTSTYR" : "" };
        }

        // The tree's selection, handed to the explorer as the tree does.
        T Select<T>(FDVSQL.cNodeType node) where T : Control
        {
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("TreeNodeSelectedFromTree", node));
            T form = All<T>(Explorer).FirstOrDefault(f => !f.IsDisposed);
            Assert.True(form != null, typeof(T).Name + " not opened for " + node.ObjectCategory + " (view " + Field<string>(Explorer, "s_currentview") + ", form " + Field<object>(Explorer, "ctl_detform") + "); prompts: " + string.Join(" | ", start.Prompts));
            return form;
        }

        // The explorer's path for a selected node: a cJTEvent on the main window's connection.
        string Event(string name, WELDEBEX.cNodeType node)
        {
            var ev = new SeldaNex.cJTEvent(ActiveDatabase.DatabaseHandler);
            return ev.PerformEvent(name, new ArrayList { node });
        }

        /// <summary>
        /// Runs <paramref name="run"/>; each message box it opens is answered with the button
        /// whose text is <paramref name="button"/> ("Yes") and named in the start's Prompts
        /// ("Answered Yes: " and its text when it has no such button, a message).
        /// </summary>
        T Answer<T>(string button, Func<T> run)
        {
            return Answer<Form, T>(f => f.GetType().Name == "MessageBoxForm" || f is FDVUserMessage.cJTWarning, dialog =>
            {
                Button yes = All<Button>(dialog).FirstOrDefault(b => b.Text.Replace("&", "") == button || (dialog is FDVUserMessage.cJTWarning && b.DialogResult == DialogResult.OK));
                FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                start.Prompts.Add((yes != null ? "Answered " + button + ": " : "Message: ") + (text != null ? text.GetValue(dialog) : string.Join(" ", All<Control>(dialog).Select(c => c.Text))));
                if (yes != null) yes.PerformClick(); else dialog.Close();
            }, run);
        }

        /// <summary>
        /// Runs <paramref name="run"/>; each modal window of type TForm that <paramref name="which"/>
        /// picks gets <paramref name="answer"/>; any other dialog is closed unanswered and named
        /// in the start's Prompts.
        /// </summary>
        TResult Answer<TForm, TResult>(Func<TForm, bool> which, Action<TForm> answer, Func<TResult> run) where TForm : Form
        {
            return start.Answering(which, answer, run);
        }

        void NoPrompts()
        {
            Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
        }

        static T Field<T>(object owner, string name)
        {
            for (Type t = owner as Type ?? owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(owner is Type ? null : owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        // An equipment row (utstyr) under the test's own key: its code at its level (k1..k10,
        // from which the program reads an equipment's level; at most 10 characters, as the
        // program's equipment codes are) and the timestamp that the program's updates compare
        // (where objid = ? and timestamp = ?).
        int NewEquipment(string name, string category = "U", int level = 5)
        {
            int objid = DatabaseStandIn.NewNumber();
            string code = DatabaseStandIn.NewKey("E").Substring(0, 10);
            Insert("utstyr", "objid", "int", objid, "nivaa", "int", level, "kategori", "varchar2", category,
                "utstyr_k", "varchar2", code, "k" + level, "varchar2", code, "navn", "varchar2", name, "timestamp", "int", 1);
            return objid;
        }

        // ---- Property register ----

        /// <summary>
        /// A property node (in a module whose root row gives its nodes the detail view,
        /// jtrotnoder.show_detail_form = 'J') shows the property card, EiendomUI, in the
        /// explorer's detail view.
        /// </summary>
        [Fact]
        public void PropertyNodeShowsThePropertyCard()
        {
            string pro = DatabaseStandIn.NewKey("P");
            Insert("pro", "pro_code", "varchar2", pro, "name", "varchar2", "Eiendom " + pro, "objid", "int", DatabaseStandIn.NewNumber());
            Insert("probld", "probld_code", "varchar2", DatabaseStandIn.NewKey("B"), "pro_code", "varchar2", pro, "name", "varchar2", "Bygg 1", "objid", "int", DatabaseStandIn.NewNumber());
            var node = Node("PRO", pro);
            node.ShowDetailForm = true;
            Select<QuadaNix.EiendomUI>(node);
            NoPrompts();
        }

        /// <summary>
        /// A room node (its node code is building->room, as the tree gives it) opens RomUI on the
        /// room's row.
        /// </summary>
        [Fact]
        public void RoomNodeOpensRomUI()
        {
            string bld = DatabaseStandIn.NewKey("B");
            string room = DatabaseStandIn.NewKey("R");
            Insert("probldrom", "probld_code", "varchar2", bld, "probldrom_code", "varchar2", room, "description", "varchar2", "Rom 101", "objid", "int", DatabaseStandIn.NewNumber());
            var rom = Select<QuadaNix.Egenskapsbilder.RomUI>(Node("PROBLDROM", bld + "->" + room));
            Assert.Equal("Rom 101", rom.FormDataSet.Tables["probldrom"].Rows[0]["description"]);
            NoPrompts();
        }

        /// <summary>
        /// The room's description changed on its card and saved with the ribbon's Save is read
        /// back (the card's text field checks its value through either version's cControl).
        /// </summary>
        [Fact]
        public void RoomChangeIsSaved()
        {
            string bld = DatabaseStandIn.NewKey("B");
            string room = DatabaseStandIn.NewKey("R");
            Insert("probldrom", "probld_code", "varchar2", bld, "probldrom_code", "varchar2", room, "description", "varchar2", "Rom 101", "objid", "int", DatabaseStandIn.NewNumber());
            var rom = Select<QuadaNix.Egenskapsbilder.RomUI>(Node("PROBLDROM", bld + "->" + room));
            // (The window is never shown here, so its fields' bindings are not live: the change
            // goes into the form's data, as the equipment test's does.)
            rom.FormDataSet.Tables["probldrom"].Rows[0]["description"] = "Rom 102";
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("Save"));
            Assert.Equal("Rom 102", Text("select description from probldrom where probldrom_code = '" + room + "'"));
            NoPrompts();
        }

        /// <summary>
        /// The property's flat, ground property, transaction and rights nodes open LeilighetUI,
        /// GrunnEiendomUI, ProTransForm and ProRettighetForm.
        /// </summary>
        [Fact]
        public void PropertyPartNodesOpenTheirForms()
        {
            string bld = DatabaseStandIn.NewKey("B");
            string flat = DatabaseStandIn.NewKey("L");
            string ground = DatabaseStandIn.NewKey("G");
            int trans = DatabaseStandIn.NewNumber();
            int right = DatabaseStandIn.NewNumber();
            Insert("probld", "probld_code", "varchar2", bld, "name", "varchar2", "Bygg " + bld, "objid", "int", DatabaseStandIn.NewNumber());
            Insert("probldflat", "probld_code", "varchar2", bld, "probldflat_code", "varchar2", flat, "name", "varchar2", "Leilighet " + flat, "objid", "int", DatabaseStandIn.NewNumber());
            Insert("proground", "proground_code", "varchar2", ground, "name", "varchar2", "Grunn " + ground, "objid", "int", DatabaseStandIn.NewNumber());
            Insert("protrans", "protrans_id", "int", trans, "kjop_salg", "varchar2", "K", "dato_salg", "date", DateTime.Today);
            Insert("prorettighet", "prorettighet_id", "int", right, "name", "varchar2", "Veirett");
            Select<QuadaNix.Egenskapsbilder.LeilighetUI>(Node("PROBLDFLAT", bld + "->" + flat));
            Select<QuadaNix.GrunnEiendomUI>(Node("PROGROUND", ground));
            Select<QuadaNix.Egenskapsbilder.ProTransForm>(Node("PROTRANS", trans.ToString()));
            Select<QuadaNix.Egenskapsbilder.ProRettighetForm>(Node("PRORETTIGHET", right.ToString()));
            NoPrompts();
        }

        /// <summary>The building and floor nodes open BygningUI and FloorUI.</summary>
        [Fact]
        public void BuildingAndFloorNodesOpenTheirForms()
        {
            string bld = DatabaseStandIn.NewKey("B");
            string floor = DatabaseStandIn.NewKey("F");
            Insert("probld", "probld_code", "varchar2", bld, "name", "varchar2", "Bygg " + bld, "objid", "int", DatabaseStandIn.NewNumber());
            Insert("probldfloor", "probld_code", "varchar2", bld, "probldfloor_code", "varchar2", floor, "description", "varchar2", "Etasje 1", "objid", "int", DatabaseStandIn.NewNumber());
            Select<QuadaNix.Egenskapsbilder.BygningUI>(Node("PROBLD", bld));
            Select<QuadaNix.Egenskapsbilder.FloorUI>(Node("PROBLDFLOOR", bld + "->" + floor));
            NoPrompts();
        }

        // A detail grid's toolbar button of the tag, clicked as the user does.
        static void Tool(QuadaNix.cJTDetailGridControl grid, string tag)
        {
            var bar = Field<DevExpress.XtraBars.BarManager>(Field<QuadaNix.cJTDevExToolStrip>(grid, "det_toolstrip"), "barMan");
            bar.Items.Cast<DevExpress.XtraBars.BarItem>().Last(i => (string)i.Tag == tag).PerformClick();
        }

        // The link input box (cJTSaveDocObject.FetchDocumentLink) answered with the link and,
        // shown again, with its name.
        internal static void GiveLink(SeldaNex.cJTInputBox box, string link, string title)
        {
            box.VisibleChanged += (s, e) =>
            {
                if (box.Visible)
                    box.BeginInvoke((Action)(() => { box.InputValue = title; Field<Button>(box, "btn_ok").PerformClick(); }));
            };
            box.InputValue = link;
            Field<Button>(box, "btn_ok").PerformClick();
        }

        // The rows of the explorer's lists (each cell as text).
        List<string[]> ListRows()
        {
            var rows = new List<string[]>();
            foreach (QuadaNix.cJTListGrid grid in All<QuadaNix.cJTListGrid>(Explorer))
            {
                if (grid.DataSource is DataTable)
                    rows.AddRange(((DataTable)grid.DataSource).Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(c => c.ToString()).ToArray()));
                else if (grid.DataSource is IEnumerable)
                    rows.AddRange(((IEnumerable)grid.DataSource).Cast<object>().Select(o => new[] { o.ToString(), o is FDVSQL.cNodeType ? ((FDVSQL.cNodeType)o).NodeCode : "" }));
            }
            return rows;
        }

        // ---- Equipment and individuals ----

        /// <summary>
        /// An equipment node opens cEquipForm in the explorer's detail panel; a name changed there
        /// and saved with the ribbon's Save is read back.
        /// </summary>
        [Fact]
        public void EquipmentNodeOpensEquipFormAndItsChangeIsSaved()
        {
            int equipment = NewEquipment("Vifte 1");
            var form = Select<SeldaNex.cEquipForm>(Node("U", equipment.ToString()));
            string name = DatabaseStandIn.NewKey("Vifte ");
            form.FormDataSet.Tables["utstyr"].Rows[0]["navn"] = name;
            Answer("Yes", () => { Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("Save")); return ""; });
            Assert.Equal(name, Text("select navn from utstyr where objid = " + equipment));
            NoPrompts();
        }

        /// <summary>
        /// NewFolder_Masterbygg numbers the new master building after the highest MB number: with
        /// MB9 and MB10 there (MB10 sorts before MB9 as text) no second MB10 is made.
        /// </summary>
        [Fact]
        public void NewMasterBuildingFollowsTheHighestNumber()
        {
            foreach (string k1 in new[] { "MB9", "MB10" })
                if (Text("select k1 from utstyr where parent_objid = 57 and kategori = 'MASTERB' and k1 = '" + k1 + "'") == null)
                    Insert("utstyr", "objid", "int", DatabaseStandIn.NewNumber(), "parent_objid", "int", 57, "nivaa", "int", 1,
                        "kategori", "varchar2", "MASTERB", "k1", "varchar2", k1, "navn", "varchar2", k1);
            string twice = "select count(*) - count(distinct k1) from utstyr where parent_objid = 57 and kategori = 'MASTERB'";
            string before = Text(twice);
            Assert.Equal("RefreshTree", Event("NewFolder_Masterbygg", OldNode("MASTERB", "57")));
            Assert.Equal(before, Text(twice));
            NoPrompts();
        }

        /// <summary>
        /// NewFolder_Warrant on a rights folder (category R, level 1) makes a folder under it at
        /// level 2, with its own serial number as its code there (cEquipment.InsertNewEquip), and
        /// gives the tree its new node.
        /// </summary>
        [Fact]
        public void RightsFolderGetsANewFolder()
        {
            int rights = NewEquipment("Rettigheter A", "R", 1);
            string result = Event("NewFolder_Warrant", OldNode("R", rights.ToString()));
            Assert.True(result.StartsWith("AddNewTreeNode_"), result + "; prompts: " + string.Join(" | ", start.Prompts));
            string folder = result.Substring("AddNewTreeNode_".Length);
            Assert.Equal("R|2|" + rights + "|" + folder, Text("select kategori || '|' || nivaa || '|' || parent_objid || '|' || k2 from utstyr where objid = " + folder));
            NoPrompts();
        }

        /// <summary>
        /// Copy and Paste of a right (equipment of category R, level 2) onto another rights folder
        /// (level 1; cJTEvent through cClipBoard) makes a copy under it with the folder's code at
        /// level 1; Cut and Paste moves the right to a third folder; Delete (answered yes) removes
        /// it. (Under the plain code plan rights and contracts are what the clipboard moves:
        /// cClipBoard.PasteAllowed takes R/K folders as targets, and the copy's codes must find a
        /// parent of its own category, cEquipment.CheckCodeForLevel.)
        /// </summary>
        [Fact]
        public void RightIsCopiedMovedAndDeletedThroughTheEvents()
        {
            int folder = NewEquipment("Rettigheter A", "R", 1);
            int target = NewEquipment("Rettigheter B", "R", 1);
            int other = NewEquipment("Rettigheter C", "R", 1);
            string name = DatabaseStandIn.NewKey("Veirett ");
            int right = NewEquipment(name, "R", 2);
            Sql("update utstyr set parent_objid = " + folder + ", k1 = (select k1 from utstyr where objid = " + folder + ") where objid = " + right);
            Func<string, int, int, WELDEBEX.cNodeType> node = (cat, objid, level) => { var n = OldNode(cat, objid.ToString()); n.NodeLevel = level; return n; };

            Event("Copy", node("R", right, 2));
            Answer("Yes", () => Event("Paste", node("R", target, 1)));
            Assert.True(Text("select k1 from utstyr where objid = " + target) + "|2" == Text("select k1 || '|' || nivaa from utstyr where parent_objid = " + target + " and navn = '" + name + "'"), string.Join(" | ", start.Prompts));

            Event("Cut", node("R", right, 2));
            Answer("Yes", () => Event("Paste", node("R", other, 1)));
            Assert.Equal(other.ToString(), Text("select parent_objid from utstyr where objid = " + right));

            Assert.Equal("NodeDeleted", Answer("Yes", () => Event("Delete", node("R", right, 2))));
            Assert.Null(Text("select objid from utstyr where objid = " + right));
        }

        /// <summary>
        /// Under the plain code plan equipment is not pasted onto other equipment
        /// (cClipBoard.PasteAllowed: PASTENOTALLOWED): nothing is copied and the user is told.
        /// </summary>
        [Fact]
        public void EquipmentIsNotPastedOntoEquipment()
        {
            int target = NewEquipment("Pumpe 1");
            string name = DatabaseStandIn.NewKey("Motor ");
            int equipment = NewEquipment(name);
            Event("Copy", OldNode("U", equipment.ToString()));
            Answer("Yes", () => Event("Paste", OldNode("U", target.ToString())));
            Assert.Equal("0", Text("select count(*) from utstyr where parent_objid = " + target));
            Assert.Single(start.Prompts);
        }

        /// <summary>
        /// The database owner's delete of equipment that holds other equipment (answered yes)
        /// takes the child equipment with it (cEquipment.DeleteData: the owner's RoleRoutines is
        /// "J"; for other users without rol_sup the code refuses with DELETENOTVALID).
        /// </summary>
        [Fact]
        public void EquipmentWithChildrenIsDeletedWithThemByTheOwner()
        {
            int parent = NewEquipment("Tavle 1");
            int child = NewEquipment("Kurs 1");
            int rows = 0;
            conn.NewUpdateCommand("update utstyr set parent_objid = " + parent + " where objid = " + child);
            Assert.Equal("OK", conn.ExecuteUpdateSQL(ref rows));
            Assert.Equal("NodeDeleted", Answer("Yes", () => Event("Delete", OldNode("U", parent.ToString()))));
            Assert.Null(Text("select objid from utstyr where objid = " + parent));
            Assert.Null(Text("select objid from utstyr where objid = " + child));
        }

        /// <summary>
        /// The ribbon's MoveIndivid_MoveToDump on an individual that sits on an equipment function
        /// (answered yes, the date dialog confirmed) discards it: it leaves its function, gets the
        /// discarded status K and a history row of the move (cEquipForm.MoveIndivid, cIndividual.Move).
        /// </summary>
        [Fact]
        public void IndividualIsDiscarded()
        {
            int function = NewEquipment("Pumpefunksjon 1");
            int individual = DatabaseStandIn.NewNumber();
            Insert("t243individ", "objectid", "int", individual, "funksjon_objectid", "int", function, "navn", "varchar2", "Pumpe SN1", "status_k", "varchar2", "A", "timestamp", "int", 1);
            string result = Answer("Yes", () => Answer<QuadaNix.cJTChooseDate, string>(d => true, d => d.DialogResult = DialogResult.OK,
                () => Event("MoveIndivid_MoveToDump", OldNode("C", individual.ToString()))));
            Assert.True("MoveIndivid_MoveToDump" == result, result + "; prompts: " + string.Join(" | ", start.Prompts));
            Assert.Equal("K|0", Text("select status_k || '|' || funksjon_objectid from t243individ where objectid = " + individual));
            Assert.Equal(function.ToString() + "|-1", Text("select fra_funksjon_objectid || '|' || til_reslager_k from t244individ_historikk where objectid = " + individual));
        }

        /// <summary>
        /// MoveIndivid_MoveToPlant on an individual that lies in a store (answered yes, the
        /// function picked in the list, the date dialog confirmed) puts it on that function, in
        /// use (A), with a history row of the move (cIndividual.Move).
        /// </summary>
        [Fact]
        public void IndividualIsMovedFromAStoreToAFunction()
        {
            string store = DatabaseStandIn.NewKey("L").Substring(0, 10);
            Insert("t90lager", "reslager_k", "varchar2", store, "navn", "varchar2", "Lager " + store);
            int function = NewEquipment("Pumpefunksjon 4");
            int individual = DatabaseStandIn.NewNumber();
            Insert("t243individ", "objectid", "int", individual, "funksjon_objectid", "int", 0, "reslager_k", "varchar2", store, "navn", "varchar2", "Pumpe SN" + individual, "status_k", "varchar2", "L", "timestamp", "int", 1);
            string result = Answer("Yes", () => Answer<SeldaNex.cLOV, string>(l => true, l =>
            {
                typeof(SeldaNex.cLOV).GetField("chosennodes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(l, new ArrayList { OldNode("U", function.ToString()) });
                l.DialogResult = DialogResult.OK;
            }, () => Answer<QuadaNix.cJTChooseDate, string>(d => true, d => d.DialogResult = DialogResult.OK,
                () => Event("MoveIndivid_MoveToPlant", OldNode("C", individual.ToString())))));
            Assert.True("MoveIndivid_MoveToPlant" == result, result + "; prompts: " + string.Join(" | ", start.Prompts));
            Assert.Equal(function + "|A", Text("select funksjon_objectid || '|' || status_k from t243individ where objectid = " + individual));
            Assert.Equal("0|" + function, Text("select fra_funksjon_objectid || '|' || til_funksjon_objectid from t244individ_historikk where objectid = " + individual));
        }

        /// <summary>
        /// MoveIndivid_MoveToPlant on an individual that sits on a function puts it on the function
        /// picked, and its history row names the function it left (cIndividual.Move).
        /// </summary>
        [Fact]
        public void IndividualIsMovedFromAFunctionToAnother()
        {
            int from = NewEquipment("Pumpefunksjon 6");
            int function = NewEquipment("Pumpefunksjon 7");
            int individual = DatabaseStandIn.NewNumber();
            Insert("t243individ", "objectid", "int", individual, "funksjon_objectid", "int", from, "navn", "varchar2", "Pumpe SN" + individual, "status_k", "varchar2", "A", "timestamp", "int", 1);
            string result = Answer("Yes", () => Answer<SeldaNex.cLOV, string>(l => true, l =>
            {
                typeof(SeldaNex.cLOV).GetField("chosennodes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(l, new ArrayList { OldNode("U", function.ToString()) });
                l.DialogResult = DialogResult.OK;
            }, () => Answer<QuadaNix.cJTChooseDate, string>(d => true, d => d.DialogResult = DialogResult.OK,
                () => Event("MoveIndivid_MoveToPlant", OldNode("C", individual.ToString())))));
            Assert.True("MoveIndivid_MoveToPlant" == result, result + "; prompts: " + string.Join(" | ", start.Prompts));
            Assert.Equal(from + "|" + function, Text("select fra_funksjon_objectid || '|' || til_funksjon_objectid from t244individ_historikk where objectid = " + individual));
        }

        /// <summary>
        /// New_Individ on an equipment function opens a new individual on it in the object window
        /// (cObjectWindow with cEquipForm, category C); its name filled in and saved, it is read
        /// back on the function.
        /// </summary>
        [Fact]
        public void NewIndividualIsMadeOnAFunctionAndSaved()
        {
            int function = NewEquipment("Pumpefunksjon 5");
            Assert.Equal("CallForm_New_Individ", Event("New_Individ", OldNode("U", function.ToString())));
            var window = Application.OpenForms.OfType<SeldaNex.cObjectWindow>().LastOrDefault(w => !w.IsDisposed);
            Assert.True(window != null, string.Join(" | ", start.Prompts));
            string name = DatabaseStandIn.NewKey("Pumpe ");
            using (window)
            {
                var form = Assert.IsType<SeldaNex.cEquipForm>(window.ObjectForm);
                form.FormDataSet.Tables["t243individ"].Rows[0]["navn"] = name;
                Assert.True(Answer("Yes", () => form.Save()), string.Join(" | ", start.Prompts));
            }
            Assert.Equal(function.ToString(), Text("select funksjon_objectid from t243individ where navn = '" + name + "'"));
        }

        /// <summary>
        /// MoveIndivid_AddIndivid on an equipment function that has no individual (answered yes)
        /// makes one on it (cIndividual.NewObject).
        /// </summary>
        [Fact]
        public void IndividualIsMadeOnAFunction()
        {
            int function = NewEquipment("Pumpefunksjon 3");
            string result = Answer("Yes", () => Event("MoveIndivid_AddIndivid", OldNode("U", function.ToString())));
            Assert.True("MoveIndivid_AddIndivid" == result, result + "; prompts: " + string.Join(" | ", start.Prompts));
            Assert.Equal(1m, Number("select count(*) from t243individ where funksjon_objectid = " + function));
        }

        // ---- Search and saved queries ----

        /// <summary>A saved query (brukersporringer) selected in the tree runs and lists its rows.</summary>
        [Fact]
        public void SavedQueryRunsAndListsItsRows()
        {
            string name = DatabaseStandIn.NewKey("Sporring ");
            int equipment = NewEquipment(name);
            int index = 1000000000 + DatabaseStandIn.NewNumber() % 100000000;
            Insert("brukersporringer", "indeks", "int", index, "brukerid", "varchar2", FDVLib.cStartData.JTUser.ToUpper(), "kategori", "varchar2", "U",
                "objtabell", "varchar2", "utstyr", "navn", "varchar2", name, "navn_no", "varchar2", name, "sql_tekst", "varchar2", "select * from utstyr where navn = '" + name + "'");
            // The node as the navigator's saved-query link makes it (cJTNavBarControl.ShowUserQuery).
            var saved = new DataSet();
            Assert.Equal("OK", db.GetDataSet(saved, "brukersporringer", "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant, sql_tekst, objtabell from brukersporringer where indeks = " + index));
            var node = new FDVSQL.cNodeType(db, saved.Tables[0].Rows[0], "brukersporringer");
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("TreeNodeSelectedFromTree", node));
            Assert.True(ListRows().Any(r => r.Contains(name) || r.Contains(equipment.ToString())), "rows: " + string.Join(" / ", ListRows().Select(r => string.Join(",", r))) + "; prompts: " + string.Join(" | ", start.Prompts));
        }

        // ---- Store and purchasing ----

        /// <summary>
        /// LagerMottak receives an article into a store (LagerTransaksjon → cOrder: a received
        /// order line); LagerUttak takes it out again (a resource row of the article).
        /// </summary>
        [Fact]
        public void StoreReceiptAndWithdrawalAreRegistered()
        {
            // (A store code has at most 10 characters: the program's commands send it so.)
            string store = DatabaseStandIn.NewKey("L").Substring(0, 10);
            string article = DatabaseStandIn.NewKey("A");
            Insert("t90lager", "reslager_k", "varchar2", store, "navn", "varchar2", "Lager " + store);
            Insert("t45reserve_del", "resdel_k", "varchar2", article, "navn", "varchar2", "Filter " + article, "enhet", "varchar2", "STK", "timestamp", "int", 1);
            // The requisition number, which a receipt takes as its order's key.
            string requisition = DatabaseStandIn.NewKey("M");
            Action<SeldaNex.Dialogbilder.LagerTransaksjon> fill = null;
            fill = dialog =>
            {
                Field<DevExpress.XtraEditors.TextEdit>(dialog, "beskrivelse").EditValue = requisition;
                Field<Control>(dialog, "finnresdel").GetType().GetProperty("EditValue").SetValue(Field<Control>(dialog, "finnresdel"), article, null);
                Field<DevExpress.XtraEditors.LookUpEdit>(dialog, "lager").EditValue = store;
                Field<DevExpress.XtraEditors.TextEdit>(dialog, "antall").EditValue = 5.0;
                Field<DevExpress.XtraEditors.TextEdit>(dialog, "pris").EditValue = 250.0;
                Field<DevExpress.XtraEditors.DateEdit>(dialog, "dato").EditValue = DateTime.Today;
                Field<DevExpress.XtraEditors.SimpleButton>(dialog, "btn_ok").PerformClick();
            };
            bool answered = false;
            Answer<SeldaNex.Dialogbilder.LagerTransaksjon, string>(d => !answered, d => { answered = true; fill(d); }, () => Event("LagerMottak", OldNode("LAGER", store)));
            Assert.True(answered, "LagerTransaksjon not opened; prompts: " + string.Join(" | ", start.Prompts));
            Assert.True(5m == Number("select antall from t10bestillings_linje where reslager_k = '" + store + "' and resdel_k = '" + article + "' and status = 'M'"), string.Join(" | ", start.Prompts));

            answered = false;
            Answer<SeldaNex.Dialogbilder.LagerTransaksjon, string>(d => !answered, d => { answered = true; fill(d); }, () => Event("LagerUttak", OldNode("LAGER", store)));
            Assert.Equal(5m, Number("select antall from t135ressurser where kode = '" + article + "' and lager = '" + store + "'"));
            NoPrompts();
        }

        /// <summary>
        /// LagerUttak of more than the store holds (2 in stock, 5 taken): the user is told why, the
        /// window stays open, and the stock is as it was.
        /// </summary>
        [Fact]
        public void StoreWithdrawalThatCannotBeSavedIsToldAndStaysOpen()
        {
            string store = DatabaseStandIn.NewKey("L").Substring(0, 10);
            string article = DatabaseStandIn.NewKey("A");
            Insert("t90lager", "reslager_k", "varchar2", store, "navn", "varchar2", "Lager " + store);
            Insert("t45reserve_del", "resdel_k", "varchar2", article, "navn", "varchar2", "Filter " + article, "enhet", "varchar2", "STK", "timestamp", "int", 1);
            Insert("t45reserve_del_pa_lager", "resdel_k", "varchar2", article, "reslager_k", "varchar2", store, "nuant", "double", 2.0);
            DialogResult result = DialogResult.None;
            bool answered = false;
            Answer<SeldaNex.Dialogbilder.LagerTransaksjon, string>(d => !answered, d =>
            {
                answered = true;
                Field<Control>(d, "finnresdel").GetType().GetProperty("EditValue").SetValue(Field<Control>(d, "finnresdel"), article, null);
                Field<DevExpress.XtraEditors.LookUpEdit>(d, "lager").EditValue = store;
                Field<DevExpress.XtraEditors.TextEdit>(d, "antall").EditValue = 5.0;
                Field<DevExpress.XtraEditors.DateEdit>(d, "dato").EditValue = DateTime.Today;
                Field<DevExpress.XtraEditors.SimpleButton>(d, "btn_ok").PerformClick();
                result = d.DialogResult;
                d.Close();
            }, () => Event("LagerUttak", OldNode("LAGER", store)));
            Assert.True(answered, "LagerTransaksjon not opened; prompts: " + string.Join(" | ", start.Prompts));
            Assert.NotEqual(DialogResult.OK, result);
            Assert.NotEmpty(start.Prompts);
            Assert.Equal(2m, Number("select nuant from t45reserve_del_pa_lager where resdel_k = '" + article + "' and reslager_k = '" + store + "'"));
        }

        /// <summary>
        /// LagerTelling: a count whose save the store refuses (10 in stock, 5 of them reserved,
        /// counted 4) tells the user why, and the counted quantity stays in the list.
        /// </summary>
        [Fact]
        public void StoreCountThatCannotBeSavedIsToldAndKept()
        {
            string store = DatabaseStandIn.NewKey("L").Substring(0, 10);
            string article = DatabaseStandIn.NewKey("A");
            Insert("t90lager", "reslager_k", "varchar2", store, "navn", "varchar2", "Lager " + store);
            Insert("t45reserve_del", "resdel_k", "varchar2", article, "navn", "varchar2", "Rem " + article, "enhet", "varchar2", "STK", "timestamp", "int", 1);
            Insert("t45reserve_del_pa_lager", "resdel_k", "varchar2", article, "reslager_k", "varchar2", store, "nuant", "double", 10.0);
            Insert("t135ressurser", "objectid", "int", DatabaseStandIn.NewNumber(), "ressnr", "int", 1, "restype", "varchar2", "R", "kode", "varchar2", article,
                "lager", "varchar2", store, "antall", "double", 5.0, "reservert", "varchar2", "J", "status", "varchar2", "A");
            object kept = null;
            bool answered = false;
            Answer<SeldaNex.Dialogbilder.LagerTelling, string>(d => !answered, d =>
            {
                answered = true;
                var grid = Field<QuadaNix.cJTDetailGridControl>(d, "gridtelling");
                ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).SetRowCellValue(0, "nyttantall", 4.0);
                User.Tool(grid, "Save");
                kept = Field<DataTable>(d, "dttelling").Rows[0]["nyttantall"];
                d.Close();
            }, () => Event("LagerTelling", OldNode("LAGER", store)));
            Assert.True(answered, "LagerTelling not opened; prompts: " + string.Join(" | ", start.Prompts));
            Assert.Equal(4.0, kept);
            Assert.Contains(JTLib.cJTApplicationText.GetUserMessage("NOTARTONSTORE"), string.Join(" | ", start.Prompts));
            Assert.Equal(10m, Number("select nuant from t45reserve_del_pa_lager where resdel_k = '" + article + "' and reslager_k = '" + store + "'"));
        }

        /// <summary>
        /// SetReceivedStatus_Received on an approved order that is ordered (status B) marks the
        /// order and its open lines received into the store (M), each line delivered in full at
        /// its estimated price (cOrder.SetReceivedStatus).
        /// </summary>
        [Fact]
        public void OrderIsMarkedReceived()
        {
            string store = DatabaseStandIn.NewKey("L").Substring(0, 10);
            string article = DatabaseStandIn.NewKey("A");
            string order = DatabaseStandIn.NewKey("B");
            Insert("t90lager", "reslager_k", "varchar2", store, "navn", "varchar2", "Lager " + store);
            Insert("t45reserve_del", "resdel_k", "varchar2", article, "navn", "varchar2", "Pakning " + article, "enhet", "varchar2", "STK", "timestamp", "int", 1);
            Insert("t09bestilling", "bestref_k", "varchar2", order, "status", "varchar2", "B", "bestilling_godkjent", "varchar2", "J", "reslager_k", "varchar2", store, "timestamp", "int", 1);
            Insert("t10bestillings_linje", "bestref_k", "varchar2", order, "indeks", "int", 1, "resdel_k", "varchar2", article, "reslager_k", "varchar2", store,
                "antall", "double", 3.0, "antatt_pris", "double", 120.0, "status", "varchar2", "B");
            Assert.Equal("NodeUpdated", Event("SetReceivedStatus_Received", OldNode("BESTORDER", order)));
            Assert.Equal("M", Text("select status from t09bestilling where bestref_k = '" + order + "'"));
            Assert.Equal("M|3|120", Text("select status || '|' || levant || '|' || pris from t10bestillings_linje where bestref_k = '" + order + "'"));
            NoPrompts();
        }

        /// <summary>
        /// An order node (BESTORDER) opens cOrderForm on the order; its text changed there and
        /// saved with the ribbon's Save is read back.
        /// </summary>
        [Fact]
        public void OrderNodeOpensTheOrderFormAndSaves()
        {
            string order = DatabaseStandIn.NewKey("B");
            Insert("t09bestilling", "bestref_k", "varchar2", order, "kategori", "varchar2", "BESTORDER", "status", "varchar2", "R", "bestinfo_t", "varchar2", "Før " + order, "timestamp", "int", 1);
            var form = Select<QuadaNix.cOrderForm>(Node("BESTORDER", order));
            Assert.Equal("Før " + order, form.FormDataSet.Tables["t09bestilling"].Rows[0]["bestinfo_t"]);
            string text = DatabaseStandIn.NewKey("Etter ");
            form.FormDataSet.Tables["t09bestilling"].Rows[0]["bestinfo_t"] = text;
            Answer("Yes", () => { Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("Save")); return ""; });
            Assert.True(text == Text("select bestinfo_t from t09bestilling where bestref_k = '" + order + "'"), string.Join(" | ", start.Prompts));
            NoPrompts();
        }

        /// <summary>
        /// A store and an article node open cStoreForm and cArticleForm; a text changed there and
        /// saved with the ribbon's Save is read back.
        /// </summary>
        [Theory]
        [InlineData("LAGER", "cStoreForm", "t90lager", "reslager_k", "navn")]
        [InlineData("RESDEL", "cArticleForm", "t45reserve_del", "resdel_k", "navn")]
        public void StoreAndArticleNodesOpenTheirFormsAndSave(string category, string formName, string table, string key, string column)
        {
            string code = DatabaseStandIn.NewKey("K").Substring(0, 10);
            Insert(table, key, "varchar2", code, column, "varchar2", "Før " + code, "timestamp", "int", 1);
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("TreeNodeSelectedFromTree", Node(category, code)));
            var form = All<QuadaNix.cForm>(Explorer).FirstOrDefault(f => !f.IsDisposed && f.GetType().Name == formName);
            Assert.True(form != null, formName + " not opened (view " + Field<string>(Explorer, "s_currentview") + ", form " + Field<object>(Explorer, "ctl_detform") + "); prompts: " + string.Join(" | ", start.Prompts));
            string text = DatabaseStandIn.NewKey("Etter ");
            form.FormDataSet.Tables[table].Rows[0][column] = text;
            Answer("Yes", () => { Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("Save")); return ""; });
            Assert.True(text == Text("select " + column + " from " + table + " where " + key + " = '" + code + "'"), string.Join(" | ", start.Prompts));
            NoPrompts();
        }

        // ---- Map links ----

        // The map page's answer to "connect" for the equipment and a map object, as the map
        // browser hands it to the explorer (AfterMapNavigate), answered yes.
        void ConnectOnMap(int equipment, int gisid)
        {
            string answer = "connectToMap?gisid=" + gisid + "table=KUMMERdb=VAgisidfield=FIDend" + "JTCODESTART:" + equipment + "JTCODESTARTEND";
            Answer("Yes", () => { Explorer.ExplorerEvent(this, new FDVSQL.cJTEventArgs("AfterMapNavigate", answer, Node("U", equipment.ToString()))); return ""; });
        }

        /// <summary>
        /// The map page's answer to "connect" links the equipment to the map object in gis_link
        /// (cEquipment.CheckMapLink/SaveMapLink).
        /// </summary>
        [Fact]
        public void MapLinkIsConnected()
        {
            int equipment = NewEquipment("Kum 1");
            int gisid = DatabaseStandIn.NewNumber();
            ConnectOnMap(equipment, gisid);
            start.Prompts.Clear();
            Assert.Equal((decimal)gisid, Number("select gis_id from gis_link where jt_objid = " + equipment));
            Assert.Equal("KUMMER|VA|FID", Text("select gis_table || '|' || gis_db || '|' || gisid_field from gis_link where jt_objid = " + equipment));
            NoPrompts();
        }

        /// <summary>The map event DeleteLinkToMapObject (answered yes) removes the equipment's link.</summary>
        [Fact]
        public void MapLinkIsDeleted()
        {
            int equipment = NewEquipment("Kum 3");
            ConnectOnMap(equipment, DatabaseStandIn.NewNumber());
            start.Prompts.Clear();
            Assert.Equal("Finished", Answer("Yes", () => Event("Map_DeleteLinkToMapObject", OldNode("U", equipment.ToString()))));
            Assert.True(Text("select gis_id from gis_link where jt_objid = " + equipment) == null, string.Join(" | ", start.Prompts));
        }

        /// <summary>A second link of the same equipment to the same map object is refused (CONNECTMAP2).</summary>
        [Fact]
        public void MapLinkIsNotMadeTwice()
        {
            int equipment = NewEquipment("Kum 2");
            int gisid = DatabaseStandIn.NewNumber();
            ConnectOnMap(equipment, gisid);
            ConnectOnMap(equipment, gisid);
            Assert.Equal(1m, Number("select count(*) from gis_link where jt_objid = " + equipment));
            Assert.Contains(start.Prompts, p => p.Contains(FDVLib.cJTApplicationText.GetUserMessage("CONNECTMAP2")));
        }

        /// <summary>
        /// The map program (WinMapLink = J): a work order put on a TekØk object is found on the
        /// map (DisplayObject marks it without a message); once the work order is deleted, the
        /// object has no map object and the user is told so.
        /// </summary>
        [Fact]
        public void WinMapFindsTheObjectOfAWorkOrderUntilItIsDeleted()
        {
            // (The setup data has the link off, WinMapLink = N: the test's start data turns it on
            // for this test only.)
            DataTable parameters = Field<DataSet>(typeof(JTLib.cStartData), "startdata").Tables["jtparameters"];
            var before = new Dictionary<string, object>();
            foreach (string[] p in new[] { new[] { "WinMapLink", "J" }, new[] { "WinMapLinkSourceConnection", "tekok" }, new[] { "WinMapLinkDestConnection", "winmap" } })
            {
                DataRow[] rows = parameters.Select("parametername = '" + p[0] + "'");
                before[p[0]] = rows.Length == 0 ? null : rows[0]["parametervalue"];
                if (rows.Length == 0)
                    parameters.Rows.Add(p[0], p[1]);
                else
                    rows[0]["parametervalue"] = p[1];
            }
            try
            {
                int tekok = 10000001 + DatabaseStandIn.NewNumber() % 1000000;
                int job = DatabaseStandIn.NewNumber();
                SeldaNex.cISYWinMap.InsertWorkOrder(tekok, job);
                SeldaNex.cISYWinMap.DisplayObject(tekok);
                NoPrompts();
                SeldaNex.cISYWinMap.DeleteWorkOrder(tekok, job);
                Answer("OK", () => { SeldaNex.cISYWinMap.DisplayObject(tekok); return ""; });
                Assert.Contains(start.Prompts, p => p.Contains("Det finnes ikke noe objekt"));
            }
            finally
            {
                foreach (KeyValuePair<string, object> p in before)
                {
                    DataRow row = parameters.Select("parametername = '" + p.Key + "'")[0];
                    if (p.Value == null)
                        parameters.Rows.Remove(row);
                    else
                        row["parametervalue"] = p.Value;
                }
            }
        }

        /// <summary>
        /// A plain list (cLOV made without a list type): the row picked and confirmed gives its code
        /// and the name the list shows.
        /// </summary>
        [Fact]
        public void PlainListGivesThePickedRowsCodeAndName()
        {
            using (var lov = new SeldaNex.cLOV(conn, "select 'A1' kode, 'Pumper' navn from dual"))
            {
                var list = Field<DevExpress.XtraEditors.ListBoxControl>(lov, "jtlist");
                Assert.NotNull(list);
                list.BindingContext = new BindingContext();
                list.SelectedIndex = 0;
                typeof(SeldaNex.cLOV).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lov, new object[] { null, EventArgs.Empty });
                Assert.Equal("A1", lov.ChosenNode.NodeCode);
                Assert.Equal("Pumper", lov.ChosenNode.NodeName);
            }
        }
    }
}
