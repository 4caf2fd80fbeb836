-- jt_kodetabs_tab: the code (lookup) tables: equipment types and their technical fields,
-- document types, job, defect and order statuses, priorities, job categories, causes and
-- circumstances, defect modes, causes and detection, non-conformance codes, measurement types
-- and values, personnel categories, account codes, object group types, standard task types,
-- resource labels and statuses, activity types, KPI types, job specification codes, workflow
-- types and the other codes the forms look up. Descriptions in the six languages the code
-- appends (beskrivelse_ + cStartData.LangSuffix).

CREATE TABLE t77utstyr_type (
  utstyr_k       VARCHAR2(30) NOT NULL,
  kategori       VARCHAR2(20) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t77utstyr_type_pk PRIMARY KEY (utstyr_k, kategori));

CREATE TABLE t113dok_type (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  type_start     VARCHAR2(500),
  type_ext       VARCHAR2(30),
  CONSTRAINT t113dok_type_pk PRIMARY KEY (kode));

CREATE TABLE t136tekn_type (
  utstyr_k     VARCHAR2(30) NOT NULL,
  kategori     VARCHAR2(20) NOT NULL,
  tek_nr       NUMBER(6) NOT NULL,
  sortering    NUMBER(6),
  ledetekst_no VARCHAR2(255),
  ledetekst_en VARCHAR2(255),
  ledetekst_se VARCHAR2(255),
  ledetekst_de VARCHAR2(255),
  ledetekst_es VARCHAR2(255),
  ledetekst_fr VARCHAR2(255),
  enhet        VARCHAR2(40),
  laast        VARCHAR2(1),
  obligatorisk VARCHAR2(1),
  gruppering   VARCHAR2(255),
  gruppetype   VARCHAR2(30),
  felttype     VARCHAR2(30),
  lov_type     VARCHAR2(30),
  lov_sql      VARCHAR2(2000),
  validatetype VARCHAR2(30),
  validatesql  VARCHAR2(2000),
  CONSTRAINT t136tekn_type_pk PRIMARY KEY (utstyr_k, kategori, tek_nr));

CREATE TABLE t136tekn_type_values (
  utstyr_k       VARCHAR2(30) NOT NULL,
  kategori       VARCHAR2(20) NOT NULL,
  tek_nr         NUMBER(6) NOT NULL,
  value_code     VARCHAR2(255) NOT NULL,
  description_no VARCHAR2(255),
  description_en VARCHAR2(255),
  description_se VARCHAR2(255),
  description_de VARCHAR2(255),
  description_es VARCHAR2(255),
  description_fr VARCHAR2(255),
  CONSTRAINT t136tekn_type_values_pk PRIMARY KEY (utstyr_k, kategori, tek_nr, value_code));

CREATE TABLE t124arsak (
  arsak_k        VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  status_k       VARCHAR2(1),
  CONSTRAINT t124arsak_pk PRIMARY KEY (arsak_k));

CREATE TABLE jtjobbstatusnavn (
  kode           VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT jtjobbstatusnavn_pk PRIMARY KEY (kode));

CREATE TABLE jtfeilstatusnavn (
  kode           VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  sortering      NUMBER(6),
  CONSTRAINT jtfeilstatusnavn_pk PRIMARY KEY (kode));

CREATE TABLE jtbeststatusnavn (
  type           VARCHAR2(10) NOT NULL,
  kode           VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT jtbeststatusnavn_pk PRIMARY KEY (type, kode));

CREATE TABLE jtprioritet (
  kategori     VARCHAR2(20) NOT NULL,
  kode         VARCHAR2(10) NOT NULL,
  ledetekst_no VARCHAR2(255),
  ledetekst_en VARCHAR2(255),
  ledetekst_se VARCHAR2(255),
  ledetekst_de VARCHAR2(255),
  ledetekst_es VARCHAR2(255),
  ledetekst_fr VARCHAR2(255),
  sortering    NUMBER(6),
  CONSTRAINT jtprioritet_pk PRIMARY KEY (kategori, kode));

