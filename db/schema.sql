-- The database stand-in's schema: MariaDB in sql_mode ORACLE, which takes the code's Oracle SQL
-- (||, NVL, DECODE, sysdate, seq.nextval, dual, rownum, VARCHAR2/NUMBER/DATE/BLOB) as it stands.
-- Loaded by db/start.sh into the program's database; every statement can run again.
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

-- The sequences of NextObjectId/NextSequenceId.
CREATE SEQUENCE IF NOT EXISTS objid_seq;
CREATE SEQUENCE IF NOT EXISTS document_seq;
CREATE SEQUENCE IF NOT EXISTS image_seq;
CREATE SEQUENCE IF NOT EXISTS tilstavl_seq;
CREATE SEQUENCE IF NOT EXISTS resid_seq;
CREATE SEQUENCE IF NOT EXISTS maledskjema_seq;
CREATE SEQUENCE IF NOT EXISTS maledkurver_seq;
CREATE SEQUENCE IF NOT EXISTS gis_link_seq;

-- Field types of the configuration (cObjectConfig's jt_felttyper commands).
CREATE TABLE IF NOT EXISTS jt_felttyper (
  felttype VARCHAR2(30) NOT NULL PRIMARY KEY,
  navn     VARCHAR2(30)
);

-- Thumbnails of the images (cLobEvents writes them, the lists read data).
CREATE TABLE IF NOT EXISTS image_thb (
  image    NUMBER(12) NOT NULL PRIMARY KEY,
  format   VARCHAR2(255),
  filename VARCHAR2(500),
  data     BLOB
);
