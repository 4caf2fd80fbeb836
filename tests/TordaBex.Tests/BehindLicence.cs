using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVStartup;

namespace TordaBex.Tests
{
    /// <summary>
    /// The one way in for tests of the jobs behind the licence check (the check itself stays in
    /// force: nothing here passes CheckLicense, and jt_kunde stays empty).
    ///
    ///     using (var start = BehindLicence.Open("FENRIVIO"))
    ///     {
    ///         var main = (SeldaNex.ISYMain)start.Form;
    ///         ...
    ///     }
    ///
    /// Open(appType, args) logs on as FDVStart.StartDravoRia does (the README's arguments, then
    /// <paramref name="args"/>, then JTAppType=appType: both layers' JTArgs, the DatabaseHandler on
    /// the stand-in in ActiveDatabase and JTDBConn.cActiveConn); gives FDVLib.cStartData and
    /// JTLib.cStartData what their constructors load after the licence check (jtparameters, the
    /// log-on's user from t11bruker and t146person, t131moduler, the valid area codes, the levels
    /// and the parameter settings), through the classes' own code where it can be called on its
    /// own; then, as StartDravoRia, CheckReadOnlyAccess, cJTWinLayout.SetControlSizes and
    /// FDVStart.GetFormType(). Form is GetFormType's window (not shown). Any dialog that opens
    /// while the helper lives (a message box, a prompt) is closed unanswered and named in Prompts,
    /// unless a test answers it: Answering runs a step of the test with the dialogs it expects
    /// answered at once. Dispose disposes the window and the connection opened
    /// and restores every static of the start (both start data classes, FDVStart, the active
    /// connections, the window layout, the file folders, the message switches).
    /// </summary>
    internal sealed class BehindLicence : IDisposable
    {
        /// <summary>The README's start arguments.</summary>
        public static readonly string[] Args = { "DBProviderType=ODBC", "DBProvider=MariaDB Unicode", "DatabaseAlias=" + DatabaseStandIn.Database, "Username=" + DatabaseStandIn.User, "Password=" + DatabaseStandIn.Password, "Logon=No" };

        /// <summary>GetFormType's window (null when it gives none).</summary>
        public Form Form { get; private set; }

        /// <summary>The windows that opened meanwhile and were closed unanswered ("Type: caption: message").</summary>
        public List<string> Prompts { get; private set; }

        /// <summary>
        /// A test's answer to the dialogs it expects all the while (Answering is the way for one
        /// step): called once for each dialog that opens; one it answers (true) is left to close
        /// itself, any other is closed unanswered.
        /// </summary>
        public Func<Form, bool> Answer { get; set; }

        /// <summary>How long a dialog that was answered is left to close itself.</summary>
        static readonly TimeSpan AnsweredGrace = TimeSpan.FromSeconds(10);

        static readonly Type[] StartStatics =
        {
            typeof(FDVLib.cStartData), typeof(JTLib.cStartData), typeof(FDVStart), typeof(ActiveDatabase),
            typeof(JTDBConn.cActiveConn), typeof(QuadaNix.cJTWinLayout), typeof(LanviVan.cLobEvents),
            typeof(FDVUserMessage.cUserMessage), typeof(JTUserMessage.cUserMessage),
            // (cJTEvent keeps the map window and the last object window: windows of this test's thread.)
            typeof(SeldaNex.cJTEvent),
        };

        readonly Dictionary<FieldInfo, object> kept = new Dictionary<FieldInfo, object>();
        readonly DatabaseHandler active = ActiveDatabase.DatabaseHandler;
        readonly JTDBConn.cDBConn activeconn = JTDBConn.cActiveConn.ActiveConn;
        readonly Timer closer = new Timer { Interval = 300 };
        // The dialogs answered, with the time of their answer; Answering's answer meanwhile.
        readonly Dictionary<Form, DateTime> answered = new Dictionary<Form, DateTime>();
        Func<Form, bool> answering;
        Exception answerfailed;

