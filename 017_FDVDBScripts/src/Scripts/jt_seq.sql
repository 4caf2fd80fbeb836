-- The sequences of the code: NextObjectId/NextSequenceId's (objid_seq, document_seq, image_seq,
-- tilstavl_seq, resid_seq, maledskjema_seq, maledkurver_seq, gis_link_seq), the ones the code
-- names in its SQL (name.nextval) or passes by name, and the TABLE__COLUMN sequences of the
-- property, rental and invoicing classes (the sequence file isye_seq restarts those of its tables
-- above the largest key in use). The objects' ids (objid_seq) start above the setup's own keys:
-- a user's saved search, indexed by it, is listed (Lagrede søk) only above 100000.
CREATE SEQUENCE objid_seq START WITH 100001;
CREATE SEQUENCE document_seq;
CREATE SEQUENCE image_seq;
CREATE SEQUENCE tilstavl_seq;
CREATE SEQUENCE resid_seq;
CREATE SEQUENCE maledskjema_seq;
CREATE SEQUENCE maledkurver_seq;
CREATE SEQUENCE gis_link_seq;
CREATE SEQUENCE change_log_id_seq;
CREATE SEQUENCE remark_id_seq;
CREATE SEQUENCE checklist_item_id_seq;
CREATE SEQUENCE protrans_checklist_item_id_seq;
CREATE SEQUENCE building_drawing_id_seq;
CREATE SEQUENCE cadscan_seq;
CREATE SEQUENCE rent_update_approval_id_seq;
CREATE SEQUENCE rent_update_deviation_id_seq;
CREATE SEQUENCE contract_seq;
CREATE SEQUENCE initiative_seq;
CREATE SEQUENCE invoice_seq;
CREATE SEQUENCE procurement_seq;
CREATE SEQUENCE subcontract_seq;
CREATE SEQUENCE cadscan__cadscan_id;
CREATE SEQUENCE ecorep__ecorep_id;
CREATE SEQUENCE fsdraw__fsdraw_id;
CREATE SEQUENCE leaexport__leaexport_id;
CREATE SEQUENCE lealease__lealease_id;
CREATE SEQUENCE leaout__leaout_id;
CREATE SEQUENCE leaout_prog__leaout_id;
CREATE SEQUENCE leaoutdet__leaoutdet_id;
CREATE SEQUENCE leaoutdet_prog__leaoutdet_id;
CREATE SEQUENCE leaparagraph__leaparagraph_id;
CREATE SEQUENCE leaseadd__leaseadd_id;
CREATE SEQUENCE leaseorg__leaseorg_id;
CREATE SEQUENCE leasepro__leasepro_id;
CREATE SEQUENCE leaserep__leaserep_id;
CREATE SEQUENCE leasesub__leasesub_id;
CREATE SEQUENCE leasettlement__id;
CREATE SEQUENCE leasettlement_detail__id;
CREATE SEQUENCE leaturn__leaturn_id;
CREATE SEQUENCE leaturndet__leaturndet_id;
CREATE SEQUENCE leavarsel__leavarsel_id;
CREATE SEQUENCE mvndcontsbld__mvndcontsbld_id;
CREATE SEQUENCE probldflat__probldflat_code;
CREATE SEQUENCE proground__proground_code;
CREATE SEQUENCE proleaadd__proleaadd_id;
CREATE SEQUENCE proorg__proorg_id;
CREATE SEQUENCE repaddress__repaddress_id;
CREATE SEQUENCE t277utviklingssak__id;
CREATE SEQUENCE t278utvikling_eiendom__id;
CREATE SEQUENCE t279utvikling_logg__id;
CREATE SEQUENCE t286utviklingkost__id;
CREATE SEQUENCE tilt_kost__kost_id;