CREATE TABLE t23jobb_kategori (
  jobbkat_k      VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  status         VARCHAR2(1),
  indeks         NUMBER(12),
  flagged        VARCHAR2(1),
  CONSTRAINT t23jobb_kategori_pk PRIMARY KEY (jobbkat_k));

CREATE TABLE t123omstendighet (
  omstendig_k    VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  status_k       VARCHAR2(1),
  CONSTRAINT t123omstendighet_pk PRIMARY KEY (omstendig_k));

CREATE TABLE t116feilmode (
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
  CONSTRAINT t116feilmode_pk PRIMARY KEY (kode));

CREATE TABLE t117feilaarsak (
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
  CONSTRAINT t117feilaarsak_pk PRIMARY KEY (kode));

CREATE TABLE t118feildeteksjon (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t118feildeteksjon_pk PRIMARY KEY (kode));

CREATE TABLE t138avvikstype (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t138avvikstype_pk PRIMARY KEY (kode));

CREATE TABLE t139av_konsekvens (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t139av_konsekvens_pk PRIMARY KEY (kode));

CREATE TABLE t140av_komraade (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t140av_komraade_pk PRIMARY KEY (kode));

CREATE TABLE t141av_prosedyre (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t141av_prosedyre_pk PRIMARY KEY (kode));

CREATE TABLE t157maletype (
  maletype       VARCHAR2(30) NOT NULL,
  verditype      VARCHAR2(1),
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t157maletype_pk PRIMARY KEY (maletype));

CREATE TABLE t158maletype_verdi (
  maletype       VARCHAR2(30) NOT NULL,
  rang           NUMBER(12) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t158maletype_verdi_pk PRIMARY KEY (maletype, rang));

CREATE TABLE t41personell_kategori (
  perskat_k      VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  pris           NUMBER(15,2),
  pris0          NUMBER(15,2),
  intern_time    VARCHAR2(1),
  status         VARCHAR2(1),
  CONSTRAINT t41personell_kategori_pk PRIMARY KEY (perskat_k));

CREATE TABLE t151artskode (
  kode        VARCHAR2(30) NOT NULL,
  navn        VARCHAR2(255),
  skjult_kode VARCHAR2(1),
  CONSTRAINT t151artskode_pk PRIMARY KEY (kode));

CREATE TABLE t152avgiftskode (
  kode       VARCHAR2(30) NOT NULL,
  navn       VARCHAR2(255),
  avg_type   VARCHAR2(1),
  sats_belop NUMBER(15,2),
  CONSTRAINT t152avgiftskode_pk PRIMARY KEY (kode));

CREATE TABLE t153objektkode (
  kode     VARCHAR2(30) NOT NULL,
  navn     VARCHAR2(255),
  aar      NUMBER(15,4),
  gruppe_k VARCHAR2(30),
  omrade_k VARCHAR2(30),
  CONSTRAINT t153objektkode_pk PRIMARY KEY (kode));

CREATE TABLE t154aktivitetskode (
  kode     VARCHAR2(30) NOT NULL,
  navn     VARCHAR2(255),
  firma_k  VARCHAR2(30),
  person_k VARCHAR2(30),
  CONSTRAINT t154aktivitetskode_pk PRIMARY KEY (kode));

CREATE TABLE t186art_avg (
  art    VARCHAR2(30) NOT NULL,
  avgift VARCHAR2(30) NOT NULL,
  CONSTRAINT t186art_avg_pk PRIMARY KEY (art, avgift));

CREATE TABLE objgrptype (
  objgrp_code    VARCHAR2(30) NOT NULL,
  objgrp_type    VARCHAR2(30) NOT NULL,
  description    VARCHAR2(255),
  description_no VARCHAR2(255),
  description_en VARCHAR2(255),
  description_se VARCHAR2(255),
  description_de VARCHAR2(255),
  description_es VARCHAR2(255),
  description_fr VARCHAR2(255),
  active_flag    VARCHAR2(1),
  unittype       VARCHAR2(30),
  fsmodule       VARCHAR2(30),
  genfromstd     VARCHAR2(1),
  taskproc_code  VARCHAR2(30),
  CONSTRAINT objgrptype_pk PRIMARY KEY (objgrp_code, objgrp_type));

