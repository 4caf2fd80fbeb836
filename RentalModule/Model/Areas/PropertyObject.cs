/*
 * Defines five lookup types (rooms, zones, grounds, lands and properties) that follow one pattern.
 * Each has a code field that starts as an empty string, and a Name that is used for ordering and
 * returned by ToString. Each keeps a static list that PropertyObjectLookUpDatabaseHandler loads on
 * first access and that stays for the life of the process. Each also has a lookup that returns the
 * cached item for a code or a new placeholder carrying only that code, and a dictionary pairing
 * its property names with field names. The lookup reads the list, so the first lookup of a type
 * triggers its database load.
 */
using System.Collections.Generic;
using System.Linq;
using RentalModule.Database;

namespace RentalModule.Model.Areas
{
    /// <summary>
    /// Room i Building
    /// </summary>
    public class ProBldRoomObject

    {
        /// <summary>
        /// Starts as "" rather than null, so a new instance reports an empty code until one is
        /// assigned.
        /// </summary>
        private string _ProBldRoomCode = "";
        public string ProBldRoomCode { get { return _ProBldRoomCode; } set { _ProBldRoomCode = value; } }
        public string Name { get; set; }
        public string ProBldName { get; set; }
        public string ProBldCode { get; set; }
        public string ProCode { get; set; }
        /// <summary>
        /// Orders by Name with the current-culture string comparison. A null Name on either side, a
        /// null argument or an argument of another type counts as "", so a room named "A" compared
        /// with null returns a positive number.
        /// </summary>
        public int CompareTo(object obj)
        {
            string other = "";
            if (obj != null)
            {
                var o = obj as ProBldRoomObject;
                other = o != null && o.Name != null ? o.Name : "";
            }
            return (this.Name != null ? this.Name : "").CompareTo(other);
        }

        public override string ToString()
        {
            // Returns Name unchanged, so a placeholder from the lookup, whose Name is never set,
            // gives null.
            return this.Name;
        }

		/// <summary>
		/// Static fields belong to their own class, so this list is separate from the zone class's
		/// field of the same name.
		/// </summary>
		private static List<ProBldRoomObject> proBldObjectItems;
		public static List<ProBldRoomObject> ProBldRoomObjectItems
		{
			get
			{
				// Filled on the first read only; later database changes are not seen. If the
				// handler returns null, the load is tried again on the next read.
				if(proBldObjectItems == null)
				{
					proBldObjectItems = PropertyObjectLookUpDatabaseHandler.Instance.GetAllProRoomBldObjects();
				}
				return proBldObjectItems;
			}
		}

		/// <summary>
		/// Codes match by ordinal equality. An unknown code gives a new object with only the code
		/// set and Name null. That object is not added to the list, so each miss returns a
		/// different instance.
		/// </summary>
		public static ProBldRoomObject GetProBldRoomObjectForCode(string code)
		{
		
			var emptyItem = ProBldRoomObjectItems.FirstOrDefault(s => s.ProBldRoomCode == code);
            if (emptyItem == null)
            {
                emptyItem = new ProBldRoomObject();
                emptyItem.ProBldRoomCode = code;
            }
            return emptyItem;
		}

		/// <summary>
		/// Name pairs with description here, whereas the ground and property tables pair Name with
		/// name.
		/// </summary>
		public static Dictionary<string, string> ProBldRoomObjectItemMapping()
		{
		    return new Dictionary<string, string>
		           {
		               {"ProBldRoomCode", "probldrom_code"},
		               {"Name", "description"},
		               {"ProBldCode", "probld_code"},
		               {"ProBldName", "probld_name"},
		               {"ProCode", "pro_code"}
		           };
		}
    }

    /// <summary>
    /// Zone i Building
    /// </summary>
    public class ProBldZoneObject

    {
        private string _ProBldZoneCode = "";
        public string ProBldZoneCode { get { return _ProBldZoneCode; } set { _ProBldZoneCode = value; } }
        public string Name { get; set; }
        public string ProBldName { get; set; }
        public string ProBldCode { get; set; }
        public string ProCode { get; set; }
        public int CompareTo(object obj)
        {
            string other = "";
            if (obj != null)
            {
                var o = obj as ProBldZoneObject;
                other = o != null && o.Name != null ? o.Name : "";
            }
            return (this.Name != null ? this.Name : "").CompareTo(other);
        }

