/*
 * Builds DataTable schemas, parameterised SQL command setups and save routines for a job table, a
 * relation table and several technical-value tables, all working through the shared activeconn
 * object. For each table, a Set_..._Command method registers SQL text with positional "?"
 * placeholders and then adds one parameter per placeholder in the same order. The Save_... methods
 * prepare the rows of a DataSet table, register the matching command and pass the table to
 * activeconn to insert, update or delete. Several methods seed new Added rows from lookup queries,
 * so a later insert save writes them. Save routines return "OK" on success and otherwise an error
 * text instead of throwing.
 */
using System;
using System.Data;
using JTUserMessage;
using JTDBConn;

namespace WELDEBEX
{
    ///<summary>
    ///Data access for relation tables and technical detail tables.
    ///</summary>

    public partial class cRelTables : IDisposable
    {
        /// <summary>
        /// Stamps s_objectid on each Added row of t238sja_jobb and then inserts the table's rows
        /// through activeconn. When ds has no t238sja_jobb table, nothing runs and "OK" is
        /// returned.
        /// </summary>
        internal string Save_t238sja_jobb_insert(ref DataSet ds , string s_objectid )
        {
          // Starting at "OK" means a call that finds nothing to save reports success.
          string s_ret = "OK";
  
          try
          {
            DataTable dtbl = ds.Tables["t238sja_jobb"];
            
            if (dtbl != null)
            {
              DataRow dr;
              
              for (int i = 0; i < dtbl.Rows.Count; i++)
              {
                dr = dtbl.Rows[i];
                // Only new rows get the owning object id; rows that already came from the database
                // keep the id they have.
                if (dr.RowState == DataRowState.Added)
                {
                  dr["objectid"] = s_objectid;
                  // Ends any pending edit on the row so the value just set is part of the row the
                  // insert reads.
                  dr.EndEdit();
                }
              }
              // The insert command is registered on activeconn right before InsertIntoTable, which
              // runs against the command set there.
              Set_t238sja_jobb_InsertCommand();
              
              s_ret = activeconn.InsertIntoTable(ref dtbl);
              // A non-OK result is thrown as cDBException so it leaves through the same catch as
              // every other failure and ends up as the returned text.
              if (s_ret != "OK")
              {
                throw new cDBException (s_ret);
              }
              dtbl = null;
            }
          }
          catch (JTDBConn.cDBException Exc)
          {
                // A cDBException carries its text in JTMessage; any other exception contributes
                // its Message.
                s_ret = Exc.JTMessage;
          }
          catch (System.Exception Exc)
          {
            s_ret = Exc.Message;
          }
          finally
          {

          }
        
          return s_ret;
        }



        /// <summary>
        /// Update counterpart of Save_t238sja_jobb_insert: ends edits on Modified rows and passes
        /// the table to UpdateTable. Returns "OK" when the table is absent or the update succeeds,
        /// otherwise the error text.
        /// </summary>
        internal string Save_t238sja_jobb_update(ref DataSet ds)
        {
          string s_ret = "OK";
  
          try
          {
            DataTable dtbl = ds.Tables["t238sja_jobb"];
            
            if (dtbl != null)
            {
              DataRow dr;
              
              for (int i = 0; i < dtbl.Rows.Count; i++)
              {
                dr = dtbl.Rows[i];
                // Added and Unchanged rows are left alone here; which rows UpdateTable writes is
                // decided by activeconn, not by this loop.
                if (dr.RowState == DataRowState.Modified)
                {
                  dr.EndEdit();
                }
              }
              // Registered before each UpdateTable call so the update runs with the t238sja_jobb
              // command and its parameters.
              Set_t238sja_jobb_UpdateCommand();
              
              s_ret = activeconn.UpdateTable(ref dtbl);
              if (s_ret != "OK")
              {
                throw new cDBException (s_ret);
              }
              dtbl = null;
            }
          }
          catch (JTDBConn.cDBException Exc)
          {
                s_ret = Exc.JTMessage;
          }
          catch (System.Exception Exc)
          {
            s_ret = Exc.Message;
          }
          finally
          {

          }
        
          return s_ret;
        }


        /// <summary>
        /// Seeds t238sja_jobb in ds with one new row for every row of t239sja_konf, each carrying
        /// that row's sjapkt_nr. The rows stay Added, so a later Save_t238sja_jobb_insert writes
        /// them and stamps their objectid.
        /// </summary>
        internal void AddSJA (ref DataSet ds)
        {
          string s_ret = "OK";
          DataSet ds_taskProcDetails = new DataSet ();

          try
          {
            // Reads only the sjapkt_nr column; the whole t239sja_konf table is returned, with no
            // filter.
            s_ret = activeconn.GetDataSet (ref ds_taskProcDetails, "t239sja_konf", "select sjapkt_nr from t239sja_konf");
            if (s_ret != "OK")
            {
              throw new JTDBConn.cDBException (s_ret);
            }

            // An empty lookup result adds no rows and shows no message.
            if (ds_taskProcDetails.Tables[0].Rows.Count > 0)
            {
              DataRow dr_equip = null;
              foreach (DataRow dr in ds_taskProcDetails.Tables[0].Rows)
              {
                dr_equip = ds.Tables["t238sja_jobb"].NewRow() ;
                // Every seeded row gets sja_nr 1; e.g. three rows in t239sja_konf give three Added
                // rows, all with sja_nr 1 and their own sjapkt_nr.
                dr_equip["sja_nr"] = 1;
                dr_equip["sjapkt_nr"] = dr["sjapkt_nr"];
                ds.Tables["t238sja_jobb"].Rows.Add(dr_equip);
              }
            }

          }
          catch (JTDBConn.cDBException Exc)
          {
                // Only database errors are shown to the user; any other exception, such as ds
                // having no t238sja_jobb table, goes to the caller.
                JTUserMessage.cUserMessage.ShowMessage(Exc.JTMessage);
          }
        }



