/*
 * Holds boolean switches read from cStartData parameters named after each field, plus the area
 * column name used per lease level. The switches are set by static field initializers, so each
 * parameter is read once during type initialization. Later parameter changes are not seen unless
 * code assigns the public fields. Every area-field property asks ShouldUseGrossArea, which returns
 * true, so each yields BTA.
 */
namespace FDVLib
{
    public class LeaseHelper
    {
        /// <summary>
        /// InvoiceCostCategoryNotNull = cStartData.GetJTParameterBool("InvoiceCostCategoryNotNull");
        /// </summary>
        public static bool InvoiceCostCategoryNotNull = cStartData.GetJTParameterBool("InvoiceCostCategoryNotNull");

        /// <summary>
        /// InvoiceArticleNotNull = cStartData.GetJTParameterBool("InvoiceArticleNotNull");
        /// </summary>
        public static bool InvoiceArticleNotNull = cStartData.GetJTParameterBool("InvoiceArticleNotNull");

        /// <summary>
        /// InvoiceAccountNotNull = cStartData.GetJTParameterBool("InvoiceAccountNotNull");
        /// </summary>
        public static bool InvoiceAccountNotNull = cStartData.GetJTParameterBool("InvoiceAccountNotNull");

        /// <summary>
        /// InvoiceCostCenterNotNull = cStartData.GetJTParameterBool("InvoiceCostCenterNotNull");
        /// </summary>
        public static bool InvoiceCostCenterNotNull = cStartData.GetJTParameterBool("InvoiceCostCenterNotNull");

        /// <summary>
        /// InvoiceCostOrgNotNull = cStartData.GetJTParameterBool("InvoiceCostOrgNotNull");
        /// </summary>
        public static bool InvoiceCostOrgNotNull = cStartData.GetJTParameterBool("InvoiceCostOrgNotNull");

        /// <summary>
        /// Like the fields above, this is read once when the class initializes. Being public and
        /// not readonly, it can be overwritten by any caller afterwards.
        /// </summary>
        public static bool InvoiceServiceNotNull = cStartData.GetJTParameterBool("InvoiceServiceNotNull");

        public static bool InvoicePropertyCostCodeNotNull = cStartData.GetJTParameterBool("InvoicePropertyCostCodeNotNull");

        public static bool InvoiceBuildingCostCodeNotNull = cStartData.GetJTParameterBool("InvoiceBuildingCostCodeNotNull");

        public static bool UseArticleForLease = cStartData.GetJTParameterBool("UseArticleForLease");

        /// <summary>
        /// Returns BTA while ShouldUseGrossArea returns true, and NTA only if it returns false.
        /// </summary>
        public static string LeaseAreaFieldForRoom
        {
            get
            {
                if (ShouldUseGrossArea())
                    return "BTA";
                else
                    return "NTA";
            }
        }

        /// <summary>
        /// Same rule as the room field, so it currently yields BTA.
        /// </summary>
        public static string LeaseAreaFieldForFlat
        {
            get
            {
                if (ShouldUseGrossArea())
                    return "BTA";
                else
                    return "NTA";
            }
        }

        /// <summary>
        /// Same rule as the room field, so it currently yields BTA.
        /// </summary>
        public static string LeaseAreaFieldForFloor
        {
            get
            {
                if (ShouldUseGrossArea())
                    return "BTA";
                else
                    return "NTA";
            }
        }

        /// <summary>
        /// Same rule as the room field, so it currently yields BTA.
        /// </summary>
        public static string LeaseAreaFieldForBuilding
        {
            get
            {
                if (ShouldUseGrossArea())
                    return "BTA";
                else
                    return "NTA";
            }
        }

        /// <summary>
        /// Same rule as the room field, so it currently yields BTA.
        /// </summary>
        public static string LeaseAreaFieldForZone
        {
            get
            {
                if (ShouldUseGrossArea())
                    return "BTA";
                else
                    return "NTA";
            }
        }

        /// <summary>
        /// Same rule as the room field, so it currently yields BTA.
        /// </summary>
        public static string LeaseAreaFieldForProperty
        {
            get
            {
                if (ShouldUseGrossArea())
                    return "BTA";
                else
                    return "NTA";
            }
        }

        /// <summary>
        /// Single switch behind all six area-field properties; changing it flips them all together.
        /// </summary>
        private static bool ShouldUseGrossArea()
        {
            return true;
        }
        
    }
}
