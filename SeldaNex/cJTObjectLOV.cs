/*
 * Shows a ribbon form that lists objects in a grid and lets the user pick them. The list type
 * passed to the constructor decides which ribbon is used, which grid and dialog events are wired,
 * and which search panel is built. Results reach the grid from several sources: the search
 * control, the equipment search fields, an edit box of recent values, or the panel's show-list
 * events. All of them end up in PopulateList or lov_grid.PopulateList. When the user confirms, the
 * selected grid nodes are copied into al_nodes. They are then handed to jtdialogok subscribers, or
 * the dialog closes with OK. cJTRelateFromIDA builds on this to link the chosen nodes to an
 * external document.
 */
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WELDEBEX;
using JTLib;
using JTDBConn;
using JTWin32;
using JTUserMessage;

namespace SeldaNex
{

    public class cJTObjectLOV : cJTRibbonFormWindow {
        protected cDBConn bj;
        private cJTListGrid lov_grid;
        private cSearch ctl_search;
        private cDetPanel pan_fieldpanel;
        private cJTPanelControl jtfields;
        private RadioGroup rgr;
        /// <summary>
        /// Object category, either "U" or "ADM". It starts as "U", the radio group changes it, and
        /// it is passed on to eq_search.
        /// </summary>
        private string s_objcat;
        /// <summary>
        /// Holds the nodes chosen in the grid. It stays null until a Return or a grid selection
        /// fills it.
        /// </summary>
        private ArrayList al_nodes;
        /// <summary>
        /// Holds the PanQuery entries of the user query. PerformSearch runs one advanced search for
        /// each entry.
        /// </summary>
        private ArrayList al_searchmodules;
        private cNodeType addednode;
        /// <summary>
        /// When this event has subscribers, confirming a selection raises it instead of setting
        /// DialogResult. The window then stays open until the handler closes it.
        /// </summary>
        public event EventHandler jtdialogok;
        private string s_LOVType;
        /// <summary>
        /// Extra parameter from the constructor. When it is not null it starts the first list fill,
        /// and it also serves as the grid category in PerformSearch.
        /// </summary>
        private string s_LOVParam;
        private cJTEquipSearchFields eq_search;
        private IContainer components = null;

        /// <summary>
        /// ChosenNodes and SelectedNodes return the same list object, so callers must check it for
        /// null before a selection has been made.
        /// </summary>
        public ArrayList ChosenNodes => al_nodes;
        public ArrayList SelectedNodes => al_nodes;

        /// <summary>
        /// Uses list type "LOVSearch" and no parameter. The grid therefore starts empty. If the
        /// search panel has controls, the search action stays "LOVSearch"; otherwise it becomes
        /// "SimpSearch".
        /// </summary>
        public cJTObjectLOV(cDBConn conn, string s_qryid) : this(conn, s_qryid, "LOVSearch", null)
        {
        }

