/*
 * Describes a cost category as a numeric code and description, with a shared list loaded once from
 * the database handler. Lookups by code search that list. Instances sort by description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentalModule.Database;

namespace RentalModule.Model.LookupValues
{
    [Serializable]
    public class CostCategory : IComparable
    {
        /// <summary>
        /// Stays null until CostCategoryItems is first read.
        /// </summary>
        private static List<CostCategory> costCategoryItems;
        private int _Code;
        public int Code { get { return _Code; } set { _Code = value; } }
        public string Description { get; set; }


        /// <summary>
        /// A null description on either side counts as an empty string, as does any object that is
        /// not a CostCategory. For example, "Rent" against a category with no description compares
        /// "Rent" to "", which gives a positive result.
        /// </summary>
        public int CompareTo(object obj)
        {
            string compareText = "";
            if (obj != null)
            {
                CostCategory type = obj as CostCategory;
                if (type != null && type.Description != null)
                    compareText = type.Description;
            }

            return (Description != null ? Description : "").CompareTo(compareText);
        }
        public override string ToString()
        {
            // This returns null for a placeholder built by GetCostCategoryForCode, because its
            // Description is never set.
            return this.Description;
        }


        public static List<CostCategory> CostCategoryItems
        {
            get
            {
                // The list is loaded only once and is not refreshed afterwards. If the handler
                // returns null, the next read queries it again.
                if (costCategoryItems == null)
                {
                    costCategoryItems = CodeDescriptionDatabaseHandler.Instance.GetAllCostCategoryItems();
                }
                return costCategoryItems;
            }
        }
        public static CostCategory GetCostCategoryForCode(int code)
        {
            CostCategory val = (from s in CostCategoryItems
                                where s.Code == code
                                select s).FirstOrDefault();
            // An unknown code gives a new instance that carries only that code. It is not added to
            // the cached list, so each miss makes a separate object.
            if (val == null)
            {
                val = new CostCategory();
                val.Code = code;
            }

            return val;
        }
        /// <summary>
        /// Builds a new dictionary on every call. Its keys are the property names Code and
        /// Description.
        /// </summary>
        public static Dictionary<string, string> CostCategoryItemMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Code", "leaadd_id"},
                {"Description", "description"},                
            };
        }
    }
}
