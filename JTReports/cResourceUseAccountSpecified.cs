using System.Collections;

namespace JTReports
{
    /// <summary>
    /// Ressursforbruk per konto: all cost lines of the filter (as the list report LRAP_KONTO
    /// reads them), grouped and summed by account.
    /// </summary>
    public class cResourceUseAccountSpecified : cCostReport
    {
        public cResourceUseAccountSpecified(string s_header, ArrayList a_where, ArrayList a_sort)
            : base(s_header, a_where, a_sort, "", "", "konto", "Konto", null)
        {
        }
    }
}
