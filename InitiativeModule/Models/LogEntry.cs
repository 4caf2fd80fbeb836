using DatabaseManager;
using InitiativeModule.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;

namespace InitiativeModule.Models
{
    /// <summary>
    /// Class that defines a single log entry for logging
    /// changes to an initiative or procurement
    /// </summary>
    [Serializable]
    public class LogEntry
    {
        /// <summary>
        /// Contains kinds of links between the table- and fieldnames in the database
        /// and a readable description to be used in the representation of the logentry
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> fieldNameTranslations;

        /// <summary>
        /// Unique id of the log
        /// </summary>
        [Display(Order = -1)]
        public int LogId { get; set; }

        /// <summary>
        /// Person Name who made the change
        /// </summary>
        public string ChangedBy { get; set; }

        /// <summary>
        /// Date of the change
        /// </summary>
        public DateTime? DateOfChange { get; set; }

        /// <summary>
        /// The field that was changed
        /// </summary>
        public string FieldChanged { get; set; }

        /// <summary>
        /// Type of log
        /// I for Insert, U for Update
        /// </summary>
        public string LogType { get; set; }

        /// <summary>
        /// The new value after the modification
        /// Should contain the same kind of database objects
        /// as OldValue
        /// </summary>
        public object NewValue { get; set; }

        /// <summary>
        /// The value before the modification
        /// Should contain the same kind of database objects
        /// as NewValue
        /// </summary>
        public object OldValue { get; set; }

        /// <summary>
        /// Built once on first use and then shared; the table is fixed in code, so it never needs
        /// reloading.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> FieldNameTranslations
        {
            get
            {
                if (fieldNameTranslations == null)
                {
                    fieldNameTranslations = CreateFieldNameTranslations();
                }
                return fieldNameTranslations;
            }
        }

        /// <summary>
        /// Creates and gets a list of log entries with the log information
        /// from a log table
        /// </summary>
        /// <param name="logTable">Table containing log rows</param>
        /// <param name="logFields">Fields in the log table to syncronize</param>
        /// <returns></returns>
        public static List<LogEntry> GenerateLogEntriesFromDataTable(DataTable logTable, List<string> logFields)
        {
            // Returns null, not an empty list, when there are no rows, so callers must check for
            // null.
            if (logTable == null || logTable.Rows.Count < 1)
            {
                return null;
            }
            // Rows are expected in chronological order, since each row is compared with the one
            // before it. With rows A, B, C, differences are logged for A to B and for B to C.
            var logEntries = new List<LogEntry>(logTable.Rows.Count);
            //First row contains initial loggin
            //Log the difference between the first and second log row etc.
            for (int i = 0; i < logTable.Rows.Count; i++)
            {
                // Fields are compared by their string forms, so a null and an empty string count
                // as equal.
                var type = logTable.Rows[i]["LOG_TYPE"].ToString();
                //I is only used for first row
                if (i > 0)
                {
                    //Compare the logged fields between the rows and generate logs of all differences
                    foreach (var field in logFields)
                    {
                        //Log only for fields that are modified and NOT EQUAL
                        if (logTable.Rows[i][field].ToString() != logTable.Rows[i - 1][field].ToString())
                        {
                            // The earlier row is passed as newValueRow and the later one as
                            // oldValueRow, so NewValue shows the earlier value and the user, date
                            // and id come from the earlier row.
                            logEntries.Add(CreateLogEntryFromDataRowsForField(logTable.Rows[i - 1], logTable.Rows[i], field));
                        }
                    }
                }
                // A later "I" row adds a second creation entry after its field differences.
                if (type == "I")
                {
                    logEntries.Add(CreateInsertLogEntryFromDataRow(logTable.Rows[i]));
                }
            }

            return logEntries;
        }

        /// <summary>
        /// The parameter names do not match how the caller passes the rows, so check the call site
        /// before swapping them.
        /// </summary>
        private static LogEntry CreateLogEntryFromDataRowsForField(DataRow newValueRow, DataRow oldValueRow, string logField)
        {
            return new LogEntry
            {
                ChangedBy = GetPersonName(newValueRow["logged_by"].ToString()),
                DateOfChange = newValueRow.Field<DateTime?>("logged_date"),
                FieldChanged = GetTranslationForField(logField, newValueRow.Table.TableName),
                LogId = newValueRow["log_id"].ToString().ToInt(),
                NewValue = GetValueFromRow(newValueRow, logField),
                OldValue = GetValueFromRow(oldValueRow, logField),
                LogType = newValueRow["log_type"].ToString()
            };
        }