        public cJTObjectLOV(cDBConn conn, string s_qryid, string s_LOVType, string s_param)
        {
            Text = global::JTLib.cStartData.JTFormTitle;
            this.s_LOVType = s_LOVType;
            this.s_LOVParam = s_param;
            s_objcat = "U";
            // These four list types share the "LOV" ribbon. Every other type uses its own name as
            // the ribbon name.
            if (s_LOVType == "TOOLLOV" || s_LOVType == "BESTLOV" || s_LOVType == "RESDELLOV" || s_LOVType == "BESTLINELOV")
            {
                InitializeRibbonForm("LOV");
            }
            else
            {
                InitializeRibbonForm(s_LOVType);
            }
            bj = conn;
            InitializeComponent();
            lov_grid = new cJTListGrid(conn);
            lov_grid.Dock = DockStyle.Fill;
            // SELECTWO confirms only on the dialog's Return and leaves SelectObjectList unset.
            // EXECUTEWO wires only the grid update, so neither confirmation handler runs for it.
            // All other types confirm both on a grid selection and on Return.
            if (s_LOVType == "SELECTWO")
            {
                jtdialogenter += new EventHandler(cJTObjectLOV_jtdialogenter);
            }
            else
            {
                lov_grid.SelectObjectList = true;
                if (s_LOVType == "EXECUTEWO")
                {
                    lov_grid.jtlistgridupdated += new EventHandler(lov_grid_jtlistgridupdated);
                }
                else
                {
                    lov_grid.jtlistgridselected += new EventHandler(lov_grid_jtlistgridselected);
                    jtdialogenter += new EventHandler(cJTObjectLOV_jtdialogenter);
                }
            }
            jtribbonclicked += new EventHandler(cJTObjectLOV_jtribbonclicked);
            base.Controls.Add(lov_grid);
            jtfields = new cJTPanelControl();
            // Passed by reference to the panel constructor, which may set it. It is not used
            // afterwards.
            cObject e = null;
            pan_fieldpanel = new cDetPanel(bj, "Search", false, "Search", s_LOVType.ToUpper(), "1", "SEARCH", "", ref e, false, null, null, null);
            // The field panel, eq_search and the recent-value hook are set up only when the panel
            // has controls. Otherwise eq_search stays null.
            if (pan_fieldpanel != null && pan_fieldpanel.Controls.Count > 0)
            {
                pan_fieldpanel.Dock = DockStyle.Fill;
                jtfields.Controls.Add(pan_fieldpanel);
                jtfields.Height = pan_fieldpanel.WorkHeight;
                eq_search = new cJTEquipSearchFields(bj, pan_fieldpanel, s_objcat);
                eq_search.jtequipsearch += new EventHandler(eq_search_jtequipsearch);
                pan_fieldpanel.jtdetpaneldataupdated += new EventHandler(pan_fieldpanel_jtdetpaneldataupdated);
                // Only the recent-value edit named "WO" runs a query when its value changes. The
                // other edits get no handler.
                if (pan_fieldpanel.MRUEdits != null && pan_fieldpanel.MRUEdits.Count > 0)
                {
                    for (int i = 0; i < pan_fieldpanel.MRUEdits.Count; i++)
                    {
                        Control c = (Control)pan_fieldpanel.MRUEdits[i];
                        if (c.Name == "WO")
                        {
                            cJTMRUEdit m = (cJTMRUEdit)c;
                            m.EditValueChanged += new EventHandler(mru_EditValueChanged);
                        }
                    }
                }
                // Loads the combos for category "U", which matches the starting value of s_objcat.
                eq_search.SetCombos("U");
            }
            string s_retaction = s_LOVType;
            if (pan_fieldpanel != null && pan_fieldpanel.Controls.Count > 0 && s_LOVType.ToUpper() == "LOVSEARCH")
            {
                // The plant/ADM radio group appears only for LOVSearch and only when the ADMKODER
                // module is present. rgr_EditValueChanged depends on eq_search, which always
                // exists on this path.
                if (cStartData.CheckModule("ADMKODER"))
                {
                    cJTPanelControl t = new cJTPanelControl();
                    t.Location = new Point(0, 0);
                    t.Width = 220;
                    rgr = new RadioGroup();
                    rgr.Location = new Point(10, 10);
                    rgr.Size = new Size(200, 60);
                    rgr.EditValueChanged += new EventHandler(rgr_EditValueChanged);
                    RadioGroupItem item = new RadioGroupItem("U", cJTApplicationText.GetUserMessage("LabelPlant"), true);
                    rgr.Properties.Items.Add(item);
                    RadioGroupItem r = new RadioGroupItem("ADM", cJTApplicationText.GetUserMessage("LabelADM"), true);
                    rgr.Properties.Items.Add(r);
                    rgr.EditValue = "U";
                    t.Controls.Add(rgr);
                    t.Dock = DockStyle.Left;
                    jtfields.Controls.Add(t);
                }
            }
            else if (pan_fieldpanel != null && pan_fieldpanel.Controls.Count > 0 && (s_LOVType.ToUpper() == "RESDELLOV" || s_LOVType.ToUpper() == "TOOLLOV" || s_LOVType.ToUpper() == "BESTLOV"))
            {
                // Only the job-history table keeps "LOVSearch". For RESDELLOV and TOOLLOV the
                // result is overwritten just below, so only BESTLOV keeps this choice. For
                // example, BESTLOV with a parameter whose object table is something else gets
                // "SimpSearch".
                if (s_LOVParam != null)
                {
                    if (cObject.GetObjectTable(conn, s_LOVParam) == "t24jobb_historikk")
                    {
                        s_retaction = "LOVSearch";
                    }
                    else
                    {
                        s_retaction = "SimpSearch";
                    }
                }
                else
                {
                    s_retaction = "SimpSearch";
                }
            }
            else
            {
                s_retaction = "SimpSearch";
            }
            int i_width = 0;
            // These fixed actions override anything chosen above. A TOOLLOV window always ends up
            // with "LOVSearchAdv_TOOL".
            if (s_LOVType == "SELECTWO")
            {
                s_retaction = "LOVSearchAdv_JobPlan";
            }
            if (s_LOVType == "RESDELLOV")
            {
                s_retaction = "LOVSearchAdv_RESDEL";
            }
            if (s_LOVType == "TOOLLOV")
            {
                s_retaction = "LOVSearchAdv_TOOL";
            }
            // BESTLINELOV builds no search control and lets the grid select many rows. Every other
            // type builds its search from the user query s_qryid.
            if (s_LOVType != "BESTLINELOV")
            {
                cUserQuery y = new cUserQuery(bj, s_qryid);
                if (y != null && y.QryList != null && y.QryList.Count > 0)
                {
                    ArrayList al_list = new ArrayList();
                    al_searchmodules = new ArrayList();
                    // Each query entry's field value goes to the search control, and the whole
                    // entry is kept for PerformSearch.
                    for (int j = 0; j < y.QryList.Count; j++)
                    {
                        cObject.PanQuery m2 = (cObject.PanQuery)y.QryList[j];
                        al_list.Add(m2.fieldvalue);
                        al_searchmodules.Add(m2);
                    }
                    string s_searchmode = string.Empty;
                    // Only RESDELLOV searches in article mode. All other types pass an empty
                    // search mode.
                    if (s_LOVType.ToUpper() == "RESDELLOV")
                    {
                        s_searchmode = "Search_Articles";
                    }
                    ctl_search = new cSearch(bj, cStartData.JTAppType, s_retaction, null, al_list, s_searchmode);
                    if (ctl_search != null)
                    {
                        ctl_search.jtperformsearch += new EventHandler(ctl_search_jtperformsearch);
                        ctl_search.jtsavedsearchadded += new EventHandler(ctl_search_jtsavedsearchadded);
                        // Both branches set height 300, and LOVSearch is also made 40 pixels
                        // wider.
                        if (s_LOVType.ToUpper() == "LOVSEARCH")
                        {
                            ctl_search.Height = 300;
                            ctl_search.Width += 40;
                        }
                        else
                        {
                            ctl_search.Height = 300;
                        }
                        ctl_search.Dock = DockStyle.Top;
                        base.Controls.Add(ctl_search);
                        i_width = ctl_search.Width;
                    }
                }
            }
            else
            {
                lov_grid.MultiSelect = true;
            }
            // The search fields go into the search control's right panel when there is a search
            // control. Otherwise they are docked at the top of the form. The header text depends
            // on the list type, and for other types on whether the parameter is "WORKORDERS".
            if (jtfields != null && jtfields.Controls.Count > 0)
            {
                if (ctl_search != null)
                {
                    jtfields.Dock = DockStyle.Fill;
                    if (ctl_search.SearchRightPanel != null)
                    {
                        ctl_search.SearchRightPanel.Controls.Add(jtfields);
                    }
                    if (s_LOVType == "RESDELLOV")
                    {
                        ctl_search.SearchHeader = cJTApplicationText.GetUserMessage("LabelSearchForSpareParts");
                    }
                    else if (s_LOVType == "TOOLLOV")
                    {
                        ctl_search.SearchHeader = cJTApplicationText.GetUserMessage("LabelSearchForSpecialTools");
                    }
                    else if (s_LOVType == "BESTLOV")
                    {
                        ctl_search.SearchHeader = cJTApplicationText.GetUserMessage("LabelSearchForOrders");
                    }
                    else if (s_LOVParam == "WORKORDERS")
                    {
                        ctl_search.SearchHeader = cJTApplicationText.GetUserMessage("LabelSearchJobs");
                    }
                    else
                    {
                        ctl_search.SearchHeader = cJTApplicationText.GetUserMessage("LabelSearchEquipJobs");
                    }
                }
                else
                {
                    jtfields.Dock = DockStyle.Top;
                    base.Controls.Add(jtfields);
                }
                i_width = i_width + pan_fieldpanel.WorkWidth + 20;
            }
            // Adds the ribbon after all panels exist, then fills the grid once if a parameter was
            // given.
            AddRibbon();
            if (s_param != null)
            {
                PopulateList(s_param);
            }
        }

