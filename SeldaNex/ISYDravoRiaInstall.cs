using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Threading;
using DevExpress.XtraEditors;
using System.IO;
using DevExpress.XtraBars;
using WELDEBEX;
using JTLib;
using QuadaNix;

namespace SeldaNex
{
    public class ISYDravoRiaInstall : DevExpress.XtraEditors.XtraForm
    {
        bool b_dbexists = false;
        bool b_createjtdb = true;
        private BackgroundWorker bgw;
        private WaitInstall waitform;
        private WaitInstall waitform2;
        private WaitInstall waitform3;
        private string s_dbpath = "";
        private string s_sourcepath;
        private OleDbConnection conn;
        private DialogResult svar = DialogResult.Yes;
        private bool b_writetolog = true;
        private bool b_timedbelapsed = false;

        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton4;
        private DevExpress.XtraEditors.SimpleButton simpleButton5;
        private DevExpress.XtraEditors.SimpleButton simpleButton6;
        private DevExpress.XtraEditors.SimpleButton simpleButton7;
        private DevExpress.XtraEditors.SimpleButton simpleButton8;
        private DevExpress.XtraEditors.SimpleButton simpleButton9;
        private DevExpress.XtraEditors.SimpleButton simpleButton10;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton simpleButton11;
        private System.ComponentModel.IContainer components = null;

        public ISYDravoRiaInstall()
        {
            InitializeComponent();
            this.FormClosed += new FormClosedEventHandler(ISYDravoRiaInstall_FormClosed);
            // These buttons run single steps and are hidden, so only the numbered steps, start and
            // exit are visible, and the form height is cut to 300 to fit them.
            simpleButton3.Visible = false;
            simpleButton4.Visible = false;
            simpleButton5.Visible = false;
            simpleButton6.Visible = false;
            simpleButton7.Visible = false;
            simpleButton8.Visible = false;
            this.Height = 300;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ControlBox = false;
            this.Text = "Installing ISY DravoRia database";
            this.Icon = null;
            s_sourcepath = Application.ExecutablePath;
            s_sourcepath = Path.GetDirectoryName(s_sourcepath);
            WriteToLog("Start installing");
            WriteToLog("");
            WriteToLog("Installing ISY DravoRia " + DateTime.Now.ToShortDateString() + " - " + DateTime.Now.ToShortTimeString());
            //Check if client installation file exists
            if(File.Exists(Path.Combine(s_sourcepath, "setup.exe")))
            {
                simpleButton10.Enabled = true;
            }
            else
            {
                simpleButton10.Enabled = false;
            }
            //Check if client software is installed
            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\dravoria7", true);
            if (k != null)
            {
                simpleButton11.Enabled = true;
            }
            else
            {
                simpleButton11.Enabled = false;
            }
            //Check if database exists
            s_dbpath = "C:\\oraclexe\\oradata\\XE";
            if (File.Exists(s_dbpath + "\\SYSTEM.dbf"))
            {
                simpleButton1.Enabled = false;
                b_dbexists = true;
                WriteToLog("An Oracle XE database already exists on this computer");
            }
            else
            {
                simpleButton2.Enabled = false;
            }
        }

        private void ISYDravoRiaInstall_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing this form ends the application, so every path through CloseForm also stops
            // the wizard.
            Application.Exit();
        }

