-- jt_views: the views the code selects from, over the tables of the other scripts (this script
-- runs after them). Oracle's catalogue views and isyfdvtabpkfields stay in db/schema.sql.
-- The columns of each table as Oracle's user_tab_columns gives them (table_name in capitals,
-- column_name in small letters as isyfdvtabpkfields, the Oracle type names VARCHAR2, NUMBER,
-- DATE, BLOB, CLOB), which HelpClasses, the job plan generation, the search and the change logs
-- read.
CREATE OR REPLACE VIEW isyfdvtabcolumns AS
  SELECT UPPER(c.table_name) AS table_name, LOWER(c.column_name) AS column_name,
    CASE c.data_type WHEN 'varchar' THEN 'VARCHAR2' WHEN 'char' THEN 'CHAR'
      WHEN 'datetime' THEN 'DATE' WHEN 'date' THEN 'DATE' WHEN 'timestamp' THEN 'DATE'
      WHEN 'longblob' THEN 'BLOB' WHEN 'blob' THEN 'BLOB' WHEN 'mediumblob' THEN 'BLOB'
      WHEN 'longtext' THEN 'CLOB' WHEN 'text' THEN 'CLOB' WHEN 'mediumtext' THEN 'CLOB'
      WHEN 'decimal' THEN 'NUMBER' WHEN 'double' THEN 'NUMBER' WHEN 'float' THEN 'NUMBER'
      WHEN 'int' THEN 'NUMBER' WHEN 'bigint' THEN 'NUMBER' WHEN 'smallint' THEN 'NUMBER' WHEN 'tinyint' THEN 'NUMBER'
      ELSE UPPER(c.data_type) END AS data_type,
    CASE WHEN c.data_type IN ('varchar', 'char') THEN c.character_maximum_length
      WHEN c.data_type IN ('datetime', 'date', 'timestamp') THEN 7
      WHEN c.data_type LIKE '%blob' OR c.data_type LIKE '%text' THEN 4000
      ELSE 22 END AS data_length,
    CASE WHEN c.data_type = 'decimal' THEN c.numeric_precision END AS data_precision,
    CASE WHEN c.data_type = 'decimal' THEN c.numeric_scale END AS data_scale,
    CASE c.is_nullable WHEN 'YES' THEN 'Y' ELSE 'N' END AS nullable,
    c.ordinal_position AS column_id,
    CASE WHEN c.column_default = 'NULL' THEN NULL ELSE c.column_default END AS data_default
  FROM information_schema.columns c
  WHERE c.table_schema = DATABASE();
-- The program's tables and the rights granted on them (LogAdmin, Tabell_rettigheter_skjema): views
-- over the database's own catalogue, table names in capitals as Oracle gives them.
CREATE OR REPLACE VIEW isyfdvtables AS SELECT UPPER(table_name) AS table_name FROM information_schema.tables WHERE table_schema = DATABASE() AND table_type = 'BASE TABLE';
CREATE OR REPLACE VIEW isyfdvtabprivs AS SELECT UPPER(table_name) AS table_name, UPPER(grantee) AS grantee, privilege_type AS privilege FROM information_schema.table_privileges WHERE table_schema = DATABASE();
-- The job plan generation's dates (jobbplandatoer, written by GenJobbPlan and Generation) as
-- rows of t100jobbplan: the job specifications' dates (jobbtype JS; due F or calculated B, system
-- status B, as GenJobbPlan gives its own rows) and the work orders' (the generators write them as JS
-- too, without dates: the order's own planned date and deadline).
-- SaveDates copies the columns that the view and t100jobbplan share; jobbplan_view_t and
-- jobbplan_view_jt are the names WELDEBEX's GenJobbPlan reads.
CREATE OR REPLACE VIEW jobbplan_view AS
  SELECT d.objectid AS objectid, d.objectid AS js_objectid, s.objid, 'JS' AS kategori, s.jobbspes_k,
    s.ovskrift AS jobbnavn, s.ovskrift AS overskrift, s.jobbkat_k, s.utf_avd, s.ansv_utf, s.ansv_utforelse,
    s.ansvarlig_person AS ansvarlig, s.arsak_k, s.omstendig_k1, s.styringstype, s.hvatid_forf, s.tidant_forf,
    s.aktivitetstype, s.altjobb_k, s.prioritet, s.prosjekt_k, s.konto, s.kontoansvarlig, s.kostnadssted,
    s.sikkerhet_k, s.egenskap1, s.egenskap2, s.egenskap3, s.egenskap4, CASE WHEN d.forfdato < SYSDATE THEN 'F' ELSE 'B' END AS status_k, 'B' AS systemstatus,
    d.lopenr AS js_teller, d.forfdato, d.varighet, d.styring, d.ferdig_dato, d.frist_ferdig_dato, d.allday,
    d.restype, d.labelid, d.statusid, d.resourceid, d.reminderinfo,
    u.kategori AS uts_kategori, u.navn AS uts_navn, u.driftsmerk,
    u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10,
    u.k1_n, u.k2_n, u.k3_n, u.k4_n, u.k5_n, u.k6_n, u.k7_n, u.k8_n, u.k9_n, u.k10_n,
    s.pro_code, s.probld_code, s.probldfloor_code, s.probldrom_code, s.probldflat_code, s.proground_code, s.proland_code
  FROM jobbplandatoer d INNER JOIN t29jobb_spesifikasjon s ON s.objectid = d.objectid
    LEFT OUTER JOIN utstyr u ON u.objid = s.objid
  WHERE d.jobbtype = 'JS';
