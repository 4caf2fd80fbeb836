/*
 * Saves rows held in a DataSet to the t246js_tilstander variant tables, t121feiljob, t231jobb_rel,
 * t237nedetid_aggregat and t238sja_jobb through the shared activeconn. For each table there is a
 * matching set of methods: a Set_..._Command method registers a positional SQL statement and its
 * parameters on activeconn, a ..._DataSet method builds an empty DataTable with matching columns,
 * and InsertNewRow_... appends a row. Save_..._insert, _update and _delete then fill missing ids,
 * call EndEdit and hand the table to activeconn, always right after the matching command is
 * registered. Each method that returns a string gives "OK" on success and otherwise the first
 * failure message; non-OK results are raised as DatabaseException only to reach the shared catch.
 * The t121feiljob saves then recheck the linked defects through cDefect, or delete the linked jobs
 * through cJob when DeleteAllowed(false) permits it.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using FDVLib;
using CommonLibraries.DatabaseManager;

namespace FDVSQL {
   public partial class cRelTables : IDisposable {

      /// <summary>
      /// Inserts the Added rows of one t246js_tilstander variant table, then passes one BLOB
      /// transfer per inserted row to cDBDoc. For each Added row it lets SetEquipAndCondID work on
      /// the row, defaults js_objectid to s_objid, sets aksjon_tekst_format to rtf and sets styring
      /// from the table name. The key values of those rows are recorded in the same pass. Returns
      /// OK or the first failure message.
      /// </summary>
      private string SaveNewJSCond(ref DataTable dt_resjob, string s_objid) {
         string s_res;
         try {
            // Holds one tempadded per Added row, gathered in the same pass that fills the rows, so
            // the BLOB step after the insert covers exactly the rows that were Added here.
            ArrayList al_addedrows = new ArrayList();
            for (int i = 0; i < dt_resjob.Rows.Count; i++) {
               DataRow dr = dt_resjob.Rows[i];
               // Rows in any other state are skipped in this loop, but InsertIntoTable below still
               // receives the whole table.
               if (dr.RowState == DataRowState.Added) {
                  // A result other than OK aborts the method before the insert, so no row of this
                  // table is written.
                  s_res = SetEquipAndCondID(dr, s_objid);
                  if (s_res != "OK") {
                     throw new DatabaseException(s_res);
                  }
                  // DBNull and empty values both give an empty string here, so only a missing
                  // js_objectid is replaced; a value already present is kept.
                  if (dr["js_objectid"].ToString().Length == 0) {
                     dr["js_objectid"] = s_objid;
                  }
                  dr["aksjon_tekst_format"] = "rtf";
                  // The table-name test ignores case: the _m and _e variants get styring J, while
                  // _t, _s and any other name get N. Example: a table named T246JS_TILSTANDER_E
                  // gets J.
                  if (dt_resjob.TableName.ToLower() == "t246js_tilstander_m" || dt_resjob.TableName.ToLower() == "t246js_tilstander_e") {
                     dr["styring"] = "J";
                  } else {
                     dr["styring"] = "N";
                  }
                  // Ends any pending edit so the values set above are the row's current values
                  // before the table is inserted.
                  dr.EndEdit();

                  tempadded structItem = new tempadded();
                  // Tilst, Verdi and Param1 are later passed as the where values of the BLOB
                  // transfer; Tilst alone is also passed as the field value.
                  structItem.Tilst = cFunctions.ObjectIdToString(dr["tilst_objectid"]);
                  structItem.Verdi = cFunctions.ObjectIdToString(dr["js_objectid"]);
                  structItem.Param1 = dr["styring"].ToString();
                  al_addedrows.Add(structItem);
               }
            }

            Set_t246js_tilstander_InsertCommand();
            // InsertIntoTable receives the full table; the BLOB loop below runs only when it
            // returns OK.
            s_res = activeconn.InsertIntoTable(dt_resjob);
            if (s_res != "OK") {
               throw new DatabaseException(s_res);
            } else {
               for (int i = 0; i < al_addedrows.Count; i++) {
                  // The where values are the condition id, js_objectid and styring of the new row,
                  // and the field value is the condition id alone. The call names
                  // t160tilstander.aksjon_tekst as source and t246js_tilstander.aksjon_tekst as
                  // target, with rtf as format.
                  string[] s_infwhere = { ((tempadded)al_addedrows[i]).Tilst, ((tempadded)al_addedrows[i]).Verdi , ((tempadded)al_addedrows[i]).Param1};
                  string[] s_inffields = { ((tempadded)al_addedrows[i]).Tilst };
                  s_res = cDBDoc.TransferOneBLOB(activeconn, s_inffields, "t160tilstander", "aksjon_tekst", s_infwhere, "t246js_tilstander", "aksjon_tekst", "rtf");
                  if (s_res != "OK") {
                     throw new DatabaseException(s_res);
                  }
               }
            }
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

      /// <summary>
      /// Inserts the new rows of the four variant tables in a fixed order: _m, _e, _t, _s. The
      /// first non-OK result stops the sequence and is returned, so later tables are not attempted.
      /// With none of the tables present the result is OK. The plain t246js_tilstander table is not
      /// handled here.
      /// </summary>
      public string Save_t246js_tilstander_insert(ref DataSet ds_object, string s_objid) {
         string s_res = "OK";
         try {
            // The Tables indexer returns null for a name the DataSet does not hold, so an absent
            // variant is skipped.
            DataTable dt = ds_object.Tables["t246js_tilstander_m"];
            if (dt != null) {
               // s_objid is forwarded both to SetEquipAndCondID and as the default js_objectid for
               // each Added row.
               s_res = SaveNewJSCond(ref dt, s_objid);

               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

            dt = ds_object.Tables["t246js_tilstander_e"];
            if (dt != null) {
               s_res = SaveNewJSCond(ref dt, s_objid);

               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

            dt = ds_object.Tables["t246js_tilstander_t"];
            if (dt != null) {
               s_res = SaveNewJSCond(ref dt, s_objid);

               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

            dt = ds_object.Tables["t246js_tilstander_s"];
            if (dt != null) {
               s_res = SaveNewJSCond(ref dt, s_objid);

               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

      /// <summary>
      /// Updates the four variant tables and then the plain t246js_tilstander table, in the order
      /// _m, _e, _t, _s, plain. The update command is registered again before each UpdateTable
      /// call. The first non-OK result is returned and stops the rest.
      /// </summary>
      public string Save_t246js_tilstander_update(ref DataSet ds_object) {
         string s_res = "OK";
         try {
            DataTable dt = ds_object.Tables["t246js_tilstander_m"];
            if (dt != null) {
               Set_t246js_tilstander_UpdateCommand();
               s_res = activeconn.UpdateTable(dt);
               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

            dt = ds_object.Tables["t246js_tilstander_e"];
            if (dt != null) {
               Set_t246js_tilstander_UpdateCommand();
               s_res = activeconn.UpdateTable(dt);
               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

            dt = ds_object.Tables["t246js_tilstander_t"];
            if (dt != null) {
               Set_t246js_tilstander_UpdateCommand();
               s_res = activeconn.UpdateTable(dt);
               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

            dt = ds_object.Tables["t246js_tilstander_s"];
            if (dt != null) {
               Set_t246js_tilstander_UpdateCommand();
               s_res = activeconn.UpdateTable(dt);
               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

            // The condition's own limits (cJSConditionReading's table)
            dt = ds_object.Tables["t246js_tilstander"];
            if (dt != null) {
               Set_t246js_tilstander_UpdateCommand();
               s_res = activeconn.UpdateTable(dt);
               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

      /// <summary>
      /// Deletes through the four variant tables only, _m, _e, _t, _s in order; the plain
      /// t246js_tilstander table handled by the update is not passed to DeleteFromTable here.
      /// Returns OK when none of the tables is present.
      /// </summary>
      public string Save_t246js_tilstander_delete(ref DataSet ds_object) {
         string s_res = "OK";
         try {
            DataTable dt = ds_object.Tables["t246js_tilstander_m"];
            if (dt != null) {
               Set_t246js_tilstander_DeleteCommand();
               s_res = activeconn.DeleteFromTable(dt);
               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

            dt = ds_object.Tables["t246js_tilstander_e"];
            if (dt != null) {
               Set_t246js_tilstander_DeleteCommand();
               s_res = activeconn.DeleteFromTable(dt);
               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

            dt = ds_object.Tables["t246js_tilstander_t"];
            if (dt != null) {
               Set_t246js_tilstander_DeleteCommand();
               s_res = activeconn.DeleteFromTable(dt);
               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

            dt = ds_object.Tables["t246js_tilstander_s"];
            if (dt != null) {
               Set_t246js_tilstander_DeleteCommand();
               s_res = activeconn.DeleteFromTable(dt);
               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }
            }

         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

      /// <summary>
      /// Adds one row to s_table, creating the table through t246js_tilstander_DataSet when the
      /// DataSet lacks it. s_obj fills tilst_objectid only when it is non-empty; otherwise the
      /// column stays null. i_insind chooses the position: any value below 0 appends and 0 puts the
      /// row first. Per DataRowCollection.InsertAt, an index past the end also appends. Example:
      /// with 3 rows, i_insind 1 makes the new row the second.
      /// </summary>
      public string InsertNewRow_t246js_tilstander_verdi(ref DataSet ds, string s_obj, string s_table, int i_insind) {
         string s_res = "OK";
         try {
            if (ds.Tables[s_table] == null) {
               t246js_tilstander_DataSet(ref ds, s_table);
            }

            DataRow dr = ds.Tables[s_table].NewRow();
            if (s_obj.Length > 0) {
               dr["tilst_objectid"] = s_obj;
            }
            if (i_insind > -1) {
               ds.Tables[s_table].Rows.InsertAt(dr, i_insind);
            } else {
               ds.Tables[s_table].Rows.Add(dr);
            }

         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

      public string Select_t121feiljob {
         get {
            return sel_t121feiljob;
         }
      }
      /// <summary>
      /// Registers a delete keyed on both ids. The ? placeholders are positional, so the parameters
      /// must be registered in the order the columns appear in the SQL. Both use NewParameterOld,
      /// the variant this file registers for the WHERE values of delete and update commands.
      /// </summary>
      public void Set_t121feiljob_DeleteCommand() {
         try {
            string sql = "Delete from t121feiljob where f_objectid = ? and j_objectid = ?";
            activeconn.NewDeleteCommand(sql);
            activeconn.NewParameterOld("Delete", "f_objectid", "int", 0);
            activeconn.NewParameterOld("Delete", "j_objectid", "int", 0);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Registers the insert for one t121feiljob row; the two NewParameter calls follow the column
      /// list and placeholder order.
      /// </summary>
      public void Set_t121feiljob_InsertCommand() {
         try {
            string sql = "Insert into t121feiljob (f_objectid, j_objectid) values (?, ?)";
            activeconn.NewInsertCommand(sql);
            activeconn.NewParameter("Insert", "f_objectid", "int", 0);
            activeconn.NewParameter("Insert", "j_objectid", "int", 0);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Builds an empty table named s_tablename with the two int id columns and adds it to
      /// ds_object; InsertNewRow_t121feiljob calls it only when that name is missing.
      /// </summary>
      public void t121feiljob_DataSet(ref DataSet ds_object, string s_tablename) {
         try {
            DataTable dt = new DataTable(s_tablename);

            dt.Columns.Add(new DataColumn("f_objectid", typeof(int)));
            dt.Columns.Add(new DataColumn("j_objectid", typeof(int)));

            ds_object.Tables.Add(dt);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Appends a t121feiljob row to s_table, creating the table first if it is missing. The id
      /// strings are converted to the int columns on assignment, so "12" is stored as 12. A
      /// non-numeric string throws, and its message is returned with no row added.
      /// </summary>
      internal string InsertNewRow_t121feiljob(ref DataSet ds, string s_fobj, string s_jobj, string s_table) {
         string s_res = "OK";
         try {
            if (ds.Tables[s_table] == null) {
               t121feiljob_DataSet(ref ds, s_table);
            }

            DataRow dr = ds.Tables[s_table].NewRow();
            dr["f_objectid"] = s_fobj;
            dr["j_objectid"] = s_jobj;

            ds.Tables[s_table].Rows.Add(dr);
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

      /// <summary>
      /// Shorthand for the job side, with b_upddefect false.
      /// </summary>
      internal string Save_t121feiljob_delete(ref DataSet ds) {
         return Save_t121feiljob_delete(ref ds, false);
      }

      /// <summary>
      /// Passes t121feiljob to DeleteFromTable and then follows up on one side of the links. With
      /// b_upddefect true, it reruns SetStatus on the defect of each collected row and saves that
      /// defect when the result is Changed. With false, and when the DataSet also holds t119feil,
      /// it deletes each job from a Deleted row whose DeleteAllowed(false) check passes. Ids are
      /// collected before DeleteFromTable, so they come from the rows as they stood before the
      /// save.
      /// </summary>
      internal string Save_t121feiljob_delete(ref DataSet ds, bool b_upddefect) {
         string s_res = "OK";
         try {
            ArrayList al_removedj = new ArrayList();
            ArrayList al_removedf = new ArrayList();
            DataTable dt = ds.Tables["t121feiljob"];
            // Without a t121feiljob table there is nothing to delete or follow up, and OK is
            // returned.
            if (dt == null) {
               return s_res;
            }
            // On the defect side, f_objectid is collected from every row that is not Added, so
            // Unchanged and Modified rows count as well as Deleted ones. An id found on several
            // rows is handled once per row.
            if (b_upddefect) {
               //This is called from the Defect class and we need to update the Defect.
               foreach (DataRow dr in dt.Rows) {
                  // Every stored row is read through its Original version because deleted rows
                  // throw on the Current version; added rows have no Original version.
                  if (dr.RowState != DataRowState.Added) {
                     al_removedf.Add(dr["f_objectid", DataRowVersion.Original].ToString());
                  }
               }
            } else {
               foreach (DataRow dr in dt.Rows) {
                  // On the job side, only Deleted rows supply job ids, read from their Original
                  // version.
                  if (dr.RowState == DataRowState.Deleted) {
                     //This is called from the Job class and a deleted relation between t121 and t119 may mean that the Job will be removed.
                     al_removedj.Add(dr["j_objectid", DataRowVersion.Original].ToString());
                  }
               }
            }

            if (dt != null) {
               // The delete command is registered just before the table goes to DeleteFromTable.
               Set_t121feiljob_DeleteCommand();
               s_res = activeconn.DeleteFromTable(dt);
            }
            // A failed delete skips both follow-ups, so no defect or job is touched.
            if (s_res != "OK") {
               throw new DatabaseException(s_res);
            }

            if (b_upddefect) {
               //This is called from the Defect class and we need to update the Defect.
               for (int i = 0; i < al_removedf.Count; i++) {
                  // Each cDefect is built on the same connection from a collected id; only a
                  // SetStatus result of Changed leads to Save.
                  cDefect cl_defect = new cDefect(activeconn, al_removedf[i].ToString());
                  if (cl_defect.SetStatus() == "Changed") {
                     cl_defect.Save();
                  }
               }
            } else {
               //This is called from the Job class and a deleted relation between t121 and t119 may mean that the Job will be removed.
               if (ds.Tables.Contains("t119feil")) {
                  // Reached only when the DataSet also holds t119feil; otherwise the job ids
                  // collected above have no effect.
                  for (int i = 0; i < al_removedj.Count; i++) {
                     cJob cl_job = new cJob(activeconn, al_removedj[i].ToString());
                     // The decision is made per job. When DeleteAllowed(false) returns true,
                     // DeleteData is called and then Save.
                     if (cl_job.DeleteAllowed(false)) {
                        //the job is no longer needed.
                        cl_job.DeleteData();
                        cl_job.Save();
                     }
                  }
               }
            }
            dt = null;
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

      /// <summary>
      /// Fills missing ids on Added t121feiljob rows, inserts the table and, on the defect side,
      /// rechecks defect status. An empty j_objectid takes s_job and an empty f_objectid takes
      /// s_def, each only when that argument is not null; existing values are kept. Example: s_job
      /// "8" and s_def null on a row with f_objectid 3 and no job id gives f_objectid 3, j_objectid
      /// 8.
      /// </summary>
      internal string Save_t121feiljob_insert(ref DataSet ds, bool b_upddefect, string s_job, string s_def) {
         string s_res = "OK";
         try {
            DataTable dt = ds.Tables["t121feiljob"];
            if (dt != null) {
               for (int i = 0; i < dt.Rows.Count; i++) {
                  DataRow dr = dt.Rows[i];
                  if (dr.RowState == DataRowState.Added) {
                     // ToString of DBNull is empty, so a null id counts as missing; a null s_job
                     // leaves the column as it is.
                     if (dr["j_objectid"].ToString().Length == 0 && s_job != null) {
                        dr["j_objectid"] = s_job;
                     }
                     if (dr["f_objectid"].ToString().Length == 0 && s_def != null) {
                        dr["f_objectid"] = s_def;
                     }

                     dr.EndEdit();
                  }
               }

               Set_t121feiljob_InsertCommand();
               s_res = activeconn.InsertIntoTable(dt);
               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }

               // The status check walks every row left in the table after the insert, not only the
               // ones just added. It saves each defect whose SetStatus returns Changed, once per
               // row on which that defect appears.
               if (b_upddefect) {
                  //This is called from the Defect class and we need to update the Defect.
                  foreach (DataRow dr in dt.Rows) {
                     cDefect cl_defect = new cDefect(activeconn, cFunctions.ObjectIdToString(dr["f_objectid"]));
                     if (cl_defect.SetStatus() == "Changed") {
                        cl_defect.Save();
                     }
                  }
               }
               dt = null;
            }
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }
      public string Select_t231jobb_rel {
         get {
            return sel_t231jobb_rel;
         }
      }
      /// <summary>
      /// Deletes a t231jobb_rel row keyed by a_objectid and b_objectid, with the parameters in
      /// placeholder order.
      /// </summary>
      public void Set_t231jobb_rel_DeleteCommand() {
         try {
            string sql = "Delete from t231jobb_rel where a_objectid = ? and b_objectid = ?";
            activeconn.NewDeleteCommand(sql);
            activeconn.NewParameterOld("Delete", "a_objectid", "int", 0);
            activeconn.NewParameterOld("Delete", "b_objectid", "int", 0);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// reltype is registered as varchar2 of length 10, for the string column that
      /// t231jobb_rel_DataSet builds.
      /// </summary>
      public void Set_t231jobb_rel_InsertCommand() {
         try {
            string sql = "Insert into t231jobb_rel (a_objectid, b_objectid, reltype) values (?, ?, ?)";
            activeconn.NewInsertCommand(sql);
            activeconn.NewParameter("Insert", "a_objectid", "int", 0);
            activeconn.NewParameter("Insert", "b_objectid", "int", 0);
            activeconn.NewParameter("Insert", "reltype", "varchar2", 10);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Registration order mirrors the placeholders. First come the three SET values: the ids
      /// through NewParameterNew and reltype through NewParameter. Then come the two WHERE ids
      /// through NewParameterOld. Reordering these calls would bind values to the wrong
      /// placeholders.
      /// </summary>
      public void Set_t231jobb_rel_UpdateCommand() {
         try {
            string sql = "Update t231jobb_rel set a_objectid = ?, b_objectid = ?, reltype = ? where a_objectid = ? and b_objectid = ?";
            activeconn.NewUpdateCommand(sql);
            activeconn.NewParameterNew("Update", "a_objectid", "int", 0);
            activeconn.NewParameterNew("Update", "b_objectid", "int", 0);
            activeconn.NewParameter("Update", "reltype", "varchar2", 10);

            activeconn.NewParameterOld("Update", "a_objectid", "int", 0);
            activeconn.NewParameterOld("Update", "b_objectid", "int", 0);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Builds an empty table with the two int ids and a string reltype; InsertNewRow_t231jobb_rel
      /// calls it only when s_table is missing.
      /// </summary>
      public void t231jobb_rel_DataSet(ref DataSet ds_object, string s_tablename) {
         try {
            DataTable dt = new DataTable(s_tablename);

            dt.Columns.Add(new DataColumn("a_objectid", typeof(int)));
            dt.Columns.Add(new DataColumn("b_objectid", typeof(int)));
            dt.Columns.Add(new DataColumn("reltype", typeof(string)));

            ds_object.Tables.Add(dt);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Appends one row with both ids and reltype set. The ids are converted to int on assignment,
      /// so a non-numeric id throws and its message is returned.
      /// </summary>
      internal string InsertNewRow_t231jobb_rel(ref DataSet ds, string s_aobj, string s_bobj, string s_reltype, string s_table) {
         string s_res = "OK";
         try {
            if (ds.Tables[s_table] == null) {
               t231jobb_rel_DataSet(ref ds, s_table);
            }

            DataRow dr = ds.Tables[s_table].NewRow();
            dr["a_objectid"] = s_aobj;
            dr["b_objectid"] = s_bobj;
            dr["reltype"] = s_reltype;

            ds.Tables[s_table].Rows.Add(dr);
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }
      /// <summary>
      /// Deletes through two tables with the same command: first t231jobb_rel, then
      /// t231jobb_rel_overordnede. Either table may be absent, and a failure on the first stops the
      /// method before the second.
      /// </summary>
      internal string Save_t231jobb_rel_delete(ref DataSet ds) {
         string s_res = "OK";
         try {
            DataTable dt = ds.Tables["t231jobb_rel"];
            if (dt != null) {
               Set_t231jobb_rel_DeleteCommand();
               s_res = activeconn.DeleteFromTable(dt);
            }
            if (s_res != "OK") {
               throw new DatabaseException(s_res);
            }

            dt = null;

            dt = ds.Tables["t231jobb_rel_overordnede"];
            if (dt != null) {
               Set_t231jobb_rel_DeleteCommand();
               s_res = activeconn.DeleteFromTable(dt);
            }
            if (s_res != "OK") {
               throw new DatabaseException(s_res);
            }

            dt = null;
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }


      /// <summary>
      /// Fills empty ids on Added t231jobb_rel rows with s_objectid and inserts the table;
      /// t231jobb_rel_overordnede is not inserted here. Example: with s_objectid "17", a row with
      /// a=42 and b empty becomes 42/17, and a row with both ids empty becomes 17/17.
      /// </summary>
      internal string Save_t231jobb_rel_insert(ref DataSet ds, string s_objectid) {
         string s_res = "OK";
         try {
            DataTable dt = ds.Tables["t231jobb_rel"];
            if (dt != null) {
               for (int i = 0; i < dt.Rows.Count; i++) {
                  DataRow dr = dt.Rows[i];
                  if (dr.RowState == DataRowState.Added) {
                     // An id already set on the row, such as the other end of the link, is kept.
                     if (dr["a_objectid"].ToString().Length == 0) {
                        dr["a_objectid"] = s_objectid;
                     }
                     if (dr["b_objectid"].ToString().Length == 0) {
                        dr["b_objectid"] = s_objectid;
                     }

                     dr.EndEdit();
                  }
               }

               Set_t231jobb_rel_InsertCommand();
               s_res = activeconn.InsertIntoTable(dt);

               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }

               dt = null;
            }
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

      /// <summary>
      /// Calls EndEdit on Modified rows so pending edits become current values before UpdateTable
      /// gets the table; only t231jobb_rel is updated.
      /// </summary>
      internal string Save_t231jobb_rel_update(ref DataSet ds) {
         string s_res = "OK";
         try {
            DataTable dt = ds.Tables["t231jobb_rel"];
            if (dt != null) {
               for (int i = 0; i < dt.Rows.Count; i++) {
                  DataRow dr = dt.Rows[i];
                  if (dr.RowState == DataRowState.Modified) {
                     dr.EndEdit();
                  }
               }

               Set_t231jobb_rel_UpdateCommand();
               s_res = activeconn.UpdateTable(dt);

               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }

               dt = null;
            }
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

      public string Select_t237nedetid_aggregat {
         get {
            return sel_t237nedetid_aggregat;
         }
      }
      /// <summary>
      /// Deletes one row keyed by job_objectid, def_objectid and uts_objid, registered in
      /// placeholder order.
      /// </summary>
      public void Set_t237nedetid_aggregat_DeleteCommand() {
         try {
            string sql = "Delete from t237nedetid_aggregat where job_objectid = ? and def_objectid = ? and uts_objid = ?";
            activeconn.NewDeleteCommand(sql);
            activeconn.NewParameterOld("Delete", "job_objectid", "int", 0);
            activeconn.NewParameterOld("Delete", "def_objectid", "int", 0);
            activeconn.NewParameterOld("Delete", "uts_objid", "int", 0);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Seven parameters in column order; the three time columns are bound as date and reg_av as
      /// varchar2 of length 10.
      /// </summary>
      public void Set_t237nedetid_aggregat_InsertCommand() {
         try {
            string sql = "Insert into t237nedetid_aggregat (job_objectid, def_objectid, uts_objid, tid_inn, tid_ut, reg_dato, reg_av) values (?, ?, ?, ?, ?, ?, ?)";
            activeconn.NewInsertCommand(sql);
            activeconn.NewParameter("Insert", "job_objectid", "int", 0);
            activeconn.NewParameter("Insert", "def_objectid", "int", 0);
            activeconn.NewParameter("Insert", "uts_objid", "int", 0);
            activeconn.NewParameter("Insert", "tid_inn", "date", 0);
            activeconn.NewParameter("Insert", "tid_ut", "date", 0);
            activeconn.NewParameter("Insert", "reg_dato", "date", 0);
            activeconn.NewParameter("Insert", "reg_av", "varchar2", 10);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Private, unlike the other command setters in this file, and used by
      /// Save_t237nedetid_aggregat_update. It registers ten parameters to match the ten
      /// placeholders. The seven SET values come first, with the three ids through NewParameterNew,
      /// followed by the three WHERE ids through NewParameterOld.
      /// </summary>
      private void Set_t237nedetid_aggregat_UpdateCommand() {
         try {
            string sql = "Update t237nedetid_aggregat set job_objectid = ?, def_objectid = ?, uts_objid = ?, tid_inn = ?, tid_ut = ?, reg_dato = ?, reg_av = ? where job_objectid = ? and def_objectid = ? and uts_objid = ?";
            activeconn.NewUpdateCommand(sql);
            activeconn.NewParameterNew("Update", "job_objectid", "int", 0);
            activeconn.NewParameterNew("Update", "def_objectid", "int", 0);
            activeconn.NewParameterNew("Update", "uts_objid", "int", 0);
            activeconn.NewParameter("Update", "tid_inn", "date", 0);
            activeconn.NewParameter("Update", "tid_ut", "date", 0);
            activeconn.NewParameter("Update", "reg_dato", "date", 0);
            activeconn.NewParameter("Update", "reg_av", "varchar2", 10);

            activeconn.NewParameterOld("Update", "job_objectid", "int", 0);
            activeconn.NewParameterOld("Update", "def_objectid", "int", 0);
            activeconn.NewParameterOld("Update", "uts_objid", "int", 0);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Builds seven columns: three int ids, three DateTime values and reg_av as a string.
      /// </summary>
      public void t237nedetid_aggregat_DataSet(ref DataSet ds_object, string s_tablename) {
         try {
            DataTable dt = new DataTable(s_tablename);

            dt.Columns.Add(new DataColumn("job_objectid", typeof(int)));
            dt.Columns.Add(new DataColumn("def_objectid", typeof(int)));
            dt.Columns.Add(new DataColumn("uts_objid", typeof(int)));
            dt.Columns.Add(new DataColumn("tid_inn", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("tid_ut", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("reg_dato", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("reg_av", typeof(string)));

            ds_object.Tables.Add(dt);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// With s_cat "F", s_obj goes to def_objectid and job_objectid is set to 0. Any other s_cat,
      /// null included, puts s_obj in job_objectid and 0 in def_objectid. Example: s_cat "F" with
      /// s_obj "55" gives def_objectid 55 and job_objectid 0. uts_objid and the time columns are
      /// left null.
      /// </summary>
      internal string InsertNewRow_t237nedetid_aggregat(ref DataSet ds, string s_obj, string s_cat, string s_table) {
         string s_res = "OK";
         try {
            if (ds.Tables[s_table] == null) {
               t237nedetid_aggregat_DataSet(ref ds, s_table);
            }

            DataRow dr = ds.Tables[s_table].NewRow();
            if (s_cat == "F") {
               dr["def_objectid"] = s_obj;
               dr["job_objectid"] = "0";
            } else {
               dr["job_objectid"] = s_obj;
               dr["def_objectid"] = "0";
            }
            ds.Tables[s_table].Rows.Add(dr);

         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }
      /// <summary>
      /// Deletes through t237nedetid_aggregat when it is present; an absent table gives OK.
      /// </summary>
      internal string Save_t237nedetid_aggregat_delete(ref DataSet ds) {
         string s_res = "OK";
         try {
            DataTable dt = ds.Tables["t237nedetid_aggregat"];
            if (dt != null) {
               Set_t237nedetid_aggregat_DeleteCommand();
               s_res = activeconn.DeleteFromTable(dt);
            }
            if (s_res != "OK") {
               throw new DatabaseException(s_res);
            }

            dt = null;
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }


      /// <summary>
      /// Added rows are only closed with EndEdit; no ids are filled in, so the values the rows
      /// carry are inserted as they stand.
      /// </summary>
      internal string Save_t237nedetid_aggregat_insert(ref DataSet ds) {
         string s_res = "OK";
         try {
            DataTable dt = ds.Tables["t237nedetid_aggregat"];
            if (dt != null) {
               for (int i = 0; i < dt.Rows.Count; i++) {
                  DataRow dr = dt.Rows[i];
                  if (dr.RowState == DataRowState.Added) {
                     dr.EndEdit();
                  }
               }

               Set_t237nedetid_aggregat_InsertCommand();
               s_res = activeconn.InsertIntoTable(dt);

               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }

               dt = null;
            }
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

      /// <summary>
      /// Commits pending edits on Modified rows, then updates through the private update command,
      /// whose WHERE part uses the three id columns.
      /// </summary>
      internal string Save_t237nedetid_aggregat_update(ref DataSet ds) {
         string s_res = "OK";
         try {
            DataTable dt = ds.Tables["t237nedetid_aggregat"];
            if (dt != null) {
               for (int i = 0; i < dt.Rows.Count; i++) {
                  DataRow dr = dt.Rows[i];
                  if (dr.RowState == DataRowState.Modified) {
                     dr.EndEdit();
                  }
               }

               Set_t237nedetid_aggregat_UpdateCommand();
               s_res = activeconn.UpdateTable(dt);

               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }

               dt = null;
            }
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

      public string Select_t238sja_jobb {
         get {
            return sel_t238sja_jobb;
         }
      }
      /// <summary>
      /// Deletes one row keyed by objectid, sja_nr and sjapkt_nr.
      /// </summary>
      public void Set_t238sja_jobb_DeleteCommand() {
         try {
            string sql = "Delete from t238sja_jobb where objectid = ? and sja_nr = ? and sjapkt_nr = ?";
            activeconn.NewDeleteCommand(sql);
            activeconn.NewParameterOld("Delete", "objectid", "int", 0);
            activeconn.NewParameterOld("Delete", "sja_nr", "int", 0);
            activeconn.NewParameterOld("Delete", "sjapkt_nr", "int", 0);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// svar is bound as varchar2 of length 1, and risiko and tiltak as varchar2 of length 4000;
      /// the parameters follow the column list.
      /// </summary>
      public void Set_t238sja_jobb_InsertCommand() {
         try {
            string sql = "Insert into t238sja_jobb (objectid, sja_nr, sjapkt_nr, svar, risiko, tiltak) values (?, ?, ?, ?, ?, ?)";
            activeconn.NewInsertCommand(sql);
            activeconn.NewParameter("Insert", "objectid", "int", 0);
            activeconn.NewParameter("Insert", "sja_nr", "int", 0);
            activeconn.NewParameter("Insert", "sjapkt_nr", "int", 0);
            activeconn.NewParameter("Insert", "svar", "varchar2", 1);
            activeconn.NewParameter("Insert", "risiko", "varchar2", 4000);
            activeconn.NewParameter("Insert", "tiltak", "varchar2", 4000);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Nine parameters to match the placeholders: the six SET values come first, with the three
      /// key columns through NewParameterNew, then the three WHERE keys through NewParameterOld.
      /// </summary>
      public void Set_t238sja_jobb_UpdateCommand() {
         try {
            string sql = "Update t238sja_jobb set objectid = ?, sja_nr = ?, sjapkt_nr = ?, svar = ?, risiko = ?, tiltak = ? where objectid = ? and sja_nr = ? and sjapkt_nr = ?";
            activeconn.NewUpdateCommand(sql);
            activeconn.NewParameterNew("Update", "objectid", "int", 0);
            activeconn.NewParameterNew("Update", "sja_nr", "int", 0);
            activeconn.NewParameterNew("Update", "sjapkt_nr", "int", 0);
            activeconn.NewParameter("Update", "svar", "varchar2", 1);
            activeconn.NewParameter("Update", "risiko", "varchar2", 4000);
            activeconn.NewParameter("Update", "tiltak", "varchar2", 4000);

            activeconn.NewParameterOld("Update", "objectid", "int", 0);
            activeconn.NewParameterOld("Update", "sja_nr", "int", 0);
            activeconn.NewParameterOld("Update", "sjapkt_nr", "int", 0);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Three int key columns and three string columns, matching the insert and update parameters.
      /// </summary>
      public void t238sja_jobb_DataSet(ref DataSet ds_object, string s_tablename) {
         try {
            DataTable dt = new DataTable(s_tablename);

            dt.Columns.Add(new DataColumn("objectid", typeof(int)));
            dt.Columns.Add(new DataColumn("sja_nr", typeof(int)));
            dt.Columns.Add(new DataColumn("sjapkt_nr", typeof(int)));
            dt.Columns.Add(new DataColumn("svar", typeof(string)));
            dt.Columns.Add(new DataColumn("risiko", typeof(string)));
            dt.Columns.Add(new DataColumn("tiltak", typeof(string)));

            ds_object.Tables.Add(dt);
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Appends a row with every column null, creating the table when it is missing;
      /// Save_t238sja_jobb_insert later assigns objectid.
      /// </summary>
      internal string InsertNewRow_t238sja_jobb(ref DataSet ds, string s_obj, string s_cat, string s_table) {
         string s_res = "OK";
         try {
            if (ds.Tables[s_table] == null) {
               t238sja_jobb_DataSet(ref ds, s_table);
            }

            DataRow dr = ds.Tables[s_table].NewRow();
            ds.Tables[s_table].Rows.Add(dr);

         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }
      /// <summary>
      /// Deletes through t238sja_jobb when it is present; a failure comes back as the message.
      /// </summary>
      internal string Save_t238sja_jobb_delete(ref DataSet ds) {
         string s_res = "OK";
         try {
            DataTable dt = ds.Tables["t238sja_jobb"];
            if (dt != null) {
               Set_t238sja_jobb_DeleteCommand();
               s_res = activeconn.DeleteFromTable(dt);
            }
            if (s_res != "OK") {
               throw new DatabaseException(s_res);
            }

            dt = null;
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }


      /// <summary>
      /// Every Added row gets objectid set to s_objectid, overwriting any value it had, unlike the
      /// t231jobb_rel insert, which fills only empty ids. Example: an Added row with objectid 5 and
      /// s_objectid "9" is inserted with 9.
      /// </summary>
      internal string Save_t238sja_jobb_insert(ref DataSet ds, string s_objectid) {
         string s_res = "OK";
         try {
            DataTable dt = ds.Tables["t238sja_jobb"];
            if (dt != null) {
               for (int i = 0; i < dt.Rows.Count; i++) {
                  DataRow dr = dt.Rows[i];
                  if (dr.RowState == DataRowState.Added) {
                     // A non-numeric s_objectid makes this assignment throw, and its message is
                     // returned before any insert.
                     dr["objectid"] = s_objectid;

                     dr.EndEdit();
                  }
               }

               Set_t238sja_jobb_InsertCommand();
               s_res = activeconn.InsertIntoTable(dt);

               if (s_res != "OK") {
                  throw new DatabaseException(s_res);
               }

               dt = null;
            }
         } catch (DatabaseException dbe) {
            s_res = dbe.DatabaseMessage;
         } catch (Exception e) {
            s_res = e.Message;
         }
         return s_res;
      }

   }
}
