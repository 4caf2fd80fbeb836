/*
 * Reads and writes lease turnover records. FetchTurnovers runs one query joining leases, turnover
 * headers and detail rows, adds computed remuneration, invoiced and settled columns, and maps the
 * rows to Turnover objects. Save stages missing lookup rows, the turnover header and its detail
 * row in one shared DataSet. SaveToDatabase then pushes that DataSet as deletes, then inserts,
 * then updates, table by table, and clears it when every step succeeds. Delete runs direct delete
 * statements and bypasses the DataSet. Delete and SaveToDatabase return "OK" or an error message
 * instead of throwing.
 */
using DatabaseManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FDVLib;
using CommonLibraries.DatabaseManager;
using RentalModule.Model.Turnover;
using RentalModule.Database;
using Documents.Database;
using RentalModule.Mappings;

namespace RentalModule.Database
{
    /// <summary>
    /// Callers that go through Instance share one handler, so they also share the staged DataSet
    /// that Save fills and FetchTurnovers clears.
    /// </summary>
    public class TurnoverDatabaseHandler : DatabaseHandlerBase
    {
        #region Singleton
        /// <summary>
        /// Lazy with its default mode runs the constructor at most once, on the first read of
        /// Instance.
        /// </summary>
        private static readonly Lazy<TurnoverDatabaseHandler> lazy =
        new Lazy<TurnoverDatabaseHandler>(() => new TurnoverDatabaseHandler());

        public static TurnoverDatabaseHandler Instance { get { return lazy.Value; } }
        #endregion

        /// <summary>
        /// Staged rows for the six tables, keyed by table name; the constructor builds the tables,
        /// Save clears and refills them, and SaveToDatabase writes and then clears them.
        /// </summary>
        private DataSet _turnoverDataSet = null;

        #region MetodExtract
        /// <summary>
        /// Same as the three-argument overload with no custom filter.
        /// </summary>
        public List<Turnover> FetchTurnovers(List<int> lease_ids, bool genlist)
        {
            return FetchTurnovers(lease_ids, genlist, null);
        }
        /// <summary>
        /// Returns null when neither ids nor a clause give a filter, or when genlist is false.
        /// </summary>
        public List<Turnover> FetchTurnovers(List<int> lease_ids, bool genlist, string whereClause)
        {
            // InvoiceDataSet returns the same DataSet that Save stages into, so any rows staged
            // and not yet saved are discarded here.
            InvoiceDataSet.Clear();
            List<Turnover> turnoverslist = null;
            string whereC = "";

            if (lease_ids != null && lease_ids.Count > 0)
            {
                foreach (int i in lease_ids)
                {
                    // Each id is prefixed with " or ", e.g. ids 5 and 7 give " or
                    // leaturn.lealease_id = 5 or leaturn.lealease_id = 7".
                    whereC = String.Format("{0} or leaturn.lealease_id = {1}", whereC, i);

                }
            }
            // Removes the leading " or " (four characters), leaving "leaturn.lealease_id = 5 or
            // leaturn.lealease_id = 7".
            if (whereC.Length > 4)
                whereC = whereC.Substring(4);

            // A non-empty whereClause replaces the id filter entirely and is inserted into the SQL
            // text as given.
            if (!string.IsNullOrEmpty(whereClause))
                whereC = whereClause;

            // An empty filter skips the query and leaves the result null.
            if (whereC.Length > 0)
            {
                // remuneration is turnover_mag / 12 when turnover_use_mag is 1, otherwise amount
                // times turnover_pct / 100, e.g. 20000 at 5 gives 1000; nvl turns nulls into 0.
                // invoiced comes from a lealogdet row linked to the header with type 'leaturn',
                // and settled is 1 when leaturndecyear has a row for the lease and the year taken
                // from the first four characters of year_month. Rows come newest month first.
                string sqlComm = @"select 'M1' as leafreq_type, leaturn.lealease_id, leaturn.leaturn_id, leaturndet.leaturndet_id, leaturn.leaout_id, " +
                                 @"leaturn.year_month, leaturn.leaconcept_code, leaturndet.leaturn_amount, leaturndet.notes, (case when lealease.turnover_use_mag = 1 then nvl(lealease.turnover_mag, 0) / 12 else nvl(LEATURNDET.LEATURN_AMOUNT, 0) * nvl(LEALEASE.TURNOVER_PCT, 0) / 100 end) as remuneration, (case when lealogdet.leaoutdet_id is not null then lealogdet.det_amount else 0 end) as invoiced_amount, " +
                                 @"(case when lealogdet.leaoutdet_id is not null then 1 else 0 end) as invoiced, " +
                                 @"(case when (select count(*) from leaturndecyear where leaturndecyear.LEALEASE_ID = LEATURN.LEALEASE_ID and LEATURNDECYEAR.TURN_YEAR = substr(LEATURN.YEAR_MONTH,1,4)) > 0 then 1 else 0 end) as settled, " +
                                 @"leaturndet.created_by, leaturndet.created_date, leaturndet.modified_by, leaturndet.modified_date from lealease " +
                                 @"inner join leaturn on lealease.lealease_id = leaturn.lealease_id " +
                                 @"inner join leaturndet on leaturn.leaturn_id = leaturndet.leaturn_id " +
                                 @"left outer join lealogdet on lealogdet.leasedet_id = leaturn.leaturn_id and lealogdet.leasedet_type = 'leaturn' " +
                                 " where " + whereC + " order by leaturn.year_month desc";
                // Mapping that ToList uses to match the query's columns to Turnover properties.
                var tableMapping = TurnoverMappings.TurnoverTableMapping();
                DataTable dataTurnover = HelpClasses.GetDataTable(sqlComm);
                // With genlist false the query still runs but its rows are dropped and null is
                // returned.
                if (dataTurnover != null && genlist)
                    turnoverslist = dataTurnover.ToList<Turnover>(tableMapping) as List<Turnover>;
            }
            return turnoverslist;
        }
        #endregion MetodExtract

