/*
 * Loads read-only lists of grounds, land, properties, buildings and building parts (floors, flats,
 * rooms, zones) for lookups. Each public method builds a fixed SQL select and passes it, with a
 * column mapping from its model type, to the private helper. The helper runs the query through
 * GetDataTableFromSQL from the base class, turns the rows into objects with the ToList extension
 * and appends one blank entry. The handler keeps no state beyond its shared lazy instance, so
 * calls can come in any order.
 */
using DatabaseManager;
using RentalModule.ExtensionMethods;
using RentalModule.Mappings;
using RentalModule.Model.Areas;
using System;
using System.Collections.Generic;
using System.Linq;


namespace RentalModule.Database
{
    #region user

    #endregion

    #region table

    public class PropertyObjectLookUpDatabaseHandler : DatabaseHandlerBase
    {
        /// <summary>
        /// Lazy in its default mode creates the handler on the first read of Instance, and
        /// concurrent first reads still get one shared object.
        /// </summary>
        private static readonly Lazy<PropertyObjectLookUpDatabaseHandler> lazy = new Lazy<PropertyObjectLookUpDatabaseHandler>(() => new PropertyObjectLookUpDatabaseHandler());

        public static PropertyObjectLookUpDatabaseHandler Instance { get { return lazy.Value; } }

        public List<ProGroundObject> GetAllProGroundObjects()
        {
            // The selected column names are what ProGroundObjectItemMapping is paired with, so
            // renaming or adding a column here means changing that mapping too.
            string sql = string.Format("select proground.proground_code, proground.name, proground.komm, proground.gnr, proground.bnr from proground order by proground_code");
            // The helper returns an IList, so ToList copies it into the List the signature
            // promises.
            return GetListOfCodeDescriptionObjects<ProGroundObject>(sql, ProGroundObject.ProGroundObjectItemMapping()).ToList();
        }
        /// <summary>
        /// Returns grounds linked to any given code. The conditions are joined with OR, and null or
        /// empty codes are skipped. With all three empty there is no where clause, so every ground
        /// is returned. Quotes are doubled to keep each code a literal.
        /// </summary>
        public List<ProGroundObject> GetProGroundObjects(string proCode, string proBldCode, string proLandCode)
        {
            string sql = "select proground.proground_code, proground.name, proground.komm, proground.gnr, proground.bnr from proground ";
            string whereClause = "";

            // IsNullOrEmpty does not skip whitespace, so a code of a single space still adds a
            // condition that matches no rows. Doubling quotes turns a code such as O'Neil into the
            // literal 'O''Neil'.
            if (!string.IsNullOrEmpty(proCode))
            {
                // The property link goes through proproground.
                whereClause += " or (exists (select 1 from proproground where proproground.proground_code = proground.proground_code and proproground.pro_code = '" + proCode.Replace("'", "''") + "'))";
            }
            if (!string.IsNullOrEmpty(proBldCode))
            {
                // The building link uses probld.proground_code.
                whereClause += " or (exists (select 1 from probld where probld.proground_code = proground.proground_code and probld.probld_code = '" + proBldCode.Replace("'", "''") + "'))";
            }
            if (!string.IsNullOrEmpty(proLandCode))
            {
                // The land link goes through land_property_ground_property.
                whereClause += " or (exists (select 1 from land_property_ground_property where land_property_ground_property.ground_property_code = proground.proground_code and land_property_ground_property.land_property_code = '" + proLandCode.Replace("'", "''") + "'))";
            }

            // Every clause starts with " or ", and Substring(3) strips the leading " or". For
            // example, " or (exists A) or (exists B)" becomes " (exists A) or (exists B)".
            sql += (whereClause.Length > 0 ? " where " + whereClause.Substring(3) : "") + " order by proground.proground_code";

            // This is the same helper and mapping as GetAllProGroundObjects, so both results have
            // the same shape, including the trailing blank entry.
            return GetListOfCodeDescriptionObjects<ProGroundObject>(sql, ProGroundObject.ProGroundObjectItemMapping()).ToList();
        }
        public List<ProLandObject> GetAllProLandObjects()
        {
            // Each land row carries its pro_code, so callers can group or filter land by property.
            string sql = string.Format("select proland.proland_code, proland.description, proland.pro_code from proland order by proland_code");
            return GetListOfCodeDescriptionObjects<ProLandObject>(sql, ProLandObject.ProLandObjectItemMapping()).ToList();
        }
        public List<ProObject> GetAllProObjects()
        {
            // The scalar subqueries turn protown_code and ecoorg_code into names under the aliases
            // protown_name and ecoorg_name. A code with no match gives a null name, and more than
            // one match makes the query fail.
            string sql = string.Format("select pro.pro_code, pro.name, (select name from protown where protown.protown_code = pro.protown_code) protown_name, (select name from ecoorg where ecoorg.ecoorg_code = pro.ecoorg_code) ecoorg_name from pro order by pro_code");
            return GetListOfCodeDescriptionObjects<ProObject>(sql, ProObject.ProObjectItemMapping()).ToList();
        }
        public List<ProBldObject> GetAllProBldObjects()
        {
            // The subquery on pro gives each building its property name next to its own pro_code.
            string sql = string.Format("select probld.probld_code, probld.name, probld.pro_code, (select name from pro where pro.pro_code = probld.pro_code) pro_name from probld order by probld_code");
            return GetListOfCodeDescriptionObjects<ProBldObject>(sql, ProBldObject.ProBldObjectItemMapping()).ToList();
        }
        public List<ProBldFloorObject> GetAllProFloorBldObjects()
        {
            // Sorted by floor code only, so floors of different buildings interleave.
            string sql = string.Format("select probldfloor.probldfloor_code, probldfloor.description, probldfloor.probld_code, (select name from probld where probld.probld_code = probldfloor.probld_code) probld_name, (select pro_code from probld where probld.probld_code = probldfloor.probld_code) pro_code from probldfloor order by probldfloor_code");
            return GetListOfCodeDescriptionObjects<ProBldFloorObject>(sql, ProBldFloorObject.ProBldFloorObjectItemMapping()).ToList();
        }
        public List<ProBldFlatObject> GetAllProFlatBldObjects()
        {
            // Like floors, the flat, room and zone queries look up probld twice. One lookup gives
            // the building name and the other gives the property's pro_code, which the child table
            // itself lacks.
            string sql = string.Format("select probldflat.probldflat_code, probldflat.name, probldflat.probld_code, (select name from probld where probld.probld_code = probldflat.probld_code) probld_name, (select pro_code from probld where probld.probld_code = probldflat.probld_code) pro_code from probldflat order by probldflat_code");
            return GetListOfCodeDescriptionObjects<ProBldFlatObject>(sql, ProBldFlatObject.ProBldFlatObjectItemMapping()).ToList();
        }
        public List<ProBldRoomObject> GetAllProRoomBldObjects()
        {
            // Rooms and zones select description where flats select name, so each mapping must
            // name the matching column.
            string sql = string.Format("select probldrom.probldrom_code, probldrom.description, probldrom.probld_code, (select name from probld where probld.probld_code = probldrom.probld_code) probld_name, (select pro_code from probld where probld.probld_code = probldrom.probld_code) pro_code from probldrom order by probldrom_code");
            return GetListOfCodeDescriptionObjects<ProBldRoomObject>(sql, ProBldRoomObject.ProBldRoomObjectItemMapping()).ToList();
        }
        public List<ProBldZoneObject> GetAllProZoneBldObjects()
        {
            string sql = string.Format("select probldzone.probldzone_code, probldzone.description, probldzone.probld_code, (select name from probld where probld.probld_code = probldzone.probld_code) probld_name, (select pro_code from probld where probld.probld_code = probldzone.probld_code) pro_code from probldzone order by probldzone_code");
            return GetListOfCodeDescriptionObjects<ProBldZoneObject>(sql, ProBldZoneObject.ProBldZoneObjectItemMapping()).ToList();
        }