        BehindLicence()
        {
            Prompts = new List<string>();
            // (ActiveDatabase's handler is an auto-property: its backing field is kept too.)
            foreach (Type type in StartStatics)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        kept[field] = field.GetValue(null);
        }

        public static BehindLicence Open(string appType, params string[] args)
        {
            return Open(null, appType, args);
        }

        /// <summary>
        /// An answer that reads a print preview (a window holding the document's text) as it opens:
        /// the text goes to <paramref name="read"/> and the preview is closed.
        /// </summary>
        public static Func<Form, bool> PreviewReader(Action<string> read)
        {
            return f =>
            {
                if (f.Controls.Count != 1 || !(f.Controls[0] is TextBox))
                    return false;
                read(f.Controls[0].Text);
                f.Close();
                return true;
            };
        }

        /// <summary>Open, with <paramref name="answer"/> as Answer from the start on (for a dialog that the start mode shows).</summary>
        public static BehindLicence Open(Func<Form, bool> answer, string appType, params string[] args)
        {
            DatabaseStandIn.EnsureStarted();
            if (Environment.GetEnvironmentVariable("TEMP") == null)
                Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            var start = new BehindLicence { Answer = answer };
            try
            {
                // Messages show as a user sees them, whatever an earlier test left switched off.
                FDVUserMessage.cUserMessage.SuppressMessages = false;
                JTUserMessage.cUserMessage.SuppressMessages = false;
                start.closer.Tick += (s, e) => start.CloseDialogs();
                start.closer.Start();
                start.Form = start.Answering<Form, Form>(f => false, null, () => LogOnAndOpen(Args.Concat(args).Concat(new[] { "JTAppType=" + appType }).ToArray()));
                return start;
            }
            catch
            {
                start.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Runs <paramref name="run"/> (a step of the test) with the dialogs it opens answered at
        /// once, as soon as the UI thread is idle: each modal window of type T that
        /// <paramref name="which"/> picks gets <paramref name="answer"/> once and is then left to
        /// close itself (for a while: see AnsweredGrace); every other dialog, also one that the
        /// answer brings up, is closed unanswered and named in Prompts. Gives run's result; an
        /// answer that fails closes its dialog and fails the step.
        /// </summary>
        public TResult Answering<T, TResult>(Func<T, bool> which, Action<T> answer, Func<TResult> run) where T : Form
        {
            Func<Form, bool> before = answering;
            answering = form =>
            {
                if (!(form is T) || !which((T)form))
                    return before != null && before(form);
                try { answer((T)form); }
                catch (Exception e) { answerfailed = answerfailed ?? e; form.Close(); }
                return true;
            };
            EventHandler idle = (s, e) => CloseDialogs();
            Application.Idle += idle;
            try
            {
                TResult result = run();
                if (answerfailed != null)
                    throw new InvalidOperationException("Answering " + typeof(T).Name, answerfailed);
                return result;
            }
            finally
            {
                Application.Idle -= idle;
                answering = before;
                answerfailed = null;
            }
        }

        /// <summary>
        /// Closes the dialogs open now (a message box, a prompt) unanswered and names each in
        /// Prompts ("Type: caption: message"), but for those that Answering's or Answer's answer
        /// takes; the closer calls it while a dialog waits.
        /// </summary>
        public void CloseDialogs()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (form == Form || !form.Modal || form.IsDisposed)
                    continue;
                DateTime at;
                if (answered.TryGetValue(form, out at))
                {
                    if (DateTime.Now - at < AnsweredGrace)
                        continue;
                    Prompts.Add("Not closed after its answer: " + Named(form));
                }
                else
                {
                    // Marked first: the answer may wait in a dialog of its own, which comes here again.
                    answered[form] = DateTime.Now;
                    if ((answering != null && answering(form)) || (Answer != null && Answer(form)))
                        continue;
                    answered.Remove(form);
                    Prompts.Add(Named(form));
                }
                if (!form.IsDisposed)
                    form.Close();
            }
        }

