/*
 * Loads, inserts, updates and deletes equipment condition rows of t160tilstander through the
 * shared activeconn connection, and builds empty t160tilstander and t161tilstander_verdi tables
 * for a dataset. GetConditions fills a dataset with the rows of one equipment, either in one table
 * or with extra tables t160tilstander_l, _d, _v, _n and _p for paramnr -4 to -8. The three
 * Save_t160tilstander_* methods then walk every dataset table whose name starts with
 * t160tilstander, copy the edited def/nedre/ovre_verdi_string text into its numeric column, and
 * hand each table to a save step. The save steps call the matching Set_ method right before
 * UpdateTable, InsertIntoTable or DeleteFromTable, so the command registered on activeconn fits
 * that call. Because rows with paramnr -4 to -8 can sit both in t160tilstander and in their own
 * table, DeletesDPRows decides which of the two tables sends their delete. GetConditions and the
 * Save methods return "OK" or an error message instead of throwing.
 */
using System;
using System.Data;
using JTLib;
using JTDBConn;
using JTUserMessage;
using System.Collections;

namespace WELDEBEX {
	public partial class cRelTables : IDisposable  {

		/// <summary>
		/// Returns the value as a quoted SQL literal
		/// </summary>
		/// <param name="s_value">value to quote</param>
		/// <returns>quoted value</returns>
		private static string QuoteSqlValue(string s_value)
		{
			// Doubles every single quote and wraps the result in quotes, so it's becomes 'it''s';
			// a null value is treated as empty text and gives two quotes with nothing between
			// them.
			return "'" + (s_value ?? string.Empty).Replace("'", "''") + "'";
		}//

		/// <summary>
		/// Returns true if link, drawing, location and photo rows are deleted through this table
		/// </summary>
		/// <param name="s_table">dataset table name</param>
		/// <returns>true if deleted here</returns>
		private bool DeletesDPRows(string s_table)
		{
			// Upper-casing makes the name test ignore case, so t160tilstander_d and
			// T160TILSTANDER_D are treated alike.
			string s_tablename = s_table.ToUpper();
			// With the flag set, the base table owns the delete of the -8 to -4 rows and the five
			// suffixed tables return false; for example t160tilstander_l gives false and
			// t160tilstander gives true.
			if (DeleteDPFromEquipment)
				return s_tablename != "T160TILSTANDER_D" && s_tablename != "T160TILSTANDER_V"
					&& s_tablename != "T160TILSTANDER_L" && s_tablename != "T160TILSTANDER_N"
					&& s_tablename != "T160TILSTANDER_P";
			// With the flag clear it is the other way round: only t160tilstander returns false, so
			// each suffixed table sends the delete of its own rows, and any other name also
			// returns true.
			return s_tablename != "T160TILSTANDER";
		}//
		
		/// <summary>
		/// Sets update command
		/// </summary>
		public void Set_t160tilstander_UpdateCommand()
		{
			// Any exception while building the command is caught below and not passed on, so the
			// method returns normally whether or not the command was set.
			try
			{
				// Placeholders are positional: the 38 set placeholders and then the where
				// placeholder must match the order of the parameter calls below, so a new column
				// needs its parameter at the same position.
				string s_sql="Update t160tilstander set " +
					"objectid = ?, paramnr = ?, uts_objectid = ?, parent_code = ?, extequippath = ?, bim_id = ?, pro_code = ?, proground_code = ?, probld_code = ?, probldfloor_code = ?, " +
					"probldzone_code = ?, probldrom_code = ?, proland_code = ?, probldflat_code = ?, vsnitt = ?, def_verdi = ?, nedre_verdi = ?, ovre_verdi = ?, siste_dato = ?, siste_verdi = ?, siste_verdinr = ?, aksjon = ?, aksjon_tekst_format = ?, kode = ?, beskrivelse = ?, ant_vsnitt = ?, plassering = ?, hvamal = ?, " +
					"siste_x = ?, siste_y = ?, siste_z = ?, init_x = ?, init_y = ?, init_z = ?, bolttype = ?, bolt_damhoyde = ?, init_date = ?, benevning = ? " +
					"where objectid = ?";
				activeconn.NewUpdateCommand(s_sql);
				// NewParameterNew binds the row's current objectid for the set list, while the
				// final NewParameterOld binds the original one for the where clause, so a changed
				// objectid still finds the stored record and writes the new key.
				activeconn.NewParameterNew("Update","objectid","int",0);
				activeconn.NewParameter("Update","paramnr","int",0);
				activeconn.NewParameter("Update","uts_objectid","int",0);
				activeconn.NewParameter("Update","parent_code","varchar2",4000);
				activeconn.NewParameter("Update","extequippath","varchar2",2000);
				activeconn.NewParameter("Update","bim_id","varchar2",60);
				activeconn.NewParameter("Update","pro_code","varchar2",60);
				activeconn.NewParameter("Update","proground_code","varchar2",60);
				activeconn.NewParameter("Update","probld_code","varchar2",60);
				activeconn.NewParameter("Update","probldfloor_code","varchar2",60);
				activeconn.NewParameter("Update","probldzone_code","varchar2",60);
				activeconn.NewParameter("Update","probldrom_code","varchar2",60);
				activeconn.NewParameter("Update","proland_code","varchar2",60);
				activeconn.NewParameter("Update","probldflat_code","varchar2",60);
				activeconn.NewParameter("Update","vsnitt","double",0);
				activeconn.NewParameter("Update","def_verdi","double",0);
				activeconn.NewParameter("Update","nedre_verdi","double",0);
				activeconn.NewParameter("Update","ovre_verdi","double",0);
				activeconn.NewParameter("Update","siste_dato","date",70);
				activeconn.NewParameter("Update","siste_verdi","double",0);
				activeconn.NewParameter("Update","siste_verdinr","int",0);
				activeconn.NewParameter("Update","aksjon","varchar2",10);
				activeconn.NewParameter("Update","aksjon_tekst_format","varchar2",10);
				activeconn.NewParameter("Update","kode","varchar2",30);
                activeconn.NewParameter("Update", "beskrivelse", "varchar2", 255);
				activeconn.NewParameter("Update","ant_vsnitt","int",0);
				activeconn.NewParameter("Update","plassering","varchar2",255);
				activeconn.NewParameter("Update","hvamal","varchar2",3);
				activeconn.NewParameter("Update","siste_x","double",0);
				activeconn.NewParameter("Update","siste_y","double",0);
				activeconn.NewParameter("Update","siste_z","double",0);
				activeconn.NewParameter("Update","init_x","double",0);
				activeconn.NewParameter("Update","init_y","double",0);
				activeconn.NewParameter("Update","init_z","double",0);
				activeconn.NewParameter("Update","bolttype","varchar2",3);
				activeconn.NewParameter("Update","bolt_damhoyde","double",0);
				activeconn.NewParameter("Update","init_date","date",70);
				activeconn.NewParameter("Update","benevning","varchar2",40);
				// This parameter fills the where placeholder and must stay the last one
				// registered.
				activeconn.NewParameterOld("Update","objectid","int",0);		
			}
			catch (System.Exception caught)
			{
				string s_errmsg=caught.Message; //
			}
		}

