/*
 * Loads, edits and saves one project row from t112dok_prosjekt together with its diary, budget,
 * budget-cost and document/image relation rows, all held as named tables in one DataSet that is
 * linked by DataRelations on prosj_ref or objectid. The constructor builds the empty schema, and
 * GetData fills it for one project objectid. After that, callers change the rows and call Save,
 * which writes updates, then inserts, then deletes, and sets up each parameterised command on the
 * shared connection just before that table is written. DeleteProject runs GetData, DeleteData and
 * Save inside one transaction, and DeleteData refuses while related rows are loaded. Static
 * helpers look up project names, total budget amounts and run searches into a caller's DataSet.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    /// <summary>
    /// Each instance works on one DataSet for one project. The instance methods expect the
    /// constructor to have built that DataSet before they are called.
    /// </summary>
    public class cProject : cObject
    {
        // input tabellen må bruke alias, som her prosjekt. 
        private const string sel_t112dok_prosjekt = "select prosj_ref, prosj_navn, status, prosj_path, oppdragsgiver, ansvarlig, dato, arkiv_k, lokalisering, gyldig_fra, gyldig_til, merknad, firma_pansv, prosj_ansv, firma_pleder, tilgjengelig_i, budget_this_year, budget_total, prognosis_this_year, prognosis_total, fundingtype, prosj_leder, opprettet_av, opprettet_dato, endret_av, endret_dato, objectid, objid, start_date, end_date from t112dok_prosjekt prosjekt";
        /// <summary>
        /// AdvancedSearch and SimpleSearch inject extra columns by replacing the exact text "from
        /// t112dok_prosjekt" in this string. SimpleSearch's correlated subqueries also refer to the
        /// alias prosjekt. Rewording the FROM clause or dropping the alias breaks both searches.
        /// </summary>
        public static string Sel_t112dok_prosjekt { get { return sel_t112dok_prosjekt; } }

        /// <summary>
        /// The connection must be stored before CreateDataSet runs, because CreateDataSet hands
        /// activeconn to the cBudgetCosts and cRelTables helpers it creates.
        /// </summary>
        public cProject(CommonLibraries.DatabaseManager.DatabaseHandler conn)
        {
            activeconn = conn;
            CreateDataSet();
        }

        /// <summary>
        /// Save calls this right before DeleteFromTable. The single placeholder is bound through
        /// NewParameterOld, the same call the update command uses for its where key. Any exception
        /// while building the command is caught and dropped, so a problem only shows once the
        /// delete runs.
        /// </summary>
        public void Set_t112dok_prosjekt_DeleteCommand()
        {
            try
            {
                string strSql = "delete from t112dok_prosjekt where prosj_ref = ?";
                activeconn.NewDeleteCommand(strSql);
                activeconn.NewParameterOld("Delete", "prosj_ref", "varchar2", 30);
            }
            catch (Exception) { }
        }
        private void Set_t112dok_prosjekt_InsertCommand()
        {
            try
            {
                // Placeholders are positional. The 30 NewParameter calls below must follow the
                // column list exactly in order: 30 columns, 30 markers. Date parameters are given
                // size 70, and double and int parameters size 0.
                string strSql = "insert into t112dok_prosjekt (prosj_ref, prosj_navn, status, prosj_path, oppdragsgiver, ansvarlig, dato, arkiv_k, lokalisering, gyldig_fra, gyldig_til, merknad, firma_pansv, prosj_ansv, firma_pleder, tilgjengelig_i, budget_this_year, budget_total, prognosis_this_year, prognosis_total, fundingtype, prosj_leder, opprettet_av, opprettet_dato, endret_av, endret_dato, objectid, objid,start_date, end_date) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ? ,?)";
                activeconn.NewInsertCommand(strSql);
                activeconn.NewParameter("Insert", "prosj_ref", "varchar2", 30);
                activeconn.NewParameter("Insert", "prosj_navn", "varchar2", 255);
                activeconn.NewParameter("Insert", "status", "varchar2", 1);
                activeconn.NewParameter("Insert", "prosj_path", "varchar2", 500);
                activeconn.NewParameter("Insert", "oppdragsgiver", "varchar2", 255);
                activeconn.NewParameter("Insert", "ansvarlig", "varchar2", 255);
                activeconn.NewParameter("Insert", "dato", "date", 70);
                activeconn.NewParameter("Insert", "arkiv_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "lokalisering", "varchar2", 255);
                activeconn.NewParameter("Insert", "gyldig_fra", "date", 70);
                activeconn.NewParameter("Insert", "gyldig_til", "date", 70);
                activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Insert", "firma_pansv", "varchar2", 30);
                activeconn.NewParameter("Insert", "prosj_ansv", "varchar2", 10);
                activeconn.NewParameter("Insert", "firma_pleder", "varchar2", 30);
                activeconn.NewParameter("Insert", "tilgjengelig_i", "varchar2", 30);
                activeconn.NewParameter("Insert", "budget_this_year", "double", 0);
                activeconn.NewParameter("Insert", "budget_total", "double", 0);
                activeconn.NewParameter("Insert", "prognosis_this_year", "double", 0);
                activeconn.NewParameter("Insert", "prognosis_total", "double", 0);
                activeconn.NewParameter("Insert", "fundingtype", "varchar2", 10);
                activeconn.NewParameter("Insert", "prosj_leder", "varchar2", 10);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "endret_dato", "date", 70);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "start_date", "date", 70);
                activeconn.NewParameter("Insert", "end_date", "date", 70);
            }
            catch (Exception) { }
        }
        private void Set_t112dok_prosjekt_UpdateCommand()
        {
            try
            {
                // OracleDataAdapter liker ikke nested selects i update, men det går for sql server.
                string strUpd = "Update t112dok_prosjekt set prosj_ref = ?, prosj_navn = ?, status = ?, prosj_path = ?, oppdragsgiver = ?, ansvarlig = ?, dato = ?, arkiv_k = ?, lokalisering = ?, gyldig_fra = ?, gyldig_til = ?, merknad = ?, firma_pansv = ?, prosj_ansv = ?, firma_pleder = ?, tilgjengelig_i = ?, budget_this_year = ?, budget_total = ?, prognosis_this_year = ?, prognosis_total = ?, fundingtype = ?, prosj_leder = ?, opprettet_av = ?, opprettet_dato = ?, endret_av = ?, endret_dato = ?, objectid = ?, objid = ?, start_date = ?, end_date = ? where prosj_ref = ?";
                // The statement has 31 placeholders. prosj_ref is bound twice: first through
                // NewParameterNew for the set clause, and last through NewParameterOld for the
                // where clause. Both positions must stay where they are, because binding is
                // positional.
                activeconn.NewUpdateCommand(strUpd);
                activeconn.NewParameterNew("Update", "prosj_ref", "varchar2", 30);
                activeconn.NewParameter("Update", "prosj_navn", "varchar2", 255);
                activeconn.NewParameter("Update", "status", "varchar2", 1);
                activeconn.NewParameter("Update", "prosj_path", "varchar2", 500);
                activeconn.NewParameter("Update", "oppdragsgiver", "varchar2", 255);
                activeconn.NewParameter("Update", "ansvarlig", "varchar2", 255);
                activeconn.NewParameter("Update", "dato", "date", 70);
                activeconn.NewParameter("Update", "arkiv_k", "varchar2", 30);
                activeconn.NewParameter("Update", "lokalisering", "varchar2", 255);
                activeconn.NewParameter("Update", "gyldig_fra", "date", 70);
                activeconn.NewParameter("Update", "gyldig_til", "date", 70);
                activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Update", "firma_pansv", "varchar2", 30);
                activeconn.NewParameter("Update", "prosj_ansv", "varchar2", 10);
                activeconn.NewParameter("Update", "firma_pleder", "varchar2", 30);
                activeconn.NewParameter("Update", "tilgjengelig_i", "varchar2", 30);
                activeconn.NewParameter("Update", "budget_this_year", "double", 0);
                activeconn.NewParameter("Update", "budget_total", "double", 0);
                activeconn.NewParameter("Update", "prognosis_this_year", "double", 0);
                activeconn.NewParameter("Update", "prognosis_total", "double", 0);
                activeconn.NewParameter("Update", "fundingtype", "varchar2", 10);
                activeconn.NewParameter("Update", "prosj_leder", "varchar2", 10);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_dato", "date", 70);
                activeconn.NewParameter("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "objid", "int", 0);
                activeconn.NewParameter("Update", "start_date", "date", 70);
                activeconn.NewParameter("Update", "end_date", "date", 70);
                activeconn.NewParameterOld("Update", "prosj_ref", "varchar2", 30);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The table name and column names and types match Sel_t112dok_prosjekt, so a fill maps
        /// straight onto them. GetData, Save and DeleteData all look the table up by the name
        /// t112dok_prosjekt.
        /// </summary>
        private void t112dok_prosjekt_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt = new DataTable("t112dok_prosjekt");
                dt.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
                dt.Columns.Add(new DataColumn("prosj_navn", typeof(string)));
                dt.Columns.Add(new DataColumn("status", typeof(string)));
                dt.Columns.Add(new DataColumn("prosj_path", typeof(string)));
                dt.Columns.Add(new DataColumn("oppdragsgiver", typeof(string)));
                dt.Columns.Add(new DataColumn("ansvarlig", typeof(string)));
                dt.Columns.Add(new DataColumn("dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("arkiv_k", typeof(string)));
                dt.Columns.Add(new DataColumn("lokalisering", typeof(string)));
                dt.Columns.Add(new DataColumn("gyldig_fra", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("gyldig_til", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("merknad", typeof(string)));
                dt.Columns.Add(new DataColumn("firma_pansv", typeof(string)));
                dt.Columns.Add(new DataColumn("prosj_ansv", typeof(string)));
                dt.Columns.Add(new DataColumn("firma_pleder", typeof(string)));
                dt.Columns.Add(new DataColumn("tilgjengelig_i", typeof(string)));
                dt.Columns.Add(new DataColumn("budget_this_year", typeof(double)));
                dt.Columns.Add(new DataColumn("budget_total", typeof(double)));
                dt.Columns.Add(new DataColumn("prognosis_this_year", typeof(double)));
                dt.Columns.Add(new DataColumn("prognosis_total", typeof(double)));
                dt.Columns.Add(new DataColumn("fundingtype", typeof(string)));
                dt.Columns.Add(new DataColumn("prosj_leder", typeof(string)));
                dt.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                dt.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("endret_av", typeof(string)));
                dt.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("objectid", typeof(int)));
                dt.Columns.Add(new DataColumn("objid", typeof(int)));
                dt.Columns.Add(new DataColumn("start_date", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("end_date", typeof(DateTime)));

                ds_object.Tables.Add(dt);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Each child table is added before its DataRelation, because the relation constructor
        /// reads the child column. Adding a relation this way also creates a unique constraint on
        /// the parent column and a foreign-key constraint on the child column. So prosj_ref and
        /// objectid must be unique in the project table, and children must be loaded after their
        /// parent row. On any failure ds_object becomes null, and later calls on this instance then
        /// fail.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();
                t112dok_prosjekt_DataSet(ref ds_object);
                oBudgetCosts = new cBudgetCosts(activeconn);
                oBudgetCosts.CreateDataSet(ref ds_object);


                oRelTables = new cRelTables(activeconn);

                // ========== Project Diaries
                oRelTables.t201dagbok_DataSet(ref ds_object);
                // Diaries are joined to the project by prosj_ref = prosjekt_k. The budget relation
                // below uses the same key.
                DataRelation drDiary =
                    new DataRelation("PROSJ_DIARY",
                    ds_object.Tables["t112dok_prosjekt"].Columns["prosj_ref"],
                    ds_object.Tables["t201dagbok"].Columns["prosjekt_k"]);
                ds_object.Relations.Add(drDiary);

                // ========== Project Budget
                oRelTables.t204prosj_budsjett_DataSet(ref ds_object);
                DataRelation drBud =
                    new DataRelation("PROSJ_BUD",
                    ds_object.Tables["t112dok_prosjekt"].Columns["prosj_ref"],
                    ds_object.Tables["t204prosj_budsjett"].Columns["prosjekt_k"]);
                ds_object.Relations.Add(drBud);

                // ========== Project Documents
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_d");
                // Document and image relations are keyed on objectid = objectid1, not on
                // prosj_ref. Both reuse the objekt_rel table layout under two different table
                // names.
                DataRelation drDoc =
                    new DataRelation("PROSJ_DOC",
                    ds_object.Tables["t112dok_prosjekt"].Columns["objectid"],
                    ds_object.Tables["objekt_rel_d"].Columns["objectid1"]);
                ds_object.Relations.Add(drDoc);

                // ========== Project Images
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_i");
                DataRelation drImg =
                    new DataRelation("PROSJ_IMG",
                    ds_object.Tables["t112dok_prosjekt"].Columns["objectid"],
                    ds_object.Tables["objekt_rel_i"].Columns["objectid1"]);
                ds_object.Relations.Add(drImg);
            }
            catch (Exception) { ds_object = null; }
        }

        /// <summary>
        /// Holds "OK" or the last GetData error message. GetData returns nothing and only shows
        /// errors to the user, so DeleteProject reads this field to learn whether loading worked.
        /// </summary>
        private string s_getdata_error = "OK";

        /// <summary>
        /// s_nodecode is the project objectid and is pasted unquoted into every query, so it must
        /// be numeric text. Each fill is checked in turn, and the first non-"OK" result stops the
        /// load. Privilege checks decide whether budget costs, documents and images are read at
        /// all, so those tables can stay empty even when data exists.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            string retval = "OK";
            s_getdata_error = "OK";
            try
            {
                string s_prosj_ref = "";
                // The project row is filled first. The child fills below must come after it to
                // satisfy the foreign-key constraints created in CreateDataSet.
                retval = activeconn.GetDataSet(ds_object, "t112dok_prosjekt", Sel_t112dok_prosjekt + " where objectid = " + s_nodecode);
                if (retval != "OK")
                    throw new DatabaseException(retval);

                // Rows[0] assumes the objectid matched a project. With no match this throws, which
                // the general catch reports and stores in s_getdata_error.
                s_prosj_ref = ds_object.Tables["t112dok_prosjekt"].Rows[0]["prosj_ref"].ToString();

                // Get diaries
                retval = activeconn.GetDataSet(ds_object, "t201dagbok", oRelTables.Select_t201dagbok +
                    " where prosjekt_k in (select prosj_ref from t112dok_prosjekt where objectid = " +
                    s_nodecode + ") order by seq");
                if (retval != "OK")
                    throw new DatabaseException(retval);

                // Get budget
                retval = activeconn.GetDataSet(ds_object, "t204prosj_budsjett", oRelTables.Select_t204prosj_budsjett +
                    " where prosjekt_k in (select prosj_ref from t112dok_prosjekt where objectid = " +
                    s_nodecode + ") order by aar desc, maaned asc");
                if (retval != "OK")
                    throw new DatabaseException(retval);

                // Budget cost rows are read only when the user has select privilege on "budsjett".
                // They go into the tables that cBudgetCosts added to the same DataSet.
                if (cStartData.CheckSelectPriv("budsjett"))
                {
                    oBudgetCosts.GetProjectCostData(ref ds_object, s_prosj_ref);
                }


                // Get documents
                if (cStartData.CheckSelectPriv("dokument"))
                {
                    // For this customer, when a department filter is set, only relations to plain
                    // documents are read. These are rows with image_id null or 0 and reg_som (null
                    // counted as 'DOKUMENT') not BILDE or BILDESERIE. They must also match the
                    // ValidDepartments condition, which is inserted as raw SQL, or have no
                    // jobbkat_k.
                    if (cStartData.CustomerID == "2001" && cStartData.ValidDepartments.Length > 0)
                    {
                        // Her må vi også hente opp dokumenter der jobbkat_k er null.
                        retval = activeconn.GetDataSet(ds_object, "objekt_rel_d", oRelTables.Select_objekt_rel +
                            " where objectid1 = " + s_nodecode + " and reltype = 'PROSJ_DOC' and objectid2 in (select objectid from t110dok_dokument where (" +
                            isyDBC.isyNvl("image_id", "0") + " = 0 and " + isyDBC.isyNvl("reg_som", "'DOKUMENT'") + " not in ('BILDE', 'BILDESERIE')) and (" +
                            cStartData.ValidDepartments + " or (" + "jobbkat_k" + " is null)))");
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                    else
                    {
                        // Reads the stored PROSJ_DOC relations for this project.
                        retval = activeconn.GetDataSet(ds_object, "objekt_rel_d", oRelTables.Select_objekt_rel +
                            " where objectid1 = " + s_nodecode + " and reltype = 'PROSJ_DOC'");
                        if (retval != "OK")
                            throw new DatabaseException(retval);

                        // Sjekker for om det er lagt inn nye dokumenter, som vi må legge inn doc relasjoner for.
                        retval = activeconn.GetDataSet(ds_object, "objekt_rel_d",
                            "select " + s_nodecode + " as objectid1, objectid as objectid2, 'PROSJ_DOC' as reltype, " +
                            "null as rev, null as dyn_knytning from t110dok_dokument where prosj_ref = '" + s_prosj_ref.Replace("'", "''") + "' and objectid not in " +
                            "(select objectid2 from objekt_rel where objectid1 = " + s_nodecode + " and reltype = 'PROSJ_DOC')");
                        // The second fill appends to the same objekt_rel_d table. It produces one
                        // synthetic relation row per document whose prosj_ref is this project's
                        // but which has no PROSJ_DOC relation yet, with objectid1 set to the
                        // project and rev and dyn_knytning left null. Single quotes in s_prosj_ref
                        // are doubled so the literal stays closed.
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                }
                
                // Get images
                if (cStartData.CheckSelectPriv("media"))
                {
                    // Image relations are read only with the "media" select privilege, and this
                    // branch applies no customer-specific filter.
                    retval = activeconn.GetDataSet(ds_object, "objekt_rel_i", oRelTables.Select_objekt_rel +
                        " where objectid1 = " + s_nodecode + " and reltype = 'PROSJ_IMG'");
                    if (retval != "OK")
                        throw new DatabaseException(retval);
                }
            }
            catch (DatabaseException dbex)
            { s_getdata_error = dbex.DatabaseMessage; cUserMessage.ShowMessage(dbex.DatabaseMessage); }
            catch (Exception ex)
            { s_getdata_error = ex.Message; cUserMessage.ShowMessage(ex.Message); }
        }

        /// <summary>
        /// Returns "OK" or an error message, and never throws. s_object is the project objectid.
        /// Every step runs inside one transaction on conn, so an error at any stage rolls back
        /// whatever Save already wrote. The project object is disposed only on the success path.
        /// </summary>
        public static string DeleteProject(DatabaseHandler conn, string s_object)
        {
            string retval = "OK";
            try
            {
                conn.BeginTransaction();
                cProject oProject = new cProject(conn);
                if (oProject != null)
                {
                    oProject.GetData(s_object);
                    // GetData reports failure only through s_getdata_error, so it must be checked
                    // here before DeleteData works on a partly filled DataSet.
                    if (oProject.s_getdata_error != "OK")
                        throw new Exception(oProject.s_getdata_error);
                    // DeleteData only marks rows as deleted, and nothing reaches the database
                    // until Save runs its delete branch.
                    retval = oProject.DeleteData();
                    if (retval != "OK")
                        throw new Exception(retval);

                    retval = oProject.Save();
                    if (retval != "OK")
                        throw new Exception(retval);

                    // The commit happens only after Save reports "OK" for every table.
                    conn.Commit();
                    oProject.Dispose();
                }
            }
            catch (DatabaseException dbex)
            {
                conn.Rollback();
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                conn.Rollback();
                retval = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Returns "OK" or a message. Deletion is refused while any diary, document, image or
        /// budget row is loaded for the project. Otherwise every row in every table is marked
        /// Deleted, which means the project row and any budget-cost rows. Rows loaded from the
        /// database stay in their tables with state Deleted, which is what Save's delete branch
        /// looks for.
        /// </summary>
        public override string DeleteData()
        {
            string retval = "OK";
            try
            {
                DataTable dt_diary = ds_object.Tables["t201dagbok"];
                DataTable dt_doc = ds_object.Tables["objekt_rel_d"];
                DataTable dt_img = ds_object.Tables["objekt_rel_i"];
                DataTable dt_bud = ds_object.Tables["t204prosj_budsjett"];
                // Must make sure that there are no dependen data to Project.. Heheh..
                if (dt_diary.Rows.Count > 0 || dt_doc.Rows.Count > 0 || dt_img.Rows.Count > 0 || dt_bud.Rows.Count > 0)
                {
                    // The user-facing text is looked up by key and returned as retval through the
                    // general catch.
                    throw new Exception(cJTApplicationText.GetUserMessage("CANNOTDELPROJECTWITHDATA"));
                }

                foreach (DataTable dt in ds_object.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr.Delete();
                    }
                }
            }
            catch (DatabaseException dbex)
            { retval = dbex.DatabaseMessage; }
            catch (Exception ex)
            { retval = ex.Message; }
            return retval;
        }

        /// <summary>
        /// Adds one blank project row in Added state, and the parameters are not used. objectid, a
        /// default status and the creation fields are filled in later by EndRowEdit when Save runs.
        /// Only DatabaseException is caught here; other exceptions reach the caller.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                DataRow drNew = ds_object.Tables["t112dok_prosjekt"].NewRow();
                ds_object.Tables["t112dok_prosjekt"].Rows.Add(drNew);
            }
            catch (DatabaseException dbex)
            { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
        }

        /// <summary>
        /// Returns "OK" or the first error text. HasChanges looks across every table in the
        /// DataSet, so a change in any one table enters that whole branch, which then passes all of
        /// its tables to the writers. Save opens no transaction itself, so earlier writes stay if a
        /// later step fails unless the caller wraps it, as DeleteProject does.
        /// </summary>
        public override string Save()
        {
            string retval = "OK";
            try
            {
                DataTable dtObj;
                DataTable dtDoc = ds_object.Tables["objekt_rel_d"];
                DataTable dtImg = ds_object.Tables["objekt_rel_i"];

                // ==============================================
                //           UPDATE
                // ==============================================
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    dtObj = ds_object.Tables["t112dok_prosjekt"];
                    // Stamps endret_av and endret_dato on modified project rows and ends their
                    // edits before the update command reads them.
                    EndRowEdit(ref dtObj, DataRowState.Modified);

                    Set_t112dok_prosjekt_UpdateCommand();
                    retval = activeconn.UpdateTable(dtObj);
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    // The relation update command is set up again before each of the two relation
                    // tables, so each UpdateTable call has its own command prepared just before
                    // it.
                    oRelTables.SetObjRel_UpdateCommand();
                    retval = activeconn.UpdateTable(dtDoc);
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    oRelTables.SetObjRel_UpdateCommand();
                    retval = activeconn.UpdateTable(dtImg);
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    retval = oRelTables.Save_t201dagbok_update(ref ds_object);
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    retval = oRelTables.Save_t204prosj_budsjett_update(ref ds_object);
                    if (retval != "OK")
                        throw new DatabaseException(retval);
                }

                // ==============================================
                //           INSERT
                // ==============================================
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    dtObj = ds_object.Tables["t112dok_prosjekt"];
                    // New project rows get their objectid, default status and creation fields
                    // here. The project row is then inserted before the relation, diary and budget
                    // rows that refer to it.
                    EndRowEdit(ref dtObj, DataRowState.Added);
                    Set_t112dok_prosjekt_InsertCommand();
                    retval = activeconn.InsertIntoTable(dtObj);
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    retval = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_d", sobjectid);
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    retval = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_i", sobjectid);
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    retval = oRelTables.Save_t201dagbok_insert(ref ds_object);
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    retval = oRelTables.Save_t204prosj_budsjett_insert(ref ds_object);
                    if (retval != "OK")
                        throw new DatabaseException(retval);
                }

                // ==============================================
                //           DELETE
                // ==============================================
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    // Child tables are deleted first and the project row last, so no relation,
                    // diary or budget row is left pointing at a project that is already gone.
                    retval = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_d");
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    retval = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_i");
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    retval = oRelTables.Save_t201dagbok_delete(ref ds_object);
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    retval = oRelTables.Save_t204prosj_budsjett_delete(ref ds_object);
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    dtObj = ds_object.Tables["t112dok_prosjekt"];
                    Set_t112dok_prosjekt_DeleteCommand();
                    retval = activeconn.DeleteFromTable(dtObj);
                    if (retval != "OK")
                        throw new DatabaseException(retval);
                }
            }
            catch (DatabaseException dbex)
            { retval = dbex.DatabaseMessage; }
            catch (Exception ex)
            { retval = ex.Message; }
            return retval;
        }
        /// <summary>
        /// Walks the rows that are in dr_state. For Added rows it keeps a non-zero objectid, or
        /// else fetches the next one from the connection. It sets status to "R" when empty (a
        /// DBNull status gives "") and stamps the current user and today's date without time. For
        /// Modified rows it stamps endret_av and endret_dato. A failed id fetch throws
        /// DatabaseException, which Save's catch turns into its return text.
        /// </summary>
        private void EndRowEdit(ref DataTable dt, DataRowState dr_state)
        {
            DataRow dr;
            string retval = "OK";
            for (int i_cnt = 0; i_cnt < dt.Rows.Count; i_cnt++)
            {
                dr = dt.Rows[i_cnt];
                if (dr.RowState == dr_state)
                {
                    if (dr_state == DataRowState.Added)
                    {
                        int i_objid = cFunctions.ObjectIdToInt(dr["objectid"]);
                        if (i_objid == 0)
                        {
                            retval = activeconn.NextObjectId(ref i_objid);
                            if (retval != "OK")
                                throw new DatabaseException(retval);
                        }

                        // Example: a row made by NewObject has DBNull status, ToString gives "",
                        // so the row is saved with status "R".
                        if (dr["status"].ToString().Length == 0)
                            dr["status"] = "R";

                        dr["objectid"] = i_objid;
                        dr["opprettet_av"] = cStartData.JTUser;
                        dr["opprettet_dato"] = DateTime.Today;
                    }
                    else if (dr_state == DataRowState.Modified)
                    {
                        dr["endret_av"] = cStartData.JTUser;
                        dr["endret_dato"] = DateTime.Today;
                    }
                    dr.EndEdit();
                }
            }
        }

        /// <summary>
        /// Returns the name from the first matching row, or "" when nothing matches. s_prosjref may
        /// hold several references in the form A','B, which QuoteValueList escapes. Error text ends
        /// up in retval, which is not returned, so a failed query also yields "".
        /// </summary>
        public static string GetProjectName(DatabaseHandler conn, string s_prosjref)
        {
            string retval = "OK";
            string ret_val = "";
            try
            {
                DataTable dt = new DataTable();
                retval = conn.GetDataTable(dt, "select prosj_navn from t112dok_prosjekt where prosj_ref in ('" + QuoteValueList(s_prosjref) + "')");
                if (retval != "OK")
                    throw new DatabaseException(retval);
                if (dt.Rows.Count > 0)
                {
                    ret_val = dt.Rows[0]["prosj_navn"].ToString();
                }
            }
            catch (DatabaseException dbex)
            { retval = dbex.DatabaseMessage; }
            catch (Exception ex)
            { retval = ex.Message; }
            return ret_val;
        }

        /// <summary>
        /// Treats ',' as the separator between values, doubles single quotes inside each value, and
        /// joins the values back together. Example: A1','O'Neil splits into A1 and O'Neil and comes
        /// back as A1','O''Neil. The caller's surrounding quotes then give ('A1','O''Neil'). Null
        /// gives "", which becomes ('').
        /// </summary>
        private static string QuoteValueList(string s_values)
        {
            if (s_values == null)
                return "";
            string[] parts = s_values.Split(new string[] { "','" }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
                parts[i] = parts[i].Replace("'", "''");
            return string.Join("','", parts);
        }

        /// <summary>
        /// Same as GetProjectName, but matches one objectid inserted unquoted, so s_objid must be
        /// numeric text. A missing row or a failed query returns "".
        /// </summary>
        public static string GetProjectNameFromObjectID(DatabaseHandler conn, string s_objid)
        {
            string retval = "OK";
            string ret_val = "";
            try
            {
                DataTable dt = new DataTable();
                retval = conn.GetDataTable(dt, "select prosj_navn from t112dok_prosjekt where objectid = " + s_objid);
                if (retval != "OK")
                    throw new DatabaseException(retval);
                if (dt.Rows.Count > 0)
                {
                    ret_val = dt.Rows[0]["prosj_navn"].ToString();
                }
            }
            catch (DatabaseException dbex)
            { retval = dbex.DatabaseMessage; }
            catch (Exception ex)
            { retval = ex.Message; }
            return ret_val;
        }

        /// <summary>
        /// Totals bsum over t204prosj_budsjett rows for one year, period and revision. These three
        /// are inserted unquoted, so they must be numeric text. The konto filter is skipped when
        /// empty or "%". Person and project lists use QuoteValueList, and an empty list means no
        /// filter. Errors are shown to the user and 0 is returned.
        /// </summary>
        public static double GetAccountBudget(DatabaseHandler conn, string s_year, string s_periode, string s_rev, string s_konto, string s_prosj_Ref, string s_person_k)
        {
            double ret_val = 0.0;
            string retval = "OK";

            try
            {
                DataTable dt = new DataTable();
                string sqlstr = "";

                sqlstr = "select " + isyDBC.isyNvl("bsum", "0") + " as bsum from t204prosj_budsjett where bsum is not null and aar = " + s_year + " and periode = " + s_periode + " and rev = " + s_rev;
                if (s_konto.Length > 0 && s_konto != "%")
                    sqlstr += " and konto = '" + s_konto.Replace("'", "''") + "'";
                if (s_person_k.Length > 0)
                    sqlstr += " and person_k in ('" + QuoteValueList(s_person_k) + "')";
                if (s_prosj_Ref.Length > 0)
                    sqlstr += " and prosjekt_k in ('" + QuoteValueList(s_prosj_Ref) + "')";

                retval = conn.GetDataTable(dt, sqlstr);

                if (retval != "OK")
                    throw new DatabaseException(retval);

                // The total is computed on the client side over the fetched rows. Example: bsum
                // values 100 and 250.5 give 350.5. An empty table makes Compute return DBNull,
                // which becomes 0.
                object val = dt.Compute("sum(bsum)", "");
                try
                {
                    if (val != DBNull.Value && val != null)
                        ret_val = Convert.ToDouble(val);
                    else
                        ret_val = 0.0;
                }
                catch
                { ret_val = 0.0; }
                dt.Dispose();
            }
            catch (DatabaseException dbex)
            { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
            catch (Exception ex)
            { cUserMessage.ShowMessage(ex.Message); }

            return ret_val;
        }

        /// <summary>
        /// Builds a where clause from qry_list and appends constant columns searchtype and
        /// searchkategori 'PROJECT' and a null searchdato, so project hits carry their type.
        /// AddWhereAnd joins the clause to the select. Only DatabaseException is caught; other
        /// exceptions reach the caller.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list)
        {
            string retval = "OK";
            try
            {
                string tmpWhere;
                string sel;
                tmpWhere = BuildAdvancedSearchWhere(qry_list, "PROJECT", "PROJECT");
                // Selects searchtype
                sel = sel_t112dok_prosjekt.Replace("from t112dok_prosjekt", ", 'PROJECT' as searchtype, null as searchdato, 'PROJECT' as searchkategori from t112dok_prosjekt");
                sel = FDVLib.cFunctions.AddWhereAnd(sel, tmpWhere);
                retval = conn.GetDataSet(ds, "t112dok_prosjekt", sel);
                if (retval != "OK")
                    throw new DatabaseException(retval);
            }
            catch (DatabaseException dbex)
            { retval = dbex.DatabaseMessage; }
            return retval;
        }

        /// <summary>
        /// An empty s_value or an empty built where clause runs no query and returns "OK".
        /// Otherwise project rows are read with six computed totals, each a correlated subquery on
        /// prosjekt.prosj_ref, written with nvl, sysdate, to_char and (+) outer joins. On a
        /// database error the message is shown and also returned, because retval already holds it.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string retval = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string tmpWhere = "";
                    // Setter opp søket.
                    tmpWhere = BuildSimpleSearchWhere(s_value, usr_qry, "PROJECT");
                    if (tmpWhere.Length > 0)
                    {
                        string sel = sel_t112dok_prosjekt;

                        // Adds up request_amount over procurements of the project's initiatives
                        // whose status code has a null or 'R' reset_flag.
                        string tmpSelRP = ",(select sum(nvl(p.request_amount,0)) from procurement p, (Select code from procurementstatus where reset_flag is null or reset_flag = 'R') ps where exists (select null from initiative where initiative_id = p.initiative_id and project_reference = prosjekt.prosj_ref) and p.status_code = ps.code) as TotalRequestedAmount";
                        // Contract sums and subcontract sums are grouped per project reference and
                        // outer-joined. nvl turns a missing side into 0, so a project with
                        // contracts but no subcontracts still gets its contract total.
                        string tmpSelCP = ",(select nvl(ContractSum.cSum,0) + nvl(SubContractSum.scSum,0) from t112dok_prosjekt t,(select i.project_reference, sum(nvl(c.contracted_sum,0)) as cSum from contract c, initiative i, procurement p where c.PROCUREMENT_ID = p.PROCUREMENT_ID and i.initiative_id = p.initiative_id group by i.project_reference) ContractSum,(select i.project_reference, sum(nvl(s.contracted_sum,0)) as scSum from subcontract s, contract c, procurement p, initiative i where c.contract_id = s.parent_contract_id and c.PROCUREMENT_ID = p.PROCUREMENT_ID and i.initiative_id = p.initiative_id group by i.project_reference) SubContractSum where t.prosj_ref = ContractSum.project_reference(+) and t.prosj_ref = SubContractSum.project_reference(+) and t.prosj_ref = prosjekt.prosj_ref) as ContractTotalSum";
                        // Counts only invoices whose INVOICE_DATE falls in the same calendar year
                        // as the database's current date. The next column repeats the same chain
                        // without the year filter.
                        string tmpSelICY = ",(select sum(nvl(invoice.INVOICE_SUM,0)) belop2 from invoice where exists (select 1 from contract where contract.contract_id = invoice.contract_id and exists (select 1 from procurement where contract.PROCUREMENT_ID = procurement.PROCUREMENT_ID and exists (select 1 from initiative where initiative_id = procurement.initiative_id and initiative.project_reference = prosjekt.prosj_ref ))) and to_char(invoice.INVOICE_DATE,'YYYY') = to_char(sysdate,'YYYY')) as InvoiceThisYear";
                        string tmpSelIT = ",(select sum(nvl(invoice.INVOICE_SUM,0)) belop3 from invoice where exists (select 1 from contract where contract.contract_id = invoice.contract_id and exists (select 1 from procurement where contract.PROCUREMENT_ID = procurement.PROCUREMENT_ID and exists (select 1 from initiative where initiative_id = procurement.initiative_id and initiative.project_reference = prosjekt.prosj_ref)))) as InvoiceTotal";
                        // These two columns sum the initiatives' own prognosis fields, not the
                        // project's prognosis_this_year and prognosis_total columns.
                        string tmpSelProgCY = ",(select sum(nvl(i.prognosis_this_year,0)) as prognosis_sum from initiative i where project_reference = prosjekt.prosj_ref) as PrognosisThisYearSum";
                        string tmpSelProgT = ",(select sum(nvl(i.prognosis_total,0)) as prognosis_sum from initiative i where project_reference = prosjekt.prosj_ref) as PrognosisTotalSum";
                   
                        string tmpSel = ", 'PROJECT' as searchtype, null as searchdato, 'PROJECT' as searchkategori ";
                        string isySel = tmpSelRP + tmpSelCP + tmpSelICY + tmpSelIT + tmpSelProgCY + tmpSelProgT + tmpSel + " from t112dok_prosjekt";

                        // "from t112dok_prosjekt" occurs once in sel, so the computed columns are
                        // placed just before it and the alias prosjekt stays in place for the
                        // subqueries.
                        string isySql = sel.Replace("from t112dok_prosjekt", isySel) + " where " + tmpWhere;

                        retval = conn.GetDataSet(ds, "t112dok_prosjekt", isySql);
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                }
            }
            catch (DatabaseException dbex)
            { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
            return retval;
        }
    }
}
