/*
 * Wraps two operations of a SOAP service: looking up a case by rental agreement number, and filing
 * a document with its metadata. Each public method builds a new service client from the URL given
 * to the constructor and copies the caller's request into the service's request type. It converts
 * the reply into a CaseResponse or SendResponse, then closes the channel in a finally block
 * through CloseClient. The URL is the only shared state, so each call opens and closes its own
 * channel. Exceptions raised during the call are caught and returned as HasError with a message
 * from MapErrorMessage.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Collections.Generic;
using EphorteClient.ServiceReference1;

namespace EphorteClient
{
    public class Client
    {
        /// <summary>
        /// The URL is not checked here; a malformed or null value makes the EndpointAddress
        /// constructor throw inside GetServiceClient, which falls in the callers' try blocks and
        /// becomes an error response.
        /// </summary>
        private readonly string serviceURL;

        public Client(string ephorteUrl)
        {
            serviceURL = ephorteUrl;
        }

        public CaseResponse GetCaseNumber(string rentalAgreementNum)
        {
            // Declared outside the try so the finally block can reach it; it stays null if
            // GetServiceClient throws, and then there is no channel to close.
            isyEiendom2EphorteServiceClient serviceClient = null;

            try
            {
                serviceClient = GetServiceClient();

                SakRequest request = new SakRequest() { Hovedkontraktsnummer = rentalAgreementNum };
                SakResponse response = serviceClient.HentSak(request);

                // The service's own error flag, message and warning are passed through unchanged,
                // so HasError can be true even when no exception occurred.
                return new CaseResponse
                {
                    CaseNumber = response.Saksnr,
                    CaseName = response.Saksnavn,
                    Comment = response.Tekst,
                    Warning = response.Avviksmelding,
                    HasError = response.HarFeil,
                    ErrorMessage = response.Feilmelding
                };
            }
            catch (Exception e)
            {
                // Only the error fields are set here, so CaseNumber, CaseName, Comment and Warning
                // stay null.
                return new CaseResponse 
                { 
                    HasError = true,
                    ErrorMessage = MapErrorMessage(e)
                };
            }
            finally
            {
                if (serviceClient != null)
                    CloseClient(serviceClient);
            }
        }

        public SendResponse SendDocument(SendRequest metadata)
        {
            isyEiendom2EphorteServiceClient serviceClient = null;

            try
            {
                serviceClient = GetServiceClient();

                // CustomerName fills both MotNavn and LeieNavn, and CostName is sent as AvsNavn.
                // The file bytes go as Base64 text, e.g. {1,2,3} becomes "AQID"; a null
                // DocumentContent makes Convert throw, and that exception comes back as an error
                // response.
                DokumentResponse response = serviceClient.LeggInnDokument(new DokumentRequest
                {
                    MotOrgnrPersnr = metadata.OrgPersNum,
                    MotNavn = metadata.CustomerName,
                    LeieNavn = metadata.CustomerName,
                    AvsOrgnrPersnr = metadata.SenderOrgNum,
                    AvsNavn = metadata.CostName,
                    Kontraktsnummer = metadata.RentalAgreementNum,
                    Kontraktsnavn = metadata.RentalAgreementTitle,
                    Tilleggskontraktnummer = metadata.AdditionalAgreementNum,
                    Tilleggskontraktnavn = metadata.AdditionalAgreementTitle,
                    Saksnr = metadata.EphorteCaseNum,
                    Saksbehandler = metadata.UserId,
                    Godkjenner = metadata.Approver,
                    Oversendt = metadata.DocumentSent,
                    DokumentIdISY = metadata.DocumentId,
                    Dokumenttittel = metadata.DocumentTitle,
                    Filtype = metadata.FileExt,
                    Dokumentkategori = metadata.DocumentCategory,
                    Dokumenttype = metadata.DocumentType,
                    Dokumentaar = metadata.DocumentYear,
                    Eiendomsnummer = metadata.PropertyNumber,
                    Eiendomsnavn = metadata.PropertyName,
                    DokumentInnhold = Convert.ToBase64String(metadata.DocumentContent),
                    Leieobjekter = CreateRentalObjectArray(metadata.RentalObjects)
                });

                return new SendResponse
                {
                    DocumentUrl = response.JournalpostSharepointUrl,
                    Warning = response.Avviksmelding,
                    HasError = response.HarFeil,
                    ErrorMessage = response.Feilmelding
                };
            }
            catch (Exception e)
            {
                return new SendResponse
                {
                    HasError = true,
                    ErrorMessage = MapErrorMessage(e)
                };
            }
            finally
            {
                // Close can itself throw on a faulted channel; the channel is then aborted
                // instead.
                if (serviceClient != null)
                    CloseClient(serviceClient);
            }
        }

        /// <summary>
        /// Lower-cases the outer and inner messages and matches them against fixed fragments, e.g.
        /// a message containing " no endpoint " (spaces included) yields the connection text.
        /// </summary>
        private string MapErrorMessage(Exception e)
        {
            var msg = e.Message.ToLower();
            // Both guards leave inner as a non-null string, so the Contains calls below cannot
            // fail on a missing inner exception or message.
            var inner = ((e.InnerException != null ? e.InnerException.Message : "") ?? "").ToLower();

            if (msg.Contains(" no endpoint ") || inner.Contains("unable to connect "))
                return "Unable to connect to the ephorte server.";

            if (msg.Contains("text/html") || inner.Contains("internal server error"))
                return "Unable to get a response from the ephorte server.";

            // When no fragment matches, the raw text is returned with its case intact, taking the
            // inner exception's message over the outer one.
            return e.InnerException != null ? e.InnerException.Message : e.Message;
        }

        private isyEiendom2EphorteServiceClient GetServiceClient()
        {

            // The binding and address are built in code with default BasicHttpBinding settings.
            BasicHttpBinding myBinding = new BasicHttpBinding();
            EndpointAddress endpoint = new EndpointAddress(serviceURL);
            return new isyEiendom2EphorteServiceClient(myBinding, endpoint);
        }

        /// <summary>
        /// A faulted channel cannot be closed gracefully, so it is aborted at once; otherwise Close
        /// is tried and Abort is used if Close throws a communication or timeout exception.
        /// </summary>
        private static void CloseClient(isyEiendom2EphorteServiceClient serviceClient)
        {
            if (serviceClient.State == CommunicationState.Faulted)
            {
                serviceClient.Abort();
                return;
            }

            try
            {
                serviceClient.Close();
            }
            catch (CommunicationException)
            {
                serviceClient.Abort();
            }
            catch (TimeoutException)
            {
                serviceClient.Abort();
            }
        }

        private Leieobjekt[] CreateRentalObjectArray(List<RentalObject> rentalObjects)
        {
            // A null list gives a null array, not an empty one; an empty list gives an empty
            // array.
            if (rentalObjects == null)
                return null;

            // Order is kept, and KommNum, GNum and BNum go to KNr, GNr and BNr.
            return rentalObjects.Select(item => new Leieobjekt
                {
                    KNr = item.KommNum,
                    GNr = item.GNum,
                    BNr = item.BNum
                }).ToArray();
        }
    }
}
