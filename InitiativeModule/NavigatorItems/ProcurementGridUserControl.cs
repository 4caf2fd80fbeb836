/*
 * Shows an initiative's procurements in a DevExpress grid, with a toolbar and a right-click menu
 * to add, open and delete rows. The constructor binds an empty list and hooks shared grid
 * handlers, and Load then applies the PROCUREMENT field settings from FieldInfo and sets the
 * icons. UpdateGridData must be called to bind a real initiative; it also sets the toolbar buttons
 * from whether that initiative has been saved. Double-click and Properties reload the focused row
 * and open the editor for its type. Delete asks UserControlHelper to delete the row and removes it
 * from the view only when that returns true.
 */
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using InitiativeModule.Common;
using InitiativeModule.Controllers;
using InitiativeModule.Localization;
using InitiativeModule.Models;
using InitiativeModule.Models.Interfaces;
using InitiativeModule.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace InitiativeModule.NavigatorItems
{
    /// <summary>
    /// Grid panel for an initiative's procurements; the grid also shows nested subcontracts and
    /// invoices, so the focused row can be any of the three types.
    /// </summary>
    public class ProcurementGridUserControl : DevExpress.XtraEditors.XtraUserControl, IGridColumnCustomizable
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl ProcurementGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem newProcurementButton;
        private DevExpress.XtraBars.BarButtonItem deleteProcurementButton;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.ContextMenuStrip procurementContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;

        /// <summary>
        /// Static, so every instance reads the same cached PROCUREMENT settings for the current
        /// user, database and language.
        /// </summary>
        private static List<FieldInfo> ProcurementFieldInfos
        {
            get
            {
                // Read on every access; the FieldInfo cache decides whether this reaches the
                // database.
                return FieldInfo.GetFieldInfosForCategory("PROCUREMENT");
            }
        }

        /// <summary>
        /// Null until UpdateGridData is called; it serves as the parent of new procurements and as
        /// the test for enabling the buttons.
        /// </summary>
        private Initiative Initiative { get; set; }
        
        public ProcurementGridUserControl()
        {
            InitializeComponent();
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            // An empty list lets the grid build its columns before any initiative is loaded, so
            // the field settings applied on Load have columns to match.
            this.ProcurementGridControl.DataSource = new List<Procurement>();
            // Hooked in the constructor, before any detail view exists, so the shared handler also
            // sees each nested view the grid creates later.
            this.ProcurementGridControl.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(GridControlEventHandler.ViewRegistered_EventHandler);
            // Set on the grid control rather than on one view, so the menu opens over nested rows
            // too, and its items act on whichever view has focus.
            this.ProcurementGridControl.ContextMenuStrip = this.procurementContextMenuStrip;
            // The view name must equal the field settings category, since the shared event
            // handlers may read it.
            this.gridView1.Name = "PROCUREMENT";
            this.gridView1.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(GridViewEventHandler.PopupMenuShowing_EventHandler);
            this.gridView1.MasterRowGetRelationDisplayCaption += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(GridViewEventHandler.MasterRowGetRelationDisplayCaption_EventHandler);
        }

        private void ProcurementGridUserControl_Load(object sender, EventArgs e)
        {
            // Replaces the glyphs loaded from resources in InitializeComponent with images from
            // the shared image set.
            this.newProcurementButton.Glyph = WelriLix.cFDVImageRes.GetJTImage("NewSmall");
            this.deleteProcurementButton.Glyph = WelriLix.cFDVImageRes.GetJTImage("DeleteSmall");

            // Must run after InitializeComponent has built the columns; columns with no matching
            // field setting keep their designer values.
            SetCustomGridColumns();

            // These settings lock the toolbar so users cannot move, hide or customise it.
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.newProcurementButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.deleteProcurementButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.propertiesToolStripMenuItem.Image = WelriLix.cFDVImageRes.GetJTImage("PropSmall");
            this.deleteToolStripMenuItem.Image = WelriLix.cFDVImageRes.GetJTImage("DeleteSmall");
        }

        /// <summary>
        /// Both buttons stay disabled until an initiative with a database id is set, because a new
        /// procurement needs a saved parent.
        /// </summary>
        public void UpdateGridData(Initiative initiative)
        {
            this.Initiative = initiative;
            // Replaces the placeholder list with the initiative's own list, so items added to it
            // appear after RefreshDataSource.
            this.ProcurementGridControl.DataSource = initiative.Procurements;
            SetEnableForNewProcurementButtonItem();
        }

        private void ProcurementGridControl_DoubleClick(object sender, EventArgs e)
        {
            ShowForm();
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowForm();
        }

        /// <summary>
        /// Opens the editor that matches the focused row's type, after reloading the row from the
        /// database so the dialog does not show stale values. Rows of any other type, an empty view
        /// or no focused row do nothing.
        /// </summary>
        private void ShowForm()
        {
            if (this.ProcurementGridControl.FocusedView == null)
            {
                return;
            }
            ColumnView view = this.ProcurementGridControl.FocusedView as ColumnView;
            object focusedRow = view.GetFocusedRow();
            if (focusedRow == null)
            {
                return;
            }
            // Exact type checks are used, so a subclass of these types opens nothing.
            if (focusedRow.GetType() == typeof(Procurement))
            {
                var procurement = (Procurement)focusedRow;
                // Reloading overwrites any values the row held in memory before the dialog opens.
                procurement.RefreshObjectFromDatabase();
                using (var form = new ProcurementForm())
                {
                    // Only the constructor call is needed here; the variable is not used again in
                    // this method.
                    var procurementController = new ProcurementController(form, procurement);
                    form.ShowDialog();
                }
            } else if (focusedRow.GetType() == typeof(SubContract)) {
                var subContract = (SubContract)focusedRow;
                subContract.RefreshObjectFromDatabase();
                var form = new SubContractForm();
                var subContractController = new SubContractController(form, subContract);
                form.ShowDialog();
            } else if (focusedRow.GetType() == typeof(Invoice))
            {
                var invoice = focusedRow as Invoice;
                invoice.RefreshObjectFromDatabase();
                var form = new InvoiceForm();
                // An invoice is edited in the context of its main contract.
                var controller = new InvoiceController(form, invoice, invoice.MainContract);
                form.ShowDialog();
            }
        }

        private void newProcurementButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using (var form = new ProcurementForm())
            {
                // Passing Initiative gives the new procurement its parent, which is why the button
                // is only enabled for a saved initiative.
                var procurementController = new ProcurementController(form, new Procurement(Initiative));
                form.ShowDialog();
                // The new procurement is added to the initiative's list by its own code, not here;
                // refreshing makes the grid show it whether the dialog was saved or cancelled.
                ProcurementGridControl.RefreshDataSource();
            }
        }

        private void deleteProcurementButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DeleteFocusedObject();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteFocusedObject();
        }

        /// <summary>
        /// Works on whichever view is focused, so a subcontract or invoice in a detail view is
        /// deleted just like a procurement.
        /// </summary>
        private void DeleteFocusedObject()
        {
            var view = this.ProcurementGridControl.FocusedView as ColumnView;
            if (view == null)
            {
                return;
            }
            // Rows that do not implement IEntityObject are ignored.
            IEntityObject entity = view.GetFocusedRow() as IEntityObject;
            if (entity == null)
            {
                return;
            }
            // The row is removed from the grid only when the delete succeeded; a declined prompt
            // or a failure leaves it in place.
            if (UserControlHelper.Delete<IEntityObject>(entity))
            {
                // Uses the handle from the view the entity came from, which may be a detail view
                // rather than gridView1.
                view.DeleteRow(view.FocusedRowHandle);
            }
        }
        /// <summary>
        /// Lets a parent re-check the buttons without rebinding data, e.g. after the initiative's
        /// Id changes from 0 to 42, which enables both buttons.
        /// </summary>
        public void EnableOrDisableButtons()
        {
            SetEnableForNewProcurementButtonItem();
        }

        /// <summary>
        /// Both buttons follow the same rule; the delete button is also hidden in the designer
        /// (Visibility Never), so deleting goes through the context menu.
        /// </summary>
        private void SetEnableForNewProcurementButtonItem()
        {
            // An id of zero or less marks an initiative not yet saved.
            var enabled = Initiative != null && Initiative.Id > 0;

            newProcurementButton.Enabled = enabled;
            deleteProcurementButton.Enabled = enabled;
        }

        public void SetCustomGridColumns()
        {
            // Only the main view gets the settings; nested subcontract and invoice views created
            // by the grid are not passed here.
            FieldInfo.SetGridColumnsForFieldInfoList((ColumnView)this.ProcurementGridControl.MainView, ProcurementFieldInfos);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the bar manager and context menu, so disposing it releases them as
            // well.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid fills the area below a 31-pixel top dock that holds the Tools
        /// bar, is read-only (Editable false) and shows a footer. The button and menu captions set
        /// here are fixed Norwegian text, and only column settings from FieldInfo change with the
        /// language.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcurementGridUserControl));
            this.ProcurementGridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.newProcurementButton = new DevExpress.XtraBars.BarButtonItem();
            this.deleteProcurementButton = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.procurementContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.ProcurementGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.procurementContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProcurementGridControl
            // 
            this.ProcurementGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProcurementGridControl.Location = new System.Drawing.Point(0, 31);
            this.ProcurementGridControl.MainView = this.gridView1;
            this.ProcurementGridControl.Name = "ProcurementGridControl";
            this.ProcurementGridControl.Size = new System.Drawing.Size(606, 466);
            this.ProcurementGridControl.TabIndex = 0;
            this.ProcurementGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            this.ProcurementGridControl.DoubleClick += new System.EventHandler(this.ProcurementGridControl_DoubleClick);
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.ProcurementGridControl;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.ShowFooter = true;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.newProcurementButton,
            this.deleteProcurementButton});
            this.barManager1.MaxItemId = 2;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.newProcurementButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.deleteProcurementButton)});
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Tools";
            // 
            // newProcurementButton
            // 
            this.newProcurementButton.Caption = "Ny";
            this.newProcurementButton.Glyph = ((System.Drawing.Image)(resources.GetObject("newProcurementButton.Glyph")));
            this.newProcurementButton.Id = 0;
            this.newProcurementButton.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("newProcurementButton.LargeGlyph")));
            this.newProcurementButton.Name = "newProcurementButton";
            this.newProcurementButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newProcurementButton_ItemClick);
            // 
            // deleteProcurementButton
            // 
            this.deleteProcurementButton.Caption = "Slett";
            this.deleteProcurementButton.Glyph = ((System.Drawing.Image)(resources.GetObject("deleteProcurementButton.Glyph")));
            this.deleteProcurementButton.Id = 1;
            this.deleteProcurementButton.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("deleteProcurementButton.LargeGlyph")));
            this.deleteProcurementButton.Name = "deleteProcurementButton";
            this.deleteProcurementButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.deleteProcurementButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.deleteProcurementButton_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(606, 31);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 497);
            this.barDockControlBottom.Size = new System.Drawing.Size(606, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 31);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 466);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(606, 31);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 466);
            // 
            // procurementContextMenuStrip
            // 
            this.procurementContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesToolStripMenuItem,
            this.toolStripSeparator1,
            this.deleteToolStripMenuItem});
            this.procurementContextMenuStrip.Name = "procurementContextMenuStrip";
            this.procurementContextMenuStrip.Size = new System.Drawing.Size(153, 76);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.propertiesToolStripMenuItem.Text = "Egenskaper";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteToolStripMenuItem.Text = "Slett";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // ProcurementGridUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ProcurementGridControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ProcurementGridUserControl";
            this.Size = new System.Drawing.Size(606, 497);
            this.Load += new System.EventHandler(this.ProcurementGridUserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ProcurementGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.procurementContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
}
}
