/*
 * Lets a navigator node act as a DevExpress TreeList virtual node. Its children come from
 * ChildNodes, and cell values are read and written in cellsCore by column AbsoluteIndex.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using InitiativeModule.Models.NavigatorModels;

namespace InitiativeModule.NavigatorItems
{
    public class InitiativeTreeListObject : InitiativeNavigator, TreeList.IVirtualTreeListData
    {
        /// <summary>
        /// Must be assigned, with one slot per column AbsoluteIndex, before the TreeList reads or
        /// writes cells. A null array or one that is too short makes those calls throw.
        /// </summary>
        protected object[] cellsCore;

        #region IVirtualTreeListData Members

        void TreeList.IVirtualTreeListData.VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info)
        {
            info.Children = ChildNodes;
        }

        void TreeList.IVirtualTreeListData.VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info)
        {
            info.CellData = cellsCore[info.Column.AbsoluteIndex];
        }

        void TreeList.IVirtualTreeListData.VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info)
        {
            cellsCore[info.Column.AbsoluteIndex] = info.NewCellData;
        }

        #endregion
    }
}
