-- db_functions: the product's own functions that the program's SQL calls (as the update job reads
-- a function: it begins on the line "create or replace function" and ends on the first line that
-- holds "end;"; a line "/" follows each, where db/start.sh ends it; no comment inside a function).
-- A query's value is assigned (v := (select ...)), not selected into: the stand-in's ODBC driver
-- cuts a unit into pieces at a "select" that follows an "end if" or "end loop".
-- get_acc_<area>_for_<level>: an area summed up from the level's parts that are not deleted
--   (delete_flag), shown beside the level's own value (acc_bta beside bta ...): a floor, a zone
--   (its rooms in proromzone) and a flat (its rooms' probldflat_code) sum their rooms' bta and nta;
--   a building sums its floors (a floor's own bta/nta/p_rom/s_rom, or else the sum of its rooms);
--   a property (pro) sums its buildings the same way, and their bya. ka = bta - nta and
--   bra = p_rom + s_rom, as the cards count them from the object's own values.
-- get_property_for_contract(lealease_id): the property of a rental contract: the first pro_code of
--   its objects (leasepro), given or through the building's or the land's pro_code.
create or replace function get_acc_bta_for_floor(p_probld_code varchar2, p_probldfloor_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(bta, 0)), 0) from probldrom where probld_code = p_probld_code and probldfloor_code = p_probldfloor_code and nvl(delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_nta_for_floor(p_probld_code varchar2, p_probldfloor_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(nta, 0)), 0) from probldrom where probld_code = p_probld_code and probldfloor_code = p_probldfloor_code and nvl(delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_ka_for_floor(p_probld_code varchar2, p_probldfloor_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := get_acc_bta_for_floor(p_probld_code, p_probldfloor_code) - get_acc_nta_for_floor(p_probld_code, p_probldfloor_code);
return v_sum;
end;
/
create or replace function get_acc_bta_for_zone(p_probld_code varchar2, p_probldzone_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(bta, 0)), 0) from probldrom r where r.probld_code = p_probld_code and nvl(r.delete_flag, 0) = 0 and exists (select 1 from proromzone z where z.probld_code = r.probld_code and z.probldrom_code = r.probldrom_code and z.probldzone_code = p_probldzone_code));
return v_sum;
end;
/
create or replace function get_acc_nta_for_zone(p_probld_code varchar2, p_probldzone_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(nta, 0)), 0) from probldrom r where r.probld_code = p_probld_code and nvl(r.delete_flag, 0) = 0 and exists (select 1 from proromzone z where z.probld_code = r.probld_code and z.probldrom_code = r.probldrom_code and z.probldzone_code = p_probldzone_code));
return v_sum;
end;
/
create or replace function get_acc_ka_for_zone(p_probld_code varchar2, p_probldzone_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := get_acc_bta_for_zone(p_probld_code, p_probldzone_code) - get_acc_nta_for_zone(p_probld_code, p_probldzone_code);
return v_sum;
end;
/
create or replace function get_acc_bta_for_flat(p_probld_code varchar2, p_probldflat_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(bta, 0)), 0) from probldrom where probld_code = p_probld_code and probldflat_code = p_probldflat_code and nvl(delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_nta_for_flat(p_probld_code varchar2, p_probldflat_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(nta, 0)), 0) from probldrom where probld_code = p_probld_code and probldflat_code = p_probldflat_code and nvl(delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_ka_for_flat(p_probld_code varchar2, p_probldflat_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := get_acc_bta_for_flat(p_probld_code, p_probldflat_code) - get_acc_nta_for_flat(p_probld_code, p_probldflat_code);
return v_sum;
end;
/
create or replace function get_acc_bta_for_building(p_probld_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(f.bta, get_acc_bta_for_floor(f.probld_code, f.probldfloor_code))), 0) from probldfloor f where f.probld_code = p_probld_code and nvl(f.delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_nta_for_building(p_probld_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(f.nta, get_acc_nta_for_floor(f.probld_code, f.probldfloor_code))), 0) from probldfloor f where f.probld_code = p_probld_code and nvl(f.delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_p_rom_for_building(p_probld_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(f.p_rom, 0)), 0) from probldfloor f where f.probld_code = p_probld_code and nvl(f.delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_s_rom_for_building(p_probld_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(f.s_rom, 0)), 0) from probldfloor f where f.probld_code = p_probld_code and nvl(f.delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_ka_for_building(p_probld_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := get_acc_bta_for_building(p_probld_code) - get_acc_nta_for_building(p_probld_code);
return v_sum;
end;
/
create or replace function get_acc_bra_for_building(p_probld_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := get_acc_p_rom_for_building(p_probld_code) + get_acc_s_rom_for_building(p_probld_code);
return v_sum;
end;
/
create or replace function get_acc_bta_for_property(p_pro_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(b.bta, get_acc_bta_for_building(b.probld_code))), 0) from probld b where b.pro_code = p_pro_code and nvl(b.delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_nta_for_property(p_pro_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(b.nta, get_acc_nta_for_building(b.probld_code))), 0) from probld b where b.pro_code = p_pro_code and nvl(b.delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_p_rom_for_property(p_pro_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(b.p_rom, get_acc_p_rom_for_building(b.probld_code))), 0) from probld b where b.pro_code = p_pro_code and nvl(b.delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_s_rom_for_property(p_pro_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(b.s_rom, get_acc_s_rom_for_building(b.probld_code))), 0) from probld b where b.pro_code = p_pro_code and nvl(b.delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_bya_for_property(p_pro_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := (select nvl(sum(nvl(b.bya, 0)), 0) from probld b where b.pro_code = p_pro_code and nvl(b.delete_flag, 0) = 0);
return v_sum;
end;
/
create or replace function get_acc_ka_for_property(p_pro_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := get_acc_bta_for_property(p_pro_code) - get_acc_nta_for_property(p_pro_code);
return v_sum;
end;
/
create or replace function get_acc_bra_for_property(p_pro_code varchar2) return number as
v_sum number(15,2);
begin
v_sum := get_acc_p_rom_for_property(p_pro_code) + get_acc_s_rom_for_property(p_pro_code);
return v_sum;
end;
/
create or replace function get_property_for_contract(p_lealease_id number) return varchar2 as
v_pro_code varchar2(50);
begin
v_pro_code := (select min(nvl(lp.pro_code, nvl((select b.pro_code from probld b where b.probld_code = lp.probld_code), (select l.pro_code from proland l where l.proland_code = lp.proland_code)))) from leasepro lp where lp.lealease_id = p_lealease_id);
return v_pro_code;
end;
/
-- leaout_has_accrual / lealog_has_accrual (leaout_id): the invoice list's Periodisert: 1 when a line
--   of the invoice (leaoutdet in the invoicing basis, lealogdet posted) is to be periodised (its
--   periodrule, from its cost type, is J, as InvoiceLine reads it), else 0.
-- leaout_has_accrual_override / lealog_has_accrual_override (leaout_id): Periodisering overstyrt: 1
--   when a line's periodisation was given by hand (its periods_start or periods_number, which the
--   invoice view edits and the invoice run leaves empty), else 0.
-- get_invoice_state(leaout_id, lealease_id): the invoice list's colour (InvoiceLegend): 1 the
--   invoice holds an error (errormessage), 2 its total deviates from the contract's last posted
--   invoice that is no credit, 3 a rent regulation of the contract falls in its period
--   (rent_update_approval.next_rent_update_date), else 0.
create or replace function leaout_has_accrual(p_leaout_id number) return number as
v_ant number(10);
begin
v_ant := (select count(*) from leaoutdet where leaout_id = p_leaout_id and periodrule = 'J');
if v_ant > 0 then
return 1;
end if;
return 0;
end;
/
create or replace function leaout_has_accrual_override(p_leaout_id number) return number as
v_ant number(10);
begin
v_ant := (select count(*) from leaoutdet where leaout_id = p_leaout_id and (periods_start is not null or periods_number is not null));
if v_ant > 0 then
return 1;
end if;
return 0;
end;
/
create or replace function lealog_has_accrual(p_leaout_id number) return number as
v_ant number(10);
begin
v_ant := (select count(*) from lealogdet where leaout_id = p_leaout_id and periodrule = 'J');
if v_ant > 0 then
return 1;
end if;
return 0;
end;
/
create or replace function lealog_has_accrual_override(p_leaout_id number) return number as
v_ant number(10);
begin
v_ant := (select count(*) from lealogdet where leaout_id = p_leaout_id and (periods_start is not null or periods_number is not null));
if v_ant > 0 then
return 1;
end if;
return 0;
end;
/
create or replace function get_invoice_state(p_leaout_id number, p_lealease_id number) return number as
v_state number(2);
begin
select case when o.errormessage is not null then 1 when exists (select 1 from lealog g where g.leaout_id = (select max(h.leaout_id) from lealog h where h.lealease_id = p_lealease_id and nvl(h.credit_flag, 0) = 0) and g.total_amount <> o.total_amount) then 2 when exists (select 1 from rent_update_approval r where r.lealease_id = p_lealease_id and r.next_rent_update_date between o.inv_period_from and o.inv_period_to) then 3 else 0 end into v_state from leaout o where o.leaout_id = p_leaout_id;
return v_state;
end;
/
-- get_last_invoiced_period(lealease_id): the contract list's last_invoiced_period: the year and
--   period text of the contract's latest posted invoice (lealog) that is no credit, by its period's
--   end (the greatest such text when two end the same day).
-- sum_rent_contract(lealease_id): the contract list's yearly_rent: the yearly rent of the contract's
--   objects (leasepro) still running (no end date or one after today), each as the contract's object
--   list counts it (calculated_cost_year: price per unit times area, else the month's rent times
--   12, else the year's).
-- get_settlement_account / get_admin_account(ecoact_code, 0): the accounts on which the property and
--   contract settlement (RentalModule's SettlementDatabaseHandler) settles a cost account and charges its
--   administration surcharge. Nothing in the code or the scripts maps one account to another, so a
--   cost is settled and charged on its own account.
create or replace function get_last_invoiced_period(p_lealease_id number) return varchar2 as
v_periode varchar2(255);
begin
v_periode := (select max(g.year || ' ' || g.period_text) from lealog g where g.lealease_id = p_lealease_id and nvl(g.credit_flag, 0) <> -1 and g.inv_period_to = (select max(h.inv_period_to) from lealog h where h.lealease_id = p_lealease_id and nvl(h.credit_flag, 0) <> -1));
return v_periode;
end;
/
create or replace function sum_rent_contract(p_lealease_id number) return number as
v_sum number;
begin
v_sum := (select sum(case when cost_sq is not null and area is not null then cost_sq * area when cost_month is not null then cost_month * 12 else cost_year end) from leasepro where lealease_id = p_lealease_id and (date_to is null or date_to > sysdate));
return v_sum;
end;
/
create or replace function get_settlement_account(p_ecoact_code varchar2, p_level number) return varchar2 as
begin
return p_ecoact_code;
end;
/
create or replace function get_admin_account(p_ecoact_code varchar2, p_level number) return varchar2 as
begin
return p_ecoact_code;
end;
/
-- The roles that read the properties (their grants on pro, isy_roller_tabeller's) may execute the
-- property list's functions above (the update job's ExecuteGrants and db/start.sh give them).
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_S', 'GET_ACC_BTA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_S', 'GET_ACC_NTA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_S', 'GET_ACC_BYA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_S', 'GET_ACC_P_ROM_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_S', 'GET_ACC_S_ROM_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_S', 'GET_ACC_KA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_S', 'GET_ACC_BRA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_IU', 'GET_ACC_BTA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_IU', 'GET_ACC_NTA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_IU', 'GET_ACC_BYA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_IU', 'GET_ACC_P_ROM_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_IU', 'GET_ACC_S_ROM_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_IU', 'GET_ACC_KA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_IU', 'GET_ACC_BRA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_D', 'GET_ACC_BTA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_D', 'GET_ACC_NTA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_D', 'GET_ACC_BYA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_D', 'GET_ACC_P_ROM_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_D', 'GET_ACC_S_ROM_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_D', 'GET_ACC_KA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_TAB_UTSTYR_D', 'GET_ACC_BRA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_INNSYN', 'GET_ACC_BTA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_INNSYN', 'GET_ACC_NTA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_INNSYN', 'GET_ACC_BYA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_INNSYN', 'GET_ACC_P_ROM_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_INNSYN', 'GET_ACC_S_ROM_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_INNSYN', 'GET_ACC_KA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_INNSYN', 'GET_ACC_BRA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_SUPER_ADM', 'GET_ACC_BTA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_SUPER_ADM', 'GET_ACC_NTA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_SUPER_ADM', 'GET_ACC_BYA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_SUPER_ADM', 'GET_ACC_P_ROM_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_SUPER_ADM', 'GET_ACC_S_ROM_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_SUPER_ADM', 'GET_ACC_KA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, standard) values ('JT_SUPER_ADM', 'GET_ACC_BRA_FOR_PROPERTY', 'NULL', 'EXECUTE', 'J');
/
