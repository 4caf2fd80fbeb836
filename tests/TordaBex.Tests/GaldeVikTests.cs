/*
 * Builds small drawings in memory and checks how the CAD code handles them. The tests make
 * rectangles and open polylines on one shared layer, then push them into the model space of an
 * opened drawing through reflection. DrawingModel then classifies these objects, picks them by
 * click and finds them in a box, and Analyzer measures them. Other tests move mark styles between
 * their DataRow columns and FSMarkStyle, draw a style sample into a bitmap, and drive the style
 * editor's check boxes, which are fetched by field name. The rest cover the CAD service's host
 * services, the plot-style file search, the title block and the drawing renderer with and without
 * a model.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using GaldeVik;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The CAD part (GaldeVik) through the Teigha stand-in: a drawing is opened, objects are
    /// put into its model space (the stand-in reads no file), and the model finds, picks and
    /// measures them; mark styles are read from and written to their database columns and drawn.
    /// </summary>
    public class GaldeVikTests
    {
        // The stand-in keeps the objects of a block in an internal list; the tests hand it theirs.
        static void AddToModelSpace(Database db, params Entity[] entities)
        {
            // Both tables are opened only for reading, because the entities are added to the
            // container's list directly rather than through an append call.
            var table = (BlockTable)db.BlockTableId.GetObject(OpenMode.ForRead);
            var modelSpace = table[BlockTableRecord.ModelSpace].GetObject(OpenMode.ForRead);
            // GetField returns null if the non-public instance field "Items" does not exist, and
            // GetValue would then throw a NullReferenceException. The cast to IList requires that
            // the field hold a non-generic list.
            var items = (IList)typeof(DBObjectContainer).GetField("Items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(modelSpace);
            // The same instances go in, in the order given, so later asserts can compare the
            // handles of the objects the test still holds.
            foreach (Entity e in entities)
                items.Add(e);
        }

        /// <summary>
        /// Every polyline in these tests carries this layer's name and ObjectId, so all of them lie
        /// on one layer.
        /// </summary>
        static readonly LayerTableRecord RoomLayer = new LayerTableRecord { Name = "ROOMS" };

        /// <summary>
        /// Makes a closed, axis-aligned rectangle with its vertices counterclockwise from (x, y).
        /// For example, Room(0, 0, 4, 3) gives (0,0), (4,0), (4,3) and (0,3), which is an area of
        /// 12 and a perimeter of 14.
        /// </summary>
        static Polyline Room(double x, double y, double w, double h)
        {
            var p = new Polyline { Closed = true, Layer = RoomLayer.Name, LayerId = RoomLayer.ObjectId };
            p.Vertices.AddRange(new[] { new Point3d(x, y, 0), new Point3d(x + w, y, 0), new Point3d(x + w, y + h, 0), new Point3d(x, y + h, 0) });
            // The extents are set to the same corners as the vertices, so the bounding box and the
            // outline agree.
            p.GeometricExtents = new Extents3d { MinPoint = new Point3d(x, y, 0), MaxPoint = new Point3d(x + w, y + h, 0) };
            return p;
        }

        static DrawingModel OpenDrawing(params Entity[] entities)
        {
            var model = new DrawingModel();
            // Only the name "plan.dwg" is given, with an empty folder; DrawingName is later
            // expected to be exactly this name.
            model.Open("", "plan.dwg");
            // This must come after Open, because the entities go into the Database that the model
            // holds once it is open.
            AddToModelSpace(model.Database, entities);
            return model;
        }

        [Fact]
        public void DrawingObjectsArePickedAndFoundInABox()
        {
            Polyline zone = Room(0, 0, 100, 100);
            Polyline room = Room(10, 10, 20, 20);
            // This has two vertices and Closed is not set, so it is a segment from (50,50) to
            // (60,50) and not an area.
            var wall = new Polyline { Layer = RoomLayer.Name, LayerId = RoomLayer.ObjectId };
            wall.Vertices.AddRange(new[] { new Point3d(50, 50, 0), new Point3d(60, 50, 0) });
            using (DrawingModel model = OpenDrawing(zone, room, wall))
            {
                Assert.Equal("plan.dwg", model.DrawingName);
                // A closed polyline is classed as Areal and an open one as Linear.
                Assert.Equal(GraphicType.Areal, model.GetObjectGraphicType(room.Handle.ToString()));
                Assert.Equal(GraphicType.Linear, model.GetObjectGraphicType(wall.Handle.ToString()));

                // A click inside both areas picks the smaller one, the room inside the zone.
                Assert.Equal(room.Handle.ToString(), model.FindClosestEntity(14, 14, 16, 16, null, false));
                // A click outside the room but inside the zone picks the zone.
                Assert.Equal(zone.Handle.ToString(), model.FindClosestEntity(79, 79, 81, 81, null, false));

                // A box finds only the objects whose points all lie in it.
                var found = model.FindEntitiesWithin(5, 5, 65, 65);
                // The box from (5,5) to (65,65) holds the whole room (10..30) and the wall (x
                // 50..60, y 50), but not the zone, which reaches 100. Both lists are sorted, so
                // the order of the result does not matter.
                Assert.Equal(new[] { room.Handle.ToString(), wall.Handle.ToString() }.OrderBy(h => h), found.OrderBy(h => h));
            }
        }

        [Fact]
        public void PickAmongImportedObjectsOnly()
        {
            Polyline zone = Room(0, 0, 100, 100);
            Polyline room = Room(10, 10, 20, 20);
            using (DrawingModel model = OpenDrawing(zone, room))
            {
                // Only the column cad_object_handle is needed. With true as the last argument,
                // picking is limited to the handles listed here.
                var imported = new DataTable();
                imported.Columns.Add("cad_object_handle", typeof(string));
                imported.Rows.Add(zone.Handle.ToString());
                // The room is not among the imported objects, so the zone around it is picked.
                Assert.Equal(zone.Handle.ToString(), model.FindClosestEntity(14, 14, 16, 16, imported, true));
            }
        }

        [Fact]
        public void AnalyzerMeasuresAreasAndLines()
        {
            Polyline room = Room(0, 0, 4, 3);
            var line = new Polyline { Layer = RoomLayer.Name, LayerId = RoomLayer.ObjectId };
            // The first leg runs from (0,0) to (3,4) and is 5 long; the second runs from (3,4) to
            // (3,10) and is 6 long, giving 11 in all.
            line.Vertices.AddRange(new[] { new Point3d(0, 0, 0), new Point3d(3, 4, 0), new Point3d(3, 10, 0) });
            using (DrawingModel model = OpenDrawing(room, line))
            {
                var analyzer = new Analyzer(model);
                analyzer.Analyze();

                var roomRows = analyzer.Results.Where(r => r.CadHandle == room.Handle.ToString()).ToList();
                // There is one row per vertex, numbered 1 to 4 by SequenceNo. Each row carries the
                // whole room's area (4×3 = 12) and perimeter (2×(4+3) = 14).
                Assert.Equal(4, roomRows.Count);
                Assert.All(roomRows, r => { Assert.Equal(12.0, r.Area); Assert.Equal(14.0, r.Length); Assert.Equal("POLYLINE_CLOSED", r.CadObjectType); });
                Assert.Equal(new int?[] { 1, 2, 3, 4 }, roomRows.Select(r => r.SequenceNo));

                var lineRows = analyzer.Results.Where(r => r.CadHandle == line.Handle.ToString()).ToList();
                // The open line has three vertices and so three rows; its Area is null because it
                // is not closed.
                Assert.Equal(3, lineRows.Count);
                Assert.All(lineRows, r => { Assert.Equal(11.0, r.Length); Assert.Null(r.Area); });
                // Drawing units of an undefined kind count as millimeters.
                Assert.Equal(0.001, lineRows[0].DrawingUnit);
            }
        }

        static DataTable StyleTable()
        {
            var t = new DataTable();
            // Every column is typed object, so a row can hold ints, strings and DBNull side by
            // side.
            foreach (string c in new[] { "FS_ALPHA", "FS_BCOLOR", "FS_HATCH", "FS_BSTYLE", "FS_PCOLOR", "FS_PSTYLE", "FS_PWIDTH", "LINE_TXT", "SORTING" })
                t.Columns.Add(c, typeof(object));
            return t;
        }

        [Fact]
        public void MarkStyleIsReadFromAndWrittenToItsColumns()
        {
            DataTable t = StyleTable();
            // The values follow the column order: alpha 200, background green 0x00ff00, Cross
            // hatch, Hatched brush, pen colour 0x0000ff, Dash pen, width 3, text "Rom 101" and
            // sorting 2.
            DataRow row = t.Rows.Add(200, 0x00ff00, (int)FSBrushHatch.Cross, (int)FSBrushStyle.Hatched, 0x0000ff, (int)FSPenStyle.Dash, 3, "Rom 101", 2);

            var style = new FSMarkStyle(row);
            Assert.Equal(FSBrushStyle.Hatched, style.BrushStyle);
            Assert.Equal(FSBrushHatch.Cross, style.BrushHatch);
            Assert.Equal(0x0000ff, style.PenColor);
            // BrushColor comes out as the pen colour 0x0000ff, not as FS_BCOLOR. A non-negative
            // FS_BCOLOR gives an opaque background.
            Assert.Equal(0x0000ff, style.BrushColor);
            Assert.Equal(FSBackgroundMode.Opaque, style.BackgroundMode);
            Assert.Equal(FSPenStyle.Dash, style.PenStyle);
            Assert.Equal(3, style.PenWidth);
            Assert.Equal((short)200, style.AlphaValue);
            // The one-argument constructor leaves Text null; passing true as the second argument
            // also reads LINE_TXT and SORTING.
            Assert.Null(style.Text);

            var text = new FSMarkStyle(row, true);
            Assert.Equal("Rom 101", text.Text);
            Assert.Equal(2, text.Sorting);

            // A transparent background is written back as colour -1.
            style.BackgroundMode = FSBackgroundMode.Transparent;
            style.PenWidth = 5;
            // The row is passed by ref and updated in place, so the asserts below read the same
            // row.
            style.UpdateDataRow(ref row);
            // The value is compared as a boxed int, so the column must hold an int -1 and not a
            // long or a string.
            Assert.Equal(-1, row["FS_BCOLOR"]);
            Assert.Equal(5, row["FS_PWIDTH"]);
            // A style read back from the written row is transparent again, so -1 survives the
            // round trip.
            Assert.Equal(FSBackgroundMode.Transparent, new FSMarkStyle(row).BackgroundMode);
        }

        [Fact]
        public void EmptyColumnsKeepTheDefaultStyle()
        {
            DataTable t = StyleTable();
            // Every column holds DBNull, so each property falls back to its default.
            DataRow row = t.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
            var style = new FSMarkStyle(row);
            var defaults = FSMarkStyle.DefaultStyle;
            Assert.Equal(defaults.BrushStyle, style.BrushStyle);
            Assert.Equal(defaults.PenColor, style.PenColor);
            Assert.Equal(defaults.AlphaValue, style.AlphaValue);
            // Each default is a new style, so editing one leaves the next untouched.
            defaults.PenWidth = 9;
            Assert.NotEqual(9, FSMarkStyle.DefaultStyle.PenWidth);
        }

        [Fact]
        public void StyleSampleIsDrawnWithItsFill()
        {
            DataTable t = StyleTable();
            // Alpha is 255, the background is -1 (transparent), the brush is Solid, the pen colour
            // is 0xff0000 and the pen style is Null, so only the fill is drawn.
            DataRow row = t.Rows.Add(255, -1, 0, (int)FSBrushStyle.Solid, 0xff0000, (int)FSPenStyle.Null, 1, DBNull.Value, DBNull.Value);
            using (var bmp = new Bitmap(40, 20))
            {
                Graphics g = Graphics.FromImage(bmp);
                g.Clear(Color.White);
                // FetchGraphics draws into the Rectangle given, which here is the whole 40×20
                // bitmap.
                JTStyleView.FetchGraphics(ref g, row, new Rectangle(0, 0, 40, 20));
                g.Dispose();
                // The sample is inset 4 pixels: the middle is filled red, the corner stays white.
                Assert.Equal(Color.FromArgb(255, 255, 0, 0).ToArgb(), bmp.GetPixel(20, 10).ToArgb());
                // The pixel (1,1) lies inside the 4-pixel margin, so nothing is drawn there.
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
            }
        }

        [Fact]
        public void StyleEditorSavesTheDiagonalHatchItShows()
        {
            var style = FSMarkStyle.DefaultStyle;
            style.BrushStyle = FSBrushStyle.Hatched;
            style.BrushHatch = FSBrushHatch.BackwardDiagonal;
            using (var editor = new ISYStyleEditor())
            {
                editor.LoadStyle(style);
                // WindowParts.Field reads the editor's non-public control fields by name. A
                // renamed field breaks the test, not the editor.
                var first = WindowParts.Field<DevExpress.XtraEditors.CheckEdit>(editor, "diagonalHatch1");
                var second = WindowParts.Field<DevExpress.XtraEditors.CheckEdit>(editor, "diagonalHatch2");
                // A style with a BackwardDiagonal hatch shows with diagonalHatch1 checked after
                // LoadStyle.
                Assert.True(first.Checked);
                // The user picks the other diagonal and then the one shown at first (as a click does).
                second.Checked = true;
                // Setting Checked runs the editor's change handling, which writes ForwardDiagonal
                // into EditStyle.
                Assert.Equal(FSBrushHatch.ForwardDiagonal, editor.EditStyle.BrushHatch);
                first.Checked = true;
                Assert.Equal(FSBrushHatch.BackwardDiagonal, editor.EditStyle.BrushHatch);
            }
        }

        [Fact]
        public void StyleEditorKeepsTheBackgroundTransparentWhenItsBoxIsUnticked()
        {
            var style = FSMarkStyle.DefaultStyle;
            style.BackgroundMode = FSBackgroundMode.Opaque;
            style.BackgroundColor = 0xff0000;
            using (var editor = new ISYStyleEditor())
            {
                editor.LoadStyle(style);
                // Show, Refresh and DoEvents create the form's window handles and let pending
                // messages run before the box is changed.
                editor.Show();
                var box = WindowParts.Field<DevExpress.XtraEditors.CheckEdit>(editor, "useBackColor");
                box.Refresh();
                System.Windows.Forms.Application.DoEvents();
                // The user unticks the background box while the picker shows red.
                box.Checked = false;
                Assert.Equal(FSBackgroundMode.Transparent, editor.EditStyle.BackgroundMode);
                Assert.False(box.Checked);
            }
        }

        [Fact]
        public void CadServiceStartsTheEngineWithTheProgramsHostServices()
        {
            var service = new cCadService();
            // Creating cCadService installs a HostAppServ as the engine's current host services.
            Assert.IsType<HostAppServ>(HostApplicationServices.Current);
            // A style sheet that is nowhere is not found.
            Assert.Equal("", ((HostAppServ)HostApplicationServices.Current).FindFile("nowhere.ctb", null, FindFileHint.Default));
            service.Dispose();
            // A second Dispose must not throw; the test fails if it does.
            service.Dispose();
        }

        [Fact]
        public void TriStateFlagFromValues()
        {
            Assert.Equal(FSTriStateFlagValue.Indefinite, FSConvert.ToTriState(DBNull.Value).Value);
            // DBNull and an empty string both give Indefinite; "1" gives True and the bool false
            // gives False.
            Assert.Equal(FSTriStateFlagValue.Indefinite, FSConvert.ToTriState("").Value);
            Assert.Equal(FSTriStateFlagValue.True, FSConvert.ToTriState("1").Value);
            Assert.Equal(FSTriStateFlagValue.False, FSConvert.ToTriState(false).Value);
        }

        [Fact]
        public void PlotStyleTableIsFoundBesideTheDrawing()
        {
            // A GUID in format "N" (32 hex digits, no hyphens) gives each run its own folder.
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "galdevik-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            try
            {
                string table = System.IO.Path.Combine(dir, "monochrome.ctb");
                // The file is empty because only its presence in the folder counts.
                System.IO.File.WriteAllText(table, "");
                var db = new Database(false, true);
                // The database is pointed at plan.dwg in the same folder; that folder is where
                // FindFile looks for a table named without a folder.
                db.ReadDwgFile(System.IO.Path.Combine(dir, "plan.dwg"), FileOpenMode.OpenForReadAndReadShare, false, "");
                var host = new HostAppServ(new Teigha.Runtime.Services());
                // The drawing names its table without a folder; it is looked for beside the drawing.
                Assert.Equal(table, host.FindFile("monochrome.ctb", db, FindFileHint.Default));
                // An empty name finds nothing and returns an empty string.
                Assert.Equal("", host.FindFile("", db, FindFileHint.Default));
            }
            finally
            {
                // The folder and everything in it are deleted even when an assert fails.
                System.IO.Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TitleBlockHasALinePerProperty()
        {
            using (var bmp = new Bitmap(400, 200))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                var props = new System.Collections.Generic.Dictionary<string, string> { { "Bygning", "A" } };
                float withOne;
                using (var title = new TitleRenderer("Etasjeplan", props, g))
                    withOne = title.Height;
                props.Add("Etasje", "1");
                using (var title = new TitleRenderer("Etasjeplan", props, g))
                {
                    Assert.True(title.Height > withOne);
                    // Render at the origin must complete without throwing once the height has been
                    // measured.
                    title.Render(0, 0);
                }
                using (var empty = new TitleRenderer(null, null, g))
                    Assert.Equal(0f, empty.Height);
            }
        }

        [Fact]
        public void RendererWithoutADrawingMapsAndMarksNothing()
        {
            using (var renderer = new DrawingRenderer(null))
            {
                double x, y;
                // With no model, ViewToWorld returns false and sets x to 0.0.
                Assert.False(renderer.ViewToWorld(100, 50, out x, out y));
                Assert.Equal(0.0, x);
                Assert.Throws<InvalidOperationException>(() => renderer.AddHilite("2A", new Pen(Color.Red), null));
                // Both AddHilite overloads, the pen one and the brush one with a text and a
                // number, throw while there is no drawing. The brush is cloned so the call gets
                // its own object and not the shared system brush.
                Assert.Throws<InvalidOperationException>(() => renderer.AddHilite("2A", Brushes.Red.Clone() as Brush, "Rom 1", 0));
                Assert.Equal(0, renderer.CadSelectionCount);
            }
        }

        [Fact]
        public void RendererShowsADrawingAndMapsPixelsToIt()
        {
            var renderer = new DrawingRenderer(null);
            // The 200×100 size puts the middle pixel at (100,50).
            renderer.Size = new Size(200, 100);
            using (DrawingModel model = OpenDrawing(Room(0, 0, 10, 10)))
            {
                renderer.Model = model;
                double x, y;
                // The middle of the view is the view's target, the drawing's origin here.
                Assert.True(renderer.ViewToWorld(100, 50, out x, out y));
                // The last argument compares to 6 decimal places, which allows for rounding in the
                // view transform.
                Assert.Equal(0.0, x, 6);
                Assert.Equal(0.0, y, 6);
                // Pixel rows grow downwards, drawing Y upwards.
                renderer.ViewToWorld(200, 0, out x, out y);
                // The pixel (200,0) is the top-right corner, so both world coordinates are
                // positive, since pixel rows grow downward.
                Assert.True(x > 0 && y > 0);
                // Closing the drawing and the renderer releases the device context they drew on.
                renderer.Model = null;
                renderer.Dispose();
            }
        }
    }
}
