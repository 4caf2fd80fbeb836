-- jt_setuptabs_tab: the setup and configuration tables (the customer, the parameters, the users and
-- their rights, the modules, menus and navigator, the stored queries, the object framework and its
-- captions, the texts, the admin, search and mail tables). One statement a table, each ending with
-- the only semicolon on its last line (cJTDBUpdate.ExecuteTextFile reads the script line by line).
-- The customer of this database (cStartData's start data): its licence, database version and application name, the addresses, the logo, the icon and the footnote of the reports. Empty in the seed: the licence is the customer's.
CREATE TABLE jt_kunde (
  pos VARCHAR2(10) NOT NULL,
  kundenr VARCHAR2(30),
  navn VARCHAR2(100),
  lisensid VARCHAR2(200),
  antlis NUMBER,
  dbversjon VARCHAR2(30),
  appnavn VARCHAR2(50),
  firmalogo BLOB,
  wofootnote BLOB,
  firmaikon BLOB,
  stdtype VARCHAR2(30),
  stdexecutiontxt VARCHAR2(2000),
  path_log VARCHAR2(500),
  lev_ref_pers VARCHAR2(255),
  lev_adr_t1 VARCHAR2(255),
  lev_adr_t2 VARCHAR2(255),
  lev_adr_t3 VARCHAR2(255),
  lev_adr_t4 VARCHAR2(255),
  lev_adr_t5 VARCHAR2(255),
  lev_adr_t6 VARCHAR2(255),
  lev_adr_t7 VARCHAR2(255),
  lev_adr_t8 VARCHAR2(255),
  lev_tlf VARCHAR2(255),
  lev_fax VARCHAR2(255),
  lev_epost VARCHAR2(255),
  fak_ref_pers VARCHAR2(255),
  fak_adr_t1 VARCHAR2(255),
  fak_adr_t2 VARCHAR2(255),
  fak_adr_t3 VARCHAR2(255),
  fak_adr_t4 VARCHAR2(255),
  fak_adr_t5 VARCHAR2(255),
  fak_adr_t6 VARCHAR2(255),
  fak_adr_t7 VARCHAR2(255),
  fak_adr_t8 VARCHAR2(255),
  fak_tlf VARCHAR2(255),
  fak_fax VARCHAR2(255),
  fak_epost VARCHAR2(255),
  CONSTRAINT jt_kunde_pk PRIMARY KEY (pos));

-- The program's parameters (cStartData.GetParameter, cObjectConfig): name, value and descriptions.
CREATE TABLE jtparameters (
  parametername VARCHAR2(100) NOT NULL,
  description_de VARCHAR2(2000),
  description_en VARCHAR2(2000),
  description_es VARCHAR2(2000),
  description_fr VARCHAR2(2000),
  description_no VARCHAR2(2000),
  description_se VARCHAR2(2000),
  isytype VARCHAR2(30),
  modul VARCHAR2(50),
  parametervalue VARCHAR2(2000),
  standard VARCHAR2(10),
  CONSTRAINT jtparameters_pk PRIMARY KEY (parametername));

-- The users: rights per module, settings, and the window layout that cJTWinLayout.SetControlSizes reads and cJTExplorerTL.BeforeClose writes.
CREATE TABLE t11bruker (
  brukerid VARCHAR2(30) NOT NULL,
  arkiv VARCHAR2(30),
  avdeling VARCHAR2(255),
  avtale VARCHAR2(30),
  avvik VARCHAR2(30),
  bestilling VARCHAR2(30),
  brukerrolle VARCHAR2(30),
  bruksretter VARCHAR2(30),
  budsjett VARCHAR2(30),
  cad VARCHAR2(30),
  closejob_priv VARCHAR2(30),
  createjob_priv VARCHAR2(30),
  dbuserid VARCHAR2(30),
  dok_sjekkut_sti VARCHAR2(500),
  dokument VARCHAR2(30),
  eba VARCHAR2(30),
  energi VARCHAR2(30),
  epost VARCHAR2(255),
  feilrapp VARCHAR2(30),
  fontsize NUMBER,
  grunneiendommer VARCHAR2(30),
  height NUMBER(10),
  jobordre VARCHAR2(30),
  jobspes VARCHAR2(30),
  jtcolors VARCHAR2(100),
  kjopsalg VARCHAR2(30),
  korrespond VARCHAR2(30),
  kunderep VARCHAR2(30),
  laas VARCHAR2(30),
  lager VARCHAR2(30),
  maledata VARCHAR2(30),
  media VARCHAR2(30),
  miljo VARCHAR2(30),
  movejob_priv VARCHAR2(30),
  navn VARCHAR2(255),
  nokkelreg VARCHAR2(30),
  objectid NUMBER(12),
  okonomi VARCHAR2(30),
  osauthent VARCHAR2(30),
  palegg VARCHAR2(30),
  panelsetup VARCHAR2(50),
  passord VARCHAR2(100),
  permitend_priv VARCHAR2(30),
  permitstart_priv VARCHAR2(30),
  pictureviewer VARCHAR2(255),
  planjob_priv VARCHAR2(30),
  prk VARCHAR2(30),
  profil VARCHAR2(30),
  prosjekt VARCHAR2(30),
  rcm VARCHAR2(30),
  renhold VARCHAR2(30),
  repfilename VARCHAR2(500),
  repfiletype VARCHAR2(30),
  rol_inns VARCHAR2(30),
  rol_kod VARCHAR2(30),
  rol_rut VARCHAR2(30),
  rol_sup VARCHAR2(30),
  samlemapper VARCHAR2(10),
  sokemoduler VARCHAR2(2000),
  splitlist NUMBER(10),
  splitsearch NUMBER(10),
  splittree NUMBER(10),
  sprak VARCHAR2(30),
  status VARCHAR2(30),
  stilling VARCHAR2(255),
  support VARCHAR2(30),
  telefax VARCHAR2(255),
  telefon VARCHAR2(255),
  tilstandsreg VARCHAR2(30),
  timereg VARCHAR2(30),
  type VARCHAR2(30),
  userimage NUMBER(12),
  usermustchangepassword VARCHAR2(1),
  utleie VARCHAR2(30),
  utstyr VARCHAR2(30),
  utviklsak VARCHAR2(30),
  vedlikehold VARCHAR2(30),
  width NUMBER(10),
  wstate VARCHAR2(30),
  x_pos NUMBER(10),
  y_pos NUMBER(10),
  debug VARCHAR2(10),
  destination VARCHAR2(255),
  nocopies NUMBER(10),
  norecords NUMBER(10),
  created_by VARCHAR2(30),
  created_date DATE,
  modified_by VARCHAR2(30),
  modified_date DATE,
  CONSTRAINT t11bruker_pk PRIMARY KEY (brukerid));

-- The persons (resources): internal persons are the users (brukerid), their department (avd) and category.
CREATE TABLE t146person (
  firma_k VARCHAR2(30) NOT NULL,
  person_k VARCHAR2(30) NOT NULL,
  add_wage_amount NUMBER,
  add_wage_pct NUMBER,
  adr_t1 VARCHAR2(255),
  adr_t2 VARCHAR2(255),
  adr_t3 VARCHAR2(255),
  adr_t4 VARCHAR2(255),
  ansatt_dato DATE,
  ansv_kode VARCHAR2(30),
  ansvbestill VARCHAR2(30),
  ansvutfor VARCHAR2(30),
  arbeidsgruppe VARCHAR2(30),
  att_kode VARCHAR2(30),
  avd VARCHAR2(50),
  brukerid VARCHAR2(30),
  created_by VARCHAR2(30),
  created_date DATE,
  dir_tlf VARCHAR2(255),
  emp_week_hours NUMBER,
  emp_work_pct NUMBER,
  emp_year_hours NUMBER,
  epost VARCHAR2(255),
  flagged VARCHAR2(30),
  fodt_dato DATE,
  fravar_fra DATE,
  fravar_til DATE,
  fsemp_status VARCHAR2(32),
  funksjon VARCHAR2(255),
  godkjenn VARCHAR2(30),
  gross_y_wage NUMBER,
  initialer VARCHAR2(30),
  initiative_responsible VARCHAR2(30),
  kopi_til VARCHAR2(30),
  last_update_date DATE,
  lonn_k VARCHAR2(30),
  mailbox VARCHAR2(500),
  may_approve_invoices NUMBER(10),
  may_approve_leases NUMBER(10),
  may_generate_invoicing_data NUMBER(10),
  merknad VARCHAR2(2000),
  mobil_tlf VARCHAR2(255),
  modified_by VARCHAR2(30),
  modified_date DATE,
  mottaker VARCHAR2(30),
  objectid NUMBER(12),
  paaror1_adr_t1 VARCHAR2(255),
  paaror1_adr_t2 VARCHAR2(255),
  paaror1_adr_t3 VARCHAR2(255),
  paaror1_adr_t4 VARCHAR2(255),
  paaror1_mobil VARCHAR2(255),
  paaror1_navn VARCHAR2(255),
  paaror1_rel VARCHAR2(255),
  paaror1_t1 VARCHAR2(255),
  paaror1_t2 VARCHAR2(255),
  paaror1_t3 VARCHAR2(255),
  paaror1_t4 VARCHAR2(255),
  paaror1_telefon VARCHAR2(255),
  paaror2_adr_t1 VARCHAR2(255),
  paaror2_adr_t2 VARCHAR2(255),
  paaror2_adr_t3 VARCHAR2(255),
  paaror2_adr_t4 VARCHAR2(255),
  paaror2_mobil VARCHAR2(255),
  paaror2_navn VARCHAR2(255),
  paaror2_rel VARCHAR2(255),
  paaror2_t1 VARCHAR2(255),
  paaror2_t2 VARCHAR2(255),
  paaror2_t3 VARCHAR2(255),
  paaror2_t4 VARCHAR2(255),
  paaror2_telefon VARCHAR2(255),
  pers_kat VARCHAR2(50),
  person_t VARCHAR2(255),
  prosjektansv VARCHAR2(30),
  renholder VARCHAR2(30),
  saksbeh VARCHAR2(30),
  sluttet_dato DATE,
  status VARCHAR2(30),
  stedfortreder VARCHAR2(30),
  stedfortreder_firma VARCHAR2(30),
  stilling VARCHAR2(255),
  utfor VARCHAR2(30),
  CONSTRAINT t146person_pk PRIMARY KEY (firma_k, person_k));

-- The licensed modules (cStartData.CheckOneModule).
CREATE TABLE t131moduler (
  modul VARCHAR2(50) NOT NULL,
  CONSTRAINT t131moduler_pk PRIMARY KEY (modul));

-- A user's rights per area (kategori, omrade_k) or object (objid).
CREATE TABLE t122bruk_o (
  brukerid VARCHAR2(30),
  kategori VARCHAR2(30),
  nivaa NUMBER(10),
  objid NUMBER(12),
  omrade_k VARCHAR2(255),
  rettighet VARCHAR2(30));

-- The departments (job categories) of a user.
CREATE TABLE t122bruk_a (
  brukerid VARCHAR2(30) NOT NULL,
  jobbkat_k VARCHAR2(50) NOT NULL,
  CONSTRAINT t122bruk_a_pk PRIMARY KEY (brukerid, jobbkat_k));

-- Menu rows: the ribbon groups per node (cJTRibbonControl.ItemsFromDB and GetToolbarFromDB) and the context menus (cJTPopupMenu, POPUP rows).
CREATE TABLE jtmenyelementer (
  kategori VARCHAR2(50) NOT NULL,
  nivaa NUMBER(10) NOT NULL,
  variant VARCHAR2(50) NOT NULL,
  navn VARCHAR2(100) NOT NULL,
  brukerid VARCHAR2(30),
  hendelse VARCHAR2(255),
  ikon VARCHAR2(100),
  isytype VARCHAR2(30),
  kommando VARCHAR2(2000),
  ledetekst_de VARCHAR2(255),
  ledetekst_en VARCHAR2(255),
  ledetekst_es VARCHAR2(255),
  ledetekst_fr VARCHAR2(255),
  ledetekst_no VARCHAR2(255),
  ledetekst_se VARCHAR2(255),
  menytype VARCHAR2(30),
  modul VARCHAR2(50),
  sortering NUMBER(10),
  standard VARCHAR2(10),
  startgruppe VARCHAR2(30),
  stortikon VARCHAR2(100),
  tilhorer VARCHAR2(100),
  type VARCHAR2(30),
  CONSTRAINT jtmenyelementer_pk PRIMARY KEY (kategori, nivaa, variant, navn));

-- The module groups of each application type (cJTRibbonControl.InitializeJTModules).
CREATE TABLE jtmodulgrupper (
  apptype VARCHAR2(50) NOT NULL,
  modulgruppe VARCHAR2(50) NOT NULL,
  indeks NUMBER(10),
  isytype VARCHAR2(30),
  jt6modul VARCHAR2(50),
  modulgruppenavn_de VARCHAR2(255),
  modulgruppenavn_en VARCHAR2(255),
  modulgruppenavn_es VARCHAR2(255),
  modulgruppenavn_fr VARCHAR2(255),
  modulgruppenavn_no VARCHAR2(255),
  modulgruppenavn_se VARCHAR2(255),
  modulrettighet VARCHAR2(50),
  standard VARCHAR2(10),
  CONSTRAINT jtmodulgrupper_pk PRIMARY KEY (apptype, modulgruppe));

-- The modules of each application type: the navigator groups (cJTNavBarControl, starttype) and the module menu.
CREATE TABLE jtmoduler (
  apptype VARCHAR2(50) NOT NULL,
  modul VARCHAR2(50) NOT NULL,
  detaljvisning VARCHAR2(50),
  ikonnavn VARCHAR2(100),
  indeks NUMBER(10),
  isytype VARCHAR2(30),
  jt6modul VARCHAR2(50),
  modulgruppe VARCHAR2(50),
  modulnavn_de VARCHAR2(255),
  modulnavn_en VARCHAR2(255),
  modulnavn_es VARCHAR2(255),
  modulnavn_fr VARCHAR2(255),
  modulnavn_no VARCHAR2(255),
  modulnavn_se VARCHAR2(255),
  modulrettighet VARCHAR2(50),
  standard VARCHAR2(10),
  startparam VARCHAR2(255),
  startsql CLOB,
  starttype VARCHAR2(50),
  CONSTRAINT jtmoduler_pk PRIMARY KEY (apptype, modul));

-- The root nodes of the navigator's tree per module (cJTNavBarControl).
CREATE TABLE jtrotnoder (
  modul VARCHAR2(50) NOT NULL,
  rotnodekode VARCHAR2(100) NOT NULL,
  rotnodekategori VARCHAR2(50) NOT NULL,
  rotnodetype VARCHAR2(50) NOT NULL,
  canexpand VARCHAR2(10),
  icon1 VARCHAR2(100),
  icon2 VARCHAR2(100),
  indeks NUMBER(10),
  isytype VARCHAR2(30),
  modulrettighet VARCHAR2(50),
  rotnodenavn_de VARCHAR2(255),
  rotnodenavn_en VARCHAR2(255),
  rotnodenavn_es VARCHAR2(255),
  rotnodenavn_fr VARCHAR2(255),
  rotnodenavn_no VARCHAR2(255),
  rotnodenavn_se VARCHAR2(255),
  rotnodenivaa NUMBER(10),
  rotnodevariant VARCHAR2(50),
  show_detail_form VARCHAR2(10),
  standard VARCHAR2(10),
  userqueryid NUMBER(12),
  CONSTRAINT jtrotnoder_pk PRIMARY KEY (modul, rotnodekode, rotnodekategori, rotnodetype));

-- The stored queries and my-page panels per user (brukerid '%' for all): the SQL is data in sql_tekst.
CREATE TABLE brukersporringer (
  brukerid VARCHAR2(30) NOT NULL,
  indeks NUMBER(10) NOT NULL,
  kategori VARCHAR2(50) NOT NULL,
  apptype VARCHAR2(50),
  avdeling VARCHAR2(50),
  isytype VARCHAR2(30),
  navn VARCHAR2(255),
  navn_de VARCHAR2(255),
  navn_en VARCHAR2(255),
  navn_es VARCHAR2(255),
  navn_fr VARCHAR2(255),
  navn_no VARCHAR2(255),
  navn_se VARCHAR2(255),
  objtabell VARCHAR2(50),
  objvariant VARCHAR2(50),
  parent_category VARCHAR2(50),
  parent_objectid NUMBER(12),
  sql_tekst CLOB,
  standard VARCHAR2(10),
  tooltip_de VARCHAR2(500),
  tooltip_en VARCHAR2(500),
  tooltip_es VARCHAR2(500),
  tooltip_fr VARCHAR2(500),
  tooltip_no VARCHAR2(500),
  tooltip_se VARCHAR2(500),
  vistoolbar VARCHAR2(10),
  xml_id NUMBER(12),
  CONSTRAINT brukersporringer_pk PRIMARY KEY (brukerid, indeks, kategori));

-- A user's saved layouts (XML in a blob, key from the DOCUMENT sequence).
CREATE TABLE bruker_xml (
  document NUMBER(12) NOT NULL,
  brukerid VARCHAR2(30),
  grpsum CLOB,
  layouttype VARCHAR2(255),
  xml BLOB,
  CONSTRAINT bruker_xml_pk PRIMARY KEY (document));

-- The folders and shortcuts of the tree (kategori, parent_objectid).
CREATE TABLE objekter (
  objectid NUMBER(12) NOT NULL,
  avdeling VARCHAR2(50),
  bilde VARCHAR2(100),
  brukerid VARCHAR2(30),
  kategori VARCHAR2(50),
  kode VARCHAR2(100),
  merk VARCHAR2(2000),
  modul VARCHAR2(50),
  navn VARCHAR2(255),
  navn_de VARCHAR2(255),
  navn_en VARCHAR2(255),
  navn_es VARCHAR2(255),
  navn_fr VARCHAR2(255),
  navn_no VARCHAR2(255),
  navn_se VARCHAR2(255),
  parent_objectid NUMBER(12),
  standard VARCHAR2(10),
  timestamp NUMBER(10),
  url VARCHAR2(2000),
  CONSTRAINT objekter_pk PRIMARY KEY (objectid));

-- The object categories per level (kategori, nivaa, type): the tree and list SQL, the summaries and the folders.
CREATE TABLE objektkonfig (
  kategori VARCHAR2(50) NOT NULL,
  nivaa NUMBER(10) NOT NULL,
  type VARCHAR2(50) NOT NULL,
  antkoder NUMBER(10),
  beskrivelse VARCHAR2(2000),
  detaljtabell VARCHAR2(50),
  ekstralisteobjekter VARCHAR2(255),
  isytype VARCHAR2(30),
  listenavn VARCHAR2(100),
  listsql CLOB,
  navn VARCHAR2(255),
  objekttabell VARCHAR2(50),
  parent_kategori VARCHAR2(50),
  samlemapper VARCHAR2(10),
  standard VARCHAR2(10),
  sum_sql1 CLOB,
  sum_sql2 CLOB,
  sum_sql3 CLOB,
  sum_sql4 CLOB,
  sum_text1 VARCHAR2(255),
  sum_text2 VARCHAR2(255),
  sum_text3 VARCHAR2(255),
  sum_text4 VARCHAR2(255),
  tresql CLOB,
  viskode VARCHAR2(10),
  vislisteobjekteritre VARCHAR2(10),
  vissummering VARCHAR2(10),
  vistreobjekter VARCHAR2(10),
  CONSTRAINT objektkonfig_pk PRIMARY KEY (kategori, nivaa, type));

-- The object classes: per category and variant the tables of its data set (cISYObject, cDetails, the list grid).
CREATE TABLE objektklassedefinisjon (
  kategori VARCHAR2(50) NOT NULL,
  variant VARCHAR2(50) NOT NULL,
  child_kategori VARCHAR2(50) NOT NULL,
  ds_tabellnavn VARCHAR2(50) NOT NULL,
  db_tabellnavn VARCHAR2(50),
  def_verdier CLOB,
  detail VARCHAR2(10),
  dsp_felter VARCHAR2(2000),
  hovedtabell VARCHAR2(10),
  ikon VARCHAR2(100),
  isytype VARCHAR2(30),
  kode VARCHAR2(255),
  listnavn VARCHAR2(100),
  listsql CLOB,
  listtabell VARCHAR2(50),
  modul VARCHAR2(50),
  navn_felter VARCHAR2(500),
  node VARCHAR2(10),
  orderbyfields VARCHAR2(500),
  parent_felt VARCHAR2(255),
  pk_felt VARCHAR2(255),
  rel_felter VARCHAR2(500),
  rel_tabell VARCHAR2(50),
  samlemapper VARCHAR2(1000),
  select_kommando CLOB,
  sortering NUMBER(10),
  tabellnavn VARCHAR2(50),
  CONSTRAINT objektklassedefinisjon_pk PRIMARY KEY (kategori, variant, child_kategori, ds_tabellnavn));

-- The captions and layout of the detail forms' fields (cDetails, cDetPanel).
CREATE TABLE objektledetekster (
  kategori VARCHAR2(50) NOT NULL,
  nivaa NUMBER(10) NOT NULL,
  variant VARCHAR2(50) NOT NULL,
  feltnavn VARCHAR2(100) NOT NULL,
  skjermopplosning VARCHAR2(30) NOT NULL,
  brukerid VARCHAR2(30) NOT NULL,
  bredde NUMBER(10),
  bredde_l NUMBER(10),
  brukerendret VARCHAR2(10),
  defaultverdi VARCHAR2(255),
  feltlengde NUMBER(10),
  felttype VARCHAR2(30),
  font VARCHAR2(100),
  hoyde NUMBER(10),
  hoyde_l NUMBER(10),
  isytype VARCHAR2(30),
  ledetekst_de VARCHAR2(255),
  ledetekst_en VARCHAR2(255),
  ledetekst_es VARCHAR2(255),
  ledetekst_fr VARCHAR2(255),
  ledetekst_no VARCHAR2(255),
  ledetekst_se VARCHAR2(255),
  listtype VARCHAR2(50),
  lovsql CLOB,
  lovtype VARCHAR2(50),
  metadata VARCHAR2(255),
  modul VARCHAR2(50),
  obligatorisk VARCHAR2(10),
  oppdaterbart VARCHAR2(10),
  sortering NUMBER(10),
  standard VARCHAR2(10),
  tabellnavn VARCHAR2(50),
  tabpage VARCHAR2(100),
  tooltip_de VARCHAR2(500),
  tooltip_en VARCHAR2(500),
  tooltip_es VARCHAR2(500),
  tooltip_fr VARCHAR2(500),
  tooltip_no VARCHAR2(500),
  tooltip_se VARCHAR2(500),
  validatesql CLOB,
  validatetype VARCHAR2(50),
  vis VARCHAR2(10),
  visformreport VARCHAR2(10),
  webcol NUMBER(10),
  webrow NUMBER(10),
  xpos NUMBER(10),
  xpos_l NUMBER(10),
  ypos NUMBER(10),
  ypos_l NUMBER(10),
  CONSTRAINT objektledetekster_pk PRIMARY KEY (kategori, nivaa, variant, feltnavn, skjermopplosning, brukerid));

-- The columns of the lists (cJTListGrid) and of the detail grids: caption, field, type, width and order.
CREATE TABLE listledetekster (
  listtype VARCHAR2(50) NOT NULL,
  listnavn VARCHAR2(100) NOT NULL,
  indeks NUMBER(10) NOT NULL,
  brukerprofil VARCHAR2(30) NOT NULL,
  brukerid VARCHAR2(30) NOT NULL,
  akkumulert VARCHAR2(10),
  bredde NUMBER(10),
  bredde_l NUMBER(10),
  brukerendret VARCHAR2(10),
  calculate VARCHAR2(255),
  column_filter_mode VARCHAR2(30),
  defaultvalue VARCHAR2(255),
  dspsql CLOB,
  feltnavn VARCHAR2(100),
  felttype VARCHAR2(30),
  hoyde NUMBER(10),
  hoyde_l NUMBER(10),
  ikonnavn VARCHAR2(100),
  isytype VARCHAR2(30),
  kolonne VARCHAR2(100),
  listsql CLOB,
  lovsql CLOB,
  lovtype VARCHAR2(50),
  maxlength NUMBER(10),
  modul VARCHAR2(50),
  obligatorisk VARCHAR2(10),
  overskrift_de VARCHAR2(255),
  overskrift_en VARCHAR2(255),
  overskrift_es VARCHAR2(255),
  overskrift_fr VARCHAR2(255),
  overskrift_no VARCHAR2(255),
  overskrift_se VARCHAR2(255),
  radindeks NUMBER(10),
  sorteringsindeks NUMBER(10),
  sorteringsretning VARCHAR2(30),
  standard VARCHAR2(10),
  tabellnavn VARCHAR2(50),
  tooltip_de VARCHAR2(500),
  tooltip_en VARCHAR2(500),
  tooltip_es VARCHAR2(500),
  tooltip_fr VARCHAR2(500),
  tooltip_no VARCHAR2(500),
  tooltip_se VARCHAR2(500),
  validatesql CLOB,
  validatetype VARCHAR2(50),
  vis VARCHAR2(10),
  visformreport VARCHAR2(10),
  xpos NUMBER(10),
  xpos_l NUMBER(10),
  ypos NUMBER(10),
  ypos_l NUMBER(10),
  CONSTRAINT listledetekster_pk PRIMARY KEY (listtype, listnavn, indeks, brukerprofil, brukerid));

-- The flattened object hierarchy (FDVSQL.ObjektHierarki): each object with its parents' codes and names per level.
CREATE TABLE objekthierarki (
  objid NUMBER(12) NOT NULL,
  parent_objid NUMBER(12),
  nivaa NUMBER(10),
  navn VARCHAR2(255),
  objekttype VARCHAR2(50),
  k1 VARCHAR2(255),
  k1_n VARCHAR2(255),
  k2 VARCHAR2(255),
  k2_n VARCHAR2(255),
  k3 VARCHAR2(255),
  k3_n VARCHAR2(255),
  k4 VARCHAR2(255),
  k4_n VARCHAR2(255),
  k5 VARCHAR2(255),
  k5_n VARCHAR2(255),
  k6 VARCHAR2(255),
  k6_n VARCHAR2(255),
  k7 VARCHAR2(255),
  k7_n VARCHAR2(255),
  k8 VARCHAR2(255),
  k8_n VARCHAR2(255),
  k9 VARCHAR2(255),
  k9_n VARCHAR2(255),
  k10 VARCHAR2(255),
  k10_n VARCHAR2(255),
  CONSTRAINT objekthierarki_pk PRIMARY KEY (objid));

-- The program's texts per language (kode).
CREATE TABLE programtekster (
  kode VARCHAR2(100) NOT NULL,
  isytype VARCHAR2(30),
  tekst_de VARCHAR2(2000),
  tekst_en VARCHAR2(2000),
  tekst_es VARCHAR2(2000),
  tekst_fr VARCHAR2(2000),
  tekst_no VARCHAR2(2000),
  tekst_se VARCHAR2(2000),
  CONSTRAINT programtekster_pk PRIMARY KEY (kode));

-- A user's shortcuts to objects (cJTEvent AddAsShortcut).
CREATE TABLE user_shortcuts (
  userid VARCHAR2(30) NOT NULL,
  objectid NUMBER(12) NOT NULL,
  kategori VARCHAR2(50) NOT NULL,
  CONSTRAINT user_shortcuts_pk PRIMARY KEY (userid, objectid, kategori));

-- The search modules per application type and module (cSearch).
CREATE TABLE jtsokemoduler (
  apptype VARCHAR2(50) NOT NULL,
  modul VARCHAR2(50) NOT NULL,
  sokemodul VARCHAR2(50) NOT NULL,
  avansertindeks NUMBER(10),
  avansertnavn VARCHAR2(30),
  avansertsok VARCHAR2(30),
  fritekstindeks NUMBER(10),
  fritekstnavn VARCHAR2(30),
  fritekston VARCHAR2(30),
  fritekstsok VARCHAR2(30),
  ikonnavn VARCHAR2(30),
  indeks NUMBER(10),
  isytype VARCHAR2(30),
  modulgruppe VARCHAR2(50),
  modulrettighet VARCHAR2(30),
  sokemodulnavn_de VARCHAR2(255),
  sokemodulnavn_en VARCHAR2(255),
  sokemodulnavn_es VARCHAR2(255),
  sokemodulnavn_fr VARCHAR2(255),
  sokemodulnavn_no VARCHAR2(255),
  sokemodulnavn_se VARCHAR2(255),
  standard VARCHAR2(30),
  CONSTRAINT jtsokemoduler_pk PRIMARY KEY (apptype, modul, sokemodul));

-- The user profiles (my page and user setup).
CREATE TABLE brukerprofiler (
  kode VARCHAR2(30) NOT NULL,
  beskrivelse_no VARCHAR2(255),
  beskrivelse_en VARCHAR2(255),
  beskrivelse_se VARCHAR2(255),
  beskrivelse_de VARCHAR2(255),
  beskrivelse_es VARCHAR2(255),
  beskrivelse_fr VARCHAR2(255),
  CONSTRAINT brukerprofiler_pk PRIMARY KEY (kode));

-- The checks before a code is changed or deleted (cCodeDescription).
CREATE TABLE jt_codevalidation (
  table_name VARCHAR2(50) NOT NULL,
  delete_msg_no VARCHAR2(255),
  fk_msg_en VARCHAR2(255),
  fk_msg_no VARCHAR2(255),
  standard VARCHAR2(10),
  validate_sql CLOB,
  CONSTRAINT jt_codevalidation_pk PRIMARY KEY (table_name));

-- The object folders by type and their SQL.
CREATE TABLE jt_objsamlemapper (
  objtypeid VARCHAR2(30) NOT NULL,
  isytype VARCHAR2(30),
  modul VARCHAR2(50),
  navn VARCHAR2(100),
  "sql" CLOB,
  standard VARCHAR2(10),
  CONSTRAINT jt_objsamlemapper_pk PRIMARY KEY (objtypeid));

-- The layout of the reports' fields per category.
CREATE TABLE rapportkonfig (
  kategori VARCHAR2(50) NOT NULL,
  nivaa NUMBER(10) NOT NULL,
  variant VARCHAR2(50) NOT NULL,
  feltnavn VARCHAR2(100) NOT NULL,
  felttype VARCHAR2(30) NOT NULL,
  eierkontroll VARCHAR2(30) NOT NULL,
  bakgrunnsfarge VARCHAR2(30),
  bredde NUMBER,
  bredde_l NUMBER,
  fontnavn VARCHAR2(30),
  fontstorrelse NUMBER(10),
  fontstylus VARCHAR2(30),
  hoyde NUMBER,
  hoyde_l NUMBER,
  ledetekst_de VARCHAR2(255),
  ledetekst_en VARCHAR2(255),
  ledetekst_es VARCHAR2(255),
  ledetekst_fr VARCHAR2(255),
  ledetekst_no VARCHAR2(255),
  ledetekst_se VARCHAR2(255),
  obligatorisk VARCHAR2(10),
  orientering VARCHAR2(30),
  sortering NUMBER(10),
  standard VARCHAR2(10),
  subrapport VARCHAR2(30),
  tabellnavn VARCHAR2(255),
  vis VARCHAR2(10),
  xpos NUMBER,
  xpos_l NUMBER,
  ypos NUMBER,
  ypos_l NUMBER,
  CONSTRAINT rapportkonfig_pk PRIMARY KEY (kategori, nivaa, variant, feltnavn, felttype, eierkontroll));

-- The lists of values of the fields (table, field, type and SQL).
CREATE TABLE isylov (
  kode VARCHAR2(255) NOT NULL,
  antkol NUMBER,
  feltnavn VARCHAR2(255),
  felttype VARCHAR2(60),
  kodekol NUMBER,
  lovsql CLOB,
  lovtype VARCHAR2(30),
  standard VARCHAR2(10),
  tabellnavn VARCHAR2(255),
  visningkol NUMBER,
  vistekolonner VARCHAR2(255),
  CONSTRAINT isylov_pk PRIMARY KEY (kode));

-- The roles.
CREATE TABLE isy_roller (
  rolle_navn VARCHAR2(100) NOT NULL,
  beskrivelse VARCHAR2(500),
  modul VARCHAR2(50),
  rettighet VARCHAR2(50),
  standard VARCHAR2(10),
  CONSTRAINT isy_roller_pk PRIMARY KEY (rolle_navn));

-- The table and field rights of each role.
CREATE TABLE isy_roller_tabeller (
  rolle_navn VARCHAR2(100) NOT NULL,
  tabell_navn VARCHAR2(50) NOT NULL,
  felt_navn VARCHAR2(50) NOT NULL,
  rettighet VARCHAR2(50) NOT NULL,
  object_type VARCHAR2(50),
  standard VARCHAR2(10),
  CONSTRAINT isy_roller_tabeller_pk PRIMARY KEY (rolle_navn, tabell_navn, felt_navn, rettighet));

-- The roles whose grants on a table the change log's table gets (LogAdmin).
CREATE TABLE gardeto_roller_tabeller (
  rolle_navn VARCHAR2(100),
  tabell_navn VARCHAR2(50),
  rettighet VARCHAR2(50));

-- A user's rights per table, field and value (HelpClasses, BrukerAdmin).
CREATE TABLE isy_bruker_rettigheter (
  brukerid VARCHAR2(30) NOT NULL,
  tabell_navn VARCHAR2(50) NOT NULL,
  felt_navn VARCHAR2(50) NOT NULL,
  verdi VARCHAR2(255) NOT NULL,
  rettighet VARCHAR2(30) NOT NULL,
  CONSTRAINT isy_bruker_rettigheter_pk PRIMARY KEY (brukerid, tabell_navn, felt_navn, verdi, rettighet));

-- The operating-system user of each user (cAgressoData).
CREATE TABLE jt_users (
  bruker VARCHAR2(30) NOT NULL,
  maskin VARCHAR2(100),
  os_bruker VARCHAR2(100),
  CONSTRAINT jt_users_pk PRIMARY KEY (bruker));

-- The setup of the outside services: installation and the mail texts (cJTMailSetup, cJTMailMessage). One row.
CREATE TABLE jtexternalsetup (
  bodytext_docalert_de CLOB,
  bodytext_docalert_en CLOB,
  bodytext_docalert_es CLOB,
  bodytext_docalert_fr CLOB,
  bodytext_docalert_no CLOB,
  bodytext_docalert_se CLOB,
  bodytext_exec_de CLOB,
  bodytext_exec_en CLOB,
  bodytext_exec_es CLOB,
  bodytext_exec_fr CLOB,
  bodytext_exec_no CLOB,
  bodytext_exec_se CLOB,
  bodytext_info_de CLOB,
  bodytext_info_en CLOB,
  bodytext_info_es CLOB,
  bodytext_info_fr CLOB,
  bodytext_info_no CLOB,
  bodytext_info_se CLOB,
  clickonceurl VARCHAR2(500),
  inst_type VARCHAR2(30),
  mail_fromaddress VARCHAR2(255),
  mail_fromaddresstype VARCHAR2(30),
  mail_fromname VARCHAR2(255),
  mail_linkurl VARCHAR2(500),
  mail_sendtype VARCHAR2(30),
  rdpfile VARCHAR2(500),
  subjecttext_docalert_de VARCHAR2(255),
  subjecttext_docalert_en VARCHAR2(255),
  subjecttext_docalert_es VARCHAR2(255),
  subjecttext_docalert_fr VARCHAR2(255),
  subjecttext_docalert_no VARCHAR2(255),
  subjecttext_docalert_se VARCHAR2(255),
  subjecttext_exec_de VARCHAR2(255),
  subjecttext_exec_en VARCHAR2(255),
  subjecttext_exec_es VARCHAR2(255),
  subjecttext_exec_fr VARCHAR2(255),
  subjecttext_exec_no VARCHAR2(255),
  subjecttext_exec_se VARCHAR2(255),
  subjecttext_info_de VARCHAR2(255),
  subjecttext_info_en VARCHAR2(255),
  subjecttext_info_es VARCHAR2(255),
  subjecttext_info_fr VARCHAR2(255),
  subjecttext_info_no VARCHAR2(255),
  subjecttext_info_se VARCHAR2(255));

-- The version of the NS3420 code database (cISYCodeForm).
CREATE TABLE versjon (
  versjon VARCHAR2(30));

-- The log of the database updates (cJTDBUpdate).
CREATE TABLE dbupdatelog (
  appversjon VARCHAR2(30),
  dato_oppdatert DATE,
  gml_dbversjon VARCHAR2(30),
  ny_dbversjon VARCHAR2(30),
  updatetype VARCHAR2(30));

-- The field types (cObjectConfig's jt_felttyper commands).
CREATE TABLE jt_felttyper (
  felttype VARCHAR2(30) NOT NULL,
  navn VARCHAR2(30),
  CONSTRAINT jt_felttyper_pk PRIMARY KEY (felttype));

-- The e-mail rules (category WO: status the job status, approval its system status, LEASE ...): receivers, subject and body per language.
CREATE TABLE emailnotifications (
  id NUMBER(12) NOT NULL,
  category VARCHAR2(10),
  auto VARCHAR2(1),
  status VARCHAR2(10),
  approval VARCHAR2(10),
  attachment VARCHAR2(30),
  body_de CLOB,
  body_dk CLOB,
  body_en CLOB,
  body_es CLOB,
  body_fr CLOB,
  body_no CLOB,
  body_se CLOB,
  cc_arbeidsgruppe VARCHAR2(500),
  cc_department VARCHAR2(500),
  cc_person VARCHAR2(500),
  epostmottakere VARCHAR2(2000),
  subject_de VARCHAR2(255),
  subject_dk VARCHAR2(255),
  subject_en VARCHAR2(255),
  subject_es VARCHAR2(255),
  subject_fr VARCHAR2(255),
  subject_no VARCHAR2(255),
  subject_se VARCHAR2(255),
  to_addresses VARCHAR2(2000),
  to_arbeidsgruppe VARCHAR2(500),
  to_department VARCHAR2(500),
  to_person VARCHAR2(500),
  CONSTRAINT emailnotifications_pk PRIMARY KEY (id));

-- The new properties and contracts that a notification mail has been sent for (RentalModule NotificationMail).
CREATE TABLE emailssent (
  pro_code VARCHAR2(50),
  lealease_id NUMBER(12));

-- The work processes (wizards) of my page.
CREATE TABLE arbeidsprosesser (
  kode VARCHAR2(50) NOT NULL,
  kategori VARCHAR2(50),
  modul VARCHAR2(50),
  beskrivelse_no VARCHAR2(500),
  beskrivelse_en VARCHAR2(500),
  beskrivelse_se VARCHAR2(500),
  beskrivelse_de VARCHAR2(500),
  beskrivelse_es VARCHAR2(500),
  beskrivelse_fr VARCHAR2(500),
  konfigtekst_no VARCHAR2(500),
  konfigtekst_en VARCHAR2(500),
  konfigtekst_se VARCHAR2(500),
  konfigtekst_de VARCHAR2(500),
  konfigtekst_es VARCHAR2(500),
  konfigtekst_fr VARCHAR2(500),
  CONSTRAINT arbeidsprosesser_pk PRIMARY KEY (kode));

-- The reminders of an object (rel_object) with their interval.
CREATE TABLE t247varsel (
  rel_object VARCHAR2(30) NOT NULL,
  varsl_nr NUMBER(12) NOT NULL,
  dato_varsel DATE,
  intervall NUMBER(10),
  intervall_enh VARCHAR2(10),
  navn VARCHAR2(255),
  reg_av VARCHAR2(30),
  status VARCHAR2(10),
  tekst VARCHAR2(2000),
  type VARCHAR2(10),
  CONSTRAINT t247varsel_pk PRIMARY KEY (rel_object, varsl_nr));

-- A user's rights per area, the report rights (cRelTables).
CREATE TABLE t122bruk_r (
  brukerid VARCHAR2(30),
  kategori VARCHAR2(30),
  nivaa NUMBER(10),
  omrade_k VARCHAR2(255),
  rettighet VARCHAR2(30));

-- A user's administration rights per area or object (the same columns as t122bruk_o).
CREATE TABLE t122bruk_o_adm (
  brukerid VARCHAR2(30),
  kategori VARCHAR2(30),
  nivaa NUMBER(10),
  objid NUMBER(12),
  omrade_k VARCHAR2(255),
  rettighet VARCHAR2(30));

-- A user's booking rights per area or object (the same columns as t122bruk_o).
CREATE TABLE t122bruk_o_bok (
  brukerid VARCHAR2(30),
  kategori VARCHAR2(30),
  nivaa NUMBER(10),
  objid NUMBER(12),
  omrade_k VARCHAR2(255),
  rettighet VARCHAR2(30));

-- The object categories per level of a special setup (oppsett, cStartData.ConfigType).
CREATE TABLE objektkonfig_spesial (
  oppsett VARCHAR2(50) NOT NULL,
  kategori VARCHAR2(50) NOT NULL,
  nivaa NUMBER(10) NOT NULL,
  type VARCHAR2(50) NOT NULL,
  navn VARCHAR2(255),
  viskode VARCHAR2(10),
  CONSTRAINT objektkonfig_spesial_pk PRIMARY KEY (oppsett, kategori, nivaa, type));

-- The program's tables (LagDBSkript).
CREATE TABLE jttabeller (
  tabellnavn VARCHAR2(50) NOT NULL,
  CONSTRAINT jttabeller_pk PRIMARY KEY (tabellnavn));

-- The tables that the synchronisation from ISY Eiendom copies, in order (ObjektHierarki).
CREATE TABLE isyfdvsyncfromisye (
  table_name VARCHAR2(50) NOT NULL,
  insertorder NUMBER(10),
  status VARCHAR2(500),
  syncdate DATE,
  syncedby VARCHAR2(30),
  CONSTRAINT isyfdvsyncfromisye_pk PRIMARY KEY (table_name));

-- The log of the ISY Eiendom configuration import (LagDBScript).
CREATE TABLE isyeconfiglog (
  databasenavn VARCHAR2(100),
  tabellnavn VARCHAR2(100),
  nokkel VARCHAR2(500),
  melding VARCHAR2(2000));

-- The configuration SQL that the installation's test run checks (isyConfigSQL).
CREATE TABLE debugsporringer (
  tabell VARCHAR2(50) NOT NULL,
  felt VARCHAR2(50) NOT NULL,
  pk1 VARCHAR2(100) NOT NULL,
  pk2 VARCHAR2(100) NOT NULL,
  pk3 VARCHAR2(100) NOT NULL,
  pk4 VARCHAR2(100) NOT NULL,
  wherebetingelse VARCHAR2(2000),
  sporringutvdb CLOB,
  sporringoracle CLOB,
  sporringsql CLOB,
  endret VARCHAR2(30),
  datosjekk DATE,
  CONSTRAINT debugsporringer_pk PRIMARY KEY (tabell, felt, pk1, pk2, pk3, pk4));

-- The status log of the database jobs (cDBJobs).
CREATE TABLE db_job_status (
  kategori VARCHAR2(50),
  dato DATE,
  tekst VARCHAR2(2000));
-- The database jobs that the admin window (cDBJobs) lists and schedules.
CREATE TABLE t184db_jobber (
  jobbid NUMBER(10) NOT NULL,
  navn VARCHAR2(255),
  neste_tid DATE,
  intervall VARCHAR2(30),
  db_jobb NUMBER(10),
  kommando VARCHAR2(255),
  status VARCHAR2(30),
  jobbtype VARCHAR2(1),
  CONSTRAINT t184db_jobber_pk PRIMARY KEY (jobbid));

-- The columns that the change log writes (LogAdmin).
CREATE TABLE columnstolog (
  table_name VARCHAR2(50) NOT NULL,
  column_name VARCHAR2(50) NOT NULL,
  CONSTRAINT columnstolog_pk PRIMARY KEY (table_name, column_name));

-- The settings of a user per application, section and key (GaldeVik DrawingModel).
CREATE TABLE fsregistry (
  fsapplication VARCHAR2(100) NOT NULL,
  fssection VARCHAR2(100) NOT NULL,
  fskey VARCHAR2(100) NOT NULL,
  fsuser_code VARCHAR2(30) NOT NULL,
  fsvalue VARCHAR2(2000),
  CONSTRAINT fsregistry_pk PRIMARY KEY (fsapplication, fssection, fskey, fsuser_code));

