/*
 * Declares cut-and-paste and drag-and-drop callbacks, including a Boolean check against a target
 * cNodeType node.
 */
using System;

namespace FDVSQL
{
    #region ICutCopyPaste
    public interface ICutCopyPaste
    {
        void UpdateCutItem();
    }
    #endregion

    #region IDragDropAble
    public interface IDragDropAble
    {
        void UpdateDragItem();
        void UpdateDropItem();
        Boolean CheckDragTarget(cNodeType tonode);
    }
    #endregion
}
