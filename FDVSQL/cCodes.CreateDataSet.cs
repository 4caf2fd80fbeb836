/*
 * Builds and fills the DataSet behind a code-list category, and appends blank rows to single
 * tables of it. CreateDataSet maps s_category to one or more table loader methods, links paired
 * tables with a named DataRelation and turns off constraint checking; other KODE_ categories go to
 * a generic codetable loader. Each InsertNewRow method first creates its table when the DataSet
 * lacks it, then appends a new row, and reports errors as a returned message instead of throwing.
 * RefreshDataset clears and reloads the tables of two categories through activeconn and shows any
 * failure to the user. It relies on ds_object, and for KODE_PERS on oRelTables, having been set by
 * CreateDataSet.
 */
using System;
using FDVLib;
using CommonLibraries.DatabaseManager;
using System.Data;

namespace FDVSQL
{
    public partial class cCodes : cObject
    {
        #region METHODS

        // Begin t172nedetidkost
        public string InsertNewRow_t172nedetidkost(ref DataSet ds)
        {
            // The result stays "OK" unless an exception is caught, in which case the database or
            // exception message text is returned, so callers must compare the result against "OK".
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t172nedetidkost"] == null)
                    t172nedetidkost_DataSet(ref ds);
                // NewRow only builds a detached row with the table's schema; the row becomes part
                // of the table when Rows.Add runs below.
                DataRow oRow = ds.Tables["t172nedetidkost"].NewRow();
                // Unlike the other InsertNewRow methods, this one fills all ten key columns k1 to
                // k10 with "%" before the row is added.
                oRow["k1"] = "%"; oRow["k2"] = "%"; oRow["k3"] = "%"; oRow["k4"] = "%";
                oRow["k5"] = "%"; oRow["k6"] = "%"; oRow["k7"] = "%"; oRow["k8"] = "%";
                oRow["k9"] = "%"; oRow["k10"] = "%"; 
                // Any exception raised while adding, such as a constraint violation, is caught
                // below and returned as text rather than rethrown.
                ds.Tables["t172nedetidkost"].Rows.Add(oRow);
            }
            catch (DatabaseException d)
            {
                // DatabaseException is caught before the general Exception so that its
                // DatabaseMessage, not the generic Message, is what the caller receives.
                s_Message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }
        // End t172nedetidkost

        // Begin t32lagrings_kode
        public string InsertNewRow_t32lagrings_kode(ref DataSet ds)
        {
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t32lagrings_kode"] == null)
                    t32lagrings_kode_DataSet(ref ds);
                // The loader above runs only when the table is missing, so an existing
                // t32lagrings_kode table with its rows is kept and only gets one more row.
                DataRow oRow = ds.Tables["t32lagrings_kode"].NewRow();
                
                // No columns are set here, so the new row holds only the column defaults defined
                // when the table was built.
                ds.Tables["t32lagrings_kode"].Rows.Add(oRow);
            }
            catch (DatabaseException d)
            {
                s_Message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }
        // End t32lagrings_kode

        // Begin t63vedl_holds_kode
        public string InsertNewRow_t63vedl_holds_kode(ref DataSet ds)
        {
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t63vedl_holds_kode"] == null)
                    t63vedl_holds_kode_DataSet(ref ds);
                // Same create-if-missing, then add-empty-row pattern as above, for
                // t63vedl_holds_kode.
                DataRow oRow = ds.Tables["t63vedl_holds_kode"].NewRow();
                
                ds.Tables["t63vedl_holds_kode"].Rows.Add(oRow);
            }
            catch (DatabaseException d)
            {
                s_Message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }
        // End t63vedl_holds_kode

        // Begin t18instans
        public string InsertNewRow_t18instans(ref DataSet ds)
        {
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t18instans"] == null)
                    t18instans_DataSet(ref ds);
                // The row is added with column defaults only; the caller has to fill in the
                // t18instans fields afterwards.
                DataRow oRow = ds.Tables["t18instans"].NewRow();
               
                ds.Tables["t18instans"].Rows.Add(oRow);
            }
            catch (DatabaseException d)
            {
                s_Message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }
        // End t18instans

