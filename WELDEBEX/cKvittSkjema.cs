/*
 * Manages one checklist form at a time through the inherited connection and dataset. CreateSkjema
 * starts a new form from its t265kvittskjemaer definition, and HentSkjema loads a saved one and
 * looks for a job history row or a defect tied to its objectid. Both build, through
 * CreateSkjemaDataSet, a one-row "kvittskjema" table with a column for each checkpoint of the
 * category, and that row is what gets edited. One of them must run before Save or LagreSkjema,
 * which read the tables they create. LagreSkjema copies changed columns back into the
 * t264kvittskjema header row and the t262kvittskjema_verdi value rows, stamps users and times,
 * checks sign rights, may create a defect, writes to the database and refreshes the flat row.
 * Failures are returned as message text or shown through cUserMessage rather than thrown.
 */
namespace WELDEBEX
{
    using JTDBConn;
    using JTLib;
    using JTUserMessage;
    using System;
    using System.Data;
    using System.Globalization;

    /// <summary>
    /// Holds one form in the inherited ds_object as three linked tables: a header row in
    /// t264kvittskjema, one row per answered point in t262kvittskjema_verdi, and a one-row
    /// "kvittskjema" table that spreads the header and the values into named columns for editing.
    /// </summary>
    public class cKvittSkjema : cObject
    {
        /// <summary>
        /// Set to true only by HentSkjema, when the related t24jobb_historikk row has systemstatus
        /// "L" or the related t119feil row has status "L". PopulateKvittSkjema turns it into
        /// feil_rettet "J", but only for a defect.
        /// </summary>
        private bool b_relobjclosed = false;
        private string s_cat = "";
        /// <summary>
        /// Category passed in by the caller of CreateSkjema. AddDefect creates a defect only when
        /// this is null, empty or "U".
        /// </summary>
        private string s_callingcat = "";
        /// <summary>
        /// Becomes "J" when HentSkjema finds a t24jobb_historikk row for the form's objectid, and
        /// "F" when it finds a t119feil row or when AddDefect saves a defect. Otherwise it stays
        /// empty, and LagreSkjema creates a defect only while it is empty.
        /// </summary>
        private string s_relobjcat = "";
        /// <summary>
        /// Id of the loaded form. CreateSkjema only compares it with "-1", and HentSkjema sets it.
        /// </summary>
        private string s_skjemaid = "";
        private string s_skjemanavn = "";
        /// <summary>
        /// objectid of the related object. AddDefect replaces it with the new defect's objectid,
        /// and LagreSkjema writes it into the header row whenever it is non-empty.
        /// </summary>
        private string s_skjemaobjectid = "";
        /// <summary>
        /// AddDefect needs this to parse as a non-zero integer. CreateSkjema may replace a "0" here
        /// with the definition's def_objectid.
        /// </summary>
        private string s_skjemaobjid = "";

