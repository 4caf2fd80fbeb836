/*
 * Reads template rows, their tag rows and template type names from the database, and turns each
 * tag's stored SQL into a nested key structure for DocumentManager. Queries are built with
 * string.Format and run through ActiveDatabase.DatabaseHandler. GetTemplateKeys fills the object
 * and related ids into each tag's stored SQL, runs it and nests the result as tag, then a
 * one-element list, then 1-based row numbers, then one single-entry column/value dictionary per
 * column. TemplateKeyValuesExist only counts tag rows and never runs their SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CommonLibraries.DatabaseManager;
using DatabaseManager;
using System.Data.Common;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using FDVLib;
using FDVUserMessage;

namespace DocumentGenerator
{
    /// <summary>
    /// Contains logic to manage database calls
    /// </summary>
    public class TemplateDatabaseHandler
    {
        /// <summary>
        /// Template definitions, one row per template with path, name, id, destination folder and
        /// type id.
        /// </summary>
        private const string templateTableName = "DOCUMENT_TEMPLATE";
        /// <summary>
        /// Tag rows per template: the tag text and the SQL that yields its values.
        /// </summary>
        private const string templateTagTableName = "DOCUMENT_TEMPLATE_TAG";
        private const string templateTypeTableName = "DOCUMENT_TEMPLATE_TYPE";

        /// <summary>
        /// Gets all templates from database
        /// </summary>
        /// <returns>Gets a list of templates</returns>
        public List<Template> GetAllTemplates()
        {
            string sql = string.Format("select * from {0}", templateTableName);
            DataTable dataTable = ActiveDatabase.DatabaseHandler.GetDataTable(sql);
            List<Template> templates = new List<Template>();
            foreach (DataRow row in dataTable.Rows)
            {
                templates.Add(GetTemplateFromDataRow(row));
            }

            return templates;
        }

        /// <summary>
        /// Gets all templates based upon a template type
        /// </summary>
        /// <param name="templateType"></param>
        /// <returns></returns>
        public List<Template> GetAllTemplates(TemplateSelection.TemplateType templateType)
        {
            string templateTypeName = GetTemplateTypeName(templateType);
            // The type is resolved by name through a subquery. Example: Contract becomes name
            // 'Kontrakt'.
            string sql = string.Format("select * from {0} where document_template_type_id = (select document_template_type_id from {1} where name = '{2}') ", templateTableName, templateTypeTableName, templateTypeName);
            DataTable dataTable = ActiveDatabase.DatabaseHandler.GetDataTable(sql);
            List<Template> templates = new List<Template>();
            foreach (DataRow row in dataTable.Rows)
            {
                templates.Add(GetTemplateFromDataRow(row));
            }

            return templates;
        }

        private string GetTemplateTypeName(TemplateSelection.TemplateType templateType)
        {
            string templateTypeName = "";
            // An enum value without a case here keeps the empty name.
            switch(templateType)
            {
                case TemplateSelection.TemplateType.RentRegulation:
                    templateTypeName = "Reguleringsbrev";
                    break;
                case TemplateSelection.TemplateType.Contract:
                    templateTypeName = "Kontrakt";
                    break;
                case TemplateSelection.TemplateType.Warning:
                    templateTypeName = "Varslingsbrev";
                    break;
            }
            return templateTypeName;
        }

        private Template GetTemplateFromDataRow(DataRow dataRow)
        {
            if (dataRow == null)
                return null;

            Template template = new Template();
            template.TemplatePath = dataRow["template_path"].ToString();
            template.Name = dataRow["name"].ToString();
            // document_template_id fills Id, and destination_folder fills DestinationPath.
            template.Id = dataRow["document_template_id"].ToString().ToInt();
            template.DestinationPath = dataRow["destination_folder"].ToString();

            return template;
        }

        /// <summary>
        /// Gets template keys and their corresponding values
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="objectId"></param>
        /// <param name="relatedId"></param>
        /// <returns></returns>
        public Dictionary<string, List<Dictionary<string, List<Dictionary<string, string>>>>> GetTemplateKeys(int templateId, string objectId, string relatedId)
        {
            // Outer key is the tag text exactly as stored; DocumentManager upper-cases it when
            // building the document tag.
            Dictionary<string, List<Dictionary<string, List<Dictionary<string, string>>>>> keyDictionary = new Dictionary<string, List<Dictionary<string, List<Dictionary<string, string>>>>>();
            string sql = string.Format("select * from {0} where document_template_id = {1}", templateTagTableName, templateId);
            var dataTable = ActiveDatabase.DatabaseHandler.GetDataTable(sql);

            try
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    string tag = row["tag"].ToString();
                    string sqlFromDatabase = row["sql"].ToString();

                    // replace {0} with objectId and {1} with relatedId
                    sqlFromDatabase = string.Format(sqlFromDatabase, objectId, relatedId != null ? relatedId : "{}");

                    // only get keyValues if all placeholders("{}") has been replaced
                    if (sqlFromDatabase.IndexOf("{") < 0 )
                    {
                        var keyValues = GetKeyValues(tag, sqlFromDatabase);
                        // A duplicate tag for the same template makes Add throw, and that error is
                        // wrapped below like the query failures.
                        keyDictionary.Add(tag, keyValues);
                    }
                }
            }
            catch (Exception ex)
            {
                // Format, query and duplicate-key errors are rethrown as one exception with the
                // user text and the original as inner exception.
                throw new Exception(cJTApplicationText.GetUserMessage("CouldNotGetDocumentTemplateTagData"), ex);
            }

            return keyDictionary;
        }

        private static List<Dictionary<string, List<Dictionary<string, string>>>> GetKeyValues(string tag, string sql)
        {
            List<Dictionary<string, List<Dictionary<string, string>>>> keyValues = new List<Dictionary<string, List<Dictionary<string, string>>>>();
            // Blank SQL yields an empty list, which DocumentManager treats as a simple key with an
            // empty value.
            if (!string.IsNullOrWhiteSpace(sql))
            {
                var dataTable = ActiveDatabase.DatabaseHandler.GetDataTable(sql);
                // Row keys start at "1" and count up, and SubstituteValuesInTable relies on this
                // numbering.
                int counter = 0;
                Dictionary<string, List<Dictionary<string, string>>> valueDictionary = new Dictionary<string, List<Dictionary<string, string>>>();
                foreach (DataRow row in dataTable.Rows)
                {
                    counter++;
                    List<Dictionary<string, string>> outerValues2 = new List<Dictionary<string, string>>();
                    foreach (DataColumn dataColumn in dataTable.Columns)
                    {
                        Dictionary<string, string> tableValues = new Dictionary<string, string>();
                        // Each column gets its own one-entry dictionary, so column order is kept.
                        // Example: columns A and B over two rows give {"1": [{A}, {B}], "2": [{A},
                        // {B}]}.
                        tableValues.Add(dataColumn.ColumnName, row[dataColumn.ColumnName].ToString());
                        outerValues2.Add(tableValues);
                    }
                    valueDictionary.Add(counter.ToString(), outerValues2);
                }
                // With non-blank SQL the list always holds exactly this one dictionary, even when
                // the query returns no rows.
                keyValues.Add(valueDictionary);
            }
           
                return keyValues;
        }

        /// <summary>
        /// Checks if a template has key values
        /// </summary>
        /// <param name="templateId">Id of template to use</param>
        /// <returns>True or false</returns>
        public bool TemplateKeyValuesExist(int templateId)
        {
            string sql = string.Format("select * from {0} where document_template_id = {1}", templateTagTableName, templateId);
            var dataTable = ActiveDatabase.DatabaseHandler.GetDataTable(sql);

            // True as soon as one tag row exists, whether or not its SQL later returns data.
            if (dataTable.Rows.Count > 0)
                return true;
            else
                return false;
        }
    }
}
