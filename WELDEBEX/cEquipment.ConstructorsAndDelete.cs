/*
 * Manages the lifecycle of equipment records in the utstyr table: loading them, cascading deletes,
 * creating missing ancestors, renaming, and moving or copying. DeleteData is the core. It removes
 * or detaches each kind of dependent record (child equipment, individuals, defects, jobs, job
 * specifications, analyses, chart templates, diagnostic schemas and conditions), then marks every
 * row in ds_object as deleted so that a later Save writes the removal. Each step runs only while
 * the answer string is still "Yes". A role-routines value of "J" is what allows dependents to be
 * removed instead of blocking the delete. The static helpers work through a supplied cDBConn. They
 * report outcomes as status strings: "OK", an error text, or "Abort".
 */
using System;
using System.Data;
using System.Windows.Forms;
using JTLib;
using JTUserMessage;
using JTDBConn;
using bkk.ida.client;

namespace WELDEBEX
{
    public partial class cEquipment : cObject
    {
        #region Class variables
        /// <summary>
        /// These defaults apply to every instance, because every constructor chains to the
        /// parameterless one.
        /// </summary>
        private string s_copyfromequip			= "";
        private bool b_addindivid               = true;
        private bool b_insertparents            = true;
        private bool b_proparent                = false;
        private string updateparent             = "";
        #endregion
        #region Constructors
        public cEquipment() : base()
        {
        }

        /// <summary>
        /// Binds the object to a connection and builds an empty dataset, with no record loaded.
        /// InsertMissingParents uses this form before NewObject.
        /// </summary>
        public cEquipment(cDBConn conn) : this()
        {
            activeconn = conn;
            CreateDataSet();
        }

        /// <summary>
        /// Prepares an object of a given category and level without loading a record, so that the
        /// configuration for that category and level is read up front.
        /// </summary>
        public cEquipment(cDBConn conn, string scat, int ilevel)
            : this()
        {
            activeconn = conn;
            CreateDataSet();
            sobjcategory = scat;
            i_objectlevel = ilevel;
            this.GetObjectConfig(scat, ilevel);
        }

        /// <summary>
        /// Loads the record identified by s_obj and then reads the configuration. GetObjectConfig
        /// receives the category and level fields as they stand after GetData has run, so the two
        /// calls must stay in this order.
        /// </summary>
        public cEquipment(cDBConn conn, string s_obj) : this()
        {
            activeconn = conn;
            CreateDataSet();
            GetData(s_obj);
            this.GetObjectConfig(sobjcategory, i_objectlevel);
        }
        #endregion

        /// <summary>
        /// Releases the cached row reference and disposes the equipment table before the base
        /// cleanup.
        /// </summary>
        public override void Dispose()
        {
            if(equipmentrow != null)
            {
                equipmentrow = null;
            }
            if(equipmenttable != null)
            {
                equipmenttable.Dispose();
                equipmenttable = null;
            }
            base.Dispose ();
        }

        /// <summary>
        /// Deletes the equipment at row i_dsind of ds_object together with its dependents, and
        /// returns "OK", "Abort" or an error text. The rows are only marked as deleted, so the
        /// caller must call Save for the removal to reach the database. Each dependent stage first
        /// queries for related records. If any exist and the role is not "J", the stage throws a
        /// user message and nothing more is processed. Otherwise it asks the user when b_ask is
        /// true, and removes the records only on "Yes". A non-empty s_reslager_k moves the linked
        /// individual to that store instead of deleting it.
        /// </summary>
        public string DeleteData(int i_dsind, bool b_ask, string s_reslager_k)
        {
            // Initial status. A query or child failure replaces it, and an exception converts it
            // to the message text in the catch blocks.
            string s_stat = "OK";

            try
            {
                //Check on child equipment
                string s_ans = "Yes";
                string s_roleroutines = JTLib.cStartData.RoleRoutines();
                bool b_ignoreerrors = false;
                // Only the role value "J" lets dependents be deleted. With any other value, or
                // null, the existence of any dependent aborts the delete with a message.
                if(s_roleroutines != null && s_roleroutines == "J")
                {
                    b_ignoreerrors = true;
                }
                DataSet temds = new DataSet();
                s_stat = this.activeconn.GetDataSet(ref temds, "utstyr", "select objid from utstyr where parent_objid = " + cFunctions.ObjectIdToString(this.ds_object.Tables["utstyr"].Rows[i_dsind]["objid"]));
                if(s_stat != "OK")
                {
                    throw new cDBException (s_stat);
                }
                // Child equipment is any row whose parent_objid is this object's objid.
                if(temds.Tables[0].Rows.Count > 0)
                {
                    // Without the "J" role, any child blocks the delete. Property-category
                    // equipment ("EIENDOM") gets its own message.
                    if(b_ignoreerrors == false)
                    {
                        if(ds_object.Tables["utstyr"].Rows[i_dsind]["kategori"].ToString() == "EIENDOM")
                        {
                            throw new Exception (cJTApplicationText.GetUserMessage("DELETENOTVALIDEIENDOM"));
                        }
                        else
                        {
                            throw new Exception (cJTApplicationText.GetUserMessage("DELETENOTVALID"));
                        }
                    }

                    // Prompts appear only for interactive calls. Recursive child deletes pass
                    // false, so a confirmed top-level delete cascades without further questions.
                    if(b_ask == true)
                    {
                        if(ds_object.Tables["utstyr"].Rows[i_dsind]["kategori"].ToString() == "R")
                        {
                            // Folder-type rows at levels 1 and 2 ask for confirmation, while
                            // deeper levels proceed without asking. For example, nivaa 2 prompts,
                            // while nivaa 3 sets "Yes".
                            if(Convert.ToInt32(ds_object.Tables["utstyr"].Rows[i_dsind]["nivaa"].ToString()) <3)
                            {
                                s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("DELETEFOLDER"), cStartData.JTFormTitle);
                            }
                            else
                            {
                                s_ans = "Yes";
                            }
                        }
                        if(ds_object.Tables["utstyr"].Rows[i_dsind]["kategori"].ToString() == "K")
                        {
                            if(Convert.ToInt32(ds_object.Tables["utstyr"].Rows[i_dsind]["nivaa"].ToString()) <3)
                            {
                                s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("DELETEFOLDER"), cStartData.JTFormTitle);
                            }
                            else
                            {
                                s_ans = "Yes";
                            }
                        }
                        else if(ds_object.Tables["utstyr"].Rows[i_dsind]["kategori"].ToString() == "EIENDOM")
                        {
                            s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("DELETEEIENDOM"), cStartData.JTFormTitle);
                        }
                        else
                        {
                            s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("DELETEEQUIP"), cStartData.JTFormTitle);
                        }
                    }

