/*
 * Detail panel for a customer record that, after base construction, calls DisableOrEnableControls
 * with "Get" unless the loaded ecorep data looks new, judged by an empty ecorep_id in its first
 * row.
 */
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using QuadaNix;
using QuadaNix.Egenskapsbilder;

namespace QuadaNix.Egenskapsbilder
{
    public class CustomerProperties : cDetPanel
    {
        public CustomerProperties(
            DatabaseHandler conn, 
            string s_formctltype, 
            cObject customerData, 
            string scategory, 
            string svariant, 
            string s_tabname, 
            string stablename) : base(conn, s_formctltype, customerData, scategory, svariant, s_tabname, stablename)
        {
            if (IsExistingCustomer(customerData))
            {
                DisableOrEnableControls("Get");
            }
        }

        /// <summary>
        /// Returns false only when the ecorep table has at least one row and the first row's
        /// ecorep_id is empty; a table with no rows counts as an existing customer.
        /// </summary>
        private bool IsExistingCustomer(cObject customerData)
        {
            DataRowCollection customerRows = customerData.DSObject.Tables["ecorep"].Rows;

            if (customerRows != null && customerRows.Count > 0 && string.IsNullOrEmpty(customerRows[0]["ecorep_id"].ToString()))
            {
                return false;
            }

            return true;
        }
    }
}
