/*
 * Reads frequency-type lookup rows from the database and turns them into FrequencyType objects.
 * GetAllFrequencyTypes passes its query and the column mapping from FrequencyTypeMapping to a
 * generic helper. The helper converts the DataTable with the ToList extension and adds a blank
 * item at the end. A single shared handler is exposed through Instance.
 */
using QuadaNix.PeriodicTask.ExtensionMethods;
using QuadaNix.PeriodicTask.Model.LookupValues;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace QuadaNix.PeriodicTask.Database
{
    public class LookupValuesDatabaseHandler : DatabaseHandlerBase
    {
        #region "SINGLETON"

        public LookupValuesDatabaseHandler()
            : base()
        {
        }
        /// <summary>
        /// Lazy builds the shared handler only when Instance is first read.
        /// </summary>
        private static readonly Lazy<LookupValuesDatabaseHandler> lazy =
        new Lazy<LookupValuesDatabaseHandler>(() => new LookupValuesDatabaseHandler());

        public static LookupValuesDatabaseHandler Instance { get { return lazy.Value; } }

        #endregion

        #region get records from database

        public List<FrequencyType> GetAllFrequencyTypes()
        {
            string sqlQuery = string.Format("Select * from leafreqtype order by leafreq_type");
            return GetListOfCodeDescriptionObjects<FrequencyType>(sqlQuery, FrequencyTypeMapping()).ToList();
        }

        private IList<T> GetListOfCodeDescriptionObjects<T>(string sql, Dictionary<string, string> codeMappings) where T : new()
        {
            DataTable dtFromDB = GetDataTableFromSQL(sql);
            // A null or empty table yields an empty list without the blank item. Otherwise three
            // rows give four items.
            if (dtFromDB != null && dtFromDB.Rows.Count > 0)
            {
                List<T> list = (List<T>)(object)dtFromDB.ToList<T>(codeMappings);

                //add empty entry
                list.Add(new T());

                return list;
            }
            return new List<T>();
        }

        #endregion

        #region Mapping

        /// <summary>
        /// Each call returns a new dictionary, so callers may change it without affecting other
        /// calls.
        /// </summary>
        public static Dictionary<string, string> FrequencyTypeMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Code","leafreq_type"},
                {"Name","description" }
            };
        }

        #endregion
    }
}
