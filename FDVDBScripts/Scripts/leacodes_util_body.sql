-- leacodes_util_body: the body of the package leacodes_util (its spec is leacodes_util_spec), as
-- InvoiceCalculations' own code counts the same (FindLeaseProArea, EstimateCommonAreaPercentage);
-- an empty code counts as none.
-- get_leaseobject_area: the area of a contract's object, the most specific code first: a room's
--   bta; a flat's, zone's, floor's or building's own bta, else the sum of its parts (get_acc_bta_*);
--   a land's or ground's area; a property's bta, else the sum of its buildings. 0 without one.
-- estimate_common_area_pct: the common areas' share (in percent) that a rentable room (area type
--   RENTA or RCTEN, none counts as RENTA) carries: the nta of the common rooms over the nta of the
--   rentable rooms, added up over the floor (CFLR), the building (CBLD), the property (CPRO) and
--   the company (CCOMP); on the floor and in the building a room in zones counts only the rooms
--   that share one of its zones, a room in none only the rooms in none. 0 for any other room.
-- get_cost_for_period(leasepro_id): the contract object list's cost_period: the object's yearly rent
--   (as its calculated_cost_year) over the invoice periods of a year by the contract's payment term
--   (M1, M2, M3, M4, M6, M12: months a period); none for another term.
-- get_ecoorg_code / get_ecoact_code / get_ecoserv_code / get_ecocost_code(code, cost type, article,
--   the object's codes ..., property, format): the accounting dimension of a contract line: its own
--   code, else its cost type's (leaaddtype); with the format CN (the lists' *_name columns) the code
--   and its name ("code - name": ecoorg.name, ecoact/ecoserv/ecocost.description). No code reads a
--   dimension from the article or the object, so those are not used.
create or replace package body leacodes_util as
function get_leaseobject_area(p_pro_code varchar2, p_probld_code varchar2, p_probldfloor_code varchar2, p_probldflat_code varchar2, p_probldzone_code varchar2, p_probldrom_code varchar2, p_proland_code varchar2, p_proground_code varchar2) return number as
v_area number;
begin
if nvl(length(p_probld_code), 0) > 0 then
if nvl(length(p_probldrom_code), 0) > 0 then
v_area := (select max(bta) from probldrom where nvl(delete_flag, 0) = 0 and probld_code = p_probld_code and probldrom_code = p_probldrom_code);
elsif nvl(length(p_probldflat_code), 0) > 0 then
v_area := (select max(nvl(bta, get_acc_bta_for_flat(probld_code, probldflat_code))) from probldflat where nvl(delete_flag, 0) = 0 and probld_code = p_probld_code and probldflat_code = p_probldflat_code);
elsif nvl(length(p_probldzone_code), 0) > 0 then
v_area := (select max(nvl(bta, get_acc_bta_for_zone(probld_code, probldzone_code))) from probldzone where nvl(delete_flag, 0) = 0 and probld_code = p_probld_code and probldzone_code = p_probldzone_code);
elsif nvl(length(p_probldfloor_code), 0) > 0 then
v_area := (select max(nvl(bta, get_acc_bta_for_floor(probld_code, probldfloor_code))) from probldfloor where nvl(delete_flag, 0) = 0 and probld_code = p_probld_code and probldfloor_code = p_probldfloor_code);
else
v_area := (select max(nvl(bta, get_acc_bta_for_building(probld_code))) from probld where nvl(delete_flag, 0) = 0 and probld_code = p_probld_code);
end if;
elsif nvl(length(p_proland_code), 0) > 0 then
v_area := (select max(area) from proland where proland_code = p_proland_code);
elsif nvl(length(p_proground_code), 0) > 0 then
v_area := (select max(area) from proground where proground_code = p_proground_code);
elsif nvl(length(p_pro_code), 0) > 0 then
v_area := (select max(nvl(bta, get_acc_bta_for_property(pro_code))) from pro where nvl(delete_flag, 0) = 0 and pro_code = p_pro_code);
end if;
return nvl(v_area, 0);
end;
function estimate_common_area_pct(p_pro_code varchar2, p_probld_code varchar2, p_probldfloor_code varchar2, p_probldrom_code varchar2) return number as
v_type varchar2(50);
v_zones number(10);
v_common number;
v_full number;
v_pct number;
begin
v_pct := 0;
v_zones := 0;
if nvl(length(p_probld_code), 0) > 0 and nvl(length(p_probldrom_code), 0) > 0 then
v_type := (select max(nvl(astareatype_code, 'RENTA')) from probldrom where probld_code = p_probld_code and probldrom_code = p_probldrom_code);
v_zones := (select count(*) from proromzone where probld_code = p_probld_code and probldrom_code = p_probldrom_code);
end if;
if nvl(v_type, ' ') not in ('RENTA', 'RCTEN') then
return 0;
end if;
if nvl(length(p_probldfloor_code), 0) > 0 then
v_common := (select nvl(sum(r.nta), 0) from probldrom r where nvl(r.delete_flag, 0) = 0 and r.astareatype_code = 'CFLR' and r.probld_code = p_probld_code and r.probldfloor_code = p_probldfloor_code and ((v_zones = 0 and not exists (select 1 from proromzone z where z.probld_code = r.probld_code and z.probldrom_code = r.probldrom_code)) or exists (select 1 from proromzone z where z.probld_code = r.probld_code and z.probldrom_code = r.probldrom_code and z.probldzone_code in (select y.probldzone_code from proromzone y where y.probld_code = p_probld_code and y.probldrom_code = p_probldrom_code))));
v_full := (select nvl(sum(r.nta), 0) from probldrom r where nvl(r.delete_flag, 0) = 0 and nvl(r.astareatype_code, 'RENTA') in ('RENTA', 'RCTEN') and r.probld_code = p_probld_code and r.probldfloor_code = p_probldfloor_code and ((v_zones = 0 and not exists (select 1 from proromzone z where z.probld_code = r.probld_code and z.probldrom_code = r.probldrom_code)) or exists (select 1 from proromzone z where z.probld_code = r.probld_code and z.probldrom_code = r.probldrom_code and z.probldzone_code in (select y.probldzone_code from proromzone y where y.probld_code = p_probld_code and y.probldrom_code = p_probldrom_code))));
if v_full <> 0 then
v_pct := v_pct + v_common / v_full * 100;
end if;
v_common := (select nvl(sum(r.nta), 0) from probldrom r where nvl(r.delete_flag, 0) = 0 and r.astareatype_code = 'CBLD' and r.probld_code = p_probld_code and ((v_zones = 0 and not exists (select 1 from proromzone z where z.probld_code = r.probld_code and z.probldrom_code = r.probldrom_code)) or exists (select 1 from proromzone z where z.probld_code = r.probld_code and z.probldrom_code = r.probldrom_code and z.probldzone_code in (select y.probldzone_code from proromzone y where y.probld_code = p_probld_code and y.probldrom_code = p_probldrom_code))));
v_full := (select nvl(sum(r.nta), 0) from probldrom r where nvl(r.delete_flag, 0) = 0 and nvl(r.astareatype_code, 'RENTA') in ('RENTA', 'RCTEN') and r.probld_code = p_probld_code and ((v_zones = 0 and not exists (select 1 from proromzone z where z.probld_code = r.probld_code and z.probldrom_code = r.probldrom_code)) or exists (select 1 from proromzone z where z.probld_code = r.probld_code and z.probldrom_code = r.probldrom_code and z.probldzone_code in (select y.probldzone_code from proromzone y where y.probld_code = p_probld_code and y.probldrom_code = p_probldrom_code))));
if v_full <> 0 then
v_pct := v_pct + v_common / v_full * 100;
end if;
end if;
if nvl(length(p_pro_code), 0) > 0 then
v_common := (select nvl(sum(r.nta), 0) from probld b, probldrom r where nvl(r.delete_flag, 0) = 0 and r.astareatype_code = 'CPRO' and b.probld_code = r.probld_code and b.pro_code = p_pro_code);
v_full := (select nvl(sum(r.nta), 0) from probld b, probldrom r where nvl(r.delete_flag, 0) = 0 and nvl(r.astareatype_code, 'RENTA') in ('RENTA', 'RCTEN') and b.probld_code = r.probld_code and b.pro_code = p_pro_code);
if v_full <> 0 then
v_pct := v_pct + v_common / v_full * 100;
end if;
v_common := (select nvl(sum(nta), 0) from probldrom where nvl(delete_flag, 0) = 0 and astareatype_code = 'CCOMP');
v_full := (select nvl(sum(nta), 0) from probldrom where nvl(delete_flag, 0) = 0 and nvl(astareatype_code, 'RENTA') in ('RENTA', 'RCTEN'));
if v_full <> 0 then
v_pct := v_pct + v_common / v_full * 100;
end if;
end if;
return v_pct;
end;
function get_cost_for_period(p_leasepro_id number) return number as
v_cost number;
begin
v_cost := (select (case when p.cost_sq is not null and p.area is not null then p.cost_sq * p.area when p.cost_month is not null then p.cost_month * 12 else p.cost_year end) * (case l.leafreq_type when 'M1' then 1 when 'M2' then 2 when 'M3' then 3 when 'M4' then 4 when 'M6' then 6 when 'M12' then 12 end) / 12 from leasepro p, lealease l where p.leasepro_id = p_leasepro_id and l.lealease_id = p.lealease_id);
return v_cost;
end;
function get_ecoorg_code(p_code varchar2, p_leaadd_id number, p_article varchar2, p_obj1 varchar2, p_obj2 varchar2, p_pro_code varchar2, p_format varchar2) return varchar2 as
v_code varchar2(50);
begin
v_code := nvl(p_code, (select max(ecoorg_code) from leaaddtype where leaadd_id = p_leaadd_id));
if v_code is not null and p_format = 'CN' then
return v_code || ' - ' || (select max(name) from ecoorg where ecoorg_code = v_code);
end if;
return v_code;
end;
function get_ecoact_code(p_code varchar2, p_leaadd_id number, p_article varchar2, p_obj1 varchar2, p_obj2 varchar2, p_obj3 varchar2, p_pro_code varchar2, p_format varchar2) return varchar2 as
v_code varchar2(50);
begin
v_code := nvl(p_code, (select max(ecoact_code) from leaaddtype where leaadd_id = p_leaadd_id));
if v_code is not null and p_format = 'CN' then
return v_code || ' - ' || (select max(description) from ecoact where ecoact_code = v_code);
end if;
return v_code;
end;
function get_ecoserv_code(p_code varchar2, p_leaadd_id number, p_article varchar2, p_obj1 varchar2, p_obj2 varchar2, p_obj3 varchar2, p_pro_code varchar2, p_format varchar2) return varchar2 as
v_code varchar2(50);
begin
v_code := nvl(p_code, (select max(ecoserv_code) from leaaddtype where leaadd_id = p_leaadd_id));
if v_code is not null and p_format = 'CN' then
return v_code || ' - ' || (select max(description) from ecoserv where ecoserv_code = v_code);
end if;
return v_code;
end;
function get_ecocost_code(p_code varchar2, p_leaadd_id number, p_article varchar2, p_obj1 varchar2, p_obj2 varchar2, p_obj3 varchar2, p_obj4 varchar2, p_pro_code varchar2, p_format varchar2) return varchar2 as
v_code varchar2(50);
begin
v_code := nvl(p_code, (select max(ecocost_code) from leaaddtype where leaadd_id = p_leaadd_id));
if v_code is not null and p_format = 'CN' then
return v_code || ' - ' || (select max(description) from ecocost where ecocost_code = v_code);
end if;
return v_code;
end;
end leacodes_util;
/
