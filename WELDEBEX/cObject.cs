/*
 * Base data object for tree nodes: it keeps a DataSet with an objekter table and relation tables,
 * loads, creates, renames, moves, saves and deletes objekter rows through cDBConn commands, and
 * checks single field values. A constructor runs CreateDataSet and then GetData or
 * GetObjectConfig; Save then writes modified, added and deleted rows in that order, and many
 * methods return "OK" or a message string instead of throwing. Static helpers map a category to
 * its handler class, table and key fields, find which table an id lives in, and build select and
 * search where-clauses. Implicit conversions carry an instance's fields to and from
 * FDVSQL.cObject.
 */
using System;
using System.Data;
using System.Windows.Forms;

using System.Collections;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// Implements IDisposable. Dispose releases the owned table, relation tables, budget costs and
	/// DataSet and drops the connection reference. After that ValidObject reads false, which
	/// GetDBValObject treats as "no usable handler".
	/// </summary>
	public class cObject:IDisposable
	{
		/// <summary>
		/// Reached only through ObjectMode. Nothing in this class branches on the value; it starts
		/// as "Detail".
		/// </summary>
		protected string s_objmode = "Detail";
		/// <summary>
		/// Database connection
		/// </summary>
        protected cDBConn activeconn;

        /// <summary>
        /// Starts true and is cleared by Dispose. GetDBValObject checks it through ValidObject and
        /// replaces an invalid handler with a plain cObject over objekter.
        /// </summary>
        protected bool b_valid = true;

        /// <summary>
        /// Row index into the object table, used by ActiveObjectRow and SetObjectCode. A negative
        /// value makes ActiveObjectRow return null. Callers must keep it below the table's row
        /// count.
        /// </summary>
        protected int i_datasetindex = 0;

		/// <summary>
		/// Object table
		/// </summary>
		protected DataTable objecttable;
		/// <summary>
		/// Aktiv datarow for JT applikasjon (f.eks Firma)
		/// </summary>
		protected DataRow objectrow;
		/// <summary>
		/// The DataSet that all instance methods work on. CreateDataSet creates it when it is null
		/// and fills it with the objekter table and the relation tables; DSObject can swap it for
		/// another DataSet.
		/// </summary>
		protected DataSet ds_object;
		/// <summary>
		/// Created in CreateDataSet on the same connection. Save asks it to configure the
		/// objekt_rel update, insert and delete commands, and UpdateSkjemaListe takes its select
		/// text for t264kvittskjema.
		/// </summary>
		protected cRelTables oRelTables;
		/// <summary>
		/// Not assigned anywhere in this class; Dispose releases it when a subclass has set it.
		/// </summary>
		protected cBudgetCosts oBudgetCosts;
		/// <summary>
		/// Kode som evt. skal vises i kodefeltet i TreeView
		/// </summary>
		protected string sshowcode;
		/// <summary>
		/// Level of the object in the tree. NewObject and a successful GetData set it to 1, and the
		/// constructor taking a level stores the given value.
		/// </summary>
		protected int i_objectlevel;
		protected int i_parent;
		protected string sobjcategory;
		protected string sobjname;
		protected string sobjsummary;
		/// <summary>
		/// Cached object id as text. ObjectID treats null, empty and "0" as not yet known and then
		/// fills it from the first loaded row.
		/// </summary>
		protected string sobjectid;
		protected string sobjvariant;
		protected string sobjproptype;
		protected string sobjectcode;
		/// <summary>
		/// Reached only through ConfigDB; this class does not read it otherwise.
		/// </summary>
		protected string s_configdb = "ISYJT";
		/// <summary>
		/// Name of the table in ds_object that holds this object's rows. GetData sets it to
		/// "objekter". ObjectFound, ActiveObjectRow, EquipmentObjid, ObjectID and CallingNode all
		/// read from that table.
		/// </summary>
		protected string s_objecttablename;
		protected string s_objid_field;
		protected string s_parentobjid_field;
		protected string s_name_field;
		protected string s_code_field;
        protected bool b_parentchanged;
        /// <summary>
        /// Exposed through GetDetailData only; nothing in this class reads it.
        /// </summary>
        protected bool b_getdetaildata = true;
        /// <summary>
        /// Read-only through ObjectUserPriv. This class never changes it from "All".
        /// </summary>
        protected string s_userpriv = "All";

		protected bool b_forcedelete = false;
		/// <summary>
		/// Filled on demand by the CallingNode getter, or set from outside.
		/// </summary>
		protected cNodeType callingnode;
		protected string sobjevent;
		protected string sobj_name;
		protected bool b_fromreport = false;

        public ParentCodes ht_parentcodes;

		/// <summary>
		/// Raised by SendEmail. It stays quiet when no handler is attached.
		/// </summary>
		public event System.EventHandler jtsendemail;

		public bool CallFromReport
		{
			get {return b_fromreport;}
			set {b_fromreport = value;}
		}
		public string ConfigDB 
		{
			get {return s_configdb;}
			set {s_configdb = value;}
		}
		public cNodeType CallingNode
		{
			get
			{
				// A node built on demand from row 0 of the object table is cached. While the table
				// is missing or empty the getter returns null and tries again on the next read.
				if (callingnode == null)
				{
                    if (s_objecttablename != null && ds_object != null && ds_object.Tables[s_objecttablename] != null && ds_object.Tables[s_objecttablename].Rows.Count > 0)
                    {
                        DataRow dr = ds_object.Tables[s_objecttablename].Rows[0];
                        callingnode = new cNodeType(activeconn, dr, s_objecttablename);
                    }
				}
				return callingnode;
			}
			set {callingnode = value;}
		}
		public bool ValidObject
		{
			get {return b_valid;}
			set {b_valid = value;}
		}
		public string ObjectUserPriv 
		{
			get {return s_userpriv;}
		}
		public string ObjectMode 
		{
			get {return s_objmode;}
			set {s_objmode = value;}
		}
		public bool GetDetailData 
		{
			get {return b_getdetaildata;}
			set {b_getdetaildata = value;}
		}
		public bool ForceDelete
		{
			get {return b_forcedelete;}
			set {b_forcedelete = value;}
		}
		public int ParentID
		{
			get {return i_parent;}
			set
			{
				i_parent = value;
			}
		}
        /// <summary>
        /// Returns the objid of row 0 of the object table as text. The result is "" when that table
        /// is missing, has no objid column or has no rows. ds_object itself must not be null.
        /// </summary>
        public string EquipmentObjid
        {
            get
            {
                if (ds_object.Tables[s_objecttablename] != null && ds_object.Tables[s_objecttablename].Columns.Contains("objid") && ds_object.Tables[s_objecttablename].Rows.Count > 0)
                    return ds_object.Tables[s_objecttablename].Rows[0]["objid"].ToString();
                else
                    return "";
            }
        }
		public virtual string ObjectName
		{
			get
			{
                return sobjname;
			}
			set {sobjname = value;}
		}
		/// <summary>
		/// The base class returns sobjsummary, which this class never assigns. GetObjectSummary
		/// therefore gets a value only from a subclass that sets or overrides it.
		/// </summary>
		public virtual string ObjectSummary
		{
			get
			{
                return sobjsummary;
			}
		}
		public string CodeFieldName
		{
			get
			{
				return s_code_field;
			}
			set {s_code_field = value;}
		}
		public string NameFieldName
		{
			get
			{
				return s_name_field;
			}
			set {s_name_field = value;}
		}
		public string ObjectTableName
		{
			get {return s_objecttablename;}
			set {s_objecttablename = value;}
		}
		public string ObjectFieldName
		{
			get {return s_objid_field;}
			set {s_objid_field = value;}
		}
		public string ObjectParentFieldName
		{
			get {return s_parentobjid_field;}
			set {s_parentobjid_field = value;}
		}
		/// <summary>
		/// True only when a table name is set, the DataSet exists, the table exists and it holds at
		/// least one row. ObjectID and GetObjectSummary test this before they read row 0.
		/// </summary>
		public bool ObjectFound
		{
            get
            {
                if (s_objecttablename != null && ds_object != null && ds_object.Tables[s_objecttablename] != null && ds_object.Tables[s_objecttablename].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
		}
		public DataSet DSObject
		{
			get {return ds_object;}
			set {ds_object = value;}
		}
		public int ObjectDSIndex
		{
			get {return i_datasetindex;}
			set {i_datasetindex = value;}
		}
        /// <summary>
        /// Returns the row at i_datasetindex in the object table, or null when the DataSet, the
        /// table or any rows are missing, or when the index is negative. SendEmail builds its node
        /// from this row.
        /// </summary>
        public DataRow ActiveObjectRow
        {
            get
            {
                if (ds_object != null && ds_object.Tables[s_objecttablename] != null && ds_object.Tables[s_objecttablename].Rows.Count > 0)
                {
                    if (i_datasetindex > -1)
                        return ds_object.Tables[s_objecttablename].Rows[i_datasetindex];
                    else
                        return null;
                }
                else
                    return null;
            }
        }
		public string ObjectID
		{
			get
			{
                // Example: sobjectid is "0" and objekter row 0 has objectid 512 with s_objid_field
                // "objectid". The getter returns "512" and caches it, so later reads skip the
                // table. It returns null when nothing is loaded, the field name is empty or the
                // column is absent.
                if (sobjectid == null || sobjectid.Length == 0 || sobjectid == "0")
                {
                    if (ObjectFound)
                    {
                        if (s_objid_field != null && s_objid_field.Length > 0)
                        {
                            if (ds_object.Tables[s_objecttablename].Columns.Contains(s_objid_field))
                            {
                                sobjectid = ds_object.Tables[s_objecttablename].Rows[0][s_objid_field].ToString();
                                return sobjectid;
                            }
                            else
                                return null;
                        }
                        else
                            return null;
                    }
                    else
                        return null;
                }
                else
				    return sobjectid;
			}
			set {sobjectid = value;}
		}
		public string ObjectEvent
		{
			get {return sobjevent;}
			set {sobjevent = value;}
		}
		public string ObjectVariant
		{
			get {return sobjvariant;}
			set {sobjvariant = value;}
		}
		public string ObjectCode
		{
			get {return sobjectcode;}
			set {sobjectcode = value;}
		}
		public string ObjectPropType
		{
			get {return sobjproptype;}
			set {sobjproptype = value;}
		}
		/// <summary>
		/// The type name from objektkonfig, filled by GetObjectConfig; null until that has found a
		/// row.
		/// </summary>
		public string ObjectTypeName
		{
			get {return sobj_name;}
		}
		
		public virtual string ObjectCategory
		{
			get {return sobjcategory;}
			set {sobjcategory = value;}
		}

		public int ObjectLevel
		{
			get {return i_objectlevel;}
			set {i_objectlevel = value;}
		}
		/// <summary>
		/// The viskode value filled by GetObjectConfig, meant for the code field in the tree view.
		/// </summary>
		public string ObjShowCode
		{
			get {return sshowcode;}
		}
		public bool ParentChanged
		{
            get { return b_parentchanged; }
            set { b_parentchanged = value; }
		}

		/// <summary>
		/// Configures the connection's delete command for objekter with one int parameter bound to
		/// objectid. Any exception here is caught and discarded, so the caller gets no error from
		/// this step.
		/// </summary>
		public static void SetObject_DeleteCommand(cDBConn conn)
		{
		    try
			{
				string SQL = "Delete from objekter where objectid = ?";
				conn.NewDeleteCommand(SQL);
				conn.NewParameter("Delete", "objectid", "int", 0);
			}
			catch (Exception)
			{
				
			}

		}
		public static void SetObject_InsertCommand(cDBConn conn)
		{
			try
			{
				// Eighteen columns and eighteen positional placeholders; the NewParameter calls
				// below must follow the same order, because ? markers bind by position.
				string SQL = "Insert into objekter (objectid, parent_objectid, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, kode, bilde, brukerid, avdeling, merk, url, standard, timestamp)" + "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)" ;
				conn.NewInsertCommand(SQL);

				conn.NewParameter("Insert", "objectid", "int", 0);
				conn.NewParameter("Insert", "parent_objectid", "int", 0);
				conn.NewParameter("Insert", "kategori", "varchar2", 10);
				conn.NewParameter("Insert", "navn", "varchar2", 255);
				conn.NewParameter("Insert", "navn_no", "varchar2", 255);
				conn.NewParameter("Insert", "navn_en", "varchar2", 255);
				conn.NewParameter("Insert", "navn_se", "varchar2", 255);
				conn.NewParameter("Insert", "navn_de", "varchar2", 255);
				conn.NewParameter("Insert", "navn_es", "varchar2", 255);
				conn.NewParameter("Insert", "navn_fr", "varchar2", 255);
				conn.NewParameter("Insert", "kode", "varchar2", 255);
				conn.NewParameter("Insert", "bilde", "varchar2", 255);
				conn.NewParameter("Insert", "brukerid", "varchar2", 10);
				conn.NewParameter("Insert", "avdeling", "varchar2", 10);
				conn.NewParameter("Insert", "merk", "varchar2", 4000);
				conn.NewParameter("Insert", "url", "varchar2", 255);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				conn.NewParameter("Insert", "timestamp", "varchar2", 30);

			}
			catch (Exception)
			{
				
			}

		}
		public static void SetObject_UpdateCommand(cDBConn conn)
		{
		    try
			{
				// Eighteen set placeholders followed by two in the where clause, twenty in all.
				// The where clause matches only while the stored timestamp still equals the value
				// originally read, so a row changed elsewhere since loading is not hit by this
				// statement.
				string SQL = "Update objekter set objectid = ?, parent_objectid = ?, kategori = ?, navn = ?, navn_no = ?, navn_en = ?, navn_se = ?, navn_de = ?, navn_es = ?, navn_fr = ?, kode = ?, bilde = ?, brukerid = ?, avdeling = ?, merk = ?, url = ?, standard = ?, timestamp = ? where objectid = ? and timestamp = ?" ;
				conn.NewUpdateCommand(SQL);
				// objectid and timestamp appear twice. The New variants supply the current values
				// for the set part, and the Old variants at the end supply the originally read
				// values for the where part, in placeholder order.
				conn.NewParameterNew("Update", "objectid", "int", 0);
				conn.NewParameter("Update", "parent_objectid", "int", 0);
				conn.NewParameter("Update", "kategori", "varchar2", 10);
				conn.NewParameter("Update", "navn", "varchar2", 255);
                conn.NewParameter("Update", "navn_no", "varchar2", 255);
                conn.NewParameter("Update", "navn_en", "varchar2", 255);
                conn.NewParameter("Update", "navn_se", "varchar2", 255);
                conn.NewParameter("Update", "navn_de", "varchar2", 255);
                conn.NewParameter("Update", "navn_es", "varchar2", 255);
                conn.NewParameter("Update", "navn_fr", "varchar2", 255);
				conn.NewParameter("Update", "kode", "varchar2", 255);
				conn.NewParameter("Update", "bilde", "varchar2", 255);
				conn.NewParameter("Update", "brukerid", "varchar2", 10);
				conn.NewParameter("Update", "avdeling", "varchar2", 10);
				conn.NewParameter("Update", "merk", "varchar2", 4000);
				conn.NewParameter("Update", "url", "varchar2", 255);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameterNew("Update", "timestamp", "varchar2", 30);
				conn.NewParameterOld("Update", "objectid", "int", 0);
				conn.NewParameterOld("Update", "timestamp", "varchar2", 30);
			}
			catch (Exception)
			{
				
			}

		}

		/// <summary>
		/// Writes sobjectcode into the kode column of the row at i_datasetindex, when that row
		/// exists. Save calls it first so the code is in place before rows are written. It is
		/// virtual so subclasses can place the code elsewhere.
		/// </summary>
		public virtual void SetObjectCode()
		{
            if (ds_object.Tables["objekter"].Rows.Count > i_datasetindex)
            {
                ds_object.Tables["objekter"].Rows[i_datasetindex]["kode"] = sobjectcode;
            }
		}

		public string UpdateParent(string sobjectid, string snewparent)
		{
            // Moves an object under a new parent and writes the change at once. It returns "OK" or
            // the error text, and it also shows the error to the user.
            string sreturn = "OK";
            try
            {
                string scat;
                string skode;
                int iparent;
                string snewcat;
                DataSet ds_newparent = new DataSet();
                DataSet ds_existingobject;
                DataRow thisrow;

                // A fresh detached table is made for this call. A DataTable can belong to only one
                // DataSet, so the one in ds_object cannot be reused here.
                DataTable o_objekter = ObjectTable();
                ds_newparent.Tables.Add(o_objekter);

                sreturn = activeconn.GetDataSet(ref ds_newparent, "objekter", "select objectid, parent_objectid, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, kode, bilde, brukerid, avdeling, merk, url, standard, timestamp from objekter where objectid = " + sobjectid);
                if (sreturn != "OK")
                    throw new cDBException(sreturn);

                // When the object id matches no row nothing is changed and "OK" is returned.
                if (ds_newparent.Tables[0].Rows.Count > 0)
                {
                    scat = ds_newparent.Tables[0].Rows[0]["kategori"].ToString();
                    skode = ds_newparent.Tables[0].Rows[0]["kode"].ToString();

                    // A non-numeric snewparent throws here. The general catch below turns that
                    // into the returned message.
                    iparent = Convert.ToInt32(snewparent);

                    // A new parent of 0 means the root. The row gets parent_objectid 0 and no
                    // duplicate check is made.
                    if (iparent != 0)
                    {
                        // Objects of these categories are moved without checking codes under the
                        // new parent.
                        if (scat == "M" || scat == "MD" || scat == "MDM" || scat == "AVDM" || scat == "AVDMD")
                        {
                            ds_newparent.Tables[0].Rows[0]["parent_objectid"] = snewparent;
                        }
                        else
                        {
                            // The new parent row is read through cCodeDescription; its category is
                            // kept in snewcat.
                            cCodeDescription OCCodeDescription = new cCodeDescription(activeconn);
                            DataRow parrow = OCCodeDescription.GetObjectRow(iparent);
                            snewcat = parrow["kategori"].ToString();
                            ds_existingobject = new DataSet();
                            DataTable o_objekter2 = ObjectTable();
                            ds_existingobject.Tables.Add(o_objekter2);

                            sreturn = "OK";
                            // Looks for an object under the new parent that already has the same
                            // kode. Example: moving an object with kode P1 under parent 40 fails
                            // with DBE_OBJECTEXISTS when a row with parent_objectid 40 and kode P1
                            // exists.
                            sreturn = activeconn.GetDataSet(ref ds_existingobject, "objekter", ObjectSQLSelect(sobjectid) + " where parent_objectid = " + snewparent + " and kode = '" + skode + "'");
                            if (sreturn != "OK")
                                throw new cDBException(sreturn);

                            if (ds_existingobject.Tables[0].Rows.Count > 0)
                                throw new cDBException("DBE_OBJECTEXISTS");

                            ds_newparent.Tables[0].Rows[0]["parent_objectid"] = snewparent;
                        }
                    }
                    else
                    {
                        ds_newparent.Tables[0].Rows[0]["parent_objectid"] = 0;
                    }

                    ds_newparent.Tables[0].Rows[0]["kode"] = skode;


                    // Every modified row gets a new timestamp from JTTicks. That is the New value
                    // in the update, while the where clause still compares against the value
                    // originally read.
                    if (ds_newparent.HasChanges(DataRowState.Modified))
                    {
                        for (int i = 0; i < o_objekter.Rows.Count; i++)
                        {
                            thisrow = o_objekter.Rows[i];
                            if (thisrow.RowState == DataRowState.Modified)
                            {
                                thisrow["timestamp"] = JTLib.cFunctions.JTTicks().ToString();
                            }
                        }
                        // The update command must be configured on the connection before
                        // UpdateTable runs it.
                        SetObject_UpdateCommand(activeconn);
                        sreturn = activeconn.UpdateTable(ref o_objekter);
                        if (sreturn != "OK")
                            throw new cDBException(sreturn);
                    }
                }
            }
            catch (cDBException e1)
            {
                // A cDBException carries a message key in JTMessage. It is shown to the user and
                // returned to the caller.
                sreturn = e1.JTMessage;
                cUserMessage.ShowMessage(e1.JTMessage);
            }
            catch (System.Exception e)
            {
                sreturn = e.Message;
                cUserMessage.ExceptionHandling(e);
            }
            finally { }

            return sreturn;
		}
		/// <summary>
		/// Validate that object defined in datarow has all necessary fields with valid values
		/// </summary>
		public string ValidateObject(DataRow d_row)
		{
			// Save calls this for every Added objekter row and stops inserting on any result other
			// than "OK". A DataRow without a kode column throws on the lookup and yields
			// DBEOBJECTNOTVALID.
			string sreturn = "OK";
			try
			{
                if (d_row["kode"] == null)
                    sreturn = "DBECODEMISSING";
			}
			catch (System.Exception)
			{
				sreturn = "DBEOBJECTNOTVALID";
			}
			return sreturn;
		}
		/// <summary>
		/// Create new object related to current treenode
		/// </summary>
		/// <param name="sParent">Parent id to new object</param>
		/// <param name="scat">Category</param>
		/// <param name="call_node">Parent to new object, if null no parent</param>
        public void NewObject(string sParent, string scat)
        {
            // Same as the three-argument form with no calling node.
            NewObject(sParent, scat, null);
        }

        /// <summary>
        /// Builds a new objekter row in memory. It reserves an id first, then sets parent (only
        /// when one is given), category and current user. For category U it checks that the parent
        /// exists before the row is added. The row stays Added until Save writes it. Only
        /// cDBException is caught; other errors reach the caller.
        /// </summary>
        public virtual void NewObject(string sParent, string scat, cNodeType call_node)
        {
            int nextobjid = 0;
            string sreturn = "OK";
            try
            {
                sobjcategory = scat;
                // When no id can be obtained nothing is added, and the message is shown by the
                // catch below.
                sreturn = activeconn.NextObjectId(ref nextobjid);
                if (sreturn != "OK")
                {
                    throw new cDBException(sreturn);
                }
                objectrow = objecttable.NewRow();
                objectrow["objectid"] = nextobjid;

                if (sParent != null && sParent.Length > 0)
                {
                    objectrow["parent_objectid"] = sParent;
                }
                objectrow["kategori"] = scat;
                objectrow["brukerid"] = cStartData.JTUser;
                // Category U with a parent other than "0" needs an existing parent object. Without
                // one the id obtained above is not used and no row is added.
                if (sParent != "0" && scat == "U")
                {
                    cCodeDescription cCodeDes = new cCodeDescription(activeconn);
                    DataRow prow = cCodeDes.GetObjectRow(Convert.ToInt32(sParent));
                    if (prow == null)
                        throw new cDBException("DBEOBJECTNOTFOUND");
                }
                i_objectlevel = 1;
                // Adding the row is the last risky step, so a failed check leaves the table as it
                // was. sobjectid is set only afterwards.
                ds_object.Tables["objekter"].Rows.Add(objectrow);
                sobjectid = nextobjid.ToString();
            }
            catch (cDBException jte1)
            {
                cUserMessage.ShowMessage(jte1.JTMessage);
            }
            finally { }
        }
		public virtual string Save()
		{
			// Writes pending changes in three passes: modified rows, then added rows, then deleted
			// rows. In each pass objekter comes before objekt_rel, except for deletes where the
			// order is reversed. It stops at the first failure and returns the message without
			// showing it.
			string sreturn = "OK";
			try
			{
				// Runs before the change checks, so the code written by SetObjectCode is part of
				// the modified or added row.
				SetObjectCode();
				
				DataTable td_objekter = ds_object.Tables["objekter"];
				DataTable td_objekt_rel = ds_object.Tables["objekt_rel"];
                
				// HasChanges looks at every table in the DataSet. A change only in objekt_rel
				// therefore also runs the objekter update, which then finds no modified rows to
				// write.
				if (ds_object.HasChanges(DataRowState.Modified))
				{
					DataRow tempobjectrow;
					// Each modified objekter row gets a fresh timestamp, used as the New value of
					// the update, whose where clause still carries the old one.
					for (int i = 0; i < td_objekter.Rows.Count; i++)
					{
    					tempobjectrow = td_objekter.Rows[i];
						if (tempobjectrow.RowState == DataRowState.Modified)
							tempobjectrow["timestamp"] = JTLib.cFunctions.JTTicks().ToString();
					}
					SetObject_UpdateCommand(activeconn);
					sreturn = activeconn.UpdateTable(ref td_objekter);
                    if (sreturn != "OK")
                        throw new cDBException(sreturn);

                    oRelTables.SetObjRel_UpdateCommand();
                    sreturn = activeconn.UpdateTable(ref td_objekt_rel);
                    if (sreturn != "OK")
                        throw new cDBException(sreturn);
				}
				// Each added row is checked by ValidateObject and stamped before insert. A failed
				// check aborts the whole insert pass.
				if (ds_object.HasChanges(DataRowState.Added))
				{
					DataRow tempobjectrow;
					for (int i = 0; i < td_objekter.Rows.Count; i++)
					{
						tempobjectrow = td_objekter.Rows[i];
						if (tempobjectrow.RowState == DataRowState.Added)
                        {
							sreturn = ValidateObject(tempobjectrow);
							if (sreturn != "OK")
                                throw new cDBException(sreturn);
							tempobjectrow["timestamp"] = JTLib.cFunctions.JTTicks().ToString();
						}
					}
					SetObject_InsertCommand(activeconn);
					sreturn = activeconn.InsertIntoTable(ref td_objekter);
                    if (sreturn != "OK")
                        throw new cDBException(sreturn);

					oRelTables.SetObjRel_InsertCommand();
                    sreturn = activeconn.InsertIntoTable(ref td_objekt_rel);
                    if (sreturn != "OK")
                        throw new cDBException(sreturn);
				}

				// Rows in the relation table are removed before the object rows, the same order
				// DeleteObject uses on the database.
				if (ds_object.HasChanges(DataRowState.Deleted))
				{
					// Delete object documents and links
                    oRelTables.SetObjRel_DeleteCommand();
                    sreturn = activeconn.DeleteFromTable(ref td_objekt_rel);
                    if (sreturn != "OK")
                        throw new cDBException(sreturn);

					SetObject_DeleteCommand(activeconn);
                    sreturn = activeconn.DeleteFromTable(ref td_objekter);
                    if (sreturn != "OK")
                        throw new cDBException(sreturn);
				}
			}
			catch (cDBException jte1)
			{
				sreturn = jte1.JTMessage;
			}
			catch (System.Exception e)
			{
				sreturn = e.Message;
			}
			finally { }
			return sreturn;
		}

		public virtual string FindRelationInfo(string sparam, ref DataSet dsvar_object, out string svar_obj, out string s_reltablename, out string svar_cat, out string svar_var,
            out string s_reltype, out string s_relevent)
		{
			// Maps a creation request to the relation it needs. Doc-type requests give objekt_rel
			// with type DOC, image requests give type IMG. The event is "New" for the plain Doc or
			// Image request and NewRel_Doc or NewRel_Image otherwise. Any other request leaves
			// every out value null. The return value is "OK" in every path.
			string sreturn = "OK";
			s_reltablename = null;
			s_reltype = null;
			s_relevent = null;
			// The ref DataSet is cleared first and set again below only when a relation was
			// chosen.
			dsvar_object = null;
			svar_obj = null;
			svar_cat = null;
			svar_var = null;
			try
			{
				if (sparam == "Doc" || sparam == "DocTemplate" || sparam == "DocFromDB" || sparam == "DocLink" || sparam == "DocFromIDA")
				{
					s_reltablename = "objekt_rel";
					s_reltype = "DOC";
					if (sparam == "Doc")
						s_relevent = "New";
					else
						s_relevent = "NewRel_Doc";
				}
				else if (sparam == "Image" || sparam == "ImageFromDB")
				{
					s_reltablename = "objekt_rel";
					s_reltype = "IMG";
					if (sparam == "Image")
						s_relevent = "New";
					else
						s_relevent = "NewRel_Image";
				}
				// On a match the caller gets this object's own DataSet, id, category and variant.
				// These are the same instances, not copies.
				if (s_reltablename != null)
				{
					dsvar_object = ds_object;
					svar_obj = sobjectid;
					svar_cat = sobjcategory;
					svar_var = sobjvariant;
				}
			}
			catch (cDBException jte1)
			{
				cUserMessage.ShowMessage(jte1.JTMessage);
			}
			catch (System.Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
			return sreturn;
		}

        public DataTable ObjectTable()
        {
            // Builds a detached objekter table with fourteen typed columns: id, parent id,
            // category, the seven name columns, kode, bilde, brukerid and timestamp. Each call
            // returns a new table, which lets every caller add it to its own DataSet. It returns
            // null if building fails.
            DataTable dt;
            try
            {
                dt = new DataTable("objekter");
                dt.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
                dt.Columns.Add(new DataColumn("parent_objectid", typeof(System.Int32)));
                dt.Columns.Add(new DataColumn("kategori", typeof(System.String)));
                dt.Columns.Add(new DataColumn("navn", typeof(System.String)));
                dt.Columns.Add(new DataColumn("navn_no", typeof(System.String)));
                dt.Columns.Add(new DataColumn("navn_en", typeof(System.String)));
                dt.Columns.Add(new DataColumn("navn_se", typeof(System.String)));
                dt.Columns.Add(new DataColumn("navn_de", typeof(System.String)));
                dt.Columns.Add(new DataColumn("navn_es", typeof(System.String)));
                dt.Columns.Add(new DataColumn("navn_fr", typeof(System.String)));
                dt.Columns.Add(new DataColumn("kode", typeof(System.String)));
                dt.Columns.Add(new DataColumn("bilde", typeof(System.String)));
                dt.Columns.Add(new DataColumn("brukerid", typeof(System.String)));
                dt.Columns.Add(new DataColumn("timestamp", typeof(System.String)));
            }
            catch (Exception)
            {
                dt = null;
            }
            return dt;
        }
		public virtual void NewProperties(string s_proptype)
		{
		}
		
		protected virtual void CreateDataSet()
		{
			// Call it once per DataSet. A second call would add another table named objekter,
			// which the table collection rejects, and the catch then sets ds_object to null.
			try
			{
                if (ds_object == null)
					ds_object = new DataSet();
                
				objecttable = ObjectTable();
                ds_object.Tables.Add(objecttable);

				// cRelTables adds its relation tables, objekt_rel among them, to the same DataSet.
				// Save depends on that table being present.
				oRelTables = new cRelTables(activeconn);
                oRelTables.ObjRelDataSet(ref ds_object);
                
            }
			catch (Exception)
			{
				ds_object = null;
			}
		}
		public virtual bool DataFieldNotEmpty(string s_datafield, string s_controlname)
		{
			// The base class accepts every field; subclasses may override it.
			bool bvalue = true;
			

			return bvalue;
		}
		

		/// <summary>
		/// Get Object by ObjectID, returns datarow
		/// </summary>
		public System.Data.DataRow GetObjectDataRow(string s_objectid)
		{
            // Reads one objekter row by id into a private DataSet and returns it, still attached
            // to that DataSet's table. When there is no row the user sees DBE_DATANOTFOUND and
            // null is returned.
            string sreturn = "OK";
            DataRow objrow = null;
			try
			{
                DataSet ds_tempobject = new DataSet();
                DataTable o_objekter = ObjectTable();
                ds_tempobject.Tables.Add(o_objekter);
               
                sreturn = activeconn.GetDataSet(ref ds_tempobject, "objekter", ObjectSQL(s_objectid));
				int antall = ds_tempobject.Tables["objekter"].Rows.Count;
                // An empty result replaces the status with DBE_DATANOTFOUND, which the check below
                // turns into a shown message.
                if(antall == 0)
                    sreturn = "DBE_DATANOTFOUND";
                else
				    objrow = ds_tempobject.Tables["objekter"].Rows[0];

                if (sreturn != "OK")
                    throw new cDBException(sreturn);
			}
			catch (cDBException jte1)
			{
				cUserMessage.ShowMessage(jte1.JTMessage);
			}
			catch (System.Exception e)
			{
				cUserMessage.ExceptionHandling(e);
			}
			finally { }
			return objrow;
		}
		
		public virtual string DeleteData() 
		{
			return "OK";
		}

		public virtual void AfterPrint()
		{}

		public virtual void GetData(string s_nodecode)
		{
            // Loads one objekter row into ds_object. An empty or null node code becomes id "0". On
            // success the level is set to 1 and the category is taken from the row. Errors are
            // shown to the user, not returned.
            string sreturn = "OK";
            try
            {
                // Fixes the object table to objekter, so ObjectFound, ObjectID and ActiveObjectRow
                // look there afterwards.
                s_objecttablename = "objekter";
                if (s_nodecode == null || s_nodecode.Length == 0)
                    sobjectid = "0";
                else
                    sobjectid = s_nodecode;
                // Fills the objekter table that CreateDataSet put into ds_object, so CreateDataSet
                // must have run first.
                sreturn = activeconn.GetDataSet(ref ds_object, "objekter", ObjectSQL(sobjectid));
                int rowcount = ds_object.Tables["objekter"].Rows.Count;
                if (sreturn != "OK")
                    throw new cDBException(sreturn);

                if (rowcount > 0)
                {
                    i_objectlevel = 1;
                    sobjcategory = ds_object.Tables["objekter"].Rows[0]["kategori"].ToString();
                }
            }
            catch (cDBException jte1)
            {
                cUserMessage.ShowMessage(jte1.JTMessage);
            }
            catch (System.Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally { }
		}

        /// <summary>
        /// The base class handles no node data and reports false.
        /// </summary>
        public virtual bool GetNodeData(cNodeType jtnode) { return false; }

		public static string UpdateObjectName(cDBConn conn, cNodeType thisnode, string s_newtext)
		{
			// Renames the object behind a tree node in one transaction. It commits on success and
			// rolls back and returns the message on a cDBException. Only that exception type
			// triggers the rollback.
			string sreturn = "OK";
			string SQL;
			int ra = 0;
			try
			{
                // When the node shows codes, the text is split at the first " - " into kode and
                // navn. Example: "P-12 - Pump" gives pos 4, kode "P-12" and navn "Pump".
                int pos = s_newtext.IndexOf(" - ");
                string s_nm = s_newtext;
                // Text without the separator returns the NOTVALIDOBJCODE message without throwing
                // or touching the database.
                if (thisnode.ShowCode)
                {
                    if (pos < 0)
                        return cJTApplicationText.GetUserMessage("NOTVALIDOBJCODE");
                    // A separator past position 30 means the code is over 30 characters, the size
                    // of the kode parameter below. The throw happens before any transaction is
                    // opened, and this method does not catch it.
                    if (pos > 30)
                        throw new System.Exception(cJTApplicationText.GetUserMessage("NOTVALIDOBJCODE"));

                    string sc = s_newtext.Substring(0, pos);
                    s_nm = s_newtext.Substring(pos + 3);


                    SQL = "update objekter set navn = ?, kode = ? where objectid = ? ";
                    conn.BeginTransaction();
                    conn.NewUpdateCommand(SQL);
                    conn.NewParameterValue("Update", "navn", "varchar2", 255, s_nm);
                    conn.NewParameterValue("Update", "kode", "varchar2", 30, sc);
                    conn.NewParameterValue("Update", "objectid", "int", 0, Convert.ToInt32(thisnode.NodeCode));
                }
                else if (thisnode.ObjectCategory == "RAPPORTER")
                {
                    // For RAPPORTER nodes the whole text is written both to navn and to the name
                    // column for the current language suffix.
                    SQL = "update objekter set navn = ?, navn_" + cStartData.LangSuffix + " = ? where objectid = ? ";
                    conn.BeginTransaction();
                    conn.NewUpdateCommand(SQL);
                    conn.NewParameterValue("Update", "navn", "varchar2", 255, s_nm);
                    conn.NewParameterValue("Update", "navn_" + cStartData.LangSuffix, "varchar2", 255, s_nm);
                    conn.NewParameterValue("Update", "objectid", "int", 0, Convert.ToInt32(thisnode.NodeCode));
                }
                else
                {
                    SQL = "update objekter set navn = ? where objectid = ? ";
                    conn.BeginTransaction();
                    conn.NewUpdateCommand(SQL);
                    conn.NewParameterValue("Update", "navn", "varchar2", 255, s_nm);
                    conn.NewParameterValue("Update", "objectid", "int", 0, Convert.ToInt32(thisnode.NodeCode));
                }
				// One of the three update commands built above is executed here; ra receives the
				// affected row count.
				sreturn = conn.ExecuteUpdateSQL(ref ra);
				if (sreturn != "OK")
					throw new cDBException(sreturn);

				conn.Commit();
			}
			catch (cDBException jte1)
			{
				conn.Rollback();
				sreturn = jte1.JTMessage;
			}
			return sreturn;
		}

        public static string InsertNewObject(cDBConn conn, string s_cat, string s_code, string s_name, string s_parent, ref int i_obj, string s_dep)
        {
            // Inserts one objekter row in its own transaction and returns its new id through
            // i_obj. On a cDBException it rolls back, sets i_obj to 0 and returns the message.
            string sreturn = "OK";
            try
            {
                string SQL;
                int ra = 0;
                string sdep = s_dep;
                string skode = s_code;
                int objid = 0;

                // An empty code becomes "FOLDER" and a null department becomes "".
                if (skode == null || skode.Length == 0) { skode = "FOLDER"; }
                if (s_dep == null) { sdep = ""; }
                // The id is taken before the transaction opens.
                sreturn = conn.NextObjectId(ref objid);
                if (sreturn != "OK")
                    throw new cDBException(sreturn);

                conn.BeginTransaction();

                SQL = "insert into objekter (objectid, parent_objectid, kategori, navn, kode, brukerid, avdeling, timestamp) values (?,?,?,?,?,?,?,?)";
                conn.NewInsertCommand(SQL);
                conn.NewParameterValue("Insert", "objectid", "int", 0, objid);
                // A null s_parent converts to 0, which places the object at the root.
                conn.NewParameterValue("Insert", "parent_objectid", "int", 0, Convert.ToInt32(s_parent));
                conn.NewParameterValue("Insert", "kategori", "varchar2", 10, s_cat);
                conn.NewParameterValue("Insert", "navn", "varchar2", 255, s_name);
                conn.NewParameterValue("Insert", "kode", "varchar2", 30, skode);
                conn.NewParameterValue("Insert", "brukerid", "varchar2", 30, cStartData.JTUser);
                conn.NewParameterValue("Insert", "avdeling", "varchar2", 10, sdep);
                conn.NewParameterValue("Insert", "timestamp", "varchar2", 30, JTLib.cFunctions.JTTicks().ToString());

                sreturn = conn.ExecuteInsertSQL(ref ra);
                if (sreturn != "OK")
                    throw new cDBException(sreturn);

                conn.Commit();
                // i_obj is set only after the commit, so the caller never sees an id whose row was
                // rolled back.
                i_obj = objid;
            }
            catch (cDBException jte1)
            {
                conn.Rollback();
                sreturn = jte1.JTMessage;
                i_obj = 0;
            }
            return sreturn;
        }

        public static string InsertNewObjectRelation(cDBConn conn, string s_obj1, string s_obj2, string s_objrel)
        {
            // Inserts one objekt_rel row linking two object ids with a relation type. It begins,
            // commits and rolls back nothing itself. A cDBException becomes the returned message.
            string sreturn = "OK";
            try
            {
                string SQL;
                int ra = 0;
                
                SQL = "insert into objekt_rel (objectid1, objectid2, reltype) values (?, ?, ?)";
                conn.NewInsertCommand(SQL);
                conn.NewParameterValue("Insert", "objectid1", "int", 0, Convert.ToInt32(s_obj1));
                conn.NewParameterValue("Insert", "objectid2", "int", 0, Convert.ToInt32(s_obj2));
                conn.NewParameterValue("Insert", "reltype", "varchar2", 10, s_objrel);

                sreturn = conn.ExecuteInsertSQL(ref ra);
                if (sreturn != "OK")
                    throw new cDBException(sreturn);
                
            }
            catch (cDBException jte1)
            {
                sreturn = jte1.JTMessage;
            }
            return sreturn;
        }

        public static string DeleteObject(cDBConn conn, string s_object)
        {
            // Deletes an object and every relation row that names it on either side, inside one
            // transaction. It returns "OK" or the message after a rollback.
            string sreturn = "OK";
            try
            {
                string SQL;
                int ra = 0;

                conn.BeginTransaction();

                // Relation rows are removed first, then the object row; a failure in either step
                // undoes both.
                SQL = "delete from objekt_rel where objectid1 = " + s_object + " or objectid2 = " + s_object;
                conn.NewDeleteCommand(SQL);
                sreturn = conn.ExecuteDeleteSQL(ref ra);
                if (sreturn != "OK")
                    throw new cDBException(sreturn);

                SQL = "delete from objekter where objectid = " + s_object;
                conn.NewDeleteCommand(SQL);
                sreturn = conn.ExecuteDeleteSQL(ref ra);
                if (sreturn != "OK")
                    throw new cDBException(sreturn);

                conn.Commit();
            }
            catch (cDBException jte1)
            {
                conn.Rollback();
                sreturn = jte1.JTMessage;
            }
            return sreturn;
        }

        protected virtual string CheckObjectProp(string s_value)
        {
            // The base class accepts any property value.
            return "OK";
        }

        public void GetObjectConfig(string scat, int i_objectlevel)
        {
            // Finds the type name and show-code flag for a category and level in objektkonfig. A
            // variant-specific row is tried first. Then, when a configuration type is set, the STD
            // row in objektkonfig_spesial for that setup, and failing that the STD row in
            // objektkonfig. With no configuration type only the STD row in objektkonfig is read.
            // The first row found sets sobj_name and sshowcode.
            try
            {
                DataSet ds;
                string SQL;
                string sreturn = "OK";
                bool found = false;

                ds = new DataSet();
                // Example: with no variant and an empty configuration type, only the last query
                // runs, matching kategori, nivaa and type 'STD'.
                if (sobjvariant != null && sobjvariant.Length > 0)
                {
                    SQL = "select kategori, nivaa, navn, type, viskode from objektkonfig where kategori = '" + scat + "' and nivaa = " + i_objectlevel.ToString() + " and type = '" + sobjvariant + "'";
                    sreturn = activeconn.GetDataSet(ref ds, "objektkonfig", SQL);
                    if (sreturn != "OK")
                        throw new cDBException(sreturn);
                    if (ds.Tables["objektkonfig"].Rows.Count > 0)
                        found = true;
                }

                if (!found)
                {
                    if (cStartData.ConfigType.Length > 0)
                    {
                        SQL = "select kategori, nivaa, navn, type, viskode from objektkonfig_spesial where oppsett = '" + cStartData.ConfigType + "' and kategori = '" + scat + "' and nivaa = " + i_objectlevel.ToString() + " and type = 'STD'";
                        sreturn = activeconn.GetDataSet(ref ds, "objektkonfig", SQL);
                        if (sreturn != "OK")
                            throw new cDBException(sreturn);
                        if (ds.Tables["objektkonfig"].Rows.Count == 0)
                        {
                            SQL = "select kategori, nivaa, navn, type, viskode from objektkonfig where kategori = '" + scat + "' and nivaa = " + i_objectlevel.ToString() + " and type = 'STD'";
                            sreturn = activeconn.GetDataSet(ref ds, "objektkonfig", SQL);
                            if (sreturn != "OK")
                                throw new cDBException(sreturn);
                        }
                    }
                    else
                    {
                        SQL = "select kategori, nivaa, navn, type, viskode from objektkonfig where kategori = '" + scat + "' and nivaa = " + i_objectlevel.ToString() + " and type = 'STD'";
                        sreturn = activeconn.GetDataSet(ref ds, "objektkonfig", SQL);
                        if (sreturn != "OK")
                            throw new cDBException(sreturn);
                    }
                }
                if (ds.Tables["objektkonfig"].Rows.Count > 0)
                {
                    // Nothing found leaves sobj_name and sshowcode with their earlier values.
                    sobj_name = ds.Tables["objektkonfig"].Rows[0]["navn"].ToString();
                    sshowcode = ds.Tables["objektkonfig"].Rows[0]["viskode"].ToString();
                }

                ds.Dispose();
            }
            catch (cDBException jte1)
            {
                cUserMessage.ShowMessage(jte1.JTMessage);
            }
            catch (System.Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        public virtual string SaveQuery(ref int i_txtobj, string s_name)
        {
            // Stores the current DataSet as a user query in one transaction. InsertUserQuery
            // returns its id in i_txtobj, and a brukersporringer row then refers to it through
            // xml_id. The row has index 0, parent 0 and empty SQL text, variant and table.
            string sreturn = "OK";
            try
            {
                int ra = 0;
                string SQL = "";
                activeconn.BeginTransaction();
                sreturn = JTLib.cDBDoc.InsertUserQuery(activeconn, ref i_txtobj, ds_object);
                if (sreturn != "OK")
                    throw new cDBException(sreturn);

                SQL = "insert into brukersporringer (brukerid, indeks, kategori, navn, xml_id, parent_objectid, sql_tekst, objvariant, objtabell) values (?,?,?,?,?,?,?,?,?)";
                activeconn.NewInsertCommand(SQL);
                activeconn.NewParameterValue("Insert", "brukerid", "varchar2", 30, cStartData.JTUser);
                activeconn.NewParameterValue("Insert", "indeks", "int", 0, 0);
                activeconn.NewParameterValue("Insert", "kategori", "varchar2", 10, sobjcategory);
                activeconn.NewParameterValue("Insert", "navn", "varchar2", 255, s_name);
                activeconn.NewParameterValue("Insert", "xml_id", "int", 0, i_txtobj);
                activeconn.NewParameterValue("Insert", "parent_objectid", "int", 0, 0);
                activeconn.NewParameterValue("Insert", "sql_tekst", "varchar2", 4000, "");
                activeconn.NewParameterValue("Insert", "objvariant", "varchar2", 10, "");
                activeconn.NewParameterValue("Insert", "objtabell", "varchar2", 255, "");

                sreturn = activeconn.ExecuteInsertSQL(ref ra);
                if (sreturn != "OK")
                    throw new cDBException(sreturn);

                activeconn.Commit();
            }
            catch (cDBException jte1)
            {
                // A cDBException in either step rolls back both inserts and returns the message.
                activeconn.Rollback();
                sreturn = jte1.JTMessage;
            }
            return sreturn;
        }

        public virtual string UpdateSkjemaListe()
        {
            // Reloads the t264kvittskjema rows of this object. Clearing first keeps the old list
            // from mixing with the new one. The table must already be in ds_object; otherwise the
            // lookup fails and the error text is returned.
            string sreturn = "OK";
            try
            {
                ds_object.Tables["t264kvittskjema"].Rows.Clear();
                sreturn = activeconn.GetDataSet(ref ds_object, "t264kvittskjema", oRelTables.Select_t264kvittskjema + " where objectid = " + ObjectID);
                if (sreturn != "OK")
                    throw new cDBException(sreturn);
            }
            catch (cDBException jte1)
            {
                sreturn = jte1.JTMessage;
            }
            catch (System.Exception e)
            {
                sreturn = e.Message;
            }
            return sreturn;
        }

        public virtual string SetObjectVariant()
        {
            // The base class always reports the STD variant.
            return "STD";
        }

        /// <summary>
        /// Copies the text fields (BLOBs) from the template dataset to the current object
        /// </summary>
        protected string TransferBLOBfields(DataSet ds_template, string s_blobevent, string s_eventtype)
        {
            // Copies text BLOBs from a template DataSet into the rows of ds_object through
            // TransferOneBLOB, and copies the matching *_format values into the target rows. It
            // handles job specification text, job text and the action texts of condition readings.
            // It stops at the first failed transfer and returns that message.
            string sreturn = "OK";
            try
            {
                DataRow fromrow;
                string[] fromkeys;
                string[] tokeys;

                // For CreateJobFromJobSpes the target is row 0 of t24jobb_historikk; for
                // CopyJobSpes it is row 0 of t29jobb_spesifikasjon. Both copy tekst and hms_tekst
                // from row 0 of the template's t29jobb_spesifikasjon.
                if (s_blobevent == "CreateJobFromJobSpes" || s_blobevent == "CopyJobSpes")
                {
                    string s_totable = "t24jobb_historikk";
                    if (s_blobevent == "CopyJobSpes")
                        s_totable = "t29jobb_spesifikasjon";

                    if (ds_template.Tables["t29jobb_spesifikasjon"] != null && ds_template.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
                    {
                        fromrow = ds_template.Tables["t29jobb_spesifikasjon"].Rows[0];
                        string sformat = fromrow["tekst_format"].ToString();
                        string sfield = "";
                        fromkeys = new string[] { JTLib.cFunctions.ObjectIdToString(fromrow["objectid"]) };
                        tokeys = new string[] { JTLib.cFunctions.ObjectIdToString(ds_object.Tables[s_totable].Rows[0]["objectid"]) };

                        // The template tekst goes into tekst for New_WorkOrderFromTemplate or
                        // CopyJobSpes, and into jobspes_t in every other case.
                        if (s_eventtype == "New_WorkOrderFromTemplate" || s_blobevent == "CopyJobSpes")
                            sfield = "tekst";
                        else
                            sfield = "jobspes_t";

                        sreturn = JTLib.cDBDoc.TransferOneBLOB(activeconn, fromkeys, fromrow.Table.TableName, "tekst", tokeys, s_totable, sfield, sformat);
                        if (sreturn != "OK")
                            throw new cDBException(sreturn);
                        ds_object.Tables[s_totable].Rows[0][sfield + "_format"] = sformat;

                        sformat = fromrow["hms_tekst_format"].ToString();
                        sfield = "hms_tekst";
                        sreturn = JTLib.cDBDoc.TransferOneBLOB(activeconn, fromkeys, fromrow.Table.TableName, "hms_tekst", tokeys, s_totable, sfield, sformat);
                        if (sreturn != "OK")
                            throw new cDBException(sreturn);
                        ds_object.Tables[s_totable].Rows[0][sfield + "_format"] = sformat;
                    }
                }

                // CopyJob copies tekst, hms_tekst and jobspes_t between the rows 0 of the two
                // t24jobb_historikk tables, each with its format.
                if (s_blobevent == "CopyJob")
                {
                    if (ds_template.Tables["t24jobb_historikk"] != null && ds_template.Tables["t24jobb_historikk"].Rows.Count > 0)
                    {
                        fromrow = ds_template.Tables["t24jobb_historikk"].Rows[0];
                        DataRow torow = ds_object.Tables["t24jobb_historikk"].Rows[0];
                        fromkeys = new string[] { JTLib.cFunctions.ObjectIdToString(fromrow["objectid"]) };
                        tokeys = new string[] { JTLib.cFunctions.ObjectIdToString(torow["objectid"]) };

                        sreturn = JTLib.cDBDoc.TransferOneBLOB(activeconn, fromkeys, "t24jobb_historikk", "tekst", tokeys, "t24jobb_historikk", "tekst", fromrow["tekst_format"].ToString());
                        if (sreturn != "OK")
                            throw new cDBException(sreturn);
                        torow["tekst_format"] = fromrow["tekst_format"].ToString();

                        sreturn = JTLib.cDBDoc.TransferOneBLOB(activeconn, fromkeys, "t24jobb_historikk", "hms_tekst", tokeys, "t24jobb_historikk", "hms_tekst", fromrow["hms_tekst_format"].ToString());
                        if (sreturn != "OK")
                            throw new cDBException(sreturn);
                        torow["hms_tekst_format"] = fromrow["hms_tekst_format"].ToString();

                        sreturn = JTLib.cDBDoc.TransferOneBLOB(activeconn, fromkeys, "t24jobb_historikk", "jobspes_t", tokeys, "t24jobb_historikk", "jobspes_t", fromrow["jobspes_t_format"].ToString());
                        if (sreturn != "OK")
                            throw new cDBException(sreturn);
                        torow["jobspes_t_format"] = fromrow["jobspes_t_format"].ToString();
                    }
                }

                // Action texts on condition readings
                string[] fromtables = new string[] { "t246js_tilstander_t", "t246js_tilstander_s", "t161tilstander_verdi_t", "t161tilstander_verdi_s" };
                // Each source table at index t pairs with the target at the same index. Example:
                // t246js_tilstander_s feeds t161tilstander_verdi_s. The _t and _s tables share one
                // BLOB table, chosen by the t246 prefix.
                string[] totables = new string[] { "t161tilstander_verdi_t", "t161tilstander_verdi_s", "t161tilstander_verdi_t", "t161tilstander_verdi_s" };
                for (int t = 0; t < fromtables.Length; t++)
                {
                    DataTable dt_from = ds_template.Tables[fromtables[t]];
                    DataTable dt_to = ds_object.Tables[totables[t]];
                    if (dt_from != null && dt_from.Rows.Count > 0 && dt_to != null && dt_to.Rows.Count > 0)
                    {
                        bool b_jscond = fromtables[t].StartsWith("t246");
                        string s_blobtable = b_jscond ? "t246js_tilstander" : "t161tilstander_verdi";
                        foreach (DataRow condrow in dt_from.Rows)
                        {
                            // Keys for t246js_tilstander are the condition id, the job
                            // specification id and the literal "N"; keys for t161tilstander_verdi
                            // are the condition id and verdinr.
                            if (b_jscond)
                                fromkeys = new string[] { JTLib.cFunctions.ObjectIdToString(condrow["tilst_objectid"]), JTLib.cFunctions.ObjectIdToString(condrow["js_objectid"]), "N" };
                            else
                                fromkeys = new string[] { JTLib.cFunctions.ObjectIdToString(condrow["tilst_objectid"]), JTLib.cFunctions.ObjectIdToString(condrow["verdinr"]) };

                            foreach (DataRow valrow in dt_to.Rows)
                            {
                                // A source row is copied to every target row with the same
                                // tilst_objectid, each target keyed by its own verdinr.
                                if (JTLib.cFunctions.ObjectIdToString(condrow["tilst_objectid"]) == JTLib.cFunctions.ObjectIdToString(valrow["tilst_objectid"]))
                                {
                                    tokeys = new string[] { JTLib.cFunctions.ObjectIdToString(valrow["tilst_objectid"]), JTLib.cFunctions.ObjectIdToString(valrow["verdinr"]) };
                                    sreturn = JTLib.cDBDoc.TransferOneBLOB(activeconn, fromkeys, s_blobtable, "aksjon_tekst", tokeys, "t161tilstander_verdi", "aksjon_tekst", condrow["aksjon_tekst_format"].ToString());
                                    if (sreturn != "OK")
                                        throw new cDBException(sreturn);
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException jte1)
            {
                sreturn = jte1.JTMessage;
            }
            catch (System.Exception e)
            {
                sreturn = e.Message;
            }
            return sreturn;
        }

        /// <summary>
        /// Adds the changed fields of the row to its history field
        /// </summary>
        public void SaveHistory(DataRow dr)
        {
            // Prepends a text log of changes in dr to its historikk column, newest entries first.
            // It works only when the row's table in ds_object has that column. dr needs an
            // Original version: an Added row has none, and reading it throws.
            if (ds_object.Tables[dr.Table.TableName] != null && ds_object.Tables[dr.Table.TableName].Columns.Contains("historikk"))
            {
                string s_oldhistory = dr["historikk"].ToString();
                string s_newhistory = "";

                foreach (DataColumn dc in ds_object.Tables[dr.Table.TableName].Columns)
                {
                    string colname = dc.ColumnName.ToLower();
                    // Bookkeeping columns and the history column itself are never logged.
                    if (colname == "endret_av" || colname == "endret_dato" || colname == "timestamp" || colname == "historikk")
                        continue;
                    // statusdato is skipped only for t24jobb_historikk rows.
                    if (colname == "statusdato" && dr.Table.TableName.ToLower() == "t24jobb_historikk")
                        continue;

                    // rtf_changed holds a list of changed rich-text fields. Each of hms_tekst,
                    // jobspes_t and tekst found in it adds a "changed" line with user, date and
                    // time, and the column is then cleared.
                    if (colname == "rtf_changed")
                    {
                        if (s_newhistory.Length > 0)
                            s_newhistory = "\r\n" + s_newhistory;
                        string s_changed = dr[dc.ColumnName].ToString().ToLower();
                        if (s_changed.Contains(";hms_tekst"))
                            s_newhistory = "\r\nhms_tekst changed (" + cStartData.JTUser + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")" + s_newhistory;
                        if (s_changed.Contains(";jobspes_t"))
                            s_newhistory = "\r\njobspes_t changed (" + cStartData.JTUser + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")" + s_newhistory;
                        if (s_changed.Contains(";tekst"))
                            s_newhistory = "\r\ntekst changed (" + cStartData.JTUser + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")" + s_newhistory;
                        dr["rtf_changed"] = "";
                    }
                    else if (dr[dc.ColumnName, DataRowVersion.Original].ToString() != dr[dc.ColumnName].ToString())
                    {
                        if (s_newhistory.Length > 0)
                            s_newhistory = "\r\n" + s_newhistory;
                        // Free-text columns are logged only as changed, without their values.
                        if (colname == "kommentar" || colname == "huskeliste" || colname == "sja_kommentar")
                        {
                            s_newhistory = dc.ColumnName + " changed (" + cStartData.JTUser + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")" + s_newhistory;
                        }
                        else
                        {
                            // Other columns are logged as "name old -> new (user date time)". Each
                            // new line goes in front, so two changed columns a then b end up as
                            // b's line, a line break, then a's line.
                            s_newhistory = dc.ColumnName + " " + dr[dc.ColumnName, DataRowVersion.Original].ToString() + " -> " + dr[dc.ColumnName].ToString()
                                + " (" + cStartData.JTUser + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")" + s_newhistory;
                        }
                    }
                }

                if (s_newhistory.Length > 0)
                {
                    // The size tested is the old history, a line break and the new block together.
                    if ((s_oldhistory + "\r\n" + s_newhistory).Length > 3999)
                    {
                        bool b_archived = false;
                        try
                        {
                            int ra = 0;
                            // Archives the whole old history in oldhistory with the database's
                            // sysdate and user. Single quotes are doubled so the text fits in the
                            // literal. The id used is this instance's cached sobjectid.
                            string SQL = "insert into oldhistory (objectid, dato, brukerid, historikk) values (" + sobjectid + ", sysdate, user, '" + s_oldhistory.Replace("'", "''") + "')";
                            activeconn.NewNonQueryCommand(SQL);
                            string sreturn = activeconn.ExecuteNonQuerySQL(ref ra);
                            if (sreturn != "OK")
                                throw new cDBException(sreturn);
                            b_archived = true;
                        }
                        catch { }
                        // Only after a successful archive is historikk replaced by the new block
                        // plus an archive note. If the archive insert fails, historikk keeps its
                        // old value.
                        if (b_archived)
                            dr["historikk"] = s_newhistory + "\r\nOlder history stored in archive";
                    }
                    else
                    {
                        dr["historikk"] = s_newhistory + "\r\n" + s_oldhistory;
                    }
                }
            }
        }

        public virtual void UpdateDisplayFields(string s_type)
        {
        }

        public string ValidateField(string s_obj, string s_valtype, string s_sql, string s_value, string smandatory, ref string s_retvalue, string s_event)
        {
            // Uses this object's connection and no data row.
            return ValidateValue(activeconn, s_obj, s_valtype, s_sql, s_value, smandatory, ref s_retvalue, s_event);
        }

        public static string ValidateValue(cDBConn conn, string s_obj, string s_valtype, string s_sql, string s_value, string smandatory, ref string s_retvalue, string s_event)
        {
            return ValidateValue(conn, null, s_obj, s_valtype, s_sql, s_value, smandatory, ref s_retvalue, s_event);
        }

        /// <summary>
        /// Validates a field value by its validation type, returns "OK" or a message
        /// </summary>
        public static string ValidateValue(cDBConn conn, DataRow drow, string s_obj, string s_valtype, string s_sql, string s_value, string smandatory, ref string s_retvalue, string s_event)
        {
            // Checks one field value by its validation type. It returns "OK" or a user message,
            // and for several types it puts a display or normalised value into s_retvalue. A
            // mandatory field ("J") with an empty value is rejected before any type check.
            if (smandatory != null && smandatory == "J" && s_value.Length == 0)
                return cJTApplicationText.GetUserMessage("MANDATORYFIELD");

            // Code-type fields are checked by cCodeDescription. An empty value passes and clears
            // s_retvalue.
            if (s_valtype == "FK" || s_valtype == "PROPTYPE" || s_valtype == "DSP")
            {
                if (s_value != null && s_value.Length > 0)
                {
                    cCodeDescription OCCodeDescription = new cCodeDescription(conn);
                    return OCCodeDescription.ValidateCode(s_valtype, s_sql, s_obj, s_value, ref s_retvalue);
                }
                else
                {
                    s_retvalue = "";
                    return "OK";
                }
            }
            else if (s_valtype == "INTEGER")
            {
                // INTEGER and DOUBLE only check that the text parses, using the current culture.
                // On failure s_retvalue becomes "0"; an empty value passes.
                try
                {
                    if (s_value != null && s_value.Length > 0)
                        Convert.ToInt32(s_value);
                }
                catch
                {
                    s_retvalue = "0";
                    return cJTApplicationText.GetUserMessage("INVALIDNUMBER");
                }
                return "OK";
            }
            else if (s_valtype == "DOUBLE")
            {
                try
                {
                    if (s_value != null && s_value.Length > 0)
                        Convert.ToDouble(s_value);
                }
                catch
                {
                    s_retvalue = "0";
                    return cJTApplicationText.GetUserMessage("INVALIDNUMBER");
                }
                return "OK";
            }
            else if (s_valtype == "AGR_ARBORD")
            {
                // Only when the JT parameter read here is "J" must a non-empty value be exactly 8
                // characters long.
                if (cStartData.GetJTParameter("AgressoArbeidsordreKobling") == "J")
                {
                    if (s_value.Length > 0 && s_value.Length != 8)
                        return cJTApplicationText.GetUserMessage("AGRUNVALIDNR");
                    else
                        return "OK";
                }
                else
                    return "OK";
            }
            else if (s_valtype == "CURRENCY")
            {
                try
                {
                    if (s_value != null && s_value.Length > 0)
                    {
                        double dvalue = Convert.ToDouble(s_value);
                        // A value that parses to zero gives s_retvalue null; any other number
                        // passes through as typed. An empty value leaves s_retvalue untouched.
                        if (dvalue == 0)
                            s_retvalue = null;
                        else
                            s_retvalue = s_value;
                    }
                }
                catch
                {
                    return cJTApplicationText.GetUserMessage("INVALIDNUMBER");
                }
                return "OK";
            }
            else if (s_valtype == "DATE")
            {
                string sdate = "";
                // A parseable date comes back re-rendered as a short date in the current culture.
                // Unparseable text comes back unchanged, and the method still returns "OK".
                try
                {
                    if (s_value != null && s_value.Length > 0)
                    {
                        DateTime dt = Convert.ToDateTime(s_value);
                        sdate = dt.ToShortDateString();
                    }
                }
                catch
                {
                    sdate = s_value;
                }
                s_retvalue = sdate;
                return "OK";
            }
            else if (s_valtype == "IND_NAVN")
            {
                // The name-lookup types below never reject a value. They only fill s_retvalue from
                // the matching helper when the value is non-empty.
                if (s_value != null && s_value.Length > 0)
                    s_retvalue = cCommonSQL.IndividNameFromJob(conn, s_obj);
                return "OK";
            }
            else if (s_valtype == "TILST_NAVN")
            {
                if (s_value != null && s_value.Length > 0)
                    s_retvalue = cCondition.GetCondName(conn, s_value, false, null);
                return "OK";
            }
            else if (s_valtype == "TILST_AVL")
            {
                if (s_value != null && s_value.Length > 0 && s_obj != null && s_obj.Length > 0)
                    s_retvalue = cCondition.GetValueText(conn, s_obj, s_value, null, "");
                return "OK";
            }
            else if (s_valtype == "UTS_NAVN")
            {
                if (s_value != null && s_value.Length > 0)
                    s_retvalue = cCommonSQL.EquipmentName(conn, s_value);
                return "OK";
            }
            else if (s_valtype == "UTS_NAVN_F")
            {
                if (s_value != null && s_value.Length > 0)
                    s_retvalue = cCommonSQL.EquipmentNameFull(conn, s_value);
                return "OK";
            }
            else if (s_valtype == "OBJ_NAVN_F")
            {
                s_retvalue = "";
                return "OK";
            }
            else if (s_valtype == "JOBSTATUS")
            {
                if (s_value != null && s_value.Length > 0)
                    s_retvalue = cCommonSQL.JobStatus(conn, s_value);
                return "OK";
            }
            else if (s_valtype == "JOBCAT")
            {
                if (s_value != null && s_value.Length > 0)
                    s_retvalue = JTLib.cFunctions.JobCategory(conn, s_value);
                return "OK";
            }
            else if (s_valtype == "JS_TYPE")
            {
                if (s_value != null && s_value.Length > 0)
                    s_retvalue = s_value + " - " + JTLib.cFunctions.WorkOrderControlType(conn, "", s_value, "", "", "", "", s_obj);
                return "OK";
            }
            else if (s_valtype == "SUM_PERS" || s_valtype == "SUM_ART" || s_valtype == "SUM_DIV")
            {
                s_retvalue = "";
                return "OK";
            }
            else if (s_valtype == "RESONSTORE")
            {
                if (s_value != null && s_value.Length > 0)
                {
                    // The store check's result is both the display value and the return value, so
                    // anything other than "OK" rejects the field.
                    s_retvalue = cStore.CheckAmountOnStore(conn, ref drow, s_value);
                    return s_retvalue;
                }
                else
                    return "OK";
            }
            else if (s_valtype == "OKOPERIODE")
            {
                if (s_value != null && s_value.Length > 0)
                {
                    if (JTLib.cFunctions.CheckValidEcoPeriod(s_value))
                        return "OK";
                    else
                        return "Ugyldig periode!";
                }
                else
                    return "OK";
            }
            else if (s_valtype == "STOREHASRE")
            {
                if (s_value != null && s_value.Length > 0)
                {
                    // A store problem is shown to the user as a message, but the field is still
                    // accepted with "OK".
                    s_retvalue = cStore.CheckIfStoreHasAmount(conn, drow);
                    if (s_retvalue != "OK")
                    {
                        cUserMessage.ShowMessage(s_retvalue);
                        s_retvalue = "OK";
                    }
                    return s_retvalue;
                }
                else
                    return "OK";
            }
            else if (s_valtype == "TID")
            {
                // Expects a time with minutes in the last two characters and hours before them,
                // with one separator after the hours allowed. Example: "0930" and "9:30" pass,
                // "25:00" fails on the hours, and "30" fails because no hour digits remain. A
                // one-character value makes the substring throw, which the catch turns into
                // INVALIDTIME.
                if (s_value.Length > 0)
                {
                    try
                    {
                        string stime = s_value.Trim();
                        bool bvalid = true;
                        string sminutes = stime.Substring(stime.Length - 2);
                        string shours = stime.Substring(0, stime.Length - 2);
                        int ivalue = -1;
                        if (!int.TryParse(sminutes, out ivalue))
                            bvalid = false;
                        else if (ivalue < 0 || ivalue > 59)
                            bvalid = false;
                        else
                        {
                            if (!int.TryParse(shours, out ivalue))
                            {
                                // hours may be followed by a separator
                                if (shours.Length < 2)
                                    bvalid = false;
                                else
                                {
                                    // Drops one trailing separator so "12." or "9:" can still
                                    // parse as hours.
                                    shours = shours.Substring(0, shours.Length - 1);
                                    if (!int.TryParse(shours, out ivalue))
                                        bvalid = false;
                                }
                            }
                            if (bvalid && (ivalue < 0 || ivalue > 23))
                                bvalid = false;
                        }
                        if (bvalid)
                        {
                            // The accepted value is returned trimmed, not reformatted.
                            s_retvalue = stime;
                            return "OK";
                        }
                        s_retvalue = "";
                        return cJTApplicationText.GetUserMessage("INVALIDTIME");
                    }
                    catch (Exception)
                    {
                        s_retvalue = "";
                        return cJTApplicationText.GetUserMessage("INVALIDTIME");
                    }
                }
                else
                {
                    s_retvalue = "";
                    return "OK";
                }
            }
            else
            {
                // Unknown validation types accept any value and clear s_retvalue.
                s_retvalue = "";
                return "OK";
            }
        }

        #region Find/SQL+search
        public static string SetWhereField(string s_fieldname, string s_fieldtype, string s_fieldvalue)
        {
            // Builds a case-insensitive condition for text, date and code fields, and returns ""
            // for any other type. A value containing % or _ uses like, anything else uses =.
            // Example: ("navn", "TEKST", "pu%") gives upper(navn) like 'PU%'.
            string swhere = "";
            if (s_fieldtype == "TEKST" || s_fieldtype == "DATO" || s_fieldtype == "KODE")
            {
                if (s_fieldvalue.IndexOf("%") > -1 || s_fieldvalue.IndexOf("_") > -1)
                    swhere = "upper(" + s_fieldname + ") like '" + s_fieldvalue.ToUpper() + "'";
                else
                    swhere = "upper(" + s_fieldname + ") = '" + s_fieldvalue.ToUpper() + "'";
            }
            return swhere;
        }

        /// <summary>
        /// Returns all child objects on the given nodecode with the given category (or category of previous level)
        /// </summary>
        /// <param name="s_nodecode"></param>
        /// <param name="s_category"></param>
        /// <returns></returns>
        public static string ChildObjectsCategory(string s_nodecode, string s_category)
        {
            // No user restriction.
            return ChildObjectsCategory(s_nodecode, s_category, null);
        }

		/// <summary>
		/// Selects the children of a node that are not tied to a module missing from t131moduler. A
		/// category other than "" or KONFIG narrows the result to that category. The children are
		/// sorted by the name column for the current language suffix.
		/// </summary>
		public static string ChildObjectsCategory(string s_nodecode, string s_category, string s_userid)
		{
		    string ssql;
		    string sselect = "";
		    int nodecode = 0;
		    try
			{
				nodecode = JTLib.cFunctions.ObjectIdToInt(s_nodecode);
			}
			catch {}

            if (s_category.Length > 0 && s_category != "KONFIG")
            {
                sselect = "select objectid, parent_objectid, kategori, navn, navn_" + cStartData.LangSuffix + ",kode, bilde, brukerid, avdeling, merk, timestamp from objekter where (modul is null or modul in (select modul from t131moduler)) and parent_objectid = " + s_nodecode + " and kategori = '" + s_category + "'";
            }
            else
            {
                sselect = "select objectid, parent_objectid, kategori, navn, navn_" + cStartData.LangSuffix + ",kode, bilde, brukerid, avdeling, merk, timestamp from objekter where (modul is null or modul in (select modul from t131moduler)) and parent_objectid = " + s_nodecode;
            }
            // With a user id, and a category other than MDM, a row is kept if it belongs to that
            // user, if its department is one of the user's t122bruk_a entries, if the user has a
            // '%' entry, or if the row's department is '%'.
            if (s_userid != null && s_category != "MDM")
            {
                ssql = sselect +
                    " and (brukerid = '" + s_userid + "'" +
                    " or (avdeling is not null and (avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '" + s_userid + "')" +
                    " or exists (select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + s_userid + "' and a2.jobbkat_k = '%'))) or avdeling = '%')";
            }
            else
                ssql = sselect;

            return ssql + " order by navn_" + cStartData.LangSuffix;
		}
		/// <summary>
		///Select objects with the given node as parent 
		/// </summary>
		/// <param name="s_nodecode"></param>
		/// <returns>Returns select string</returns>
		public static string ChildObjectsSQL(string s_nodecode)
		{
            // No user restriction.
            return ChildObjectsSQL(s_nodecode, null);
		}
		public static string ChildObjectsSQL(string s_nodecode, string s_userid)
		{
			string ssql;
			// A user id limits the result to that user's objects; both forms sort by kode.
			if(s_userid != null)
				ssql = "select objectid, parent_objectid, kategori, navn,kode, bilde, brukerid, merk, timestamp from objekter where brukerid = '" + s_userid + "' and parent_objectid = " + s_nodecode + " order by kode";
			else
				ssql = "select objectid, parent_objectid, kategori, navn,kode, bilde, brukerid, merk, timestamp from objekter where parent_objectid = " + s_nodecode + " order by kode";
            return ssql;
		}
		
		public static string ObjectSQL(string s_nodecode)
		{
            // Builds the select for one objekter row by id. Negative ids read the plain navn
            // column. Other ids, and ids that do not convert, read the language-specific name
            // column under its own name, such as navn_no for suffix no.
            int n_objid = 0;
            try
            {
                n_objid = JTLib.cFunctions.ObjectIdToInt(s_nodecode);
            }
            catch { }

			string ssql;
            if (n_objid < 0)
                ssql = "select objectid, parent_objectid, kategori, navn,kode, bilde, brukerid, avdeling, merk, url, standard, timestamp from objekter where objectid = " + s_nodecode;
            else
                ssql = "select objectid, parent_objectid, kategori, navn_" + cStartData.LangSuffix + ", kode, bilde, brukerid, avdeling, merk, url, standard, timestamp from objekter where objectid = " + s_nodecode;

			return ssql;
		}

        public static string ObjectSQLSelect(string s_nodecode)
        {
            // Same column choice as ObjectSQL but with no where clause; callers append their own
            // condition.
            int n_objid = 0;
            try
            {
                n_objid = JTLib.cFunctions.ObjectIdToInt(s_nodecode);
            }
            catch { }
            string ssql;
            if (n_objid < 0)
                ssql = "select objectid, parent_objectid, kategori, navn,kode, bilde, brukerid, merk, timestamp from objekter ";
            else
                ssql = "select objectid, parent_objectid, kategori, navn_" + cStartData.LangSuffix + ", kode, bilde, brukerid, merk, timestamp from objekter ";
            return ssql;
        }

        public static string GetUrl(cDBConn activeconn, cNodeType urlnode)
        {
            // Returns a URL for a node by its category, from utstyr, objekter, the park-object
            // helper, proland or pro. The value "NOTVALID" and any failure both give "". KOMM
            // nodes fall back to a fixed address when their url is empty or NOTVALID.
            string sreturn = "OK";
            string url = "";
            try
            {
                if (urlnode.ObjectCategory == "U" || urlnode.ObjectCategory == "R"
                    || urlnode.ObjectCategory == "K" || urlnode.ObjectCategory == "BOK"
                    || urlnode.ObjectCategory == "ADM" || urlnode.ObjectCategory == "EIENDOM")
                {
                    sreturn = activeconn.GetText("select url from utstyr where objid = " + urlnode.NodeCode, ref url);
                    if (sreturn != "OK")
                    {
                        url = "";
                        throw new cDBException(sreturn);
                    }
                }
                else if (urlnode.ObjectCategory == "KOMM")
                {
                    sreturn = activeconn.GetText("select url from objekter where objectid = " + urlnode.NodeCode, ref url);
                    if (sreturn != "OK")
                    {
                        url = "";
                        throw new cDBException(sreturn);
                    }
                    if (url.Length == 0 || url == "NOTVALID")
                        url = "http://www.vendor.example";
                }
                else if (urlnode.ObjectCategory == "PARKOBJ")
                {
                    url = cParkObject.GetParkObjectUrl(activeconn, urlnode);
                }
                else if (urlnode.ObjectCategory == "UTEANL")
                {
                    sreturn = activeconn.GetText("select web_map_link from proland where proland_code = '" + urlnode.NodeCode + "'", ref url);
                    if (sreturn != "OK")
                    {
                        url = "";
                        throw new cDBException(sreturn);
                    }
                }
                else if (urlnode.ObjectCategory == "PRO")
                {
                    sreturn = activeconn.GetText("select url from pro where pro_code = '" + urlnode.NodeCode + "'", ref url);
                    if (sreturn != "OK")
                    {
                        url = "";
                        throw new cDBException(sreturn);
                    }
                }
                if (url == "NOTVALID")
                    url = "";
            }
            catch (cDBException)
            {
                url = "";
            }
            catch (Exception)
            {
                url = "";
            }
            return url;
        }

		/// <summary>
		/// Creates an object and get objectsummary
		/// </summary>
		public static string GetObjectSummary(cDBConn conn, cNodeType jtnode)
		{
			// Builds the handler for the node's category, loads it by node code and returns its
			// summary, or "" when nothing was found.
			cObject dbval_object = null;
			string s_table = "";
			string scode = "";
			string sname = "";
			string sobjid = "";
			string sparent = "";
			cObject.GetDBValObject(conn, true, ref dbval_object, ref s_table, jtnode.ObjectCategory, jtnode.NodeLevel, ref scode, ref sname, ref sobjid, ref sparent, jtnode, "Get");
            dbval_object.GetData(jtnode.NodeCode);
            if (dbval_object.ObjectFound)
                return dbval_object.ObjectSummary;
            else
			    return "";
		}

		public static void GetDBValObject(cDBConn conn, bool b_data, ref cObject dbval_object, ref string s_tablename, string snewcategory, int ilevel, 
			ref string s_code_field, ref string s_name_field, ref string s_objid_field, ref string s_parentobjid_field, cNodeType jtnode, string s_event)
		{
            // ISYE categories are handled in cISYEObject, and only when data is requested. Without
            // data the outputs stay as passed in, apart from the final block below.
            if (snewcategory.StartsWith("ISYE"))
            {
                if (b_data)
                    cISYEObject.GetDBValObject(conn, b_data, ref dbval_object, ref s_tablename,
                        snewcategory, ilevel, ref s_code_field, ref s_name_field, ref s_objid_field, ref s_parentobjid_field, jtnode, s_event);
            }
            else
            {
                // Picks the handler class, table and key field names for a category. An object is
                // created only when b_data is true; table and field names are set either way. Some
                // branches leave the field-name outputs as the caller passed them.
                if (snewcategory == "U" || snewcategory == "R" || snewcategory == "EIENDOM"
                    || snewcategory == "K" || snewcategory == "BOK" || snewcategory == "ADM"
                    || snewcategory == "DP"
                    || (snewcategory == "RCM" && jtnode != null && jtnode.NodeType == "UTSTYR"))
                {
                    if (b_data)
                    {
                        dbval_object = new cEquipment(conn, snewcategory, ilevel);
                    }
                    s_tablename = "utstyr";
                    // The equipment code field depends on the level. Example: level 1 gives
                    // omrade_k, 3 gives enhet_k, and 7 gives "k7".
                    if (ilevel < 2)
                        s_code_field = "omrade_k";
                    else if (ilevel == 2)
                        s_code_field = "gruppe_k";
                    else if (ilevel == 3)
                        s_code_field = "enhet_k";
                    else if (ilevel == 4)
                        s_code_field = "komp_k";
                    else if (ilevel == 5)
                        s_code_field = "del_k";
                    else
                        s_code_field = "k" + ilevel.ToString();
                    s_name_field = "navn";
                    s_objid_field = "objid";
                    s_parentobjid_field = "parent_objid";
                }
                else if (snewcategory == "M" || snewcategory == "MD" || snewcategory == "MDM")
                {
                    if (b_data)
                    {
                        dbval_object = new cObject(conn, snewcategory, ilevel);
                    }
                    s_tablename = "objekter";
                }
                else if (snewcategory == "D" || snewcategory == "I" || snewcategory == "DOKMAL")
                {
                    if (b_data)
                    {
                        dbval_object = new cDocument(conn, snewcategory, ilevel);
                    }
                    s_tablename = "t110dok_dokument";
                }
                else if (snewcategory == "J")
                {
                    // A node of type ESTIMATEDJOB with an event starting with "Get" is handled as
                    // a job specification. Every other J node is a job. The event must have at
                    // least three characters.
                    if (jtnode != null && jtnode.NodeType == "ESTIMATEDJOB" && s_event.Substring(0, 3) == "Get")
                    {
                        if (b_data)
                            dbval_object = new cJobSpes(conn, snewcategory, ilevel);
                        s_tablename = "t29jobb_spesifikasjon";
                        s_code_field = "";
                        s_name_field = "";
                        s_objid_field = "objectid";
                        s_parentobjid_field = "";
                    }
                    else
                    {
                        if (b_data)
                            dbval_object = new cJob(conn);
                        s_tablename = "t24jobb_historikk";
                        s_code_field = "jobbordre";
                        s_name_field = "navn";
                        s_objid_field = "objectid";
                        s_parentobjid_field = "objid";
                    }
                }
                else if (snewcategory == "JS")
                {
                    if (b_data)
                        dbval_object = new cJobSpes(conn, snewcategory, 1);
                    s_tablename = "t29jobb_spesifikasjon";
                    s_code_field = "";
                    s_name_field = "ovskrift";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "objid";
                }
                else if (snewcategory == "M_A")
                {
                    if (b_data)
                        dbval_object = new cJobSpes(conn, snewcategory, 1);
                    s_tablename = "t29jobb_spesifikasjon";
                    s_code_field = "";
                    s_name_field = "ovskrift";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "F")
                {
                    if (b_data)
                        dbval_object = new cDefect(conn);
                    s_tablename = "t119feil";
                    s_code_field = "lopenr";
                    s_name_field = "navn";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "objid";
                }
                else if (snewcategory == "A")
                {
                    if (b_data)
                    {
                        dbval_object = new cDefect(conn);
                        ((cDefect)dbval_object).DefType = "A";
                    }
                    s_tablename = "t119feil";
                    s_code_field = "lopenr";
                    s_name_field = "navn";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "objid";
                }
                else if (snewcategory == "TA")
                {
                    if (b_data)
                    {
                        dbval_object = new cTextArchive(conn);
                    }
                    s_tablename = "t52tekst_arkiv";
                    s_code_field = "tekst_k";
                    s_name_field = "overskrift_" + cStartData.LangSuffix;
                    s_objid_field = "";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "BILAG" || snewcategory == "KOST" || snewcategory == "KOSTNAD" || snewcategory == "KONTELEM")
                {
                    if (b_data)
                    {
                        dbval_object = new cInvoice(conn);
                    }
                    s_tablename = "t155konteringsbilag";
                    s_code_field = "bilagsnummer";
                    s_name_field = "bilagsnummer";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "QUAL")
                {
                    if (b_data)
                    {
                        dbval_object = new cQualification(conn);
                    }
                    s_tablename = "t226kurs";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "DBJOBS")
                {
                    if (b_data)
                    {
                        dbval_object = new cDBJobs(conn);
                    }
                    s_tablename = "t184db_jobber";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "JTMT")
                {
                    if (b_data)
                    {
                        dbval_object = new cMaltall(conn);
                    }
                    s_tablename = "jtmaltallstyper";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "C")
                {
                    if (b_data)
                    {
                        dbval_object = new cIndividual(conn, "C", 1);
                    }
                    s_tablename = "t243individ";
                    s_code_field = "objectid";
                    s_name_field = "";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "funksjon_objectid";
                    // The node's ObjectCatType becomes the handler's variant when both node and
                    // object exist.
                    if (jtnode != null && dbval_object != null)
                        dbval_object.ObjectVariant = jtnode.ObjectCatType;
                }
                else if (snewcategory == "T")
                {
                    if (b_data)
                    {
                        dbval_object = new cCondition(conn);
                    }
                    if (jtnode != null && jtnode.RowType != null)
                        s_tablename = "t160tilstander";
                    else
                        s_tablename = "t160tilstander";
                    s_code_field = "objectid";
                    s_name_field = "";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "uts_objectid";
                    if (jtnode != null && dbval_object != null)
                        dbval_object.ObjectVariant = jtnode.ObjectCatType;
                }
                else if (snewcategory == "TR")
                {
                    if (b_data)
                    {
                        dbval_object = new cConditionReading(conn);
                    }
                    s_tablename = "t161tilstander_verdi";
                    s_code_field = "verdinr";
                    s_name_field = "";
                    s_objid_field = "tilst_objectid";
                    s_parentobjid_field = "tilst_objectid";
                    if (jtnode != null && dbval_object != null)
                        dbval_object.ObjectVariant = jtnode.ObjectCatType;
                }
                else if (snewcategory == "CONC")
                {
                    if (b_data)
                    {
                        dbval_object = new cConceptText(conn);
                    }
                    s_tablename = "t260vedlkonsepter";
                    s_code_field = "paramnr";
                    s_name_field = "";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "objectid";
                    if (jtnode != null && dbval_object != null)
                        dbval_object.ObjectVariant = jtnode.ObjectCatType;
                }
                else if (snewcategory == "TRJS")
                {
                    if (b_data)
                    {
                        dbval_object = new cJSConditionReading(conn);
                    }
                    s_tablename = "t246js_tilstander";
                    s_code_field = "";
                    s_name_field = "";
                    s_objid_field = "tilst_objectid";
                    s_parentobjid_field = "tilst_objectid";
                    if (jtnode != null && dbval_object != null)
                        dbval_object.ObjectVariant = jtnode.ObjectCatType;
                }
                else if (snewcategory == "JP")
                {
                    if (b_data)
                    {
                        dbval_object = new cJobPlan(conn);
                    }
                    s_tablename = "t100jobbplan";
                }
                else if (snewcategory == "B" || snewcategory == "P" || snewcategory == "BRUKERE")
                {
                    if (b_data)
                    {
                        dbval_object = new cUser(conn);
                    }
                    s_tablename = "t11bruker";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "MDSKJEMA")
                {
                    if (b_data)
                    {
                        dbval_object = new cMDSchema(conn);
                    }
                    s_tablename = "t253skjema";
                    s_objid_field = "skjemaid";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "MDGRAPHIC")
                {
                    if (b_data)
                    {
                        dbval_object = new cMDGraphics(conn);
                    }
                    s_tablename = "t253skjema";
                    s_objid_field = "skjemaid";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "MDCHART")
                {
                    if (b_data)
                    {
                        dbval_object = new cMDCharts(conn);
                    }
                    s_tablename = "t256kurve_maler";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "LEALEASE") // Leiekontrakt (FDVSQL's): a new one is made on the node's rental object
                {
                    if (b_data)
                    {
                        // The FDVSQL object reaches dbval_object through the implicit conversion
                        // at the end of this class.
                        dbval_object = new FDVSQL.Objektklasser.LeieKontrakt(jtnode, s_event) { ObjectTableName = "lealease" };
                    }
                    s_tablename = "lealease";
                    s_objid_field = "lealease_id";
                    s_name_field = "description";
                    s_code_field = "lease_ident";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "LEV")
                {
                    if (b_data)
                    {
                        dbval_object = new FDVSQL.cSupplier(conn);
                    }
                    s_tablename = "t33leverandor";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "PROSJ")
                {
                    if (b_data)
                    {
                        dbval_object = new FDVSQL.cProject(conn);
                    }
                    s_tablename = "t112dok_prosjekt";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "PERS")
                {
                    if (b_data)
                    {
                        dbval_object = new cPersonDetail(conn);
                    }
                    s_tablename = "t146person";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "TOOL")
                {
                    if (b_data)
                    {
                        dbval_object = new cTool(conn);
                    }
                    s_tablename = "t51spesial_verktoy";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "KVSKJ")
                {
                    if (b_data)
                    {
                        dbval_object = new cKvittSkjema(conn);
                    }
                    s_tablename = "kvittskjema";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "LAGER")
                {
                    if (b_data)
                    {
                        dbval_object = new cStore(conn);
                    }
                    s_tablename = "t90lager";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "RESDEL")
                {
                    if (b_data)
                    {
                        dbval_object = new cArticle(conn);
                    }
                    s_tablename = "t45reserve_del";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "ANMODN" || snewcategory == "BESTORDER")
                {
                    if (b_data)
                    {
                        dbval_object = new cOrder(conn);
                    }
                    s_tablename = "t09bestilling";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "BEHOV")
                {
                    if (b_data)
                    {
                        dbval_object = new cRequirement(conn);
                    }
                    s_tablename = "t09behovsmelding";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "ANALYSE" || snewcategory == "GROV")
                {
                    if (b_data)
                    {
                        dbval_object = new cAnalysis(conn);
                    }
                    s_tablename = "t163rcm_analyse";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "BESLUTNTRE")
                {
                    if (b_data)
                    {
                        dbval_object = new cAnalysisGraphics(conn);
                    }
                    s_tablename = "t233analysekategori";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "RESSURS")
                {
                    if (b_data)
                    {
                        dbval_object = new cResource(conn);
                    }
                    s_tablename = "t135ressurser";
                    s_parentobjid_field = "";
                }
                else if (snewcategory == "JSRESSURS")
                {
                    if (b_data)
                    {
                        dbval_object = new cJSResource(conn);
                    }
                    s_tablename = "t186ant_js_ressurser";
                    s_parentobjid_field = "";
                }

                else if (snewcategory != null && snewcategory.Length > 4 && snewcategory.Substring(0, 5) == "KODE_")
                {
                    // Code tables go to FDVSQL.cCodes. This branch does not set s_tablename.
                    if (b_data)
                    {
                        dbval_object = new FDVSQL.cCodes(conn, snewcategory);
                    }
                }
                else if (snewcategory != null && snewcategory.StartsWith("ISYKODE_"))
                {
                    if (b_data)
                    {
                        dbval_object = new cISYObject(conn, snewcategory, jtnode);
                        s_tablename = dbval_object.ObjectTableName;
                    }
                }
                else
                {
                    // Any other category with data gets a cISYObject, which supplies its own table
                    // name. Without data the table is objekter.
                    if (b_data)
                    {
                        dbval_object = new cISYObject(conn, snewcategory, jtnode);
                        s_tablename = dbval_object.ObjectTableName;
                    }
                    else
                    {
                        s_tablename = "objekter";
                    }
                }
            }

            // With no handler, or one that reports ValidObject false, a plain cObject over
            // objekter takes its place when data is requested. With b_data false and no valid
            // object passed in, this block also runs, so s_tablename ends up objekter whatever the
            // branch above set.
            if (dbval_object == null || (dbval_object != null && !dbval_object.ValidObject))
            {
                if (b_data)
                    dbval_object = new cObject(conn, snewcategory, ilevel);
                s_tablename = "objekter";
            }
		}

		public static string GetObjectTable(cDBConn conn, string s_objid, string s_cat)
		{
			DataRow dr = null;
			// Returns only the tag of the table holding the id, without a row.
			return GetObjectData(conn, s_objid, ref dr, false, null, s_cat);
		}

		public static string GetObjectTable(cDBConn conn, string s_objid)
		{
			DataRow dr = null;
			return GetObjectData(conn, s_objid, ref dr, false, null);
		}
		
		public static string GetObjectData(cDBConn conn, string s_objid, ref DataRow dr, bool b_returndatarow)
		{
			return GetObjectData(conn, s_objid, ref dr, b_returndatarow, null);
		}

		public static string GetObjectData(cDBConn conn, string s_objid, ref DataRow dr, bool b_returndatarow, string s_intable)
		{
			return GetObjectData(conn, s_objid, ref dr, b_returndatarow, s_intable, null);
		}

		public static string GetObjectData(cDBConn conn, string s_objid, ref DataRow dr, bool b_returndatarow, string s_intable, string s_cattype)
		{
			// An empty id returns "notfound" without querying.
			if (s_objid.Length > 0)
			{
				cNodeType jtnode = new cNodeType();
				jtnode.NodeCode = s_objid;
				return GetObjectData(conn, jtnode, ref dr, b_returndatarow, s_intable, s_cattype);
			}
			else
				return "notfound";
		}

		public static string GetObjectData(cDBConn conn, cNodeType jtnode, ref DataRow dr, bool b_returndatarow, string s_intable, string s_cattype)
		{
			// Finds where an id lives and returns a tag for it: a table name, "utstyr_" plus a
			// category, "extobj", "jtrotnoder_" plus category and type, or "null"/"Null" when
			// nothing matched. With b_returndatarow the found row is returned in dr. Each lookup
			// runs only if nothing has matched yet and the category fits; a null category lets
			// every lookup run in turn.
			string sreturn = "OK";
			string s_objid = jtnode.NodeCode;
			string sobjid = jtnode.NodeCode;
			string s_retobj = "";

			string s_selectsql = "";
			string s_cat = s_cattype;
			bool brcmobjekt = false;
            if (s_cat != null && s_cat.Length == 0)
                s_cat = null;
			string s_objcat = s_cattype;

			try
			{
				int n_objid = 0;
				try
				{
					// Ids that do not convert count as 0 and are treated as codes. Only the
					// code-keyed lookups (RESDEL, TOOL, ANMODN/BESTORDER) and proland run for
					// them.
					n_objid = JTLib.cFunctions.ObjectIdToInt(sobjid);
				}
				catch // if not a number it can be a process number...
				{ n_objid = 0 ;}

				if (n_objid == 0)
					brcmobjekt = true;
				// A numeric id is replaced by the integer's decimal text, which the numeric
				// lookups below use. RESDEL is always treated as code-keyed.
				if (!brcmobjekt && ( s_cat != "RESDEL"))
					sobjid = n_objid.ToString();
                else if (s_cat == "RESDEL")
                {
                    brcmobjekt = true;
                }
                else if (s_cat == "RESDEL")
                {
                    brcmobjekt = true;
                }
                else if (s_cat == "UTEANL")
                {
                    brcmobjekt = true;
                }

				DataSet ds_object = new DataSet();
				bool b_retdat = false;
				bool b_skiporiginaltable = false;

				// These categories have their own lookup below. The flag keeps them away from the
				// objektklassedefinisjon query for a passed category.
				if (s_intable != null && s_intable.ToLower() == "t100jobbplan")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "U")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "O")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "U" || s_cat == "R" || s_cat == "EIENDOM" || s_cat == "K" || s_cat == "BOK" || s_cat == "ADM" || s_cat == "DP")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "J")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "C")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "JS" || s_cat == "M_A")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "F" || s_cat == "A")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "T")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "BILAG" || s_cat == "KOST" || s_cat == "KOSTNAD" || s_cat == "KONTELEM")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "D" || s_cat == "I" || s_cat == "DOKMAL")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "PROSJ")
				{
					b_skiporiginaltable = true;
				}
				else if (s_cat == "ANALYSE")
				{
					b_skiporiginaltable = true;
				}
                else if (s_cat == "RESDEL")
                {
                    b_skiporiginaltable = true;
                }
                else if (s_cat == "TOOL")
                {
                    b_skiporiginaltable = true;
                }
                else if (s_cat == "ANMODN" || s_cat == "BESTORDER")
                {
                    b_skiporiginaltable = true;
                }
                else if (s_cat == "UTEANL")
                {
                    b_skiporiginaltable = true;
                }

				if (!b_skiporiginaltable && (!b_retdat && s_cat != null && s_cat.Length > 0) || (jtnode != null && !b_retdat && jtnode.ObjectCategory != null && jtnode.ObjectCategory.Length > 0))
				{
					if (s_cat == null || s_cat.Length == 0)
						s_cat = jtnode.ObjectCategory;
				    // Reads the configured select for the category from the main-table row of
				    // objektklassedefinisjon, fills in parameters and the id, and runs it.
				    string SQL = "select select_kommando, ds_tabellnavn from objektklassedefinisjon where kategori = '" + s_cat + "' and child_kategori = '" + s_cat + "' and hovedtabell = 'J'";
					DataSet ds_objektklassedefinisjon = new DataSet();
					sreturn = conn.GetDataSet(ref ds_objektklassedefinisjon, "objektklassedefinisjon", SQL);
					if(ds_objektklassedefinisjon.Tables[0] != null && ds_objektklassedefinisjon.Tables[0].Rows.Count > 0 && ds_objektklassedefinisjon.Tables[0].Rows[0]["select_kommando"].ToString().Length > 0) 
					{    
						string s_tblname = ds_objektklassedefinisjon.Tables[0].Rows[0]["ds_tabellnavn"].ToString(); 
						s_selectsql = ds_objektklassedefinisjon.Tables[0].Rows[0]["select_kommando"].ToString();
                        s_selectsql = cJTGetDataLists.ReplaceSQLText(conn, s_selectsql, s_objid, null, s_cat, null);
                        // A composite key "A->B->C" fills p_pkfield1_p with A, p_pkfield2_p with B
                        // and, after the loop, p_pkfield3_p with C. A key that starts with "->" is
                        // not split.
                        int spos = s_objid.IndexOf("->");
                        if (spos > 0)
                        {
                            bool bend = false;
                            string sobj = s_objid;
                            int pkid = 1;
                            while (!bend)
                            {
                                string sobj1 = sobj.Substring(0, spos);
                                if (sobj.Length > spos + 2)
                                    sobj = sobj.Substring(spos + 2);
                                else
                                    bend = true;
                                s_selectsql = s_selectsql.Replace("p_pkfield" + pkid.ToString() + "_p", sobj1);
                                spos = sobj.IndexOf("->");
                                if (spos < 1)
                                    bend = true;
                                pkid++;
                            }
                            if (sobj.Length > 0)
                                s_selectsql = s_selectsql.Replace("p_pkfield" + (pkid).ToString() + "_p", sobj);
                        }

						// {objectid} gets the full id text, composite keys included.
						s_selectsql = s_selectsql.Replace("{objectid}", s_objid);
						conn.GetDataSet(ref ds_object, s_tblname, s_selectsql);

						if (sreturn != "OK")
							throw new cDBException(sreturn);
						
						if (ds_object.Tables[s_tblname] != null && ds_object.Tables[s_tblname].Rows.Count > 0)
						{
							s_retobj = s_tblname;
							if (b_returndatarow)
								dr = ds_object.Tables[s_tblname].Rows[0];

							b_retdat = true;
						}
					}
				}
				// Job plan rows come from cJobPlanRow for estimated jobs and from cJobPlan
				// otherwise. Either way no other lookup runs after this.
				if (s_intable != null && s_intable.ToLower() == "t100jobbplan")
				{
                    if (jtnode.NodeType == "ESTIMATEDJOB")
                    {
                        cJobPlanRow jtjprow = new cJobPlanRow(conn);
                        dr = jtjprow.GetDataForJobSpes(sobjid, jtnode.JSCounter); 
                        if (dr == null)
                            s_retobj = "null";
                    }
                    else
                    {
                        cJobPlan jtjp = new cJobPlan(conn, ref ds_object);
                        jtjp.GetObjectJobPlanData(sobjid);
                        ds_object = jtjp.DSObject;
                        if (ds_object.Tables["t100jobbplan"].Rows.Count > 0)
                        {
                            s_retobj = "t100jobbplan";
                            if (b_returndatarow)
                                dr = ds_object.Tables["t100jobbplan"].Rows[0];
                        }
                        else
                        {
                            s_retobj = "null";
                        }
                    }
					b_retdat = true;
				}
				// objekter is searched only for a null category, O, or categories starting with
				// ROSO or RCMO.
				if (!b_retdat && !brcmobjekt && (s_cat == null || s_cat == "O" || s_cat.StartsWith("ROSO") || s_cat.StartsWith("RCMO")))
				{
					if (b_returndatarow)
						s_selectsql = ObjectSQL(sobjid);
					else
						s_selectsql = "select objectid from objekter where objectid = " + sobjid;
					conn.GetDataSet(ref ds_object, "objekter", s_selectsql);
					if (sreturn != "OK")
						throw new cDBException(sreturn);

					if (ds_object.Tables["objekter"] != null && ds_object.Tables["objekter"].Rows.Count > 0)
					{
						s_retobj = "objekter";
						if (b_returndatarow)
							dr = ds_object.Tables["objekter"].Rows[0];
						b_retdat = true;
					}
				}

				if (!b_retdat && !brcmobjekt && (s_cat == null || s_cat == "U" || s_cat == "R" || s_cat == "EIENDOM"
					|| s_cat == "K" || s_cat == "BOK" || s_cat == "ADM" || s_cat == "DP"))
				{
					if (b_returndatarow)
						s_selectsql = cEquipment.EquipmentSelect + " where objid = " + sobjid;
					else
						s_selectsql = "select objid, kategori from utstyr where objid = " + sobjid;
					conn.GetDataSet(ref ds_object, "utstyr", s_selectsql);

					if (sreturn != "OK")
						throw new cDBException(sreturn);
					
					if (ds_object.Tables["utstyr"] != null && ds_object.Tables["utstyr"].Rows.Count > 0)
					{
						s_retobj = "utstyr";
						// Equipment of any category other than U is tagged utstyr_ plus that
						// category.
						if(ds_object.Tables["utstyr"].Rows[0]["kategori"].ToString() != "U")
							s_retobj = "utstyr_" + ds_object.Tables["utstyr"].Rows[0]["kategori"].ToString();
						if (b_returndatarow)
							dr = ds_object.Tables["utstyr"].Rows[0];
						b_retdat = true;
					}
					else
					{
						s_retobj = "utstyr";
						// An id missing from utstyr is tried against external equipment; a row
						// found there tags the result extobj.
						cExternalData.GetExternalEquipment(ref dr, sobjid);
						if (dr != null)
						{
							b_retdat = true;
							s_retobj = "extobj";
						}
					}
				}
				// Root nodes are checked only when no category was given and the id is a
				// non-negative number.
				if (!b_retdat && s_cat == null)
				{
					if (n_objid >= 0 && !brcmobjekt)
					{
						conn.GetDataSet(ref ds_object,"jtrotnoder", "select rotnodekategori, rotnodetype from jtrotnoder where rotnodekode = " + sobjid);
						if (sreturn != "OK")
							throw new cDBException(sreturn);
						if (ds_object.Tables["jtrotnoder"] != null && ds_object.Tables["jtrotnoder"].Rows.Count > 0)
						{
							s_retobj = "jtrotnoder_" + ds_object.Tables["jtrotnoder"].Rows[0][0].ToString() + "_" + ds_object.Tables["jtrotnoder"].Rows[0][1].ToString();
							b_retdat = true;
						}
						else
							s_retobj = "null";
					}
				}

				if (!b_retdat && !brcmobjekt && (s_cat == null || s_cat == "J"))
				{
					if (b_returndatarow)
						s_selectsql = cJob.JobSelect + " where objectid = " + sobjid;
					else
						s_selectsql = "select objectid from t24jobb_historikk where objectid = " + sobjid;
					conn.GetDataSet(ref ds_object, "t24jobb_historikk", s_selectsql);
					if(sreturn != "OK")
						throw new cDBException(sreturn);

					if (ds_object.Tables["t24jobb_historikk"] != null && ds_object.Tables["t24jobb_historikk"].Rows.Count > 0)
					{
						s_retobj = "t24jobb_historikk";
						if (b_returndatarow)
						{
							// A job with an empty category is given J in the returned row.
							if (ds_object.Tables["t24jobb_historikk"].Rows[0]["kategori"].ToString().Length == 0)
							{
								ds_object.Tables["t24jobb_historikk"].Rows[0]["kategori"] = "J";
								ds_object.Tables["t24jobb_historikk"].Rows[0].EndEdit();
							}
							dr = ds_object.Tables["t24jobb_historikk"].Rows[0];
						}
						b_retdat = true;
					}
				}

				if (!b_retdat && !brcmobjekt && (s_cat == null || s_cat == "C"))
				{
					if (b_returndatarow)
						s_selectsql = cIndividual.IndividSelect + " where objectid = " + sobjid;
					else
						s_selectsql = "select objectid from t243individ where objectid = " + sobjid;
					conn.GetDataSet(ref ds_object, "t243individ", s_selectsql);
					if(sreturn != "OK")
						throw new cDBException(sreturn);

					if (ds_object.Tables["t243individ"] != null && ds_object.Tables["t243individ"].Rows.Count > 0)
					{
						s_retobj = "t243individ";
						if (b_returndatarow)
							dr = ds_object.Tables["t243individ"].Rows[0];
						b_retdat = true;
					}
				}
				if (!b_retdat && !brcmobjekt && (s_cat == null || s_cat == "JS" || s_cat == "M_A"))
				{
					if (b_returndatarow)
						s_selectsql = cJobSpes.JobSpesSelect + " where objectid = " + sobjid;
					else
						s_selectsql = "select objectid from t29jobb_spesifikasjon where objectid = " + sobjid;
					conn.GetDataSet(ref ds_object, "t29jobb_spesifikasjon", s_selectsql);

					if (sreturn != "OK")
						throw new cDBException(sreturn);

					if (ds_object.Tables["t29jobb_spesifikasjon"] != null && ds_object.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
					{
						s_retobj = "t29jobb_spesifikasjon";
						if (b_returndatarow)
							dr = ds_object.Tables["t29jobb_spesifikasjon"].Rows[0];
						b_retdat = true;
					}
				}
				if (!b_retdat && !brcmobjekt && (s_cat == null || s_cat == "F" || s_cat == "A"))
				{
					if (b_returndatarow)
						s_selectsql = cDefect.DefectSelect + " where objectid = " + sobjid;
					else
						s_selectsql = "select objectid from t119feil where objectid = " + sobjid;
					conn.GetDataSet(ref ds_object, "t119feil", s_selectsql);

					if (sreturn != "OK")
						throw new cDBException(sreturn);
					
					if (ds_object.Tables["t119feil"] != null && ds_object.Tables["t119feil"].Rows.Count > 0)
					{
						s_retobj = "t119feil";
						if (b_returndatarow)
							dr = ds_object.Tables["t119feil"].Rows[0];
						b_retdat = true;
					}
				}
				if (!b_retdat && !brcmobjekt && (s_cat == null || s_cat == "T"))
				{
					string s_tablename = "t160tilstander";
					if (b_returndatarow)
						s_selectsql = cRelTables.Select_t160tilstander + " where objectid = " + sobjid;
					else
						s_selectsql = "select objectid from t160tilstander where objectid = " + sobjid;
					conn.GetDataSet(ref ds_object, s_tablename, s_selectsql);

					if (sreturn != "OK")
						throw new cDBException(sreturn);

					if (ds_object.Tables[s_tablename] != null && ds_object.Tables[s_tablename].Rows.Count > 0)
					{
						s_retobj = s_tablename;
						if (b_returndatarow)
							dr = ds_object.Tables[s_tablename].Rows[0];
						b_retdat = true;
					}
				}
				if (!b_retdat && !brcmobjekt && (s_cat == null || s_cat == "BILAG" || s_cat == "KOST" || s_cat == "KOSTNAD" || s_cat == "KONTELEM"))
				{
					if (b_returndatarow)
						s_selectsql = cInvoice.InvoiceSelect + " where objectid = " + sobjid;
					else
						s_selectsql = "select objectid from t155konteringsbilag where objectid = " + sobjid;
					conn.GetDataSet(ref ds_object, "t155konteringsbilag", s_selectsql);

					if (sreturn != "OK")
						throw new cDBException(sreturn);

					if (ds_object.Tables["t155konteringsbilag"] != null && ds_object.Tables["t155konteringsbilag"].Rows.Count > 0)
					{
						s_retobj = "t155konteringsbilag";
						if (b_returndatarow)
							dr = ds_object.Tables["t155konteringsbilag"].Rows[0];
						b_retdat = true;
					}
				}
				if (!b_retdat && !brcmobjekt && (s_cat == null || s_cat == "D" || s_cat == "I" || s_cat == "DOKMAL"))
				{
					if (b_returndatarow)
						s_selectsql = cDocument.DocSelectText + " and objectid = " + sobjid;
					else
						s_selectsql = "select objectid from t110dok_dokument where objectid = " + sobjid;
					conn.GetDataSet(ref ds_object, "t110dok_dokument", s_selectsql);

					if (sreturn != "OK")
						throw new cDBException(sreturn);

					if (ds_object.Tables["t110dok_dokument"] != null && ds_object.Tables["t110dok_dokument"].Rows.Count > 0)
					{
						s_retobj = "t110dok_dokument";
						if (b_returndatarow)
							dr = ds_object.Tables["t110dok_dokument"].Rows[0];
						b_retdat = true;
					}
				}
				if (!b_retdat && !brcmobjekt && (s_cat == null || s_cat == "PROSJ"))
				{
					if (b_returndatarow)
						s_selectsql = FDVSQL.cProject.Sel_t112dok_prosjekt + " where objectid = " + sobjid;
					else
						s_selectsql = "select objectid from t112dok_prosjekt where objectid = " + sobjid;
					conn.GetDataSet(ref ds_object, "t112dok_prosjekt", s_selectsql);

					if (sreturn != "OK")
						throw new cDBException(sreturn);

					if (ds_object.Tables["t112dok_prosjekt"] != null && ds_object.Tables["t112dok_prosjekt"].Rows.Count > 0)
					{
						s_retobj = "t112dok_prosjekt";
						if (b_returndatarow)
							dr = ds_object.Tables["t112dok_prosjekt"].Rows[0];
						b_retdat = true;
					}
				}
                if (!b_retdat && !brcmobjekt && (s_cat == null || s_cat == "ANALYSE"))
                {
                    if (b_returndatarow)
                        s_selectsql = cAnalysis.Select_t163rcm_analyse + " where analyse_id = " + sobjid;
                    else
                        s_selectsql = "select analyse_id from t163rcm_analyse where analyse_id = " + sobjid;
                    conn.GetDataSet(ref ds_object, "t163rcm_analyse", s_selectsql);

                    if (sreturn != "OK")
                        throw new cDBException(sreturn);

                    if (ds_object.Tables["t163rcm_analyse"] != null && ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        s_retobj = "t163rcm_analyse";
                        if (b_returndatarow)
                            dr = ds_object.Tables["t163rcm_analyse"].Rows[0];
                        b_retdat = true;
                    }
                }
                // These lookups run only for code-keyed ids and match the code as a quoted string.
                if (!b_retdat && brcmobjekt && (s_cat == null || s_cat == "RESDEL"))
                {
                    if (b_returndatarow)
                        s_selectsql = cRelTables.Select_t45reserve_del + " where resdel_k = '" + sobjid + "'";
                    else
                        s_selectsql = "select resdel_k from t45reserve_del where resdel_k = '" + sobjid + "'";
                    conn.GetDataSet(ref ds_object, "t45reserve_del", s_selectsql);

                    if (sreturn != "OK")
                        throw new cDBException(sreturn);

                    if (ds_object.Tables["t45reserve_del"] != null && ds_object.Tables["t45reserve_del"].Rows.Count > 0)
                    {
                        s_retobj = "t45reserve_del";
                        if (b_returndatarow)
                            dr = ds_object.Tables["t45reserve_del"].Rows[0];
                        b_retdat = true;
                    }
                }
                if (!b_retdat && brcmobjekt && (s_cat == null || s_cat == "TOOL"))
                {
                    if (b_returndatarow)
                        s_selectsql = cRelTables.Select_t51spesial_verktoy + " where sverk_k = '" + sobjid + "'";
                    else
                        s_selectsql = "select sverk_k from t51spesial_verktoy where sverk_k = '" + sobjid + "'";
                    conn.GetDataSet(ref ds_object, "t51spesial_verktoy", s_selectsql);

                    if (sreturn != "OK")
                        throw new cDBException(sreturn);

                    if (ds_object.Tables["t51spesial_verktoy"] != null && ds_object.Tables["t51spesial_verktoy"].Rows.Count > 0)
                    {
                        s_retobj = "t51spesial_verktoy";
                        if (b_returndatarow)
                            dr = ds_object.Tables["t51spesial_verktoy"].Rows[0];
                        b_retdat = true;
                    }
                }
                if (!b_retdat && brcmobjekt && (s_cat == null || s_cat == "ANMODN" || s_cat == "BESTORDER"))
                {
                    if (b_returndatarow)
                        s_selectsql = cRelTables.Select_t09bestilling + " where bestref_k = '" + sobjid + "'";
                    else
                        s_selectsql = "select bestref_k from t09bestilling where bestref_k = '" + sobjid + "'";
                    conn.GetDataSet(ref ds_object, "t09bestilling", s_selectsql);

                    if (sreturn != "OK")
                        throw new cDBException(sreturn);

                    if (ds_object.Tables["t09bestilling"] != null && ds_object.Tables["t09bestilling"].Rows.Count > 0)
                    {
                        s_retobj = "t09bestilling";
                        if (b_returndatarow)
                            dr = ds_object.Tables["t09bestilling"].Rows[0];
                        b_retdat = true;
                    }
                }
                // proland is checked with the original id text, numeric or not.
                if (!b_retdat && (s_cat == null || s_cat == "UTEANL"))
                {
                    if (b_returndatarow)
                        s_selectsql = "select * from proland where proland_code = '" + s_objid + "'";
                    else
                        s_selectsql = "select proland_code from proland where proland_code = '" + s_objid + "'";
                    conn.GetDataSet(ref ds_object, "proland", s_selectsql);

                    if (sreturn != "OK")
                        throw new cDBException(sreturn);

                    if (ds_object.Tables["proland"] != null && ds_object.Tables["proland"].Rows.Count > 0)
                    {
                        s_retobj = "proland";
                        if (b_returndatarow)
                            dr = ds_object.Tables["proland"].Rows[0];
                        b_retdat = true;
                    }
                }
				if (!b_retdat)
				{
					s_retobj = "Null";
				}

			}
			catch (cDBException jte1)
			{
				cUserMessage.ShowMessage(jte1.JTMessage);
			}
			catch (System.Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
			return s_retobj;
		}
		public static string CheckCodeExists(cDBConn conn, string s_cat, string s_code)
		{
			// Returns "kode - navn" for the first objekter row with the given category and code,
			// or "NotFound". For the four RCM code categories it then looks in the matching code
			// table, using the current language's description. Errors also give "NotFound".
			string sreturn = "OK";
			string codedef = "NotFound";

			try
			{
				DataSet ds = new DataSet();
                // Single quotes are doubled so the values fit in the quoted literals.
                string scode = s_code == null ? "" : s_code.Replace("'", "''");
                string scat = s_cat == null ? "" : s_cat.Replace("'", "''");
                sreturn = conn.GetDataSet(ref ds, "objekter", "select kode || ' - ' || navn from objekter where kategori = '" + scat + "' and kode = '" + scode + "'");
				if (sreturn != "OK")
					throw new cDBException(sreturn);

				if (ds.Tables[0].Rows.Count > 0)
				{
					codedef = ds.Tables[0].Rows[0][0].ToString();
				}
				else
				{
					if (s_cat == "RCMFUNK")
					{
                        sreturn = conn.GetDataSet(ref ds, "t169funksjoner", "select kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t169funksjoner where kode = '" + scode + "'");
						if (sreturn != "OK")
							throw new cDBException(sreturn);

						if (ds.Tables["t169funksjoner"].Rows.Count > 0)
						{
							codedef = ds.Tables["t169funksjoner"].Rows[0][0].ToString();
						}
					}
					else if (s_cat == "RCMFUFEIL")
					{
						sreturn = conn.GetDataSet(ref ds, "t170funksjonsfeil", "select kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t170funksjonsfeil where kode = '" + scode + "'");
						if (sreturn != "OK")
							throw new cDBException(sreturn);

						if (ds.Tables["t170funksjonsfeil"].Rows.Count > 0)
						{
							codedef = ds.Tables["t170funksjonsfeil"].Rows[0][0].ToString();
						}
					}
					else if (s_cat == "RCMFMOD")
					{
						sreturn = conn.GetDataSet(ref ds, "t116feilmode", "select kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t116feilmode where kode = '" + scode + "'");
						if (sreturn != "OK")
							throw new cDBException(sreturn);

						if (ds.Tables["t116feilmode"].Rows.Count > 0)
						{
							codedef = ds.Tables["t116feilmode"].Rows[0][0].ToString();
						}
					}
					else if (s_cat == "RCMFAAR")
					{
						sreturn = conn.GetDataSet(ref ds, "t117feilaarsak", "select kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t117feilaarsak where kode = '" + scode + "'");
						if (sreturn != "OK")
							throw new cDBException(sreturn);

						if (ds.Tables["t117feilaarsak"].Rows.Count > 0)
						{
							codedef = ds.Tables["t117feilaarsak"].Rows[0][0].ToString();
						}
					}
				}
			}
			catch (cDBException jte1)
			{
				sreturn = jte1.JTMessage;
			}
			catch (System.Exception e)
			{
				cUserMessage.ExceptionHandling(e);
			}
			finally { }

			return codedef;
		}

		public static string GetObjectName(cDBConn conn, string s_obj)
		{
			// Gives a display name for an id by where it was found. Equipment and individuals get
			// their equipment name, and jobs get their equipment name, " - " and the job name. Any
			// other table, or any error, gives "".
			string sobjname = "";
			try
			{
				DataRow dr = null;
				string s_dt = cObject.GetObjectData(conn, s_obj, ref dr, true, "");
				switch(s_dt)
				{
					case "utstyr":
						sobjname = cCommonSQL.EquipmentName(conn, s_obj, false);
						break;
                    case "t24jobb_historikk":
                        sobjname = cCommonSQL.EquipmentName(conn, JTLib.cFunctions.ObjectIdToString(dr["objid"]), false) + " - " + dr["navn"].ToString();
                        break;
					case "t243individ":
						sobjname = cCommonSQL.EquipmentName(conn, s_obj, false);
						break;
				}

			}
			catch
			{}
			return sobjname;
		}


		public static void GetRCMParentCodes(cDBConn formactiveconn, cNodeType jtnode, ref string s_newfunk, ref string s_newfunkfeil, ref string s_newfeilmode, ref string s_newfeilaarsak, ref string s_newparent)
		{
			// Walks up the objekter parent chain from an RCM node and fills the code slots above
			// it. The node's own LevelCode goes into its own slot, and each ancestor's kode fills
			// the next slot up. The id of an RCMOBJ ancestor with a negative id becomes
			// s_newparent. Slots that are not reached keep their caller values.
			if (jtnode.ObjectCategory == "RCMOBJ")
			{
                s_newparent = jtnode.NodeCode;
			}
			else if (jtnode.ObjectCategory == "RCMFUNK")
			{
				if (jtnode.LevelCode != null && jtnode.LevelCode.Length > 0)
				{
					s_newfunk = jtnode.LevelCode;
					// Each level is a new cObject loaded by id, so every step up costs one query.
					cObject jtp = new cObject(formactiveconn, jtnode.ParentNodeCode);
					if (jtp.ObjectFound)
					{
						if (jtp.ObjectCategory == "RCMOBJ" && JTLib.cFunctions.ObjectIdToInt(jtp.ObjectID) < 0)
						{
							s_newparent = jtp.ObjectID;
						}
					}
				}
			}
			else if (jtnode.ObjectCategory == "RCMFUFEIL")
			{
				if (jtnode.LevelCode != null && jtnode.LevelCode.Length > 0)
				{
					s_newfunkfeil = jtnode.LevelCode;
					cObject jtp = new cObject(formactiveconn, jtnode.ParentNodeCode);
					if (jtp.ObjectFound)
					{
						s_newfunk = jtp.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
						cObject jtp2 = new cObject(formactiveconn, jtp.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
						if (jtp2.ObjectFound)
						{
							if (jtp2.ObjectCategory == "RCMOBJ" && JTLib.cFunctions.ObjectIdToInt(jtp2.ObjectID) < 0)
							{
								s_newparent = jtp2.ObjectID;
							}
						}
					}
				}
			}
			else if (jtnode.ObjectCategory == "RCMFMOD")
			{
				if (jtnode.LevelCode != null && jtnode.LevelCode.Length > 0)
				{
					s_newfeilmode = jtnode.LevelCode;
					// Example: an RCMFMOD node fills s_newfeilmode from itself, s_newfunkfeil from
					// its parent, s_newfunk from its grandparent, and s_newparent from its
					// great-grandparent when that one is RCMOBJ with a negative id.
					cObject jtp = new cObject(formactiveconn, jtnode.ParentNodeCode);
					if (jtp.ObjectFound)
					{
						s_newfunkfeil = jtp.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
						cObject jtp2 = new cObject(formactiveconn, jtp.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
						if (jtp2.ObjectFound)
						{
							s_newfunk = jtp2.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
							cObject jtp3 = new cObject(formactiveconn, jtp2.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
							if (jtp3.ObjectFound)
							{
								if (jtp3.ObjectCategory == "RCMOBJ" && JTLib.cFunctions.ObjectIdToInt(jtp3.ObjectID) < 0)
								{
									s_newparent = jtp3.ObjectID;
								}
							}
						}
					}
				}
			}
			else if (jtnode.ObjectCategory == "RCMFAAR")
			{
				if (jtnode.LevelCode != null && jtnode.LevelCode.Length > 0)
				{
					s_newfeilaarsak = jtnode.LevelCode;
					cObject jtp = new cObject(formactiveconn, jtnode.ParentNodeCode);
					if (jtp.ObjectFound)
					{
						s_newfeilmode = jtp.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
						cObject jtp2 = new cObject(formactiveconn, jtp.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
						if (jtp2.ObjectFound)
						{
							s_newfunkfeil = jtp2.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
							cObject jtp3 = new cObject(formactiveconn, jtp2.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
							if (jtp3.ObjectFound)
							{
								s_newfunk = jtp3.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
								cObject jtp4 = new cObject(formactiveconn, jtp3.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
								if (jtp4.ObjectFound)
								{
									if (jtp4.ObjectCategory == "RCMOBJ" && JTLib.cFunctions.ObjectIdToInt(jtp4.ObjectID) < 0)
									{
										s_newparent = jtp4.ObjectID;
									}
									else
									{
										// For RCMFAAR nodes whose top ancestor does not qualify,
										// the id of the object holding s_newfunk becomes the
										// parent.
										s_newparent = jtp3.DSObject.Tables["objekter"].Rows[0]["objectid"].ToString();
									}
								}
							}
						}
					}
				}
			}
		}
        public struct PanQuery
        {
            /// <summary>
            /// One search field from a query list. fieldvalue is the search value. whereno is a
            /// template with p_value_p for fields of type "sql". validatetype and validatesql go to
            /// BuildCondition, and validatesql is also the subquery for KODE_BESKR with p_oper_p
            /// and p_value_p. smodule and from are not read in this class.
            /// </summary>
            public string tablename;
            public string fieldname;
            public string fieldtype;
            public string fieldtext;
            public string fieldvalue;
            //next used in objectSearch when combobox value is used for search 
            public string fielddisplayvalue;
            public string whereno;
            public string validatetype;
            public string validatesql;
            public string smodule;
            public string from;
        }
		public static string BuildAdvancedSearchWhere(System.Collections.ArrayList qry_list, string s_objcat, string s_searchcat, Hashtable ht_fields)
		{
			return BuildSearchWhere(false, null, qry_list, s_objcat, s_searchcat);
		}
		public static string BuildAdvancedSearchWhere(System.Collections.ArrayList qry_list, string s_objcat, string s_searchcat, string tabprefix)
		{
			return BuildSearchWhere(false, null, qry_list, s_objcat, s_searchcat, null, tabprefix);
		}
		public static string BuildAdvancedSearchWhere(System.Collections.ArrayList qry_list, string s_objcat, string s_searchcat)
		{
			return BuildSearchWhere(false, null, qry_list, s_objcat, s_searchcat);
		}
        public static string BuildSimpleSearchWhere(string s_value, cUserQuery usr_qry, string s_searchcat, string tabprefix)
        {
            // Simple search: s_value carries the free-text terms and the user query supplies
            // fields and category.
            return BuildSearchWhere(true, s_value, usr_qry.QryList, usr_qry.ObjectCategory, s_searchcat, null, tabprefix);
        }
        public static string BuildSimpleSearchWhere(string s_value, cUserQuery usr_qry, string s_searchcat)
        {
            return BuildSearchWhere(true, s_value, usr_qry.QryList, usr_qry.ObjectCategory, s_searchcat);
        }
        public static void DecodeCommaSeparatedValues(ref ArrayList al_values, string s_value_in)
        {
            // Splits on commas. Every piece before the last comma is kept as is, empty pieces
            // included; the last piece is trimmed and added only if not empty. Example: "A, B,C"
            // gives "A", " B", "C", and "A," gives only "A".
            string svalue = s_value_in;
            int n = svalue.IndexOf(",");
            while (n > -1)
            {
                string sval = svalue.Substring(0, n);
                al_values.Add(sval);
                svalue = svalue.Substring(n + 1);
                n = svalue.IndexOf(",");
            }
            if (svalue.Length > 0 && svalue.IndexOf(",") == -1)
            {
                al_values.Add(svalue.Trim());
            }
        }
		public static string BuildSearchWhere(bool b_simple, string s_value, System.Collections.ArrayList qry_list, string scat, string s_searchcat)
		{
			return BuildSearchWhere(b_simple, s_value, qry_list, scat, s_searchcat, null);
		}
        public static string BuildSearchWhere(bool b_simple, string s_value, System.Collections.ArrayList qry_list, string scat, string s_searchcat, Hashtable ht_fields)
        {
            return BuildSearchWhere(b_simple, s_value, qry_list, scat, s_searchcat, ht_fields, "");
        }
		public static string BuildSearchWhere(bool b_simple, string s_value, System.Collections.ArrayList qry_list, string scat, string s_searchcat, Hashtable ht_fields, string in_tabprefix)
		{
            // Turns a list of PanQuery fields into one SQL where text. Values of one field are
            // joined with or. In simple mode, fields whose value still holds P_SEARCHPARAM_P form
            // an or-group that is repeated for each search term and joined with and; all other
            // conditions are joined with and. An area restriction from cStartData may be put in
            // front.
            string sqlstr_simple = "";
            string sqlstr_and = "";
            string sreturn = "";
            string s;
            string tabprefix = in_tabprefix;

            if (qry_list != null)
            {
                //Loop all search fields in usergang
                for (int i = 0; i < qry_list.Count; i++)
                {
                    PanQuery query = (PanQuery)qry_list[i]; // Decode search struct
                    string sqlstr = "";
                    // By default a simple search matches the placeholder anywhere in the field;
                    // number fields match it exactly.
                    string psearch = "%P_SEARCHPARAM_P%"; // Parameter for simple searching
                    string oper = "like";
                    string psearchval = psearch;
                    int nwhere = 1;
                    if (b_simple)
                    {
                        if (query.fieldtype.ToLower() == "number")
                        {
                            psearch = "P_SEARCHPARAM_P";
                        }
                        // A field with its own fixed value uses that value. Without the
                        // placeholder it lands in the and-group rather than the term group.
                        if (query.fieldvalue.ToLower() != "p_searchparam_p")
                        {
                            psearch = query.fieldvalue;
                        }
                        psearchval = psearch;
                    }
                    else
                    {
                        // Advanced search upper-cases the value and lets GetWhereOperator pick the
                        // operator, possibly changing psearch through the ref.
                        psearch = query.fieldvalue.ToUpper();
                        psearchval = psearch; // Used to search Field_name like value
                        oper = cFunctions.GetWhereOperator(ref psearch);
                    }
                    psearch = psearch.Replace("'", "''"); // Stands in quotes in the SQL text; psearchval goes to BuildCondition, which doubles them itself

                    // A value starting with ":" is taken as a ready SQL condition and put in
                    // parentheses.
                    if (psearchval.Length > 0 && psearchval.Substring(0, 1) == ":")
                    {
                        sqlstr = "(" + psearchval.Substring(1) + ")";
                    }
                    else
                    {
                        ArrayList al_values = new ArrayList();
                        // Checked-combo values with commas become one condition per value.
                        // Example: "A,B" gives two conditions joined with or.
                        if (query.fieldtype == "CHECKEDCOMBOBOX" && psearchval.IndexOf(",") > -1)
                        {
                            DecodeCommaSeparatedValues(ref al_values, psearchval);
                        }
                        else
                        {
                            al_values.Add(psearchval);
                        }
                        nwhere = al_values.Count;
                        for (int wherecnt = 0; wherecnt < nwhere; wherecnt++)
                        {
                            psearchval = al_values[wherecnt].ToString();
                            s = "";
                            // The equipment code is matched against k1 to k10 joined with dots. On
                            // utstyr and t100jobbplan this is direct, elsewhere through an objid
                            // subquery.
                            if (query.fieldname.ToLower() == "utstyr_kode")
                            {
                                if (query.tablename.ToLower() == "utstyr" || query.tablename.ToLower() == "t100jobbplan")
                                {
                                    s = "upper(" + tabprefix + "k1 || '.' || " + tabprefix + "k2 || '.' || " + tabprefix + "k3 || '.' || " + tabprefix + "k4 || '.' || " + tabprefix + "k5 || '.' || " +
                                        tabprefix + "k6 || '.' || " + tabprefix + "k7 || '.' || " + tabprefix + "k8 || '.' || " + tabprefix + "k9 || '.' || " + tabprefix + "k10) " +
                                        oper + " '" + psearch + "'";
                                }
                                else
                                    s = tabprefix + "objid in (select objid from utstyr where upper(k1 || '.' || k2 || '.' || k3 || '.' || k4 || '.' || k5 || '.' || k6 || '.' || k7 || '.' || k8 || '.' || k9 || '.' || k10) " + oper + " '" + psearch + "')";
                            }
                            else if (query.tablename.ToLower() != "utstyr" && (query.fieldname.ToLower() == "k1" || query.fieldname.ToLower() == "k2" || query.fieldname.ToLower() == "k3"
                                || query.fieldname.ToLower() == "k4" || query.fieldname.ToLower() == "k5" || query.fieldname.ToLower() == "k6" || query.fieldname.ToLower() == "k7"
                                || query.fieldname.ToLower() == "k8" || query.fieldname.ToLower() == "k9" || query.fieldname.ToLower() == "k10"))
                            {
                                // k1 to k10 on other tables are matched through utstyr; condition
                                // tables link by uts_objectid, others by objid.
                                if (query.tablename.ToLower() == "t160tilstander")
                                    s = tabprefix + "uts_objectid in (select objid from utstyr where " + JTLib.cFunctions.BuildCondition(query.fieldname, query.fieldtype, psearchval) + ")";
                                else
                                    s = tabprefix + "objid in (select objid from utstyr where " + JTLib.cFunctions.BuildCondition(query.fieldname, query.fieldtype, psearchval) + ")";
                            }
                            else if (query.fieldname.ToLower() == "pers_kat")
                            {
                                if (query.fieldvalue.Length > 0)
                                {
                                    // Turns a ", "-separated list into quoted SQL items. Example:
                                    // "EL, MEK" gives 'EL','MEK'.
                                    string ressurskat = "'" + query.fieldvalue.Replace("'", "''").Replace(", ", "','") + "'";
                                    if (s_searchcat == "JOBPLAN")
                                    {
                                        s = "(" + tabprefix + "objectid in (select objectid from t186ant_js_ressurser where restype = 'P' and kode in ("
                                            + ressurskat + ")) or objectid in (select objectid from t135ressurser where restype = 'P' and kode in ("
                                            + ressurskat + ")))";
                                    }
                                    else if (s_searchcat == "JOBSPEC")
                                    {
                                        s = "(" + tabprefix + "objectid in (select objectid from t186ant_js_ressurser where restype = 'P' and kode in ("
                                            + ressurskat + ")))";
                                    }
                                }
                            }
                            else if (query.fieldname.ToLower() == "docindb")
                            {
                                if (query.fieldvalue.Length > 0)
                                {
                                    // J keeps rows with a document id, N keeps rows without one,
                                    // and any other value adds a condition that is always true.
                                    if (query.fieldvalue == "J")
                                    {
                                        s = " nvl(" + tabprefix + "doc_id,0) <> 0";
                                    }
                                    else if (query.fieldvalue == "N")
                                    {
                                        s = "nvl(" + tabprefix + "doc_id,0) = 0";
                                    }
                                    else
                                    {
                                        s = " 1 = 1 ";
                                    }
                                }
                            }
                            else if (query.fieldname.ToLower() == "pers_kost" || query.fieldname.ToLower() == "art_kost" || query.fieldname.ToLower() == "div_kost")
                            {
                                if (query.fieldvalue == "J")
                                {
                                    // pers_kost, art_kost and div_kost select resource type P, R
                                    // or D. The resource tables searched depend on the search
                                    // category.
                                    string crtype = "P";
                                    if (query.fieldname.ToLower() == "art_kost")
                                        crtype = "R";
                                    else if (query.fieldname.ToLower() == "div_kost")
                                        crtype = "D";
                                    if (s_searchcat == "JOBSPEC")
                                    {
                                        s = tabprefix + "objectid in (select objectid from t186ant_js_ressurser where restype = '" + crtype + "')";
                                    }
                                    else if (s_searchcat == "JOBPLAN")
                                    {
                                        s = "(" + tabprefix + "objectid in (select objectid from t186ant_js_ressurser where restype = '" + crtype 
                                            + "') or " 
                                            + "objectid in (select objectid from t135ressurser where restype = '" + crtype + "'))";
                                    }
                                    else if (s_searchcat == "JOB")
                                    {
                                        s = tabprefix + "objectid in (select objectid from t135ressurser where restype = '" + crtype + "')";
                                    }
                                }
                            }
                            else if (query.tablename.ToLower() != "t243individ" && query.tablename.ToLower() != "t45reserve_del"
                                && query.tablename.ToLower() != "t51spesial_verktoy" && ((s_searchcat == "EQUIP" && scat == "U" && query.fieldname.ToLower() == "utstyr_k")
                                || query.fieldname.ToLower() == "fabrikat" || query.fieldname.ToLower() == "type_bet"
                                || query.fieldname.ToLower() == "serienr" || query.fieldname.ToLower() == "fabr_aar"))
                            {
                                // Individual fields such as fabrikat and serienr are matched in
                                // t243individ and linked back by funksjon_objectid.
                                if (query.tablename.ToLower() == "t160tilstander")
                                    s = tabprefix + "uts_objectid in (select funksjon_objectid from t243individ where " + JTLib.cFunctions.BuildCondition(query.fieldname, query.fieldtype, psearchval) + ")";
                                else
                                    s = tabprefix + "objid in (select funksjon_objectid from t243individ where " + JTLib.cFunctions.BuildCondition(query.fieldname, query.fieldtype, psearchval) + ")";
                            }
                            else if (query.fieldname.ToString() == "UTS_NAVN"
                                && (s_searchcat == "JOBPLAN" || s_searchcat == "JOBSPEC" || s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")
                                || s_searchcat == "JOB" || s_searchcat == "DEFECT" || s_searchcat == "NONCONF"))
                            {
                                s = tabprefix + "objid in (select objid from utstyr where " + JTLib.cFunctions.BuildCondition("navn", query.fieldtype, psearchval) + ")";
                            }
                            else if (query.fieldname.ToString() == "UTSTYR_K" && (query.tablename.ToLower() != "utstyr"
                                && query.tablename.ToLower() != "t243individ" && query.tablename.ToLower() != "t45reserve_del" && query.tablename.ToLower() != "t160tilstander"))
                            {
                                s = tabprefix + "objid in (select funksjon_objectid  from t243individ where " + JTLib.cFunctions.BuildCondition("utstyr_k", query.fieldtype, psearchval) + ")";
                            }
                            else if (query.fieldname.ToString() == "STATUS_K" && s_searchcat == "JOB")
                            {
                                s = tabprefix + "status_k = '" + psearchval.Replace("'", "''") + "'";
                            }
                            else if (query.fieldname.ToString() == "UTSTYR_K" && query.tablename.ToLower() == "t160tilstander")
                            {
                                s = tabprefix + "uts_objectid in (select funksjon_objectid  from t243individ where " + JTLib.cFunctions.BuildCondition("utstyr_k", query.fieldtype, psearchval) + ")";
                            }
                            else if (query.fieldname.ToString() == "KOPI_TIL" && query.tablename.ToLower() == "t155konteringsbilag")
                            {
                                s = tabprefix + "objectid in (select objectid  from t183bilag_kopi where " + JTLib.cFunctions.BuildCondition("person_k", query.fieldtype, psearchval) + ")";
                            }
                            else if (query.fieldname.ToString() == "EIER" && query.tablename.ToLower() != "utstyr" && query.tablename.ToLower() != "t51spesial_verktoy")
                            {
                                s = tabprefix + "objid in (select objid from utstyr where " + JTLib.cFunctions.BuildCondition("eier", query.fieldtype, psearchval) + ")";
                            }
                            else if (query.fieldname.ToString() == "UTS_NAVN" && s_searchcat == "T")
                            {
                                s = tabprefix + "uts_objectid in (select objid from utstyr where " + JTLib.cFunctions.BuildCondition("navn", query.fieldtype, psearchval) + ")";
                            }
                            else if (query.fieldname.ToString() == "UTS_NAVN" && s_searchcat == "T")
                            {
                                s = tabprefix + "uts_objectid in (select objid from utstyr where " + JTLib.cFunctions.BuildCondition("navn", query.fieldtype, psearchval) + ")";
                            }
                            else if (query.fieldname.ToString() == "UTS_NAVN" && s_searchcat == "EQUIP")
                            {
                                s = JTLib.cFunctions.BuildCondition(tabprefix + "navn", query.fieldtype, psearchval);
                            }
                            else if (query.fieldname.ToString().ToUpper() == "REL_OBJECTID" && query.tablename.ToLower() == "t09bestilling")
                            {
                                s = tabprefix + "rel_objectid in (select objid from utstyr where upper(k1 || '.' || k2 || '.' || k3 || '.' || k4 || '.' || k5 || '.' || k6 || '.' || k7 || '.' || k8 || '.' || k9 || '.' || k10) " 
                                        + oper + " '" + psearch + "' or upper(navn) " + oper + " '" + psearch + "' "
                                        + " union select objectid from t24jobb_historikk where objid in (select objid from utstyr where upper(k1 || '.' || k2 || '.' || k3 || '.' || k4 || '.' || k5 || '.' || k6 || '.' || k7 || '.' || k8 || '.' || k9 || '.' || k10) "
                                        + oper + " '" + psearch + "' or upper(navn) " + oper + " '" + psearch + "'))";
                            }
                            else if (s_searchcat == "EQUIP" && query.tablename.ToLower() == "t243individ")
                            {
                                s = tabprefix + "objid in (select funksjon_objectid from t243individ where " + JTLib.cFunctions.BuildCondition(query.fieldname.Replace("243_", ""), query.fieldtype, psearchval) + ")";
                            }
                            else if (s_searchcat == "EQUIP" && query.fieldname.ToString().ToUpper().StartsWith("243_"))
                            {
                                s = tabprefix + "objid in (select funksjon_objectid from t243individ where " + JTLib.cFunctions.BuildCondition(query.fieldname.Replace("243_", ""), query.fieldtype, psearchval) + ")";
                            }
                            else if (s_searchcat == "EQUIP" && query.tablename.ToLower() == "t137uts_tekn" && (scat == "DP" || scat == "R"))
                            {
                                s = tabprefix + "objid in (select objid from t137uts_tekn where upper(tekn_verdi) " + oper + " '" + psearch + "')";
                            }
                            else if (s_searchcat == "EQUIP" && query.tablename.ToLower() == "t137uts_tekn")
                            {
                                s = tabprefix + "objid in (select funksjon_objectid from t243individ where objectid in" +
                                    " (select objid from t137uts_tekn where upper(tekn_verdi) " + oper + " '" + psearch + "'))";
                            }
                            else if (s_searchcat == "IND" && query.tablename.ToLower() == "t137uts_tekn")
                            {
                                s = tabprefix + "objectid in (select objid from t137uts_tekn where upper(tekn_verdi) " + oper + " '" + psearch + "')";
                            }
                            else if (s_searchcat == "EQUIP" && query.tablename.ToLower() == "tekniske_data")
                            {
                                s = tabprefix + "objid in (select objid from t137uts_tekn where upper(tekn_verdi) " + oper + " '" + psearch + "')";
                            }
                            else if (s_searchcat == "DOC" && query.tablename.ToLower() == "image_org")
                            {
                                s = JTLib.cFunctions.BuildCondition(tabprefix + query.fieldname, query.fieldtype, psearchval);
                                s = tabprefix + "image_id in (select " + JTLib.cStartData.ImageFieldName + " from image_org where " + s + ")";
                            }
                            else if (s_searchcat == "JOBPLAN" && query.fieldname.ToLower() == "jobbspes_k_2"
                                || s_searchcat == "JOB" && query.fieldname.ToLower() == "jobbspes_k")
                            {
                                query.fieldname = "jobbspes_k";
                                if (query.fieldvalue == "JOBSPEC")
                                {
                                    s = tabprefix + "js_objectid in (select objectid from t29jobb_spesifikasjon where kategori != 'MAL')";
                                }
                                else
                                    s = JTLib.cFunctions.BuildCondition(tabprefix + query.fieldname, query.fieldtype, psearchval);
                            }
                            else if (s_searchcat == "JOB" && query.tablename.ToLower() == "t29jobb_spesifikasjon")
                            {
                                s = JTLib.cFunctions.BuildCondition(query.fieldname, query.fieldtype, psearchval);
                                s = tabprefix + "js_objectid in (select objectid from t29jobb_spesifikasjon where " + s + ")";
                            }
                            else if (s_searchcat == "DOC" && query.fieldname.ToLower() == "tid")
                            {
                                s = tabprefix + "image_id in (select " + JTLib.cStartData.ImageFieldName + " from image_org where " + "to_char(dato, 'dd.mm.yyyy') " + oper + " '"
                                    + query.fieldvalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "DOC" && query.fieldname.ToLower() == "kamera")
                            {
                                s = tabprefix + "image_id in (select " + JTLib.cStartData.ImageFieldName + " from image_org where " + "upper(modell) " + oper + " '"
                                    + query.fieldvalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "DOC" && query.fieldname.ToLower() == "ikkeelek")
                            {
                                if (query.fieldvalue.ToString() == "J")
                                    s = tabprefix + "metatype = 'PHYSICAL'";
                                else if (query.fieldvalue.ToString() == "N")
                                    s = tabprefix + "metatype != 'PHYSICAL'";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && query.fieldname.ToLower() == "funksjon_navn")
                            {
                                s = tabprefix + "funksjon in (select kode from t169funksjoner where upper(beskrivelse_" + JTLib.cStartData.LangSuffix + ") " + oper + " '"
                                    + psearch + "')";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && query.fieldname.ToLower() == "funkfeil_navn")
                            {
                                s = tabprefix + "funkfeil in (select kode from t170funksjonsfeil where upper(beskrivelse_" + JTLib.cStartData.LangSuffix + ") " + oper + " '"
                                    + psearch + "')";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && query.fieldname.ToLower() == "feilmode_navn")
                            {
                                s = tabprefix + "feilmode in (select kode from t116feilmode where upper(beskrivelse_" + JTLib.cStartData.LangSuffix + ") " + oper + " '"
                                    + psearch + "')";
                            }
                            else if (s_searchcat == "UTEOBJ" && query.fieldname.ToLower() == "proland_code")
                            {
                                s = tabprefix + "proland_code in (select proland_code from proland where upper(proland_code) " + oper + " '"
                                    + psearch + "' or upper(description) " + oper + " '" + psearch + "')";
                            }
                            else if (s_searchcat == "DEFECT" && query.fieldname.ToLower() == "nedetidfinnes")
                            {
                                s = tabprefix + "nedetid is not null";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && query.fieldname.ToLower() == "feilaarsak_navn")
                            {
                                s = tabprefix + "feilaarsak in (select kode from t117feilaarsak where upper(beskrivelse_" + JTLib.cStartData.LangSuffix + ") " + oper + " '"
                                    + psearch + "')";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && query.fieldname.ToLower() == "risiko")
                            {
                                s = JTLib.cFunctions.BuildCondition(query.fieldname, query.fieldtype, psearchval);
                                string ctyp = JTLib.cFunctions.BuildCondition(query.fieldname, "number", psearchval);
                                s = tabprefix + "analyse_id in (select analyse_id from t166rcm_risiko where (jobt_dbpk.is_number(risiko) = 1 and " + ctyp + ") or (jobt_dbpk.is_number(risiko) = 0 and " + s + "))";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && query.fieldname.ToLower() == "vedltype")
                            {
                                string s_vedl = JTLib.cFunctions.BuildCondition(query.fieldname, query.fieldtype, psearchval);
                                string s_vedlc = JTLib.cFunctions.BuildCondition(tabprefix + query.fieldname, query.fieldtype, psearchval);
                                s = "(" + s_vedlc + " or " + tabprefix + "analyse_id in (select analyse_id from rcm_vedltilt where " + s_vedl + "))";

                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && query.fieldname.ToLower() == "analyseobjekt")
                            {
                                string s_uts = JTLib.cFunctions.BuildCondition("navn", query.fieldtype, psearchval);
                                s = "(" + tabprefix + "objid in (select objid from utstyr where " + s_uts + ") or parent_objectid in (select objectid from objekter where " + s_uts + "))";
                            }
                            else if (s_searchcat == "JOBPLAN" && query.fieldname == "forfdato")
                            {
                                // The due-date condition uses a different column per systemstatus:
                                // forf_dato for O, plan_dato for P and pabegynt_dato for L. Each
                                // copy of the built condition is renamed to its column.
                                s = JTLib.cFunctions.BuildCondition(tabprefix + query.fieldname, query.fieldtype, psearchval);
                                string cond1 = s;
                                string cond2 = s;
                                string cond3 = s;
                                cond1 = cond1.Replace("forfdato", "forf_dato");
                                cond2 = cond2.Replace("forfdato", "plan_dato");
                                cond3 = cond3.Replace("forfdato", "pabegynt_dato");
                                s = "((" + tabprefix + "systemstatus = 'O' and " + cond1 + ") or (" + tabprefix + "systemstatus = 'P' and " + cond2 + ") " +
                                    "or (" + tabprefix + "systemstatus = 'L' and " + cond3 + "))";
                            }
                            else if (s_searchcat == "TOOL" && query.fieldname.ToLower() == "lagerstatus")
                            {
                                // PALAGER keeps tools with no loan date and UTLANT keeps lent
                                // tools.
                                if (query.fieldvalue.ToString() == "PALAGER")
                                    s = tabprefix + "utldato is null";
                                else if (query.fieldvalue.ToString() == "UTLANT")
                                    s = tabprefix + "utldato is not null";
                            }
                            else if (s_searchcat == "TOOL" && query.fieldname.IndexOf("UTL_TIL") > -1)
                            {
                                if (query.fieldname.ToUpper() == "UTL_TIL")
                                {
                                    s = "upper(" + tabprefix + "utl_pers) like '" + query.fieldvalue.ToUpper().Replace("'", "''") + "' and " + tabprefix + "utldato is not null";
                                }
                                else if (query.fieldname.ToUpper() == "UTL_TIL_FORRIGE")
                                {
                                    s = "upper(" + tabprefix + "utl_pers) like '" + query.fieldvalue.ToUpper().Replace("'", "''") + "' and " + tabprefix + "utldato is null";
                                }
                                else if (query.fieldname.ToUpper() == "UTL_TIL_EXT")
                                {
                                    s = "upper(" + tabprefix + "ext_utlan) like '" + query.fieldvalue.ToUpper().Replace("'", "''") + "' and " + tabprefix + "utldato is not null";
                                }
                                else if (query.fieldname.ToUpper() == "UTL_TIL_EXT_FORRIGE")
                                {
                                    s = "upper(" + tabprefix + "ext_utlan) like '" + query.fieldvalue.ToUpper().Replace("'", "''") + "' and " + tabprefix + "utldato is null";
                                }
                            }
                            else if (s_searchcat == "T" && query.fieldname.ToLower() == "paramnr")
                            {
                                // A value of "0" matches any positive paramnr.
                                if (psearchval == "0")
                                {
                                    s = tabprefix + "paramnr > 0";
                                }
                                else
                                {
                                    s = JTLib.cFunctions.BuildCondition(tabprefix + query.fieldname.ToLower(), query.fieldtype, psearchval, query.validatetype, query.validatesql);
                                }
                            }
                            else if (s_searchcat == "LEAOUT" && query.fieldtext == "Kundenummer")
                            {
                                s = tabprefix + "ecorep_id IN (select ecorep_id from ecorep where rep_ident LIKE '" + psearchval.Replace("'", "''") + "')";
                            }
                            else if (query.fieldname.ToLower() == "jobspes_t" || query.fieldname.ToLower() == "tekst")
                            {
                            }
                            else   // field name not special
                            {
                                // hms_tekst is tested by LOB length: J needs content, and N
                                // accepts zero or null length.
                                if (query.fieldname.ToLower() == "hms_tekst")
                                {
                                    if (query.fielddisplayvalue == "J")
                                    {
                                        s = " dbms_lob.getlength(HMS_TEKST) > 0 ";
                                    }
                                    else if (query.fielddisplayvalue == "N")
                                    {
                                        s = " (dbms_lob.getlength(HMS_TEKST) = 0 or dbms_lob.getlength(HMS_TEKST) IS NULL) ";
                                    }

                                }
                                else if (query.fieldtype == "sql")
                                {
                                    // Fields of type "sql" supply their own condition text, with
                                    // p_value_p replaced by the search value.
                                    s = query.whereno.Replace("p_value_p", psearch);
                                }
                                else if (query.fieldtype.ToUpper() == "KODE_BESKR")
                                {
                                    s = query.fieldname + " in (" + query.validatesql.Replace("p_oper_p", oper).Replace("p_value_p", psearch) + ")";
                                }
                                else if (query.fieldtype == "dsp")
                                {
                                    s = "";
                                }
                                else
                                {
                                    // With a field map only mapped fields produce a condition,
                                    // built with the mapped type; other fields give "".
                                    if (ht_fields != null)
                                    {
                                        if (ht_fields.ContainsKey(query.fieldname.ToLower()))
                                        {
                                            s = JTLib.cFunctions.BuildCondition(tabprefix + query.fieldname.ToLower(),
                                                ht_fields[query.fieldname.ToLower()].ToString(), psearchval, query.validatetype, query.validatesql);
                                        }
                                    }
                                    else
                                    {
                                        s = JTLib.cFunctions.BuildCondition(tabprefix + query.fieldname.ToLower(), query.fieldtype, psearchval, query.validatetype, query.validatesql);
                                    }
                                }
                            }

                            if (s_searchcat == "T" && query.tablename.ToLower() == "t160tilstander" && query.fieldname.ToLower() == "beskrivelse")
                            {
                                // A condition description search also matches the parameter
                                // description in the current language.
                                string scond2 = tabprefix + "paramnr in (select paramnr from t159tilstandsparam par where " +
                                    JTLib.cFunctions.BuildCondition(query.fieldname.ToUpper(), query.fieldtype, psearchval).Replace("BESKRIVELSE",
                                    "par.beskrivelse_" + JTLib.cStartData.LangSuffix.ToLower()) + ")";
                                s = "(" + s + " or " + scond2 + ")";
                            }
                            else if (s_searchcat == "T" && query.tablename.ToLower() == "t160tilstander" && query.fieldname.ToLower() == "plassering")
                            {
                                string scond2 = tabprefix + "uts_objectid in (select objid from utstyr uts where " +
                                JTLib.cFunctions.BuildCondition(query.fieldname.ToUpper(), query.fieldtype, psearchval).Replace("PLASSERING", "uts.navn") + ")";
                                s = "(" + s + " or " + scond2 + ")";
                            }

                            // Later values add their condition only when it is non-empty. The
                            // first value's condition is taken as it is.
                            if (wherecnt > 0)
                            {
                                if (!string.IsNullOrEmpty(s))
                                    sqlstr = sqlstr + " or " + s;
                            }
                            else
                            {
                                sqlstr = s;
                            }
                        }
                    }
                    // Several or-joined values are put in parentheses so they bind together within
                    // the and-joined list.
                    if (nwhere > 1 && !string.IsNullOrEmpty(sqlstr))
                    {
                        sqlstr = "(" + sqlstr + ")";
                    }

                    if (sqlstr.Length > 0)
                    {
                        // The test is on psearch, so only fields still carrying the placeholder
                        // join the term group.
                        if (b_simple && psearch.IndexOf("P_SEARCHPARAM_P") > -1)
                        {
                            if (sqlstr_simple.Length == 0)
                            {
                                sqlstr_simple = sqlstr;
                            }
                            else
                            {
                                sqlstr_simple = sqlstr_simple + " or " + sqlstr;
                            }
                        }
                        else
                        {
                            if (sqlstr_and.Length == 0)
                            {
                                sqlstr_and = sqlstr;
                            }
                            else
                            {
                                sqlstr_and = sqlstr_and + " and " + sqlstr;
                            }
                        }
                    }
                } // for i
            }
            if (sqlstr_and.Length > 0)
            {
                sreturn = sqlstr_and;
            }
            if (b_simple)
            {
                // The term group is bracketed and then repeated for each term from
                // DecodeSearchParam, upper-cased with quotes doubled. Example: groups for terms T1
                // and T2 become (group with T1) and (group with T2).
                sqlstr_simple = "(" + sqlstr_simple + ")"; // orparantes
                ArrayList sl = JTLib.cFunctions.DecodeSearchParam(s_value);
                for (int j = 0; j < sl.Count; j++)
                {
                    if (sreturn.Length > 0)
                    {
                        sreturn = sreturn + " and " + sqlstr_simple.Replace("P_SEARCHPARAM_P", ((string)sl[j]).ToUpper().Replace("'", "''"));
                    }
                    else
                    {
                        sreturn = sqlstr_simple.Replace("P_SEARCHPARAM_P", ((string)sl[j]).ToUpper().Replace("'", "''"));
                    }
                }
            }

            string cond = "";

            // Equipment and job plan searches are limited to the valid area codes for the
            // category; other search types get their own limit below.
            if (s_searchcat == "EQUIP" || s_searchcat == "JOBPLAN")
            {
                cond = JTLib.cStartData.ValidAreaCodes(scat);
            }
            else if (s_searchcat == "JOB" || s_searchcat == "T" || s_searchcat == "JOBSPEC" || s_searchcat.StartsWith("RCM")
                || s_searchcat.StartsWith("ROS") || s_searchcat == "DEFECT"
                || (s_searchcat == "NONCONF" && JTLib.cStartData.AdminCodesForNC != "J"))
            {
                cond = JTLib.cStartData.ValidAreas;
                if (cond.Length > 0)
                    cond = " (" + (s_searchcat == "T" ? "" : tabprefix) + "objid in (select objectid from t243individ union select objid from utstyr where "
                        + cond + " or kategori <> 'U') or " + (s_searchcat == "T" ? "" : tabprefix) + "objid is null or "
                        + (s_searchcat == "T" ? "" : tabprefix) + "objid > 0)";

                if (s_searchcat == "T")
                {
                    if (cond.Length > 0)
                        cond = " (" + tabprefix + "uts_objectid in (select objectid from t243individ union select objid from utstyr where "
                            + cond + " or kategori <> 'U') or " + tabprefix + "uts_objectid is null or "
                            + tabprefix
                            + "uts_objectid > 0 or 'malepkt' = 'malepkt2')";
                }
            }
            else if (s_searchcat == "NONCONF" && JTLib.cStartData.AdminCodesForNC == "J")
            {
                // Nonconformance searches with admin codes limit objid to equipment within the
                // valid admin areas.
                cond = JTLib.cStartData.ValidAdmAreas;
                if (cond.Length > 0)
                    cond = " " + tabprefix + "objid in (select objid from utstyr where " + cond + ")";
            }
			
            if (cond.Length > 0)
            {
                // The restriction is put first and the search is bracketed behind it, so or-parts
                // of the search cannot escape it.
                if (sreturn.Length > 0)
                    sreturn = cond + " and (" + sreturn + ")";
                else
                    sreturn = cond;
            }
            return sreturn;
		}

        public void SendEmail()
        {
            // Raises jtsendemail only when a handler is attached and an active row exists. The
            // event carries the name SendDefectEmailAuto and a node built from that row.
            if (jtsendemail != null)
            {
                DataRow jtrw = ActiveObjectRow;

                if (jtrw != null)
                {
                    cNodeType jtnode = new cNodeType(activeconn, jtrw, jtrw.Table.TableName);
                    this.jtsendemail(this, new cJTEventArgs("SendDefectEmailAuto", jtnode));
                }
            }
        }
		#endregion
		#region Dispose and constructors
		public virtual void Dispose()
		{
            // Marked invalid first, so GetDBValObject will not reuse this instance.
            b_valid = false;
			if(objectrow != null)
			{
				objectrow = null;
			}
			if(objecttable != null)
			{
                objecttable.Dispose();
                objecttable = null;
			}
			if(oRelTables != null)
			{
                oRelTables.Dispose();
				oRelTables = null;
			}
            if (oBudgetCosts != null)
            {
                oBudgetCosts.Dispose();
                oBudgetCosts = null;
            }

			if(ds_object != null)
			{
				ds_object.Dispose();
				ds_object = null;
			}
            
			// The connection is not closed or disposed here, only released from this object.
			activeconn = null;

		}

		// The newer windows hold FDVSQL's version of this class: each side gets an instance of the
		// same-named class of its own version, made without its constructor, with the same state
		// and DataSet objects and the converted connection. A class that stands in one version only
		// (FDVSQL's cSupplier, cProject, cCodes; WELDEBEX's cEquipment) is held on the other side by
		// an object whose virtual members run its own (cFDVSQLObject, FDVSQL.cWELDEBEXObject), and
		// converts back to itself.
		public static implicit operator FDVSQL.cObject(cObject obj)
		{
			if (obj == null) return null;
			if (obj is cFDVSQLObject) return ((cFDVSQLObject)obj).Newer();
			// A plain cObject never takes this path, since it always has the same-named
			// FDVSQL.cObject. Only subclasses without a same-named FDVSQL class get wrapped.
			if (obj.GetType() != typeof(cObject) && SameNamedType(obj, typeof(FDVSQL.cObject)) == typeof(FDVSQL.cObject))
				return new FDVSQL.cWELDEBEXObject(obj);
			FDVSQL.cObject o = (FDVSQL.cObject)SameNamed(obj, typeof(FDVSQL.cObject));
			cFunctions.CopyFields(obj, o);
			// FDVSQL keeps its connection in a non-public field, so it is set by reflection.
			ConnField.SetValue(o, (CommonLibraries.DatabaseManager.DatabaseHandler)obj.activeconn);
			return o;
		}

		public static implicit operator cObject(FDVSQL.cObject obj)
		{
			if (obj == null) return null;
			if (obj is FDVSQL.cWELDEBEXObject) return ((FDVSQL.cWELDEBEXObject)obj).Older();
			if (obj.GetType() != typeof(FDVSQL.cObject) && SameNamedType(obj, typeof(cObject)) == typeof(cObject))
				return new cFDVSQLObject(obj);
			// Same as the conversion above in the other direction. The connection is read from
			// FDVSQL's field by reflection and cast back.
			cObject o = (cObject)SameNamed(obj, typeof(cObject));
			cFunctions.CopyFields(obj, o);
			o.activeconn = (CommonLibraries.DatabaseManager.DatabaseHandler)ConnField.GetValue(obj);
			return o;
		}

		/// <summary>
		/// Looked up once for all conversions. GetField returns null if FDVSQL.cObject has no such
		/// instance field.
		/// </summary>
		internal static readonly System.Reflection.FieldInfo ConnField = typeof(FDVSQL.cObject).GetField("activeconn",
			System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

		static object SameNamed(object obj, Type basetype)
		{
			// The instance is created without running any constructor or field initializer, so
			// fields such as s_objmode stay unset until CopyFields fills them.
			return System.Runtime.Serialization.FormatterServices.GetUninitializedObject(SameNamedType(obj, basetype));
		}

		// A class that stands in the other version only has no same-named class here: the base class.
		static Type SameNamedType(object obj, Type basetype)
		{
			// Looks up a class with the same simple name in the base type's own assembly and
			// namespace. Example: a WELDEBEX class cX maps to FDVSQL.cX if that type exists and
			// derives from the base. Classes in sub-namespaces are not found this way.
			Type t = basetype.Assembly.GetType(basetype.Namespace + "." + obj.GetType().Name);
			return t != null && basetype.IsAssignableFrom(t) ? t : basetype;
		}

		public cObject()
		{
            // No connection or DataSet is set; callers supply them before any method needs them.
            b_parentchanged = false;
        }

		public cObject(cDBConn conn)
		{
			// Only the connection is stored. ds_object stays null until DSObject sets it.
			activeconn = conn;
            b_parentchanged = false;
        }

		public cObject(cDBConn conn, string s_obj)
			: this()
		{
			activeconn = conn;
            // The DataSet must exist before GetData fills it. GetData and CreateDataSet are
            // virtual, so a subclass chaining here has its overrides run before its own
            // constructor body.
            CreateDataSet();
			this.GetData(s_obj);
		}
		public cObject(cDBConn conn, string scat, int ilevel)
			: this()
		{
			// Prepares an empty object of a category and level for NewObject. The type name and
			// show-code come from GetObjectConfig, and no object row is loaded.
			activeconn = conn;
            CreateDataSet();

			sobjcategory = scat;
			i_objectlevel = ilevel;
			sobjproptype = "JTOBJECT";
            GetObjectConfig(scat, ilevel);
		}
		#endregion
    }
}
