/*
 * Creates new equipment rows in the utstyr table and keeps links between equipment and map objects
 * in gis_link. SetNewEquipValues and NewObject follow the same steps. They take a fresh id from
 * the connection and fill the ten code columns k1..k10 with ".". For listed categories under a
 * parent other than "0", they copy the parent's leading codes and place the object one level below
 * it. UpdateChildIndivids walks the child equipment and individual records recursively and
 * switches children between the two forms. The map-link helpers build SQL on gis_link and catch
 * cDBException in the same method, either showing its text or returning it as a status string.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using JTDBConn;
using JTLib;
using JTUserMessage;


namespace WELDEBEX
{
	public partial class cEquipment : cObject
	{
        /// <summary>
        /// Fills a row supplied by the caller and never adds it to a table. ilevel comes in as the
        /// default level and is overwritten only when the parent lookup runs. Example: a parent
        /// with nivaa 2 and scat "R" gives ilevel 3, and k1..k2 are copied from the parent.
        /// </summary>
        public static void SetNewEquipValues(cDBConn activeconn, DataRow equipmentrow, string sParent, string scat, string svar, ref int ilevel)
        {
            int jid = 0;
            string sreturn = "OK";
            try
            {
                // NextObjectId fills jid by ref and returns "OK" on success. Any other string is
                // the error text, turned into a cDBException so the outer catch shows it before
                // the row has been touched.
                sreturn = activeconn.NextObjectId(ref jid);
                if (sreturn != "OK")
                {
                    throw new cDBException(sreturn);
                }

                equipmentrow["objid"] = jid;
                equipmentrow["parent_objid"] = sParent;
                equipmentrow["kategori"] = scat;

                // Every code column starts as ".". CheckCodeForLevel treats "." the same as an
                // empty code when it looks for the deepest filled level.
                equipmentrow["k1"] = ".";
                equipmentrow["k2"] = ".";
                equipmentrow["k3"] = ".";
                equipmentrow["k4"] = ".";
                equipmentrow["k5"] = ".";
                equipmentrow["k6"] = ".";
                equipmentrow["k7"] = ".";
                equipmentrow["k8"] = ".";
                equipmentrow["k9"] = ".";
                equipmentrow["k10"] = ".";

                // Only these categories under a real parent inherit codes and level. For other
                // categories, or parent "0", nivaa keeps the ilevel passed in.
                if (sParent != "0" && (scat == "U" || scat == "R" || scat == "K" || scat == "BOK" || scat == "ADM" || scat == "EIENDOM" || scat == "MASTERB"))
                {
                    DataSet ds_parent = new DataSet();
                    string s_sql;
                    try
                    {
                        s_sql = "";
                        // SqlNumber throws cDBException for a parent id that is not numeric, which
                        // lands in the inner catch and resets the level to 1.
                        s_sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, utstyr_k from utstyr where objid = " + SqlNumber(sParent);
                        sreturn = activeconn.GetDataSet(ref ds_parent, "utstyr", s_sql);
                        if (sreturn != "OK")
                        {
                            throw new cDBException(sreturn);
                        }
                        if (ds_parent.Tables["utstyr"].Rows.Count > 0)
                        {
                            // The new object sits one level below its parent's nivaa.
                            int nparent_objectlev = Convert.ToInt32(ds_parent.Tables["utstyr"].Rows[0]["nivaa"].ToString());
                            ilevel = nparent_objectlev + 1;
                            // Categories R and K never sit above level 3. For example, a parent at
                            // level 1 gives 2, which is raised to 3.
                            if ((scat == "R" || scat == "K") && ilevel < 3)
                                ilevel = 3;

                            // Under the EBL code plan, the AREA and GROUP variants get fixed
                            // levels counted back from NoOfEquipLevels and ignore the parent. With
                            // 10 levels, AREA lands at 5 and GROUP at 6.
                            if (cStartData.CodePlanName == "EBL")
                            {
                                if (svar == "AREA")
                                {
                                    ilevel = cStartData.NoOfEquipLevels - 5;
                                }
                                else if (svar == "GROUP")
                                {
                                    ilevel = cStartData.NoOfEquipLevels - 4;
                                }
                            }

                            // Copies the parent's codes k1 up to k<parent level>. Deeper columns
                            // keep ".".
                            for (int i = 1; i <= nparent_objectlev; i++)
                            {
                                equipmentrow["k" + i.ToString()] = ds_parent.Tables["utstyr"].Rows[0]["k" + i.ToString()].ToString();
                            }

                        }
                        else
                        {
                            // When no parent row is found and the parent id is positive, only the
                            // EBL AREA case sets a level. Otherwise ilevel keeps its incoming
                            // value.
                            if (Convert.ToInt32(sParent) > 0)
                            {
                                if (cStartData.CodePlanName == "EBL")
                                {
                                    if (svar == "AREA")
                                    {
                                        ilevel = cStartData.NoOfEquipLevels - 5;
                                    }
                                }
                            }
                        }

                        // For R and K at level 3 or deeper, k3 holds the new object's own id and
                        // replaces any parent code copied there.
                        if ((scat == "R" || scat == "K") && ilevel > 2)
                            equipmentrow["k3"] = jid.ToString();

                    }
                    catch (cDBException dbex)
                    {
                        // A database failure in the parent lookup is shown and the level falls
                        // back to 1. The row is still finished below.
                        cUserMessage.ShowMessage(dbex.JTMessage);
                        ilevel = 1;
                    }

                }

                // nivaa is written on every path that gets past the id fetch, including after a
                // failed parent lookup.
                equipmentrow["nivaa"] = ilevel;
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
        }
		/// <summary>
		/// Instance form of SetNewEquipValues. It builds the row from equipmenttable and copies
		/// parent codes through cCommonSQL.SetParentCodes. It handles a calling node whose category
		/// starts with PRO, then adds the row to ds_object's utstyr table and records the id. Any
		/// cDBException before the end leaves the row unadded.
		/// </summary>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			int jid = 0;
            string sreturn = "OK";
			try
			{
				// The category is stored before the id is fetched, so it stays set even when
				// NextObjectId fails.
				this.sobjcategory = scat;
				sreturn = this.activeconn.NextObjectId(ref jid);
				if (sreturn != "OK")
				{
					throw new cDBException(sreturn);
				}

				// NewRow only creates a detached row with the table's schema. It joins ds_object's
				// utstyr table only at the final Rows.Add.
				this.equipmentrow = this.equipmenttable.NewRow();
				this.equipmentrow["objid"] = jid;
				this.equipmentrow["kategori"] = scat;

                equipmentrow["k1"] = ".";
                equipmentrow["k2"] = ".";
                equipmentrow["k3"] = ".";
                equipmentrow["k4"] = ".";
                equipmentrow["k5"] = ".";
                equipmentrow["k6"] = ".";
                equipmentrow["k7"] = ".";
                equipmentrow["k8"] = ".";
                equipmentrow["k9"] = ".";
                equipmentrow["k10"] = ".";

				// A parent id that is not an integer is stored as parent_objid 0, and no
				// inheritance happens.
				if (cFunctions.IsIntegerNumber(sParent))
				{
					this.equipmentrow["parent_objid"] = sParent;
                    if (sParent != "0" && (scat == "U" || scat == "R" || scat == "K" || scat == "BOK" || scat == "ADM" || scat == "EIENDOM" || scat == "MASTERB"))
					{
						DataSet ds_parent = new DataSet();
						string s_sql;
						try
						{
							s_sql = "";


                            // Besides codes and level, this query reads the *_code columns, so the
                            // parent row passed to SetParentCodes carries them.
                            s_sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, utstyr_k, pro_code, probld_code, probldfloor_code, probldflat_code, probldzone_code, probldrom_code, proground_code, proland_code from utstyr where objid = " + sParent;
							sreturn = this.activeconn.GetDataSet(ref ds_parent, "utstyr", s_sql);
							if (sreturn != "OK")
							{
								throw new cDBException(sreturn);
							}
							if (ds_parent.Tables["utstyr"].Rows.Count > 0)
							{
								int nparent_objectlev = Convert.ToInt32(ds_parent.Tables["utstyr"].Rows[0]["nivaa"].ToString());
                                this.i_objectlevel = nparent_objectlev + 1;

                                // Same level rules as SetNewEquipValues, but the category and
                                // variant are read from the object's properties.
                                if ((this.ObjectCategory == "R" || this.ObjectCategory == "K") && this.i_objectlevel < 3)
                                    this.i_objectlevel = 3;
                                
                                if (cStartData.CodePlanName =="EBL")
                                {
                                    if (this.ObjectVariant == "AREA")
                                    {
                                        this.i_objectlevel = cStartData.NoOfEquipLevels - 5;
                                    }
                                    else if (this.ObjectVariant == "GROUP")
                                    {
                                        this.i_objectlevel = cStartData.NoOfEquipLevels - 4;
                                    }
                                }

								for (int i=1; i<=nparent_objectlev; i++)
								{
									this.equipmentrow["k"+i.ToString()] = ds_parent.Tables["utstyr"].Rows[0]["k"+i.ToString()].ToString();
								}

                                // The parent-code collection is created only when missing, so one
                                // that already exists is reused and added to.
                                if (this.ht_parentcodes == null)
                                    this.ht_parentcodes = new ParentCodes();
                                DataRow ParentRow = ds_parent.Tables["utstyr"].Rows[0];
                                cCommonSQL.SetParentCodes(ParentRow, ref this.equipmentrow, ref this.ht_parentcodes);
							}
							else
							{
                                if (Convert.ToInt32(sParent) > 0)
                                {
                                    if (cStartData.CodePlanName == "EBL")
                                    {
                                        if (this.ObjectVariant == "AREA")
                                        {
                                            this.i_objectlevel = cStartData.NoOfEquipLevels - 5;
                                        }
                                    }
                                }
							}

                            // Same rule as SetNewEquipValues: for R and K deeper than level 2, k3
                            // gets the new id.
                            if ((this.ObjectCategory == "R" || this.ObjectCategory == "K") && this.ObjectLevel > 2)
								this.equipmentrow["k3"] = jid.ToString();

						}
						catch (cDBException dbex)
						{
							cUserMessage.ShowMessage(dbex.JTMessage);
							// A failed parent lookup is shown, and the object falls back to level
							// 1.
							this.i_objectlevel = 1;
						}

					}
				}
				else
				{
					this.equipmentrow["parent_objid"] = 0;
				}


                // When the calling node's category starts with PRO, the level is fixed relative to
                // NoOfEquipLevels: 4 below for a New_EquipGroup event and 3 below otherwise. With
                // 10 levels that gives 6 or 7. This runs after the parent lookup and overrides any
                // level set there.
                if (call_node != null && call_node.ObjectCategory.StartsWith("PRO"))
                {
                    this.b_proparent = true;
                    if (call_node.NodeEvent == "New_EquipGroup" || this.sobjevent == "New_EquipGroup")
                        this.i_objectlevel = cStartData.NoOfEquipLevels - 4;
                    else
                        this.i_objectlevel = cStartData.NoOfEquipLevels - 3;

                    if (this.ht_parentcodes == null)
                        this.ht_parentcodes = new ParentCodes();

                    // Uses the node's cached row when there is one, otherwise loads it through
                    // GetObjectData. Codes are copied only if a row is obtained.
                    DataRow PRO_ObjectRow = call_node.NodeRow;
                    if (PRO_ObjectRow == null)
                    {
                        cObject.GetObjectData(this.activeconn, call_node, ref PRO_ObjectRow, true, null, null);
                    }


                    if (PRO_ObjectRow != null)
                    {
                        cCommonSQL.SetParentCodes(PRO_ObjectRow, ref this.equipmentrow, ref this.ht_parentcodes);
                    }

                }
			
                this.equipmentrow["nivaa"] = this.i_objectlevel;
				// The row joins the dataset only here. sobjectid is set only after the add
				// succeeds.
				this.ds_object.Tables["utstyr"].Rows.Add(this.equipmentrow);
				this.sobjectid = jid.ToString();
			}
			catch (cDBException dbex)
			{
				cUserMessage.ShowMessage(dbex.JTMessage);
			}
		}

		/// <summary>
		/// Maps a relation request to a table, type and event. Document variants give
		/// t114dok_utstyr_d and DOC; image variants give t114dok_utstyr_i and IMG. Plain "Doc" or
		/// "Image" gives event "New", the other variants a NewRel_ event. Any other sparam leaves
		/// every output null, and the returned value is "OK" in every case.
		/// </summary>
		public override string FindRelationInfo(string sparam, 
            ref DataSet dsvar_object, out string svar_obj, out string s_reltablename, 
            out string svar_cat, out string svar_var, out string s_reltype, out string s_relevent)
		{
			string sreturn = "OK";

			s_reltablename = null;

			s_reltype = null;
			s_relevent = null;
            // dsvar_object is cleared even though it is passed by ref, so the caller sees null for
            // an unknown sparam.
            dsvar_object = null;

			svar_obj = null;

			svar_cat = null;
			svar_var = null;


			try
			{

				if (sparam == "Doc" || sparam == "DocFromDB" || sparam == "DocLink" || sparam == "DocFromSharePoint" || sparam == "DocFromIDA")
				{
					s_reltablename = "t114dok_utstyr_d";
					s_reltype = "DOC";
                    if (sparam == "Doc")
						s_relevent = "New";
					else
						s_relevent = "NewRel_Doc";
				}
				else if (sparam == "Image" || sparam == "ImageFromDB")
				{
					s_reltablename = "t114dok_utstyr_i";
					s_reltype = "IMG";
                    if (sparam == "Image")
						s_relevent = "New";
					else
						s_relevent = "NewRel_Image";
				}

                // The object's dataset, id, category and variant are handed out only for a
                // recognised relation type.
                if(s_reltablename != null)
                {
                    dsvar_object = ds_object;
                    svar_obj = sobjectid;

                    svar_cat = sobjcategory;
                    svar_var = sobjvariant;
                }

			}
			catch (cDBException dbex)
			{
				cUserMessage.ShowMessage(dbex.JTMessage);
			}
			catch (Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}

			return sreturn;
		}


		/// <summary>
		/// Pushes a change of the individoppf value s_value down from equipment s_p and individual
		/// s_ind to their children, recursing through both trees. sask and sask2 carry the user's
		/// two answers into recursive calls, so the questions are asked once, at the first call
		/// that finds children and has no answers yet.
		/// </summary>
		public static string UpdateChildIndivids(cDBConn conn, string s_p, string s_ind, 
				string s_value, string sask, string sask2)
		{
			string sreturn = "OK";
			string ssearch = sask;
			string ssearch2 = sask2;
			// A null first answer means nothing has been asked yet, and "Null" is the marker
			// tested below.
			if (sask == null)
				ssearch = "Null";

			try
			{
				DataSet ds_child_objects = new DataSet();
				// Both child sets go into one DataSet: equipment rows whose parent is s_p, and
				// individuals whose parent is s_ind.
				string s_sql = "select objid, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, "+
					"nivaa, navn from utstyr where parent_objid = " + SqlNumber(s_p);
				sreturn = conn.GetDataSet(ref ds_child_objects, "utstyr", s_sql);
				if (sreturn != "OK")
				{
					throw new cDBException(sreturn);
				}

				s_sql = "select objectid, funksjon_objectid, kode from t243individ where parent_objectid = " + SqlNumber(s_ind);
				sreturn = conn.GetDataSet(ref ds_child_objects, "t243individ", s_sql);
				if (sreturn != "OK")
				{
					throw new cDBException(sreturn);
				}

				// With no children of either kind, nothing is asked or changed, and "OK" comes
				// back.
				if (ds_child_objects.Tables["utstyr"].Rows.Count > 0 || 
					ds_child_objects.Tables["t243individ"].Rows.Count > 0)
				{
					// Questions are asked only when no answer came in. If the first answer is not
					// "Yes", ssearch2 keeps its passed-in value and no child is touched.
					if (ssearch == "Null")
					{
						if (s_value == "J")
						{
							ssearch = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKINDCHILDS"), cStartData.JTAppMainName);
							if (ssearch == "Yes")
								ssearch2 = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("INDDELFUNC"), cStartData.JTAppMainName);
						}
						else
						{
							ssearch = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKINDCHILDS2"), cStartData.JTAppMainName);
							if (ssearch == "Yes")
								ssearch2 = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("INDADDFUNC"), cStartData.JTAppMainName);
						}

					}

					if (ssearch == "Yes")
					{
						foreach (DataRow funcrow in ds_child_objects.Tables["utstyr"].Rows)
						{
							// Each child equipment is loaded fresh by id. One that does not load
							// as exactly one row is skipped but still disposed.
							cEquipment func = new cEquipment(conn, funcrow["objid"].ToString());
							if (func.DSObject.Tables["utstyr"].Rows.Count == 1)
							{
								func.DSObject.Tables["utstyr"].Rows[0]["individoppf"] = s_value;

								cIndividual ind = new cIndividual(conn);
								ind.GetData(func.ObjectID, true);

								// The recursion runs before this child is changed further, so the
								// child's own children are handled first, depth first.
								UpdateChildIndivids(conn, func.ObjectID, ind.ObjectID, s_value, ssearch, ssearch2);

								if (s_value == "J")
								{
									if (ind.DSObject.Tables["t243individ"].Rows.Count == 1)
									{
										// A level below 1 is raised to 1 so the code column name
										// is valid. For example, nivaa 4 takes the code from k4.
										int level_no = Convert.ToInt32(funcrow["nivaa"].ToString());
										if (level_no < 1)
											level_no = 1;

										// Only when the second answer is "No" is the individual
										// moved under s_ind and given the function's code and
										// name, after which the function is deleted.
										if(ssearch2 == "No")
										{
											ind.DSObject.Tables["t243individ"].Rows[0]["parent_objectid"] = s_ind;
											ind.DSObject.Tables["t243individ"].Rows[0]["funksjon_objectid"] = 0;
											ind.DSObject.Tables["t243individ"].Rows[0]["kode"] = funcrow["k"+level_no.ToString()].ToString();
											ind.DSObject.Tables["t243individ"].Rows[0]["navn"] = funcrow["navn"].ToString();

											ind.Save();
											// The function is removed through DeleteData followed
											// by Save.
											func.DeleteData();
											func.Save();
										}
									}

								}
								else
								{						
									// For any value other than "J", a child function without an
									// individual gets a new one of category "C" under it.
									if (ind.DSObject.Tables["t243individ"].Rows.Count == 0)
									{
										ind.NewObject(func.ObjectID, "C", null);
										ind.Save();
									}
								}


								ind.Dispose();
								// A failed save throws, which stops the remaining loop. The error
								// text is shown and also returned through sreturn.
								sreturn = func.Save();
								if (sreturn != "OK")
								{
									throw new cDBException(sreturn);
								}
							}

							func.Dispose();
						}

                        // Second pass over the child individuals of s_ind. Changes happen only for
                        // "N" with a "Yes" second answer. A missing function is created under s_p
                        // with category "U" and takes its code and name from the individual. The
                        // individual then moves under that function, and the pair is processed
                        // recursively.
                        foreach (DataRow indrow in ds_child_objects.Tables["t243individ"].Rows)
						{
							cIndividual ind = new cIndividual(conn, indrow["objectid"].ToString());
							if (ind.DSObject.Tables["t243individ"].Rows.Count == 1)
							{
								cEquipment func = new cEquipment(conn);
								func.GetData(indrow["funksjon_objectid"].ToString());

								if (s_value == "N" && ssearch2 == "Yes")
								{
									if (func.DSObject.Tables["utstyr"].Rows.Count == 0)
									{
										func.NewObject(s_p, "U", null);

										// The column name is built from the new row's nivaa, so
										// nivaa 5 writes k5.
										func.DSObject.Tables["utstyr"].Rows[0]["k"+
												func.DSObject.Tables["utstyr"].Rows[0]["nivaa"].ToString()] = ind.DSObject.Tables["t243individ"].Rows[0]["kode"].ToString();
										func.DSObject.Tables["utstyr"].Rows[0]["navn"] = ind.DSObject.Tables["t243individ"].Rows[0]["navn"].ToString();

										func.Save();
									}
									// parent_objectid 0 detaches the individual from s_ind as it
									// is linked to the function.
									ind.DSObject.Tables["t243individ"].Rows[0]["parent_objectid"] = 0;
									ind.DSObject.Tables["t243individ"].Rows[0]["funksjon_objectid"] = func.ObjectID;

									ind.Save();

									UpdateChildIndivids(conn, func.ObjectID, ind.ObjectID, s_value, ssearch, ssearch2);
								}

								func.Dispose();
							}

							ind.Dispose();
						}



					}
				}
			

			}
			catch (cDBException dbex)
			{
				// Database errors are shown here. The returned string is the last status, so it is
				// the error text when a query or save failed.
				cUserMessage.ShowMessage(dbex.JTMessage);
			}
            catch(Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
			return sreturn;
		}

        /// <summary>
        /// Looks for a gis_link row that matches the equipment id, map id, table, database and id
        /// field. GetText puts the selected '1' into s_gis_id, and that text is what the method
        /// returns instead of sreturn. s_gis_id starts as an empty string.
        /// </summary>
        public static string CheckMapLink(cDBConn conn, double s_equipid, double s_mapid, string s_table, string s_db, string s_mapidfield)
        {
            String sreturn = "OK";
            String s_gis_id = "";
            try
            {
                // Text values are quoted through SqlText, while both ids are concatenated as
                // doubles.
                sreturn = conn.GetText("select '1' from gis_link where jt_objid = " + s_equipid +
                    " and gis_id = " + s_mapid + " and gis_table = '" + SqlText(s_table) + "' and gis_db = '" + SqlText(s_db) +
                    "' and gisid_field = '"+SqlText(s_mapidfield)+"'",
                    ref s_gis_id);
            }
            catch (cDBException dbex)
            {
                sreturn = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return s_gis_id;
        }

        /// <summary>
        /// Builds a pipe-separated list of name and object-id pairs for every equipment linked to a
        /// map id. For example, two links give "A|id1|B|id2". The list goes to s_warrent_list. The
        /// returned s_gis_id stays the empty string it starts as.
        /// </summary>
        public static string GetWarrents(cDBConn conn, string s_mapid, ref string s_warrent_list)
        {
            String sreturn = "OK";
            String s_gis_id = "";
            string s_sql;
            try
            {
                string s_warrent = "";
                string s_levelfunction = "";
                DataSet ds_check = new DataSet();

                s_sql = "select u.objid objid, u.navn navn from utstyr u, gis_link g where g.jt_objid = u.objid and g.gis_id= "+SqlNumber(s_mapid);
                sreturn = conn.GetDataSet(ref ds_check, "gis_link", s_sql);
                if (sreturn != "OK")
                {
                    throw new cDBException(sreturn);
                }
                // No link empties the list. The single-row branch produces the same text as the
                // loop's first pass. On a query error, s_warrent_list keeps its incoming value.
                int n_res = ds_check.Tables["gis_link"].Rows.Count;
                if (n_res == 0)
                {
                    s_warrent_list = "";
                }
                else if (n_res == 1)
                {
                    s_warrent = ds_check.Tables["gis_link"].Rows[0]["navn"].ToString();
                    s_levelfunction = cFunctions.ObjectIdToString(ds_check.Tables["gis_link"].Rows[0]["objid"]);
                    s_warrent_list = s_warrent + "|" + s_levelfunction;
                }
                else if (n_res > 1)
                {
                    s_warrent_list = "";
                    for (int i = 0; i < n_res; i++)
                    {
                        if (i == 0)
                        {
                            s_warrent = ds_check.Tables["gis_link"].Rows[i]["navn"].ToString();
                            s_levelfunction = cFunctions.ObjectIdToString(ds_check.Tables["gis_link"].Rows[i]["objid"]);
                            s_warrent_list = s_warrent + "|" + s_levelfunction;
                        }
                        else
                        {
                            s_warrent = ds_check.Tables["gis_link"].Rows[i]["navn"].ToString();
                            s_levelfunction = cFunctions.ObjectIdToString(ds_check.Tables["gis_link"].Rows[i]["objid"]);
                            s_warrent_list = s_warrent_list + "|" + s_warrent + "|" + s_levelfunction;
                        }
                    }
                }

            }
            catch (cDBException dbex)
            {
                sreturn = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }            
            return s_gis_id;
        }

        /// <summary>
        /// Returns through refs where an equipment object points in the map. With one link, all
        /// four fields come from that row. With several, db, table and id field come from the first
        /// row, and s_gis_id joins every gis_id with commas, such as "12,15". With none, all four
        /// are emptied. Returns "OK" or the database error text.
        /// </summary>
        public static string GetMapObjects(cDBConn conn, double s_equipid, ref string s_gis_db, ref string s_gis_table, ref string s_gisid_field, ref string s_gis_id)
        {
            String sreturn = "OK";
            string s_sql;

            try
            {
                DataSet ds_check = new DataSet();

                s_sql = "select gis_db, gis_table, gisid_field, gis_id from gis_link where jt_objid = " + s_equipid;

                sreturn = conn.GetDataSet(ref ds_check, "gis_link", s_sql);
                if (sreturn != "OK")
                {
                    throw new cDBException(sreturn);
                }
                int n_res = ds_check.Tables["gis_link"].Rows.Count;
                if (n_res == 0)
                {
                    s_gis_db = "";
                    s_gis_table = "";
                    s_gisid_field = "";
                    s_gis_id = "";
                }
                else if (n_res == 1)
                {
                    s_gis_db = ds_check.Tables["gis_link"].Rows[0]["gis_db"].ToString();
                    s_gis_table = ds_check.Tables["gis_link"].Rows[0]["gis_table"].ToString();
                    s_gisid_field = ds_check.Tables["gis_link"].Rows[0]["gisid_field"].ToString();
                    s_gis_id = ds_check.Tables["gis_link"].Rows[0]["gis_id"].ToString();
                }
                else if (n_res > 1)
                {
                    s_gis_db = ds_check.Tables["gis_link"].Rows[0]["gis_db"].ToString();
                    s_gis_table = ds_check.Tables["gis_link"].Rows[0]["gis_table"].ToString();
                    s_gisid_field = ds_check.Tables["gis_link"].Rows[0]["gisid_field"].ToString();
                    s_gis_id = "";
                    for (int i = 0; i < n_res; i++)
                    {
                        if (i == 0)
                        {
                            s_gis_id = ds_check.Tables["gis_link"].Rows[i]["gis_id"].ToString();
                        }
                        else
                        {
                            s_gis_id = s_gis_id + "," + ds_check.Tables["gis_link"].Rows[i]["gis_id"].ToString();
                        }
                    }
                }

            }
            catch (cDBException dbex)
            {
                sreturn = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sreturn;
        }

        /// <summary>
        /// Removes every gis_link row for the equipment and shows the MAPRELDELETED text with the
        /// count of removed rows. On error no count is shown, and the error text is returned.
        /// </summary>
        public static string DeleteMapLink(cDBConn conn, double s_equipid)
        {
            String sreturn = "OK";
            try
            {
                string s_sql = "delete gis_link where jt_objid = " + s_equipid;

                // NewDeleteCommand prepares the statement that ExecuteDeleteSQL then runs, so the
                // two calls stay in this order. ireturnpost receives the count shown to the user.
                conn.NewDeleteCommand(s_sql);

                int ireturnpost = 0;
                sreturn = conn.ExecuteDeleteSQL(ref ireturnpost);
                if (sreturn != "OK")
                {
                    throw new cDBException(sreturn);
                }
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MAPRELDELETED", ireturnpost.ToString()));

            }
            catch (cDBException dbex)
            {
                sreturn = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sreturn;
        }

        /// <summary>
        /// Inserts one gis_link row with an id from the GISCONNECT sequence. It does not look for
        /// an identical existing link; CheckMapLink performs that lookup. Returns "OK" or the error
        /// text.
        /// </summary>
        public static string SaveMapLink(cDBConn conn, double s_equipid, double s_mapid, string s_table, string s_db, string s_mapidfield)
        {
            String sreturn = "OK";
            try
            {
                int i_id = 0;

                sreturn = conn.NextSequenceId(ref i_id, "GISCONNECT");

                if (sreturn != "OK")
                {
                    throw new cDBException(sreturn);
                }

                string s_sql = "insert into gis_link (id, jt_objid, gis_id, gis_table, gis_db, gisid_field) values (" + i_id +
                    "," + s_equipid + "," + s_mapid + ",'" + SqlText(s_table) + "','" + SqlText(s_db) + "','" + SqlText(s_mapidfield) + "')";

                conn.NewInsertCommand(s_sql);

                int ireturnpost = 0;
                sreturn = conn.ExecuteInsertSQL(ref ireturnpost);
                if (sreturn != "OK")
                {
                    throw new cDBException(sreturn);
                }

            }
            catch (cDBException dbex)
            {
                sreturn = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sreturn;
        }


		/// <summary>
		/// Checks a code path k1..k10 against utstyr rows of category s_kat at one level. With
		/// "Exists", exactly one match fails with EQUIPEXISTS. With "ParentCodes", it checks one
		/// level up and returns the parent's objid in s_parentcode; when no single match is found
		/// it fails with NOTVALIDCODE2 unless s_uts_k is "AREA". A failure comes back as the
		/// message text, and "OK" means the check passed.
		/// </summary>
		private string CheckCodeForLevel(out string s_parentcode, string s_checktype, 
			ref int i_lev, string s_var, string s_kat, string s_k1, string s_k2, string s_k3, 
			string s_k4, string s_k5, string s_k6, string s_k7, string s_k8, string s_k9, string s_k10,
            string s_uts_k)
		{
			String sreturn = "OK";
			string sparentcode = "";
			string scategory = s_kat;
            s_parentcode = sparentcode;
			try
			{
				int level = 10;

				// A positive i_lev is used as given. In that case the ParentCodes step up one
				// level is not applied.
				if (i_lev > 0)
					level = i_lev;
				else
				{

					// Otherwise the level is the deepest code that is neither empty nor ".". For
					// example, k1..k3 filled and k4..k10 "." gives level 3. All ten empty fails
					// with CODESNEEDED.
					if (s_k10.Length == 0 || s_k10 == ".")
					{
						level = 9;
						if (s_k9.Length == 0 || s_k9 == ".")
						{
							level = 8;
							if (s_k8.Length == 0 || s_k8 == ".")
							{
								level = 7;
								if (s_k7.Length == 0 || s_k7 == ".")
								{
									level = 6;
									if (s_k6.Length == 0 || s_k6 == ".")
									{
										level = 5;
										if (s_k5.Length == 0 || s_k5 == ".")
										{
											level = 4;
											if (s_k4.Length == 0 || s_k4 == ".")
											{
												level = 3;
												if (s_k3.Length == 0 || s_k3 == ".")
												{
													level = 2;
													if (s_k2.Length == 0 || s_k2 == ".")
													{
														level = 1;
														if (s_k1.Length == 0 || s_k1 == ".")
														{
															throw new cDBException(cJTApplicationText.GetUserMessage("CODESNEEDED"));
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}

                    // The detected level goes back through i_lev before the ParentCodes decrement,
                    // so the caller sees the object's own level.
                    i_lev = level;

					if (s_checktype == "ParentCodes")
						level = level - 1;
					// A level-1 object has no parent level, so ParentCodes returns "OK" with an
					// empty parent code.
					if (level == 0)
                        return "OK";
                    
				}

				s_k1 = SqlText(s_k1);
				s_k2 = SqlText(s_k2);
				s_k3 = SqlText(s_k3);
				s_k4 = SqlText(s_k4);
				s_k5 = SqlText(s_k5);
				s_k6 = SqlText(s_k6);
				s_k7 = SqlText(s_k7);
				s_k8 = SqlText(s_k8);
				s_k9 = SqlText(s_k9);
				s_k10 = SqlText(s_k10);

				// Each branch compares k1 through k<level> plus nivaa, and deeper columns are
				// ignored. For level 3 the filter is k1 = 'a' and k2 = 'b' and k3 = 'c' and nivaa
				// = 3.
				string slevel = "";
				if (level == 1)
					slevel = "k1 = '" + s_k1 + "' and nivaa = "+level.ToString();
				else if (level == 2)
					slevel = "k1 = '" + s_k1 + "' and k2 = '"+s_k2+"' and nivaa = "+level.ToString();
				else if (level == 3)
					slevel = "k1 = '" + s_k1 + "' and k2 = '"+s_k2+"' and k3 = '"+s_k3+"' and nivaa = "+level.ToString();
				else if (level == 4)
					slevel = "k1 = '" + s_k1 + "' and k2 = '"+s_k2+"' and k3 = '"+s_k3+"' and k4 = '"+s_k4+"' and nivaa = "+level.ToString();
				else if (level == 5)
					slevel = "k1 = '" + s_k1 + "' and k2 = '"+s_k2+"' and k3 = '"+s_k3+"' and k4 = '"+s_k4+"' and k5 = '"+s_k5+"' and nivaa = "+level.ToString();
				else if (level == 6)
					slevel = "k1 = '" + s_k1 + "' and k2 = '"+s_k2+"' and k3 = '"+s_k3+"' and k4 = '"+s_k4+"' and k5 = '"+s_k5+"' and "+
					"k6 = '" + s_k6 + "' and nivaa = "+level.ToString();
				else if (level == 7)
					slevel = "k1 = '" + s_k1 + "' and k2 = '"+s_k2+"' and k3 = '"+s_k3+"' and k4 = '"+s_k4+"' and k5 = '"+s_k5+"' and "+
					"k6 = '" + s_k6 + "' and k7 = '" + s_k7 + "' and nivaa = "+level.ToString();
				else if (level == 8)
					slevel = "k1 = '" + s_k1 + "' and k2 = '"+s_k2+"' and k3 = '"+s_k3+"' and k4 = '"+s_k4+"' and k5 = '"+s_k5+"' and "+
					"k6 = '" + s_k6 + "' and k7 = '" + s_k7 + "' and k8 = '" + s_k8 + "' and nivaa = "+level.ToString();
				else if (level == 9)
					slevel = "k1 = '" + s_k1 + "' and k2 = '"+s_k2+"' and k3 = '"+s_k3+"' and k4 = '"+s_k4+"' and k5 = '"+s_k5+"' and "+
					"k6 = '" + s_k6 + "' and k7 = '" + s_k7 + "' and k8 = '" + s_k8 + "' and k9 = '" + s_k9 + "' and nivaa = "+level.ToString();
				else if (level == 10)
					slevel = "k1 = '" + s_k1 + "' and k2 = '"+s_k2+"' and k3 = '"+s_k3+"' and k4 = '"+s_k4+"' and k5 = '"+s_k5+"' and "+
					"k6 = '" + s_k6 + "' and k7 = '" + s_k7 + "' and k8 = '" + s_k8 + "' and k9 = '" + s_k9 + "' and k10 = '" + s_k10 + "' and nivaa = "+level.ToString();

				DataSet ds_exists = new DataSet();
				sreturn = this.activeconn.GetDataSet(ref ds_exists, "utstyr", "select objid from utstyr where kategori = '"+SqlText(scategory)+"' and "+slevel);
				// Only exactly one match counts; zero or several rows take the else branch.
				if (ds_exists.Tables["utstyr"].Rows.Count == 1)
				{
					if (s_checktype == "Exists")
					{
						throw new cDBException(cJTApplicationText.GetUserMessage("EQUIPEXISTS"));
					}
					else if (s_checktype == "ParentCodes")
					{
						sparentcode = cFunctions.ObjectIdToString(ds_exists.Tables["utstyr"].Rows[0]["objid"]);
                        if (level < 2)
                            return "OK";
                        else
                            return "OK";
					}
				}
				else
				{
					if (s_checktype == "Exists")
					{
						return "OK";
					}
                    else if (s_checktype == "ParentCodes")
                    {
                        if (s_uts_k != "AREA")
                        {
                            throw new cDBException(cJTApplicationText.GetUserMessage("NOTVALIDCODE2", s_var));
                        }
                        else
                        {
                            return "OK";
                        }
                    }

				}


			}
			catch (cDBException dbex)
			{
				sreturn = dbex.JTMessage;
			}
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
                // The finally block sets s_parentcode on every exit, including the early returns,
                // so the out value is either the found objid or empty.
                s_parentcode = sparentcode;
            }
			return sreturn;
		}

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, so it's becomes
        /// it''s. Null is returned as is.
        /// </summary>
        private static string SqlText(string s_value)
        {
            if (s_value == null)
                return s_value;
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Accepts only text that parses as a floating-point number in invariant culture, and
        /// returns the original text unchanged. Anything else throws cDBException for the caller's
        /// catch. For example, "12" passes and "12,5" does not.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            double d_value;
            if (!double.TryParse(s_value, NumberStyles.Float, CultureInfo.InvariantCulture, out d_value))
                throw new cDBException("Invalid number: " + s_value);
            return s_value;
        }
	}

}
