-- leacodes_util_spec: the spec of the package leacodes_util, the rental invoicing's areas
-- (InvoiceCalculations, which calls it rather than its own code; the body is leacodes_util_body).
-- As the update job reads a package (see jt_pkhd).
create package leacodes_util as
function get_leaseobject_area(p_pro_code varchar2, p_probld_code varchar2, p_probldfloor_code varchar2, p_probldflat_code varchar2, p_probldzone_code varchar2, p_probldrom_code varchar2, p_proland_code varchar2, p_proground_code varchar2) return number;
function estimate_common_area_pct(p_pro_code varchar2, p_probld_code varchar2, p_probldfloor_code varchar2, p_probldrom_code varchar2) return number;
end leacodes_util;
/
