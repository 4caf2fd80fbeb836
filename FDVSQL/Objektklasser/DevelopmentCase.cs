/*
 * Loads, edits and saves one development case row together with its linked properties, buildings,
 * floors, flats, land, log entries, representatives, cost rows, and document and image links, all
 * held in the shared DataSet ds_object. The constructor builds the DataSet schema through
 * CreateDataSet, then either adds a blank case row or fills every table through GetData. Callers
 * then add rows with the AddNew and Add*Relation methods and edit rows in place. Save writes
 * changes to the database as deletes first, then updates, then inserts, and gives new rows
 * sequence IDs and the case key. The static members delete a whole case in one transaction, build
 * the tree root nodes per case type, and run the advanced and simple searches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Globalization;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using WelriLix;

namespace FDVSQL.Objektklasser
{
    /// <summary>
    /// ds_object is the one DataSet every instance method reads and writes, so CreateDataSet must
    /// run before any other member touches a table; the constructor does this first.
    /// neededmodulepriv, set in the constructor, is the module key used for privilege checks.
    /// </summary>
    public class DevelopmentCase : cObject
    {
        private const string kDevelopmentCaseTableName = "T277UTVIKLINGSSAK";
        /// <summary>
        /// Primary key of the case table. CreateDataSet gives it a default of -1, and Save uses the
        /// text "-1" to tell an unsaved case from a stored one.
        /// </summary>
        private const string kDevelopmentCaseID = "T277UTVIKLINGSSAK_ID";
        /// <summary>
        /// The six DataSet tables from here to kDevelopmentLandRelTableName are separate views of
        /// one database table. Save writes every one of them to kDevelopmentPropertyDBRelTableName,
        /// and GetData fills each one from its own query. Those queries split the database rows by
        /// which code columns are null.
        /// </summary>
        private const string kDevelopmentGroundPropertyRelTableName = "t278utvikling_eiendom_g";
        private const string kDevelopmentPropertyRelTableName = "t278utvikling_eiendom_e";
        private const string kDevelopmentBuildingRelTableName = "t278utvikling_eiendom_bld";
        private const string kDevelopmentFloorRelTableName = "t278utvikling_eiendom_bldfloor";
        private const string kDevelopmentFlatRelTableName = "t278utvikling_eiendom_bldflat";
        private const string kDevelopmentLandRelTableName = "t278utvikling_eiendom_land";
        private const string kDevelopmentPropertyDBRelTableName = "t278utvikling_eiendom";
        /// <summary>
        /// Shared primary key of all six relation views. Save passes it lowercased as the key
        /// column list and fills it from kDevelopmentPropertyRelSequence when a new row has no
        /// value.
        /// </summary>
        private const string kDevelopmentPropertyRelID = "T278UTVIKLING_EIENDOM_ID";
        /// <summary>
        /// The only column SetProCodeForAssociatedProperty writes. It links a ground relation row
        /// to a proground row.
        /// </summary>
        private const string kPropertyIDColumn = "proground_code";
        private const string kDevelopmentLogTableName = "T279UTVIKLING_LOGG";
        private const string kLogIDColumn = "T279UTVIKLING_LOGG_ID";
        /// <summary>
        /// Written as reltype into objekt_rel_i rows and used to filter the image load query.
        /// DeleteObject deletes by the same text written as a literal.
        /// </summary>
        private const string imageRelationType = "DEVCASE_IMAGE";
        private const string documentRelationType = "DEVCASE_DOC";
        /// <summary>
        /// Sequence names passed to NextSequenceId in Save. The case and log sequences give each
        /// saved row its real key. The relation sequence is shared by all six relation views
        /// because they end up in one table.
        /// </summary>
        private const string kDevelopmentCaseSequence = "T277UTVIKLINGSSAK__ID";
        private const string kDevelopmentPropertyRelSequence = "T278UTVIKLING_EIENDOM__ID";
        private const string kDevelopmentLogSequence = "T279UTVIKLING_LOGG__ID";

        /// <summary>
        /// Extra columns per relation view that come from joined tables or computed query
        /// expressions. Save passes each list with its table to the HelpClasses Delete, Update and
        /// Insert calls. The names match the columns added to that view in CreateDataSet or aliased
        /// in its load query.
        /// </summary>
        private static List<string> progrounddspfields = new List<string> { 
            "nyimatr", "ssid", "komm", "gnr", "bnr", "snr", "fnr", "name", "area", "purchase_cost", "date_acquired", 
            "repurchase_cost", "market_value", "market_val_date", "market_val_by", "book_value", 
            "book_date", "address", "status"
        };
        private static List<string> prodspfields = new List<string> {
            "name", "area", "property_status_name", "progroup_code"
        };
        private static List<string> problddspfields = new List<string>{
            "name", "area", "bld_status_name", "building_address", "property_name", "probgrp_type"
        };
        /// <summary>
        /// Empty because CreateDataSet adds no extra columns to the floor view, and its load query
        /// returns only relation table columns.
        /// </summary>
        private static List<string> probldfloordspfields = new List<string>{

        };
        private static List<string> probldflatdspfields = new List<string>{
            "proflat_type"
        };
        private static List<string> prolanddspfields = new List<string>{
            "proland_type"
        };
        private static List<string> repdspfields = new List<string>{
            "phone","mobile","ecorep_type","contact"
        };

        /// <summary>
        /// Exposes the DataSet table names so callers can bind to the case table and to the first
        /// two relation views without copying the constants.
        /// </summary>
        public string MainTable { get { return kDevelopmentCaseTableName; } }
        public string GroundPropertyRelationTable { get { return kDevelopmentGroundPropertyRelTableName; } }
        public string PropertyRelationTable { get { return kDevelopmentPropertyRelTableName; } }



        /// <summary>
        /// Reads the key of the first case row as text. A new unsaved case gives "-1" from the
        /// column default. If no case row exists, for example after the constructor ran without a
        /// node, Rows[0] throws. Every AddNew and Add*Relation method depends on this value.
        /// </summary>
        public string DevelopmentCaseID
        {
            get
            {
                return ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID].ToString();
            }
        }

        #region SQL strings
        // s_progroundsql is the SQL string that is combined with a development case id to get the properties of type 'GRUNN'.
        // Propetry type 'GRUNN' is any row in t278utvikling_eiendom that has proground_code as a non-null value.
        // All the columns from from proground are included as alias,  the 'komm','gnr','bnr','snr','fnr' fields
        // are included  both from t278utvikling_eiendom and proground, and
        // the property ids are not included from t278utvikling_eiendom, except for proground_code that is included
        // to identify what property holds the data.
        private string s_progroundsql = "select t278utvikling_eiendom.t277utviklingssak_id, " +
            "t278utvikling_eiendom.t278utvikling_eiendom_id, t278utvikling_eiendom.proground_code, " +
            "t278utvikling_eiendom.area_portion, t278utvikling_eiendom.regulation, " +
            "t278utvikling_eiendom.area_affected, t278utvikling_eiendom.oppgdet, " +
            "t278utvikling_eiendom.ny_gnr, t278utvikling_eiendom.ny_bnr, t278utvikling_eiendom.ny_areal, " +
            "t278utvikling_eiendom.area_in_case, " +
            "case when (select count(*) from proground where proground.gnr = t278utvikling_eiendom.ny_gnr and proground.bnr = t278utvikling_eiendom.ny_bnr) > 0 then 'Ja' " +
            "else 'Nei' end nyimatr, " +
             "case when komm is null then  '' else komm end || case when gnr is null then '' else  '/' || gnr end || case when bnr is null then '' else '/' || bnr end || " +
             "case when fnr is null then '' else '/' || fnr end || case when snr is null then '' else '/' || snr end as ssid, " +
            "proground.komm, proground.gnr, proground.bnr, proground.snr, proground.fnr, " +
            "proground.name, proground.area, proground.purchase_cost, " +
            "proground.date_acquired, proground.repurchase_cost, proground.market_value, proground.market_val_date, proground.market_val_by, proground.book_value, " +
            "proground.address, proground.status, proground.book_date " +
            "from t278utvikling_eiendom left join proground on t278utvikling_eiendom.proground_code = proground.proground_code " +
            "where t278utvikling_eiendom.proground_code is not null and t278utvikling_eiendom.t277utviklingssak_id = {t277utviklingssak_id}";

        /// <summary>
        /// Loads plain property links: rows whose ground, building and land codes are all null,
        /// joined to pro. Area falls back to get_acc_bta_for_property when pro.bta is null. Because
        /// this is an inner join, a link whose pro_code has no pro row is not loaded.
        /// </summary>
        private string s_prosql = "select t278utvikling_eiendom.t277utviklingssak_id, " +
            "t278utvikling_eiendom.t278utvikling_eiendom_id, t278utvikling_eiendom.pro_code, " +
            "t278utvikling_eiendom.area_portion, t278utvikling_eiendom.regulation, " +
            "t278utvikling_eiendom.area_affected, t278utvikling_eiendom.oppgdet, " +
            "t278utvikling_eiendom.area_in_case, " +
            "nvl(pro.bta, get_acc_bta_for_property(pro.pro_code)) as area, pro.name, (select description from property_status where property_status.property_status_code = pro.property_status_code) property_status_name, " +
            "pro.progroup_code " +
            "from t278utvikling_eiendom " +
            "join pro on t278utvikling_eiendom.pro_code = pro.pro_code " +
            "where t278utvikling_eiendom.proground_code is null and t278utvikling_eiendom.probld_code is null and t278utvikling_eiendom.proland_code is null and " +
            "t278utvikling_eiendom.t277utviklingssak_id = {t277utviklingssak_id}";

        /// <summary>
        /// Loads building links: rows with a probld_code but no floor or flat code. For example, a
        /// row with pro_code P, probld_code B and probldfloor_code F fails both this filter and the
        /// property query, so it shows up only in the floor view. Area falls back to
        /// get_acc_bta_for_building when probld.bta is null.
        /// </summary>
        private string s_probldsql = "select t278utvikling_eiendom.t277utviklingssak_id, " +
            "t278utvikling_eiendom.t278utvikling_eiendom_id, t278utvikling_eiendom.pro_code, " +
            "t278utvikling_eiendom.probld_code, " +
            "t278utvikling_eiendom.area_portion, t278utvikling_eiendom.regulation, " +
            "t278utvikling_eiendom.area_affected, t278utvikling_eiendom.oppgdet, " +
            "t278utvikling_eiendom.area_in_case, " +
            "nvl(probld.bta, get_acc_bta_for_building(probld.probld_code)) as area, probld.name, " +
            "probld.address_1 as building_address, " +
            "(select description from probldstatus where probldstatus.probld_status = probld.probld_status) bld_status_name, " +
            "(select name from pro where pro.pro_code = probld.pro_code) property_name, " +
            "probld.probgrp_type " +
            "from t278utvikling_eiendom " +
            "join probld on t278utvikling_eiendom.probld_code = probld.probld_code " +
            "where t278utvikling_eiendom.proground_code is null and t278utvikling_eiendom.probldfloor_code is null and t278utvikling_eiendom.probldflat_code is null and " +
            "t278utvikling_eiendom.t277utviklingssak_id = {t277utviklingssak_id}";

        /// <summary>
        /// Loads floor links. The join needs both the building code and the floor code to match a
        /// probldfloor row, and rows that also carry a flat code are left out, so a flat row never
        /// shows up here.
        /// </summary>
        private string s_probldfloorsql = "select t278utvikling_eiendom.t277utviklingssak_id, " +
            "t278utvikling_eiendom.t278utvikling_eiendom_id, t278utvikling_eiendom.pro_code, " +
            "t278utvikling_eiendom.probld_code, t278utvikling_eiendom.probldfloor_code, " +
            "t278utvikling_eiendom.area_portion, t278utvikling_eiendom.regulation, " +
            "t278utvikling_eiendom.area_affected, t278utvikling_eiendom.oppgdet, " +
            "t278utvikling_eiendom.area_in_case " +
            "from t278utvikling_eiendom " +
            "join probldfloor on t278utvikling_eiendom.probld_code = probldfloor.probld_code and " +
            "t278utvikling_eiendom.probldfloor_code = probldfloor.probldfloor_code " +
            "where t278utvikling_eiendom.proground_code is null and t278utvikling_eiendom.probldflat_code is null and " +
            "t278utvikling_eiendom.t277utviklingssak_id = {t277utviklingssak_id}";

        /// <summary>
        /// Loads flat links, the mirror of the floor query. It joins probldflat on building and
        /// flat codes, leaves out rows with a floor code, and adds proflat_type for display.
        /// </summary>
        private string s_probldflatsql = "select t278utvikling_eiendom.t277utviklingssak_id, " +
            "t278utvikling_eiendom.t278utvikling_eiendom_id, t278utvikling_eiendom.pro_code, " +
            "t278utvikling_eiendom.probld_code, t278utvikling_eiendom.probldflat_code, " +
            "t278utvikling_eiendom.area_portion, t278utvikling_eiendom.regulation, " +
            "t278utvikling_eiendom.area_affected, t278utvikling_eiendom.oppgdet, " +
            "t278utvikling_eiendom.area_in_case, probldflat.proflat_type " +
            "from t278utvikling_eiendom " +
            "join probldflat on t278utvikling_eiendom.probld_code = probldflat.probld_code and " +
            "t278utvikling_eiendom.probldflat_code = probldflat.probldflat_code " +
            "where t278utvikling_eiendom.proground_code is null and t278utvikling_eiendom.probldfloor_code is null and " +
            "t278utvikling_eiendom.t277utviklingssak_id = {t277utviklingssak_id}";

        /// <summary>
        /// Loads land links through an inner join on proland_code. Only ground rows are excluded,
        /// so a row whose land code has no proland row is dropped.
        /// </summary>
        private string s_prolandsql = "select t278utvikling_eiendom.t277utviklingssak_id, " +
            "t278utvikling_eiendom.t278utvikling_eiendom_id, t278utvikling_eiendom.pro_code, " +
            "t278utvikling_eiendom.proland_code, " +
            "t278utvikling_eiendom.area_portion, t278utvikling_eiendom.regulation, " +
            "t278utvikling_eiendom.area_affected, t278utvikling_eiendom.oppgdet, " +
            "t278utvikling_eiendom.area_in_case ,proland.proland_type " +
            "from t278utvikling_eiendom " +
            "join proland on t278utvikling_eiendom.proland_code = proland.proland_code " +
            "where t278utvikling_eiendom.proground_code is null and " +
            "t278utvikling_eiendom.t277utviklingssak_id = {t277utviklingssak_id}";

        /// <summary>
        /// Loads representatives with their contact columns from ecorep. The inner join drops
        /// representative rows whose ecorep_id has no ecorep match, so those rows cannot be edited
        /// or deleted through this object.
        /// </summary>
        private string repselect = "select t285utviklingrep.*, ecorep.phone, ecorep.mobile, " +
            "ecorep.ecorep_type, ecorep.contact " +
            "from t285utviklingrep " +
            "inner join ecorep on t285utviklingrep.ecorep_id = ecorep.ecorep_id " +
            "where t285utviklingrep.t277utviklingssak_id = {t277utviklingssak_id}";
        #endregion
        #region Classfunctions
        /// <summary>
        /// An actionEvent starting with "New" builds an unsaved case row, optionally typed or
        /// prefilled from jtNode. Any other value loads the case whose key is jtNode.NodeCode. A
        /// DatabaseException, including a failed privilege check, is shown to the user rather than
        /// thrown, so the object may be left with no case row.
        /// </summary>
        public DevelopmentCase(cNodeType jtNode, string actionEvent)
        {
            neededmodulepriv = "UTVIKLSAK";

            try
            {
                // Builds the empty schema and relations that every later step writes into. Without
                // it, ds_object has no tables.
                CreateDataSet();
                // Creating a case needs the Insert privilege. A refusal text is thrown as a
                // DatabaseException and ends up in the catch below.
                if (actionEvent.StartsWith("New"))
                {
                    string s_checksavepriv = CheckPrivilegies("Insert");
            
                    if (s_checksavepriv != "OK")
                    {
                        throw new DatabaseException(s_checksavepriv);
                    }

                    // The new row takes -1 as its key from the column default set in
                    // CreateDataSet. Save detects that value and draws a real ID from the
                    // sequence.
                    DataRow drCase = ds_object.Tables[kDevelopmentCaseTableName].NewRow();

                    if (jtNode != null)
                    {
                        // RootNodes builds nodes of this category with NodeCode set to a saksart
                        // value, so creating from a case type node presets the case type.
                        if (jtNode.ObjectCategory == "SAKARTNODE")
                        {
                            drCase["casetype"] = jtNode.NodeCode;
                        }
                    }

                    ds_object.Tables[kDevelopmentCaseTableName].Rows.Add(drCase);

                    //if some properties have been selected 
                    if (jtNode != null && jtNode.ObjectCategory == "PROGROUND")
                    {
                        // When created from a ground property node, that proground row is read so
                        // it can be copied in as the first ground link. Single quotes in the code
                        // are doubled so the value stays one SQL string literal.
                        string sql = "select proground.proground_code, " +
                          "null as zip_township, " +
                          "(select municipality from promunic where promunic_code = proground.promunic_code) as municipality, " +
                          "null as protown, proground.komm, proground.gnr, proground.bnr, proground.snr, proground.fnr, proground.name " +
                          "from proground where proground_code = '" + jtNode.NodeCode.Replace("'", "''") + "'";

                        if (sql.Length > 0)
                        {
                            DataTable dtm = ds_object.Tables[kDevelopmentGroundPropertyRelTableName];
                            DataTable dt = HelpClasses.GetDataTable(sql);
                            if (dt.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    DataRow drn = dtm.NewRow();
                                    // Only columns the ground relation view also has are copied.
                                    // Columns from the query that are not in that view are
                                    // dropped. The new link has no relation key yet; Save assigns
                                    // it from the sequence.
                                    foreach (DataColumn dc in dt.Columns)
                                    {
                                        if (drn.Table.Columns.Contains(dc.ColumnName))
                                        {
                                            drn[dc.ColumnName] = dr[dc.ColumnName];
                                        }
                                    }
                                    dtm.Rows.Add(drn);
                                }
                            }
                        }

                    }
                }
                else
                {
                    //Can be null if search with no search result
                    if (jtNode != null)
                    {
                        // Loads an existing case. When jtNode is null the DataSet stays empty with
                        // no case row.
                        GetData(jtNode.NodeCode);
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                // Errors are shown to the user here rather than passed on, so construction never
                // fails with a DatabaseException.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
        }

        /// <summary>
        /// Writes every pending change in three passes: deletes, then modifications, then
        /// additions, with child rows handled after the case row in the additions pass. It returns
        /// "OK" on success. Any exception, including a privilege refusal, is rethrown to the
        /// caller.
        /// </summary>
        public override string Save()
        {
            string s_ret = "OK";
            try
            {
                // Saving needs the Update privilege, even when the only change is a new case.
                string s_checksavepriv = CheckPrivilegies("Update");
            
                if (s_checksavepriv != "OK")
                {
                    throw new DatabaseException(s_checksavepriv);
                }

                //Handles delete
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    // Each delete names the DataSet table, the database table, the key columns,
                    // and the extra display columns of that table. areal_i_sak is the computed
                    // expression column built in CreateDataSet, so it is passed separately from
                    // the real case columns.
                    HelpClasses.DeleteFromTable(ds_object, kDevelopmentCaseTableName, kDevelopmentCaseTableName, null,
                        new List<string> { "areal_i_sak" });

                    HelpClasses.DeleteFromTable(ds_object, kDevelopmentGroundPropertyRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        progrounddspfields);

                    HelpClasses.DeleteFromTable(ds_object, kDevelopmentPropertyRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        prodspfields);

                    HelpClasses.DeleteFromTable(ds_object, kDevelopmentBuildingRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        problddspfields);

                    HelpClasses.DeleteFromTable(ds_object, kDevelopmentFloorRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        probldfloordspfields);

                    HelpClasses.DeleteFromTable(ds_object, kDevelopmentFlatRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        probldflatdspfields);

                    HelpClasses.DeleteFromTable(ds_object, kDevelopmentLandRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string>{kDevelopmentPropertyRelID.ToLower()},
                        prolanddspfields);

                    // Log, cost and representative deletes follow the relation views. The
                    // representative call passes the four ecorep columns that its load query joins
                    // in.
                    HelpClasses.DeleteFromTable(ds_object, kDevelopmentLogTableName);

                    HelpClasses.DeleteFromTable(ds_object, "t286utviklingkost", "t286utviklingkost", null, null);

                    HelpClasses.DeleteFromTable(ds_object, "t285utviklingrep", "t285utviklingrep", null,
                        new List<string>{
                           "phone","mobile","ecorep_type","contact"
                        });

                    // Document and image links are both stored in objekt_rel. Each passes the
                    // display columns that its load query and the Add*Relation methods add to the
                    // DataSet view.
                    HelpClasses.DeleteFromTable(ds_object, "objekt_rel_i", "objekt_rel",
                                null,
                                new List<string> { "dok_tittel", "image_id", "image" });

                    HelpClasses.DeleteFromTable(ds_object, "objekt_rel_d", "objekt_rel",
                                null,
                                new List<string> { "dok_ref", "rev", "dok_tittel", "dok_type", "dok_filnavn", "doc_id", "external_url", "icon" });
                }

                //Update modities
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    string s_log = "";
                    // Stamps DATE_MODIFIED and USER_MODIFIED on each modified case row before the
                    // update is sent, so the stamp goes out in the same write.
                    foreach (DataRow dr in GetDataRows(kDevelopmentCaseTableName, DataRowState.Modified))
                    {
                        SetDateAndUser(false, dr);

                        // Compares the current status with the value loaded from the database. A
                        // change builds a log note describing the old and new status.
                        if (dr["casestatus"].ToString() != dr["casestatus", DataRowVersion.Original].ToString())
                        { 
                            // The note reads "Status endret fra <old> til <new>". Each description
                            // comes from t281utviklingsstatus, in the column for the current
                            // language suffix. The old text is looked up with the original case
                            // type and status, and the new text with the current ones, so a case
                            // type change made at the same time is reflected.
                            s_log = "Status endret fra " + HelpClasses.GetDBText("select beskrivelse_" + cStartData.LangSuffix +
                                    " from t281utviklingsstatus where saksart = '" + dr["casetype", DataRowVersion.Original].ToString().Replace("'", "''") +
                                    "' and kode = '" + dr["casestatus", DataRowVersion.Original].ToString().Replace("'", "''") + "'") +
                             " til "  + HelpClasses.GetDBText("select beskrivelse_" + cStartData.LangSuffix +
                                    " from t281utviklingsstatus where saksart = '" + dr["casetype"].ToString().Replace("'", "''") + 
                                    "' and kode = '" + dr["casestatus"].ToString().Replace("'", "''") + "'");
                        }        
                    }

                    // The case table is updated before its children, then all six relation views
                    // are updated against the shared database table.
                    HelpClasses.UpdateTable(ds_object, kDevelopmentCaseTableName, kDevelopmentCaseTableName, null,
                        new List<string> { "areal_i_sak" });

                    HelpClasses.UpdateTable(ds_object, kDevelopmentGroundPropertyRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        progrounddspfields);

                    HelpClasses.UpdateTable(ds_object, kDevelopmentPropertyRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        prodspfields);

                    HelpClasses.UpdateTable(ds_object, kDevelopmentBuildingRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        problddspfields);

                    HelpClasses.UpdateTable(ds_object, kDevelopmentFloorRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        probldfloordspfields);

                    HelpClasses.UpdateTable(ds_object, kDevelopmentFlatRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        probldflatdspfields);

                    HelpClasses.UpdateTable(ds_object, kDevelopmentLandRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string>{kDevelopmentPropertyRelID.ToLower()},
                        prolanddspfields);

                    HelpClasses.UpdateTable(ds_object, "t285utviklingrep", "t285utviklingrep", null,
                            new List<string>{
                         "phone","mobile","ecorep_type","contact"
                    });

                    HelpClasses.UpdateTable(ds_object, "t286utviklingkost", "t286utviklingkost", null, null);

                    // Modified log rows get REG_BY set to the current user before their update.
                    // REG_DATE is left alone because it is already filled.
                    foreach (DataRow dr in GetDataRows(kDevelopmentLogTableName, DataRowState.Modified))
                    {
                        SetDateAndUser(false, dr);
                    }
                    HelpClasses.UpdateTable(ds_object, kDevelopmentLogTableName);

                    // The status change note is added as a new log row with a negative temporary
                    // key. The HasChanges(Added) check below runs after this, so the same Save
                    // also inserts it.
                    if (s_log.Length > 0)
                    {
                        DataRow drnew = ds_object.Tables[kDevelopmentLogTableName].NewRow();
                        drnew[kLogIDColumn] = GetTempLogID();
                        drnew["reg_date"] = DateTime.Now;
                        drnew["reg_by"] = cStartData.JTUser;
                        drnew["note"] = s_log;
                        ds_object.Tables[kDevelopmentLogTableName].Rows.Add(drnew);
                    }
                }

                // Handles new rows. The case row comes first because every child row copies its
                // key from the case row.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    //1. Handle t277utviklingssak
                    if (ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID].ToString() == "-1")
                    {
                        Int32 ai_newid = -1;
                        // NextSequenceId writes the next value of the case sequence into ai_newid
                        // through the ref argument.
                        ActiveDatabase.DatabaseHandler.NextSequenceId(ref ai_newid, kDevelopmentCaseSequence);
                        ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID] = ai_newid;

                        SetDateAndUser(true, ds_object.Tables[kDevelopmentCaseTableName].Rows[0]);
                    }
                    else
                    {
                        // For a stored case that has only new child rows, the case row is stamped
                        // as modified and its update is sent here, because the Modified pass above
                        // runs only if some row was already modified.
                        SetDateAndUser(false, ds_object.Tables[kDevelopmentCaseTableName].Rows[0]);
                        HelpClasses.UpdateTable(ds_object, kDevelopmentCaseTableName, kDevelopmentCaseTableName, null,
                            new List<string> { "areal_i_sak" });
                    }

                    // Inserts the case row. It must happen before the child inserts below, which
                    // point to its key.
                    HelpClasses.InsertIntoTable(ds_object, kDevelopmentCaseTableName, kDevelopmentCaseTableName, null,
                            new List<string> { "areal_i_sak" });

                    //2. Handle T278UTVIKLING_EIENDOM_G
                    foreach (DataRow dr in GetDataRows(kDevelopmentGroundPropertyRelTableName, DataRowState.Added))
                    {
                        //Set t278utvikling_eiendom_id (PK in t278utvikling_eiendom) 
                        //first because if null cannot connect upwards.
                        if (dr[kDevelopmentPropertyRelID] == System.DBNull.Value)
                        {
                            // Links created in the constructor or by AddNew rows have no relation
                            // key, so one is drawn from the shared relation sequence. A key that
                            // is already set is kept.
                            Int32 ai_newid = -1;
                            ActiveDatabase.DatabaseHandler.NextSequenceId(ref ai_newid, kDevelopmentPropertyRelSequence);
                            dr[kDevelopmentPropertyRelID] = ai_newid;
                        }

                        // Copies the case key, now a real sequence value for a new case, into the
                        // child row so the database row points to the saved case.
                        dr[kDevelopmentCaseID] = ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID];
                        // Ends any pending edit on the row so the values set above are committed
                        // before the insert reads the table.
                        dr.EndEdit();
                    }
                    // Every relation view is inserted into the one database table
                    // t278utvikling_eiendom with the same key column. Only the display list
                    // differs between the calls.
                    HelpClasses.InsertIntoTable(ds_object, kDevelopmentGroundPropertyRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        progrounddspfields);

                    //2. Handle T278UTVIKLING_EIENDOM_E
                    foreach (DataRow dr in GetDataRows(kDevelopmentPropertyRelTableName, DataRowState.Added))
                    {
                        //Set t278utvikling_eiendom_id (PK in t278utvikling_eiendom) 
                        //first because if null cannot connect upwards.
                        if (dr[kDevelopmentPropertyRelID] == System.DBNull.Value)
                        {
                            Int32 ai_newid = -1;
                            ActiveDatabase.DatabaseHandler.NextSequenceId(ref ai_newid, kDevelopmentPropertyRelSequence);
                            dr[kDevelopmentPropertyRelID] = ai_newid;
                        }

                        dr[kDevelopmentCaseID] = ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID];
                        dr.EndEdit();
                    }
                    HelpClasses.InsertIntoTable(ds_object, kDevelopmentPropertyRelTableName, kDevelopmentPropertyDBRelTableName, 
                        new List<string>{kDevelopmentPropertyRelID.ToLower()},
                        prodspfields);


                    //3. Handle T278UTVIKLING_EIENDOM_BLD
                    foreach (DataRow dr in GetDataRows(kDevelopmentBuildingRelTableName, DataRowState.Added))
                    {
                        //Set t278utvikling_eiendom_id (PK in t278utvikling_eiendom) 
                        //first because if null cannot connect upwards.
                        if (dr[kDevelopmentPropertyRelID] == System.DBNull.Value)
                        {
                            Int32 ai_newid = -1;
                            ActiveDatabase.DatabaseHandler.NextSequenceId(ref ai_newid, kDevelopmentPropertyRelSequence);
                            dr[kDevelopmentPropertyRelID] = ai_newid;
                        }

                        dr[kDevelopmentCaseID] = ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID];
                        dr.EndEdit();
                    }
                    HelpClasses.InsertIntoTable(ds_object, kDevelopmentBuildingRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        problddspfields);

                    //4. Handle T278UTVIKLING_EIENDOM_BLDFLOOR
                    foreach (DataRow dr in GetDataRows(kDevelopmentFloorRelTableName, DataRowState.Added))
                    {
                        //Set t278utvikling_eiendom_id (PK in t278utvikling_eiendom) 
                        //first because if null cannot connect upwards.
                        if (dr[kDevelopmentPropertyRelID] == System.DBNull.Value)
                        {
                            Int32 ai_newid = -1;
                            ActiveDatabase.DatabaseHandler.NextSequenceId(ref ai_newid, kDevelopmentPropertyRelSequence);
                            dr[kDevelopmentPropertyRelID] = ai_newid;
                        }

                        dr[kDevelopmentCaseID] = ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID];
                        dr.EndEdit();
                    }
                    HelpClasses.InsertIntoTable(ds_object, kDevelopmentFloorRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        probldflatdspfields);

                    //5. Handle T278UTVIKLING_EIENDOM_BLDFLAT
                    foreach (DataRow dr in GetDataRows(kDevelopmentFlatRelTableName, DataRowState.Added))
                    {
                        //Set t278utvikling_eiendom_id (PK in t278utvikling_eiendom) 
                        //first because if null cannot connect upwards.
                        if (dr[kDevelopmentPropertyRelID] == System.DBNull.Value)
                        {
                            Int32 ai_newid = -1;
                            ActiveDatabase.DatabaseHandler.NextSequenceId(ref ai_newid, kDevelopmentPropertyRelSequence);
                            dr[kDevelopmentPropertyRelID] = ai_newid;
                        }

                        dr[kDevelopmentCaseID] = ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID];
                        dr.EndEdit();
                    }
                    HelpClasses.InsertIntoTable(ds_object, kDevelopmentFlatRelTableName, kDevelopmentPropertyDBRelTableName,
                        new List<string> { kDevelopmentPropertyRelID.ToLower() },
                        probldflatdspfields);


                    //6. Handle T278UTVIKLING_EIENDOM_LAND
                    foreach (DataRow dr in GetDataRows(kDevelopmentLandRelTableName, DataRowState.Added))
                    {
                        //Set t278utvikling_eiendom_id (PK in t278utvikling_eiendom) 
                        //first because if null cannot connect upwards.
                        if (dr[kDevelopmentPropertyRelID] == System.DBNull.Value)
                        {
                            Int32 ai_newid = -1;
                            ActiveDatabase.DatabaseHandler.NextSequenceId(ref ai_newid, kDevelopmentPropertyRelSequence);
                            dr[kDevelopmentPropertyRelID] = ai_newid;
                        }

                        dr[kDevelopmentCaseID] = ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID];
                        dr.EndEdit();
                    }
                    HelpClasses.InsertIntoTable(ds_object, kDevelopmentLandRelTableName, kDevelopmentPropertyDBRelTableName, 
                        new List<string>{kDevelopmentPropertyRelID.ToLower()},
                        prolanddspfields);


                    // New log rows are stamped. A negative temporary key from GetTempLogID is
                    // replaced with a sequence value. An empty key is left as it is.
                    foreach (DataRow dr in GetDataRows(kDevelopmentLogTableName, DataRowState.Added))
                    {
                        SetDateAndUser(false, dr);

                        // The length test keeps Convert.ToInt32 away from an empty value. For
                        // example, keys -1 and -2 both become fresh sequence numbers, while a
                        // positive key stays unchanged.
                        if (dr[kLogIDColumn].ToString().Length > 0 && 
                            Convert.ToInt32(dr[kLogIDColumn]) < 0)
                        {
                            Int32 ai_newid = -1;
                            ActiveDatabase.DatabaseHandler.NextSequenceId(ref ai_newid, kDevelopmentLogSequence);
                            dr[kLogIDColumn] = ai_newid;
                        }

                        dr[kDevelopmentCaseID] = ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID];
                        dr.EndEdit();
                    }
                    HelpClasses.InsertIntoTable(ds_object, kDevelopmentLogTableName);


                    //7. Handle T285UTVIKLINGREP
                    foreach (DataRow dr in GetDataRows("t285utviklingrep", DataRowState.Added))
                    {
                        // Representative rows get only the case key. No sequence is drawn for them
                        // here.
                        dr[kDevelopmentCaseID] = ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID];
                        dr.EndEdit();
                    }
                    HelpClasses.InsertIntoTable(ds_object, "t285utviklingrep", "t285utviklingrep", null,
                        new List<string>{
                            "phone","mobile","ecorep_type","contact"
                        });


                    //8. Handle T286UTVIKLINGKOST
                    foreach (DataRow dr in GetDataRows("t286utviklingkost", DataRowState.Added))
                    {
                        // Cost rows get a key from the t286utviklingkost__id sequence when theirs
                        // is empty, then the case key.
                        if (dr["t286utviklingkost_id"].ToString().Length == 0)
                        {
                            Int32 ai_newid = -1;
                            ActiveDatabase.DatabaseHandler.NextSequenceId(ref ai_newid, "t286utviklingkost__id");
                            dr["t286utviklingkost_id"] = ai_newid;
                        }
                        dr[kDevelopmentCaseID] = ds_object.Tables[kDevelopmentCaseTableName].Rows[0][kDevelopmentCaseID];
                        dr.EndEdit();
                    }
                    HelpClasses.InsertIntoTable(ds_object, "t286utviklingkost");


                    // Document and image links are inserted last. Their objectid1 was set from
                    // DevelopmentCaseID when the link was added.
                    HelpClasses.InsertIntoTable(ds_object, "objekt_rel_i", "objekt_rel",
                        null, new List<string> { "dok_tittel", "image_id", "image" });

                    HelpClasses.InsertIntoTable(ds_object, "objekt_rel_d", "objekt_rel",
                        null, new List<string> { "dok_ref", "rev", "dok_tittel", "dok_type", "dok_filnavn", "doc_id", "external_url", "icon" });
                }
            }
            catch (Exception)
            {
                // Rethrows without change, so callers see the original exception and stack trace.
                throw;
            }
            return s_ret;
        }

        /// <summary>
        /// Returns the rows of a table in one row state. The query is lazy, so it is evaluated
        /// again each time it is enumerated. Deleted rows are matched too, because RowState can be
        /// read on them.
        /// </summary>
        private EnumerableRowCollection<DataRow> GetDataRows(string tableName, DataRowState rowState)
        {
            return ds_object.Tables[tableName].AsEnumerable().Where(row => row.RowState == rowState);
        }

        /// <summary>
        /// Stamps audit columns, but only on case and log rows. Rows of any other table pass
        /// through unchanged.
        /// </summary>
        private void SetDateAndUser(Boolean newEntry, DataRow rowToUpdate)
        {
            DateTime dt_now = DateTime.Now;
            DateTime dt_date = dt_now.Date;
            string s_user = cStartData.JTUser;
            // The table name is uppercased so it can match the uppercase constants whatever case
            // the DataTable was created with.
            switch (rowToUpdate.Table.TableName.ToUpper())
            {
                case kDevelopmentCaseTableName:
                    {
                        if (newEntry)
                        {
                            rowToUpdate["DATE_CREATED"] = dt_date;
                            rowToUpdate["USER_CREATED"] = s_user;
                        }

                        // Modification stamps hold the date only, with no time part, and are set
                        // for both new and changed cases.
                        rowToUpdate["DATE_MODIFIED"] = dt_date;
                        rowToUpdate["USER_MODIFIED"] = s_user;
                        break;
                    }

                case kDevelopmentLogTableName:
                    {
                        //Only when new
                        if (rowToUpdate["REG_DATE"] == System.DBNull.Value)
                        {
                            // REG_DATE is filled only when empty, so an existing log date is never
                            // replaced. REG_BY is overwritten with the current user on every call.
                            rowToUpdate["REG_DATE"] = dt_date;
                        }
                        rowToUpdate["REG_BY"] = s_user;
                        break;
                    }
            }
        }




        /// <summary>
        /// Deletes a case and all its dependent rows in one transaction: relation rows, log,
        /// document and image links, representatives, costs, and finally the case row itself. It
        /// returns "OK", a privilege refusal text, or the error message after rolling back.
        /// </summary>
        public static string DeleteObject(DatabaseHandler connection, string caseID)
        {
            string s_ret = "OK";
            try
            {
                if (cStartData.CheckDeletePriv("UTVIKLSAK"))
                {
                    // The transaction starts before the key is parsed. An invalid ID therefore
                    // throws inside the try and triggers Rollback on a transaction that is open.
                    connection.BeginTransaction();
                    // After this the key text holds only an optional minus sign and digits, so it
                    // can be placed straight into the delete statements.
                    caseID = ToNumericKey(caseID);

                    int affectedRows = -1;
                    // This one statement removes links of all six relation kinds, because they
                    // share t278utvikling_eiendom.
                    string sql = "delete from t278utvikling_eiendom where T277UTVIKLINGSSAK_ID= " + caseID;

                    string s_dbret = "OK";
                    connection.NewDeleteCommand(sql);
                    s_dbret = connection.ExecuteDeleteSQL(ref affectedRows);
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }

                    sql = "delete from T279UTVIKLING_LOGG where T277UTVIKLINGSSAK_ID= " + caseID;
                    connection.NewDeleteCommand(sql);
                    s_dbret = connection.ExecuteDeleteSQL(ref affectedRows);
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }

                    sql = "delete from objekt_rel where reltype ='DEVCASE_DOC' and objectid1 = " + caseID;
                    connection.NewDeleteCommand(sql);
                    s_dbret = connection.ExecuteDeleteSQL(ref affectedRows);
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }

                    sql = "delete from objekt_rel where reltype ='DEVCASE_IMAGE' and objectid1 = " + caseID;
                    connection.NewDeleteCommand(sql);
                    s_dbret = connection.ExecuteDeleteSQL(ref affectedRows);
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }

                    // The representative and cost deletes bind the key as an int parameter instead
                    // of placing it in the SQL text.
                    sql = "delete from t285utviklingrep where T277UTVIKLINGSSAK_ID = ?";
                    connection.NewDeleteCommand(sql);
                    connection.NewParameterValue("Delete", "T277UTVIKLINGSSAK_ID", "int", 0, cFunctions.ObjectIdToInt(caseID));
                    s_dbret = connection.ExecuteDeleteSQL(ref affectedRows);
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }

                    sql = "delete from t286utviklingkost where T277UTVIKLINGSSAK_ID = ?";
                    connection.NewDeleteCommand(sql);
                    connection.NewParameterValue("Delete", "T277UTVIKLINGSSAK_ID", "int", 0, cFunctions.ObjectIdToInt(caseID));
                    s_dbret = connection.ExecuteDeleteSQL(ref affectedRows);
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }

                    // The case row is deleted last so no child row is left pointing to a missing
                    // case while the transaction runs.
                    sql = "delete from T277UTVIKLINGSSAK where T277UTVIKLINGSSAK_ID= " + caseID;
                    connection.NewDeleteCommand(sql);
                    s_dbret = connection.ExecuteDeleteSQL(ref affectedRows);
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }

                    // Commit runs only after every delete returned "OK". Any failure earlier
                    // throws and rolls back all of them.
                    connection.Commit();
                }
                else
                {
                    // Without delete privilege, nothing is opened or run, and this message is
                    // returned as the result.
                    return "Du mangler rettigheter til å slette denne utviklingssaken";
                }
            }
            catch (DatabaseException exDB)
            {
                // Both catch blocks roll back and return the message, so the caller gets text
                // rather than an exception.
                s_ret = exDB.DatabaseMessage;
                connection.Rollback();
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
                connection.Rollback();
            }

            return s_ret;
        }

        /// <summary>
        /// Adds an empty ground link tied to the current case key. That is "-1" for an unsaved
        /// case. The relation key is left empty for Save to fill from the sequence.
        /// </summary>
        public void AddNewGroundPropertyRelationRow()
        {
            DataRow dr = ds_object.Tables[kDevelopmentGroundPropertyRelTableName].NewRow();
            dr[kDevelopmentCaseID] = DevelopmentCaseID;
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Rows.Add(dr);
        }

        public void AddNewPropertyRelationRow()
        {
            DataRow dr = ds_object.Tables[kDevelopmentPropertyRelTableName].NewRow();
            dr[kDevelopmentCaseID] = DevelopmentCaseID;
            ds_object.Tables[kDevelopmentPropertyRelTableName].Rows.Add(dr);
        }

        public void AddNewBuildingRelationRow()
        {
            DataRow dr = ds_object.Tables[kDevelopmentBuildingRelTableName].NewRow();
            dr[kDevelopmentCaseID] = DevelopmentCaseID;
            ds_object.Tables[kDevelopmentBuildingRelTableName].Rows.Add(dr);
        }

        public void AddNewFloorRelationRow()
        {
            DataRow dr = ds_object.Tables[kDevelopmentFloorRelTableName].NewRow();
            dr[kDevelopmentCaseID] = DevelopmentCaseID;
            ds_object.Tables[kDevelopmentFloorRelTableName].Rows.Add(dr);
        }

        public void AddNewFlatRelationRow()
        {
            DataRow dr = ds_object.Tables[kDevelopmentFlatRelTableName].NewRow();
            dr[kDevelopmentCaseID] = DevelopmentCaseID;
            ds_object.Tables[kDevelopmentFlatRelTableName].Rows.Add(dr);
        }

        public void AddNewLandRelationRow()
        {
            DataRow dr = ds_object.Tables[kDevelopmentLandRelTableName].NewRow();
            dr[kDevelopmentCaseID] = DevelopmentCaseID;
            ds_object.Tables[kDevelopmentLandRelTableName].Rows.Add(dr);
        }

        /// <summary>
        /// Log rows, unlike relation rows, get a negative temporary key right away because the log
        /// table has that column as its primary key. For example, with existing keys 12 and -1, the
        /// new row gets -2.
        /// </summary>
        public void AddNewLogRow()
        {
            DataRow dr = ds_object.Tables[kDevelopmentLogTableName].NewRow();
            dr[kDevelopmentCaseID] = DevelopmentCaseID;
            dr[kLogIDColumn] = GetTempLogID();
            ds_object.Tables[kDevelopmentLogTableName].Rows.Add(dr);
        }

        /// <summary>
        /// Adds one document link per non-null node in the list, filled with the document's details
        /// so it can be shown before saving. A non-cNodeType entry fails the cast. A database error
        /// is thrown as a DatabaseException to the caller.
        /// </summary>
        public void AddDocumentRelation(ArrayList al_nodes)
        {
            if (al_nodes != null && al_nodes.Count > 0)
            {
                for (int i = 0; i < al_nodes.Count; i++)
                {
                    cNodeType nodedata = (cNodeType)al_nodes[i];
                    if (nodedata != null)
                    {
                        DataRow dr = ds_object.Tables["objekt_rel_d"].NewRow();
                        DataTable dt = new DataTable();
                        // Looks up the document by its object ID. The node code is parsed to an
                        // integer first, so a non-numeric code throws before any query runs.
                        string s_dbret = ActiveDatabase.DatabaseHandler.GetDataTable(dt, "select doc_id, dok_ref, rev, dok_tittel, dok_type, dok_filnavn from t110dok_dokument where objectid = " +
                            ToNumericKey(nodedata.NodeCode));

                        if (s_dbret != "OK")
                        {
                            throw new DatabaseException(s_dbret);
                        }

                        dr["objectid2"] = nodedata.NodeCode;
                        dr["objectid1"] = DevelopmentCaseID;
                        dr["reltype"] = documentRelationType;

                        // When no document row is found, the link is still added, holding only the
                        // two IDs and the reltype.
                        if (dt.Rows.Count > 0)
                        {
                            dr["doc_id"] = dt.Rows[0]["doc_id"];
                            dr["dok_ref"] = dt.Rows[0]["dok_ref"];
                            dr["rev"] = dt.Rows[0]["rev"];
                            dr["dok_tittel"] = dt.Rows[0]["dok_tittel"];
                            dr["dok_type"] = dt.Rows[0]["dok_type"];
                            dr["dok_filnavn"] = dt.Rows[0]["dok_filnavn"];

                            if (dt.Rows[0]["dok_filnavn"].ToString().Length > 0)
                            {
                                // Builds a PNG icon from the file name's document type and stores
                                // its bytes in the icon column.
                                Image img = cFDVImageRes.GetJTImage(cFunctions.GetDocumentFileIcon(dt.Rows[0]["dok_filnavn"].ToString(), false));
                                MemoryStream strmicon = new MemoryStream();
                                img.Save(strmicon, ImageFormat.Png);
                                dr["icon"] = strmicon.ToArray();
                            }
                        }

                        // objekt_rel_d has a primary key on objectid1 and objectid2, so adding the
                        // same document to the same case twice throws a constraint exception here.
                        ds_object.Tables["objekt_rel_d"].Rows.Add(dr);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one image link per non-null node, storing the document's image_id and a thumbnail
        /// as bytes. As with documents, the pair of object IDs is the primary key, so a repeated
        /// image throws on Rows.Add.
        /// </summary>
        public void AddImageRelation(ArrayList al_nodes)
        {
            if (al_nodes != null && al_nodes.Count > 0)
            {
                for (int i = 0; i < al_nodes.Count; i++)
                {
                    cNodeType nodedata = (cNodeType)al_nodes[i];
                    if (nodedata != null)
                    {
                        DataRow dr = ds_object.Tables["objekt_rel_i"].NewRow();
                        int imgid = 0;

                        string s_dbret = ActiveDatabase.DatabaseHandler.
                            GetInteger("select image_id from t110dok_dokument where objectid = " +
                            ToNumericKey(nodedata.NodeCode), ref imgid);

                        if (s_dbret != "OK")
                        {
                            throw new DatabaseException(s_dbret);
                        }

                        dr["objectid2"] = nodedata.NodeCode;
                        dr["objectid1"] = DevelopmentCaseID;
                        dr["reltype"] = imageRelationType;
                        dr["image_id"] = imgid;
                        // The thumbnail is loaded by the image ID found above.
                        dr["image"] = cImages.GetThumbnailToByte(ActiveDatabase.DatabaseHandler, imgid.ToString(), out s_dbret);
                        ds_object.Tables["objekt_rel_i"].Rows.Add(dr);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the case table and each related table for one case key. Which relation views load
        /// depends on the modules that are on, and documents and images depend on select
        /// privileges. Any failure is shown to the user and stops the load, and the tables filled
        /// before the failure keep their rows.
        /// </summary>
        public override void GetData(string developmentCaseID)
        {
            try
            {
                string s_checksavepriv = CheckPrivilegies("Select");
            
                if (s_checksavepriv != "OK")
                {
                    throw new DatabaseException(s_checksavepriv);
                }

                // The parsed key is placed into each query below through string concatenation and
                // Replace, so it is normalized once here.
                developmentCaseID = ToNumericKey(developmentCaseID);

                string sql = "select * from T277UTVIKLINGSSAK where T277UTVIKLINGSSAK_ID = " +
                developmentCaseID;

                string s_dbret = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, kDevelopmentCaseTableName, sql);
                if (s_dbret != "OK")
                {
                    throw new DatabaseException(s_dbret);
                }

                // Ground links load only with the GRUNNEIENDOMMER module, and the five property,
                // building, floor, flat and land views only with EBA. Otherwise those tables stay
                // empty.
                if (cStartData.CheckModule("GRUNNEIENDOMMER"))
                {
                    s_dbret = ActiveDatabase.DatabaseHandler.
                       GetDataSet(ds_object, kDevelopmentGroundPropertyRelTableName, s_progroundsql.Replace("{t277utviklingssak_id}", developmentCaseID));
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }
                }

                if (cStartData.CheckModule("EBA"))
                {
                    s_dbret = ActiveDatabase.DatabaseHandler.
                       GetDataSet(ds_object, kDevelopmentPropertyRelTableName, s_prosql.Replace("{t277utviklingssak_id}", developmentCaseID));
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }

                    s_dbret = ActiveDatabase.DatabaseHandler.
                        GetDataSet(ds_object, kDevelopmentBuildingRelTableName, s_probldsql.Replace("{t277utviklingssak_id}", developmentCaseID));
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }

                    s_dbret = ActiveDatabase.DatabaseHandler.
                        GetDataSet(ds_object, kDevelopmentFloorRelTableName, s_probldfloorsql.Replace("{t277utviklingssak_id}", developmentCaseID));
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }

                    s_dbret = ActiveDatabase.DatabaseHandler.
                        GetDataSet(ds_object, kDevelopmentFlatRelTableName, s_probldflatsql.Replace("{t277utviklingssak_id}", developmentCaseID));
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }


                    s_dbret = ActiveDatabase.DatabaseHandler.
                        GetDataSet(ds_object, kDevelopmentLandRelTableName, s_prolandsql.Replace("{t277utviklingssak_id}", developmentCaseID));
                    if (s_dbret != "OK")
                    {
                        throw new DatabaseException(s_dbret);
                    }

                }

                s_dbret = ActiveDatabase.DatabaseHandler.
                    GetDataSet(ds_object, "t285utviklingrep", repselect.Replace("{t277utviklingssak_id}", developmentCaseID));
                if (s_dbret != "OK")
                {
                    throw new DatabaseException(s_dbret);
                }

                s_dbret = ActiveDatabase.DatabaseHandler.
                    GetDataSet(ds_object, "t286utviklingkost", "select * from t286utviklingkost where t277utviklingssak_id = " + developmentCaseID);
                if (s_dbret != "OK")
                {
                    throw new DatabaseException(s_dbret);
                }

                // Log rows are loaded in registration date order, so they show oldest first.
                s_dbret = ActiveDatabase.DatabaseHandler.
                    GetDataSet(ds_object, kDevelopmentLogTableName, "select * from T279UTVIKLING_LOGG where T277UTVIKLINGSSAK_ID = " +
                    developmentCaseID + " order by reg_date");
                if (s_dbret != "OK")
                {
                    throw new DatabaseException(s_dbret);
                }

                // Document and image links load only when the user may select those object kinds.
                if (cStartData.CheckSelectPriv("DOKUMENT"))
                {
                    GetDocumentsForDevelopmentCase(developmentCaseID);
                }

                if (cStartData.CheckSelectPriv("MEDIA"))
                {
                    GetImagesForDevelopmentCase(developmentCaseID);
                }
            }
            catch (DatabaseException dbe)
            {
                // A failed privilege check also arrives here as a DatabaseException, so a refused
                // load shows a message and leaves the tables empty.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Loads the case's image links joined to their documents, then lets HelpClasses.GetImages
        /// complete the rows in objekt_rel_i.
        /// </summary>
        private void GetImagesForDevelopmentCase(string developmentCaseID)
        {
            string sql = string.Format("select objekt_rel.objectid1, objekt_rel.objectid2, objekt_rel.reltype, " +
                "t110dok_dokument.dok_tittel, t110dok_dokument.image_id from objekt_rel " +
                "inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid " +
                "where objekt_rel.objectid1 = {0} and objekt_rel.reltype = '{1}'", developmentCaseID, imageRelationType);

            string s_dbret = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "objekt_rel_i", sql);
            if (s_dbret != "OK")
            {
                throw new DatabaseException(s_dbret);
            }

            HelpClasses.GetImages(ref ds_object, "objekt_rel_i");
        }

        /// <summary>
        /// Loads the case's document links joined to the document details, then lets
        /// HelpClasses.GetDocIcons complete the rows in objekt_rel_d.
        /// </summary>
        private void GetDocumentsForDevelopmentCase(string developmentCaseID)
        {
            string sql = string.Format("select objekt_rel.objectid1, objekt_rel.objectid2, objekt_rel.reltype, " +
                "t110dok_dokument.dok_ref, t110dok_dokument.rev, t110dok_dokument.dok_tittel, t110dok_dokument.dok_type, t110dok_dokument.dok_filnavn, " +
                "t110dok_dokument.doc_id, t110dok_dokument.external_url" +
                " from objekt_rel " +
                "inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid " +
                "where objekt_rel.objectid1 = {0} and objekt_rel.reltype = '{1}'", developmentCaseID, documentRelationType);

            string s_dbret = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "objekt_rel_d", sql);
            if (s_dbret != "OK")
            {
                throw new DatabaseException(s_dbret);
            }

            HelpClasses.GetDocIcons(ref ds_object, "objekt_rel_d");
        }

        /// <summary>
        /// Builds a fresh DataSet with every table, the extra display columns, primary keys,
        /// relations and the computed area column. It replaces any earlier DataSet, so rows loaded
        /// before are dropped.
        /// </summary>
        protected override void CreateDataSet()
        {
            ds_object = new DataSet();

            //The development case object
            ds_object.Tables.Add(HelpClasses.CreateDataTable(kDevelopmentCaseTableName));
            ds_object.Tables[kDevelopmentCaseTableName].PrimaryKey = new DataColumn[] {
                     ds_object.Tables[kDevelopmentCaseTableName].Columns[kDevelopmentCaseID]
                    };
            // The -1 default is what marks a new, unsaved case throughout this class.
            ds_object.Tables[kDevelopmentCaseTableName].Columns[kDevelopmentCaseID].DefaultValue = -1;

            //Adding related tables
            //Properties of type gronneiendom
            ds_object.Tables.Add(HelpClasses.CreateDataTable(kDevelopmentGroundPropertyRelTableName,
                kDevelopmentPropertyDBRelTableName));
            // nyimatr and ssid receive the text expressions from the ground load query. nyimatr
            // holds 'Ja' when some proground row has the link's ny_gnr and ny_bnr, otherwise
            // 'Nei'. ssid joins the present parts in komm, gnr, bnr, fnr, snr order, so komm 1234,
            // gnr 5, bnr 6, fnr null, snr 2 gives "1234/5/6/2".
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("nyimatr", typeof(string)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("ssid", typeof(string)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("komm", typeof(string)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("gnr", typeof(string)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("bnr", typeof(string)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("snr", typeof(string)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("fnr", typeof(string)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("name", typeof(string)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("area", typeof(Double)));

            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("purchase_cost", typeof(Double)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("date_acquired", typeof(DateTime)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("repurchase_cost", typeof(Double)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("market_value", typeof(Double)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("market_val_date", typeof(DateTime)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("market_val_by", typeof(string)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("book_value", typeof(Double)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("book_date", typeof(DateTime)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("status", typeof(string)));
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns.Add(new DataColumn("address", typeof(string)));

            //Properties
            ds_object.Tables.Add(HelpClasses.CreateDataTable(kDevelopmentPropertyRelTableName,
                kDevelopmentPropertyDBRelTableName));
            ds_object.Tables[kDevelopmentPropertyRelTableName].Columns.Add(new DataColumn("name", typeof(string)));
            ds_object.Tables[kDevelopmentPropertyRelTableName].Columns.Add(new DataColumn("area", typeof(Double)));
            ds_object.Tables[kDevelopmentPropertyRelTableName].Columns.Add(new DataColumn("property_status_name", typeof(string)));
            ds_object.Tables[kDevelopmentPropertyRelTableName].Columns.Add(new DataColumn("progroup_code", typeof(string)));

            ds_object.Tables.Add(HelpClasses.CreateDataTable(kDevelopmentBuildingRelTableName,
                kDevelopmentPropertyDBRelTableName));
            ds_object.Tables[kDevelopmentBuildingRelTableName].Columns.Add(new DataColumn("bld_status_name", typeof(string)));
            ds_object.Tables[kDevelopmentBuildingRelTableName].Columns.Add(new DataColumn("building_address", typeof(string)));
            ds_object.Tables[kDevelopmentBuildingRelTableName].Columns.Add(new DataColumn("property_name", typeof(string)));
            ds_object.Tables[kDevelopmentBuildingRelTableName].Columns.Add(new DataColumn("probgrp_type", typeof(string)));

            ds_object.Tables.Add(HelpClasses.CreateDataTable(kDevelopmentFloorRelTableName,
                kDevelopmentPropertyDBRelTableName));

            ds_object.Tables.Add(HelpClasses.CreateDataTable(kDevelopmentFlatRelTableName,
                kDevelopmentPropertyDBRelTableName));
            ds_object.Tables[kDevelopmentFlatRelTableName].Columns.Add(new DataColumn("proflat_type", typeof(string)));

            ds_object.Tables.Add(HelpClasses.CreateDataTable(kDevelopmentLandRelTableName,
               kDevelopmentPropertyDBRelTableName));
            ds_object.Tables[kDevelopmentLandRelTableName].Columns.Add(new DataColumn("proland_type", typeof(string)));

            //Foreign key relations
            DataRelation rel = new DataRelation("grunneiendommer",
                ds_object.Tables["t277utviklingssak"].Columns["t277utviklingssak_id"],
                ds_object.Tables[kDevelopmentGroundPropertyRelTableName].Columns["t277utviklingssak_id"]);

            // A relation created this way also creates a foreign key constraint. By default that
            // constraint cascades key changes, so when Save replaces the parent's -1 with a real
            // key, the matching ground and property child rows follow.
            ds_object.Relations.Add(rel);

            DataRelation rel2 = new DataRelation("eiendommer",
                ds_object.Tables["t277utviklingssak"].Columns["t277utviklingssak_id"],
                ds_object.Tables[kDevelopmentPropertyRelTableName].Columns["t277utviklingssak_id"]);

            ds_object.Relations.Add(rel2);

            // areal_i_sak sums area_in_case over the plain property links only, through the
            // "eiendommer" relation. Ground, building, floor, flat and land rows are not counted.
            // For example, two property links with 100 and 250.5 give 350.5.
            ds_object.Tables["t277utviklingssak"].Columns.Add("areal_i_sak", typeof(Double), "Sum(Child(eiendommer).area_in_case)");

            //Log
            ds_object.Tables.Add(HelpClasses.CreateDataTable(kDevelopmentLogTableName));
            ds_object.Tables[kDevelopmentLogTableName].PrimaryKey = new DataColumn[] {
                     ds_object.Tables[kDevelopmentLogTableName].Columns[kLogIDColumn]
                    };
            // With a -1 default, GetTempLogID keeps counting down from the lowest key in the
            // table, so temporary keys never collide.
            ds_object.Tables[kDevelopmentLogTableName].Columns[kLogIDColumn].DefaultValue = -1;

            
            //objekt_rel image
            ds_object.Tables.Add(HelpClasses.CreateDataTable("objekt_rel_i", "objekt_rel"));
            ds_object.Tables["objekt_rel_i"].Columns.Add(new DataColumn("dok_tittel", typeof(string)));
            ds_object.Tables["objekt_rel_i"].Columns.Add(new DataColumn("image_id", typeof(string)));
            ds_object.Tables["objekt_rel_i"].Columns.Add(new DataColumn("image", typeof(byte[])));
            ds_object.Relations.Add(new DataRelation("devcase_objekt_rel_i",
                ds_object.Tables[kDevelopmentCaseTableName].Columns[kDevelopmentCaseID],
                ds_object.Tables["objekt_rel_i"].Columns["objectid1"]));
            // The composite key on objectid1 and objectid2 allows one link per case and image
            // pair.
            ds_object.Tables["objekt_rel_i"].PrimaryKey = new DataColumn[] {
                    ds_object.Tables["objekt_rel_i"].Columns["objectid1"],
                    ds_object.Tables["objekt_rel_i"].Columns["objectid2"]
                };

            ds_object.Tables.Add(HelpClasses.CreateDataTable("objekt_rel_d", "objekt_rel"));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_ref", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_tittel", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_type", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_filnavn", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("doc_id", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("external_url", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("icon", typeof(byte[])));
            ds_object.Relations.Add(new DataRelation("devcase_objekt_rel_d",
                ds_object.Tables[kDevelopmentCaseTableName].Columns[kDevelopmentCaseID],
                ds_object.Tables["objekt_rel_d"].Columns["objectid1"]));
            ds_object.Tables["objekt_rel_d"].PrimaryKey = new DataColumn[] {
                    ds_object.Tables["objekt_rel_d"].Columns["objectid1"],
                    ds_object.Tables["objekt_rel_d"].Columns["objectid2"]
                };

            //Representatives
            ds_object.Tables.Add(HelpClasses.CreateDataTable("t285utviklingrep"));
            // These four columns are filled from ecorep by the representative query. Save names
            // them apart from the real representative columns.
            ds_object.Tables["t285utviklingrep"].Columns.Add(new DataColumn("phone", typeof(string)));
            ds_object.Tables["t285utviklingrep"].Columns.Add(new DataColumn("mobile", typeof(string)));
            ds_object.Tables["t285utviklingrep"].Columns.Add(new DataColumn("ecorep_type", typeof(string)));
            ds_object.Tables["t285utviklingrep"].Columns.Add(new DataColumn("contact", typeof(string)));

            //Invoice basis
            ds_object.Tables.Add(HelpClasses.CreateDataTable("t286utviklingkost"));
        }

        //When you use selection of property through user property search
        public void SetProCodeForAssociatedProperty(int dataSourceIndex, DataRow updateFromRow)
        {
            // dataSourceIndex is taken as a position in the ground view's Rows collection. Only
            // proground_code is copied from updateFromRow, and the other display columns in that
            // row stay as they were.
            ds_object.Tables[kDevelopmentGroundPropertyRelTableName].
                Rows[dataSourceIndex][kPropertyIDColumn] = updateFromRow[kPropertyIDColumn];
        }

        #region Static functions
        /// <summary>
        /// Parses an ID as a 64-bit integer with invariant culture and writes it back in canonical
        /// form. For example, " +007 " becomes "7", while "abc", an empty string, or a value too
        /// large for a long throws a DatabaseException with the text "Ugyldig ID: " followed by the
        /// input.
        /// </summary>
        private static string ToNumericKey(string id)
        {
            long value;
            if (!long.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                throw new DatabaseException("Ugyldig ID: " + id);
            }
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns a key below every key in the log table. The lowest key -3 gives -4. When the
        /// table is empty or its lowest key is zero or more, the result is -1. Save later replaces
        /// these negative keys with sequence values.
        /// </summary>
        private int GetTempLogID()
        {
            double? minLogID = ds_object.Tables[kDevelopmentLogTableName].
                AsEnumerable().Min(row => (double?)row[kLogIDColumn]);

            if (minLogID.HasValue && minLogID < 0)
            {
                minLogID = minLogID - 1;
                return (int)minLogID.Value;
            }

            return -1;
        }

        /// <summary>
        /// Builds one root tree node per case type row in t280utviklingssakart, ordered by saksart.
        /// The node's name and display text come from the description column for the current
        /// language suffix.
        /// </summary>
        public static ArrayList RootNodes()
        {
            ArrayList nodelist = new ArrayList();
            // 1. Get root nodes of case type
            DataTable dt = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(dt, "select * from  t280utviklingssakart order by saksart");
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    cNodeType ct = new cNodeType();
                    ct.NodeName = dr["beskrivelse_" + cStartData.LangSuffix].ToString();
                    ct.ObjectCategory = "SAKARTNODE";
                    ct.ObjectCatType = "Node";
                    ct.NodeType = "SAKARTNODE";
                    ct.NodeLevel = 1;
                    ct.NodeCode = dr["saksart"].ToString();
                    ct.ShowList = true;
                    ct.DspName = dr["beskrivelse_" + cStartData.LangSuffix].ToString();
                    ct.NodeIconName = "CoinSmall";
                    ct.UseSQLInTree = true;
                    // Each node carries the SQL that lists the cases of its type by name. The type
                    // code has its quotes doubled so it stays one SQL literal.
                    ct.SQLText = "select * from t277utviklingssak where casetype = '" + dr["saksart"].ToString().Replace("'", "''") + "' order by name";
                    ct.ObjTable = "t277utviklingssak";
                    ct.IsRoot = true;
                    ct.CanExpand = false;
                    nodelist.Add(ct);
                }
            }
            return nodelist;
        }


        /// <summary>
        /// Runs a user-built advanced query on the case table and fills ds with the matching rows
        /// and three literal search columns. s_foundcat is always set to s_cat. Database errors are
        /// shown to the user, and the method returns "OK" either way.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list, string s_cat, out string s_foundcat)
        {
            string sret = "OK";
            string s_dbret = "OK";
            s_foundcat = s_cat;
            try
            {
                string sSQLTempl = "";

                string mainTableName = kDevelopmentCaseTableName.ToLower();
                string dsTableName = kDevelopmentCaseTableName.ToLower();
                string where = "";

                DataSet dst = new DataSet();
                // Reads one metadata row per column of T277UTVIKLINGSSAK, in column_id order, to
                // build the select list and the column type map that BuildAdvancedSearchWhere
                // receives.
                s_dbret = conn.GetDataSet(dst, mainTableName, "select * from isyfdvtabcolumns where table_name = '" +
                    mainTableName.ToUpper() + "' order by column_id");
                if (s_dbret != "OK")
                {
                    throw new DatabaseException(s_dbret);
                }

                string cols = "";
                if (dst.Tables[mainTableName] != null)
                {
                    System.Collections.Hashtable hashtableOfDataColumns = new System.Collections.Hashtable();
                    foreach (DataRow row in dst.Tables[mainTableName].Rows)
                    {
                        // Binary columns are left out: names ending in VARBINARY on SQL Server,
                        // and types ending in LOB otherwise. Hashtable.Add throws on a repeated
                        // column name, and this catch handles only DatabaseException.
                        if (cStartData.DBProvider == "SQLServer")
                        {
                            if (!row["data_type"].ToString().EndsWith("VARBINARY"))
                            {
                                cols = cols + ", " + row["column_name"].ToString().ToLower();
                                hashtableOfDataColumns.Add(row["column_name"].ToString().ToLower(), row["data_type"].ToString());
                            }
                        }
                        else
                        {
                            if (!row["data_type"].ToString().EndsWith("LOB"))
                            {
                                cols = cols + ", " + row["column_name"].ToString().ToLower();
                                hashtableOfDataColumns.Add(row["column_name"].ToString().ToLower(), row["data_type"].ToString());
                            }
                        }
                    }

                    if (cols.Length > 0)
                    {
                        //Just normal user query
                        ArrayList theList = new ArrayList();
                        for (int i = 0; i < qry_list.Count; i++)
                        {
                            cObject.PanQuery pq = (cObject.PanQuery)qry_list[i];
                            theList.Add(pq);
                        }

                        where = cObject.BuildAdvancedSearchWhere(theList, s_cat.ToUpper(), s_cat.ToUpper(), hashtableOfDataColumns);

                        // Removes the leading ", " that the loop put before the first column.
                        cols = cols.Substring(2);
                        //Add on search type and search category, because we are using a view to convert
                        if (where.Length > 0)
                        {
                            // The Replace places the three literal search columns just before
                            // "from", then AddWhereAnd adds the condition. For columns "a, b" the
                            // select reads "select a, b, 'PROTRANS' as searchtype, null as
                            // searchdato, 'PROTRANS' as searchkategori from t277utviklingssak".
                            // When the condition is empty, no query runs and ds is left as it was.
                            sSQLTempl = cFunctions.AddWhereAnd(("select " + cols + " from " + mainTableName).Replace("from " + mainTableName,
                                            ", 'PROTRANS' as searchtype, null as searchdato, 'PROTRANS' as searchkategori from " + mainTableName), where);

                            s_dbret = conn.GetDataSet(ds, dsTableName, sSQLTempl);
                            if (s_dbret != "OK")
                            {
                                throw new DatabaseException(s_dbret);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException exDB)
            {
                cUserMessage.ShowMessage(exDB.DatabaseMessage);
            }

            // sret is never changed above, so the result is always "OK", even after an error was
            // shown.
            return sret;
        }

        /// <summary>
        /// Searches cases for one text value across the columns named by usr_qry, plus
        /// grd_munic_code and ny_gnrbnr. Rows go into ds with usr_qry.ObjectCategory as both search
        /// columns. It returns the last database status, which is the failing text when an error
        /// was shown.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry, string s_cat)
        {
            string sret = "OK";
            try
            {
                // An empty search value runs nothing and returns "OK".
                if (s_value.Length > 0)
                {
                    string mainTableName = kDevelopmentCaseTableName.ToLower();
                    string dsTableName = kDevelopmentCaseTableName.ToLower();
                    string where = "";

                    DataSet dst = new DataSet();
                    sret = conn.GetDataSet(dst, mainTableName, "select * from isyfdvtabcolumns where table_name = '" +
                    mainTableName.ToUpper() + "' order by column_id");
                    if (sret != "OK")
                    {
                        throw new DatabaseException(sret);
                    }

                    string cols = "";
                    if (dst.Tables[mainTableName] != null)
                    {
                        foreach (DataRow dr in dst.Tables[mainTableName].Rows)
                        {
                            if (cStartData.DBProvider == "SQLServer")
                            {
                                if (!dr["data_type"].ToString().EndsWith("VARBINARY"))
                                {
                                    cols = cols + ", " + dr["column_name"].ToString().ToLower();
                                }
                            }
                            else
                            {
                                if (!dr["data_type"].ToString().EndsWith("LOB"))
                                {
                                    cols = cols + ", " + dr["column_name"].ToString().ToLower();
                                }
                            }
                        }

                        if (cols.Length > 0)
                        {
                            cols = cols.Substring(2);

                            #region For simple search when having more joined tables not rows from objekt_rel
                            // Both entries are appended to the caller's QryList, so they stay in
                            // usr_qry after this call and appear again in any later search with
                            // the same object.
                            cObject.PanQuery pqMunicCode = new cObject.PanQuery();
                            pqMunicCode.fieldname = "grd_munic_code";
                            pqMunicCode.tablename = "t277utviklingssak";
                            pqMunicCode.fieldtype = "TEKST";
                            pqMunicCode.fieldvalue = "p_searchparam_p";
                            usr_qry.QryList.Add(pqMunicCode);

                            cObject.PanQuery pqNewGnrBnr = new cObject.PanQuery();
                            pqNewGnrBnr.fieldname = "ny_gnrbnr";
                            pqNewGnrBnr.tablename = "t277utviklingssak";
                            pqNewGnrBnr.fieldtype = "TEKST";
                            pqNewGnrBnr.fieldvalue = "p_searchparam_p";
                            usr_qry.QryList.Add(pqNewGnrBnr);
                            #endregion
                            where = BuildSimpleSearchWhere(s_value, usr_qry, usr_qry.ObjectCategory);

                            if (where.Length > 0)
                            {
                                // Works like the advanced search template, except that the object
                                // category is quoted into the two literal search columns instead
                                // of a fixed word.
                                string sSQLTempl = cFunctions.AddWhereAnd(("select " + cols + " from " + mainTableName).Replace("from " + mainTableName,
                                                ", '" + usr_qry.ObjectCategory + "' as searchtype, null as searchdato, '" + usr_qry.ObjectCategory + "' as searchkategori from " + mainTableName), where);

                                sret = conn.GetDataSet(ds, dsTableName, sSQLTempl);
                                if (sret != "OK")
                                {
                                    throw new DatabaseException(sret);
                                }
                            }
                        }
                    }
                }

            }
            catch (DatabaseException exDB)
            {
                cUserMessage.ShowMessage(exDB.DatabaseMessage);
            }

            // On success this is the "OK" from the last GetDataSet. After a caught
            // DatabaseException it is the error text that was shown.
            return sret;
        }
        #endregion
        #endregion
    }
}
