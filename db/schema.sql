-- What Oracle has built in and the database stand-in lacks: MariaDB in sql_mode ORACLE takes the
-- code's Oracle SQL (||, NVL, DECODE, sysdate, seq.nextval, dual, rownum,
-- VARCHAR2/NUMBER/DATE/BLOB) as it stands; the tables, sequences and views are the update job's
-- scripts (FDVDBScripts/Scripts). Loaded by db/start.sh into the program's database;
-- every statement can run again.
SET sql_mode = 'ORACLE';

DELIMITER $$

-- Oracle's TO_DATE(text, format), missing from MariaDB 10.11: the format's Oracle elements
-- become STR_TO_DATE's, e.g. 'dd.mm.yyyy hh24:mi:ss' -> '%d.%m.%Y %H:%i:%s'.
CREATE OR REPLACE FUNCTION to_date(p_text VARCHAR2, p_format VARCHAR2) RETURN DATE
AS
BEGIN
  RETURN STR_TO_DATE(p_text,
    REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(
      UPPER(p_format),
      'YYYY', '%Y'), 'RR', '%y'), 'YY', '%y'), 'HH24', '%H'), 'HH12', '%h'), 'HH', '%h'),
      'MI', '%i'), 'SS', '%s'), 'MON', '%b'), 'MM', '%m'), 'DD', '%d'));
END;
$$

-- Oracle's TO_NUMBER(text), missing from MariaDB 10.11 (the document references are counted with it).
CREATE OR REPLACE FUNCTION to_number(p_text VARCHAR2) RETURN DOUBLE DETERMINISTIC
AS
BEGIN
  RETURN CAST(p_text AS DOUBLE);
END;
$$

-- Oracle's TRUNC(date), missing from MariaDB 10.11: the date at midnight.
CREATE OR REPLACE FUNCTION trunc(p_date DATE) RETURN DATE
AS
BEGIN
  RETURN DATE(p_date);
END;
$$

-- Oracle's DBMS_LOB.GETLENGTH, as the code reads BLOBs (where dbms_lob.getlength(x) > 0).
CREATE OR REPLACE PACKAGE dbms_lob AS
  FUNCTION getlength(p_lob BLOB) RETURN NUMBER;
END;
$$
CREATE OR REPLACE PACKAGE BODY dbms_lob AS
  FUNCTION getlength(p_lob BLOB) RETURN NUMBER AS
  BEGIN
    RETURN OCTET_LENGTH(p_lob);
  END;
END;
$$

DELIMITER ;

-- Oracle's own, which every user may call: the program's users (JT_HJELP, which each has) execute them.
GRANT EXECUTE ON FUNCTION to_date TO JT_HJELP;
GRANT EXECUTE ON FUNCTION to_number TO JT_HJELP;
GRANT EXECUTE ON FUNCTION trunc TO JT_HJELP;
GRANT EXECUTE ON PACKAGE BODY dbms_lob TO JT_HJELP;

-- The primary keys of the tables (table_name in capitals, column_name in small letters, in key
-- order), which the HelpClasses' InsertIntoTable/UpdateTable/DeleteFromTable read when the
-- DataTable has none.
CREATE OR REPLACE VIEW isyfdvtabpkfields AS
  SELECT UPPER(table_name) AS table_name, LOWER(column_name) AS column_name, ordinal_position AS position
  FROM information_schema.key_column_usage
  WHERE table_schema = DATABASE() AND constraint_name = 'PRIMARY';

