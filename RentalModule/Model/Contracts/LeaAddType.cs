/*
 * Loads the cost category table once into a static list, adds an empty entry with ID -1, and
 * resolves category codes to objects whose codes CostItem copies. The property-to-column mapping
 * tells the data-table conversion which column fills each property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentalModule.ExtensionMethods;
using FDVLib;

namespace RentalModule.Model.Contracts
{
    public class LeaAddType
    {
        private static List<LeaAddType> leaAddTypes;
        
        public int ID { get; set; }
        public string Description { get; set; }
        public string CostService { get; set; }
        public string CostCenter { get; set; }
        public string CostOrg { get; set; }
        public string InvVatCode { get; set; }

        /// <summary>
        /// Keys are this class's property names and values are the column names of the leaaddtype
        /// table.
        /// </summary>
        public static Dictionary<String, String> LeaAddTypeMapping()
        {
            return new Dictionary<String, String>() {  
                {"ID","leaadd_id"},
                {"Description","description"},
                {"CostService","ecoserv_code"},
                {"CostCenter","ecocost_code"},
                {"CostOrg","ecoorg_code"},
                {"InvVatCode","invvat_code"}
            };
        }

        /// <summary>
        /// Returns the leaaddtypes. Includes an empty element
        /// </summary>
        public static List<LeaAddType> LeaAddTypes
        {
            get
            {
                if (leaAddTypes == null)
                {
                    // The query result is cached for the life of the process, so later changes in
                    // the table are not picked up.
                    leaAddTypes = HelpClasses.GetDataTable("select * from leaaddtype").ToList<LeaAddType>(LeaAddTypeMapping()) as List<LeaAddType>;

                    // The added entry has ID -1 and no other values, and GetLeaAddTypeForCode maps
                    // every negative code to it.
                    LeaAddType leaAddType = new LeaAddType();
                    leaAddType.ID = -1;
                    leaAddTypes.Add(leaAddType);
                }
                return leaAddTypes;
            }
        }

        /// <summary>
        /// Returns the LeaAddType object with a specific Code value or a new LeaAddType object if it can't be found 
        /// </summary>
        public static LeaAddType GetLeaAddTypeForCode(int code)
        {
            var codetofind = code;
            if (codetofind < 0)
            {
                codetofind = -1;
            }
            
            LeaAddType leaAddType = LeaAddTypes.FirstOrDefault(c => c.ID == codetofind);
            if (leaAddType == null)
            {
                leaAddType = new LeaAddType();
                leaAddType.ID = codetofind;
            }
            return leaAddType;
        }
    }
}
