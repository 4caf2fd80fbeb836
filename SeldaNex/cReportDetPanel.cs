/*
 * Builds the body of a DevExpress report for one object from form-layout rows in the configuration
 * tables, filling the bound cells from the object's DataSet. The constructor stores its settings
 * and calls CreateDetails. CreateDetails reads the main, tab-page or object-detail rows and passes
 * each to CreateDetailFields, which queries the field rows and hands each row to CreateOneField.
 * CreateOneField either places a simple control through AddDetail, recurses for group boxes and
 * sub forms, or builds whole DetailReportBands through CreateGrid, CreateProperties and
 * CreatePrevCondReadings. Those bands are collected in a_detailreportbands, and newbandneeded
 * makes the next AddDetail open a fresh band, so controls and bands keep their configured order.
 * The BeforePrint handlers turn raw bound values into display text at print time, using lookups
 * against the same connection.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using WELDEBEX;
using JTDBConn;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using JTLib;
using DevExpress.XtraPrinting;
using System.IO;
using JTReports;
using JTUserMessage;
using LanviZo;
using QuadaNix;
using DetailReportInfo = ElneRel.DetailReportInfo;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
/// <summary>
/// The class is itself a DetailBand: controls placed before the first generated band land on it,
/// later ones on new bands. Callers read the bands through DetailReportBands, where each
/// DetailReportInfo carries a bandtype of "Detail", "PageHeader" or "Footer".
/// </summary>
public class cReportDetPanel : DetailBand
{
    /// <summary>
    /// Node code of the object being printed, "0" until the constructor sets it. It keys grid
    /// support and condition lookups, and GetOneRTFFieldData skips loading when it is empty or "0".
    /// </summary>
    private string s_panobjid = "0";
    /// <summary>
    /// Chooses the lookup table for promptcell_BeforePrint and valuecell_BeforePrint.
    /// CreateProperties with b_std true switches it to "std_taskproc_det", and that choice then
    /// holds for every later property band of this panel.
    /// </summary>
    private string s_detdatacodetable = "t136tekn_type";
    private string s_tablename;
    private DataSet ds_object;
    private cObject pan_dataobject;
    private int i_tabindex = 0;
    /// <summary>
    /// Page content width in report units: 600 in portrait, raised to 950 by the constructor for
    /// landscape. Table rows, headers, rich text and clipped label widths are all derived from it.
    /// </summary>
    private int i_maxwidth = 600;
    private ArrayList a_detailreportbands;
    private ArrayList al_reportfields;
    /// <summary>
    /// Set whenever a DetailReportBand has just been appended to a_detailreportbands. The next
    /// AddDetail call then opens a fresh band, so fields configured after a grid print after that
    /// grid and not above it on this band.
    /// </summary>
    private bool newbandneeded = false;
    /// <summary>
    /// False for extra panels and for the "SEARCH" variant. In that case text, header and rich text
    /// fields are placed without data bindings, so they print their static content only.
    /// </summary>
    private bool b_databind;
    private string s_image_id;
    private string s_pancategory;
    private string s_panvariant;
    private string s_objproptype;
    private string s_season;
    private string s_formname;
    private string s_formmode;
    private string s_panlevel;
    /// <summary>
    /// Equipment label text taken from the GRP_MAINEQ group (with colons removed).
    /// SetEquipmentFields uses it as the label for the equipment line and only fetches a default
    /// when it is still empty.
    /// </summary>
    private string s_labuts = "";
    /// <summary>
    /// Receives the bound value of the first row whenever a field with a configured font is
    /// created; the last such field wins.
    /// </summary>
    private string s_header;
    /// <summary>
    /// Reset to "DEFAULT" by CreateDetails and passed by ref to GetMainSetup, which may change it.
    /// GetWhereSQL and the tab-page queries then filter on the resolved value.
    /// </summary>
    private string s_screenresolution;
    private bool b_showesthours = true;
    private ToolTip tt_doc;
    private bool b_landscape;
    private XRPictureBox pic_thb;
    /// <summary>
    /// User report options read by key: "RepShowHours", "RepSeason" and
    /// "RepPrintConditionReadings". The same table is passed on to every sub-form panel.
    /// </summary>
    private Hashtable ht_userparams;
    /// <summary>
    /// Running y position inside activeband, advanced by AddDetail and reset when AddDetail opens a
    /// new band.
    /// </summary>
    private int i_nextypos = 0;
    /// <summary>
    /// Stays null until a REPORTFIELD with ValidateType "NO_PAGES" is created. It then holds the
    /// page-count controls, so callers must handle null.
    /// </summary>
    public ArrayList ReportFields { get { return al_reportfields; } }
    public ArrayList DetailReportBands { get { return a_detailreportbands; } }
    public string RepPanelCategory { get { return s_pancategory; } }
    public string RepPanelVariant { get { return s_panvariant; } }

    /// <summary>
    /// Band that AddDetail places controls on. It starts as this panel and is replaced each time
    /// AddDetail opens a new detail band after a generated one.
    /// </summary>
    private DetailBand activeband;
    private cDBConn activeconn;
    /// <summary>
    /// The whole layout is built here, so the panel is complete when construction returns. Any
    /// exception goes to cUserMessage.ExceptionHandling and is not rethrown, which can leave a
    /// partly built panel.
    /// </summary>
    public cReportDetPanel(cDBConn conn, string sformmode, string scategory, string slevel, string svariant, string stablename, cObject dbval_object, bool b_extra, string snodecode, string simage_id, string s_prop, bool b_ls, Hashtable ht_userp)
    {
        try
        {
            ht_userparams = ht_userp;

            if (ht_userparams != null)
            {
                // A missing key keeps estimated hours shown. A present value hides them unless it
                // is exactly "True": the compare is case-sensitive, so "true" or "TRUE" also turns
                // b_showesthours off.
                if (ht_userparams.ContainsKey("RepShowHours") && ht_userparams["RepShowHours"].ToString() != "True")
                {
                    b_showesthours = false;
                }
                else
                {
                    b_showesthours = true;
                }

                // Season used by GetOneRTFFieldData to pick the season-specific text for E_OBJINF
                // rich text fields.
                if (ht_userparams.ContainsKey("RepSeason"))
                {
                    s_season = ht_userparams["RepSeason"].ToString();
                }
            }
 
            b_landscape = b_ls;
            // Landscape widens every generated table from 600 to 950. AddDetail still forces
            // simple controls to width 600.
            if (b_landscape)
            {
                i_maxwidth = 950;
            }
            activeconn = conn;
            s_pancategory = scategory;
            s_panvariant = svariant;

            s_panobjid = snodecode;
            s_image_id = simage_id;

            s_formmode = sformmode;

            s_panlevel = slevel;
            s_objproptype = s_prop;
            s_tablename = stablename;

            // ds_object is the DataSet that every binding and lookup reads. With no data object it
            // stays null, while pan_dataobject keeps the object itself for the cJob calls in
            // txb_detfield_BeforePrint.
            if (dbval_object != null)
            {
                ds_object = dbval_object.DSObject;
            }
            else
            {
                ds_object = null;
            }
            pan_dataobject = dbval_object;

            // Extra panels and search layouts get no bindings. Example: svariant "SEARCH" gives
            // b_databind false even when b_extra is false.
            if (b_extra || svariant == "SEARCH")
            {
                b_databind = false;
            }
            else
            {
                b_databind = true;
            }
                       
            // Must be set before CreateDetails, because AddDetail adds to activeband from the
            // first field on.
            activeband = this;
            
            // Created before CreateDetails, since CreateGrid, CreateProperties, sub forms and
            // AddDetail all append to it while the layout is built.
            a_detailreportbands = new ArrayList();
            CreateDetails(scategory, svariant);

            // Initial band height, set after the controls are added; the controls are marked
            // CanGrow where their content varies.
            Height = 20;

            tt_doc = new ToolTip();
        }
        catch (Exception ex)
        {
            cUserMessage.ExceptionHandling(ex);
        }
    }

    /// <summary>
    /// Double single quotes in a value placed inside a quoted SQL literal
    /// </summary>
    private static string SqlText(string s_value)
    {
        // Null passes through unchanged. Otherwise each quote is doubled so the value stays inside
        // a quoted SQL literal. Example: a'b becomes a''b.
        if (s_value == null)
        {
            return s_value;
        }
        return s_value.Replace("'", "''");
    }

    /// <summary>
    /// get font corresponding to font type
    /// </summary>
    private Font GetFieldFont(string s_fonttype)
    {
        // The size is the two characters after "Size". Example: "BoldSize12" gives size 12 and
        // returns JTBoldFont(12). Fewer than two characters after "Size" makes Substring throw,
        // and non-digits make Convert.ToInt32 throw; CreateOneField catches either.
        int i_fontsize1 = 0;

        int i_size = s_fonttype.IndexOf("Size");
        if (i_size > -1)
        {
            i_fontsize1 = Convert.ToInt32(s_fonttype.Substring(i_size + 4, 2));
        }

        // "Bold" is tested before "Header", so "HeaderBold" yields the bold font. A size alone
        // gives the plain font at that size.
        if (s_fonttype.IndexOf("Bold") > -1)
        {
            if (i_fontsize1 > 0)
            {
                return cJTFonts.JTBoldFont(i_fontsize1);
            }
            else
            {
                return cJTFonts.JTBoldFont();
            }
        }
        else if (s_fonttype.IndexOf("Header") > -1)
        {
            if (i_fontsize1 > 0)
            {
                return cJTFonts.HeaderFont(i_fontsize1);
            }
            else
            {
                return cJTFonts.HeaderFont();
            }
        }
        else if (i_fontsize1 > 0)
        {
            return cJTFonts.JTFontSetSize(i_fontsize1);
        }
        // No Bold, Header or size marker gives null. CreateOneField still sets b_hasfont and
        // assigns this null font to its controls.
        return null;
    }

    /// <summary>
    /// Get column setup for report from database
    /// </summary>
    internal ArrayList GetColumnSetup(string s_listtype, string s_listnavn, bool b_layout)
    {
        // Returns one NewColums entry per shown column, each holding a cell whose Tag is the
        // column's cControl. Any error is reported and whatever was collected so far is returned,
        // which can be an empty list.
        ArrayList arl = new ArrayList();
        
        try
        {
            string s_message = "OK";
            string s_columntext = "";
            string s_cat = "";
            // Default show flag; it is replaced for each row by that row's "vis" value, and only
            // "J" rows become columns.
            string s_param1 = "J";
            string s_fieldname;
            string s_column_type;
            string s_ledetekst;
            string s_defvalue = string.Empty;
            string s_lovtype;
            string s_lovsql;
            string s_validatetype;
            string s_validatesql;
            string s_calculate;
            string s_mandatory = string.Empty;
            int i_colwidth = 0;

            DataSet dataSet = 
                new System.Data.DataSet();
            cJTXRTableCell col;

            string s_sqlstmt = "select listnavn, indeks, overskrift_no, overskrift_en, overskrift_se, overskrift_de, " +
				   "overskrift_es, overskrift_fr, tabellnavn, feltnavn, felttype, xpos, ypos, " +
				   "bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, dspsql, listsql, defaultvalue, " +
				   "obligatorisk, validatetype, validatesql, lovtype, lovsql, maxlength, " +
				   "ikonnavn, calculate, tooltip_no, tooltip_en, tooltip_se, tooltip_de, " +
                   "tooltip_es, tooltip_fr, radindeks, sorteringsindeks, vis, sorteringsretning from listledetekster";

            // s_listtype is the card type from CreateGrid ("DETAIL" or "FOLDER"). Only rows marked
            // for report use (visformreport B, R or S) are read.
            string s_where = "listtype = '" + s_listtype + "' and listnavn = '" + s_listnavn + "' and (visformreport = 'B' or visformreport = 'R' or visformreport = 'S')";
            string s_sortorder = "order by indeks";

            // Anything but "OK" is raised as cDBException and ends in the catch below, returning
            // an empty list.
            s_message = activeconn.GetConfigDataSet(ref dataSet, "listledetekster", "listledetekster", s_sqlstmt, s_where, s_sortorder, cStartData.ConfigType);
            if (s_message != "OK") throw new cDBException(s_message);
            System.Data.DataTable dtable = dataSet.Tables[0];

            if (dtable.Rows.Count > 0)
            {
                System.Data.DataRow drw;
                // Rows are walked through DefaultView; the query orders them by indeks, which is
                // the left-to-right column order.
                foreach (DataRowView dtrowview in dtable.DefaultView)
                {
                    drw = dtrowview.Row;
                    s_param1 = drw["vis"].ToString();

                    s_fieldname = drw["feltnavn"].ToString();

                    // With RepShowHours off, columns of RESFORJOBREP whose field names start with
                    // "dsp_est" are forced to "N" and never become columns.
                    if (!b_showesthours)
                    {
                        if (s_listnavn == "RESFORJOBREP" && s_fieldname.StartsWith("dsp_est"))
                        {
                            s_param1 = "N";
                        }
                    }

                    if (s_param1 == "J")
                    {
                        s_columntext = drw["overskrift_" + cStartData.LangSuffix].ToString();

                        // "_lang" placeholder names are matched case-insensitively and replaced by
                        // the language-specific column. Example: "Beskrivelse_lang" with suffix
                        // "en" becomes "beskrivelse_en".
                        if (s_fieldname.ToLower() == "beskrivelse_lang")
                        {
                            s_fieldname = "beskrivelse_" + cStartData.LangSuffix;
                        }
                        else if (s_fieldname.ToLower() == "ledetekst_lang")
                        {
                            s_fieldname = "ledetekst_" + cStartData.LangSuffix;
                        }
                        else if (s_fieldname.ToLower() == "overskrift_lang")
                        {
                            s_fieldname = "overskrift_" + cStartData.LangSuffix;
                        }

                        // The tabellnavn value goes in as the first cControl argument. CreateGrid
                        // reads FieldTable from the first column's cControl to find the DataSet
                        // table behind the grid.
                        s_ledetekst = drw["tabellnavn"].ToString();

                        s_column_type = drw["felttype"].ToString();
                        s_cat = drw["dspsql"].ToString();
                        s_defvalue = drw["defaultvalue"].ToString();
                        s_validatetype = drw["validatetype"].ToString();
                        s_validatesql = drw["validatesql"].ToString();
                        s_lovtype = drw["lovtype"].ToString();
                        s_lovsql = drw["lovsql"].ToString();
                        s_calculate = drw["calculate"].ToString();

                        s_mandatory = drw["obligatorisk"].ToString();
                        // bredde must hold an integer; an empty or non-numeric value throws and
                        // ends the whole column list in the catch.
                        i_colwidth = Convert.ToInt32(drw["bredde"].ToString());

                        bool b_skipCol = false;
                        // SPESIAL_ columns are still added here; CreateGrid hides them. EMPTYSPACE
                        // and CARDLAYOUT columns are dropped entirely.
                        if (s_column_type.IndexOf("SPESIAL_") > -1)
                        {
                            //special columns
                        }
                        if (s_column_type.IndexOf("EMPTYSPACE") > -1)
                        {
                            b_skipCol = true;
                        }
                        if (s_column_type.IndexOf("CARDLAYOUT") > -1)
                        {
                            b_skipCol = true;
                        }
                        cControl tempOP = new cControl(s_ledetekst,
                            s_fieldname, false, s_column_type, s_lovtype, s_lovsql, s_validatetype, s_validatesql,
                            s_mandatory, null, s_cat, null);
                        tempOP.FieldCaption = s_columntext;

                        // For formatted text the format key travels in ControlValidateType and is
                        // copied into DSPSQL for the grid support lookup.
                        if (tempOP.FieldType.IndexOf("TEKST_FORMATTED") > -1)
                        {
                            tempOP.DSPSQL = tempOP.ControlValidateType;
                        }
                        if (!b_skipCol)
                        {
                            NewColums newCol = new NewColums();
                            // A calculate value gives ColType "Column_" plus that value, e.g.
                            // "Column_sum". CreateGrid compares it lower-cased with "column_sum"
                            // to add a footer total.
                            if (s_calculate.Length > 0)
                            {
                                newCol.ColType = "Column_" + s_calculate;
                            }
                            else
                            {
                                newCol.ColType = "Column";
                            }
                            col = new cJTXRTableCell();
                            col.Tag = tempOP;
                            newCol.Col = col;

                            // In layout mode the cell is a caption with a trailing colon and fixed
                            // 80 width. In list mode it is the column header sized from bredde.
                            if (b_layout)
                            {
                                if (s_columntext.Length > 0)
                                {
                                    col.Text = s_columntext + ":";
                                }
                                else
                                {
                                    col.Text = "";
                                }
                                col.Size = new System.Drawing.Size(80, 25);
                            }
                            else
                            {
                                col.Text = s_columntext;
                                col.Size = new System.Drawing.Size(i_colwidth, 25);

                            }
                            arl.Add(newCol);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            cUserMessage.ExceptionHandling(ex);
        }
        return arl;
    }

    /// <summary>
    /// Only affects grids RESFORJS_LAY and RESFORJOB_LAY; for any other grid the incoming flag is
    /// returned unchanged. s_fieldname may be renamed, and the caller binds under the new name.
    /// </summary>
    private bool ShowColumn(string s_gridname, string s_param, ref string s_fieldname, bool b_showcol_in)
    {
        bool b_showcol = b_showcol_in;
        if (s_gridname == "RESFORJS_LAY" || s_gridname == "RESFORJOB_LAY")
        {
            // Any field containing "kode" is shown only in its variant for s_param. Example: param
            // "R" with "kode_r" renames it to "kode" and shows it, while "kode_p" is hidden.
            // Non-matching kode fields are hidden even if the caller had shown them.
            if (s_fieldname.IndexOf("kode") > -1)
            {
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
                {
                    b_showcol = false;
                }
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
                {
                    b_showcol = false;
                }
            }
            else
            {
                // Remaining fields are hidden per parameter letter. Any value other than P, R, D
                // or S, including null, hides every remaining field of these two grids.
                if (s_param == "P")
                {
                    if(s_fieldname == "lager" || s_fieldname == "reservert" || s_fieldname == "fra_dato" || s_fieldname == "til_dato" || s_fieldname == "res_id" || s_fieldname == "res_dato")
                    {
                        b_showcol = false;
                    }
                }
                else if (s_param == "R")
                {
                    if(s_fieldname == "timer" || s_fieldname == "reservert" || s_fieldname == "fra_dato" || s_fieldname == "til_dato" || s_fieldname == "res_id" || s_fieldname == "res_dato")
                    {
                        b_showcol = false;
                    }
                }
                else if (s_param == "D")
                {
                    if (s_fieldname == "antall" || s_fieldname == "enhpris" || s_fieldname == "lager" || s_fieldname == "timer" || s_fieldname == "reservert" || s_fieldname == "fra_dato" || s_fieldname == "til_dato" || s_fieldname == "res_id" || s_fieldname == "res_dato")
                    {
                        b_showcol = false;
                    }
                }
                else if (s_param == "S")
                {
                    if (s_fieldname == "antall" || s_fieldname == "enhpris" || s_fieldname == "lager" || s_fieldname == "timer" || s_fieldname == "totpris")
                    {
                        b_showcol = false;
                    }
                }
                else
                {
                    b_showcol = false;
                }
            }
        }
        return b_showcol;
    }

    /// <summary>
    /// Builds a table for one list definition. With b_dettable it goes in a new DetailReportBand
    /// bound to a child table; otherwise it goes on this band with its header in a page header
    /// band. s_param is the field-type suffix: "SUM" adds a footer with totals, and P/R/D/S drive
    /// ShowColumn.
    /// </summary>
    private void CreateGrid(cJTFormObjectProperties fieldpos, string s_gridname_in, string s_param, bool b_dettable)
    {
        bool b_goOn = true;
        bool b_layout = false;
        string s_gridname = s_gridname_in;
        string s_listtype = fieldpos.ListType;

        int i_collayoutcols = 1;
        // A "_LAY" suffix switches to layout mode, where each field prints as a caption and value
        // pair. Two columns are used except for grids starting with TILS_, KONS_ or SKJOTSEL_,
        // which use one.
        if (s_gridname.Length > 4 && s_gridname.Substring(s_gridname.Length - 4, 4) == "_LAY")
        {
            b_layout = true;
            i_collayoutcols = 2;
            if (s_gridname.IndexOf("TILS_") == 0 || s_gridname.IndexOf("KONS_") == 0 ||
                s_gridname.IndexOf("SKJOTSEL_") == 0)
            {
                i_collayoutcols = 1;
            }
        }
        // XLSTILST takes its list type from the condition of the current node; with none, nothing
        // is built.
        if (s_gridname == "XLSTILST")
        {
            s_listtype = cCondition.GetListGridName(activeconn, s_panobjid);
            if (s_listtype.Length == 0)
            {
                b_goOn = false;
            }
        }

        if (b_goOn)
        {
            bool b_showgrid = true;

            string s_cardtype = "DETAIL";
            // LISTGRID field types read their columns as "FOLDER" card rows, all others as
            // "DETAIL".
            if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "LISTGRID")
            {
                s_cardtype = "FOLDER";
            }

            string s_tab = "";

            ArrayList arrColumns = GetColumnSetup(s_cardtype, s_listtype, b_layout);
            // The first column's table decides visibility: if that table is missing from ds_object
            // or has no rows, no band, header or cell is created. This step reads ds_object
            // directly, so it needs a data object.
            if (arrColumns.Count > 0)
            {
                cControl thisControl =
                    (cControl)((XRTableCell)((NewColums)arrColumns[0]).Col).Tag;
                s_tab = thisControl.FieldTable;
                if (ds_object.Tables[s_tab] != null)
                {
                    if (ds_object.Tables[s_tab].Rows.Count == 0)
                    {
                        b_showgrid = false;
                    }
                }
                else
                {
                    b_showgrid = false;
                }
            }

            if (b_showgrid)
            {
                DetailReportBand rep_det = null;
                ReportHeaderBand rep_hdr = null;
                PageHeaderBand rep_hdrpage = null;
                cRepTabHeader tab_hdr = null;
                ReportFooterBand rep_ftr = null;
                DetailBand rep_det_det = null;
                DataRelation reldatarel = null;

                tab_hdr = new cRepTabHeader(fieldpos.FieldText, i_maxwidth);

                // A child-table grid binds to ds_object and uses the relation "rel_" plus the
                // table name when it exists, so rows follow the current parent row. Without the
                // relation the DataMember is the plain table.
                if (b_dettable)
                {
                    rep_det = new DevExpress.XtraReports.UI.DetailReportBand();
                    rep_det.Name = "DetailReportBand";
                    rep_det.KeepTogether = true;

                    rep_det.PrintOnEmptyDataSource = false;
                    rep_det.DataSource = ds_object;
                    reldatarel = ds_object.Relations["rel_" + s_tab];
                    if (reldatarel != null)
                    {
                        rep_det.DataMember = reldatarel.RelationName;
                    }
                    else
                    {
                        rep_det.DataMember = s_tab;
                    }

                    rep_hdr = new DevExpress.XtraReports.UI.ReportHeaderBand();
                    rep_hdr.KeepTogether = true;
                    rep_hdr.Controls.Add(tab_hdr);
                }
                else
                {
                    // Without a separate band, the header becomes a page header band that is
                    // handed to the caller through a_detailreportbands as "PageHeader".
                    rep_hdrpage = new DevExpress.XtraReports.UI.PageHeaderBand();
                    rep_hdrpage.KeepTogether = true;
                    rep_hdrpage.Controls.Add(tab_hdr);
                }
                rep_ftr = null;
                if (s_param == "SUM")
                {
                    rep_ftr = new DevExpress.XtraReports.UI.ReportFooterBand();
                    rep_ftr.KeepTogether = true;
                }
                if (b_dettable)
                {
                    rep_det_det = new DevExpress.XtraReports.UI.DetailBand();
                    rep_det_det.Name = "Detail";
                }
                else
                {
                    // Non-band grids put their data table straight on this panel, so the table
                    // shares this band's rows.
                    rep_det_det = this;
                }
                rep_det_det.Height = 10;
                // Layout grids with two columns print their records side by side, filling across
                // before down.
                if (b_layout && i_collayoutcols > 1)
                {
                    rep_det_det.MultiColumn.ColumnCount = 2;
                    rep_det_det.MultiColumn.Direction = ColumnDirection.AcrossThenDown;
                    rep_det_det.MultiColumn.Mode = MultiColumnMode.UseColumnCount;
                }
                rep_det_det.KeepTogether = true;


                if (b_dettable)
                {
                    rep_det.Bands.Add(rep_hdr);
                    rep_det.Bands.Add(rep_det_det);
                    if (rep_ftr != null)
                    {
                        rep_det.Bands.Add(rep_ftr);
                    }
                }
                else
                {
                    // The caller receives the page header, and the footer when present, as typed
                    // entries, since this band cannot hold them itself.
                    DetailReportInfo pghdrdetailreport = new DetailReportInfo();
                    pghdrdetailreport.bandtype = "PageHeader";
                    pghdrdetailreport.detailreport = rep_hdrpage;
                    a_detailreportbands.Add(pghdrdetailreport);
                    if (rep_ftr != null)
                    {
                        DetailReportInfo anotherdetailreport = new DetailReportInfo();
                        anotherdetailreport.bandtype = "Footer";
                        anotherdetailreport.detailreport = rep_ftr;
                        a_detailreportbands.Add(anotherdetailreport);

                    }
                }
                //setup columns
                cJTGridSupport dsupp = new cJTGridSupport(null, null, null, activeconn, null, fieldpos.ListType, s_pancategory, s_panobjid, false);
                dsupp.b_fromreport = true;
                if (rep_det != null)
                {
                    rep_det.Tag = dsupp;
                }
                else
                {
                    Tag = dsupp;
                }

                cJTXRTableHeaderRow tbl_hdr_row = null;
                cJTXRTableFooterRow tbl_ftr_row = null;
                cJTXRTableRow tbl_row = null;

                // Layout grids have no header or footer rows; the caption text is printed inside
                // each data cell instead.
                if (b_layout)
                {
                }
                else
                {
                    tbl_hdr_row = new cJTXRTableHeaderRow();
                    tbl_hdr_row.Size = new System.Drawing.Size(i_maxwidth, 25);
                    tbl_hdr_row.Location = new System.Drawing.Point(0, 0);

                    if (rep_ftr != null)
                    {
                        tbl_ftr_row = new cJTXRTableFooterRow();
                        tbl_ftr_row.Size = new System.Drawing.Size(i_maxwidth, 25);
                        tbl_ftr_row.Location = new System.Drawing.Point(0, 0);
                    }
                    tbl_row = new cJTXRTableRow();
                    tbl_row.Size = new System.Drawing.Size(i_maxwidth, 25);
                    tbl_row.Location = new System.Drawing.Point(0, 0);
                }

                ArrayList arr_tbl_hdr_row = null;
                ArrayList arr_tbl_ftr_row = null;
                // In layout mode this list starts empty. The wrap test below is always true there,
                // so every shown field gets its own data row.
                ArrayList arr_tbl_row = new ArrayList();
                if (b_layout)
                {
                }
                else
                {
                    arr_tbl_hdr_row = new ArrayList();
                    arr_tbl_hdr_row.Add(tbl_hdr_row);

                    if (rep_ftr != null)
                    {
                        arr_tbl_ftr_row = new ArrayList();
                        arr_tbl_ftr_row.Add(tbl_ftr_row);
                    }
                    arr_tbl_row.Add(tbl_row);
                }

                // Width already used in the current row, in the same units as i_maxwidth.
                int i_width = 0;

                // Last plain footer cell; a following Column_sum column writes "Sum:" into it as
                // the label for the total.
                cJTXRTableCell colx = null;

                for (int i = 0; i < arrColumns.Count; i++)
                {
                    cJTXRTableCell col = (cJTXRTableCell)((NewColums)arrColumns[i]).Col;

                    string s_coltype = ((NewColums)arrColumns[i]).ColType;
                    cControl tempOP = (cControl)col.Tag;
                    string s_fieldname = tempOP.FieldName;

                    bool b_showcol = true;
                    // Field types containing SPESIAL_ or SKJULT start hidden, and "_CUR" changes
                    // nothing here. ShowColumn then has the final word for the resource grids.
                    if (tempOP.FieldType.IndexOf("SPESIAL_") > -1)
                    {
                        b_showcol = false;
                    }
                    else if (tempOP.FieldType.IndexOf("SKJULT") > -1)
                    {
                        b_showcol = false;
                    }
                    else if (tempOP.FieldType.IndexOf("_CUR") > -1)
                    {
                        //not by default
                    }
                    b_showcol = ShowColumn(s_gridname, s_param, ref s_fieldname, b_showcol);

                    if (b_showcol)
                    {
                        // When the next column would overflow, new header, footer and data rows
                        // are started and the width resets. Example: max 600 and widths 250, 250,
                        // 150: 500 + 150 = 650 > 600, so the third column opens row two at left 0.
                        if ((i_width + col.Width > i_maxwidth) || b_layout)
                        {
                            if (b_layout)
                            {
                            }
                            else
                            {
                                tbl_hdr_row = null;
                                tbl_hdr_row = new cJTXRTableHeaderRow();

                                tbl_hdr_row.Size = new System.Drawing.Size(i_maxwidth, 25);
                                tbl_hdr_row.Location = new System.Drawing.Point(0, 0);
                                arr_tbl_hdr_row.Add(tbl_hdr_row);
                                if (rep_ftr != null)
                                {
                                    tbl_ftr_row = null;
                                    tbl_ftr_row = new cJTXRTableFooterRow();
                                    tbl_ftr_row.Size = new System.Drawing.Size(i_maxwidth, 25);
                                    tbl_ftr_row.Location = new System.Drawing.Point(0, 0);
                                    arr_tbl_ftr_row.Add(tbl_ftr_row);
                                }
                            }
                            tbl_row = null;
                            tbl_row = new cJTXRTableRow();
                            tbl_row.KeepTogether = true;
                            if (b_layout)
                            {
                                tbl_row.Size = new System.Drawing.Size(i_maxwidth / i_collayoutcols, 25);
                            }
                            else
                            {
                                tbl_row.Size = new System.Drawing.Size(i_maxwidth, 25);
                                tbl_row.Location = new System.Drawing.Point(0, 0);
                            }
                            arr_tbl_row.Add(tbl_row);
                            i_width = 0;
                        }

                        // Stores ShowColumn's renamed field, so "kode_r" binds as "kode" below and
                        // in the grid support.
                        tempOP.FieldName = s_fieldname;

                        if (b_layout)
                        {
                            col.Top = 0;
                            col.Left = 0;
                            col.Height = 25;
                        }
                        else
                        {

                            // The column cell from GetColumnSetup itself becomes the header cell;
                            // the data and footer cells are new cells of the same size.
                            tbl_hdr_row.Cells.Add(col);
                            if (rep_ftr != null)
                            {
                                //add column to footer
                                cJTXRTableCell colfooter = new cJTXRTableCell();
                                colfooter.Location = col.Location;
                                colfooter.Size = col.Size;
                                colfooter.Tag = tempOP;

                                // A Column_sum footer cell is bound to the same field and sums it
                                // per group; plain columns only record themselves in colx. Other
                                // calculate values get an empty footer cell.
                                if (s_coltype != "Column")
                                {
                                    if (s_coltype.ToLower() == "column_sum")
                                    {
                                        if (reldatarel != null)
                                        {

                                            colfooter.DataBindings.Add("Text", null, reldatarel.RelationName + "." + s_fieldname);
                                        }
                                        else
                                        {

                                            colfooter.DataBindings.Add("Text", null, tempOP.FieldTable + "." + s_fieldname);
                                        }

                                        // Currency fields format their total with two decimals,
                                        // e.g. 1234.5 prints as 1,234.50 under an en-US culture.
                                        XRSummary xrSummary = new XRSummary();
                                        xrSummary.Running = SummaryRunning.Group;
                                        if (tempOP.FieldType.IndexOf("CURRENCY") > -1)
                                        {
                                            xrSummary.FormatString = "{0:n2}";
                                        }
                                        colfooter.Summary = xrSummary;
                                        colfooter.StylePriority.UseTextAlignment = false;
                                        colfooter.TextAlignment = TextAlignment.MiddleRight;
                                        xrSummary.Func = SummaryFunc.Sum;
                                        // Example: columns navn (plain) then belop (Column_sum)
                                        // give a footer reading "Sum:" under navn and the total
                                        // under belop.
                                        if (colx != null)
                                        {
                                            colx.Text = "Sum:";
                                            colx.StylePriority.UseTextAlignment = false;
                                            colx.TextAlignment = TextAlignment.MiddleLeft;
                                        }
                                    }
                                    else
                                    {
                                        //further cases may be placed here
                                    }
                                }
                                else
                                {
                                    colx = colfooter;
                                }
                                tbl_ftr_row.Cells.Add(colfooter);
                            }
                        }
                        cJTXRTableCell cell = new cJTXRTableCell();

                        if (b_layout)
                        {
                            cell.Top = 0;
                            cell.Size = new System.Drawing.Size(80, 25);

                            // A freshly made row has no controls, so the value cell starts at 0.
                            // It moves to 82 only when the row already holds a control.
                            if (tbl_row.Controls.Count > 0)
                            {
                                cell.Left = 82;

                            }
                            else
                            {
                                cell.Left = 0;
                            }
                            cell.Multiline = true;
                            // An image field gets a 300 by 225 picture box inside its cell, filled
                            // by datacell_BeforePrint. A new row is then started so the next field
                            // does not share the image row.
                            if (tempOP.FieldType.IndexOf("DSP_IMAGE") == 0)
                            {
                                cJTXRPictureBox picbox = new cJTXRPictureBox();
                                picbox.Location = new System.Drawing.Point(0, 0);
                                picbox.Size = new System.Drawing.Size(300, 225);
                                cell.Controls.Add(picbox);
                                cell.Left = 0;

                                tbl_row = null;
                                tbl_row = new cJTXRTableRow();
                                tbl_row.Size = new System.Drawing.Size(i_maxwidth / i_collayoutcols, 25);
                                arr_tbl_row.Add(tbl_row);
                                i_width = 0;
                            }
                            else if (tempOP.FieldType.IndexOf("RTFBOX") == 0)
                            {
                                cJTXRRichText rtf_text = new cJTXRRichText();
                                rtf_text.Location = new System.Drawing.Point(0, 0);
                                rtf_text.Width = i_maxwidth;
                                rtf_text.Tag = tempOP;
                                cell.Controls.Add(rtf_text);
                                cell.Left = 0;

                                tbl_row = null;
                                tbl_row = new cJTXRTableRow();
                                tbl_row.Size = new System.Drawing.Size(i_maxwidth / i_collayoutcols, 25);
                                arr_tbl_row.Add(tbl_row);
                                i_width = 0;
                            }
                        }
                        else
                        {
                            cell.Top = 0;
                            cell.Left = i_width;
                            cell.Size = col.Size;
                        }
                        cell.CanGrow = true;
                        cell.CanShrink = true;
                        // The binding path mirrors the band's DataMember: relation name plus field
                        // when the relation exists, else table plus field.
                        if (reldatarel != null)
                        {

                            cell.DataBindings.Add("Text", null, reldatarel.RelationName + "." + s_fieldname);
                        }
                        else
                        {

                            cell.DataBindings.Add("Text", null, tempOP.FieldTable + "." + s_fieldname);
                        }
                        // datacell_BeforePrint turns the raw bound value into display text
                        // (lookups, formats, risk colours) each time the cell prints.
                        cell.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.datacell_BeforePrint);
                        tbl_row.Cells.Add(cell);
                        if (b_layout)
                        {
                            // Only captioned layout fields get LayoutView, which makes
                            // datacell_BeforePrint prefix the caption to the value.
                            if (col.Text.Length > 0)
                            {
                                tempOP.LayoutView = true;
                            }
                        }
                        cell.Tag = tempOP;
                        i_width = i_width + col.Width;
                    }
                }

                cJTXRTableHeader tbl_hdr = null;
                cJTXRTableFooter tbl_ftr = null;

                if (b_layout)
                {
                }
                else
                {
                    // Header and footer bands get the height of their table plus 25.
                    tbl_hdr = new cJTXRTableHeader(i_maxwidth);

                    if (rep_ftr != null)
                    {
                        tbl_ftr = new cJTXRTableFooter(i_maxwidth);
                    }

                    if (b_dettable)
                    {
                        rep_hdr.Controls.Add(tbl_hdr);
                        rep_hdr.Height = tbl_hdr.Height + 25;
                    }
                    else
                    {
                        rep_hdrpage.Controls.Add(tbl_hdr);
                        rep_hdrpage.Height = tbl_hdr.Height + 25;
                    }
                    if (rep_ftr != null)
                    {
                        rep_ftr.Controls.Add(tbl_ftr);
                        rep_ftr.Height = tbl_ftr.Height + 25;
                    }
                }
                cJTXRTableData tbl_data = new cJTXRTableData(b_layout);
                int i_tableheight;
                // Layout tables are 310 wide when two records share the page, or the full width
                // for one column. The detail band is the table height plus 20.
                if (b_layout)
                {
                    i_tableheight = 310;
                    if (i_collayoutcols == 1)
                    {
                        i_tableheight = i_maxwidth;
                    }
                    if (arr_tbl_row.Count > 0)
                    {
                        tbl_data.Size = new System.Drawing.Size(i_tableheight, 10);
                    }
                    else
                    {
                        tbl_data.Size = new System.Drawing.Size(i_tableheight, 25);
                    }
                    rep_det_det.Height = tbl_data.Height + 20;
                }
                else
                {
                    tbl_data.Size = new System.Drawing.Size(i_maxwidth, 25);
                }
                tbl_data.Top = 10;
                tbl_data.Left = 0;
                rep_det_det.Controls.Add(tbl_data);

                //
                // Create rows
                //
                int i_rowtop = 0;
                if (b_layout)
                {
                }
                else
                {
                    // Rows are stacked at 25 each; example: three header rows get tops 0, 25 and
                    // 50.
                    for (int i = 0; i < arr_tbl_hdr_row.Count; i++)
                    {
                        cJTXRTableHeaderRow thdr_row = (cJTXRTableHeaderRow)arr_tbl_hdr_row[i];
                        thdr_row.Top = i_rowtop;
                        thdr_row.Height = 25;
                        tbl_hdr.Rows.Add(thdr_row);
                        i_rowtop += 25;
                    }
                    if (rep_ftr != null)
                    {
                        i_rowtop = 0;

                        for (int i = 0; i < arr_tbl_ftr_row.Count; i++)
                        {
                            cJTXRTableFooterRow tftr_row = (cJTXRTableFooterRow)arr_tbl_ftr_row[i];
                            tftr_row.Top = i_rowtop;
                            tftr_row.Height = 25;
                            tbl_ftr.Rows.Add(tftr_row);
                            i_rowtop += 25;
                        }
                    }
                }
                i_rowtop = 0;
                for (int i = 0; i < arr_tbl_row.Count; i++)
                {
                    cJTXRTableRow trow = (cJTXRTableRow)arr_tbl_row[i];
                    trow.Top = i_rowtop;
                    trow.Height = 25;
                    tbl_data.Rows.Add(trow);
                    i_rowtop += 25;
                }

                // Layout grids replace the header band height with a fixed 25, since only the tab
                // header is shown there.
                if (b_layout)
                {
                    if (b_dettable)
                    {
                        rep_hdr.Height = 25;

                    }
                    else
                    {
                        rep_hdrpage.Height = 25;

                    }
                }
                //Deal with filterstring
                if (fieldpos.FieldName == "TILS_T_J")
                {
                    if (rep_det != null)
                    {
                        rep_det.FilterString = "[vis_arbordr] = 'J'";

                    }
                }

                // Only band grids register themselves and set newbandneeded; a page-header grid
                // lives on this panel and needs no new band.
                if (b_dettable)
                {
                    DetailReportInfo thedetailreport = new DetailReportInfo();
                    thedetailreport.bandtype = "Detail";
                    thedetailreport.detailreport = rep_det;
                    a_detailreportbands.Add(thedetailreport);
                    newbandneeded = true;
                }
            }
        }
    }

    /// <summary>
    /// Builds a band listing properties, one row per record: a prompt cell bound to the property
    /// number and a value cell bound to its value. b_std chooses t270jobb_det and the
    /// std_taskproc_det lookups; otherwise t137uts_tekn with a page break before the band.
    /// </summary>
    private void CreateProperties(cJTFormObjectProperties fieldpos, bool b_std)
    {
        DetailReportBand rep_det = new DevExpress.XtraReports.UI.DetailReportBand();
        if (!b_std)
        {
            rep_det.PageBreak = PageBreak.BeforeBand;
        }

        rep_det.Name = "DetailReportBand";
        rep_det.KeepTogether = true;

        rep_det.PrintOnEmptyDataSource = false;
        rep_det.DataSource = ds_object;

        string s_tab = "t137uts_tekn";

        cRepTabHeader tab_hdr = new cRepTabHeader(fieldpos.FieldText, i_maxwidth);

        DataRelation reldatarel = null;
        if (b_std)
        {
            s_tab = "t270jobb_det";
            s_detdatacodetable = "std_taskproc_det";
            // Relation binding keeps the rows tied to the current parent record; without it the
            // whole table is printed.
            reldatarel = ds_object.Relations["rel_t270jobb_det"];
            if (reldatarel != null)
            {
                rep_det.DataMember = reldatarel.RelationName;
            }
            else
            {
                rep_det.DataMember = "t270jobb_det";
            }
        }
        else
        {
            reldatarel = ds_object.Relations["rel_t137uts_tekn"];
            if (reldatarel != null)
            {
                rep_det.DataMember = reldatarel.RelationName;
            }
            else
            {
                rep_det.DataMember = "t137uts_tekn";
            }
        }
              
        ReportHeaderBand rep_hdr = new DevExpress.XtraReports.UI.ReportHeaderBand();
        rep_hdr.KeepTogether = true;
        rep_hdr.Height = 10;
        rep_hdr.Controls.Add(tab_hdr);

        DetailBand rep_det_det = new DevExpress.XtraReports.UI.DetailBand();
        rep_det_det.Name = "Detail";
        rep_det_det.Height = 10;
        rep_det_det.KeepTogether = true;
        rep_det.Bands.Add(rep_hdr);
        rep_det.Bands.Add(rep_det_det);

        cJTXRTableRow tbl_row = new cJTXRTableRow();
        tbl_row.Size = new System.Drawing.Size(i_maxwidth, 25);
        tbl_row.Location = new System.Drawing.Point(0, 0);

        cJTXRTableCell cell = new cJTXRTableCell();
        cell.Top = 0;
        cell.Left = 10;
        cell.Size = new System.Drawing.Size(200, 20);
        cell.CanGrow = true;
        cell.CanShrink = true;
        if (reldatarel != null)
        {

            // The relation path uses upper-case column names and the table path lower-case ones;
            // both name the same columns.
            cell.DataBindings.Add("Text", null, reldatarel.RelationName + ".TEK_NR");
        }
        else
        {

            cell.DataBindings.Add("Text", null, s_tab + ".tek_nr");
        }
        // promptcell_BeforePrint stores the property number in the cell's Tag and replaces the
        // text with its prompt.
        cell.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.promptcell_BeforePrint);

        tbl_row.Cells.Add(cell);

        cell = new cJTXRTableCell();
        cell.Top = 0;
        cell.Left = 200;
        cell.Size = new System.Drawing.Size(i_maxwidth - 210, 20);
        cell.CanGrow = true;
        cell.CanShrink = true;
        if (reldatarel != null)
        {
            cell.DataBindings.Add("Text", null, reldatarel.RelationName + ".TEKN_VERDI");
        }
        else
        {
            cell.DataBindings.Add("Text", null, s_tab + ".tekn_verdi");
        }

        cell.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.valuecell_BeforePrint);

        // The value cell keeps a reference to the prompt cell. valuecell_BeforePrint reads the
        // number from that cell's Tag, so it relies on the prompt handler having run first for the
        // same row.
        cell.Tag = tbl_row.Cells[0];
        tbl_row.Cells.Add(cell);

        cJTXRTableData tbl_data = new cJTXRTableData(false);
        tbl_data.Size = new System.Drawing.Size(i_maxwidth, 25);
        tbl_data.Top = 10;
        tbl_data.Left = 0;
        rep_det_det.Controls.Add(tbl_data);

        tbl_row.Height = 25;
        tbl_data.Rows.Add(tbl_row);

        DetailReportInfo thedetailreport = new DetailReportInfo();
        thedetailreport.bandtype = "Detail";
        thedetailreport.detailreport = rep_det;
        a_detailreportbands.Add(thedetailreport);
        newbandneeded = true;
    }
    /// <summary>
    /// Only std_taskproc_det lookups are translated: the value text is looked up for the property
    /// type and number. "NOTVALID" keeps the raw value. Any failure, including a null Tag when the
    /// prompt was not numeric, is ignored and leaves the text unchanged.
    /// </summary>
    private void valuecell_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {
        string s_message = "OK";
        try
        {
            string s_description = "";
            if (s_detdatacodetable == "std_taskproc_det")
            {
                string s_sql = "select v.description_" + cStartData.LangSuffix + " from std_taskproc_det d, std_taskproc_det_values v where " +
                    "d.taskproc_code = v.taskproc_code and d.isyindex = v.isyindex and v.isyindex = " +
                    ((XRTableCell)((XRTableCell)sender).Tag).Tag.ToString() + " and v.taskproc_code = '" +
                    s_objproptype + "' and v.value_text = '" + SqlText(((XRTableCell)sender).Text) + "'";
                s_message = activeconn.GetText(s_sql, ref s_description);
                if (s_message != "OK") throw new cDBException(s_message);

                if (s_description != "NOTVALID")
                {
                    ((XRTableCell)sender).Text = s_description;
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Builds a band over tils_avlesninger grouped by tilst_objectid. The group header shows the
    /// TILS_T_REP_LAY fields one per row, then a title and column headings; the detail lists date,
    /// value, text and recorder; the footer draws a line. No columns means no band.
    /// </summary>
    private void CreatePrevCondReadings(cJTFormObjectProperties fieldpos)
    {
        ArrayList arrColumns = GetColumnSetup("DETAIL", "TILS_T_REP_LAY", true);
        if (arrColumns.Count > 0)
        {
            DetailReportBand rep_det = new DevExpress.XtraReports.UI.DetailReportBand();
            rep_det.PageBreak = PageBreak.BeforeBand;
            rep_det.Name = "DetailReportBand";
            rep_det.KeepTogether = true;

            rep_det.PrintOnEmptyDataSource = false;
            rep_det.DataSource = ds_object;
            rep_det.DataMember = "tils_avlesninger";

            string s_tab = "tils_avlesninger";

            cRepTabHeader tab_hdr = new cRepTabHeader(fieldpos.FieldText, i_maxwidth);

            ReportHeaderBand rep_hdr = new DevExpress.XtraReports.UI.ReportHeaderBand();
            rep_hdr.KeepTogether = true;
            rep_hdr.Height = 10;
            rep_hdr.Controls.Add(tab_hdr);
            rep_det.Bands.Add(rep_hdr);

            // Group level 0 on tilst_objectid makes each condition print its header once above its
            // readings.
            GroupHeaderBand rep_det_1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            rep_det_1.Height = 40;
            rep_det_1.Level = 0;
            rep_det.Bands.Add(rep_det_1);

            GroupField t;
            t = new GroupField();
            t.FieldName = "tilst_objectid";
            rep_det_1.GroupFields.Add(t);

            cJTGridSupport dsupp = new cJTGridSupport(null, null, null, activeconn, null, "TILS_T_REP_LAY", s_pancategory, s_panobjid, false);
            dsupp.b_fromreport = true;
            rep_det.Tag = dsupp;

            cJTXRTableData tbl_data = new cJTXRTableData(false);
            tbl_data.Size = new System.Drawing.Size(i_maxwidth, 25);
            tbl_data.Top = 10;
            tbl_data.Left = 0;
            rep_det_1.Controls.Add(tbl_data);

            //add rows
            for (int i = 0; i < arrColumns.Count; i++)
            {
                cJTXRTableCell col = (cJTXRTableCell)((NewColums)arrColumns[i]).Col;

                string s_coltype = ((NewColums)arrColumns[i]).ColType;
                cControl tempOP = (cControl)col.Tag;
                // Every field is forced to tils_avlesninger and layout display, so
                // datacell_BeforePrint prefixes each value with its caption.
                tempOP.FieldTable = "tils_avlesninger";
                tempOP.LayoutView = true;
                string s_fieldname = tempOP.FieldName;

                bool b_showcol = true;
                if (tempOP.FieldType.IndexOf("SKJULT") > -1)
                {
                    b_showcol = false;
                }
                // This grid name is not one that ShowColumn changes, so only the SKJULT test
                // decides.
                b_showcol = ShowColumn("TILS_T_REP_LAY", null, ref s_fieldname, b_showcol);

                if (b_showcol)
                {
                    cJTXRTableRow tbl_row = null;
                    tbl_row = new cJTXRTableRow();
                    tbl_row.Size = new System.Drawing.Size(i_maxwidth, 25);
                    tbl_row.Location = new System.Drawing.Point(0, 0);
                    tbl_row.Height = 25;
                    tbl_data.Rows.Add(tbl_row);

                    cJTXRTableCell cell = new cJTXRTableCell();
                    cell.Top = 0;
                    cell.Left = 90;
                    cell.Size = new System.Drawing.Size(i_maxwidth, 20);
                    cell.CanGrow = true;
                    cell.CanShrink = true;
                    // Each field cell is bound to tilst_objectid. datacell_BeforePrint then
                    // computes the shown text from the tag's field type and the current row.
                    cell.DataBindings.Add("Text", ds_object, s_tab + ".tilst_objectid");
                    cell.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.datacell_BeforePrint);
                    cell.Tag = tempOP;
                    tbl_row.Cells.Add(cell);


                    // A rich text field is placed in its cell, and a new empty row is added after
                    // it. INPUT fields get a 40-high row as writing space.
                    if (tempOP.FieldType == "RTFBOX")
                    {
                        cJTXRRichText rtf_text = new cJTXRRichText();
                        rtf_text.Location = new System.Drawing.Point(0, 0);
                        rtf_text.Width = i_maxwidth;
                        rtf_text.Tag = tempOP;
                        cell.Controls.Add(rtf_text);
                        cell.Left = 0;

                        tbl_row = null;
                        tbl_row = new cJTXRTableRow();
                        tbl_row.Size = new System.Drawing.Size(i_maxwidth, 25);
                        tbl_data.Rows.Add(tbl_row);
                    }
                    else if (tempOP.FieldType == "INPUT")
                    {
                        tbl_row.Height = 40;
                    }
                }
            }

            // Headers
            cJTXRTableHeaderRow tbl_hdr_row = new cJTXRTableHeaderRow();

            tbl_hdr_row.Size = new System.Drawing.Size(i_maxwidth, 25);
            tbl_hdr_row.Location = new System.Drawing.Point(0, 0);

            cJTXRTableCell thdr_cell = new cJTXRTableCell();
            thdr_cell.Size = new System.Drawing.Size(i_maxwidth, 25);
            thdr_cell.Font = new System.Drawing.Font("Tahoma", 12, FontStyle.Bold);
            thdr_cell.Text = cJTApplicationText.GetUserMessage("PREVREADINGS");

            tbl_hdr_row.Cells.Add(thdr_cell);
            tbl_data.Rows.Add(tbl_hdr_row);

            cJTXRTableHeaderRow tbl_hdr_row2 = new cJTXRTableHeaderRow();

            tbl_hdr_row2.Size = new System.Drawing.Size(i_maxwidth, 25);
            tbl_hdr_row2.Location = new System.Drawing.Point(0, 0);
            cJTXRTableCell thdr_cell2 = new cJTXRTableCell();
            thdr_cell2.Top = 0;
            thdr_cell2.Left = 0;
            thdr_cell2.Size = new System.Drawing.Size(80, 25);
            thdr_cell2.Text = cJTApplicationText.GetUserMessage("DATO");
            tbl_hdr_row2.Cells.Add(thdr_cell2);

            cJTXRTableCell thdr_cell3 = new cJTXRTableCell();
            thdr_cell3.Size = new System.Drawing.Size(100, 25);
            thdr_cell3.Top = 0;
            thdr_cell3.Left = 90;
            thdr_cell3.Text = cJTApplicationText.GetUserMessage("REPVALUE");
            tbl_hdr_row2.Cells.Add(thdr_cell3);

            cJTXRTableCell thdr_cell4 = new cJTXRTableCell();
            // Column layout, worked for width 600: date 0–80, value 90–190, description 200–500
            // (600 − 300 wide), recorder 520–600.
            thdr_cell4.Size = new System.Drawing.Size(i_maxwidth - 210 - 90, 25);
            thdr_cell4.Top = 0;
            thdr_cell4.Left = 200;
            thdr_cell4.Text = cJTApplicationText.GetUserMessage("DESC");
            tbl_hdr_row2.Cells.Add(thdr_cell4);

            cJTXRTableCell thdr_cell5 = new cJTXRTableCell();
            thdr_cell5.Size = new System.Drawing.Size(80, 25);
            thdr_cell5.Top = 0;
            thdr_cell5.Left = i_maxwidth - 80;
            thdr_cell5.Text = cJTApplicationText.GetUserMessage("REGAV");
            tbl_hdr_row2.Cells.Add(thdr_cell5);

            tbl_data.Rows.Add(tbl_hdr_row2);

            DetailBand rep_det_det = new DevExpress.XtraReports.UI.DetailBand();
            rep_det_det.Name = "Detail";
            rep_det_det.Height = 10;
            rep_det_det.KeepTogether = true;
            rep_det.Bands.Add(rep_det_det);

            cJTXRTableRow tbl_row2 = new cJTXRTableRow();
            tbl_row2.Size = new System.Drawing.Size(i_maxwidth, 25);
            tbl_row2.Location = new System.Drawing.Point(0, 0);

            cJTXRTableCell cell2 = new cJTXRTableCell();
            cell2.Top = 0;
            cell2.Left = 10;
            cell2.Size = new System.Drawing.Size(80, 20);
            cell2.CanGrow = true;
            cell2.CanShrink = true;
            cell2.DataBindings.Add("Text", ds_object, s_tab + ".avlest_dato");
            cell2.DataBindings[0].FormatString = "{0:dd.MM.yyyy}";
            tbl_row2.Cells.Add(cell2);

            cJTXRTableCell cell3 = new cJTXRTableCell();
            cell3.Top = 0;
            cell3.Left = 90;
            cell3.Size = new System.Drawing.Size(100, 20);
            cell3.CanGrow = true;
            cell3.CanShrink = true;
            cell3.DataBindings.Add("Text", ds_object, s_tab + ".verdi");
            // The value cell gets a stand-alone DSP control keyed "TILST_AVL", so the grid support
            // translates the reading value into its display text.
            cControl tmpcontr = new cControl();
            tmpcontr.FieldType = "DSP";
            tmpcontr.FieldName = "dsp_verdi";
            tmpcontr.DSPSQL = "TILST_AVL";
            cell3.Tag = tmpcontr;
            cell3.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.datacell_BeforePrint);
            tbl_row2.Cells.Add(cell3);

            cJTXRTableCell cell4 = new cJTXRTableCell();
            cell4.Top = 0;
            cell4.Left = 200;
            cell4.Size = new System.Drawing.Size(i_maxwidth - 210 - 90, 20);
            cell4.CanGrow = true;
            cell4.CanShrink = true;
            cell4.DataBindings.Add("Text", ds_object, s_tab + ".verdi_tekst");
            tbl_row2.Cells.Add(cell4);

            cJTXRTableCell cell5 = new cJTXRTableCell();
            cell5.Top = 0;
            cell5.Left = i_maxwidth - 80;
            cell5.Size = new System.Drawing.Size(80, 20);
            cell5.CanGrow = true;
            cell5.CanShrink = true;
            cell5.DataBindings.Add("Text", ds_object, s_tab + ".avlest_av");
            tbl_row2.Cells.Add(cell5);

            cJTXRTableData tbl_data2 = new cJTXRTableData(false);
            tbl_data2.Size = new System.Drawing.Size(i_maxwidth, 25);
            tbl_data2.Top = 10;
            tbl_data2.Left = 0;
            rep_det_det.Controls.Add(tbl_data2);

            //footer part
            GroupFooterBand rep_det_ftr = new GroupFooterBand();
            cJTXRLine rline = new cJTXRLine();
            rline.Width = i_maxwidth;
            rep_det_ftr.Controls.Add(rline);
            rep_det_ftr.Height = 10;
            rep_det.Bands.Add(rep_det_ftr);

            tbl_row2.Height = 25;
            tbl_data2.Rows.Add(tbl_row2);

            DetailReportInfo thedetailreport = new DetailReportInfo();
            thedetailreport.bandtype = "Detail";
            thedetailreport.detailreport = rep_det;
            a_detailreportbands.Add(thedetailreport);
            newbandneeded = true;
        }
    }
    /// <summary>
    /// Non-integer text is left as is. Otherwise the number is kept in Tag for
    /// valuecell_BeforePrint, and the text becomes the prompt from t136tekn_type (category 'C') or
    /// std_taskproc_det. Errors are ignored and the number stays visible.
    /// </summary>
    private void promptcell_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {
        string s_message = "OK";
        try
        {
            string s_description = "";
            if (cFunctions.IsIntegerNumber(((XRTableCell)sender).Text))
            {
                ((XRTableCell)sender).Tag = ((XRTableCell)sender).Text;
            }
            else
            {
                return;
            }
            string s_sql = "";
            if (s_detdatacodetable == "t136tekn_type")
            {
                s_sql = "select ledetekst_" + cStartData.LangSuffix + " from t136tekn_type where kategori = 'C' and utstyr_k = '" + SqlText(s_objproptype) +
                    "' and tek_nr = " + ((XRTableCell)sender).Text;
                s_message = activeconn.GetText(s_sql, ref s_description);
                if (s_message != "OK") throw new cDBException(s_message);

            }
            else
            {
                s_sql = "select description_" + cStartData.LangSuffix + " from std_taskproc_det where taskproc_code = '" + SqlText(s_objproptype) +
                    "' and isyindex = " + ((XRTableCell)sender).Text;
                s_message = activeconn.GetText(s_sql, ref s_description);
                if (s_message != "OK") throw new cDBException(s_message);
            }
            ((XRTableCell)sender).Text = s_description;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Currency values get two decimals, and currency and number cells right alignment. A
    /// FieldCalculate of "sum" (any case) prefixes "Sum: ", e.g. "1234.5" prints as "Sum: 1,234.50"
    /// under an en-US culture.
    /// </summary>
    private void footercell_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {
        XRTableCell cell = (XRTableCell)sender;
        string s_value = ((XRTableCell)sender).Text;

        cControl tempOP = null;
        if (cell != null)
        {
            string s;
            s = cell.Text;
            tempOP = (cControl)cell.Tag;
            if (tempOP != null)
            {
                if (tempOP.FieldType == "CURRENCY")
                {
                    if (s.ToString().Length > 0)
                    {
                        s_value = String.Format("{0:n2}", Convert.ToDouble(s));
                    }
                    ((XRTableCell)sender).StylePriority.UseTextAlignment = false;
                    ((XRTableCell)sender).TextAlignment = TextAlignment.MiddleRight;
                }
                else if (tempOP.FieldType == "NUMBER")
                {
                    ((XRTableCell)sender).StylePriority.UseTextAlignment = false;
                    ((XRTableCell)sender).TextAlignment = TextAlignment.MiddleRight;
                }
            }
        }
        if (tempOP != null && tempOP.FieldCalculate != null && tempOP.FieldCalculate.Length > 0)
        {
            if (tempOP.FieldCalculate.ToLower() == "sum")
            {
                s_value = "Sum: " + s_value;
            }
        }
        ((XRTableCell)sender).Text = s_value;
    }
    /// <summary>
    /// Dispatches one layout row by its field type. i_ypos is the caller's running height, advanced
    /// by group boxes and panels. det_contr is the enclosing box, or null to place on the band
    /// through AddDetail. Each field's errors are shown and swallowed, so one bad row does not stop
    /// the rest.
    /// </summary>
    private void CreateOneField(cJTFormObjectProperties fieldpos,
        ref int i_ypos, XRPanel det_contr, bool b_readonly, bool b_adjsize, string s_specificVar, ref bool b_rtfgrp,
        int yoffset)
    {
        i_tabindex++;
        bool b_databindpos = false;

        string s_tab = "";
        bool b_hasfont = false;
        Font fd = null;
        Color grpcolor = Color.Cornsilk;
        try
        {
            // The group label offset is added straight into fieldpos, so children of a labelled
            // box move down 20.
            fieldpos.YPosData = fieldpos.YPosData + yoffset;
            fieldpos.YPosLabel = fieldpos.YPosLabel + yoffset;

            // A field without its own table uses the panel's table for bindings and cControl tags.
            if (fieldpos.TableName.Length > 0)
            {
                s_tab = fieldpos.TableName;
            }
            else
            {
                s_tab = s_tablename;
            }
            if (fieldpos.FieldFont != null && fieldpos.FieldFont.Length > 0)
            {
                b_hasfont = true;
                fd = GetFieldFont(fieldpos.FieldFont);
            }
            else
            {
                b_hasfont = false;
            }

            if (fieldpos.FieldType.StartsWith("GROUP") || fieldpos.FieldType.StartsWith("STDGROUP")
                || fieldpos.FieldType.StartsWith("VARGROUP"))
            {
                // The renamed name is what CreateDetailFields uses as the tab-page filter for this
                // group's child rows.
                if (fieldpos.FieldName == "GRP_MAINEQISY")
                {
                    fieldpos.FieldName = "GRP_MAINEQREP";
                }

                if (fieldpos.FieldType.IndexOf("_PB") > -1)
                {
                    this.AddDetail(new XRPageBreak());
                }
                bool b_showbox = true;
                // A group whose data field is empty on the object is skipped together with all of
                // its children.
                if (pan_dataobject != null)
                {
                    if (!pan_dataobject.DataFieldNotEmpty("", fieldpos.FieldName))
                    {
                        b_showbox = false;
                    }
                }
                if (b_showbox)
                {
                    cRepGroupBox fboxi = new cRepGroupBox(fieldpos.CellWidth, fieldpos.FieldText);
                    fboxi.KeepTogether = true;
                    fboxi.CanGrow = true;
                    fboxi.CanShrink = true;
                    if (b_hasfont)
                    {
                        fboxi.Font = fd;
                    }
                    fboxi.Text = fieldpos.FieldText;
                    fboxi.Name = fieldpos.FieldName;
                    fboxi.Width = fieldpos.CellWidth;
                    fboxi.Height = 10;
                    // Boxes that start right of x 20 and would overflow are moved to x 10.
                    // Example: CellX 400, width 300, max 600 gives 700 > 600, so Left becomes 10.
                    if (fieldpos.CellX > 20 && fieldpos.CellWidth + fieldpos.CellX > i_maxwidth)
                    {
                        fboxi.Left = 10;
                        fboxi.Top = i_ypos + 10;
                    }
                    else
                    {
                        fboxi.Left = fieldpos.CellX;
                        fboxi.Top = i_ypos + 10;
                    }

                    i_ypos = fboxi.Top + fboxi.Height;

                    bool b_goOn = true;
                    // With exactly one job history row, GRP_SJA is skipped unless its sja value is
                    // "J".
                    if (fieldpos.FieldName == "GRP_SJA")
                    {
                        if (ds_object.Tables["t24jobb_historikk"] != null)
                        {
                            if (ds_object.Tables["t24jobb_historikk"].Rows.Count == 1)
                            {
                                if (ds_object.Tables["t24jobb_historikk"].Rows[0]["sja"].ToString() != "J")
                                {
                                    b_goOn = false;
                                }
                            }
                        }
                    }
                    // With one job history row, GRP_FORRIGE prints only when js_objectid is set
                    // and jobbspes_k is none of the five listed codes.
                    if (fieldpos.FieldName == "GRP_FORRIGE")
                    {
                        if (ds_object.Tables["t24jobb_historikk"] != null)
                        {
                            if (ds_object.Tables["t24jobb_historikk"].Rows.Count == 1)
                            {
                                string s_jsid = JTLib.cFunctions.ObjectIdToString(ds_object.Tables["t24jobb_historikk"].Rows[0]["js_objectid"]);
                                string s_jobbspesk = ds_object.Tables["t24jobb_historikk"].Rows[0]["jobbspes_k"].ToString();
                                if (s_jsid.Length > 0 && s_jobbspesk != "++" && s_jobbspesk != "**" && s_jobbspesk != "??" && s_jobbspesk != "§*" && s_jobbspesk != "§?")
                                    b_goOn = true;
                                else b_goOn = false;
                            }
                        }

                    }
                    // Reset per group; an RTFEDIT child sets it true through the ref chain,
                    // marking a group that holds rich text.
                    b_rtfgrp = false;
                    bool b_eqmgroup = false;
                    if (b_goOn)
                    {
                        int i_fielddeltay = 0;
                        int i_datalabpos = 0;
                        if (fboxi.LabelExist)
                        {
                            i_datalabpos = 20;
                        }
                        // Children come from rows whose tab page equals the group name. GROUP uses
                        // the panel variant, VARGROUP the original variant passed down from
                        // VARMAIN, and STDGROUP the list type.
                        if (fieldpos.FieldType.StartsWith("GROUP"))
                        {
                            CreateDetailFields(fboxi, ref i_fielddeltay, true, "", fieldpos.FieldName,
                                fieldpos.PanelUser, fieldpos.PanelCategory, fieldpos.PanelVariant, b_readonly, null, ref b_rtfgrp, i_datalabpos);
                        }
                        else if (fieldpos.FieldType.StartsWith("VARGROUP"))
                        {
                            CreateDetailFields(fboxi, ref i_fielddeltay, true, "", fieldpos.FieldName,
                                fieldpos.PanelUser, fieldpos.PanelCategory, s_specificVar, b_readonly, null, ref b_rtfgrp, i_datalabpos);
                        }
                        else
                        {
                            string s_listgridtype = fieldpos.ListType;
                            CreateDetailFields(fboxi, ref i_fielddeltay, true, "", fieldpos.FieldName,
                                fieldpos.PanelUser, fieldpos.PanelCategory, s_listgridtype, b_readonly, null, ref b_rtfgrp, i_datalabpos);
                        }
                        // The box height becomes the height its children accumulated.
                        fboxi.Height = i_fielddeltay;
                    }
                    
                    // Equipment groups drop the object label and value controls and put a rich
                    // text OBJID_EQ in their place. rtf_eq_BeforePrint fills it from
                    // SetEquipmentFields. Other children, except the box label, move down 20.
                    if (fieldpos.FieldName.StartsWith("GRP_MAINEQ"))
                    {
                        XRControl xr1 = null;
                        cJTXRText xr2 = null;
                        foreach (XRControl xr in fboxi.Controls)
                        {
                            if (xr.Name == "LAB_OBJID" || xr.Name == "LAB_PARENT_OBJID")
                            {
                                xr1 = xr;
                                s_labuts = xr1.Text.Replace(":", "");
                            }
                            else if (xr.Name == "OBJID" || xr.Name == "PARENT_OBJID")
                            {
                                xr2 = (cJTXRText)xr;
                            }
                            else if(xr.Name != "Label")
                            {
                                xr.Top = xr.Top + 20;
                            }
                        }
                        if (xr1 != null)
                        {
                            fboxi.Controls.Remove(xr1);
                        }
                        cJTXRRichText rtf_text = new cJTXRRichText();
                        if (xr2 != null)
                        {
                            fboxi.Controls.Remove(xr2);
                            rtf_text.Location = xr2.Location;
                            rtf_text.Size = xr2.Size;
                        }
                        else
                        {
                            rtf_text.Location = new System.Drawing.Point(140, 55);
                            rtf_text.Size = new System.Drawing.Size(445, 30);
                        }
                        fboxi.Controls.Add(rtf_text);

                        rtf_text.Name = "OBJID_EQ";
                        if (xr1 != null)
                        {
                            rtf_text.Left = xr1.Left;
                            rtf_text.Width = 595 - xr1.Left;
                        }
                        else
                        {
                            rtf_text.Left = 10;
                            rtf_text.Width = 585;
                        }
                        rtf_text.Padding = new PaddingInfo(0, 0, 0, 20);
                        b_eqmgroup = true;
                        rtf_text.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.rtf_eq_BeforePrint);
                    }
                    // A group holding just its label and one rich text is flattened. A heading
                    // line and the rich text go directly on the band or box, and
                    // jt_rtf_text_BeforePrint can suppress both when no text exists. Controls[1]
                    // must be that rich text.
                    if (b_rtfgrp && fboxi.Controls.Count == 2)
                    {
                        cJTXRLine lineFirst = new cJTXRLine();
                        if (b_hasfont)
                        {
                            lineFirst.Font = fd;
                        }
                        lineFirst.Left = fboxi.Left;
                        lineFirst.Top = fboxi.Top;
                        lineFirst.Width = fboxi.Width;
                        lineFirst.Name = "label_rtf";

                        // For GRP_ARB the heading is the field text for job variants starting "JS"
                        // and longer than three characters, otherwise the DESCWO2 message. With no
                        // history row the field text is used.
                        if (fieldpos.FieldName == "GRP_ARB")
                        {
                            if (ds_object != null && ds_object.Tables["t24jobb_historikk"] != null && ds_object.Tables["t24jobb_historikk"].Rows.Count > 0)
                            {
                                DataRow hdrw = ds_object.Tables["t24jobb_historikk"].Rows[0];
                                string s_variant = cFunctions.GetJobVariant(hdrw["kategori"].ToString(), hdrw["jobbspes_k"].ToString(), hdrw["status_k"].ToString(), "");
                                if (s_variant.Substring(0, 2) == "JS" && s_variant.Length > 3)
                                {
                                    lineFirst.Text = fieldpos.FieldText;
                                }
                                else
                                {
                                    lineFirst.Text = cJTApplicationText.GetUserMessage("DESCWO2");
                                }
                            }
                            else
                            {
                                lineFirst.Text = fieldpos.FieldText;
                            }
                        }
                        else if (fieldpos.FieldName == "GRP_ARBJS")
                        {
                            if (ds_object.Tables["t24jobb_historikk"] != null)
                            {
                                if (ds_object.Tables["t24jobb_historikk"].Rows.Count == 1)
                                {
                                    if (ds_object.Tables["t24jobb_historikk"].Rows[0]["bestilling"].ToString() == "B")
                                    {
                                        lineFirst.Text = cJTApplicationText.GetUserMessage("DESCORDER2");
                                    }
                                    else
                                    {
                                        lineFirst.Text = fieldpos.FieldText;
                                    }
                                }
                                else
                                {
                                    lineFirst.Text = fieldpos.FieldText;
                                }
                            }
                            else
                            {
                                lineFirst.Text = fieldpos.FieldText;
                            }
                        }
                        else
                        {
                            lineFirst.Text = fieldpos.FieldText;
                        }
                        // The line's print goes through jt_rtf_text_BeforePrint; its label_rtf
                        // case casts the line's Tag to the rich text control.
                        lineFirst.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.lab_detfield_BeforePrint);

                        XRControl labelReport = fboxi.Controls[0];
                        cJTXRRichText labelData = (cJTXRRichText)fboxi.Controls[1];

                        labelData.Left = fboxi.Left;
                        labelData.Top = fboxi.Top + 20;
                        i_ypos = fboxi.Top + 50;

                        labelData.RTFLabel = lineFirst;
                        fboxi.Controls.Remove(labelData);
                        fboxi.Controls.Remove(labelReport);
                        // On the band the pair is placed 20 apart through AddDetail's gap, so the
                        // heading sits above the text.
                        if (det_contr != null)
                        {
                            det_contr.Controls.Add(lineFirst);
                            det_contr.Controls.Add(labelData);
                        }
                        else
                        {
                            this.AddDetail(lineFirst, 20);
                            this.AddDetail(labelData, 20);
                        }
                    }
                    else
                    {
                        if (b_goOn)
                        {
                            if (det_contr != null)
                            {
                                det_contr.Controls.Add(fboxi);
                            }
                            else
                            {
                                this.AddDetail(fboxi);
                            }
                            // A box with only label and one field, and not an equipment group, is
                            // cancelled at print when that field is empty (see
                            // grp_box_BeforePrint).
                            if (fboxi.Controls.Count == 2 && !b_eqmgroup)
                            {
                                fboxi.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.grp_box_BeforePrint);
                            }
                        }
                    }
                }
            }
            else if (fieldpos.FieldType == "SUBFORM")
            {

                // A sub form builds a nested panel from its node and the same data object. Its
                // band goes into a new DetailReportBand bound to the sub table, followed by the
                // nested panel's own bands, so the caller sees one flat list.
                cNodeType subformnt = cDetPanel.GetSubFormNode(fieldpos.FieldName, s_panobjid);

                cReportDetPanel detpanel = new cReportDetPanel(activeconn, s_formmode, subformnt.ObjectCategory, subformnt.NodeLevel.ToString(),
                    subformnt.ObjectCatType, fieldpos.TableName, pan_dataobject, false, subformnt.NodeCode, "", s_objproptype, b_landscape, ht_userparams);
                    
                // When the nested panel's band holds no controls, neither it nor any band it built
                // is added.
                if (detpanel.Controls.Count > 0)
                {
                    DetailReportBand rep_det = new DevExpress.XtraReports.UI.DetailReportBand();

                    rep_det.Name = "DetailReportBand";
                    rep_det.KeepTogether = false;

                    rep_det.PrintOnEmptyDataSource = false;
                    rep_det.DataSource = ds_object;

                    DataRelation reldatarel;
                    reldatarel = ds_object.Relations["rel_" + fieldpos.TableName];
                    if (reldatarel != null)
                    {
                        rep_det.DataMember = reldatarel.RelationName;
                    }
                    else
                    {
                        rep_det.DataMember = fieldpos.TableName;
                    }
                    
                    detpanel.KeepTogether = false;
                    rep_det.Bands.Add(detpanel);

                    DetailReportInfo thedetailreport = new DetailReportInfo();
                    thedetailreport.bandtype = "Detail";
                    thedetailreport.detailreport = rep_det;
                    a_detailreportbands.Add(thedetailreport);

                    ArrayList alrep = detpanel.DetailReportBands;
                    if (alrep != null)
                    {
                        for (int irep = 0; irep < alrep.Count; irep++)
                        {
                            DetailReportInfo sr = (DetailReportInfo)alrep[irep];
                            a_detailreportbands.Add(sr);
                        }
                    }
                    newbandneeded = true;
                }
            }
            else if (fieldpos.FieldType == "PANEL")
            {
                // A panel is a box of fixed configured height. Its children are the rows whose tab
                // page and variant equal the panel name, under category "X".
                cRepGroupBox xrPnlForm = new cRepGroupBox(fieldpos.CellWidth, fieldpos.FieldText);
                xrPnlForm.CanGrow = true;
                if (b_hasfont)
                {
                    xrPnlForm.Font = fd;
                }
                xrPnlForm.Text = fieldpos.FieldText;
                xrPnlForm.Name = fieldpos.FieldName;
                xrPnlForm.Width = fieldpos.CellWidth;
                xrPnlForm.Height = fieldpos.CellHeight;
                if (fieldpos.CellX > 20 && fieldpos.CellWidth + fieldpos.CellX > i_maxwidth)
                {
                    xrPnlForm.Left = 10;
                    xrPnlForm.Top = i_ypos + 10;
                }
                else
                {
                    xrPnlForm.Left = fieldpos.CellX;
                    xrPnlForm.Top = i_ypos + 10;
                }

                i_ypos = xrPnlForm.Top + xrPnlForm.Height;

                int i_fielddeltay = 0;
                CreateDetailFields(xrPnlForm, ref i_fielddeltay, true, "", fieldpos.FieldName,
                    fieldpos.PanelUser, "X", fieldpos.FieldName, b_readonly);

                if (det_contr != null)
                {
                    det_contr.Controls.Add(xrPnlForm);
                }
                else
                {
                    this.AddDetail(xrPnlForm);
                }

            }
            else if (fieldpos.FieldType == "OBJECTPROPERTIES")
            {
                // Object properties print only when a property type was given to the constructor.
                if (s_objproptype.Length > 0)
                {
                    CreateProperties(fieldpos, false);
                }
            }
            else if (fieldpos.FieldType == "STDPROPERTIES")
            {
                CreateProperties(fieldpos, true);
            }
            else if (fieldpos.FieldType == "THUMBNAIL")
            {
                // A 100 by 75 thumbnail; UpdatePicture fills it according to its name, DOC_TYPE or
                // IMAGE_ID. When placed through AddDetail its Top is replaced by the running
                // position.
                this.pic_thb = new XRPictureBox();
                this.pic_thb.Left = fieldpos.CellX;
                this.pic_thb.Top = fieldpos.CellY;
                this.pic_thb.Name = fieldpos.FieldName;
                this.pic_thb.Width = 100;
                this.pic_thb.Height = 75;
                if (s_image_id != null)
                {
                    UpdatePicture();
                }
                if (det_contr != null)
                {
                    det_contr.Controls.Add(this.pic_thb);
                }
                else
                {
                    this.AddDetail(this.pic_thb);
                }
            }
            else if (fieldpos.FieldType == "HYPERLINK")
            {
            }
            else if (fieldpos.FieldType == "BUTTON")
            {
            }
            else if (fieldpos.FieldType.Length > 4 && fieldpos.FieldType.ToUpper().Substring(0, 5) == "LABEL")
            {
            }
            else if (fieldpos.FieldType.IndexOf("DETAIL") > -1 && s_panobjid != null)
            {
                // With the condition-readings option on, TILS_T_J prints the readings band instead
                // of its normal grid.
                if (fieldpos.FieldName == "TILS_T_J" && 
                    (ht_userparams != null && (ht_userparams.ContainsKey("RepPrintConditionReadings") &&
                    ht_userparams["RepPrintConditionReadings"].ToString().ToLower() == "true")))
                {
                    CreatePrevCondReadings(fieldpos);
                }
                else
                {
                    if (fieldpos.FieldType.IndexOf("_PB") > -1)
                    {
                        this.AddDetail(new XRPageBreak());
                    }

                    string s_readonly = null;

                    // The type suffix from position 7 becomes CreateGrid's parameter. Example:
                    // "DETAIL_SUM" (10 characters) gives "SUM" and a totals footer; a type of 8
                    // characters or fewer passes null.
                    if (fieldpos.FieldType.Length > 8)
                    {
                        s_readonly = fieldpos.FieldType.Substring(7);
                    }
                    bool b_goOn = true;
                    // Same rule as GRP_SJA: with one history row, GRID_SJA prints only when sja is
                    // "J".
                    if (fieldpos.FieldName == "GRID_SJA")
                    {
                        if (ds_object.Tables["t24jobb_historikk"] != null)
                        {
                            if (ds_object.Tables["t24jobb_historikk"].Rows.Count == 1)
                            {
                                if (ds_object.Tables["t24jobb_historikk"].Rows[0]["sja"].ToString() != "J")
                                {
                                    b_goOn = false;
                                }
                            }
                        }
                    }
                    if (b_goOn)
                    {
                        CreateGrid(fieldpos, fieldpos.ListType, s_readonly, true);
                    }
                }
            }
            else if (fieldpos.FieldType.IndexOf("GRID") > -1 && !fieldpos.FieldType.ToUpper().StartsWith("LISTGRID"))
            {
                // Plain grids go on this panel with a page header rather than in their own band.
                CreateGrid(fieldpos, fieldpos.ListType, null, false);
            }
            else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "LISTGRID")
            {
                // LISTGRID types get their own band and read "FOLDER" column rows.
                CreateGrid(fieldpos, fieldpos.ListType, null, true);
            }
            else if (fieldpos.FieldType.Length > 8 && fieldpos.FieldType.ToUpper().Substring(0, 9) == "DETREPORT")
            {
                // Registers a "Detail" entry whose detailreport is null and asks for a new band,
                // so readers of DetailReportBands receive a null band at this position.
                DetailReportInfo detailreport = new DetailReportInfo();
                detailreport.bandtype = "Detail";
                DetailReportBand rep_det = null;

                detailreport.detailreport = rep_det;
                a_detailreportbands.Add(detailreport);
                newbandneeded = true;
            }
            else if (fieldpos.FieldType.Length > 6 && fieldpos.FieldType.ToUpper().Substring(0, 7) == "RTFEDIT")
            {
                //Rich text
                b_rtfgrp = true;
                // The content is loaded at print time by rtf_text_BeforePrint from the cControl in
                // Tag. b_rtfgrp tells the enclosing group it holds rich text.
                cJTXRRichText rtf_text = new cJTXRRichText();
                rtf_text.KeepTogether = true;
                rtf_text.Name = fieldpos.FieldName;
                rtf_text.Left = fieldpos.XPosData;
                rtf_text.Top = fieldpos.YPosData;
                rtf_text.Width = fieldpos.WidthData;
                rtf_text.Height = 30;
                rtf_text.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.rtf_text_BeforePrint);

                rtf_text.Tag = new cControl(s_tab, fieldpos.FieldName, b_databindpos, fieldpos.FieldType,
                    fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL,
                    fieldpos.MandatoryField, fieldpos.UpdateAllowedField);


                if (b_databind)
                {
                    b_databindpos = true;
                }
                if (det_contr != null)
                {
                    det_contr.Controls.Add(rtf_text);
                }
                else
                {
                    this.AddDetail(rtf_text);
                }
                rtf_text = null;
            }
            else if (fieldpos.FieldType == "RTFDISPLAY")
            {
                //Rich text only display
                cJTXRRichText rtf_text = new cJTXRRichText();
                // Display-only rich text takes its content from the layout row's tooltip value; no
                // data is loaded at print.
                rtf_text.KeepTogether = true;
                rtf_text.Name = fieldpos.FieldName;
                rtf_text.Left = fieldpos.XPosData;
                rtf_text.Top = fieldpos.YPosData;
                rtf_text.Width = fieldpos.WidthData;
                rtf_text.Height = 30;

                rtf_text.Rtf = fieldpos.ToolTip;
                rtf_text.Tag = new cControl(s_tab, fieldpos.FieldName, b_databindpos, fieldpos.FieldType,
                    fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL,
                    fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                if (det_contr != null)
                {
                    det_contr.Controls.Add(rtf_text);
                }
                else
                {
                    this.AddDetail(rtf_text);
                }
                rtf_text = null;
            }

            else if (fieldpos.FieldType.Length > 5 && fieldpos.FieldType.ToUpper().Substring(0, 6) == "TEKST2")
            {
                // TEKST2 types print an optional label plus a multi-line text that can grow. The
                // text width is clipped to the page: XPosData 450 and width 200 with max 600 gives
                // 150.
                cJTXRLabel col1 = null;
                cJTXRText xrLabel1 = null;

                if (fieldpos.FieldText.Length > 0)
                {
                    col1 = new cJTXRLabel();
                    if (b_hasfont)
                    {
                        col1.Font = fd;
                    }
                    col1.Left = fieldpos.XPosLabel;
                    col1.Top = fieldpos.YPosLabel;
                    col1.Width = fieldpos.WidthLabel;
                    col1.Height = fieldpos.HeightLabel;
                    col1.JTText = fieldpos.FieldText + ":";
                    col1.Name = "lab_" + fieldpos.FieldName;

                    if (det_contr != null)
                    {
                        det_contr.Controls.Add(col1);
                    }
                    else
                    {
                        this.AddDetail(col1);
                    }
                }

                xrLabel1 = new cJTXRText();
                if (b_hasfont)
                {
                    xrLabel1.Font = fd;
                    // This read needs at least one row in the table; on an empty table it throws
                    // and the field is reported and skipped.
                    s_header = ds_object.Tables[s_tab].Rows[0][fieldpos.FieldName].ToString();
                }
                xrLabel1.Multiline = true;
                xrLabel1.CanGrow = true;
                xrLabel1.TextAlignment = TextAlignment.TopLeft;
                xrLabel1.Left = fieldpos.XPosData;
                xrLabel1.Top = fieldpos.YPosData;

                if (fieldpos.XPosData + fieldpos.WidthData > i_maxwidth)
                {
                    xrLabel1.Width = i_maxwidth - fieldpos.XPosData;
                }
                else
                {
                    xrLabel1.Width = fieldpos.WidthData;
                }
                xrLabel1.Height = fieldpos.HeightData;

                xrLabel1.Name = fieldpos.FieldName;
                if (b_databind)
                {
                    xrLabel1.DataBindings.Add("Text", ds_object, s_tab + "." + fieldpos.FieldName);
                    xrLabel1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_detfield_BeforePrint);
                    b_databindpos = true;
                }
                // Previous-execution and standard-text fields are also bound to objectid.
                // txb_detfield_BeforePrint replaces their text through the cJob object or the
                // standard text lookup.
                if (fieldpos.FieldName == "DSP_TEKST_FORRIGE" || fieldpos.FieldName == "DSP_STDTEXT"
                    || fieldpos.FieldName == "DSP_UTFORTAV_FORRIGE" || fieldpos.FieldName == "DSP_UTFORTDATO_FORRIGE")
                {
                    xrLabel1.DataBindings.Add("Text", ds_object, s_tab + ".objectid");
                    xrLabel1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_detfield_BeforePrint);
                    b_databindpos = true;
                }

                cControl tmpCont =
                new cControl(s_tab, fieldpos.FieldName, b_databindpos, fieldpos.FieldType,
                    fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL,
                    fieldpos.MandatoryField, fieldpos.UpdateAllowedField);

                xrLabel1.Tag = tmpCont;
                if (det_contr != null)
                {
                    det_contr.Controls.Add(xrLabel1);
                }
                else
                {
                    this.AddDetail(xrLabel1);
                }
                col1 = null;
                xrLabel1 = null;
                fieldpos = null;
            }
            else if (fieldpos.FieldType.ToUpper() == "HEADER" || fieldpos.FieldType.ToUpper() == "TEKST2_RO")
            {
                // A header prints one bound value on a transparent background, left aligned and
                // vertically centred.
                cJTXRText xrLabel1 = null;

                xrLabel1 = new cJTXRText();
                if (b_hasfont)
                {
                    xrLabel1.Font = fd;
                    s_header = ds_object.Tables[s_tab].Rows[0][fieldpos.FieldName].ToString();
                }
                xrLabel1.TextAlignment = TextAlignment.MiddleLeft;
                xrLabel1.Left = fieldpos.XPosData;
                xrLabel1.Top = fieldpos.YPosData;
                xrLabel1.Width = fieldpos.WidthData;
                xrLabel1.Height = fieldpos.HeightData;
                xrLabel1.Name = fieldpos.FieldName;
                xrLabel1.BackColor = Color.Transparent;
                if (b_databind)
                {
                    xrLabel1.DataBindings.Add("Text", ds_object, s_tab + "." + fieldpos.FieldName);
                    xrLabel1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_detfield_BeforePrint);
                    b_databindpos = true;
                }
                cControl tmpCont =
                new cControl(s_tab, fieldpos.FieldName, b_databindpos, fieldpos.FieldType,
                    fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL,
                    fieldpos.MandatoryField, fieldpos.UpdateAllowedField);

                xrLabel1.Tag = tmpCont;
                if (det_contr != null)
                {
                    det_contr.Controls.Add(xrLabel1);
                }
                else
                {
                    this.AddDetail(xrLabel1);
                }
                xrLabel1 = null;
                fieldpos = null;
            }

            else if (fieldpos.FieldType.ToUpper() == "INPUT")
            {
                XRLine inputline = null;
                cJTXRLabel col1 = null;
                if (fieldpos.FieldText.Length > 0)
                {
                    col1 = new cJTXRLabel();
                    if (b_hasfont)
                    {
                        col1.Font = fd;
                    }
                    col1.Left = fieldpos.XPosLabel;
                    col1.Top = fieldpos.YPosLabel;
                    col1.Width = fieldpos.WidthLabel;
                    col1.Name = "LAB_" + fieldpos.FieldName;

                    col1.JTText = fieldpos.FieldText + ":";
                    col1.KeepTogether = true;
                    if (det_contr != null)
                    {
                        det_contr.Controls.Add(col1);
                    }
                    else
                    {
                        this.AddDetail(col1);
                    }
                }

                inputline = new XRLine();
                inputline.LineStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                inputline.LineWidth = 2;
                inputline.Height = 10;
                inputline.Left = fieldpos.XPosData;
                inputline.Top = fieldpos.YPosData + 20;
                inputline.Width = fieldpos.WidthData;
                inputline.Name = fieldpos.FieldName;
                inputline.KeepTogether = true;
                if (col1 != null)
                {

                    // Heights are only equalised when label and line share a top, so the taller
                    // one sets both.
                    if (col1.Top == inputline.Top)
                    {
                        if (col1.Height > inputline.Height)
                        {
                            inputline.Height = col1.Height;
                        }
                        else
                        {
                            col1.Height = inputline.Height;
                        }
                    }
                }
                cControl tmpCont =
                    new cControl(s_tab, fieldpos.FieldName, b_databindpos, fieldpos.FieldType,
                        fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL,
                        fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                inputline.Tag = tmpCont;

                if (det_contr != null)
                {
                    det_contr.Controls.Add(inputline);
                }
                else
                {
                    this.AddDetail(inputline);
                }
                col1 = null;
                inputline = null;
                fieldpos = null;
            }
            else if (fieldpos.FieldType.ToUpper() == "REPORTFIELD")
            {
                cJTXRLabel col1 = null;

                if (fieldpos.FieldText.Length > 0)
                {
                    col1 = new cJTXRLabel();
                    if (b_hasfont)
                    {
                        col1.Font = fd;
                    }
                    col1.Left = fieldpos.XPosLabel;
                    col1.Top = fieldpos.YPosLabel;
                    col1.Width = fieldpos.WidthLabel;
                    col1.Name = "LAB_" + fieldpos.FieldName;

                    col1.JTText = fieldpos.FieldText + ":";
                    col1.KeepTogether = true;
                    if (det_contr != null)
                    {
                        det_contr.Controls.Add(col1);
                    }
                    else
                    {
                        this.AddDetail(col1);
                    }
                }
                // NO_PAGES prints the total page count: format "{1}" takes the second value of the
                // number-of-total pair. The control is also collected in ReportFields.
                if (fieldpos.ValidateType == "NO_PAGES")
                {
                    XRPageInfo curpage = new XRPageInfo();
                    curpage.PageInfo = PageInfo.NumberOfTotal;
                    curpage.Format = "{1}";
                    curpage.Left = fieldpos.XPosData;
                    curpage.Top = fieldpos.YPosData;
                    curpage.Width = fieldpos.WidthData;
                    curpage.Name = fieldpos.FieldName;
                    curpage.KeepTogether = true;

                    if (col1 != null)
                    {

                        if (col1.Top == curpage.Top)
                        {
                            if (col1.Height > curpage.Height)
                            {
                                curpage.Height = col1.Height;
                            }
                            else
                            {
                                col1.Height = curpage.Height;
                            }
                        }
                    }
                    cControl tmpCont =
                        new cControl(s_tab, fieldpos.FieldName, b_databindpos, fieldpos.FieldType,
                            fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                    curpage.Tag = tmpCont;

                    if (det_contr != null)
                    {
                        det_contr.Controls.Add(curpage);
                    }
                    else
                    {
                        this.AddDetail(curpage);
                    }
                    if (al_reportfields == null)
                    {
                        al_reportfields = new ArrayList();
                    }
                    al_reportfields.Add(curpage);
                    curpage = null;
                }
                col1 = null;
                fieldpos = null;
            }
            else
            {
                // Any other type prints a label and a bound text, with heights equalised when they
                // share a top.
                cJTXRText xrLabel1 = null;
                cJTXRLabel col1 = null;

                if (fieldpos.FieldText.Length > 0)
                {
                    col1 = new cJTXRLabel();
                    if (b_hasfont)
                    {
                        col1.Font = fd;
                    }
                    col1.Left = fieldpos.XPosLabel;
                    col1.Top = fieldpos.YPosLabel;
                    col1.Width = fieldpos.WidthLabel;
                    col1.Name = "LAB_" + fieldpos.FieldName;
                    col1.JTText = fieldpos.FieldText + ":";
                    col1.KeepTogether = true;
                    if (det_contr != null)
                    {
                        det_contr.Controls.Add(col1);
                    }
                    else
                    {
                        this.AddDetail(col1);
                    }
                }

                xrLabel1 = new cJTXRText();
                if (b_hasfont)
                {
                    xrLabel1.Font = fd;
                    s_header = ds_object.Tables[s_tab].Rows[0][fieldpos.FieldName].ToString();
                }
                xrLabel1.Left = fieldpos.XPosData;
                xrLabel1.Top = fieldpos.YPosData;
                xrLabel1.Width = fieldpos.WidthData;
                xrLabel1.Name = fieldpos.FieldName;
                xrLabel1.KeepTogether = true;
                if (col1 != null)
                {

                    if (col1.Top == xrLabel1.Top)
                    {
                        if (col1.Height > xrLabel1.Height)
                        {
                            xrLabel1.Height = col1.Height;
                        }
                        else
                        {
                            col1.Height = xrLabel1.Height;
                        }
                    }
                }
                if (b_databind)
                {
                    xrLabel1.DataBindings.Add("Text", ds_object, s_tab + "." + fieldpos.FieldName);
                    xrLabel1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_detfield_BeforePrint);
                    b_databindpos = true;
                    // Date types show day.month.year; "DATO_TIME" adds the short time. Example: a
                    // value on 5 March gives "05.03.yyyy" plus e.g. "14:30" in a 24-hour culture.
                    if (fieldpos.FieldType.IndexOf("DATO") == 0)
                    {
                        if(fieldpos.FieldType == "DATO_TIME")
                        {
                            xrLabel1.DataBindings[0].FormatString = "{0:dd.MM.yyyy} {0:t}";
                        }
                        else
                        {
                            xrLabel1.DataBindings[0].FormatString = "{0:dd.MM.yyyy}";
                        }
                    }

                }
                if (fieldpos.FieldType == "INPUT")
                {
                    xrLabel1.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                }
                cControl tmpCont =
                    new cControl(s_tab, fieldpos.FieldName, b_databindpos, fieldpos.FieldType,
                        fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL,
                        fieldpos.MandatoryField, fieldpos.UpdateAllowedField);

                xrLabel1.Tag = tmpCont;
                if (det_contr != null)
                {
                    det_contr.Controls.Add(xrLabel1);
                }
                else
                {
                    this.AddDetail(xrLabel1);
                }
                col1 = null;
                xrLabel1 = null;
                fieldpos = null;
            }
        }
        catch (JTDBConn.cDBException ex)
        {
            JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
        }
        catch (Exception ex)
        {
            JTUserMessage.cUserMessage.ExceptionHandling(ex);
        }
    }

    /// <summary>
    /// Update picture, used to set graphics when generating report
    /// </summary>
    public void UpdatePicture()
    {
            // DOC_TYPE shows the icon for the first document's file name. IMAGE_ID loads the
            // stored thumbnail, or a fixed image when the id is "0". Anything else, or a missing
            // source, clears the image.
            if (pic_thb != null)
            {
                Image tp = null;
                if (pic_thb.Name == "DOC_TYPE")
                {
                    if (ds_object != null && ds_object.Tables["t110dok_dokument"] != null)
                    {
                        if (ds_object.Tables["t110dok_dokument"].Rows.Count > 0)
                        {
                            string s_filename =
                            ds_object.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString();
                            if (s_filename.Length > 0)
                            {
                                string s_icon = cDocument.GetFileIcon(s_filename);
                                tp = cLanviZo.GetJTImage(s_icon);
                            }
                        }
                    }
                }
                else if (pic_thb.Name == "IMAGE_ID")
                {
                    if (s_image_id != null)
                    {
                        if (s_image_id.Length > 0 && s_image_id != "0")
                        {
                            tp = cImages.GetThbForListFromDB(activeconn, s_image_id);
                        }
                        else if (s_image_id.Length > 0 && s_image_id == "0")
                        {
                            if (pic_thb.Name == "IMAGE_ID")
                            {
                                tp = cLanviZo.GetJTImage("ImageSerieF_big");
                            }
                        }
                    }
                }
                if (tp != null)
                {
                    pic_thb.Image = tp;
                }
                else
                {
                    pic_thb.Image = null;
                }
            }
    }

    /// <summary>
    /// Set multiligne label before print
    /// </summary>
    private void lab_detfield_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {
        // Label lines route to the shared rich text handler, which finds the text through the
        // line's Tag.
        jt_rtf_text_BeforePrint(sender, e);
    }
    /// <summary>
    /// Set group box label before print
    /// </summary>
    private void grp_box_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {
        // Cancels printing the whole box when no control whose name does not start with "LAB" has
        // text. DSP_TEKST_FORRIGE always keeps the box. Example: controls LAB_X and X with X empty
        // makes the box vanish.
        cRepGroupBox grboxx = (cRepGroupBox)sender;

        bool b_goOn = false;
        foreach (XRControl grcon in grboxx.Controls)
        {
            if (grcon.Name.ToUpper().IndexOf("LAB") != 0 && grcon.Text.Length > 0)
            {
                b_goOn = true;
            }
            if (grcon.Name == "DSP_TEKST_FORRIGE")
            {
                b_goOn = true;
            }
        }
        if (!b_goOn)
        {
            e.Cancel = true;
        }
    }
    /// <summary>
    /// Set rich text label before print
    /// </summary>
    private void rtf_disp_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {
        // Builds the display text from the data object through cCommonSQL and writes it into the
        // control as RTF.
        cControl tmpCont =
            (cControl)((cJTXRRichText)sender).Tag;
        string rtfval = cCommonSQL.CreateRTFDisplayText(activeconn, ref ds_object, tmpCont);
        ((cJTXRRichText)sender).Rtf = rtfval;

    }

    /// <summary>
    /// Set rich text label before print
    /// </summary>
    private void rtf_eq_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {
        // Recomputed for each print from the first row of the panel table; see SetEquipmentFields.
        string rtfval = SetEquipmentFields();
        ((cJTXRRichText)sender).Rtf = rtfval;

    }

    /// <summary>
    /// Finds the record being printed and the grid support for this cell, then turns the raw value
    /// into display text according to the cControl field type in Tag.
    /// </summary>
    private void datacell_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {

        XRTableCell cell = (XRTableCell)sender;
        string s_value = ((XRTableCell)sender).Text;

        cControl tmpCont = null;
        if (cell != null)
        {
            DataRowView drv = null;
            cJTGridSupport grds = null;

            int thisds_index = -1;

            // Cells inside generated bands (all named "DetailReportBand") read the row and grid
            // support from that band. Cells on this panel use the report's current row and this
            // panel's Tag.
            if (((XRControl)((cJTXRTableCell)cell).Row.Table.Parent).Report.Name == "DetailReportBand")
            {
                thisds_index = ((DetailReportBand)((XRControl)((cJTXRTableCell)cell).Row.Table.Parent).Report).CurrentRowIndex;
                drv = (DataRowView)((DetailReportBand)((XRControl)((cJTXRTableCell)cell).Row.Table.Parent).Report).GetCurrentRow();

                grds = (cJTGridSupport)((DetailReportBand)((XRControl)((cJTXRTableCell)cell).Row.Table.Parent).Report).Tag;
            }
            else
            {
                thisds_index = this.Report.CurrentRowIndex;
                drv = (DataRowView)this.Report.GetCurrentRow();

                grds = (cJTGridSupport)Tag;
            }

            if (drv != null && grds != null)
            {
                DataRow drw = drv.Row;
                // Risk rows are coloured against the category limits. Example: accepted 4 and
                // unaccepted 9 give risk 3 green, 6 yellow and 9 red; an empty risk stays
                // uncoloured.
                if (drw.Table.TableName.ToLower() == "t166rcm_risiko")
                {
                    int i_unaccept = cFunctions.ObjectIdToInt(cAnalysis.UnAcceptedRisk(activeconn, s_pancategory));
                    int i_accept = cFunctions.ObjectIdToInt(cAnalysis.AcceptedRisk(activeconn, s_pancategory));


                    if (drw["risiko"].ToString().Length > 0)
                    {
                        int i_risk = cFunctions.ObjectIdToInt(drw["risiko"]);
                        if (i_risk > i_accept)
                        {
                            if (i_risk >= i_unaccept)
                            {
                                cell.BackColor = Color.Red;
                            }
                            else
                            {
                                cell.BackColor = Color.Yellow;
                            }
                        }
                        else
                        {
                            cell.BackColor = Color.LightGreen;
                        }
                    }

                }

                string s = ((XRTableCell)sender).Text;
                tmpCont = (cControl)((XRTableCell)sender).Tag;
                if (tmpCont != null)
                {
                    // Display, code-display and formatted types take their value from the grid
                    // support for the current row.
                    if (tmpCont.FieldType.IndexOf("KODE_DSP") == 0 ||
                        tmpCont.FieldType.IndexOf("DSP") == 0 ||
                        tmpCont.FieldType.IndexOf("TEKST_FORMATTED") > -1)
                    {
                        object objval = grds.datacell_BeforePrint(tmpCont, drw);
                        // "_CUR" found past position 1 formats the value with two decimals and
                        // right alignment; an empty value is only aligned.
                        if (tmpCont.FieldType.IndexOf("_CUR") > 1)
                        {
                            if (objval.ToString().Length > 0)
                            {
                                objval = String.Format("{0:n2}", Convert.ToDouble(objval));
                            }
                            ((XRTableCell)sender).StylePriority.UseTextAlignment = false;
                            ((XRTableCell)sender).TextAlignment = TextAlignment.MiddleRight;
                        }

                        if (tmpCont.FieldType.IndexOf("DSP_IMAGE") == 0)
                        {
                            if (((XRTableCell)sender).Controls.Count > 0)
                            {
                                // objval is compared by reference with string.Empty, so only a
                                // non-empty result is cast to Image.
                                if (objval != null && objval != (object)string.Empty)
                                {
                                    Image im_val = (Image)objval;
                                    cJTXRPictureBox pic = (cJTXRPictureBox)((XRTableCell)sender).Controls[0];
                                    pic.Sizing = ImageSizeMode.ZoomImage;
                                    pic.Image = im_val;
                                }
                            }
                        }
                        else
                        {
                            s_value = objval.ToString();
                        }
                    }
                    else if (tmpCont.FieldType == "INPUT")
                    {
                        // Input fields print blank so they can be filled in by hand.
                        s_value = "";
                    }
                    else if (tmpCont.FieldType == "RTFBOX")
                    {
                        if (((XRTableCell)sender).Controls.Count > 0)
                        {
                            cJTXRRichText rtf_text = (cJTXRRichText)((XRTableCell)sender).Controls[0];
                            GetOneRTFFieldData(ref rtf_text, thisds_index);
                        }
                    }
                    else if (tmpCont.FieldType.IndexOf("COMBOBOX") > -1)
                    {
                        // Foreign-key, property-type and DSP combos show the description validated
                        // from the code; an empty code leaves the text empty.
                        if (tmpCont.ControlValidateType == "FK" || tmpCont.ControlValidateType == "PROPTYPE" || tmpCont.ControlValidateType == "DSP")
                        {
                            string s_description = "";

                            if (s != null && s.Length > 0)
                            {
                                cCodeDescription codedesc = new cCodeDescription(activeconn);
                                codedesc.ValidateCode(tmpCont.ControlValidateType, tmpCont.ControlValidate, "0", s, ref s_description);
                                s_value = s_description;
                            }
                        }
                        else if (tmpCont.ControlLOVType == "LISTBOX")
                        {
                            // For a "select" list the lookup column is the word after "select".
                            // Example: "select kode, navn_lang from x order by kode" loses its
                            // order clause, gets " where kode = 'v'" appended, and "_lang" becomes
                            // "_en"; the text is column 1 of the first row.
                            if (tmpCont.ControlLOV.ToLower().IndexOf("select") == 0)
                            {
                                if (tmpCont.ControlLOV.ToLower().IndexOf("select distinct") == -1)
                                {
                                    string s_sql = tmpCont.ControlLOV;

                                    s_sql = cJTGetDataLists.ParseSelectStmt(drw, null, s_sql, "");

                                    if (s_sql.ToLower().IndexOf("order by") > -1)
                                    {
                                        s_sql = s_sql.Substring(0, s_sql.ToLower().IndexOf("order by"));
                                    }
                                    //Get lookup column
                                    int i_comma_1 = s_sql.IndexOf(" ");
                                    int i_comma_2 = s_sql.IndexOf(" ", i_comma_1 + 1);
                                    string s_column = s_sql.Substring(i_comma_1 + 1, i_comma_2 - i_comma_1 - 1);
                                    s_column = s_column.Replace(",", "");

                                    if (s_sql.ToLower().IndexOf("where") > -1)
                                    {
                                        s_sql = s_sql + " and " + s_column + " = '" + SqlText(s) + "'";
                                    }
                                    else
                                    {
                                        s_sql = s_sql + " where " + s_column + " = '" + SqlText(s) + "'";
                                    }
                                    s_sql = s_sql.Replace("_lang", "_" + cStartData.LangSuffix);

                                    string s_message = "OK";
                                    try
                                    {
                                        System.Data.DataTable dt = new DataTable();
                                        s_message = activeconn.GetDataTable(ref dt, s_sql);
                                        if (s_message != "OK") throw new cDBException(s_message);

                                        if (dt.Rows.Count > 0)
                                        {
                                            s_value = dt.Rows[0][1].ToString();
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            else
                            {
                                string s_lov = tmpCont.ControlLOV;
                                // "RESOURCE_" lists are first replaced by the application text
                                // named after the prefix.
                                if (s_lov.Length > 8 && s_lov.Substring(0, 9) == "RESOURCE_")
                                {
                                    s_lov = cJTApplicationText.GetUserMessage(s_lov.Substring(9));
                                }
                                // "VALUES=" lists are decoded into short and long names; the long
                                // name of the last matching short name is shown.
                                if (s_lov != null && s_lov.Length > 6 && s_lov.Substring(0, 7) == "VALUES=")
                                {
                                    ArrayList val;
                                    val = cJTComboBox.DecodeComboValues(s_lov);
                                    for (int j = 0; j < val.Count; j++)
                                    {
                                        if (((cComboValues)val[j]).ShortName == s)
                                        {
                                            s_value = ((cComboValues)val[j]).LongName;
                                        }
                                    }
                                }
                                else if (s_lov.StartsWith("STDLOV"))
                                {
                                    //Get from standard lists
                                    System.Data.DataTable dtlov = JTLib.HelpClasses.GetDataTable("select * from isylov where kode = '" + s_lov.Substring(7).ToUpper() + "'");
                                    string s_lovsql = null;
                                    if (dtlov != null && dtlov.Rows.Count > 0)
                                    {
                                        s_lovsql = dtlov.Rows[0]["lovsql"].ToString();
                                    }
                                    if (s_lovsql != null && s_lovsql.Length > 0)
                                    {
                                        ArrayList arrfield = new ArrayList();
                                        //find fields to insert from dataset
                                        int i_pos = s_lovsql.IndexOf("{", 0);
                                        int i_pos2 = s_lovsql.IndexOf("}", 1);
                                        while (i_pos > -1 && i_pos2 > -1)
                                        {
                                            int i_flen = i_pos2 - i_pos - 1;
                                            if (i_flen > 0)
                                            {
                                                string s_sqlfield = s_lovsql.Substring(i_pos + 1, i_flen);
                                                arrfield.Add(s_sqlfield);
                                            }
                                            i_pos = s_lovsql.IndexOf("{", i_pos2 + 1);
                                            i_pos2 = i_pos > -1 ? s_lovsql.IndexOf("}", i_pos + 1) : -1;
                                        }

                                        string s_lovfilter = s_lovsql;

                                        DataRow drcurr = drv.Row;

                                        for (int i = 0; i < arrfield.Count; i++)
                                        {
                                            string s_sqlname = arrfield[i].ToString();

                                            string s_fieldval = "";
                                            if (drcurr != null && drcurr.Table != null && drcurr.Table.Columns.Contains(s_sqlname))
                                            {
                                                s_fieldval = drcurr[s_sqlname].ToString();
                                            }
                                            // Placeholders are filled from the current row. An
                                            // empty value becomes '' when quoted and 0 when not,
                                            // so the query stays valid: c = '' and d = 0.
                                            if (s_fieldval.Length == 0)
                                            {
                                                //ta bort like delsqls
                                                if (s_lovfilter.Contains("'{" + s_sqlname + "}'"))
                                                {
                                                    s_lovfilter = s_lovfilter.Replace("{" + s_sqlname + "}", "");
                                                }
                                                else
                                                {
                                                    s_lovfilter = s_lovfilter.Replace("{" + s_sqlname + "}", "0");
                                                }
                                            }
                                            else
                                            {
                                                s_lovfilter = s_lovfilter.Replace("{" + s_sqlname + "}", SqlText(s_fieldval));
                                            }

                                        }
                                        s_lovfilter = s_lovfilter.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
                                        s_lovfilter = s_lovfilter.Replace("ledetekst_lang", "ledetekst_" + cStartData.LangSuffix.ToLower());
                                        s_lovfilter = cJTGetDataLists.ReplaceSQLText(activeconn, s_lovfilter, null, null, null, (cNodeType)null);

                                        System.Data.DataTable dtlovsql = JTLib.HelpClasses.GetDataTable(s_lovfilter);
                                        if (dtlovsql != null && dtlovsql.Rows.Count > 0)
                                        {
                                            // The code and display columns default to 0 and 1
                                            // unless isylov gives kodekol and visningkol. The
                                            // displayed value is taken from the first in-memory
                                            // row whose code column equals the cell text.
                                            int i_codecol = 0;
                                            if (dtlov.Rows[0]["kodekol"].ToString().Length > 0)
                                            {
                                                i_codecol = Convert.ToInt32(dtlov.Rows[0]["kodekol"]);
                                            }
                                            int i_desccol = 1;
                                            if (dtlov.Rows[0]["visningkol"].ToString().Length > 0)
                                            {
                                                i_desccol = Convert.ToInt32(dtlov.Rows[0]["visningkol"]);
                                            }

                                            string i_filtercol = dtlovsql.Columns[i_codecol].ColumnName + " = '" + SqlText(s) + "'";
                                            DataRow[] rx = dtlovsql.Select(i_filtercol);
                                            if (rx.Length > 0)
                                            {
                                                s_value = rx[0][i_desccol].ToString();
                                            }
                                        }
                                    }


                                }
                            }
                        }
                    }
                    else if (tmpCont.FieldType.IndexOf("CHECKBOX") > -1)
                    {
                        // Check boxes show the YES or NO text for j/true or n/false in any case;
                        // other values print unchanged.
                        if (s.ToLower() == "j" || s.ToLower() == "true")
                        {
                            s_value = cJTApplicationText.GetUserMessage("YES");
                        }
                        else if (s.ToLower() == "n" || s.ToLower() == "false")
                        {
                            s_value = cJTApplicationText.GetUserMessage("NO");
                        }
                    }
                    else if (tmpCont.FieldType == "tekst" || tmpCont.FieldType == "tekst_ro")
                    {
                    }
                    else if (tmpCont.FieldType == "DATE" || tmpCont.FieldType == "DATE_RO")
                    {
                        // Dates print as day.month.year; text that does not parse as a date prints
                        // as it came.
                        try
                        {
                            if (s.Length > 0)
                            {
                                s_value = Convert.ToDateTime(s).ToString("dd.MM.yyyy");
                            }
                        }
                        catch
                        {
                            s_value = s;
                        }
                    }
                    else if (tmpCont.FieldType == "TIME" || tmpCont.FieldType == "TIME_RO")
                    {
                    }
                    else if (tmpCont.FieldType == "CURRENCY")
                    {
                        if (s.ToString().Length > 0)
                        {
                            s_value = String.Format("{0:n2}", Convert.ToDouble(s));
                        }
                        ((XRTableCell)sender).StylePriority.UseTextAlignment = false;
                        ((XRTableCell)sender).TextAlignment = TextAlignment.MiddleRight;
                    }
                    else if (tmpCont.FieldType == "NUMBER")
                    {
                        ((XRTableCell)sender).StylePriority.UseTextAlignment = false;
                        ((XRTableCell)sender).TextAlignment = TextAlignment.MiddleRight;
                    }
                    else if (tmpCont.FieldType == "TEKST" || tmpCont.FieldType == "TEKST_RO" || tmpCont.FieldType.ToUpper() == "TEKST_NODB")
                    {
                    }
                }
            }
        }
        // Layout fields show their caption first, e.g. "Status:   Open".
        if (tmpCont != null)
        {
            if (tmpCont.LayoutView)
            {
                s_value = tmpCont.FieldCaption + ":   " + s_value;
            }
        }
        ((XRTableCell)sender).Text = s_value;
    }

    /// <summary>
    /// Get field data and print rich text box
    /// </summary>
    protected bool GetOneRTFFieldData(ref cJTXRRichText rtf_text, int thisds_index)
    {
        // Loads one rich text field for the given row. It returns false only when the text source
        // reports "NotFound", so the caller hides the control. Errors are reported and still
        // return true.
        string s_message = "OK";
        bool b_show = true;
        try
        {
            if (rtf_text != null)
            {
                rtf_text.Visible = true;

                cControl tmpCont =
                    (cControl)rtf_text.Tag;

                string s_table = tmpCont.FieldTable;
                string s_fieldname = tmpCont.FieldName;
                string s_objname = tmpCont.FieldName;
                string s_objtable = tmpCont.FieldTable;

                // A field without a table reads from the first table of the data object.
                if (s_objtable == null || s_objtable.Length == 0)
                {
                    s_objtable = ds_object.Tables[0].TableName;
                }

                string[] arrformats =
                    {
            ""
                    };

                // The key is normally the panel object. DOCUMENTS fields take it from the row, and
                // WOFOOTNOTE always uses JT_KUNDE with key "1".
                string obj = s_panobjid.ToString();


                if (s_table == "DOCUMENTS")
                {
                    obj = ds_object.Tables[s_objtable].Rows[thisds_index][s_objname].ToString();
                }
                if (s_fieldname == "WOFOOTNOTE")
                {
                    s_table = "JT_KUNDE";
                    s_objtable = "JT_KUNDE";
                    obj = "1";
                }
                // An empty or "0" key loads nothing; the control stays visible and empty.
                if (obj.Length > 0 && obj != "0")
                {
                    MemoryStream memstream = new MemoryStream();
                    string s_fileformat = null;

                    // The stored format comes from documents.format, is fixed to rtf for JT_KUNDE
                    // and E_OBJINF, or is read from the field's _FORMAT column with "text" as
                    // default.
                    if (s_table.ToUpper() == "DOCUMENTS")
                    {
                        s_message = activeconn.GetText("select format from documents where document = " + obj, ref s_fileformat);
                        if (s_message != "OK") throw new cDBException(s_message);

                    }
                    else if (s_table.ToUpper() == "JT_KUNDE" || s_table.ToUpper() == "E_OBJINF")
                    {
                        s_fileformat = "rtf";
                    }
                    else
                    {
                        string s_fieldnavn = s_fieldname + "_FORMAT";
                        if (s_fieldname == "TEKST_FORRIGE")
                        {
                            s_fieldnavn = "TEKST_FORMAT";

                        }

                        s_fileformat =
                            ds_object.Tables[s_table].Rows[thisds_index][s_fieldnavn].ToString();
                        if (s_fileformat.Length == 0)
                        {
                            s_fileformat = "text";
                        }
                    }
                    s_fileformat = cFunctions.GetFileExtension(s_fileformat);

                    // Only rtf and text formats are loaded; other formats leave the control empty
                    // and shown.
                    if (s_fileformat.ToLower() == "rtf" || s_fileformat.ToLower() == "text")
                    {
                        string keyId = "0";
                        string s_rtfsource = "";
                        string keyname = "";

                        keyname = s_fieldname;
                        keyId = obj;
                        s_rtfsource = s_table.ToUpper();
                        // Previous text reads the TEKST of the previous job order from
                        // T24JOBB_HISTORIKK instead of the current object.
                        if (keyname == "TEKST_FORRIGE")
                        {
                            keyId = cJob.GetPreviousJobOrder(activeconn, obj, "JH");
                            keyname = "TEKST";
                            s_rtfsource = "T24JOBB_HISTORIKK";
                        }
                        // Object information text is replaced by the season-specific care text
                        // from E_MWOTASKPROC.
                        if (s_rtfsource == "E_OBJINF" && keyname == "TEKST")
                        {
                            keyId = ds_object.Tables[s_table].Rows[thisds_index]["objinf_id"].ToString();
                            keyId = cParkObject.GetParkSkjotselTextId(activeconn, keyId, s_season);

                            keyname = "TEKST";
                            s_rtfsource = "E_MWOTASKPROC";
                        }


                        System.Data.DataRow drtf = null;
                        // The row is passed only when the data object holds a table named like the
                        // source.
                        if (ds_object.Tables.Contains(s_rtfsource))
                        {
                            drtf = ds_object.Tables[s_rtfsource].Rows[thisds_index]; 
                        }
                        // Readings are looked up under T161TILSTANDER_VERDI, after the row has
                        // already been taken from TILS_AVLESNINGER.
                        if (s_rtfsource == "TILS_AVLESNINGER")
                        {
                            s_rtfsource = "T161TILSTANDER_VERDI";
                        }
                        s_message = cForm.GetRTFFromDataBase(activeconn, ref memstream, ref arrformats, drtf, s_rtfsource, keyname, keyId);

                        // Missing text clears the control and reports not shown.
                        if (s_message == "NotFound")
                        {
                            rtf_text.Rtf = "";
                            b_show = false;
                            if (rtf_text.RTFLabel != null)
                            {
                                XRControl lab = null;
                                foreach (XRControl ctl in rtf_text.RTFLabel.Controls)
                                {
                                    if (ctl.Name == "label_rtf")
                                    {
                                        lab = ctl;
                                    }
                                }
                                if (lab != null)
                                {
                                }
                            }
                        }
                        else
                        {
                            if (memstream != null && rtf_text != null)
                            {
                                // The first five bytes are compared with the RTF header "{\rtf" to
                                // choose between RTF and plain text loading. The stream is rewound
                                // before loading, and a failed load falls back to plain text.
                                memstream.Position = 0;
                                memstream.Position = 0;
                                if (memstream.Length > 0)
                                {
                                    try
                                    {
                                        bool b_rtf = true;
                                        byte[] b_strtyp = new byte[5];
                                        memstream.Read(b_strtyp, 0, 5);
                                        byte[] b_typexxx = System.Text.Encoding.Default.GetBytes(@"{\rtf");

                                        for (int b_ser = 0; b_ser < 5; b_ser++)
                                        {
                                            if (b_typexxx[b_ser] != b_strtyp[b_ser])
                                            {
                                                b_rtf = false;
                                            }
                                        }
                                        memstream.Position = 0;
                                        if (b_rtf)
                                        {
                                            rtf_text.LoadFile(memstream, XRRichTextStreamType.RtfText);
                                        }
                                        else
                                        {
                                            rtf_text.LoadFile(memstream, XRRichTextStreamType.PlainText);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        rtf_text.LoadFile(memstream, XRRichTextStreamType.PlainText);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        catch (Exception x)
        {
            cUserMessage.ExceptionHandling(x);
        }
        return b_show;

    }
    /// <summary>
    /// Set rich text label before print
    /// </summary>
    private void rtf_text_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {
        jt_rtf_text_BeforePrint(sender, e);
    }
    /// <summary>
    /// Set rich text label before print
    /// </summary>
    private void jt_rtf_text_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {
        // Called for rich text controls and their label lines. The text is loaded once per control
        // from row 0 and the show flag is cached, so every later record reuses the first result;
        // an unshown text cancels printing.
        XRControl ctl1 = (XRControl)sender;
        cJTXRRichText rtf_text = null;

        if (ctl1.Name == "label_rtf")
        {
            rtf_text = (cJTXRRichText)ctl1.Tag;
        }
        else
        {
            rtf_text = (cJTXRRichText)sender;
        }
        if (rtf_text != null)
        {
            if (!rtf_text.RTFLoaded)
            {
                bool b_rtfshow = GetOneRTFFieldData(ref rtf_text, 0);
                rtf_text.RTFLoaded = true;
                if (!b_rtfshow)
                {
                    rtf_text.RTFShow = false;
                }
                else
                {
                    rtf_text.RTFShow = true;
                }
            }
            if (!rtf_text.RTFShow)
            {
                e.Cancel = true;
            }
        }
    }

    /// <summary>
    /// Returns the out-on-loan text when the first row's utldato is set, the in-stock text when it
    /// is empty, and "" when the column does not exist.
    /// </summary>
    private string SetStoreStatus()
    {
        string s_stat = "";

        string timovarp1 = "";
        if (ds_object.Tables[s_tablename].Columns.Contains("utldato"))
        {
            timovarp1 = ds_object.Tables[s_tablename].Rows[0]["utldato"].ToString();
            if (timovarp1.Length > 0)
            {
                s_stat = cJTApplicationText.GetUserMessage("UTLANT");
            }
            else
            {
                s_stat = cJTApplicationText.GetUserMessage("PALAGER");
            }
        }

        return s_stat;
    }

    /// <summary>
    /// Builds the equipment description from the first row of the panel table. Equipment gives an
    /// RTF list of level names plus make, type and serial number; other equipment kinds and
    /// t243individ give tab-separated text; anything else gives "".
    /// </summary>
    private string SetEquipmentFields()
    {
        string s_eqmstr = "";
        string s_objid = "";
        DataRow drow = null;

        string s_utsyrtype = "";

        int i_niv = 1;
        if (ds_object.Tables[s_tablename].Columns.Contains("objid"))
        {
            s_objid = ds_object.Tables[s_tablename].Rows[0]["objid"].ToString();
        }

        // Rows of the utstyr table are used directly; otherwise the object is fetched by objid,
        // which also returns its type name.
        if (s_tablename == "utstyr")
        {
            drow = ds_object.Tables[s_tablename].Rows[0];
        }
        else
        {
            s_utsyrtype = cObject.GetObjectData(activeconn, s_objid.ToString(), ref drow, true, null);
        }
        if (drow != null && drow.Table.Columns.Contains("nivaa"))
        {
            i_niv = Convert.ToInt32(drow["nivaa"]);
        }

        if (s_utsyrtype.IndexOf("utstyr") == -1 && s_tablename.ToLower() == "utstyr")
        {
            s_utsyrtype = "utstyr";
        }

        string s_manu = "";
        string s_descr = "";
        string s_serno = "";

        string s_manulab = cJTApplicationText.GetUserMessage("REPMANUFACTURE");
        string s_desclab = cJTApplicationText.GetUserMessage("REPTYPE");
        string s_sernolab = cJTApplicationText.GetUserMessage("REPSERIALNO");

        // Only equipment below the sixth level from the top gets the full list. Example:
        // NoOfEquipLevels 8 needs nivaa > 2, fills levels 2 and 1 in the blocks below, and always
        // adds levels 3, 4 and 5.
        if (s_utsyrtype == "utstyr" && i_niv > cStartData.NoOfEquipLevels - 6)
        {
            string s_lab6niv = "";
            string s_lab7niv = "";
            string s_lab8niv = "";
            string s_lab9niv = "";
            string s_lab10niv = "";

            string s_div1niv = "";
            string s_div2niv = "";
            string s_div3niv = "";
            string s_div4niv = "";
            string s_div5niv = "";

            if (cStartData.NoOfEquipLevels > 6)
            {

                s_lab6niv = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 6).ToString());
                s_div1niv = cCommonSQL.EquipmentLevelName(activeconn, s_objid, (cStartData.NoOfEquipLevels - 6).ToString());

                if (cStartData.NoOfEquipLevels > 7)
                {
                    s_lab7niv = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 7).ToString());
                    s_div2niv = cCommonSQL.EquipmentLevelName(activeconn, s_objid, (cStartData.NoOfEquipLevels - 7).ToString());
                    if (cStartData.NoOfEquipLevels > 8)
                    {
                        s_lab8niv = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 8).ToString());
                        s_div3niv = cCommonSQL.EquipmentLevelName(activeconn, s_objid, (cStartData.NoOfEquipLevels - 8).ToString());
                        if (cStartData.NoOfEquipLevels > 9)
                        {
                            s_lab9niv = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 9).ToString());
                            s_div4niv = cCommonSQL.EquipmentLevelName(activeconn, s_objid, (cStartData.NoOfEquipLevels - 9).ToString());
                            if (cStartData.NoOfEquipLevels > 10)
                            {
                                s_lab10niv = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 10).ToString());
                                s_div5niv = cCommonSQL.EquipmentLevelName(activeconn, s_objid, (cStartData.NoOfEquipLevels - 10).ToString());
                            }
                        }
                    }
                }
            }
            string s_lab5niv = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 5).ToString());
            string s_lab4niv = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 4).ToString());
            if (s_labuts.Length == 0)
            {
                s_labuts = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 3).ToString());
            }
            string s_div4nivnu = "";
            string s_div5nivnu = "";
            string s_div3nivnu = "";

            s_div4nivnu = cCommonSQL.EquipmentLevelName(activeconn, s_objid, (cStartData.NoOfEquipLevels - 5).ToString());
            s_div5nivnu = cCommonSQL.EquipmentLevelName(activeconn, s_objid, (cStartData.NoOfEquipLevels - 4).ToString());
            // Category U passes its own level to the lowest name. Other categories also read make,
            // type and serial number from t243individ by funksjon_objectid.
            if (s_pancategory == "U")
            {
                int iniv;
                iniv = cStartData.NoOfEquipLevels - 3;
                s_div3nivnu = cCommonSQL.EquipmentLevelName(activeconn, s_objid, iniv.ToString(), true, i_niv);
            }
            else
            {
                int iniv;
                iniv = cStartData.NoOfEquipLevels - 3;
                s_div3nivnu = cCommonSQL.EquipmentLevelName(activeconn, s_objid, iniv.ToString(), true);

                DataSet eqds = new DataSet();
                activeconn.GetDataSet(ref eqds, "t243individ", 
                    "select fabrikat, type_bet, serienr from t243individ where funksjon_objectid = " + 
                    s_objid);
                if(eqds.Tables["t243individ"].Rows.Count > 0)
                {
                    s_manu = eqds.Tables[0].Rows[0][0].ToString();
                    s_descr = eqds.Tables[0].Rows[0][1].ToString();
                    s_serno = eqds.Tables[0].Rows[0][2].ToString();
                }
            }
            s_lab6niv = s_lab6niv + ":";
            s_lab7niv = s_lab7niv + ":";
            s_lab8niv = s_lab8niv + ":";
            s_lab9niv = s_lab9niv + ":";
            s_lab10niv = s_lab10niv + ":";
            // Each label gets a colon and is padded with spaces to 30 characters so the values
            // line up. Example: "Type:" (5) gets 25 spaces; longer labels stay as they are.
            for (int i = 0; i < 30; i++)
            {
                if (s_lab6niv.Length <= i)
                {
                    s_lab6niv = s_lab6niv + " ";
                }
            }
            for (int i = 0; i < 30; i++)
            {
                if (s_lab7niv.Length <= i)
                {
                    s_lab7niv = s_lab7niv + " ";
                }
            }
            for (int i = 0; i < 30; i++)
            {
                if (s_lab8niv.Length <= i)
                {
                    s_lab8niv = s_lab8niv + " ";
                }
            }
            for (int i = 0; i < 30; i++)
            {
                if (s_lab9niv.Length <= i)
                {
                    s_lab9niv = s_lab9niv + " ";
                }
            }
            for (int i = 0; i < 30; i++)
            {
                if (s_lab10niv.Length <= i)
                {
                    s_lab10niv = s_lab10niv + " ";
                }
            }
            s_lab5niv = s_lab5niv + ":";
            s_lab4niv = s_lab4niv + ":";
            s_labuts = s_labuts + ":";
            for (int i = 0; i < 30; i++)
            {
                if (s_lab5niv.Length <= i)
                {
                    s_lab5niv = s_lab5niv + " ";
                }
            }
            for (int i = 0; i < 30; i++)
            {
                if (s_lab4niv.Length <= i)
                {
                    s_lab4niv = s_lab4niv + " ";
                }
            }
            for (int i = 0; i < 30; i++)
            {
                if (s_labuts.Length <= i)
                {
                    s_labuts = s_labuts + " ";
                }
            }
            s_manulab = s_manulab + ":";
            s_desclab = s_desclab + ":";
            s_sernolab = s_sernolab + ":";
            for (int i = 0; i < 30; i++)
            {
                if (s_manulab.Length <= i)
                {
                    s_manulab = s_manulab + " ";
                }
            }
            for (int i = 0; i < 30; i++)
            {
                if (s_desclab.Length <= i)
                {
                    s_desclab = s_desclab + " ";
                }
            }
            for (int i = 0; i < 30; i++)
            {
                if (s_sernolab.Length <= i)
                {
                    s_sernolab = s_sernolab + " ";
                }
            }
            // RTF document with Tahoma as font 0 at 8.5 point, since \fs counts half points.
            s_eqmstr = @"{\rtf1{\fonttbl{\f0 Tahoma;}}{\f0\fs17";
             
            // Upper levels are written highest first, and only those with a name.
            if (s_div5niv.Length > 0)
            {
                s_eqmstr = s_eqmstr + @"\pard{\b " + s_lab10niv + @"}\tab " + s_div5niv + @"\par";
            }
            if (s_div4niv.Length > 0)
            {
                s_eqmstr = s_eqmstr + @"\pard{\b " + s_lab9niv + @"}\tab " + s_div4niv + @"\par";
            }
            if (s_div3niv.Length > 0)
            {
                s_eqmstr = s_eqmstr + @"\pard{\b " + s_lab8niv + @"}\tab " + s_div3niv + @"\par";
            }
            if (s_div2niv.Length > 0)
            {
                s_eqmstr = s_eqmstr + @"\pard{\b " + s_lab7niv + @"}\tab " + s_div2niv + @"\par";
            }
            if (s_div1niv.Length > 0)
            {
                s_eqmstr = s_eqmstr + @"\pard{\b " + s_lab6niv + @"}\tab " + s_div1niv + @"\par";
            }

            // The three lowest levels are always written, even with empty names.
            s_eqmstr = s_eqmstr + @"\pard{\b " + s_lab5niv + @"}\tab " + s_div4nivnu + @"\par\pard{\b " + s_lab4niv + @"}\tab " + s_div5nivnu + @"\par\pard{\b " + s_labuts + @"}\tab " + s_div3nivnu + @"\par";

            if (s_manu.Length > 0)
            {
                s_eqmstr = s_eqmstr + @"\pard{\b " + s_manulab + @"}\tab " + s_manu + @"\par";
            }
            if (s_descr.Length > 0)
            {
                s_eqmstr = s_eqmstr + @"\pard{\b " + s_desclab + @"}\tab " + s_descr + @"\par";
            }
            if (s_serno.Length > 0)
            {
                s_eqmstr = s_eqmstr + @"\pard{\b " + s_sernolab + @"}\tab " + s_serno + @"\par";
            }

            // For RCM analyses with a parent but no own objid, the text restarts with only the
            // analysis object line. Other equipment linked in rel_rcm_objekt with category U is
            // listed after it.
            if (s_pancategory == "RCM")
            {
                if (ds_object.Tables[s_tablename].Columns.Contains("analyse_id"))
                {
                    if (ds_object.Tables[s_tablename].Columns.Contains("parent_objectid") &&
                            ds_object.Tables[s_tablename].Columns.Contains("objid") &&
                            ds_object.Tables[s_tablename].Rows[0]["parent_objectid"].ToString().Length > 0 &&
                             ds_object.Tables[s_tablename].Rows[0]["objid"].ToString().Length == 0)
                    {
                        s_eqmstr = @"{\rtf1{\fonttbl{\f0 Tahoma;}}{\f0\fs17";

                        string s_objname = "";

                        activeconn.GetText("select kode || ' - ' || navn from objekter where objectid = " +
                            ds_object.Tables[s_tablename].Rows[0]["parent_objectid"].ToString(), ref s_objname);


                        s_eqmstr = s_eqmstr + @"\pard{\b " + cJTApplicationText.GetUserMessage("ANALYSISOBJ") +
                            @"}\tab " + s_objname + @"\par";
                    }

                    if (ds_object.Tables["rel_rcm_objekt"].Rows.Count > 0)
                    {
                        s_eqmstr = s_eqmstr + "\\pard{\\b " + cJTApplicationText.GetUserMessage("OTHEREQUIPRCM") + "}\\par";
                        foreach (DataRow dobj in ds_object.Tables["rel_rcm_objekt"].Rows)
                        {
                            if (dobj["obj_kategori"].ToString() == "U")
                            {
                                s_eqmstr = s_eqmstr + "\\pard " + cCommonSQL.CreateFullEquipmentcode(cCommonSQL.EquipmentCode(activeconn, dobj["objectid"].ToString())) + "\\par";
                            }
                        }
                    }
                }
            }
            s_eqmstr = s_eqmstr + @"}}";
        }
        else if (s_utsyrtype.IndexOf("utstyr") > -1)
        {
            string s_utstyrnavn = cCommonSQL.EquipmentNameFull(activeconn, s_objid);
            if (s_labuts.Length == 0)
            {
                s_labuts = cJTApplicationText.GetUserMessage("TILHORIGHET") + ":";
            }
            s_eqmstr = s_labuts + ":\t" + s_utstyrnavn;
        }
        else if (s_utsyrtype == "t243individ")
        {
            string s_btype = "";
            string s_lab2niv = cJTApplicationText.GetUserMessage("COMPNAME");
            if (s_objid.Length > 0)
            {
                string s_returnval = 
                    activeconn.GetText("select navn from t243individ where objectid = " + 
                    s_objid, ref s_btype);
                string s_temptype = s_btype;
                DataSet eqds = new DataSet();
                activeconn.GetDataSet(ref eqds, "t243individ",
                    "select fabrikat, type_bet, serienr from t243individ where objectid = " +
                    s_objid);
                if (eqds.Tables["t243individ"].Rows.Count > 0)
                {
                    s_manu = eqds.Tables[0].Rows[0][0].ToString();
                    s_descr = eqds.Tables[0].Rows[0][1].ToString();
                    s_serno = eqds.Tables[0].Rows[0][2].ToString();
                }
            }
            s_eqmstr = s_lab2niv + ":\t" + s_btype + "\t\t\t" + s_manulab + ":\t" + s_manu + "\r\n:\t\t\t\t" +
                            s_desclab + ":\t" + s_descr + "\r\n:\t\t\t\t" + s_sernolab + ":\t" + s_serno;
        }
        return s_eqmstr;
    }
    /// <summary>
    /// Set text label before print
    /// </summary>
    private void txb_detfield_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {
        // Converts bound text on plain labels. It only acts when Tag holds a cControl and the text
        // is non-empty, except TEKST_FORMATTED which also runs on empty text.
        XRLabel xrLabel1 = (XRLabel)sender;
        string s = ((XRLabel)sender).Text;
        cControl tmpCont = null;
        if (xrLabel1 != null)
        {
            if (((XRLabel)sender).Tag != null)
            {
                tmpCont = (cControl)((XRLabel)sender).Tag;
            }
        }
        if ((tmpCont != null && s.Length > 0) || (tmpCont != null && tmpCont.FieldType.ToUpper().IndexOf("TEKST_FORMATTED") > -1))
        {
            // Same lookups as in datacell_BeforePrint, but only for type exactly "COMBOBOX". The
            // "select" tests here are case-sensitive, and the query goes through ReplaceSQLText
            // instead of ParseSelectStmt.
            if (tmpCont.FieldType == "COMBOBOX")
            {
                if (tmpCont.ControlValidateType == "FK" || tmpCont.ControlValidateType == "PROPTYPE" || tmpCont.ControlValidateType == "DSP")
                {
                    string s_description = "";

                    if (s != null && s.Length > 0)
                    {
                        cCodeDescription codedesc = new cCodeDescription(activeconn);
                        codedesc.ValidateCode(tmpCont.ControlValidateType, tmpCont.ControlValidate, "0", s, ref s_description);
                        s = s_description;
                    }
                }
                else if (tmpCont.ControlLOVType == "LISTBOX")
                {
                    if (tmpCont.ControlLOV.IndexOf("select") == 0)
                    {
                        if (tmpCont.ControlLOV.IndexOf("select distinct") == -1)
                        {
                            string s_sql = tmpCont.ControlLOV;
                            if (s_sql.IndexOf("order by") > -1)
                            {
                                s_sql = s_sql.Substring(0, s_sql.IndexOf("order by"));
                            }
                            //Get lookup column
                            int i_comma_1 = s_sql.IndexOf(" ");
                            int i_comma_2 = s_sql.IndexOf(" ", i_comma_1 + 1);
                            string s_column = s_sql.Substring(i_comma_1 + 1, i_comma_2 - i_comma_1 - 1);
                            s_column = s_column.Replace(",", "");

                            if (s_sql.IndexOf("where") > -1)
                            {
                                s_sql = s_sql + " and " + s_column + " = '" + SqlText(s) + "'";
                            }
                            else
                            {
                                s_sql = s_sql + " where " + s_column + " = '" + SqlText(s) + "'";
                            }
                            s_sql = s_sql.Replace("_lang", "_" + cStartData.LangSuffix);
                            s_sql = cJTGetDataLists.ReplaceSQLText(activeconn, s_sql, null, null, null, (cNodeType)null);

                            string s_message = "OK";
                            try
                            {
                                System.Data.DataTable dt = new DataTable();
                                s_message = activeconn.GetDataTable(ref dt, s_sql);
                                if (s_message != "OK") throw new cDBException(s_message);

                                if (dt.Rows.Count > 0)
                                {
                                    s = dt.Rows[0][1].ToString();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else
                    {
                        string s_lov = tmpCont.ControlLOV;
                        if (s_lov.Length > 8 && s_lov.Substring(0, 9) == "RESOURCE_")
                        {
                            s_lov = cJTApplicationText.GetUserMessage(s_lov.Substring(9));
                        }
                        if (s_lov != null && s_lov.Length > 6 && s_lov.Substring(0, 7) == "VALUES=")
                        {
                            ArrayList val;
                            val = cJTComboBox.DecodeComboValues(s_lov);
                            for (int j = 0; j < val.Count; j++)
                            {
                                if (((cComboValues)val[j]).ShortName == s)
                                {
                                    s = ((cComboValues)val[j]).LongName;
                                }
                            }
                        }
                        else if (s_lov.StartsWith("STDLOV"))
                        {
                            //Get from standard lists
                            System.Data.DataTable dtlov = JTLib.HelpClasses.GetDataTable("select * from isylov where kode = '" + s_lov.Substring(7).ToUpper() + "'");
                            string s_lovsql = null;
                            if (dtlov != null && dtlov.Rows.Count > 0)
                            {
                                s_lovsql = dtlov.Rows[0]["lovsql"].ToString();
                            }
                            if (s_lovsql != null && s_lovsql.Length > 0)
                            {
                                ArrayList arrfield = new ArrayList();
                                //find fields to insert from dataset
                                int i_pos = s_lovsql.IndexOf("{", 0);
                                int i_pos2 = s_lovsql.IndexOf("}", 1);
                                while (i_pos > -1 && i_pos2 > -1)
                                {
                                    int i_flen = i_pos2 - i_pos - 1;
                                    if (i_flen > 0)
                                    {
                                        string s_sqlfield = s_lovsql.Substring(i_pos + 1, i_flen);
                                        arrfield.Add(s_sqlfield);
                                    }
                                    i_pos = s_lovsql.IndexOf("{", i_pos2 + 1);
                                    i_pos2 = i_pos > -1 ? s_lovsql.IndexOf("}", i_pos + 1) : -1;
                                }


                                string s_lovfilter = s_lovsql;

                                // Placeholder values come from the report's current row; with
                                // none, every placeholder takes its empty-value form.
                                DataRowView drv = (DataRowView)this.Report.GetCurrentRow();

                                DataRow drcurr = null;
                                if (drv != null)
                                {
                                    drcurr = drv.Row;
                                }

                                for (int i = 0; i < arrfield.Count; i++)
                                {
                                    string s_sqlname = arrfield[i].ToString();

                                    string s_fieldval = "";
                                    if (drcurr != null && drcurr.Table != null && drcurr.Table.Columns.Contains(s_sqlname))
                                    {
                                        s_fieldval = drcurr[s_sqlname].ToString();
                                    }
                                    if (s_fieldval.Length == 0)
                                    {
                                        //ta bort like delsqls
                                        if (s_lovfilter.Contains("'{" + s_sqlname + "}'"))
                                        {
                                            s_lovfilter = s_lovfilter.Replace("{" + s_sqlname + "}", "");
                                        }
                                        else
                                        {
                                            s_lovfilter = s_lovfilter.Replace("{" + s_sqlname + "}", "0");
                                        }
                                    }
                                    else
                                    {
                                        s_lovfilter = s_lovfilter.Replace("{" + s_sqlname + "}", SqlText(s_fieldval));
                                    }

                                }
                                s_lovfilter = s_lovfilter.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
                                s_lovfilter = s_lovfilter.Replace("ledetekst_lang", "ledetekst_" + cStartData.LangSuffix.ToLower());
                                s_lovfilter = cJTGetDataLists.ReplaceSQLText(activeconn, s_lovfilter, null, null, null, (cNodeType)null);

                                System.Data.DataTable dtlovsql = JTLib.HelpClasses.GetDataTable(s_lovfilter);
                                if(dtlovsql != null && dtlovsql.Rows.Count > 0)
                                {
                                    int i_codecol = 0;
                                    if(dtlov.Rows[0]["kodekol"].ToString().Length > 0)
                                    {
                                        i_codecol = Convert.ToInt32(dtlov.Rows[0]["kodekol"]);
                                    }
                                    int i_desccol = 1;
                                    if (dtlov.Rows[0]["visningkol"].ToString().Length > 0)
                                    {
                                        i_desccol = Convert.ToInt32(dtlov.Rows[0]["visningkol"]);
                                    }

                                    string i_filtercol = dtlovsql.Columns[i_codecol].ColumnName + " = '" + SqlText(s) + "'";
                                    DataRow[] rx = dtlovsql.Select(i_filtercol);
                                    if (rx.Length > 0)
                                    {
                                        s = rx[0][i_desccol].ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (tmpCont.FieldType.IndexOf("CHECKBOX") > -1)
            {
                // Check boxes also map "s" to YES and "p" to NO here.
                if (s.ToLower() == "j" || s.ToLower() == "true" || s.ToLower() == "s")
                {
                    s = cJTApplicationText.GetUserMessage("YES");
                }
                else if (s.ToLower() == "n" || s.ToLower() == "false" || s.ToLower() == "p")
                {
                    s = cJTApplicationText.GetUserMessage("NO");
                }
            }
            else if (tmpCont.FieldType == "tekst" || tmpCont.FieldType == "tekst_ro")
            {
            }
            else if (tmpCont.FieldType == "TEKST" || tmpCont.FieldType == "TEKST_RO" || tmpCont.FieldType.ToUpper() == "TEKST_NODB")
            {
                // Upper-case text types print upper-cased, e.g. "abc" becomes "ABC".
                s = s.ToUpper();
            }
            else if (tmpCont.FieldType.ToUpper().IndexOf("TEKST_FORMATTED") > -1)
            {
                // Formatted text has two fixed sources: OBJID_EQ prints the equipment description
                // and LAGERSTATUS the stock status. Others are formatted with ControlValidateType
                // as the format and ControlValidate as the subset.
                if (((XRControl)sender).Name == "OBJID_EQ")
                {
                    s = SetEquipmentFields();
                }
                else if (((XRControl)sender).Name == "LAGERSTATUS")
                {
                    s = SetStoreStatus();
                }
                else
                {
                    string strformat = tmpCont.ControlValidateType;
                    string strsubset = tmpCont.ControlValidate;

                    s = cCommonSQL.Format(activeconn, strformat, s, null, strsubset).ToString();
                }
            }
            else if (tmpCont.FieldType == "TIME" || tmpCont.FieldType == "TIME_RO")
            {
                // Time fields print the long time; text that does not parse throws out of the
                // handler.
                DateTime da_dato = Convert.ToDateTime(s);
                s = da_dato.ToLongTimeString().ToString();
            }
            else if (tmpCont.FieldName == "DSP_TEKST_FORRIGE")
            {
                // These previous-execution fields cast the data object to cJob, so they need a job
                // object.
                s = ((cJob)pan_dataobject).GetPreviousExecutionText();
            }
            else if (tmpCont.FieldName.ToUpper() == "DSP_UTFORTAV_FORRIGE")
            {
                s = ((cJob)pan_dataobject).GetPreviousLastExecutedBy();
            }
            else if (tmpCont.FieldName.ToUpper() == "DSP_UTFORTDATO_FORRIGE")
            {
                s = ((cJob)pan_dataobject).GetPreviousLastExecutedDate();
                if (s != "")
                {
                    DateTime da_dato = Convert.ToDateTime(s);
                    s = da_dato.ToShortDateString().ToString();
                }
            }
            else if (tmpCont.FieldName == "DSP_STDTEXT")
            {
                // Standard text prints the text for a numeric id; non-numeric values print
                // unchanged.
                if (cFunctions.IsIntegerNumber(s))
                {
                    s = cCommonSQL.GetStandardSkjotselText(activeconn, s, true);
                }
            }
        }
        ((XRLabel)sender).Text = s;
    }

    /// <summary>
    /// Return select SQL for object files
    /// </summary>
    private string GetSelectSQL()
    {
        string s_sqlstmt = "select kategori, nivaa, variant, skjermopplosning, brukerid, ledetekst_no, " +
                           "ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, tabellnavn, " +
                           "felttype, listtype, lovtype, lovsql, validatetype, validatesql, " +
                           "xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, webcol, webrow, vis, obligatorisk, " +
                           "font, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, feltlengde, oppdaterbart, " +
                           "defaultverdi, modul, sortering from objektledetekster";
        return s_sqlstmt;
    }
    /// <summary>
    /// Return where SQL for object files
    /// </summary>
    private string GetWhereSQL(string sfelttype, string s_userid, string scategory, string svariant)
    {
        // Field rows for one tab page, user, category, variant and resolution. Hidden rows (vis
        // 'N') and FORMSPECIFIC rows are excluded, and only report-visible rows (B, R or S) are
        // kept.
        string s_where = "";

        s_where = " brukerid = '" + s_userid + "' and felttype <> 'FORMSPECIFIC' " +
                    "and (visformreport = 'B' or visformreport = 'R' or visformreport = 'S') and vis <> 'N' and tabpage = '" + sfelttype +
                    "' and kategori = '" + scategory + "' and variant = '" + svariant + "' and skjermopplosning = '" + s_screenresolution + "'";

        return s_where;
    }

    /// <summary>
    /// Short form with no original variant, zero offset and a throwaway rich text flag.
    /// </summary>
    private void CreateDetailFields(XRPanel det_contr, ref int i_height, bool grp_contr, string s_prompttext, string sfelttype, string s_userid, string scategory, string svariant,
        bool b_readonly)
    {
        bool b_rtf = false;
        CreateDetailFields(det_contr, ref i_height, grp_contr, s_prompttext, sfelttype, s_userid, scategory, svariant, b_readonly, null, ref b_rtf, 0);
    }

    /// <summary>
    /// Reads the field rows for one tab page and creates each in sortering order. The user's own
    /// rows are tried first, then the database owner's. Rows whose module is not enabled and
    /// CODEGEN rows are skipped.
    /// </summary>
    private void CreateDetailFields(XRPanel det_contr, ref int i_height, bool grp_contr, string s_prompttext, string sfelttype, string s_userid, string scategory, string svariant,
        bool b_readonly, string s_originalVariant, ref bool b_rtfgrp, int yoffset)
    {
        try
        {
            DataSet ds = new DataSet();
            string s_message = "OK";

            string s_select = GetSelectSQL();
            string s_where = GetWhereSQL(sfelttype, s_userid, scategory, svariant);
            string sortorder = " order by sortering";

            s_message = activeconn.GetConfigDataSet(ref ds, "felter", "objektledetekster", s_select, s_where, sortorder,
                cStartData.ConfigType);
            // A failed query throws a cDBException with no message, which is shown by the handler
            // below.
            if (s_message != "OK") throw new cDBException();
            if (ds.Tables[0].Rows.Count == 0)
            {
                s_where = GetWhereSQL(sfelttype, cStartData.DBOwner.ToUpper(), scategory, svariant);
                s_message = activeconn.GetConfigDataSet(ref ds, "felter", "objektledetekster", s_select, s_where, sortorder,
                    cStartData.ConfigType);
                if (s_message != "OK") throw new cDBException();
            }

            bool b_gr1 = false;
            // Exactly one field row sets the b_adjsize argument of CreateOneField.
            if (ds.Tables[0].Rows.Count == 1)
            {
                b_gr1 = true;
            }

            foreach (DataRowView dtrow in ds.Tables[0].DefaultView)
            {
                DataRow drw = dtrow.Row;
                if (JTLib.cStartData.CheckModule(drw["modul"].ToString()))
                {
                    cJTFormObjectProperties fieldpos = new cJTFormObjectProperties(activeconn, drw, grp_contr, sfelttype);

                    if (fieldpos.FieldType != "CODEGEN")
                    {
                        CreateOneField(fieldpos, ref i_height, det_contr, b_readonly,
                            b_gr1, s_originalVariant, ref b_rtfgrp, yoffset);
                    }
                }
            }
            ds.Dispose();
        }
        catch (JTDBConn.cDBException ex)
        {
            JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
        }
        catch (Exception ex)
        {
            JTUserMessage.cUserMessage.ExceptionHandling(ex);
        }
    }
    /// <summary>
    /// Looks up the main layout row with falling back: the given resolution, then DEFAULT, then a
    /// normalised variant at both, then for jobs of the owner a JS or STD variant recursively. The
    /// variant found comes back through s_outvariant, and a fallback resolution is stored in
    /// s_screenresolution.
    /// </summary>
    private string GetMainSetupOld(ref DataSet ds, string s_userid, string scategory, string s_invariant, out string s_outvariant)
    {
        string s_message = "OK";
        string s_subvariant = s_invariant;
        string s_screenres = s_screenresolution;

        try
        {
            string s_sqlstmt = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, " +
                      "ledetekst_fr, feltnavn, felttype, listtype, sortering from objektledetekster";

            string s_where = "";
            string s_sortorder = " order by sortering";

            s_where = " brukerid = '" + s_userid + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + scategory +
                    "' and variant = '" + s_subvariant + "' and skjermopplosning = '" + s_screenres + "'";


            s_message = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster",
                            s_sqlstmt, s_where, s_sortorder, cStartData.ConfigType);
            if (s_message != "OK") throw new cDBException(s_message);

            if (ds.Tables["objektledetekster"].Rows.Count == 0)
            {
                s_screenres = "DEFAULT";
                s_message = "OK";

                s_where = " brukerid = '" + s_userid + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + scategory +
                    "' and variant = '" + s_subvariant + "' and skjermopplosning = '" + s_screenres + "'";

                s_message = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster",
                       s_sqlstmt, s_where, s_sortorder, cStartData.ConfigType);
                if (s_message != "OK") throw new cDBException(s_message);

                if (ds.Tables["objektledetekster"].Rows.Count == 0)
                {
                    string s_status = "A";
                    if (scategory == "J")
                    {
                        // For jobs the last letter of the variant is the status. Example: "STDX"
                        // becomes "STDU" when IsExecutedStatus("X") holds, otherwise "STDA"; other
                        // categories use "STD".
                        s_status = s_subvariant.Substring(s_subvariant.Length - 1);
                        string s_sub2status = s_subvariant.Substring(0, s_subvariant.Length - 1);

                        if (cJob.IsExecutedStatus(s_status))
                        {
                            if (s_subvariant != s_sub2status + "U")
                            {
                                s_subvariant = s_sub2status + "U";
                            }
                        }
                        else
                        {
                            if (s_subvariant != s_sub2status + "A")
                            {
                                s_subvariant = s_sub2status + "A";
                            }
                        }

                    }
                    else
                    {
                        s_subvariant = "STD";
                    }
                    s_message = "OK";
                    s_screenres = s_screenresolution;

                    //get STD for job


                    s_where = " brukerid = '" + s_userid + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + scategory +
                        "' and variant = '" + s_subvariant + "' and skjermopplosning = '" + s_screenres + "'";

                    s_message = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster",
                           s_sqlstmt, s_where, s_sortorder, cStartData.ConfigType);
                    if (s_message != "OK") throw new cDBException(s_message);
                    if (ds.Tables["objektledetekster"].Rows.Count == 0)
                    {
                        s_screenres = "DEFAULT";

                        s_message = "OK";

                        s_where = " brukerid = '" + s_userid + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + scategory +
                    "' and variant = '" + s_subvariant + "' and skjermopplosning = '" + s_screenres + "'";

                        s_message = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster",
                               s_sqlstmt, s_where, s_sortorder, cStartData.ConfigType);
                        if (s_message != "OK") throw new cDBException(s_message);

                        if (ds.Tables["objektledetekster"].Rows.Count == 0)
                        {
                            // Equipment, R and K categories stop here with no rows.
                            if (scategory == "U" || scategory == "R" || scategory == "K")
                            {
                            }
                            else if (scategory == "J" && s_userid.ToUpper() == cStartData.DBOwner.ToUpper())
                            {
                                if (s_subvariant.Substring(0, 2) == "JS")
                                {
                                    s_subvariant = "JS" + s_status;
                                }
                                else
                                {
                                    s_subvariant = "STD" + s_status;
                                }

                                // The recursive call starts the whole chain again with "JS" or
                                // "STD" plus the status letter.
                                GetMainSetupOld(ref ds, s_userid, scategory, s_subvariant, out s_outvariant);
                                s_subvariant = s_outvariant;
                            }
                        }
                        else
                        {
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
        catch (JTDBConn.cDBException ex)
        {
            s_message = ex.JTMessage;
            // Errors clear this band's controls and return the message to the caller.
            this.Controls.Clear();
        }
        catch (Exception ex)
        {
            s_message = ex.Message;
            this.Controls.Clear();
        }
        s_outvariant = s_subvariant;
        return s_message;
    }

    /// <summary>
    /// Create object detail panel
    /// </summary>
    private void CreateDetails(string scategory, string s_invariant)
    {
        // Top-level build. It resolves the main layout row and variant, creates the main fields,
        // then either every tab page or, when there are none, the object-detail page. Errors are
        // shown and clear this band's controls.
        try
        {
            DataSet ds;
            int i_height = 0;
            int i_cell_height = 0;

            ds = new DataSet();
            string s_subvariant;

            s_subvariant = s_invariant;
            if (s_subvariant == null || s_subvariant.Length < 1)
            {
                s_subvariant = "STD";
            }
            // Passed by ref to GetMainSetup, which may change the resolution used by every later
            // query.
            s_screenresolution = "DEFAULT";
            string s_userid = cStartData.DBOwner.ToUpper();
            s_userid = cStartData.DBOwner.ToUpper();

            string s_message; 
            // The main setup is read for the database owner; a non-OK message clears the controls
            // but the build continues with whatever rows came back.
            s_message = cCommonSQL.GetMainSetup(activeconn, true, ref ds, s_userid, ref s_screenresolution, scategory,
                s_invariant, out s_subvariant);
                

            if (s_message != "OK")
            {
                this.Controls.Clear();
            }
            if (ds.Tables["objektledetekster"].Rows.Count == 0)
            {
                s_subvariant = s_invariant;
                s_message = cCommonSQL.GetMainSetup(activeconn, true, ref ds, cStartData.DBOwner.ToUpper(), ref s_screenresolution, scategory,
                    s_invariant, out s_subvariant);
                if (s_message != "OK")
                {
                    this.Controls.Clear();
                }
                s_userid = cStartData.DBOwner.ToUpper();
            }


            // The resolved variant replaces the requested one and is exposed through
            // RepPanelVariant.
            s_panvariant = s_subvariant;

            if (ds.Tables["objektledetekster"].Rows.Count > 0)
            {
                s_formname = ds.Tables["objektledetekster"].Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString();
                string s_tabpage = ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper();
                // The main row's type chooses the variant for its fields: STDMAIN and STDMAIN_RO
                // use the row's list type (the _RO form read-only). VARMAIN keeps the requested
                // variant for its VARGROUPs, and others use the resolved variant.
                if (s_tabpage == "STDMAIN")
                {
                    CreateDetailFields(null, ref i_cell_height, false, s_formname,
                            ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(),
                            s_userid, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), false);
                }
                else if (s_tabpage == "STDMAIN_RO")
                {
                    CreateDetailFields(null, ref i_cell_height, false, s_formname,
                            ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(),
                            s_userid, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), true);
                }
                else if (s_tabpage == "VARMAIN")
                {
                    bool b_rtf;

                    b_rtf = false;
                    CreateDetailFields(null, ref i_cell_height, false, s_formname,
                            ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(),
                            s_userid, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), false, s_invariant, ref b_rtf, 0);
                }
                else
                {
                    CreateDetailFields(null, ref i_cell_height, false, s_formname,
                        ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(),
                        s_userid, scategory, s_subvariant, false);
                }
            }

            // Leaves a 10 gap after the main fields.
            i_cell_height += 10;
            ds.Dispose();

            ds = new DataSet();
            string s_sqlstmt = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, " +
                      "ledetekst_fr, feltnavn, felttype, listtype, sortering, modul from objektledetekster";
            string s_where = " brukerid = '" + s_userid + "' and (felttype = 'TABPAGE' or felttype = 'STDTABPAGE' or felttype = 'STDTABPAGE_J' or felttype = 'STDTABPAGE_RO') and vis <> 'N' and kategori = '" + scategory +
                "' and variant = '" + s_subvariant + "' and skjermopplosning = '" + s_screenresolution + "'";

            string s_sortorder = " order by sortering";


            s_message = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster",
                s_sqlstmt, s_where, s_sortorder, cStartData.ConfigType);
            if (s_message != "OK")
            {
                throw new cDBException(s_message);
            }

            /* Tab pages or folders*/
            if (ds.Tables["objektledetekster"].Rows.Count > 0)
            {
                foreach (DataRowView dtrow in ds.Tables["objektledetekster"].DefaultView)
                {
                    DataRow drw = dtrow.Row;
                    string s_modul = "";
                    s_modul = drw["modul"].ToString();
                    // Tab pages without a module always show; others only when their module is
                    // enabled.
                    if (s_modul.Length == 0 || JTLib.cStartData.CheckModule(s_modul))
                    {
                        bool b_rtf = false;

                        if (drw["felttype"].ToString().ToUpper() == "STDTABPAGE")
                        {
                            CreateDetailFields(null, ref i_cell_height, false,
                                drw["ledetekst_" + cStartData.LangSuffix].ToString(),
                                drw["feltnavn"].ToString(), s_userid, scategory, drw["listtype"].ToString(), false, null, ref b_rtf, 0);
                        }
                        else if (drw["felttype"].ToString().ToUpper() == "STDTABPAGE_RO")
                        {
                            CreateDetailFields(null, ref i_cell_height, false,
                               drw["ledetekst_" + cStartData.LangSuffix].ToString(),
                               drw["feltnavn"].ToString(), s_userid, scategory, drw["listtype"].ToString(), true, null, ref b_rtf, 0);
                        }
                        else if (drw["felttype"].ToString().ToUpper() == "STDTABPAGE_J")
                        {
                            // Job tab pages pick a list type from the requested variant. Examples:
                            // TEKST with "JS" in the variant gives TEKST_JS; variant "BXA" gives
                            // TEKST_BESTA and "BXU" TEKST_BEST; KVITT with a variant ending "D"
                            // gives KVITT_DELV and "I" gives KVITT_IKKE.
                            string s_listtype = drw["listtype"].ToString();
                            if (s_listtype == "TEKST" || s_listtype == "PLAN")
                            {
                                if (s_invariant.IndexOf("JS") > -1)
                                {
                                    s_listtype = s_listtype + "_JS";
                                }
                                else if (s_invariant.Substring(0, 1) == "B")
                                {
                                    if (s_invariant.Substring(s_invariant.Length - 1) == "A")
                                    {
                                        s_listtype = s_listtype + "_BESTA";
                                    }
                                    else
                                    {
                                        s_listtype = s_listtype + "_BEST";
                                    }
                                }
                            }
                            else if (s_listtype == "KVITT")
                            {
                                if (s_invariant.Substring(s_invariant.Length - 1, 1) == "D")
                                {
                                    s_listtype = s_listtype + "_DELV";
                                }
                                else if (s_invariant.Substring(s_invariant.Length - 1, 1) == "I")
                                {
                                    s_listtype = s_listtype + "_IKKE";
                                }
                            }
                            CreateDetailFields(null, ref i_cell_height, false,
                                    drw["ledetekst_" + cStartData.LangSuffix].ToString(),
                                    drw["feltnavn"].ToString(), s_userid, scategory,
                                    s_listtype, false, null, ref b_rtf, 0);

                        }
                        else
                        {
                            CreateDetailFields(null, ref i_cell_height, false,
                                drw["ledetekst_" + cStartData.LangSuffix].ToString(),
                                drw["feltnavn"].ToString(), s_userid, scategory, s_subvariant, false, null, ref b_rtf, 0);
                        }
                    }
                }
            }
            else
            {
                // Without tab pages the single object-detail row is used, with the same STD and
                // _RO rules as the main row.
                s_message = "OK";
                s_where = " brukerid = '" + s_userid + "' and (felttype = 'OBJECTDETAIL' or felttype = 'STDOBJECTDETAIL' or felttype = 'STDOBJECTDETAIL_RO') and kategori = '" + scategory +
                    "' and variant = '" + s_subvariant + "' and skjermopplosning = '" + s_screenresolution + "'";


                s_message = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster",
                    s_sqlstmt, s_where, s_sortorder, cStartData.ConfigType);
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }
                if (ds.Tables["objektledetekster"].Rows.Count > 0)
                {
                    if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDOBJECTDETAIL")
                    {
                        CreateDetailFields(null, ref i_cell_height, false,
                                ds.Tables["objektledetekster"].Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString(),
                                ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_userid, scategory,
                            ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), false);
                    }
                    else if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDOBJECTDETAIL_RO")
                    {
                        CreateDetailFields(null, ref i_cell_height, false,
                            ds.Tables["objektledetekster"].Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString(),
                            ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_userid, scategory,
                            ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), true);
                    }
                    else
                    {
                        CreateDetailFields(null, ref i_cell_height, false,
                            ds.Tables["objektledetekster"].Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString(),
                            ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_userid, scategory,
                            s_subvariant, false);
                    }
                
                }
            }
        }
        catch (JTDBConn.cDBException ex)
        {
            JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
            this.Controls.Clear();
        }
        catch (Exception ex)
        {
            JTUserMessage.cUserMessage.ExceptionHandling(ex);
            this.Controls.Clear();
        }
    }
    /// <summary>
    /// Places a control with no extra gap.
    /// </summary>
    private void AddDetail(XRControl ctl)
    {
        AddDetail(ctl, 0);
    }

    /// <summary>
    /// Places a control on the active band below the previous one. After a generated band it first
    /// opens a new DetailReportBand with an empty detail band and registers it, so the control
    /// prints after that band.
    /// </summary>
    private void AddDetail(XRControl ctl, int i_deltay)
    {
        if (newbandneeded)
        {
            DevExpress.XtraReports.UI.DetailReportBand rep_det = new DevExpress.XtraReports.UI.DetailReportBand();
            DevExpress.XtraReports.UI.DetailBand rep_det_det = new DevExpress.XtraReports.UI.DetailBand();

            rep_det_det.Height = 0;
            rep_det_det.KeepTogether = true;

            rep_det.Bands.Add(rep_det_det);

            activeband = rep_det_det;
            newbandneeded = false;

            DetailReportInfo thedetailreport = new DetailReportInfo();
            thedetailreport.bandtype = "Detail";
            thedetailreport.detailreport = rep_det;
            a_detailreportbands.Add(thedetailreport);

            i_nextypos = i_deltay;
        }

        if (ctl != null)
        {
            // Example: i_nextypos 40, height 25, gap 20 gives Top 60 and next position 85. The
            // first control on an empty band is moved to Top 10, and the next one starts at 10 +
            // its height.
            ctl.Top = i_nextypos + i_deltay;
            i_nextypos = i_nextypos + ctl.Height + i_deltay;

            // Every control placed this way is forced to width 600, also on landscape pages.
            ctl.Width = 600;
            ctl.CanShrink = true;
            if (activeband.Controls.Count == 0)
            {

                ctl.Top = 10;
                i_nextypos = 10 + ctl.Height;
            }
            activeband.Controls.Add(ctl);
        }
    }
    /// <summary>
    /// One column from GetColumnSetup: ColType is "Column" or "Column_" plus the calculate value,
    /// and Col holds the cJTXRTableCell with its cControl in Tag.
    /// </summary>
    protected struct NewColums
    {
        public string ColType;
        public object Col;
    }
}
}
