/*
 * Shows a tree of generated data built from a loaded step model next to a view of the model's
 * geometry, and turns that tree into group, object and item records for an import dialog. The
 * constructor stores the model and root load node, and the Load handler fills a display list from
 * the root's vertex buffers and hands it to the viewer. Generate runs a StepDataGen with the
 * model's non-empty config options and, on success, SetGenData fills only the tree's top level.
 * Deeper levels are built lazily in BeforeExpand, which replaces a placeholder child. Selecting a
 * tree node collects the GUIDs under it and highlights the matching model elements, and the button
 * converts the top-level entries into FDV groups and opens ImportForm modally.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraEditors;
using DravaVo;
using CommonLibraries.NorbeVo.Import;
using CommonLibraries.NorbeVo.IFCModel;

namespace CommonLibraries.NorbeVo.View
{
    public partial class GeneratedModelForm : XtraForm
    {
        /// <summary>
        /// Name key of the placeholder child put under a tree node whose real children are not
        /// built yet; BeforeExpand looks for this key to decide whether the node still needs
        /// filling.
        /// </summary>
        private const string VIRTUALNODE = "VIRTUALNODE";
        private List<IFCDisplayListItem> DisplayListItems;
        private DravaVo._IStepModelEvents_OnOutputTextEventHandler onModelOutText;
        /// <summary>
        /// Created by AddViewer in the constructor; DoResize and the Load handler call into it, so
        /// it must exist before the form loads.
        /// </summary>
        private IFCViewer ifcViewer;
        private StepModel model;
        /// <summary>
        /// The root's vertex buffers feed the display list on Load, and BuildEntryPointList starts
        /// its descent from this node.
        /// </summary>
        private StepLoadNode root;
        /// <summary>
        /// Created only in the Load handler; SelectFromGUID and genTree_AfterSelect call
        /// ClearSelection and ReDraw on it, so they depend on Load having run.
        /// </summary>
        private StepDisplayList displayList = null;
        /// <summary>
        /// Holds the last data passed to SetGenData; it is set to null at the start of every
        /// Generate call and stays null if generation fails.
        /// </summary>
        public StepDataGen results = null;
        public bool DelProsjekt = true;

        /// <summary>
        /// Passed on unchanged to ImportForm when the import list is built.
        /// </summary>
        public string IfcFileName { get; set; }
        /// <summary>
        /// Stored on the parent base object and passed to ImportForm; when non-empty it also
        /// decides whether ParentName is used.
        /// </summary>
        public string ParentObjectId { get; set; }
        /// <summary>
        /// Used as the parent base object's Name only when ParentObjectId is non-empty.
        /// </summary>
        public string ParentName { get; set; }

        private void DoResize()
        {
            ifcViewer.DoResize();
        }

        private void AddViewer()
        {
            // Filling its dock container makes the viewer take the whole right-hand panel of the
            // split container.
            ifcViewer = new IFCViewer();
            ifcViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainerControl1.Panel2.Controls.Add(ifcViewer);
        }

        /// <summary>
        /// The model and root are stored before the designer code runs, and AddViewer must come
        /// after InitializeComponent because it adds to splitContainerControl1.Panel2, which exists
        /// only after that call.
        /// </summary>
        public GeneratedModelForm(StepModel genmodel ,StepLoadNode genroot)
        {
            this.model = genmodel;
            this.root = genroot;
            InitializeComponent();
            AddViewer();
        }

        /// <summary>Shows the model's geometry in the viewer, so the generated entries can be picked in it.</summary>
        private void GeneratedModelForm_Load(object sender, EventArgs e)
        {
            displayList = new StepDisplayList();
            if (model != null && root != null)
            {
                // EnumVertexBuffers returns the number of buffers, which are then read by index;
                // ClearEnumVertexBuffers releases that enumeration once every buffer has been
                // added.
                int count = root.EnumVertexBuffers();
                for (int i = 0; i < count; i++)
                    displayList.Add(model, root.GetEnumVertexBuffer(i), null);
                root.ClearEnumVertexBuffers();
            }
            // The viewer gets a display list even when the model or root is null; in that case the
            // list is empty.
            ifcViewer.SetDisplayList(displayList);
            DoResize();
        }

        /// <summary>
        /// Only genInfo output repaints the form at once through Update; every other output type is
        /// ignored.
        /// </summary>
        private void model_OnOutputText(StepModelEventArgs eventArgs)
        {
            if (eventArgs.Type == outputType.genInfo)
                Update();
        }


        private void displayList_OnViewSelectedItem(ViewSelectArgs eventArgs)
        {
            StepLoadNode node = eventArgs.node();
            if (node != null)
            {
            }
        }

        /// <summary>
        /// The tree is cleared first, so a null argument, as Generate passes before building,
        /// leaves it empty. Only the root's direct child nodes become top-level tree nodes; their
        /// own children are added later on expansion.
        /// </summary>
        private void SetGenData(StepDataGen data)
        {
            genTree.Nodes.Clear();
            results = data;
            if (results != null && results.Root() != null)
            {
                StepGenNode nm = results.Root();
                for (int i = 0; i < nm.ChildCount; i++)
                {
                    TreeNode node = CreateGenTreeNode(nm.Child(i));
                    if (node != null)
                        genTree.Nodes.Add(node);
                }
            }
            else
                return;
        }

        /// <summary>
        /// The placeholder gives the TreeView something to show an expand button for, without
        /// building the subtree; genTree_BeforeExpand removes it and adds the real children.
        /// </summary>
        private void AddVirtualNode(TreeNode tNode)
        {
            TreeNode node = new TreeNode();
            node.Text = "Loading...";
            node.Name = VIRTUALNODE;
            tNode.Nodes.Add(node);
        }

        /// <summary>
        /// Each CreateGenTreeNode overload wraps one generated object in a TreeNode whose Tag
        /// records its kind and the object itself; null input gives null. Node entries keep the
        /// tree's default image 0 and get a placeholder when they have child nodes or groups.
        /// </summary>
        private TreeNode CreateGenTreeNode(StepGenNode node)
        {
            if (node != null)
            {
                TreeNode tNode = new TreeNode();
                StepGenTagNode tag = new StepGenTagNode();
                tag.type = StepGenTagNode.nodeType.node;
                tag.node = node;
                tNode.Tag = tag;
                tNode.Text = node.Name;
                if ((node.ChildCount > 0) || (node.GroupCount > 0)) AddVirtualNode(tNode);
                return tNode;
            }
            else
            {
                return null;
            }
        }

        private TreeNode CreateGenTreeNode(StepGenGroup group)
        {
            if (group != null)
            {
                TreeNode tNode = new TreeNode();
                StepGenTagNode tag = new StepGenTagNode();
                tag.type = StepGenTagNode.nodeType.group;
                tag.group = group;
                tNode.Tag = tag;
                tNode.Text = group.Name;
                // Groups use image 1 from genImageList.
                tNode.ImageIndex = tNode.SelectedImageIndex = 1;
                if ((group.ItemCount > 0) || (group.ValueCount > 0)) AddVirtualNode(tNode);
                return tNode;
            }
            else
            {
                return null;
            }
        }

        private TreeNode CreateGenTreeNode(StepGenItem item)
        {
            if (item != null)
            {
                TreeNode tNode = new TreeNode();
                StepGenTagNode tag = new StepGenTagNode();
                tag.type = StepGenTagNode.nodeType.item;
                tag.item = item;
                tNode.Tag = tag;
                tNode.Text = item.Guid;
                // Items with child items show image 5, others image 2; for example an item with
                // three children gets 5, a leaf item gets 2.
                tNode.ImageIndex = tNode.SelectedImageIndex = (item.ChildCount > 0) ? 5 : 2;
                if ((item.ChildCount > 0) || (item.ValueCount > 0)) AddVirtualNode(tNode);
                return tNode;
            }
            else
            {
                return null;
            }
        }

        private TreeNode CreateGenTreeNode(StepGenValue value)
        {
            if (value != null)
            {
                // The label joins name and value, so a value named Height with value 3 shows as
                // "Height = 3"; value nodes are leaves and never get a placeholder.
                TreeNode tNode = new TreeNode(value.Name + " = " + value.Value);
                StepGenTagNode tag = new StepGenTagNode();
                tag.type = StepGenTagNode.nodeType.value;
                tag.value = value;
                tNode.Tag = tag;
                tNode.ImageIndex = tNode.SelectedImageIndex = 3;
                return tNode;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// If no element has this GUID, or it cannot be selected, nothing changes, not even the
        /// current selection, because ClearSelection runs only inside the check.
        /// </summary>
        public void SelectFromGUID(string guid)
        {
            StepLoadNode node = model.Element(guid);
            if ((node != null) && (node.CanSelect != (int)eBool.False))
            {
                int currentId = displayList.ClearSelection();
                node.Selected = (int)eBool.True;
                displayList.ReDraw();
            }
        }

        /// <summary>
        /// Collects GUIDs depth first in preorder: the item's own GUID, then those of its child
        /// items. For item A with child B, and B with child C, the list gets A, B, C.
        /// </summary>
        private void GetGuids(ref List<string> guids, StepGenItem t)
        {
            guids.Add(t.Guid);
            for (int j = 0; j < t.ChildCount; j++)
                GetGuids(ref guids, t.Child(j));
        }

        /// <summary>
        /// A group has no GUID of its own and contributes only its items' GUIDs.
        /// </summary>
        private void GetGuids(ref List<string> guids, StepGenGroup t)
        {
            for (int j = 0; j < t.ItemCount; j++)
            {
                GetGuids(ref guids, t.Item(j));
            }
        }

        /// <summary>
        /// Child nodes are walked before groups, so their GUIDs come first in the list; a node adds
        /// no GUID of its own.
        /// </summary>
        private void GetGuids(ref List<string> guids, StepGenNode t)
        {
            for (int i = 0; i < t.ChildCount; i++)
                GetGuids(ref guids, t.Child(i));
            for (int i = 0; i < t.GroupCount; i++)
                GetGuids(ref guids, t.Group(i));
        }

        private void genTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                StepGenTagNode tag = e.Node.Tag as StepGenTagNode;
                if (tag == null) return;

                List<string> guids = new List<string>();
                // Node, group, item and Children entries take the GUIDs of everything under their
                // object; an itemChildren entry also includes the item's own GUID because it holds
                // the same item.
                if (tag.type == StepGenTagNode.nodeType.group)
                {
                    GetGuids(ref guids, tag.group);
                }
                else if (tag.type == StepGenTagNode.nodeType.node)
                {
                    GetGuids(ref guids, tag.node);
                }
                else if (tag.type == StepGenTagNode.nodeType.item)
                {
                    GetGuids(ref guids, tag.item);
                }
                else if (tag.type == StepGenTagNode.nodeType.itemChildren)
                {
                    GetGuids(ref guids, tag.item);
                }
                else if (tag.type == StepGenTagNode.nodeType.quantities)
                {
                    // Quantities, quantity and value entries carry no item to walk, so the item is
                    // taken from the parent: a quantity sits under a Quantities folder and a value
                    // under an item entry, and both of those hold the item.
                    if (e.Node.Parent != null)
                    {
                        StepGenTagNode parent = e.Node.Parent.Tag as StepGenTagNode;
                        if (parent.item != null)
                            GetGuids(ref guids, parent.item);
                    }
                }
                else if (tag.type == StepGenTagNode.nodeType.quantity)
                {
                    if (e.Node.Parent != null)
                    {
                        StepGenTagNode parent = e.Node.Parent.Tag as StepGenTagNode;
                        if (parent.item != null)
                            GetGuids(ref guids, parent.item);
                    }
                }
                else if (tag.type == StepGenTagNode.nodeType.value)
                {
                    if (e.Node.Parent != null)
                    {
                        StepGenTagNode parent = e.Node.Parent.Tag as StepGenTagNode;
                        if (parent.item != null)
                            GetGuids(ref guids, parent.item);
                    }
                }
                // Runs even when no GUID was collected, so such a selection only clears the
                // highlight; GUIDs with no matching or selectable element are skipped.
                int currentId = displayList.ClearSelection();
                foreach (string guid in guids)
                {
                    StepLoadNode node = model.Element(guid);
                    if ((node != null) && (node.CanSelect != (int)eBool.False))
                    {
                        node.Selected = (int)eBool.True;
                    }
                }
                displayList.ReDraw();
            }
        }

        private void genTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // The placeholder marks a node that has never been filled. Clearing it before adding
            // children means a later expansion finds no placeholder and keeps the children already
            // built.
            if ((e.Node != null) && (e.Node.Nodes.ContainsKey(VIRTUALNODE)))
            {
                e.Node.Nodes.Clear();
                StepGenTagNode tag = e.Node.Tag as StepGenTagNode;
                if (tag.type == StepGenTagNode.nodeType.node)
                {
                    // Child nodes are added before groups, the same order GetGuids uses.
                    for (int i = 0; i < tag.node.ChildCount; i++)
                        e.Node.Nodes.Add(CreateGenTreeNode(tag.node.Child(i)));
                    for (int i = 0; i < tag.node.GroupCount; i++)
                        e.Node.Nodes.Add(CreateGenTreeNode(tag.node.Group(i)));
                }
                else if (tag.type == StepGenTagNode.nodeType.group)
                {
                    for (int i = 0; i < tag.group.ItemCount; i++)
                        e.Node.Nodes.Add(CreateGenTreeNode(tag.group.Item(i)));
                }
                else if (tag.type == StepGenTagNode.nodeType.item)
                {
                    // An item expands into an optional Children folder and an optional Quantities
                    // folder, each with its own placeholder so it fills on its own expansion,
                    // followed by the item's values added directly.
                    if (tag.item.ChildCount > 0)
                    {
                        TreeNode cnode = new TreeNode("Children");
                        StepGenTagNode ctag = new StepGenTagNode();
                        ctag.type = StepGenTagNode.nodeType.itemChildren;
                        ctag.item = tag.item;
                        cnode.Tag = ctag;
                        AddVirtualNode(cnode);
                        e.Node.Nodes.Add(cnode);
                    }
                    if (tag.item.quantityCount > 0)
                    {
                        TreeNode cnode = new TreeNode("Quantities");
                        StepGenTagNode ctag = new StepGenTagNode();
                        ctag.type = StepGenTagNode.nodeType.quantities;
                        ctag.item = tag.item;
                        cnode.Tag = ctag;
                        // Image 4 marks the Quantities folder.
                        cnode.ImageIndex = cnode.SelectedImageIndex = 4;
                        AddVirtualNode(cnode);
                        e.Node.Nodes.Add(cnode);
                    }
                    for (int i = 0; i < tag.item.ValueCount; i++)
                        e.Node.Nodes.Add(CreateGenTreeNode(tag.item.Value(i)));
                }
                else if (tag.type == StepGenTagNode.nodeType.itemChildren)
                {
                    for (int i = 0; i < tag.item.ChildCount; i++)
                        e.Node.Nodes.Add(CreateGenTreeNode(tag.item.Child(i)));
                }
                else if (tag.type == StepGenTagNode.nodeType.quantities)
                {
                    // Each row reads "Unit [Method] = Quantity". A row whose unit matches the
                    // previous row's is grayed, so with units m2, m2, m3 only the second row is
                    // gray. The comparison starts against an empty unit, so the first row is
                    // grayed only when its unit is empty.
                    string currentUnit = "";
                    for (int i = 0; i < tag.item.quantityCount; i++)
                    {
                        StepGenUnitQuantity q = tag.item.Quantity(i);
                        string s = string.Format("{0} [{1}] = {2}", q.Unit, q.Method, q.Quantity.ToString());
                        TreeNode node = new TreeNode(s);
                        StepGenTagNode qtag = new StepGenTagNode();
                        // Quantity tags carry no item; genTree_AfterSelect gets the item from the
                        // parent folder instead.
                        qtag.type = StepGenTagNode.nodeType.quantity;
                        if (q.Unit.CompareTo(currentUnit) == 0)
                            node.ForeColor = System.Drawing.Color.Gray;
                        currentUnit = q.Unit;
                        node.Tag = qtag;
                        node.ImageIndex = node.SelectedImageIndex = 3;
                        e.Node.Nodes.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Descends through children whose IfcType is IfcProject, IfcSite, IfcBuilding or
        /// IfcBuildingStorey, and adds a node as an entry point once none of its children has one
        /// of those types. For root, IfcProject, IfcSite, IfcBuilding and two storeys, the entry
        /// points are the two storeys. Children of other types beside such level children are not
        /// followed, and a null node adds nothing.
        /// </summary>
        private void BuildEntryPointList(StepLoadNode node, List <StepLoadNode> entryPoints)
        {
            if (node == null)
                return;

            string nt;

            List<StepLoadNode> levelNodes = new List<StepLoadNode>();
            for (int i = 0; i < node.ChildCount; i++)
            {
                nt = node.Child(i).IfcType;
                if ((nt == "IfcProject") || (nt == "IfcSite") || (nt == "IfcBuilding") || (nt == "IfcBuildingStorey"))
                    levelNodes.Add(node.Child(i));
            }
            if (levelNodes.Count > 0)
            {
                foreach (StepLoadNode n in levelNodes)
                    BuildEntryPointList(n, entryPoints);
            }
            else
            {
                entryPoints.Add(node);
            }
        }

        public void Generate()
        {
            // The tree and results are cleared first, so a skipped or failed run leaves both
            // empty.
            SetGenData(null);
            if ((this.model != null) && (this.root != null))
            {
                if (this.model.CanGenerateData == (int)eBool.True)
                {
                    List<StepGenDataConfigOption> options = new List<StepGenDataConfigOption>();
                    // Only options that exist and have non-empty text are passed to the generator.
                    for (int i = 0; i < model.ConfigOptionCount; i++)
                    {
                        StepGenDataConfigOption opt = model.ConfigOption(i);
                        if ((opt != null) && (opt.text.Length > 0))
                            options.Add(opt);
                    }
                    StepDataGen gen = new StepDataGen();
                    foreach (StepGenDataConfigOption opt in options)
                        gen.SetConfigOption(opt);
                    List<StepLoadNode> entryPoints = new List<StepLoadNode>();
                    this.BuildEntryPointList(this.root, entryPoints);
                    if (entryPoints.Count > 0)
                    {
                    }

                    // The previous cursor is restored in both branches after BuildData returns.
                    Cursor currentCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    // Generation counts as successful only if BuildData does not return False and
                    // a root node exists; otherwise the generator's ErrorMsg is shown, or a
                    // general message when it is empty.
                    if ((gen.BuildData(model) != (int)eBool.False) && (gen.Root() != null))
                    {
                        SetGenData(gen);
                        Cursor.Current = currentCursor;
                    }
                    else
                    {
                        Cursor.Current = currentCursor;
                        if (gen.ErrorMsg.Length > 0)
                            MessageBox.Show(gen.ErrorMsg);
                        else
                            MessageBox.Show("An error occured when generating data.");
                    }
                }
            }
        }

        #region FDV

        /// <summary>
        /// Builds one FDVObjectItem from a generated item, with both Code and Guid set to its GUID.
        /// Child items are built recursively with this item as their parent and nested in
        /// ChildItems, so only the top item is appended to fdvItems.
        /// </summary>
        private void GetFDVObjectItems(ref List<FDVObjectItem> fdvItems, StepGenItem t, FDVBaseObject parentObject)
        {
            FDVObjectItem fdvObjectItem = new FDVObjectItem();
            fdvObjectItem.Code = t.Guid;
            fdvObjectItem.Guid = t.Guid;
            if (parentObject != null)
                fdvObjectItem.ParentObject = parentObject;

            if (t.ChildCount > 0)
            {
                List<FDVObjectItem> childItems = new List<FDVObjectItem>();
                for (int j = 0; j < t.ChildCount; j++)
                    GetFDVObjectItems(ref childItems, t.Child(j), fdvObjectItem);
                fdvObjectItem.ChildItems.AddRange(childItems);
            }

            for (int k = 0; k < t.ValueCount; k++)
            {
                // A value named "Navn" sets the item's Name.
                if (t.Value(k).Name == "Navn")
                    fdvObjectItem.Name = t.Value(k).Value;

                IFCProperty ifcProperty = new IFCProperty();
                ifcProperty.Name = t.Value(k).Name;
                // String, real and integer values become properties typed "string", "double" and
                // "int"; values of any other type keep an empty ValueType and are not added.
                if (t.Value(k).ValueType == genValueType.stringValue)
                {
                    ifcProperty.Value = t.Value(k).Value;
                    ifcProperty.ValueType = "string";
                }
                else if (t.Value(k).ValueType == genValueType.realValue)
                {
                    ifcProperty.ValueAsDouble = t.Value(k).realValue;
                    ifcProperty.ValueType = "double";
                }
                else if (t.Value(k).ValueType == genValueType.integerValue)
                {
                    ifcProperty.ValueAsInt = t.Value(k).IntValue;
                    ifcProperty.ValueType = "int";
                }
                ifcProperty.PropertyType = "Value";

                if (!string.IsNullOrEmpty(ifcProperty.ValueType))
                    fdvObjectItem.IFCProperties.Add(ifcProperty);

                // A value named ifctype, in any case, sets IFCType, but only string values fill
                // ifcProperty.Value, so other value types give IFCType no text.
                if (ifcProperty.Name.ToLower() == "ifctype")
                    fdvObjectItem.IFCType = ifcProperty.Value;
            }

            // Each quantity becomes a "double" property named "Unit [Method]"; for unit m2 and
            // method Gross the name is "m2 [Gross]". Unit is set and PropertyType is "Quantity".
            for (int i = 0; i < t.quantityCount; i++)
            {
                StepGenUnitQuantity q = t.Quantity(i);
                string s = string.Format("{0} [{1}]", q.Unit, q.Method);
                IFCProperty ifcProperty = new IFCProperty();

                ifcProperty.Name = s;
                ifcProperty.ValueType = "double";
                ifcProperty.ValueAsDouble = q.Quantity;
                ifcProperty.Unit = q.Unit;
                ifcProperty.PropertyType = "Quantity";
                fdvObjectItem.IFCProperties.Add(ifcProperty);
            }

            fdvItems.Add(fdvObjectItem);
        }

        /// <summary>
        /// A group becomes an FDVObject named after it. Code is cut to its first 255 characters, so
        /// a 300-character name keeps its full Name but a 255-character Code. Its items get the
        /// caller's parentObject, not this FDVObject, as their parent.
        /// </summary>
        private void GetFDVObjects(ref List<FDVObject> fdvobjects, StepGenGroup t, FDVBaseObject parentObject)
        {
            FDVObject fdvObject = new FDVObject();
            fdvObject.Code = t.Name;
            fdvObject.Name = t.Name;
            if ((fdvObject.Code != null) && (fdvObject.Code.Length > 255))
                fdvObject.Code = fdvObject.Code.Substring(0, 255);

            List<FDVObjectItem> items = new List<FDVObjectItem>();
            for (int j = 0; j < t.ItemCount; j++)
                GetFDVObjectItems(ref items, t.Item(j), parentObject);
            fdvObject.Items.AddRange(items);
            fdvobjects.Add(fdvObject);
        }

        /// <summary>
        /// A generated node becomes an FDVGroup one level below parentObject; child nodes become
        /// ChildGroups and groups become FDVObjects. The same parentObject is passed down at every
        /// depth, so nested groups get the same Level as this one. parentObject must be non-null
        /// because its Level is read.
        /// </summary>
        private void GetFDVObjects(ref List<FDVGroup> fdvGroups, StepGenNode t, FDVBaseObject parentObject)
        {
            FDVGroup fdvGroup = new FDVGroup();
            fdvGroup.ParentObject = parentObject;
            fdvGroup.Level = parentObject.Level + 1;
            fdvGroup.Name = t.Name;
            fdvGroup.Code = t.Name;
            if ((fdvGroup.Code != null) && (fdvGroup.Code.Length > 255))
                fdvGroup.Code = fdvGroup.Code.Substring(0, 255);

            

            List<FDVObject> fdvObjects = new List<FDVObject>();
            List<FDVGroup> childGroups = new List<FDVGroup>();
            for (int i = 0; i < t.ChildCount; i++)
                GetFDVObjects (ref childGroups, t.Child(i), parentObject);
            fdvGroup.ChildGroups = childGroups;

            for (int j = 0; j < t.GroupCount; j++)
                GetFDVObjects(ref fdvObjects, t.Group(j), parentObject);
            fdvGroup.FDVObjects = fdvObjects;
            
            fdvGroups.Add(fdvGroup);
        }

        private void GenerateFDVObjects()
        {

            FDVBaseObject parentObject = new FDVBaseObject();

            if (!string.IsNullOrEmpty(this.ParentObjectId))
            {
                parentObject.Name = ParentName;
            }
                
            // The id is copied even when empty; only the Name depends on it being set.
            parentObject.ObjectId = this.ParentObjectId;
            List<FDVGroup> fdvGroups = new List<FDVGroup>();
            // Only top-level tree entries of node kind are converted. They are read from the data
            // objects held in the Tags, so subtrees that were never expanded are still included.
            foreach (TreeNode node in this.genTree.Nodes)
            {
                StepGenTagNode tag = node.Tag as StepGenTagNode;
                if (tag.type == StepGenTagNode.nodeType.group)
                {
                }
                else if (tag.type == StepGenTagNode.nodeType.node)
                {
                    GetFDVObjects(ref fdvGroups, tag.node, parentObject);
                }
            }
            ImportForm f = new ImportForm(true);
            f.SetFDVDataSource(fdvGroups);
            f.IfcFileName = IfcFileName;
            f.ParentObjectId = this.ParentObjectId;
            // ShowDialog blocks until the import form is closed.
            f.ShowDialog();
        }

        #endregion

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // Works from the tree's current top-level entries, so if Generate has not filled the
            // tree the import form receives an empty group list.
            GenerateFDVObjects();
        }

    }
}
