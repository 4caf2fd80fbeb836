-- ISYFakt_body: the body of the package isy_fakt (its spec is ISYFakt_spec).
-- CheckValidLeaseData(contract): 'OK', or what the contract (lealease) lacks for invoicing, joined
--   with "; " in the words of Fakturering.CheckValidLeaseData: its type, status, invoice type,
--   payment term, rent start date (the invoice run stops with NOTINVOICEABLE2 and this text).
-- CheckValidInvoiceBase(contract): 'OK', or the invoices of the contract in the invoicing basis
--   (leaout) that were saved without a line (leaoutdet); checked after the basis is saved.
-- CheckValidInvoice(contract): 'OK', or what the contract's invoices in the basis lack for posting:
--   a customer (ecorep_id), a due date, a line.
-- Invoice(batch, batch ident, invoice, accounting period, accounting year, result out): posts an
--   invoice of the basis as Fakturering.InvoiceFromCode does: the invoice and its lines move to the
--   log (lealog, lealogdet) under the batch, with the run's date and user and the accounting
--   period and year; the single-invoice additions and subscriptions (leaseadd, leasesub with
--   enkeltfaktura E) of a posted invoice that is no credit are marked invoiced. With
--   InvoiceNotMoreThan45DaysInFuture set, an invoice due 45 days or more ahead stays. Result 'OK'.
create or replace package body isy_fakt as
function CheckValidLeaseData(p_lealease_id number) return varchar2 as
v_rtn varchar2(2000);
begin
v_rtn := (select case when nvl(length(lea_type), 0) = 0 then '; Kontraktstype er ikke satt' end || case when nvl(length(lea_status), 0) = 0 then '; Kontraktsstatus er ikke satt' end || case when nvl(length(leainv_type), 0) = 0 then '; Fakturatype er ikke satt' end || case when nvl(length(leafreq_type), 0) = 0 then '; Betalingstermin er ikke satt' end || case when rent_start_date is null then '; Startdato for leie er ikke satt' end from lealease where lealease_id = p_lealease_id);
if nvl(length(v_rtn), 0) = 0 then
return 'OK';
end if;
return substr(v_rtn, 3);
end;
function CheckValidInvoiceBase(p_lealease_id number) return varchar2 as
v_rtn varchar2(2000);
begin
v_rtn := (select group_concat(o.leaout_id order by o.leaout_id separator ', ') from leaout o where o.lealease_id = p_lealease_id and not exists (select 1 from leaoutdet d where d.leaout_id = o.leaout_id));
if nvl(length(v_rtn), 0) = 0 then
return 'OK';
end if;
return 'Fakturagrunnlag uten linjer: ' || v_rtn;
end;
function CheckValidInvoice(p_lealease_id number) return varchar2 as
v_rtn varchar2(2000);
begin
v_rtn := (select group_concat(case when o.ecorep_id is null then '; Kunde er ikke satt' end || case when o.date_due is null then '; Forfallsdato er ikke satt' end || case when not exists (select 1 from leaoutdet d where d.leaout_id = o.leaout_id) then '; Fakturagrunnlaget har ingen linjer' end separator '') from leaout o where o.lealease_id = p_lealease_id);
if nvl(length(v_rtn), 0) = 0 then
return 'OK';
end if;
return substr(v_rtn, 3);
end;
procedure Invoice(p_batch_id number, p_batch_ident varchar2, p_leaout_id number, p_accounting_period number, p_accounting_year number, p_result out varchar2) as
v_par varchar2(2000);
v_ant number(10);
begin
v_par := (select lower(max(parametervalue)) from jtparameters where parametername = 'InvoiceNotMoreThan45DaysInFuture');
v_ant := (select count(*) from leaout where leaout_id = p_leaout_id and (nvl(v_par, 'n') not in ('j', 'yes', 'true') or date_due is null or date_due < sysdate + 45));
if v_ant > 0 then
insert into lealog (batch_id, batch_ident, accounting_period, accounting_year, date_run, run_by, fsmodule, leaout_id, description, note, ecorep_id, repaddress_id, your_ref, our_ref, check_flag, check_id, check_date, lealease_id, errormessage, total_amount, inv_type, inv_period_from, inv_period_to, year, date_due, credit_flag, credit_leaout_id, correction_leaout_id, period, leafreq_type, correction_flag, date_due_override, lease_ident, period_text, created_by, created_date, ecocompany_code, gen_month, partly_invoiced, your_orderer, approved_flag, approved_by, approved_date, rejected_flag, rejected_by, rejected_date, approved_id, rejected_id, external_note, internal_note) select p_batch_id, p_batch_ident, nullif(p_accounting_period, 0), nullif(p_accounting_year, 0), sysdate, upper(substring_index(user(), '@', 1)), fsmodule, leaout_id, description, note, ecorep_id, repaddress_id, your_ref, our_ref, check_flag, check_id, check_date, lealease_id, errormessage, total_amount, inv_type, inv_period_from, inv_period_to, year, date_due, credit_flag, credit_leaout_id, correction_leaout_id, period, leafreq_type, correction_flag, date_due_override, lease_ident, period_text, created_by, created_date, ecocompany_code, gen_month, partly_invoiced, your_orderer, approved_flag, approved_by, approved_date, rejected_flag, rejected_by, rejected_date, approved_id, rejected_id, external_note, internal_note from leaout where leaout_id = p_leaout_id;
insert into lealogdet (leaout_id, probldrom_code, probldfloor_code, probldflat_code, proland_code, probld_code, proground_code, pro_code, date_from, date_to, det_amount_correction, det_amount, leasedet_type, leasedet_id, credit_ecoact_code, leaadd_id, property_cost_code, leaoutdet_id, incl_article, description, article, credit_ecoorg_code, credit_ecoserv_code, ecocost_code, prosj_ref, kostnadssted, note, credit_leaoutdet_id, lealease_id, add_description, area, building_cost_code, cost_month, cost_sq, cost_unit, cost_year, credit_invvat_code, credit_invvat_pct, date_due, debet_ecoact_code, debet_ecoorg_code, debet_ecoserv_code, debet_invvat_code, debet_invvat_pct, det_corr_description, detaildescription, leaconcept_code, num_units, objinf_id, periodrule, periods_number, periods_start, probldzone_code, correction_leaoutdet_id, inv_type, period, year, leaseadd_id, leasepro_id, leasesub_id) select leaout_id, probldrom_code, probldfloor_code, probldflat_code, proland_code, probld_code, proground_code, pro_code, date_from, date_to, det_amount_correction, det_amount, leasedet_type, leasedet_id, credit_ecoact_code, leaadd_id, property_cost_code, leaoutdet_id, incl_article, description, article, credit_ecoorg_code, credit_ecoserv_code, ecocost_code, prosj_ref, kostnadssted, note, credit_leaoutdet_id, lealease_id, add_description, area, building_cost_code, cost_month, cost_sq, cost_unit, cost_year, credit_invvat_code, credit_invvat_pct, date_due, debet_ecoact_code, debet_ecoorg_code, debet_ecoserv_code, debet_invvat_code, debet_invvat_pct, det_corr_description, detaildescription, leaconcept_code, num_units, objinf_id, periodrule, periods_number, periods_start, probldzone_code, correction_leaoutdet_id, inv_type, period, year, leaseadd_id, leasepro_id, leasesub_id from leaoutdet where leaout_id = p_leaout_id order by leaoutdet_id;
update leaseadd set fakturert = 'J', fakturert_av = upper(substring_index(user(), '@', 1)), fakturert_dato = sysdate where enkeltfaktura = 'E' and leaseadd_id in (select d.leasedet_id from leaoutdet d, leaout o where o.leaout_id = p_leaout_id and d.leaout_id = o.leaout_id and nvl(o.credit_flag, 0) <> -1 and d.leasedet_type = 'leaseadd');
update leasesub set fakturert = 'J', fakturert_av = upper(substring_index(user(), '@', 1)), fakturert_dato = sysdate where enkeltfaktura = 'E' and leasesub_id in (select d.leasedet_id from leaoutdet d, leaout o where o.leaout_id = p_leaout_id and d.leaout_id = o.leaout_id and nvl(o.credit_flag, 0) <> -1 and d.leasedet_type = 'leasesub');
delete from leaoutdet where leaout_id = p_leaout_id;
delete from leaout where leaout_id = p_leaout_id;
end if;
p_result := 'OK';
end;
end isy_fakt;
/
