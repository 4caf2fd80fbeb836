/*
 * Result of Client.SendDocument: the document URL, warning, or error flag and message.
 */
namespace EphorteClient
{
    public class SendResponse
    {
        public string DocumentUrl { get; set; }
        public string ErrorMessage { get; set; }
        public bool HasError { get; set; }
        public string Warning { get; set; }
    }
}
