/*
 * Initiative is an action tied to a maintenance object, project, status, priority and cause, with
 * procurements loaded lazily and summed into its financial totals. Its display properties derive
 * an account, a building and a property from the maintenance object and that object's parent.
 * Instance methods hand the object to InitiativeDatabaseHandler to save, delete, refresh or load
 * log entries, and AdvancedSearch turns the filled-in text fields into a SQL filter. The static
 * methods forward id and code lookups to the related model types.
 */
using InitiativeModule.Database;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace InitiativeModule.Models
{
    [System.Serializable()]
    public class Initiative : Action, Models.Interfaces.IEntityObject
    {
        /// <summary>
        /// Backing cache for Procurements, where null means the procurements are not loaded yet.
        /// </summary>
        private List<Procurement> procurements;

        /// <summary>
        /// For a Building whose parent is a Delomrade, or for a Delomrade itself, the last four
        /// characters of that Delomrade's code follow the prefix "2797" to form the account key.
        /// For example, code "AB12345" gives "27972345". Codes of three characters or fewer, other
        /// types and a missing object all give the empty string.
        /// </summary>
        public string Account
        {
            get
            {
                if (MaintenanceObject != null)
                {
                    if ((MaintenanceObject.Type == MaintenanceObjectType.Building && MaintenanceObject.Parent != null && MaintenanceObject.Parent.Type == MaintenanceObjectType.Delomrade)
                        && MaintenanceObject.Parent.Code != null && MaintenanceObject.Parent.Code.Length > 3)
                    {
                        var account = MaintenenceObjectAccount.GetMaintenenceObjectAccount("2797" + MaintenanceObject.Parent.Code.Substring(MaintenanceObject.Parent.Code.Length - 4));
                        return account.Code + " - " + account.Description;
                    }
                    else if (MaintenanceObject.Type == MaintenanceObjectType.Delomrade && MaintenanceObject.Code != null && MaintenanceObject.Code.Length > 3)
                    {
                        var account = MaintenenceObjectAccount.GetMaintenenceObjectAccount("2797" + MaintenanceObject.Code.Substring(MaintenanceObject.Code.Length - 4));
                        return account.Code + " - " + account.Description;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        public string Comment { get; set; }
        public System.DateTime? PlannedCompletionDate { get; set; }
        public System.DateTime? PlannedStartDate { get; set; }
        public System.DateTime? PrognosisStart { get; set; }
        public System.DateTime? PrognosisStop { get; set; }
        public InitiativeStatus Status { get; set; }
        public InitiativePriority Priority { get; set; }
        public Project Project { get; set; }
        public InitiativeCause Cause { get; set; }
        public MaintenanceObject MaintenanceObject { get; set; }
        public Models.Person InitiativeResponsible { get; set; }

        /// <summary>
        /// Loads the procurements for this initiative on the first read and keeps them, and the
        /// setter replaces the cache. Every sum below reads through this property, so the first sum
        /// read triggers the load.
        /// </summary>
        public List<Procurement> Procurements
        {
            get
            {
                if (procurements == null)
                {
                    procurements = Procurement.GetProcurementsForInitiative(this);
                }

                return procurements;
            }
            set
            {
                procurements = value;
            }
        }

        [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal InvoicedSumThisYear
        {
            get { return Procurements.Sum(p => p.InvoicedSumThisYear); }
        }

        [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal PrognosisThisYearForRelatedProcurements
        {
            get { return Procurements.Sum(p => p.PrognosisThisYear); }
        }
        [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal TotalContractedSum
        {
            get { return Procurements.Sum(p => p.TotalContractedSum); }
        }

        [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal TotalInvoicedSum
        {
            get { return Procurements.Sum(p => p.TotalInvoicedSum); }
        }
        [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal TotalPrognosisForRelatedProcurements
        {
            get { return Procurements.Sum(p => p.TotalPrognosis); }
        }

        [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal TotalRequestedAmount
        {
            // Counts only procurements whose status reset flag is "R" or empty. Request amounts of
            // 100 with flag "R", 50 with no flag and 70 with any other flag give 150.
            get { return Procurements.Where(p => p.Status.ResetFlag == "R" || string.IsNullOrEmpty(p.Status.ResetFlag)).Sum(p => p.RequestAmount); }
        }

        /// <summary>
        /// Only a Building yields a name here; a Delomrade, any other type and a missing object
        /// give the empty string.
        /// </summary>
        public string Building
        {
            get
            {
                if (MaintenanceObject != null)
                {
                    if (MaintenanceObject.Type == MaintenanceObjectType.Delomrade)
                    {
                        return "";
                    }
                    else if (MaintenanceObject.Type == MaintenanceObjectType.Building)
                    {
                        return MaintenanceObject.Name;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// A Property shows its own name and a Building shows its parent's name. Other types and a
        /// missing object give the empty string.
        /// </summary>
        public string PropertyObject
        {
            get
            {
                if (MaintenanceObject != null)
                {
                    if (MaintenanceObject.Type == MaintenanceObjectType.Property)
                    {
                        return MaintenanceObject.Name;
                    }
                    else if (MaintenanceObject.Type == MaintenanceObjectType.Building)
                    {
                        return MaintenanceObject.Parent.Name;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Makes the same choice as PropertyObject but returns the code instead of the name.
        /// </summary>
        public string PropertyObjectId
        {
            get
            {
                if (MaintenanceObject != null)
                {
                    if (MaintenanceObject.Type == MaintenanceObjectType.Property)
                    {
                        return MaintenanceObject.Code;
                    }
                    else if (MaintenanceObject.Type == MaintenanceObjectType.Building)
                    {
                        return MaintenanceObject.Parent.Code;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// A grid column of the initiative (a procurement's Tiltak) shows its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #region Methods

        /// <summary>
        /// Save and Delete pass this instance to the database handler and return its boolean
        /// result.
        /// </summary>
        public bool Save()
        {
            return InitiativeDatabaseHandler.Instance.SaveInitiative(this);
        }
        public bool Delete()
        {
            return InitiativeDatabaseHandler.Instance.DeleteInitiative(this);
        }
        /// <summary>
        /// Each non-empty text field adds a LIKE condition that starts with " and ", so a value
        /// matches exactly unless it holds % or _ wildcards. The maintenance object's name is
        /// checked through an EXISTS subquery on utstyr matched by objid. With no criteria, no
        /// query runs and an empty list comes back.
        /// </summary>
        public List<Initiative> AdvancedSearch()
        {
            string strSQL = "";
            string strSearchInMaintenanceObject = "";
            if (!string.IsNullOrEmpty(Name))
            {
                strSQL += " and initiative.name like '" + EscapeSqlLiteral(Name) + "'";
            }
            if (!string.IsNullOrEmpty(Description))
            {
                strSQL += " and initiative.description like '" + EscapeSqlLiteral(Description) + "'";
            }
            if (!string.IsNullOrEmpty(Comment))
            {
                strSQL += " and initiative.note like '" + EscapeSqlLiteral(Comment) + "'";
            }

            if (MaintenanceObject != null && !string.IsNullOrEmpty(MaintenanceObject.Name))
            {
                strSearchInMaintenanceObject += " and utstyr.k2_n like '" + EscapeSqlLiteral(MaintenanceObject.Name) + "'";
            }
            if (strSearchInMaintenanceObject.Length > 0)
            {
                strSQL += " and exists (select 1 from utstyr where utstyr.objid = initiative.objid " + strSearchInMaintenanceObject + ")";
            }


            if (strSQL.Length > 0)
            {
                // Dropping the first four characters removes the leading " and" of the first
                // condition, so " and initiative.name like 'X'" becomes " initiative.name like
                // 'X'", which then follows "where".
                strSQL = strSQL.Substring(4);

                return InitiativeDatabaseHandler.Instance.GetInitiativeForSearch("select * from initiative where " + strSQL);
            }
            return new List<Initiative>();

        }

        /// <summary>
        /// Doubles single quotes so the value stays inside its quoted literal, so it's becomes
        /// it''s.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Replaces LogEntries with the entries stored for this Id.
        /// </summary>
        public void LoadLogEntries()
        {
            LogEntries = InitiativeDatabaseHandler.Instance.GetLogEntriesForId(Id);
        }

        /// <summary>
        /// Hands this instance to the handler for refreshing, and no new object is returned.
        /// </summary>
        public void RefreshObjectFromDatabase()
        {
            InitiativeDatabaseHandler.Instance.RefreshInitiativeFromDatabase(this);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// These lookups only forward to the related model types. InitiativeCause, for example,
        /// returns a new uncached entry for an unknown code.
        /// </summary>
        public static Initiative GetInitiativeForId(int initiativeId)
        {
            return InitiativeDatabaseHandler.Instance.GetInitiativeForId(initiativeId);
        }
        public static InitiativeStatus GetInitiativeStatusForCode(string code)
        {
            return InitiativeStatus.GetInitiativeStatusForCode(code);
        }
        public static InitiativeCause GetInitiativeCauseForCode(string code)
        {
            return InitiativeCause.GetInitiativeCauseForCode(code);
        }
        public static InitiativePriority GetInitiativePriorityForCode(string code)
        {
            return InitiativePriority.GetInitiativePriorityForCode(code);
        }

        public static MaintenanceObject GetMaintenanceObjectForId(int objectId)
        {
            return Models.MaintenanceObject.GetMaintenanceObjectForId(objectId);
        }

        public static Project GetProjectForReference(string reference)
        {
            return Models.Project.GetProjectForReference(reference);
        }

        #endregion

    }

}
