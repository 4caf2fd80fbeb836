/*
 * Configures the CAD import rule form by hiding one tab page: when the node's NodeProperty1 is
 * "Pro" it hides TAB_HOVED, and for any other value or a null node it hides TAB_PARK.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

using FDVSQL;
using CommonLibraries.DatabaseManager;

namespace QuadaNix.Egenskapsbilder
{
    public class CadImportRuleForm : cObjectForm
    {
        public CadImportRuleForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent) : base(conn, jtnode, s_category, s_objevent) {

            if (jtnode != null && jtnode.NodeProperty1 == "Pro")
            {
                SetTabPages("TAB_HOVED", false); // Slå av vises i alle faner
            }
            else
            {
                SetTabPages("TAB_PARK", false); // Slå av vises i alle faner
            }

        }

    }
}
