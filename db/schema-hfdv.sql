-- The tables and columns that the members written into 041_FDVSQL for the callers in 012, 014,
-- 038 and 042 read and write (work order events, previous executions, related jobs and job
-- specifications, master job specifications, condition readings of a job, manual e-mails, map
-- links). Loaded after schema.sql; DDL that sql_mode ORACLE takes; running it again does no harm.

ALTER TABLE t24jobb_historikk
  ADD COLUMN IF NOT EXISTS utfor_id       VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS mobile_id      VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS kvittert_tekst VARCHAR2(4000);

ALTER TABLE t29jobb_spesifikasjon
  ADD COLUMN IF NOT EXISTS masterjs    NUMBER(12),
  ADD COLUMN IF NOT EXISTS styringstype VARCHAR2(10),
  ADD COLUMN IF NOT EXISTS tidant_forf NUMBER(12),
  ADD COLUMN IF NOT EXISTS hvatid_forf VARCHAR2(30);

-- Jobs related to a job (cJob.RelJobs) and job specifications related to a job specification.
CREATE TABLE IF NOT EXISTS t231jobb_rel (
  a_objectid NUMBER(12) NOT NULL,
  b_objectid NUMBER(12) NOT NULL,
  PRIMARY KEY (a_objectid, b_objectid)
);

CREATE TABLE IF NOT EXISTS t73rel_jobbspes (
  objectid_a NUMBER(12) NOT NULL,
  objectid_b NUMBER(12) NOT NULL,
  PRIMARY KEY (objectid_a, objectid_b)
);

-- E-mail rules (cJob.ManualEmailIsDefined, AutoMail).
CREATE TABLE IF NOT EXISTS emailnotifications (
  category VARCHAR2(10),
  auto     VARCHAR2(1),
  status   VARCHAR2(10),
  approval VARCHAR2(10)
);

-- Equipment (the columns the condition lists join on) and its map links.
CREATE TABLE IF NOT EXISTS utstyr (
  objid NUMBER(12) NOT NULL PRIMARY KEY
);
ALTER TABLE utstyr
  ADD COLUMN IF NOT EXISTS navn VARCHAR2(255),
  ADD COLUMN IF NOT EXISTS k1   VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k2   VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k3   VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k4   VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k5   VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k6   VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k7   VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k8   VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k9   VARCHAR2(30),
  ADD COLUMN IF NOT EXISTS k10  VARCHAR2(30);

CREATE TABLE IF NOT EXISTS gis_link (
  id          NUMBER(12) NOT NULL PRIMARY KEY,
  jt_objid    NUMBER(15,2),
  gis_id      NUMBER(15,2),
  gis_table   VARCHAR2(255),
  gis_db      VARCHAR2(255),
  gisid_field VARCHAR2(255)
);

-- Conditions, their parameters and the readings of a job (cJob.ConditionExists, SignCondParams).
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

CREATE TABLE IF NOT EXISTS t161tilstander_verdi (
  tilst_objectid           NUMBER(12) NOT NULL,
  verdinr                  NUMBER(12) NOT NULL,
  job_objectid             NUMBER(12),
  x_verdi                  NUMBER(15,4),
  y_verdi                  NUMBER(15,4),
  z_verdi                  NUMBER(15,4),
  kort_beskrivelse         VARCHAR2(255),
  avlest_dato              DATE,
  avlest_av                VARCHAR2(30),
  verdi                    NUMBER(15,4),
  verdi_tekst              VARCHAR2(255),
  avvik_tekst              VARCHAR2(4000),
  nyjobb_objectid          NUMBER(12),
  nyfeil_objectid          NUMBER(12),
  sortering                NUMBER(12),
  aksjon_tekst_format      VARCHAR2(10),
  begrunnelse_tekst_format VARCHAR2(10),
  vis_arbordr              VARCHAR2(1),
  mobile_id                VARCHAR2(255),
  PRIMARY KEY (tilst_objectid, verdinr)
);