        #region DataSet
        /// <summary>
        /// Rebuilds the six tables only when the field is null, e.g. after the setter was given
        /// null; the setter replaces the DataSet that Save and SaveToDatabase work on.
        /// </summary>
        public DataSet InvoiceDataSet
        {
            get
            {
                if (_turnoverDataSet == null)
                {
                    _turnoverDataSet = new DataSet();
                    _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaprodgroup", "leaprodgroup", true));
                    _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasector", "leasector", true));
                    _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leatrade", "leatrade", true));
                    _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaconcept", "leaconcept", true));
                    _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaturn", "leaturn", true));
                    _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaturndet", "leaturndet", true));
                }
                return _turnoverDataSet;
            }

            set
            {
                _turnoverDataSet = value;
            }
        }
        /// <summary>
        /// Table names here are the keys Save and SaveToDatabase look up, so a table added or
        /// renamed must change in all three places.
        /// </summary>
        public TurnoverDatabaseHandler()
        {
            _turnoverDataSet = new DataSet();
            _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaprodgroup", "leaprodgroup", true));
            _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasector", "leasector", true));
            _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leatrade", "leatrade", true));
            _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaconcept", "leaconcept", true));
            _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaturn", "leaturn", true));
            _turnoverDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaturndet", "leaturndet", true));
        }
        #endregion DataSet

        #region Save

