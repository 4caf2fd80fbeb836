/*
 * Builds a Word document from a stored template. The first public method runs
 * DestinationAndTemplateIsValid, which stops at the first failed check and shows a message for it;
 * the second public method skips that step. Both fetch a nested key structure from
 * TemplateDatabaseHandler and copy the template file to a destination path built from the folder,
 * the template name and an id. The copy is then opened with DocIO, its tags are replaced and it is
 * saved in place. Keys whose first data row has one column replace <KEY> across the whole
 * document. Keys with more columns fill table rows, one block of rows per data row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using System.IO;
using System.Text.RegularExpressions;
using FDVUserMessage;
using FDVLib;

namespace DocumentGenerator
{
    /// <summary>
    /// Handles and manages the actual generation of documents from selected Templates
    /// </summary>
    public class DocumentManager
    {
        /// <summary>
        /// Tags are built as "&lt;" + key in upper case + "&gt;", or "&lt;KEY.COLUMN&gt;" for table
        /// keys, so template text must use these delimiters.
        /// </summary>
        private const string tagStartChar = "<";
        private const string tagEndChar = ">";


        /// <summary>
        /// Account for contract documents, This method makes the check before generating the document <br />
        /// Handles the parse of keys related to gettin the actual value to replace the tags in the template.
        /// </summary>
        /// <param name="selectedTemplate">Template - Template to use</param>
        /// <param name="objectId">string - "Object Id"</param>
        /// <param name="externalId">string - "External Id", used in the filename instead of the object id when given</param>
        /// <param name="shouldFileNameIncludeTimestamp">Bool - Determines whether or not the timestamp shoul be included in the filename</param>
        /// <param name="showPopUps">Bool - Determines whether or not pop ups to show success message. Used when testing.</param>
        /// <returns></returns>
        public string HandleDocumentGenerationWithCheckForValidTemplate(Template selectedTemplate, string objectId, string externalId, bool shouldFileNameIncludeTimestamp, bool showPopUps)
        {
            // The timestamp holds only the time of day, e.g. 14:05:09 gives "_14-05-09". Two runs
            // in the same second with the same ids produce the same path, and the copy step
            // overwrites the earlier file.
            string timeStampString = "_" + DateTime.Now.ToString("HH-mm-ss");
            if (!shouldFileNameIncludeTimestamp)
                timeStampString = string.Empty;

            // Each failed check has already shown its own message, so a false result here only
            // needs to return null.
            if (DestinationAndTemplateIsValid(selectedTemplate))
            {
                // The two-argument overload passes a null related id, so any tag whose SQL needs
                // {1} is left out of the key list.
                var keyList = this.GetKeyValuesForTemplate(selectedTemplate.Id, objectId);
                string sourceFile = selectedTemplate.TemplatePath;
                string fileExtension = GetFileExtensionFromTemplate(selectedTemplate.TemplatePath);

                // The backslash is added only if the folder lacks one, and externalId replaces
                // objectId when it is not blank. Example: folder "C:\Docs", name "Lease", objectId
                // "42", timestamp on, template "x.dotx" gives "C:\Docs\Lease_42_14-05-09.docx".
                string destinationPath = selectedTemplate.DestinationPath + (selectedTemplate.DestinationPath.EndsWith("\\") ? "" : "\\") + selectedTemplate.Name + "_" + (!string.IsNullOrWhiteSpace(externalId) ? externalId : objectId) + timeStampString + fileExtension;

                GenerateDocumentWithTags(sourceFile, destinationPath, keyList);

                string message = cJTApplicationText.GetUserMessage("DocumentGenerationSuccess") + "\n" + destinationPath;
                if (showPopUps)
                    cUserMessage.ShowMessage(message, cStartData.JTAppMainName);

                // The path is returned even if generation caught a NullReferenceException and
                // showed the template-not-found message.
                return destinationPath;
            }
            else
                return null;
        }



        /// <summary>
        /// Account for contract documents, This method does not make the check before generating the document, which is ment for use when testing <br />
        /// Handles the parse of keys related to gettin the actual value to replace the tags in the template.
        /// </summary>
        /// <param name="selectedTemplate">Template - Template to use</param>
        /// <param name="contractId">string - "Contract Id"</param>
        /// <param name="regulationId">string - "Regulation Id"</param>
        /// <param name="shouldFileNameIncludeTimestamp">Bool - Determines whether or not the timestamp shoul be included in the filename</param>
        /// <param name="showPopUps">Bool - Determines whether or not pop ups to show success message. Used when testing.</param>
        /// <returns></returns>
        /// <remarks>Special function for testing only</remarks>
        public string HandleDocumentGenerationWithNoCheckForValidTemplate(Template selectedTemplate, string contractId, string regulationId, bool shouldFileNameIncludeTimestamp, bool showPopUps)
        {
            // Without the validation step, a null template, a missing folder or a missing file
            // surfaces as an exception instead of a user message.
            string timeStampString = "_" + DateTime.Now.ToString("HH-mm-ss");
            if (!shouldFileNameIncludeTimestamp)
                timeStampString = string.Empty;

            // regulationId is passed as the related id and fills the {1} placeholder in the stored
            // tag SQL.
            var keyList = this.GetKeyValuesForTemplate(selectedTemplate.Id, contractId, regulationId);
            string sourceFile = selectedTemplate.TemplatePath;
            string fileExtension = GetFileExtensionFromTemplate(selectedTemplate.TemplatePath);

            // The regulation id is appended only when not blank. Example: contract "100",
            // regulation "7", no timestamp, template "x.doc" gives "...\Lease_100_7.doc".
            string destinationPath = selectedTemplate.DestinationPath + (selectedTemplate.DestinationPath.EndsWith("\\") ? "" : "\\") + selectedTemplate.Name + "_" + contractId + (!string.IsNullOrWhiteSpace(regulationId) ? "_" + regulationId : "") + timeStampString + fileExtension;

            GenerateDocumentWithTags(sourceFile, destinationPath, keyList);

            string message = cJTApplicationText.GetUserMessage("DocumentGenerationSuccess") + "\n" + destinationPath;
            if (showPopUps)
                cUserMessage.ShowMessage(message, cStartData.JTAppMainName);

            return destinationPath;
        }


        // This is where the document is generated
        private void GenerateDocumentWithTags(string sourceFile, string destinationFile, Dictionary<string, List<Dictionary<string, List<Dictionary<string, string>>>>> keyList)
        {
            // Declared outside the try so the finally block can save and close whatever was
            // loaded.
            WordDocument document = null;
            try
            {
                // The template is copied first and only the copy is opened and modified, so the
                // template file itself is never written. An existing file at the destination is
                // overwritten.
                File.Copy(sourceFile, destinationFile, true);

                // Load the file from disk.
                document = new WordDocument(destinationFile, FormatType.Automatic);
                
                // Iterate through the dictionary of tags and find/replace them
                foreach (var key in keyList)
                {
                    // Simple is tested first. A key with no data (empty list or no rows) satisfies
                    // both tests, so it goes through simple substitution and its tag becomes an
                    // empty string.
                    if (IsSimpleKey(key))
                    {
                        SubstituteSimpleKey(document, key);
                    }
                    else if (IsObjectKey(key))
                    {
                        SubstituteObjectKey(document, key);
                    }
                }
            }
            catch (NullReferenceException)
            {
                // Only NullReferenceException is turned into a message. The finally block still
                // saves the partly substituted copy if the document was loaded.
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ValidTemplateNotFound"), cStartData.JTAppMainName);
            }
            finally
            {
                try
                {
                    if (document != null)
                    {
                        // The save format follows the destination extension. ".doc", which is also
                        // produced for ".dot" templates, is saved as Doc, and anything else is
                        // saved as Word2013.
                        document.Save(destinationFile, destinationFile.EndsWith(".doc", StringComparison.OrdinalIgnoreCase) ? Syncfusion.DocIO.FormatType.Doc : Syncfusion.DocIO.FormatType.Word2013);
                        document.Close();
                    }
                }
                catch (Exception)
                {
                    // Errors while saving or closing propagate to the caller unchanged.
                    throw;
                }
            }
        }

        private static bool IsObjectKey(KeyValuePair<string, List<Dictionary<string, List<Dictionary<string, string>>>>> key)
        {
            // No data rows at all counts as an object key too; the caller's order of tests routes
            // this case to simple substitution.
            if (key.Value.Count == 0 || key.Value[0].Count == 0)
                return true;
            // An object key has more than one column in its first data row, e.g. a query returning
            // name and amount columns.
            return key.Value[0].ElementAt(0).Value.Count > 1;
        }

        private static bool IsSimpleKey(KeyValuePair<string, List<Dictionary<string, List<Dictionary<string, string>>>>> key)
        {
            if (key.Value.Count == 0 || key.Value[0].Count == 0)
                return true;
            // Exactly one column in the first data row makes a single-value key.
            return key.Value[0].ElementAt(0).Value.Count == 1;
        }





        /// <summary>
        /// An object key contains more than 1 value.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="key"></param>
        private static void SubstituteObjectKey(WordDocument document, KeyValuePair<string, List<Dictionary<string, List<Dictionary<string, string>>>>> key)
        {
            string tag = key.Key.ToUpper();
            // When reached from GenerateDocumentWithTags, key.Value is non-empty, because empty
            // keys were already taken by the simple branch.
            int i = key.Value.Count > 0 ? key.Value[0].Count : 0;
            // Only tables directly in each section body are inspected. Tables nested in cells,
            // headers or footers are not visited.
            foreach (WSection section in document.Sections)
            {
                WTextBody bodyItem = section.Body;
                for (int j = 0; j < bodyItem.ChildEntities.Count; j++)
                {
                    var entity = bodyItem.ChildEntities[j];
                    switch (entity.EntityType)
                    {
                        case EntityType.Table:
                            if (TableContainsTag(entity as WTable, tag))
                            {
                                // Table rows are added during substitution. The loop reads
                                // ChildEntities.Count on each pass, and the added rows belong to
                                // the table, not the body.
                                SubstituteValuesInTable(entity as WTable, tag, key.Value[0]); // Method to find/replace with one key and many values
                            }
                            break;
                        default:
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Finds/replaces the one column multiple values keys
        /// </summary>
        /// <param name="table">WTable</param>
        /// <param name="tag">string of tags to substituter</param>
        /// <param name="dataRowList">the data</param>
        private static void SubstituteValuesInTable(WTable table, string tag, Dictionary<string, List<Dictionary<string, string>>> dataRowList)
        {
            // dataRowsCount (D) is the number of query rows, and rowCount (R) is the number of
            // template rows in the table that form one block.
            int dataRowsCount = dataRowList.Count;
            int rowCount = table.Rows.Count;

            List<WTableRow> rows = new List<WTableRow>();
            foreach (WTableRow item in table.Rows)
            {

                // Clones are taken before any rows are added, so every copy carries the untouched
                // tags of the template rows.
                rows.Add(item.Clone());
            }
            int a = table.Rows.Count;
            // R*D - R empty rows are appended (format copied, no cells), so the table ends with D
            // blocks of R rows. Example: R=2, D=3 adds 4 rows.
            for (int i = 0; i < rowCount * dataRowsCount - rowCount; i++)
            {
                table.AddRow(true, false);
            }
            int r = 0;
            // i is advanced only inside the loop, once every R filled rows, so the loop makes D-1
            // full passes. Each pass copies the cells of all R cloned rows into the next appended
            // rows; for R=2, D=3 these are rows 2 to 5.
            for (int i = 1; i < dataRowsCount; )
            {
                foreach (WTableRow clonedRow in rows)
                {
                    foreach (WTableCell clonedCell in clonedRow.Cells)
                    {
                        table.Rows[a].Cells.Add(clonedCell.Clone());
                    }
                    a++;
                    r++;
                    if (r % rowCount == 0)
                        i++;
                }
            }
            int row = 1;
            // Each block of R rows is filled from one data row. Block n uses key "n", which
            // matches the 1-based counter keys from TemplateDatabaseHandler.GetKeyValues.
            for (int j = 0; j < (table.Rows.Count); j = j + rowCount)
            {
                for (int i = j; i < (j + rowCount); i++)
                {
                    foreach (Dictionary<string, string> dataRow in dataRowList[string.Format("{0}", row.ToString())])
                    {
                        // Only the tag is upper-cased; the column name keeps the query's case,
                        // e.g. "<RENTERS.Amount>". Because replacement is case-sensitive, the
                        // template must use the same case.
                        String find = string.Format("{0}{1}.{2}{3}", tagStartChar, tag, dataRow.Keys.ElementAt(0), tagEndChar);
                        String replace = string.Format("{0}", dataRow[dataRow.Keys.ElementAt(0)]);
                        WTableRow currentRow = table.Rows[i];
                        ReplaceTagInRow(currentRow, find, replace);
                    }

                }
                row++;
            }
        }

        private static void ReplaceTagInRow(WTableRow row, string findText, string replaceText)
        {
            foreach (WTableCell rowCell in row.Cells)
            {
                foreach (WParagraph paragraph in rowCell.Paragraphs)
                {
                    // Replace is called with case-sensitive and whole-word matching in every
                    // paragraph of every cell of the row.
                    paragraph.Replace(findText, replaceText, true, true);
                }
            }
        }


        /// <summary>
        /// Returns true or false if a table contains a tag
        /// </summary>
        /// <param name="table"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        private static bool TableContainsTag(WTable table, string tag)
        {
            tag = tag.ToUpper();
            // find is used unescaped as a regex, while the "<TAG." prefix is escaped. The prefix
            // lets tables that only hold "<TAG.COLUMN>" tags count as containing the tag.
            string find = string.Format("{0}{1}{2}", tagStartChar, tag, tagEndChar);
            string findWithIndex = string.Format("{0}{1}.", tagStartChar, tag);
            Regex tagRegex = new Regex(find);
            Regex tagWithIndexRegex = new Regex(Regex.Escape(findWithIndex));
            TextSelection result = null;
            TextSelection resultWithIndex = null;
            result = table.Find(tagRegex);
            resultWithIndex = table.Find(tagWithIndexRegex);
            // Find yields null when nothing matches, hence the null-conditional access before the
            // blank check.
            return !string.IsNullOrWhiteSpace(result?.SelectedText) || !string.IsNullOrWhiteSpace(resultWithIndex?.SelectedText);
        }

        /// <summary>
        /// Method to find/replace a simple key in the document
        /// </summary>
        /// <param name="document"></param>
        /// <param name="key"></param>
        private static void SubstituteSimpleKey(WordDocument document, KeyValuePair<string, List<Dictionary<string, List<Dictionary<string, string>>>>> key)
        {
            string tag = tagStartChar + key.Key.ToUpper() + tagEndChar;
            // Only the first column of data row "1" is used; further rows and columns are ignored.
            // Example: key "name" with value "Oslo" replaces "<NAME>" with "Oslo". Keys without
            // data give "".
            string keyValue = key.Value.Count > 0 && key.Value[0].Count > 0 ? key.Value[0].ElementAt(0).Value.First().Values.First() : "";
            // The replacement runs over the whole document with case-sensitive, whole-word
            // matching.
            document.Replace(tag, keyValue, true, true);
        }

        /// <summary>
        /// Checks a template path and determines the file extension for the generated file
        /// </summary>
        /// <param name="templatePath"></param>
        /// <returns></returns>
        private string GetFileExtensionFromTemplate(string templatePath)
        {
            // Extensions other than the four handled below are kept as they are.
            var extension = Path.GetExtension(templatePath);
            // The checks are case-sensitive, so ".DOTX" falls through to Path.GetExtension
            // unchanged. ".dotx" does not end with ".dot", so the second check cannot override
            // this one.
            if (templatePath.EndsWith(".dotx") || templatePath.EndsWith(".docx"))
                extension = ".docx";

            if (templatePath.EndsWith(".dot") || templatePath.EndsWith(".doc"))
                extension = ".doc";

            return extension;
        }

        private Dictionary<string, List<Dictionary<string, List<Dictionary<string, string>>>>> GetKeyValuesForTemplate(int templateId, string objectId)
        {
            return this.GetKeyValuesForTemplate(templateId, objectId, null);
        }

        private Dictionary<string, List<Dictionary<string, List<Dictionary<string, string>>>>> GetKeyValuesForTemplate(int templateId, string objectId, string relatedId)
        {
            // A new handler is created per call, and every key query runs against ActiveDatabase.
            TemplateDatabaseHandler databaseHandler = new TemplateDatabaseHandler();
            var keyList = databaseHandler.GetTemplateKeys(templateId, objectId, relatedId);

            return keyList;
        }

        public bool DestinationAndTemplateIsValid(Template template)
        {
            // The null-template check runs first, so the later checks can safely read template
            // properties. Each failed check shows its own message, and the first failure ends
            // validation.
            if (!this.TemplateExists(template))
                return false;

            if (!this.TemplatePathIsValid(template.TemplatePath))
                return false;

            if (!this.DestinationPathIsValid(template.DestinationPath))
                return false;

            if (!this.DestinationFolderIsValid(template.DestinationPath))
                return false;

            // This is the only check that queries the database. It only requires at least one tag
            // row for the template.
            if (!this.TemplateKeyValuesExist(template.Id))
                return false;

            return true;
        }

        private bool DestinationFolderIsValid(string destinationPath)
        {
            if (Directory.Exists(destinationPath))
                return true;
            else
            {
                try
                {
                    // A missing folder is created rather than rejected, including missing parent
                    // folders.
                    Directory.CreateDirectory(destinationPath);
                }
                catch (DirectoryNotFoundException ex)
                {
                    string message = cJTApplicationText.GetUserMessage("DocumentDestinationFolderInvalid");
                    cUserMessage.ShowMessage(message + " " + destinationPath, cStartData.JTAppMainName);
                    return false;
                }
                catch (PathTooLongException ex)
                {
                    string message = cJTApplicationText.GetUserMessage("DocumentDestinationFolderToLong");
                    cUserMessage.ShowMessage(message + " " + destinationPath, cStartData.JTAppMainName);
                    return false;
                }
                catch (UnauthorizedAccessException ex)
                {
                    string message = cJTApplicationText.GetUserMessage("DocumentDestinationFolderUnauthorized");
                    cUserMessage.ShowMessage(message + " " + destinationPath, cStartData.JTAppMainName);
                    return false;
                }
                catch (ArgumentException ex)
                {
                    string message = cJTApplicationText.GetUserMessage("DocumentDestinationFolderInvalidArgument");
                    cUserMessage.ShowMessage(message + " " + destinationPath, cStartData.JTAppMainName);
                    return false;
                }
                catch (NotSupportedException ex)
                {
                    string message = cJTApplicationText.GetUserMessage("DocumentDestinationFolderInvalidArgument");
                    cUserMessage.ShowMessage(message + " " + destinationPath, cStartData.JTAppMainName);
                    return false;
                }
                catch (Exception ex)
                {
                    string message = cJTApplicationText.GetUserMessage("DocumentDestinationFolderError");
                    cUserMessage.ShowMessage(message + " " + destinationPath + "\n" + ex.Message, cStartData.JTAppMainName);
                    return false;
                }

                // Existence is checked again after creation, and a separate message is shown if
                // the folder is still missing.
                if (Directory.Exists(destinationPath))
                    return true;
                else
                {
                    string message = cJTApplicationText.GetUserMessage("DocumentDestinationFolderNotValid");
                    cUserMessage.ShowMessage(message + " " + destinationPath, cStartData.JTAppMainName);
                    return false;
                }
            }
        }

        private bool TemplatePathIsValid(string templatePath)
        {
            // File.Exists returns false for null or empty paths, so these reach the message as
            // well.
            if (File.Exists(templatePath))
                return true;
            else
            {
                string message = cJTApplicationText.GetUserMessage("TemplatePathIsNotValid");
                cUserMessage.ShowMessage(message + " " + templatePath, cStartData.JTAppMainName);
                return false;
            }
        }

        private bool TemplateKeyValuesExist(int templateId)
        {
            TemplateDatabaseHandler templateDatabaseHandler = new TemplateDatabaseHandler();
            if (templateDatabaseHandler.TemplateKeyValuesExist(templateId))
                return true;
            else
            {
                string message = cJTApplicationText.GetUserMessage("NoKeyValuesFoundForTemplate");
                cUserMessage.ShowMessage(message, cStartData.JTAppMainName);
                return false;
            }
        }

        private bool TemplateExists(Template template)
        {
            if (template == null)
            {
                string message = cJTApplicationText.GetUserMessage("DocumentTemplateIsMissing");
                cUserMessage.ShowMessage(message, cStartData.JTAppMainName);
                return false;
            }
            else
                return true;
        }

        private bool DestinationPathIsValid(string destinationPath)
        {
            // A blank destination is rejected here, before DestinationFolderIsValid tries to
            // create a folder from it.
            if (string.IsNullOrWhiteSpace(destinationPath))
            {
                string message = cJTApplicationText.GetUserMessage("DocumentTemplateMissingDestinationFolder");
                cUserMessage.ShowMessage(message, cStartData.JTAppMainName);
                return false;
            }
            else
                return true;
        }
    }

    /// <summary>
    /// Exception class for when search and replace fails
    /// </summary>
    internal class SearchAndReplaceException : Exception
    {
        public SearchAndReplaceException(string message) : base(message) { }
    }
}