-- Oracle's catalogue views that the admin windows read (cUserForm, cUser, cISYCodeForm,
-- cJTGenerateScript, both start data classes), over the server's own catalogue with the names in
-- capitals as Oracle gives them. They run with the rights of their creator (db/start.sh's root),
-- so the program's user reads them without rights on the server's mysql tables.
CREATE OR REPLACE VIEW dba_tables AS
  SELECT o.owner, UPPER(t.table_name) AS table_name
  FROM information_schema.tables t, (SELECT DISTINCT UPPER(user) AS owner FROM mysql.db WHERE db = DATABASE() AND grant_priv = 'Y') o
  WHERE t.table_schema = DATABASE() AND t.table_type = 'BASE TABLE';
CREATE OR REPLACE VIEW dba_users AS
  SELECT DISTINCT UPPER(user) AS username, 'USERS' AS default_tablespace, 'TEMP' AS temporary_tablespace FROM mysql.user WHERE is_role = 'N';
CREATE OR REPLACE VIEW sys.dba_users AS
  SELECT DISTINCT UPPER(user) AS username, 'USERS' AS default_tablespace, 'TEMP' AS temporary_tablespace FROM mysql.user WHERE is_role = 'N';
GRANT SELECT ON sys.dba_users TO 'dravoria'@'localhost', 'DRAVORIA'@'localhost';
CREATE OR REPLACE VIEW dba_role_privs AS
  SELECT DISTINCT UPPER(m.user) AS grantee, UPPER(m.role) AS granted_role,
    CASE m.admin_option WHEN 'Y' THEN 'YES' ELSE 'NO' END AS admin_option,
    CASE WHEN EXISTS (SELECT 1 FROM mysql.user u WHERE u.user = m.user AND u.default_role = m.role) THEN 'YES' ELSE 'NO' END AS default_role
  FROM mysql.roles_mapping m
  -- (A user's role of its own name, which db/start.sh's grant_create_session makes, holds its roles.)
  WHERE m.role <> m.user;
CREATE OR REPLACE VIEW dba_tab_privs AS
  SELECT DISTINCT UPPER(t.user) AS grantee, UPPER(t.db) AS owner, UPPER(t.table_name) AS table_name, UPPER(p.privilege) AS privilege,
    UPPER(SUBSTRING_INDEX(t.grantor, '@', 1)) AS grantor, CASE WHEN FIND_IN_SET('Grant', t.table_priv) > 0 THEN 'YES' ELSE 'NO' END AS grantable
  FROM mysql.tables_priv t,
    (SELECT 'Select' AS privilege FROM dual UNION ALL SELECT 'Insert' FROM dual UNION ALL SELECT 'Update' FROM dual UNION ALL SELECT 'Delete' FROM dual) p
  WHERE t.db = DATABASE() AND FIND_IN_SET(p.privilege, t.table_priv) > 0;
CREATE OR REPLACE VIEW v$instance AS
  SELECT LOWER(variable_value) AS host_name, DATABASE() AS instance_name, VERSION() AS version
  FROM information_schema.global_variables WHERE variable_name = 'HOSTNAME';
-- The scheduled jobs (Oracle's DBMS_JOB) that the database jobs' form (cDBJobs) reads: the
-- stand-in has no such scheduler, so dba_jobs has no rows.
CREATE OR REPLACE VIEW dba_jobs AS
  SELECT CAST(NULL AS DECIMAL(10)) AS job, CAST(NULL AS CHAR(128)) AS log_user, CAST(NULL AS DATETIME) AS last_date,
    CAST(NULL AS CHAR(8)) AS last_sec, CAST(NULL AS DATETIME) AS next_date, CAST(NULL AS CHAR(8)) AS next_sec,
    CAST(NULL AS CHAR(200)) AS "interval", CAST(NULL AS DECIMAL(10)) AS failures, CAST(NULL AS CHAR(4000)) AS what
  FROM dual WHERE 1 = 0;

-- The rest of the catalogue that the update job's definition (cJTDBUpdate.GetDBDef: "Skriv
-- definisjonen til fil", "Kontroller database") reads. The tables and these views give the objects
-- of the current database, whose owner is the user that holds it with the grant option (db/start.sh's
-- program user), as Oracle's owner holds its schema. MariaDB has no synonyms: dba_synonyms has no rows.
CREATE OR REPLACE VIEW dba_tab_columns AS
  SELECT o.owner, UPPER(c.table_name) AS table_name, UPPER(c.column_name) AS column_name, UPPER(c.data_type) AS data_type,
    COALESCE(c.character_maximum_length, 0) AS data_length, c.numeric_precision AS data_precision, c.numeric_scale AS data_scale
  FROM information_schema.columns c, (SELECT DISTINCT UPPER(user) AS owner FROM mysql.db WHERE db = DATABASE() AND grant_priv = 'Y') o
  WHERE c.table_schema = DATABASE()
    AND c.table_name NOT IN (SELECT table_name FROM information_schema.tables WHERE table_schema = DATABASE() AND table_type = 'SEQUENCE');
CREATE OR REPLACE VIEW dba_constraints AS
  SELECT o.owner, UPPER(c.table_name) AS table_name, UPPER(c.constraint_name) AS constraint_name,
    CASE c.constraint_type WHEN 'PRIMARY KEY' THEN 'P' WHEN 'UNIQUE' THEN 'U' WHEN 'FOREIGN KEY' THEN 'R' ELSE 'C' END AS constraint_type
  FROM information_schema.table_constraints c, (SELECT DISTINCT UPPER(user) AS owner FROM mysql.db WHERE db = DATABASE() AND grant_priv = 'Y') o
  WHERE c.constraint_schema = DATABASE();
CREATE OR REPLACE VIEW dba_cons_columns AS
  SELECT o.owner, UPPER(k.table_name) AS table_name, UPPER(k.constraint_name) AS constraint_name, UPPER(k.column_name) AS column_name, k.ordinal_position AS position
  FROM information_schema.key_column_usage k, (SELECT DISTINCT UPPER(user) AS owner FROM mysql.db WHERE db = DATABASE() AND grant_priv = 'Y') o
  WHERE k.constraint_schema = DATABASE();
CREATE OR REPLACE VIEW dba_indexes AS
  SELECT DISTINCT o.owner, UPPER(i.table_name) AS table_name, UPPER(i.index_name) AS index_name, i.index_type,
    CASE i.non_unique WHEN 0 THEN 'UNIQUE' ELSE 'NONUNIQUE' END AS uniqueness
  FROM information_schema.statistics i, (SELECT DISTINCT UPPER(user) AS owner FROM mysql.db WHERE db = DATABASE() AND grant_priv = 'Y') o
  WHERE i.table_schema = DATABASE();
CREATE OR REPLACE VIEW dba_ind_columns AS
  SELECT o.owner AS index_owner, UPPER(i.table_name) AS table_name, UPPER(i.index_name) AS index_name, UPPER(i.column_name) AS column_name, i.seq_in_index AS column_position
  FROM information_schema.statistics i, (SELECT DISTINCT UPPER(user) AS owner FROM mysql.db WHERE db = DATABASE() AND grant_priv = 'Y') o
  WHERE i.table_schema = DATABASE();
CREATE OR REPLACE VIEW dba_roles AS
  SELECT DISTINCT UPPER(user) AS role FROM mysql.user WHERE is_role = 'Y';
CREATE OR REPLACE VIEW dba_col_privs AS
  SELECT DISTINCT UPPER(c.user) AS grantee, UPPER(c.db) AS owner, UPPER(c.table_name) AS table_name, UPPER(c.column_name) AS column_name,
    UPPER(SUBSTRING_INDEX(t.grantor, '@', 1)) AS grantor, UPPER(p.privilege) AS privilege,
    CASE WHEN FIND_IN_SET('Grant', t.table_priv) > 0 THEN 'YES' ELSE 'NO' END AS grantable
  FROM mysql.columns_priv c
    JOIN mysql.tables_priv t ON t.host = c.host AND t.db = c.db AND t.user = c.user AND t.table_name = c.table_name,
    (SELECT 'Select' AS privilege FROM dual UNION ALL SELECT 'Insert' FROM dual UNION ALL SELECT 'Update' FROM dual UNION ALL SELECT 'References' FROM dual) p
  WHERE FIND_IN_SET(p.privilege, c.column_priv) > 0;
CREATE OR REPLACE VIEW dba_views AS
  SELECT o.owner, UPPER(v.table_name) AS view_name, v.view_definition AS text
  FROM information_schema.views v, (SELECT DISTINCT UPPER(user) AS owner FROM mysql.db WHERE db = DATABASE() AND grant_priv = 'Y') o
  WHERE v.table_schema = DATABASE();
CREATE OR REPLACE VIEW dba_sequences AS
  SELECT o.owner AS sequence_owner, UPPER(t.table_name) AS sequence_name
  FROM information_schema.tables t, (SELECT DISTINCT UPPER(user) AS owner FROM mysql.db WHERE db = DATABASE() AND grant_priv = 'Y') o
  WHERE t.table_schema = DATABASE() AND t.table_type = 'SEQUENCE';
CREATE OR REPLACE VIEW dba_synonyms AS
  SELECT CAST(NULL AS CHAR(128)) AS owner, CAST(NULL AS CHAR(128)) AS synonym_name, CAST(NULL AS CHAR(128)) AS table_owner, CAST(NULL AS CHAR(128)) AS table_name
  FROM dual WHERE 1 = 0;
CREATE OR REPLACE VIEW dba_triggers AS
  SELECT o.owner, UPPER(g.event_object_table) AS table_name, UPPER(g.trigger_name) AS trigger_name,
    CONCAT(g.action_timing, ' EACH ', g.action_orientation) AS trigger_type
  FROM information_schema.triggers g, (SELECT DISTINCT UPPER(user) AS owner FROM mysql.db WHERE db = DATABASE() AND grant_priv = 'Y') o
  WHERE g.trigger_schema = DATABASE();
CREATE OR REPLACE VIEW dba_objects AS
  SELECT o.owner, UPPER(r.routine_name) AS object_name, r.routine_type AS object_type
  FROM information_schema.routines r, (SELECT DISTINCT UPPER(user) AS owner FROM mysql.db WHERE db = DATABASE() AND grant_priv = 'Y') o
  WHERE r.routine_schema = DATABASE();
