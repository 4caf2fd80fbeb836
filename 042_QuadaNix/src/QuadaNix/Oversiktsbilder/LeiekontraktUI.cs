using CommonLibraries.DatabaseManager;
using FDVSQL;

namespace QuadaNix
{
    /// <summary>
    /// Egenskapsbilde for a lease contract (category LEALEASE): the object form of the lease, its
    /// fields laid out by the detail panel as for the other object categories. Shown docked in the
    /// detail view and the explorer, or in a window of its own (a new contract, a regulation
    /// deviation); either way it shows the whole contract. Reused in the detail view, it loads the
    /// contract of the node it is handed.
    /// </summary>
    public class LeiekontraktUI : cObjectForm, IISYPropertyForm
    {
        public LeiekontraktUI(cNodeType jtnode, string sevent, bool docked)
            : base(ActiveDatabase.DatabaseHandler, jtnode, "LEALEASE", sevent)
        {
        }

        public new void UpdateForm(cNodeType jtnode)
        {
            if (jtnode != null)
            {
                GetData(jtnode.NodeCode);
            }
        }

        // The detail view saves its property form through SaveForm.
        public new bool SaveForm()
        {
            return Save();
        }
    }
}
