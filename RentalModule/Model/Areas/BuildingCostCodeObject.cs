/*
 * Builds one lazily cached list of cost-code entries from the building list and the land list, and
 * looks entries up by code. Each building with a non-empty ProBldCode becomes one entry. Each land
 * with a non-empty ProLandCode also becomes one entry, with the land code stored in ProBldCode, so
 * both kinds are searched through the same field. The list is filled on the first read of
 * BuildingCostCodeObjectItems and then kept in a static field, so later changes to the source
 * lists are not picked up.
 */
using RentalModule.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RentalModule.Model.Areas
{
    public class BuildingCostCodeObject
    {
        public string ProBldCode { get { return _ProBldCode; } set { _ProBldCode = value; } }
        public string Name { get; set; }
        public string ProName { get; set; }
        public string ProCode { get; set; }


        /// <summary>
        /// Orders by Name, treating a null Name on either side as empty text. A non-null object of
        /// another type also counts as empty, so an entry named "A" compared with it gives a
        /// positive result.
        /// </summary>
        public int CompareTo(object obj)
        {
            string otherName = "";
            if (obj != null)
            {
                BuildingCostCodeObject ROobj = obj as BuildingCostCodeObject;
                otherName = ROobj == null || ROobj.Name == null ? "" : ROobj.Name;
            }
            return ((Name == null ? "" : Name) as string).CompareTo(otherName);
        }

        public override string ToString()
        {
            return this.Name;
        }

        static List<BuildingCostCodeObject> proBuildingCostCodeObjectItems;
        public static List<BuildingCostCodeObject> BuildingCostCodeObjectItems
        {
            get
            {
                if (proBuildingCostCodeObjectItems == null)
                {
                    proBuildingCostCodeObjectItems = new List<BuildingCostCodeObject>();
                    // Buildings are added before lands, so if a building and a land share a code,
                    // GetBuildingCostCodeObjectForCode returns the building entry.
                    foreach (ProBldObject p in ProBldObject.ProBldObjectItems)
                    {
                        if (!string.IsNullOrEmpty(p.ProBldCode))
                        {
                            proBuildingCostCodeObjectItems.Add(new BuildingCostCodeObject()
                            {
                                ProBldCode = p.ProBldCode,
                                Name = p.Name,
                                ProCode = p.ProCode
                            });
                        }
                    }
                    foreach (ProLandObject p in ProLandObject.ProLandObjectItems)
                    {
                        if (!string.IsNullOrEmpty(p.ProLandCode))
                        {
                            proBuildingCostCodeObjectItems.Add(new BuildingCostCodeObject()
                            {
                                ProBldCode = p.ProLandCode,
                                Name = p.Name,
                                ProCode = p.ProCode
                            });
                        }
                    }
                }
                return proBuildingCostCodeObjectItems;
            }
        }

        /// <summary>
        /// Returns the first cached entry whose ProBldCode equals code. An unknown code yields a
        /// new entry that holds only that code and has a null Name, so the result is never null.
        /// </summary>
        public static BuildingCostCodeObject GetBuildingCostCodeObjectForCode(string code)
        {
            var ret = (from s in BuildingCostCodeObject.BuildingCostCodeObjectItems where s.ProBldCode == code select s).FirstOrDefault();
            if (ret == null)
            {
                ret = new BuildingCostCodeObject();
                ret.ProBldCode = code;
            }
            return ret;
        }

        string _ProBldCode = "";



        public static Dictionary<string, string> ProBldObjectItemMapping()
        {
            return new Dictionary<string, string>() { { "ProBldCode", "probld_code" }, { "Name", "name" }, { "ProCode", "pro_code" }, { "ProName", "pro_name" } };
        }
    }
}
