-- 037_WELDEBEX (helper HJT): the tables and columns that the work order and job specification
-- members the windows call read and write (cJob.2.cs, cJobSpes.2.cs, cCommonSQL.7.cs).
-- Loaded after schema.sql; every statement can run again.
SET sql_mode = 'ORACLE';

ALTER TABLE t24jobb_historikk
  ADD COLUMN IF NOT EXISTS utfor_id  VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS historikk VARCHAR2(4000);

ALTER TABLE t29jobb_spesifikasjon
  ADD COLUMN IF NOT EXISTS s_forfdato DATE,
  ADD COLUMN IF NOT EXISTS historikk  VARCHAR2(4000);

-- Job-to-job relations (a_objectid the parent job).
CREATE TABLE IF NOT EXISTS t231jobb_rel (
  a_objectid NUMBER(12) NOT NULL,
  b_objectid NUMBER(12) NOT NULL,
  PRIMARY KEY (a_objectid, b_objectid)
);
ALTER TABLE t231jobb_rel
  ADD COLUMN IF NOT EXISTS reltype VARCHAR2(30);

-- Job specifications related to a job specification.
CREATE TABLE IF NOT EXISTS t73rel_jobbspes (
  objectid_a NUMBER(12) NOT NULL,
  objectid_b NUMBER(12) NOT NULL,
  PRIMARY KEY (objectid_a, objectid_b)
);

-- E-mail notification rules (category WO: status is the job status, approval its system status).
CREATE TABLE IF NOT EXISTS emailnotifications (
  category VARCHAR2(10),
  auto     VARCHAR2(1),
  status   VARCHAR2(10),
  approval VARCHAR2(10)
);

-- The job plan (the due dates of the job specifications).
CREATE TABLE IF NOT EXISTS t100jobbplan (
  js_objectid NUMBER(12),
  forfdato    DATE
);

-- Documents and document types.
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
  kode           VARCHAR2(30) NOT NULL PRIMARY KEY,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255)
);

-- Conditions and their parameters (cJob.SignCondParams signs readings with their default value).
CREATE TABLE IF NOT EXISTS t159tilstandsparam (
  paramnr   NUMBER(12) NOT NULL PRIMARY KEY,
  def_verdi VARCHAR2(100)
);

CREATE TABLE IF NOT EXISTS t160tilstander (
  objectid     NUMBER(12) NOT NULL PRIMARY KEY,
  uts_objectid NUMBER(12),
  paramnr      NUMBER(12),
  beskrivelse  VARCHAR2(255),
  def_verdi    VARCHAR2(100)
);

-- Equipment: codes k1..k10 down to its level (nivaa), of a category (cCommonSQL.EquipmentLevelNameFromCode).
CREATE TABLE IF NOT EXISTS utstyr (
  objid NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE utstyr
  ADD COLUMN IF NOT EXISTS navn     VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS kategori VARCHAR2(20),
  ADD COLUMN IF NOT EXISTS nivaa    NUMBER(3),
  ADD COLUMN IF NOT EXISTS k1       VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k2       VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k3       VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k4       VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k5       VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k6       VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k7       VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k8       VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k9       VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k10      VARCHAR2(30);
