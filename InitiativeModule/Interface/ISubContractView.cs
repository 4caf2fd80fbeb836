/*
 * View contract for a subcontract form. Its SubContractController attaches and binds a SubContract
 * write-only, then exchanges procurement name, number, description, an optional signing date, the
 * contracted sum and added work days; errors go to PublishErrorMessage.
 */
using System;
using InitiativeModule.Controllers;
using InitiativeModule.Models;

namespace InitiativeModule.Interface
{
    public interface ISubContractView
    {
        void SetController(SubContractController controller);

        void PublishErrorMessage(string message, Exception exception);

        SubContract SubContractFormDataSource { set; }
        string ProcurementName { get; set; }
        string SubContractNumber { get; set; }
        string Description { get; set; }
        DateTime? DateOfSigning { get; set; }
        decimal ContractedSum { get; set; }
        int AddedWorkDays { get; set; }
    }
}
