/*
 * Builds a nav bar group whose container hosts the navigator tree and points to an
 * InitiativeDataGridControl. Both tree notifications and container refreshes end in
 * InitiativeGrid.UpdateGridData, which is given either one navigator node or the list of searched
 * initiatives. Every grid button event is raised again from this object, with the group as sender.
 */
using DevExpress.XtraNavBar;
using QuadaNix;
using InitiativeModule.Localization;
using InitiativeModule.Models.NavigatorModels;
using System;
using System.Windows.Forms;
using SeldaNex;

namespace InitiativeModule.NavigatorItems
{
    /// <summary>
    /// Wires the navigator tree, its nav bar group and the initiative grid together, and passes
    /// grid button clicks on to TriggerEventInSeldaNexs.
    /// </summary>
    public class InitiativeNavigatorGroup
    {
        
        public NavBarGroup NavigationGroup { get; set; }

        public InitiativeDataGridControl InitiativeGrid;

        public NavigatorControlContainerBase NavigationContainer { get; set; }
        private InitiativeNavigatorControlTreeView initiativeTree;

        public event EventHandler TriggerEventInSeldaNexs;

        public InitiativeNavigatorGroup()
        {
            NavigationGroup = new NavBarGroup();
            // The group icon is looked up by key in the shared menu icon list.
            NavigationGroup.SmallImageIndex = cJTIconLists.GetMenuIconIndex("AntibioticHueSmall");
            NavigationGroup.GroupClientHeight = 10;
            // ControlContainer style makes the group show NavigationContainer's controls instead
            // of link items.
            NavigationGroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            NavigationGroup.Tag = "ObjectModelGroup_Initiative";
            NavigationContainer = new NavigatorControlContainerBase();
            NavigationContainer.Name = "InitiativeNEW";
            // The tree loads all of its nodes in its constructor, so the group is fully populated
            // once this line returns.
            initiativeTree = new InitiativeNavigatorControlTreeView();
            initiativeTree.InitiativeNodeChanged += new EventHandler(initiativetree_initiativenodechanged);
            NavigationContainer.Controls.Add(initiativeTree);
            NavigationGroup.Caption = "Tiltak og anskaffelser";
            NavigationGroup.ControlContainer = NavigationContainer;
            NavigationGroup.Name = "InitiativeNEW";
            InitiativeGrid = new InitiativeDataGridControl();
            // The container holds the grid only as a reference; the grid is not added to the
            // container's controls.
            NavigationContainer.BelongingGridControl = InitiativeGrid;
            NavigationContainer.refreshcalled += NavigationContainer_refreshcalled;
            InitiativeGrid.TriggerEventInSeldaNexs += new EventHandler(ButtonInDocumentsAndImagesIsClicked);
        }



        /// <summary>
        /// Shows the last search result when in search mode, and otherwise the selected node. If
        /// neither applies, nothing is updated and the grid keeps its current data.
        /// </summary>
        void NavigationContainer_refreshcalled(object sender, EventArgs e)
        {
            if (initiativeTree.IsInSearchMode)
            {
                InitiativeGrid.UpdateGridData(initiativeTree.SearchedInitiatives);
            }
            else
            {
                if (initiativeTree.SelectedTreeNode != null)
                {
                    InitiativeNavigator selectedNode = (InitiativeNavigator)initiativeTree.SelectedTreeNode.Tag;
                    InitiativeGrid.UpdateGridData(selectedNode);
                }

            }
        }

        private void initiativetree_initiativenodechanged(object sender, EventArgs e)
        {
            // This is an exact type comparison, so a sender of a derived type matches neither
            // branch and the grid is left unchanged.
            if (sender.GetType() == typeof(TreeNode))
            {
                InitiativeNavigator selectedNode = (InitiativeNavigator)((TreeNode)sender).Tag;
                Cursor.Current = Cursors.WaitCursor;
                InitiativeGrid.UpdateGridData(selectedNode);
                Cursor.Current = Cursors.Default;

            }
            else if (sender.GetType() == typeof(InitiativeNavigatorControlTreeView))
            {
                // This reads the tree's SearchedInitiatives directly rather than through the
                // sender, which is the same control.
                InitiativeGrid.UpdateGridData(initiativeTree.SearchedInitiatives);
            }

        }

        private void ButtonInDocumentsAndImagesIsClicked(Object sender, EventArgs e)
        {
            OnAddDocuments(e);

        }

        protected virtual void OnAddDocuments(EventArgs e)
        {
            // Copying the handler to a local keeps a concurrent unsubscribe from turning it null
            // between the check and the call. The grid's original sender is replaced by this
            // group.
            EventHandler handler = TriggerEventInSeldaNexs;

            if (handler != null)
            {
                handler(this, e);
            }
        }


    }
}