        /// <summary>
        /// For å sette SelectString mot t73rel_jobbspes.
        /// </summary>
        public string Select_t73rel_jobbspes
        {
          // Returns the text held in sel_t73rel_jobbspes unchanged.
          get {return sel_t73rel_jobbspes ;}
        }

        /// <summary>
        /// Method for setting DeleteCommand
        /// </summary>
        public void Set_t73rel_jobbspes_DeleteCommand()
        {
          // Registers the delete for t73rel_jobbspes, keyed by the pair objectid_a and objectid_b.
          // Any exception while registering is swallowed, so a failure only shows up when the
          // delete is run.
          try
          {
            // Placeholders are positional: the first registered parameter fills objectid_a and the
            // second objectid_b, so the order of registration must match the SQL.
            string s_sql = "Delete from t73rel_jobbspes where objectid_a = ? and objectid_b = ?";

            activeconn.NewDeleteCommand (s_sql);
            activeconn.NewParameterOld ("Delete", "objectid_a", "int" , 0);
            activeconn.NewParameterOld ("Delete", "objectid_b", "int" , 0);
          }
          catch (System.Exception) {}
        }




        /// <summary>
        /// Method for setting InsertCommand
        /// </summary>
        private void Set_t73rel_jobbspes_InsertCommand()
        {
          // Registers the insert for t73rel_jobbspes; exceptions during registration are
          // swallowed.
          try
          {
            // Three placeholders, filled in order by the three parameters below; rel_k is
            // registered with size 10.
            string s_sql = "Insert into t73rel_jobbspes (objectid_a, objectid_b, rel_k) values (?, ?, ?)"
                      ;

            activeconn.NewInsertCommand (s_sql);
            activeconn.NewParameter ("Insert", "objectid_a", "int" , 0);
            activeconn.NewParameter ("Insert", "objectid_b", "int" , 0);
            activeconn.NewParameter ("Insert", "rel_k", "varchar2" , 10);
          }
          catch (System.Exception) {}
        }




        /// <summary>
        /// Method for setting UpdateCommand
        /// </summary>
        public void Set_t73rel_jobbspes_UpdateCommand()
        {
          // Registers the update for t73rel_jobbspes; exceptions during registration are
          // swallowed.
          try
          {
            // Five placeholders: the first three take the set values and the last two, registered
            // through NewParameterOld, feed the where clause, so the five registrations must stay
            // in this order.
            string s_sql = "Update t73rel_jobbspes set objectid_a = ?, objectid_b = ?, rel_k = ? where objectid_a = ? and objectid_b = ?";

            activeconn.NewUpdateCommand (s_sql);
            activeconn.NewParameterNew ("Update", "objectid_a", "int" , 0);
            activeconn.NewParameterNew ("Update", "objectid_b", "int" , 0);
            activeconn.NewParameter ("Update", "rel_k", "varchar2" , 10);
            activeconn.NewParameterOld ("Update", "objectid_a", "int" , 0);
            activeconn.NewParameterOld ("Update", "objectid_b", "int" , 0);
          }
          catch (System.Exception) {}
        }



        /// <summary>
        /// Method for setting DataTable for t73rel_jobbspes
        /// </summary>
        public void t73rel_jobbspes_DataSet (ref DataSet ds_object, string s_tablename )
        {
          // Adds an empty t73rel_jobbspes-shaped table named s_tablename to ds_object, with the
          // same three columns the insert command uses.
          try
          {
            DataTable dtbl = new DataTable (s_tablename);
            dtbl.Columns.Add (new DataColumn ("objectid_a", typeof(Int32)));
            dtbl.Columns.Add (new DataColumn ("objectid_b", typeof(Int32)));
            dtbl.Columns.Add (new DataColumn ("rel_k", typeof(string)));

            // Any exception, such as ds_object already holding a table with this name, is
            // swallowed and ds_object is left without the new table.
            ds_object.Tables.Add (dtbl);
          }
          catch (System.Exception) {}
        }

        /// <summary>
        /// Legge til en ny datarad for t73rel_jobbspes.
        /// </summary>
        internal string InsertNewRow_t73rel_jobbspes(ref DataSet ds, string s_table )
        {
          // Adds one new row with every column DBNull to the table named s_table, creating that
          // table's schema first if ds lacks it. Returns "OK" or the exception text.
          string s_ret = "OK";

          try
          {
            // s_table can be any name, e.g. t73rel_jobbspes_a, so one schema serves the three
            // relation tables the save methods look for.
            if (ds.Tables[s_table] == null)
            {
              t73rel_jobbspes_DataSet (ref ds, s_table);
            }
            // The row is left empty; Save_t73rel_jobbspes_insert later fills the empty id side
            // with the saved object's id.
            DataRow masterRow = ds.Tables[s_table].NewRow ();

            ds.Tables[s_table].Rows.Add (masterRow);
          }
          catch (JTDBConn.cDBException Exc)
          {
            s_ret = Exc.JTMessage;
          }
          catch (System.Exception Exc)
          {
            s_ret = Exc.Message;
          }

          return s_ret;
        }

        