        public cKvittSkjema(cDBConn conn)
        {
            this.activeconn = conn;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. Null stays null, and the string concatenation that follows then treats it as
        /// empty.
        /// </summary>
        private static string SqlText(string s_value)
        {
            if (s_value == null)
            {
                return null;
            }
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Parses the value as an invariant-culture integer and prints it again, so only a plain
        /// number reaches SQL: " +42 " becomes "42". Text that is not a number throws
        /// FormatException, and a value beyond Int32 throws OverflowException; each caller catches
        /// these and reports the message.
        /// </summary>
        private static string SqlInteger(string s_value)
        {
            return int.Parse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Creates a t119feil defect for the form's object and returns "OK" or an error text
        /// instead of throwing. When the calling category is anything other than null, empty or
        /// "U", it does nothing and returns "OK". When b_corr is true, it also adds a job to the
        /// defect and sets feiljobb to "J".
        /// </summary>
        private string AddDefect(bool b_corr)
        {
            string s_ret = "OK";
            try
            {
                if (((this.s_callingcat == null) || (this.s_callingcat == "")) || (this.s_callingcat == "U"))
                {
                    cDefect defect = new cDefect(this.activeconn);
                    int n_eqid = 0;
                    try
                    {
                        // An empty or non-numeric objid makes Convert.ToInt32 fail, so it falls
                        // back to 0, which the next check rejects with the NOTVALIDEQUIP message.
                        n_eqid = Convert.ToInt32(this.s_skjemaobjid);
                    }
                    catch
                    {
                        n_eqid = 0;
                    }
                    if (n_eqid != 0)
                    {
                        // Creates the defect in category "F" on the parsed equipment id, then
                        // fills its first t119feil row with the form's label, the user's
                        // department and the current time.
                        defect.NewObject(n_eqid.ToString(), "F", null);
                        defect.DSObject.Tables["t119feil"].Rows[0]["navn"] = KvittSkjemaNavn(this.activeconn, this.s_cat);
                        defect.DSObject.Tables["t119feil"].Rows[0]["avd"] = cStartData.UserDepartment;
                        defect.DSObject.Tables["t119feil"].Rows[0]["dato"] = DateTime.Now;
                        if (b_corr)
                        {
                            defect.AddJob("DefectJob", null, 0, "0", true, true, null);
                            defect.DSObject.Tables["t119feil"].Rows[0]["feiljobb"] = "J";
                        }
                        // A failed save turns into cDBException so its message is the returned
                        // text and no objectid is recorded.
                        s_ret = defect.Save();
                        if (s_ret != "OK")
                        {
                            throw new cDBException(s_ret);
                        }
                        // Recording the defect's objectid lets LagreSkjema put it on the header
                        // row. Setting s_relobjcat to "F" makes LagreSkjema's later check fail, so
                        // the same save cannot create a second defect.
                        this.s_skjemaobjectid = defect.DSObject.Tables["t119feil"].Rows[0]["objectid"].ToString();
                        this.s_relobjcat = "F";
                        defect.Dispose();
                    }
                    else
                    {
                        throw new cDBException(cJTApplicationText.GetUserMessage("NOTVALIDEQUIP"));
                    }
                }
            }
            catch (cDBException exception)
            {
                s_ret = exception.JTMessage;
            }
            catch (Exception exception2)
            {
                s_ret = exception2.Message;
            }
            return s_ret;
        }

        private void AddSkjemaRow()
        {
            // The new header row gets the category, and gets objid and objectid only when they are
            // non-empty, so empty strings leave those columns unset. The row stays Added, which is
            // how LagreSkjema knows to number and insert it.
            DataRow dr = this.ds_object.Tables["t264kvittskjema"].NewRow();
            dr["kategori"] = this.s_cat;
            if (this.s_skjemaobjid.Length > 0)
            {
                dr["objid"] = this.s_skjemaobjid;
            }
            if (this.s_skjemaobjectid.Length > 0)
            {
                dr["objectid"] = this.s_skjemaobjectid;
            }
            this.ds_object.Tables["t264kvittskjema"].Rows.Add(dr);
            // The flat row copies the three header values. PopulateKvittSkjema is not called here,
            // so the flat row also stays Added, and LagreSkjema treats its opprett_feil and
            // feil_rettet values of "J" as new.
            DataRow drSingle = this.ds_object.Tables["kvittskjema"].NewRow();
            drSingle["objid"] = dr["objid"];
            drSingle["objectid"] = dr["objectid"];
            drSingle["kategori"] = dr["kategori"];
            this.ds_object.Tables["kvittskjema"].Rows.Add(drSingle);
        }

        /// <summary>
        /// Starts a new, unsaved form for category s_c. The fields are set first because
        /// CreateSkjemaDataSet reads s_cat to name its columns. The dataset is built only when none
        /// exists, so an instance that already holds one keeps the columns built for its earlier
        /// category. Errors are shown to the user, and nothing is returned.
        /// </summary>
        public void CreateSkjema(string s_c, string s_objid, string s_objectid, string s_ccat)
        {
            this.s_cat = s_c;
            this.s_callingcat = s_ccat;
            this.s_skjemaobjid = s_objid;
            this.s_skjemaobjectid = s_objectid;
            if (this.ds_object == null)
            {
                this.CreateSkjemaDataSet();
            }
            string s_ret = "OK";
            try
            {
                DataSet ds = new DataSet();
                // Reads the definition of the category. With zero rows no header row is added, and
                // a later LagreSkjema then fails at its first header row access.
                s_ret = activeconn.GetDataSet(ref ds, "t265kvittskjemaer", "select kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, def_objectid, opprett_feil from t265kvittskjemaer where kategori = '" + SqlText(s_cat) + "'");
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                if (ds.Tables["t265kvittskjemaer"].Rows.Count > 0)
                {
                    // An objid of "0", or a form id of "-1", is replaced by the definition's
                    // default objectid.
                    if (this.s_skjemaobjid == "0" || this.s_skjemaid == "-1")
                    {
                        this.s_skjemaobjid = ds.Tables["t265kvittskjemaer"].Rows[0]["def_objectid"].ToString();
                    }
                    // LangSuffix selects one label column; for example, "en" reads ledetekst_en.
                    this.s_skjemanavn = ds.Tables["t265kvittskjemaer"].Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString();
                    // Only a form that exists gets its checklist row; the window refuses one without.
                    this.AddSkjemaRow();
                }
            }
            catch (cDBException exception)
            {
                cUserMessage.ShowMessage(exception.JTMessage);
            }
            catch (Exception exception2)
            {
                cUserMessage.ShowMessage(exception2.Message);
            }
        }

        /// <summary>
        /// Replaces ds_object with a fresh dataset. It asks oRelTables to add the t264kvittskjema
        /// and t262kvittskjema_verdi tables, then builds the flat "kvittskjema" table: fixed header
        /// columns plus columns for each checkpoint of s_cat. Errors are shown, and a failure
        /// partway leaves a partly built dataset.
        /// </summary>
        private void CreateSkjemaDataSet()
        {
            string s_ret = "OK";
            try
            {
                this.ds_object = new DataSet();
                this.oRelTables = new cRelTables(this.activeconn);
                this.oRelTables.t264kvittskjema_DataSet(ref this.ds_object);
                this.oRelTables.t262kvittskjema_verdi_DataSet(ref this.ds_object);
                DataSet ds = new DataSet();
                s_ret = this.activeconn.GetDataSet(ref ds, "t263kvittpunkter", "select indeks, kvittype from t263kvittpunkter where kategori = '" + SqlText(this.s_cat) + "'");
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                DataTable dt = new DataTable("kvittskjema");
                Type type = typeof(string);
                dt.Columns.Add(new DataColumn("skjemaid", typeof(int)));
                dt.Columns.Add(new DataColumn("kategori", typeof(string)));
                dt.Columns.Add(new DataColumn("objid", typeof(int)));
                dt.Columns.Add(new DataColumn("objectid", typeof(int)));
                dt.Columns.Add(new DataColumn("kvittert_av", typeof(string)));
                dt.Columns.Add(new DataColumn("kvittert_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                dt.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("endret_av", typeof(string)));
                dt.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("kommentar", typeof(string)));
                dt.Columns.Add(new DataColumn("opprett_feil", typeof(string)));
                dt.Columns.Add(new DataColumn("feil_rettet", typeof(string)));
                dt.Columns.Add(new DataColumn("godkjent", typeof(string)));
                dt.Columns.Add(new DataColumn("godkjent_av", typeof(string)));
                dt.Columns.Add(new DataColumn("godkjent_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("ansvarlig", typeof(string)));
                dt.Columns.Add(new DataColumn("historikk", typeof(string)));
                // Column names join the category and the point index. For example, in category "X"
                // a sign point 2 gives XSIGN2 for the value, XSIGNAV2 for the signer and
                // XSIGNDATO2 (DateTime) for the sign time. A "Desimal" point 5 gives X5 typed
                // double, and any kvittype not listed stays string.
                foreach (DataRow row in ds.Tables["t263kvittpunkter"].Rows)
                {
                    if (row["kvittype"].ToString().Contains("Sign"))
                    {
                        dt.Columns.Add(new DataColumn(this.s_cat + "SIGN" + row["indeks"].ToString(), typeof(string)));
                        dt.Columns.Add(new DataColumn(this.s_cat + "SIGNAV" + row["indeks"].ToString(), typeof(string)));
                        dt.Columns.Add(new DataColumn(this.s_cat + "SIGNDATO" + row["indeks"].ToString(), typeof(DateTime)));
                    }
                    else
                    {
                        type = typeof(string);
                        if (row["kvittype"].ToString() == "Dato")
                        {
                            type = typeof(DateTime);
                        }
                        else if (row["kvittype"].ToString() == "Integer")
                        {
                            type = typeof(int);
                        }
                        else if (row["kvittype"].ToString() == "Desimal")
                        {
                            type = typeof(double);
                        }
                        dt.Columns.Add(new DataColumn(this.s_cat + row["indeks"].ToString(), type));
                        // Categories starting with RISK get an extra string column for each
                        // non-sign point, such as RISK15_rem. LagreSkjema and PopulateKvittSkjema
                        // map it to the value row's kommentar.
                        if (this.s_cat.StartsWith("RISK"))
                        {
                            dt.Columns.Add(new DataColumn(this.s_cat + row["indeks"].ToString() + "_rem", typeof(string)));
                        }
                    }
                }
                this.ds_object.Tables.Add(dt);
            }
            catch (cDBException exception)
            {
                cUserMessage.ShowMessage(exception.JTMessage);
            }
            catch (Exception exception2)
            {
                cUserMessage.ShowMessage(exception2.Message);
            }
        }

        /// <summary>
        /// Checks whether saved form s_skjid is ready for the "utf" or "lukk" step and returns "OK"
        /// or a user message. The checks run in order and stop at the first that blocks: unsigned
        /// required sign points, then missing form approval, then RISK answers. Any other check
        /// type throws ArgumentOutOfRangeException, and the catch below returns that exception's
        /// message.
        /// </summary>
        public static string CheckKvittFormStatus(cDBConn conn, string s_skjid, string s_checktype)
        {
            string s_ret = "OK";
            try
            {
                if ((s_checktype != "utf") && (s_checktype != "lukk"))
                {
                    throw new ArgumentOutOfRangeException("s_checktype");
                }
                string s_id = SqlInteger(s_skjid);
                // "utf" checks start sign points (Sign_PSTR) and "lukk" checks end sign points
                // (Sign_PEND). The check type also selects the column godkjenn_utf or
                // godkjenn_lukk.
                string s_signtype = "Sign_PSTR";
                if (s_checktype == "lukk")
                {
                    s_signtype = "Sign_PEND";
                }
                DataSet ds = new DataSet();
                // Lists the sign points of that type that are required for this step but whose
                // value is not "J". nvl makes a point with no value count as unsigned.
                s_ret = conn.GetDataSet(ref ds, "check", "select k.ledetekst_" + cStartData.LangSuffix + ", kp.ledetekst_" + cStartData.LangSuffix + ", kvittype from t262kvittskjema_verdi kv, t264kvittskjema ks, t263kvittpunkter kp, t265kvittskjemaer k where ks.skjemaid = kv.skjemaid and ks.kategori = k.kategori and kp.kategori = k.kategori and kv.indeks = kp.indeks and ks.skjemaid = " + s_id + " and kp.kvittype = '" + s_signtype + "' and kp.godkjenn_" + s_checktype + " = 'J'" + "and nvl(kv.verdi,'N') <> 'J'");
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                if (ds.Tables["check"].Rows.Count > 0)
                {
                    string userMessage = "";
                    foreach (DataRow row in ds.Tables["check"].Rows)
                    {
                        // s_ret is still "OK" only for the first row, so that row gives the
                        // form label, and later rows add their point labels after a comma. For
                        // example, points "A", "B" and "C" give "A,B,C".
                        if (s_ret == "OK")
                        {
                            userMessage = row[0].ToString();
                            s_ret = row[1].ToString();
                        }
                        else
                        {
                            s_ret = s_ret + "," + row[1].ToString();
                        }
                    }
                    if (s_checktype == "utf")
                    {
                        s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYUTF", userMessage, s_ret);
                    }
                    else
                    {
                        s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYLUKK", userMessage, s_ret);
                    }
                }
                else
                {
                    // Removes the first query's "check" table before ds is reused for two more
                    // queries.
                    ds.Tables.Clear();
                    // Returns a row only while the form's godkjent is not "J". If the definition
                    // also requires approval for this step, the unapproved form blocks it.
                    s_ret = conn.GetDataSet(ref ds, "t265kvittskjemaer", "select ks.ledetekst_" + cStartData.LangSuffix + ", ks.godkjenn_utf, ks.godkjenn_lukk from t265kvittskjemaer ks, t264kvittskjema k where k.kategori = ks.kategori and k.skjemaid = " + s_id + " and nvl(k.godkjent, 'N') <> 'J'");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    if (ds.Tables["t265kvittskjemaer"].Rows.Count > 0)
                    {
                        string skjemaLabel = ds.Tables["t265kvittskjemaer"].Rows[0][0].ToString();
                        string sGodkutf = ds.Tables["t265kvittskjemaer"].Rows[0][1].ToString();
                        string sGodklukk = ds.Tables["t265kvittskjemaer"].Rows[0][2].ToString();
                        if ((s_checktype == "utf") && (sGodkutf == "J"))
                        {
                            s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYGODKJUTF", skjemaLabel);
                        }
                        else if ((s_checktype == "lukk") && (sGodklukk == "J"))
                        {
                            s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYGODKJLUKK", skjemaLabel);
                        }
                    }
                    // Runs only when nothing earlier blocked. The query matches only categories
                    // beginning with RISK, so any other category returns "OK" here.
                    if (s_ret == "OK")
                    {
                        s_ret = conn.GetDataSet(ref ds, "check", "select k.ledetekst_" + cStartData.LangSuffix + ", kp.ledetekst_" + cStartData.LangSuffix + ", kv.verdi from t262kvittskjema_verdi kv, t264kvittskjema ks, t263kvittpunkter kp, t265kvittskjemaer k where ks.skjemaid = kv.skjemaid and ks.kategori = k.kategori and kp.kategori = k.kategori and kv.indeks = kp.indeks and ks.skjemaid = " + s_id + " and k.kategori like 'RISK%'");
                        if (s_ret != "OK")
                        {
                            throw new cDBException(s_ret);
                        }
                        if (ds.Tables["check"].Rows.Count > 0)
                        {
                            string skjemaLabel = ds.Tables["check"].Rows[0][0].ToString();
                            bool b_high = false;
                            bool b_notcompl = false;
                            // A value ending in "N" marks high risk, and an empty or null value
                            // marks the form incomplete. Only "utf" acts on these flags, with high
                            // risk taking precedence, so for "lukk" this step never changes the
                            // result.
                            foreach (DataRow dr in ds.Tables["check"].Rows)
                            {
                                if (dr[2].ToString().Length > 0)
                                {
                                    if (dr[2].ToString().EndsWith("N"))
                                    {
                                        b_high = true;
                                    }
                                }
                                else
                                {
                                    b_notcompl = true;
                                }
                            }
                            if (s_checktype == "utf")
                            {
                                if (b_high)
                                {
                                    s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYHIGHRISK", skjemaLabel);
                                }
                                else if (b_notcompl)
                                {
                                    s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYNOTCOMPL", skjemaLabel);
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException exception)
            {
                s_ret = exception.JTMessage;
            }
            catch (Exception exception2)
            {
                s_ret = exception2.Message;
            }
            return s_ret;
        }

        /// <summary>
        /// Checks the user's right to sign a point of the given kvittype. Start points need
        /// UserPermitStart, end points need UserPermitEnd, and any other type passes. On refusal it
        /// shows NOTPRIV and returns false.
        /// </summary>
        private bool CheckSignType(string s_signtype)
        {
            bool b_ret = true;
            if (s_signtype == "Sign_PSTR")
            {
                if (!cStartData.UserPermitStart)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    return false;
                }
            }
            else if ((s_signtype == "Sign_PEND") && !cStartData.UserPermitEnd)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                b_ret = false;
            }
            return b_ret;
        }

        /// <summary>
        /// Returns the highest skjemaid plus one; for example, a maximum of 41 gives 42. The
        /// finally block adds one even after a failure, so a failed query that left n_ret untouched
        /// yields 1. A database error is shown, and any other exception is dropped silently.
        /// </summary>
        public int GetNextSkjemaNumber()
        {
            string s_ret = "OK";
            int n_ret = 0;
            try
            {
                s_ret = this.activeconn.GetInteger("select max(skjemaid) from t264kvittskjema", ref n_ret);
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
            }
            catch (cDBException exception)
            {
                cUserMessage.ShowMessage(exception.JTMessage);
            }
            catch (Exception)
            {
            }
            finally
            {
                n_ret++;
            }
            return n_ret;
        }

        /// <summary>
        /// Loads saved form s_skj of category s_c into a rebuilt dataset. The id is parsed before
        /// the rebuild, so a bad id leaves the earlier dataset in place and only shows a message.
        /// s_relobjcat and b_relobjclosed are not cleared here, so on a reused instance they start
        /// from what an earlier call left.
        /// </summary>
        public void HentSkjema(string s_skj, string s_c)
        {
            string s_ret = "OK";
            try
            {
                this.s_skjemaid = s_skj;
                this.s_cat = s_c;
                string s_id = SqlInteger(this.s_skjemaid);
                this.CreateSkjemaDataSet();
                s_ret = this.activeconn.GetDataSet(ref this.ds_object, "t264kvittskjema", this.oRelTables.Select_t264kvittskjema + " where skjemaid = " + s_id);
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                s_ret = this.activeconn.GetDataSet(ref this.ds_object, "t262kvittskjema_verdi", this.oRelTables.Select_t262kvittskjema_verdi + " where skjemaid = " + s_id);
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                // The job history lookup runs first. The defect table is checked only when
                // s_relobjcat is still empty. Errors in either lookup are swallowed, so the form
                // still loads, only without the related-object state.
                if (this.ds_object.Tables["t264kvittskjema"].Rows.Count > 0)
                {
                    string objectid = this.ds_object.Tables["t264kvittskjema"].Rows[0]["objectid"].ToString();
                    string sSql = "select status_k, systemstatus from t24jobb_historikk where objectid = " + objectid;
                    try
                    {
                        DataSet ds = new DataSet();
                        this.activeconn.GetDataSet(ref ds, "t24jobb_historikk", sSql);
                        if (s_ret != "OK")
                        {
                            throw new Exception();
                        }
                        if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
                        {
                            this.s_relobjcat = "J";
                            if (ds.Tables[0].Rows[0]["systemstatus"].ToString() == "L")
                            {
                                this.b_relobjclosed = true;
                            }
                        }
                    }
                    catch
                    {
                    }
                    if (this.s_relobjcat.Length == 0)
                    {
                        sSql = "select status from t119feil where objectid = " + objectid;
                        try
                        {
                            DataSet ds_defect = new DataSet();
                            this.activeconn.GetDataSet(ref ds_defect, "t119feil", sSql);
                            if (s_ret != "OK")
                            {
                                throw new Exception();
                            }
                            if ((ds_defect.Tables.Count > 0) && (ds_defect.Tables[0].Rows.Count > 0))
                            {
                                this.s_relobjcat = "F";
                                if (ds_defect.Tables[0].Rows[0]["status"].ToString() == "L")
                                {
                                    this.b_relobjclosed = true;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // Fills the flat row and accepts its changes, so any edit made after loading shows
                // as Modified.
                this.PopulateKvittSkjema();
            }
            catch (cDBException exception)
            {
                cUserMessage.ShowMessage(exception.JTMessage);
            }
            catch (Exception exception2)
            {
                cUserMessage.ShowMessage(exception2.Message);
            }
        }

        /// <summary>
        /// Returns the form label of a category in the current language. It returns an empty string
        /// when the category has no definition, or when the query fails, in which case the error is
        /// shown. AddDefect uses the label as the defect's name.
        /// </summary>
        public static string KvittSkjemaNavn(cDBConn conn, string s_skjcat)
        {
            string s_ret = "OK";
            string s_skjnavn = "";
            try
            {
                DataSet ds = new DataSet();
                s_ret = conn.GetDataSet(ref ds, "t265kvittskjemaer", "select ledetekst_" + cStartData.LangSuffix + " from t265kvittskjemaer where kategori = '" + SqlText(s_skjcat) + "'");
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                if (ds.Tables["t265kvittskjemaer"].Rows.Count > 0)
                {
                    s_skjnavn = ds.Tables["t265kvittskjemaer"].Rows[0][0].ToString();
                }
            }
            catch (cDBException exception)
            {
                cUserMessage.ShowMessage(exception.JTMessage);
            }
            catch (Exception exception2)
            {
                cUserMessage.ShowMessage(exception2.Message);
            }
            return s_skjnavn;
        }

        /// <summary>
        /// Writes the flat row's edits back into the header and value rows, then saves in a fixed
        /// order: updates, then inserts, then deletes, then a refresh of the flat row. Returns "OK"
        /// or the first error text; writes finished before an error are not undone here. A missing
        /// header row makes Rows[0] throw, and the caught message is returned.
        /// </summary>
        public string LagreSkjema()
        {
            string s_ret = "OK";
            try
            {
                string str5;
                bool b_opfeil = false;
                bool b_feilrettet = false;
                string s_godkjent = "";
                bool b_godkjent = false;
                DataTable dt = this.ds_object.Tables["t264kvittskjema"];
                DataTable dt_sign = this.ds_object.Tables["t262kvittskjema_verdi"];
                DataRow dr = dt.Rows[0];
                if (this.ds_object.Tables["kvittskjema"].Rows.Count > 0)
                {
                    DataTable dtSingle = this.ds_object.Tables["kvittskjema"];
                    DataRow drSingle = this.ds_object.Tables["kvittskjema"].Rows[0];
                    DataSet ds = new DataSet();
                    s_ret = this.activeconn.GetDataSet(ref ds, "t263kvittpunkter", "select indeks, kvittype, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr from t263kvittpunkter where kategori = '" + SqlText(this.s_cat) + "'");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    // An Unchanged flat row skips value syncing and the defect flags.
                    // PopulateKvittSkjema's AcceptChanges makes a freshly loaded form Unchanged,
                    // so only real edits get through.
                    if (drSingle.RowState != DataRowState.Unchanged)
                    {
                        foreach (DataRow dr1 in ds.Tables["t263kvittpunkter"].Rows)
                        {
                            string columnName = this.s_cat + dr1["indeks"].ToString();
                            bool b_sign = false;
                            str5 = "";
                            if (dr1["kvittype"].ToString().Contains("Sign"))
                            {
                                columnName = this.s_cat + "SIGN" + dr1["indeks"].ToString();
                                b_sign = true;
                                str5 = dr1["kvittype"].ToString();
                            }
                            // Points whose column is missing, such as points added to the
                            // definition after the columns were built, are skipped.
                            if (dtSingle.Columns.Contains(columnName))
                            {
                                DataRow kvdr;
                                // Value rows are matched by indeks, and the first match is used.
                                DataRow[] drFindArr = this.ds_object.Tables["t262kvittskjema_verdi"].Select("indeks=" + dr1["indeks"].ToString());
                                DataRow dsr = null;
                                if (drFindArr.Length > 0)
                                {
                                    dsr = drFindArr[0];
                                    // Comments sync only for RISK categories, which have the _rem
                                    // column. Empty text is stored as DBNull.
                                    if (dtSingle.Columns.Contains(columnName + "_rem") && (dsr["kommentar"].ToString() != drSingle[columnName + "_rem"].ToString()))
                                    {
                                        if (drSingle[columnName + "_rem"].ToString().Length == 0)
                                        {
                                            dsr["kommentar"] = DBNull.Value;
                                        }
                                        else
                                        {
                                            dsr["kommentar"] = drSingle[columnName + "_rem"].ToString();
                                        }
                                        dsr.EndEdit();
                                    }
                                    // For a changed value, empty text clears both verdi and
                                    // verdi_dato, and any other value sets verdi_dato to now.
                                    // Non-sign points record the user at once. Sign points get
                                    // reg_av only after the permission check further down.
                                    if (dsr["verdi"].ToString() != drSingle[columnName].ToString())
                                    {
                                        if (drSingle[columnName].ToString().Length == 0)
                                        {
                                            dsr["verdi"] = DBNull.Value;
                                            dsr["verdi_dato"] = DBNull.Value;
                                        }
                                        else
                                        {
                                            dsr["verdi"] = drSingle[columnName].ToString();
                                            dsr["verdi_dato"] = DateTime.Now;
                                        }
                                        if (!b_sign)
                                        {
                                            dsr["reg_av"] = cStartData.JTUser;
                                            dsr["reg_dato"] = DateTime.Now;
                                        }
                                        dsr.EndEdit();
                                    }
                                }
                                else
                                {
                                    // Creates a value row for a point that has none, copying the
                                    // point's labels in all six languages from its definition.
                                    // skjemaid is filled in later, in the insert block.
                                    kvdr = this.ds_object.Tables["t262kvittskjema_verdi"].NewRow();
                                    if (drSingle[columnName].ToString().Length > 0)
                                    {
                                        kvdr["verdi"] = drSingle[columnName].ToString();
                                        kvdr["verdi_dato"] = DateTime.Now;
                                        if (!b_sign)
                                        {
                                            kvdr["reg_av"] = cStartData.JTUser;
                                            kvdr["reg_dato"] = DateTime.Now;
                                        }
                                    }
                                    else
                                    {
                                        kvdr["verdi"] = DBNull.Value;
                                        kvdr["verdi_dato"] = DBNull.Value;
                                        if (!b_sign)
                                        {
                                            kvdr["reg_av"] = DBNull.Value;
                                            kvdr["reg_dato"] = DBNull.Value;
                                        }
                                    }
                                    if (dtSingle.Columns.Contains(columnName + "_rem"))
                                    {
                                        if (drSingle[columnName + "_rem"].ToString().Length > 0)
                                        {
                                            kvdr["kommentar"] = drSingle[columnName + "_rem"].ToString();
                                        }
                                        else
                                        {
                                            kvdr["kommentar"] = DBNull.Value;
                                        }
                                    }
                                    kvdr["indeks"] = dr1["indeks"];
                                    kvdr["ledetekst_no"] = dr1["ledetekst_no"];
                                    kvdr["ledetekst_en"] = dr1["ledetekst_en"];
                                    kvdr["ledetekst_se"] = dr1["ledetekst_se"];
                                    kvdr["ledetekst_de"] = dr1["ledetekst_de"];
                                    kvdr["ledetekst_es"] = dr1["ledetekst_es"];
                                    kvdr["ledetekst_fr"] = dr1["ledetekst_fr"];
                                    kvdr.EndEdit();
                                    this.ds_object.Tables["t262kvittskjema_verdi"].Rows.Add(kvdr);
                                    dsr = kvdr;
                                }
                                if (b_sign)
                                {
                                    // Runs only when the value row is new or its verdi differs
                                    // from the original, so saving an unchanged signature again
                                    // keeps its signer and time. A "J" needs CheckSignType:
                                    // refusal clears the value in both rows, and approval stamps
                                    // the user and time. Any other value clears the signer and
                                    // time.
                                    if ((dsr != null) && ((dsr.RowState == DataRowState.Added) || ((dsr.RowState == DataRowState.Modified) && (dsr["verdi", DataRowVersion.Original].ToString() != dsr["verdi"].ToString()))))
                                    {
                                        if (dsr["verdi"].ToString() == "J")
                                        {
                                            if (!this.CheckSignType(str5))
                                            {
                                                dsr["verdi"] = DBNull.Value;
                                                dsr["reg_av"] = DBNull.Value;
                                                dsr["reg_dato"] = DBNull.Value;
                                                drSingle[columnName] = DBNull.Value;
                                                // Replace turns a value column such as XSIGN2 into
                                                // its companions XSIGNAV2 and XSIGNDATO2.
                                                drSingle[columnName.Replace("SIGN", "SIGNAV")] = DBNull.Value;
                                                drSingle[columnName.Replace("SIGN", "SIGNDATO")] = DBNull.Value;
                                            }
                                            else
                                            {
                                                dsr["reg_av"] = cStartData.JTUser;
                                                dsr["reg_dato"] = DateTime.Now;
                                                drSingle[columnName.Replace("SIGN", "SIGNAV")] = cStartData.JTUser;
                                                drSingle[columnName.Replace("SIGN", "SIGNDATO")] = DateTime.Now;
                                            }
                                        }
                                        else
                                        {
                                            dsr["reg_av"] = DBNull.Value;
                                            dsr["reg_dato"] = DBNull.Value;
                                            drSingle[columnName.Replace("SIGN", "SIGNAV")] = DBNull.Value;
                                            drSingle[columnName.Replace("SIGN", "SIGNDATO")] = DBNull.Value;
                                        }
                                    }
                                }
                                // Point index 0 drives header approval: "JA" gives "J", "NEI"
                                // gives "N", and anything else leaves s_godkjent empty, which
                                // later overwrites godkjent with an empty string.
                                if (dr1["indeks"].ToString() == "0")
                                {
                                    b_godkjent = true;
                                    if (dsr != null)
                                    {
                                        if (dsr["verdi"].ToString() == "JA")
                                        {
                                            s_godkjent = "J";
                                        }
                                        else if (dsr["verdi"].ToString() == "NEI")
                                        {
                                            s_godkjent = "N";
                                        }
                                    }
                                }
                            }
                        }
                        // For a loaded form, the defect flags rise only when opprett_feil or
                        // feil_rettet changed to "J" since PopulateKvittSkjema accepted the row.
                        // An Added flat row has no original version, so a "J" there counts as new.
                        if (drSingle.RowState != DataRowState.Added)
                        {
                            if ((drSingle["opprett_feil"].ToString() == "J") && (drSingle["opprett_feil"].ToString() != drSingle["opprett_feil", DataRowVersion.Original].ToString()))
                            {
                                b_opfeil = true;
                            }
                            if ((drSingle["feil_rettet"].ToString() == "J") && (drSingle["feil_rettet"].ToString() != drSingle["feil_rettet", DataRowVersion.Original].ToString()))
                            {
                                b_feilrettet = true;
                            }
                        }
                        else
                        {
                            if (drSingle["opprett_feil"].ToString() == "J")
                            {
                                b_opfeil = true;
                            }
                            if (drSingle["feil_rettet"].ToString() == "J")
                            {
                                b_feilrettet = true;
                            }
                        }
                    }
                    // Header fields are copied from the flat row only where their text differs, so
                    // values that were not edited are not written.
                    if (this.ds_object.Tables["t264kvittskjema"].Rows.Count > 0)
                    {
                        if (drSingle["objectid"].ToString() != dr["objectid"].ToString())
                        {
                            dr["objectid"] = drSingle["objectid"];
                            this.s_skjemaobjectid = drSingle["objectid"].ToString();
                        }
                        if (drSingle["objid"].ToString() != dr["objid"].ToString())
                        {
                            dr["objid"] = drSingle["objid"];
                            this.s_skjemaobjid = drSingle["objid"].ToString();
                        }
                        if (drSingle["kommentar"].ToString() != dr["kommentar"].ToString())
                        {
                            dr["kommentar"] = drSingle["kommentar"];
                        }
                        if (drSingle["kvittert_av"].ToString() != dr["kvittert_av"].ToString())
                        {
                            dr["kvittert_av"] = drSingle["kvittert_av"];
                        }
                        if (drSingle["kvittert_dato"].ToString() != dr["kvittert_dato"].ToString())
                        {
                            dr["kvittert_dato"] = drSingle["kvittert_dato"];
                        }
                        if (drSingle["godkjent"].ToString() != dr["godkjent"].ToString())
                        {
                            dr["godkjent"] = drSingle["godkjent"];
                        }
                        // Point 0's answer overrides the godkjent value copied just above.
                        if (b_godkjent && (dr["godkjent"].ToString() != s_godkjent))
                        {
                            dr["godkjent"] = s_godkjent;
                        }
                        if (drSingle["ansvarlig"].ToString() != dr["ansvarlig"].ToString())
                        {
                            // A change of responsible person puts a history line ahead of the flat
                            // row's historikk, newest first: short date, " - ", short time, the
                            // old value, " -> ", the new value and a line break. The next step
                            // copies the combined text into the header.
                            drSingle["historikk"] = DateTime.Now.ToShortDateString() + " - " + DateTime.Now.ToShortTimeString() + " " + dr["ansvarlig"].ToString() + " -> " + drSingle["ansvarlig"].ToString() + "\r\n" + drSingle["historikk"].ToString();
                            dr["ansvarlig"] = drSingle["ansvarlig"];
                        }
                        if (drSingle["historikk"].ToString() != dr["historikk"].ToString())
                        {
                            dr["historikk"] = drSingle["historikk"];
                        }
                        dr.EndEdit();
                    }
                }
                // Approval is stamped when the header is new or its godkjent changed. "J" records
                // the user and time, and any other value clears both.
                if ((dr != null) && ((dr.RowState == DataRowState.Added) || ((dr.RowState == DataRowState.Modified) && (dr["godkjent", DataRowVersion.Original].ToString() != dr["godkjent"].ToString()))))
                {
                    if (dr["godkjent"].ToString() == "J")
                    {
                        dr["godkjent_av"] = cStartData.JTUser;
                        dr["godkjent_dato"] = DateTime.Now;
                    }
                    else
                    {
                        dr["godkjent_av"] = DBNull.Value;
                        dr["godkjent_dato"] = DBNull.Value;
                    }
                }
                // HasChanges looks at every table in ds_object, including the flat table, so an
                // edited flat row alone is enough to enter this block.
                if (this.ds_object.HasChanges(DataRowState.Modified))
                {
                    // This is the same check as in the insert block. After AddDefect saves a
                    // defect, s_relobjcat is "F", so a save that enters both blocks still creates
                    // at most one defect.
                    if (b_opfeil && (this.s_relobjcat == ""))
                    {
                        s_ret = this.AddDefect(b_feilrettet);
                        if (s_ret != "OK")
                        {
                            throw new cDBException(s_ret);
                        }
                        if ((this.s_skjemaobjectid.Length > 0) && (dr["objectid"].ToString() != this.s_skjemaobjectid))
                        {
                            dr["objectid"] = this.s_skjemaobjectid;
                        }
                    }
                    // A Modified header takes objid and objectid from the fields and gets an edit
                    // stamp. The header is updated before the value rows.
                    if (dr.RowState == DataRowState.Modified)
                    {
                        if ((this.s_skjemaobjid.Length > 0) && (dr["objid"].ToString() != this.s_skjemaobjid))
                        {
                            dr["objid"] = this.s_skjemaobjid;
                        }
                        if ((this.s_skjemaobjectid.Length > 0) && (dr["objectid"].ToString() != this.s_skjemaobjectid))
                        {
                            dr["objectid"] = this.s_skjemaobjectid;
                        }
                        dr["endret_av"] = cStartData.JTUser;
                        dr["endret_dato"] = DateTime.Now;
                        dr.EndEdit();
                    }
                    this.oRelTables.Set_t264kvittskjema_UpdateCommand();
                    s_ret = this.activeconn.UpdateTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    this.oRelTables.Set_t262kvittskjema_verdi_UpdateCommand();
                    s_ret = this.activeconn.UpdateTable(ref dt_sign);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                if (this.ds_object.HasChanges(DataRowState.Added))
                {
                    if (b_opfeil && (this.s_relobjcat == ""))
                    {
                        s_ret = this.AddDefect(b_feilrettet);
                        if (s_ret != "OK")
                        {
                            throw new cDBException(s_ret);
                        }
                        if ((this.s_skjemaobjectid.Length > 0) && (dr["objectid"].ToString() != this.s_skjemaobjectid))
                        {
                            dr["objectid"] = this.s_skjemaobjectid;
                        }
                    }
                    // str5 starts as the existing skjemaid, so new value rows on a saved form join
                    // it. For a new header it is replaced by a fresh number below.
                    str5 = dr["skjemaid"].ToString();
                    if (dr.RowState == DataRowState.Added)
                    {
                        if (this.s_skjemaobjid.Length > 0)
                        {
                            dr["objid"] = this.s_skjemaobjid;
                        }
                        if (this.s_skjemaobjectid.Length > 0)
                        {
                            dr["objectid"] = this.s_skjemaobjectid;
                        }
                        // The number is taken just before the insert. For example, a maximum of 41
                        // gives skjemaid 42, and the loop below gives each Added value row 42. The
                        // loop depends on the header being numbered first.
                        str5 = this.GetNextSkjemaNumber().ToString();
                        dr["skjemaid"] = str5;
                        dr["opprettet_av"] = cStartData.JTUser;
                        dr["opprettet_dato"] = DateTime.Now;
                        dr.EndEdit();
                    }
                    else if (dr.RowState == DataRowState.Modified)
                    {
                        if ((this.s_skjemaobjid.Length > 0) && (dr["objid"].ToString() != this.s_skjemaobjid))
                        {
                            dr["objid"] = this.s_skjemaobjid;
                        }
                        if ((this.s_skjemaobjectid.Length > 0) && (dr["objectid"].ToString() != this.s_skjemaobjectid))
                        {
                            dr["objectid"] = this.s_skjemaobjectid;
                        }
                        dr.EndEdit();
                    }
                    this.oRelTables.Set_t264kvittskjema_InsertCommand();
                    s_ret = this.activeconn.InsertIntoTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    for (int i = 0; i < dt_sign.Rows.Count; i++)
                    {
                        dr = dt_sign.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            dr["skjemaid"] = str5;
                            dr.EndEdit();
                        }
                    }
                    this.oRelTables.Set_t262kvittskjema_verdi_InsertCommand();
                    s_ret = this.activeconn.InsertIntoTable(ref dt_sign);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                // Value rows are deleted before the header, so the header is removed only after
                // its values are gone.
                if (this.ds_object.HasChanges(DataRowState.Deleted))
                {
                    this.oRelTables.Set_t262kvittskjema_verdi_DeleteCommand();
                    s_ret = this.activeconn.DeleteFromTable(ref dt_sign);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    this.oRelTables.Set_t264kvittskjema_DeleteCommand();
                    s_ret = this.activeconn.DeleteFromTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                // Reloads the flat row from the saved header and values and accepts its changes,
                // so the next save sees only new edits. It also resets s_skjemaobjid and
                // s_skjemaobjectid from the header.
                this.PopulateKvittSkjema();
            }
            catch (cDBException exception)
            {
                s_ret = exception.JTMessage;
            }
            catch (Exception exception2)
            {
                s_ret = exception2.Message;
            }
            return s_ret;
        }

        /// <summary>
        /// Copies header row 0 and every value row into the flat row, creating that row when the
        /// table is empty, and refreshes the objid and objectid fields. Without a header row,
        /// Rows[0] throws; the error is shown and the flat row stays blank.
        /// </summary>
        private void PopulateKvittSkjema()
        {
            try
            {
                DataTable dtSingle = this.ds_object.Tables["kvittskjema"];
                if (dtSingle.Rows.Count == 0)
                {
                    dtSingle.Rows.Add(dtSingle.NewRow());
                }
                DataRow drSingle = this.ds_object.Tables["kvittskjema"].Rows[0];
                DataRow dr = this.ds_object.Tables["t264kvittskjema"].Rows[0];
                this.s_skjemaobjid = dr["objid"].ToString();
                this.s_skjemaobjectid = dr["objectid"].ToString();
                drSingle["objectid"] = dr["objectid"];
                drSingle["objid"] = dr["objid"];
                drSingle["skjemaid"] = dr["skjemaid"];
                drSingle["kategori"] = dr["kategori"];
                drSingle["kvittert_av"] = dr["kvittert_av"];
                drSingle["kvittert_dato"] = dr["kvittert_dato"];
                drSingle["opprettet_av"] = dr["opprettet_av"];
                drSingle["opprettet_dato"] = dr["opprettet_dato"];
                drSingle["endret_av"] = dr["endret_av"];
                drSingle["endret_dato"] = dr["endret_dato"];
                drSingle["kommentar"] = dr["kommentar"];
                // opprett_feil and feil_rettet come from the related object, not from the header.
                // For a defect, opprett_feil is "J", and feil_rettet is "J" once the defect is
                // closed. With a job history row, or no related object, both are cleared.
                if (this.s_relobjcat == "F")
                {
                    drSingle["opprett_feil"] = "J";
                    if (this.b_relobjclosed)
                    {
                        drSingle["feil_rettet"] = "J";
                    }
                    else
                    {
                        drSingle["feil_rettet"] = DBNull.Value;
                    }
                }
                else
                {
                    drSingle["opprett_feil"] = DBNull.Value;
                    drSingle["feil_rettet"] = DBNull.Value;
                }
                drSingle["godkjent"] = dr["godkjent"];
                drSingle["godkjent_av"] = dr["godkjent_av"];
                drSingle["godkjent_dato"] = dr["godkjent_dato"];
                drSingle["ansvarlig"] = dr["ansvarlig"];
                drSingle["historikk"] = dr["historikk"];
                // The plain column is tried first, then the sign columns. For example, in category
                // "X" a value row with indeks 2 fills XSIGN2 from verdi, XSIGNAV2 from reg_av and
                // XSIGNDATO2 from reg_dato.
                foreach (DataRow dr1 in this.ds_object.Tables["t262kvittskjema_verdi"].Rows)
                {
                    if (dtSingle.Columns.Contains(this.s_cat + dr1["indeks"].ToString()))
                    {
                        drSingle[this.s_cat + dr1["indeks"].ToString()] = dr1["verdi"];
                    }
                    else if (dtSingle.Columns.Contains(this.s_cat + "SIGN" + dr1["indeks"].ToString()))
                    {
                        drSingle[this.s_cat + "SIGN" + dr1["indeks"].ToString()] = dr1["verdi"];
                        drSingle[this.s_cat + "SIGNAV" + dr1["indeks"].ToString()] = dr1["reg_av"];
                        drSingle[this.s_cat + "SIGNDATO" + dr1["indeks"].ToString()] = dr1["reg_dato"];
                    }
                    if (dtSingle.Columns.Contains(this.s_cat + dr1["indeks"].ToString() + "_rem"))
                    {
                        drSingle[this.s_cat + dr1["indeks"].ToString() + "_rem"] = dr1["kommentar"];
                    }
                }
                // Marks the flat row Unchanged, which is the baseline that LagreSkjema's RowState
                // and original-value checks compare against.
                dtSingle.AcceptChanges();
            }
            catch (cDBException exception)
            {
                cUserMessage.ShowMessage(exception.JTMessage);
            }
            catch (Exception exception2)
            {
                cUserMessage.ShowMessage(exception2.Message);
            }
        }

        /// <summary>
        /// Delegates to LagreSkjema and returns its "OK" or error text.
        /// </summary>
        public override string Save()
        {
            return this.LagreSkjema();
        }

        public bool RelObjectClosed
        {
            get
            {
                return this.b_relobjclosed;
            }
        }

        /// <summary>
        /// Holds "J", "F" or empty, as set by HentSkjema and AddDefect.
        /// </summary>
        public string RelatedObjectCategory
        {
            get
            {
                return this.s_relobjcat;
            }
        }

        public string SkjemaKategori
        {
            get
            {
                return this.s_cat;
            }
        }
    }
}
