/*
 * Imports two Excel workbooks, one for ground properties and one for buildings, as a new numbered
 * version, and shows the changes logged for each version. A button opens the file dialog, then a
 * BackgroundWorker registers the version and, for each workbook, loads the sheet into a DataTable,
 * copies it into a staging table, runs a stored procedure and copies that run's change log to a
 * history table, all between BeginTransaction and Commit or Rollback. Step codes travel to the UI
 * thread through ReportProgress and become label texts in a modeless progress window. Three
 * DataTables in one DataSet back the version grid and the two change-log grids, and focusing a
 * version refills both logs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using WelriLix;
using FDVLib;
using FDVUserMessage;

namespace QuadaNix.Dialogbilder
{
    /// <summary>
    /// Form that imports the ground-property and building spreadsheets as one numbered matrikkel
    /// version and shows the change logs recorded for each version. The model tables are looked up
    /// by the name constants below, so a table's name and its constant must stay the same.
    /// </summary>
    public class MatrikkelSyncFormValviza : XtraForm
    {
        /// <summary>
        /// These names are also passed to CreateGridView as listnavn, so the column definitions in
        /// listledetekster must be stored under exactly the same text as the DataTable names.
        /// </summary>
        private const string buildingChangeLogTableName = "BUILDING_CHANGE_LOG";

        private const string groundPropertyChangeLogTableName = "GROUND_PROPERTY_CHANGE_LOG";

        private const string matrikkelVersionTableName = "MATRIKKEL_VERSION";

        /// <summary>
        /// The localized progress and cancel texts are fetched once, as field initializers when the
        /// form is constructed; BgwSync_ProgressChanged and BgwReportProgress only read them later,
        /// partly from the worker thread.
        /// </summary>
        private readonly string progressCommandCancelled = 
            cJTApplicationText.GetUserMessage("ProgressCommandCancelled");

        private readonly string progressRegisteringMatrikkelVersion = 
            cJTApplicationText.GetUserMessage("ProgressRegisteringMatrikkelVersion");

        private readonly string progressLoadingGroundPropertyMatrikkelFile = 
            cJTApplicationText.GetUserMessage("ProgressLoadingGroundPropertyMatrikkelFile");

        private readonly string progressSavingGroundPropertyMatrikkelFileToDatabase = 
            cJTApplicationText.GetUserMessage("ProgressSavingGroundPropertyMatrikkelFileToDb");

        private readonly string progressUpdatingGroundPropertiesFromMatrikkelen =
            cJTApplicationText.GetUserMessage("ProgressUpdatingGroundPropertiesFromMatrikkelen");

        private readonly string progressLoadingBuildingMatrikkelFile = 
            cJTApplicationText.GetUserMessage("ProgressLoadingBuildingMatrikkelFile");

        private readonly string progressSavingBuildingMatrikkelFileToDatabase =
            cJTApplicationText.GetUserMessage("ProgressSavingBuildingMatrikkelFileToDb");

        private readonly string progressUpdatingBuildingsFromMatrikkelen =
            cJTApplicationText.GetUserMessage("ProgressUpdatingBuildingsFromMatrikkelen");

        /// <summary>
        /// Set on the UI thread by ExecuteMatrikkelSync before the worker starts, and read by
        /// BgwSync_DoWork on the worker thread; together with the other file name and the
        /// description they keep the values of the last accepted file dialog.
        /// </summary>
        private string buildingMatrikkelFileName;

        private string groundPropertyMatrikkelFileName;

        /// <summary>
        /// Holds the version table and the two change-log tables. The grids stay bound to these
        /// table objects, which are cleared and refilled rather than replaced.
        /// </summary>
        private DataSet matrikkelSyncModel;

        private string matrikkelVersionDescription;

        /// <summary>
        /// The progress window and its three controls exist only while a sync runs: ShowProgressBar
        /// creates them and CloseProgressBar disposes the window and sets all four fields back to
        /// null.
        /// </summary>
        private XtraForm progressForm;

        private MarqueeProgressBarControl progressBar;

        private LabelControl progressLabel;

        private SimpleButton progressCancelButton;

        // Grunneiendommer
        private const int registeringMatrikkelVersion = 10;

        /// <summary>
        /// Step codes are passed to ReportProgress as the percentage value and mapped back to texts
        /// in BgwSync_ProgressChanged. They rise in steps of ten in the order the sync performs its
        /// steps; a new step needs its own value here and its own branch there, or its label stays
        /// empty.
        /// </summary>
        private const int loadingGroundPropertyMatrikkelFile = 20;

        private const int savingGroundPropertyMatrikkelFileToDatabase = 30;

        private const int updatingGroundPropertiesFromMatrikkelen = 40;

        // Bygninger
        private const int loadingBuildingMatrikkelFile = 50;

        private const int savingBuildingMatrikkelFileToDatabase = 60;

        private const int updatingBuildingsFromMatrikkelen = 70;

        /// <summary>
        /// A new worker is stored here for every run; ProgressCancelButton_Click cancels whichever
        /// worker this field holds at that moment.
        /// </summary>
        private BackgroundWorker bgwSync;

        private IContainer components;

        private SplitContainerControl splitContainerControl1;

        private SplitContainerControl splitContainerControl2;

        private DevExpress.XtraGrid.GridControl matrikkelVersionGridControl;

        /// <summary>
        /// Designer view; LocalizeForm assigns a view built from listledetekster as the grid's
        /// MainView, so the data is shown through that view's columns, not this one.
        /// </summary>
        private GridView gridView3;

        private PanelControl matrikkelVersionPanel;

        private DevExpress.XtraGrid.GridControl groundPropertyChangeLogGridControl;

        private GridView gridView1;

        private DevExpress.XtraGrid.GridControl buildingChangeLogGridControl;

        private GridView gridView2;

        private SimpleButton executeMatrikkelSyncButton;

        private GroupControl groundPropertyChangeLogGroup;

        private GroupControl buildingChangeLogGroup;

        private ToolStrip buildingChangeLogToolStrip;

        private ToolStripButton exportBuildingChangeLogToExcelButton;

        private ToolStrip groundPropertyChangeLogToolStrip;

        private ToolStripButton exportGroundPropertyChangeLogToExcelButton;

        public MatrikkelSyncFormValviza()
        {
            this.InitializeComponent();
            // LocalizeForm replaces each grid's MainView with a view built from the column
            // definitions. It must run before the data sources are bound so the bound views are
            // the configured ones.
            this.LocalizeForm();

            // Initialize model
            this.matrikkelSyncModel = this.CreateMatrikkelSyncModel();
            // The grids bind to the table objects themselves; later loads call Clear and refill
            // the same tables, so the grids never need to be bound again.
            this.matrikkelVersionGridControl.DataSource = this.matrikkelSyncModel.Tables[matrikkelVersionTableName];
            this.groundPropertyChangeLogGridControl.DataSource = this.matrikkelSyncModel.Tables[groundPropertyChangeLogTableName];
            this.buildingChangeLogGridControl.DataSource = this.matrikkelSyncModel.Tables[buildingChangeLogTableName];

            // The model must exist before this call, because the version list is loaded into its
            // MATRIKKEL_VERSION table.
            this.GetMatrikkelVersion();
        }

        private void ExecuteMatrikkelSyncButton_Click(object sender, EventArgs e)
        {
            // ExecuteMatrikkelSync shows every error raised while collecting input or starting the
            // worker, so no exception leaves this handler.
            ExecuteMatrikkelSync();
        }

        private void ExportBuildingChangeLogToExcelButton_Click(object sender, EventArgs e)
        {
            // Exports the building change-log grid as currently loaded, which is the log of the
            // focused version.
            this.ExportGridToExcel(this.buildingChangeLogGridControl);
        }

        private void ExportGroundPropertyChangeLogToExcelButton_Click(object sender, EventArgs e)
        {
            this.ExportGridToExcel(this.groundPropertyChangeLogGridControl);
        }

        private void MatrikkelVersionGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Attached in LocalizeForm to the view built there, not in the designer; it reloads
            // both change-log grids whenever the focused version row changes.
            this.ShowChangeLogs();
        }

        /// <summary>
        /// Column names match the aliases of the probld_changelog_history select and are the field
        /// names CreateGridView looks up under BUILDING_CHANGE_LOG.
        /// </summary>
        private DataTable CreateBuildingChangeLogTable()
        {
            return new DataTable(buildingChangeLogTableName)
            {
                Columns =
                                                {
                                                    new DataColumn("MATRIKKEL_VERSION_NO", typeof(int)),
                                                    new DataColumn("BUILDING_CODE", typeof(string)),
                                                    new DataColumn("FIELD_NAME", typeof(string)), 
                                                    new DataColumn("OLD_VALUE", typeof(string)),
                                                    new DataColumn("NEW_VALUE", typeof(string)),
                                                    new DataColumn("MODIFIED_DATE", typeof(DateTime))
                                                }
            };
        }

        /// <summary>
        /// Column names must match the aliases in the [Bygg$] select so that Fill puts values into
        /// these typed columns. Columns the select does not read (KOMMUNENR, DUPLIKAT,
        /// B_GATEADRESSE, EIENDOMFLATE_M2, ID) stay DBNull.
        /// </summary>
        private DataTable CreateBuildingMatrikkelTable()
        {
            return new DataTable("MATRIKKEL_BYGG")
            {
                Columns =
                                                {
                                                    new DataColumn("KOMMUNENR", typeof(string)),
                                                    new DataColumn("GARDSNR", typeof(string)),
                                                    new DataColumn("BRUKSNR", typeof(string)),
                                                    new DataColumn("E_GATENAVN", typeof(string)),
                                                    new DataColumn("E_HUSNR", typeof(double)),
                                                    new DataColumn("E_BOKSTAV", typeof(string)),
                                                    new DataColumn("E_ADRESSE", typeof(string)),
                                                    new DataColumn("ANTBO", typeof(double)),
                                                    new DataColumn("BYGNINGSNR", typeof(string)),
                                                    new DataColumn("B_AREAL_BRUTTO", typeof(double)),
                                                    new DataColumn("BYGG_2D_FLATE", typeof(double)),
                                                    new DataColumn("ANTALLETASJER", typeof(double)),
                                                    new DataColumn("B_GATENAVN", typeof(string)),
                                                    new DataColumn("B_HUSNR", typeof(double)),
                                                    new DataColumn("B_BOKSTAV", typeof(string)),
                                                    new DataColumn("B_ADRESSE", typeof(string)),
                                                    new DataColumn("BYGNINGSTYPEKODE", typeof(string)),
                                                    new DataColumn("BYGNINGSTYPE", typeof(string)),
                                                    new DataColumn("BYGNINGSTATUSKODE", typeof(string)), 
                                                    new DataColumn("BYGGSTATUS", typeof(string)), 
                                                    new DataColumn("VERNESTATUS", typeof(string)), 
                                                    new DataColumn("INFORMASJON", typeof(string)), 
                                                    new DataColumn("BYGGEAAR", typeof(string)),
                                                    new DataColumn("E_BYDEL", typeof(string)),
                                                    new DataColumn("E_BYDELSNAVN", typeof(string)),
                                                    new DataColumn("EIENDOMFLATE_M2", typeof(double)),
                                                    new DataColumn("DUPLIKAT", typeof(string)),
                                                    new DataColumn("B_GATEADRESSE", typeof(string)),
                                                    new DataColumn("ID", typeof(double))
                                                }
            };
        }

        /// <summary>
        /// Same shape as the building log except for the code column, GROUND_PROPERTY_CODE, which
        /// matches the proground_code alias in the proground_changelog_history select.
        /// </summary>
        private DataTable CreateGroundPropertyChangeLogTable()
        {
            return new DataTable(groundPropertyChangeLogTableName)
                        {
                            Columns =
                                                {
                                                    new DataColumn("MATRIKKEL_VERSION_NO", typeof(int)),
                                                    new DataColumn("GROUND_PROPERTY_CODE", typeof(string)),
                                                    new DataColumn("FIELD_NAME", typeof(string)), 
                                                    new DataColumn("OLD_VALUE", typeof(string)),
                                                    new DataColumn("NEW_VALUE", typeof(string)),
                                                    new DataColumn("MODIFIED_DATE", typeof(DateTime))
                                                }
                        };
        }

        /// <summary>
        /// Column names must match the aliases in the [Grunn$] select. KOMMUNENR, SEKSJONSNR,
        /// PROGROUND_CODE, DUPLIKAT, SEKSJONSNR_ISY and ID are not read from the sheet and stay
        /// DBNull.
        /// </summary>
        private DataTable CreateGroundPropertyMatrikkelTable()
        {
            return new DataTable("MATRIKKEL_GRUNN")
            {
                Columns =
                                                {
                                                    new DataColumn("KOMMUNENR", typeof(string)),
                                                    new DataColumn("GARDSNR", typeof(string)),
                                                    new DataColumn("BRUKSNR", typeof(string)),
                                                    new DataColumn("EIENDOMFLATE_M2", typeof(double)),
                                                    new DataColumn("OPPGITTAREAL", typeof(double)),
                                                    new DataColumn("ETABLERT", typeof(string)),
                                                    new DataColumn("STATUS", typeof(string)),
                                                    new DataColumn("TINGLYST_EIER", typeof(string)),
                                                    new DataColumn("IKKE_TINGLYST_EIER", typeof(string)),
                                                    new DataColumn("BYGG", typeof(string)),
                                                    new DataColumn("SEKSJONSNR", typeof(string)), 
                                                    new DataColumn("AV_TOT", typeof(double)),
                                                    new DataColumn("ADR_BYDELNR", typeof(string)),
                                                    new DataColumn("BYDELNAVN", typeof(string)),
                                                    new DataColumn("PROGROUND_CODE", typeof(string)),
                                                    new DataColumn("DUPLIKAT", typeof(string)),
                                                    new DataColumn("SEKSJONSNR_ISY", typeof(string)),
                                                    new DataColumn("ID", typeof(double))
                                                }
            };
        }

        /// <summary>
        /// Only the three display tables belong to the model; MATRIKKEL_BYGG and MATRIKKEL_GRUNN
        /// are created per load and never added here. Tables are found later by name, so each name
        /// must be unique within the set.
        /// </summary>
        private DataSet CreateMatrikkelSyncModel()
        {
            var model = new DataSet();

            DataTable matrikkelVersionTable = this.CreateMatrikkelVersionTable();
            model.Tables.Add(matrikkelVersionTable);

            DataTable groundPropertiesProgressTable = this.CreateGroundPropertyChangeLogTable();
            model.Tables.Add(groundPropertiesProgressTable);

            DataTable buildingsProgressTable = this.CreateBuildingChangeLogTable();
            model.Tables.Add(buildingsProgressTable);

            return model;
        }

        private DataTable CreateMatrikkelVersionTable()
        {
            // MATRIKKEL_VERSION_NO is an int here, while ShowChangeLogs passes it on as text taken
            // from this column.
            return new DataTable(matrikkelVersionTableName)
                       {
                           Columns =
                                                {
                                                    new DataColumn("MATRIKKEL_VERSION_NO", typeof(int)),
                                                    new DataColumn("DESCRIPTION", typeof(string)), 
                                                    new DataColumn("MATRIKKEL_FILES", typeof(string)),
                                                    new DataColumn("MATRIKKEL_VERSION_DATE", typeof(DateTime))
                                                }
                       };
        }

        /// <summary>
        /// Collects the two file names and the description, then starts the background sync.
        /// Cancelling the file dialog returns without touching the database. Errors raised after
        /// the worker starts come back through BgwSync_RunWorkerCompleted, not through these catch
        /// blocks.
        /// </summary>
        private void ExecuteMatrikkelSync()
        {
            try
            {
                using (var frm = new LoadMatrikkelFilesForm())
                {
                    // Any result other than OK leaves the stored file names and description of the
                    // previous run unchanged and starts nothing.
                    if (frm.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    // Copied out before the using block disposes the dialog; the worker reads
                    // these fields, not the dialog.
                    this.groundPropertyMatrikkelFileName = frm.GroundPropertyMatrikkelFileName;
                    this.buildingMatrikkelFileName = frm.BuildingMatrikkelFileName;
                    this.matrikkelVersionDescription = frm.MatrikkelVersionDescription;
                }

                // Returns as soon as the worker has started; the sync's own outcome is reported
                // later in BgwSync_RunWorkerCompleted.
                this.ExecuteMatrikkelSyncUsingProgressBar();
            }
            catch (DatabaseException exception)
            {
                cUserMessage.ShowMessage(exception.DatabaseMessage, cStartData.JTAppMainName);
            }
            catch (Exception exception)
            {
                cUserMessage.ShowMessage(exception.Message, cStartData.JTAppMainName);
            }
        }

        private void ExecuteMatrikkelSyncUsingProgressBar()
        {
            // The button stays disabled until RunWorkerCompleted, so only one sync can run at a
            // time. The worker reads the file-name fields set just before.
            this.executeMatrikkelSyncButton.Enabled = false;
            this.ShowProgressBar(); // Viser statuslinje

            // A new worker is created for every run, so handlers from an earlier run are never
            // attached to it.
            this.bgwSync = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            // All three handlers are attached before RunWorkerAsync, so no progress report and no
            // completion can be raised before a handler exists.
            this.bgwSync.DoWork += this.BgwSync_DoWork;
            this.bgwSync.ProgressChanged += this.BgwSync_ProgressChanged;
            this.bgwSync.RunWorkerCompleted += this.BgwSync_RunWorkerCompleted;

            // Started from the UI thread, so ProgressChanged and RunWorkerCompleted are raised
            // back on that thread and may update controls directly.
            this.bgwSync.RunWorkerAsync();
        }

        private void GetBuildingChangeLogFromDatabase(string matrikkelVersionNo)
        {
            DataTable buildingChangeLogTable = this.matrikkelSyncModel.Tables[buildingChangeLogTableName];
            // Clear empties the table the grid is bound to; without it, the rows of the previously
            // shown version would stay next to the new ones.
            buildingChangeLogTable.Clear();

            // checkid holds the version number as text, which is why it is compared as a quoted
            // string. Rows with no dateofchange are left out of the log.
            string sql =
                "select checkid as matrikkel_version_no, probld_code as building_code, fieldname as field_name, old_value, new_value, " +
                "dateofchange as modified_date " +
                "from probld_changelog_history " +
                $"where checkid = '{matrikkelVersionNo}' and dateofchange is not null " +
                "order by probld_code ";

            // GetDataTable fills the given table and returns the text OK on success; any other
            // return value is taken as the error text and thrown as a DatabaseException, which the
            // calling UI method turns into a message box.
            string status = ActiveDatabase.DatabaseHandler.GetDataTable(buildingChangeLogTable, sql);
            if (status != "OK")
            {
                throw new DatabaseException(status);
            }
        }

        private void GetGroundPropertyChangeLogFromDatabase(string matrikkelVersionNo)
        {
            // Same steps as the building log: clear the bound table, select by checkid as text,
            // and throw on a status other than OK.
            DataTable groundPropertyChangeLogTable = this.matrikkelSyncModel.Tables[groundPropertyChangeLogTableName];
            groundPropertyChangeLogTable.Clear();

            string sql =
                "select checkid as matrikkel_version_no, proground_code as ground_property_code, fieldname as field_name, old_value, new_value, " +
                "dateofchange as modified_date " +
                "from proground_changelog_history "  +
                $"where checkid = '{matrikkelVersionNo}' and dateofchange is not null " +
                "order by proground_code ";

            string status = ActiveDatabase.DatabaseHandler.GetDataTable(groundPropertyChangeLogTable, sql);
            if (status != "OK")
            {
                throw new DatabaseException(status);
            }
        }

        private void GetMatrikkelVersion()
        {
            try
            {
                // The wait cursor is set for the load. A DatabaseException is shown with its
                // DatabaseMessage, any other exception with its Message.
                Cursor.Current = Cursors.WaitCursor;
                // Called from the constructor and again after every sync run, so the list is
                // reread from matrikkellogg each time.
                this.GeMatrikkelVersionInfoFromDatabase();
                ((GridView)this.matrikkelVersionGridControl.MainView).BestFitColumns();
            }
            catch (DatabaseException exception)
            {
                cUserMessage.ShowMessage(exception.DatabaseMessage, cStartData.JTAppMainName);
            }
            catch (Exception exception)
            {
                cUserMessage.ShowMessage(exception.Message, cStartData.JTAppMainName);
            }
        }

        /// <summary>
        /// Newest version first (versjon desc), so after a sync the new version is at the top of
        /// the list.
        /// </summary>
        private void GeMatrikkelVersionInfoFromDatabase()
        {
            DataTable detailListDataTable = this.matrikkelSyncModel.Tables[matrikkelVersionTableName];
            // Cleared first so that a reload replaces the list instead of appending to it.
            detailListDataTable.Clear();

            string sql = "select versjon as matrikkel_version_no, beskrivelse as description, filnavn as matrikkel_files, dato as matrikkel_version_date " +
                            "from matrikkellogg order by versjon desc ";

            string status = ActiveDatabase.DatabaseHandler.GetDataTable(detailListDataTable, sql);
            if (status != "OK")
            {
                throw new DatabaseException(status);
            }
        }

        /// <summary>
        /// Reads the sheet "Bygg" from the workbook through the ACE OLE DB provider. HDR=YES treats
        /// the first row as column names. [byggeår] is aliased to byggeaar to match the DataTable
        /// column.
        /// </summary>
        private DataTable LoadBuildingMatrikkelFile(string fileName)
        {
            try
            {
                // A new typed table for each call, so rows never carry over from an earlier
                // import.
                DataTable buildingMatrikkelTable = this.CreateBuildingMatrikkelTable();

                // The connection string is built from the chosen path; opening it needs the ACE
                // OLE DB provider installed on the machine, and a failure to open comes out of the
                // catch block below.
                using (var conn = new OleDbConnection(
                    $"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={fileName};Extended Properties='Excel 12.0;HDR=YES;'"))
                {
                    using (var command = new OleDbCommand(
                        @"select gardsnr, bruksnr, e_gatenavn, e_husnr, e_bokstav, e_adresse, e_bydel, e_bydelsnavn, antbo, bygningsnr, 
                        b_areal_brutto, bygg_2d_flate, antalletasjer, b_gatenavn, b_husnr, b_bokstav, b_adresse, bygningstypekode, bygningstype, 
                        bygningstatuskode, byggstatus, vernestatus, informasjon, [byggeår] as byggeaar from [Bygg$]", conn))
                    {
                        using (var da = new OleDbDataAdapter(command))
                        {
                            // Fill opens and closes the connection itself and matches result
                            // columns to the table's columns by name; a result column with no
                            // matching name would be added as a new column instead of filling a
                            // typed one.
                            da.Fill(buildingMatrikkelTable);
                        }
                    }
                }

                return buildingMatrikkelTable;
            }
            catch (Exception exception)
            {
                string errorMessage;
                // A missing sheet gives the "not a valid name" message. A header the select names
                // but the sheet lacks surfaces as "No value given for one or more required
                // parameters." Both are reported as a wrong-format file, with the file name filled
                // into the localized text.
                if (exception.Message.Contains("'Bygg$' is not a valid name.")
                    || exception.Message.Contains("No value given for one or more required parameters."))
                {
                    errorMessage =
                        string.Format(cJTApplicationText.GetUserMessage("BuildingMatrikkelFileHasIncorrectFormat"),
                                      fileName);
                }
                else
                {
                    // Any other provider error, such as a path that cannot be opened, is passed on
                    // with its own text.
                    errorMessage = exception.Message;
                }

                // Only the message is kept, so callers see plain text and not the provider's
                // exception type.
                throw new Exception(errorMessage);
            }
        }

        /// <summary>
        /// Reads the sheet "Grunn". The sheet's eiendomsflate_m2 is aliased to eiendomflate_m2, and
        /// [bygg?] to bygg, to match the DataTable columns.
        /// </summary>
        private DataTable LoadGroundPropertyMatrikkelFile(string fileName)
        {
            try
            {
                // A new typed table for each call, as for the building sheet.
                DataTable groundPropertyMatrikkelTable = this.CreateGroundPropertyMatrikkelTable();

                using (var conn = new OleDbConnection($"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={fileName};Extended Properties='Excel 12.0;HDR=YES;'"))
                {
                    using (var command = new OleDbCommand(
                        @"select gardsnr, bruksnr, eiendomsflate_m2 as eiendomflate_m2, oppgittareal, etablert, 
                        status, tinglyst_eier, ikke_tinglyst_eier, [bygg?] as bygg, av_tot, 
                        adr_bydelnr, bydelnavn from [Grunn$]", conn))
                    {
                        using (var da = new OleDbDataAdapter(command))
                        {
                            // After Fill the rows are in the Unchanged state, which
                            // SaveGroundPropertyMatrikkelDataToDatabase relies on when it marks
                            // them Added.
                            da.Fill(groundPropertyMatrikkelTable);
                        }
                    }
                }

                return groundPropertyMatrikkelTable;
            }
            catch (Exception exception)
            {
                string errorMessage;
                // Same mapping as for the building file: a missing sheet or a missing header
                // becomes the localized wrong-format message.
                if (exception.Message.Contains("'Grunn$' is not a valid name.")
                    || exception.Message.Contains("No value given for one or more required parameters."))
                {
                    errorMessage =
                        string.Format(cJTApplicationText.GetUserMessage("GroundPropertyMatrikkelFileHasIncorrectFormat"),
                                      fileName);
                }
                else
                {
                    errorMessage = exception.Message;
                }

                throw new Exception(errorMessage);
            }
        }

        /// <summary>
        /// Called only from the constructor. A DatabaseException from CreateGridView is caught
        /// neither here nor there, so a failed column lookup stops the form from being created.
        /// </summary>
        private void LocalizeForm()
        {
            // Images and texts set here replace the ones assigned in InitializeComponent.
            this.Icon = cFDVImageRes.GetJTIcon("ISY_Eiendom");
            this.executeMatrikkelSyncButton.Image = cFDVImageRes.GetJTImage("SaveLarge");

            this.exportGroundPropertyChangeLogToExcelButton.Image = cFDVImageRes.GetJTImage("ExcelDocumentNewSmall");
            this.exportBuildingChangeLogToExcelButton.Image = cFDVImageRes.GetJTImage("ExcelDocumentNewSmall");

            this.Text = cJTApplicationText.GetUserMessage("MatrikkelSyncValvizaFormText");
            this.executeMatrikkelSyncButton.Text =
                cJTApplicationText.GetUserMessage("MatrikkelSyncValvizaExecuteMatrikkelSync");
            this.groundPropertyChangeLogGroup.Text =
                cJTApplicationText.GetUserMessage("MatrikkelSyncValvizaGroundPropertyChangeLogGroup");
            this.exportGroundPropertyChangeLogToExcelButton.Text =
                cJTApplicationText.GetUserMessage("MatrikkelSyncValvizaExportToExcel");
            this.buildingChangeLogGroup.Text =
                cJTApplicationText.GetUserMessage("MatrikkelSyncValvizaBuildingChangeLogGroup");
            this.exportBuildingChangeLogToExcelButton.Text =
                cJTApplicationText.GetUserMessage("MatrikkelSyncValvizaExportToExcel");

            // Detailed master table
            GridView detailListGridView = this.CreateGridView(matrikkelVersionTableName);
            // Read-only because the grid only displays versions; with ColumnAutoWidth off the
            // columns keep their fitted widths instead of being stretched to the grid width.
            detailListGridView.OptionsBehavior.ReadOnly = true;
            detailListGridView.OptionsView.ColumnAutoWidth = false;

            // Selecting another version reloads both change-log grids for that version.
            detailListGridView.FocusedRowChanged += this.MatrikkelVersionGridView_FocusedRowChanged;

            // Assigning MainView makes the grid display this view in place of the designer view.
            this.matrikkelVersionGridControl.MainView = detailListGridView;
            // Fits columns to their captions here, before any rows exist; GetMatrikkelVersion fits
            // the version grid again after loading.
            detailListGridView.BestFitColumns();

            // Changed modifieds grid table
            GridView groundPropertyChangeLogGridView = this.CreateGridView(groundPropertyChangeLogTableName);
            // Same settings for the ground-property log view; its columns are not fitted again
            // after data is loaded.
            groundPropertyChangeLogGridView.OptionsBehavior.ReadOnly = true;
            groundPropertyChangeLogGridView.OptionsView.ColumnAutoWidth = false;
            this.groundPropertyChangeLogGridControl.MainView = groundPropertyChangeLogGridView;
            groundPropertyChangeLogGridView.BestFitColumns();

            // Changed modifieds grid table
            GridView buildingChangeLogGridView = this.CreateGridView(buildingChangeLogTableName);
            // Same settings for the building log view.
            buildingChangeLogGridView.OptionsBehavior.ReadOnly = true;
            buildingChangeLogGridView.OptionsView.ColumnAutoWidth = false;
            this.buildingChangeLogGridControl.MainView = buildingChangeLogGridView;
            buildingChangeLogGridView.BestFitColumns();
        }

        /// <summary>
        /// Each step reports its code before it runs. A cancel request therefore stops the sync at
        /// the next step boundary, not in the middle of a step.
        /// </summary>
        private void PerformBuildingMatrikkelSync(int matrikkelVersionNo, string buildingMatrikkelFileName, BackgroundWorker bgwSync)
        {
            this.BgwReportProgress(bgwSync, loadingBuildingMatrikkelFile); // 50 = Leserden bygg fra filen
            // Runs on the worker thread; a wrong-format workbook throws a plain Exception, which
            // PerformMatrikkelSync rolls back.
            DataTable buildingMatrikkelTable = this.LoadBuildingMatrikkelFile(buildingMatrikkelFileName);

            this.BgwReportProgress(bgwSync, savingBuildingMatrikkelFileToDatabase); // 60 = Lagreden bygg i databasen
            // Staging starts only after the whole sheet has been read, so a read error leaves
            // matrikkel_bygg as it was before this run.
            this.SaveBuildingMatrikkelDataToDatabase(buildingMatrikkelTable);

            this.BgwReportProgress(bgwSync, updatingBuildingsFromMatrikkelen); // 70 = Oppdaterer bygg fra matrikkelen
            // The version number ties the procedure run and the copied history rows to this
            // import.
            this.UpdateBuildingsFromMatrikkelen(matrikkelVersionNo);
        }

        /// <summary>
        /// Same three steps as PerformBuildingMatrikkelSync, for the Grunn sheet, matrikkel_grunn
        /// and the ground-property procedure, with the cancel check before each step working the
        /// same way.
        /// </summary>
        private void PerformGroundPropertyMatrikkelSync(int matrikkelVersionNo, string groundPropertyMatrikkelFileName, BackgroundWorker bgwSync)
        {
            this.BgwReportProgress(bgwSync, loadingGroundPropertyMatrikkelFile); // 20 = Leser grunneiendom fra filen
            DataTable groundPropertyMatrikkelTable = this.LoadGroundPropertyMatrikkelFile(groundPropertyMatrikkelFileName);

            this.BgwReportProgress(bgwSync, savingGroundPropertyMatrikkelFileToDatabase); // // 30 = Lagreden grunneiendommer i databasen
            this.SaveGroundPropertyMatrikkelDataToDatabase(groundPropertyMatrikkelTable);

            this.BgwReportProgress(bgwSync, updatingGroundPropertiesFromMatrikkelen); //40 = Oppdaterer grunneiendom fra matrikkelen
            this.UpdateGroundPropertiesFromMatrikkelen(matrikkelVersionNo);
        }

        /// <summary>
        /// Runs on the worker thread. Version registration, both staging loads and both updates
        /// share one transaction. Any failure, including a cancel, rolls everything back, so no
        /// version number is left without its change logs.
        /// </summary>
        private void PerformMatrikkelSync(
            string groundPropertyMatrikkelFileName, string buildingMatrikkelFileName, string matrikkelVersionDescription, BackgroundWorker bgwSync)
        {
            try
            {
                // Everything from here to Commit must succeed; any exception goes to one of the
                // catch blocks below, which roll back before throwing again.
                ActiveDatabase.DatabaseHandler.BeginTransaction();

                int matrikkelVersionNo = this.RegisterNewMatrikkelVersion(
                    groundPropertyMatrikkelFileName, buildingMatrikkelFileName, matrikkelVersionDescription, bgwSync);

                // Ground properties are synced before buildings. The step codes and progress texts
                // follow this order.
                this.PerformGroundPropertyMatrikkelSync(matrikkelVersionNo, groundPropertyMatrikkelFileName, bgwSync);
                this.PerformBuildingMatrikkelSync(matrikkelVersionNo, buildingMatrikkelFileName, bgwSync);

                // Commit returns a status like the other database calls; a status other than OK is
                // thrown as a DatabaseException and so is also rolled back.
                string status = ActiveDatabase.DatabaseHandler.Commit();
                if (status != "OK")
                {
                    throw new DatabaseException(status);
                }
            }
            catch (DatabaseException exception)
            {
                ActiveDatabase.DatabaseHandler.Rollback();

                // Rethrown as a plain Exception carrying DatabaseMessage, because
                // RunWorkerCompleted shows only e.Error.Message.
                throw new Exception(exception.DatabaseMessage);
            }
            catch (Exception exception)
            {
                // Any other exception, including the cancelled-text exception from
                // BgwReportProgress and the format errors of the load methods, is rolled back and
                // thrown again as the same object.
                ActiveDatabase.DatabaseHandler.Rollback();

                throw exception;
            }
        }

        /// <summary>
        /// The version number is max(versjon)+1, or 1 when matrikkellogg is empty. For example,
        /// with existing versions 1 to 7 the new one is 8. The row is written inside the caller's
        /// transaction, so a rollback also removes it.
        /// </summary>
        private int RegisterNewMatrikkelVersion(string groundPropertyMatrikkelFileName, string buildingMatrikkelFileName, string matrikkelVersionDescription, BackgroundWorker bgwSync)
        {
            int matrikkelVersionNo = 0;
            // The cancel check inside BgwReportProgress runs here, before the version number is
            // read or any row is written.
            this.BgwReportProgress(bgwSync, registeringMatrikkelVersion); // 10 = Registrerer matrikkel versjon

            // Computed from the current maximum within the open transaction; nvl turns the null of
            // an empty table into 0, so the first version is 1.
            matrikkelVersionNo = HelpClasses.GetDBInt("select nvl(max(versjon), 0) from matrikkellogg") + 1;
            // Only the file names without folders are stored, for example "grunn.xlsx, bygg.xlsx".
            var matrikkelFiles = Path.GetFileName(groundPropertyMatrikkelFileName) + ", " +
                                 Path.GetFileName(buildingMatrikkelFileName);

            // Single quotes are doubled for the SQL literal: Bygg 'A' becomes Bygg ''A''. A null
            // description is stored as an empty string.
            string description = (matrikkelVersionDescription ?? string.Empty).Replace("'", "''");
            // File names that contain an apostrophe, such as bygg's.xlsx, are escaped the same way
            // before they go into the literal.
            string files = matrikkelFiles.Replace("'", "''");

            // sysdate takes the version date from the database server's clock, not from the
            // client's.
            string status = HelpClasses.RunInsertCommand(
                $"insert into matrikkellogg (versjon, beskrivelse, filnavn, dato) values ({matrikkelVersionNo}, " +
                $"'{description}', '{files}', sysdate )");

            if (status != "OK")
            {
                throw new DatabaseException(status);
            }

            // Passed to both sync steps and, as text, to the stored procedures as check_id.
            return matrikkelVersionNo;
        }

        /// <summary>
        /// The staging table matrikkel_bygg is emptied first, so it holds only the rows of this
        /// import when the stored procedure reads it.
        /// </summary>
        private void SaveBuildingMatrikkelDataToDatabase(DataTable dataTable)
        {
            // Tøm MATRIKKEL_BYGG tabellen
            string status = HelpClasses.RunDeleteCommand("delete from matrikkel_bygg");

            // A failed delete stops the import before any row of the new sheet is inserted.
            if (status != "OK")
            {
                throw new DatabaseException(status);
            }

            // BulkCopy setter ikke radene til state Added, som er nødvendig for å kunne bruke InsertIntoTable metoden
            foreach (DataRow row in dataTable.Rows)
            {
                // Fill leaves rows Unchanged because AcceptChangesDuringFill defaults to true, and
                // SetAdded is only allowed on Unchanged rows, so this loop must run on a freshly
                // filled table.
                row.SetAdded();
            }

            // Kartlegg feltene til insert statement
            string sql =
                "insert into matrikkel_bygg (kommunenr, gardsnr, bruksnr, e_gatenavn, e_husnr, e_bokstav, e_adresse, antbo, bygningsnr, b_areal_brutto, " +
                "bygg_2d_flate, antalletasjer, b_gatenavn, b_husnr, b_bokstav, b_adresse, bygningstypekode, bygningstype, bygningstatuskode, byggstatus, vernestatus, " +
                "informasjon, byggeaar, e_bydel, e_bydelsnavn) " +
                "values ('0301', ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

            // Set up the database command and parameters for the insert command
            ActiveDatabase.DatabaseHandler.NewInsertCommand(sql);
            // The ? placeholders bind by position, so these parameters are declared in the column
            // order of the insert text; kommunenr takes the literal in the values list and has no
            // parameter. Each name is the lower-case form of a DataTable column. A new column must
            // be added in the same place in the insert text, this list and the DataTable. Sizes
            // differ: gardsnr and bruksnr take 10 characters, e_bydel 25, the other text fields
            // 255.
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "gardsnr", "varchar2", 10);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "bruksnr", "varchar2", 10);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "e_gatenavn", "varchar2", 255);
            // Numeric fields use the double type with size 0, matching the double DataColumns of
            // the building table.
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "e_husnr", "double", 0);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "e_bokstav", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "e_adresse", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "antbo", "double", 0);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "bygningsnr", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "b_areal_brutto", "double", 0);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "bygg_2d_flate", "double", 0);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "antalletasjer", "double", 0);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "b_gatenavn", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "b_husnr", "double", 0);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "b_bokstav", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "b_adresse", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "bygningstypekode", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "bygningstype", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "bygningstatuskode", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "byggstatus", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "vernestatus", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "informasjon", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "byggeaar", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "e_bydel", "varchar2", 25);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "e_bydelsnavn", "varchar2", 255);

            // Uses the insert command and parameters prepared just above on the same handler, so
            // no other command may be prepared in between.
            status = ActiveDatabase.DatabaseHandler.InsertIntoTable(dataTable);
            if (status != "OK")
            {
                throw new DatabaseException(status);
            }
        }

        /// <summary>
        /// The staging table matrikkel_grunn is emptied first, so it holds only the rows of this
        /// import.
        /// </summary>
        private void SaveGroundPropertyMatrikkelDataToDatabase(DataTable dataTable)
        {
            // Tøm MATRIKKEL_GRUNN tabellen
            string status = HelpClasses.RunDeleteCommand("delete from matrikkel_grunn");

            if (status != "OK")
            {
                throw new DatabaseException(status);
            }

            // BulkCopy setter ikke radene til state Added, som er nødvendig for å kunne bruke InsertIntoTable metoden
            foreach (DataRow row in dataTable.Rows)
            {
                // Same reason as for buildings: only freshly filled, Unchanged rows can be marked
                // Added.
                row.SetAdded();
            }

            // Kartlegg feltene til insert statement
            string sql = "insert into matrikkel_grunn (kommunenr, gardsnr, bruksnr, eiendomflate_m2, oppgittareal, etablert, status, tinglyst_eier, ikke_tinglyst_eier, bygg, av_tot, adr_bydelnr, bydelnavn) " +
                                    "values ('0301', ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

            // Set up the database command and parameters for the insert command
            ActiveDatabase.DatabaseHandler.NewInsertCommand(sql);
            // Twelve parameters for the twelve ? placeholders, in the same order; kommunenr again
            // comes from the literal in the values list.
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "gardsnr", "varchar2", 10);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "bruksnr", "varchar2", 10);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "eiendomflate_m2", "double", 0);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "oppgittareal", "double", 0);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "etablert", "varchar2", 10);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "status", "varchar2", 30);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "tinglyst_eier", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "ikke_tinglyst_eier", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "bygg", "varchar2", 255);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "av_tot", "double", 0);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "adr_bydelnr", "varchar2", 25);
            ActiveDatabase.DatabaseHandler.NewParameter("Insert", "bydelnavn", "varchar2", 255);

            // Writes the marked rows through the insert command prepared just above.
            status = ActiveDatabase.DatabaseHandler.InsertIntoTable(dataTable);
            if (status != "OK")
            {
                throw new DatabaseException(status);
            }
        }

        /// <summary>
        /// Loads both change logs for the focused version row. An empty version list gives a null
        /// row, and nothing is loaded.
        /// </summary>
        private void ShowChangeLogs()
        {
            try
            {
                // MainView is the GridView set by LocalizeForm, so the cast holds once the form is
                // constructed.
                var view = (GridView)this.matrikkelVersionGridControl.MainView;
                DataRow rootRow = view.GetDataRow(view.FocusedRowHandle);
                if (rootRow == null)
                {
                    return;
                }

                // The previous cursor is kept so it can be restored after both loads.
                Cursor savedCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                // Passed as text because checkid is compared as a string literal in the change-log
                // queries.
                string matrikkelVersionNo = rootRow["matrikkel_version_no"].ToString();

                // Ground-property log first, then buildings; if the first throws, the building
                // grid keeps the rows of the previous version.
                this.GetGroundPropertyChangeLogFromDatabase(matrikkelVersionNo);
                this.GetBuildingChangeLogFromDatabase(matrikkelVersionNo);

                Cursor.Current = savedCursor;
            }
            catch (DatabaseException exception)
            {
                cUserMessage.ShowMessage(exception.DatabaseMessage, cStartData.JTAppMainName);
            }
        }

        /// <summary>
        /// probld_changelog is emptied before the procedure runs, so after it runs the table holds
        /// only this version's changes. Copying it to probld_changelog_history then adds each
        /// change once. The version number goes to the procedure as check_id, a varchar2 of up to
        /// 30 characters.
        /// </summary>
        private void UpdateBuildingsFromMatrikkelen(int matrikkelVersionNo)
        {
            // Tøm probld_changelog
            string status = HelpClasses.RunDeleteCommand("delete from probld_changelog");
            if (status != "OK")
            {
                throw new DatabaseException(status);
            }

            int recordsUpdated = 0;

            // The insert below copies whatever probld_changelog holds once this procedure call has
            // returned.
            ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("ChangelogMatrikkel.UpdateProBldFromMatrikkel");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc(
                "StoredProc", "check_id", "varchar2", 30, matrikkelVersionNo.ToString(), "In");
            status = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref recordsUpdated);

            if (status != "OK")
            {
                throw new DatabaseException(status);
            }

            // Overfør probld_changelog til historikk
            status = HelpClasses.RunInsertCommand(
                "insert into probld_changelog_history (probld_code, fieldname, old_value, new_value, dateofchange, dateofcheck, checkid) " +
                "(select probld_code, fieldname, old_value, new_value, dateofchange, dateofcheck, checkid from probld_changelog)");

            if (status != "OK")
            {
                throw new DatabaseException(status);
            }
        }

        /// <summary>
        /// Same pattern as for buildings: clear proground_changelog, run the procedure with this
        /// version as check_id, then append that run's rows to proground_changelog_history.
        /// </summary>
        private void UpdateGroundPropertiesFromMatrikkelen(int matrikkelVersionNo)
        {
            // Tøm proground_changelog
            string status = HelpClasses.RunDeleteCommand("delete from proground_changelog");
            if (status != "OK")
            {
                throw new DatabaseException(status);
            }

            int recordsUpdated = 0;

            // Same sequence with the proground tables and the UpdateProGroundFromMatrikkel
            // procedure.
            ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("ChangelogMatrikkel.UpdateProGroundFromMatrikkel");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc(
                "StoredProc", "check_id", "varchar2", 30, matrikkelVersionNo.ToString(), "In");
            status = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref recordsUpdated);

            if (status != "OK")
            {
                throw new DatabaseException(status);
            }

            // Overfør proground_changelog til historikk
            status = HelpClasses.RunInsertCommand(
                "insert into proground_changelog_history (proground_code, fieldname, old_value, new_value, dateofchange, dateofcheck, checkid) " +
                "(select proground_code, fieldname, old_value, new_value, dateofchange, dateofcheck, checkid from proground_changelog)");

            if (status != "OK")
            {
                throw new DatabaseException(status);
            }
        }

        #region Viser og skjuler statuslinjen

        /// <summary>
        /// A modeless window with no control box, so the only way to interact with the sync is the
        /// cancel button.
        /// </summary>
        private void ShowProgressBar()
        {
            // A new window is built for every run; CloseProgressBar disposes it when the run ends.
            this.progressForm = new XtraForm();
            this.progressForm.ControlBox = false;
            this.progressForm.MaximizeBox = false;
            this.progressForm.MinimizeBox = false;
            this.progressForm.StartPosition = FormStartPosition.CenterScreen;
            // Fixed pixel layout: the bar and the label span 665 of the 700 pixel width with a 10
            // pixel left margin, and the cancel button sits below them.
            this.progressForm.Size = new Size(700, 150);

            // The progress bar
            this.progressBar = new MarqueeProgressBarControl();
            this.progressBar.Location = new Point(10, 10);
            this.progressBar.Size = new Size(665, 30);
            this.progressForm.Controls.Add(this.progressBar);

            // The progress label
            this.progressLabel = new LabelControl();
            this.progressLabel.Location = new Point(10, 50);
            this.progressLabel.Font = cJTFonts.HeaderFont();
            this.progressLabel.Size = new Size(665, 30);
            this.progressForm.Controls.Add(this.progressLabel);

            // The progress cancel button
            this.progressCancelButton = new SimpleButton();
            this.progressCancelButton.Location = new Point(240, 80);
            this.progressCancelButton.Size = new Size(200, 30);
            this.progressCancelButton.Text = cJTApplicationText.GetUserMessage("BTNCancel");
            // The only control in the progress window that acts on the worker.
            this.progressCancelButton.Click += this.ProgressCancelButton_Click;
            this.progressForm.Controls.Add(this.progressCancelButton);

            // Disables the main form, including the sync button and the grids, while the worker
            // runs; CloseProgressBar enables it again.
            this.Enabled = false;
            // Show with the main form as owner keeps the progress window in front of it while
            // staying modeless.
            this.progressForm.Show(this);
        }

        /// <summary>
        /// The fields are cleared so that the next run's ShowProgressBar builds fresh controls.
        /// </summary>
        private void CloseProgressBar()
        {
            // Enabled again before the window is closed and the fields are cleared.
            this.Enabled = true;
            this.progressForm.Close();
            this.progressForm.Dispose();
            this.progressForm = null;
            this.progressBar = null;
            this.progressLabel = null;
            this.progressCancelButton = null;
        }

        /// <summary>
        /// Cancellation is only requested here. The worker notices it at its next BgwReportProgress
        /// call, then throws and rolls back. The button is disabled so the request is sent once.
        /// </summary>
        private void ProgressCancelButton_Click(object sender, EventArgs e)
        {
            // CancelAsync throws InvalidOperationException when cancellation is not supported; the
            // worker is created with support, so this branch is taken.
            if (this.bgwSync.WorkerSupportsCancellation)
            {
                // The wait cursor stays on the progress window until RunWorkerCompleted closes it.
                this.progressForm.Cursor = Cursors.WaitCursor;
                this.progressCancelButton.Enabled = false;
                this.bgwSync.CancelAsync();
            }
        }

        private void UpdateProgress(string progressText)
        {
            // Called only from BgwSync_ProgressChanged, so it runs on the UI thread while
            // progressLabel exists.
            this.progressLabel.Text = progressText;
        }

        #endregion

        #region BackgroundWorker methods

        /// <summary>
        /// Reports the step first and then checks for cancellation. Throwing here unwinds into
        /// PerformMatrikkelSync's rollback, and the cancelled text reaches the user through e.Error
        /// in RunWorkerCompleted.
        /// </summary>
        private void BgwReportProgress(BackgroundWorker bgw, int percentProgress)
        {
            // ReportProgress posts the code to the UI thread and returns at once, so the label may
            // change only after the step has begun.
            bgw.ReportProgress(percentProgress);

            if (bgw.CancellationPending)
            {
                // This plain Exception passes through the general catch of PerformMatrikkelSync,
                // so the transaction is rolled back and RunWorkerCompleted receives the cancelled
                // text as the error message.
                throw new Exception(this.progressCommandCancelled);
            }
        }

        private void BgwSync_DoWork(object sender, DoWorkEventArgs e)
        {
            // The file names and description were set on the UI thread before RunWorkerAsync and
            // are only read here.
            var worker = sender as BackgroundWorker;
            // e.Cancel is never set, so a cancelled run ends with e.Error set, not with
            // e.Cancelled.
            this.PerformMatrikkelSync(this.groundPropertyMatrikkelFileName, this.buildingMatrikkelFileName, this.matrikkelVersionDescription, worker);
        }

        private void BgwSync_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Any code without a branch here shows an empty label.
            string progressText = "";
            // Example: code 30 selects the text for saving the ground-property file to the
            // database.
            if (e.ProgressPercentage == registeringMatrikkelVersion)
            {
                progressText = this.progressRegisteringMatrikkelVersion;
            }
            else if (e.ProgressPercentage == loadingGroundPropertyMatrikkelFile)
            {
                progressText = this.progressLoadingGroundPropertyMatrikkelFile;
            }
            else if (e.ProgressPercentage == savingGroundPropertyMatrikkelFileToDatabase)
            {
                progressText = this.progressSavingGroundPropertyMatrikkelFileToDatabase;
            }
            else if (e.ProgressPercentage == updatingGroundPropertiesFromMatrikkelen)
            {
                progressText = this.progressUpdatingGroundPropertiesFromMatrikkelen;
            }
            else if (e.ProgressPercentage == loadingBuildingMatrikkelFile)
            {
                progressText = this.progressLoadingBuildingMatrikkelFile;
            }
            else if (e.ProgressPercentage == savingBuildingMatrikkelFileToDatabase)
            {
                progressText = this.progressSavingBuildingMatrikkelFileToDatabase;
            }
            else if (e.ProgressPercentage == updatingBuildingsFromMatrikkelen)
            {
                progressText = this.progressUpdatingBuildingsFromMatrikkelen;
            }

            this.UpdateProgress(progressText);
        }

        /// <summary>
        /// Runs on the UI thread after success, failure or cancel. The version list is always
        /// reloaded, so a committed version appears and a rolled-back one does not.
        /// </summary>
        private void BgwSync_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error holds the exception thrown in DoWork, which the BackgroundWorker catches;
            // for database failures its message is already the DatabaseMessage.
            if (e.Error != null)
            {
                cUserMessage.ShowMessage(e.Error.Message, cStartData.JTAppMainName);
            }

            // Closed before the reload, and the fields cleared, so the next run's ShowProgressBar
            // builds a new window.
            this.CloseProgressBar();
            this.executeMatrikkelSyncButton.Enabled = true;

            this.GetMatrikkelVersion();
            // After the reload the focused row may differ, so the logs are fetched explicitly for
            // whichever version row is focused now.
            this.ShowChangeLogs();
        }

        #endregion

        #region Utilitiy methods

        /// <summary>
        /// Builds grid columns from listledetekster rows of type DETAIL for the given list. The
        /// caption column is chosen by the language suffix, for example overskrift_&lt;suffix&gt;.
        /// </summary>
        private GridView CreateGridView(string listName)
        {
            // Starts empty; only rows found in listledetekster become columns, so a list with no
            // DETAIL rows gives a view without columns.
            var gridView = new GridView();

            // Create a data table with the column definitions from the database
            var detailColumnDataTable = new DataTable();
            // cStartData.LangSuffix selects which overskrift column supplies the captions; if no
            // such column exists, the select fails and a DatabaseException is thrown.
            string sql =
                @"select feltnavn as field_name, " +
                $"overskrift_{cStartData.LangSuffix} as field_text, " +
                @"felttype as field_type, nvl(vis, 'N') as visible, indeks as ordering from listledetekster " +
                $"where listnavn = '{listName}' and listtype = 'DETAIL' " +
                @"order by indeks";

            string status = ActiveDatabase.DatabaseHandler.GetDataTable(detailColumnDataTable, sql);
            if (status != "OK")
            {
                throw new DatabaseException(status);
            }

            foreach (DataRow row in detailColumnDataTable.Rows)
            {
                // Field names are upper-cased to match the model's upper-case column names.
                string fieldName = row["FIELD_NAME"].ToString().ToUpper();
                string fieldText = row["FIELD_TEXT"].ToString();
                // Lower-cased so that the type checks below ignore case.
                string fieldType = row["FIELD_TYPE"].ToString().ToLower();
                // Only "J" makes a column visible. A null vis is read as 'N' by nvl, so the column
                // is hidden.
                bool visible = (row["VISIBLE"].ToString() == "J");
                // An ordering value that does not parse leaves orderIndex at 0.
                int.TryParse(row["ORDERING"].ToString(), out int orderIndex);

                // Create the column for the grid view
                var column = new GridColumn();
                // FieldName must equal a column name of the bound table; a definition whose name
                // is not in that table gets no values.
                column.FieldName = fieldName;
                column.Caption = fieldText;
                // The _ro variants are formatted the same way; any other type gets no display
                // format.
                if (fieldType == "desimal2" || fieldType == "desimal2_ro")
                {
                    column.DisplayFormat.FormatType = FormatType.Numeric;
                    // "n2" shows two decimals with group separators: 1234.5 is shown as 1,234.50
                    // under an English culture.
                    column.DisplayFormat.FormatString = "n2";
                }
                else if (fieldType == "time" || fieldType == "time_ro")
                {
                    // No format string is set, so the grid's default date-time format is used.
                    column.DisplayFormat.FormatType = FormatType.DateTime;
                }

                // Position comes from indeks, the same value the select sorts by.
                column.VisibleIndex = orderIndex;
                column.Visible = visible;
                gridView.Columns.Add(column);
            }

            return gridView;
        }

        /// <summary>
        /// The dialog filter follows the configured Excel extension. Any other setting leaves the
        /// dialog without a filter.
        /// </summary>
        private void ExportGridToExcel(DevExpress.XtraGrid.GridControl gridControl)
        {
            using (var dialog = new SaveFileDialog())
            {
                // Example: a setting of XLSX is lowered to xlsx and gives the *.xlsx filter.
                string excelExtension = cStartData.ExcelExtension.ToLower();
                if (excelExtension == "xls")
                {
                    dialog.Filter = "Excel files (*.xls)|*.xls|All files (*.*)|*.*";
                }
                else if (excelExtension == "xlsx")
                {
                    dialog.Filter = "Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
                }

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string fileName = dialog.FileName;
                    // The export format comes from the extension the user actually typed. Names
                    // that are neither .xls nor .xlsx are not exported.
                    string fileExtension = Path.GetExtension(fileName).ToLower();
                    if (fileExtension == ".xls")
                    {
                        // The grid is written as an .xls workbook.
                        gridControl.ExportToXls(fileName);
                    }
                    else if (fileExtension == ".xlsx")
                    {
                        // The grid is written as an .xlsx workbook.
                        gridControl.ExportToXlsx(fileName);
                    }

                    // The file is opened only if it exists on disk after the export step.
                    if (File.Exists(fileName))
                    {
                        // The file is handed to cFunctions.StartExportedReport after the export.
                        cFunctions.StartExportedReport(fileName);
                    }
                }
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: splitContainerControl1 stacks the button panel and version grid above
        /// splitContainerControl2, which holds the ground-property log on the left and the building
        /// log on the right. LocalizeForm later replaces the texts, images and grid views set here.
        /// </summary>
        private void InitializeComponent()
        {
            var gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            var resources = new ComponentResourceManager(typeof(MatrikkelSyncFormValviza));
            this.splitContainerControl1 = new SplitContainerControl();
            this.matrikkelVersionGridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView3 = new GridView();
            this.matrikkelVersionPanel = new PanelControl();
            this.executeMatrikkelSyncButton = new SimpleButton();
            this.splitContainerControl2 = new SplitContainerControl();
            this.groundPropertyChangeLogGroup = new GroupControl();
            this.groundPropertyChangeLogGridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new GridView();
            this.groundPropertyChangeLogToolStrip = new ToolStrip();
            this.exportGroundPropertyChangeLogToExcelButton = new ToolStripButton();
            this.buildingChangeLogGroup = new GroupControl();
            this.buildingChangeLogGridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new GridView();
            this.buildingChangeLogToolStrip = new ToolStrip();
            this.exportBuildingChangeLogToExcelButton = new ToolStripButton();
            ((ISupportInitialize)this.splitContainerControl1).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((ISupportInitialize)this.matrikkelVersionGridControl).BeginInit();
            ((ISupportInitialize)this.gridView3).BeginInit();
            ((ISupportInitialize)this.matrikkelVersionPanel).BeginInit();
            this.matrikkelVersionPanel.SuspendLayout();
            ((ISupportInitialize)this.splitContainerControl2).BeginInit();
            this.splitContainerControl2.SuspendLayout();
            ((ISupportInitialize)this.groundPropertyChangeLogGroup).BeginInit();
            this.groundPropertyChangeLogGroup.SuspendLayout();
            ((ISupportInitialize)this.groundPropertyChangeLogGridControl).BeginInit();
            ((ISupportInitialize)this.gridView1).BeginInit();
            this.groundPropertyChangeLogToolStrip.SuspendLayout();
            ((ISupportInitialize)this.buildingChangeLogGroup).BeginInit();
            this.buildingChangeLogGroup.SuspendLayout();
            ((ISupportInitialize)this.buildingChangeLogGridControl).BeginInit();
            ((ISupportInitialize)this.gridView2).BeginInit();
            this.buildingChangeLogToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = DockStyle.Fill;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.matrikkelVersionGridControl);
            this.splitContainerControl1.Panel1.Controls.Add(this.matrikkelVersionPanel);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Controls.Add(this.splitContainerControl2);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new Size(1384, 761);
            this.splitContainerControl1.SplitterPosition = 282;
            this.splitContainerControl1.TabIndex = 0;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // matrikkelVersionGridControl
            // 
            this.matrikkelVersionGridControl.Dock = DockStyle.Fill;
            gridLevelNode1.RelationName = "Level1";
            this.matrikkelVersionGridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] { gridLevelNode1 });
            this.matrikkelVersionGridControl.Location = new Point(0, 55);
            this.matrikkelVersionGridControl.MainView = this.gridView3;
            this.matrikkelVersionGridControl.Name = "matrikkelVersionGridControl";
            this.matrikkelVersionGridControl.Size = new Size(1384, 227);
            this.matrikkelVersionGridControl.TabIndex = 6;
            this.matrikkelVersionGridControl.ViewCollection.AddRange(new BaseView[] { this.gridView3 });
            // 
            // gridView3
            // 
            this.gridView3.GridControl = this.matrikkelVersionGridControl;
            this.gridView3.Name = "gridView3";
            this.gridView3.OptionsMenu.ShowConditionalFormattingItem = true;
            this.gridView3.OptionsMenu.ShowGroupSummaryEditorItem = true;
            this.gridView3.OptionsView.ColumnAutoWidth = false;
            this.gridView3.OptionsView.ShowFooter = true;
            // 
            // matrikkelVersionPanel
            // 
            this.matrikkelVersionPanel.Controls.Add(this.executeMatrikkelSyncButton);
            this.matrikkelVersionPanel.Dock = DockStyle.Top;
            this.matrikkelVersionPanel.Location = new Point(0, 0);
            this.matrikkelVersionPanel.Name = "matrikkelVersionPanel";
            this.matrikkelVersionPanel.Size = new Size(1384, 55);
            this.matrikkelVersionPanel.TabIndex = 5;
            // 
            // executeMatrikkelSyncButton
            // 
            this.executeMatrikkelSyncButton.Location = new Point(10, 10);
            this.executeMatrikkelSyncButton.Name = "executeMatrikkelSyncButton";
            this.executeMatrikkelSyncButton.Size = new Size(220, 33);
            this.executeMatrikkelSyncButton.TabIndex = 7;
            this.executeMatrikkelSyncButton.Text = "Execute matrikkel synchronization";
            this.executeMatrikkelSyncButton.Click += this.ExecuteMatrikkelSyncButton_Click;
            // 
            // splitContainerControl2
            // 
            this.splitContainerControl2.Dock = DockStyle.Fill;
            this.splitContainerControl2.Location = new Point(0, 0);
            this.splitContainerControl2.Name = "splitContainerControl2";
            this.splitContainerControl2.Panel1.Controls.Add(this.groundPropertyChangeLogGroup);
            this.splitContainerControl2.Panel1.Text = "Panel1";
            this.splitContainerControl2.Panel2.Controls.Add(this.buildingChangeLogGroup);
            this.splitContainerControl2.Panel2.Text = "Panel2";
            this.splitContainerControl2.Size = new Size(1384, 474);
            this.splitContainerControl2.SplitterPosition = 690;
            this.splitContainerControl2.TabIndex = 0;
            this.splitContainerControl2.Text = "splitContainerControl2";
            // 
            // groundPropertyChangeLogGroup
            // 
            this.groundPropertyChangeLogGroup.Controls.Add(this.groundPropertyChangeLogGridControl);
            this.groundPropertyChangeLogGroup.Controls.Add(this.groundPropertyChangeLogToolStrip);
            this.groundPropertyChangeLogGroup.Dock = DockStyle.Fill;
            this.groundPropertyChangeLogGroup.Location = new Point(0, 0);
            this.groundPropertyChangeLogGroup.Name = "groundPropertyChangeLogGroup";
            this.groundPropertyChangeLogGroup.Size = new Size(690, 474);
            this.groundPropertyChangeLogGroup.TabIndex = 8;
            this.groundPropertyChangeLogGroup.Text = "Change log for ground properties";
            // 
            // groundPropertyChangeLogGridControl
            // 
            this.groundPropertyChangeLogGridControl.Dock = DockStyle.Fill;
            this.groundPropertyChangeLogGridControl.Location = new Point(2, 45);
            this.groundPropertyChangeLogGridControl.MainView = this.gridView1;
            this.groundPropertyChangeLogGridControl.Name = "groundPropertyChangeLogGridControl";
            this.groundPropertyChangeLogGridControl.Size = new Size(686, 427);
            this.groundPropertyChangeLogGridControl.TabIndex = 7;
            this.groundPropertyChangeLogGridControl.ViewCollection.AddRange(new BaseView[] { this.gridView1 });
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.groundPropertyChangeLogGridControl;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsMenu.ShowConditionalFormattingItem = true;
            this.gridView1.OptionsMenu.ShowGroupSummaryEditorItem = true;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowFooter = true;
            // 
            // groundPropertyChangeLogToolStrip
            // 
            this.groundPropertyChangeLogToolStrip.BackColor = Color.Transparent;
            this.groundPropertyChangeLogToolStrip.Items.AddRange(new ToolStripItem[] { this.exportGroundPropertyChangeLogToExcelButton });
            this.groundPropertyChangeLogToolStrip.Location = new Point(2, 20);
            this.groundPropertyChangeLogToolStrip.Name = "groundPropertyChangeLogToolStrip";
            this.groundPropertyChangeLogToolStrip.Size = new Size(686, 25);
            this.groundPropertyChangeLogToolStrip.TabIndex = 9;
            this.groundPropertyChangeLogToolStrip.Text = "toolStrip2";
            // 
            // exportGroundPropertyChangeLogToExcelButton
            // 
            this.exportGroundPropertyChangeLogToExcelButton.Image = (Image)resources.GetObject("exportGroundPropertyChangeLogToExcelButton.Image");
            this.exportGroundPropertyChangeLogToExcelButton.ImageTransparentColor = Color.Magenta;
            this.exportGroundPropertyChangeLogToExcelButton.Name = "exportGroundPropertyChangeLogToExcelButton";
            this.exportGroundPropertyChangeLogToExcelButton.Size = new Size(103, 22);
            this.exportGroundPropertyChangeLogToExcelButton.Text = "Export to Excel";
            this.exportGroundPropertyChangeLogToExcelButton.Click += this.ExportGroundPropertyChangeLogToExcelButton_Click;
            // 
            // buildingChangeLogGroup
            // 
            this.buildingChangeLogGroup.Controls.Add(this.buildingChangeLogGridControl);
            this.buildingChangeLogGroup.Controls.Add(this.buildingChangeLogToolStrip);
            this.buildingChangeLogGroup.Dock = DockStyle.Fill;
            this.buildingChangeLogGroup.Location = new Point(0, 0);
            this.buildingChangeLogGroup.Name = "buildingChangeLogGroup";
            this.buildingChangeLogGroup.Size = new Size(689, 474);
            this.buildingChangeLogGroup.TabIndex = 9;
            this.buildingChangeLogGroup.Text = "Change log for buildings";
            // 
            // buildingChangeLogGridControl
            // 
            this.buildingChangeLogGridControl.Dock = DockStyle.Fill;
            this.buildingChangeLogGridControl.Location = new Point(2, 45);
            this.buildingChangeLogGridControl.MainView = this.gridView2;
            this.buildingChangeLogGridControl.Name = "buildingChangeLogGridControl";
            this.buildingChangeLogGridControl.Size = new Size(685, 427);
            this.buildingChangeLogGridControl.TabIndex = 8;
            this.buildingChangeLogGridControl.ViewCollection.AddRange(new BaseView[] { this.gridView2 });
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.buildingChangeLogGridControl;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsMenu.ShowConditionalFormattingItem = true;
            this.gridView2.OptionsMenu.ShowGroupSummaryEditorItem = true;
            this.gridView2.OptionsView.ColumnAutoWidth = false;
            this.gridView2.OptionsView.ShowFooter = true;
            // 
            // buildingChangeLogToolStrip
            // 
            this.buildingChangeLogToolStrip.BackColor = Color.Transparent;
            this.buildingChangeLogToolStrip.Items.AddRange(new ToolStripItem[] { this.exportBuildingChangeLogToExcelButton });
            this.buildingChangeLogToolStrip.Location = new Point(2, 20);
            this.buildingChangeLogToolStrip.Name = "buildingChangeLogToolStrip";
            this.buildingChangeLogToolStrip.Size = new Size(685, 25);
            this.buildingChangeLogToolStrip.TabIndex = 10;
            this.buildingChangeLogToolStrip.Text = "toolStrip1";
            // 
            // exportBuildingChangeLogToExcelButton
            // 
            this.exportBuildingChangeLogToExcelButton.Image = (Image)resources.GetObject("exportBuildingChangeLogToExcelButton.Image");
            this.exportBuildingChangeLogToExcelButton.ImageTransparentColor = Color.Magenta;
            this.exportBuildingChangeLogToExcelButton.Name = "exportBuildingChangeLogToExcelButton";
            this.exportBuildingChangeLogToExcelButton.Size = new Size(103, 22);
            this.exportBuildingChangeLogToExcelButton.Text = "Export to Excel";
            this.exportBuildingChangeLogToExcelButton.Click += this.ExportBuildingChangeLogToExcelButton_Click;
            // 
            // MatrikkelSyncFormValviza
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1384, 761);
            this.Controls.Add(this.splitContainerControl1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "MatrikkelSyncValvizaForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Matrikkel Synchronization";
            ((ISupportInitialize)this.splitContainerControl1).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((ISupportInitialize)this.matrikkelVersionGridControl).EndInit();
            ((ISupportInitialize)this.gridView3).EndInit();
            ((ISupportInitialize)this.matrikkelVersionPanel).EndInit();
            this.matrikkelVersionPanel.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainerControl2).EndInit();
            this.splitContainerControl2.ResumeLayout(false);
            ((ISupportInitialize)this.groundPropertyChangeLogGroup).EndInit();
            this.groundPropertyChangeLogGroup.ResumeLayout(false);
            this.groundPropertyChangeLogGroup.PerformLayout();
            ((ISupportInitialize)this.groundPropertyChangeLogGridControl).EndInit();
            ((ISupportInitialize)this.gridView1).EndInit();
            this.groundPropertyChangeLogToolStrip.ResumeLayout(false);
            this.groundPropertyChangeLogToolStrip.PerformLayout();
            ((ISupportInitialize)this.buildingChangeLogGroup).EndInit();
            this.buildingChangeLogGroup.ResumeLayout(false);
            this.buildingChangeLogGroup.PerformLayout();
            ((ISupportInitialize)this.buildingChangeLogGridControl).EndInit();
            ((ISupportInitialize)this.gridView2).EndInit();
            this.buildingChangeLogToolStrip.ResumeLayout(false);
            this.buildingChangeLogToolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