        // Begin t228arbeidsordre
        private string InsertNewRow_t228arbeidsordre(ref DataSet ds)
        {
            // Private, so only code inside cCodes can call it; otherwise it follows the same
            // pattern as the public InsertNewRow methods.
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t228arbeidsordre"] == null)
                    t228arbeidsordre_DataSet(ref ds);
                DataRow oRow = ds.Tables["t228arbeidsordre"].NewRow();
                
                ds.Tables["t228arbeidsordre"].Rows.Add(oRow);
            }
            catch (DatabaseException d)
            {
                s_Message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }
        // End t228arbeidsordre

        // Begin kobl_arbordr_omr
        public string InsertNewRow_kobl_arbordr_omr(ref DataSet ds)
        {
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["kobl_arbordr_omr"] == null)
                    kobl_arbordr_omr_DataSet(ref ds);
                // The table is looked up by name on every access, so the name used here must match
                // the one kobl_arbordr_omr_DataSet gives the table.
                DataRow oRow = ds.Tables["kobl_arbordr_omr"].NewRow();
                
                ds.Tables["kobl_arbordr_omr"].Rows.Add(oRow);
            }
            catch (DatabaseException d)
            {
                s_Message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }
        // End kobl_arbordr_omr

        // Begin t149firma
        public string InsertNewRow_t149firma(ref DataSet ds)
        {
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t149firma"] == null)
                    t149firma_DataSet(ref ds);
                // The row is added empty; any error from the loader or from Rows.Add is returned
                // as the message below.
                DataRow oRow = ds.Tables["t149firma"].NewRow();
                
                ds.Tables["t149firma"].Rows.Add(oRow);
            }
            catch (DatabaseException d)
            {
                s_Message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }
        // End t149firma