        /// <summary>A dialog as Prompts names it: "Type: caption: message" (the message of a message box).</summary>
        static string Named(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return form.GetType().Name + ": " + form.Text + (text != null ? ": " + text.GetValue(form) : "");
        }

        /// <summary>StartDravoRia's steps with the start data loaded as below.</summary>
        static Form LogOnAndOpen(string[] startArgs)
        {
            // As Program.Main: the log-on keys seeded empty, then the command line.
            FDVLib.cStartData.JTArgs = new Hashtable { { "DatabaseAlias", "" }, { "Username", "" }, { "Password", "" } };
            string[] jtargs = FDVStart.SetJTArgs(startArgs);
            string exepath = Application.ExecutablePath;
            FDVLib.cStartData.ApplicationPath = exepath;
            FDVLib.cStartData.DataDirectory = exepath;
            new FDVLib.cJTApplicationText();
            new JTLib.cJTApplicationText();
            new WelriLix.cFDVImageRes();
            FDVLib.cStartData.ReadIniFile();
            foreach (string arg in jtargs)
                FDVLib.cStartData.ParseJTParameter(arg, "commandline");
            FDVLib.cStartData.JTAppType = FDVLib.cStartData.JTArgs["JTAppType"].ToString();

            string logon = (string)typeof(FDVStart).GetMethod("LogOnToDatabase", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { FDVLib.cStartData.JTArgs["Logon"].ToString() });
            if (logon != "OK")
                throw new InvalidOperationException("Log-on: " + logon);
            DatabaseHandler conn = ActiveDatabase.DatabaseHandler;
            JTDBConn.cActiveConn.ActiveConn = conn;
            FDVLib.cStartData.JTDBDescription = QuadaNix.cLogOnNew.GetDBDescription(FDVLib.cStartData.JTDBName);
            LoadStartData(typeof(FDVLib.cStartData), conn, FDVLib.cStartData.JTUser, FDVLib.cStartData.JTUser, conn);

            JTLib.cStartData.JTArgs = new Hashtable();
            foreach (DictionaryEntry arg in FDVLib.cStartData.JTArgs)
                JTLib.cStartData.ParseJTParameter(arg.Key + "=" + arg.Value, "commandline");
            JTLib.cStartData.JTTempPath = FDVLib.cStartData.JTTempPath;
            FDVLib.cStartData.JTReadOnly = new FDVLib.cStartData().CheckReadOnlyAccess();
            QuadaNix.cJTWinLayout.SetControlSizes();
            LoadStartData(typeof(JTLib.cStartData), conn, FDVLib.cStartData.JTUser, JTLib.cStartData.JTUser, (JTDBConn.cDBConn)conn);

            return FDVStart.GetFormType();
        }