        public override string ToString()
        {
            return this.Name;
        }

		/// <summary>
		/// Filled by GetAllProZoneBldObjects on the first read and reused by
		/// GetProBldZoneObjectForCode after that.
		/// </summary>
		private static List<ProBldZoneObject> proBldObjectItems;
		public static List<ProBldZoneObject> ProBldZoneObjectItems
		{
			get
			{
				if(proBldObjectItems == null)
				{
					proBldObjectItems = PropertyObjectLookUpDatabaseHandler.Instance.GetAllProZoneBldObjects();
				}
				return proBldObjectItems;
			}
		}

		public static ProBldZoneObject GetProBldZoneObjectForCode(string code)
		{
			var emptyItem = ProBldZoneObjectItems.FirstOrDefault(s => s.ProBldZoneCode == code);
            if (emptyItem == null)
            {
                emptyItem = new ProBldZoneObject();
                emptyItem.ProBldZoneCode = code;
            }
            return emptyItem;
		}

		public static Dictionary<string, string> ProBldZoneObjectItemMapping()
		{
		    return new Dictionary<string, string>
		           {
		               {"ProBldZoneCode", "probldzone_code"},
		               {"Name", "description"},
		               {"ProBldCode", "probld_code"},
		               {"ProBldName", "probld_name"},
		               {"ProCode", "pro_code"}
		           };
		}
    }

    /// <summary>
    /// Ground in Property
    /// </summary>
    public class ProGroundObject

    {
        private string _ProGroundCode = "";
        public string ProGroundCode { get { return _ProGroundCode; } set { _ProGroundCode = value; } }
        public string Name { get; set; }
        public string Kommune { get; set; }
        public string Gnr { get; set; }
        public string Bnr { get; set; }
        
        public int CompareTo(object obj)
        {
            string other = "";
            if (obj != null)
            {
                var o = obj as ProGroundObject;
                other = o != null && o.Name != null ? o.Name : "";
            }
            return (this.Name != null ? this.Name : "").CompareTo(other);
        }

        public override string ToString()
        {
            return this.Name;
        }

		private static List<ProGroundObject> proObjectItems;
		public static List<ProGroundObject> ProGroundObjectItems
		{
			get
			{
				if(proObjectItems == null)
				{
					proObjectItems = PropertyObjectLookUpDatabaseHandler.Instance.GetAllProGroundObjects();
				}
				return proObjectItems;
			}
		}

		public static ProGroundObject GetProGroundObjectForCode(string code)
		{
			var emptyItem = ProGroundObjectItems.FirstOrDefault(s => s.ProGroundCode == code);
            if (emptyItem == null)
            {
                emptyItem = new ProGroundObject();
                emptyItem.ProGroundCode = code;
            }
            return emptyItem;
		}

		/// <summary>
		/// Unlike the cached list, this asks the database on every call for grounds matching the
		/// three codes and does not store the result.
		/// </summary>
		public static List<ProGroundObject> GetRelatedProGroundObjects(string proCode, string proBldCode, string proLandCode)
		{
			return PropertyObjectLookUpDatabaseHandler.Instance.GetProGroundObjects(proCode, proBldCode, proLandCode);
		}
		/// <summary>
		/// Kommune pairs with komm; every key matches a property of this class.
		/// </summary>
		public static Dictionary<string, string> ProGroundObjectItemMapping()
		{
		    return new Dictionary<string, string>
		           {
		               {"ProGroundCode", "proground_code"},
		               {"Name", "name"},
		               {"Kommune", "komm"},
		               {"Gnr", "gnr"},
		               {"Bnr", "bnr"}
		           };
		}
    }

    /// <summary>
    /// Land in Property
    /// </summary>
    public class ProLandObject

    {
        private string _ProLandCode = "";
        public string ProLandCode { get { return _ProLandCode; } set { _ProLandCode = value; } }
        public string Name { get; set; }
        public string ProCode { get; set; }

