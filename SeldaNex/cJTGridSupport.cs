/*
 * Turns grid and report cells into display values, and checks edits made in those cells. The grid
 * view's unbound-column, validating and cell-changed handlers are wired to this object. Unbound
 * cells go through GetDSPValue, which handles image, icon and hyperlink cells itself. Other cells
 * go either to GetSelectValue, which fills a SQL template from the row and runs it, or to
 * GetSpecialValue, which maps a keyword to a lookup. Instance fields carry money totals from one
 * computed column to the next within a row, while the icon list and the combo cache are static and
 * shared by every instance. The constructor must supply the view and connection before any handler
 * fires, and Dispose only clears those references.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;

using System.Net.Mail;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel.Design;

using Microsoft.Win32;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraReports.UI;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Blending;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using DevExpress.XtraBars;
using DevExpress.XtraScheduler;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit.API.Native;

using JTLib;
using JTUserMessage;
using SeldaNex;
using JTDBConn;
using WELDEBEX;
using JTReports;
using LanviZo;
using JTCharts;
using Isy.Nis.WinMapLink;
using eDOCSQuickViewer;

using DevExpress.XtraScheduler.Reporting;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPivotGrid.Data;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Outlook;
using DevExpress.XtraScheduler.iCalendar;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraRichEdit;
using DevExpress.XtraSpellChecker;
using QuadaNix;



namespace SeldaNex
{
    /// <summary>
    /// Computes the shown values of unbound and display grid columns from the row, the tree node
    /// and database lookups, and validates edited cells. One instance serves one grid view.
    /// </summary>
    public class cJTGridSupport : IDisposable
    {
        /// <summary>
        /// Backing field for UpdatedFromTree. In the shown code it is read only by the UTSTYR_NAVN
        /// branch, which passes it as the third argument of EquipmentName; every other
        /// equipment-name branch passes false.
        /// </summary>
        private bool b_updatefromtree = false;
        /// <summary>
        /// Set once from the constructor's b_fv argument. When true, GetDSPValue fills only
        /// DSP_IMAGE cells, from the tree node's code, and every other cell stays empty.
        /// </summary>
        private bool b_folderview = false;
        protected bool b_foldericonfromdb = false;
        /// <summary>
        /// When false, dgr_det_CustomUnboundColumnData returns at once without touching e.Value, so
        /// every unbound column shows nothing. It is public so the caller can switch all lookups
        /// off and on around its own work.
        /// </summary>
        public bool b_fetchunbound = true;
              

        /// <summary>
        /// One entry of the ht_listIcons cache. Alias is the icon name used as the key, and Indeks
        /// is that image's position in the shared listImages collection.
        /// </summary>
        private struct IconNames
        {
            /// <summary>
            /// Position in listImages. It stays valid because GetNodeIndex only ever appends images
            /// and never removes or reorders them.
            /// </summary>
            public int Indeks;
            public string Alias;
        }

        /// <summary>
        /// Raised at the end of dgr_det_ValidatingEditor with the grid's sender and the
        /// BaseContainerValidateEditorEventArgs. Subscribers can cast the args back and set Valid
        /// or ErrorText themselves, after or over the built-in check.
        /// </summary>
        public event EventHandler jtgridcellvalidating;

        /// <summary>
        /// Wraps b_updatefromtree, the flag that decides how UTSTYR_NAVN cells ask for the
        /// equipment name.
        /// </summary>
        public bool UpdatedFromTree
        {
            get { return b_updatefromtree; }
            set { b_updatefromtree = value; }
        }

        /// <summary>
        /// Reads and writes the same s_gridtype field that the constructor sets. Changing it later
        /// changes which branches GETSTATUS, GETSYSSTATUS, PRIV_OBJEKT_NAVN, the KODE validation
        /// and the node-icon lookup take.
        /// </summary>
        public string GridType
        {
            get { return s_gridtype; }
            set { s_gridtype = value; }
        }

        /// <summary>
        /// Connection used by nearly every lookup. It is set in the constructor and nulled in
        /// Dispose, and GetSpecialValue returns an empty string for every keyword while it is null.
        /// </summary>
        JTDBConn.cDBConn activeconn;

        /// <summary>
        /// Grid category from the constructor. It is null when the four-argument constructor is
        /// used, and then the "JS" and "M_A" tests in ENH_PRIS and TOT_PRIS are simply false.
        /// </summary>
        public string s_gridcategory = string.Empty;
        /// <summary>
        /// Grid type code compared against literal values such as "HENDELSE", "HISTORY_U" or
        /// "PRIV_O_U" to choose display and validation rules.
        /// </summary>
        public string s_gridtype = string.Empty;
        /// <summary>
        /// Object id of the grid's owner. It is handed unchanged to WELDEBEX.cObject.ValidateValue
        /// when an edited cell is validated.
        /// </summary>
        public string s_gridobjectid = string.Empty;

        /// <summary>
        /// These fields carry results from one computed column to the next within a row. Columns
        /// that read them depend on the order in which the grid evaluates columns, and they keep
        /// the previous row's value until that column runs again.
        /// </summary>
        public double d_unitprice = 0;
        /// <summary>
        /// Written by the FORBRUK_AKK column and read by RESTBUDSJETT_AKK. It is reset to 0 on each
        /// FORBRUK_AKK call before the yearly lookup.
        /// </summary>
        public double d_accConsumed = 0;
        /// <summary>
        /// Written by BUDSJETT_AKK and read by RESTBUDSJETT_AKK. It is not reset when the row lacks
        /// object, year or revision, so it can keep an earlier row's budget.
        /// </summary>
        public double d_accbudget = 0;
        /// <summary>
        /// Incurred cost written by FORBRUK_OBJ_PALOPT and summed by FORBRUK_TOT.
        /// </summary>
        public double d_inccuredCons = 0;
        /// <summary>
        /// Planned cost written by FORBRUK_OBJ_PLANLAGT and summed by FORBRUK_TOT.
        /// </summary>
        public double d_plannedCons = 0;
        /// <summary>
        /// Ordered cost written by FORBRUK_OBJ_BESTILT and summed by FORBRUK_TOT.
        /// </summary>
        public double d_ordredCons = 0;

        /// <summary>
        /// These statics are shared by every instance and every grid in the process.
        /// </summary>
        public static System.Windows.Forms.ImageList listImages;
        /// <summary>
        /// Created together with listImages on the first GetNodeIndex call. It maps an icon name to
        /// its IconNames entry, so later requests for the same name reuse the cached index.
        /// </summary>
        public static Hashtable ht_listIcons;
        /// <summary>
        /// Combo-value cache created on the first TOOL_STATUS lookup. Keys look like "TOOL_STATUS-"
        /// plus the language suffix, and each value is the decoded ArrayList of cComboValues.
        /// </summary>
        public static Hashtable ht_combovalues;

        /// <summary>
        /// Plain grid view. dgr_det_ValidatingEditor uses it for the focused column and row only
        /// when neither b_card nor b_layout is set.
        /// </summary>
        public GridView bas_view;
        /// <summary>
        /// Card view, used for validation when b_card is true.
        /// </summary>
        public CardView card_view;
        /// <summary>
        /// Layout view, used for validation when b_layout is true and b_card is false.
        /// </summary>
        public LayoutView layout_view;
        /// <summary>
        /// Set only in the constructor, when a card view is passed. It is checked before b_layout
        /// in both the constructor and the validation handler.
        /// </summary>
        public bool b_card = false;
        public bool b_layout = false;
        /// <summary>
        /// Grid control that owns the supplied view. GetDSPValue skips lookups while it is hidden,
        /// and the cost branches pass it to cFunctionKeys.GetForm to find the host form.
        /// </summary>
        public GridControl par_gridcontr;
        /// <summary>
        /// When true, BILDE documents load the full image from the database instead of the list
        /// thumbnail, which suits printed output.
        /// </summary>
        public bool b_fromreport = false;

        /// <summary>
        /// Maps a column keyword in sSQL to its display value for one row. It returns an empty
        /// string when there is no connection or no branch matches. Many branches swallow errors
        /// and show empty.
        /// </summary>
        public object GetSpecialValue(string sFieldName, DataRow currentDataRow, string sSQL, bool b_update, object newvalue)
        {
            // Starts as an empty string, so a keyword that matches no branch, or a branch that
            // sets nothing, returns "" and not null.
            object o_retur = string.Empty;
            // With no connection every keyword falls through to the empty result, even those that
            // need no database, such as BESTINDEKS or TOOL_STORE.
            if (activeconn != null)
            {

                string s_objid;
                // Unlike the UTSTYR_NAVNF style branches below, this one has no try/catch. An
                // exception from the row indexer or the lookup goes straight back to GetDSPValue's
                // caller.
                if (sSQL == "UTSTYR_NAVN")
                {
                    s_objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                    // Ids that are empty or "0" mean no equipment, and the cell shows empty
                    // without querying.
                    if (s_objid.Length > 0 && s_objid != "0")
                    {
                        o_retur = cCommonSQL.EquipmentName(activeconn, s_objid, b_updatefromtree);
                    }
                    else
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "NO_ACTWO")
                {
                    // The objid column is checked before it is read, so grids whose rows have no
                    // objid show an empty cell instead of throwing.
                    if (currentDataRow.Table.Columns.Contains("objid"))
                    {
                        s_objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                        if (s_objid.Length > 0 && s_objid != "0")
                        {
                            // Takes the object's active work-order count from cCommonSQL, which
                            // runs a query for each cell shown.
                            o_retur = cCommonSQL.NoofActiveWorkOrders(activeconn, s_objid);
                        }
                        else
                        {
                            o_retur = "";
                        }
                    }
                    else
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "UTSTYR_NAVNF")
                {
                    // Same lookup as UTSTYR_NAVN, but with false for the tree flag and a catch, so
                    // a missing objid column or a failed lookup shows an empty cell.
                    try
                    {
                        s_objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                        if (s_objid.Length > 0 && s_objid != "0")
                        {
                            o_retur = cCommonSQL.EquipmentName(activeconn, s_objid, false);
                        }
                        else
                        {
                            o_retur = "";
                        }
                    }
                    catch
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "FTA_BD")
                {
                    // Reads the object id from objinf_id rather than objid, for rows that point at
                    // equipment through that column.
                    try
                    {
                        s_objid = cFunctions.ObjectIdToString(currentDataRow["objinf_id"]);
                        if (s_objid.Length > 0 && s_objid != "0")
                        {
                            o_retur = cCommonSQL.EquipmentName(activeconn, s_objid, false);
                        }
                        else
                        {
                            o_retur = "";
                        }
                    }
                    catch
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "PARENTUTSTYR_NAVN")
                {
                    // Names the parent equipment straight from the row's parent_objid column, with
                    // no extra query.
                    try
                    {
                        s_objid = cFunctions.ObjectIdToString(currentDataRow["parent_objid"]);
                        if (s_objid.Length > 0 && s_objid != "0")
                        {
                            o_retur = cCommonSQL.EquipmentName(activeconn, s_objid, false);
                        }
                        else
                        {
                            o_retur = "";
                        }
                    }
                    catch
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "PARENTUTSTYR_NAVNT")
                {
                    // Two steps are needed because the row holds only the child's uts_objectid.
                    // For example, uts_objectid 42 first reads parent_objid from utstyr for objid
                    // 42, and that parent id is then named.
                    try
                    {
                        s_objid = cFunctions.ObjectIdToString(currentDataRow["uts_objectid"]);
                        if (s_objid.Length > 0 && s_objid != "0")
                        {
                            int i = 0;
                            String s = activeconn.GetInteger("select parent_objid from utstyr where objid = " + s_objid, ref i);
                            // A failed parent lookup throws into the catch below, so the cell
                            // shows empty.
                            if (s != "OK")
                                throw new cDBException(s);
                            string parentobjid = cFunctions.ObjectIdToString(i);
                            o_retur = cCommonSQL.EquipmentName(activeconn, parentobjid, false);
                        }
                        else
                        {
                            o_retur = "";
                        }
                    }
                    catch
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "UTSTYR_NAVNEIE")
                {
                    try
                    {
                        // Names the equipment in the rel_objid column of relation rows.
                        s_objid = cFunctions.ObjectIdToString(currentDataRow["rel_objid"]);
                        if (s_objid.Length > 0 && s_objid != "0")
                        {
                            o_retur = cCommonSQL.EquipmentName(activeconn, s_objid, false);
                        }
                        else
                        {
                            o_retur = "";
                        }
                    }
                    catch
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "UTSTYR_NAVNFN")
                {
                    try
                    {
                        // Uses EquipmentNameFull instead of EquipmentName for the same objid
                        // column.
                        s_objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                        if (s_objid.Length > 0 && s_objid != "0")
                        {
                            o_retur = cCommonSQL.EquipmentNameFull(activeconn, s_objid);
                        }
                        else
                        {
                            o_retur = "";
                        }
                    }
                    catch
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "UTSTYR_TILST")
                {
                    try
                    {
                        // Names the equipment in uts_objectid itself, where PARENTUTSTYR_NAVNT
                        // names its parent.
                        s_objid = cFunctions.ObjectIdToString(currentDataRow["uts_objectid"]);
                        if (s_objid.Length > 0 && s_objid != "0")
                        {
                            o_retur = cCommonSQL.EquipmentName(activeconn, s_objid, false);
                        }
                        else
                        {
                            o_retur = "";
                        }
                    }
                    catch
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL.IndexOf("LEVELNAVN_K") > -1)
                {
                    try
                    {
                        // This assumes the keyword starts with "LEVELNAVN_K", which is 11
                        // characters. The rest is the level field. Example: "LEVELNAVN_K3" gives
                        // "3".
                        string s_field = sSQL.Substring(11);
                        // s_field is the part after the keyword prefix. The whole row is passed so
                        // that the level-name lookup can read whatever columns it needs from it.
                        o_retur = cCommonSQL.EquipmentLevelNameFromCode(activeconn, currentDataRow, null, s_field);
                    }
                    catch
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL.IndexOf("GETWEEK") > -1)
                {
                    // Matched with IndexOf, not equality, so any keyword that contains GETWEEK
                    // takes this branch. It always reads the forfdato column.
                    int i_week = 0;
                    try
                    {
                        if (currentDataRow["forfdato"].ToString().Length > 0)
                        {
                            // The week number follows the current culture's calendar with the
                            // configured week rule and first day. A missing or bad due date gives
                            // 0.
                            i_week = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(Convert.ToDateTime(currentDataRow["forfdato"]), cStartData.CalendarWeekRule, cStartData.DayOfWeek);
                        }
                    }
                    catch
                    {
                    }
                    // The result is an int. When there is no due date the value is 0, not an empty
                    // string, so the grid shows 0 in that cell.
                    o_retur = i_week;
                }
                else if (sSQL == "RES_UTSTYR")
                {
                    // GetObjectData returns the name of the table that holds res_objectid. The row
                    // it fills through the ref argument is not read here.
                    DataRow res_ut_type_row = null;
                    // The resource object's table decides how it is named. Job history and job
                    // specification rows are first resolved to their equipment objid.
                    string s_res_ut_type = cObject.GetObjectData(activeconn, currentDataRow["res_objectid"].ToString(), ref res_ut_type_row, false);
                    if (s_res_ut_type == "utstyr")
                    {
                        o_retur = cCommonSQL.EquipmentName(activeconn, currentDataRow["res_objectid"].ToString(), false);
                    }
                    else if (s_res_ut_type == "t24jobb_historikk")
                    {
                        string s_jobhbobjid = "";
                        // Job-history rows point at equipment through their objid column. Only a
                        // non-empty objid leads to a name lookup; otherwise o_retur stays the
                        // starting empty string.
                        string s = activeconn.GetText("select objid from t24jobb_historikk where objectid = " + currentDataRow["res_objectid"].ToString(), ref s_jobhbobjid);
                        if (s_jobhbobjid.Length > 0)
                        {
                            o_retur = cCommonSQL.EquipmentName(activeconn, s_jobhbobjid, false);
                        }
                    }
                    else if (s_res_ut_type == "t29jobb_spesifikasjon")
                    {
                        string s_jobbspesobjid = "";
                        string s = activeconn.GetText("select objid from t29jobb_spesifikasjon where objectid = " + currentDataRow["res_objectid"].ToString(), ref s_jobbspesobjid);
                        if (s_jobbspesobjid.Length > 0)
                        {
                            o_retur = cCommonSQL.EquipmentName(activeconn, s_jobbspesobjid, false);
                        }
                    }
                    else
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "UTSTYR_TYPE")
                {
                    // The next keywords each pass one fixed row column to one cCommonSQL lookup. A
                    // column missing from the row throws to the caller, because none of these
                    // branches has a catch.
                    o_retur = cCommonSQL.EquipmentType(activeconn, cFunctions.ObjectIdToString(currentDataRow["objid"]));
                }
                else if (sSQL == "JOBB_NAVN")
                {

                    // JOBB_NAVN reads the row's own objectid, while the F-prefixed job keywords
                    // below read j_objectid, the job a row refers to.
                    o_retur = cCommonSQL.JobName(activeconn, cFunctions.ObjectIdToString(currentDataRow["objectid"]));
                }
                else if (sSQL == "FJOBB_NAVN")
                {
                    o_retur = cCommonSQL.JobName(activeconn, cFunctions.ObjectIdToString(currentDataRow["j_objectid"]));
                }
                else if (sSQL == "FJOBB_NAVN_TEKOK")
                {
                    // Same job column as FJOBB_NAVN, but uses JobNameTekOk with true as its third
                    // argument.
                    o_retur = cCommonSQL.JobNameTekOk(activeconn, cFunctions.ObjectIdToString(currentDataRow["j_objectid"]), true);
                }
                else if (sSQL == "FJGETSTATUS")
                {
                    // Passes null as the second argument and the raw j_objectid text, without the
                    // ObjectIdToString step used by the name lookups.
                    o_retur = cCommonSQL.JobStatus(activeconn, null, currentDataRow["j_objectid"].ToString());
                }
                else if (sSQL == "RECURINFO")
                {
                    // RECURINFO is recognised but always gives an empty cell.
                    o_retur = "";
                }
                else if (sSQL == "ELEMENTTYPE")
                {
                    o_retur = cCommonSQL.ElementType(activeconn, cFunctions.ObjectIdToString(currentDataRow["objid"]));
                }
                else if (sSQL == "ELEMENTKODE")
                {
                    o_retur = cCommonSQL.ElementKode(activeconn, cFunctions.ObjectIdToString(currentDataRow["objid"]));
                }
                else if (sSQL == "PRKMENGDE")
                {
                    try
                    {
                        string s_enhet = "";
                        string s_mengde = "";
                        if (currentDataRow.Table.Columns.Contains("enhet"))
                        {
                            s_enhet = currentDataRow["enhet"].ToString();
                        }
                        // "rs" reads antall but keeps "rs" as the unit label.
                        if (s_enhet.ToLower() == "m")
                        {
                            if (currentDataRow.Table.Columns.Contains("lengde"))
                            {
                                // ToString("0.00") uses the current culture, so 12.5 shows as
                                // "12.50" or "12,50" depending on the user's settings.
                                s_mengde = Convert.ToDouble(currentDataRow["lengde"]).ToString("0.00");
                            }
                        }
                        else if (s_enhet.ToLower() == "m2")
                        {
                            if (currentDataRow.Table.Columns.Contains("areal"))
                            {
                                s_mengde = Convert.ToDouble(currentDataRow["areal"]).ToString("0.00");
                            }
                        }
                        else if (s_enhet.ToLower() == "rs")
                        {
                            if (currentDataRow.Table.Columns.Contains("antall"))
                            {
                                s_mengde = Convert.ToDouble(currentDataRow["antall"]).ToString("0.00");
                            }
                        }
                        else
                        {
                            // When the unit is unknown, the first non-empty quantity wins in the
                            // order antall, areal, lengde, and the unit is set to match. Example:
                            // only lengde 12.5 gives "12.50 m".
                            if (currentDataRow.Table.Columns.Contains("antall") && currentDataRow["antall"].ToString().Length > 0)
                            {
                                s_mengde = Convert.ToDouble(currentDataRow["antall"]).ToString("0.00");
                                s_enhet = "stk";
                            }
                            else if (currentDataRow.Table.Columns.Contains("areal") && currentDataRow["areal"].ToString().Length > 0)
                            {
                                s_mengde = Convert.ToDouble(currentDataRow["areal"]).ToString("0.00");
                                s_enhet = "m2";
                            }
                            else if (currentDataRow.Table.Columns.Contains("lengde") && currentDataRow["lengde"].ToString().Length > 0)
                            {
                                s_mengde = Convert.ToDouble(currentDataRow["lengde"]).ToString("0.00");
                                s_enhet = "m";
                            }
                        }
                        if (s_enhet.Length > 0)
                        {
                            o_retur = s_mengde + " " + s_enhet;
                        }
                        else
                        {
                            o_retur = s_mengde;
                        }
                    }
                    catch
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "STDSKJKODE")
                {
                    // Passes the row's objectid text unchanged to SkjotselCode.
                    o_retur = cCommonSQL.SkjotselCode(activeconn, currentDataRow["objectid"].ToString());
                }
                else if (sSQL == "FJDATO")
                {
                    // A full cJob is built for each cell. GetDetailData is switched off before
                    // GetData so that only the job's own row is loaded before JobDate is read.
                    cJob job = new cJob(activeconn);
                    job.GetDetailData = false;
                    job.GetData(currentDataRow["j_objectid"].ToString());
                    o_retur = job.JobDate();
                }
                else if (sSQL == "ANALYSE_NAVN")
                {
                    o_retur = cCommonSQL.AnalyseNavn(activeconn, cFunctions.ObjectIdToString(currentDataRow["analyse_id"]));
                }
                else if (sSQL == "JS_NAME")
                {
                    // The id column is tried in this order: js_objectid, then objectid, then, for
                    // T73REL_JOBBSPES tables only, the column being drawn itself when it is
                    // OBJECTID_A or OBJECTID_B. If none applies, the cell stays empty.
                    string s_ = "";
                    if (currentDataRow.Table.Columns.Contains("js_objectid"))
                    {
                        s_ = currentDataRow["js_objectid"].ToString();
                    }
                    else if(currentDataRow.Table.Columns.Contains("objectid"))
                    {
                        s_ = currentDataRow["objectid"].ToString();
                    }
                    else if (currentDataRow.Table.TableName.ToUpper().StartsWith("T73REL_JOBBSPES") && ( sFieldName.ToUpper() == "OBJECTID_A" || sFieldName.ToUpper() == "OBJECTID_B"))
                    {
                        s_ = currentDataRow[sFieldName].ToString();
                    }
                    if (s_.Length > 0)
                    {
                        o_retur = cCommonSQL.JobSpecName(activeconn, cFunctions.ObjectIdToString(s_));
                    }
                }
                else if (sSQL == "JSREL_CODE")
                {
                    // Grids whose rows have no rel_k column get an empty cell instead of an
                    // exception.
                    if (currentDataRow.Table.Columns.Contains("rel_k"))
                        o_retur = cCommonSQL.JSRelationType(activeconn, currentDataRow["rel_k"].ToString());
                    else
                        o_retur = "";
                }
                else if (sSQL == "JOBB_NAVNF")
                {
                    // Same column as JOBB_NAVN, but passes true as the extra JobName argument.
                    o_retur = cCommonSQL.JobName(activeconn, cFunctions.ObjectIdToString(currentDataRow["objectid"]), true);
                }
                else if (sSQL == "BEST_ART")
                {
                    // The article keywords, BEST_ART, LEV_ART, ART_MANUFAC, ART_MODEL and
                    // ART_TYPE, all look up the article code in resdel_k, each asking cArticle for
                    // a different property.
                    o_retur = cArticle.ArticleInOrderName(activeconn, currentDataRow["resdel_k"].ToString());
                }
                else if (sSQL == "INV_BEST")
                {
                    // An order line is identified by the pair bestref_k and indeks. INV_BEST asks
                    // for the invoice with false as the last argument, and INV_STATUS asks for its
                    // status.
                    o_retur = cInvoice.GetInvoiceForOrder(activeconn, currentDataRow["bestref_k"].ToString(), currentDataRow["indeks"].ToString(), false);
                }
                else if (sSQL == "INV_STATUS")
                {
                    o_retur = cInvoice.GetInvoiceStatusForOrder(activeconn, currentDataRow["bestref_k"].ToString(), currentDataRow["indeks"].ToString());
                }
                else if (sSQL == "LEV_ART")
                {
                    o_retur = cArticle.ArticleSupplierType(activeconn, currentDataRow["resdel_k"].ToString());
                }
                else if (sSQL == "BUD_COMMENT")
                {
                    o_retur = cCommonSQL.GetBudgetComments(activeconn, currentDataRow);
                }
                else if (sSQL == "ART_MANUFAC")
                {
                    o_retur = cArticle.ArticleManufacturer(activeconn, currentDataRow["resdel_k"].ToString());
                }
                else if (sSQL == "ART_MODEL")
                {
                    o_retur = cArticle.ArticleModel(activeconn, currentDataRow["resdel_k"].ToString());
                }
                else if (sSQL == "BILAG_KOPITIL")
                {
                    // The two BILAG_KOPITIL keywords differ only in the format code passed,
                    // "FULLNAME" or "INITIALS".
                    o_retur = cInvoice.BilagKopiTil(activeconn, currentDataRow["objectid"].ToString(), "FULLNAME");
                }
                else if (sSQL == "BILAG_KOPITIL_INIT")
                {
                    o_retur = cInvoice.BilagKopiTil(activeconn, currentDataRow["objectid"].ToString(), "INITIALS");
                }
                else if (sSQL == "TOOL_STATUS")
                {
                    ArrayList a_bord = null;
                    // Decoded combo values are cached per key and language suffix, so switching
                    // language decodes the list again instead of reusing texts in the wrong
                    // language.
                    if (ht_combovalues != null && ht_combovalues.ContainsKey(sSQL + "-" + cStartData.LangSuffix))
                    {
                        a_bord = (ArrayList)ht_combovalues[sSQL + "-" + cStartData.LangSuffix];
                    }
                    else
                    {
                        // On a cache miss the STATUSTOOL application text is decoded into short
                        // and long names. That text is already in the current language, which is
                        // why the cache key carries the suffix.
                        a_bord = cJTComboBox.DecodeComboValues(cJTApplicationText.GetUserMessage("STATUSTOOL"));
                        if (ht_combovalues == null)
                        {
                            ht_combovalues = new Hashtable();
                        }
                        ht_combovalues.Add(sSQL + "-" + cStartData.LangSuffix, a_bord);
                    }
                    if (a_bord != null)
                    {
                        for (int i = 0; i < a_bord.Count; i++)
                        {
                            cComboValues val = (cComboValues)a_bord[i];
                            // No break is used, so when several short names match, the last one
                            // wins. No match leaves the cell empty.
                            if (val.ShortName == currentDataRow["status"].ToString())
                            {
                                o_retur = val.LongName;
                            }
                        }
                    }
                }
                else if (sSQL == "TOOL_STORE")
                {
                    // Any non-empty utldato counts as on loan. An empty date means the tool is in
                    // store, and both texts come from the application texts.
                    string s_udat = currentDataRow["utldato"].ToString();
                    if (s_udat.Length > 0)
                    {
                        o_retur = cJTApplicationText.GetUserMessage("UTLANT");
                    }
                    else
                    {
                        o_retur = cJTApplicationText.GetUserMessage("PALAGER");
                    }
                }
                else if (sSQL == "ART_TYPE")
                {
                    o_retur = cArticle.ArticleType(activeconn, currentDataRow["resdel_k"].ToString());
                }
                else if (sSQL == "BESTINDEKS")
                {
                    // No lookup is made here. For example, bestref_k "B100" with bestref_k_indeks
                    // "2" gives "B100 - 2".
                    string s_bestkode = currentDataRow["bestref_k"].ToString();
                    string s_indeks = currentDataRow["bestref_k_indeks"].ToString();
                    o_retur = s_bestkode + " - " + s_indeks;
                }
                else if (sSQL == "DEFSTATUS")
                {
                    o_retur = cCommonSQL.DefectStatus(activeconn, currentDataRow["status"].ToString());
                }
                else if (sSQL == "BOSTATUS")
                {
                    // BOSTATUS and ANMSTATUS share BestOrderStatus and differ only in the kind
                    // argument, "BESTORDER" or "ANMODN".
                    o_retur = cCommonSQL.BestOrderStatus(activeconn, currentDataRow["status"].ToString(), "BESTORDER");
                }
                else if (sSQL == "ANMSTATUS")
                {
                    o_retur = cCommonSQL.BestOrderStatus(activeconn, currentDataRow["status"].ToString(), "ANMODN");
                }
                else if (sSQL == "BEST_KAT")
                {
                    o_retur = cCommonSQL.BestCategory(activeconn, currentDataRow["kategori"].ToString());
                }
                else if (sSQL == "GENORDER")
                {
                    o_retur = cCommonSQL.BestOrderGenDoc(activeconn, currentDataRow["status"].ToString());
                }
                else if (sSQL == "GETDEPARTMENT")
                {
                    // The department is found from the pair of company code and person code on the
                    // row.
                    o_retur = cCommonSQL.GetPersonDepartment(activeconn, currentDataRow["firma_k"].ToString(), currentDataRow["person_k"].ToString());
                }
                else if (sSQL == "OBJEKT_NAVN")
                {
                    string objectID_fieldName = "objectid";

                    // Display columns named after their source map to the id column they describe.
                    // Everything else uses objectid.
                    if (sFieldName == "jobt_objectid_DSP")
                        objectID_fieldName = "jobt_objectid";
                    else if (sFieldName == "dsp_objid")
                        objectID_fieldName = "objid";
                    else if (sFieldName == "dsp_res_objectid")
                        objectID_fieldName = "res_objectid";

                    DataRow objectIdRow = null;

                    // An empty object id leaves the cell empty without a lookup.
                    if (currentDataRow[objectID_fieldName].ToString().Length > 0)
                    {
                        // GetObjectData reports the table that owns the id. Ids from tables other
                        // than equipment, job history or job specification leave the cell empty.
                        string s_type = cObject.GetObjectData(activeconn, currentDataRow[objectID_fieldName].ToString(), ref objectIdRow, false);

                        // Any table name starting with "utstyr" counts as equipment.
                        if (s_type.IndexOf("utstyr") == 0)
                        {
                            o_retur = cCommonSQL.EquipmentName(activeconn, currentDataRow[objectID_fieldName].ToString(), false);
                        }
                        else if (s_type == "t24jobb_historikk")
                        {
                            // Both job tables are named through the same JobName call, with the id
                            // passed as text without ObjectIdToString.
                            o_retur = cCommonSQL.JobName(activeconn, currentDataRow[objectID_fieldName].ToString());
                        }
                        else if (s_type == "t29jobb_spesifikasjon")
                        {
                            o_retur = cCommonSQL.JobName(activeconn, currentDataRow[objectID_fieldName].ToString());
                        }
                    }
                }
                else if (sSQL == "GET_KONTO" || sSQL == "GET_KOSTNADSSTED")
                {

                    try
                    {
                        // Account and cost place come from the equipment in jobt_objectid, not
                        // from the row. objekt_kode is read first so it can be compared with the
                        // equipment's cost place.
                        string s_jobt_objectid = cFunctions.ObjectIdToString(currentDataRow["jobt_objectid"]);
                        string s_status = currentDataRow["objekt_kode"].ToString();
                        if (s_jobt_objectid.Length > 0)
                        {
                            string s_konto = "";
                            string s_sted = "";
                            // GetEquipAccountInfo fills both s_konto and s_sted in one call, so
                            // either keyword needs only one equipment lookup before it names the
                            // value it shows.
                            string s_retur = cCommonSQL.GetEquipAccountInfo(activeconn, s_jobt_objectid, ref s_konto, ref s_sted);
                            // A failed account lookup throws into the silent catch below, so the
                            // cell stays empty.
                            if (s_retur != "OK")
                                throw new Exception(s_retur);
                            if (s_status != s_sted)
                            {
                                // This display lookup also writes the cost place into the row's
                                // objekt_kode when it differs. That marks the row as modified just
                                // by showing it.
                                currentDataRow["objekt_kode"] = s_sted;
                            }
                            if (sSQL == "GET_KONTO")
                            {
                                o_retur = cCommonSQL.GetAccountName(activeconn, s_konto);
                            }
                            else
                            {
                                o_retur = cCommonSQL.GetCostPlaceName(activeconn, s_sted);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else if (sSQL == "GET_NET_AMOUNT")
                {
                    try
                    {
                        string s_avg = currentDataRow["avgifts_kode"].ToString();

                        string s_net = currentDataRow["netto_belop"].ToString();
                        // A stored netto_belop always wins. The calculation runs only when that
                        // field is empty.
                        if (s_net.Length > 0)
                        {
                            o_retur = s_net;
                        }
                        else
                        {
                            if (s_avg.Length > 0)
                            {
                                string s_calc = "";
                                string s_perc = cCommonSQL.GetMVAPercent(activeconn, s_avg, ref s_calc);
                                double d_perc = Convert.ToDouble(s_perc);
                                string s_total = currentDataRow["belop"].ToString();
                                if (s_total.Length > 0)
                                {
                                    double d_netamount = 0;
                                    // A calculation code other than M, P or F leaves o_retur as
                                    // the empty string, so the cell shows nothing even though
                                    // belop is set.
                                    if (s_calc == "M")
                                    {
                                        // The divisor is 1 + d_perc, so here the percentage is
                                        // used as a fraction. Example: belop 125 with d_perc 0.25
                                        // gives 100.
                                        d_netamount = Convert.ToDouble(s_total) / (1 + d_perc);
                                        o_retur = d_netamount;
                                    }
                                    else if (s_calc == "P")
                                    {
                                        // For "P" the percentage is a whole number. Example: belop
                                        // 100 with d_perc 25 gives 100 + 25 = 125.
                                        d_netamount = Convert.ToDouble(s_total) + ((Convert.ToDouble(s_total) * (d_perc / 100)));
                                        o_retur = d_netamount;
                                    }
                                    else if (s_calc == "F")
                                    {
                                        // For "F" the value from GetMVAPercent is added as a fixed
                                        // amount. Example: belop 100 with 10 gives 110.
                                        d_netamount = Convert.ToDouble(s_total) + d_perc;
                                        o_retur = d_netamount;
                                    }
                                }
                                else
                                {
                                    o_retur = "";
                                }
                            }
                            else
                            {
                                o_retur = "";
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else if (sSQL == "GET_UTS_TEKN")
                {                    
                    // The column's own field name is passed along with the object id and equipment
                    // code, so one keyword serves many technical-data columns.
                    o_retur = cFunctions.GetUtsTeknValue(activeconn, sFieldName, cFunctions.ObjectIdToString(currentDataRow["objid"]), currentDataRow["utstyr_k"].ToString());
                }
                else if (sSQL == "ORD_ENHPRIS")
                {
                    // The result is a double, or the int 0 when there is no count. For example,
                    // antatt_pris 300 with antall 4 gives 75.0, and antall empty gives 0.
                    double d_totprice = 0;
                    if (currentDataRow["antatt_pris"].ToString().Length > 0)
                    {
                        d_totprice = Convert.ToDouble(currentDataRow["antatt_pris"]);
                    }
                    double d_amount = 0;
                    if (currentDataRow["antall"].ToString().Length > 0)
                    {
                        d_amount = Convert.ToDouble(currentDataRow["antall"]);
                    }
                    // A zero or empty count gives 0 instead of dividing by zero. Example: price
                    // 300 for 4 units gives 75.
                    if (d_amount != 0)
                    {
                        o_retur = d_totprice / d_amount;
                    }
                    else
                    {
                        o_retur = 0;
                    }                    
                }
                else if (sSQL == "ENH_PRIS")
                {
                    // The result is the price as text. d_unitprice changes only when kode is
                    // non-empty, so a row without a code shows the unit price left by an earlier
                    // price column.
                    string s_resource = currentDataRow["restype"].ToString();
                    string s_status = "";
                    // Job specification grids and the M_A category have no status column and are
                    // treated as not "U".
                    if (s_gridcategory == "JS" || s_gridcategory == "M_A")
                    {
                        s_status = "";
                    }
                    else
                    {
                        s_status = currentDataRow["status"].ToString();
                    }
                    // Status "U" uses the price stored on the row instead of looking up the
                    // resource's current unit price.
                    if (s_status == "U")
                    {
                        double d_retpris = 0;
                        if (currentDataRow["pris"].ToString().Length > 0)
                        {
                            d_retpris = Convert.ToDouble(currentDataRow["pris"]);
                        }
                        o_retur = d_retpris.ToString();
                    }
                    else
                    {
                        if (s_resource != null && s_resource.Length > 0)
                        {
                            string s_kode = currentDataRow["kode"].ToString();
                            if (s_kode.Length > 0)
                            {
                                // The row's stored pris text is passed in as well as restype and
                                // kode, so the price lookup can take it into account.
                                d_unitprice = cCommonSQL.GetResourceUnitPrice(activeconn, s_resource, s_kode, currentDataRow["pris"].ToString());
                            }
                            o_retur = d_unitprice.ToString();
                        }
                        else
                        {
                            o_retur = "";
                        }
                    }
                }
                else if (sSQL == "TOT_PRIS")
                {
                    // Works out hours, pieces and unit price, then lets GetTotalPriceForResource
                    // combine them by resource type.
                    string s_status = "";
                    if (s_gridcategory == "JS" || s_gridcategory == "M_A")
                    {
                        s_status = "";
                    }
                    else
                    {
                        s_status = currentDataRow["status"].ToString();
                    }
                    string s_hrs = "0";
                    string s_pcs = "0";
                    if (s_status == "U")
                    {
                        string s_pri = currentDataRow["pris"].ToString();
                        s_hrs = currentDataRow["timer"].ToString();
                        s_pcs = currentDataRow["antall"].ToString();
                        if (s_pri != null && s_pri.Length > 0)
                        {
                            // For status "U" the stored pris overwrites d_unitprice, so
                            // RESTBUDSJETT_OBJ, if it runs next, subtracts that price.
                            d_unitprice = Convert.ToDouble(currentDataRow["pris"].ToString());
                        }
                        else
                        {
                            d_unitprice = 0;
                        }
                    }
                    else
                    {
                        string s_resource = currentDataRow["restype"].ToString();
                        if (s_gridcategory == "JS" || s_gridcategory == "M_A")
                        {
                            s_hrs = currentDataRow["timer"].ToString();
                            s_pcs = currentDataRow["antall"].ToString();
                        }
                        else
                        {
                            // Outside those categories the estimated hours and quantities are used
                            // for rows not in status "U".
                            s_hrs = currentDataRow["timer_est"].ToString();
                            s_pcs = currentDataRow["antall_est"].ToString();
                        }
                        if (s_resource != null && s_resource.Length > 0)
                        {
                            string s_kode = currentDataRow["kode"].ToString();
                            if (s_kode.Length > 0)
                            {
                                d_unitprice = cCommonSQL.GetResourceUnitPrice(activeconn, s_resource, s_kode, currentDataRow["pris"].ToString());
                            }
                        }
                    }
                    // The total is always computed, even when no unit price was set in this call,
                    // in which case d_unitprice holds its earlier value.
                    o_retur = cFunctions.GetTotalPriceForResource(currentDataRow["restype"].ToString(), s_pcs, s_hrs, d_unitprice);
                }
                else if (sSQL == "FORBRUK_OBJ_PALOPT")
                {

                    // These fixed flags mean only actual and planned figures are summed, with
                    // every cost class switched off, and they ignore the host form's choices.
                    bool b_includePers = false;
                    bool b_includeArt = false;
                    bool b_includeDiv = false;
                    bool b_includeExtOper = false;
                    bool b_includeMat = false;

                    bool b_actual = true;
                    bool b_plan = true;

                    // The year, object and account on the row are the three keys of the yearly
                    // cost query. The flags above decide which cost classes are counted.
                    string s_aar = currentDataRow["aar"].ToString();
                    s_objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                    string s_konto = currentDataRow["konto"].ToString();

                    // Without a year the lookup is skipped and the cost shows as zero.
                    d_inccuredCons = 0;
                    if (s_aar != null && s_aar.Length > 0)
                    {
                        d_inccuredCons = cFunctions.GetResourceUseIncurredForObject(activeconn, s_aar, s_objid, s_konto, b_includePers, b_includeArt, b_includeDiv, b_includeExtOper, b_includeMat, b_actual, b_plan);
                    }
                    // {0:C} formats with the current culture's currency symbol and decimals, so
                    // the cell holds text and not a number.
                    o_retur = String.Format("{0:C}", d_inccuredCons);
                }
                else if (sSQL == "FORBRUK_OBJ_PLANLAGT")
                {

                    // s_ receives the host form's type name from GetForm. External operations and
                    // materials stay included, and the actual and plan flags stay false here.
                    string s_ = "";
                    bool b_includePers = true;
                    bool b_includeArt = true;
                    bool b_includeDiv = true;
                    bool b_includeExtOper = true;
                    bool b_includeMat = true;

                    bool b_actual = false;
                    bool b_plan = false;

                    // The cost-class flags follow the host form only when it is the equipment
                    // form. Otherwise all classes are included.
                    Control ctrl = cFunctionKeys.GetForm(this.par_gridcontr, ref s_);
                    if (ctrl != null && s_ == "JTFormObject")
                    {
                        // The form is cast only after its type name has been checked, so the cast
                        // cannot fail for other forms.
                        cEquipForm form = (cEquipForm)ctrl;
                        b_includePers = form.IncludePersCost;
                        b_includeArt = form.IncludeArtCost;
                        b_includeDiv = form.IncludeDivCost;
                    }

                    string s_aar = currentDataRow["aar"].ToString();
                    s_objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                    string s_konto = currentDataRow["konto"].ToString();

                    // Reset before the lookup so that a row without a year shows 0 instead of the
                    // previous row's planned cost.
                    d_plannedCons = 0;
                    if (s_aar != null && s_aar.Length > 0)
                    {
                        d_plannedCons = cFunctions.GetResourceUsePlannedForObject(activeconn, s_aar, s_objid, s_konto, b_includePers, b_includeArt, b_includeDiv, b_includeExtOper, b_includeMat, b_actual, b_plan);
                    }
                    o_retur = String.Format("{0:C}", d_plannedCons);
                }
                else if (sSQL == "FORBRUK_OBJ_BESTILT")
                {

                    // Same flag handling as FORBRUK_OBJ_PLANLAGT, but the ordered-cost lookup
                    // fills d_ordredCons.
                    string s_ = "";
                    bool b_includePers = true;
                    bool b_includeArt = true;
                    bool b_includeDiv = true;
                    bool b_includeExtOper = true;
                    bool b_includeMat = true;

                    bool b_actual = false;
                    bool b_plan = false;

                    Control ctrl = cFunctionKeys.GetForm(this.par_gridcontr, ref s_);
                    if (ctrl != null && s_ == "JTFormObject")
                    {
                        cEquipForm form = (cEquipForm)ctrl;
                        b_includePers = form.IncludePersCost;
                        b_includeArt = form.IncludeArtCost;
                        b_includeDiv = form.IncludeDivCost;
                    }

                    string s_aar = currentDataRow["aar"].ToString();
                    s_objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                    string s_konto = currentDataRow["konto"].ToString();

                    // Reset first for the same reason as d_plannedCons: a row without a year must
                    // show zero.
                    d_ordredCons = 0;
                    if (s_aar != null && s_aar.Length > 0)
                    {
                        d_ordredCons = cFunctions.GetResourceUseOrderedForObject(activeconn, s_aar, s_objid, s_konto, b_includePers, b_includeArt, b_includeDiv, b_includeExtOper, b_includeMat, b_actual, b_plan);
                    }
                    o_retur = String.Format("{0:C}", d_ordredCons);
                }
                else if (sSQL == "FORBRUK_TOT")
                {
                    // FORBRUK_TOT adds up the three consumption values that the
                    // FORBRUK_OBJ_PALOPT, FORBRUK_OBJ_BESTILT and FORBRUK_OBJ_PLANLAGT columns
                    // left in the instance fields, so it is only right when those columns were
                    // computed for the same row just before it. The sum is stored in d_unitprice,
                    // not a field of its own, and RESTBUDSJETT_OBJ reads it from there. Example:
                    // incurred 100, ordered 50 and planned 25 give 175.
                    d_unitprice = d_inccuredCons + d_ordredCons + d_plannedCons;
                    o_retur = String.Format("{0:C}", d_unitprice);
                }
                else if (sSQL == "RES_NAME")
                {
                    // Store names are added only for resource types R and S, and ENTREPRISE
                    // replaces the name entirely. For example, an R resource named "Filter" kept
                    // in store "Main" shows "Filter Lager: Main".
                    o_retur = cCommonSQL.GetResourceName(activeconn, currentDataRow["restype"].ToString(), currentDataRow["kode"].ToString());
                    if (currentDataRow["restype"].ToString() == "R")
                    {
                        o_retur = o_retur + " Lager: " + cStore.GetStoreName(activeconn, currentDataRow["lager"].ToString(), currentDataRow["kode"].ToString());
                    }
                    else if (currentDataRow["restype"].ToString() == "S")
                    {
                        o_retur = o_retur + " Lager: " + cTool.GetStoreNameForTool(activeconn, currentDataRow["kode"].ToString());
                    }
                    else if (currentDataRow["restype"].ToString() == "ENTREPRISE")
                    {
                        o_retur = cJTApplicationText.GetUserMessage("TOTENTRKOST");
                    }
                }
                else if (sSQL == "RES_AMOUNT")
                {
                    // The whole row is passed, and GetResourceEstAmount picks the columns it
                    // needs.
                    o_retur = cCommonSQL.GetResourceEstAmount(activeconn, currentDataRow);
                }
                else if (sSQL == "PARKSKJ")
                {
                    // The three PARK keywords share GetParkObjectName and pass the keyword itself
                    // as the mode. PARKDETN reads prolanddetail_id instead of objinf_id.
                    o_retur = cParkObject.GetParkObjectName(activeconn, currentDataRow["objinf_id"].ToString(), sSQL);
                }
                else if (sSQL == "PARKMENGDE")
                {
                    o_retur = cParkObject.GetParkObjectName(activeconn, currentDataRow["objinf_id"].ToString(), sSQL);
                }
                else if (sSQL == "PARKDETN")
                {
                    o_retur = cParkObject.GetParkObjectName(activeconn, currentDataRow["prolanddetail_id"].ToString(), sSQL);
                }                
                else if (sSQL == "RES_TYPE")
                {
                    o_retur = cCommonSQL.GetResourceType(activeconn, currentDataRow["restype"].ToString());
                }
                else if (sSQL == "CONSUM_O")
                {
                    o_retur = cCommonSQL.GetSparePartConsumptionOrigin(activeconn, currentDataRow["opphav"].ToString());
                }
                else if (sSQL == "BILAG_NR")
                {
                    o_retur = cInvoice.GetInvoiceID(activeconn, currentDataRow["bilag_objectid"].ToString());
                }
                else if (sSQL == "STORELABEL")
                {
                    // Only resource type R gets the store label. All other types show an empty
                    // cell.
                    if (currentDataRow["restype"].ToString() == "R")
                    {
                        o_retur = cJTApplicationText.GetUserMessage("MStore");
                    }
                    else
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "JOB_ARSAK")
                {
                    o_retur = cCommonSQL.GetJobCause(activeconn, currentDataRow["objectid"].ToString());
                }
                else if (sSQL == "FORBRUK_AKK")
                {
                    // Every cost class and both the actual and plan flags start as true. Only an
                    // equipment host form can switch off personnel, article or miscellaneous
                    // costs.
                    string s_ = "";
                    bool b_includePers = true;
                    bool b_includeArt = true;
                    bool b_includeDiv = true;
                    bool b_includeExtOper = true;
                    bool b_includeMat = true;
                    bool b_actual = true;
                    bool b_plan = true;

                    Control ctrl = cFunctionKeys.GetForm(this.par_gridcontr, ref s_);
                    if (ctrl != null && s_ == "JTFormObject")
                    {
                        cEquipForm form = (cEquipForm)ctrl;
                        b_includePers = form.IncludePersCost;
                        b_includeArt = form.IncludeArtCost;
                        b_includeDiv = form.IncludeDivCost;
                    }

                    string s_aar = currentDataRow["aar"].ToString();
                    s_objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                    string s_konto = currentDataRow["konto"].ToString();

                    // Reset so that a row without a year shows zero accumulated use instead of the
                    // value left from the previous row.
                    d_accConsumed = 0;
                    if (s_aar != null && s_aar.Length > 0)
                    {
                        d_accConsumed = cFunctions.GetAccResourceUsePlannedForObject(activeconn, s_aar, s_objid, s_konto, b_includePers, b_includeArt, b_includeDiv, b_includeExtOper, b_includeMat, b_actual, b_plan);
                    }
                    o_retur = String.Format("{0:C}", d_accConsumed);
                }
                else if (sSQL == "RESTBUDSJETT_OBJ")
                {
                    // bsum is the row's budget sum, parsed in the current culture. The catch
                    // covers both empty and non-numeric text.
                    string s_csum = currentDataRow["bsum"].ToString();
                    double d_csum = 0;
                    try
                    {
                        d_csum = Convert.ToDouble(s_csum);
                    }
                    catch
                    {
                        d_csum = 0;
                    }
                    // This subtracts d_unitprice, the total left by FORBRUK_TOT (or by a price
                    // column, if one ran more recently), from the row's budget sum. Example: bsum
                    // 200 after a total of 175 gives 25. If bsum is empty or not a number, the
                    // budget counts as 0 and the result is negative.
                    double d_rest = d_csum - d_unitprice;
                    o_retur = String.Format("{0:C}", d_rest);
                }
                else if (sSQL == "NEDETID")
                {
                    // A missing or non-numeric downtime counts as 0. {0:n} uses the current
                    // culture's number format, so 2.5 shows as "2.50" under an English culture,
                    // followed by the unit text for ned_enh.
                    double d_value = 0;
                    try
                    {
                        d_value = Convert.ToDouble(currentDataRow["nedetid"]);
                    }
                    catch
                    {
                        d_value = 0;
                    }
                    string s_enh = currentDataRow["ned_enh"].ToString();
                    o_retur = string.Format("{0:n}", d_value) + " " + cFunctions.GetTimeUnit(s_enh);
                }
                else if (sSQL == "INTERV")
                {
                    // Same formatting as NEDETID, but for the interval value and its interv_enh
                    // unit code.
                    double d_value = 0;
                    try
                    {
                        d_value = Convert.ToDouble(currentDataRow["interv"]);
                    }
                    catch
                    {
                        d_value = 0;
                    }
                    string s_enh = currentDataRow["interv_enh"].ToString();
                    o_retur = String.Format("{0:n}", d_value) + " " + cFunctions.GetTimeUnit(s_enh);
                }
                else if (sSQL == "RESTBUDSJETT_AKK")
                {
                    // This uses d_accbudget from BUDSJETT_AKK and d_accConsumed from FORBRUK_AKK.
                    // Both keep their last value across rows, so both columns must be evaluated
                    // for this row first. Example: budget 1000 and consumed 400 give 600.
                    double d_rest = d_accbudget - d_accConsumed;
                    o_retur = String.Format("{0:C}", d_rest);
                }
                else if (sSQL == "BUDSJETT_AKK")
                {
                    // Period and account are passed to the budget lookup but are not required.
                    // Only object, year and revision must be non-empty.
                    s_objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                    string s_aar = currentDataRow["aar"].ToString();
                    string s_per = currentDataRow["periode"].ToString();
                    string s_rev = currentDataRow["rev"].ToString();
                    string s_konto = currentDataRow["konto"].ToString();
                    // The budget is looked up only when object, year and revision are all set.
                    // Otherwise the previous value stays.
                    if (s_objid.Length > 0 && s_aar.Length > 0 && s_rev.Length > 0)
                    {
                        d_accbudget = cFunctions.GetAccumulatedBudget(activeconn, s_objid, s_aar, s_per, s_rev, s_konto);
                    }
                    o_retur = String.Format("{0:C}", d_accbudget);

                }
                else if (sSQL == "BUDGREVSTATUS")
                {
                    // The status of a budget revision is found from year, period and revision, and
                    // any error shows an empty cell.
                    try
                    {
                        string s_aar = currentDataRow["aar"].ToString();
                        string s_per = currentDataRow["periode"].ToString();
                        string s_rev = currentDataRow["rev"].ToString();
                        o_retur = cFunctions.GetBudgetRevisionStatus(activeconn, s_aar, s_per, s_rev);
                    }
                    catch
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "GYLDIGREV")
                {
                    // When the row has no revision, the valid revision for its year and period is
                    // looked up. When it has one, the stored revision is shown unchanged.
                    try
                    {
                        string s_aar = currentDataRow["aar"].ToString();
                        string s_per = currentDataRow["periode"].ToString();
                        string s_rev = currentDataRow["rev"].ToString();
                        if (s_rev.Length == 0)
                        {
                            // -1 means no valid revision was found, and the cell then shows empty.
                            // A revision is looked up only when both year and period are set.
                            int i_rev = -1;
                            if (s_aar.Length > 0 && s_per.Length > 0)
                            {
                                i_rev = cFunctions.GetValidBudgetRevision(activeconn, s_aar, s_per);
                            }
                            if (i_rev > -1)
                            {
                                o_retur = i_rev;
                            }
                            else
                            {
                                o_retur = "";
                            }
                        }
                        else
                        {
                            o_retur = currentDataRow["rev"].ToString();
                        }
                        // Only the b_update pass, which happens when the user edits the cell,
                        // writes the resolved revision back into the row's rev column.
                        if (b_update && o_retur.ToString().Length > 0)
                        {
                            // Writing rev changes the bound row itself, so the resolved revision
                            // becomes part of the data that is later saved.
                            currentDataRow["rev"] = o_retur.ToString();
                        }
                    }
                    catch
                    {
                        o_retur = "";
                    }
                }
                else if (sSQL == "GETSTATUS")
                {
                    // Event and history grids mix job and defect rows, so the status text is
                    // chosen by category. J means job, F means defect, and anything else shows the
                    // raw code.
                    if (s_gridtype == "HENDELSE" || s_gridtype == "HENDELSER" || s_gridtype == "HISTORY_U")
                    {
                        // Event rows may carry their status in status or in status_k, so both
                        // columns are tried before the category is checked.
                        string s_stat = "";
                        if (currentDataRow.Table.Columns.Contains("status"))
                        {
                            s_stat = currentDataRow["status"].ToString();
                        }
                        else if (currentDataRow.Table.Columns.Contains("status_k"))
                        {
                            s_stat = currentDataRow["status_k"].ToString();
                        }
                        if (currentDataRow["kategori"].ToString() == "J")
                        {
                            o_retur = cCommonSQL.JobStatus(activeconn, s_stat);
                        }
                        else if (currentDataRow["kategori"].ToString() == "F")
                        {
                            o_retur = cCommonSQL.DefectStatus(activeconn, s_stat);
                        }
                        else
                        {
                            o_retur = s_stat;
                        }
                    }
                    else
                    {
                        // Grids of other types always read status_k as a job status.
                        o_retur = cCommonSQL.JobStatus(activeconn, currentDataRow["status_k"].ToString());
                    }
                }
                else if (sSQL == "GETSYSSTATUS")
                {
                    // Only the two event grid types are included here. HISTORY_U, which GETSTATUS
                    // treats as an event grid, goes to the job system-status path.
                    if (s_gridtype == "HENDELSE" || s_gridtype == "HENDELSER")
                    {
                        if (currentDataRow["kategori"].ToString() == "J")
                        {
                            // System statuses are looked up as "SYS" followed by the code, which
                            // keeps them apart from user statuses in the same code table.
                            o_retur = cCommonSQL.JobStatus(activeconn, "SYS" + currentDataRow["systemstatus"].ToString());
                        }
                        else if (currentDataRow["kategori"].ToString() == "F")
                        {
                            o_retur = cCommonSQL.DefectStatus(activeconn, currentDataRow["status"].ToString());
                        }
                        else
                        {
                            o_retur = currentDataRow["status"].ToString();
                        }
                    }
                    else
                    {
                        o_retur = cCommonSQL.JobStatus(activeconn, "SYS" + currentDataRow["systemstatus"].ToString());
                    }
                }
                else if (sSQL == "GETCOSTSTATUS")
                {
                    // Invoice and cost rows get fixed literal texts rather than application texts.
                    // An ENTREPRISE row whose status_k is not "R" leaves the cell empty.
                    if (currentDataRow["restype"].ToString() == "FAKTURA")
                    {
                        o_retur = "Fakturert";
                    }
                    else if (currentDataRow["restype"].ToString() == "KOSTNAD" || currentDataRow["restype"].ToString() == "KOSTNAD_V")
                    {
                        o_retur = "Kostnadsført i Visma";
                    }
                    else if (currentDataRow["restype"].ToString() == "ANMODN" || currentDataRow["restype"].ToString() == "BESTORDER")
                    {
                        // Request and order rows pass their own restype as the kind, so
                        // BestOrderStatus reads the matching status list.
                        o_retur = cCommonSQL.BestOrderStatus(activeconn, currentDataRow["status_k"].ToString(), currentDataRow["restype"].ToString());
                    }
                    else if (currentDataRow["restype"].ToString() == "ENTREPRISE")
                    {
                        if (currentDataRow["status_k"].ToString() == "R")
                        {
                            o_retur = cJTApplicationText.GetUserMessage("TILTSTATUS_REG");
                        }
                    }
                    else
                    {
                        o_retur = cCommonSQL.JobStatus(activeconn, currentDataRow["status_k"].ToString());
                    }
                }
                else if (sSQL == "JOBBSPES_STYRING")
                {
                    // Looks up the control type of the job specification named by the row's
                    // objectid.
                    o_retur = cFunctions.WorkOrderSpecControlType(activeconn, currentDataRow["objectid"].ToString());
                }
                else if (sSQL == "TIL_INDIVID")
                {
                    // TIL_INDIVID and FRA_INDIVID share GetToIndivid. The last argument is false
                    // for the target and true for the source.
                    o_retur = cIndividual.GetToIndivid(activeconn, currentDataRow, false);
                }
                else if (sSQL == "FRA_INDIVID")
                {
                    o_retur = cIndividual.GetToIndivid(activeconn, currentDataRow, true);
                }
                else if (sSQL == "HIGH_RISK")
                {
                    // Passing null as the revision asks for the highest risk without naming a
                    // revision.
                    o_retur = cAnalysis.GetHighestRisk(activeconn, currentDataRow["analyse_id"].ToString(), null);
                }
                else if (sSQL == "RCM_OBJ")
                {
                    // This branch returns at once, unlike the others, which fall through to the
                    // single return at the end.
                    return cAnalysis.AnalysisObjectName(activeconn, currentDataRow["objid"].ToString(), currentDataRow["parent_objectid"].ToString());
                }
                else if (sSQL == "RCM_FUNK")
                {
                    // Rows with no revision column, or revision "0", use their own codes.
                    // Otherwise the text is read from the analysis revision.
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        // For an unrevised row, null analysis id and revision are passed with the
                        // row's own code. For a revised row the code is null and the text is read
                        // through analyse_id and siste_revisjon. The RCM_FUFE, RCM_FMOD and
                        // RCM_FAAR branches below follow the same pattern.
                        o_retur = cAnalysis.FunctionAnalysis(activeconn, null, null, currentDataRow["funksjon"].ToString());
                    }
                    else
                    {
                        o_retur = cAnalysis.FunctionAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), null);
                    }
                }
                else if (sSQL == "RCM_FUFE")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        o_retur = cAnalysis.FunctionDefectAnalysis(activeconn, null, null, currentDataRow["funkfeil"].ToString());
                    }
                    else
                    {
                        o_retur = cAnalysis.FunctionDefectAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), null);
                    }
                }
                else if (sSQL == "RCM_FMOD")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        o_retur = cAnalysis.DefectmodeAnalysis(activeconn, null, null, currentDataRow["feilmode"].ToString());
                    }
                    else
                    {
                        o_retur = cAnalysis.DefectmodeAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), null);
                    }
                }
                else if (sSQL == "RCM_FAAR")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        o_retur = cAnalysis.DefectCauseAnalysis(activeconn, null, null, currentDataRow["feilaarsak"].ToString());
                    }
                    else
                    {
                        o_retur = cAnalysis.DefectCauseAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), null);
                    }
                }
                else if (sSQL == "A_RISK")
                {
                    // A risk stored on the row is used only for unrevised rows. Otherwise the
                    // highest risk of that revision is computed.
                    if (currentDataRow.Table.Columns.Contains("risiko") && (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0"))
                    {
                        o_retur = currentDataRow["risiko"].ToString();
                    }
                    else
                    {
                        o_retur = cAnalysis.GetHighestRisk(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString());
                    }
                }
                else if (sSQL == "A_UTF_DATO")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        o_retur = currentDataRow["utfort_dato"].ToString();
                    }
                    else
                    {
                        // A revised row shows the execution date of its revision.
                        int i_revid = cFunctions.ObjectIdToInt(cAnalysis.GetRevisionID(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString()));
                        // The revision id is bound as an int parameter instead of being put into
                        // the SQL text. A failed query or no matching row leaves the cell empty.
                        DataSet ds_rev = new DataSet();
                        activeconn.NewSelectCommand("select utfort_dato from t163rcm_analyse where analyse_id = ?");
                        activeconn.NewParameterValue("Select", "analyse_id", "int", 0, i_revid);
                        if (activeconn.GetDataSetForSelectCommand(ref ds_rev, "t163rcm_analyse") == "OK" && ds_rev.Tables[0].Rows.Count > 0)
                        {
                            o_retur = ds_rev.Tables[0].Rows[0]["utfort_dato"].ToString();
                        }
                    }
                }
                else if (sSQL == "A_LIFETIME")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        // The code type "LIFETIME" tells Analysiscode which code list to use.
                        // Unrevised rows pass the row's levetid, and revised rows pass an empty
                        // code.
                        o_retur = cAnalysis.Analysiscode(activeconn, null, null, "LIFETIME", currentDataRow["levetid"].ToString());
                    }
                    else
                    {
                        o_retur = cAnalysis.Analysiscode(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), "LIFETIME", "");
                    }
                }
                else if (sSQL == "A_VEDLTILT")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        // Same pattern as A_LIFETIME, with the "VEDLTILT" code type and the row's
                        // vedltype.
                        o_retur = cAnalysis.Analysiscode(activeconn, null, null, "VEDLTILT", currentDataRow["vedltype"].ToString());
                    }
                    else
                    {
                        o_retur = cAnalysis.Analysiscode(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), "VEDLTILT", "");
                    }
                }
                else if (sSQL == "RCM_VEDLTILT_DESC" || sSQL == "RCM_VEDLTILT_DEP" || sSQL == "RCM_VEDLTILT_CIR")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        // For unrevised rows, revision "0" is passed explicitly.
                        o_retur = cAnalysis.GetFirstMaintAction(activeconn, sSQL.ToString(), currentDataRow["analyse_id"].ToString(), "0");
                    }
                    else
                    {
                        o_retur = cAnalysis.GetFirstMaintAction(activeconn, sSQL.ToString(), currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString());
                    }
                }
                else if (sSQL == "A_ANTJS")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        // Counts job specifications for the analysis. Unrevised rows pass null as
                        // the revision.
                        o_retur = cAnalysis.NoofJSAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), null);
                    }
                    else
                    {
                        o_retur = cAnalysis.NoofJSAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString());
                    }
                }
                else if (sSQL == "SKJULT")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        o_retur = cAnalysis.HiddenFuncDefect(activeconn, null, null, currentDataRow["skjult"].ToString());
                    }
                    else
                    {
                        // Unlike the other RCM branches, the revised path still passes the row's
                        // skjult value as the last argument.
                        o_retur = cAnalysis.HiddenFuncDefect(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), currentDataRow["skjult"].ToString());
                    }
                }
                else if (sSQL.IndexOf("INTERVAL_") > -1)
                {
                    // "INTERVAL_" is 9 characters. The rest names the value column, and "_enh" is
                    // appended for its unit column. Example: "INTERVAL_interv" reads interv and
                    // interv_enh.
                    string s_field = sSQL.Substring(9);
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        // Both the value column and its unit column must exist on the row. A
                        // missing one throws to the caller, because this branch has no catch.
                        o_retur = cAnalysis.IntervalText(activeconn, null, null, currentDataRow[s_field].ToString(), currentDataRow[s_field + "_enh"].ToString(), s_field);
                    }
                    else
                    {
                        o_retur = cAnalysis.IntervalText(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), currentDataRow[s_field].ToString(), currentDataRow[s_field + "_enh"].ToString(), s_field);
                    }
                }
                else if (sSQL == "RELTAB_INTERV" || sSQL == "RELTAB_NEDETID")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        // The keyword itself is passed through, so RelTabIntervalText can tell the
                        // interval case from the downtime case.
                        o_retur = cAnalysis.RelTabIntervalText(activeconn, sSQL, currentDataRow["analyse_id"].ToString(), null);
                    }
                    else
                    {
                        o_retur = cAnalysis.RelTabIntervalText(activeconn, sSQL, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString());
                    }
                }
                else if (sSQL == "TILST_KN")
                {
                    // The TILST location and value keywords pass the whole row. Each value keyword
                    // supplies its own code, "O", "N", "S", "C" or the empty string, to
                    // GetValueText.
                    o_retur = cCondition.GetLocation(activeconn, currentDataRow, false);
                }
                else if (sSQL == "TILST_UTS")
                {
                    o_retur = cCondition.GetLocation(activeconn, currentDataRow, true);
                }
                else if (sSQL == "TILST_OVRE")
                {
                    o_retur = cCondition.GetValueText(activeconn, currentDataRow, "O");
                }
                else if (sSQL == "TILST_NEDRE")
                {
                    o_retur = cCondition.GetValueText(activeconn, currentDataRow, "N");
                }
                else if (sSQL == "TILST_ENHET")
                {
                    o_retur = cCondition.GetValueUnit(activeconn, currentDataRow);
                }
                else if (sSQL == "TILST_SISTE")
                {
                    o_retur = cCondition.GetValueText(activeconn, currentDataRow, "S");
                }
                else if (sSQL == "TILST_AVL")
                {
                    o_retur = cCondition.GetValueText(activeconn, currentDataRow, "");
                }
                else if (sSQL == "TILST_AVL_COMMENT")
                {
                    o_retur = cCondition.GetValueText(activeconn, currentDataRow, "C");
                }
                else if (sSQL == "TILST_PAR")
                {
                    // The condition-name branches are among the few that receive b_update and
                    // newvalue, so an edit to such a column reaches the lookup on the update pass.
                    o_retur = cCondition.GetCondName(activeconn, cFunctions.ObjectIdToString(currentDataRow["tilst_objectid"]), b_update, newvalue);
                }
                else if (sSQL == "KONS_PAR")
                {
                    o_retur = cCondition.GetCondParamName(activeconn, currentDataRow["paramnr"].ToString());
                }
                else if (sSQL == "TILST_TYPE")
                {
                    o_retur = cCondition.GetCondTypeName(activeconn, currentDataRow["paramnr"].ToString());
                }
                else if (sSQL == "TILST_NAVN")
                {
                    o_retur = cCondition.GetCondName(activeconn, cFunctions.ObjectIdToString(currentDataRow["objectid"]), b_update, newvalue);
                }
                else if (sSQL == "TILST_NAVN_CHART")
                {
                    o_retur = cCondition.GetCondName(activeconn, cFunctions.ObjectIdToString(currentDataRow["tilst_objectid"]), b_update, newvalue);
                }
                else if (sSQL == "TILST_NAVN_L")
                {
                    // The TILST_NAVN_L, _D, _N, _P and _V branches differ only in the condition
                    // table named in the last argument.
                    o_retur = cCondition.GetCondNameDP(activeconn, cFunctions.ObjectIdToString(currentDataRow["objectid"]), b_update, newvalue, "t160tilstander_l");
                }
                else if (sSQL == "TILST_NAVN_D")
                {
                    o_retur = cCondition.GetCondNameDP(activeconn, cFunctions.ObjectIdToString(currentDataRow["objectid"]), b_update, newvalue, "t160tilstander_d");
                }
                else if (sSQL == "TILST_NAVN_N")
                {
                    o_retur = cCondition.GetCondNameDP(activeconn, cFunctions.ObjectIdToString(currentDataRow["objectid"]), b_update, newvalue, "t160tilstander_n");
                }
                else if (sSQL == "TILST_NAVN_P")
                {
                    o_retur = cCondition.GetCondNameDP(activeconn, cFunctions.ObjectIdToString(currentDataRow["objectid"]), b_update, newvalue, "t160tilstander_p");
                }
                else if (sSQL == "TILST_NAVN_V")
                {
                    o_retur = cCondition.GetCondNameDP(activeconn, cFunctions.ObjectIdToString(currentDataRow["objectid"]), b_update, newvalue, "t160tilstander_v");
                }
                else if (sSQL == "PERSNAVN")
                {
                    // Looks up the person name for person_k, passing "INTERN" as the person kind.
                    o_retur = cCommonSQL.GetPersonName(activeconn, currentDataRow["person_k"].ToString(), "INTERN");
                }
                else if (sSQL == "LAGER_NAVN")
                {
                    // The store code is taken from lager when the row has that column, and from
                    // reslager_k otherwise.
                    if (currentDataRow.Table.Columns.Contains("lager"))
                    {
                        o_retur = cStore.GetStoreName(activeconn, currentDataRow["lager"].ToString(), null);
                    }
                    else
                    {
                        o_retur = cStore.GetStoreName(activeconn, currentDataRow["reslager_k"].ToString(), null);
                    }
                }
                else if (sSQL == "REL_ANM")
                {
                    // A related request is identified by rel_bestref_k together with rel_indeks.
                    o_retur = cOrder.GetRelAnm(activeconn, currentDataRow["rel_bestref_k"].ToString(), currentDataRow["rel_indeks"].ToString());
                }
                else if (sSQL == "JOBB_STYRING")
                {
                    // omstendig_k1 is optional. Rows without it pass an empty string, and all
                    // other columns must exist.
                    string s_omstk1 = "";
                    if (currentDataRow.Table.Columns.Contains("omstendig_k1"))
                    {
                        s_omstk1 = currentDataRow["omstendig_k1"].ToString();
                    }
                    o_retur = cFunctions.WorkOrderControlType(activeconn, currentDataRow["status_k"].ToString(), currentDataRow["jobbspes_k"].ToString(), currentDataRow["styringstype"].ToString(), currentDataRow["tidant_forf"].ToString(), currentDataRow["hvatid_forf"].ToString(), s_omstk1, cFunctions.ObjectIdToString(currentDataRow["objectid"]));
                }
                else if (sSQL == "SPEC_CODE")
                {
                    // SPEC_CODE and HIST_STYRING pass only the row's objectid and leave the other
                    // arguments null or empty.
                    o_retur = cFunctions.WorkOrderSpecificationCode(activeconn, null, "", cFunctions.ObjectIdToString(currentDataRow["objectid"]));
                }
                else if (sSQL == "HIST_STYRING")
                {
                    o_retur = cFunctions.WorkOrderControlType(activeconn, null, "", "", "", "", "", cFunctions.ObjectIdToString(currentDataRow["objectid"]));
                }
                else if (sSQL == "DOK_TITTEL")
                {
                    // The keyword is passed to GetDocumentTitle and GetDocumentType, so the _REL
                    // and _TREL variants can read their own id columns from the row.
                    o_retur = cCommonSQL.GetDocumentTitle(activeconn, sSQL, currentDataRow);
                }
                else if (sSQL == "RELTYPE")
                {
                    // The relation type text is computed from the code alone, with no connection.
                    o_retur = cFunctions.ObjectRelationType(currentDataRow["reltype"].ToString());
                }
                else if (sSQL == "RELOBJ")
                {
                    o_retur = cCommonSQL.ObjectRelationObject(activeconn, currentDataRow["objectid1"].ToString(), currentDataRow["reltype"].ToString());
                }
                else if (sSQL == "RELOBJT")
                {
                    o_retur = cCommonSQL.ObjectRelationObjectText(activeconn, currentDataRow["kode_1"].ToString(), currentDataRow["reltype"].ToString());
                }
                else if (sSQL == "DOK_TYPE")
                {
                    o_retur = cCommonSQL.GetDocumentType(activeconn, sSQL, currentDataRow);
                }
                else if (sSQL == "DOK_TYPE_REL")
                {
                    o_retur = cCommonSQL.GetDocumentType(activeconn, sSQL, currentDataRow);
                }
                else if (sSQL == "DOK_TYPE_TREL")
                {
                    o_retur = cCommonSQL.GetDocumentType(activeconn, sSQL, currentDataRow);
                }
                else if (sSQL == "DOK_TITTEL_REL")
                {
                    o_retur = cCommonSQL.GetDocumentTitle(activeconn, sSQL, currentDataRow);
                }
                else if (sSQL == "DOK_TITTEL_TREL")
                {
                    o_retur = cCommonSQL.GetDocumentTitle(activeconn, sSQL, currentDataRow);
                }
                else if (sSQL == "DOK_TITTEL_VAR")
                {
                    // Variable documents show meta1 directly, with no lookup.
                    o_retur = currentDataRow["meta1"].ToString();
                }
                else if (sSQL == "PRIV_OBJEKT_NAVN")
                {
                    if (s_gridtype == "PRIV_O_U" || s_gridtype == "PRIV_O_ADM" || s_gridtype == "PRIV_O_BOK")
                    {
                        // Level "-99" marks the entry that grants all areas.
                        if (currentDataRow["nivaa"].ToString() == "-99")
                        {
                            o_retur = "% - " + cJTApplicationText.GetUserMessage("PRIVALLAREAS");
                        }
                        else
                        {
                            s_objid = currentDataRow["omrade_k"].ToString();
                            if (s_objid.Length > 0 && s_objid != "0")
                            {
                                // This call uses the single-id overload of EquipmentName, without
                                // the tree flag.
                                o_retur = cCommonSQL.EquipmentName(activeconn, s_objid);
                            }
                            else
                            {
                                o_retur = "";
                            }
                        }
                    }
                    else
                    {
                        string s_omr = currentDataRow["omrade_k"].ToString();
                        // "%" in the area code stands for all objects.
                        if (s_omr == "%")
                        {                            
                            o_retur = cJTApplicationText.GetUserMessage("ALLOBJECTSVIS");
                        }
                        else
                        {
                            string s_category = currentDataRow["kategori"].ToString();
                            string s_nivaa = currentDataRow["nivaa"].ToString();
                            // Without both category and level the cell stays empty.
                            if (s_category != null && s_category.Length > 0 && s_nivaa != null && s_nivaa.Length > 0)
                            {
                                // The category name is found from area code, category and level
                                // together.
                                o_retur = cCommonSQL.GetEqCategoryName(activeconn, s_omr, s_category, s_nivaa);
                            }
                        }
                    }
                }
            }
            // Every branch except RCM_OBJ returns through here. The value may be a string, a
            // number or a DateTime, depending on the branch.
            return o_retur;
        }

        /// <summary>
        /// Fills the row's values into the placeholders of a select statement and runs it,
        /// formatting the text result by the field-type suffix.
        /// </summary>
        public object GetSelectValue(string sFieldType, DataRow currentDataRow, string sSQL)
        {
            // Starts empty, so a placeholder with no value, a failed query or an unknown date text
            // all give an empty cell.
            object o_retur = string.Empty;
            try
            {
                // Collects the placeholder names in the order they appear. A name used twice is
                // added twice.
                ArrayList substring = new ArrayList();
                string s_retur = "OK";
                string s_replacedSQL = "";
                string s_dollar = "";
                string s_substring = "";
                int i_start = 0;
                int i_end = 0;
                bool b_valid = false;

                substring = new ArrayList();
                i_end = 0;
                // i is the length of the opening marker. It is 2 for both "p_" and "{_", and is
                // set to 1 only for "{".
                int i = 2;
                string s_start = "p_";
                string s_end = "_p";

                // Three placeholder styles are recognised, tried in this order: "{_name_}", then
                // "{name}", then the default "p_name_p". i holds the opening marker's length and
                // is used to skip past it. Example: "select navn from t where id = {objid}" uses i
                // = 1 and extracts "objid".
                if (sSQL.IndexOf("{_") > -1 && sSQL.IndexOf("_}") > -1)
                {
                    s_start = "{_";
                    s_end = "_}";
                }
                else if (sSQL.IndexOf("{") > -1 && sSQL.IndexOf("}") > -1)
                {
                    s_start = "{";
                    s_end = "}";
                    i = 1;
                }

                // Only the first marker is checked before the loop. If the statement has no
                // placeholders, substring stays empty and the SQL runs unchanged.
                i_start = sSQL.IndexOf(s_start, 0);
                // The search for the end marker starts just after the opening marker. Without
                // that, "p_x_p" would match "_p" inside its own opening "p_".
                i_end = sSQL.IndexOf(s_end, i_start + i);
                if (i_start > -1 && i_end > -1 && i_end > i_start)
                {
                    while (i_start > -1 && i_end > -1)
                    {
                        if (i_start > -1 && i_end > -1)
                        {
                            // The name is the text between the markers. For example, in "where id
                            // = p_objid_p", i_start points at "p_", i is 2, and the length i_end -
                            // i_start - 2 yields "objid".
                            s_dollar = sSQL.Substring(i_start + i, i_end - i_start - i);
                            substring.Add(s_dollar);
                        }
                        else
                        {
                            i_start = -1;
                        }
                        // The next search starts after the previous end marker. The loop stops
                        // once either marker is no longer found. Every name found is collected,
                        // including repeats.
                        i_start = sSQL.IndexOf(s_start, i_end + i);
                        i_end = sSQL.IndexOf(s_end, i_start + i);
                    }
                }
                s_replacedSQL = sSQL;
                b_valid = true;
                i_start = 0;
                for (int j = 0; j < substring.Count; j++)
                {

                    // The row indexer throws when the SQL names a column the row lacks. The
                    // general catch then shows the message to the user and the cell stays empty.
                    if (currentDataRow[substring[j].ToString()] != null && substring[j].ToString().Length > 0)
                    {
                        // A DBNull column gives an empty string here, which sets b_valid to false
                        // below and stops the query.
                        s_substring = currentDataRow[substring[j].ToString()].ToString();
                    }
                    else
                    {
                        s_substring = "";
                    }
                    if (s_substring.Length > 0)
                    {
                        // Each placeholder is replaced by the row's value with single quotes
                        // doubled, so the value stays one SQL string literal. Replace changes
                        // every occurrence, so a repeated name is filled in everywhere on its
                        // first pass.
                        s_replacedSQL = s_replacedSQL.Replace(s_start + substring[j].ToString() + s_end, s_substring.Replace("'", "''"));
                    }
                    else
                    {
                        // One empty column value stops the query altogether, and the cell then
                        // shows an empty string instead of running SQL with a hole in it.
                        b_valid = false;
                    }
                }

                // An empty statement or any empty placeholder value skips both the text
                // substitution and the database call.
                if (s_replacedSQL.Length > 0 && b_valid)
                {
                    // Application-wide text substitutions are applied only after the row values
                    // have been put in.
                    s_replacedSQL = cJTGetDataLists.ReplaceSQLText(activeconn, s_replacedSQL, null, null, null, null);

                    string s_verdi = "";
                    // GetText puts the query's text result into s_verdi and returns "OK" or an
                    // error text, which is thrown and then shown to the user.
                    s_retur = activeconn.GetText(s_replacedSQL, ref s_verdi);
                    if (s_retur != "OK")
                    {
                        throw new cDBException(s_retur);
                    }
                    // "NOTVALID" is the sentinel that a lookup query returns to say there is no
                    // valid value. It is shown as empty.
                    if (s_verdi == "NOTVALID")
                    {
                        o_retur = "";
                    }
                    else
                    {
                        // The "_CUR" tag must start at position 2 or later to count, so a field
                        // type that begins with "_CUR" is not formatted as currency.
                        if (sFieldType.IndexOf("_CUR") > 1)
                        {
                            if (s_verdi.Length > 0)
                                o_retur = String.Format("{0:c}", Convert.ToDouble(s_verdi));
                        }
                        else if (sFieldType.EndsWith("_DATE"))
                        {
                            // Returns a DateTime object rather than text, so the grid can format
                            // the value as a date. Text that does not parse leaves the cell empty
                            // without a message.
                            if (s_verdi.ToString().Length > 0)
                            {
                                try
                                {
                                    o_retur = Convert.ToDateTime(s_verdi);
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (sFieldType.EndsWith("_DATESORT"))
                        {
                            if (s_verdi.ToString().Length > 0)
                            {
                                try
                                {
                                    // The "yyyy.MM.dd" text sorts in the same order as the dates.
                                    // Example: 2 March 2020 becomes "2020.03.02".
                                    o_retur = Convert.ToDateTime(s_verdi).ToString("yyyy.MM.dd");
                                }
                                catch
                                {
                                }
                            }
                        }
                        else
                        {
                            // Field types without a recognised suffix get the raw query text
                            // unchanged.
                            o_retur = s_verdi;
                        }
                    }
                }
            }
            catch (cDBException myEx)
            {
                // Errors are shown to the user in a message box. Because this runs for each cell,
                // one bad template can show a message for every row drawn.
                cUserMessage.ShowMessage(myEx.JTMessage);
            }
            catch (Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
            return o_retur;
        }

        /// <summary>
        /// Returns the list thumbnail for an image id, or null when there is none or the lookup
        /// fails.
        /// </summary>
        public System.Drawing.Image GetDocumentVarImage(JTDBConn.cDBConn conn, string s_img)
        {
            string s_retur = "OK";
            System.Drawing.Image img = null;
            try
            {
                // Any error is swallowed, and the caller gets null, which shows no image.
                img = cImages.GetThbForListFromDB(activeconn, s_img);

                if (img != null)
                {
                }
            }
            catch (cDBException myEx)
            {
                s_retur = myEx.JTMessage;
            }
            catch (Exception Ex)
            {
                s_retur = Ex.Message;
            }
            return img;
        }

        /// <summary>
        /// Finds one document by its numeric objectid and returns its picture, a series icon or a
        /// file-type icon.
        /// </summary>
        public System.Drawing.Image GetDocumentImage(JTDBConn.cDBConn conn, string s_objid)
        {
            string s_retur = "OK";
            System.Drawing.Image img = null;
            try
            {
                DataSet t110ds = new DataSet();
                // objectid is compared as a number, so s_objid goes in without quotes. An empty id
                // makes the statement fail, and the catch returns null.
                s_retur = conn.GetDataSet(ref t110ds, "t110dok_dokument", "select dok_tittel, reg_som, dok_filnavn, image_id, objectid as docobjectid from t110dok_dokument where objectid =" + s_objid);
                if (s_retur != "OK") { throw new cDBException(s_retur); }

                // An image is returned only when exactly one document matches. No match or
                // duplicates give null.
                if (t110ds.Tables["t110dok_dokument"].Rows.Count == 1)
                {
                    // reg_som is the document's registration kind. BILDE means a single stored
                    // picture, and BILDESERIE means a series.
                    string s_doktype = t110ds.Tables["t110dok_dokument"].Rows[0]["reg_som"].ToString();
                    if (s_doktype == "BILDE")
                    {
                        string image_id = t110ds.Tables["t110dok_dokument"].Rows[0]["image_id"].ToString();
                        // An image_id of "0" means the document has no stored picture.
                        if (image_id != "0")
                        {
                            // Reports get the full image, and grids get the list thumbnail.
                            if (b_fromreport)
                            {
                                img = cImages.GetImageFromDB(activeconn, image_id);
                            }
                            else
                            {
                                img = cImages.GetThbForListFromDB(activeconn, image_id);
                            }
                        }
                    }
                    else if (s_doktype == "BILDESERIE")
                    {
                        // Image series show a fixed icon. Other document kinds get an icon chosen
                        // from their file name.
                        img = cLanviZo.GetJTImage("ImageF_big");
                    }
                    else
                    {
                        // GetDocumentFileIcon maps the stored file name to an icon name, and
                        // cLanviZo turns that name into an image.
                        string s_icon = cFunctions.GetDocumentFileIcon(t110ds.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString());
                        img = cLanviZo.GetJTImage(s_icon);
                    }

                    if (img != null)
                    {

                    }
                }
            }
            catch (cDBException myEx)
            {
                s_retur = myEx.JTMessage;
            }
            catch (Exception Ex)
            {
                s_retur = Ex.Message;
            }
            return img;
        }


        /// <summary>
        /// Same result as the objectid overload, but the document is found by its reference and
        /// revision text.
        /// </summary>
        public System.Drawing.Image GetDocumentImage(JTDBConn.cDBConn conn, string s_dok_ref, string s_rev)
        {
            string s_retur = "OK";
            System.Drawing.Image img = null;
            try
            {
                DataSet t110ds = new DataSet();
                string s_revi = s_rev;
                // A null revision is looked up as revision "0".
                if (s_revi == null)
                {
                    s_revi = "0";
                }
                // Both values are embedded as quoted literals with quotes doubled. A null document
                // reference becomes an empty string.
                s_retur = conn.GetDataSet(ref t110ds, "t110dok_dokument", "select dok_tittel, reg_som, dok_filnavn, image_id, objectid as docobjectid from t110dok_dokument where dok_ref = '" + (s_dok_ref ?? "").Replace("'", "''") + "' and rev = '" + s_revi.Replace("'", "''") + "'");
                if (s_retur != "OK") { throw new cDBException(s_retur); }

                // The branching by document kind below is the same as in the objectid overload.
                if (t110ds.Tables["t110dok_dokument"].Rows.Count == 1)
                {
                    string s_doktype = t110ds.Tables["t110dok_dokument"].Rows[0]["reg_som"].ToString();
                    if (s_doktype == "BILDE")
                    {
                        string image_id = t110ds.Tables["t110dok_dokument"].Rows[0]["image_id"].ToString();
                        if (image_id != "0")
                        {
                            if (b_fromreport)
                            {
                                img = cImages.GetImageFromDB(activeconn, image_id);
                            }
                            else
                            {
                                img = cImages.GetThbForListFromDB(activeconn, image_id);
                            }
                        }
                    }
                    else if (s_doktype == "BILDESERIE")
                    {
                        img = cLanviZo.GetJTImage("ImageF_big");
                    }
                    else
                    {
                        string s_icon = cFunctions.GetDocumentFileIcon(t110ds.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString());
                        img = cLanviZo.GetJTImage(s_icon);
                    }

                    if (img != null)
                    {

                    }
                }
            }
            catch (cDBException myEx)
            {
                s_retur = myEx.JTMessage;
            }
            catch (Exception Ex)
            {
                s_retur = Ex.Message;
            }
            return img;

        }

        /// <summary>
        /// Picks the value for a computed cell. Image and hyperlink types are handled here, and
        /// everything else goes to a select query or a keyword lookup.
        /// </summary>
        public object GetDSPValue(cControl cell_tag, DataRow currentDataRow, cNodeType currentnode, bool b_update, object newvalue)
        {
            // Starts empty, so a hidden grid, a null keyword, or a field type with no branch all
            // give an empty value.
            object o_retur = string.Empty;
            // A grid control that exists but is hidden skips all lookups and gets empty values.
            // This avoids database round trips for grids the user cannot see. Calls with no grid
            // control, such as from reports, always compute.
            if (this.par_gridcontr == null || this.par_gridcontr.Visible)
            {
                    // DSPSQL holds either a select template or a GetSpecialValue keyword. Its
                    // first six characters decide which path is taken.
                    string s_value = cell_tag.DSPSQL;
                    string s_icon = "";

                    // In folder view only DSP_IMAGE cells are filled, from the node's code. Every
                    // other column shows empty.
                    if (b_folderview)
                    {

                        if (cell_tag.FieldType == "DSP_IMAGE")
                        {

                            // In folder view the node code is taken to be a document objectid, and
                            // its image is shown.
                            o_retur = GetDocumentImage(activeconn, currentnode.NodeCode);
                        }

                    }
                    else
                    {
                        if (currentDataRow != null)
                        {
                            if (cell_tag.FieldType == "pictureedit")
                            {
                                // Stored image thumbnails take precedence over icons only when
                                // images in lists are switched on and the row has a non-empty
                                // image_id.
                                if (cStartData.UseImagesInList && currentDataRow.Table.Columns.Contains("image_id") && currentDataRow["image_id"].ToString().Length > 0)
                                {
                                    string s_alt = "";
                                    // Returns the thumbnail as a byte array rather than an Image.
                                    // The alternative text from the out parameter is not used
                                    // here.
                                    o_retur = cImages.GetThumbnailToByte(cActiveConn.ActiveConn, currentDataRow["image_id"].ToString(), out s_alt);
                                }
                                else
                                {
                                    s_icon = "";
                                    if (currentDataRow.Table.Columns.Contains("foldericon"))
                                    {
                                        s_icon = currentDataRow["foldericon"].ToString();
                                    }
                                    else
                                    {
                                        // Without a foldericon column, the icon name is computed
                                        // from the row and the grid type.
                                        s_icon = cFunctions.GetNodeIcon(activeconn, currentDataRow, s_gridtype);
                                    }
                                    // The icon is chosen in this order: the row's foldericon
                                    // column or computed node icon, then the current node's icon,
                                    // then a node type built from the row's table, and finally
                                    // "YellowF".
                                    if (s_icon.Length == 0)
                                    {
                                        if (currentnode != null)
                                        {
                                            s_icon = currentnode.NodeIconName;
                                        }
                                        else
                                        {
                                            if (currentDataRow != null)
                                            {
                                                // The table name is upper-cased before it is handed
                                                // to cNodeType as the node type.
                                                cNodeType ntype = new cNodeType(activeconn, currentDataRow, currentDataRow.Table.TableName.ToUpper());
                                                s_icon = ntype.NodeIconName;
                                            }
                                        }
                                        if (s_icon == null || s_icon.Length == 0)
                                        {
                                            s_icon = "YellowF";
                                        }
                                    }
                                    // The icon name becomes an index into the shared image list.
                                    // Icons that cannot be loaded fall back to index 0.
                                    int i_indeks = GetNodeIndex(s_icon);
                                    o_retur = listImages.Images[i_indeks];
                                }
                            }
                            else if (cell_tag.FieldType == "DSP_HYPERLINK")
                            {
                                // Hyperlink cells show the column's caption as the link text, the
                                // same for every row.
                                o_retur = cell_tag.FieldCaption;
                            }
                            else if (cell_tag.FieldType == "DSP_IMAGE")
                            {
                                // Reads dok_ref and rev from the row. A null rev cannot come from
                                // ToString, so an empty revision is searched literally.
                                o_retur = GetDocumentImage(activeconn, currentDataRow["dok_ref"].ToString(), currentDataRow["rev"].ToString());
                            }
                            else if (cell_tag.FieldType == "DSP_IMAGE_REL")
                            {
                                // Relation rows name the document through objectid2, and
                                // type-relation rows through kode_2.
                                o_retur = GetDocumentImage(activeconn, currentDataRow["objectid2"].ToString());
                            }
                            else if (cell_tag.FieldType == "DSP_IMAGE_TREL")
                            {
                                o_retur = GetDocumentImage(activeconn, currentDataRow["kode_2"].ToString());
                            }
                            else if (cell_tag.FieldType == "DSP_IMAGE_VAR")
                            {
                                // Variable-document rows carry their own image_id and skip the
                                // document table.
                                o_retur = GetDocumentVarImage(activeconn, currentDataRow["image_id"].ToString());
                            }
                            else
                            {
                                if (s_value != null && s_value.Length > 0)
                                {
                                    // Values whose SQL starts with "select", in any case, are run
                                    // as a parameterised query through GetSelectValue. Any other
                                    // text is a keyword for GetSpecialValue. The length check
                                    // stops Substring from throwing on short keywords.
                                    if (s_value.Length > 6 && s_value.Substring(0, 6).ToLower() == "select")
                                    {
                                        o_retur = GetSelectValue(cell_tag.FieldType, currentDataRow, s_value);
                                    }
                                    else
                                    {
                                        // FieldName is passed along so keywords such as
                                        // OBJEKT_NAVN, JS_NAME and GET_UTS_TEKN can act on the
                                        // column being drawn.
                                        o_retur = GetSpecialValue(cell_tag.FieldName, currentDataRow, s_value, b_update, newvalue);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no data row the node's own row is used. Any failure on this
                            // path leaves the cell empty.
                            try
                            {
                                // Tree-backed rows have no DataRow, so the node supplies both the
                                // icon name and the row used by the lookups.
                                cNodeType ntype = currentnode;

                                if (ntype != null)
                                {

                                    // The node's own row replaces the null row, so GetSelectValue
                                    // and GetSpecialValue read the node's columns.
                                    currentDataRow = ntype.NodeRow;

                                    if (cell_tag.FieldType == "pictureedit")
                                    {
                                        s_icon = ntype.NodeIconName;
                                        if (s_icon != null && s_icon.Length > 0)
                                        {
                                            int i_indeks = GetNodeIndex(s_icon);
                                            // The node's icon goes through the same shared cache
                                            // as icons for data rows.
                                            o_retur = listImages.Images[i_indeks];
                                        }
                                        else
                                        {
                                            // A node with no icon name gets the first image in the
                                            // shared list.
                                            o_retur = listImages.Images[0];
                                        }
                                    }
                                    else
                                    {
                                        if (s_value != null && s_value.Length > 0)
                                        {
                                            // Here there is no length guard. A keyword shorter
                                            // than six characters throws, and the catch below
                                            // turns that into an empty value.
                                            if (s_value.Substring(0, 6).ToLower() == "select")
                                            {
                                                o_retur = GetSelectValue(cell_tag.FieldType, currentDataRow, s_value);
                                            }
                                            else
                                            {
                                                o_retur = GetSpecialValue(cell_tag.FieldName, currentDataRow, s_value, b_update, newvalue);
                                            }
                                        }
                                    }

                                }
                            }
                            catch
                            {
                            }
                        }
                    }
            }
            return o_retur;

        }

        /// <summary>
        /// Icon images are cached in static collections shared by every grid. The hashtable maps an
        /// icon name to its position in listImages, so each image is loaded once per process.
        /// </summary>
        private int GetNodeIndex(string sIcon)
        {
            // 0 is also the fallback index for an icon that could not be loaded.
            int i_retur = 0;
            // The hashtable and the image list are created together on first use. They live for
            // the whole process and are never cleared.
            if (ht_listIcons == null)
            {
                ht_listIcons = new Hashtable();
                listImages = new System.Windows.Forms.ImageList();
                listImages.ColorDepth = ColorDepth.Depth32Bit;
            }
            if (ht_listIcons.ContainsKey(sIcon))
            {
                // The stored IconNames value is unboxed to read the index that was saved when the
                // image was added.
                i_retur = ((IconNames)ht_listIcons[sIcon]).Indeks;
            }
            else
            {
                bool b_ok = false;
                Image img = cLanviZo.GetJTImage(sIcon);
                // The second call asks for the same name again. When both return null, nothing is
                // cached and index 0 is returned, which shows whatever image sits first in the
                // list.
                if (img == null)
                {
                    Image img2 = cLanviZo.GetJTImage(sIcon);
                    if (img2 != null)
                    {
                        listImages.Images.Add(img2);
                        b_ok = true;
                    }
                }
                else
                {
                    listImages.Images.Add(img);
                    b_ok = true;
                }
                if (b_ok)
                {
                    // The new image is the last one added, so its index is Count - 1. That stays
                    // valid because images are only ever appended.
                    i_retur = listImages.Images.Count - 1;
                    IconNames iconname = new IconNames();
                    iconname.Alias = sIcon;
                    iconname.Indeks = i_retur;
                    // Only images that loaded are cached, so a missing icon is looked up again the
                    // next time it is asked for.
                    ht_listIcons.Add(iconname.Alias, iconname);
                }

            }
            return i_retur;
        }

        /// <summary>
        /// Supplies values for unbound columns and, on set, re-evaluates them with b_update so that
        /// lookups can store the edit.
        /// </summary>
        public void dgr_det_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // Each grid row and column pair calls this handler separately, so every lookup below
            // runs once for each visible cell.
            if (b_fetchunbound)
            {
                cNodeType cur_node = null;
                DataRow currentDataRow = null;
                
                GridColumn column = e.Column;
                // Columns named DisplayColumn are code-to-description lookups over a bound column.
                // They only supply data and ignore set requests.
                if(column.Name == "DisplayColumn")
                {
                    if(column.Tag != null)
                    {
                        cControl cell_tag = (cControl)column.Tag;
                        currentDataRow = ((System.Data.DataRowView)e.Row).Row;
                        // The bound code sits under the column's FieldName. A DataRow indexer
                        // never yields null, so the empty check below is the one that decides.
                        object tt = currentDataRow[cell_tag.FieldName];
                        if (e.IsGetData)
                        {
                            if (tt != null)
                            {
                                // An empty bound value short-circuits the lookup and shows empty
                                // without a query.
                                if (tt.ToString() == string.Empty) { e.Value = string.Empty; }
                                else
                                {
                                    string s_dsp = cell_tag.DSPSQL;
                                    // The DSPSQL template is made language-specific, and the bound
                                    // code is put in with quotes doubled. Example: a row whose
                                    // code is O'K turns p_code_p into O''K.
                                    s_dsp = s_dsp.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
                                    s_dsp = s_dsp.Replace("p_code_p", tt.ToString().Replace("'", "''"));
                                    // select beskrivelse_lang from KTYPE where ktype = 'VVV' and code = p_code_p
                                    string s_retur = "OK";
                                    try
                                    {
                                        string s_desc = "";
                                        // If the lookup fails, the catch leaves tt as the raw
                                        // code, so the cell shows the code instead of its
                                        // description.
                                        s_retur = activeconn.GetText(s_dsp, ref s_desc);
                                        if (s_retur != "OK")
                                            throw new cDBException(s_retur);
                                        tt = s_desc;
                                    }
                                    catch
                                    {
                                    }
                                    e.Value = tt;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // (QuadaNix's lists give FDVLib's version of the column's control.)
                    cControl cell_tag = column.Tag as cControl ?? (FDVLib.cControl)column.Tag;

                    // Rows come either as cNodeType objects, from tree-backed data, or as
                    // DataRowView from a DataTable. For a DataRowView a node is also built from
                    // its row, so icon lookups work in both cases.
                    if (e.Row.GetType() == typeof(cNodeType))
                    {
                        // cNodeType rows leave currentDataRow null, which sends GetDSPValue down
                        // its node path.
                        cur_node = (cNodeType)e.Row;
                    }
                    else if (e.Row.GetType() == typeof(System.Data.DataRowView))
                    {
                        currentDataRow = ((System.Data.DataRowView)e.Row).Row;
                        // Here the table name is passed as it is, without the upper-casing used in
                        // GetDSPValue's icon fallback.
                        cur_node = new cNodeType(activeconn, currentDataRow, currentDataRow.Table.TableName);
                    }

                    if (e.IsGetData)
                    {
                        // On the read pass b_update is false and newvalue is null, so no lookup
                        // writes into the row.
                        object tt = GetDSPValue(cell_tag, currentDataRow, cur_node, false, null);
                        if (tt != null)
                        {
                            // Empty results leave e.Value alone instead of setting an empty
                            // string.
                            if (tt.ToString() == string.Empty)
                            {
                            }
                            else
                            {
                                    // Only non-empty results are written, so an empty lookup
                                    // leaves whatever value the grid already had.
                                    e.Value = tt;
                            }
                        }
                    }
                    else if (e.IsSetData)
                    {
                        // tt is dereferenced below. GetDSPValue never returns null from its shown
                        // paths, because it starts from an empty string.
                        object tt = GetDSPValue(cell_tag, currentDataRow, cur_node, false, null);
                        // The current value is computed first so it can be compared with the typed
                        // text and restored if the new value is rejected.
                        object newvalue = null;
                        // The update pass, with b_update set to true, runs only when the user
                        // typed something non-empty that differs from the current value, or when
                        // the current value is empty. In every other case newvalue stays null and
                        // the cell is cleared.
                        if (((tt.ToString() == string.Empty) || (tt.ToString() != Convert.ToString(e.Value))) && (Convert.ToString(e.Value).Length > 0))
                        {
                            // The update pass hands the typed value to the lookups, and branches
                            // such as GYLDIGREV and the condition names may write to the row.
                            newvalue = GetDSPValue(cell_tag, currentDataRow, cur_node, true, e.Value);
                        }

                        // A "NOTVALID" result puts the value shown before the edit back into the
                        // cell after the message box.
                        if (newvalue != null && newvalue.ToString() == "NOTVALID")
                        {
                            MessageBox.Show(cJTApplicationText.GetUserMessage("NOTVALIDVALUE"));
                            e.Value = tt;
                        }
                        else
                        {
                            // Whatever the update pass returned becomes the cell value, including
                            // null when no update pass ran.
                            e.Value = newvalue;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Report print hook. A null node means that a null row gives an empty value instead of
        /// using a node row.
        /// </summary>
        public object datacell_BeforePrint(cControl ctl, DataRow dr)
        {
            // Runs the same value logic as the grid, so the printed output matches what the grid
            // shows for the row.
            object pretur = GetDSPValue(ctl, dr, null, false, null);
            if (pretur != null)
            {
                // Null and empty results are both returned as an empty string for printing.
                if (pretur.ToString() == string.Empty)
                {
                    return string.Empty;
                }
                else
                {
                    return pretur;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        public void dgr_det_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            // Validation runs only when a rule applies. Otherwise e is left as it came in and only
            // the event below is raised.
            bool b_validate = false;
            cControl cell_tag = null;
            // Card view takes precedence over layout view, which takes precedence over the plain
            // grid, matching how the constructor set b_card and b_layout.
            if (b_card)
            {
                if (card_view.FocusedColumn != null)
                {
                    cell_tag = (cControl)card_view.FocusedColumn.Tag;
                }
            }
            else if (b_layout)
            {
                if (layout_view.FocusedColumn != null)
                {
                    cell_tag = (cControl)layout_view.FocusedColumn.Tag;
                }
            }
            else
            {
                if (bas_view.FocusedColumn != null)
                {
                    // Grid columns may be tagged with either control class, so the safe cast is
                    // tried first and the FDVLib cast is the fallback.
                    cell_tag = bas_view.FocusedColumn.Tag as cControl ?? (FDVLib.cControl)bas_view.FocusedColumn.Tag;
                }
            }

                if (cell_tag != null)
                {
                    DataRow rw;
                    // ControlValidate names the validation rule. For KODE columns in some
                    // privilege grids it is extended with the row's category.
                    string s_validate = cell_tag.ControlValidate;
                    if (b_card)
                    {
                        // The validated row is the focused row of whichever view is active.
                        rw = this.card_view.GetDataRow(this.card_view.FocusedRowHandle);
                    }
                    else if (b_layout)
                    {
                        rw = this.layout_view.GetDataRow(this.layout_view.FocusedRowHandle);
                    }
                    else
                    {
                        rw = this.bas_view.GetDataRow(this.bas_view.FocusedRowHandle);
                    }
                    // KODE columns are validated only in the privilege grid types listed below. In
                    // every other grid type b_validate stays false for them.
                    if (cell_tag.FieldType == "KODE")
                    {
                        if (s_gridtype == "PRIV_O_U" || s_gridtype == "PRIV_A" || s_gridtype == "PRIV_ADM")
                        {
                            // "%" means all and is never validated.
                            if (e.Value != null && e.Value.ToString() != "%")
                            {
                                if (s_gridtype == "PRIV_O_U" || s_gridtype == "PRIV_O_ADM")
                                {
                                    // An empty category clears the key, so b_validate is still set
                                    // but the later non-empty check skips validation. For example,
                                    // key "X" with category "U" becomes "XU".
                                    if (rw["kategori"].ToString() == null || rw["kategori"].ToString() == string.Empty)
                                    {
                                        s_validate = "";
                                    }
                                    else
                                    {
                                        // The category is appended to the validation key, so each
                                        // category is checked against its own rule.
                                        s_validate += rw["kategori"].ToString();
                                    }
                                }
                                b_validate = true;
                            }
                            else
                            {
                                b_validate = false;
                            }
                        }
                    }
                    else if (cell_tag.FieldType.IndexOf("COMBOBOX") > -1)
                    {
                        // Combo box columns are validated only for the store check. Other combo
                        // rules are skipped.
                        if (s_validate == "STOREHASRE")
                        {
                            b_validate = true;
                        }
                    }
                    else
                    {
                        // For every other column type, any non-empty rule key turns validation on.
                        if (s_validate != null && s_validate != "")
                        {
                            b_validate = true;
                        }
                    }

                    if (b_validate)
                    {
                        if (s_validate != null && s_validate != "")
                        {
                            string s_retur = "";
                            string s_val = "";
                            if (e.Value != null)
                            {
                                s_val = e.Value.ToString();
                            }
                            // A rejected value keeps the editor open with the returned text as the
                            // error.
                            string s_ret = WELDEBEX.cObject.ValidateValue(activeconn, rw, this.s_gridobjectid, cell_tag.ControlValidateType, s_validate, s_val, cell_tag.MandatoryField, ref s_retur, "ValidateDGR");
                            if (s_ret != "OK")
                            {                                
                                // Setting Valid to false makes the grid keep the editor open and
                                // show ErrorText to the user.
                                e.Valid = false;
                                e.ErrorText = s_retur;
                            }
                        }
                    }

                    // Subscribers are raised after the built-in check and also see a value it has
                    // already rejected.
                    if (this.jtgridcellvalidating != null)
                    {
                        // Raised even when no rule applied, with the same sender and args the grid
                        // passed in.
                        this.jtgridcellvalidating(sender, e);
                    }

                }
        }

        public void cJTView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            string s_colname = e.Column.Name;
            // A changed item code refreshes the store choices to the stores that hold that item.
            // The code is quoted with its quotes doubled.
            if (s_colname == "colkode")
            {
                // Every column of the view that raised the event is checked, and only the one
                // named collager is refilled.
                foreach (GridColumn col in ((ColumnView)sender).Columns)
                {
                    if (col.Name == "collager")
                    {
                        if (col.ColumnEdit != null)
                        {
                            cJTRepositoryItemLookUpEditor editor = (cJTRepositoryItemLookUpEditor)col.ColumnEdit;
                            // Each store is shown as its code, then " - ", then its name. For
                            // example, item code A1 limits the choices to stores listed with A1 in
                            // t45reserve_del_pa_lager.
                            editor.PopulateCombo(editor, "select reslager_k kode, reslager_k || ' - '  || navn beskrivelse from t90lager where reslager_k in (select reslager_k from t45reserve_del_pa_lager where resdel_k = '" + Convert.ToString(e.Value).Replace("'", "''") + "') order by 1", true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dispose only drops references. The shared icon caches stay alive for other grids.
        /// </summary>
        public void Dispose()
        {
            // Only this instance's fields are nulled. After Dispose, GetSpecialValue returns empty
            // because activeconn is null.
            this.card_view = null;
            this.layout_view = null;
            this.bas_view = null;
            this.par_gridcontr = null;
            this.activeconn = null;
        }

        /// <summary>
        /// This is a plain grid with no card or layout view, no category or object id, and not in
        /// folder view.
        /// </summary>
        public cJTGridSupport(GridView gr_parent, JTDBConn.cDBConn conn, GridControl parent,string sGridtype)
            :
            this(gr_parent, null, null, conn, parent, sGridtype, null, null, false)
        {
        }
        
        public cJTGridSupport(GridView gr_parent, CardView ca_parent, LayoutView la_parent, JTDBConn.cDBConn conn, GridControl parent, string sGridtype, string sGridcategory, string sGridobjectid, bool b_fv)
        {
            // The plain grid view is always stored, even when a card or layout view takes over
            // validation.
            bas_view = gr_parent;
            // The folder-view flag is fixed here and cannot be changed later.
            b_folderview = b_fv;

            this.card_view = ca_parent;
            this.layout_view = la_parent;


            // The owning GridControl is taken from whichever view is supplied, checked in the same
            // order as ValidatingEditor.
            if (ca_parent != null)
         {
             b_card = true;
             // The GridControl is read through BaseView, the common base of the three view types.
             par_gridcontr = ((BaseView)card_view).GridControl;
         }
         else if (la_parent != null)
         {
             b_layout = true;
             par_gridcontr = ((BaseView)layout_view).GridControl;
         }
         else if (bas_view != null)
         {
             // With no view at all, par_gridcontr stays null, and GetDSPValue then always computes
             // values.
             par_gridcontr = ((BaseView)bas_view).GridControl;
         
         }

         // The connection is stored as it is given. A null connection makes every keyword lookup
         // return empty.
         activeconn = conn;
         
         
         // Category and object id may be null when the four-argument constructor is used. String
         // comparisons against them are then simply false.
         this.s_gridcategory = sGridcategory;
         this.s_gridobjectid = sGridobjectid;
         this.s_gridtype = sGridtype;
        }
    }


}