        private void mypros_Exited(object sender, EventArgs e)
        {
            if (waitform != null)
            {
                waitform.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// When logging is turned off, every message is shown in a message box instead of being
        /// written to the file.
        /// </summary>
        private void WriteToLog(string s_message)
        {
            if (b_writetolog)
            {
                // The log file is opened in append mode and closed on each call, so entries from
                // earlier runs are kept and each line is on disk before the next step starts.
                StreamWriter lw = new StreamWriter(Path.Combine(s_sourcepath, "isyjtlog.log"), true);
                lw.WriteLine(s_message);
                lw.Close();
            }
            else
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(s_message);
            }
        }

        private bool CheckLogFile()
        {
            bool b_ok = false;
            try
            {
                using (StreamReader sr = File.OpenText(Path.Combine(s_sourcepath + "\\Oracle10gXE", "setup.log")))
                {
                    string s = "";
                    while ((s = sr.ReadLine()) != null)
                    {
                        // Success means at least one line is exactly "ResultCode=0"; the whole
                        // file is read, so a later line with a different code does not undo it. A
                        // missing or unreadable file is logged and gives false.
                        if (s == "ResultCode=0") b_ok = true;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToLog(ex.Message);
            }
            return b_ok;
        }

        private bool CreateDatabase()
        {
            bool b_dbcreated = true;
            try
            {
                // An old setup.log is removed first so that CheckLogFile can only find
                // "ResultCode=0" written by this run and not by an earlier one.
                if (File.Exists(Path.Combine(s_sourcepath + "\\Oracle10gXE", "setup.log")))
                {
                    File.Delete(Path.Combine(s_sourcepath + "\\Oracle10gXE", "setup.log"));
                }

                if (File.Exists(s_sourcepath + "\\Oracle10gXE\\OracleXEUniv.exe"))
                {
                    WriteToLog("Start - creating database");
                    // The installer runs silently (/s), with answers from the .iss response file
                    // (/f1) and its result written to setup.log (/f2), which CheckLogFile reads
                    // afterwards. Paths are quoted because the source folder may contain spaces.
                    string s_cmd = "\"" + s_sourcepath + "\\Oracle10gXE\\OracleXEUniv.exe\" /s /f1\"" + s_sourcepath + "\\Oracle10gXE\\OracleXE-Install.iss\" /f2\"" + s_sourcepath + "\\Oracle10gXE\\setup.log\"";
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = "cmd.exe";
                    startInfo.Arguments = "/c \"" + s_cmd + "\"";
                    startInfo.WindowStyle = ProcessWindowStyle.Minimized;
                    Process mypros = new Process();
                    mypros.StartInfo = startInfo;
                    mypros.EnableRaisingEvents = true;
                    mypros.Exited += new EventHandler(mypros_Exited);
                    mypros.Start();

                    //Start a backgroundworker for checking creatingtime, because the Oracle installation program does not call onExit when creating the database
                    BackgroundWorker bgwdb = new BackgroundWorker();
                    bgwdb.DoWork += new DoWorkEventHandler(bgwdb_DoWork);
                    bgwdb.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgwdb_RunWorkerCompleted);
                    bgwdb.RunWorkerAsync();

                    waitform = new WaitInstall("Installing Oracle XE database");
                    // ShowDialog blocks this method until mypros_Exited sets OK or
                    // bgwdb_RunWorkerCompleted sets Cancel, so the setup.log check below runs only
                    // after the installer or the timeout has finished.
                    DialogResult d = waitform.ShowDialog();
                    if (d == DialogResult.OK)
                    {
                        WriteToLog("End - creating database");
                    }
                    else
                    {
                        WriteToLog("Database installation cancelled due to timeout of operation");
                    }
                    if (!CheckLogFile())
                    {
                        b_dbcreated = false;
                        WriteToLog("Something went wrong when installing the database - please check the logfile for the result (" + Path.Combine(s_sourcepath + "\\Oracle10gXE", "setup.log") + ")");
                        WriteToLog("One possible reason for the error may be that a Oracle XE database already exists on your computer");
                    }
                    else
                    {
                        WriteToLog("Database created");
                    }
                    // The wizard closes after the Oracle step whatever the outcome; because
                    // FormClosed calls Application.Exit, this ends the program.
                    CloseForm();
                }
                else
                {
                    b_dbcreated = false;
                    WriteToLog("Setup files for Oracle database is missing");
                }
            }
            catch (Exception ex)
            {
                b_dbcreated = false;
                WriteToLog("Error when creating database: " + ex.Message);
            }
            return b_dbcreated;
        }

        private void bgwdb_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            if (waitform != null)
            {
                // Only a genuine timeout cancels the dialog; if the worker finishes after the
                // installer has already closed it, nothing is changed.
                if (b_timedbelapsed)
                {
                    waitform.DialogResult = DialogResult.Cancel;
                }
            }
        }

        private void bgwdb_DoWork(object sender,
                            DoWorkEventArgs e)
        {
            // The wait dialog for the Oracle installer is released either by the process Exited
            // event or by this worker, so this sleep of 300000 ms (five minutes) is the longest
            // the user waits when the installer never reports its exit. The timeout only counts as
            // elapsed at once if C:\oraclexe was never created; if the folder exists, the dialog
            // stays open until Exited arrives or the installer has written setup.log.
            Thread.Sleep(300000);
            if (!System.IO.Directory.Exists("C:\\oraclexe"))
            {
                b_timedbelapsed = true;
            }
            else
            {
                while (!File.Exists(Path.Combine(s_sourcepath + "\\Oracle10gXE", "setup.log")))
                {
                    Thread.Sleep(5000);
                }
                b_timedbelapsed = true;
            }
        }

        private void simpleButton1_Click_1(object sender, EventArgs e)
        {
            try
            {
                CheckOLEDB(true);
                if (!b_dbexists)
                {
                    if (CreateDatabase())
                    {
                        simpleButton2.Enabled = true;
                    }
                }
                
            }
            catch (Exception ex)
            {
                WriteToLog(ex.Message); 
            }
        }

        private void bgw_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            // waitform3 is created on the UI thread right after RunWorkerAsync and before
            // ShowDialog; RunWorkerCompleted is raised on the UI thread, so it can only run once
            // ShowDialog is pumping messages, by which point waitform3 is set.
            waitform3.Close();
        }