		/// <summary>
		/// Builds the table structure in case of no records is found by query into t160tilstander. Don't know if this is the way
		/// to solve the problem.
		/// </summary>
		/// <param name="ds_object">dataset to add the datatable to</param>
		/// <param name="s_tablename">required tablename</param>
		public void t160tilstander_DataSet(ref DataSet ds_object,string s_tablename)
		{
			// return a structure of table for requested data
			try
			{
				// Gives callers the t160tilstander columns when a query returned nothing; the name
				// given decides which Save_t160tilstander_* loops pick the table up later.
				DataTable dt_tilst = new DataTable(s_tablename);
				//
				// some columns must be added by program cause not existing in table definition
				dt_tilst.Columns.Add(new DataColumn("objectid",typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("paramnr",typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("uts_objectid",typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("parent_code",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("extequippath",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("bim_id",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("pro_code",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("proground_code",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("probld_code",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("probldfloor_code",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("probldzone_code",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("probldrom_code",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("proland_code",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("probldflat_code",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("vsnitt",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("def_verdi",typeof(double)));
				// The *_string columns hold the edited text of def_verdi, nedre_verdi, ovre_verdi
				// and siste_verdi; none of them is a parameter of the update command, and the save
				// methods copy only the first three back into their numeric columns.
				dt_tilst.Columns.Add(new DataColumn("def_verdi_string",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("nedre_verdi",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("nedre_verdi_string",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("ovre_verdi",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("ovre_verdi_string",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("siste_dato",typeof(DateTime)));
				dt_tilst.Columns.Add(new DataColumn("siste_verdi",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("siste_verdi_string",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("siste_verdinr",typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("aksjon",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("aksjon_tekst_format",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("kode",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("beskrivelse",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("ant_vsnitt",typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("plassering",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("hvamal",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("siste_x",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("siste_y",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("siste_z",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("init_x",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("init_y",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("init_z",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("bolttype",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("bolt_damhoyde",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("init_date",typeof(DateTime)));
				dt_tilst.Columns.Add(new DataColumn("benevning",typeof(string)));
				
				// If the dataset already holds a table of this name, Add throws and the empty
				// catch leaves the dataset as it was.
				ds_object.Tables.Add(dt_tilst);
			}
			catch (Exception )
			{
				
			}
		}//

        /// <summary>
        /// Get conditions from t160tilstander
        /// </summary>
        /// <param name="ds_object">Link to dataset</param>
        /// <param name="b_allconinonelist">True - the system get conditions from all equipment in one list</param>
        /// <param name="s_objectid">Objid of equipment</param>
        /// <returns>Ok or error</returns>
        public string GetConditions(ref DataSet ds_object, bool b_allconinonelist, string s_objectid)
        {
            // Every failing load is turned into a cDBException, so whichever catch runs leaves the
            // error message in s_ret.
            string s_ret = "OK";
            try
            {
                // In the split form the base table still receives every row of the equipment,
                // including those with paramnr -4 to -8, and each of those rows is loaded again
                // into its own table.
                if (!b_allconinonelist)
                {            
                    // s_objectid passes through QuoteSqlValue, so a quote inside it stays part of
                    // the compared text.
                    s_ret = activeconn.GetDataSet(ref ds_object, "t160tilstander", Select_t160tilstander + " where uts_objectid = " + QuoteSqlValue(s_objectid));
                    // A failure skips the remaining loads, but tables already filled stay in
                    // ds_object.
                    if (s_ret != "OK")
                        throw new cDBException(s_ret);        // Exception

                    // paramnr -4 goes to t160tilstander_l, -5 to _d, -6 to _v, -7 to _n and -8 to
                    // _p; these are exactly the values the delete tests with paramnr > -9 and <
                    // -3.
                    s_ret = activeconn.GetDataSet(ref ds_object, "t160tilstander_l", Select_t160tilstander + " where paramnr = -4 and uts_objectid = " + QuoteSqlValue(s_objectid));
                    if (s_ret != "OK")
                        throw new cDBException(s_ret);        // Exception

                    s_ret = activeconn.GetDataSet(ref ds_object, "t160tilstander_d", Select_t160tilstander + " where paramnr = -5 and uts_objectid = " + QuoteSqlValue(s_objectid));
                    if (s_ret != "OK")
                        throw new cDBException(s_ret);        // Exception

                    s_ret = activeconn.GetDataSet(ref ds_object, "t160tilstander_v", Select_t160tilstander + " where paramnr = -6 and uts_objectid = " + QuoteSqlValue(s_objectid));
                    if (s_ret != "OK")
                        throw new cDBException(s_ret);        // Exception

                    s_ret = activeconn.GetDataSet(ref ds_object, "t160tilstander_n", Select_t160tilstander + " where paramnr = -7 and uts_objectid = " + QuoteSqlValue(s_objectid));
                    if (s_ret != "OK")
                        throw new cDBException(s_ret);        // Exception

                    s_ret = activeconn.GetDataSet(ref ds_object, "t160tilstander_p", Select_t160tilstander + " where paramnr = -8 and uts_objectid = " + QuoteSqlValue(s_objectid));
                    if (s_ret != "OK")
                        throw new cDBException(s_ret);        // Exception
                }
                else
                {
                    // With b_allconinonelist set only the base table is loaded, with the same
                    // filter as above, and no suffixed tables are created.
                    s_ret = activeconn.GetDataSet(ref ds_object, "t160tilstander", Select_t160tilstander + " where uts_objectid = " + QuoteSqlValue(s_objectid));
                    if (s_ret != "OK")
                        throw new cDBException(s_ret);        // Exception
                }
            }
            catch(cDBException ee)
            {
                // cDBException failures return its JTMessage; any other exception returns its
                // Message.
                s_ret = ee.JTMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            finally
            {
            }
            return s_ret;
        }//

        /// <summary>
        /// Save updated condtions
        /// </summary>
        /// <param name="dt_resjob"></param>
        /// <returns></returns>
		private string SaveUpdatedEquipCond(ref DataTable dt_resjob)
		{
			DataRow dr_obj;
			string s_ret;
			
			try
			{
				// fist some cleaning
                ArrayList al_addcond = new ArrayList();
				for(int row=0;row<dt_resjob.Rows.Count;row++)
				{
					dr_obj = dt_resjob.Rows[row];
					if(dr_obj.RowState == DataRowState.Modified)
					{
                        // Not used now
						
					}
				}

				//
				// update t160tilstander
                Set_t160tilstander_UpdateCommand();
				// The update command is registered right before UpdateTable so activeconn sends
				// the modified rows with it; its SQL always names t160tilstander, so a suffixed
				// table such as t160tilstander_l is written to t160tilstander too.
				s_ret = activeconn.UpdateTable(ref dt_resjob);
				// Any result other than OK is rethrown and comes back as the cDBException message.
				if(s_ret != "OK")
					throw new cDBException(s_ret);		// Exception
				//
			}
			catch(cDBException ee)
			{
				s_ret = ee.JTMessage;
			}
			catch (Exception e)
			{
				s_ret = e.Message;
			}
			finally
			{
			}
			return s_ret;
		}//

        /// <summary>
        /// Save new conditions
        /// </summary>
        /// <param name="dt_resjob"></param>
        /// <param name="s_objid"></param>
        /// <returns></returns>
		private string SaveNewEquipCond(ref DataTable dt_resjob, string s_objid)
		{
			DataRow dr_obj;
			string s_ret;
			string s_tablename = dt_resjob.TableName;
			//
			// table name should exist but ...
			if(s_tablename == null || s_tablename.Trim() == string.Empty)
				s_tablename = "t160tilstander";
			//
			
			try
			{
				// fist some cleaning
                ArrayList al_addcond = new ArrayList();
				for(int row=0;row<dt_resjob.Rows.Count;row++)
				{
					dr_obj = dt_resjob.Rows[row];
					// Only rows added since the last AcceptChanges get an id, equipment link and
					// text format here; other rows are left as they are.
					if(dr_obj.RowState == DataRowState.Added)
					{
						// clean up
						// must ensure primary key for condition
						int i_jobobjektidnew;
						// An empty objectid, which includes DBNull because its ToString is empty,
						// gets a fresh id; a row that already carries an id keeps it.
						if(dr_obj["objectid"].ToString().Length == 0)
						{
							i_jobobjektidnew = 0;
							// NextObjectId fills i_jobobjektidnew through ref; a failure stops
							// before the insert, and rows handled earlier in the loop keep the ids
							// they were given in memory.
							s_ret = activeconn.NextObjectId(ref i_jobobjektidnew);
							if(s_ret != "OK")
								throw new cDBException(s_ret);		// Exception
							//
							dr_obj["objectid"] = i_jobobjektidnew;
						}//
						//
						// case must add objid
						if(dr_obj["uts_objectid"].ToString().Length == 0 && s_objid.Length > 0)
						{
							// uts_objectid is filled only when it is empty and s_objid is not, so
							// callers pass "" for an unknown equipment and the row's own value is
							// kept; a null s_objid throws on Length when uts_objectid is empty,
							// and that message is returned.
							dr_obj["uts_objectid"] = s_objid; 
						}//
						//
						dr_obj["aksjon_tekst_format"] = "rtf";
						// EndEdit closes any edit still open on the row before the insert reads
						// it.
						dr_obj.EndEdit();
                        //
                        // Save action as BLOB
                        tempadded ta = new tempadded();
                        // The new row's objectid (as Tilst) and paramnr (as Verdi) are kept so the
                        // action text can be handled per row after the insert.
                        ta.Tilst = cFunctions.ObjectIdToString(dr_obj["objectid"]);
                        ta.Verdi = cFunctions.ObjectIdToString(dr_obj["paramnr"]);
                        al_addcond.Add(ta);
					}
				}

				//
				// update t160tilstander
                Set_t160tilstander_InsertCommand();
				// The insert command is registered right before InsertIntoTable so activeconn uses
				// it for the added rows.
				s_ret = activeconn.InsertIntoTable(ref dt_resjob);
				if(s_ret != "OK")
					throw new cDBException(s_ret);		// Exception
				//
                // save action as blob
                for (int row = 0; row < al_addcond.Count; row++)
                {
                    string[] s_objids = new string[1];
                    string[] s_verid = new string[1];
                    s_objids[0] = ((tempadded)al_addcond[row]).Tilst;
                    s_verid[0] = ((tempadded)al_addcond[row]).Verdi;

                    // Each call gets one-element arrays: the row's paramnr with t159tilstandsparam
                    // and its objectid with t160tilstander, both with column aksjon_tekst and
                    // format rtf. It runs after the insert, so the t160tilstander row is already
                    // written, and the first failure stops the loop for the remaining rows.
                    s_ret = cDBDoc.TransferOneBLOB(activeconn, s_verid, "t159tilstandsparam", 
                        "aksjon_tekst", s_objids, "t160tilstander", "aksjon_tekst", "rtf");
                    if (s_ret != "OK")
                        throw new cDBException(s_ret);		// Exception
                }
			}
			catch(cDBException ee)
			{
				s_ret = ee.JTMessage;
			}
			catch (Exception e)
			{
				s_ret = e.Message;
			}
			finally
			{
			}
			return s_ret;
		}//

        /// <summary>
        /// Saves the dataset with codenum table from application data event update into database
        /// </summary>
        /// <param name="ds_object">returns datatable t160tilstander </param>
        /// <returns>Result</returns>
		public string Save_t160tilstander_update(ref DataSet ds_object)
		{
			//
			string s_ret = "OK";
			//
			try
			{
				// fist clean for temporary columns
				for(int tablepos=0;tablepos<ds_object.Tables.Count;tablepos++)  // loop thru tables to update
				{
					// 
					DataTable dt_resjob = ds_object.Tables[tablepos];
					// Picks names of 14 to 16 characters that start with t160tilstander in any
					// case, such as t160tilstander and t160tilstander_l; the length test must come
					// first because Substring(0,14) throws on a shorter name.
					if(dt_resjob.TableName.Length > 13 
						&& dt_resjob.TableName.Length < 17
						&& dt_resjob.TableName.Substring(0,14).ToLower() == "t160tilstander")
					{
						if(dt_resjob != null)
						{
							for(int row=0;row<dt_resjob.Rows.Count;row++)
							{
								// clean up
								DataRow resrowact = dt_resjob.Rows[row];
								// Only modified rows are converted, and they have an Original
								// version for the text comparison below.
								if(resrowact.RowState == DataRowState.Modified)
								{
									// The numeric column is overwritten only if the text changed
									// since loading and no longer equals the numeric value's
									// string form. Example: text edited from 2.5 to 3 while
									// def_verdi still holds 2.5 sets def_verdi from "3"; clearing
									// the text sets DBNull.
									if(resrowact["def_verdi_string"].ToString() != resrowact["def_verdi_string",DataRowVersion.Original].ToString())
									{
										// something changed
										if(resrowact["def_verdi_string"].ToString() != resrowact["def_verdi"].ToString())
										{
											// something changed
											if(resrowact["def_verdi_string"].ToString().Length > 0)
											{
												// The text is assigned to a double column, so the
												// DataRow converts it; text that cannot be converted
												// throws, and the method returns that message
												// without saving this table.
												resrowact["def_verdi"] = resrowact["def_verdi_string"];
											}
											else
											{
												resrowact["def_verdi"] = System.DBNull.Value;
											}
										}
									}
									
									// nedre_verdi follows the same rule as def_verdi.
									if(resrowact["nedre_verdi_string"].ToString() != resrowact["nedre_verdi_string",DataRowVersion.Original].ToString())
									{
										// something changed
										if(resrowact["nedre_verdi_string"].ToString() != resrowact["nedre_verdi"].ToString())
										{
											// something changed
											if(resrowact["nedre_verdi_string"].ToString().Length > 0)
											{
												resrowact["nedre_verdi"] = resrowact["nedre_verdi_string"];
											}
											else
											{
												resrowact["nedre_verdi"] = System.DBNull.Value;
											}
										}
									}
									
									// ovre_verdi follows the same rule; siste_verdi_string is not
									// copied back.
									if(resrowact["ovre_verdi_string"].ToString() != resrowact["ovre_verdi_string",DataRowVersion.Original].ToString())
									{
										// something changed
										if(resrowact["ovre_verdi_string"].ToString() != resrowact["ovre_verdi"].ToString())
										{
											// something changed
											if(resrowact["ovre_verdi_string"].ToString().Length > 0)
											{
												resrowact["ovre_verdi"] = resrowact["ovre_verdi_string"];
											}
											else
											{
												resrowact["ovre_verdi"] = System.DBNull.Value;
											}
										}
									}
									
									// EndEdit closes any edit still open on the row before the
									// table is saved.
									resrowact.EndEdit();
								}

							}//
							// Each table is saved right after its rows are converted; the first
							// failing table stops the loop, so later tables in ds_object are not
							// saved.
							s_ret = SaveUpdatedEquipCond(ref dt_resjob);
							if(s_ret != "OK")
								throw new cDBException(s_ret);		// Exception
						}
					}
				}
			}
			catch(cDBException ee)
			{
				s_ret = ee.JTMessage;
			}
			catch (Exception e)
			{
				s_ret = e.Message;
			}
			finally
			{
			}
			return s_ret;
		}//

		
		/// <summary>
		/// Saves the dataset with codenum table from application data event update into database
		/// </summary>
		/// <param name="ds_object">returns datatable t160tilstander </param>
		/// <param name="s_objid">objectid of specific equipment, use "" if unknown</param>
		/// <returns></returns>
		public string Save_t160tilstander_insert(ref DataSet ds_object, string s_objid)
		{
			//
			string s_ret = "OK";
			//
			try
			{
				// fist clean for temporary columns
				for(int tablepos=0;tablepos<ds_object.Tables.Count;tablepos++)  // loop thru tables to update
				{
					// 
					DataTable dt_resjob = ds_object.Tables[tablepos];
					// Same name filter as in the update save: 14 to 16 characters starting with
					// t160tilstander.
					if(dt_resjob.TableName.Length > 13 
						&& dt_resjob.TableName.Length < 17
						&& dt_resjob.TableName.Substring(0,14).ToLower() == "t160tilstander")
					{
						if(dt_resjob != null)
						{
							for(int row=0;row<dt_resjob.Rows.Count;row++)
							{
								// clean up
								DataRow resrowact = dt_resjob.Rows[row];
								// Only added rows are converted; there is no Original version to
								// compare, and an empty text leaves the numeric column as it is
								// instead of setting DBNull.
								if(resrowact.RowState == DataRowState.Added)
								{
									if(resrowact["def_verdi_string"].ToString().Length > 0)
									{
										// Text that cannot be converted to double throws here, and
										// its message is returned before any insert of this table.
										resrowact["def_verdi"] = resrowact["def_verdi_string"];
									}
									
									if(resrowact["nedre_verdi_string"].ToString().Length > 0)
									{
										resrowact["nedre_verdi"] = resrowact["nedre_verdi_string"];
									}
									
									if(resrowact["ovre_verdi_string"].ToString().Length > 0)
									{
										resrowact["ovre_verdi"] = resrowact["ovre_verdi_string"];
									}
									
									resrowact.EndEdit();
								}

							}//
							//
							s_ret = SaveNewEquipCond(ref dt_resjob,s_objid);
							// A failing table stops the loop, so later tables in ds_object are not
							// inserted.
							if(s_ret != "OK")
								throw new cDBException(s_ret);		// Exception
							//
						}
					}
				}
			}
			catch(cDBException ee)
			{
				s_ret = ee.JTMessage;
			}
			catch (Exception e)
			{
				s_ret = e.Message;
			}
			finally
			{
			}
			return s_ret;
		}//

        /// <summary>
        /// Delete codenum table from application data event delete
        /// </summary>
        /// <param name="ds_object">datatable</param>
        /// <param name="b_fromeq">true - asked by equipment</param>
        /// <returns></returns>
		public string Save_t160tilstander_delete(ref DataSet ds_object, bool b_fromeq)
		{
			//
			string s_ret = "OK";
			//
			string s_delcond;
			// When called from equipment, readings are deleted without asking; otherwise the user
			// is asked at the first row with readings, and that answer in s_delcond then holds for
			// every later row and table of this call.
			if (b_fromeq)
				s_delcond = "Yes";
			else
				s_delcond = "Undefined";
			//
            int i_paramnr = 0;

			try
			{
				// fist clean for temporary columns
				for(int tablepos=0;tablepos<ds_object.Tables.Count;tablepos++)  // loop thru tables to update
				{
					// 
					DataTable dt_resjob = ds_object.Tables[tablepos];
					// Same name filter as in the update and insert saves.
					if(dt_resjob.TableName.Length > 13 
						&& dt_resjob.TableName.Length < 17
						&& dt_resjob.TableName.Substring(0,14).ToLower() == "t160tilstander")
					{
						if(dt_resjob != null)
						{
							// Stays true until a deleted row with paramnr outside -8 to -4 is met,
							// and is also true for a table with no deleted rows.
							bool b_dponly = true;
							ArrayList al_dprows = new ArrayList();
							for(int row=0;row<dt_resjob.Rows.Count;row++)
							{
                                DataRow dr_condobj = dt_resjob.Rows[row];

                                //
                                // Is reading(s) attached?
                                s_ret = activeconn.GetInteger("select paramnr from t160tilstander where objectid =  " + QuoteSqlValue(dr_condobj["objectid", DataRowVersion.Original].ToString()), ref i_paramnr);
                                if (s_ret != "OK")
                                    throw new cDBException(s_ret);		// Exception

								if(dr_condobj.RowState == DataRowState.Deleted)
								{
									// Readings of the condition are removed here, before
									// DeleteFromTable sends the condition row itself.
									if(cCondition.CondReadingsExists(activeconn,dr_condobj["objectid",DataRowVersion.Original].ToString()))
									{
                                        // This is different from jobs because it must always be attached to something
										if(s_delcond == "Undefined")
										{
                                            // paramnr -8 to -4 gets the measured-data question,
                                            // every other value the condition-reading question.
                                            if (i_paramnr > -9 && i_paramnr < -3)
    											s_delcond = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKMEASURDATADELETE"),cStartData.JTAppMainName);
                                            else
    											s_delcond = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCONDREADINGDELETE"),cStartData.JTAppMainName);
										}//
										//
										if(s_delcond == "Yes")
										{
											// On Yes the readings are deleted; any other answer
											// throws a cDBException with empty text, which ends
											// the call before this table's DeleteFromTable, while
											// tables handled earlier in the loop have already been
											// deleted.
											s_ret = cCondition.DeleteCondReadings(activeconn, dr_condobj["objectid",DataRowVersion.Original].ToString());
											if(s_ret != "OK")
												throw new cDBException(s_ret);
										}
										else
											throw new cDBException("");
									}//
									// Deleted rows with paramnr -8 to -4 are collected; any other
									// deleted row makes this a mixed delete.
									if (i_paramnr > -9 && i_paramnr < -3)
										al_dprows.Add(dr_condobj);
									else
										b_dponly = false;
								}
							}//
							// When other rows are deleted too, the whole table is deleted, so the link,
							// drawing, location and photo rows not deleted through this table are taken out first
							if (!b_dponly && !DeletesDPRows(dt_resjob.TableName))
								foreach (DataRow dr_dp in al_dprows)
									dr_dp.AcceptChanges();


                            // If only Link, drawing, location or photo rows are deleted, just delete from table
                            if (b_dponly)
                            {
                                // Example with the flag clear: a row with paramnr -4 deleted in
                                // both t160tilstander_l and t160tilstander is the only delete in
                                // each; DeletesDPRows is true only for t160tilstander_l, so the
                                // row is sent once.
                                if (DeletesDPRows(dt_resjob.TableName))
                                {
                                    // Delete from t160tilstander
                                    Set_t160tilstander_DeleteCommand();
                                    // The delete command is registered right before
                                    // DeleteFromTable so activeconn uses it for the deleted rows.
                                    s_ret = activeconn.DeleteFromTable(ref dt_resjob);
                                    if (s_ret != "OK")
                                        throw new cDBException(s_ret);
                                }
                            }
                            else
                            {
                                // Delete from t160tilstander
                                Set_t160tilstander_DeleteCommand();
                                // A mixed delete always sends its rows; in a table that does not
                                // own the -8 to -4 rows, AcceptChanges has already taken those
                                // deleted rows out of the table, so only the other rows reach the
                                // database.
                                s_ret = activeconn.DeleteFromTable(ref dt_resjob);
                                if (s_ret != "OK")
                                    throw new cDBException(s_ret);
                            }
						}
					}
				}
			}
			catch(cDBException ee)
			{
				s_ret = ee.JTMessage;
			}
			catch (Exception e)
			{
				s_ret = e.Message;
			}
			finally
			{
			}
			return s_ret;
		}//

		// static strings for selecting t161tilstander_verdi

		public string Select_t161tilstander_verdi_equip
		{
			get
			{
				// Returns the stored select text unchanged; the two properties below do the same
				// for their own text.
				return sel_t161tilstander_verdi_equip;
			}
		}//
		//
		public string Select_t161tilstander_verdi_male
		{
			get
			{
				return sel_t161tilstander_verdi_male;
			}
		}//
		//
		public string Select_t161tilstander_verdi
		{
			get
			{
				return sel_t161tilstander_verdi;
			}
		}//

		/// <summary>
		/// Sets delete command
		/// </summary>
		public void Set_t161tilstander_verdi_DeleteCommand()
		{
			try
			{
				// Readings are matched by tilst_objectid and verdinr together, both taken from the
				// original row version, so a row whose key was edited still deletes the stored
				// record.
				string s_sql="Delete from  t161tilstander_verdi where tilst_objectid = ? and verdinr = ?";
				activeconn.NewDeleteCommand(s_sql);
				activeconn.NewParameterOld("Delete","tilst_objectid","int",0);
				activeconn.NewParameterOld("Delete","verdinr","int",0);
			}
			catch (System.Exception caught)
			{
				string s_errmsg=caught.Message; //
			}
		}//

		/// <summary>
		/// Sets insert command
		/// </summary>
		public void Set_t161tilstander_verdi_InsertCommand()
		{
			try
			{
				// Lists 19 columns with 19 positional placeholders; the parameter calls below must
				// keep exactly this column order.
				string s_sql="Insert into t161tilstander_verdi (tilst_objectid, verdinr, job_objectid, avlest_dato, avlest_av, " +
					"verdi, verdi_tekst, avvik_tekst, nyjobb_objectid, nyfeil_objectid, sortering, aksjon_tekst_format, " +
                    "begrunnelse_tekst_format, vis_arbordr, x_verdi, y_verdi, z_verdi, kort_beskrivelse, mobile_id) " +
					"values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				//
				activeconn.NewInsertCommand(s_sql);
				activeconn.NewParameter("Insert","tilst_objectid","int",0); 
				activeconn.NewParameter("Insert","verdinr","int",0); 
				activeconn.NewParameter("Insert","job_objectid","int",0); 
				activeconn.NewParameter("Insert","avlest_dato","date",70); 
				activeconn.NewParameter("Insert","avlest_av","varchar2",10); 
				activeconn.NewParameter("Insert","verdi","double",0); 
				activeconn.NewParameter("Insert","verdi_tekst","varchar2",4000); 
				activeconn.NewParameter("Insert","avvik_tekst","varchar2",4000); 
				activeconn.NewParameter("Insert","nyjobb_objectid","int",0); 
				activeconn.NewParameter("Insert","nyfeil_objectid","int",0); 
				activeconn.NewParameter("Insert","sortering","int",0); 
				activeconn.NewParameter("Insert","aksjon_tekst_format","varchar2",10);
				activeconn.NewParameter("Insert","begrunnelse_tekst_format","varchar2",10);
				activeconn.NewParameter("Insert","vis_arbordr","varchar2",1);
				activeconn.NewParameter("Insert","x_verdi","double",0); 
				activeconn.NewParameter("Insert","y_verdi","double",0); 
				activeconn.NewParameter("Insert","z_verdi","double",0); 
				activeconn.NewParameter("Insert","kort_beskrivelse","varchar2",4000);
				activeconn.NewParameter("Insert","mobile_id","varchar2",60);
			}
			catch (System.Exception caught)
			{
				string s_errmsg=caught.Message; //
			}
		}//

        /// <summary>
        /// Sets update command
        /// </summary>
		public void Set_t161tilstander_verdi_UpdateCommand()
		{
			try
			{
				// Both key columns appear in the set list with current values and in the where
				// clause with original values, so editing tilst_objectid or verdinr moves the
				// stored reading to the new key.
				string s_sql="Update t161tilstander_verdi set tilst_objectid = ?, verdinr = ?, job_objectid = ?, avlest_dato = ?, avlest_av = ?, " +
					"verdi = ?, verdi_tekst = ?, avvik_tekst = ?, nyjobb_objectid = ?, nyfeil_objectid = ?, sortering = ?, aksjon_tekst_format = ?, " +
                    "begrunnelse_tekst_format = ?, vis_arbordr = ?, x_verdi = ?, y_verdi = ?, z_verdi = ?, kort_beskrivelse = ?, mobile_id = ? " +
					"where tilst_objectid = ? and verdinr = ?";
				//
				activeconn.NewUpdateCommand(s_sql);
				activeconn.NewParameterNew("Update","tilst_objectid","int",0); 
				activeconn.NewParameterNew("Update","verdinr","int",0); 
				activeconn.NewParameter("Update","job_objectid","int",0); 
				activeconn.NewParameter("Update","avlest_dato","date",70); 
				activeconn.NewParameter("Update","avlest_av","varchar2",10); 
				activeconn.NewParameter("Update","verdi","double",0); 
				activeconn.NewParameter("Update","verdi_tekst","varchar2",4000); 
				activeconn.NewParameter("Update","avvik_tekst","varchar2",4000); 
				activeconn.NewParameter("Update","nyjobb_objectid","int",0); 
				activeconn.NewParameter("Update","nyfeil_objectid","int",0); 
				activeconn.NewParameter("Update","sortering","int",0); 
				activeconn.NewParameter("Update","aksjon_tekst_format","varchar2",10);
				activeconn.NewParameter("Update","begrunnelse_tekst_format","varchar2",10);
				activeconn.NewParameter("Update","vis_arbordr","varchar2",1);
				activeconn.NewParameter("Update","x_verdi","double",0); 
				activeconn.NewParameter("Update","y_verdi","double",0); 
				activeconn.NewParameter("Update","z_verdi","double",0); 
				activeconn.NewParameter("Update","kort_beskrivelse","varchar2",4000);
				activeconn.NewParameter("Update","mobile_id","varchar2",60);
				activeconn.NewParameterOld("Update","tilst_objectid","int",0);
				activeconn.NewParameterOld("Update","verdinr","int",0);
			}
			catch (System.Exception caught)
			{
				string s_errmsg=caught.Message; //
			}
		}//

		/// <summary>
		/// Builds the table structure in case of no records is found by query. Don't know if this is the way
		/// to solve the problem.
		/// </summary>
		/// <param name="ds_object">dataset to add the datatable to</param>
		/// <param name="s_tablename">required tablename</param>
		public void t161tilstander_verdi_DataSet(ref DataSet ds_object,string s_tablename)
		{
			// return a structure of table for requested data
			try
			{
				
				// Creates an empty table of reading columns under the given name; as in
				// t160tilstander_DataSet, a duplicate name makes Add throw and the catch leaves
				// the dataset as it was.
				DataTable dt_tilst = new DataTable(s_tablename);
				//
				// some columns must be added by program cause not existing in table definition
                dt_tilst.Columns.Add(new DataColumn("uts_objectid", typeof(int)));
                // uts_objectid, paramnr, tilst_objectid_tekst, verdi_string, newvalue,
                // defectaction and limitstatus are not parameters of the insert or update command
                // for t161tilstander_verdi.
                dt_tilst.Columns.Add(new DataColumn("paramnr", typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("tilst_objectid",typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("tilst_objectid_tekst",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("verdinr",typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("job_objectid",typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("avlest_dato",typeof(DateTime)));
				dt_tilst.Columns.Add(new DataColumn("avlest_av",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("verdi",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("verdi_string",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("verdi_tekst",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("avvik_tekst",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("nyjobb_objectid",typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("nyfeil_objectid",typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("sortering",typeof(int)));
				dt_tilst.Columns.Add(new DataColumn("aksjon_tekst_format",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("begrunnelse_tekst_format",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("vis_arbordr",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("newvalue",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("defectaction",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("limitstatus",typeof(string)));
				//
				//
				dt_tilst.Columns.Add(new DataColumn("x_verdi",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("y_verdi",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("z_verdi",typeof(double)));
				dt_tilst.Columns.Add(new DataColumn("kort_beskrivelse",typeof(string)));
				dt_tilst.Columns.Add(new DataColumn("mobile_id",typeof(string)));
                //
                // this is added by select from equipment (select with "beskrivelse" and "k1-k10"
                dt_tilst.Columns.Add(new DataColumn("beskrivelse", typeof(string)));
                // beskrivelse, k1 to k10 and equiprel_fetched are likewise not parameters of those
                // commands.
                dt_tilst.Columns.Add(new DataColumn("k1", typeof(string)));
                dt_tilst.Columns.Add(new DataColumn("k2", typeof(string)));
                dt_tilst.Columns.Add(new DataColumn("k3", typeof(string)));
                dt_tilst.Columns.Add(new DataColumn("k4", typeof(string)));
                dt_tilst.Columns.Add(new DataColumn("k5", typeof(string)));
                dt_tilst.Columns.Add(new DataColumn("k6", typeof(string)));
                dt_tilst.Columns.Add(new DataColumn("k7", typeof(string)));
                dt_tilst.Columns.Add(new DataColumn("k8", typeof(string)));
                dt_tilst.Columns.Add(new DataColumn("k9", typeof(string)));
                dt_tilst.Columns.Add(new DataColumn("k10", typeof(string)));
                //
                dt_tilst.Columns.Add(new DataColumn("equiprel_fetched", typeof(string)));
				
				ds_object.Tables.Add(dt_tilst);
			}
			catch (Exception )
			{
				
			}
		}//

		/// <summary>
		/// Generats jobs from condition reading
		/// </summary>
		/// <param name="s_cond"></param>
		private void GenerateJobsFromReading(string s_cond)
		{
			//
			string s_ret;
			try
			{
				//
				// Select from database
				System.Data.DataSet ds_js = new System.Data.DataSet();
                // Collects the js_objectid values linked to this condition whose styring is 'J';
                // s_cond goes through QuoteSqlValue, so it is compared as text.
                s_ret = activeconn.GetDataSet(ref ds_js, "t246js_tilstander", "select js_objectid from t246js_tilstander where tilst_objectid = " + QuoteSqlValue(s_cond) + " and styring = 'J'");
                // A missing or empty result table means no linked rows, and nothing is generated.
                if (ds_js.Tables["t246js_tilstander"] != null && ds_js.Tables["t246js_tilstander"].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr_js in ds_js.Tables["t246js_tilstander"].Rows)
                    {
                        // One job plan generation per linked js_objectid, each on the same
                        // connection.
                        cJobPlan.GenerateJobPlanJS(this.activeconn, dr_js["js_objectid"].ToString());
                    }
                }
                //
                //
			}
			catch(cDBException ee)
			{
				// The method is void, so a failure caught here is not reported to the caller.
				s_ret = ee.JTMessage;
			}
			catch (Exception e)
			{
				s_ret = e.Message;
			}
			finally
			{
			}
		}//
	}// end of class
}// end of namespace
