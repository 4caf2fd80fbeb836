/*
 * Loads, checks and writes one voucher: a header row in t155konteringsbilag, its element rows in
 * t156konteringselement and its copy rows in t183bilag_kopi, all held in the inherited ds_object.
 * GetUserPrivilegies reads the user's flags once into static fields. Those flags are combined with
 * each loaded voucher's status and assignees to decide which parts are editable. Save handles
 * deleted, then modified, then added rows; each pass validates, recomputes status and sets a
 * matching command on activeconn just before each table is written. Static helpers build
 * visibility where clauses and look up vouchers by order line.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
	public class cInvoice : cObject
	{
        DataRow invoicerow;
        DataRow invoiceelementrow;
        /// <summary>
        /// Set by CreateDataSet to the header and element tables inside ds_object, so a row made
        /// with NewRow here and added through ds_object.Tables lands in the same table.
        /// </summary>
        DataTable invoicetable;
        DataTable invoiceelementtable;

        /// <summary>
        /// Read-only flags for the header, the ga_til field and the saksbeh field, exposed through
        /// Bilag_ro, GaTil_ro and SaksBeh_ro. They start locked and are opened only by NewObject
        /// for a KOST voucher and by SetInvoicePrivilegies.
        /// </summary>
        private bool b_bilag_ro = true;
        private bool b_ga_til_ro = true;
        private bool b_saksbeh_ro = true;

        /// <summary>
        /// Element-level right handed to callers through PrivKontelem; SetInvoicePrivilegies sets
        /// it to ReadOnly, AvgiftAllowed, Allowed or Approved.
        /// </summary>
        private string s_priv_kontelem = "ReadOnly";
       
        /// <summary>
        /// Static, so one set per process is shared by all instances: the user's J/N flags,
        /// person_k, firma_k, att_kode, the derived role in s_priv_user and the where clause in
        /// s_userwhere. GetUserPrivilegies fills them only while s_ga_til is null or empty, so the
        /// first load is reused by every later instance.
        /// </summary>
        private static string s_ga_til;
        private static string s_saksbeh;
        private static string s_kopi_til;
        private static string s_godkjenn;
        private static string s_initialer;
        private static string s_firm;
        private static string s_att_kode;
        private static string s_priv_user;
        private static string s_userwhere;

        /// <summary>
        /// Per-voucher snapshot copied from the header row by UpdateInvoicePrivilegies.
        /// SetInvoiceHistory compares the ga_til and saksbeh snapshots with the row's current
        /// values to detect reassignment, so the snapshot must not be refreshed before history is
        /// built; Save calls SetInvoiceHistory first and UpdateInvoicePrivilegies later.
        /// </summary>
        private string s_priv_bilag;
        private string s_status_dette_bilag;
        private string s_ga_til_dette_bilag;
        private string s_saksbeh_dette_bilag;
        /// <summary>
        /// Category that selects the save rules: KOSTNAD and KOSTNAD_V skip element and header
        /// validation and take the cost branches. Starts as B, NewObject sets KOSTNAD for a KOST
        /// voucher, and UpdateInvoicePrivilegies overwrites it with the row's kategori.
        /// </summary>
        private string s_invoice_category = "B";

        /// <summary>
        /// Set by callers. In a cost category Save stamps DATO_FOR_STATUS with today when this is
        /// true, then clears it after the modified or added pass, so it applies to one save only.
        /// </summary>
        private bool b_transferCostsOnSave;
        /// <summary>
        /// Set through InvoiceApproved; GetData and the loading constructor reset it to false. When
        /// true, the modified pass of a non-cost voucher runs the contract limit check and the
        /// element transfer.
        /// </summary>
        private bool b_invoiceApproved;

        /// <summary>
        /// SetInvoicePrivilegies sets this to true when the user's initials equal the voucher's
        /// ga_til; only the IsGaTil setter can set it to false.
        /// </summary>
        private bool b_isgatil;
        /// <summary>
        /// Order line references taken from element rows deleted during the current Save; created
        /// on first use and cleared on each later delete pass, then read by
        /// UpdateDeletedRelatedOrders.
        /// </summary>
        private ArrayList al_deletednodes;

        public bool IsGaTil
        {
            get
            {
                return b_isgatil;
            }
            set
            {
                b_isgatil = value;
            }
        }
        public bool TranserCostsOnSave { get { return b_transferCostsOnSave; } set { b_transferCostsOnSave = value; } }
        public bool InvoiceApproved { set { b_invoiceApproved = value; } }

        /// <summary>
        /// Column list used by InvoiceSelect and both search methods. cStartData.timestampfieldname
        /// names the version column, so a loaded row carries the value that the update command's
        /// where clause compares against.
        /// </summary>
        private static string s_invoicefieldlist = "objectid, bilagsnummer, bilagsdato, bilaglopenr, fakturabelop," +
            "forfallsdato, person_k_ga_til, person_k_saksbeh, betalt_dato, firma_k_ga_til," +
            "filnavn, firma_k_saksbeh, lev_k, avtale_objectid, status, dato_for_status," +
            "merknad, historikk, saksbeh_oko, kategori, " + cStartData.timestampfieldname + " ";

        public static string InvoiceFields { get { return s_invoicefieldlist; } }
        /// <summary>
        /// Select with no where clause; callers append their own, as GetData does with the object
        /// id.
        /// </summary>
        public static string InvoiceSelect { get { return "select " + InvoiceFields + " from t155konteringsbilag"; } }

        public static string Godkjenner { get { return s_godkjenn; } }

        public bool Bilag_ro { get { return b_bilag_ro; } }
        public bool GaTil_ro { get { return b_ga_til_ro; } }
        public bool SaksBeh_ro { get { return b_saksbeh_ro; } }

        public string PrivKontelem { get { return s_priv_kontelem; } }

        public string AttCode { get { return s_att_kode; } }

        /// <summary>
        /// Each flag is true only for an exact J. Before GetUserPrivilegies has run the fields are
        /// null and these return false.
        /// </summary>
        public bool UserGaTil { get { return s_ga_til == "J"; } }
        public bool UserSaksbeh { get { return s_saksbeh  == "J"; } }
        public bool UserGodkjenn { get { return s_godkjenn == "J"; } }
        public bool UserKopiTil { get { return s_kopi_til == "J"; } }

        public string InvoiceCategory { get { return s_invoice_category; } }

        public static string PersonInitialer { get { return s_initialer;} }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
        /// becomes a''b. Null comes back as null, which string concatenation turns into empty text.
        /// </summary>
        private static string SqlQuote(string s_value)
        {
            return s_value == null ? s_value : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Parses as a 64-bit integer with invariant culture and reformats it, so the text placed
        /// into SQL is only an optional minus sign and digits. NumberStyles.Integer allows
        /// surrounding spaces and a leading sign, so " +42 " becomes "42". Empty, null, decimal or
        /// out-of-range input throws FormatException naming the value, which the callers' catch
        /// blocks turn into a message.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            long l_value;
            if (!long.TryParse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_value))
            {
                throw new FormatException("Ugyldig tallverdi: " + s_value);
            }
            return l_value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Registers the parameterized delete for the header table on activeconn, with its one
        /// placeholder bound to objectid. Save calls it right before DeleteFromTable on the header
        /// table, after the element table has been deleted with the command set through oRelTables.
        /// </summary>
        private void SetInvoice_DeleteCommand()
        {
            try
            {
                string s_sql = "Delete from t155konteringsbilag where objectid = ?";
                activeconn.NewDeleteCommand(s_sql);

                activeconn.NewParameter("Delete", "objectid", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        private void SetInvoice_InsertCommand()
        {
            try
            {
                // The 21 columns here and the 21 parameters below are matched by position through
                // unnamed placeholders. A new column must therefore be added at the same place in
                // both lists, in InvoiceDataSet and in s_invoicefieldlist.
                string s_sql = "insert into t155konteringsbilag (objectid, bilagsnummer, bilagsdato, bilaglopenr, fakturabelop," +
                    "forfallsdato, person_k_ga_til, person_k_saksbeh, betalt_dato, firma_k_ga_til," +
                    "filnavn, firma_k_saksbeh, lev_k, avtale_objectid, status, dato_for_status," +
                    "merknad, historikk, saksbeh_oko, kategori, " + cStartData.timestampfieldname + ") values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(s_sql);

                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "bilagsnummer", "varchar2", 15);
                activeconn.NewParameter("Insert", "bilagsdato", "date", 0);
                activeconn.NewParameter("Insert", "bilaglopenr", "varchar2", 15);
                activeconn.NewParameter("Insert", "fakturabelop", "double", 0);
                activeconn.NewParameter("Insert", "forfallsdato", "date", 0);
                activeconn.NewParameter("Insert", "person_k_ga_til", "varchar2", 10);
                activeconn.NewParameter("Insert", "person_k_saksbeh", "varchar2", 10);
                activeconn.NewParameter("Insert", "betalt_dato", "date", 0);
                activeconn.NewParameter("Insert", "firma_k_ga_til", "varchar2", 30);

                activeconn.NewParameter("Insert", "filnavn", "varchar2", 256);

                activeconn.NewParameter("Insert", "firma_k_saksbeh", "varchar2", 30);
                activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "avtale_objectid", "int", 0);
                activeconn.NewParameter("Insert", "status", "varchar2", 3);
                activeconn.NewParameter("Insert", "dato_for_status", "date", 0);
                activeconn.NewParameter("Insert", "merknad", "varchar2", 1900);
                activeconn.NewParameter("Insert", "historikk", "varchar2", 1900);
                activeconn.NewParameter("Insert", "saksbeh_oko", "varchar2", 10);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
                activeconn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        private void SetInvoice_UpdateCommand()
        {
            try
            {
                // The set list writes all 21 columns, the new timestamp included, while the where
                // clause requires both the objectid and the timestamp the row was read with. If
                // another save has changed the stored timestamp since loading, no row matches this
                // update.
                string s_sql = "Update t155konteringsbilag set objectid = ?, bilagsnummer = ?, bilagsdato = ?, bilaglopenr = ?, fakturabelop = ?, forfallsdato = ?, person_k_ga_til = ?, person_k_saksbeh = ?, betalt_dato = ?, firma_k_ga_til = ?, filnavn = ?, firma_k_saksbeh = ?, lev_k = ?, avtale_objectid = ?, status = ?, dato_for_status = ?, merknad = ?, historikk = ?, saksbeh_oko = ?, kategori = ?, " + cStartData.timestampfieldname + 
                    " = ? where objectid = ? and " + cStartData.timestampfieldname + " = ?";

                activeconn.NewUpdateCommand(s_sql);

                // Parameter order follows the placeholders: the 21 set values first, then the two
                // where values added with NewParameterOld for objectid and the timestamp.
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "bilagsnummer", "varchar2", 15);
                activeconn.NewParameter("Update", "bilagsdato", "date", 0);
                activeconn.NewParameter("Update", "bilaglopenr", "varchar2", 15);
                activeconn.NewParameter("Update", "fakturabelop", "double", 0);
                activeconn.NewParameter("Update", "forfallsdato", "date", 0);
                activeconn.NewParameter("Update", "person_k_ga_til", "varchar2", 10);
                activeconn.NewParameter("Update", "person_k_saksbeh", "varchar2", 10);
                activeconn.NewParameter("Update", "betalt_dato", "date", 0);
                activeconn.NewParameter("Update", "firma_k_ga_til", "varchar2", 30);

                activeconn.NewParameter("Update", "filnavn", "varchar2", 256);

                activeconn.NewParameter("Update", "firma_k_saksbeh", "varchar2", 30);
                activeconn.NewParameter("Update", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Update", "avtale_objectid", "int", 0);
                activeconn.NewParameter("Update", "status", "varchar2", 3);
                activeconn.NewParameter("Update", "dato_for_status", "date", 0);
                activeconn.NewParameter("Update", "merknad", "varchar2", 1900);
                activeconn.NewParameter("Update", "historikk", "varchar2", 1900);
                activeconn.NewParameter("Update", "saksbeh_oko", "varchar2", 10);
                activeconn.NewParameter("Update", "kategori", "varchar2", 10);
                activeconn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds an empty dataset holding one header table whose column names match the select
        /// list. The two ids are Int32, the amount is double and the dates are DateTime; every
        /// other column, the timestamp included, is string. Returns null if building fails.
        /// </summary>
        public DataSet InvoiceDataSet()
        {
            DataSet dsObject;
            try
            {
                dsObject = new DataSet();

                DataTable DT = new DataTable("t155konteringsbilag");

                DT.Columns.Add(new DataColumn("objectid", typeof(Int32)));
                DT.Columns.Add(new DataColumn("bilagsnummer", typeof(string)));
                DT.Columns.Add(new DataColumn("bilagsdato", typeof(DateTime)));
                DT.Columns.Add(new DataColumn("bilaglopenr", typeof(string)));
                DT.Columns.Add(new DataColumn("fakturabelop", typeof(double)));

                DT.Columns.Add(new DataColumn("forfallsdato", typeof(DateTime)));
                DT.Columns.Add(new DataColumn("person_k_ga_til", typeof(string)));
                DT.Columns.Add(new DataColumn("person_k_saksbeh", typeof(string)));
                DT.Columns.Add(new DataColumn("betalt_dato", typeof(DateTime)));
                DT.Columns.Add(new DataColumn("firma_k_ga_til", typeof(string)));

                DT.Columns.Add(new DataColumn("filnavn", typeof(string)));

                DT.Columns.Add(new DataColumn("firma_k_saksbeh", typeof(string)));
                DT.Columns.Add(new DataColumn("lev_k", typeof(string)));
                DT.Columns.Add(new DataColumn("avtale_objectid", typeof(Int32)));
                DT.Columns.Add(new DataColumn("status", typeof(string)));
                DT.Columns.Add(new DataColumn("dato_for_status", typeof(DateTime)));
                DT.Columns.Add(new DataColumn("merknad", typeof(string)));
                DT.Columns.Add(new DataColumn("historikk", typeof(string)));
                DT.Columns.Add(new DataColumn("saksbeh_oko", typeof(string)));
                DT.Columns.Add(new DataColumn("kategori", typeof(string)));
                DT.Columns.Add(new DataColumn(cStartData.timestampfieldname, typeof(string)));
                dsObject.Tables.Add(DT);
            }
            catch (Exception)
            {
                dsObject = null;
            }

            return dsObject;
        }

        /// <summary>
        /// Creates the header table first, so Tables[0] is the header, then lets cRelTables add the
        /// element and copy tables to the same dataset by ref. oRelTables is kept because GetData
        /// and Save later use its select texts and save methods. A failure leaves ds_object null.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
               
                ds_object = InvoiceDataSet();
                invoicetable = ds_object.Tables[0];

                oRelTables = new cRelTables(activeconn);
                oRelTables.t156konteringselement_DataSet(ref ds_object);
                oRelTables.t183bilag_kopi_DataSet(ref ds_object);
                
                invoiceelementtable = ds_object.Tables["t156konteringselement"];
            }
            catch (Exception)
            {
                ds_object = null;
            }
        }

        /// <summary>
        /// Adds an empty header row. Only when scat is KOST does it also add an empty element row,
        /// set the first header row's status to REG, switch the category to KOSTNAD and open the
        /// ga_til field. Other values leave the category as it was, B on a fresh instance. Rows[0]
        /// is the row just added only when the header table was empty before.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                invoicerow = invoicetable.NewRow();
                ds_object.Tables["t155konteringsbilag"].Rows.Add(invoicerow);
                if (scat == "KOST")
                {
                    invoiceelementrow = invoiceelementtable.NewRow();
                    ds_object.Tables["t156konteringselement"].Rows.Add(invoiceelementrow);

                    ds_object.Tables["t155konteringsbilag"].Rows[0]["status"] = "REG";
                    s_invoice_category = "KOSTNAD";
                    b_ga_til_ro = false;
                    
                }
            }
            catch (DatabaseException DE)
            {
                cUserMessage.ShowMessage(DE.DatabaseMessage);
            }
        }

        /// <summary>
        /// Returns OK or one message for the first failed rule, checked in a fixed order: a job id
        /// that is present and not 0, aktivitets_kode, arts_kode, avgifts_kode only when the status
        /// is GOD, and at least one of belop and netto_belop. Setup-specific checks run only after
        /// all of these pass. In SK the method also writes into the row it checks: it may fill
        /// person_k_ga_til and firma_k_ga_til, and it sets prosj_ref and objekt_kode.
        /// </summary>
        private string CheckValidInvoiceElementData(DataRow dr , string s_status)
        {
            string s_err = "OK";
            if (dr["jobt_objectid"].ToString().Length == 0 || dr["jobt_objectid"].ToString() == "0")
            {
                s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM");
            }
            else if (dr["aktivitets_kode"].ToString().Length == 0)
            {
                s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOACC");
            }
            else if (dr["arts_kode"].ToString().Length == 0)
            {
                s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOINVOICETYPE");
            }
            else if (dr["avgifts_kode"].ToString().Length == 0 && s_status == "GOD")
            {
                s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOMVAAPP");
            }
            else if (dr["belop"].ToString().Length == 0 && dr["netto_belop"].ToString().Length == 0)
            {
                s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOAMOUNT1");
            }
            else if(cStartData.GetJTParameter("Bilagsoppsett") != "SK")
            {
                if (dr["person_k"].ToString().Length == 0)
                {
                    s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOPERSON");
                }
                else if (dr["bestref_k"].ToString().Length == 0)
                {
                    s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOBESTREF");
                }
                else if (dr["person_k"].ToString().Length == 0)
                {
                    s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOPERSON");
                }
            }
            else
            {
                if (dr["tekst"].ToString().Length == 0)
                {
                    s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOTEXT");
                }
                else if (dr["person_k_ga_til"].ToString().Length == 0)
                {
                    string s_sql = "OK";

                    try
                    {
                        DataSet ds_ga_til = new DataSet();
                        // Matches the user id case-insensitively by upper-casing both sides and
                        // takes only an INTERN person that has an ansv_kode; when several rows
                        // match, the first is used.
                        s_sql = activeconn.GetDataSet(ds_ga_til, "t146person", "select ansv_kode, person_k, firma_k from t146person where upper(brukerid) = '" + SqlQuote(cStartData.JTUser.ToUpper()) + "' and firma_k = 'INTERN' and ansv_kode is not null");
                        if (s_sql != "OK")
                        {
                            throw new DatabaseException(s_sql);
                        }

                        if (ds_ga_til.Tables["t146person"] != null && ds_ga_til.Tables["t146person"].Rows.Count > 0)
                        {
                            dr["person_k_ga_til"] = ds_ga_til.Tables["t146person"].Rows[0]["person_k"];
                            dr["firma_k_ga_til"] = ds_ga_til.Tables["t146person"].Rows[0]["firma_k"];
                        }
                        else
                        {
                            // A failed lookup here does not stop the project and object code steps
                            // below, and those steps can replace this message with their own.
                            s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOPERSONGATIL");
                        }

                    }
                    catch (DatabaseException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }
                if (dr["jobt_objectid"].ToString().Length > 0)
                {
                    try
                    {
                        string s_prosj_ref = "";
                        // Up to three lookups, each ignoring projects with status S, and each
                        // tried only when the one before gave empty text. They use the project
                        // whose objid is the job id, then the project named by the job history
                        // row's prosjekt_k, then the project whose objid is the job history row's
                        // objid.
                        s_prosj_ref = HelpClasses.GetDBText("select prosj_ref from t112dok_prosjekt where status <> 'S' and objid = " + dr["jobt_objectid"].ToString()).ToString();
                        if (s_prosj_ref.Length == 0)
                        {
                            s_prosj_ref = HelpClasses.GetDBText("select j.prosjekt_k from t24jobb_historikk j, t112dok_prosjekt p where p.status <> 'S' and j.prosjekt_k = p.prosj_ref and j.objectid = " + dr["jobt_objectid"].ToString()).ToString();
                            if (s_prosj_ref.Length == 0)
                            {
                                s_prosj_ref = HelpClasses.GetDBText("select prosj_ref from t112dok_prosjekt where status <> 'S' and objid in (select objid from t24jobb_historikk where objectid = " + dr["jobt_objectid"].ToString() + ")").ToString(); ;
                            }
                        }

                        // An empty or NOTVALID result falls back to the fixed reference 5000.
                        if (s_prosj_ref.Length > 0 && s_prosj_ref != "NOTVALID")
                        {
                            dr["prosj_ref"] = s_prosj_ref;
                        }
                        else
                        {
                            dr["prosj_ref"] = "5000";
                        }

                        // The row is written only when the derived code differs from the stored
                        // one. A code that is empty or NOTVALID gives OBJECTCODENOTEXITSTS,
                        // without the INVALIDDATAINVELEM prefix.
                        string s_objekt_kode = FindObjectCode(dr["jobt_objectid"].ToString());
                        if (s_objekt_kode.Length > 0 && s_objekt_kode != "NOTVALID")
                        {
                            if(dr["objekt_kode"].ToString() != s_objekt_kode)
                            {
                                dr["objekt_kode"] = s_objekt_kode;
                            }
                        }
                        else
                        {
                            s_err = cJTApplicationText.GetUserMessage("OBJECTCODENOTEXITSTS");
                        }

                    }
                    catch (DatabaseException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            
            return s_err;
        }


        /// <summary>
        /// Returns OK or one message, and ga_til is always required. In SK, when the first header
        /// row's status is ATT or GOD, fakturabelop must equal the sum of element belop to two
        /// decimals: 1000 against 600 + 400 gives 0.00 and passes, while 1000 against 600 + 399.99
        /// gives 0.01 and fails. The amount message replaces a missing-ga_til message when both
        /// apply.
        /// </summary>
        private string CheckValidInvoiceData(DataRow dr)
        {
            string s_err = "OK";
            if (dr["person_k_ga_til"].ToString().Length == 0)
            {
                s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINV") + " " + cJTApplicationText.GetUserMessage("NOPERSONGATIL");
            }

            if(cStartData.GetJTParameter("Bilagsoppsett") == "SK")
            {
                if (ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "ATT" || ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                {
                    double d_diff = -10;
                    try
                    {
                        d_diff = Convert.ToDouble(ds_object.Tables["t155konteringsbilag"].Rows[0]["fakturabelop"]) - Convert.ToDouble(ds_object.Tables["t156konteringselement"].Compute("sum(belop)", ""));
                    }
                    catch
                    {
                        d_diff = -10;
                    }
                    if (d_diff.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) != (0.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture))
                    {
                        s_err = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("CHANGEDAMOUNT1");
                    }

                }
            }
            return s_err;
        }

        /// <summary>
        /// Moves the status of a non-cost voucher between REG, FOR and BEH; ATT and GOD are left
        /// alone, as are KOSTNAD and KOSTNAD_V, which are read from the row's kategori. The
        /// RowState test comes first because reading a column of a deleted row throws. Example:
        /// status REG with a saksbeh set and elements summing to fakturabelop goes from REG to FOR,
        /// then from FOR to BEH in the same call.
        /// </summary>
        private void SetInvoiceStatus()
        {
            if (ds_object.Tables["t155konteringsbilag"].Rows[0].RowState != DataRowState.Deleted && ds_object.Tables["t155konteringsbilag"].Rows[0]["kategori"].ToString() != "KOSTNAD" && ds_object.Tables["t155konteringsbilag"].Rows[0]["kategori"].ToString() != "KOSTNAD_V")
            {

                if (ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "REG" && ds_object.Tables["t155konteringsbilag"].Rows[0]["person_k_saksbeh"].ToString().Length > 0)
                {
                    ds_object.Tables["t155konteringsbilag"].Rows[0]["status"] = "FOR";
                }
                if (ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "FOR" || ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "BEH")
                {
                    double d_diff = -10;
                    try
                    {
                        d_diff = Convert.ToDouble(ds_object.Tables["t155konteringsbilag"].Rows[0]["fakturabelop"]) - Convert.ToDouble(ds_object.Tables["t156konteringselement"].Compute("sum(belop)", ""));
                    }
                    catch
                    {
                        d_diff = -10;
                    }

                    // Balanced amounts move FOR to BEH. Unbalanced amounts move BEH back to FOR
                    // when a saksbeh is set and to REG when not, and move FOR without a saksbeh to
                    // REG. The test is the same two-decimal comparison as in
                    // CheckValidInvoiceData, with -10 again forcing the unbalanced path on a
                    // failed conversion.
                    if (d_diff.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) == (0.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture))
                    {
                        if (ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "FOR" || ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "REG")
                        {
                            ds_object.Tables["t155konteringsbilag"].Rows[0]["status"] = "BEH";
                        }
                    }
                    else
                    {
                        if (ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "BEH")
                        {
                            if (ds_object.Tables["t155konteringsbilag"].Rows[0]["person_k_saksbeh"].ToString().Length > 0)
                            {
                                ds_object.Tables["t155konteringsbilag"].Rows[0]["status"] = "FOR";
                            }
                            else
                            {
                                ds_object.Tables["t155konteringsbilag"].Rows[0]["status"] = "REG";
                            }
                        }
                        else
                        {
                            if (ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "FOR" && ds_object.Tables["t155konteringsbilag"].Rows[0]["person_k_saksbeh"].ToString().Length == 0)
                            {
                                ds_object.Tables["t155konteringsbilag"].Rows[0]["status"] = "REG";
                            }
                        }
                    }

                }

            }

        }

        public void InvoiceDataChanged()
        {

        }

        /// <summary>
        /// Rebuilds historikk from four sections in this order: ga_til change, saksbeh change,
        /// added copies, removed copies. Each section keeps its existing text from historikk and
        /// appends the new change, or starts fresh when historikk lacks it. historikk is rewritten
        /// only when something changed, and it then holds only these four sections joined by CRLF.
        /// Any exception leaves historikk as it was, including a missing section terminator that
        /// makes Substring fail.
        /// </summary>
        private void SetInvoiceHistory()
        {
           
            // These locals hide the static user flags of the same names, so inside this method
            // they hold section texts, not J/N flags.
            string s_ga_til = "";
            string s_saksbeh = "";
            string s_kopi_til = "";
            string s_fjern_kopi_til = "";
            bool b_changed = false;
            try
            {
                string s_hist = ds_object.Tables["t155konteringsbilag"].Rows[0]["historikk"].ToString();
                
                string s_ga_til_hist = ds_object.Tables["t155konteringsbilag"].Rows[0]["person_k_ga_til"].ToString();
                string s_saksbeh_hist = ds_object.Tables["t155konteringsbilag"].Rows[0]["person_k_saksbeh"].ToString();
                
                // Finner historikken hvor "Går til" og/eller "Saksbehandler" blir endret
                int i_pos1 = s_hist.IndexOf("Går til endret: ");
                int i_pos2 = -1;
                if (i_pos1 > -1)
                {
                    i_pos2 = s_hist.IndexOf(" (fra - til).", i_pos1);
                    // Example: historikk holding "Går til endret: AB - CD (fra - til)." with
                    // ga_til changed from CD to EF becomes "Går til endret: AB - CD, CD - EF (fra
                    // - til).". The text up to the terminator is kept, then ", old - new" and the
                    // terminator are appended.
                    if (s_ga_til_dette_bilag != s_ga_til_hist)
                    {
                        s_ga_til = s_hist.Substring(i_pos1, i_pos2 - i_pos1) + ", " + s_ga_til_dette_bilag + " - " + s_ga_til_hist + " (fra - til).";
                        b_changed = true;
                    }
                    else
                    {
                        s_ga_til = s_hist.Substring(i_pos1, i_pos2 - i_pos1) + " (fra - til).";
                    }
                }
                else
                {
                    if (s_ga_til_dette_bilag != s_ga_til_hist)
                    {
                        s_ga_til = "Går til endret: " + s_ga_til_dette_bilag + " - " + s_ga_til_hist + " (fra - til).";
                        b_changed = true;
                    }
                }
                i_pos1 = s_hist.IndexOf("Saksbehandler endret: ");
                if (i_pos1 > -1)
                {
                    i_pos2 = s_hist.IndexOf(" (fra - til).", i_pos1);
                    if (s_saksbeh_dette_bilag != s_saksbeh_hist)
                    {
                        s_saksbeh = s_hist.Substring(i_pos1, i_pos2 - i_pos1) + ", " + s_saksbeh_dette_bilag + " - " + s_saksbeh_hist + " (fra - til).";
                        b_changed = true;
                    }
                    else
                    {
                        s_saksbeh = s_hist.Substring(i_pos1, i_pos2 - i_pos1) + " (fra - til).";
                    }
                }
                else
                {
                    if (s_saksbeh_dette_bilag != s_saksbeh_hist)
                    {
                        s_saksbeh = "Saksbehandler endret: " + s_saksbeh_dette_bilag + " - " + s_saksbeh_hist + " (fra - til).";
                        b_changed = true;
                    }
                }

                string s_deletelist = "";
                string s_insertlist = "";

                // Kanskje mye databaseaksesser, men alltid riktig.

                // Dataset fra database
                DataSet ds_db_kopis = new DataSet();
                // Reads the copy rows as stored now and compares them with the copy table in
                // ds_object by the person_k and firma_k pair. Only person_k goes into the lists,
                // joined with semicolons. A sobjectid that is not a number makes SqlNumber throw,
                // which ends the method without touching historikk.
                activeconn.GetDataSet(ds_db_kopis, "t183bilag_kopi", oRelTables.Select_t183bilag_kopi + " where objectid = " + SqlNumber(sobjectid));

                // tabell med dataset fra database
                DataTable dt_db_kopis = ds_db_kopis.Tables[0];

                // tabell med dataset i bildet
                DataTable dt_pr_kopis = ds_object.Tables["t183bilag_kopi"]; 

                // Sjekke hva som er slettet!
                if (dt_db_kopis.Rows.Count > 0)
                { // Baklengs gjennom rekkene som i databasen
                    for (int i = dt_db_kopis.Rows.Count - 1; i > -1; i--)
                    { //pr = DataRow i dataset i bildet, db = DataRow i dataset fra database
                        bool b_add = false;
                        foreach (DataRow dr_pr in dt_pr_kopis.Rows)
                        {
                            // Rows deleted in ds_object are skipped because their current values
                            // can no longer be read, so a copy deleted there counts as removed.
                            if (dr_pr.RowState != DataRowState.Deleted)
                            {
                                if (dr_pr["person_k"].ToString() == dt_db_kopis.Rows[i]["person_k"].ToString() && dr_pr["firma_k"].ToString() == dt_db_kopis.Rows[i]["firma_k"].ToString())
                                {
                                    b_add = true;
                                }
                            }
                        }
                        if (!b_add)
                        {
                            if (s_deletelist.Length == 0)
                            {
                                s_deletelist = dt_db_kopis.Rows[i]["person_k"].ToString();
                            }
                            else
                            {
                                s_deletelist += ";" + dt_db_kopis.Rows[i]["person_k"].ToString();
                            }
                        }
                    }
                }

                i_pos1 = s_hist.IndexOf("Fjernet kopi til: ");
                if (i_pos1 > -1)
                {
                    // The removed and added sections end at the first period after their header,
                    // while the change sections end at " (fra - til).".
                    i_pos2 = s_hist.IndexOf(".", i_pos1);
                    if (s_deletelist.Length > 0)
                    {
                        s_fjern_kopi_til = s_hist.Substring(i_pos1, i_pos2 - i_pos1) + ", " + s_deletelist + ".";
                        b_changed = true;
                    }
                    else
                    {
                        s_fjern_kopi_til = s_hist.Substring(i_pos1, i_pos2 - i_pos1) + ".";
                    }
                }
                else
                {
                    if (s_deletelist.Length > 0)
                    {
                        s_fjern_kopi_til = "Fjernet kopi til: " + s_deletelist + ".";
                        b_changed = true;
                    }
                }


                //Sjekker om noe er lagt til!
                if (dt_pr_kopis.Rows.Count > 0)
                { // bakvendt gjennom rekkene i datasettet til bildet
                    // A copy row counts as added when its person_k and firma_k pair is not among
                    // the stored rows.
                    for (int i = dt_pr_kopis.Rows.Count - 1; i > -1; i--)
                    {
                        DataRow dr_db = dt_pr_kopis.Rows[i];
                        if (dr_db.RowState != DataRowState.Deleted)
                        {
                            bool b_add = false;
                            foreach (DataRow dr_pr in dt_db_kopis.Rows)
                            {
                                if (dr_pr.RowState != DataRowState.Deleted)
                                {
                                    if (dr_pr["person_k"].ToString() == dr_db["person_k"].ToString() && dr_pr["firma_k"].ToString() == dr_db["firma_k"].ToString())
                                    {
                                        b_add = true;
                                    }
                                }
                            }
                            if (!b_add)
                            {
                                if (s_insertlist.Length == 0)
                                {
                                    s_insertlist = dt_pr_kopis.Rows[i]["person_k"].ToString();
                                }
                                else
                                {
                                    s_insertlist += ";" + dt_pr_kopis.Rows[i]["person_k"].ToString();
                                }
                            }
                        }
                    }
                }
                i_pos1 = s_hist.IndexOf("Lagt til kopi til: ");
                if (i_pos1 > -1)
                {
                    i_pos2 = s_hist.IndexOf(".", i_pos1);
                    if (s_insertlist.Length > 0)
                    {
                        s_kopi_til = s_hist.Substring(i_pos1, i_pos2 - i_pos1) + ", " + s_insertlist + ".";
                        b_changed = true;
                    }
                    else
                    {
                        s_kopi_til = s_hist.Substring(i_pos1, i_pos2 - i_pos1) + ".";
                    }
                }
                else
                {
                    if (s_insertlist.Length > 0)
                    {
                        s_kopi_til = "Lagt til kopi til: " + s_insertlist + ".";
                        b_changed = true;
                    }
                }


                // Sections are joined in the fixed order with CRLF between non-empty parts. A
                // section that already existed but did not change is carried over as it was.
                if (b_changed)
                {
                    string s_new_hist = s_ga_til;
                    if (s_new_hist.Length > 0)
                    {
                        if (s_saksbeh.Length > 0)
                        {
                            s_new_hist += "\r\n" + s_saksbeh;
                        }
                    }
                    else
                    {
                        s_new_hist = s_saksbeh;
                    }
                    if (s_new_hist.Length > 0)
                    {
                        if (s_kopi_til.Length > 0)
                        {
                            s_new_hist += "\r\n" + s_kopi_til;
                        }
                    }
                    else
                    {
                        s_new_hist = s_kopi_til;
                    }
                    if (s_new_hist.Length > 0)
                    {
                        if (s_fjern_kopi_til.Length > 0)
                        {
                            s_new_hist += "\r\n" + s_fjern_kopi_til;

                        }
                    }
                    else
                    {
                        s_new_hist = s_fjern_kopi_til;
                    }

                    ds_object.Tables["t155konteringsbilag"].Rows[0]["historikk"] = s_new_hist;
                }
            }
            catch (DatabaseException )
            {
               
            }
            catch(Exception)
            {
               
            }
        }

         /// <summary>
         /// Returns an object code built from an area code and an archive part. It returns NOTVALID
         /// when the archive part is shorter than two characters or the lookup gives NOTVALID, and
         /// empty text when anything throws. A job history or job spec id is first replaced by that
         /// object's objid, then EquipmentCode supplies the level codes for it.
         /// </summary>
         private string FindObjectCode(string s_obj)
        {
            string s_sql = "OK";
            string s_objekt_kode = "";

            string s_objid = s_obj;

            try
            {
                string s_obj_table = cObject.GetObjectTable(activeconn, s_objid);

                if (s_obj_table.ToLower() == "t24jobb_historikk")
                {
                    cJob oJob = new cJob(activeconn, s_obj);
                    if (oJob.ObjectFound)
                    {
                        s_objid = oJob.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"].ToString();
                    }
                }
                else if (s_obj_table.ToLower() == "t29jobb_spesifikasjon")
                {

                    cJobSpes oJobSpes = new cJobSpes(activeconn, s_obj);
                    if (oJobSpes.ObjectFound)
                    {
                        s_objid = oJobSpes.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"].ToString();
                    }

                }

                string[] s_levels = cCommonSQL.EquipmentCode(activeconn, s_objid);

                // Both entries are counted back from NoOfEquipLevels; with 8 levels they are
                // indexes 2 and 3. Too few entries throws, and the method then returns empty text.
                string s_omrade_k = s_levels[cStartData.NoOfEquipLevels - 6];
                string s_arkivdelid = s_levels[cStartData.NoOfEquipLevels - 5];

                s_sql = activeconn.GetText("select kode from t153objektkode where omrade_k = '" + SqlQuote(s_omrade_k) + "' and " + isyDBC.isyNvl("aar","2003") + " > 2001", ref s_objekt_kode);
                if (s_sql != "OK")
                {
                    throw new DatabaseException(s_sql);
                }

                if (s_arkivdelid.Length > 1 && s_objekt_kode != "NOTVALID")
                {
                    // The code found for omrade_k gets the first two characters of arkivdelid
                    // appended, e.g. kode 12 and arkivdelid 4711 give 1247.
                    s_objekt_kode += s_arkivdelid.Substring(0, 2);
                }
                else
                {
                    s_objekt_kode = "NOTVALID";
                }

            }
            catch
            {
                
            }
            return s_objekt_kode;
        }

        /// <summary>
        /// Returns OK or the first error message: any check or write that fails throws, and both
        /// catch blocks turn the exception into the returned text. The three passes run in the
        /// order deleted, modified, added, each guarded by HasChanges, so one call can run several
        /// of them.
        /// </summary>
        public override string Save()
        {
            string s_err = "OK";
            try
            { // Innholdet i konteringsbilaget endret og/eller nytt
                // History is built before anything else, while the ga_til and saksbeh snapshots
                // still hold the values from load.
                SetInvoiceHistory();

                DataTable dt_report_inv = ds_object.Tables["t155konteringsbilag"];
                DataTable dt_report_elem = ds_object.Tables["t156konteringselement"];

                DataRow dr;

                // First pass over all live elements: non-cost elements are validated, and
                // jobt_kode is resolved into jobt_objectid. No table has been written yet, so a
                // failure here only returns its message.
                for (int i = 0; i < dt_report_elem.Rows.Count; i++)
                {
                    dr = dt_report_elem.Rows[i];
                    if (dr.RowState != DataRowState.Deleted)
                    {
                        if (s_invoice_category != "KOSTNAD_V" && s_invoice_category != "KOSTNAD")
                        {
                            s_err = CheckValidInvoiceElementData(dr, dt_report_inv.Rows[0]["status"].ToString());
                            if (s_err != "OK")
                            {
                                throw new Exception(s_err);
                            }
                        }
                        // The id is resolved when only the code is filled in, or when a modified
                        // row's code differs from its loaded value. The RowState test comes first
                        // because an added row has no Original version.
                        if ((dr["jobt_objectid"].ToString().Length == 0 && dr["jobt_kode"].ToString().Length > 0) || (dr.RowState == DataRowState.Modified && dr["jobt_kode"].ToString() != dr["jobt_kode",DataRowVersion.Original].ToString()))
                        {
                            string s_objid = cCommonSQL.GetDravoRiaObjidFromText(activeconn, dr["jobt_kode"].ToString(),true);
                            if (s_objid.Length > 0)
                            {
                                dr["jobt_objectid"] = s_objid;
                            }
                            else
                            {

                                throw new DatabaseException(cJTApplicationText.GetUserMessage("JTCODENOTEXISTS"));
                            }
                        }
                    }
                }

                // Delete pass. Copies are deleted first, then the order references are collected,
                // then elements and the header are deleted, and last the referenced order lines
                // are set to DELETE.
                if (ds_object.HasChanges(DataRowState.Deleted))
                { // Os noen elementer er fjernet, fjernes de i transferte ordre også
                    s_err = oRelTables.Save_t183bilag_kopi_delete(ref ds_object);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }

                    if (al_deletednodes == null)
                    {
                        al_deletednodes = new ArrayList();
                    }
                    else
                    {
                        al_deletednodes.Clear();
                    }

                    // Finne bestillinger som skal reverteres
                    foreach (DataRow dr_elem in dt_report_elem.Rows)
                    {
                        if (dr_elem.RowState == DataRowState.Deleted)
                        {
                            // Deleted rows expose only their Original version, so the order
                            // reference and index are read from it.
                            if (dr_elem["bestref_k", DataRowVersion.Original].ToString().Length > 0 &&
                                dr_elem["bestref_k_indeks", DataRowVersion.Original].ToString().Length > 0)
                            {

                                deletedlines dl;
                                dl.bestref_k = dr_elem["bestref_k", DataRowVersion.Original].ToString();
                                dl.indeks = dr_elem["bestref_k_indeks", DataRowVersion.Original].ToString();

                                al_deletednodes.Add(dl);
                            }
                        }
                    }

                    // Ved slett må avtalene også slettes.
                    oRelTables.Set_t156konteringselement_DeleteCommand();
                    s_err = activeconn.DeleteFromTable(dt_report_elem);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    // Status is recomputed from the elements that remain, and dato_for_status is
                    // stamped when the status differs from the loaded one; both steps are skipped
                    // for a deleted header.
                    SetInvoiceStatus();
                    if (ds_object.Tables["t155konteringsbilag"].Rows[0].RowState != DataRowState.Deleted && ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() != ds_object.Tables["t155konteringsbilag"].Rows[0]["status", DataRowVersion.Original].ToString())
                    {
                        ds_object.Tables["t155konteringsbilag"].Rows[0]["dato_for_status"] = DateTime.Now;
                        ds_object.Tables["t155konteringsbilag"].Rows[0].EndEdit();
                    }
                    SetInvoice_DeleteCommand();
                    s_err = activeconn.DeleteFromTable(dt_report_inv);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    // Avtaler settes til tilleggsbehov
                    UpdateDeletedRelatedOrders();
                }

                // Modified pass. A cost voucher at GOD must pass TransferredCostPlaced, which
                // throws on the first missing element field and so stops the save.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    if (dt_report_inv.Rows[0]["status"].ToString() == "GOD")
                    {
                        if (s_invoice_category == "KOSTNAD" || s_invoice_category == "KOSTNAD_V")
                        {
                            TransferredCostPlaced("Save");
                        }
                    }
                    
                    // Modified elements are validated again. In SK, firma_k_ga_til is forced to
                    // INTERN and objekt_kode is always derived again from the job id; a code that
                    // cannot be derived throws with the key OBJECTCODENOTEXITSTS itself as the
                    // message.
                    for (int i = 0; i < dt_report_elem.Rows.Count; i++)
                    {
                        dr = dt_report_elem.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            if (s_invoice_category != "KOSTNAD_V" && s_invoice_category != "KOSTNAD")
                            {
                                s_err = CheckValidInvoiceElementData(dr, dt_report_inv.Rows[0]["status"].ToString());
                                if (s_err != "OK")
                                {
                                    throw new Exception(s_err);
                                }
                            }
                            if (cStartData.GetJTParameter("Bilagsoppsett") == "SK")
                            {
                                if (dr["person_k_ga_til"].ToString().Length > 0)
                                {
                                    dr["firma_k_ga_til"] = "INTERN";
                                }
                                if (dr["jobt_objectid"].ToString().Length > 0)
                                {
                                    string s_objekt_kode = FindObjectCode(dr["jobt_objectid"].ToString());
                                    if (s_objekt_kode.Length > 0 && s_objekt_kode != "NOTVALID")
                                    {
                                        dr["objekt_kode"] = s_objekt_kode;
                                    }
                                    else
                                    {
                                        throw new DatabaseException("OBJECTCODENOTEXITSTS");
                                    }
                                }

                            }
                            dr.EndEdit();
                        }
                    }

                    // Each modified header row is validated. firma_k_ga_til and firma_k_saksbeh
                    // become INTERN when the matching person is filled, and the row gets a fresh
                    // timestamp from JTTicks, which the update writes while its where clause uses
                    // the loaded timestamp.
                    for (int i = 0; i < dt_report_inv.Rows.Count; i++)
                    {
                        dr = dt_report_inv.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            if (s_invoice_category != "KOSTNAD" && s_invoice_category != "KOSTNAD_V")
                            {
                                s_err = CheckValidInvoiceData(dr);
                                if (s_err != "OK")
                                {
                                    throw new Exception(s_err);
                                }
                            }
                            if (dr["person_k_ga_til"].ToString().Length > 0)
                            {
                                dr["firma_k_ga_til"] = "INTERN";
                            }
                            if (dr["person_k_saksbeh"].ToString().Length > 0)
                            {
                                dr["firma_k_saksbeh"] = "INTERN";
                            }
                            dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                            dr.EndEdit();
                        }
                    }
                    // UpdateInvoicePrivilegies reloads the snapshots and s_invoice_category from
                    // the row, so the category tests below use the row's kategori.
                    oRelTables.UpdateRows_t156konteringselement(ref ds_object,s_invoice_category);
                    SetInvoiceStatus();
                    UpdateInvoicePrivilegies();
             
                    // IndexOf matches both KOSTNAD and KOSTNAD_V; only KOSTNAD also gets
                    // BETALT_DATO set to today when it is empty.
                    if(s_invoice_category.IndexOf("KOSTNAD") > -1)
                    {
                        if (b_transferCostsOnSave)
                        {
                            dt_report_inv.Rows[0]["DATO_FOR_STATUS"] = DateTime.Today;
                            if (s_invoice_category == "KOSTNAD" && dt_report_inv.Rows[0]["BETALT_DATO"].ToString().Length == 0)
                            {
                                dt_report_inv.Rows[0]["BETALT_DATO"] = DateTime.Today;
                            }
                        }
                        b_transferCostsOnSave = false;
                    }
                    else
                    {
                        // For an approved non-cost voucher the contract limit check runs first and
                        // may ask the user. TransferInvoiceElements runs only while filnavn is
                        // empty; it fills filnavn after sending, so a later save skips it.
                        if (b_invoiceApproved)
                        {
                            s_err = CheckForContractBreech(dt_report_inv);
                            if (s_err != "OK")
                            {
                                throw new DatabaseException(s_err);
                            }
                            if (dt_report_inv.Rows[0]["filnavn"].ToString().Length == 0)
                            {
                                s_err = TransferInvoiceElements(dt_report_inv, dt_report_elem);
                                if (s_err != "OK")
                                {
                                    throw new DatabaseException(s_err);
                                }
                            }
                        }
                    }
                    // dato_for_status is stamped when the status differs from the loaded one,
                    // which includes a status changed by SetInvoiceStatus above.
                    if (ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() != ds_object.Tables["t155konteringsbilag"].Rows[0]["status", DataRowVersion.Original].ToString())
                    {
                        ds_object.Tables["t155konteringsbilag"].Rows[0]["dato_for_status"] = DateTime.Now;
                        ds_object.Tables["t155konteringsbilag"].Rows[0].EndEdit();
                    }
                    // Header, elements, then copies are written; the first write that fails stops
                    // the save.
                    SetInvoice_UpdateCommand();
                    s_err = activeconn.UpdateTable(dt_report_inv);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    s_err = oRelTables.Save_t156konteringselement_update(ref ds_object,s_invoice_category);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    s_err = oRelTables.Save_t183bilag_kopi_update(ref ds_object);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                }

                // Insert pass. Here a cost voucher in status BEH is checked by
                // TransferredCostPlaced, while the modified pass checks at GOD.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    if (dt_report_inv.Rows[0]["status"].ToString() == "BEH")
                    {
                        if (s_invoice_category == "KOSTNAD" || s_invoice_category == "KOSTNAD_V")
                        {
                            TransferredCostPlaced("Save");
                        }
                    }
                    for (int i = 0; i < dt_report_inv.Rows.Count; i++)
                    {
                        dr = dt_report_inv.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            if (s_invoice_category != "KOSTNAD_V" && s_invoice_category != "KOSTNAD")
                            {
                                s_err = CheckValidInvoiceData(dr);
                                if (s_err != "OK")
                                {
                                    throw new Exception(s_err);
                                }
                            }
                            // A header without an id gets the next one from the connection. The id
                            // and a fresh timestamp are set before the element loop below copies
                            // the id.
                            int i_objectid = cFunctions.ObjectIdToInt(dr["objectid"]);
                            if (i_objectid == 0)
                            {
                                s_err = activeconn.NextObjectId(ref i_objectid);
                                if (s_err != "OK")
                                {
                                    throw new DatabaseException(s_err);
                                }
                            }

                            dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                            dr["objectid"] = i_objectid;

                            // Se oppdateringa under!
                            if (s_invoice_category == "KOSTNAD")
                            {
                                // A KOSTNAD voucher takes its number from the negated id, e.g. id
                                // 1234 gives JT-1234, along with running number 1, today's date
                                // and kategori KOSTNAD.
                                int i_bilagsnr = i_objectid * -1;
                                dr["bilagsnummer"] = "JT" + i_bilagsnr.ToString();
                                dr["bilaglopenr"] = "1";
                                dr["bilagsdato"] = DateTime.Today;
                                dr["kategori"] = "KOSTNAD";
                            }
                            dr["dato_for_status"] = DateTime.Now;
                            dr.EndEdit();
                        }
                    }
                    // Added elements without an id take the first header row's id, which the loop
                    // above has already set. Cost elements get seq_nr equal to their index in the
                    // table (0, 1, 2 and so on), and other elements are validated.
                    for (int i = 0; i < dt_report_elem.Rows.Count; i++)
                    {
                        dr = dt_report_elem.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {

                            if (dr["objectid"].ToString().Length == 0)
                            {
                                dr["objectid"] = dt_report_inv.Rows[0]["objectid"];
                            }
                            if (s_invoice_category == "KOSTNAD" || s_invoice_category == "KOSTNAD_V")
                            {
                                dr["seq_nr"] = i;
                            }
                            else
                            {
                                s_err = CheckValidInvoiceElementData(dr, dt_report_inv.Rows[0]["status"].ToString());
                                if (s_err != "OK")
                                {
                                    throw new Exception(s_err);
                                }
                            }
                            if (cStartData.GetJTParameter("Bilagsoppsett") == "SK")
                            {
                                if (dr["person_k_ga_til"].ToString().Length > 0)
                                {
                                    dr["firma_k_ga_til"] = "INTERN";
                                }

                                // Unlike the modified pass, objekt_kode is derived here only when
                                // it is still empty.
                                if (dr["jobt_objectid"].ToString().Length > 0 && dr["objekt_kode"].ToString().Length == 0)
                                {
                                    string s_objekt_kode = FindObjectCode(dr["jobt_objectid"].ToString());
                                    if (s_objekt_kode.Length > 0 && s_objekt_kode != "NOTVALID")
                                    {
                                        dr["objekt_kode"] = s_objekt_kode;
                                    }
                                    else
                                    {
                                        throw new DatabaseException("OBJECTCODENOTEXITSTS");
                                    }
                                }
                                
                            }
                            dr.EndEdit();
                        }
                    }
                    
                    if (s_invoice_category.IndexOf("KOSTNAD") > -1)
                    {
                        if (b_transferCostsOnSave)
                        {
                            dt_report_inv.Rows[0]["DATO_FOR_STATUS"] = DateTime.Today;
                        }
                        b_transferCostsOnSave = false;
                    }
                    
                    // Status is derived from the balance before the insert, so the header is
                    // stored with the derived status.
                    oRelTables.UpdateRows_t156konteringselement(ref ds_object,s_invoice_category);

                    SetInvoiceStatus();
                    SetInvoice_InsertCommand();
                    s_err = activeconn.InsertIntoTable(dt_report_inv);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    s_err = oRelTables.Save_t156konteringselement_insert(ref ds_object, s_invoice_category);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    s_err = oRelTables.Save_t183bilag_kopi_insert(ref ds_object);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    // After the three inserts Save calls itself, which repeats history and each
                    // pass for any changes still pending in ds_object.
                    Save();
                }
            }
            catch (DatabaseException DE)
            {
                s_err = DE.DatabaseMessage;
            }
            catch (Exception E)
            {
                s_err = E.Message;
            }

            return s_err;
        }

        /// <summary>
        /// Picks a role for this voucher in two steps, then maps it to the three read-only flags
        /// and s_priv_kontelem. First comes the user's relation: ga_til gives Mottaker, saksbeh
        /// gives Saksbehandler, otherwise an approver gives Godkjenner, and a read-only user stays
        /// ReadOnly. Then the status overrides it: GOD gives Approved; ATT gives Allowed, ReadOnly
        /// or AvgiftAllowed; a Godkjenner on any other status gets AvgiftAllowed.
        /// </summary>
        private void SetInvoicePrivilegies()
        {
            s_priv_bilag = "ReadOnly";
            if (s_priv_user != "ReadOnly")
            {
                if (s_ga_til_dette_bilag == s_initialer)
                {
                    s_priv_bilag = "Mottaker";
                    b_isgatil = true;
                }
                else if (s_saksbeh_dette_bilag == s_initialer)
                {
                    s_priv_bilag = "Saksbehandler";
                }
                else if (s_godkjenn == "J")
                {
                    s_priv_bilag = "Godkjenner";
                }
                if (s_status_dette_bilag == "GOD")
                {
                    s_priv_bilag = "Approved";
                }
                else if (s_status_dette_bilag == "ATT")
                {
                    if (cStartData.GetJTParameter("Bilagsoppsett") == "SK" && s_godkjenn == "J")
                    {
                        s_priv_bilag = "Allowed";
                    }
                    else if (s_ga_til == "N" && s_godkjenn == "N")
                    {
                        s_priv_bilag = "ReadOnly";
                    }
                    else
                    {
                        s_priv_bilag = "AvgiftAllowed";
                    }
                }
                else if (s_priv_bilag == "Godkjenner")
                {
                    s_priv_bilag = "AvgiftAllowed";
                }

            }
            // Approved survives only when CustomerID has one specific value, the user is an
            // approver and the user is the voucher's ga_til or saksbeh. It then locks all three
            // fields but hands Approved to the elements. Every other Approved voucher becomes
            // ReadOnly.
            if (s_priv_bilag == "Approved")
            {
                if (cStartData.CustomerID == "2001" && s_godkjenn == "J")
                {
                    if (s_ga_til_dette_bilag == s_initialer || s_saksbeh_dette_bilag == s_initialer)
                    {
                        b_bilag_ro = true;
                        b_ga_til_ro = true;
                        b_saksbeh_ro = true;
                        s_priv_kontelem = "Approved";
                    }
                    else
                    {
                        s_priv_bilag = "ReadOnly";
                    }
                }
                else
                {
                    s_priv_bilag = "ReadOnly";
                }
            }
            // Example: a user whose initials are the ga_til of a REG voucher gets Mottaker, so all
            // three flags open and the elements are Allowed.
            if (s_priv_bilag == "ReadOnly")
            {
                b_bilag_ro = true;
                b_ga_til_ro = true;
                b_saksbeh_ro = true;
                s_priv_kontelem = "ReadOnly";
            }
            else if (s_priv_bilag == "AvgiftAllowed")
            {
                b_bilag_ro = false;
                b_ga_til_ro = true;
                b_saksbeh_ro = true;
                s_priv_kontelem = "AvgiftAllowed";
            }
            else if (s_priv_bilag == "Mottaker")
            {
                b_bilag_ro = false;
                b_ga_til_ro = false;
                b_saksbeh_ro = false;
                s_priv_kontelem = "Allowed";
            }
            else if (s_priv_bilag == "Saksbehandler")
            {
                b_bilag_ro = false;
                b_ga_til_ro = true;
                b_saksbeh_ro = false;
                s_priv_kontelem = "Allowed";
            }
            else if (s_priv_bilag == "Allowed")
            {
                b_bilag_ro = false;
                b_ga_til_ro = true;
                b_saksbeh_ro = true;
                s_priv_kontelem = "Allowed";
            }

            // These status rules run after the role mapping and can open the ga_til field even for
            // a ReadOnly role. Outside SK this happens on REG when the user's ga_til flag is J; in
            // SK it happens on any status but GOD and ATT when the user's ga_til or godkjenn flag
            // is J. Outside SK, GOD and ATT lock both person fields.
            if (cStartData.GetJTParameter("Bilagsoppsett") != "SK")
            {
                if (s_status_dette_bilag == "GOD")
                {
                    b_ga_til_ro = true;
                    b_saksbeh_ro = true;
                }
                else if (s_status_dette_bilag == "ATT")
                {
                    b_ga_til_ro = true;
                    b_saksbeh_ro = true;
                }
                else if (s_status_dette_bilag == "REG")
                {
                    if (s_ga_til == "J")
                    {
                        b_ga_til_ro = false;
                    }
                }
            }
            else
            {
                if (s_status_dette_bilag != "GOD" && s_status_dette_bilag != "ATT")
                {
                    if (s_ga_til == "J" || s_godkjenn == "J")
                    {
                        b_ga_til_ro = false;
                    }
                }
            }

        }

        /// <summary>
        /// Loads the header for the given id and, if it is found, the elements and copies, then
        /// derives the rights. sobjectid is set before the id is checked, so a non-numeric id
        /// leaves it set while SqlNumber's FormatException is only shown as a message. When no
        /// header row is found the rights are not recomputed.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            string s_err = "OK";
            try
            {
                sobjectid = s_nodecode;
                b_invoiceApproved = false;
                // The id is formatted once and reused in all three selects.
                string s_id = SqlNumber(s_nodecode);
                string s_sql = InvoiceSelect + " where objectid = " + s_id;

                s_err = activeconn.GetDataSet(ds_object, "t155konteringsbilag", s_sql);
                if (s_err != "OK")
                {
                    throw new DatabaseException(s_err);
                }
                if (ds_object.Tables["t155konteringsbilag"].Rows.Count > 0)
                {
                    sobjvariant = "STD";

                    s_sql = oRelTables.Select_t156konteringselement + " where objectid = " + s_id;
                    // Users whose ga_til and godkjenn flags are both N do not load elements whose
                    // arts_kode is marked hidden. The static flags must already be loaded, which
                    // both constructors do before calling GetData.
                    if(s_ga_til == "N" && s_godkjenn == "N")
                    {
                        s_sql += " and arts_kode not in (select kode from t151artskode where skjult_kode = 'J')";
                    }
                    s_err = activeconn.GetDataSet(ds_object, "t156konteringselement", s_sql);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    s_err = activeconn.GetDataSet(ds_object, "t183bilag_kopi", oRelTables.Select_t183bilag_kopi + " where objectid = " + s_id);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    UpdateInvoicePrivilegies();
                    // A cost voucher without elements gets one empty element row, so code that
                    // reads element Rows[0], such as TransferredCostPlaced, has a row to read.
                    if (ds_object.Tables["t155konteringsbilag"].Rows[0]["kategori"].ToString().IndexOf("KOSTNAD") > -1 && ds_object.Tables["t156konteringselement"].Rows.Count == 0)
                    {
                        invoiceelementrow = invoiceelementtable.NewRow();
                        ds_object.Tables["t156konteringselement"].Rows.Add(invoiceelementrow);
                    }
                }
                s_objecttablename = "t155konteringsbilag";
            }
            catch (DatabaseException DE)
            {
                cUserMessage.ShowMessage(DE.DatabaseMessage);
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }
        }

        /// <summary>
        /// Copies ga_til, saksbeh, kategori and status from the first header row into the
        /// per-voucher fields and recomputes the rights. The header row must exist and must not be
        /// deleted.
        /// </summary>
        private void UpdateInvoicePrivilegies()
        {
            s_ga_til_dette_bilag = ds_object.Tables["t155konteringsbilag"].Rows[0]["person_k_ga_til"].ToString();
            s_saksbeh_dette_bilag = ds_object.Tables["t155konteringsbilag"].Rows[0]["person_k_saksbeh"].ToString();
            s_invoice_category = ds_object.Tables["t155konteringsbilag"].Rows[0]["kategori"].ToString();
            s_status_dette_bilag = ds_object.Tables["t155konteringsbilag"].Rows[0]["status"].ToString();
            SetInvoicePrivilegies();
        }

        /// <summary>
        /// Marks every row in every table as deleted without touching the database; Save's delete
        /// pass writes the change. Rows are walked from the end because deleting an added row
        /// removes it from the collection, which would shift the later indexes. It returns OK in
        /// every case; errors are only shown.
        /// </summary>
        public override string DeleteData()
        {
            string s_err = "OK";
            try
            {
                foreach (DataTable dtable in ds_object.Tables)
                {
                    for (int i = dtable.Rows.Count - 1; i >= 0; i--)
                    {
                        dtable.Rows[i].Delete();
                    }
                }
            }
            catch (DatabaseException DE)
            {
                cUserMessage.ShowMessage(DE.DatabaseMessage);
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }
            return s_err;
        }

        /// <summary>
        /// Returns the voucher number for an object id. It returns empty text when the id is not a
        /// number, the query fails or GetText reports NOTVALID, and failures are also shown as
        /// messages.
        /// </summary>
        public static string GetInvoiceID(DatabaseHandler conn,string s_invobj)
        {
            string s_err = "OK";
            string s_return = "";
            
            try
            {
                s_err = conn.GetText("select bilagsnummer from t155konteringsbilag where objectid = " + SqlNumber(s_invobj), ref s_return);
                if (s_err != "OK")
                {
                    throw new DatabaseException(s_err);
                }
                if (s_return == "NOTVALID")
                {
                    s_return = "";
                }
            }
            catch (DatabaseException DE)
            {
                s_return = "";
                cUserMessage.ShowMessage(DE.DatabaseMessage);
            }
            catch(Exception E)
            {
                s_return = "";
                cUserMessage.ShowMessage(E.Message);
            }
            return s_return;
        }

        /// <summary>
        /// Loads the current user's flags and identity once per process; the query runs only while
        /// s_ga_til is null or empty. Columns are read by position, so the select order must stay
        /// four flags, then person_k, firma_k and att_kode. An unknown user gets all flags N, role
        /// ReadOnly and a where clause that matches nothing, and because s_ga_til is then N the
        /// lookup is not tried again.
        /// </summary>
        public static void GetUserPrivilegies(DatabaseHandler conn)
        {
            string s_err = "OK";
            try
            {
                if (s_ga_til == null || (s_ga_til != null && s_ga_til.Length == 0))
                {

                    DataSet dsPerson = new DataSet();
                    s_err = conn.GetDataSet(dsPerson, "t146person", "select " +
                        isyDBC.isyNvl("mottaker", "'N'") + ", " +
                        isyDBC.isyNvl("saksbeh", "'N'") + ", " +
                        isyDBC.isyNvl("kopi_til", "'N'") + ", " +
                        isyDBC.isyNvl("godkjenn", "'N'") + ", "+
                        "person_k, firma_k, att_kode from t146person where brukerid = '" +
                        SqlQuote(cStartData.JTUser) + "'");
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }

                    if (dsPerson.Tables["t146person"].Rows.Count == 0)
                    {
                        s_ga_til = "N";
                        s_saksbeh = "N";
                        s_kopi_til = "N";
                        s_godkjenn = "N";

                        s_initialer = "";
                        s_firm = "";
                        s_att_kode = "";
                        s_priv_user = "ReadOnly";
                        s_userwhere = " 1 = 2";
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTREGPERSON"));
                    }

                    s_ga_til = dsPerson.Tables["t146person"].Rows[0][0].ToString();
                    s_saksbeh = dsPerson.Tables["t146person"].Rows[0][1].ToString();
                    s_kopi_til = dsPerson.Tables["t146person"].Rows[0][2].ToString();
                    s_godkjenn = dsPerson.Tables["t146person"].Rows[0][3].ToString();

                    s_initialer = dsPerson.Tables["t146person"].Rows[0][4].ToString();
                    s_firm = dsPerson.Tables["t146person"].Rows[0][5].ToString();
                    s_att_kode = dsPerson.Tables["t146person"].Rows[0][6].ToString();
                    // The first match wins. For example, ga_til J with godkjenn J gives
                    // Godkjenner, since Mottaker needs godkjenn N, and saksbeh J with kopi_til J
                    // and the rest N gives Saksbehandler. Flag values other than J and N can leave
                    // s_priv_user unset.
                    if(s_ga_til == "N" && s_saksbeh              == "N" && s_kopi_til == "N" && s_godkjenn == "N")
                    {
                        s_priv_user = "ReadOnly";
                    }
                    else if (s_ga_til == "N" && s_saksbeh == "N" && s_kopi_til == "J" && s_godkjenn == "N")
                    {
                        s_priv_user = "Kopi";
                    }
                    else if (s_ga_til == "N" && s_saksbeh == "J" && s_godkjenn == "N")
                    {
                        s_priv_user = "Saksbehandler";
                    }
                    else if (s_ga_til == "J" && s_godkjenn == "N")
                    {
                        s_priv_user = "Mottaker";
                    }
                    else if (s_godkjenn == "J")
                    {
                        s_priv_user = "Godkjenner";
                    }
                    // Limits vouchers to those where the user, together with the user's company,
                    // is ga_til or saksbeh, or is listed as a copy recipient.
                    s_userwhere = " ((PERSON_K_GA_TIL = '" + SqlQuote(s_initialer) + "' AND FIRMA_K_GA_TIL = '" + SqlQuote(s_firm) + "') OR (PERSON_K_SAKSBEH = '" + SqlQuote(s_initialer) + "' AND FIRMA_K_SAKSBEH = '" + SqlQuote(s_firm) + "') OR (objectid in (select objectid from t183bilag_kopi  where person_k = '" + SqlQuote(s_initialer) + "' and firma_k = '" + SqlQuote(s_firm) + "')))";



                }
            }
            catch (DatabaseException DE)
            {
                cUserMessage.ShowMessage(DE.DatabaseMessage);
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }
        }

        /// <summary>
        /// Returns the visibility filter for searches: either the user's own vouchers, or 1 = 1 for
        /// all. In SK only approvers see all; in other setups everyone sees all unless both the
        /// ga_til and godkjenn flags are N.
        /// </summary>
        public static string MyInvoicesPrivWhere(DatabaseHandler conn)
        {

            GetUserPrivilegies(conn);
            string s_where = "";
            if (cStartData.GetJTParameter("Bilagsoppsett") == "SK")
            {

                if (s_godkjenn == "N")
                {
                    s_where = s_userwhere;
                }
                else
                {
                    s_where = "1 = 1";
                }

            }
            else if (s_ga_til == "N" && s_godkjenn == "N")
            {
                s_where = s_userwhere;
            }
            else
            {
                s_where = "1 = 1";
            }

            return s_where;
        }

        /// <summary>
        /// Returns the filter for the user's own list. In SK, a user with none of the ga_til,
        /// saksbeh and kopi_til flags gets 1 = 2, which matches nothing; in other setups that user
        /// gets own vouchers restricted to status BEH or ATT.
        /// </summary>
        public static string MyInvoicesWhere(DatabaseHandler conn)
        {
            GetUserPrivilegies(conn);
            string s_where = "";
            if (cStartData.GetJTParameter("Bilagsoppsett") == "SK")
            {
                s_where = s_userwhere;
                if (s_ga_til == "N" && s_saksbeh == "N" && s_kopi_til == "N")
                {
                    s_where = "1 = 2";
                }

            }
            else
            {
                s_where = s_userwhere;
                if (s_ga_til == "N" && s_saksbeh == "N" && s_kopi_til == "N")
                {
                    s_where = " status in ('BEH','ATT') and " + s_where;
                }
            }

            return s_where;
        }

        /// <summary>
        /// Finds the voucher holding the element that points at the given order line. It returns
        /// that voucher's objectid when b_obj is true, else its bilagsnummer, taken from the first
        /// matching row. Empty inputs return empty text without a query, and a non-numeric index is
        /// shown as an error and gives empty text.
        /// </summary>
        public static string GetInvoiceForOrder(DatabaseHandler conn, string s_bestref_k, string s_indeks, bool b_obj)
        {
            string s_err = "OK";
            string s_return = "";
            try
            {
                if (s_bestref_k.Length > 0 && s_indeks.Length > 0)
                {

                    DataSet ds_elem = new DataSet();
                    s_err = conn.GetDataSet(ds_elem, "t156konteringselement", "select b.objectid, b.bilagsnummer from t155konteringsbilag b, t156konteringselement bl where b.objectid = bl.objectid and bl.bestref_k = '" + SqlQuote(s_bestref_k) + "' and bl.bestref_k_indeks = " + SqlNumber(s_indeks));
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    if (ds_elem.Tables[0].Rows.Count > 0)
                    {
                        if (b_obj)
                        {
                            s_return = ds_elem.Tables[0].Rows[0][0].ToString();
                        }
                        else
                        {
                            s_return = ds_elem.Tables[0].Rows[0][1].ToString();
                        }
                    }
                }
            }
            catch (DatabaseException DE)
            {
                cUserMessage.ShowMessage(DE.DatabaseMessage);
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }
            return s_return;
        }

        /// <summary>
        /// Parses the INVSTATUS message text. The first seven characters are skipped, and the rest
        /// is split at the first comma into a code list and a text list, both separated by
        /// semicolons and walked in step. With A;B;C,Ta;Tb;Tc after the skipped part, B returns Tb.
        /// The last entry has no semicolon, so the loop never compares it, and any code not matched
        /// earlier, C or an unknown one, returns Tc. Any exception returns the status code itself.
        /// </summary>
        private static string GetStatusText(string s_status)
        {
            string s_return = "";
            try
            {
                string s_alltext = cJTApplicationText.GetUserMessage("INVSTATUS");
                
                bool b_found = false;

                string s_t0 = s_alltext.Substring(7);
                string s_t1 = s_alltext.Substring(7);

                int i_1 = s_t0.IndexOf(",");
                if (i_1 > -1)
                {
                    s_t1 = s_t0.Substring(i_1 + 1);
                    s_t0 = s_t0.Substring(0, i_1);
                }

                int i_stat = s_t0.IndexOf(";");
                int i_text = s_t1.IndexOf(";");

                while (i_stat > -1 && !b_found)
                {
                    if (s_t0.Substring(0, i_stat) == s_status)
                    {
                        b_found = true;
                        s_return = s_t1.Substring(0, i_text);
                    }
                    s_t0 = s_t0.Substring(i_stat + 1);
                    s_t1 = s_t1.Substring(i_text + 1);
                    i_stat = s_t0.IndexOf(";");
                    i_text = s_t1.IndexOf(";");
                }
                if (!b_found && s_t0.Length > 0)
                {
                    if (s_t1.Length > 0)
                    {
                        s_return = s_t1;
                    }
                    else
                    {
                        s_return = s_t0;
                    }
                }
            }
            catch
            {
                s_return = s_status;
            }
            return s_return;

        }

        /// <summary>
        /// Lists a voucher's copy recipients as person_k when s_returntype is INITIALS and as
        /// person_t for any other value. Rows AB and CD build ", AB, CD", and cutting the first two
        /// characters gives "AB, CD".
        /// </summary>
        public static string BilagKopiTil(DatabaseHandler conn, string s_objid, string s_returntype)
        {
            string s_err = "OK";
            string s_return = "";
            try
            {
                DataSet ds_kopi_til = new DataSet();
                string s_sql = "";
                if (s_returntype == "INITIALS")
                {
                    s_sql = "select p.person_k from t146person p, t183bilag_kopi k where p.person_k = k.person_k and p.firma_k = k.firma_k and k.objectid = " + SqlNumber(s_objid);
                }
                else
                {
                    s_sql = "select p.person_t from t146person p, t183bilag_kopi k where p.person_k = k.person_k and p.firma_k = k.firma_k and k.objectid = " + SqlNumber(s_objid);
                }

                s_err = conn.GetDataSet(ds_kopi_til, "t183bilag_kopi", s_sql);
                if (s_err != "OK")
                {
                    throw new DatabaseException(s_err);
                }
                if (ds_kopi_til.Tables["t183bilag_kopi"] != null && ds_kopi_til.Tables["t183bilag_kopi"].Rows.Count > 0)
                {
                    foreach (DataRow drow in ds_kopi_til.Tables["t183bilag_kopi"].Rows)
                    {
                        s_return += ", " + drow[0].ToString(); 
                    }
                    if (s_return.Length > 0)
                    {
                        s_return = s_return.Substring(2);
                    }
                }
            }
            catch (DatabaseException DE)
            {
                cUserMessage.ShowMessage(DE.DatabaseMessage);
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }
            return s_return;
        }


        /// <summary>
        /// Works like GetInvoiceForOrder but returns the voucher's status as display text through
        /// GetStatusText.
        /// </summary>
        public static string GetInvoiceStatusForOrder(DatabaseHandler conn, string s_bestref_k, string s_indeks)
        {
            string s_err = "OK";
            string s_return = "";
            try
            {
                if (s_bestref_k.Length > 0 && s_indeks.Length > 0)
                {

                    DataSet ds_elem = new DataSet();
                    s_err = conn.GetDataSet(ds_elem, "t156konteringselement", "select b.status from t155konteringsbilag b, t156konteringselement bl where b.objectid = bl.objectid and bl.bestref_k = '" + SqlQuote(s_bestref_k) + "' and bl.bestref_k_indeks = " + SqlNumber(s_indeks));
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    if (ds_elem.Tables[0].Rows.Count > 0)
                    {
                        s_return = GetStatusText(ds_elem.Tables[0].Rows[0][0].ToString());
                    }
                }
            }
            catch (DatabaseException DE)
            {
                cUserMessage.ShowMessage(DE.DatabaseMessage);
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }
            return s_return;
        }

        /// <summary>
        /// Sets up configuration, empty tables and the user's flags without loading a voucher;
        /// NewObject then adds the rows.
        /// </summary>
        public cInvoice(DatabaseHandler conn)
        {
            activeconn = conn;
            sobjcategory = "BILAG";
            i_objectlevel = 1;
            GetObjectConfig("BILAG", 1);
            CreateDataSet();
            GetUserPrivilegies(activeconn);
        }

        /// <summary>
        /// The user's flags are loaded before GetData because its element filter and rights use
        /// them. GetData catches its own errors, so this catch serves the steps before it. A
        /// NotValidEvent message disposes silently; any other message is shown first.
        /// </summary>
        public cInvoice(DatabaseHandler conn, string s_objectid)
        {
            try
            {
                b_invoiceApproved = false;
                sobjcategory = "BILAG";
                i_objectlevel = 1;
                activeconn = conn;

                CreateDataSet();
                GetObjectConfig(sobjcategory, i_objectlevel);
                GetUserPrivilegies(activeconn);

                GetData(s_objectid);
            }
            catch(Exception E)
            {
                if (E.Message == "NotValidEvent")
                {
                    Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(E.Message);
                    Dispose();
                }
            }
        }

        /// <summary>
        /// Selects the voucher columns plus three fixed search columns added by rewriting the from
        /// clause: searchtype and searchkategori as BILAG, and searchdato from bilagsdato. The
        /// built search filter and the user's visibility filter are both added with AND. Only
        /// database errors are caught here; others reach the caller.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list, string s_type)
        {
            string s_err = "OK";
            try
            {
                string s_where = cObject.BuildAdvancedSearchWhere(qry_list, s_type, "BILAG");
                string s_sql = cFunctions.AddWhereAnd( ("select " + cInvoice.InvoiceFields + " from t155konteringsbilag").Replace("from t155konteringsbilag",", 'BILAG' as searchtype, bilagsdato as searchdato, 'BILAG' as searchkategori from t155konteringsbilag"), s_where);
                s_sql = cFunctions.AddWhereAnd(s_sql, cInvoice.MyInvoicesPrivWhere(conn));
                s_err = conn.GetDataSet(ds, "t155konteringsbilag", s_sql);
                if (s_err != "OK")
                {
                    throw new DatabaseException(s_err);
                }
            }
            catch (DatabaseException DE)
            {
                s_err = DE.DatabaseMessage;
            }
            return s_err;
        }

        /// <summary>
        /// Builds the same query shape as AdvancedSearch. An empty search value or an empty built
        /// filter runs no query and returns OK with ds unchanged. A database error is shown and its
        /// text is returned.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry, string s_type)
        {
            string s_err = "OK";
            try
            {
                if (s_value.Length > 0)
                {

                    string s_where = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "BILAG");
                    if (s_where.Length > 0)
                    {
                        string s_sql = cFunctions.AddWhereAnd(("select " + cInvoice.InvoiceFields + " from t155konteringsbilag").Replace("from t155konteringsbilag", ", 'BILAG' as searchtype, bilagsdato as searchdato, 'BILAG' as searchkategori from t155konteringsbilag"), s_where);
                        s_sql = cFunctions.AddWhereAnd(s_sql, cInvoice.MyInvoicesPrivWhere(conn));
                        s_err = conn.GetDataSet(ds, "t155konteringsbilag", s_sql);
                        if (s_err != "OK")
                        {
                            throw new DatabaseException(s_err);
                        }

                    }
                }

            }
            catch (DatabaseException DE)
            {
                cUserMessage.ShowMessage(DE.DatabaseMessage);
            }
            return s_err;
        }

        /// <summary>
        /// Status-change variant of the check below.
        /// </summary>
        public bool TransferredCostPlaced()
        {
            return TransferredCostPlaced("StatusChange");
        }
        /// <summary>
        /// Checks only the first element row and throws on the first missing field, with a prefix
        /// chosen by s_mode; whenever it returns at all, it returns true. It needs an element row
        /// to exist, which NewObject and GetData add for cost vouchers.
        /// </summary>
        public bool TransferredCostPlaced(string s_mode)
        {
            string s_code;
            if (s_mode == "Save")
            {
                s_code = cJTApplicationText.GetUserMessage("CANNOTSAVEINV");
            }
            else
            {
                s_code = cJTApplicationText.GetUserMessage("CANNOTCHGSTATUS");

            }
            bool b_ok = true;
            DataRow drElem = ds_object.Tables["t156konteringselement"].Rows[0];
            DataRow drInv = ds_object.Tables["t155konteringsbilag"].Rows[0];
            if (drElem["netto_belop"].ToString().Length == 0)
            {
                throw new Exception(s_code + " " + cJTApplicationText.GetUserMessage("NOAMOUNT2"));

            }
            if (drElem["jobt_objectid"].ToString().Length == 0)
            {
                throw new Exception(s_code + " " + cJTApplicationText.GetUserMessage("NOJOBTOBJ") + " " + s_code);
            }
            if (drElem["aktivitets_kode"].ToString().Length == 0)
            {
                throw new Exception(s_code + " " + cJTApplicationText.GetUserMessage("NOACC") + " " + s_code);
            }
            if (drElem["objekt_kode"].ToString().Length == 0)
            {
                throw new Exception(s_code + " " + cJTApplicationText.GetUserMessage("NOCOSTPL") + " " + s_code);
            }
            if (drElem["person_k"].ToString().Length == 0)
            {
                throw new Exception(s_code + " " + cJTApplicationText.GetUserMessage("NOPERSON") + " " + s_code);
            }
            if (drElem["oko_aar"].ToString().Length == 0)
            {
                throw new Exception(s_code + " Budsjett år ikke angitt! " + s_code );
            }
             if (drElem["oko_periode"].ToString().Length == 0)
            {
                throw new Exception(s_code + " Budsjettperiode ikke angitt! " + s_code );
            }
             

            return b_ok;
        }

        /// <summary>
        /// Under "MIBEDEX", an approved voucher is sent out and the returned file name is stored.
        /// After that, every linked order line is marked "FAKT" in all setups. The result of that
        /// marking is not checked here.
        /// </summary>
        private string TransferInvoiceElements(DataTable dt_det, DataTable dt_elem)
        {
            string s_err = "OK";
            try
            {
                int i_objid = cFunctions.ObjectIdToInt(dt_det.Rows[0]["objectid"]);
                string s_bilagsnr = dt_det.Rows[0]["bilagsnummer"].ToString();
                string s_status = dt_det.Rows[0]["status"].ToString();
                // The dates go through ToString and Convert.ToDateTime, so an empty bilagsdato or
                // forfallsdato throws FormatException and its message is returned in every setup,
                // before the setup test.
                DateTime dt_bilagsdato = Convert.ToDateTime(dt_det.Rows[0]["bilagsdato"].ToString());
                DateTime dt_forfallsdato = Convert.ToDateTime(dt_det.Rows[0]["forfallsdato"].ToString());
                string s_lev_k = dt_det.Rows[0]["lev_k"].ToString();

                if (s_status == "GOD" && cStartData.GetJTParameter("Bilagsoppsett") == "MIBEDEX")
                {
                    string s_filnavn = "";
                    // The send receives the id, number, both dates and lev_k; its error text ends
                    // the transfer before any order line is updated.
                    s_err = cIntegrationVisma.sendInnvoice(i_objid, s_bilagsnr, dt_bilagsdato, dt_forfallsdato, s_lev_k, activeconn, out s_filnavn);
                    if (s_err != "OK")
                    {
                        throw new Exception(s_err);
                    }

                    // filnavn is set only when a name came back, and Save skips this method for a
                    // voucher whose filnavn is filled.
                    if (s_filnavn.Length > 0)
                    {
                        dt_det.Rows[0]["filnavn"] = s_filnavn;
                        dt_det.Rows[0].EndEdit();
                    }
                }
                
                UpdateRelatedOrders(dt_elem, "FAKT");
            }
            catch (DatabaseException DE)
            {
                s_err = DE.DatabaseMessage;
            }
            catch (Exception E)
            {
                s_err = E.Message;
            }
            return s_err;
        }

        /// <summary>
        /// For each element with both an order reference and an index, passes its belop (0 when
        /// empty), NOK and the given status to UpdateOrderLineStatus. It stops at the first error
        /// and returns that error's text.
        /// </summary>
        private string UpdateRelatedOrders(DataTable dt_elem, string s_status)
        {
            string s_err = "OK";
            try
            {
                foreach (DataRow dr_elem in dt_elem.Rows)
                {
                    string s_bestref_k = dr_elem["bestref_k"].ToString();
                    string s_indeks = dr_elem["bestref_k_indeks"].ToString();
                    string s_ok = "NOK";
                    double d_amount = 0;
                    if (dr_elem["belop"].ToString().Length > 0)
                    {
                        d_amount = Convert.ToDouble(dr_elem["belop"]);
                    }
                    if (s_bestref_k.Length > 0 && s_indeks.Length > 0)
                    {
                        s_err = cOrder.UpdateOrderLineStatus(activeconn, s_bestref_k, s_indeks, d_amount, s_ok, s_status);
                        if (s_err != "OK")
                        {
                            throw new DatabaseException(s_err);
                        }

                    }
                }
            }
            catch (DatabaseException DE)
            {
                s_err = DE.DatabaseMessage;
            }
            catch (Exception E)
            {
                s_err = E.Message;
            }
            return s_err;
        }

        /// <summary>
        /// Sets each order line collected in al_deletednodes to DELETE with amount 0, stopping at
        /// the first error.
        /// </summary>
        private string UpdateDeletedRelatedOrders()
        {
            string s_err = "OK";
            try
            {
                if (al_deletednodes != null && al_deletednodes.Count > 0)
                {
                    for (int i = 0; i < al_deletednodes.Count; i++)
                    {
                        deletedlines dl = (deletedlines)al_deletednodes[i];
                        s_err = cOrder.UpdateOrderLineStatus(activeconn, dl.bestref_k, dl.indeks, 0, "", "DELETE");
                        if (s_err != "OK")
                        {
                            throw new DatabaseException(s_err);
                        }
                    }
                }
            }
            catch (DatabaseException DE)
            {
                s_err = DE.DatabaseMessage;
            }
            catch (Exception E)
            {
                s_err = E.Message;
            }
            return s_err;
        }

        /// <summary>
        /// Compares the voucher amount with the limit stored as kontref_k on the contract object
        /// named by avtale_objectid; no contract or an empty limit passes. Reaching the limit
        /// counts as exceeding it: a limit of 10000, other vouchers at 8000 and this one at 2000
        /// give 10000 &gt;= 10000. The user then confirms, which stores a warning row on the
        /// contract, or declines, which returns Lagring avbrutt! and stops Save.
        /// </summary>
        private string CheckForContractBreech(DataTable dt_det)
        {
            string s_err = "OK";
            try
            {
                string s_objid = cFunctions.ObjectIdToString(dt_det.Rows[0]["avtale_objectid"]);
                if(s_objid.Length > 0 && s_objid != "0")
                {
                    string s_max = "";
                    s_err = activeconn.GetText("select kontref_k from utstyr where objid = " + s_objid, ref s_max);
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }
                    if (s_max.Length > 0)
                    {
                        int i_max = 0;

                        try
                        {
                            // A limit that is not a whole number, or that overflows int, skips the
                            // check silently. The stored sum leaves this voucher out; its own
                            // amount is added below.
                            i_max = Convert.ToInt32(s_max);

                            string s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("fakturabelop","0") + ")","0") + " from t155konteringsbilag where avtale_objectid = " + s_objid + " and objectid <> " + cFunctions.ObjectIdToString(dt_det.Rows[0]["objectid"]);

                            int i_used = 0;
                            s_err = activeconn.GetInteger(s_sql, ref i_used);
                            if (s_err != "OK")
                            {
                                throw new DatabaseException(s_err);
                            }
                            if (Convert.ToDouble(dt_det.Rows[0]["fakturabelop"].ToString()) + i_used >= i_max)
                            {
                                if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("MAXEXCEEDEDSTILLSAVEINVOICE"), cStartData.JTAppMainName).ToLower() == "yes")
                                {
                                    // The warning row is linked to the contract through
                                    // parent_objectid and saved on its own, outside the voucher's
                                    // dataset.
                                    DataSet ds_var = new DataSet();
                                    cRelTables oRel = new cRelTables(activeconn);
                                    oRel.t247varsel_DataSet(ref ds_var);
                                    DataTable dt_var = ds_var.Tables[0];
                                    DataRow dr_var = dt_var.NewRow();
                                    dr_var["parent_objectid"] = s_objid;
                                    dr_var["type"] = "E";
                                    dr_var["status"] = "D";
                                    dr_var["navn"] = "Maksbeløp overskredet!";
                                    dr_var["tekst"] = "Summen av kjøp på denne kontrakten har oversteget antydet maksbeløp. Krever oppfølging!";
                                    dt_var.Rows.Add(dr_var);
                                    s_err = oRel.Save_t247varsel_insert(ref ds_var);
                                    if (s_err != "OK")
                                    {
                                        throw new DatabaseException(s_err);
                                    }
                                }
                                else
                                {
                                    throw new Exception("Lagring avbrutt!");
                                }
                            }

                        }
                        catch (FormatException)
                        {

                        }
                        catch (OverflowException)
                        {

                        }

                    }
                }
            }
            catch (DatabaseException DE)
            {
                s_err = DE.DatabaseMessage;
            }
            catch (Exception E)
            {
                s_err = E.Message;
            }
            return s_err;
        }

        /// <summary>
        /// Outside SK, requires forfallsdato, and requires every element to carry the period
        /// FindOkoPeriod gives for that date, the date's year and an objekt_kode; the first
        /// mismatch stops the check. The SK setup returns true with no checks. A failure is shown
        /// and gives false.
        /// </summary>
        public bool CheckReadyForAttest()
        {
            bool b_ok = false;
            try
            {
                if (cStartData.GetJTParameter("Bilagsoppsett") != "SK")
                {
                    DataTable dt_inv = ds_object.Tables["t155konteringsbilag"];
                    if (dt_inv.Rows[0]["forfallsdato"].ToString().Length == 0)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("CANNOTAPPROVEINV_INVDATE"));
                    }
                    DateTime dt_fd = Convert.ToDateTime(dt_inv.Rows[0]["forfallsdato"]);

                    int i_per = cFunctions.FindOkoPeriod(dt_fd);
                    int i_aar = dt_fd.Year;

                    foreach (DataRow dr in ds_object.Tables["t156konteringselement"].Rows)
                    {
                        if (dr["oko_periode"].ToString() != i_per.ToString())
                        {
                            throw new Exception(cJTApplicationText.GetUserMessage("NOTVALIDCURRDATE"));
                        }
                        if (dr["oko_aar"].ToString() != i_aar.ToString())
                        {
                            throw new Exception(cJTApplicationText.GetUserMessage("NOTVALIDCURRDATE"));

                        }
                        if (dr["objekt_kode"].ToString().Length == 0)
                        {
                            throw new Exception(cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOCOSTPL"));
                        }
                    }
                }
                b_ok = true;
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }
            return b_ok;
        }

        /// <summary>
        /// Requires bilagsdato and then forfallsdato on the first header row; a failure is shown
        /// and gives false.
        /// </summary>
        public bool CheckReadyForApprove()
        {
            bool b_ok = false;
            try
            {
                DataTable dt_inv = ds_object.Tables["t155konteringsbilag"];
                if (dt_inv.Rows[0]["bilagsdato"].ToString().Length == 0)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("CANNOTAPPROVEINV_INVDATE"));
                }
                if (dt_inv.Rows[0]["forfallsdato"].ToString().Length == 0)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("CANNOTAPPROVEINV_DUEDATE"));
                }
                b_ok = true;
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }
            return b_ok;
        }

        /// <summary>
        /// Holds the original order reference and index of a deleted element; Save stores it boxed
        /// in al_deletednodes.
        /// </summary>
        struct deletedlines
        {
            public string bestref_k;
            public string indeks;
        }
    }
}
