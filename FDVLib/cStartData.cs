/*
 * Holds the process-wide start-up state in static fields: arguments from the command line and the
 * ini file, parameters and customer data from the database, and the logged-in user's row with its
 * privilege columns. The usual order is ReadIniFile, which sends each line through DeCryptate and
 * ParseJTParameter into JTArgs and the fields, and then the constructor. The constructor loads
 * jt_kunde, jtparameters, t131moduler and t11bruker into one shared DataSet, checks licence and
 * version, and may switch JTAppType to an update mode instead of failing. The privilege checks
 * then answer from row 0 of t11bruker, and ValidCodes, ValidDep and GetObjectPrivs turn grants
 * into SQL where-fragments for other queries. Only startdataok is per instance, so a second
 * construction overwrites for every caller what the first one loaded.
 */
using System;
using System.Data;
using System.IO;
using CommonLibraries.DatabaseManager;
using LanviVan;
using FDVUserMessage;
using WelriLix;
using System.Collections;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography;

using Microsoft.Win32;

using System.Globalization;
using System.Resources;
using DevExpress.XtraSpellChecker;
using CommonLibraries.ApplicationResources;

namespace FDVLib
{
	/// <summary>
	/// Every member is static except startdataok, StartDataOK, CheckReadOnlyAccess and the
	/// constructors. A property read before the constructor has loaded the database returns its
	/// field initialiser, and many string properties are null until then.
	/// </summary>
	public class cStartData
	{
        #region XML v7 parametere
        //These have been converted from earlier v6 Oracle/Java parameters
        private static string jtappmainname = "ISY Eiendom";
        /// <summary>
        /// Default owner name. The constructor replaces it with the DBOwner parameter once
        /// jtparameters is loaded, falling back to this same text. When the owner account is
        /// missing on the server it uses the login or "dbo" instead. Many checks grant full rights
        /// when JTUser matches it case-insensitively.
        /// </summary>
        private static string jtdbowner = "DRAVORIA";
        /// <summary>
        /// The constructor compares this with dbversjon from jt_kunde. On a difference, with no
        /// debugger attached and CheckDatabaseVersion on, the owner is put into update mode and
        /// every other user is refused.
        /// </summary>
        private static string jtappversion = "8.1.0";
        private static string jtbuildversion = "204";
        private static string jtbuildtime = "14.09.2018-11:00";
        /// <summary>
        /// Both can be replaced by DBProviderType= and DBProvider= arguments. DBProvider fills an
        /// empty field lazily from JTArgs or a fixed Oracle OLE DB default, so its first read fixes
        /// the value until an argument or the setter changes it.
        /// </summary>
        private static string dbprovidertype = "OLEDB";
        private static string dbprovider = "";
        /// <summary>
        /// Username arguments are stored upper-cased and Password arguments as given. During
        /// construction the constructor may replace jtuser with the database's own login name or
        /// with "DBO".
        /// </summary>
        private static string jtuser, jtpwd;
        private static string jtdbname = "dravoria", jtdbdescription = "";
        private static string jtwsosuser = "wsdomain\\wsuser", jtwsospwd = "CHANGE_ME";
        /// <summary>
        /// Raw text of the last Logon argument. JTArgs["Logon"] is kept separately and can hold a
        /// different value, because ParseJTParameter protects a "Saved" entry there.
        /// </summary>
        private static string s_logon = "Yes";
        /// <summary>
        /// Switched by the UseCAD argument: only the exact text "J" turns it on, and any other
        /// value turns it off.
        /// </summary>
        private static bool b_usecad = true;

        /// <summary>
        /// Trace of parsed arguments. ParseJTParameter prepends each one as "&lt;text&gt; from
        /// &lt;source&gt;" followed by a line break, so the newest comes first.
        /// </summary>
        private static string startparams = "";

        /// <summary>
        /// Separators reads indices 2 to 5 of these six entries.
        /// </summary>
        private static string[] sSeparators = {".", ".", ".", ".", ".", "."};
        /// <summary>
        /// Explorer layout settings. ExplorerSetup joins these four and then the thirteen show
        /// flags below. s_sorting is two characters long, so every later position in that string is
        /// shifted by one.
        /// </summary>
        private static string s_toolbardirection = "H", s_listdetails = "J", s_iconsize = "S", s_sorting = "NA";
        /// <summary>
        /// Folder flags holding "J" or "N". HideObjFolders and DisplayObjFolders set all thirteen
        /// at once, and ShowFolder maps folder type names onto some of them.
        /// </summary>
        private static string s_showjobs = "J", s_showestimated = "J", s_showdefects = "J", s_showconditions = "J", s_showdocuments = "J", s_showrcm = "J", s_showarticle = "J", s_showrcmdetails = "J", s_showresources = "J", s_showworkorders = "J", s_showhistory = "J", s_showorders = "J", s_showrelobj = "J";
        /// <summary>
        /// The constructor overwrites both views from the DocumentDefaultViewType and
        /// ImageDefaultViewType parameters, which leaves null when a parameter is missing.
        /// </summary>
        private static string s_documentlistviewtype = "Details", s_imagelistviewtype = "Thumbnails";
        /// <summary>
        /// Debug column of the user row. "J" makes GetJTParameter, GetParameterAsInt and
        /// GetJTParameterBool query the database on every call instead of the cached table, and
        /// turns the form cache off; "C" turns the form cache on. The field is static, so on a
        /// later construction the value from the previous user still applies until the new row is
        /// read.
        /// </summary>
        private static string s_debug = "N";
        /// <summary>
        /// Shared DataSet that the constructor fills with jt_kunde, jtparameters, t131moduler,
        /// t11bruker and t146person. UserSetup exposes the same object, and the privilege checks
        /// read row 0 of t11bruker from it.
        /// </summary>
        private static DataSet startdata;
        private static bool b_showwindowsviewer = false;
        /// <summary>
        /// "OK" after a start without a stored error. Otherwise it holds the error text for a
        /// non-owner user, which callers read through StartDataOK.
        /// </summary>
        private string startdataok;
        /// <summary>
        /// Upper-cased avd of the first t146person row for the login, or null when the user has no
        /// person row.
        /// </summary>
        private static string suserdep;
        private static string i_userimage;
        /// <summary>
        /// s_userlanguage holds the language name from t11bruker.sprak. s_langdateformat is re-read
        /// from the application resources whenever the language is set.
        /// </summary>
        private static string s_userlanguage;
        private static string s_langdateformat;
        private static string s_wizardforfastop;
        /// <summary>
        /// Level counts and shown-level limits for equipment and admin codes. The constructor
        /// parses them from parameters and falls back to 5 when the text is not a number.
        /// </summary>
        private static int i_noofequiplevels;
        private static int i_minshownlevel;
        private static int i_maxshownlevel;
        private static string s_codeplanname;
        private static int i_noofadminlevels;
        private static int i_minshownleveladmin;
        private static int i_maxshownleveladmin;
        /// <summary>
        /// Tree level that counts as an area. The constructor derives it from the equipment code
        /// plan, and ValidCodes uses it to decide how many per-level filters to build.
        /// </summary>
        private static int i_arealevel;
        private static string s_codeplannameadmin;
        private static string s_showwindowsasdialog;
        private static string s_defectjobCAasOrder;
        private static string s_defaultCostcentre;
        /// <summary>
        /// Order number range from the AO_Start and AO_Slutt parameters, or 0 when a parameter is
        /// not a number.
        /// </summary>
        private static int i_AO_min;
        private static int i_AO_max;
        /// <summary>
        /// Windows account name without the domain part. ReadIniFile sets it and also uses it in
        /// the per-user ini file name.
        /// </summary>
        private static string s_osuser;
        /// <summary>
        /// Set from a VismaEDIPath argument. The VismaEDIPath property reads the JTArgs entry that
        /// is stored alongside it.
        /// </summary>
        private static string vismaEDIpath;

        /// <summary>
        /// Area filters built by UpdateValidAreaCodes. They cover all grants and the delete, write
        /// and read levels, and a higher right also counts for each lower level.
        /// </summary>
        private static string svalidareas = "";
        /// <summary>
        /// Five entries, one per code level k1 to k5. ValidCodes fills them for category U; an
        /// empty entry makes ValidLevels report no restriction for that level.
        /// </summary>
        private static string[] validlevels = new string[] { "","","","","" };
        private static string svalidareas_slett = "";
        private static string svalidareas_skriv = "";
        private static string svalidareas_les = "";
        /// <summary>
        /// Department filters from ValidDep; the _both variant also matches utf_avd. ValidDep
        /// builds them only while svaliddepartments is empty, so after the first build they keep
        /// their value.
        /// </summary>
        private static string svaliddepartments = "";
        private static string svaliddepartments_both = "";
        /// <summary>
        /// Name of the column holding the area code, k1 unless it is changed through AreaField.
        /// </summary>
        private static string sareafield = "k1";

        /// <summary>
        /// Filters for admin codes (category ADM), books (category D) and the tree-object filter
        /// from GetObjectTreeAreas.
        /// </summary>
        private static string svalidareas_adm = "";
        private static string svalidareas_book = "";
        private static string svalidplanttreeobjects = "";
        private static bool b_showObjFolders = false;
        /// <summary>
        /// Two-letter suffix that SetLangSuffix derives from s_userlanguage and that is passed to
        /// cJTApplicationText.SetCulture.
        /// </summary>
        private static string s_langsuffix = "no";
        /// <summary>
        /// Database version from jt_kunde.dbversjon. It is the fixed text "7.0.0" when the owner
        /// starts in update mode because the customer row could not be used.
        /// </summary>
        private static string jtdbversion = "";
        /// <summary>
        /// Licence count. It starts at 1, and in this class only CheckLicense changes it, when an
        /// id is typed in.
        /// </summary>
        private static int i_jtantlis = 1;

        /// <summary>
        /// Set true when the UseOldJS parameter is "N". The constructor has no branch that sets it
        /// back to false.
        /// </summary>
        private static bool b_xe = false;
        private static bool b_checkguarantee = false;
        /// <summary>
        /// Default partly-executed status. The PartlyStatus parameter replaces it, giving null when
        /// that parameter is missing.
        /// </summary>
        private static string s_partlystatus = "D";

        /// <summary>
        /// Per-level prefixes for the equipment tree, which LevelPrefix returns for category U. The
        /// constructor replaces all ten from the LevelPrefix1 to LevelPrefix10 parameters, so a
        /// missing parameter leaves null rather than these defaults.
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
        private static bool b_showobjecturlinexplorer = false;
        private static bool b_usetreeforcodes = false;
        /// <summary>
        /// Code and name display mode. The constructor restores "3" whenever the UseCodeAndName
        /// parameter is missing or blank.
        /// </summary>
        private static string s_usecodeandname = "3";

        /// <summary>
        /// Job privileges from the *_priv columns of t11bruker. The constructor only switches them
        /// on, for "J", so a flag that is already true stays true through a later construction.
        /// </summary>
        private static bool b_usercreatejob = false;
        private static bool b_usermovejob = false;
        private static bool b_userplanjob = false;
        private static bool b_userclosejob = false;
        private static bool b_userpermitstart = false;
        private static bool b_userpermitend = false;
        /// <summary>
        /// Cached text for ListGridShowText. Null means it still has to be loaded, and setting
        /// UserLanguage resets it to null.
        /// </summary>
        private static string s_listdatashowtext = null;

        /// <summary>
        /// Document and image naming settings. They hold "N" unless their parameter has non-blank
        /// text, which is then stored as given.
        /// </summary>
        private static string s_edocs = "N";
        private static string s_usefilenameasimagename = "N";
        private static string s_usefilenameasdocname = "N";
        private static string s_eDOCS_HTTP_Link = "";
        /// <summary>
        /// Server addresses and program path, taken as is from parameters during construction.
        /// </summary>
        private static string s_AgressoServerAdress = "";
        private static string s_NISServerAdress = "";
        private static bool b_NORLALIXAgresso = false;
        private static bool b_IDAINTAdvanced = false;  //Specify if IDA INT should have more advanced settings, p standard or forsk should replace IDA INT settings
        private static bool b_NISOko = false;
        private static string s_NISProgramPath = "";

        /// <summary>
        /// Flags set during construction when their parameter is exactly "J".
        /// </summary>
        private static bool b_AskUseTodaysDateInFutureAO = false;

        private static bool b_SimulerResultat = false;

        /// <summary>
        /// Skin name returned until DefaultSkinName is set.
        /// </summary>
        private static string defaultskin = "Office 2010 Silver";
        /// <summary>
        /// From UseSameWindowForList. "J" uses one window for the list and details pages; any other
        /// value, or no parameter, turns it off.
        /// </summary>
        private static bool b_usesamewindow = true;
        private static bool b_allowquickplan = false;
        private static bool b_allowquickexecution = false; //Tillat rask gjennomføring
        private static bool b_wowizdetailchecked = false; //Starttillstanden på checkbox "Detaljert veiviser" 
        private static bool b_wowizdetaildisabled = false; //Sperr checkbox "Detaljert veiviser" for endring
        private static bool b_allowpartialexecution = false; //Tillat delvis gjennomføring
        private static bool b_forceexecutioninorder = true; //Tving løpende utgaver ved gjennomføring
        private static bool b_allowmultiplejobbspes_k = false; //Tillate flere jobbspesifikasjoner ble er lik "k"
        /// <summary>
        /// MyName and MyPersonCode. The code comes from t146person.person_k, and the name depends
        /// on the MyNameType parameter.
        /// </summary>
        private static string s_myworkordername;
        private static string s_myworkordercode;

        private static bool b_addinitials = false;

        private static bool b_handlelistgriddoubleclickevent = true;

        private static string jtwsurl = "https://203.0.113.10/WSPelmeVex.asmx";
        /// <summary>
        /// Ten slots returned by IniArgs. A slot that the parsed text does not reach keeps its
        /// TestN=Temp placeholder or an earlier value.
        /// </summary>
        private static string[] jtargs = { "Test1=Temp", "Test2=Temp", "Test3=Temp", "Test4=Temp", "Test5=Temp", "Test6=Temp", "Test7=Temp", "Test8=Temp", "Test9=Temp", "Test10=Temp" };

        public static string KonfTableSuffix = "";

        /// <summary>
        /// When false, a difference between dbversjon and the application version is ignored at
        /// start.
        /// </summary>
        public static bool CheckDatabaseVersion = true;

        /// <summary>
        /// Storage modes for images, thumbnails and documents. The constructor chooses between
        /// database storage and file-path storage from the parameters and from whether a file path
        /// is configured.
        /// </summary>
        private static bool b_imageindb = true;
        private static bool b_thbindb = true;
        private static bool b_docindb = true;
        private static bool b_docfiledb = false;
        private static bool b_imagefiledb = false;
        private static bool b_show_control_tooltip = true;
        private static bool b_show_listinwindow = false;

        public static string db_desimaltegn = ".";

        public static string s_k1_navn = "k1";
        public static string s_k2_navn = "k2";
        public static string s_k3_navn = "k3";
        public static string s_k4_navn = "k4";
        public static string s_k5_navn = "k5";

        /// <summary>
        /// Form cache flag. UseFormCache = "J" sets it, and the user's debug column can override it
        /// ("C" on, "J" off).
        /// </summary>
        private static bool b_usecache = false;
        private static string s_currentmodule;
        /// <summary>
        /// The constructor only switches this off, when the BrukSynkUtstyr parameter is "N"; any
        /// other value leaves the current state.
        /// </summary>
        public static bool BrukSynkUtstyr = true;
        
        /// <summary>
        /// The logged-on person's objectid from t146person. It stays "0" unless the user has
        /// exactly one person row.
        /// </summary>
        private static string myresourceid = "0";
        private static string mydepartment = "", myfullname = "";

        /// <summary>
        /// Kept as text: "false" when the ContinuousPageNumbering parameter is blank, otherwise the
        /// parameter text unchanged.
        /// </summary>
        private static string s_continuospagenumbering = "true";

        /// <summary>
        /// Path of the per-user ini file. It is set only when such a file exists and stays empty
        /// otherwise.
        /// </summary>
        private static string userinifile = "";
        /// <summary>
        /// Upper-cased ExcelExtension parameter, or XLS when the parameter is absent.
        /// </summary>
        private static string s_excelextension = "XLS";

        /// <summary>
        /// OracleClientPath argument. When it is set, ReadIniFile puts it first on PATH and into
        /// TNS_ADMIN.
        /// </summary>
        private static string s_oraclepath = "";
        private static string timemessage = "";

        /// <summary>
        /// Name of the row-version column: timestamp_field on SQL Server and timestamp otherwise.
        /// It is set on every construction.
        /// </summary>
        public static string timestampfieldname = "timestamp";

        private static bool b_useimagesinlist = false;

        /// <summary>
        /// When true, CheckSelectPriv, CheckUpdatePriv and CheckDeletePriv return true even though
        /// no user row is loaded.
        /// </summary>
        public static bool ConvertApp = false;

        public static string leastatus_type_suffix = "";

        /// <summary>
        /// Taken from t11bruker.usermustchangepassword, where only "J" gives true.
        /// </summary>
        public static bool userMustChangePassword = false;
         /// <summary>
         /// Spell-check dictionary store that AddDictionary creates once and that every caller
         /// shares.
         /// </summary>
         public static SharedDictionaryStorage sharedDictionaryStorage1;

         /// <summary>
         /// Cache of filters built by GetObjectPrivs, keyed by privilege type plus "dir" for the
         /// direct-SQL form. This class only adds entries to it.
         /// </summary>
         public static Hashtable ht_objprivs;

        #endregion
        #region Routines

        #region Set current module
        public static string CurrentModule
        {
            get { return s_currentmodule; }
            set { s_currentmodule = value; }
        }
        #endregion
        #region Get user ini file
        public static string UserINIFile
        {
            // Empty unless ReadIniFile found and read a per-user ini file.
            get { return userinifile; }
        }
        #endregion
        #region handle listgrid doubleclick event
        public static bool HandleListGridDoubleClickEvent
        {
            get { return b_handlelistgriddoubleclickevent; }
            set { b_handlelistgriddoubleclickevent = value; }
        }
        #endregion
        #region logon
        public static string JTLogon
        {
            // Raw text of the last Logon argument, "Yes" by default.
            get { return s_logon; }
        }
        #endregion
        #region osuser
        public static string JTOSUser
        {
            // Null until ReadIniFile runs; after that it holds the account name without the
            // domain.
            get { return s_osuser; }
        }
        #endregion
        #region Use images in list page
        public static bool UseImagesInList
        {
            get { return b_useimagesinlist; }
        }
        #endregion
        #region Use CAD win
        public static bool UseCad
        {
            get { return b_usecad; }
            set { b_usecad = value; }
        }

        #endregion
        #region user must change password
        public static bool UserMustChangePassword
        {
            get { return userMustChangePassword; }
            set { userMustChangePassword = value; }
        }
        #endregion

