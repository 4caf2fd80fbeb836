/*
 * Builds dictionaries that map model property names to database column names, in the form the
 * mapped DataTableExtensions overloads read. ProObjectsTableMapping builds the shared base set,
 * and the other methods extend it in a chain. Room adds to Floor, Floor and Flat add to Building,
 * and Building, ProGround and Property each add to ProObjects. Each call returns a new dictionary,
 * so a method can add keys without changing what other calls return. The equipment mapping stands
 * on its own.
 */
using System.Collections.Generic;

namespace QuadaNix.PeriodicTask.Mappings
{
    public class PropertyObjectMapping
    {
        public static Dictionary<string, string> RoomTableMapping()
        {
            // A room mapping ends with 26 entries: 22 base, 2 from building, 1 from floor and 1
            // added here.
            var mappings = FloorTableMapping();
            mappings.Add("ProBldRoomCode", "probldrom_code");
            return mappings;
        }

        public static Dictionary<string, string> FloorTableMapping()
        {
            var mappings = BuildingTableMapping();
            // Dictionary.Add throws on a duplicate key, so a key added at any level must not
            // already be in the mapping it builds on.
            mappings.Add("ProBldFloorCode", "probldfloor_code");
            return mappings;
        }

        public static Dictionary<string, string> FlatTableMapping()
        {
            // Flat builds on building rather than floor, so its mapping has no ProBldFloorCode.
            var mappings = BuildingTableMapping();
            mappings.Add("ProBldFlatCode", "probldflat_code");
            return mappings;
        }

        public static Dictionary<string, string> BuildingTableMapping()
        {
            var mappings = ProObjectsTableMapping();
            // ProCode is added here and again in PropertyTableMapping because neither of those
            // methods builds on the other.
            mappings.Add("ProCode", "pro_code");
            mappings.Add("ProBldCode", "probld_code");
            return mappings;
        }

        public static Dictionary<string, string> ProGroundTableMapping()
        {
            var mappings = ProObjectsTableMapping();
            mappings.Add("ProGroundCode", "proground_code");
            return mappings;
        }
        public static Dictionary<string, string> PropertyTableMapping()
        {
            var mappings = ProObjectsTableMapping();
            mappings.Add("ProCode", "pro_code");
            return mappings;
        }

        public static Dictionary<string, string> ProObjectsTableMapping()
        {
            // A fresh dictionary on every call is what lets each method in the chain add keys to
            // its own copy.
            var mappings = new Dictionary<string, string>();
            mappings.Add("PropertyObjectId", "objid");
            mappings.Add("Name", "name");
            mappings.Add("Address", "address_1");
            mappings.Add("Area", "proparea");
            mappings.Add("ImageId", "image_id");
            mappings.Add("MapUrl", "url");
            mappings.Add("Municipality", "promunic_code");
            mappings.Add("ProGroupCode", "progroup_code");
            mappings.Add("Region", "proregion_code");
            mappings.Add("ObjectType", "proptype");
            mappings.Add("PropObjectName", "propname");
            mappings.Add("Gnr", "gnr");
            mappings.Add("Bnr", "bnr");
            mappings.Add("Fnr", "fnr");
            mappings.Add("Snr", "snr");
            mappings.Add("CaseHandler", "saksbehandler");
            mappings.Add("VacancyStatus", "proov_code");
            mappings.Add("OccupiedFrom", "occupied_from_date");
            mappings.Add("OccupiedTo", "occupied_to_date");
            mappings.Add("Type1", "type1");
            mappings.Add("Type2", "type2");
            mappings.Add("Type3", "type3");
            return mappings;
        }

        public static Dictionary<string, string> EquipmentTableMapping()
        {
            // These column names are the same ones EquipmentDatabaseHandler.GetEquipment reads,
            // and the keys are the ObjectsForTask property names it sets.
            var mappings = new Dictionary<string, string>();
            mappings.Add("ObjectId", "objid");
            mappings.Add("ObjectType", "utstyr_k");
            mappings.Add("Code1", "k1");
            mappings.Add("Code2", "k2");
            mappings.Add("Code3", "k3");
            mappings.Add("Code4", "k4");
            mappings.Add("Code5", "k5");
            mappings.Add("Code6", "k6");
            mappings.Add("Code7", "k7");
            mappings.Add("Code8", "k8");
            mappings.Add("Code9", "k9");
            mappings.Add("Code10", "k10");
            mappings.Add("Name1", "k1_n");
            mappings.Add("Name2", "k2_n");
            mappings.Add("Name3", "k3_n");
            mappings.Add("Name4", "k4_n");
            mappings.Add("Name5", "k5_n");
            mappings.Add("Name6", "k6_n");
            mappings.Add("Name7", "k7_n");
            mappings.Add("Name8", "k8_n");
            mappings.Add("Name9", "k9_n");
            mappings.Add("Name10", "k10_n");
            return mappings;
        }
    }
}