        private void bgw_DoWork(object sender,
                            DoWorkEventArgs e)
        {
            // The five-second pause runs before the SYSTEM connection is tried, giving the batch
            // file started by RegistrateOLEDB, which is not awaited, time to register the
            // provider.
            Thread.Sleep(5000);
            bool b_conn = ConnectAsSystem();
            // Tablespaces and the dravoria user are created only for a new schema; when JT_DATA.dbf
            // already existed, b_createjtdb is false and only the update below can run.
            if (b_createjtdb && b_conn)
            {
                CreateTableSpaces();
                CreateDravoRiaUser();
                // RegSysPriv.bat is started without waiting, so it may still be running while
                // UpdateDravoRiaDatabase executes.
                System.Diagnostics.Process.Start(s_sourcepath + "\\RegSysPriv.bat");
            }
            // svar stays Yes unless the user declined the update prompt, so a new schema is always
            // filled and an existing one is updated only when the user agrees.
            if (svar == DialogResult.Yes && b_conn)
            {
                UpdateDravoRiaDatabase();
            }
        }

        private void RegistrateOLEDBOld()
        {
            try
            {
                string s_cmd = "regsvr32 /s \"C:\\oraclexe\\app\\oracle\\product\\10.2.0\\server\\BIN\\OraOLEDB10.dll\"";
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = "cmd.exe";
                startInfo.Arguments = "/c " + s_cmd;
                startInfo.WindowStyle = ProcessWindowStyle.Minimized;
                Process mypros2 = new Process();
                mypros2.StartInfo = startInfo;
                mypros2.EnableRaisingEvents = true;
                mypros2.Exited += new EventHandler(mypros2_Exited);
                WriteToLog("Runs command - " + startInfo.Arguments);
                mypros2.Start();
                waitform2 = new WaitInstall("Installing Oracle client software database");
                waitform2.ShowDialog();
            }
            catch (Exception ex)
            {
                WriteToLog("Error when registrating OraOLEDB: " + ex.Message);
            }
        }

        private void RegistrateOLEDB()
        {
            try
            {
                string s_cmd = "cmd.exe /c regsvr32 /s \"C:\\oraclexe\\app\\oracle\\product\\10.2.0\\server\\BIN\\OraOLEDB10.dll\"";
                // The command is written to RegOLEDB.bat next to the executable, overwriting any
                // earlier file, and started from there instead of directly.
                StreamWriter mywr = new StreamWriter(Path.Combine(s_sourcepath, "RegOLEDB.bat"), false);
                mywr.WriteLine(s_cmd);
                mywr.Close();
                WriteToLog("Runs command - " + s_cmd);
                System.Diagnostics.Process.Start(Path.Combine(s_sourcepath, "RegOLEDB.bat"));
            }
            catch (Exception ex)
            {
                WriteToLog("Error when registrating OraOLEDB: " + ex.Message);
            }
        }


        private void mypros2_Exited(object sender, EventArgs e)
        {
            if (waitform2 != null)
            {
                waitform2.DialogResult = DialogResult.OK;
            }
        }

