-- ISYHelpFunctions_body: the body of the package isy_util (its spec is ISYHelpFunctions_spec).
-- styring_navn(job spec, status, spec code, control type, how many, interval, circumstance, job):
--   the work-order lists' dsp_styringstype, the text of what controls the job, as
--   cFunctions.WorkOrderControlType (FDVLib, JTLib) gives it for the same columns: unless the
--   status is F or B, the job's work order (t24jobb_historikk by the job's objectid) gives the spec
--   code, its order mark (bestilling) and its spec's control type, count and interval; called with
--   no job (the spec list gives the spec's objectid alone), the job spec (t29jobb_spesifikasjon by
--   the first argument) gives the values not given. The control type's text (1 CALENDAR, 2 COUNTER,
--   3 METER, 4 OMST, 5 ONETIMEJOB, 6 MULTI, 7 CONDCONTROL, 8 CORRCONTROL, else NOTYPE), or the spec
--   code's (++ ONETIMEJOB, or ONETIMEJOBBEST when ordered (B); +++ and +++TASK EXEC_WORK; ++++
--   JOBBPAKKE; ** DEFJOB; §* CA_DEF; §? CA_NC); a calendar job adds " - <count>" and
--   " <interval>" (AAR YEAR, MND MONTH(S), UKE WEEK(S), DAG DAY(S)). The texts are programtekster
--   rows in the language (t11bruker.sprak) of the session's user, Norwegian by default, as
--   cJTApplicationText reads them. The circumstance is not used, as WorkOrderControlType uses none.
-- getleasepayers(contract) / getleaseparts(contract): the contract's (lealease) list columns betalere
--   and kontraktsparter: the names (ecorep) of its parties (leaserep) that pay (pay_flag -1) or that
--   are parties to the contract (contract_flag -1), in name order, joined with ", ".
create or replace package body isy_util as
function tekst(p_kode varchar2) return varchar2 as
v_sprak varchar2(30);
v_tekst varchar2(2000);
begin
v_sprak := (select max(sprak) from t11bruker where upper(brukerid) = upper(substring_index(user(), '@', 1)));
v_tekst := (select max(case v_sprak when 'English' then tekst_en when 'Svenska' then tekst_se when 'Deutsch' then tekst_de when 'Espanol' then tekst_es when 'Francais' then tekst_fr else tekst_no end) from programtekster where kode = p_kode);
return v_tekst;
end;
function styring_navn(p_js_objectid number, p_status_k varchar2, p_jobbspes_k varchar2, p_styringstype varchar2, p_tidant_forf number, p_hvatid_forf varchar2, p_omstendig_k1 varchar2, p_objectid number) return varchar2 as
v_jobbspes varchar2(50);
v_styr varchar2(50);
v_tidant number;
v_hvatid varchar2(255);
v_best varchar2(100);
v_ant number(10);
v_tekst varchar2(2000);
begin
v_jobbspes := p_jobbspes_k;
v_styr := p_styringstype;
v_tidant := p_tidant_forf;
v_hvatid := p_hvatid_forf;
v_best := 'J';
if p_status_k is null or p_status_k not in ('F', 'B') then
v_ant := (select count(*) from t24jobb_historikk where objectid = p_objectid);
if v_ant > 0 then
v_jobbspes := (select max(jobbspes_k) from t24jobb_historikk where objectid = p_objectid);
v_best := (select max(bestilling) from t24jobb_historikk where objectid = p_objectid);
v_styr := (select max(js.styringstype) from t24jobb_historikk jh, t29jobb_spesifikasjon js where jh.objectid = p_objectid and js.objectid = jh.js_objectid);
v_tidant := (select max(js.tidant_forf) from t24jobb_historikk jh, t29jobb_spesifikasjon js where jh.objectid = p_objectid and js.objectid = jh.js_objectid);
v_hvatid := (select max(js.hvatid_forf) from t24jobb_historikk jh, t29jobb_spesifikasjon js where jh.objectid = p_objectid and js.objectid = jh.js_objectid);
end if;
end if;
if p_objectid is null and p_js_objectid is not null then
v_styr := nvl(v_styr, (select max(styringstype) from t29jobb_spesifikasjon where objectid = p_js_objectid));
v_tidant := nvl(v_tidant, (select max(tidant_forf) from t29jobb_spesifikasjon where objectid = p_js_objectid));
v_hvatid := nvl(v_hvatid, (select max(hvatid_forf) from t29jobb_spesifikasjon where objectid = p_js_objectid));
end if;
v_tekst := tekst(case v_styr when '1' then 'CALENDAR' when '2' then 'COUNTER' when '3' then 'METER' when '4' then 'OMST' when '5' then 'ONETIMEJOB' when '6' then 'MULTI' when '7' then 'CONDCONTROL' when '8' then 'CORRCONTROL' else 'NOTYPE' end);
if v_jobbspes = '++' then
v_tekst := tekst(case when v_best = 'B' then 'ONETIMEJOBBEST' else 'ONETIMEJOB' end);
elsif v_jobbspes in ('+++', '+++TASK') then
v_tekst := tekst('EXEC_WORK');
elsif v_jobbspes = '++++' then
v_tekst := tekst('JOBBPAKKE');
elsif v_jobbspes = '**' then
v_tekst := tekst('DEFJOB');
elsif v_jobbspes = '§*' then
v_tekst := tekst('CA_DEF');
elsif v_jobbspes = '§?' then
v_tekst := tekst('CA_NC');
end if;
if v_styr = '1' then
if v_tidant is not null then
v_tekst := v_tekst || ' - ' || v_tidant;
end if;
if v_hvatid is not null then
v_tekst := v_tekst || ' ' || tekst(case v_hvatid when 'AAR' then 'YEAR' when 'MND' then case when v_tidant = 1 then 'MONTH' else 'MONTHS' end when 'UKE' then case when v_tidant = 1 then 'WEEK' else 'WEEKS' end when 'DAG' then case when v_tidant = 1 then 'DAY' else 'DAYS' end end);
end if;
end if;
return v_tekst;
end;
function getleasepayers(p_lealease_id number) return varchar2 as
v_navn varchar2(4000);
begin
v_navn := (select group_concat(e.name order by e.name separator ', ') from leaserep r, ecorep e where r.lealease_id = p_lealease_id and r.pay_flag = -1 and e.ecorep_id = r.ecorep_id);
return v_navn;
end;
function getleaseparts(p_lealease_id number) return varchar2 as
v_navn varchar2(4000);
begin
v_navn := (select group_concat(e.name order by e.name separator ', ') from leaserep r, ecorep e where r.lealease_id = p_lealease_id and r.contract_flag = -1 and e.ecorep_id = r.ecorep_id);
return v_navn;
end;
end isy_util;
/
