-- What Oracle has built in and the database stand-in lacks: MariaDB in sql_mode ORACLE takes the
-- code's Oracle SQL (||, NVL, DECODE, sysdate, seq.nextval, dual, rownum,
-- VARCHAR2/NUMBER/DATE/BLOB) as it stands; the tables, sequences and views are the update job's
-- scripts (017_FDVDBScripts/src/Scripts). Loaded by db/start.sh into the program's database;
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
  SELECT UPPER(table_schema) AS owner, UPPER(table_name) AS table_name FROM information_schema.tables WHERE table_type = 'BASE TABLE';
CREATE OR REPLACE VIEW dba_users AS
  SELECT DISTINCT UPPER(user) AS username, 'USERS' AS default_tablespace, 'TEMP' AS temporary_tablespace FROM mysql.user WHERE is_role = 'N';
CREATE OR REPLACE VIEW sys.dba_users AS
  SELECT DISTINCT UPPER(user) AS username, 'USERS' AS default_tablespace, 'TEMP' AS temporary_tablespace FROM mysql.user WHERE is_role = 'N';
GRANT SELECT ON sys.dba_users TO 'dravoria'@'localhost', 'DRAVORIA'@'localhost';
CREATE OR REPLACE VIEW dba_role_privs AS
  SELECT DISTINCT UPPER(user) AS grantee, UPPER(role) AS granted_role FROM mysql.roles_mapping;
CREATE OR REPLACE VIEW dba_tab_privs AS
  SELECT DISTINCT UPPER(t.user) AS grantee, UPPER(t.db) AS owner, UPPER(t.table_name) AS table_name, UPPER(p.privilege) AS privilege
  FROM mysql.tables_priv t,
    (SELECT 'Select' AS privilege FROM dual UNION ALL SELECT 'Insert' FROM dual UNION ALL SELECT 'Update' FROM dual UNION ALL SELECT 'Delete' FROM dual) p
  WHERE FIND_IN_SET(p.privilege, t.table_priv) > 0;
CREATE OR REPLACE VIEW v$instance AS
  SELECT LOWER(variable_value) AS host_name, DATABASE() AS instance_name, VERSION() AS version
  FROM information_schema.global_variables WHERE variable_name = 'HOSTNAME';
