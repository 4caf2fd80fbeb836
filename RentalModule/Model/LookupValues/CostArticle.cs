/*
 * Provides cost-article lookup values. The full list is loaded from the database on first use and
 * kept in a static field shared by all callers, and lookups by code search that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentalModule.Database;

namespace RentalModule.Model.LookupValues
{
	[Serializable]
    public class CostArticle : CodeDescription
	{
        #region Methods
        #endregion

        #region Fields
        private static List<CostArticle> costArticleItems;
        #endregion

		#region Properties
        /// <summary>
        /// CostArticle items
        /// </summary>
        public static List<CostArticle> CostArticleItems
        {
            get
            {
                if (costArticleItems == null)
                {
                    costArticleItems = CodeDescriptionDatabaseHandler.Instance.GetAllCostArticleItems();
                }
                return costArticleItems;
            }

        }
        
        public static CostArticle GetArticleForCode(string code)
        {
            CostArticle costArticle =
                CostArticleItems.FirstOrDefault(s => s.Code == code);
            // An unknown code yields a new article holding only that code rather than null; its
            // Description, and so its ToString, stays null.
            if (costArticle == null)
            {
                costArticle = new CostArticle();
                costArticle.Code = code;
            }
            return costArticle;
        }

        public static Dictionary<string, string> CostArticleMapping()
        {
            var returnDict = new Dictionary<string, string>();
            // The code comes from the article column, and the description column has no language
            // suffix.
            returnDict.Add("Code", "article");
            returnDict.Add("Description", "description");
            return returnDict;
        }
        #endregion
	
	} // end of CostArticle
}
