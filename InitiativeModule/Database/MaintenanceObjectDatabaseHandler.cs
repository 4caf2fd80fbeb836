/*
 * Reads maintenance objects from the UTSTYR table through a lazily created single instance.
 * GetCachedData loads a caller-chosen query into an in-memory table. GetMaintenanceObjectForId
 * searches that cache first and falls back to a one-row query. Child objects are fetched by parent
 * id. GetKostraCodeForMaintenanceObject joins the pro and probld tables and picks a code by
 * category. Every row is turned into a MaintenanceObject by GenerateMainentanceObjectFromDataRow,
 * which reads the object's code from the column matching its level.
 */
using CommonLibraries.DatabaseManager;
using DatabaseManager;
using FDVLib;
using InitiativeModule.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace InitiativeModule.Database
{
    public class MaintenanceObjectDatabaseHandler : DatabaseHandlerBase
    {
        const string TableName = "UTSTYR";

        private static readonly Lazy<MaintenanceObjectDatabaseHandler> lazy = new Lazy<MaintenanceObjectDatabaseHandler>(() => new MaintenanceObjectDatabaseHandler());
        public static MaintenanceObjectDatabaseHandler Instance { get { return lazy.Value; } }

        #region Attributes

        /// <summary>
        /// Created on its first read through MaintenanceObjectDataTable.
        /// </summary>
        private System.Data.DataTable maintenanceObjectDataTable;
        /// <summary>
        /// Rows loaded by GetCachedData, or null when nothing is cached.
        /// </summary>
        private System.Data.DataTable cachedMaintenanceObjectData;
        
       
        #endregion

        #region constructors

        private MaintenanceObjectDatabaseHandler() : base()
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces any earlier cache. The caller's SQL must return objid and the columns the row
        /// mapper reads, or mapping a cached row fails.
        /// </summary>
        public void GetCachedData(string sql)
        {
            EmptyCache();
            cachedMaintenanceObjectData = GetDataTableFromSQL(sql);
        }

        /// <summary>
        /// Can be called when nothing is cached; the cache is disposed and then set to null.
        /// </summary>
        public void EmptyCache()
        {
            if (cachedMaintenanceObjectData != null)
            {
                cachedMaintenanceObjectData.Dispose();
                cachedMaintenanceObjectData = null;
            }
        }

        public MaintenanceObject GetMaintenanceObjectForId(int id)
        {
            var noRowFound = false;

            if (cachedMaintenanceObjectData != null)
            {
                // The DataTable filter is built from the id, e.g. 42 gives "objid=42", and the
                // first match is returned.
                var rows = cachedMaintenanceObjectData.Select("objid=" + id);
                if(rows.Length > 0)
                {
                    noRowFound = true;
                    return GenerateMainentanceObjectFromDataRow(rows[0]);
                }
            }
            
            // Reached when there is no cache or no cached row matched, so the database is queried
            // directly.
            if (!noRowFound)
            {
                string sql = string.Format("select objid, parent_objid, nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, navn, utstyr_k from {0} where objid = {1}", TableName, id);

                var result = GetDataTableFromSQL(sql);

                if (result.Rows.Count > 0)
                {
                    return GenerateMainentanceObjectFromDataRow(result.Rows[0]);
                }

                return null;
            }

            return null;
        }

        public List<MaintenanceObject> GetMaintenanceObjectsForParentId(int id)
        {
            var maintenanceObjects = new List<MaintenanceObject>();

            // An id of 0 returns an empty list without a query.
            if (id == 0)
            {
                return maintenanceObjects;
            }

            var sql = string.Format("select objid, parent_objid, nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, navn, utstyr_k from {0} where parent_objid = {1}", TableName, id);
            var result = GetDataTableFromSQL(sql);

            // One object per child row; an object with no children gives an empty list.
            foreach (DataRow row in result.Rows)
            {
                maintenanceObjects.Add(GenerateMainentanceObjectFromDataRow(row));
            }

            return maintenanceObjects;
        }

        public string GetKostraCodeForMaintenanceObject(MaintenanceObject maintenanceObject)
        {
            if (maintenanceObject == null)
            {
                return string.Empty;
            }

            // The left outer joins keep the UTSTYR row even when pro or probld has no matching
            // row; the missing code then reads as an empty string.
            var sql = string.Format(@"select pro.ecoserv_code PRO_KOSTRA, probld.ecoserv_code PROBLD_KOSTRA from {0}
                                            left outer join pro on pro.objid = {0}.objid
                                            left outer join probld on probld.objid = {0}.objid
                                            where {0}.objid = {1}", TableName, maintenanceObject.Id);

            var result = GetDataTableFromSQL(sql);

            if (result.Rows.Count < 1)
            {
                return string.Empty;
            }

            string kostracode = string.Empty;

            // PRO reads PRO_KOSTRA. PROBLD prefers PROBLD_KOSTRA and falls back to PRO_KOSTRA when
            // it is blank. Any other category returns an empty string.
            switch (maintenanceObject.Category)
            {
                case "PRO":
                    kostracode = result.Rows[0]["PRO_KOSTRA"].ToString();
                    break;
                case "PROBLD":
                    kostracode = !string.IsNullOrWhiteSpace(result.Rows[0]["PROBLD_KOSTRA"].ToString())
                        ? result.Rows[0]["PROBLD_KOSTRA"].ToString()
                        : result.Rows[0]["PRO_KOSTRA"].ToString();
                    break;
            }
            return kostracode;
        }

        #endregion

        #region properties

        public System.Data.DataTable MaintenanceObjectDataTable
        {
            get
            {
                if (maintenanceObjectDataTable == null)
                {
                    maintenanceObjectDataTable = HelpClasses.CreateDataTable(TableName);
                }
                return maintenanceObjectDataTable;
            }
            set
            {

                maintenanceObjectDataTable = value;
            }
        }


        #endregion

        #region Private methods

        private MaintenanceObject GenerateMainentanceObjectFromDataRow(DataRow maintenanceObjectRow)
        {
            if (maintenanceObjectRow == null)
            {
                return null;
            }
            var maintenanceObject = new MaintenanceObject();

            maintenanceObject.Id = maintenanceObjectRow["objid"].ToString().ToInt();
            maintenanceObject.ParentId = maintenanceObjectRow["parent_objid"].ToString().ToInt();
            maintenanceObject.Level = maintenanceObjectRow["nivaa"].ToString().ToInt();

            // Levels 1 to 10 choose one of the columns k1 to k10, e.g. nivaa 3 reads k3; any other
            // level leaves Code unset.
            if (maintenanceObject.Level > 0 && maintenanceObject.Level < 11)
            {
                maintenanceObject.Code = maintenanceObjectRow["k" + maintenanceObject.Level].ToString();
            }

            maintenanceObject.Name = maintenanceObjectRow["navn"].ToString();

            maintenanceObject.Category = maintenanceObjectRow["utstyr_k"].ToString();

            return maintenanceObject;
        }

        #endregion

    }
}