        /// <summary>
        /// Adds placeholder lookup rows only for codes not yet stored, finds or creates the header
        /// for concept, lease and month, then creates or updates the detail row. Writes the chosen
        /// TurnoverId and TurnoverDetId back into tu. Returns "" when no header id results,
        /// otherwise the message from SaveToDatabase.
        /// </summary>
        public string Save(Turnover tu)
        {

            // Drops rows left from an earlier call so only this turnover's changes are written.
            _turnoverDataSet.Clear();

            //Spara aktivitetsgrupp 
            if (HelpClasses.GetDBInt("select count(*) from leaprodgroup where leaprodgroup_code = '" + Quote(tu.ProdGroupCode) + "'") <= 0)
            {
                // A product group code not yet stored gets a row named "Default"; an existing one
                // is left as it is.
                var aktgrow = _turnoverDataSet.Tables["leaprodgroup"].NewRow();
                _turnoverDataSet.Tables["leaprodgroup"].Rows.Add(aktgrow);
                aktgrow["leaprodgroup_code"] = tu.ProdGroupCode;
                aktgrow["productgroup_name"] = "Default";
                aktgrow["description"] = "Default";
            }

            //spara sektor
            if (HelpClasses.GetDBInt("select count(*) from leasector where leasector_code = '" + Quote(tu.SectorCode) + "'") <= 0)
            {
                var secrow = _turnoverDataSet.Tables["leasector"].NewRow();
                _turnoverDataSet.Tables["leasector"].Rows.Add(secrow);
                secrow["leasector_code"] = tu.SectorCode;
                secrow["sector_description"] = "Default";
                secrow["sector_name"] = "Default";
            }

            //spara bransch
            if (HelpClasses.GetDBInt("select count(*) from leatrade where leatrade_code = '" + Quote(tu.TradeCode) + "' and leasector_code = '" + Quote(tu.SectorCode) + "'") <= 0)
            {
                // The existence check uses trade and sector together, so the same trade code under
                // another sector gets its own row.
                var tradrow = _turnoverDataSet.Tables["leatrade"].NewRow();
                _turnoverDataSet.Tables["leatrade"].Rows.Add(tradrow);
                tradrow["leatrade_code"] = tu.TradeCode;
                tradrow["leasector_code"] = tu.SectorCode;
                tradrow["trade_description"] = "Default";
                tradrow["trade_name"] = "Default";
            }


            //spara concept
            if (HelpClasses.GetDBInt("select count(*) from leaconcept where leaconcept_code = '" + Quote(tu.ConceptCode) + "' and lealease_id = " + tu.ContractId.ToString()) <= 0)
            {
                // Concepts are per lease: the check and the new row use both the concept code and
                // the lease id.
                var conrow = _turnoverDataSet.Tables["leaconcept"].NewRow();
                _turnoverDataSet.Tables["leaconcept"].Rows.Add(conrow);
                conrow["leaconcept_code"] = tu.ConceptCode;
                conrow["lealease_id"] = tu.ContractId;
                conrow["leatrade_code"] = tu.TradeCode;
                conrow["user_created"] = cStartData.JTUser;
                conrow["date_created"] = DateTime.Now;
            }


            //spara omsattning
            int leaturn_id = HelpClasses.GetDBInt("select leaturn_id from leaturn where leaconcept_code = '" + Quote(tu.ConceptCode) + "' and lealease_id = " + tu.ContractId.ToString() + " and year_month = '" + Quote(tu.YearMonth) + "'");
            if (leaturn_id <= 0)
            {
                // The id is taken from the sequence before the row exists so the detail row below
                // can point to it in the same save.
                tu.TurnoverId = DatabaseHandlerBase.GetNextSequenceId("leaturn__leaturn_id");
                var omsattrow = _turnoverDataSet.Tables["leaturn"].NewRow();
                _turnoverDataSet.Tables["leaturn"].Rows.Add(omsattrow);
                omsattrow["leaturn_id"] = tu.TurnoverId;
                omsattrow["leaconcept_code"] = tu.ConceptCode;
                omsattrow["lealease_id"] = tu.ContractId;
                omsattrow["year_month"] = tu.YearMonth;
                omsattrow["report_date"] = DateTime.Now;
            }
            else
                tu.TurnoverId = leaturn_id;


            //spara leaturndet
            if (tu.TurnoverId != 0)
            {
                DataRow omsattdetrow;
                // TurnoverDetId 0 means a new detail row; any other value loads and edits the
                // stored row.
                if (tu.TurnoverDetId == 0)
                {
                    tu.TurnoverDetId = DatabaseHandlerBase.GetNextSequenceId("leaturndet__leaturndet_id");
                    omsattdetrow = _turnoverDataSet.Tables["leaturndet"].NewRow();
                    _turnoverDataSet.Tables["leaturndet"].Rows.Add(omsattdetrow);
                    omsattdetrow["leaturn_id"] = tu.TurnoverId;
                    omsattdetrow["leaturndet_id"] = tu.TurnoverDetId;
                    omsattdetrow["leaprodgroup_code"] = tu.ProdGroupCode;
                    omsattdetrow["created_by"] = cStartData.JTUser;
                    omsattdetrow["created_date"] = DateTime.Now;
                }
                else
                {
                    var tmpdt = _turnoverDataSet.Tables["leaturndet"];
                    // Loads the stored detail row into the staged table so the edits below land on
                    // it. If no row matches, the row stays null, amount and notes are not set, and
                    // SaveToDatabase still writes the other staged rows.
                    HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref tmpdt, "select * from leaturndet where leaturndet_id = " + tu.TurnoverDetId.ToString());
                    if (tmpdt.Rows.Count > 0)
                    {
                        omsattdetrow = tmpdt.Rows[0];
                        // Points the detail row at the header chosen above, so a changed concept
                        // or month moves it under another header.
                        omsattdetrow["leaturn_id"] = tu.TurnoverId;
                        omsattdetrow["modified_by"] = cStartData.JTUser;
                        omsattdetrow["modified_date"] = DateTime.Now;
                    } else
                    {
                        omsattdetrow = null;
                    }
                }

                if (omsattdetrow != null)
                {
                    // Applies to both new and loaded detail rows.
                    omsattdetrow["leaturn_amount"] = tu.Amount;
                    omsattdetrow["notes"] = tu.Notes;
                }
                // Save db
                return this.SaveToDatabase();

            }
            else
                return "";
        }

