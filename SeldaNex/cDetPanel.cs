/*
 * Part of a detail panel that keeps one list per kind of editor, builds database query conditions
 * from those editors, and loads an object's property rows and property type. CreateArrayLists must
 * run before the list properties are read, because those properties cast the fields to ControlList
 * and would otherwise return null or throw. GetOneQryField turns one editor's value into a
 * PanQuery, turning * and ? wildcards into SQL % and _, and CheckQueryField matches such a query
 * back to a control. For properties, UpdateProperties calls GetPropertyData, which reads
 * grp_properties.Tag and the object id, looks in ds_object first and then queries activeconn.
 * GetPropertyType chooses a type code from ds_object or the database in the same way.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.ViewInfo;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Import.OpenXml;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraReports.UI;
using DevExpress.XtraNavBar;
using DevExpress.XtraScheduler;

using JTLib;
using JTReports;
using JTWin32;
using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using JTCharts;
using DevExpress.XtraCharts;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraBars;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;


namespace SeldaNex
{
    /// <summary>
    /// Summary description for cDetPanel.
    /// </summary>

    public partial class cDetPanel : cJTPanelControl
    {
       
        public event System.EventHandler jtdetpaneldataupdated;
        public event System.EventHandler jtpanelfocuseddetailchanged;
        public event System.EventHandler jtrtfeditorchanged;
        public event System.EventHandler jtrtfeditadded;

        /// <summary>The panel's lists of editors, whose items callers read as controls.</summary>
        public class ControlList : ArrayList
        {
            /// <summary>
            /// Hides ArrayList's object indexer so items come back typed as Control; reading an
            /// item that is not a Control throws InvalidCastException, and Add on the base list
            /// still accepts any object.
            /// </summary>
            public new Control this[int index]
            {
                get { return (Control)base[index]; }
                set { base[index] = value; }
            }
        }
 
        private cJTXtraTabControl tac_dettab;
        private cJTPanelControl pan_dettab;
        
        private cJTPanelControl pan_main;
        /// <summary>
        /// Its Tag must hold a string array: GetPropertyData reads element 2 as the property table
        /// name and element 3 as the key column compared against the panel's object id.
        /// </summary>
        private cJTGroupControl grp_properties;
        private cJTPanelControl pan_properties;
        private PictureBox pic_thb;

        private string s_tablename;
        /// <summary>
        /// Tables already loaded for the panel's object; GetPropertyData and GetPropertyType search
        /// these before querying the database.
        /// </summary>
        private DataSet ds_object = null;
        private cObject pan_dataobject = null;

        /// <summary>
        /// One list per kind of editor, each null until CreateArrayLists runs; a_groups is set to
        /// null explicitly here.
        /// </summary>
        private ArrayList a_txb_tags;
        private ArrayList a_buttonedits;
        private ArrayList a_memoedits;
        private ArrayList a_dateedits;
        private ArrayList a_checkedits;
        private ArrayList a_groups = null;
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
        /// Expected property numbers (tek_nr values); GetPropertyData adds a blank row for each one
        /// that has no row in the property table.
        /// </summary>
        private ArrayList al_propertyindexes = null;
        private Hashtable ht_propertyfieldmapping;

        private int i_tab = 0;
        private bool b_databind = false;
        private bool b_extratabs = false;
        private string s_dettype;
        private string s_image_id = null;
        private int iworkheight;
        private int iworkwidth;
        private string s_pancategory;
        private string s_panvariant;
        private string s_objproptype;
        private string s_formname;
        private string s_formcontroltype;
        private string s_formmode;
        private string s_panlevel;
        private bool b_panelreadonly;
        private ToolTip tt_doc = null;
        /// <summary>
        /// When this is "DEFAULT", WorkWidthForm returns a fixed width instead of the layout's
        /// detail width.
        /// </summary>
        private string s_screenresolution;
        /// <summary>
        /// Connection used for every database read here; its GetDataSet returns "OK" on success and
        /// otherwise a message text, which the callers check.
        /// </summary>
        private cDBConn activeconn;
        private BindingSource mastergridbinding;
        private string s_mastergridcategory;
        private string s_pantype;

        #region Properties
        public System.Collections.ArrayList SubForms
        {
            get
            {
                return a_subforms;
            }
        }

        /// <summary>
        /// Returns a_detgrids, not a_listgrids; ListGridControls below exposes a_listgrids.
        /// </summary>
        public ControlList ListGrids
        {
            get
            {
                return (ControlList)this.a_detgrids;
            }
        }

        public System.Collections.ArrayList ListGridControls
        {
            get
            {
                return a_listgrids;
            }
        }

        public System.Collections.ArrayList ObjectPanels
        {
            get
            {
                return a_objpanels;
            }
        }

        public ControlList LookupEdits
        {
            get
            {
                return (ControlList)a_lookupedits;
            }
        }

        public System.Collections.ArrayList StyleEdits
        {
            get
            {
                return a_styles;
            }
        }

        public System.Collections.ArrayList ListBoxes
        {
            get
            {
                return a_listboxes;
            }
        }

        public System.Collections.ArrayList Labels
        {
            get
            {
                return a_labels;
            }
        }

        /// <summary>
        /// True only when s_proptype is exactly "STD"; null or any other code gives false.
        /// </summary>
        public bool HasStandardProperties
        {
            get
            {
                if (this.s_proptype == "STD")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public ControlList CheckedComboBoxes
        {
            get
            {
                return (ControlList)this.a_checkedcomboboxes;
            }
        }

        public System.Collections.ArrayList SpecialComboBoxes
        {
            get
            {
                return this.a_specialcomboboxes;
            }
        }

        public System.Collections.ArrayList MRUEdits
        {
            get
            {
                return this.a_mruedits;
            }
        }

        public System.Collections.ArrayList RTFEditRibbonFields
        {
            get
            {
                return this.a_rtfeditribbonfields;
            }
        }

        public System.Collections.ArrayList ListDetailViews
        {
            get
            {
                return this.a_listviews;
            }
        }

        /// <summary>
        /// The cast succeeds only because CreateArrayLists stores ControlList instances in the
        /// fields that the ControlList properties expose.
        /// </summary>
        public ControlList TextControlsVal
        {
            get { return (ControlList)this.a_txb_tags; }	
        }

        public ControlList ButtonEdits
        {
            get { return (ControlList)this.a_buttonedits; }
        }

        public ControlList MemoEdits
        {
            get { return (ControlList)this.a_memoedits; }
        }

        public ControlList CheckEdits
        {
            get { return (ControlList)this.a_checkedits; }
        }

        public ControlList DateEdits
        {
            get { return (ControlList)this.a_dateedits; }	
        }

        public System.Collections.ArrayList DetachedButtonEdits
        {
            get { return this.a_detachedbuttonedits; }
        }

        public ControlList Buttons
        {
            get { return (ControlList)this.a_buttons; }
        }

        public System.Collections.ArrayList TimeEdits
        {
            get { return this.a_timeedits; }	
        }

        /// <summary>
        /// Returns null before CreateArrayLists runs, since a_groups starts as null and casting
        /// null yields null.
        /// </summary>
        public ControlList Groups
        {
            get { return (ControlList)this.a_groups; }
        }

        public System.Collections.ArrayList HyperLinks
        {
            get { return this.a_hyperlinks; }
        }

        public System.Collections.ArrayList ImageControls
        {
            get { return this.a_imagecontrols; }
        }

        public string PanFormName
        {
            get
            {
                return s_formname;
            }
        }

        public string PanelFormMode
        {
            get
            {
                return s_formmode;
            }
        }

        public System.Windows.Forms.PictureBox THB
        {
            get
            {
                return this.pic_thb;
            }
        }

        public bool HasDocVar
        {
            get { return this.b_doc_var; }
        }

        /// <summary>
        /// GetPropertyType reads ObjectTableName from this object when ds_object has no utstyr
        /// table.
        /// </summary>
        public cObject DBValObject
        {
            get { return pan_dataobject; }
            set { pan_dataobject = value; }
        }

        /// <summary>
        /// Under the "DEFAULT" screen resolution the width is fixed at 615; under any other setting
        /// it follows cJTWinLayout.DetailWidth.
        /// </summary>
        public int WorkWidthForm
        {
            get
            {
                if (this.s_screenresolution == "DEFAULT")
                {
                    return 615;
                }
                else
                {
                    return cJTWinLayout.DetailWidth;
                }
            }
        }

        public int WorkWidth
        {
            get
            {
                return this.iworkwidth;
            }
        }

        public cJTGroupControl PropertyGroup
        {
            get
            {
                return this.grp_properties;
            }
        }

        public int WorkHeight
        {
            get
            {
                return this.iworkheight;
            }
        }

        public System.Windows.Forms.Control MainControl
        {
            get
            {
                return ctl_main;
            }
        }

        /// <summary>
        /// Needs CreateArrayLists to have run first, because Count on a null list throws.
        /// </summary>
        public int TextControlsNo
        {
            get
            {
                return a_txb_tags.Count;
            }
        }
        #endregion


        /// <summary>
        /// Fields that the properties expose as ControlList must be created as ControlList here. If
        /// one of them were changed to a plain ArrayList, the cast in its property would throw
        /// InvalidCastException.
        /// </summary>
        private void CreateArrayLists()
            {
            this.a_buttonedits = new ControlList();
            this.a_memoedits = new ControlList();
            this.a_checkedits = new ControlList();
            this.a_lookupedits = new ControlList();
            this.a_checkedcomboboxes = new ControlList();
            this.a_listboxes = new ArrayList();
            this.a_labels = new ArrayList();
            this.a_dateedits = new ControlList();
            this.a_detgrids = new ControlList();
            this.a_listgrids = new ArrayList();
            this.a_listviews = new ArrayList();
            this.a_mruedits = new ArrayList();
            this.a_objpanels = new ArrayList();
            this.a_rtfeditribbonfields = new ArrayList();
            this.a_specialcomboboxes = new ArrayList();
            this.a_subforms = new ArrayList();
            this.a_groups = new ControlList();
            this.a_txb_tags = new ControlList();
            this.a_detachedbuttonedits = new ArrayList();
            this.a_buttons = new ControlList();
            this.a_timeedits = new ArrayList();
            this.a_hyperlinks = new ArrayList();
            this.a_imagecontrols = new ArrayList();
            this.a_styles = new ArrayList();
            }


        /// <summary>
        /// A null UpdateAllowedField means the field may be updated. "N" blocks updates, "A" allows
        /// them only for administrators, and any other value allows them.
        /// </summary>
        private bool UpdateAllowed(cControl ctl)
        {
            if (ctl.UpdateAllowedField != null)
            {
                if (ctl.UpdateAllowedField == "N")
                {
                    return false;
                }
                else if (ctl.UpdateAllowedField == "A")
                {
                    if (cStartData.CheckIfAdmin())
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
                    return true;
                }
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Builds a PanQuery from an editor whose Tag is a cControl. The result stays empty when
        /// the Tag or value is null or the value text is empty. It also stays empty if the control
        /// is not a BaseEdit, because that cast throws and the empty catch below absorbs it.
        /// </summary>
        private cObject.PanQuery GetOneQryField(System.Windows.Forms.Control ctl)
        {
            cObject.PanQuery qf = new cObject.PanQuery();

            try
            {
            // All three conditions are evaluated left to right, so EditValue.ToString is only
            // called once EditValue is known to be non-null.
            if (ctl.Tag != null && ((DevExpress.XtraEditors.BaseEdit)ctl).EditValue != null && ((DevExpress.XtraEditors.BaseEdit)ctl).EditValue.ToString().Length > 0)
            {
                qf.tablename = ((cControl)ctl.Tag).FieldTable;
                qf.fieldname = ((cControl)ctl.Tag).FieldName;
                qf.fieldtype = ((cControl)ctl.Tag).FieldType;
                qf.fieldtext = ((cControl)ctl.Tag).FieldCaption;
                qf.validatetype = ((cControl)ctl.Tag).ControlValidateType;
                qf.fieldvalue = ((DevExpress.XtraEditors.BaseEdit)ctl).EditValue.ToString();
                qf.fielddisplayvalue = qf.fieldvalue;
                // For field types containing "DATO", the time part is dropped and the date is
                // written in the current culture's short date format. If conversion fails, the raw
                // text is kept.
                if (qf.fieldtype.IndexOf("DATO") > -1)
                {
                    try
                    {
                        DateTime dt = Convert.ToDateTime(((DevExpress.XtraEditors.BaseEdit)ctl).EditValue);
                        dt = dt.Date;
                        qf.fieldvalue = dt.ToShortDateString();
                    }
                    catch
                    {
                        qf.fieldvalue = ((DevExpress.XtraEditors.BaseEdit)ctl).EditValue.ToString();
                    }
                }
                // Wildcard translation is skipped only when the field name starts with
                // "jobbspes_k"; IndexOf returns -1 when the text is absent, so all other fields
                // are translated.
                if (qf.fieldname.ToLower().IndexOf("jobbspes_k") != 0)
                {
                    if (qf.fieldvalue.IndexOf("*") > -1)
                    {
                        // A quoted '**' is swapped for a placeholder before translation and
                        // restored afterwards, so only the remaining stars become %. For example,
                        // "AB*" becomes "AB%", while "'**' x*" becomes "'**' x%".
                        if (qf.fieldvalue.IndexOf("'**'") > -1)
                        {
                            // Souble stjerne i høringsdokumenter
                            qf.fieldvalue = qf.fieldvalue.Replace("'**'", "'stjernestjerne'");
                            qf.fieldvalue = qf.fieldvalue.Replace("*", "%");
                            qf.fieldvalue = qf.fieldvalue.Replace("'stjernestjerne'", "'**'");
                        }
                        else
                        {
                            qf.fieldvalue = qf.fieldvalue.Replace("*", "%");
                        }
                    }
                    // The same placeholder approach keeps a quoted '§?' intact while other
                    // question marks become the single-character SQL wildcard, so "A?C" becomes
                    // "A_C".
                    if (qf.fieldvalue.IndexOf("?") > -1)
                    {
                        if (qf.fieldvalue.IndexOf("'§?'") > -1)
                        {
                            qf.fieldvalue = qf.fieldvalue.Replace("'§?'", "'paragrafsporsmal'");
                            qf.fieldvalue = qf.fieldvalue.Replace("?", "_");
                            qf.fieldvalue = qf.fieldvalue.Replace("'paragrafsporsmal'", "'§?'");
                        }
                        else
                        {
                            qf.fieldvalue = qf.fieldvalue.Replace("?", "_");
                        }
                    }
                }

                // An SQL list of values replaces the field type with "sql" and passes the LOV text
                // in whereno, which changes how the condition is later handled.
                if (((cControl)ctl.Tag).ControlLOVType == "SQL" && ((cControl)ctl.Tag).ControlLOV.Length > 0)
                {
                    qf.fieldtype = "sql";
                    qf.whereno = ((cControl)ctl.Tag).ControlLOV;
                }
                qf.validatesql = ((cControl)ctl.Tag).ControlValidate;
            }
            }
            catch
            {
            }
            // Because the catch is empty, an exception part-way through returns a partly filled
            // query rather than failing.
            return qf;
		}

        /// <summary>
        /// Returns true when the query field belongs to this control. Hidden controls are only
        /// considered when b_rep is true.
        /// </summary>
        private bool CheckQueryField(cObject.PanQuery qry, System.Windows.Forms.Control ctl, bool b_rep)
        {
            bool b_ok = false;
            if (ctl.Visible || b_rep)
            {
                // Table and field names are compared without regard to case.
                if (qry.tablename.ToLower() == ((cControl)ctl.Tag).FieldTable.ToLower() && qry.fieldname.ToLower() == ((cControl)ctl.Tag).FieldName.ToLower())
                {
                    b_ok = true;
                }
                else if (qry.fieldname.ToLower() == "k1" || qry.fieldname.ToLower() == "k2" || qry.fieldname.ToLower() == "k3" || qry.fieldname.ToLower() == "k4" || qry.fieldname.ToLower() == "k5"
                    || qry.fieldname.ToLower() == "k6" || qry.fieldname.ToLower() == "k7" || qry.fieldname.ToLower() == "k8" || qry.fieldname.ToLower() == "k9" || qry.fieldname.ToLower() == "k10")
                {
                    // For fields k1 through k10, only the field name has to match and the table is
                    // ignored. For example, a query on table "x" field "K3" matches a control on
                    // table "y" field "k3".
                    if (qry.fieldname.ToLower() == ((cControl)ctl.Tag).FieldName.ToLower())
                    {
                        b_ok = true;
                    }
                }
            }
            return b_ok;
        }

        /// <summary>
        /// Parses a font description string. "Size" must be followed by exactly two digits, as in
        /// "BoldSize12" or "Size09"; a shorter or non-numeric tail makes Substring or Convert
        /// throw.
        /// </summary>
        private System.Drawing.Font GetFieldFont(string s_fonttype)
        {
            int i_fontsize = 0;
            int i_pos = s_fonttype.IndexOf("Size");
            if (i_pos > -1)
            {
                i_fontsize = Convert.ToInt32(s_fonttype.Substring(i_pos + 4, 2));
            }
            // "Bold" takes priority over "Header". A size alone gives a regular font of that size,
            // and with neither keyword nor size the method returns null.
            if (s_fonttype.IndexOf("Bold") > -1)
            {
                if (i_fontsize > 0)
                {
                    return cJTFonts.JTBoldFont(i_fontsize);
                }
                else
                {
                    return cJTFonts.JTBoldFont();
                }
            }
            else if (s_fonttype.IndexOf("Header") > -1)
            {
                if (i_fontsize > 0)
                {
                    return cJTFonts.HeaderFont(i_fontsize);
                }
                else
                {
                    return cJTFonts.HeaderFont();
                }
            }
            else if (i_fontsize > 0)
            {
                return cJTFonts.JTFontSetSize(i_fontsize);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the property rows for the panel's object, or null when they cannot be found or
        /// an error is shown to the user.
        /// </summary>
        private DataTable GetPropertyData()
        {
            DataTable dt = null;
            string sOK = "OK";

            try
            {


                DataSet ds_pro = null;
                string[] s_proglobalindex = (string[])this.grp_properties.Tag;
                // A table already loaded into ds_object under the property table name is used
                // directly, and the database is then not queried.
                foreach (DataTable dti in this.ds_object.Tables)
                {
                    if (dti.TableName == s_proglobalindex[2])
                    {
                        dt = dti;
                    }
                }
                if (dt == null)
                {
                    // An empty id is replaced by "0" in the shared s_panobjid field, so
                    // PanelObjectid reads "0" after this call.
                    if (s_panobjid.Length == 0 || s_panobjid == "0")
                    {
                        s_panobjid = "0";
                    }
                    ds_pro = new DataSet();
                    // Single quotes in the id are doubled so the value stays inside the SQL string
                    // literal.
                    string s_whereproexp = s_proglobalindex[3] + " = '" + s_panobjid.Replace("'", "''") + "'";
                    if (s_proglobalindex[3] == "resdel_k")
                    {
                        s_whereproexp = s_proglobalindex[3] + " = '" + s_panobjid.Replace("'", "''") + "'";
                    }
                    // Rows are ordered by sortering and then tek_nr.
                    sOK = activeconn.GetDataSet(ref ds_pro, s_proglobalindex[2], "select * from " + s_proglobalindex[2] + " where " + s_whereproexp + " order by sortering, tek_nr");
                    if (sOK != "OK")
                    {
                        throw new cDBException();
                    }
                    // If GetDataSet did not produce exactly one table, dt stays null and the
                    // method returns null.
                    if (ds_pro.Tables.Count == 1)
                    {
                        dt = ds_pro.Tables[s_proglobalindex[2]];
                    }
                }
                if (dt != null)
                {
                    if (al_propertyindexes != null)
                    {
                        if (al_propertyindexes.Count > 0)
                        {
                            // Gap filling runs only when the table has fewer rows than expected
                            // property numbers, and only for the two tables named below.
                            if (dt.Rows.Count < al_propertyindexes.Count) // Missing data in list
                            {
                                if (s_proglobalindex[2] == "t137uts_tekn" || s_proglobalindex[2] == "t270jobb_det")
                                {
                                    for (int i = 0; i < al_propertyindexes.Count; i++)
                                    {
                                        string s_tek_nr = al_propertyindexes[i].ToString();
                                        // Each expected number without a row gets a new blank row.
                                        // For example, expected {1,2,3} with rows for tek_nr 1 and
                                        // 3 adds a row for 2. These new rows are in the Added
                                        // state of the DataTable.
                                        if (dt.Select("tek_nr=" + s_tek_nr).Length == 0) // Is missing
                                        {
                                            DataRow dtrow = dt.NewRow();
                                            // objid is filled only when an id is known; a table
                                            // taken from ds_object may belong to a panel whose id
                                            // is still empty.
                                            if (s_panobjid.Length > 0)
                                            {
                                                dtrow["objid"] = s_panobjid;
                                            }
                                            dtrow["tek_nr"] = s_tek_nr;
                                            dt.Rows.Add(dtrow);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (cDBException dbe)
            {
                // Errors are shown to the user rather than rethrown, so callers must handle a null
                // or partly filled result.
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception excp)
            {
                cUserMessage.ShowMessage(excp.Message);
            }

            return dt;
        }

        /// <summary>
        /// Finds the property type code for the panel's object. It returns null when there is no
        /// property panel or the object id is null, empty or "0".
        /// </summary>
        private string GetPropertyType(string stablename)
        {
            string s_proptype = null;
            try
            {
                if (pan_properties != null)
                {
                    // These locals shadow the fields of the same names, so the found type is only
                    // returned and not stored in the s_proptype field.
                    string s_tablename = "utstyr";
                    // By default the code comes from equipment data. "object_prop_def" switches to
                    // the objekter table's kategori column, and the RESDEL category below
                    // overrides both.
                    if (stablename == "object_prop_def")
                    {
                        s_tablename = "objekter";
                    }
                    // Reserve/Del 
                    if (this.s_pancategory == "RESDEL")
                    {
                        s_tablename = "t45reserve_del";
                    }

                    if (s_panobjid != null)
                    {
                        if (s_panobjid.Length > 0 && s_panobjid != "0")
                        {
                            // This empty catch absorbs every failure inside, including the
                            // cDBException thrown below and a null pan_dataobject, so such
                            // failures simply leave the result null.
                            try
                            {
                                if (s_tablename == "utstyr")
                                {
                                    // The first row's utstyr_k is used when it is not empty.
                                    if (ds_object.Tables["utstyr"] != null)
                                    {
                                        if (ds_object.Tables["utstyr"].Rows.Count > 0)
                                        {
                                            if (ds_object.Tables["utstyr"].Rows[0]["utstyr_k"].ToString().Length > 0)
                                            {
                                                s_proptype = ds_object.Tables["utstyr"].Rows[0]["utstyr_k"].ToString();
                                            }
                                        }
                                    }
                                    // Property type list fra taskproc
                                    else if (pan_dataobject.ObjectTableName != null && pan_dataobject.ObjectTableName.Length > 0 && ds_object.Tables[pan_dataobject.ObjectTableName] != null)
                                    {
                                        // Without an utstyr table, the data object's main table
                                        // supplies utstyr_k, or taskproc_code when utstyr_k is
                                        // missing or empty.
                                        if (ds_object.Tables[pan_dataobject.ObjectTableName].Rows.Count > 0)
                                        {
                                            if (ds_object.Tables[pan_dataobject.ObjectTableName].Columns.Contains("utstyr_k") && ds_object.Tables[pan_dataobject.ObjectTableName].Rows[0]["utstyr_k"].ToString().Length > 0)
                                            {
                                                s_proptype = ds_object.Tables[pan_dataobject.ObjectTableName].Rows[0]["utstyr_k"].ToString();
                                            }
                                            else if (ds_object.Tables[pan_dataobject.ObjectTableName].Columns.Contains("taskproc_code") && ds_object.Tables[pan_dataobject.ObjectTableName].Rows[0]["taskproc_code"].ToString().Length > 0)
                                            {
                                                s_proptype = ds_object.Tables[pan_dataobject.ObjectTableName].Rows[0]["taskproc_code"].ToString();
                                            }
                                        }
                                    }
                                    // If nothing was found in memory, utstyr is queried by objid
                                    // and the first row's first column is used.
                                    if (s_proptype == null) // Not initialized
                                    {
                                        DataSet ds_prop = new DataSet();
                                        string s_resultget2 = activeconn.GetDataSet(ref ds_prop, "utstyr", "select utstyr_k from utstyr where objid = '" + s_panobjid.Replace("'", "''") + "'");
                                        if (s_resultget2 != "OK")
                                        {
                                            throw new cDBException(s_resultget2);
                                        }

                                        if (ds_prop.Tables[0].Rows.Count > 0)
                                        {
                                            s_proptype = ds_prop.Tables[0].Rows[0][0].ToString();
                                        }
                                    }
                                }
                                else if (s_tablename == "t45reserve_del")
                                {
                                    // The database fallback for reserve parts runs only when
                                    // ds_object already contains a t45reserve_del table.
                                    if (ds_object.Tables["t45reserve_del"] != null)
                                    {
                                        if (ds_object.Tables["t45reserve_del"].Rows.Count > 0)
                                        {
                                            if (ds_object.Tables["t45reserve_del"].Rows[0]["utstyr_k"].ToString().Length > 0)
                                            {
                                                s_proptype = ds_object.Tables["t45reserve_del"].Rows[0]["utstyr_k"].ToString();
                                            }
                                        }
                                        if (s_proptype == null) // Not initialized
                                        {
                                            DataSet ds_prop = new DataSet();
                                            string s_resultget2 = activeconn.GetDataSet(ref ds_prop, "t45reserve_del", "select utstyr_k from t45reserve_del where resdel_k = '" + s_panobjid.Replace("'", "''") + "'");
                                            if (s_resultget2 != "OK")
                                            {
                                                throw new cDBException(s_resultget2);
                                            }

                                            if (ds_prop.Tables[0].Rows.Count > 0)
                                            {
                                                s_proptype = ds_prop.Tables[0].Rows[0][0].ToString();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Object categories come only from ds_object, with no database
                                    // fallback.
                                    if (ds_object.Tables["objekter"] != null)
                                    {
                                        if (ds_object.Tables["objekter"].Rows.Count > 0)
                                        {
                                            if (ds_object.Tables["objekter"].Rows[0]["kategori"].ToString().Length > 0)
                                            {
                                                s_proptype = ds_object.Tables["objekter"].Rows[0]["kategori"].ToString();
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

            }
            catch (cDBException dbe)
            {
                // Only errors raised outside the inner try reach these handlers.
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception excp)
            {
                cUserMessage.ExceptionHandling(excp);
            }
            return s_proptype;
        }


        public bool EquipGroupExists
        {
            get
            {
                return b_equipgroupexists;
            }
        }

        /// <summary>
        /// GetPropertyData may change this value to "0" when it is empty.
        /// </summary>
        public string PanelObjectid
        {
            get
            {
                return s_panobjid;
            }
            set
            {
                s_panobjid = value;
            }
        }

        /// <summary>
        /// Returns false when there is no property group. Otherwise the rows from GetPropertyData,
        /// which may be null, go to the overload together with the update type.
        /// </summary>
        public bool UpdateProperties(string s_updatetype)
        {
            if (this.grp_properties != null)
            {
                DataTable dt = GetPropertyData();
                return UpdateProperties(dt, s_updatetype);
            }
            return false;
        }

        /// <summary>
        /// Write-only; the value is kept in i_tab.
        /// </summary>
        public int NoOfTabs
        {
            set
            {
                this.i_tab = value;
            }
        }

        public Control PanTabControl
        {
            get
            {
                return this.tac_dettab;
            }
        }

        public Control UpperPanelControl
        {
            get
            {
                return this.pan_main;
            }
        }
        
    }  
}
