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

-- 041_FDVSQL: work orders (cJob), job specifications (cJobSpes), the articles related to
-- equipment (t15erstatnings_del) and the defect-job links (t121feiljob).
CREATE TABLE IF NOT EXISTS t29jobb_spesifikasjon (
  objectid         NUMBER(12) NOT NULL PRIMARY KEY,
  objid            NUMBER(12),
  kategori         VARCHAR2(20),
  jobbspes_k       VARCHAR2(30),
  ovskrift         VARCHAR2(255),
  styringstype     VARCHAR2(10),
  forfdato         DATE,
  tidant_forf      NUMBER(12),
  hvatid_forf      VARCHAR2(30),
  varighet         NUMBER(12,2),
  nedetid          NUMBER(12,2),
  ned_enh          VARCHAR2(10),
  jobbkat_k        VARCHAR2(30),
  utf_avd          VARCHAR2(30),
  ansv_utf         VARCHAR2(30),
  ansvarlig_person VARCHAR2(100),
  arsak_k          VARCHAR2(30),
  omstendig_k1     VARCHAR2(30),
  status           VARCHAR2(10)
);

CREATE TABLE IF NOT EXISTS t24jobb_historikk (
  objectid         NUMBER(12) NOT NULL PRIMARY KEY,
  objid            NUMBER(12),
  js_objectid      NUMBER(12),
  navn             VARCHAR2(255),
  jobbspes_k       VARCHAR2(30),
  jobbordre        NUMBER(12),
  kategori         VARCHAR2(20),
  jobbkat_k        VARCHAR2(30),
  utf_avd          VARCHAR2(30),
  ansv_utf         VARCHAR2(30),
  ansvarlig        VARCHAR2(100),
  arsak_k          VARCHAR2(30),
  bestilling       VARCHAR2(10),
  nedetid          NUMBER(12,2),
  ned_enh          VARCHAR2(10),
  varighet         NUMBER(12,2),
  forf_dato        DATE,
  plan_dato        DATE,
  pabegynt_dato    DATE,
  ferdig_dato      DATE,
  status_k         VARCHAR2(10),
  systemstatus     VARCHAR2(10),
  systemstatusdato DATE,
  tilstkontr       VARCHAR2(10),
  tilst_param      VARCHAR2(30),
  tilst_verdi      VARCHAR2(100),
  tilst_dato       DATE,
  kvittert_tekst   VARCHAR2(4000),
  tekst            VARCHAR2(4000),
  brukerid         VARCHAR2(30)
);

CREATE TABLE IF NOT EXISTS t15erstatnings_del (
  objid    NUMBER(12) NOT NULL,
  resdel_k VARCHAR2(30) NOT NULL,
  antall   NUMBER(12,2),
  PRIMARY KEY (objid, resdel_k)
);

CREATE TABLE IF NOT EXISTS t121feiljob (
  f_objectid NUMBER(12) NOT NULL,
  j_objectid NUMBER(12) NOT NULL,
  PRIMARY KEY (f_objectid, j_objectid)
);

-- 037_WELDEBEX: WELDEBEX's work orders (cJob) and job specifications (cJobSpes) on the tables
-- above, with the columns they write besides; job status names (cCommonSQL.JobStatus); the
-- cause codes register (cCodes, KODE_ARSAK).
CREATE TABLE IF NOT EXISTS t24jobb_historikk (
  objectid NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE t24jobb_historikk
  ADD COLUMN IF NOT EXISTS objid            NUMBER(12),
  ADD COLUMN IF NOT EXISTS js_objectid      NUMBER(12),
  ADD COLUMN IF NOT EXISTS navn             VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS jobbspes_k       VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS jobbordre        NUMBER(12),
  ADD COLUMN IF NOT EXISTS kategori         VARCHAR2(20),
  ADD COLUMN IF NOT EXISTS jobbkat_k        VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS arsak_k          VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS omstendig_k      VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS nedetid          NUMBER(12,2),
  ADD COLUMN IF NOT EXISTS ned_enh          VARCHAR2(10),
  ADD COLUMN IF NOT EXISTS varighet         NUMBER(12,2),
  ADD COLUMN IF NOT EXISTS forf_dato        DATE,
  ADD COLUMN IF NOT EXISTS plan_dato        DATE,
  ADD COLUMN IF NOT EXISTS pabegynt_dato    DATE,
  ADD COLUMN IF NOT EXISTS ferdig_dato      DATE,
  ADD COLUMN IF NOT EXISTS status_k         VARCHAR2(10),
  ADD COLUMN IF NOT EXISTS statusdato       DATE,
  ADD COLUMN IF NOT EXISTS systemstatus     VARCHAR2(10),
  ADD COLUMN IF NOT EXISTS systemstatusdato DATE,
  ADD COLUMN IF NOT EXISTS opprettet_av     VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS opprettet_dato   DATE,
  ADD COLUMN IF NOT EXISTS tekst            VARCHAR2(4000);

CREATE TABLE IF NOT EXISTS t29jobb_spesifikasjon (
  objectid NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE t29jobb_spesifikasjon
  ADD COLUMN IF NOT EXISTS objid        NUMBER(12),
  ADD COLUMN IF NOT EXISTS kategori     VARCHAR2(20),
  ADD COLUMN IF NOT EXISTS jobbspes_k   VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS ovskrift     VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS forfdato     DATE,
  ADD COLUMN IF NOT EXISTS varighet     NUMBER(12,2),
  ADD COLUMN IF NOT EXISTS nedetid      NUMBER(12,2),
  ADD COLUMN IF NOT EXISTS ned_enh      VARCHAR2(10),
  ADD COLUMN IF NOT EXISTS jobbkat_k    VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS arsak_k      VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS omstendig_k1 VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS status       VARCHAR2(10);

CREATE TABLE IF NOT EXISTS t15erstatnings_del (
  objid    NUMBER(12) NOT NULL,
  resdel_k VARCHAR2(30) NOT NULL,
  PRIMARY KEY (objid, resdel_k)
);

CREATE TABLE IF NOT EXISTS t121feiljob (
  f_objectid NUMBER(12) NOT NULL,
  j_objectid NUMBER(12) NOT NULL,
  PRIMARY KEY (f_objectid, j_objectid)
);

CREATE TABLE IF NOT EXISTS objekt_rel (
  objectid1    NUMBER(12) NOT NULL,
  objectid2    NUMBER(12) NOT NULL,
  rev          VARCHAR2(10),
  reltype      VARCHAR2(30),
  dyn_knytning VARCHAR2(1)
);

CREATE TABLE IF NOT EXISTS jtjobbstatusnavn (
  kode           VARCHAR2(10) NOT NULL PRIMARY KEY,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255)
);

CREATE TABLE IF NOT EXISTS t124arsak (
  arsak_k        VARCHAR2(10) NOT NULL PRIMARY KEY,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  status_k       VARCHAR2(1)
);