        protected override void CreateDataSet()
        {
            // Any exception during the build is swallowed and leaves ds_object null, so callers
            // must check ds_object for null after calling this.
            try
            {
                // A fresh DataSet replaces the previous one, so tables and relations built for an
                // earlier category are discarded.
                ds_object = new DataSet();
                // A local copy is used so that the remapping below leaves s_category unchanged; a
                // null s_category throws on StartsWith and ends with ds_object set to null.
                string s_categoryvalue = s_category;
                // Any category that starts with KODE_UTYP, for example "KODE_UTYPD", is mapped to
                // "KODE_UTYPM" and so gets the t77utstyr_type / t136tekn_type layout built below.
                if (s_categoryvalue.StartsWith("KODE_UTYP"))
                    s_categoryvalue = "KODE_UTYPM";

                // Each case loads its tables into ds_object by ref; cases with two tables also add
                // a named relation between them and then disable constraint checking.
                switch (s_categoryvalue)
                {
                    case "KODE_ANSV": /* JOBBKATEGORI */
                        t23jobb_kategori_DataSet(ref this.ds_object);
                        break;


                    case "KODE_SJAKONF": /* Fagdata sja-konf kodetabell */
                        t239sja_konf_DataSet(ref this.ds_object);
                        break;

                    case "KODE_ARSAK": /* ARSAK */
                        t124arsak_DataSet(ref this.ds_object);
                        break;

                    case "KODE_OMS": /* OMSTENDIGHETER */
                        t123omstendighet_DataSet(ref this.ds_object);
                        break;

                    case "KODE_JOBSP": /* JOBBSPESIFIKASJONER */
                        t220jobbspes_kode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_KLASS": /* KLASSIFISERING */
                        t127klassifisering_DataSet(ref this.ds_object);
                        break;

                    case "KODE_LEV": /* Leverand¿rer */
                        t33leverandor_DataSet(ref this.ds_object);
                        break;

                    case "KODE_PERSK": /* PERSONELL KATEGORI */
                        t41personell_kategori_DataSet(ref this.ds_object);
                        break;

                    case "KODE_T268PERSONSIKKERHET":
                        t268personsikkerhet_DataSet(ref this.ds_object);
                        break;

                    case "KODE_PERS": /* PERSONELL */
                        t146person_DataSet(ref this.ds_object);
                        // The course table comes from a cRelTables bound to the active connection;
                        // it is stored in oRelTables because RefreshDataset later reuses its
                        // Select_t227person_kurs query.
                        this.oRelTables = new cRelTables(activeconn);
                        this.oRelTables.t227person_kurs_DataSet(ref this.ds_object);
                        // The relation joins on the composite key (firma_k, person_k); the parent
                        // and child arrays must have the same length and matching column types, or
                        // the DataRelation constructor throws.
                        DataColumn[] pk_t146person = new DataColumn[] { this.ds_object.Tables["t146person"].Columns["firma_k"]
                                                                        , this.ds_object.Tables["t146person"].Columns["person_k"] };
                        DataColumn[] pk_t227person_kurs = new DataColumn[] { this.ds_object.Tables["t227person_kurs"].Columns["firma_k"]
                                                                              , this.ds_object.Tables["t227person_kurs"].Columns["person_k"] };
                        // When this relation is added, the default constructor also creates a
                        // unique constraint on the parent columns and a foreign-key constraint on
                        // the child columns.
                        DataRelation rel_t146t227 = new DataRelation("PERSON_QUAL", pk_t146person, pk_t227person_kurs);
                        this.ds_object.Relations.Add(rel_t146t227);
                        // Turning off constraint checking lets child rows without a matching
                        // parent, or duplicate parent keys, be loaded without an exception.
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_TEMA": /* TEMA */
                        t148tema_DataSet(ref this.ds_object);
                        break;

                    case "KODE_KONTO": /* KONTO */
                        t154aktivitetskode_DataSet(ref this.ds_object);
                        this.oRelTables = new cRelTables(activeconn);
                        // For KODE_KONTO the child table t252person_konto also comes from a new
                        // cRelTables, which replaces any oRelTables built earlier.
                        this.oRelTables.t252person_konto_DataSet(ref this.ds_object);
                        System.Data.DataColumn[] PK = null;
                        System.Data.DataColumn[] FK = null;
                        PK = new DataColumn[] { this.ds_object.Tables["t154aktivitetskode"].Columns["kode"] };
                        // Single-column link: t252person_konto.konto refers to
                        // t154aktivitetskode.kode.
                        FK = new System.Data.DataColumn[] { this.ds_object.Tables["t252person_konto"].Columns["konto"] };
                        System.Data.DataRelation rel4 = new System.Data.DataRelation("KODE_KONTOPERS", PK, FK);
                        this.ds_object.Relations.Add(rel4);
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_OART": /* ARTER */
                        t151artskode_DataSet(ref this.ds_object);
                        t186art_avg_DataSet(ref this.ds_object);
                        DataColumn[] pk_arter = new DataColumn[] { this.ds_object.Tables["t151artskode"].Columns["kode"] };
                        // t186art_avg.art refers to t151artskode.kode, so each row of t151artskode
                        // is a parent of its t186art_avg rows.
                        DataColumn[] fk_avg = new DataColumn[] { this.ds_object.Tables["t186art_avg"].Columns["art"] };
                        DataRelation rel_arter = new DataRelation("KODE_AREL", pk_arter, fk_avg);
                        this.ds_object.Relations.Add(rel_arter);
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_OAVG": /* AVGIFTER */
                        t152avgiftskode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_OOBJ": /* OBJEKTER konto */
                        t153objektkode_DataSet(ref this.ds_object);
                        break;

                    // Loads the same table as KODE_OOBJ; only the category value differs.
                    case "KODE_KOSTN": /* OBJEKTER kostnad */
                        t153objektkode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_OAKT": /* AKTIVITETER */
                        t154aktivitetskode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_PROSJ": /* PROSJEKT */
                        t112dok_prosjekt_DataSet(ref this.ds_object);
                        break;

                    case "KODE_BUD": /* BUDSJETTREVISJON */
                        t245budsjettrevisjon_DataSet(ref this.ds_object);
                        break;

                    case "KODE_AVSKR": /* AVSKRIVNING */
                        t248avskrivning_DataSet(ref this.ds_object);
                        break;

                    case "KODE_RELKODE": /* RELASJONSKODER */
                        t74relasjonskode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_KVITT": /* KvitteringsPunkter */
                        t263kvittpunkter_DataSet(ref this.ds_object);
                        break;
                    case "KODE_KVSKJ": /* KvitteringsSkjemaer */
                        t265kvittskjemaer_DataSet(ref this.ds_object);
                        t263kvittpunkter_DataSet(ref this.ds_object);
                        // t265kvittskjemaer is the parent and t263kvittpunkter the child, linked
                        // on their kategori columns; the relation reuses the name "KODE_KVITT".
                        DataColumn[] pk_t265 = new DataColumn[] { this.ds_object.Tables["t265kvittskjemaer"].Columns["kategori"] };
                        DataColumn[] fk_t263 = new DataColumn[] { this.ds_object.Tables["t263kvittpunkter"].Columns["kategori"] };
                        DataRelation rel_t263 = new DataRelation("KODE_KVITT", pk_t265, fk_t263);
                        this.ds_object.Relations.Add(rel_t263);
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_DOKTYP":
                        t113dok_type_DataSet(ref this.ds_object);
                        break;

                    case "KODE_NEDEKOST":
                        t172nedetidkost_DataSet(ref this.ds_object);
                        break;

                    case "KODE_LAGRING":
                        t32lagrings_kode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_VEDLHOLDSKODE":
                        t63vedl_holds_kode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_INSTANS":
                        t18instans_DataSet(ref this.ds_object);
                        break;

                    case "KODE_UTYPM":
                        // Also reached by every other KODE_UTYP category through the remap at the
                        // top.
                        t77utstyr_type_DataSet(ref this.ds_object);
                        this.oRelTables = new cRelTables(activeconn);
                        this.oRelTables.t136tekn_type_DataSet(ref this.ds_object);
                        // Two-column key (utstyr_k, kategori) on both sides; the order of the
                        // columns must match between parent and child.
                        DataColumn[] utpk = new DataColumn[] { this.ds_object.Tables["t77utstyr_type"].Columns["utstyr_k"],
                                                                this.ds_object.Tables["t77utstyr_type"].Columns["kategori"] 
                                                             };
                        DataColumn[] utfk = new DataColumn[] { this.ds_object.Tables["t136tekn_type"].Columns["utstyr_k"],
                                                                this.ds_object.Tables["t136tekn_type"].Columns["kategori"] 
                                                             };
                        DataRelation rel_utstyr = new DataRelation("KODE_UTYPD", utpk, utfk);
                        this.ds_object.Relations.Add(rel_utstyr);
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_ARBOR":
                        t228arbeidsordre_DataSet(ref this.ds_object);
                        break;

                    case "KODE_KOBL":
                        kobl_arbordr_omr_DataSet(ref this.ds_object);
                        break;

                    case "KODE_FIRMA":
                        t149firma_DataSet(ref this.ds_object);
                        t146person_DataSet(ref this.ds_object);
                        // Company-to-person link on firma_k; persons are loaded through
                        // t146person_DataSet here, not through cRelTables.
                        DataColumn[] pk_t149firma = new DataColumn[] { this.ds_object.Tables["t149firma"].Columns["firma_k"] };
                        DataColumn[] fk_t146person = new DataColumn[] { this.ds_object.Tables["t146person"].Columns["firma_k"] };
                        DataRelation rel_fd = new DataRelation("KODE_FIRMAD", pk_t149firma, fk_t146person);
                        this.ds_object.Relations.Add(rel_fd);
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_FS":
                        // The two KODE_FS tables come from cUserQuery and are named
                        // brukersporringer and fields.
                        cUserQuery.CreateUsrQryDataSet(ref this.ds_object);
                        cUserQuery.AddFieldsTable(ref this.ds_object);
                        // brukersporringer and fields are linked on three columns: indeks,
                        // brukerid and kategori.
                        DataColumn[] pk_brukersporringfelter = new DataColumn[] { this.ds_object.Tables["brukersporringer"].Columns["indeks"]
                                                                                , this.ds_object.Tables["brukersporringer"].Columns["brukerid"]
                                                                                , this.ds_object.Tables["brukersporringer"].Columns["kategori"] };
                        DataColumn[] fk_felter = new DataColumn[] { this.ds_object.Tables["fields"].Columns["indeks"]
                                                                  , this.ds_object.Tables["fields"].Columns["brukerid"]
                                                                  , this.ds_object.Tables["fields"].Columns["kategori"] };
                        DataRelation rel_fs = new DataRelation("KODE_FSDET", pk_brukersporringfelter, fk_felter);
                        this.ds_object.Relations.Add(rel_fs);
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_BESL":
                        // The cAnalysisGraphics and cAnalysis loaders receive the table name as an
                        // argument; no relation is added for these categories.
                        cAnalysisGraphics.t182rcm_besltre_DataSet(ref ds_object, "t182rcm_besltre");
                        break;

                    case "KODE_RISK":
                        cAnalysisGraphics.t178rcm_risikokonf_DataSet(ref ds_object, "t178rcm_risikokonf");
                        break;

                    case "KODE_RKON":
                        cAnalysisGraphics.t179rcm_konskonf_DataSet(ref ds_object, "t179rcm_konskonf");
                        break;

                    case "KODE_RSAN":
                        cAnalysisGraphics.t180rcm_sannskonf_DataSet(ref ds_object, "t180rcm_sannskonf");
                        break;

                    case "KODE_RKAR":
                        cAnalysisGraphics.t181rcm_risikokar_DataSet(ref ds_object, "t181rcm_risikokar");
                        break;

                    case "KODE_RKAT":
                        cAnalysis.t233analysekategori_DataSet(ref ds_object, "t233analysekategori");
                        break;

                    // KODE_KPI and KODE_DL leave ds_object as an empty DataSet with no tables, and
                    // these two cases keep them out of the generic default branch.
                    case "KODE_KPI":
                        break;

                    case "KODE_DL":
                        break;

                    //--------------------------------------------------------
                    // Generic parts for code lists with identitical structure
                    // Do not requier specific properties -> generic case
                    default: // for validation against codetables
                        // The prefix test ignores case, so "kode_abc" also matches. A category
                        // shorter than five characters makes Substring throw, which ends with
                        // ds_object null; a longer value without the prefix leaves an empty
                        // DataSet.
                        if (s_categoryvalue.Substring(0, 5).ToUpper() == "KODE_")
                        {
                            // Passes the text after the prefix, lowercased: "KODE_ABC" gives
                            // "abc".
                            this.codetable_DataSet(ref this.ds_object, s_categoryvalue.Substring(5).ToLower());
                        }
                        break;
                }
            }
            catch (Exception)
            {
                // Partial tables and relations are dropped, and the null marks the failure to
                // callers since no message is kept.
                this.ds_object = null;
            }
        }

