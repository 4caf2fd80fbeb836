/*
 * Holds application-wide start-up state in static fields. This state covers arguments from the
 * command line and ini file, database parameters from jtparameters, the logged-in user's row from
 * t11bruker, and SQL WHERE fragments limiting which areas and departments the user may see.
 * ReadIniFile is called first: it decodes each ini line with DeCryptate and feeds it to
 * ParseJTParameter, which fills JTArgs and the connection fields. The constructor then loads the
 * customer row, checks license and version, loads parameters, modules and the user row, and builds
 * the access filters through UpdateValidAreaCodes. Most privilege checks read Rows[0] of the
 * cached t11bruker table and throw until the constructor has filled it.
 */
using System;
using System.Collections;
using System.Data;
using System.Security;
using System.IO;
using System.Collections.Generic;
using System.Security.Principal;
using JTDBConn;
using LanviVan;
using JTRes;
using JTUserMessage;
using Microsoft.Win32;

namespace JTLib
{
    /// <summary cref="cStartData">
    /// Klasse for informasjon knyttet til brukeren og applikasjonen (på applikasjonsnivå)
    /// </summary>
    public class cStartData
    {
        /* --------------------------------------------- */
        /* Felter med startverdier                       */
        /* --------------------------------------------- */
        private static string jtapptype = "ISY";
        /// <summary>
        /// Fixed identity values. In the constructor, jtappversion is compared with the dbversjon
        /// column of jt_kunde. A mismatch sends DBOwner into the database-update app type and stops
        /// every other user.
        /// </summary>
        private static string jtappmainname = "ISY DravoRia";
        private static string jtdbowner = "DRAVORIA";
        private static string jtappversion = "7.4.3";
        private static string jtbuildversion = "05";
        private static string jtbuildtime = "29.01.2014-12:00";
        private static bool b_usecad = true;
        /// <summary>
        /// One DataSet shared by all static members. The constructor adds the tables jt_kunde,
        /// jtparameters, t131moduler, t11bruker and t146person to it. The privilege checks and
        /// GetJTParameter read these tables by name and throw while they are absent.
        /// </summary>
        private static System.Data.DataSet startdata;
        private static string startparams = "";
        /// <summary>
        /// Separators reads only indices 2 to 5 of this array; every entry holds ".".
        /// </summary>
        private static string[] sSeparators = { ".", ".", ".", ".", ".", "." };
        /// <summary>
        /// Instance field. It holds "OK" after a successful constructor, otherwise the text
        /// describing the failure; callers read it through StartDataOK because the constructor does
        /// not throw.
        /// </summary>
        private string startdataok;
        /// <summary>
        /// Upper-cased avd of the user's first t146person row, or null when there is none; set near
        /// the end of the constructor.
        /// </summary>
        private static string suserdep;
        /// <summary>
        /// The toolbar, list, icon and sorting codes and the thirteen show flags below are
        /// concatenated by ExplorerSetup in declaration order. Each show flag holds "J" to show its
        /// folder or "N" to hide it.
        /// </summary>
        private static string s_toolbardirection = "H";
        private static string s_listdetails = "J";
        private static string s_iconsize = "S";
        private static string s_sorting = "NA";
        private static string s_showjobs = "J";
        private static string s_showestimated = "J";
        private static string s_showdefects = "J";
        private static string s_showconditions = "J";
        private static string s_showdocuments = "J";
        private static string s_showrcm = "J";
        private static string s_showarticle = "J";
        private static string s_showrcmdetails = "J";
        private static string s_showresources = "J";
        private static string s_showworkorders = "J";
        private static string s_showhistory = "J";
        private static string s_showorders = "J";
        private static string s_showrelobj = "J";
        private static string s_documentlistviewtype = "Details";
        private static string s_imagelistviewtype = "Thumbnails";
        private static string s_debug = "N";
        private static bool b_showwindowsviewer = false;
        /// <summary>
        /// Holds the userimage column of the user row as text.
        /// </summary>
        private static string i_userimage;
        /// <summary>
        /// Area filter strings produced by ValidCodes; each stays empty until UpdateValidAreaCodes
        /// runs.
        /// </summary>
        private static string svalidareas = "";
        /// <summary>
        /// Per-level area filters for category U, with index 0 for level 1. ValidCodes fills only
        /// the levels up to AreaLevel; ValidLevels reads them.
        /// </summary>
        private static string[] validlevels = { "", "", "", "", "" };
        private static string svalidareas_slett = "";
        private static string svalidareas_skriv = "";
        private static string svalidareas_les = "";
        /// <summary>
        /// Department filters built by ValidDep. They are rebuilt only while still empty, so within
        /// one process they are computed once.
        /// </summary>
        private static string svaliddepartments = "";
        private static string svaliddepartments_both = "";
        private static string sareafield = "k1";
        private static string svalidareas_adm = "";
        private static string svalidareas_book = "";
        private static string svalidplanttreeobjects = "";
        private static bool b_showObjFolders = false;
        private static string s_userlanguage;
        private static string s_langsuffix;
        private static string s_langdateformat;
        private static string jtdbversion = "";
        /// <summary>
        /// License count, default 1. CheckLicense overwrites it from the key a user types in.
        /// </summary>
        private static int i_jtantlis = 1;
        private static string s_wizardforfastop;
        /// <summary>
        /// Equipment and admin level counts from jtparameters, read in the constructor; the
        /// equipment count also drives AreaLevel for the EBL code plan.
        /// </summary>
        private static int i_noofequiplevels;
        private static int i_minshownlevel;
        private static int i_maxshownlevel;
        private static string s_codeplanname;
        private static int i_noofadminlevels;
        private static int i_minshownleveladmin;
        private static int i_maxshownleveladmin;
        private static int i_arealevel;
        private static string s_codeplannameadmin;
        private static string s_showwindowsasdialog;
        private static bool b_xe = false;
        private static bool b_checkguarantee = false;
        private static string s_partlystatus = "D";
        /// <summary>
        /// Separator prefixes per level for category U, returned by LevelPrefix. The defaults are
        /// "" for level 1 and "." below; the constructor replaces them from jtparameters, where a
        /// missing parameter gives null.
        /// </summary>
        private static string s_levelprefix1 = "";
        private static string s_levelprefix2 = ".";
        private static string s_levelprefix3 = ".";
        private static string s_levelprefix4 = ".";
        private static string s_levelprefix5 = ".";
        private static string s_levelprefix6 = ".";
        private static string s_levelprefix7 = ".";
        private static string s_levelprefix8 = ".";
        private static string s_levelprefix9 = ".";
        private static string s_levelprefix10 = ".";
        private static string s_defectjobCAasOrder;
        private static string s_defaultCostcentre;
        private static bool b_showobjecturlinexplorer = false;
        private static bool b_usetreeforcodes = false;
        private static string s_usecodeandname = "1";
        private static bool b_enablemapconnforplant = false;
        private static bool b_enablemapconnfordampart = false;
        private static bool b_usercreatejob = false;
        private static bool b_usermovejob = false;
        private static bool b_userplanjob = false;
        private static bool b_userclosejob = false;
        private static bool b_userpermitstart = false;
        private static bool b_userpermitend = false;
        /// <summary>
        /// Cache for ListGridShowText; null makes the next read load the text again.
        /// </summary>
        private static string s_listdatashowtext = null;
        private static string s_edocs = "N";
        private static string s_usefilenameasimagename = "N";
        private static string s_usefilenameasdocname = "N";
        private static string s_eDOCS_HTTP_Link = "";
        private static string s_AgressoServerAdress = "";
        private static string s_NISServerAdress = "";
        private static bool b_NORLALIXAgresso = false;
        private static bool b_IDAINTAdvanced = false;
        private static bool b_NISOko = false;
        private static string s_NISProgramPath = "";
        private static bool b_AskUseTodaysDateInFutureAO = false;
        private static bool b_SimulerResultat = false;
        private static string defaultskin = "Office 2010 Silver";
        private static bool b_usesamewindow = true;
        private static bool b_allowquickplan = false;
        private static bool b_allowquickexecution = false;
        private static bool b_allowpartialexecution = false;
        private static bool b_forceexecutioninorder = true;
        private static bool b_savelogon = false;
        private static bool b_allowmultiplejobbspes_k = false;
        private static bool b_addinitials = false;
        /// <summary>
        /// Set by the Username argument (upper-cased) or the JTUser setter. Most owner checks
        /// compare it with DBOwner and throw while it is null.
        /// </summary>
        private static string jtuser;
        private static string jtpwd;
        /// <summary>
        /// Default connection values; ParseJTParameter replaces them from the DatabaseAlias,
        /// WsUsername, WsPassword and WsUrl arguments.
        /// </summary>
        private static string jtdbname = "dravoria";
        private static string jtwsosuser = "wsdomain\\wsuser";
        private static string jtwsospwd = "<WS_PASSWORD>";
        private static string jtwsurl = "https://203.0.113.10/WSJTDBConn.asmx";
        private static string s_jtargs;
        /// <summary>
        /// Ten slots filled by IniArgs. A slot that a later split does not reach keeps its earlier
        /// text, including these initial values.
        /// </summary>
        private static string[] jtargs = { "Test1=Temp", "Test2=Temp", "Test3=Temp", "Test4=Temp", "Test5=Temp", "Test6=Temp", "Test7=Temp", "Test8=Temp", "Test9=Temp", "Test10=Temp" };
        private static string jtdebugmode = "N";
        /// <summary>
        /// Provider values are filled lazily by DBProviderType and DBProvider, or directly by
        /// ParseJTParameter.
        /// </summary>
        private static string dbprovidertype;
        private static string dbprovider;
        private static string jtreportpath;
        private static string jtreportfiletype;
        /// <summary>
        /// Default temp folder. ReadIniFile replaces it with the TEMP environment variable, and a
        /// JTTempPath argument parsed later replaces that.
        /// </summary>
        private static string jttemppath = "c:\\temp";
        private static string externaldbpath = "";
        private static bool winMapLink = false;
        private static string winMapLinkSourceConnection = "";
        private static string winMapLinkDestConnection = "";
        private static string vismaEDIpath;
        private static string s_def_metatype = "FDV_KRAFT";
        /// <summary>
        /// Argument table filled by ParseJTParameter. It must be assigned through JTArgs before
        /// ReadIniFile or ParseJTParameter run, since both call it without a null check.
        /// </summary>
        private static Hashtable jtarguments;
        private static string jtformicon;
        private static string jtformtitle;
        private static string sjtscreenres;
        private static string smtphost;
        private static string smtpport;
        private static string smtpusedefaultcredentials;
        private static string connecttomapurl;
        private static bool b_jtreadonly;
        /// <summary>
        /// Storage defaults: images, thumbnails and documents in the database, no file-path mode.
        /// The constructor rewrites all of them from jtparameters.
        /// </summary>
        private static bool b_imageindb = true;
        private static bool b_thbindb = true;
        private static bool b_docindb = true;
        private static bool b_docfiledb = false;
        private static bool b_imagefiledb = false;
        private static bool b_show_control_tooltip = true;
        private static bool b_show_listinwindow = false;
        /// <summary>
        /// Public column names for the first five code levels.
        /// </summary>
        public static string s_k1_navn = "k1";
        public static string s_k2_navn = "k2";
        public static string s_k3_navn = "k3";
        public static string s_k4_navn = "k4";
        public static string s_k5_navn = "k5";
        private static string logpath;
        private static string endpointAO;
        private static string endpointEQ;
        private static string csvpath;
        private static string s_jobworkflow = "";
        private static string s_condrelation;
        private static string s_defmoderelation;
        private static string s_admincodesfornc;
        private static string s_defcauserelation;
        private static string s_myworkordername;
        private static string s_myworkordercode;
        /// <summary>
        /// Base folders for file-path storage; their setters also copy them into cLobEvents.
        /// </summary>
        private static string s_documentdbpath;
        private static string s_imagedbpath;
        private static string s_okoperiodtype;
        private static int i_workhours;
        private static string s_configtype = "";
        /// <summary>
        /// Same values the constructor switches use for unknown parameters: the first-four-day week
        /// rule and Monday.
        /// </summary>
        private static System.Globalization.CalendarWeekRule cwr_calendarweekrule = System.Globalization.CalendarWeekRule.FirstFourDayWeek;
        private static System.DayOfWeek dow_dayofweek = System.DayOfWeek.Monday;
        /// <summary>
        /// ReadIniFile clears this when the ReadIniFile argument is "false", and later calls then
        /// skip the ini file too.
        /// </summary>
        private static bool b_useinifile = true;
        /// <summary>
        /// Client folder from the OracleClientPath argument; a non-empty value replaces the oci.dll
        /// search in ReadIniFile.
        /// </summary>
        private static string s_oraclepath = "";
        private static bool b_usecache = false;
        /// <summary>
        /// Default resource id "0" plus empty department and full name; they stay when t146person
        /// does not hold exactly one row for the user.
        /// </summary>
        private static string myresourceid = "0";
        private static string mydepartment = "";
        private static string myfullname = "";
        private static string s_continuospagenumbering = "true";
        private static bool b_isosuer = false;
        /// <summary>
        /// Range from the AO_Start and AO_Slutt parameters; 0 when missing or non-numeric.
        /// </summary>
        private static int i_AO_min;
        private static int i_AO_max;
        private static string s_excelextension = "XLS";
        private static string timemessage = "";
        /// <summary>
        /// OS user name without its domain part, set by ReadIniFile and used there to pick a
        /// per-user ini file.
        /// </summary>
        private static string s_osuser;
        private static bool b_useimagesinlist = false;
        private static int idefaultimageforlist = 0;
        private static bool b_handlelistgriddoubleclickevent = true;
        /// <summary>
        /// Public flag that the constructor sets to true.
        /// </summary>
        public static bool testcode = false;

        /* --------------------------------------------- */
        /* Attributter knyttet til applikasjonen         */
        /* --------------------------------------------- */
        /// <summary cref="cStartData.ApplicationPath">
        ///  Setter stien for applikasjonen
        /// </summary> 
        public static string ApplicationPath { set; get; }
        /// <summary cref="cStartData.DataDirectory">
        /// Ev bufferstien for executable fila
        /// </summary>         
        public static string DataDirectory { set; get; }
        /// <summary cref="cStartData.s_argstext">
        /// setter verdien for argumentstexten
        /// </summary> 
        public static string SArgsText { set { s_jtargs = value; } }

        /// <summary cref="cStartData.DictionaryFileName">
        /// Stien til ordboka for stavekontrollen
        /// </summary> 
        public static string DictionaryFileName { get { return Path.GetDirectoryName(ApplicationPath) + "\\nb_NO.dic"; } }
        /// <summary cref="cStartData.GrammerFileName">
        /// Stien til ordboka for stavekontrollen
        /// </summary> 
        public static string GrammerFileName { get { return Path.GetDirectoryName(ApplicationPath) + "\\nb_NO.aff"; } }

        /// <summary cref="cStartData.ImageFieldName">
        /// BLOB-feltet i bildetabellen
        /// </summary> 
        public static string ImageFieldName
        {
            // Name of the image key column, chosen from DBProvider on every read. With the default
            // provider OraOLEDB.Oracle the result is image.
            get
            {
                if (DBProvider == "MSAccess" || DBProvider == "SQLServer")
                {
                    return "image_id";
                }
                else
                {
                    return "image";
                }
            }
        }

        /// <summary cref="cStartData.HandleListGridDoubleClickEvent">
        /// Om dobbeltklikk i listegrid skal håndteres
        /// </summary> 
        public static bool HandleListGridDoubleClickEvent { get { return b_handlelistgriddoubleclickevent; } set { b_handlelistgriddoubleclickevent = value; } }

        /// <summary cref="cStartData.JTOSUser">
        /// OS-brukeren som kjører applikasjonen
        /// </summary> 
        public static string JTOSUser { get { return s_osuser; } }

        /// <summary cref="cStartData.UseImagesInList">
        /// Om bilder skal vises i lister
        /// </summary> 
        public static bool UseImagesInList { get { return b_useimagesinlist; } }

        /// <summary cref="cStartData.DefaultImageForList">
        /// Standardbilde for lister
        /// </summary> 
        public static int DefaultImageForList { get { return idefaultimageforlist; } }

        /// <summary cref="cStartData.UseCad">
        /// Om CAD benyttes
        /// </summary> 
        public static bool UseCad { get { return b_usecad; } }

        /// <summary cref="cStartData.TimeMessage">
        /// Tidsmelding
        /// </summary> 
        public static string TimeMessage { get { return timemessage; } set { timemessage = value; } }

        /// <summary cref="cStartData.ExcelExtension">
        /// Filendelse for Excel-eksport
        /// </summary> 
        public static string ExcelExtension { get { return s_excelextension; } }

        /// <summary cref="cStartData.DefaultSkinName">
        /// Standard skin for applikasjonen
        /// </summary> 
        public static string DefaultSkinName { get { return defaultskin; } set { defaultskin = value; } }

        /// <summary cref="cStartData.ContinuousPageNumbering">
        /// Fortløpende sidenummerering
        /// </summary> 
        public static string ContinuousPageNumbering { get { return s_continuospagenumbering; } }

        /// <summary cref="cStartData.UseCache">
        /// Om skjemacache skal benyttes
        /// </summary> 
        public static bool UseCache { get { return b_usecache; } }

        /// <summary cref="cStartData.MyResourceID">
        /// Ressurs-id for brukeren
        /// </summary> 
        public static string MyResourceID { get { return myresourceid; } }

        /// <summary cref="cStartData.UseSameWindow">
        /// Om samme vindu skal brukes for lister
        /// </summary> 
        public static bool UseSameWindow { get { return b_usesamewindow; } set { b_usesamewindow = value; } }

        /// <summary cref="cStartData.AllowQuickPlan">
        /// Tillat hurtigplanlegging
        /// </summary> 
        public static bool AllowQuickPlan { get { return b_allowquickplan; } set { b_allowquickplan = value; } }

        /// <summary cref="cStartData.AllowQuickExecution">
        /// Tillat hurtigutførelse
        /// </summary> 
        public static bool AllowQuickExecution { get { return b_allowquickexecution; } set { b_allowquickexecution = value; } }

        /// <summary cref="cStartData.AllowPartialExecution">
        /// Tillat delvis utførelse
        /// </summary> 
        public static bool AllowPartialExecution { get { return b_allowpartialexecution; } set { b_allowpartialexecution = value; } }

        /// <summary cref="cStartData.AllowMultipleJobbspesK">
        /// Tillat flere jobbspesifikasjoner med samme kode
        /// </summary> 
        public static bool AllowMultipleJobbspesK { get { return b_allowmultiplejobbspes_k; } set { b_allowmultiplejobbspes_k = value; } }

        /// <summary cref="cStartData.ForceExecutionInOrder">
        /// Tving utførelse i rekkefølge
        /// </summary> 
        public static bool ForceExecutionInOrder { get { return b_forceexecutioninorder; } set { b_forceexecutioninorder = value; } }

        /// <summary cref="cStartData.JTAppType">
        /// Applikasjonstype, FENRIVIO, ISYPark, EVISDRAVORIA
        /// </summary> 
        public static string JTAppType { get { return jtapptype; } set { jtapptype = value; } }

        /// <summary cref="cStartData.JTDebugMode">
        /// Arv fra commandline for å sette appen i debug-mode
        /// </summary> 
        public static string JTDebugMode { get { return jtdebugmode; } set { jtdebugmode = value; } }

        /// <summary cref="cStartData.JTFormIcon">
        /// Path til ikon som skal være i alle form
        /// </summary> 
        public static string JTFormIcon { get { return jtformicon; } set { jtformicon = value; } }

        /// <summary cref="cStartData.JTFormTitle">
        /// Tittelen som skal stå på alle form
        /// </summary> 
        public static string JTFormTitle { get { return jtformtitle; } set { jtformtitle = value; } }

        /// <summary cref="cStartData.IsOSUser">
        /// Sier om det er OS-bruker som skal logges på
        /// </summary> 
        public static bool IsOsUser { get { return b_isosuer; } set { b_isosuer = value; } }

        /// <summary cref="cStartData.JTUser">
        /// Arv fra commandline - brukernavnet for å logge på
        /// </summary> 
        public static string JTUser { get { return jtuser; } set { jtuser = value; } }