        // What both constructors set from jtparameters after the licence check, in their order.
        // Text settings: member, parameter.
        static readonly string[,] Texts =
        {
            { "ImageDBPath", "ImageDBPath" }, { "DocumentDBPath", "DocumentDBPath" }, { "SMTPHost", "SMTPHost" }, { "SMTPPort", "SMTPPort" },
            { "SMTPUseDefaultCredentials", "SMTPUseDefaultCredentials" }, { "ConnectToMapURL", "ConnectToMapURL" }, { "JobWorkFlow", "JobWorkFlow" },
            { "CondRelation", "CondRelation" }, { "DefectModeRelation", "DefectModeRelation" }, { "DefectCauseRelation", "DefectCauseRelation" },
            { "AdminCodesForNC", "AdminCodesForNC" }, { "OkoPeriodType", "OKOPeriodType" }, { "ConfigType", "ConfigType" },
            { "AgressoServerAdress", "AgressoServerAdress" }, { "NISServerAdress", "NISServerAdress" }, { "NISProgramPath", "NISProgramPath" },
            { "s_documentlistviewtype", "DocumentDefaultViewType" }, { "s_imagelistviewtype", "ImageDefaultViewType" }, { "s_wizardforfastop", "WizardForFastOp" },
            { "s_levelprefix1", "LevelPrefix1" }, { "s_levelprefix2", "LevelPrefix2" }, { "s_levelprefix3", "LevelPrefix3" }, { "s_levelprefix4", "LevelPrefix4" },
            { "s_levelprefix5", "LevelPrefix5" }, { "s_levelprefix6", "LevelPrefix6" }, { "s_levelprefix7", "LevelPrefix7" }, { "s_levelprefix8", "LevelPrefix8" },
            { "s_levelprefix9", "LevelPrefix9" }, { "s_levelprefix10", "LevelPrefix10" }, { "s_codeplanname", "EquipCodePlan" },
            { "s_codeplannameadmin", "AdminCodePlan" }, { "s_defaultCostcentre", "DefaultCostCentre" }, { "s_partlystatus", "PartlyStatus" },
            { "s_showwindowsasdialog", "ShowAllWindowsAsDialog" },
        };
        // Levels (Convert.ToInt32 of the text; 5 when it is no number) and the work-order number range (0).
        static readonly string[,] Numbers =
        {
            { "i_noofequiplevels", "NoOfLevelsEquip", "5" }, { "i_minshownlevel", "MinShownLevel", "5" }, { "i_maxshownlevel", "MaxShownLevel", "5" },
            { "i_noofadminlevels", "NoOfLevelsAdmin", "5" }, { "i_minshownleveladmin", "MinShownLevelAdmin", "5" }, { "i_maxshownleveladmin", "MaxShownLevelAdmin", "5" },
            { "i_AO_max", "AO_Slutt", "0" }, { "i_AO_min", "AO_Start", "0" },
        };
        // Switches: member, parameter, the values that turn it on.
        static readonly string[,] Switches =
        {
            { "b_showwindowsviewer", "UseWindowsPictureViewer", "true" }, { "b_checkguarantee", "CheckGuarantee", "true" },
            { "b_usesamewindow", "UseSameWindowForList", "J" }, { "b_allowquickplan", "AllowQuickPlan", "J" },
            { "b_allowquickexecution", "AllowQuickExecution", "J" }, { "b_allowpartialexecution", "AllowPartialExecution", "J" },
            { "b_allowmultiplejobbspes_k", "AllowMultipleJobbspesK", "J" }, { "b_forceexecutioninorder", "ForceExecutionInOrder", "J" },
            { "b_AskUseTodaysDateInFutureAO", "AskUseTodaysDateInFutureAO", "J" }, { "b_NORLALIXAgresso", "NORLALIXAgresso", "J" },
            { "b_addinitials", "AddInitialsEmail", "J" }, { "b_IDAINTAdvanced", "IDAINTadvanced", "J" }, { "b_NISOko", "NISOko", "J" },
            { "WinMapLink", "WinMapLink", "J" }, { "b_SimulerResultat", "SimulerResultat", "J" }, { "THBInDB", "THBInDB", "true" },
            { "b_usetreeforcodes", "UseTreeForCodes", "Yes|true" }, { "b_showobjecturlinexplorer", "ShowObjectURLInExplorer", "Yes|true" },
        };
        // Texts with a default for an empty parameter.
        static readonly string[,] Defaults =
        {
            { "s_continuospagenumbering", "ContinuousPageNumbering", "false" }, { "s_edocs", "eDOCS", "N" },
            { "s_usefilenameasdocname", "UseFilenameAsDocname", "N" }, { "s_usefilenameasimagename", "UseFilenameAsImagename", "N" },
            { "s_eDOCS_HTTP_Link", "eDOCS_HTTP_Link", "" },
        };
        // The user's privileges in t11bruker ("J", samlemapper "Y").
        static readonly string[,] Privileges =
        {
            { "b_showObjFolders", "samlemapper", "Y" }, { "b_usercreatejob", "createjob_priv", "J" }, { "b_usermovejob", "movejob_priv", "J" },
            { "b_userplanjob", "planjob_priv", "J" }, { "b_userclosejob", "closejob_priv", "J" }, { "b_userpermitstart", "permitstart_priv", "J" },
            { "b_userpermitend", "permitend_priv", "J" },
        };

