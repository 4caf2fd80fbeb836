namespace WELDEBEX
{
    using JTDBConn;
    using JTLib;
    using JTUserMessage;
    using System;
    using System.Data;
    using System.Globalization;

    public class cKvittSkjema : cObject
    {
        private bool b_relobjclosed = false;
        private string s_cat = "";
        private string s_callingcat = "";
        private string s_relobjcat = "";
        private string s_skjemaid = "";
        private string s_skjemanavn = "";
        private string s_skjemaobjectid = "";
        private string s_skjemaobjid = "";

        public cKvittSkjema(cDBConn conn)
        {
            this.activeconn = conn;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal; for example,
        /// O'Neil becomes O''Neil. Null is returned as null, and concatenating it gives an empty
        /// literal.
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
        /// Parses the value and writes it out again, so only a plain integer string reaches the
        /// SQL. NumberStyles.Integer allows a sign and surrounding white space, so " 42 " becomes
        /// "42". Non-numeric or out-of-range input throws.
        /// </summary>
        private static string SqlInteger(string s_value)
        {
            return int.Parse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Raises a defect report for the form's equipment (objid) and stores the new defect's
        /// objectid in s_skjemaobjectid so the form gets linked to it. Runs only when the calling
        /// category is null, empty or "U"; in every other case it returns "OK" and does nothing.
        /// When b_corr is set, a correction job is attached and feiljobb is set to "J".
        /// </summary>
        private string AddDefect(bool b_corr)
        {
            string str = "OK";
            try
            {
                if (((this.s_callingcat == null) || (this.s_callingcat == "")) || (this.s_callingcat == "U"))
                {
                    cDefect defect = new cDefect(this.activeconn);
                    int result = 0;
                    try
                    {
                        // A non-numeric objid is treated as 0, which is then rejected as invalid
                        // equipment.
                        result = Convert.ToInt32(this.s_skjemaobjid);
                    }
                    catch
                    {
                        result = 0;
                    }
                    if (result != 0)
                    {
                        defect.NewObject(result.ToString(), "F", null);
                        defect.DSObject.Tables["t119feil"].Rows[0]["navn"] = KvittSkjemaNavn(this.activeconn, this.s_cat);
                        defect.DSObject.Tables["t119feil"].Rows[0]["avd"] = cStartData.UserDepartment;
                        defect.DSObject.Tables["t119feil"].Rows[0]["dato"] = DateTime.Now;
                        if (b_corr)
                        {
                            defect.AddJob("DefectJob", null, 0, "0", true, true, null);
                            defect.DSObject.Tables["t119feil"].Rows[0]["feiljobb"] = "J";
                        }
                        str = defect.Save();
                        if (str != "OK")
                        {
                            throw new cDBException(str);
                        }
                        // Read after Save so the objectid the defect got on saving can be used.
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
                str = exception.JTMessage;
            }
            catch (Exception exception2)
            {
                str = exception2.Message;
            }
            return str;
        }

        /// <summary>
        /// Adds a new header row and a matching edit row. Both start with the same objid, objectid
        /// and kategori, so the first save sees no false difference between them.
        /// </summary>
        private void AddSkjemaRow()
        {
            DataRow row = this.ds_object.Tables["t264kvittskjema"].NewRow();
            row["kategori"] = this.s_cat;
            if (this.s_skjemaobjid.Length > 0)
            {
                row["objid"] = this.s_skjemaobjid;
            }
            if (this.s_skjemaobjectid.Length > 0)
            {
                row["objectid"] = this.s_skjemaobjectid;
            }
            this.ds_object.Tables["t264kvittskjema"].Rows.Add(row);
            DataRow row2 = this.ds_object.Tables["kvittskjema"].NewRow();
            row2["objid"] = row["objid"];
            row2["objectid"] = row["objectid"];
            row2["kategori"] = row["kategori"];
            this.ds_object.Tables["kvittskjema"].Rows.Add(row2);
        }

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
            string jTMessage = "OK";
            try
            {
                DataSet ds = new DataSet();
                jTMessage = activeconn.GetDataSet(ref ds, "t265kvittskjemaer", "select kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, def_objectid, opprett_feil from t265kvittskjemaer where kategori = '" + SqlText(s_cat) + "'");
                if (jTMessage != "OK")
                {
                    throw new cDBException(jTMessage);
                }
                if (ds.Tables["t265kvittskjemaer"].Rows.Count > 0)
                {
                    // An objid of "0" means no equipment was given, so the form's default object
                    // from its category is used.
                    if (this.s_skjemaobjid == "0" || this.s_skjemaid == "-1")
                    {
                        this.s_skjemaobjid = ds.Tables["t265kvittskjemaer"].Rows[0]["def_objectid"].ToString();
                    }
                    // The label column is chosen by the user's language suffix, for example
                    // ledetekst_en.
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
        /// Builds the data set: the header and value tables, plus one flat "kvittskjema" row table
        /// with a column per point of this category. Must run after s_cat is set, because the point
        /// list and column names depend on it.
        /// </summary>
        private void CreateSkjemaDataSet()
        {
            string jTMessage = "OK";
            try
            {
                this.ds_object = new DataSet();
                this.oRelTables = new cRelTables(this.activeconn);
                this.oRelTables.t264kvittskjema_DataSet(ref this.ds_object);
                this.oRelTables.t262kvittskjema_verdi_DataSet(ref this.ds_object);
                DataSet ds = new DataSet();
                jTMessage = this.activeconn.GetDataSet(ref ds, "t263kvittpunkter", "select indeks, kvittype from t263kvittpunkter where kategori = '" + SqlText(this.s_cat) + "'");
                if (jTMessage != "OK")
                {
                    throw new cDBException(jTMessage);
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
                foreach (DataRow row in ds.Tables["t263kvittpunkter"].Rows)
                {
                    // Covers both Sign_PSTR and Sign_PEND. Each sign point gets three columns: the
                    // value, who signed, and when. For category "X" and index 3 these are XSIGN3,
                    // XSIGNAV3 and XSIGNDATO3.
                    if (row["kvittype"].ToString().Contains("Sign"))
                    {
                        dt.Columns.Add(new DataColumn(this.s_cat + "SIGN" + row["indeks"].ToString(), typeof(string)));
                        dt.Columns.Add(new DataColumn(this.s_cat + "SIGNAV" + row["indeks"].ToString(), typeof(string)));
                        dt.Columns.Add(new DataColumn(this.s_cat + "SIGNDATO" + row["indeks"].ToString(), typeof(DateTime)));
                    }
                    else
                    {
                        // Answer points get one column named category+index, typed by kvittype,
                        // with string as the fallback. RISK categories also get a comment column;
                        // for "RISK1" and index 3 that is RISK13_rem.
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

        public static string CheckKvittFormStatus(cDBConn conn, string s_skjid, string s_checktype)
        {
            string jTMessage = "OK";
            try
            {
                // Only "utf" and "lukk" are accepted, because the value is spliced into the column
                // name godkjenn_<type>.
                if ((s_checktype != "utf") && (s_checktype != "lukk"))
                {
                    throw new ArgumentOutOfRangeException("s_checktype");
                }
                // Throws for a non-integer id. The catch below turns that into the returned
                // message, so no query runs.
                string s_id = SqlInteger(s_skjid);
                string str2 = "Sign_PSTR";
                if (s_checktype == "lukk")
                {
                    str2 = "Sign_PEND";
                }
                DataSet ds = new DataSet();
                // Lists the sign-off points of the kind this check needs (Sign_PSTR for "utf",
                // Sign_PEND for "lukk") that are flagged as required for it and are not signed. A
                // missing value counts as unsigned because of nvl(...,'N').
                jTMessage = conn.GetDataSet(ref ds, "check", "select k.ledetekst_" + cStartData.LangSuffix + ", kp.ledetekst_" + cStartData.LangSuffix + ", kvittype from t262kvittskjema_verdi kv, t264kvittskjema ks, t263kvittpunkter kp, t265kvittskjemaer k where ks.skjemaid = kv.skjemaid and ks.kategori = k.kategori and kp.kategori = k.kategori and kv.indeks = kp.indeks and ks.skjemaid = " + s_id + " and kp.kvittype = '" + str2 + "' and kp.godkjenn_" + s_checktype + " = 'J'" + "and nvl(kv.verdi,'N') <> 'J'");
                if (jTMessage != "OK")
                {
                    throw new cDBException(jTMessage);
                }
                if (ds.Tables["check"].Rows.Count > 0)
                {
                    string userMessage = "";
                    foreach (DataRow row in ds.Tables["check"].Rows)
                    {
                        // jTMessage is still "OK" only for the first row, so that row gives the
                        // form label, and later rows add their point labels after a comma. For
                        // example, points "A", "B" and "C" give "A,B,C".
                        if (jTMessage == "OK")
                        {
                            userMessage = row[0].ToString();
                            jTMessage = row[1].ToString();
                        }
                        else
                        {
                            jTMessage = jTMessage + "," + row[1].ToString();
                        }
                    }
                    if (s_checktype == "utf")
                    {
                        jTMessage = cJTApplicationText.GetUserMessage("KVSKJNOTREADYUTF", userMessage, jTMessage);
                    }
                    else
                    {
                        jTMessage = cJTApplicationText.GetUserMessage("KVSKJNOTREADYLUKK", userMessage, jTMessage);
                    }
                }
                else
                {
                    // Reached only when every required signature for this check is present. The
                    // form itself must then be approved if its category demands approval for this
                    // check type.
                    ds.Tables.Clear();
                    jTMessage = conn.GetDataSet(ref ds, "t265kvittskjemaer", "select ks.ledetekst_" + cStartData.LangSuffix + ", ks.godkjenn_utf, ks.godkjenn_lukk from t265kvittskjemaer ks, t264kvittskjema k where k.kategori = ks.kategori and k.skjemaid = " + s_id + " and nvl(k.godkjent, 'N') <> 'J'");
                    if (jTMessage != "OK")
                    {
                        throw new cDBException(jTMessage);
                    }
                    if (ds.Tables["t265kvittskjemaer"].Rows.Count > 0)
                    {
                        string skjemaLabel = ds.Tables["t265kvittskjemaer"].Rows[0][0].ToString();
                        string sGodkutf = ds.Tables["t265kvittskjemaer"].Rows[0][1].ToString();
                        string sGodklukk = ds.Tables["t265kvittskjemaer"].Rows[0][2].ToString();
                        if ((s_checktype == "utf") && (sGodkutf == "J"))
                        {
                            jTMessage = cJTApplicationText.GetUserMessage("KVSKJNOTREADYGODKJUTF", skjemaLabel);
                        }
                        else if ((s_checktype == "lukk") && (sGodklukk == "J"))
                        {
                            jTMessage = cJTApplicationText.GetUserMessage("KVSKJNOTREADYGODKJLUKK", skjemaLabel);
                        }
                    }
                    // Risk forms (category "RISK...") are checked last. Any answer ending in "N"
                    // marks high risk, and any empty answer marks the form incomplete. Both block
                    // only "utf", and high risk is reported ahead of incompleteness.
                    if (jTMessage == "OK")
                    {
                        jTMessage = conn.GetDataSet(ref ds, "check", "select k.ledetekst_" + cStartData.LangSuffix + ", kp.ledetekst_" + cStartData.LangSuffix + ", kv.verdi from t262kvittskjema_verdi kv, t264kvittskjema ks, t263kvittpunkter kp, t265kvittskjemaer k where ks.skjemaid = kv.skjemaid and ks.kategori = k.kategori and kp.kategori = k.kategori and kv.indeks = kp.indeks and ks.skjemaid = " + s_id + " and k.kategori like 'RISK%'");
                        if (jTMessage != "OK")
                        {
                            throw new cDBException(jTMessage);
                        }
                        if (ds.Tables["check"].Rows.Count > 0)
                        {
                            string skjemaLabel = ds.Tables["check"].Rows[0][0].ToString();
                            bool b_high = false;
                            bool b_notcompl = false;
                            foreach (DataRow row2 in ds.Tables["check"].Rows)
                            {
                                if (row2[2].ToString().Length > 0)
                                {
                                    if (row2[2].ToString().EndsWith("N"))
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
                                    jTMessage = cJTApplicationText.GetUserMessage("KVSKJNOTREADYHIGHRISK", skjemaLabel);
                                }
                                else if (b_notcompl)
                                {
                                    jTMessage = cJTApplicationText.GetUserMessage("KVSKJNOTREADYNOTCOMPL", skjemaLabel);
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException exception)
            {
                jTMessage = exception.JTMessage;
            }
            catch (Exception exception2)
            {
                jTMessage = exception2.Message;
            }
            return jTMessage;
        }

        /// <summary>
        /// Checks the user's right to set a start or end signature, and shows NOTPRIV when it is
        /// missing. Sign types other than these two are always allowed.
        /// </summary>
        private bool CheckSignType(string s_signtype)
        {
            bool flag = true;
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
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Next form id is the current maximum plus one. The increment is in finally, so a failed
        /// query still yields 1.
        /// </summary>
        public int GetNextSkjemaNumber()
        {
            string jTMessage = "OK";
            int result = 0;
            try
            {
                jTMessage = this.activeconn.GetInteger("select max(skjemaid) from t264kvittskjema", ref result);
                if (jTMessage != "OK")
                {
                    throw new cDBException(jTMessage);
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
                result++;
            }
            return result;
        }

        /// <summary>
        /// Loads a stored form and its values, then decides what the form is attached to. A
        /// job-history row sets "J", a defect row sets "F", and status or systemstatus "L" marks it
        /// closed. The job is tried first; the defect is looked up only when no job matched. Lookup
        /// errors are ignored, leaving the category empty.
        /// </summary>
        public void HentSkjema(string s_skj, string s_c)
        {
            string jTMessage = "OK";
            try
            {
                this.s_skjemaid = s_skj;
                this.s_cat = s_c;
                string s_id = SqlInteger(this.s_skjemaid);
                this.CreateSkjemaDataSet();
                jTMessage = this.activeconn.GetDataSet(ref this.ds_object, "t264kvittskjema", this.oRelTables.Select_t264kvittskjema + " where skjemaid = " + s_id);
                if (jTMessage != "OK")
                {
                    throw new cDBException(jTMessage);
                }
                jTMessage = this.activeconn.GetDataSet(ref this.ds_object, "t262kvittskjema_verdi", this.oRelTables.Select_t262kvittskjema_verdi + " where skjemaid = " + s_id);
                if (jTMessage != "OK")
                {
                    throw new cDBException(jTMessage);
                }
                if (this.ds_object.Tables["t264kvittskjema"].Rows.Count > 0)
                {
                    string objectid = this.ds_object.Tables["t264kvittskjema"].Rows[0]["objectid"].ToString();
                    string sSql = "select status_k, systemstatus from t24jobb_historikk where objectid = " + objectid;
                    try
                    {
                        DataSet ds = new DataSet();
                        this.activeconn.GetDataSet(ref ds, "t24jobb_historikk", sSql);
                        if (jTMessage != "OK")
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
                            DataSet set2 = new DataSet();
                            this.activeconn.GetDataSet(ref set2, "t119feil", sSql);
                            if (jTMessage != "OK")
                            {
                                throw new Exception();
                            }
                            if ((set2.Tables.Count > 0) && (set2.Tables[0].Rows.Count > 0))
                            {
                                this.s_relobjcat = "F";
                                if (set2.Tables[0].Rows[0]["status"].ToString() == "L")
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
                // Fills the edit row from the loaded data and marks it unchanged, so a later save
                // copies only real edits.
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

        public static string KvittSkjemaNavn(cDBConn conn, string s_skjcat)
        {
            string jTMessage = "OK";
            string str2 = "";
            try
            {
                DataSet ds = new DataSet();
                jTMessage = conn.GetDataSet(ref ds, "t265kvittskjemaer", "select ledetekst_" + cStartData.LangSuffix + " from t265kvittskjemaer where kategori = '" + SqlText(s_skjcat) + "'");
                if (jTMessage != "OK")
                {
                    throw new cDBException(jTMessage);
                }
                if (ds.Tables["t265kvittskjemaer"].Rows.Count > 0)
                {
                    str2 = ds.Tables["t265kvittskjemaer"].Rows[0][0].ToString();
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
            return str2;
        }

        /// <summary>
        /// Saves the form. Changes typed into the single "kvittskjema" row are copied back into the
        /// header row and one value row per point, and only then are update, insert and delete
        /// applied. Returns "OK" or the first error text. If the header table has no rows, reading
        /// Rows[0] throws, and the exception text is returned.
        /// </summary>
        public string LagreSkjema()
        {
            string jTMessage = "OK";
            try
            {
                string str5;
                bool flag = false;
                bool flag2 = false;
                string str = "";
                bool flag3 = false;
                DataTable table = this.ds_object.Tables["t264kvittskjema"];
                DataTable dt = this.ds_object.Tables["t262kvittskjema_verdi"];
                DataRow row = table.Rows[0];
                if (this.ds_object.Tables["kvittskjema"].Rows.Count > 0)
                {
                    DataTable table2 = this.ds_object.Tables["kvittskjema"];
                    DataRow row2 = this.ds_object.Tables["kvittskjema"].Rows[0];
                    DataSet ds = new DataSet();
                    jTMessage = this.activeconn.GetDataSet(ref ds, "t263kvittpunkter", "select indeks, kvittype, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr from t263kvittpunkter where kategori = '" + SqlText(this.s_cat) + "'");
                    if (jTMessage != "OK")
                    {
                        throw new cDBException(jTMessage);
                    }
                    // Values are copied only if the edit row was touched; an unchanged row leaves
                    // the value rows as loaded.
                    if (row2.RowState != DataRowState.Unchanged)
                    {
                        foreach (DataRow row3 in ds.Tables["t263kvittpunkter"].Rows)
                        {
                            string columnName = this.s_cat + row3["indeks"].ToString();
                            bool flag4 = false;
                            str5 = "";
                            if (row3["kvittype"].ToString().Contains("Sign"))
                            {
                                columnName = this.s_cat + "SIGN" + row3["indeks"].ToString();
                                flag4 = true;
                                str5 = row3["kvittype"].ToString();
                            }
                            if (table2.Columns.Contains(columnName))
                            {
                                DataRow row4;
                                // At most one value row per index is expected; the first match is
                                // used.
                                DataRow[] rowArray = this.ds_object.Tables["t262kvittskjema_verdi"].Select("indeks=" + row3["indeks"].ToString());
                                DataRow row5 = null;
                                if (rowArray.Length > 0)
                                {
                                    row5 = rowArray[0];
                                    if (table2.Columns.Contains(columnName + "_rem") && (row5["kommentar"].ToString() != row2[columnName + "_rem"].ToString()))
                                    {
                                        if (row2[columnName + "_rem"].ToString().Length == 0)
                                        {
                                            row5["kommentar"] = DBNull.Value;
                                        }
                                        else
                                        {
                                            row5["kommentar"] = row2[columnName + "_rem"].ToString();
                                        }
                                        row5.EndEdit();
                                    }
                                    // An empty edit clears both the value and its date. A
                                    // non-empty edit stamps verdi_dato with the current time.
                                    if (row5["verdi"].ToString() != row2[columnName].ToString())
                                    {
                                        if (row2[columnName].ToString().Length == 0)
                                        {
                                            row5["verdi"] = DBNull.Value;
                                            row5["verdi_dato"] = DBNull.Value;
                                        }
                                        else
                                        {
                                            row5["verdi"] = row2[columnName].ToString();
                                            row5["verdi_dato"] = DateTime.Now;
                                        }
                                        // Sign points get reg_av and reg_dato in the signature
                                        // step below, not here, so a refused signature can clear
                                        // them.
                                        if (!flag4)
                                        {
                                            row5["reg_av"] = cStartData.JTUser;
                                            row5["reg_dato"] = DateTime.Now;
                                        }
                                        row5.EndEdit();
                                    }
                                }
                                else
                                {
                                    row4 = this.ds_object.Tables["t262kvittskjema_verdi"].NewRow();
                                    if (row2[columnName].ToString().Length > 0)
                                    {
                                        row4["verdi"] = row2[columnName].ToString();
                                        row4["verdi_dato"] = DateTime.Now;
                                        if (!flag4)
                                        {
                                            row4["reg_av"] = cStartData.JTUser;
                                            row4["reg_dato"] = DateTime.Now;
                                        }
                                    }
                                    else
                                    {
                                        row4["verdi"] = DBNull.Value;
                                        row4["verdi_dato"] = DBNull.Value;
                                        if (!flag4)
                                        {
                                            row4["reg_av"] = DBNull.Value;
                                            row4["reg_dato"] = DBNull.Value;
                                        }
                                    }
                                    if (table2.Columns.Contains(columnName + "_rem"))
                                    {
                                        if (row2[columnName + "_rem"].ToString().Length > 0)
                                        {
                                            row4["kommentar"] = row2[columnName + "_rem"].ToString();
                                        }
                                        else
                                        {
                                            row4["kommentar"] = DBNull.Value;
                                        }
                                    }
                                    row4["indeks"] = row3["indeks"];
                                    row4["ledetekst_no"] = row3["ledetekst_no"];
                                    row4["ledetekst_en"] = row3["ledetekst_en"];
                                    row4["ledetekst_se"] = row3["ledetekst_se"];
                                    row4["ledetekst_de"] = row3["ledetekst_de"];
                                    row4["ledetekst_es"] = row3["ledetekst_es"];
                                    row4["ledetekst_fr"] = row3["ledetekst_fr"];
                                    row4.EndEdit();
                                    this.ds_object.Tables["t262kvittskjema_verdi"].Rows.Add(row4);
                                    row5 = row4;
                                }
                                // Acts only on a signature that is new or whose value changed
                                // since loading. Setting "J" needs permission; without it the
                                // value, signer and date are wiped in both rows. Any other value
                                // clears signer and date.
                                if (flag4)
                                {
                                    if ((row5 != null) && ((row5.RowState == DataRowState.Added) || ((row5.RowState == DataRowState.Modified) && (row5["verdi", DataRowVersion.Original].ToString() != row5["verdi"].ToString()))))
                                    {
                                        if (row5["verdi"].ToString() == "J")
                                        {
                                            if (!this.CheckSignType(str5))
                                            {
                                                row5["verdi"] = DBNull.Value;
                                                row5["reg_av"] = DBNull.Value;
                                                row5["reg_dato"] = DBNull.Value;
                                                row2[columnName] = DBNull.Value;
                                                row2[columnName.Replace("SIGN", "SIGNAV")] = DBNull.Value;
                                                row2[columnName.Replace("SIGN", "SIGNDATO")] = DBNull.Value;
                                            }
                                            else
                                            {
                                                row5["reg_av"] = cStartData.JTUser;
                                                row5["reg_dato"] = DateTime.Now;
                                                row2[columnName.Replace("SIGN", "SIGNAV")] = cStartData.JTUser;
                                                row2[columnName.Replace("SIGN", "SIGNDATO")] = DateTime.Now;
                                            }
                                        }
                                        else
                                        {
                                            row5["reg_av"] = DBNull.Value;
                                            row5["reg_dato"] = DBNull.Value;
                                            row2[columnName.Replace("SIGN", "SIGNAV")] = DBNull.Value;
                                            row2[columnName.Replace("SIGN", "SIGNDATO")] = DBNull.Value;
                                        }
                                    }
                                }
                                // Index 0 is the overall verdict. "JA" sets godkjent to "J", "NEI"
                                // sets it to "N", and anything else sets it to "", which then
                                // overrides the copied godkjent below.
                                if (row3["indeks"].ToString() == "0")
                                {
                                    flag3 = true;
                                    if (row5 != null)
                                    {
                                        if (row5["verdi"].ToString() == "JA")
                                        {
                                            str = "J";
                                        }
                                        else if (row5["verdi"].ToString() == "NEI")
                                        {
                                            str = "N";
                                        }
                                    }
                                }
                            }
                        }
                        // Defect and correction flags trigger only when newly set to "J": on an
                        // edited row the value must differ from the original, while on a new row
                        // "J" alone is enough.
                        if (row2.RowState != DataRowState.Added)
                        {
                            if ((row2["opprett_feil"].ToString() == "J") && (row2["opprett_feil"].ToString() != row2["opprett_feil", DataRowVersion.Original].ToString()))
                            {
                                flag = true;
                            }
                            if ((row2["feil_rettet"].ToString() == "J") && (row2["feil_rettet"].ToString() != row2["feil_rettet", DataRowVersion.Original].ToString()))
                            {
                                flag2 = true;
                            }
                        }
                        else
                        {
                            if (row2["opprett_feil"].ToString() == "J")
                            {
                                flag = true;
                            }
                            if (row2["feil_rettet"].ToString() == "J")
                            {
                                flag2 = true;
                            }
                        }
                    }
                    if (this.ds_object.Tables["t264kvittskjema"].Rows.Count > 0)
                    {
                        if (row2["objectid"].ToString() != row["objectid"].ToString())
                        {
                            row["objectid"] = row2["objectid"];
                            this.s_skjemaobjectid = row2["objectid"].ToString();
                        }
                        if (row2["objid"].ToString() != row["objid"].ToString())
                        {
                            row["objid"] = row2["objid"];
                            this.s_skjemaobjid = row2["objid"].ToString();
                        }
                        if (row2["kommentar"].ToString() != row["kommentar"].ToString())
                        {
                            row["kommentar"] = row2["kommentar"];
                        }
                        if (row2["kvittert_av"].ToString() != row["kvittert_av"].ToString())
                        {
                            row["kvittert_av"] = row2["kvittert_av"];
                        }
                        if (row2["kvittert_dato"].ToString() != row["kvittert_dato"].ToString())
                        {
                            row["kvittert_dato"] = row2["kvittert_dato"];
                        }
                        if (row2["godkjent"].ToString() != row["godkjent"].ToString())
                        {
                            row["godkjent"] = row2["godkjent"];
                        }
                        if (flag3 && (row["godkjent"].ToString() != str))
                        {
                            row["godkjent"] = str;
                        }
                        if (row2["ansvarlig"].ToString() != row["ansvarlig"].ToString())
                        {
                            // A change of responsible person is prepended to the history, newest
                            // first, for example "01.02.2024 - 10:15 OLD -> NEW".
                            row2["historikk"] = DateTime.Now.ToShortDateString() + " - " + DateTime.Now.ToShortTimeString() + " " + row["ansvarlig"].ToString() + " -> " + row2["ansvarlig"].ToString() + "\r\n" + row2["historikk"].ToString();
                            row["ansvarlig"] = row2["ansvarlig"];
                        }
                        if (row2["historikk"].ToString() != row["historikk"].ToString())
                        {
                            row["historikk"] = row2["historikk"];
                        }
                        row.EndEdit();
                    }
                }
                // Approver and approval time are stamped when approval is set to "J" on a new row
                // or changed to "J", and cleared when approval is changed to anything else.
                if ((row != null) && ((row.RowState == DataRowState.Added) || ((row.RowState == DataRowState.Modified) && (row["godkjent", DataRowVersion.Original].ToString() != row["godkjent"].ToString()))))
                {
                    if (row["godkjent"].ToString() == "J")
                    {
                        row["godkjent_av"] = cStartData.JTUser;
                        row["godkjent_dato"] = DateTime.Now;
                    }
                    else
                    {
                        row["godkjent_av"] = DBNull.Value;
                        row["godkjent_dato"] = DBNull.Value;
                    }
                }
                if (this.ds_object.HasChanges(DataRowState.Modified))
                {
                    // A defect is raised only when the form is not already tied to a job or
                    // defect. The new defect's objectid then replaces the header's.
                    if (flag && (this.s_relobjcat == ""))
                    {
                        jTMessage = this.AddDefect(flag2);
                        if (jTMessage != "OK")
                        {
                            throw new cDBException(jTMessage);
                        }
                        if ((this.s_skjemaobjectid.Length > 0) && (row["objectid"].ToString() != this.s_skjemaobjectid))
                        {
                            row["objectid"] = this.s_skjemaobjectid;
                        }
                    }
                    if (row.RowState == DataRowState.Modified)
                    {
                        if ((this.s_skjemaobjid.Length > 0) && (row["objid"].ToString() != this.s_skjemaobjid))
                        {
                            row["objid"] = this.s_skjemaobjid;
                        }
                        if ((this.s_skjemaobjectid.Length > 0) && (row["objectid"].ToString() != this.s_skjemaobjectid))
                        {
                            row["objectid"] = this.s_skjemaobjectid;
                        }
                        row["endret_av"] = cStartData.JTUser;
                        row["endret_dato"] = DateTime.Now;
                        row.EndEdit();
                    }
                    // The header is updated before the values.
                    this.oRelTables.Set_t264kvittskjema_UpdateCommand();
                    jTMessage = this.activeconn.UpdateTable(ref table);
                    if (jTMessage != "OK")
                    {
                        throw new cDBException(jTMessage);
                    }
                    this.oRelTables.Set_t262kvittskjema_verdi_UpdateCommand();
                    jTMessage = this.activeconn.UpdateTable(ref dt);
                    if (jTMessage != "OK")
                    {
                        throw new cDBException(jTMessage);
                    }
                }
                // New form: a fresh skjemaid is assigned and the header inserted first. The id is
                // then copied into every added value row before those rows are inserted. Changing
                // this order would leave value rows without their form id.
                if (this.ds_object.HasChanges(DataRowState.Added))
                {
                    if (flag && (this.s_relobjcat == ""))
                    {
                        jTMessage = this.AddDefect(flag2);
                        if (jTMessage != "OK")
                        {
                            throw new cDBException(jTMessage);
                        }
                        if ((this.s_skjemaobjectid.Length > 0) && (row["objectid"].ToString() != this.s_skjemaobjectid))
                        {
                            row["objectid"] = this.s_skjemaobjectid;
                        }
                    }
                    // For a header that already exists, its own skjemaid is used for the added
                    // value rows.
                    str5 = row["skjemaid"].ToString();
                    if (row.RowState == DataRowState.Added)
                    {
                        if (this.s_skjemaobjid.Length > 0)
                        {
                            row["objid"] = this.s_skjemaobjid;
                        }
                        if (this.s_skjemaobjectid.Length > 0)
                        {
                            row["objectid"] = this.s_skjemaobjectid;
                        }
                        str5 = this.GetNextSkjemaNumber().ToString();
                        row["skjemaid"] = str5;
                        row["opprettet_av"] = cStartData.JTUser;
                        row["opprettet_dato"] = DateTime.Now;
                        row.EndEdit();
                    }
                    else if (row.RowState == DataRowState.Modified)
                    {
                        if ((this.s_skjemaobjid.Length > 0) && (row["objid"].ToString() != this.s_skjemaobjid))
                        {
                            row["objid"] = this.s_skjemaobjid;
                        }
                        if ((this.s_skjemaobjectid.Length > 0) && (row["objectid"].ToString() != this.s_skjemaobjectid))
                        {
                            row["objectid"] = this.s_skjemaobjectid;
                        }
                        row.EndEdit();
                    }
                    this.oRelTables.Set_t264kvittskjema_InsertCommand();
                    jTMessage = this.activeconn.InsertIntoTable(ref table);
                    if (jTMessage != "OK")
                    {
                        throw new cDBException(jTMessage);
                    }
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        row = dt.Rows[i];
                        if (row.RowState == DataRowState.Added)
                        {
                            row["skjemaid"] = str5;
                            row.EndEdit();
                        }
                    }
                    this.oRelTables.Set_t262kvittskjema_verdi_InsertCommand();
                    jTMessage = this.activeconn.InsertIntoTable(ref dt);
                    if (jTMessage != "OK")
                    {
                        throw new cDBException(jTMessage);
                    }
                }
                // Value rows are deleted before the header they belong to.
                if (this.ds_object.HasChanges(DataRowState.Deleted))
                {
                    this.oRelTables.Set_t262kvittskjema_verdi_DeleteCommand();
                    jTMessage = this.activeconn.DeleteFromTable(ref dt);
                    if (jTMessage != "OK")
                    {
                        throw new cDBException(jTMessage);
                    }
                    this.oRelTables.Set_t264kvittskjema_DeleteCommand();
                    jTMessage = this.activeconn.DeleteFromTable(ref table);
                    if (jTMessage != "OK")
                    {
                        throw new cDBException(jTMessage);
                    }
                }
                // Re-reads the header into the edit row so ids, approval stamps and signature
                // fields match what was saved.
                this.PopulateKvittSkjema();
            }
            catch (cDBException exception)
            {
                jTMessage = exception.JTMessage;
            }
            catch (Exception exception2)
            {
                jTMessage = exception2.Message;
            }
            return jTMessage;
        }

        /// <summary>
        /// Copies header and value rows into the single edit row and accepts the changes, so that
        /// RowState later shows only user edits. Needs a header row; without one, the error is
        /// shown to the user.
        /// </summary>
        private void PopulateKvittSkjema()
        {
            try
            {
                DataTable table = this.ds_object.Tables["kvittskjema"];
                if (table.Rows.Count == 0)
                {
                    table.Rows.Add(table.NewRow());
                }
                DataRow row = this.ds_object.Tables["kvittskjema"].Rows[0];
                DataRow row2 = this.ds_object.Tables["t264kvittskjema"].Rows[0];
                this.s_skjemaobjid = row2["objid"].ToString();
                this.s_skjemaobjectid = row2["objectid"].ToString();
                row["objectid"] = row2["objectid"];
                row["objid"] = row2["objid"];
                row["skjemaid"] = row2["skjemaid"];
                row["kategori"] = row2["kategori"];
                row["kvittert_av"] = row2["kvittert_av"];
                row["kvittert_dato"] = row2["kvittert_dato"];
                row["opprettet_av"] = row2["opprettet_av"];
                row["opprettet_dato"] = row2["opprettet_dato"];
                row["endret_av"] = row2["endret_av"];
                row["endret_dato"] = row2["endret_dato"];
                row["kommentar"] = row2["kommentar"];
                // opprett_feil and feil_rettet are not stored. They are derived from the linked
                // object: a defect sets opprett_feil, and a closed defect also sets feil_rettet.
                if (this.s_relobjcat == "F")
                {
                    row["opprett_feil"] = "J";
                    if (this.b_relobjclosed)
                    {
                        row["feil_rettet"] = "J";
                    }
                    else
                    {
                        row["feil_rettet"] = DBNull.Value;
                    }
                }
                else
                {
                    row["opprett_feil"] = DBNull.Value;
                    row["feil_rettet"] = DBNull.Value;
                }
                row["godkjent"] = row2["godkjent"];
                row["godkjent_av"] = row2["godkjent_av"];
                row["godkjent_dato"] = row2["godkjent_dato"];
                row["ansvarlig"] = row2["ansvarlig"];
                row["historikk"] = row2["historikk"];
                foreach (DataRow row3 in this.ds_object.Tables["t262kvittskjema_verdi"].Rows)
                {
                    // A plain answer column is checked before the sign column for the same index;
                    // an index gets one or the other, never both.
                    if (table.Columns.Contains(this.s_cat + row3["indeks"].ToString()))
                    {
                        row[this.s_cat + row3["indeks"].ToString()] = row3["verdi"];
                    }
                    else if (table.Columns.Contains(this.s_cat + "SIGN" + row3["indeks"].ToString()))
                    {
                        row[this.s_cat + "SIGN" + row3["indeks"].ToString()] = row3["verdi"];
                        row[this.s_cat + "SIGNAV" + row3["indeks"].ToString()] = row3["reg_av"];
                        row[this.s_cat + "SIGNDATO" + row3["indeks"].ToString()] = row3["reg_dato"];
                    }
                    if (table.Columns.Contains(this.s_cat + row3["indeks"].ToString() + "_rem"))
                    {
                        row[this.s_cat + row3["indeks"].ToString() + "_rem"] = row3["kommentar"];
                    }
                }
                table.AcceptChanges();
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