CREATE OR REPLACE VIEW jobbplan_view_j AS
  SELECT d.objectid AS objectid, j.js_objectid, j.objid, 'J' AS kategori, j.jobbspes_k,
    j.navn AS jobbnavn, j.navn AS overskrift, j.jobbkat_k, j.utf_avd, j.ansv_utf, j.ansvarlig, j.arsak_k,
    j.omstendig_k AS omstendig_k1, j.bestilling, j.jobbordre, j.status_k, j.systemstatus,
    d.lopenr AS js_teller, j.plan_dato AS forfdato, d.varighet, d.styring, d.ferdig_dato, j.frist_ferdig_dato, d.allday,
    d.restype, d.labelid, d.statusid, d.resourceid, d.reminderinfo,
    u.kategori AS uts_kategori, u.navn AS uts_navn, u.driftsmerk,
    u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10,
    u.k1_n, u.k2_n, u.k3_n, u.k4_n, u.k5_n, u.k6_n, u.k7_n, u.k8_n, u.k9_n, u.k10_n
  FROM jobbplandatoer d INNER JOIN t24jobb_historikk j ON j.objectid = d.objectid
    LEFT OUTER JOIN utstyr u ON u.objid = j.objid;
CREATE OR REPLACE VIEW jobbplan_view_t AS SELECT * FROM jobbplan_view;
CREATE OR REPLACE VIEW jobbplan_view_jt AS SELECT * FROM jobbplan_view_j;
-- The RCM analyses: the highest risk of an analysis, its latest revision, and the number of job
-- specifications made from each of its maintenance actions.
CREATE OR REPLACE VIEW highest_risk AS
  SELECT analyse_id AS r_analyse_id, MAX(risiko) AS risiko FROM t166rcm_risiko GROUP BY analyse_id;
CREATE OR REPLACE VIEW highest_rev AS
  SELECT analyse_id AS org_analyse_id, MAX(revisjon) AS max_revisjon FROM rcm_revisjoner GROUP BY analyse_id;
CREATE OR REPLACE VIEW noofjs_analyse AS
  SELECT analyse_id AS r_analyse_id, vedltilt_id AS r_vedltilt_id, COUNT(*) AS antall FROM t168rcm_jobb GROUP BY analyse_id, vedltilt_id;
-- The costs of a work order (its resources, t135ressurser: estimated and used) or of a job
-- specification (its planned resources, t186ant_js_ressurser), and the hours the work orders'
-- people used (restype P).
CREATE OR REPLACE VIEW costs_job AS
  SELECT objectid, NVL(antall_est, 0) * NVL(pris, 0) AS kostnad, NVL(antall, 0) * NVL(pris, 0) AS kostnad_brukt FROM t135ressurser
  UNION ALL
  SELECT objectid, NVL(antall, 0) * NVL(pris, 0) AS kostnad, 0 AS kostnad_brukt FROM t186ant_js_ressurser;