                    if(s_ans == "Yes")
                    {
                        // Each child is loaded as its own cEquipment and deleted recursively
                        // through its own row 0. Grandchildren are therefore handled at the next
                        // depth, and each child is saved before the next one is processed. The
                        // first failure throws and stops the loop.
                        foreach(DataRow dr in temds.Tables[0].Rows)
                        {
                            cEquipment tempeq = new cEquipment (this.activeconn, cFunctions.ObjectIdToString(dr["objid"]));
                            s_stat = tempeq.DeleteData(0, false, s_reslager_k);
                            if(s_stat != "OK")
                            {
                                throw new Exception (s_stat);
                            }
                            s_stat = tempeq.Save ();
                            if(s_stat != "OK")
                            {
                                throw new Exception (s_stat);
                            }
                        }
                    }
                }
                temds.Tables.Clear();
                
                // Only the first individual linked through funksjon_objectid is handled.
                if(s_ans == "Yes")
                {
                    //Individ
                    string s_individID = "";
                    DataTable indivtable = new DataTable();
                    s_stat = this.activeconn.GetDataTable(ref indivtable, "select objectid from t243individ where funksjon_objectid = "+cFunctions.ObjectIdToString(ds_object.Tables["utstyr"].Rows[i_dsind]["objid"]));
                    if(s_stat != "OK")
                    {
                        throw new cDBException(s_stat);
                    }
                    if(indivtable.Rows.Count > 0)
                    {
                        s_individID = indivtable.Rows[0][0].ToString();
                        // With no store code the individual is deleted outright. Otherwise it is
                        // moved to the given store with the current timestamp, so it survives the
                        // equipment's removal.
                        if(s_reslager_k == null || s_reslager_k.Length == 0 || s_reslager_k == "")
                        {
                            cIndividual tempindiv = new cIndividual(activeconn, s_individID);
                            s_stat = tempindiv.DeleteData();
                            if(s_stat != "OK")
                            {
                                throw new Exception (s_stat);
                            }
                            s_stat = tempindiv.Save();
                            if(s_stat != "OK")
                            {
                                throw new Exception (s_stat);
                            }
                        }
                        else
                        {
                            cIndividual tempindiv = new cIndividual(activeconn, s_individID);
                            s_stat = tempindiv.Move("MoveToStore", "0", s_reslager_k, System.DateTime.Now);
                            if(s_stat != "OK")
                            {
                                throw new Exception (s_stat);
                            }
                            s_stat = tempindiv.Save();
                            if(s_stat != "OK")
                            {
                                throw new Exception (s_stat);
                            }
                        }
                    }
                }

                // Defects registered on the equipment. ForceDelete is set on each one before
                // DeleteData is called.
                if(s_ans == "Yes")
                {
                    //Feil
                    DataSet temds2 = new DataSet();
                    s_stat = activeconn.GetDataSet(ref temds2, "t119feil", "select objectid from t119feil where objid = " + cFunctions.ObjectIdToString(ds_object.Tables["utstyr"].Rows[i_dsind]["objid"]));
                    if(s_stat != "OK")
                    {
                        throw new cDBException (s_stat);
                    }
                    if(temds2.Tables[0].Rows.Count > 0)
                    {
                        if(b_ignoreerrors == false)
                        {
                            throw new Exception (cJTApplicationText.GetUserMessage("EQUIPDELETE6"));
                        }
                        if(b_ask == true)
                        {
                            s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("EQUIPDELETE7"), cStartData.JTFormTitle);
                        }
                        if(s_ans == "Yes")
                        {
                            foreach(DataRow dr in temds2.Tables[0].Rows)
                            {
                                cDefect tempdef = new cDefect(activeconn, cFunctions.ObjectIdToString(dr["objectid"]));
                                tempdef.ForceDelete = true;
                                s_stat = tempdef.DeleteData();
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                                s_stat = tempdef.Save();
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                            }
                        }
                    }
                    temds2.Tables.Clear();
                }

                // Job history entries recorded against this objid are deleted one by one, each
                // saved right after its delete.
                if(s_ans == "Yes")
                {
                    //Jobb
                    DataSet temds3 = new DataSet();
                    s_stat = activeconn.GetDataSet(ref temds3, "t24jobb_historikk", "select objectid from t24jobb_historikk where objid = " + cFunctions.ObjectIdToString(ds_object.Tables["utstyr"].Rows[i_dsind]["objid"]));
                    if(s_stat != "OK")
                    {
                        throw new cDBException (s_stat);
                    }
                    if(temds3.Tables[0].Rows.Count > 0)
                    {
                        if(b_ignoreerrors == false)
                        {
                            throw new Exception (cJTApplicationText.GetUserMessage("EQUIPDELETE2"));
                        }
                        if(b_ask == true)
                        {
                            s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("EQUIPDELETE3"), cStartData.JTFormTitle);
                        }
                        if(s_ans == "Yes")
                        {
                            foreach(DataRow dr in temds3.Tables[0].Rows)
                            {
                                cJob tempjob = new cJob (activeconn, cFunctions.ObjectIdToString(dr["objectid"]));
                                s_stat = tempjob.DeleteData ();
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                                s_stat = tempjob.Save ();
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                            }
                        }
                    }
                    temds3.Tables.Clear();
                }

                // Job specifications for this equipment. DeleteData is called with false on each
                // before it is saved.
                if(s_ans == "Yes")
                {
                    //Jobbspesifikasjon
                    DataSet temds6 = new DataSet();
                    s_stat = activeconn.GetDataSet(ref temds6, "t29jobb_spesifikasjon", "select objectid from t29jobb_spesifikasjon where objid = " + cFunctions.ObjectIdToString(ds_object.Tables["utstyr"].Rows[i_dsind]["objid"]));
                    if(s_stat != "OK")
                    {
                        throw new cDBException (s_stat);
                    }
                    if(temds6.Tables[0].Rows.Count > 0)
                    {
                        if(b_ignoreerrors == false)
                        {
                            throw new Exception (cJTApplicationText.GetUserMessage("EQUIPDELETE4"));
                        }
                        if(b_ask == true)
                        {
                            s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("EQUIPDELETE5"), cStartData.JTFormTitle);
                        }
                        if(s_ans == "Yes")
                        {
                            foreach(DataRow dr in temds6.Tables[0].Rows)
                            {
                                cJobSpes tempspes = new cJobSpes (activeconn, cFunctions.ObjectIdToString(dr["objectid"]));
                                s_stat = tempspes.DeleteData (false);
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                                s_stat = tempspes.Save ();
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                            }
                        }
                    }
                    temds6.Tables.Clear();
                }

                // RCM analyses keyed by objid are deleted through cAnalysis.
                if(s_ans == "Yes")
                {
                    //Analyse
                    DataSet temds7 = new DataSet();
                    s_stat = activeconn.GetDataSet(ref temds7, "t163rcm_analyse", "select analyse_id from t163rcm_analyse where objid = " + cFunctions.ObjectIdToString(ds_object.Tables["utstyr"].Rows[i_dsind]["objid"]));
                    if(s_stat != "OK")
                    {
                        throw new cDBException (s_stat);
                    }
                    if(temds7.Tables[0].Rows.Count > 0)
                    {
                        if(b_ignoreerrors == false)
                        {
                            throw new Exception (cJTApplicationText.GetUserMessage("EQUIPDELETE10"));
                        }
                        if(b_ask == true)
                        {
                            s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("EQUIPDELETE11"), cStartData.JTFormTitle);
                        }
                        if(s_ans == "Yes")
                        {
                            foreach(DataRow dr in temds7.Tables[0].Rows)
                            {
                                cAnalysis tempanalyse = new cAnalysis (activeconn, cFunctions.ObjectIdToString(dr["analyse_id"]));
                                s_stat = tempanalyse.DeleteData ();
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                                s_stat = tempanalyse.Save ();
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                            }
                        }
                        // After the analyses are gone, the relation table in ds_object is cleared
                        // and reloaded, so that the final loop marks the current relation rows as
                        // deleted.
                        ds_object.Tables["rel_rcm_objekt_eq"].Clear();
                        s_stat = activeconn.GetDataSet(ref ds_object, "rel_rcm_objekt_eq", oRelTables.Select_rel_rcm_objekt + " where objectid = " + ds_object.Tables["utstyr"].Rows[i_dsind]["objid"].ToString());
                        if(s_stat != "OK")
                        {
                            throw new cDBException (s_stat);
                        }
                    }
                    temds7.Tables.Clear();
                }

                // Chart templates reference the equipment through uts_objectid instead of objid.
                if(s_ans == "Yes")
                {
                    //Kurvemaler
                    DataSet temds9 = new DataSet();
                    s_stat = activeconn.GetDataSet(ref temds9, "T256KURVE_MALER", "select objectid from t256kurve_maler where uts_objectid = "+cFunctions.ObjectIdToString(ds_object.Tables["utstyr"].Rows[i_dsind]["objid"]));
                    if(s_stat != "OK")
                    {
                        throw new cDBException (s_stat);
                    }
                    if(temds9.Tables[0].Rows.Count>0)
                    {
                        if(b_ignoreerrors == false)
                        {
                            throw new Exception (cJTApplicationText.GetUserMessage("EQUIPDELETE14"));
                        }
                        if(b_ask == true)
                        {
                            s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("EQUIPDELETE15"), cStartData.JTFormTitle);
                        }
                        if(s_ans == "Yes")
                        {
                            foreach(DataRow dr in temds9.Tables[0].Rows)
                            {
                                cMDCharts tempcharts = new cMDCharts(activeconn, cFunctions.ObjectIdToString(dr["objectid"]));
                                s_stat = tempcharts.DeleteData ();
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                                s_stat = tempcharts.Save ();
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                            }
                        }
                    }    
                    temds9.Tables.Clear();
                }

                // Diagnostic schemas are not deleted. Each is passed to UpdateEquipID and saved,
                // so the schema records remain after the equipment is removed.
                if(s_ans == "Yes")
                {
                    //Diagnostikkskjema
                    DataSet temds10 = new DataSet();
                    s_stat = activeconn.GetDataSet(ref temds10, "T253SKJEMA", "select SKJEMAID from T253SKJEMA where OBJID = "+cFunctions.ObjectIdToString(ds_object.Tables["utstyr"].Rows[i_dsind]["objid"]));
                    if(s_stat != "OK")
                    {
                        throw new cDBException (s_stat);
                    }
                    if(temds10.Tables[0].Rows.Count>0)
                    {
                        if(b_ignoreerrors == false)
                        {
                            throw new Exception (cJTApplicationText.GetUserMessage("EQUIPDELETE16"));
                        }
                        if(b_ask == true)
                        {
                            s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("EQUIPDELETE17"), cStartData.JTFormTitle);
                        }
                        if(s_ans == "Yes")
                        {
                            foreach(DataRow dr in temds10.Tables[0].Rows)
                            {
                                cMDSchema tempdiag = new cMDSchema(activeconn, cFunctions.ObjectIdToString(dr["skjemaid"]));
                                s_stat = tempdiag.UpdateEquipID(cFunctions.ObjectIdToString(dr["skjemaid"]));
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                                s_stat = tempdiag.Save ();
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                            }
                        }
                    }    
                    temds10.Tables.Clear();

                }

                // Conditions are found through their stored values. The subquery collects the
                // condition ids for this equipment from t160tilstander, and the outer query
                // returns those that have at least one row in t161tilstander_verdi. Unlike the
                // other stages, this one reads row 0 of ds_object.
                if(s_ans == "Yes")
                {
                    //Tilstander med tilstandsverdier

                    DataSet temds5 = new DataSet();
                    s_stat = activeconn.GetDataSet(ref temds5, "t161tilstander_verdi", 
                        "select tilst_objectid from t161tilstander_verdi where tilst_objectid in "+
                        "(select objectid from t160tilstander where uts_objectid = " + 
                        cFunctions.ObjectIdToString(this.ds_object.Tables["utstyr"].Rows[0]["objid"])+")");
                    if(s_stat != "OK")
                    {
                        throw new cDBException (s_stat);
                    }

                    if(temds5.Tables[0].Rows.Count > 0)
                    {
                        if(b_ignoreerrors == false)
                        {
                            // Equipment of category "DP" gets its own block message and its own
                            // prompt text.
                            if(this.ds_object.Tables["utstyr"].Rows[0]["kategori"].ToString() == "DP")
                            {
                                throw new Exception (cJTApplicationText.GetUserMessage("EQUIPDELETE13"));
                            }
                            else
                            {
                                throw new Exception (cJTApplicationText.GetUserMessage("EQUIPDELETE8"));
                            }
                        }
                        if(b_ask == true)
                        {
                            if(this.ds_object.Tables["utstyr"].Rows[0]["kategori"].ToString() == "DP")
                            {
                                s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("EQUIPDELETE12"), cStartData.JTFormTitle);
                            }
                            else
                            {
                                s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("EQUIPDELETE9"), cStartData.JTFormTitle);
                            }
                        }
                        if(s_ans == "Yes")
                        {
                            foreach(DataRow dr in temds5.Tables[0].Rows)
                            {
                                cCondition tempcond = new cCondition(activeconn, cFunctions.ObjectIdToString(dr["tilst_objectid"]));
                                // For each condition the values are deleted and
                                // DeleteFromEquipment(true) is called before Save.
                                // DeleteFromEquipment(false) is called once the save has
                                // succeeded.
                                s_stat = tempcond.DeleteValues();
                                tempcond.DeleteFromEquipment(true);

                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                                s_stat = tempcond.Save ();
                                if(s_stat != "OK")
                                {
                                    throw new Exception (s_stat);
                                }
                                tempcond.DeleteFromEquipment(false);
                            }
                        }
                    }
                }

                // Marking every row in every table of ds_object as deleted covers the equipment
                // row and all loaded relation rows. Save on this object then applies these
                // deletions.
                if(s_ans == "Yes")
                {
                    foreach(DataTable temdt in this.ds_object.Tables)
                    {
                        foreach(DataRow dr in temdt.Rows) 
                        {
                            dr.Delete();
                        }
                    }
                }
                else
                {
                    s_stat = "Abort";
                }
            }
            catch (cDBException dbe)
            {
                s_stat = dbe.JTMessage;
            }
            catch(Exception e)
            {
                s_stat = e.Message;
            }

            return s_stat;
        }


        /// <summary>
        /// Ensures that every ancestor level named in drnew's key columns k1..k(nivaa-1) exists in
        /// utstyr, and creates any that are missing. The search starts from a default parent id:
        /// 50, or 53 for category "ADM". At each level whose key is neither "." nor empty, the key
        /// is ANDed onto a growing filter and the level is looked up. An existing row becomes the
        /// parent for the next level. If no row is found, a new equipment row is created under the
        /// current parent, saved, and used as the parent instead. Only the status is returned, not
        /// the final parent id.
        /// </summary>
        public static string InsertMissingParents(cDBConn conn, DataRow drnew)
        {
            string s_stat = "OK";

            try
            {
                string s_sql = "";

                int parentobj = 50; //Default

                if(drnew["kategori"].ToString() == "ADM")
                {
                    parentobj = 53; //Default
                }

                // Only the levels above the new row are walked. For nivaa 1 the loop never runs,
                // and "OK" is returned.
                int i_level = Convert.ToInt32(drnew["nivaa"]);
                for(int i =1;i<i_level;i++)
                {
                    string eqparam = drnew["k"+i.ToString()].ToString();
                    // A "." or an empty key marks an unused level, so it is skipped and left out
                    // of the filter.
                    if(eqparam != "." && eqparam.Length > 0)
                    {
                        // Single quotes are doubled so that the key can sit inside the SQL string
                        // literal.
                        string s_trans = "k" + i.ToString() + " = '"+drnew["k"+i.ToString()].ToString().Replace("'", "''")+"'";
                        if(s_sql.Length == 0)
                        {
                            s_sql = s_trans;
                        }
                        else
                        {
                            s_sql += " and "+s_trans;
                        }
                        DataSet valds = new DataSet();
                        // The lookup combines the level number with every non-skipped key above
                        // it. For example, with k1 = 'A' and k2 = 'B', level 2 queries nivaa = 2
                        // and k1 = 'A' and k2 = 'B'.
                        s_stat = conn.GetDataSet(ref valds, "utstyr", "select objid, parent_objid from utstyr where nivaa = "+i.ToString()+" and "+s_sql);
                        if(s_stat != "OK")
                        {
                            throw new cDBException (s_stat);
                        }
                        if(valds.Tables["utstyr"].Rows.Count > 0)
                        {
                            // If several rows match, the first one returned becomes the parent.
                            parentobj = Convert.ToInt32(valds.Tables["utstyr"].Rows[0]["objid"]);
                        }
                        else
                        {
                            // The new ancestor is created under the current parent with drnew's
                            // category. Its own level key is then copied from drnew before saving.
                            cEquipment newpar = new cEquipment (conn);
                            newpar.NewObject(parentobj.ToString(), drnew["kategori"].ToString(), null);
                            newpar.DSObject.Tables["utstyr"].Rows[0]["k"+i.ToString()] = drnew["k"+i.ToString()].ToString();
                            s_stat = newpar.Save ();
                            if(s_stat != "OK")
                            {
                                throw new Exception (s_stat);
                            }
                            // The saved objid becomes the parent for the next level down.
                            parentobj = Convert.ToInt32(newpar.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                        }
                    }
                }
            }
            catch (JTDBConn.cDBException dbe)
            {
                s_stat = dbe.JTMessage;
            }
            catch(Exception e)
            {
                s_stat = e.Message;
            }

            return s_stat;
        }

        /// <summary>
        /// Convenience overload: it commits its own transaction and passes an empty store code, so
        /// any linked individual is deleted rather than moved to a store.
        /// </summary>
        public static string DeleteEquipment(cDBConn conn, string s_nodecode)
        {
            return DeleteEquipment(conn, s_nodecode, true);
        }

        /// <summary>
        /// Passes an empty store code, so any linked individual is deleted rather than moved to a
        /// store.
        /// </summary>
        public static string DeleteEquipment(cDBConn conn, string s_nodecode, bool b_commit)
        {
            return DeleteEquipment(conn, s_nodecode, b_commit, "");
        }

        /// <summary>
        /// Loads the equipment by s_nodecode, deletes it through DeleteData without prompts, and
        /// saves. When b_commit is true the work is wrapped in a transaction that is begun and
        /// committed here. When it is false, the caller owns the transaction. Any failure rolls
        /// back the connection and returns the error text.
        /// </summary>
        public static string DeleteEquipment(cDBConn conn, string s_nodecode, bool b_commit, string s_store)
        {
            string s_stat = "OK";

            try
            {
                if(b_commit == true)
                {
                    conn.BeginTransaction();
                }
                cEquipment tempeq = new cEquipment (conn, s_nodecode);
                if(tempeq != null)
                {
                    if(b_commit)
                    {
                        s_stat = tempeq.DeleteData(0, false, s_store);
                    }
                    else
                    {
                        s_stat = tempeq.DeleteData(0, false, s_store);
                    }
                    if(s_stat != "OK")
                    {
                        throw new Exception (s_stat); 
                    }
                    s_stat = tempeq.Save ();
                    if(s_stat != "OK")
                    {
                        throw new Exception (s_stat); 
                    }
                    if(b_commit == true)
                    {
                        conn.Commit ();
                    }
                    // Dispose is reached only on the success path. On an exception the loaded
                    // object is not disposed here.
                    tempeq.Dispose ();
                }
            }
            catch (JTDBConn.cDBException dbe)
            {
                // Rollback is called in both catch blocks whatever the value of b_commit.
                conn.Rollback ();
                s_stat = dbe.JTMessage;
            }
            catch(Exception e)
            {
                conn.Rollback ();
                s_stat = e.Message;
            }
            return s_stat;
        }

        /// <summary>
        /// Renames an equipment node. EquipmentCode returns the key columns k1..k10 at indices
        /// 0..9, the name at index 10 and the level at index 12. For categories "U", "ADM",
        /// "MASTERB" and "DP", the new text must have the form "number - name". The number is
        /// changed only if it differs from the old number, and the name is updated separately when
        /// it changes. Every update runs in its own transaction and stamps the current user and
        /// sysdate.
        /// </summary>
        public static string UpdateName(cDBConn conn, cNodeType updnode, string s_newtext)
        {
            string s_stat = "OK";

            try
            {
                string[] s_equcode = cCommonSQL.EquipmentCode(conn, updnode.NodeCode);
                int i_nivaa = Convert.ToInt32(s_equcode[12]);
                string s_oldname = s_equcode[10];
                // The node's own number is the key at its own level. For example, at nivaa 3 it is
                // s_equcode[2], which is k3.
                string s_oldnumber = s_equcode[i_nivaa-1];
                string s_newname = s_newtext;

                if(updnode.ObjectCategory == "U" || updnode.ObjectCategory == "ADM" || updnode.ObjectCategory == "MASTERB")
                {
                    // The separator must start within the first 11 characters. For "P-101 - Pump",
                    // pos is 5, the number is "P-101" and the name is "Pump". A missing separator,
                    // or one starting at index 11 or later, is rejected.
                    int pos = s_newtext.IndexOf(" - ");
                    if(pos > 10 || pos < 0)
                    {
                        throw new Exception (cJTApplicationText.GetUserMessage("NOTVALIDEQUIPINFO"));
                    }

                    string s_newnumber = s_newtext.Substring(0, pos);
                    s_newname = s_newtext.Substring(pos+3);
                    if(s_newnumber != s_oldnumber)
                    {
                        string s_where = "";
                        string s_where2 = "";

                        // s_where matches the current key path up to this level. s_where2 is the
                        // same path with the node's own level replaced by the new number, so it
                        // describes where the node would move to.
                        for(int i = 1;i<=i_nivaa;i++)
                        {
                            if(s_where.Length == 0)
                            {
                                s_where = "k"+i.ToString()+" = '"+s_equcode[i-1].Replace("'", "''")+"'";
                                if(i == i_nivaa)
                                {
                                    s_where2 = "k"+i.ToString()+" = '"+s_newnumber.Replace("'", "''")+"'";
                                }
                                else
                                {
                                    s_where2 = "k"+i.ToString()+" = '"+s_equcode[i-1].Replace("'", "''")+"'";
                                }
                            }
                            else
                            {
                                s_where = s_where + " and k"+i.ToString()+" = '"+s_equcode[i-1].Replace("'", "''")+"'";
                                if(i == i_nivaa)
                                {
                                    s_where2 = s_where2 + " and k"+i.ToString()+" = '"+s_newnumber.Replace("'", "''")+"'";
                                }
                                else
                                {
                                    s_where2 = s_where2 + " and k"+i.ToString()+" = '"+s_equcode[i-1].Replace("'", "''")+"'";
                                }
                            }
                        }

                        // After the loop both filters are also restricted to the node's category.
                        // The else branch applies only when nivaa is below 1.
                        if(s_where.Length > 0)
                        {
                            s_where = s_where + " and kategori = '" + updnode.ObjectCategory + "'";
                            s_where2 = s_where2 + " and kategori = '" + updnode.ObjectCategory + "'";
                        }
                        else
                        {
                            s_where = "kategori = '" + updnode.ObjectCategory + "'";
                            s_where2 = "kategori = '" + updnode.ObjectCategory + "'";
                        }

                        DataSet temds = new DataSet();
                        // If any equipment already exists at this level with the new key path, the
                        // rename is refused with EQUIPEXISTS.
                        s_stat = conn.GetDataSet(ref temds, "utstyr", "select objid from utstyr where nivaa = "+i_nivaa.ToString()+" and "+s_where2);
                        if(temds.Tables["utstyr"].Rows.Count > 0)
                        {
                            throw (new cDBException (cJTApplicationText.GetUserMessage("EQUIPEXISTS")));
                        }

                        conn.BeginTransaction();
                        int i_count = 0;
                        // The update changes the level key both on the node itself and on deeper
                        // rows that share its old key path. This carries the new number down to
                        // all descendants.
                        conn.NewUpdateCommand("update utstyr set k"+i_nivaa+" = '"+s_newnumber.Replace("'", "''")+"', endret_av='"+JTLib.cStartData.JTUser+
                            "', endret_dato=sysdate where (objid = "+updnode.NodeCode + "or nivaa > "+i_nivaa.ToString()+") and "+s_where);
                        s_stat = conn.ExecuteUpdateSQL(ref i_count);
                        if(s_stat != "OK")
                        {
                            throw new cDBException (s_stat);
                        }
                        conn.Commit ();
                        if(s_stat != "OK")
                        {
                            throw new cDBException (s_stat);
                        }
                    }
                }
                else if(updnode.ObjectCategory == "DP")
                {
                    int pos = s_newtext.IndexOf(" - ");
                    if(pos > 10 || pos < 0)
                    {
                        throw new Exception (cJTApplicationText.GetUserMessage("NOTVALIDEQUIPINFO"));
                    }

                    string s_newnumber = s_newtext.Substring(0, pos);
                    s_newname = s_newtext.Substring(pos+3);
                    if(s_newnumber != s_oldnumber)
                    {
                        conn.BeginTransaction();
                        int i = 0;
                        conn.NewUpdateCommand("update utstyr set k1 = '"+s_newnumber.Replace("'", "''")+"', endret_av='"+JTLib.cStartData.JTUser+
                            "', endret_dato=sysdate where kategori = '"+updnode.ObjectCategory+"' and k1 = '"+s_oldnumber.Replace("'", "''")+"' and objid = "+updnode.NodeCode);
                        s_stat = conn.ExecuteUpdateSQL(ref i);
                        if(s_stat != "OK")
                        {
                            throw new cDBException (s_stat);
                        }
                        conn.Commit ();
                    }
                }
                // For categories other than those handled above, the whole input text is taken as
                // the new name, and only navn is updated.
                if(s_newname != s_oldname)
                {
                    conn.BeginTransaction();
                    int i = 0;
                    conn.NewUpdateCommand("update utstyr set navn = '"+s_newname.Replace("'", "''")+"', endret_av='"+JTLib.cStartData.JTUser+
                        "', endret_dato=sysdate where objid = "+updnode.NodeCode);
                    s_stat = conn.ExecuteUpdateSQL(ref i);
                    if(s_stat != "OK")
                    {
                        throw new cDBException (s_stat);
                    }
                    conn.Commit ();
                }

            }
            catch (JTDBConn.cDBException dbe)
            {
                conn.Rollback ();
                s_stat = dbe.JTMessage;
            }
            catch(Exception e)
            {
                conn.Rollback ();
                s_stat = e.Message;
                // Besides returning the error text, non-database exceptions are also passed to the
                // standard exception handler.
                JTUserMessage.cUserMessage.ExceptionHandling(e);
            }

            return s_stat;
        }

        /// <summary>
        /// Loads condition s_newcond into ds_object: once in full under t160tilstander, and then as
        /// the rows with paramnr -4 through -8 under the tables suffixed _l, _d, _v, _n and _p.
        /// Errors are shown to the user instead of returned, and any tables loaded before the
        /// failure stay in the dataset.
        /// </summary>
        public void GetNewCondParam(string s_newcond)
        {
            string s_stat = "OK";
            
            try
            {
                s_stat = this.activeconn.GetDataSet(ref ds_object, "t160tilstander", cRelTables.Select_t160tilstander + " where objectid = "+s_newcond);
                if(s_stat != "OK")
                {
                    throw new cDBException (s_stat);
                }
                s_stat = this.activeconn.GetDataSet(ref ds_object, "t160tilstander_l", cRelTables.Select_t160tilstander + " where paramnr = -4 and objectid = "+s_newcond);
                if(s_stat != "OK")
                {
                    throw new cDBException (s_stat);
                }
                s_stat = this.activeconn.GetDataSet(ref ds_object, "t160tilstander_d", cRelTables.Select_t160tilstander + " where paramnr = -5 and objectid = "+s_newcond);
                if(s_stat != "OK")
                {
                    throw new cDBException (s_stat);
                }
                s_stat = this.activeconn.GetDataSet(ref ds_object, "t160tilstander_v", cRelTables.Select_t160tilstander + " where paramnr = -6 and objectid = "+s_newcond);
                if(s_stat != "OK")
                {
                    throw new cDBException (s_stat);
                }
                s_stat = this.activeconn.GetDataSet(ref ds_object, "t160tilstander_n", cRelTables.Select_t160tilstander + " where paramnr = -7 and objectid = "+s_newcond);
                if(s_stat != "OK")
                {
                    throw new cDBException (s_stat);
                }
                s_stat = this.activeconn.GetDataSet(ref ds_object, "t160tilstander_p", cRelTables.Select_t160tilstander + " where paramnr = -8 and objectid = "+s_newcond);
                if(s_stat != "OK")
                {
                    throw new cDBException (s_stat);
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch(Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Runs the given SQL and returns true if it yields at least one row. Query errors are
        /// shown to the user, and the method returns false.
        /// </summary>
        private static bool CheckExist(cDBConn conn, string s_existsql)
        {
            string s_stat = "OK";
            bool b_return = false;
            
            try
            {
                DataSet tempds = new DataSet();
                s_stat = conn.GetDataSet(ref tempds, "utstyr", s_existsql);
                if(s_stat != "OK")
                {
                    throw new cDBException (s_stat);
                }
                if(tempds.Tables[0].Rows.Count > 0)
                {
                    b_return = true;
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch(Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }

            return b_return;
        }
        /// <summary>
        /// Reports whether any equipment flagged individoppf = 'J' shares this object's key path.
        /// The filter always includes k1 and adds each of k2..k10 that is not ".". It therefore
        /// matches the object itself as well as deeper rows under the same keys. EquipmentCode is
        /// called before the try block, so its exceptions reach the caller. Any failure inside the
        /// try block makes the method return false.
        /// </summary>
        public static bool HasChildIndividuals(cDBConn conn, string s_functionalObjid)
        {
            string[] s_equcode = cCommonSQL.EquipmentCode(conn, s_functionalObjid);
            string s_stat = "OK";
            bool b_return = false;
            
            try
            {
                string s_where = " k1 = '" + s_equcode[0].ToString().Replace("'", "''")+"'";
                if(s_equcode[9] != ".")
                {
                    s_where += " and k10 = '" + s_equcode[9].ToString().Replace("'", "''")+"'";
                }
                if(s_equcode[8] != ".")
                {
                    s_where += " and k9 = '" + s_equcode[8].ToString().Replace("'", "''")+"'";
                }
                if(s_equcode[7] != ".")
                {
                    s_where += " and k8 = '" + s_equcode[7].ToString().Replace("'", "''")+"'";
                }
                if(s_equcode[6] != ".")
                {
                    s_where += " and k7 = '" + s_equcode[6].ToString().Replace("'", "''")+"'";
                }
                if(s_equcode[5] != ".")
                {
                    s_where += " and k6 = '" + s_equcode[5].ToString().Replace("'", "''")+"'";
                }
                if(s_equcode[4] != ".")
                {
                    s_where += " and k5 = '" + s_equcode[4].ToString().Replace("'", "''")+"'";
                }
                if(s_equcode[3] != ".")
                {
                    s_where += " and k4 = '" + s_equcode[3].ToString().Replace("'", "''")+"'";
                }
                if(s_equcode[2] != ".")
                {
                    s_where += " and k3 = '" + s_equcode[2].ToString().Replace("'", "''")+"'";
                }
                if(s_equcode[1] != ".")
                {
                    s_where += " and k2 = '" + s_equcode[1].ToString().Replace("'", "''")+"'";
                }
                string sSQL = "";
                sSQL = "select objid from utstyr where individoppf = 'J' and (" + s_where+")";
                DataTable temptable = new DataTable();
                s_stat = conn.GetDataTable(ref temptable, sSQL);
                if(s_stat != "OK")
                {
                    throw new cDBException (s_stat);
                }

                if(temptable.Rows.Count>0)
                {
                    b_return = true;
                }
            }
            catch(Exception)
            {
            }

            return b_return;
        }
        /// <summary>
        /// Copies s_oldobj to s_newobj through PasteEquipment with the move flag set to false and
        /// no new equipment code.
        /// </summary>
        public static string CopyEquipment(cDBConn conn, string s_newobj, string s_oldobj)
        {
            return PasteEquipment(conn, false, s_newobj, s_oldobj, null);
        }

        /// <summary>
        /// Public move: PasteEquipment with the move flag set to true and no new equipment code.
        /// </summary>
        public static string MoveEquipment(cDBConn conn, string s_newobj, string s_oldobj)
        {
            return MoveEquipment(conn, s_newobj, s_oldobj, null);
        }

        /// <summary>
        /// This overload also lets a new equipment code be passed on to PasteEquipment.
        /// </summary>
        private static string MoveEquipment(cDBConn conn, string s_newobj, string s_oldobj, string s_newequipmentcode)
        {
            return PasteEquipment(conn, true, s_newobj, s_oldobj, s_newequipmentcode);
        }
    }
}