        /// <summary cref="cStartData.JTPwd">
        /// Arv fra commandline - passord for å logge på
        /// </summary> 
        public static string JTPwd { get { return jtpwd; } set { jtpwd = value; } }

        /// <summary cref="cStartData.JTDBName">
        /// Arv fra commandline - servicenavnet for databasen
        /// </summary> 
        public static string JTDBName { get { return jtdbname; } set { jtdbname = value; } }

        /// <summary cref="cStartData.JTWSOSUser">
        /// Arv fra commandline - OS-User for web service
        /// </summary> 
        public static string JTWSOSUser { get { return jtwsosuser; } set { jtwsosuser = value; } }
        /// <summary cref="cStartData.JTWSOSPwd">
        /// Arv fra commandline - WS brukerpassord
        /// </summary> 
        public static string JTWSOSPwd { get { return jtwsospwd; } set { jtwsospwd = value; } }
        /// <summary cref="cStartData.JTWSUrl">
        /// Arv fra commandline - URL til web service
        /// </summary> 
        public static string JTWSUrl { get { return jtwsurl; } set { jtwsurl = value; } }

        /// <summary cref="cStartData.JTArgs">
        /// Argumentene fra commandline og ini-fila
        /// </summary> 
        public static Hashtable JTArgs { get { return jtarguments; } set { jtarguments = value; } }

        /// <summary cref="cStartData.JTReadOnly">
        /// Om applikasjonen kjøres i lesemodus
        /// </summary> 
        public static bool JTReadOnly { get { return b_jtreadonly; } set { b_jtreadonly = value; } }

        /// <summary cref="cStartData.SMTPHost">
        /// SMTP-server for utsending av e-post
        /// </summary> 
        public static string SMTPHost { get { return smtphost; } set { smtphost = value; } }

        /// <summary cref="cStartData.SMTPUseDefaultCredentials">
        /// Om SMTP skal bruke standard påloggingsinformasjon
        /// </summary> 
        public static string SMTPUseDefaultCredentials { get { return smtpusedefaultcredentials; } set { smtpusedefaultcredentials = value; } }

        /// <summary cref="cStartData.SMTPPort">
        /// Port for SMTP-serveren
        /// </summary> 
        public static string SMTPPort { get { return smtpport; } set { smtpport = value; } }

        /// <summary cref="cStartData.ConnectToMapURL">
        /// URL for kobling mot kart
        /// </summary> 
        public static string ConnectToMapURL { get { return connecttomapurl; } set { connecttomapurl = value; } }

        /// <summary cref="cStartData.DefaultMetatype">
        /// Standard metatype
        /// </summary> 
        public static string DefaultMetatype { get { return s_def_metatype; } set { s_def_metatype = value; } }

        /// <summary cref="cStartData.LogPath">
        /// Sti for logg
        /// </summary> 
        public static string LogPath { get { return logpath; } set { logpath = value; } }

        /// <summary cref="cStartData.EndPointAO">
        /// Endepunkt for arbeidsordrer
        /// </summary> 
        public static string EndPointAO { get { return endpointAO; } set { endpointAO = value; } }

        /// <summary cref="cStartData.EndPointEQ">
        /// Endepunkt for utstyr
        /// </summary> 
        public static string EndPointEQ { get { return endpointEQ; } set { endpointEQ = value; } }

        /// <summary cref="cStartData.CsvPath">
        /// Sti for CSV-filer
        /// </summary> 
        public static string CsvPath { get { return csvpath; } set { csvpath = value; } }

        /// <summary cref="cStartData.ShowListInWindow">
        /// Om lister skal vises i vindu
        /// </summary> 
        public static bool ShowListInWindow { get { return b_show_listinwindow; } set { b_show_listinwindow = value; } }

        /// <summary cref="cStartData.ShowToolTip">
        /// Om tooltip skal vises på kontroller
        /// </summary> 
        public static bool ShowToolTip { get { return b_show_control_tooltip; } set { b_show_control_tooltip = value; } }

        /// <summary cref="cStartData.JTScreenRes">
        /// Skjermoppløsning
        /// </summary> 
        public static string JTScreenRes { get { return sjtscreenres; } set { sjtscreenres = value; } }

        /// <summary cref="cStartData.ImageInDB">
        /// Om bilder lagres i databasen
        /// </summary> 
        public static bool ImageInDB { get { return b_imageindb; } set { b_imageindb = value; } }

        /// <summary cref="cStartData.THBInDB">
        /// Om miniatyrbilder lagres i databasen
        /// </summary> 
        public static bool THBInDB { get { return b_thbindb; } set { b_thbindb = value; } }

        /// <summary cref="cStartData.DocumentInDB">
        /// Om dokumenter lagres i databasen
        /// </summary> 
        public static bool DocumentInDB { get { return b_docindb; } set { b_docindb = value; } }

        /// <summary cref="cStartData.DocumentFilePathInDB">
        /// Om filstien til dokumenter lagres i databasen
        /// </summary> 
        public static bool DocumentFilePathInDB { get { return b_docfiledb; } set { b_docfiledb = value; } }

        /// <summary cref="cStartData.ImageFilePathInDB">
        /// Om filstien til bilder lagres i databasen
        /// </summary> 
        public static bool ImageFilePathInDB { get { return b_imagefiledb; } set { b_imagefiledb = value; } }

        /// <summary cref="cStartData.DBProviderType">
        /// Database provider type: Oracle OLEDB, Microsoft OLEDB
        /// OraOLEDB.Oracle      OLEDB for Oracle (provider uses OCI)
        /// OraDBOLEDB.Oracle    OLEDB for Oracle (provider uses ODP.NET)
        /// SQLOLEDB             Microsoft SQLServer OLEDB
        /// Microsoft.Jet.OLEDB  Microsoft Access OLEDB
        /// MSDAORA              OLEDB for Oracle (deprecated)
        /// </summary> 
        public static string DBProviderType {
            // Resolved once. A non-empty cached value wins, then the DBProviderType argument, then
            // "OLEDB", and the result is stored. Later changes to JTArgs are therefore not seen,
            // though ParseJTParameter writes the field directly.
            get
            {
                // The empty block stands for a cached non-empty value that needs no lookup.
                if (dbprovidertype != null && dbprovidertype.Length > 0) {
                }
                else if (JTArgs != null && JTArgs.ContainsKey("DBProviderType"))
                {
                    dbprovidertype = JTArgs["DBProviderType"].ToString();
                }
                else
                {
                    dbprovidertype = "OLEDB";
                }
                return dbprovidertype;
            }    
        }

        /// <summary cref="cStartData.DBProvider">
        /// Database adresse til aktuelle server/instans
        /// </summary> 
        public static string DBProvider {
            // Same lazy rule as DBProviderType, with "OraOLEDB.Oracle" as default; ImageFieldName
            // depends on this value.
            get
            {
                if (dbprovider != null && dbprovider.Length > 0) {
                }
                else if (JTArgs != null && JTArgs.ContainsKey("DBProvider"))
                {
                    dbprovider = JTArgs["DBProvider"].ToString();
                }
                else
                {
                    dbprovider = "OraOLEDB.Oracle";
                }
                return dbprovider;
            }    
        }
        /// <summary cref="cStartData.JTReportPath">
        /// Bufferstien for reportfilane
        /// </summary> 
        public static string JTReportPath { get { return jtreportpath; }   set { jtreportpath = value; } }

        /// <summary>
        /// Report file type; the constructor sets it from the repfiletype column, using "PDF" when
        /// empty.
        /// </summary>
        public static string JTReportFileType { get { return jtreportfiletype; } set { jtreportfiletype = value; } }

        /// <summary>
        /// Temp folder where cShowDocument writes image and document copies.
        /// </summary>
        public static string JTTempPath { get { return jttemppath; } set { jttemppath = value; } }

        public static string ExternalDBPath { get { return externaldbpath; } set { externaldbpath = value; } }
        /// <summary cref="cStartData.b_winmaplink">
        /// Winmaplink på eller av
        /// </summary> 
        public static bool WinMapLink { get { return winMapLink; } set { winMapLink = value; } }

        /// <summary cref="cStartData.winmaplinksourceconnection">
        /// Kilde-connection for winmaplink
        /// </summary> 
        public static string WinMapLinkSourceConnection { get { return winMapLinkSourceConnection; } set { winMapLinkSourceConnection = value; } }

        /// <summary cref="cStartData.winmaplinkdestconnection">
        /// Destinasjon-connection for winmaplink
        /// </summary> 
        public static string WinMapLinkDestConnection { get { return winMapLinkDestConnection; } set { winMapLinkDestConnection = value; } }

        /// <summary cref="cStartData.VismaEDI">
        /// sti til visma EDIsystemet
        /// </summary> 
        public static string VismaEDIPath
        {
            // Looks in JTArgs first, then in jtparameters. A missing key or a null JTArgs makes
            // ToString throw, and the empty catch absorbs that.
            get
            {
                string vPath="";
                try
                {
                    vPath = JTArgs["VismaEDIPath"].ToString();
                }
                catch
                { }
                // Falls back to the parameter table only when the argument gave no text.
                if (vPath.Length == 0)
                {
                    vPath = GetJTParameter("VismaEDIPath");
                }
                if (vPath.Length == 0)
                {
                    // An empty path throws a plain Exception without a message, so callers need
                    // their own catch.
                    throw new Exception();
                }
                else
                {
                    return vPath;
                }
            }
        }

        /// <summary>
        /// Reads the parameter table only; an empty value throws a plain Exception.
        /// </summary>
        public static string VismaClientNumber
        {
            get
            {
                string vClientNumber = "";
                vClientNumber = GetJTParameter("VismaClientNumber");
                if (vClientNumber.Length == 0)
                {
                    throw new Exception();
                }
                else
                {
                    return vClientNumber;
                }
            }
        }

        /* --------------------------------------------- */
        /* Attributter knyttet til start-databasen       */
        /* Kundedata og brukeroppsett. Settes opp i      */
        /* Constructoren                                 */
        /* --------------------------------------------- */

        /// <summary cref="cStartData.SaveLogon">
        /// Lagrer påloggingsinformasjonen lokalt slik at brukeren ikke må taste dette inn igjen
        /// </summary> 
        public static bool SaveLogon { get { return b_savelogon; } set { b_savelogon = value; } }
        /// <summary cref="cStartData.WorkingHours">
        /// Jobbtimer per dag (både avanserte og ikkeavanserte moduler)
        /// </summary> 
        public static int WorkingHours { get { return i_workhours; } set { i_workhours = value; } }

        /// <summary cref="cStartData.OkoPeriodType">
        /// Regnskapsperioden som systemet skal bruke.
        /// Valg her er I (Innkjøpt), M, T
        /// </summary> 
        public static string OkoPeriodType {
            get
            {
                return s_okoperiodtype;
            }
            // Null is stored as "" so readers can test Length without a null check.
            set
            {
                if (value != null)
                {
                    s_okoperiodtype = value;
                }
                else
                {
                    s_okoperiodtype = "";
                }
            }
        }
        
        /// <summary cref="cStartData.JobWorkFlow">
        /// SE jobbgruppene som har stoppknapp på G1100
        /// </summary> 
        public static string ConfigType {
            get
            {
                return s_configtype;
            }
            // Same null-to-empty rule as OkoPeriodType.
            set
            {
                if (value != null)
                {
                    s_configtype = value;
                }
                else
                {
                    s_configtype = "";
                }
            }
        }

        /// <summary cref="cStartData.DayOfWeek">
        /// Første dag i uka
        /// </summary> 
        public static System.DayOfWeek DayOfWeek { get { return dow_dayofweek; } set { dow_dayofweek = value; } }

        /// <summary cref="cStartData.CalendarWeekRule">
        /// Regel for beregning av første uke i året
        /// </summary> 
        public static System.Globalization.CalendarWeekRule CalendarWeekRule { get { return cwr_calendarweekrule; } set { cwr_calendarweekrule = value; } }

        /// <summary cref="cStartData.JobWorkFlow">
        /// Workflow for jobber - N (N+), NA (N+ AO), C (C+), OLD
        /// </summary> 
        public static string JobWorkFlow { get { return s_jobworkflow; } set { s_jobworkflow = value; } }

        /// <summary cref="cStartData.CondRelation">
        /// Kobling mellom årsaksgruppe og tilstandskoden
        /// </summary> 
        public static string CondRelation { get { return s_condrelation; } set { s_condrelation = value; } }

        /// <summary cref="cStartData.DefectModeRelation">
        /// Kobling mellom integritetsgruppe og mangeltyper i rapportering
        /// </summary> 
        public static string DefectModeRelation { get { return s_defmoderelation; } set { s_defmoderelation = value; } }

        /// <summary cref="cStartData.AdminCodesForNC">
        /// Lager sjekklistepåminnelse på kjøpte felter i jobbordre
        /// </summary> 
        public static string AdminCodesForNC { get { return s_admincodesfornc; } set { s_admincodesfornc = value; } }

        /// <summary cref="cStartData.DefectCauseRelation">
        /// Kobling mellom årsaksgruppe og årsak i rapportering
        /// </summary> 
        public static string DefectCauseRelation { get { return s_defcauserelation; } set { s_defcauserelation = value; } }

        /// <summary cref="cStartData.MyName">
        /// Viser eget navn på arb.ordre
        /// </summary> 
        public static string MyName { get { return s_myworkordername; } set { s_myworkordername = value; } }

        /// <summary cref="cStartData.MyPersonCode">
        /// Viser egen ident på arb.ordre
        /// </summary> 
        public static string MyPersonCode { get { return s_myworkordercode; } set { s_myworkordercode = value; } }

        /// <summary cref="cStartData.DocumentDBPath">
        /// Angir path til dokument-databasen
        /// </summary> 
        public static string DocumentDBPath { get { return s_documentdbpath; } 
            // Also pushes the folder into cLobEvents, which cShowDocument reads to build paths.
            // The constructor sets this before it tests DocumentInDB, because the file-path flag
            // looks at cLobEvents.
            set 
            { 
                s_documentdbpath = value;
                cLobEvents.DocumentDBPath = value;
            } 
        }

        /// <summary cref="cStartData.ImageDBPath">
        /// Angir path til bilde-databasen
        /// </summary> 
        public static string ImageDBPath { get { return s_imagedbpath; }
            // Mirrors into cLobEvents like DocumentDBPath. The constructor's image storage
            // fallback reads cLobEvents.ImageDBPath, so this must be set first.
            set
            {
                s_imagedbpath = value;
                cLobEvents.ImageDBPath = value;
            }
        }

        /// <summary cref="cStartData.MyDepartment">
        /// Hold rede på hvilken avd brukeren er knyttet til
        /// </summary> 
        public static string MyDepartment { get { return mydepartment; } set { mydepartment = value; } }

        /// <summary cref="cStartData.AreaField">
        /// Angir om valid områdefilter skal bygge på K1 eller KRAFT
        /// </summary> 
        public static string AreaField { get { return sareafield; } set { sareafield = value; } }

        /// <summary cref="cStartData.MyFullName">
        /// Hold rede på hvilken avd brukeren er knyttet til
        /// </summary> 
        public static string MyFullName { get { return myfullname; } set { myfullname = value; } }

        /// <summary cref="cStartData.ShowObjFolders">
        /// Settes til true hvis brukeren har oppsett i brukerobjekt - da vises utvalgte mapper korresponderende til brukerobjektet
        /// </summary> 
        public static bool ShowObjFolders { set { b_showObjFolders = value; } get { return b_showObjFolders; } }

        /// <summary cref="cStartData.WizardForFastOp">
        /// Sjekker om appen skal vise den gamle optplanvinduet eller wizarden - W er wizard
        /// </summary> 
        public static string WizardForFastOp { get { return s_wizardforfastop; } }

        /// <summary cref="cStartData.PartlyStatus">
        /// Definerer om delvis utført skal tolkes som ferdig (F) eller som delvis (D)
        /// </summary> 
        public static string PartlyStatus { get { return s_partlystatus; } }

        /// <summary cref="cStartData.UseFilenameAsDocname">
        /// Benytt filnavn som dokumentnavn
        /// </summary> 
        public static string UseFilenameAsDocname { get { return s_usefilenameasdocname; } set { s_usefilenameasdocname = value; } }

        /// <summary cref="cStartData.UseFilenameAsImagename">
        /// Benytt filnavn som fotonavn
        /// </summary> 
        public static string UseFilenameAsImagename { get { return s_usefilenameasimagename; } set { s_usefilenameasimagename = value; } }

        /// <summary cref="cStartData.eDOCS">
        /// eDOCS Skal benyttes for arkiv
        /// </summary> 
        public static string eDOCS { get { return s_edocs; } set { s_edocs = value; } }

        /// <summary cref="cStartData.eDOCS_HTTP_Link">
        /// eDOCS webadresse for linking av dokumenter
        /// </summary> 
        public static string eDOCS_HTTP_Link { get { return s_eDOCS_HTTP_Link; } set { s_eDOCS_HTTP_Link = value; } }

        /// <summary cref="cStartData.UseCodeAndName">
        /// Skal både kode og navn vises i Tabs og easyTree
        /// </summary> 
        public static string UseCodeAndName { get { return s_usecodeandname; } set { s_usecodeandname = value; } }

        /// <summary cref="cStartData.EnableMapConnForPlant">
        /// Benytt dbconn mot MapAPI for L1-filtrering mot det kalkuleringsprogrammet
        /// </summary> 
        public static bool EnableMapConnForPlant { get { return b_enablemapconnforplant; } set { b_enablemapconnforplant = value; } }

        /// <summary cref="cStartData.EnableMapConnForDamPart">
        /// Benytt dbconn mot MapAPI for L1-filtrering mot det kalkuleringsprogrammet
        /// </summary> 
        public static bool EnableMapConnForDamPart { get { return b_enablemapconnfordampart; } set { b_enablemapconnfordampart = value; } }

        /// <summary cref="cStartData.AgressoServerAdress">
        /// Hvilken server AGRESSO jobber mot.
        /// </summary> 
        public static string AgressoServerAdress { get { return s_AgressoServerAdress; } set { s_AgressoServerAdress = value; } }

        /// <summary cref="cStartData.NISServerAdress">
        /// Hvilken server NIS Bygg og anlegg jobber mot.
        /// </summary> 
        public static string NISServerAdress { get { return s_NISServerAdress; } set { s_NISServerAdress = value; } }

        /// <summary cref="cStartData.AskUseTodaysDateInFutureAO">
        /// Hvorvidt brukeren skal bli spurt hvorvidt han ønsker å utføre en alarmordre med dagens dato
        /// som fremtidig dato
        /// </summary> 
        public static bool AskUseTodaysDateInFutureAO { get { return b_AskUseTodaysDateInFutureAO; } set { b_AskUseTodaysDateInFutureAO = value; } }

        /// <summary cref="cStartData.NORLALIXAgresso">
        /// Hvorvidt brukeren skal benytte tilpasninger til NORLALIX AGRESSO grensesnittet
        /// </summary> 
        public static bool NORLALIXAgresso { get { return b_NORLALIXAgresso; } set { b_NORLALIXAgresso = value; } }

        /// <summary cref="cStartData.IDAINTadvanced">
        /// Hvorvidt brukeren skal få muligheten til å endre lagerstatus og dato for verktøy og få muligheten
        /// til å lage en oppdragsordre fra IDAINT
        /// </summary> 
        public static bool IDAINTAdvanced { get { return b_IDAINTAdvanced; } set { b_IDAINTAdvanced = value; } }

        /// <summary cref="cStartData.NISOko">
        /// Hvorvidt brukeren skal benytte NIS-grensesnittet til å hente data til økonomibildet fra jobbordre
        /// </summary> 
        public static bool NISOko { get { return b_NISOko; } set { b_NISOko = value; } }

        /// <summary cref="cStartData.NISProgramPath">
        /// NIS programlanseringsadresse
        /// </summary> 
        public static string NISProgramPath { get { return s_NISProgramPath; } set { s_NISProgramPath = value; } }

        /// <summary cref="cStartData.SimulerResultat">
        /// Hvorvidt brukeren skal få muligheten til å sette i gang simulering av resultat for okotype.
        /// </summary> 
        public static bool SimulerResultat { get { return b_SimulerResultat; } set { b_SimulerResultat = value; } }
        
