/*
 * Manages a detail panel's edit controls, kept in typed ArrayLists and exposed through properties.
 * It turns tagged search controls into query fields and moves technical property values between a
 * property DataTable and the controls of the properties group. UpdateProperties(string) gets its
 * table from GetPropertyData, which reuses a table in ds_object or queries one using names in
 * grp_properties.Tag and fills in missing tek_nr rows. The DataTable overload then either writes
 * control values into tekn_verdi ("Save") or loads them back into the controls. The control lists
 * must be created by CreateArrayLists before any of this runs, and the methods share s_panobjid,
 * ds_object and activeconn.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using QuadaNix;
using SeldaNex;

#endregion

namespace QuadaNix
{
    public partial class cDetPanel : cJTPanelControl
    {
        private cJTXtraTabControl tac_dettab;
        private cJTPanelControl pan_dettab;
        private cJTPanelControl pan_main;
        private cJTGroupControl grp_properties;
        private cJTPanelControl pan_properties;
        private PictureBox pic_thb;
        /// <summary>
        /// Returned by EquipGroupExists; nothing in this part of the class assigns it.
        /// </summary>
        private bool b_equipgroupexists;
        /// <summary>
        /// Field-level table name; GetPropertyType declares its own local of the same name, so it
        /// neither reads nor changes this field.
        /// </summary>
        private string s_tablename;
        /// <summary>
        /// Dataset searched by name for the property table, "utstyr", "t45reserve_del", "objekter"
        /// and the data object's own table; after a save its table is also the binding source ended
        /// on the parent form.
        /// </summary>
        private DataSet ds_object;
        private cObject pan_dataobject;
        /// <summary>
        /// Text-type edit controls whose Tag is a cControl; UpdateProperties casts each to BaseEdit
        /// and ClearProperties removes property controls from it.
        /// </summary>
        private ArrayList a_txb_tags;
        private ArrayList a_buttonedits;
        private ArrayList a_memoedits;
        private ArrayList a_dateedits;
        private ArrayList a_checkedits;
        private ArrayList a_groups;
        private ArrayList a_detgrids;
        private ArrayList a_listviews;
        private ArrayList a_listgrids;
        private ArrayList a_lookupedits;
        private ArrayList a_comboboxedits;
        private ArrayList a_checkedcomboboxes;
        private ArrayList a_listboxes;
        private ArrayList a_labels;
        private ArrayList a_specialcomboboxes;
        private ArrayList a_mruedits;
        private ArrayList a_rtffields;
        private ArrayList a_rtfeditribbonfields;
        private ArrayList a_objpanels;
        private ArrayList a_subforms;
        private ArrayList a_detachedbuttonedits;
        private ArrayList a_buttons;
        private ArrayList a_timeedits;
        private ArrayList a_hyperlinks;
        private ArrayList a_imagecontrols; 
        private ArrayList a_styles;
        private Control ctl_main;
        /// <summary>
        /// tek_nr values that GetPropertyData uses to add a blank row for each property the loaded
        /// table lacks.
        /// </summary>
        private ArrayList al_propertyindexes;
        private Hashtable ht_propertyfieldmapping;
        private bool b_searchform;
        private int i_tab;
        private bool b_databind;
        private bool b_extratabs;
        private string s_dettype;
        private string s_image_id;
        private int iworkheight;
        private int iworkwidth;
        private string s_pancategory;
        private string s_panvariant;
        private string s_objproptype;
        private string s_formname;
        private string s_formcontroltype;
        private string s_formmode;
        private string s_panlevel;
        private bool b_properties;
        private bool b_listgrid;
        private bool b_doc_var;
        private bool b_panelreadonly;
        /// <summary>
        /// "DEFAULT" makes WorkWidthForm return a fixed 615 instead of the layout's detail width.
        /// </summary>
        private string s_screenresolution;
        private ToolTip tt_doc;
        private bool b_binddataonbuild;
        private int i_tabindex;
        /// <summary>
        /// Connection used for the fallback queries; GetDataSet reports success by returning the
        /// string "OK".
        /// </summary>
        private DatabaseHandler activeconn;
        private BindingSource mastergridbinding;
        private string s_mastergridcategory;
        private string s_pantype;
        private bool b_keep;

        public event EventHandler jtdetpaneldataupdated;
        public event EventHandler jtpanelfocuseddetailchanged;
        public event EventHandler jtrtfeditorchanged;
        public event EventHandler jtrtfeditadded;

        public bool HasEquipSearchFields { get; set; }

        /// <summary>
        /// Check if equipment group exists
        /// </summary>
        public bool EquipGroupExists
        {
            get { return b_equipgroupexists; }
        }

        public ArrayList SubForms
        {
            get { return a_subforms; }
        }

        /// <summary>
        /// Returns a_detgrids, not a_listgrids; ListGridControls below returns a_listgrids.
        /// </summary>
        public ArrayList ListGrids
        {
            get { return a_detgrids; }
        }

        public ArrayList ListGridControls
        {
            get { return a_listgrids; }
        }

        public ArrayList ObjectPanels
        {
            get { return a_objpanels; }
        }

        public ArrayList LookupEdits
        {
            get { return a_lookupedits; }
        }

        public ArrayList StyleEdits
        {
            get { return a_styles; }
        }

        public ArrayList ListBoxes
        {
            get { return a_listboxes; }
        }

        public ArrayList Labels
        {
            get { return a_labels; }
        }

        /// <summary>
        /// True only after s_proptype has been set to "STD", which CreateStdProperties does before
        /// building the properties.
        /// </summary>
        public bool HasStandardProperties
        {
            get
            {
                if (s_proptype == "STD")
                    return true;
                return false;
            }
        }

        public ArrayList CheckedComboBoxes
        {
            get { return a_checkedcomboboxes; }
        }

        public ArrayList SpecialComboBoxes
        {
            get { return a_specialcomboboxes; }
        }

        public ArrayList MRUEdits
        {
            get { return a_mruedits; }
        }

        public ArrayList RTFEditRibbonFields
        {
            get { return a_rtfeditribbonfields; }
        }

        public ArrayList ListDetailViews
        {
            get { return a_listviews; }
        }

        public ArrayList TextControlsVal
        {
            get { return a_txb_tags; }
        }

        public ArrayList ButtonEdits
        {
            get { return a_buttonedits; }
        }

        public ArrayList MemoEdits
        {
            get { return a_memoedits; }
        }

        public ArrayList CheckEdits
        {
            get { return a_checkedits; }
        }

        public ArrayList DateEdits
        {
            get { return a_dateedits; }
        }

        public ArrayList DetachedButtonEdits
        {
            get { return a_detachedbuttonedits; }
        }

        public ArrayList Buttons
        {
            get { return a_buttons; }
        }

        public ArrayList TimeEdits
        {
            get { return a_timeedits; }
        }

        public ArrayList Groups
        {
            get { return a_groups; }
        }

        public ArrayList HyperLinks
        {
            get { return a_hyperlinks; }
        }

        public ArrayList ImageControls
        {
            get { return a_imagecontrols; }
        }

        public string PanFormName
        {
            get { return s_formname; }
        }

        public string PanelFormMode
        {
            get { return s_formmode; }
        }

        public PictureBox THB
        {
            get { return pic_thb; }
        }

        public bool HasDocVar
        {
            get { return b_doc_var; }
        }

        public cObject DBValObject
        {
            get { return pan_dataobject; }
            set { pan_dataobject = value; }
        }

        /// <summary>
        /// Width for form
        /// </summary>
        public int WorkWidthForm
        {
            // Any other resolution value, including null, falls through to
            // cJTWinLayout.DetailWidth.
            get
            {
                if (s_screenresolution == "DEFAULT")
                    return 615;
                return cJTWinLayout.DetailWidth;
            }
        }


        /// <summary>
        /// Get workwidth
        /// </summary>
        public int WorkWidth
        {
            get { return iworkwidth; }
        }

        public cJTGroupControl PropertyGroup
        {
            get { return grp_properties; }
        }


        /// <summary>
        /// Get workheight
        /// </summary>
        public int WorkHeight
        {
            get { return iworkheight; }
        }


        /// <summary>
        /// Get the object id of this object
        /// </summary>
        public string PanelObjectid
        {
            get { return s_panobjid; }
            set { s_panobjid = value; }
        }


        /// <summary>
        /// Set number of tabs in detail panels
        /// </summary>
        public int NoOfTabs
        {
            // Write-only; there is no getter, so i_tab is read only inside the class.
            set { i_tab = value; }
        }

        public Control PanTabControl
        {
            get { return tac_dettab; }
        }

        public Control UpperPanelControl
        {
            get { return pan_main; }
        }

        public Control MainControl
        {
            get { return ctl_main; }
        }


        /// <summary>
        /// Get number of text controls
        /// </summary>
        public int TextControlsNo
        {
            // Reads Count directly, so a_txb_tags must already exist, as CreateArrayLists makes
            // it.
            get { return a_txb_tags.Count; }
        }

        /// <summary>
        /// Create arraylists for all controls
        /// </summary>
        private void CreateArrayLists()
        {
            // Each call replaces the lists with new empty ones, so any controls registered earlier
            // are no longer reachable through the list properties.
            a_buttonedits = new ArrayList();
            a_memoedits = new ArrayList();
            a_checkedits = new ArrayList();
            a_lookupedits = new ArrayList();
            a_checkedcomboboxes = new ArrayList();
            a_listboxes = new ArrayList();
            a_labels = new ArrayList();
            a_dateedits = new ArrayList();
            a_detgrids = new ArrayList();
            a_listgrids = new ArrayList();
            a_listviews = new ArrayList();
            a_mruedits = new ArrayList();
            a_objpanels = new ArrayList();
            a_rtfeditribbonfields = new ArrayList();
            a_specialcomboboxes = new ArrayList();
            a_subforms = new ArrayList();
            a_groups = new ArrayList();
            a_txb_tags = new ArrayList();
            a_detachedbuttonedits = new ArrayList();
            a_buttons = new ArrayList();
            a_timeedits = new ArrayList();
            a_hyperlinks = new ArrayList();
            a_imagecontrols = new ArrayList();
            a_styles = new ArrayList();
        }


        /// <summary>
        /// Check if update is allowed for a control
        /// </summary>
        /// <param name="ctl"></param>
        /// <returns></returns>
        private bool UpdateAllowed(cControl ctl)
        {
            // A null flag allows updates. "N" blocks them, "A" allows them only for an
            // administrator, and any other value allows them.
            if (ctl.UpdateAllowedField != null)
            {
                if (ctl.UpdateAllowedField == "N")
                    return false;
                if (ctl.UpdateAllowedField == "A")
                {
                    if (cStartData.CheckIfAdmin())
                        return true;
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Read the values entered in the tagged controls - form version
        /// </summary>
        /// <param name="ctl"></param>
        /// <returns></returns>
        private cObject.PanQuery GetOneQryField(Control ctl)
        {
            // The query is returned even when nothing below applies, so callers get an unfilled
            // PanQuery for untagged, empty or non-BaseEdit controls.
            var qry = new cObject.PanQuery();
            try
            {
                // Both Tag and EditValue are cast directly. A control that is not a BaseEdit, or
                // whose Tag is not a cControl, throws, the empty catch swallows it, and the fields
                // set so far stay as they are.
                if (ctl.Tag != null && ((BaseEdit) ctl).EditValue != null && ((BaseEdit) ctl).EditValue.ToString().Length > 0)
                {
                    qry.tablename = ((cControl) ctl.Tag).FieldTable;
                    qry.fieldname = ((cControl) ctl.Tag).FieldName;
                    qry.fieldtype = ((cControl) ctl.Tag).FieldType;
                    qry.fieldtext = ((cControl) ctl.Tag).FieldCaption;
                    qry.validatetype = ((cControl) ctl.Tag).ControlValidateType;
                    qry.fieldvalue = ((BaseEdit) ctl).EditValue.ToString();
                    qry.fielddisplayvalue = qry.fieldvalue;
                    // Field types containing "DATO" are normalised to a date with no time, written
                    // as a short date string in the current culture; if the conversion fails the
                    // raw text is kept.
                    if (qry.fieldtype.IndexOf("DATO") > -1)
                    {
                        try
                        {
                            var dt = Convert.ToDateTime(((BaseEdit) ctl).EditValue);
                            dt = dt.Date; // ensure time is trimmed
                            qry.fieldvalue = dt.ToShortDateString();
                        }
                        catch
                        {
                            qry.fieldvalue = ((BaseEdit) ctl).EditValue.ToString();
                        }
                    }
                    // IndexOf != 0 means the field name does not start with "jobbspes_k", so only
                    // those fields keep '*' and '?' as typed characters.
                    if (qry.fieldname.ToLower().IndexOf("jobbspes_k") != 0)
                    {
                        // '*' becomes the SQL LIKE wildcard '%'. The quoted literal '**' is first
                        // swapped for a marker string and restored afterwards so it survives; for
                        // example "x = '**' and y*" becomes "x = '**' and y%".
                        if (qry.fieldvalue.IndexOf("*") > -1)
                        {
                            if (qry.fieldvalue.IndexOf("'**'") > -1)
                            {
                                qry.fieldvalue = qry.fieldvalue.Replace("'**'", "'stjernestjerne'");
                                qry.fieldvalue = qry.fieldvalue.Replace("*", "%");
                                qry.fieldvalue = qry.fieldvalue.Replace("'stjernestjerne'", "'**'");
                            }
                            else
                                qry.fieldvalue = qry.fieldvalue.Replace("*", "%");
                        }
                        // '?' becomes the single-character LIKE wildcard '_'. The quoted literal
                        // '§?' is protected the same way, so "A?C" becomes "A_C" while '§?' stays
                        // unchanged.
                        if (qry.fieldvalue.IndexOf("?") > -1)
                        {
                            if (qry.fieldvalue.IndexOf("'§?'") > -1)
                            {
                                qry.fieldvalue = qry.fieldvalue.Replace("'§?'", "'paragrafsporsmal'");
                                qry.fieldvalue = qry.fieldvalue.Replace("?", "_");
                                qry.fieldvalue = qry.fieldvalue.Replace("'paragrafsporsmal'", "'§?'");
                            }
                            else
                                qry.fieldvalue = qry.fieldvalue.Replace("?", "_");
                        }
                    }
                    // A control with an SQL list of values turns the query field into type "sql"
                    // and carries the list definition in whereno instead of a plain column
                    // comparison.
                    if (((cControl) ctl.Tag).ControlLOVType == "SQL" && ((cControl) ctl.Tag).ControlLOV.Length > 0)
                    {
                        qry.fieldtype = "sql";
                        qry.whereno = ((cControl) ctl.Tag).ControlLOV;
                    }
                    qry.validatesql = ((cControl) ctl.Tag).ControlValidate;
                }
            }
            catch
            {
            }
            return qry;
        }

        /// <summary>
        /// Check if a query field is initialised for a tagged control
        /// </summary>
        /// <param name="qry"></param>
        /// <param name="ctl"></param>
        /// <param name="b_rep"></param>
        /// <returns></returns>
        private bool CheckQueryField(cObject.PanQuery qry, Control ctl, bool b_rep)
        {
            bool foundfield = false;
            // Hidden controls are matched only when b_rep is true; the non-short-circuit |
            // evaluates both operands, which has no effect here.
            if (ctl.Visible | b_rep)
            {
                // Matching ignores case on both table and column. For example, "UTSTYR"/"Navn"
                // matches a control tagged "utstyr"/"navn".
                if (qry.tablename.ToLower() == ((cControl) ctl.Tag).FieldTable.ToLower() && qry.fieldname.ToLower() == ((cControl) ctl.Tag).FieldName.ToLower())
                {
                    foundfield = true; // found match in table column
                }
                else if (qry.fieldname.ToLower() == "k1" || qry.fieldname.ToLower() == "k2" || qry.fieldname.ToLower() == "k3" || qry.fieldname.ToLower() == "k4" || qry.fieldname.ToLower() == "k5" || qry.fieldname.ToLower() == "k6" || qry.fieldname.ToLower() == "k7" || qry.fieldname.ToLower() == "k8" || qry.fieldname.ToLower() == "k9" || qry.fieldname.ToLower() == "k10")
                {
                    // For the names k1 to k10 the table is ignored, so a query on "K3" from any
                    // table matches a visible control whose field name is "k3".
                    if (qry.fieldname.ToLower() == ((cControl) ctl.Tag).FieldName.ToLower())
                    {
                        foundfield = true; // found match in table column
                    }
                }
            }
            return foundfield;
        }

        /// <summary>
        /// Get size and type of font from tag. Tag may contain Bold, Header and/or Size
        /// </summary>
        /// <param name="s_fonttype"></param>
        /// <returns></returns>
        private Font GetFieldFont(string s_fonttype)
        {
            var size = 0;
            // The two characters right after "Size" are parsed as the point size. "BoldSize12"
            // gives a bold 12-point font; fewer than two characters after "Size", or non-digits,
            // make the conversion throw.
            size = s_fonttype.IndexOf("Size");
            // When "Size" is absent, size stays -1, and a parsed "00" gives 0; both count as no
            // size in the checks below.
            if (size > -1)
                size = Convert.ToInt32(s_fonttype.Substring(size + 4, 2));
            // Bold is checked before Header, so a tag containing both gets the bold font.
            if (s_fonttype.IndexOf("Bold") > -1)
            {
                if (size > 0)
                    return cJTFonts.JTBoldFont(size);
                return cJTFonts.JTBoldFont();
            }
            if (s_fonttype.IndexOf("Header") > -1)
            {
                if (size > 0)
                    return cJTFonts.HeaderFont(size);
                return cJTFonts.HeaderFont();
            }
            if (size > 0)
                return cJTFonts.JTFontSetSize(size);
            // A tag with no Bold, Header or positive size returns null.
            return null;
        }


        /// <summary>
        /// Get the necessary dataset if it exists. Get if the main tagged utstyr group
        /// has no associated object, otherwise the data is ready at the module's Validate
        /// event
        /// </summary>
        /// <returns></returns>
        private DataTable GetPropertyData()
        {
            DataTable dtbl_prop = null;
            try
            {
                DataSet ds = null;
                // The group's Tag is a string array: element 2 is the property table name and
                // element 3 is the key column used in the WHERE clause.
                var a = (String[]) grp_properties.Tag;

                // A table already loaded in ds_object under that name is preferred over a fresh
                // query.
                foreach (DataTable dtbl in ds_object.Tables)
                {
                    if (dtbl.TableName == a[2])
                        dtbl_prop = dtbl;
                }
                if (dtbl_prop == null)
                {
                    // An empty object id is turned into "0" so the WHERE clause below always has a
                    // value.
                    if ((s_panobjid.Length == 0) || (s_panobjid == "0"))
                        s_panobjid = "0";

                    ds = new DataSet();
                    string where;
                    // The "resdel_k" key is compared as a quoted string with embedded quotes
                    // doubled. Any other key goes through NumericObjectId, whose FormatException
                    // is caught below and shown as a message, leaving the result null.
                    if (a[3] == "resdel_k")
                        where = a[3] + " = '"+s_panobjid.Replace("'", "''")+"'";
                    else
                        where = a[3] + " = " + NumericObjectId(s_panobjid);

                    // Rows come back ordered by sortering and then tek_nr; any result other than
                    // "OK" aborts with a DatabaseException, which is shown to the user.
                    if (activeconn.GetDataSet(ds, a[2], "select * from " + a[2] + " where " + where + " order by sortering, tek_nr") !=
                        "OK")
                        throw new DatabaseException();
                    // Only a single returned table is accepted; otherwise dtbl_prop stays null.
                    if (ds.Tables.Count == 1)
                        dtbl_prop = ds.Tables[a[2]];
                }
                // Padding happens only when the table has fewer rows than there are expected
                // indexes, and only for t137uts_tekn and t270jobb_det.
                if (dtbl_prop != null && al_propertyindexes != null)
                {
                    if (al_propertyindexes != null && al_propertyindexes.Count > 0 && dtbl_prop.Rows.Count < al_propertyindexes.Count)
                    {
                        if (a[2] == "t137uts_tekn" || a[2] == "t270jobb_det")
                        {
                            for (var i = 0; i < al_propertyindexes.Count; i++)
                            {
                                string av1 = al_propertyindexes[i].ToString();
                                // Each expected tek_nr without a row gets a new one. For example,
                                // indexes {1, 2, 5} with one existing row for 1 adds rows 2 and 5.
                                // The rows go into the table itself, so a table taken from
                                // ds_object gains them too.
                                if (dtbl_prop.Select("tek_nr=" + av1).Length == 0)
                                {
                                    DataRow dr2 = dtbl_prop.NewRow();
                                    // objid is set only when the object id is non-empty; the new
                                    // rows carry no other values.
                                    if (s_panobjid.Length > 0)
                                        dr2["objid"] = s_panobjid;
                                    dr2["tek_nr"] = av1;
                                    dtbl_prop.Rows.Add(dr2);
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException c)
            {
                // Database failures show the driver message and return whatever dtbl_prop held
                // when the failure happened.
                cUserMessage.ShowMessage(c.DatabaseMessage);
            }
            catch (Exception d)
            {
                cUserMessage.ShowMessage(d.Message);
            }
            return dtbl_prop;
        }


        /// <summary>
        /// Return a numeric object id in invariant form for use in a query
        /// </summary>
        /// <param name="objid"></param>
        /// <returns></returns>
        private static string NumericObjectId(string objid)
        {
            long id;
            // Leading and trailing spaces are trimmed and the invariant culture is used, so " 0042
            // " becomes "42" and "-7" stays "-7"; null or non-integer text throws FormatException.
            if (objid == null || !long.TryParse(objid.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                throw new FormatException("Invalid object id: " + objid);
            return id.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get the correct property type for an object
        /// </summary>
        /// <param name="stablename"></param>
        /// <returns></returns>
        private string GetPropertyType(string stablename)
        {
            string objtype = null;
            try
            {
                // Without a properties panel, or with an empty or "0" object id, the method
                // returns null and runs no queries.
                if (pan_properties != null)
                {
                    // Local variable that hides the field of the same name. It starts as "utstyr",
                    // becomes "objekter" for "object_prop_def", and becomes "t45reserve_del" when
                    // the category is "RESDEL", which overrides "objekter".
                    string s_tablename = "utstyr";
                    if (stablename == "object_prop_def")
                        s_tablename = "objekter";
                    if (s_pancategory == "RESDEL")
                        s_tablename = "t45reserve_del";
                    if (s_panobjid != null && s_panobjid.Length > 0 && s_panobjid != "0")
                    {
                        try
                        {
                            if (s_tablename == "utstyr")
                            {
                                // The first row's utstyr_k in a loaded "utstyr" table is used. The
                                // else-if below runs only when ds_object has no "utstyr" table at
                                // all.
                                if (ds_object.Tables["utstyr"] != null)
                                {
                                    if (ds_object.Tables["utstyr"].Rows.Count > 0)
                                    {
                                        if (ds_object.Tables["utstyr"].Rows[0]["utstyr_k"].ToString().Length > 0)
                                            objtype = ds_object.Tables["utstyr"].Rows[0]["utstyr_k"].ToString();
                                    }
                                }
                                else if(pan_dataobject.ObjectTableName != null && 
                                        pan_dataobject.ObjectTableName.Length > 0 &&
                                        ds_object.Tables[pan_dataobject.ObjectTableName] != null && 
                                        ds_object.Tables[pan_dataobject.ObjectTableName].Rows.Count > 0)
                                {
                                    // The data object's own table is checked next: utstyr_k is
                                    // preferred and taskproc_code is used as a fallback, each only
                                    // when the column exists and row 0 holds a non-empty value.
                                    if (ds_object.Tables[pan_dataobject.ObjectTableName].Columns.Contains("utstyr_k") && ds_object.Tables[pan_dataobject.ObjectTableName].Rows[0]["utstyr_k"].ToString().Length > 0)
                                            objtype = ds_object.Tables[pan_dataobject.ObjectTableName].Rows[0]["utstyr_k"].ToString();
                                    else if (ds_object.Tables[pan_dataobject.ObjectTableName].Columns.Contains("taskproc_code") && ds_object.Tables[pan_dataobject.ObjectTableName].Rows[0]["taskproc_code"].ToString().Length > 0)
                                        objtype = ds_object.Tables[pan_dataobject.ObjectTableName].Rows[0]["taskproc_code"].ToString();
                                }
                                // When nothing was found in memory, utstyr_k is read from the
                                // database by numeric objid; an empty result leaves null.
                                if (objtype == null)
                                {
                                    var ds_help = new DataSet();
                                    string sresult = activeconn.GetDataSet(ds_help, "utstyr",
                                                      "select utstyr_k from utstyr where objid = " + NumericObjectId(s_panobjid));
                                    if (sresult != "OK")
                                        throw new DatabaseException(sresult);
                                    if (ds_help.Tables[0].Rows.Count > 0)
                                        objtype = ds_help.Tables[0].Rows[0][0].ToString();
                                }
                            }
                            else if (s_tablename == "t45reserve_del")
                            {
                                // The reserve-part lookup, including its database fallback, runs
                                // only when ds_object already holds a "t45reserve_del" table.
                                if (ds_object.Tables["t45reserve_del"] != null)
                                {
                                    if (ds_object.Tables["t45reserve_del"].Rows.Count > 0)
                                    {
                                        if (ds_object.Tables["t45reserve_del"].Rows[0]["utstyr_k"].ToString().Length > 0)
                                            objtype = ds_object.Tables["t45reserve_del"].Rows[0]["utstyr_k"].ToString();
                                    }
                                    // The fallback query compares resdel_k as a quoted string with
                                    // embedded quotes doubled.
                                    if (objtype == null)
                                    {
                                        var ds_help = new DataSet();
                                        string sresult = activeconn.GetDataSet(ds_help, "t45reserve_del",
                                                          "select utstyr_k from t45reserve_del where resdel_k = '" + s_panobjid.Replace("'", "''") + "'");
                                        if (sresult != "OK")
                                            throw new DatabaseException(sresult);
                                        if (ds_help.Tables[0].Rows.Count > 0)
                                            objtype = ds_help.Tables[0].Rows[0][0].ToString();
                                    }
                                }
                            }
                            else
                            {
                                // For "objekter" the category comes only from the loaded dataset;
                                // there is no database fallback.
                                if (ds_object.Tables["objekter"] != null)
                                {
                                    if (ds_object.Tables["objekter"].Rows.Count > 0)
                                    {
                                        if (ds_object.Tables["objekter"].Rows[0]["kategori"].ToString().Length > 0)
                                            objtype = ds_object.Tables["objekter"].Rows[0]["kategori"].ToString();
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
            catch (DatabaseException ex)
            {
                // Errors inside the lookup are swallowed by the inner catch and end with null;
                // these outer handlers only see failures before that block.
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return objtype;
        }

        /// <summary>
        /// Update properties from Details grp. Called from base Form
        /// </summary>
        /// <param name="s_updatetype"></param>
        /// <returns></returns>
        public bool UpdateProperties(string s_updatetype)
        {
            // Loads or pads the property table first; if GetPropertyData returns null, the
            // overload below returns false.
            if (grp_properties != null)
            {
                DataTable dt_prop = GetPropertyData();
                return UpdateProperties(dt_prop, s_updatetype);
            }
            // Without a properties group there is nothing to update, and false means no data
            // changed.
            return false;
        }


        /// <summary>
        /// Update the controls placed directly on form - only on demand from form
        /// local updates
        /// </summary>
        /// <param name="dtprop"></param>
        /// <param name="s_updatetype"></param>
        /// <returns></returns>
        public bool UpdateProperties(DataTable dtprop, string s_updatetype)
        {
            cControl ctl;
            DataRow[] dr;
            var bdataupdated = false;
            // An empty table or an empty properties group skips every step, so no rows are created
            // and false is returned.
            if (dtprop != null)
            {
                if (dtprop.Rows.Count > 0)
                {
                    if (grp_properties.Controls.Count > 0)
                    {
                        // The same load-or-save pass is repeated for lookup, text, check, memo and
                        // MRU controls. Only controls tagged with one of the three property tables
                        // take part, and each control's FieldName is its tek_nr.
                        for (var i = 0; i < a_lookupedits.Count; i++)
                        {
                            ctl = (cControl) ((Control) a_lookupedits[i]).Tag;
                            string s_objid = "objid";
                            // t234resdel_tekn rows are keyed by resdel_k; the other two property
                            // tables use objid.
                            if (ctl.FieldTable == "t234resdel_tekn")
                                s_objid = "resdel_k";
                            if (ctl.FieldTable == "t137uts_tekn" || ctl.FieldTable == "t234resdel_tekn" || ctl.FieldTable == "t270jobb_det")
                            {
                                // FieldName is put unquoted into the filter, so it must be a valid
                                // numeric tek_nr for Select to work.
                                dr = dtprop.Select("tek_nr = " + ctl.FieldName);
                                if (dr.Length == 0)
                                {
                                    // A missing row is created with just tek_nr and the panel's
                                    // object id, both on save and on load, and is then selected
                                    // again so dr[0] points to it.
                                    DataRow drf = dtprop.NewRow();
                                    drf["tek_nr"] = ctl.FieldName;
                                    drf[s_objid] = s_panobjid;
                                    dtprop.Rows.Add(drf);
                                    dr = dtprop.Select("tek_nr = " + ctl.FieldName);
                                }
                                if (dr.Length != 0)
                                {
                                    // "Save" copies the control into tekn_verdi only when the text
                                    // differs and clears a non-empty value to DBNull when the
                                    // control is null. Any other update type loads tekn_verdi into
                                    // the control as a string.
                                    if (s_updatetype == "Save")
                                    {
                                        if (((LookUpEdit) a_lookupedits[i]).EditValue != null)
                                        {
                                            // Comparing string forms avoids marking a row changed
                                            // when the value is the same. bdataupdated reports
                                            // whether any row was written.
                                            if (((LookUpEdit) a_lookupedits[i]).EditValue.ToString() != dr[0]["tekn_verdi"].ToString())
                                            {
                                                dr[0]["tekn_verdi"] = ((LookUpEdit) a_lookupedits[i]).EditValue;
                                                dr[0].EndEdit();
                                                bdataupdated = true;
                                            }
                                        }
                                        else if (dr[0]["tekn_verdi"].ToString().Length > 0)
                                        {
                                            dr[0]["tekn_verdi"] = DBNull.Value;
                                            dr[0].EndEdit();
                                            bdataupdated = true;
                                        }
                                    }
                                    else
                                        ((LookUpEdit) a_lookupedits[i]).EditValue = dr[0]["tekn_verdi"].ToString();
                                }
                            }
                        }
                        // Text controls follow the same pattern, read through BaseEdit.EditValue.
                        for (var i = 0; i < a_txb_tags.Count; i++)
                        {
                            ctl = (cControl) ((Control) a_txb_tags[i]).Tag;
                            string s_objid = "objid";
                            if (ctl.FieldTable == "t234resdel_tekn")
                                s_objid = "resdel_k";
                            if (ctl.FieldTable == "t137uts_tekn" || ctl.FieldTable == "t234resdel_tekn" || ctl.FieldTable == "t270jobb_det")
                            {
                                dr = dtprop.Select("tek_nr = " + ctl.FieldName);
                                if (dr.Length == 0)
                                {
                                    DataRow drf = dtprop.NewRow();
                                    drf["tek_nr"] = ctl.FieldName;
                                    drf[s_objid] = s_panobjid;
                                    dtprop.Rows.Add(drf);
                                    dr = dtprop.Select("tek_nr = " + ctl.FieldName);
                                }
                                if (dr.Length != 0)
                                {
                                    var tb = (BaseEdit) a_txb_tags[i];
                                    if (s_updatetype == "Save")
                                    {
                                        if (tb.EditValue != null)
                                        {
                                            if (tb.EditValue.ToString() != dr[0]["tekn_verdi"].ToString())
                                            {
                                                dr[0]["tekn_verdi"] = tb.EditValue;
                                                dr[0].EndEdit();
                                                bdataupdated = true;
                                            }
                                        }
                                        else if (dr[0]["tekn_verdi"].ToString().Length > 0)
                                        {
                                            dr[0]["tekn_verdi"] = DBNull.Value;
                                            dr[0].EndEdit();
                                            bdataupdated = true;
                                        }
                                    }
                                    else
                                        tb.EditValue = dr[0]["tekn_verdi"].ToString();
                                }
                            }
                        }
                        // Check edits store their EditValue directly, so tekn_verdi holds whatever
                        // value type the check edit gives.
                        for (var i = 0; i < a_checkedits.Count; i++)
                        {
                            ctl = (cControl) ((Control) a_checkedits[i]).Tag;
                            string s_objid = "objid";
                            if (ctl.FieldTable == "t234resdel_tekn")
                                s_objid = "resdel_k";
                            if (ctl.FieldTable == "t137uts_tekn" || ctl.FieldTable == "t234resdel_tekn" || ctl.FieldTable == "t270jobb_det")
                            {
                                dr = dtprop.Select("tek_nr = " + ctl.FieldName);
                                if (dr.Length == 0)
                                {
                                    DataRow drf = dtprop.NewRow();
                                    drf["tek_nr"] = ctl.FieldName;
                                    drf[s_objid] = s_panobjid;
                                    dtprop.Rows.Add(drf);
                                    dr = dtprop.Select("tek_nr = " + ctl.FieldName);
                                }
                                if (dr.Length != 0)
                                {
                                    var tb = (cJTCheckEdit) a_checkedits[i];
                                    if (s_updatetype == "Save")
                                    {
                                        if (tb.EditValue != null)
                                        {
                                            if (tb.EditValue.ToString() != dr[0]["tekn_verdi"].ToString())
                                            {
                                                dr[0]["tekn_verdi"] = tb.EditValue;
                                                dr[0].EndEdit();
                                                bdataupdated = true;
                                            }
                                        }
                                        else if (dr[0]["tekn_verdi"].ToString().Length > 0)
                                        {
                                            dr[0]["tekn_verdi"] = DBNull.Value;
                                            dr[0].EndEdit();
                                            bdataupdated = true;
                                        }
                                    }
                                    else
                                        tb.EditValue = dr[0]["tekn_verdi"].ToString();
                                }
                            }
                        }
                        // Memo controls follow the same pattern, with the length limit below.
                        for (var i = 0; i < a_memoedits.Count; i++)
                        {
                            ctl = (cControl) ((Control) a_memoedits[i]).Tag;
                            string s_objid = "objid";
                            if (ctl.FieldTable == "t234resdel_tekn")
                                s_objid = "resdel_k";
                            if (ctl.FieldTable == "t137uts_tekn" || ctl.FieldTable == "t234resdel_tekn" || ctl.FieldTable == "t270jobb_det")
                            {
                                dr = dtprop.Select("tek_nr = " + ctl.FieldName);
                                if (dr.Length == 0)
                                {
                                    DataRow drf = dtprop.NewRow();
                                    drf["tek_nr"] = ctl.FieldName;
                                    drf[s_objid] = s_panobjid;
                                    dtprop.Rows.Add(drf);
                                    dr = dtprop.Select("tek_nr = " + ctl.FieldName);
                                }
                                if (dr.Length != 0)
                                {
                                    var tb = (BaseEdit) a_memoedits[i];
                                    if (s_updatetype == "Save")
                                    {
                                        if (tb.EditValue != null)
                                        {
                                            if (tb.EditValue.ToString() != dr[0]["tekn_verdi"].ToString())
                                            {
                                                // Memo text longer than 255 characters is cut to its
                                                // first 255 before storing; a 300-character memo is
                                                // saved as characters 0 to 254.
                                                if (tb.EditValue.ToString().Length > 255) 
                                                { 
                                                    dr[0]["tekn_verdi"] = tb.EditValue.ToString().Substring(0, 255); 
                                                } 
                                                else 
                                                { 
                                                    dr[0]["tekn_verdi"] = tb.EditValue; 
                                                } 
                                                dr[0].EndEdit();
                                                bdataupdated = true;
                                            }
                                        }
                                        else if (dr[0]["tekn_verdi"].ToString().Length > 0)
                                        {
                                            dr[0]["tekn_verdi"] = DBNull.Value;
                                            dr[0].EndEdit();
                                            bdataupdated = true;
                                        }
                                    }
                                    else
                                        tb.EditValue = dr[0]["tekn_verdi"].ToString();
                                }
                            }
                        }
                        // MRU edits follow the same pattern as the text controls.
                        for (var i = 0; i < a_mruedits.Count; i++)
                        {
                            ctl = (cControl) ((Control) a_mruedits[i]).Tag;
                            string s_objid = "objid";
                            if (ctl.FieldTable == "t234resdel_tekn")
                                s_objid = "resdel_k";
                            if (ctl.FieldTable == "t137uts_tekn" || ctl.FieldTable == "t234resdel_tekn" || ctl.FieldTable == "t270jobb_det")
                            {
                                dr = dtprop.Select("tek_nr = " + ctl.FieldName);
                                if (dr.Length == 0)
                                {
                                    DataRow drf = dtprop.NewRow();
                                    drf["tek_nr"] = ctl.FieldName;
                                    drf[s_objid] = s_panobjid;
                                    dtprop.Rows.Add(drf);
                                    dr = dtprop.Select("tek_nr = " + ctl.FieldName);
                                }
                                if (dr.Length != 0)
                                {
                                    var tb = (BaseEdit) a_mruedits[i];
                                    if (s_updatetype == "Save")
                                    {
                                        if (tb.EditValue != null)
                                        {
                                            if (tb.EditValue.ToString() != dr[0]["tekn_verdi"].ToString())
                                            {
                                                dr[0]["tekn_verdi"] = tb.EditValue;
                                                dr[0].EndEdit();
                                                bdataupdated = true;
                                            }
                                        }
                                        else if (dr[0]["tekn_verdi"].ToString().Length > 0)
                                        {
                                            dr[0]["tekn_verdi"] = DBNull.Value;
                                            dr[0].EndEdit();
                                            bdataupdated = true;
                                        }
                                    }
                                    else
                                        tb.EditValue = dr[0]["tekn_verdi"].ToString();
                                }
                            }
                        }
                        // After a save, the pending edit on the parent form's binding for this
                        // table is ended so the written values are committed to the bound rows.
                        if (s_updatetype == "Save")
                        {
                            // The parent is cast to cForm, so any other kind of parent control
                            // throws here.
                            if (Parent != null)
                            {
                                ((cForm)Parent).BindingContext[ds_object, dtprop.TableName].EndCurrentEdit();
                            }
                        }
                    }
                }
            }
            return bdataupdated;
        }

        /// <summary>
        /// Clear the lookup controls and controls to avoid duplicate dispose
        /// </summary>
        private void ClearProperties()
        {
            // The controls are copied first because removing them from pan_properties.Controls
            // while iterating that collection would change it mid-loop.
            var controls = new List<Control>();
            foreach (Control ctl in pan_properties.Controls)
            {
                controls.Add(ctl);
            }
            foreach (Control ctl in controls)
            {
                // Each control is removed from the panel and from every property-related list
                // before Dispose, so later passes of UpdateProperties never touch a disposed
                // control.
                pan_properties.Controls.Remove(ctl);
                a_txb_tags.Remove(ctl);
                a_lookupedits.Remove(ctl);
                a_mruedits.Remove(ctl);
                a_checkedits.Remove(ctl);
                a_memoedits.Remove(ctl);
                ctl.Dispose();
            }
            // The panel is already empty at this point; Clear just leaves it explicitly empty.
            pan_properties.Controls.Clear();
        }

        /// <summary>
        /// Create standard properties panel, when object is not specified.
        /// </summary>
        /// <param name="stablename"></param>
        /// <param name="s_eq_type"></param>
        /// <param name="b_readonly"></param>
        private void CreateStdProperties(string stablename, string s_eq_type, bool b_readonly)
        {
            // Marks the panel as having standard properties, which HasStandardProperties reports,
            // and then builds them with the shared object-property routine.
            s_proptype = "STD";
            CreateObjectProperties(stablename, s_eq_type, b_readonly);
        }
    }
}
