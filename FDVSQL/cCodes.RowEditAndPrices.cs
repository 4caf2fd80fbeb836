/*
 * Prepares code-table rows for saving, routes a new-row request to the insert method for its
 * category, and keeps two kinds of link rows in step with list columns: person_ecoorg with a
 * comma-separated column, and t186art_avg with a ", "-separated column. It also reads and writes a
 * person's price history. SQL is built by formatting values into quoted literals after SqlText
 * doubles their single quotes. Helpers throw DatabaseException on any status other than "OK". The
 * public methods catch exceptions rather than let them escape, mostly returning the message.
 * LockRowt245budsjettrevisjon and RegisterNewPrice run their statements in one activeconn
 * transaction, committing only after every step succeeds and rolling back otherwise.
 */
using System;
using System.Data;
using System.Globalization;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    public partial class cCodes : cObject
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, so "O'Hara"
        /// becomes "O''Hara". A null comes back as null, and string.Format then writes it as an
        /// empty string.
        /// </summary>
        private static string SqlText(string s_value)
        {
            return s_value == null ? s_value : s_value.Replace("'", "''");
        }

        /// <summary>
        /// True only when the whole text parses as a decimal under the invariant culture with
        /// NumberStyles.Number. So "2024" and "12.5" pass, while "12a" and null fail. Callers use
        /// it before placing a value into SQL without quotes.
        /// </summary>
        private static bool IsSqlNumber(string s_value)
        {
            decimal d_value;
            return decimal.TryParse(s_value, NumberStyles.Number, CultureInfo.InvariantCulture, out d_value);
        }

        /// <summary>
        /// For each added person row, splits ecoorg_codes on commas and inserts one person_ecoorg
        /// row per trimmed, non-blank code, stamped with the database user and sysdate. For
        /// example, "A, B,," yields inserts for "A" and "B" only. The first status other than "OK"
        /// throws DatabaseException and ends the loop.
        /// </summary>
        private void InsertPersonEcoorg(DataTable t146personAdded)
        {
            foreach (DataRow dr in t146personAdded.Rows)
            {
                DataRow t146personCurrent = dr;
                string s_firm_k = t146personCurrent["firma_k"].ToString();
                string s_person_k = t146personCurrent["person_k"].ToString();
                string[] as_ecoorg = t146personCurrent["ecoorg_codes"].ToString().Split(',');

                foreach (string s_ecoorg in as_ecoorg)
                {
                    if (!string.IsNullOrEmpty(s_ecoorg.Trim()))
                    {
                        string s_ret = HelpClasses.RunInsertCommand(string.Format("insert into person_ecoorg (firma_k, person_k, ecoorg_code, created_by, created_date) values ('{0}', '{1}', '{2}', user, sysdate)", SqlText(s_firm_k), SqlText(s_person_k), SqlText(s_ecoorg.Trim())));

                        if (s_ret != "OK")
                        {
                            throw new DatabaseException(s_ret);
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Touches only rows whose ecoorg_codes differ from their Original version. For such a row,
        /// every link of the firm/person pair is deleted and the current list is inserted again, so
        /// the table mirrors the column instead of being patched entry by entry.
        /// </summary>
        private void UpdatePersonEcoorg(DataTable t146personModified)
        {
            foreach (DataRow dr in t146personModified.Rows)
            {
                DataRow t146personCurrent = dr;
                string s_firm_k = t146personCurrent["firma_k"].ToString();
                string s_person_k = t146personCurrent["person_k"].ToString();
                string s_current_ecoorg = t146personCurrent["ecoorg_codes"].ToString();
                // Reading the Original version requires a row that has one, as Modified rows do;
                // an Added row has no Original version and the read would throw.
                string s_orig_ecoorg = t146personCurrent["ecoorg_codes", DataRowVersion.Original].ToString();
                if (s_current_ecoorg != s_orig_ecoorg)
                {
                    // The delete must succeed before the reinsert, or the new codes would sit
                    // beside the old ones for the same pair.
                    string s_ret = HelpClasses.RunDeleteCommand(string.Format("delete from person_ecoorg where firma_k = '{0}' and person_k = '{1}'", SqlText(s_firm_k), SqlText(s_person_k)));

                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }

                    string[] as_ecoorg = s_current_ecoorg.Split(',');

                    foreach (string s_ecoorg in as_ecoorg)
                    {
                        if (!string.IsNullOrEmpty(s_ecoorg.Trim()))
                        {
                            s_ret = HelpClasses.RunInsertCommand(string.Format("insert into person_ecoorg (firma_k, person_k, ecoorg_code, created_by, created_date) values ('{0}', '{1}', '{2}', user, sysdate)", SqlText(s_firm_k), SqlText(s_person_k), SqlText(s_ecoorg.Trim())));
                            if (s_ret != "OK")
                            {
                                throw new DatabaseException(s_ret);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// A deleted DataRow exposes its values only through DataRowVersion.Original, hence the key
        /// reads below. Each deleted person removes all person_ecoorg links of its firm/person
        /// pair.
        /// </summary>
        private void DeletePersonEcoorg(DataTable t146personDeleted)
        {
            foreach (DataRow dr in t146personDeleted.Rows)
            {
                DataRow t146personCurrent = dr;
                string s_firm_k = t146personCurrent["firma_k", DataRowVersion.Original].ToString();
                string s_person_k = t146personCurrent["person_k", DataRowVersion.Original].ToString();
                string s_ret = HelpClasses.RunDeleteCommand(string.Format("delete from person_ecoorg where firma_k = '{0}' and person_k = '{1}'", SqlText(s_firm_k), SqlText(s_person_k)));

                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }                
            }

        }

        /// <summary>
        /// Finishes only the rows of dt that are in dr_state. For Added rows it sets the key or
        /// kategori value that the field s_category calls for, plus created_by/created_date. For
        /// Modified rows it sets modified_by/modified_date. Any failure to fetch a value throws
        /// DatabaseException to the caller.
        /// </summary>
        private void EndRowEdit(ref DataTable dt, DataRowState dr_state)
        {
            DataRow row;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                row = dt.Rows[i];
                if (row.RowState == dr_state)
                {
                    if (dr_state == DataRowState.Added)
                    {
                        if (s_category == "KODE_PERS")
                        {
                            // A new KODE_PERS row is always filed under firm "INTERN" and gets its
                            // objectid from activeconn.NextObjectId before it is saved.
                            row["firma_k"] = "INTERN";

                            int i_id = 0;
                            string s_ret = activeconn.NextObjectId(ref i_id);
                            if (s_ret != "OK")
                            {
                                throw new DatabaseException(s_ret);
                            }

                            row["objectid"] = i_id;
                        }
                        else if (s_category == "KODE_ANSV")
                        {
                            // i_ind is a field, and -1 means no index has been read yet. The first
                            // added row reads max(indeks) from t23jobb_kategori, with nvl giving 0
                            // on an empty table, and each added row then takes the next number.
                            // For example, a max of 7 and two new rows give 8 and 9. Later calls
                            // keep counting from the field without reading again.
                            if (i_ind == -1)
                            {
                                i_ind = 0;
                                string s_ret = activeconn.GetInteger("select " + isyDBC.isyNvl("max(indeks)", "0").ToString() + " from t23jobb_kategori", ref i_ind);
                                if (s_ret != "OK")
                                {
                                    throw new DatabaseException(s_ret);
                                }
                            }
                            i_ind = i_ind + 1;
                            row["indeks"] = i_ind;
                        }
                        else if (s_category == "KODE_UTYPM")
                        {
                            // The KODE_UTYP variants other than D all go to t77utstyr_type through
                            // CreateNewRow. The kategori value set here (C, U, R, K or UTEOBJ) is
                            // what records which variant a row was created under.
                            row["kategori"] = "C";
                        }
                        else if (s_category == "KODE_UTYPF")
                        {
                            row["kategori"] = "U";
                        }
                        else if (s_category == "KODE_UTYPH")
                        {
                            row["kategori"] = "R";
                        }
                        else if (s_category == "KODE_UTYPK")
                        {
                            row["kategori"] = "K";
                        }
                        else if (s_category == "KODE_UTYPP")
                        {
                            row["kategori"] = "UTEOBJ";
                        }
                        else if (s_category == "KODE_LEV")
                        {
                            // KODE_LEV rows take their objectid from the same NextObjectId source
                            // as KODE_PERS rows.
                            int i_id = 0;
                            string s_ret = activeconn.NextObjectId(ref i_id);
                            if (s_ret != "OK")
                            {
                                throw new DatabaseException(s_ret);
                            }
                            row["objectid"] = i_id;
                        }



                        // Audit columns are filled only where the table has them, so one method
                        // serves every code table whatever its columns.
                        if (row.Table.Columns.Contains("created_by"))
                        {
                            row["created_by"] = cStartData.JTUser;
                        }
                        if (row.Table.Columns.Contains("created_date"))
                        {
                            row["created_date"] = DateTime.Now;
                        }

                    }
                    else if (dr_state == DataRowState.Modified)
                    {
                        if (row.Table.Columns.Contains("modified_by"))
                        {
                            row["modified_by"] = cStartData.JTUser;
                        }
                        if (row.Table.Columns.Contains("modified_date"))
                        {
                            row["modified_date"] = DateTime.Now;
                        }
                    }

                    // Ends any edit still open on the row. Rows in other states are left untouched
                    // by this pass.
                    row.EndEdit();
                }
            }

        }

        /// <summary>
        /// Adds a new row to ds_obj for the table behind s_cat and returns that insert method's
        /// status. If an exception is caught, it returns the exception's message instead. Only
        /// s_cat, ds_obj and, for KODE_UTYPD, currentMaster are read here.
        /// </summary>
        public string CreateNewRow(ref DataSet ds_obj, string s_obj, string s_table, string s_cat, string s_var, string s_list_type, string s_event, DataRowView currentMaster)
        {
            string s_ret = "OK";
            try
            {
                string s_code_category = s_cat;
                // Every KODE_UTYP variant but the D variant (the types' technical rows) is sent to
                // the same t77utstyr_type insert. EndRowEdit still sees the original category and
                // sets kategori from it.
                if (s_code_category.StartsWith("KODE_UTYP") && s_code_category != "KODE_UTYPD")
                {
                    s_code_category = "KODE_UTYPM";
                }

                // Some categories share a table: KODE_OOBJ and KODE_KOSTN both add to
                // t153objektkode, and KODE_KONTO and KODE_OAKT both add to t154aktivitetskode.
                switch (s_code_category)
                {
                    case "KODE_ANSV":
                        {
                            s_ret = InsertNewRow_t23jobb_kategori(ref ds_obj);
                            break;
                        }
                    case "KODE_SJAKONF":
                        {
                            s_ret = InsertNewRow_t239sja_konf(ref ds_obj);
                            break;
                        }
                    case "KODE_ARSAK":
                        {
                            s_ret = InsertNewRow_t124arsak(ref ds_obj);
                            break;
                        }

                    case "KODE_OMS":
                        {
                            s_ret = InsertNewRow_t123omstendighet(ref ds_obj);
                            break;
                        }
                    case "KODE_JOBSP":
                        {
                            s_ret = InsertNewRow_t220jobbspes_kode(ref ds_obj);
                            break;
                        }
                    case "KODE_KLASS":
                        {
                            s_ret = InsertNewRow_t127klassifisering(ref ds_obj);
                            break;
                        }
                    case "KODE_LEV":
                        {
                            s_ret = InsertNewRow_t33leverandor(ref ds_obj);
                            break;
                        }
                    case "KODE_PERSK":
                        {
                            s_ret = InsertNewRow_t41personell_kategori(ref ds_obj);
                            break;
                        }
                    case "KODE_PERS":
                        {
                            s_ret = InsertNewRow_t146person(ref ds_obj);
                            break;
                        }
                    case "KODE_TEMA":
                        {
                            s_ret = InsertNewRow_t148tema(ref ds_obj);
                            break;
                        }
                    case "KODE_OART":
                        {
                            s_ret = InsertNewRow_t151artskode(ref ds_obj);
                            break;
                        }
                    case "KODE_KONTO":
                        {
                            s_ret = InsertNewRow_t154aktivitetskode(ref ds_obj);
                            break;
                        }
                    case "KODE_OAVG":
                        {
                            s_ret = InsertNewRow_t152avgiftskode(ref ds_obj);
                            break;
                        }
                    case "KODE_OOBJ":
                        {
                            s_ret = InsertNewRow_t153objektkode(ref ds_obj);
                            break;
                        }
                    case "KODE_KOSTN":
                        {
                            s_ret = InsertNewRow_t153objektkode(ref ds_obj);
                            break;
                        }
                    case "KODE_OAKT":
                        {
                            s_ret = InsertNewRow_t154aktivitetskode(ref ds_obj);
                            break;
                        }
                    case "KODE_UTYPM":
                        {
                            s_ret = InsertNewRow_t77utstyr_type(ref ds_obj);
                            break;
                        }
                    case "KODE_AVSKR":
                        {
                            s_ret = InsertNewRow_t248avskrivning(ref ds_obj);
                            break;
                        }
                    case "KODE_RELKODE":
                        {
                            s_ret = InsertNewRow_t74relasjonskode(ref ds_obj);
                            break;
                        }
                    case "KODE_KVITT":
                        {
                            s_ret = InsertNewRow_t263kvittpunkter(ref ds_obj);
                            break;
                        }
                    case "KODE_KVSKJ":
                        {
                            s_ret = InsertNewRow_t265kvittskjemaer(ref ds_obj);
                            break;
                        }
                    case "KODE_DOKTYP":
                        {
                            s_ret = InsertNewRow_t113dok_type(ref ds_obj);
                            break;
                        }
                    case "KODE_NEDEKOST":
                        {
                            s_ret = InsertNewRow_t172nedetidkost(ref ds_obj);
                            break;
                        }
                    case "KODE_LAGRING":
                        {
                            s_ret = InsertNewRow_t32lagrings_kode(ref ds_obj);
                            break;
                        }
                    case "KODE_VEDLHOLDSKODE":
                        {
                            s_ret = InsertNewRow_t63vedl_holds_kode(ref ds_obj);
                            break;
                        }
                    case "KODE_INSTANS":
                        {
                            s_ret = InsertNewRow_t18instans(ref ds_obj);
                            break;
                        }
                    case "KODE_UTYPD":
                        {
                            // A new cRelTables is made on each call for technical-type rows, and
                            // it receives currentMaster along with the data set.
                            oRelTables = new cRelTables(activeconn);
                            s_ret = oRelTables.InsertNewRow_t136tekn_type(ref ds_obj, currentMaster);
                            break;
                        }
                    case "KODE_ARBOR":
                        {
                            s_ret = InsertNewRow_t228arbeidsordre(ref ds_obj);
                            break;
                        }
                    case "KODE_KOBL":
                        {
                            s_ret = InsertNewRow_kobl_arbordr_omr(ref ds_obj);
                            break;
                        }
                    case "KODE_FIRMA":
                        {
                            s_ret = InsertNewRow_t149firma(ref ds_obj);
                            break;
                        }
                    // This category and the ones after it, up to default, add no row, so the call
                    // returns "OK" unchanged.
                    case "KODE_KPI":
                        {


                            break;
                        }
                    case "KODE_DL":
                        {


                            break;
                        }
                    case "KODE_FS":
                        {


                            break;
                        }
                    case "KODE_BESL":
                        {


                            break;
                        }
                    case "KODE_RISK":
                        {


                            break;
                        }
                    case "KODE_RKON":
                        {


                            break;
                        }
                    case "KODE_RSAN":
                        {


                            break;
                        }
                    case "KODE_RKAR":
                        {


                            break;
                        }
                    case "KODE_RKAT":
                        {


                            break;
                        }
                    default:
                        {
                            // Any other category beginning with "KODE_" goes to the generic
                            // InsertNewRow_codetable, with the lowercased rest as the table name,
                            // so "KODE_ENHET" gives "enhet". A category shorter than five
                            // characters makes Substring throw, and the catch below returns that
                            // message. Other names return "OK" with no row added.
                            if (s_code_category.Substring(0, 5).ToUpper() == "KODE_")
                            {
                                s_ret = InsertNewRow_codetable(ref ds_obj, s_code_category.Substring(5).ToLower());
                            }
                            break;
                        }
                }
            }
            catch (DatabaseException exDB)
            {
                s_ret = exDB.DatabaseMessage;
            }
            catch (Exception exDotNet)
            {
                s_ret = exDotNet.Message;
            }

            return s_ret;
        }
        /// <summary>
        /// Loads the price, from-date and to-date of one person/firm pair, newest seq first, then
        /// strips the time part from each date. On DatabaseException the message is shown to the
        /// user and the set is returned as far as it was filled. Other exceptions are ignored, and
        /// the set is returned as well.
        /// </summary>
        public static DataSet GetPriceHistory(DatabaseHandler activeconn, string s_person_k, string s_firma_k)
        {

            string s_ret = "OK";
            DataSet ds_prices = new DataSet();
            try
            {
                s_ret = activeconn.GetDataSet(ds_prices, "t218pers_pris_hist", "select pris, fra_dato, til_dato from t218pers_pris_hist where person_k = '" + SqlText(s_person_k) + "' and firma_k = '" + SqlText(s_firma_k) + "' order by seq desc");
                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }

                DateTime dt;
                foreach (DataRow dr in ds_prices.Tables[0].Rows)
                {
                    // The cast requires fra_dato to hold a DateTime. A DBNull would throw
                    // InvalidCastException, which the catch below ignores, leaving later rows
                    // untrimmed.
                    dt = (DateTime)dr["fra_dato"];
                    dr["fra_dato"] = dt.Date;
                    // An open period has a DBNull til_dato, whose ToString is empty, so only a set
                    // end date is trimmed.
                    if (dr["til_dato"] != null && dr["til_dato"].ToString() != string.Empty)
                    {
                        dt = (DateTime)dr["til_dato"];
                        dr["til_dato"] = dt.Date;
                    }
                }
            }
            catch (DatabaseException exDB)
            {
                cUserMessage.ShowMessage(exDB.DatabaseMessage);
            }
            catch (Exception exNet)
            {

            }

            return ds_prices;

        }
        /// <summary>
        /// Ends the current price period of a person/firm pair and starts a new one at i_newprice,
        /// both dated today, inside one transaction. It returns "OK" or the error message after a
        /// rollback.
        /// </summary>
        public static string RegisterNewPrice(DatabaseHandler activeconn, string s_pers_k, string s_firm_k, int i_newprice)
        {

            string s_ret = "OK";

            try
            {
                // Only the date part is kept, so the closing til_dato and the new fra_dato are the
                // same day.
                DateTime dt = DateTime.Now.Date;

                activeconn.BeginTransaction();

                // The open row is the one with a null til_dato. If there is none, for a first
                // price, the update simply matches no row.
                activeconn.NewUpdateCommand(string.Format("update t218pers_pris_hist set til_dato = {0} where person_k = '{1}' and firma_k = '{2}' and til_dato is null", cDBFunctions.to_date(string.Format("'{0:dd.MM.yyyy}'", dt), "'dd.MM.yyyy'"),
                                                                                                                                                                                        SqlText(s_pers_k),
                                                                                                                                                                                        SqlText(s_firm_k)));

                int i_ret = 0;
                s_ret = activeconn.ExecuteUpdateSQL(ref i_ret);

                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }

                int i_newSeq = 0;
                // The next seq is the number of existing rows. For example, three rows seq 0..2
                // give the new row seq 3, which puts it first in GetPriceHistory's descending
                // order. This gives the next number only while existing seq values run from 0
                // without gaps.
                s_ret = activeconn.GetInteger("select count(*) from t218pers_pris_hist where person_k = '" + SqlText(s_pers_k) + "' and firma_k = '" + SqlText(s_firm_k) + "'", ref i_newSeq);

                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }

                // The price goes in unquoted as an int, and til_dato is left out so the new row
                // becomes the open period that the next call will close.
                activeconn.NewInsertCommand(string.Format("insert into t218pers_pris_hist (person_k, firma_k, seq, pris, fra_dato) values ('{0}', '{1}', {2}, {3}, {4})",
                                                                                            SqlText(s_pers_k),
                                                                                            SqlText(s_firm_k),
                                                                                            i_newSeq,
                                                                                            i_newprice,
                                                                                            cDBFunctions.to_date(string.Format("'{0:dd.MM.yyyy}'", dt), "'dd.MM.yyyy'")));

                i_ret = 0;
                s_ret = activeconn.ExecuteInsertSQL(ref i_ret);

                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }

                activeconn.Commit();
            }
            catch (DatabaseException exDB)
            {
                s_ret = exDB.DatabaseMessage;
                // Rollback undoes the closing update as well, so the pair never ends up with a
                // closed period and no open one.
                activeconn.Rollback();
            }
            catch (Exception exNet)
            {
                s_ret = exNet.Message;
                activeconn.Rollback();
            }

            return s_ret;

        }

        /// <summary>
        /// Sets laast to 'J' on one t245budsjettrevisjon row in the database inside a transaction,
        /// then marks the matching cached rows in ds the same way so they agree without a reload.
        /// It returns "OK" or the error message after rolling back.
        /// </summary>
        public string LockRowt245budsjettrevisjon(ref DataSet ds, string s_aar, string s_periode, string s_rev)
        {
            string s_ret = "OK";
            try
            {
                activeconn.BeginTransaction();
                int i_ret = -1;

                // The three key values go into the SQL without quotes, so each must parse as a
                // number. Otherwise the ArgumentException is caught below, which rolls back the
                // transaction begun above and returns the message.
                if (!IsSqlNumber(s_aar) || !IsSqlNumber(s_periode) || !IsSqlNumber(s_rev))
                {
                    throw new ArgumentException("Invalid budget revision key");
                }

                string s_sql = "update t245budsjettrevisjon set laast = 'J' where " +
                     "aar = " + s_aar + " and " +
                     "periode = " + s_periode + " and " +
                     "rev = " + s_rev;

                activeconn.NewUpdateCommand(s_sql);
                s_ret = activeconn.ExecuteUpdateSQL(ref i_ret);
                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }
                for (int i = 0; i < ds.Tables["t245budsjettrevisjon"].Rows.Count; i++)
                {
                    DataRow dr = ds.Tables["t245budsjettrevisjon"].Rows[i];
                    // Keys are compared as strings, so the cached value's ToString must equal the
                    // text passed: "3" matches a stored 3, but "03" would not.
                    if (dr["aar"].ToString() == s_aar &&
                        dr["periode"].ToString() == s_periode &&
                        dr["rev"].ToString() == s_rev)
                    {
                        bool b_unchanged = dr.RowState == DataRowState.Unchanged;
                        dr["laast"] = "J";
                        // AcceptChanges keeps the cached "J" from being saved again as a pending
                        // edit. It is applied only to a row with no other pending change.
                        if (b_unchanged)
                        {
                            dr.AcceptChanges();
                        }
                    }
                }

                activeconn.Commit();
            }
            catch (DatabaseException exDB)
            {
                activeconn.Rollback();
                s_ret = exDB.DatabaseMessage;
            }
            catch (Exception exNet)
            {
                activeconn.Rollback();
                s_ret = exNet.Message;
            }

            return s_ret;
        }

        /// <summary>
        /// Brings the t186art_avg link rows in ds_object in line with the ", "-separated arts_rel
        /// column of the t151artskode rows in ds. A deleted type loses all its links. A modified
        /// type loses links whose fee is no longer listed and gains one link per listed fee that
        /// has none. Any exception is caught and ignored, so partial changes may remain.
        /// </summary>
        public void UpdateAvgiftArtRelation(string s_event, DataSet ds)
        {
            try
            {
                DataTable t151artskode = ds.Tables["t151artskode"];
                if (t151artskode != null && t151artskode.Rows.Count > 0)
                {
                    foreach (DataRow row in t151artskode.Rows)
                    {
                        if (row.RowState == DataRowState.Deleted)
                        {
                            // Removes every fee link of a deleted type from ds_object, not from
                            // the ds passed in. The rows are walked backwards so each Delete acts
                            // on the array in hand. A deleted row's "kode" is read from its
                            // Original version.
                            DataRow[] rows = ds_object.Tables["t186art_avg"].Select("art='" + SqlText(row["kode", DataRowVersion.Original].ToString()) + "'");
                            if (rows.Length > 0)
                            {
                                for (int i = rows.Length - 1; i > -1; i--)
                                {
                                    rows[i].Delete();
                                }
                            }
                        }

                        else if (row.RowState == DataRowState.Modified)
                        {
                            string s_arts_rel = row["arts_rel"].ToString();
                            DataRow[] rows = ds_object.Tables["t186art_avg"].Select("art='" + SqlText(row["kode"].ToString()) + "'");
                            if (rows.Length > 0)
                            {
                                for (int i = rows.Length - 1; i > -1; i--)
                                {
                                    string s_last_avg = rows[i]["avgift"].ToString();
                                    // A link is kept if its fee is the list's first entry (prefix
                                    // match) or appears after a ", ". For example, with arts_rel
                                    // "A1, B2", a link to A1 is kept and a link to C3 is deleted.
                                    if ((s_arts_rel.Length < s_last_avg.Length) || (s_arts_rel.Substring(0, s_last_avg.Length) != s_last_avg))
                                    {
                                        if (!s_arts_rel.Contains(", " + s_last_avg))
                                        {
                                            rows[i].Delete();
                                        }
                                    }
                                }
                            }
                            // Peels entries off the front of s_arts_rel at each ", ". For "A1,
                            // B2", the first pass takes "A1" and leaves "B2". The second pass
                            // finds no separator, takes "B2" and stops.
                            string s_avg = s_arts_rel;
                            bool b_ok = true;
                            while (b_ok)
                            {
                                int i_pos = s_arts_rel.IndexOf(", ");
                                if (i_pos > -1)
                                {
                                    s_avg = s_arts_rel.Substring(0, i_pos);
                                    if (s_arts_rel.Length > i_pos + 2)
                                    {
                                        s_arts_rel = s_arts_rel.Substring(i_pos + 2);
                                    }
                                    else
                                    {
                                        s_arts_rel = string.Empty;
                                    }
                                }
                                else
                                {
                                    s_avg = s_arts_rel;
                                    b_ok = false;
                                }
                                // An empty entry ends the loop, which is also how an empty
                                // arts_rel adds nothing.
                                if (s_avg.Length > 0)
                                {
                                    bool b_exist = false;
                                    // Looks through the rows selected earlier and skips those just
                                    // deleted, so a fee is added only when no live link to it
                                    // remains.
                                    for (int i = rows.Length - 1; i > -1; i--)
                                    {
                                        if (rows[i].RowState != DataRowState.Deleted && rows[i]["avgift"].ToString() == s_avg)
                                        {
                                            b_exist = true;
                                        }
                                    }
                                    if (!b_exist)
                                    {
                                        // The new link takes its art from the current kode,
                                        // because Modified rows are matched on the current version
                                        // rather than the Original one.
                                        DataRow dr = ds_object.Tables["t186art_avg"].NewRow();
                                        dr["art"] = row["kode"];
                                        dr["avgift"] = s_avg;
                                        ds_object.Tables["t186art_avg"].Rows.Add(dr);
                                    }
                                }
                                else
                                {
                                    b_ok = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException exDB)
            {
            }
            catch (Exception exNet)
            {
            }

        }
    }
}
