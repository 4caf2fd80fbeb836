/*
 * Drives the running program through BehindLicence and the User and WindowParts helpers, then
 * checks what a user would see: a day's print preview, the main window's title, two drop-downs of
 * a new voucher, the pixels a key-figure chart paints, and a grid check box clicked through posted
 * mouse messages. Rows a test needs are written first, through one lazily made cDBConn or through
 * RunSQLCommand. Each test opens its own start and disposes it before its last database checks.
 * The nested Answering calls handle windows in the order the program opens them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using JTDBConn;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The stand-in's controls as a user meets them, and the windows' titles.
    /// </summary>
    public class ControlsAndTitlesTests
    {
        /// <summary>
        /// Connection shared by every test in the class; null until Conn is first read.
        /// </summary>
        static cDBConn conn;

        static cDBConn Conn
        {
            get
            {
                // Called on every read so the database is running before the first connection is
                // made and before each later use.
                DatabaseStandIn.EnsureStarted();
                // The ?? assignment makes the connection on the first read only; later reads
                // return the same instance.
                return conn ?? (conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider));
            }
        }

        /// <summary>The start mode PrintMyDay: the preview prints each order once.</summary>
        [Fact]
        public void PrintMyDayPrintsEachOrderOnce()
        {
            // The count at the end searches the preview for this exact upper-cased text, so the
            // job's name must be written in that form.
            string today = DatabaseStandIn.NewKey("AO ").ToUpper();
            // The job is planned for today at 10:00, so it falls inside the day that the start
            // mode prints.
            DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", DatabaseStandIn.NewNumber(), "navn", "varchar2", today, "systemstatus", "varchar2", "P",
                "plan_dato", "date", DateTime.Today.AddHours(10), "ansv_utf", "varchar2", "Databasens eier");
            // Stays null unless the preview reader's callback receives text, which the "no
            // preview" assertion catches.
            string document = null;
            // Disposing the start ends the run before the checks; an empty Prompts list means no
            // message came up while printing.
            using (var start = BehindLicence.Open(BehindLicence.PreviewReader(text => document = text), "PrintMyDay"))
                Assert.Empty(start.Prompts);
            Assert.True(document != null, "no preview");
            // Regex.Escape matches the key literally; a count of 0 means the order is missing and
            // 2 means it was printed twice; the whole document is the failure message.
            Assert.True(Regex.Matches(document, Regex.Escape(today)).Count == 1, document);
        }

        /// <summary>The main window's title is the program's name, which the start gives both layers.</summary>
        [Fact]
        public void MainWindowHasTheProgramsTitle()
        {
            // JTAppMainName from the start data is compared with the main form's Text.
            using (var start = BehindLicence.Open("FENRIVIO"))
                Assert.Equal(FDVLib.cStartData.JTAppMainName, start.Form.Text);
        }

        /// <summary>
        /// A new voucher (Bestillinger's "Nytt bilag"): the arrows of "Sendes til" and of the date drop
        /// their list and calendar whole (the drop-down as large as its content, the list's row within
        /// its edge, the calendar's whole month).
        /// </summary>
        [Fact]
        public void VoucherDropDownsOpenWhole()
        {
            // The new voucher is reached as a user would: module, tree node, then the tree's
            // New_Invoice menu; User.Window returns the window this opens.
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Bestillinger");
                User.Node(main, "Bestillinger");
                User.Menu(User.Tree(main), "New_Invoice");
                var window = User.Window();
                // The finally closes the voucher even when an assertion fails, so the window does
                // not stay open.
                try
                {
                    // The same checks run on the "Sendes til" lookup and on the date field; Single
                    // fails if the name matches zero controls or more than one.
                    foreach (string field in new[] { "person_k_ga_til", "bilagsdato" })
                    {
                        var edit = WindowParts.All<DevExpress.XtraEditors.PopupBaseEdit>(window).Single(c => c.Name == field);
                        // The edit's only child Button is its drop arrow; pressing it should open
                        // the popup.
                        User.Press(WindowParts.All<Button>(edit).Single());
                        Assert.True(edit.IsPopupOpen, field);
                        // The private field "dropDown" holds the popup; its first item hosts the
                        // content control being measured.
                        var dropDown = WindowParts.Field<ToolStripDropDown>(edit, "dropDown");
                        var content = ((ToolStripControlHost)dropDown.Items[0]).Control;
                        // Each side is checked separately: content 200×150 in a 180×150 drop-down
                        // fails on width alone.
                        Assert.True(dropDown.Width >= content.Width && dropDown.Height >= content.Height, field + ": " + dropDown.Size + " < " + content.Size);
                        // Its top (the calendar's month-name strip) within the drop-down, not above its edge.
                        Assert.True(content.Left >= 0 && content.Top >= 0, field + " at " + content.Location);
                        // The recipient field drops a ListView and the date field a MonthCalendar;
                        // the cast in the else branch throws for any other content.
                        var list = content as ListView;
                        if (list != null)
                        {
                            // Reads the second column of every row, so the list must hold exactly
                            // one row, reading "Databasens eier".
                            Assert.Equal(new[] { "Databasens eier" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                            // The first row's bottom must lie inside the client area, or the user
                            // would have to scroll to see it.
                            Assert.True(list.GetItemRect(0).Bottom <= list.ClientSize.Height, "the row is below the list's edge: " + list.GetItemRect(0) + " in " + list.ClientSize);
                        }
                        else
                            Assert.True(content.Width >= ((MonthCalendar)content).SingleMonthSize.Width, "calendar " + content.Size);
                        // Closing the popup before the next field means each pass starts with no
                        // popup open.
                        edit.CancelPopup();
                    }
                }
                finally { window.Close(); }
            }
        }

        /// <summary>
        /// The key figures' chart (Måltall) draws the type's view, bars, one per status: much of the
        /// plot is the series' colour, where a line of points leaves it thin.
        /// </summary>
        [Fact]
        public void KpiChartDrawsBars()
        {
            string status = DatabaseStandIn.NewKey("S");
            // One AOSTATUS key figure with value 5, labelled with the fresh status in both
            // languages.
            DatabaseStandIn.Insert(Conn, "jtmaltall", "mttype", "varchar2", "AOSTATUS", "verdi_tekst_no", "varchar2", status, "verdi_tekst_en", "varchar2", status, "verdi_tall", "double", 5.0);
            using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    // Single fails if the Måltall module shows zero charts or more than one.
                    var chart = WindowParts.All<GarnoVan.cJTKPIChart>(User.Module((SeldaNex.ISYMain)start.Form, "Måltall").ControlContainer).Single();
                    // Undocked and sized to match the bitmap, so the paint covers exactly the
                    // 400×300 pixels that are counted.
                    chart.Dock = DockStyle.None;
                    chart.Size = new System.Drawing.Size(400, 300);
                    using (var bmp = new System.Drawing.Bitmap(400, 300))
                    {
                        // (What the chart paints, as it paints the screen.)
                        using (var g = System.Drawing.Graphics.FromImage(bmp))
                            typeof(Control).GetMethod("OnPaint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(chart, new object[] { new PaintEventArgs(g, new System.Drawing.Rectangle(0, 0, 400, 300)) });
                        // Counts pixels of exactly the SteelBlue series colour.
                        int bar = 0;
                        for (int x = 0; x < 400; x++)
                            for (int y = 0; y < 300; y++)
                                if (bmp.GetPixel(x, y).ToArgb() == System.Drawing.Color.SteelBlue.ToArgb()) bar++;
                        // The threshold is 400 × 300 / 20 = 6000 pixels, a twentieth of the plot,
                        // which filled bars pass and a thin line of points does not.
                        Assert.True(bar > 400 * 300 / 20, bar + " pixels of the bars");
                    }
                // Removes the inserted row by its unique text; RunSQLCommand must answer "OK".
                Assert.Equal("OK", FDVLib.HelpClasses.RunSQLCommand("delete from jtmaltall where verdi_tekst_no = '" + status + "'"));
            }
        }

        /// <summary>
        /// A new contract's tenants grid (the property card's contracts, New): its Betaler cell is a
        /// check box, and the user's click on it, saved as the window closes, makes the tenant the payer.
        /// </summary>
        [Fact]
        public void TenantIsTickedAsPayer()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                // Fresh keys for the property, lease status and lease type, and a fresh id for the
                // tenant, so the final query finds only this test's lease.
                string pro = DatabaseStandIn.NewKey("P"), status = DatabaseStandIn.NewKey("S"), type = DatabaseStandIn.NewKey("T");
                int tenant = DatabaseStandIn.NewNumber();
                // Property, active status with invoice_flag -1, lease type and tenant are inserted
                // before the card opens; each statement must return "OK".
                foreach (string sql in new[] {
                    "insert into pro (pro_code, name, objid) values ('" + pro + "', 'Eiendom " + pro + "', " + DatabaseStandIn.NewNumber() + ")",
                    "insert into leastatus (lea_status, description, invoice_flag) values ('" + status + "', 'Aktiv " + status + "', -1)",
                    "insert into leatype (lea_type, description) values ('" + type + "', 'Utleie')",
                    "insert into ecorep (ecorep_id, rep_ident, name) values (" + tenant + ", 'R" + tenant + "', 'Leietaker " + tenant + "')" })
                    Assert.Equal("OK", FDVLib.HelpClasses.RunSQLCommand(sql));
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                // Opens the new property by its code under "Alle eiendommer"; the card taken is
                // the first one not yet disposed.
                User.Node(main, "Alle eiendommer", pro);
                var card = WindowParts.All<QuadaNix.EiendomUI>(User.Explorer(main)).First(f => !f.IsDisposed);
                // Read from the inside out: the last argument presses the card's first link label,
                // and the handler works in the ribbon window that is not a cObjectWindow.
                start.Answering<QuadaNix.cJTRibbonFormWindow, int>(f => !(f is SeldaNex.cObjectWindow), f =>
                {
                    // The contracts grid is the private field "gridlease" of that window's
                    // property view.
                    var contracts = WindowParts.Field<QuadaNix.cJTDetailGridControl>(WindowParts.All<QuadaNix.EiendomUI>(f).First(), "gridlease");
                    // Handles the contract window that the contracts grid's New_LEALEASE tool
                    // opens.
                    start.Answering<SeldaNex.cObjectWindow, int>(g => true, g =>
                    {
                        // Description, type, status and start date are filled with the inserted
                        // keys, so the contract has what it needs to be saved.
                        User.Type(g, "description", "Kontrakt " + pro);
                        WindowParts.All<SeldaNex.cJTLookUpEdit>(g).First(c => c.Name == "lea_type").EditValue = type;
                        WindowParts.All<SeldaNex.cJTLookUpEdit>(g).First(c => c.Name == "lea_status").EditValue = status;
                        WindowParts.All<DevExpress.XtraEditors.DateEdit>(g).First(c => c.Name == "rent_start_date").EditValue = new DateTime(2026, 1, 1);
                        var tenants = WindowParts.All<QuadaNix.cJTDetailGridControl>(g).First(d => d.Name == "LEASEREP");
                        // NewRel adds a tenant row and focuses it; the tenant id is then set on
                        // the focused row.
                        User.Tool(tenants, "NewRel");
                        var view = (DevExpress.XtraGrid.Views.Base.ColumnView)tenants.MainView;
                        view.SetRowCellValue(view.FocusedRowHandle, "ecorep_id", tenant);
                        // The grid hosts exactly one DataGridView, and its row index is taken to
                        // be the view's focused row handle.
                        var table = WindowParts.All<DataGridView>(tenants).Single();
                        var cell = table.Rows[view.FocusedRowHandle].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == "Betaler");
                        Assert.IsType<DataGridViewCheckBoxCell>(cell);
                        var at = table.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
                        // Clicks the centre of the cell: a rectangle at (100, 20) sized 40×22 is
                        // clicked at (120, 31).
                        Click(table, at.X + at.Width / 2, at.Y + at.Height / 2);
                        // Closing the contract window brings up a message box; its Yes button,
                        // matched with the & removed, saves the contract as the window closes.
                        start.Answering<Form, int>(h => h.GetType().Name == "MessageBoxForm", h => WindowParts.All<Button>(h).First(b => b.Text.Replace("&", "") == "Yes").PerformClick(), () => { g.Close(); return 0; });
                    }, () => { User.Tool(contracts, "New_LEALEASE"); return 0; });
                    // The property window is closed once the contract window has been handled.
                    f.Close();
                }, () => { User.Press(WindowParts.All<SeldaNex.cJTLinkLabel>(card).First()); return 0; });
                start.CloseDialogs();
                // Joins every prompt, so any message the user would have seen fails the test and
                // is shown.
                Assert.Equal("", string.Join(" | ", start.Prompts));
                // Concatenation gives "-1|": pay_flag -1 for the ticked payer and an empty
                // contract_flag, for the lease linked to this property through leasepro.
                Assert.Equal("-1|", Convert.ToString(FDVLib.HelpClasses.GetDBText("select concat(r.pay_flag, '|', r.contract_flag) from leaserep r join leasepro p on p.lealease_id = r.lealease_id where p.pro_code = '" + pro + "'")));
            }
        }

        // The left mouse button pressed and let go at (x, y) of the control, as the display delivers it.
        static void Click(Control control, int x, int y)
        {
            // Both types are internal to the Windows Forms assembly, so they are found by name,
            // and PostMessage is picked by its (IntPtr, Msg, IntPtr, IntPtr) signature.
            Type xplat = typeof(Application).Assembly.GetType("System.Windows.Forms.XplatUI"), msg = typeof(Application).Assembly.GetType("System.Windows.Forms.Msg");
            var post = xplat.GetMethod("PostMessage", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            // Packs y into the high 16 bits and x into the low: (31 << 16) | 120 = 2031736; x and
            // y must each stay between 0 and 65535.
            var at = (IntPtr)((y << 16) | x);
            // The standard Windows left-button down message, with wParam 1 marking the left button
            // held, then the matching up message with no buttons held.
            post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x201), (IntPtr)1, at });
            post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x202), IntPtr.Zero, at });
            // DoEvents delivers the posted messages now, so the click has been handled before the
            // test goes on.
            Application.DoEvents();
        }
    }
}
