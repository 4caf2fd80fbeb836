/*
 * Builds a one-table DataSet listing each building drawing record with its property, building and
 * floor, plus the drawing flags and approval fields, all read in one SQL query. The constructor
 * assembles the query and appends optional region and property filters from the parameter
 * dictionary. It then runs the query and publishes the table through Model only when the database
 * call returns "OK". Any failure is shown to the user through cUserMessage and leaves Model null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FDVSQL.Rapportering
{
    public class BuildingDrawingModel
    {
        /// <summary>
        /// Stays null when the constructor failed, so callers must check it before reading
        /// Tables[0].
        /// </summary>
        public DataSet Model { get; private set; }

        public BuildingDrawingModel(Dictionary<string, string> parameters)
        {
            try
            {
                // The language suffix picks the tekst_ column, so facade and sectional drawings
                // get floor names in the current language, while other rows use the floor
                // description. Because probldfloor is left-joined, a drawing with no matching
                // floor has a null pbf.delete_flag; nvl turns that into 0, so the row is kept.
                var query = string.Format(@"select 
	                (select name from custom_region where custom_region_code = p.custom_region_code) as custom_region_name,
	                p.pro_code as property_code,
	                p.name as property_name,
	                (select person_t from t146person where firma_k = 'INTERN' and person_k = p.person_code) as property_manager_name,
	                (select epost from t146person where firma_k = 'INTERN' and person_k = p.person_code) as property_manager_email,
	                pb.probld_code as building_code,
	                pb.name as building_name,
	                pb.built_year,
	                (select description from probgrptype where probldgrp_code = pb.probldgrp_code and probgrp_type = pb.probgrp_type) as building_type_name,
	                (select description from prool where prool_code = pb.prool_code) as building_ownership_name,
	                (select count(*) from probldfloor where probld_code = pb.probld_code and nvl(delete_flag, 0) = 0) as floor_count,
    	            pbf.probldfloor_code as floor_code,
	                (case bd.drawing_category_code when 'FACADE' then (select tekst_{0} from programtekster where kode = 'FLOOR_CODE_FACADE') when 'SECTIONAL' then (select tekst_{0} from programtekster where kode = 'FLOOR_CODE_SECTIONAL') else pbf.description end) as floor_name,
	                nvl(pbf.bta, get_acc_bta_for_floor(pbf.probld_code, pbf.probldfloor_code)) as floor_bta,
	                bd.dwg_drawings_exist,
	                bd.ifc_drawings_exist,
	                bd.tiff_drawings_exist,
	                bd.rib_drawings_exist,
	                bd.ribr_drawings_exist,
	                bd.rie_drawings_exist,
	                bd.riv_drawings_exist,
	                bd.drawing_count,
	                pb.drawings_approved,
	                pb.drawings_approved_by,
	                pb.drawings_approved_date,
	                pb.drawings_remark 
                from pro p 
	                inner join probld pb on p.pro_code = pb.pro_code
	                inner join building_drawing bd on pb.probld_code = bd.building_code
	                left outer join probldfloor pbf on bd.building_code = pbf.probld_code and bd.floor_code = pbf.probldfloor_code
                where nvl(p.delete_flag, 0) = 0 and nvl(pb.delete_flag, 0) = 0 and nvl(pbf.delete_flag, 0) = 0 ", FDVLib.cStartData.LangSuffix);

                if (parameters.Keys.Contains("custom_region_code"))
                {
                    // A null value becomes an empty string, which still adds the filter and then
                    // matches only empty region codes. Single quotes are doubled so the value
                    // stays inside the SQL literal.
                    var customRegionFilter = string.Format("and p.custom_region_code = '{0}' ", (parameters["custom_region_code"] ?? "").Replace("'", "''"));
                    query += customRegionFilter;
                }

                if (parameters.Keys.Contains("pro_code"))
                {
                    var propertyFilter = string.Format("and p.pro_code = '{0}' ", (parameters["pro_code"] ?? "").Replace("'", "''"));
                    query += propertyFilter;
                }

                // Appended last so that the filters above, each ending with a space, come before
                // it. Rows without a floor code sort by the facade or sectional name instead.
                query += "order by custom_region_name, property_name, building_name, nvl(floor_code, floor_name)";

                var model = new DataSet();

                var dt = new DataTable("BuildingDrawing");
                var status = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(dt, query);

                // Any status other than "OK" is rethrown as a DatabaseException carrying that
                // text, so it reaches the same catch and message path as other database errors.
                if (status != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(status);
                }

                model.Tables.Add(dt);

                Model = model;
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
        }
    }
}
