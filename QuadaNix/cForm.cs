/*
 * Base user control for the application's record forms. The constructors turn an event name and a
 * tree node into a form mode and a data object (dbval_object), and most Form* properties read and
 * write that object's table and column names. SetDetPanel builds the detail panel that holds bound
 * fields, grids and rich-text editors, or takes one from cDetPanel's cache, and hooks the panel's
 * events back into this class. GetData loads one record into the data object's DataSet and
 * refreshes the panel. Save posts panel edits and editor formats, saves the data object, writes
 * editor text as blobs and commits unless the form is a subform. A second group of methods lays
 * out equipment fields inside the GRP_MAINEQISY group from the current row and lets the user pick
 * equipment from a list of values, and Dispose hands the panel to the cache or disposes it before
 * releasing the data object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Globalization;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    public partial class cForm : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Every data-bearing constructor chains here. It stores the connection, sets b_standard,
        /// tags the control and wires FormKeyDown and the Disposed handler. iformheight and
        /// iformwidth capture the control's size at this moment; SetDetPanel later replaces them
        /// with the panel's work area when a populated panel is built.
        /// </summary>
        public cForm(DatabaseHandler conn)
        {
            formactiveconn = conn;
            b_standard = true;
            iheight = 1;
            iwidth = 1;
            this.Padding = new Padding(0);
            iformheight = this.Height;
            iformwidth = this.Width;
            this.Tag = "JTFormObject";
            this.KeyDown += new KeyEventHandler(this.FormKeyDown);
            // Because the Disposed handler sets CancelFormShow, a form that disposes itself inside
            // its own constructor (see the catch blocks below) reports afterwards that it should
            // not be shown.
            this.Disposed +=new EventHandler(cForm_Disposed);
        }

        /// <summary>
        /// Does not chain to cForm(DatabaseHandler), so formactiveconn stays null, no key or
        /// Disposed handler is attached and the Padding, Tag and size fields keep their defaults.
        /// </summary>
        public cForm()
        {
        }

        /// <summary>
        /// Chains to the four-argument constructor with the event "NOTVALID", which then fills in
        /// b_sub as false.
        /// </summary>
        public cForm(DatabaseHandler conn, cNodeType jtnode, string s_category) :
            this(conn, jtnode, s_category, "NOTVALID")
        {
        }

        /// <summary>
        /// Passes b_sub as false, so the form counts as a top-level form and Save(bool, bool)
        /// commits or rolls back on its connection.
        /// </summary>
        public cForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_event) :
            this(conn, jtnode, s_category, s_event, false)
        {
        }

        /// <summary>
        /// Works in this order: derive the form mode from the event prefix, build or adopt the
        /// calling node and the level, ask cObject.GetDBValObject for the data object and the table
        /// and column names, then store all of it through the Form* properties. Most failures end
        /// in Dispose, so callers should check CancelFormShow or whether the control is disposed
        /// before showing it.
        /// </summary>
        public cForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_event, bool b_sub) :
            this(conn)
        {
            try
            {
                // Set first because Save later reads b_subform to decide whether this form commits
                // and rolls back the connection itself.
                b_subform = b_sub;
                string s_category_local = s_category;
                string s_objid_txt = "0";

                // Variable for form level
                int i_level = 1;

                // The prefix decides the mode: "Get_PRO" gives "Get", "New_ECOREP_KONT" gives
                // "New", and an event starting with "Search" gives "Search". Any other event is
                // used whole as the mode. The length guards keep Substring from throwing on short
                // events. A null s_event throws NullReferenceException here, which the general
                // catch reports before disposing the form.
                if ((s_event.Length > 2) && (s_event.Substring(0, 3) == "Get"))
                    s_formmode = "Get";
                else if ((s_event.Length > 2) && (s_event.Substring(0, 3) == "New"))
                    s_formmode = "New";
                else if ((s_event.Length > 5) && (s_event.Substring(0, 6) == "Search"))
                    s_formmode = "Search";
                else if ((s_event.Length > 7) && (s_event.Substring(0, 3) == "NOTVALID"))
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("UNVALICCONS"));
                }
                else
                {
                    // Events without a known prefix become the mode verbatim, so later comparisons
                    // such as s_formmode == "Get" are false for them.
                    s_formmode = s_event;
                }

                // Keeps the starting mode apart from s_formmode, which Save turns from "New" into
                // "Get". SendEventFormUpdated uses this copy to report the first save of a new
                // record as "NodeAdded".
                s_initformmode = s_formmode;

                // With no node a fresh one is built from the category alone. Only category "U"
                // moves that node and the form to level 3; every other category starts at level 1.
                if (jtnode == null)
                {
                    callingnode = new cNodeType();
                    callingnode.ObjectCategory = s_category_local;
                    if (s_category_local == "U")
                    {
                        callingnode.NodeLevel = 3;
                        i_level = 3;
                    }
                }
                else
                {
                    callingnode = jtnode;
                    // A null category is taken from the node. The node's level is adopted only
                    // when the node has the same category as the form, so a form opened for
                    // another category under this node stays at level 1.
                    if (s_category_local == null)
                        s_category_local = jtnode.ObjectCategory;
                    if (s_category_local == jtnode.ObjectCategory)
                        i_level = jtnode.NodeLevel;

                    // The object id always comes from the node's code when a node is given;
                    // without a node it stays "0".
                    s_objid_txt = jtnode.NodeCode;
                }

                // Defaults passed by ref to GetDBValObject, which may replace any of them. The
                // code and name column both default to "navn".
                string s_tablename = "objekter";
                string s_objidcolumname = "objectid";
                string s_parentidcolumnname = "parent_objectid";
                string s_namecolumname = "navn";
                string s_codecolumname = "navn";

                // Only Search mode creates a cUserQuery before the call and passes false. For the
                // other modes dbval_object is still null here, so the data object has to come back
                // through the ref argument. When s_formmode is null the data object is never
                // looked up at all.
                if (s_formmode != null)
                {
                    if (s_formmode == "Search")
                    {
                        dbval_object = new cUserQuery(this.formactiveconn);
                        cObject.GetDBValObject(this.formactiveconn, false, ref dbval_object, ref s_tablename, s_category_local, i_level, ref s_codecolumname,
                           ref s_namecolumname, ref s_objidcolumname, ref s_parentidcolumnname, jtnode, s_event);
                    }
                    else
                    {
                        cObject.GetDBValObject(this.formactiveconn, true, ref dbval_object, ref s_tablename, s_category_local, i_level, ref s_codecolumname,
                            ref s_namecolumname, ref s_objidcolumname, ref s_parentidcolumnname, jtnode, s_event);
                    }
                }

                // The data object can still be null here, and each Form* setter below then does
                // nothing.
                if (dbval_object != null)
                    dbval_object.ObjectEvent = s_event;
                // A node level of -99 taken from jtnode is stored as level 1.
                if (i_level == -99)
                {
                    i_level = 1;
                }
                // Each of these setters writes into dbval_object and ignores the value when it is
                // null, so without a data object none of these values are kept. FormCallingnode
                // receives jtnode as passed, which may be null, not the callingnode built above.
                FormCategory = s_category_local;
                FormLevel = i_level;
                FormObjectID = s_objid_txt;
                FormObjectTableName = s_tablename;
                FormObjectFieldName = s_objidcolumname;
                FormObjectParentFieldName = s_parentidcolumnname;
                FormNameFieldName = s_namecolumname;
                FormCodeFieldName = s_codecolumname;
                FormCallingnode = jtnode;

            }
            catch (DatabaseException d_e)
            {
                // Database errors are shown to the user but, unlike the cases below, leave the
                // form undisposed.
                string s_message = d_e.DatabaseMessage;
                cUserMessage.ShowMessage(s_message);
            }
            catch (Exception g_e)
            {
                // The exception text is the signal here: "DataNotFound" disposes the form without
                // a message, "NoPrivilegies" disposes it and sets CancelFormShow, and any other
                // error is reported through ExceptionHandling before the form is disposed.
                if (g_e.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (g_e.Message == "NoPrivilegies")
                {
                    this.Dispose();
                    this.CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(g_e);
                    this.Dispose();
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {        
            // Removing a delegate that was never added is a no-op, so this line runs whether or
            // not txb_lov_ButtonClick is attached to the field.
            if (txb_lov != null)
            {
                txb_lov.ButtonClick -=new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_lov_ButtonClick);
            }

            // Mirrors the subscriptions made in SetDetPanel for grids whose name contains
            // KVITTSKJ. It must run before SaveToCache, because that call sets pan_detpanel to
            // null and a cached grid would otherwise keep calling back into this disposed form.
            if (disposing && pan_detpanel != null && pan_detpanel.ListGrids != null)
            {
                for (int i =0; i < pan_detpanel.ListGrids.Count; i++)
                {
                    if (((cJTDetailGridControl)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("KVITTSKJ") > -1)
                    {
                        ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jtcreaterowevent -= new EventHandler(kvittskj_jtcreaterowevent);
                    }
                }
            }

            // The panel is cached or disposed before the data object is released, because the
            // panel holds a reference to that object. On the finalizer's thread (disposing false)
            // the panel, the data object, the menu and the node are left to their own finalizers.
            if (disposing && pan_detpanel != null)
            {
                SaveToCache();
            }

            // When b_reusedbval is true the data object is not disposed here; otherwise it is
            // disposed and the field is cleared, which makes every Form* getter fall back to its
            // empty value.
            if (disposing && !b_reusedbval)
            {
                if (dbval_object != null)
                {
                    dbval_object.Dispose();
                    dbval_object = null;
                }
            }
            
            // These references are dropped whether or not disposing is true; only the objects in
            // the disposing branches are actually disposed.
            formactiveconn = null;
            mainctl = null;
            if (disposing && mnu_rtf != null)
            {
                mnu_rtf.Dispose();
                mnu_rtf = null;
            }
            // The calling node is disposed together with the form. ResetCallingNode clears the
            // field beforehand when the node must outlive the form.
            if (disposing && callingnode != null)
            {
                callingnode.Dispose();
                callingnode = null;
            }

            // The equipment fields and labels are only dereferenced here, not disposed.
            txb_fabr = null;
            txb_grp = null;
            txb_lov = null;
            txb_omr = null;
            txb_ser = null;
            txb_typ = null;
            txb_uts = null;

            lab_fabr = null;
            lab_grp = null;
            lab_omr = null;
            lab_ser = null;
            lab_typ = null;
            lab_uts = null;


            // Called last so the subclass fields above are released before the control's own
            // teardown.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Context menu disposed in Dispose when disposing.
        /// </summary>
        protected ContextMenu mnu_rtf;
        /// <summary>
        /// Detail panel built or taken from the cache by SetDetPanel. It is null after SaveToCache,
        /// and many methods check for null because forms without a panel are allowed.
        /// </summary>
        protected cDetPanel pan_detpanel;
        /// <summary>
        /// The data object behind the form. Its DSObject DataSet holds the record's tables, and
        /// most Form* properties delegate to it.
        /// </summary>
        protected cObject dbval_object;
        /// <summary>
        /// Node the form was opened for. PerformEvent, Search, Print and SendEventFormUpdated all
        /// build their events from it.
        /// </summary>
        protected cNodeType callingnode;
        
        protected bool b_standard;
        /// <summary>
        /// "Get", "New", "Search" or the whole event text. Save changes "New" to "Get" after a
        /// successful save.
        /// </summary>
        protected string s_formmode;
        protected string s_initformmode;
        protected string s_image_id;
        protected string s_subformname;

        protected int iheight;
        protected int iwidth;
        /// <summary>
        /// Size reported through FormHeight and FormWidth: the control's size at construction,
        /// later the panel's WorkHeight and WorkWidth.
        /// </summary>
        protected int iformheight;
        protected int iformwidth;
        
        /// <summary>
        /// The panel's GRP_MAIN control when SetDetPanel finds one, otherwise the form itself.
        /// </summary>
        protected Control mainctl;

        /// <summary>
        /// Marks changes that the DataSet does not show, such as grid row deletions, so SaveChanges
        /// still asks to save.
        /// </summary>
        protected bool b_unsaveddata;
        /// <summary>
        /// When true, SaveChanges answers "ReadOnly" and HideForm and CloseForm roll back without
        /// asking. It is also handed to the new cDetPanel.
        /// </summary>
        protected bool b_readonly;

        /// <summary>
        /// Backing field of DetailType. A value starting with "MDGRAPHIC" or "USER" lets
        /// DetPanelExists report true without a populated panel.
        /// </summary>
        protected string s_formtype;
        protected bool b_subform;

        /// <summary>
        /// When false, DetPanelExists reports true even when no populated panel exists.
        /// </summary>
        protected bool b_usedetpanel = true;
        protected bool b_showstdequipfields = true;

        /// <summary>
        /// Database event text. Prefixes "New_OrderFromJobSpes" and "New_WorkOrderFromJobSpes"
        /// change how saves are reported and where editor text is read from, and the value is
        /// passed to SetEquipmentFields after a list-of-values pick.
        /// </summary>
        protected string s_db_event;
        protected bool b_cancelshow;
        /// <summary>
        /// Attached in the base constructor, so every form built through it flags itself as not to
        /// be shown once disposed.
        /// </summary>
        private void cForm_Disposed(object sender, EventArgs e)
        {
            this.CancelFormShow = true;
        }

        /// <summary>
        /// Connection for all queries and transactions of the form. Save commits on it, and
        /// HideForm and CloseForm roll it back. Dispose sets it to null.
        /// </summary>
        protected DatabaseHandler formactiveconn;
        /// <summary>
        /// When non-empty it takes precedence over the data object's table name in
        /// FormObjectTableName.
        /// </summary>
        protected string s_thisformtablename;

        /// <summary>
        /// Set to true after every successful Save(bool, bool).
        /// </summary>
        protected bool b_jobrtfdatafetched;
        protected bool b_reusedbval;
        /// <summary>
        /// SetEquipmentFieldsISY does nothing until InitEquipmentFields has set this flag.
        /// </summary>
        protected bool b_equipfieldsinitdone;

        #region "HELP METHODS"

        /// <summary>
        /// Raised by SendEventFormUpdated with an FDVSQL.cJTEventArgs that carries an update kind
        /// and a node.
        /// </summary>
        public virtual event EventHandler jtformupdated;

        #region "Equipment labelgroup with help functions"

        protected cJTTextEdit txb_omr;
        protected cJTLabel lab_omr;

        protected cJTTextEdit txb_grp;
        protected cJTLabel lab_grp;

        protected cJTTextEdit txb_uts;
        protected cJTLabel lab_uts;

        protected cJTTextEdit txb_fabr;
        protected cJTLabel lab_fabr;

        protected cJTTextEdit txb_typ;
        protected cJTLabel lab_typ;

        protected cJTTextEdit txb_ser;
        protected cJTLabel lab_ser;

        protected cJTTextEdit txb_navn;
        protected DevExpress.XtraEditors.BaseEdit txb_js;
        protected DevExpress.XtraEditors.BaseEdit txb_jo;
        protected cJTLabel lab_navn;

        //Funksjonssted, vedlikeholdsobjekt
        protected cJTCodeTextEdit txb_funksjonssted;
        protected cJTLabel lab_funksjonssted;

        //Prosedyrelinje
        protected cJTLookUpEdit com_proland;
        protected cJTLabel lab_proland;

        //Parkeringsobjekt
        protected cJTLookUpEdit com_parkobj;
        protected cJTLabel lab_parkobj;

        //New Maintinance object type control
        protected string s_oldlabeluts;

        /// <summary>
        /// Single list-of-values field created by SetEquipmentFieldsISY for a new record whose
        /// object yields no equipment fields. It is hidden again once fields exist.
        /// </summary>
        protected cJTCodeTextEdit txb_lov;
        protected cJTLabel lab_lov;

        /// <summary>
        /// Group named GRP_MAINEQISY that InitEquipmentFields looks up. The dynamic equipment
        /// labels, fields and buttons are added to it.
        /// </summary>
        protected Control grp_maineq;

        /// <summary>
        /// Places a label of width l_w at (x, y) and a read-only text field right after it. When
        /// ShowLOV is set the text field is 20 px narrower and a 20 px list-of-values button fills
        /// the gap. Example: x 10, l_w 90, w 300 with a button gives the label at 10, the text at
        /// 100 with width 280 and the button at 380. The tags set here are how
        /// SetEquipmentFieldsISY finds these controls again to remove them.
        /// </summary>
        private void AddEquipmentField(FDVSQL.ISYParentObject.FormValues frmval, int l_w, int w, int x, int y)
        {
            string lovfieldname = frmval.FieldName;
            string labeltext = frmval.Label;
            
            string lovlabelvalue =frmval.Value;
            string s_tooltip = frmval.Tooltip;
            // An empty or null tooltip falls back to the displayed value.
            if (s_tooltip == null || s_tooltip.Length == 0)
                s_tooltip = lovlabelvalue;
            bool lovfieldshowbtn = frmval.ShowLOV;

            //Create label
            cJTLabel newlabel = new cJTLabel();
            newlabel.Name = "LABEL_" + lovfieldname;
            newlabel.Tag = "Dynamic";
            newlabel.Text = labeltext;
            newlabel.Location = new Point(x, y);
            newlabel.Width = l_w;
            grp_maineq.Controls.Add(newlabel);

            //Create lovfield

            cJTTextEdit newctr = new cJTTextEdit();
            newctr.Name = lovfieldname;
            // The FormValues tag carries the field's level for txb_DoubleClick and marks the
            // control as dynamic for removal on the next layout pass.
            newctr.Tag = frmval;
            newctr.Properties.ReadOnly = true;
            newctr.Location = new Point(x + l_w, y);
            newctr.Width = w - (lovfieldshowbtn?20:0);

            newctr.EditValue = lovlabelvalue;
            newctr.ToolTip = s_tooltip;
            // Double-clicking any equipment field tries to open the equipment object at that
            // field's level.
            newctr.DoubleClick += new EventHandler(txb_DoubleClick);

            //Create lovfield ButtonFlat
            if (lovfieldshowbtn)
            {
                cJTButton lovbtnclear = new cJTButton();
                lovbtnclear.Name = "LOVBTN_" + lovfieldname;

                lovbtnclear.Image = WelriLix.cFDVImageRes.GetJTImage("LOV");
                lovbtnclear.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;

                lovbtnclear.Tag = "Dynamic";
                lovbtnclear.Location = new Point(x + l_w + (w - 20), y);
                lovbtnclear.Width = 20;
                // The button runs the same equipment picker as the single list-of-values field.
                lovbtnclear.Click += new EventHandler(btnlov_Click);
                grp_maineq.Controls.Add(lovbtnclear);
            }

            grp_maineq.Controls.Add(newctr);
        }

        /// <summary>
        /// Works only when the form's table has a first row. It reads that row's objid, maps the
        /// double-clicked field to a column "k&lt;level&gt;", and runs a self-join on utstyr that
        /// keeps the objects o sharing columns k1 through k&lt;level&gt; with the current object u
        /// at level nivaa = level. The first result is opened with a "Get" event. A level of 0 or a
        /// field name not starting with "k" opens nothing.
        /// </summary>
        private void txb_DoubleClick(object sender, EventArgs e)
        {
            if (this.FormDataSet != null &&
                this.FormObjectTableName != null &&
                this.FormObjectTableName.Length > 0 &&
                this.FormDataSet.Tables.Contains(this.FormObjectTableName) &&
                this.FormDataSet.Tables[this.FormObjectTableName].Rows.Count > 0)
            {
                DataRow dr = this.FormDataSet.Tables[this.FormObjectTableName].Rows[0];
                string s_fieldname = ((Control)sender).Name;
                int i_level = 0;
                if(((Control)sender).Tag != null)
                    i_level = ((FDVSQL.ISYParentObject.FormValues)((Control)sender).Tag).FieldLevel; //It is possible to change level in every grid.
                string s_objid = "";
                
                if (dr.Table.Columns.Contains("objid"))
                    s_objid = dr["objid"].ToString();
                // The fields named "area" and "group" are renamed to the level column, so a group
                // field at level 2 becomes "k2" and passes the check below.
                if (s_fieldname == "area" && i_level > 0)
                    s_fieldname ="k" + i_level.ToString();
                else if (s_fieldname == "group" && i_level > 0)
                    s_fieldname = "k" + i_level.ToString();
                
                //Also gives line 3-6 on proequip
                if (i_level > -1 && s_fieldname.StartsWith("k") && s_objid.Length > 0)
                {
                    string s_levelselect = "";
                    // For level 2 this builds " and u.k1 = o.k1 and u.k2 = o.k2"; the level filter
                    // " and o.nivaa = 2" is appended after the objid condition below.
                    for (int i = 0; i < i_level; i++)
                    {
                        s_levelselect += " and u.k" + (i + 1).ToString() + " = o.k" + (i + 1).ToString();
                    }
                    if (s_levelselect.Length > 0)
                    {
                        // The current objid passes through SqlNumber, which only lets an integer
                        // reach the query text.
                        s_levelselect = "select o.objid, o.utstyr_k from utstyr u, utstyr o where u.objid = " + SqlNumber(s_objid) + s_levelselect +
                            " and o.nivaa = " + i_level.ToString();
                        DataTable dt = HelpClasses.GetDataTable(s_levelselect);

                        // Only the first row is used: its first column becomes the node code and
                        // its second the object category type.
                        string s_newobjid = Convert.ToInt32(dt.Rows[0][0]).ToString();
                        string s_newcat = dt.Rows[0][1].ToString();

                        cNodeType newjtnode = new cNodeType();
                        newjtnode.ObjectCategory = "U";
                        newjtnode.ObjectCatType = s_newcat;
                        newjtnode.NodeCode = s_newobjid;

                        // Objects whose type starts with "PRO" are replaced by the node that
                        // cISYObject.FindProNode returns before the event is sent.
                        if (s_newcat.StartsWith("PRO"))
                        {
                            newjtnode = cISYObject.FindProNode(newjtnode);
                        }
                        ArrayList al = new ArrayList();
                        al.Add(newjtnode);
                        cJTEvent jtevent = new cJTEvent();
                        jtevent.PerformEvent("Get", al);
                    }
                }
            }
        }

        /// <summary>
        /// Trims the value, parses it as a 64-bit integer with invariant culture and prints it
        /// back, so " 0042 " becomes "42" and only an optional minus sign and digits reach SQL
        /// text. Non-numeric text throws FormatException, values beyond long throw
        /// OverflowException, and null throws on Trim.
        /// </summary>
        private static string SqlNumber(string value)
        {
            return long.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The lookup is recursive and case-insensitive through GetControl. The flag is set even
        /// when no such group exists, which is why SetEquipmentFieldsISY also checks grp_maineq for
        /// null.
        /// </summary>
        protected void InitEquipmentFields()
        {
            grp_maineq = GetControl("GRP_MAINEQISY");                        

            b_equipfieldsinitdone = true;
        }

        protected string SetEquipmentFields(string s_event)
        {
            return SetEquipmentFields(s_event, null);
        }

        /// <summary>
        /// The one-argument overload passes null for s_adjmain, so existing fields are always
        /// repositioned on that path.
        /// </summary>
        protected string SetEquipmentFields(string s_event, string s_adjmain)
        {
            return SetEquipmentFieldsISY(s_event, s_adjmain);
        }

        #region ISY
        /// <summary>
        /// Rebuilds the equipment area in one pass: remove dynamic controls from the previous pass,
        /// lay out the FormValues that ISYParentObject gives for the form's first row, or a single
        /// list-of-values field for a new record without values, then move the remaining static
        /// fields below, grow the group and its parent, and push overlapping sibling controls down.
        /// The result is always "Found".
        /// </summary>
        protected string SetEquipmentFieldsISY(string s_event, string s_adjmain)
        {
            string s_dsfound = "Found";
            DataRow dr = null;
            // Layout defaults in pixels: field width 460, label width 140, first row at y 25 and
            // first column at x 10. The two-column branch below replaces most of them.
            int w = 460;
            int w_right = 0;
            int l_w = 140;
            int l = 0;
            int i_col = 1;
            int i_xpos = 10;
            int i_intoffset = 0;
            int y = 25;

            ArrayList al = new ArrayList();
            ArrayList al_left = new ArrayList();
            if (b_equipfieldsinitdone && grp_maineq != null)
            {
                // Controls on this group
                bool b_foto = false;
                List<System.Windows.Forms.Control> ctr_del_lst = new List<System.Windows.Forms.Control>();
                // Sorts the group's children into three kinds. Controls named IMAGE... are kept
                // and mark that a photo is present. Controls tagged with FormValues or "Dynamic"
                // came from an earlier pass and are collected for removal. Everything else is a
                // static field that goes into al to be repositioned.
                foreach (Control ctr in grp_maineq.Controls)
                {
                    if (ctr.Name.StartsWith("IMAGE"))
                    {
                        b_foto = true;
                        continue;
                    }

                    // Compares the exact type, so a subclass of FormValues in a Tag would be
                    // treated as a static field.
                    if (ctr.Tag != null && (ctr.Tag.GetType() == typeof(FDVSQL.ISYParentObject.FormValues) || ctr.Tag.ToString() == "Dynamic"))
                    {
                        ctr_del_lst.Add(ctr);
                        continue;
                    }
                    al.Add(ctr);
                }

                int w_new = 0;
                // Removal happens after the enumeration because changing a Controls collection
                // while enumerating it throws InvalidOperationException.
                foreach (Control delctr in ctr_del_lst)
                {
                    grp_maineq.Controls.Remove(delctr);
                }
                // Sibling controls in the parent whose left edge is not right of the group's right
                // edge are candidates to be pushed down when the group grows. On "ANA" forms
                // GRP_SUMMARY is added even when it lies further right.
                if (grp_maineq.Parent != null)
                {
                    foreach (Control parentcontrol in grp_maineq.Parent.Controls)
                    {
                        if (parentcontrol != grp_maineq)
                        {
                            if (parentcontrol.Left <= (grp_maineq.Left + grp_maineq.Width))
                            {
                                al_left.Add(parentcontrol);
                            }
                            else if (this.FormCategory=="ANA" && parentcontrol.Name == "GRP_SUMMARY")
                            {
                                al_left.Add(parentcontrol);
                            }
                        }
                    }
                }
                // Usable width is the group width minus 10, and a further 110 when a photo is
                // present. A 900 px group with a photo gives 780.
                w_new = grp_maineq.Width - 10;
                if(b_foto)
                    w_new = w_new-110;

                //GET LOV FIELDS FROM EQUIP OBJECT
                dr = dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0];
                // ISYParentObject turns the row into an ordered list of FormValues, one for each
                // equipment field to show.
                FDVSQL.ISYParentObject formvalues = new FDVSQL.ISYParentObject(dr, true);
                ArrayList lovfield_list = formvalues.FieldList;
                if (lovfield_list.Count > 0)
                {
                    int l_rows;
                    // More than three fields give two columns with 100 px labels. With w_new 890:
                    // (890 - 200) / 2 = 345, the left text width is 425, the right one 265, and
                    // the right column starts at 10 + 100 + 425 = 535. Rows per column: 13 or more
                    // fields give 7, 11-12 give 6, 9-10 give 5, 7-8 give 4 and 4-6 give 3.
                    if (lovfield_list.Count > 3)
                    {
                        i_col = 2;
                        l_w = 100;

                        w = (w_new - (l_w * i_col)) / i_col + 80;
                        w_right = (w_new - (l_w * i_col)) / i_col - 80;
                        i_intoffset = i_xpos + l_w + w;

                        if (lovfield_list.Count > 12)
                            l_rows = 7;
                        else if (lovfield_list.Count > 10)
                            l_rows = 6;
                        else if (lovfield_list.Count > 8)
                            l_rows = 5;
                        else if (lovfield_list.Count > 6)
                            l_rows = 4;
                        else
                            l_rows = 3;
                    }
                    else
                    {
                        // Up to three fields stay in one column with a 140 px label, one row per
                        // field.
                        w = w_new - l_w;

                        l_rows = lovfield_list.Count;
                    }

                    // i_col_left counts the fields placed in the current column and i_row_left
                    // counts columns; x_left and w_left hold the position and width of the current
                    // column.
                    int i_col_left = 1;
                    int i_row_left = 1;

                    int x_left = i_xpos;
                    int w_left = w;
                    bool b_colbreakdone = false;

                    for (int i = 0; i < lovfield_list.Count; i++)
                    {
                        FDVSQL.ISYParentObject.FormValues frmval = (FDVSQL.ISYParentObject.FormValues)lovfield_list[i];

                        // The label is given l_w - 10, so in two-column layout the label is 90 px
                        // and the text starts at x + 90. Left text from 100 to 525 then leaves a
                        // 10 px gap before the right column at 535.
                        AddEquipmentField(frmval, l_w - 10, w_left, x_left, y);
                        // l ends as the y of the lowest row used, which decides where the static
                        // fields go.
                        if (y > l)
                            l = y;
                        i_col_left++;

                        y += 30;

                        // When the column holds l_rows fields, placement restarts at the top of
                        // the right column with the right-hand width.
                        if(i_col_left > l_rows)
                        {
                            i_col_left = 1;
                            i_row_left++;
                            y = 25;
                            x_left = i_intoffset;

                            w_left = w_right;
                        }
                        else if (!b_colbreakdone)
                        {
                            if (frmval.FieldName == "fabrikat" || frmval.FieldName == "typebet" || frmval.FieldName == "serienr")
                            {
                                if ((i_row_left == 1 && i_col == 2) || (i_row_left == 2 && i_col == 3))
                                {
                                    i_col_left = 1;
                                    i_row_left++;
                                    y = 25;
                                    x_left = i_intoffset;

                                    w_left = w_right;
                                }
                                b_colbreakdone = true;
                            }
                        }
                    }

                    // With real equipment fields shown, the single list-of-values pair from an
                    // earlier new-record pass is hidden rather than removed.
                    if (lab_lov != null)
                        lab_lov.Visible = false;
                    if (txb_lov != null)
                        txb_lov.Visible = false;
                }
                else if (s_event != null && s_event.StartsWith("New"))
                {
                    lab_lov = new cJTLabel();
                    lab_lov.Name = "LABEL_DSP_OBJ";
                    lab_lov.Text = cJTApplicationText.GetUserMessage("REPFUNC");
                    lab_lov.Location = new Point(10, 25);
                    lab_lov.Width = 130;
                    grp_maineq.Controls.Add(lab_lov);
                    FDVLib.cControl c_control_l = new FDVLib.cControl(dbval_object.DSObject.Tables[this.FormObjectTableName].TableName, "DSP_OBJ", false, "DSP_LOV", "FOLDER_U", null, null, null, null, null, null, null);

                    txb_lov = new cJTCodeTextEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, c_control_l);
                    txb_lov.RemoveButtonClickEventHandler();
                    txb_lov.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(SetEquipment);
                    txb_lov.Tag = c_control_l;
                    txb_lov.Name = "DSP_OBJ";
                    txb_lov.Left = 140;
                    txb_lov.Top = 25;
                    txb_lov.Width = w_new - l_w;
                    grp_maineq.Controls.Add(txb_lov);
                    // Setting l to 25 lets the block below move the static fields under this
                    // single row.
                    l = 25;
                }
                
                if (l > 0) //Found objectwith new equippartfields to add, repostion the existing fields
                {
                    // Static fields go one row below the last dynamic row, at l + 30. Callers
                    // passing "SAVEFROMDEFECTFORM" keep the static fields where they are. The
                    // row's nivaa and utstyr_k feed the label prompts, defaulting to "0" and ""
                    // when the columns are missing.
                    if (al.Count > 0 && s_adjmain != "SAVEFROMDEFECTFORM")
                    {
                        l = AdjustExistingFields(al, l + 30, l_w, w_new, dr != null && dr.Table.Columns.Contains("nivaa") ? dr["nivaa"].ToString() : "0", dr != null && dr.Table.Columns.Contains("utstyr_k") ? dr["utstyr_k"].ToString() : "");
                    }
                    
                    // Only grows the group, never shrinks it. With rows at 25, 55 and 85 the
                    // static fields start at 115, and the height then depends on the y returned.
                    // The parent grows to keep 10 px below the group.
                    if (grp_maineq.Height < (l + 30))
                    {
                        grp_maineq.Height = l + 30;
                        if (grp_maineq.Top + grp_maineq.Height > grp_maineq.Parent.Height)
                            grp_maineq.Parent.Height = grp_maineq.Top + grp_maineq.Height + 10;
                    }                    
                }

                // b_bot_y follows the lowest bottom edge seen, starting at the group's bottom.
                int b_bot_y = grp_maineq.Top + grp_maineq.Height;
                //Move controls that are to far right
                if (al_left != null && al_left.Count > 0)
                {
                    for(int i = 0; i < al_left.Count; i++)
                    {
                        Control ctr = (Control)al_left[i];
                        // Siblings whose top lies inside the group, or within 10 px below it, are
                        // moved to 10 px under the group. Controls above or further below stay
                        // where they are.
                        if (ctr.Top > grp_maineq.Top && ctr.Top < grp_maineq.Top + grp_maineq.Height + 10)
                        {
                            ctr.Top = grp_maineq.Top + grp_maineq.Height + 10;
                            if (ctr.Top + ctr.Height > b_bot_y)
                                b_bot_y = ctr.Top + ctr.Height;
                        }
                    }
                }

                // The parent grows so the lowest moved control keeps a 10 px margin.
                if ((b_bot_y + 10) > grp_maineq.Parent.Height)
                    grp_maineq.Parent.Height = b_bot_y + 10;
            }
            return s_dsfound;
        }

        #endregion

        /// <summary>
        /// The button created by AddEquipmentField and the button of the single DSP_OBJ field both
        /// end in the same picker.
        /// </summary>
        private void btnlov_Click(object sender, System.EventArgs e)
        {
            SetEquipment();
        }

        private void SetEquipment(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            SetEquipment();
        }

        /// <summary>
        /// Shows an equipment list of values and, after the checks below, copies the chosen
        /// object's codes into the form's first row, shows its full path in txb_lov and rebuilds
        /// the equipment fields in "Get" mode. Closing the list without a choice leaves everything
        /// unchanged.
        /// </summary>
        private void SetEquipment()
        {
            string folder_u = "FOLDER_U";
            // The list folder is "FOLDER_U". Analysis forms on t163rcm_analyse use "FOLDER_U_"
            // followed by the row's kategori value.
            if (this.FormCategory == "ANA" || (this.dbval_object.ObjectTableName == "t163rcm_analyse"))
            {
                if (this.dbval_object.ObjectTableName == "t163rcm_analyse")
                {
                    string analyse_category = this.dbval_object.DSObject.Tables[this.dbval_object.ObjectTableName].Rows[0]["kategori"].ToString();
                    folder_u = "FOLDER_U_"+analyse_category;
                }
            }
            string proobj_objid = "";
            // The form's own objid is only read under the TFM code plan, and an empty or "0" objid
            // skips the level checks below.
            if (cStartData.CodePlanName == "TFM")
            {
                if(this.dbval_object.DSObject.Tables[this.dbval_object.ObjectTableName].Columns.Contains("objid"))
                    proobj_objid = this.dbval_object.DSObject.Tables[this.dbval_object.ObjectTableName].Rows[0]["objid"].ToString();
            }
            ArrayList al_new = QuadaNix.cWinFunctions.ShowLOV(formactiveconn, null, folder_u);
            if (al_new == null || al_new.Count == 0)
            {
                return;
            }

            // A first item that is not a cNodeType is ignored, the same as an empty pick.
            cNodeType jt = al_new[0] as cNodeType;

            if (jt != null)
            {
                DataRow dtrow = null;
                cObject.GetObjectData(formactiveconn, jt.NodeCode, ref dtrow, true, null, jt.ObjectCategory);
                // Under the TFM code plan, with a saved form object and a chosen equipment row,
                // the choice is checked by level. PRO types on tiltak or ftadamlist forms must be
                // level 2 or 3, PRO types on other forms at least level 2, and non-PRO equipment
                // is refused outright on tiltak and ftadamlist. Each refusal shows a message and
                // returns before anything is copied.
                if (cStartData.CodePlanName == "TFM" && proobj_objid.Length > 0 && proobj_objid != "0" && dtrow != null && dtrow.Table.TableName.ToLower() == "utstyr")
                {
                    System.Data.DataTable parentobj_tab = HelpClasses.GetDataTable("select * from utstyr where objid = " + SqlNumber(proobj_objid));
                    string parent_u_k = parentobj_tab.Rows[0]["utstyr_k"].ToString();
                    int parent_nivaa = Convert.ToInt32(parentobj_tab.Rows[0]["nivaa"]);

                    string child_u_k = dtrow["utstyr_k"].ToString();
                    int child_nivaa = Convert.ToInt32(dtrow["nivaa"]);

                    if (child_u_k.StartsWith("PRO"))
                    {
                        if(this.dbval_object.ObjectTableName == "tiltak" || this.dbval_object.ObjectTableName == "ftadamlist")
                        {
                            if(child_nivaa != 2 && child_nivaa != 3)
                            {
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("INITTOPROP"));
                                return;
                            }
                        }
                        else
                        {
                            if (child_nivaa < 2)
                            {
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOPROPGRP"));
                                return;
                            }
                        }
                        
                    }
                    else
                    {
                        if (this.dbval_object.ObjectTableName == "tiltak" || this.dbval_object.ObjectTableName == "ftadamlist")
                        {
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("INITTOPROP"));
                            return;
                        }
                    }

                    string child_objid = dtrow["objid"].ToString();
                }

                // cCommonSQL.SetEquipmentCode writes the chosen equipment's codes from dtrow into
                // the form's first row.
                cCommonSQL.SetEquipmentCode(dtrow, dbval_object.DSObject.Tables[this.dbval_object.ObjectTableName].Rows[0]);

                if (txb_lov != null)
                {
                    FDVSQL.ISYParentObject formvalues = new FDVSQL.ISYParentObject(dtrow, false);

                    txb_lov.EditValue = formvalues.FullPathName;
                }

                // "Get" is passed so that rebuilding with the new codes does not bring back the
                // new-record placeholder field.
                SetEquipmentFields("Get");
            }

        }

        /// <summary>
        /// Detaches txb_lov_ButtonClick from the single list-of-values field, if that field exists.
        /// </summary>
        protected void RemoveLOVButtonClickHandle()
        {
            if (this.txb_lov != null)
            {
                this.txb_lov.ButtonClick -=new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txb_lov_ButtonClick);
            }
        }

        #region "Adjust dynamic components on screen"
        protected void AdjustGrpMainEqHeight()
        {
            AdjustGrpMainEqHeight(null);
        }

        /// <summary>
        /// Sets the group height to 30 px below the top of the lowest visible child, or of any
        /// child when called with "FROMRCM". Tops below 80 count as 80, so the height is at least
        /// 110. When no child has a top above 0 the height is left alone. Example: lowest top 55
        /// gives height 110, and a tab control at 90 (90 + 15 &lt; 110) moves to 125.
        /// </summary>
        protected void AdjustGrpMainEqHeight(string s_adjmaintype)
        {
            if (grp_maineq != null)
            {
                int i_height = 0;
                foreach (Control ctr in grp_maineq.Controls)
                {
                    if (ctr.Visible || s_adjmaintype == "FROMRCM")
                    {
                        if (ctr.Top > i_height)
                            i_height = ctr.Top;
                    }
                }

                if (i_height > 0)
                {
                    if (i_height < 80)
                        i_height = 80;
                    grp_maineq.Height = i_height + 30;
                }

                
                if (pan_detpanel != null && pan_detpanel.PanTabControl != null && ((pan_detpanel.PanTabControl.Top + 15) < grp_maineq.Height))
                {
                    pan_detpanel.PanTabControl.Top = grp_maineq.Height + 15;  
                }
            }
        }

        /// <summary>
        /// Moves every non-image static field to row i_ypos and returns the y below which the next
        /// content may start. Controls whose names end in DSP_OTHEREQUIP go to the left edge; the
        /// exact name DSP_OTHEREQUIP gets its own row at i_ypos + 30 spanning colw - 10 and adds 30
        /// to the result, and prefixed names sit at i_ypos + 10. Several named fields shift left by
        /// 140 - labelw: 40 px in two-column layout and 0 with 140 px labels.
        /// </summary>
        private int AdjustExistingFields(ArrayList al_existing, int i_ypos, int labelw, int colw, string level, string utstyr_k)
        {
            int y = i_ypos;

            for (int i = 0; i < al_existing.Count; i++)
            {
                Control ctr = (Control)al_existing[i];
                string s_ctrname = ctr.Name;
                if (!s_ctrname.StartsWith("IMAGE"))
                {
                    if (s_ctrname.EndsWith("DSP_OTHEREQUIP"))//But not keepequip (set on completeokform for JS)
                    {
                        ctr.Left = 10;
                        if (ctr.Name == "DSP_OTHEREQUIP")
                        {
                            ctr.Top = i_ypos + 30;
                            ctr.Width = colw - 10;
                            y = y + 30;
                        }
                        else
                            ctr.Top = i_ypos + 10;


                    }
                    else
                    {
                        if (s_ctrname == "JOBBORDRE")
                        {
                            ctr.Top = i_ypos;
                        }
                        else if (s_ctrname == "JOBBSPES_K")
                        {
                            ctr.Left = ctr.Left - (140 - labelw);
                            ctr.Top = i_ypos;
                        }
                        else if (s_ctrname == "MIRR_OBJID")
                        {
                            ctr.Top = i_ypos;
                        }
                        else if (s_ctrname == "NAVN")
                        {
                            // NAVN moves left and widens by 140 - labelw. On "U" forms it also
                            // narrows by 905 - colw, so with labelw 100 and colw 890 it widens by
                            // 40 - 15 = 25.
                            ctr.Left = ctr.Left - (140 - labelw);
                            if (this.FormCategory == "U")
                                ctr.Width = ctr.Width + (140 - labelw) - (905 - colw);
                            else
                                ctr.Width = ctr.Width + (140 - labelw);
                            ctr.Top = i_ypos;
                        }
                        else if (s_ctrname == "OVSKRIFT")
                        {
                            ctr.Left = ctr.Left - (140 - labelw);
                            ctr.Width = ctr.Width + (140 - labelw);
                            ctr.Top = i_ypos;
                        }
                        else if (s_ctrname == "UTS_KODE")
                        {
                            ctr.Left = ctr.Left - (140 - labelw);
                            ctr.Top = i_ypos;
                        }
                        else
                        {
                            ctr.Top = i_ypos;
                            // Labels shrink by 140 - labelw. Labels with the texts "Gruppe:",
                            // "Funksjonssted:" or "Vedlikeholdsobjekt:" are relabelled with
                            // cCommonSQL.EquipLevelPrompt for the row's level plus ":", using
                            // category "PROOBJECT" when utstyr_k starts with "PRO" for the latter
                            // two.
                            if (s_ctrname.StartsWith("LABEL"))
                            {
                                ctr.Width = ctr.Width - (140 - labelw);
                                if (ctr.Text == "Gruppe:")
                                {
                                    ctr.Text = cCommonSQL.EquipLevelPrompt(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "U", level.ToString()) + ":";
                                }
                                else if (ctr.Text == "Funksjonssted:" || ctr.Text == "Vedlikeholdsobjekt:")
                                {
                                    string s_cat = "U";
                                    if (utstyr_k.StartsWith("PRO"))
                                        s_cat = "PROOBJECT";
                                    ctr.Text = cCommonSQL.EquipLevelPrompt(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_cat, level.ToString()) + ":";
                                }
                            }
                        }
                    }
                }

            }
            return y;
        }

        /// <summary>
        /// Runs the list of values defined by the cControl in txb_lov's Tag. A pick is applied only
        /// while the data object has found its record. The row's objid changes only for nodes of
        /// category U or ADM, yet EndEdit and the rebuild of the equipment fields with s_db_event
        /// happen for any picked node.
        /// </summary>
        private void txb_lov_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (txb_lov != null)
            {
                string s_type =((FDVLib.cControl)txb_lov.Tag).ControlLOVType.ToString();
                string s_sql = ((FDVLib.cControl)txb_lov.Tag).ControlLOV.ToString();
               
                cNodeType jt = null;

                ArrayList jtnode_list = cWinFunctions.ShowLOV(formactiveconn, s_sql, s_type);

                if (jtnode_list != null && jtnode_list.Count > 0)
                {
                    jt = (cNodeType)jtnode_list[0];
                }
                
                if (jt != null && dbval_object.ObjectFound)
                {
                    if (jt.ObjectCategory == "U" || jt.ObjectCategory == "ADM")
                    {
                        bool b_ok = true;

                        // With the NORLALIXAgresso flag, jobs, job specifications and faults cannot
                        // be moved onto an AREA or EQUIPGROUP object.
                        if (cStartData.NORLALIXAgresso)
                        {
                            // With the NORLALIXAgresso flag the chosen object's utstyr_k is read
                            // first, and the table-name test is case-insensitive through ToUpper.
                            if(FormObjectTableName.ToUpper() == "T24JOBB_HISTORIKK" ||
                                FormObjectTableName.ToUpper() == "T29JOBB_SPESIFIKASJON" ||
                                FormObjectTableName.ToUpper() == "T119FEIL")
                            {
                                string s_cat = "";
                                formactiveconn.GetText("select utstyr_k from utstyr where objid = " + SqlNumber(jt.NodeCode), ref s_cat);
                                if (s_cat == "AREA" || s_cat == "EQUIPGROUP")
                                {
                                    cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("CANNOTMOVEOBJECT"), cStartData.JTFormTitle);
                                    b_ok = false;
                                }
                            }
                        }

                        if (b_ok)
                            dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["objid"] = jt.NodeCode;
                    }

                    dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0].EndEdit();
                    this.SetEquipmentFields(this.s_db_event);
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Gives callers the data object itself, not a copy, so changes through it affect this
        /// form.
        /// </summary>
        public FDVSQL.cObject DataValObject
        {
            get
            {
                return this.dbval_object;
            }
        }

        public virtual bool UnsavedData
        {
            get
            {
                return b_unsaveddata;
            }
            set
            {
                b_unsaveddata = value;
            }
        }

        public virtual bool CancelFormShow
        {
            get
            {
                return b_cancelshow;
            }
            set
            {
                b_cancelshow = value;
            }
        }

        public virtual string SubFormName
        {
            get
            {
                return s_subformname;
            }
            set
            {
                s_subformname = value;
            }
        }

        public virtual string DetailType
        {
            get
            {
                return s_formtype;
            }
            set
            {
                s_formtype = value;
            }
        }

        public virtual bool SubForm
        {
            get
            {
                return b_subform;
            }
            set
            {
                b_subform = value;
            }
        }

        /// <summary>
        /// Write-only, and ignored while there is no detail panel.
        /// </summary>
        public virtual Color FormBackColor
        {
            set
            {
                if (pan_detpanel != null)
                    pan_detpanel.SetBackColor(value);
            }
        }

        public virtual string FormMode
        {
            get { return s_formmode; }
        }

        /// <summary>
        /// Falls back to cStartData.JTFormTitle when there is no panel or the panel has no form
        /// name.
        /// </summary>
        public virtual string FormTitle
        {
            get
            {
                if (pan_detpanel != null)
                {
                    if (pan_detpanel.PanFormName != null)
                    {
                        return pan_detpanel.PanFormName;
                         
                    }
                    return cStartData.JTFormTitle;
                }
                else
                    return cStartData.JTFormTitle;
            }
        }

        /// <summary>
        /// The getter returns null without a data object, but the setter writes into dbval_object
        /// without a check, so it needs a data object.
        /// </summary>
        public virtual DataSet FormDataSet
        {
            get
            {
                if (dbval_object != null)
                {
                    return dbval_object.DSObject;
                }
                return null;
            }
            set { dbval_object.DSObject = value; }
        }

        /// <summary>
        /// Reads and writes the data object's ParentID without a null check. GetData resets it to 0
        /// before loading and sets it from the parent column when one is filled.
        /// </summary>
        public virtual int FormParent
        {
            get { return dbval_object.ParentID; }
            set { dbval_object.ParentID = value; }

        }

        /// <summary>
        /// Like the other column-name properties below, the getter turns a missing data object or a
        /// null name into "" and the setter is ignored when there is no data object.
        /// </summary>
        public virtual string FormCodeFieldName
        {
            get
            {
                if (dbval_object != null && dbval_object.CodeFieldName != null)
                    return dbval_object.CodeFieldName;
                return "";
            }
            set
            {
                if (dbval_object != null)
                    dbval_object.CodeFieldName = value;
            }
        }

        public virtual string FormNameFieldName
        {
            get
            {
                if (dbval_object != null && dbval_object.NameFieldName != null)
                    return dbval_object.NameFieldName;
                return "";
            }
            set
            {
                if (dbval_object != null)
                    dbval_object.NameFieldName = value;
            }
        }

        public virtual string FormObjectParentFieldName
        {
            get
            {
                if (dbval_object != null && dbval_object.ObjectParentFieldName != null)
                    return dbval_object.ObjectParentFieldName;
                return "";
            }
            set
            {
                if (dbval_object != null)
                    dbval_object.ObjectParentFieldName = value;
            }
        }

        public virtual string FormObjectFieldName
        {
            get
            {
                if (dbval_object != null && dbval_object.ObjectFieldName != null)
                    return dbval_object.ObjectFieldName;
                return "";
            }
            set
            {
                if (dbval_object != null)
                    dbval_object.ObjectFieldName = value;
            }
        }

        /// <summary>
        /// s_thisformtablename wins when non-empty. The setter only writes the data object's table
        /// name, so a value set here stays hidden while s_thisformtablename is filled.
        /// </summary>
        public virtual string FormObjectTableName
        {
            get
            {
                if (this.s_thisformtablename != null && this.s_thisformtablename.Length > 0)
                    return this.s_thisformtablename;
                else if (dbval_object != null && dbval_object.ObjectTableName != null)
                    return dbval_object.ObjectTableName;
                return "";
            }
            set
            {
                if (dbval_object != null)
                    dbval_object.ObjectTableName = value;
            }
        }

        /// <summary>
        /// Index of the row the form edits in its table. Save uses it to post and save the main
        /// editors, and NewRecord points it at the last row.
        /// </summary>
        public virtual int FormDSIndex
        {
            get { return dbval_object.ObjectDSIndex; }
            set { dbval_object.ObjectDSIndex = value; }
        }

        /// <summary>
        /// A populated panel always counts. Without one, the answer is true only for DetailType
        /// values starting with "MDGRAPHIC" or "USER", or when b_usedetpanel is false.
        /// </summary>
        public virtual bool DetPanelExists
        {
            get
            {
                if (pan_detpanel == null || pan_detpanel.Controls.Count == 0)
                {
                    if ((this.DetailType != null &&
                    (this.DetailType.ToString().StartsWith("MDGRAPHIC") ||
                    this.DetailType.ToString().StartsWith("USER"))) ||
                    !b_usedetpanel)
                        return true;

                    
                    return false;
                }
                else
                    return true;
            }
        }
        
        /// <summary>
        /// Reads and writes the data object's CallingNode, which can differ from the callingnode
        /// field: the constructor stores the node as passed, while callingnode may be a newly built
        /// node.
        /// </summary>
        public cNodeType FormCallingnode
        {
            get
            {
                if (dbval_object != null)
                    return dbval_object.CallingNode;
                return null;
            }
            set
            {
                if (dbval_object != null)
                    dbval_object.CallingNode = value;
            
            }
        }

        public virtual string FormObjectID
        {
            get
            {
                if (dbval_object != null)
                {
                    if (dbval_object.ObjectID != null)
                        return dbval_object.ObjectID;
                }
                return "";
            }
            set
            {
                if (dbval_object != null)
                    dbval_object.ObjectID = value;
            }
        }

        public virtual string FormObjectVariant
        {
            get
            {
                if (dbval_object != null && dbval_object.ObjectVariant != null)
                {
                    return dbval_object.ObjectVariant;
                }
                return "";
            }
            set
            {
                if (dbval_object != null)
                    dbval_object.ObjectVariant = value;
            }
        }

        /// <summary>
        /// The getter guards against a missing data object but the setter does not.
        /// </summary>
        public virtual string FormObjectPropType
        {
            get
            {
                if (dbval_object != null && dbval_object.ObjectPropType != null)
                {
                    return dbval_object.ObjectPropType;
                }
                return "";
            }
            set
            {
                dbval_object.ObjectPropType = value;
            }
        }

        public virtual string FormCategory
        {
            get
            {
                if (dbval_object != null && dbval_object.ObjectCategory != null)
                {
                    return dbval_object.ObjectCategory;
                }
                return "";
            }
            set
            {
                if (dbval_object != null)
                    dbval_object.ObjectCategory = value;
            }
        }

        /// <summary>
        /// Returns 0 both without a data object and when the data object's level is 0.
        /// </summary>
        public virtual int FormLevel
        {
            get
            {
                if (dbval_object != null && dbval_object.ObjectLevel != 0)
                {
                    return dbval_object.ObjectLevel;
                }
                return 0;
            }
            set
            {
                if (dbval_object != null)
                    dbval_object.ObjectLevel = value;
            }
        }

        /// <summary>
        /// Unlike most properties here, this getter and FormObjName require a data object.
        /// </summary>
        public virtual string FormShowCode
        {
            get
            {
                if (dbval_object.ObjShowCode != null)
                {
                    return dbval_object.ObjShowCode;
                }
                return "";
            }
        }

        public virtual string FormObjName
        {
            get
            {
                if (dbval_object.ObjectTypeName != null)
                {
                    return dbval_object.ObjectTypeName;
                }
                return "";
            }
        }

        public virtual int FormHeight
        {
            get { return iformheight; }
        }

        public virtual int FormWidth
        {
            get { return iformwidth; }
        }

        public virtual bool StandardForm
        {
            get { return b_standard; }
        }
        #endregion
        #endregion





        #region methods used in all form events
        /// <summary>
        /// Does nothing when no one subscribes to jtformupdated. The node sent is built from the
        /// data object's active row, keeping ListIndex, JSCode and JSCounter from the calling node.
        /// Without an active row it is a copy of the calling node, or a "DUMMYNODE" when there is
        /// none, overwritten with the form's id, category, level and variant.
        /// </summary>
        public void SendEventFormUpdated(string s_event)
        {
            if (this.jtformupdated != null)
            {
                cNodeType jtnode = null;
                DataRow dr = null;

                if (this.dbval_object != null)
                {
                    dr = this.dbval_object.ActiveObjectRow;
                }
                
                if (dr != null)
                {
                    jtnode = new cNodeType(this.formactiveconn, dr, dr.Table.TableName);
                    if (callingnode != null)
                    {
                        jtnode.ListIndex = callingnode.ListIndex;
                        jtnode.JSCode = callingnode.JSCode;
                        jtnode.JSCounter = callingnode.JSCounter;
                    }

                }
                else
                {
                    if (callingnode != null)
                    {
                        jtnode = cNodeType.CopyNode(callingnode);
                        jtnode.ListIndex = callingnode.ListIndex;
                    }
                    else
                    {
                        jtnode = new cNodeType();
                        jtnode.NodeType = "DUMMYNODE";
                    }
                    jtnode.NodeCode = this.FormObjectID;
                    jtnode.ObjectCategory = this.FormCategory;
                    jtnode.NodeLevel = this.FormLevel;
                    jtnode.ObjectCatType = this.FormObjectVariant;
                }

                string s_updateevent = s_event;

                // A "Save" event is renamed. A form opened in New mode reports "NodeAdded" once
                // and then switches s_initformmode to "Get", so a second save reports
                // "NodeUpdated". Forms opened otherwise always report "NodeUpdated". Other events
                // pass through unchanged.
                if (s_event.ToString() == "Save")
                {
                    if (this.s_initformmode == "New")
                    {
                        if (s_db_event != null)
                        {
                            // Each length guard equals the prefix length (20 and 24 characters),
                            // so these are prefix tests. For these events s_initformmode stays
                            // "New" and every save reports "NodeUpdated".
                            if ((s_db_event.Length > 19 && s_db_event.Substring(0, 20) == "New_OrderFromJobSpes") ||
                                (s_db_event.Length > 23 && s_db_event.Substring(0, 24) == "New_WorkOrderFromJobSpes"))
                            {
                                s_updateevent = "NodeUpdated";
                            }
                            else
                            {
                                s_updateevent = "NodeAdded";
                                this.s_initformmode = "Get";
                            }
                        }
                        else
                        {
                            s_updateevent = "NodeAdded";
                            this.s_initformmode = "Get";
                        }


                    }
                    else
                        s_updateevent = "NodeUpdated";

                }

                this.jtformupdated(this, new FDVSQL.cJTEventArgs(s_updateevent, jtnode));
            }
        }

        

        /// <summary>
        /// The Tag is the two-element array that GetOneRTFFieldData stores: the text object id
        /// first, then the file format.
        /// </summary>
        private void pic_txt_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            string[] o = (string[])((PictureBox)sender).Tag;
            cShowDocument.ShowLobObject(this.formactiveconn, o[0].ToString(), o[1].ToString());
        }

        #region RTF

        /// <summary>
        /// Reacts only to "RTFAdded". The event parameter is the index of the first editor to load,
        /// and all editors from there onwards are reloaded for row 0.
        /// </summary>
        private void pan_detpanel_jtrtfeditadded(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs jtevent = (FDVSQL.cJTEventArgs)e;
            if (jtevent.EventType == "RTFAdded")
            {
                int i_rtf_index = Convert.ToInt32(jtevent.EventParameter);
                this.GetRTFData(0, this.FormObjectID, i_rtf_index);
            }
            
        }

        /// <summary>
        /// Called when a row is created in a grid whose name contains KVITTSKJ. Any result other
        /// than "OK" from UpdateSkjemaListe is shown as a message.
        /// </summary>
        private void kvittskj_jtcreaterowevent(object sender, EventArgs e)
        {
            string s_result = this.dbval_object.UpdateSkjemaListe();
            if (s_result != "OK")
            {
                cUserMessage.ShowMessage(s_result);
            }
        }

        /// <summary>
        /// "SaveAndShowRTFEditor" runs the full Save, including commit and the update event. "Get"
        /// reloads only the sending editor for row 0, and the "Get" event makes GetOneRTFFieldData
        /// read the record's own text rather than a job specification's.
        /// </summary>
        private void pan_detpanel_jtrtfeditorchanged(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs jtevent = (FDVSQL.cJTEventArgs)e;
            if (jtevent.EventType == "SaveAndShowRTFEditor")
            {
                this.Save();
            }
            else if (jtevent.EventType == "Get")
            {
                this.GetOneRTFFieldData((cJTRichEditControlRibbon)sender, 0, this.FormObjectID, "Get");
            }
        }

        /// <summary>
        /// Runs when focus moves between rows of a grid with rich-text editors; EventParameter is
        /// the new row and EventParameter2 the old one. Moving from row 2 to row 5 saves each
        /// editor's text for row 2 and loads row 5. Without a grid panel only a "RowDeleted" event
        /// has an effect, marking unsaved data. Errors are shown as a plain message.
        /// </summary>
        private void pan_detpanel_jtpanelfocuseddetailchanged(object sender, EventArgs e)
        {
            try
            {
                cDetPanel jtgrid = (cDetPanel)((cJTDetailGridControl)sender).GridControlDetPanel;
                if (jtgrid != null)
                {
                    if (jtgrid.RTFEditRibbonFields != null)
                    {
                        int index = Convert.ToInt32(((FDVSQL.cJTEventArgs)e).EventParameter);
                        int oldindex = Convert.ToInt32(((FDVSQL.cJTEventArgs)e).EventParameter2);

                        

                        for (int i = 0; i < jtgrid.RTFEditRibbonFields.Count; i++)
                        {
                            cJTRichEditControlRibbon jtrtf = (cJTRichEditControlRibbon)jtgrid.RTFEditRibbonFields[i];
                            if (oldindex > -1)
                            {
                                // The old row is not saved when a "PostDataChanges" event concerns
                                // a row just added, or when the old row is deleted.
                                if (!(((FDVSQL.cJTEventArgs)e).EventType == "PostDataChanges" && FormDataSet.Tables[jtrtf.TableName].Rows[oldindex].RowState == DataRowState.Added))
                                {
                                    if (FormDataSet.Tables[jtrtf.TableName].Rows[oldindex].RowState != DataRowState.Deleted)
                                    {
                                        // A transaction is started before the format and text are
                                        // written, but nothing here commits it; it stays open
                                        // until a Save commits or closing the form rolls back.
                                        this.formactiveconn.BeginTransaction();
                                        this.PostRTFFormat(jtrtf, oldindex);
                                        this.SaveRTFText(jtrtf, oldindex);
                                    }
                                }
                            }
                            if (((FDVSQL.cJTEventArgs)e).EventType == "RowDeleted")
                            {
                                // Clearing a deleted row's editor and setting b_unsaveddata makes
                                // SaveChanges ask about the deletion.
                                jtrtf.Clear();
                                this.b_unsaveddata = true;
                            }
                            
                            if (index > -1)
                            {
                                if (FormDataSet.Tables[jtrtf.TableName].Rows[index].RowState != DataRowState.Deleted)
                                {
                                    // "-1" is passed as the text object id. For tables other than
                                    // DOCUMENTS that id fails the "non-empty and not 0" test in
                                    // GetOneRTFFieldData only when empty or "0", so the read goes
                                    // ahead with "-1".
                                    this.GetOneRTFFieldData(jtrtf, index, "-1");
                                }
                            }
                        }
                    }

                }
                else
                {
                    if (((FDVSQL.cJTEventArgs)e).EventType == "RowDeleted")
                    {
                        this.b_unsaveddata = true;
                    }
                }
            }
            catch (Exception g_e)
            {
                cUserMessage.ShowMessage(g_e.Message);
            }
        }
        #endregion

        /// <summary>
        /// Only function keys are passed to cFunctionKeys.JTKeysForm, and the key is marked handled
        /// only when that call returns true.
        /// </summary>
        protected virtual void FormKeyDown(object sender, KeyEventArgs e)
        {
            if (cFunctionKeys.IsFunctionKey(e.KeyCode))
            {
                if (cFunctionKeys.JTKeysForm(e.KeyCode, this))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Sends the event for the calling node. A null calling node is still added to the list.
        /// </summary>
        public virtual void PerformEvent(string s_event)
        {
            cJTEvent jtevent = new cJTEvent(this.formactiveconn);
            ArrayList al_jtnode = new ArrayList();
            al_jtnode.Add(this.callingnode);
            jtevent.PerformEvent(s_event, al_jtnode);
        }

        /// <summary>
        /// The cast only succeeds when the data object is a cUserQuery, which the constructor
        /// creates in Search mode; the panel then supplies the query list.
        /// </summary>
        public cUserQuery UQSearch()
        {
            cUserQuery q_object = (cUserQuery)dbval_object;
            q_object.QryList = this.pan_detpanel.BuildQuery();
            return q_object;
        }

        public virtual void SaveQuery(ref int i_txtobj, string s_name)
        {
            string message = "OK";

            // The data object may update i_txtobj through the ref argument; any result other than
            // "OK" is shown.
            message = this.dbval_object.SaveQuery(ref i_txtobj, s_name);
            if (message != "OK")
            {
                cUserMessage.ShowMessage(message);
            }
        }

        /// <summary>
        /// Pending edits are posted first so the panel builds the query from current values. Errors
        /// are shown and the method returns null.
        /// </summary>
        public virtual ArrayList BuildSearchSQL()
        {
            ArrayList al_sel = null;
            PostFormDataSet();

            string returnmessage = "OK";
            
            try
            {              
                al_sel = this.pan_detpanel.BuildQuery();
                if (returnmessage != "OK")
                {
                    throw new DatabaseException(returnmessage);
                }
              
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            return al_sel;
        }

        /// <summary>
        /// Does nothing without a calling node; otherwise sends a "Search" event for it.
        /// </summary>
        public virtual void Search()
        {
            if (callingnode != null)
            {
                cJTEvent jtevent = new cJTEvent(this.formactiveconn);
                ArrayList al_jtnode = new ArrayList();
                al_jtnode.Add(callingnode);
                jtevent.PerformEvent("Search", al_jtnode);
            }
        }

        public virtual void GetFormData()
        {
            if (dbval_object.ObjectVariant != null)
            {
            }
            else
            {
            }

        }

        /// <summary>
        /// Swaps in another DataSet and row index without loading anything and always returns true.
        /// </summary>
        public virtual bool GetData(ref DataSet ds, int i_dsindex)
        {
            this.FormDataSet = ds;
            this.FormDSIndex = i_dsindex;

            return true;
        }

        /// <summary>
        /// Loads one record into the existing DataSet. It sets the object id, drops the panel
        /// bindings, resets the parent, empties the tables, loads with grid updates suspended, then
        /// sets the row index to 0. A record counts as found when the form table holds exactly one
        /// row, or for the code "KODER". Found data refreshes the panel values and editors before
        /// rebinding.
        /// </summary>
        public virtual bool GetData(string s_nodecode)
        {
            this.FormObjectID = s_nodecode;
            bool b_datafound = false;
            try
            {
                if (this.pan_detpanel != null)
                {
                    this.pan_detpanel.ClearDataBinding();
                }
                  
                this.FormParent = 0;
                

                if (this.FormDataSet.Tables.Count > 0)
                {
                    this.FormDataSet.Clear();
                }
                // Grid updates stay suspended while the tables are refilled. The finally keeps
                // each BeginUpdate and BeginDataUpdate paired with its end call even when loading
                // throws.
                DisableGridUpdate();
                try
                {
                    dbval_object.GetData(s_nodecode);
                    resetGraphicForm(s_nodecode);
                }
                finally
                {
                    this.EnableGridUpdate();
                }
                
                this.FormDSIndex = 0;


                if ((this.FormDataSet.Tables[this.FormObjectTableName] != null && this.FormDataSet.Tables[this.FormObjectTableName].Rows.Count == 1)
                            || s_nodecode == "KODER")
                {
                    b_datafound = true;

                    // The parent id is read only when a parent column is named, exists in the
                    // table and holds a non-empty value.
                    if (this.FormObjectParentFieldName != null && this.FormObjectParentFieldName.Length > 0 &&
                        this.FormDataSet.Tables[this.FormObjectTableName].Columns.Contains(this.FormObjectParentFieldName) && 
                        this.FormDataSet.Tables[this.FormObjectTableName].Rows[0][this.FormObjectParentFieldName].ToString().Length > 0)
                    {
                        this.FormParent = cFunctions.ObjectIdToInt(this.FormDataSet.Tables[this.FormObjectTableName].Rows[0][this.FormObjectParentFieldName]);
                    }
                }
                else
                {
                    // A missing record throws a DatabaseException that the empty catch at the end
                    // swallows. The method then returns false and the panel is not rebound.
                    if (FormObjectTableName.ToLower() == "t29jobb_spesifikasjon")
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("JOBSPECNOTFOUND"));
                    }
                    else
                    {
                        throw new DatabaseException("DBE_DATANOTFOUND");
                    }
                }
                if (b_datafound)
                {
                    this.UpdatePanelData();
                }

                this.UpdatePanelBinding();
            }
            catch (DatabaseException)
            {
            }
           
            return b_datafound;
        }

        public virtual void ClearDataSet()
        {
            ClearDataSet(false);
        }

        /// <summary>
        /// Empties every table of the form's DataSet. The panel's bindings are cleared only when
        /// b_clearbinding is true.
        /// </summary>
        public virtual void ClearDataSet(bool b_clearbinding)
        {
            if (FormDataSet != null)
            {
                FormDataSet.Clear();
            }
            if (b_clearbinding && this.pan_detpanel != null)
            {
                this.pan_detpanel.ClearDataBinding();
            }
        }

        /// <summary>
        /// Refreshes the panel's values for the current object and reloads all editors for row 0;
        /// it does nothing without a panel.
        /// </summary>
        protected void UpdatePanelData()
        {
            if (this.pan_detpanel != null)
            {
                this.pan_detpanel.UpdatePanelData(this.FormObjectID, this.FormCategory, this.FormObjectPropType);
                this.GetRTFData(0, this.FormObjectID);
            }
        }

        protected void UpdatePanelBinding()
        {
            if (this.pan_detpanel != null)
            {
                this.pan_detpanel.UpdatePanelBinding(this.FormDataSet);
            }
        }

        /// <summary>
        /// Finns for generic use only
        /// </summary>
        public virtual void NewData(string scat, string scode)
        {
            // NewRecord receives scode as the node code and scat as the category. FormParent then
            // becomes scode as a number: "123" gives 123, "ABC" or a value too large for Int32
            // gives 0.
            try
            {
                this.NewRecord(scode, scat);

                try
                {
                    if (scode.Length > 0 && cFunctions.IsIntegerNumber(scode))
                        FormParent = Convert.ToInt32(scode);
                    else
                        FormParent = 0;
                }
                catch
                {
                    FormParent = 0;
                }
            }
            catch (DatabaseException d_e)
            {
                string s_message = d_e.DatabaseMessage;
                cUserMessage.ShowMessage(s_message);
            }
        }

        /// <summary>
        /// The new row is assumed to be the last row of the form table, so FormDSIndex points
        /// there; an empty table would give -1.
        /// </summary>
        public virtual void NewRecord(string s_nodecode, string scat)
        {
            this.dbval_object.NewObject(s_nodecode, scat, callingnode);
            //Set datasetindex on new object
            FormDSIndex = dbval_object.DSObject.Tables[this.FormObjectTableName].Rows.Count - 1;
        }

        /// <summary>
        /// Opens the list of values described by the control's cControl Tag, with its SQL decoded
        /// against the DataSet. A field type ending in "RO" blocks the list in Get mode. The result
        /// is true once the list has been shown, even if nothing was chosen. A DSP_OBJ control
        /// copies the chosen object's parent codes into the first row and shows its full path;
        /// other controls get the node code. Errors are reported and give false unless the list was
        /// already shown.
        /// </summary>
        public static bool UseLOV(DatabaseHandler conn, DataSet ds_obj, string objtablename, Control activecontr, string s_formmode)
        {
            bool b_used = false;

            try
            {
                if (activecontr.Parent != null && ((FDVLib.cControl)activecontr.Tag) != null)
                {
                    string s_type = ((FDVLib.cControl)activecontr.Tag).ControlLOVType.ToString();
                    string s_sql = ((FDVLib.cControl)activecontr.Tag).ControlLOV.ToString();

                    s_sql = cFunctions.DecodeSQL(ds_obj, ((FDVLib.cControl)activecontr.Tag).ControlLOV, ((FDVLib.cControl)activecontr.Tag).FieldTable);

                    string s_fieldtype = ((FDVLib.cControl)activecontr.Tag).FieldType;
                    bool b_isreadonly = false;

                    
                    // A field type shorter than two characters makes Substring throw, which the
                    // catch below reports.
                    if (s_fieldtype.Substring(s_fieldtype.Length - 2, 2) == "RO" && s_formmode == "Get")
                    {
                        b_isreadonly = true;
                    }

                    if (s_type != null && s_type.Length > 0 && !b_isreadonly)
                    {
                        ArrayList jtnode_list = cWinFunctions.ShowLOV(conn, s_sql, s_type);

                        b_used = true;
                        cNodeType jt = null;

                        if (jtnode_list != null && jtnode_list.Count > 0)
                        {
                            jt = (cNodeType)jtnode_list[0];
                        }

                        if (jt != null)
                        {
                            if (activecontr.Name == "DSP_OBJ")
                            {
                                string o_objectid = jt.NodeCode;
                                DataRow dtrow_l = null;
                                string s_codtype =jt.ObjectCategory;
                                cObject.GetObjectData(conn, o_objectid, ref dtrow_l, true, null, s_codtype);

                                DataRow datarowlocal = ds_obj.Tables[objtablename].Rows[0];


                                ParentCodes aprentcodes = new ParentCodes();
                                cCommonSQL.SetParentCodes(dtrow_l, ref datarowlocal, ref aprentcodes);
                                FDVSQL.ISYParentObject formvalues = new FDVSQL.ISYParentObject(dtrow_l, false);

                                ((DevExpress.XtraEditors.BaseEdit)activecontr).EditValue = formvalues.FullPathName;
                            }
                            else
                                ((DevExpress.XtraEditors.BaseEdit)activecontr).EditValue = jt.NodeCode;
                        }
                    }
                }
            }
            catch (Exception n_ex)
            {
                cUserMessage.ExceptionHandling(n_ex);
            }
            return b_used;
        }

        /// <summary>
        /// On "KOST" forms the cControl is read from the parent of the active control instead of
        /// the control itself.
        /// </summary>
        public virtual void LOV()
        {
            try
            {
                if (this.FormCategory == "KOST")
                    UseLOV(this.formactiveconn, this.dbval_object.DSObject, this.dbval_object.ObjectTableName, this.ActiveControl.Parent, this.s_formmode);
                else
                    UseLOV(this.formactiveconn, this.dbval_object.DSObject, this.dbval_object.ObjectTableName, this.ActiveControl, this.s_formmode);
            }
            catch (Exception n_ex)
            {
                cUserMessage.ExceptionHandling(n_ex);
            }
        }

        protected void GetOneRTFFieldData(cJTRichEditControlRibbon rtf_text, int thisds_index, string s_rtfobjid)
        {
            GetOneRTFFieldData(rtf_text, thisds_index, s_rtfobjid, "");
        }

        /// <summary>
        /// Only BLOB fields are loaded. The text id is the s_rtfobjid argument, or the id field of
        /// the given row for the DOCUMENTS table, and an empty id or "0" only marks the editor
        /// "NoDataFound". RTF and plain text go into the editor; any other format hides the editor
        /// and puts a clickable file icon in its place.
        /// </summary>
        protected void GetOneRTFFieldData(cJTRichEditControlRibbon rtf_text, int thisds_index, string s_rtfobjid, string s_rtfevent)
        {
            string message = "OK";
            try
            {
                FDVLib.cControl c_control = (FDVLib.cControl)rtf_text.Tag;
                string[] textid = new string[] { s_rtfobjid };
                if (rtf_text != null)
                {
                    rtf_text.Visible = true;
                    string s_tablename = rtf_text.TableName;
                    string s_datafieldname = rtf_text.DataFieldName;
                    string s_idfieldname = rtf_text.IDFieldName;
                    string s_idtablename = rtf_text.IDTableName;
                    string s_fieldtype = rtf_text.FieldType;

                    if (s_idtablename == null || s_idtablename.Length == 0)
                        s_idtablename = this.FormObjectTableName;

                    if (s_fieldtype == "BLOB")
                    {
                        string s_textobjid = s_rtfobjid;
                        if (s_tablename == "DOCUMENTS")
                            s_textobjid = this.FormDataSet.Tables[s_idtablename].Rows[thisds_index][s_idfieldname].ToString();

                        if (s_textobjid.Length > 0 && s_textobjid != "0")
                        {
                            MemoryStream mStream = new MemoryStream();
                            string s_format = null;
                            if (s_tablename == "DOCUMENTS")
                            {
                                // For DOCUMENTS the format comes from the documents table. Other
                                // tables read the column <field>_FORMAT (TEKST_FORRIGE uses
                                // TEKST_FORMAT), and an empty value counts as "text". Both are
                                // then mapped through cFunctions.GetFileExtension.
                                message = this.formactiveconn.GetText("select format from documents where document = " + SqlNumber(s_textobjid), ref s_format);
                                if (message != "OK")
                                {
                                    throw new DatabaseException(message);
                                }
                            }
                            else
                            {
                                string s_formatfield = s_datafieldname + "_FORMAT";
                                if (s_datafieldname == "TEKST_FORRIGE")
                                    s_formatfield = "TEKST_FORMAT";
                                s_format = this.FormDataSet.Tables[s_tablename].Rows[thisds_index][s_formatfield].ToString();
                                if (s_format.Length == 0)
                                    s_format = "text";
                            }

                            s_format = cFunctions.GetFileExtension(s_format);
                            rtf_text.FileFormat = s_format;

                            if (s_format.ToLower() == "rtf" || s_format.ToLower() == "text")
                            {
                                string s_readobjid = "0";
                                string s_readtable = "";
                                string s_readfield = "";

                                // Unless the editor event is "Get", forms opened with a
                                // "New_OrderFromJobSpes" or "New_WorkOrderFromJobSpes" event take
                                // JOBSPES_T and HMS_TEKST from the job specification named by
                                // js_objectid in row 0 of t24jobb_historikk, and mark them changed
                                // so they are saved into the new order. TEKST_FORRIGE reads TEKST
                                // of the previous job order found from the job specification. All
                                // other fields read their own text.
                                if (s_rtfevent != "Get" && s_db_event != null &&
                                    ((s_db_event.Length > 19 && s_db_event.Substring(0, 20) == "New_OrderFromJobSpes") ||
                                    (s_db_event.Length > 23 && s_db_event.Substring(0, 24) == "New_WorkOrderFromJobSpes")))
                                {
                                    if (s_datafieldname.ToUpper() == "JOBSPES_T" || s_datafieldname.ToUpper() == "HMS_TEKST")
                                    {
                                        string s_jsobjid = cFunctions.ObjectIdToString(this.FormDataSet.Tables["t24jobb_historikk"].Rows[0]["js_objectid"]);
                                        string s_jsfield = "";
                                        if (s_datafieldname.ToUpper() == "JOBSPES_T")
                                            s_jsfield = "TEKST";
                                        else if (s_datafieldname.ToUpper() == "HMS_TEKST")
                                            s_jsfield = "HMS_TEKST";

                                        s_readfield = s_jsfield;
                                        s_readobjid = s_jsobjid;
                                        s_readtable = "T29JOBB_SPESIFIKASJON";
                                        rtf_text.RTFTextChanged = true;
                                    }
                                    else if (s_datafieldname == "TEKST_FORRIGE")
                                    {
                                        string s_jsobjid = cFunctions.ObjectIdToString(this.FormDataSet.Tables["t24jobb_historikk"].Rows[thisds_index]["js_objectid"]);
                                        s_readfield = "TEKST";
                                        s_readobjid = cJob.GetPreviousJobOrder(this.formactiveconn, s_jsobjid, "JS");
                                        s_readtable = "T24JOBB_HISTORIKK";
                                    }
                                    else
                                    {
                                        s_readfield = s_datafieldname;
                                        s_readobjid = s_textobjid;
                                        s_readtable = s_tablename.ToUpper();
                                    }
                                }
                                else
                                {
                                    // Outside the job-specification copy, TEKST_FORRIGE still
                                    // reads the previous job order's TEKST, found through the
                                    // current text id with "JH" instead of "JS".
                                    s_readfield = s_datafieldname;
                                    s_readobjid = s_textobjid;
                                    s_readtable = s_tablename.ToUpper();
                                    if (s_readfield == "TEKST_FORRIGE")
                                    {
                                        s_readobjid = cJob.GetPreviousJobOrder(this.formactiveconn, s_textobjid, "JH");
                                        s_readfield = "TEKST";
                                        s_readtable = "T24JOBB_HISTORIKK";
                                    }
                                }

                                DataRow dr = null;
                                // DataTableCollection returns null for a missing table name, so no
                                // row is passed when the read table is not part of the form's
                                // DataSet.
                                if (this.FormDataSet.Tables[s_readtable] != null)
                                    dr = this.FormDataSet.Tables[s_readtable].Rows[thisds_index];

                                message = FDVSQL.RTFFunctions.GetRTFFromDataBase(this.formactiveconn, ref mStream, ref textid, dr, s_readtable, s_readfield, s_readobjid);
                                // "NotFound" leaves an empty editor marked "Loaded", with the text
                                // id returned through the ref argument, so a later save can still
                                // write to it.
                                if (message == "NotFound")
                                {
                                    rtf_text.Text = "";
                                    rtf_text.RTFStatus = "Loaded";
                                    rtf_text.TextID = textid;
                                    rtf_text.Clear();
                                }
                                else if (mStream != null && rtf_text != null)
                                {
                                    rtf_text.LoadFile(mStream, DevExpress.XtraRichEdit.DocumentFormat.Rtf);
                                    rtf_text.RTFStatus = "Loaded";
                                    rtf_text.TextID = textid;
                                }
                            }
                            else
                            {
                                rtf_text.TextID = textid;
                                rtf_text.Visible = false;
                                rtf_text.RTFStatus = "ExternalFile";

                                // The 100 x 75 icon sits at the editor's position in the editor's
                                // parent, and its Tag holds the id and format that
                                // pic_txt_MouseDoubleClick opens.
                                PictureBox pic_txt = new PictureBox();
                                pic_txt.Left = rtf_text.Left;
                                pic_txt.Top = rtf_text.Top;
                                pic_txt.Width = 100;
                                pic_txt.Height = 75;
                                pic_txt.Name = "pic_txt";
                                pic_txt.Image = WelriLix.cFDVImageRes.GetJTImage(cDocument.GetFileIcon(s_format));
                                string[] s_fileinfo = new string[] { s_textobjid, s_format };
                                pic_txt.Tag = s_fileinfo;
                                pic_txt.MouseDoubleClick += new MouseEventHandler(pic_txt_MouseDoubleClick);
                                rtf_text.Parent.Controls.Add(pic_txt);
                            }
                        }
                        else
                        {
                            rtf_text.RTFStatus = "NoDataFound";
                        }
                    }
                }
            }
            catch (Exception g_e)
            {
                cUserMessage.ExceptionHandling(g_e);
            }
        }

        /// <summary>
        /// Wraps plain stored text in a minimal RTF document with a Courier New 10 point paragraph.
        /// The prefix and suffix are ASCII bytes, and the content bytes are copied unchanged. The
        /// returned stream is positioned at 0.
        /// </summary>
        public static MemoryStream CleanMemoryStream(MemoryStream rtf_stream)
        {
            string rtf_prefix = "{\\rtf1\\deff0{\\fonttbl{\\f0 Courier New;}}{\\pard{\\f0\\fs20 ";
            string rtf_postfix = "}\\par}}";

            byte[] mBuffer_prefix = System.Text.Encoding.ASCII.GetBytes(rtf_prefix);
            byte[] mBuffer_content = new byte[rtf_stream.Length];
            // ToArray copies the whole content up to Length whatever the stream's Position, so the
            // caller need not rewind the source.
            mBuffer_content = rtf_stream.ToArray();
            byte[] mBuffer_postfix = System.Text.Encoding.ASCII.GetBytes(rtf_postfix);
            // The capacity is the exact sum of the three parts, so the buffer is never grown while
            // writing.
            MemoryStream rtf_stream_new = new MemoryStream(mBuffer_prefix.Length + mBuffer_content.Length + mBuffer_postfix.Length);

            rtf_stream_new.Write(mBuffer_prefix, 0, mBuffer_prefix.Length);
            rtf_stream_new.Write(mBuffer_content, 0, mBuffer_content.Length);
            rtf_stream_new.Write(mBuffer_postfix, 0, mBuffer_postfix.Length);
            rtf_stream_new.Position = 0;

            return rtf_stream_new;
        }

        
        /// <summary>
        /// Only acts on "t29jobb_spesifikasjon". Each row whose tekst_format is not "rtf"
        /// (case-insensitive) has its stored tekst read, wrapped by CleanMemoryStream and written
        /// back. SaveRTFToDatabase sends that table to its last branch, keyed by the row's
        /// objectid. Empty texts are skipped, and errors are shown as a message.
        /// </summary>
        public static void CleanBlobTexts(DatabaseHandler conn, string s_table, DataSet ds)
        {
            try
            {
                if (s_table == "t29jobb_spesifikasjon")
                {
                    foreach (DataRow dr in ds.Tables["t29jobb_spesifikasjon"].Rows)
                    {
                        if (dr["tekst_format"].ToString().ToLower() != "rtf")
                        {
                            MemoryStream mStream_readfiles = new MemoryStream();
                            string[] textid = new string[] { "0" };

                            FDVSQL.RTFFunctions.GetRTFFromDataBase(conn, ref mStream_readfiles, ref textid, dr, "t29jobb_spesifikasjon", "tekst", dr["objectid"].ToString());
                            if (mStream_readfiles.Length > 0)
                            {
                                MemoryStream mStream_clean = CleanMemoryStream(mStream_readfiles);
                                if (mStream_clean.Length > 0)
                                {
                                    cForm.SaveRTFToDatabase(conn, ref mStream_clean, dr, "t29jobb_spesifikasjon", "tekst", dr["objectid"].ToString());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception i_e)
            {
                cUserMessage.ShowMessage(i_e.Message);
            }
        }

        protected void GetRTFData(int thisds_index, string s_rtfobjid)
        {
            GetRTFData(thisds_index, s_rtfobjid, 0);
        }

        /// <summary>
        /// Loads the editors from i_startindex onwards and marks them unchanged, so loading alone
        /// does not count as an edit. Job text copied into a new work order stays marked changed.
        /// </summary>
        protected void GetRTFData(int thisds_index, string s_rtfobjid, int i_startindex)
        {
            try
            {
                if (this.pan_detpanel.RTFEditRibbonFields != null)
                {
                    for (int i = 0; i < this.pan_detpanel.RTFEditRibbonFields.Count; i++)
                    {
                        if (i >= i_startindex)
                        {
                            cJTRichEditControlRibbon rtf_text = (cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[i];
                            rtf_text.RTFTextChanged = false;
                            this.GetOneRTFFieldData(rtf_text, thisds_index, s_rtfobjid);
                        }
                    }
                }
            }
            catch (Exception g_e)
            {
                cUserMessage.ExceptionHandling(g_e);
            }
        }

        protected void ClearRTFData()
        {
        }

        /// <summary>
        /// For job specification forms the stored plain texts are wrapped as RTF first; then every
        /// editor is reloaded for row 0.
        /// </summary>
        public void ConvertRTF()
        {
            if (this.FormObjectTableName.ToLower() == "t29jobb_spesifikasjon")
            {
                CleanBlobTexts(this.formactiveconn, "t29jobb_spesifikasjon", this.FormDataSet);
            }
            GetRTFData(0, this.FormObjectID);
        }

        /// <summary>
        /// Writes one editor's text when it is marked changed and returns "OK" or the error text.
        /// For DOCUMENTS an RTF text updates the blob named by the row's id field, or is inserted
        /// as a new document whose id becomes the TextID, and the TextID is written back into the
        /// row. Other tables go through SaveRTFToDatabase with the data object's id, and the row is
        /// marked modified. The changed flag is cleared only when no error occurred.
        /// </summary>
        protected string SaveRTFText(cJTRichEditControlRibbon rtf, int i_dsind)
        {
            string message = "OK";

            try
            {
                string s_fieldname = rtf.IDFieldName;
                string s_tablename = rtf.TableName;

                string s_fileformat = rtf.FileFormat;

                if (rtf.RTFTextChanged)
                {
                    if (s_tablename.ToUpper() == "DOCUMENTS")
                    {
                        string s_otherbtnid = this.dbval_object.DSObject.Tables[dbval_object.ObjectTableName].Rows[i_dsind][s_fieldname].ToString();

                        if (s_fileformat != null && s_fileformat.ToLower() == "rtf")
                        {
                            MemoryStream mStream = new MemoryStream();
                            rtf.SaveFile(mStream);

                            if (s_otherbtnid.Length > 0 && s_otherbtnid != "0")
                            {
                                message = FDVLib.cDBDoc.UpdateBlobText(formactiveconn, ref mStream, Convert.ToInt32(s_otherbtnid), "DOCUMENTS", "DATA", "rtf");
                                if (message != "OK")
                                {
                                    throw new DatabaseException(message);
                                }
                            }
                            else
                            {
                                int textidindoc = 0;
                                message = FDVLib.cDBDoc.InsertDBText(this.formactiveconn, ref textidindoc, mStream, "RTF", "Null");
                                if (message != "OK")
                                {
                                    throw new DatabaseException(message);
                                }
                                string[] newtextid = { textidindoc.ToString() };

                                rtf.TextID = newtextid;

                                if (message != "OK")
                                {
                                    throw new DatabaseException(message);
                                }
                            }
                        }
                        if (rtf.TextID != null && rtf.TextID.Length > 0)
                        {
                            this.dbval_object.DSObject.Tables[dbval_object.ObjectTableName].Rows[i_dsind][s_fieldname] = rtf.TextID[0];
                        }
                    }
                    else
                    {
                        string lastblobobjid = "";
                        // An empty or "0" object id stays "", and then only the tables that
                        // SaveRTFToDatabase keys from row columns are written.
                        if (this.dbval_object.ObjectID != null && this.dbval_object.ObjectID.Length > 0 && this.dbval_object.ObjectID != "0")
                        {
                            lastblobobjid = this.dbval_object.ObjectID;
                        }

                        MemoryStream mStream = new MemoryStream();
                        rtf.SaveFile(mStream);

                        DataRow dr = this.FormDataSet.Tables[s_tablename].Rows[i_dsind];

                        message = cForm.SaveRTFToDatabase(this.formactiveconn, ref mStream, dr, s_tablename, s_fieldname, lastblobobjid);
                        if (message != "OK")
                        {
                            throw new DatabaseException(message);
                        }

                        // SetModified is only valid on an Unchanged row, hence the check; added or
                        // already modified rows are saved by the data save anyway.
                        if (dr.RowState == DataRowState.Unchanged)
                            dr.SetModified();
                    }
                    rtf.RTFTextChanged = false;
                }
            }
            catch (DatabaseException d_e)
            {
                message = d_e.DatabaseMessage;
            }
            catch (Exception g_e)
            {
                message = g_e.Message;
            }
            return message;
        }

        /// <summary>
        /// True when any main-panel editor is marked changed. Editors inside grid panels are not
        /// checked.
        /// </summary>
        protected bool RTFChanged()
        {
            bool b_changed = false;
            
            if (this.pan_detpanel != null && this.pan_detpanel.RTFEditRibbonFields != null)
            {
                for (int i = 0; i < this.pan_detpanel.RTFEditRibbonFields.Count; i++)
                {
                    if (((cJTRichEditControlRibbon)this.pan_detpanel.RTFEditRibbonFields[i]).RTFTextChanged)
                    {
                        b_changed = true;
                    }
                }
            }
            return b_changed;
        }

        /// <summary>
        /// For a loaded and changed editor, &lt;IDFieldName&gt;_FORMAT is set to the editor's
        /// format when it was empty or different; a missing column is skipped silently by the empty
        /// catch. Every changed editor also appends ";&lt;IDFieldName&gt;" to the rtf_changed
        /// column of the form table when that column exists: "" becomes ";TEKST", then
        /// ";TEKST;HMS_TEKST".
        /// </summary>
        protected void PostRTFFormat(cJTRichEditControlRibbon rtf, int i_dsind)
        {
            string s_fieldname = rtf.IDFieldName;
            string s_tablename = rtf.TableName;
            string s_fileformat = rtf.FileFormat;

            if (rtf.RTFStatus == "Loaded" && rtf.RTFTextChanged)
            {
                string s_orgformat = "";
                
                try
                {
                    if(FormDataSet.Tables[s_tablename].Rows[i_dsind].RowState != DataRowState.Deleted)
                        s_orgformat = FormDataSet.Tables[s_tablename].Rows[i_dsind][s_fieldname + "_FORMAT"].ToString();
                }
                catch
                { 
                }
                if (s_orgformat.Length == 0 || s_orgformat != rtf.FileFormat)
                {
                    if (FormDataSet.Tables[s_tablename].Rows[i_dsind].RowState != DataRowState.Deleted)
                        FormDataSet.Tables[s_tablename].Rows[i_dsind][s_fieldname + "_FORMAT"] = rtf.FileFormat;
                }
            }
            if (rtf.RTFTextChanged)
            {
                // The form's own table is preferred over the editor's table, so rtf_changed is
                // recorded on the form's row at i_dsind.
                string s_dstable = s_tablename;
                if (this.FormObjectTableName != null && this.FormObjectTableName.Length > 0)
                    s_dstable = this.FormObjectTableName;
                if (this.dbval_object.DSObject.Tables[s_dstable].Columns.Contains("rtf_changed"))
                {
                    this.dbval_object.DSObject.Tables[s_dstable].Rows[i_dsind]["rtf_changed"] =
                        this.dbval_object.DSObject.Tables[s_dstable].Rows[i_dsind]["rtf_changed"].ToString() + ";" + s_fieldname;
                    this.dbval_object.DSObject.Tables[s_dstable].Rows[i_dsind].EndEdit();
                }
            }
        }

        /// <summary>
        /// Picks the key columns from the row by table, comparing case-insensitive prefixes:
        /// T161TILSTANDER_VERDI uses tilst_objectid and verdinr, T246JS_TILSTANDER uses
        /// tilst_objectid, js_objectid and styring, T159TILSTANDSPARAM uses paramnr and
        /// T52TEKST_ARKIV uses tekst_k. E_MWOTASKPROC must match exactly and uses mwotaskproc_id.
        /// Any other table is keyed by s_tempobjid, and when that is empty nothing is written and
        /// "OK" is returned.
        /// </summary>
        public static string SaveRTFToDatabase(DatabaseHandler formactiveconn, ref MemoryStream text_stream_mem, DataRow dr,
            string s_fieldtable, string s_fieldname, string s_tempobjid)
        {
            string message = "OK";
            try
            {
                //Saves the rtf to the correct tables in database
                if (s_fieldtable.Length > 19 && s_fieldtable.ToUpper().Substring(0, 20) == "T161TILSTANDER_VERDI")
                {
                    string[] s_tilstandsverdi = new string[2] { cFunctions.ObjectIdToString(dr["tilst_objectid"]),
                        cFunctions.ObjectIdToString(dr["verdinr"])};
                    message =FDVLib.cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_tilstandsverdi, "T161TILSTANDER_VERDI", s_fieldname, "rtf");
                    if (message != "OK")
                    {
                        throw new DatabaseException(message);
                    }
                }
                else if (s_fieldtable.Length > 16 && s_fieldtable.ToUpper().Substring(0, 17) == "T246JS_TILSTANDER")
                {
                    string[] s_jstilstand = new string[3] {cFunctions.ObjectIdToString(dr["tilst_objectid"]),
                        cFunctions.ObjectIdToString(dr["js_objectid"]), dr["styring"].ToString()};
                    message = FDVLib.cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_jstilstand, "T246JS_TILSTANDER", s_fieldname, "rtf");
                    if (message != "OK")
                    {
                        throw new DatabaseException(message);
                    }
                }
                else if (s_fieldtable.Length > 17 && s_fieldtable.ToUpper().Substring(0, 18) == "T159TILSTANDSPARAM")
                {
                    string[] s_tilstandsparam = new string[1] { dr["paramnr"].ToString() };
                    message = FDVLib.cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_tilstandsparam, "T159TILSTANDSPARAM", s_fieldname, "rtf");
                    if (message != "OK")
                    {
                        throw new DatabaseException(message);
                    }
                }
                else if (s_fieldtable.Length > 13 && s_fieldtable.ToUpper().Substring(0, 14) == "T52TEKST_ARKIV")
                {
                    // Writes to T52TEKST_ARKIV require update privilege on "arkiv"; without it the
                    // NOTPRIV text is returned as the result.
                    if (!cStartData.CheckUpdatePriv("arkiv"))
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                    else
                    {
                        string[] s_tekstkode = new string[1] { dr["tekst_k"].ToString() };
                        message = FDVLib.cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_tekstkode, "T52TEKST_ARKIV", s_fieldname, "rtf");
                        if (message != "OK")
                        {
                            throw new DatabaseException(message);
                        }
                    }
                }
                else if (s_fieldtable.ToUpper() == "E_MWOTASKPROC")
                {
                    string[] s_mwoid = new string[1];
                    s_mwoid[0] = dr["mwotaskproc_id"].ToString();
                    message = FDVLib.cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_mwoid, "E_MWOTASKPROC", s_fieldname, "rtf");
                    if (message != "OK")
                    {
                        throw new DatabaseException(message);
                    }
                }
                else if(s_tempobjid.Length > 0)
                {
                    string[] s_tempuversion = { s_tempobjid };
                    message = FDVLib.cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_tempuversion, s_fieldtable.ToUpper(), s_fieldname, "rtf");
                    if (message != "OK")
                    {
                        throw new DatabaseException(message);
                    }
                }
            }
            catch (DatabaseException d_e)
            {
                message = d_e.DatabaseMessage;
            }
            catch (Exception g_e)
            {
                message = g_e.Message;
            }
            return message;
        }




        

       

        /// <summary>
        /// Wraps the protected overload, whose base version always returns true, turning exceptions
        /// into a message and false.
        /// </summary>
        public virtual bool SaveFormGraphics()
        {
            bool b_result = true;

            try
            {
                b_result = this.SaveFormGraphics(true);
            }
            catch(DatabaseException d_e)
            {
                b_result = false;
                cUserMessage.ShowMessage(d_e.DatabaseMessage);
            }
            catch (Exception g_e)
            {
                b_result = false;
                cUserMessage.ExceptionHandling(g_e);
            }
            return b_result;
        }

        protected virtual bool SaveFormGraphics(bool b_commit)
        {
            return true;
        }

        /// <summary>
        /// Save(true) already catches its own errors and returns false, so the update event is sent
        /// only after a successful save. These catches mostly cover failures raised while the event
        /// is handled.
        /// </summary>
        public virtual bool Save()
        {
            bool b_result = true;


            try
            {
                b_result = this.Save(true);
                if(b_result)
                    this.SendEventFormUpdated("Save");
            }
            catch (DatabaseException d_e)
            {
                b_result = false;
                cUserMessage.ShowMessage(d_e.DatabaseMessage);
            }
            catch (Exception g_e)
            {
                b_result = false;
                cUserMessage.ExceptionHandling(g_e);
            }
            return b_result;
        }

        public virtual bool Save(bool b_commit)
        {
            return Save(b_commit, true);
        }

        /// <summary>
        /// Does nothing and returns true when the form has no category. Otherwise the order is:
        /// validate, post panel edits, post editor formats, end all row edits, save the data
        /// object, write editor texts, then commit and accept changes. Formats are posted before
        /// the data save so the _FORMAT and rtf_changed columns travel with the rows. A subform or
        /// b_commit false leaves commit and rollback to the caller.
        /// </summary>
        public virtual bool Save(bool b_commit, bool b_showwait)
        {
            bool b_result = true;

            JTWaitForm jt_wait = new JTWaitForm(cJTApplicationText.GetUserMessage("SAVINGDATA"));

            try
            {
                if (this.FormCategory != null && this.FormCategory.Length > 0)
                {
                    if (b_showwait)
                    {
                        jt_wait.Show();
                        jt_wait.Refresh();
                    }

                    // Any answer from ValidateForm other than "OK" aborts the save before anything
                    // is written.
                    string returnmessage = this.ValidateForm("Save");
                    if (returnmessage != "OK")
                    {
                        throw new DatabaseException(returnmessage);
                    }

                    this.PostFormDataSet();

                    if (this.pan_detpanel != null && this.pan_detpanel.RTFEditRibbonFields != null)
                    {
                        bool b_jobspesupdated = false;
                        for (int i = 0; i < this.pan_detpanel.RTFEditRibbonFields.Count; i++)
                        {
                            cJTRichEditControlRibbon rtf = (cJTRichEditControlRibbon)this.pan_detpanel.RTFEditRibbonFields[i];
                            // Main-panel editors always use the row at FormDSIndex.
                            this.PostRTFFormat(rtf, this.FormDSIndex);

                            // This runs only when the NORLALIXAgresso flag is set and the editor
                            // belongs to T24JOBB_HISTORIKK. The casts to cJob assume the form's
                            // object is a job in that case.
                            if (cStartData.NORLALIXAgresso && rtf != null && rtf.IDTableName.ToString().ToUpper() == "T24JOBB_HISTORIKK")
                            {
                                // JOBSPES_T always sets WoText, and TEKST only while no JOBSPES_T
                                // editor has been handled, so JOBSPES_T wins in either order. Only
                                // the first 600 characters of the plain text are kept: 750
                                // characters give 600, and 599 are kept whole.
                                if (rtf.DataFieldName.ToString().ToUpper() == "JOBSPES_T" && rtf.IDTableName.ToString().ToUpper() == "T24JOBB_HISTORIKK")
                                {
                                    b_jobspesupdated = true;
                                    MemoryStream mStream = new MemoryStream();
                                    rtf.SaveFile(mStream);
                                    mStream.Position = 0;

                                    System.Windows.Forms.RichTextBox txtBox = new System.Windows.Forms.RichTextBox();
                                    txtBox.LoadFile(mStream, System.Windows.Forms.RichTextBoxStreamType.RichText);
                                    if (txtBox.Text.Length >= 600)
                                    {
                                        ((WELDEBEX.cJob)this.dbval_object).WoText = txtBox.Text.Substring(0, 600);
                                    }
                                    else
                                    {
                                        ((WELDEBEX.cJob)this.dbval_object).WoText = txtBox.Text.Substring(0);
                                    }
                                }
                                else if (rtf.DataFieldName.ToString().ToUpper() == "TEKST" && rtf.IDTableName.ToString().ToUpper() == "T24JOBB_HISTORIKK" &&
                                    !b_jobspesupdated)
                                {
                                    MemoryStream mStream = new MemoryStream();
                                    rtf.SaveFile(mStream);
                                    mStream.Position = 0;

                                    System.Windows.Forms.RichTextBox txtBox = new System.Windows.Forms.RichTextBox();
                                    txtBox.LoadFile(mStream, System.Windows.Forms.RichTextBoxStreamType.RichText);
                                    if (txtBox.Text.Length >= 600)
                                    {
                                        ((WELDEBEX.cJob)this.dbval_object).WoText = txtBox.Text.Substring(0, 600);
                                    }
                                    else
                                    {
                                        ((WELDEBEX.cJob)this.dbval_object).WoText = txtBox.Text.Substring(0);
                                    }
                                }
                            }
                        }
                    }

                    //Post changes for grid RTF
                    if (this.pan_detpanel != null && this.pan_detpanel.ListGrids != null && this.pan_detpanel.ListGrids.Count > 0)
                    {
                        for (int i = 0; i < this.pan_detpanel.ListGrids.Count; i++)
                        {
                            if (((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).GridControlDetPanel != null && ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).GridControlDetPanel.RTFEditRibbonFields != null &&
                                ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).GridControlDetPanel.RTFEditRibbonFields.Count > 0)
                            {
                                for (int j = 0; j < ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).GridControlDetPanel.RTFEditRibbonFields.Count; j++)
                                {
                                    cJTRichEditControlRibbon rtf = (cJTRichEditControlRibbon)((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).GridControlDetPanel.RTFEditRibbonFields[j];
                                    // Grid editors use the grid's focused row; with no focused row
                                    // (-1) that editor is skipped.
                                    int i_dsind = ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).FocusedRowDSIndex;
                                    if (i_dsind > -1)
                                    {
                                        this.PostRTFFormat(rtf, i_dsind);
                                    }
                                }
                            }
                        }
                    }

                    // Finish all open edits before save
                    foreach (DataTable dt in this.dbval_object.DSObject.Tables)
                    {
                        // Ends open edits on every row of every table so proposed values become
                        // current before the data object saves.
                        foreach (DataRow dr in dt.Rows)
                        {
                            dr.EndEdit();
                        }
                    }

                    returnmessage = this.dbval_object.Save();
                    if (returnmessage != "OK")
                    {
                        throw new DatabaseException(returnmessage);
                    }

                    if (this.pan_detpanel != null && this.pan_detpanel.RTFEditRibbonFields != null)
                    {
                        for (int i = 0; i < this.pan_detpanel.RTFEditRibbonFields.Count; i++)
                        {
                            cJTRichEditControlRibbon rtf = (cJTRichEditControlRibbon)this.pan_detpanel.RTFEditRibbonFields[i];
                            returnmessage = this.SaveRTFText(rtf, this.FormDSIndex);
                            if (returnmessage != "OK")
                            {
                                throw new DatabaseException(returnmessage);
                            }
                        }
                    }

                    //Save grid RTF
                    if (this.pan_detpanel != null && this.pan_detpanel.ListGrids != null && this.pan_detpanel.ListGrids.Count > 0)
                    {
                        for (int i = 0; i < this.pan_detpanel.ListGrids.Count; i++)
                        {
                            if (((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).GridControlDetPanel != null && ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).GridControlDetPanel.RTFEditRibbonFields != null &&
                                ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).GridControlDetPanel.RTFEditRibbonFields.Count > 0)
                            {
                                for (int j = 0; j < ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).GridControlDetPanel.RTFEditRibbonFields.Count; j++)
                                {
                                    cJTRichEditControlRibbon rtf = (cJTRichEditControlRibbon)((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).GridControlDetPanel.RTFEditRibbonFields[j];
                                    int i_dsind = ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).FocusedRowDSIndex;
                                    if (i_dsind > -1)
                                    {
                                        returnmessage = this.SaveRTFText(rtf, i_dsind);
                                        if (returnmessage != "OK")
                                        {
                                            throw new DatabaseException(returnmessage);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Only the form that owns the transaction commits, and AcceptChanges after the
                    // commit resets the row states so the saved data no longer counts as a change.
                    if (b_commit && !b_subform)
                    {
                        formactiveconn.Commit();
                        this.dbval_object.DSObject.AcceptChanges();
                    }



                    this.b_unsaveddata = false;
                    // After the first successful save a new-record form behaves as an edit form.
                    if (s_formmode == "New")
                        s_formmode = "Get";
                    returnmessage = this.ValidateForm("AfterSave");
                    if (returnmessage != "OK")
                    {
                        throw new DatabaseException(returnmessage);
                    }
                    this.b_jobrtfdatafetched = true;
                }
            }
            catch (DatabaseException d_e)
            {
                // A DatabaseException rolls back only when this form would have committed. Other
                // exceptions are reported without a rollback. Either way the method returns false.
                if (b_commit && !b_subform)
                    formactiveconn.Rollback();
                b_result = false;
                cUserMessage.ShowMessage(d_e.DatabaseMessage);
            }
            catch (Exception g_e)
            {
                b_result = false;
                cUserMessage.ExceptionHandling(g_e);
            }
            finally
            {
                // The wait window is created even when not shown, but it is only closed when it
                // was shown.
                if (b_showwait)
                {
                    jt_wait.Close();
                }
            }
            return b_result;
        }

        private void CheckHasChanges()
        {
            /* Debug */
            foreach (DataTable dt in dbval_object.DSObject.Tables)
            {
                foreach (DataRow dddr in dt.Rows)
                {
                    if (dddr.RowState == DataRowState.Added)
                    {
                        System.Windows.Forms.MessageBox.Show("Debug: Rad lagt til i " + dt.TableName + " - " + dddr[0].ToString());
                    }
                    if (dddr.RowState == DataRowState.Modified)
                    {
                        string s_columns_modified = "";
                        foreach (DataColumn ddc in dt.Columns)
                        {
                            if (dddr[ddc] != dddr[ddc, DataRowVersion.Original])
                            {
                                if (s_columns_modified.Length == 0)
                                {
                                    s_columns_modified = ddc.ColumnName + " Ny-> " + dddr[ddc].ToString() + " Gammel-> " + dddr[ddc, DataRowVersion.Original].ToString();
                                }
                                else
                                {
                                    s_columns_modified = s_columns_modified + ", " + ddc.ColumnName + " Ny-> " + dddr[ddc].ToString() + " Gammel-> " + dddr[ddc, DataRowVersion.Original].ToString();
                                }
                            }
                        }
                        System.Windows.Forms.MessageBox.Show("Debug: Rad modifisert i " + dt.TableName + " - " + dddr[0].ToString() + "Felter: " + s_columns_modified);
                    }
                    if (dddr.RowState == DataRowState.Deleted)
                    {
                        System.Windows.Forms.MessageBox.Show("Debug: Rad slettet i " + dt.TableName + " - " + dddr[0].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Checks if changes can be saved.
        /// </summary>
        public virtual string SaveChanges()
        {
            return SaveChanges(true);
        }

        public virtual string SaveChanges(bool b_ask)
        {
            return SaveChanges(b_ask, true);
        }

        /// <summary>
        /// Returns "ReadOnly", "Null" without a DataSet, "NotChanged", or for a changed form
        /// "Save", "Cancel" or "Reset", which covers every other answer to the question. Errors
        /// return their message. With b_ask false any change gives "Save" without asking. A form in
        /// Search mode always counts as unchanged.
        /// </summary>
        public virtual string SaveChanges(bool b_ask, bool b_saveuncommitted)
        {
            try
            {
                if (b_readonly)
                {
                    return "ReadOnly";
                }
                else
                {
                    if (this.FormDataSet != null)
                    {
                        for (int i = 0; i < this.FormDataSet.Tables.Count; i++)
                        {
                            // Ending the current binding edit first makes a value still being
                            // typed into a bound control count in HasChanges.
                            this.BindingContext[this.FormDataSet, this.FormDataSet.Tables[i].TableName.ToString()].EndCurrentEdit();
                        }

                        bool b_datasetchanged = this.FormDataSet.HasChanges();
                        bool b_propchanged = false;
                        // UpdateProperties("Save") is called only to learn whether properties
                        // changed; what it does beyond that is up to the panel.
                        if (this.pan_detpanel != null)
                            b_propchanged = this.pan_detpanel.UpdateProperties("Save");

                        bool b_subformchanged = false;
                        if (this.pan_detpanel != null)
                            b_subformchanged = pan_detpanel.SubFormsHaveChanges();

                        bool b_rtfchanged = RTFChanged();

                        // Besides DataSet changes, unsaved flags, editor changes, property changes
                        // and subform changes, an uncommitted transaction on the connection counts
                        // as a change when b_saveuncommitted is true.
                        if ((b_datasetchanged || this.b_unsaveddata || b_rtfchanged || b_propchanged || b_subformchanged || (b_saveuncommitted && this.formactiveconn.NeedsCommit())))
                        {
                            if (this.s_formmode != "Search")
                            {
                                string s_msgresult = "Yes";
                                if (b_ask)
                                {
                                    s_msgresult = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
                                }
                                if (s_msgresult == "Yes")
                                {
                                    return "Save";
                                }
                                else if (s_msgresult == "Cancel")
                                {
                                    return "Cancel";
                                }
                                else
                                {
                                    return "Reset";
                                }
                            }
                            else
                            {
                                return "NotChanged";
                            }
                        }
                        else
                        {
                            return "NotChanged";
                        }
                    }
                    else
                    {
                        return "Null";
                    }
                }
            }
            catch (Exception f_ex)
            {
                return f_ex.Message;
            }
        }

        /// <summary>
        /// Returns the panel's PostDataChanges result, or false without a panel, and ends the
        /// current binding edit on every table afterwards.
        /// </summary>
        protected bool PostFormDataSet()
        {
            string s_tablename = "";
            bool b_ok = false;
            if (this.pan_detpanel != null)
            {
                b_ok = this.pan_detpanel.PostDataChanges();
            }
            for (int i = 0; i < this.FormDataSet.Tables.Count; i++)
            {
                s_tablename = this.FormDataSet.Tables[i].TableName.ToString();
                this.BindingContext[this.FormDataSet, s_tablename].EndCurrentEdit();
            }

            return b_ok;
        }

        /// <summary>
        /// Only drops the reference, so Dispose will not dispose a node that someone else still
        /// uses.
        /// </summary>
        public void ResetCallingNode()
        {
            callingnode = null;
        }

        /// <summary>
        /// A read-only form rolls back and closes without asking. Otherwise "Save" from SaveChanges
        /// leads to a save, giving "SaveAndClose" or "Cancel" when the save fails. Any other result
        /// rolls back, empties the DataSet and gives "Close".
        /// </summary>
        public virtual string HideForm()
        {
            if (b_readonly)
            {
                formactiveconn.Rollback();
                ClearDataSet();
                if(this.ActiveControl != null)
                    this.ActiveControl.Tag = null;
                return "Close";
            }
            else
            {
                if (SaveChanges() == "Save")
                {
                    if (Save())
                    {
                        return "SaveAndClose";
                    }
                    else
                    {
                        return "Cancel";
                    }
                }
                else
                {
                    formactiveconn.Rollback();
                    ClearDataSet();
                    if (this.ActiveControl != null)
                        this.ActiveControl.Tag = null;
                    return "Close";
                }
            }
        }

        /// <summary>
        /// Same flow as HideForm, except that the event "Close" also discards changes without
        /// asking, and the rollbacks tolerate a null connection.
        /// </summary>
        public virtual string CloseForm(string s_event)
        {
            if (b_readonly || s_event == "Close")
            {
                if (formactiveconn != null)
                {
                    formactiveconn.Rollback();
                }

                ClearDataSet();
                if (this.ActiveControl != null)
                    this.ActiveControl.Tag = null;
                return "Close";
            }
            else
            {
                if (SaveChanges() == "Save")
                {
                    if (Save())
                    {
                        return "SaveAndClose";
                    }
                    else
                    {
                        return "Cancel";
                    }
                }
                else
                {
                    if (formactiveconn != null)
                    {
                        formactiveconn.Rollback();
                    }
                    ClearDataSet();
                    if (this.ActiveControl != null)
                        this.ActiveControl.Tag = null;
                    return "Close";
                }
            }
        }

        public virtual void Print(string s_event)
        {
            Print(s_event, null);
        }

        /// <summary>
        /// SaveChanges(false) answers "Save" for any unsaved change without asking, so a changed
        /// form only shows a request to save first. The report node is the given node, then, for a
        /// calling node of type UTSTYR on a form of another category, a node built from the form's
        /// first row, then the calling node. Without any node nothing is printed.
        /// </summary>
        public virtual void Print(string s_inevent, cNodeType printnode)
        {
            string s_reporttype = s_inevent;

            if (SaveChanges(false) == "Save")
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEBEFOREREPORT"));
            }
            else
            {
                ArrayList al_jtnode = new ArrayList();
                if (printnode != null)
                {
                    al_jtnode.Add(printnode);
                }
                else if (this.callingnode != null && this.callingnode.NodeType == "UTSTYR" && this.FormCategory != "U")
                {
                    if (this.dbval_object.DSObject.Tables[this.FormObjectTableName] != null &&
                        this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows.Count > 0)
                    {
                        DataRow dr = this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0];
                        cNodeType jtequipnode = new cNodeType(this.formactiveconn, dr, dr.Table.TableName);

                        al_jtnode.Add(jtequipnode);
                    }
                }
                else if (callingnode != null)
                {
                    al_jtnode.Add(callingnode);
                }
                if (al_jtnode.Count > 0)
                {
                    string s_category = ((cNodeType)al_jtnode[0]).ObjectCategory;
                    string s_cattype = ((cNodeType)al_jtnode[0]).ObjectCatType;
                    string myoid = ((cNodeType)al_jtnode[0]).NodeCode;

                    string s_output = "";
                    Hashtable ht_params = new Hashtable();

                    bool scaplandscape = false;

                    // Category "J" nodes whose ObjectCatType2 is neither "F" nor "B" start the
                    // wizard with the report type "SelectedWorkOrder".
                    if (s_category == "J" && ((cNodeType)al_jtnode[0]).ObjectCatType2 != "F" && ((cNodeType)al_jtnode[0]).ObjectCatType2 != "B")
                    {
                        s_reporttype = "SelectedWorkOrder";
                    }


                    using (cJTReportWizard preview = new cJTReportWizard(this.formactiveconn, null, s_reporttype, myoid))
                    {
                        preview.ShowDialog();
                        // Only an OK result produces the report. For category "J" the wizard's
                        // hours, condition reading and related document options are passed on as
                        // parameters.
                        if (preview.DialogResult == DialogResult.OK)
                        {
                            s_reporttype = preview.ReportType;
                            s_output = preview.ReportOutput;
                            if (preview.RepOrientation == "Landscape")
                                scaplandscape = true;
                            if (s_category == "J")
                            {
                                ht_params.Add("RepShowHours", preview.RepShowHours);
                                ht_params.Add("RepPrintConditionReadings", preview.RepPrintConditionReadings);
                                ht_params.Add("RepPrintRelatedDocuments", preview.RepPrintRelDocs);
                            }

                            new ElneRel.cJTDetailReportForm(this.formactiveconn, al_jtnode, s_output, scaplandscape, ht_params);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns "OK" without a panel; otherwise the panel's answer for the event and the object
        /// id. Exceptions become their message text instead of propagating.
        /// </summary>
        public virtual string ValidateForm(string s_event)
        {
            string re_message = "OK";

            try
            {
                if (this.pan_detpanel != null)
                {
                    re_message = this.pan_detpanel.ValidateDetPanel(s_event, this.dbval_object.ObjectID);
                    if (re_message != "OK")
                    {
                        throw new DatabaseException(re_message);
                    }
                }
            }
            catch (DatabaseException d_e)
            {
                re_message = d_e.DatabaseMessage;
            }
            catch (Exception g_e)
            {
                re_message = g_e.Message;
            }
            return re_message;
        }

        /// <summary>
        /// Empty hook called by GetData right after the data object has loaded a record.
        /// </summary>
        public virtual void resetGraphicForm(string s_nodecode)
        {
        }

        /// <summary>
        /// Counterpart of DisableGridUpdate; the end calls must match the begin calls one for one,
        /// which GetData keeps through its finally.
        /// </summary>
        private void EnableGridUpdate()
        {
            if (this.pan_detpanel != null && this.pan_detpanel.ListGrids != null)
            {
                for (int i = 0; i < this.pan_detpanel.ListGrids.Count; i++)
                {
                    cJTDetailGridControl grid = (cJTDetailGridControl)this.pan_detpanel.ListGrids[i];
                    grid.EndUpdate();
                    grid.MainView.EndDataUpdate();
                    grid.Update();
                    grid.MainView.RefreshData();
                }
            }
        }

        private void DisableGridUpdate()
        {
            if (this.pan_detpanel != null && this.pan_detpanel.ListGrids != null)
            {
                for (int i = 0; i < this.pan_detpanel.ListGrids.Count; i++)
                {
                    cJTDetailGridControl grid = (cJTDetailGridControl)this.pan_detpanel.ListGrids[i];
                    grid.BeginUpdate();
                    grid.MainView.BeginDataUpdate();
                }
            }
        }
        #endregion

        /// <summary>
        /// Removes and disposes all current child controls, then reuses a cached panel or builds a
        /// new one. A populated panel fills the form, sets its size, finds GRP_MAIN as mainctl,
        /// loads the editors, hooks the panel's events and binds it to the DataSet. An empty panel
        /// is disposed, the form becomes mainctl and the result is false.
        /// </summary>
        protected virtual bool SetDetPanel()
        {
            bool b_result = true;

            // Walking from the last index down keeps removals from shifting the controls still to
            // be visited.
            for (int i_ctrl = this.Controls.Count - 1; i_ctrl >= 0; i_ctrl--)
            {
                Control ctr = this.Controls[i_ctrl];
                this.Controls.Remove(ctr);
                ctr.Dispose();
            }
            
            bool b_cached = false;

            if(cStartData.UseCache)
            {
                // The cache key joins category, variant, screen resolution and user with "§", for
                // example "U§<variant>§<resolution>§<user>". A panel is reused only when both
                // cache tables hold an entry for it.
                string s_hashtablekey = FormCategory + "§" + FormObjectVariant + "§" + cJTWinLayout.ScreenResolution + "§" + cStartData.JTUser;
                if(cDetPanel.ht_detpaneltypes.ContainsKey(s_hashtablekey) && cDetPanel.ht_detforms.ContainsKey(cDetPanel.ht_detpaneltypes[s_hashtablekey].ToString()))
                {
                    pan_detpanel = (cDetPanel)cDetPanel.ht_detforms[cDetPanel.ht_detpaneltypes[s_hashtablekey].ToString()];
                    b_cached = true;
                    pan_detpanel.RefreshLabels();
                }
            }
            
            
            // The new panel receives the data object by ref, so it works on the same object the
            // form holds.
            if(!b_cached)
                pan_detpanel = new cDetPanel(this.formactiveconn, this.GetType().ToString(),
                    this.b_readonly, this.s_formmode, this.FormCategory,
                    this.FormLevel.ToString(), this.FormObjectVariant,
                    this.FormObjectTableName, ref dbval_object, false, this.FormObjectID, s_image_id, this.FormObjectPropType);
            if (pan_detpanel.Controls.Count > 0)
            {
                this.pan_detpanel.Dock = DockStyle.Fill;
                this.pan_detpanel.Padding = new Padding(0);
                this.iformheight = this.pan_detpanel.WorkHeight;
                this.iformwidth = this.pan_detpanel.WorkWidth;

                foreach (Control ctr in pan_detpanel.Controls)
                {
                    if (ctr.Name == "GRP_MAIN")
                    {
                        this.mainctl = ctr;
                    }
                }
                if (this.mainctl == null)
                    this.mainctl = (Control)this;

                // The SEARCH and EDITOR variants skip loading the editor texts.
                if (this.FormObjectVariant != "SEARCH" && this.FormObjectVariant != "EDITOR")
                {
                    GetRTFData(0, this.FormObjectID);
                }

                b_result = true;

                this.pan_detpanel.jtpanelfocuseddetailchanged += new EventHandler(this.pan_detpanel_jtpanelfocuseddetailchanged);
                this.pan_detpanel.jtrtfeditorchanged += new EventHandler(this.pan_detpanel_jtrtfeditorchanged);
                this.pan_detpanel.jtrtfeditadded +=new EventHandler(this.pan_detpanel_jtrtfeditadded);
                this.pan_detpanel.UpdatePanelBinding(this.dbval_object.DSObject);

                if (pan_detpanel.ListGrids != null)
                {
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        // Grids whose name contains KVITTSKJ get the row-created handler; Dispose
                        // removes it with the same name test.
                        if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("KVITTSKJ") > -1)
                        {
                            ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jtcreaterowevent += new EventHandler(kvittskj_jtcreaterowevent);
                        }
                    }
                }
            }
            else
            {
                pan_detpanel.Dispose();
                this.mainctl = (Control)this;
                b_result = false;
            }

            return b_result;
        }

        /// <summary>
        /// Depth-first, case-insensitive search for a control name. Each child is compared and, if
        /// it does not match, searched before the next sibling, so the first match in child order
        /// wins. A control with no children returns null after one pass of the loop.
        /// </summary>
        private Control GetControlReturn(Control ctl, string s_ctlname)
        {
            int i = 0;
            bool b_ready = false;
            Control ctl_return = null;

            while (!b_ready)
            {

                if (i < ctl.Controls.Count)
                {
                    if (ctl.Controls[i].Name.ToUpper() == s_ctlname.ToUpper())
                    {
                        ctl_return = (System.Windows.Forms.Control)ctl.Controls[i];
                    }
                    else
                    {
                        ctl_return = GetControlReturn(ctl.Controls[i], s_ctlname);
                    }
                }

                i = i + 1;

                if (ctl_return != null || i >= ctl.Controls.Count)
                {
                    b_ready = true;
                }
            }

            return ctl_return;
        }

        /// <summary>
        /// Starts at the form's children; the form's own name is not compared.
        /// </summary>
        public Control GetControl(string s_ctlname)
        {
            return GetControlReturn(this, s_ctlname);
        }

        /// <summary>
        /// The handlers are detached. With caching on, the panel is handed to the cache and the
        /// reference is dropped, so this form's Dispose does not destroy a panel another form may
        /// reuse. Without caching, the panel is disposed.
        /// </summary>
        public void SaveToCache()
        {
            // The handlers are detached before the panel goes to the cache, so a panel reused by
            // another form does not call back into this one.
            this.pan_detpanel.jtpanelfocuseddetailchanged -=new EventHandler(pan_detpanel_jtpanelfocuseddetailchanged);
            this.pan_detpanel.jtrtfeditorchanged -=new EventHandler(pan_detpanel_jtrtfeditorchanged);
            this.pan_detpanel.jtrtfeditadded -=new EventHandler(pan_detpanel_jtrtfeditadded);
            if (cStartData.UseCache)
            {
                this.pan_detpanel.AddDetPanelToCache();
                this.pan_detpanel = null;
            }
            else
            {
                this.pan_detpanel.Dispose();
                this.pan_detpanel = null;
            }
        }

        //Call this event at any change in comparison levels.
        public virtual void UpdateParent(string sobjectid, string snewparent, string soldparent)
        {

        }

        /// <summary>
        /// Walks up the parent chain to the first control whose runtime type name is exactly
        /// "QuadaNix.cDetPanel" and returns that control's parent as a cForm. Subclasses of
        /// cDetPanel do not match, and the result is null when no such ancestor exists.
        /// </summary>
        public static cForm GetParentForm(Control ctl)
        {
            cForm parentform = null;

            if (ctl.GetType().ToString() == "QuadaNix.cDetPanel")
                parentform = (cForm)ctl.Parent;
            if (parentform == null && ctl.Parent != null)
            {
                parentform = GetParentForm(ctl.Parent);
            }
            return parentform;
        }

        /// <summary>
        /// An empty or missing ecorep_id in the first selected row opens nothing; otherwise a "Get"
        /// event for category "ECOREP" opens the representative.
        /// </summary>
        protected void ShowDetailsForRepresentative(cJTDetailGridControl gridControl)
        {
            if (gridControl.FirstSelectedRowNode != null && gridControl.FirstSelectedRowNode.NodeRow.Table.Columns.Contains("ecorep_id"))
            {
                cNodeType newnode = new cNodeType();
                newnode.NodeCode = gridControl.FirstSelectedRowNode.NodeRow["ecorep_id"].ToString();
                if (newnode.NodeCode != "")
                {
                    newnode.ObjectCategory = "ECOREP";

                    cJTEvent jtevent = new cJTEvent();
                    jtevent.PerformEvent("Get", newnode);
                }
            }
        }

        /// <summary>
        /// "ShowProGround" events take proground_code from the row. "ShowNewProGround" events with
        /// komm, ny_gnr and ny_bnr either look the code up in proground (parameter
        /// AUT_GRUNNEIENDOM, with fnr and snr equal to '0' through isyDBC.isyNvl) or compose it, so
        /// komm "1234", gnr "12" and bnr "5" give "1234-12/5/0/0". The form opens only when
        /// proground holds that code.
        /// </summary>
        protected void ShowProGround(cJTDetailGridControl grid, FDVSQL.cJTEventArgs eventArgument)
        {
            if (grid.FirstSelectedRowNode != null)
            {
                DataRow datarow = grid.FirstSelectedRowNode.NodeRow;
                string proground_code = string.Empty;
                if (eventArgument.EventType.StartsWith("ShowProGround") && datarow.Table.Columns.Contains("proground_code"))
                    proground_code = datarow["proground_code"].ToString();
                else if (eventArgument.EventType.StartsWith("ShowNewProGround") && datarow.Table.Columns.Contains("komm") && datarow.Table.Columns.Contains("ny_gnr") &&
                    datarow.Table.Columns.Contains("ny_bnr"))
                {
                    if (cStartData.GetJTParameterBool("AUT_GRUNNEIENDOM"))
                        proground_code = HelpClasses.GetDBText("select proground_code from proground where komm = '" + datarow["komm"].ToString().Trim().Replace("'", "''") + "' and gnr =  '" + datarow["ny_gnr"].ToString().Trim().Replace("'", "''")
                                    + "' and bnr = '" + datarow["ny_bnr"].ToString().Trim().Replace("'", "''") + "' and " + isyDBC.isyNvl("fnr", "'0'") + " = '" + "0" + "' and " + isyDBC.isyNvl("snr", "'0'") + " = '" + "0" + "'").ToString();
                    else
                        proground_code = datarow["komm"].ToString().Trim() + "-" + datarow["ny_gnr"].ToString().Trim() + "/" + datarow["ny_bnr"].ToString().Trim() + "/0/0";
                }

                // Doubling single quotes keeps each value inside its SQL string literal.
                if (HelpClasses.GetDBInt("select count(*) from proground where proground_code = '" + proground_code.Replace("'", "''") + "'") > 0)
                {
                    FDVSQL.cNodeType progroundNode = new FDVSQL.cNodeType();
                    progroundNode.ObjectCategory = "PROGROUND";
                    progroundNode.NodeCode = proground_code;

                    cForm grunneiendomForm = new QuadaNix.GrunnEiendomUI(progroundNode, "Get", false);

                    QuadaNix.cJTRibbonFormWindow jtribbonwin = new QuadaNix.cJTRibbonFormWindow();
                    jtribbonwin.InitializeRibbonForm("LOVSTD");

                    grunneiendomForm.Dock = DockStyle.Fill;
                    // The window is sized 20 px wider and 50 px taller than the form, and
                    // ShowDialog blocks until it closes.
                    jtribbonwin.Size = new Size(grunneiendomForm.Width + 20, grunneiendomForm.Height + 50);
                    jtribbonwin.ClientSize = new Size(grunneiendomForm.Width + 20, grunneiendomForm.Height + 50);
                    jtribbonwin.Controls.Add(grunneiendomForm);

                    jtribbonwin.AddRibbon();
                    jtribbonwin.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Opens the property form for the row's pro_code in a modal window, only when pro holds
        /// that code. A row without the column uses "", which the count check rejects unless such a
        /// code exists.
        /// </summary>
        protected void ShowPro(cJTDetailGridControl grid, FDVSQL.cJTEventArgs eventArgument)
        {
            if (grid.FirstSelectedRowNode != null)
            {
                DataRow datarow = grid.FirstSelectedRowNode.NodeRow;
                string pro_code = string.Empty;
                if (datarow.Table.Columns.Contains("pro_code"))
                    pro_code = datarow["pro_code"].ToString();
                
                if (HelpClasses.GetDBInt(string.Format("select count(*) from pro where pro_code = '{0}'", pro_code.Replace("'", "''"))) > 0)
                {
                    FDVSQL.cNodeType proNode = new FDVSQL.cNodeType();
                    proNode.ObjectCategory = "PRO";
                    proNode.NodeCode = pro_code;

                    cForm eiendomForm = new QuadaNix.EiendomUI(proNode, "Get", false);

                    QuadaNix.cJTRibbonFormWindow jtribbonwin = new QuadaNix.cJTRibbonFormWindow();
                    jtribbonwin.InitializeRibbonForm("LOVSTD");

                    eiendomForm.Dock = DockStyle.Fill;
                    jtribbonwin.Size = new Size(eiendomForm.Width + 20, eiendomForm.Height + 50);
                    jtribbonwin.ClientSize = new Size(eiendomForm.Width + 20, eiendomForm.Height + 50);
                    jtribbonwin.Controls.Add(eiendomForm);

                    jtribbonwin.AddRibbon();
                    jtribbonwin.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Opens the building form for probld_code in a fixed 1070 x 1050 modal window, only when
        /// probld holds that code.
        /// </summary>
        protected void ShowProBld(cJTDetailGridControl grid, FDVSQL.cJTEventArgs eventArgument)
        {
            if (grid.FirstSelectedRowNode != null)
            {
                DataRow datarow = grid.FirstSelectedRowNode.NodeRow;
                string probld_code = string.Empty;
                if (datarow.Table.Columns.Contains("probld_code"))
                    probld_code = datarow["probld_code"].ToString();

                if (HelpClasses.GetDBInt(string.Format("select count(*) from probld where probld_code = '{0}'", probld_code.Replace("'", "''"))) > 0)
                {
                    FDVSQL.cNodeType probldNode = new FDVSQL.cNodeType();
                    probldNode.ObjectCategory = "PROBLD";
                    probldNode.NodeCode = probld_code;

                    cForm egenskappBygningForm = new QuadaNix.Egenskapsbilder.BygningUI(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, probldNode, "PROBLD", "Get");

                    QuadaNix.cJTRibbonFormWindow jtribbonwin = new QuadaNix.cJTRibbonFormWindow();
                    jtribbonwin.InitializeRibbonForm("LOVSTD");

                    egenskappBygningForm.Dock = DockStyle.Fill;
                    jtribbonwin.Size = new Size(1070, 1050);
                    jtribbonwin.ClientSize = new Size(1070, 1050);
                    jtribbonwin.Controls.Add(egenskappBygningForm);

                    jtribbonwin.AddRibbon();
                    jtribbonwin.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Both codes must match a probldflat row. The node code joins them as
        /// "&lt;probld_code&gt;-&gt;&lt;probldflat_code&gt;".
        /// </summary>
        protected void ShowProBldFlat(cJTDetailGridControl grid, FDVSQL.cJTEventArgs eventArgument)
        {
            if (grid.FirstSelectedRowNode != null)
            {
                DataRow datarow = grid.FirstSelectedRowNode.NodeRow;
                string probld_code = string.Empty;
                string probldflat_code = string.Empty;
                if (datarow.Table.Columns.Contains("probld_code"))
                    probld_code = datarow["probld_code"].ToString();
                if (datarow.Table.Columns.Contains("probldflat_code"))
                    probldflat_code = datarow["probldflat_code"].ToString();

                if (HelpClasses.GetDBInt(string.Format("select count(*) from probldflat where probld_code = '{0}' and probldflat_code ='{1}'", probld_code.Replace("'", "''"), probldflat_code.Replace("'", "''"))) > 0)
                {
                    FDVSQL.cNodeType probldNode = new FDVSQL.cNodeType();
                    probldNode.ObjectCategory = "PROBLDFLAT";
                    probldNode.NodeCode = probld_code + "->" + probldflat_code;

                    cForm egenskappBygningForm = new QuadaNix.Egenskapsbilder.LeilighetUI(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, probldNode, "PROBLDFLAT", "Get");

                    QuadaNix.cJTRibbonFormWindow jtribbonwin = new QuadaNix.cJTRibbonFormWindow();
                    jtribbonwin.InitializeRibbonForm("LOVSTD");

                    egenskappBygningForm.Dock = DockStyle.Fill;
                    jtribbonwin.Size = new Size(1070, 1050);
                    jtribbonwin.ClientSize = new Size(1070, 1050);
                    jtribbonwin.Controls.Add(egenskappBygningForm);

                    jtribbonwin.AddRibbon();
                    jtribbonwin.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The node for the outdoor form uses category "UTEANL" with proland_code as its code.
        /// </summary>
        protected void ShowProLand(cJTDetailGridControl grid, FDVSQL.cJTEventArgs eventArgument)
        {
            if (grid.FirstSelectedRowNode != null)
            {
                DataRow datarow = grid.FirstSelectedRowNode.NodeRow;
                string proland_code = string.Empty;
                if (datarow.Table.Columns.Contains("proland_code"))
                    proland_code = datarow["proland_code"].ToString();

                if (HelpClasses.GetDBInt(string.Format("select count(*) from proland where proland_code = '{0}'", proland_code.Replace("'", "''"))) > 0)
                {
                    FDVSQL.cNodeType prolandNode = new FDVSQL.cNodeType();
                    prolandNode.ObjectCategory = "UTEANL";
                    prolandNode.NodeCode = proland_code;

                    cForm egenskappUteanleggForm = new QuadaNix.Egenskapsbilder.cUteAnleggForm(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, prolandNode, "UTEANL", "Get");

                    QuadaNix.cJTRibbonFormWindow jtribbonwin = new QuadaNix.cJTRibbonFormWindow();
                    jtribbonwin.InitializeRibbonForm("LOVSTD");

                    egenskappUteanleggForm.Dock = DockStyle.Fill;
                    jtribbonwin.Size = new Size(1070, 1050);
                    jtribbonwin.ClientSize = new Size(1070, 1050);
                    jtribbonwin.Controls.Add(egenskappUteanleggForm);

                    jtribbonwin.AddRibbon();
                    jtribbonwin.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The floor node also carries NodeEvent "Get_PRO" and NodeType "PROBLDFLOOR", with the
        /// code "&lt;probld_code&gt;-&gt;&lt;probldfloor_code&gt;".
        /// </summary>
        protected void ShowProBldFloor(cJTDetailGridControl grid, FDVSQL.cJTEventArgs eventArgument)
        {
            if (grid.FirstSelectedRowNode != null)
            {
                DataRow datarow = grid.FirstSelectedRowNode.NodeRow;
                string probld_code = string.Empty;
                string probldfloor_code = string.Empty;
                if (datarow.Table.Columns.Contains("probld_code"))
                    probld_code = datarow["probld_code"].ToString();
                if (datarow.Table.Columns.Contains("probldfloor_code"))
                    probldfloor_code = datarow["probldfloor_code"].ToString();

                if (HelpClasses.GetDBInt(string.Format("select count(*) from probldfloor where probld_code = '{0}' and probldfloor_code = '{1}'", probld_code.Replace("'", "''"), probldfloor_code.Replace("'", "''"))) > 0)
                {
                    FDVSQL.cNodeType probldfloorNode = new FDVSQL.cNodeType() { ObjectCategory = "PROBLDFLOOR", NodeEvent = "Get_PRO", NodeType = "PROBLDFLOOR", NodeCode= string.Format("{0}->{1}", probld_code, probldfloor_code) };

                    cForm probldfloorForm = new QuadaNix.Egenskapsbilder.FloorUI(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, probldfloorNode, "PROBLDFLOOR", "Get");

                    QuadaNix.cJTRibbonFormWindow jtribbonwin = new QuadaNix.cJTRibbonFormWindow();
                    jtribbonwin.InitializeRibbonForm("LOVSTD");

                    probldfloorForm.Dock = DockStyle.Fill;
                    jtribbonwin.Size = new Size(1070, 1050);
                    jtribbonwin.ClientSize = new Size(1070, 1050);
                    jtribbonwin.Controls.Add(probldfloorForm);

                    jtribbonwin.AddRibbon();
                    jtribbonwin.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Opens the customer form in a centred dialog. After OK with a chosen customer, the lookup
        /// editor on the ecorep_id column is repopulated so the new customer can be displayed. The
        /// customer id is passed through SqlNumber, so a non-integer id throws FormatException out
        /// of this method.
        /// </summary>
        protected void CreateNewCustomer(cJTDetailGridControl gridControl, string s_reptable)
        {
            KundeRepUI cust = new KundeRepUI(gridControl.FirstSelectedRowNode, "New_ECOREP_KONT", true);
            cust.Dock = DockStyle.Fill;

            DevExpress.XtraEditors.XtraForm popform = new DevExpress.XtraEditors.XtraForm()
            {
                Height = cust.Height + 30,
                Width = cust.Width + 30,
                StartPosition = FormStartPosition.CenterParent,
                Controls = { cust }
            };

            if (popform.ShowDialog() == DialogResult.OK)
            {
                string newcustomerid = cust.ChosenCustomer;
                if (newcustomerid != null)
                {
                    //Get repositoryitemlookupedit on ecorep_id
                    DevExpress.XtraGrid.Columns.GridColumn blocol = gridControl.MainView.Columns["ecorep_id"];
                    // Dynamic is switched on only around PopulateCombo and off again afterwards.
                    if (blocol != null && blocol.ColumnEdit != null)
                    {
                        ((cJTRepositoryItemLookUpEditor)blocol.ColumnEdit).Dynamic = true;
                        ((cJTRepositoryItemLookUpEditor)blocol.ColumnEdit).PopulateCombo("STDLOV_ECOREP_BLD");
                        ((cJTRepositoryItemLookUpEditor)blocol.ColumnEdit).Dynamic = false;
                    }

                    DataRow currentrow = gridControl.MainView.GetFocusedDataRow();
                    // An empty customer cell in the focused row is filled in. Otherwise a new
                    // representative row is added. Either row gets the customer's phone and mobile
                    // when those columns exist.
                    DataRow newRepRow = currentrow != null && currentrow["ecorep_id"].ToString().Length == 0 ? currentrow : this.FormDataSet.Tables[s_reptable].NewRow();
                    newRepRow["ecorep_id"] = newcustomerid;
                    if(newRepRow.Table.Columns.Contains("phone"))
                        newRepRow["phone"] = HelpClasses.GetDBText("select phone from ecorep where ecorep.ecorep_id = " + SqlNumber(newcustomerid)).ToString();
                    if (newRepRow.Table.Columns.Contains("mobile"))
                        newRepRow["mobile"] = HelpClasses.GetDBText("select mobile from ecorep where ecorep.ecorep_id = " + SqlNumber(newcustomerid)).ToString();
                    // A reused row is already in the table; only a newly created row is added,
                    // after its values are filled in.
                    if (newRepRow != currentrow)
                        this.FormDataSet.Tables[s_reptable].Rows.Add(newRepRow);
                }
            }
        }

        /// <summary>
        /// The wait window stays up while the lease form is constructed with the event type as its
        /// event, and is hidden before the modal ribbon window opens.
        /// </summary>
        protected static void ShowLeaseForm(FDVSQL.cNodeType objectNode, FDVSQL.cJTEventArgs eventArgument)
        {
            Control waitwin = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));

            waitwin.Show();
            waitwin.Refresh();

            QuadaNix.LeiekontraktUI leasedetail1 = new QuadaNix.LeiekontraktUI(objectNode, eventArgument.EventType, false);

            waitwin.Hide();

            QuadaNix.cJTRibbonFormWindow jtribbonwin = new QuadaNix.cJTRibbonFormWindow();
            jtribbonwin.InitializeRibbonForm("LOVSTD");

            leasedetail1.Dock = DockStyle.Fill;
            jtribbonwin.Size = new Size(leasedetail1.Width + 20, leasedetail1.Height + 50);
            jtribbonwin.ClientSize = new Size(leasedetail1.Width + 20, leasedetail1.Height + 50);
            jtribbonwin.Controls.Add(leasedetail1);

            jtribbonwin.AddRibbon();
            jtribbonwin.ShowDialog();
        }
    }
}
