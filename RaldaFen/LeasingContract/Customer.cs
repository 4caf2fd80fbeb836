/*
 * Holds a customer's name, number and representative id, and picks a default address id for that
 * representative from the repaddress rows that HelpClasses.GetDataTable returns.
 */
using System;
using System.Linq;
using RaldaFen.ExtensionMethods;
using FDVLib;

namespace RaldaFen.LeasingContract
{
    public class Customer
    {
        public string Name { get; set; }
        public string CustomerNumber { get; set; }

        public int EcoRepID { get; set; }
        

        public int DefaultAddressID()
        {
            string theDefault = "0";

            System.Data.DataTable table = HelpClasses.GetDataTable("select * from repaddress where ecorep_id = " + EcoRepID.ToString());

            // If there is exactly one row, it wins. If there are several, the first row typed
            // Fakturaadresse wins, or else the first row. If there are no rows, the result is 0,
            // which is also the not-found marker.
            if (table.Rows.Count == 1)
                theDefault = table.Rows[0]["repaddress_id"].ToString();
            else if (table.Rows.Count > 0)
            {
                foreach (System.Data.DataRow row in table.Rows)
                {
                    if (row["repaddress_type"].ToString() == "Fakturaadresse")
                    {
                        theDefault = row["repaddress_id"].ToString();
                        break;
                    }
                }
                if (theDefault == "0")
                    theDefault = table.Rows[0]["repaddress_id"].ToString();
            }
            

            return Convert.ToInt32(theDefault);
        }
    }
}