        /// <summary>
        /// Deletes through t73rel_jobbspes, then t73rel_jobbspes_a, then t73rel_jobbspes_b, each
        /// with the same delete command. A table missing from ds is skipped, and the first failure
        /// stops the remaining tables and returns its text.
        /// </summary>
        internal string Save_t73rel_jobbspes_delete(ref DataSet ds)
        {
          string s_ret = "OK";

          try
          {
      


            DataTable dtbl = ds.Tables["t73rel_jobbspes"];
            if (dtbl != null)
            {
              // The command is registered before each table so every DeleteFromTable call runs
              // with the relation delete command.
              Set_t73rel_jobbspes_DeleteCommand();
              s_ret = activeconn.DeleteFromTable(ref dtbl);
            }
            // Sits outside the if so it also runs for a skipped table; s_ret is still "OK" then,
            // because an earlier failure would already have thrown.
            if (s_ret != "OK")
            {
              throw new cDBException (s_ret);
            }
            dtbl = null;




            dtbl = ds.Tables["t73rel_jobbspes_a"];
            if (dtbl != null)
            {
              Set_t73rel_jobbspes_DeleteCommand();
              s_ret = activeconn.DeleteFromTable(ref dtbl);
            }
            if (s_ret != "OK")
            {
              throw new cDBException (s_ret);
            }
            dtbl = null;




            dtbl = ds.Tables["t73rel_jobbspes_b"];
            if (dtbl != null)
            {
              Set_t73rel_jobbspes_DeleteCommand();
              s_ret = activeconn.DeleteFromTable(ref dtbl);
            }
            if (s_ret != "OK")
            {
              throw new cDBException (s_ret);
            }
            dtbl = null;



          }
          catch (JTDBConn.cDBException Exc)
          {
            s_ret = Exc.JTMessage;
          }
          catch (System.Exception Exc)
          {
            s_ret = Exc.Message;
          }
          finally
          {
          }
        
          return s_ret;
        }
        




        /// <summary>
        /// Inserts new relation rows from the same three tables in the same order, filling in
        /// s_objid on the side of each Added row that is still empty. The first failing table stops
        /// the rest and its text is returned.
        /// </summary>
        internal string Save_t73rel_jobbspes_insert(ref DataSet ds, string s_objid )
        {
          string s_ret = "OK";
  
          try
          {
            DataTable dtbl = ds.Tables["t73rel_jobbspes"];
            if (dtbl != null)
            {
              DataRow dr;
              
              for (int i = 0; i < dtbl.Rows.Count; i++)
              {
                dr = dtbl.Rows[i];
                if (dr.RowState == DataRowState.Added)
                {
                  // DBNull.ToString() is empty, so a missing id counts as empty. objectid_a is
                  // filled first, else objectid_b; e.g. a row with objectid_a DBNull and
                  // objectid_b 42, saved with s_objid "17", becomes (17, 42). A row with both
                  // sides set is inserted unchanged.
                  if (dr["objectid_a"].ToString().Length == 0)
                  { dr["objectid_a"] = s_objid; }
                  else if (dr["objectid_b"].ToString().Length == 0)
                  { dr["objectid_b"] = s_objid; }
                  dr.EndEdit();
                }
              }
              Set_t73rel_jobbspes_InsertCommand();
              
              s_ret = activeconn.InsertIntoTable(ref dtbl);
              if (s_ret != "OK")
              {
                throw new cDBException (s_ret);
              }
              dtbl = null;
            }

            dtbl = ds.Tables["t73rel_jobbspes_a"];
            if (dtbl != null)
            {
              DataRow dr;
              for (int i = 0; i < dtbl.Rows.Count; i++)
              {
                dr = dtbl.Rows[i];
                if (dr.RowState == DataRowState.Added)
                {
                  // In the _a table the saved object always goes on the a side; objectid_b keeps
                  // whatever the caller set.
                  if (dr["objectid_a"].ToString().Length == 0)
                  { dr["objectid_a"] = s_objid; }
                  dr.EndEdit();
                }
              }
              Set_t73rel_jobbspes_InsertCommand();
              s_ret = activeconn.InsertIntoTable(ref dtbl);
              if (s_ret != "OK")
              {
                throw new cDBException (s_ret);
              }
              dtbl = null;
            }

            dtbl = ds.Tables["t73rel_jobbspes_b"];
            if (dtbl != null)
            {
              DataRow dr;
              for (int i = 0; i < dtbl.Rows.Count; i++)
              {
                dr = dtbl.Rows[i];
                if (dr.RowState == DataRowState.Added)
                {
                  // In the _b table the saved object always goes on the b side; objectid_a keeps
                  // whatever the caller set.
                  if (dr["objectid_b"].ToString().Length == 0)
                  { dr["objectid_b"] = s_objid; }
                  dr.EndEdit();
                }
              }
              Set_t73rel_jobbspes_InsertCommand();
              s_ret = activeconn.InsertIntoTable(ref dtbl);
              if (s_ret != "OK")
              {
                throw new cDBException (s_ret);
              }
              dtbl = null;
            }
          }
          catch (JTDBConn.cDBException Exc)
          {
                s_ret = Exc.JTMessage;
          }
          catch (System.Exception Exc)
          {
            s_ret = Exc.Message;
          }
          finally
          {
          }
        
          return s_ret;
        }




