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

-- Each table below is created with its key, and its other columns are added by ALTER TABLE ...
-- ADD COLUMN IF NOT EXISTS: a database that an earlier version of this file loaded gets the
-- columns added since.

-- The customer of this database (cStartData's start data): its licence, database version and
-- application name, the logo and footnote of the reports. Empty in the seed: a database without
-- its customer row is one to be set up, which the start leaves to the database's owner.
CREATE TABLE IF NOT EXISTS jt_kunde (
  pos VARCHAR2(10) NOT NULL PRIMARY KEY,
  kundenr VARCHAR2(30),
  navn VARCHAR2(100),
  lisensid VARCHAR2(200),
  antlis NUMBER,
  dbversjon VARCHAR2(30),
  appnavn VARCHAR2(50),
  firmalogo BLOB,
  wofootnote BLOB
);

-- The configuration: field types (cObjectConfig's jt_felttyper commands) and the image
-- thumbnails (cLobEvents writes them, the lists read data).
CREATE TABLE IF NOT EXISTS jt_felttyper (
  felttype VARCHAR2(30) NOT NULL PRIMARY KEY
);
ALTER TABLE jt_felttyper
  ADD COLUMN IF NOT EXISTS navn VARCHAR2(30);

CREATE TABLE IF NOT EXISTS image_thb (
  image NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE image_thb
  ADD COLUMN IF NOT EXISTS format   VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS filename VARCHAR2(500),
  ADD COLUMN IF NOT EXISTS data     BLOB;

-- The primary keys of the tables (table_name in capitals, column_name in small letters, in key
-- order), which the HelpClasses' InsertIntoTable/UpdateTable/DeleteFromTable read when the
-- DataTable has none.
CREATE OR REPLACE VIEW isyfdvtabpkfields AS
  SELECT UPPER(table_name) AS table_name, LOWER(column_name) AS column_name, ordinal_position AS position
  FROM information_schema.key_column_usage
  WHERE table_schema = DATABASE() AND constraint_name = 'PRIMARY';

-- Work orders and job specifications, both versions (041_FDVSQL's and 037_WELDEBEX's cJob and
-- cJobSpes, cCommonSQL): the jobs (t24), the specifications (t29), the job plan, related jobs
-- and specifications, the articles of equipment (t15), defect-job links (t121), object
-- relations, e-mail rules (category WO: status the job status, approval its system status),
-- job status names (cCommonSQL.JobStatus) and the cause codes (cCodes, KODE_ARSAK).
CREATE TABLE IF NOT EXISTS t29jobb_spesifikasjon (
  objectid NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE t29jobb_spesifikasjon
  ADD COLUMN IF NOT EXISTS objid            NUMBER(12),
  ADD COLUMN IF NOT EXISTS kategori         VARCHAR2(20),
  ADD COLUMN IF NOT EXISTS jobbspes_k       VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS ovskrift         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS masterjs         NUMBER(12),
  ADD COLUMN IF NOT EXISTS styringstype     VARCHAR2(10),
  ADD COLUMN IF NOT EXISTS forfdato         DATE,
  ADD COLUMN IF NOT EXISTS s_forfdato       DATE,
  ADD COLUMN IF NOT EXISTS tidant_forf      NUMBER(12),
  ADD COLUMN IF NOT EXISTS hvatid_forf      VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS varighet         NUMBER(12,2),
  ADD COLUMN IF NOT EXISTS nedetid          NUMBER(12,2),
  ADD COLUMN IF NOT EXISTS ned_enh          VARCHAR2(10),
  ADD COLUMN IF NOT EXISTS jobbkat_k        VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS utf_avd          VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS ansv_utf         VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS ansvarlig_person VARCHAR2(100),
  ADD COLUMN IF NOT EXISTS arsak_k          VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS omstendig_k1     VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS status           VARCHAR2(10),
  ADD COLUMN IF NOT EXISTS historikk        VARCHAR2(4000);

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
  ADD COLUMN IF NOT EXISTS utf_avd          VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS ansv_utf         VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS ansvarlig        VARCHAR2(100),
  ADD COLUMN IF NOT EXISTS utfor_id         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS mobile_id        VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS arsak_k          VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS omstendig_k      VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS bestilling       VARCHAR2(10),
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
  ADD COLUMN IF NOT EXISTS tilstkontr       VARCHAR2(10),
  ADD COLUMN IF NOT EXISTS tilst_param      VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS tilst_verdi      VARCHAR2(100),
  ADD COLUMN IF NOT EXISTS tilst_dato       DATE,
  ADD COLUMN IF NOT EXISTS kvittert_tekst   VARCHAR2(4000),
  ADD COLUMN IF NOT EXISTS tekst            VARCHAR2(4000),
  ADD COLUMN IF NOT EXISTS historikk        VARCHAR2(4000),
  ADD COLUMN IF NOT EXISTS brukerid         VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS opprettet_av     VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS opprettet_dato   DATE;

CREATE TABLE IF NOT EXISTS t100jobbplan (
  js_objectid NUMBER(12),
  forfdato    DATE
);

-- a_objectid the parent job.
CREATE TABLE IF NOT EXISTS t231jobb_rel (
  a_objectid NUMBER(12) NOT NULL,
  b_objectid NUMBER(12) NOT NULL,
  PRIMARY KEY (a_objectid, b_objectid)
);
ALTER TABLE t231jobb_rel
  ADD COLUMN IF NOT EXISTS reltype VARCHAR2(30);

CREATE TABLE IF NOT EXISTS t73rel_jobbspes (
  objectid_a NUMBER(12) NOT NULL,
  objectid_b NUMBER(12) NOT NULL,
  PRIMARY KEY (objectid_a, objectid_b)
);

-- The RCM analyses' job specifications and work orders (deleting a job specification deletes
-- its rows here).
CREATE TABLE IF NOT EXISTS t168rcm_jobb (
  analyse_id NUMBER(12) NOT NULL,
  vedltilt_id NUMBER(12) NOT NULL,
  objectid NUMBER(12) NOT NULL
);

CREATE TABLE IF NOT EXISTS t15erstatnings_del (
  objid    NUMBER(12) NOT NULL,
  resdel_k VARCHAR2(30) NOT NULL,
  PRIMARY KEY (objid, resdel_k)
);
ALTER TABLE t15erstatnings_del
  ADD COLUMN IF NOT EXISTS antall NUMBER(12,2);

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

CREATE TABLE IF NOT EXISTS emailnotifications (
  category VARCHAR2(10),
  auto     VARCHAR2(1),
  status   VARCHAR2(10),
  approval VARCHAR2(10)
);

CREATE TABLE IF NOT EXISTS jtjobbstatusnavn (
  kode VARCHAR2(10) NOT NULL PRIMARY KEY
);
ALTER TABLE jtjobbstatusnavn
  ADD COLUMN IF NOT EXISTS beskrivelse_no VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS beskrivelse_en VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS beskrivelse_se VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS beskrivelse_de VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS beskrivelse_es VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS beskrivelse_fr VARCHAR2(255);

CREATE TABLE IF NOT EXISTS t124arsak (
  arsak_k VARCHAR2(10) NOT NULL PRIMARY KEY
);
ALTER TABLE t124arsak
  ADD COLUMN IF NOT EXISTS beskrivelse_no VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS beskrivelse_en VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS beskrivelse_se VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS beskrivelse_de VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS beskrivelse_es VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS beskrivelse_fr VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS status_k       VARCHAR2(1);

-- Documents and document types (the document lookups of WELDEBEX's jobs).
CREATE TABLE IF NOT EXISTS t110dok_dokument (
  objectid NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE t110dok_dokument
  ADD COLUMN IF NOT EXISTS dok_tittel  VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS dok_ref     VARCHAR2(100),
  ADD COLUMN IF NOT EXISTS rev         VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS dok_filnavn VARCHAR2(500),
  ADD COLUMN IF NOT EXISTS dok_type    VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS image_id    NUMBER(12),
  ADD COLUMN IF NOT EXISTS reg_som     VARCHAR2(30);

CREATE TABLE IF NOT EXISTS t113dok_type (
  kode VARCHAR2(30) NOT NULL PRIMARY KEY
);
ALTER TABLE t113dok_type
  ADD COLUMN IF NOT EXISTS beskrivelse_no VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS beskrivelse_en VARCHAR2(255);

-- Conditions, their parameters and the readings of a job (cJob.ConditionExists, SignCondParams:
-- readings signed with the parameter's default value).
CREATE TABLE IF NOT EXISTS t159tilstandsparam (
  paramnr NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE t159tilstandsparam
  ADD COLUMN IF NOT EXISTS def_verdi VARCHAR2(100);

CREATE TABLE IF NOT EXISTS t160tilstander (
  objectid NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE t160tilstander
  ADD COLUMN IF NOT EXISTS uts_objectid NUMBER(12),
  ADD COLUMN IF NOT EXISTS paramnr      NUMBER(12),
  ADD COLUMN IF NOT EXISTS beskrivelse  VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS def_verdi    VARCHAR2(100);

CREATE TABLE IF NOT EXISTS t161tilstander_verdi (
  tilst_objectid NUMBER(12) NOT NULL,
  verdinr        NUMBER(12) NOT NULL,
  PRIMARY KEY (tilst_objectid, verdinr)
);
ALTER TABLE t161tilstander_verdi
  ADD COLUMN IF NOT EXISTS job_objectid             NUMBER(12),
  ADD COLUMN IF NOT EXISTS x_verdi                  NUMBER(15,4),
  ADD COLUMN IF NOT EXISTS y_verdi                  NUMBER(15,4),
  ADD COLUMN IF NOT EXISTS z_verdi                  NUMBER(15,4),
  ADD COLUMN IF NOT EXISTS kort_beskrivelse         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS avlest_dato              DATE,
  ADD COLUMN IF NOT EXISTS avlest_av                VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS verdi                    NUMBER(15,4),
  ADD COLUMN IF NOT EXISTS verdi_tekst              VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS avvik_tekst              VARCHAR2(4000),
  ADD COLUMN IF NOT EXISTS nyjobb_objectid          NUMBER(12),
  ADD COLUMN IF NOT EXISTS nyfeil_objectid          NUMBER(12),
  ADD COLUMN IF NOT EXISTS sortering                NUMBER(12),
  ADD COLUMN IF NOT EXISTS aksjon_tekst_format      VARCHAR2(10),
  ADD COLUMN IF NOT EXISTS begrunnelse_tekst_format VARCHAR2(10),
  ADD COLUMN IF NOT EXISTS vis_arbordr              VARCHAR2(1),
  ADD COLUMN IF NOT EXISTS mobile_id                VARCHAR2(255);

-- Equipment: the hierarchy (codes k1..k10 and their names down to its level nivaa, under
-- parent_objid), its map links (gis_link), and what the IFC model's FDV import writes
-- (ImportMaintenanceObjects): the components of an equipment (t243individ), their technical
-- values (t137uts_tekn) by the technical fields of a type (t136tekn_type), the types
-- (t77utstyr_type) and the model's guids of an equipment (ifcguid).
CREATE TABLE IF NOT EXISTS utstyr (
  objid NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE utstyr
  ADD COLUMN IF NOT EXISTS parent_objid NUMBER(12),
  ADD COLUMN IF NOT EXISTS nivaa        NUMBER(3),
  ADD COLUMN IF NOT EXISTS kategori     VARCHAR2(20),
  ADD COLUMN IF NOT EXISTS utstyr_k     VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS navn         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k1           VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k2           VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k3           VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k4           VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k5           VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k6           VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k7           VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k8           VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k9           VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k10          VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k1_n         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k2_n         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k3_n         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k4_n         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k5_n         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k6_n         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k7_n         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k8_n         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k9_n         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k10_n        VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS guid         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS ifcfile_path VARCHAR2(500),
  ADD COLUMN IF NOT EXISTS timestamp    NUMBER(12);

CREATE TABLE IF NOT EXISTS gis_link (
  id NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE gis_link
  ADD COLUMN IF NOT EXISTS jt_objid    NUMBER(15,2),
  ADD COLUMN IF NOT EXISTS gis_id      NUMBER(15,2),
  ADD COLUMN IF NOT EXISTS gis_table   VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS gis_db      VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS gisid_field VARCHAR2(255);

CREATE TABLE IF NOT EXISTS t243individ (
  objectid NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE t243individ
  ADD COLUMN IF NOT EXISTS funksjon_objectid NUMBER(12),
  ADD COLUMN IF NOT EXISTS utstyr_k          VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS kategori          VARCHAR2(20),
  ADD COLUMN IF NOT EXISTS timestamp         NUMBER(12);

CREATE TABLE IF NOT EXISTS t137uts_tekn (
  objid  NUMBER(12) NOT NULL,
  tek_nr NUMBER(6) NOT NULL,
  PRIMARY KEY (objid, tek_nr)
);
ALTER TABLE t137uts_tekn
  ADD COLUMN IF NOT EXISTS tekn_verdi VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS sortering  NUMBER(6);

CREATE TABLE IF NOT EXISTS t136tekn_type (
  utstyr_k VARCHAR2(30) NOT NULL,
  kategori VARCHAR2(20) NOT NULL,
  tek_nr   NUMBER(6) NOT NULL,
  PRIMARY KEY (utstyr_k, kategori, tek_nr)
);
ALTER TABLE t136tekn_type
  ADD COLUMN IF NOT EXISTS sortering    NUMBER(6),
  ADD COLUMN IF NOT EXISTS ledetekst_no VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS enhet        VARCHAR2(30);

CREATE TABLE IF NOT EXISTS t77utstyr_type (
  utstyr_k VARCHAR2(30) NOT NULL,
  kategori VARCHAR2(20) NOT NULL,
  PRIMARY KEY (utstyr_k, kategori)
);
ALTER TABLE t77utstyr_type
  ADD COLUMN IF NOT EXISTS beskrivelse_no VARCHAR2(255);

CREATE TABLE IF NOT EXISTS ifcguid (
  objectid NUMBER(12) NOT NULL,
  guid     VARCHAR2(255) NOT NULL,
  PRIMARY KEY (objectid, guid)
);
ALTER TABLE ifcguid
  ADD COLUMN IF NOT EXISTS ifcfile_path VARCHAR2(500);

-- Buildings, their floors and rooms, as the IFC model's room import writes them (ImportSpaces,
-- IFCDatabaseHandler): a room's areas (area gross, nta net, lease_area), height and perimeter.
CREATE TABLE IF NOT EXISTS probld (
  probld_code VARCHAR2(30) NOT NULL PRIMARY KEY
);
ALTER TABLE probld
  ADD COLUMN IF NOT EXISTS objid        NUMBER(12),
  ADD COLUMN IF NOT EXISTS name         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS guid         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS ifcfile_path VARCHAR2(500);

CREATE TABLE IF NOT EXISTS probldfloor (
  probld_code      VARCHAR2(30) NOT NULL,
  probldfloor_code VARCHAR2(30) NOT NULL,
  PRIMARY KEY (probld_code, probldfloor_code)
);
ALTER TABLE probldfloor
  ADD COLUMN IF NOT EXISTS objid        NUMBER(12),
  ADD COLUMN IF NOT EXISTS description  VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS guid         VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS ifcfile_path VARCHAR2(500);

CREATE TABLE IF NOT EXISTS probldrom (
  probld_code    VARCHAR2(30) NOT NULL,
  probldrom_code VARCHAR2(30) NOT NULL,
  PRIMARY KEY (probld_code, probldrom_code)
);
ALTER TABLE probldrom
  ADD COLUMN IF NOT EXISTS probldfloor_code VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS objid            NUMBER(12),
  ADD COLUMN IF NOT EXISTS description      VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS guid             VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS ifcfile_path     VARCHAR2(500),
  ADD COLUMN IF NOT EXISTS area             NUMBER(15,2),
  ADD COLUMN IF NOT EXISTS nta              NUMBER(15,2),
  ADD COLUMN IF NOT EXISTS lease_area       NUMBER(15,2),
  ADD COLUMN IF NOT EXISTS height           NUMBER(15,2),
  ADD COLUMN IF NOT EXISTS perimeter        NUMBER(15,2);
