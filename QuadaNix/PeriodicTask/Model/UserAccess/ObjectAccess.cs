/*
 * Describes one access grant of a user on a property object. It holds a code for each hierarchy
 * level, the object name and database id, the job categories and a one-letter access type. Display
 * attributes order the visible columns, with the user code first at Order 0 and the level codes at
 * Order -1. TypeOfAccessName turns the access letter into a Norwegian label for display.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Drawing;

namespace QuadaNix.PeriodicTask.Model.UserAccess
{
    public class ObjectAccess
    {
        private string _ObjectType;
        private string _VacancyStatus;
        private Image _ObjectImage;

        [Display(Order = -1, Name = "Grunneiendom")]
        public string ProGroundCode { get; set; }

        [Display(Order = -1, Name = "Eiendom")]
        public string ProCode { get; set; }

        [Display(Order = -1, Name = "Bygning")]
        public string ProBldCode { get; set; }

        [Display(Order = -1, Name = "Etasje")]
        public string ProBldFloorCode { get; set; }

        [Display(Order = -1, Name = "Leilighet")]
        public string ProBldFlatCode { get; set; }

        [Display(Order = -1, Name = "Rom")]
        public string ProBldRoomCode { get; set; }

        [Display(Order = 1, Name = "Navn")]
        public string PropObjectName { get; set; }

        [Display(Order = -1)]
        public string Name { get; set; }

        [Display(Order = -1, Name = "ID for eiendomsobjektet i database")]
        public string PropertyObjectId { get; set; }

        [Display(Order = 4, Name = "Fag")]
        public string JobCategories { get; set; }

        [Display(Order = 5, Name = "Type tilgang")]
        public string TypeOfAccess { get; set; }

        /// <summary>
        /// Shares its label with TypeOfAccess but carries Order -1.
        /// </summary>
        [Display(Order = -1, Name = "Type tilgang")]
        public string TypeOfAccessName
        {
            get
            {
                // Only the uppercase codes A, R and U have labels. Any other value, including
                // lowercase letters and null, gives an empty string. Example: "R" yields
                // "Ansvarlig utførende".
                if (TypeOfAccess == "A")
                {
                    return "Ansvarlig bestiller";
                }
                else
                    if (TypeOfAccess == "R")
                    {
                        return "Ansvarlig utførende";
                    }
                    else
                        if (TypeOfAccess == "U")
                        {
                            return "Ansvarlig for utførelse";
                        }
                        else
                            return "";
            }
        }

        [Display(Order = 0, Name = " ")]
        public string UserCode { get; set; }
    }
}