        /// <summary cref="cStartData.ShowObjectURLInExplorer">
        /// Om brukeren skal kunne se bilder tilknyttet hvert objekt som om det var vanlige filer i Windows Explorer
        /// </summary> 
        public static bool ShowObjectURLInExplorer { get { return b_showobjecturlinexplorer; } set { b_showobjecturlinexplorer = value; } }

        /// <summary cref="cStartData.s_jt_level">
        /// Navnet på prefixet for aktuell level (det er her valg av prefix bestemmes)
        /// </summary> 
        public static string LevelPrefix1 { get { return s_levelprefix1; } }
        /// <summary cref="cStartData.s_jt_level">
        /// Navnet på prefixet for aktuell level (det er her valg av prefix bestemmes)
        /// </summary> 
        public static string LevelPrefix2 { get { return s_levelprefix2; } }
        /// <summary cref="cStartData.s_jt_level">
        /// Navnet på prefixet for aktuell level (det er her valg av prefix bestemmes)
        /// </summary> 
        public static string LevelPrefix3 { get { return s_levelprefix3; } }
        /// <summary cref="cStartData.s_jt_level">
        /// Navnet på prefixet for aktuell level (det er her valg av prefix bestemmes)
        /// </summary> 
        public static string LevelPrefix4 { get { return s_levelprefix4; } }
        /// <summary cref="cStartData.s_jt_level">
        /// Navnet på prefixet for aktuell level (det er her valg av prefix bestemmes)
        /// </summary> 
        public static string LevelPrefix5 { get { return s_levelprefix5; } }
        /// <summary cref="cStartData.s_jt_level">
        /// Navnet på prefixet for aktuell level (det er her valg av prefix bestemmes)
        /// </summary> 
        public static string LevelPrefix6 { get { return s_levelprefix6; } }
        /// <summary cref="cStartData.s_jt_level">
        /// Navnet på prefixet for aktuell level (det er her valg av prefix bestemmes)
        /// </summary> 
        public static string LevelPrefix7 { get { return s_levelprefix7; } }
        /// <summary cref="cStartData.s_jt_level">
        /// Navnet på prefixet for aktuell level (det er her valg av prefix bestemmes)
        /// </summary> 
        public static string LevelPrefix8 { get { return s_levelprefix8; } }
        /// <summary cref="cStartData.s_jt_level">
        /// Navnet på prefixet for aktuell level (det er her valg av prefix bestemmes)
        /// </summary> 
        public static string LevelPrefix9 { get { return s_levelprefix9; } }
        /// <summary cref="cStartData.s_jt_level">
        /// Navnet på prefixet for aktuell level (det er her valg av prefix bestemmes)
        /// </summary> 
        public static string LevelPrefix10 { get { return s_levelprefix10; } }

        /// <summary cref="cStartData.LevelPrefix(level)">
        /// Stringverdi som skal benyttes til å skille leddene i ident for det aktuelle nivået i funksjonell rot
        /// Fastsettes av om hvert enkelt nivået har en kode eller ikke.
        /// </summary> 
        public static string LevelPrefix(string s_level, string s_cat)
        {
            // Category U returns the configured prefix for level text "1" to "10" and "" for any
            // other level. Other categories return "" for level 1 and "." otherwise. ("3", "U")
            // gives LevelPrefix3, and ("3", "ADM") gives ".". Levels are compared as text, so "03"
            // is not level 3.
            if (s_cat == "U")
            {
                if (s_level == "1")
                {
                    return LevelPrefix1;
                }
                else if (s_level == "2")
                {
                    return LevelPrefix2;
                }
                else if (s_level == "3")
                {
                    return LevelPrefix3;
                }
                else if (s_level == "4")
                {
                    return LevelPrefix4;
                }
                else if (s_level == "5")
                {
                    return LevelPrefix5;
                }
                else if (s_level == "6")
                {
                    return LevelPrefix6;
                }
                else if (s_level == "7")
                {
                    return LevelPrefix7;
                }
                else if (s_level == "8")
                {
                    return LevelPrefix8;
                }
                else if (s_level == "9")
                {
                    return LevelPrefix9;
                }
                else if (s_level == "10")
                {
                    return LevelPrefix10;
                }
                else
                {
                    return "";
                }
            }
            else
            {
                if (s_level == "1")
                {
                    return "";
                }
                else
                {
                    return ".";
                }
            }
        }
        
        /// <summary cref="cStartData.AreaLevel">
        /// Angir hvilket nivå der områder skal møte brukeren. For plan i figur kan det være k1, mens det for plant 
        /// ikke finnes noe valid område på dette nivået.
        /// </summary> 
        public static int AreaLevel { get { return i_arealevel; } }

        /// <summary cref="cStartData.EquipLevel">
        /// Minste og største antall nivåer i funksjonell rot
        /// </summary> 
        public static int NoOfEquipLevels { get { return i_noofequiplevels; } }
        /// <summary cref="cStartData.MinShownLevel">
        /// Minste og største antall nivåer i funksjonell rot
        /// </summary> 
        public static int MinShownLevel { get { return i_minshownlevel; } }
        /// <summary cref="cStartData.MaxShownLevel">
        /// Minste og største antall nivåer i funksjonell rot
        /// </summary> 
        public static int MaxShownLevel { get { return i_maxshownlevel; } }
        /// <summary cref="cStartData.AO_min">
        /// Minste og største antall nivåer i funksjonell rot
        /// </summary> 
        public static int AO_min { get { return i_AO_min; } }
        /// <summary cref="cStartData.AO_max">
        /// Minste og største antall nivåer i funksjonell rot
        /// </summary> 
        public static int AO_max{ get { return i_AO_max; } }
        /// <summary cref="cStartData.EquipCodePlan">
        /// Bestemmer hvilken kodeplan som skal brukes for funksjonell rot
        /// </summary> 
        public static string CodePlanName { get { return s_codeplanname; } }

        /// <summary cref="cStartData.AdminLevel">
        /// Minste og største antall nivåer i adm-rot
        /// </summary> 
        public static int NoOfAdminLevels { get { return i_noofadminlevels; } }
        /// <summary cref="cStartData.MinShownLevel">
        /// Minste og største antall nivåer i adm-rot
        /// </summary> 
        public static int MinShownLevelAdmin { get { return i_minshownleveladmin; } }
        /// <summary cref="cStartData.MaxShownLevel">
        /// Minste og største antall nivåer i adm-rot
        /// </summary> 
        public static int MaxShownLevelAdmin { get { return i_maxshownleveladmin; } }
        /// <summary cref="cStartData.AdminCodePlan">
        /// Bestemmer hvilken kodeplan som skal brukes for adm-rot
        /// </summary> 
        public static string CodePlanNameAdmin { get { return s_codeplannameadmin; } }

        /// <summary cref="cStartData.UseTreeforCodes">
        /// Bestemmer om systemet skal bruke hierarkiet eller ikke når det skal lages nye områder og hent valgte verdier
        /// </summary> 
        public static bool UseTreeForCodes { get { return b_usetreeforcodes; } set { b_usetreeforcodes = value; } }

        /// <summary cref="cStartData.ShowWindowsAsDialog">
        /// Bestemmer om systemet skal åpne alle vinduer som Windows eller JT dialogtype
        /// </summary> 
        public static string ShowAllWindowsAsDialog { get { return s_showwindowsasdialog; } }

        /// <summary cref="cStartData.XE">
        /// For å holde rede på om det er XE2 eller JS som skal vises
        /// </summary> 
        public static bool XE { get { return b_xe; } }

        /// <summary cref="cStartData.DefaultCostCenter">
        /// For å holde rede på hvilken kostnadsbærer som brukes i alarmordre
        /// </summary> 
        public static string DefaultCostCentre { get { return s_defaultCostcentre; } }

        /// <summary cref="CanCreateJob">
        /// Settes spesifikt for brukeren for å se om brukeren kan opprette jobber
        /// </summary> 
        public static bool UserCreateJob { get { return b_usercreatejob; } set { b_usercreatejob = value; } }
        /// <summary cref="CanMoveJob">
        /// Settes spesifikt for brukeren for å se om brukeren kan flytte jobber
        /// </summary> 
        public static bool UserMoveJob { get { return b_usermovejob; } set { b_usermovejob = value; } }
        /// <summary cref="CanPlanJob">
        /// Settes spesifikt for brukeren for å se om brukeren kan planlegge jobber
        /// </summary> 
        public static bool UserPlanJob { get { return b_userplanjob; } set { b_userplanjob = value; } }
        /// <summary cref="CanCloseJob">
        /// Settes spesifikt for brukeren for å se om brukeren kan lukke jobber
        /// </summary> 
        public static bool UserCloseJob { get { return b_userclosejob; } set { b_userclosejob = value; } }
        /// <summary cref="UserPermitStart">
        /// Settes spesifikt for brukeren for å se om brukeren kan gi arbidsstart i rapportering
        /// </summary> 
        public static bool UserPermitStart { get { return b_userpermitstart; } set { b_userpermitstart = value; } }
        /// <summary cref="UserPermitEnd">
        /// Settes spesifikt for brukeren for å se om brukeren kan gi slutt arbeidsstart i rapportering
        /// </summary> 
        public static bool UserPermitEnd { get { return b_userpermitend; } set { b_userpermitend = value; } }

        /// <summary cref="cStartData.ListGridShowText">
        /// Bestemmer om systemet skal bruke hierarkiet eller ikke når det skal lages nye områder og hent valgte verdier
        /// </summary> 
        public static string ListGridShowText
        {
            // Loaded once from the application texts in the current culture; the UserLanguage
            // setter clears the cache so the next read uses the new language.
            get
            {
                if (s_listdatashowtext == null)
                {
                    s_listdatashowtext = cJTApplicationText.GetUserMessage("ListGridShowText");
                }
                return s_listdatashowtext;
            }
        }

        /// <summary cref="cStartData.AddInitialsEmail">
        /// Staus for på/av til rad med initialer i epost
        /// </summary> 
        public static bool AddInitialsEmail { get { return b_addinitials; } }

        /// <summary cref="cStartData.JTAppMainname">
        /// Hvilket app-produkt som benyttes
        /// </summary> 
        public static string JTAppMainName { get { return jtappmainname; } }

        /// <summary cref="cStartData.JTAppVersion">
        /// For å holde rede på hvilken versjon av applikasjonen lastes opp - kontroll mot DBversjon
        /// </summary> 
        public static string JTAppVersion { get { return jtappversion; } }

            /// <summary cref="cStartData.JTAppBuildNumber">
        /// For å holde rede på hvilken buildnr av applikasjonen lastes opp
        /// </summary> 
        public static string JTAppBuildNumber { get { return jtbuildversion; } }

        /// <summary cref="cStartData.JTAppBuildTime">
        /// For å holde rede på hvilket buildnr av applikasjonen lastes opp
        /// </summary> 
        public static string JTAppBuildTime { get { return jtbuildtime; } }

        /// <summary cref="cStartData.JTDBVersion">
        /// For å holde rede på hvilken versjon av databasen som brukeren kobler seg til - kontroll mot Versjon
        /// </summary> 
        public static string JTDBVersion { get { return jtdbversion; } }

        /// <summary cref="cStartData.NoOfLicenses">
        /// Bestemmer antall lisenser som er kjøpt
        /// </summary> 
        public static int NoOfLicenses { get { return i_jtantlis; } }

        /// <summary cref="cStartData.startdataok">
        /// For å holde rede på om det er mulig å starte applikasjonen eller ikke
        /// </summary> 
        public string StartDataOK { get { return startdataok; } }

        /// <summary cref="cStartData.ShowWindowsPictureViewer">
        /// Om Windows bildeviser skal benyttes
        /// </summary> 
        public static bool ShowWindowsPictureViewer { get { return b_showwindowsviewer; } set { b_showwindowsviewer = value; } }

        /// <summary cref="cStartData.ShowWindowsPictureViewerText">
        /// Tekst for valgt bildeviser
        /// </summary> 
        public static string ShowWindowsPictureViewerText
        {
            // "Windows" when the Windows viewer flag is set, "JT" otherwise; the flag comes from
            // parameters and the user's pictureviewer column.
            get
            {
                if (b_showwindowsviewer)
                {
                    return "Windows";
                }
                else
                {
                    return "JT";
                }
            }
        }

        /// <summary cref="cStartData.LangSuffix">
        /// Settes i kundetabellen for å bestemme hvordan systemmeldinger foreligger
        /// </summary> 
        public static string LangSuffix { get { return s_langsuffix; } }

        /// <summary cref="cStartData.LangSuffix">
        /// Settes i kundetabellen for å bestemme datoformat for å vise datoer på riktig måte for aktuelt land ref brukeroppsett
        /// </summary> 
        public static string LangDateFormat { get { return s_langdateformat; } }


        /// <summary cref="cStartData.SetLang">
        /// Setter hvilket språk brukeren benytter
        /// </summary> 
        public static string UserLanguage
        {
            get { return s_userlanguage; }
            // Order matters here. The suffix is derived before the culture is switched, and the
            // date format is read afterwards because it comes from the resources of the new
            // culture. The cached grid text is dropped so it reloads in the new language.
            set
            { 
                s_userlanguage = value;
                SetLangSuffix();
                cJTApplicationText.SetCulture(s_langsuffix);
                s_langdateformat = cJTApplicationTextRes.LangDateFormat;
                s_listdatashowtext = null;
            }
        }

        /// <summary cref="cStartData.DocumentDefaultViewType">
        /// Hvordan bilder skal vises i liste over bilder i vindu
        /// </summary> 
        public static string DocumentDefaultViewType { get { return s_documentlistviewtype; } set { s_documentlistviewtype = value; } }

        /// <summary cref="cStartData.ImageDefaultViewType">
        /// Hvordan dokumenter skal vises i liste over dokumenter i vindu
        /// </summary> 
        public static string ImageDefaultViewType { get { return s_imagelistviewtype; } set { s_imagelistviewtype = value; } }

        /// <summary cref="cStartData.JTDebug">
        /// Status for om brukeren aktiverte debug eller ikke
        /// </summary> 
        public static string JTDebug { get { return s_debug; } }

        /// <summary cref="cStartData.StartupParams">
        /// Status for om brukeren aktiverte debug eller ikke
        /// </summary> 
        public static string StartupParams { get { return startparams; } }

        /// <summary cref="cStartData.DBOwner">
        /// Eier av database. Beskyttes i runtime med kode mot å kunne bli forandret. Viktig for å beskytte tilgang til tabell
        /// </summary> 
        public static string DBOwner { get { return jtdbowner; } }

        /// <summary cref="cStartData.Showjobs">
        /// Benyttes av Explorer for å avgjøre om jobber skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showjobs { set { s_showjobs = value; } get { return s_showjobs; } } 
        /// <summary cref="cStartData.Showestimated">
        /// Benyttes av Explorer for å avgjøre om estimerte elementer skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showestimated { set { s_showestimated = value; } get { return s_showestimated; } } 
        /// <summary cref="cStartData.Showdefects">
        /// Benyttes av Explorer for å avgjøre om feil/avvik skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showdefects { set { s_showdefects = value; } get { return s_showdefects; } } 
        /// <summary cref="cStartData.Showconditions">
        /// Benyttes av Explorer for å avgjøre om tilstandsdata skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showconditions { set { s_showconditions = value; } get { return s_showconditions; } } 
        /// <summary cref="cStartData.Showdocuments">
        /// Benyttes av Explorer for å avgjøre om bilder skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showdocuments { set { s_showdocuments = value; } get { return s_showdocuments; } } 
        /// <summary cref="cStartData.Showrcm">
        /// Benyttes av Explorer for å avgjøre om RCM-analyser skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showrcm { set { s_showrcm = value; } get { return s_showrcm; } } 
        /// <summary cref="cStartData.Showarticle">
        /// Benyttes av Explorer for å avgjøre om artikler skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showarticle { set { s_showarticle = value; } get { return s_showarticle; } } 
        /// <summary cref="cStartData.Showrcmdetails">
        /// Benyttes av Explorer for å avgjøre om RCM-detaljer skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showrcmdetails { set { s_showrcmdetails = value; } get { return s_showrcmdetails; } } 
        /// <summary cref="cStartData.Showresources">
        /// Benyttes av Explorer for å avgjøre om ressurser skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showresources { set { s_showresources = value; } get { return s_showresources; } } 
        /// <summary cref="cStartData.Showworkorders">
        /// Benyttes av Explorer for å avgjøre om åpne arbeidsordrer skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showworkorders { set { s_showworkorders = value; } get { return s_showworkorders; } } 
        /// <summary cref="cStartData.Showhistory">
        /// Benyttes av Explorer for å avgjøre om åpne historikkordrer skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showhistory { set { s_showhistory = value; } get { return s_showhistory; } } 
        /// <summary cref="cStartData.Showorders">
        /// Benyttes av Explorer for å avgjøre om åpne og historikk-ordrer skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showorders { set { s_showorders = value; } get { return s_showorders; } } 
        /// <summary cref="cStartData.Showrelobj">
        /// Benyttes av Explorer for å avgjøre om relaterte objekter skal være vist i mappene på utstyrsobjektet
        /// </summary> 
        public static string Showrelobj { set { s_showrelobj = value; } get { return s_showrelobj; } } 

        /// <summary cref="cStartData.UserImage">
        /// Benyttes for å indikere at brukeren har et bilde for seg informasjonen om seg ligger lagret i database
        /// </summary> 
        public static string UserImage { set { i_userimage = value; } get { return i_userimage; } }

        /// <summary cref="cStartData.JTConn">
        /// For å åpne valid schema eller ikke - brukes for å vente med å åpne til brukeren har validert seg - gir lavere belastning på server.
        /// </summary> 
        public static string ValidDepartments_Both
        {
            get
            {
                return svaliddepartments_both;
            }
        }
        /// <summary cref="cStartData.ValidDepartments">
        /// Brukeradgang for hvilke områder som skal være synlig for brukeren
        /// </summary> 
        public static string ValidDepartments
        {
            get
            {
                return svaliddepartments;
            }
        }

        /// <summary cref="cStartData.ValidAreas">
        /// Brukeradgang for hvilke områder som skal være synlig for brukeren
        /// </summary> 
        public static string ValidAreas
        {
            get
            {
                return svalidareas;
            }
        }
        /// <summary cref="cStartData.UserDepartment">
        /// Brukeradgang for hvilket område brukeren tilhører - gjelder kun for leverandører module
        /// </summary> 
        public static string UserDepartment
        {
            get
            {
                return suserdep;
            }
        }
        /// <summary cref="cStartData.ValidAreasDelete">
        /// Liste over hvilke områder brukeren kan registrere med delete privilege
        /// </summary> 
        public static string ValidAreasDelete
        {
            get
            {
                return svalidareas_slett;
            }
        }
        /// <summary cref="cStartData.ValidAreasWrite">
        /// Liste over hvilke områder brukeren kan registrere med write privilege
        /// </summary> 
        public static string ValidAreasWrite
        {
            get
            {
                return svalidareas_skriv;
            }
        }
        /// <summary cref="cStartData.ValidAreasRead">
        /// Liste over hvilke områder brukeren kan registrere med read privilege
        /// </summary> 
        public static string ValidAreasRead
        {
            get
            {
                return svalidareas_les;
            }
        }

        /// <summary cref="cStartData.ValidAreasRead">
        /// Liste over hvilke områder brukeren kan registrere med read privilege
        /// </summary> 
        public static string ValidBooks
        {
            get
            {
                return svalidareas_book;
            }
        }

        /// <summary cref="cStartData.ValidAdmAreas">
        /// Liste over hvilke områder brukeren kan registrere med adm privilege
        /// </summary> 
        public static string ValidAdmAreas
        {
            get
            {
                return svalidareas_adm;
            }
        }

