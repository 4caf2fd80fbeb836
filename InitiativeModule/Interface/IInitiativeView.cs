/*
 * View contract through which an InitiativeController is attached and exchanges property and
 * building names and the decimal totals for requested, contracted, invoiced and prognosis amounts.
 */
using InitiativeModule.Controllers;

namespace InitiativeModule.Interface
{
    public interface IInitiativeView
    {
        void SetController(InitiativeController controller);

        string PropertyName { get; set; }
        string BuildingName { get; set; }
        decimal PrognosisThisYearForRelatedProcurements { get; set; }
        decimal InvoicedSumThisYear { get; set; }
        decimal TotalInvoicedSum { get; set; }
        decimal TotalPrognosisForRelatedProcurements { get; set; }
        decimal TotalRequestedAmount { get; set; }
        decimal TotalContractedSum { get; set; }
    }
}