        public int CompareTo(object obj)
        {
            string other = "";
            if (obj != null)
            {
                var o = obj as ProLandObject;
                other = o != null && o.Name != null ? o.Name : "";
            }
            return (this.Name != null ? this.Name : "").CompareTo(other);
        }

        public override string ToString()
        {
            return this.Name;
        }

		private static List<ProLandObject> proObjectItems;
		public static List<ProLandObject> ProLandObjectItems
		{
			get
			{
				if(proObjectItems == null)
				{
					proObjectItems = PropertyObjectLookUpDatabaseHandler.Instance.GetAllProLandObjects();
				}
				return proObjectItems;
			}
		}

		/// <summary>
		/// A miss returns an uncached placeholder whose ProCode and Name are null and whose
		/// ProLandCode is the given code.
		/// </summary>
		public static ProLandObject GetProLandObjectForCode(string code)
		{
			var emptyItem = ProLandObjectItems.FirstOrDefault(s => s.ProLandCode == code);
            if (emptyItem == null)
            {
                emptyItem = new ProLandObject();
                emptyItem.ProLandCode = code;
            }
            return emptyItem;
		}

		/// <summary>
		/// Land names also pair with description, and ProCode links a land to its property code.
		/// </summary>
		public static Dictionary<string, string> ProLandObjectItemMapping()
		{
		    return new Dictionary<string, string>
		           {
		               {"ProLandCode", "proland_code"},
		               {"Name", "description"},
		               {"ProCode", "pro_code"}
		           };
		}
    }

    /// <summary>
    /// Domain class for Property.
    /// </summary>
    public class ProObject
    {
        private string _ProCode = "";
        /// <summary>
        /// Display gives this property column position 0 and a fixed caption, and Editable(false)
        /// marks it read-only for consumers that honour DataAnnotations.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Order=0, Name = "Eiendom")]
        [System.ComponentModel.DataAnnotations.Editable(false)]
        public string ProCode { get { return _ProCode; } set { _ProCode = value; } }
        [System.ComponentModel.DataAnnotations.Display(Order=1, Name = "Navn")]
        [System.ComponentModel.DataAnnotations.Editable(false)]
        public string Name { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order=2, Name = "Region")]
        [System.ComponentModel.DataAnnotations.Editable(false)]
        public string RegionName { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order=3, Name = "Kostnadssted")]
        [System.ComponentModel.DataAnnotations.Editable(false)]
        public string CostOrgName { get; set; }
        
        public int CompareTo(object obj)
        {
            string other = "";
            if (obj != null)
            {
                var o = obj as ProObject;
                other = o != null && o.Name != null ? o.Name : "";
            }
            return (this.Name != null ? this.Name : "").CompareTo(other);
        }

        public override string ToString()
        {
            return this.Name;
        }

		/// <summary>
		/// The full property list, loaded once through GetAllProObjects and searched by
		/// GetProObjectForCode.
		/// </summary>
		private static List<ProObject> proObjectItems;
		public static List<ProObject> ProObjectItems
		{
			get
			{
				if(proObjectItems == null)
				{
					proObjectItems = PropertyObjectLookUpDatabaseHandler.Instance.GetAllProObjects();
				}
				return proObjectItems;
			}
		}

		/// <summary>
		/// For example, a code missing from the list returns a ProObject whose ProCode is that code
		/// and whose Name, RegionName and CostOrgName are null.
		/// </summary>
		public static ProObject GetProObjectForCode(string code)
		{
			var emptyItem = ProObjectItems.FirstOrDefault(s => s.ProCode == code);
            if (emptyItem == null)
            {
                emptyItem = new ProObject();
                emptyItem.ProCode = code;
            }
            return emptyItem;
		}

		/// <summary>
		/// RegionName pairs with protown_name and CostOrgName with ecoorg_name, rather than with
		/// fields named after the properties.
		/// </summary>
		public static Dictionary<string, string> ProObjectItemMapping()
		{
		    return new Dictionary<string, string>
		           {
		               {"ProCode", "pro_code"},
		               {"Name", "name"},
		               {"RegionName", "protown_name"},
		               {"CostOrgName", "ecoorg_name"}
		           };
		}
    }
}
