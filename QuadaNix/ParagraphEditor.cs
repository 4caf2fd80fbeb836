using SeldaNex;
namespace QuadaNix
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
    using CommonLibraries.DatabaseManager;
    using CommonUserControls;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Docking;
    using DevExpress.XtraBars.Ribbon;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Mask;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraReports.UI;
    using DevExpress.XtraRichEdit;
    using DevExpress.XtraRichEdit.Layout;
    using FDVLib;
    using ElneRel;
    using FDVSQL;
    using FDVSQL.Objektklasser;
    using FDVUserMessage;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Editor that enables the user to edit text paragraphs
    /// </summary>
    public class ParagraphEditor : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Constants for column and table names
        /// </summary>
        private const string kParagraphTextCol = "PARAGRAPH_TEXT";
        /// <summary>
        /// The id column holds doubles. The tile names and ParagraphID hold it as a string.
        /// </summary>
        private const string kParagraphIDCol = "leaparagraph_id";
        private const string kTableName = "LEAPARAGRAPH";

        /// <summary>
        /// Member variables
        /// </summary>
        private DataSet _paragraphs;
        private TileControl _tileControl;
        private TileGroup _tileGroup;
        private RichEditControl _richEditor;
        private cJTRichEditControlRibbon _richEditorRibbon;
        private BarButtonItem _saveButton;
        private string _paragraphID;
        private BarButtonItem _newButton;
        private cJTTextEdit _changedDate;
        private cJTTextEdit _changedParagraph;
        private cJTTextEdit _changedBy;
        private string _leaType;
        private List<BarEditItem> _paraParameters;
        private bool _paragraphParametersEnabled;
        private cJTLookUpEdit _contractChooser;
        private BarButtonItem _deleteButton;
        private string _paragraphLeaType;
        private BarButtonItem _previewButton;
        private Dictionary<string, string> _texts;
        private System.ComponentModel.IContainer components;
        public cJTXtraTabPage PreviewPage { get; set; }

        /// <summary>
        /// Property to get the tile control from the group control.
        /// </summary>
        private TileControl ParagraphsTileControl
        {
            get
            {
                if (_tileControl == null)
                {
                    _tileControl = new TileControl();
                }
                return _tileControl;
            }
            set
            {
                _tileControl = value;
            }
        }

        /// <summary>
        /// Property to get and set the ParagraphID.
        /// </summary>
        public string ParagraphID
        {
            get
            {
                return _paragraphID;
            }

            // Only null resets the editor. Any other value just records the id, and the tile click
            // handler loads that paragraph.
            set
            {
                // If we are setting ParagraphID to null, then no paragraph is choosen.
                // Turn of RichEditControl and the paragraph parameters
                if (value == null)
                {
                    // RTF-Box
                    SetRtfText((DataRow)null);
                    _deleteButton.Enabled = false;
                    _saveButton.Enabled = false;

                    // Parameters
                    foreach (BarEditItem parameter in _paraParameters)
                    {
                        parameter.Enabled = false;
                        parameter.EditValue = DBNull.Value;
                    }
                    _paragraphParametersEnabled = false;
                }
                // On a cancelled tile change, the old value is assigned back through this setter.
                _paragraphID = value;
            }
        }

        /// <summary>
        /// Gets or sets the paragraph lease type.
        /// </summary>
        public string ParagraphLeaseType
        {
            get
            {
                return _paragraphLeaType;
            }

            private set
            {
                _paragraphLeaType = value;
            }
        }

        /// <summary>
        /// Gets or sets the current tile.
        /// </summary>
        TileItem CurrentTile { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParagraphEditor"/> class.
        /// </summary>
        public ParagraphEditor()
        {
            InitializeComponent();

            _paraParameters = new List<BarEditItem>();

            // Load paragraphs
            _paragraphs = new DataSet();
            _paragraphs.Tables.Add(HelpClasses.CreateDataTable("leaparagraph"));
            // The text column is added before the fill with an empty expression, so it is an
            // ordinary byte[] column. Select * leaves it DBNull until SetRtfText loads it.
            _paragraphs.Tables[kTableName].Columns.Add(kParagraphTextCol, typeof(Byte[]), "");
            this.GetDataSet(ref _paragraphs, "leaparagraph", "select * from leaparagraph");
            // The key is set after the fill. Every Rows.Find call passes the tile name or
            // ParagraphID string as the key.
            _paragraphs.Tables["leaparagraph"].PrimaryKey = new DataColumn[] { _paragraphs.Tables["leaparagraph"].Columns[kParagraphIDCol] };

            // Load texts
            var tmpDataTable = new DataTable();
            DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(tmpDataTable, "select feltnavn, ledetekst_no, ledetekst_en from objektledetekster" + cStartData.KonfTableSuffix + " where kategori = 'PARAEDITOR' and variant = 'STD'");

            // Every key read from _texts below must exist in objektledetekster, or the constructor
            // throws. A duplicate feltnavn makes ToDictionary throw. Only ledetekst_no and
            // ledetekst_en are selected, so LangSuffix must name one of those two.
            _texts = tmpDataTable
                .AsEnumerable()
                .Select(objektledetekster => new
                {
                    feltnavn = objektledetekster.Field<string>("feltnavn"),
                    ledetekst = objektledetekster.Field<string>("ledetekst_" + cStartData.LangSuffix)
                })
                .ToDictionary(k => k.feltnavn, v => v.ledetekst);

            // Dock and define borders.
            this.Dock = DockStyle.Fill;
            this.BorderStyle = BorderStyle.FixedSingle;

            // Setup paragraph information panel.
            var panelInfo = new cJTPanelControl();
            panelInfo.Dock = DockStyle.Top;
            this.Controls.Add(panelInfo);

            // Setup paragraph information GroupBox
            var groupInfo = new cJTGroupControl();
            groupInfo.Dock = DockStyle.Fill;
            groupInfo.Text = _texts["GRP_PARAINFO"];
            panelInfo.Controls.Add(groupInfo);

            // Labels and controls for paragraph information
            int top = 50;
            int startPos = 25;
            int labelWidth = 125;

            // Lea Type
            var label_LeaType = new cJTLabel();
            label_LeaType.Text = _texts["LEA_TYPE"] + ": ";
            label_LeaType.Location = new Point(startPos, top);
            label_LeaType.Width = 100;
            groupInfo.Controls.Add(label_LeaType);

            // ChooseContract
            _contractChooser = new cJTLookUpEdit(DatabaseManager.ActiveDatabase.DatabaseHandler, "select lea_type from leatype order by 1");
            _contractChooser.Location = new Point(startPos + labelWidth, top);
            _contractChooser.UpdateData("");
            _contractChooser.EditValueChanged += new EventHandler(contractChooser_EditValueChanged);
            groupInfo.Controls.Add(_contractChooser);

            // Paragraph Ident
            var label_paraIdent = new cJTLabel();
            label_paraIdent.Text = _texts["PARAGRAPH_IDENT"] + ": ";
            label_paraIdent.Width = 100;
            // The layout uses pairs of columns 125 pixels apart from x = 25. For example, this
            // label sits at 25 + 250 = 275 and its text box at 400.
            label_paraIdent.Location = new Point(startPos + labelWidth * 2, top);
            groupInfo.Controls.Add(label_paraIdent);
            _changedParagraph = new cJTTextEdit();
            _changedParagraph.Properties.ReadOnly = true;
            _changedParagraph.Location = new Point(startPos + labelWidth * 3, top);
            groupInfo.Controls.Add(_changedParagraph);

            // Date modified
            var label_DateModified = new cJTLabel();
            label_DateModified.Text = _texts["DATE_MODIFIED"] + ": ";
            label_DateModified.Width = 100;
            label_DateModified.Location = new Point(startPos + labelWidth * 4, top);
            groupInfo.Controls.Add(label_DateModified);
            _changedDate = new cJTTextEdit();
            _changedDate.Properties.ReadOnly = true;
            _changedDate.Location = new Point(startPos + labelWidth * 5, top);
            groupInfo.Controls.Add(_changedDate);

            // User modified
            var label_UserModified = new cJTLabel();
            label_UserModified.Text = _texts["USER_MODIFIED"] + ": ";
            label_UserModified.Width = 100;
            label_UserModified.Location = new Point(startPos + labelWidth * 6, top);
            groupInfo.Controls.Add(label_UserModified);
            _changedBy = new cJTTextEdit();
            _changedBy.Properties.ReadOnly = true;
            _changedBy.Location = new Point(startPos + labelWidth * 7, top);
            groupInfo.Controls.Add(_changedBy);

            // Setup info panel and editor panel.
            var paneltor = new cJTPanelControl();
            paneltor.Dock = DockStyle.Fill;
            paneltor.Location = new Point(0, panelInfo.Height + 10);
            this.Controls.Add(paneltor);
            // WinForms docks the control at the back first. Sending the info panel back lets it
            // claim the top edge before the Fill panel takes the rest.
            panelInfo.SendToBack();

            // Setup tab-control
            var tabControl = new cJTXtraTabControl();
            tabControl.Dock = DockStyle.Fill;
            tabControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            tabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabControl_SelectedPageChanged);

            var tabEditor = new cJTXtraTabPage();
            tabEditor.Text = _texts["GRP_EDIT"];
            tabEditor.Name = "editPage";

            tabControl.TabPages.Add(tabEditor);

            // Preview panel
            PreviewPage = new cJTXtraTabPage();
            PreviewPage.Text = _texts["PREVIEW"];
            PreviewPage.Name = "previewPage";
            tabControl.TabPages.Add(PreviewPage);

            // Setup RichEditorControl
            _richEditorRibbon = GenerateStrippedRichEditControlRibbon();
            _richEditorRibbon.Dock = DockStyle.Fill;

            // Get the ribbons rich text control
            _richEditor = (RichEditControl)_richEditorRibbon.Controls.Find("richEditControl", false)[0];
            _richEditor.ActiveViewType = RichEditViewType.Simple;
            _richEditor.ContentChanged += _richEditor_ContentChanged;
            _richEditor.KeyDown += _richEditor_KeyDown;
            paneltor.Controls.Add(_richEditorRibbon);

            // Setup tilecontrol. Needs to be placed with a container that implements IDockingSupport: Docked panels
            // Use a panel-container to define the position of the tiles.
            var panelRootTop = new cJTPanelControl();
            panelRootTop.Dock = DockStyle.Left;
            panelRootTop.Width = 170;

            var panelRoot = new cJTPanelControl();
            panelRoot.Width = panelRootTop.Width;
            panelRoot.Height = panelRootTop.Height;
            panelRoot.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom);
            panelRootTop.Controls.Add(panelRoot);

            DockManager dockManager = new DockManager();

            // The dock panel docks inside the ribbon control, so the tiles sit beside the rich
            // editor.
            dockManager.Form = _richEditorRibbon;
            DockPanel tileDockPanel = dockManager.AddPanel(DockingStyle.Left);
            tileDockPanel.ID = Guid.NewGuid();
            tileDockPanel.Name = "dockPanel";
            tileDockPanel.OriginalSize = new Size(200, 1000);
            tileDockPanel.Size = new Size(200, 1000);
            tileDockPanel.Width = 190;
            tileDockPanel.Height = tabControl.Height;
            tileDockPanel.Text = _texts["DOCK_HEAD"];
            tileDockPanel.Options.AllowDockFill = false;
            tileDockPanel.Options.ShowCloseButton = false;
            tileDockPanel.DockChanged += new EventHandler(this.tileDockPanel_DockChanged);
            tileDockPanel.SizeChanged += new EventHandler(this.tileDockPanel_SizeChanged);

            dockManager.RootPanels.AddRange(new DockPanel[] { tileDockPanel });
            _richEditorRibbon.Controls.Add(tileDockPanel);

            /// Setup tile control.
            ParagraphsTileControl.ItemSize = 95;
            // The second assignment wins, so tiles are 50 pixels.
            ParagraphsTileControl.ItemSize = 50;
            ParagraphsTileControl.Dock = DockStyle.Fill;
            ParagraphsTileControl.Orientation = System.Windows.Forms.Orientation.Vertical;
            ParagraphsTileControl.AllowDrag = false;
            ParagraphsTileControl.AllowItemHover = true;
            ParagraphsTileControl.ItemCheckMode = TileItemCheckMode.Multiple;
            ParagraphsTileControl.ScrollMode = TileControlScrollMode.ScrollButtons;
            // This is integer division of the panel height by the tile size. For example, 400 / 50
            // gives 8 rows.
            ParagraphsTileControl.RowCount = paneltor.Height / ParagraphsTileControl.ItemSize;
            ParagraphsTileControl.MouseDown += this._tileControl_MouseDown;
            ParagraphsTileControl.MouseDoubleClick += this._tileControl_MouseDoubleClick;

            _tileGroup = new TileGroup();
            ParagraphsTileControl.Groups.Add(_tileGroup);

            tileDockPanel.ControlContainer.Controls.Add(ParagraphsTileControl);
        }

        /// <summary>
        /// Makes a new paragraph.
        /// </summary>
        private void NewParagraph()
        {
            if (!this.SaveModified())
            {
                var newParaDialog = new NewParagraph(_leaType);
                if (newParaDialog.ShowDialog() == DialogResult.OK)
                {
                    // Add a new datarow.
                    DataRow dataRow = _paragraphs.Tables["leaparagraph"].NewRow();
                    newParaDialog.SetDataRow(ref dataRow);

                    // Tmp. ID (only used internally in tilecontrol.)
                    Int32 tmpId = -1;
                    // The smallest existing id is the base for a temporary negative key. An empty
                    // table makes Compute return DBNull, the parse fails and tmpId becomes 0.
                    // Example: ids 5 and 12 give -1; with -1 already present the next one gets -2.
                    Int32.TryParse(_paragraphs.Tables["leaparagraph"].Compute("Min(leaparagraph_id)", "").ToString(), out tmpId);
                    if (tmpId < 0)
                    {
                        tmpId--;
                    }
                    else
                    {
                        tmpId = -1;
                    }

                    // Set keys etc.
                    dataRow[kParagraphIDCol] = tmpId;
                    // A negative id marks a row that has no database key yet. Save swaps it for a
                    // sequence value, and tiles are named after the id, so the tile can be matched
                    // to the row until then.
                    _paragraphs.Tables["leaparagraph"].Rows.Add(dataRow);

                    // Force a screenupdate
                    if (!object.Equals(_contractChooser.EditValue, dataRow.Field<string>("lea_type")))
                    {
                        _contractChooser.EditValue = dataRow.Field<string>("lea_type");
                    }
                    else
                    {
                        UpdateScreen();
                    }

                    // Find new tile.
                    foreach (TileItem tile in _tileGroup.Items)
                    {
                        if (tile.Name == tmpId.ToString())
                        {
                            // The tile name comes from the double id, for example "-2", so it
                            // matches tmpId.ToString(). Clicking the tile selects it and loads the
                            // empty editor for the new row.
                            this.paraTile_ItemClick(tile, null);
                            break;
                        }
                    }

                    // Enable saving
                    _saveButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Method to generating a stripped down RichEditControlRibbong, so we can use some of the functions defined and stored in
        /// the database.
        /// </summary>
        /// <returns>A stripped down version of the ribbon edit control.</returns>
        private cJTRichEditControlRibbon GenerateStrippedRichEditControlRibbon()
        {
            //// No ribbonToSave (parameter 3)
            var ribbon = new cJTRichEditControlRibbon(DatabaseManager.ActiveDatabase.DatabaseHandler, "", "", true, false, false);

            if (ribbon.RibbonControl != null)
            {
                ribbon.RibbonControl.Images = cJTIconLists.MenuIcons;
                ribbon.RibbonControl.LargeImages = cJTIconLists.LargeMenuIcons;

                // Allow headers to be visible with only 1 page header.
                ribbon.RibbonControl.ShowPageHeadersMode = ShowPageHeadersMode.Show;

                // The page and group names used here must match the names in
                // cJTRichEditControlRibbon. GetPageByName returns null for an unknown name.
                RibbonPage homeRibbonPage = ribbon.RibbonControl.Pages.GetPageByName("homeRibbonPage1");

                // General grouping for FDV-items
                RibbonPageGroup fdvGroup = homeRibbonPage.Groups["commonRibbonPageGroup1"];

                // Locate the barItems contained in the ribbon and remove them.
                var removeBarItems = new List<BarItem>();

                // Get the found items.
                foreach (BarItemLink fdvGroupItem in fdvGroup.ItemLinks)
                {
                    removeBarItems.Add(fdvGroupItem.Item);
                }

                // Remove them from the items collection.
                foreach (var removeBarItem in removeBarItems)
                {
                    // The items are first collected and then removed. Removing an item also
                    // removes its links, which would change ItemLinks while it is being iterated.
                    ribbon.RibbonControl.Items.Remove(removeBarItem);
                }

                // Create and add a saveButton to the fdv group.
                _saveButton = new DevExpress.XtraBars.BarButtonItem();
                // The save, new, delete and preview buttons and the parameter items exist only
                // when the ribbon has a RibbonControl. The rest of the class uses them without a
                // null check.
                this._saveButton.Name = "saveButton";
                this._saveButton.RibbonStyle = RibbonItemStyles.Large;
                this._saveButton.ImageIndex = cJTIconLists.GetMenuIconIndex("SaveSmall");
                this._saveButton.LargeImageIndex = cJTIconLists.GetLargeMenuIconIndex("SaveLarge");
                this._saveButton.Caption = _texts["BTN_SAVE"];
                this._saveButton.Hint = _texts["BTN_SAVE"];
                this._saveButton.ItemClick += new ItemClickEventHandler(this.saveButton_ItemClick);
                this._saveButton.Enabled = false;
                ribbon.RibbonControl.Items.Add(this._saveButton);
                fdvGroup.ItemLinks.Add(this._saveButton);

                // Create and add a newButton to the fdv group.
                _newButton = new DevExpress.XtraBars.BarButtonItem();
                this._newButton.Name = "newButton";
                this._newButton.RibbonStyle = RibbonItemStyles.SmallWithoutText;

                this._newButton.LargeImageIndex = cJTIconLists.GetLargeMenuIconIndex("NewLarge");
                this._newButton.ImageIndex = cJTIconLists.GetMenuIconIndex("NewSmall");
                this._newButton.Hint = cJTApplicationText.GetUserMessage("NEWPARAGRAPH");

                this._newButton.Caption = _texts["BTN_NEW"];
                this._newButton.ItemClick += new ItemClickEventHandler(this._newButton_ItemClick);

                ribbon.RibbonControl.Items.Add(this._newButton);
                fdvGroup.ItemLinks.Add(this._newButton);

                // Create and add a deleteButton to the fdv group.
                _deleteButton = new DevExpress.XtraBars.BarButtonItem();
                this._deleteButton.Name = "deleteButton";
                this._deleteButton.RibbonStyle = RibbonItemStyles.SmallWithoutText;
                this._deleteButton.LargeImageIndex = cJTIconLists.GetLargeMenuIconIndex("DeleteLarge");
                this._deleteButton.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                this._deleteButton.Hint = _texts["BTN_DEL"];
                this._deleteButton.Caption = _texts["BTN_DEL"];
                this._deleteButton.ItemClick += new ItemClickEventHandler(this._deleteButton_ItemClick);
                this._deleteButton.Enabled = false;

                ribbon.RibbonControl.Items.Add(this._deleteButton);
                fdvGroup.ItemLinks.Add(this._deleteButton);

                // Remove the fdv group from the page and dispose.
                homeRibbonPage.Groups["jtgrp"].Dispose();

                // Clone the symbols group from the inserpage and add it to the home page
                RibbonPageGroup symbolsGroup = (RibbonPageGroup)ribbon.RibbonControl.Pages.GetPageByName("insertRibbonPage1").Groups["symbolsRibbonPageGroup1"].Clone();
                // The group is cloned before its page is disposed, so the symbol commands survive
                // on the home page.
                homeRibbonPage.Groups.Add(symbolsGroup);

                // Dispose the insert page
                Console.WriteLine(ribbon.RibbonControl.Pages.Count);
                ribbon.RibbonControl.Pages.GetPageByName("insertRibbonPage1").Dispose();
                Console.WriteLine(ribbon.RibbonControl.Pages.Count);

                // Remove the show page group from the view-page and add to the home-page.
                homeRibbonPage.Groups.Add((RibbonPageGroup)ribbon.RibbonControl.Pages.GetPageByName("viewRibbonPage1").Groups["documentViewsRibbonPageGroup1"].Clone());

                // Dispose the view page
                ribbon.RibbonControl.Pages.GetPageByName("viewRibbonPage1").Dispose();

                // Create a ribbon group for the page break.
                RibbonPageGroup pageBreakGroup = new RibbonPageGroup();
                pageBreakGroup.Name = "pageBreak";
                pageBreakGroup.Text = _texts["PAGE_BREAK"];
                homeRibbonPage.Groups.Add(pageBreakGroup);
                pageBreakGroup.AllowTextClipping = false;

                // Making the page break sql reference.
                // Setup bar edit item.
                BarEditItem pageBreakItem = new BarEditItem();
                // The name of each parameter item must equal a column of leaparagraph.
                // SetParagraphValues and UpdateParagraphParameters index the row by
                // parameter.Name.
                pageBreakItem.Name = "page_break";
                pageBreakItem.Hint = _texts["PAGE_BREAK"];
                pageBreakItem.Width = 180;

                // Add barEditItem to the list of parameters
                _paraParameters.Add(pageBreakItem);

                ribbon.RibbonControl.Items.Add(pageBreakItem);
                pageBreakGroup.ItemLinks.Add(pageBreakItem);

                // Setup Control and RepositoryItem for use in the bar edit item.
                // The barEditItem does NOT own the repositoryitem. Thus it will not be disposed in the import to the editor.
                cControl cont = new cControl();
                cont.ControlLOV = "RESOURCE_PAGE_BREAK";
                cJTRepositoryItemLookUpEditor pageBkRepItem = new cJTRepositoryItemLookUpEditor(DatabaseManager.ActiveDatabase.DatabaseHandler, "", cont);
                pageBkRepItem.NullText = _texts["PAGE_BREAK_NULL"];
                pageBkRepItem.InitializeLookUp(DatabaseManager.ActiveDatabase.DatabaseHandler, "", "", 0, cont);

                pageBreakItem.Edit = pageBkRepItem;
                pageBreakItem.EditValueChanged += new EventHandler(this.paraParameters_EditValueChanged);
                pageBreakItem.Enabled = false;

                // Create a ribbon group for additional parameters.
                RibbonPageGroup parameterGroup = new RibbonPageGroup();
                parameterGroup.Name = "paragraphParameters";
                parameterGroup.Text = _texts["PARA_PARAMETERS"];
                homeRibbonPage.Groups.Add(parameterGroup);
                parameterGroup.AllowTextClipping = false;

                // Making copy_flag sql parameter.
                BarEditItem copyFlagItem = new BarEditItem();
                // This must stay the column name copy_flag. See the page_break item.
                copyFlagItem.Name = "copy_flag";
                copyFlagItem.Enabled = false;
                copyFlagItem.Alignment = BarItemLinkAlignment.Left;
                _paraParameters.Add(copyFlagItem);

                ribbon.RibbonControl.Items.Add(copyFlagItem);
                parameterGroup.ItemLinks.Add(copyFlagItem);

                RepositoryItemCheckEdit copyFlagItemRep = new RepositoryItemCheckEdit();
                copyFlagItemRep.Name = "copy_flag";
                copyFlagItemRep.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
                copyFlagItemRep.AllowGrayed = false;
                copyFlagItemRep.UseParentBackground = true;
                // Both flag editors share the same handlers. These handlers map the check state to
                // -1 or DBNull.
                copyFlagItemRep.QueryCheckStateByValue += this.flagRep_QueryCheckStateByValue;
                copyFlagItemRep.QueryValueByCheckState += this.flagRep_QueryValueByCheckState;
                copyFlagItemRep.CheckStateChanged += this.flagRep_CheckStateChanged;
                copyFlagItemRep.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
                copyFlagItemRep.Caption = _texts["COPY_FLAG"] + ": ";
                copyFlagItemRep.Appearance.BackColor = Color.Transparent;
                copyFlagItemRep.AppearanceFocused.BackColor = Color.Transparent;
                copyFlagItem.Alignment = BarItemLinkAlignment.Right;
                copyFlagItem.Width = 100;
                copyFlagItem.Edit = copyFlagItemRep;

                // Making edit_flag sql parameter
                BarEditItem editFlagItem = new DevExpress.XtraBars.BarEditItem();
                editFlagItem.Name = "edit_flag";
                editFlagItem.Enabled = false;
                editFlagItem.Alignment = BarItemLinkAlignment.Left;
                _paraParameters.Add(editFlagItem);

                ribbon.RibbonControl.Items.Add(editFlagItem);
                parameterGroup.ItemLinks.Add(editFlagItem);

                RepositoryItemCheckEdit editFlagItemRep = new RepositoryItemCheckEdit();
                editFlagItemRep.Name = "edit_flag";
                editFlagItemRep.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
                editFlagItemRep.AllowGrayed = false;
                editFlagItemRep.UseParentBackground = true;
                editFlagItemRep.QueryCheckStateByValue += this.flagRep_QueryCheckStateByValue;
                editFlagItemRep.QueryValueByCheckState += this.flagRep_QueryValueByCheckState;
                editFlagItemRep.CheckStateChanged += this.flagRep_CheckStateChanged;
                editFlagItemRep.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
                editFlagItemRep.Caption = _texts["EDIT_FLAG"] + ": ";
                editFlagItemRep.Appearance.BackColor = Color.Transparent;
                editFlagItemRep.AppearanceFocused.BackColor = Color.Transparent;

                editFlagItem.Alignment = BarItemLinkAlignment.Left;
                editFlagItem.Width = 100;
                editFlagItem.Edit = editFlagItemRep;

                // Making sorting sql parameter
                BarEditItem sortingItem = new DevExpress.XtraBars.BarEditItem();
                // This must stay the column name sorting. The tile order and the preview order
                // both read this column.
                sortingItem.Name = "sorting";
                sortingItem.Enabled = false;
                sortingItem.CaptionAlignment = DevExpress.Utils.HorzAlignment.Near;
                sortingItem.Caption = _texts["SORTING"] + ": ";
                sortingItem.EditValueChanged += new EventHandler(this.paraParameters_EditValueChanged);
                _paraParameters.Add(sortingItem);

                ribbon.RibbonControl.Items.Add(sortingItem);
                parameterGroup.ItemLinks.Add(sortingItem);

                RepositoryItemTextEdit sortingItemRep = new RepositoryItemTextEdit();
                sortingItemRep.Name = "sorting";
                sortingItemRep.Mask.MaskType = MaskType.Numeric;
                sortingItemRep.Mask.EditMask = @"D";

                sortingItem.Edit = sortingItemRep;
                /// End sql parameters setup

                // Create a ribbon group for additional parameters.
                RibbonPageGroup previewGroup = new RibbonPageGroup();
                previewGroup.Name = "preview";
                previewGroup.Text = _texts["PREVIEW"];
                homeRibbonPage.Groups.Add(previewGroup);
                previewGroup.AllowTextClipping = false;

                // Create and add a previewButton to the paragraph group.
                _previewButton = new DevExpress.XtraBars.BarButtonItem();
                this._previewButton.Name = "previewButton";
                this._previewButton.RibbonStyle = RibbonItemStyles.Large;
                this._previewButton.LargeImageIndex = cJTIconLists.GetLargeMenuIconIndex("ViewRevLarge");
                this._previewButton.ImageIndex = cJTIconLists.GetMenuIconIndex("ViewRevSmall");
                this._previewButton.Hint = _texts["PREVIEW"];
                this._previewButton.Caption = _texts["PREVIEW"];
                this._previewButton.ItemClick += new ItemClickEventHandler(this._previewButton_ItemClick);
                this._previewButton.Enabled = false;

                ribbon.RibbonControl.Items.Add(this._previewButton);
                previewGroup.ItemLinks.Add(this._previewButton);

                // Make the paragraphs parameters behave as radiobuttons.
                foreach (BarItemLink link in parameterGroup.ItemLinks)
                {
                    if (link.Item.Name != "page_break")
                    {
                        link.ActAsButtonGroup = true;
                    }
                }
            }
            return ribbon;
        }

        /// <summary>
        /// Method to delete a paragraph.
        /// </summary>
        private void DeleteParagraph()
        {
            // The confirmation text needs the identifier, so it is read before the row is deleted.
            var paraIdent = _paragraphs.Tables["leaparagraph"].Rows.Find(this.ParagraphID)["paragraph_ident"].ToString();

            // Ask if the user really wants to delete the paragraph
            string answer = cUserMessage.AskMessageYesNo(string.Format(cJTApplicationText.GetUserMessage("DELETEPARAGRAPH"), paraIdent, this.ParagraphLeaseType), "");
            if (answer == "Yes")
            {
                // Delete marks a stored row as Deleted so Save can remove it. A row that was only
                // added leaves the table at once.
                // Pending edits belong to the paragraph being deleted, so they are dropped.
                _saveButton.Enabled = false;
                _paragraphs.Tables["leaparagraph"].Rows.Find(this.ParagraphID).Delete();
                // The tile is removed while ParagraphID still names it. Clearing the id afterwards
                // disables the editor and the parameters.
                this.RemoveChosenTile();
                this.UpdateScreen();
                this.ParagraphID = null;
                // The deletion is persisted immediately. It does not wait for the save button.
                this.Save();
                _saveButton.Enabled = false;
            }
        }

        /// <summary>
        /// Removes the current tile chosen.
        /// </summary>
        private void RemoveChosenTile()
        {
            // Find row index
            int i = -1;
            // Tile names are unique per id, so at most one index matches.
            for (int j = 0; j < _tileGroup.Items.Count; j++)
            {
                if (_tileGroup.Items[j].Name == this.ParagraphID)
                {
                    i = j;
                }
            }

            if (i > -1)
            {
                _tileGroup.Items.RemoveAt(i);
            }
        }

        /// <summary>
        /// Method to set the paragraphs values based on the gui.
        /// </summary>
        private void SetParagraphValues()
        {
            if (_richEditorRibbon.RTFText != null)
            {
                // Temp
                MemoryStream memoryStream = new MemoryStream();
                _richEditor.SaveDocument(memoryStream, DocumentFormat.Rtf);

                // The RTF bytes and every parameter value are written into the selected row. This
                // leaves the row Modified, or Added if it is new, so Save picks it up.
                _paragraphs.Tables[kTableName].Rows.Find(this.ParagraphID)[kParagraphTextCol] = memoryStream.ToArray();

                foreach (BarEditItem parameter in _paraParameters)
                {
                    _paragraphs.Tables["leaparagraph"].Rows.Find(this.ParagraphID)[parameter.Name] = parameter.EditValue;
                }
            }
        }

        /// <summary>
        /// Method to save the paragraphs to the database.
        /// </summary>
        /// <returns>A text describing if the save process was a success.</returns>
        private string Save()
        {
            // Save never throws. Callers get "OK" or the error message and decide on their own
            // whether to clear the save button.
            string result = "OK";

            try
            {
                // Persist modified data
                if (_paragraphs.HasChanges(DataRowState.Modified))
                {
                    // The audit columns are stamped only on rows that are Modified at save time,
                    // right before the update is sent.
                    foreach (var modifiedRow in _paragraphs.Tables[kTableName].AsEnumerable().Where(row => row.RowState == DataRowState.Modified))
                    {
                        modifiedRow["date_modified"] = DateTime.Now;
                        modifiedRow["user_modified"] = cStartData.JTUser;
                        modifiedRow["osuser_modified"] = cStartData.JTOSUser;
                    }

                    HelpClasses.UpdateTable(_paragraphs, "leaparagraph");
                }

                // Persist deleted data
                if (_paragraphs.HasChanges(DataRowState.Deleted))
                {
                    // Rows marked Deleted are sent after the updates and before the inserts.
                    HelpClasses.DeleteFromTable(_paragraphs, "leaparagraph");
                }

                // Persist added data
                if (_paragraphs.HasChanges(DataRowState.Added))
                {
                    foreach (var addedRow in _paragraphs.Tables[kTableName].AsEnumerable().Where(row => row.RowState == DataRowState.Added))
                    {
                        // Set PK id
                        if (addedRow.Field<Double>(kParagraphIDCol) <= -1 || addedRow[kParagraphIDCol] is System.DBNull)
                        {
                            // Rows with a temporary negative id or no id get a real key from the
                            // sequence before the insert.
                            addedRow[kParagraphIDCol] = HelpClasses.NextSequenceId("LEAPARAGRAPH__LEAPARAGRAPH_ID");
                        }

                        // If tile name = -1 then, the row was newly created and have previously been asigned al -1 as tile name.
                        // Assign the tile the newly created primaryKey
                        addedRow["date_created"] = DateTime.Now;
                        addedRow["user_created"] = cStartData.JTUser;
                        addedRow["osuser_created"] = cStartData.JTOSUser;

                        foreach (TileItem t in _tileGroup.Items)
                        {
                            int temp = 0;
                            int.TryParse(t.Name, out temp);
                            if (temp <= -1)
                            {
                                // Tiles with a temporary negative name take the newly assigned
                                // key. ParagraphID follows it, so Rows.Find still locates the
                                // selected row after the save.
                                t.Name = addedRow[kParagraphIDCol].ToString();
                                ParagraphID = t.Name;
                            }
                        }
                    }

                    HelpClasses.InsertIntoTable(_paragraphs, "leaparagraph");
                }
            }
            catch (DatabaseException ex)
            {
                result = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// EditValueChange event handler for _contractCooser
        /// </summary>
        /// <param name="sender">A cJTLookUpEdit object.</param>
        /// <param name="e">Not implemented.</param>
        private void contractChooser_EditValueChanged(object sender, System.EventArgs e)
        {
            if ((sender as cJTLookUpEdit).EditValue == null)
            {
                return;
            }

            // The chosen lease type drives the tile list, new paragraphs and the preview. A null
            // value leaves the current type in place.
            _leaType = (sender as cJTLookUpEdit).EditValue.ToString();
            this._previewButton.Enabled = true;

            // Make the sceen reflect the contract type chosen.
            UpdateScreen();
        }

        /// <summary>
        /// Set the initial displaying contract type.
        /// </summary>
        /// <param name="s_type">The defined extern lease type.</param>
        public void SetContractType(string s_type)
        {
            _contractChooser.EditValue = s_type;
        }

        /// <summary>
        /// Method to updates the tile-control and all associated information. Uses default behavior
        /// which is to select the first tile.
        /// </summary>
        private void UpdateScreen()
        {
            UpdateScreen(true);
        }

        /// <summary>
        /// Method to updates the tile-control and all associated information.
        /// </summary>
        /// <param name="clickTopRow">Defines if the top tile must be selected.</param>
        private void UpdateScreen(bool clickTopRow)
        {
            // The tiles are rebuilt from the dataset each time, so rows marked Deleted drop out
            // and Added rows appear.
            this.PopulateFields(_leaType);
            this.ClearTiles();
            this.PopulateTileControl(_leaType);

            // An empty tile list ends here. The remaining branch only needs clickTopRow.
            if (_tileGroup.Items.Count == 0)
            {
                // With no paragraphs for this type, pending changes are offered for saving before
                // the editor is cleared.
                this.SaveModified();
                this.SetRtfText("");
                this.ParagraphID = null;
                _saveButton.Enabled = false;
                return;
            }

            if (_tileGroup.Items.Count > 0 & clickTopRow)
            {
                // Clicking the first tile goes through the normal selection path, including the
                // save prompt.
                this.paraTile_ItemClick(_tileGroup.Items[0], null);
            }
        }

        /// <summary>
        /// Method to populate the top of the paragraph editor.
        /// </summary>
        /// <param name="leaseType">The type to display paragraphs for.</param>
        private void PopulateFields(string leaseType)
        {
            // This shows who last changed a paragraph of this lease type, and when. Rows without a
            // modified date are ignored. With none left, the fields are blanked.
            DataRow dataRow = _paragraphs.Tables["leaparagraph"]
                                   .AsEnumerable()
                                   .Where(row => row.RowState != DataRowState.Deleted && row.Field<string>("lea_type") == leaseType && !(row["date_modified"] is System.DBNull))
                                   .OrderByDescending(row => Convert.ToDateTime(row.Field<DateTime>("date_modified")))
                                   .FirstOrDefault();

            if (dataRow != null)
            {
                _changedParagraph.Text = dataRow["paragraph_ident"].ToString();
                _changedDate.Text = dataRow.Field<DateTime>("date_modified").ToShortDateString();
                _changedBy.Text = dataRow.Field<string>("user_modified");
            }
            else
            {
                // Clear values from text boxes
                _changedParagraph.Text = "";
                _changedDate.Text = "";
                _changedBy.Text = "";
            }
        }

        /// <summary>
        /// Method to clear the tiles in the tile control.
        /// </summary>
        private void ClearTiles()
        {
            _tileGroup.Items.Clear();
        }

        /// <summary>
        /// Method to populate the tile-control.
        /// </summary>
        /// <param name="leaseType">The type to query.</param>
        private void PopulateTileControl(string leaseType)
        {
            // Paragraphs are ordered by sorting with nulls last, then by paragraph_ident. The
            // sample contract reads the same two columns.
            foreach (DataRow dataRow in _paragraphs.Tables["leaparagraph"]
                                              .AsEnumerable()
                                              .Where(row => row.RowState != DataRowState.Deleted && row.Field<string>("lea_type") == leaseType)
                                              .OrderBy(r => r.Field<double?>("sorting"), new RowComparer<double?>(SortOrder.Ascending))
                                              .ThenBy(r => r.Field<string>("paragraph_ident")))
            {
                var newTile = new TileItem();
                // The tile name is the id formatted as a double, for example "42" or "-1".
                // ParagraphID and Rows.Find depend on that format.
                newTile.Name = dataRow.Field<double>(kParagraphIDCol).ToString();
                newTile.ItemClick += this.paraTile_ItemClick;
                newTile.IsLarge = true;
                _tileGroup.Items.Add(newTile);

                var tileHeader = new TileItemElement();
                tileHeader.Text = "<b><u>" + dataRow["paragraph_ident"].ToString();
                tileHeader.TextAlignment = TileItemContentAlignment.TopLeft;

                var tileBody = new TileItemElement();
                var tmp = dataRow["description"].ToString().ToLower();
                if (tmp.Length > 0)
                {
                    // The description is lower-cased and then gets a capital first letter. For
                    // example, "MONTHLY RENT" becomes "Monthly rent".
                    tmp = tmp.Substring(0, 1).Replace(tmp.Substring(0, 1), tmp.Substring(0, 1).ToUpper()) + tmp.Substring(1);
                }

                // Descriptions longer than 20 characters keep 17 characters plus "...". For
                // example, "Monthly rent adjustment clause" becomes "Monthly rent adju...".
                if (tmp.Length > 20)
                {
                    tmp = tmp.Substring(0, 17) + "...";
                }

                tileBody.Text = tmp;

                tileBody.TextAlignment = TileItemContentAlignment.Manual;
                tileBody.TextLocation = new Point(0, 16); // Offset the position with half textSize (Will have to be changed if change FontSize (20 / 2))
                tileBody.Appearance.Normal.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;

                newTile.Elements.Add(tileHeader);
                newTile.Elements.Add(tileBody);
            }
        }

        /// <summary>
        /// Method to set the RTF-Text in the Richtext box.
        /// </summary>
        /// <param name="paraText">The string representation in rft of the paragraph.</param>
        private void SetRtfText(string paraText)
        {
            // If text is defined as rtf. Just update the screen.
            if (!paraText.StartsWith("{\rtf") && !paraText.StartsWith(@"{\rtf"))
            {
                // Text without an RTF header is wrapped in a minimal RTF document. For example,
                // "abc" becomes "{\rtf1\deff0 abc \par}". An empty string gives an empty document.
                string header = @"{\rtf1\deff0";
                string footer = @"\par}";

                _richEditorRibbon.RTFText = string.Format("{0} {1} {2}", header, paraText, footer);
            }
            else
            {
                _richEditorRibbon.RTFText = paraText;
            }
        }

        /// <summary>
        /// Method to set the RTFText in the Richtext box.
        /// </summary>
        /// <param name="dataRow">A row from the paragraph dataset.</param>
        private void SetRtfText(DataRow dataRow)
        {
            // Always clear text box if new paragraph is defined
            if (dataRow == null || dataRow.RowState == DataRowState.Added)
            {
                // New rows have no stored text yet, so they always start from an empty document.
                this.SetRtfText("");
                return;
            }

            // The initial select fills this column as DBNull, so the text is fetched from the
            // database the first time a paragraph is opened.
            if (dataRow[kParagraphTextCol] == DBNull.Value)
            {
                if (cDBParagraph.FillBLOBInParagraphRow(DatabaseManager.ActiveDatabase.DatabaseHandler, ref dataRow, kTableName) == "OK")
                {
                    // Filling the lazily loaded text marks the row as changed. Accepting the
                    // changes keeps a plain read from being saved later with new audit stamps.
                    dataRow.AcceptChanges();
                    SetRTFTextFromBytes(dataRow.Field<byte[]>(kParagraphTextCol));
                }
                else
                {
                    this.SetRtfText("");
                }
            }
            else
            {
                byte[] rtfAsBLOB = (byte[])dataRow[kParagraphTextCol];
                SetRTFTextFromBytes(rtfAsBLOB);
            }
        }

        private void SetRTFTextFromBytes(byte[] rtfAsBLOB)
        {
            // The stored bytes are decoded with the machine's default ANSI code page.
            string rtf = Encoding.Default.GetString(rtfAsBLOB);
            this.SetRtfText(rtf);
        }

        /// <summary>
        /// Item clicked event handler for the tiles.
        /// </summary>
        /// <param name="sender">A cJTCheckedTile.</param>
        /// <param name="e">Not implemented.</param>
        private void paraTile_ItemClick(object sender, TileItemEventArgs e)
        {
            var tile = sender as TileItem;

            if (tile != null)
            {
                // If no action then return.
                if (this.ParagraphID == tile.Name)
                {
                    return;
                }

                // SaveModified must run while ParagraphID still points at the old paragraph. Its
                // "Yes" branch writes the editor contents into the row found by that id.
                bool abort = this.SaveModified();

                // This is nescessary, because the old paragraph id is one needed when the
                // SaveModified method is evaked.
                string oldParagraphId = this.ParagraphID;

                // Set paragraph id
                this.ParagraphID = tile.Name;

                // If none of the changes to the old Paragraph was saved. This means abort=true.
                // Reset the paragraphID and cancel the change;
                if (!abort)
                {
                    ParagraphsTileControl.BeginUpdate();

                    // Update Check to match that current tile
                    if (this.CurrentTile != null)
                    {
                        CurrentTile.Checked = false;
                    }

                    tile.Checked = true;
                    this.CurrentTile = tile;

                    ParagraphLeaseType = _leaType;

                    // RtfBox
                    this.SetRtfText(_paragraphs.Tables["leaparagraph"].Rows.Find(this.ParagraphID));

                    // Parameters
                    DataRow dataRow = _paragraphs.Tables["leaparagraph"].Rows.Find(this.ParagraphID);
                    // Every parameter takes its value from the column of the same name, including
                    // DBNull, so nothing carries over from the paragraph shown before.
                    UpdateParagraphParameters(dataRow);

                    if (!_paragraphParametersEnabled)
                    {
                        foreach (BarEditItem parameter in _paraParameters)
                        {
                            parameter.Enabled = true;
                        }

                        _paragraphParametersEnabled = true;
                    }
                    _deleteButton.Enabled = true;

                    // Assign paragraph id to delete button for retrieval on deletion
                    _deleteButton.Tag = tile;
                    // Loading the text and the parameters can fire EditValueChanged and
                    // ContentChanged, which enable saving. Disabling it last keeps a fresh
                    // selection from counting as an edit.
                    _saveButton.Enabled = false;

                    // Restore tile control.
                    ParagraphsTileControl.EndUpdate();
                }
                else
                {
                    // Abort changing tile and current paragraph
                    ParagraphID = oldParagraphId;
                }
            }
        }

        /// <summary>
        /// Sets the paragraph parameters.
        /// </summary>
        /// <param name="dataRow">A datarow from the paragraph dataset.</param>
        private void UpdateParagraphParameters(DataRow dataRow)
        {
            foreach (BarEditItem barItem in _paraParameters)
            {
                if (dataRow[barItem.Name] is System.DBNull)
                {
                    barItem.EditValue = DBNull.Value;
                }
                else
                {
                    barItem.EditValue = dataRow[barItem.Name];
                }
            }
        }

        /// <summary>
        /// Method to populate the lefttree. Gets all root nodes.
        /// </summary>
        /// <returns>A default root node list.</returns>
        public static ArrayList RootNodes()
        {
            // One root node is built for each lease type. With no lease types, an empty list is
            // returned.
            ArrayList lists = new ArrayList();

            DataTable root = new DataTable();
            DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(root, "select lea_type from leatype order by 1");

            if (root.Rows.Count > 0)
            {
                foreach (DataRow temp in root.Rows)
                {
                    var temp1 = new cNodeType();
                    temp1.NodeName = temp["lea_type"].ToString();
                    temp1.ObjectCategory = "PARA_LEATYPE";
                    temp1.ObjectCatType = "Node";
                    temp1.NodeType = "PARA_LEATYPE";
                    temp1.NodeLevel = 1;
                    temp1.NodeCode = temp["lea_type"].ToString();
                    temp1.ShowList = true;
                    temp1.DspName = temp["lea_type"].ToString();
                    temp1.NodeIconName = "isye50";
                    temp1.UseSQLInTree = true;
                    temp1.ObjTable = "leatype";
                    temp1.IsRoot = true;
                    temp1.CanExpand = false;
                    lists.Add(temp1);
                }
            }

            return lists;
        }

        /// <summary>
        /// Method that asks if modifications should be saved.
        /// </summary>
        /// <returns>A bool indicating if the contract should not be change.</returns>
        private bool SaveModified()
        {
            bool cancel = false;
            // The prompt appears only while there are unsaved changes, and the enabled save button
            // is what marks them. The method returns true only when the user cancels.
            if (_saveButton.Enabled)
            {
                string answer = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("SAVEPARAGRAPH"), "");
                if (answer == "Yes")
                {
                    this.SetParagraphValues();
                    if (this.Save() == "OK")
                    {
                        _saveButton.Enabled = false;
                    }
                }
                else if (answer == "No")
                {
                    // If abort on modifications not allowed, the rows added must be removed.
                    if (_paragraphs.HasChanges(DataRowState.Added))
                    {
                        // RejectChanges discards every pending change in the dataset, not just the
                        // current paragraph. Added rows vanish, so the tiles are rebuilt to drop
                        // theirs.
                        _paragraphs.RejectChanges();
                        _saveButton.Enabled = false;
                        this.UpdateScreen();
                    }
                    else
                    {
                        _paragraphs.RejectChanges();
                        _saveButton.Enabled = false;
                    }
                }
                else if (answer == "Cancel")
                {
                    cancel = true;
                }
            }

            return cancel;
        }

        /// <summary>
        /// Method to get a dataset. Defined PARAGRAPH, but is in principle generic.
        /// </summary>
        /// <param name="ds">The dataset to contain the query result.</param>
        /// <param name="tableName">The name of the table to contain the rows.</param>
        /// <param name="sql">Query text.</param>
        private void GetDataSet(ref DataSet ds, string tableName, string sql)
        {
            string result = "OK";
            try
            {
                // Database errors are shown to the user and not thrown, so the dataset can stay
                // empty after a failed load.
                result = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds, tableName, sql);
                if (result != "OK")
                {
                    throw new DatabaseException(result);
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Method to generate a dummy contract with data from a PP-process. Used when previewing the paragraphs in a reprt.
        /// </summary>
        /// <returns>A LeieKontrakt.</returns>
        private LeieKontrakt GenerateDummyContract()
        {
            // Create contract
            LeieKontrakt dummyContract = new LeieKontrakt();

            // Leaselease
            DataRow newRow = dummyContract.DSObject.Tables["lealease"].NewRow();
            newRow["leafreq_type"] = "M1";
            // All sample rows share lealease_id -1. The dates run from today for five years.
            newRow["lealease_id"] = -1;
            newRow["lease_ident"] = "Test001";
            newRow["description"] = "Test kontrakt";
            newRow["rent_start_date"] = DateTime.Now;
            newRow["rent_end_date"] = DateTime.Now.AddYears(5);
            dummyContract.DSObject.Tables["lealease"].Rows.Add(newRow);

            // Leasepro
            newRow = dummyContract.DSObject.Tables["leasepro"].NewRow();
            newRow["lealease_id"] = -1;
            newRow["rent_object"] = "Test objekt";
            newRow["date_from"] = DateTime.Now;
            newRow["date_to"] = DateTime.Now.AddYears(5);
            newRow["area"] = 50;
            newRow["cost_year"] = 10000;
            dummyContract.DSObject.Tables["leasepro"].Rows.Add(newRow);

            // Leaseadd
            newRow = dummyContract.DSObject.Tables["leaseadd"].NewRow();
            newRow["lealease_id"] = -1;
            newRow["leaseadd_id"] = -1;
            newRow["cost_type"] = "Test type";
            newRow["cost_flag"] = "C";
            newRow["cost_cat"] = "Test";
            newRow["date_from"] = DateTime.Now;
            newRow["date_to"] = DateTime.Now.AddYears(5);
            newRow["num_units"] = 1;
            newRow["unit_description"] = "STK";
            newRow["costsforunit"] = 5000;
            dummyContract.DSObject.Tables["leaseadd"].Rows.Add(newRow);

            // Leasesub
            newRow = dummyContract.DSObject.Tables["leasesub"].NewRow();
            newRow["lealease_id"] = -1;
            newRow["leasesub_id"] = -2;
            newRow["cost_type"] = "Test type";
            newRow["cost_flag"] = "D";
            newRow["cost_cat"] = "Test";
            newRow["date_from"] = DateTime.Now;
            newRow["date_to"] = DateTime.Now.AddYears(5);
            newRow["num_units"] = 1;
            newRow["unit_description"] = "STK";
            newRow["costsforunit"] = 1000;
            dummyContract.DSObject.Tables["leasesub"].Rows.Add(newRow);

            // Leasepara
            // Same as use in reprt. (This query will return a plain datatable.)
            System.Data.OrderedEnumerableRowCollection<DataRow> paragraphs = _paragraphs.Tables["leaparagraph"].AsEnumerable().Where(row => row.Field<string>("lea_type") == this.ParagraphLeaseType).OrderBy(row => row.Field<double?>("sorting")).ThenBy(row => row.Field<string>("paragraph_ident"));

            // Got through all paragraphs in paragraph query and get them into a format (with leaease_id) that matches the leasepara table.
            DataTable paragraphsTmp = _paragraphs.Tables["leaparagraph"].Clone();
            // leasepara rows need a lealease_id. The clone adds it, and it is set to -1 to link
            // with the sample lease.
            paragraphsTmp.Columns.Add("lealease_id", typeof(int));

            int index = 0;
            foreach (DataRow row in paragraphs)
            {
                // ImportRow appends at the end, so index always points at the row just imported.
                paragraphsTmp.ImportRow(row);
                paragraphsTmp.Rows[index]["lealease_id"] = -1;
                dummyContract.DSObject.Tables["leasepara"].ImportRow(paragraphsTmp.Rows[index]);
                index++;
            }

            // The rows come from the in-memory dataset, so unsaved edits of the selected lease
            // type show in the preview.
            dummyContract.IsDummy = true;
            return dummyContract;
        }

        /// <summary>
        /// Handles click on preview button in the ribbon-edit control.
        /// </summary>
        /// <param name="sender">A barItem.</param>
        /// <param name="e">Not implemented.</param>
        private void _previewButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // ParagraphLeaseType is set only once a tile has been selected. Until then there is
            // nothing to preview.
            if (this.ParagraphLeaseType != null)
            {
                var p = new PreviewContract(this.GenerateDummyContract());
                p.ShowPreview();
            }
        }

        /// <summary>
        /// Handles checkstatechange.
        /// </summary>
        /// <param name="sender">A repositoryItemCheckEdit.</param>
        /// <param name="e">Not implemented.</param>
        private void flagRep_CheckStateChanged(object sender, EventArgs e)
        {
            _saveButton.Enabled = true;
        }

        /// <summary>
        /// Handles a check event.
        /// </summary>
        /// <param name="sender">A repositoryItemCheckEdit.</param>
        /// <param name="e">Not implemented.</param>
        private void flagRep_QueryCheckStateByValue(object sender, DevExpress.XtraEditors.Controls.QueryCheckStateByValueEventArgs e)
        {
            string tmp = null;
            if (e.Value != null)
            {
                tmp = e.Value.ToString();
            }

            // Only a stored value of -1 shows as checked. Any other value, null or DBNull shows as
            // unchecked.
            if (tmp == "-1")
            {
                e.CheckState = CheckState.Checked;
            }
            else
            {
                e.CheckState = CheckState.Unchecked;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Handles a value-change.
        /// </summary>
        /// <param name="sender">A repositoryItemCheckEdit.</param>
        /// <param name="e">Not implemented.</param>
        private void flagRep_QueryValueByCheckState(object sender, DevExpress.XtraEditors.Controls.QueryValueByCheckStateEventArgs e)
        {
            // Turns checked into -1 and unchecked into nothing (NULL)
            var state = e.CheckState;
            // This is the inverse of the mapping above, so the flag columns hold either -1 or
            // DBNull.
            if (state == CheckState.Checked)
            {
                e.Value = -1;
            }
            else
            {
                e.Value = DBNull.Value;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Handles change in lock values for kontrakt
        /// </summary>
        /// <param name="sender">A cJTRepositoryItemLookUpEditor object.</param>
        /// <param name="e">Not implemented.</param>
        private void paraParameters_EditValueChanged(object sender, System.EventArgs e)
        {
            _saveButton.Enabled = true;
        }

        /// <summary>
        /// Handles click on the new button in the ribbon
        /// </summary>
        /// <param name="sender">A barItem.</param>
        /// <param name="e">Not implemented.</param>
        private void _newButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.NewParagraph();
        }

        /// <summary>
        /// Handles click on the delete button.
        /// </summary>
        /// <param name="sender">A barItem.</param>
        /// <param name="e">Not implemented.</param>
        private void _deleteButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.DeleteParagraph();
        }

        /// <summary>
        /// Handles click on the save button in the ribbon-edit control.
        /// </summary>
        /// <param name="sender">A barItem.</param>
        /// <param name="e">Not implemented.</param>
        private void saveButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.SetParagraphValues();
            if (this.Save() == "OK")
            {
                _saveButton.Enabled = false;
                UpdateScreen(false);
            }
        }

        /// <summary>
        /// Handles keypreviews for saving fx.
        /// </summary>
        /// <param name="sender">A RichTextEdit.</param>
        /// <param name="e">Keydown event argument.</param>
        private void _richEditor_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+S goes through the same path as the save button and is marked handled, so the
            // editor does not process the key itself.
            if (e.Control && e.KeyCode == Keys.S)
            {
                // Save
                saveButton_ItemClick(null, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles mousedown eent for highlighting tiles.
        /// </summary>
        /// <param name="sender">A TileControl.</param>
        /// <param name="e">Not implemented.</param>
        private void _tileControl_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles mousedoubleclick eent for opening paragraph edit dialog.
        /// </summary>
        /// <param name="sender">A TileControl.</param>
        /// <param name="e">Not implemented.</param>
        private void _tileControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Console.WriteLine("Doubleclick");

            // Show dialog
            if (!this.SaveModified())
            {
                // The dialog edits the paragraph that is currently selected.
                var editPara = new NewParagraph(_leaType);
                var dataRow = _paragraphs.Tables[kTableName].Rows.Find(this.ParagraphID);
                if (dataRow == null)
                {
                    return;
                }

                editPara.LoadDataRow(dataRow);

                if (editPara.ShowDialog() == DialogResult.OK)
                {
                    editPara.SetDataRow(ref dataRow);
                    // The tiles are rebuilt to show the edited identifier and description without
                    // clicking the top tile. This keeps the current selection and text.
                    this.UpdateScreen(false);
                    // The dialog may change parameter columns, so the ribbon items are refreshed
                    // from the row.
                    this.UpdateParagraphParameters(dataRow);
                    // The dialog changed the row, so saving is enabled even though the editor text
                    // is unchanged.
                    _saveButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Handles change of tab, so that changing tab to preview will result in the selected contract
        /// being displayed.
        /// </summary>
        /// <param name="sender">A tabController.</param>
        /// <param name="e">Not implemented.</param>
        private void tabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // Switching to the preview tab builds the same sample contract as the preview button.
            if ((sender as cJTXtraTabControl).SelectedTabPage.Name == "previewPage" && this.ParagraphLeaseType != null)
            {
                var p = new PreviewContract(this.GenerateDummyContract());
                p.ShowPreview();
            }
        }

        /// <summary>
        /// Handles resize of a dockpanel. If the dock panel takes up to much width, the tiles will be orientated
        /// as flow horizontal.
        /// </summary>
        /// <param name="sender">A DockPanel.</param>
        /// <param name="e">Not used.</param>
        private void tileDockPanel_SizeChanged(object sender, System.EventArgs e)
        {
            // A panel wider than 250 pixels lays the tiles out horizontally. Narrower panels go
            // back to vertical.
            if ((sender as DevExpress.XtraBars.Docking.DockPanel).Width > 250)
            {
                ParagraphsTileControl.Orientation = System.Windows.Forms.Orientation.Horizontal;
            }
            else
            {
                ParagraphsTileControl.Orientation = System.Windows.Forms.Orientation.Vertical;
            }
        }

        /// <summary>
        /// Handles dock of a dockpanel, so that the tilecontrol fit better, when the panel is being docked.
        /// </summary>
        /// <param name="sender">A DockPanel.</param>
        /// <param name="e">Not used.</param>
        private void tileDockPanel_DockChanged(object sender, System.EventArgs e)
        {
            // Docking at the top or bottom switches the tiles to horizontal. Other dock positions
            // leave the orientation unchanged.
            if ((sender as DevExpress.XtraBars.Docking.DockPanel).Dock == DockingStyle.Bottom
                || (sender as DevExpress.XtraBars.Docking.DockPanel).Dock == DockingStyle.Top)
            {
                ParagraphsTileControl.Orientation = System.Windows.Forms.Orientation.Horizontal;
            }
        }

        /// <summary>
        /// Handles change to content, so that the save button is matched to the modified status of the content.
        /// </summary>
        /// <param name="sender">A RichEditControl.</param>
        /// <param name="e">Not used.</param>
        private void _richEditor_ContentChanged(object sender, System.EventArgs e)
        {
            // Content changes that leave Modified false do not enable saving.
            if (_richEditor.Modified)
            {
                _saveButton.Enabled = true;
            }
        }

        /// <summary>
        /// Dispose the components.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "ParagraphEditor";
        }

        /// <summary>
        /// Custom comparer to handle null and string values.
        /// </summary>
        /// <typeparam name="T">The type to compare.</typeparam>
        private class RowComparer<T> : IComparer<T>
        {
            /// <summary>
            /// Sorting order used to transform output.
            /// </summary>
            static private int sortOrderModifier = 1;

            /// <summary>
            /// sortOrderModifier is static, so every RowComparer of the same T shares one
            /// direction. The comparer constructed most recently decides the order for all of them.
            /// </summary>
            public RowComparer(SortOrder sortOrder)
            {
                if (sortOrder == SortOrder.Descending)
                {
                    sortOrderModifier = -1;
                }
                else if (sortOrder == SortOrder.Ascending)
                {
                    sortOrderModifier = 1;
                }
            }

            public int Compare(T x, T y)
            {
                int result = 0;
                // Nullable double values box to null when they have no value, so the casts give
                // null references here. The nullable branch below relies on that instead of
                // calling CompareTo on them.
                IComparable c_x = (IComparable)x;
                IComparable c_y = (IComparable)y;

                if (typeof(T) == typeof(Nullable<double>))
                {
                    // Either y or both are null
                    if (c_x == null && c_y == null)
                    {
                        result = 0;
                    }
                    else if (c_x == null)
                    {
                        // Ascending, nulls sort after every value. For example, sorting values 3,
                        // null and 1 come out as 1, 3, null. Descending multiplies by -1, which
                        // puts the nulls first.
                        result = 1;
                    }
                    else if (c_y == null)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = c_x.CompareTo(c_y);
                    }
                }
                else
                {
                    result = c_x.CompareTo(c_y);
                }

                return result * sortOrderModifier;
            }
        }
    }
}