        /// <summary>
        /// Runs the update for Modified rows of the three relation tables, base table first, then
        /// _a, then _b. A missing table is skipped; the first failing table stops the rest and its
        /// text is returned.
        /// </summary>
        internal string Save_t73rel_jobbspes_update(ref DataSet ds)
        {
          string s_ret = "OK";
  
          try
          {
            DataTable dtbl = ds.Tables["t73rel_jobbspes"];
            if (dtbl != null)
            {
              DataRow dr;
              for (int i = 0; i < dtbl.Rows.Count; i++)
              {
                dr = dtbl.Rows[i];
                if (dr.RowState == DataRowState.Modified)
                {
                  dr.EndEdit();
                }
              }
              // The update command is registered again before each table, right before the
              // UpdateTable call that uses it.
              Set_t73rel_jobbspes_UpdateCommand();
              s_ret = activeconn.UpdateTable(ref dtbl);
              if (s_ret != "OK")
              {
                throw new cDBException (s_ret);
              }
              dtbl = null;
            }

            dtbl = ds.Tables["t73rel_jobbspes_a"];
            if (dtbl != null)
            {
              DataRow dr;
              for (int i = 0; i < dtbl.Rows.Count; i++)
              {
                dr = dtbl.Rows[i];
                if (dr.RowState == DataRowState.Modified)
                {
                  dr.EndEdit();
                }
              }
              Set_t73rel_jobbspes_UpdateCommand();
              s_ret = activeconn.UpdateTable(ref dtbl);
              if (s_ret != "OK")
              {
                throw new cDBException (s_ret);
              }
              dtbl = null;
            }

            dtbl = ds.Tables["t73rel_jobbspes_b"];
            if (dtbl != null)
            {
              DataRow dr;
              for (int i = 0; i < dtbl.Rows.Count; i++)
              {
                dr = dtbl.Rows[i];
                if (dr.RowState == DataRowState.Modified)
                {
                  dr.EndEdit();
                }
              }
              Set_t73rel_jobbspes_UpdateCommand();
              s_ret = activeconn.UpdateTable(ref dtbl);
              if (s_ret != "OK")
              {
                throw new cDBException (s_ret);
              }
              dtbl = null;
            }
          }
          catch (JTDBConn.cDBException Exc)
          {
                s_ret = Exc.JTMessage;
          }
          catch (System.Exception Exc)
          {
            s_ret = Exc.Message;
          }
          finally
          {

          }
        
          return s_ret;
        }




        /// <summary>
        /// For å sette SelectString mot t137uts_tekn.
        /// </summary>
        public string Select_t137uts_tekn
        {
          // Returns the text held in sel_t137uts_tekn unchanged.
          get {return sel_t137uts_tekn ;}
        }

        /// <summary>
        /// Method for setting DeleteCommand
        /// </summary>
        public void Set_t137uts_tekn_DeleteCommand()
        {
          // Registers the delete for t137uts_tekn, keyed by objid and tek_nr; exceptions while
          // registering are swallowed.
          try
          {
            string s_sql = "Delete from  t137uts_tekn where objid = ? and tek_nr = ?";

            activeconn.NewDeleteCommand (s_sql);
            activeconn.NewParameterOld ("Delete", "objid", "int" , 0);
            activeconn.NewParameterOld ("Delete", "tek_nr", "int" , 0);
          }
          catch (System.Exception) {}
        }




        /// <summary>
        /// Method for setting InsertCommand
        /// </summary>
        public void Set_t137uts_tekn_InsertCommand()
        {
          try
          {
            // Six placeholders matched in order by the six parameters below; tekn_verdi and
            // dok_link are registered with size 255, gruppering with 10.
            string s_sql = "Insert into t137uts_tekn (objid, tek_nr, tekn_verdi, sortering, gruppering, dok_link) values (?, ?, ?, ?, ?, ?)"
                      ;

            activeconn.NewInsertCommand (s_sql);
            activeconn.NewParameter ("Insert", "objid", "int" , 0);
            activeconn.NewParameter ("Insert", "tek_nr", "int" , 0);
            activeconn.NewParameter ("Insert", "tekn_verdi", "varchar2" , 255);

            activeconn.NewParameter ("Insert", "sortering", "int" , 0);
            activeconn.NewParameter ("Insert", "gruppering", "varchar2" , 10);
            activeconn.NewParameter ("Insert", "dok_link", "varchar2" , 255);
          }
          catch (System.Exception) {}
        }




        /// <summary>
        /// Method for setting UpdateCommand
        /// </summary>
        public void Set_t137uts_tekn_UpdateCommand()
        {
          try
          {
            // Eight placeholders: six set values, then objid and tek_nr for the where clause,
            // registered last through NewParameterOld so their order matches the SQL.
            string s_sql = "Update t137uts_tekn set objid = ?, tek_nr = ?, tekn_verdi = ?, sortering = ?, gruppering = ?, dok_link = ? where objid = ? and tek_nr = ? ";

            activeconn.NewUpdateCommand (s_sql);
            activeconn.NewParameterNew ("Update", "objid", "int" , 0);
            activeconn.NewParameterNew ("Update", "tek_nr", "int" , 0);
            activeconn.NewParameter ("Update", "tekn_verdi", "varchar2" , 255);

            activeconn.NewParameter ("Update", "sortering", "int" , 0);
            activeconn.NewParameter ("Update", "gruppering", "varchar2" , 10);
            activeconn.NewParameter ("Update", "dok_link", "varchar2" , 255);
            activeconn.NewParameterOld ("Update", "objid", "int" , 0);
            activeconn.NewParameterOld ("Update", "tek_nr", "int" , 0);
          }
          catch (System.Exception) {}
        }




        /// <summary>
        /// Method for setting DataTable for t137uts_tekn
        /// </summary>
        public void t137uts_tekn_DataSet (ref DataSet ds_object )
        {
            // Has no try block, so a table already named t137uts_tekn in ds_object makes
            // Tables.Add throw to the caller.
            DataTable dtbl = new DataTable ("t137uts_tekn");
            dtbl.Columns.Add (new DataColumn ("objid", typeof(Int32)));
            dtbl.Columns.Add (new DataColumn ("tek_nr", typeof(Int32)));
            dtbl.Columns.Add (new DataColumn ("tekn_verdi", typeof(string)));

            dtbl.Columns.Add (new DataColumn ("sortering", typeof(Int32)));
            dtbl.Columns.Add (new DataColumn ("gruppering", typeof(string)));
            dtbl.Columns.Add (new DataColumn ("dok_link", typeof(string)));

            ds_object.Tables.Add (dtbl);
        }

