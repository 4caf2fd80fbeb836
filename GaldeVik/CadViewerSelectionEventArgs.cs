/*
 * Event data for a viewer selection change: the picked entity keys, plus a flag, false by default,
 * that asks to add them to the existing selection.
 */
using System.Collections.Generic;

namespace GaldeVik
{
    public class CadViewerSelectionEventArgs : System.EventArgs
    {
        public List<CadEntityKey> EntityKeys;
        public bool AddToSelection = false;

        /// <summary>
        /// Leaves EntityKeys null until a caller assigns it.
        /// </summary>
        public CadViewerSelectionEventArgs()
        {
        }

        /// <summary>
        /// The list is stored as given, not copied.
        /// </summary>
        public CadViewerSelectionEventArgs(List<CadEntityKey> entities, bool badd)
        {
            EntityKeys = entities;
            AddToSelection = badd;
        }
    }
}
