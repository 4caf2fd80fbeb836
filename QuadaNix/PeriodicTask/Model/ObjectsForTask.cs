/*
 * Describes one object in the property hierarchy as a flat row with ten code slots, ten name slots
 * and a type code, and derives readable columns from them. Display attributes set the column
 * order: raw slots and the ids carry Order -1 with an empty name, while labelled columns run from
 * Order 1 to 11. The floor, flat and room columns read slot 4 or slot 5 depending on the type
 * code, and they give an empty string for other types. ObjectTypeName turns the type code into a
 * Norwegian label.
 */
using System.ComponentModel.DataAnnotations;
using QuadaNix.PeriodicTask.Model.Users;
using QuadaNix.PeriodicTask.Model.Areas;
using FDVLib;
using QuadaNix.PeriodicTask.Database;

namespace QuadaNix.PeriodicTask.Model
{
    public class ObjectsForTask
    {
        /// <summary>
        /// ObjectType drives every derived column below, and all its comparisons are exact and
        /// case-sensitive.
        /// </summary>
        [Display(Order = -1, Name = "")]
        public string ObjectId { get; set; }

        /// <summary>
        /// Objecttype Id
        /// </summary>
        [Display(Order = -1, Name = "")]
        public string ObjectType { get; set; }

        [Display(Order = -1, Name = "")]
        public string Name1 { get; set; }

        /// <summary>
        /// Slot 2 carries the property level and slot 3 the building level, each with a label. Slot
        /// 1 and slots 4 to 10 have no label of their own.
        /// </summary>
        [Display(Order = 3, Name = "Eiendomsnavn")]
        public string Name2 { get; set; }

        [Display(Order = 5, Name = "Bygningsnavn")]
        public string Name3 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Name4 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Name5 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Name6 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Name7 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Name8 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Name9 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Name10 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Code1 { get; set; }

        [Display(Order = 2, Name = "Eiendomskode")]
        public string Code2 { get; set; }

        [Display(Order = 4, Name = "Bygningskode")]
        public string Code3 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Code4 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Code5 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Code6 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Code7 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Code8 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Code9 { get; set; }

        [Display(Order = -1, Name = "")]
        public string Code10 { get; set; }

        /// <summary>
        /// Floor rows and room rows both keep the floor in slot 4, so a room row reports its floor
        /// too. Any other type, including a null ObjectType, gives an empty string rather than
        /// null.
        /// </summary>
        [Display(Order = 6, Name = "Etasjekode")]
        public string EtasjeKode
        {
            get
            {
                if (ObjectType == "PROBLDFLOOR")
                {
                    return Code4; 
                }
                else if (ObjectType == "PROBLDROM")
                {
                    return Code4;
                }
                else
                {
                    return "";
                }

            }
        }

        /// <summary>
        /// Flat rows reuse slot 4, the same slot that floors use, so only the type code tells what
        /// slot 4 means.
        /// </summary>
        [Display(Order = 8, Name = "Leilighetskode")]
        public string Leilighetskode
        {
            get
            {
                if (ObjectType == "PROBLDFLAT")
                {
                    return Code4;
                }
                else
                {
                    return "";
                }

            }
        }


        /// <summary>
        /// Only room rows use slot 5. Example: type PROBLDROM with Code4 "02" and Code5 "215" shows
        /// floor "02" and room "215", while PROBLDFLAT with Code4 "02" shows flat "02", an empty
        /// floor and an empty room.
        /// </summary>
        [Display(Order = 10, Name = "Romkode")]
        public string Romkode
        {
            get
            {
                if (ObjectType == "PROBLDROM")
                {
                    return Code5;
                }
                else
                {
                    return "";
                }
                
            }
        }

        

        /// <summary>
        /// Mirrors EtasjeKode with names instead of codes, so the type checks in the two getters
        /// must be changed together to stay in step.
        /// </summary>
        [Display(Order = 7, Name = "Etasjenavn")]
        public string EtasjeNavn
        {
            get
            {
                if (ObjectType == "PROBLDFLOOR")
                {
                    return Name4;
                }
                else if (ObjectType == "PROBLDROM")
                {
                    return Name4;
                }
                else
                {
                    return "";
                }

            }
        }

        /// <summary>
        /// Reads the same slot 4 as EtasjeNavn, but only for flat rows.
        /// </summary>
        [Display(Order = 9, Name = "Leilighetsnavn")]
        public string Leilighetsnavn
        {
            get
            {
                if (ObjectType == "PROBLDFLAT")
                {
                    return Name4;
                }
                else
                {
                    return "";
                }

            }
        }

        /// <summary>
        /// Mirrors Romkode with names.
        /// </summary>
        [Display(Order = 11, Name = "Romnavn")]
        public string Romnavn
        {
            get
            {
                if (ObjectType == "PROBLDROM")
                {
                    return Name5;
                }
                else
                {
                    return "";
                }

            }
        }

        /// <summary>
        /// Eight type codes have labels, and anything else, null included, gives an empty string.
        /// PROBLDZONE, PROGROUND and PROLAND get a label but no floor, flat or room columns.
        /// </summary>
        [Display(Order = 1, Name = "Objekttype")]
        public string ObjectTypeName
        {
            get
            {
                if (ObjectType == "PRO")
                {
                    return "Eiendom";
                }
                else if (ObjectType == "PROBLD")
                {
                    return "Bygning";
                }
                else if (ObjectType == "PROBLDFLOOR")
                {
                    return "Etasje";
                }
                else if (ObjectType == "PROBLDFLAT")
                {
                    return "Leilighet";
                }
                else if (ObjectType == "PROBLDZONE")
                {
                    return "Sone";
                }
                else if (ObjectType == "PROBLDROM")
                {
                    return "Rom";
                }
                else if (ObjectType == "PROGROUND")
                {
                    return "Grunneiendom";
                }
                else if (ObjectType == "PROLAND")
                {
                    return "Uteanlegg";
                }
                else
                {
                    return "";
                }
            }

        }

        public ObjectsForTask() { }

        public ObjectsForTask(RentalObject ro)
        {
            
        }

    }
}
