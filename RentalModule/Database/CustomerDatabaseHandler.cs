/*
 * Reads customer data from the active database through FDVLib helpers: the full customer list from
 * ecorep, one display address from repaddress plus its township from prozip, and a type
 * description from ecoreptype. The three methods are static and independent, so they can be called
 * in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RentalModule.ExtensionMethods;
using RentalModule.Mappings;
using RentalModule.Model.Contracts;

namespace RentalModule.Database
{
    public class CustomerDatabaseHandler
    {
        public static List<Customer> FetchCustomers()
        {
            // Stays null when the table could not be created, so callers get null rather than an
            // empty list in that case.
            List<Customer> customers = null;
            var mapping = CustomerMapping.CustomerTableMapping();

            DataTable customerTable = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "ecorep", "ecorep", true);

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref customerTable, "select * from ecorep order by rep_ident");

            if (customerTable != null)
            {
                // Rows become Customer objects through the column mapping built above.
                customers = customerTable.ToList<Customer>(mapping);
            }
            return customers;
        }

        public static string GetCustomerAddress(int customerId)
        {
            DataTable addressTable = FDVLib.HelpClasses.GetDataTable("select * from repaddress where ecorep_id = " + customerId);

            DataRow addressRow = null;
            // The first row whose repaddress_type contains "FAKTURA", in any letter case, is
            // chosen as the address.
            foreach (DataRow row in addressTable.Rows)
            {
                if (!row["repaddress_type"].ToString().ToUpper().Contains("FAKTURA")) continue;
                addressRow = row;
                break;
            }

            // With no such row, the first address row is used instead; with no rows at all,
            // addressRow stays null.
            if (addressRow == null && addressTable.Rows.Count > 0)
            {
                addressRow = addressTable.Rows[0];
            }

            // Yields e.g. "Main St 1, 1234 Town"; with an empty zip code it yields "Main St 1,  ".
            // Single quotes in the zip code are doubled before it goes into the lookup query.
            if (addressRow != null)
                return addressRow["address_1"] + ", " + addressRow["prozip_code"] + " " + (addressRow["prozip_code"].ToString().Length > 0 ? FDVLib.HelpClasses.GetDBText("select zip_township from prozip where prozip_code = '" + addressRow["prozip_code"].ToString().Replace("'", "''") + "'").ToString() : "");
            return "";
        }

        public static string GetCustomerTypeName(string customerType)
        {
            // A null type is looked up as an empty string, and single quotes are doubled.
            return FDVLib.HelpClasses.GetDBText("select description from ecoreptype where ecorep_type = '" + (customerType ?? "").Replace("'", "''") + "'").ToString();
        }

    }
}
