/*
 * Result of Client.GetCaseNumber: the case fields returned by the service, or an error flag and
 * message.
 */
namespace EphorteClient
{
    public class CaseResponse
    {
        public string CaseNumber { get; set; }
        public string CaseName { get; set; }
        public string Comment { get; set; }
        public bool HasError { get; set; }
        public string ErrorMessage { get; set; }
        public string Warning { get; set; }
    }
}
