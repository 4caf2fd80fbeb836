/*
 * Defines the equipment record that lives in the utstyr table: its column list, the matching
 * in-memory DataTable, and the SQL commands that read, insert, update and delete its rows through
 * activeconn. The same 87 columns appear in the same order in the select list, the insert and
 * update statements, their parameter lists and the DataTable, which adds one extra column,
 * ind_obj. CreateDataSet builds the object's DataSet from that table and then asks cRelTables and
 * cBudgetCosts to add their related tables to the same DataSet. NewProperties later edits the
 * first utstyr row in it and hands the object id on to cRelTables.
 */
using System;
using System.Linq;
using System.Data;
using JTDBConn;
using JTLib;

namespace WELDEBEX
{
    public partial class cEquipment:cObject
    {
        /// <summary>
        /// Column list shared by the select statement, holding 87 columns in the same order as the
        /// insert statement and the DataTable. Each fragment ends with a comma because the pieces
        /// are joined without separators. A missing comma would merge two column names into one
        /// invalid name.
        /// </summary>
        private const string s_equipmentfieldlist = 
            "k1, k2, k3, k4, k5," +
            "k6, k7, k8, k9, k10, " +
            "km_from, km_to, geotag1, geotag2, geotag3, geotag4, geotag5," +
            "objid, parent_objid, kategori, nivaa, navn," +
            "image_id, driftsmerk, sted, utstyr_k, alt_k," +
            "viktig_k, kontref_k, konto, kostnadssted, url, individoppf, budsjett, fysiskutstyr, lev_k, ansv_pers, " +
            "rcmstatus, diskont, anl_levetid, merk, opprettet_av, opprettet_dato, endret_av, endret_dato, godkjent, " +
            "godkjent_av, godkjent_dato,rcm_erfaring, rcm_anb, rcm_innf, rcm_spm, arbeidsgruppe,avd, eier, cadfile, status, antall," +
            "knr, areal, lengde, x_koord, y_koord, z_koord, enhet," +
            "pro_code, proground_code, proland_code, probld_code, probldfloor_code, probldflat_code, probldzone_code, probldrom_code," +
            "kvalitet, cad_object_handle, objgrp_code, objgrp_type, external_maint_flag, std_vedl, taskproc_code," +
            "rehab_aar, idrift_aar, anskaff_aar, fm_fsdraw_id, fire_fsdraw_id, bim_model_id, timestamp";
        /// <summary>
        /// Holds the DataTable object that CreateDataSet adds to ds_object, so rows reached through
        /// this field and through the DataSet are the same rows.
        /// </summary>
        private DataTable equipmenttable;
        private DataRow equipmentrow;
        /// <summary>
        /// Backing store for NewVariant. Nothing in this file reads it other than that property.
        /// </summary>
        private string s_newvar;
        public static string EquipmentFields
        {
            get
            {
                return s_equipmentfieldlist;
            }
        }
        /// <summary>
        /// Builds the select statement from the shared column list. It has no where clause, so as
        /// built it reads every row of utstyr, and any filtering must be added to the string.
        /// </summary>
        public static string EquipmentSelect
        {
            get
            {
                return "select "+EquipmentFields+" from utstyr";
            }
        }