        /// <summary cref="cStartData.ValidAreaObjects">
        /// Liste over hvilke utstyrsobjekter brukeren kan registrere for Tree
        /// </summary> 
        public static string ValidAreaObjects
        {
            get
            {
                return svalidplanttreeobjects;
            }
        }
        /// <summary cref="cStartData.ValidAreaCodes(string s_cat)">
        /// Liste over hvilke områder brukeren kan registrere for Tree
        /// </summary> 
        public static string ValidAreaCodes(string s_cat)
        {
            // U and JP return the area filter only for users other than DBOwner; the owner falls
            // through to "1 = 1". ADM and BOK return their own filters, and any other category is
            // unrestricted. JTUser is read only for U and JP and must then be set.
            if ((s_cat == "U" || s_cat == "JP") && JTUser.ToUpper() != DBOwner.ToUpper())
            {
                return ValidAreas;
            }
            else if (s_cat == "ADM")
            {
                return ValidAdmAreas;
            }
            else if (s_cat == "BOK")
            {
                return ValidBooks;
            }
            else
            {
                // "1 = 1" is always true, so the caller's WHERE clause is left unrestricted.
                return "1 = 1";
            }
        }
        /// <summary cref="cStartData.ValidAreaCodes(string s_cat)">
        /// Liste over hvilke områder brukeren kan registrere for Tree
        /// </summary> 
        public static string ValidObjects(string s_cat)
        {
            // A tree-object filter exists only for category U; every other category gets "".
            if (s_cat == "U")
            {
                return ValidAreaObjects;
            }
            else
            {
                return "";
            }
        }
        /// <summary cref="cStartData.ValidLevels(int level)">
        /// Liste over hvilke områder brukeren kan registrere på aktuelt nivå
        /// </summary> 
        public static string ValidLevels(int level)
        {
            // level must be 1 to 5 or the array index throws. A filled slot is wrapped in
            // parentheses so its OR terms bind together inside a larger AND, e.g. k1 = '10' or k1
            // = '20' becomes (k1 = '10' or k1 = '20'); an empty slot gives "(1=1)".
            if (validlevels[level-1].Length > 0)
            {
                return "(" + validlevels[level-1] + ")";
            }
            else
            {
                return "(1=1)";
            }
        }

        /// <summary cref="cStartData.CheckGuarentee">
        /// Setter for om brukeren skal overstyre garantibegrensningen på feil og bilder eller ikke
        /// </summary> 
        public static bool CheckGuarentee { get { return b_checkguarantee; } }

        /// <summary cref="UpdateValidAreaCodes">
        /// Funksjon som tvinger en oppratting av gyldige områder - kalles f.eks. når brukeren har gjort endringer i brukeradgang
        /// </summary> 
        public static void UpdateValidAreaCodes(cDBConn conn)
        {
            // Rebuilds every area filter from the database; call it after access rights change.
            // Each call to ValidCodes queries t122bruk_o and utstyr again, and for category U it
            // also rewrites the per-level slots.
            svalidareas = ValidCodes(conn, "U", "All");
            svalidareas_slett = ValidCodes(conn, "U", "Slett");
            svalidareas_skriv = ValidCodes(conn, "U", "Skriv");
            svalidareas_les = ValidCodes(conn, "U", "Les");
            // Category D fills the book filter that ValidAreaCodes hands out for BOK.
            svalidareas_book = ValidCodes(conn, "D", "All");
            svalidareas_adm = ValidCodes(conn, "ADM", "All");
            if (svalidareas != "(1 = 1)")
            {
                svalidplanttreeobjects = GetObjectTreeAreas(conn, "U");
            }
            // ValidDep rebuilds the department filters only while they are still empty, so a
            // second call here leaves them as they are.
            ValidDep(conn);
        }
        /// <summary cref="cStartData.CheckReadOnlyAccess">
        /// Status for om brukeren har adgang til å utføre arbeidsoppgaver eller ikke.
        /// </summary> 
        public bool CheckReadOnlyAccess()
        {
            // Instance method; the guest account name is compared without regard to case.
            if (JTUser.ToLower() == "gjest")
                return true;
            else
                return false;
        }

        /// <summary cref="cStartData.Separators">
        /// Status for hvilken separator som skal benyttes i ident for objektet.
        /// </summary> 
        public static string Separators(string sCategori, int iLevel)
        {
            // Level 1 has no separator, levels 2 to 5 read the array, and any other level gets
            // ".". Because every array entry is ".", the result is "." for every level above 1.
            if (iLevel == 1)
            {
                return "";
            }
            else
            {
                if (iLevel > 1 && iLevel < 6)
                {
                    return sSeparators[iLevel];
                }
                else
                {
                    return ".";
                }
            }
        }

        /// <summary cref="cStartData.UserSetup">
        /// Status for brukeren sitt oppsett.
        /// </summary> 
        public static System.Data.DataSet UserSetup { get { return startdata; } }

        /// <summary cref="cStartData.RoleRoutines">
        /// Statement om brukeren er en superbruker.
        /// </summary> 
        public static string RoleRoutines()
        {
            // DBOwner counts as superuser; any other user gets the rol_sup column of their row.
            if (JTUser.ToLower() == DBOwner.ToLower())
            {
                return "J";
            }
            else
            {
               return startdata.Tables["t11bruker"].Rows[0]["rol_sup"].ToString();
            }

        }
        /// <summary cref="cStartData.UserProfile">
        /// Statement om brukeren er en administrator
        /// </summary> 
        public static string UserProfile()
        {
            // Returns the brukerrolle column of the loaded user row; throws before the constructor
            // has loaded it.
            return startdata.Tables["t11bruker"].Rows[0]["brukerrolle"].ToString();
        }

        /// <summary cref="cStartData.CheckModule">
        /// Flagg for å slå på og av moduler som brukeren ikke har lisens for
        /// </summary> 
        public static bool CheckModule(string modul_in)
        {
            // Every semicolon-separated name must pass, and checking stops at the first failure.
            // "DOKUMENT;!IDAINT" is true only when DOKUMENT passes and IDAINT does not. A name
            // without a semicolon goes straight to CheckOneModule.
            if (modul_in.Contains(";") )
            {
                bool license = true;
                bool run = false;
                string modul = modul_in;
                
                while (!run)
                {
                    if (modul.Contains(";"))
                    {
                        int comma = modul.IndexOf(";");
                        string modulname = modul.Substring(0,comma);
                        license = CheckOneModule(modulname);
                        if (!license)
                        {
                            run = true;
                        }
                        // Continues with the text after the semicolon; an empty segment between
                        // two semicolons counts as passed, because CheckOneModule("") is true.
                        modul = modul.Substring(comma+1);
                    }
                    else if(modul.Length > 0)
                    {
                        license = CheckOneModule(modul);
                        run = true;
                    }
                    else
                    { 
                        // Reached after a trailing semicolon: the result of the last checked name
                        // stands.
                        run=true;
                    }
                }
                return license;
            }
            else
            {
                return CheckOneModule(modul_in);
            }
            
        }


