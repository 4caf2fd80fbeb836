/*
 * Shows and edits one property record, held in the "pro" table, as a card control. The card has
 * two modes. Docked, it keeps only the node and shows a link that opens a full copy in a modal
 * ribbon window. Undocked, it builds a data object and a configured detail panel, takes the
 * panel's named detail grids and wires them in SetupGridControls. The grid handlers add rows to
 * the form's DataSet or raise cJTEvent events for related objects, then reload those lists through
 * the data object. SaveForm flushes every editor into the DataSet, validates and calls the data
 * object's Save. Per-user layouts are kept in bruker_xml, with their document ids cached in a
 * static table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows;
using System.Data;
using System.IO;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms.Integration;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraTab;

using FDVUserMessage;
using FDVLib;
using WelriLix;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using SeldaNex;

namespace QuadaNix
{
	/// <summary>
	/// Property card. In the undocked path the constructor sets dbval_object, and most handlers
	/// cast it to FDVSQL.Objektklasser.Eiendom. The first row of FormDataSet.Tables["pro"] is
	/// treated as the property being edited.
	/// </summary>
	public class EiendomUI : cForm, IISYPropertyForm
	{
        #region " -- Controls -- "
        /// <summary>
        /// Toolbar with Save and, for some customers, two extra items. It is created only in the
        /// undocked constructor, and its clicks go to det_tstr_ItemClicked.
        /// </summary>
        private cJTDevExToolStrip det_tstr;
		/// <summary>
		/// Host panel. In docked mode it holds the "Vis detaljer" link. In GenDetailView it
		/// receives either the layout control or the absolutely placed controls.
		/// </summary>
		private cJTPanelControl pan_main;
        /// <summary>
        /// Vertical property grid. Only GenDetailView creates it, so every use elsewhere checks it
        /// for null first.
        /// </summary>
        private ISYControls.ISYVerticalGrid vgrid;
        /// <summary>
        /// The detail grids below are assigned from pan_detpanel.ListGrids by control name in the
        /// constructor, or created in GenDetailView. Any of them stays null when the configuration
        /// has no such grid, which is why every use checks for null.
        /// </summary>
        private cJTDetailGridControl gridlease;
        private cJTDetailGridControl gridhendelser;
        private cJTDetailGridControl gridprobld;
        private cJTDetailGridControl gridproorg;
        private cJTDetailGridControl gridproground;
        private cJTDetailGridControl gridimg;
        private cJTDetailGridControl griddoc;
        private cJTDetailGridControl gridprotrans;
        private cJTDetailGridControl gridavtaler;
        private cJTDetailGridControl gridremark;
        /// <summary>
        /// Group named MATRIKKEL in the detail panel. It is passed to ProGroundGrid.GridRowChanged
        /// each time the grounds grid changes row.
        /// </summary>
        private cJTGroupControl matrgroup;
        /// <summary>
        /// Browser pane that either navigates to the property's Url or renders it as HTML text. It
        /// is created only in GenDetailView.
        /// </summary>
        private System.Windows.Forms.WebBrowser map;
        #endregion
		/// <summary>
		/// Static, so shared by every instance. It maps a layout type string to its bruker_xml
		/// document id, and FetchLayout also caches lookups that found no layout, so the table is
		/// not queried again for that type.
		/// </summary>
		private static Hashtable ht_currentlayoutid = new Hashtable();
        /// <summary>
        /// Maps objektledetekster.feltnavn to the label in the current language. GenDetailView
        /// reads it with the indexer, so each key used there must exist or a KeyNotFoundException
        /// is thrown.
        /// </summary>
        private Dictionary<string, string> texts;
        /// <summary>
        /// Layout control built only when GenDetailView takes its screenMode != 0 branch.
        /// SaveLayout and FetchLayout take a LayoutControl as a parameter rather than reading this
        /// field.
        /// </summary>
        private LayoutControl lc;
        /// <summary>
        /// Last read-only state applied by SetReadOnly. It lets repeated calls with the same value
        /// do nothing.
        /// </summary>
        private bool b_isreadonly;
        /// <summary>
        /// Node of the property shown in docked mode. It is set by the docked constructor and by
        /// UpdateForm when there is no data object, and read by lab_det_Click and ObjectUserPriv.
        /// </summary>
        private FDVSQL.cNodeType propnode;
        /// <summary>
        /// Component container. It is disposed in Dispose(bool) only when it was created by
        /// InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #region " -- Properties -- "
        /// <summary>
        /// ISYTitle
        /// Requirement for a class that is an IISYPropertyForm.
        /// </summary>
        /// <returns></returns>
        public string ISYTitle
        {
            // Title comes from the data object's ProName, so it needs dbval_object to have been
            // set by the undocked constructor.
            get{return ((FDVSQL.Objektklasser.Eiendom)dbval_object).ProName;}
        }

        /// <summary>
        /// Category
        /// Requirement for a class that is an IISYPropertyForm.
        /// </summary>
        /// <returns></returns>
        public string Category()
        {
            // Same category code used for the detail panel, the label query and the vertical grid.
            return "PRO";
        }
        #endregion

        #region " -- Private Subs -- "
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal: O'Hara
        /// becomes O''Hara. A null value becomes an empty string through Convert.ToString.
        /// </summary>
        private static string SqlEscape(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Configures each detail grid that exists and attaches this form's handlers to it. Most
        /// grids get HandleToolbarEvent = false together with a jttoolbarclicked handler here, so
        /// their toolbar actions end up in the methods below. The method runs after the grid fields
        /// are assigned and the grids' views exist.
        /// </summary>
        private void SetupGridControls()
        {
            if (gridprobld != null)
            {
                gridprobld.Name = "gridprobld";
                // Double-clicking a building's image cell picks or shows that building's picture
                // in Ongridprobld_jtimagedoubleclick.
                gridprobld.jtimagedoubleclick += new System.EventHandler(Ongridprobld_jtimagedoubleclick);

                (gridprobld.MainView as GridView).OptionsView.RowAutoHeight = true;
                gridprobld.ShowGridGroupPanel = false;
                gridprobld.HandleToolbarEvent = false;
                gridprobld.jttoolbarclicked += new System.EventHandler(Ongridprobld_jttoolbarclicked);
            }
            if (gridlease != null)
            {
                gridlease.Name = "gridlease";

                // Leases cannot be deleted from this grid. The grid's own double-click action is
                // replaced by ShowLealease, which opens the lease in a window.
                gridlease.HideToolbarItem("Delete");
                gridlease.RemoveDoubleClickEvent();
                gridlease.DoubleClick += gridlease_DoubleClick;

                gridlease.ShowGridGroupPanel = false;
                gridlease.HandleToolbarEvent = false;
                gridlease.jttoolbarclicked += new System.EventHandler(gridlease_jttoolbarclicked);
            }
            if (gridhendelser != null)
            {
                gridhendelser.Name = "gridhendelser";

                // Events are grouped by status and all groups are expanded, so every row shows
                // without opening groups.
                gridhendelser.GroupByColumn("status", DevExpress.XtraGrid.ColumnGroupInterval.Default, DevExpress.Data.ColumnSortOrder.Ascending);
                gridhendelser.ExpandAllRows();

                // Double-click opens the event itself through gridhendelser_DoubleClick instead of
                // the grid's default action.
                gridhendelser.RemoveDoubleClickEvent();
                gridhendelser.DoubleClick += new System.EventHandler(gridhendelser_DoubleClick);

                gridhendelser.HandleToolbarEvent = false;
                gridhendelser.HideToolbarItem("Delete");
                gridhendelser.jttoolbarclicked += new System.EventHandler(gridhendelser_jttoolbarclicked);
            }
            if (gridprotrans != null)
            {
                gridprotrans.Name = "gridprotrans";
                // Property transactions are grouped by status in the same way. A double-click
                // opens ProTransForm in a modal window.
                gridprotrans.GroupByColumn("status", DevExpress.XtraGrid.ColumnGroupInterval.Default, DevExpress.Data.ColumnSortOrder.Ascending);
                gridprotrans.RemoveDoubleClickEvent();
                gridprotrans.DoubleClick += new System.EventHandler(gridprotrans_DoubleClick);
                gridprotrans.HandleToolbarEvent = false;
                gridprotrans.HideToolbarItem("Delete");
                gridprotrans.jttoolbarclicked += new System.EventHandler(gridprotrans_jttoolbarclicked);
            }
            if (gridavtaler != null)
            {
                gridavtaler.Name = "gridavtaler";
                gridavtaler.RemoveDoubleClickEvent();
                gridavtaler.DoubleClick += new System.EventHandler(gridavtaler_DoubleClick);
                gridavtaler.HandleToolbarEvent = false;
                // Extra "NyAvtale" button. gridavtaler_jttoolbarclicked handles it by opening the
                // new-agreement dialog.
                gridavtaler.AddToolbarItem("NyAvtale", "Registrer ny avtale", "NewSmall");
                gridavtaler.jttoolbarclicked += new System.EventHandler(gridavtaler_jttoolbarclicked);
                (gridavtaler.MainView as GridView).CellValueChanging += new CellValueChangedEventHandler(gridavtaler_CellValueChanged);
                // The grid becomes read-only only when the user has neither update nor delete
                // privilege on "avtale". Either one keeps it editable.
                if (cStartData.CheckUpdatePriv("avtale") == false  && cStartData.CheckDeletePriv("avtale") == false)
                {
                    gridavtaler.SetReadOnly();
                }
            }
            if (gridproground != null)
            {
                gridproground.Name = "gridproground";
                gridproground.ShowGridGroupPanel = false;
                // The view is checked because the handler is attached to the GridView, not to the
                // control.
                if (gridproground.MainView!=null)
                {
                    (gridproground.MainView as GridView).CellValueChanged += new CellValueChangedEventHandler(gridproground_CellValueChanged);
                }
                gridproground.jtgridrowchanged +=new EventHandler(gridproground_jtgridrowchanged);
                gridproground.HandleToolbarEvent = false;
                // The "Get" item and a double-click both lead to GetProground.
                gridproground.AddToolbarItem("Get", "Vis detaljer", "PropSmall");
                gridproground.jttoolbarclicked +=new EventHandler(gridproground_jttoolbarclicked);
                gridproground.DoubleClick += new System.EventHandler(gridproground_DoubleClick);
            }
            if (griddoc != null)
            {
                griddoc.Name = "griddoc";
                (griddoc.MainView as GridView).OptionsView.RowAutoHeight = true;
                griddoc.jttoolbarclicked += new System.EventHandler(Ongriddoc_jttoolbarclicked);
                griddoc.ShowGridGroupPanel = false;
                griddoc.HandleToolbarEvent = false;
            }
            if (gridimg != null)
            {
                gridimg.Name = "gridimg";
                gridimg.jttoolbarclicked += new System.EventHandler(Ongridimg_jttoolbarclicked);
                gridimg.ShowGridGroupPanel = false;
                gridimg.HandleToolbarEvent = false;
            }
            if (gridremark != null)
            {
                gridremark.Name = "gridremark";
                // Multi-select lets the Delete action remove several remarks at once through
                // DeleteSelectedRows.
                gridremark.MultiSelect = true;
                gridremark.ShowGridGroupPanel = false;
                gridremark.HandleToolbarEvent = false;
                gridremark.jttoolbarclicked += new System.EventHandler(gridremark_jttoolbarclicked);
                gridremark.RemoveDoubleClickEvent();
            }
            if (gridproorg != null)
            {
                gridproorg.Name = "gridproorg";
                // New rows in the organisation grid get the property's code in
                // EiendomUI_InitNewRow.
                if (gridproorg.MainView!=null)
                {
                    (gridproorg.MainView as GridView).InitNewRow += new InitNewRowEventHandler(EiendomUI_InitNewRow);
                }
                gridproorg.ShowGridGroupPanel = false;
                gridproorg.HandleToolbarEvent = false;
                gridproorg.jttoolbarclicked += new System.EventHandler(gridproorg_jttoolbarclicked);
            }
        }

        /// <summary>
        /// Double-click on a ground row opens that ground, the same as the toolbar's "Get" item.
        /// </summary>
        void gridproground_DoubleClick(object sender, EventArgs e)
        {
            GetProground();
        }

        /// <summary>
        /// Reads the focused ground row and raises a "Get" event for a PROGROUND node whose code is
        /// the row's proground_code. When no row is focused there is no DataRow, and nothing
        /// happens.
        /// </summary>
        private void GetProground()
        {
            DataRow dr = (this.gridproground.MainView as ColumnView).GetDataRow((this.gridproground.MainView as ColumnView).FocusedRowHandle);
            if (dr != null)
            {
                cJTEvent ev = new cJTEvent();
                FDVSQL.cNodeType n = new FDVSQL.cNodeType();
                n.ObjectCategory = "PROGROUND";
                n.NodeCode = dr["proground_code"].ToString();
                ev.PerformEvent("Get", n);
            }
        }

        /// <summary>
        /// Builds an alternative card body: a vertical grid, a map, and framed grids for buildings,
        /// leases and events, plus grounds, remarks, documents and images. Labels come from the
        /// objektledetekster configuration table. screenMode is set to 1 here, so the LayoutControl
        /// branch runs and the tab-page blocks guarded by screenMode == 0 are skipped.
        /// </summary>
        private void GenDetailView(FDVSQL.cNodeType jtnode, string sevent, bool docked)
        {
            int screenMode = 1;

            DataTable vgridTexts = new DataTable();
            // Reads every PRO/STD label row from the configuration table whose name ends with
            // cStartData.KonfTableSuffix.
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(vgridTexts, "select feltnavn, ledetekst_no, ledetekst_en from objektledetekster" + FDVLib.cStartData.KonfTableSuffix + " where kategori = 'PRO' and variant = 'STD'");
            // The label column is picked by the language suffix, so with LangSuffix "no" it reads
            // ledetekst_no. ToDictionary throws if two rows share a feltnavn.
            texts = vgridTexts.AsEnumerable().Select(objektledetekster => new { feltnavn = objektledetekster.Field<string>("feltnavn"), ledetekst = objektledetekster.Field<string>("ledetekst_" + FDVLib.cStartData.LangSuffix) }).ToDictionary(k => k.feltnavn, v => v.ledetekst);

            int yOffset = 0;

            vgrid = new QuadaNix.ISYControls.ISYVerticalGrid("PRO");
            vgrid.Name = "vgrid";
            
            // The vertical grid binds to the "pro" table of FormDataSet.
            vgrid.SetDataSource(FormDataSet, "pro");
            vgrid.Location = new System.Drawing.Point(10, yOffset + 10);
            vgrid.Size = new System.Drawing.Size(450, 550);
            vgrid.jtimagedoubleclick += new System.EventHandler(this.Onvgrid_jtimagedoubleclick);

            map = new System.Windows.Forms.WebBrowser();
            map.Name = "map";
            map.Location = new System.Drawing.Point(10, yOffset + 570);
            map.Size = new System.Drawing.Size(450, 330);
            // A Url starting with "www" or "http" is loaded as an address. Any other value,
            // including an empty one, is rendered as HTML text in the browser.
            if (((FDVSQL.Objektklasser.Eiendom)dbval_object).Url.StartsWith("www") || ((FDVSQL.Objektklasser.Eiendom)dbval_object).Url.StartsWith("http"))
            {
                map.Url = new System.Uri(((FDVSQL.Objektklasser.Eiendom)dbval_object).Url);
            }
            else
            {
                map.DocumentText = ((FDVSQL.Objektklasser.Eiendom)dbval_object).Url;
            }

            // Local copy of FormDataSet, because the grid constructors take the DataSet by ref.
            DataSet ds = FormDataSet;

            DevExpress.XtraEditors.XtraUserControl pG1ctl = new DevExpress.XtraEditors.XtraUserControl();
            pG1ctl.Name = "gridctl5";
            // Each grid draws into its own XtraUserControl host. The host is docked to fill a
            // GroupControl, which supplies the titled frame.
            gridprobld = new cJTDetailGridControl(ref ds, "PROBLD", ref pG1ctl, null, false, true);
            pG1ctl.Dock = DockStyle.Fill;

            DevExpress.XtraEditors.GroupControl pGr10 = new DevExpress.XtraEditors.GroupControl();
            pGr10.Name = "grp_bld";
            pGr10.Size = new System.Drawing.Size(600, 300);
            pGr10.Location = new System.Drawing.Point(470, yOffset);
            // Label keys are looked up exactly as written, so each must exist in objektledetekster
            // for category PRO.
            pGr10.Text = texts["TAB_BLD"];
            pGr10.Controls.Add(pG1ctl);

            DevExpress.XtraEditors.XtraUserControl pG2ctl = new DevExpress.XtraEditors.XtraUserControl();
            pG2ctl.Name = "gridctl";
            gridlease = new cJTDetailGridControl(ref ds, "LEALEASEPRO", ref pG2ctl, null, false, true);
            pG2ctl.Dock = DockStyle.Fill;
            DevExpress.XtraEditors.GroupControl pGr11 = new DevExpress.XtraEditors.GroupControl();
            pGr11.Name = "grp_cust";
            pGr11.Size = new System.Drawing.Size(600, 250);
            pGr11.Location = new System.Drawing.Point(470, yOffset + 310);
            pGr11.Text = texts["TAB _LEALEASE"];
            pGr11.Controls.Add(pG2ctl);

            DevExpress.XtraEditors.XtraUserControl pG3ctl = new DevExpress.XtraEditors.XtraUserControl();
            pG3ctl.Name = "gridctl0";
            gridhendelser = new cJTDetailGridControl(ref ds, "PROHENDELSER", ref pG3ctl, null, false, true);
            pG3ctl.Dock = DockStyle.Fill;
            DevExpress.XtraEditors.GroupControl pGr12 = new DevExpress.XtraEditors.GroupControl();
            pGr12.Name = "grp_hend";
            pGr12.Size = new System.Drawing.Size(300, 560);
            pGr12.Location = new System.Drawing.Point(1080, yOffset);
            pGr12.Text = texts["TAB _HENDELSER"];
            pGr12.Controls.Add(pG3ctl);

            // Tab control for grounds, remarks, documents and images. Its pages are only added in
            // the screenMode == 0 case.
            cJTXtraTabControl pTabctl = new cJTXtraTabControl();
            pTabctl.Name = "tabctl";
            pTabctl.Size = new System.Drawing.Size(910, 330);
            pTabctl.Location = new System.Drawing.Point(470, yOffset + 570);
            DevExpress.XtraEditors.XtraUserControl pG4ctl = new DevExpress.XtraEditors.XtraUserControl();
            pG4ctl.Name = "gridctlgr";
            gridproground = new cJTDetailGridControl(ref ds, "PRO_PROGROUND", ref pG4ctl, null, false, true);
            pG4ctl.Dock = DockStyle.Fill;

            // With screenMode 1 this page is skipped, and the same host control is placed in the
            // layout tab group "Tag - grounds" instead.
            if (screenMode == 0)
            {
                cJTXtraTabPage pTab1 = new cJTXtraTabPage();
                pTab1.Name = "tab_para";
                pTab1.Text = texts["TAB_PROGROUND"];
                pTab1.Controls.Add(pG4ctl);
                pTabctl.TabPages.Add(pTab1);
            }

            DevExpress.XtraEditors.XtraUserControl pG5ctl = new DevExpress.XtraEditors.XtraUserControl();
            pG5ctl.Name = "gridctlremark";
            gridremark = new cJTDetailGridControl(ref ds, "REMARK", ref pG5ctl, null, false, true);
            pG5ctl.Dock = DockStyle.Fill;

            if (screenMode == 0)
            {
                cJTXtraTabPage pTab2 = new cJTXtraTabPage();
                pTab2.Name = "tab_para";
                pTab2.Text = texts["TAB_REMARK"];
                pTab2.Controls.Add(pG5ctl);
                pTabctl.TabPages.Add(pTab2);
            }

            DevExpress.XtraEditors.XtraUserControl pG6ctl = new DevExpress.XtraEditors.XtraUserControl();
            pG6ctl.Name = "gridctldoc";
            griddoc = new cJTDetailGridControl(ref ds, "DOCREL", ref pG6ctl, null, false, true);
            pG6ctl.Dock = DockStyle.Fill;

            if (screenMode == 0)
            {
                cJTXtraTabPage pTab3 = new cJTXtraTabPage();
                pTab3.Name = "tab_dok";
                pTab3.Text = texts["TAB_DOC"];
                pTab3.Controls.Add(pG6ctl);
                pTabctl.TabPages.Add(pTab3);
            }

            DevExpress.XtraEditors.XtraUserControl pG7ctl = new DevExpress.XtraEditors.XtraUserControl();
            pG7ctl.Name = "gridctlimg";
            gridimg = new cJTDetailGridControl(ref ds, "IMGREL_LAY", ref pG7ctl, null, false, true);
            pG7ctl.Dock = DockStyle.Fill;
            if (screenMode == 0)
            {
                cJTXtraTabPage pTab4 = new cJTXtraTabPage();
                pTab4.Name = "tab_img";
                pTab4.Text = texts["TAB_IMG"];
                pTab4.Controls.Add(pG7ctl);
                pTabctl.TabPages.Add(pTab4);
            }

            // The panel and toolbar are added to the form before SetupGridControls wires the newly
            // created grids.
            Controls.Add(pan_main);
            Controls.Add(det_tstr);

            SetupGridControls();

            // Builds a resizable layout. On the left, the property grid sits over the map. A
            // splitter divides it from the right side, where buildings sit over contracts, beside
            // events, with the tab group underneath. Splitters sit between each pair of
            // neighbours.
            if (screenMode != 0)
            {
                lc = new DevExpress.XtraLayout.LayoutControl();
                lc.Name = "RootControl";
                ((System.ComponentModel.ISupportInitialize)(lc)).BeginInit();
                lc.Dock = DockStyle.Fill;
                DevExpress.XtraLayout.LayoutControlGroup layG1 = new DevExpress.XtraLayout.LayoutControlGroup();
                layG1.Name = "LayoutGroup - main";
                layG1.BeginInit();
                layG1.TextVisible = false;
                layG1.GroupBordersVisible = false;

                DevExpress.XtraLayout.LayoutControlItem layPropData = new DevExpress.XtraLayout.LayoutControlItem();
                layPropData.Name = "Main property data";
                layPropData.Control = vgrid;
                layPropData.TextVisible = false;
                layPropData.MinSize = new System.Drawing.Size(100, 300);
                layPropData.Size = new System.Drawing.Size(450, 550);
                layPropData.SizeConstraintsType = SizeConstraintsType.Custom;

                DevExpress.XtraLayout.SplitterItem layPropData_Spl = new DevExpress.XtraLayout.SplitterItem();
                layPropData_Spl.Name = "Splitter property-building";
                layPropData_Spl.BeginInit();

                DevExpress.XtraLayout.LayoutControlItem layMapView = new DevExpress.XtraLayout.LayoutControlItem();
                layMapView.Name = "Map view";
                layMapView.Control = map;
                layMapView.TextVisible = false;
                layMapView.MinSize = new System.Drawing.Size(100, 100);
                layMapView.Size = new System.Drawing.Size(450, 330);
                layMapView.SizeConstraintsType = SizeConstraintsType.Custom;

                DevExpress.XtraLayout.SplitterItem layMapSpl = new DevExpress.XtraLayout.SplitterItem();
                layMapSpl.Name = "Splitter property-map";
                layMapSpl.BeginInit();

                DevExpress.XtraLayout.LayoutControlGroup layG4 = new DevExpress.XtraLayout.LayoutControlGroup();
                layG4.Name = "Layoutgroup - right";
                layG4.BeginInit();
                layG4.TextVisible = false;
                layG4.GroupBordersVisible = false;

                DevExpress.XtraLayout.LayoutControlGroup layG3 = new DevExpress.XtraLayout.LayoutControlGroup();
                layG3.Name = "Layoutgroup - Building - Event";
                layG3.BeginInit();
                layG3.TextVisible = false;
                layG3.GroupBordersVisible = false;

                DevExpress.XtraLayout.LayoutControlGroup layG2 = new DevExpress.XtraLayout.LayoutControlGroup();
                layG2.Name = "Layoutgroup - Building - Contract";
                layG2.BeginInit();
                layG2.TextVisible = false;
                layG2.GroupBordersVisible = false;

                DevExpress.XtraLayout.LayoutControlItem layBld = new DevExpress.XtraLayout.LayoutControlItem();
                layBld.Name = "Buildings";
                layBld.Control = pGr10;
                layBld.TextVisible = false;
                layBld.MinSize = new System.Drawing.Size(100, 80);
                layBld.Size = new System.Drawing.Size(600, 300);
                layBld.SizeConstraintsType = SizeConstraintsType.Custom;

                DevExpress.XtraLayout.SplitterItem layBld_Spl = new DevExpress.XtraLayout.SplitterItem();
                layBld_Spl.BeginInit();

                DevExpress.XtraLayout.LayoutControlItem layContract = new DevExpress.XtraLayout.LayoutControlItem();
                layContract.Name = "Contracts";
                layContract.Control = pGr11;
                layContract.TextVisible = false;
                layContract.MinSize = new System.Drawing.Size(100, 80);
                layContract.Size = new System.Drawing.Size(600, 250);
                layContract.SizeConstraintsType = SizeConstraintsType.Custom;

                DevExpress.XtraLayout.SplitterItem layCtr_Spl = new DevExpress.XtraLayout.SplitterItem();
                layCtr_Spl.Name = "Splitter - contract";
                layCtr_Spl.BeginInit();

                DevExpress.XtraLayout.LayoutControlItem layEvent = new DevExpress.XtraLayout.LayoutControlItem();
                layEvent.Name = "Events";
                layEvent.Control = pGr12;
                layEvent.TextVisible = false;
                layEvent.MinSize = new System.Drawing.Size(100, 80);
                layEvent.Size = new System.Drawing.Size(300, 560);
                layEvent.SizeConstraintsType = SizeConstraintsType.Custom;

                DevExpress.XtraLayout.SplitterItem layEvt_Spl = new DevExpress.XtraLayout.SplitterItem();
                layEvt_Spl.Name = "Splitter - event";
                layEvt_Spl.BeginInit();

                DevExpress.XtraLayout.TabbedControlGroup layG5 = new DevExpress.XtraLayout.TabbedControlGroup();
                layG5.BeginInit();
                layG5.Name = "lay_tab";

                DevExpress.XtraLayout.LayoutControlGroup layG6 = new DevExpress.XtraLayout.LayoutControlGroup();
                layG6.Name = "Tag - grounds";
                layG6.BeginInit();
                // Each tab page is a LayoutControlGroup whose Text is the tab caption. Its single
                // item hosts one grid control.
                layG6.Text = texts["TAB_PROGROUND"];
                layG6.GroupBordersVisible = false;

                DevExpress.XtraLayout.LayoutControlItem layTab1 = new DevExpress.XtraLayout.LayoutControlItem();
                layTab1.Name = "Grounds";
                layTab1.Control = pG4ctl;
                layTab1.TextVisible = false;
                layTab1.MinSize = new System.Drawing.Size(100, 80);
                layTab1.Size = new System.Drawing.Size(850, 400);
                layTab1.SizeConstraintsType = SizeConstraintsType.Custom;

                DevExpress.XtraLayout.LayoutControlGroup layG7 = new DevExpress.XtraLayout.LayoutControlGroup();
                layG7.Name = "Tab - documents";
                layG7.BeginInit();
                layG7.Text = texts["TAB_DOC"];
                layG7.GroupBordersVisible = false;

                DevExpress.XtraLayout.LayoutControlItem layTab2 = new DevExpress.XtraLayout.LayoutControlItem();
                layTab2.Name = "Documents";
                layTab2.Control = pG6ctl;
                layTab2.TextVisible = false;
                layTab2.MinSize = new System.Drawing.Size(100, 80);
                layTab2.Size = new System.Drawing.Size(850, 400);
                layTab2.SizeConstraintsType = SizeConstraintsType.Custom;

                DevExpress.XtraLayout.LayoutControlGroup layG8 = new DevExpress.XtraLayout.LayoutControlGroup();
                layG8.Name = "Tab - images";
                layG8.BeginInit();
                layG8.Text = texts["TAB_IMG"];
                layG8.GroupBordersVisible = false;

                DevExpress.XtraLayout.LayoutControlItem layTab3 = new DevExpress.XtraLayout.LayoutControlItem();
                layTab3.Name = "Images";
                layTab3.Control = pG7ctl;
                layTab3.TextVisible = false;
                layTab3.MinSize = new System.Drawing.Size(100, 80);
                layTab3.Size = new System.Drawing.Size(850, 400);
                layTab3.SizeConstraintsType = SizeConstraintsType.Custom;

                // Items are first added to their groups. The Move calls below then place each one
                // relative to a sibling that is already positioned.
                layG6.AddItem(layTab1);
                layG7.AddItem(layTab2);
                layG8.AddItem(layTab3);
                layG5.AddTabPage(layG6);
                layG5.AddTabPage(layG7);
                layG5.AddTabPage(layG8);
                layG2.AddItem(layBld);
                layG2.AddItem(layEvt_Spl);
                layG2.AddItem(layContract);
                layG3.AddGroup(layG2);
                layG3.AddItem(layBld_Spl);
                layG3.AddItem(layEvent);
                layG4.AddGroup(layG3);
                layG4.AddItem(layCtr_Spl);
                layG4.AddItem(layG5);
                layG1.AddItem(layPropData);
                layG1.AddItem(layPropData_Spl);
                layG1.AddItem(layMapView);
                lc.Root.AddGroup(layG1);
                lc.Root.AddItem(layMapSpl);
                lc.Root.AddGroup(layG4);
                // The splitter goes right of the left group and the right group goes right of the
                // splitter. On the left, the splitter goes under the property grid and the map
                // under that splitter.
                layMapSpl.Move(layG1, InsertType.Right);
                layG4.Move(layMapSpl, InsertType.Right);
                layPropData_Spl.Move(layPropData, InsertType.Bottom);
                layMapView.Move(layPropData_Spl, InsertType.Bottom);
                // On the right, the tab group goes below the buildings/events block with a
                // splitter between. Events go to the right of buildings/contracts, and contracts
                // go under buildings.
                layCtr_Spl.Move(layG3, InsertType.Bottom);
                layG5.Move(layCtr_Spl, InsertType.Bottom);
                layBld_Spl.Move(layG2, InsertType.Right);
                layEvent.Move(layBld_Spl, InsertType.Right);
                layEvt_Spl.Move(layBld, InsertType.Bottom);
                layContract.Move(layEvt_Spl, InsertType.Bottom);
                // The grounds tab is selected before EndInit, so it is the page shown first.
                layG5.SelectedTabPage = layG6;
                layG5.EndInit();
                layG6.EndInit();
                layG7.EndInit();
                layG8.EndInit();
                layEvt_Spl.EndInit();
                layCtr_Spl.EndInit();
                layBld_Spl.EndInit();
                layMapSpl.EndInit();
                layG2.EndInit();
                layG3.EndInit();
                layG4.EndInit();
                layPropData_Spl.EndInit();
                layG1.EndInit();
                ((System.ComponentModel.ISupportInitialize)(lc)).EndInit();

                pan_main.Controls.Add(lc);
            }
            else
            {
            // Fallback without a layout control: the controls keep the absolute Location and Size
            // values set above.
            pan_main.Controls.Add(vgrid);
            pan_main.Controls.Add(map);
            pan_main.Controls.Add(pGr10);
            pan_main.Controls.Add(pGr11);
            pan_main.Controls.Add(pGr12);
            pan_main.Controls.Add(pTabctl);
            }
        }

        /// <summary>
        /// Stamps each new organisation row with the current property's ProCode, then refreshes the
        /// view so the value shows at once.
        /// </summary>
        private void EiendomUI_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            (gridproorg.MainView as GridView).GetDataRow(e.RowHandle)["pro_code"] = ((FDVSQL.Objektklasser.Eiendom)dbval_object).ProCode;
            (gridproorg.MainView as GridView).RefreshData();
        }

		/// <summary>
		/// When a new property group is chosen, its sensitive_info flag is looked up in progroup.
		/// The SENSITIVE_INFO check box can only be switched on here: Checked || sensitiveInfo != 0
		/// keeps a ticked box ticked. A group with flag 1 ticks it, and a group with flag 0 leaves
		/// it as it was.
		/// </summary>
		private void ProgroupCodeOnEditValueChanging(object sender, ChangingEventArgs e)
		{
			int sensitiveInfo = FDVLib.HelpClasses.GetDBInt(string.Format("select sensitive_info from progroup where progroup_code = '{0}'", SqlEscape(e.NewValue)));

			foreach(cJTCheckEdit checkEdit in pan_detpanel.CheckEdits)
			{
				if(checkEdit.Name == "SENSITIVE_INFO")
				{
					// Only the first check box named SENSITIVE_INFO is updated, and the loop stops
					// there.
					checkEdit.Checked = checkEdit.Checked || sensitiveInfo != 0;
					break;
				}
			}
		}

		/// <summary>
		/// Builds a map URL from parameters and opens it with the system's default handler. The
		/// result is MapURLConstant + "&amp;" + MapURLVariable1 + "&amp;" + MapURLVariable2 with
		/// {0} replaced by ProCode. For example, constant "base?x=1", variable1 "y=2" and variable2
		/// "id={0}" with ProCode "P7" give "base?x=1&amp;y=2&amp;id=P7". Empty variables are left
		/// out.
		/// </summary>
		private void btnMapLookup_Click(object sender, EventArgs e)
		{
			string appAddress = cStartData.GetJTParameter("MapURLConstant");

			if(appAddress != null && !appAddress.Equals(""))
			{
				string address = appAddress;

				string variable1 = cStartData.GetJTParameter("MapURLVariable1");
				if(variable1 != null && !variable1.Equals(""))
				{
					address = address + "&" + variable1;
				}

	            string variable2 = cStartData.GetJTParameter("MapURLVariable2");
				if(variable2 != null && !variable2.Equals(""))
				{
                    address = address + "&" + string.Format(variable2, ((FDVSQL.Objektklasser.Eiendom)dbval_object).ProCode);
				}

				// A URL that Process.Start cannot open is reported to the user together with the
				// full address that was built.
				try
				{
					Process.Start(address);
				}
				catch(Exception)
				{
					cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("MapURLConstantIncorrect"), address), cJTApplicationText.GetUserMessage("ShowInMap"));
				}
			}
			else
			{
				// Without MapURLConstant nothing is opened, and the user is told the constant is
				// missing.
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MapURLConstantNotDefined"), cJTApplicationText.GetUserMessage("ShowInMap"));
			}
		}

		/// <summary>
		/// Event types are matched by prefix, so any "NewRel…" adds a blank row and any "Delete…"
		/// removes the selected rows. Both act on the view; the DataSet follows through binding.
		/// </summary>
		private void gridproorg_jttoolbarclicked(object sender, System.EventArgs e)
        {
			FDVSQL.cJTEventArgs ja = (FDVSQL.cJTEventArgs) e;
            if (ja.EventType.StartsWith("NewRel"))
            {
                (gridproorg.MainView as GridView).AddNewRow();
            }
            else if (ja.EventType.StartsWith("Delete"))
            {
                (gridproorg.MainView as GridView).DeleteSelectedRows();
            }
        }
        /// <summary>
        /// Handles three toolbar actions on the agreement grid, and each requires update privilege
        /// on "avtale". Without it an Exception("NoPrivilegies") is thrown to whoever raised the
        /// toolbar event.
        /// </summary>
        private void gridavtaler_jttoolbarclicked(object sender, System.EventArgs e)
        {
			FDVSQL.cJTEventArgs ja = (FDVSQL.cJTEventArgs) e;
            if (ja.EventType.StartsWith("NewRel"))
            {
                if (FDVLib.cStartData.CheckUpdatePriv("avtale") == true)
                {
                    // A new link row gets its id from the MVNDCONTSBLD sequence and the pro_code
                    // of the first "pro" row. Revision is "0", and fsmodule and mvndcon_code are
                    // empty for the user to pick in the grid.
                    DataRow dr = FormDataSet.Tables["mvndcontsbld"].NewRow();
                    dr["mvndcontsbld_id"] = FDVLib.HelpClasses.NextSequenceId("MVNDCONTSBLD__MVNDCONTSBLD_ID");
                    dr["fsmodule"] = "";
                    DataRow drplan = FormDataSet.Tables["pro"].Rows[0];
                    dr["pro_code"] = drplan["pro_code"];
                    dr["revision"] = "0";
                    dr["mvndcon_code"] = "";
                    FormDataSet.Tables["mvndcontsbld"].Rows.Add(dr);
                }
                else
                {
                    throw new Exception("NoPrivilegies");
                }
            }
            else if (ja.EventType.StartsWith("NyAvtale"))
            {
                if (FDVLib.cStartData.CheckUpdatePriv("avtale") == true)
                {
                    cJTEvent ev = new cJTEvent();
                    ev.ShowDialog = true;
                    ArrayList args = new ArrayList();
                    DataRow drP = FormDataSet.Tables["pro"].Rows[0];
                    FDVSQL.cNodeType n = new FDVSQL.cNodeType(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, drP, drP.Table.TableName);
                    args.Add(n);
                    ev.PerformEvent("New_MVNDCON", args);
                    string newObjId = drP["pro_code"].ToString();
                    ((FDVSQL.Objektklasser.Eiendom)dbval_object).GetAvtaler(newObjId, true);
                }
                else
                {
                    throw new Exception("NoPrivilegies");
                }
            }
            else if (ja.EventType.StartsWith("Delete"))
            {
                if (FDVLib.cStartData.CheckUpdatePriv("avtale") == true)
                {
                    int[] selectedRows = (gridavtaler.MainView as GridView).GetSelectedRows();
                    if (selectedRows != null && selectedRows.Length > 0)
                    {
                        // Rows are deleted from the last selected handle to the first. A deleted
                        // row leaves the view, so the handles still to be processed stay valid.
                        for (int i = selectedRows.Length - 1; i >= 0; --i)
                        {
                            (gridavtaler.MainView as GridView).GetDataRow(selectedRows[i]).Delete();
                        }
                    }
                }
                else
                {
                    throw new Exception("NoPrivilegies");
                }
            }
        }

        /// <summary>
        /// Opens the selected agreement. Its node code joins three columns with "-&gt;": code "A1",
        /// revision "0" and module "M" give "A1-&gt;0-&gt;M".
        /// </summary>
        private void gridavtaler_DoubleClick(object sender, EventArgs e)
        {
            DataRow dr = gridavtaler.FirstSelectedRowNode != null ? gridavtaler.FirstSelectedRowNode.NodeRow : null;
            if (dr != null)
            {
                FDVSQL.cNodeType n = new FDVSQL.cNodeType();
                n.ObjectCategory = "MVNDCON";
                n.NodeCode = dr["mvndcon_code"].ToString() + "->" + dr["revision"].ToString() + "->" + dr["fsmodule"].ToString();
                cJTEvent ev = new cJTEvent();
                ev.PerformEvent("Get", n);
            }
        }

        /// <summary>
        /// Keeps the agreement row consistent while a cell is edited. A new fsmodule clears
        /// mvndcon_code and avtalenavn, because a code belongs to one module. A new mvndcon_code
        /// fetches its description from mvndcon for the row's module.
        /// </summary>
        private void gridavtaler_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            GridView grd = sender as GridView;
            if (grd != null)
            {
                DataRow dr = (gridavtaler.MainView as GridView).GetDataRow(e.RowHandle);
                if (dr != null)
                {
                    if(e.Column.FieldName.Equals("fsmodule"))
                    {
                        if (e.Value != null)
                        {
                            dr["fsmodule"] = e.Value.ToString();
                        }
                        else
                        {
                            dr["fsmodule"] = "";
                        }
                        (grd as ColumnView).SetRowCellValue(e.RowHandle, "mvndcon_code", "");
                        dr["mvndcon_code"] = "";
                        dr["avtalenavn"] = "";
                    }
                    else if(e.Column.FieldName.Equals("mvndcon_code"))
                    {
                        if (e.Value != null)
                        {
                            dr["mvndcon_code"] = e.Value.ToString();
                            DataTable dt = new DataTable();
                            string sret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(dt, "select description from mvndcon where fsmodule = '" + SqlEscape(dr["fsmodule"]) + "' and mvndcon_code = '" + SqlEscape(e.Value) + "' order by 1");
                            // The name is filled only when the query succeeds and finds a row.
                            // Otherwise the code is kept and avtalenavn keeps its previous value.
                            if (sret == "OK" && dt.Rows.Count > 0)
                            {
                                dr["mvndcon_code"] = e.Value.ToString();
                                dr["avtalenavn"] = dt.Rows[0][0].ToString();
                            }
                        }
                        else
                        {
                            dr["mvndcon_code"] = "";
                            dr["avtalenavn"] = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the grounds grid and the MATRIKKEL group to ProGroundGrid each time the focused
        /// ground row changes.
        /// </summary>
        private void gridproground_jtgridrowchanged(object sender, EventArgs e)
        {
            ProGroundGrid.GridRowChanged(this.gridproground, this.matrgroup); 
        }

        /// <summary>
        /// Only a non-null change of proground_code, compared case-insensitively, is passed to
        /// ProGroundGrid together with this property's code.
        /// </summary>
        private void gridproground_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName.ToLower() == "proground_code")
            {
                if (e.Value != null)
                {
                    ProGroundGrid.CellValueChangedProperty(this.gridproground, e.Value.ToString(), ((FDVSQL.Objektklasser.Eiendom)dbval_object).ProCode);
                }
            }
        }

        /// <summary>
        /// "NewRel" appends an empty proproground row, and "Delete" removes the selected rows.
        /// "Get" opens the focused ground through GetProground.
        /// </summary>
        private void gridproground_jttoolbarclicked(object sender, System.EventArgs e)
        {
            FDVSQL.cJTEventArgs ja = (FDVSQL.cJTEventArgs)e;
            if (ja.EventType.StartsWith("NewRel"))
            {
                DataRow dr = FormDataSet.Tables["proproground"].NewRow();
                FormDataSet.Tables["proproground"].Rows.Add(dr);
            }
            else if (ja.EventType.StartsWith("Delete"))
            {
                (gridproground.MainView as ColumnView).DeleteSelectedRows();
            }
            else if (ja.EventType.StartsWith("Get"))
            {
                GetProground();
            }
        }

        /// <summary>
        /// Same add/delete pattern for remarks. New remark rows are empty and left for the grid to
        /// fill in.
        /// </summary>
        private void gridremark_jttoolbarclicked(object sender, System.EventArgs e)
        {
            FDVSQL.cJTEventArgs ja = (FDVSQL.cJTEventArgs)e;
            if (ja.EventType.StartsWith("NewRel"))
            {
                DataRow dr = FormDataSet.Tables["remark"].NewRow();
                FormDataSet.Tables["remark"].Rows.Add(dr);
            }
            else if (ja.EventType.StartsWith("Delete"))
            {
                (gridremark.MainView as ColumnView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Opens the modal New_History dialog for this property, then reloads the events using the
        /// objid column of the "pro" row. Other toolbar event types are ignored.
        /// </summary>
        private void gridhendelser_jttoolbarclicked(object sender, System.EventArgs e)
        {
			FDVSQL.cJTEventArgs ja = (FDVSQL.cJTEventArgs) e;
            if (ja.EventType.StartsWith("NewRel"))
            {
                cJTEvent ev = new cJTEvent();
                ev.ShowDialog = true;
                ArrayList args = new ArrayList();
                DataRow dr = FormDataSet.Tables["pro"].Rows[0];
                FDVSQL.cNodeType n = new FDVSQL.cNodeType(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, dr, dr.Table.TableName);
                args.Add(n);
                ev.PerformEvent("New_History", args);
                string newObjId = dr["objid"].ToString();
                ((FDVSQL.Objektklasser.Eiendom)dbval_object).GetEvents(newObjId, true);
            }
        }
        /// <summary>
        /// Opens the modal New_PROTRANS dialog for this property, then reloads its transactions by
        /// ProCode.
        /// </summary>
        private void gridprotrans_jttoolbarclicked(object sender, System.EventArgs e)
        {
            FDVSQL.cJTEventArgs ja = (FDVSQL.cJTEventArgs)e;
            if (ja.EventType.StartsWith("NewRel"))
            {
                cJTEvent ev = new cJTEvent();
                ev.ShowDialog = true;
                ArrayList args = new ArrayList();
                DataRow dr = FormDataSet.Tables["pro"].Rows[0];
                FDVSQL.cNodeType n = new FDVSQL.cNodeType(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, dr, dr.Table.TableName);
                args.Add(n);
                ev.PerformEvent("New_PROTRANS", args);
                string newObjId = ((FDVSQL.Objektklasser.Eiendom)dbval_object).ProCode;
                ((FDVSQL.Objektklasser.Eiendom)dbval_object).GetTransactions(newObjId, true);
            }
        }


        /// <summary>
        /// Double-click on a building's image cell. If the building has no image, the user picks
        /// exactly one media object. Its image_id is stored on the row together with a half-size
        /// JPEG thumbnail, and the building's image is updated in the database. If the building
        /// already has an image, that image is shown instead.
        /// </summary>
        private void Ongridprobld_jtimagedoubleclick(object sender, System.EventArgs e)
        {
            DataRow dr = gridprobld.FirstSelectedRowNode.NodeRow;
            if (dr != null)
            {
                if(dr["image_id"].ToString().Length == 0)
                {
                    ArrayList nods = cWinFunctions.ShowLOV(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "", "JTMediaS");
                    // A pick is used only when exactly one object comes back, so a cancel or a
                    // multi-selection does nothing.
                    if(nods != null && nods.Count == 1)
                    {
                        FDVSQL.cNodeType nd = (FDVSQL.cNodeType)nods[0];
                        if(nd != null)
                        {
                            int imgid = 0;
                            string sret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetInteger("select image_id from t110dok_dokument where objectid = " + nd.NodeCode, ref imgid);
                            if(sret != "OK")
                            {
                                throw new CommonLibraries.DatabaseManager.DatabaseException(sret);
                            }						
                            dr["image_id"] = imgid;
                            Image ThumbIcon;
                            Image img = cImages.GetThbForListFromDB(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, imgid.ToString());

                            int w = img.Width;
                            int h = img.Height;
                            // Thumbnail at half the source size, truncated: a 201x150 source gives
                            // 100x75.
                            int loadWidth = (int)(w*0.5);
                            int loadHeight = (int)(h*0.5);
                            Bitmap bitmap = new Bitmap(loadWidth, loadHeight);
                            Graphics gr = Graphics.FromImage(bitmap);
                            gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            gr.DrawImage(img, 0, 0, loadWidth, loadHeight);
                            gr.Dispose();
                            ThumbIcon = bitmap;

                            MemoryStream ms = new MemoryStream(); 
                            ThumbIcon.Save(ms,System.Drawing.Imaging.ImageFormat.Jpeg); 
                            dr["image"] = ms.ToArray();
                            // The row edit is ended and the grid editor posted, so the new image
                            // shows and counts as a change before the building record is updated.
                            dr.EndEdit();
                            this.gridprobld.MainView.CloseEditor();
                            this.gridprobld.MainView.UpdateCurrentRow();

                            FDVSQL.Objektklasser.Bygning.UpdateBuildingImage(imgid.ToString(), dr["probld_code"].ToString());
                        }
                    }
                }
                else
                {
                    // Finds the document whose image_id matches. The picture is then shown either
                    // with the Windows viewer by image id or with cShowPicture by document
                    // objectid, depending on ShowWindowsPictureViewer.
                    string sdokid = "0";
                    string simageid = dr["image_id"].ToString();
                    sdokid = "";
                    int docobjid = 0;
                    if(simageid != null && simageid.Length > 0)
                    {
                        string sret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetInteger("select objectid from t110dok_dokument where image_id = " + simageid, ref docobjid);
                        if(sret != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(sret);
                        }
                    }
                    sdokid = docobjid.ToString();
                    if(sdokid != null && sdokid.Length > 0)
                    {
                        if(cStartData.ShowWindowsPictureViewer)
                        {
                            cShowDocument.ShowImage(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, Convert.ToInt32(simageid));
                        }
                        else
                        {
                            cShowPicture frmShowPicture = null;
                            frmShowPicture = new cShowPicture(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, sdokid);	
                            if(frmShowPicture != null)
                            {
                                frmShowPicture.ShowDialog();
                            }
                            frmShowPicture.Dispose();
                            frmShowPicture = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the selected event. Rows with status_k "B" or "F" are opened with category "JS",
        /// and every other status with "J".
        /// </summary>
        private void gridhendelser_DoubleClick(object sender, EventArgs e)
        {
            DataRow dr = gridhendelser.FirstSelectedRowNode.NodeRow;
            if (dr != null)
            {
                FDVSQL.cNodeType n = new FDVSQL.cNodeType();
                n.NodeCode = dr["objectid"].ToString();
                if(dr["status_k"].ToString() == "B" || dr["status_k"].ToString() == "F")
                {
                    n.ObjectCategory = "JS";
                }
                else
                {
                    n.ObjectCategory = "J";
                }
                cJTEvent ev = new cJTEvent();
                ev.PerformEvent("Get", n);
            }
        }

        /// <summary>
        /// Opens the selected transaction in ProTransForm inside a modal ribbon window titled with
        /// its beskrivelse. The wait form is closed in finally before ShowDialog. An error while
        /// building the form is shown as a message, and the window is still opened, possibly empty.
        /// </summary>
        private void gridprotrans_DoubleClick(object sender, EventArgs e)
        {
            DataRow dr = gridprotrans.FirstSelectedRowNode != null ? gridprotrans.FirstSelectedRowNode.NodeRow : null;
            if (dr != null)
            {
                cJTRibbonFormWindow frmAttributesPane = new cJTRibbonFormWindow();
                frmAttributesPane.InitializeRibbonForm("LOVSTD");
                JTWaitForm wf = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
                FDVSQL.cNodeType Node = null;
                try
                {
                    wf.Show();
                    wf.Refresh();
                    Node = new FDVSQL.cNodeType();
                    Node.NodeCode = dr["protrans_id"].ToString();
                    Node.ObjectCategory = "PROTRANS";
                    cForm DockControl = null;
                    DockControl = new QuadaNix.Egenskapsbilder.ProTransForm(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, Node, "PROTRANS", "Get");
                    if (DockControl != null)
                    {
                        DockControl.Dock = System.Windows.Forms.DockStyle.Fill;
                        frmAttributesPane.Size = new System.Drawing.Size(1600, 1200);
                        frmAttributesPane.ClientSize = new System.Drawing.Size(1000, 800);
                        frmAttributesPane.Text = dr["beskrivelse"].ToString();
                        frmAttributesPane.Controls.Add(DockControl);
                        frmAttributesPane.AddRibbon();
                        // On closing, frm_FormClosing asks the embedded form's Close whether
                        // unsaved changes allow the window to close.
                        frmAttributesPane.FormClosing += new System.Windows.Forms.FormClosingEventHandler(frm_FormClosing);
                    }
                }
                catch (Exception ex)
                {
                    cUserMessage.ShowMessage(ex.Message);
                }
                finally
                {
                    wf.Close();
                }
                frmAttributesPane.ShowDialog();
            }
        }

        private void gridlease_DoubleClick(object sender, EventArgs e)
        {
            ShowLealease();
        }

        /// <summary>
        /// Opens the first selected lease in a modal ribbon window sized 20 pixels larger than the
        /// lease control. After the window closes, the control's Close is called, which can offer
        /// to save its changes.
        /// </summary>
        private void ShowLealease()
        {
            if (this.gridlease.FirstSelectedRowNode != null)
            {
                DataRow dr = gridlease.FirstSelectedRowNode.NodeRow;
                if (dr != null)
                {
                    FDVSQL.cNodeType ld = new FDVSQL.cNodeType();
                    ld.NodeCode = dr["lealease_id"].ToString();
                    cJTRibbonFormWindow frmAttributesPane = new cJTRibbonFormWindow();
                    frmAttributesPane.InitializeRibbonForm("LOVSTD");
                    DevExpress.XtraEditors.XtraUserControl DockControl = new LeiekontraktUI(ld, "Get", false);
                    DockControl.Dock = System.Windows.Forms.DockStyle.Fill;
                    frmAttributesPane.Size = new System.Drawing.Size(DockControl.Width + 20, DockControl.Height + 20);
                    frmAttributesPane.ClientSize = new System.Drawing.Size(DockControl.Width + 20, DockControl.Height + 20);
                    frmAttributesPane.Text = dr["lease_ident"].ToString() + " " + dr["description"].ToString();
                    frmAttributesPane.Controls.Add(DockControl);
                    frmAttributesPane.AddRibbon();
                    frmAttributesPane.ShowDialog();

                    ((LeiekontraktUI)DockControl).Close();
                }
            }
        }

        /// <summary>
        /// Document relations. "NewRel_Doc", "NewRel_DocLink" and "NewRel_DocTemplate" create new
        /// documents, which needs update privilege on "dokument". "NewRel_DocFromDB" picks existing
        /// ones, which needs select privilege. Each resulting node becomes an objekt_rel_tekst_d
        /// row linking the property (kode_1) to the document (kode_2) with reltype PRO_DOC.
        /// </summary>
        private void Ongriddoc_jttoolbarclicked(object sender, System.EventArgs e)
        {
            FDVSQL.cJTEventArgs ja = (FDVSQL.cJTEventArgs) e;
            if(ja.EventType.StartsWith("NewRel"))
            {
                ArrayList devs = null;
                if(ja.EventType == "NewRel_Doc" 
                    || ja.EventType == "NewRel_DocLink" 
                    || ja.EventType == "NewRel_DocTemplate")
                {
                    if (cStartData.CheckUpdatePriv("dokument") == true)
                    {
                        cJTSaveDocObject sd = new cJTSaveDocObject(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
                        int dok_id = 0;
                        // Substring(7) drops the "NewRel_" prefix, so "NewRel_DocLink" passes
                        // "DocLink" as the kind of document to create.
                        string sret = sd.SaveNewDocObject("STD", 0, ref dok_id, "DOCUMENT", ja.EventType.Substring(7));
                        if (sret != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(sret);
                        }
                        devs = sd.SavedDocObjects;
                        // cJTSaveDocObject stores on this handler's cDBConn, another session:
                        // committed there, the card reads the new documents.
                        ((JTDBConn.cDBConn)CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler).Commit();
                    }
                    else
                    {
                        throw new Exception("NoPrivilegies");
                    }
                }
                else if(ja.EventType == "NewRel_DocFromDB")
                {
                    if (cStartData.CheckSelectPriv("dokument") == true)
                    {
                        devs = cWinFunctions.ShowLOV(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "", "JTDocS");
                    }
                    else
                    {
                        throw new Exception("NoPrivilegies");
                    }
                }
                if(devs != null && devs.Count > 0)
                {
                    for(int i = 0; i < devs.Count; i++)
                    {
                        // Items that are not FDVSQL.cNodeType are cast through WELDEBEX.cNodeType.
                        // An item of neither type throws InvalidCastException.
                        FDVSQL.cNodeType nod = devs[i] as FDVSQL.cNodeType ?? (FDVSQL.cNodeType)(WELDEBEX.cNodeType)devs[i];
                        if(nod != null)
                        {
                            DataTable dt = new DataTable();
                            DataRow dr = FormDataSet.Tables["objekt_rel_tekst_d"].NewRow();
                            string sret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(dt, "select doc_id, dok_ref, rev, dok_tittel, dok_type, dok_filnavn from t110dok_dokument where objectid = " + nod.NodeCode);
                            if (sret != "OK")
                            {
                                throw new CommonLibraries.DatabaseManager.DatabaseException(sret);
                            }
                            dr["kode_2"] = nod.NodeCode;
                            dr["kode_1"] = ((FDVSQL.Objektklasser.Eiendom)dbval_object).ProCode;
                            dr["reltype"] = "PRO_DOC";
                            // Document columns are copied only when t110dok_dokument has a row for
                            // the objectid. Otherwise the relation row is added with only the
                            // codes and reltype.
                            if(dt.Rows.Count > 0)
                            {
                                dr["doc_id"] = dt.Rows[0]["doc_id"];
                                dr["dok_ref"] = dt.Rows[0]["dok_ref"];
                                dr["rev"] = dt.Rows[0]["rev"];
                                dr["dok_tittel"] = dt.Rows[0]["dok_tittel"];
                                dr["dok_type"] = dt.Rows[0]["dok_type"];
                                dr["dok_filnavn"] = dt.Rows[0]["dok_filnavn"];
                                // The icon is chosen from the file name's type and stored as PNG
                                // bytes. Documents without a file name get no icon.
                                if(dt.Rows[0]["dok_filnavn"].ToString().Length > 0)
                                {
                                    Image img = cFDVImageRes.GetJTImage(cFunctions.GetDocumentFileIcon(dt.Rows[0]["dok_filnavn"].ToString(), false));
                                    MemoryStream ms = new MemoryStream();
                                    img.Save(ms, ImageFormat.Png);
                                    dr["icon"] = ms.ToArray();
                                }
                            }
                            FormDataSet.Tables["objekt_rel_tekst_d"].Rows.Add(dr);
                        }
                    }
                }
            }
            else if(ja.EventType == "Delete")
            {
                (griddoc.MainView as ColumnView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Image relations. "NewRel_Image" creates new media objects, which needs update privilege
        /// on "media". "NewRel_ImageFromDB" picks existing ones. Each node becomes an
        /// objekt_rel_tekst_i row with reltype PRO_IMAGE, its image_id and thumbnail bytes. If
        /// creating the objects does not return "OK", no rows are added and no message is shown.
        /// </summary>
        private void Ongridimg_jttoolbarclicked(object sender, System.EventArgs e)
        {
            FDVSQL.cJTEventArgs ja = (FDVSQL.cJTEventArgs) e;
            if(ja.EventType.StartsWith("NewRel"))
            {
                ArrayList devs = null;
                if(ja.EventType == "NewRel_Image")
                {
                    if (cStartData.CheckUpdatePriv("media") == true)
                    {
                        cJTSaveDocObject sd = new cJTSaveDocObject(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
                        int dok_id = 0;
                        if (sd.SaveNewDocObject(cStartData.DefaultMetatype, 0, ref dok_id, "IMAGE", "Image") == "OK")
                        {
                            devs = sd.SavedDocObjects;
                            // As for documents: committed on the handler's cDBConn, the card reads the new images.
                            ((JTDBConn.cDBConn)CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler).Commit();
                        }
                    }
                    else
                    {
                        throw new Exception("NoPrivilegies");
                    }
                }
                else if(ja.EventType == "NewRel_ImageFromDB")
                {
                    if (cStartData.CheckSelectPriv("media") == true)
                    {
                        devs = cWinFunctions.ShowLOV(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "", "MDB");
                    }
                    else
                    {
                        throw new Exception("NoPrivilegies");
                    }
                }
                if(devs != null && devs.Count > 0)
                {
                    for(int i = 0; i < devs.Count; i++)
                    {
                        FDVSQL.cNodeType nod = devs[i] as FDVSQL.cNodeType ?? (FDVSQL.cNodeType)(WELDEBEX.cNodeType)devs[i];
                        if(nod != null)
                        {
                            DataRow dr = FormDataSet.Tables["objekt_rel_tekst_i"].NewRow();
                            int imgid = 0;
                            string sret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetInteger("select image_id from t110dok_dokument where objectid = " + nod.NodeCode, ref imgid);
                            if (sret != "OK")
                            {
                                throw new CommonLibraries.DatabaseManager.DatabaseException(sret);
                            }
                            dr["kode_2"] = nod.NodeCode;
                            dr["kode_1"] = ((FDVSQL.Objektklasser.Eiendom)dbval_object).ProCode;
                            dr["reltype"] = "PRO_IMAGE";
                            dr["image_id"] = imgid;
                            dr["image"] = cImages.GetThumbnailToByte(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, imgid.ToString(), out sret);
                            FormDataSet.Tables["objekt_rel_tekst_i"].Rows.Add(dr);
                        }
                    }
                }
            }
            else if(ja.EventType == "Delete")
            {
                (gridimg.MainView as ColumnView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// "NewRel" opens the modal New_PROBLD dialog and then reloads buildings by ProCode.
        /// "Delete" removes only the first selected building through DeleteEBAObject, and reloads
        /// the list only when that returns true.
        /// </summary>
        private void Ongridprobld_jttoolbarclicked(object sender, System.EventArgs e)
        {
            FDVSQL.cJTEventArgs ja = (FDVSQL.cJTEventArgs) e;
            if (ja.EventType.StartsWith("NewRel"))
            {
                cJTEvent ev = new cJTEvent();
                ev.ShowDialog = true;
                ArrayList args = new ArrayList();
                DataRow dr = FormDataSet.Tables["pro"].Rows[0];
                FDVSQL.cNodeType n = new FDVSQL.cNodeType(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, dr, dr.Table.TableName);
                args.Add(n);
                ev.PerformEvent("New_PROBLD", args);
                string newObjId = ((FDVSQL.Objektklasser.Eiendom)dbval_object).ProCode;
                ((FDVSQL.Objektklasser.Eiendom)dbval_object).GetBuildings(newObjId, true);
            }
            else if (ja.EventType.StartsWith("Delete"))
            {
                if (this.gridprobld.FirstSelectedRowNode != null)
                {
                    if (FDVSQL.Objektklasser.Eiendom.DeleteEBAObject(this.gridprobld.FirstSelectedRowNode))
                    {
                        ((FDVSQL.Objektklasser.Eiendom)dbval_object).GetBuildings(((FDVSQL.Objektklasser.Eiendom)dbval_object).ProCode, true);
                    }
                }
            }
        }

        /// <summary>
        /// Same pick-or-show logic as the building image, applied to the property's own image_id on
        /// the first "pro" row. After a pick, the data object's UpdateImage runs and the vertical
        /// grid, if present, posts its editor so the new image shows.
        /// </summary>
        private void Onvgrid_jtimagedoubleclick(object sender, System.EventArgs e)
        {
            if(FormDataSet.Tables["pro"].Rows[0]["image_id"].ToString().Length == 0)
            {
                ArrayList nods = cWinFunctions.ShowLOV(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "", "JTMediaS");
                if(nods != null && nods.Count == 1)
                {
                    FDVSQL.cNodeType nd = (FDVSQL.cNodeType)nods[0];
                    if(nd != null)
                    {
                        int imgid = 0;
                        string sret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetInteger("select image_id from t110dok_dokument where objectid = " + nd.NodeCode, ref imgid);
                        if(sret != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(sret);
                        }						
                        // The id is written to the row and the edit ended before UpdateImage, so
                        // UpdateImage sees the new value.
                        FormDataSet.Tables["pro"].Rows[0]["image_id"] = imgid;
                        FormDataSet.Tables["pro"].Rows[0].EndEdit();
                        ((FDVSQL.Objektklasser.Eiendom)dbval_object).UpdateImage();
                        if(vgrid != null)
                        {
                            vgrid.VerticalGridControl.CloseEditor();
                            vgrid.VerticalGridControl.UpdateFocusedRecord();
                        }
                       
                    }
                }
            }
            else
            {
                string sdokid = "0";
                string simageid = FormDataSet.Tables["pro"].Rows[0]["image_id"].ToString();
                sdokid = "";
                int docobjid = 0;
                if(simageid != null && simageid.Length > 0)
                {
                    string sret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetInteger("select objectid from t110dok_dokument where image_id = " + simageid, ref docobjid);
                    if(sret != "OK")
                    {
                        throw new CommonLibraries.DatabaseManager.DatabaseException(sret);
                    }
                }
                sdokid = docobjid.ToString();
                if(sdokid != null && sdokid.Length > 0)
                {
                    if(cStartData.ShowWindowsPictureViewer)
                    {
                        cShowDocument.ShowImage(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, Convert.ToInt32(simageid));
                    }
                    else
                    {
                        cShowPicture frmShowPicture = null;
                        frmShowPicture = new cShowPicture(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, sdokid);	
                        if(frmShowPicture != null)
                        {
                            frmShowPicture.ShowDialog();
                        }
                        frmShowPicture.Dispose();
                        frmShowPicture = null;
                    }
                }
            }
        }

        /// <summary>
        /// "New_LEALEASE…" opens the modal new-lease dialog for this property and reloads its
        /// contracts. "Get…" opens the selected lease.
        /// </summary>
        private void gridlease_jttoolbarclicked(object sender, System.EventArgs e)
        {
            FDVSQL.cJTEventArgs ja = (FDVSQL.cJTEventArgs) e;
            if(ja.EventType.StartsWith("New_LEALEASE"))
            {
                cJTEvent ev = new cJTEvent();
                ev.ShowDialog = true;
                ArrayList args = new ArrayList();
                DataRow dr = FormDataSet.Tables["pro"].Rows[0];
                FDVSQL.cNodeType n = new FDVSQL.cNodeType(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, dr, dr.Table.TableName);
                args.Add(n);
                ev.PerformEvent("New_LEALEASE", args);
                string newObjId = ((FDVSQL.Objektklasser.Eiendom)dbval_object).ProCode;
                ((FDVSQL.Objektklasser.Eiendom)dbval_object).GetContracts(newObjId, true);
            }
            else if(ja.EventType.StartsWith("Get"))
            {
                ShowLealease();
            }
        }

        /// <summary>
        /// Dispatches on the toolbar item's Tag string. "Edit" re-raises a "Get" event for this
        /// property with NodeEvent "Edit". An item with a null Tag would throw at ToString.
        /// </summary>
        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            string nodetag = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();
            if(nodetag == "Save")
            {
                SaveForm();
            }
			else if(nodetag == "DecisionMemo")
			{
				DecisionMemo();
			}
			else if(nodetag == "RentCalculation")
			{
				RentCalculation();
			}
            else if(nodetag == "Edit")
            {
                cJTEvent ev = new cJTEvent();
                FDVSQL.cNodeType n = new FDVSQL.cNodeType();
                n.NodeCode = ((FDVSQL.Objektklasser.Eiendom)dbval_object).ProCode;
                n.NodeEvent = "Edit";
                n.ObjectCategory = "PRO";
                System.Collections.ArrayList args = new ArrayList();
                args.Add(n);
                ev.PerformEvent("Get", args);
            }
        }

        /// <summary>
        /// Context-menu action on the detail panel's thumbnail: the user picks one media object and
        /// it becomes the property's image. It is written only when the "pro" table has exactly one
        /// row. The id is stored as a string, and the panel's picture is refreshed. Errors are
        /// shown as messages and not rethrown.
        /// </summary>
        private void mnu_image_Click(object sender, EventArgs e)
        {
            string sret = "OK";
            try
            {
                ArrayList nods = cWinFunctions.ShowLOV(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "", "JTMediaS");
                if(nods != null && nods.Count == 1)
                {
                    FDVSQL.cNodeType nd = (FDVSQL.cNodeType)nods[0];
                    if(nd != null)
                    {
                        int imgid = 0;
                        sret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetInteger("select image_id from t110dok_dokument where objectid = " + nd.NodeCode, ref imgid);
                        if(sret != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(sret);
                        }						
                        if(dbval_object.DSObject.Tables["pro"] != null && dbval_object.DSObject.Tables["pro"].Rows.Count == 1)
                        {
                            dbval_object.DSObject.Tables["pro"].Rows[0]["image_id"] = imgid.ToString();
                            pan_detpanel.UpdatePicture(imgid.ToString());						
                        }
                    }
                }
            }
            catch(CommonLibraries.DatabaseManager.DatabaseException dex)
            {
                cUserMessage.ShowMessage(dex.DatabaseMessage);
            }
            catch(Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Stores the layout for s_laytype as XML. With a cached id above 0, the existing
        /// bruker_xml blob is overwritten. Otherwise a new document is inserted, tagged with the
        /// layout type and the current user, and its id is cached. An empty serialization stores
        /// nothing.
        /// </summary>
        public static void SaveLayout(string s_laytype, LayoutControl lc)
        {
            if(lc != null)
            {
                MemoryStream ms = new MemoryStream();
                int nid = 0;
                lc.SaveLayoutToStream(ms);
                if(ms.Length > 0)
                {
                    int layid = -1;
                    if(EiendomUI.ht_currentlayoutid.ContainsKey(s_laytype))
                    {
                        layid = (int)EiendomUI.ht_currentlayoutid[s_laytype];
                    }
                    if(layid > 0)
                    {
                        cDBDoc.UpdateBlobText(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ms, layid, "BRUKER_XML", "DOCUMENT", "xml");
                    }
                    else
                    {
                        cDBDoc.InsertUserXML(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref nid, ms, "xml", "");
                        if(nid != 0)
                        {
                            FDVLib.HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = '" + SqlEscape(s_laytype) + "', brukerid = '" + SqlEscape(FDVLib.cStartData.JTUser) + "' where document = " + nid.ToString());
                            layid = nid;
                            EiendomUI.ht_currentlayoutid[s_laytype] = nid;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the current user's layout for s_laytype. The document id comes from the static
        /// cache, or else from bruker_xml. The looked-up id is cached even when it is not above 0,
        /// so the table is queried at most once per type. The layout is restored only for an id
        /// above 0 whose blob is not empty.
        /// </summary>
        public static void FetchLayout(string s_laytype, LayoutControl lc)
        {
            MemoryStream ms = new MemoryStream();
            int n_doc = -1;
            if(EiendomUI.ht_currentlayoutid.ContainsKey(s_laytype))
            {
                n_doc = (int)EiendomUI.ht_currentlayoutid[s_laytype];
            }
            else
            {
                n_doc = FDVLib.HelpClasses.GetDBInt("select document from bruker_xml where layouttype = '" + SqlEscape(s_laytype) + "' and brukerid = '" + SqlEscape(FDVLib.cStartData.JTUser) + "'");
                if(!EiendomUI.ht_currentlayoutid.ContainsKey(s_laytype))
                {
                    EiendomUI.ht_currentlayoutid.Add(s_laytype, n_doc);
                }
            }
            if (n_doc > 0)
            {
                cDBDoc.GetTextFromDB(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ms, n_doc, "BRUKER_XML");
                if (ms.Length > 0)
                {
                    // Rewinds the stream so RestoreLayoutFromStream reads from the start of the
                    // loaded text.
                    ms.Position = 0;
                    lc.RestoreLayoutFromStream(ms);
                }
            }
        }
        /// <summary>
        /// Programmatically post any physical editor, grid or header data changes into the binding manager.
        /// This is useful when an edited value needs to be validated in some way outside of explicit validation (e.g. leaving a grid in a detail with a button).
        /// </summary>
        protected bool PostFormDataSet()
        {
            // The return value comes only from the detail panel's PostDataChanges. It is false
            // when there is no panel.
            string tabname = "";
			bool retval = false;

	        // Outside controls data binding (e.g gridcontrols)
			if(pan_detpanel != null)
			{
				retval = pan_detpanel.PostDataChanges();
			}

			// All data except data in grids and some controls
	        for(int i = 0 ; i < FormDataSet.Tables.Count ; i++)
	        {
				tabname = FormDataSet.Tables[i].TableName.ToString();
				// Ends the pending edit of each table's binding, so values typed in bound controls
				// reach the DataSet before HasChanges or Save is checked.
				this.BindingContext[FormDataSet, tabname].EndCurrentEdit();
	        }

			return retval;

        }

        /// <summary>
        /// Returns whether the caller may go on. Yes saves and returns SaveForm's result, No
        /// returns true with the changes still in the DataSet, and Cancel returns false. With no
        /// pending changes it returns true without asking.
        /// </summary>
        public bool SaveFormChanges()
        {
			bool retval = true;

			// This little bit posts/closes editors/updates current row in all grids on form before "changes" check
			if (vgrid != null)
			{
				vgrid.VerticalGridControl.CloseEditor();
				vgrid.VerticalGridControl.UpdateFocusedRecord();
			}

			PostFormDataSet();

            if (FormDataSet.HasChanges() == true)
            {
                string response = "Yes";
                response = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
                if (response== "Yes")
                {
                    retval = SaveForm();
                }
                else if (response== "Cancel")
                {
                    retval = false;
                }
            }
			return retval;
        }

        /// <summary>
        /// Save order: form validation, the agreement-grid content check, posting bound controls,
        /// the export-field check, closing every grid editor, and finally the data object's Save.
        /// Any failure shows a message and returns false. ValidateForExport shows its own message
        /// before the early return.
        /// </summary>
        public bool SaveForm()
        {
            try
            {
                string sret = ValidateForm("Save");
                if (sret != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(sret);
                }

                // The docked card holds only its node (no data object): nothing of its own to check or save.
                sret = dbval_object == null ? "OK" : FDVSQL.Objektklasser.Avtale.GridHasCorrectContent(FormDataSet, "mvndcontsbld", ((FDVSQL.Objektklasser.Eiendom)dbval_object).ProCode);
                if (sret != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(sret);
                }

                if (dbval_object != null)
                {
                    PostFormDataSet();

					if(!ValidateForExport()) return false;

					if (vgrid != null)
					{
						vgrid.VerticalGridControl.CloseEditor();
						vgrid.VerticalGridControl.UpdateFocusedRecord();
					}
                    if (gridlease != null)
                    {
                        gridlease.MainView.CloseEditor();
                        gridlease.MainView.UpdateCurrentRow();
                    }
                    if (gridhendelser != null)
                    {
                        gridhendelser.MainView.CloseEditor();
                        gridhendelser.MainView.UpdateCurrentRow();
                    }
                    if (gridprobld != null)
                    {
                        gridprobld.MainView.CloseEditor();
                        gridprobld.MainView.UpdateCurrentRow();
                    }
                    if (gridproground != null)
                    {
                        gridproground.MainView.CloseEditor();
                        gridproground.MainView.UpdateCurrentRow();
                    }
                    if (gridremark != null)
                    {
                        gridremark.MainView.CloseEditor();
                        gridremark.MainView.UpdateCurrentRow();
                    }
                    if (gridimg != null)
                    {
                        gridimg.MainView.CloseEditor();
                        gridimg.MainView.UpdateCurrentRow();
                    }
                    if (griddoc != null)
                    {
                        griddoc.MainView.CloseEditor();
                        griddoc.MainView.UpdateCurrentRow();
                    }
                    if (gridproorg != null)
                    {
                        gridproorg.MainView.CloseEditor();
                        gridproorg.MainView.UpdateCurrentRow();                        
                    }

                    // Every editor was closed above, so the data object saves values the user
                    // typed but had not yet committed.
                    sret = ((FDVSQL.cObject)((FDVSQL.Objektklasser.Eiendom)dbval_object)).Save();
                    if (sret != "OK")
                    {
                        throw new CommonLibraries.DatabaseManager.DatabaseException(sret);
                    }
                    return true;
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dex)
            {
                cUserMessage.ShowMessage(dex.DatabaseMessage);
                return false;
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
                return false;
            }
            // Reached only when dbval_object is null, as in the docked card, where there is
            // nothing to save.
            return true;
        }

		/// <summary>
		/// Opens the file named by the RentCalculation parameter with its default application,
		/// unless the file is missing or already open; in those cases the user gets a message. The
		/// method returns true in every case, including errors, which are shown as messages.
		/// </summary>
		public bool RentCalculation()
		{
			try
			{
				string calcFile = cStartData.GetJTParameter("RentCalculation");
				if(calcFile != null)
				{
					if(System.IO.File.Exists(calcFile))
					{
						if(cFunctions.ReturnIsFileOpen(calcFile) == false)
						{
							Process rntcalc = new Process();
							rntcalc.StartInfo.FileName = calcFile;
							rntcalc.Start();
						}
						else
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("FILEISOPEN"), cJTApplicationText.GetUserMessage("RentCalculation"));
						}
					}
					else
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("FILENOTFOUND"), cJTApplicationText.GetUserMessage("RentCalculation"));
					}
				}
			}
			catch (Exception rca)
			{
				cUserMessage.ShowMessage(rca.Message, cJTApplicationText.GetUserMessage("RentCalculation"));
			}

			return true;
		}

		/// <summary>
		/// Same pattern as RentCalculation for the file named by the DecisionMemo parameter. It
		/// always returns true.
		/// </summary>
		public bool DecisionMemo()
		{
			try
			{
				string decFile = cStartData.GetJTParameter("DecisionMemo");
				if(decFile != null)
				{
					if(System.IO.File.Exists(decFile))
					{
						if(cFunctions.ReturnIsFileOpen(decFile) == false)
						{
							Process decmem = new Process();
							decmem.StartInfo.FileName = decFile;
							decmem.Start();
						}
						else
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("FILEISOPEN"), cJTApplicationText.GetUserMessage("DecisionMemo"));
						}
					}
					else
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("FILENOTFOUND"), cJTApplicationText.GetUserMessage("DecisionMemo"));
					}
				}
			}
			catch (Exception decex)
			{
				cUserMessage.ShowMessage(decex.Message, cJTApplicationText.GetUserMessage("DecisionMemo"));
			}

			return true;
		}

		/// <summary>
		/// Check before save if the fields required for export are filled
		/// </summary>
		/// <returns></returns>
		private bool ValidateForExport()
		{
			// The check runs only when the CheckPropertyStatusForExportFields parameter is on and
			// the property's status has include_in_export set.
			if(!cStartData.GetJTParameterBool("CheckPropertyStatusForExportFields")) return true;
			// Reads the first "pro" row, so it needs the loaded property row.
			string propertyStatusCode = dbval_object.DSObject.Tables["pro"].Rows[0]["property_status_code"].ToString();
			if(!PropertyStatusCodeIsMarkedForExport(propertyStatusCode)) return true;

			DataRow dr = dbval_object.DSObject.Tables["pro"].Rows[0];
			// Fields are checked in a fixed order, and the first blank one stops the check with
			// its own message. For example, a filled progroup_code with a blank name reports the
			// missing name and returns false, and the later fields are not checked.
			if(string.IsNullOrWhiteSpace(dr["progroup_code"].ToString()))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportablePropertyProGroup"), cStartData.JTAppMainName);
				return false;
			}
			if(string.IsNullOrWhiteSpace(dr["name"].ToString()))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportablePropertyName"), cStartData.JTAppMainName);
				return false;
			}
			if(string.IsNullOrWhiteSpace(dr["ecoorg_code"].ToString()))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportablePropertyEcoOrg"), cStartData.JTAppMainName);
				return false;
			}
			if(string.IsNullOrWhiteSpace(dr["person_code"].ToString()))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportablePropertyCustomPr"), cStartData.JTAppMainName);
				return false;
			}
			if(string.IsNullOrWhiteSpace(dr["ecoserv_code"].ToString()))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportablePropertyEcoserv"), cStartData.JTAppMainName);
				return false;
			}
			if(string.IsNullOrWhiteSpace(dr["property_status_code"].ToString()))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportablePropertyStatus"), cStartData.JTAppMainName);
				return false;
			}
			if(string.IsNullOrWhiteSpace(dr["address_1"].ToString()))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportablePropertyAdress"), cStartData.JTAppMainName);
				return false;
			}
			if(string.IsNullOrWhiteSpace(dr["prozip_code"].ToString()))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportablePropertyZip"), cStartData.JTAppMainName);
				return false;
			}
			if(string.IsNullOrWhiteSpace(dr["custom_region_code"].ToString()))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportablePropertyCustomRg"), cStartData.JTAppMainName);
				return false;
			}
			return true;
		}

		private bool PropertyStatusCodeIsMarkedForExport(string propertyStatusCode)
		{
			// A status counts as exported when include_in_export is nonzero.
			return FDVLib.HelpClasses.GetDBInt(string.Format("select include_in_export from property_status where property_status_code = '{0}'", SqlEscape(propertyStatusCode))) != 0;
		}

        /// <summary>
        /// Acts only when there is a data object and the requested state differs from the last one
        /// applied. Only vgrid, when it exists, is switched.
        /// </summary>
        public void SetReadOnly(bool b_ro)
        {
            if (dbval_object != null)
            {
                if (b_isreadonly != b_ro)
                {
                    if (vgrid != null)
                    {
                        vgrid.SetReadOnly(b_ro);
                    }
                    b_isreadonly = b_ro;
                }
            }
        }

        /// <summary>
        /// Switches the card to another property. First it offers to save, and a Cancel leaves the
        /// current property loaded. Then the dataset is cleared and the new node's data loaded, and
        /// the map is refreshed with the same address-or-HTML rule as in GenDetailView. A null node
        /// leaves the dataset cleared.
        /// </summary>
        public void UpdateForm(FDVSQL.cNodeType jtnode)
        {
            if(dbval_object != null)
            {
                if (SaveFormChanges() == false)
                {
                    return;
                }
                ((FDVSQL.Objektklasser.Eiendom)dbval_object).ClearDataset();
                if(jtnode != null)
                {
                    ((FDVSQL.Objektklasser.Eiendom)dbval_object).GetData(jtnode.NodeCode);
                    if (map != null)
                    {
                        if (((FDVSQL.Objektklasser.Eiendom)dbval_object).Url.StartsWith("www") || ((FDVSQL.Objektklasser.Eiendom)dbval_object).Url.StartsWith("http"))
                        {
                            map.Url = new System.Uri(((FDVSQL.Objektklasser.Eiendom)dbval_object).Url);
                        }
                        else
                        {
                            map.DocumentText = ((FDVSQL.Objektklasser.Eiendom)dbval_object).Url;
                        }
                    }
                }
            }
            else
            {
                // The docked card keeps only its node: "Vis detaljer" opens the new one.
                propnode = jtnode;
            }
        }


        /// <summary>
        /// Returning false keeps the hosting window open, as frm_FormClosing shows. The docked card
        /// has no data and always returns true.
        /// </summary>
        public bool Close()
        {
            if(dbval_object != null)
            {
                return SaveFormChanges();
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The full card reports its data object's privileges. The docked card loads the pro row
        /// for its node and checks privileges for "EBA"/"pro". It returns an empty string when
        /// there is no node or no matching row.
        /// </summary>
        public string ObjectUserPriv()
        {
            if (dbval_object != null)
            {
                return ((FDVSQL.cObject)((FDVSQL.Objektklasser.Eiendom)dbval_object)).ObjectPrivilegies;
            }
            else if (propnode != null)
            {
                DataTable dt = FDVLib.HelpClasses.GetDataTable("select * from pro where pro_code = '" + SqlEscape(propnode.NodeCode) + "'");
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    return FDVLib.HelpClasses.CheckValidPrivilegies("EBA", "pro", dr, null);
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Docked summary: a fill-docked panel with a single "Vis detaljer" link that opens the
        /// full card.
        /// </summary>
        private void LagOppsummering(FDVSQL.cNodeType jtnode)
        {
            pan_main = new cJTPanelControl();
            pan_main.Dock = System.Windows.Forms.DockStyle.Fill;
            pan_main.Name = "pan_main";

            cJTLinkLabel but = new cJTLinkLabel();
            but.Location = new System.Drawing.Point(10, 10);
            but.Text = "Vis detaljer";
            but.Click += new EventHandler(lab_det_Click);
            pan_main.Controls.Add(but);

            Controls.Add(pan_main);
        }

        /// <summary>
        /// Opens a full, undocked card for propnode in a modal ribbon window 20 by 50 pixels larger
        /// than the card. Closing goes through frm_FormClosing, so unsaved changes in the full card
        /// can stop the window from closing.
        /// </summary>
        private void lab_det_Click(object sender, EventArgs e)
        {
            EiendomUI eui = new EiendomUI(propnode,"Get",false);

            cJTRibbonFormWindow frmAttributesPane = new cJTRibbonFormWindow();
            frmAttributesPane.InitializeRibbonForm("LOVSTD");
            
            eui.Dock = System.Windows.Forms.DockStyle.Fill;
            frmAttributesPane.Size = new System.Drawing.Size(eui.Width + 20, eui.Height + 50);
            frmAttributesPane.ClientSize = new System.Drawing.Size(eui.Width + 20, eui.Height + 50);
            if(propnode != null)
            {
                frmAttributesPane.Text = propnode.NodeName;
            }
            frmAttributesPane.Controls.Add(eui);
            frmAttributesPane.AddRibbon();
            frmAttributesPane.FormClosing += new System.Windows.Forms.FormClosingEventHandler(frm_FormClosing);
            frmAttributesPane.ShowDialog();
        }
        
        /// <summary>
        /// Expects the window's first control to implement IISYPropertyForm, as the embedded cards
        /// here do. Its Close returning false cancels the closing.
        /// </summary>
        private void frm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            cJTRibbonFormWindow frm = (cJTRibbonFormWindow)sender;
            if (frm.Controls.Count > 0)
            {
                if (((IISYPropertyForm)frm.Controls[0]).Close() == false)
                {
                    e.Cancel = true;
                }
            }
        }
        #endregion

        #region " -- Public Subs -- "

        /// <summary>
        /// With docked true, only the node is kept and the summary link is shown. Otherwise the
        /// data object and the configured detail panel are built, and the panel's named controls
        /// are found and wired. In both modes the loaded data and privileges are then checked.
        /// </summary>
        public EiendomUI (FDVSQL.cNodeType jtnode, string sevent, bool docked)
		{
            if(docked)
            {
                propnode = jtnode;
                LagOppsummering(jtnode);
            }
            else
            {
                InitializeComponent();

                pan_main = new cJTPanelControl();
                pan_main.Dock = System.Windows.Forms.DockStyle.Fill;
                pan_main.Name = "pan_main";
                // Toolbar in "MANUAL" mode for the node. Its Save item leads to SaveForm through
                // det_tstr_ItemClicked.
                det_tstr = new cJTDevExToolStrip(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "MANUAL", "Get", jtnode);
                det_tstr.Name = "det_tstr";
                det_tstr.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), cJTApplicationText.GetUserMessage("ToolTipSaveForm"), "SaveSmall");

				// The two extra toolbar items are added only when CustomerID equals "3503".
				if(cStartData.CustomerID == "3503")
				{
					det_tstr.AddToolbarItem("RentCalculation", cJTApplicationText.GetUserMessage("RentCalculation"), cJTApplicationText.GetUserMessage("RentCalculation"), "ExcelDocumentNewSmall");
					det_tstr.AddToolbarItem("DecisionMemo", cJTApplicationText.GetUserMessage("DecisionMemo"), cJTApplicationText.GetUserMessage("DecisionMemo"), "WordDocumentNewSmall");
				}

				det_tstr.ItemClicked += new System.EventHandler(det_tstr_ItemClicked);

                det_tstr.Dock = System.Windows.Forms.DockStyle.Top;

                dbval_object = new FDVSQL.Objektklasser.Eiendom(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, jtnode, sevent);

                // The detail panel is built from the PRO/STD configuration, bound to the data
                // object, and docked to fill the card.
                pan_detpanel = new cDetPanel(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, null, dbval_object, "PRO", "STD", null, "pro");
                if(pan_detpanel.THB != null)
                {
                    // The thumbnail gets a context menu whose item lets the user connect an image
                    // through mnu_image_Click.
                    ContextMenu mnu = new ContextMenu();
                    MenuItem mnu_img = new MenuItem();
                    mnu_img.Text = cJTApplicationText.GetUserMessage("CONNIMAGE");
                    mnu_img.Click += new EventHandler(mnu_image_Click);
                    mnu_img.Index = 0;
                    mnu.MenuItems.Add(0, mnu_img);
                    pan_detpanel.THB.ContextMenu = mnu;
                }
                pan_detpanel.Dock = System.Windows.Forms.DockStyle.Fill;
                Controls.Add(pan_detpanel);

                Controls.Add(det_tstr);

                // The panel is bound to the data object's DataSet before the picture is set from
                // the first "pro" row, when one exists.
                pan_detpanel.UpdatePanelBinding(dbval_object.DSObject);
                if(dbval_object.DSObject.Tables["pro"].Rows.Count > 0)
                {
                    pan_detpanel.UpdatePicture(dbval_object.DSObject.Tables["pro"].Rows[0]["image_id"].ToString());
                }

				foreach(cJTCheckEdit checkEdit in pan_detpanel.CheckEdits)
				{
					if(checkEdit.Name == "SENSITIVE_INFO")
					{
						// Only administrators can change SENSITIVE_INFO by hand. For other users,
						// ProgroupCodeOnEditValueChanging can still switch it on.
						checkEdit.ReadOnly = !cStartData.CheckIfAdmin();
						break;
					}
				}

				foreach(cJTLookUpEdit lookupEdit in pan_detpanel.LookupEdits)
				{
					if(lookupEdit.Name == "PROGROUP_CODE")
					{
						lookupEdit.EditValueChanging += new ChangingEventHandler(ProgroupCodeOnEditValueChanging);
						break;
					}
				}

                if(pan_detpanel.ListGrids.Count > 0)
                {
                    for(int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
						// Grids are matched by control name, ignoring case. DOC_U and IMAGE_U feed
						// the document and image grids, and MVNDCONTSBLD feeds the agreement grid.
						if(((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROBLD")
                        {
                            gridprobld = (cJTDetailGridControl)(pan_detpanel.ListGrids[i]);
                        }
						else if(((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "LEALEASEPRO")
                        {
                            gridlease = (cJTDetailGridControl)(pan_detpanel.ListGrids[i]);
                        }
						else if(((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROHENDELSER")
                        {
                            gridhendelser = (cJTDetailGridControl)(pan_detpanel.ListGrids[i]);
                        }
						else if(((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "MVNDCONTSBLD")
                        {
                            gridavtaler = (cJTDetailGridControl)(pan_detpanel.ListGrids[i]);
                        }
						else if(((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PRO_PROGROUND")
						{
                            gridproground = (cJTDetailGridControl)(pan_detpanel.ListGrids[i]);
						}
						else if(((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "REMARK")
						{
                            gridremark = (cJTDetailGridControl)(pan_detpanel.ListGrids[i]);
						}
						else if(((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "DOC_U")
                        {
                            griddoc = (cJTDetailGridControl)(pan_detpanel.ListGrids[i]);
                        }
						else if(((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "IMAGE_U")
                        {
                            gridimg = (cJTDetailGridControl)(pan_detpanel.ListGrids[i]);
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROORG")
                        {
                            gridproorg = (cJTDetailGridControl)(pan_detpanel.ListGrids[i]);
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROTRANS")
                        {
                            gridprotrans = (cJTDetailGridControl)(pan_detpanel.ListGrids[i]);
                        }
                    }
                }

				for(int i = 0; i < pan_detpanel.Buttons.Count; i++)
				{
					// Each button named MAP_LOOKUP gets a world icon on its right and opens the
					// map URL on click.
					if(((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "MAP_LOOKUP")
					{
						cJTButton mapBtn = (cJTButton)pan_detpanel.Buttons[i];
						mapBtn.Image = cFDVImageRes.GetJTImage("WorldSmall");
						mapBtn.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
						mapBtn.Click += new System.EventHandler(this.btnMapLookup_Click);
					}
				}

				for(int i = 0; i < pan_detpanel.Groups.Count; i++)
				{
					if(((Control)pan_detpanel.Groups[i]).Name == "MATRIKKEL")
					{
						matrgroup = (cJTGroupControl)pan_detpanel.Groups[i];
					}
				}

                // Wiring must follow the grid lookup above, because SetupGridControls skips any
                // grid field that is still null.
                SetupGridControls();

                // The card takes the work area size reported by the detail panel.
                Size = new System.Drawing.Size(pan_detpanel.WorkWidth, pan_detpanel.WorkHeight);

                ClientSize = new System.Drawing.Size(pan_detpanel.WorkWidth, pan_detpanel.WorkHeight);
            }
            if(dbval_object != null)
            {
                if(dbval_object.DSObject.Tables["pro"] != null)
                {
                    // If no property row was loaded, the control says so, disposes itself and
                    // returns. The caller receives a disposed instance.
                    if(dbval_object.DSObject.Tables["pro"].Rows.Count == 0)
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOOBJECT"));
                        Dispose();
                        return;
                    }
                }

                // Privilege "Ingen" disposes the control in the same way, and "Les" makes the card
                // read-only. Any other value leaves it editable.
                string privs = dbval_object.ObjectPrivilegies;
                if(privs == "Ingen")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOPRIVTASK"));
                    Dispose();
                    return;
                }
                else if(privs == "Les")
                {
                    SetReadOnly(true);
                }
            }
        }
		#endregion
        
        /// <summary>
        /// Disposes the component container when it exists, then lets the base class dispose the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        /// <summary>
        /// Called only in the undocked path. It creates the component container and sets font-based
        /// auto scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

    }
}