        /// <summary>
        /// Registers the delete statement on activeconn. The row is matched on objid alone, so one
        /// int parameter is added, and no timestamp is compared here. Any exception while
        /// registering is caught and dropped.
        /// </summary>
        private void SetEquip_DeleteCommand()
        {
            try
            {
                string sdel = "Delete from utstyr where objid = ?";
                activeconn.NewDeleteCommand(sdel);
                // The single ? in the statement is bound to this parameter. Numeric parameters
                // pass 0 as their size.
                activeconn.NewParameter("Delete", "objid", "int", 0);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Plain get/set wrapper around s_newvar. No other code in this file uses it.
        /// </summary>
        public string NewVariant
        {
            get
            {
                return s_newvar;
            }
            set
            {
                s_newvar = value;
            }
        }
        /// <summary>
        /// Exposes the b_addindivid flag unchanged. The field is declared in another part of this
        /// partial class.
        /// </summary>
        public bool AddIndivid
        {
            get
            {
                return b_addindivid;
            }
            set
            {
                b_addindivid = value;
            }
        }
        /// <summary>
        /// Exposes the b_insertparents flag unchanged. The field is declared in another part of
        /// this partial class.
        /// </summary>
        public bool InsertParents
        {
            get
            {
                return b_insertparents;
            }
            set
            {
                b_insertparents = value;
            }
        }
        /// <summary>
        /// Registers the insert statement and its 87 parameters on activeconn. The ? markers carry
        /// no names, so values are matched to parameters by the order in which the parameters are
        /// added. Adding, removing or moving a column means changing the column list, the values
        /// list and these calls together. Any exception during registration is swallowed.
        /// </summary>
        public void SetEquip_InsertCommand()
        {
            try
            {
                // The column list and the values list each hold 87 entries: 10+7+5+9+8+8+15+13+12
                // question marks. objid is one of the inserted columns, so the inserted row
                // carries whatever id the caller put in it, and no id is generated here.
                string sins = "Insert into utstyr (" +
                    "k1, k2, k3, k4, k5," +
                    "k6, k7, k8, k9, k10," +
                    "km_from, km_to, geotag1, geotag2, geotag3, geotag4, geotag5," +
                    "objid, parent_objid, kategori, nivaa, navn, " +
                    "image_id, driftsmerk, sted,utstyr_k,alt_k, viktig_k, kontref_k, konto, " +
                    "kostnadssted, url, individoppf, budsjett, fysiskutstyr, lev_k, ansv_pers, " +
                    "rcmstatus, diskont, anl_levetid, merk, " +
                    "opprettet_av, opprettet_dato, endret_av, endret_dato, godkjent, godkjent_av, godkjent_dato, rcm_erfaring, " +
                    "rcm_anb, rcm_innf, rcm_spm, arbeidsgruppe,avd, eier, cadfile, status, antall,knr, areal, lengde, " +
                    "x_koord, y_koord, z_koord, enhet," +
                    "pro_code, proground_code, proland_code, probld_code, probldfloor_code, probldflat_code, probldzone_code, probldrom_code," +
                    "kvalitet, cad_object_handle, objgrp_code, objgrp_type, external_maint_flag, std_vedl, taskproc_code," +
                    "rehab_aar, idrift_aar, anskaff_aar, fm_fsdraw_id, fire_fsdraw_id, bim_model_id, timestamp) " +
                    "values (?, ?, ?, ?, ?," +
                    "?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                // The parameters below must follow immediately, in the statement's column order.
                activeconn.NewInsertCommand(sins);
                // The number after varchar2 is the string size passed with the parameter, for
                // example 255 for k1 to k10 and 4000 for merk and the rcm_ text columns.
                activeconn.NewParameter("Insert", "k1", "varchar2", 255);
                activeconn.NewParameter("Insert", "k2", "varchar2", 255);
                activeconn.NewParameter("Insert", "k3", "varchar2", 255);
                activeconn.NewParameter("Insert", "k4", "varchar2", 255);
                activeconn.NewParameter("Insert", "k5", "varchar2", 255);
                activeconn.NewParameter("Insert", "k6", "varchar2", 255);
                activeconn.NewParameter("Insert", "k7", "varchar2", 255);
                activeconn.NewParameter("Insert", "k8", "varchar2", 255);
                activeconn.NewParameter("Insert", "k9", "varchar2", 255);
                activeconn.NewParameter("Insert", "k10", "varchar2", 255);
                // km_from and km_to are sent as double, matching the typeof(double) columns in
                // EquipmentTable.
                activeconn.NewParameter("Insert", "km_from", "double", 0);
                activeconn.NewParameter("Insert", "km_to", "double", 0);
                activeconn.NewParameter("Insert", "geotag1", "varchar2", 255);
                activeconn.NewParameter("Insert", "geotag2", "varchar2", 255);
                activeconn.NewParameter("Insert", "geotag3", "varchar2", 255);
                activeconn.NewParameter("Insert", "geotag4", "varchar2", 255);
                activeconn.NewParameter("Insert", "geotag5", "varchar2", 255);

                // objid, parent_objid and nivaa are int parameters. This matches typeof(int) in
                // the DataTable, so the values in those columns must be whole numbers.
                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "parent_objid", "int", 0);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
                activeconn.NewParameter("Insert", "nivaa", "int", 0);
                activeconn.NewParameter("Insert", "navn", "varchar2", 255);
                activeconn.NewParameter("Insert", "image_id", "int", 0);
                activeconn.NewParameter("Insert", "driftsmerk", "varchar2", 30);
                activeconn.NewParameter("Insert", "sted", "varchar2", 255);
                activeconn.NewParameter("Insert", "utstyr_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "alt_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "viktig_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "kontref_k", "varchar2", 15);
                activeconn.NewParameter("Insert", "konto", "varchar2", 30); 
                activeconn.NewParameter("Insert", "kostnadssted", "varchar2", 30);
                activeconn.NewParameter("Insert", "url", "varchar2", 255);
                activeconn.NewParameter("Insert", "individoppf", "varchar2", 1);
                activeconn.NewParameter("Insert", "budsjett", "varchar2", 1);
                activeconn.NewParameter("Insert", "fysiskutstyr", "varchar2", 1);
                activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "ansv_pers", "varchar2", 255);
                activeconn.NewParameter("Insert", "rcmstatus", "varchar2", 10);
                activeconn.NewParameter("Insert", "diskont", "double", 0);
                activeconn.NewParameter("Insert", "anl_levetid", "double", 0);
                activeconn.NewParameter("Insert", "merk", "varchar2", 4000);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                // Date parameters pass 0 as their size. They correspond to DateTime columns in
                // EquipmentTable.
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 0);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "endret_dato", "date", 0);
                activeconn.NewParameter("Insert", "godkjent", "varchar2", 1);
                activeconn.NewParameter("Insert", "godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "godkjent_dato", "date", 0);
                activeconn.NewParameter("Insert", "rcm_erfaring", "varchar2", 4000);
                activeconn.NewParameter("Insert", "rcm_anb", "varchar2", 4000);
                activeconn.NewParameter("Insert", "rcm_innf", "varchar2", 4000);
                activeconn.NewParameter("Insert", "rcm_spm", "varchar2", 4000);
                activeconn.NewParameter("Insert", "arbeidsgruppe", "varchar2", 10);
                activeconn.NewParameter("Insert", "avd", "varchar2", 10);
                activeconn.NewParameter("Insert", "eier", "varchar2", 255);
                activeconn.NewParameter("Insert", "cadfile", "varchar2", 500);
                activeconn.NewParameter("Insert", "status", "varchar2", 10);
                activeconn.NewParameter("Insert", "antall", "double", 0);
                activeconn.NewParameter("Insert", "knr", "varchar2", 20);
                activeconn.NewParameter("Insert", "areal", "double", 0);
                activeconn.NewParameter("Insert", "lengde", "double", 0);
                activeconn.NewParameter("Insert", "x_koord", "double", 0);
                activeconn.NewParameter("Insert", "y_koord", "double", 0);
                activeconn.NewParameter("Insert", "z_koord", "double", 0);
                activeconn.NewParameter("Insert", "enhet", "varchar2", 60);
                activeconn.NewParameter("Insert", "pro_code", "varchar2", 60);
                activeconn.NewParameter("Insert", "proground_code", "varchar2", 60);
                activeconn.NewParameter("Insert", "proland_code", "varchar2", 60);
                activeconn.NewParameter("Insert", "probld_code", "varchar2", 60);
                activeconn.NewParameter("Insert", "probldfloor_code", "varchar2", 60);
                activeconn.NewParameter("Insert", "probldflat_code", "varchar2", 60);
                activeconn.NewParameter("Insert", "probldzone_code", "varchar2", 60);
                activeconn.NewParameter("Insert", "probldrom_code", "varchar2", 60);
                activeconn.NewParameter("Insert", "kvalitet", "varchar2", 60);
                activeconn.NewParameter("Insert", "cad_object_handle", "varchar2", 80);
                activeconn.NewParameter("Insert", "objgrp_code", "varchar2", 30);
                activeconn.NewParameter("Insert", "objgrp_type", "varchar2", 30);
                activeconn.NewParameter("Insert", "external_maint_flag", "varchar2", 1);
                activeconn.NewParameter("Insert", "std_vedl", "varchar2", 1);
                activeconn.NewParameter("Insert", "taskproc_code", "varchar2", 30);
                activeconn.NewParameter("Insert", "rehab_aar", "int", 0);
                activeconn.NewParameter("Insert", "idrift_aar", "int", 0);
                activeconn.NewParameter("Insert", "anskaff_aar", "int", 0);
                activeconn.NewParameter("Insert", "fm_fsdraw_id", "int", 0);
                activeconn.NewParameter("Insert", "fire_fsdraw_id", "int", 0);
                activeconn.NewParameter("Insert", "bim_model_id", "int", 0);
                // timestamp is stored as a 30-character string rather than a date type. It is the
                // 87th and last value, so it fills the final ? in the values list.
                activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Registers the update statement. It sets all 87 columns and then filters on objid and
        /// timestamp, which gives 89 positional parameters in total. Because the where clause also
        /// requires the stored timestamp to equal the supplied one, a row whose timestamp has
        /// changed in the database matches nothing and is left untouched. Any exception during
        /// registration is swallowed.
        /// </summary>
        public void SetEquip_UpdateCommand()
        {
            try
            {
                // objid and timestamp each appear twice: once in the set list and once more in the
                // where clause. The set list can therefore write a new objid and timestamp while
                // the row is located by the values given for the where clause.
                string supd = "Update utstyr set k1 = ?, k2 = ?, k3 = ?, k4 = ?, k5 = ?, k6 = ?, k7 = ?, k8 = ?, k9 = ?, k10 = ?, " +
                            "km_from = ?, km_to = ?, geotag1 = ?, geotag2 = ?, geotag3 = ?, geotag4 = ?, geotag5 = ?, " +
                            "objid = ?, parent_objid = ?, kategori = ?, nivaa = ?, navn = ?, image_id = ?, driftsmerk = ?, sted = ?, "+
                            "utstyr_k = ?, alt_k = ?, viktig_k = ?, kontref_k = ?, konto = ?, " +
                            "kostnadssted = ?, url = ?, individoppf = ?, budsjett = ?, fysiskutstyr = ?, lev_k = ?, ansv_pers = ?, " +
                            "rcmstatus = ?, diskont = ?, anl_levetid = ?, merk = ?, opprettet_av = ?, opprettet_dato = ?, " +
                            "endret_av = ?, endret_dato = ?, godkjent = ?, godkjent_av = ?, godkjent_dato = ?, rcm_erfaring = ?, " +
                            "rcm_anb = ?, rcm_innf = ?, rcm_spm = ?, arbeidsgruppe = ?, avd = ?, eier = ?, cadfile = ?, "+
                            "status = ?, antall = ?, knr = ?, areal = ?, lengde = ?, x_koord = ?, y_koord = ?, z_koord = ?, " +
                            "enhet = ?, pro_code = ?, proground_code = ?, proland_code = ?, probld_code = ?, probldfloor_code = ?, "+
                            "probldflat_code = ?, probldzone_code = ?, probldrom_code = ?, kvalitet = ?, " +
                            "cad_object_handle = ?, objgrp_code = ?, objgrp_type = ?, external_maint_flag = ?, std_vedl = ?, taskproc_code = ?, "+
                            "rehab_aar = ?, idrift_aar = ?, anskaff_aar = ?, fm_fsdraw_id = ?, fire_fsdraw_id = ?, bim_model_id = ?, timestamp = ? "+
                            "where objid = ? and timestamp = ?";
                // The parameter calls below follow the order of the ? markers: 87 for the set
                // list, then 2 for the where clause.
                activeconn.NewUpdateCommand(supd);
                activeconn.NewParameter("Update", "k1", "varchar2", 255);
                activeconn.NewParameter("Update", "k2", "varchar2", 255);
                activeconn.NewParameter("Update", "k3", "varchar2", 255);
                activeconn.NewParameter("Update", "k4", "varchar2", 255);
                activeconn.NewParameter("Update", "k5", "varchar2", 255);
                activeconn.NewParameter("Update", "k6", "varchar2", 255);
                activeconn.NewParameter("Update", "k7", "varchar2", 255);
                activeconn.NewParameter("Update", "k8", "varchar2", 255);
                activeconn.NewParameter("Update", "k9", "varchar2", 255);
                activeconn.NewParameter("Update", "k10", "varchar2", 255);
                activeconn.NewParameter("Update", "km_from", "double", 0);
                activeconn.NewParameter("Update", "km_to", "double", 0);
                activeconn.NewParameter("Update", "geotag1", "varchar2", 255);
                activeconn.NewParameter("Update", "geotag2", "varchar2", 255);
                activeconn.NewParameter("Update", "geotag3", "varchar2", 255);
                activeconn.NewParameter("Update", "geotag4", "varchar2", 255);
                activeconn.NewParameter("Update", "geotag5", "varchar2", 255);
                // objid in the set list is registered with NewParameterNew instead of
                // NewParameter, as is timestamp further down. These two columns are also the ones
                // used by the where clause.
                activeconn.NewParameterNew("Update", "objid", "int", 0);
                activeconn.NewParameter("Update", "parent_objid", "int", 0);
                activeconn.NewParameter("Update", "kategori", "varchar2", 10);
                activeconn.NewParameter("Update", "nivaa", "int", 0);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "image_id", "int", 0);
                activeconn.NewParameter("Update", "driftsmerk", "varchar2", 30);
                activeconn.NewParameter("Update", "sted", "varchar2", 255);
                activeconn.NewParameter("Update", "utstyr_k", "varchar2", 30);
                activeconn.NewParameter("Update", "alt_k", "varchar2", 30);
                activeconn.NewParameter("Update", "viktig_k", "varchar2", 10);
                activeconn.NewParameter("Update", "kontref_k", "varchar2", 15);
                activeconn.NewParameter("Update", "konto", "varchar2", 30);
                activeconn.NewParameter("Update", "kostnadssted", "varchar2", 30);
                activeconn.NewParameter("Update", "url", "varchar2", 255);
                activeconn.NewParameter("Update", "individoppf", "varchar2", 1);
                activeconn.NewParameter("Update", "budsjett", "varchar2", 1);
                activeconn.NewParameter("Update", "fysiskutstyr", "varchar2", 1);
                activeconn.NewParameter("Update", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Update", "ansv_pers", "varchar2", 255);
                activeconn.NewParameter("Update", "rcmstatus", "varchar2", 10);
                activeconn.NewParameter("Update", "diskont", "double", 0);
                activeconn.NewParameter("Update", "anl_levetid", "double", 0);
                activeconn.NewParameter("Update", "merk", "varchar2", 4000);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 0);
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_dato", "date", 0);
                activeconn.NewParameter("Update", "godkjent", "varchar2", 1);
                activeconn.NewParameter("Update", "godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Update", "godkjent_dato", "date", 0);
                activeconn.NewParameter("Update", "rcm_erfaring", "varchar2", 4000);
                activeconn.NewParameter("Update", "rcm_anb", "varchar2", 4000);
                activeconn.NewParameter("Update", "rcm_innf", "varchar2", 4000);
                activeconn.NewParameter("Update", "rcm_spm", "varchar2", 4000);
                activeconn.NewParameter("Update", "arbeidsgruppe", "varchar2", 10);
                activeconn.NewParameter("Update", "avd", "varchar2", 10);
                activeconn.NewParameter("Update", "eier", "varchar2", 255);
                activeconn.NewParameter("Update", "cadfile", "varchar2", 500);
                activeconn.NewParameter("Update", "status", "varchar2", 10);
                activeconn.NewParameter("Update", "antall", "double", 0);
                activeconn.NewParameter("Update", "knr", "varchar2", 20);
                activeconn.NewParameter("Update", "areal", "double", 0);
                activeconn.NewParameter("Update", "lengde", "double", 0);
                activeconn.NewParameter("Update", "x_koord", "double", 0);
                activeconn.NewParameter("Update", "y_koord", "double", 0);
                activeconn.NewParameter("Update", "z_koord", "double", 0);
                activeconn.NewParameter("Update", "enhet", "varchar2", 60);
                activeconn.NewParameter("Update", "pro_code", "varchar2", 60);
                activeconn.NewParameter("Update", "proground_code", "varchar2", 60);
                activeconn.NewParameter("Update", "proland_code", "varchar2", 60);
                activeconn.NewParameter("Update", "probld_code", "varchar2", 60);
                activeconn.NewParameter("Update", "probldfloor_code", "varchar2", 60);
                activeconn.NewParameter("Update", "probldflat_code", "varchar2", 60);
                activeconn.NewParameter("Update", "probldzone_code", "varchar2", 60);
                activeconn.NewParameter("Update", "probldrom_code", "varchar2", 60);
                activeconn.NewParameter("Update", "kvalitet", "varchar2", 60);
                activeconn.NewParameter("Update", "cad_object_handle", "varchar2", 80);
                activeconn.NewParameter("Update", "objgrp_code", "varchar2", 30);
                activeconn.NewParameter("Update", "objgrp_type", "varchar2", 30);
                activeconn.NewParameter("Update", "external_maint_flag", "varchar2", 1);
                activeconn.NewParameter("Update", "std_vedl", "varchar2", 1);
                activeconn.NewParameter("Update", "taskproc_code", "varchar2", 30);
                activeconn.NewParameter("Update", "rehab_aar", "int", 0);
                activeconn.NewParameter("Update", "idrift_aar", "int", 0);
                activeconn.NewParameter("Update", "anskaff_aar", "int", 0);
                activeconn.NewParameter("Update", "fm_fsdraw_id", "int", 0);
                activeconn.NewParameter("Update", "fire_fsdraw_id", "int", 0);
                activeconn.NewParameter("Update", "bim_model_id", "int", 0);
                // Two statements share this line. The first closes the set list with timestamp,
                // and the second starts the where clause with objid. Splitting or reordering them
                // must keep this sequence, or the values would bind to the wrong markers.
                activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30); activeconn.NewParameterOld("Update", "objid", "int", 0);
                // The last ? in the statement is the timestamp of the where clause, registered
                // with NewParameterOld like the objid before it.
                activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Builds an empty utstyr DataTable whose columns mirror the 87 database columns in the
        /// same order and with matching .NET types. It adds one more column, ind_obj, which is not
        /// part of the select, insert or update lists. If any step throws, the method returns null
        /// instead of a partial table, so callers must handle null.
        /// </summary>
        public static DataTable EquipmentTable()
        {
            DataTable dt;
            try
            {
                // The table is named utstyr, and the rest of the class finds it by that name, for
                // example DSObject.Tables["utstyr"] in NewProperties.
                dt = new DataTable("utstyr");
                dt.Columns.Add(new DataColumn("k1", typeof(string)));
                dt.Columns.Add(new DataColumn("k2", typeof(string)));
                dt.Columns.Add(new DataColumn("k3", typeof(string)));
                dt.Columns.Add(new DataColumn("k4", typeof(string)));
                dt.Columns.Add(new DataColumn("k5", typeof(string)));
                dt.Columns.Add(new DataColumn("k6", typeof(string)));
                dt.Columns.Add(new DataColumn("k7", typeof(string)));
                dt.Columns.Add(new DataColumn("k8", typeof(string)));
                dt.Columns.Add(new DataColumn("k9", typeof(string)));
                dt.Columns.Add(new DataColumn("k10", typeof(string)));
                dt.Columns.Add(new DataColumn("km_from", typeof(double)));
                dt.Columns.Add(new DataColumn("km_to", typeof(double)));
                dt.Columns.Add(new DataColumn("geotag1", typeof(string)));
                dt.Columns.Add(new DataColumn("geotag2", typeof(string)));
                dt.Columns.Add(new DataColumn("geotag3", typeof(string)));
                dt.Columns.Add(new DataColumn("geotag4", typeof(string)));
                dt.Columns.Add(new DataColumn("geotag5", typeof(string)));
                // The int columns here correspond to the int parameters in the insert and update
                // commands: objid, parent_objid, nivaa and image_id.
                dt.Columns.Add(new DataColumn("objid", typeof(int)));
                dt.Columns.Add(new DataColumn("parent_objid", typeof(int)));
                dt.Columns.Add(new DataColumn("kategori", typeof(string)));
                dt.Columns.Add(new DataColumn("nivaa", typeof(int)));
                dt.Columns.Add(new DataColumn("navn", typeof(string)));
                dt.Columns.Add(new DataColumn("image_id", typeof(int)));
                dt.Columns.Add(new DataColumn("driftsmerk", typeof(string)));
                dt.Columns.Add(new DataColumn("sted", typeof(string)));
                dt.Columns.Add(new DataColumn("utstyr_k", typeof(string)));
                dt.Columns.Add(new DataColumn("alt_k", typeof(string)));
                dt.Columns.Add(new DataColumn("viktig_k", typeof(string)));
                dt.Columns.Add(new DataColumn("kontref_k", typeof(string)));
                dt.Columns.Add(new DataColumn("konto", typeof(string)));
                dt.Columns.Add(new DataColumn("kostnadssted", typeof(string)));
                dt.Columns.Add(new DataColumn("url", typeof(string)));
                dt.Columns.Add(new DataColumn("individoppf", typeof(string)));
                dt.Columns.Add(new DataColumn("budsjett", typeof(string)));
                dt.Columns.Add(new DataColumn("fysiskutstyr", typeof(string)));
                dt.Columns.Add(new DataColumn("lev_k", typeof(string)));
                dt.Columns.Add(new DataColumn("ansv_pers", typeof(string)));
                dt.Columns.Add(new DataColumn("rcmstatus", typeof(string)));
                dt.Columns.Add(new DataColumn("diskont", typeof(double)));
                dt.Columns.Add(new DataColumn("anl_levetid", typeof(double)));
                dt.Columns.Add(new DataColumn("merk", typeof(string)));
                dt.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                // The DateTime columns match the date parameters: opprettet_dato, endret_dato and
                // godkjent_dato.
                dt.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("endret_av", typeof(string)));
                dt.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("godkjent", typeof(string)));
                dt.Columns.Add(new DataColumn("godkjent_av", typeof(string)));
                dt.Columns.Add(new DataColumn("godkjent_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("rcm_erfaring", typeof(string)));
                dt.Columns.Add(new DataColumn("rcm_anb", typeof(string)));
                dt.Columns.Add(new DataColumn("rcm_innf", typeof(string)));
                dt.Columns.Add(new DataColumn("rcm_spm", typeof(string)));
                dt.Columns.Add(new DataColumn("arbeidsgruppe", typeof(string)));
                dt.Columns.Add(new DataColumn("avd", typeof(string)));
                dt.Columns.Add(new DataColumn("eier", typeof(string)));
                dt.Columns.Add(new DataColumn("cadfile", typeof(string)));
                dt.Columns.Add(new DataColumn("status", typeof(string)));
                dt.Columns.Add(new DataColumn("antall", typeof(double)));
                dt.Columns.Add(new DataColumn("knr", typeof(string)));
                dt.Columns.Add(new DataColumn("areal", typeof(double)));
                dt.Columns.Add(new DataColumn("lengde", typeof(double)));
                dt.Columns.Add(new DataColumn("x_koord", typeof(double)));
                dt.Columns.Add(new DataColumn("y_koord", typeof(double)));
                dt.Columns.Add(new DataColumn("z_koord", typeof(double)));
                dt.Columns.Add(new DataColumn("enhet", typeof(string)));
                dt.Columns.Add(new DataColumn("pro_code", typeof(string)));
                dt.Columns.Add(new DataColumn("proground_code", typeof(string)));
                dt.Columns.Add(new DataColumn("proland_code", typeof(string)));
                dt.Columns.Add(new DataColumn("probld_code", typeof(string)));
                dt.Columns.Add(new DataColumn("probldfloor_code", typeof(string)));
                dt.Columns.Add(new DataColumn("probldflat_code", typeof(string)));
                dt.Columns.Add(new DataColumn("probldzone_code", typeof(string)));
                dt.Columns.Add(new DataColumn("probldrom_code", typeof(string)));
                dt.Columns.Add(new DataColumn("kvalitet", typeof(string)));
                dt.Columns.Add(new DataColumn("cad_object_handle", typeof(string)));
                dt.Columns.Add(new DataColumn("objgrp_code", typeof(string)));
                dt.Columns.Add(new DataColumn("objgrp_type", typeof(string)));
                dt.Columns.Add(new DataColumn("external_maint_flag", typeof(string)));
                dt.Columns.Add(new DataColumn("std_vedl", typeof(string)));
                dt.Columns.Add(new DataColumn("taskproc_code", typeof(string)));
                dt.Columns.Add(new DataColumn("rehab_aar", typeof(int)));
                dt.Columns.Add(new DataColumn("idrift_aar", typeof(int)));
                dt.Columns.Add(new DataColumn("anskaff_aar", typeof(int)));
                dt.Columns.Add(new DataColumn("fm_fsdraw_id", typeof(int)));
                dt.Columns.Add(new DataColumn("fire_fsdraw_id", typeof(int)));
                dt.Columns.Add(new DataColumn("bim_model_id", typeof(int)));
                // timestamp is typed as string in the table as well, matching its varchar2
                // parameter.
                dt.Columns.Add(new DataColumn("timestamp", typeof(string)));
                // ind_obj exists only in memory. It is the 88th column and has no counterpart in
                // EquipmentFields or in either command, so its values are neither loaded by the
                // select nor written back.
                dt.Columns.Add(new DataColumn("ind_obj", typeof(int)));
            }
            catch (Exception)
            {
                // On failure the table is replaced by null rather than returned half-built.
                dt = null;
            }
            return dt;
        }
        /// <summary>
        /// Assembles the object's DataSet: first the utstyr table, then every related table from
        /// cRelTables and the budget tables from cBudgetCosts, all added to the same ds_object. Any
        /// exception at any step sets ds_object to null, discarding tables added up to that point.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                // An existing DataSet is reused instead of replaced. If it already holds a table
                // named utstyr, DataSet.Tables.Add throws, and the catch below then sets ds_object
                // to null.
                if (ds_object == null)
                {
                    ds_object = new DataSet();
                }
                // equipmenttable keeps a reference to the same table that is added to the DataSet
                // on the next line.
                equipmenttable = EquipmentTable();
                ds_object.Tables.Add(equipmenttable);
                // A new cRelTables is created on each call, sharing activeconn with this object.
                oRelTables = new cRelTables(activeconn);
                // The category is assigned before any of the table-building calls below run.
                oRelTables.ParentCategory = sobjcategory;
                oRelTables.t137uts_tekn_DataSet(ref ds_object);
                // Each call receives ds_object by ref and is given a table name. Names must be
                // unique within a DataSet, so the same builder is called with different names.
                oRelTables.t85budsjett_DataSet(ref ds_object, "t85budsjett_obj");
                // t135ressurser_DataSet runs eight times, with the suffixes _p, _r, _d, _e, _v,
                // _s, _k and _b, giving eight separately named tables from one builder.
                oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser_p");
                oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser_r");
                oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser_d");
                oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser_e");
                oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser_v");
                oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser_s");
                oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser_k");
                oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser_b");
                // t114dok_utstyr_DataSet is likewise called twice, with the distinct names _i and
                // _d.
                oRelTables.t114dok_utstyr_DataSet(ref ds_object, "t114dok_utstyr_i");
                oRelTables.t114dok_utstyr_DataSet(ref ds_object, "t114dok_utstyr_d");
                oRelTables.t160tilstander_DataSet(ref ds_object, "t160tilstander");
                oRelTables.t247varsel_DataSet(ref ds_object);
                oRelTables.rel_rcm_objekt_DataSet(ref ds_object, "rel_rcm_objekt_eq");
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_equip");
                oRelTables.t15erstatnings_del_DataSet(ref ds_object, "t15erstatnings_del");
                oRelTables.ObjrelasjonerDataSet(ref ds_object, "objrelasjoner");
                oRelTables.t156konteringselement_DataSet(ref ds_object);
                // The budget tables are added last, to the same DataSet, through a separate
                // cBudgetCosts instance that also uses activeconn.
                oBudgetCosts = new cBudgetCosts(activeconn);
                oBudgetCosts.CreateDataSet(ref ds_object);
            }
            catch (Exception)
            {
                // A failure anywhere above leaves ds_object null, so code that reads the DataSet
                // afterwards must allow for it.
                ds_object = null;
            }
        }

        /// <summary>
        /// Sets the property type of the loaded equipment and then calls
        /// cRelTables.InsertNewDetData with it. The utstyr table must already hold at least one
        /// row, because Rows[0] throws on an empty table. oRelTables must also have been created by
        /// CreateDataSet first.
        /// </summary>
        public override void NewProperties(string s_proptype)
        {
            // The value is read through DSObject, while the call below passes ds_object. A DBNull
            // value becomes an empty string through ToString.
            string sprop = DSObject.Tables["utstyr"].Rows[0]["utstyr_k"].ToString();
            // The row is written only when the stored value differs from the requested one. For
            // example, stored "A" and requested "B" writes "B", while stored "A" and requested "A"
            // skips the write. An empty stored value takes the requested one.
            if (sprop == null || sprop.Length == 0 || sprop!=s_proptype)
            {
                DSObject.Tables["utstyr"].Rows[0]["utstyr_k"] = s_proptype;
            }
            // This runs whether or not the type changed. base.ObjectID is converted with
            // Convert.ToInt32, so it must hold a value convertible to an integer, or the call
            // throws before InsertNewDetData runs.
            oRelTables.InsertNewDetData(ref ds_object, s_proptype, Convert.ToInt32(base.ObjectID));
        }
    }
}