CREATE OR REPLACE VIEW noofhoursjob_exec AS
  SELECT objectid, NVL(timer, antall) AS antall FROM t135ressurser WHERE restype = 'P';
-- The spare parts used on work orders (resources of type R, status used) and planned for them.
CREATE OR REPLACE VIEW resdelbruk_brukt AS
  SELECT r.objectid, j.kategori, j.status_k, r.dato, r.antall, r.kode AS resdel_k, r.lager AS reslager_k
  FROM t135ressurser r INNER JOIN t24jobb_historikk j ON j.objectid = r.objectid
  WHERE r.restype = 'R' AND NVL(r.antall, 0) <> 0;
CREATE OR REPLACE VIEW resdelbruk_planlagt AS
  SELECT r.objectid, j.kategori, j.status_k, NVL(j.plan_dato, j.forf_dato) AS dato, r.antall_est AS antall, r.kode AS resdel_k, r.lager AS reslager_k
  FROM t135ressurser r INNER JOIN t24jobb_historikk j ON j.objectid = r.objectid
  WHERE r.restype = 'R' AND NVL(j.systemstatus, ' ') <> 'L' AND NVL(r.antall_est, 0) <> 0;
-- An equipment's codes k1..k10 with the names of its levels (kN_name) and the names of the
-- property objects it stands in (ISYParentObject, the defect and work order lists), and the
-- table the WELDEBEX job plan generation fills from it.
CREATE OR REPLACE VIEW v_anlegg_navn_k1_10 AS
  SELECT u.objid, u.parent_objid, u.kategori, u.navn, u.driftsmerk, u.objgrp_code, u.objgrp_type,
    u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10,
    u.k1_n AS k1_name, u.k2_n AS k2_name, u.k3_n AS k3_name, u.k4_n AS k4_name, u.k5_n AS k5_name,
    u.k6_n AS k6_name, u.k7_n AS k7_name, u.k8_n AS k8_name, u.k9_n AS k9_name, u.k10_n AS k10_name,
    u.k1_n, u.k2_n, u.k3_n, u.k4_n, u.k5_n, u.k6_n, u.k7_n, u.k8_n, u.k9_n, u.k10_n,
    TRIM(TRAILING '.' FROM REGEXP_REPLACE(u.k1 || '.' || u.k2 || '.' || u.k3 || '.' || u.k4 || '.' || u.k5 || '.' || u.k6 || '.' || u.k7 || '.' || u.k8 || '.' || u.k9 || '.' || u.k10, '[.]{2,}', '.')) AS funk_sted,
    u.pro_code, (SELECT p.name FROM pro p WHERE p.pro_code = u.pro_code) AS pro_name,
    u.probld_code, (SELECT b.name FROM probld b WHERE b.probld_code = u.probld_code) AS probld_name,
    u.probldfloor_code, (SELECT f.description FROM probldfloor f WHERE f.probld_code = u.probld_code AND f.probldfloor_code = u.probldfloor_code) AS probldfloor_name,
    u.probldrom_code, (SELECT r.description FROM probldrom r WHERE r.probld_code = u.probld_code AND r.probldrom_code = u.probldrom_code) AS probldrom_name,
    u.probldflat_code, (SELECT l.name FROM probldflat l WHERE l.probld_code = u.probld_code AND l.probldflat_code = u.probldflat_code) AS probldflat_name,
    u.probldzone_code, (SELECT z.description FROM probldzone z WHERE z.probld_code = u.probld_code AND z.probldzone_code = u.probldzone_code) AS probldzone_name,
    u.proground_code, (SELECT g.name FROM proground g WHERE g.proground_code = u.proground_code) AS proground_name,
    u.proland_code, (SELECT a.description FROM proland a WHERE a.proland_code = u.proland_code) AS proland_name
  FROM utstyr u;
CREATE TABLE t_anlegg_navn_k1_10 AS SELECT * FROM v_anlegg_navn_k1_10 WHERE 1 = 2;
-- The program's texts in their languages (the admin lists ALLETEKSTER, ENGELSK and SVENSK).
CREATE OR REPLACE VIEW alletekster AS
  SELECT kode, isytype, tekst_no AS norwegian, tekst_en AS english, tekst_se AS swedish,
    tekst_de AS german, tekst_es AS spanish, tekst_fr AS french
  FROM programtekster;