        /// <summary>
        /// Seeds t137uts_tekn with one Added row per technical type defined for equipment type
        /// sEquipType in t136tekn_type, each owned by i_objid. Returns nothing.
        /// </summary>
        public void InsertNewDetData (ref DataSet ds_equipment, string sEquipType, int i_objid)
        {
            string s_ret = "OK";
            DataSet ds_taskProcDetails = new DataSet ();

            try
            {
                // Single quotes are doubled so the value stays one SQL literal: "A'B" becomes
                // 'A''B'. A null sEquipType becomes '' and matches only rows whose utstyr_k is an
                // empty string.
                s_ret = activeconn.GetDataSet (ref ds_taskProcDetails, "t136tekn_type",
                                          sel_t136tekn_type + " where utstyr_k = '" + (sEquipType ?? string.Empty).Replace ("'", "''") + "'");
                if (s_ret != "OK")
                {
                    throw new JTDBConn.cDBException (s_ret);
                }

                // Depends on GetDataSet naming its result table "t136tekn_type"; no matching types
                // add no rows.
                if (ds_taskProcDetails.Tables["t136tekn_type"].Rows.Count > 0)
                {

                    DataRow dr_equip = null;

                    foreach (DataRow dr in ds_taskProcDetails.Tables["t136tekn_type"].Rows)
                    {
                        // ds_equipment must already hold a t137uts_tekn table, e.g. from
                        // t137uts_tekn_DataSet; otherwise NewRow throws a NullReferenceException
                        // that is not caught here.
                        dr_equip = ds_equipment.Tables["t137uts_tekn"].NewRow ();
                        dr_equip["objid"] = i_objid;
                        dr_equip["tek_nr"] = dr["tek_nr"];
                        // tek_nr, sortering and gruppering come from the type definition;
                        // tekn_verdi and dok_link stay DBNull.
                        dr_equip["sortering"] = dr["sortering"];
                        dr_equip["gruppering"] = dr["gruppering"];
                        ds_equipment.Tables["t137uts_tekn"].Rows.Add (dr_equip);
                    }
                }
            }
            catch (JTDBConn.cDBException Exc)
            {
                // A cDBException ends the method without a message or return value; any other
                // exception reaches the caller.
                s_ret = Exc.JTMessage;
            }
        }

        /// <summary>
        /// For å sette SelectString mot t270jobb_det.
        /// </summary>
        public string Select_t270jobb_det
        {
          // Returns the text held in sel_t270jobb_det unchanged.
          get {return sel_t270jobb_det ;}
        }

        /// <summary>
        /// Method for setting DeleteCommand
        /// </summary>
        public void Set_t270jobb_det_DeleteCommand()
        {
          // Registers the delete for t270jobb_det, keyed by objid and tek_nr; exceptions while
          // registering are swallowed.
          try
          {
            string s_sql = "Delete from  t270jobb_det where objid = ? and tek_nr = ?";

            activeconn.NewDeleteCommand (s_sql);
            activeconn.NewParameterOld ("Delete", "objid", "int" , 0);
            activeconn.NewParameterOld ("Delete", "tek_nr", "int" , 0);
          }
          catch (System.Exception) {}
        }




        /// <summary>
        /// Method for setting InsertCommand
        /// </summary>
        public void Set_t270jobb_det_InsertCommand()
        {
          try
          {
            // Same six columns and parameter order as the t137uts_tekn insert, against
            // t270jobb_det.
            string s_sql = "Insert into t270jobb_det (objid, tek_nr, tekn_verdi, sortering, gruppering, dok_link) values (?, ?, ?, ?, ?, ?)"
                      ;

            activeconn.NewInsertCommand (s_sql);
            activeconn.NewParameter ("Insert", "objid", "int" , 0);
            activeconn.NewParameter ("Insert", "tek_nr", "int" , 0);
            activeconn.NewParameter ("Insert", "tekn_verdi", "varchar2" , 255);

            activeconn.NewParameter ("Insert", "sortering", "int" , 0);
            activeconn.NewParameter ("Insert", "gruppering", "varchar2" , 10);
            activeconn.NewParameter ("Insert", "dok_link", "varchar2" , 255);
          }
          catch (System.Exception) {}
        }




        /// <summary>
        /// Method for setting UpdateCommand
        /// </summary>
        public void Set_t270jobb_det_UpdateCommand()
        {
          try
          {
            // Eight placeholders: six set values, then objid and tek_nr for the where clause,
            // registered last through NewParameterOld.
            string s_sql = "Update t270jobb_det set objid = ?, tek_nr = ?, tekn_verdi = ?, sortering = ?, gruppering = ?, dok_link = ? where objid = ? and tek_nr = ? ";

            activeconn.NewUpdateCommand (s_sql);
            activeconn.NewParameterNew ("Update", "objid", "int" , 0);
            activeconn.NewParameterNew ("Update", "tek_nr", "int" , 0);
            activeconn.NewParameter ("Update", "tekn_verdi", "varchar2" , 255);

            activeconn.NewParameter ("Update", "sortering", "int" , 0);
            activeconn.NewParameter ("Update", "gruppering", "varchar2" , 10);
            activeconn.NewParameter ("Update", "dok_link", "varchar2" , 255);
            activeconn.NewParameterOld ("Update", "objid", "int" , 0);
            activeconn.NewParameterOld ("Update", "tek_nr", "int" , 0);
          }
          catch (System.Exception) {}
        }




