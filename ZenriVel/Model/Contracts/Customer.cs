/*
 * Represents a customer and resolves its default address from the repaddress table. Exactly one
 * address row is used as is. Among several rows, the one typed "Fakturaadresse" is preferred, and
 * otherwise the first row is used. If there are no rows, the method returns 0.
 */
using System;
using System.Linq;
using FDVLib;

namespace ZenriVel.Model.Contracts
{
    public class Customer
    {
        public string Name { get; set; }
        public string CustomerNumber { get; set; }
        public int EcoRepID { get; set; }
        public int DefaultAddressID()
        {
            string result = "0";
            System.Data.DataTable dt = HelpClasses.GetDataTable("select * from repaddress where ecorep_id = " + EcoRepID.ToString());

            if (dt.Rows.Count == 1)
                result = dt.Rows[0]["repaddress_id"].ToString();

            else if (dt.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    if (dr["repaddress_type"].ToString() == "Fakturaadresse")
                    {
                        result = dr["repaddress_id"].ToString();
                        break;
                    }
                }

                // No row had the preferred type, so the first row returned is used.
                if (result == "0")
                {
                    result = dt.Rows[0]["repaddress_id"].ToString();
                }

            }
            return Convert.ToInt32(result);
        }
    }
}