        /// <summary>
        /// The part of cStartData's constructor (FDVLib's or JTLib's) after the licence check. The
        /// constructor reads jt_kunde first and keeps it in its start data (empty here), then,
        /// past the check, this.
        /// </summary>
        static void LoadStartData(Type sd, DatabaseHandler conn, string username, string jtuser, object classconn)
        {
            bool fdvlib = sd == typeof(FDVLib.cStartData);
            var startdata = new DataSet();
            Set(sd, "startdata", startdata);
            Get(conn, startdata, "jt_kunde", "select * from jt_kunde");
            if (fdvlib)
                Set(sd, "timestampfieldname", FDVLib.cStartData.DBProvider == "SQLServer" ? "timestamp_field" : "timestamp");
            Get(conn, startdata, "jtparameters", "select parametername, parametervalue from jtparameters");
            Func<string, string> par = name => (string)sd.GetMethod("GetJTParameter").Invoke(null, new object[] { name });
            Func<string, bool> on = name => (bool)sd.GetMethod("GetJTParameterBool").Invoke(null, new object[] { name });

            string owner = par("DBOwner");
            Set(sd, "jtdbowner", string.IsNullOrEmpty(owner) ? "DRAVORIA" : owner);
            for (int i = 0; i < Texts.GetLength(0); i++)
                Set(sd, Texts[i, 0], par(Texts[i, 1]));
            Set(sd, "WorkingHours", FDVLib.cFunctions.ObjectIdToInt(par("WorkingHours")));
            if (par("ExcelExtension") != null)
                Set(sd, "s_excelextension", par("ExcelExtension").ToUpper());
            for (int i = 0; i < Numbers.GetLength(0); i++)
            {
                int value;
                try { value = Convert.ToInt32(par(Numbers[i, 1])); }
                catch { value = int.Parse(Numbers[i, 2]); }
                Set(sd, Numbers[i, 0], value);
            }
            string plan = par("EquipCodePlan");
            int equiplevels = (int)Value(sd, "i_noofequiplevels");
            Set(sd, "i_arealevel", plan == "EBL" ? equiplevels - 5 : fdvlib && plan == "TFM" ? 3 : 1);
            if (par("UseOldJS") == "N") Set(sd, "b_xe", true);
            if (par("UseFormCache") == "J") Set(sd, "b_usecache", true);

            // The user's person (work-order code, name, department, resource).
            DataSet person = new DataSet();
            Get(conn, person, "t146person", "select person_k, person_t, avd, objectid from t146person where brukerid = '" + jtuser.Replace("'", "''") + "'");
            if (person.Tables[0].Rows.Count == 1)
            {
                DataRow row = person.Tables[0].Rows[0];
                Set(sd, "s_myworkordercode", row[0].ToString());
                Set(sd, "myfullname", row[1].ToString());
                Set(sd, "mydepartment", row[2].ToString());
                Set(sd, "myresourceid", row[3].ToString());
            }
            string nametype = par("MyNameType");
            if (string.IsNullOrEmpty(nametype))
                Set(sd, "s_myworkordername", null);
            else if (nametype == "OracleUser")
                Set(sd, "s_myworkordername", jtuser);
            else if (nametype == "JTPersonNavn")
                Set(sd, "s_myworkordername", Value(sd, "myfullname"));
            string day = par("DayOfWeek");
            Set(sd, "DayOfWeek", Enum.GetNames(typeof(DayOfWeek)).Contains(day) ? Enum.Parse(typeof(DayOfWeek), day) : DayOfWeek.Monday);
            string rule = par("CalendarWeekRule");
            Set(sd, "CalendarWeekRule", rule == "FirstFullWeek" ? CalendarWeekRule.FirstFullWeek : rule == "FirstDay" ? CalendarWeekRule.FirstDay : CalendarWeekRule.FirstFourDayWeek);

            for (int i = 0; i < Switches.GetLength(0); i++)
                Set(sd, Switches[i, 0], Switches[i, 2].Split('|').Contains(par(Switches[i, 1])));
            if (fdvlib)
            {
                Set(sd, "b_wowizdetailchecked", par("wowizdetailchecked") == "J");
                Set(sd, "b_wowizdetaildisabled", par("wowizdetaildisabled") == "J");
            }
            Set(sd, "b_useimagesinlist", on("UseImagesInList"));
            if (fdvlib && par("BrukSynkUtstyr") == "N") Set(sd, "BrukSynkUtstyr", false);
            if (!fdvlib && !string.IsNullOrEmpty(par("DefaultListImageID")))
            {
                int image;
                Set(sd, "idefaultimageforlist", int.TryParse(par("DefaultListImageID"), out image) ? image : 0);
            }
            // Images and documents in the database or as files in the folders of the parameters.
            bool imageindb = par("ImageInDB") == "true";
            bool imagefolder = !string.IsNullOrEmpty(LanviVan.cLobEvents.ImageDBPath);
            Set(sd, "ImageInDB", imageindb || !imagefolder);
            if (!imageindb) Set(sd, "ImageFilePathInDB", imagefolder);
            bool docindb = par("DocumentInDB") == "true";
            Set(sd, "DocumentInDB", docindb);
            if (!docindb) Set(sd, "DocumentFilePathInDB", !string.IsNullOrEmpty(LanviVan.cLobEvents.DocumentDBPath));
            for (int i = 0; i < Defaults.GetLength(0); i++)
            {
                string value = par(Defaults[i, 1]);
                Set(sd, Defaults[i, 0], value == null || value.Trim() == "" ? Defaults[i, 2] : value);
            }
            string codeandname = par("UseCodeAndName");
            Set(sd, "s_usecodeandname", codeandname == null || codeandname.Trim() == "" ? (fdvlib ? "3" : "1") : codeandname);
            if (!new[] { "Yes", "true" }.Contains(par("AllowSaveLogonLocally"))) Set(sd, "SaveLogon", false);
            if (!fdvlib)
            {
                Set(sd, "testcode", true);
                Set(sd, "b_enablemapconnforplant", new[] { "Yes", "true", "J" }.Contains(par("EnableMapConnForPlant")));
                Set(sd, "b_enablemapconnfordampart", new[] { "Yes", "true", "J" }.Contains(par("EnableMapConnForDamPart")));
            }

            // The modules and the user.
            Get(conn, startdata, "t131moduler", "select modul from t131moduler");
            Get(conn, startdata, "t11bruker", "select * from t11bruker where upper(brukerid) = '" + username.ToUpper().Replace("'", "''") + "'");
            if (startdata.Tables["t11bruker"].Rows.Count != 1)
                throw new InvalidOperationException("DBEMISSINGUSERINFO: no t11bruker row for " + username);
            DataRow user = startdata.Tables["t11bruker"].Rows[0];
            if (user["status"].ToString() == "I")
                throw new InvalidOperationException("This user is not active - can not start the application");
            if (fdvlib) Set(sd, "userMustChangePassword", user["usermustchangepassword"].ToString() == "J");
            Set(sd, "i_userimage", user["userimage"].ToString());
            Set(sd, "s_debug", user["debug"].ToString());
            if (user["debug"].ToString() == "C") Set(sd, "b_usecache", true);
            else if (user["debug"].ToString() == "J") Set(sd, "b_usecache", false);
            for (int i = 0; i < Privileges.GetLength(0); i++)
                if (user[Privileges[i, 1]].ToString() == Privileges[i, 2])
                    Set(sd, Privileges[i, 0], true);
            string language = user["sprak"].ToString();
            Set(sd, "s_userlanguage", language.Length == 0 ? "Norsk" : language);
            string reportpath = user["repfilename"].ToString();
            Set(sd, "jtreportpath", reportpath.Length == 0 ? Value(sd, "jttemppath") : reportpath);
            string reporttype = user["repfiletype"].ToString();
            Set(sd, "jtreportfiletype", reporttype.Length == 0 ? "PDF" : reporttype);
            sd.GetMethod("SetLangSuffix", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            string suffix = (string)Value(sd, "s_langsuffix");
            if (fdvlib)
            {
                FDVLib.cJTApplicationText.SetCulture(suffix);
                Set(sd, "s_langdateformat", CommonLibraries.ApplicationResources.ApplicationResources.LanguageDateFormat);
            }
            else
            {
                JTLib.cJTApplicationText.SetCulture(suffix);
                Set(sd, "s_langdateformat", JTRes.cJTApplicationTextRes.LangDateFormat);
            }
            string viewer = user["pictureviewer"].ToString();
            if (viewer.Length > 0) Set(sd, "b_showwindowsviewer", viewer != "JT");
            Get(conn, startdata, "t146person", "select avd from t146person where brukerid = '" + (fdvlib ? jtuser : username).ToUpper().Replace("'", "''") + "'");
            Set(sd, "suserdep", startdata.Tables["t146person"].Rows.Count > 0 ? startdata.Tables["t146person"].Rows[0]["avd"].ToString().ToUpper() : null);

            // The valid area codes, through the class's own code; FDVLib's spell-check dictionaries.
            sd.GetMethod("UpdateValidAreaCodes", new[] { classconn.GetType() }).Invoke(null, new[] { classconn });
            if (fdvlib)
                FDVLib.cStartData.AddDictionary();
        }

        static void Get(DatabaseHandler conn, DataSet ds, string table, string sql)
        {
            string status = conn.GetDataSet(ds, table, sql);
            if (status != "OK")
                throw new InvalidOperationException(table + ": " + status);
        }

        static MemberInfo Member(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            MemberInfo member = (MemberInfo)type.GetField(name, flags) ?? type.GetProperty(name, flags);
            if (member == null)
                throw new MissingMemberException(type.FullName, name);
            return member;
        }

        static void Set(Type type, string name, object value)
        {
            MemberInfo member = Member(type, name);
            if (member is FieldInfo)
                ((FieldInfo)member).SetValue(null, value);
            else
                ((PropertyInfo)member).SetValue(null, value, null);
        }

        static object Value(Type type, string name)
        {
            MemberInfo member = Member(type, name);
            return member is FieldInfo ? ((FieldInfo)member).GetValue(null) : ((PropertyInfo)member).GetValue(null, null);
        }

        public void Dispose()
        {
            closer.Stop();
            closer.Dispose();
            if (Form != null && !Form.IsDisposed)
                Form.Dispose();
            // The log-on's connections: the handler, its pair on the JT layer (cDBConn's conversion,
            // which JTLib's start data take) and cActiveConn's, when a test logged on anew (else
            // they stay open until collected).
            if (ActiveDatabase.DatabaseHandler != null && ActiveDatabase.DatabaseHandler != active)
            {
                ((JTDBConn.cDBConn)ActiveDatabase.DatabaseHandler).Dispose();
                ActiveDatabase.DatabaseHandler.Dispose();
            }
            if (JTDBConn.cActiveConn.ActiveConn != null && JTDBConn.cActiveConn.ActiveConn != activeconn)
                JTDBConn.cActiveConn.ActiveConn.Dispose();
            foreach (var field in kept)
                field.Key.SetValue(null, field.Value);
            // What the windows left is finalized here, while this thread waits: their fonts,
            // deleted on the finalizer thread while the next test's windows draw, ended the test
            // host (libgdiplus is not thread-safe).
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }

    /// <summary>What the job tests read of the program's windows: a private field, the controls of a kind.</summary>
    internal static class WindowParts
    {
        public static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T inner in All<T>(c)) yield return inner;
            }
        }
    }
}
