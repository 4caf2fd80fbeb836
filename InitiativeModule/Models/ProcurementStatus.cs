using System;
using System.Collections.Generic;
using System.Linq;
using InitiativeModule.Database;
using System.Xml.Serialization;

namespace InitiativeModule.Models
{
    /// <summary>
    /// Class that defines the different statuses for a procurement
    /// </summary>
    [Serializable]
    public class ProcurementStatus : CodeDescription
    {
        /// <summary>
        /// List of statuses for a procurement
        /// </summary>
        private static List<ProcurementStatus> procurementStatuses;

        /// <summary>
        /// Sorting value of procurement status
        /// </summary>
        public int Sorting { get; set; }

        /// <summary>
        /// Flags wether to regenerate Id value on Contract-level
        /// </summary>
        public string ResetFlag { get; set; }
        
        /// <summary>
        /// The extended mapping is passed so Sorting and ResetFlag are filled when loading; the
        /// list is then cached for the process.
        /// </summary>
        public static List<ProcurementStatus> ProcurementStatuses
        {
            get
            {
                if (procurementStatuses == null)
                {
                    procurementStatuses = CodeDescriptionDatabaseHandler.Instance.GetAllProcurementStatuses(CodeDescriptionMapping());
                }
                return procurementStatuses;
            }
        }

        internal static ProcurementStatus GetProcurementStatus(string code)
        {
            ProcurementStatus procurementStatus = ProcurementStatuses.FirstOrDefault(x => x.Code == code);
            // Unknown codes give an object with only Code set, so reading Description shows
            // nothing and Sorting stays 0.
            if (procurementStatus == null)
            {
                procurementStatus = new ProcurementStatus();
                procurementStatus.Code = code;                
            }
            return procurementStatus;
        }


        /// <summary>
        /// Builds on the base mapping of property names to column names; the base call must return
        /// a fresh dictionary each time, or repeated Add calls would throw on duplicate keys.
        /// </summary>
        public static Dictionary<string, string> CodeDescriptionMapping()
        {
            Dictionary<string, string> mapping = CodeDescription.CodeDescriptionMapping();
            mapping.Add("Sorting", "sorting");
            mapping.Add("ResetFlag", "reset_flag");
            return mapping;
        }
    }
}