        /// <summary>
        /// A null mapping falls back to the code/description mapping. A trailing
        /// default-constructed entry is added only when rows exist, and no rows gives an empty
        /// list.
        /// </summary>
        private IList<T> GetListOfCodeDescriptionObjects<T>(string sql, Dictionary<string, string> codeMappings) where T : new()
        {
            // The null check covers GetDataTableFromSQL returning no table, which then gives the
            // same empty list as zero rows.
            var dataTable = GetDataTableFromSQL(sql);

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                // Every public query here passes its own mapping, so the code/description fallback
                // is only used when a caller passes null.
                var mappings = codeMappings ?? RentalModule.Model.LookupValues.CodeDescription.CodeDescriptionMapping();

                var structures = dataTable.ToList<T>(mappings);
                // Callers see one more entry than the rows returned. For example, three rows give
                // a Count of 4, and the last entry holds only the values set by the default
                // constructor.
                structures.Add(new T());

                return structures;

            }

            return new List<T>();
        }

        /// <summary>
        /// Uses the code/description mapping, so the query must return the columns that mapping
        /// names.
        /// </summary>
        private IList<T> GetListOfCodeDescriptionObjects<T>(string sql) where T : new()
        {
            return GetListOfCodeDescriptionObjects<T>(sql, null);
        }

    }

    #endregion
}
