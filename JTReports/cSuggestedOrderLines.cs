using System.Collections;

namespace JTReports
{
    /// <summary>
    /// Forslag i bestillinger: the planned resource costs of the filter, the lines of purchase
    /// requests not yet ordered (as the list report LRAP_APLAN reads them), grouped and summed
    /// by order.
    /// </summary>
    public class cSuggestedOrderLines : cCostReport
    {
        public cSuggestedOrderLines(string s_header, ArrayList a_where, ArrayList a_sort)
            : base(s_header, a_where, a_sort, "R", "A", "bestref_k", "Bestilling", "bestref_k")
        {
        }
    }
}