CREATE TABLE objsubgrp (
  objgrp_code    VARCHAR2(30) NOT NULL,
  objsubgrp_code VARCHAR2(30) NOT NULL,
  description_no VARCHAR2(255),
  description_en VARCHAR2(255),
  description_se VARCHAR2(255),
  description_de VARCHAR2(255),
  description_es VARCHAR2(255),
  description_fr VARCHAR2(255),
  genfromstd     VARCHAR2(1),
  CONSTRAINT objsubgrp_pk PRIMARY KEY (objgrp_code, objsubgrp_code));

CREATE TABLE std_tasktype (
  tasktype_code   VARCHAR2(30) NOT NULL,
  parent_code     VARCHAR2(30),
  codelevel       NUMBER(6),
  description_no  VARCHAR2(255),
  description_en  VARCHAR2(255),
  description_se  VARCHAR2(255),
  description_de  VARCHAR2(255),
  description_es  VARCHAR2(255),
  description_fr  VARCHAR2(255),
  created_from_ns VARCHAR2(1),
  ns_version      VARCHAR2(30),
  ns_code         VARCHAR2(30),
  CONSTRAINT std_tasktype_pk PRIMARY KEY (tasktype_code));

CREATE TABLE reslabels (
  kategori       VARCHAR2(30) NOT NULL,
  label          VARCHAR2(30) NOT NULL,
  labelfarge     VARCHAR2(30),
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  sortering      NUMBER(6),
  status         VARCHAR2(10),
  CONSTRAINT reslabels_pk PRIMARY KEY (kategori, label));

CREATE TABLE resstatuses (
  kategori       VARCHAR2(30) NOT NULL,
  status         VARCHAR2(30) NOT NULL,
  statusfarge    VARCHAR2(30),
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  sortering      NUMBER(6),
  parametername  VARCHAR2(60),
  CONSTRAINT resstatuses_pk PRIMARY KEY (kategori, status));

CREATE TABLE aktivitetstyper (
  kategori       VARCHAR2(30) NOT NULL,
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  privat         VARCHAR2(1),
  CONSTRAINT aktivitetstyper_pk PRIMARY KEY (kategori, kode));

CREATE TABLE kpicharttype (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT kpicharttype_pk PRIMARY KEY (kode));

CREATE TABLE jtmaltallstyper (
  mttype         VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  prosedyrenavn  VARCHAR2(255),
  mtsql          CLOB,
  argumentfield  VARCHAR2(255),
  valuefield     VARCHAR2(255),
  seriesfield    VARCHAR2(255),
  arg_rotation   NUMBER(6),
  defaultview    VARCHAR2(255),
  gentime        DATE,
  CONSTRAINT jtmaltallstyper_pk PRIMARY KEY (mttype));

CREATE TABLE t220jobbspes_kode (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  prosj_ref      VARCHAR2(30),
  CONSTRAINT t220jobbspes_kode_pk PRIMARY KEY (kode));

CREATE TABLE t273workflow_types (
  kategori       VARCHAR2(30) NOT NULL,
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t273workflow_types_pk PRIMARY KEY (kategori, kode));

CREATE TABLE t249jobbtyper (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t249jobbtyper_pk PRIMARY KEY (kode));

CREATE TABLE t127klassifisering (
  viktig_k       VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t127klassifisering_pk PRIMARY KEY (viktig_k));

CREATE TABLE t148tema (
  tema_k VARCHAR2(30) NOT NULL,
  tema_t VARCHAR2(255),
  CONSTRAINT t148tema_pk PRIMARY KEY (tema_k));

