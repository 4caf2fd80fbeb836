/*
 * Builds a report detail band from form layouts stored in configuration tables. The constructor
 * calls CreateDetails, which reads the main form row and its tab pages and hands each page to
 * CreateDetailFields; that method reads the page's field rows and passes each to CreateOneField.
 * CreateOneField either places label, text, line and picture controls through AddDetail or into a
 * group panel, or builds grids, property lists and subforms as separate detail reports that are
 * appended to a shared list in build order. The fields newbandneeded, activeband and i_nextypos
 * work together, so that controls added after such a detail report go into a new band listed after
 * it rather than into the band above it. At print time the BeforePrint handlers swap bound codes
 * for descriptions, format numbers and dates, colour risk values and load stored rich text,
 * reading the same dataset, connection and panel settings that were captured during construction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Data;
using System.IO;
using DevExpress.XtraReports.UI;
using DevExpress.Utils;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVLib;
using FDVUserMessage;
using WelriLix;
using TextAlignment = DevExpress.XtraPrinting.TextAlignment;
using JTReports;

namespace ElneRel
{
    /// <summary>
    /// A detail band whose fields come from the form layout stored for a category and variant.
    /// Grids, property lists and subforms become separate detail reports, collected in
    /// DetailReportBands in print order for the caller to attach.
    /// </summary>
    public class cReportDetPanel : DetailBand
    {
        /// <summary>
        /// A list column as read from the layout: the caption cell and its calculate kind.
        /// </summary>
        protected struct NewColums
        {
            /// <summary>
            /// Either "Column" or "Column_" followed by the calculate value from the layout row, as
            /// set in GetColumnSetup; CreateGrid treats only "column_sum", in any case, as a footer
            /// total.
            /// </summary>
            public string ColType;
            /// <summary>
            /// Holds a cJTXRTableCell. Its Text is the caption and its Tag is the cControl field
            /// description, which CreateGrid casts back to read the field name, table and type.
            /// </summary>
            public object Col;
        }

        /// <summary>
        /// Default table for fields whose layout row names no table. SetEquipmentFields,
        /// GetPropertyFields and SetStoreStatus also read row 0 of this table.
        /// </summary>
        private string s_tablename;
        /// <summary>
        /// Dataset of the data object, or null when no data object was given. Every binding,
        /// relation lookup and print-time lookup in this class reads from it.
        /// </summary>
        private DataSet ds_object;
        /// <summary>
        /// The data object itself. GROUP fields ask it whether their field is empty, subforms
        /// receive it, and the previous-execution fields cast it to a job.
        /// </summary>
        private cObject pan_dataobject;
        /// <summary>
        /// Ordered list of DetailReportInfo entries tagged "Detail", "PageHeader" or "Footer".
        /// Entries are appended as fields are built, and a DETREPORT field adds a "Detail" entry
        /// whose report is null.
        /// </summary>
        private ArrayList a_detailreportbands;
        /// <summary>
        /// Created only when the first NO_PAGES report field is built, so ReportFields stays null
        /// for layouts without one.
        /// </summary>
        private ArrayList al_reportfields;
        /// <summary>
        /// False for extra panels and the SEARCH variant. Text fields are then built without data
        /// bindings and without the BeforePrint conversion that hangs off those bindings.
        /// </summary>
        private bool b_databind;
        private string s_image_id;
        /// <summary>
        /// Category of the form layout. Passed to every layout query, GridSupport and the
        /// risk-limit lookup.
        /// </summary>
        private string s_pancategory;
        /// <summary>
        /// Starts as the requested variant and is replaced in CreateDetails by the variant that the
        /// main-setup lookup actually found.
        /// </summary>
        private string s_panvariant;
        /// <summary>
        /// Node code of the object being printed. It is the default object id for stored rich text
        /// and the node passed to GridSupport and subform lookups.
        /// </summary>
        private string s_panobjid = "0";
        /// <summary>
        /// Property type code. Prompt and value lookups filter on it, and an OBJECTPROPERTIES field
        /// builds nothing while it is empty.
        /// </summary>
        private string s_objproptype;
        /// <summary>
        /// Season from the RepSeason user parameter, used to choose the seasonal text of a park
        /// object.
        /// </summary>
        private string s_season;
        private string s_formname;
        /// <summary>
        /// Form mode from the caller, handed unchanged to nested subform panels.
        /// </summary>
        private string s_formmode;
        private string s_panlevel;
        /// <summary>
        /// Screen resolution of the layout rows in use. CreateDetails starts it at "DEFAULT" and
        /// the main-setup lookup may change it through ref; GetWhereSQL reads it for every field
        /// query.
        /// </summary>
        private string s_screenresolution;
        /// <summary>
        /// Chooses the lookup used by promptcell_BeforePrint and valuecell_BeforePrint. It starts
        /// at t136tekn_type and is switched to std_taskproc_det by the first standard property
        /// list.
        /// </summary>
        private string s_detdatacodetable = "t136tekn_type";
        private ToolTip tt_doc;
        /// <summary>
        /// Incremented once per CreateOneField call.
        /// </summary>
        private int i_tabindex;
        /// <summary>
        /// Right edge used for wrapping grid rows, cutting text widths and sizing tables: 600 in
        /// portrait and 950 in landscape.
        /// </summary>
        private int i_maxwidth = 600;
        /// <summary>
        /// Raised after each detail report is appended. The next AddDetail call consumes it by
        /// opening a new band.
        /// </summary>
        private bool newbandneeded = false;
        /// <summary>
        /// Page orientation, also passed on to nested subform panels so they use the same width.
        /// </summary>
        private bool b_landscape = false;
        /// <summary>
        /// Caption of the equipment hierarchy label from the GRP_MAINEQ group with colons removed.
        /// SetEquipmentFields uses it as the prefix of its plain-text result.
        /// </summary>
        private string s_labuts = "";
        /// <summary>
        /// Whether estimated-hour columns are listed. Set from RepShowHours and read in
        /// GetColumnSetup.
        /// </summary>
        private bool b_showesthours = true;
        /// <summary>
        /// The most recently built THUMBNAIL picture box. UpdatePicture works only on this one
        /// control.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPictureBox pic_thb;
        /// <summary>
        /// User parameters for the report run. Read for hours, season and condition-reading options
        /// and passed unchanged to subforms.
        /// </summary>
        private Hashtable ht_userparams;
        /// <summary>
        /// Band that AddDetail adds controls to. It begins as this band and is replaced by the
        /// detail band of each new detail report AddDetail creates.
        /// </summary>
        private DetailBand activeband;
        /// <summary>
        /// Connection used for every layout query and print-time lookup, and handed to GridSupport
        /// and nested panels.
        /// </summary>
        private DatabaseHandler activeconn;
        /// <summary>
        /// Running y position in the active band for the next control AddDetail places. It is reset
        /// whenever a new band is opened.
        /// </summary>
        private int i_nextypos = 0;

        /// <summary>
        /// Null unless the layout contains a NO_PAGES report field.
        /// </summary>
        public ArrayList ReportFields { get { return al_reportfields; } }

        /// <summary>
        /// Detail reports, page headers and footers in the order they were built; the caller is
        /// expected to attach them in that order.
        /// </summary>
        public ArrayList DetailReportBands { get { return a_detailreportbands; } }

        public string RepPanelCategory { get { return s_pancategory; } }

        /// <summary>
        /// The variant chosen after the main-setup fallbacks, which can differ from the variant
        /// passed in.
        /// </summary>
        public string RepPanelVariant { get { return s_panvariant; } }

        /// <summary>
        /// Errors while building are reported, not thrown, so the caller always gets a band, which
        /// may be empty.
        /// </summary>
        public cReportDetPanel(DatabaseHandler conn, string sformmode,string scategory, string slevel, string svariant, 
            string stablename, cObject dbval_object, bool b_extra, string snodecode, string simage_id, 
            string s_prop, bool b_ls, Hashtable ht_userp)
        {
            try
            {
                // Stored before any parsing so subforms built later receive the same table.
                ht_userparams = ht_userp;

                if (ht_userparams != null)
                {
                    // Estimated hours are hidden only when RepShowHours is present and not exactly
                    // "True". A missing key keeps them.
                    if(ht_userparams.ContainsKey("RepShowHours") && ht_userparams["RepShowHours"].ToString() != "True")
                        b_showesthours = false;
                    else 
                        b_showesthours = true;
                    // An absent RepSeason key leaves the season null.
                    if (ht_userparams.ContainsKey("RepSeason"))
                        s_season = ht_userparams["RepSeason"].ToString();
                }

                // Orientation must be known before CreateDetails, because every width below
                // derives from i_maxwidth.
                b_landscape = b_ls;

                // Landscape pages use 950 instead of 600 as the right edge for wrapping and
                // widths.
                if (b_landscape)
                    i_maxwidth = 950;

                // The connection is stored before CreateDetails, which queries through it.
                activeconn = conn;
                s_pancategory = scategory;
                s_panvariant = svariant;
                // The node code becomes the object id for rich text, grids and subforms.
                s_panobjid = snodecode;
                s_image_id = simage_id;
                s_formmode = sformmode;
                s_panlevel = slevel;
                s_objproptype = s_prop;

                s_tablename = stablename;

                // The data object's dataset is cached here so bindings and lookups do not go back
                // to the object.
                if (dbval_object != null)
                    ds_object = dbval_object.DSObject;
                else
                    ds_object = null;

                pan_dataobject = dbval_object;

                // A panel built as extra, or for the SEARCH variant, is left unbound.
                if (b_extra || svariant == "SEARCH")
                    b_databind = false;
                else 
                    b_databind = true;

                // Must be set before CreateDetails runs, because AddDetail places controls in
                // activeband until a detail report forces a new band.
                activeband = this;
                // Created before CreateDetails because CreateGrid, CreateProperties, subforms and
                // AddDetail append to this list while building.
                a_detailreportbands = new ArrayList();
                CreateDetails(scategory, svariant);
                // Height is set after building; the controls are free to grow the band past this.
                this.Height = 20;
                // Created after building, so a failure in CreateDetails does not prevent it.
                tt_doc = new ToolTip();
            }
            catch (Exception e)
            {
                // The exception is reported through cUserMessage and the band is kept in whatever
                // state building reached.
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL string: it's becomes it''s.
        /// Null passes through as null.
        /// </summary>
        private static string SqlText(string value)
        {
            if (value == null)
                return null;
            // Each single quote becomes two, so "O'Neil" is returned as "O''Neil".
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Reads an optional two-digit size right after "Size" plus a style word: "BoldSize12"
        /// gives bold 12 and "Header" gives the header font. Bold wins over Header. With neither a
        /// size nor a style the result is null, so the caller keeps its default font. "Size" needs
        /// two characters after it, or Substring throws.
        /// </summary>
        private Font GetFieldFont(string s_fonttype)
        {
            // The font string is read as given; an upper-case match is required for "Size", "Bold"
            // and "Header".
            string txt = "";
            int i_fontsize = 0;

            txt = s_fonttype;

            // "Size" followed by two digits, such as "HeaderSize14", gives 14. "Size9x" makes the
            // conversion throw.
            int sp = txt.IndexOf("Size");
            if (sp > -1)
                i_fontsize = (Convert.ToInt32(txt.Substring(sp + 4, 2)));

            // Bold is tested first, so "BoldHeaderSize10" gives bold size 10.
            if (txt.IndexOf("Bold") > -1)
            {
                if (i_fontsize > 0)
                    return cJTFonts.JTBoldFont(i_fontsize);
                else 
                    return cJTFonts.JTBoldFont();
            }
            // Header font, sized when a size was read; "HeaderSize14" gives header font 14.
            if (txt.IndexOf("Header") > -1)
            {
                if (i_fontsize > 0)
                    return cJTFonts.HeaderFont(i_fontsize);
                else 
                    return cJTFonts.HeaderFont();
            }
            // A size with no style word gives the standard font at that size, such as "Size10"; a
            // string with neither, such as "Italic", returns null.
            if (i_fontsize > 0)
                return cJTFonts.JTFontSetSize(i_fontsize);
            else 
                return null;
        }

        /// <summary>
        /// Returns one entry per visible, printable column of a list, in index order. Empty-space
        /// and card-layout entries are skipped. On any error the problem is reported and the
        /// columns built so far are returned.
        /// </summary>
        internal ArrayList GetColumnSetup(string s_listtype, string s_listnavn, bool b_layout)
        {
            // Created before the try so the columns already built can be returned after an error.
            ArrayList a_newcolumns = new ArrayList();

            try
            {
                // GetConfigDataSet reports success as "OK" and failure as the error text.
                string s_value = "OK";

                string s_select = "", s_where = "", s_order = "";
                string s_id_mand = string.Empty;

                DataSet ds_obj = new DataSet();
                string fldname, fldcaption;
                string fldtype, s_sqltext;
                string s_validatetype, s_validatesql;
                string s_lovtype, s_lovsql;
                string s_calculate;
                string s_founddata;
                int i_colwidth = 0;
                // Default visibility; each row overwrites it with its vis column.
                string s_vis = "J";

                cJTXRTableCell cell_col;

                // Only some of the selected columns are read below; the rest are fetched with the
                // row.
                string s_sgl = "select listnavn, indeks, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, tabellnavn, feltnavn, felttype, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, " +
                    "bredde_l, hoyde_l, dspsql, listsql, defaultvalue, obligatorisk, validatetype, validatesql, lovtype, lovsql, maxlength, ikonnavn, calculate, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, " +
                    "radindeks, sorteringsindeks, vis, sorteringsretning from listledetekster";
                s_select = s_sgl;
                // Only columns marked B or R in visformreport are taken for reports.
                s_where = "listtype = '" + SqlText(s_listtype) + "' and listnavn = '" + SqlText(s_listnavn) + "' and (visformreport = 'B' or visformreport = 'R')";
                s_order = "order by indeks";

                // Rows come back ordered by indeks, which is the order columns are returned.
                s_value = activeconn.GetConfigDataSet(ds_obj, "listledetekster", s_select, s_where, s_order);

                if (s_value != "OK")
                    throw new DatabaseException(s_value);

                // The first table of the dataset holds the rows fetched above.
                DataTable dt_ld = ds_obj.Tables[0];

                // With no rows the method returns an empty list, which CreateGrid and
                // CreatePrevCondReadings treat as no grid.
                if (dt_ld.Rows.Count > 0)
                {
                    // Putt alt i et cell_col objekt, og kall det nedenfor
                    foreach (DataRowView row in dt_ld.DefaultView)
                    {
                        // DefaultView keeps the query order, so each column keeps its indeks
                        // position.
                        DataRow ld_row = row.Row;

                        // Only a vis value of exactly "J" builds a column; any other value, empty
                        // included, skips the row.
                        s_vis = ld_row["vis"].ToString();
                        // Field name read before the vis check, because the hours rule below
                        // depends on it.
                        fldname = ld_row["feltnavn"].ToString();
                        // With RepShowHours off, estimated-hour columns are hidden from the job
                        // resource report.
                        if (!b_showesthours && s_listnavn == "RESFORJOBREP" && fldname.StartsWith("dsp_est"))
                            s_vis = "N";

                        // Rows with other vis values are skipped entirely, including their
                        // cControl.
                        if (s_vis == "J")
                        {
                            // Caption is taken from the language column, such as overskrift_ plus
                            // the current suffix.
                            fldcaption = ld_row["overskrift_" + cStartData.LangSuffix].ToString();

                            // Generic *_lang column names are mapped to the current language
                            // column.
                            if (fldname.ToLower() == "beskrivelse_lang")
                                fldname = "beskrivelse_" + cStartData.LangSuffix;
                            else if (fldname.ToLower() == "ledetekst_lang")
                                fldname = "ledetekst_" + cStartData.LangSuffix;
                            else if (fldname.ToLower() == "overskrift_lang")
                                fldname = "overskrift_" + cStartData.LangSuffix;

                            // The field description values below are copied into a cControl that
                            // travels with the cell.
                            fldtype = ld_row["felttype"].ToString();
                            s_sqltext = ld_row["tabellnavn"].ToString();
                            s_validatetype = ld_row["validatetype"].ToString();
                            s_validatesql = ld_row["validatesql"].ToString();
                            s_calculate = ld_row["calculate"].ToString();
                            s_id_mand = ld_row["obligatorisk"].ToString();

                            // dspsql holds the display SQL used for DSP fields by GridSupport.
                            s_founddata = ld_row["dspsql"].ToString();

                            s_lovtype = ld_row["lovtype"].ToString();
                            s_lovsql = ld_row["lovsql"].ToString();

                            // A non-numeric width throws, which ends the list at this column.
                            i_colwidth = Convert.ToInt32(ld_row["bredde"].ToString());

                            // Set false for layout-only entries that should not appear as columns.
                            bool b_docell = true;

                            if (fldtype.IndexOf("EMPTYSPACE") > -1)
                                b_docell = false;
                            if (fldtype.IndexOf("CARDLAYOUT") > -1)
                                b_docell = false;

                            // Nødvendig for custom felt
                            cControl fld_desc = new cControl(s_sqltext, fldname, false, fldtype, s_lovtype, s_lovsql, s_validatetype, s_validatesql, s_id_mand, null, s_founddata, null);

                            // The caption is kept on the description so datacell_BeforePrint can
                            // prefix layout values with it.
                            fld_desc.FieldCaption = fldcaption;

                            if (b_docell)
                            {
                                NewColums newCol;
                                // One entry per printable column.
                                newCol = new NewColums();

                                // A calculate value such as "sum" gives the type "Column_sum",
                                // which CreateGrid turns into a footer total.
                                if (s_calculate.Length > 0)
                                    newCol.ColType = "Column_" + s_calculate;
                                else
                                    newCol.ColType = "Column";

                                // Generer riktig element og legg til i newCol.Col
                                cell_col = new cJTXRTableCell();
                                // The cell's Tag is the only link from the column to its field
                                // name, table and type.
                                cell_col.Tag = fld_desc;
                                newCol.Col = cell_col;

                                // Tilpass ytre element
                                if (b_layout)
                                {
                                    // Layout captions get a colon and a fixed 80 by 25 size,
                                    // because layout columns use fixed widths, not the configured
                                    // bredde.
                                    if (fldcaption.Length > 0)
                                        cell_col.Text = fldcaption + ":";
                                    else
                                        cell_col.Text = "";

                                    cell_col.Size = new Size(80, 25);
                                }
                                else
                                {
                                    // Table captions use the configured width from bredde;
                                    // CreateGrid uses that width to wrap rows.
                                    cell_col.Text = fldcaption;
                                    cell_col.Size = new Size(i_colwidth, 25);
                                }

                                // Only columns that passed every check reach the list, so its
                                // order is the print order.
                                a_newcolumns.Add(newCol);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is reported and the partial list returned; the caller cannot tell a
                // partial list from a complete one.
                cUserMessage.ExceptionHandling(e);
            }
            return a_newcolumns;
        }

        /// <summary>
        /// Decides column visibility only for RESFORJS_LAY and RESFORJOB_LAY. Any other grid name
        /// returns the incoming flag unchanged. For those two grids, a code or quantity column is
        /// shown only when its suffix matches the parameter (P, R, D or S), and then it is renamed
        /// to the shared column "kode" or "antall".
        /// </summary>
        private bool ShowColumn(string s_gridname, string s_param, ref string s_fieldname, bool b_showcol_in)
        {
            // The flag from the caller stands unless one of the two resource grids applies its own
            // rule.
            bool b_showcol = b_showcol_in;

            // Example for RESFORJOB_LAY with parameter R: kode_p is hidden, kode_r is shown and
            // renamed to kode, and timer is hidden. Parameters other than P, R, D or S, null
            // included, hide every column of these grids.
            if (s_gridname == "RESFORJS_LAY" || s_gridname == "RESFORJOB_LAY")
            {
                // Any name containing "kode" is handled here; only the four exact suffixed names
                // can be shown.
                if (s_fieldname.IndexOf("kode") > -1)
                {
                    // The renamed name is written back through ref, so the caller binds to the
                    // shared column "kode".
                    if (s_fieldname == "kode_p" && s_param == "P")
                    {
                        s_fieldname = "kode";
                        b_showcol = true;
                    }
                    else if (s_fieldname == "kode_r" && s_param == "R")
                    {
                        s_fieldname = "kode";
                        b_showcol = true;
                    }
                    else if (s_fieldname == "kode_d" && s_param == "D")
                    {
                        s_fieldname = "kode";
                        b_showcol = true;
                    }
                    else if (s_fieldname == "kode_s" && s_param == "S")
                    {
                        s_fieldname = "kode";
                        b_showcol = true;
                    }
                    else 
                        b_showcol = false;
                }
                else if (s_fieldname.IndexOf("antall") > -1)
                {
                    if (s_fieldname == "antall_p" && s_param == "P")
                    {
                        s_fieldname = "antall";
                        b_showcol = true;
                    }
                    else if (s_fieldname == "antall_r" && s_param == "R")
                    {
                        s_fieldname = "antall";
                        b_showcol = true;
                    }
                    else 
                        b_showcol = false;
                }
                else if (s_param == "P")
                {
                    // Under P these six columns are hidden; any other column keeps the incoming
                    // flag.
                    if (s_fieldname == "lager" ||
                        s_fieldname == "reservert" ||
                        s_fieldname == "fra_dato" ||
                        s_fieldname == "til_dato" ||
                        s_fieldname == "res_id" ||
                        s_fieldname == "res_dato")
                    {
                        b_showcol = false;
                    }
                }
                else if (s_param == "R")
                {
                    // Under R these six columns are hidden; any other column keeps the incoming
                    // flag.
                    if (s_fieldname == "timer" ||
                        s_fieldname == "reservert" ||
                        s_fieldname == "fra_dato" ||
                        s_fieldname == "til_dato" ||
                        s_fieldname == "res_id" ||
                        s_fieldname == "res_dato")
                    {
                        b_showcol = false;
                    }
                }
                else if (s_param == "D")
                {
                    // Under D these nine columns are hidden.
                    if (s_fieldname == "antall" ||
                        s_fieldname == "enhpris" ||
                        s_fieldname == "lager" ||
                        s_fieldname == "timer" ||
                        s_fieldname == "reservert" ||
                        s_fieldname == "fra_dato" ||
                        s_fieldname == "til_dato" ||
                        s_fieldname == "res_id" ||
                        s_fieldname == "res_dato")
                    {
                        b_showcol = false;
                    }
                }
                else if (s_param == "S")
                {
                    // Under S these five columns are hidden.
                    if (s_fieldname == "antall" ||
                        s_fieldname == "enhpris" ||
                        s_fieldname == "lager" ||
                        s_fieldname == "timer" ||
                        s_fieldname == "totpris")
                    {
                        b_showcol = false;
                    }
                }
                else
                    b_showcol = false;
            }
            // The returned flag decides whether CreateGrid builds a header, footer and data cell
            // for the column.
            return b_showcol;
        }

        /// <summary>
        /// Builds one grid field from its list setup. With b_dettable the grid gets its own detail
        /// report with report header, detail band and, for "SUM", a totals footer, all appended as
        /// one "Detail" entry. Otherwise this band carries the rows and its page header and footer
        /// are appended separately. Columns are wrapped into extra rows at i_maxwidth, and data
        /// cells are formatted by datacell_BeforePrint using the GridSupport put in the owning Tag.
        /// Nothing is built when the first column's table is missing from the dataset or has no
        /// rows.
        /// </summary>
        private void CreateGrid(cJTFormObjectProperties fieldpos, string s_gridname_in, string s_param, bool b_dettable)
        {
            // Cleared when XLSTILST resolves no list name; then nothing is built.
            bool b_control_ok = true;
            bool b_list_layout = false;
            string s_gridname = s_gridname_in;
            // The list name starts as the field's list type and can be replaced for XLSTILST.
            string s_listnavn = fieldpos.ListType;
            // Columns across in list layout; table layout leaves this at 1.
            int i_cols = 1;

            // Grid names ending in "_LAY" are shown as caption/value pairs rather than a table.
            // They use two columns across, except names starting TILS_, KONS_ or SKJOTSEL_, which
            // stay single-column.
            if (s_gridname.Length > 4 && s_gridname.Substring(s_gridname.Length - 4, 4) == "_LAY")
            {
                // List layout prints caption and value pairs, so columns are built with fixed
                // 80-wide captions.
                b_list_layout = true;
                i_cols = 2;

                // These three prefixes stay single-column even though they end in _LAY.
                if (s_gridname.IndexOf("TILS_") == 0 || s_gridname.IndexOf("KONS_") == 0 ||
                    s_gridname.IndexOf("SKJOTSEL_") == 0)
                    i_cols = 1;
            }

            // XLSTILST finds its list name from the current node. An empty name means no grid is
            // built at all.
            if (s_gridname == "XLSTILST")
            {
                // The list name is looked up from the current node, so the grid depends on the
                // object being printed.
                s_listnavn = cCondition.GetListGridName(activeconn, s_panobjid);
                if (s_listnavn.Length == 0)
                    b_control_ok = false;
            } 
 
            if (b_control_ok)
            {
                bool b_dscreated = true;
                // The list type used for the column setup query; DETAIL unless the field type
                // starts with LISTGRID.
                string rep_relation_name = "DETAIL";
                // LISTGRID types take their columns from the FOLDER list setup. All other types
                // use DETAIL.
                if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "LISTGRID")
                    rep_relation_name = "FOLDER";
                string detaildataset = "";

                // The list-layout flag changes how GetColumnSetup sizes and captions each column.
                ArrayList al_cols = GetColumnSetup(rep_relation_name, s_listnavn, b_list_layout);

                if (al_cols.Count > 0)
                {
                    // The detail table is the table of the first configured column, so all columns
                    // of one grid are expected to come from that table.
                    detaildataset = ((cControl)((XRTableCell)((NewColums)al_cols[0]).Col).Tag).FieldTable;

                    // A missing or empty detail table means no bands are built, so an empty grid
                    // leaves no header behind.
                    if (ds_object.Tables[detaildataset] != null)
                    {
                        // An existing table with zero rows also suppresses the grid.
                        if (ds_object.Tables[detaildataset].Rows.Count == 0)
                            b_dscreated = false;
                    }
                    else
                        b_dscreated = false;
                }

                if (b_dscreated)
                {
                    // These bands are filled in below depending on whether the grid gets its own
                    // detail report.
                    DetailReportBand detrep = null;
                    ReportHeaderBand rep_header = null;
                    PageHeaderBand page_header = null;
                    cRepTabHeader tabheader = null;
                    ReportFooterBand rep_footer = null;

                    DetailBand detail;
                    DataRelation relation = null;

                    // The grid caption header is made once and placed in either the report header
                    // or the page header.
                    tabheader = new cRepTabHeader(fieldpos.FieldText, i_maxwidth);

                    if (b_dettable)
                    {
                        // A separate detail report, bound to the dataset, repeats the detail band
                        // for each row of the grid's table.
                        detrep = new DetailReportBand();
                        detrep.Name = "DetailReportBand";
                        detrep.KeepTogether = true;
                        // With no rows the detail report prints nothing, header included.
                        detrep.PrintOnEmptyDataSource = false;
                        detrep.DataSource = ds_object;
                        // A relation named "rel_" plus the table name ties the rows to the current
                        // parent row. Without such a relation the band binds straight to the table
                        // and prints all its rows.
                        relation = ds_object.Relations["rel_" + detaildataset];
                        // The relation is also reused below for every cell binding, so all cells
                        // follow the same parent link.
                        if (relation != null)
                            detrep.DataMember = relation.RelationName;
                        else
                            detrep.DataMember = detaildataset;

                        // The report header holds the caption now and the column header table
                        // later.
                        rep_header = new ReportHeaderBand();
                        rep_header.KeepTogether = true;
                        rep_header.Controls.Add(tabheader);
                    }
                    else 
                    {
                        // Without its own detail report the grid's caption and column header go
                        // into a page header that the caller attaches.
                        page_header = new PageHeaderBand();
                        page_header.KeepTogether = true;
                        page_header.Controls.Add(tabheader);
                    }

                    rep_footer = null;
                    // Only the "SUM" mode gets a footer band and footer rows.
                    if (s_param == "SUM")
                    {
                        rep_footer = new ReportFooterBand();
                        rep_footer.KeepTogether = true;
                    }

                    // A grid with its own report gets a fresh detail band; otherwise its cells are
                    // added to this band.
                    if (b_dettable)
                    {
                        detail = new DetailBand();
                        detail.Name = "Detail";
                    }
                    else
                        detail = this;

                    // The band starts short and grows with the table added below.
                    detail.Height = 10;

                    // Two-column list layouts flow across and then down, so field pairs fill the
                    // left column and then the right one on each line.
                    if (b_list_layout && i_cols > 1)
                    {
                        detail.MultiColumn.ColumnCount = 2;
                        detail.MultiColumn.Direction = ColumnDirection.AcrossThenDown;
                        detail.MultiColumn.Mode = MultiColumnMode.UseColumnCount;
                    }

                    // Keeps each detail band on one page.
                    detail.KeepTogether = true;

                    if (b_dettable)
                    {
                        // Bands are added header, detail, then footer.
                        detrep.Bands.Add(rep_header);
                        detrep.Bands.Add(detail);
                        if (rep_footer != null)
                            detrep.Bands.Add(rep_footer);
                    }
                    else
                    {
                        // Without its own detail report, the grid uses this band for rows. Its
                        // page header and footer are handed to the caller through
                        // DetailReportBands, tagged by band type.
                        DetailReportInfo hdrinfo;
                        hdrinfo = new DetailReportInfo();
                        // The caller finds this header by its "PageHeader" tag.
                        hdrinfo.bandtype = "PageHeader";
                        hdrinfo.detailreport = page_header;
                        a_detailreportbands.Add(hdrinfo);

                        if (rep_footer != null)
                        {
                            DetailReportInfo ftrinfo;
                            ftrinfo = new DetailReportInfo();
                            ftrinfo.bandtype = "Footer";
                            ftrinfo.detailreport = rep_footer;
                            a_detailreportbands.Add(ftrinfo);
                        }
                    }

                    // GridSupport resolves display columns of the list type for this category and
                    // node.
                    GridSupport gridsup = new GridSupport(activeconn, fieldpos.ListType, s_pancategory, s_panobjid, false);
                    // Marks the GridSupport as working for a report.
                    gridsup.b_fromreport = true;

                    // datacell_BeforePrint reads this GridSupport back from the Tag of the owning
                    // report or band to format display columns.
                    if (detrep != null)
                        detrep.Tag = gridsup;
                    else
                        this.Tag = gridsup;

                    cJTXRTableHeaderRow hdrrow = null;
                    cJTXRTableFooterRow ftrrow = null;
                    cJTXRTableRow tablerow = null;

                    // Table layout keeps header, footer and data rows in step; list layout has no
                    // header or footer rows.
                    if (!b_list_layout)
                    {
                        // First header row; more are added when columns wrap.
                        hdrrow = new cJTXRTableHeaderRow();
                        hdrrow.Size = new Size(i_maxwidth, 25);
                        hdrrow.Location = new Point(0, 0);

                        if (rep_footer != null)
                        {
                            ftrrow = new cJTXRTableFooterRow();
                            ftrrow.Size = new Size(i_maxwidth, 25);
                            ftrrow.Location = new Point(0, 0);
                        }

                        // First data row; its cells are placed side by side from x 0.
                        tablerow = new cJTXRTableRow();
                        tablerow.Size = new Size(i_maxwidth, 25);
                        tablerow.Location = new Point(0, 0);
                    }

                    // Rows are collected here first and stacked into tables with their y positions
                    // at the end.
                    ArrayList hdr_rows = null;
                    ArrayList ftr_rows = null;
                    ArrayList data_rows = new ArrayList();

                    if (!b_list_layout)
                    {
                        hdr_rows = new ArrayList();
                        hdr_rows.Add(hdrrow);

                        if (rep_footer != null)
                        {
                            ftr_rows = new ArrayList();
                            ftr_rows.Add(ftrrow);
                        }

                        // In list layout data_rows starts empty, because every field opens its own
                        // row below.
                        data_rows.Add(tablerow);
                    }

                    // Left edge of the next cell within the current row; reset to 0 when a row
                    // wraps.
                    int current_x_pos = 0;
                    // The latest plain-column footer cell, which a later sum column captions
                    // "Sum:".
                    cJTXRTableCell total_cell = null;
                    for (int i = 0; i < al_cols.Count; i++)
                    {
                        // The caption cell from GetColumnSetup is used directly as the header
                        // cell, not copied.
                        DevExpress.XtraReports.UI.XRTableCell o_cell = (DevExpress.XtraReports.UI.XRTableCell)((NewColums)al_cols[i]).Col;
                        string s_celltype = ((NewColums)al_cols[i]).ColType;
                        cControl cell_fld = (cControl)o_cell.Tag;
                        // Local copy that ShowColumn may rename, such as kode_p to kode.
                        string fldname = cell_fld.FieldName;

                        bool showcol = true;

                        // Field types containing SPESIAL_ or SKJULT are never printed.
                        if (cell_fld.FieldType.IndexOf("SPESIAL_") > -1)
                            showcol = false;
                        else if (cell_fld.FieldType.IndexOf("SKJULT") > -1)
                            showcol = false;

                        // ShowColumn is given the grid's parameter (P, R, D or S for RESFORJS_LAY
                        // and RESFORJOB_LAY). For other grids the visibility from the type checks
                        // stands.
                        showcol = ShowColumn(s_gridname, s_param, ref fldname, showcol);

                        // Hidden columns add nothing and do not advance the x position.
                        if (showcol)
                        {
                            // Wraps to a new header, footer and data row when the next column
                            // would pass the page width. With a width of 600 and columns of 250,
                            // 250 and 150, the third column starts a new row at x 0. In list
                            // layout every field starts its own row.
                            if (current_x_pos + o_cell.Width > i_maxwidth || b_list_layout)
                            {
                                // Table layout opens a header row and, with totals, a footer row
                                // in step with the new data row.
                                if (!b_list_layout)
                                {
                                    hdrrow = null;
                                    hdrrow = new cJTXRTableHeaderRow();
                                    hdrrow.Size = new Size(i_maxwidth, 25);
                                    hdrrow.Location = new Point(0, 0);
                                    hdr_rows.Add(hdrrow);

                                    if (rep_footer != null)
                                    {
                                        ftrrow = null;
                                        ftrrow = new cJTXRTableFooterRow();
                                        ftrrow.Size = new Size(i_maxwidth, 25);
                                        ftrrow.Location = new Point(0, 0);
                                        ftr_rows.Add(ftrrow);
                                    }
                                }

                                tablerow = null;
                                tablerow = new cJTXRTableRow();
                                // Each new data row is kept on one page.
                                tablerow.KeepTogether = true;

                                // List layout rows are a column's width wide: 600 divided by 2
                                // gives 300 in portrait.
                                if (b_list_layout)
                                    tablerow.Size = new Size(i_maxwidth / i_cols, 25);
                                else
                                {
                                    tablerow.Size = new Size(i_maxwidth, 25);
                                    tablerow.Location = new Point(0, 0);
                                }
                                // The new row becomes the current row for this and following
                                // cells.
                                data_rows.Add(tablerow);
                                current_x_pos = 0;
                            }

                            // The renamed field name is written back to the description, so
                            // bindings and lookups use it.
                            cell_fld.FieldName = fldname;
                            if (b_list_layout)
                            {
                                // In list layout the caption cell is not placed in a row; only its
                                // Text is used through LayoutView.
                                o_cell.Top = 0;
                                o_cell.Left = 0;
                                o_cell.Height = 25;
                            }
                            else
                            {
                                // The caption cell becomes a header cell in the current header
                                // row.
                                hdrrow.Cells.Add(o_cell);

                                if (rep_footer != null)
                                {
                                    // Each footer cell copies its header cell's position and size,
                                    // so totals sit under their column.
                                    cJTXRTableCell foot_cell = new cJTXRTableCell();

                                    foot_cell.Location = o_cell.Location;
                                    foot_cell.Size = o_cell.Size;
                                    foot_cell.Tag = cell_fld;

                                    // Only columns with a calculate value can produce a total.
                                    if (s_celltype != "Column")
                                    {
                                        if (s_celltype.ToLower() == "column_sum")
                                        {
                                            // Bound the same way as the data cells, so the summary
                                            // sees the same rows.
                                            if (relation != null)
                                                foot_cell.DataBindings.Add(new XRBinding("Text", null, relation.RelationName + "." + fldname, ""));
                                            else
                                                foot_cell.DataBindings.Add(new XRBinding("Text", null, cell_fld.FieldTable + "." + fldname, ""));

                                            XRSummary summ = new XRSummary();
                                            // Running over the whole report gives one total of all
                                            // rows in this detail report, printed in the report
                                            // footer.
                                            summ.Running = SummaryRunning.Report;

                                            // Only CURRENCY columns get two decimals. Other sums
                                            // print with the default number format.
                                            if (cell_fld.FieldType.IndexOf("CURRENCY") > -1)
                                                summ.FormatString = "{0:n2}";

                                            ((XRLabel)foot_cell).Summary = summ;

                                            // Totals are right-aligned regardless of the cell
                                            // style.
                                            foot_cell.StylePriority.UseTextAlignment = false;
                                            foot_cell.TextAlignment = TextAlignment.MiddleRight;
                                            // Sums the bound values over the rows of this detail
                                            // report.
                                            summ.Func = SummaryFunc.Sum;

                                            // Without an earlier plain column in the footer no
                                            // "Sum:" caption is written.
                                            if (total_cell != null)
                                            {
                                                // The caption overwrites the remembered cell, which
                                                // would otherwise stay empty.
                                                total_cell.Text = "Sum:";
                                                total_cell.StylePriority.UseTextAlignment = false;
                                                total_cell.TextAlignment = TextAlignment.MiddleLeft;
                                            }
                                        }
                                    }
                                    else 
                                    {
                                        // A plain column's footer cell is remembered. When a later
                                        // sum column arrives, the latest plain footer before it
                                        // gets the "Sum:" caption. Columns with other calculate
                                        // values get an empty footer and leave the remembered cell
                                        // as it is.
                                        total_cell = foot_cell;
                                    }
                                    // The footer cell is added even when it stays empty, so footer
                                    // columns line up with the header.
                                    ftrrow.Cells.Add(foot_cell);
                                }
                            }

                            // The data cell that is bound to the row value and reformatted at
                            // print time.
                            cJTXRTableCell cell_dat = new cJTXRTableCell();

                            if (b_list_layout)
                            {
                                cell_dat.Top = 0;
                                // List-layout values are 80 by 25 and sit beside their caption.
                                cell_dat.Size = new Size(80, 25);
                                // In list layout the second cell of a row starts at x 82, just
                                // right of the first 80-wide cell. The first cell starts at 0.
                                if (tablerow.Controls.Count > 0)
                                    cell_dat.Left = 82;
                                else
                                    cell_dat.Left = 0;

                                ((XRLabel)cell_dat).Multiline = true;

                                // An image or rich-text field gets a row of its own. A fresh row
                                // is started right after it, so the next field does not share its
                                // line.
                                if (cell_fld.FieldType.IndexOf("DSP_IMAGE") == 0)
                                {
                                    // A 300 by 225 picture box is placed inside the cell;
                                    // datacell_BeforePrint fills it with the image from
                                    // GridSupport.
                                    cJTXRPictureBox pic_fld = new cJTXRPictureBox();
                                    pic_fld.Location = new Point(0, 0);
                                    pic_fld.Size = new Size(300, 225);
                                    cell_dat.Controls.Add(pic_fld);
                                    cell_dat.Left = 0;
                                    // The image cell is put into this new row when it is added
                                    // below.
                                    tablerow = null;
                                    tablerow = new cJTXRTableRow();
                                    tablerow.Size = new Size(i_maxwidth / i_cols, 25);
                                    data_rows.Add(tablerow);
                                    current_x_pos = 0;
                                }
                                else if (cell_fld.FieldType.IndexOf("RTFBOX") == 0)
                                {
                                    // The rich text takes the full page width;
                                    // datacell_BeforePrint loads its text for the current row.
                                    cJTXRRichText rtfbox = new cJTXRRichText();
                                    rtfbox.Location = new Point(0, 0);
                                    rtfbox.Width = i_maxwidth;
                                    rtfbox.Tag = cell_fld;
                                    cell_dat.Controls.Add(rtfbox);
                                    cell_dat.Left = 0;
                                    // As for images, the rich-text cell goes into the newly
                                    // started row.
                                    tablerow = null;
                                    tablerow = new cJTXRTableRow();
                                    tablerow.Size = new Size(i_maxwidth / i_cols, 25);
                                    data_rows.Add(tablerow);
                                    current_x_pos = 0;
                                }
                            }
                            else 
                            {
                                cell_dat.Top = 0;
                                // Table layout places the data cell under its header cell at the
                                // running x position.
                                cell_dat.Left = current_x_pos;
                                // Same width as the header cell, so columns stay aligned between
                                // header and data.
                                cell_dat.Size = o_cell.Size;
                            }

                            // Values may wrap onto more lines or shrink away when empty.
                            cell_dat.CanGrow = true;
                            cell_dat.CanShrink = true;

                            // The relation name ties the value to the current parent row;
                            // otherwise the binding is to the table itself.
                            if (relation != null)
                                cell_dat.DataBindings.Add(new XRBinding("Text", null, relation.RelationName + "." + fldname, ""));
                            else
                                cell_dat.DataBindings.Add(new XRBinding("Text", null, cell_fld.FieldTable + "." + fldname, ""));

                            // Conversion of codes, numbers, dates and images happens in this
                            // handler, when the row is known.
                            cell_dat.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.datacell_BeforePrint);
                            // The cell joins the current data row, which may have just been
                            // replaced above.
                            tablerow.Cells.Add(cell_dat);

                            // A LayoutView field has its caption printed in front of the value by
                            // datacell_BeforePrint, for example "Status:   Open".
                            if (b_list_layout && o_cell.Text.Length > 0)
                                cell_fld.LayoutView = true;

                            // The description is also the data cell's Tag, which
                            // datacell_BeforePrint reads.
                            cell_dat.Tag = cell_fld;
                            // Advances by the header cell width, which the wrap test above
                            // compares with i_maxwidth.
                            current_x_pos = current_x_pos + o_cell.Width;
                        }
                    }

                    // Only table layout needs header and footer tables.
                    cJTXRTableHeader tbl_header = null;
                    cJTXRTableFooter tbl_footer = null;

                    if (!b_list_layout)
                    {
                        // The header table spans the page width.
                        tbl_header = new cJTXRTableHeader(i_maxwidth);
                        if (rep_footer != null)
                            tbl_footer = new cJTXRTableFooter(i_maxwidth);

                        if (b_dettable)
                        {
                            rep_header.Controls.Add(tbl_header);
                            // Header band height is the header table height plus 25.
                            rep_header.Height = tbl_header.Height + 25;
                        }
                        else
                        {
                            page_header.Controls.Add(tbl_header);
                            page_header.Height = tbl_header.Height + 25;
                        }

                        if (rep_footer != null)
                        {
                            rep_footer.Controls.Add(tbl_footer);
                            rep_footer.Height = tbl_footer.Height + 25;
                        }
                    }

                    // The data table is built in both layouts; the flag changes how it lays out.
                    cJTXRTableData tbl_data = new cJTXRTableData(b_list_layout);

                    if (b_list_layout)
                    {
                        // A detail column is 310 wide in two-column list layout. A single column
                        // takes the full page width.
                        int i_detail_cols = 310;
                        // Example: single-column list layout in portrait uses width 600; two
                        // columns use 310 each.
                        if (i_cols == 1)
                            i_detail_cols = i_maxwidth;

                        // A table with rows starts 10 high and grows with its rows.
                        if (data_rows.Count > 0)
                            tbl_data.Size = new Size(i_detail_cols, 10);
                        else
                            tbl_data.Size = new Size(i_detail_cols, 25);

                        // Detail height is set from the data table only in list layout.
                        detail.Height = tbl_data.Height + 20;
                    }
                    else 
                        tbl_data.Size = new Size(i_maxwidth, 25);

                    // The table sits 10 below the top of the detail band.
                    tbl_data.Top = 10;
                    tbl_data.Left = 0;
                    detail.Controls.Add(tbl_data);

                    // Rows are stacked 25 apart: the third row starts at y 50.
                    int currenty = 0;
                    if (!b_list_layout)
                    {
                        // Header rows are added to the header table in the order they were opened.
                        for (int i = 0; i < hdr_rows.Count; i++)
                        {
                            cJTXRTableHeaderRow hdrr = (cJTXRTableHeaderRow)hdr_rows[i];
                            hdrr.Top = currenty;
                            hdrr.Height = 25;
                            tbl_header.Rows.Add(hdrr);
                            currenty = currenty + 25;
                        }

                        // Footer rows restart at y 0 in their own table.
                        if (rep_footer != null)
                        {
                            currenty = 0;
                            for (int i = 0; i < ftr_rows.Count; i++)
                            {
                                cJTXRTableFooterRow ftrr = (cJTXRTableFooterRow)ftr_rows[i];
                                ftrr.Top = currenty;
                                ftrr.Height = 25;
                                tbl_footer.Rows.Add(ftrr);
                                currenty = currenty + 25;
                            }
                        }
                    }

                    // Data rows are stacked the same way as header rows.
                    currenty = 0;
                    for (int i = 0; i < data_rows.Count; i++)
                    {
                        cJTXRTableRow tblr = (cJTXRTableRow)data_rows[i];
                        tblr.Top = currenty;
                        tblr.Height = 25;
                        tbl_data.Rows.Add(tblr);
                        currenty = currenty + 25;
                    }

                    // In list layout the header holds only the caption, so it is set to 25.
                    if (b_list_layout)
                    {
                        if (b_dettable)
                            rep_header.Height = 25;
                        else
                            page_header.Height = 25;
                    }

                     // Hack
                    if (fieldpos.FieldName == "TILS_T_J" && detrep != null)
                        detrep.FilterString = "[vis_arbordr] = 'J'";

                    // Only grids with their own detail report are listed here; the page-header
                    // case was listed above.
                    if (b_dettable)
                    {
                        DetailReportInfo detinfo;
                        detinfo = new DetailReportInfo();
                        detinfo.bandtype = "Detail";
                        detinfo.detailreport = detrep;
                        a_detailreportbands.Add(detinfo);
                        // Later fields must start a new band so they print after this detail
                        // report.
                        newbandneeded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a detail report listing the property prompts and values of the object. In the
        /// standard-task variant it reads job detail rows and shares a page with what follows;
        /// otherwise each property block ends with a page break.
        /// </summary>
        private void CreateProperties(cJTFormObjectProperties fieldpos, bool b_std)
        {
            // One detail report per property block; it repeats the detail band for each property
            // row.
            DetailReportBand detrep = new DetailReportBand();
            // Standard-task property lists share a page with what follows; others end with a page
            // break.
            if (!b_std)
                detrep.PageBreak = PageBreak.AfterBand;

            detrep.Name = "DetailReportBand";
            detrep.KeepTogether = true;
            // An object with no property rows prints nothing here.
            detrep.PrintOnEmptyDataSource = false;
            detrep.DataSource = ds_object;
            // The table name used for bindings when the dataset has no relation for it.
            string t_table = "t137uts_tekn";
            // Caption header for the block, shown in the report header.
            cRepTabHeader tabheader = new cRepTabHeader(fieldpos.FieldText, i_maxwidth);
            DataRelation relation = null;

            if (b_std)
            {
                // Standard task properties are read from job detail rows.
                t_table = "t270jobb_det";
                // This field stays changed for the rest of this panel's life. From here on every
                // prompt and value cell looks its text up in the standard task tables instead of
                // t136tekn_type.
                s_detdatacodetable = "std_taskproc_det";
                // A relation to the parent row limits the rows to the current object.
                relation = ds_object.Relations["rel_t270jobb_det"];
                if (relation != null)
                    detrep.DataMember = relation.RelationName;
                else
                    detrep.DataMember = "t270jobb_det";
            }
            else 
            {
                // Object properties come from t137uts_tekn, through its relation when one exists.
                relation = ds_object.Relations["rel_t137uts_tekn"];
                if (relation != null)
                    detrep.DataMember = relation.RelationName;
                else
                    detrep.DataMember = "t137uts_tekn";
            }

            // The report header holds the caption.
            ReportHeaderBand rep_header = new ReportHeaderBand();
            rep_header.KeepTogether = true;
            rep_header.Height = 10;
            rep_header.Controls.Add(tabheader);

            DetailBand detail;
            detail = new DetailBand();
            detail.Name = "Detail";
            // Starts short; the table below grows it.
            detail.Height = 10;
            detail.KeepTogether = true;

            detrep.Bands.Add(rep_header);
            detrep.Bands.Add(detail);

            // One row per property: a 200-wide prompt at x 10 and a value from x 200 to 10 short
            // of the right edge, so 390 wide in portrait.
            cJTXRTableRow tablerow = new cJTXRTableRow();
            tablerow.Size = new Size(i_maxwidth, 25);
            tablerow.Location = new Point(0, 0);

            cJTXRTableCell cell_hdr = new cJTXRTableCell();
            cell_hdr.Top = 0;
            cell_hdr.Left = 10;
            cell_hdr.Size = new Size(200, 20);
            cell_hdr.CanGrow = true;
            cell_hdr.CanShrink = true;

            // The prompt cell is bound to the property number, which promptcell_BeforePrint turns
            // into a caption.
            if (relation != null)
                cell_hdr.DataBindings.Add(new XRBinding("Text", null, relation.RelationName + ".TEK_NR", ""));
            else
                cell_hdr.DataBindings.Add(new XRBinding("Text", null, t_table + ".tek_nr", ""));
            
            // Replaces the number with its caption.
            cell_hdr.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.promptcell_BeforePrint);
            tablerow.Cells.Add(cell_hdr);

            // The value cell shows the raw value unless valuecell_BeforePrint finds a description.
            cJTXRTableCell value_cell = new cJTXRTableCell();
            value_cell.Top = 0;
            value_cell.Left = 200;
            value_cell.Size = new Size(i_maxwidth - 210, 20);
            value_cell.CanGrow = true;
            value_cell.CanShrink = true;

            // Bound to the stored value of the same row as the prompt cell.
            if (relation != null)
                value_cell.DataBindings.Add(new XRBinding("Text", null, relation.RelationName + ".TEKN_VERDI", ""));
            else
                value_cell.DataBindings.Add(new XRBinding("Text", null, t_table + ".tekn_verdi", ""));
            
            value_cell.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.valuecell_BeforePrint);
            // The value cell reads the raw property number from this prompt cell's Tag.
            // promptcell_BeforePrint stores that number in Tag before it replaces the text with a
            // caption, so the prompt cell must stay ahead of the value cell in the row.
            value_cell.Tag = cell_hdr;
            tablerow.Cells.Add(value_cell);

            // Plain table layout for the property rows.
            cJTXRTableData tbl_data = new cJTXRTableData(false);
            tbl_data.Size = new Size(i_maxwidth, 25);
            tbl_data.Top = 10;
            tbl_data.Left = 0;
            detail.Controls.Add(tbl_data);
            tablerow.Height = 25;
            tbl_data.Rows.Add(tablerow);

            // The property block is listed as its own detail report.
            DetailReportInfo detinfo;
            detinfo = new DetailReportInfo();
            detinfo.bandtype = "Detail";
            detinfo.detailreport = detrep;
            a_detailreportbands.Add(detinfo);

            // Later fields must go into a band after this report.
            newbandneeded = true;
        }

        /// <summary>
        /// Replaces a standard task value with its language description. It needs the property
        /// number left in the prompt cell's Tag. "NOTVALID", or any error, keeps the raw value.
        /// </summary>
        private void valuecell_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Holds the status returned by GetText.
            string s_value = "OK";

            try
            {
                string s_description = "";
                string s_sqlquery = "";

                // In t136tekn_type mode the value prints exactly as bound.
                if (s_detdatacodetable == "std_taskproc_det")
                {
                    // The property index comes from the prompt cell's Tag and the value text from
                    // this cell. A prompt with a non-numeric number has no Tag, so ToString throws
                    // and the raw value stays.
                    s_sqlquery = "select v.description_" + cStartData.LangSuffix + " from std_taskproc_det d, std_taskproc_det_values v where d.taskproc_code = v.taskproc_code and d.isyindex = v.isyindex and v.isyindex = " +
                        ((XRTableCell)((XRTableCell)sender).Tag).Tag.ToString() + " and v.taskproc_code = '" + SqlText(s_objproptype) + "' and v.value_text = '" + SqlText(((XRTableCell)sender).Text) + "'";

                    // GetText fills the description by ref and returns its status.
                    s_value = activeconn.GetText(s_sqlquery, ref s_description);

                    if (s_value != "OK")
                        throw new DatabaseException(s_value);

                    // Any other description, empty included, replaces the value text.
                    if (s_description != "NOTVALID")
                        ((XRTableCell)sender).Text = s_description;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lists earlier condition readings grouped per condition. The group header holds the
        /// condition's fields and the column headings; each detail row shows date, value, text and
        /// reader. A line closes each group.
        /// </summary>
        private void CreatePrevCondReadings(cJTFormObjectProperties fieldpos)
        {
            // Columns come from TILS_T_REP_LAY in layout mode, so each caption carries a colon.
            ArrayList al_cols = GetColumnSetup("DETAIL", "TILS_T_REP_LAY", true);

            if (al_cols.Count > 0)
            {
                DetailReportBand detrep = new DetailReportBand();
                // Each block of earlier readings ends with a page break.
                detrep.PageBreak = PageBreak.AfterBand;
                detrep.Name = "DetailReportBand";
                detrep.KeepTogether = true;
                detrep.PrintOnEmptyDataSource = false;
                detrep.DataSource = ds_object;
                // Bound to the readings table directly, so every reading row in the dataset is
                // listed.
                detrep.DataMember = "tils_avlesninger";

                cRepTabHeader tabheader = new cRepTabHeader(fieldpos.FieldText, i_maxwidth);

                ReportHeaderBand rep_header = new ReportHeaderBand();
                rep_header.KeepTogether = true;
                rep_header.Height = 10;
                rep_header.Controls.Add(tabheader);
                detrep.Bands.Add(rep_header);

                // The group header repeats once per condition, above that condition's readings.
                GroupHeaderBand tilst_id_header = new GroupHeaderBand();
                tilst_id_header.Height = 40;
                tilst_id_header.Level = 0;
                detrep.Bands.Add(tilst_id_header);

                // Create a group, add the grouping field, 
                // and add the group to the collection of groups.
                DevExpress.XtraReports.UI.GroupField tilst_id_field = new DevExpress.XtraReports.UI.GroupField();
                // Rows are grouped by their condition id; readings of one condition must be next
                // to each other in the table.
                tilst_id_field.FieldName = "tilst_objectid";
                tilst_id_header.GroupFields.Add(tilst_id_field);

                GridSupport gridsup = new GridSupport(activeconn, "TILS_T_REP_LAY", s_pancategory, s_panobjid, false);
                gridsup.b_fromreport = true;
                // datacell_BeforePrint reads this GridSupport from the detail report's Tag.
                detrep.Tag = gridsup;

                // Field rows, the title row and the headings row are all stacked in this table in
                // the group header.
                cJTXRTableData tbl_data = new cJTXRTableData(false);
                tbl_data.Size = new Size(i_maxwidth, 25);
                tbl_data.Top = 10;
                tbl_data.Left = 0;
                tilst_id_header.Controls.Add(tbl_data);

                for (int i = 0; i < al_cols.Count; i++)
                {
                    DevExpress.XtraReports.UI.XRTableCell o_cell = (DevExpress.XtraReports.UI.XRTableCell)((NewColums)al_cols[i]).Col;
                    cControl cell_fld = (cControl)o_cell.Tag;

                    // Every field is read from the readings table and printed as "Caption:
                    // value".
                    cell_fld.FieldTable = "tils_avlesninger";
                    cell_fld.LayoutView = true;
                    string fldname = cell_fld.FieldName;
                    bool showcol = true;

                    // SKJULT types are hidden; unlike CreateGrid, SPESIAL_ types are not.
                    if (cell_fld.FieldType.IndexOf("SKJULT") > -1)
                        showcol = false;

                    // This grid name is not one of ShowColumn's two resource grids, so the flag
                    // passes through unchanged.
                    showcol = ShowColumn("TILS_T_REP_LAY", null, ref fldname, showcol);

                    if (showcol)
                    {
                        // Each visible field gets a row of its own.
                        cJTXRTableRow tablerow = new cJTXRTableRow();
                        tablerow.Size = new Size(i_maxwidth, 25);
                        tablerow.Location = new Point(0, 0);
                        tablerow.Height = 25;
                        tbl_data.Rows.Add(tablerow);

                        cJTXRTableCell cell_dat = new cJTXRTableCell();
                        cell_dat.Top = 0;
                        // Starts at x 90 and is as wide as the page.
                        cell_dat.Left = 90;
                        cell_dat.Size = new Size(i_maxwidth, 20);
                        cell_dat.CanGrow = true;
                        cell_dat.CanShrink = true;
                        // Every field cell is bound to the condition id only to trigger
                        // datacell_BeforePrint, which supplies the real text from the cell's Tag.
                        cell_dat.DataBindings.Add(new XRBinding("Text", ds_object, "tils_avlesninger.tilst_objectid"));
                        cell_dat.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.datacell_BeforePrint);
                        cell_dat.Tag = cell_fld;
                        tablerow.Cells.Add(cell_dat);

                        // Only an exact RTFBOX type gets a rich-text box.
                        if (cell_fld.FieldType == "RTFBOX")
                        {
                            cJTXRRichText rtfbox = new cJTXRRichText();
                            rtfbox.Location = new Point(0, 0);
                            rtfbox.Width = i_maxwidth;
                            rtfbox.Tag = cell_fld;
                            cell_dat.Controls.Add(rtfbox);
                            cell_dat.Left = 0;
                            // An empty row is appended after the rich-text row.
                            tablerow = null;
                            tablerow = new cJTXRTableRow();
                            tablerow.Size = new Size(i_maxwidth, 25);
                            tbl_data.Rows.Add(tablerow);
                        }
                        else if (cell_fld.FieldType == "INPUT")
                        {
                            // Input fields get a taller row to leave room for handwriting.
                            tablerow.Height = 40;
                        }
                    }
                }

                // The title row comes after the field rows, above the headings.
                cJTXRTableHeaderRow new_tilst_id_row = new cJTXRTableHeaderRow();
                new_tilst_id_row.Size = new Size(i_maxwidth, 25);
                new_tilst_id_row.Location = new Point(0, 0);

                cJTXRTableCell hdr = new cJTXRTableCell();
                hdr.Size = new Size(i_maxwidth, 25);
                // Title in bold 12-point Tahoma.
                hdr.Font = new Font("Tahoma", 12, FontStyle.Bold);
                hdr.Text = cJTApplicationText.GetUserMessage("PREVREADINGS");
                new_tilst_id_row.Cells.Add(hdr);
                tbl_data.Rows.Add(new_tilst_id_row);

                // Headings line up with the detail cells: date at 0, value at 90, description from
                // 200 and reader at the right edge minus 80. In portrait the description is 300
                // wide and ends at 500.
                cJTXRTableHeaderRow hdr_row = new cJTXRTableHeaderRow();
                hdr_row.Size = new Size(i_maxwidth, 25);
                hdr_row.Location = new Point(0, 0);

                cJTXRTableCell hdr_dt = new cJTXRTableCell();
                hdr_dt.Top = 0;
                hdr_dt.Left = 0;
                hdr_dt.Size = new Size(80, 25);
                hdr_dt.Text = cJTApplicationText.GetUserMessage("DATO");
                hdr_row.Cells.Add(hdr_dt);

                cJTXRTableCell hdr_col = new cJTXRTableCell();
                hdr_col.Size = new Size(100, 25);
                hdr_col.Top = 0;
                hdr_col.Left = 90;
                hdr_col.Text = cJTApplicationText.GetUserMessage("REPVALUE");
                hdr_row.Cells.Add(hdr_col);

                cJTXRTableCell hdr_desc = new cJTXRTableCell();
                hdr_desc.Size = new Size(i_maxwidth - 210 - 90, 25);
                hdr_desc.Top = 0;
                hdr_desc.Left = 200;
                hdr_desc.Text = cJTApplicationText.GetUserMessage("DESC");
                hdr_row.Cells.Add(hdr_desc);

                cJTXRTableCell hdr_avl = new cJTXRTableCell();
                hdr_avl.Size = new Size(80, 25);
                hdr_avl.Top = 0;
                hdr_avl.Left = i_maxwidth - 80;
                hdr_avl.Text = cJTApplicationText.GetUserMessage("REGAV");
                hdr_row.Cells.Add(hdr_avl);

                tbl_data.Rows.Add(hdr_row);

                // The detail band repeats for each reading row.
                DetailBand detail;
                detail = new DetailBand();
                detail.Name = "Detail";
                detail.Height = 10;
                detail.KeepTogether = true;
                detrep.Bands.Add(detail);

                cJTXRTableRow detail_row = new cJTXRTableRow();
                detail_row.Size = new Size(i_maxwidth, 25);
                detail_row.Location = new Point(0, 0);

                // Date of the reading.
                cJTXRTableCell cell_dt = new cJTXRTableCell();
                cell_dt.Top = 0;
                cell_dt.Left = 10;
                cell_dt.Size = new Size(80, 20);
                cell_dt.CanGrow = true;
                cell_dt.CanShrink = true;
                cell_dt.DataBindings.Add(new XRBinding("Text", ds_object, "tils_avlesninger.avlest_dato"));
                // Dates print as day.month.year.
                cell_dt.DataBindings[0].FormatString = "{0:dd.MM.yyyy}";
                detail_row.Cells.Add(cell_dt);

                // The raw value is bound here and replaced at print time.
                cJTXRTableCell col_value = new cJTXRTableCell();
                col_value.Top = 0;
                col_value.Left = 90;
                col_value.Size = new Size(100, 20);
                col_value.CanGrow = true;
                col_value.CanShrink = true;
                col_value.DataBindings.Add(new XRBinding("Text", ds_object, "tils_avlesninger.verdi"));
                // A DSP field with display SQL TILST_AVL makes datacell_BeforePrint ask
                // GridSupport for the display text of the reading value.
                cControl value_fld = new cControl();
                value_fld.FieldType = "DSP";
                value_fld.FieldName = "dsp_verdi";
                value_fld.DSPSQL = "TILST_AVL";
                col_value.Tag = value_fld;
                col_value.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.datacell_BeforePrint);
                
                detail_row.Cells.Add(col_value);

                // Reading text, printed as bound.
                cJTXRTableCell cell_desc = new cJTXRTableCell();
                cell_desc.Top = 0;
                cell_desc.Left = 200;
                cell_desc.Size = new Size(i_maxwidth - 210 - 90, 20);
                cell_desc.CanGrow = true;
                cell_desc.CanShrink = true;
                cell_desc.DataBindings.Add(new XRBinding("Text", ds_object, "tils_avlesninger.verdi_tekst"));
                detail_row.Cells.Add(cell_desc);

                // Who made the reading, at the right edge.
                cJTXRTableCell cell_avl = new cJTXRTableCell();
                cell_avl.Top = 0;
                cell_avl.Left = i_maxwidth - 80;
                cell_avl.Size = new Size(80, 20);
                cell_avl.CanGrow = true;
                cell_avl.CanShrink = true;
                cell_avl.DataBindings.Add(new XRBinding("Text", ds_object, "tils_avlesninger.avlest_av"));
                detail_row.Cells.Add(cell_avl);

                cJTXRTableData detail_tbl_data = new cJTXRTableData(false);
                detail_tbl_data.Size = new Size(i_maxwidth, 25);
                detail_tbl_data.Top = 10;
                detail_tbl_data.Left = 0;
                detail.Controls.Add(detail_tbl_data);
                detail_row.Height = 25;
                detail_tbl_data.Rows.Add(detail_row);

                // The group footer holds a line the width of the page.
                GroupFooterBand subtilstid_footer_info = new GroupFooterBand();
                cJTXRLine line = new cJTXRLine();
                line.Width = i_maxwidth;
                subtilstid_footer_info.Controls.Add(line);
                subtilstid_footer_info.Height = 10;
                detrep.Bands.Add(subtilstid_footer_info);

                // Listed as one "Detail" entry for the caller.
                DetailReportInfo detinfo;
                detinfo = new DetailReportInfo();
                detinfo.bandtype = "Detail";
                detinfo.detailreport = detrep;
                a_detailreportbands.Add(detinfo);

                // Later fields start a new band.
                newbandneeded = true;
            }
        }

        /// <summary>
        /// Replaces a property number with its caption at print time. t136tekn_type mode reads the
        /// category C caption for the property type; standard-task mode reads the std_taskproc_det
        /// description. Any failure leaves the number as printed.
        /// </summary>
        private void promptcell_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            string s_value = "OK";

            try
            {
                // Filled by GetText with the caption.
                string s_description = "";

                // Only a whole-number text is kept in Tag. valuecell_BeforePrint reads it back to
                // look up the value description after this cell's text has been replaced.
                if (cFunctions.IsIntegerNumber(((XRLabel)sender).Text))
                {
                    ((XRLabel)sender).Tag = ((XRLabel)sender).Text;
                }

                string s_sqlquery = "";
                // Caption query for object properties.
                if (s_detdatacodetable == "t136tekn_type")
                {
                    // The tek_nr number is put into the query unquoted. A non-numeric text gives a
                    // database error, which is caught below, so the label keeps its original text.
                    s_sqlquery = "select ledetekst_" + cStartData.LangSuffix + " from t136tekn_type where kategori = 'C' and utstyr_k = '" +
                        SqlText(s_objproptype) + "' and tek_nr = " + ((XRLabel)sender).Text;

                    // Returns "OK" on success and the error text otherwise.
                    s_value = activeconn.GetText(s_sqlquery, ref s_description);

                    if (s_value != "OK")
                        throw new DatabaseException(s_value);
                }
                else
                {
                    // The standard-task index is also inserted unquoted, so a non-numeric text
                    // fails and keeps its value.
                    s_sqlquery = "select description_" + cStartData.LangSuffix + " from std_taskproc_det where taskproc_code = '" +
                        SqlText(s_objproptype) + "' and isyindex = " + ((XRLabel)sender).Text;

                    s_value = activeconn.GetText(s_sqlquery, ref s_description);

                    if (s_value != "OK")
                        throw new DatabaseException(s_value);
                }

                ((XRLabel)sender).Text = s_description;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Formats a footer value as currency with two decimals or right-aligned number, and
        /// prefixes sum fields with "Sum: ".
        /// </summary>
        private void footercell_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // The cast throws for any sender that is not a table cell.
            DevExpress.XtraReports.UI.XRTableCell cell = (DevExpress.XtraReports.UI.XRTableCell)sender;

            // Starts as the bound text; numbers print unchanged unless formatted below.
            string s_print_val = ((XRLabel)sender).Text;

            cControl ctrl = null;

            if (cell != null)
            {
                string txt = cell.Text;
                // The cell's Tag is expected to be its cControl.
                ctrl = (cControl)cell.Tag;

                if (ctrl != null)
                {
                    // Example: 1234.5 becomes "1,234.50" in a culture that groups with commas.
                    // Empty text stays empty.
                    if (ctrl.FieldType == "CURRENCY")
                    {
                        if (txt.ToString().Length > 0)
                            s_print_val = string.Format("{0:n2}", Convert.ToDouble(txt));

                        ((XRLabel)sender).StylePriority.UseTextAlignment = false;
                        ((XRLabel)sender).TextAlignment = TextAlignment.MiddleRight;
                    }
                    else if (ctrl.FieldType == "NUMBER")
                    {
                        ((XRLabel)sender).StylePriority.UseTextAlignment = false;
                        ((XRLabel)sender).TextAlignment = TextAlignment.MiddleRight;
                    }
                }
            }

            // The "Sum: " prefix is added for any case of "sum".
            if (ctrl != null && ctrl.FieldCalculate != null && ctrl.FieldCalculate.Length > 0)
            {
                if (ctrl.FieldCalculate.ToLower() == "sum")
                {
                    s_print_val = "Sum: " + s_print_val;
                }
            }

            ((XRLabel)sender).Text = s_print_val;
        }

        /// <summary>
        /// Builds the controls for one configured field, chosen by field type. Branch order
        /// matters, because several tests match by substring: a type containing DETAIL is handled
        /// before one containing GRID.
        /// </summary>
        private void CreateOneField(cJTFormObjectProperties fieldpos, ref int i_ypos, XRPanel det_contr, 
            bool b_readonly, bool b_adjsize, string s_specificVar, ref bool b_rtfgrp, int yoffset)
        {
            // Counts one per field built.
            i_tabindex++;
            // Recorded in each control's cControl to show whether the control was bound to data.
            bool b_db = false;
            // Field table, falling back to the panel's table when the layout row names none.
            string detailset = "";
            bool b_font = false;
            Font o_font = null;

            try
            {
                // The offset is added to fieldpos itself, so the stored positions change for the
                // caller too.
                fieldpos.YPosData = fieldpos.YPosData + yoffset;
                fieldpos.YPosLabel = fieldpos.YPosLabel + yoffset;

                if (fieldpos.TableName.Length > 0)
                    detailset = fieldpos.TableName;
                else 
                    detailset = s_tablename;

                // A font string is parsed once per field; a null result leaves the control's
                // default font.
                if (fieldpos.FieldFont != null && fieldpos.FieldFont.Length > 0)
                {
                    b_font = true;
                    o_font = GetFieldFont(fieldpos.FieldFont);
                }
                else 
                    b_font = false;

                // Group types may end in "_PB", which forces a page break before the group.
                if (fieldpos.FieldType.StartsWith("GROUP") || fieldpos.FieldType.StartsWith("STDGROUP") || fieldpos.FieldType.StartsWith("VARGROUP"))
                {
                    // The page break is placed through AddDetail on the active band, even when the
                    // group itself is added to a container.
                    if (fieldpos.FieldType.IndexOf("_PB") > -1)
                    {
                        this.AddDetail(new XRPageBreak());
                    }

                    // Turns false when the data object reports the group's field as empty.
                    bool b_group_dataok = true;

                    // A group whose field the data object reports as empty is skipped entirely,
                    // label included.
                    if (pan_dataobject != null && !pan_dataobject.DataFieldNotEmpty("", fieldpos.FieldName))
                        b_group_dataok = false;

                    if (b_group_dataok)
                    {
                        // The group box draws the caption and takes the configured width.
                        cRepGroupBox groupbox = new cRepGroupBox(fieldpos.CellWidth, fieldpos.FieldText);

                        groupbox.KeepTogether = true;
                        groupbox.CanGrow = true;
                        // The box grows with its children and shrinks when they are empty.
                        groupbox.CanShrink = true;

                        if (b_font)
                            groupbox.Font = o_font;

                        // Caption and name come from the layout; GRP_ names are tested below.
                        groupbox.Text = fieldpos.FieldText;
                        groupbox.Name = fieldpos.FieldName;
                        groupbox.Width = fieldpos.CellWidth;
                        // Start height; the children's height replaces it further down.
                        groupbox.Height = 10;

                        // A group that would run past the right edge, and does not start near the
                        // left margin, is moved to x 10.
                        if(fieldpos.CellX > 20 && fieldpos.CellWidth + fieldpos.CellX > i_maxwidth)
                        {
                            // Example: x 400 and width 300 on a 600 page is moved to x 10, while x
                            // 10 and width 700 stays because it already starts near the margin.
                            groupbox.Left = 10;
                            groupbox.Top = i_ypos + 10;
                        }
                        else 
                        {
                            groupbox.Left = fieldpos.CellX;
                            groupbox.Top = i_ypos + 10;
                        }

                        // Height is still 10 here. The running y only reflects the group's top
                        // edge until its children have been laid out.
                        i_ypos = groupbox.Top + groupbox.Height;

                        // The group is kept unless one of the job-history rules below drops it.
                        bool b_grp_ok = true;

                        // Like the grid, this safety-analysis group is dropped when the single job
                        // row's sja is not 'J'.
                        if (fieldpos.FieldName == "GRP_SJA" && ds_object.Tables["t24jobb_historikk"] != null &&
                            ds_object.Tables["t24jobb_historikk"].Rows.Count == 1 &&
                            ds_object.Tables["t24jobb_historikk"].Rows[0]["sja"].ToString() != "J")
                            b_grp_ok = false;

                        // Applies only when exactly one job history row is loaded.
                        if (fieldpos.FieldName == "GRP_FORRIGE" && ds_object.Tables["t24jobb_historikk"] != null &&
                            ds_object.Tables["t24jobb_historikk"].Rows.Count == 1)
                        {
                            System.Data.DataRow row = ds_object.Tables["t24jobb_historikk"].Rows[0];
                            // The job specification id, as text.
                            string jsid = FDVLib.cFunctions.ObjectIdToString(row["js_objectid"]);
                            string jsvar = row["jobbspes_k"].ToString();
                            // The previous-execution group shows only when a job specification id
                            // exists and its variant is not one of the listed placeholder codes.
                            if (jsid.Length > 0 && jsvar != "++" && jsvar != "**" && jsvar != "??" &&
                                jsvar != "§*" && jsvar != "§?")
                                b_grp_ok = true;
                            else 
                                b_grp_ok = false;
                        }

                        // Reset before the children are built; an RTFEDIT child sets it to true.
                        b_rtfgrp = false;

                        // Set for the main-equipment group to keep the empty-group check off it.
                        bool b_skipbeforep = false;
                        
                        if (b_grp_ok)
                        {
                            // Children report their running y here, and it becomes the group
                            // height; plain fields leave it unchanged, so the box relies on
                            // CanGrow.
                            int i_detail_height = 0;
                            int i_left = 0;
                            // A group with a caption gets its fields shifted 20 right, clear of
                            // the label.
                            if (groupbox.LabelExist)
                                i_left = 20;

                            // GROUP uses the field's own panel variant, VARGROUP the variant
                            // passed down from a VARMAIN form, and STDGROUP the list type as
                            // variant.
                            if (fieldpos.FieldType.StartsWith("GROUP"))
                                CreateDetailFields(groupbox, ref i_detail_height, true, "", fieldpos.FieldName,
                                    fieldpos.PanelUser, fieldpos.PanelCategory, fieldpos.PanelVariant, b_readonly, 
                                    null, ref b_rtfgrp, i_left);
                            else if (fieldpos.FieldType.StartsWith("VARGROUP"))
                                CreateDetailFields(groupbox, ref i_detail_height, true, "", fieldpos.FieldName,
                                    fieldpos.PanelUser, fieldpos.PanelCategory, s_specificVar, b_readonly, 
                                    null, ref b_rtfgrp, i_left);
                            else 
                            {
                                // STDGROUP reads its fields from the variant named in its list
                                // type.
                                string s_varpage = fieldpos.ListType;

                                CreateDetailFields(groupbox, ref i_detail_height, true, "", fieldpos.FieldName,
                                    fieldpos.PanelUser, fieldpos.PanelCategory, s_varpage, b_readonly, 
                                    null, ref b_rtfgrp, i_left);
                            }

                            // Set after the children, so it reflects nested groups only.
                            groupbox.Height = i_detail_height;
                        }

                        // For the main-equipment group, the hierarchy label and id text are
                        // replaced by one rich-text block filled at print time by
                        // SetEquipmentFields. The other fields move down 20 to make room for it.
                        // The label text, without its colon, is kept for the plain-text form.
                        if (fieldpos.FieldName == "GRP_MAINEQ")
                        {
                            // Remembered in the loop and removed after it, because the collection
                            // cannot change while it is being enumerated.
                            XRControl lab_hier = null;
                            cJTXRText tb_hier = null;

                            foreach (XRControl c in groupbox.Controls)
                            {
                                // Either the object or the parent label may appear, depending on
                                // the layout.
                                if (c.Name == "LAB_OBJID" || c.Name == "LAB_PARENT_OBJID")
                                {
                                    lab_hier = c;
                                    // The caption without its colon is stored for
                                    // SetEquipmentFields.
                                    s_labuts = lab_hier.Text.Replace(":", "");
                                }
                                else if (c.Name == "OBJID" || c.Name == "PARENT_OBJID")
                                    tb_hier = (cJTXRText)c;
                                else if (c.Name != "Label")
                                    c.Top = c.Top + 20;
                            }

                            // The label is dropped from the group before the rich text takes its
                            // place.
                            if (lab_hier != null)
                                groupbox.Controls.Remove(lab_hier);

                            if (tb_hier != null)
                                groupbox.Controls.Remove(tb_hier);

                            // The rich text sits at y 25 inside the group with a 20 bottom
                            // padding.
                            cJTXRRichText rtfbox = new cJTXRRichText();
                            rtfbox.Location = new Point(0, 25);
                            rtfbox.Size = new Size(0, 0);
                            groupbox.Controls.Add(rtfbox);
                            rtfbox.Name = "OBJID_EQ";
                            // A fixed width of 595, not i_maxwidth.
                            rtfbox.Width = 595;
                            rtfbox.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 20);
                            // The group already has a label and this rich text, which would
                            // otherwise give the two-child check below and attach the empty-group
                            // hiding.
                            b_skipbeforep = true;
                            // SetEquipmentFields produces the content at print time.
                            rtfbox.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.rtf_eq_BeforePrint);
                        }

                        // A group holding only its label and one rich-text field is taken apart. A
                        // line label and the rich text are placed straight on the container, and
                        // the rich text is linked to the label so both can drop out when no text
                        // is stored.
                        if (b_rtfgrp && groupbox.Controls.Count == 2)
                        {
                            // The line label carries the group caption once the group box is
                            // dropped.
                            cJTXRLine grouplabel = new cJTXRLine();

                            if (b_font)
                                grouplabel.Font = o_font;

                            // Takes the group's position and width.
                            grouplabel.Left = groupbox.Left;
                            grouplabel.Top = groupbox.Top;
                            grouplabel.Width = groupbox.Width;
                            grouplabel.Name = "label_rtf";

                            // For GRP_ARB the caption depends on the job's variant.
                            if (fieldpos.FieldName == "GRP_ARB")
                            {
                                if (ds_object != null && ds_object.Tables["t24jobb_historikk"] != null && ds_object.Tables["t24jobb_historikk"].Rows.Count > 0)
                                {
                                    DataRow row = ds_object.Tables["t24jobb_historikk"].Rows[0];

                                    // The variant is derived from category, specification and
                                    // status of the first job history row.
                                    string s_variant = FDVLib.cFunctions.GetJobVariant(row["kategori"].ToString(), row["jobbspes_k"].ToString(), row["status_k"].ToString(), "");

                                    // Assumes the variant string has at least two characters.
                                    if (s_variant.Substring(0, 2) == "JS" && s_variant.Length > 3)
                                        grouplabel.Text = fieldpos.FieldText;
                                    else
                                        grouplabel.Text = cJTApplicationText.GetUserMessage("DESCWO2");
                                }
                                else
                                    grouplabel.Text = fieldpos.FieldText;
                            }
                            else if (fieldpos.FieldName == "GRP_ARBJS")
                            {
                                // For GRP_ARBJS a single job row with bestilling "B" changes the
                                // caption.
                                if (ds_object.Tables["t24jobb_historikk"] != null)
                                {
                                    if (ds_object.Tables["t24jobb_historikk"].Rows.Count == 1)
                                    {
                                        if (ds_object.Tables["t24jobb_historikk"].Rows[0]["bestilling"].ToString() == "B")
                                        {
                                            grouplabel.Text = cJTApplicationText.GetUserMessage("DESCORDER2");
                                        }
                                        else
                                            grouplabel.Text = fieldpos.FieldText;
                                    }
                                    else
                                        grouplabel.Text = fieldpos.FieldText;
                                }
                                else
                                    grouplabel.Text = fieldpos.FieldText;
                            }
                            else
                                grouplabel.Text = fieldpos.FieldText;

                            // The label is printed through the rich-text handler under its name
                            // label_rtf.
                            grouplabel.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.lab_detfield_BeforePrint);

                            // The first child is the group's label and the second its rich text,
                            // in the order the group holds them.
                            XRControl labelctl = groupbox.Controls[0];

                            cJTXRRichText rtf_f = (cJTXRRichText)groupbox.Controls[1];
                            rtf_f.Left = groupbox.Left;
                            rtf_f.Top = groupbox.Top + 20;
                            // The running y is moved 50 below the group's top to leave room for
                            // label and text.
                            i_ypos = groupbox.Top + 50;

                            // Links the rich text to its line label.
                            rtf_f.RTFLabel = grouplabel;
                            // Both are removed from the group before being added to another
                            // container, since a control has one parent.
                            groupbox.Controls.Remove(rtf_f);
                            groupbox.Controls.Remove(labelctl);

                            if (det_contr != null)
                            {
                                det_contr.Controls.Add(grouplabel);
                                det_contr.Controls.Add(rtf_f);
                            }
                            else 
                            {
                                // Placed 20 below the running y on the active band.
                                AddDetail(grouplabel, 20, true);
                                AddDetail(rtf_f, 20, true);
                            }
                        }
                        else if (b_grp_ok)
                        {
                            // The group goes into its container or onto the active band.
                            if (det_contr != null)
                                det_contr.Controls.Add(groupbox);
                            else 
                                AddDetail(groupbox);

                            // A plain group with just a label and one field is hidden at print
                            // time when that field is empty.
                            if (groupbox.Controls.Count == 2 && !b_skipbeforep)
                                groupbox.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.grp_box_BeforePrint);
                        }
                    }
                }
                else if (fieldpos.FieldType == "SUBFORM")
                {
                    // A subform is built as a complete nested panel bound to its own table. Its
                    // nested detail reports are copied in after its own band, keeping their order.
                    cNodeType cnode = GridSupport.GetSubFormNode(fieldpos.FieldName, s_panobjid);

                    // The nested panel shares this panel's connection, data object, property type,
                    // orientation and user parameters, and is built bound with no image id.
                    cReportDetPanel subframe = new cReportDetPanel(activeconn, s_formmode, cnode.ObjectCategory, 
                        cnode.NodeLevel.ToString(), cnode.ObjectCatType, fieldpos.TableName, pan_dataobject, 
                        false, cnode.NodeCode, "", s_objproptype, b_landscape, ht_userparams);

                    // A subform that produced no controls adds nothing.
                    if(subframe.Controls.Count > 0)
                    {
                        // The subform's own band is wrapped in a detail report bound to the
                        // subform's table.
                        DetailReportBand detrep = new DetailReportBand();

                        detrep.Name = "DetailReportBand";
                        // A subform may split across pages.
                        detrep.KeepTogether = false;
                        detrep.PrintOnEmptyDataSource = false;
                        detrep.DataSource = ds_object;

                        // The relation for the subform table limits rows to the current parent
                        // row.
                        DataRelation relation = ds_object.Relations["rel_" + fieldpos.TableName];
                        if (relation != null)
                            detrep.DataMember = relation.RelationName;
                        else
                            detrep.DataMember = fieldpos.TableName;

                        subframe.KeepTogether = false;

                        // The nested panel itself serves as the detail band.
                        detrep.Bands.Add(subframe);

                        DetailReportInfo dr_info;
                        dr_info = new DetailReportInfo();
                        dr_info.bandtype = "Detail";
                        dr_info.detailreport = detrep;
                        // The subform entry is listed before any of its own nested entries.
                        a_detailreportbands.Add(dr_info);

                        ArrayList a_subdetails = subframe.DetailReportBands;
                        if(a_subdetails != null)
                        {
                            // Nested entries are copied in their original order after the subform.
                            for(int sub = 0; sub < a_subdetails.Count; sub ++)
                            {
                                DetailReportInfo dr_subinfo = (DetailReportInfo)a_subdetails[sub];
                                a_detailreportbands.Add(dr_subinfo);
                            }
                        }
                        // Later fields start in a new band after the subform.
                        newbandneeded = true;
                    }
                }
                else if (fieldpos.FieldType == "PANEL")
                {
                    // A PANEL keeps the fixed height from the layout.
                    cRepGroupBox groupbox = new cRepGroupBox(fieldpos.CellWidth, fieldpos.FieldText);

                    groupbox.CanGrow = true;

                    if (b_font)
                        groupbox.Font = o_font;

                    groupbox.Text = fieldpos.FieldText;
                    groupbox.Name = fieldpos.FieldName;
                    groupbox.Width = fieldpos.CellWidth;
                    groupbox.Height = fieldpos.CellHeight;

                    // Same right-edge rule as for groups.
                    if (fieldpos.CellX > 20 && fieldpos.CellWidth + fieldpos.CellX > i_maxwidth)
                    {
                        groupbox.Left = 10;
                        groupbox.Top = i_ypos + 10;
                    }
                    else
                    {
                        groupbox.Left = fieldpos.CellX;
                        groupbox.Top = i_ypos + 10;
                    }

                    // The running y moves past the panel's configured height.
                    i_ypos = groupbox.Top + groupbox.Height;

                    int i_detail_height = 0;
                    // Panel fields are read under category "X" with the field name as variant.
                    CreateDetailFields(groupbox, ref i_detail_height, true, "", fieldpos.FieldName,
                        fieldpos.PanelUser, "X", fieldpos.FieldName, b_readonly);

                    // Placed in the container or on the active band.
                    if (det_contr != null)
                        det_contr.Controls.Add(groupbox);
                    else
                        AddDetail(groupbox);
                }
                else if (fieldpos.FieldType == "OBJECTPROPERTIES")
                {
                    // Object properties are built only when a property type is known.
                    if (s_objproptype.Length > 0)
                        CreateProperties(fieldpos, false);
                }
                else if (fieldpos.FieldType == "STDPROPERTIES")
                {
                    // Standard-task properties are built for any property type and switch the
                    // prompt and value lookups.
                    CreateProperties(fieldpos, true);
                }
                else if (fieldpos.FieldType == "THUMBNAIL")
                {
                    // The thumbnail is kept in pic_thb so UpdatePicture can fill it.
                    pic_thb = new XRPictureBox();
                    pic_thb.Left = fieldpos.CellX;
                    pic_thb.Top = fieldpos.CellY;
                    pic_thb.Name = fieldpos.FieldName;
                    // Fixed 100 by 75 size.
                    pic_thb.Width = 100;
                    pic_thb.Height = 75;

                    // The picture is loaded at build time only when an image id was passed in.
                    if (s_image_id != null)
                        UpdatePicture();
                    
                    // On the active band AddDetail later overrides the layout y with its running
                    // y.
                    if (det_contr != null)
                        det_contr.Controls.Add(pic_thb);
                    else
                        AddDetail(pic_thb);
                }
                else if (fieldpos.FieldType == "HYPERLINK" || fieldpos.FieldType == "BUTTON")
                {
                }
                else if (fieldpos.FieldType.Length > 4 && fieldpos.FieldType.ToUpper().Substring(0, 5) == "LABEL")
                {
                }
                else if (fieldpos.FieldType.IndexOf("DETAIL") > -1 && s_panobjid != null)
                {
                    // Printing earlier condition readings replaces the normal TILS_T_J grid when
                    // the RepPrintConditionReadings user option is "true" in any case.
                    if (fieldpos.FieldName == "TILS_T_J" && ht_userparams != null && ht_userparams.ContainsKey("RepPrintConditionReadings") && ht_userparams["RepPrintConditionReadings"].ToString().ToLower() == "true")
                        CreatePrevCondReadings(fieldpos);
                    else
                    {
                        // Types containing _PB start the grid on a new page.
                        if (fieldpos.FieldType.IndexOf("_PB") > -1)
                        {
                            this.AddDetail(new XRPageBreak());
                        }
                        // The text after the first seven characters selects the grid mode. For
                        // example, "DETAIL_SUM" gives "SUM", which adds a footer with column
                        // totals. Type names of eight characters or fewer get no mode.
                        string submode = null;
                        if (fieldpos.FieldType.Length > 8)
                            submode = fieldpos.FieldType.Substring(7);

                        // The grid is built unless the job-history rule below drops it.
                        bool b_show = true;
                        // The safety-analysis grid is left out when the single job row is not
                        // marked sja = 'J'.
                        if (fieldpos.FieldName == "GRID_SJA" && ds_object.Tables["t24jobb_historikk"] != null &&
                            ds_object.Tables["t24jobb_historikk"].Rows.Count == 1 &&
                            ds_object.Tables["t24jobb_historikk"].Rows[0]["sja"].ToString() != "J")
                            b_show = false;

                        // DETAIL grids always get their own detail report.
                        if (b_show)
                            CreateGrid(fieldpos, fieldpos.ListType, submode, true);
                    }
                }
                else if (fieldpos.FieldType.IndexOf("GRID") > -1 && !fieldpos.FieldType.ToUpper().StartsWith("LISTGRID"))
                {
                    // Plain GRID types use this band for their rows and hand their page header to
                    // the caller.
                    CreateGrid(fieldpos, fieldpos.ListType, null, false);
                }
                else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "LISTGRID")
                {
                    // LISTGRID types get their own detail report with FOLDER columns.
                    CreateGrid(fieldpos, fieldpos.ListType, null, true);
                }
                else if (fieldpos.FieldType.Length > 8 && fieldpos.FieldType.ToUpper().Substring(0, 9) == "DETREPORT")
                {
                    // Reserves a detail-report slot with no band yet. Later fields still start a
                    // new band after it.
                    DetailReportInfo detinfo;
                    // The null report marks a position among the detail entries.
                    detinfo = new DetailReportInfo();
                    detinfo.bandtype = "Detail";
                    DetailReportBand detrep = null;
                    detinfo.detailreport = detrep;
                    a_detailreportbands.Add(detinfo);
                    newbandneeded = true;
                }
                else if (fieldpos.FieldType.Length > 6 && fieldpos.FieldType.ToUpper().Substring(0, 7) == "RTFEDIT")
                {
                    // Tells the calling group that it holds a rich-text field, so it can be
                    // flattened.
                    b_rtfgrp = true;

                    // A rich-text field whose text is read from the database when printed.
                    cJTXRRichText rtfb = new cJTXRRichText();
                    rtfb.KeepTogether = true;
                    rtfb.Name = fieldpos.FieldName;

                    // Placed at the data position, 30 high, growing with its text.
                    rtfb.Left = fieldpos.XPosData;
                    rtfb.Top = fieldpos.YPosData;
                    rtfb.Width = fieldpos.WidthData;
                    rtfb.Height = 30;
                    // jt_rtf_text_BeforePrint loads the text once and hides the field when none is
                    // stored.
                    rtfb.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.rtf_text_BeforePrint);
                    // The table and field name in this description tell GetOneRTFFieldData where
                    // the text is stored.
                    rtfb.Tag = new cControl(detailset, fieldpos.FieldName, b_db, fieldpos.FieldType, fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType,
                        fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);

                    // Set after the description above was created.
                    if (b_databind)
                        b_db = true;

                    if (det_contr != null)
                        det_contr.Controls.Add(rtfb);
                    else
                        AddDetail(rtfb);

                    // Releases the local reference; the container keeps the control.
                    rtfb = null;
                }
                else if (fieldpos.FieldType == "RTFDISPLAY")
                {
                    // RTFDISPLAY shows fixed rich text stored in the layout's tooltip column.
                    cJTXRRichText rtfb = new cJTXRRichText();
                    rtfb.KeepTogether = true;
                    rtfb.Name = fieldpos.FieldName;

                    rtfb.Left = fieldpos.XPosData;
                    rtfb.Top = fieldpos.YPosData;
                    rtfb.Width = fieldpos.WidthData;
                    rtfb.Height = 30;
                    // The layout's tooltip text is loaded directly as RTF.
                    rtfb.Rtf = fieldpos.ToolTip;

                    rtfb.Tag = new cControl(detailset, fieldpos.FieldName, b_db, fieldpos.FieldType, fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType,
                        fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);

                    if (det_contr != null)
                        det_contr.Controls.Add(rtfb);
                    else
                        AddDetail(rtfb);

                    rtfb = null;
                }
                else if (fieldpos.FieldType.Length > 5 && fieldpos.FieldType.ToUpper().Substring(0, 6) == "TEKST2")
                {
                    cJTXRText txb_text = null;
                    cJTXRLabel labelctl = null;

                    // TEKST2 fields get a label only when the layout gives a caption.
                    if (fieldpos.FieldText.Length > 0)
                    {
                        labelctl = new cJTXRLabel();

                        if (b_font)
                            labelctl.Font = o_font;

                        // Labels use the layout's label coordinates, separate from the data
                        // coordinates.
                        labelctl.Left = fieldpos.XPosLabel;
                        labelctl.Top = fieldpos.YPosLabel;
                        labelctl.Width = fieldpos.WidthLabel;
                        labelctl.Height = fieldpos.HeightLabel;

                        // The caption is printed with a colon after it.
                        labelctl.JTText = fieldpos.FieldText + ":";
                        labelctl.Name = "lab_" + fieldpos.FieldName;

                        // AddDetail with addto_y false places the label without moving the running
                        // y, so the text after it lands on the same line.
                        if (det_contr != null)
                            det_contr.Controls.Add(labelctl);
                        else
                            AddDetail(labelctl, 0, false);
                    }

                    // Multi-line text field that can grow.
                    txb_text = new cJTXRText();

                    if (b_font)
                        txb_text.Font = o_font;

                    txb_text.Multiline = true;
                    txb_text.CanGrow = true;
                    // Text is aligned top-left so wrapped lines read from the top.
                    txb_text.TextAlignment = TextAlignment.TopLeft;

                    txb_text.Left = fieldpos.XPosData;
                    txb_text.Top = fieldpos.YPosData;

                    // Text that would run past the right edge is cut to the page width. For
                    // example, x 500 and width 200 on a 600 page gives width 100.
                    if (fieldpos.XPosData + fieldpos.WidthData > i_maxwidth)
                        txb_text.Width = i_maxwidth - fieldpos.XPosData;
                    else
                        txb_text.Width = fieldpos.WidthData;

                    // Height comes from the layout; CanGrow lets it expand.
                    txb_text.Height = fieldpos.HeightData;
                    txb_text.Name = fieldpos.FieldName;

                    // Bound panels show the dataset value, which the BeforePrint handler converts.
                    if (b_databind)
                    {
                        txb_text.DataBindings.Add(new XRBinding("Text", ds_object, detailset + "." + fieldpos.FieldName));
                        txb_text.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_detfield_BeforePrint);
                        b_db = true;
                    }

                    // These previous-execution fields are bound to objectid only so that their
                    // text is non-empty and txb_detfield_BeforePrint runs. It then replaces the id
                    // with the looked-up value.
                    if (fieldpos.FieldName == "DSP_TEKST_FORRIGE" ||
                        fieldpos.FieldName == "DSP_STDTEXT" ||
                        fieldpos.FieldName == "DSP_UTFORTAV_FORRIGE" ||
                        fieldpos.FieldName == "DSP_UTFORTDATO_FORRIGE")
                    {
                        txb_text.DataBindings.Add(new XRBinding("Text", ds_object, detailset + ".objectid"));
                        txb_text.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_detfield_BeforePrint);
                        b_db = true;
                    }

                    // The description is what the BeforePrint handler reads to decide the
                    // conversion.
                    cControl tx_no = new cControl(detailset, fieldpos.FieldName, b_db, fieldpos.FieldType, fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType,
                        fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                    txb_text.Tag = tx_no;

                    if (det_contr != null)
                        det_contr.Controls.Add(txb_text);
                    else
                        AddDetail(txb_text);

                    labelctl = null;
                    txb_text = null;
                    // Releases the local reference to the layout row.
                    fieldpos = null;
                }
                else if (fieldpos.FieldType.ToUpper() == "HEADER" || fieldpos.FieldType.ToUpper() == "TEKST2_RO")
                {
                    // A single-line field, aligned middle-left on a transparent background.
                    cJTXRText txb_text = null;

                    txb_text = new cJTXRText();

                    if (b_font)
                        txb_text.Font = o_font;

                    txb_text.TextAlignment = TextAlignment.MiddleLeft;
                    txb_text.Left = fieldpos.XPosData;
                    txb_text.Top = fieldpos.YPosData;
                    txb_text.Width = fieldpos.WidthData;
                    txb_text.Height = fieldpos.HeightData;
                    txb_text.Name = fieldpos.FieldName;
                    txb_text.BackColor = Color.Transparent;

                    // Bound the same way as other text fields.
                    if (b_databind)
                    {
                        txb_text.DataBindings.Add(new XRBinding("Text", ds_object, detailset + "." + fieldpos.FieldName));
                        txb_text.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_detfield_BeforePrint);
                        b_db = true;
                    }

                    cControl tx_no = new cControl(detailset, fieldpos.FieldName, b_db, fieldpos.FieldType, fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType,
                        fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                    txb_text.Tag = tx_no;

                    if (det_contr != null)
                        det_contr.Controls.Add(txb_text);
                    else
                        AddDetail(txb_text);

                    txb_text = null;
                    fieldpos = null;
                }
                else if (fieldpos.FieldType.ToUpper() == "INPUT")
                {
                    // An input field prints as a dashed line for writing on.
                    XRLine txb_input = null;
                    cJTXRLabel labelctl = null;

                    if (fieldpos.FieldText.Length > 0)
                    {
                        // Optional caption with a colon.
                        labelctl = new cJTXRLabel();

                        if (b_font)
                            labelctl.Font = o_font;

                        labelctl.Left = fieldpos.XPosLabel;
                        labelctl.Top = fieldpos.YPosLabel;
                        labelctl.Width = fieldpos.WidthLabel;
                        labelctl.Name = "LAB_" + fieldpos.FieldName;

                        labelctl.JTText = fieldpos.FieldText + ":";
                        labelctl.KeepTogether = true;

                        if (det_contr != null)
                            det_contr.Controls.Add(labelctl);
                        else
                            AddDetail(labelctl, 0, false);
                    }

                    // Dashed, two units thick.
                    txb_input = new XRLine();
                    txb_input.LineStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    txb_input.LineWidth = 2;
                    txb_input.Height = 10;
                    txb_input.Left = fieldpos.XPosData;
                    // The line is placed 20 below the field's y so it sits under the writing
                    // space.
                    txb_input.Top = fieldpos.YPosData + 20;
                    txb_input.Width = fieldpos.WidthData;
                    txb_input.Name = fieldpos.FieldName;
                    txb_input.KeepTogether = true;

                    // A label and field on the same row get the same height, so their text lines
                    // up.
                    if (labelctl != null && labelctl.Top == txb_input.Top)
                    {
                        // The taller of the two heights is applied to both.
                        if (labelctl.Height > txb_input.Height)
                            txb_input.Height = labelctl.Height;
                        else
                            labelctl.Height = txb_input.Height;
                    }

                    cControl txb_input_tag = new cControl(detailset, fieldpos.FieldName, b_db, fieldpos.FieldType, fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType,
                        fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                    // The description is kept for consistency with other fields.
                    txb_input.Tag = txb_input_tag;

                    if (det_contr != null)
                        det_contr.Controls.Add(txb_input);
                    else
                        AddDetail(txb_input);

                    labelctl = null;
                    txb_input = null;
                    fieldpos = null;
                }
                else if (fieldpos.FieldType.ToUpper() == "REPORTFIELD")
                {
                    // Report fields print a value of the report itself rather than of the data.
                    cJTXRLabel labelctl = null;

                    if (fieldpos.FieldText.Length > 0)
                    {
                        // Optional caption with a colon.
                        labelctl = new cJTXRLabel();

                        if (b_font)
                            labelctl.Font = o_font;

                        labelctl.Left = fieldpos.XPosLabel;
                        labelctl.Top = fieldpos.YPosLabel;
                        labelctl.Width = fieldpos.WidthLabel;

                        labelctl.Name = "LAB_" + fieldpos.FieldName;
                        labelctl.JTText = fieldpos.FieldText + ":";
                        labelctl.KeepTogether = true;

                        if (det_contr != null)
                            det_contr.Controls.Add(labelctl);
                        else
                            AddDetail(labelctl, 0, false);
                    }

                    // A NO_PAGES report field prints the total page count; format "{1}" takes only
                    // the total from "page of total". It is also listed in ReportFields for the
                    // caller.
                    if (fieldpos.ValidateType == "NO_PAGES")
                    {
                        // Page information in "page of total" form.
                        XRPageInfo txb_rftext2 = new XRPageInfo();
                        txb_rftext2.PageInfo = DevExpress.XtraPrinting.PageInfo.NumberOfTotal;
                        txb_rftext2.Format = "{1}";

                        txb_rftext2.Left = fieldpos.XPosData;
                        txb_rftext2.Top = fieldpos.YPosData;
                        txb_rftext2.Width = fieldpos.WidthData;
                        txb_rftext2.Name = fieldpos.FieldName;
                        txb_rftext2.KeepTogether = true;

                        // The label and value on one line get the same height.
                        if (labelctl != null && labelctl.Top == txb_rftext2.Top)
                        {
                            if (labelctl.Height > txb_rftext2.Height)
                                txb_rftext2.Height = labelctl.Height;
                            else
                                labelctl.Height = txb_rftext2.Height;
                        }

                        cControl txb_tag = new cControl(detailset, fieldpos.FieldName, b_db, fieldpos.FieldType, fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType,
                            fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                        txb_rftext2.Tag = txb_tag;

                        if (det_contr != null)
                            det_contr.Controls.Add(txb_rftext2);
                        else
                            AddDetail(txb_rftext2);

                        // The list is created on first use, so ReportFields stays null without
                        // such fields.
                        if (al_reportfields == null)
                            al_reportfields = new ArrayList();
                        // The caller can find the page-count field here.
                        al_reportfields.Add(txb_rftext2);

                        txb_rftext2 = null;
                    }
                    labelctl = null;
                    fieldpos = null;
                }
                else if (det_contr == null || det_contr.Name != "GRP_MAINEQ" || fieldpos.FieldName != "OBJID")
                {
                    // Every other field type becomes a label plus a single-line text. An OBJID
                    // field inside GRP_MAINEQ is skipped, because that group shows the equipment
                    // text instead.
                    cJTXRText txb_text = null;
                    cJTXRLabel labelctl = null;

                    // A label is added only when the layout gives a caption.
                    if (fieldpos.FieldText.Length > 0)
                    {
                        labelctl = new cJTXRLabel();

                        if (b_font)
                            labelctl.Font = o_font;

                        labelctl.Left = fieldpos.XPosLabel;
                        labelctl.Top = fieldpos.YPosLabel;
                        labelctl.Width = fieldpos.WidthLabel;
                        labelctl.Name = "LAB_" + fieldpos.FieldName;

                        labelctl.JTText = fieldpos.FieldText + ":";
                        labelctl.KeepTogether = true;

                        if (det_contr != null)
                            det_contr.Controls.Add(labelctl);
                        else
                            AddDetail(labelctl, 0, false);
                    }

                    // The text field takes the data position and width from the layout.
                    txb_text = new cJTXRText();

                    if (b_font)
                        txb_text.Font = o_font;

                    txb_text.Left = fieldpos.XPosData;
                    txb_text.Top = fieldpos.YPosData;
                    txb_text.Width = fieldpos.WidthData;
                    txb_text.Name = fieldpos.FieldName;
                    txb_text.KeepTogether = true;

                    // Label and text on one line get the same height, the taller of the two.
                    if (labelctl != null && labelctl.Top == txb_text.Top)
                    {
                        if (labelctl.Height > txb_text.Height)
                            txb_text.Height = labelctl.Height;
                        else
                            labelctl.Height = txb_text.Height;
                    }

                    // Bound to the field in its table; BeforePrint converts the value.
                    if (b_databind)
                    {
                        txb_text.DataBindings.Add(new XRBinding("Text", ds_object, detailset + "." + fieldpos.FieldName));
                        txb_text.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_detfield_BeforePrint);
                        b_db = true;

                        // Types starting with DATO print as day.month.year, for example
                        // 05.03.2020.
                        if(fieldpos.FieldType.IndexOf("DATO") == 0)
                            txb_text.DataBindings[0].FormatString = "{0:dd.MM.yyyy}";
                    }

                    // An INPUT type prints with a bottom border.
                    if (fieldpos.FieldType == "INPUT")
                    {
                        txb_text.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                    }

                    // The description carries the field type that BeforePrint switches on.
                    cControl tx_no = new cControl(detailset, fieldpos.FieldName, b_db, fieldpos.FieldType, fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType,
                        fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                    txb_text.Tag = tx_no;

                    if (det_contr != null)
                        det_contr.Controls.Add(txb_text);
                    else
                        AddDetail(txb_text);

                    labelctl = null;
                    txb_text = null;
                    fieldpos = null;
                }
            }
            catch (DatabaseException e)
            {
                // A database failure shows its message; the field is skipped and later fields are
                // still built.
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                // Any other error is reported and only this field is skipped.
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Sets the thumbnail: a file-type icon for documents, a stored image for a non-zero image
        /// id, and a default picture for id "0". Anything else clears it.
        /// </summary>
        public void UpdatePicture()
        {
            if (pic_thb != null)
            {
                // Stays null when no rule below finds an image, which clears the picture.
                System.Drawing.Image img_new = null;

                // DOC_TYPE shows an icon chosen from the document's file name.
                if (pic_thb.Name == "DOC_TYPE")
                {
                    if (ds_object != null && ds_object.Tables["t110dok_dokument"] != null && ds_object.Tables["t110dok_dokument"].Rows.Count > 0)
                    {
                        // Reads the file name of the first document row.
                        string s_doc = ds_object.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString();
                        if (s_doc.Length > 0)
                            img_new = cFDVImageRes.GetJTImage(cDocument.GetFileIcon(s_doc));
                    }
                }
                else if (pic_thb.Name == "IMAGE_ID" && s_image_id != null)
                {
                    // Stored thumbnail for a real image id.
                    if (s_image_id.Length > 0 && s_image_id != "0")
                        img_new = cImages.GetThbForListFromDB(activeconn, s_image_id);
                    else if (s_image_id.Length > 0 && s_image_id == "0" && pic_thb.Name == "IMAGE_ID")
                        img_new = cFDVImageRes.GetJTImage("ImageSerieF_big");
                }

                // A null image clears any earlier picture.
                if (img_new != null)
                    pic_thb.Image = img_new;
                else
                    pic_thb.Image = null;
            }
        }

        /// <summary>
        /// A line label created for a flattened rich-text group shares the rich-text handler, so
        /// label and text are hidden together.
        /// </summary>
        private void lab_detfield_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            jt_rtf_text_BeforePrint(sender, e);
        }

        /// <summary>
        /// Cancels printing of a group when no field other than a label has text. DSP_TEKST_FORRIGE
        /// always counts as having text.
        /// </summary>
        private void grp_box_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // The sender is a group box whose BeforePrint was attached by CreateOneField.
            cRepGroupBox gb = (cRepGroupBox)sender;

            bool b_loaded = false;
            foreach (XRControl c in gb.Controls)
            {
                // Names starting with LAB in any case are labels, so "lab_x" and the group's
                // "Label" child are ignored.
                if (c.Name.ToUpper().IndexOf("LAB") != 0 && c.Text.Length > 0)
                    b_loaded = true;

                // This field counts as filled even when empty, because its text is built at print
                // time.
                if (c.Name == "DSP_TEKST_FORRIGE")
                    b_loaded = true;
            }

            // Cancelling skips the whole group, caption included.
            if (!b_loaded)
                e.Cancel = true;
        }

        /// <summary>
        /// Fills a rich-text control with display text built from the dataset for its field
        /// description.
        /// </summary>
        private void rtf_disp_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            cControl fld = (cControl)((cJTXRRichText)sender).Tag;

            string str = "";
            str = cCommonSQL.CreateRTFDisplayText(activeconn, ref ds_object, fld);

            ((cJTXRRichText)sender).Rtf = str;
        }

        /// <summary>
        /// Fills the main-equipment rich text with the text from SetEquipmentFields.
        /// </summary>
        private void rtf_eq_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
             ((cJTXRRichText)sender).Rtf = SetEquipmentFields();
        }

        /// <summary>
        /// Turns the bound value of a grid cell into print text: codes become descriptions, numbers
        /// and dates are formatted, and risk cells are coloured.
        /// </summary>
        private void datacell_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // The cast throws for any sender that is not a table cell.
            DevExpress.XtraReports.UI.XRTableCell cell = (DevExpress.XtraReports.UI.XRTableCell)sender;

            // Starts as the bound text; types with no rule below print it unchanged.
            string s_print_val = ((DevExpress.XtraReports.UI.XRTableCell)sender).Text;

            cControl ctrl = null;

            if (cell != null)
            {
                // Row, index and GridSupport come from whichever report owns the cell.
                DataRowView currentrowview = null;
                GridSupport gridsup = null;
                // Stays -1 if no report row is found.
                int i_rowind = -1;

                // Rows come from the detail report holding the cell's table when it is named
                // "DetailReportBand". Otherwise they come from the main report and this band's
                // Tag.
                if (((DevExpress.XtraReports.UI.XRControl)cell.Row.Table.Parent).Report.Name == "DetailReportBand")
                {
                    // The row index is passed to GetOneRTFFieldData for rich-text cells.
                    i_rowind = ((DetailReportBand)cell.Row.Table.Parent.Report).CurrentRowIndex;
                    currentrowview = (DataRowView)((DetailReportBand)cell.Row.Table.Parent.Report).GetCurrentRow();
                    gridsup = (GridSupport)((DetailReportBand)cell.Row.Table.Parent.Report).Tag;
                }
                else 
                {
                    // Cells in this band use the main report's current row and this band's
                    // GridSupport.
                    i_rowind = this.Report.CurrentRowIndex;
                    currentrowview = (DataRowView)this.Report.GetCurrentRow();
                    gridsup = (GridSupport)this.Tag;
                }


                // Without a row or GridSupport no conversion runs; only the layout caption below
                // is applied.
                if (currentrowview != null && gridsup != null)
                {
                    DataRow currentrow = currentrowview.Row;

                    // Risk cells are coloured against the category's limits. With accepted 4 and
                    // unaccepted 9, a risk of 3 is green, 6 is yellow and 9 or more is red.
                    if (currentrow.Table.TableName.ToLower() == "t166rcm_risiko")
                    {
                        // Both limits are looked up for the category on each risk cell.
                        int i_unacc = cFunctions.ObjectIdToInt(cAnalysis.UnAcceptedRisk(activeconn, s_pancategory));
                        int i_acc = cFunctions.ObjectIdToInt(cAnalysis.AcceptedRisk(activeconn, s_pancategory));

                        // An empty risk leaves the cell uncoloured.
                        if (currentrow["risiko"].ToString().Length > 0)
                        {
                            int i_risiko = cFunctions.ObjectIdToInt(currentrow["risiko"]);
                            if (i_risiko > i_acc)
                            {
                                if (i_risiko >= i_unacc)
                                    cell.BackColor = Color.Red;
                                else
                                    cell.BackColor = Color.Yellow;
                            }
                            else
                                cell.BackColor = Color.LightGreen;
                        }
                    }
                    
                    var txt = cell.Text;
                    // The cell's Tag is its field description, set in CreateGrid or
                    // CreatePrevCondReadings.
                    ctrl = (cControl)cell.Tag;

                    if (ctrl != null)
                    {
                        // Display types are resolved by GridSupport from the current row, not from
                        // the cell's bound text.
                        if (ctrl.FieldType.IndexOf("KODE_DSP") == 0 ||
                            ctrl.FieldType.IndexOf("DSP") == 0 ||
                            ctrl.FieldType.IndexOf("TEKST_FORMATTED") > -1)
                        {
                            // GridSupport computes the display value from the current row; for
                            // images it returns an Image.
                            System.Object datecheck = gridsup.datacell_BeforePrint(ctrl, currentrow);

                            // Example: 1234.5 prints as "1,234.50" in a culture that groups with
                            // commas; text that does not parse prints unchanged.
                            if (ctrl.FieldType == "DSP_CUR")
                            {
                                float fl_cur = 0;

                                // Parsing uses the current culture.
                                if (float.TryParse(datecheck.ToString(), out fl_cur))
                                    s_print_val = string.Format("{0:n2}", fl_cur);
                                else
                                    s_print_val = datecheck.ToString();

                                ((DevExpress.XtraReports.UI.XRTableCell)sender).StylePriority.UseTextAlignment = false;
                                ((DevExpress.XtraReports.UI.XRTableCell)sender).TextAlignment = TextAlignment.MiddleRight;
                            }
                            else if (ctrl.FieldType.StartsWith("DSP_DECIMAL"))
                            {
                                float fl_cur = 0;

                                // Values that do not parse print as returned.
                                if (float.TryParse(datecheck.ToString(), out fl_cur))
                                {
                                    int i_decimals = 0;
                                    // The digits after DSP_DECIMAL give the decimal places.
                                    // "DSP_DECIMAL3" prints 1234.5 as 1,234.500; a missing or
                                    // non-numeric suffix gives 0 decimals.
                                    if (ctrl.FieldType.Length > 11)
                                        int.TryParse(ctrl.FieldType.Substring(11), out i_decimals);
                                    // Builds a format such as "{0:n3}" from the decimal count.
                                    s_print_val = String.Format("{0:n" + i_decimals.ToString() + "}", fl_cur);
                                }
                                else
                                    s_print_val = datecheck.ToString();

                                ((DevExpress.XtraReports.UI.XRTableCell)sender).StylePriority.UseTextAlignment = false;
                                ((DevExpress.XtraReports.UI.XRTableCell)sender).TextAlignment = TextAlignment.MiddleRight;
                            }
                            else if (ctrl.FieldType.IndexOf("DSP_IMAGE") == 0)
                            {
                                // The picture box is added in CreateGrid only for list-layout
                                // image fields. Without it the image result is ignored.
                                if (((DevExpress.XtraReports.UI.XRTableCell)sender).Controls.Count > 0)
                                {
                                    System.Drawing.Image new_img;
                                    // The value from GridSupport is cast to an image here.
                                    new_img = (System.Drawing.Image)datecheck;

                                    cJTXRPictureBox pb_img = (cJTXRPictureBox)((DevExpress.XtraReports.UI.XRTableCell)sender).Controls[0];
                                    // The image is zoomed to fit the 300 by 225 box.
                                    pb_img.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
                                    pb_img.Image = new_img;
                                }
                            }
                            else
                                s_print_val = datecheck.ToString();
                        }
                        else if (ctrl.FieldType == "INPUT")
                            s_print_val = "";
                        else if (ctrl.FieldType == "RTFBOX")
                        {
                            // The rich-text box is loaded for the current row index; a cell
                            // without one is left alone.
                            if (((DevExpress.XtraReports.UI.XRTableCell)sender).Controls.Count > 0)
                            {
                                cJTXRRichText rtf_input = (cJTXRRichText)((DevExpress.XtraReports.UI.XRTableCell)sender).Controls[0];
                                GetOneRTFFieldData(ref rtf_input, i_rowind);
                            }
                        }
                        else if (ctrl.FieldType.IndexOf("COMBOBOX") > -1)
                        {
                            // These validate types are turned into descriptions by
                            // cCodeDescription.
                            if (ctrl.ControlValidateType == "FK" || ctrl.ControlValidateType == "PROPTYPE" || ctrl.ControlValidateType == "DSP")
                            {
                                string s_descr = "";
                                // Empty values are left empty.
                                if (txt != null && txt.Length > 0)
                                {
                                    cCodeDescription o_cd;
                                    o_cd = new cCodeDescription(activeconn);

                                    // The description replaces the code even when it comes back
                                    // empty.
                                    o_cd.ValidateCode(ctrl.ControlValidateType, ctrl.ControlValidate, "0", txt, ref s_descr);

                                    s_print_val = s_descr;
                                }
                            }
                            else if (ctrl.ControlLOVType == "LISTBOX")
                            {
                                // A select list is narrowed to the current code. The id column is
                                // the second space-separated word with commas removed: "select
                                // kode, navn from x order by navn" becomes "select kode, navn from
                                // x where kode = 'A'". The second column of the first row is
                                // printed.
                                if (ctrl.ControlLOV.ToLower().IndexOf("select") == 0)
                                {
                                    // "select distinct" lists are left untranslated.
                                    if (ctrl.ControlLOV.ToLower().IndexOf("select distinct") == -1)
                                    {
                                        string tmp_sqlstmt = ctrl.ControlLOV;
                                        // Row values are filled into the list statement before it
                                        // is narrowed.
                                        tmp_sqlstmt = cJTGetDataLists.ParseSelectStmt(currentrow, null, tmp_sqlstmt, "");

                                        int ind_order_start;
                                        // The order by clause is dropped so a condition can be
                                        // appended at the end.
                                        ind_order_start = tmp_sqlstmt.ToLower().IndexOf("order by");
                                        if (ind_order_start > -1)
                                            tmp_sqlstmt = tmp_sqlstmt.Substring(0, ind_order_start);

                                        int end_col_id;

                                        int ind_start;
                                        // The id column lies between the first and second spaces
                                        // of the statement.
                                        ind_start = tmp_sqlstmt.IndexOf(" ");
                                        end_col_id = tmp_sqlstmt.IndexOf(" ", ind_start + 1);

                                        string s_id_field;
                                        s_id_field = tmp_sqlstmt.Substring(ind_start + 1, end_col_id - ind_start - 1);
                                        s_id_field = s_id_field.Replace(",", "");

                                        // A statement with a where clause gets "and"; one without
                                        // gets "where".
                                        if (tmp_sqlstmt.ToLower().IndexOf("where") > -1)
                                            tmp_sqlstmt = tmp_sqlstmt + " and " + s_id_field + " = '" + SqlText(txt) + "'";
                                        else
                                            tmp_sqlstmt = tmp_sqlstmt + " where " + s_id_field + " = '" + SqlText(txt) + "'";

                                        // Every "_lang" in the statement becomes the current
                                        // language suffix.
                                        tmp_sqlstmt = tmp_sqlstmt.Replace("_lang", "_" + cStartData.LangSuffix);
                                        string s_value = "OK";
                                        // A failed lookup keeps the code as printed.
                                        try
                                        {
                                            DataTable dt = new DataTable();
                                            s_value = activeconn.GetDataTable(dt, tmp_sqlstmt);

                                            if (s_value != "OK")
                                                throw new DatabaseException(s_value);

                                            // The second column of the first row is the printed
                                            // text.
                                            if (dt.Rows.Count > 0)
                                                s_print_val = dt.Rows[0][1].ToString();
                                        }
                                        catch (Exception)
                                        {

                                        }
                                    }
                                }
                                else
                                {
                                    // Other list definitions are either fixed value lists or a
                                    // named standard list.
                                    string s_listvalues = ctrl.ControlLOV;

                                    // A list name starting RESOURCE_ is swapped for the message
                                    // text of that key before decoding.
                                    if (s_listvalues.Length > 8 && s_listvalues.Substring(0, 9) == "RESOURCE_")
                                        s_listvalues = cJTApplicationText.GetUserMessage(s_listvalues.Substring(9));

                                    // Decodes "VALUES=" lists into short and long names.
                                    if (s_listvalues != null && s_listvalues.Length > 6 && s_listvalues.Substring(0, 7) == "VALUES=")
                                    {
                                        ArrayList al;
                                        al = cComboValues.DecodeComboValues(s_listvalues);

                                        // Every match overwrites the text, so the last matching
                                        // entry wins.
                                        for (int i = 0; i < al.Count; i++)
                                        {
                                            if (((cComboValues)al[i]).ShortName == txt)
                                                s_print_val = ((cComboValues)al[i]).LongName;
                                        }
                                    }
                                    else if (s_listvalues.StartsWith("STDLOV") && txt != null && txt.Length > 0)
                                    {
                                        // The STDLOV code is the text after the first seven
                                        // characters, for example "STDLOV_ABC" gives "ABC".
                                        DataTable dt_isvlov = HelpClasses.GetDataTable("select * from isylov where kode = '" + SqlText(s_listvalues.Substring(7).ToUpper()) + "'");
                                        // The stored SQL of the standard list, or null when the
                                        // list code is unknown.
                                        string s_listsql = null;
                                        if (dt_isvlov != null && dt_isvlov.Rows.Count > 0)
                                            s_listsql = dt_isvlov.Rows[0]["lovsql"].ToString();

                                        if (s_listsql != null && s_listsql.Length > 0)
                                        {
                                            // Først må vi parse ut relevante data-felt
                                            ArrayList varFields = new ArrayList();

                                            // Collects the {field} placeholders in the stored list
                                            // query so they can be filled from the current row.
                                            int parDataStart = s_listsql.IndexOf("{", 0);
                                            // Finds each {name} pair in order; "where a = '{kode}'
                                            // and b = {nr}" yields kode and nr.
                                            int parDataEnd = s_listsql.IndexOf("}", 1);

                                            while (parDataStart > -1 && parDataEnd > -1)
                                            {
                                                int i_len_d = parDataEnd - parDataStart - 1;
                                                // An empty "{}" pair is skipped.
                                                if (i_len_d > 0)
                                                {
                                                    string s_fldname = s_listsql.Substring(parDataStart + 1, i_len_d);
                                                    varFields.Add(s_fldname);
                                                }
                                                parDataStart = s_listsql.IndexOf("{", parDataEnd + 1);
                                                // Searches for the next pair after the previous one
                                                // closed.
                                                parDataEnd = parDataStart > -1 ? s_listsql.IndexOf("}", parDataStart + 1) : -1;
                                            }

                                            string s_internal_lovsql = s_listsql;

                                            DataRow current_row = null;

                                            // The current row supplies values for the
                                            // placeholders.
                                            if (currentrowview != null)
                                                current_row = currentrowview.Row;

                                            for (int i = 0; i < varFields.Count; i++)
                                            {
                                                string s_lovvar = varFields[i].ToString();
                                                string s_lovvar_value = "";

                                                if (current_row != null)
                                                {
                                                    if (current_row.Table != null)
                                                    {
                                                        // Placeholders naming columns the row lacks count as
                                                        // empty.
                                                        if (current_row.Table.Columns.Contains(s_lovvar))
                                                            s_lovvar_value = current_row[s_lovvar].ToString();
                                                    }
                                                }

                                                // A placeholder with no value becomes empty inside
                                                // quotes and 0 elsewhere, so the query stays valid:
                                                // '{x}' gives '' and {x} gives 0.
                                                if (s_lovvar_value.Length == 0)
                                                {
                                                    if (s_internal_lovsql.Contains("'{" + s_lovvar + "}'"))
                                                        s_internal_lovsql = s_internal_lovsql.Replace("{" + s_lovvar + "}", "");
                                                    else
                                                        s_internal_lovsql = s_internal_lovsql.Replace("{" + s_lovvar + "}", "0");
                                                }
                                                else
                                                    s_internal_lovsql = s_internal_lovsql.Replace("{" + s_lovvar + "}", s_lovvar_value);
                                            }

                                            // Generic *_lang columns become the current language's
                                            // columns.
                                            s_internal_lovsql = s_internal_lovsql.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
                                            s_internal_lovsql = s_internal_lovsql.Replace("ledetekst_lang", "ledetekst_" + cStartData.LangSuffix.ToLower());
                                            // The statement goes through ReplaceSQLText before it
                                            // is run.
                                            s_internal_lovsql = cJTGetDataLists.ReplaceSQLText(activeconn, s_internal_lovsql, null, null, null, null);

                                            DataTable dt_list;
                                            dt_list = HelpClasses.GetDataTable(s_internal_lovsql);

                                            // An empty result leaves the code as printed.
                                            if (dt_list != null && dt_list.Rows.Count > 0)
                                            {
                                                int kodekol = 0;
                                                int visningskol = 1;

                                                // Configured code and display column numbers are
                                                // clamped to the result. A code column out of range
                                                // falls back to 0; a display column out of range
                                                // falls back to the last column.
                                                if (dt_isvlov.Rows[0]["kodekol"].ToString().Length > 0)
                                                    kodekol = Convert.ToInt32(dt_isvlov.Rows[0]["kodekol"]);
                                                // Example: a configured code column of 4 with 3
                                                // result columns falls back to 0.
                                                if (kodekol >= dt_list.Columns.Count)
                                                    kodekol = 0;

                                                if (dt_isvlov.Rows[0]["visningkol"].ToString().Length > 0)
                                                    visningskol = Convert.ToInt32(dt_isvlov.Rows[0]["visningkol"]);
                                                // Example: a display column of 5 with 3 result
                                                // columns uses column 2.
                                                if (visningskol >= dt_list.Columns.Count)
                                                    visningskol = dt_list.Columns.Count - 1;

                                                // The code is matched with a DataTable filter
                                                // expression, quotes doubled.
                                                string s_filter = dt_list.Columns[kodekol].ColumnName + " = '" + SqlText(txt) + "'";
                                                DataRow[] drs_finv = dt_list.Select(s_filter);

                                                // Only the first matching row is shown.
                                                if (drs_finv.Length > 0)
                                                    s_print_val = drs_finv[0][visningskol].ToString();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (ctrl.FieldType.IndexOf("CHECKBOX") > -1)
                        {
                            // Only j/true and n/false are translated here. Other values print
                            // unchanged.
                            if (txt.ToLower() == "j" || txt.ToLower() == "true")
                                s_print_val = cJTApplicationText.GetUserMessage("YES");
                            else if (txt.ToLower() == "n" || txt.ToLower() == "false")
                                s_print_val = cJTApplicationText.GetUserMessage("NO");
                        }
                        else if (ctrl.FieldType == "tekst" ||
                            ctrl.FieldType == "tekst_ro")
                        {
                        }
                        else if (ctrl.FieldType == "DATE" || ctrl.FieldType == "DATE_RO")
                        {
                            // Example: "2020-03-05" prints as "05.03.2020"; text that does not
                            // parse prints as stored.
                            try
                            {
                                if (txt.Length > 0)
                                    s_print_val = Convert.ToDateTime(txt).ToString("dd.MM.yyyy");
                            }
                            catch
                            {
                                s_print_val = txt;
                            }
                        }
                        else if (ctrl.FieldType == "TIME" || ctrl.FieldType == "TIME_RO")
                        {
                        }
                        else if (ctrl.FieldType == "CURRENCY")
                        {
                            // Example: 1234.5 prints as "1,234.50" with two decimals; empty text
                            // stays empty.
                            if (txt.ToString().Length > 0)
                                s_print_val = string.Format("{0:n2}", Convert.ToDouble(txt));

                            ((DevExpress.XtraReports.UI.XRTableCell)sender).StylePriority.UseTextAlignment = false;
                            ((DevExpress.XtraReports.UI.XRTableCell)sender).TextAlignment = TextAlignment.MiddleRight;
                        }
                        else if (ctrl.FieldType == "NUMBER")
                        {
                            ((DevExpress.XtraReports.UI.XRTableCell)sender).StylePriority.UseTextAlignment = false;
                            ((DevExpress.XtraReports.UI.XRTableCell)sender).TextAlignment = TextAlignment.MiddleRight;
                        }
                    }
                }
            }

            // Runs even when no row was found, so layout cells always carry their caption.
            if (ctrl != null && ctrl.LayoutView)
                s_print_val = ctrl.FieldCaption + ":   " + s_print_val;

            ((DevExpress.XtraReports.UI.XRTableCell)sender).Text = s_print_val;
        }

        /// <summary>
        /// Loads stored rich text or plain text into the control. Returns false only when the text
        /// is not found, which lets the caller hide the field. Database errors are reported and
        /// still return true.
        /// </summary>
        protected bool GetOneRTFFieldData(ref cJTXRRichText rtf_text, int thisds_index)
        {
            // Status of the last database call.
            string s_value = "OK";
            // Stays true unless the text is reported as not found.
            bool b_ok = true;
            try
            {
                if (rtf_text != null)
                {
                    // Made visible again on every load, so a later row is not hidden by an earlier
                    // one.
                    rtf_text.Visible = true;
                    // The description's table and field tell where the text is stored.
                    cControl crtl = (cControl)rtf_text.Tag;

                    string s_table = crtl.FieldTable;
                    string s_field = crtl.FieldName;

                    string s_tabname = crtl.FieldTable;

                    // Without a table name the first dataset table is used.
                    if (s_tabname == null || s_tabname.Length == 0)
                        s_tabname = ds_object.Tables[0].TableName;

                    // Passed to GetRTFFromDataBase by ref.
                    string[] s_changedFields = new string[] { "" };

                    // The panel's node is the object id unless a rule below replaces it.
                    string s_objectidinuse = s_panobjid;

                    // For DOCUMENTS the field's value in the given row is the document id to load.
                    if (s_table == "DOCUMENTS")
                        s_objectidinuse = ds_object.Tables[s_tabname].Rows[thisds_index][s_field].ToString();

                    // The work-order footnote always comes from the JT_KUNDE record with id 1.
                    if (s_field == "WOFOOTNOTE")
                    {
                        s_table = "JT_KUNDE";
                        s_tabname = "JT_KUNDE";
                        s_objectidinuse = "1";
                    }
                    
                    // Nothing is loaded for an empty id or id "0".
                    if (s_objectidinuse.Length > 0 && s_objectidinuse != "0")
                    {
                        // The stored text is read into this stream.
                        MemoryStream o_mem = new MemoryStream();

                        string s_format = null;
                        // Document text reads its format from the documents table.
                        if (s_table.ToUpper() == "DOCUMENTS")
                        {
                            s_value = activeconn.GetText("select format from documents where document = " + s_objectidinuse, ref s_format);
                            if (s_value != "OK")
                                throw new DatabaseException(s_value);
                        }
                        else if (s_table.ToUpper() == "JT_KUNDE" || s_table.ToUpper() == "E_OBJINF")
                        {
                            // These tables hold RTF.
                            s_format = "rtf";
                        }
                        else
                        {
                            // Other tables store the format in a sibling column, such as
                            // TEKST_FORMAT for TEKST.
                            string s_format_field = s_field + "_FORMAT";
                            if (s_field == "TEKST_FORRIGE")
                                s_format_field = "TEKST_FORMAT";

                            s_format = ds_object.Tables[s_table].Rows[thisds_index][s_format_field].ToString();

                            // A missing format is treated as plain text.
                            if (s_format.Length == 0)
                                s_format = "text";
                        }

                        // Only rtf and text formats are loaded. Any other stored format leaves the
                        // control untouched.
                        s_format = cFunctions.GetFileExtension(s_format);

                        if (s_format.ToLower() == "rtf" || s_format.ToLower() == "text")
                        {
                            // The key, table and field used for the database read; the rules below
                            // may replace them.
                            string s_orderfldvalue = "0";
                            string s_iddbtable = "";
                            string s_iddbfield = "";

                            s_iddbfield = s_field;
                            s_orderfldvalue = s_objectidinuse;
                            s_iddbtable = s_table.ToUpper();
                            if (s_iddbfield == "TEKST_FORRIGE")
                            {
                                // The previous execution's text is read from job history, keyed by
                                // the earlier job order.
                                s_orderfldvalue = cJob.GetPreviousJobOrder(activeconn, s_objectidinuse, "JH");
                                s_iddbfield = "TEKST";
                                s_iddbtable = "T24JOBB_HISTORIKK";
                            }

                            // Park-object text is read from the seasonal care-task text chosen by
                            // the season user parameter.
                            if (s_iddbtable == "E_OBJINF" && s_iddbfield == "TEKST")
                            {
                                // The park object's row gives its objinf_id, which selects the
                                // seasonal text.
                                s_orderfldvalue = ds_object.Tables[s_table].Rows[thisds_index]["objinf_id"].ToString();
                                s_orderfldvalue = cParkObject.GetParkSkjotselTextId(activeconn, s_orderfldvalue, s_season);
                                s_iddbfield = "TEKST";
                                s_iddbtable = "E_MWOTASKPROC";
                            }

                            DataRow dr_fld = null;

                            // The dataset row is passed only when the dataset has a table of that
                            // name.
                            if (ds_object.Tables.Contains(s_iddbtable))
                                dr_fld = ds_object.Tables[s_iddbtable].Rows[thisds_index];

                            // Readings are looked up in the values table, after the dataset row
                            // was taken under the readings table name.
                            if (s_iddbtable == "TILS_AVLESNINGER")
                                s_iddbtable = "T161TILSTANDER_VERDI";

                            // Reads the stored text into o_mem, using the row, table, field and
                            // key.
                            s_value = RTFFunctions.GetRTFFromDataBase(activeconn, ref o_mem, ref s_changedFields,
                                dr_fld, s_iddbtable, s_iddbfield, s_orderfldvalue);

                            // A "NotFound" result blanks the text and lets the caller hide the
                            // field.
                            if (s_value == "NotFound")
                            {
                                rtf_text.Rtf = "";
                                b_ok = false;
                            }
                            else if (o_mem != null && rtf_text != null)
                            {
                                o_mem.Position = 0;
                                o_mem.Position = 0;

                                if(o_mem.Length > 0)
                                {
                                    try
                                    {
                                        // Assumed RTF until the first bytes differ.
                                        bool b_rtf = true;
                                        byte[] ab_rtf = new byte[5];

                                        // The first five bytes are compared with "{\rtf". A
                                        // shorter stream leaves zeros in the buffer, so it loads
                                        // as plain text.
                                        o_mem.Read(ab_rtf, 0, 5);

                                        // The marker bytes in the default encoding.
                                        byte[] ab_curly = System.Text.Encoding.Default.GetBytes("{\\rtf");

                                        for (int i = 0; i < 5; i++)
                                        {
                                            if (ab_curly[i] != ab_rtf[i])
                                                b_rtf = false;
                                        }

                                        // Rewound so the load starts from the first byte.
                                        o_mem.Position = 0;
                                        if(b_rtf)
                                        {
                                            rtf_text.LoadFile(o_mem, DevExpress.XtraReports.UI.XRRichTextStreamType.RtfText);
                                        }
                                        else 
                                        {
                                            rtf_text.LoadFile(o_mem, DevExpress.XtraReports.UI.XRRichTextStreamType.PlainText);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        rtf_text.LoadFile(o_mem, DevExpress.XtraReports.UI.XRRichTextStreamType.PlainText);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Other errors are reported and the method still returns true.
                cUserMessage.ExceptionHandling(e);
            }
            return b_ok;
        }

        private void rtf_text_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            jt_rtf_text_BeforePrint(sender, e);
        }

        /// <summary>
        /// Loads the text once per control and remembers whether it was found. Later prints of the
        /// same control reuse that result. A label named label_rtf is resolved through its Tag to
        /// its rich text, so label and text hide together.
        /// </summary>
        private void jt_rtf_text_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // The sender is either a rich-text field or its line label.
            XRControl xr_control = (XRControl)sender;
            cJTXRRichText rtf_text = null;

            // A label_rtf label stands in for its rich text.
            if (xr_control.Name == "label_rtf")
                rtf_text = (cJTXRRichText)xr_control.Tag;
            else
                rtf_text = (cJTXRRichText)sender;

            if (rtf_text != null)
            {
                // The database is read only on the first print of each control.
                if (!rtf_text.RTFLoaded)
                {
                    // Always reads row 0 of the dataset.
                    bool b_found = GetOneRTFFieldData(ref rtf_text, 0);
                    // Marked loaded even when nothing was found, so the lookup is not repeated.
                    rtf_text.RTFLoaded = true;

                    if (!b_found)
                    {
                        rtf_text.RTFShow = false;
                    }
                    else 
                    {
                        rtf_text.RTFShow = true;
                    }
                }

                // Cancelling stops this control from printing.
                if (!rtf_text.RTFShow)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns "on loan" when the first row has a loan date and "in store" otherwise. It
        /// returns an empty string when the table has no utldato column.
        /// </summary>
        private string SetStoreStatus()
        {
            string s_status = "";

            // The first row of the panel table is read.
            if (ds_object.Tables[s_tablename].Columns.Contains("utldato"))
            {
                if (ds_object.Tables[s_tablename].Rows[0]["utldato"].ToString().Length > 0)
                    s_status = cJTApplicationText.GetUserMessage("UTLANT");
                else
                    s_status = cJTApplicationText.GetUserMessage("PALAGER");
            }

            return s_status;
        }

        /// <summary>
        /// One RTF table row with cell right edges at 2000 and 8640 twips, about 3.5 cm and 15.2
        /// cm. The label is bold and the value normal. Neither text is escaped for RTF.
        /// </summary>
        private string AddOneRtfLine(string label, string value)
        {
            // RTF control words: \trowd starts a row and \cell ends each cell.
            return "\\trowd\\cellx2000\\cellx8640\\b " + label + "\\intbl\\cell\\b0 " + value + "\\intbl\\cell\\row";
        }

        /// <summary>
        /// Builds one RTF row per location level found in the first row. Floor, room, flat and zone
        /// names are looked up under the building code, so they only resolve when a building code
        /// is present.
        /// </summary>
        private string GetPropertyFields()
        {
            // Empty when no location code is found, so no rows are added.
            string s_props = "";

            string prdcode = "";
            string bldcode = "";
            string floorcode = "";
            string romcode = "";
            string flatcode = "";
            string zonecode = "";

            // Each code is read from row 0 only when the column exists and is not empty.
            if (ds_object.Tables[s_tablename].Columns.Contains("pro_code") && 
                ds_object.Tables[s_tablename].Rows[0]["pro_code"].ToString().Length > 0)
                prdcode = ds_object.Tables[s_tablename].Rows[0]["pro_code"].ToString();
            
            if (ds_object.Tables[s_tablename].Columns.Contains("probld_code") && 
                ds_object.Tables[s_tablename].Rows[0]["probld_code"].ToString().Length > 0)
                bldcode = ds_object.Tables[s_tablename].Rows[0]["probld_code"].ToString();

            if (ds_object.Tables[s_tablename].Columns.Contains("probldfloor_code") && 
                ds_object.Tables[s_tablename].Rows[0]["probldfloor_code"].ToString().Length > 0)
                floorcode = ds_object.Tables[s_tablename].Rows[0]["probldfloor_code"].ToString();

            if (ds_object.Tables[s_tablename].Columns.Contains("probldrom_code") && 
                ds_object.Tables[s_tablename].Rows[0]["probldrom_code"].ToString().Length > 0)
                romcode = ds_object.Tables[s_tablename].Rows[0]["probldrom_code"].ToString();

            if (ds_object.Tables[s_tablename].Columns.Contains("probldflat_code") && 
                ds_object.Tables[s_tablename].Rows[0]["probldflat_code"].ToString().Length > 0)
                flatcode = ds_object.Tables[s_tablename].Rows[0]["probldflat_code"].ToString();

            if (ds_object.Tables[s_tablename].Columns.Contains("probldzone_code") && 
                ds_object.Tables[s_tablename].Rows[0]["probldzone_code"].ToString().Length > 0)
                zonecode = ds_object.Tables[s_tablename].Rows[0]["probldzone_code"].ToString();

            // Rows are built only when at least one code exists.
            if (prdcode.Length > 0 ||
                bldcode.Length > 0 ||
                floorcode.Length > 0 ||
                romcode.Length > 0 ||
                flatcode.Length > 0 ||
                zonecode.Length > 0)
            {
                if (prdcode.Length > 0)
                {
                    // Each row reads "code - name".
                    string prdname = FDVLib.HelpClasses.GetDBText("select name from pro where pro_code = '" + SqlText(prdcode) + "'").ToString();
                    string repproperty = cJTApplicationText.GetUserMessage("REPPROPERTY");
                    string val_fld = prdcode + " - " + prdname;
                    s_props = s_props + AddOneRtfLine(repproperty, val_fld);
                }

                if (bldcode.Length > 0)
                {
                    string bldname = FDVLib.HelpClasses.GetDBText("select name from probld where probld_code = '" + SqlText(bldcode) + "'").ToString();
                    string repbuilding = cJTApplicationText.GetUserMessage("REPBUILDING");
                    string val_fld = bldcode + " - " + bldname;
                    s_props = s_props + AddOneRtfLine(repbuilding, val_fld);
                }

                if (floorcode.Length > 0)
                {
                    // Floor, room, flat and zone names are looked up under the building code as
                    // well.
                    string floorname = FDVLib.HelpClasses.GetDBText("select description from probldfloor where probld_code = '" + SqlText(bldcode) + 
                        "' and probldfloor_code = '" + SqlText(floorcode) + "'").ToString();
                    string repfloor = cJTApplicationText.GetUserMessage("REPFLOOR");
                    string val_fld = floorcode + " - " + floorname;
                    s_props = s_props + AddOneRtfLine(repfloor, val_fld);
                }

                if (romcode.Length > 0)
                {
                    string romname = FDVLib.HelpClasses.GetDBText("select description from probldrom where probld_code = '" + SqlText(bldcode) + 
                        "' and probldrom_code = '" + SqlText(romcode) + "'").ToString();
                    string reproom = cJTApplicationText.GetUserMessage("REPROOM");
                    string val_fld = romcode + " - " + romname;
                    s_props = s_props + AddOneRtfLine(reproom, val_fld);
                }

                if (flatcode.Length > 0)
                {
                    string flatname = FDVLib.HelpClasses.GetDBText("select name from probldflat where probld_code = '" + SqlText(bldcode) +
                        "' and probldflat_code = '" + SqlText(flatcode) + "'").ToString();
                    string repflat = cJTApplicationText.GetUserMessage("REPFLAT");
                    string val_fld = flatcode + " - " + flatname;
                    s_props = s_props + AddOneRtfLine(repflat, val_fld);
                }

                if (zonecode.Length > 0)
                {
                    string zonename = FDVLib.HelpClasses.GetDBText("select description from probldzone where probld_code = '" + SqlText(bldcode) +
                        "' and probldzone_code = '" + SqlText(zonecode) + "'").ToString();
                    string repzone = cJTApplicationText.GetUserMessage("REPZONE");
                    string val_fld = zonecode + " - " + zonename;
                    s_props = s_props + AddOneRtfLine(repzone, val_fld);
                }
            }

            return s_props;
        }

        /// <summary>
        /// Returns a plain-text line when the object belongs to equipment or is a component, and an
        /// RTF document otherwise. fs18 sets a 9-point font, because RTF sizes are in half points.
        /// </summary>
        private string SetEquipmentFields()
        {
            // Font size 18 in half points.
            string sizestr = "fs18"; // small font
            string rtf_1 = "";
            string s_plaintext = "";
            string props = GetPropertyFields();
            string rtfprops_2 = "";
            string ret_str = "";

            // RTF Header
            ret_str = "{\\rtf1{\\fonttbl{\\f0 Tahoma;}}{\\f0\\" + sizestr;
            ret_str = ret_str + rtf_1;

            // Location rows come first.
            if (props.Length > 0)
            {
                ret_str = ret_str + props;
            }

            string obj_table = "";
            DataRow dr_obj = null;

            string codetable = "";
            int i_niv = 1;

            // The object id from row 0 of the panel table.
            if (ds_object.Tables[s_tablename].Columns.Contains("objid"))
                obj_table = ds_object.Tables[s_tablename].Rows[0]["objid"].ToString();

            // An utstyr panel uses its own row; other tables look the object up and learn which
            // table it lives in.
            if (s_tablename == "utstyr")
                dr_obj = ds_object.Tables[s_tablename].Rows[0];
            else
                codetable = cObject.GetObjectData(activeconn, obj_table, ref dr_obj, true, null);

            // The level must be 1 to 10, the size of the name arrays below.
            if (dr_obj != null && dr_obj.Table.Columns.Contains("nivaa"))
                i_niv = Convert.ToInt32(dr_obj["nivaa"]);

            string s_type = "";
            if (dr_obj != null && dr_obj.Table.Columns.Contains("utstyr_k"))
                s_type = dr_obj["utstyr_k"].ToString();

            // An utstyr panel with no table name from the lookup is treated as utstyr.
            if (codetable.IndexOf("utstyr") == -1 && s_tablename.ToLower() == "utstyr")
                codetable = "utstyr";

            string s_fabrik = "";
            string s_type_bet = "";
            string s_serienr = "";

            string s_fabrik_label = cJTApplicationText.GetUserMessage("REPMANUFACTURE");
            string s_type_label = cJTApplicationText.GetUserMessage("REPTYPE");
            string s_serienr_label = cJTApplicationText.GetUserMessage("REPSERIALNO");
            // Level names are indexed by level minus one.
            string[] s_typenames = new string[] { "", "", "", "", "", "", "", "", "", "" };
            string[] ss_typenames = new string[] { "", "", "", "", "", "", "", "", "", "" };
            string[] s_classnames = new string[] { "", "", "", "", "", "", "", "", "", "" };

            // The object's own type at its own level.
            s_typenames[i_niv - 1] = s_type;
            string s_helpstr = "";
            // Missing columns leave the class name empty instead of stopping the report.
            try
            {
                // The class code column matches the level: level 3 reads k3, giving "code - name"
                // or just the name.
                s_helpstr = dr_obj["k" + dr_obj["nivaa"].ToString()].ToString();
                if (s_helpstr.Length > 0)
                    s_classnames[i_niv - 1] = s_helpstr + " - " + dr_obj["navn"].ToString();
                else
                    s_classnames[i_niv - 1] = dr_obj["navn"].ToString();
            }
            catch
            {
            }

            if (i_niv > 1)
            {
                // Each step reads the parent by id.
                string current_parent = dr_obj["parent_objid"].ToString();

                // Walks up the parent chain, one level per step, filling each level's type and
                // class. It stops early when a parent is not found exactly once.
                for (int i_subeq = i_niv - 1; i_subeq > 0; i_subeq--)
                {
                    DataTable dt_subeq = HelpClasses.GetDataTable("select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, utstyr_k, parent_objid, navn from utstyr where objid = " + current_parent);

                    // Stops when the parent is missing or found more than once.
                    if (dt_subeq.Rows.Count != 1)
                        break;
                    s_typenames[i_subeq - 1] = dt_subeq.Rows[0]["utstyr_k"].ToString();
                    string s_ddd = "";
                    try
                    {
                        s_ddd = dt_subeq.Rows[0]["k" + dt_subeq.Rows[0]["nivaa"].ToString()].ToString();
                    }
                    catch
                    {
                    }
                    if (s_ddd.Length > 0)
                        s_classnames[i_subeq - 1] = s_ddd + " - " + dt_subeq.Rows[0]["navn"].ToString();
                    else
                        s_classnames[i_subeq - 1] = dt_subeq.Rows[0]["navn"].ToString();

                    // The next step moves one level up.
                    current_parent = dt_subeq.Rows[0]["parent_objid"].ToString();
                }
            }

            int start_i = 1;
            string s_nextlevel = "U";
            
            // Builds the caption for each level from 1 to the object's level.
            for (int i = start_i; i <= i_niv; i++)
            {
                if (s_typenames[i - 1].Length > 0)
                {
                    s_nextlevel = s_typenames[i - 1];

                    // Generic categories use the equipment caption for their level number. Other
                    // types use their own caption stored at level 99.
                    if (s_nextlevel == "GROUP" || s_nextlevel == "AREA" || s_nextlevel == "EQUIPGROUP" || s_nextlevel == "STD")
                        s_nextlevel = "U";
                }
                else
                    s_nextlevel = "U";

                // Placeholder filter, replaced on the next line.
                string i_where = "1 = 1";

                // Generic levels read the caption for their level number; specific types read
                // level 99.
                if (s_nextlevel == "U")
                    i_where = "nivaa = " + i.ToString();
                else
                    i_where = "nivaa = 99";

                // The caption is followed by a colon.
                string ss_ledtxt = FDVLib.HelpClasses.GetDBText("select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = '" + SqlText(s_nextlevel) + "' and " + i_where) + ":";

                // Captions are made exactly 30 characters wide: longer ones are cut to 29
                // characters plus ":", shorter ones are padded with spaces.
                if (ss_ledtxt.Length > 30)
                    ss_ledtxt = ss_ledtxt.Substring(0, 29) + ":";
                else
                    ss_ledtxt = ss_ledtxt.PadRight(30, ' ');

                // The caption becomes the row label.
                ss_typenames[i - 1] = ss_ledtxt + ss_typenames[i - 1];
            }

            // Equipment gets a full RTF listing.
            if (codetable == "utstyr")
            {
                // Manufacturer, type and serial come from the individual linked to this function.
                if (s_pancategory != "U")
                {
                    DataSet dtIndv = new DataSet();
                    activeconn.GetDataSet(dtIndv, "t243individ", "select fabrikat, type_bet, serienr from t243individ where funksjon_objectid = " + obj_table);

                    if (dtIndv.Tables["t243individ"].Rows.Count > 0)
                    {
                        // The three values are read by position.
                        s_fabrik = dtIndv.Tables[0].Rows[0][0].ToString();
                        s_type_bet = dtIndv.Tables[0].Rows[0][1].ToString();
                        s_serienr = dtIndv.Tables[0].Rows[0][2].ToString();
                    }
                }

                // Each label gets a colon before padding.
                s_fabrik_label = s_fabrik_label + ":";
                s_type_label = s_type_label + ":";
                s_serienr_label = s_serienr_label + ":";

                // Pads each label to at least 30 characters so the values line up.
                for (int i = 0; i < 30; i++)
                {
                    if (s_fabrik_label.Length <= i)
                        s_fabrik_label = s_fabrik_label + " ";
                }

                for (int i = 0; i < 30; i++)
                {
                    if (s_type_label.Length <= i)
                        s_type_label = s_type_label + " ";
                }

                for (int i = 0; i < 30; i++)
                {
                    if (s_serienr_label.Length <= i)
                        s_serienr_label = s_serienr_label + " ";
                }

                // Only levels with both a caption and a class are listed.
                for (int i = 0; i < 10; i++)
                {
                    if (ss_typenames[i].Length > 0 && s_classnames[i].Length > 0)
                        ret_str = ret_str + AddOneRtfLine(ss_typenames[i], s_classnames[i]);
                }

                // Each detail row is added only when it has a value.
                if (s_fabrik.Length > 0)
                    ret_str = ret_str + AddOneRtfLine(s_fabrik_label, s_fabrik);
                if (s_type_bet.Length > 0)
                    ret_str = ret_str + AddOneRtfLine(s_type_label, s_type_bet);
                if (s_serienr.Length > 0)
                    ret_str = ret_str + AddOneRtfLine(s_serienr_label, s_serienr);

                // RCM analyses add analysis and related equipment rows.
                if (s_pancategory == "RCM" && ds_object.Tables[s_tablename].Columns.Contains("analyse_id"))
                {
                    if (ds_object.Tables[s_tablename].Columns.Contains("parent_objectid") && ds_object.Tables[s_tablename].Columns.Contains("objid") &&
                        ds_object.Tables[s_tablename].Rows[0]["parent_objectid"].ToString().Length > 0 && ds_object.Tables[s_tablename].Rows[0]["objid"].ToString().Length == 0)
                    {
                        // For an RCM analysis record without its own object, the RTF starts over.
                        // The property and hierarchy rows built above are dropped and the analysis
                        // object is shown instead.
                        ret_str = "{\\rtf1{\\fonttbl{\\f0 Tahoma;}}{\\f0\\" + sizestr;
                        string anl_obj = "";
                        // The analysis object is shown as "code - name".
                        activeconn.GetText("select kode || ' - ' || navn from objekter where objectid = " + ds_object.Tables[s_tablename].Rows[0]["parent_objectid"].ToString(), ref anl_obj);

                        ret_str = ret_str + AddOneRtfLine(cJTApplicationText.GetUserMessage("ANALYSISOBJ"), anl_obj);
                    }

                    // Lists other equipment from the rel_rcm_objekt table.
                    if (ds_object.Tables["rel_rcm_objekt"].Rows.Count > 0)
                    {
                        ret_str = ret_str + AddOneRtfLine(cJTApplicationText.GetUserMessage("OTHEREQUIPRCM"), "");

                        foreach (DataRow r in ds_object.Tables["rel_rcm_objekt"].Rows)
                        {
                            // Only rows of category U are listed.
                            if (r["obj_kategori"].ToString() == "U")
                                ret_str = ret_str + AddOneRtfLine(cCommonSQL.CreateFullEquipmentcode(cCommonSQL.EquipmentCode(activeconn, r["objectid"].ToString())), "");
                        }
                    }
                }
            }
            else if (codetable.IndexOf("utstyr") > -1)
            {
                // Other equipment tables give a one-line plain-text result.
                string s_fullcode = cCommonSQL.EquipmentNameFull(activeconn, obj_table);

                // Without a stored label caption the belonging caption is used.
                if (s_labuts.Length == 0)
                    s_labuts = cJTApplicationText.GetUserMessage("TILHORIGHET") + ":";

                // Label, tab and the full equipment code.
                s_plaintext = s_labuts + ":\t" + s_fullcode;
            }
            else if (codetable  == "t243individ")
            {
                // Components get name, manufacturer, type and serial as plain text.
                string s_desc = "";
                string lab_comp = cJTApplicationText.GetUserMessage("COMPNAME");

                // Without an object id the values stay empty.
                if (obj_table.Length > 0)
                {
                    activeconn.GetText("select navn from t243individ where objectid = " + obj_table, ref s_desc);

                    DataSet dtIndv2 = new DataSet();
                    activeconn.GetDataSet(dtIndv2, "t243individ", "select fabrikat, type_bet, serienr from t243individ where objectid = " + obj_table);

                    if (dtIndv2.Tables["t243individ"].Rows.Count > 0)
                    {
                        s_fabrik = dtIndv2.Tables[0].Rows[0][0].ToString();
                        s_type_bet = dtIndv2.Tables[0].Rows[0][1].ToString();
                        s_serienr = dtIndv2.Tables[0].Rows[0][2].ToString();
                    }
                }

                // Three lines separated by CRLF, aligned with tabs.
                s_plaintext = lab_comp + ":\t" + s_desc + "\t\t\t" + s_fabrik_label + ":\t" + s_fabrik + "\r\n" +
                    ":\t" + "\t\t\t" + s_type_label + ":\t" + s_type_bet + "\r\n" +
                    ":\t" + "\t\t\t" + s_serienr_label + ":\t" + s_serienr;
            }

            // Closes the RTF document.
            ret_str = ret_str + rtfprops_2;
            ret_str = ret_str + "}}";

            // Plain text wins over the RTF built above.
            if (s_plaintext.Length > 0)
                return s_plaintext;
            else
                return ret_str;
        }

        /// <summary>
        /// Turns a bound field value into print text: codes become descriptions, flags become
        /// yes/no, and formatted and previous-job fields are computed.
        /// </summary>
        private void txb_detfield_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // The sender is a label or text field.
            XRLabel txb_text = (XRLabel)sender;
            string txt = ((DevExpress.XtraReports.UI.XRLabel)sender).Text;

            cControl ctrl = null;

            // Without a description the text prints unchanged.
            if (txb_text != null && ((XRLabel)sender).Tag != null)
                ctrl = (cControl)txb_text.Tag;

            // Runs for any field with text. TEKST_FORMATTED fields run even when empty, because
            // they build their own content.
            if ((ctrl != null && txt.Length > 0) || (ctrl != null && (ctrl.FieldType.ToUpper().IndexOf("TEKST_FORMATTED") > -1)))
            {
                // Only exact COMBOBOX types are converted here.
                if (ctrl.FieldType == "COMBOBOX")
                {
                    // These validate types are turned into descriptions by cCodeDescription.
                    if (ctrl.ControlValidateType == "FK" || ctrl.ControlValidateType == "PROPTYPE" || ctrl.ControlValidateType == "DSP")
                    {
                        string s_descr = "";
                        if (txt != null && txt.Length > 0)
                        {
                            cCodeDescription cCD;
                            cCD = new cCodeDescription(activeconn);
                            cCD.ValidateCode(ctrl.ControlValidateType, ctrl.ControlValidate, "0", txt, ref s_descr);
                            txt = s_descr;
                        }
                    }
                    else if (ctrl.ControlLOVType == "LISTBOX")
                    {
                        // Only a statement starting with lower-case "select" is narrowed.
                        if (ctrl.ControlLOV.IndexOf("select") == 0)
                        {
                            if (ctrl.ControlLOV.IndexOf("select distinct") == -1)
                            {
                                string tmp_sqlstmt = ctrl.ControlLOV;
                                int ind_order_start;
                                // The order by clause is dropped so a condition can be appended.
                                ind_order_start = tmp_sqlstmt.IndexOf("order by");
                                if (ind_order_start > -1)
                                    tmp_sqlstmt = tmp_sqlstmt.Substring(0, ind_order_start);

                                int end_col_id;

                                int ind_start;
                                // The id column lies between the first and second spaces.
                                ind_start = tmp_sqlstmt.IndexOf(" ");
                                end_col_id = tmp_sqlstmt.IndexOf(" ", ind_start + 1);

                                string s_id_field;
                                s_id_field = tmp_sqlstmt.Substring(ind_start + 1, end_col_id - ind_start - 1);
                                s_id_field = s_id_field.Replace(",", "");

                                // Appends with "and" or "where".
                                if (tmp_sqlstmt.IndexOf("where") > -1)
                                    tmp_sqlstmt = tmp_sqlstmt + " and " + s_id_field + " = '" + SqlText(txt) + "'";
                                else
                                    tmp_sqlstmt = tmp_sqlstmt + " where " + s_id_field + " = '" + SqlText(txt) + "'";

                                // Generic *_lang columns become the current language's columns.
                                tmp_sqlstmt = tmp_sqlstmt.Replace("_lang", "_" + cStartData.LangSuffix);
                                // Unlike the grid handler, row values are filled in by
                                // ReplaceSQLText only.
                                tmp_sqlstmt = cJTGetDataLists.ReplaceSQLText(activeconn, tmp_sqlstmt, null, null, null, null);
                                string s_value = "OK";
                                // A failed lookup keeps the code as printed.
                                try
                                {
                                    DataTable dt = new DataTable();
                                    s_value = activeconn.GetDataTable(dt, tmp_sqlstmt);

                                    if (s_value != "OK")
                                        throw new DatabaseException(s_value);

                                    // The second column of the first row is the printed text.
                                    if (dt.Rows.Count > 0)
                                        txt = dt.Rows[0][1].ToString();
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                        else
                        {
                            // Value lists and standard lists follow the same rules as in
                            // datacell_BeforePrint.
                            string s_listvalues = ctrl.ControlLOV;

                            // RESOURCE_ lists read their values from the message text of the key.
                            if (s_listvalues.Length > 8 && s_listvalues.Substring(0, 9) == "RESOURCE_")
                                s_listvalues = cJTApplicationText.GetUserMessage(s_listvalues.Substring(9));

                            if (s_listvalues != null && s_listvalues.Length > 6 && s_listvalues.Substring(0, 7) == "VALUES=")
                            {
                                ArrayList al;
                                al = cComboValues.DecodeComboValues(s_listvalues);

                                // The last matching entry wins.
                                for (int i = 0; i < al.Count; i++)
                                {
                                    if (((cComboValues)al[i]).ShortName == txt)
                                        txt = ((cComboValues)al[i]).LongName;
                                }
                            }
                            else if (s_listvalues.StartsWith("STDLOV") && txt != null && txt.Length > 0)
                            {
                                // The standard list's SQL from isylov.
                                DataTable dt_isvlov = HelpClasses.GetDataTable("select * from isylov where kode = '" + SqlText(s_listvalues.Substring(7).ToUpper()) + "'");
                                string s_listsql = null;
                                if (dt_isvlov != null && dt_isvlov.Rows.Count > 0)
                                    s_listsql = dt_isvlov.Rows[0]["lovsql"].ToString();

                                if (s_listsql != null && s_listsql.Length > 0)
                                {
                                    // Først må vi parse ut relevante data-felt
                                    ArrayList varFields = new ArrayList();

                                    // Collects {name} placeholders in order.
                                    int parDataStart = s_listsql.IndexOf("{", 0);
                                    int parDataEnd = s_listsql.IndexOf("}", 1);

                                    while (parDataStart > -1 && parDataEnd > -1)
                                    {
                                        int i_len_d = parDataEnd - parDataStart - 1;
                                        if (i_len_d > 0)
                                        {
                                            string s_fldname = s_listsql.Substring(parDataStart + 1, i_len_d);
                                            varFields.Add(s_fldname);
                                        }
                                        parDataStart = s_listsql.IndexOf("{", parDataEnd + 1);
                                        parDataEnd = parDataStart > -1 ? s_listsql.IndexOf("}", parDataStart + 1) : -1;
                                    }

                                    string s_internal_lovsql = s_listsql;

                                    // Placeholder values come from the main report's current row.
                                    DataRowView currentrowview = (DataRowView)this.Report.GetCurrentRow();
                                    DataRow current_row = null;

                                    if (currentrowview != null)
                                        current_row = currentrowview.Row;

                                    for (int i = 0; i < varFields.Count; i++)
                                    {
                                        string s_lovvar = varFields[i].ToString();
                                        string s_lovvar_value = "";

                                        if (current_row != null)
                                        {
                                            if (current_row.Table != null)
                                            {
                                                if (current_row.Table.Columns.Contains(s_lovvar))
                                                    s_lovvar_value = current_row[s_lovvar].ToString();
                                            }
                                        }

                                        // Empty values become '' inside quotes and 0 otherwise, so
                                        // the query stays valid.
                                        if (s_lovvar_value.Length == 0)
                                        {
                                            if (s_internal_lovsql.Contains("'{" + s_lovvar + "}'"))
                                                s_internal_lovsql = s_internal_lovsql.Replace("{" + s_lovvar + "}", "");
                                            else
                                                s_internal_lovsql = s_internal_lovsql.Replace("{" + s_lovvar + "}", "0");
                                        }
                                        else
                                            s_internal_lovsql = s_internal_lovsql.Replace("{" + s_lovvar + "}", s_lovvar_value);
                                    }
                                    // Generic *_lang columns become the current language's
                                    // columns.
                                    s_internal_lovsql = s_internal_lovsql.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
                                    s_internal_lovsql = s_internal_lovsql.Replace("ledetekst_lang", "ledetekst_" + cStartData.LangSuffix.ToLower());

                                    s_internal_lovsql = cJTGetDataLists.ReplaceSQLText(activeconn, s_internal_lovsql, null, null, null, null);

                                    DataTable dt_list;
                                    dt_list = HelpClasses.GetDataTable(s_internal_lovsql);

                                    // An empty result keeps the code.
                                    if (dt_list != null && dt_list.Rows.Count > 0)
                                    {
                                        int kodekol = 0;
                                        int visningskol = 1;

                                        if (dt_isvlov.Rows[0]["kodekol"].ToString().Length > 0)
                                            kodekol = Convert.ToInt32(dt_isvlov.Rows[0]["kodekol"]);
                                        // Column numbers beyond the result are clamped.
                                        if (kodekol >= dt_list.Columns.Count)
                                            kodekol = 0;

                                        if (dt_isvlov.Rows[0]["visningkol"].ToString().Length > 0)
                                            visningskol = Convert.ToInt32(dt_isvlov.Rows[0]["visningkol"]);
                                        if (visningskol >= dt_list.Columns.Count)
                                            visningskol = dt_list.Columns.Count - 1;

                                        // Matches the code with a DataTable filter, quotes
                                        // doubled.
                                        string s_filter = dt_list.Columns[kodekol].ColumnName + " = '" + SqlText(txt) + "'";
                                        DataRow[] drs_finv = dt_list.Select(s_filter);

                                        if (drs_finv.Length > 0)
                                            txt = drs_finv[0][visningskol].ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                else if (ctrl.FieldType.IndexOf("CHECKBOX") > -1)
                {
                    // Besides j/true and n/false, "s" counts as yes and "p" counts as no here.
                    if (txt.ToLower() == "j" || txt.ToLower() == "true" || txt.ToLower() == "s")
                        txt = cJTApplicationText.GetUserMessage("YES");
                    else if (txt.ToLower() == "n" || txt.ToLower() == "false" || txt.ToLower() == "p")
                        txt = cJTApplicationText.GetUserMessage("NO");
                }
                else if (ctrl.FieldType == "tekst" ||
                    ctrl.FieldType == "tekst_ro")
                {
                }
                else if (ctrl.FieldType == "TEKST" || ctrl.FieldType == "TEKST_RO" || ctrl.FieldType.ToUpper() == "TEKST_NODB")
                {
                    // TEKST fields print in upper case; lower-case "tekst" types print as stored.
                    txt = txt.ToUpper();
                }
                else if (ctrl.FieldType.ToUpper().IndexOf("TEKST_FORMATTED") > -1)
                {
                    // Named controls build their own text; others use cCommonSQL.Format with the
                    // validate type and picture.
                    if (((XRLabel)sender).Name == "OBJID_EQ")
                    {
                        txt = SetEquipmentFields();
                    }
                    else if (((XRLabel)sender).Name == "LAGERSTATUS")
                    {
                        txt = SetStoreStatus();
                    }
                    else
                    {
                        string s_type = ctrl.ControlValidateType;
                        string s_picture = ctrl.ControlValidate;

                        txt = cCommonSQL.Format(activeconn, s_type, txt, null, s_picture).ToString();
                    }
                }
                else if (ctrl.FieldType == "TIME" || ctrl.FieldType == "TIME_RO")
                {
                    // Time fields print in long time format; a value that does not parse throws.
                    DateTime res_dt = Convert.ToDateTime(txt);
                    txt = res_dt.ToLongTimeString().ToString();
                }
                else if(ctrl.FieldName == "DSP_TEKST_FORRIGE")
                {
                    // These previous-execution fields assume the panel's data object is a job.
                    txt = ((WELDEBEX.cJob)pan_dataobject).GetPreviousExecutionText();

                }
                else if (ctrl.FieldName.ToUpper() == "DSP_UTFORTAV_FORRIGE")
                {
                    // The previous executor is read from the job.
                    txt = ((WELDEBEX.cJob)pan_dataobject).GetPreviousLastExecutedBy();
                }
                else if (ctrl.FieldName.ToUpper() == "DSP_UTFORTDATO_FORRIGE")
                {
                    txt = ((WELDEBEX.cJob)pan_dataobject).GetPreviousLastExecutedDate();
                    // Empty results stay empty.
                    if (txt != "")
                        txt = Convert.ToDateTime(txt).ToShortDateString().ToString();
                }
                else if (ctrl.FieldName == "DSP_STDTEXT")
                {
                    // A numeric value is treated as a standard care-text id and replaced by that
                    // text.
                    if (cFunctions.IsIntegerNumber(txt))
                        txt = cCommonSQL.GetStandardSkjotselText(activeconn, txt, true);
                }
            }
            ((DevExpress.XtraReports.UI.XRLabel)sender).Text = txt;
        }

        /// <summary>
        /// Columns of the layout table, whose name gets the configuration suffix; each row becomes
        /// a cJTFormObjectProperties.
        /// </summary>
        private string GetSelectSQL()
        {
            return "select kategori, nivaa, variant, skjermopplosning, brukerid, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, " +
                "feltnavn, tabellnavn, felttype, listtype, lovtype, lovsql, validatetype, validatesql, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, " +
                "webcol, webrow, vis, obligatorisk, font, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, feltlengde, oppdaterbart, defaultverdi, modul, sortering from objektledetekster" + cStartData.KonfTableSuffix;
        }

        /// <summary>
        /// Uses the screen resolution chosen by CreateDetails, so it must not be called before that
        /// is set.
        /// </summary>
        private string GetWhereSQL(string sfelttype, string s_userid, string scategory, string svariant)
        {
            // Filters: user, not FORMSPECIFIC, report visibility B or R, vis not N, and the tab
            // page, category, variant and resolution.
            return " brukerid = '" + SqlText(s_userid) +
                "' and felttype <> 'FORMSPECIFIC' " +
                " and (visformreport = 'B' or visformreport = 'R') and vis <> 'N' " +
                "and tabpage = '" + SqlText(sfelttype) +
                "' and kategori = '" + SqlText(scategory) +
                "' and variant = '" + SqlText(svariant) +
                "' and skjermopplosning = '" + SqlText(s_screenresolution) + "'";
        }

        /// <summary>
        /// Shorthand for the full overload with no specific variant, a discarded rich-text flag and
        /// no y offset.
        /// </summary>
        private void CreateDetailFields(XRPanel det_contr, ref int i_height, bool grp_contr, 
            string s_prompttext, string sfelttype, string s_userid, string scategory, string svariant, 
            bool b_readonly)
        {
            bool rtfgrp_dummy = false;
            CreateDetailFields(det_contr, ref i_height, grp_contr, s_prompttext, sfelttype, s_userid, scategory, 
                svariant, b_readonly, null, ref rtfgrp_dummy, 0);
        }

        /// <summary>
        /// Reads the visible report fields of one tab page and builds them in sort order. When the
        /// user has no layout of their own, the database owner's layout is used. Rows whose module
        /// is not licensed, and CODEGEN rows, are skipped.
        /// </summary>
        private void CreateDetailFields(XRPanel det_contr, ref int i_height, bool grp_contr, string s_prompttext,
            string sfelttype, string s_userid, string scategory, string svariant, bool b_readonly, string s_originalVariant,
             ref bool b_rtfgrp, int yoffset)
        {
            try
            {
                DataSet ds_labels;
                ds_labels = new DataSet();

                string sql_sgl = GetSelectSQL();
                string sql_where = GetWhereSQL(sfelttype, s_userid, scategory, svariant);
                string sql_order = " order by sortering";

                // A failed query throws without a message.
                if (activeconn.GetConfigDataSet(ds_labels, "felter", sql_sgl, sql_where, sql_order) != "OK")
                    throw new DatabaseException();

                // Falls back to the database owner's layout.
                if (ds_labels.Tables[0].Rows.Count == 0)
                {
                    sql_where = GetWhereSQL(sfelttype, cStartData.DBOwner.ToUpper(), scategory, svariant);

                    if (activeconn.GetConfigDataSet(ds_labels, "felter", sql_sgl, sql_where, sql_order) != "OK")
                        throw new DatabaseException();
                }

                bool b_justone = false;
                // A page with a single field passes this on as the size-adjust flag.
                if (ds_labels.Tables[0].Rows.Count == 1)
                    b_justone = true;

                // DefaultView keeps the sort order.
                foreach (DataRowView row in ds_labels.Tables[0].DefaultView)
                {
                    DataRow dr = row.Row;

                    // Each row's module is checked with cStartData.CheckModule.
                    if (cStartData.CheckModule(dr["modul"].ToString()))
                    {
                        cJTFormObjectProperties fieldpos = new cJTFormObjectProperties(activeconn, dr, grp_contr, sfelttype);

                        // CODEGEN rows are skipped.
                        if (fieldpos.FieldType != "CODEGEN")
                            CreateOneField(fieldpos, ref i_height, det_contr, b_readonly, b_justone, s_originalVariant, ref b_rtfgrp, yoffset);
                    }
                }

                // Releases the layout dataset.
                ds_labels.Dispose();
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Finds the main form row by widening the search step by step: first the exact resolution,
        /// then DEFAULT, then a normalised variant at both resolutions. For jobs the last letter of
        /// the variant is its status, and it becomes U for executed jobs or A otherwise; "JSX"
        /// becomes "JSU" or "JSA". Other categories fall back to STD.
        /// </summary>
        private string GetMainSetupOld(ref DataSet ds, string s_userid, string scategory, string s_invariant, out string s_outvariant)
        {
            // Status of the last query, returned to the caller.
            string s_value = "OK";

            string s_variant = s_invariant;

            // Local resolution; the field changes only when a fallback finds rows.
            string s_screenres = s_screenresolution;
            try
            {
                string s_sql = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering from objektledetekster" + cStartData.KonfTableSuffix;
                string s_where = "";
                string s_order = " order by sortering";

                // Only main form types are read.
                s_where = " brukerid = '" + SqlText(s_userid) + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') " +
                    "and kategori = '" + SqlText(scategory) + "' and variant = '" + SqlText(s_variant) + "' and skjermopplosning = '" + SqlText(s_screenres) + "'";

                s_value = activeconn.GetConfigDataSet(ds, "objektledetekster", s_sql, s_where, s_order);

                if (s_value != "OK")
                    throw new DatabaseException(s_value);

                // Retries at DEFAULT resolution.
                if (ds.Tables["objektledetekster"].Rows.Count == 0)
                {
                    s_screenres = "DEFAULT";

                    s_value = "OK";

                    s_where = " brukerid = '" + SqlText(s_userid) + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') " +
                        "and kategori = '" + SqlText(scategory) + "' and variant = '" + SqlText(s_variant) + "' and skjermopplosning = '" + SqlText(s_screenres) + "'";

                    s_value = activeconn.GetConfigDataSet(ds, "objektledetekster", s_sql, s_where, s_order);
                      
                    if (s_value != "OK")
                        throw new DatabaseException(s_value);

                    if (ds.Tables["objektledetekster"].Rows.Count == 0)
                    {
                        string s_status = "A";
                        if (scategory == "J")
                        {
                            // The last letter is the status and the rest the base variant.
                            s_status = s_variant.Substring(s_variant.Length - 1);
                            string s_istatus = s_variant.Substring(0, s_variant.Length - 1);
                            if (cJob.IsExecutedStatus(s_status))
                            {
                                if (s_variant != s_istatus + "U")
                                    s_variant = s_istatus + "U";
                            }
                            else if (s_variant != s_istatus + "A")
                                s_variant = s_istatus + "A";
                        }
                        else
                        {
                            // Other categories fall back to STD.
                            s_variant = "STD";
                        }

                        s_value = "OK";

                        // Back to the original resolution for the normalised variant.
                        s_screenres = s_screenresolution;
                        s_where = " brukerid = '" + SqlText(s_userid) + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') " +
                            "and kategori = '" + SqlText(scategory) + "' and variant = '" + SqlText(s_variant) + "' and skjermopplosning = '" + SqlText(s_screenres) + "'";

                        s_value = activeconn.GetConfigDataSet(ds, "objektledetekster", s_sql, s_where, s_order);

                        if (s_value != "OK")
                            throw new DatabaseException(s_value);

                        if (ds.Tables["objektledetekster"].Rows.Count == 0)
                        {
                            // The final query at DEFAULT resolution.
                            s_screenres = "DEFAULT";
                            s_value = "OK";

                            s_where = " brukerid = '" + SqlText(s_userid) + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') " +
                                "and kategori = '" + SqlText(scategory) + "' and variant = '" + SqlText(s_variant) + "' and skjermopplosning = '" + SqlText(s_screenres) + "'";

                            s_value = activeconn.GetConfigDataSet(ds, "objektledetekster", s_sql, s_where, s_order);

                            if (s_value != "OK")
                                throw new DatabaseException(s_value);

                            if (ds.Tables["objektledetekster"].Rows.Count == 0)
                            {
                                // The last try, for jobs under the database owner only, retries
                                // with "JS" or "STD" plus the status.
                                if (scategory != "U" && scategory != "R" && scategory != "K" &&
                                    scategory == "J" && s_userid.ToUpper() == cStartData.DBOwner.ToUpper()
                                    )
                                {
                                    if (s_variant.Substring(0, 2) == "JS")
                                        s_variant = "JS" + s_status;
                                    else
                                        s_variant = "STD" + s_status;

                                    // Recursion with the new variant; its result is returned.
                                    GetMainSetupOld(ref ds, s_userid, scategory, s_variant, out s_outvariant);
                                    s_variant = s_outvariant;
                                }
                            }
                            else
                            {
                                // The DEFAULT resolution is kept once it finds rows.
                                s_screenresolution = s_screenres;
                            }
                        }
                    }
                    else
                    {
                        s_screenresolution = s_screenres;
                    }
                }
            }
            catch (DatabaseException exce)
            {
                // Errors clear the band and return the message.
                s_value = exce.DatabaseMessage;
                this.Controls.Clear();
            }
            catch (Exception e)
            {
                s_value = e.Message;
                this.Controls.Clear();
            }

            // The variant used last is returned.
            s_outvariant = s_variant;

            return s_value;
        }

        /// <summary>
        /// Builds the whole panel. The main form's fields come first, then each tab page in sort
        /// order. When there are no tab pages, a single object-detail page is used instead. Errors
        /// clear all controls, so a failed layout prints nothing rather than half a form.
        /// </summary>
        private void CreateDetails(string scategory, string s_invariant)
        {
            try
            {
                DataSet ds_main;

                int i_h = 0;

                ds_main = new DataSet();

                string s_variant = s_invariant;
                // A null or empty variant becomes STD.
                if (s_variant == null || s_variant.Length < 1)
                    s_variant = "STD";

                // Starts at DEFAULT; GetMainSetup may change it through ref.
                s_screenresolution = "DEFAULT";

                // Layouts are read for the database owner.
                string useridext = cStartData.DBOwner.ToUpper();
                useridext = cStartData.DBOwner.ToUpper();

                // GetMainSetup fills ds_main and returns the variant it found.
                string fname = cCommonSQL.GetMainSetup(activeconn, true, ref ds_main, useridext, ref s_screenresolution, scategory, s_invariant, out s_variant);

                // A failure clears the band but continues.
                if (fname != "OK")
                {
                    this.Controls.Clear();
                }

                // With no rows the lookup is repeated with the original variant.
                if (ds_main.Tables["objektledetekster"].Rows.Count == 0)
                {
                    s_variant = s_invariant;

                    fname = cCommonSQL.GetMainSetup(activeconn, true, ref ds_main, cStartData.DBOwner.ToUpper(), ref s_screenresolution, scategory, s_invariant, out s_variant);

                    if (fname != "OK")
                    {
                        this.Controls.Clear();
                    }

                    useridext = cStartData.DBOwner.ToUpper();
                }
                        
                // The found variant is published through RepPanelVariant.
                s_panvariant = s_variant;

                #region Crete main details (variants may be used)

                if (ds_main.Tables["objektledetekster"].Rows.Count > 0)
                {
                    // The form's caption from the first row.
                    s_formname = ds_main.Tables["objektledetekster"].Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString();

                    // The main row's type decides the variant and whether the form is read-only.
                    string ss_type = ds_main.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper();

                    if (ss_type == "STDMAIN")
                        CreateDetailFields(null, ref i_h, false, s_formname,
                            ds_main.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(),
                             useridext, scategory, ds_main.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), false);
                    else if (ss_type == "STDMAIN_RO")
                        CreateDetailFields(null, ref i_h, false, s_formname,
                            ds_main.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(),
                             useridext, scategory, ds_main.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), true);
                    else if (ss_type == "VARMAIN")
                    {
                        bool rtfgrp_dummy = false;
                        // VARMAIN passes the original variant on for VARGROUP children.
                        CreateDetailFields(null, ref i_h, false, s_formname,
                            ds_main.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(),
                             useridext, scategory, ds_main.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), false, s_invariant, ref rtfgrp_dummy, 0);
                    }
                    else
                        CreateDetailFields(null, ref i_h, false, s_formname,
                            ds_main.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(),
                             useridext, scategory, s_variant, false);
                }

                // Leaves a 10-unit gap between the main fields and the tab pages.
                i_h = i_h + 10;

                #endregion

                // The main dataset is released and replaced for the tab page query.
                ds_main.Dispose();

                ds_main = new DataSet();

                string sql_sgl = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering, modul from objektledetekster" + cStartData.KonfTableSuffix;
                
                // Tab page types; hidden pages are left out.
                string sql_where = " brukerid = '" + SqlText(useridext) + "' and (felttype = 'TABPAGE' or felttype = 'STDTABPAGE' or felttype = 'STDTABPAGE_J' or felttype = 'STDTABPAGE_RO') " +
                        "and vis <> 'N' and kategori = '" + SqlText(scategory) + "' and variant = '" + SqlText(s_variant) + "' and skjermopplosning = '" + SqlText(s_screenresolution) + "'";

                string sql_order = " order by sortering";

                // Status of the tab page query.
                string s_err = activeconn.GetConfigDataSet(ds_main, "objektledetekster", sql_sgl, sql_where, sql_order);

                if (s_err != "OK")
                    throw new DatabaseException(s_err);

                // Each tab page is built in sort order.
                if (ds_main.Tables["objektledetekster"].Rows.Count > 0)
                {
                    foreach (DataRowView row in ds_main.Tables["objektledetekster"].DefaultView)
                    {
                        DataRow dr = row.Row;

                        string s_module = "";

                        // The module of the page.
                        s_module = dr["modul"].ToString();

                        // Tab pages with no module are always shown.
                        if (s_module.Length == 0 || cStartData.CheckModule(s_module))
                        {
                            bool rtfgrp_dummy = false; // Always false for non GROUPS

                            // STDTABPAGE reads its fields from the list type variant.
                            if (dr["felttype"].ToString().ToUpper() == "STDTABPAGE")
                                CreateDetailFields(null, ref i_h, false, dr["ledetekst_" + cStartData.LangSuffix].ToString(),
                                    dr["feltnavn"].ToString(), useridext, scategory, dr["listtype"].ToString(), false, null, ref rtfgrp_dummy, 0);
                            else if (dr["felttype"].ToString().ToUpper() == "STDTABPAGE_RO")
                                CreateDetailFields(null, ref i_h, false, dr["ledetekst_" + cStartData.LangSuffix].ToString(),
                                    dr["feltnavn"].ToString(), useridext, scategory, dr["listtype"].ToString(), true, null, ref rtfgrp_dummy, 0);
                            else if (dr["felttype"].ToString().ToUpper() == "STDTABPAGE_J")
                            {
                                // Job pages pick a variant from the list type and the original
                                // variant.
                                string s_varpage = dr["listtype"].ToString();
                                // Text and plan pages use job-specific variants: "_JS" for job
                                // specifications, and for variants starting with B, "_BESTA" or
                                // "_BEST" depending on a final A. For example, "B1A" gives
                                // "TEKST_BESTA".
                                if (s_varpage == "TEKST" || s_varpage == "PLAN")
                                {
                                    // Variants containing JS anywhere use the _JS page.
                                    if (s_invariant.IndexOf("JS") > -1)
                                        s_varpage = s_varpage + "_JS";
                                    else if (s_invariant.Substring(0, 1) == "B")
                                    {
                                        if (s_invariant.Substring(s_invariant.Length - 1) == "A")
                                            s_varpage = s_varpage + "_BESTA";
                                        else
                                            s_varpage = s_varpage + "_BEST";
                                    }
                                }
                                else if (s_varpage == "KVITT")
                                {
                                    // Receipt pages pick a partial or not-done variant from the
                                    // last letter, D or I.
                                    if (s_invariant.Substring(s_invariant.Length - 1, 1) == "D")
                                        s_varpage = s_varpage + "_DELV";
                                    else if (s_invariant.Substring(s_invariant.Length - 1, 1) == "I")
                                        s_varpage = s_varpage + "_IKKE";
                                }
                                // Builds the job page with the chosen variant.
                                CreateDetailFields(null, ref i_h, false, dr["ledetekst_" + cStartData.LangSuffix].ToString(),
                                    dr["feltnavn"].ToString(), useridext, scategory, s_varpage, false, null, ref rtfgrp_dummy, 0);
                            }
                            else
                                CreateDetailFields(null, ref i_h, false, dr["ledetekst_" + cStartData.LangSuffix].ToString(),
                                    dr["feltnavn"].ToString(), useridext, scategory, s_variant, false, null, ref rtfgrp_dummy, 0);
                        }
                    }
                }
                else
                {
                    s_err = "OK";

                    // Without tab pages a single object-detail row is used.
                    sql_where = " brukerid = '" + SqlText(useridext) + "' and (felttype = 'OBJECTDETAIL' or felttype = 'STDOBJECTDETAIL' or felttype = 'STDOBJECTDETAIL_RO') " +
                        "and kategori = '" + SqlText(scategory) + "' and variant = '" + SqlText(s_variant) + "' and skjermopplosning = '" + SqlText(s_screenresolution) + "'";

                    s_err = activeconn.GetConfigDataSet(ds_main, "objektledetekster", sql_sgl, sql_where, sql_order);

                    if (s_err != "OK")
                        throw new DatabaseException(s_err);

                    if (ds_main.Tables["objektledetekster"].Rows.Count > 0)
                    {
                        // The type decides the variant and read-only flag as for the main row.
                        if (ds_main.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDOBJECTDETAIL")
                            CreateDetailFields(null, ref i_h, false, ds_main.Tables["objektledetekster"].Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString(), 
                                ds_main.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), useridext, scategory, ds_main.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), 
                            false);
                        else if (ds_main.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDOBJECTDETAIL_RO")
                            CreateDetailFields(null, ref i_h, false, ds_main.Tables["objektledetekster"].Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString(), 
                                ds_main.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), useridext, scategory, ds_main.Tables["objektledetekster"].Rows[0]["listtype"].ToString(),
                            true);
                        else
                            CreateDetailFields(null, ref i_h, false, ds_main.Tables["objektledetekster"].Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString(), 
                                ds_main.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), useridext, 
                                scategory, s_variant, false);
                    }
                }
            }
            catch (DatabaseException e)
            {
                // Errors clear the band, so nothing half-built prints.
                cUserMessage.ShowMessage(e.DatabaseMessage);
                this.Controls.Clear();
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
                this.Controls.Clear();
            }
        }

        /// <summary>
        /// Places the control and advances the running y by its height.
        /// </summary>
        private void AddDetail(XRControl ctl)
        {
            AddDetail(ctl, 0, true);
        }

        /// <summary>
        /// Places a control at the running y in the active band, shifted by i_deltay. With addto_y
        /// false the running y stays, so the next control shares the line. Example: running y 40,
        /// height 20, delta 0 gives top 40 and next y 60; delta 20 gives top 60 and next y 80.
        /// </summary>
        private void AddDetail(XRControl ctl, int i_deltay, bool addto_y)
        {
            // Set after a grid, property list or subform was added as its own detail report. Later
            // fields then go into a fresh band listed after that report, so they print below it
            // instead of in this band above it.
            if (newbandneeded)
            {
                // The new band's detail report is listed so the caller attaches it after the
                // preceding report.
                DetailReportBand detrep = new DetailReportBand();
                DetailBand detail = new DetailBand();
                detail.Height = 0;
                detail.KeepTogether = true;
                detrep.Bands.Add(detail);
                // Further controls go into this band.
                activeband = detail;

                newbandneeded = false;

                DetailReportInfo detinfo;
                detinfo = new DetailReportInfo();
                detinfo.bandtype = "Detail";
                detinfo.detailreport = detrep;
                a_detailreportbands.Add(detinfo);

                // Position counting starts again in the new band. A positive delta therefore
                // counts from the new band's top.
                i_nextypos = i_deltay;
            }

            // A null control is ignored, but a pending new band is still opened.
            if (ctl != null)
            {
                ctl.Top = i_nextypos + i_deltay;
                if (addto_y)
                    i_nextypos = i_nextypos + ctl.Height + i_deltay;
                // Width is always forced to 600, in portrait and in landscape alike.
                ctl.Width = 600;
                // Controls shrink when empty.
                ctl.CanShrink = true;

                // The first control in an empty band always sits at y 10, whatever position was
                // worked out above.
                if (activeband.Controls.Count == 0)
                {
                    ctl.Top = 10;
                    if (addto_y)
                        i_nextypos = 10 + ctl.Height;
                }
                // The control joins the active band.
                activeband.Controls.Add(ctl);
            }
        }
    }
}
