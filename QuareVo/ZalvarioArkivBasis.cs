/*
 * Uploads one document to the archive service in two steps: CreateJournalPost creates a journal
 * post in the document's case, and UploadFileToJournalPost attaches the file to that post's id.
 * The post id returned by the first step is the only link between the two steps, and it is also
 * the result handed back to the caller. Both private steps read the shared _document field, so
 * they work only after UploadDocumentToZalvario has set it. Each step opens its own channel
 * through ZalvarioConnectionHelper and closes it in a finally block, whether the service call
 * succeeds or throws.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using FDVLib;
using QuareVo.ArkivBasisService;
namespace QuareVo
{
    public class ZalvarioArkivBasis
    {
        /// <summary>
        /// Overwritten by each UploadDocumentToZalvario call, so one instance carries a single
        /// upload at a time.
        /// </summary>
        ZalvarioWebsakDocument _document;

        private readonly string _rootUrl;
        private readonly string _userName;
        private readonly string _password;
        private readonly int _jounralPostTemplateId;

        public ZalvarioArkivBasis()
        {
            _rootUrl = cStartData.GetJTParameter("ACOSAPIURL");
            _userName = cStartData.GetJTParameter("ACOSAPIUSER");
            _password = cStartData.GetJTParameter("ACOSAPIPWD");
            // A missing parameter (null) converts to 0; a non-numeric value throws FormatException
            // when the object is constructed.
            _jounralPostTemplateId = Convert.ToInt32(cStartData.GetJTParameter("ACOSJOURNALPOSTMAL"));
        }

        /// <summary>
        /// Upload Document to Websak
        /// </summary>
        public int UploadDocumentToZalvario(ZalvarioWebsakDocument document)
        {
            try
            {
                _document = document;
                // Creation must come first because its id is the upload target. If creation
                // throws, no file is sent. If the upload throws, nothing here removes the post
                // that was already created.
                int journalPostId = CreateJournalPost();
                UploadFileToJournalPost(journalPostId);

                return journalPostId;
            }
            catch(Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Create journal post
        /// </summary>
        private int CreateJournalPost()
        {
            IArkivServiceBasis factory = ZalvarioConnectionHelper<IArkivServiceBasis>.GetFactory("ArkivServiceBasis",
                _rootUrl, _userName, _password);

            try
            {
                // Only Tittel is filled in; every other journal post field is left unset.
                var journalPost = new JournalpostInformasjon { Tittel = _document.JournalPostTitle };

                var result = factory.NyJournalpostGittJournalpostInformasjon(_jounralPostTemplateId, _document.ArchiveCaseId,
                    journalPost, null);

                return result.JournalpostId;
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                ((ICommunicationObject)factory).Close();
            }
        }

        /// <summary>
        /// Upload file to journalpost
        /// </summary>
        private void UploadFileToJournalPost(int journalPostId)
        {
            IArkivServiceBasis factory = ZalvarioConnectionHelper<IArkivServiceBasis>.GetFactory("ArkivServiceBasis",
                _rootUrl, _userName, _password);

            try
            {
                var elekFilObj = new ElektroniskFilObjekt
                {
                    Filnavn = _document.FileName,
                    Innhold = Convert.ToBase64String(_document.FileContent)
                };

                factory.NyDokumentGittJournalpostIdOgFilobjekt(journalPostId, elekFilObj);

                return;
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                ((ICommunicationObject)factory).Close();
            }
            
        }
    }
    
}