        #region TimeMessage
        public static string TimeMessage
        {
            get { return timemessage; }
            set { timemessage = value; }
        }
        #endregion
        #region Excel extension
        public static string ExcelExtension
        {
            get { return s_excelextension; }
        }
        #endregion
        #region Area level in tree
        public static int AreaLevel
        {
            // Computed from the code plan during construction, and 0 before that.
            get { return i_arealevel; }
        }
        #endregion
        #region DefaultSkinName
        public static string DefaultSkinName
        {
            get { return defaultskin; }
            set { defaultskin = value; }
        }
        #endregion
        #region StartupParams
        public static string StartupParams
        {
            // Every parsed argument with its source, newest first.
            get { return startparams; }
        }
        #endregion
        #region Continuos page numbering
        public static string ContinuousPageNumbering
        {
            get { return s_continuospagenumbering; }
        }
        #endregion
        #region Use cache
        public static bool UseCache
        {
            get { return b_usecache; }
        }
        #endregion
        #region Logged on person's equipment id
        public static string MyResourceID
        {
            // Filled from t146person.objectid when the login has exactly one person row.
            get { return myresourceid; }
        }
        #endregion
        #region Use same window for list page and details page
        public static bool UseSameWindow
        {
            get { return b_usesamewindow; }
            set { b_usesamewindow = value; }
        }
        #endregion
        #region Use quick planning on Work order
        public static bool AllowQuickPlan
        {
            get { return b_allowquickplan; }
            set { b_allowquickplan = value; }
        }
        #endregion
        #region Use quick execution on Work order
        /// <summary>
        /// Tillat rask gjennomføring
        /// </summary>
        public static bool AllowQuickExecution
        {
            get { return b_allowquickexecution; }
            set { b_allowquickexecution = value; }
        }
        #endregion
        #region Allow partial execution for materials
        /// <summary>
        /// Tillat delvis gjennomføring
        /// </summary>
        public static bool AllowPartialExecution
        {
            get { return b_allowpartialexecution; }
            set { b_allowpartialexecution = value; }
        }
        #endregion
        #region WO detail wiz checked
        /// <summary>
        /// Starttillstanden på checkbox "Detaljert veiviser"
        /// </summary>
        public static bool WOWizDetailChecked
        {
            get { return b_wowizdetailchecked; }
            set { b_wowizdetailchecked = value; }
        }
        #endregion
        #region WO detail wiz checked
        /// <summary>
        /// Sperr checkbox "Detaljert veiviser" for endring
        /// </summary>
        public static bool WOWizDetailDisabled
        {
            get { return b_wowizdetaildisabled; }
            set { b_wowizdetaildisabled = value; }
        }
        #endregion
        #region Allow multiple jobbspesifikasjoner when "k" invervals are equal
        /// <summary>
        /// Tillate flere jobbspesif ble er lik "k"
        /// </summary>
        public static bool AllowMultipleJobbspesK
        {
            get { return b_allowmultiplejobbspes_k; }
            set { b_allowmultiplejobbspes_k = value; }
        }
        #endregion
        #region Force execution in order on Work order
        /// <summary>
        /// Tving løpende utgaver ved gjennomføring
        /// </summary>
        public static bool ForceExecutionInOrder
        {
            get { return b_forceexecutioninorder; }
            set { b_forceexecutioninorder = value; }
        }
        #endregion
        #region List data show text
        public static string ListGridShowText
        {
            get
            {
                // The text is fetched on the first read and again after each language change,
                // because the UserLanguage setter clears the cached value.
                if (s_listdatashowtext == null)
                {
                    s_listdatashowtext = cJTApplicationText.GetUserMessage("ListGridShowText");
                }
                return s_listdatashowtext;
            }
        }
        #endregion
        #region Default cost centre for purchase
        public static string DefaultCostCentre
        {
            get { return s_defaultCostcentre; }
        }
        #endregion
        #region Usercreate job priv
        public static bool UserCreateJob
        {
            get { return b_usercreatejob; }
            set { b_usercreatejob = value; }
        }
        #endregion
        #region Usermove job priv
        public static bool UserMoveJob
        {
            get { return b_usermovejob; }
            set { b_usermovejob = value; }
        }
        #endregion
        #region Userplan job priv
        public static bool UserPlanJob
        {
            get { return b_userplanjob; }
            set { b_userplanjob = value; }
        }
        #endregion
        #region Userclose job priv
        public static bool UserCloseJob
        {
            get { return b_userclosejob; }
            set { b_userclosejob = value; }
        }
        #endregion
        #region Userpermit start priv
        public static bool UserPermitStart
        {
            get { return b_userpermitstart; }
            set { b_userpermitstart = value; }
        }
        #endregion
        #region Userpermit end priv
        public static bool UserPermitEnd
        {
            get { return b_userpermitend; }
            set { b_userpermitend = value; }
        }
        #endregion
        #region Use treeviewer for Article, RCM and Area selection in lists
        public static bool UseTreeForCodes
        {
            get { return b_usetreeforcodes; }
            set { b_usetreeforcodes = value; }
        }
        #endregion
        #region Add current user initials in email
        public static bool AddInitialsEmail
        {
            get { return b_addinitials; }
        }
        #endregion
        #region Whether and if code and/or name should be shown
        public static string UseCodeAndName
        {
            get { return s_usecodeandname; }
            set { s_usecodeandname = value; }
        }
        #endregion
        #region eDocs
        public static string eDOCS
        {
            get { return s_edocs; }
            set { s_edocs = value; }
        }
        #endregion
        #region Use filename for image name
        public static string UseFilenameAsImagename
        {
            get { return s_usefilenameasimagename; }
            set { s_usefilenameasimagename = value; }
        }
        #endregion
        #region Use filename for doc name
        public static string UseFilenameAsDocname
        {
            get { return s_usefilenameasdocname; }
            set { s_usefilenameasdocname = value; }
        }
        #endregion
        #region eDOCS_HTTP_Link
        public static string eDOCS_HTTP_Link
        {
            get { return s_eDOCS_HTTP_Link; }
            set { s_eDOCS_HTTP_Link = value; }
        }
        #endregion
        #region AgressoServerAdress
        public static string AgressoServerAdress
        {
            get { return s_AgressoServerAdress; }
            set { s_AgressoServerAdress = value; }
        }
        #endregion

        #region AskUseTodaysDateInFutureAO
        public static bool AskUseTodaysDateInFutureAO
        {
            get { return b_AskUseTodaysDateInFutureAO; }
            set { b_AskUseTodaysDateInFutureAO = value; }
        }
        #endregion
        #region NORLALIXAgresso
        public static bool NORLALIXAgresso
        {
            get { return b_NORLALIXAgresso; }
            set { b_NORLALIXAgresso = value; }
        }
        #endregion

        #region IDAINTAdvanced
        public static bool IDAINTAdvanced
        {
            get { return b_IDAINTAdvanced; }
            set { b_IDAINTAdvanced = value; }
        }
        #endregion

        #region NISOko
        public static bool NISOko
        {
            get { return b_NISOko; }
            set { b_NISOko = value; }
        }
        #endregion

        #region NISProgramPath
        public static string NISProgramPath
        {
            get { return s_NISProgramPath; }
            set { s_NISProgramPath = value; }
        }
        #endregion

        #region SimulerResultat
        public static bool SimulerResultat
        {
            get { return b_SimulerResultat; }
            set { b_SimulerResultat = value; }
        }
        #endregion