        /// <summary>
        /// Reloads from the database only for KODE_PERS and KODE_ANSV; any other code leaves
        /// ds_object untouched. The KODE_UTYP remap is not applied to s_nodecode.
        /// </summary>
        public void RefreshDataset(string s_nodecode)
        {
            // Stays "OK" for codes with no matching case, so the check after the switch passes and
            // nothing is shown.
            string s_Message = "OK";
            try
            {
                switch (s_nodecode)
                {

                    case "KODE_PERS": /* PERSONELL */
                        // Each table is emptied before it is refilled so that the reload replaces
                        // the old rows; a null ds_object throws here and the exception is shown as
                        // a message.
                        if (ds_object.Tables["t146person"] != null) { this.ds_object.Tables["t146person"].Clear(); }
                        if (ds_object.Tables["t227person_kurs"] != null) { this.ds_object.Tables["t227person_kurs"].Clear(); }
                        // Only persons with firma_k 'INTERN' are loaded, sorted by the first two
                        // columns of the result.
                        s_Message = this.activeconn.GetDataSet(this.ds_object, "t146person", "select * from t146person where firma_k = 'INTERN' order by 1, 2");
                        // A failure here stops before t227person_kurs is reloaded, leaving both
                        // tables cleared.
                        if (s_Message != "OK")
                            throw new DatabaseException(s_Message);
                        // Reuses the query held by oRelTables, so CreateDataSet must have run for
                        // KODE_PERS first; this result is checked by the shared test after the
                        // switch.
                        s_Message = this.activeconn.GetDataSet(this.ds_object, "t227person_kurs", this.oRelTables.Select_t227person_kurs + " order by person_k");
                        //--------------------------------------------------------------------//
                        break;

                    case "KODE_ANSV": /* JOBBKATEGORI */
                        if (this.ds_object.Tables["t23jobb_kategori"] != null) { this.ds_object.Tables["t23jobb_kategori"].Clear(); }
                        // Uses an explicit column list in a fixed order, sorted by jobbkat_k.
                        s_Message = this.activeconn.GetDataSet(this.ds_object, "t23jobb_kategori", "select jobbkat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, " +
                                                                                                    "beskrivelse_de, beskrivelse_es, beskrivelse_fr, status, indeks " +
                                                                                                    "from t23jobb_kategori order by 1");
                        break;

                }
                // Shared check on the last GetDataSet result of whichever case ran.
                if (s_Message != "OK")
                    throw new DatabaseException(s_Message);
            }
            catch (DatabaseException d)
            {
                // Errors are shown to the user and not rethrown, so the caller gets no sign that
                // the refresh failed.
                FDVUserMessage.cUserMessage.ShowMessage(d.DatabaseMessage);
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.Message);
            }

        }
        #endregion METHODS
    }
}
