/*
 * Holds the data shared by tracked actions. This covers identity and text, who created the action,
 * who last modified it and who last changed its status, each with an optional timestamp. It also
 * holds the log entries and the budget and prognosis amounts for one budget year and in total.
 * Initiative extends it and fills LogEntries through LoadLogEntries.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace InitiativeModule.Models
{
    [System.Serializable()]
    public class Action
    {


        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public Person CreatedBy { get; set; }

        public System.DateTime? CreatedDate { get; set; }


        public Person ModifiedBy { get; set; }

        public System.DateTime? ModifiedDate { get; set; }

        public Person StatusModifiedBy { get; set; }

        public System.DateTime? StatusModifiedDate { get; set; }

        public List<LogEntry> LogEntries { get; set; }


        /// <summary>
        /// The N2 format shows two decimals with group separators, also while editing, so 1250
        /// appears as 1,250.00 in an English culture.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public decimal BudgetThisYear { get; set; }

        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public decimal TotalBudget { get; set; }


        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public decimal PrognosisThisYear { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public decimal TotalPrognosis { get; set; }

        public int BudgetYear { get; set; }

    }

}
