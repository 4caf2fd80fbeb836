/*
 * Subclasses the WinForms ToolStripContainer, adding no behavior beyond the base class.
 */
using System.Windows.Forms;

namespace QuadaNix
{
    public class cJTToolStripContainer : ToolStripContainer
    {
        public cJTToolStripContainer()
        {
        }
    }
}
