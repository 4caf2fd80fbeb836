-- leacodes_util_spec: the spec of the package leacodes_util, the rental invoicing's areas
-- (InvoiceCalculations, which calls it rather than its own code; the body is leacodes_util_body).
-- As the update job reads a package (see jt_pkhd).
create package leacodes_util as
function get_leaseobject_area(p_pro_code varchar2, p_probld_code varchar2, p_probldfloor_code varchar2, p_probldflat_code varchar2, p_probldzone_code varchar2, p_probldrom_code varchar2, p_proland_code varchar2, p_proground_code varchar2) return number;
function estimate_common_area_pct(p_pro_code varchar2, p_probld_code varchar2, p_probldfloor_code varchar2, p_probldrom_code varchar2) return number;
function get_cost_for_period(p_leasepro_id number) return number;
function get_ecoorg_code(p_code varchar2, p_leaadd_id number, p_article varchar2, p_obj1 varchar2, p_obj2 varchar2, p_pro_code varchar2, p_format varchar2) return varchar2;
function get_ecoact_code(p_code varchar2, p_leaadd_id number, p_article varchar2, p_obj1 varchar2, p_obj2 varchar2, p_obj3 varchar2, p_pro_code varchar2, p_format varchar2) return varchar2;
function get_ecoserv_code(p_code varchar2, p_leaadd_id number, p_article varchar2, p_obj1 varchar2, p_obj2 varchar2, p_obj3 varchar2, p_pro_code varchar2, p_format varchar2) return varchar2;
function get_ecocost_code(p_code varchar2, p_leaadd_id number, p_article varchar2, p_obj1 varchar2, p_obj2 varchar2, p_obj3 varchar2, p_obj4 varchar2, p_pro_code varchar2, p_format varchar2) return varchar2;
end leacodes_util;
/
