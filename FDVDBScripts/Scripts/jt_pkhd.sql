-- jt_pkhd: the spec of the product's package jobt_dbpk, the functions that the program's SQL calls
-- (the package body is jt_pkbd). As the update job reads a package: it begins on the line
-- "create package <name> as" and ends on the line "end <name>;"; a line "/" follows each unit
-- (db/start.sh ends the unit there); no comment inside a unit. A query's value is assigned
-- (v := (select ...)), not selected into: the stand-in's ODBC driver cuts a unit into pieces at a
-- "select" that follows an "end if" or "end loop".
create package jobt_dbpk as
function is_number(p_text varchar2) return number;
function finnutstyrkode(p_objid number) return varchar2;
function finnokoperiode(p_dato date) return number;
function finnomradeobject(p_objid number, p_kodeplan varchar2, p_nivaaer number) return number;
function dok_priv_les(p_objectid number, p_avdeling varchar2, p_bruker varchar2) return number;
function dok_priv_skriv(p_objectid number, p_avdeling varchar2, p_bruker varchar2) return number;
function dok_priv_slett(p_objectid number, p_avdeling varchar2, p_bruker varchar2) return number;
function checkcondlimit(p_verdi number, p_grense number, p_type varchar2) return number;
procedure genmaltall_aostatus;
end jobt_dbpk;
/
