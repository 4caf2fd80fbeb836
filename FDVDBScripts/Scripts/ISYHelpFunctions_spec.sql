-- ISYHelpFunctions_spec: the spec of the package isy_util, the help functions that the program's
-- SQL calls (the body is ISYHelpFunctions_body). As the update job reads a package (see jt_pkhd).
create package isy_util as
function styring_navn(p_js_objectid number, p_status_k varchar2, p_jobbspes_k varchar2, p_styringstype varchar2, p_tidant_forf number, p_hvatid_forf varchar2, p_omstendig_k1 varchar2, p_objectid number) return varchar2;
function getleasepayers(p_lealease_id number) return varchar2;
function getleaseparts(p_lealease_id number) return varchar2;
end isy_util;
/
