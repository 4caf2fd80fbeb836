/*
 * Declares an empty class with no properties or behavior.
 */
namespace ZenriVel.Reports.ViewModel
{
    public class InvoiceLineModel
    {
        
    }
}
