/*
 * Form that loads an IFC model into a StepModel and shows it in three places: a tree of load
 * nodes, a property list for the selected node, and a geometry viewer fed from the root node's
 * vertex buffers. The constructors open the model before the form is shown. The Load handler then
 * builds the tree, creates the display list and passes it to the viewer, so selection calls that
 * use the display list need Load to have run first. Selection works both ways. Clicking a tree
 * node selects the nearest selectable ancestor in the display list, and a display-list selection
 * walks parent links to find and reveal the matching tree node. Buttons pass the loaded model and
 * root to import and generation forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using DravaVo;
using CommonLibraries.NorbeVo.Database;
using ModelArgsDlg = NorbeVo.ModelArgsDlg;

namespace CommonLibraries.NorbeVo.View
{
    public partial class StepModelTree : DevExpress.XtraEditors.XtraForm
    {
        #region Fields & Properties ========================================
        _IStepModelEvents_OnOutputTextEventHandler onModelOutText;
        /// <summary>
        /// Key of the placeholder child. loadTree_BeforeExpand looks for it to tell whether a
        /// node's real children still need to be built.
        /// </summary>
        const string VIRTUALNODE = "VIRTUALNODE";

        /// <summary>
        /// root is the first child of the model's root node and is the top of the shown tree;
        /// rootNode is its TreeNode. Both stay null until FillLoadTree finds such a child.
        /// </summary>
        StepLoadNode   root        = null;
        TreeNode       rootNode    = null;
        /// <summary>
        /// Created in StepModelTree_Load, so it is null until the form has loaded.
        /// </summary>
        StepDisplayList displayList = null;
        /// <summary>
        /// Assigned in OpenModel before LoadModel is called, so it is non-null even when loading
        /// then throws.
        /// </summary>
        StepModel       model       = null;
        StepDataGen     results     = null;
        bool DelProsjekt = true;

        public string IfcFileName { get; set; }
        public string ProBldCode { get; set; }
        public string ParentObjectId { get; set; }
        public string ParentName { get; set; }
        /// <summary>
        /// Copied from the import form after its dialog closes.
        /// </summary>
        public int ObjectsImported { get; set; }

        IFCViewer ifcViewer;
        #endregion

        #region Constructors =========================================

        /// <summary>Creates the window using the specified path</summary>
        /// <param name="fileName">Path to the file to use</param>
        public StepModelTree(string fileName)
        {
            IfcFileName = fileName;
            InitializeComponent();
            AddViewer();
            // This constructor hides the whole button panel, so the form is used only for viewing
            // and selection.
            this.importRooms.Visible = false;
            this.simpleButton2.Visible = false;
            this.simpleButton3.Visible = false;
            this.simpleButton4.Visible = false;
            this.textEdit1.Visible = false;
            this.textEditguid.Visible = false;
            this.panelControl1.Visible = false;
            
            // Opens with default settings and shows no dialog. Load errors are not caught here and
            // reach the caller.
            OpenModel(fileName, false);
        }
        /// <summary>Creates model window and open the selected IfcFile</summary>
        public StepModelTree(bool useConfig) 
        {
            try
            {
                InitializeComponent();
                AddViewer();

                this.simpleButton2.Visible = false;
                this.simpleButton3.Visible = false;
                this.simpleButton4.Visible = false;
                this.textEdit1.Visible = false;
                this.textEditguid.Visible = false;

                // With a config, rooms can be imported and the generate button is hidden; without
                // one, only the generate button is shown.
                if (useConfig)
                    this.importRooms.Visible = false;
                else
                    this.generateBFDVtn.Visible = false;
                

                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "Ifc files (*.ifc)|*.ifc|All files (*.*)|*.*";
                // If the user cancels, model stays null and StepModelTree_Load returns early,
                // leaving the form empty.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    OpenModel(dlg.FileName, useConfig);
                }
            }
            catch (Exception ex)
            {
                // Errors from the file dialog or from loading are shown as a message, and the form
                // is still created.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region StepDisplayList Event Handlers =======================

        void displayList_OnViewSelectedItem(ViewSelectArgs eventArgs)
        {
            StepLoadNode node = eventArgs.node();
            if (node != null)
            {
                // Mirrors a viewer selection into the tree.
                SelectLoadNode(node);
            }
        }
        #endregion
        #region IStepModel Event Handlers ============================
        void model_OnOutputText(StepModelEventArgs eventArgs)
        {
            if (eventArgs.Type == outputType.genInfo)
            {
                // Repaints the form on general info messages so output can appear while a long
                // load runs.
                this.Update();
            }
        }
        #endregion
        #region Local Methods ========================================
        
        void OpenModel(string fileName, bool useConfig)
        {
            StepModelArgs   args = NorbeVoForm.ModelArgs();
            args.AllowDefaultConfig = 1;
            args.AllowDefaultProfile = 1;
            args.ModelPath = fileName;

            if (useConfig)
            {
                // These defaults are used by editModelArgs only when the config or profile path is
                // empty.
                args.DefaultConfigPath = Application.UserAppDataPath + "\\Config.ifcc";
                args.DefaultProfilePath = Application.UserAppDataPath + "\\Default.ifcp";
                // Cancelling the dialog returns before a model is created, so model stays null.
                if (!editModelArgs(args))
                    return;
            }
             
            model = new StepModel();
            Cursor oldCursor=Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // LoadModel reports success as 1. Any other value restores the cursor and throws with
            // the model's error text.
            if (model.LoadModel(args) != 1)
            {
                Cursor.Current = oldCursor;
                throw new Exception("Unable too load model: " + args.ModelPath + "\r\n\r\n" + model.ErrorMsg);
            }

            // Takes the path from args because the dialog may have changed it.
            IfcFileName = args.ModelPath;

            Cursor.Current = oldCursor;
        }
        bool editModelArgs(StepModelArgs args)
        {
            ModelArgsDlg dlg = new ModelArgsDlg();

            dlg.IfcPath = args.ModelPath;
            dlg.ConfigPath = args.ConfigPath;
            // A null or empty config path falls back to the default. The profile path below
            // follows the same rule.
            if (dlg.ConfigPath == null || dlg.ConfigPath.Length == 0)
                dlg.ConfigPath = args.DefaultConfigPath;
            dlg.ProfilePath = args.ProfilePath;
            if (dlg.ProfilePath == null || dlg.ProfilePath.Length == 0)
                dlg.ProfilePath = args.DefaultProfilePath;

            // Only OK writes the dialog values back into args; cancel leaves args as they were.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                args.ModelPath = dlg.IfcPath;
                args.ConfigPath = dlg.ConfigPath;
                args.ProfilePath = dlg.ProfilePath;
                return true;
            }
            return false;
        }
        public void SelectFromGUID(string guid)
        {
            StepLoadNode node = model.Element(guid);
            // An unknown or non-selectable GUID leaves the current selection unchanged, but the
            // window is still activated.
            if (node != null && node.CanSelect != 0)
            {
                // Clears first so the found element ends up as the only selection.
                int ct=displayList.ClearSelection();
                node.Selected = 1;
                displayList.ReDraw();
            }
            this.Activate();
        }
        public void SelectFromGUID(List<string> guids)
        {
            // Clears even when no GUID matches, so the selection can end up empty.
            int ct = displayList.ClearSelection();
            foreach (string guid in guids)
            {
                StepLoadNode node = model.Element(guid);
                if (node != null && node.CanSelect != 0)
                {
                    node.Selected = 1;
                }
            }

            displayList.ReDraw();
            this.Activate();
        }
        void SelectLoadNode(StepLoadNode node)
        {
            if (node != null && root != null)
            {
                // Nodes are matched by NodePtr here and in the loops below, not by object
                // reference.
                if (node.NodePtr == root.NodePtr)
                    loadTree.SelectedNode = rootNode;
                else
                {
                    List<StepLoadNode> pat = new List<StepLoadNode>();

                    // Collects the chain from node up to, but not including, root, inserting at
                    // the front so it runs top-down. For example, node C under B under A under
                    // root gives pat = [A, B, C].
                    for (StepLoadNode t = node; t != null && t.NodePtr != root.NodePtr; t = t.Parent)
                    {
                        pat.Insert(0, t);
                    }

                    TreeNode n = rootNode;
                    int i;
                    int c;
                    for (c = 0; c < pat.Count && n != null; c++)
                    {
                        // Expanding first fires loadTree_BeforeExpand, which replaces the
                        // placeholder with real children so the search below can find pat[c].
                        n.Expand();
                        for (i = 0; i < n.Nodes.Count; i++)
                        {
                            StepLoadNode ln = n.Nodes[i].Tag as StepLoadNode;
                            if (ln != null && ln.NodePtr == pat[c].NodePtr)
                            {
                                break;
                            }
                        }
                        // If no child matches, for example because the node lies outside root, the
                        // method stops without changing the selection.
                        if (i < n.Nodes.Count)
                            n = n.Nodes[i];
                        else
                            return;
                    }

                    // Selects only when every step of the path matched a tree node.
                    if (c == pat.Count && n != null)
                    {
                        loadTree.SelectedNode = n;
                        n.EnsureVisible();
                    }
                }
            }
        }
        #endregion

        //==========================================================================================
        #region Tree Methods

        /// <summary>Creates a contained tree node that holds an IStepLoadNode object</summary>
        /// <param name="node">StepLoadNode object to use</param>
        /// <returns>TreeNode object with its tag set to the specified StepLoadNode object</returns>
        TreeNode CreateNode(StepLoadNode node)
        {
            // A null node gives a null TreeNode.
            if (node != null)
            {
                TreeNode tNode = new TreeNode();
                tNode.Tag = node;
                tNode.Text = node.DisplayName;
                tNode.ImageIndex = 0;
                // Image index: 0 for a plain node, 1 for an item, 2 for an item with a GUID, plus
                // 3 for a link node, giving 3 to 5. This matches the order of the six images in
                // treeImageList.
                if (node.Item > 0)
                {
                    tNode.ImageIndex++;
                    if (node.Guid.Length > 0)
                        tNode.ImageIndex++;
                }
                if (node.NodeType == loadNodeType.linkNode)
                    tNode.ImageIndex += 3;
                tNode.SelectedImageIndex = tNode.ImageIndex;
                // The placeholder makes the node show an expand glyph without building its
                // children yet.
                if (node.ChildCount > 0)
                    AddVirtualNode(tNode);
                return tNode;
            }

            return null;
        }

        /// <summary>Adds a dummy node to temporarily fill in a node so that it can be expanded later</summary>
        /// <param name="tNode">Parent node</param>
        private void AddVirtualNode(TreeNode tNode)
        {
            TreeNode node = new TreeNode();
            node.Text = "Loading...";
            node.Name = VIRTUALNODE;
            tNode.Nodes.Add(node);
        }

        /// <summary>Fills in the first two levels of the IfcProject object to be used to begin navigation</summary>
        void FillLoadTree()
        {
            loadTree.Nodes.Clear();

            // Only the first child of the model root becomes the tree. If there is none, the tree
            // stays empty and root stays null.
            if (model.Root() != null && model.Root().ChildCount > 0)
            {
                root = model.Root().Child(0);
                rootNode = CreateNode(root);

                if (rootNode != null)
                {
                    loadTree.Nodes.Add(rootNode);
                    // Expanding here fires loadTree_BeforeExpand, so the first level below root is
                    // built right away.
                    rootNode.Expand();
                }
            }
        }

        /// <summary>Occurs after a node has been selected.  The function selects the item in the Step window</summary>
        private void loadTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            StepLoadNode node=null, oNode=null;
            if (e.Node != null && e.Node.Tag != null)
            {
                oNode = node = e.Node.Tag as StepLoadNode;
                if (node != null && displayList != null)
                {
                    TreeNode n = e.Node;
                    // Climbs the tree until it reaches a selectable node, the root, or a node with
                    // no parent. If it reaches a tag that is not a StepLoadNode, node becomes null
                    // and nothing is selected.
                    while (node != null && node.CanSelect == 0 && node.NodePtr != root.NodePtr && node.Parent != null && n!=null)
                    {
                        node = null;
                        n = n.Parent;
                        if (n != null)
                            node = n.Tag as StepLoadNode;
                    }
                    if (node != null && node.CanSelect != 0)
                    {
                        int ct = displayList.ClearSelection();
                        node.Selected = 1;

                        displayList.ReDraw();
                    }
                }
            }

            // The property list always shows the clicked node (oNode), even when an ancestor was
            // selected in the viewer.
            FillPropertyList(oNode);
        }

        /// <summary>Occurs when a node is about to be expanded.  The function fills in the child nodes of the tree node</summary>
        private void loadTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Children are built only on the first expansion, while the placeholder is present;
            // later expansions reuse the existing nodes.
            if (e.Node.Nodes.ContainsKey(VIRTUALNODE))
            {
                e.Node.Nodes.Clear();
                StepLoadNode node = e.Node.Tag as StepLoadNode;
                if (node != null)
                {
                    for (int i = 0; i < node.ChildCount; i++)
                        e.Node.Nodes.Add(CreateNode(node.Child(i)));
                }
            }
        }
        #endregion

        #region List Methods

        /// <summary>Finds the properties of the node and adds them to the property list box</summary>
        void FillPropertyList(StepLoadNode node)
        {
            // Cleared even for a null node, so clicking a node without a tag empties the list.
            listView1.Items.Clear();

            if (node != null)
            {
                for (int i = 0; i < node.PropertyCount; i++)
                {
                    ListViewItem item = new ListViewItem();
                    item.Text = node.Property(i).Name;
                    item.SubItems.Add(node.Property(i).Value);
                    listView1.Items.Add(item);
                }
            }
        }

        #endregion

        #region Button methods

        private void importRooms_Click(object sender, EventArgs e)
        {
           // The traversal is given the model and the building code. The import form is shown only
           // when it produces buildings.
           NorbeVo.Import.TraverseModel visit = new Import.TraverseModel(model, this.ProBldCode);
                
            if (visit.Buildings != null)
            {
                // A building code is needed; without one, a message is shown instead.
                if (this.ProBldCode != null)
                {
                    ImportForm frm = new ImportForm(false);
                    frm.IfcFileName = this.IfcFileName;
                    frm.ProBldCode = this.ProBldCode;
                    frm.SetRoomDataSource(visit.AllRooms);
                    
                    frm.ShowDialog();
                    // Records how many objects the import form reports once its modal dialog
                    // closes.
                    ObjectsImported = frm.ObjectsImported;
                }
                else
                    DevExpress.XtraEditors.XtraMessageBox.Show("Bygning er ikke angitt");
             }

        }
        private void generateBtn_Click(object sender, EventArgs e)
        {
            // The form is given the model and the tree root. Generate is called after Show, so it
            // runs with the form already visible.
            GeneratedModelForm frm = new GeneratedModelForm(model, root);
            frm.ParentObjectId = this.ParentObjectId;
            frm.ParentName = this.ParentName;
            frm.IfcFileName = this.IfcFileName;
            frm.Show();
            frm.Generate();
        }
        private void simpleButton2_Click(object sender, EventArgs e)
        { // Change names of Floors and Rooms
            
            // Reads storeys and spaces, keyed by GUID, from the file whose path is in textEdit1.
            Dictionary<string, string> names = SDAI.SDAIExchange.GetElements(textEdit1.EditValue.ToString(), "IFCBUILDINGSTOREY");

            Dictionary<string, string> spaces = SDAI.SDAIExchange.GetElements(textEdit1.EditValue.ToString(), "IFCSPACE");
            // i is shared by both loops, so numbering continues. For example, 3 storeys get
            // NewName0 to NewName2, and the first space gets NewName3.
            int i = 0;
            int repRepo = SDAI.SDAIExchange.GetModel(textEdit1.EditValue.ToString());
            // A non-zero repRepo means the model was opened; only then are names updated.
            if (repRepo != 0)
            {
                foreach (string guid in names.Keys)
                {
                    SDAI.SDAIExchange.UpdateName("IFCBUILDINGSTOREY", guid, "NewName" + i.ToString(), repRepo);
                    i++;
                }

                foreach (string guid in spaces.Keys)
                {
                    SDAI.SDAIExchange.UpdateName("IFCSPACE", guid, "NewName" + i.ToString(), repRepo);
                    i++;
                }
            }
            // Writes the model back to the path in textEdit1.
            SDAI.SDAIExchange.SaveModel(textEdit1.EditValue.ToString(), repRepo);
            
        }

        private void simpleButton3_Click(object sender, EventArgs e)
        {
            int repRepo = SDAI.SDAIExchange.GetModel(textEdit1.EditValue.ToString());
            if (repRepo != 0)
            {
                // Called only when the model at the path in textEdit1 was opened.
                SDAI.SDAIExchange.GetParents(repRepo);
            }
        }

        private void simpleButton4_Click(object sender, EventArgs e)
        {

            // Selects the element whose GUID is typed in textEditguid.
            SelectFromGUID(textEditguid.EditValue.ToString());
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            // Copies the Value column of the first selected row into the GUID box that
            // simpleButton4 reads.
            textEditguid.EditValue = listView1.SelectedItems[0].SubItems[1].Text;
        }
        #endregion
        //==========================================================================================
        #region Viewer Methods

        private void AddViewer()
        {
            // The viewer is created in code and fills the right panel, so it must be added after
            // InitializeComponent has created splitContainerControl1.
            ifcViewer = new IFCViewer();

            ifcViewer.Dock = System.Windows.Forms.DockStyle.Fill;

            this.splitContainerControl1.Panel2.Controls.Add(ifcViewer);
        }

        /// <summary>Repositions the window view after resizing events</summary>
        void DoResize()
        {
            // Resize also comes while InitializeComponent scales the window, before AddViewer.
            if (ifcViewer != null)
                ifcViewer.DoResize();
        }
        /// <summary>Shows the loaded model: its load tree, and its geometry in the viewer.</summary>
        private void StepModelTree_Load(object sender, EventArgs e)
        {
            // With no model, for example after a cancelled file dialog, the tree, display list and
            // viewer are left unset.
            if (model == null)
                return;

            FillLoadTree();
            displayList = new StepDisplayList();
            if (root != null)
            {
                // Each enumerated vertex buffer of root is added to the display list, and the
                // enumeration is then cleared.
                int count = root.EnumVertexBuffers();
                for (int i = 0; i < count; i++)
                    displayList.Add(model, root.GetEnumVertexBuffer(i), null);
                root.ClearEnumVertexBuffers();
            }
            // Hands the display list to the viewer even when root is null, in which case the list
            // is empty.
            ifcViewer.SetDisplayList(displayList);
            DoResize();
        }
        private void StepModelTree_Resize(object sender, EventArgs e)
        {
            // Keeps the viewer in step with the window size.
            DoResize();
        }

        #endregion

        #region System

        /// <summary>Clean up any currently used resources</summary>
        protected override void Dispose(bool disposing)
        {
            // The viewer is a child control, so the base Dispose call takes care of it.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        //*************************************
        System.Windows.Forms.ImageList treeImageList;
        private System.ComponentModel.IContainer components = null;
        DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraEditors.SimpleButton importRooms;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.TextEdit textEdit1;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
        private TreeView loadTree;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private DevExpress.XtraEditors.SimpleButton simpleButton4;
        private DevExpress.XtraEditors.TextEdit textEditguid;
        private DevExpress.XtraEditors.SimpleButton generateBFDVtn;
        #region Window Designer
        /// <summary>Method for initializing all controls</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepModelTree));
            this.treeImageList = new System.Windows.Forms.ImageList(this.components);
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.textEditguid = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton4 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit1 = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.importRooms = new DevExpress.XtraEditors.SimpleButton();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
            this.loadTree = new System.Windows.Forms.TreeView();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.generateBFDVtn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditguid.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).BeginInit();
            this.splitContainerControl2.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeImageList
            // 
            this.treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
            this.treeImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.treeImageList.Images.SetKeyName(0, "node.bmp");
            this.treeImageList.Images.SetKeyName(1, "item.bmp");
            this.treeImageList.Images.SetKeyName(2, "element.bmp");
            this.treeImageList.Images.SetKeyName(3, "nodelink.bmp");
            this.treeImageList.Images.SetKeyName(4, "itemlink.bmp");
            this.treeImageList.Images.SetKeyName(5, "elementlink.bmp");
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.generateBFDVtn);
            this.panelControl1.Controls.Add(this.textEditguid);
            this.panelControl1.Controls.Add(this.simpleButton4);
            this.panelControl1.Controls.Add(this.simpleButton3);
            this.panelControl1.Controls.Add(this.textEdit1);
            this.panelControl1.Controls.Add(this.simpleButton2);
            this.panelControl1.Controls.Add(this.importRooms);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(1443, 53);
            this.panelControl1.TabIndex = 0;
            // 
            // textEditguid
            // 
            this.textEditguid.EditValue = "";
            this.textEditguid.Location = new System.Drawing.Point(759, 14);
            this.textEditguid.Name = "textEditguid";
            this.textEditguid.Size = new System.Drawing.Size(198, 20);
            this.textEditguid.TabIndex = 5;
            // 
            // simpleButton4
            // 
            this.simpleButton4.Location = new System.Drawing.Point(606, 13);
            this.simpleButton4.Name = "simpleButton4";
            this.simpleButton4.Size = new System.Drawing.Size(127, 23);
            this.simpleButton4.TabIndex = 4;
            this.simpleButton4.Text = "Test";
            this.simpleButton4.Click += new System.EventHandler(this.simpleButton4_Click);
            // 
            // simpleButton3
            // 
            this.simpleButton3.Location = new System.Drawing.Point(473, 13);
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Size = new System.Drawing.Size(127, 23);
            this.simpleButton3.TabIndex = 3;
            this.simpleButton3.Text = "Vis parents";
            this.simpleButton3.Click += new System.EventHandler(this.simpleButton3_Click);
            // 
            // textEdit1
            // 
            this.textEdit1.EditValue = @"c:\welralio\Blueberry.ifc";
            this.textEdit1.Location = new System.Drawing.Point(963, 14);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Size = new System.Drawing.Size(198, 20);
            this.textEdit1.TabIndex = 2;
            // 
            // simpleButton2
            // 
            this.simpleButton2.Location = new System.Drawing.Point(1185, 13);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(170, 23);
            this.simpleButton2.TabIndex = 1;
            this.simpleButton2.Text = "Oppdater navn på etasjer og rom";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // importRooms
            // 
            this.importRooms.Location = new System.Drawing.Point(340, 12);
            this.importRooms.Name = "simpleButton1";
            this.importRooms.Size = new System.Drawing.Size(127, 23);
            this.importRooms.TabIndex = 0;
            this.importRooms.Text = "Importer etasjer og rom";
            this.importRooms.Click += new System.EventHandler(this.importRooms_Click);
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 53);
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.splitContainerControl2);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(1443, 804);
            this.splitContainerControl1.SplitterPosition = 204;
            this.splitContainerControl1.TabIndex = 1;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // splitContainerControl2
            // 
            this.splitContainerControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl2.Horizontal = false;
            this.splitContainerControl2.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl2.Name = "splitContainerControl2";
            // 
            // splitContainerControl2.Panel1
            // 
            this.splitContainerControl2.Panel1.Controls.Add(this.loadTree);
            this.splitContainerControl2.Panel1.Text = "Panel1";
            // 
            // splitContainerControl2.Panel2
            // 
            this.splitContainerControl2.Panel2.Controls.Add(this.listView1);
            this.splitContainerControl2.Panel2.Text = "Panel2";
            this.splitContainerControl2.Size = new System.Drawing.Size(204, 804);
            this.splitContainerControl2.SplitterPosition = 388;
            this.splitContainerControl2.TabIndex = 0;
            this.splitContainerControl2.Text = "splitContainerControl2";
            // 
            // loadTree
            // 
            this.loadTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loadTree.HideSelection = false;
            this.loadTree.Location = new System.Drawing.Point(0, 0);
            this.loadTree.Name = "loadTree";
            this.loadTree.Size = new System.Drawing.Size(204, 388);
            this.loadTree.TabIndex = 3;
            this.loadTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.loadTree_BeforeExpand);
            this.loadTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.loadTree_AfterSelect);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(204, 411);
            this.listView1.TabIndex = 2;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 135;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 154;
            // 
            // generateBFDVtn
            // 
            this.generateBFDVtn.Location = new System.Drawing.Point(12, 13);
            this.generateBFDVtn.Name = "generateBtn";
            this.generateBFDVtn.Size = new System.Drawing.Size(127, 23);
            this.generateBFDVtn.TabIndex = 6;
            this.generateBFDVtn.Text = "Generer FDV-data";
            this.generateBFDVtn.Click += new System.EventHandler(this.generateBtn_Click);
            // 
            // StepModelTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1443, 857);
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.panelControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "StepModelTree";
            this.Text = "ISY FDV IFCViewer";
            this.Load += new System.EventHandler(this.StepModelTree_Load);
            this.Resize += new System.EventHandler(this.StepModelTree_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEditguid.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).EndInit();
            this.splitContainerControl2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