        private void eq_search_jtequipsearch(object sender, EventArgs e)
        {
            PerformSearch();
        }

        /// <summary>
        /// Builds the grid item key from the event type and parameter. For example, type "Open"
        /// with parameter "X" becomes "Open_X", and with no parameter it becomes just "Open".
        /// </summary>
        private void cJTObjectLOV_jtribbonclicked(object sender, EventArgs e)
        {
            if (lov_grid != null)
            {
                if (((cJTEventArgs)e).EventParameter != null && ((cJTEventArgs)e).EventParameter.Length > 0)
                {
                    lov_grid.ViewJTItem(((cJTEventArgs)e).EventType + "_" + ((cJTEventArgs)e).EventParameter);
                }
                else
                {
                    lov_grid.ViewJTItem(((cJTEventArgs)e).EventType);
                }
            }
        }

        /// <summary>
        /// Keeps s_objcat and the equipment search in step with the chosen radio value, then
        /// reloads the combos for that category.
        /// </summary>
        private void rgr_EditValueChanged(object sender, EventArgs e)
        {
            s_objcat = rgr.EditValue.ToString();
            eq_search.S_objcat = s_objcat;
            eq_search.SetCombos(rgr.EditValue.ToString());
        }

        /// <summary>
        /// The parameter hides the field of the same name, so each event can request its own list.
        /// RESDELLOV and BESTLINELOV pass both the type and the parameter, while BESTLOV and
        /// TOOLLOV ignore the parameter. Every other type passes only the parameter and then
        /// refreshes the ribbon for the first selected row.
        /// </summary>
        private void PopulateList(string s_LOVParam)
        {
            if (s_LOVType == "RESDELLOV")
            {
                lov_grid.GetWorkOrders(s_LOVType, s_LOVParam);
            }
            else if (s_LOVType == "BESTLINELOV")
            {
                lov_grid.GetWorkOrders(s_LOVType, s_LOVParam);
            }
            else if (s_LOVType == "BESTLOV" || s_LOVType == "TOOLLOV")
            {
                lov_grid.GetWorkOrders(s_LOVType);
            }
            else
            {
                lov_grid.GetWorkOrders(s_LOVParam);
                if (lov_grid.FirstSelectedRowNode != null)
                {
                    UpdateRibbonToolbar(this, new cJTEventArgs("ActiveNodeChanged", lov_grid.FirstSelectedRowNode));
                }
            }
        }

