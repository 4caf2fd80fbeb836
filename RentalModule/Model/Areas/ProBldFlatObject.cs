/*
 * Holds flat records with their building and property codes. They are loaded through
 * PropertyObjectLookUpDatabaseHandler on the first read of ProBldFlatObjectItems and kept in a
 * static field. GetProBldFlatObjectForCode searches that cache by flat code, and the mapping
 * method pairs each property name with its column name.
 */
using RentalModule.Database;

using System;
using System.Collections.Generic;
using System.Linq;

namespace RentalModule.Model.Areas
{
    public class ProBldFlatObject
    {
        public string ProBldFlatCode { get { return _ProBldFlatCode; } set { _ProBldFlatCode = value; } }
        public string Name { get; set; }
        public string ProBldName { get; set; }
        public string ProBldCode { get; set; }
        public string ProCode { get; set; }

        /// <summary>
        /// Orders by Name, treating a null Name, or an object that is not a ProBldFlatObject, as
        /// empty text.
        /// </summary>
        public int CompareTo(object obj)
        {
            string otherName = "";
            if (obj != null)
            {
                ProBldFlatObject dd = obj as ProBldFlatObject;
                otherName = dd == null || dd.Name == null ? "" : dd.Name;
            }
            return ((Name == null ? "" : Name) as string).CompareTo(otherName);
        }

        public override string ToString()
        {
            return this.Name;
        }

        static List<ProBldFlatObject> proBldObjectItems;
        public static List<ProBldFlatObject> ProBldFlatObjectItems
        {
            get
            {
                // The handler is queried only while the cache is null, so normally once per
                // process.
                if (proBldObjectItems == null)
                {
                    proBldObjectItems = PropertyObjectLookUpDatabaseHandler.Instance.GetAllProFlatBldObjects();
                }
                return proBldObjectItems;
            }
        }
        

        public static ProBldFlatObject GetProBldFlatObjectForCode(string code)
        {
            var ret = (from s in ProBldFlatObject.ProBldFlatObjectItems where s.ProBldFlatCode == code select s).FirstOrDefault();
            // An unknown code gives a fresh object that carries only that code, so callers never
            // receive null.
            if (ret == null)
            {
                ret = new ProBldFlatObject();
                ret.ProBldFlatCode = code;
            }
            return ret;
        }

        string _ProBldFlatCode = "";

        public static Dictionary<string, string> ProBldFlatObjectItemMapping()
        {
            return new Dictionary<string, string>() { { "ProBldFlatCode", "probldflat_code" }, { "Name", "name" }, { "ProBldCode", "probld_code" }, { "ProBldName", "probld_name" }, { "ProCode", "pro_code" } };
        }
    }
}
