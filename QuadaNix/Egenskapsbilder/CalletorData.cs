/*
 * Shows, for one lease, the matching records held in a separate rental database, next to a local
 * summary, in five tabbed grids. The constructor builds a path editor, a fetch button and the
 * grids. All five grids share one DataSet. Each fetch reads the lease's local rows from leasepro,
 * leaseadd and leaserep, and follows their stored ids into the other source: either an Access file
 * or prefixed tables in the active database. It then rebuilds the DataSet's tables and points each
 * grid at one of them by table name. Table names and DataMember strings must therefore stay
 * identical.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;
using CommonLibraries.DatabaseManager;
using System.Drawing;
using SeldaNex;

namespace QuadaNix.Egenskapsbilder
{
    public class CalletorData: DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.TextEdit textEdit4;
        private DevExpress.XtraGrid.GridControl gridleie;
        private DevExpress.XtraGrid.GridControl gridtermin;
        private DevExpress.XtraGrid.GridControl gridenkeltfakt;
        private DevExpress.XtraGrid.GridControl gridkunde;
        private DevExpress.XtraGrid.GridControl gridsummary;
        /// <summary>
        /// Shared by every grid. Its tables are dropped and recreated on each successful fetch, so
        /// the grids only ever show the latest lease lookup.
        /// </summary>
        private DataSet _DataModel;
        /// <summary>
        /// Raw id from the caller. It is only used when it is non-empty and parses as a long;
        /// otherwise a fetch shows nothing new.
        /// </summary>
        private string lealease_id;
        public CalletorData(string in_lealease_id)
        {
            // Top strip holding the path editor and the fetch button.
            PanelControl panel = new PanelControl();
            panel.Dock = DockStyle.Top;

            lealease_id = in_lealease_id;

            textEdit4 = new DevExpress.XtraEditors.TextEdit();
            // A configured CalletorDebugDB path overrides the default Access file; the user can
            // still edit the path before fetching.
            string filename = cStartData.GetJTParameter("CalletorDebugDB");
            if (filename != null && filename.Length > 0)
            {
                textEdit4.EditValue = filename;
            }
            else
            {
                textEdit4.EditValue = @"C:\kundedata\demo\Calletor25Mars2015.mdb";
            }
            textEdit4.Location = new System.Drawing.Point(10, 10);
            textEdit4.Name = "textEdit4";
            textEdit4.Width = 300;
            textEdit4.TabIndex = 17;
            panel.Controls.Add(textEdit4);

            Control outerpanel = new cJTPanelControl();
            outerpanel.Dock = DockStyle.Top;
            outerpanel.Height = 50;
            cJTButton btn_ok = new cJTButton();
            btn_ok.Size = new Size(130, 30);
            btn_ok.Text = "Hent Okerdata";
            btn_ok.Location = new Point(320, 10);
            btn_ok.Click += this.btn_ok_Click;
            panel.Controls.Add(btn_ok);

            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;

            // Every grid is bound to the same DataSet. No grid gets a DataMember until the first
            // fetch, so all grids start empty.
            _DataModel = new DataSet();
            gridleie = new DevExpress.XtraGrid.GridControl();
            gridleie.Dock = DockStyle.Fill;
            gridleie.DataSource = _DataModel;
            DevExpress.XtraGrid.Views.Grid.GridView gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            // With auto column width off, each column keeps its own width and the view scrolls
            // sideways. Wide source tables then stay readable instead of being squeezed into the
            // form width.
            gridView1.OptionsView.ColumnAutoWidth = false;
            gridleie.MainView = gridView1;
            TabPage page = new TabPage("Leie");
            page.Controls.Add(gridleie);
            tabs.TabPages.Add(page);

            gridtermin = new DevExpress.XtraGrid.GridControl();
            gridtermin.Dock = DockStyle.Fill;
            gridtermin.DataSource = _DataModel;
            DevExpress.XtraGrid.Views.Grid.GridView gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridView2.OptionsView.ColumnAutoWidth = false;
            gridtermin.MainView = gridView2;
            page = new TabPage("Terminbeløp");
            page.Controls.Add(gridtermin);
            tabs.TabPages.Add(page);

            gridenkeltfakt = new DevExpress.XtraGrid.GridControl();
            gridenkeltfakt.Dock = DockStyle.Fill;
            gridenkeltfakt.DataSource = _DataModel;
            DevExpress.XtraGrid.Views.Grid.GridView gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridView3.OptionsView.ColumnAutoWidth = false;
            gridenkeltfakt.MainView = gridView3;
            page = new TabPage("Enkeltfaktura");
            page.Controls.Add(gridenkeltfakt);
            tabs.TabPages.Add(page);

            gridkunde = new DevExpress.XtraGrid.GridControl();
            gridkunde.Dock = DockStyle.Fill;
            gridkunde.DataSource = _DataModel;
            DevExpress.XtraGrid.Views.Grid.GridView gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridView4.OptionsView.ColumnAutoWidth = false;
            gridkunde.MainView = gridView4;
            page = new TabPage("Kunde");
            page.Controls.Add(gridkunde);
            tabs.TabPages.Add(page);

            gridsummary = new DevExpress.XtraGrid.GridControl();
            gridsummary.Dock = DockStyle.Fill;
            gridsummary.DataSource = _DataModel;
            DevExpress.XtraGrid.Views.Grid.GridView gridView5 = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridView5.OptionsView.ColumnAutoWidth = false;
            gridsummary.MainView = gridView5;
            page = new TabPage("Fakturaoversikt");
            page.Controls.Add(gridsummary);
            tabs.TabPages.Add(page);


            // The Fill tab control is added before the Top panel so that the panel claims its
            // strip first and the tabs take the remaining space. Reversing the order lets the tabs
            // run under the panel.
            this.Controls.Add(tabs);
            this.Controls.Add(panel);
            this.Size = new System.Drawing.Size(1000, 1100);
            this.ClientSize = new System.Drawing.Size(1000,1100);
            this.StartPosition = FormStartPosition.CenterParent;
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        /// <summary>
        /// Picks a data source from the path box, checks its status, and then maps the lease's
        /// local rows to rows in that source. The mapping goes leasepro and leaseadd to rental and
        /// term tables, and leaserep to customer and summary tables. It then binds each grid to its
        /// table.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            DatabaseHandler CalletorDatabaseHandler;
            // Set only when this method opened its own Access handler. The shared active database
            // handler must stay open for the rest of the program.
            bool close = false;
            string prefix = "";

            // The literal "FENRIVIO" selects the main database instead of an Access file; its
            // migrated copies of the old tables carry the "calletor_" prefix, so every query and
            // DataMember below must use the same prefix.
            if (textEdit4.EditValue.ToString() == "FENRIVIO")
            {
                CalletorDatabaseHandler = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler;
                prefix = "calletor_";
            }
            else
            {
                CalletorDatabaseHandler = new DatabaseHandler(textEdit4.EditValue.ToString(), "OLEDB", "MSAccess");
                close = true;
            }

            if (CalletorDatabaseHandler.DatabaseStatus() != "OK")
            {
                // On a bad status only the message is shown. The grids keep their previous data,
                // and the handler is still closed below if it was opened here.
                MessageBox.Show(CalletorDatabaseHandler.DatabaseStatus());
            }
            else
            {
                // Mappe data i leasepro -> leie

                long leaseId;
                if (lealease_id.Length > 0 && long.TryParse(lealease_id, out leaseId))
                {
                    // The local lease tables are read through HelpClasses, not through the handler
                    // chosen above. These lookups are unaffected by the path box.
                    DataTable leasepro = HelpClasses.GetDataTable("select * from leasepro where lealease_id = " + leaseId.ToString());
                    DataTable leaseadd = HelpClasses.GetDataTable("select * from leaseadd where lealease_id = " + leaseId.ToString());
                    DataTable leaserep = HelpClasses.GetDataTable("select * from leaserep where lealease_id = " + leaseId.ToString());

                    // Tables are rebuilt rather than filled again, so rows from an earlier lease
                    // cannot mix in. Their names carry the same prefix as the queries and the
                    // DataMember values set at the end.
                    _DataModel.Tables.Clear();
                    DataTable leie = new DataTable(prefix + "dbo_leie");
                    _DataModel.Tables.Add(leie);
                    DataTable kunde = new DataTable(prefix + "dbo_tblkunde");
                    _DataModel.Tables.Add(kunde);
                    DataTable termin = new DataTable(prefix + "dbo_tblLeieTerminPris");
                    _DataModel.Tables.Add(termin);
                    DataTable enkeltfakt = new DataTable(prefix + "dbo_tblLeieEnkeltFaktura");
                    _DataModel.Tables.Add(enkeltfakt);
                    // No prefix here, because this table is read from the active database under
                    // its plain name.
                    DataTable okersummary = new DataTable("okersummary");
                    _DataModel.Tables.Add(okersummary);

                    // Each leasepro row stores the rental id in old_id. That id selects one rental
                    // row and all of its term price rows. The same DataTable is passed for every
                    // id, so all matches appear in one grid.
                    foreach (DataRow row in leasepro.Rows)
                    {
                        long leieId;
                        if (row["old_id"].ToString().Length > 0 && long.TryParse(row["old_id"].ToString(), out leieId))
                        {
                            CalletorDatabaseHandler.GetDataTable(leie, "select * from " + prefix + "dbo_leie where id = " + leieId.ToString());
                            CalletorDatabaseHandler.GetDataTable(termin, "select * from " + prefix + "dbo_tblLeieTerminPris where leieid = " + leieId.ToString());
                        }
                    }
                    foreach (DataRow row in leaseadd.Rows)
                    {
                        if (row["old_id"].ToString().Length > 0)
                        {
                            
                            // Unlike the TryParse checks elsewhere, Convert.ToInt32 throws on a
                            // non-numeric value or one outside int range. Such an exception is not
                            // caught in this method.
                            int old_id = Convert.ToInt32(row["old_id"]);
                            // The sign selects the source table. For example, -42 reads single
                            // invoice id 42, while 42 reads rental id 42 together with its term
                            // prices.
                            if (old_id < 0)
                            {
                                old_id = -old_id;
                                CalletorDatabaseHandler.GetDataTable(enkeltfakt, "select * from " + prefix + "dbo_tblLeieEnkeltFaktura where id = " + old_id.ToString());
                            }
                            else
                            {
                                CalletorDatabaseHandler.GetDataTable(leie, "select * from " + prefix + "dbo_leie where id = " + old_id.ToString());
                                CalletorDatabaseHandler.GetDataTable(termin, "select * from " + prefix + "dbo_tblLeieTerminPris where leieid = " + old_id.ToString());
                            }

                        }
                    }


                    foreach (DataRow row in leaserep.Rows)
                    {
                        long kundeId;
                        // ecorep_id is matched against kundeid in both the customer table and the
                        // local summary table.
                        if (row["ecorep_id"].ToString().Length > 0 && long.TryParse(row["ecorep_id"].ToString(), out kundeId))
                        {
                            CalletorDatabaseHandler.GetDataTable(kunde, "select * from " + prefix + "dbo_tblkunde where kundeid = " + kundeId.ToString());
                            // If the summary read fails, the error is swallowed. The summary grid
                            // may then be empty or partial, while the other tabs still show their
                            // data.
                            try
                            {
                                // Results are ordered by frammyyyy, so each customer's summary
                                // rows appear in that column's order.
                                HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref okersummary, "select * from okersummary where kundeid = " + kundeId.ToString() + " order by frammyyyy");
                            }
                            catch { }
                        }
                    }

                    // DataMember is assigned only after the tables exist and are filled. A name
                    // that differs from the table name leaves that grid blank.
                    gridleie.DataMember = prefix + "dbo_leie";
                    gridtermin.DataMember = prefix + "dbo_tblLeieTerminPris";
                    gridenkeltfakt.DataMember = prefix + "dbo_tblLeieEnkeltFaktura";
                    gridkunde.DataMember = prefix + "dbo_tblkunde";
                    gridsummary.DataMember = "okersummary";
                }
            }

            // Only the Access handler opened in this method is closed. The shared handler is left
            // open.
            if (close)
            {
                CalletorDatabaseHandler.CloseDatabaseConnection();
            }
            CalletorDatabaseHandler = null;
        }

    }
}
