/*
 * A dialog that registers one stored document in the ephorte case system for a lease contract. The
 * constructor resolves the given lease to its main contract, and to an additional contract when
 * the lease points to one. The user first fetches a case number for the main contract. If none is
 * found, they choose between entering one by hand or creating a new case. Confirming builds a
 * request from database rows and the document's stored bytes, sends it through the ephorte client,
 * and writes the returned URL back to the document record. Contract documents also trigger an
 * email to the property managers beforehand.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using FDVSQL;
using FDVUserMessage;
using FDVLib;
using EphorteClient;
using SeldaNex;

namespace QuadaNix.Dialogbilder
{
    public partial class SendDocumentToEphorte : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Sent as DocumentType on every request; the user cannot change it.
        /// </summary>
        private const string DefaultDocumentType = "U";

        /// <summary>
        /// Normalised object id of the document row, used in every t110dok_dokument lookup, in the
        /// preview and in the URL update.
        /// </summary>
        private readonly string documentId;
        /// <summary>
        /// Always set; it is the lease itself when that lease has no positive main_lealease_id.
        /// </summary>
        private readonly string mainContractLealeaseId;
        /// <summary>
        /// Stays null unless the given lease belongs to a different main contract, so the `??`
        /// fallbacks elsewhere pick the main contract in that case.
        /// </summary>
        private readonly string additionalContractLealeaseId;

        private DevExpress.XtraEditors.LabelControl lblDocCategory; //VB - Varselbrev, RB - Reguleringsbrev, KO - Kontrakt

        public SendDocumentToEphorte(string lealeaseId, string docObjectId)
        {
            // Normalising before the comparison at 267 matters: "057" becomes "57", which can then
            // equal the int-derived string from GetMainContractNumber when a lease names itself as
            // main.
            lealeaseId = ToNumericId(lealeaseId);
            documentId = ToNumericId(docObjectId);

            // Example: lease 57 with main_lealease_id 12 gives main 12 and additional 57; with
            // main_lealease_id 0 or lower, main is 57 and no additional contract is set.
            mainContractLealeaseId = GetMainContractNumber(lealeaseId);

            if (lealeaseId != mainContractLealeaseId)
            {
                additionalContractLealeaseId = lealeaseId;
            }

            // Runs after the id lookups, so a database failure or a non-numeric id throws from the
            // constructor before any control exists.
            InitializeComponent();

            this.StartPosition = FormStartPosition.Manual; // Needed for setting the form location 
            this.Location = new Point(Cursor.Position.X, Cursor.Position.Y); // Open the form where the cursor is

            // Disabled until a case lookup returns no case number; btnGetCaseNum_Click is the only
            // place that enables it.
            rdoCaseOptions.Enabled = false;

            // Overwrites the designer's fixed Norwegian texts with the application's localised
            // strings.
            LocalizeForm();
        }

        /// <summary>
        /// Strips leading zeros and signs through a long round-trip. For example, "00123" becomes
        /// "123". Null or blank input is returned unchanged. Text that is not an integer throws
        /// FormatException, and values beyond the long range throw OverflowException.
        /// </summary>
        private static string ToNumericId(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return id;
            }

            return long.Parse(id, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns without any message when its preconditions fail. Errors from building or sending
        /// the request, or from the URL update, are caught and shown with the submit-error text.
        /// </summary>
        private void btnOk_Click_1(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                mmoEphorteMsg.Text = null;

                // `&&` binds tighter than `||`. The click is ignored when no category is chosen,
                // or when the case number is blank while "create new case" (index 1) is not
                // selected. With index 1 selected, the request goes out with an empty case number.
                if (string.IsNullOrWhiteSpace(txtCaseNumber.Text) && (rdoCaseOptions.SelectedIndex != 1) || rdoDocCategory.SelectedIndex < 0)
                {
                    return;
                }

                if (rdoDocCategory.Text == "KO")
                {
                    // Runs before the request is built. SendEmail shows its own error and returns
                    // normally, so a mail failure does not stop the send. The mail is attempted
                    // even if the later send fails.
                    SendEmail();
                }

                SendRequest sendRequest = CreateSendRequest();

                Client ephorteClient = new Client(cStartData.GetJTParameter("EphorteServiceUrl"));

                SendResponse result = ephorteClient.SendDocument(sendRequest);

                // On error, nothing is written to the database and DialogResult stays unset, so
                // the form remains open for another try.
                if (result.HasError)
                {
                    cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("SendDocumentToEphorteSubmitErrorMsg"), result.ErrorMessage));
                }
                else
                {
                    // Runs before the success message. If this update throws, the catch shows the
                    // error text even though ephorte already accepted the document, and the dialog
                    // stays open.
                    UpdateDocumentRecordWithUrl(documentId, result.DocumentUrl);

                    if (!string.IsNullOrWhiteSpace(result.Warning))
                    {
                        // The format string receives the URL as {0}, the warning as {1} and a
                        // newline as {2}.
                        cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("SendDocumentToEphorteSubmitWarningMsg"), result.DocumentUrl, result.Warning, Environment.NewLine));
                    }
                    else
                    {
                        cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("SendDocumentToEphorteSubmitOkMsg"), result.DocumentUrl));
                    }

                    // Setting DialogResult on a modal form closes it and hands OK to the caller.
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("SendDocumentToEphorteSubmitErrorMsg"), ex.Message));
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void btnCancel_Click_1(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Looks up the case by the main contract's lease_ident, even when the dialog was opened
        /// for an additional contract.
        /// </summary>
        private void btnGetCaseNum_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                mmoEphorteMsg.Text = null;

                string ephCaseNum = null;
                string ephCaseName = null;

                Client ephorteClient = new Client(cStartData.GetJTParameter("EphorteServiceUrl"));

                // The call to ToString throws if the lookup yields null. The catch then shows that
                // as a case-number error.
                string leaseNum = (HelpClasses.GetDBText($"select lease_ident from lealease where lealease_id = {mainContractLealeaseId}")).ToString();

                CaseResponse result = ephorteClient.GetCaseNumber(leaseNum);
                if (!result.HasError)
                {
                    ephCaseNum = result.CaseNumber;
                    ephCaseName = result.CaseName;
                    // The memo is filled only on a successful lookup; it was cleared at the start
                    // of the click.
                    DisplayMessageFromEphorte(result.Comment, result.Warning);
                }
                else
                {
                    cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("SendDocumentToEphorteCaseNumberErrorMsg"), result.ErrorMessage));
                }

                // An error response leaves ephCaseNum null, so it also takes the else branch. In
                // that branch the user can enter a case or choose to create one.
                if (!string.IsNullOrWhiteSpace(ephCaseNum))
                {
                    rdoCaseOptions.Enabled = false;
                    txtCaseNumber.Text = ephCaseNum;
                    txtCaseNumber.ReadOnly = true;
                    txtCaseTitle.Text = ephCaseName;
                    txtCaseTitle.ReadOnly = true;
                }
                else
                {
                    // Enables the manual/auto choice and unlocks both text boxes until an option
                    // is picked.
                    rdoCaseOptions.Enabled = true;
                    txtCaseNumber.Text = null;
                    txtCaseNumber.ReadOnly = false;
                    txtCaseTitle.Text = null;
                    txtCaseTitle.ReadOnly = false;
                }
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("SendDocumentToEphorteCaseNumberErrorMsg"), ex.Message));
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Index 0 ("man") unlocks both boxes for manual entry. Index 1 ("auto") locks and clears
        /// them, so the request carries no case number. If the sender is not a RadioGroup, `?.`
        /// yields null, and null != 0 locks both boxes.
        /// </summary>
        private void rdoCaseOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.RadioGroup radioGroup = sender as DevExpress.XtraEditors.RadioGroup;

            txtCaseNumber.ReadOnly = radioGroup?.SelectedIndex != 0;
            txtCaseTitle.ReadOnly = radioGroup?.SelectedIndex != 0;
            if (radioGroup?.SelectedIndex == 1)
            {
                txtCaseNumber.Text = null;
                txtCaseTitle.Text = null;
            }
        }

        /// <summary>
        /// Delegates display to the application's generic "ShowObject" event, passing the document
        /// id as a node with object category "D".
        /// </summary>
        private void btnPreviewDoc_Click(object sender, EventArgs e)
        {
            ArrayList objectItem = new ArrayList();
            cNodeType rootNodeType = new cNodeType();
            rootNodeType.NodeCode = documentId;
            rootNodeType.ObjectCategory = "D";
            objectItem.Add(rootNodeType);

            cJTEvent jtEvent = new cJTEvent();
            jtEvent.PerformEvent("ShowObject", objectItem);
        }

        /// <summary>
        /// Of each query, only the first row is read; an empty result gives an empty string instead
        /// of throwing. Property, cost and customer data come from the additional contract when one
        /// exists, else from the main contract.
        /// </summary>
        private SendRequest CreateSendRequest()
        {
            DataTable leaseDataTable = HelpClasses.GetDataTable($"select description, lease_ident from lealease where lealease_id = {mainContractLealeaseId}");
            string additionalAgreementNum = "";
            string additionalAgreementTitle = "";

            // Additional-agreement fields stay empty strings when there is no additional contract.
            if (!string.IsNullOrWhiteSpace(additionalContractLealeaseId))
            {
                DataTable addLeaseDataTable = HelpClasses.GetDataTable($"select description, lease_ident from lealease where lealease_id = {additionalContractLealeaseId}");
                additionalAgreementTitle = addLeaseDataTable.Rows.Count > 0 ? addLeaseDataTable.Rows[0]["description"].ToString() : "";
                additionalAgreementNum = addLeaseDataTable.Rows.Count > 0 ? addLeaseDataTable.Rows[0]["lease_ident"].ToString() : "";
            }

            DataTable documentDataTable = HelpClasses.GetDataTable($"select dok_tittel, dok_filnavn, doc_id, reg_dato, reg_id from t110dok_dokument where objectid = {documentId}");

            string fileName = documentDataTable.Rows.Count > 0 ? documentDataTable.Rows[0]["dok_filnavn"].ToString() : "";
            // Example: "rapport.docx" has its last "." at index 7, which yields ".docx" and then
            // "docx". A name without a dot, or an empty name, makes LastIndexOf return -1.
            // Substring then throws, and btnOk_Click_1 reports that as a submit error.
            string fileExt = fileName.Substring(fileName.LastIndexOf(".", StringComparison.Ordinal));
            fileExt = fileExt.Replace(".", "");
            string documentTitle = documentDataTable.Rows.Count > 0 ? documentDataTable.Rows[0]["dok_tittel"].ToString() : "";
            // Keeps only the part after the last backslash. For example, "C:\docs\rapport.docx"
            // becomes "rapport.docx", and the extension is stripped in the initializer below.
            var lastIndexOf = documentTitle.LastIndexOf("\\", StringComparison.Ordinal);
            if (lastIndexOf >= 0)
                documentTitle = documentTitle.Substring(lastIndexOf + 1);

            string costName = null;
            DataTable propertyNameDataTable = HelpClasses.GetDataTable($"select p.pro_code, p.name, p.ecoorg_code from pro p, leasepro lp where p.pro_code = lp.pro_code and lp.lealease_id = {additionalContractLealeaseId ?? mainContractLealeaseId}");
            string ecoOrg = propertyNameDataTable.Rows.Count > 0 ? propertyNameDataTable.Rows[0]["ecoorg_code"].ToString() : "";

            // costName stays null, not empty, when the property has no ecoorg_code.
            if (ecoOrg.Length > 0)
            {
                costName = HelpClasses.GetDBText($"select name from ecoorg where ecoorg_code = '{propertyNameDataTable.Rows[0]["ecoorg_code"].ToString().Replace("'", "''")}'; ").ToString();
            }

            // contract_flag = -1 selects the contract party rows of leaserep. Only the first such
            // party fills OrgPersNum and CustomerName.
            DataTable leaseRepDataTable = HelpClasses.GetDataTable($"select e.org_ident, e.name from ecorep e, leaserep l where e.ecorep_id = l.ecorep_id and l.contract_flag = -1 and l.lealease_id = {additionalContractLealeaseId ?? mainContractLealeaseId}");

            string senderOrgNum = cStartData.GetJTParameter("EphorteSendersOrgNum");

            SendRequest sendRequest = new SendRequest
            {
                OrgPersNum = leaseRepDataTable.Rows.Count > 0 ? leaseRepDataTable.Rows[0]["org_ident"].ToString() : "",
                CustomerName = leaseRepDataTable.Rows.Count > 0 ? leaseRepDataTable.Rows[0]["name"].ToString() : "",
                DocumentId = documentId,
                DocumentContent = GetDocumentContent(documentId),
                Approver = null,
                AdditionalAgreementNum = additionalAgreementNum,
                AdditionalAgreementTitle = additionalAgreementTitle,
                DocumentCategory = rdoDocCategory.Properties.Items[rdoDocCategory.SelectedIndex].Value.ToString(),
                DocumentSent = chkDocumentSent.Checked,
                DocumentTitle = documentTitle.Replace($".{fileExt}", ""),
                DocumentType = DefaultDocumentType,
                DocumentYear = documentDataTable.Rows.Count > 0 ? ((DateTime)documentDataTable.Rows[0]["reg_dato"]).Year.ToString() : "",
                EphorteCaseNum = txtCaseNumber.Text,
                FileExt = fileExt,
                PropertyName = propertyNameDataTable.Rows.Count > 0 ? propertyNameDataTable.Rows[0]["name"].ToString() : "",
                PropertyNumber = propertyNameDataTable.Rows.Count > 0 ? propertyNameDataTable.Rows[0]["pro_code"].ToString() : "",
                RentalAgreementNum = leaseDataTable.Rows.Count > 0 ? leaseDataTable.Rows[0]["lease_ident"].ToString() : "",
                RentalAgreementTitle = leaseDataTable.Rows.Count > 0 ? leaseDataTable.Rows[0]["description"].ToString() : "",
                RentalObjects = GetRentalObjects(additionalContractLealeaseId ?? mainContractLealeaseId),
                SenderOrgNum = senderOrgNum,
                CostName = costName,
                UserId = documentDataTable.Rows.Count > 0 ? documentDataTable.Rows[0]["reg_id"].ToString() : ""
            };

            return sendRequest;
        }

        /// <summary>
        /// The union joins two paths: grounds linked through properties via proproground, and
        /// grounds tied directly to leasepro rows. UNION drops duplicate rows. proground_code is
        /// selected but not copied into RentalObject.
        /// </summary>
        private List<RentalObject> GetRentalObjects(string lealeaseId)
        {
            List<RentalObject> rentalObjects = new List<RentalObject>();

            DataTable rentalObjectsDataTable = HelpClasses.GetDataTable($"select pg.proground_code, pg.komm, pg.gnr, pg.bnr from leasepro lp, proproground ppg, proground pg where lp.pro_code = ppg.pro_code and pg.proground_code = ppg.proground_code and lealease_id = {lealeaseId} " +
                                                                        $"union select pg.proground_code, pg.komm, pg.gnr, pg.bnr from proland pl, proground pg, leasepro lp where pg.proground_code = lp.proground_code and lp.pro_code = pl.pro_code and lp.lealease_id = {lealeaseId}");


            for (int i = 0; i < rentalObjectsDataTable.Rows.Count; i++)
            {
                rentalObjects.Add(
                    new RentalObject
                    {
                        KommNum = rentalObjectsDataTable.Rows[i]["komm"].ToString(),
                        GNum = rentalObjectsDataTable.Rows[i]["gnr"].ToString(),
                        BNum = rentalObjectsDataTable.Rows[i]["bnr"].ToString()
                    }
                );
            }

            return rentalObjects;
        }

        /// <summary>
        /// The line break is added only when both parts are non-blank. For example, comment "A"
        /// with a blank warning shows just "A".
        /// </summary>
        private void DisplayMessageFromEphorte(string comment, string warning)
        {
            string spaceIfBoth = !string.IsNullOrWhiteSpace(comment) && !string.IsNullOrWhiteSpace(warning) ? "\r\n" : "";
            mmoEphorteMsg.Text = comment + spaceIfBoth + warning;
        }

        /// <summary>
        /// GetDBInt's result is compared against zero. A value of 0 or below means the lease is its
        /// own main contract, and the input id is returned as given.
        /// </summary>
        private string GetMainContractNumber(string lealeaseId)
        {
            var relatedContractNum = HelpClasses.GetDBInt($"select main_lealease_id from lealease where lealease_id = {lealeaseId}");

            if (relatedContractNum <= 0)
            {
                return lealeaseId;
            }

            return relatedContractNum.ToString();
        }

        /// <summary>
        /// Any failure while reading the blob, or a blob that cannot be found, throws, so no
        /// request is built without content.
        /// </summary>
        private byte[] GetDocumentContent(string objectId)
        {
            try
            {
                string missingFileName;
                // The blob is keyed by doc_id, not by the document's object id, so it is looked up
                // first.
                int docId = HelpClasses.GetDBInt($"select doc_id from t110dok_dokument where objectid = {objectId}");
                byte[] content = LanviVan.cLobEvents.GetBlobToByte(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, cStartData.DocumentInDB, cStartData.DocumentFilePathInDB, docId.ToString(), "DOCUMENTS", out missingFileName);
                if (content == null)
                {
                    throw new System.IO.FileNotFoundException(missingFileName, missingFileName);
                }
                return content;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Does nothing when either value is blank. Single quotes in the URL and user name are
        /// doubled so they stay inside the SQL literals.
        /// </summary>
        private void UpdateDocumentRecordWithUrl(string objectId, string documentUrl)
        {
            if (string.IsNullOrWhiteSpace(objectId) || string.IsNullOrWhiteSpace(documentUrl))
            {
                return;
            }

            string resultMessage = HelpClasses.RunUpdateCommand($"update t110dok_dokument set external_url = '{documentUrl.Replace("'", "''")}', endret_dato = sysdate, endret_av = '{cStartData.JTUser.ToUpper().Replace("'", "''")}'  where objectid = {objectId}");
            // RunUpdateCommand reports success as the string "OK". Any other text is raised as a
            // DatabaseException, which the caller's catch displays.
            if (resultMessage != "OK")
            {
                throw new CommonLibraries.DatabaseManager.DatabaseException(resultMessage);
            }
        }

        /// <summary>
        /// The item indexes assume the designer's two case options and three category items; fewer
        /// items would throw here.
        /// </summary>
        private void LocalizeForm()
        {
            this.Text = cJTApplicationText.GetUserMessage("SendDocumentToEphorteText");
            lblCaseNumber.Text = cJTApplicationText.GetUserMessage("SendDocumentToEphorteLblCaseNumberText");
            lblCaseTitle.Text = cJTApplicationText.GetUserMessage("SendDocumentToEphorteLblCaseTitleText");
            btnGetCaseNum.Text = cJTApplicationText.GetUserMessage("SendDocumentToEphorteBtnGetCaseNumText");
            btnPreviewDoc.Text = cJTApplicationText.GetUserMessage("SendDocumentToEphorteBtnPreviewDocText");
            chkDocumentSent.Text = cJTApplicationText.GetUserMessage("SendDocumentToEphorteChkDocumentSentText");
            rdoCaseOptions.Properties.Items[0].Description = cJTApplicationText.GetUserMessage("SendDocumentToEphorterdoCaseOptions0Text");
            rdoCaseOptions.Properties.Items[1].Description = cJTApplicationText.GetUserMessage("SendDocumentToEphorterdoCaseOptions1Text");
            lblDocCategory.Text = cJTApplicationText.GetUserMessage("SendDocumentToEphorteLblDocCategoryText");
            rdoDocCategory.Properties.Items[0].Description = cJTApplicationText.GetUserMessage("SendDocumentToEphorterdoDocCategory0Text");
            rdoDocCategory.Properties.Items[1].Description = cJTApplicationText.GetUserMessage("SendDocumentToEphorterdoDocCategory1Text");
            rdoDocCategory.Properties.Items[2].Description = cJTApplicationText.GetUserMessage("SendDocumentToEphorterdoDocCategory2Text");
            btnOk.Text = cJTApplicationText.GetUserMessage("SendDocumentToEphorteBtnOkText");
            btnCancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
            lblEphorteMsg.Text = cJTApplicationText.GetUserMessage("SendDocumentToEphorteLblEphorteMsgText");
        }

        /// <summary>
        /// Sends mail only for the first active LEASE notification, and only when its recipient
        /// type is FORVALTER and both subject and body are set. Any exception is swallowed after a
        /// message, so the caller carries on.
        /// </summary>
        private void SendEmail()
        {
            try
            {
                // The subject and body columns are chosen by the language suffix and aliased, so
                // the reads below need not know the language.
                DataTable emailSettingsDataTable = HelpClasses.GetDataTable($"select to_person, subject_{cStartData.LangSuffix} as subject, body_{cStartData.LangSuffix} as body from emailnotifications where category = 'LEASE' and auto = 'J' and status = 'KEP'");

                if (emailSettingsDataTable.Rows.Count == 0)
                {
                    return;
                }

                string toPersonType = emailSettingsDataTable.Rows[0]["to_person"].ToString();
                string subject = emailSettingsDataTable.Rows[0]["subject"].ToString();
                string body = emailSettingsDataTable.Rows[0]["body"].ToString();

                if (toPersonType != "FORVALTER" || string.IsNullOrWhiteSpace(subject) || string.IsNullOrWhiteSpace(body))
                {
                    return;
                }

                // The CC list is always empty.
                ArrayList toList = GetPropertyManagers();
                ArrayList ccList = new ArrayList();

                if (toList.Count == 0)
                {
                    // No recipients
                    return;
                }

                SubstitutePlaceholdersWithLeaseInformation(ref subject, ref body);

                cJTMailMessage emailMessage = new cJTMailMessage(toList, ccList);
                emailMessage.SetSubject(subject);
                emailMessage.SetBody(body);

                cJTSmtpClient emailClient = new cJTSmtpClient();
                emailClient.SendEMail(emailMessage.JTMail);
            }
            catch (Exception)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EmailErrorPropertyManager"));
            }
        }

        /// <summary>
        /// AddRecipient fills toList from the query. The display-name list, address string, flag
        /// and CC list here are local and discarded.
        /// </summary>
        private ArrayList GetPropertyManagers()
        {
            ArrayList toList = new ArrayList();
            ArrayList ccList = new ArrayList();

            string leaseId = !string.IsNullOrWhiteSpace(additionalContractLealeaseId) ? additionalContractLealeaseId : mainContractLealeaseId;

            // If there are recipients in pro table, get these, otherwise use manager table
            string emailPropertyManagerBySql = $@"select distinct pro.person_code, p.person_t, p.epost
                            from leasepro lp, pro, t146person p
                            where pro.person_code = p.person_k and p.firma_k = pro.person_firm_code and
                            pro.pro_code = lp.pro_code and lp.lealease_id = {leaseId}";
            string sDisplayNameList = "";
            string sAddress = "";
            bool bOk = false;

            FDVLib.cJTMailMessage.AddRecipient(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref sDisplayNameList, ref sAddress, toList, ccList, ref bOk, emailPropertyManagerBySql, "TO");

            // The fallback runs only when the first query added no recipient. It uses the
            // property's forvalter column, limited to persons of firm 'INTERN'.
            if (toList.Count == 0)
            {
                emailPropertyManagerBySql = $@"select distinct pro.forvalter, p.person_t, p.epost
                            from leasepro lp, pro, t146person p
                            where pro.forvalter = p.person_k and p.firma_k = 'INTERN' and
                            pro.pro_code = lp.pro_code and lp.lealease_id = {leaseId}";
                FDVLib.cJTMailMessage.AddRecipient(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref sDisplayNameList, ref sAddress, toList, ccList, ref bOk, emailPropertyManagerBySql, "TO");
            }

            return toList;
        }

        /// <summary>
        /// With no matching lease/property row, subject and body keep their placeholders. With
        /// several properties, only the first row's values are used.
        /// </summary>
        private void SubstitutePlaceholdersWithLeaseInformation(ref string subject, ref string body)
        {
            string leaseId = !string.IsNullOrWhiteSpace(additionalContractLealeaseId) ? additionalContractLealeaseId : mainContractLealeaseId;

            DataTable leaseInformationDataTable = HelpClasses.GetDataTable($@"select distinct l.lease_ident, l.description, lp.pro_code, pro.name
                            from lealease l, leasepro lp, pro
                            where pro.pro_code = lp.pro_code
                            and lp.lealease_id = l.lealease_id
                            and l.lealease_id = {leaseId}");

            if (leaseInformationDataTable.Rows.Count == 0)
            {
                return;
            }

            DataTable customersInformationDataTable = HelpClasses.GetDataTable($"select distinct e.name from leaserep lr, ecorep e where e.ecorep_id = lr.ecorep_id and lr.contract_flag = -1 and lealease_id = {leaseId}");

            string customerNames = "";
            string concat = "";

            // Joins all contract parties with "; ". For example, parties A and B give "A; B", and
            // a single party gives "A" with no separator.
            for (int i = 0; i < customersInformationDataTable.Rows.Count; i++)
            {
                customerNames += concat + customersInformationDataTable.Rows[i]["name"].ToString();
                concat = "; ";
            }

            // Replace substitutes every occurrence of each placeholder, in both subject and body.
            subject = subject.Replace("#kontraktnr#", leaseInformationDataTable.Rows[0]["lease_ident"].ToString());
            subject = subject.Replace("#kontraktsnavn#", leaseInformationDataTable.Rows[0]["description"].ToString());
            subject = subject.Replace("#eiendomsnavn#", leaseInformationDataTable.Rows[0]["name"].ToString());
            subject = subject.Replace("#kundenavn#", customerNames);

            body = body.Replace("#kontraktnr#", leaseInformationDataTable.Rows[0]["lease_ident"].ToString());
            body = body.Replace("#kontraktsnavn#", leaseInformationDataTable.Rows[0]["description"].ToString());
            body = body.Replace("#eiendomsnavn#", leaseInformationDataTable.Rows[0]["name"].ToString());
            body = body.Replace("#kundenavn#", customerNames);
        }
    }
}
