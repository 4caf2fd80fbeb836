/*
 * Builds IFC models and their generated data in memory, then hands them to the project's import
 * code and checks what it makes of them. The same trees feed IFCDocument.ImportData (kontos,
 * posts, quantities), IFCTreeNodes and NorbeVoForm (tree and viewer text), TraverseModel
 * (buildings, floors, rooms), and ImportForm or ImportSpaces (rows written to the database). The
 * children, values and quantities of each node live in non-public lists, which the helpers fill by
 * reflection. Every file a test creates is recorded in the static modelFiles list and deleted when
 * xUnit disposes the test instance. Tests that touch the database call LogOn first, so that
 * ActiveDatabase.DatabaseHandler is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using CommonLibraries.NorbeVo.Database;
using CommonLibraries.NorbeVo.IFCModel;
using CommonLibraries.NorbeVo.Import;
using CommonLibraries.NorbeVo.View;
using DravaVo;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The IFC import (CommonLibraries' NorbeVo): the model file is read by the outside viewer
    /// (the DravaVo stand-in reads no file), so the tests fill the loaded model and its generated
    /// data as the viewer would and hand them to the project's code, which turns them into kontos
    /// and posts with quantities (IFCDocument), into the explorer's tree, and into buildings,
    /// floors and rooms (TraverseModel).
    /// </summary>
    public class IfcTests : IDisposable
    {
        // The model files the tests load (empty: the stand-in only checks that they exist).
        static readonly List<string> modelFiles = new List<string>();

        /// <summary>
        /// xUnit disposes each test's class instance after the test, so the files that test
        /// registered are deleted then; clearing the static list keeps the next test from deleting
        /// them again.
        /// </summary>
        public void Dispose()
        {
            foreach (string file in modelFiles)
                File.Delete(file);
            modelFiles.Clear();
        }

        // The stand-in keeps a node's children, values and quantities in non-public lists; the tests hand it theirs.
        static void AddTo(object owner, string field, object item)
        {
            // The field is looked up by name on the runtime type; if it is absent, GetField
            // returns null and the call throws. The IList cast lets one helper fill lists of any
            // element type.
            var list = (System.Collections.IList)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
            list.Add(item);
        }

        /// <summary>
        /// Each call writes a new empty file under a unique name and registers it for deletion
        /// before loading it. The test fails unless LoadModel returns 1.
        /// </summary>
        static StepModel LoadModel()
        {
            string path = Path.Combine(Path.GetTempPath(), "ifctest-" + Guid.NewGuid().ToString("N") + ".ifc");
            File.WriteAllText(path, "");
            modelFiles.Add(path);
            StepModelArgs args = NorbeVoForm.ModelArgs();
            args.ModelPath = path;
            StepModel model = new StepModelClass();
            Assert.Equal(1, model.LoadModel(args));
            return model;
        }

        /// <summary>
        /// For ifcType "IfcSpace" and name "101", DisplayName becomes "IfcSpace 101" and
        /// DisplayNameNoIfc "101". The new node is also added to its parent's child list, so the
        /// tree can be walked from the model root.
        /// </summary>
        static StepLoadNode LoadNode(StepLoadNode parent, string ifcType, string name, string guid = "")
        {
            var node = new StepLoadNode(parent) { IfcType = ifcType, DisplayName = ifcType + " " + name, DisplayNameNoIfc = name, Guid = guid };
            AddTo(parent, "_children", node);
            return node;
        }

        /// <summary>
        /// Every value, numbers included, is typed as a string, so the code under test does its own
        /// parsing (see "12,5" below).
        /// </summary>
        static StepGenValue Value(string name, string value)
        {
            return new StepGenValue { Name = name, Value = value, ValueType = genValueType.stringValue };
        }

        /// <summary>A generated element with its quantities (unit, quantity) and values.</summary>
        static StepGenItem Item(string guid, (string unit, double quantity)[] quantities, params StepGenValue[] values)
        {
            // Each quantity is added with the method "Net".
            var item = new StepGenItem { Guid = guid };
            foreach (var q in quantities)
                AddTo(item, "Quantities", new StepGenUnitQuantity { Unit = q.unit, Method = "Net", Quantity = q.quantity });
            foreach (StepGenValue v in values)
                AddTo(item, "Values", v);
            return item;
        }

        static StepGenGroup Group(string name, StepGenItem[] items, params StepGenValue[] values)
        {
            var group = new StepGenGroup { Name = name };
            foreach (StepGenItem i in items)
                AddTo(group, "Items", i);
            foreach (StepGenValue v in values)
                AddTo(group, "Values", v);
            return group;
        }

        /// <summary>
        /// Arguments that are StepGenGroup go into Groups and all others into Children, so a
        /// chapter can hold sub chapters and groups in one call.
        /// </summary>
        static StepGenNode Node(string name, params object[] childrenAndGroups)
        {
            var node = new StepGenNode { Name = name };
            foreach (object o in childrenAndGroups)
                AddTo(node, o is StepGenGroup ? "Groups" : "Children", o);
            return node;
        }

        /// <summary>Generates the model's data: the viewer's root with the given chapters under it.</summary>
        static StepDataGen Generate(StepModel model, params StepGenNode[] chapters)
        {
            // BuildData must return 1 before the chapters are added under the generated root,
            // where they join whatever BuildData produced.
            StepDataGen results = new StepDataGenClass();
            Assert.Equal(1, results.BuildData(model));
            foreach (StepGenNode chapter in chapters)
                AddTo(results.Root(), "Children", chapter);
            return results;
        }

        /// <summary>
        /// The project node's Guid is the value the first test expects back as the import set's
        /// ProjectGuid.
        /// </summary>
        static StepModel ModelWithProject()
        {
            StepModel model = LoadModel();
            LoadNode(model.Root(), "IfcProject", "Prosjekt", "2O2Fr$t4X7Zf8NOew3FLOH");
            return model;
        }

        /// <summary>Chapter 2, sub chapter 23 with the post "Yttervegg": two walls of 12.5 and 7.5 m2.</summary>
        static IFCDocument ImportWalls(StepModel model)
        {
            // Each group becomes one post, and the group's values Enhet, NS_kode, PostTekst and
            // IfcType become the post's unit, code, text and IFC type.
            StepDataGen results = Generate(model,
                Node("2 Bygning",
                    Node("23 Yttervegger",
                        Group("Yttervegg", new[] { Item("wall-1", new[] { ("m2", 12.5) }), Item("wall-2", new[] { ("m2", 7.5) }) },
                            Value("Enhet", "m2"), Value("NS_kode", "23.1"), Value("PostTekst", "Yttervegg av tre"), Value("IfcType", "IfcWall")))));

            var document = new IFCDocument();
            document.ImportData(results, model, false);
            return document;
        }

        [Fact]
        public void AnImportedModelBecomesKontosAndPostsThatAreShownAndStored()
        {
            StepModel model = ModelWithProject();
            IFCDocument document = ImportWalls(model);

            // This single ImportData call added exactly one import set.
            IFCImportSet set = Assert.Single(document.ImportSets);
            Assert.Equal(model.IfcPath, set.IfcPath);
            Assert.Equal("2O2Fr$t4X7Zf8NOew3FLOH", set.ProjectGuid);
            Assert.True(document.IsModified);
            IFCKonto chapter = Assert.Single(document.RootKonto.Children);
            Assert.Equal("2 Bygning", chapter.Name);
            IFCKonto subChapter = Assert.Single(chapter.Children);
            Assert.Same(chapter, subChapter.Parent);
            IFCPost post = Assert.Single(subChapter.Posts);
            Assert.Same(subChapter, post.Konto);
            Assert.Equal("Yttervegg", post.Data.Name);
            Assert.Equal("23.1", post.Data.NSkode);
            Assert.Equal("m2", post.Data.Unit);
            Assert.Equal("IfcWall", post.Data.IFCtype);
            // The post's quantity is the sum over its items: 12.5 + 7.5 = 20.0.
            Assert.Equal(20.0, post.Quantity.GetQuantity());
            Assert.Equal(new[] { "wall-1", "wall-2" }, post.Quantity.quantity.Sets.Single().Items.Select(i => i.Uid));

            // The explorer shows the kontos as a tree whose nodes carry them.
            TreeNode root = Assert.Single(new IFCTreeNodes(document).GetRootNodes());
            Assert.Equal("2 Bygning", root.Text);
            var tag = (TreeNodeTag)root.Tag;
            Assert.Equal("IFCKonto", tag.NodeType);
            Assert.Same(chapter, tag.NodeTag);

            // The program stores the document as a stream (the DOCUMENTS table) and reads it back.
            IFCDocument copy = IFCDocument.FromMemoryStream(document.SaveToMemoryStream());
            IFCPost copied = copy.RootKonto.Children[0].Children[0].Posts[0];
            Assert.Equal("23.1", copied.Data.NSkode);
            Assert.Equal(20.0, copied.Quantity.GetQuantity());
            // A document read from a stream carries the path "FromStream" rather than a file path.
            Assert.Equal("FromStream", copy.Path);

            // A post imported into the read-back document gets the next id, after the stored ones.
            copy.ImportData(Generate(model, Node("2 Bygning", Group("Vindu", new[] { Item("v1", new[] { ("stk", 1.0) }) }))), model, false);
            Assert.Equal(copied.PostID + 1, copy.RootKonto.Children[0].Posts[0].PostID);
        }

        [Fact]
        public void APostPickedInTheExplorerIsDescribedByTheViewer()
        {
            IFCDocument document = ImportWalls(ModelWithProject());
            IFCPost post = document.RootKonto.Children[0].Children[0].Posts[0];
            // The viewer is a form and is disposed at the end of the block.
            using (var viewer = new NorbeVoForm(document))
            {
                string text = null;
                // text stays null until the viewer raises the event, and then holds the PostText
                // of the last selection.
                viewer.isybimobjectchanged += (sender, e) => text = ((CommonLibraries.NorbeVo.Utilities.ISYBIMEventArgs)e).PostText;
                Assert.Same(document, viewer.Document);
                // The stand-in viewer has no geometry, so no post is drawn.
                Assert.Equal(0, viewer.NoOfPostFound);

                viewer.SelectFromTreeNode("IFCPost", post);
                // The lines are NS code, name, an empty line, post text, and the quantity with its
                // unit, each ending in CRLF. The quantity 20.0 is concatenated with
                // current-culture formatting, just as the viewer's text is expected to be.
                Assert.Equal("23.1\r\nYttervegg\r\n\r\nYttervegg av tre\r\nQuantity: " + 20.0 + " m2\r\n", text);

                // A konto covers many posts: its text is empty.
                viewer.SelectFromTreeNode("IFCKonto", post.Konto);
                Assert.Equal("", text);
            }
        }

        [Fact]
        public void PartQuantitiesAreSplitByDelProsjektInNameOrder()
        {
            StepModel model = ModelWithProject();
            // The group sits directly under the chapter, so its post is Children[0].Posts[0].
            // Worked: B 4 + B 2 = 6, A 3 = 3, so the parts sort to A, B and total 9.
            StepDataGen results = Generate(model,
                Node("3 VVS",
                    Group("Rør", new[] {
                        Item("p1", new[] { ("m", 4.0) }, Value("DelProsjekt", "B")),
                        Item("p2", new[] { ("m", 3.0) }, Value("DelProsjekt", "A")),
                        Item("p3", new[] { ("m", 2.0) }, Value("DelProsjekt", "B")) },
                        Value("Enhet", "m"))));

            var document = new IFCDocument();
            // true is passed here, and this is the test that checks partQuantities; the other
            // imports pass false.
            document.ImportData(results, model, true);

            IFCPost post = document.RootKonto.Children[0].Posts[0];
            Assert.Equal(new[] { "A", "B" }, post.Quantity.partQuantities.Select(p => p.Name));
            Assert.Equal(new[] { 3.0, 6.0 }, post.Quantity.partQuantities.Select(p => p.GetQuantity()));
            Assert.Equal(9.0, post.Quantity.GetQuantity());
        }

        [Fact]
        public void APostWithoutUnitTakesItsFirstQuantityUnitOrPieces()
        {
            StepModel model = ModelWithProject();
            // "Dekke" has no Enhet, so it takes the first quantity's unit "m3" and that quantity
            // 2.0, not the m2 value of 10. "Dør" has no quantities and "empty" values, so it falls
            // back to "stk", a null text and 0.
            StepDataGen results = Generate(model,
                Node("2 Bygning",
                    Group("Dekke", new[] { Item("d1", new[] { ("m3", 2.0), ("m2", 10.0) }) }),
                    Group("Dør", new[] { Item("door-1", new (string, double)[0]) }, Value("Enhet", "empty"), Value("PostTekst", "empty"))));

            var document = new IFCDocument();
            document.ImportData(results, model, false);

            List<IFCPost> posts = document.RootKonto.Children[0].Posts;
            Assert.Equal("m3", posts[0].Data.Unit);
            Assert.Equal(2.0, posts[0].Quantity.GetQuantity());
            // "empty" counts as no value.
            Assert.Equal("stk", posts[1].Data.Unit);
            Assert.Null(posts[1].Data.Text);
            Assert.Equal(0.0, posts[1].Quantity.GetQuantity());
        }

        [Fact]
        public void ChaptersOfTheSameNameAreJoinedAcrossImports()
        {
            StepModel model = ModelWithProject();
            var document = new IFCDocument();
            // Both imports carry a chapter named "2 Bygning", which the second import must reuse
            // rather than add again.
            document.ImportData(Generate(model, Node("2 Bygning", Group("Vegg", new[] { Item("w1", new[] { ("m2", 1.0) }) }))), model, false);
            document.ImportData(Generate(model, Node("2 Bygning", Group("Vindu", new[] { Item("v1", new[] { ("stk", 1.0) }) }))), model, false);

            Assert.Equal(2, document.ImportSets.Count);
            IFCKonto chapter = Assert.Single(document.RootKonto.Children);
            Assert.Equal(new[] { "Vegg", "Vindu" }, chapter.Posts.Select(p => p.Data.Name));
            // Each post still gets its own id when they come from separate imports.
            Assert.NotEqual(chapter.Posts[0].PostID, chapter.Posts[1].PostID);

            // Nothing generated, nothing imported.
            document.ImportData(null, model, false);
            Assert.Equal(2, document.ImportSets.Count);
        }

        /// <summary>
        /// The handler is created only the first time any test needs it. The assertion throws
        /// before the assignment if the status is not "OK", so a failed connection is never stored.
        /// </summary>
        static void LogOn()
        {
            DatabaseStandIn.EnsureStarted();
            if (ActiveDatabase.DatabaseHandler == null)
            {
                var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                    DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
                Assert.Equal("OK", handler.DatabaseStatus());
                ActiveDatabase.DatabaseHandler = handler;
            }
        }

        /// <summary>
        /// Each quantity becomes a child node of the element-quantity node, holding one property
        /// whose string value is the number.
        /// </summary>
        static StepLoadNode Quantity(StepLoadNode space, string ifcType, string name, string valueName, string value)
        {
            StepLoadNode quantity = LoadNode(space, ifcType, name);
            AddTo(quantity, "_properties", Value(valueName, value));
            return quantity;
        }

        [Fact]
        public void ModelSpacesAreReadIntoBuildingsFloorsAndRooms()
        {
            LogOn();
            // NewNumber modulo 10,000,000 leaves at most seven digits, so "B" plus the number fits
            // in eight characters and stays unique across runs.
            string code = "B" + (DatabaseStandIn.NewNumber() % 10000000);
            StepModel model = LoadModel();
            StepLoadNode project = LoadNode(model.Root(), "IfcProject", "Prosjekt");
            StepLoadNode site = LoadNode(project, "IfcSite", "Tomt");
            StepLoadNode building = LoadNode(site, "IfcBuilding", "Bygg", "bld-guid");
            // The building's code comes from its Name property and its name from LongName, not
            // from the node's display name "Bygg".
            AddTo(building, "_properties", Value("Name", code));
            AddTo(building, "_properties", Value("LongName", "Hovedbygg"));
            StepLoadNode storey = LoadNode(building, "IfcBuildingStorey", "01", "floor-guid");
            StepLoadNode space = LoadNode(storey, "IfcSpace", "101", "room-guid");
            StepLoadNode quantities = LoadNode(space, "IfcElementQuantity", "BaseQuantities");
            // The gross area is written with a decimal comma and the net area with a point; both
            // must be read as numbers (12.5 and 11.25).
            Quantity(quantities, "IfcQuantityArea", "GrossFloorArea", "AreaValue", "12,5");
            Quantity(quantities, "IfcQuantityArea", "NetFloorArea", "AreaValue", "11.25");
            Quantity(quantities, "IfcQuantityLength", "Height", "LengthValue", "2.4");
            // Room 102 has no quantities and no Guid, yet it must still be listed.
            LoadNode(storey, "IfcSpace", "102");

            var visit = new TraverseModel(model, code);

            BuildingFromIfc b = Assert.Single(visit.Buildings);
            Assert.Equal(code, b.Code);
            Assert.Equal("Hovedbygg", b.Name);
            Assert.Equal("bld-guid", b.Guid);
            // The code was drawn fresh for this run, so the building cannot already exist in the
            // database.
            Assert.False(b.ExistsInDatabase);
            FloorFromIfc floor = Assert.Single(b.Floors);
            Assert.Equal("01", floor.Code);
            Assert.Same(b, floor.Building);
            Assert.Equal(new[] { "101", "102" }, visit.AllRooms.Select(r => r.Code));
            RoomFromIfc room = floor.Rooms[0];
            Assert.Equal(12.5, room.GrossFloorArea);
            Assert.Equal(11.25, room.NetFloorArea);
            Assert.Equal(2.4, room.Height);
            // No volume quantity was given, so GrossVolume reads 0.
            Assert.Equal(0.0, room.GrossVolume);
            Assert.Equal("Hovedbygg", room.BuildingName);
            Assert.Same(b, room.Building);
        }

        [Fact]
        public void RoomsOutsideAStoreyGetAnUndefinedFloorAndStoreysOutsideABuildingAreDropped()
        {
            LogOn();
            StepModel model = LoadModel();
            StepLoadNode project = LoadNode(model.Root(), "IfcProject", "Prosjekt");
            // This storey hangs directly under the project, outside any building, so no floor is
            // expected from it.
            LoadNode(project, "IfcBuildingStorey", "U1");
            StepLoadNode building = LoadNode(project, "IfcBuilding", "H" + (DatabaseStandIn.NewNumber() % 1000000));
            // These spaces hang directly under the building, with no storey, so they land on the
            // floor "Undefined" with code "-".
            LoadNode(building, "IfcSpace", "A1");
            LoadNode(building, "IfcSpace", "A2");

            var visit = new TraverseModel(model, "X");

            BuildingFromIfc b = Assert.Single(visit.Buildings);
            FloorFromIfc floor = Assert.Single(b.Floors);
            Assert.Equal("Undefined", floor.Name);
            Assert.Equal("-", floor.Code);
            Assert.Equal(new[] { "A1", "A2" }, floor.Rooms.Select(r => r.Code));
        }

        [Fact]
        public void ACodeIsCutToEightCharactersAndABadQuantityCountsAsZero()
        {
            // "ROOM-123456" keeps its first eight characters, "ROOM-123", and the 300-character
            // name keeps 255.
            var room = new RoomFromIfc { Code = "ROOM-123456", Name = new string('n', 300) };
            Assert.Equal("ROOM-123", room.Code);
            Assert.Equal(255, room.Name.Length);
            // A room without a floor reads a placeholder floor.
            Assert.Equal("UNDEF", room.Floor.Code);

            // "n/a" cannot be parsed as an area, so GrossFloorArea reads 0.0; asking for a
            // property the quantity lacks gives null.
            var value = new QuantityValueFromIfc(new StepLoadNode(null)) { IfcType = "IfcQuantityArea", Name = "GrossFloorArea" };
            value.Properties.Add(new IfcProperty { Name = "AreaValue", Value = "n/a" });
            room.Quantities.Add(value);
            Assert.Equal(0.0, room.GrossFloorArea);
            Assert.Null(value.GetPropertyValue("VolumeValue"));
        }

        /// <summary>
        /// Fails the test unless the query status is "OK", so every later check reads a real
        /// result.
        /// </summary>
        static DataTable Read(string sql)
        {
            var table = new DataTable();
            Assert.Equal("OK", ActiveDatabase.DatabaseHandler.GetDataTable(table, sql));
            return table;
        }

        [Fact]
        public void ImportedRoomsAreWrittenUnderTheBuildingWithTheirFloorAndAreas()
        {
            LogOn();
            // The "R" prefix and the modulo keep this code apart from the traversal test's codes
            // and within eight characters.
            string code = "R" + (DatabaseStandIn.NewNumber() % 10000000);
            StepModel model = LoadModel();
            StepLoadNode building = LoadNode(LoadNode(model.Root(), "IfcProject", "Prosjekt"), "IfcBuilding", "Bygg", "bld-guid");
            AddTo(building, "_properties", Value("LongName", "Hovedbygg"));
            StepLoadNode storey = LoadNode(building, "IfcBuildingStorey", "01", "floor-guid");
            StepLoadNode quantities = LoadNode(LoadNode(storey, "IfcSpace", "101", "room-guid"), "IfcElementQuantity", "BaseQuantities");
            Quantity(quantities, "IfcQuantityArea", "GrossFloorArea", "AreaValue", "12.5");
            Quantity(quantities, "IfcQuantityArea", "NetFloorArea", "AreaValue", "11.25");
            Quantity(quantities, "IfcQuantityLength", "Height", "LengthValue", "2.4");
            LoadNode(storey, "IfcSpace", "102");
            var visit = new TraverseModel(model, code);

            // Passing false selects the room import, fed by SetRoomDataSource; the equipment
            // import below passes true and SetFDVDataSource. IfcFileName is stored as the
            // building's ifcfile_path.
            using (var form = new ImportForm(false) { IfcFileName = "bygg.ifc", ProBldCode = code })
            {
                form.SetRoomDataSource(visit.AllRooms);
                form.Import();
                // the building, its floor and the two rooms
                Assert.Equal(4, form.ObjectsImported);
            }

            // The import marks each room it wrote as existing, on the same objects the traversal
            // returned.
            Assert.True(visit.AllRooms.All(r => r.ExistsInDatabase));
            DataRow bld = Read("select name, guid, ifcfile_path from probld where probld_code = '" + code + "'").Rows[0];
            Assert.Equal(new object[] { "Hovedbygg", "bld-guid", "bygg.ifc" }, bld.ItemArray);
            Assert.True(IFCDatabaseHandler.CheckExistingFloor(code, "01"));
            DataTable rooms = Read("select probldrom_code, probldfloor_code, guid, area, nta, lease_area, height, perimeter from probldrom where probld_code = '" + code + "' order by probldrom_code");
            Assert.Equal(2, rooms.Rows.Count);
            Assert.Equal(new object[] { "101", "01", "room-guid" }, rooms.Rows[0].ItemArray.Take(3));
            // After the three leading columns come area 12.5 (gross), nta 11.25 and lease_area
            // 11.25 (both from the net area) and height 2.4.
            Assert.Equal(new double[] { 12.5, 11.25, 11.25, 2.4 }, rooms.Rows[0].ItemArray.Skip(3).Take(4).Select(Convert.ToDouble));
            // no quantity, nothing written
            Assert.Equal(DBNull.Value, rooms.Rows[0]["perimeter"]);
            // Room 102 had no quantities, so its area is left null.
            Assert.Equal(DBNull.Value, rooms.Rows[1]["area"]);

            // Imported again, nothing is added.
            var again = new TraverseModel(model, code);
            Assert.True(again.AllRooms.All(r => r.ExistsInDatabase));
            var importer = new ImportSpaces { ProBldCode = code };
            again.AllRooms.ForEach(importer.InsertRoomToDatabase);
            Assert.Equal(0, importer.ObjectsImported);
        }

        /// <summary>
        /// Code and Guid are both the element's guid. The element carries a string "Navn" and a
        /// double "m2 [Net]" with unit m2, which are the two values the component check reads back.
        /// </summary>
        static FDVObjectItem Element(string guid, string name, double area)
        {
            var item = new FDVObjectItem { Code = guid, Guid = guid };
            item.IFCProperties.Add(new IFCProperty { Name = "Navn", Value = name, ValueType = "string" });
            item.IFCProperties.Add(new IFCProperty { Name = "m2 [Net]", ValueAsDouble = area, ValueType = "double", Unit = "m2" });
            return item;
        }

        /// <summary>Imports the group "23" with the object "Yttervegg" of two walls under the parent; gives ObjectsImported.</summary>
        static int ImportWallsAsEquipment(int parent)
        {
            var wall = new FDVObject { Code = "Yttervegg", Name = "Yttervegg" };
            wall.Items.Add(Element("wall-1", "Vegg 1", 12.5));
            wall.Items.Add(Element("wall-2", "Vegg 2", 7.5));
            var group = new FDVGroup { Code = "23", Name = "23 Yttervegger" };
            group.FDVObjects.Add(wall);

            // The parent objid is passed as a string; IfcFileName becomes the object's
            // ifcfile_path.
            using (var form = new ImportForm(true) { IfcFileName = "bygg.ifc", ParentObjectId = parent.ToString() })
            {
                form.SetFDVDataSource(new List<FDVGroup> { group });
                form.Import();
                return form.ObjectsImported;
            }
        }

        [Fact]
        public void GeneratedFDVObjectsAreWrittenAsEquipmentUnderTheParent()
        {
            LogOn();
            // OBJID_SEQ supplies the parent's objid; a value of 0 or less means the sequence was
            // not found.
            int parent = HelpClasses.NextSequenceId("OBJID_SEQ");
            // The code names its sequences in capitals: the server has to take names in any case (db/start.sh).
            Assert.True(parent > 0, "OBJID_SEQ not found: the database server was started without lower_case_table_names = 1");
            // The parent is written at level 1 with k1 "P" plus its objid, which the group and
            // object rows must then carry.
            Assert.Equal("OK", HelpClasses.RunInsertCommand(string.Format(
                "insert into utstyr (objid, nivaa, kategori, k1, k1_n, navn) values ({0}, 1, 'U', 'P{0}', 'Bygg', 'Bygg')", parent)));
            Assert.Equal(2, ImportWallsAsEquipment(parent));
            // Imported again (the model read anew), the rows written are found and nothing is added.
            Assert.Equal(0, ImportWallsAsEquipment(parent));

            // The group under the parent, the object under the group, both on the parent's codes.
            DataRow g = Assert.Single(Read("select objid, nivaa, k1, k2, k2_n, utstyr_k from utstyr where parent_objid = " + parent).Rows.Cast<DataRow>());
            // The group is one level below the parent (nivaa 2), inherits k1 and takes its own
            // code and name in k2 and k2_n.
            Assert.Equal(new object[] { 2, "P" + parent, "23", "23 Yttervegger", "GROUP" }, new[] { Convert.ToInt32(g["nivaa"]), g["k1"], g["k2"], g["k2_n"], g["utstyr_k"] });
            DataRow o = Assert.Single(Read("select objid, nivaa, k2, k3, navn, kategori, ifcfile_path from utstyr where parent_objid = " + g["objid"]).Rows.Cast<DataRow>());
            // The object sits at level 3, keeps the group code in k2 and its own code in k3.
            Assert.Equal(new object[] { 3, "23", "Yttervegg", "Yttervegg", "U", "bygg.ifc" }, new[] { Convert.ToInt32(o["nivaa"]), o["k2"], o["k3"], o["navn"], o["kategori"], o["ifcfile_path"] });
            // Each element's guid is stored once against the object, so the walls map back to it.
            Assert.Equal(new[] { "wall-1", "wall-2" }, Read("select guid from ifcguid where objectid = " + o["objid"] + " order by guid").Rows.Cast<DataRow>().Select(r => (string)r[0]));

            // Its component holds the values of the elements: a text from the first, quantities summed.
            DataRow c = Read("select objectid, utstyr_k, kategori from t243individ where funksjon_objectid = " + o["objid"]).Rows[0];
            Assert.Equal(new object[] { "IFCOBJECT", "C" }, new[] { c["utstyr_k"], c["kategori"] });
            DataTable values = Read("select d.ledetekst_no, v.tekn_verdi from t137uts_tekn v, t136tekn_type d where d.utstyr_k = 'IFCOBJECT' and d.kategori = 'C' " +
                "and d.tek_nr = v.tek_nr and d.ledetekst_no in ('Navn', 'm2 [Net]') and v.objid = " + c["objectid"] + " order by d.ledetekst_no");
            // "m2 [Net]" is the sum 12.5 + 7.5 = 20, and "Navn" is taken from the first element,
            // "Vegg 1".
            Assert.Equal(new[] { "m2 [Net]=" + 20.0, "Navn=Vegg 1" }, values.Rows.Cast<DataRow>().Select(r => r[0] + "=" + r[1]));
        }

        /// <summary>
        /// A document file (both versions of IFCDocument) reads back what Save wrote, and a file
        /// that holds anything else (here a list of texts) is refused instead of being made.
        /// </summary>
        [Fact]
        public void ADocumentFileReadsBackAndAFileOfAnotherTypeIsRefused()
        {
            // The other IFCDocument is built by hand: one konto under the root, holding one post
            // whose quantity part contains a set with a wall of 12.5 m2 Net. The set's import set
            // is also listed in the document, so the same object is reachable twice.
            var part = new global::NorbeVo.IFCQuantityPart();
            var quantities = new global::NorbeVo.IFCQuantitySet { ImportSet = new global::NorbeVo.IFCImportSet { Uid = "set-1" } };
            var wall = new global::NorbeVo.IFCQuantityItem { Uid = "wall-1" };
            wall.Units.Add(new global::NorbeVo.IFCUnitQuantity { Unit = "m2" });
            wall.Units[0].Methods.Add(new global::NorbeVo.IFCMethodQuantity { Method = "Net", Quantity = 12.5 });
            quantities.Items.Add(wall);
            part.Sets.Add(quantities);
            var old = new global::NorbeVo.IFCDocument();
            var konto = new global::NorbeVo.IFCKonto { Name = "2 Bygning", Parent = old.RootKonto };
            konto.Posts.Add(new global::NorbeVo.IFCPost { Konto = konto, PostID = 3, Data = new global::NorbeVo.IFCPostData { Name = "Yttervegg" }, Quantity = new global::NorbeVo.IFCQuantity { quantity = part } });
            old.RootKonto.Children.Add(konto);
            old.ImportSets.Add(quantities.ImportSet);

            string path = Path.Combine(Path.GetTempPath(), "ifcdoc-" + Guid.NewGuid().ToString("N") + ".bin");
            modelFiles.Add(path);
            // The file is registered in modelFiles before it is written, so Dispose removes it
            // even if Save fails.
            old.Save(path);
            global::NorbeVo.IFCPost post = global::NorbeVo.IFCDocument.FromFile(path).RootKonto.Children[0].Posts[0];
            Assert.Equal("Yttervegg", post.Data.Name);
            Assert.Equal(12.5, post.Quantity.quantity.Sets[0].Items[0].Units[0].Methods[0].Quantity);
            // The import set reached through the post keeps its Uid after the round trip.
            Assert.Equal("set-1", post.Quantity.quantity.Sets[0].ImportSet.Uid);

            string other = Path.Combine(Path.GetTempPath(), "ifcdoc-" + Guid.NewGuid().ToString("N") + ".bin");
            modelFiles.Add(other);
            using (FileStream s = File.Create(other))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(s, new List<string> { "Yttervegg" });
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => global::NorbeVo.IFCDocument.FromFile(other));
            // Both IFCDocument versions refuse the file, and the stream reader refuses the same
            // bytes.
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => IFCDocument.FromFile(other));
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => IFCDocument.FromMemoryStream(new MemoryStream(File.ReadAllBytes(other))));
        }

        [Fact]
        public void AnEmptyModelGivesNoBuildings()
        {
            StepModel model = LoadModel();
            // An empty model yields null Buildings but an empty, non-null AllRooms.
            Assert.Null(new TraverseModel(model, "X").Buildings);
            Assert.Empty(new TraverseModel(model, "X").AllRooms);
        }
    }
}
