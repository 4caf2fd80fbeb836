-- jt_pkbd: the body of the package jobt_dbpk (its spec is jt_pkhd).
-- is_number(text): 1 when the text is a number as to_number reads it, else 0 (the next free
--   number of a code counts only codes whose digits are a number, HelpClasses.GetNextNumber).
-- finnutstyrkode(objid): the code (utstyr_k) of the equipment, shown before " {objid}".
-- finnokoperiode(date): the accounting period of the date by the parameter OKOPeriodType
--   (Tertial 1-3, Kvartal 1-4, Aar 1, else the month), as cFunctions.FindOkoPeriod counts it.
-- finnomradeobject(objid, code plan, levels): the area object of the equipment: the object itself
--   or its parent at the area level of the code plan (EBL: levels - 5, TFM: 3, else 1), as
--   cStartData sets AreaLevel.
-- dok_priv_les(document, department, user): 1 when the user may read the document: it has no
--   access rows (t268dok_tilgang), or a row for the user or the department whose right is not
--   "Ingen"; else 0.
-- dok_priv_skriv, dok_priv_slett (document, department, user): the same for changing (check-out) and
--   deleting: no access rows, or a row whose right is "Skriv" or "Slett" (changing), "Slett" (deleting).
--   All three ask dok_priv (the rights that count, none given: any but "Ingen").
-- checkcondlimit(last value, limit, 'N'|'O'): 1 when the value is past the lower ('N') or upper
--   ('O') limit of a condition, the limit itself included when the parameter
--   CondLimitTypeIncludeLike is J (as cFunctions.GetConditionNodeIcon); 0 without a value or limit.
-- genmaltall_aostatus: the key figures of type AOSTATUS (GenerateKPI runs the procedure that the type
--   names): the number of work orders of each status (status_k), made anew, and the time they were made.
create or replace package body jobt_dbpk as
procedure genmaltall_aostatus as
begin
delete from jtmaltall where mttype = 'AOSTATUS';
insert into jtmaltall (mttype, sortering, tilhorer, verdi_tall, verdi_tekst_no, verdi_tekst_en, verdi_tekst_se, verdi_tekst_de, verdi_tekst_es, verdi_tekst_fr) select 'AOSTATUS', row_number() over (order by nvl(status_k, '-')), 'AOSTATUS', count(*), nvl(status_k, '-'), nvl(status_k, '-'), nvl(status_k, '-'), nvl(status_k, '-'), nvl(status_k, '-'), nvl(status_k, '-') from t24jobb_historikk group by nvl(status_k, '-');
update jtmaltallstyper set gentime = sysdate where mttype = 'AOSTATUS';
end;
function is_number(p_text varchar2) return number as
begin
if p_text is not null and p_text regexp '^ *([+-]|)([0-9]+([.]|)[0-9]*|[.][0-9]+)([eE]([+-]|)[0-9]+|) *$' then
return 1;
end if;
return 0;
end;
function finnutstyrkode(p_objid number) return varchar2 as
v_kode varchar2(255);
begin
v_kode := (select max(utstyr_k) from utstyr where objid = p_objid);
return v_kode;
end;
function finnokoperiode(p_dato date) return number as
v_type varchar2(2000);
v_mnd number(2);
begin
if p_dato is null then
return null;
end if;
v_type := (select max(parametervalue) from jtparameters where upper(parametername) = 'OKOPERIODTYPE');
v_mnd := extract(month from p_dato);
if v_type = 'Tertial' then
return ceil(v_mnd / 4);
elsif v_type = 'Kvartal' then
return ceil(v_mnd / 3);
elsif v_type = 'Aar' then
return 1;
end if;
return v_mnd;
end;
function finnomradeobject(p_objid number, p_kodeplan varchar2, p_nivaaer number) return number as
v_omrnivaa number(3);
v_obj number(12);
v_nivaa number(3);
v_parent number(12);
begin
v_omrnivaa := 1;
if p_kodeplan = 'EBL' then
v_omrnivaa := p_nivaaer - 5;
elsif p_kodeplan = 'TFM' then
v_omrnivaa := 3;
end if;
v_obj := p_objid;
v_nivaa := (select max(nivaa) from utstyr where objid = v_obj);
v_parent := (select max(parent_objid) from utstyr where objid = v_obj);
while v_nivaa > v_omrnivaa and v_parent is not null and v_parent <> v_obj loop
v_obj := v_parent;
v_nivaa := (select max(nivaa) from utstyr where objid = v_obj);
v_parent := (select max(parent_objid) from utstyr where objid = v_obj);
end loop;
return v_obj;
end;
function dok_priv(p_objectid number, p_avdeling varchar2, p_bruker varchar2, p_rettigheter varchar2) return number as
v_ant number(10);
begin
v_ant := (select count(*) from t268dok_tilgang where objectid = p_objectid);
if v_ant = 0 then
return 1;
end if;
v_ant := (select count(*) from t268dok_tilgang where objectid = p_objectid and (upper(kode) = upper(p_bruker) or upper(kode) = upper(p_avdeling)) and nvl(rettighet, 'Ingen') <> 'Ingen' and (p_rettigheter is null or instr(p_rettigheter, rettighet) > 0));
if v_ant > 0 then
return 1;
end if;
return 0;
end;
function dok_priv_les(p_objectid number, p_avdeling varchar2, p_bruker varchar2) return number as
begin
return dok_priv(p_objectid, p_avdeling, p_bruker, null);
end;
function dok_priv_skriv(p_objectid number, p_avdeling varchar2, p_bruker varchar2) return number as
begin
return dok_priv(p_objectid, p_avdeling, p_bruker, 'Skriv,Slett');
end;
function dok_priv_slett(p_objectid number, p_avdeling varchar2, p_bruker varchar2) return number as
begin
return dok_priv(p_objectid, p_avdeling, p_bruker, 'Slett');
end;
function checkcondlimit(p_verdi number, p_grense number, p_type varchar2) return number as
v_like varchar2(2000);
begin
if p_verdi is null or p_grense is null then
return 0;
end if;
v_like := (select max(parametervalue) from jtparameters where upper(parametername) = 'CONDLIMITTYPEINCLUDELIKE');
if upper(p_type) = 'N' and (p_verdi < p_grense or (v_like = 'J' and p_verdi = p_grense)) then
return 1;
elsif upper(p_type) = 'O' and (p_verdi > p_grense or (v_like = 'J' and p_verdi = p_grense)) then
return 1;
end if;
return 0;
end;
end jobt_dbpk;
/