CREATE TABLE t149firma (
  firma_k     VARCHAR2(30) NOT NULL,
  firma_navn  VARCHAR2(255),
  firma_t     VARCHAR2(255),
  besoksadr   VARCHAR2(255),
  postnr      VARCHAR2(10),
  poststed    VARCHAR2(100),
  land        VARCHAR2(100),
  telefon     VARCHAR2(30),
  telefax     VARCHAR2(30),
  web_adresse VARCHAR2(255),
  kundenr     VARCHAR2(30),
  merknad     VARCHAR2(2000),
  CONSTRAINT t149firma_pk PRIMARY KEY (firma_k));

CREATE TABLE t171koder_utstyr (
  kodetype VARCHAR2(30),
  kode     VARCHAR2(30),
  rel_kode VARCHAR2(30),
  rk1      VARCHAR2(30),
  rk2      VARCHAR2(30),
  rk3      VARCHAR2(30),
  rk4      VARCHAR2(30),
  rk5      VARCHAR2(30));

CREATE TABLE t32lagrings_kode (
  lagring_k      VARCHAR2(30) NOT NULL,
  type           VARCHAR2(30),
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t32lagrings_kode_pk PRIMARY KEY (lagring_k));

CREATE TABLE t63vedl_holds_kode (
  vedlhold_k     VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t63vedl_holds_kode_pk PRIMARY KEY (vedlhold_k));

CREATE TABLE t74relasjonskode (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t74relasjonskode_pk PRIMARY KEY (kode));

CREATE TABLE t239sja_konf (
  sjapkt_nr       NUMBER(12) NOT NULL,
  sja_beskrivelse CLOB,
  beskrivelse_no  VARCHAR2(255),
  beskrivelse_en  VARCHAR2(255),
  beskrivelse_se  VARCHAR2(255),
  beskrivelse_de  VARCHAR2(255),
  beskrivelse_es  VARCHAR2(255),
  beskrivelse_fr  VARCHAR2(255),
  CONSTRAINT t239sja_konf_pk PRIMARY KEY (sjapkt_nr));

CREATE TABLE t228arbeidsordre (
  kode           VARCHAR2(30) NOT NULL,
  status         VARCHAR2(1),
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t228arbeidsordre_pk PRIMARY KEY (kode));

CREATE TABLE t248avskrivning (
  kode VARCHAR2(30) NOT NULL,
  navn VARCHAR2(255),
  CONSTRAINT t248avskrivning_pk PRIMARY KEY (kode));

CREATE TABLE t268personsikkerhet (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  prioritet      VARCHAR2(10),
  CONSTRAINT t268personsikkerhet_pk PRIMARY KEY (kode));

CREATE TABLE t18instans (
  inst_k     VARCHAR2(30) NOT NULL,
  instnavn   VARCHAR2(255),
  refpers    VARCHAR2(255),
  adr_t1     VARCHAR2(255),
  adr_t2     VARCHAR2(255),
  adr_t3     VARCHAR2(255),
  adr_t4     VARCHAR2(255),
  telefon    VARCHAR2(30),
  telefax    VARCHAR2(30),
  telex      VARCHAR2(30),
  mobil_tlf  VARCHAR2(30),
  instinfo_t VARCHAR2(2000),
  CONSTRAINT t18instans_pk PRIMARY KEY (inst_k));

CREATE TABLE hazopledeord (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  type           VARCHAR2(10),
  CONSTRAINT hazopledeord_pk PRIMARY KEY (kode));

CREATE TABLE t226kurs (
  kurs_k         VARCHAR2(30) NOT NULL,
  kategori       VARCHAR2(10) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT t226kurs_pk PRIMARY KEY (kurs_k, kategori));

CREATE TABLE tidsenheter (
  kode           VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT tidsenheter_pk PRIMARY KEY (kode));
-- The job activities (InitiativeModule CodeDescriptionDatabaseHandler).
CREATE TABLE t258jobbaktivitet (
  kode VARCHAR2(50) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  CONSTRAINT t258jobbaktivitet_pk PRIMARY KEY (kode));
