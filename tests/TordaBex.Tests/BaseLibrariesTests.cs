/*
 * Runs library code that needs no database: LanviVan's thumbnails, file types, stream bytes and
 * EXIF reading; FDVLib's bearing and axis geometry, search operators and conditions, working-day
 * durations, number parsing and decision-chart line ends; SQL fragments of each dialect; JTLib's
 * CSV reader; Documents' mapping between rows and models; and WelriLix's image resources. Tests
 * that change static database settings or the thread culture save the old values first and put
 * them back in finally. Each expected number is worked from its inputs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// Jobs of the base libraries (LanviVan, FDVLib, JTLib, JobPlanGeneration, Documents) that run
    /// without a database, and the rules they rest on. The SQL builders read the static provider
    /// settings, so the tests that change them run one after another in this class and put them back.
    /// </summary>
    public class BaseLibrariesTests
    {
        // ---- LanviVan: thumbnails of stored images ----

        [Fact]
        public void ThumbnailOfAnImageIsAJpegAHundredPixelsOnItsLongSide()
        {
            using (var img = new Bitmap(400, 300))
            {
                // The name ends in an upper-case .JPG and is still taken as an image.
                byte[] thumb = LanviVan.cTHBEvents.createThumbnail(@"C:\bilder\Fasade.JPG", img);

                Assert.NotNull(thumb);
                using (var ms = new MemoryStream(thumb))
                using (var back = Image.FromStream(ms))
                {
                    // The bytes are decoded again, and the format is compared by its Guid.
                    Assert.Equal(ImageFormat.Jpeg.Guid, back.RawFormat.Guid);
                    // The long side, 400, becomes 100: a factor of 0.25, so the 300 side becomes
                    // 75.
                    Assert.Equal(new Size(100, 75), back.Size);
                }
            }
        }

        [Fact]
        public void ThumbnailKeepsTheRatioOfAPortraitImage()
        {
            using (var img = new Bitmap(300, 600))
            using (var thb = LanviVan.cTHBEvents.createTHB(img))
            {
                // On a portrait image the height is the long side: 600 → 100 is a factor of 1/6,
                // so the width 300 becomes 50.
                Assert.Equal(new Size(50, 100), thb.Size);
            }
        }

        [Fact]
        public void OnlyImageFilesGetAThumbnailButUpdateAlwaysMakesOne()
        {
            using (var img = new Bitmap(40, 20))
            {
                // Only the name's extension decides. PDF, ICO and a name without an extension all
                // give null.
                Assert.Null(LanviVan.cTHBEvents.createThumbnail("rapport.pdf", img));
                Assert.Null(LanviVan.cTHBEvents.createThumbnail("ikon.ico", img));
                Assert.Null(LanviVan.cTHBEvents.createThumbnail("uten_endelse", img));
                // UpdateThumbnail is given no file name and returns a thumbnail anyway.
                Assert.NotNull(LanviVan.cTHBEvents.updateThumbnail(img));
            }
        }

        [Fact]
        public void FileTypeIsNamedByItsExtensionInAnyCase()
        {
            // "jpg" and "JPEG" name the same type, and case is ignored.
            Assert.Equal("JPEG Image", LanviVan.cUtil.GetFileType("jpg"));
            Assert.Equal("JPEG Image", LanviVan.cUtil.GetFileType("JPEG"));
            Assert.Equal("Tag Image", LanviVan.cUtil.GetFileType("tif"));
            Assert.Equal("Microsoft Excel Document", LanviVan.cUtil.GetFileType("Xlsx"));
            Assert.Equal("Adobe Acrobat Document", LanviVan.cUtil.GetFileType("pdf"));
            // Unknown extensions come back as given, null too.
            Assert.Equal("Dwg", LanviVan.cUtil.GetFileType("Dwg"));
            // A null extension comes back as null.
            Assert.Null(LanviVan.cUtil.GetFileType(null));
        }

        [Fact]
        public void BytesOfAStreamAreReadFromItsStartWhereverItStands()
        {
            var ms = new MemoryStream(new byte[] { 1, 2, 3, 4 });
            ms.Position = 3;
            // The stream stands at position 3, yet all four bytes come back.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, LanviVan.cUtil.GetByteFromMS(ms));
        }

        [Fact]
        public void BytesOfAFileAreReadWhole()
        {
            // GetTempFileName makes an empty file. It is filled here and deleted in finally.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, new byte[] { 9, 8, 7 });
                Assert.Equal(new byte[] { 9, 8, 7 }, LanviVan.cUtil.GetByteFromPath(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AnImageWithoutExifShowsEmptyMetadata()
        {
            var ms = new MemoryStream();
            using (var img = new Bitmap(20, 10))
            {
                // A PNG saved from a new Bitmap carries no EXIF data.
                img.Save(ms, ImageFormat.Png);
            }
            // The stream is rewound before the reader reads it.
            ms.Position = 0;
            var reader = new LanviVan.cMetadataReader(ms);
            // Missing tags give empty strings, not null.
            Assert.Equal("", reader.GetMake());
            Assert.Equal("", reader.GetOrientation());
            Assert.Equal("", reader.GetDateTimeOriginal());
            Assert.Equal("", reader.GetExposureTime());
            reader.Dispose();
        }

        // ---- FDVLib: calculations of the measuring points ----

        [Fact]
        public void ProfileAngleIsTheBearingFromTheFirstPointToTheSecond()
        {
            // The constructor is given null. These calculations are called on the object without
            // anything else passed in.
            var calc = new FDVLib.cCalculateValues(null);
            // The angle is a bearing, measured clockwise from the positive y axis: (1,1) is 45 and
            // (1,−1) is 135.
            Assert.Equal(45, calc.FinnProfilVinkel(0, 0, 1, 1), 6);
            Assert.Equal(135, calc.FinnProfilVinkel(0, 0, 1, -1), 6);
            Assert.Equal(225, calc.FinnProfilVinkel(0, 0, -1, -1), 6);
            Assert.Equal(315, calc.FinnProfilVinkel(0, 0, -1, 1), 6);
        }

        [Fact]
        public void ProfileAngleAlongTheAxes()
        {
            var calc = new FDVLib.cCalculateValues(null);
            Assert.Equal(0, calc.FinnProfilVinkel(5, 5, 5, 9), 6);
            Assert.Equal(180, calc.FinnProfilVinkel(5, 5, 5, 1), 6);
            Assert.Equal(90, calc.FinnProfilVinkel(5, 5, 8, 5), 6);
            Assert.Equal(270, calc.FinnProfilVinkel(5, 5, 2, 5), 6);
            // Two equal points give 0.
            Assert.Equal(0, calc.FinnProfilVinkel(5, 5, 5, 5), 6);
        }

        [Fact]
        public void CoordinatesAreTurnedIntoTheAxesOfTheDam()
        {
            var calc = new FDVLib.cCalculateValues(null);
            double x = 0, y = 0;
            // A point on the dam's axis lies on it at its distance from the origin.
            calc.ConvertCoordinates(3, 4, ref x, ref y, calc.FinnProfilVinkel(0, 0, 3, 4));
            Assert.Equal(0, x, 6);
            Assert.Equal(5, y, 6);
            // With the axis pointing east, a point to the north lies to its left.
            calc.ConvertCoordinates(0, 2, ref x, ref y, 90);
            Assert.Equal(-2, x, 6);
            Assert.Equal(0, y, 6);
            // With no angle the point keeps its coordinates.
            calc.ConvertCoordinates(3, 4, ref x, ref y, 0);
            Assert.Equal(3, x, 6);
            Assert.Equal(4, y, 6);
        }

        // ---- FDVLib: building search conditions ----

        [Fact]
        public void SearchValueOperatorIsTakenOffTheValue()
        {
            string v = "<>Oslo";
            // The operator is removed from the ref value and returned.
            Assert.Equal("<>", FDVLib.cFunctions.GetWhereOperator(ref v));
            Assert.Equal("Oslo", v);

            v = ">= 10";
            Assert.Equal(">=", FDVLib.cFunctions.GetWhereOperator(ref v));
            // The space after ">=" is trimmed too.
            Assert.Equal("10", v);

            v = "<5";
            Assert.Equal("<", FDVLib.cFunctions.GetWhereOperator(ref v));
            Assert.Equal("5", v);

            v = "Bergen";
            // Without an operator "=" is returned and the value is unchanged.
            Assert.Equal("=", FDVLib.cFunctions.GetWhereOperator(ref v));
            Assert.Equal("Bergen", v);
        }

        [Fact]
        public void WildcardsTurnEqualityIntoLike()
        {
            string v = "Os%";
            // "%" or "_" with plain equality gives "like"; with "<>" it gives "not like".
            Assert.Equal("like", FDVLib.cFunctions.GetWhereOperator(ref v));
            v = "<>B_rgen";
            Assert.Equal("not like", FDVLib.cFunctions.GetWhereOperator(ref v));
            Assert.Equal("B_rgen", v);
            // A wildcard does not change a comparison.
            v = ">A%";
            Assert.Equal(">", FDVLib.cFunctions.GetWhereOperator(ref v));
        }

        [Fact]
        public void ConditionsStartingWithAColonAreGivenSql()
        {
            // After a colon the rest is used as the condition itself, and the field and type are
            // ignored.
            Assert.Equal("a = b", FDVLib.cFunctions.BuildCondition("felt", "varchar", ":a = b"));
            // With type "sql" the field text is a template: "p_value_p" is replaced by the value
            // upper-cased, so "os" becomes "OS".
            Assert.Equal("upper(navn) like 'OS%'", FDVLib.cFunctions.BuildCondition("upper(navn) like 'p_value_p%'", "sql", "os"));
        }

        [Fact]
        public void ADateRangeSearchComparesBothDates()
        {
            // Two dates joined by "AND" give a condition with both quoted dates and no like.
            string where = FDVLib.cFunctions.BuildCondition("dato", "date", "01.01.2024 AND 12.12.2024");
            Assert.DoesNotContain(" like ", where);
            Assert.Contains("'01.01.2024'", where);
            Assert.Contains("'12.12.2024'", where);
        }

        [Fact]
        public void JobDurationCountsWorkdaysOnly()
        {
            // Friday 6 December 2024 to Tuesday 10 December: Friday, Monday and Tuesday.
            Assert.Equal(3, FDVLib.cFunctions.FindActualJobDuration(new DateTime(2024, 12, 6), new DateTime(2024, 12, 10)));
            // Monday 9 December alone counts 1. Saturday 7 to Sunday 8 counts 0.
            Assert.Equal(1, FDVLib.cFunctions.FindActualJobDuration(new DateTime(2024, 12, 9), new DateTime(2024, 12, 9)));
            Assert.Equal(0, FDVLib.cFunctions.FindActualJobDuration(new DateTime(2024, 12, 7), new DateTime(2024, 12, 8)));
        }

        [Fact]
        public void TotalJobDurationAddsTheWeekendDaysItSpans()
        {
            // Three days from Thursday 5 December 2024 reach over Saturday and Sunday.
            Assert.Equal(5, FDVLib.cFunctions.FindTotalJobDuration(3, new DateTime(2024, 12, 5)));
            // Three days from Monday 2 December end on Wednesday, so no weekend is added. Zero
            // working days still give one day.
            Assert.Equal(3, FDVLib.cFunctions.FindTotalJobDuration(3, new DateTime(2024, 12, 2)));
            Assert.Equal(1, FDVLib.cFunctions.FindTotalJobDuration(0, new DateTime(2024, 12, 2)));
        }

        [Fact]
        public void DecimalTextIsReadWithCommaOrPoint()
        {
            Assert.Equal(3.5, FDVLib.Extensions.ConvertStringIndependentlyToDouble("3,5"));
            Assert.Equal(3.5, FDVLib.Extensions.ConvertStringIndependentlyToDouble("3.5"));
            // A value with both comma and point cannot be read and throws.
            Assert.Throws<FormatException>(() => FDVLib.Extensions.ConvertStringIndependentlyToDouble("1,234.5"));
            // Text of whitespace only gives null. An empty string gives the supplied default.
            Assert.Null(FDVLib.Extensions.NullIfEmptyOrWhiteSpace("  "));
            Assert.Equal("x", FDVLib.Extensions.NullOrEmptyDefaultString("", "x"));
        }

        [Fact]
        public void EquipmentWithoutANumericIdHasNoIfcObjects()
        {
            // The id goes into SQL text, so anything but a whole number is turned away before the
            // database is asked.
            string path = "uendret.ifc";
            Assert.Empty(FDVLib.GuidFinder.FindGuidForEquipmentObject("12 or 1=1", ref path));
            // The path passed by ref is left as it was.
            Assert.Equal("uendret.ifc", path);
        }

        // ---- FDVLib: the decision chart's connector lines ----

        static FDVLib.cDecisionElement Box(string id, string type, string yesExit, string noExit, int x, int y, int width, int height)
        {
            // A one-row table with the columns cDecisionElement reads. The text column's name ends
            // in cStartData.LangSuffix.
            var t = new DataTable();
            foreach (string c in new[] { "id", "tekst_" + FDVLib.cStartData.LangSuffix, "obj_type", "obj_verdikode", "ja_id", "nei_id", "ja_utgang", "nei_utgang", "oversikt", "startboks", "hoyde", "bredde", "koord_x", "koord_y" })
            {
                t.Columns.Add(c, typeof(object));
            }
            // Values follow the column order, so height comes before width here even though the
            // parameters list width first.
            t.Rows.Add(id, "Boks " + id, type, "", "", "", yesExit, noExit, "", "", height, width, x, y);
            return new FDVLib.cDecisionElement(t.Rows[0]);
        }

        [Fact]
        public void DecisionLinesRunFromTheExitSideToTheNextBox()
        {
            // The question box is at (100,50), 80 wide and 40 high. Its yes exit is "V" and its no
            // exit is "H".
            var question = Box("1", "SPM", "V", "H", 100, 50, 80, 40);
            question.YesElement = Box("2", "SPM", "V", "V", 90, 150, 100, 30);
            question.NoElement = Box("3", "SPM", "V", "V", 300, 45, 60, 50);

            // Yes goes down from the bottom centre to the top centre of the box below.
            Assert.Equal(140, question.YesStartXCoordinate);
            // The start x is the centre, 100 + 80/2 = 140; the start y is the bottom, 50 + 40 =
            // 90.
            Assert.Equal(90, question.YesStartYCoordinate);
            // The target's centre is 90 + 100/2 = 140, and its top is 150.
            Assert.Equal(140, question.YesStopXCoordinate);
            Assert.Equal(150, question.YesStopYCoordinate);
            // No goes out from the right side's middle to the left side's middle of the next box.
            Assert.Equal(180, question.NoStartXCoordinate);
            // The no line starts at the right side, 100 + 80 = 180, at mid height, 50 + 40/2 = 70.
            Assert.Equal(70, question.NoStartYCoordinate);
            Assert.Equal(300, question.NoStopXCoordinate);
            // It ends on the target's left side, x 300, at its mid height, 45 + 50/2 = 70.
            Assert.Equal(70, question.NoStopYCoordinate);
            // These equal the question's centre, (140, 70).
            Assert.Equal(140, question.MidpointWidth);
            Assert.Equal(70, question.MidpointHeight);
        }

        [Fact]
        public void DecisionLinesMeetAJoinAtItsSideAndAreMissingWithoutATarget()
        {
            var box = Box("1", "SPM", "V", "x", 0, 0, 50, 20);
            // Without a target element, the line coordinates are −1.
            Assert.Equal(-1, box.YesStopXCoordinate);
            Assert.Equal(-1, box.NoStartXCoordinate);

            box.YesElement = Box("9", "KONK", "", "", 10, 100, 20, 20);
            // A KONK target is met at its left side (x 10) and mid height, 100 + 20/2 = 110, not
            // at its top centre.
            Assert.Equal(10, box.YesStopXCoordinate);
            Assert.Equal(110, box.YesStopYCoordinate);
        }

        // ---- SQL of both dialects (FDVLib, JobPlanGeneration) ----

        [Fact]
        public void SqlFragmentsFollowTheDatabaseType()
        {
            // All three static settings are saved, because each can change the fragments below.
            string saved = FDVLib.isyDBC.databasetype;
            string savedDebug = FDVLib.cDBFunctions.debugdbtype;
            string savedProvider = FDVLib.cStartData.DBProvider;
            try
            {
                FDVLib.cStartData.DBProvider = "OraOLEDB.Oracle";
                FDVLib.isyDBC.databasetype = "Oracle";
                FDVLib.cDBFunctions.debugdbtype = "";
                Assert.Equal("nvl(a,0)", FDVLib.isyDBC.isyNvl("a", "0"));
                Assert.Equal("to_number(to_char(forfdato, 'J'))", FDVLib.isyDBC.isyDateToInt("forfdato"));
                // The time 13:30 is dropped; the date is written as dd.mm.yyyy inside to_date.
                Assert.Equal("to_number(to_char(to_date('05.03.2024','dd.mm.yyyy'),'J'))", FDVLib.isyDBC.isyDateToInt(new DateTime(2024, 3, 5, 13, 30, 0)));
                Assert.Equal("to_date(d,'DD.MM.YYYY')", FDVLib.cDBFunctions.to_date("d", "'DD.MM.YYYY'"));

                FDVLib.isyDBC.databasetype = "SQLServer";
                FDVLib.cDBFunctions.debugdbtype = "SQLServer";
                Assert.Equal("isnull(a,0)", FDVLib.isyDBC.isyNvl("a", "0"));
                // The 'DD.MM.YYYY' format maps to convert style 104.
                Assert.Equal("convert(datetime,d, 104)", FDVLib.cDBFunctions.to_date("d", "'DD.MM.YYYY'"));
                // 'DDMMYYYY' text is rearranged by substring into yyyymmdd (year from 5, month
                // from 3, day from 1) and converted with style 112.
                Assert.Equal("convert(datetime, (substring(d, 5, 4) + substring(d, 3, 2) + substring(d, 1, 2)), 112)", FDVLib.cDBFunctions.to_date("d", "'DDMMYYYY'"));
                Assert.Equal("TIMESTAMP_FIELD", FDVLib.cDBFunctions.timestampfieldname());
            }
            finally
            {
                FDVLib.isyDBC.databasetype = saved;
                FDVLib.cDBFunctions.debugdbtype = savedDebug;
                FDVLib.cStartData.DBProvider = savedProvider;
            }
        }

        [Fact]
        public void SqlServerDateComparisonReadsTheSameInEveryCulture()
        {
            string savedDebug = FDVLib.cDBFunctions.debugdbtype;
            var savedCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                FDVLib.cDBFunctions.debugdbtype = "SQLServer";
                foreach (string culture in new[] { "en-US", "nb-NO" })
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(culture);
                    // The date is written as a yyyymmdd literal, with no time, whatever the
                    // culture. The field is cast to date so its time is ignored too.
                    Assert.Equal("cast(d as date)>='20240305'", FDVLib.cDBFunctions.CompareDates("d", new DateTime(2024, 3, 5, 13, 30, 0), ">="));
                }
            }
            finally
            {
                FDVLib.cDBFunctions.debugdbtype = savedDebug;
                System.Threading.Thread.CurrentThread.CurrentCulture = savedCulture;
            }
        }

        [Fact]
        public void JobPlanSqlFollowsItsProvider()
        {
            string savedProvider = JobPlanGeneration.Utilities.DatabaseHelp.DBProvider;
            string savedType = JobPlanGeneration.Utilities.DatabaseHelp.DatabaseType;
            try
            {
                JobPlanGeneration.Utilities.DatabaseHelp.DBProvider = "OraOLEDB.Oracle";
                JobPlanGeneration.Utilities.DatabaseHelp.DatabaseType = "Oracle";
                Assert.Equal("nvl(max(verdinr),0)", JobPlanGeneration.Utilities.DatabaseHelp.gardetoNvl("max(verdinr)", "0"));
                Assert.Equal("to_number(to_char(fravar_fra, 'J'))", JobPlanGeneration.Utilities.DatabaseHelp.gardetoDateToInt("fravar_fra"));
                Assert.Equal("to_number(to_char(to_date('31.12.2024','dd.mm.yyyy'),'J'))", JobPlanGeneration.Utilities.DatabaseHelp.gardetoDateToInt(new DateTime(2024, 12, 31)));

                JobPlanGeneration.Utilities.DatabaseHelp.DBProvider = "SQLServer";
                // Only DBProvider changed, while DatabaseType is still "Oracle". The Nvl fragment
                // follows the provider.
                Assert.Equal("isnull(max(verdinr),0)", JobPlanGeneration.Utilities.DatabaseHelp.gardetoNvl("max(verdinr)", "0"));
            }
            finally
            {
                JobPlanGeneration.Utilities.DatabaseHelp.DBProvider = savedProvider;
                JobPlanGeneration.Utilities.DatabaseHelp.DatabaseType = savedType;
            }
        }

        // ---- JTLib: reading CSV files ----

        [Fact]
        public void CsvLinesAreSplitIntoFields()
        {
            // Lines: a header, a quoted field holding the separator, an empty line, and a line
            // with two empty fields.
            var bytes = Encoding.UTF8.GetBytes("tag;dato;verdi\n\"A;1\";01.02.2024;3,5\n\nx;;\n");
            using (var reader = new JTLib.cCSVReader(new MemoryStream(bytes)) { Separator = ';' })
            {
                Assert.Equal(new[] { "tag", "dato", "verdi" }, reader.GetCSVLine());
                // The quotes are removed, and the ";" inside them stays in the field.
                Assert.Equal(new[] { "A;1", "01.02.2024", "3,5" }, reader.GetCSVLine());
                // An empty line gives an empty array. After the last line, the reader returns
                // null.
                Assert.Empty(reader.GetCSVLine());
                Assert.Equal(new[] { "x", "", "" }, reader.GetCSVLine());
                Assert.Null(reader.GetCSVLine());
            }
        }

        // ---- Documents: rows from models and models from rows ----

        [Fact]
        public void DocumentsAreReadFromRowsByTheirColumnMapping()
        {
            var table = new DataTable();
            table.Columns.Add("objectid", typeof(int));
            table.Columns.Add("dok_tittel", typeof(string));
            table.Columns.Add("dok_filnavn", typeof(string));
            table.Columns.Add("dok_kategori", typeof(string));
            table.Columns.Add("doc_id", typeof(int));
            table.Columns.Add("image_id", typeof(int));
            table.Rows.Add(7, "Plantegning", "plan.pdf", "TEGNING", 12, 0);

            // DocumentsMapping ties each column to a property: dok_tittel to Name, doc_id to
            // DocumentID, and so on.
            var docs = Documents.Database.ExtensionMethods.ToList<Documents.Model.Document>(table, Documents.Database.DatabaseMappings.DocumentsMapping());

            var doc = Assert.Single(docs);
            Assert.Equal(7, doc.Objectid);
            Assert.Equal("Plantegning", doc.Name);
            Assert.Equal("plan.pdf", doc.FileName);
            Assert.Equal("TEGNING", doc.DocumentCategory);
            Assert.Equal(12, doc.DocumentID);
            // A 0 read from a row stays 0, unlike the writing rule below.
            Assert.Equal(0, doc.ImageID);
        }

        [Fact]
        public void UnsetValuesAreWrittenAsDbNull()
        {
            var table = new DataTable();
            table.Columns.Add("d", typeof(DateTime));
            table.Columns.Add("i", typeof(int));
            table.Columns.Add("s", typeof(string));
            table.Columns.Add("b", typeof(string));
            DataRow row = table.NewRow();

            Documents.Database.ExtensionMethods.SetDataCell(row, "d", DateTime.MinValue);
            Documents.Database.ExtensionMethods.SetDataCell(row, "i", 0);
            Documents.Database.ExtensionMethods.SetDataCell(row, "s", "");
            Documents.Database.ExtensionMethods.SetDataCell(row, "b", false, true);
            // DateTime.MinValue, 0, "" and false (with the flag set) are all written as DBNull.
            Assert.All(row.ItemArray, v => Assert.Equal(DBNull.Value, v));

            // A nullable int set to 0 is written as 0, not DBNull.
            Documents.Database.ExtensionMethods.SetDataCell(row, "i", (int?)0);
            Documents.Database.ExtensionMethods.SetDataCell(row, "b", true, true);
            Assert.Equal(0, row["i"]);
            // True with the flag set is written as "J".
            Assert.Equal("J", row["b"]);
        }

        [Fact]
        public void PicturesAreFoundByNameInTheirCollectionAndIconsComeBackAsBitmaps()
        {
            // An instance is created before the static getters are used, and then discarded.
            new WelriLix.cFDVImageRes();

            // "Bold" stands in the toolbar collection, "RedF" under its index in the icon index.
            Assert.IsType<Bitmap>(WelriLix.cFDVImageRes.GetJTImage("Bold"));
            Assert.IsType<Icon>(WelriLix.cFDVImageRes.GetJTIcon("Bold"));
            Assert.IsType<Icon>(WelriLix.cFDVImageRes.GetJTIcon("RedF"));
            Assert.NotNull(WelriLix.cFDVImageRes.GetJTImage("RedF"));
            // An unknown name gives null.
            Assert.Null(WelriLix.cFDVImageRes.GetJTImage("NoSuchPicture"));
        }
    }
}
