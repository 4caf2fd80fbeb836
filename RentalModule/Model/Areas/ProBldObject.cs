/*
 * Holds building records with their property code. They are loaded through
 * PropertyObjectLookUpDatabaseHandler on the first read of ProBldObjectItems and kept in a static
 * field. GetProBldObjectForCode searches that cache by building code, and BuildingCostCodeObject
 * builds its building entries from this list.
 */
using RentalModule.Database;

using System;
using System.Collections.Generic;
using System.Linq;

namespace RentalModule.Model.Areas
{
    public class ProBldObject
    {
        public string ProBldCode { get { return _ProBldCode; } set { _ProBldCode = value; } }
        public string Name { get; set; }
        public string ProName { get; set; }
        public string ProCode { get; set; }

       
        /// <summary>
        /// Orders by Name, treating a null Name, or an object that is not a ProBldObject, as empty
        /// text.
        /// </summary>
        public int CompareTo(object obj)
        {
            string otherName = "";
            if (obj != null)
            {
                ProBldObject ROobj = obj as ProBldObject;
                otherName = ROobj == null || ROobj.Name == null ? "" : ROobj.Name;
            }
            return ((Name == null ? "" : Name) as string).CompareTo(otherName);
        }

        public override string ToString()
        {
            return this.Name;
        }

        static List<ProBldObject> proBldObjectItems;
        public static List<ProBldObject> ProBldObjectItems
        {
            get
            {
                // The handler is queried only while the cache is null, so normally once per
                // process.
                if (proBldObjectItems == null)
                {
                    proBldObjectItems = PropertyObjectLookUpDatabaseHandler.Instance.GetAllProBldObjects();
                }
                return proBldObjectItems;
            }
        }

        public static ProBldObject GetProBldObjectForCode(string code)
        {
            var ret = (from s in ProBldObject.ProBldObjectItems where s.ProBldCode == code select s).FirstOrDefault();
            // An unknown code gives a fresh object that carries only that code, so callers never
            // receive null.
            if (ret == null)
            {
                ret = new ProBldObject();
                ret.ProBldCode = code;
            }
            return ret;
        }

        string _ProBldCode = "";

        public static Dictionary<string, string> ProBldObjectItemMapping()
        {
            return new Dictionary<string, string>() { { "ProBldCode", "probld_code" }, { "Name", "name" }, { "ProCode", "pro_code" }, {"ProName", "pro_name"} };
        }
    }
}
