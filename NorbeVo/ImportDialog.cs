/*
 * Shows a loaded step model so the user can inspect it and generate data from it. The caller sets
 * `model` before the form loads. On load, the model's root is shown as a load tree whose children
 * are built only when expanded, and its vertex buffers are handed to the embedded viewer.
 * Selecting a tree node highlights it in the viewer and lists its properties. The generate button
 * collects config options and entry points, builds a `StepDataGen` and shows it in the upper tree.
 * Once `results` is set, OK is enabled and the results can be saved as XML. Both trees use a named
 * placeholder child so that real children are built on first expansion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DravaVo;
using StepGenTagNode = CommonLibraries.NorbeVo.IFCModel.StepGenTagNode;

namespace NorbeVo {
  public partial class ImportDialog : Form {
    /// <summary>
    /// Must be set before the form loads; with it null, Load only syncs buttons and layout, and
    /// Generate stays disabled.
    /// </summary>
    public StepModel            model;
    /// <summary>
    /// Replaced by SetGenData. When it is non-null, OK is enabled and the results can be saved as
    /// XML.
    /// </summary>
    public StepDataGen          results;
    /// <summary>
    /// The first child of model.Root(), set by FillLoadTree; its NodePtr marks where upward walks
    /// over Parent stop.
    /// </summary>
    StepLoadNode                root;
    /// <summary>
    /// The TreeNode created for `root`; SelectLoadNode starts its downward search here.
    /// </summary>
    TreeNode                    rootNode;
    StepDisplayList             displayList;
    /// <summary>
    /// Stored so FormClosed can unsubscribe the same delegate instance that Load subscribed.
    /// </summary>
    _IStepModelEvents_OnOutputTextEventHandler   onModelOutText;
    /// <summary>
    /// The Name given to placeholder children; ContainsKey looks it up to tell an unexpanded node
    /// from one already filled.
    /// </summary>
    const string                VIRTUALNODE = "VIRTUALNODE";
    /// <summary>
    /// Handed to EntryPointForm and read back from it only when that form returns OK.
    /// </summary>
    public bool DelProsjekt = true;
    public ImportDialog() {
      InitializeComponent();
    }

    /// <summary>
    /// Shows the loaded model: its load tree, its geometry in the viewer and the buttons' state;
    /// the model's progress output goes to the status bar until the form closes.
    /// </summary>
    private void ImportDialog_Load(object sender, EventArgs e) {
      if (model != null) {
        // The handler is kept in a field rather than created inline, so FormClosed can remove it
        // later.
        onModelOutText = new _IStepModelEvents_OnOutputTextEventHandler(model_OnOutputText);
        model.OnOutputText += onModelOutText;
        FillLoadTree();
        displayList = new StepDisplayList();
        if (root != null) {
          // EnumVertexBuffers returns how many buffers it gathered; each is added to the display
          // list by index, then the gathered list is released.
          int count = root.EnumVertexBuffers();
          for (int i = 0; i < count; i++) {
            displayList.Add(model, root.GetEnumVertexBuffer(i), null);
          }
          root.ClearEnumVertexBuffers();
        }
        // Runs even when the load tree found no root, so the viewer then gets an empty display
        // list.
        axIsyIfc1.SetDisplayList(displayList);
      }
      // Toolbar check states are read back from the viewer, so they match its current settings
      // even when no model was given.
      PlotCheckButtons();
      UpdateUI();
      DoResize();
    }

    private void ImportDialog_FormClosed(object sender, FormClosedEventArgs e) {
      if (model != null) {
        // Without this removal the model would keep calling into a closed form.
        model.OnOutputText -= onModelOutText;
      }
    }

    /// <summary>
    /// Only progress messages reach the status bar; other output types are dropped.
    /// </summary>
    void model_OnOutputText(StepModelEventArgs eventArgs) {
      if (eventArgs.Type == outputType.outputProgress) {
        toolStripStatusLabel1.Text = "Generating: " + eventArgs.Value;
        // Update repaints the label at once, so progress stays visible while a long call holds the
        // UI thread.
        Update();
      }
    }

    /// <summary>
    /// OK is enabled only after data has been generated; Generate is enabled only when the model
    /// reports CanGenerateData as exactly 1.
    /// </summary>
    void UpdateUI() {
      button1.Enabled = results != null;
      genButton.Enabled = model != null && model.CanGenerateData == 1;
    }
    /// <summary>
    /// Lays out buttons and the viewer from the client size, with sp as half a button height. For
    /// example, 23-pixel buttons give sp = 11 by integer division. With an 889x615 client and
    /// 75-wide buttons, OK goes to (803, 582) and Cancel to (717, 582). Generate keeps its X and
    /// takes OK's Y, and the split container gets 615 - 44 = 571 pixels of height.
    /// </summary>
    void DoResize() {
      int sp = button1.Height / 2;
      Point p = new Point();
      p.X = ClientSize.Width - button1.Width - sp;
      p.Y = ClientSize.Height - 3 * sp;
      button1.Location = p;
      p.X = p.X - button2.Width - sp;
      button2.Location = p;
      p = genButton.Location;
      p.Y = button1.Location.Y;
      genButton.Location = p;
      splitContainer1.Height = ClientSize.Height - 4 * sp;
      int statusStripHeight = statusStrip1.Visible ? statusStrip1.Height: 0;
      // The viewer fills the panel below toolStrip1 and above the status strip, which only counts
      // while visible.
      axIsyIfc1.SetBounds(0,toolStrip1.Height ,splitContainer2.Panel2.Width ,splitContainer2.Panel2.Height-toolStrip1.Height-statusStripHeight);
    }
    /// <summary>
    /// Repeats DoResize's viewer sizing, so moving the splitter also resizes the viewer.
    /// </summary>
    private void splitContainer2_Panel2_Resize(object sender, EventArgs e) {
      int statusStripHeight = statusStrip1.Visible ? statusStrip1.Height : 0;
      axIsyIfc1.SetBounds(0, toolStrip1.Height, splitContainer2.Panel2.Width, splitContainer2.Panel2.Height - toolStrip1.Height - statusStripHeight);
    }
    private void ImportDialog_Resize(object sender, EventArgs e) {
      DoResize();
    }
    /// <summary>
    /// Passes the event's load node to SelectLoadNode; a null node changes nothing.
    /// </summary>
    void displayList_OnViewSelectedItem(ViewSelectArgs eventArgs) {
      StepLoadNode    node = eventArgs.node();
      if (node != null) {
        SelectLoadNode(node);
      }
    }
    /// <summary>
    /// Builds the chain of ancestors below `root` and prepends each one, so path[0] is a direct
    /// child of the root. For example, node C under B under A under root gives [A, B, C]. The tree
    /// is then walked down one level per entry, matching children by NodePtr.
    /// </summary>
    void SelectLoadNode(StepLoadNode node) {
      if (node != null && root != null) {
        if (node.NodePtr == root.NodePtr) {
          loadTree.SelectedNode = rootNode;
          return;
        }
        List<StepLoadNode>  path = new List<StepLoadNode>();
        StepLoadNode            n = node;
        while (n != null && n.NodePtr != root.NodePtr) {
          path.Insert(0, n);
          n = n.Parent;
        }
        TreeNode            tNode = rootNode;
        int                     index;
        int                     i = 0;
        while (i < path.Count && tNode != null) {
          // Expanding first fires loadTree_BeforeExpand, which replaces the placeholder with real
          // children before they are searched.
          tNode.Expand();
          for (index = 0; index < tNode.Nodes.Count; index++) {
            n = tNode.Nodes[index].Tag as StepLoadNode;
            if (n != null && n.NodePtr == path[i].NodePtr) {
              break;
            }
          }
          if (index < tNode.Nodes.Count) {
            tNode = tNode.Nodes[index];
          } else {
            // A level with no matching child stops the walk. The check below then sees i <
            // path.Count and selects nothing.
            break;
          }
          i++;
        }
        if (i == path.Count && tNode != null) {
          loadTree.SelectedNode = tNode;
          tNode.EnsureVisible();
        }
      }
    }
    /// <summary>
    /// The image index adds up: +1 for an item, another +1 if that item has a Guid, and +3 for a
    /// nodeLoad type. For example, a nodeLoad item with a Guid gets 0+1+1+3 = 5, the sixth of
    /// treeImageList's six images.
    /// </summary>
    TreeNode CreateNode(StepLoadNode node) {
      if (node != null) {
        TreeNode    tNode = new TreeNode();
        tNode.Tag = node;
        tNode.Text = node.DisplayName;
        tNode.ImageIndex = 0;
        if (node.Item > 0) {
          tNode.ImageIndex += 1;
          if (node.Guid.Length > 0) {
            tNode.ImageIndex += 1;
          }
        }
        if (node.NodeType == loadNodeType.nodeLoad) {
          tNode.ImageIndex += 3;
        }
        tNode.SelectedImageIndex = tNode.ImageIndex;
        if (node.ChildCount > 0) {
          // Children are not built here; a placeholder makes the expand box show until
          // loadTree_BeforeExpand fills them in.
          AddVirtualNode(tNode);
        }
        return tNode;
      }
      return null;
    }

    /// <summary>
    /// The placeholder's Name must equal VIRTUALNODE, because both BeforeExpand handlers test for
    /// that key.
    /// </summary>
    private void AddVirtualNode(TreeNode tNode) {
      TreeNode    virt = new TreeNode();
      virt.Text = "Loading...";
      virt.Name = VIRTUALNODE;
      tNode.Nodes.Add(virt);
    }

    /// <summary>
    /// Only the first child of the model's root is shown. If the model root is missing or
    /// childless, the tree stays empty and `root` keeps its earlier value.
    /// </summary>
    private void FillLoadTree() {
      loadTree.Nodes.Clear();
      if (model.Root() != null && model.Root().ChildCount > 0) {
        root = model.Root().Child(0);
        rootNode = CreateNode(root);
        if (rootNode != null) {
          loadTree.Nodes.Add(rootNode);
          rootNode.Expand();
        }
      }
    }

    /// <summary>
    /// If the clicked node cannot be selected, the loop walks up through parent TreeNodes until it
    /// reaches one that can. It stops at the root node or at a node with no Parent. The viewer then
    /// highlights only that node, while the property list still shows the node actually clicked.
    /// </summary>
    private void loadTree_AfterSelect(object sender, TreeViewEventArgs e) {
      StepLoadNode    node = null;
      StepLoadNode    origNode = null;
      if (e.Node != null && e.Node.Tag != null) {
        origNode = node = e.Node.Tag as StepLoadNode;
        if (node != null && displayList != null) {
          TreeNode    tNode = e.Node;
          while (node != null && node.CanSelect == 0 && (node.NodePtr!=root.NodePtr && node.Parent != null && tNode != null)) {
            node = null;
            tNode = tNode.Parent;
            if (tNode != null) {
              node = tNode.Tag as StepLoadNode;
            }
          }
          if (node != null && node.CanSelect != 0) {
            // The previous selection is cleared first, so only one node is highlighted and
            // redrawn.
            displayList.ClearSelection();
            node.Selected = 1;
            displayList.ReDraw();
          }
        }
      }
      FillPropertyList(origNode);
    }
    /// <summary>
    /// Children are built only while the placeholder is present, so the first expansion fills the
    /// node and later expansions leave it unchanged.
    /// </summary>
    void loadTree_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
      if (e.Node.Nodes.ContainsKey(VIRTUALNODE)) {
        e.Node.Nodes.Clear();
        StepLoadNode    node = e.Node.Tag as StepLoadNode;
        if (node != null) {
          for (int i = 0; i < node.ChildCount; i++) {
            e.Node.Nodes.Add(CreateNode(node.Child(i)));
          }
        }
      }
    }
    /// <summary>
    /// The list is cleared first; a null node leaves it empty.
    /// </summary>
    void FillPropertyList(StepLoadNode node) {
      listView1.Items.Clear();
      if (node != null) {
        for (int i = 0; i < node.PropertyCount; i++) {
          ListViewItem    item = new ListViewItem();
          item.Text = node.Property(i).Name;
          item.SubItems.Add(node.Property(i).Value);
          listView1.Items.Add(item);
        }
      }
    }

    /// <summary>
    /// The viewer's AABB text replaces whatever the status label showed, including progress text.
    /// </summary>
    private void axIsyIfc1_AABBTextChanged(object sender, AxDravaVo._DIsyIfcEvents_AABBTextChangedEvent e) {
      toolStripStatusLabel1.Text = e.text;
    }
    /// <summary>
    /// Each viewer flag is an int where 1 means on. The three render buttons compare against a
    /// single RenderMode, so at most one of them is checked.
    /// </summary>
    void PlotCheckButtons() {
      plotAnimate.Checked = axIsyIfc1.AnimateGoto == 1;
      plotWireFrame.Checked = axIsyIfc1.RenderMode == plotRenderMode.renderWireframe;
      plotTransparent.Checked = axIsyIfc1.RenderMode == plotRenderMode.renderTransparent;
      plotSolid.Checked = axIsyIfc1.RenderMode == plotRenderMode.renderSolid;
      plotClickRotate2.Checked = axIsyIfc1.ClickRotate2 == 1;
      plotModelSelectionRotate2.Checked = axIsyIfc1.ModelSelectionRotate2 == 1;
      plotGotoPost.Checked = axIsyIfc1.ModelSelectionGotoOwner == 1;
      plotShowSpaces.Checked = axIsyIfc1.RenderSpaces == 1;
      plotShowStatusbar.Checked = statusStrip1.Visible;
      plotShowTooltip.Checked = axIsyIfc1.ShowTooltip == 1;
      plotUseOffset.Checked = axIsyIfc1.UseModelTranslations == 1;
    }
    void plotHome_Click(object sender, EventArgs e){
      axIsyIfc1.Home();
    }
    void plotWireFrame_Click(object sender, EventArgs e) {
      axIsyIfc1.RenderMode = plotRenderMode.renderWireframe;
      PlotCheckButtons();
    }
    void plotTransparent_Click(object sender, EventArgs e) {
      axIsyIfc1.RenderMode = plotRenderMode.renderTransparent;
      PlotCheckButtons();
    }
    void plotSolid_Click(object sender, EventArgs e) {
      axIsyIfc1.RenderMode = plotRenderMode.renderSolid;
      PlotCheckButtons();
    }
    void plotAnimate_Click(object sender, EventArgs e) {
      // Toggles between 0 and 1; any other non-zero value is set to 0.
      axIsyIfc1.AnimateGoto = axIsyIfc1.AnimateGoto==0 ? 1 : 0;
      PlotCheckButtons();
    }
    void plotClickRotate2_Click(object sender, EventArgs e) {
      axIsyIfc1.ClickRotate2 = axIsyIfc1.ClickRotate2 == 0 ? 1 : 0;
      PlotCheckButtons();
    }
    void plotModelSelectionRotate2_Click(object sender, EventArgs e) {
      axIsyIfc1.ModelSelectionRotate2 = axIsyIfc1.ModelSelectionRotate2 == 0 ? 1 : 0;
      PlotCheckButtons();
    }
    void plotGotoPost_Click(object sender, EventArgs e) {
      axIsyIfc1.ModelSelectionGotoOwner = axIsyIfc1.ModelSelectionGotoOwner == 0 ? 1 : 0;
      PlotCheckButtons();
    }
    void plotShowSpaces_Click(object sender, EventArgs e) {
      axIsyIfc1.RenderSpaces = axIsyIfc1.RenderSpaces == 0 ? 1 : 0;
      PlotCheckButtons();
    }
    void plotShowTooltip_Click(object sender, EventArgs e) {
      axIsyIfc1.ShowTooltip = axIsyIfc1.ShowTooltip == 0 ? 1 : 0;
      PlotCheckButtons();
    }
    /// <summary>
    /// DoResize lets the viewer take or give back the strip's height.
    /// </summary>
    void plotShowStatusbar_Click(object sender, EventArgs e) {
      statusStrip1.Visible = !statusStrip1.Visible;
      DoResize();
    }
    void plotUseOffset_Click(object sender, EventArgs e) {
      axIsyIfc1.UseModelTranslations = axIsyIfc1.UseModelTranslations == 0 ? 1 : 0;
      PlotCheckButtons();
    }

    void plotHideSelected_Click(object sender, EventArgs e) {
      axIsyIfc1.HideSelected();
    }
    void plotShowHidden_Click(object sender, EventArgs e) {
      axIsyIfc1.ShowAllHidden();
    }

    /// <summary>
    /// Only the children of results.Root() become top-level tree nodes; the root itself is not
    /// shown. Passing null clears the tree and disables OK through UpdateUI.
    /// </summary>
    private void SetGenData(StepDataGen data) {
      genTree.Nodes.Clear();
      results = data;
      if (results != null && results.Root()!=null) {
        StepGenNode   node = results.Root();
        for (int i = 0; i < node.ChildCount; i++) {
          TreeNode  tNode = CreateGenTreeNode(node.Child(i));
          if (tNode != null) {
            genTree.Nodes.Add(tNode);
          }
        }
      }
      UpdateUI();
    }
    private void genButton_Click(object sender, EventArgs e) {
      // Clearing first drops old results and disables OK, so cancelling either follow-up dialog
      // leaves no stale data.
      SetGenData(null);
      if (model != null && root != null && model.CanGenerateData == 1) {
        List<StepGenDataConfigOption>   options = new List<StepGenDataConfigOption>();
        for (int i = 0; i < model.ConfigOptionCount; i++) {
          StepGenDataConfigOption   option = model.ConfigOption(i);
          // Options with empty text are skipped; they are neither shown in OptionListForm nor
          // passed to the generator.
          if (option != null && option.text.Length>0) {
            options.Add(option);
          }
        }
        OptionListForm optionForm = new OptionListForm();
        optionForm.optionList = options;
        if (optionForm.ShowDialog() != DialogResult.OK) {
          return;
        }
        StepDataGen    data = new StepDataGenClass();

        // Each option object kept for the option form is then passed to the generator.
        foreach(StepGenDataConfigOption option in options){
          data.SetConfigOption(option);
        }

        List<StepLoadNode>      entryPoints = new List<StepLoadNode>();
        BuildEntryPointList(root, entryPoints);
        // The entry point form is shown only when BuildEntryPointList found entries; cancelling it
        // stops generation.
        if (entryPoints.Count > 0) {
          EntryPointForm    form = new EntryPointForm();
          form.entryPoints = entryPoints;
          form.DelProsjekt = (DelProsjekt);
          if (form.ShowDialog() != DialogResult.OK) {
            return;
          }
          DelProsjekt = (form.DelProsjekt);
        }

        data.AddRequiredGroupon("Navn");
        data.AddRequiredGroupon("IfcType");
        data.AddRequiredGroupon("NS_kode");
        data.AddRequiredGroupon("NS_versjon");
        data.AddRequiredGroupon("Element");
        data.AddRequiredGroupon("ElementNavn");
        data.AddRequiredGroupon("PostTekst");
        data.AddRequiredGroupon("MultiType");
        data.AddRequiredGroupon("Enhet");
        data.AddIllegalGroupon("DelProsjekt");


        // The wait cursor lasts only for the synchronous BuildData call. The earlier cursor is
        // restored in both branches before any message box appears.
        Cursor        curs = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        // Success needs both a non-zero return and a non-null root; otherwise ErrorMsg is shown if
        // present, or a generic message if not.
        if (data.BuildData(model)!= 0 && data.Root() != null) {
          SetGenData(data);
          Cursor.Current = curs;
        } else {
          Cursor.Current = curs;
          if (data.ErrorMsg.Length>0) {
            MessageBox.Show(data.ErrorMsg);
          } else {
            MessageBox.Show("An error occured when generating data.");
          }
        }
        // Progress messages overwrite the status label during generation, so the viewer's AABB
        // text is put back afterwards.
        toolStripStatusLabel1.Text = axIsyIfc1.GetAABBText();
      }
    }

    /// <summary>
    /// Descends through children whose IfcType is IfcProject, IfcSite, IfcBuilding or
    /// IfcBuildingStorey. A node with no such child becomes an entry point itself. For example,
    /// root with a site, the site with a building, and the building with storeys A and B, none of
    /// which have spatial children, yields [A, B].
    /// </summary>
    void BuildEntryPointList(StepLoadNode node,List<StepLoadNode> entryPoints){
      if (node == null) {
        return;
      }
      string              list;
      List<StepLoadNode>  modifiedNodes = new List<StepLoadNode>();
      for(int i=0;i<node.ChildCount;i++){
        list = node.Child(i).IfcType;
        if (list == "IfcProject" || list == "IfcSite" || list == "IfcBuilding" || list == "IfcBuildingStorey") {
          modifiedNodes.Add(node.Child(i));
        }
      }
      if (modifiedNodes.Count > 0) {
        foreach (StepLoadNode modifiedNode in modifiedNodes) {
          BuildEntryPointList(modifiedNode, entryPoints);
        }
      } else {
        entryPoints.Add(node);
      }
    }

    /// <summary>
    /// The tag records which kind of object this TreeNode wraps, so genTree_BeforeExpand knows how
    /// to build its children. The image stays at genTree's default index 0.
    /// </summary>
    TreeNode CreateGenTreeNode(StepGenNode node) {
      if (node != null) {
        TreeNode            tNode = new TreeNode();
        StepGenTagNode      tag = new StepGenTagNode();
        tag.type = StepGenTagNode.nodeType.node;
        tag.node = node;
        tNode.Tag = tag;
        tNode.Text = node.Name;
        if (node.ChildCount > 0 || node.GroupCount > 0) {
          AddVirtualNode(tNode);
        }
        return tNode;
      }
      return null;
    }
    TreeNode CreateGenTreeNode(StepGenGroup group) {
      if (group != null) {
        TreeNode            tNode = new TreeNode();
        StepGenTagNode      tag = new StepGenTagNode();
        tag.type = StepGenTagNode.nodeType.group;
        tag.group = group;
        tNode.Tag = tag;
        tNode.Text = group.Name;
        // Groups use image 1; a placeholder is added if the group has items or values.
        tNode.ImageIndex = tNode.SelectedImageIndex = 1;
        if (group.ItemCount > 0 || group.ValueCount > 0) {
          AddVirtualNode(tNode);
        }
        return tNode;
      }
      return null;
    }
    TreeNode CreateGenTreeNode(StepGenItem item) {
      if (item != null) {
        TreeNode            tNode = new TreeNode();
        StepGenTagNode      tag = new StepGenTagNode();
        tag.type = StepGenTagNode.nodeType.item;
        tag.item = item;
        tNode.Tag = tag;
        tNode.Text = item.Guid;
        // The node is labelled with the item's Guid and uses image 5 when the item has children,
        // else image 2.
        tNode.ImageIndex = tNode.SelectedImageIndex = item.ChildCount>0 ? 5 : 2;
        if (item.ChildCount > 0 || item.ValueCount>0) {
          AddVirtualNode(tNode);
        }
        return tNode;
      }
      return null;
    }
    /// <summary>
    /// Values are leaves shown as "name = value", so no placeholder is added.
    /// </summary>
    TreeNode CreateGenTreeNode(StepGenValue value) {
      if (value != null) {
        TreeNode            tNode = new TreeNode(value.Name + " = " + value.Value);
        StepGenTagNode      tag = new StepGenTagNode();
        tag.type = StepGenTagNode.nodeType.value;
        tag.value = value;
        tNode.Tag = tag;
        tNode.ImageIndex = tNode.SelectedImageIndex = 3;
        return tNode;
      }
      return null;
    }
    /// <summary>
    /// Dispatches on the tag type. Nodes get child nodes followed by groups, groups get their
    /// items, and items get optional "Children" and "Quantities" folders followed by their values.
    /// Each folder has its own placeholder and is filled when it is itself expanded.
    /// </summary>
    private void genTree_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
      if (e.Node!=null && e.Node.Nodes.ContainsKey(VIRTUALNODE)) {
        e.Node.Nodes.Clear();
        StepGenTagNode    tag = e.Node.Tag as StepGenTagNode;
        if (tag.type == StepGenTagNode.nodeType.node) {
          for (int i = 0; i < tag.node.ChildCount; i++) {
            e.Node.Nodes.Add(CreateGenTreeNode(tag.node.Child(i)));
          }
          for (int i = 0; i < tag.node.GroupCount; i++) {
            e.Node.Nodes.Add(CreateGenTreeNode(tag.node.Group(i)));
          }
        } else if (tag.type == StepGenTagNode.nodeType.group) {
          for (int i = 0; i < tag.group.ItemCount; i++) {
            e.Node.Nodes.Add(CreateGenTreeNode(tag.group.Item(i)));
          }
        } else if (tag.type == StepGenTagNode.nodeType.item) {
          if (tag.item.ChildCount > 0) {
            TreeNode              node = new TreeNode("Children");
            StepGenTagNode        nodeTag = new StepGenTagNode();
            nodeTag.type = StepGenTagNode.nodeType.itemChildren;
            nodeTag.item = tag.item;
            node.Tag = nodeTag;
            AddVirtualNode(node);
            e.Node.Nodes.Add(node);
          }
          if (tag.item.quantityCount > 0) {
            TreeNode              node = new TreeNode("Quantities");
            StepGenTagNode        nodeTag = new StepGenTagNode();
            nodeTag.type = StepGenTagNode.nodeType.quantities;
            nodeTag.item = tag.item;
            node.Tag = nodeTag;
            node.ImageIndex = node.SelectedImageIndex = 4;
            AddVirtualNode(node);
            e.Node.Nodes.Add(node);
          }
          for (int i = 0; i < tag.item.ValueCount; i++) {
            e.Node.Nodes.Add(CreateGenTreeNode(tag.item.Value(i)));
          }
        }else if(tag.type==StepGenTagNode.nodeType.itemChildren){
          for (int i = 0; i < tag.item.ChildCount; i++) {
            e.Node.Nodes.Add(CreateGenTreeNode(tag.item.Child(i)));
          }
        }else if(tag.type==StepGenTagNode.nodeType.quantities){
          // Quantities are listed in order, and one whose unit equals the previous one's is drawn
          // gray. For example, units m2, m2, m3 gray only the second row. lastUnit starts empty,
          // so the first row is grayed only if its unit is empty.
          string    lastUnit = "";
          for (int i = 0; i < tag.item.quantityCount; i++) {
            StepGenUnitQuantity     quantity = tag.item.Quantity(i);
            TreeNode              node = new TreeNode(String.Format("{0} [{1}] = {2}", quantity.Unit,quantity.Method, quantity.Quantity.ToString()));
            StepGenTagNode        nodeTag = new StepGenTagNode();
            nodeTag.type = StepGenTagNode.nodeType.quantity;
            if(quantity.Unit.CompareTo(lastUnit)==0){
              node.ForeColor = Color.Gray;
            }
            lastUnit = quantity.Unit;
            node.Tag = nodeTag;
            node.ImageIndex = node.SelectedImageIndex = 3;
            e.Node.Nodes.Add(node);
          }
        }
      }
    }

    private void genTree_AfterSelect(object sender, TreeViewEventArgs e) {
      if (e.Node != null) {
        StepGenTagNode tag = e.Node.Tag as StepGenTagNode;
      }
    }

    /// <summary>
    /// Does nothing until data has been generated. The dialog opens in the user's personal folder,
    /// and SaveXML2File writes the results to the chosen path.
    /// </summary>
    private void saveXmlBtn_Click(object sender, EventArgs e) {
      if (results != null && results.Root() != null) {
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        dlg.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
        if (dlg.ShowDialog(this) == DialogResult.OK) {
          string    fName = dlg.FileName;
          results.SaveXML2File(fName);
        }
      }
    }

  }
}