        /// <summary>
        /// Renames ListSelectionChanged to ActiveNodeChanged on the same args object before
        /// forwarding it, so the ribbon handles it as a node change. Other event types are ignored.
        /// </summary>
        private void lov_grid_jtlistgridupdated(object sender, EventArgs e)
        {
            cJTEventArgs i = (cJTEventArgs)e;
            if (i.EventType == "ListSelectionChanged")
            {
                i.EventType = "ActiveNodeChanged";
                UpdateRibbonToolbar(sender, e);
            }
        }

        /// <summary>
        /// Runs the edit's validation SQL as a lookup. p_param_p is replaced by the typed value
        /// with single quotes doubled (A'B becomes A''B), p_feltliste_p by the job field list, and
        /// then the shared substitutions are applied. A status other than "OK" becomes a
        /// cDBException and is shown to the user. Otherwise the result is listed as ORDERS.
        /// </summary>
        private void mru_EditValueChanged(object sender, EventArgs e)
        {
            string s = "OK";
            try
            {
                cJTMRUEdit m = (cJTMRUEdit)sender;
                cControl c = (cControl)m.Tag;
                string s_sqltext = c.ControlValidate;
                s_sqltext = s_sqltext.Replace("p_param_p", m.EditValue.ToString().Replace("'", "''"));
                s_sqltext = s_sqltext.Replace("p_feltliste_p", cJob.JobFields);
                s_sqltext = cJTGetDataLists.ReplaceSQLText(bj, s_sqltext, "", cStartData.JTUser, "", null);
                DataSet ds = new DataSet();
                s = bj.GetDataSet(ref ds, c.FieldTable, s_sqltext);
                if (s != "OK")
                {
                    throw new cDBException(s);
                }
                if (ds.Tables.Count > 0)
                {
                    lov_grid.PopulateList("ORDERS", ds);
                    if (lov_grid.FirstSelectedRowNode != null)
                    {
                        UpdateRibbonToolbar(this, new cJTEventArgs("ActiveNodeChanged", lov_grid.FirstSelectedRowNode));
                    }
                }
            }
            catch (cDBException cx)
            {
                cUserMessage.ShowMessage(cx.JTMessage);
            }
            catch (Exception x)
            {
                cUserMessage.ShowMessage(x.Message);
            }
        }

