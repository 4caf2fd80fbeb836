using System.Collections;

namespace JTReports
{
    /// <summary>
    /// Innkjøp per leverandør: the incurred and invoiced resource costs of the filter (as the
    /// list report LRAP_AUSED reads them) that have a supplier, grouped and summed by supplier.
    /// </summary>
    public class PurchasesPerSupplier : cCostReport
    {
        public PurchasesPerSupplier(string s_header, ArrayList a_where, ArrayList a_sort)
            : base(s_header, a_where, a_sort, "R", "PF", "firma_k", "Leverandør", "firma_k")
        {
        }
    }
}
