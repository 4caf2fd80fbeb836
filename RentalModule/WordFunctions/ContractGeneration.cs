/*
 * Builds Word documents for a rental contract in the current user's document checkout folder. Both
 * public methods first read that folder from t11bruker and ask the user to pick one when it is
 * empty. The warning path writes a new three-line document. The contract path fetches a stored
 * document through cShowDocument, copies it, fills placeholders in the copy and then shows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FDVLib;
using System.Windows.Forms;
using System.IO;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using static CommonLibraries.DatabaseManager.ActiveDatabase;
using RentalModule.Model.Contracts;
using DatabaseException = CommonLibraries.DatabaseManager.DatabaseException;

namespace RentalModule.WordFunctions
{
    public class ContractGeneration
    {
        public static string ShowAndGenerateWarning(RentalContract contract)
        {
            string oldvar = "";
            // The user id is placed in the SQL text with each apostrophe doubled, so an id such as
            // ab'c stays one string literal, and a null JTUser is read as an empty id. GetText
            // returns a status, OK on success, and writes the selected value into oldvar.
            String sValue = DatabaseHandler.GetText("select dok_sjekkut_sti from t11bruker where brukerid = '" + (cStartData.JTUser ?? "").Replace("'", "''") + "'", ref oldvar);
            if (sValue != "OK")
            {
                // Any status other than OK is raised as a DatabaseException carrying that status
                // text, so no dialog is shown and no file is created.
                throw new DatabaseException(sValue); 
            }
            // With no stored folder the user is asked for one. If the dialog is cancelled, oldvar
            // stays empty and Path.Combine yields a bare file name, which resolves against the
            // current directory.
            if (oldvar.Length == 0)
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                DialogResult result = folderBrowserDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    oldvar = folderBrowserDialog.SelectedPath;
                }
            }


            // The three strings become three paragraphs. The first holds LeaseIdent, the second
            // holds the object name (or nothing when the contract has no rental object), and the
            // third holds the case worker and the current date in short format.
            List<string> lstrings = new List<string>();
            lstrings.Add("Utløp av kontrakt " + contract.LeaseIdent);
            lstrings.Add("Kontrakt for arealet " + (contract.RentalPropertyObject == null ? "" : contract.RentalPropertyObject.RentalObjectName));
            lstrings.Add("Signatur:" + contract.CaseWorker + ", dato: " + DateTime.Now.ToShortDateString());

            // A null LeaseIdent gives WarningLetter.docx, and LeaseIdent A7 gives
            // WarningLetterA7.docx, so a second letter for the same lease targets the same file.
            string filename = Path.Combine(oldvar, "WarningLetter" + (contract.LeaseIdent != null ? contract.LeaseIdent : "") + ".docx");
            HelpFunctions.CreateDocument(filename, lstrings);
            return filename;
        }


        public static void ShowAndGenerateContract(RentalContract contract)
        {


            string oldvar = "";
            String sValue = DatabaseHandler.GetText("select dok_sjekkut_sti from t11bruker where brukerid = '" + (cStartData.JTUser ?? "").Replace("'", "''") + "'", ref oldvar);
            if (sValue != "OK")
            {
                throw new DatabaseException(sValue); 
            }
            if (oldvar.Length == 0)
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                DialogResult result = folderBrowserDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    oldvar = folderBrowserDialog.SelectedPath;
                }
            }

            string filename = cShowDocument.SaveAndShowDocObject(DatabaseHandler, "-901346",
            false, false, false, oldvar, "", false, 0);

            // The copy overwrites any earlier copy; for example, Lease.docx is copied to
            // Lease_Copy.docx. Only that copy is filled and shown, and the fetched file stays
            // unchanged.
            File.Copy(filename, filename.Replace(".docx","_Copy.docx"), true);
            string newFileName = filename.Replace(".docx", "_Copy.docx");
            ReplaceData(newFileName, contract);

            cShowDocument.ShowDocument(newFileName);
        }



        /// <summary>
        /// Landlord and tenant placeholders are always set, while the property placeholders are
        /// added only when the contract has a rental object; otherwise they remain in the document
        /// as written. ISYLEIEOBJEKT and ISYEIENDOM both receive the object name. The keys must
        /// stay distinct, because Dictionary.Add throws on a duplicate.
        /// </summary>
        private static void ReplaceData(string filename, RentalContract contract)
        {
            Dictionary<string, string> replacements = new Dictionary<string, string>();

            replacements.Add("ISYUTLEIER", "Norritro");
            replacements.Add("ISYLEIETAKER", contract.CustomerName);
            if (contract.RentalPropertyObject != null)
            {
                replacements.Add("ISYLEIEOBJEKT", contract.RentalPropertyObject.RentalObjectName);
                replacements.Add("ISYEIENDOM", contract.RentalPropertyObject.RentalObjectName);
                replacements.Add("ISYADRESSE", contract.RentalPropertyObject.Address);
                replacements.Add("ISYGNR", contract.RentalPropertyObject.Gnr);
                replacements.Add("ISYBNR", contract.RentalPropertyObject.Bnr);
                replacements.Add("ISYFNR", contract.RentalPropertyObject.Fnr);
                replacements.Add("ISYSNR", contract.RentalPropertyObject.Snr);
                replacements.Add("ISYKOMMUNE", contract.RentalPropertyObject.MunicipalityName);
                replacements.Add("ISYKNUMMER", contract.RentalPropertyObject.Municipality);
            }
            HelpFunctions.SearchAndReplace(filename, replacements);
        }
    }
}