        /// <summary>
        /// Maps each panel event to a list code. For example, ShowMyWorkOrdersToday becomes
        /// "WO_SHOWMYTODAY", and ShowSparePartsEqRel reuses the constructor parameter. Any other
        /// event is handed to a cJTEvent, whose finished event may lead to a search.
        /// </summary>
        private void pan_fieldpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
            string s_eventtype = ((cJTEventArgs)e).EventType;
            if (s_eventtype == "ShowAllWorkOrders")
            {
                PopulateList("WO_SHOWALL");
            }
            else if (s_eventtype == "ShowMyWorkOrders")
            {
                PopulateList("WO_SHOWMY");
            }
            else if (s_eventtype == "ShowMyWorkOrdersToday")
            {
                PopulateList("WO_SHOWMYTODAY");
            }
            else if (s_eventtype == "ShowDepWorkOrders")
            {
                PopulateList("WO_SHOWDEP");
            }
            else if (s_eventtype == "ShowAllSpareParts")
            {
                PopulateList("ALL");
            }
            else if (s_eventtype == "ShowSparePartsMGT")
            {
                PopulateList("MGT");
            }
            else if (s_eventtype == "ShowSparePartsBNG")
            {
                PopulateList("BNG");
            }
            else if (s_eventtype == "ShowSparePartsAMB")
            {
                PopulateList("AMB");
            }
            else if (s_eventtype == "ShowSparePartsEqRel")
            {
                PopulateList(s_LOVParam);
            }
            else
            {
                cJTEvent iev = new cJTEvent();
                iev.jteventfinished += new EventHandler(ev_jteventfinished);
                iev.PerformEvent(s_eventtype);
            }
        }

        /// <summary>
        /// Events that return no node change nothing.
        /// </summary>
        private void ev_jteventfinished(object sender, EventArgs e)
        {
            cJTEventArgs i = (cJTEventArgs)e;
            if (i.EventNode != null)
            {
                addednode = i.EventNode;
                // The simple search runs only when a search control exists.
                if (ctl_search != null)
                {
                    ctl_search.PerformSimpleSearchFormCode(i.EventNode.NodeCode);
                }
            }
        }

