/*
 * Shows the navigator tree above a search panel and tells listeners, through
 * InitiativeNodeChanged, what the initiative grid should display. The constructor builds the whole
 * tree once from InitiativeNavigator.GetInitiativeNavigator(), and every TreeNode keeps its
 * InitiativeNavigator in Tag so the handlers can cast it back. Selecting a node raises the event
 * with the TreeNode as sender and clears IsInSearchMode. A simple or advanced search fills
 * SearchedInitiatives, raises the event with this control as sender and then sets IsInSearchMode.
 * The context menu opens a form for a new initiative under the selected node.
 */
using DevExpress.XtraEditors;
using InitiativeModule.Controllers;
using InitiativeModule.Database;
using InitiativeModule.Models;
using InitiativeModule.Models.NavigatorModels;
using InitiativeModule.Views;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CommonLibraries;
using FDVLib;
using FDVSQL;

namespace InitiativeModule.NavigatorItems
{
    public partial class InitiativeNavigatorControlTreeView : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Listeners tell the two cases apart by sender type: a TreeNode after a selection, or this
        /// control after a search.
        /// </summary>
        public event EventHandler InitiativeNodeChanged;

        /// <summary>
        /// InitiativeNavigatorGroup reads this on refresh to choose between SearchedInitiatives and
        /// the selected node.
        /// </summary>
        public bool IsInSearchMode { get; set; }
        public List<Initiative> SearchedInitiatives { get; set; }
        public TreeNode SelectedTreeNode { get { return treeView1.SelectedNode; } }

        public InitiativeNavigatorControlTreeView()
        {
            InitializeComponent();

            // The localized texts replace the captions set in the designer.
            SearchButton.Text = cJTApplicationText.GetUserMessage("SearchButton");
            searchHeaderLabel.Text = cJTApplicationText.GetUserMessage("MSearchINITITATIVE");
            SearchLabel.Text = cJTApplicationText.GetUserMessage("SearchText1") + ":";
            AdvancedSearchLink.Text = cJTApplicationText.GetUserMessage("AdvancedSearch");
            AdvancedSearchLink.Visible = false;

            Dock = DockStyle.Fill;
            
            //Adding the nodes
            foreach (InitiativeNavigator initiativeNavigator in InitiativeNavigator.GetInitiativeNavigator())
            {
                // Each top-level navigator is added together with its whole subtree.
                AddNode(treeView1.Nodes, initiativeNavigator);
            }
        }

        /// <summary>
        /// Works recursively and depth-first: the node is attached before its children, so every
        /// child lands in newNode.Nodes. The navigator's ImageIndex is used for both the normal and
        /// the selected image.
        /// </summary>
        private void AddNode(TreeNodeCollection nodes, InitiativeNavigator nodeobject)
        {
            TreeNode newNode = new TreeNode(nodeobject.NodeName, nodeobject.ImageIndex, nodeobject.ImageIndex);
            newNode.Tag = nodeobject;
            nodes.Add(newNode);

            foreach(InitiativeNavigator child in nodeobject.ChildNodes)
            {
                AddNode(newNode.Nodes, child);
            }
        }
        
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Search mode is cleared before notifying, so a later refresh reloads the selected
            // node instead of the last search result.
            IsInSearchMode = false;
            if (InitiativeNodeChanged != null)
            {
                InitiativeNodeChanged(e.Node, e);
            }
            
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            System.Collections.ArrayList arrayOfCodes = new System.Collections.ArrayList();
            arrayOfCodes.Add(257);

            //Generating the query
            cDBSearch cdbSearch = new cDBSearch();
            DataSet ds = new DataSet();
            // When the text is null or empty, "%" is passed instead, so the search still gets a
            // pattern. The call fills ds, which is passed by ref.
            cdbSearch.JTSimpleSearch(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ds, arrayOfCodes, string.IsNullOrEmpty(searchtext.EditValue?.ToString()) ? "%" : searchtext.EditValue.ToString());
            
            //Reading the result of the DS
            DataTable dt = ds.Tables[0];
            
            SearchedInitiatives = InitiativeDatabaseHandler.Instance.GetInitiativeForSearchResult(dt, cISYObject.LastSimpleSearchCategory, cISYObject.LastWhereClauseForSimpleSearch);
            if (InitiativeNodeChanged != null)
            {
                // Sender is this control, so listeners load SearchedInitiatives rather than a
                // node.
                InitiativeNodeChanged(this, e);
            }
            
            Cursor.Current = Cursors.Default;

            // This is set only after the event has fired, so handlers running inside it still see
            // the previous mode.
            IsInSearchMode = true;
        }

        private void tilakToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                // Right-clicking a WinForms TreeView does not change the selection, so this is the
                // node selected last.
                InitiativeNavigator selectedNode = (InitiativeNavigator)treeView1.SelectedNode.Tag;
                Initiative newInitiative = new Initiative();

                // Set maintenanceObject
                MaintenanceObject maintenanceObject = new MaintenanceObject();
                if (selectedNode.MaintenanceObject != null)
                {
                    maintenanceObject.Id = selectedNode.MaintenanceObject.ObjectId;
                    maintenanceObject.Name = selectedNode.MaintenanceObject.Name;
                    maintenanceObject.Category = selectedNode.MaintenanceObject.Category;
                    maintenanceObject.Level = selectedNode.MaintenanceObject.Level;
                    maintenanceObject.ParentId = selectedNode.MaintenanceObject.ParentObjectId;
                    // LevelCodes is read 1-based by level: Level 3 reads LevelCodes[2]. Level must
                    // be at least 1.
                    maintenanceObject.Code = selectedNode.MaintenanceObject.LevelCodes[selectedNode.MaintenanceObject.Level - 1];
                    newInitiative.MaintenanceObject = maintenanceObject;
                }


                InitiativeForm initiativeForm = new InitiativeForm();
                InitiativeController controller = new InitiativeController(initiativeForm, newInitiative);
                initiativeForm.ShowDialog();
            }
        }

        /// <summary>
        /// Cancels the menu when no node is selected or the node's NavigatorLevel is below 2. A
        /// level-1 node shows no menu, while a level-2 node shows "Ny &gt; Tiltak".
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (treeView1.SelectedNode == null)
            {
                e.Cancel = true;
                return;
            }
            InitiativeNavigator selectedNode = (InitiativeNavigator)treeView1.SelectedNode.Tag;
            /* Deny adding a new initiative if the navigation level is not deep enough. */
            if (selectedNode.NavigatorLevel < 2)
            {
                e.Cancel = true;
            }
        }

        private void AdvancedSearchLink_Click(object sender, EventArgs e)
        {
            InitiativeSearchForm initiativeSearchForm = new InitiativeSearchForm();

            // Results are copied and announced only when the dialog returns OK. Search mode is set
            // either way, so after a cancel a refresh shows the earlier SearchedInitiatives.
            if (initiativeSearchForm.ShowDialog() == DialogResult.OK)
            {
                SearchedInitiatives = initiativeSearchForm.FoundInitiatives;
                if (InitiativeNodeChanged != null)
                {
                    InitiativeNodeChanged(this, e);
                }
            }
            IsInSearchMode = true;
        }
    }
}
