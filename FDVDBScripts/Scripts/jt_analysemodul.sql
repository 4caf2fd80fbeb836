-- jt_analysemodul: the RCM and risk (ROS) analyses (WELDEBEX/FDVSQL cAnalysis): the analyses,
-- their costs, risks, decisions, maintenance actions and the job specifications made from them,
-- the objects they cover, their history and revisions, and the analysis codes and configuration
-- (functions, function failures, risk parameters, consequence and probability classes, risk
-- characters, the decision tree, analysis categories, downtime costs and the ROS codes).

CREATE TABLE t163rcm_analyse (
  analyse_id          NUMBER(12) NOT NULL,
  kategori            VARCHAR2(10),
  revisjon            VARCHAR2(10),
  objid               NUMBER(12),
  parent_objectid     NUMBER(12),
  analyseobjekt_tekst CLOB,
  funktype            VARCHAR2(30),
  funksjon            VARCHAR2(10),
  funkfeil            VARCHAR2(10),
  opertilst           VARCHAR2(10),
  skjult              VARCHAR2(3),
  feilmode            VARCHAR2(10),
  feilaarsak          VARCHAR2(10),
  feileffekt1         CLOB,
  feileffekt2         CLOB,
  mtbf                NUMBER,
  mtbf_enh            VARCHAR2(3),
  mdt                 NUMBER,
  mdt_enh             VARCHAR2(3),
  gjelder_for         VARCHAR2(10),
  hendelse_tekst      CLOB,
  aarsak_tekst        CLOB,
  konsekvens_tekst    CLOB,
  frekvens            VARCHAR2(10),
  konsekvens          VARCHAR2(10),
  driftstid           NUMBER,
  levetid             VARCHAR2(30),
  vedltype            VARCHAR2(10),
  anb_vedltype        VARCHAR2(10),
  avd                 VARCHAR2(10),
  nedetid             NUMBER,
  nedetid_enh         VARCHAR2(3),
  okon_int            NUMBER,
  okon_int_enh        VARCHAR2(3),
  interv              NUMBER,
  interv_enh          VARCHAR2(3),
  omstendighet        VARCHAR2(10),
  status              VARCHAR2(30),
  utfort_av           VARCHAR2(30),
  utfort_dato         DATE,
  endret_av           VARCHAR2(30),
  endret_dato         DATE,
  kommentar           CLOB,
  vedltekst           CLOB,
  deteksjon           VARCHAR2(10),
  analysetype         VARCHAR2(10),
  ledeord             VARCHAR2(10),
  rcm_erfaring        CLOB,
  rcm_anb             CLOB,
  rcm_innf            CLOB,
  rcm_spm             CLOB,
  roshendelse         VARCHAR2(10),
  rosarsaksgrp        VARCHAR2(10),
  rosarsak            VARCHAR2(10),
  rosargumenter       CLOB,
  rosstyrbarhet       VARCHAR2(10),
  roseksisterende     CLOB,
  rosoppfolging       VARCHAR2(10),
  historikk           CLOB,
  timestamp           NUMBER(12),
  CONSTRAINT t163rcm_analyse_pk PRIMARY KEY (analyse_id));

CREATE TABLE t164rcm_kostnader (
  analyse_id  NUMBER(12) NOT NULL,
  vedltype    VARCHAR2(10) NOT NULL,
  intervtype  VARCHAR2(1),
  interv      NUMBER,
  interv_enh  VARCHAR2(3),
  interv2     NUMBER,
  interv2_enh VARCHAR2(3),
  param1      NUMBER,
  param2      NUMBER,
  CONSTRAINT t164rcm_kostnader_pk PRIMARY KEY (analyse_id, vedltype));

CREATE TABLE t165rcm_kost_rader (
  analyse_id NUMBER(12) NOT NULL,
  vedltype   VARCHAR2(10) NOT NULL,
  kosttype   VARCHAR2(10) NOT NULL,
  kode       VARCHAR2(80) NOT NULL,
  ant_pers   NUMBER(12),
  antall     NUMBER,
  antall_enh VARCHAR2(10),
  pris       NUMBER,
  CONSTRAINT t165rcm_kost_rader_pk PRIMARY KEY (analyse_id, vedltype, kosttype, kode));

