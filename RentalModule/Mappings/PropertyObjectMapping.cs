/*
 * Builds name tables for rental objects in layers. Each method other than ProObjectsTableMapping
 * starts from its 18 shared pairs and adds the codes for one level of the hierarchy. Building adds
 * ProCode and ProBldCode, Floor and Flat each extend Building, and Room extends Floor. A room
 * table therefore has 22 pairs and includes the floor code but not the flat code. Every key
 * matches a property name of RentalObject.
 */
using System.Collections.Generic;
using CommonLibraries.DatabaseManager;

namespace RentalModule.Mappings
{
    public class PropertyObjectMapping
	{
        public static Dictionary<string, string> RoomTableMapping()
        {
            var dictionary = FloorTableMapping();
            // ProCode and ProBldCode already come through FloorTableMapping, and adding any key a
            // base table holds would throw ArgumentException.
            dictionary.Add("ProBldRoomCode", "probldrom_code");

            return dictionary;
        }

        public static Dictionary<string, string> FloorTableMapping()
        {
            var dictionary = BuildingTableMapping();
            dictionary.Add("ProBldFloorCode", "probldfloor_code");
            return dictionary;
        }

        public static Dictionary<string, string> FlatTableMapping()
        {
            var dictionary = BuildingTableMapping();
            dictionary.Add("ProBldFlatCode", "probldflat_code");
            return dictionary;
        }


        public static Dictionary<string, string> BuildingTableMapping()
        {
            var dictionary = ProObjectsTableMapping();
            dictionary.Add("ProCode", "pro_code");
            dictionary.Add("ProBldCode", "probld_code");
            return dictionary; 
        }

		public static Dictionary<string, string> ProGroundTableMapping()
		{
            var dictionary = ProObjectsTableMapping();
            dictionary.Add("ProGroundCode", "proground_code");
		    return dictionary;
		}

        public static Dictionary<string, string> PropertyTableMapping()
		{
            var dictionary = ProObjectsTableMapping();
            dictionary.Add("ProCode", "pro_code");
		    return dictionary;
		}

        /// <summary>
        /// Returns a fresh dictionary on every call, which is what lets each caller above Add to
        /// its own copy without changing other tables.
        /// </summary>
        public static Dictionary<string, string> ProObjectsTableMapping()
        {
            return new Dictionary<string, string>
                {
                    {"PropertyObjectId", "objid"},
                    {"RentalObjectName", "name"},
                    {"Address", "address_1"},
                    {"Area", "proparea"},
                    {"ImageId", "image_id"},
                    {"MapUrl", "url"},
                    {"Municipality", "promunic_code"},
                    {"Region", "proregion_code"},
                    {"ObjectType", "proptype"},
                    {"PropObjectName", "propname"},
                    {"Gnr", "gnr"},
                    {"Bnr", "bnr"},
                    {"Fnr", "fnr"},
                    {"Snr", "snr"},
                    {"CaseHandler", "saksbehandler"},
                    {"VacancyStatus", "proov_code"},
                    {"OccupiedFrom", "occupied_from_date"},
                    {"OccupiedTo", "occupied_to_date"},

                };

        }
    }
}