        /// <summary>
        /// Doubles each apostrophe so the value fits inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil. Null stays null, and concatenating null yields an empty string,
        /// so the filter compares with ''.
        /// </summary>
        private static string Quote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes the detail row by TurnoverDetId, then its header. Does not touch the staged
        /// DataSet.
        /// </summary>
        public string Delete(Turnover tu)
        {
            string retstr = "OK";
            try
            {
                HelpClasses.RunDeleteCommand("delete from leaturndet where leaturndet_id = " + tu.TurnoverDetId);
                // The not exists condition keeps a header that still has other detail rows.
                HelpClasses.RunDeleteCommand("delete from leaturn where leaturn_id = " + tu.TurnoverId + " and not exists (select 1 from leaturndet where leaturndet.leaturn_id = " + tu.TurnoverId + ")");

            }
            catch (DatabaseException dbex)
            {
                retstr = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retstr = ex.Message;
            }

            return retstr;
        }
        #endregion
        #region Database operations
        /// <summary>
        /// Runs deletes for all six tables, then inserts, then updates, each pass in the same table
        /// order. The first result other than "OK" is thrown and caught here, so later steps are
        /// skipped and that message is returned. The DataSet is cleared only after every step
        /// succeeds; after a failure the staged rows stay until Save or FetchTurnovers clears them.
        /// </summary>
        public string SaveToDatabase()
        {
            string ret_msg = "OK";
            try
            {
                //******************************* delete block ***************************
                //delete command from other tables
                ret_msg = HelpClasses.DeleteFromTable(_turnoverDataSet, "leaprodgroup", "leaprodgroup", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.DeleteFromTable(_turnoverDataSet, "leasector", "leasector", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.DeleteFromTable(_turnoverDataSet, "leatrade", "leatrade", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.DeleteFromTable(_turnoverDataSet, "leaconcept", "leaconcept", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.DeleteFromTable(_turnoverDataSet, "leaturn", "leaturn", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.DeleteFromTable(_turnoverDataSet, "leaturndet", "leaturndet", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                //***************************** save block *******************************
                //saving data in tables in desc order to maintain referential constraints
                ret_msg = HelpClasses.InsertIntoTable(_turnoverDataSet, "leaprodgroup", "leaprodgroup", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.InsertIntoTable(_turnoverDataSet, "leasector", "leasector", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.InsertIntoTable(_turnoverDataSet, "leatrade", "leatrade", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.InsertIntoTable(_turnoverDataSet, "leaconcept", "leaconcept", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.InsertIntoTable(_turnoverDataSet, "leaturn", "leaturn", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.InsertIntoTable(_turnoverDataSet, "leaturndet", "leaturndet", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                //saving data in tables in desc order to maintain referential constraints

                ret_msg = HelpClasses.UpdateTable(_turnoverDataSet, "leaprodgroup", "leaprodgroup", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.UpdateTable(_turnoverDataSet, "leasector", "leasector", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.UpdateTable(_turnoverDataSet, "leatrade", "leatrade", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.UpdateTable(_turnoverDataSet, "leaconcept", "leaconcept", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.UpdateTable(_turnoverDataSet, "leaturn", "leaturn", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                ret_msg = HelpClasses.UpdateTable(_turnoverDataSet, "leaturndet", "leaturndet", null, null);
                if (ret_msg != "OK")
                    throw new DatabaseException(ret_msg);

                // Clearing here keeps a later call from writing the same rows twice.
                _turnoverDataSet.Clear();
            }
            catch (DatabaseException dbexp)
            {
                // Database errors report DatabaseMessage; any other exception reports its Message.
                ret_msg = dbexp.DatabaseMessage;
            }
            catch (Exception ex)
            {
                ret_msg = ex.Message;
            }
            return ret_msg;
        }
        #endregion DatabaseOperations

    }
}