        /// <summary>
        /// Only the Return key confirms. The selection is copied and cast before it is handed on.
        /// </summary>
        private void cJTObjectLOV_jtdialogenter(object sender, EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "Return")
            {
                al_nodes = lov_grid.SelectedRowNodes;
                // The grid (QuadaNix's) gives FDVSQL's nodes; this window's callers read WELDEBEX's.
                for (int i = 0; i < al_nodes.Count; i++)
                    al_nodes[i] = (cNodeType)(FDVSQL.cNodeType)al_nodes[i];
                if (jtdialogok != null)
                {
                    jtdialogok(sender, e);
                }
                else
                {
                    base.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Does the same work as the Return handler, but fires whenever the grid reports a
        /// selection. Each node is cast the same way before jtdialogok is raised or the dialog
        /// closes.
        /// </summary>
        private void lov_grid_jtlistgridselected(object sender, EventArgs e)
        {
            al_nodes = lov_grid.SelectedRowNodes;
            for (int i = 0; i < al_nodes.Count; i++)
                al_nodes[i] = (cNodeType)(FDVSQL.cNodeType)al_nodes[i];
            if (jtdialogok != null)
            {
                jtdialogok(sender, e);
            }
            else
            {
                base.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Does nothing when the field panel builds an empty query. Each search module adds its
        /// results to the same DataSet by reference, and the first status other than "OK" stops the
        /// loop and is shown as a message. If the DataSet ends up with more than one table and no
        /// parameter was given, it is listed as "cNodeTypes". Otherwise the parameter, which may be
        /// null, is used as the category.
        /// </summary>
        private void PerformSearch()
        {
            string s = "OK";
            try
            {
                DataSet user = new DataSet();
                cDBSearch ss = new cDBSearch();
                ArrayList al_query = pan_fieldpanel.BuildQuery();
                if (al_query.Count > 0)
                {
                    if (al_searchmodules != null && al_searchmodules.Count > 0)
                    {
                        for (int i = 0; i < al_searchmodules.Count; i++)
                        {
                            cObject.PanQuery m = (cObject.PanQuery)al_searchmodules[i];
                            s = ss.JTAdvancedSearch(bj, ref user, m.fieldtype, al_query);
                            if (s != "OK")
                            {
                                throw new cDBException(s);
                            }
                        }
                    }
                    if (user != null && user.Tables != null && user.Tables.Count > 1 && s_LOVParam == null)
                    {
                        lov_grid.PopulateList("cNodeTypes", user);
                    }
                    else
                    {
                        lov_grid.PopulateList(s_LOVParam, user);
                    }
                }
            }
            catch (cDBException cx)
            {
                cUserMessage.ShowMessage(cx.JTMessage);
            }
            catch (Exception x)
            {
                cUserMessage.ShowMessage(x.Message);
            }
        }

        private void btn_search_Click(object sender, EventArgs e)
        {
            PerformSearch();
        }

        private void ctl_search_jtsavedsearchadded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the search control's result under its own category. A result without a DataSet
        /// leaves the grid as it is.
        /// </summary>
        private void ctl_search_jtperformsearch(object sender, EventArgs e)
        {
            cJTSearchEventArgs i = (cJTSearchEventArgs)e;
            if (i.SearchDS != null)
            {
                lov_grid.PopulateList(i.SearchCat, i.SearchDS);
            }
        }

        /// <summary>
        /// Disposes the designer container and then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(1263, 708);
            base.Name = "cJTObjectLOV";
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// Opens the object picker on the fixed user query "130" and links each chosen object to a
    /// document for the external reference s_idaobj. It subscribes to jtdialogok, so confirming
    /// runs its own handler instead of setting DialogResult.
    /// </summary>
    public class cJTRelateFromIDA : cJTObjectLOV
    {
		private string s_idatittel;
		private string s_idadoctype;
		private string s_idadocdate;
		private string s_idaobj;
		private string s_idasubtittel;
		public cJTRelateFromIDA(JTDBConn.cDBConn conn, string s_io, string s_title,string s_type, string s_date, string s_subtitle)
			: base(conn, "130")
		{
			s_idaobj = s_io;
			s_idatittel = s_title;
			s_idadoctype = s_type;
			s_idadocdate = s_date;
			s_idasubtittel = s_subtitle;
			jtdialogok += new System.EventHandler(cJTRelateFromIDA_jtdialogok);


		}
		/// <summary>
		/// Leaves title, type, date and subtitle null, so a new document created here gets no
		/// title, meta2 or date.
		/// </summary>
		public cJTRelateFromIDA(JTDBConn.cDBConn conn, string s_io)
			: base(conn, "130")
		{
			s_idaobj = s_io;
			jtdialogok += new System.EventHandler(cJTRelateFromIDA_jtdialogok);


		}
		/// <summary>
		/// Reuses the document found for the external reference, or builds a new one when the
		/// lookup returns "0". The title joins title and subtitle with "/": "A" and "B" give "A/B",
		/// and only "B" gives "/B". Each selected node becomes an "IDA" relation. The document is
		/// saved only when at least one node was chosen, so a new document with no relations is
		/// never saved. The window closes in every case.
		/// </summary>
		void cJTRelateFromIDA_jtdialogok(object sender, EventArgs e)
		{ 
			string s_docid = cDocument.CheckExistingExternalDocument(bj, s_idaobj);
			string s_doctittel = "";
			WELDEBEX.cDocument iDoc = new cDocument(bj);

			if (s_docid != "0")
			{
				iDoc.GetData(s_docid);
			}
			else
			{
				iDoc.NewObject("0", "D", null);
				iDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_ref"] = "IDA-" + s_idaobj;
				iDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["rev"] = "0";
				iDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["ekstern_ref"] = s_idaobj;
				iDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_type"] = "IDA_REF";
				iDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["deling"] = "S";
				iDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["reg_som"] = "Dokument";
				if (s_idatittel != null && s_idatittel.Trim() != string.Empty) s_doctittel = s_idatittel;
				if (s_idasubtittel != null && s_idasubtittel.Trim() != string.Empty) s_doctittel = s_doctittel + "/" + s_idasubtittel;
				if (s_doctittel != null && s_doctittel.Trim() != string.Empty) iDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_tittel"] = s_doctittel;
				if (s_idadoctype != null && s_idadoctype.Trim() != string.Empty) iDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["meta2"] = s_idadoctype;
				if (s_idadocdate != null && s_idadocdate.Trim() != string.Empty) iDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_dato"] = s_idadocdate;
			
			}
			if (SelectedNodes != null && SelectedNodes.Count > 0)
			{
				for (int ii = 0; ii < SelectedNodes.Count; ii++)
				{
					iDoc.NewObjectRelation(((WELDEBEX.cNodeType)this.SelectedNodes[ii]).NodeCode, ((WELDEBEX.cNodeType)this.SelectedNodes[ii]).ObjectCategory, "IDA");
				}
				iDoc.Save();
			}
			this.Close();
		} 
	}
}
