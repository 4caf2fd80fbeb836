/*
 * A list-of-values dialog in which the user searches for objects and picks one or more of them,
 * such as work orders, spare parts, tools or orders. The constructor reads the LOV type string and
 * builds the form from it: a list grid, a field search panel and, for some types, a radio group
 * and a search tree built from a stored user query. It also wires all of their events. Searches
 * start from the field panel, the search tree, an MRU work-order edit or panel trigger events, and
 * they fill lov_grid. Selecting by Return or by grid selection copies the grid's selected nodes
 * into al_nodes, then either raises jtdialogok or closes the form with DialogResult.OK; callers
 * read the nodes through ChosenNodes or SelectedNodes.
 */
using System;
using System.Collections;                           // ArrayList
using System.Data;

using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVLib;
using FDVUserMessage;
using WelriLix;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// public event for dialog ok
    /// Three search methods - simple form code search, advanced search and Find button search for modules and panels
    /// Once the search is performed an event is fired to return
    /// the list grid and diplay content into the cLOVList grid
    /// </summary>
    public class cJTObjectLOV : cJTRibbonFormWindow
    {
        /// <summary>
        /// Handler passed to the constructor; used to build the field panel and the user query, and
        /// to run the MRU and advanced searches.
        /// </summary>
        protected DatabaseHandler de;
        private cJTListGrid lov_grid;                   // grid for the list and if multiple selection    
        private cSearch ctl_search;                      // The search tree                                

        private cDetPanel pan_fieldpanel;                      // detailpanel fields                             
        private cJTPanelControl jtfields;                               // The edit panel                                 
        /// <summary>
        /// Only created for LOVSEARCH when the ADMKODER module is active; otherwise it stays null
        /// and only its own change handler reads it.
        /// </summary>
        private RadioGroup rgr;
        /// <summary>
        /// When a handler is attached, a selection raises this event and the form stays open; with
        /// no handler the form closes with DialogResult.OK.
        /// </summary>
        public event EventHandler jtdialogok;                                 // Event to invoke dialog ok

        /// <summary>
        /// Null until a selection handler runs; each selection replaces it with the grid's current
        /// SelectedRowNodes.
        /// </summary>
        private ArrayList al_nodes;                                           // Selected begin nodes   

        /// <summary>
        /// ChosenNodes and SelectedNodes return the same list.
        /// </summary>
        public ArrayList ChosenNodes
        {
            get { return al_nodes; }
        }

        public ArrayList SelectedNodes
        {
            get { return al_nodes; }
        }

        /// <summary>
        /// PanQuery entries from the user query; PerformSearch runs one advanced search per entry.
        /// Stays null for BESTLINELOV or when the query returns no rows.
        /// </summary>
        private ArrayList al_searchmodules;
        private cNodeType addednode;
        /// <summary>
        /// Only created when the field panel has controls, so handlers that use it depend on that
        /// panel.
        /// </summary>
        private cJTEquipSearchFields eq_search;
        private IContainer components;

        /// <summary>
        /// Object category for the equipment search combos; starts as "U" and the radio group
        /// switches it between "U" and "ADM".
        /// </summary>
        private string s_objcat = "U";

        /// <summary>
        /// Short form: LOV type "LOVSearch" and a null parameter, so no list is loaded when the
        /// form opens.
        /// </summary>
        public cJTObjectLOV(DatabaseHandler conn, string s_qryid)
            :this(conn,s_qryid,"LOVSearch",null)
        {
        }

        /// <summary>
        /// Kept for the event handlers; a null s_LOVParam means the grid starts empty and
        /// PerformSearch may pass null as the list key.
        /// </summary>
        string s_LOVType;
        string s_LOVParam;

        public cJTObjectLOV(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_qryid, string s_LOVType, string s_param)
        {
            this.Text = cStartData.JTFormTitle;

            this.s_LOVType = s_LOVType;
            s_LOVParam = s_param;
            // These four types share the "LOV" ribbon; any other type uses its own name as the
            // ribbon key.
            if (s_LOVType == "TOOLLOV" || s_LOVType == "BESTLOV" || s_LOVType == "RESDELLOV" || s_LOVType == "BESTLINELOV")
                InitializeRibbonForm("LOV");
            else
                InitializeRibbonForm(s_LOVType);

            de = conn;
            InitializeComponent();

            

            lov_grid = new cJTListGrid(conn);
            lov_grid.Dock = DockStyle.Fill;

            // For SELECTWO only Return closes the dialog. For EXECUTEWO the grid's updates just
            // refresh the ribbon, and no handler closes the form. All other types close on grid
            // selection or on Return.
            if (s_LOVType == "SELECTWO")
                this.jtdialogenter += new EventHandler(cJTObjectLOV_jtdialogenter);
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
                    this.jtdialogenter += new EventHandler(cJTObjectLOV_jtdialogenter);
                }
            }
            // Ribbon clicks are forwarded to the grid as item keys; see the ribbon click handler.
            this.jtribbonclicked += new EventHandler(cJTObjectLOV_jtribbonclicked);
            this.Controls.Add(lov_grid);

            
            jtfields = new cJTPanelControl();
            
            cObject co_equip = null;
            // Search field panel keyed by the upper-cased LOV type; co_equip is passed by ref as
            // null.
            pan_fieldpanel = new cDetPanel(de, "Search", false, "Search", s_LOVType.ToUpper(), "1", "SEARCH", "", ref co_equip, false, null, null,null);
            // A panel with no controls counts as absent: eq_search, the MRU hooks and the radio
            // group are then skipped, and jtfields stays empty.
            if (pan_fieldpanel != null && pan_fieldpanel.Controls.Count > 0)
            {
                pan_fieldpanel.Dock = DockStyle.Fill;
                jtfields.Controls.Add(pan_fieldpanel);
                jtfields.Height = pan_fieldpanel.WorkHeight;

                eq_search = new cJTEquipSearchFields(de,pan_fieldpanel,s_objcat, "ALL");
                eq_search.jtequipsearch+=new EventHandler(eq_search_jtequipsearch);
                pan_fieldpanel.jtdetpaneldataupdated += new EventHandler(pan_fieldpanel_jtdetpaneldataupdated);
                // Only MRU edits named "WO" get the handler that runs their validation query and
                // fills the grid.
                if (pan_fieldpanel.MRUEdits != null && pan_fieldpanel.MRUEdits.Count > 0)
                {
                    for (int i=0;i<pan_fieldpanel.MRUEdits.Count;i++)
                    {
                        Control ctl_mru = (Control)pan_fieldpanel.MRUEdits[i];
                        if (ctl_mru.Name == "WO")
                        {
                            ((cJTMRUEdit)ctl_mru).EditValueChanged += new EventHandler(mru_EditValueChanged);
                        }
                    }
                }

                // Combos start on "U" to match the default of s_objcat.
                eq_search.SetCombos("U");
            }

            string s_searchpanel = s_LOVType;
            // For LOVSEARCH, s_searchpanel keeps the LOV type as its value. For RESDELLOV, TOOLLOV
            // and BESTLOV, a parameter whose object table is t24jobb_historikk picks "LOVSearch"
            // and anything else "SimpSearch", but the checks further down overwrite the result for
            // RESDELLOV and TOOLLOV. All other types use "SimpSearch".
            if ((pan_fieldpanel != null && pan_fieldpanel.Controls.Count > 0) && s_LOVType.ToUpper() == "LOVSEARCH")
            {
                // need parameter to show plant /adm_codes search point for searching WO
                if (cStartData.CheckModule("ADMKODER"))
                {
                    cJTPanelControl jtwo = new cJTPanelControl();
                    jtwo.Location = new Point(0, 0);
                    jtwo.Width = 220;
                    
                    rgr = new RadioGroup();
                    rgr.Location= new Point(10, 10);
                    rgr.Size = new Size(200, 60);
                    // The handler calls eq_search, which exists here because this branch requires
                    // a populated field panel.
                    rgr.EditValueChanged += new EventHandler(rgr_EditValueChanged);
                    RadioGroupItem rb_uu = new RadioGroupItem("U", cJTApplicationText.GetUserMessage("LabelPlant"), true);
                    rgr.Properties.Items.Add(rb_uu);
                    RadioGroupItem rb_adm = new RadioGroupItem("ADM", cJTApplicationText.GetUserMessage("LabelADMCodes"), true);
                    rgr.Properties.Items.Add(rb_adm);
                    rgr.EditValue = "U";
                    jtwo.Controls.Add(rgr);
                    // Docked left inside jtfields, so the radio group sits beside the search
                    // fields.
                    jtwo.Dock = DockStyle.Left;
                    jtfields.Controls.Add(jtwo);
                }
            }
            else
            {

                if ((pan_fieldpanel != null && pan_fieldpanel.Controls.Count > 0) && (s_LOVType.ToUpper() == "RESDELLOV" || s_LOVType.ToUpper() == "TOOLLOV" || s_LOVType.ToUpper() == "BESTLOV"))
                {
                    if (s_LOVParam != null)
                    {
                        if (cObject.GetObjectTable(conn, s_LOVParam) == "t24jobb_historikk")
                            s_searchpanel = "LOVSearch";
                        else
                            s_searchpanel = "SimpSearch";
                    }
                    else
                        s_searchpanel = "SimpSearch";
                }
                else
                    s_searchpanel = "SimpSearch";

            }
            int max_width = 0;



            // These checks come after the choice above and take precedence over it for SELECTWO,
            // RESDELLOV and TOOLLOV.
            if (s_LOVType == "SELECTWO")
            {
                s_searchpanel = "LOVSearchAdv_JobPlan";
            }
            if (s_LOVType=="RESDELLOV")
            {
                s_searchpanel = "LOVSearchAdv_RESDEL";
            }
            if (s_LOVType == "TOOLLOV")
            {
                s_searchpanel = "LOVSearchAdv_TOOL";
            }
                

            // BESTLINELOV has no search tree, and its grid allows picking several rows instead.
            if (s_LOVType != "BESTLINELOV")
            {
                // Each query entry serves twice: its fieldvalue goes to cSearch, and the whole
                // entry is kept in al_searchmodules for PerformSearch.
                cUserQuery uq_search = new cUserQuery(de, s_qryid);
                if (uq_search != null && uq_search.QryList != null && uq_search.QryList.Count > 0)
                {
                    ArrayList al_searchquery = new ArrayList();
                    al_searchmodules = new ArrayList();
                    for (int i = 0; i < uq_search.QryList.Count; i++)
                    {
                        cObject.PanQuery uv = (cObject.PanQuery)uq_search.QryList[i];
                        al_searchquery.Add(uv.fieldvalue);
                        al_searchmodules.Add(uv);
                    }
                    string DefPlantQuery="";
                    // Only RESDELLOV passes a default plant query to the search control; the
                    // others pass an empty string.
                    if (s_LOVType.ToUpper() == "RESDELLOV")
                    {
                        DefPlantQuery = "Search_Articles";
                    }
                    ctl_search = new cSearch(de, cStartData.JTAppType, s_searchpanel, null, al_searchquery, DefPlantQuery);

                    if (ctl_search != null)
                    {
                        this.ctl_search.jtperformsearch += new EventHandler(ctl_search_jtperformsearch);
                        this.ctl_search.jtsavedsearchadded += new EventHandler(ctl_search_jtsavedsearchadded);
                        // Both branches set height 300; LOVSEARCH is also widened by 40.
                        if (s_LOVType.ToUpper() == "LOVSEARCH")
                        {
                            ctl_search.Height = 300;
                            ctl_search.Width = ctl_search.Width + 40;
                        }
                        else
                            ctl_search.Height = 300;
                        ctl_search.Dock = DockStyle.Top;
                        this.Controls.Add(ctl_search);
                        max_width = ctl_search.Width;
                    }
                }
            }
            else
            {
                lov_grid.MultiSelect = true;
            }

            // With a search tree, the fields fill its right panel and its header is chosen by LOV
            // type; LOVSearch uses the "WORKORDERS" parameter to choose between the job and
            // equipment-job headers. Without one, the fields dock at the top of the form.
            if (jtfields != null && jtfields.Controls.Count > 0)
            {
                if (ctl_search != null)
                {
                    jtfields.Dock = DockStyle.Fill;
                    if (ctl_search.SearchRightPanel != null)
                        ctl_search.SearchRightPanel.Controls.Add(jtfields);
                    if (this.s_LOVType == "RESDELLOV")
                    {
                        ctl_search.SearchHeader = cJTApplicationText.GetUserMessage("LabelSearchForSpareParts");
                    }
                    else if (this.s_LOVType == "TOOLLOV")
                        ctl_search.SearchHeader = cJTApplicationText.GetUserMessage("LabelSearchForSpecialTools");
                    else if (this.s_LOVType == "BESTLOV")
                        ctl_search.SearchHeader = cJTApplicationText.GetUserMessage("LabelSearchForOrders");
                    else
                    {
                        if (s_LOVParam == "WORKORDERS")
                            ctl_search.SearchHeader = cJTApplicationText.GetUserMessage("LabelSearchJobs");
                        else
                            ctl_search.SearchHeader = cJTApplicationText.GetUserMessage("LabelSearchEquipJobs");
                    }
                }
                else
                {
                    jtfields.Dock = DockStyle.Top;
                    this.Controls.Add(jtfields);
                }

                // pan_fieldpanel is non-null here: jtfields only gets controls inside branches
                // that require a populated field panel.
                max_width = max_width + pan_fieldpanel.WorkWidth +20;
            }

            // Runs after the grid, search tree and fields have all been added to the form.
            AddRibbon();


            // A non-null parameter loads the grid right away; see PopulateList for how the type
            // and parameter pick the list.
            if (s_param != null)
                PopulateList(s_param);
        }
        /// <summary>
        /// The equipment search fields trigger the same advanced search as a manual search.
        /// </summary>
        private void eq_search_jtequipsearch(object sender, EventArgs e)
        {
            PerformSearch();
        }
        private void cJTObjectLOV_jtribbonclicked(object sender, EventArgs e)
        {
            if (lov_grid != null)
            {
                // The item key is the event type, or the type and parameter joined by an
                // underscore; type "X" with parameter "Y" gives "X_Y". The cast assumes the args
                // are cJTEventArgs.
                if (((cJTEventArgs)e).EventParameter != null && ((cJTEventArgs)e).EventParameter.Length > 0)
                    lov_grid.ViewJTItem(((cJTEventArgs)e).EventType + "_" + ((cJTEventArgs)e).EventParameter);
                else
                    lov_grid.ViewJTItem(((cJTEventArgs)e).EventType);
            }
        }
        private void rgr_EditValueChanged(object sender, EventArgs e)
        {
            // Keeps the category in step in both places and reloads the combos for it.
            s_objcat = rgr.EditValue.ToString();
            eq_search.S_objcat = s_objcat;
            eq_search.SetCombos(rgr.EditValue.ToString());
        }
        /// <summary>
        /// The parameter hides the field of the same name. RESDELLOV and BESTLINELOV pass both type
        /// and parameter; BESTLOV and TOOLLOV pass only the type, so the parameter is ignored.
        /// Other types pass only the parameter as the list key and then refresh the ribbon with the
        /// first selected row.
        /// </summary>
        private void PopulateList(string s_LOVParam)
        {

            // populate the list showing
            //  All or selected wo.
            // Also set the selected node if on a wo node
            if (s_LOVType == "RESDELLOV")
                lov_grid.GetWorkOrders(s_LOVType, s_LOVParam);
            else if (s_LOVType == "BESTLINELOV")
                lov_grid.GetWorkOrders(s_LOVType, s_LOVParam);
            else if (s_LOVType == "BESTLOV" || s_LOVType == "TOOLLOV")
                lov_grid.GetWorkOrders(s_LOVType);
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
        /// Only ListSelectionChanged is forwarded. The args object is renamed in place to
        /// ActiveNodeChanged, so the ribbon receives the same instance with its new type.
        /// </summary>
        private void lov_grid_jtlistgridupdated(object sender, EventArgs e)
        {
            cJTEventArgs ev_args = (cJTEventArgs)e;
            if (ev_args.EventType == "ListSelectionChanged")
            {
                ev_args.EventType = "ActiveNodeChanged";
                UpdateRibbonToolbar(sender, e);
            }
        }
        /// <summary>
        /// The control's Tag holds a cControl whose ControlValidate text is a SQL template. The
        /// edit value replaces p_param_p with single quotes doubled, so O'Neil becomes O''Neil. The
        /// job field list replaces p_feltliste_p, and ReplaceSQLText then applies its own
        /// substitutions.
        /// </summary>
        private void mru_EditValueChanged(object sender, EventArgs e)
        {
            string s_ret = "OK";
            try
            {
                cJTMRUEdit jtmru = (cJTMRUEdit)sender;
                cControl ctrl_loc = (cControl)jtmru.Tag;

                string s_check = ctrl_loc.ControlValidate;

                s_check = s_check.Replace("p_param_p", jtmru.EditValue.ToString().Replace("'", "''"));
                s_check = s_check.Replace("p_feltliste_p", cJob.JobFields);
                s_check = cJTGetDataLists.ReplaceSQLText(de, s_check,"", cStartData.JTUser, "", null);

                DataSet ds = new DataSet();
                s_ret = de.GetDataSet(ds, ctrl_loc.FieldTable, s_check);
                // A non-OK status becomes a DatabaseException so that the catch below shows it to
                // the user.
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                if (ds.Tables.Count > 0)
                {
                    // Results are shown as "ORDERS", whatever the LOV type.
                    lov_grid.PopulateList("ORDERS", ds);
                    if (lov_grid.FirstSelectedRowNode != null)
                    {
                        UpdateRibbonToolbar(this, new cJTEventArgs("ActiveNodeChanged", lov_grid.FirstSelectedRowNode));
                    }
                }
            }
            catch (DatabaseException de)
            {
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception ge)
            {
                cUserMessage.ShowMessage(ge.Message);
            }
        }
        /// <summary>
        /// Known triggers map to fixed list keys, and ShowSparePartsEqRel reuses the constructor
        /// parameter. Any other trigger runs as a cJTEvent, and ev_jteventfinished handles its
        /// completion.
        /// </summary>
        private void pan_fieldpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
            string s_trigger = ((cJTEventArgs)e).EventType;

            if (s_trigger == "ShowAllWorkOrders")
                PopulateList("WO_SHOWALL"); // param,  radiobutton
            else if (s_trigger == "ShowMyWorkOrders")
                PopulateList("WO_SHOWMY");
            else if (s_trigger == "ShowMyWorkOrdersToday")
                PopulateList("WO_SHOWMYTODAY");
            else if (s_trigger == "ShowDepWorkOrders")
                PopulateList("WO_SHOWDEP");
            else if (s_trigger == "ShowAllSpareParts")
                PopulateList("ALL");
            else if (s_trigger == "ShowSparePartsMGT")
                PopulateList("MGT");
            else if (s_trigger == "ShowSparePartsBNG")
                PopulateList("BNG");
            else if (s_trigger == "ShowSparePartsAMB")
                PopulateList("AMB");
            else if (s_trigger == "ShowSparePartsEqRel")
                PopulateList(s_LOVParam); // param,  objid
            else
            {
                cJTEvent evt_component = new cJTEvent();
                evt_component.jteventfinished += new EventHandler(ev_jteventfinished);
                evt_component.PerformEvent(s_trigger);
            }

        }
        private void ev_jteventfinished(object sender, EventArgs e)
        {
            cJTEventArgs evt_args = (cJTEventArgs)e;
            // A finished event with no node leaves the list and addednode unchanged.
            if (evt_args.EventNode != null)
            {
                addednode = evt_args.EventNode;
                // The node created by the event is kept in addednode and then searched for by its
                // form code, so a newly added object shows up in the list. ctl_search is only
                // created when the user query returns rows and the type is not BESTLINELOV;
                // otherwise there is no search control to run against and the search is left out.
                if (ctl_search != null)
                {
                    ctl_search.PerformSimpleSearchFormCode(evt_args.EventNode.NodeCode);
                }
            }
        }

        /// <summary>
        /// Performs dialog ok - sets al_nodes and triggers an event or sets the dialogresult to Ok is no event method
        /// </summary>
        /// <param name="sender">Sending object</param>
        /// <param name="e">Event arg containing the reason for the dialog ok - return or double click</param>
        private void cJTObjectLOV_jtdialogenter(object sender, EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "Return") // The dialog will fire the Enter arg for KeyDown event but not for double click
            {
                // The Return path and the grid selection path store the nodes the same way and
                // then pick the same outcome, either the event or the dialog result.
                al_nodes = lov_grid.SelectedRowNodes;
                if (jtdialogok != null)
                {
                    jtdialogok.Invoke(sender, (EventArgs)e);
                }
                else
                    DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Wired for every type except SELECTWO and EXECUTEWO; unlike the Return path, it does not
        /// check the event type.
        /// </summary>
        private void lov_grid_jtlistgridselected(object sender, EventArgs e)
        {
            al_nodes = lov_grid.SelectedRowNodes;
            if (jtdialogok != null)
            {
                jtdialogok.Invoke(sender, (EventArgs)e);
            }
            else
                DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// An empty query from the field panel makes this a no-op, leaving the grid as it was. Each
        /// module entry adds its results into one shared DataSet passed by ref, and the first
        /// non-OK status stops the remaining modules.
        /// </summary>
        private void PerformSearch()
        {
            string s_ret = "OK";
            try
            {
                DataSet Search_DS = new DataSet();
                cDBSearch cs_afsearch = new cDBSearch();
                ArrayList al_query = pan_fieldpanel.BuildQuery();
                if (al_query.Count > 0)
                {
                    if (al_searchmodules != null && al_searchmodules.Count > 0)
                    {
                        for (int i = 0; i < al_searchmodules.Count; i++)
                        {
                            cObject.PanQuery uv = (cObject.PanQuery)al_searchmodules[i];

                            s_ret = cs_afsearch.JTAdvancedSearch(de, ref Search_DS, uv.fieldtype, al_query);
                            if (s_ret != "OK")
                                throw new DatabaseException(s_ret);
                        }
                    }
                    // With no parameter and more than one table, for example two tables from two
                    // modules, the grid uses the "cNodeTypes" view. Otherwise the parameter is the
                    // list key, and that key may be null.
                    if (Search_DS != null && Search_DS.Tables != null && Search_DS.Tables.Count > 1 && s_LOVParam == null)
                        lov_grid.PopulateList("cNodeTypes", Search_DS);
                    else
                        lov_grid.PopulateList(s_LOVParam, Search_DS);
                }
            }
            catch (DatabaseException de)
            {
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception ge)
            {
                cUserMessage.ShowMessage(ge.Message);
            }
        }
        /// <summary>
        /// Runs the same search as the equipment search event.
        /// </summary>
        private void btn_search_Click(object sender, EventArgs e)
        {
            PerformSearch();
        }

        private void ctl_search_jtsavedsearchadded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Search categories are mapped to grid view types: JH and JA both use VIEW_HISTU, F, JS
        /// and T have their own views, and any other code is used as the view type as is. A null
        /// result DataSet leaves the grid unchanged.
        /// </summary>
        private void ctl_search_jtperformsearch(object sender, EventArgs e)
        {

            cJTSearchEventArgs ev_args = (cJTSearchEventArgs)e;
            string s_searchcat = ev_args.SearchCat;
            string s_viewtype = s_searchcat;
            if (s_searchcat == "JH") // Job History
            {
                s_viewtype = "VIEW_HISTU";
            }
            else if (s_searchcat == "JA") // Job History from archive
            {
                s_viewtype = "VIEW_HISTU";
            }
            else if (s_searchcat == "F") // Defect 
            {
                s_viewtype = "VIEW_DEFECTS";
            }
            else if (s_searchcat == "JS") // Jobstandard 
            {
                s_viewtype = "VIEW_JS";
            }
            else if (s_searchcat == "T") // Tool 
            {
                s_viewtype = "VIEW_T160";
            }
            if (ev_args.SearchDS != null)
                lov_grid.PopulateList(s_viewtype, ev_args.SearchDS);
        }

        /// <summary>
        /// Disposes the component container, when present, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the form's font scaling and its 1263 by 708 client size are
        /// set.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1263, 708);
            this.Name = "cJTObjectLOV";
            this.ResumeLayout(false);
        }

    }
}
