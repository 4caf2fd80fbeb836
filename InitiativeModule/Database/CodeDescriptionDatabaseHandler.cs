/*
 * Reads lookup tables for the initiative module and turns their rows into lists of
 * code/description model objects. Each public getter builds a SELECT statement. The private
 * generic helper runs it through GetDataTableFromSQL and maps columns to properties with the
 * DataTable ToList extension, using either a caller-supplied column mapping or the shared
 * CodeDescription mapping. Projects use their own mapping and helper, and
 * RefreshAllProjectsForInitiative merges a fresh read into a list the caller already holds. One
 * shared handler is reached through Instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FDVLib;
using DatabaseManager;
using InitiativeModule.Models;
using ZenriVel.ExtensionMethods;

namespace InitiativeModule.Database
{
    public class CodeDescriptionDatabaseHandler : DatabaseHandlerBase
    {   
        /// <summary>
        /// Lazy runs the factory on the first read of Instance and returns that same handler
        /// afterwards; in its default mode, concurrent first reads still create only one.
        /// </summary>
        private static readonly System.Lazy<CodeDescriptionDatabaseHandler> lazy =
            new System.Lazy<CodeDescriptionDatabaseHandler>(() => new CodeDescriptionDatabaseHandler());

        public static CodeDescriptionDatabaseHandler Instance { get { return lazy.Value; } }
       
        #region Code Description Models

        // Initiative
        public List<InitiativeStatus> GetAllInitiativeStatuses()
        {
            string sql = string.Format("Select * from {0}", "InitiativeStatus");
            return this.GetListOfCodeDescriptionObjects<InitiativeStatus>(sql).ToList();
        }

        public List<InitiativePriority> GetAllInitiativePriorities()
        {
            string sql = string.Format("Select * from {0}", "InitiativePriority");
            return this.GetListOfCodeDescriptionObjects<InitiativePriority>(sql).ToList();
        }

        public List<InitiativeCause> GetAllInitiativeCauses()
        {
            string sql = string.Format("Select * from {0}", "InitiativeCause");
            return this.GetListOfCodeDescriptionObjects<InitiativeCause>(sql).ToList();
        }


        // Project
        public List<Project> GetAllProjectsForInitiative()
        {
            // Only projects whose tilgjengelig_i is 'INITIATIVE' or 'A' are read. Unlike the code
            // lookups, these rows are mapped with Project.Mapping through GetListOfProjectObjects.
            string sql = "Select * from t112dok_prosjekt where tilgjengelig_i = 'INITIATIVE' or tilgjengelig_i = 'A'";
            return this.GetListOfProjectObjects(sql);
        }

        /// <summary>
        /// Merges by Reference. A fresh project that matches the first existing entry with the same
        /// Reference updates that entry's Name, ResponsibleCode and Status in place, so other
        /// holders of that object see the change; an unmatched one is appended. Entries absent from
        /// the fresh read stay in the list, and a null list returns before any query runs.
        /// </summary>
        public void RefreshAllProjectsForInitiative(List<Project> projects)
        {
            if (projects == null) return;
            foreach (var freshProject in this.GetAllProjectsForInitiative())
            {
                var existingProject = projects.FirstOrDefault(p => p.Reference == freshProject.Reference);
                if (existingProject == null)
                    projects.Add(freshProject);
                else
                {
                    existingProject.Name = freshProject.Name;
                    existingProject.ResponsibleCode = freshProject.ResponsibleCode;
                    existingProject.Status = freshProject.Status;
                }
            }
        }

        // Agreement
        public List<Agreement> GetAllAgreements()
        {
            // The aliases rename the source columns to code and description_no, so these rows come
            // out under the same names as the other lookups that rely on the default mapping.
            string sql = string.Format("Select mvndcon_code as code, description as description_no from {0}","mvndcon");
            return this.GetListOfCodeDescriptionObjects<Agreement>(sql).ToList();
        }


        // Discipline
        public List<Dicipline> GetAllDiciplines()
        {
            string sql = string.Format("Select kode as code, beskrivelse_no as description_no from {0}", "t258jobbaktivitet");
            return this.GetListOfCodeDescriptionObjects<Dicipline>(sql).ToList();
        }

        // Supplier
        public List<Supplier> GetAllSuppliers(Dictionary<string, string> mappings)
        {
            string sql = string.Format("Select * from {0}", "t33leverandor");
            // The caller's mappings decide which t33leverandor columns fill which Supplier
            // properties; passing null falls back to the default code/description mapping.
            return this.GetListOfCodeDescriptionObjects<Supplier>(sql, mappings).ToList();
        }

        public List<CostCategory> GetAllCostCategories()
        {
            string sql = string.Format("Select ecocat_code as code, description as description_no from {0}", "Ecocat");
            return this.GetListOfCodeDescriptionObjects<CostCategory>(sql).ToList();
        }

        public List<CostType> GetAllCostTypes()
        {
            string sql = string.Format("Select ecoact_code as code, description as description_no from {0} ", "Ecoact");
            return this.GetListOfCodeDescriptionObjects<CostType>(sql).ToList();
        }

        public List<CostType> GetAllCostTypesForCostCategory(string ecocat_code)
        {
            // The code is embedded as a quoted literal. Null becomes an empty string and each
            // single quote is doubled, so an input of A'B produces where ecocat_code = 'A''B'.
            string sql = string.Format("Select ecoact_code as code, description as description_no from {0} where ecocat_code = '{1}'", "Ecoact", (ecocat_code ?? string.Empty).Replace("'", "''"));
            return this.GetListOfCodeDescriptionObjects<CostType>(sql).ToList();
        }

        public List<CostCenter> GetAllCostCenters()
        {
            string sql = string.Format("Select ecoorg_code as code, name as description_no from {0}", "Ecoorg");
            return this.GetListOfCodeDescriptionObjects<CostCenter>(sql).ToList();
        }

        public List<MaintenenceObjectAccount> GetAllMaintenenceObjectAccounts()
        {
            string sql = string.Format("Select ecocost_code as code, description as description_no from {0}", "Ecocost");
            return this.GetListOfCodeDescriptionObjects<MaintenenceObjectAccount>(sql).ToList();
        }

        public List<KostraFunction> GetAllKostraFunctions()
        {
            string sql = string.Format("Select ecoserv_code as code, description as description_no from {0}", "Ecoserv");
            return this.GetListOfCodeDescriptionObjects<KostraFunction>(sql).ToList();
        }

        public List<VatCode> GetAllVatCodes()
        {
            string sql = string.Format("Select invvat_code as code, description as description_no from {0}", "InvVat");
            return this.GetListOfCodeDescriptionObjects<VatCode>(sql).ToList();
        }

        // Procurment
        public List<ProcurementStatus> GetAllProcurementStatuses(Dictionary<string, string> mappings) 
        {
            string sql = string.Format("Select * from {0}", "ProcurementStatus");
            return this.GetListOfCodeDescriptionObjects<ProcurementStatus>(sql, mappings).ToList();
        }

        public List<InvoiceType> GetAllInvoiceTypes() 
        {
            string sql = "select * from invoice_type";
            return this.GetListOfCodeDescriptionObjects<InvoiceType>(sql).ToList();
        }

        #endregion

        /// <summary>
        /// Maps each row with the given mappings, or with CodeDescription.CodeDescriptionMapping
        /// when none are passed. A default-constructed T is then appended after the mapped rows, so
        /// a table with 3 rows yields 4 items. A null or empty table yields an empty list with no
        /// extra item.
        /// </summary>
        private IList<T> GetListOfCodeDescriptionObjects<T>(string sql, Dictionary<string, string> codeMappings) where T : new()
        {
            DataTable datatable = this.GetDataTableFromSQL(sql);
            if (datatable != null && datatable.Rows.Count > 0)
            {
                var mappings = codeMappings != null ? codeMappings : CodeDescription.CodeDescriptionMapping();
                var list = datatable.ToList<T>(mappings);
                list.Add(new T());
                return list;
            }
            return new List<T>();
        }

        /// <summary>
        /// Overload for queries whose columns already match the default mapping; it forwards null
        /// so that the shared mapping is chosen.
        /// </summary>
        private IList<T> GetListOfCodeDescriptionObjects<T>(string sql) where T : new() => this.GetListOfCodeDescriptionObjects<T>(sql, null);

        /// <summary>
        /// Same flow as the generic helper, but with Project.Mapping: a non-empty result carries
        /// one extra default Project after the mapped rows.
        /// </summary>
        private List<Project> GetListOfProjectObjects(string sql)
        {
            DataTable datatable = this.GetDataTableFromSQL(sql);
            if (datatable != null && datatable.Rows.Count > 0)
            {
                Dictionary<string, string> mappings = Project.Mapping();
                var list = datatable.ToList<Project>(mappings);
                // We dont want an empty row when we are returning an empty collection
                list.Add(new Project());
                return list.ToList();
            }
            return new List<Project>();
        }
    }
}
