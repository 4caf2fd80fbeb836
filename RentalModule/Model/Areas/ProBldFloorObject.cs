/*
 * Holds floor records with their building and property codes. They are loaded through
 * PropertyObjectLookUpDatabaseHandler on the first read of ProBldFloorObjectItems and kept in a
 * static field. GetProBldFloorObjectForCode searches that cache by floor code, and the mapping
 * method pairs each property name with its column name.
 */
using RentalModule.Database;

using System;
using System.Collections.Generic;
using System.Linq;

namespace RentalModule.Model.Areas
{
    public class ProBldFloorObject
    {
        public string ProBldFloorCode { get { return _ProBldFloorCode; } set { _ProBldFloorCode = value; } }
        public string Name { get; set; }
        public string ProBldName { get; set; }
        public string ProBldCode { get; set; }
        public string ProCode { get; set; }

        
        /// <summary>
        /// Orders by Name, treating a null Name, or an object that is not a ProBldFloorObject, as
        /// empty text.
        /// </summary>
        public int CompareTo(object obj)
        {
            string otherName = "";
            if (obj != null)
            {
                ProBldFloorObject dd = obj as ProBldFloorObject;
                otherName = dd == null || dd.Name == null ? "" : dd.Name;
            }
            return ((Name == null ? "" : Name) as string).CompareTo(otherName);
        }

        public override string ToString()
        {
            return this.Name;
        }
        static List<ProBldFloorObject> proBldObjectItems;
        public static List<ProBldFloorObject> ProBldFloorObjectItems
        {
            get
            {
                // The handler is queried only while the cache is null, so normally once per
                // process.
                if (proBldObjectItems == null)
                {
                    proBldObjectItems = PropertyObjectLookUpDatabaseHandler.Instance.GetAllProFloorBldObjects();
                }
                return proBldObjectItems;
            }
        }

        public static ProBldFloorObject GetProBldFloorObjectForCode(string code)
        {
            var ret = (from s in ProBldFloorObject.ProBldFloorObjectItems where s.ProBldFloorCode == code select s).FirstOrDefault();
            // An unknown code gives a fresh object that carries only that code, so callers never
            // receive null.
            if (ret == null)
            {
                ret = new ProBldFloorObject();
                ret.ProBldFloorCode = code;
            }
            return ret;
        }

        string _ProBldFloorCode = "";

        public static Dictionary<string, string> ProBldFloorObjectItemMapping()
        {
            // Name maps to the description column here, while the flat and building mappings use
            // name.
            return new Dictionary<string, string>() { { "ProBldFloorCode", "probldfloor_code" }, { "Name", "description" }, { "ProBldCode", "probld_code" }, { "ProBldName", "probld_name" }, { "ProCode", "pro_code" } };
        }
    }
}
