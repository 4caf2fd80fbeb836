-- jt_lobtabs_tab: the tables that hold files as blobs (LanviVan's cLobEvents, FDVLib/JTLib
-- cDBDoc and cImages): documents (key document, from document_seq), original images and their
-- thumbnails (key image, cStartData.ImageFieldName, from image_seq), and the default images
-- of the lists (def_images: 1 equipment, 2 defect), and the text archive's texts (t52tekst_arkiv,
-- its rich text in the blob tekst, format tekst_format).

CREATE TABLE documents (
  document NUMBER(12) NOT NULL,
  format   VARCHAR2(255),
  filename VARCHAR2(500),
  data     BLOB,
  CONSTRAINT documents_pk PRIMARY KEY (document));

CREATE TABLE image_org (
  image    NUMBER(12) NOT NULL,
  format   VARCHAR2(255),
  filename VARCHAR2(500),
  bredde   NUMBER(12),
  hoyde    NUMBER(12),
  data     BLOB,
  dato     DATE,
  modell   VARCHAR2(255),
  size_kb  NUMBER(12),
  fotograf VARCHAR2(255),
  CONSTRAINT image_org_pk PRIMARY KEY (image));

CREATE TABLE image_thb (
  image    NUMBER(12) NOT NULL,
  format   VARCHAR2(255),
  filename VARCHAR2(500),
  data     BLOB,
  CONSTRAINT image_thb_pk PRIMARY KEY (image));

CREATE TABLE def_images (
  im_id    NUMBER(12) NOT NULL,
  navn     VARCHAR2(255),
  data_thb BLOB,
  CONSTRAINT def_images_pk PRIMARY KEY (im_id));

CREATE TABLE t52tekst_arkiv (
  tekst_k       VARCHAR2(30) NOT NULL,
  type          VARCHAR2(1) NOT NULL,
  overskrift_no VARCHAR2(255),
  overskrift_en VARCHAR2(255),
  overskrift_se VARCHAR2(255),
  overskrift_de VARCHAR2(255),
  overskrift_es VARCHAR2(255),
  overskrift_fr VARCHAR2(255),
  tekst_format  VARCHAR2(10),
  tekst         BLOB,
  CONSTRAINT t52tekst_arkiv_pk PRIMARY KEY (tekst_k, type));