        /// <summary>
        /// Method for setting DataTable for t270jobb_det
        /// </summary>
        public void t270jobb_det_DataSet (ref DataSet ds_object )
        {
            // No try block, so a table already named t270jobb_det in ds_object makes Tables.Add
            // throw to the caller.
            DataTable dtbl = new DataTable ("t270jobb_det");
            dtbl.Columns.Add (new DataColumn ("objid", typeof(Int32)));
            dtbl.Columns.Add (new DataColumn ("tek_nr", typeof(Int32)));
            dtbl.Columns.Add (new DataColumn ("tekn_verdi", typeof(string)));

            dtbl.Columns.Add (new DataColumn ("sortering", typeof(Int32)));
            dtbl.Columns.Add (new DataColumn ("gruppering", typeof(string)));
            dtbl.Columns.Add (new DataColumn ("dok_link", typeof(string)));

            ds_object.Tables.Add (dtbl);
        }


        /// <summary>
        /// Seeds t270jobb_det with one Added row per entry in std_taskproc_det whose taskproc_code
        /// equals sEquipType, each owned by s_objid. Returns nothing.
        /// </summary>
        public void InsertNewJobDetData (ref DataSet ds_equipment, string sEquipType, string s_objid)
        {
            string s_ret = "OK";
            DataSet ds_taskProcDetails = new DataSet ();

            try
            {
                // Quotes are doubled as in InsertNewDetData; a null sEquipType is queried as ''.
                s_ret = activeconn.GetDataSet (ref ds_taskProcDetails, "std_taskproc_det", "select * from std_taskproc_det where taskproc_code = '" + (sEquipType ?? string.Empty).Replace ("'", "''") + "'");
                if (s_ret != "OK")
                {
                    throw new JTDBConn.cDBException (s_ret);
                }

                if (ds_taskProcDetails.Tables["std_taskproc_det"].Rows.Count > 0)
                {
                    DataRow dr_equip = null;
                    foreach (DataRow dr in ds_taskProcDetails.Tables["std_taskproc_det"].Rows)
                    {
                            // ds_equipment must already hold a t270jobb_det table; a missing table
                            // throws a NullReferenceException that is not caught here.
                            dr_equip = ds_equipment.Tables["t270jobb_det"].NewRow ();
                            // s_objid is a string; with the Int32 column from
                            // t270jobb_det_DataSet, a non-numeric value throws an
                            // ArgumentException, which the catch below does not handle.
                            dr_equip["objid"] = s_objid;
                            // isyindex becomes tek_nr and def_value the starting tekn_verdi;
                            // sortering, gruppering and dok_link stay DBNull.
                            dr_equip["tek_nr"] = dr["isyindex"];
                            dr_equip["tekn_verdi"] = dr["def_value"];
                            ds_equipment.Tables["t270jobb_det"].Rows.Add (dr_equip);
                    }
                }
            }
            catch (JTDBConn.cDBException Exc)
            {
                // A cDBException ends the method without a message or return value.
                s_ret = Exc.JTMessage;
            }
        }


        /// <summary>
        /// For å sette SelectString mot 234resdel_tekn
        /// </summary>
        public string Select_t234resdel_tekn
        {
            // Returns the text held in sel_t234resdel_tekn unchanged.
            get { return sel_t234resdel_tekn; }
        }

        /// <summary>
        /// Method for setting DeleteCommand
        /// </summary>
        public void Set_t234resdel_tekn_DeleteCommand()
        {
            try
            {
                // Keyed by resdel_k, a string registered with size 255, and tek_nr; exceptions
                // while registering are swallowed.
                string s_sql = "Delete from  t234resdel_tekn where resdel_k = ? and tek_nr = ?";
                
                activeconn.NewDeleteCommand (s_sql);
                activeconn.NewParameterOld ("Delete", "resdel_k", "varchar2", 255);
                activeconn.NewParameterOld ("Delete", "tek_nr", "int", 0);
            }
            catch (System.Exception) { }
        }




        /// <summary>
        /// Method for setting InsertCommand
        /// </summary>
        public void Set_t234resdel_tekn_InsertCommand()
        {
            try
            {
                // Six placeholders matched in order by the six parameters below.
                string s_sql = "Insert into t234resdel_tekn (resdel_k, tek_nr, tekn_verdi, sortering, gruppering, dok_link) values (?, ?, ?, ?, ?, ?)"
                          ;

                activeconn.NewInsertCommand (s_sql);
                activeconn.NewParameter ("Insert", "resdel_k", "varchar2", 255);
                activeconn.NewParameter ("Insert", "tek_nr", "int", 0);
                activeconn.NewParameter ("Insert", "tekn_verdi", "varchar2", 255);
                activeconn.NewParameter ("Insert", "sortering", "int", 0);
                activeconn.NewParameter ("Insert", "gruppering", "varchar2", 10);
                activeconn.NewParameter ("Insert", "dok_link", "varchar2", 255);
            }
            catch (System.Exception) { }
        }




        /// <summary>
        /// Method for setting UpdateCommand
        /// </summary>
        public void Set_t234resdel_tekn_UpdateCommand()
        {
            try
            {
                // Eight placeholders: six set values, then resdel_k and tek_nr for the where
                // clause, registered last through NewParameterOld.
                string s_sql = "Update t234resdel_tekn set resdel_k = ?, tek_nr = ?, tekn_verdi = ?, sortering = ?, gruppering = ?, dok_link = ? where resdel_k = ? and tek_nr = ? ";

                activeconn.NewUpdateCommand (s_sql);
                activeconn.NewParameterNew ("Update", "resdel_k", "varchar2", 255);
                activeconn.NewParameterNew ("Update", "tek_nr", "int", 0);
                activeconn.NewParameter ("Update", "tekn_verdi", "varchar2", 255);
                activeconn.NewParameter ("Update", "sortering", "int", 0);
                activeconn.NewParameter ("Update", "gruppering", "varchar2", 10);
                activeconn.NewParameter ("Update", "dok_link", "varchar2", 255);
                activeconn.NewParameterOld ("Update", "resdel_k", "varchar2", 255);
                activeconn.NewParameterOld ("Update", "tek_nr", "int", 0);
            }
            catch (System.Exception) { }
        }




