/*
 * Plain data holder for one requirement line: header and description.
 */
namespace RentalModule.Model.Requirements
{
    public class RequirementDetail
    {
        public string Header { get; set; }
        public string Description { get; set; }

    }
}