CREATE TABLE t166rcm_risiko (
  analyse_id    NUMBER(12) NOT NULL,
  risikopar     NUMBER(12) NOT NULL,
  konsekvens    VARCHAR2(10),
  sannsynlighet VARCHAR2(10),
  risiko        VARCHAR2(10),
  kommentar     VARCHAR2(2000),
  CONSTRAINT t166rcm_risiko_pk PRIMARY KEY (analyse_id, risikopar));

CREATE TABLE t167rcm_beslutn (
  analyse_id NUMBER(12) NOT NULL,
  nr         NUMBER(12) NOT NULL,
  svar       VARCHAR2(10),
  CONSTRAINT t167rcm_beslutn_pk PRIMARY KEY (analyse_id, nr));

CREATE TABLE t168rcm_jobb (
  analyse_id  NUMBER(12) NOT NULL,
  vedltilt_id NUMBER(12) NOT NULL,
  objectid    NUMBER(12) NOT NULL,
  CONSTRAINT t168rcm_jobb_pk PRIMARY KEY (analyse_id, vedltilt_id, objectid));

CREATE TABLE t169funksjoner (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  rcmkat         VARCHAR2(10),
  godkjent       VARCHAR2(1),
  opprettet_av   VARCHAR2(30),
  kommentar      VARCHAR2(500),
  utstyr         VARCHAR2(255),
  CONSTRAINT t169funksjoner_pk PRIMARY KEY (kode));

CREATE TABLE t170funksjonsfeil (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  rcmkat         VARCHAR2(10),
  godkjent       VARCHAR2(1),
  opprettet_av   VARCHAR2(30),
  kommentar      VARCHAR2(500),
  utstyr         VARCHAR2(255),
  CONSTRAINT t170funksjonsfeil_pk PRIMARY KEY (kode));

CREATE TABLE t172nedetidkost (
  kategori       VARCHAR2(10) NOT NULL,
  k1             VARCHAR2(30) NOT NULL,
  k2             VARCHAR2(30) NOT NULL,
  k3             VARCHAR2(30) NOT NULL,
  k4             VARCHAR2(30) NOT NULL,
  k5             VARCHAR2(30) NOT NULL,
  k6             VARCHAR2(30) NOT NULL,
  k7             VARCHAR2(30) NOT NULL,
  k8             VARCHAR2(30) NOT NULL,
  k9             VARCHAR2(30) NOT NULL,
  k10            VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  timepris1      NUMBER,
  timepris2      NUMBER,
  timepris3      NUMBER,
  timepris4      NUMBER,
  CONSTRAINT t172nedetidkost_pk PRIMARY KEY (kategori, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10));

CREATE TABLE t174rcm_koder (
  kodetype       VARCHAR2(30) NOT NULL,
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  type           VARCHAR2(10),
  CONSTRAINT t174rcm_koder_pk PRIMARY KEY (kodetype, kode));

CREATE TABLE t178rcm_risikokonf (
  par_nr         NUMBER(12) NOT NULL,
  type           VARCHAR2(10),
  kategori       VARCHAR2(10),
  k1             VARCHAR2(30),
  k2             VARCHAR2(30),
  k3             VARCHAR2(30),
  ledetekst_no   VARCHAR2(255),
  ledetekst_en   VARCHAR2(255),
  ledetekst_se   VARCHAR2(255),
  ledetekst_de   VARCHAR2(255),
  ledetekst_es   VARCHAR2(255),
  ledetekst_fr   VARCHAR2(255),
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  sikkerhet_k    VARCHAR2(10),
  CONSTRAINT t178rcm_risikokonf_pk PRIMARY KEY (par_nr));

CREATE TABLE t179rcm_konskonf (
  risikopar      NUMBER(12) NOT NULL,
  kode           VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t179rcm_konskonf_pk PRIMARY KEY (risikopar, kode));

CREATE TABLE t180rcm_sannskonf (
  risikopar      NUMBER(12) NOT NULL,
  kode           VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t180rcm_sannskonf_pk PRIMARY KEY (risikopar, kode));

CREATE TABLE t181rcm_risikokar (
  risikopar NUMBER(12) NOT NULL,
  kons      VARCHAR2(10) NOT NULL,
  sanns     VARCHAR2(10) NOT NULL,
  karakter  VARCHAR2(10),
  redfaktor NUMBER,
  CONSTRAINT t181rcm_risikokar_pk PRIMARY KEY (risikopar, kons, sanns));