        #region NISServerAdress
        public static string NISServerAdress
        {
            get { return s_NISServerAdress; }
            set { s_NISServerAdress = value; }
        }
        #endregion
        #region Show folder for combined Work orders and History
        public static bool ShowObjectURLInExplorer
        {
            get { return b_showobjecturlinexplorer; }
            set { b_showobjecturlinexplorer = value; }
        }
        #endregion
        #region Prefix for shown levels in tree
        public static string LevelPrefix1
        {
            get { return s_levelprefix1; }
        }
        public static string LevelPrefix2
        {
            get { return s_levelprefix2; }
        }
        public static string LevelPrefix3
        {
            get { return s_levelprefix3; }
        }
        public static string LevelPrefix4
        {
            get { return s_levelprefix4; }
        }
        public static string LevelPrefix5
        {
            get { return s_levelprefix5; }
        }
        public static string LevelPrefix6
        {
            get { return s_levelprefix6; }
        }
        public static string LevelPrefix7
        {
            get { return s_levelprefix7; }
        }
        public static string LevelPrefix8
        {
            get { return s_levelprefix8; }
        }
        public static string LevelPrefix9
        {
            get { return s_levelprefix9; }
        }
        public static string LevelPrefix10
        {
            get { return s_levelprefix10; }
        }
        /// <summary>
        /// Returns the prefix shown before a tree level. Category U uses the ten configured
        /// prefixes by level text "1" to "10", and any other level text gives "". Every other
        /// category uses "" for level "1" and "." for the rest. Example: LevelPrefix("3", "ADM")
        /// gives "."; LevelPrefix("3", "U") gives the LevelPrefix3 parameter, which is null if it
        /// is not configured.
        /// </summary>
        public static string LevelPrefix(string s_level, string s_cat)
        {
            if (s_cat == "U")
            {
                if (s_level == "1") return LevelPrefix1;
                else if (s_level == "2") return LevelPrefix2;
                else if (s_level == "3") return LevelPrefix3;
                else if (s_level == "4") return LevelPrefix4;
                else if (s_level == "5") return LevelPrefix5;
                else if (s_level == "6") return LevelPrefix6;
                else if (s_level == "7") return LevelPrefix7;
                else if (s_level == "8") return LevelPrefix8;
                else if (s_level == "9") return LevelPrefix9;
                else if (s_level == "10") return LevelPrefix10;
                else return "";
            }
            else
            {
                if (s_level == "1")
                    return "";
                else
                    return ".";
            }
        }
        #endregion
        /// <summary>
        /// Builds the shared spell-check storage once; a later call finds sharedDictionaryStorage1
        /// already set and does nothing. It adds an ISpell dictionary with its affix and alphabet
        /// files and a custom dictionary, all from fixed absolute paths. The constructor calls it
        /// only when isGUI is true.
        /// </summary>
        public static void AddDictionary()
        {
            if (sharedDictionaryStorage1 == null)
            {
                sharedDictionaryStorage1 = new SharedDictionaryStorage();

                // One culture object serves both dictionaries.
                CultureInfo ci = new CultureInfo("En-us");

                SpellCheckerISpellDictionary dictionary = new SpellCheckerISpellDictionary(@"C:\Program Files\Developer Express .NET v8.3\Demos\Data\american.xlg", "C:\\Program Files\\Developer Express .NET v8.3\\Demos\\Data\\english.aff", ci);
                dictionary.AlphabetPath = @"C:\Program Files\Developer Express .NET v8.3\Demos\Data\EnglishAlphabet.txt";
                sharedDictionaryStorage1.Dictionaries.Add(dictionary);

                SpellCheckerCustomDictionary customDictionary = new SpellCheckerCustomDictionary(@"C:\Program Files\Developer Express .NET v8.3\Demos\Data\CustomEnglish.dic", ci);
                sharedDictionaryStorage1.Dictionaries.Add(customDictionary);

            }
        }
        #region defect job and ca is order in planlist
        public static string DJandCAasOrder
        {
            get { return s_defectjobCAasOrder; }
            set { s_defectjobCAasOrder = value; }
        }
        #endregion
        #region arealevelfield
        public static string AreaField
        {
            get { return sareafield; }
            set { sareafield = value; }
        }
        #endregion
        #region Folder for combined Work orders and History
        public static bool ShowObjFolders
        {
            get { return b_showObjFolders; }
            set { b_showObjFolders = value; }
        }
        #endregion
        #region Guarantee
        public static bool CheckGuarentee
        {
            get { return b_checkguarantee; }
        }
        #endregion
        #region Minshownlevel
        public static int MinShownLevel
        {
            get { return i_minshownlevel; }
        }
        #endregion
        #region Maxshownlevel
        public static int MaxShownLevel
        {
            get { return i_maxshownlevel; }
        }
        #endregion
        #region Number of equipment levels
        public static int NoOfEquipLevels
        {
            get { return i_noofequiplevels; }
        }
        #endregion
        #region AO_min
        public static int AO_min
        {
            get { return i_AO_min; }
        }
        #endregion
        #region AO_max
        public static int AO_max
        {
            get { return i_AO_max; }
        }
        #endregion
        #region Code plan for equipment
        public static string CodePlanName
        {
            get { return s_codeplanname; }
        }
        #endregion
        #region Minshownlevel for admin codes
        public static int MinShownLevelAdmin
        {
            get { return i_minshownleveladmin; }
        }
        #endregion
        #region Maxshownlevel for admin codes
        public static int MaxShownLevelAdmin
        {
            get { return i_maxshownleveladmin; }
        }
        #endregion
        #region Number of admin levels
        public static int NoOfAdminLevels
        {
            get { return i_noofadminlevels; }
        }
        #endregion
        #region Code plan for admin codes
        public static string CodePlanNameAdmin
        {
            get { return s_codeplannameadmin; }
        }
        #endregion
        #region No of licenses
        public static int NoOfLicenses
        {
            get { return i_jtantlis; }
        }
        #endregion
        #region Using old JavaScript version
        public static bool XE
        {
            get { return b_xe; }
        }
        #endregion
        #region DB Version
        public static string JTDBVersion
        {
            get { return jtdbversion; }
        }
        #endregion
        #region Application Build Number
        public static string JTAppBuildNumber
        {
            get { return jtbuildversion; }
        }
        #endregion
        #region Application Build Time
        public static string JTAppBuildTime
        {
            get { return jtbuildtime; }
        }
        #endregion
        #region Application main name
        public static string JTAppMainName
        {
            get { return jtappmainname; }
        }
        #endregion
        #region Application version
        public static string JTAppVersion
        {
            get
            {
                return jtappversion;
            }
        }
        #endregion
        #region Wizard for fast execution of order
        public static string WizardForFastOp
        {
            get { return s_wizardforfastop; }
        }
        #endregion
        #region Show all windows as windows
        public static string ShowAllWindowsAsDialog
        {
            get { return s_showwindowsasdialog; }
        }
        #endregion
        #region Partly status
        public static string PartlyStatus
        {
            get { return s_partlystatus; }
        }
        #endregion
        #region Userlanguage
        public static string UserLanguage
        {
            get { return s_userlanguage; }
            set 
            { 
                // The setter refreshes all derived language state in order: suffix, culture, date
                // format, then the cached list text. The date format is read only after
                // SetCulture, the same order the constructor uses after reading t11bruker.
                s_userlanguage = value;
                SetLangSuffix();
                cJTApplicationText.SetCulture(s_langsuffix);
                s_langdateformat = CommonLibraries.ApplicationResources.ApplicationResources.LanguageDateFormat;
                // Clearing the cache makes ListGridShowText fetch its text again under the new
                // culture.
                s_listdatashowtext = null;
            }
        }
        #endregion
        #region DocumentDefaultViewType
        public static string DocumentDefaultViewType
        {
            get { return s_documentlistviewtype; }
            set { s_documentlistviewtype = value; }
        }
        #endregion
        #region ImageDefaultViewType
        public static string ImageDefaultViewType
        {
            get { return s_imagelistviewtype; }
            set { s_imagelistviewtype = value; }
        }
        #endregion
        #region Language suffix
        public static string LangSuffix
        {
            get { return s_langsuffix; }
        }
        #endregion
        #region Language date format
        public static string LangDateFormat
        {
            get { return s_langdateformat; }
        }
        #endregion
        #region Debug
        public static string JTDebug
        {
            get { return s_debug; }
        }
        #endregion
        #region DB-owner
        public static string DBOwner
        {
            get { return jtdbowner; }
        }
        #endregion
        #region Show jobs
        public static string Showjobs
        {
            get { return s_showjobs; }
            set { s_showjobs = value; }
        }
        #endregion
        #region Show estimated jobs
        public static string Showestimated
        {
            get { return s_showestimated; }
            set { s_showestimated = value; }
        }
        #endregion
        #region Show defects
        public static string Showdefects
        {
            get { return s_showdefects; }
            set { s_showdefects = value; }
        }
        #endregion
        #region Show conditions
        public static string Showconditions
        {
            get { return s_showconditions; }
            set { s_showconditions = value; }
        }
        #endregion
        #region Show documents
        public static string Showdocuments
        {
            get { return s_showdocuments; }
            set { s_showdocuments = value; }
        }
        #endregion
        #region Show rcm
        public static string Showrcm
        {
            get { return s_showrcm; }
            set { s_showrcm = value; }
        }
        #endregion
        #region Show article
        public static string Showarticle
        {
            get { return s_showarticle; }
            set { s_showarticle = value; }
        }
        #endregion
        #region Show rcm details
        public static string Showrcmdetails
        {
            get { return s_showrcmdetails; }
            set { s_showrcmdetails = value; }
        }
        #endregion
        #region Show resources
        public static string Showresources
        {
            get { return s_showresources; }
            set { s_showresources = value; }
        }
        #endregion
        #region Show workorders
        public static string Showworkorders
        {
            get { return s_showworkorders; }
            set { s_showworkorders = value; }
        }
        #endregion
        #region Show history
        public static string Showhistory
        {
            get { return s_showhistory; }
            set { s_showhistory = value; }
        }
        #endregion
        #region Show orders
        public static string Showorders
        {
            get { return s_showorders; }
            set { s_showorders = value; }
        }
        #endregion
        #region Show related objects
        public static string Showrelobj
        {
            get { return s_showrelobj; }
            set { s_showrelobj = value; }
        }
        #endregion
        #region Userimage
        public static string UserImage
        {
            get { return i_userimage; }
            set { i_userimage = value; }
        }
        #endregion
        #region Valid Departments
        public static string ValidDepartments_Both
        {
            get { return svaliddepartments_both; }
        }
        #endregion
        #region Valid Departments
        public static string ValidDepartments
        {
            get { return svaliddepartments; }
        }
        #endregion
        #region Valid Areas
        public static string ValidAreas
        {
            get { return svalidareas; }
        }
        #endregion
        #region Valid Areas delete
        public static string ValidAreasDelete
        {
            get { return svalidareas_slett; }
        }
        #endregion
        #region Valid Areas write
        public static string ValidAreasWrite
        {
            get { return svalidareas_skriv; }
        }
        #endregion
        #region Valid Areas read
        public static string ValidAreasRead
        {
            get { return svalidareas_les; }
        }
        #endregion
        #region Valid Books
        public static string ValidBooks
        {
            get { return svalidareas_book; }
        }
        #endregion
        #region Valid Admin Areas
        public static string ValidAdmAreas
        {
            get { return svalidareas_adm; }
        }
        #endregion
        #region Valid Area objects
        public static string ValidAreaObjects
        {
            get { return svalidplanttreeobjects; }
        }
        #endregion
        #region Valid Area codes
        /// <summary>
        /// Chooses the area filter for a category. U and JP get ValidAreas unless the user is the
        /// owner, ADM gets ValidAdmAreas and BOK gets ValidBooks. Every other case, including the
        /// owner with U or JP, gets the always-true "1 = 1". JTUser must be set, because ToUpper is
        /// called on it.
        /// </summary>
        public static string ValidAreaCodes(string s_cat)
        {
            if ((s_cat == "U") || (s_cat == "JP"))
            {
                if (JTUser.ToUpper() != DBOwner.ToUpper())
                {
                    return ValidAreas;
                }
            }
            if (s_cat == "ADM")
            {
                return ValidAdmAreas;
            }
            if (s_cat == "BOK")
            {
                return ValidBooks;
            }
            return "1 = 1";
        }
        /// <summary>
        /// Only category U has a tree-object filter. Every other category gets "", meaning no
        /// object condition.
        /// </summary>
        public static string ValidObjects(string s_cat)
        {
            if (s_cat == "U") return ValidAreaObjects;
            return "";
        }
        /// <summary>
        /// Returns the per-level filter for a level from 1 to 5, wrapped in parentheses, or "(1=1)"
        /// when that level has no restriction. The level indexes validlevels[level - 1], so 0 or a
        /// value above 5 throws IndexOutOfRangeException. ValidCodes fills the entries only up to
        /// AreaLevel.
        /// </summary>
        public static string ValidLevels(int level)
        {
            if (validlevels[level -1].Length > 0)
            {
                return "(" + validlevels[level - 1]  + ")";
            }
            else
            {
                return "(1=1)";
            }
        }
        /// <summary>
        /// Combines the area filter with the tree-object filter for category U. Called from the
        /// tree with an object filter, it ORs the two, or uses the object filter alone when the
        /// area filter is empty. Otherwise only the area filter counts, and an empty one becomes
        /// "(1 = 0)", which matches no row. Example: area "k1 = 'A'", objects "(k1 = 'B')" and
        /// b_fromtree true give "((k1 = 'A') or ((k1 = 'B'))) ".
        /// </summary>
        public static string GetValidAreaSQL(bool b_fromtree)
        {
            string s_ak = ValidAreaCodes("U");
            string s_objk = ValidObjects("U");
            string s_validsql = "";
            // The single & evaluates both operands; both are plain values, so the result equals
            // that of &&.
            if ((s_objk != "") & (b_fromtree))
            {
                if (s_ak.Length > 0)
                {
                    s_validsql = "((" + s_ak + ") or (" + s_objk + ")) ";
                }
                else
                {
                    s_validsql = "(" + s_objk + ") ";
                }
            }
            else
            {
                if (s_ak.Length == 0)
                {
                    s_validsql = "(1 = 0)";
                }
                else
                {
                    s_validsql = "(" + s_ak + ") ";
                }
            }
            return s_validsql;
        }
        /// <summary>
        /// Builds an OR filter on felt from the user's rows in isy_bruker_rettigheter for the
        /// upper-cased table and field names. A row with an empty right or "Ingen" adds nothing. A
        /// row with the value "%" clears the filter and stops, meaning no restriction. Example: P1
        /// (Les), P2 (Ingen) and P3 (Skriv) on pro_code give "(pro_code = 'P1' or pro_code =
        /// 'P3')". The column name felt is written into the filter as passed, not upper-cased.
        /// </summary>
        public static string GetObjectPrivsSQL(string tabell, string felt)
        {
            string sWhere = "";
            // Only rows for the current login are read, and each value passes through SqlText
            // before it is placed between quotes.
            DataTable dtPrivs = FDVLib.HelpClasses.GetDataTable("select * from isy_bruker_rettigheter where brukerid = '" + SqlText(JTUser) + "' and tabell_navn = '" + SqlText(tabell.ToUpper()) +"' and felt_navn = '" + SqlText(felt.ToUpper()) +"'");
            foreach (DataRow drPriv in dtPrivs.Rows)
            {
                if (drPriv["rettighet"].ToString().Length > 0 && drPriv["rettighet"].ToString() != "Ingen")
                {
                    sWhere = sWhere + (sWhere.Length == 0 ? "" : " or ") + felt + " = '" + SqlText(drPriv["verdi"].ToString()) + "'";
                }
                // The wildcard test runs after the append, so a "%" row overrides conditions
                // already built, whatever its own right.
                if (drPriv["verdi"].ToString() == "%")
                {
                    sWhere = "";
                    break;
                }
            }
            // Parentheses are added only around a non-empty filter, so callers can test the length
            // of the result directly.
            if (sWhere.Length > 0)
                return "(" + sWhere + ")";
            else
                return "";
        }
        /// <summary>
        /// Returns a cached where-fragment for pro or probld privileges, or for lease types. The
        /// four pro types combine code-level grants with group-level grants, and the *grp variants
        /// keep only the group part. direktesql chooses between ANDing both filters and ORing the
        /// code filter with a subquery that expands allowed groups to their codes. Any other stype
        /// returns "", meaning no restriction.
        /// </summary>
        public static string GetObjectPrivs(string stype, bool direktesql)
        {
            if (ht_objprivs == null)
            {
                ht_objprivs = new Hashtable();
            }
            string shash = "";
            // The direct-SQL form is cached under its own key with the suffix dir, so both forms
            // can be held at once.
            if (direktesql)
            {
                shash = "dir";
            }
            if (stype == "validprobld" || stype == "validpro" || stype == "validprobldgrp" || stype == "validprogrp")
            {
                string skode = "";
                string sgruppekode = "";
                string stabell = "";
                if (stype == "validpro" || stype == "validprogrp")
                {
                    skode = "pro_code";
                    sgruppekode = "progroup_code";
                    stabell = "pro";
                }
                else
                {
                    skode = "probld_code";
                    sgruppekode = "probldgrp_code";
                    stabell = "probld";
                }
                // A cached entry is returned as is; a change to the user's rights shows only once
                // the entry is gone from ht_objprivs.
                if (ht_objprivs.ContainsKey( stype + shash))
                {
                    return ht_objprivs[stype + shash].ToString();
                }
                string stableprivs = GetObjectPrivsSQL(stabell, skode);
                // Group-only types discard the code-level filter and keep only the group filter.
                if (stype == "validprogrp" || stype == "validprobldgrp")
                {
                    stableprivs = "";
                }
                string sgroupprivs = GetObjectPrivsSQL(stabell, sgruppekode);
                string sunion = "";
                string soping = "";
                string sclosing = "";
                string swhole = "";
                // Direct form: when both filters exist they are wrapped again and joined with and.
                // Example: "((pro_code = 'P1')) and ((progroup_code = 'G1'))". Otherwise the
                // single non-empty filter is used, or "" when both are empty.
                if (direktesql)
                {
                    if (stableprivs.Length > 0 && sgroupprivs.Length > 0)
                    {
                        sunion = " and ";
                        sclosing = ")";
                        soping = "(";
                    }
                    swhole = soping + stableprivs + sclosing + sunion + soping + sgroupprivs + sclosing;
                }
                else
                {
                    // Subquery form. Example: "((pro_code = 'P1') or pro_code in (select pro_code
                    // from pro where (progroup_code = 'G1')))"; with only one filter present, that
                    // part alone is wrapped.
                    if (stableprivs.Length > 0)
                    {
                        if (sgroupprivs.Length > 0)
                        {
                            swhole = "(" + stableprivs + " or " + skode + " in (select " + skode + " from " + stabell + " where " + sgroupprivs + "))";
                        }
                        else
                        {
                            swhole = "(" + stableprivs + ")";
                        }
                    }
                    else if (sgroupprivs.Length > 0)
                    {
                        swhole = "(" + skode + " in (select " + skode + " from " + stabell + " where " + sgroupprivs + "))";
                    }
                }
                // Hashtable.Add throws on a duplicate key; the ContainsKey test above excludes
                // that for this key.
                ht_objprivs.Add(stype + shash, swhole);
                return swhole;
            }
            else if (stype == "validlease")
            {
                // A cached lease entry is returned when present. Otherwise the filter is built
                // from the lealease lea_type grants and returned without being added to
                // ht_objprivs.
                if (ht_objprivs.ContainsKey(stype))
                {
                    return ht_objprivs[stype].ToString();
                }
                return GetObjectPrivsSQL("lealease", "lea_type");
            }
            else
            {
                return "";
            }
        }
        #endregion
        #region User dep
        public static string UserDepartment
        {
            get { return suserdep; }
        }
        #endregion
        #region Check readonly user
        /// <summary>
        /// Instance method: only the fixed guest login, compared in lower case, counts as read-only
        /// here.
        /// </summary>
        public bool CheckReadOnlyAccess()
        {
            if (JTUser.ToLower() == "gjest")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #region Start data okay
        /// <summary>
        /// Null for an instance made with the parameterless constructor; otherwise "OK" or an error
        /// message.
        /// </summary>
        public string StartDataOK
        {
            get { return startdataok; }
        }
        #endregion
        #region Show Windows picture viewer instead of JTViewer
        public static bool ShowWindowsPictureViewer
        {
            get { return b_showwindowsviewer; }
            set { b_showwindowsviewer = value; }
        }
        #endregion
        #region Show Windows picture viewer instead of JTViewer
        public static string ShowWindowsPictureViewerText
        {
            get
            {
                if (b_showwindowsviewer) return "Windows";
                else return "JT";
            }
        }
        #endregion
        #region Object and tree area
        /// <summary>
        /// Builds an OR filter that matches the ancestors of every object granted to the user in
        /// t122bruk_o for the category. For each objid, AddValidTreeObjectWhereStatement appends
        /// one "(...) or " term per ancestor. The trailing " or " is then removed and the whole
        /// text wrapped in parentheses. Database errors are shown in a message box, and the text
        /// built so far is returned.
        /// </summary>
        public static string GetObjectTreeAreas(DatabaseHandler conn, string s_kategori)
        {
            string tmpSQL = "", sError = "OK";
            string sValidObjectTreeAreas = "";
            try
            {
                if (sValidObjectTreeAreas == "" || sValidObjectTreeAreas.Length == 0)
                {
                    DataSet ds = new DataSet();
                    sError = conn.GetDataSet(ds, "t122bruk_o", "select objid from t122bruk_o where kategori = '" + SqlText(s_kategori) + "' and brukerid = '" + SqlText(JTUser) + "'");
                    if (sError != "OK") throw new DatabaseException(sError);
                    // Rows with a null or empty objid are skipped.
                    foreach (DataRow dr in ds.Tables["t122bruk_o"].Rows)
                    {
                        if (dr["objid"] != null && dr["objid"].ToString() != "")
                        {
                            AddValidTreeObjectWhereStatement(conn, cFunctions.ObjectIdToString(dr["objid"]), ref sValidObjectTreeAreas);
                        }
                    }
                    // A length above 3 means at least one term was added. Each term ends in " or
                    // ", which Remove(Length - 4) strips.
                    if (sValidObjectTreeAreas.Length > 3)
                    {
                        sValidObjectTreeAreas = sValidObjectTreeAreas.Remove(sValidObjectTreeAreas.Length - 4);
                        sValidObjectTreeAreas = "(" + sValidObjectTreeAreas + ")";
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return sValidObjectTreeAreas;
        }
        #endregion
        #region Object and tree area
        /// <summary>
        /// Walks from an object towards the root. It reads parent_objid and stops on an empty
        /// parent, the text "NOTVALID" or the value 50. Otherwise it appends an exact match on the
        /// parent's k1 to k10 and recurses with the parent, so only ancestors are matched, never
        /// the object itself. Errors are thrown as DatabaseException for GetObjectTreeAreas to
        /// catch.
        /// </summary>
        private static void AddValidTreeObjectWhereStatement(DatabaseHandler conn, string s_objid, ref string svalidobjecttreeareas)
        {
            string sError = "OK";
            string sParent = "";
            sError = conn.GetText("select parent_objid from utstyr where objid = " + s_objid, ref sParent);
            if (sError != "OK") throw new DatabaseException(sError);
            if (sParent != "" && sParent != "NOTVALID" && sParent != "50")
            {
                DataSet ds = new DataSet();
                sError = conn.GetDataSet(ds, "utstyr", "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid = " + sParent);
                if (sError != "OK") throw new DatabaseException(sError);
                if (ds.Tables["utstyr"].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables["utstyr"].Rows[0];
                    string tmpSQL = "";
                    // Each of the ten code columns is matched. A real value gives an equality; an
                    // empty or "." value gives the isyDBC.isyNvl expression of the column with '.'
                    // compared to '.'. The ten conditions are joined with and.
                    for (int i = 1; i <= 10; i++)
                    {
                        string temp = dr["k"+i.ToString()].ToString();
                        string s_stmt = "";
                        if (temp.Length > 0 && temp != ".")
                        {
                            s_stmt = "k" + i.ToString() + " = '" + SqlText(temp) + "'";
                        }
                        else
                        {
                            s_stmt = isyDBC.isyNvl("k" + i.ToString(), "'.'") + " = '.'";
                        }
                        if (i == 1) tmpSQL = s_stmt;
                        else tmpSQL += " and " + s_stmt;
                    }
                    tmpSQL = "(" + tmpSQL + ") or ";
                    svalidobjecttreeareas += tmpSQL;
                    // Recursion ends when the parent row is not found or the next parent id is one
                    // of the stop values.
                    AddValidTreeObjectWhereStatement(conn, sParent, ref svalidobjecttreeareas);
                }
            }
        }
        #endregion
        #region Check license
        /// <summary>
        /// Checks the licence id stored in jt_kunde. Customer number 1000 is accepted at once.
        /// Otherwise an expected id is computed from the customer number (first part) and from the
        /// licence count plus the customer number (second part), joined by a hyphen, and compared
        /// with the stored id. On a mismatch a new database gets false, while an existing one
        /// prompts for an id; a matching entry is written back to jt_kunde. Any exception, such as
        /// non-numeric text, gives false.
        /// </summary>
        public static bool CheckLicense(DatabaseHandler conn, string s_kundenr, string s_lisensid, string s_antlis, bool b_newdb)
        {
            bool b_valid = false;
            string sError = "OK";
            try
            {
                if (s_kundenr == "1000")
                {
                    b_valid = true;
                }
                else
                {
                    int i = ((Convert.ToInt32(s_kundenr) - 762) * 77 + 325);
                    int j = Convert.ToInt32(s_antlis) + Convert.ToInt32(s_kundenr) * 47 + 488;
                    string s_conf = (i.ToString()) + "-" + j.ToString();
                    if (s_conf == s_lisensid)
                    {
                        b_valid = true;
                    }
                    else
                    {
                        if (b_newdb)
                        {
                            b_valid = false;
                        }
                        else
                        {
                            string s_evalue = cUserMessage.VBInputBox(cJTApplicationText.GetApplicationText("GIVELICENS"));
                            // The count is recovered from the digits after the hyphen by reversing
                            // the second-part formula. The full expected text is then rebuilt, and
                            // the typed text must equal it exactly.
                            j = Convert.ToInt32(s_evalue.Substring(s_evalue.IndexOf("-") + 1));
                            i_jtantlis = j - 488 - Convert.ToInt32(s_kundenr) * 47;
                            s_conf = (i.ToString()) + "-" + j.ToString();
                            if (s_evalue == s_conf)
                            {
                                int ant = 0;
                                // Only the pos = 1 row is updated, with the typed id and the
                                // recovered count.
                                conn.NewUpdateCommand("update jt_kunde set lisensid = '" + s_evalue + "', antlis = " + i_jtantlis + " where pos = 1");
                                sError = conn.ExecuteUpdateSQL(ref ant);
                                if (sError != "OK") throw new DatabaseException(sError);
                                b_valid = true;
                            }
                            else
                            {
                                b_valid = false;
                            }
                        }
                    }
                }
            }
            catch (DatabaseException)
            {
                b_valid = false;                
            }
            catch (Exception)
            {
                b_valid = false;
            }
            return b_valid;
        }
        #endregion
        #region Set language suffix
        /// <summary>
        /// Maps the language name to a suffix: Norsk no, English en, Svenska se, Deutsch de,
        /// Espanol es, Francais fr. Any other name, including null and the interim "Norwegian" the
        /// constructor sets, gives no.
        /// </summary>
        static private void SetLangSuffix()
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
        #endregion
        #region Startup data
        /// <summary>
        /// Loads nothing, so startdata and every derived field keep whatever an earlier
        /// construction left.
        /// </summary>
        public cStartData(){}

        /// <summary>
        /// Same as the three-argument form with isGUI true, so the spell-check dictionary is
        /// loaded.
        /// </summary>
        public cStartData(DatabaseHandler conn, string sUsername)
            : this(conn, sUsername, true)
        {}

        /// <summary>
        /// Loads the start-up state in a fixed order: customer row and version, then parameters,
        /// modules and the user row, then area and department filters. Any failure is caught. For
        /// the owner, the catch switches JTAppType to update mode and shows the message. For
        /// everyone else it stores the message in startdataok. Callers must read StartDataOK, not
        /// wait for an exception, to learn whether start-up succeeded.
        /// </summary>
        public cStartData(DatabaseHandler conn, string sUsername, bool isGUI)
        {
            try
            {
                // Success is assumed here; only the catch blocks at the end replace this value.
                this.startdataok = "OK";
                string tmpSQL = "", sError = "OK";
                // A new DataSet replaces the previous one, so UserSetup and the privilege checks
                // see only the tables of this construction.
                startdata = new DataSet();
                sError = conn.GetDataSet(startdata, "jt_kunde", "select * from jt_kunde");
                // When jt_kunde cannot be read, start-up continues only for a user counted as the
                // owner, in update mode; every other user gets DBNOTUPDATED.
                if (sError != "OK")
                {
                    bool b_isdbowner = false;
                    if (DBProvider == "SQLServer")
                    {
                        // SQL Server: when no database user has the fixed owner name, the owner
                        // becomes "dbo" under OS authentication or the current login otherwise,
                        // and the current user counts as owner in both cases.
                        int ierr = HelpClasses.GetDBInt("select count(*) from sys.sysusers where name = 'DRAVORIA'");
                        if (ierr == 0)
                        {
                            if (cStartData.UseOsAuthentication)
                            {
                                jtdbowner = "dbo";
                                b_isdbowner = true;
                            }
                            else
                            {
                                jtdbowner = JTUser;
                                b_isdbowner = true;
                            }
                        }
                        else
                        {
                            b_isdbowner = (JTUser.ToUpper() == DBOwner.ToUpper());
                        }
                    }
                    else
                    {
                        // Other providers: dba_users is counted first. If it shows rows and the
                        // fixed owner is absent, the login becomes the owner. Ownership is then
                        // decided by comparing names.
                        int ierr = HelpClasses.GetDBInt("select count(*) from dba_users");
                        if (ierr > 0)
                        {
                            ierr = HelpClasses.GetDBInt("select count(*) from dba_users where username = 'DRAVORIA'");
                            if (ierr == 0)
                            {
                                jtdbowner = JTUser;
                            }
                        }
                        b_isdbowner = (JTUser.ToUpper() == DBOwner.ToUpper());
                    }
                    if (b_isdbowner)
                    {
                        JTAppType = "ISYDravoRiaDBUpdate";
                    }
                    else
                    {
                        throw new DatabaseException(cJTApplicationText.GetApplicationText("DBNOTUPDATED"));
                    }
                    // Fixed version text used in update mode when no customer row was read.
                    jtdbversion = "7.0.0";
                }
                else
                {
                    // Exactly one customer row is required. Zero or several rows are handled like
                    // an unreadable table: the owner continues in update mode and everyone else is
                    // refused.
                    if (startdata.Tables[0].Rows.Count != 1)
                    {
                        if (JTUser.ToUpper() == DBOwner.ToUpper())
                        {
                            JTAppType = "ISYDravoRiaDBUpdate";
                        }
                        else
                        {
                            throw new DatabaseException(cJTApplicationText.GetApplicationText("DBNOTUPDATED"));
                        }
                        jtdbversion = "7.0.0";
                    }
                    // Licence, version and product name are handled only outside update mode, and
                    // only the first customer row is read.
                    if (JTAppType != "ISYDravoRiaDBUpdate")
                    {
                        string kundenavn = startdata.Tables[0].Rows[0]["kundenr"].ToString();
                        // The licence is checked unless the customer number is 1000 and the
                        // process also runs in one fixed Windows domain; both conditions must hold
                        // to skip the check.
                        if ((!(startdata.Tables[0].Rows[0]["kundenr"].ToString() == "1000") || !(System.Environment.UserDomainName == "CORP.example")))
                        {
                            if (!CheckLicense(conn, startdata.Tables[0].Rows[0]["kundenr"].ToString(), startdata.Tables[0].Rows[0]["lisensid"].ToString(), startdata.Tables[0].Rows[0]["antlis"].ToString(), false))
                            {
                                throw new DatabaseException(cJTApplicationText.GetApplicationText("NOTVALIDLICENSE"));
                            }
                        }
                        // dbversjon is read only after the licence check has passed or been
                        // skipped.
                        jtdbversion = startdata.Tables[0].Rows[0]["dbversjon"].ToString();

                        // The version comparison is skipped when a debugger is attached or
                        // CheckDatabaseVersion is false. Otherwise the owner is switched to update
                        // mode and shown both versions (#1 application, #2 database), and any
                        // other user is refused with the same pair.
                        if (jtdbversion != jtappversion && (!System.Diagnostics.Debugger.IsAttached))
                        {
                            if (CheckDatabaseVersion)
                            {
                                if (JTUser.ToUpper() == DBOwner.ToUpper())
                                {
                                    JTAppType = "ISYDravoRiaDBUpdate";
                                    cUserMessage.ShowMessage(cJTApplicationText.GetApplicationText("DBUPDATE").Replace("#1", jtappversion).Replace("#2", jtdbversion));
                                }
                                else
                                {
                                    throw new DatabaseException(cJTApplicationText.GetApplicationText("DBNOTUPDATED").Replace("#1", jtappversion).Replace("#2", jtdbversion));
                                }
                            }
                        }
                        // appnavn gets "ISY " in front when it lacks it, and known names set the
                        // main title; "ISY FDV" and "ISY FENRIVIO" both map to ISY Eiendom. While
                        // JTAppType still has its initial "ISY", it becomes ISYPark for ISY Park
                        // and FENRIVIO for any other name; a JTAppType set by an argument is left
                        // as it is. Example: appnavn "Park" becomes "ISY Park" and sets JTAppType
                        // to ISYPark.
                        if (startdata.Tables[0].Columns.Contains("appnavn"))
                        {
                            string sAppName = startdata.Tables[0].Rows[0]["appnavn"].ToString();
                            if (!sAppName.StartsWith("ISY "))
                                sAppName = "ISY " + sAppName;
                            if (sAppName == "ISY FDV" || sAppName == "ISY FENRIVIO")
                            {
                                jtappmainname = "ISY Eiendom";
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "FENRIVIO";
                                }
                            }
                            else if (sAppName == "ISY PropTech")
                            {
                                jtappmainname = "ISY PropTech";
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "FENRIVIO";
                                }
                            }
                            else if (sAppName == "ISY DravoRia")
                            {
                                jtappmainname = "ISY DravoRia";
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "FENRIVIO";
                                }
                            }
                            else if (sAppName == "ISY Eiendom")
                            {
                                jtappmainname = "ISY Eiendom";
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "FENRIVIO";
                                }
                            }
                            else if (sAppName == "ISY Park")
                            {
                                jtappmainname = "ISY Park";
                                if (jtapptype == "ISY")
                                {
                                    jtapptype = "ISYPark";
                                }
                            }
                            else if (sAppName.Length > 0)
                            {
                                jtappmainname = sAppName;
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
                // This test reads the raw provider fields rather than the DBProvider property, so
                // no default is filled in here.
                if (dbprovider == "SQLServer" || dbprovidertype == "SQLServer")
                {
                    timestampfieldname = "timestamp_field";
                }
                else
                {
                    timestampfieldname = "timestamp";
                }
                // Parameters and the user row are loaded only outside update mode. In update mode
                // the constructor ends after the timestamp column name has been set.
                if (JTAppType != "ISYDravoRiaDBUpdate")
                {
                    // jtparameters is loaded into startdata before any GetJTParameter call, so the
                    // calls below read the cached table, unless s_debug still holds "J" from an
                    // earlier construction and sends them to the database.
                    sError = conn.GetDataSet(startdata, "jtparameters", "select parametername, parametervalue from jtparameters");
                    if (sError != "OK") throw new DatabaseException(sError);
                    // An empty or missing DBOwner parameter restores the fixed default owner name.
                    string temppar = GetJTParameter("DBOwner");
                    if (temppar != null && temppar.Length > 0)
                    {
                        jtdbowner = temppar;
                    }
                    else
                    {
                        jtdbowner = "DRAVORIA";
                    }
                    // The ImageDBPath and DocumentDBPath setters also store the path in
                    // cLobEvents. The ImageInDB and DocumentInDB decisions further down read those
                    // paths back, so these two assignments must stay before them.
                    ImageDBPath = GetJTParameter("ImageDBPath");
                    DocumentDBPath = GetJTParameter("DocumentDBPath");
                    SMTPHost = GetJTParameter("SMTPHost");
                    SMTPPort = GetJTParameter("SMTPPort");
                    SMTPUseDefaultCredentials = GetJTParameter("SMTPUseDefaultCredentials");
                    ConnectToMapURL = GetJTParameter("ConnectToMapURL");
                    JobWorkFlow = GetJTParameter("JobWorkFlow");
                    CondRelation = GetJTParameter("CondRelation");
                    WorkingHours = FDVLib.cFunctions.ObjectIdToInt(GetJTParameter("WorkingHours"));
                    DefectModeRelation = GetJTParameter("DefectModeRelation");
                    DefectCauseRelation = GetJTParameter("DefectCauseRelation");
                    AdminCodesForNC = GetJTParameter("AdminCodesForNC");
                    OkoPeriodType = GetJTParameter("OKOPeriodType");
                    ConfigType = GetJTParameter("ConfigType");
                    AgressoServerAdress = GetJTParameter("AgressoServerAdress");
                    NISServerAdress = GetJTParameter("NISServerAdress");
                    NISProgramPath = GetJTParameter("NISProgramPath");
                    // The null test leaves XLS in place when the ExcelExtension parameter is
                    // absent, because ToUpper would fail on null.
                    if (GetJTParameter("ExcelExtension") != null)
                    {
                        s_excelextension = GetJTParameter("ExcelExtension").ToUpper();
                    }
                    // These take the parameter text unchanged, so a missing parameter leaves null.
                    s_documentlistviewtype = GetJTParameter("DocumentDefaultViewType");
                    s_imagelistviewtype = GetJTParameter("ImageDefaultViewType");
                    s_wizardforfastop = GetJTParameter("WizardForFastOp");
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
                    // Convert.ToInt32 returns 0 for a null string, so a missing parameter gives 0.
                    // Only text that is not a number falls into the catch and gives 5. The same
                    // holds for the other level counts below.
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
                    // Area level from the code plan. EBL uses the equipment level count minus 5,
                    // so 8 levels give 3 and the fallback 5 gives 0. EBA and any unknown plan use
                    // 1, and TFM uses 3. ValidCodes builds per-level filters from level 1 up to
                    // this value, at most 5.
                    if (s_codeplanname == "EBL")
                    {
                        i_arealevel = i_noofequiplevels - 5;
                    }
                    else if (s_codeplanname == "EBA")
                    {
                        i_arealevel = 1;
                    }
                    else if (s_codeplanname == "TFM")
                    {
                        i_arealevel = 3;
                    }
                    else
                    {
                        i_arealevel = 1;
                    }
                    s_codeplannameadmin = GetJTParameter("AdminCodePlan");
                    // s_useoldjs is reused below for several unrelated parameters. Only UseOldJS =
                    // "N" sets b_xe, and only UseFormCache = "J" sets b_usecache.
                    string s_useoldjs = GetJTParameter("UseOldJS");
                    if (s_useoldjs == "N")
                    {
                        b_xe = true;
                    }
                    s_useoldjs = GetJTParameter("UseFormCache");
                    if (s_useoldjs == "J")
                    {
                        b_usecache = true;
                    }
                    s_defaultCostcentre = GetJTParameter("DefaultCostCentre");
                    s_partlystatus = GetJTParameter("PartlyStatus");
                    s_showwindowsasdialog = GetJTParameter("ShowAllWindowsAsDialog");
                    string s_myNameType = GetJTParameter("MyNameType");
                    // Person data is taken only when exactly one t146person row matches the login.
                    // With no row or several rows, the previous values stay, so myresourceid keeps
                    // "0" on a first start.
                    DataSet myDs = new DataSet();
                    sError = conn.GetDataSet(myDs, "t146person", "select person_k, person_t, avd, objectid from t146person where brukerid = '" + SqlText(JTUser) + "'");
                    if (sError != "OK") throw new DatabaseException(sError);
                    if (myDs.Tables[0].Rows.Count == 1)
                    {
                        s_myworkordercode = myDs.Tables[0].Rows[0][0].ToString();
                        myfullname = myDs.Tables[0].Rows[0][1].ToString();
                        mydepartment = myDs.Tables[0].Rows[0][2].ToString();
                        myresourceid = myDs.Tables[0].Rows[0][3].ToString();
                    }
                    // MyNameType decides MyName: OracleUser uses the login and JTPersonNavn the
                    // full name from t146person. Any other non-empty value leaves MyName
                    // unchanged, and a missing or empty parameter sets it to null.
                    if (s_myNameType != null && s_myNameType.Length > 0)
                    {
                        if (s_myNameType == "OracleUser")
                        {
                            s_myworkordername = JTUser;
                        }
                        else if (s_myNameType == "JTPersonNavn")
                        {
                            s_myworkordername = myfullname;
                        }
                        else if (s_myNameType == "JTPersonInit")
                        {
                        }
                    }
                    else
                    {
                        s_myworkordername = null;
                    }
                    // A missing or unknown DayOfWeek parameter falls back to Monday;
                    // CalendarWeekRule falls back to FirstFourDayWeek below.
                    s_useoldjs = GetJTParameter("DayOfWeek");
                    switch (s_useoldjs)
                    {
                        case "Monday": { DayOfWeek = DayOfWeek.Monday; break; }
                        case "Tuesday": { DayOfWeek = DayOfWeek.Tuesday; break; }
                        case "Wednesday": { DayOfWeek = DayOfWeek.Wednesday; break; }
                        case "Thursday": { DayOfWeek = DayOfWeek.Thursday; break; }
                        case "Friday": { DayOfWeek = DayOfWeek.Friday; break; }
                        case "Saturday": { DayOfWeek = DayOfWeek.Saturday; break; }
                        case "Sunday": { DayOfWeek = DayOfWeek.Sunday; break; }
                        default: { DayOfWeek = DayOfWeek.Monday; break; }
                    }
                    s_useoldjs = GetJTParameter("CalendarWeekRule");
                    switch (s_useoldjs)
                    {
                        case "FirstFullWeek": { CalendarWeekRule = CalendarWeekRule.FirstFullWeek; break; }
                        case "FirstDay": { CalendarWeekRule = CalendarWeekRule.FirstDay; break; }
                        default: { CalendarWeekRule = CalendarWeekRule.FirstFourDayWeek; break; }
                    }
                    // This flag, ImageInDB, CheckGuarantee, THBInDB and DocumentInDB compare with
                    // "true", while most of the job-order and integration flags below compare with
                    // "J". Any other text, including a missing parameter, gives false.
                    string s_usewindowspictureviewer = GetJTParameter("UseWindowsPictureViewer");
                    if (s_usewindowspictureviewer == "true")
                    {
                        b_showwindowsviewer = true;
                    }
                    else
                    {
                        b_showwindowsviewer = false;
                    }
                    // Images go to the database when ImageInDB is "true". Otherwise they are
                    // stored as files only if cLobEvents has an image path; with no path the code
                    // returns to database storage, so ImageInDB can end true even when the
                    // parameter asks otherwise.
                    s_usewindowspictureviewer = GetJTParameter("ImageInDB");
                    if (s_usewindowspictureviewer == "true")
                    {
                        ImageInDB = true;
                    }
                    else
                    {
                        ImageInDB = false;
                        if (LanviVan.cLobEvents.ImageDBPath == null || LanviVan.cLobEvents.ImageDBPath.Length == 0)
                        {
                            ImageFilePathInDB = false;
                            ImageInDB = true;
                        }
                        else
                        {
                            ImageFilePathInDB = true;
                        }
                    }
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
                    s_usewindowspictureviewer = GetJTParameter("CheckGuarantee");
                    if (s_usewindowspictureviewer == "true")
                    {
                        b_checkguarantee = true;
                    }
                    else
                    {
                        b_checkguarantee = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("UseSameWindowForList");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_usesamewindow = true;
                    }
                    else
                    {
                        b_usesamewindow = false;
                    }
                    // GetJTParameterBool accepts j, yes or true in any letter case, unlike the
                    // exact comparisons around it.
                    b_useimagesinlist = GetJTParameterBool("UseImagesInList");
                    // This only switches BrukSynkUtstyr off. Any value other than "N" leaves it as
                    // it was.
                    s_usewindowspictureviewer = GetJTParameter("BrukSynkUtstyr");
                    if (s_usewindowspictureviewer == "N")
                    {
                        BrukSynkUtstyr = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("AllowQuickPlan");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_allowquickplan = true;
                    }
                    else
                    {
                        b_allowquickplan = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("AllowQuickExecution");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_allowquickexecution = true;
                    }
                    else
                    {
                        b_allowquickexecution = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("AllowPartialExecution");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_allowpartialexecution = true;
                    }
                    else
                    {
                        b_allowpartialexecution = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("wowizdetailchecked");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_wowizdetailchecked = true;
                    }
                    else
                    {
                        b_wowizdetailchecked = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("wowizdetaildisabled");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_wowizdetaildisabled = true;
                    }
                    else
                    {
                        b_wowizdetaildisabled = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("AllowMultipleJobbspesK");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_allowmultiplejobbspes_k = true;
                    }
                    else
                    {
                        b_allowmultiplejobbspes_k = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("ForceExecutionInOrder");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_forceexecutioninorder = true;
                    }
                    else
                    {
                        b_forceexecutioninorder = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("AskUseTodaysDateInFutureAO");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_AskUseTodaysDateInFutureAO = true;
                    }
                    else
                    {
                        b_AskUseTodaysDateInFutureAO = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("NORLALIXAgresso");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_NORLALIXAgresso = true;
                    }
                    else
                    {
                        b_NORLALIXAgresso = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("AddInitialsEmail");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_addinitials = true;
                    }
                    else
                    {
                        b_addinitials = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("IDAINTadvanced");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_IDAINTAdvanced = true;
                    }
                    else
                    {
                        b_IDAINTAdvanced = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("NISOko");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_NISOko = true;
                    }
                    else
                    {
                        b_NISOko = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("WinMapLink");
                    // WinMapLink is true only for "J", like its neighbours.
                    WinMapLink = (s_usewindowspictureviewer == "J" ? true : false);
                    s_usewindowspictureviewer = GetJTParameter("SimulerResultat");
                    if (s_usewindowspictureviewer == "J")
                    {
                        b_SimulerResultat = true;
                    }
                    else
                    {
                        b_SimulerResultat = false;
                    }
                    s_usewindowspictureviewer = GetJTParameter("THBInDB");
                    if (s_usewindowspictureviewer == "true")
                    {
                        THBInDB = true;
                    }
                    else
                    {
                        THBInDB = false;
                    }
                    // Unlike images, a missing document path does not lead back to database
                    // storage: DocumentInDB and DocumentFilePathInDB both end false.
                    s_usewindowspictureviewer = GetJTParameter("DocumentInDB");
                    if (s_usewindowspictureviewer == "true")
                    {
                        DocumentInDB = true; 
                    }
                    else
                    {
                        DocumentInDB = false;
                        if (LanviVan.cLobEvents.DocumentDBPath == null || LanviVan.cLobEvents.DocumentDBPath.Length == 0)
                        {
                            DocumentFilePathInDB = false; 
                        }
                        else
                        {
                            DocumentFilePathInDB = true;
                        }
                    }
                    // UseTreeForCodes and, further down, ShowObjectURLInExplorer accept either
                    // "Yes" or "true".
                    s_usewindowspictureviewer = GetJTParameter("UseTreeForCodes");
                    if (s_usewindowspictureviewer == "Yes" || s_usewindowspictureviewer == "true")
                    {
                        b_usetreeforcodes = true;
                    }
                    else
                    {
                        b_usetreeforcodes = false;
                    }
                    // The string settings below fall back to their defaults when the parameter is
                    // missing or only whitespace. Otherwise the text is stored as given, without
                    // trimming.
                    s_usewindowspictureviewer = GetJTParameter("ContinuousPageNumbering");
                    if (s_usewindowspictureviewer == null || s_usewindowspictureviewer.Trim() == String.Empty)
                    {
                        s_continuospagenumbering = "false";
                    }
                    else
                    {
                        s_continuospagenumbering = s_usewindowspictureviewer;
                    }

                    s_usewindowspictureviewer = GetJTParameter("eDOCS");
                    if (s_usewindowspictureviewer == null || s_usewindowspictureviewer.Trim() == String.Empty)
                    {
                        s_edocs = "N";
                    }
                    else
                    {
                        s_edocs = s_usewindowspictureviewer;
                    }
                    s_usewindowspictureviewer = GetJTParameter("UseFilenameAsDocname");
                    if (s_usewindowspictureviewer == null || s_usewindowspictureviewer.Trim() == String.Empty)
                    {
                        s_usefilenameasdocname = "N";
                    }
                    else
                    {
                        s_usefilenameasdocname = s_usewindowspictureviewer;
                    }
                    s_usewindowspictureviewer = GetJTParameter("UseFilenameAsImagename");
                    if (s_usewindowspictureviewer == null || s_usewindowspictureviewer.Trim() == String.Empty)
                    {
                        s_usefilenameasimagename = "N";
                    }
                    else
                    {
                        s_usefilenameasimagename = s_usewindowspictureviewer;
                    }
                    s_usewindowspictureviewer = GetJTParameter("eDOCS_HTTP_Link");
                    if (s_usewindowspictureviewer == null || s_usewindowspictureviewer.Trim() == String.Empty)
                    {
                        s_eDOCS_HTTP_Link = string.Empty;
                    }
                    else
                    {
                        s_eDOCS_HTTP_Link = s_usewindowspictureviewer;
                    }
                    s_usewindowspictureviewer = GetJTParameter("UseCodeAndName");
                    if (s_usewindowspictureviewer == null || s_usewindowspictureviewer.Trim() == String.Empty)
                    {
                        s_usecodeandname = "3";
                    }
                    else
                    {
                        s_usecodeandname = s_usewindowspictureviewer;
                    }
                    s_usewindowspictureviewer = GetJTParameter("ShowObjectURLInExplorer");
                    if (s_usewindowspictureviewer == "Yes" || s_usewindowspictureviewer == "true")
                    {
                        b_showobjecturlinexplorer = true;
                    }
                    else
                    {
                        b_showobjecturlinexplorer = false;
                    }
                    // Saving the logon locally is only switched off here. If the parameter allows
                    // it, SaveLogon keeps its current value, which starts as false.
                    s_usewindowspictureviewer = GetJTParameter("AllowSaveLogonLocally");
                    if (!(s_usewindowspictureviewer == "Yes") && !(s_usewindowspictureviewer == "true"))
                    {
                        SaveLogon = false;
                    }
                    // t131moduler lists the modules of this database. CheckOneModule looks a name
                    // up there before it checks the user's privilege column.
                    sError = conn.GetDataSet(startdata, "t131moduler", "select modul from t131moduler");
                    if (sError != "OK") throw new DatabaseException(sError);
                    string sUserQuery = "";
                    // The user row is found case-insensitively by upper-casing both sides, with
                    // SqlText doubling any quote in the name.
                    sUserQuery = "select * from t11bruker where upper(brukerid) = '" + SqlText(sUsername.ToUpper()) + "'";
                    sError = conn.GetDataSet(startdata, "t11bruker", sUserQuery);
                    if (sError != "OK") throw new DatabaseException(sError);
                    if (startdata.Tables["t11bruker"].Rows.Count == 0)
                    {
                        // With no username given, the database's own login name (system_user on
                        // SQL Server, user from dual elsewhere) becomes JTUser, and the query is
                        // rebuilt for it. This uses ActiveDatabase.DatabaseHandler rather than
                        // conn, and the rebuilt query runs only in the prefix branch below.
                        if (sUsername == null || sUsername.Length == 0)
                        {
                            string sUser = "";
                            if (DBProvider == "SQLServer")
                            {
                                sError = ActiveDatabase.DatabaseHandler.GetText("select system_user", ref sUser);
                            }
                            else
                            {
                                sError = ActiveDatabase.DatabaseHandler.GetText("select user from dual", ref sUser);
                            }
                            if (sError == "OK")
                            {
                                jtuser = sUser;
                                sUserQuery = "select * from t11bruker where upper(brukerid) = '" + SqlText(jtuser.ToUpper()) + "'";
                            }
                        }
                        // When an OS_AUTHENT_PREFIX parameter exists, the query is run again with
                        // that prefix removed from its text, so a login carrying the prefix finds
                        // the user row stored without it. Example: with prefix "PFX_", the login
                        // "PFX_USER1" looks up "USER1". The Replace applies to the whole SQL
                        // string and is case-sensitive.
                        string sOsAuthentPrefix = GetJTParameter("OS_AUTHENT_PREFIX");
                        if (sOsAuthentPrefix != null)
                        {
                            sError = conn.GetDataSet(startdata, "t11bruker", sUserQuery.Replace(sOsAuthentPrefix, ""));
                            if (sError != "OK") throw new DatabaseException(sError);
                            // SQL Server with OS authentication falls back to the DBO row when the
                            // login still does not match exactly one row, and JTUser becomes
                            // "DBO".
                            if (DBProvider == "SQLServer" && UseOsAuthentication)
                            {
                                if (startdata.Tables["t11bruker"].Rows.Count != 1)
                                {
                                    sError = conn.GetDataSet(startdata, "t11bruker", "select * from t11bruker where upper(brukerid) = 'DBO'");
                                    if (sError != "OK") throw new DatabaseException(sError);
                                    jtuser = "DBO";
                                }
                            }
                        }
                        else if (DBProvider == "SQLServer" && UseOsAuthentication)
                        {
                            if (startdata.Tables["t11bruker"].Rows.Count != 1)
                            {
                                sError = conn.GetDataSet(startdata, "t11bruker", "select * from t11bruker where upper(brukerid) = 'DBO'");
                                if (sError != "OK") throw new DatabaseException(sError);
                                jtuser = "DBO";
                            }
                        }                            
                    }
                    // Exactly one user row is required. The thrown text is a message key name and
                    // reaches startdataok unchanged.
                    if (startdata.Tables["t11bruker"].Rows.Count != 1)
                    {
                        throw new DatabaseException("DBEMISSINGUSERINFO");
                    }
                    else
                    {
                        // Status "I" stops loading. A non-owner gets the message in startdataok;
                        // for the owner, the catch below switches to update mode and shows it.
                        if (UserSetup.Tables["t11bruker"].Rows[0]["status"].ToString() == "I")
                        {
                            throw new DatabaseException("This user is not active - can not start the application");
                        }
                        // Only "J" sets the flag; any other value, including empty, clears it.
                        userMustChangePassword = (UserSetup.Tables["t11bruker"].Rows[0]["usermustchangepassword"].ToString() == "J");
                        i_userimage = UserSetup.Tables["t11bruker"].Rows[0]["userimage"].ToString();
                        s_debug = UserSetup.Tables["t11bruker"].Rows[0]["debug"].ToString();
                        // Debug column: "C" turns the form cache on and "J" turns it off. Other
                        // values leave the flag that UseFormCache set.
                        if (s_debug == "C")
                        {
                            b_usecache = true;
                        }
                        else if (s_debug == "J")
                        {
                            b_usecache = false;
                        }
                        // Interim value; the sprak column replaces it a few lines further down.
                        s_userlanguage = "Norwegian";
                        string usDOCfolder = UserSetup.Tables["t11bruker"].Rows[0]["samlemapper"].ToString();
                        // These columns only switch flags on, for "Y" in samlemapper and "J" in
                        // the *_priv columns. An empty or other value leaves the static flag as it
                        // was.
                        if (usDOCfolder.Length > 0)
                        {
                            if (usDOCfolder == "Y")
                            {
                                b_showObjFolders = true;
                            }
                        }
                        usDOCfolder = UserSetup.Tables["t11bruker"].Rows[0]["createjob_priv"].ToString();
                        if (usDOCfolder.Length > 0)
                        {
                            if (usDOCfolder == "J")
                            {
                                b_usercreatejob = true;
                            }
                        }
                        usDOCfolder = UserSetup.Tables["t11bruker"].Rows[0]["movejob_priv"].ToString();
                        if (usDOCfolder.Length > 0)
                        {
                            if (usDOCfolder == "J")
                            {
                                b_usermovejob = true;
                            }
                        }
                        usDOCfolder = UserSetup.Tables["t11bruker"].Rows[0]["planjob_priv"].ToString();
                        if (usDOCfolder.Length > 0)
                        {
                            if (usDOCfolder == "J")
                            {
                                b_userplanjob = true;
                            }
                        }
                        usDOCfolder = UserSetup.Tables["t11bruker"].Rows[0]["closejob_priv"].ToString();
                        if (usDOCfolder.Length > 0)
                        {
                            if (usDOCfolder == "J")
                            {
                                b_userclosejob = true;
                            }
                        }
                        usDOCfolder = UserSetup.Tables["t11bruker"].Rows[0]["permitstart_priv"].ToString();
                        if (usDOCfolder.Length > 0)
                        {
                            if (usDOCfolder == "J")
                            {
                                b_userpermitstart = true;
                            }
                        }
                        usDOCfolder = UserSetup.Tables["t11bruker"].Rows[0]["permitend_priv"].ToString();
                        if (usDOCfolder.Length > 0)
                        {
                            if (usDOCfolder == "J")
                            {
                                b_userpermitend = true;
                            }
                        }
                        // Defaults apply when the columns are empty: language Norsk, report path
                        // the temp path, and report file type PDF.
                        s_userlanguage = UserSetup.Tables["t11bruker"].Rows[0]["sprak"].ToString();
                        if ((s_userlanguage == null || s_userlanguage.Length == 0))
                        {
                            s_userlanguage = "Norsk";
                        }
                        jtreportpath = UserSetup.Tables["t11bruker"].Rows[0]["repfilename"].ToString();
                        if ((jtreportpath == null || jtreportpath.Length == 0))
                        {
                            jtreportpath = jttemppath;
                        }
                        jtreportfiletype = UserSetup.Tables["t11bruker"].Rows[0]["repfiletype"].ToString();
                        if ((jtreportfiletype == null || jtreportfiletype.Length == 0))
                        {
                            jtreportfiletype = "PDF";
                        }
                        // Suffix, culture and date format are set in the same order the
                        // UserLanguage setter uses.
                        SetLangSuffix();
                        cJTApplicationText.SetCulture(s_langsuffix);
                        s_langdateformat = CommonLibraries.ApplicationResources.ApplicationResources.LanguageDateFormat;
                        // The viewer in the user row overrides the UseWindowsPictureViewer
                        // parameter. "JT" chooses the built-in viewer, any other non-empty value
                        // chooses Windows, and an empty column keeps the parameter's choice.
                        string viewer = UserSetup.Tables["t11bruker"].Rows[0]["pictureviewer"].ToString();
                        if ((viewer != null && viewer.Length > 0))
                        {
                            if (viewer == "JT")
                            {
                                b_showwindowsviewer = false;
                            }
                            else
                            {
                                b_showwindowsviewer = true;
                            }
                        }
                        // The department comes from the first matching row for the upper-cased
                        // login. With no row, suserdep becomes null.
                        sError = conn.GetDataSet(startdata, "t146person", "select avd from t146person where brukerid = '" + SqlText(jtuser.ToUpper()) + "'");
                        if (sError != "OK") throw new DatabaseException(sError);
                        if (startdata.Tables["t146person"].Rows.Count > 0)
                            suserdep = startdata.Tables["t146person"].Rows[0]["avd"].ToString().ToUpper();
                        else
                            suserdep = null;
                    }
                    // The area and department filters depend on i_arealevel and JTUser, both set
                    // above, so this call must come after them.
                    UpdateValidAreaCodes(conn);
                    // Callers without a user interface pass isGUI false, which skips loading the
                    // dictionary files.
                    if (isGUI)
                    {
                        AddDictionary();
                    }
                }
            }
            catch (DatabaseException ex)
            {
                // The owner is not refused here. A database error switches to update mode and is
                // shown in a message box, and StartDataOK still reads "OK". Other users get the
                // message in startdataok, and the caller has to stop them.
                if (JTUser.ToUpper() == DBOwner.ToUpper())
                {
                    JTAppType = "ISYDravoRiaDBUpdate";
                    cUserMessage.ShowMessage(ex.DatabaseMessage);
                }
                else
                {
                    this.startdataok = ex.DatabaseMessage;
                }
            }
            catch (Exception e)
            {
                // For other exceptions, a non-owner gets the INVALIDSTARTDATA text followed by the
                // stack trace.
                if (JTUser.ToUpper() == DBOwner.ToUpper())
                {
                    JTAppType = "ISYDravoRiaDBUpdate";
                    cUserMessage.ShowMessage(e.Message);
                }
                else
                {
                    this.startdataok =cJTApplicationText.GetApplicationText("INVALIDSTARTDATA") + "Stacktrace: " + e.StackTrace;
                }
            }
        }

        /// <summary>
        /// Rebuilds the area filters for the current user: category U at four levels (All, Slett,
        /// Skriv, Les), then books under category D and admin codes. Because each U call rewrites
        /// validlevels, the per-level filters that remain are those of the last call, Les.
        /// Departments come last, and ValidDep keeps a filter that already exists.
        /// </summary>
        public static void UpdateValidAreaCodes(DatabaseHandler conn)
        {
            svalidareas = ValidCodes(conn, "U", "All");
            svalidareas_slett = ValidCodes(conn, "U", "Slett");
            svalidareas_skriv = ValidCodes(conn, "U", "Skriv");
            svalidareas_les = ValidCodes(conn, "U", "Les");
            svalidareas_book = ValidCodes(conn, "D", "All");
            svalidareas_adm = ValidCodes(conn, "ADM", "All");
            if (svalidareas != "(1 = 1)")
            {
                svalidplanttreeobjects = GetObjectTreeAreas(conn, "U");
            }
            ValidDep(conn);
        }
        #endregion
        #region Area Separators
        /// <summary>
        /// Level 1 has no separator. Levels 2 to 5 read sSeparators, and every other level,
        /// including 0 and negative values, gets ".".
        /// </summary>
        public static string Separators(string sCategori, int iLevel)
        {
            if (iLevel == 1)
            {
                return "";
            }
            else if ((iLevel > 1) && (iLevel < 6))
            {
                return sSeparators[iLevel];
            }
            return ".";
        }
        #endregion
        #region Users setup
        public static DataSet UserSetup
        {
            // Same DataSet as startdata. It is replaced on each construction and is null before
            // the first one.
            get { return startdata; }
        }
        #endregion
        #region Role routines
        /// <summary>
        /// Returns "J" for the owner without reading the row; otherwise it returns the rol_sup
        /// column, which needs a loaded user row.
        /// </summary>
        public static string RoleRoutines()
         {
            if (JTUser.ToLower() == DBOwner.ToLower())
            {
                return "J";
            }
            else
            {
                return startdata.Tables["t11bruker"].Rows[0]["rol_sup"].ToString(); 
            }
         }
        #endregion
        #region Role Profile
        /// <summary>
        /// Returns the brukerrolle column and throws if no user row has been loaded.
        /// </summary>
        public static string UserProfile()
        {
            return startdata.Tables["t11bruker"].Rows[0]["brukerrolle"].ToString();
        }
        #endregion
        #region Module priv
        /// <summary>
        /// A semicolon-separated list is evaluated as AND. Names are checked left to right through
        /// CheckOneModule, and the first false ends the loop with false; an empty trailing piece is
        /// ignored. Example: "JOBBORDRE;!PARAM_NISOko" is true only when the user has JOBBORDRE and
        /// the NISOko parameter is not yes, Y, J or JA. A text made only of separators, such as
        /// ";", gives true because CheckOneModule("") is true.
        /// </summary>
        public static bool CheckModule(string modul_in)
        {
            bool b_result = false;
            if (modul_in.Contains(";"))
            {
                bool b_endret = true;
                bool b_ferdig = false;
                string r = modul_in;
                while (!b_ferdig)
                {
                    if (r.Contains(";"))
                    {
                        int i = r.IndexOf(";");
                        b_endret = CheckOneModule(r.Substring(0, i));
                        if (!b_endret)
                        {
                            b_ferdig = true;
                        }
                        r = r.Substring(i + 1);
                    }
                    else
                    {
                        if (r.Length > 0)
                        {
                            b_endret = CheckOneModule(r);
                            b_ferdig = true;
                        }
                        else
                        {
                            b_ferdig = true;
                        }
                    }
                }
                b_result = b_endret;
            }
            else
            {
                b_result = CheckOneModule(modul_in);
            }
            return b_result;
        }
        /// <summary>
        /// Superusers (rol_sup), rol_inns users and the owner, found through the brukerid column,
        /// pass every module. Otherwise the module name selects a privilege column of t11bruker;
        /// several modules share one column, so FMEA, HAZOP and ROS all use rcm. Access means the
        /// column exists and holds anything except "Ingen" or an empty value.
        /// </summary>
        public static bool CheckUserModule(string s_module_in)
        {
            if (startdata.Tables["t11bruker"].Rows[0]["rol_sup"].ToString() == "J" 
                || startdata.Tables["t11bruker"].Rows[0]["rol_inns"].ToString() == "J"
                || startdata.Tables["t11bruker"].Rows[0]["brukerid"].ToString().ToUpper() == DBOwner.ToUpper())
            {
                return true;
            }
            string s_privfield = "utstyr";
            switch (s_module_in)
            {
                case "ADMKODER": { s_privfield = "utstyr"; break; }
                case "ANMODNING": { s_privfield = "lager"; break; }
                case "AVTALER": { s_privfield = "dokument"; break; }
                case "BOKER": { s_privfield = "dokument"; break; }
                case "BUDSJETT": { s_privfield = "utstyr"; break; }
                case "CURRENCY": { s_privfield = "utstyr"; break; }
                case "DOKUMENT_AVANSERT": { s_privfield = "dokument"; break; }
                case "EIENDOM": { s_privfield = "utstyr"; break; }
                case "FEIL": { s_privfield = "feilrapp"; break; }
                case "FMEA": { s_privfield = "rcm"; break; }
                case "FMECA": { s_privfield = "rcm"; break; }
                case "FORECAST_TEMP": { s_privfield = "jobordre"; break; }
                case "HAZOP": { s_privfield = "rcm"; break; }
                case "IDAINT": { s_privfield = "dokument"; break; }
                case "INDIVID": { s_privfield = "utstyr"; break; }
                case "INITIATIVE": { s_privfield = "vedlikehold"; break; }
                case "JOBBESTILLING": { s_privfield = "bestilling"; break; }
                case "JOBBORDRE": { s_privfield = "jobordre"; break; }
                case "JOBBRESSURS": { s_privfield = "jobordre"; break; }
                case "JOBBSPES": { s_privfield = "jobspes"; break; }
                case "KONSEPT": { s_privfield = "jobspes"; break; }
                case "KORRESPONDANSE": { s_privfield = "korrespond"; break; }
                case "LEVERANDOR": { s_privfield = "lager"; break; }
                case "OUTLOOK": { s_privfield = "dokument"; break; }
                case "RCMKOSTNADER": { s_privfield = "rcm"; break; }
                case "RELATERTEJOBBER": { s_privfield = "jobordre"; break; }
                case "RESERVEDEL": { s_privfield = "lager"; break; }
                case "RESERVEDELSBESTILLING": { s_privfield = "lager"; break; }
                case "RESSURS": { s_privfield = "jobordre"; break; }
                case "REVISJON": { s_privfield = "dokument"; break; }
                case "ROS": { s_privfield = "rcm"; break; }
                case "SHAREPOINT": { s_privfield = "dokument"; break; }
                case "SJA": { s_privfield = "jobordre"; break; }
                case "SJEKKLISTER": { s_privfield = "jobordre"; break; }
                case "SKJEMAER": { s_privfield = "jobordre"; break; }
                case "SPESIALVERKTOY": { s_privfield = "lager"; break; }
                case "SUPPORT_OLD": { s_privfield = "support"; break; }
                case "MOTTAK": { s_privfield = "support"; break; }
                case "TEKOK": { s_privfield = "utstyr"; break; }
                case "TELLER": { s_privfield = "jobordre"; break; }
                case "TILSTANDSDATA": { s_privfield = "jobordre"; break; }
                case "TIMEREG": { s_privfield = "timereg"; break; }
                case "UTFORTARBEID": { s_privfield = "jobordre"; break; }
                case "CPRO": { s_privfield = "renhold"; break; }
                case "RENHOLD": { s_privfield = "renhold"; break; }
                case "ENKELTFAKTURA": { s_privfield = "utleie"; break; }
                case "AVREGNING": { s_privfield = "utleie"; break; }
                case "REGULERING": { s_privfield = "utleie"; break; }
                case "UTEANLEGG": { s_privfield = "eba"; break; }
                case "GJENGSLEIE": { s_privfield = "utleie"; break; }
                // A module without a mapping is checked against a column named like the module in
                // lower case, and a missing column gives false.
                default: { s_privfield = s_module_in.ToLower(); break; }
            }
            return startdata.Tables["t11bruker"].Columns.Contains(s_privfield)
                && (startdata.Tables["t11bruker"].Rows[0][s_privfield].ToString() != "Ingen"
                &&  startdata.Tables["t11bruker"].Rows[0][s_privfield].ToString() != "");
        }
        #endregion
        #region Login
        /// <summary>
        /// Evaluates one module condition. Null or empty is true, and a leading "!" negates the
        /// result for names longer than one character. PARAM_&lt;name&gt; is true when that
        /// parameter is YES, Y, J or JA in any case; PARAM_SQLServerDatabase instead tests the
        /// provider. ADMIN needs rol_sup, rol_kod or the owner. Any other name must appear in
        /// t131moduler and pass CheckUserModule. With startdata null, names in that last group are
        /// true.
        /// </summary>
        public static bool CheckOneModule(string modul_in)
        {
            bool b_result = false;
            string s_modul = modul_in;
            bool b_not = false;
            if (s_modul == null || s_modul.Length == 0)
            {
                b_result = true;
            }
            else
            {
                if (s_modul.Length > 1)
                {
                    if (s_modul.Substring(0, 1) == "!")
                    {
                        s_modul = s_modul.Substring(1);
                        b_not = true;
                    }
                }
                // The prefix must be at position 0 and followed by at least one character, so
                // "PARAM_" alone falls through to the later tests.
                if (s_modul.IndexOf("PARAM_") == 0 && s_modul.Length > 6)
                {
                    string s_par = s_modul.Substring(6);
                    string temppar = GetJTParameter(s_par);
                    if (temppar != null && temppar.Length > 0)
                    {
                        temppar = temppar.ToUpper();
                    }
                    if ((temppar == "YES") || (temppar == "Y") || (temppar == "J") || (temppar == "JA"))
                    {
                        b_result = true;
                    }
                    if (s_par == "SQLServerDatabase")
                    {
                        b_result = (DBProvider == "SQLServer");
                    }
                }
                else if (s_modul == "ADMIN")
                {
                    if (startdata.Tables["t11bruker"].Rows[0]["rol_sup"].ToString() == "J"
                         || startdata.Tables["t11bruker"].Rows[0]["rol_kod"].ToString() == "J"
                         || startdata.Tables["t11bruker"].Rows[0]["brukerid"].ToString().ToUpper() == DBOwner.ToUpper())
                    {
                        b_result = true;
                    }
                }
                else if (startdata != null)
                {
                    // A module not listed in t131moduler gives false even for a superuser, because
                    // CheckUserModule is never reached.
                    if (startdata.Tables["t131moduler"] != null
                        && startdata.Tables["t131moduler"].Select("modul='" + SqlText(s_modul) + "'").Length != 0)
                    {
                        b_result = CheckUserModule(s_modul);
                    }
                }
                else
                {
                    b_result = true;
                }
                if (b_not)
                {
                    b_result = !b_result;
                }
            }
            return b_result;
        }
        /// <summary>
        /// Decides whether a module is shown. An empty name is shown; ADMIN needs rol_sup or
        /// rol_kod; everything else goes to CheckSelectPriv with the name used as a privilege
        /// column. Row 0 of t11bruker is read first, so a loaded user row is needed even for the
        /// empty case.
        /// </summary>
        public static bool CheckShowModule(string modul)
        {
            bool b_result = false;
            DataRow dr_userroles = startdata.Tables["t11bruker"].Rows[0];
            if (modul == null || modul.Length == 0)
            {
                b_result = true;
            }
            else if (modul == "ADMIN")
            {
                if (CheckIfAdmin() || dr_userroles["rol_kod"].ToString() == "J")
                {
                    b_result = true;
                }
            }
            else
            {
                b_result = CheckSelectPriv(modul);
            }
            return b_result;
        }
        /// <summary>
        /// Read access. With no startdata everything is allowed, and with no user row only
        /// ConvertApp allows it. Otherwise rol_sup or rol_inns allow every module, and rol_kod
        /// allows only "koder". Other users need Les, Skriv, Slett or SEgne in the column named by
        /// the module; a missing column gives false.
        /// </summary>
        public static bool CheckSelectPriv(string module)
        {
            bool b_result = false;
            if(startdata != null)
            {
                if(startdata.Tables["t11bruker"] != null && startdata.Tables["t11bruker"].Rows.Count > 0)
                {
                    DataRow dr_userroles = startdata.Tables["t11bruker"].Rows[0];
                    if (dr_userroles["rol_sup"].ToString() == "J")
                    {
                        b_result = true;
                    }
                    else if (dr_userroles["rol_kod"].ToString() == "J" && module == "koder")
                    {
                        b_result = true;
                    }
                    else if (dr_userroles["rol_inns"].ToString() == "J")
                    {
                        b_result = true;
                    }
                    else
                    {
                        if (dr_userroles.Table.Columns.Contains(module)
                            && (dr_userroles[module].ToString() == "Les"
                               || dr_userroles[module].ToString() == "Skriv"
                               || dr_userroles[module].ToString() == "Slett"
                               || dr_userroles[module].ToString() == "SEgne"))
                        {
                            b_result = true;
                        }
                    }                
                }
                else
                {
                    if (ConvertApp)
                    {
                        b_result = true;
                    }
                }
            }
            else
            {
                b_result = true;
            }
            return b_result;
        }
        /// <summary>
        /// Write access. "brukere" is reserved for the owner, and "NULL" always passes. Under app
        /// type ISYPark, every module name is replaced by the PRK column. rol_sup allows all and
        /// rol_kod allows only "koder". Otherwise Skriv, Slett or SEgne in the module column allow
        /// it, and "koder" never passes on column values. The DataRow indexer throws
        /// ArgumentException when the module has no column. Without a user row only ConvertApp
        /// allows updates.
        /// </summary>
        public static bool CheckUpdatePriv(string modul_in)
        {
            bool b_result = false;
            string modul = modul_in;
            if (modul == "brukere")
            {
                if (JTUser.ToLower() == DBOwner.ToLower())
                {
                    b_result = true;
                }
            }
            else if (modul == "NULL")
            {
                b_result = true;
            }
            else if (startdata != null && startdata.Tables["t11bruker"] != null && startdata.Tables["t11bruker"].Rows.Count > 0)
            {
                DataRow dr_userroles = startdata.Tables["t11bruker"].Rows[0];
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
                if (dr_userroles["rol_sup"].ToString() == "J")
                {
                    b_result = true;
                }
                else if (dr_userroles["rol_kod"].ToString() == "J" && modul == "koder")
                {
                    b_result = true;
                }
                else if (modul != "koder" && (dr_userroles[modul].ToString() == "Skriv" || dr_userroles[modul].ToString() == "Slett" || dr_userroles[modul].ToString() == "SEgne"))
                {
                    b_result = true;
                }
            }
            else if (ConvertApp)
            {
                b_result = true;
            }
            return b_result;
        }
        /// <summary>
        /// Delete access needs rol_sup or exactly Slett in the module column; SEgne, which
        /// CheckDeleteUserObjectPriv accepts, is not enough here. "NULL" passes, ISYPark maps every
        /// name to PRK as in CheckUpdatePriv, and ConvertApp allows deletes when no user row is
        /// loaded.
        /// </summary>
        public static bool CheckDeletePriv(string modul_in)
        {
            string modul = modul_in;
            if (modul == "NULL")
            {
                return true;
            }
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

            bool b_result = false;
            if (startdata != null && startdata.Tables["t11bruker"] != null && startdata.Tables["t11bruker"].Rows.Count > 0)
            {
                DataRow dr_userroles = startdata.Tables["t11bruker"].Rows[0];
                if (dr_userroles["rol_sup"].ToString() == "J")
                {
                    b_result = true;
                }
                else if (dr_userroles[modul].ToString() == "Slett")
                {
                    b_result = true;
                }
            }
            else if (ConvertApp)
            {
                b_result = true;
            }
            return b_result;
        }
        /// <summary>
        /// Delete check that accepts Slett or SEgne in the column, or rol_sup. Unlike
        /// CheckDeletePriv it has no "NULL" or ISYPark handling and needs a loaded user row.
        /// </summary>
        public static bool CheckDeleteUserObjectPriv(string modul)
        {
            bool b_result = false;
            DataRow dr_userroles = startdata.Tables["t11bruker"].Rows[0];
            if (dr_userroles["rol_sup"].ToString() == "J")
            {
                b_result = true;
            }
            else if (dr_userroles[modul].ToString() == "Slett" || dr_userroles[modul].ToString() == "SEgne")
            {
                b_result = true;
            }
            return b_result;
        }
        /// <summary>
        /// Admin here means rol_sup = "J" only; the owner name is not considered.
        /// </summary>
        public static bool CheckIfAdmin()
        {
            bool b_result = false;
            if (startdata.Tables["t11bruker"].Rows[0]["rol_sup"].ToString() == "J")
            {
                b_result = true;
            }
            return b_result;
        }
        /// <summary>
        /// Superusers report "Slett", the value the delete checks look for. Everyone else gets the
        /// column text unchanged, which may be empty.
        /// </summary>
        public static string GetPrivText(string modul)
        {
            string s_result = "Ingen";
            DataRow dr_userroles = startdata.Tables["t11bruker"].Rows[0];
            if (dr_userroles["rol_sup"].ToString() == "J")
            {
                s_result = "Slett";
            }
            else
            {
                s_result = dr_userroles[modul].ToString();
            }
            return s_result;

        }
        #endregion
        #region Explorer Folder setup
        /// <summary>
        /// Joins the explorer settings into one string: direction, list details, icon size and
        /// sorting, then the thirteen show flags in field order. With the defaults this gives
        /// "HJSNA" followed by thirteen "J".
        /// </summary>
        public static string ExplorerSetup()
        {
            return (s_toolbardirection + s_listdetails + s_iconsize + s_sorting +
                    s_showjobs + s_showestimated + s_showdefects + s_showconditions + s_showdocuments + s_showrcm + s_showarticle + s_showrcmdetails + s_showresources + s_showworkorders + s_showhistory + s_showorders + s_showrelobj);
        }
        /// <summary>
        /// Maps a folder type to a show flag. IMAGES follows documents, the _ACC variants follow
        /// their base flags, and JP, JOBPLAN and JOBSPEC follow jobs. Any other type is shown.
        /// </summary>
        public static bool ShowFolder(string s_foldertype)
        {
            if (s_foldertype == "IMAGES")
            {
                if (s_showdocuments == "J") return true;
                else return false;
            }
            else if (s_foldertype == "DEFECTS")
            {
                if (s_showdefects == "J") return true;
                else return false;
            }
            else if (s_foldertype == "ORDERS")
            {
                if (s_showorders == "J") return true;
                else return false;
            }
            else if (s_foldertype == "WORKORDERS")
            {
                if (s_showworkorders == "J") return true;
                else return false;
            }
            else if (s_foldertype == "ORDERS_ACC")
            {
                if (s_showorders == "J") return true;
                else return false;
            }
            else if (s_foldertype == "WORKO_ACC")
            {
                if (s_showworkorders == "J") return true;
                else return false;
            }
            else if (s_foldertype == "HISTORY")
            {
                if (s_showhistory == "J") return true;
                else return false;
            }
            else if (s_foldertype == "HIST_ACC")
            {
                if (s_showhistory == "J") return true;
                else return false;
            }
            else if (s_foldertype == "JP" || s_foldertype == "JOBPLAN")
            {
                if (s_showjobs == "J") return true;
                else return false;
            }
            else if (s_foldertype == "CONDITIONS")
            {
                if (s_showconditions == "J") return true;
                else return false;
            }
            else if (s_foldertype == "JOBSPEC")
            {
                if (s_showjobs == "J") return true;
                else return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
        #region Get jtparameter
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal or a
        /// DataTable.Select filter; for example a'b becomes a''b. Null is returned as null.
        /// </summary>
        private static string SqlText(string s_value)
        {
            if (s_value == null) return null;
            return s_value.Replace("'", "''");
        }
        /// <summary>
        /// Reads one parameter value. When s_debug is "J" or startdata does not exist yet, it
        /// queries the database each time. Otherwise it searches the cached jtparameters table and
        /// returns null when the name is absent. The cached path needs that table in startdata, and
        /// the constructor loads it only outside update mode.
        /// </summary>
        public static string GetJTParameter(string paramname)
        {
            if (s_debug == "J" || startdata == null)
            {
                return HelpClasses.GetDBText("select parametervalue from jtparameters where parametername = '" + SqlText(paramname) + "'").ToString();
            }
            else
            {
                DataRow[] selDr = startdata.Tables["jtparameters"].Select("parametername = '" + SqlText(paramname) + "'");
                if (selDr.Length > 0)
                {
                    return selDr[0]["parametervalue"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion
        #region Get jtparameter
        /// <summary>
        /// Same lookup as GetJTParameter, followed by int.Parse. A missing name leaves null and
        /// int.Parse throws ArgumentNullException; non-numeric text throws FormatException. Callers
        /// that want a default must catch.
        /// </summary>
        public static int GetParameterAsInt(string paramname)
        {
            string s_par = null;
            if (s_debug == "J" || startdata == null)
            {
                s_par = HelpClasses.GetDBText("select parametervalue from jtparameters where parametername = '" + SqlText(paramname) + "'").ToString();
            }
            else
            {
                DataRow[] selDr = startdata.Tables["jtparameters"].Select("parametername = '" + SqlText(paramname) + "'");
                if (selDr.Length > 0)
                {
                    s_par = selDr[0]["parametervalue"].ToString();
                }
            }
            return int.Parse(s_par);
        }
        #endregion
		#region Test if Boolean paramer is set
        /// <summary>
        /// j, yes and true count as set, compared after ToLower. A name missing from the cached
        /// table gives false.
        /// </summary>
        public static bool GetJTParameterBool(string paramname)
        {
            string s_par;
            if (s_debug == "J" || startdata == null)
            {
                s_par = HelpClasses.GetDBText("select parametervalue from jtparameters where parametername = '" + SqlText(paramname) + "'").ToString().ToLower();
                if (s_par == "j" || s_par == "yes" || s_par == "true")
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
                DataRow[] selDr = startdata.Tables["jtparameters"].Select("parametername = '" + SqlText(paramname) + "'");
                if (selDr.Length > 0)
                {
                    s_par = selDr[0]["parametervalue"].ToString().ToLower();
                    if (s_par == "j" || s_par == "yes" || s_par == "true")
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
        }
        #endregion
        #region Admin Departments
        /// <summary>
        /// Builds the department filters once. The wrapping parentheses make svaliddepartments
        /// non-empty, so later calls change nothing. The owner gets "(1 = 1)". Other users get one
        /// jobbkat_k equality per t122bruk_a row, joined by or, and the _both form also matches
        /// utf_avd. Example: rows A and B give "(jobbkat_k = 'A' or jobbkat_k = 'B')" and
        /// "(jobbkat_k = 'A' or utf_avd = 'A' or jobbkat_k = 'B' or utf_avd = 'B')". Errors are
        /// shown in a message box.
        /// </summary>
        private static void ValidDep(DatabaseHandler conn)
        {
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
                        conn.GetDataTable(dt, "select jobbkat_k from t122bruk_a where brukerid = '" + SqlText(JTUser) + "'");
                        if (dt.Rows.Count > 0)
                        {
                            int i = 1;
                            foreach (DataRow dr in dt.Rows)
                            {
                                svaliddepartments = svaliddepartments + "jobbkat_k = '" + SqlText(dr["jobbkat_k"].ToString()) +"'";
                                svaliddepartments_both = svaliddepartments_both + "jobbkat_k = '" + SqlText(dr["jobbkat_k"].ToString()) + "' or utf_avd = '" + SqlText(dr["jobbkat_k"].ToString()) +"'";

                                if (i < dt.Rows.Count)
                                {
                                    svaliddepartments = svaliddepartments + " or ";
                                    svaliddepartments_both = svaliddepartments_both + " or ";
                                }
                                i++;
                            }
                        }
                        if (svaliddepartments.Length > 0)
                        {
                            // A % anywhere in the built text, in any department code, makes both
                            // filters unrestricted.
                            if (svaliddepartments.IndexOf("%") > -1)
                            {
                                svaliddepartments = "1 = 1";
                                svaliddepartments_both = svaliddepartments;
                            }
                        }
                        else
                        {
                            // With no department grants, only rows without a department match; the
                            // _both form requires both columns to be empty.
                            svaliddepartments = "jobbkat_k is null";
                            svaliddepartments_both = "jobbkat_k is null and utf_avd is null";
                        }
                    }
                    if (svaliddepartments.Length > 0)
                    {
                        svaliddepartments = "(" + svaliddepartments +")";
                        svaliddepartments_both = "(" + svaliddepartments_both + ")";
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }
        #endregion
        #region Take care of valid areas
        /// <summary>
        /// Builds the area filter for a category at one privilege level: All, Slett, Skriv or Les,
        /// where each lower level also accepts the higher rights. The owner gets "1 = 1", and so
        /// does a "%" grant at that level. Otherwise each granted object adds an AND of its codes
        /// k1 to k&lt;nivaa&gt;, all joined by or, and category U also fills validlevels. No grants
        /// give "1 = 0". Apart from "1 = 1", the result is wrapped with "or (k1 is null)", so rows
        /// without k1 always pass.
        /// </summary>
        private static string ValidCodes(DatabaseHandler conn, string s_kategori, string s_priv)
        {
            string tmpSQL = "", sError = "OK";
            string sValidWhere = "";
            try
            {
                if (JTUser.ToUpper() == DBOwner.ToUpper())
                {
                    sValidWhere = "1 = 1";
                }
                else
                {
                    DataTable dt = new DataTable();
                    // This first query only looks for a wildcard omrade_k grant at the requested
                    // level. Any such row makes the category unrestricted for that level.
                    if (s_priv == "All")
                    {
                        sError = conn.GetDataTable(dt, "select omrade_k from t122bruk_o where kategori = '" + SqlText(s_kategori) + "' and brukerid = '" + SqlText(JTUser) + "' and omrade_k = '%'");
                    }
                    else if (s_priv == "Slett")
                    {
                        sError = conn.GetDataTable(dt, "select omrade_k from t122bruk_o where kategori = '" + SqlText(s_kategori) + "' and brukerid = '" + SqlText(JTUser) + "' and omrade_k = '%' and rettighet = 'Slett'");
                    }
                    else if (s_priv == "Skriv")
                    {
                        sError = conn.GetDataTable(dt, "select omrade_k from t122bruk_o where kategori = '" + SqlText(s_kategori) + "' and brukerid = '" + SqlText(JTUser) + "' and omrade_k = '%' and (rettighet = 'Slett' or rettighet = 'Skriv')");
                    }
                    else if (s_priv == "Les")
                    {
                        sError = conn.GetDataTable(dt, "select omrade_k from t122bruk_o where kategori = '" + SqlText(s_kategori) + "' and brukerid = '" + SqlText(JTUser) + "' and omrade_k = '%' and (rettighet = 'Slett' or rettighet = 'Skriv' or rettighet = 'Les')");
                    }

                    if (dt.Rows.Count > 0)
                    {
                        sValidWhere = "%";
                    }
                    else
                    {
                        DataSet dd = new DataSet();
                        if (s_priv == "All")
                        {
                            // Granted objects are read from utstyr into a table named t122bruk_o.
                            // Each row carries the object's level and its ten code columns.
                            sError = conn.GetDataSet(dd, "t122bruk_o", "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid in (select objid from t122bruk_o where kategori = '" + SqlText(s_kategori) + "' and brukerid = '" + SqlText(JTUser) + "')");
                        }
                        else if (s_priv == "Slett")
                        {
                            sError = conn.GetDataSet(dd, "t122bruk_o", "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid in (select objid from t122bruk_o where kategori = '" + SqlText(s_kategori) + "' and brukerid = '" + SqlText(JTUser) + "' and rettighet = 'Slett')");
                        }
                        else if (s_priv == "Skriv")
                        {
                            sError = conn.GetDataSet(dd, "t122bruk_o", "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid in (select objid from t122bruk_o where kategori = '" + SqlText(s_kategori) + "' and brukerid = '" + SqlText(JTUser) + "' and (rettighet = 'Slett' or rettighet = 'Skriv'))");
                        }
                        else if (s_priv == "Les")
                        {
                            sError = conn.GetDataSet(dd, "t122bruk_o", "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid in (select objid from t122bruk_o where kategori = '" + SqlText(s_kategori) + "' and brukerid = '" + SqlText(JTUser) + "' and (rettighet = 'Slett' or rettighet = 'Skriv' or rettighet = 'Les'))");
                        }
                        if (sError != "OK") throw new DatabaseException(sError);
                        if (dd.Tables.Count > 0)
                        {
                            // i counts rows so that " or " is written between terms but not after
                            // the last one.
                            int i = 1;
                            if (s_kategori == "U")
                            {
                                // Per-level filters for category U. For each level up to
                                // i_arealevel (at most 5), distinct code combinations down to that
                                // level are ORed, skipping rows whose code at that level is empty
                                // or "."; level 1 is always built. Example: objects (A,B) and
                                // (A,C) give level 1 "(k1 = 'A')" and level 2 "(k1 = 'A' and k2 =
                                // 'B') or (k1 = 'A' and k2 = 'C')".
                                DataTable dtdist = dd.Tables["t122bruk_o"].DefaultView.ToTable(true, "k1");
                                string s_tempvalidwhere = "";
                                foreach (DataRow dr in dtdist.Rows)
                                {
                                    if (dr["k1"].ToString().Length > 0 && dr["k1"].ToString() != ".")
                                    {
                                        if (s_tempvalidwhere.Length > 0)
                                        {
                                            s_tempvalidwhere = s_tempvalidwhere + " or ";
                                        }
                                        s_tempvalidwhere = s_tempvalidwhere + AddValidWhereStatement(conn, s_kategori, dr, 1);
                                    }
                                }
                                validlevels[0] = s_tempvalidwhere;
                                if (i_arealevel > 1)
                                {
                                    dtdist.Clear();
                                    s_tempvalidwhere = "";
                                    dtdist = dd.Tables["t122bruk_o"].DefaultView.ToTable(true, "k1", "k2");
                                    foreach (DataRow dr in dtdist.Rows)
                                    {
                                        if (dr["k2"].ToString().Length > 0 && dr["k2"].ToString() != ".")
                                        {
                                            if (s_tempvalidwhere.Length > 0)
                                            {
                                                s_tempvalidwhere = s_tempvalidwhere + " or ";
                                            }
                                            s_tempvalidwhere = s_tempvalidwhere + AddValidWhereStatement(conn, s_kategori, dr, 2);
                                        }
                                    }
                                    validlevels[1] = s_tempvalidwhere;

                                    if (i_arealevel > 2)
                                    {
                                        dtdist.Clear();
                                        s_tempvalidwhere = "";
                                        dtdist = dd.Tables["t122bruk_o"].DefaultView.ToTable(true, "k1", "k2", "k3");
                                        foreach (DataRow dr in dtdist.Rows)
                                        {
                                            if (dr["k3"].ToString().Length > 0 && dr["k3"].ToString() != ".")
                                            {
                                                if (s_tempvalidwhere.Length > 0)
                                                {
                                                    s_tempvalidwhere = s_tempvalidwhere + " or ";
                                                }
                                                s_tempvalidwhere = s_tempvalidwhere + AddValidWhereStatement(conn, s_kategori, dr, 3);
                                            }
                                        }
                                        validlevels[2] = s_tempvalidwhere;

                                        if (i_arealevel > 3)
                                        {
                                            dtdist.Clear();
                                            s_tempvalidwhere = "";
                                            dtdist = dd.Tables["t122bruk_o"].DefaultView.ToTable(true, "k1", "k2", "k3", "k4");
                                            foreach (DataRow dr in dtdist.Rows)
                                            {
                                                if (dr["k4"].ToString().Length > 0 && dr["k4"].ToString() != ".")
                                                {
                                                    if (s_tempvalidwhere.Length > 0)
                                                    {
                                                        s_tempvalidwhere = s_tempvalidwhere + " or ";
                                                    }
                                                    s_tempvalidwhere = s_tempvalidwhere + AddValidWhereStatement(conn, s_kategori, dr, 4);
                                                }
                                            }
                                            validlevels[3] = s_tempvalidwhere;

                                            if (i_arealevel > 4)
                                            {
                                                dtdist.Clear();
                                                s_tempvalidwhere = "";
                                                dtdist = dd.Tables["t122bruk_o"].DefaultView.ToTable(true, "k1", "k2", "k3", "k4", "k5");
                                                foreach (DataRow dr in dtdist.Rows)
                                                {
                                                    if (dr["k5"].ToString().Length > 0 && dr["k5"].ToString() != ".")
                                                    {
                                                        if (s_tempvalidwhere.Length > 0)
                                                        {
                                                            s_tempvalidwhere = s_tempvalidwhere + " or ";
                                                        }
                                                        s_tempvalidwhere = s_tempvalidwhere + AddValidWhereStatement(conn, s_kategori, dr, 5);
                                                    }
                                                }
                                                validlevels[4] = s_tempvalidwhere;

                                                dtdist.Clear();
                                                s_tempvalidwhere = "";
                                            }
                                        }
                                    }
                                }
                            }

                            // Main filter: one term per granted object, at the object's own level
                            // from nivaa. Example: an object at level 2 with k1 A and k2 B gives
                            // "(k1 = 'A' and k2 = 'B')".
                            foreach (DataRow dr_valid in dd.Tables["t122bruk_o"].Rows)
                            {
                                sValidWhere = sValidWhere + AddValidWhereStatement(conn, s_kategori, dr_valid, Convert.ToInt32(dr_valid["nivaa"]));
                                if (i < dd.Tables["t122bruk_o"].Rows.Count)
                                {
                                    sValidWhere = sValidWhere + " or ";
                                }
                                i++;
                            }
                        }
                    }
                    if (sValidWhere.Length > 0)
                    {
                        // A % inside any code value also makes the filter unrestricted.
                        if (sValidWhere.IndexOf("%") > -1)
                        {
                            sValidWhere = "1 = 1";
                        }
                    }
                    else
                    {
                        sValidWhere = "1 = 0";
                    }
                }
                // Example result: "((k1 = 'A' and k2 = 'B') or (k1 is null))". With no grants the
                // result is "(1 = 0 or (k1 is null))".
                if (sValidWhere.Length > 0 && sValidWhere != "1 = 1")
                {
                    sValidWhere = "(" + sValidWhere + " or (k1 is null))";
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return sValidWhere;
        }
        /// <summary>
        /// Puts the condition for one level in front of those already built. Once a deeper
        /// condition exists, the level is always added, even when its value is empty or ".". While
        /// nothing is built yet, empty and "." values are skipped, so unused trailing levels drop
        /// out.
        /// </summary>
        private static string KCondition(string where, string value, int level)
        {
            if (where.Length > 0)
            {
                return "k" + level.ToString() + " = '" + SqlText(value) + "' and " + where;
            }
            else
            {
                if (value.Length > 0 && value != ".")
                {
                    return "k" + level.ToString() + " = '" + SqlText(value) + "'";
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Runs from the given level down to 1 so that KCondition can drop empty trailing levels,
        /// then wraps the result in parentheses. Example: level 3 with k1 A, k2 B and k3 "." gives
        /// "(k1 = 'A' and k2 = 'B')".
        /// </summary>
        private static string AddValidWhereStatement(DatabaseHandler conn, string s_kategori, DataRow drow, int level)
        {
            string sReturn = "";
            for (int j = level; j > 0; j--)
            {
                sReturn = KCondition(sReturn, drow["k" + j.ToString()].ToString(), j);
            }
            return "(" + sReturn + ")";
        }
        #endregion
        #region Customer Name
        /// <summary>
        /// Reads the name from the first jt_kunde row, so it needs that table with a row in
        /// startdata.
        /// </summary>
        public static string CustomerName
        {
            get { return startdata.Tables["jt_kunde"].Rows[0]["navn"].ToString(); }
        }
        #endregion
        #region License
        public static string LicenseID
        {
            get { return startdata.Tables["jt_kunde"].Rows[0]["lisensid"].ToString(); }
        }
        #endregion
        #region Customer ID
        /// <summary>
        /// Falls back in steps: the loaded jt_kunde row first, then "" when that table is missing
        /// or empty. A direct query for the pos '1' row is made only when no DataSet exists yet.
        /// </summary>
        public static string CustomerID
        {
            get
            {
                if (startdata != null)
                {
                    if(startdata.Tables["jt_kunde"] != null && startdata.Tables["jt_kunde"].Rows.Count > 0)
                    {
                        return startdata.Tables["jt_kunde"].Rows[0]["kundenr"].ToString();
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return HelpClasses.GetDBText("select kundenr from jt_kunde where pos = '1'").ToString();
                }
            }
        }
        #endregion
        #region Folders
        /// <summary>
        /// Turns off all thirteen folder flags and the combined-folder flag together, so
        /// ExplorerSetup and ShowFolder reflect the change at once.
        /// </summary>
        public static void HideObjFolders()
        {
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

        /// <summary>
        /// Mirror of HideObjFolders: all thirteen flags become "J" and the combined-folder flag
        /// true.
        /// </summary>
        public static void DisplayObjFolders()
        {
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
        #endregion
        #region Include hidden debug or test functions
        /// <summary>
        /// Returns false only for one specific instance. The Windows account name must contain a
        /// fixed text, the provider must not be SQL Server, and v$instance must report a host and
        /// instance name matching fixed values. An error reading v$instance is ignored and leaves
        /// true.
        /// </summary>
        public static bool IsNotDevelopmentDB(DatabaseHandler connection)
        {
            bool ok = true;

            if (System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToLower().Contains(@"fendarenad"))
            {
                try
                {
                    if (DBProvider != "SQLServer")
                    {
                        DataTable dt = FDVLib.HelpClasses.GetDataTable(@"select * from  v$instance");
                        if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["host_name"].ToString().ToUpper().Contains("U-FDVDB") && dt.Rows[0]["instance_name"].ToString().ToUpper() == "ISYFDVUTV")
                            ok = false;
                    }
                }
                catch { }
            }
            return ok;
        }
        /// <summary>
        /// Debug and test functions need the user's debug column set to "J" and either the instance
        /// detected by IsNotDevelopmentDB or a fixed host found by CheckOracleDatabaseHost.
        /// </summary>
        public static bool UseDebugAndTestFunctions()
        {
            return cStartData.JTDebug == "J" && (!IsNotDevelopmentDB(ActiveDatabase.DatabaseHandler) || CheckOracleDatabaseHost("DEVHOST01.EXAMPLE", null));
        }
        /// <summary>
        /// Checks v$instance for a host name containing hostname, compared against the upper-cased
        /// host, so pass hostname in upper case. When instancename is given, the instance name must
        /// also equal it, compared in lower case, so pass it in lower case. The check runs only
        /// when the account name contains the fixed text and the provider is not SQL Server; errors
        /// give false.
        /// </summary>
        public static bool CheckOracleDatabaseHost(string hostname, string instancename)
        {
            bool ok = false;

            if (System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToLower().Contains(@"fendarenad"))
            {
                try
                {
                    if (DBProvider != "SQLServer")
                    {
                        DataTable dt = FDVLib.HelpClasses.GetDataTable(@"select * from  v$instance");
                        if (dt != null && dt.Rows.Count > 0)
                            if (String.IsNullOrEmpty(instancename) && dt.Rows[0]["host_name"].ToString().ToUpper().Contains(hostname))
                                ok = true;
                            else if (!String.IsNullOrEmpty(instancename) && dt.Rows[0]["host_name"].ToString().ToUpper().Contains(hostname) 
                                && dt.Rows[0]["instance_name"].ToString().ToLower() == instancename)
                                ok = true;
                    }
                }
                catch { }
            }

            return ok;
        }
        #endregion
        #region Path for interchange files for Visma
        /// <summary>
        /// Prefers a VismaEDIPath entry in JTArgs. When JTArgs is null or lacks the key, the lookup
        /// throws, the error is ignored, and the parameter value is used instead. The getter throws
        /// when neither source gives a path, so callers must catch.
        /// </summary>
        public static string VismaEDIPath
        {
            get
            {
                string s_path = "";
                try { s_path = JTArgs["VismaEDIPath"].ToString(); }
                catch { }
                if (s_path.Length == 0)
                {
                    s_path = GetJTParameter("VismaEDIPath");
                }
                if (s_path.Length == 0)
                {
                    throw new Exception();
                }
                return s_path;
            }
        }
        #endregion
        #region Client number for Visma
        /// <summary>
        /// Throws when the VismaClientNumber parameter is empty; otherwise returns it unchanged.
        /// </summary>
        public static string VismaClientNumber
        {
            get
            {
                string s_no = GetJTParameter("VismaClientNumber");
                if (s_no.Length == 0)
                {
                    throw new Exception();
                }
                return s_no;
            }
        }
        #endregion
        #region Save username and password
        private static bool b_savelogon = false;
        public static bool SaveLogon
        {
            get { return b_savelogon; }
            set { b_savelogon = value; }
        }
        #endregion
        #region WorkingHours per day
        /// <summary>
        /// Clock hours that corresponds to 1 work day
        /// </summary>
        private static int i_workhours = 0;
        /// <summary>
        /// The constructor sets this from the WorkingHours parameter through
        /// cFunctions.ObjectIdToInt.
        /// </summary>
        public static int WorkingHours
        {
            get { return i_workhours; }
            set { i_workhours = value; }
        }
        #endregion
        #region OkoPeriodType
        private static string s_okoperiodtype = "";
        /// <summary>
        /// The setter turns null into "", so this property never returns null even when the
        /// parameter is missing.
        /// </summary>
        public static string OkoPeriodType
        {
            get { return s_okoperiodtype; }
            set 
            { 
                if (value != null)
                    s_okoperiodtype = value; 
                else
                    s_okoperiodtype = "";
            }
        }
        #endregion
        #region ConfigType
        private static string s_configtype = "";
        /// <summary>
        /// Same null-to-empty rule as OkoPeriodType.
        /// </summary>
        public static string ConfigType
        {
            get { return s_configtype; }
            set
            {
                if (value != null)
                    s_configtype = value;
                else
                    s_configtype = "";
            }
        }
        #endregion
        #region ISO week settings
        /// <summary>
        /// Defaults used until the constructor reads the DayOfWeek and CalendarWeekRule parameters.
        /// </summary>
        private static CalendarWeekRule cwr_calendarweekrule = CalendarWeekRule.FirstFourDayWeek;
        private static DayOfWeek dow_dayofweek = DayOfWeek.Monday;
        public static DayOfWeek DayOfWeek
        {
            get { return dow_dayofweek; }
            set { dow_dayofweek = value; }
        }
        public static CalendarWeekRule CalendarWeekRule
        {
            get { return cwr_calendarweekrule; }
            set { cwr_calendarweekrule = value; }
        }
        #endregion
        #region DBProviderType
        /// <summary>
        /// Fills an empty value lazily from JTArgs or "OLEDB" and keeps it. The field starts as
        /// "OLEDB", so the JTArgs lookup runs only after something has emptied it.
        /// </summary>
        public static string DBProviderType
        {
            get
            {
                if (dbprovidertype == null || dbprovidertype.Length <= 0)
                {
                    if (JTArgs != null && JTArgs.ContainsKey("DBProviderType"))
                    {
                        dbprovidertype = JTArgs["DBProviderType"].ToString();
                    }
                    else
                    {
                        dbprovidertype = "OLEDB";
                    }
                }
                return dbprovidertype;
            }
        }
        #endregion
        #region DBProvider
        /// <summary>
        /// The first read of an empty field takes JTArgs["DBProvider"] or the Oracle OLE DB default
        /// and keeps that value. A later DBProvider= argument or the setter replaces it. Elsewhere
        /// in the class, SQL Server is recognised by the exact value "SQLServer".
        /// </summary>
        public static string DBProvider
        {
            get
            {
                if (dbprovider == null || dbprovider.Length <= 0)
                {
                    if (JTArgs != null && JTArgs.ContainsKey("DBProvider"))
                    {
                        dbprovider = JTArgs["DBProvider"].ToString();
                    }
                    else
                    {
                        dbprovider = "OraOLEDB.Oracle";
                    }
                }
                return dbprovider;
            }
            set
            {
                dbprovider = value;
            }
        }
        #endregion
        #region Dictionary and grammer file
        /// <summary>
        /// Full path to the dictionary file to be used by the spell checker component.
        /// </summary>
        public static string DictionaryFileName
        {
             // Both spell-check files are looked for in the folder part of ApplicationPath. If
             // ApplicationPath is null, Path.GetDirectoryName returns null and only the backslash
             // and file name remain.
             get
             {                      
                return Path.GetDirectoryName(ApplicationPath) + @"\nb_NO.dic";
             }
        }
          /// <summary>
          /// Full path to the grammer file to be used by the spell checker component.
          /// </summary>
        public static string GrammerFileName
        {
            get
            {
                return Path.GetDirectoryName(ApplicationPath) + @"\nb_NO.aff";
            }
        }
        #endregion
        #region ImageFieldName
        /// <summary>
        /// All three provider branches return the same column name, image.
        /// </summary>
        public static string ImageFieldName
        {
            get
            {
                if (DBProvider == "MSAccess")
                {
                    return "image";
                }
                else if (DBProvider == "SQLServer")
                {
                    return "image";
                }
                else
                {
                    return "image";
                }
            }
        }
        #endregion
        #region Document database path
        private static string s_documentdbpath = "";
        /// <summary>
        /// The setter also stores the path in cLobEvents, which the constructor reads back when it
        /// chooses the document storage mode.
        /// </summary>
        public static string DocumentDBPath
        {
            get { return s_documentdbpath; }
            set
            {
                s_documentdbpath = value;
                cLobEvents.DocumentDBPath = value;
            }
        }
        #endregion
        #region Image database path
        private static string s_imagedbpath = "";
        /// <summary>
        /// Same mirroring into cLobEvents as DocumentDBPath, here for images.
        /// </summary>
        public static string ImageDBPath
        {
            get { return s_imagedbpath; }
            set
            {
                s_imagedbpath = value;
                cLobEvents.ImageDBPath = value;
            }
        }
        #endregion
        #region mydepartment
        /// <summary>
        /// mydepartment
        /// </summary>
        public static string MyDepartment
        {
            get { return mydepartment; }
            set { mydepartment = value; }
        }
        #endregion
        #region myfullname
        /// <summary>
        /// myfullname
        /// </summary>
        public static string MyFullName
        {
            get { return myfullname; }
            set { myfullname = value; }
        }
        #endregion
        #region myworkordername
        /// <summary>
        /// my name
        /// </summary>
        public static string MyName
        {
            get { return s_myworkordername; }
            set { s_myworkordername = value; }
        }
        #endregion
        #region mypersoncode
        /// <summary>
        /// mypersoncode
        /// </summary>
        public static string MyPersonCode
        {
            get { return s_myworkordercode; }
            set { s_myworkordercode = value; }
        }
        #endregion
        #region CondRelation
        private static string s_condrelation = "";
        public static string CondRelation
        {
            get { return s_condrelation; }
            set { s_condrelation = value; }
        }
        #endregion
        #region AdminCodesForNC
        private static string s_admincodesfornc = "";
        public static string AdminCodesForNC
        {
            get { return s_admincodesfornc; }
            set { s_admincodesfornc = value; }
        }
        #endregion
        #region DefectModeRelation
        private static string s_defmoderelation = "";
        public static string DefectModeRelation
        {
            get { return s_defmoderelation; }
            set { s_defmoderelation = value; }
        }
        #endregion
        #region DefectCauseRelation
        private static string s_defcauserelation = "";
        public static string DefectCauseRelation
        {
            get { return s_defcauserelation; }
            set { s_defcauserelation = value; }
        }
        #endregion
        #region jobWorkFlow
        private static string s_jobworkflow = "";
        public static string JobWorkFlow
        {
            get { return s_jobworkflow; }
            set { s_jobworkflow = value; }
        }
        #endregion
        #region LogPath
        private static string logpath = "";
        public static string LogPath
        {
            get { return logpath; }
            set { logpath = value; }
        }
        #endregion
        #region EndPointAO
        private static string endpointAO = "";
        public static string EndPointAO
        {
            get { return endpointAO; }
            set { endpointAO = value; }
        }
        #endregion
        #region EndPointEQ
        private static string endpointEQ = "";
        public static string EndPointEQ
        {
            get { return endpointEQ; }
            set { endpointEQ = value; }
        }
        #endregion
        #region csvPath
        private static string csvpath = "";
        public static string CsvPath
        {
            get { return csvpath; }
            set { csvpath = value; }
        }
        #endregion
        #region List in window when overview action
        /// <summary>
        /// List in window when overview action
        /// </summary>
        public static bool ShowListInWindow
        {
            get { return b_show_listinwindow; }
            set { b_show_listinwindow = value; }
        }
        #endregion
        #region Show tooltip fb
        public static bool ShowToolTip
        {
            get { return b_show_control_tooltip; }
            set { b_show_control_tooltip = value; }
        }
        #endregion
        #region jtscreenres
        private static string sjtscreenres;
        public static string JTScreenRes
        {
            get { return sjtscreenres; }
            set { sjtscreenres = value; }
        }
        #endregion
        #region ImageInDB
        /// <summary>
        /// imageInDB
        /// </summary>
        public static bool ImageInDB
        {
            get { return b_imageindb; }
            set { b_imageindb = value; }
        }
        #endregion
        #region THBInDB
        /// <summary>
        /// thbInDB
        /// </summary>
        public static bool THBInDB
        {
            get { return b_thbindb; }
            set { b_thbindb = value; }
        }
        #endregion
        #region DocumentInDB
        /// <summary>
        /// documentInDB
        /// </summary>
        public static bool DocumentInDB
        {
            get { return b_docindb; }
            set { b_docindb = value; }
        }
        #endregion
        #region DocumentInDB
        /// <summary>
        /// if true, the dms image should nok be in db
        /// </summary>
        public static bool DocumentFilePathInDB
        {
            get { return b_docfiledb; }
            set { b_docfiledb = value; }
        }
        #endregion
        #region ImageFilePathInDB
        /// <summary>
        /// if true, the image should not be in db
        /// </summary>
        public static bool ImageFilePathInDB
        {
            get { return b_imagefiledb; }
            set { b_imagefiledb = value; }
        }
        #endregion
        #region JTArgs
        private static Hashtable jtarguments = null;
        /// <summary>
        /// Shared argument table filled by ParseJTParameter. It must hold a Hashtable before
        /// ReadIniFile or ParseJTParameter runs, since both use it directly.
        /// </summary>
        public static Hashtable JTArgs
        {
            get { return jtarguments; }
            set { jtarguments = value; }
        }
        #endregion
        #region JTReadOnly
        private static bool b_jtreadonly = false;
        public static bool JTReadOnly
        {
            get { return b_jtreadonly; }
            set { b_jtreadonly = value; }
        }
        #endregion
        #region smtphost
        private static string smtphost;
        public static string SMTPHost
        {
            get { return smtphost; }
            set { smtphost = value; }
        }
        #endregion
        #region smtpusedefaultcredentials
        private static string smtpusedefaultcredentials;
        public static string SMTPUseDefaultCredentials
        {
            get { return smtpusedefaultcredentials; }
            set { smtpusedefaultcredentials = value; }
        }
        #endregion
        #region smtpport
        private static string smtpport;
        public static string SMTPPort
        {
            get { return smtpport; }
            set { smtpport = value; }
        }
        #endregion
        #region connecttomapurl
        private static string connecttomapurl;
        public static string ConnectToMapURL
        {
            get { return connecttomapurl; }
            set { connecttomapurl = value; }
        }
        #endregion
        #region DefaultMetatype
        private static string s_def_metatype = "FDV_KRAFT";
        public static string DefaultMetatype
        {
            get { return s_def_metatype; }
            set { s_def_metatype = value; }
        }
        #endregion
        #region IniArgs
        /// <summary>
        /// arguments external
        /// </summary>
        private static string s_jtargs;
        /// <summary>
        /// Splits s_jtargs at spaces into the ten slots of the shared jtargs array and returns that
        /// same array. Tokens beyond ten are dropped, and slots not reached keep their earlier
        /// content. A leading space makes IndexOf return 0, which puts the whole remaining text
        /// into one slot. Example: "A=1 B=2" fills slots 0 and 1, and slots 2 to 9 keep TestN=Temp.
        /// </summary>
        public static string[] IniArgs
        {
            get
            {
                if (s_jtargs == null || s_jtargs.Length == 0)
                {
                    return null;
                }
                int i_pos = 0;
                string s = s_jtargs;
                for (int i = 0; i < 10; i++)
                {
                    i_pos = s.IndexOf(" ");
                    if (i_pos > 0)
                    {
                        if (s.Length > 0)
                        {
                            jtargs[i] = s.Substring(0, i_pos);
                            s = s.Substring(i_pos + 1);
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
                    i_pos = 0;
                }
                return jtargs;
            }
        }
        #endregion
        #region JTReportPath
        private static string jtreportpath;
        public static string JTReportPath
        {
            get { return jtreportpath; }
            set { jtreportpath = value; }
        }
        #endregion

        #region JTReportFileType
        private static string jtreportfiletype;
        public static string JTReportFileType
        {
            get { return jtreportfiletype; }
            set { jtreportfiletype = value; }
        }
        #endregion

        #region JTTempPath
        private static string jttemppath = @"c:\temp";
        public static string JTTempPath
        {
            get { return jttemppath; }
            set { jttemppath = value; }
        }
        #endregion

        #region ExternalDBPath
        private static string externaldbpath = "";
        public static string ExternalDBPath
        {
            get { return externaldbpath; }
            set { externaldbpath = value; }
        }
        #endregion

        #region use os authentication
        private static bool useosauthent = false;
        public static bool UseOsAuthentication
        {
            get { return useosauthent; }
            set { useosauthent = value; }
        }
        #endregion

        #region WinMapLink
        private static bool winMapLink = false;
        public static bool WinMapLink
        {
            get { return winMapLink; }
            set { winMapLink = value; }
        }
        #endregion
        #region WinMapLink
        private static string winMapLinkSourceConnection = "";
        public static string WinMapLinkSourceConnection
        {
            get { return winMapLinkSourceConnection; }
            set { winMapLinkSourceConnection = value; }
        }
        #endregion
        #region WinMapLink
        private static string winMapLinkDestConnection = "";
        public static string WinMapLinkDestConnection
        {
            get { return winMapLinkDestConnection; }
            set { winMapLinkDestConnection = value; }
        }
        #endregion

        #region JTForm
        // The windows read JTLib's title: one title for both layers.
        public static string JTFormTitle
        {
            get { return JTLib.cStartData.JTFormTitle; }
            set { JTLib.cStartData.JTFormTitle = value; }
        }
        #endregion
        #region JTForm
        private static string jtformicon = "FENRIVIO";
        public static string JTFormIcon
        {
            get { return jtformicon; }
            set { jtformicon = value; }
        }
        #endregion
        #region JTAppType
        private static string jtapptype = "ISY";
        /// <summary>
        /// ISYDravoRiaDBUpdate marks update mode, in which the constructor skips loading parameters
        /// and the user row. ISYPark makes the update and delete checks use the PRK column.
        /// </summary>
        public static string JTAppType
        {
            get { return jtapptype; }
            set { jtapptype = value; }
        }
        #endregion
        #region JTDebugMode
        private static string jtdebugmode = "N";
        public static string JTDebugMode
        {
            get { return jtdebugmode; }
            set 
            { 
                // Keeps cUserMessage.DebugMessageShown in step with the mode; only "J" turns it
                // on.
                jtdebugmode = value;
                if (jtdebugmode == "J")
                {
                    cUserMessage.DebugMessageShown = true;
                }
                else
                {
                    cUserMessage.DebugMessageShown = false;
                }
            }
        }
        #endregion
        #region IsOsUser
        private static bool b_isosuer = false;
        public static bool IsOsUser
        {
            get { return b_isosuer; }
            set { b_isosuer = value; }
        }
        #endregion
        #region JTUser
        /// <summary>
        /// Compared case-insensitively with DBOwner throughout the class to grant owner rights.
        /// </summary>
        public static string JTUser
        {
            get { return jtuser; }
            set { jtuser = value; }
        }
        #endregion
        #region JTPwd
        public static string JTPwd
        {
            get { return jtpwd; }
            set { jtpwd = value; }
        }
        #endregion
        #region JTDBName
        public static string JTDBDescription
        {
            get 
            { 
                // Falls back to the database alias when no description has been set.
                if (jtdbdescription.Length > 0)
                {
                    return jtdbdescription;
                }
                else
                {
                    return jtdbname;
                }
            }
            set { jtdbdescription = value; }
        }
        public static string JTDBName
        {
            get { return jtdbname; }
            set { jtdbname = value; }
        }
        #endregion
        #region JtWSOSUser
        public static string JTWSOSUser
        {
            get { return jtwsosuser; }
            set { jtwsosuser = value; }
        }
        #endregion
        #region JtWSOSPwd
        public static string JTWSOSPwd
        {
            get { return jtwsospwd; }
            set { jtwsospwd = value; }
        }
        #endregion
        #region JtWSUrl
        public static string JTWSUrl
        {
            get { return jtwsurl; }
            set { jtwsurl = value; }
        }
        #endregion
        #region SArgsText
        public static string SArgsText
        {
            // Write-only; sets the raw text that IniArgs splits.
            set { s_jtargs = value; }
        }
        #endregion
        #region ApplicationPath
        /// <summary>
        /// the application path of the isy FDV application
        /// </summary>
        private static string s_app_path;
        public static string ApplicationPath
        {
            get { return s_app_path; }
            set { s_app_path = value; }
        }

        private static string s_data_path;
        public static string DataDirectory
        {
            get { return s_data_path; }
            set { s_data_path = value; }
        }
        /// <summary>
        /// argumenter 
        /// </summary>
        private static void DecodeTempFile(string s_text)
        {
            try
            {
                // Skips a prefix as long as this digit text, then turns each group of three digits
                // into the character with that code; a group that does not parse adds nothing.
                // Example: a prefix followed by 065066 gives AB, which replaces s_jtargs. If the
                // rest is not a multiple of three digits, Substring throws, the catch drops the
                // whole result, and s_jtargs stays unchanged.
                string s_code = @"874265410977589664321887746653887655423";
                string s = s_text.Substring(s_code.Length);
                string s1 = "";
                string tmp = "";
                bool ferdig = false;
                while (!ferdig)
                {
                    s1 = s.Substring(0, 3);
                    if (s.Length > 3)
                    {
                        s = s.Substring(3);
                    }
                    else
                    {
                        ferdig = true;
                    }
                    try
                    {
                        s1 = Convert.ToChar(Convert.ToInt32(s1)).ToString();
                    }
                    catch
                    {
                        s1 = "";
                    }
                    tmp = tmp + s1;
                }
                s_jtargs = tmp;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// argumenter
        /// </summary>
        public static void IniArgsFromIniFile(string s)
        {
            // Splits the text at spaces and passes each token to ParseJTParameter with the source
            // "JTArgs". The Trim after each split absorbs runs of spaces, so a value here cannot
            // contain a space. The local s_jtargs hides the static field of the same name, which
            // this method leaves alone. An error stops parsing silently and keeps the tokens
            // already handled.
            if (s != null && s.Length > 0)
            {
                try
                {
                    string s_jtargs = s;
                    int i_pos = 1;
                    while (i_pos > 0 && !(s_jtargs == null || s_jtargs.Length == 0))
                    {
                        i_pos = s_jtargs.IndexOf(" ");
                        if (i_pos > 0)
                        {
                            ParseJTParameter(s_jtargs.Substring(0, i_pos), "JTArgs");
                            s_jtargs = s_jtargs.Substring(i_pos).Trim();
                        }
                        else
                        {
                            i_pos = -1;
                            ParseJTParameter(s_jtargs, "JTArgs");
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Parses one name=value argument. Known names are matched by prefix in a fixed order; the
        /// value starts after the name plus one character and goes into the matching field and into
        /// JTArgs. Other text with "=" and a non-empty value is stored in JTArgs under its name.
        /// DBProviderType must be tested before DBProvider, which is a prefix of it. Example:
        /// "Username=abc" sets JTUser and JTArgs["Username"] to ABC.
        /// </summary>
        public static void ParseJTParameter(string s, string s_source)
        {
            // Each argument is logged first, whether or not it is recognised.
            startparams = s + " from " + s_source + "\r\n" + startparams;
            if (s.Length > 5 && s.Substring(0, 5) == "Logon")
            {
                // A "Saved" entry already in JTArgs is kept, but ForceLogon replaces any existing
                // entry with "Yes". When the key is new, the value is stored as given, even
                // ForceLogon.
                s_logon = s.Substring(6);
                if (!JTArgs.ContainsKey("Logon"))
                {
                    JTArgs.Add("Logon", s_logon);
                }
                else
                {
                    if (JTArgs["Logon"].ToString() != "Saved")
                    {
                        JTArgs["Logon"] = s_logon;
                    }
                    if (s_logon == "ForceLogon")
                    {
                        JTArgs["Logon"] = "Yes";
                    }
                }
            }
            else if (s.Length > 8 && s.Substring(0, 8) == "Username")
            {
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
            else if (s.Length > 9 && s.Substring(0, 9) == "OsAuthent")
            {
                // OsAuthent is on only for J in either case, and JTArgs receives the upper-cased
                // text.
                useosauthent = (s.Substring(10).ToUpper() == "J");
                if (!JTArgs.ContainsKey("OsAuthent"))
                {
                    JTArgs.Add("OsAuthent", s.Substring(10).ToUpper());
                }
                else
                {
                    JTArgs["OsAuthent"] = s.Substring(10).ToUpper();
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
                // The app type JTFDVR is stored as FENRIVIO.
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
                // Also sets cUserMessage.DebugMessageShown, as the JTDebugMode setter does.
                jtdebugmode = s.Substring(12);
                if (jtdebugmode == "J")
                {
                    cUserMessage.DebugMessageShown = true;
                }
                else
                {
                    cUserMessage.DebugMessageShown = false;
                }
                if (!JTArgs.ContainsKey("JTDebugMode"))
                {
                    JTArgs.Add("JTDebugMode", jtdebugmode);
                }
                else
                {
                    JTArgs["JTDebugMode"] = jtdebugmode;
                }
            }
            else if (s.Length > 6 && s.Substring(0, 6) == "UseCAD")
            {
                // UseCAD is on only for the exact text J, while JTArgs keeps the raw value.
                b_usecad = (s.Substring(7) == "J");
                if (!JTArgs.ContainsKey("UseCAD"))
                {
                    JTArgs.Add("UseCAD", s.Substring(7));
                }
                else
                {
                    JTArgs["UseCAD"] = s.Substring(7);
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
                // A JTArgs= argument carries several space-separated arguments. They are parsed
                // again with the source JTArgs, and the raw text is also kept for IniArgs.
                s_jtargs = s.Substring(7);
                IniArgsFromIniFile(s_jtargs);
            }
            else if (s.Length > 13 && s.Substring(0, 12) == "JTReportPath")
            {
                // This branch and the next four require at least one character of value and write
                // JTArgs through the indexer, which adds a missing key or replaces an existing
                // one.
                jtreportpath = s.Substring(13);
                JTArgs["JTReportPath"] = jtreportpath;
            }
            else if (s.Length > 11 && s.Substring(0, 10) == "JTTempPath")
            {
                jttemppath = s.Substring(11);
                if (!JTArgs.ContainsKey("JTTempPath"))
                {
                    JTArgs.Add("JTTempPath", jttemppath);
                }
                else
                {
                    JTArgs["JTTempPath"] = jttemppath;
                }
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
                // Fallback: the name is everything before the first "=". Text without "=" or with
                // nothing after it is ignored, and an existing key is overwritten.
                int i = s.IndexOf("=");
                if (i > -1 && s.Length > i + 1)
                {
                    string s_name = s.Substring(0, i);
                    string s_value = s.Substring(i + 1);
                    if (!JTArgs.ContainsKey(s_name))
                    {
                        JTArgs.Add(s_name, s_value);
                    }
                    else
                    {
                        JTArgs[s_name] = s_value;
                    }

                }
            }
        }
        /// <summary>
        /// ReadIniFile clears this flag when JTArgs["ReadIniFile"] is "false", and a cleared flag
        /// makes later ReadIniFile calls skip the file.
        /// </summary>
        private static bool b_useinifile = true;
        public static bool UseIniFile
        {
            get { return b_useinifile; }
            set { b_useinifile = value; }
        }
        /// <summary>
        /// Encodes each character as four digits: code plus 67, times 7, minus 56, with the whole
        /// result wrapped in braces. Example: "A" (65) gives (65 + 67) * 7 - 56 = 868, so the
        /// result is "{0868}". Four digits hold character codes up to 1369, and DeCryptate reverses
        /// the formula.
        /// </summary>
        public static string Cryptate(string s_text)
        {
            string s_crypt = "";
            for (int i = 0; i < s_text.Length; i++)
            {
                int i_char = Convert.ToChar(s_text.Substring(i, 1));
                i_char = (i_char + 67) * 7 - 56;
                string s_char = i_char.ToString("0000");
                s_crypt = s_crypt + s_char;
            }
            return "{" + s_crypt + "}";
        }

        /// <summary>
        /// Text that starts with { is decoded four digits at a time from index 1 with (value + 56)
        /// / 7 - 67, and the loop stops before the closing brace. Any other text is returned
        /// unchanged, so ReadIniFile accepts both plain and encoded lines. Example: "{0868}" gives
        /// "A".
        /// </summary>
        public static string DeCryptate(string s_cryptext)
        {
            string s_text = "";
            if (s_cryptext.IndexOf("{") == 0)
            {
                for (int i = 1; i < s_cryptext.Length - 4; i = i + 4)
                {
                    string s_char = new string((char)((Convert.ToInt32(s_cryptext.Substring(i, 4)) + 56) / 7 - 67), 1);
                    s_text = s_text + s_char;
                }
            }
            else
            {
                s_text = s_cryptext;
            }
            return s_text;
        }

        /// <summary>
        /// Chooses the ini folder: a DravoRia folder under the roaming application-data folder when
        /// DataDirectory is null or equals ApplicationPath, otherwise the parent of DataDirectory.
        /// The last two branches are reached only when DataDirectory is empty and differs from
        /// ApplicationPath; they give the parent of ApplicationPath, or "c:" when that is empty
        /// too.
        /// </summary>
        public static string GetIniFilePath()
        {
            string s_inifilepath = "";
            if (DataDirectory == null || DataDirectory == ApplicationPath)
            {
                s_inifilepath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\DravoRia";
            }
            else if (DataDirectory != null && DataDirectory.Length > 0)
            {
                s_inifilepath = Path.GetDirectoryName(DataDirectory);
            }
            else if (ApplicationPath != null && ApplicationPath.Length > 0)
            {
                s_inifilepath = Path.GetDirectoryName(ApplicationPath);
            }
            else
            {
                s_inifilepath = "c:";
            }
            return s_inifilepath;
        }

        /// <summary>
        /// Reads start-up arguments unless UseIniFile is off or JTArgs["ReadIniFile"] is "false",
        /// and JTArgs must already exist. The file is DravoRia.ini in GetIniFilePath, or a folder
        /// from the registry (FDV7_INI with fenrivio.ini, else JT7_INI). A copy carrying the user
        /// name before .ini wins when it exists. Each line goes through DeCryptate and
        /// ParseJTParameter, then an Oracle client folder may be put on PATH. Errors after the TEMP
        /// step are swallowed.
        /// </summary>
        public static void ReadIniFile()
        {
            // The domain part is stripped a few lines below, before the name is used in the
            // per-user file name.
            s_osuser = WindowsIdentity.GetCurrent().Name;

            string os_temp = System.Environment.GetEnvironmentVariable("TEMP",System.EnvironmentVariableTarget.Process);
            if (os_temp.Length > 0)
            {
                jttemppath = os_temp;
            }
            string s_inifilepath = GetIniFilePath();
            string appDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            if (s_osuser.IndexOf(@"\") > -1)
            {
                s_osuser = s_osuser.Substring(s_osuser.IndexOf(@"\") + 1);
            }
            try
            {
                if (b_useinifile)
                {
                    string s_useinifile = "true";
                    if (JTArgs.ContainsKey("ReadIniFile"))
                    {
                        s_useinifile = JTArgs["ReadIniFile"].ToString();
                    }
                    if (s_useinifile == "false")
                    {
                        b_useinifile = false;
                    }
                    else
                    {
                        string sIniFile = s_inifilepath + @"\DravoRia.ini";
                        string sNewIniFile = sIniFile;

                        try
                        {
                            // A failed registry read falls back to the default file. A registry
                            // folder also replaces s_inifilepath, so the oci.dll search below
                            // looks there.
                            RegistryKey reg3 = Registry.LocalMachine.OpenSubKey("Software\\dravoria7", false);
                            if (reg3 != null)
                            {
                                string s_path = (string)reg3.GetValue("FDV7_INI");
                                if (s_path != null && s_path.Length > 0)
                                {
                                    sNewIniFile = s_path + @"\fenrivio.ini";
                                    s_inifilepath = s_path;
                                }
                                else
                                {
                                    s_path = (string)reg3.GetValue("JT7_INI");
                                    if (s_path != null && s_path.Length > 0)
                                    {
                                        sNewIniFile = s_path + @"\DravoRia.ini";
                                        s_inifilepath = s_path;
                                    }
                                }
                            }
                        }
                        catch { sNewIniFile = sIniFile; }
                        // Replace acts on every ".ini" in the full path. Example: ...\DravoRia.ini
                        // for user user1 becomes ...\DravoRiauser1.ini, which then also becomes
                        // UserINIFile.
                        if(File.Exists(sNewIniFile.Replace(".ini", s_osuser + ".ini")))
                        {
                            sNewIniFile = sNewIniFile.Replace(".ini", s_osuser + ".ini") ;
                            userinifile = sNewIniFile; 
                        }
                        if (File.Exists(sNewIniFile))
                        {
                            using (StreamReader r = File.OpenText(sNewIniFile))
                            {
                                string sLine = "";
                                while ((sLine = r.ReadLine()) != null)
                                {
                                    // Lines that start with { are decoded and others are parsed as
                                    // written; the file path is recorded as each line's source in
                                    // StartupParams.
                                    sLine = DeCryptate(sLine);
                                    ParseJTParameter(sLine, sNewIniFile);
                                }
                            }
                        }
                    }
                }
                // Oracle client setup. An explicit OracleClientPath wins; next comes an oci.dll
                // directly in the ini folder, which also adds its bin subfolder to PATH; then one
                // in its dll subfolder. Only the environment of the current process changes.
                if (s_oraclepath.Length > 0)
                {
                    string path = System.Environment.GetEnvironmentVariable("PATH", System.EnvironmentVariableTarget.Process);
                    if (path.Length > 0)
                    {
                        path = ";" + path;
                    }

                    System.Environment.SetEnvironmentVariable("TNS_ADMIN", s_oraclepath, System.EnvironmentVariableTarget.Process);
                    System.Environment.SetEnvironmentVariable("PATH", s_oraclepath + path, System.EnvironmentVariableTarget.Process);
                }
                else if (File.Exists(s_inifilepath + @"\oci.dll"))
                {
                    string path = System.Environment.GetEnvironmentVariable("PATH", System.EnvironmentVariableTarget.Process);
                    if (path.Length > 0)
                    {
                        path = ";" + path;
                    }
                    System.Environment.SetEnvironmentVariable("TNS_ADMIN", s_inifilepath, System.EnvironmentVariableTarget.Process);
                    System.Environment.SetEnvironmentVariable("PATH", s_inifilepath + ";" + s_inifilepath + @"\bin" + path, System.EnvironmentVariableTarget.Process);
                }
                else if (File.Exists(s_inifilepath + @"\dll\oci.dll"))
                {
                    string path = System.Environment.GetEnvironmentVariable("PATH", System.EnvironmentVariableTarget.Process); 
                    if (path.Length > 0)
                    {
                        path = ";" + path;
                    }
                    System.Environment.SetEnvironmentVariable("TNS_ADMIN", s_inifilepath + @"\dll", System.EnvironmentVariableTarget.Process);
                    System.Environment.SetEnvironmentVariable("PATH", s_inifilepath + @"\dll;" + s_inifilepath + @"\dll\bin" + path, System.EnvironmentVariableTarget.Process);
                }
            }
            catch
            {
            }
        }
        #endregion
        #endregion
    }
}