        /// <summary>
        /// Method for setting DataTable for t234resdel_tekn
        /// </summary>
        public void t234resdel_tekn_DataSet(ref DataSet ds_object, string s_table)
        {
            // The table name comes from the caller, so the same schema can be added under several
            // names; adding a name that already exists throws to the caller.
            DataTable dtbl = new DataTable (s_table);
            dtbl.Columns.Add (new DataColumn ("resdel_k", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("tek_nr", typeof (Int32)));
            dtbl.Columns.Add (new DataColumn ("tekn_verdi", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("sortering", typeof (Int32)));
            dtbl.Columns.Add (new DataColumn ("gruppering", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("dok_link", typeof (string)));

            ds_object.Tables.Add (dtbl);
        }


        /// <summary>
        /// Seeds the table named s_table with one Added row per technical type defined for
        /// sEquipType in t136tekn_type, each tagged with s_resdel instead of an object id. Returns
        /// nothing.
        /// </summary>
        public void InsertNewResdelDetData(ref DataSet ds_equipment, string s_table, string sEquipType, string s_resdel)
        {
            string s_ret = "OK";
            DataSet ds_taskProcDetails = new DataSet ();

            try
            {
                // Same quoted lookup as InsertNewDetData: single quotes doubled, null queried as
                // ''.
                s_ret = activeconn.GetDataSet (ref ds_taskProcDetails, "t136tekn_type",
                                          sel_t136tekn_type + " where utstyr_k = '" + (sEquipType ?? string.Empty).Replace ("'", "''") + "'");
                if (s_ret != "OK")
                {
                    throw new JTDBConn.cDBException (s_ret);
                }

                if (ds_taskProcDetails.Tables["t136tekn_type"].Rows.Count > 0)
                {

                    DataRow dr_equip = null;
                    foreach (DataRow dr in ds_taskProcDetails.Tables["t136tekn_type"].Rows)
                    {
                        // s_table must name a table already in ds_equipment, e.g. one made by
                        // t234resdel_tekn_DataSet; otherwise a NullReferenceException reaches the
                        // caller.
                        dr_equip = ds_equipment.Tables[s_table].NewRow ();
                        dr_equip["resdel_k"] = s_resdel;
                        dr_equip["tek_nr"] = dr["tek_nr"];
                        dr_equip["sortering"] = dr["sortering"];
                        dr_equip["gruppering"] = dr["gruppering"];
                        ds_equipment.Tables[s_table].Rows.Add (dr_equip);
                    }            
                }
            }
            catch (JTDBConn.cDBException Exc)
            {
                // A cDBException ends the method without a message or return value.
                s_ret = Exc.JTMessage;
            }
        }

        /// <summary>
        /// For å sette SelectString mot t136tekn_type.
        /// </summary>
        public string Select_t136tekn_type
        {
            // InsertNewDetData and InsertNewResdelDetData append " where utstyr_k = ..." to this
            // text, so it has to be a select that a where clause can follow.
            get { return sel_t136tekn_type; }
        }

        /// <summary>
        /// Method for setting DeleteCommand
        /// </summary>
        public void Set_t136tekn_type_DeleteCommand()
        {
            try
            {
                // Rows are matched on all three of utstyr_k, kategori and tek_nr; exceptions while
                // registering are swallowed.
                string s_sql = "Delete from t136tekn_type where utstyr_k = ? and kategori = ?and tek_nr = ?";

                activeconn.NewDeleteCommand (s_sql);
                activeconn.NewParameterOld ("Delete", "utstyr_k", "varchar2", 30);
                activeconn.NewParameterOld ("Delete", "kategori", "varchar2", 10);
                activeconn.NewParameterOld ("Delete", "tek_nr", "int", 0);
            }
            catch (System.Exception) { }
        }




        /// <summary>
        /// Method for setting InsertCommand
        /// </summary>
        private void Set_t136tekn_type_InsertCommand()
        {
            try
            {
                // Twenty placeholders filled in order by the twenty parameters below; the column
                // list, the values list and the registration order must stay aligned.
                string s_sql = "insert into t136tekn_type (utstyr_k, kategori, tek_nr, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, enhet, laast, obligatorisk, sortering, gruppering, gruppetype, felttype, lov_type, lov_sql, validatetype, validatesql) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)"
                          ;

                activeconn.NewInsertCommand (s_sql);
                activeconn.NewParameter ("Insert", "utstyr_k", "varchar2", 30);
                activeconn.NewParameter ("Insert", "kategori", "varchar2", 10);
                activeconn.NewParameter ("Insert", "tek_nr", "int", 0);
                activeconn.NewParameter ("Insert", "ledetekst_no", "varchar2", 100);
                activeconn.NewParameter ("Insert", "ledetekst_en", "varchar2", 100);
                activeconn.NewParameter ("Insert", "ledetekst_se", "varchar2", 100);
                activeconn.NewParameter ("Insert", "ledetekst_de", "varchar2", 100);
                activeconn.NewParameter ("Insert", "ledetekst_es", "varchar2", 100);
                activeconn.NewParameter ("Insert", "ledetekst_fr", "varchar2", 100);
                activeconn.NewParameter ("Insert", "enhet", "varchar2", 40);
                activeconn.NewParameter ("Insert", "laast", "varchar2", 1);
                activeconn.NewParameter ("Insert", "obligatorisk", "varchar2", 1);
                activeconn.NewParameter ("Insert", "sortering", "int", 0);
                activeconn.NewParameter ("Insert", "gruppering", "varchar2", 10);
                activeconn.NewParameter ("Insert", "gruppetype", "varchar2", 10);
                activeconn.NewParameter ("Insert", "felttype", "varchar2", 30);
                activeconn.NewParameter ("Insert", "lov_type", "varchar2", 10);
                activeconn.NewParameter ("Insert", "lov_sql", "varchar2", 255);
                activeconn.NewParameter ("Insert", "validatetype", "varchar2", 10);
                activeconn.NewParameter ("Insert", "validatesql", "varchar2", 255);
            }
            catch (System.Exception) { }
        }




        /// <summary>
        /// Method for setting UpdateCommand
        /// </summary>
        private void Set_t136tekn_type_UpdateCommand()
        {
            try
            {
                // The where clause uses only utstyr_k and tek_nr, so the update reaches every row
                // with that pair whatever its kategori, while the delete also matches kategori.
                string s_sql = "Update t136tekn_type set utstyr_k = ?, kategori = ?, tek_nr = ?, ledetekst_no = ?, ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ?, enhet = ?, laast = ?, obligatorisk = ?, sortering = ?, gruppering = ?, gruppetype = ?, felttype = ?, lov_type = ?, lov_sql = ?, validatetype = ?, validatesql = ? where utstyr_k = ? and tek_nr = ?";

                activeconn.NewUpdateCommand (s_sql);
                activeconn.NewParameterNew ("Update", "utstyr_k", "varchar2", 30);
                activeconn.NewParameterNew ("Update", "kategori", "varchar2", 10);
                activeconn.NewParameterNew ("Update", "tek_nr", "int", 0);
                activeconn.NewParameter ("Update", "ledetekst_no", "varchar2", 100);
                activeconn.NewParameter ("Update", "ledetekst_en", "varchar2", 100);
                activeconn.NewParameter ("Update", "ledetekst_se", "varchar2", 100);
                activeconn.NewParameter ("Update", "ledetekst_de", "varchar2", 100);
                activeconn.NewParameter ("Update", "ledetekst_es", "varchar2", 100);
                activeconn.NewParameter ("Update", "ledetekst_fr", "varchar2", 100);
                activeconn.NewParameter ("Update", "enhet", "varchar2", 40);
                activeconn.NewParameter ("Update", "laast", "varchar2", 1);
                activeconn.NewParameter ("Update", "obligatorisk", "varchar2", 1);
                activeconn.NewParameter ("Update", "sortering", "int", 0);
                activeconn.NewParameter ("Update", "gruppering", "varchar2", 10);
                activeconn.NewParameter ("Update", "gruppetype", "varchar2", 10);
                activeconn.NewParameter ("Update", "felttype", "varchar2", 30);
                activeconn.NewParameter ("Update", "lov_type", "varchar2", 10);
                activeconn.NewParameter ("Update", "lov_sql", "varchar2", 255);
                activeconn.NewParameter ("Update", "validatetype", "varchar2", 10);
                activeconn.NewParameter ("Update", "validatesql", "varchar2", 255);
                // These last two parameters fill the where clause and must stay after the twenty
                // set values.
                activeconn.NewParameterOld ("Update", "utstyr_k", "varchar2", 30);
                activeconn.NewParameterOld ("Update", "tek_nr", "int", 0);
            }
            catch (System.Exception) { }
        }




        /// <summary>
        /// Method for setting DataTable for t136tekn_type
        /// </summary>
        internal void t136tekn_type_DataSet(ref DataSet ds_object)
        {
            // Twenty columns in the same order as the insert and update commands; with no try
            // block, an existing t136tekn_type table in ds_object makes Tables.Add throw.
            DataTable dtbl = new DataTable ("t136tekn_type");
            dtbl.Columns.Add (new DataColumn ("utstyr_k", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("kategori", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("tek_nr", typeof (Int32)));
            dtbl.Columns.Add (new DataColumn ("ledetekst_no", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("ledetekst_en", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("ledetekst_se", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("ledetekst_de", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("ledetekst_es", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("ledetekst_fr", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("enhet", typeof (string)));            
            dtbl.Columns.Add (new DataColumn ("laast", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("obligatorisk", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("sortering", typeof (Int32)));
            dtbl.Columns.Add (new DataColumn ("gruppering", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("gruppetype", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("felttype", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("lov_type", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("lov_sql", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("validatetype", typeof (string)));
            dtbl.Columns.Add (new DataColumn ("validatesql", typeof (string)));

            ds_object.Tables.Add (dtbl);
        }

        /// <summary>
        /// Legge til en ny datarad for t136tekn_type.
        /// </summary>
        internal string InsertNewRow_t136tekn_type(ref DataSet ds, DataRowView currentMaster)
        {
            // Adds a new t136tekn_type row that takes utstyr_k from currentMaster, creating the
            // table's schema in ds first if needed. Returns "OK" or the exception text.
            string s_ret = "OK";
            
            try
            {
                if (ds.Tables["t136tekn_type"] == null)
                {
                    t136tekn_type_DataSet (ref ds);
                }
                DataRow masterRow = ds.Tables["t136tekn_type"].NewRow ();

                // A null currentMaster or one without a utstyr_k column throws here; the exception
                // is caught and its text returned.
                masterRow["utstyr_k"] = currentMaster["utstyr_k"];

                // DBNull.ToString() is empty, so a master without utstyr_k adds no row and the
                // method still returns "OK"; the unattached row is simply dropped.
                if (masterRow["utstyr_k"].ToString() != null && masterRow["utstyr_k"].ToString() != string.Empty)
                {
                    ds.Tables["t136tekn_type"].Rows.Add (masterRow);
                }
            }
            catch (JTDBConn.cDBException Exc)
            {
                s_ret = Exc.JTMessage;
            }
            catch (System.Exception Exc)
            {
                s_ret = Exc.Message;
            }
            return s_ret;
        }

    }
}