CREATE TABLE t182rcm_besltre (
  id            NUMBER(12) NOT NULL,
  kategori      VARCHAR2(10),
  tekst_no      VARCHAR2(255),
  tekst_en      VARCHAR2(255),
  tekst_se      VARCHAR2(255),
  tekst_de      VARCHAR2(255),
  tekst_es      VARCHAR2(255),
  tekst_fr      VARCHAR2(255),
  obj_type      VARCHAR2(4),
  obj_verdikode VARCHAR2(10),
  ja_id         NUMBER(12),
  nei_id        NUMBER(12),
  koord_x       NUMBER(12),
  koord_y       NUMBER(12),
  bredde        NUMBER(12),
  hoyde         NUMBER(12),
  ja_utgang     VARCHAR2(1),
  nei_utgang    VARCHAR2(1),
  oversikt      VARCHAR2(30),
  startboks     VARCHAR2(1),
  farge         VARCHAR2(30),
  CONSTRAINT t182rcm_besltre_pk PRIMARY KEY (id));

CREATE TABLE t185rcm_resdeler (
  analyse_id NUMBER(12) NOT NULL,
  resdelkode VARCHAR2(30) NOT NULL,
  navn       VARCHAR2(255),
  enhet      VARCHAR2(10),
  kategori   VARCHAR2(10),
  ansk_tid   VARCHAR2(10),
  lagersted  VARCHAR2(30),
  CONSTRAINT t185rcm_resdeler_pk PRIMARY KEY (analyse_id, resdelkode));

CREATE TABLE t233analysekategori (
  kode           VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  aks_risiko     VARCHAR2(10),
  uaks_risiko    VARCHAR2(10),
  risiko         VARCHAR2(1),
  beslutn        VARCHAR2(1),
  vedlhold       VARCHAR2(1),
  jobbpakker     VARCHAR2(1),
  kostnader      VARCHAR2(1),
  feilinfo       VARCHAR2(1),
  CONSTRAINT t233analysekategori_pk PRIMARY KEY (kode));

CREATE TABLE rcm_vedltilt (
  analyse_id   NUMBER(12) NOT NULL,
  vedltilt_id  NUMBER(12) NOT NULL,
  vedltype     VARCHAR2(10),
  interv       NUMBER,
  interv_enh   VARCHAR2(3),
  valgtype     VARCHAR2(1),
  nedetid      NUMBER,
  nedetid_enh  VARCHAR2(3),
  avd          VARCHAR2(10),
  omstendighet VARCHAR2(10),
  kommentar    VARCHAR2(4000),
  CONSTRAINT rcm_vedltilt_pk PRIMARY KEY (analyse_id, vedltilt_id));

CREATE TABLE rel_rcm_objekt (
  analyse_id   NUMBER(12) NOT NULL,
  objectid     NUMBER(12) NOT NULL,
  obj_kategori VARCHAR2(10),
  CONSTRAINT rel_rcm_objekt_pk PRIMARY KEY (analyse_id, objectid));

CREATE TABLE analysehistorikk (
  analyse_id NUMBER(12) NOT NULL,
  indeks     NUMBER(12) NOT NULL,
  dato       DATE,
  brukerid   VARCHAR2(30),
  deltakere  VARCHAR2(4000),
  kommentar  VARCHAR2(4000),
  CONSTRAINT analysehistorikk_pk PRIMARY KEY (analyse_id, indeks));

CREATE TABLE rcm_revisjoner (
  analyse_id     NUMBER(12) NOT NULL,
  rev_analyse_id NUMBER(12) NOT NULL,
  revisjon       VARCHAR2(10),
  kommentar      VARCHAR2(255),
  CONSTRAINT rcm_revisjoner_pk PRIMARY KEY (analyse_id, rev_analyse_id));

CREATE TABLE betaparameter (
  alfa NUMBER,
  tid  NUMBER,
  beta NUMBER);

CREATE TABLE rosarsak (
  kode           VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT rosarsak_pk PRIMARY KEY (kode));

CREATE TABLE rosarsaksgrp (
  kode           VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT rosarsaksgrp_pk PRIMARY KEY (kode));

CREATE TABLE roshendelse (
  kode           VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT roshendelse_pk PRIMARY KEY (kode));

CREATE TABLE rosoppfolging (
  kode           VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT rosoppfolging_pk PRIMARY KEY (kode));

CREATE TABLE rosstyrbarhet (
  kode           VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT rosstyrbarhet_pk PRIMARY KEY (kode));