        /// <summary>
        /// Marks the creation itself with a fixed label in place of a field and value, and OldValue
        /// is left null.
        /// </summary>
        private static LogEntry CreateInsertLogEntryFromDataRow(DataRow logRow)
        {
            return new LogEntry
            {
                ChangedBy = GetPersonName(logRow["logged_by"].ToString()),
                DateOfChange = logRow.Field<DateTime?>("logged_date"),
                FieldChanged = "Opprettet",
                LogId = logRow["log_id"].ToString().ToInt(),
                NewValue = "Opprettet",
                LogType = logRow["log_type"].ToString()
            };
        }

        private static object GetValueFromRow(DataRow row, string logField)
        {
            // Status codes are shown as their descriptions; the lookup differs by table because
            // initiatives and procurements use separate status lists.
            if (row.Table.TableName == "INITIATIVE_LOG" && logField == "STATUS_CODE")
            {
                return InitiativeStatus.GetInitiativeStatusForCode(row[logField].ToString()).Description;
            }
            else if (row.Table.TableName == "PROCUREMENT_LOG" && logField == "STATUS_CODE")
            {
                return ProcurementStatus.GetProcurementStatus(row[logField].ToString()).Description;
            }
            else if (logField == "INITIATIVE_RESPONSIBLE")
            {
                // Stored as a person code, so it is shown as a name when one can be found.
                return GetPersonName(row[logField].ToString());
            }
            return GetValueFromRowObject(row[logField]);
        }

        private static object GetValueFromRowObject(object value)
        {
            if (value is DateTime)
            {
                var date = (DateTime)value;
                // Keeps only the date in the current culture's short format, so a change of time
                // alone still shows equal-looking values.
                return date.Date.ToString("d");
            }
            else if (value is decimal)
            {
                // Two decimals with group separators, e.g. 1234.5 becomes "1,234.50" under an
                // English culture.
                return ((decimal)value).ToString("n2");
            }
            return value;
        }

        /// <summary>
        /// Tries the person code first and then treats it as a user id; if neither gives a
        /// non-blank name, the raw code is returned.
        /// </summary>
        private static string GetPersonName(string personCode)
        {
            var person = Person.GetPersonFromPersonCode(personCode);
            if (string.IsNullOrWhiteSpace(person?.Name))
            {
                person = Person.GetPersonFromUserIDFromAllPersons(personCode);
            }
            if (!string.IsNullOrWhiteSpace(person?.Name))
            {
                return person?.Name;
            }
            return personCode;
        }
        private static string GetTranslationForField(string logField, string tableName)
        {
            //Tablename is named e.g. 'INITIATIVE_LOG'
            //If table name is not defined in the lookup, return the logfield itself
            if (string.IsNullOrWhiteSpace(tableName) || !FieldNameTranslations.ContainsKey(tableName))
            {
                return logField;
            }
            //Get the lookup for the table name where
            //key = Field name in log table
            //value = Readable description for the field
            var codeLookup = FieldNameTranslations[tableName];
            var translation = string.Empty;
            //Try to get the description value for the key
            if (codeLookup.TryGetValue(logField, out translation))
            {
                return translation;
            }
            //Return the original logField if no description was found
            return logField;
        }

        /// <summary>
        /// Keys must match the log table name and column names exactly, since lookups are case
        /// sensitive; unknown fields fall back to the raw column name.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> CreateFieldNameTranslations()
        {
            var fieldNameTranslations = new Dictionary<string, Dictionary<string, string>>();
            var initiativeLogTranslations = new Dictionary<string, string>();
            initiativeLogTranslations.Add("STATUS_CODE", "Status");
            initiativeLogTranslations.Add("PROGNOSIS_THIS_YEAR", "Prognose i år");
            initiativeLogTranslations.Add("PROGNOSIS_TOTAL", "Prognose totalt");
            initiativeLogTranslations.Add("PLANNED_START_DATE", "Planlagt startdato");
            initiativeLogTranslations.Add("PLANNED_COMPLETION_DATE", "Planlagt ferdigdato");
            initiativeLogTranslations.Add("PROGNOSIS_START", "Prognose start");
            initiativeLogTranslations.Add("PROGNOSIS_STOP", "Prognose slutt");
            initiativeLogTranslations.Add("INITIATIVE_RESPONSIBLE", "Tiltaksansvarlig");
            fieldNameTranslations.Add("INITIATIVE_LOG", initiativeLogTranslations);

            var procLogTranslations = new Dictionary<string, string>();
            procLogTranslations.Add("STATUS_CODE", "Status");
            procLogTranslations.Add("PROGNOSIS_THIS_YEAR", "Prognose i år");
            procLogTranslations.Add("PROGNOSIS_TOTAL", "Prognose totalt");
            procLogTranslations.Add("REQUEST_AMOUNT", "Behovsmeldingsbeløp");
            fieldNameTranslations.Add("PROCUREMENT_LOG", procLogTranslations);

            return fieldNameTranslations;
        }
    }
}