        /// <summary cref="cStartData.CheckUserModule">
        /// Check for å se om brukeren har privilege for å se modulen
        /// </summary> 
        public static bool CheckUserModule(string s_module_in)
        {
            // Superusers (rol_sup), rol_inns users and DBOwner pass at once. Every other user is
            // checked against the privilege column mapped from the module name.
            if (startdata.Tables["t11bruker"].Rows[0]["rol_sup"].ToString() == "J" || startdata.Tables["t11bruker"].Rows[0]["rol_inns"].ToString() == "J" || startdata.Tables["t11bruker"].Rows[0]["brukerid"].ToString().ToUpper() == DBOwner.ToUpper())
            {
                return true;
            }
            // Maps the module name to a privilege column of t11bruker; names missing from this
            // list also use utstyr.
            string s_priv = "utstyr";
            if (s_module_in == "ADMKODER") {
                s_priv = "utstyr";
            }
            else if (s_module_in == "ANMODNING") {
                s_priv = "lager";
            }
            else if (s_module_in == "ARKIV") {
                s_priv = "arkiv";
            }
            else if (s_module_in == "AVTALER") {
                s_priv = "dokument";
            }
            else if (s_module_in == "AVVIK") {
                s_priv = "avvik";
            }
            else if (s_module_in == "BOKER") {
                s_priv = "dokument";
            }
            else if (s_module_in == "BUDSJETT") {
                s_priv = "utstyr";
            }
            else if (s_module_in == "CURRENCY") {
                s_priv = "utstyr";
            }
            else if (s_module_in == "DOKUMENT") {
                s_priv = "dokument";
            }
            else if (s_module_in == "DOKUMENT_AVANSERT") {
                s_priv = "dokument";
            }
            else if (s_module_in == "EIENDOM") {
                s_priv = "utstyr";
            }
            else if (s_module_in == "FEIL") {
                s_priv = "feilrapp";
            }
            else if (s_module_in == "FMEA") {
                s_priv = "rcm";
            }
            else if (s_module_in == "FMECA") {
                s_priv = "rcm";
            }
            else if (s_module_in == "FORECAST_TEMP") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "HAZOP") {
                s_priv = "rcm";
            }
            else if (s_module_in == "IDAINT") {
                s_priv = "dokument";
            }
            else if (s_module_in == "INDIVID") {
                s_priv = "utstyr";
            }
            else if (s_module_in == "ISYEIENDOM") {
                s_priv = "utstyr";
            }
            else if (s_module_in == "JOBBESTILLING") {
                s_priv = "bestilling";
            }
            else if (s_module_in == "JOBBORDRE") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "JOBBRESSURS") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "JOBBSPES") {
                s_priv = "jobspes";
            }
            else if (s_module_in == "KONSEPT") {
                s_priv = "jobspes";
            }
            else if (s_module_in == "KORRESPONDANSE") {
                s_priv = "korrespond";
            }
            else if (s_module_in == "LAGER") {
                s_priv = "lager";
            }
            else if (s_module_in == "LEVERANDOR") {
                s_priv = "lager";
            }
            else if (s_module_in == "MALEDATA") {
                s_priv = "maledata";
            }
            else if (s_module_in == "MEDIA") {
                s_priv = "media";
            }
            else if (s_module_in == "OKONOMI") {
                s_priv = "okonomi";
            }
            else if (s_module_in == "OUTLOOK") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "PROSJEKT") {
                s_priv = "prosjekt";
            }
            else if (s_module_in == "RCM") {
                s_priv = "rcm";
            }
            else if (s_module_in == "RCMKOSTNADER") {
                s_priv = "rcm";
            }
            else if (s_module_in == "RELATERTEJOBBER") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "RESERVEDEL") {
                s_priv = "lager";
            }
            else if (s_module_in == "RESERVEDELSBESTILLING") {
                s_priv = "lager";
            }
            else if (s_module_in == "RESSURS") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "REVISJON") {
                s_priv = "dokument";
            }
            else if (s_module_in == "ROS") {
                s_priv = "rcm";
            }
            else if (s_module_in == "SHAREPOINT") {
                s_priv = "dokument";
            }
            else if (s_module_in == "SJA") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "SJEKKLISTER") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "SKJEMAER") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "SPESIALVERKTOY") {
                s_priv = "lager";
            }
            else if (s_module_in == "SUPPORT_OLD") {
                s_priv = "support";
            }
            else if (s_module_in == "TEKOK") {
                s_priv = "utstyr";
            }
            else if (s_module_in == "TELLER") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "TILSTANDSDATA") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "TIMEREG") {
                s_priv = "timereg";
            }
            else if (s_module_in == "UTFORTARBEID") {
                s_priv = "jobordre";
            }
            else if (s_module_in == "PRK") {
                s_priv = "prk";
            }
            else if (s_module_in == "UTSTYR") {
                s_priv = "utstyr";
            }
            else {
                s_priv = "utstyr";
            }

            // The column must exist in t11bruker. Any value other than Ingen or empty grants
            // access, so Les, Skriv, Slett and SEgne all pass.
            if (startdata.Tables["t11bruker"].Rows[0][s_priv].ToString() != "Ingen" && startdata.Tables["t11bruker"].Rows[0][s_priv].ToString() != "")
                return true;

            return false;
        }

        /// <summary cref="cStartData.CheckOneModule">
        /// Check for å se om dette er noe spesielt
        /// </summary> 
        public static bool CheckOneModule(string modul_in)
        {
            // Checks one entry of a module list; an empty or null name passes without further
            // tests.
            string s_module_in = modul_in;
            bool point_to_check = false;
            bool reverse = false;
            if (s_module_in == null || s_module_in.Length == 0)
            {
                point_to_check = true;
            }
            else
            {
                // A leading "!" negates the final answer, so "!LAGER" is true when LAGER fails. A
                // lone "!" is too short to strip and is checked as a module name.
                if (s_module_in.Length > 1 && s_module_in.Substring(0, 1) == "!")
                {
                    s_module_in = s_module_in.Substring(1);
                    reverse = true;
                }
                // PARAM_<name> tests a jtparameters value, without regard to case, for YES, Y, J
                // or JA. "PARAM_UseX" with value "ja" passes; a missing parameter fails.
                if (s_module_in.IndexOf("PARAM_") == 0 && s_module_in.Length > 6)
                {
                    string s_par = s_module_in.Substring(6);
                    string s_res = GetJTParameter(s_par);
                    if (s_res != null && s_res.Length > 0)
                    {
                        s_res = s_res.ToUpper();
                    }
                    if (s_res == "YES" || s_res == "Y" || s_res == "J" || s_res == "JA")
                        point_to_check = true;
                }
                else
                {
                    // ADMIN is granted by rol_kod J or by being DBOwner, without looking at the
                    // module table.
                    if (s_module_in == "ADMIN")
                    {
                        if (startdata.Tables["t11bruker"].Rows[0]["rol_kod"].ToString() == "J" || startdata.Tables["t11bruker"].Rows[0]["brukerid"].ToString().ToUpper() == DBOwner.ToUpper())
                        {
                            point_to_check = true;
                        }
                    }
                    else
                    {
                        // Any other module must be listed in t131moduler and then be allowed by
                        // CheckUserModule; an unlisted module fails, and so does everything when
                        // that table was never loaded.
                        if (startdata.Tables["t131moduler"] != null)
                        {
                            DataRow[] drow = startdata.Tables["t131moduler"].Select("modul='" + s_module_in + "'");
                            if (drow.Length > 0)
                            {
                                point_to_check = CheckUserModule(s_module_in);
                            }
                        }
                    }
                }
                // Negation is applied after every branch, including PARAM_ and ADMIN.
                if (reverse)
                {
                    point_to_check = !point_to_check;
                }
            }
            return point_to_check;
        }

        /// <summary cref="cStartData.CheckShowModule">
        /// Check for å se om brukeren har privilege for å se modulen
        /// </summary> 
        public static bool CheckShowModule(string modul)
        {
            // Reads the user row first, so this throws before the constructor has loaded it, even
            // for an empty name. ADMIN passes for superusers and for rol_kod J.
            bool bl_valid = false;
            DataRow drow = startdata.Tables["t11bruker"].Rows[0];
            if (modul == null || modul.Length == 0)
            {
                bl_valid = true;
            }
            else
            {
                if (modul == "ADMIN")
                {
                    if (CheckIfAdmin() || drow["rol_kod"].ToString() == "J")
                    {
                        bl_valid = true;
                    }
                }
                else
                {
                    bl_valid = CheckSelectPriv(modul);
                }
            }
            return bl_valid;
        }
        /// <summary cref="cStartData.CheckSelectPriv">
        /// Check for å se om brukeren har privilege for å hente opp info
        /// </summary> 
        public static bool CheckSelectPriv(string modul)
        {
            // Superusers and rol_inns users pass. Otherwise the module's column must hold Les,
            // Skriv, Slett or SEgne, and a name that is not a column fails instead of throwing.
            bool bl_valid = false;
            DataRow drow = startdata.Tables["t11bruker"].Rows[0];
            if (drow["rol_sup"].ToString() == "J")
            {
                bl_valid = true;
            }
            else if (drow["rol_inns"].ToString() == "J")
            {
                bl_valid = true;
            }
            else if (drow.Table.Columns.Contains(modul))
            {
                if (drow[modul].ToString() == "Les" || drow[modul].ToString() == "Skriv" || drow[modul].ToString() == "Slett" || drow[modul].ToString() == "SEgne")
                {
                    bl_valid = true;
                }
            }
            return bl_valid;
        }
        /// <summary cref="cStartData.CheckUpdatePriv">
        /// Check for å se om brukeren har privilege for å registrere info
        /// </summary> 
        public static bool CheckUpdatePriv(string modul_in)
        {
            bool bl_valid = false;
            string modul = modul_in;
                // "brukere" (user administration) is writable only by DBOwner. "NULL" is writable
                // by everyone, and every other name goes through the user row.
                if (modul == "brukere")
                {
                    if (JTUser.ToLower() == DBOwner.ToLower())
                    {
                        bl_valid = true;
                    }
                }
                else
                    if (modul == "NULL")
                    {
                        bl_valid = true;
                    }
                    else
                    {
                        DataRow drow = startdata.Tables["t11bruker"].Rows[0];

                        // For the park app type, every module name maps to the PRK column; both
                        // branches set the same value.
                        if (jtapptype == "ISYPark")
                        {
                            if (modul.ToLower() == "uteanl" || modul.ToLower() == "uteobj" || modul.ToLower() == "js")
                            {
                                modul = "PRK";
                            }
                            else
                            {
                                modul = "PRK";
                            }

                        }
                        // Superusers may write anything. "koder" needs rol_kod J and is never
                        // granted by a column value. Other modules need Skriv, Slett or SEgne, and
                        // a name that is not a column makes drow[modul] throw.
                        if (drow["rol_sup"].ToString() == "J")
                        {
                            bl_valid = true;
                        }
                        else
                        {
                            if (drow["rol_kod"].ToString() == "J" && modul == "koder")
                            {
                                bl_valid = true;
                            }
                            else
                            {
                                if (modul != "koder" && (drow[modul].ToString() == "Skriv" || drow[modul].ToString() == "Slett" || drow[modul].ToString() == "SEgne"))
                                {
                                    bl_valid = true;
                                }

                            }
                        }
                    }
                    return bl_valid;
        }
        /// <summary cref="cStartData.CheckDeletePriv">
        /// Check for å se om brukeren har privilege for å slette info
        /// </summary> 
        public static bool CheckDeletePriv(string modul_in)
        {
            // Uses the same PRK mapping as CheckUpdatePriv. Only a superuser or the column value
            // Slett allows deleting, and an unknown column throws.
            string modul = modul_in;

            if (jtapptype == "ISYPark")
            {
                if (modul.ToLower() == "uteanl" || modul.ToLower() == "uteobj" || modul.ToLower() == "js")
                {
                    modul = "PRK";
                }
                else
                {
                    modul = "PRK";
                }

            }

            bool bl_valid = false;
            DataRow drow = startdata.Tables["t11bruker"].Rows[0];
            if (drow["rol_sup"].ToString() == "J")
            {
                bl_valid = true;
            }
            else if (drow[modul].ToString() == "Slett")
            {
                bl_valid = true;
            }
            return bl_valid;
        }
        /// <summary cref="cStartData.CheckDeleteUserObjectPriv">
        /// Check for å se om brukeren har privilege for å slette info
        /// </summary> 
        public static bool CheckDeleteUserObjectPriv(string modul)
        {
            // Unlike CheckDeletePriv, SEgne also allows deleting here; there is no PRK mapping.
            bool bl_valid = false;
            DataRow drow = startdata.Tables["t11bruker"].Rows[0];
            if (drow["rol_sup"].ToString() == "J")
            {
                bl_valid = true;
            }
            else if (drow[modul].ToString() == "Slett" || drow[modul].ToString() == "SEgne")
                {
                    bl_valid = true;
                }
            return bl_valid;
        }
        /// <summary cref="cStartData.CheckIfAdmin">
        /// Check for å se om brukeren er Superuser eller ikke
        /// </summary> 
        public static bool CheckIfAdmin()
        {
            bool bl_valid = false;
            DataRow drow = startdata.Tables["t11bruker"].Rows[0];
            if (drow["rol_sup"].ToString() == "J")
            {
                bl_valid = true;
            }
            return bl_valid;
        }
        /// <summary cref="cStartData.GetPrivText">
        /// Hent tekst for hvilket privilege brukeren har innenfor det skjermbildet
        /// </summary> 
        public static string GetPrivText(string modul)
        {
            // Superusers get "Slett"; any other user gets the raw column text, and an unknown
            // column throws.
            string priv = "Ingen";
            DataRow drow = startdata.Tables["t11bruker"].Rows[0];
            if (drow["rol_sup"].ToString() == "J")
            {
                priv = "Slett";
            }
            else
            {
                priv = drow[modul].ToString();
            }
            return priv;
        }

        /// <summary cref="cStartData.ExplorerSetup">
        /// String med oppsett av treet i Explorer
        /// </summary> 
        public static string ExplorerSetup()
        {
            // Positional code string: toolbar, list details, icon size and sorting, then the
            // thirteen show flags. With the defaults it reads HJSNA followed by thirteen J, 18
            // characters long, because the sorting code has two characters.
            string s_show = s_toolbardirection + s_listdetails + s_iconsize + s_sorting + s_showjobs + s_showestimated + s_showdefects + s_showconditions + s_showdocuments + s_showrcm + s_showarticle
                + s_showrcmdetails + s_showresources + s_showworkorders + s_showhistory + s_showorders + s_showrelobj;
            return s_show;
        }


        /// <summary cref="cStartData.ShowFolder">
        /// Status for om mappa skal vises eller ikke
        /// </summary> 
        public static bool ShowFolder(string s_foldertype)
        {

            // Maps a folder type to its show flag. IMAGES uses the documents flag. ORDERS_ACC,
            // WORKO_ACC and HIST_ACC share the flags of ORDERS, WORKORDERS and HISTORY. JP,
            // JOBPLAN and JOBSPEC use the jobs flag, and unknown types are always shown.
            if (s_foldertype == "IMAGES")
            {
                if (s_showdocuments == "J")
                    return true;
                else
                    return false;
            }
            else
                if (s_foldertype == "DEFECTS")
                {
                    if (s_showdefects == "J")
                        return true;
                    else
                        return false;
                }
                else
                    if (s_foldertype == "ORDERS")
                    {
                        if (s_showorders == "J")
                            return true;
                        else
                            return false;
                    }
                    else
                        if (s_foldertype == "WORKORDERS")
                        {
                            if (s_showworkorders == "J")
                                return true;
                            else
                                return false;
                        }
                        else
                            if (s_foldertype == "ORDERS_ACC")
                            {
                                if (s_showorders == "J")
                                    return true;
                                else
                                    return false;
                            }
                            else
                                if (s_foldertype == "WORKO_ACC")
                                {
                                    if (s_showworkorders == "J")
                                        return true;
                                    else
                                        return false;
                                }
                                else
                                    if (s_foldertype == "HISTORY")
                                    {
                                        if (s_showhistory == "J")
                                            return true;
                                        else
                                            return false;
                                    }
                                    else
                                        if (s_foldertype == "HIST_ACC")
                                        {
                                            if (s_showhistory == "J")
                                                return true;
                                            else
                                                return false;
                                        }
                                        else
                                            if (s_foldertype == "JP" || s_foldertype == "JOBPLAN")
                                            {
                                                if (s_showjobs == "J")
                                                    return true;
                                                else
                                                    return false;
                                            }
                                            else
                                                if (s_foldertype == "CONDITIONS")
                                                {
                                                    if (s_showconditions == "J")
                                                        return true;
                                                    else
                                                        return false;
                                                }
                                                else
                                                    if (s_foldertype == "JOBSPEC")
                                                    {
                                                        if (s_showjobs == "J")
                                                            return true;
                                                        else
                                                            return false;
                                                    }
                                                    else
                                                        return true;
        }
        /// <summary cref="cStartData.LicenseID">
        /// Hvilket sertifikat som systemet har lisens på.
        /// </summary> 
        public static string LicenseID
        {
            get
            {
                // Reads row 0 of jt_kunde without a guard, so it throws when that table is missing
                // or empty.
                DataRow drow = startdata.Tables["jt_kunde"].Rows[0];
                return drow["lisensid"].ToString();
            }
        }
        /// <summary cref="cStartData.CustomerID">
        /// Hvilket ID som systemet har lisens på.
        /// </summary> 
        public static string CustomerID
        {
            get
            {
                // Returns "" when jt_kunde was not loaded or has no row.
                if (startdata.Tables["jt_kunde"] != null && startdata.Tables["jt_kunde"].Rows.Count > 0)
                {
                    DataRow drow = startdata.Tables["jt_kunde"].Rows[0];
                    return drow["kundenr"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary cref="cStartData.CustomerName">
        /// Kundens navn.
        /// </summary> 
        public static string CustomerName
        {
            get
            {
                // Same unguarded row 0 read as LicenseID.
                DataRow drow = startdata.Tables["jt_kunde"].Rows[0];
                return drow["navn"].ToString();
            }
        }

        /// <summary cref="cStartData.HideObjFolders">
        /// Status for skjuling av bilder
        /// </summary> 
        public static void HideObjFolders()
        {
            // Hides every object folder and clears the folder flag; the toolbar, list, icon and
            // sorting codes stay as they are.
            s_showjobs = "N";
            s_showestimated = "N";
            s_showdefects = "N";
            s_showconditions = "N";
            s_showdocuments = "N";
            s_showrcm = "N";
            s_showarticle = "N";
            s_showrcmdetails = "N";
            s_showresources = "N";
            s_showworkorders = "N";
            s_showhistory = "N";
            s_showorders = "N";
            s_showrelobj = "N";
            b_showObjFolders = false;
        }
        /// <summary cref="cStartData.DisplayObjFolders">
        /// Status for visning av dokumenter på utstyret
        /// </summary> 
        public static void DisplayObjFolders()
        {
            // Counterpart of HideObjFolders: shows all thirteen folders and sets the folder flag.
            s_showjobs = "J";
            s_showestimated = "J";
            s_showdefects = "J";
            s_showconditions = "J";
            s_showdocuments = "J";
            s_showrcm = "J";
            s_showarticle = "J";
            s_showrcmdetails = "J";
            s_showresources = "J";
            s_showworkorders = "J";
            s_showhistory = "J";
            s_showorders = "J";
            s_showrelobj = "J";
            b_showObjFolders = true;
        }
        /// <summary cref="cStartData.IsNotDevelopmentDB">
        /// Hvorvidt det er en testklient som benyttes
        /// </summary> 
        public static bool IsNotDevelopmentDB(cDBConn connection)
        {
            // Returns false when the marker table exists in the data dictionary for the default
            // owner schema. It returns true when the table does not exist or the query fails.
            bool testdb = true;
            try
                {
                    int n=0;
                    string s = "select count(*) from dba_tables where table_name = 'OBJEKTLEDETEKSTER_SPESIAL' and owner = 'DRAVORIA'";
                    connection.GetInteger(s, ref n);
                    if (n > 0)
                    {
                        testdb = false;
                    }
                }
                catch
                {
                }
            return testdb;
        }

        /// <summary cref="cStartData.DefectCauseRelation">
        /// Hvorvidt visning av NC fra adm i rapportering skal være links eller ikke
        /// </summary> 
        public static string DJandCAasOrder { get { return s_defectjobCAasOrder; } set { s_defectjobCAasOrder = value; } }

        /// <summary cref="cStartData.CheckLicense">
        /// Sjekker lisensen for kunden, og ber eventuelt om en ny lisens
        /// </summary> 
        public static bool CheckLicense(cDBConn conn, string s_kundenr, string s_lisensid, string s_antlis, bool b_newdb)
        {
            // Customer number 1000 passes without a key. For any other customer, the expected key
            // is computed from the customer number and license count as two numbers joined by "-"
            // and compared with the stored key.
            bool cl_valid = false;
            string s = "OK";
            try
            {
                if (s_kundenr == "1000") // Pass for kundenr 1000 ; ISY DravoRia
                {
                    cl_valid = true;
                }
                else
                {
                    int f = (Convert.ToInt32(s_kundenr) - 762) * 77 + 325;
                    int a = Convert.ToInt32(s_antlis) + Convert.ToInt32(s_kundenr) * 47 + 488;
                    string s_lisens_studio = f + "-" + a;
                    if (s_lisens_studio == s_lisensid)
                    {
                        cl_valid = true;
                    }
                    else
                    {
                        // For a new database a mismatch simply fails. Otherwise the user is asked
                        // for a key, and the license count is recomputed from the part after "-"
                        // and stored in i_jtantlis before the key is checked. A matching key and
                        // count are written to the jt_kunde row with pos = 1.
                        if (b_newdb)
                        {
                            cl_valid = false;
                        }
                        else
                        {
                            string s_lisens = cUserMessage.VBInputBox(cJTApplicationText.GetJTText("GIVELICENS"));
                            a = Convert.ToInt32(s_lisens.Substring(s_lisens.IndexOf("-") + 1));
                            i_jtantlis = a - 488 - Convert.ToInt32(s_kundenr) * 47;
                            s_lisens_studio = f + "-" + a;
                            if (s_lisens == s_lisens_studio)
                            {
                                int n = 0;
                                conn.NewUpdateCommand("update jt_kunde set lisensid = '" + s_lisens + "', antlis = " + i_jtantlis + " where pos = 1");
                                s = conn.ExecuteUpdateSQL(ref n);
                                if (s != "OK")
                                {
                                    throw new cDBException(s);
                                }
                                cl_valid = true;
                            }
                            else
                            {
                                cl_valid = false;
                            }
                        }
                    }
                }
            }
            catch (cDBException)
            {
                // Every failure gives false rather than an exception: non-numeric numbers, input
                // without "-" or a failed update.
                cl_valid = false;
            }
            catch(Exception)
            {
                cl_valid = false;
            }
            return cl_valid;
        }

        /// <summary>
        /// Unknown or unset languages, including the "Norwegian" placeholder the constructor sets
        /// first, map to "no".
        /// </summary>
        private static void SetLangSuffix()
        {
            if (s_userlanguage == "Norsk")
            {
                s_langsuffix = "no";
            }
            else if (s_userlanguage == "English")
            {
                s_langsuffix = "en";
            }
            else if (s_userlanguage == "Svenska")
            {
                s_langsuffix = "se";
            }
            else if (s_userlanguage == "Deutsch")
            {
                s_langsuffix = "de";
            }
            else if (s_userlanguage == "Espanol")
            {
                s_langsuffix = "es";
            }
            else if (s_userlanguage == "Francais")
            {
                s_langsuffix = "fr";
            }
            else
            {
                s_langsuffix = "no";
            }
        }

        /// <summary cref="cStartData.BuildConnParamaters">
        /// Basis for connection mot databasen - sjekker mot database at applikasjonen kan lastes opp basert på brukerinformasjon, 
        /// applikasjonsversjon og lisensen
        /// </summary> 
        public cStartData() 
        {
        }

        /// <summary>
        /// Runs the full start-up with the version check active.
        /// </summary>
        public cStartData(cDBConn conn, string sUsername):this(conn,sUsername,false)
        {
        }

        /// <summary>
        /// Loads everything the static members serve. JTUser must already be set. Failures are
        /// caught, so callers check StartDataOK; for DBOwner they switch JTAppType to the
        /// database-update type and show the message. calledexternally skips the version mismatch
        /// handling. sUsername drives the t11bruker and avd lookups, JTUser the rest.
        /// </summary>
        public cStartData(cDBConn conn, string sUsername, bool calledexternally)
        {
            try
            {
                /* --------------------------------------------- */
                /* Initierer verdier til default                 */
                /* --------------------------------------------- */

                startdataok = "OK";

                string s = "OK";
                
                // Hvis gyldig kan kunden logges på, sjekk at brukeren er gydlig og finn kundedata
                //     sjekk også språk/datostandard og da så start,
                // Hvis ikke gyldig kan brukeren logges på, meldingsdialog -  "Fant ikke kunde for...."
                startdata = new DataSet();
                // A failing read of jt_kunde is treated as an older database layout without that
                // table.
                s = conn.GetDataSet(ref startdata, "jt_kunde",
                 "select * from jt_kunde"
                );
                if (s != "OK")
                {
                    // When dba_users can be queried and holds no user with the default owner name,
                    // the current user becomes the owner so that they can run the update.
                    if (HelpClasses.GetDBInt("select count(*) from dba_users") > 0)
                    {
                        if (HelpClasses.GetDBInt("select count(*) from dba_users where username = 'DRAVORIA'") == 0)
                        {
                            jtdbowner = JTUser;
                        }
                    }
                    if (JTUser.ToUpper() == DBOwner.ToUpper())
                    { // DBVersjon = 7.0 og kundetabellen finnes ikke - gammel struktur (7.0 og 7.1)
                        JTAppType = "ISYDravoRiaDBUpdate";
                    }
                    else
                    {
                        throw new cDBException(cJTApplicationText.GetJTText("DBNOTUPDATED"));
                    }
                    // Marks the older layout version; DBOwner continues in update mode and
                    // everyone else was stopped above.
                    jtdbversion = "7.0.0";

                }
                else  // En post funnet - god struktur med kunde og versjonskontroll implementert
                {
                    // jt_kunde must hold exactly one row. With none or several, only the owner
                    // continues, in update mode, and that mode skips the Rows[0] reads below.
                    if (startdata.Tables[0].Rows.Count != 1)
                    {
                        if (JTUser.ToUpper() == DBOwner.ToUpper())
                        { // DBVersjon = 7.2 og kundetabellen finnes med null eller mer enn en rad
                            JTAppType = "ISYDravoRiaDBUpdate";
                        }
                        else
                        {
                            throw new cDBException(cJTApplicationText.GetJTText("DBNOTUPDATED"));
                        }
                        jtdbversion = "7.0.0";
                    }

                    /* --------------------------------------------- */
                    /* Start Kvalitetssmessig sjekk av versjoner     */
                    /* --------------------------------------------- */
                    if (JTAppType != "ISYDravoRiaDBUpdate")
                    {

                        // For customer 1000 run under one particular Windows account the license
                        // check is skipped.
                        if (startdata.Tables[0].Rows[0]["kundenr"].ToString() == "1000" && System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToLower().Contains("fendarenad"))
                        {
                        }
                        else
                        {
                            if (!CheckLicense(conn, startdata.Tables[0].Rows[0]["kundenr"].ToString(), startdata.Tables[0].Rows[0]["lisensid"].ToString(), startdata.Tables[0].Rows[0]["antlis"].ToString(), false))
                            {
                                throw new cDBException(cJTApplicationText.GetJTText("NOTVALIDLICENSE"));
                            }
                        }

                        // Outside debug mode (JTDebugMode N), a database version that differs from
                        // the application version lets only DBOwner continue, in update mode with
                        // a notice. Everyone else is stopped. In both messages #1 becomes the
                        // application version and #2 the database version.
                        jtdbversion = startdata.Tables[0].Rows[0]["dbversjon"].ToString();
                        if (jtdbversion != jtappversion && JTDebugMode == "N" && !calledexternally)
                        {
                            string uMsg;
                            if (JTUser.ToUpper() == DBOwner.ToUpper())
                            {
                                JTAppType = "ISYDravoRiaDBUpdate";
                                uMsg = cJTApplicationText.GetJTText("DBUPDATE");
                                uMsg = uMsg.Replace("#1", jtappversion).Replace("#2", jtdbversion);
                                cUserMessage.ShowMessage(uMsg);
                            }
                            else
                            {
                                uMsg = cJTApplicationText.GetJTText("DBNOTUPDATED");
                                uMsg = uMsg.Replace("#1", jtappversion).Replace("#2", jtdbversion);
                                throw new cDBException(uMsg);
                            }
                        }
                        // The appnavn column, given the fixed product prefix when it lacks it,
                        // becomes JTAppMainName. The app type changes only while it still has its
                        // initial value, so a JTAppType argument keeps precedence. One name
                        // selects the park type tested by CheckUpdatePriv and CheckDeletePriv;
                        // every other outcome, including an empty or missing column, selects
                        // FENRIVIO.
                        if (startdata.Tables[0].Columns.Contains("appnavn"))
                        {
                            string s_appname = startdata.Tables[0].Rows[0]["appnavn"].ToString();
                            if (!s_appname.StartsWith("ISY "))
                            {
                                s_appname = "ISY " + s_appname;
                            }
                            if (s_appname == "ISY FDV")
                            {
                                jtappmainname = "ISY FDV";
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "FENRIVIO";
                                }
                            }
                            else if (s_appname == "ISY PropTech")
                            {
                                jtappmainname = "ISY PropTech";
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "FENRIVIO";
                                }
                            }
                            else if (s_appname == "ISY DravoRia")
                            {
                                jtappmainname = "ISY DravoRia";
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "FENRIVIO";
                                }
                            }
                            else if (s_appname == "ISY Eiendom")
                            {
                                jtappmainname = "ISY Eiendom";
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "FENRIVIO";
                                }
                            }
                            else if (s_appname == "ISY Park")
                            {
                                jtappmainname = "ISY Park";
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "ISYPark";
                                }
                            }
                            else if (s_appname.Length > 0)
                            {
                                jtappmainname = s_appname;
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "FENRIVIO";
                                }
                            }
                            else
                            {
                                jtappmainname = "ISY DravoRia";
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "FENRIVIO";
                                }
                            }
                        }
                        else
                        {
                            jtappmainname = "ISY DravoRia";
                            if (jtapptype == "ISY")
                            {
                                jtapptype = "FENRIVIO";
                            }
                        }
                    }
                }

                /* --------------------------------------------- */
                /* Initierer brukerdata og setter av rettigheter */
                /* --------------------------------------------- */
                if (JTAppType != "ISYDravoRiaDBUpdate")
                {
                    // Loads jtparameters into the shared DataSet; every GetJTParameter call from
                    // here on depends on this table.
                    s = conn.GetDataSet(ref startdata, "jtparameters",
                    "select parametername, parametervalue from jtparameters"
                    );
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                    // The DBOwner parameter decides the owner; without it the default owner name
                    // is restored. Later owner comparisons use this value.
                    string s_owner = GetJTParameter("DBOwner");
                    if (s_owner != null && s_owner.Length > 0)
                    {
                        jtdbowner = s_owner;
                    }
                    else
                    {
                        jtdbowner = "DRAVORIA";
                    }

                    // Both folders are set before ImageInDB and DocumentInDB are decided, because
                    // those decisions read the copies held by cLobEvents.
                    ImageDBPath = GetJTParameter("ImageDBPath");
                    DocumentDBPath = GetJTParameter("DocumentDBPath");

                    SMTPHost = GetJTParameter("SMTPHost");
                    SMTPPort = GetJTParameter("SMTPPort");
                    SMTPUseDefaultCredentials = GetJTParameter("SMTPUseDefaultCredentials");
                    ConnectToMapURL = GetJTParameter("ConnectToMapURL");

                    /* --------------------------------------------- */
                    /* Andre felter definert og satt av administrator      */
                    /* Disse parameterne er kundespesifikke                */
                    /* --------------------------------------------- */
                    JobWorkFlow = GetJTParameter("JobWorkFlow");
                    CondRelation = GetJTParameter("CondRelation");
                    // ObjectIdToInt turns the WorkingHours text into a number.
                    WorkingHours = cFunctions.ObjectIdToInt(GetJTParameter("WorkingHours"));
                    DefectModeRelation = GetJTParameter("DefectModeRelation");
                    DefectCauseRelation = GetJTParameter("DefectCauseRelation");
                    AdminCodesForNC = GetJTParameter("AdminCodesForNC");
                    OkoPeriodType = GetJTParameter("OKOPeriodType");
                    ConfigType = GetJTParameter("ConfigType");
                    AgressoServerAdress = GetJTParameter("AgressoServerAdress");
                    NISServerAdress = GetJTParameter("NISServerAdress");
                    NISProgramPath = GetJTParameter("NISProgramPath");

                    // The Excel extension is upper-cased; a missing parameter keeps "XLS".
                    if (GetJTParameter("ExcelExtension") != null)
                    {
                        s_excelextension = GetJTParameter("ExcelExtension").ToUpper();
                    }

                    s_documentlistviewtype = GetJTParameter("DocumentDefaultViewType");
                    s_imagelistviewtype = GetJTParameter("ImageDefaultViewType");
                    s_wizardforfastop = GetJTParameter("WizardForFastOp");

                    // A missing prefix parameter becomes null, and LevelPrefix then returns null
                    // for that level.
                    s_levelprefix1 = GetJTParameter("LevelPrefix1");
                    s_levelprefix2 = GetJTParameter("LevelPrefix2");
                    s_levelprefix3 = GetJTParameter("LevelPrefix3");
                    s_levelprefix4 = GetJTParameter("LevelPrefix4");
                    s_levelprefix5 = GetJTParameter("LevelPrefix5");
                    s_levelprefix6 = GetJTParameter("LevelPrefix6");
                    s_levelprefix7 = GetJTParameter("LevelPrefix7");
                    s_levelprefix8 = GetJTParameter("LevelPrefix8");
                    s_levelprefix9 = GetJTParameter("LevelPrefix9");
                    s_levelprefix10 = GetJTParameter("LevelPrefix10");

                    // Convert.ToInt32 of a null string returns 0, so a missing level-count
                    // parameter gives 0. Only a non-numeric value reaches the catch and gets 5.
                    // The same holds for the shown-level and admin values below.
                    try
                    {
                        i_noofequiplevels = Convert.ToInt32(GetJTParameter("NoOfLevelsEquip"));
                    }
                    catch
                    {
                        i_noofequiplevels = 5;
                    }
                    try
                    {
                        i_minshownlevel = Convert.ToInt32(GetJTParameter("MinShownLevel"));
                    }
                    catch
                    {
                        i_minshownlevel = 5;
                    }
                    try
                    {
                        i_maxshownlevel = Convert.ToInt32(GetJTParameter("MaxShownLevel"));
                    }
                    catch
                    {
                        i_maxshownlevel = 5;
                    }
                    s_codeplanname = GetJTParameter("EquipCodePlan");

                    try
                    {
                        i_noofadminlevels = Convert.ToInt32(GetJTParameter("NoOfLevelsAdmin"));
                    }
                    catch
                    {
                        i_noofadminlevels = 5;
                    }
                    try
                    {
                        i_minshownleveladmin = Convert.ToInt32(GetJTParameter("MinShownLevelAdmin"));
                    }
                    catch
                    {
                        i_minshownleveladmin = 5;
                    }
                    try
                    {
                        i_maxshownleveladmin = Convert.ToInt32(GetJTParameter("MaxShownLevelAdmin"));
                    }
                    catch
                    {
                        i_maxshownleveladmin = 5;
                    }
                    // With the EBL code plan, areas sit five levels above the deepest level: 7
                    // equipment levels give AreaLevel 2, and 5 give 0. Other plans use level 1.
                    // ValidCodes reads AreaLevel at the end of this constructor, so it must be set
                    // first.
                    if (s_codeplanname == "EBL")
                    {
                        i_arealevel = i_noofequiplevels - 5;
                    }
                    else
                    {
                        i_arealevel = 1;
                    }
                    s_codeplannameadmin = GetJTParameter("AdminCodePlan");

                    // UseOldJS set to N turns XE on; any other value leaves it off.
                    string s_value = GetJTParameter("UseOldJS");
                    if (s_value == "N")
                    {
                        b_xe = true;
                    }

                    // The parameter can turn the form cache on; the user's debug column can
                    // override it further down.
                    s_value = GetJTParameter("UseFormCache");
                    if (s_value == "J")
                    {
                        b_usecache = true;
                    }
                    s_defaultCostcentre = GetJTParameter("DefaultCostCentre");
                    s_partlystatus = GetJTParameter("PartlyStatus");
                    s_showwindowsasdialog = GetJTParameter("ShowAllWindowsAsDialog");

                    // Code, full name, department and resource id are taken only when exactly one
                    // t146person row matches JTUser; otherwise the defaults stay.
                    string s_myname = GetJTParameter("MyNameType");
                    DataSet ds = new DataSet();
                    s = conn.GetDataSet(ref ds, "t146person", "select person_k, person_t, avd, objectid from t146person where brukerid = '" + SqlQuote(JTUser) + "'");
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                    else if (ds.Tables[0].Rows.Count == 1)
                    {
                        // Read by position: person_k, person_t, avd, objectid, in the order of the
                        // select list.
                        s_myworkordercode = ds.Tables[0].Rows[0][0].ToString();
                        myfullname = ds.Tables[0].Rows[0][1].ToString();
                        mydepartment = ds.Tables[0].Rows[0][2].ToString();
                        myresourceid = ds.Tables[0].Rows[0][3].ToString();
                    }
                    // MyNameType OracleUser uses the login name, JTPersonNavn the full name, and
                    // JTPersonInit leaves the current value; a missing parameter sets null.
                    if (s_myname != null && s_myname.Length > 0)
                    {
                        if (s_myname == "OracleUser")
                        {
                            s_myworkordername = JTUser;
                        }
                        else if (s_myname == "JTPersonNavn")
                        {
                            s_myworkordername = myfullname;
                        }
                        else if (s_myname == "JTPersonInit")
                        {
                        }
                    }
                    else
                    {
                        s_myworkordername = null;
                    }

                    s_value = GetJTParameter("DayOfWeek");
                    // Unknown or missing values, null included, fall to the default case and give
                    // Monday.
                    switch (s_value)
                    {
                        case "Monday": DayOfWeek = System.DayOfWeek.Monday; break;
                        case "Tuesday": DayOfWeek = System.DayOfWeek.Tuesday; break;
                        case "Wednesday": DayOfWeek = System.DayOfWeek.Wednesday; break;
                        case "Thursday": DayOfWeek = System.DayOfWeek.Thursday; break;
                        case "Friday": DayOfWeek = System.DayOfWeek.Friday; break;
                        case "Saturday": DayOfWeek = System.DayOfWeek.Saturday; break;
                        case "Sunday": DayOfWeek = System.DayOfWeek.Sunday; break;
                        default: DayOfWeek = System.DayOfWeek.Monday; break;
                    }

                    s_value = GetJTParameter("CalendarWeekRule");
                    // Unknown or missing values give the first-four-day week rule.
                    switch (s_value)
                    {
                        case "FirstFourDayWeek": CalendarWeekRule = System.Globalization.CalendarWeekRule.FirstFourDayWeek; break;
                        case "FirstFullWeek": CalendarWeekRule = System.Globalization.CalendarWeekRule.FirstFullWeek; break;
                        case "FirstDay": CalendarWeekRule = System.Globalization.CalendarWeekRule.FirstDay; break;
                        default: CalendarWeekRule = System.Globalization.CalendarWeekRule.FirstFourDayWeek; break;
                    }

                    // Only the exact text "true" enables the Windows viewer; the user's
                    // pictureviewer column can override this further down.
                    string showwindowsviewer = GetJTParameter("UseWindowsPictureViewer");

                    if (showwindowsviewer == "true")
                    {
                        b_showwindowsviewer = true;
                    }
                    else
                    {
                        b_showwindowsviewer = false;
                    }

                    // Any value other than "true" keeps images outside the database. With an image
                    // base folder configured, file-path mode is used; without one the code falls
                    // back to images in the database.
                    string imgindb = GetJTParameter("ImageInDB");

                    if (imgindb == "true")
                    {
                        ImageInDB = true;
                    }
                    else
                    {
                        ImageInDB = false;
                        if (cLobEvents.ImageDBPath == null || cLobEvents.ImageDBPath.Length == 0)
                        {
                            ImageFilePathInDB = false;
                            ImageInDB = true;
                        }
                        else
                        {
                            ImageFilePathInDB = true;
                        }
                    }
                        
                    // A missing value gives 0 through Convert.ToInt32(null), and a non-numeric one
                    // gives 0 through the catch.
                    try
                    {
                        i_AO_max = Convert.ToInt32(GetJTParameter("AO_Slutt"));
                    }
                    catch
                    {
                        i_AO_max = 0;
                    }
                    try
                    {
                        i_AO_min = Convert.ToInt32(GetJTParameter("AO_Start"));
                    }
                    catch
                    {
                        i_AO_min = 0;
                    }

                    // Only the exact text "true" enables the guarantee check.
                    string checkguarantee = GetJTParameter("CheckGuarantee");

                    if (checkguarantee == "true")
                    {
                        b_checkguarantee = true;
                    }
                    else
                    {
                        b_checkguarantee = false;
                    }

                    // Only "J" keeps the same-window mode; a missing or different value turns it
                    // off, although the field default is on.
                    string samewindow = GetJTParameter("UseSameWindowForList");
                    if (samewindow == "J")
                    {
                        b_usesamewindow = true;
                    }
                    else
                    {
                        b_usesamewindow = false;
                    }

                    // GetJTParameterBool accepts j, yes or true in any case, unlike the exact "J"
                    // tests around it.
                    b_useimagesinlist = GetJTParameterBool("UseImagesInList");
                    
                    // Stays 0 unless the parameter holds a number.
                    s_value = GetJTParameter("DefaultListImageID");
                    if (s_value != null && s_value.Length > 0)
                    {
                        try
                        {
                            idefaultimageforlist = Convert.ToInt32(s_value);
                        }
                        catch
                        {
                            idefaultimageforlist = 0;
                        }
                    }

                    // Each flag from here on is true only for the exact value "J"; missing or
                    // other values set it to false.
                    string allowquickplan = GetJTParameter("AllowQuickPlan");
                    if (allowquickplan == "J")
                    {
                        b_allowquickplan = true;
                    }
                    else
                    {
                        b_allowquickplan = false;
                    }

                    string allowquickexecution = GetJTParameter("AllowQuickExecution");
                    if (allowquickexecution == "J")
                    {
                        b_allowquickexecution = true;
                    }
                    else
                    {
                        b_allowquickexecution = false;
                    }

                    string allowpartialexecution = GetJTParameter("AllowPartialExecution");
                    if (allowpartialexecution == "J")
                    {
                        b_allowpartialexecution = true;
                    }
                    else
                    {
                        b_allowpartialexecution = false;
                    }

                    string bAllowMultipleJobbspesK = GetJTParameter("AllowMultipleJobbspesK");
                    if (bAllowMultipleJobbspesK == "J")
                    {
                        b_allowmultiplejobbspes_k = true;
                    }
                    else
                    {
                        b_allowmultiplejobbspes_k = false;
                    }

                    string forceexecutioninorder = GetJTParameter("ForceExecutionInOrder");
                    if (forceexecutioninorder == "J")
                    {
                        b_forceexecutioninorder = true;
                    }
                    else
                    {
                        b_forceexecutioninorder = false;
                    }

                    string askusetodaysdateinfutureao = GetJTParameter("AskUseTodaysDateInFutureAO");
                    if (askusetodaysdateinfutureao == "J")
                    {
                        b_AskUseTodaysDateInFutureAO = true;
                    }
                    else
                    {
                        b_AskUseTodaysDateInFutureAO = false;
                    }

                    string bkkagresso = GetJTParameter("NORLALIXAgresso");
                    if (bkkagresso == "J")
                    {
                        b_NORLALIXAgresso = true;
                    }
                    else
                    {
                        b_NORLALIXAgresso = false;
                    }

                    string addinitialsemail = GetJTParameter("AddInitialsEmail");
                    if (addinitialsemail == "J")
                    {
                        b_addinitials = true;
                    }
                    else
                    {
                        b_addinitials = false;
                    }

                    string s_idaintadvanced = GetJTParameter("IDAINTadvanced");
                    if (s_idaintadvanced == "J")
                    {
                        b_IDAINTAdvanced = true;
                    }
                    else
                    {
                        b_IDAINTAdvanced = false;
                    }

                    string s_niso = GetJTParameter("NISOko");
                    if (s_niso == "J")
                    {
                        b_NISOko = true;
                    }
                    else
                    {
                        b_NISOko = false;
                    }

                    string s_winmaplink = GetJTParameter("WinMapLink");
                    // Same exact-"J" rule, written as one expression.
                    WinMapLink = s_winmaplink == "J" ? true : false;

                    string simulerresultat = GetJTParameter("SimulerResultat");
                    if (simulerresultat == "J")
                    {
                        b_SimulerResultat = true;
                    }
                    else
                    {
                        b_SimulerResultat = false;
                    }

                    // Thumbnails are in the database only for the exact text "true".
                    string thbindb = GetJTParameter("THBInDB");

                    if (thbindb == "true")
                    {
                        THBInDB = true;
                    }
                    else
                    {
                        THBInDB = false;
                    }

                    // Unlike images, documents do not fall back to the database. With no document
                    // base folder both flags are false, and cShowDocument then uses the stored
                    // file name directly.
                    string docindb = GetJTParameter("DocumentInDB");

                    if (docindb == "true")
                    {
                        DocumentInDB = true;
                    }
                    else
                    {
                        DocumentInDB = false;
                        if (cLobEvents.DocumentDBPath == null || cLobEvents.DocumentDBPath.Length == 0)
                        {
                            DocumentFilePathInDB = false;
                        }
                        else
                        {
                            DocumentFilePathInDB = true;
                        }
                    }

                    // Yes or true turns the code tree on; anything else turns it off.
                    string usetreeforcodes = GetJTParameter("UseTreeForCodes");
                    if (usetreeforcodes == "Yes" || usetreeforcodes == "true")
                    {
                        b_usetreeforcodes = true;
                    }
                    else
                    {
                        b_usetreeforcodes = false;
                    }

                    // A blank or missing value becomes "false"; any other text is kept as it is.
                    string usecontinuouspagenumbering = GetJTParameter("ContinuousPageNumbering");
                    if (usecontinuouspagenumbering == null || usecontinuouspagenumbering.Trim() == String.Empty)
                        s_continuospagenumbering = "false";
                    else
                        s_continuospagenumbering = usecontinuouspagenumbering;

                    // The link flag defaults to "N" when blank; the three settings below follow
                    // the same blank-means-default rule.
                    string useedocs = GetJTParameter("eDOCS");
                    if (useedocs == null || useedocs.Trim() == String.Empty)
                        s_edocs = "N";
                    else
                        s_edocs = useedocs;

                    string useFilenameAsDocname = GetJTParameter("UseFilenameAsDocname");
                    if (useFilenameAsDocname == null || useFilenameAsDocname.Trim() == String.Empty)
                        s_usefilenameasdocname = "N";
                    else
                        s_usefilenameasdocname = useFilenameAsDocname;

                    string useFilenameAsImagename = GetJTParameter("UseFilenameAsImagename");
                    if (useFilenameAsImagename == null || useFilenameAsImagename.Trim() == String.Empty)
                        s_usefilenameasimagename = "N";
                    else
                        s_usefilenameasimagename = useFilenameAsImagename;

                    // The local variable has the same name as the static field, so the assignment
                    // goes through the class name.
                    string s_eDOCS_HTTP_Link = GetJTParameter("eDOCS_HTTP_Link");
                    if (s_eDOCS_HTTP_Link == null || s_eDOCS_HTTP_Link.Trim() == String.Empty)
                        cStartData.s_eDOCS_HTTP_Link = String.Empty;
                    else
                        cStartData.s_eDOCS_HTTP_Link = s_eDOCS_HTTP_Link;

                    string s_UseCodeAndName = GetJTParameter("UseCodeAndName");
                    if (s_UseCodeAndName == null || s_UseCodeAndName.Trim() == String.Empty)
                        s_usecodeandname = "1";
                    else
                        s_usecodeandname = s_UseCodeAndName;

                    string s_showobjecturlinexplorer = GetJTParameter("ShowObjectURLInExplorer");
                    if (s_showobjecturlinexplorer == "Yes" || s_showobjecturlinexplorer == "true")
                    {
                        b_showobjecturlinexplorer = true;
                    }
                    else
                    {
                        b_showobjecturlinexplorer = false;
                    }

                    // Only forces SaveLogon off. Yes or true leaves the current value, so this
                    // parameter can stop saving but never enables it.
                    string allowsavelogon = GetJTParameter("AllowSaveLogonLocally");
                    if (allowsavelogon == "Yes" || allowsavelogon == "true")
                    {
                    }
                    else
                    {
                        SaveLogon = false;
                    }
                    
                    /* --------------------------------------------- */
                    /* Brukeroppsett først - så hente informasjon    */
                    /* --------------------------------------------- */

                    // Flagg for å skille ut for eksempel testere

                    testcode = true;

                    // Licensed modules, consulted by CheckOneModule.
                    s = conn.GetDataSet(ref startdata, "t131moduler",
                    "select modul from t131moduler"
                    );
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }

                    string sql = "";
                    // Upper-cases both sides, so the user is matched without regard to case.
                    sql = "select * from t11bruker where upper(brukerid) = '" + SqlQuote(sUsername.ToUpper()) + "'";
                    s = conn.GetDataSet(ref startdata, "t11bruker", sql);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                    // When no row is found and OS_AUTHENT_PREFIX is set, that prefix text is
                    // removed from the whole query and it runs again. Prefix X_ turns a lookup for
                    // X_JDOE into JDOE. The name was upper-cased, so only an upper-case prefix
                    // matches.
                    if (startdata.Tables["t11bruker"].Rows.Count == 0) // sjekk om det er en OS_authent som ønskes
                    {
                        string s_authprefix = GetJTParameter("OS_AUTHENT_PREFIX");
                        if (s_authprefix != null)
                        {
                            s = conn.GetDataSet(ref startdata, "t11bruker", sql.Replace(s_authprefix, ""));
                            if (s != "OK")
                            {
                                throw new cDBException(s);
                            }
                        }
                    }

                    // Exactly one row is required; none or several end start-up with
                    // DBEMISSINGUSERINFO.
                    if (!(startdata.Tables["t11bruker"].Rows.Count == 1))
                    {
                        throw new cDBException("DBEMISSINGUSERINFO");
                    }

                    if (UserSetup.Tables["t11bruker"].Rows[0]["status"].ToString() == "I")
                    {
                        throw new cDBException("This user is not active - can not start the application");
                    }
                    i_userimage = UserSetup.Tables["t11bruker"].Rows[0]["userimage"].ToString();
                    // The debug column C turns the form cache on and J turns it off. J also makes
                    // GetJTParameter query the database on every call.
                    s_debug = UserSetup.Tables["t11bruker"].Rows[0]["debug"].ToString();
                    if (s_debug == "C")
                    {
                        b_usecache = true;
                    }
                    else if (s_debug == "J")
                    {
                        b_usecache = false;
                    }
                    // Placeholder language, replaced from the sprak column further down.
                    s_userlanguage = "Norwegian";
                    string s_temp = UserSetup.Tables["t11bruker"].Rows[0]["samlemapper"].ToString();
                    // samlemapper Y turns on the per-user object folders.
                    if (s_temp.Length > 0 && s_temp == "Y")
                    {
                        b_showObjFolders = true;
                    }

                    // These privilege flags are only ever set to true here, never back to false. A
                    // flag once set in this process therefore stays set if the constructor runs
                    // again.
                    s_temp = UserSetup.Tables["t11bruker"].Rows[0]["createjob_priv"].ToString();
                    if (s_temp.Length > 0 && s_temp == "J")
                    {
                        b_usercreatejob = true;
                    }
                    s_temp = UserSetup.Tables["t11bruker"].Rows[0]["movejob_priv"].ToString();
                    if (s_temp.Length > 0 && s_temp == "J")
                    {
                        b_usermovejob = true;
                    }
                    s_temp = UserSetup.Tables["t11bruker"].Rows[0]["movejob_priv"].ToString();
                    if (s_temp.Length > 0 && s_temp == "J")
                    {
                        b_usermovejob = true;
                    }

                    // The map connection flags accept Yes, true or J.
                    string enablemapconn = GetJTParameter("EnableMapConnForPlant");
                    if (enablemapconn == "Yes" || enablemapconn == "true" || enablemapconn == "J")
                    {
                        b_enablemapconnforplant = true;
                    }
                    else
                    {
                        b_enablemapconnforplant = false;
                    }

                    enablemapconn = GetJTParameter("EnableMapConnForDamPart");
                    if (enablemapconn == "Yes" || enablemapconn == "true" || enablemapconn == "J")
                    {
                        b_enablemapconnfordampart = true;
                    }
                    else
                    {
                        b_enablemapconnfordampart = false;
                    }

                    s_temp = UserSetup.Tables["t11bruker"].Rows[0]["planjob_priv"].ToString();
                    if (s_temp.Length > 0 && s_temp == "J")
                    {
                        b_userplanjob = true;
                    }
                    s_temp = UserSetup.Tables["t11bruker"].Rows[0]["closejob_priv"].ToString();
                    if (s_temp.Length > 0 && s_temp == "J")
                    {
                        b_userclosejob = true;
                    }
                    s_temp = UserSetup.Tables["t11bruker"].Rows[0]["permitstart_priv"].ToString();
                    if (s_temp.Length > 0 && s_temp == "J")
                    {
                        b_userpermitstart = true;
                    }
                    s_temp = UserSetup.Tables["t11bruker"].Rows[0]["permitend_priv"].ToString();
                    if (s_temp.Length > 0 && s_temp == "J")
                    {
                        b_userpermitend = true;
                    }

                    // An empty language column defaults to Norsk.
                    s_userlanguage = UserSetup.Tables["t11bruker"].Rows[0]["sprak"].ToString();
                    if (s_userlanguage == null || s_userlanguage.Length == 0)
                    {
                        s_userlanguage = "Norsk";
                    }
                    // An empty report folder defaults to the temp folder as it stands at this
                    // point.
                    jtreportpath = UserSetup.Tables["t11bruker"].Rows[0]["repfilename"].ToString();
                    if (jtreportpath == null || jtreportpath.Length == 0)
                    {
                        jtreportpath = jttemppath;
                    }

                    jtreportfiletype = UserSetup.Tables["t11bruker"].Rows[0]["repfiletype"].ToString();
                    if (jtreportfiletype == null || jtreportfiletype.Length == 0)
                    {
                        jtreportfiletype = "PDF";
                    }
                    // Same steps as the UserLanguage setter: suffix first, then culture, then the
                    // date format from the new culture's resources.
                    SetLangSuffix();
                    cJTApplicationText.SetCulture(s_langsuffix);
                    s_langdateformat = cJTApplicationTextRes.LangDateFormat;

                    // JT chooses the internal viewer and any other non-empty value the Windows
                    // viewer; an empty column keeps the UseWindowsPictureViewer result.
                    string s_msgview = UserSetup.Tables["t11bruker"].Rows[0]["pictureviewer"].ToString();
                    if (s_msgview != null && s_msgview.Length > 0)
                    {
                        if (s_msgview == "JT")
                        {
                            b_showwindowsviewer = false;
                        }
                        else
                        {
                            b_showwindowsviewer = true;
                        }
                    }
                    // sjekk om brukeren har aktive "avd"
                    s = conn.GetDataSet(ref startdata, "t146person", "select avd from t146person where brukerid = '" + SqlQuote(sUsername.ToUpper()) + "'");
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                    // After the department, UpdateValidAreaCodes builds every area and department
                    // filter. It needs AreaLevel, the module table and the user row loaded above.
                    if (startdata.Tables["t146person"].Rows.Count > 0 )
                    { suserdep = startdata.Tables["t146person"].Rows[0]["avd"].ToString().ToUpper(); }
                    else
                    { suserdep = null; }

                    // sjekk om OS-user har de aktive "koder"
                    UpdateValidAreaCodes(conn);
                }
            }
            catch (cDBException dbe)
            {
                // DBOwner is switched to update mode and sees the message. Any other user gets the
                // message in StartDataOK, and nothing is thrown.
                if (JTUser.ToUpper() == DBOwner.ToUpper())
                {
                    JTAppType = "ISYDravoRiaDBUpdate";
                    cUserMessage.ShowMessage(dbe.JTMessage);
                }
                else
                {
                    startdataok = dbe.JTMessage;
                }
            }
            catch (Exception e)
            {
                // Other exceptions are handled the same way, but non-owners get the generic
                // INVALIDSTARTDATA text.
                if (JTUser.ToUpper() == DBOwner.ToUpper())
                {
                    JTAppType = "ISYDravoRiaDBUpdate";
                    cUserMessage.ShowMessage(e.Message);
                }
                else
                {
                    startdataok = cJTApplicationText.GetJTText("INVALIDSTARTDATA");
                }
            }
        }
        /// <summary cref="cStartData.GetObjectTreeAreas">
        /// Dynamisk SQL Expression som brukes for å bestemme gyldige utstyrsobjekt
        /// </summary> 
        public static string GetObjectTreeAreas(cDBConn conn, string s_kategori)
        {
            // Builds an OR of the full k1 to k10 keys of every ancestor of the objects assigned to
            // the user in t122bruk_o for the category. One object with parent P and grandparent G
            // yields "((key of P) or (key of G))". Errors are shown and the text built so far is
            // returned.
            string s = "OK";
            string s_temp = "";
            try
            {
                if (s_temp == "" || s_temp.Length == 0)
                {
                    DataSet ds = new DataSet();
                    s = conn.GetDataSet(ref ds, "t122bruk_o", "select objid from t122bruk_o where kategori = '" + s_kategori + "' and brukerid = '" + SqlQuote(JTUser) + "'");
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                    // Finn utstyrsobjekter brukeren kan gå på for området
                    // "(k1 = '10' and k2 = '230' and k3 = '005') or (k1 = '10' and k2 = '230' and k3 = '018') 
                    foreach (DataRow drow in ds.Tables["t122bruk_o"].Rows)
                    {
                        // Rows without an objid add nothing.
                        if (drow["objid"] != null && drow["objid"].ToString() != "") // kobling mellom Planteverdi og nivå
                        {
                            AddValidTreeObjectWhereStatement(conn, cFunctions.ObjectIdToString(drow["objid"]), ref s_temp);
                        }
                    }
                    // Strips the trailing " or " (four characters) and wraps the list in
                    // parentheses.
                    if (s_temp.Length > 3)
                    {
                        s_temp = s_temp.Remove(s_temp.Length - 4);
                        s_temp = "(" + s_temp + ")";
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return s_temp;
        }

        /// <summary cref="cStartData.KCondition">
        /// Funksjon for å bygge opp dynamisk SQL Expression som brukes for å bestemme gyldige område for brukeren
        /// </summary> 
        private static void AddValidTreeObjectWhereStatement(cDBConn conn, string s_objid, ref string svalidobjecttreeareas)
        {
            // Walks up the parent chain recursively. It adds one clause per ancestor but none for
            // the starting object, and each level costs two queries.
            string s = "OK";
            string s_temp = "";

            s = conn.GetText("select parent_objid from utstyr where objid = " + s_objid, ref s_temp);
            if (s != "OK")
            {
                throw new cDBException(s);
            }
            // Stops at an empty parent, at "NOTVALID", at parent id 50, or, below, when the parent
            // row is missing.
            if (s_temp != "" && s_temp != "NOTVALID" && s_temp != "50" )
            {
                DataSet ds = new DataSet();
                s = conn.GetDataSet(ref ds, "utstyr", "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid = " + s_temp);
                if (s != "OK")
                {
                    throw new cDBException(s);
                }
                if (ds.Tables["utstyr"].Rows.Count > 0)
                {
                    DataRow drow = ds.Tables["utstyr"].Rows[0];
                    // Compares every key level k1 to k10, empty ones included, so a clause matches
                    // exactly that node's key.
                    svalidobjecttreeareas += "(k1 = '" + drow["k1"].ToString() + "' and k2 = '" + drow["k2"].ToString() + "' and k3 = '" + drow["k3"].ToString()
                            + "' and k4 = '" + drow["k4"].ToString() + "' and k5 = '" + drow["k5"].ToString() + "' and k6 = '" + drow["k6"].ToString() + "' and k7 = '" + drow["k7"].ToString()
                            + "' and k8 = '" + drow["k8"].ToString() + "' and k9 = '" + drow["k9"].ToString() + "' and k10 = '" + drow["k10"].ToString() + "') or ";
                    // Continues from the parent, so the clauses come out nearest ancestor first.
                    AddValidTreeObjectWhereStatement(conn, s_temp, ref svalidobjecttreeareas);
                }
            }
        }

        /// <summary cref="cStartData.ValidDep">
        /// Dynamisk SQL Expression som brukes for å bestemme gyldige område for brukeren
        /// </summary> 
        private static void ValidDep(cDBConn conn)
        {
            // Runs only while svaliddepartments is empty. DBOwner gets "1 = 1". Other users get an
            // OR over their t122bruk_a jobbkat_k values, and the both variant also tests utf_avd.
            // Rows A and B give "(jobbkat_k = 'A' or jobbkat_k = 'B')" and "(jobbkat_k = 'A' or
            // utf_avd = 'A' or jobbkat_k = 'B' or utf_avd = 'B')".
            string s = "OK";
            try
            {
                if (svaliddepartments == null || svaliddepartments.Length == 0)
                {
                    if (JTUser.ToUpper() == DBOwner.ToUpper())
                    {
                        svaliddepartments = "1 = 1";
                        svaliddepartments_both = svaliddepartments;
                    }
                    else
                    {
                        DataTable dt = new DataTable();
                        s = conn.GetDataTable(ref dt, "select jobbkat_k from t122bruk_a where brukerid = '" + SqlQuote(JTUser) + "'");
                        if (dt.Rows.Count > 0)
                        {
                            int i = 1;
                            foreach (DataRow drow in dt.Rows)
                            {
                                svaliddepartments = svaliddepartments + "jobbkat_k = '" + drow["jobbkat_k"].ToString() + "'";
                                svaliddepartments_both = svaliddepartments_both + "jobbkat_k = '" + drow["jobbkat_k"].ToString() + "' or utf_avd = '" + drow["jobbkat_k"].ToString() + "'";
                                // " or " goes between entries, never after the last one.
                                if (i < dt.Rows.Count)
                                {
                                    svaliddepartments += " or ";
                                    svaliddepartments_both += " or ";
                                }
                                i++;
                            }
                        }
                        if (svaliddepartments.Length > 0)
                        {
                            // A '%' anywhere lifts the restriction for both filters.
                            if (svaliddepartments.IndexOf("%") > -1)
                            {
                                svaliddepartments = "1 = 1";
                                svaliddepartments_both = svaliddepartments;
                            }
                        }
                        else
                        {
                            // Without any rows, only records with no department at all are
                            // visible.
                            svaliddepartments = "jobbkat_k is null";
                            svaliddepartments_both = "jobbkat_k is null and utf_avd is null";
                        }
                    }
                    if (svaliddepartments.Length > 0)
                    {
                        // Parentheses keep the OR terms together when the filter is ANDed into a
                        // query.
                        svaliddepartments = "(" + svaliddepartments + ")";
                        svaliddepartments_both = "(" + svaliddepartments_both + ")";
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }


        /// <summary cref="cStartData.ValidCodes">
        /// Dynamisk SQL Expression som brukes for å bestemme gyldige område for brukeren
        /// </summary> 
        private static string ValidCodes(cDBConn conn, string s_kategori, string s_priv)
        {
            // Builds the area filter for one category and right. Slett needs Slett; Skriv accepts
            // Slett or Skriv; Les accepts any of the three; All ignores the right. DBOwner, and
            // users with a matching '%' row, get "1 = 1". For everyone else each assigned
            // equipment object becomes a key clause.
            string s = "OK";
            string svalidareas = "";
            try
            {
                if (JTUser.ToUpper() == DBOwner.ToUpper())
                {
                    svalidareas = "1 = 1";
                }
                else
                {
                    DataTable dt = new DataTable();
                    if (s_priv == "All")
                    {
                        // A '%' in omrade_k grants every area of the category for the requested
                        // right.
                        s = conn.GetDataTable(ref dt, "select omrade_k from t122bruk_o where kategori = '" + s_kategori + "' and brukerid = '" + SqlQuote(JTUser) + "' and omrade_k = '%'");
                    }
                    else if (s_priv == "Slett") 
                    {
                        s = conn.GetDataTable(ref dt, "select omrade_k from t122bruk_o where kategori = '" + s_kategori + "' and brukerid = '" + SqlQuote(JTUser) + "' and omrade_k = '%' and rettighet = 'Slett'");
                    }
                    else if (s_priv == "Skriv")
                    {
                        s = conn.GetDataTable(ref dt, "select omrade_k from t122bruk_o where kategori = '" + s_kategori + "' and brukerid = '" + SqlQuote(JTUser) + "' and omrade_k = '%' and (rettighet = 'Slett' or rettighet = 'Skriv')");
                    }
                    else if (s_priv == "Les")
                    {
                        s = conn.GetDataTable(ref dt, "select omrade_k from t122bruk_o where kategori = '" + s_kategori + "' and brukerid = '" + SqlQuote(JTUser) + "' and omrade_k = '%' and (rettighet = 'Slett' or rettighet = 'Skriv' or rettighet = 'Les')");
                    }

                    // Any wildcard row settles the result; the per-object queries are skipped.
                    if (dt.Rows.Count > 0)
                    {
                        svalidareas = "%";
                    }
                    else
                    {
                        DataSet ds = new DataSet();
                        if (s_priv == "All")
                        {
                            s = conn.GetDataSet(ref ds, "t122bruk_o", "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid in (select objid from t122bruk_o where kategori = '" + s_kategori + "' and brukerid = '" + SqlQuote(JTUser) + "')");
                        }
                        else if (s_priv == "Slett")
                        {
                            s = conn.GetDataSet(ref ds, "t122bruk_o", "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid in (select objid from t122bruk_o where kategori = '" + s_kategori + "' and brukerid = '" + SqlQuote(JTUser) + "' and rettighet = 'Slett')");
                        }
                        else if (s_priv == "Skriv")
                        {
                            s = conn.GetDataSet(ref ds, "t122bruk_o", "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid in (select objid from t122bruk_o where kategori = '" + s_kategori + "' and brukerid = '" + SqlQuote(JTUser) + "' and (rettighet = 'Slett' or rettighet = 'Skriv'))");
                        }
                        else if (s_priv == "Les")
                        {
                            s = conn.GetDataSet(ref ds, "t122bruk_o", "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid in (select objid from t122bruk_o where kategori = '" + s_kategori + "' and brukerid = '" + SqlQuote(JTUser) + "' and (rettighet = 'Slett' or rettighet = 'Skriv' or rettighet = 'Les'))");
                        }
                        if (s != "OK")
                        {
                            throw new cDBException(s);
                        }
                        if (ds.Tables.Count > 0)
                        {
                            int i = 1;
                            // For category U, distinct key prefixes are also stored per level in
                            // validlevels, from level 1 up to AreaLevel and at most 5. Slots above
                            // AreaLevel keep their earlier contents.
                            if (s_kategori == "U")
                            {
                                // ToTable(true, ...) keeps one row per distinct combination of the
                                // named columns.
                                dt = ds.Tables["t122bruk_o"].DefaultView.ToTable(true, "k1");
                                string s_temp = "";
                                foreach (DataRow drow in dt.Rows)  
                                {
                                    // An empty value or "." means the object has no code at that
                                    // level.
                                    if (drow["k1"].ToString().Length > 0 && drow["k1"].ToString() != ".")
                                    {
                                        if (s_temp.Length > 0)
                                        {
                                            s_temp += " or ";
                                        }
                                        s_temp += AddValidWhereStatement(conn, s_kategori, drow, 1);
                                    }
                                }
                                validlevels[0] = s_temp; // beregner valid områder for nivå 1
                                if (AreaLevel > 1)
                                {
                                    dt.Clear();
                                    s_temp = "";
                                    dt = ds.Tables["t122bruk_o"].DefaultView.ToTable(true, "k1", "k2");
                                    foreach (DataRow drow in dt.Rows)
                                    {
                                        if (drow["k2"].ToString().Length > 0 && drow["k2"].ToString() != ".")
                                        {
                                            if (s_temp.Length > 0)
                                            {
                                                s_temp += " or ";
                                            }
                                            s_temp += AddValidWhereStatement(conn, s_kategori, drow, 2);
                                        }
                                    }
                                    validlevels[1] = s_temp; // beregner valid områder for nivå 2
                                    if (AreaLevel > 2)
                                    {
                                        dt.Clear();
                                        s_temp = "";
                                        dt = ds.Tables["t122bruk_o"].DefaultView.ToTable(true, "k1", "k2", "k3");
                                        foreach (DataRow drow in dt.Rows)
                                        {
                                            if (drow["k3"].ToString().Length > 0 && drow["k3"].ToString() != ".")
                                            {
                                                if (s_temp.Length > 0)
                                                {
                                                    s_temp += " or ";
                                                }
                                                s_temp += AddValidWhereStatement(conn, s_kategori, drow, 3);
                                            }
                                        }
                                        validlevels[2] = s_temp; // beregner valid områder for nivå 3
                                        if (AreaLevel > 3)
                                        {
                                            dt.Clear();
                                            s_temp = "";
                                            dt = ds.Tables["t122bruk_o"].DefaultView.ToTable(true, "k1", "k2", "k3", "k4");
                                            foreach (DataRow drow in dt.Rows)
                                            {
                                                if (drow["k4"].ToString().Length > 0 && drow["k4"].ToString() != ".")
                                                {
                                                    if (s_temp.Length > 0)
                                                    {
                                                        s_temp += " or ";
                                                    }
                                                    s_temp += AddValidWhereStatement(conn, s_kategori, drow, 4);
                                                }
                                            }
                                            validlevels[3] = s_temp; // beregner valid områder for nivå 4
                                            if (AreaLevel > 4)
                                            {
                                                dt.Clear();
                                                s_temp = "";
                                                dt = ds.Tables["t122bruk_o"].DefaultView.ToTable(true, "k1", "k2", "k3", "k4", "k5");
                                                foreach (DataRow drow in dt.Rows)
                                                {
                                                    if (drow["k5"].ToString().Length > 0 && drow["k5"].ToString() != ".")
                                                    {
                                                        if (s_temp.Length > 0)
                                                        {
                                                            s_temp += " or ";
                                                        }
                                                        s_temp += AddValidWhereStatement(conn, s_kategori, drow, 5);
                                                    }
                                                }
                                                validlevels[4] = s_temp; // beregner valid områder for nivå 5
                                                dt.Clear();
                                                s_temp = "";
                                            }
                                        }
                                    }
                                }
                            }
                            // Each row uses its own nivaa as depth: nivaa 2 with k1 10 and k2 230
                            // gives "(k1 = '10' and k2 = '230')".
                            foreach (DataRow drow in ds.Tables["t122bruk_o"].Rows)  // hvert alt */
                            {
                                svalidareas += AddValidWhereStatement(conn, s_kategori, drow, Convert.ToInt32(drow["nivaa"]));
                                if (i < ds.Tables["t122bruk_o"].Rows.Count)
                                {
                                    svalidareas += " or ";
                                }
                                i++;
                            }
                        }
                    }
                    // A '%' in the result means everything is allowed; no result at all becomes "1
                    // = 0", which matches nothing.
                    if (svalidareas.Length > 0)
                    {
                        if (svalidareas.IndexOf("%") > -1)
                        {
                            svalidareas = "1 = 1";
                        }
                    }
                    else
                    {
                        svalidareas = "1 = 0";
                    }
                }
                // Rows with no k1 always pass; with the EBA module, rows with a project code do
                // too. The example above ends as "((k1 = '10' and k2 = '230') or k1 is null)".
                if (svalidareas.Length > 0)
                {
                    if (CheckModule("EBA"))
                    {
                        svalidareas = "(" + svalidareas + " or k1 is null or pro_code is not null or probld_code is not null)";
                    }
                    else
                    {
                        svalidareas = "(" + svalidareas + " or k1 is null)";
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return svalidareas;
        }

        /// <summary cref="cStartData.KCondition">
        /// Funksjon for å bygge opp dynamisk SQL Expression som brukes for å bestemme gyldige område for brukeren
        /// </summary> 
        private static string KCondition(string where, string value, int level)
        {
            // Called from the deepest level upwards. Empty and "." values are skipped until the
            // first usable value; after that, every level is prepended even when its value is
            // empty.
            if (where.Length > 0)
            {
                return "k" + level + " = '" + value + "' and " + where;
            }
            else
            {
                if (value.Length > 0 && value != ".")
                {
                    return "k" + level + " = '" + value + "'";
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary cref="cStartData.AddValidWhereStatement">
        /// Funksjon for å bygge opp dynamisk SQL Expression som brukes for å bestemme gyldige område for brukeren
        /// </summary> 
        private static string AddValidWhereStatement(cDBConn conn, string s_kategori, DataRow drow, int level)
        {
            string sql = "";
            // Trace for level 3 with k1 10, k2 230 and k3 ".": i=3 gives "", i=2 gives "k2 =
            // '230'", and i=1 gives "k1 = '10' and k2 = '230'". The returned value is "(k1 = '10'
            // and k2 = '230')". All-empty keys give "()".
            for (int i = level; i > 0; i--)
            {
                sql = KCondition(sql, drow["k" + i.ToString()].ToString(), i);
            }
            return "("+sql+")";
        }

        /// <summary cref="cStartData.ReadIniFile">
        /// Leser ini-fila og setter opp miljøet for Oracle-klienten
        /// </summary> 
        public static void ReadIniFile()
        {
            // Takes the OS user from the Windows identity and uses a non-empty TEMP variable as
            // the temp folder.
            s_osuser = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            string s = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Process);
            if (s.Length > 0)
            {
                jttemppath = s;
            }
            // The ini folder comes from GetIniFilePath and may be replaced from the registry
            // below.
            string jtinipath = GetIniFilePath();
            if (s_osuser.IndexOf("\\") > -1)
            {
                s_osuser = s_osuser.Substring(s_osuser.IndexOf("\\") + 1);
            }
            try
            {
                
                if (b_useinifile)
                {
                    string yn_ini = "true";
                    // The ReadIniFile argument "false" turns ini reading off for this call and
                    // every later one.
                    if (JTArgs.ContainsKey("ReadIniFile"))
                    {
                        yn_ini = JTArgs["ReadIniFile"].ToString();
                    }
                    if (yn_ini == "false")
                    {
                        b_useinifile = false;
                    }
                    else
                    {

                        string jtdefaultinifile = jtinipath + "\\DravoRia.ini";
                        string jt_inifullpath = jtdefaultinifile;
                        try
                        {
                            // An HKLM value JT7_INI names another ini folder. That folder also
                            // becomes the base for the oci.dll search below.
                            RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\dravoria7", false);
                            if (rk != null)
                            {
                                string jt_ini = (string)rk.GetValue("JT7_INI");
                                if (jt_ini != null && jt_ini.Length > 0)
                                {
                                    jt_inifullpath = jt_ini + "\\DravoRia.ini";
                                    jtinipath = jt_ini;
                                }
                            }
                        }
                        catch
                        {
                            jt_inifullpath = jtdefaultinifile;
                        }
                        // A per-user file is preferred: the OS user name goes in front of every
                        // ".ini" in the path, so user jdoe turns ...\Name.ini into
                        // ...\Namejdoe.ini.
                        if (File.Exists(jt_inifullpath.Replace(".ini", s_osuser + ".ini")))
                        {
                            jt_inifullpath = jt_inifullpath.Replace(".ini", s_osuser + ".ini");
                        }
                        if (File.Exists(jt_inifullpath))
                        {
                            using (System.IO.StreamReader sr = System.IO.File.OpenText(jt_inifullpath))
                            {
                                string sr_inifile = "";
                                // Each line is decoded and then parsed. A malformed encoded line
                                // throws into the outer catch, abandoning the rest of the file and
                                // the client setup below.
                                while ((sr_inifile = sr.ReadLine()) != null)
                                {   //  Access ini-file  
                                    sr_inifile = DeCryptate(sr_inifile);
                                    ParseJTParameter(sr_inifile, jt_inifullpath);
                                }
                            }
                        }
                    }
                }

                // OracleClientPath wins: it becomes TNS_ADMIN and goes in front of PATH, so C:\ora
                // with PATH C:\Win gives C:\ora;C:\Win.
                if (s_oraclepath.Length > 0)
                {
                    s = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
                    // The separating ";" is added only when PATH had text.
                    if (s.Length > 0)
                        s = ";" + s;
                    Environment.SetEnvironmentVariable("TNS_ADMIN", s_oraclepath, EnvironmentVariableTarget.Process);
                    Environment.SetEnvironmentVariable("PATH", s_oraclepath + s, EnvironmentVariableTarget.Process);
                }
                else
                {
                    // Otherwise oci.dll is looked for in the ini folder, then in its dll
                    // subfolder, and the folder and its bin are put in front of PATH. If neither
                    // holds oci.dll, the environment is left as it is.
                    if (File.Exists(jtinipath + "\\oci.dll"))
                    {
                        s = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
                        if (s.Length > 0)
                            s = ";" + s;
                        Environment.SetEnvironmentVariable("TNS_ADMIN", jtinipath, EnvironmentVariableTarget.Process);
                        Environment.SetEnvironmentVariable("PATH", jtinipath + ";" + jtinipath + "\\bin" + s, EnvironmentVariableTarget.Process);
                    }
                    else
                        if (File.Exists(jtinipath + "\\dll\\oci.dll"))
                        {
                            s = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
                            if (s.Length > 0)
                                s = ";" + s;
                            Environment.SetEnvironmentVariable("TNS_ADMIN", jtinipath + "\\dll", EnvironmentVariableTarget.Process);
                            Environment.SetEnvironmentVariable("PATH", jtinipath + "\\dll;" + jtinipath + "\\dll\\bin" + s, EnvironmentVariableTarget.Process);
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary cref="cStartData.GetIniFilePath(sStartupPath, sDataDirectory)">
        /// Funksjonen setter stien for initfila i følge spesifikasjonene i produktstandarden.
        /// </summary> 
        public static string GetIniFilePath()
        {
            // DataDirectory null or equal to ApplicationPath gives a folder under roaming
            // application data. Any other non-empty value gives the parent folder of
            // DataDirectory. An empty string gives the parent of ApplicationPath, or "c:" when
            // that is empty too.
            string jtinipath = "";
            if (DataDirectory == null || DataDirectory == ApplicationPath)
            {
                jtinipath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\DravoRia";
            }
            else if (DataDirectory != null && DataDirectory.Length > 0)
            {
                jtinipath = Path.GetDirectoryName(DataDirectory);
            }
            else
            {
                if (ApplicationPath != null && ApplicationPath.Length > 0)
                {
                    jtinipath = Path.GetDirectoryName(ApplicationPath);
                }
                else
                {
                    jtinipath = "c:";
                }
            }
            return jtinipath;
        }
        /// <summary cref="cStartData.DeCryptate">
        /// Dekoder en linje fra ini-fila som er kodet med Cryptate
        /// </summary> 
        public static string DeCryptate(string s_cryptext)
        {
            // Lines starting with "{" carry four-digit groups, and each group is reversed with (n
            // + 56) / 7 - 67. "{0868}" gives 868, then 924 / 7 = 132, then 65, which is 'A'. Other
            // lines are returned unchanged.
            string s = "";
            if (s_cryptext.IndexOf("{") == 0)
            {
                // Steps in fours from index 1 and stops before the closing brace. A group that is
                // not digits throws FormatException.
                for (int i = 1; i < s_cryptext.Length - 4; i += 4)
                {
                    string sc = s_cryptext.Substring(i, 4);
                    int n = Convert.ToInt32(sc);
                    n = (n + 56) / 7 - 67;
                    string st = new string((char)n, 1);
                    s = s + st;
                }
            }
            else
            {
                s = s_cryptext;
            }
            return s;
        }
        /// <summary cref="cStartData.Cryptate">
        /// Koder en tekst for lagring i ini-fila
        /// </summary> 
        public static string Cryptate(string s_text)
        {
            // Each character code c becomes (c + 67) * 7 - 56 as four zero-padded digits, wrapped
            // in braces: 'A' (65) gives 868 and "{0868}". Only codes up to 1369 fit in four
            // digits; larger codes produce five and cannot be read back by DeCryptate.
            string s = "";
            for (int i = 0; i < s_text.Length; i++)
            {
                int n = (int)Convert.ToChar(s_text.Substring(i, 1));
                n = (n + 67) * 7 - 56;
                string sc = n.ToString("0000");
                s = s + sc;
            }
            return "{" + s + "}";
        }
        /// <summary cref="cStartData.UseIniFile">
        /// Casting-attributtet for å bestemme om applikasjonen skal bruke inifila eller ikke.
        /// </summary> 
        public static bool UseIniFile { get { return b_useinifile; } set { b_useinifile = value; } }

        /// <summary cref="cStartData.IniArgs">
        /// Hent frem verdien for argumentstexten doh!
        /// </summary> 
        public static string[] IniArgs
        {
            // Splits s_jtargs at spaces into up to ten slots of the shared array and returns that
            // same array, or null when there is no text. "A=1 B=2" fills slots 0 and 1, and slots
            // 2 to 9 keep earlier contents. Text after the tenth token is dropped.
            get
            {
                if (s_jtargs == null || s_jtargs.Length == 0)
                {
                    return null;
                }
                else
                {
                    int n = 0;
                    string s = s_jtargs;
                    for (int i = 0; i < 10; i++)
                    {
                        n = s.IndexOf(" ");
                        if (n > 0)
                        {
                            if (s.Length > 0)
                            {
                                jtargs[i] = s.Substring(0, n);
                                s = s.Substring(n + 1);
                            }
                        }
                        else
                        {
                            if (s.Length > 0)
                            {
                                jtargs[i] = s;
                                s = "";
                            }
                        }
                        n = 0;
                    }
                    return jtargs;
                }
            }
        }

        /// <summary cref="cStartData.DecodeTempFile">
        /// Dekoder argumentsteksten fra en midlertidig fil
        /// </summary> 
        private static void DecodeTempFile(string s_text)
        {
            // Skips a fixed leading header and reads the rest as three-digit decimal character
            // codes, so "065066" gives "AB"; groups that do not convert are dropped. A remainder
            // that is not a multiple of three makes Substring throw, and the catch then leaves
            // s_jtargs unchanged.
            try
            {
                string s_header = "874265410977589664321887746653887655423";
                string s_rest = s_text.Substring(s_header.Length);
                string s_char = "";
                string s_result = "";
                bool done = false;
                while (!done)
                {
                    s_char = s_rest.Substring(0, 3);
                    if (s_rest.Length > 3)
                    {
                        s_rest = s_rest.Substring(3);
                    }
                    else
                    {
                        done = true;
                    }
                    try
                    {
                        s_char = Convert.ToChar(Convert.ToInt32(s_char)).ToString();
                    }
                    catch
                    {
                        s_char = "";
                    }
                    s_result += s_char;
                }
                s_jtargs = s_result;
            }
            catch (Exception)
            {
            }
        }

        /// <summary cref="cStartData.IniArgsFromIniFile(s)">
        /// Parsering av argumentsteksten slik at arven fra ini-fila havner i arguments-listen.
        /// </summary> 
        public static void IniArgsFromIniFile(string s)
        {
            // Splits the text at spaces and passes each token to ParseJTParameter with the source
            // JTArgs. A nested JTArgs token recurses through ParseJTParameter.
            if (s != null && s.Length > 0)
            {
                try
                {
                    string sarg = s;
                    int n = 1;
                    while (n > 0 && sarg != null && sarg.Length > 0)
                    {
                        n = sarg.IndexOf(" ");
                        if (n > 0)
                        {
                            ParseJTParameter(sarg.Substring(0, n), "JTArgs");
                            // Trimming after each cut collapses repeated spaces, so an empty token
                            // is never parsed.
                            sarg = sarg.Substring(n).Trim();

                        }
                        else
                        {
                            n = -1;
                            ParseJTParameter(sarg, "JTArgs");
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary cref="cStartData.ParseJTParameter">
        /// Funksjonen som setter verdien for de globale parametrene og argumentene. 
        /// Argumentene settes også inn i hashtabellen JTArgs.
        /// </summary>        
        public static void ParseJTParameter(string s, string s_source)
        {
            // Each line is put in front of StartupParams with its source, newest first. Known keys
            // are matched by prefix, and the value starts after one separator character.
            // DBProviderType is tested before DBProvider because the shorter key is a prefix of
            // the longer one. "Username=jdoe" sets JTUser to "JDOE" and also stores it in JTArgs.
            startparams = s + " from " + s_source + "\r\n" + startparams;
            // Logon: a stored "Saved" value is never replaced, and ForceLogon always sets "Yes".
            if (s.Length > 5 && s.Substring(0, 5) == "Logon")
            {
                string s_logon = s.Substring(6);
                if (!JTArgs.ContainsKey("Logon"))
                {
                    JTArgs.Add("Logon", s_logon);
                }
                else
                {
                    if (JTArgs["Logon"].ToString() != "Saved") // sette final verdi lagret - brukeren kan ikke ønske å skifta dette inn
                        JTArgs["Logon"] = s_logon;
                    if (s_logon == "ForceLogon")
                        JTArgs["Logon"] = "Yes";
                }
            }

            else if (s.Length > 8 && s.Substring(0, 8) == "Username")
            {
                // User names are upper-cased, matching the upper-cased lookup in the constructor.
                jtuser = s.Substring(9).ToUpper();
                if (!JTArgs.ContainsKey("Username"))
                {
                    JTArgs.Add("Username", jtuser);
                }
                else
                {
                    JTArgs["Username"] = jtuser;
                }
            }

                        else if (s.Length > 8 && s.Substring(0, 8) == "Password")
            {
                jtpwd = s.Substring(9);
                if (!JTArgs.ContainsKey("Password"))
                {
                    JTArgs.Add("Password", jtpwd);
                }
                else
                {
                    JTArgs["Password"] = jtpwd;
                }
            }
            else if (s.Length > 13 && s.Substring(0, 13) == "DatabaseAlias")
            {
                jtdbname = s.Substring(14);
                if (!JTArgs.ContainsKey("DatabaseAlias"))
                {
                    JTArgs.Add("DatabaseAlias", jtdbname);
                }
                else
                {
                    JTArgs["DatabaseAlias"] = jtdbname;
                }
            }

            else if (s.Length > 10 && s.Substring(0, 10) == "WsUsername")
            {
                jtwsosuser = s.Substring(11).ToUpper(); 
                if (!JTArgs.ContainsKey("WsUsername"))
                {
                    JTArgs.Add("WsUsername", jtwsosuser);
                }
                else
                {
                    JTArgs["WsUsername"] = jtwsosuser;
                }
            }

            else if (s.Length > 10 && s.Substring(0, 10) == "WsPassword")
            {
                jtwsospwd = s.Substring(11);
                if (!JTArgs.ContainsKey("WsPassword"))
                {
                    JTArgs.Add("WsPassword", jtwsospwd);
                }
                else
                {
                    JTArgs["WsPassword"] = jtwsospwd;
                }
            }

            else if (s.Length > 5 && s.Substring(0, 5) == "WsUrl")
            {
                jtwsurl = s.Substring(6);
                if (!JTArgs.ContainsKey("WsUrl"))
                {
                    JTArgs.Add("WsUrl", jtwsurl);
                }
                else
                {
                    JTArgs["WsUrl"] = jtwsurl;
                }
            }

            else if (s.Length > 14 && s.Substring(0, 14) == "DBProviderType")
            {
                // Written directly to the field, so the lazy DBProviderType getter returns it
                // without consulting JTArgs.
                dbprovidertype = s.Substring(15);
                if (!JTArgs.ContainsKey("DBProviderType"))
                {
                    JTArgs.Add("DBProviderType", dbprovidertype);
                }
                else
                {
                    JTArgs["DBProviderType"] = dbprovidertype;
                }
            }

            else if (s.Length > 10 && s.Substring(0, 10) == "DBProvider")
            {
                dbprovider = s.Substring(11);
                if (!JTArgs.ContainsKey("DBProvider"))
                {
                    JTArgs.Add("DBProvider", dbprovider);
                }
                else
                {
                    JTArgs["DBProvider"] = dbprovider;
                }
            }

            else if (s.Length > 9 && s.Substring(0, 9) == "JTAppType")
            {
                // The value JTFDVR is stored as FENRIVIO.
                jtapptype = s.Substring(10);
                if (jtapptype == "JTFDVR")
                {
                    jtapptype = "FENRIVIO";
                }
                if (!JTArgs.ContainsKey("JTAppType"))
                {
                    JTArgs.Add("JTAppType", jtapptype);
                }
                else
                {
                    JTArgs["JTAppType"] = jtapptype;
                }
            }
            else if (s.Length > 11 && s.Substring(0, 11) == "JTDebugMode")
            {
                jtdebugmode = s.Substring(12);
                if (!JTArgs.ContainsKey("JTDebugMode"))
                {
                    JTArgs.Add("JTDebugMode", jtdebugmode);
                }
                else
                {
                    JTArgs["JTDebugMode"] = jtdebugmode;
                }
            }
            else if (s.Length > 12 && s.Substring(0, 12) == "VismaEDIPath")
            {
                vismaEDIpath = s.Substring(13);
                if (!JTArgs.ContainsKey("VismaEDIPath"))
                {
                    JTArgs.Add("VismaEDIPath", vismaEDIpath);
                }
                else
                {
                    JTArgs["VismaEDIPath"] = vismaEDIpath;
                }
            }
            else if (s.Length > 16 && s.Substring(0, 16) == "OracleClientPath")
            {
                s_oraclepath = s.Substring(17);
                if (!JTArgs.ContainsKey("OracleClientPath"))
                {
                    JTArgs.Add("OracleClientPath", s_oraclepath);
                }
                else
                {
                    JTArgs["OracleClientPath"] = s_oraclepath;
                }
            }
            else if (s.Length > 6 && s.Substring(0, 6) == "JTArgs")
            {
                // The rest of the line is a space-separated list of further parameters, each
                // parsed again.
                s_jtargs = s.Substring(7);
                IniArgsFromIniFile(s_jtargs);
            }
            else if (s.Length > 13 && s.Substring(0, 12) == "JTReportPath")
            {
                // From here on the keys are written with the indexer, which adds or replaces
                // without a ContainsKey test.
                jtreportpath = s.Substring(13);
                JTArgs["JTReportPath"] = jtreportpath;

            }
            else if (s.Length > 11 && s.Substring(0, 10) == "JTTempPath")
            {
                jttemppath = s.Substring(11);
                JTArgs["JTTempPath"] = jttemppath;
            }
            else if (s.Length > 15 && s.Substring(0, 14) == "ExternalDBPath")
            {
                externaldbpath = s.Substring(15);
                JTArgs["ExternalDBPath"] = externaldbpath;
            }
            else if (s.Length > 27 && s.Substring(0, 26) == "WinMapLinkSourceConnection")
            {
                winMapLinkSourceConnection = s.Substring(27);
                JTArgs["WinMapLinkSourceConnection"] = winMapLinkSourceConnection;
            }
            else if (s.Length > 25 && s.Substring(0, 24) == "WinMapLinkDestConnection")
            {
                winMapLinkDestConnection = s.Substring(25);
                JTArgs["WinMapLinkDestConnection"] = winMapLinkDestConnection;
            }
            else
            {
                // Tar alle arg på formen navn=verdi
                //              jtargs=(n=verdi);(n2=verdi2)

                int n = s.IndexOf("=");
                // Any other name=value line is stored as is. An empty value is ignored, and the
                // key is compared case-sensitively, as a default Hashtable does.
                if (n > -1 && s.Length > (n + 1))
                {
                    string sname = s.Substring(0, n);
                    string snamevalue = s.Substring(n + 1);

                    if (!JTArgs.ContainsKey(sname))
                    {
                        JTArgs.Add(sname, snamevalue);
                    }
                    else
                    {
                        JTArgs[sname] = snamevalue;
                    }
                }
            }
        }

        /// <summary cref="cStartData.GetJTParameter">
        /// Henter frem verdien av parameteret for applikasjonen i sin helhet for brukerbasen.
        /// </summary> 
        public static string GetJTParameter(string paramname)
        {
            // In debug mode J every call reads the database directly. Otherwise the cached table
            // is searched, and null means the parameter is missing. Cached mode needs the
            // jtparameters table that the constructor loads.
            if (s_debug == "J")
            {
                return HelpClasses.GetDBText("select parametervalue from jtparameters where parametername = '" + SqlQuote(paramname) + "'").ToString();
            }
            else
            {
                DataRow[] dr = startdata.Tables["jtparameters"].Select("parametername = '" + SqlQuote(paramname) + "'");
                if (dr.Length > 0)
                {
                    return dr[0]["parametervalue"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary cref="cStartData.GetJTParameterBool">
        /// Sjekker om parameteret er av typen boolean
        /// </summary> 
        public static bool GetJTParameterBool(string paramname)
        {
            // Always uses the cached table, ignoring debug mode. j, yes or true in any case gives
            // true, and a missing parameter gives false.
            DataRow[] dr = startdata.Tables["jtparameters"].Select("parametername = '" + SqlQuote(paramname) + "'");
            if (dr.Length > 0)
            {
                string s = dr[0]["parametervalue"].ToString().ToLower();
                if (s == "j" || s == "yes" || s == "true")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary cref="cStartData.SqlQuote">
        /// Dobler apostrofer i en verdi som settes inn i en SQL- eller filterstreng
        /// </summary> 
        private static string SqlQuote(string s_value)
        {
            // Doubles apostrophes; the doubled form is also how DataTable.Select filters escape a
            // quote, so the same helper serves SQL text and Select filters.
            if (s_value == null)
            {
                return null;
            }
            return s_value.Replace("'", "''");
        }
    }
}
