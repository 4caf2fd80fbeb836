/*
 * A ToolStripContainer subclass whose constructor adds no behavior.
 */
using System.Windows.Forms;

namespace SeldaNex
{
    public class cJTToolStripContainer : ToolStripContainer
    {
        public cJTToolStripContainer()
        { }
    }
}
