using System;

namespace GaldeVik
{
    /// <summary>
    /// A selection made with the mouse: the box in world coordinates (StartWorld/EndWorld) and in
    /// view pixels (StartView/EndView), whether it was a click rather than a drag (IsMinium), and
    /// whether it adds to the selection (Shift or Ctrl held).
    /// </summary>
    public class SelectionEventArg : EventArgs
    {
        public SelectionEventArg(double startWorldX, double startWorldY, double endWorldX, double endWorldY,
            int startViewX, int startViewY, int endViewX, int endViewY, bool isMinium, bool addToSelection)
        {
            StartWorldX = startWorldX;
            StartWorldY = startWorldY;
            EndWorldX = endWorldX;
            EndWorldY = endWorldY;
            StartViewX = startViewX;
            StartViewY = startViewY;
            EndViewX = endViewX;
            EndViewY = endViewY;
            IsMinium = isMinium;
            AddToSelection = addToSelection;
        }

        public double StartWorldX { get; private set; }
        public double StartWorldY { get; private set; }
        public double EndWorldX { get; private set; }
        public double EndWorldY { get; private set; }
        public int StartViewX { get; private set; }
        public int StartViewY { get; private set; }
        public int EndViewX { get; private set; }
        public int EndViewY { get; private set; }
        public bool IsMinium { get; private set; }
        public bool AddToSelection { get; private set; }
    }
}