        private bool OLEdbOK()
        {
            bool b_ok = false;
            try
            {
                string s_oledbname = FindOLEDBPath("OraOLEDB.Oracle");
                // The version-independent ProgID is tried first, then the versioned ".1" ProgID;
                // an empty string means neither was found.
                if (s_oledbname.Length == 0)
                {
                    s_oledbname = FindOLEDBPath("OraOLEDB.Oracle.1");
                }
                if (s_oledbname.Length > 0)
                {
                    string s_righttpath = "C:\\oraclexe\\app\\oracle\\product\\10.2.0\\server\\BIN\\OraOLEDB10.dll";
                    // The paths are compared ignoring case because registry values for Windows
                    // paths may differ in case from the fixed install path.
                    if (s_oledbname.ToLower() == s_righttpath.ToLower()) b_ok = true;
                }
                
            }
            catch (Exception ex)
            {
                WriteToLog(ex.Message);
            }
            return b_ok;
        }

        private void simpleButton2_Click_1(object sender, EventArgs e)
        {
            try
            {
                if (b_dbexists)
                {
                    // A JT_DATA.dbf datafile in the XE folder is taken as proof that the product
                    // schema was already created, because CreateTableSpaces places JT_DATA there.
                    if (File.Exists(s_dbpath + "\\JT_DATA.dbf"))
                    {
                        WriteToLog("The ISY DravoRia database already exists");
                        b_dbexists = true;
                        b_createjtdb = false;
                        svar = DevExpress.XtraEditors.XtraMessageBox.Show("The ISY DravoRia database is already installed on this computer. \r\nWould you like to update the ISY DravoRia database to the latest version?", "ISY DravoRia", MessageBoxButtons.YesNo);
                    }
                    else
                    {
                    }
                }
                // The provider is registered only when the OraOLEDB.Oracle CLSID does not already
                // point to the XE OraOLEDB10.dll, and it is then checked again. The batch file is
                // not awaited, so the second check can still fail even if registration completes
                // later.
                if (!OLEdbOK())
                {
                    RegistrateOLEDB();
                }
                if (OLEdbOK())
                {
                    //Start a backgroundworker for installing the database
                    bgw = new BackgroundWorker();
                    bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
                    bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
                    bgw.RunWorkerAsync();
                    waitform3 = new WaitInstall("Installing ISY DravoRia database");
                    waitform3.ShowDialog();
                    WriteToLog("ISY DravoRia database installed");
                    simpleButton9.Text = "Exit";
                    simpleButton1.Enabled = false;

                }
                else
                {
                    WriteToLog("Could not registrate the Oracle OLEDB component - please try to do this manually by running the following command in command prompt");
                    WriteToLog("regsvr32 /s \"C:\\oraclexe\\app\\oracle\\product\\10.2.0\\server\\BIN\\OraOLEDB10.dll\"");
                    WriteToLog("Then try to install the database again");
                }
            }
            catch (Exception ex)
            {
                WriteToLog(ex.Message); 
            }
        }

