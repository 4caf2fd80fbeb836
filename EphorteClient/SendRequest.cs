/*
 * Input to Client.SendDocument, where each property is copied onto a field of the service's
 * document request. DocumentContent is sent as Base64 text and RentalObjects is converted into a
 * Leieobjekt array. CustomerName fills two request fields.
 */
using System.Collections.Generic;

namespace EphorteClient
{
    public class SendRequest
    {
        public string CustomerName { get; set; }
        public string OrgPersNum { get; set; }
        public string SenderOrgNum { get; set; }
        public string RentalAgreementNum { get; set; }
        public string RentalAgreementTitle { get; set; }
        public string AdditionalAgreementNum { get; set; }
        public string AdditionalAgreementTitle { get; set; }
        public string EphorteCaseNum { get; set; }
        public string UserId { get; set; }
        public string Approver { get; set; }
        public bool DocumentSent { get; set; }
        public string DocumentTitle { get; set;}
        public string FileExt { get; set; }
        public string DocumentCategory { get; set; }
        public string DocumentType { get; set; }
        public string DocumentYear { get; set; }
        public string PropertyNumber { get; set; }
        public string PropertyName { get; set; }
        /// <summary>
        /// Must not be null: the Base64 conversion would throw, and SendDocument would return an
        /// error response.
        /// </summary>
        public byte[] DocumentContent { get; set; }
        /// <summary>
        /// Null sends a null rental object array.
        /// </summary>
        public List<RentalObject> RentalObjects { get; set; }
        public string DocumentId { get; set; }
        public string CostName { get; set; }
    }
}