        private bool ConnectAsSystem()
        {
            bool b_ok = false;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = "Provider=OraOLEDB.Oracle;Data Source=XE;Password=<SYSTEM_PASSWORD>;User ID=system";
                conn.Open();
                if (conn.State != ConnectionState.Open)
                {
                    b_ok = false;
                }
                else
                {
                    b_ok = true;
                }
            }
            catch (Exception ex)
            {
                WriteToLog("Error connecting to database: " + ex.Message);
            }
            return b_ok;
        }

        private void simpleButton3_Click_1(object sender, EventArgs e)
        {

        }

        private void CreateTableSpaces()
        {
            try
            {
                // The statements run only on an open connection. Each CREATE has its own try, so a
                // failure such as an existing tablespace is logged and the remaining tablespaces
                // are still attempted.
                if (conn.State == ConnectionState.Open)
                {
                    WriteToLog("Creating tablespaces");
                    OleDbCommand olecommand = new OleDbCommand();
                    // Each tablespace has a starting size, grows by a fixed step and stops at a
                    // hard limit; for example JT_LOB starts at 900M, grows by 100M and stops at
                    // 1800M, which allows nine extensions.
                    string s_create1 = "CREATE TABLESPACE JT_LOB_IND DATAFILE 'C:\\oraclexe\\oradata\\XE\\JT_LOB_IND.dbf' SIZE 150M AUTOEXTEND ON NEXT 50M MAXSIZE 600M";
                    string s_create2 = "CREATE TABLESPACE JT_KODER_IND DATAFILE 'C:\\oraclexe\\oradata\\XE\\JT_KODER_IND.dbf' SIZE 100M AUTOEXTEND ON NEXT 20M MAXSIZE 200M";
                    string s_create3 = "CREATE TABLESPACE JT_DATA_IND DATAFILE 'C:\\oraclexe\\oradata\\XE\\JT_DATA_IND.dbf' SIZE 300M AUTOEXTEND ON NEXT 50M MAXSIZE 900M";
                    string s_create4 = "CREATE TABLESPACE JT_DATA DATAFILE 'C:\\oraclexe\\oradata\\XE\\JT_DATA.dbf' SIZE 300M AUTOEXTEND ON NEXT 50M MAXSIZE 900M";
                    string s_create5 = "CREATE TABLESPACE JT_LOB DATAFILE 'C:\\oraclexe\\oradata\\XE\\JT_LOB.dbf' SIZE 900M AUTOEXTEND ON NEXT 100M MAXSIZE 1800M";
                    string s_create6 = "CREATE TABLESPACE JT_KODER DATAFILE 'C:\\oraclexe\\oradata\\XE\\JT_KODER.dbf' SIZE 100M AUTOEXTEND ON NEXT 20M MAXSIZE 200M";
                    
                    int i_result;
                    try
                    {
                        olecommand.CommandText = s_create1;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }
                    try
                    {
                        olecommand.CommandText = s_create2;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }
                    try
                    {
                        olecommand.CommandText = s_create3;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }
                    try
                    {
                        olecommand.CommandText = s_create4;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }
                    try
                    {
                        olecommand.CommandText = s_create5;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }
                    try
                    {
                        olecommand.CommandText = s_create6;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }

                   
                }
            }
            catch (Exception ex)
            {
                WriteToLog(ex.Message);
            }
        }

        private void simpleButton4_Click(object sender, EventArgs e)
        {
            CreateTableSpaces();
        }

        private void CreateDravoRiaUser()
        {
            try
            {
                if (conn.State == ConnectionState.Open)
                {
                    WriteToLog("Creating ISY DravoRia system user (username=dravoria)");
                    OleDbCommand olecommand = new OleDbCommand();
                    // The user's default tablespace is jt_data, so CreateTableSpaces must run
                    // first; otherwise this statement fails, and the failure is only logged.
                    string s_create1 = "create user dravoria identified by dravoria default tablespace jt_data temporary tablespace temp";
                    string s_create2 = "grant dba to dravoria with admin option";
                    int i_result;
                    try
                    {
                        olecommand.CommandText = s_create1;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }

                    try
                    {
                        olecommand.CommandText = s_create2;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }
                }

            }
            catch (Exception ex)
            {
                WriteToLog(ex.Message);
            }
        }

        private void CreateExtraPriv()
        {
            try
            {
                OleDbCommand olecommand = new OleDbCommand();
                conn.Close();
                // This reconnects the shared conn as SYS with SYSDBA privilege, replacing the
                // SYSTEM session that the other methods use.
                conn.ConnectionString = "Provider=OraOLEDB.Oracle.1;Data Source=XE;User ID=sys;Password=<SYSTEM_PASSWORD>;DBA Privilege=SYSDBA";
                conn.Open();
                if (conn.State == ConnectionState.Open)
                {
                    string s_create1 = "grant select on sys.v_$session to dravoria with grant option";
                    string s_create2 = "grant select on dba_jobs to dravoria with grant option";
                    string s_create3 = "grant select on dba_dml_locks to dravoria with grant option";
                    string s_create4 = "grant select on sys.v_$mystat to dravoria with grant option";
                    int i_result;
                    try
                    {
                        olecommand.CommandText = s_create1;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }
                    try
                    {
                        olecommand.CommandText = s_create2;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }
                    try
                    {
                        olecommand.CommandText = s_create3;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }
                    try
                    {
                        olecommand.CommandText = s_create4;
                        olecommand.Connection = conn;
                        i_result = olecommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex.Message);
                    }

                }

            }
            catch (Exception ex)
            {
                WriteToLog(ex.Message);
            }
        }

        private void simpleButton5_Click(object sender, EventArgs e)
        {
            CreateDravoRiaUser();
        }

        private string FindOLEDBPath(string s_oledbname)
        {
            string s_path = "";
            try
            {
                Microsoft.Win32.RegistryKey mykey;
                // Resolution runs in two steps: ProgID\CLSID gives the class id, then
                // CLSID\{id}\InProcServer32 gives the DLL path. The first value name is taken in
                // each key, which is normally the unnamed default value. An empty result means the
                // ProgID or its CLSID value is missing.
                mykey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s_oledbname + "\\CLSID", false);
                if (mykey != null)
                {
                    string[] names = mykey.GetValueNames();
                    if (names.Length > 0)
                    {
                        string s_clsid = (string)mykey.GetValue(names[0]);
                        Microsoft.Win32.RegistryKey mykey2;
                        mykey2 = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\" + s_clsid + "\\InProcServer32", false);
                        string[] names2 = mykey2.GetValueNames();
                        if (names2.Length > 0)
                        {
                            string s_pathdll = (string)mykey2.GetValue(names2[0]);
                            s_path = s_pathdll;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToLog(ex.Message);
            }
            return s_path;
        }

       private void CheckOLEDB(bool b_log)
       {
            try
            {
                string s_oledbname = FindOLEDBPath("OraOLEDB.Oracle");
                if (s_oledbname.Length == 0)
                {
                    s_oledbname = FindOLEDBPath("OraOLEDB.Oracle.1");
                }
                if (s_oledbname.Length > 0)
                {
                    if (b_log)
                    {
                        // The Oracle home is the part of the DLL path before "\bin\", for example
                        // "C:\ora\bin\OraOLEDB10.dll" gives "C:\ora", from which the old
                        // tnsnames.ora path is built. The search is done on a lowercased copy but
                        // Substring uses the original string; both have the same length, so the
                        // index still matches.
                        int i = s_oledbname.ToLower().IndexOf("\\bin\\");
                        string s_path = s_oledbname.Substring(0, i);
                        WriteToLog("");
                        WriteToLog("A Oracle OLEDB com-object already exists on your computer - when installing the new database the old version will be inactive");
                        WriteToLog("If you experience any problems with your existing Oracle programs after installation, the previous version of OLEDB can be restored");
                        WriteToLog("To restore the previous version - please run the following command in the command prompt:");
                        WriteToLog("regsvr32 " + s_oledbname);
                        WriteToLog("");
                        WriteToLog("If you restore your previous OLEDB version - please add the SQL*Net information from the new database in your old tnsnames.ora file");
                        WriteToLog("The old tnsnames.ora file: " + s_path + "\\network\\admin\\tnsnames.ora");
                        WriteToLog("The new tnsnames.ora file: C:\\oraclexe\\app\\oracle\\product\\10.2.0\\server\\NETWORK\\ADMIN\\tnsnames.ora");
                        WriteToLog("");
                    }
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                WriteToLog(ex.Message);
            }
        }

        private void simpleButton6_Click(object sender, EventArgs e)
        {
            CheckOLEDB(true);
        }

        private void UpdateDravoRiaDatabase()
        {
            try
            {
                // The update connects with its own dravoria credentials on the XE alias, which
                // requires the user created in CreateDravoRiaUser. Nothing happens unless DBStatus
                // is "OK".
                WELDEBEX.cJTDBUpdate dbup = new WELDEBEX.cJTDBUpdate("dravoria", "dravoria", "XE");
                if (dbup.DBStatus == "OK")
                {
                    string sType = "5000";
                    string sNoUsers = "326651-235489";
                    string snavType = "1";
                    bool buseroperor = true;
                    bool busertemplate = true;
                    string YesNoOK = dbup.UpdateISYDravoRiaDBFromRes(true,sType,sNoUsers,snavType,"Demo","STD",buseroperor,busertemplate,false);
                    // Any result other than "OK" is raised as an exception carrying that text,
                    // which skips InsertStartModules and StartDBJobs and is logged below.
                    if (YesNoOK != "OK")
                    {
                        throw new Exception(YesNoOK);
                    }
                    else
                    {
                    }
                    dbup.InsertStartModules();
                    dbup.StartDBJobs();
                    WriteToLog("Database updated");
                }
            }
            catch (Exception ex)
            {
                WriteToLog(ex.Message);
            }
            return;
        }

        private void simpleButton7_Click(object sender, EventArgs e)
        {
        }

        private void simpleButton8_Click(object sender, EventArgs e)
        {
            UpdateDravoRiaDatabase();
        }

        private void CloseForm()
        {
            // The button text records progress: it stays "Cancel" until a step completes and then
            // becomes "Exit", which decides which closing message goes to the log.
            if (simpleButton9.Text == "Cancel")
            {
                WriteToLog("Installation cancelled");
            }
            else
            {
                WriteToLog("Installation finished");
            }
            this.Close();
        }

        private void simpleButton9_Click(object sender, EventArgs e)
        {
            CloseForm();
        }

        private void simpleButton10_Click(object sender, EventArgs e)
        {
            try
            {
                string s_path = Path.Combine(s_sourcepath, "setup.exe");
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = s_path;
                startInfo.WindowStyle = ProcessWindowStyle.Minimized;
                Process mypros2 = new Process();
                mypros2.StartInfo = startInfo;
                mypros2.Start();
                simpleButton11.Enabled = true;
                simpleButton9.Text = "Exit";
                // setup.exe is started without waiting, so this message is logged as soon as the
                // installer launches, not when it finishes.
                WriteToLog("Client software installed");
                simpleButton10.Enabled = false;
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message);
            }
        }

        private void simpleButton11_Click(object sender, EventArgs e)
        {
            try
            {
                string path = "";
                Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\dravoria7", true);
                if (k != null)
                {
                    path = (string)k.GetValue("JT7_PATH");
                }
                // A missing registry key leaves path empty, but a key with no JT7_PATH value gives
                // null, and in that case the Length check throws and the exception is shown in the
                // message box.
                if (path.Length > 0)
                {
                    // DravoRia.ini is expected in the folder above "\dll\" in the client path, for
                    // example "C:\JT\dll\jt.exe" gives "C:\JT\DravoRia.ini". If the path has no
                    // "\dll\" segment, IndexOf returns -1 and Substring throws.
                    int i = path.ToLower().IndexOf("\\dll\\");
                    string s_inifile = path.Substring(0, i) + "\\DravoRia.ini";
                    JTLib.Logger l = new Logger(s_inifile, true, true);
                    // These settings make the client connect to the local XE alias as dravoria
                    // using the Oracle OLE DB provider, matching the user created in step 2.
                    l.add("JTAppType=FENRIVIO");
                    l.add("DBProvider=OraOLEDB.Oracle");
                    l.add("Logon=No");
                    l.add("Username=dravoria");
                    l.add("Password=dravoria");
                    l.add("DatabaseAlias=XE");
                    l.Dispose();
                    System.Diagnostics.Process.Start(path);
                    WriteToLog("Client software started"); 
                    CloseForm();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("ISY DravoRia client software is not installed");
                }
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton4 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton5 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton6 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton7 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton8 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton9 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton10 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton11 = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // simpleButton3
            // 
            this.simpleButton3.Location = new System.Drawing.Point(12, 347);
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Size = new System.Drawing.Size(311, 23);
            this.simpleButton3.TabIndex = 7;
            this.simpleButton3.Text = "Connect to database";
            this.simpleButton3.Click += new System.EventHandler(this.simpleButton3_Click_1);
            // 
            // simpleButton2
            // 
            this.simpleButton2.Location = new System.Drawing.Point(75, 97);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(248, 23);
            this.simpleButton2.TabIndex = 6;
            this.simpleButton2.Text = "Create ISY DravoRia database (Step 2)";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click_1);
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(73, 55);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(250, 23);
            this.simpleButton1.TabIndex = 5;
            this.simpleButton1.Text = "Create Oracle database (Step 1)";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click_1);
            // 
            // simpleButton4
            // 
            this.simpleButton4.Location = new System.Drawing.Point(12, 387);
            this.simpleButton4.Name = "simpleButton4";
            this.simpleButton4.Size = new System.Drawing.Size(311, 23);
            this.simpleButton4.TabIndex = 8;
            this.simpleButton4.Text = "Create tablespaces";
            this.simpleButton4.Click += new System.EventHandler(this.simpleButton4_Click);
            // 
            // simpleButton5
            // 
            this.simpleButton5.Location = new System.Drawing.Point(12, 428);
            this.simpleButton5.Name = "simpleButton5";
            this.simpleButton5.Size = new System.Drawing.Size(311, 23);
            this.simpleButton5.TabIndex = 9;
            this.simpleButton5.Text = "Create dravoria user";
            this.simpleButton5.Click += new System.EventHandler(this.simpleButton5_Click);
            // 
            // simpleButton6
            // 
            this.simpleButton6.Location = new System.Drawing.Point(12, 311);
            this.simpleButton6.Name = "simpleButton6";
            this.simpleButton6.Size = new System.Drawing.Size(311, 23);
            this.simpleButton6.TabIndex = 10;
            this.simpleButton6.Text = "Check OLEDB existence";
            this.simpleButton6.Click += new System.EventHandler(this.simpleButton6_Click);
            // 
            // simpleButton7
            // 
            this.simpleButton7.Location = new System.Drawing.Point(12, 552);
            this.simpleButton7.Name = "simpleButton7";
            this.simpleButton7.Size = new System.Drawing.Size(311, 23);
            this.simpleButton7.TabIndex = 11;
            this.simpleButton7.Text = "Install ISY DravoRia";
            this.simpleButton7.Click += new System.EventHandler(this.simpleButton7_Click);
            // 
            // simpleButton8
            // 
            this.simpleButton8.Location = new System.Drawing.Point(12, 473);
            this.simpleButton8.Name = "simpleButton8";
            this.simpleButton8.Size = new System.Drawing.Size(311, 23);
            this.simpleButton8.TabIndex = 12;
            this.simpleButton8.Text = "Update database";
            this.simpleButton8.Click += new System.EventHandler(this.simpleButton8_Click);
            // 
            // simpleButton9
            // 
            this.simpleButton9.Location = new System.Drawing.Point(75, 226);
            this.simpleButton9.Name = "simpleButton9";
            this.simpleButton9.Size = new System.Drawing.Size(248, 23);
            this.simpleButton9.TabIndex = 14;
            this.simpleButton9.Text = "Cancel";
            this.simpleButton9.Click += new System.EventHandler(this.simpleButton9_Click);
            // 
            // simpleButton10
            // 
            this.simpleButton10.Location = new System.Drawing.Point(75, 140);
            this.simpleButton10.Name = "simpleButton10";
            this.simpleButton10.Size = new System.Drawing.Size(248, 23);
            this.simpleButton10.TabIndex = 15;
            this.simpleButton10.Text = "Install ISY DravoRia client software (Step 3)";
            this.simpleButton10.Click += new System.EventHandler(this.simpleButton10_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(14, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(376, 19);
            this.labelControl1.TabIndex = 16;
            this.labelControl1.Text = "ISY DravoRia - Database and client installation";
            // 
            // simpleButton11
            // 
            this.simpleButton11.Location = new System.Drawing.Point(75, 183);
            this.simpleButton11.Name = "simpleButton11";
            this.simpleButton11.Size = new System.Drawing.Size(248, 23);
            this.simpleButton11.TabIndex = 17;
            this.simpleButton11.Text = "Start ISY DravoRia";
            this.simpleButton11.Click += new System.EventHandler(this.simpleButton11_Click);
            // 
            // ISYDravoRiaInstall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(407, 593);
            this.Controls.Add(this.simpleButton11);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.simpleButton10);
            this.Controls.Add(this.simpleButton9);
            this.Controls.Add(this.simpleButton8);
            this.Controls.Add(this.simpleButton7);
            this.Controls.Add(this.simpleButton6);
            this.Controls.Add(this.simpleButton5);
            this.Controls.Add(this.simpleButton4);
            this.Controls.Add(this.simpleButton3);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.simpleButton1);
            this.Name = "ISYDravoRiaInstall";
            this.Text = "XtraForm1";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
