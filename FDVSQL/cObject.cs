/*
 * Provides cObject, the base for database-backed objects held in a DataSet, plus shared static
 * helpers. A constructor stores the DatabaseHandler, CreateDataSet adds an objekter table and
 * cRelTables' tables to ds_object, GetData fills it, and Save writes row changes through commands
 * the SetObject_*Command methods must first prepare. GetDBValObject maps a category code to a
 * subclass with its table and field names, and GetObjectData probes tables in order to find where
 * an id lives. BuildSearchWhere turns PanQuery lists into WHERE text; ValidateValue checks field
 * values by type. Most methods report by returning "OK" or a message.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Drawing;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL.Objektklasser;
using FDVUserMessage;
using WelriLix;

namespace FDVSQL
{   
    /// <summary>
    /// Holds one object's in-memory state: the shared handler activeconn, the DataSet ds_object
    /// with its objekter table, and the table and field names that subclasses set. Many members are
    /// virtual hooks that return a neutral result here (true, false, "OK" or nothing), so a
    /// subclass overrides only what it needs. Dispose releases the dataset and helper objects and
    /// marks the object invalid, after which it should not be used.
    /// </summary>
    public class cObject : IDisposable
    {
        /// <summary>
        /// One search criterion, read by BuildSearchWhere and
        /// GenerateLandAndHoldingNumberCondition. Because it is a struct stored in an ArrayList,
        /// every read unboxes a copy, so assigning a field inside those loops never changes the
        /// stored entry.
        /// </summary>
        public struct PanQuery
        {
            public string tablename;
            public string fieldname;
            public string fieldtype;
            /// <summary>
            /// Compared only in the LEAOUT branch of BuildSearchWhere, which matches on this
            /// display text rather than on fieldname.
            /// </summary>
            public string fieldtext;
            /// <summary>
            /// The user's value, or the literal P_SEARCHPARAM_P in simple searches; several
            /// branches read it directly instead of the quote-doubled search text.
            /// </summary>
            public string fieldvalue;
            /// <summary>
            /// When set, BuildSearchWhere ANDs one more condition on the column named fieldname
            /// plus "_N", built from this value.
            /// </summary>
            public string fieldValueName;
            public string fielddisplayvalue;
            /// <summary>
            /// SQL fragment used as-is when fieldtype is "sql", after its p_value_p marker is
            /// replaced by the search text.
            /// </summary>
            public string whereno;
            public string validatetype;
            /// <summary>
            /// Passed on to cFunctions.BuildCondition with validatetype; for fieldtype KODE_BESKR
            /// it is a subquery whose p_oper_p and p_value_p markers are filled in.
            /// </summary>
            public string validatesql;
            public string smodule;
            public string from;
        }

        protected string s_objmode = "Detail";
        /// <summary>
        /// Cleared by Dispose; GetDBValObject replaces any object that reports false here with a
        /// plain cObject working on objekter.
        /// </summary>
        protected bool b_valid = true;
        protected string s_configdb = "ISYJT";
        protected bool b_getdetaildata = true;
        protected string _objectuserpriv;
        /// <summary>
        /// Handler used by every query and command in the instance methods; Dispose only drops the
        /// reference and neither closes nor disposes it.
        /// </summary>
        protected DatabaseHandler activeconn;
        protected bool b_parentchanged;
        /// <summary>
        /// Created by CreateDataSet through ObjectTable and added to ds_object as "objekter";
        /// NewObject builds its rows with this table's NewRow.
        /// </summary>
        protected DataTable objecttable;
        /// <summary>
        /// Last row built by NewObject; Dispose only clears the reference.
        /// </summary>
        protected DataRow objectrow;
        /// <summary>
        /// Working dataset: CreateDataSet puts the objekter table and cRelTables' tables in it,
        /// GetData loads rows into it, and Save reads its objekter and objekt_rel tables.
        /// </summary>
        protected DataSet ds_object;
        /// <summary>
        /// Returned by ObjectUserPriv; nothing in this class changes it from "All".
        /// </summary>
        protected string s_userpriv = "All";
        /// <summary>
        /// When "Y", CheckPrivilegies tests a Delete request against the update right rather than
        /// the delete right.
        /// </summary>
        protected string priv_include_delete = "N";
        /// <summary>
        /// Created in CreateDataSet; Save asks it for the objekt_rel commands and UpdateSkjemaListe
        /// uses its select text for t264kvittskjema.
        /// </summary>
        protected cRelTables oRelTables;
        /// <summary>
        /// Disposed by Dispose when a subclass has set it.
        /// </summary>
        protected cBudgetCosts oBudgetCosts;
        /// <summary>
        /// Set from the viskode column of the matched configuration row by GetObjectConfig and
        /// exposed as ObjShowCode.
        /// </summary>
        protected string sshowcode;
        /// <summary>
        /// Set by the category constructor, and to 1 by NewObject and by GetData when a row is
        /// found.
        /// </summary>
        protected int i_objectlevel;
        protected int i_parent;
        protected string sobjcategory;
        protected string sobjname;
        protected string sobjsummary;
        /// <summary>
        /// Cached id: ObjectID reloads it from row 0 whenever it is null, empty or "0", NewObject
        /// and GetData set it, and SaveHistory converts it to int for its archive insert.
        /// </summary>
        protected string sobjectid;
        /// <summary>
        /// When non-empty, GetObjectConfig first looks for configuration of this type before
        /// falling back to STD; FindRelationInfo hands it out as the variant.
        /// </summary>
        protected string sobjvariant;
        protected string sobjproptype;
        /// <summary>
        /// Written into the kode column by SetObjectCode at the start of Save.
        /// </summary>
        protected string sobjectcode;
        /// <summary>
        /// Row index used by ActiveObjectRow and SetObjectCode; an int field starts at 0, which is
        /// the first row.
        /// </summary>
        protected int i_datasetindex;
        /// <summary>
        /// Name of the table in ds_object that the property getters read; GetData sets it to
        /// objekter, subclasses set their own.
        /// </summary>
        protected string s_objecttablename;
        /// <summary>
        /// Column that ObjectID reads from row 0 when no id is cached; left empty, ObjectID returns
        /// null.
        /// </summary>
        protected string s_objid_field;
        protected string s_parentobjid_field;
        protected string s_name_field;
        protected string s_code_field;
        protected bool b_forcedelete;
        protected bool b_fromreport;
        /// <summary>
        /// Cache behind CallingNode, built on first read when none was assigned.
        /// </summary>
        protected cNodeType callingnode;
        protected string sobjevent;
        /// <summary>
        /// Set from the navn column of the matched configuration row in GetObjectConfig and exposed
        /// as ObjectTypeName.
        /// </summary>
        protected string sobj_name;
        /// <summary>
        /// Module whose rights CheckPrivilegies tests; null or empty lets every request pass.
        /// </summary>
        protected string neededmodulepriv;

        public bool CallFromReport
        {
            get { return b_fromreport; }
            set { b_fromreport = value; }
        }
        public ParentCodes ht_parentcodes;
        /// <summary>
        /// Raised only by SendEmail, with the event name "SendDefectEmailAuto" and a node built
        /// from the active row.
        /// </summary>
        public event EventHandler jtsendemail;
        #region Properties 

        public string ConfigDB
        {
            get { return s_configdb; }
            set { s_configdb = value; }
        }

        public cNodeType CallingNode
        {
            // Returns an assigned node, or builds one on first read from row 0 of the object table
            // and keeps it. While the table name, dataset or table is missing, or the table is
            // empty, it returns null without caching, so a later read tries again.
            get
            {
                if (callingnode == null)
                {
                    if (s_objecttablename != null && ds_object != null && ds_object.Tables[s_objecttablename] != null)
                    {
                        if (ds_object.Tables[s_objecttablename].Rows.Count > 0)
                        {
                            DataRow dr = ds_object.Tables[s_objecttablename].Rows[0];
                            // The node is built from the row and the table name, so it reflects
                            // the object's main table rather than the relation tables.
                            callingnode = new cNodeType(activeconn, dr, s_objecttablename);
                        }
                    }
                }
                return callingnode;
            }
            set { callingnode = value; }
        }

        public bool ValidObject
        {
            get { return b_valid; }
            set { b_valid = value; }
        }

        public string ObjectUserPriv
        {
            get { return s_userpriv; }
        }

        public string ObjectMode
        {
            get { return s_objmode; }
            set { s_objmode = value; }
        }

        public bool GetDetailData
        {
            get { return b_getdetaildata; }
            set { b_getdetaildata = value; }
        }

        public bool ForceDelete
        {
            get { return b_forcedelete; }
            set { b_forcedelete = value; }
        }
        
        public int ParentID
        {
            get { return i_parent; }
            set { i_parent = value; }
        }

        public string EquipmentObjid
        {
            // Returns the objid of row 0 as text, or "" when the table, the objid column or every
            // row is missing. ds_object must already exist here: unlike ObjectFound, this getter
            // does not test it.
            get
            {
                if (ds_object.Tables[s_objecttablename] != null)
                {
                    if (ds_object.Tables[s_objecttablename].Columns.Contains("objid"))
                    {
                        if (ds_object.Tables[s_objecttablename].Rows.Count > 0)
                        {
                            return ds_object.Tables[s_objecttablename].Rows[0]["objid"].ToString();
                        }
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Get / Set the object's name
        /// </summary>
        public virtual string ObjectName
        {
            get { return sobjname; }
            set { sobjname = value; }
        }

        /// <summary>
        /// Get the object's summary
        /// </summary>
        public virtual string ObjectSummary
        {
            get { return sobjsummary; }
        }

        /// <summary>
        /// Get / Set codefield name
        /// </summary>
        public string CodeFieldName
        {
            get { return s_code_field; }
            set { s_code_field = value; }
        }
        /// <summary>
        /// Get / Set Name field name
        /// </summary>
        public string NameFieldName
        {
            get { return s_name_field; }
            set { s_name_field = value; }
        }
        /// <summary>
        /// Get / Set objekttable name
        /// </summary>
        public string ObjectTableName
        {
            get { return s_objecttablename; }
            set { s_objecttablename = value; }
        }
        /// <summary>
        /// Get / Set ObjectID fieldname
        /// </summary>
        public string ObjectFieldName
        {
            get { return s_objid_field; }
            set { s_objid_field = value; }
        }
        /// <summary>
        /// Get / Set ObjectPrntID fieldname
        /// </summary>
        public string ObjectParentFieldName
        {
            get { return s_parentobjid_field; }
            set { s_parentobjid_field = value; }
        }
        /// <summary>
        /// Get wheter a row is present in ds_object
        /// </summary>
        public bool ObjectFound
        {
            // True only when the table name is set, the dataset and that table exist and the table
            // holds at least one row; ObjectID, GetObjectSummary and GetRCMParentCodes test it
            // before reading row 0.
            get
            {
                if (s_objecttablename != null && ds_object != null && ds_object.Tables[s_objecttablename] != null)
                {
                    if (ds_object.Tables[s_objecttablename].Rows.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Get dataset where this object is inserted
        /// </summary>
        public DataSet DSObject
        {
            get { return ds_object; }
            set { ds_object = value; }
        }

        /// <summary>
        /// Get or set the row index if this object is added to a dataset
        /// </summary>
        public int ObjectDSIndex
        {
            get { return i_datasetindex; }
            set { i_datasetindex = value; }
        }

        /// <summary>
        /// Get the datarow in use
        /// </summary>
        public DataRow ActiveObjectRow
        {
            // Returns the row at i_datasetindex, or null when the dataset, the table or every row
            // is missing or the index is negative. An index at or past the row count is not
            // tested, so callers must keep ObjectDSIndex within range.
            get 
            {
                if (ds_object != null)
                {
                    if (ds_object.Tables[s_objecttablename] != null)
                    {
                        if (ds_object.Tables[s_objecttablename].Rows.Count > 0)
                        {
                            if (i_datasetindex > -1)
                            {
                                return ds_object.Tables[s_objecttablename].Rows[i_datasetindex];
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
                
            }
        }

        /// <summary>
        /// Get or Set the object id
        /// </summary>
        public string ObjectID
        {
            // Returns the cached id unless it is null, empty or "0"; then it reads s_objid_field
            // from row 0, caches and returns it, or returns null when there is no row, field name
            // or column. Example: with sobjectid "0", s_objid_field "objid" and row 0 holding
            // 4711, the first call returns and caches "4711" and later calls skip the table.
            get
            {
                if (sobjectid == null || sobjectid.Length == 0 || sobjectid == "0")
                {
                    if (ObjectFound)
                    {
                        if (s_objid_field != null && s_objid_field.Length > 0)
                        {
                            if (ds_object.Tables[s_objecttablename].Columns.Contains(s_objid_field))
                            {
                                // Caching here means a later change to row 0 is not seen until the
                                // id is set back to null, empty or "0".
                                sobjectid = ds_object.Tables[s_objecttablename].Rows[0][s_objid_field].ToString();
                                return sobjectid;
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return sobjectid;
                }
            }
            set { sobjectid = value; }
        }
        public string ObjectEvent
        {
            get { return sobjevent; }
            set { sobjevent = value; }
        }

        public string ObjectVariant
        {
            get { return sobjvariant; }
            set { sobjvariant = value; }
        }

        public string ObjectCode
        {
            get { return sobjectcode; }
            set { sobjectcode = value; }
        }

        public string ObjectPropType
        {
            get { return sobjproptype; }
            set { sobjproptype = value; }
        }

        public string ObjectTypeName
        {
            get { return sobj_name; }
        }

        /// <summary>
        /// Get or Set the object category
        /// </summary>
        public virtual string ObjectCategory
        {
            get { return sobjcategory; }
            set { sobjcategory = value; }
        }

        /// <summary>
        /// Get or Set the object level
        /// </summary>
        public int ObjectLevel
        {
            get { return i_objectlevel; }
            set { i_objectlevel = value; }
        }

        public string ObjShowCode
        {
            get { return sshowcode; }
        }

        public bool ParentChanged
        {
            get { return b_parentchanged; }
            set { b_parentchanged = value; }
        }

        public string ObjectPrivilegies
        {
            get { return _objectuserpriv; }
        }
        #endregion

        public static void SetObject_DeleteCommand(DatabaseHandler conn)
        {
            // Prepares the delete command for objekter rows on conn, keyed by one int parameter
            // objectid. Any exception while preparing is caught and ignored, so a problem only
            // shows when DeleteFromTable runs; Save calls this after the objekt_rel rows are gone.
            try
            {
                string delcmd = "Delete from objekter where objectid = ?";
                conn.NewDeleteCommand(delcmd);
                conn.NewParameter("Delete", "objectid", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        public static void SetObject_InsertCommand(DatabaseHandler conn)
        {
            try
            {
                // Nineteen columns and nineteen placeholders; the parameters below are added in
                // this same column order, and the timestamp column name comes from
                // cStartData.timestampfieldname.
                string mySql = "Insert into objekter (objectid, parent_objectid, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, "
                    + "kode, bilde, brukerid, avdeling, merk, url, standard, " + cStartData.timestampfieldname + ", modul)"
                    + "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                // The insert command has to be set on the handler before its parameters are added,
                // since each NewParameter call names the "Insert" command.
                conn.NewInsertCommand(mySql);
                conn.NewParameter("Insert", "objectid", "int", 0);
                conn.NewParameter("Insert", "parent_objectid", "int", 0);
                conn.NewParameter("Insert", "kategori", "varchar2", 60);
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
                conn.NewParameter("Insert", "merk", "varchar2", 2000);
                conn.NewParameter("Insert", "url", "varchar2", 255);
                conn.NewParameter("Insert", "standard", "varchar2", 1);
                conn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);
                conn.NewParameter("Insert", "modul", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        public static void SetObject_UpdateCommand(DatabaseHandler conn)
        {
            // Prepares the update command for objekter rows. The where clause matches objectid and
            // the timestamp column together, so a stored row whose timestamp differs from the
            // bound value is left unchanged; Save and UpdateParent write a fresh timestamp into
            // every modified row before calling UpdateTable.
            try
            {
                // modul is the eleventh column here but the last one in the insert command; each
                // command's parameters follow its own SQL text, so moving a column in one
                // statement means moving its parameter there too.
                string mySql = "Update objekter set objectid = ?, parent_objectid = ?, kategori = ?, navn = ?, navn_no = ?, navn_en = ?, navn_se = ?, navn_de = ?, navn_es = ?, navn_fr = ?, modul = ?, "
                    + "kode = ?, bilde = ?, brukerid = ?, avdeling = ?, merk = ?, url = ?, standard = ?, " + cStartData.timestampfieldname + " = ? "
                    + "where objectid = ? and " + cStartData.timestampfieldname + " = ?";
                conn.NewUpdateCommand(mySql);
                // objectid and the timestamp in the set part go through NewParameterNew; the two
                // where-clause placeholders at the end go through NewParameterOld.
                conn.NewParameterNew("Update", "objectid", "int", 0);
                conn.NewParameter("Update", "parent_objectid", "int", 0);
                conn.NewParameter("Update", "kategori", "varchar2", 60);
                conn.NewParameter("Update", "navn", "varchar2", 255);
                conn.NewParameter("Update", "navn_no", "varchar2", 255);
                conn.NewParameter("Update", "navn_en", "varchar2", 255);
                conn.NewParameter("Update", "navn_se", "varchar2", 255);
                conn.NewParameter("Update", "navn_de", "varchar2", 255);
                conn.NewParameter("Update", "navn_es", "varchar2", 255);
                conn.NewParameter("Update", "navn_fr", "varchar2", 255);
                conn.NewParameter("Update", "modul", "varchar2", 30);
                conn.NewParameter("Update", "kode", "varchar2", 255);
                conn.NewParameter("Update", "bilde", "varchar2", 255);
                conn.NewParameter("Update", "brukerid", "varchar2", 10);
                conn.NewParameter("Update", "avdeling", "varchar2", 10);
                conn.NewParameter("Update", "merk", "varchar2", 2000);
                conn.NewParameter("Update", "url", "varchar2", 255);
                conn.NewParameter("Update", "standard", "varchar2", 1);
                conn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);
                // These last two fill the where clause in its order: objectid first, then the
                // timestamp.
                conn.NewParameterOld("Update", "objectid", "int", 0);
                conn.NewParameterOld("Update", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Set objectcode from user input
        /// </summary>
        public virtual void SetObjectCode()
        {
            // Copies sobjectcode into the kode column of row i_datasetindex in the objekter table
            // when that row exists, whatever s_objecttablename says. It is virtual and Save calls
            // it first, so a subclass can place the code elsewhere before anything is written.
            if (ds_object.Tables["objekter"].Rows.Count > i_datasetindex)
            {
                //Update detail data
                ds_object.Tables["objekter"].Rows[i_datasetindex]["kode"] = sobjectcode;
            }

        }

        /// <summary>
        /// Update the parent of an object
        /// </summary>
        /// <param name="sobjectid"></param>
        /// <param name="snewparent"></param>
        /// <returns></returns>
        public string UpdateParent(string sobjectid, string snewparent)
        {
            // Moves object sobjectid under snewparent and saves at once, returning "OK" or the
            // message it also shows the user. Categories M, MD, MDM, AVDM and AVDMD move without
            // checks; any other category fetches the new parent through cCodeDescription and fails
            // with DBE_OBJECTEXISTS when a row with the same kode already sits under it. A new
            // parent of "0" puts the object at the root with parent 0.
            string retmessage = "OK";
            try
            {
                string scat, scode;
                int ilevel;
                // A fresh objekter table in a private dataset keeps this load apart from
                // ds_object, so pending changes on this object are neither saved nor disturbed.
                DataSet ds_temp = new DataSet();
                DataSet ds_temp1;
                DataRow dr;
                DataTable objtable = ObjectTable();
                ds_temp.Tables.Add(objtable);
                retmessage = activeconn.GetDataSet(ds_temp, "objekter", "select objectid, parent_objectid, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, modul, kode, bilde, brukerid, avdeling, merk, url, standard, " + cStartData.timestampfieldname + " from objekter where objectid = " + sobjectid);
                if (retmessage != "OK") { throw new DatabaseException(retmessage); }
                // If no row matches sobjectid, nothing changes and the "OK" from the load is
                // returned.
                if (ds_temp.Tables[0].Rows.Count > 0)
                {
                    scat = ds_temp.Tables[0].Rows[0]["kategori"].ToString();
                    scode = ds_temp.Tables[0].Rows[0]["kode"].ToString();
                    // ilevel holds the new parent id; a non-numeric snewparent throws
                    // FormatException, which the general catch below shows and returns as its
                    // message.
                    ilevel = Convert.ToInt32(snewparent);
                    if (ilevel != 0)
                    {
                        if (scat == "M" || scat == "MD" || scat == "MDM" || scat == "AVDM" || scat == "AVDMD")
                        {
                            ds_temp.Tables[0].Rows[0]["parent_objectid"] = snewparent;
                        }
                        else
                        {
                            cCodeDescription ocodedescription = new cCodeDescription(activeconn);
                            DataRow drParent = ocodedescription.GetObjectRow(ilevel);
                            string scatparent = drParent["kategori"].ToString();
                            ds_temp1 = new DataSet();
                            DataTable objtable1 = ObjectTable();
                            ds_temp1.Tables.Add(objtable1);
                            retmessage = "OK";
                            // Looks for rows already under the new parent with the same kode;
                            // ObjectSQLSelect only supplies the column list, chosen by the sign of
                            // sobjectid, and the where clause is appended here.
                            retmessage = activeconn.GetDataSet(ds_temp1, "objekter", ObjectSQLSelect(sobjectid) + " where parent_objectid = " + snewparent + " and kode = '" + scode + "'");
                            if (retmessage != "OK") { throw new DatabaseException(retmessage); }
                            if (ds_temp1.Tables[0].Rows.Count > 0)
                            {
                                // Throwing here leaves the row untouched and makes
                                // DBE_OBJECTEXISTS both the shown and the returned message.
                                throw new DatabaseException("DBE_OBJECTEXISTS");
                            }
                            ds_temp.Tables[0].Rows[0]["parent_objectid"] = snewparent;
                        }
                    }
                    else
                    {
                        // Parent 0 is written as a number; the other branches assign the string
                        // and let the int column convert it.
                        ds_temp.Tables[0].Rows[0]["parent_objectid"] = 0;
                    }
                    ds_temp.Tables[0].Rows[0]["kode"] = scode;
                    if (ds_temp.HasChanges(DataRowState.Modified))
                    {
                        // Each modified row gets a new JTTicks value in the timestamp column;
                        // ADO.NET keeps the value read from the database as the row's original
                        // version until changes are accepted.
                        for (int i = 0; i < objtable.Rows.Count; i++)
                        {
                            dr = objtable.Rows[i];
                            if (dr.RowState == DataRowState.Modified)
                            {
                                dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                            }
                        }
                        // The update command must be prepared on activeconn right before
                        // UpdateTable, because the handler holds only the command set last.
                        SetObject_UpdateCommand(activeconn);
                        retmessage = activeconn.UpdateTable(objtable);
                        if (retmessage != "OK") { throw new DatabaseException(retmessage); }
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                // A DatabaseException carries its own DatabaseMessage, which is both shown and
                // returned; any other exception goes through the general handler and returns its
                // Message.
                retmessage = dbex.DatabaseMessage;
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                retmessage = ex.Message;
                cUserMessage.ExceptionHandling(ex);
            }
            return retmessage;
        }

        /// <summary>
        /// Validate object before insert or update
        /// </summary>
        /// <param name="d_row"></param>
        /// <returns></returns>
        public string ValidateObject(DataRow d_row)
        {
            // Returns "OK" unless reading kode fails or gives a null reference; a row without a
            // kode column throws inside the try and returns DBEOBJECTNOTVALID. Save calls it for
            // every added objekter row and stops at the first result that is not "OK".
            string s_ret1 = "OK";
            try
            {
                if (d_row["kode"] == null)
                {
                    s_ret1 = "DBECODEMISSING";
                }
            }
            catch (Exception)
            {
                s_ret1 = "DBEOBJECTNOTVALID";
            }
            return s_ret1;
        }

        /// <summary>
        /// A new object under sParent, without a calling node.
        /// </summary>
        public void NewObject(string sParent, string scat)
        {
            // Same as the three-argument form, with no calling node.
            NewObject(sParent, scat, null);
        }

        /// <summary>
        /// Create a New object and add a new row in datatable (BE AWARE!! - IF CATEGORY IS 'KOMM' CHECK OVERLOADED FUNCTION IN cCodeDescription)
        /// </summary>
        /// <param name="sParent"></param>
        /// <param name="scat"></param>
        ///  <param name="call_node"></param>
        public virtual void NewObject(string sParent, string scat, cNodeType call_node)
        {
            // Reserves the next id from the handler, fills a new objekter row with that id, an
            // optional parent, the category and the current user, and adds it to ds_object;
            // nothing reaches the database until Save. On a DatabaseException the message is shown
            // and no row is added. Only DatabaseException is caught here, so other exceptions
            // reach the caller.
            int i_obj = 0;
            string s_ret = "OK";
            try
            {
                sobjcategory = scat;
                // sobjcategory is set before the id request, so it holds scat even when creation
                // fails later.
                s_ret = activeconn.NextObjectId(ref i_obj);
                if (s_ret != "OK") { throw new DatabaseException(s_ret); }
                objectrow = objecttable.NewRow();
                objectrow["objectid"] = i_obj;
                // A null or empty parent leaves parent_objectid unset in the new row.
                if (sParent != null && sParent.Length > 0)
                {
                    objectrow["parent_objectid"] = sParent;
                }
                objectrow["kategori"] = scat;
                objectrow["brukerid"] = cStartData.JTUser;

                //Check that the parent exists
                if (sParent != "0" && scat == "U")
                {
                    cCodeDescription codedescription = new cCodeDescription(activeconn);
                    if (codedescription.GetObjectRow(Convert.ToInt32(sParent)) == null)
                    {
                        throw new DatabaseException("DBEOBJECTNOTFOUND");
                    }
                }
                // Every new object starts at level 1 here, whatever the parent's level.
                i_objectlevel = 1;

                // objecttable is this same objekter table once CreateDataSet has run, so the row
                // goes into the table that created it, as ADO.NET requires; the id is cached only
                // after the add succeeds.
                ds_object.Tables["objekter"].Rows.Add(objectrow);
                sobjectid = i_obj.ToString();
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
        }

        /// <summary>
        /// Save Datatable to database
        /// </summary>
        /// <returns></returns>
        public virtual string Save()
        {
            // Writes ds_object's objekter and objekt_rel changes in a fixed order: modified rows,
            // then added rows, then deleted rows. Updates and inserts handle objekter before
            // objekt_rel, deletes remove relations first. Each step prepares its command right
            // before use and stops at the first result that is not "OK", which is returned. No
            // transaction is opened here, so steps finished before a failure stay written.
            string s_x = "OK";
            try
            {
                // Runs first so the code in sobjectcode reaches the row before the change states
                // are checked.
                SetObjectCode();

                DataTable objtable = ds_object.Tables["objekter"];
                DataTable objreltable = ds_object.Tables["objekt_rel"];
                DataRow dr;

                // HasChanges looks at the whole dataset, so a change in any of its tables starts
                // this block, and both tables are then passed to UpdateTable.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    for (int i = 0; i < objtable.Rows.Count; i++)
                    {
                        dr = objtable.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                        }
                    }
                    SetObject_UpdateCommand(activeconn);
                    s_x = activeconn.UpdateTable(objtable);
                    if (s_x != "OK") { throw new DatabaseException(s_x); }
                    // The relation commands come from cRelTables and are set just before their
                    // table is written, replacing the objekter command on the handler.
                    oRelTables.SetObjRel_UpdateCommand();
                    s_x = activeconn.UpdateTable(objreltable);
                    if (s_x != "OK") { throw new DatabaseException(s_x); }
                }
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    for (int i = 0; i < objtable.Rows.Count; i++)
                    {
                        dr = objtable.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            s_x = ValidateObject(dr);
                            if (s_x != "OK") { throw new DatabaseException(s_x); }
                            // Added rows get their first timestamp here; the insert command writes
                            // it with the other columns.
                            dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                        }
                    }
                    SetObject_InsertCommand(activeconn);
                    s_x = activeconn.InsertIntoTable(objtable);
                    if (s_x != "OK") { throw new DatabaseException(s_x); }
                    oRelTables.SetObjRel_InsertCommand();
                    s_x = activeconn.InsertIntoTable(objreltable);
                    if (s_x != "OK") { throw new DatabaseException(s_x); }
                }
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    // Relations are deleted before the object rows they point to, the reverse of
                    // the insert order.
                    oRelTables.SetObjRel_DeleteCommand();
                    s_x = activeconn.DeleteFromTable(objreltable);
                    if (s_x != "OK") { throw new DatabaseException(s_x); }
                    SetObject_DeleteCommand(activeconn);
                    s_x = activeconn.DeleteFromTable(objtable);
                    if (s_x != "OK") { throw new DatabaseException(s_x); }
                }
            }
            catch (DatabaseException dbex)
            {
                s_x = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_x = ex.Message;
            }
            return s_x;
        }

        /// <summary>
        /// Find Info needed to create a new relation
        /// </summary>
        /// <param name="sparam"></param>
        /// <param name="dsvar_object"></param>
        /// <param name="svar_obj"></param>
        /// <param name="s_reltablename"></param>
        /// <param name="svar_cat"></param>
        /// <param name="svar_var"></param>
        /// <param name="s_reltype"></param>
        /// <param name="s_relevent"></param>
        /// <returns></returns>
        public virtual string FindRelationInfo(string sparam, ref DataSet dsvar_object, out string svar_obj, out string s_reltablename, out string svar_cat, out string svar_var, out string s_reltype, out string s_relevent)
        {
            // Maps sparam to the relation target for a new document or image link and hands out
            // this object's dataset, id, category and variant. Doc, DocTemplate, DocFromDB,
            // DocLink and DocFromIDA give objekt_rel with type DOC; Image and ImageFromDB give
            // IMG. Plain Doc or Image give event New, the other names NewRel_Doc or NewRel_Image.
            // Any other sparam leaves every output null and the method still returns "OK".
            string s_ret = "OK";
            s_reltablename = null;
            s_reltype = null;
            s_relevent = null;
            // dsvar_object is a ref parameter but is cleared first, so the caller's dataset is
            // replaced by null unless a relation type is found.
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
                    {
                        s_relevent = "New";
                    }
                    else
                    {
                        s_relevent = "NewRel_Doc";
                    }
                }
                else if (sparam == "Image" || sparam == "ImageFromDB")
                {
                    s_reltablename = "objekt_rel";
                    s_reltype = "IMG";
                    if (sparam == "Image")
                    {
                        s_relevent = "New";
                    }
                    else
                    {
                        s_relevent = "NewRel_Image";
                    }
                }
                if (s_reltablename != null)
                {
                    // Outputs are filled only when a relation table was chosen; for example
                    // ImageFromDB yields objekt_rel, IMG and NewRel_Image plus ds_object,
                    // sobjectid, sobjcategory and sobjvariant.
                    dsvar_object = ds_object;
                    svar_obj = sobjectid;
                    svar_cat = sobjcategory;
                    svar_var = sobjvariant;
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return s_ret;
        }

        /// <summary>
        /// Create a table that support an object
        /// </summary>
        /// <returns></returns>
        public DataTable ObjectTable()
        {
            // Builds a new, empty objekter DataTable with fourteen columns: int objectid and
            // parent_objectid, string columns for category, the names, code, picture and user, and
            // the timestamp column named by cStartData. Each call makes a separate table because a
            // DataTable can belong to only one DataSet; the result is null if building fails.
            DataTable dt;
            try
            {
                dt = new DataTable("objekter");
                dt.Columns.Add(new DataColumn("objectid", typeof(int)));
                dt.Columns.Add(new DataColumn("parent_objectid", typeof(int)));
                dt.Columns.Add(new DataColumn("kategori", typeof(string)));
                dt.Columns.Add(new DataColumn("navn", typeof(string)));
                dt.Columns.Add(new DataColumn("navn_no", typeof(string)));
                // Columns added without a type default to string in ADO.NET, the same as the typed
                // string columns around them.
                dt.Columns.Add(new DataColumn("navn_en"));
                dt.Columns.Add(new DataColumn("navn_se"));
                dt.Columns.Add(new DataColumn("navn_de"));
                dt.Columns.Add(new DataColumn("navn_es"));
                dt.Columns.Add(new DataColumn("navn_fr"));
                dt.Columns.Add(new DataColumn("kode", typeof(string)));
                dt.Columns.Add(new DataColumn("bilde", typeof(string)));
                dt.Columns.Add(new DataColumn("brukerid", typeof(string)));
                // The timestamp column is last; Save and UpdateParent write JTTicks values into it
                // as text.
                dt.Columns.Add(new DataColumn(cStartData.timestampfieldname, typeof(string)));
            }
            catch (Exception)
            {
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Create new properties
        /// </summary>
        /// <param name="s_proptype"></param>
        public virtual void NewProperties(string s_proptype)
        {
        }

        /// <summary>
        /// Create DataSet to support object
        /// </summary>
        protected virtual void CreateDataSet()
        {
            // Creates ds_object if needed, adds a fresh objekter table, keeps it in objecttable,
            // and lets a new cRelTables add its relation tables to the same dataset. Calling it
            // twice on one dataset would add a second objekter table, which ADO.NET rejects as a
            // duplicate name; any exception here sets ds_object to null. The constructors call it
            // before GetData or GetObjectConfig.
            try
            {
                if (ds_object == null)
                {
                    ds_object = new DataSet();
                }
                objecttable = ObjectTable();
                ds_object.Tables.Add(objecttable);
                oRelTables = new cRelTables(activeconn);
                // ObjRelDataSet receives the dataset by ref and adds its tables to it; Save later
                // reads objekt_rel from this dataset.
                oRelTables.ObjRelDataSet(ref ds_object);
            }
            catch (Exception)
            {
                ds_object = null;
            }
        }

        public virtual bool DataFieldNotEmpty(string s_datafield, string s_controlname)
        {
            // Hook that accepts every field in the base class.
            return true;
        }

        /// <summary>
        /// Get datarow
        /// </summary>
        /// <param name="s_objectid"></param>
        /// <returns></returns>
        public DataRow GetObjectDataRow(string s_objectid)
        {
            // Loads one objekter row by id into a private dataset and returns it, or returns null
            // after showing a message. An empty result always reports DBE_DATANOTFOUND, even when
            // GetDataSet returned another message. The row belongs to that private dataset, not to
            // ds_object, so changing it does not mark this object as changed.
            string s_ret = "OK";
            DataRow dr_ret = null;
            try
            {
                DataSet ds_temp = new DataSet();
                DataTable objtable = ObjectTable();
                ds_temp.Tables.Add(objtable);
                // ObjectSQL picks the plain or the language-specific name column from the sign of
                // the id.
                s_ret = activeconn.GetDataSet(ds_temp, "objekter", ObjectSQL(s_objectid));
                if (ds_temp.Tables["objekter"].Rows.Count == 0)
                {
                    s_ret = "DBE_DATANOTFOUND";
                }
                else
                {
                    dr_ret = ds_temp.Tables["objekter"].Rows[0];
                }
                // The status check runs after the row count, so a row that did arrive is returned
                // only when the load also reported "OK".
                if (s_ret != "OK") { throw new DatabaseException(s_ret); }
            }
            catch (DatabaseException dex)
            {
                cUserMessage.ShowMessage(dex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return dr_ret;
        }

        /// <summary>
        /// Delete Data
        /// </summary>
        public virtual string DeleteData()
        {
            // Hook; the base class deletes nothing and reports success.
            return "OK";
        }

        public virtual void AfterPrint()
        {
        }

        /// <summary>
        /// Get data for object from where nodecode = ObjectID
        /// </summary>
        /// <param name="s_nodecode"></param>
        public virtual void GetData(string s_nodecode)
        {
            // Loads the objekter row for s_nodecode into ds_object and takes the category from it.
            // It returns at once, without a message, when s_nodecode does not parse as an int, so
            // null, empty or non-numeric codes leave the object empty. With a row found the level
            // becomes 1; without one ObjectFound stays false. Errors are shown to the user, not
            // returned.
            string s_x = "OK";
            int i_obj = 0;
            if (!int.TryParse(s_nodecode, out i_obj)) { return; }
            try
            {
                // Fixes the table name so ObjectFound and ObjectID read objekter.
                s_objecttablename = "objekter";
                if (s_nodecode == null || s_nodecode.Length == 0)
                {
                    sobjectid = "0";
                }
                else
                {
                    sobjectid = s_nodecode;
                }
                // Rows go into ds_object's objekter table, which CreateDataSet must have added
                // first.
                s_x = activeconn.GetDataSet(ds_object, "objekter", ObjectSQL(sobjectid));
                int i_antrows = ds_object.Tables["objekter"].Rows.Count;
                if (s_x != "OK") { throw new DatabaseException(s_x); }
                if (i_antrows > 0)
                {
                    i_objectlevel = 1;
                    // Only row 0 is read; its kategori becomes the object's category.
                    sobjcategory = ds_object.Tables["objekter"].Rows[0]["kategori"].ToString();
                }
            }
            catch (DatabaseException dex)
            {
                cUserMessage.ShowMessage(dex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        public virtual bool GetNodeData(cNodeType jtnode)
        {
            // Hook; the base class has no node-specific data and returns false.
            return false;
        }

        /// <summary>
        /// Update object name, and the code when the node shows its code
        /// </summary>
        /// <param name="conn">Provide an active data connection object</param>
        /// <param name="thisnode">Provide the node needing its name changed</param>
        /// <param name="s_newtext">Provide the new name of the node</param>
        /// <returns></returns>
        public static string UpdateObjectName(DatabaseHandler conn, cNodeType thisnode, string s_newtext)
        {
            // Renames an objekter row inside its own transaction, returning "OK" or the database
            // message. When the node shows its code, s_newtext must be "code - name": the part
            // before the first " - " becomes kode and the rest navn. Example: "P100 - Pump" gives
            // i_pos 4, code "P100" and name "Pump". Without a code display the whole text becomes
            // navn.
            string s_ret = "OK";

            string s_cmd;
            int i_changed = 0;
            try
            {
                int i_pos = s_newtext.IndexOf(" - ");
                string s_newname = s_newtext;
                if (thisnode.ShowCode)
                {
                    // A missing separator returns the user message at once, before any transaction
                    // starts.
                    if (i_pos < 0)
                        return cJTApplicationText.GetUserMessage("NOTVALIDOBJCODE");
                    // i_pos equals the code length, so codes of up to 30 characters pass, matching
                    // the size 30 of the kode parameter. A longer code throws a plain Exception
                    // that this method does not catch, so it reaches the caller.
                    if (i_pos > 30)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTVALIDOBJCODE"));
                    }
                    string s_newcode = s_newtext.Substring(0, i_pos);
                    s_newname = s_newtext.Substring(i_pos + 3);
                    s_cmd = "update objekter set navn = ?, kode = ? where objectid = ? ";
                    // The transaction begins only after the text has been split, so the early
                    // exits leave nothing to roll back.
                    conn.BeginTransaction();
                    conn.NewUpdateCommand(s_cmd);
                    conn.NewParameterValue("Update", "navn", "varchar2", 255, s_newname);
                    conn.NewParameterValue("Update", "kode", "varchar2", 30, s_newcode);
                    conn.NewParameterValue("Update", "objectid", "int", 0, Convert.ToInt32(thisnode.NodeCode));
                }
                else
                {
                    s_cmd = "update objekter set navn = ? where objectid = ? ";
                    conn.BeginTransaction();
                    conn.NewUpdateCommand(s_cmd);
                    conn.NewParameterValue("Update", "navn", "varchar2", 255, s_newname);
                    conn.NewParameterValue("Update", "objectid", "int", 0, Convert.ToInt32(thisnode.NodeCode));
                }
                // Only a DatabaseException triggers the rollback; the count in i_changed is not
                // checked, so zero matched rows still commits and returns "OK".
                s_ret = conn.ExecuteUpdateSQL(ref i_changed);
                if (s_ret != "OK") { throw new DatabaseException(s_ret); }
                conn.Commit();
            }
            catch (DatabaseException edb)
            {
                conn.Rollback();
                s_ret = edb.DatabaseMessage;
            }
            return s_ret;
        }

        /// <summary>
        /// Insert New Object (BE AWARE!! - IF CATEGORY IS 'KOMM' CHECK OVERLOADED FUNCTION IN cCodeDescription)
        /// </summary>
        /// <param name="conn">Provide an active data connection object</param>
        /// <param name="s_cat">Category - e.g. U</param>
        /// <param name="s_code">Object Code</param>
        /// <param name="s_name">Object Name</param>
        /// <param name="s_parent">Object PARENT ID</param>
        /// <param name="i_obj">OUT parameter with OBJECT ID</param>
        /// <param name="s_dep">Department</param>
        /// <returns></returns>
        public static string InsertNewObject(DatabaseHandler conn, string s_cat, string s_code, string s_name,
            string s_parent, ref int i_obj, string s_dep)
        {
            // Inserts one objekter row directly, in its own transaction, and returns its new id
            // through i_obj. A null or empty code becomes "FOLDER" and a null department becomes
            // an empty string. The id is reserved before the transaction starts; on a
            // DatabaseException the transaction is rolled back, i_obj becomes 0 and the message is
            // returned.
            string s_ret = "OK";
            string sql;
            int i_lines = 0;
            string seldep = s_dep;
            string setcode = s_code;
            if (setcode == null || setcode.Length == 0)
            {
                setcode = "FOLDER";
            }
            if (s_dep == null)
            {
                seldep = "";
            }
            try
            {
                int iobj = 0;
                s_ret = conn.NextObjectId(ref iobj);
                if (s_ret != "OK") { throw new DatabaseException(s_ret); }
                // The transaction covers only the insert; reserving the id above is outside it.
                conn.BeginTransaction();
                sql = "insert into objekter (objectid, parent_objectid, kategori, navn, kode, brukerid, avdeling, " + cStartData.timestampfieldname + ") "
                    + "values (?,?,?,?,?,?,?,?)";
                conn.NewInsertCommand(sql);
                conn.NewParameterValue("Insert", "objectid", "int", 0, iobj);
                // Convert.ToInt32 turns a null s_parent into 0, so such an object is inserted at
                // the root.
                conn.NewParameterValue("Insert", "parent_objectid", "int", 0, Convert.ToInt32(s_parent));
                conn.NewParameterValue("Insert", "kategori", "varchar2", 10, s_cat);
                conn.NewParameterValue("Insert", "navn", "varchar2", 255, s_name);
                conn.NewParameterValue("Insert", "kode", "varchar2", 30, setcode);
                conn.NewParameterValue("Insert", "brukerid", "varchar2", 30, cStartData.JTUser);
                conn.NewParameterValue("Insert", "avdeling", "varchar2", 10, seldep);
                // The timestamp is set here because the row is written directly rather than
                // through Save.
                conn.NewParameterValue("Insert", cStartData.timestampfieldname, "varchar2", 30, cFunctions.JTTicks().ToString());
                s_ret = conn.ExecuteInsertSQL(ref i_lines);
                if (s_ret != "OK") { throw new DatabaseException(s_ret); }
                conn.Commit();
                // i_obj is set only after the commit, so callers never receive an id for a row
                // that was rolled back.
                i_obj = iobj;
            }
            catch (DatabaseException edb)
            {
                conn.Rollback();
                s_ret = edb.DatabaseMessage;
                i_obj = 0;
            }
            return s_ret;
        }

        /// <summary>
        /// Insert New Object Relation
        /// </summary>
        /// <param name="conn">Pass an active data connection object</param>
        /// <param name="s_obj1">First Object id</param>
        /// <param name="s_obj2">Second Object id</param>
        /// <param name="s_objrel">Relation type</param>
        /// <returns></returns>
        public static string InsertNewObjectRelation(DatabaseHandler conn, string s_obj1, string s_obj2, string s_objrel)
        {
            // Inserts one objekt_rel row linking two object ids with a relation type, returning
            // "OK" or the database message. It starts and commits no transaction itself. Both ids
            // must be numeric text; Convert.ToInt32 turns null into 0.
            string s_ret = "OK";
            string sql;
            int i_lines = 0;
            try
            {
                sql = "insert into objekt_rel (objectid1, objectid2, reltype) values (?, ?, ?)";
                conn.NewInsertCommand(sql);
                conn.NewParameterValue("Insert", "objectid1", "int", 0, Convert.ToInt32(s_obj1));
                conn.NewParameterValue("Insert", "objectid2", "int", 0, Convert.ToInt32(s_obj2));
                conn.NewParameterValue("Insert", "reltype", "varchar2", 10, s_objrel);
                s_ret = conn.ExecuteInsertSQL(ref i_lines);
                if (s_ret != "OK") { throw new DatabaseException(s_ret); }
            }
            catch (DatabaseException edb)
            {
                s_ret = edb.DatabaseMessage;
            }
            return s_ret;
        }

        /// <summary>
        /// Delete Object
        /// </summary>
        /// <param name="conn">Provide an active data connection object</param>
        /// <param name="s_object">Provide the object that needs deleting</param>
        /// <returns></returns>
        public static string DeleteObject(DatabaseHandler conn, string s_object)
        {
            // Deletes an object and every objekt_rel row naming it on either side, in one
            // transaction. Relations go first, then the objekter row; a failure in either rolls
            // both back and returns the message. Deleting an id that does not exist still commits
            // and returns "OK", since the affected counts are not checked.
            string s_ret = "OK";
            string s_cmd;
            int i_changed = 0;
            try
            {
                conn.BeginTransaction();
                // One statement removes the relations where the object is first or second, so no
                // link to a deleted object is left in objekt_rel.
                s_cmd = "delete from objekt_rel where objectid1 = " + s_object + " or objectid2 = " + s_object;
                conn.NewDeleteCommand(s_cmd);
                s_ret = conn.ExecuteDeleteSQL(ref i_changed);
                if (s_ret != "OK") { throw new DatabaseException(s_ret); }
                s_cmd = "delete from objekter where objectid = " + s_object;
                conn.NewDeleteCommand(s_cmd);
                s_ret = conn.ExecuteDeleteSQL(ref i_changed);
                if (s_ret != "OK") { throw new DatabaseException(s_ret); }
                conn.Commit();
            }
            catch (DatabaseException edb)
            {
                conn.Rollback();
                s_ret = edb.DatabaseMessage;
            }
            return s_ret;
        }

        protected virtual string CheckObjectProp(string s_value)
        {
            // Hook; the base class accepts every property value.
            return "OK";
        }

        /// <summary>
        /// Get config information
        /// </summary>
        /// <param name="scat"></param>
        /// <param name="i_objectlevel"></param>
        public void GetObjectConfig(string scat, int i_objectlevel)
        {
            // Finds the objektkonfig entry for a category and level and stores its navn in
            // sobj_name and its viskode in sshowcode. Search order: the object's own variant when
            // sobjvariant is set; then, if cStartData.ConfigType is non-empty, the STD entry in
            // objektkonfig_spesial for that setup; then the plain STD entry. Only the first
            // matching row is used; when nothing matches both fields keep their old values. The
            // parameter i_objectlevel hides the field of that name.
            try
            {
                DataSet conobj;
                string mysql;
                string retMessage = "OK";
                bool found = false;

                conobj = new DataSet();
                // Example: variant "X" with no matching row and an empty ConfigType leads straight
                // to the STD query on objektkonfig.
                if (sobjvariant != null && sobjvariant.Length > 0)
                {
                    mysql = "select kategori, nivaa, navn, type, viskode from objektkonfig where kategori = '" + scat + "' and nivaa = " + i_objectlevel.ToString() + " and type = '" + sobjvariant + "'";
                    retMessage = activeconn.GetDataSet(conobj, "objektkonfig", mysql);
                    if (retMessage != "OK") { throw new DatabaseException(retMessage); }
                    if (conobj.Tables["objektkonfig"].Rows.Count > 0)
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    if (cStartData.ConfigType.Length > 0)
                    {
                        mysql = "select kategori, nivaa, navn, type, viskode from objektkonfig_spesial where oppsett = '" + cStartData.ConfigType + "' and kategori = '" + scat + "' and nivaa = " + i_objectlevel.ToString() + " and type = 'STD'";
                        // Every query fills the same objektkonfig table, which is still empty
                        // whenever an earlier step found nothing, so row 0 always comes from the
                        // step that matched.
                        retMessage = activeconn.GetDataSet(conobj, "objektkonfig", mysql);
                        if (retMessage != "OK") { throw new DatabaseException(retMessage); }
                        if (conobj.Tables["objektkonfig"].Rows.Count == 0)
                        {
                            mysql = "select kategori, nivaa, navn, type, viskode from objektkonfig where kategori = '" + scat + "' and nivaa = " + i_objectlevel.ToString() + " and type = 'STD'";
                            retMessage = activeconn.GetDataSet(conobj, "objektkonfig", mysql);
                            if (retMessage != "OK") { throw new DatabaseException(retMessage); }
                        }
                    }
                    else
                    {
                        mysql = "select kategori, nivaa, navn, type, viskode from objektkonfig where kategori = '" + scat + "' and nivaa = " + i_objectlevel.ToString() + " and type = 'STD'";
                        retMessage = activeconn.GetDataSet(conobj, "objektkonfig", mysql);
                        if (retMessage != "OK") { throw new DatabaseException(retMessage); }
                    }
                }
                if (conobj.Tables["objektkonfig"].Rows.Count > 0)
                {
                    // Both fields are set together from one row, so name and show-code setting
                    // always belong to the same entry.
                    sobj_name = conobj.Tables["objektkonfig"].Rows[0]["navn"].ToString();
                    sshowcode = conobj.Tables["objektkonfig"].Rows[0]["viskode"].ToString();
                }
                conobj.Dispose();
            }
            catch (DatabaseException dex)
            {
                cUserMessage.ShowMessage(dex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        public virtual string SaveQuery(ref int i_txtobj, string s_name)
        {
            // Stores a user query in one transaction: cDBDoc.InsertUserQuery saves ds_object as a
            // document and sets i_txtobj, then a brukersporringer row links the current user,
            // sobjcategory and s_name to it through xml_id. indeks and parent_objectid are 0 and
            // the SQL text, variant and table fields are empty. A DatabaseException rolls both
            // inserts back and returns its message; other exceptions reach the caller.
            string retmessage = "OK";
            try
            {
                int myAnt = 0;
                string mySQL;
                activeconn.BeginTransaction();
                retmessage = cDBDoc.InsertUserQuery(activeconn, ref i_txtobj, ds_object);
                if (retmessage != "OK") { throw new DatabaseException(retmessage); }
                mySQL = "insert into brukersporringer (brukerid, indeks, kategori, navn, xml_id, parent_objectid, sql_tekst, objvariant, objtabell) values (?,?,?,?,?,?,?,?,?)";
                activeconn.NewInsertCommand(mySQL);
                activeconn.NewParameterValue("Insert", "brukerid", "varchar2", 30, cStartData.JTUser);
                activeconn.NewParameterValue("Insert", "indeks", "int", 0, 0);
                activeconn.NewParameterValue("Insert", "kategori", "varchar2", 10, sobjcategory);
                activeconn.NewParameterValue("Insert", "navn", "varchar2", 255, s_name);
                // xml_id takes the id that InsertUserQuery returned through the ref parameter,
                // which is why the document insert must come first.
                activeconn.NewParameterValue("Insert", "xml_id", "int", 0, i_txtobj);
                activeconn.NewParameterValue("Insert", "parent_objectid", "int", 0, 0);
                activeconn.NewParameterValue("Insert", "sql_tekst", "varchar2", 4000, "");
                activeconn.NewParameterValue("Insert", "objvariant", "varchar2", 10, "");
                activeconn.NewParameterValue("Insert", "objtabell", "varchar2", 255, "");
                retmessage = activeconn.ExecuteInsertSQL(ref myAnt);
                if (retmessage != "OK") { throw new DatabaseException(retmessage); }
                activeconn.Commit();
            }
            catch (DatabaseException dbex)
            {
                activeconn.Rollback();
                retmessage = dbex.DatabaseMessage;
            }
            return retmessage;
        }

        public virtual string UpdateSkjemaListe()
        {
            // Reloads the t264kvittskjema rows of ds_object for the current ObjectID. Existing
            // rows are cleared first so the list holds exactly what the query returns; the table
            // must already be in ds_object, and any error, including its absence, comes back as
            // the message.
            string retmessage = "OK";
            try
            {
                ds_object.Tables["t264kvittskjema"].Rows.Clear();
                retmessage = activeconn.GetDataSet(ds_object, "t264kvittskjema", oRelTables.Select_t264kvittskjema + " where objectid = " + ObjectID);
                if (retmessage != "OK") { throw new DatabaseException(retmessage); }
            }
            catch (DatabaseException dbex)
            {
                retmessage = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retmessage = ex.Message;
            }
            return retmessage;
        }

        /// <summary>
        /// Set Object variant
        /// </summary>
        /// <returns></returns>
        public virtual string SetObjectVariant()
        {
            // Base variant; subclasses can return another type.
            return "STD";
        }

        /// <summary>
        /// Transfer BLOB fields from "template" to the new object
        /// </summary>
        /// <param name="ds_template">Dataset containing template data</param>
        /// <param name="s_blobevent">What event is used to create the new document</param>
        /// <param name="s_eventtype">Where in the application is this event fired</param>
        /// <returns></returns>
        protected string TransferBLOBfields(DataSet ds_template, string s_blobevent, string s_eventtype)
        {
            // Copies rich-text BLOB columns from a template dataset to the database rows of this
            // new object through cDBDoc.TransferOneBLOB, and writes the matching *_format columns
            // into ds_object. Job texts depend on s_blobevent: CreateJobFromJobSpes and
            // CopyJobSpes copy from the template's job specification, CopyJob from the template's
            // job. Condition texts (aksjon_tekst) are then copied for each pair of template and
            // object condition rows sharing tilst_objectid. The first failing transfer stops the
            // method and its message is returned.
            string sMessage = "OK";
            try
            {
                if ((s_blobevent == "CreateJobFromJobSpes" || s_blobevent == "CopyJobSpes"))
                {
                    // Target table: the job table for CreateJobFromJobSpes, the job specification
                    // table for CopyJobSpes.
                    string s_table = "t24jobb_historikk";
                    if (s_blobevent == "CopyJobSpes")
                    {
                        s_table = "t29jobb_spesifikasjon";
                    }
                    // Missing template tables or rows simply skip this block; they are not an
                    // error.
                    if (ds_template.Tables["t29jobb_spesifikasjon"] != null)
                    {
                            if (ds_template.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
                            {
                                DataRow dr_js = ds_template.Tables["t29jobb_spesifikasjon"].Rows[0];

                                string jobspesformat = dr_js["tekst_format"].ToString();
                                string bloc_field = "";
                                // Keys are string arrays of id values, here one objectid each,
                                // taken from row 0 of the template table and of the target table
                                // in ds_object.
                                string[] s_js = { cFunctions.ObjectIdToString(dr_js["objectid"]) };
                                string[] s_jb = { cFunctions.ObjectIdToString(ds_object.Tables[s_table].Rows[0]["objectid"]) };
                                // The template's tekst goes into tekst for event type
                                // New_WorkOrderFromTemplate or for CopyJobSpes, and into jobspes_t
                                // otherwise; for example CreateJobFromJobSpes with any other event
                                // type fills jobspes_t and jobspes_t_format.
                                if (s_eventtype == "New_WorkOrderFromTemplate" || s_blobevent == "CopyJobSpes")
                                {
                                    bloc_field = "tekst";
                                }
                                else
                                {
                                    bloc_field = "jobspes_t";
                                }
                                sMessage = cDBDoc.TransferOneBLOB(activeconn, s_js, dr_js.Table.TableName, "tekst", s_jb, s_table, bloc_field, jobspesformat);
                                if (sMessage != "OK") { throw new DatabaseException(sMessage); }
                                // The format column name is built from the target field, so tekst
                                // pairs with tekst_format and jobspes_t with jobspes_t_format; the
                                // value is only set in ds_object and is saved with it later.
                                ds_object.Tables[s_table].Rows[0][bloc_field + "_format"] = jobspesformat;

                                // hms_tekst always goes into hms_tekst, whichever field the event
                                // chose above.
                                jobspesformat = dr_js["hms_tekst_format"].ToString();
                                bloc_field = "hms_tekst";
                                sMessage = cDBDoc.TransferOneBLOB(activeconn, s_js, dr_js.Table.TableName, "hms_tekst", s_jb, s_table, bloc_field, jobspesformat);
                                if (sMessage != "OK") { throw new DatabaseException(sMessage); }
                                ds_object.Tables[s_table].Rows[0][bloc_field + "_format"] = jobspesformat;
                            }
                     }
                }

                // CopyJob copies three text columns one to one between job rows, each followed by
                // its format column.
                if ((s_blobevent == "CopyJob"
                    ) && ds_template.Tables["t24jobb_historikk"] != null)
                {
                    if (ds_template.Tables["t24jobb_historikk"].Rows.Count > 0)
                    {
                        DataRow dr_js = ds_template.Tables["t24jobb_historikk"].Rows[0];
                        string[] s_js = { cFunctions.ObjectIdToString(dr_js["objectid"]) };
                        string[] s_jb = { cFunctions.ObjectIdToString(ds_object.Tables["t24jobb_historikk"].Rows[0]["objectid"]) };
                        sMessage = cDBDoc.TransferOneBLOB(activeconn, s_js, "t24jobb_historikk",
                            "tekst", s_jb, "t24jobb_historikk", "tekst", dr_js["tekst_format"].ToString());
                        if (sMessage != "OK") { throw new DatabaseException(sMessage); }
                        ds_object.Tables["t24jobb_historikk"].Rows[0]["tekst_format"] = dr_js["tekst_format"].ToString();
                        sMessage = cDBDoc.TransferOneBLOB(activeconn, s_js, "t24jobb_historikk",
                            "hms_tekst", s_jb, "t24jobb_historikk", "hms_tekst", dr_js["hms_tekst_format"].ToString());
                        if (sMessage != "OK") { throw new DatabaseException(sMessage); }
                        ds_object.Tables["t24jobb_historikk"].Rows[0]["hms_tekst_format"] = dr_js["hms_tekst_format"].ToString();
                        sMessage = cDBDoc.TransferOneBLOB(activeconn, s_js, "t24jobb_historikk",
                            "jobspes_t", s_jb, "t24jobb_historikk", "jobspes_t", dr_js["jobspes_t_format"].ToString());
                        if (sMessage != "OK") { throw new DatabaseException(sMessage); }
                        ds_object.Tables["t24jobb_historikk"].Rows[0]["jobspes_t_format"] = dr_js["jobspes_t_format"].ToString();
                    }
                }
                // Dataset tables carry _t and _s suffixes, while the table names passed to
                // TransferOneBLOB are the base database names.
                if (ds_template.Tables["t246js_tilstander_t"] != null)
                {
                    if (ds_template.Tables["t246js_tilstander_t"].Rows.Count > 0
                        && ds_object.Tables["t161tilstander_verdi_t"] != null)
                    {
                        if (ds_object.Tables["t161tilstander_verdi_t"].Rows.Count > 0)
                        {
                            foreach (DataRow dr_tv in ds_template.Tables["t246js_tilstander_t"].Rows)
                            {
                                // The source key for this table has three parts: the condition id,
                                // the job specification id and the fixed flag "N"; the target key
                                // has the condition id and verdinr.
                                string[] s_tilst1 = { cFunctions.ObjectIdToString(dr_tv["tilst_objectid"])
                                                    , cFunctions.ObjectIdToString(dr_tv["js_objectid"])
                                                    , "N"};
                                // Every object row is compared with every template row, so a
                                // template condition matching several object rows is copied to
                                // each of them.
                                foreach (DataRow dr_tn in ds_object.Tables["t161tilstander_verdi_t"].Rows)
                                {
                                    if (cFunctions.ObjectIdToString(dr_tv["tilst_objectid"])
                                        == cFunctions.ObjectIdToString(dr_tn["tilst_objectid"]))
                                    {
                                        string[] s_tilst2 = {
                                            cFunctions.ObjectIdToString(dr_tn["tilst_objectid"])
                                            , cFunctions.ObjectIdToString(dr_tn["verdinr"]) };
                                        sMessage = cDBDoc.TransferOneBLOB(activeconn, s_tilst1, "t246js_tilstander",
                                            "aksjon_tekst", s_tilst2, "t161tilstander_verdi", "aksjon_tekst", dr_tv["aksjon_tekst_format"].ToString());
                                        if (sMessage != "OK") { throw new DatabaseException(sMessage); }
                                    }
                                }
                            }
                        }
                    }
                }
                if (ds_template.Tables["t246js_tilstander_s"] != null)
                {
                    if (ds_template.Tables["t246js_tilstander_s"].Rows.Count > 0
                        && ds_object.Tables["t161tilstander_verdi_s"] != null)
                    {
                        if (ds_object.Tables["t161tilstander_verdi_s"].Rows.Count > 0)
                        {
                            foreach (DataRow dr_tv in ds_template.Tables["t246js_tilstander_s"].Rows)
                            {
                                string[] s_tilst1 = {
                                    cFunctions.ObjectIdToString(dr_tv["tilst_objectid"])
                                    , cFunctions.ObjectIdToString(dr_tv["js_objectid"])
                                    , "N" };
                                foreach (DataRow dr_tn in ds_object.Tables["t161tilstander_verdi_s"].Rows)
                                {
                                    if (cFunctions.ObjectIdToString(dr_tv["tilst_objectid"])
                                        == cFunctions.ObjectIdToString(dr_tn["tilst_objectid"]))
                                    {
                                        string[] s_tilst2 = {
                                            cFunctions.ObjectIdToString(dr_tn["tilst_objectid"])
                                            , cFunctions.ObjectIdToString(dr_tn["verdinr"])
                                        };
                                        sMessage = cDBDoc.TransferOneBLOB(activeconn, s_tilst1, "t246js_tilstander",
                                            "aksjon_tekst", s_tilst2, "t161tilstander_verdi", "aksjon_tekst", dr_tv["aksjon_tekst_format"].ToString());
                                        if (sMessage != "OK") { throw new DatabaseException(sMessage); }
                                    }
                                }
                            }
                        }
                    }
                }
                if (ds_template.Tables["t161tilstander_verdi_t"] != null)
                {
                    if (ds_template.Tables["t161tilstander_verdi_t"].Rows.Count > 0 && ds_object.Tables["t161tilstander_verdi_t"] != null)
                    {
                        if (ds_object.Tables["t161tilstander_verdi_t"].Rows.Count > 0)
                        {
                            foreach (DataRow dr_tv in ds_template.Tables["t161tilstander_verdi_t"].Rows)
                            {
                                // Between two value tables both keys consist of the condition id
                                // and verdinr.
                                string[] s_tilst1 = { cFunctions.ObjectIdToString(dr_tv["tilst_objectid"])
                                                    , cFunctions.ObjectIdToString(dr_tv["verdinr"])};
                                foreach (DataRow dr_tn in ds_object.Tables["t161tilstander_verdi_t"].Rows)
                                {
                                    if (cFunctions.ObjectIdToString(dr_tv["tilst_objectid"])
                                        == cFunctions.ObjectIdToString(dr_tn["tilst_objectid"]))
                                    {
                                        string[] s_tilst2 = {
                                            cFunctions.ObjectIdToString(dr_tn["tilst_objectid"])
                                            , cFunctions.ObjectIdToString(dr_tn["verdinr"])
                                        };
                                        sMessage = cDBDoc.TransferOneBLOB(activeconn, s_tilst1, "t161tilstander_verdi",
                                            "aksjon_tekst", s_tilst2, "t161tilstander_verdi", "aksjon_tekst", dr_tv["aksjon_tekst_format"].ToString());
                                        if (sMessage != "OK") { throw new DatabaseException(sMessage); }
                                    }
                                }
                            }
                        }
                    }
                }
                if (ds_template.Tables["t161tilstander_verdi_s"] != null)
                {
                    if (ds_template.Tables["t161tilstander_verdi_s"].Rows.Count > 0 && ds_object.Tables["t161tilstander_verdi_s"] != null)
                    {
                        if (ds_object.Tables["t161tilstander_verdi_s"].Rows.Count > 0)
                        {
                            foreach (DataRow dr_tv in ds_template.Tables["t161tilstander_verdi_s"].Rows)
                            {
                                string[] s_tilst1 = {
                                    cFunctions.ObjectIdToString(dr_tv["tilst_objectid"])
                                    , cFunctions.ObjectIdToString(dr_tv["verdinr"])
                                };
                                foreach (DataRow dr_tn in ds_object.Tables["t161tilstander_verdi_s"].Rows)
                                {
                                    if (cFunctions.ObjectIdToString(dr_tv["tilst_objectid"])
                                        == cFunctions.ObjectIdToString(dr_tn["tilst_objectid"]))
                                    {
                                        string[] s_tilst2 = {
                                            cFunctions.ObjectIdToString(dr_tn["tilst_objectid"])
                                            , cFunctions.ObjectIdToString(dr_tn["verdinr"])
                                        };
                                        sMessage = cDBDoc.TransferOneBLOB(activeconn, s_tilst1, "t161tilstander_verdi",
                                            "aksjon_tekst", s_tilst2, "t161tilstander_verdi", "aksjon_tekst", dr_tv["aksjon_tekst_format"].ToString());
                                        if (sMessage != "OK") { throw new DatabaseException(sMessage); }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                sMessage = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
            }
            return sMessage;
        }

        public void SaveHistory(DataRow dr)
        {
            // Builds a text log of the changes in dr and puts it in front of the row's historikk
            // column, newest entries first. Only tables present in ds_object with a historikk
            // column are handled. A column counts as changed when its original and current values
            // differ as strings; dr needs an original version, which rows still in Added state
            // lack, so calling this for them throws.
            if (ds_object.Tables[dr.Table.TableName] != null)
            {
                if (ds_object.Tables[dr.Table.TableName].Columns.Contains("historikk"))
                {
                    string s_state = dr["historikk"].ToString();
                    string s_history = "";
                    foreach (DataColumn dc in ds_object.Tables[dr.Table.TableName].Columns)
                    {
                        // endret_av, endret_dato, the timestamp column and historikk itself never
                        // produce entries; names are compared in lower case.
                        if (dc.ColumnName.ToLower() != "endret_av" && dc.ColumnName.ToLower() != "endret_dato"
                            && dc.ColumnName.ToLower() != cStartData.timestampfieldname && dc.ColumnName.ToLower() != "historikk")
                        {
                            // statusdato is skipped only in t24jobb_historikk; other tables log it
                            // like any column.
                            if (!(dc.ColumnName.ToLower() == "statusdato" && dr.Table.TableName.ToLower() == "t24jobb_historikk"))
                            {
                                // rtf_changed lists changed rich-text fields, each preceded by
                                // ";"; every listed field adds a "changed" line and the column is
                                // then cleared.
                                if (dc.ColumnName.ToLower() == "rtf_changed")
                                {
                                    if (s_history.Length > 0)
                                    {
                                        s_history = "\r\n" + s_history;
                                    }
                                    string changedfieldtype = dr[dc.ColumnName].ToString().ToLower();
                                    // Each entry goes in front of the earlier ones, so for
                                    // ";tekst;hms_tekst" the tekst line ends up above the
                                    // hms_tekst line, because hms_tekst is checked first.
                                    if (changedfieldtype.Contains(";hms_tekst"))
                                    {
                                        s_history = "\r\nhms_tekst changed (" + cStartData.JTUser + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")" + s_history;
                                    }
                                    if (changedfieldtype.Contains(";jobspes_t"))
                                    {
                                        s_history = "\r\njobspes_t changed (" + cStartData.JTUser + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")" + s_history;
                                    }
                                    if (changedfieldtype.Contains(";tekst"))
                                    {
                                        s_history = "\r\ntekst changed (" + cStartData.JTUser + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")" + s_history;
                                    }
                                    //Clear RTF change status
                                    dr["rtf_changed"] = "";
                                }
                                else if ((dr[dc.ColumnName, DataRowVersion.Original].ToString()
                                    != dr[dc.ColumnName].ToString()))
                                {
                                    if (s_history.Length > 0)
                                    {
                                        s_history = "\r\n" + s_history;
                                    }
                                    // For these free-text columns only the fact of a change is
                                    // logged, not the values.
                                    if (dc.ColumnName.ToLower() == "kommentar"
                                        || dc.ColumnName.ToLower() == "huskeliste" || dc.ColumnName.ToLower() == "sja_kommentar")
                                    {
                                        s_history = dc.ColumnName + " changed (" + cStartData.JTUser + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")" + s_history;
                                    }
                                    else
                                    {
                                        // Other columns log "column old -> new (user date time)";
                                        // a status going from 1 to 2 gives "status 1 -> 2 (...)".
                                        s_history = dc.ColumnName + " " + dr[dc.ColumnName, DataRowVersion.Original].ToString()
                                            + " -> " + dr[dc.ColumnName].ToString() + " (" + cStartData.JTUser + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")" + s_history;
                                    }
                                }
                            }
                        }
                    }
                    if (s_history.Length > 0)
                    {
                        // If old history, a line break and the new text together exceed 3999
                        // characters, the old history is copied to oldhistory first and the column
                        // restarts with the new text and a pointer line.
                        if ((s_state + "\r\n" + s_history).Length> 3999)
                        {
                            string ret = "OK";
                            bool b_archived = false;
                            try
                            {
                                int ievents = 0;
                                string sSQLInsert =
                                    " insert into oldhistory (objectid, dato, brukerid, historikk) values "
                                    + "(?, sysdate, user, ?)";
                                activeconn.NewInsertCommand(sSQLInsert);
                                // sobjectid must parse as int; a failure here, like any insert
                                // error, is caught below and only leaves b_archived false.
                                activeconn.NewParameterValue("Insert", "objectid", "int", 0, Convert.ToInt32(sobjectid));
                                activeconn.NewParameterValue("Insert", "historikk", "varchar2", 4000, s_state);
                                ret = activeconn.ExecuteInsertSQL(ref ievents);
                                if (ret != "OK") { throw new DatabaseException(ret); }
                                b_archived = true;
                            }
                            catch
                            {
                            }
                            // When archiving fails historikk is left unchanged, so the new entries
                            // are not stored, while rtf_changed has already been cleared.
                            if (b_archived)
                                dr["historikk"] = s_history + "\r\nOlder history stored in archive";
                        }
                        else
                        {
                            // Normal case: new entries, a line break, then the old history.
                            dr["historikk"] = s_history + "\r\n" + s_state;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hook; the base class keeps no display fields.
        /// </summary>
        public virtual void UpdateDisplayFields(string s_type)
        {
        }

        /// <summary>
        /// Validate Code from remote user
        /// </summary>
        /// <param name="s_obj"></param>
        /// <param name="s_valtype"></param>
        /// <param name="s_sql"></param>
        /// <param name="s_value"></param>
        /// <param name="smandatory"></param>
        /// <param name="s_retvalue"></param>
        /// <param name="s_event"></param>
        public string ValidateField(string s_obj, string s_valtype, string s_sql, string s_value, string smandatory, ref string s_retvalue, string s_event)
        {
            // Instance shortcut that validates with activeconn and no data row.
            return ValidateValue(activeconn, s_obj, s_valtype, s_sql, s_value, smandatory, ref s_retvalue, s_event);
        }

        /// <summary>
        /// Validate Code from remote user
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_obj"></param>
        /// <param name="s_valtype"></param>
        /// <param name="s_sql"></param>
        /// <param name="s_value"></param>
        /// <param name="smandatory"></param>
        /// <param name="s_retvalue"></param>
        /// <param name="s_event"></param>
        public static string ValidateValue(DatabaseHandler conn, string s_obj, string s_valtype, string s_sql, string s_value, string smandatory, ref string s_retvalue, string s_event)
        {
            // No DataRow is passed on, so the RESONSTORE and STOREHASRE checks, which use one,
            // receive null.
            return ValidateValue(conn, null, s_obj, s_valtype, s_sql, s_value, smandatory, ref s_retvalue, s_event);
        }

        public string CheckMandatoryValue(string value, string mandatory)
        {
            // "J" marks a mandatory field: an empty value returns the MANDATORYFIELD message,
            // anything else "OK". With "J", value must not be null.
            if (mandatory != null && mandatory == "J") // Mandatory
            {
                if (value.Length == 0)
                {
                    return cJTApplicationText.GetUserMessage("MANDATORYFIELD");
                }
            }
            return "OK";
        }

        /// <summary>
        /// Validate Code from remote user
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="drow"></param>
        /// <param name="s_obj"></param>
        /// <param name="s_valtype"></param>
        /// <param name="s_sql"></param>
        /// <param name="s_value"></param>
        /// <param name="s_retvalue"></param>
        /// <param name="s_event"></param>
        public static string ValidateValue(DatabaseHandler conn, DataRow drow, string s_obj, string s_valtype, string s_sql, string s_value, string smandatory, ref string s_retvalue, string s_event)
        {
            // Checks one field value for validation type s_valtype and returns "OK" or a user
            // message; s_retvalue carries back a display text or a cleaned value, and many
            // branches leave it unchanged. The mandatory test runs first for every type. Unknown
            // types clear s_retvalue and return "OK".
            if (smandatory != null && smandatory == "J") // Mandatory
            {
                if (s_value.Length == 0)
                {
                    return cJTApplicationText.GetUserMessage("MANDATORYFIELD");
                }
            }

            if (s_valtype == "FK" || s_valtype == "PROPTYPE" || s_valtype == "DSP")
            {
                // Code lookups: a non-empty value is checked by cCodeDescription.ValidateCode,
                // which also fills its description; an empty value clears s_retvalue and passes.
                if (s_value != null && s_value.Length > 0)
                {
                    cCodeDescription ocodedescription = new cCodeDescription(conn);
                    return ocodedescription.ValidateCode(s_valtype, s_sql, s_obj, s_value, ref s_retvalue);
                }
                else
                {
                    s_retvalue = "";
                    return "OK";
                }

            }
            else if (s_valtype == "INTEGER")
            {
                // Only tests that the text parses as Int32; on success s_retvalue is untouched, on
                // failure it becomes "0". Example: "12a" returns INVALIDNUMBER with s_retvalue
                // "0".
                try
                {
                    if (s_value != null && s_value.Length > 0)
                    {
                        Convert.ToInt32(s_value);
                    }
                }
                catch (Exception)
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
                    {
                        Convert.ToDouble(s_value);
                    }
                }
                catch (Exception)
                {
                    s_retvalue = "0";
                    return cJTApplicationText.GetUserMessage("INVALIDNUMBER");
                }
                return "OK";
            }
            else if (s_valtype == "AGR_ARBORD")
            {
                // When the JT parameter read here is "J", a non-empty value must be exactly 8
                // characters and an empty one passes; otherwise every value passes.
                if (cStartData.GetJTParameter("AgressoArbeidsordreKobling") == "J")
                {
                    if (s_value.Length > 0 && s_value.Length != 8)
                    {
                        return cJTApplicationText.GetUserMessage("AGRUNVALIDNR");
                    }
                    else
                    {
                        return "OK";
                    }
                }
                else
                {
                    return "OK";
                }
            }
            else if (s_valtype == "CURRENCY")
            {
                // A value equal to zero sets s_retvalue to null and any other number is echoed
                // back; empty input leaves s_retvalue as the caller set it, and a parse failure
                // returns INVALIDNUMBER without touching it.
                try
                {
                    if (s_value != null && s_value.Length > 0)
                    {
                        if (Convert.ToDouble(s_value) == 0.0)
                        {
                            s_retvalue = null;
                        }
                        else
                        {
                            s_retvalue = s_value;
                        }
                    }
                }
                catch (Exception)
                {
                    return cJTApplicationText.GetUserMessage("INVALIDNUMBER");
                }
                return "OK";
            }
            else if (s_valtype == "DATE")
            {
                // Never rejects: a parseable value comes back as a short date in the current
                // culture, an unparseable one is returned as typed, and empty input gives an empty
                // string.
                string s_date = "";
                try
                {
                    if (s_value != null && s_value.Length > 0)
                    {
                        s_date = Convert.ToDateTime(s_value).ToShortDateString();
                    }
                }
                catch (Exception)
                {
                    s_date = s_value;
                }
                s_retvalue = s_date;
                return "OK";
            }
            else if (s_valtype == "IND_NAVN")
            {
                // s_value only decides whether to look up; the individual name is found from
                // s_obj.
                if (s_value != null && s_value.Length > 0)
                {
                    s_retvalue = cCommonSQL.IndividNameFromJob(conn, s_obj);
                }
                return "OK";

            }
            else if (s_valtype == "TILST_NAVN")
            {
                if (s_value != null && s_value.Length > 0)
                {
                    s_retvalue = cCondition.GetCondName(conn, s_value, false, null);
                }
                return "OK";
            }
            else if (s_valtype == "TILST_AVL")
            {
                // Needs both a value and an object id; with either missing s_retvalue stays as the
                // caller set it.
                if (s_value != null && s_value.Length > 0)
                {
                    if (s_obj != null && s_obj.Length > 0)
                    {
                        s_retvalue = cCondition.GetValueText(conn, s_obj, s_value, null, "");
                    }
                }
                return "OK";
            }
            else if (s_valtype == "UTS_NAVN")
            {
                if (s_value != null && s_value.Length > 0)
                {
                    s_retvalue = cCommonSQL.EquipmentName(conn, s_value);
                }
                return "OK";
            }
            else if (s_valtype == "UTS_NAVN_F")
            {
                if (s_value != null && s_value.Length > 0)
                {
                    s_retvalue = cCommonSQL.EquipmentNameFull(conn, s_value);
                }
                return "OK";
            }
            else if (s_valtype == "OBJ_NAVN_F")
            {
                // This type, and the SUM_ types below, validate nothing and always clear
                // s_retvalue.
                s_retvalue = "";
                return "OK";
            }
            else if (s_valtype == "JOBSTATUS")
            {
                if (s_value != null && s_value.Length > 0)
                {
                    s_retvalue = cCommonSQL.JobStatus(conn, s_value);
                }
                return "OK";
            }
            else if (s_valtype == "JOBCAT")
            {
                if (s_value != null && s_value.Length > 0)
                {
                    s_retvalue = cFunctions.JobCategory(conn, s_value);
                }
                return "OK";
            }
            else if (s_valtype == "JS_TYPE")
            {
                // Returns the value, " - " and the control type text found for it and s_obj.
                if (s_value != null && s_value.Length > 0)
                {
                    s_retvalue = s_value + " - " + cFunctions.WorkOrderControlType(conn, "", s_value, "", "", "", "", s_obj);
                }
                return "OK";
            }
            else if (s_valtype == "SUM_PERS")
            {
                s_retvalue = "";
                return "OK";
            }
            else if (s_valtype == "SUM_ART")
            {
                s_retvalue = "";
                return "OK";
            }
            else if (s_valtype == "SUM_DIV")
            {
                s_retvalue = "";
                return "OK";
            }
            else if (s_valtype == "RESONSTORE")
            {
                // CheckAmountOnStore's result is both the return value and s_retvalue, and drow is
                // passed by ref, so the call may replace the caller's row.
                if (s_value != null && s_value.Length > 0)
                {
                    s_retvalue = cStore.CheckAmountOnStore(conn, ref drow, s_value);
                    return s_retvalue;
                }
                return "OK";
            }
            else if (s_valtype == "OKOPERIODE")
            {
                if (s_value != null && s_value.Length > 0)
                {
                    // Uses a fixed message text instead of one from cJTApplicationText.
                    if (cFunctions.CheckValidEcoPeriod(s_value))
                    {
                        return "OK";
                    }
                    else
                    {
                        return "Ugyldig periode!";
                    }
                }
                return "OK";
            }
            else if (s_valtype == "STOREHASRE")
            {
                // A non-OK result from CheckIfStoreHasAmount is only shown to the user and then
                // turned into "OK", so it never blocks input.
                if (s_value != null && s_value.Length > 0)
                {
                    s_retvalue = cStore.CheckIfStoreHasAmount(conn, drow);
                    if (s_retvalue != "OK")
                    {
                        cUserMessage.ShowMessage(s_retvalue);
                        s_retvalue = "OK";
                    }
                    return s_retvalue;
                }
                return "OK";
            }
            else if (s_valtype == "TID")
            {
                // Time in HHMM form, with an optional one-character separator before the minutes.
                // The last two characters are minutes, 0 to 59; the rest is hours, 0 to 23.
                // Examples: "0930" and "9:30" pass and come back trimmed as typed; "2460" fails on
                // the minutes; "5" fails because taking two characters from a one-character string
                // throws, which the catch turns into INVALIDTIME.
                if (s_value.Length > 0)
                {
                    try
                    {
                        string sHHMM = s_value.Trim();
                        bool isValid = true;
                        string sMM = sHHMM.Substring(sHHMM.Length - 2);
                        string sHH = sHHMM.Substring(0, sHHMM.Length - 2);
                        int iVal = -1;
                        if (!int.TryParse(sMM, out iVal))
                        {
                            isValid = false;
                        }
                        else
                        {
                            if (iVal < 0 || iVal > 59) { isValid = false; }
                            else
                            {
                                // If the hour part is not a number it must have at least two
                                // characters; its last character is dropped as a separator and the
                                // rest parsed, so "9:" gives 9 and "12." gives 12, while an empty
                                // hour part fails.
                                if (!int.TryParse(sHH, out iVal))
                                {
                                    if (sHH.Length < 2)
                                    {
                                        isValid = false;
                                    }
                                    else
                                    {
                                        sHH = sHH.Substring(0, sHH.Length - 1);
                                        if (!int.TryParse(sHH, out iVal))
                                        {
                                            isValid = false;
                                        }
                                    }
                                }
                                if (isValid)
                                {
                                    if (iVal < 0 || iVal > 23)
                                    {
                                        isValid = false;
                                    }
                                }
                            }
                        }
                        if (isValid)
                        {
                            // The trimmed input is returned, not a reformatted time.
                            s_retvalue = sHHMM;
                            return "OK";
                        }
                        else
                        {
                            s_retvalue = "";
                            return cJTApplicationText.GetUserMessage("INVALIDTIME");
                        }
                    }
                    catch (Exception)
                    {
                        s_retvalue = "";
                        return cJTApplicationText.GetUserMessage("INVALIDTIME");
                    }
                }
                else
                {
                    // An empty value is allowed and clears s_retvalue; s_value must not be null
                    // when this type is checked.
                    s_retvalue = "";
                    return "OK";
                }
            }
            else
            {
                s_retvalue = "";
                return "OK";
            }
        }

        /// <summary>
        /// Check for modul privilegies - if this function does not return 'OK', calling
        /// </summary>
        /// <param name="privtype">Database privilege. Can be "Select", "Insert", "Update" or "Delete"</param>
        protected string CheckPrivilegies(string privtype)
        {
            // Returns "OK" or a message naming the missing right for the module in
            // neededmodulepriv. Insert and Update, and Delete when priv_include_delete is "Y",
            // need the update right; otherwise Delete needs the delete right and Select the select
            // right. With no module set, or for any other privtype, the result is "OK".
            string retvalue = "OK";
            if (neededmodulepriv != null && neededmodulepriv.Length > 0)
            {
                if (privtype == "Insert" || privtype == "Update"
                    || (priv_include_delete == "Y" && privtype == "Delete")) // Update or Insert allowed
                {
                    if (!cStartData.CheckUpdatePriv(neededmodulepriv))
                    {
                        // The module's display name comes from the text key "MODULE_" plus the
                        // module name; when that text is empty a generic wording is used instead.
                        string sChk = cJTApplicationText.GetUserMessage("MODULE_" + neededmodulepriv);
                        if (sChk.Length > 0)
                        {
                            retvalue = "Du mangler skriverettigheter til " + sChk;
                        }
                        else
                        {
                            retvalue = "Du mangler skriverettigheter til databasen";
                        }
                    }
                }
                else if (privtype == "Delete")
                {
                    if (!cStartData.CheckDeletePriv(neededmodulepriv))
                    {
                        string sChk = cJTApplicationText.GetUserMessage("MODULE_" + neededmodulepriv);
                        if (sChk.Length > 0)
                        {
                            retvalue = "Du mangler sletterettigheter til " + sChk;
                        }
                        else
                        {
                            retvalue = "Du mangler sletterettigheter til databasen";
                        }
                    }
                }
                else if (privtype == "Select")
                {
                    if (!cStartData.CheckSelectPriv(neededmodulepriv))
                    {
                        string sChk = cJTApplicationText.GetUserMessage("MODULE_" + neededmodulepriv);
                        if (sChk.Length > 0)
                        {
                            retvalue = "Du mangler leserettigheter til " + sChk;
                        }
                        else
                        {
                            retvalue = "Du mangler leserettigheter til databasen";
                        }
                    }
                }
            }
            return retvalue;
        }

        public static string SetWhereField(string s_fieldname, string s_fieldtype, string s_fieldvalue)
        {
            // Returns a case-insensitive condition for TEKST, DATO and KODE fields and "" for any
            // other type. A value containing % or _ uses like, otherwise =. Example: ("navn",
            // "TEKST", "pu%") gives "upper(navn) like 'PU%'".
            string s_where = "";
            if (s_fieldtype == "TEKST" || s_fieldtype == "DATO" || s_fieldtype == "KODE")
            {
                if (s_fieldvalue.IndexOf("%") > -1 || s_fieldvalue.IndexOf("_") > -1)
                {
                    s_where = "upper(" + s_fieldname + ") like '" + s_fieldvalue.ToUpper() + "'";
                }
                else
                {
                    s_where = "upper(" + s_fieldname + ") = '" + s_fieldvalue.ToUpper() + "'";
                }
            }
            return s_where;
        }

        public static string ChildObjectsCategory(string s_nodecode, string s_category)
        {
            // Same query without a user filter.
            return ChildObjectsCategory(s_nodecode, s_category, null);
        }

        public static string ChildObjectsCategory(string s_nodecode, string s_category, string s_userid)
        {
            // Builds the SQL for the children of node s_nodecode in objekter, keeping only rows
            // whose modul is null or listed in t131moduler, sorted by navn_ plus
            // cStartData.LangSuffix. An empty category or "KONFIG" returns every category, any
            // other value only that one.
            string mysql;
            string selsql = "";
            if (s_category.Length > 0 && s_category != "KONFIG")
            {
                selsql = "select objectid, parent_objectid, kategori, navn, navn_" + cStartData.LangSuffix + ",kode, bilde, brukerid, avdeling, " + cStartData.timestampfieldname
                    + " from objekter where (modul is null or modul in (select modul from t131moduler)) and parent_objectid = " + s_nodecode
                    + " and kategori = '" + s_category + "'";
            }
            else
            {
                selsql = "select objectid, parent_objectid, kategori, navn, navn_" + cStartData.LangSuffix + ",kode, bilde, brukerid, avdeling, " + cStartData.timestampfieldname
                    + " from objekter where (modul is null or modul in (select modul from t131moduler)) and parent_objectid = " + s_nodecode;
            }
            // With a user id, and never for category MDM, a row is kept when the user owns it,
            // when its non-empty avdeling is one of the user's t122bruk_a codes or the user has
            // the '%' code there, or when avdeling itself is '%'.
            if (s_userid != null && s_category != "MDM")
            {
                mysql = selsql + " and (brukerid = '" + s_userid + "' or ((avdeling is not null and length(avdeling) > 0) and (avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '"
                    + s_userid + "') or exists (select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + s_userid + "' and a2.jobbkat_k = '%'))) or avdeling = '%')";
            }
            else
            {
                mysql = selsql;
            }
            return mysql + " order by navn_" + cStartData.LangSuffix;
        }

        public static string ChildObjectsSQL(string s_nodecode)
        {
            // Same as the two-argument form without a user filter.
            return ChildObjectsSQL(s_nodecode, null);
        }

        public static string ChildObjectsSQL(string s_nodecode, string s_userid)
        {
            // Builds the SQL for children of s_nodecode sorted by kode, optionally only rows owned
            // by s_userid; unlike ChildObjectsCategory there is no module or category filter and
            // only the plain navn column is read.
            string mysql;
            if (s_userid != null)
            {
                mysql = "select objectid, parent_objectid, kategori, navn,kode, bilde, brukerid, " + cStartData.timestampfieldname
                    + " from objekter where brukerid = '" + s_userid + "' and parent_objectid = " + s_nodecode + " order by kode";
            }
            else
            {
                mysql = "select objectid, parent_objectid, kategori, navn,kode, bilde, brukerid, " + cStartData.timestampfieldname
                    + " from objekter where parent_objectid = " + s_nodecode + " order by kode";
            }
            return mysql;
        }

        public static string ObjectSQL(string s_nodecode)
        {
            // Builds the select for one objekter row. A negative id reads the plain navn column;
            // zero, a positive id, or an id that cannot be converted reads navn_ plus
            // cStartData.LangSuffix instead. Example: "-12" selects navn, "12" selects the
            // language column.
            int i_obj = 0;
            try
            {
                // A conversion failure is ignored and leaves i_obj at 0, which takes the
                // language-column branch.
                i_obj = cFunctions.ObjectIdToInt(s_nodecode);
            }
            catch
            {
            }
            string mysql;
            if (i_obj < 0)
            {
                mysql = "select objectid, parent_objectid, kategori, navn,kode, bilde, brukerid, avdeling, merk, url, standard, " + cStartData.timestampfieldname
                    + " from objekter where objectid = " + s_nodecode;
            }
            else
            {
                mysql = "select objectid, parent_objectid, kategori, navn_" + cStartData.LangSuffix + ", kode, bilde, brukerid, avdeling, merk, url, standard, " + cStartData.timestampfieldname
                    + " from objekter where objectid = " + s_nodecode;
            }
            return mysql;
        }

        public static string ObjectSQLSelect(string s_nodecode)
        {
            // Same column choice as ObjectSQL but without a where clause, which callers append
            // themselves.
            int i_obj = 0;
            try
            {
                i_obj = cFunctions.ObjectIdToInt(s_nodecode);
            }
            catch
            {
            }
            string mysql;
            if (i_obj < 0)
            {
                mysql = "select objectid, parent_objectid, kategori, navn,kode, bilde, brukerid, " + cStartData.timestampfieldname + " from objekter ";
            }
            else
            {
                mysql = "select objectid, parent_objectid, kategori, navn_" + cStartData.LangSuffix + ", kode, bilde, brukerid, " + cStartData.timestampfieldname + " from objekter ";
            }
            return mysql;
        }

        public static string GetUrl(DatabaseHandler activeconn, cNodeType urlnode)
        {
            // Returns a URL for a node by its category, or an empty string. Equipment categories
            // read utstyr.url by objid, KOMM reads objekter.url, PARKOBJ asks cParkObject, UTEANL
            // reads proland.web_map_link and PRO reads pro.url. A stored "NOTVALID", any error, or
            // any other category gives "".
            string retstring = "OK";
            string url = "";
            try
            {
                if (urlnode.ObjectCategory == "U" || urlnode.ObjectCategory == "R" || urlnode.ObjectCategory == "K"
                    || urlnode.ObjectCategory == "BOK" || urlnode.ObjectCategory == "ADM" || urlnode.ObjectCategory == "EIENDOM")
                {
                    retstring = activeconn.GetText("select url from utstyr where objid = " + urlnode.NodeCode, ref url);
                    if (retstring != "OK")
                    {
                        url = "";
                        throw new DatabaseException(retstring);
                    }
                }
                else if (urlnode.ObjectCategory == "KOMM")
                {
                    retstring = activeconn.GetText("select url from objekter where objectid = " + urlnode.NodeCode, ref url);
                    if (retstring != "OK")
                    {
                        url = "";
                        throw new DatabaseException(retstring);
                    }
                    // For KOMM an empty or "NOTVALID" value is replaced by a fixed default
                    // address, so this category never returns "" after a good read.
                    if (url.Length == 0 || url == "NOTVALID")
                    {
                        url = "http://www.vendor.example";
                    }
                }
                else if (urlnode.ObjectCategory == "PARKOBJ")
                {
                    url = cParkObject.GetParkObjectUrl(activeconn, urlnode);
                }
                else if (urlnode.ObjectCategory == "UTEANL")
                {
                    retstring = activeconn.GetText("select web_map_link from proland where proland_code = '" + urlnode.NodeCode + "'", ref url);
                    if (retstring != "OK")
                    {
                        url = "";
                        throw new DatabaseException(retstring);
                    }
                }
                else if (urlnode.ObjectCategory == "PRO")
                {
                    retstring = activeconn.GetText("select url from pro where pro_code = '" + urlnode.NodeCode + "'", ref url);
                    if (retstring != "OK")
                    {
                        url = "";
                        throw new DatabaseException(retstring);
                    }
                }
                // Checked after every branch, so a "NOTVALID" from any source ends as "".
                if (url == "NOTVALID")
                {
                    url = "";
                }
            }
            catch (DatabaseException)
            {
                url = "";
            }
            catch (Exception)
            {
                url = "";
            }
            return url;
        }

        public static string GetObjectSummary(DatabaseHandler conn, cNodeType jtnode)
        {
            // Builds the category's object through GetDBValObject with data, loads it by node code
            // and returns its ObjectSummary, or "" when no row is found. With b_data true
            // GetDBValObject always ends with an object, falling back to a plain cObject, so
            // qry_object is never null here; the returned names are not used.
            cObject qry_object = null;
            string s_tablename = "";
            string sideobjnavn = "";
            string sideobjkode = "";
            string sideobjid = "";
            string sidetype = "";
            GetDBValObject(conn, true, ref qry_object, ref s_tablename, jtnode.ObjectCategory, jtnode.NodeLevel, ref sideobjkode, ref sideobjnavn, ref sideobjid, ref sidetype, jtnode, "Get");
            qry_object.GetData(jtnode.NodeCode);
            if (qry_object.ObjectFound)
            {
                return qry_object.ObjectSummary;
            }
            return "";
        }

        public static void GetDBValObject(DatabaseHandler conn, bool b_data, ref cObject dbval_object, ref string s_tablename,
            string snewcategory, int ilevel, ref string s_code_field, ref string s_name_field,
            ref string s_objid_field, ref string s_parentobjid_field, cNodeType jtnode, string s_event)
        {
            if (snewcategory.StartsWith("ISYE"))
            {
                // Categories starting with ISYE are handled by cISYEObject, and only when data is
                // wanted; without data this branch sets nothing.
                if (b_data)
                {
                    cISYEObject.GetDBValObject(conn, b_data, ref dbval_object, ref s_tablename, snewcategory, ilevel, ref s_code_field,
                        ref s_name_field, ref s_objid_field, ref s_parentobjid_field, jtnode, s_event);
                }
            }
            else if (snewcategory == "U" || snewcategory == "BRUKSRETT" || snewcategory == "R" || snewcategory == "EIENDOM"
                || snewcategory == "K" || snewcategory == "BOK" || snewcategory == "ADM" || snewcategory == "DP"
                || (snewcategory == "RCM" && jtnode != null && jtnode.NodeType == "UTSTYR")) // UTSTYR
            {
                // Equipment categories, and RCM when the node is an UTSTYR node, use utstyr with
                // objid and parent_objid.
                if (b_data)
                {
                    dbval_object = new WELDEBEX.cEquipment(conn, snewcategory, ilevel);
                }
                s_tablename = "utstyr";
                // The code column depends on the level: below 2 omrade_k, then gruppe_k, enhet_k,
                // komp_k and del_k for levels 2 to 5, and "k" plus the level above that, so level
                // 7 gives k7.
                if (ilevel < 2)
                {
                    s_code_field = "omrade_k";
                }
                else if (ilevel == 2)
                {
                    s_code_field = "gruppe_k";
                }
                else if (ilevel == 3)
                {
                    s_code_field = "enhet_k";
                }
                else if (ilevel == 4)
                {
                    s_code_field = "komp_k";
                }
                else if (ilevel == 5)
                {
                    s_code_field = "del_k";
                }
                else
                {
                    s_code_field = "k" + ilevel.ToString();
                }
                s_name_field = "navn";
                s_objid_field = "objid";
                s_parentobjid_field = "parent_objid";
            }
            else if (snewcategory == "M" || snewcategory == "MD" || snewcategory == "MDM") // KOBLING MELLOM OBJEKTER
            {
                if (b_data)
                {
                    // These categories link objects and use the base class itself on objekter; no
                    // field names are set.
                    dbval_object = new cObject(conn, snewcategory, ilevel);
                }
                s_tablename = "objekter";
            }
            else if (snewcategory == "D" || snewcategory == "I" || snewcategory == "DOKMAL")//DOKUMENTER
            {
                if (b_data)
                {
                    dbval_object = new cDocument(conn, snewcategory, ilevel);
                }
                s_tablename = "t110dok_dokument";
            }
            else if (snewcategory == "J") // Jobber
            {
                // An ESTIMATEDJOB node read with an event starting "Get" is served as a job
                // specification, and s_event must then have at least three characters; every other
                // J case is a job on t24jobb_historikk.
                if (jtnode != null && jtnode.NodeType == "ESTIMATEDJOB" && s_event.Substring(0, 3) == "Get")
                {
                    if (b_data)
                    {
                        dbval_object = new cJobSpes(conn, snewcategory, ilevel);
                    }
                    s_tablename = "t29jobb_spesifikasjon";
                    s_code_field = "";
                    s_name_field = "";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "";
                }
                else
                {
                    if (b_data)
                    {
                        dbval_object = new FDVSQL.cJob(conn);
                    }
                    s_tablename = "t24jobb_historikk";
                    s_code_field = "jobbordre";
                    s_name_field = "navn";
                    s_objid_field = "objectid";
                    s_parentobjid_field = "objid";
                }
            }
            else if (snewcategory == "JS") // Jobb spesifikasjon
            {
                if (b_data)
                {
                    // Job specifications are always created at level 1, whatever ilevel says.
                    dbval_object = new FDVSQL.cJobSpes(conn, snewcategory, 1);
                }
                s_tablename = "t29jobb_spesifikasjon";
                s_code_field = "";
                s_name_field = "ovskrift";
                s_objid_field = "objectid";
                s_parentobjid_field = "objid";
            }
            else if (snewcategory == "M_A" || snewcategory == "PTASK") // Planned Maintenance Activity
            {
                if (b_data)
                {
                    dbval_object = new cJobSpes(conn, snewcategory, 1);
                }
                s_tablename = "t29jobb_spesifikasjon";
                s_code_field = "";
                s_name_field = "ovskrift";
                s_objid_field = "objectid";
                s_parentobjid_field = "";

            }
            else if (snewcategory == "F") // Avvik
            {
                if (b_data)
                {
                    dbval_object = new cDefect(conn);
                }
                s_tablename = "t119feil";
                s_code_field = "lopenr";
                s_name_field = "navn";
                s_objid_field = "objectid";
                s_parentobjid_field = "objid";
            }
            else if (snewcategory == "A") // Avvik
            {
                if (b_data)
                {
                    // A shares cDefect and t119feil with F; only DefType "A" tells them apart.
                    dbval_object = new cDefect(conn);
                    ((cDefect)dbval_object).DefType = "A";
                }
                s_tablename = "t119feil";
                s_code_field = "lopenr";
                s_name_field = "navn";
                s_objid_field = "objectid";
                s_parentobjid_field = "objid";
            }
            else if (snewcategory == "TA") // TextArchive
            {
                if (b_data)
                {
                    dbval_object = new cTextArchive(conn);
                }
                s_tablename = "t52tekst_arkiv";
                s_code_field = "tekst_k";
                // The name column follows the current language suffix, e.g. overskrift_no for
                // suffix "no".
                s_name_field = "overskrift_" + cStartData.LangSuffix;
                s_objid_field = "";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "BILAG") // Invoice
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
            else if (snewcategory == "KOST" || snewcategory == "KOSTNAD" || snewcategory == "KONTELEM") // Cost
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
            else if (snewcategory == "QUAL") // Qualification
            {
                if (b_data)
                {
                    dbval_object = new cQualification(conn);
                }
                s_tablename = "t226kurs";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "DBJOBS")/*JOBBKOBLINGER i DATABASEN*/
            {
                if (b_data)
                {
                    dbval_object = new cDBJobs(conn);
                }
                s_tablename = "t184db_jobber";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "JTMT") /*MALTALLSTYPER JOBTOOLS*/
            {
                if (b_data)
                {
                    dbval_object = new cMaltall(conn);
                }
                s_tablename = "jtmaltallstyper";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "C") /*INDIVIDER : ProcessOBJEKT TILL UTSTYR*/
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
                // The node's ObjectCatType becomes the variant only when both the node and an
                // object exist, so without data it is never applied.
                if (jtnode != null && dbval_object != null)
                {
                    dbval_object.ObjectVariant = jtnode.ObjectCatType;
                }
            }
            else if (snewcategory == "T") /*TILSTANDER*/
            {
                if (b_data)
                {
                    dbval_object = new cCondition(conn);
                }
                if (jtnode != null && jtnode.RowType != null)
                {
                    s_tablename = "t160tilstander";
                }
                else
                {
                    s_tablename = "t160tilstander";
                }
                s_code_field = "objectid";
                s_name_field = "";
                s_objid_field = "objectid";
                s_parentobjid_field = "uts_objectid";
                if (jtnode != null && dbval_object != null)
                {
                    dbval_object.ObjectVariant = jtnode.ObjectCatType;
                }
            }
            else if (snewcategory == "TR") /*TILSTANDER verdi*/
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
                {
                    dbval_object.ObjectVariant = jtnode.ObjectCatType;
                }
            }
            else if (snewcategory == "CONC") /*Konsepter*/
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
                {
                    dbval_object.ObjectVariant = jtnode.ObjectCatType;
                }
            }
            else if (snewcategory == "TRJS") /*TILSTANDERJOBBSPES verdi*/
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
                {
                    dbval_object.ObjectVariant = jtnode.ObjectCatType;
                }
            }
            else if (snewcategory == "JP") /*JOBBPLAN FOR UTSTYR*/
            {
                if (b_data)
                {
                    dbval_object = new cJobPlan(conn);
                }
                s_tablename = "t100jobbplan";
            }
            else if (snewcategory == "B" || snewcategory == "P" || snewcategory == "BRUKERE") // BRUKER
            {
                if (b_data)
                {
                    dbval_object = new cUser(conn);
                }
                s_tablename = "t11bruker";
                s_objid_field = "objectid";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "MDSKJEMA") // cMDSchema
            {
                if (b_data)
                {
                    dbval_object = new cMDSchema(conn);
                }
                s_tablename = "t253skjema";
                s_objid_field = "skjemaid";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "MDGRAPHIC") // cMDGraphics
            {
                if (b_data)
                {
                    dbval_object = new cMDGraphics(conn);
                }
                s_tablename = "t253skjema";
                s_objid_field = "skjemaid";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "MDCHART") // cMDCharts
            {
                if (b_data)
                {
                    dbval_object = new cMDCharts(conn);
                }
                s_tablename = "t256kurve_maler";
                s_objid_field = "objectid";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "LEV") // cSupplier
            {
                if (b_data)
                {
                    dbval_object = new cSupplier(conn);
                }
                s_tablename = "t33leverandor";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "PROSJ") // cProject
            {
                if (b_data)
                {
                    dbval_object = new cProject(conn);
                }
                s_tablename = "t112dok_prosjekt";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "PERS") // cPersonDetail
            {
                if (b_data)
                {
                    dbval_object = new cPersonDetail(conn);
                }
                s_tablename = "t146person";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "TOOL") // cTool
            {
                if (b_data)
                {
                    dbval_object = new cTool(conn);
                }
                s_tablename = "t51spesial_verktoy";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "KVSKJ") // cKvittSkjema
            {
                if (b_data)
                {
                    dbval_object = new cKvittSkjema(conn);
                }
                s_tablename = "kvittskjema";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "LAGER") // cStore
            {
                if (b_data)
                {
                    dbval_object = new cStore(conn);
                }
                s_tablename = "t90lager";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "RESDEL") // cArticle
            {
                if (b_data)
                {
                    dbval_object = new cArticle(conn);
                }
                s_tablename = "t45reserve_del";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "ANMODN" || snewcategory == "BESTORDER") // cOrder
            {
                if (b_data)
                {
                    dbval_object = new cOrder(conn);
                }
                s_tablename = "t09bestilling";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "BEHOV") // cRequirement
            {
                if (b_data)
                {
                    dbval_object = new cRequirement(conn);
                }
                s_tablename = "t09behovsmelding";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "ANALYSE" || snewcategory == "GROV") // cAnalysis
            {
                if (b_data)
                {
                    dbval_object = new cAnalysis(conn);
                }
                s_tablename = "t163rcm_analyse";
                s_parentobjid_field = "";
            }
            else if (snewcategory == "BESLUTNTRE") // cAnalysisGraphics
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
                // The Length > 4 test guarantees the five characters Substring reads, so "KODE"
                // alone does not match; no table name is set here.
                if (b_data)
                {
                    dbval_object = new cCodes(conn, snewcategory);
                }
            }
            else if (snewcategory != null && snewcategory.StartsWith("ISYKODE_"))
            {
                if (b_data)
                {
                    // The table name comes from the created object, so it is set only when data is
                    // wanted.
                    dbval_object = new cISYObject(conn, snewcategory, jtnode);
                    s_tablename = dbval_object.ObjectTableName;
                }
            }
            else if (b_data)
            {
                if (snewcategory == "PROBLD") // Bygningsobjektklasse
                {
                    dbval_object = new Bygning(conn, snewcategory, jtnode);
                }
                else if (snewcategory == "PROBLDFLOOR") // Etasjeklasse
                {
                    dbval_object = new Etasje(conn, snewcategory, jtnode);
                }
                else if (snewcategory == "PROBLDZONE") // Soneklasse
                {
                    dbval_object = new Zone(conn, snewcategory, jtnode);
                }
                else if (snewcategory == "PROBLDFLAT") // Leilighetsklasse
                {
                    dbval_object = new Leilighet(conn, snewcategory, jtnode);
                }
                else if (snewcategory == "PROBLDROM") // Romklasse
                {
                    dbval_object = new Rom(conn, snewcategory, jtnode);
                }
                else if (snewcategory == "PROTRANSS" || snewcategory == "PROTRANSK" || snewcategory == "PROTRANS")
                {
                    dbval_object = new ProTrans(conn, snewcategory, jtnode);
                }
                else if (snewcategory == "CADRULE")
                {
                    dbval_object = new Cadrule(conn, snewcategory, jtnode);
                }
                else if (snewcategory == "UTEANL")
                {
                    dbval_object = new UteAnlegg(conn, snewcategory, jtnode);
                }
                else if (snewcategory == "LEALEASE") // Leiekontrakt: a new one is made on the node's rental object
                {
                    // A LEALEASE object is created from the node and event, with its table name
                    // set to lealease by the initializer; id, name and code columns are set here
                    // because no other code sets them for it.
                    dbval_object = new LeieKontrakt(jtnode, s_event) { ObjectTableName = "lealease" };
                    s_objid_field = "lealease_id";
                    s_name_field = "description";
                    s_code_field = "lease_ident";
                }
                else
                {
                    dbval_object = new cISYObject(conn, snewcategory, jtnode);
                }
                // Every object built in this block reports its own table name.
                s_tablename = dbval_object.ObjectTableName;
            }
            else
            {
                // Without data an object is still built, only to learn its table name.
                cISYObject obj = new cISYObject(conn, snewcategory, jtnode);
                if (obj != null)
                {
                    s_tablename = obj.ObjectTableName;
                }
                else
                {
                    s_tablename = "objekter";
                }
            }
            //Check if valid object - O.K. if only codins
            if (dbval_object == null || (dbval_object != null && !dbval_object.ValidObject)) // Codes or similar
            {
                // Final check for every branch: no object, or an invalid one, falls back to the
                // plain objekter handling.
                if (b_data)
                {
                    dbval_object = new FDVSQL.cObject(conn, snewcategory, ilevel);
                }
                s_tablename = "objekter";
            }
        }

        public static string GetObjectTable(DatabaseHandler conn, string s_objid, string s_cat)
        {
            // Returns only the location key of an id from GetObjectData, for a given category.
            DataRow dr = null;
            return GetObjectData(conn, s_objid, ref dr, false, null, s_cat);
        }
        public static string GetObjectTable(DatabaseHandler conn, string s_objid)
        {
            // Returns only the location key, searching every table.
            DataRow dr = null;
            return GetObjectData(conn, s_objid, ref dr, false, null);
        }

        /// <summary>
        /// Get objekttabell from rotnoder
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_objid"></param>
        /// <param name="dr"></param>
        /// <param name="b_returndatarow"></param>
        /// <param name="s_intable"></param>
        /// <returns></returns>
        public static string GetObjectData(DatabaseHandler conn, string s_objid, ref DataRow dr, bool b_returndatarow, string s_intable)
        {
            // Forwards with no category.
            return GetObjectData(conn, s_objid, ref dr, b_returndatarow, s_intable, null);
        }
        /// <summary>
        /// Get objekttabell from rotnoder
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_objid"></param>
        /// <param name="dr"></param>
        /// <param name="b_returndatarow"></param>
        /// <param name="s_intable"></param>
        /// <param name="s_cattype"></param>
        /// <returns></returns>
        public static string GetObjectData(DatabaseHandler conn, string s_objid, ref DataRow dr, bool b_returndatarow, string s_intable, string s_cattype)
        {
            // Wraps a non-empty id in a bare cNodeType; an empty id returns "notfound" without any
            // query, a spelling different from the "Null" and "null" keys the node overload
            // returns.
            if (s_objid.Length > 0)
            {
                cNodeType scrobj = new cNodeType();
                scrobj.NodeCode = s_objid;
                return GetObjectData(conn, scrobj, ref dr, b_returndatarow, s_intable, s_cattype);
            }
            return "notfound";
        }

        public static string GetObjectData(DatabaseHandler conn, cNodeType jtnode, ref DataRow dr, bool b_returndatarow, string s_intable, string s_cattype)
        {
            // Finds where an id lives and returns a key naming it, optionally with row 0 in dr.
            // Numeric ids are probed in order in objekter, utstyr, root nodes, jobs, individuals,
            // job specifications, defects, conditions, invoices, documents, projects and analyses;
            // ids converting to 0 are treated as codes for articles, tools and orders; proland is
            // tried for both. s_cattype limits the probes to matching tables, and null tries all.
            // "Null" means nothing matched.
            string retstring = "OK";
            string s_objid = jtnode.NodeCode;
            string s_table = jtnode.NodeCode;
            string snode = "";
            string mysql = "";
            string s_cat = s_cattype;
            bool problocal = false;

            // An empty category counts as none.
            if (s_cat != null && s_cat.Length == 0)
            {
                s_cat = null;
            }

            try
            {
                int i_objid = 0;
                try
                {
                    i_objid = cFunctions.ObjectIdToInt(s_table);
                }
                catch
                {
                    i_objid = 0;
                }
                // Anything ObjectIdToInt cannot convert, or converts to 0, is treated as a local
                // code rather than an object id.
                if (i_objid == 0)
                {
                    problocal = true;
                }
                // Numeric ids are rewritten in the integer form ObjectIdToInt returns; a RESDEL
                // code stays as typed and is always searched as an article code, even when
                // numeric.
                if (!problocal && s_cat != "RESDEL")
                {
                    s_table = i_objid.ToString();
                }
                else if (s_cat == "RESDEL")
                {
                    problocal = true;
                }
                else if (s_cat == "RESDEL")
                {
                    problocal = true;
                }
                else if (s_cat == "UTEANL")
                {
                    problocal = true;
                }
                DataSet ds_temp = new DataSet();
                bool found = false;

                // dorotsearch marks categories that have a dedicated probe below; it only affects
                // the objektklassedefinisjon lookup.
                bool dorotsearch = false;
                if (s_intable != null && s_intable.ToLower() == "t100jobbplan")
                {
                    dorotsearch = true;
                }
                else if (s_cat == "U") // Utstyr i plan og jobbspes
                {
                    dorotsearch = true;
                }
                else if (s_cat == "O")
                {
                    dorotsearch = true;
                }
                else if (s_cat == "U" || s_cat == "MASTERB" || s_cat == "BRUKSRETT" || s_cat == "R" || s_cat == "EIENDOM"
                    || s_cat == "K" || s_cat == "BOK" || s_cat == "ADM" || s_cat == "DP") // UTSTYR
                {
                    dorotsearch = true;
                }
                else if (s_cat == "J") // Jobber
                {
                    dorotsearch = true;
                }
                else if (s_cat == "C") // Individer
                {
                    dorotsearch = true;
                }
                else if (s_cat == "JS" || s_cat == "M_A" || s_cat == "PTASK") // Planlagte jobber
                {
                    dorotsearch = true;
                }
                else if (s_cat == "F" || s_cat == "A") // Avvik
                {
                    dorotsearch = true;
                }
                else if (s_cat == "T") // Tilstander
                {
                    dorotsearch = true;
                }
                else if (s_cat == "BILAG" || s_cat == "KOST" || s_cat == "KOSTNAD" || s_cat == "KONTELEM") // Bilag
                {
                    dorotsearch = true;
                }
                else if (s_cat == "D" || s_cat == "I" || s_cat == "DOKMAL")//DOKUMENTER
                {
                    dorotsearch = true;
                }
                else if (s_cat == "PROSJ") // cProject
                {
                    dorotsearch = true;
                }
                else if (s_cat == "ANALYSE") // cRCMAnalyse
                {
                    dorotsearch = true;
                }
                else if (s_cat == "RESDEL") // cArticle
                {
                    dorotsearch = true;
                }
                else if (s_cat == "TOOL") // cTool
                {
                    dorotsearch = true;
                }
                else if (s_cat == "ANMODN" || s_cat == "BESTORDER") // cOrder
                {
                    dorotsearch = true;
                }
                else if (s_cat == "UTEANL") // cUteAnlegg
                {
                    dorotsearch = true;
                }


                // && binds tighter than ||, so the objektklassedefinisjon lookup runs for any
                // non-empty category without a dedicated probe, and also whenever the node carries
                // an ObjectCategory, whatever dorotsearch says.
                if (!dorotsearch && !found && s_cat != null && s_cat.Length > 0
                    || (jtnode != null && jtnode.ObjectCategory != null && jtnode.ObjectCategory.Length > 0)) // rotnoder
                {
                    if (s_cat == null || s_cat.Length == 0)
                    {
                        s_cat = jtnode.ObjectCategory;
                    }
                    // The definition row for a category that is its own child and marked
                    // hovedtabell 'J' supplies the select command and the dataset table name,
                    // which becomes the result key on a hit.
                    string sqltext = "select select_kommando, ds_tabellnavn from objektklassedefinisjon where kategori = '" + s_cat + "' and child_kategori = '" + s_cat + "' and hovedtabell = 'J'";
                    DataSet ds_tbl = new DataSet();
                    retstring = conn.GetDataSet(ds_tbl, "objektklassedefinisjon", sqltext);
                    if (ds_tbl.Tables[0] != null && ds_tbl.Tables[0].Rows.Count > 0 && ds_tbl.Tables[0].Rows[0]["select_kommando"].ToString().Length > 0)
                    {
                        string stablen = ds_tbl.Tables[0].Rows[0]["ds_tabellnavn"].ToString();
                        string selectcommand = cJTGetDataLists.GetSelectCommand(ds_tbl.Tables[0].Rows[0]["select_kommando"].ToString());
                        // ReplaceSQLText fills the command's general markers first; the
                        // composite-key markers and {objectid} are replaced after it.
                        selectcommand = cJTGetDataLists.ReplaceSQLText(conn, selectcommand, s_objid, null, s_cat, (cNodeType)null);
                        // A composite id "a->b->c" fills p_pkfield1_p, p_pkfield2_p and
                        // p_pkfield3_p in order. Trace for "A->B->C": part A, rest "B->C"; part B,
                        // rest "C" with no further separator; then C fills the third. An id
                        // starting with "->" is not split.
                        int i_tagindex = s_objid.IndexOf("->");
                        if (i_tagindex > 0)
                        {
                            bool part_found = false;
                            string s_altobjid = s_objid;
                            int i_tag_no = 1;
                            while (!part_found)
                            {
                                string s_tag_part = s_altobjid.Substring(0, i_tagindex);
                                if (s_altobjid.Length > i_tagindex + 2)
                                {
                                    s_altobjid = s_altobjid.Substring(i_tagindex + 2);
                                }
                                else
                                {
                                    part_found = true;
                                }
                                selectcommand = selectcommand.Replace("p_pkfield" + i_tag_no.ToString() + "_p", s_tag_part);
                                i_tagindex = s_altobjid.IndexOf("->");
                                if (i_tagindex < 1)
                                {
                                    part_found = true;
                                }
                                i_tag_no++;
                            }
                            if (s_altobjid.Length > 0)
                            {
                                selectcommand = selectcommand.Replace("p_pkfield" + i_tag_no.ToString() + "_p", s_altobjid);
                            }
                        }
                        // {objectid} always receives the whole id, composite or not.
                        selectcommand = selectcommand.Replace("{objectid}", s_objid);
                        conn.GetDataSet(ds_temp, stablen, selectcommand);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables[stablen] != null && ds_temp.Tables[stablen].Rows.Count > 0)
                        {
                            snode = stablen;
                            if (b_returndatarow)
                            {
                                dr = ds_temp.Tables[stablen].Rows[0];
                            }
                            found = true;
                        }
                    }
                }
                // Job-plan lookups end the search whether or not a row is found: an ESTIMATEDJOB
                // node reads the plan row for its job specification and counter into dr, any other
                // node loads the plan through cJobPlan.
                if (s_intable != null && s_intable.ToLower() == "t100jobbplan")
                {       // PLANUTSTYR (HAR KANDRAG, TILSTAND ETC.)
                    if (jtnode.NodeType == "ESTIMATEDJOB")
                    {
                        cJobPlanRow objjsplan = new cJobPlanRow(conn);
                        dr = objjsplan.GetDataForJobSpes(s_table, jtnode.JSCounter);
                        if (dr == null)
                        {
                            snode = "null";
                        }
                    }
                    else
                    {
                        cJobPlan obj_jobplan = new cJobPlan(conn, ref ds_temp);
                        obj_jobplan.GetObjectJobPlanData(s_table);
                        ds_temp = obj_jobplan.DSObject;
                        if (ds_temp.Tables["t100jobbplan"].Rows.Count > 0)
                        {
                            snode = "t100jobbplan";
                            if (b_returndatarow)
                            {
                                dr = ds_temp.Tables["t100jobbplan"].Rows[0];
                            }
                        }
                        else
                        {
                            // "null" marks an empty plan; found is still set below, so no other
                            // table is probed.
                            snode = "null";
                        }
                    }
                    found = true;
                }
                if (!found && !problocal)				//Strukturnode (OBJEKTER)
                {
                    // objekter is probed for no category, O, and categories starting with ROSO or
                    // RCMO.
                    if (s_cat == null || s_cat == "O" || s_cat.StartsWith("ROSO") || s_cat.StartsWith("RCMO"))
                    {
                        if (b_returndatarow)
                        {
                            mysql = ObjectSQL(s_table);
                        }
                        else
                        {
                            // Without a wanted row only the id is selected, which is enough to
                            // prove the row exists.
                            mysql = "select objectid from objekter where objectid = " + s_table;
                        }
                        conn.GetDataSet(ds_temp, "objekter", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["objekter"] != null)
                        {
                            if (ds_temp.Tables["objekter"].Rows.Count > 0)
                            {
                                snode = "objekter";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["objekter"].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }
                if (!found && !problocal)				// Utstyr
                {
                    if (s_cat == null || s_cat == "U" || s_cat == "MASTERB" || s_cat == "BRUKSRETT" || s_cat == "R"
                        || s_cat == "EIENDOM" || s_cat == "K" || s_cat == "BOK" || s_cat == "ADM" || s_cat == "DP")
                    {
                        if (b_returndatarow)
                        {
                            mysql = WELDEBEX.cEquipment.EquipmentSelect + " where objid = " + s_table;
                        }
                        else
                        {
                            // kategori is selected even without a row because the key depends on
                            // it.
                            mysql = "select objid, kategori from utstyr where objid = " + s_table;
                        }
                        conn.GetDataSet(ds_temp, "utstyr", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["utstyr"] != null)
                        {
                            if (ds_temp.Tables["utstyr"].Rows.Count > 0)
                            {
                                snode = "utstyr";
                                // Equipment of kategori U gives "utstyr"; any other kategori gives
                                // "utstyr_" plus its value, e.g. "utstyr_R".
                                if (ds_temp.Tables["utstyr"].Rows[0]["kategori"].ToString() != "U")
                                {
                                    snode = "utstyr_" + ds_temp.Tables["utstyr"].Rows[0]["kategori"].ToString();
                                }
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["utstyr"].Rows[0];
                                }
                                found = true;
                            }
                            else
                            {
                                snode = "utstyr";
                                // An id missing from utstyr is offered to cExternalData; a hit
                                // returns "extobj" with dr set, even when no row was asked for.
                                cExternalData.GetExternalEquipment(ref dr, s_table);
                                if (dr != null)
                                {
                                    found = true;
                                    snode = "extobj";
                                }

                            }
                        }
                    }
                }
                // Root nodes are checked only with no category and a non-negative id; the key
                // joins rotnodekategori and rotnodetype after "jtrotnoder_". A miss sets "null"
                // but later probes still run.
                if (!found && s_cat == null && i_objid >= 0 && !problocal)			//Rotnoder
                {
                    conn.GetDataSet(ds_temp, "jtrotnoder", "select rotnodekategori, rotnodetype from jtrotnoder where rotnodekode = " + s_table);
                    if (retstring != "OK")
                    {
                        throw new DatabaseException(retstring);
                    }
                    if (ds_temp.Tables["jtrotnoder"] != null)
                    {
                        if (ds_temp.Tables["jtrotnoder"].Rows.Count > 0)
                        {
                            snode = "jtrotnoder_" + ds_temp.Tables["jtrotnoder"].Rows[0][0].ToString() + "_"
                                + ds_temp.Tables["jtrotnoder"].Rows[0][1].ToString();
                            found = true;
                        }
                        else
                        {
                            snode = "null";
                        }
                    }
                }

                if (!found && !problocal)				// Jobber
                {
                    if (s_cat == null || s_cat == "J")
                    {
                        if (b_returndatarow)
                        {
                            mysql = cJob.JobSelect + " where objectid = " + s_table;
                        }
                        else
                        {
                            mysql = "select objectid from t24jobb_historikk where objectid = " + s_table;
                        }
                        conn.GetDataSet(ds_temp, "t24jobb_historikk", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["t24jobb_historikk"] != null)
                        {
                            if (ds_temp.Tables["t24jobb_historikk"].Rows.Count > 0)
                            {
                                snode = "t24jobb_historikk";
                                if (b_returndatarow)
                                {
                                    // Job rows with an empty kategori are given "J" before being
                                    // returned, so callers always see a category.
                                    if (ds_temp.Tables["t24jobb_historikk"].Rows[0]["kategori"].ToString().Length == 0)
                                    {
                                        ds_temp.Tables["t24jobb_historikk"].Rows[0]["kategori"] = "J";
                                        ds_temp.Tables["t24jobb_historikk"].Rows[0].EndEdit();
                                    }
                                    dr = ds_temp.Tables["t24jobb_historikk"].Rows[0];
                                }
                                found = true;
                            }

                        }
                    }
                }

                if (!found && !problocal)				// Individer
                {
                    if (s_cat == null || s_cat == "C")
                    {
                        if (b_returndatarow)
                        {
                            mysql = cIndividual.IndividSelect + " where objectid = " + s_table;
                        }
                        else
                        {
                            mysql = "select objectid from t243individ where objectid = " + s_table;
                        }
                        conn.GetDataSet(ds_temp, "t243individ", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["t243individ"] != null)
                        {
                            if (ds_temp.Tables["t243individ"].Rows.Count > 0)
                            {
                                snode = "t243individ";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["t243individ"].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }

                if (!found && !problocal)				//Jobbspes
                {
                    if (s_cat == null || s_cat == "JS" || s_cat == "M_A" || s_cat == "PTASK")
                    {
                        if (b_returndatarow)
                        {
                            mysql = cJobSpes.JobSpesSelect + " where objectid = " + s_table;
                        }
                        else
                        {
                            mysql = "select objectid from t29jobb_spesifikasjon where objectid = " + s_table;
                        }
                        conn.GetDataSet(ds_temp, "t29jobb_spesifikasjon", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["t29jobb_spesifikasjon"] != null)
                        {
                            if (ds_temp.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
                            {
                                snode = "t29jobb_spesifikasjon";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["t29jobb_spesifikasjon"].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }
                if (!found && !problocal)				//Avvik
                {
                    if (s_cat == null || s_cat == "F" || s_cat == "A")
                    {
                        if (b_returndatarow)
                        {
                            mysql = cDefect.DefectSelect + " where objectid = " + s_table;
                        }
                        else
                        {
                            mysql = "select objectid from t119feil where objectid = " + s_table;
                        }
                        conn.GetDataSet(ds_temp, "t119feil", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["t119feil"] != null)
                        {
                            if (ds_temp.Tables["t119feil"].Rows.Count > 0)
                            {
                                snode = "t119feil";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["t119feil"].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }
                if (!found && !problocal)				//Tilstander
                {
                    if (s_cat == null || s_cat == "T")
                    {
                        string tablename = "t160tilstander";
                        if (b_returndatarow)
                        {
                            mysql = cRelTables.Select_t160tilstander + " where objectid = " + s_table;
                        }
                        else
                        {
                            mysql = "select objectid from t160tilstander where objectid = " + s_table;
                        }
                        conn.GetDataSet(ds_temp, tablename, mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables[tablename] != null)
                        {
                            if (ds_temp.Tables[tablename].Rows.Count > 0)
                            {
                                snode = "t160tilstander";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables[tablename].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }
                if (!found && !problocal)				//Bilag eller konteringslinje
                {
                    if (s_cat == null || s_cat == "BILAG" || s_cat == "KOST" || s_cat == "KOSTNAD" || s_cat == "KONTELEM")
                    {
                        if (b_returndatarow)
                        {
                            mysql = cInvoice.InvoiceSelect + " where objectid = " + s_table;
                        }
                        else
                        {
                            mysql = "select objectid from t155konteringsbilag where objectid = " + s_table;
                        }
                        conn.GetDataSet(ds_temp, "t155konteringsbilag", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["t155konteringsbilag"] != null)
                        {
                            if (ds_temp.Tables["t155konteringsbilag"].Rows.Count > 0)
                            {
                                snode = "t155konteringsbilag";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["t155konteringsbilag"].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }
                if (!found && !problocal)				//Dokumenter
                {
                    if (s_cat == null || s_cat == "D" || s_cat == "I" || s_cat == "DOKMAL")
                    {
                        if (b_returndatarow)
                        {
                            // The document select already has a where clause, so the id is
                            // appended with "and".
                            mysql = cDocument.DocSelectText + " and objectid = " + s_table;
                        }
                        else
                        {
                            mysql = "select objectid from t110dok_dokument where objectid = " + s_table;
                        }
                        conn.GetDataSet(ds_temp, "t110dok_dokument", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["t110dok_dokument"] != null)
                        {
                            if (ds_temp.Tables["t110dok_dokument"].Rows.Count > 0)
                            {
                                snode = "t110dok_dokument";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["t110dok_dokument"].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }
                if (!found && !problocal)				//Prosjekter
                {
                    if (s_cat == null || s_cat == "PROSJ")
                    {
                        if (b_returndatarow)
                        {
                            mysql = cProject.Sel_t112dok_prosjekt + " where objectid = " + s_table;
                        }
                        else
                        {
                            mysql = "select objectid from t112dok_prosjekt where objectid = " + s_table;
                        }
                        conn.GetDataSet(ds_temp, "t112dok_prosjekt", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["t112dok_prosjekt"] != null)
                        {
                            if (ds_temp.Tables["t112dok_prosjekt"].Rows.Count > 0)
                            {
                                snode = "t112dok_prosjekt";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["t112dok_prosjekt"].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }
                if (!found && !problocal)				//ANALYSE eller GOVernance
                {
                    if (s_cat == null || s_cat == "ANALYSE")
                    {
                        if (b_returndatarow)
                        {
                            // Analyses are keyed by analyse_id, not objectid.
                            mysql = cAnalysis.Select_t163rcm_analyse + " where analyse_id = " + s_table;
                        }
                        else
                        {
                            mysql = "select analyse_id from t163rcm_analyse where analyse_id = " + s_table;
                        }
                        conn.GetDataSet(ds_temp, "t163rcm_analyse", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["t163rcm_analyse"] != null)
                        {
                            if (ds_temp.Tables["t163rcm_analyse"].Rows.Count > 0)
                            {
                                snode = "t163rcm_analyse";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["t163rcm_analyse"].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }
                if (!found && problocal)				//isolerte annet (artikler)
                {
                    // Local codes are quoted as text and matched on each table's code column.
                    if (s_cat == null || s_cat == "RESDEL")
                    {
                        if (b_returndatarow)
                        {
                            mysql = cRelTables.Select_t45reserve_del + " where resdel_k = '" + s_table + "'";
                        }
                        else
                        {
                            mysql = "select resdel_k from t45reserve_del where resdel_k = '" + s_table + "'";
                        }
                        conn.GetDataSet(ds_temp, "t45reserve_del", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["t45reserve_del"] != null)
                        {
                            if (ds_temp.Tables["t45reserve_del"].Rows.Count > 0)
                            {
                                snode = "t45reserve_del";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["t45reserve_del"].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }
                if (!found && problocal)				//isolerte annet (verktøy)
                {
                    if (s_cat == null || s_cat == "TOOL")
                    {
                        if (b_returndatarow)
                        {
                            mysql = cRelTables.Select_t51spesial_verktoy + " where sverk_k = '" + s_table + "'";
                        }
                        else
                        {
                            mysql = "select sverk_k from t51spesial_verktoy where sverk_k = '" + s_table + "'";
                        }
                        conn.GetDataSet(ds_temp, "t51spesial_verktoy", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["t51spesial_verktoy"] != null)
                        {
                            if (ds_temp.Tables["t51spesial_verktoy"].Rows.Count > 0)
                            {
                                snode = "t51spesial_verktoy";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["t51spesial_verktoy"].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }
                if (!found && problocal)				//Isolerte annet (Ordre)
                {
                    if (s_cat == null || s_cat == "ANMODN" || s_cat == "BESTORDER")
                    {
                        if (b_returndatarow)
                        {
                            mysql = cRelTables.Select_t09bestilling + " where bestref_k = '" + s_table + "'";
                        }
                        else
                        {
                            mysql = "select bestref_k from t09bestilling where bestref_k = '" + s_table + "'";
                        }
                        conn.GetDataSet(ds_temp, "t09bestilling", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["t09bestilling"] != null)
                        {
                            if (ds_temp.Tables["t09bestilling"].Rows.Count > 0)
                            {
                                snode = "t09bestilling";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["t09bestilling"].Rows[0];
                                }
                                found = true;
                            }
                        }
                    }
                }
                if (!found)				//Teig
                {
                    // proland is tried even for numeric ids, using the id as originally passed
                    // rather than its normalized form.
                    if (s_cat == null || s_cat == "UTEANL") // Uteanlegg
                    {
                        if (b_returndatarow)
                        {
                            mysql = "select * from proland where proland_code = '" + s_objid + "'";
                        }
                        else
                        {
                            mysql = "select proland_code from proland where proland_code = '" + s_objid + "'";
                        }
                        conn.GetDataSet(ds_temp, "proland", mysql);
                        if (retstring != "OK") { throw new DatabaseException(retstring); }
                        if (ds_temp.Tables["proland"] != null)
                        {
                            if (ds_temp.Tables["proland"].Rows.Count > 0)
                            {
                                snode = "proland";
                                if (b_returndatarow)
                                {
                                    dr = ds_temp.Tables["proland"].Rows[0];
                                }
                                found = true;
                            }

                        }
                    }
                }
                if (!found)
                {
                    // "Null" marks a full miss; the job-plan path can still return "null", because
                    // it counts as found.
                    snode = "Null";
                }
            }
            catch (DatabaseException dex)
            {
                // Errors are shown to the user and the key reached so far is returned.
                cUserMessage.ShowMessage(dex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return snode;
        }

        public static string CheckCodeExists(DatabaseHandler conn, string s_cat, string s_code)
        {
            // Returns "kode - navn" for the first objekter row with the category and code, or
            // "NotFound". For RCMFUNK, RCMFUFEIL, RCMFMOD and RCMFAAR a miss falls back to the
            // matching code table, reading its description in the current language. Example: kode
            // "P1" named "Pump" returns "P1 - Pump". Database errors also end in "NotFound", since
            // only retMessage is returned.
            string retString = "OK";
            string retMessage = "NotFound";
            try
            {
                DataSet conobj = new DataSet();
                // Quotes in the code are doubled for the SQL literal, and a null code searches for
                // an empty one.
                string s_codesql = (s_code ?? "").Replace("'", "''");
                retString = conn.GetDataSet(conobj, "objekter", "select kode || ' - ' || navn from objekter where kategori = '" + s_cat + "' and kode = '" + s_codesql + "'");
                if (retString != "OK") { throw new DatabaseException(retString); }
                if (conobj.Tables[0].Rows.Count > 0)
                {
                    retMessage = conobj.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    // Each fallback query adds a table named after its source to the same dataset,
                    // so its result is read by that name rather than by index 0, which stays
                    // objekter.
                    if (s_cat == "RCMFUNK")
                    {
                        retString = conn.GetDataSet(conobj, "t169funksjoner", "select kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t169funksjoner where kode = '" + s_codesql + "'");
                        if (retString != "OK") { throw new DatabaseException(retString); }
                        if (conobj.Tables["t169funksjoner"].Rows.Count > 0)
                        {
                            retMessage = conobj.Tables["t169funksjoner"].Rows[0][0].ToString();
                        }
                    }
                    else if (s_cat == "RCMFUFEIL")
                    {
                        retString = conn.GetDataSet(conobj, "t170funksjonsfeil", "select kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t170funksjonsfeil where kode = '" + s_codesql + "'");
                        if (retString != "OK") { throw new DatabaseException(retString); }
                        if (conobj.Tables["t170funksjonsfeil"].Rows.Count > 0)
                        {
                            retMessage = conobj.Tables["t170funksjonsfeil"].Rows[0][0].ToString();
                        }
                    }
                    else if (s_cat == "RCMFMOD")
                    {
                        retString = conn.GetDataSet(conobj, "t116feilmode", "select kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t116feilmode where kode = '" + s_codesql + "'");
                        if (retString != "OK") { throw new DatabaseException(retString); }
                        if (conobj.Tables["t116feilmode"].Rows.Count > 0)
                        {
                            retMessage = conobj.Tables["t116feilmode"].Rows[0][0].ToString();
                        }
                    }
                    else if (s_cat == "RCMFAAR")
                    {
                        retString = conn.GetDataSet(conobj, "t117feilaarsak", "select kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t117feilaarsak where kode = '" + s_codesql + "'");
                        if (retString != "OK") { throw new DatabaseException(retString); }
                        if (conobj.Tables["t117feilaarsak"].Rows.Count > 0)
                        {
                            retMessage = conobj.Tables["t117feilaarsak"].Rows[0][0].ToString();
                        }
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                retString = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return retMessage;
        }

        public static string GetObjectName(DatabaseHandler conn, string s_obj)
        {
            // Returns a display name for an id by where GetObjectData finds it: equipment and
            // individuals use the equipment name of the id, a job uses its equipment's name, " - "
            // and the job's navn. Any other key, including the "utstyr_" variants, and any
            // exception give "".
            string sret = "";
            try
            {
                DataRow dr = null;
                switch (GetObjectData(conn, s_obj, ref dr, true, ""))
                {
                    case "utstyr":
                        sret = cCommonSQL.EquipmentName(conn, s_obj, false);
                        break;
                    case "t24jobb_historikk":
                        sret = cCommonSQL.EquipmentName(conn, cFunctions.ObjectIdToString(dr["objid"]), false) + " - " + dr["navn"].ToString();
                        break;
                    case "t243individ":
                        sret = cCommonSQL.EquipmentName(conn, s_obj, false);
                        break;
                }
            }
            catch
            {
            }
            return sret;
        }

        public static void GetRCMParentCodes(DatabaseHandler formactiveconn, cNodeType jtnode,
            ref string s_newfunk, ref string s_newfunkfeil, ref string s_newfeilmode, ref string s_newfeilaarsak,
            ref string s_newparent)
        {
            // Walks up the objekter tree from an RCM node and fills the code of each level above
            // it, plus the id of an RCMOBJ ancestor. The chain below RCMOBJ is RCMFUNK, RCMFUFEIL,
            // RCMFMOD, RCMFAAR; the node's own LevelCode goes into its level's output and each
            // ancestor's kode into the matching one. s_newparent is set only from an RCMOBJ
            // ancestor with a negative id. Outputs not reached keep the caller's values.
            if (jtnode.ObjectCategory == "RCMOBJ")
            {
                s_newparent = jtnode.NodeCode;
            }
            else if (jtnode.ObjectCategory == "RCMFUNK")
            {
                if (jtnode.LevelCode != null && jtnode.LevelCode.Length > 0)
                {
                    s_newfunk = jtnode.LevelCode;
                    // Each cObject built from an id loads its row through the constructor's
                    // GetData, so ObjectFound and ObjectCategory reflect the database.
                    cObject parent_node = new cObject(formactiveconn, jtnode.ParentNodeCode);
                    if (parent_node.ObjectFound)
                    {
                        if (parent_node.ObjectCategory == "RCMOBJ" && cFunctions.ObjectIdToInt(parent_node.ObjectID) < 0)
                        {
                            s_newparent = parent_node.ObjectID;
                        }
                    }
                }
            }
            else if (jtnode.ObjectCategory == "RCMFUFEIL")
            {
                if (jtnode.LevelCode != null && jtnode.LevelCode.Length > 0)
                {
                    s_newfunkfeil = jtnode.LevelCode;
                    cObject funk_node = new cObject(formactiveconn, jtnode.ParentNodeCode);
                    if (funk_node.ObjectFound)
                    {
                        s_newfunk = funk_node.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
                        cObject parent_node = new cObject(formactiveconn, funk_node.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
                        if (parent_node.ObjectFound)
                        {
                            if (parent_node.ObjectCategory == "RCMOBJ" && cFunctions.ObjectIdToInt(parent_node.ObjectID) < 0)
                            {
                                s_newparent = parent_node.ObjectID;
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
                    // Example: an RCMFMOD node with LevelCode FM1 under a node with kode FF2,
                    // under one with kode F3, under an RCMOBJ with id -40, gives FM1, FF2, F3 and
                    // parent "-40".
                    cObject ffeil_node = new cObject(formactiveconn, jtnode.ParentNodeCode);
                    if (ffeil_node.ObjectFound)
                    {
                        s_newfunkfeil = ffeil_node.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
                        cObject funk_node = new cObject(formactiveconn, ffeil_node.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
                        if (funk_node.ObjectFound)
                        {
                            s_newfunk = funk_node.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
                            cObject parent_node = new cObject(formactiveconn, funk_node.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
                            if (parent_node.ObjectFound)
                            {
                                if (parent_node.ObjectCategory == "RCMOBJ" && cFunctions.ObjectIdToInt(parent_node.ObjectID) < 0)
                                {
                                    s_newparent = parent_node.ObjectID;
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
                    cObject faar_node = new cObject(formactiveconn, jtnode.ParentNodeCode);
                    if (faar_node.ObjectFound)
                    {
                        s_newfeilmode = faar_node.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
                        cObject ffeil_node = new cObject(formactiveconn, faar_node.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
                        if (ffeil_node.ObjectFound)
                        {
                            s_newfunkfeil = ffeil_node.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
                            cObject funk_node = new cObject(formactiveconn, ffeil_node.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
                            if (funk_node.ObjectFound)
                            {
                                s_newfunk = funk_node.DSObject.Tables["objekter"].Rows[0]["kode"].ToString();
                                cObject parent_node = new cObject(formactiveconn, funk_node.DSObject.Tables["objekter"].Rows[0]["parent_objectid"].ToString());
                                if (parent_node.ObjectFound && parent_node.ObjectCategory == "RCMOBJ" && cFunctions.ObjectIdToInt(parent_node.ObjectID) < 0)
                                {
                                    s_newparent = parent_node.ObjectID;
                                }
                                else
                                {
                                    // Only at the RCMFAAR level: when the top is not a negative-id
                                    // RCMOBJ, the function node's own id becomes the parent.
                                    s_newparent = funk_node.DSObject.Tables["objekter"].Rows[0]["objectid"].ToString();
                                }
                            }
                        }
                    }
                }
            }
        }

        public static string BuildAdvancedSearchWhere(ArrayList qry_list, string s_objcat, string s_searchcat)
        {
            // Advanced search: criteria are AND-joined and no search words are substituted.
            return BuildSearchWhere(false, null, qry_list, s_objcat, s_searchcat);
        }

        public static string BuildAdvancedSearchWhere(ArrayList qry_list, string s_objcat, string s_searchcat, Hashtable ht_fields)
        {
            return BuildSearchWhere(false, null, qry_list, s_objcat, s_searchcat);
        }

        public static string BuildSimpleSearchWhere(string s_value, cUserQuery usr_qry, string s_searchcat)
        {
            // Simple search over a saved user query: its criteria and category, with s_value
            // supplying the search words.
            return BuildSearchWhere(true, s_value, usr_qry.QryList, usr_qry.ObjectCategory, s_searchcat);
        }

        public static void DecodeCommaSeparatedValues(ref ArrayList al_values, string s_value_in)
        {
            // Appends the comma-separated parts of s_value_in to al_values. Parts before the last
            // comma are added untrimmed and may be empty; the last part is trimmed and added only
            // when non-empty. Example: "A, B,C" adds "A", " B" and "C"; "A," adds only "A".
            string s_value = s_value_in;
            int i_pos = s_value.IndexOf(",");
            while (i_pos > -1)
            {
                string s_comma_val = s_value.Substring(0, i_pos);
                al_values.Add(s_comma_val);
                s_value = s_value.Substring(i_pos + 1);
                i_pos = s_value.IndexOf(",");
            }
            if (s_value.Length > 0 && s_value.IndexOf(",") == -1)
            {
                al_values.Add(s_value.Trim());
            }
        }

        public static string BuildSearchWhere(bool b_simple, string s_value, ArrayList qry_list, string scat, string s_searchcat)
        {
            // Forwards with no field-type table, so every criterion uses its own fieldtype.
            return BuildSearchWhere(b_simple, s_value, qry_list, scat, s_searchcat, null);
        }

        public static string BuildSearchWhere(bool b_simple, string s_value, ArrayList qry_list, string scat, string s_searchcat, Hashtable ht_fields)
        {
            // Turns a list of PanQuery criteria into one SQL WHERE expression. Each criterion
            // yields raw SQL after a leading ":", one of many field-specific subqueries, or
            // cFunctions.BuildCondition by default. In simple mode criteria still holding
            // P_SEARCHPARAM_P are OR-joined and then repeated once per search word, AND-joined;
            // all others are AND-joined. Land-number fields are combined once at the end and area
            // limits are put in front. s_searchcat must not be null.
            string mywhere = "";
            string mywhere1 = "";
            string retstring = "";
            bool bFindGNRBNR = false;

            if (qry_list != null)
            {
                for (int i = 0; i < qry_list.Count; i++)
                {
                    PanQuery pq = (PanQuery)qry_list[i];
                    string locwhere = "";
                    string sWhere = "";
                    string s_searchparam = "%P_SEARCHPARAM_P%";
                    string s_oper = "like";
                    string svalue = s_searchparam;
                    int i_values = 1;					// Used for part dates and CheckedComboBox

                    // Simple mode: the placeholder is wrapped in % for a contains match, left bare
                    // for number fields, or replaced by a value stored in the query itself; the
                    // operator stays like.
                    if (b_simple)
                    {
                        if (pq.fieldtype.ToLower() == "number")
                        {
                            s_searchparam = "P_SEARCHPARAM_P";
                        }
                        if (pq.fieldvalue.ToLower() != "p_searchparam_p")
                        {
                            s_searchparam = pq.fieldvalue;
                        }
                        svalue = s_searchparam;
                    }
                    else
                    {
                        // Advanced mode: GetWhereOperator returns the operator and may adjust
                        // s_searchparam through its ref parameter; svalue keeps the upper-cased
                        // value as it was.
                        s_searchparam = pq.fieldvalue.ToUpper();
                        svalue = s_searchparam;
                        s_oper = cFunctions.GetWhereOperator(ref s_searchparam);
                    }
                    s_searchparam = s_searchparam.Replace("'", "''"); // Stands in quotes in the SQL text; svalue goes to BuildCondition, which doubles them itself
                    if (svalue.Length > 0 && svalue.Substring(0, 1) == ":") // Reuse where or sql es-pressions
                    {
                        // A value starting with ":" is used as a ready SQL condition, without the
                        // colon, in parentheses.
                        locwhere = "(" + svalue.Substring(1) + ")";
                    }
                    else
                    {
                        ArrayList al_values = new ArrayList();
                        // Only CHECKEDCOMBOBOX fields split on commas; each part gets its own
                        // condition, OR-joined below.
                        if (pq.fieldtype == "CHECKEDCOMBOBOX" && svalue.IndexOf(",") > -1)
                        {   // Split into more values - Use comma separator
                            DecodeCommaSeparatedValues(ref al_values, svalue);
                        }
                        else
                        {
                            al_values.Add(svalue);
                        }
                        i_values = al_values.Count;
                        for (int iva = 0; iva < i_values; iva++)
                        {
                            svalue = al_values[iva].ToString();
                            string sset = "";
                            // The full equipment code is matched as k1 to k10 joined with dots;
                            // tables other than utstyr and t100jobbplan reach it through objid.
                            if (pq.fieldname.ToLower() == "utstyr_kode")
                            {
                                if (pq.tablename.ToLower() == "utstyr" || // Eller data hentes fra utstyr
                                    pq.tablename.ToLower() == "t100jobbplan") // Eller data hentes fra utstyrplan
                                {
                                    sset = "upper(k1 || '.' || k2 || '.' || k3 || '.' || k4 || '.' || k5 || '.' || k6 || '.' || k7 || '.' || k8 || '.' || k9 || '.' || k10) " + s_oper + " '" + s_searchparam + "'";
                                }
                                else
                                {
                                    sset = "objid in (select objid from utstyr where upper(k1 || '.' || k2 || '.' || k3 || '.' || k4 || '.' || k5 || '.' || k6 || '.' || k7 || '.' || k8 || '.' || k9 || '.' || k10) " + s_oper + " '" + s_searchparam + "')";
                                }
                            }
                            else if (pq.tablename.ToLower() != "utstyr" &&// Data hentes fra ander tabell enn utstyr
                                (pq.fieldname.ToLower() == "k1" || pq.fieldname.ToLower() == "k2" || pq.fieldname.ToLower() == "k3" || pq.fieldname.ToLower() == "k4" || pq.fieldname.ToLower() == "k5"
                                 || pq.fieldname.ToLower() == "k6" || pq.fieldname.ToLower() == "k7" || pq.fieldname.ToLower() == "k8" || pq.fieldname.ToLower() == "k9"
                                 || pq.fieldname.ToLower() == "k10"))
                            {
                                // Conditions carry uts_objectid instead of objid, so the equipment
                                // subquery is joined on that column.
                                if (pq.tablename.ToLower() == "t160tilstander")
                                { //Tilstander har kolonne uts_objectid
                                    sset = "uts_objectid in (select objid from utstyr where " + cFunctions.BuildCondition(pq.fieldname, pq.fieldtype, svalue) + ")";
                                }
                                else
                                {
                                    sset = "objid in (select objid from utstyr where " + cFunctions.BuildCondition(pq.fieldname, pq.fieldtype, svalue) + ")";
                                }
                            }
                            else if (cStartData.JTAppType == "ISYPark" && pq.tablename.ToLower() == "t29jobb_spesifikasjon" && pq.fieldname.ToLower() == "proland_code")
                            {
                                sset = "objid in (select objid from utstyr where upper(proland_code) like '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (cStartData.JTAppType == "ISYPark" && pq.tablename.ToLower() == "t29jobb_spesifikasjon" && pq.fieldname.ToLower() == "objgrp_code")
                            {
                                sset = "objid in (select objid from utstyr where upper(objgrp_code) like '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (cStartData.JTAppType == "ISYPark" && pq.tablename.ToLower() == "t29jobb_spesifikasjon" && pq.fieldname.ToLower() == "objgrp_type")
                            {
                                sset = "objid in (select objid from utstyr where upper(objgrp_type) like '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (cStartData.JTAppType == "ISYPark" && pq.tablename.ToLower() == "t29jobb_spesifikasjon" && pq.fieldname.ToLower() == "navn")
                            {
                                sset = "objid in (select objid from utstyr where upper(navn) like '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (cStartData.JTAppType == "ISYPark" && pq.tablename.ToLower() == "t100jobbplan" && pq.fieldname.ToLower() == "objgrp_code")
                            {
                                sset = "objid in (select objid from utstyr where upper(objgrp_code) like '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (cStartData.JTAppType == "ISYPark" && pq.tablename.ToLower() == "t100jobbplan" && pq.fieldname.ToLower() == "objgrp_type")
                            {
                                sset = "objid in (select objid from utstyr where upper(objgrp_type) like '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (cStartData.JTAppType == "ISYPark" && pq.tablename.ToLower() == "t100jobbplan" && pq.fieldname.ToLower() == "navn")
                            {
                                sset = "objid in (select objid from utstyr where upper(navn) like '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (cStartData.JTAppType == "ISYPark" && pq.tablename.ToLower() == "objekter" && pq.fieldname.ToLower() == "objgrp_code")
                            {
                                sset = "objid in (select objid from utstyr where upper(objgrp_code) like '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (cStartData.JTAppType == "ISYPark" && pq.tablename.ToLower() == "objekter" && pq.fieldname.ToLower() == "objgrp_type")
                            {
                                sset = "objid in (select objid from utstyr where upper(objgrp_type) like '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (cStartData.JTAppType == "ISYPark" && pq.tablename.ToLower() == "objekter" && pq.fieldname.ToLower() == "navn")
                            {
                                sset = "objid in (select objid from utstyr where upper(navn) like '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "PROGROUND" && pq.fieldname.ToUpper() == "CREATED_DATE1")
                            {
                                // Land-register fields map to columns of the joined matrikkel
                                // tables; a checkbox value "-1" is turned into "1" before the
                                // condition is built.
                                sset = cFunctions.BuildCondition("ground_property_matrikkel.created_date", pq.fieldtype, svalue, pq.validatetype, pq.validatesql);
                            }
                            else if (s_searchcat == "PROGROUND" && pq.fieldname.ToUpper() == "TINGLYST1")
                            {
                                sset = cFunctions.BuildCondition("ground_property_matrikkel.tinglyst", pq.fieldtype, svalue == "-1" ? "1" : svalue, pq.validatetype, pq.validatesql);
                            }
                            else if ((s_searchcat == "PROGROUND" && (pq.fieldname.ToUpper() == "ER_SEKSJONERT" || pq.fieldname.ToUpper() == "UTGATT" || pq.fieldname.ToUpper() == "HAR_AKTIVE_FESTEGRUNNER" || pq.fieldname.ToUpper() == "HAR_KULTURMINNE")))
                            {
                                sset = cFunctions.BuildCondition(pq.fieldname.ToLower(), pq.fieldtype, svalue == "-1" ? "1" : svalue, pq.validatetype, pq.validatesql);
                            }
                            else if (s_searchcat == "PROBLD" && pq.fieldname.ToUpper() == "CREATED_DATE_MATRIKKEL")
                            {
                                sset = cFunctions.BuildCondition("building_matrikkel.created_date", pq.fieldtype, svalue, pq.validatetype, pq.validatesql);
                            }
                            else if (s_searchcat == "PROBLD" && pq.fieldname.ToUpper() == "BYA_MATRIKKEL")
                            {
                                sset = cFunctions.BuildCondition("building_matrikkel.bya", pq.fieldtype, svalue, pq.validatetype, pq.validatesql);
                            }
                            else if (s_searchcat == "PROBLD" && pq.fieldname.ToUpper() == "HAR_KULTURMINNE")
                            {
                                sset = cFunctions.BuildCondition(pq.fieldname.ToLower(), pq.fieldtype, svalue == "-1" ? "1" : svalue, pq.validatetype, pq.validatesql);
                            }
                            else if ((s_searchcat != "PROGROUND" && (pq.fieldname.ToLower() == "gnr" || pq.fieldname.ToLower() == "bnr")) || ((s_searchcat == "PRO" || s_searchcat == "PROBLD" || s_searchcat == "PROTRANS" || s_searchcat == "DEVCASE" || s_searchcat == "PRORETTIGHET" || s_searchcat == "PROTRANSS" || s_searchcat == "PROTRANSK") && (pq.fieldname.ToUpper() == "GRD_MUNIC_CODE")))
                            {
                                // Municipality, land and holding number fields only set
                                // bFindGNRBNR; they add no condition here and are combined once
                                // after the loop.
                                bFindGNRBNR = true;
                            }
                            else if (s_searchcat == "LEALEASE" && pq.fieldname.ToUpper() == "GRD_MUNIC_CODE")
                            {
                                bFindGNRBNR = true;
                            }
                            else if (s_searchcat == "LEALEASE" && pq.fieldname.ToUpper() == "REP_IDENT")
                            {
                                // Lease fields are matched through their child and contact tables,
                                // always with like on the upper-cased, quote-doubled value.
                                sset = "lealease_id in (select leaserep.lealease_id from leaserep inner join ecorep on ecorep.ecorep_id = leaserep.ecorep_id where upper(ecorep.rep_ident) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "INITIATIVE" && pq.fieldname.ToUpper() == "PROCODE")
                            {
                                sset = "objid in (select objid from pro where "
                                    + "(upper(pro_code) LIKE '" + svalue.ToUpper().Replace("'", "''") + "'"
                                    + " or '2797' || upper(pro_code) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')"
                                    + " union select objid from probld where "
                                    + "upper(probld_code) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "INITIATIVE" && pq.fieldname.ToUpper() == "PRONAME")
                            {
                                // Names and addresses are matched in pro and probld alike, through
                                // a union of two objid subqueries.
                                sset = "objid in (select objid from pro where upper(name) LIKE '" + svalue.ToUpper().Replace("'", "''") + "'"
                                    + " union select objid from probld where upper(name) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "INITIATIVE" && pq.fieldname.ToUpper() == "PROADDRESS")
                            {
                                sset = "objid in (select objid from pro where upper(address_1) LIKE '" + svalue.ToUpper().Replace("'", "''") + "'"
                                    + " union select objid from probld where upper(address_1) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "LEALEASE" && pq.fieldname.ToUpper() == "PROADDRESS")
                            {
                                sset = "lealease_id in (select lealease_id from leasepro where "
                                    + "upper(address) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "LEALEASE" && pq.fieldname.ToUpper() == "PRONOTE")
                            {
                                sset = "lealease_id in (select lealease_id from leasepro where "
                                  + "upper(note) LIKE '" + svalue.ToUpper().Replace("'", "''") + "' "
                                  + "union all select lealease_id from leaseadd where "
                                  + "upper(note) LIKE '" + svalue.ToUpper().Replace("'", "''") + "' "
                                  + "union all select lealease_id from leasesub where "
                                  + "upper(note) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "LEALEASE" && pq.fieldname.ToUpper() == "REP_NAME")
                            {
                                sset = "lealease_id in (select leaserep.lealease_id from leaserep inner join "
                                    + "ecorep on ecorep.ecorep_id = leaserep.ecorep_id where upper(ecorep.name) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "DEVCASE" && pq.fieldname.ToUpper() == "PRO_NAME")
                            {
                                // DEVCASE fields are matched through t278utvikling_eiendom or the
                                // log table t279utvikling_logg.
                                sset = "t277utviklingssak_id in (select t277utviklingssak_id from "
                                    + "t278utvikling_eiendom inner join pro on pro.pro_code = t278utvikling_eiendom.pro_code "
                                    + "where upper(pro.name) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "DEVCASE" && pq.fieldname.ToUpper() == "PROGROUND_NAME")
                            {
                                sset = "t277utviklingssak_id in (select t277utviklingssak_id from "
                                    + "t278utvikling_eiendom inner join proground on proground.proground_code = t278utvikling_eiendom.proground_code "
                                    + "where upper(proground.name) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";

                            }
                            else if (s_searchcat == "DEVCASE" && pq.fieldname.ToUpper() == "REGULATION")
                            {
                                sset = "t277utviklingssak_id in (select t277utviklingssak_id from "
                                    + "t278utvikling_eiendom where upper(regulation) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "DEVCASE" && pq.fieldname.ToUpper() == "REG_DATE")
                            {
                                sset = "t277utviklingssak_id in (select t277utviklingssak_id from "
                                    + "t279utvikling_logg where upper(reg_date) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";

                            }
                            else if (s_searchcat == "DEVCASE" && pq.fieldname.ToUpper() == "REG_BY")
                            {
                                sset = "t277utviklingssak_id in (select t277utviklingssak_id from "
                                    + "t279utvikling_logg where upper(reg_by) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "DEVCASE" && pq.fieldname.ToUpper() == "NOTE")
                            {
                                sset = "t277utviklingssak_id in (select t277utviklingssak_id from "
                                    + "t279utvikling_logg where upper(note) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat.StartsWith("PROTRANS") && pq.fieldname.ToUpper() == "REG_DATE")
                            {
                                // For categories starting with PROTRANS, log fields match through
                                // protranslog; PRO_CODE below matches through protransrel.
                                sset = "protrans_id in (select protrans_id from "
                                    + "protranslog where upper(reg_date) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat.StartsWith("PROTRANS") && pq.fieldname.ToUpper() == "REG_BY")
                            {
                                sset = "protrans_id in (select protrans_id from "
                                    + "protranslog where upper(reg_by) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat.StartsWith("PROTRANS") && pq.fieldname.ToUpper() == "NOTE")
                            {
                                sset = "protrans_id in (select protrans_id from "
                                    + "protranslog where upper(note) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if ((s_searchcat == "PROTRANS" || s_searchcat == "PROTRANSS" || s_searchcat == "PROTRANSK") && pq.fieldname.ToUpper() == "PRO_CODE")
                            {
                                sset = "protrans_id in (select protrans_id from "
                                    + "protransrel where upper(PRO_CODE) LIKE '" + svalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (pq.fieldname.ToLower() == "pers_kat")	//Bruk av person-kategori som selector
                            {
                                if (pq.fieldvalue.Length > 0)
                                {
                                    // A value like "EL, VVS" becomes "'EL','VVS'" for an IN list;
                                    // only the exact ", " separator splits. JOBPLAN checks both
                                    // resource tables, JOBSPEC one, other categories add nothing.
                                    string sKat = "'" + pq.fieldvalue.Replace("'", "''").Replace(", ", "','") + "'";
                                    if (s_searchcat == "JOBPLAN") // Jobbplan
                                    {
                                        sset = "(objectid in (select objectid from t186ant_js_ressurser where restype = 'P' and kode in (" + sKat
                                            + ")) or objectid in (select objectid from t135ressurser where restype = 'P' and kode in (" + sKat + ")))";
                                    }
                                    else if (s_searchcat == "JOBSPEC") //Jobbspesifikasjon
                                    {
                                        sset = "(objectid in (select objectid from t186ant_js_ressurser where restype = 'P' and kode in (" + sKat + ")))";
                                    }
                                }
                            }
                            else if (pq.fieldname.ToLower() == "docindb")
                            {
                                if (pq.fieldvalue.Length > 0)
                                {
                                    // "J" requires a stored document, "N" requires none, and any
                                    // other value matches every row; the null-to-zero expression
                                    // comes from isyDBC.
                                    if (pq.fieldvalue == "J")
                                    {
                                        sset = " " + isyDBC.isyNvl("doc_id", "0") + " <> 0";
                                    }
                                    else if (pq.fieldvalue == "N")
                                    {
                                        sset = isyDBC.isyNvl("doc_id", "0") + " = 0";
                                    }
                                    else
                                    {
                                        sset = " 1 = 1 ";
                                    }
                                }
                            }
                            else if ((pq.fieldname.ToLower() == "pers_kost" || pq.fieldname.ToLower() == "art_kost" || pq.fieldname.ToLower() == "div_kost"))
                            {
                                // Set to "J", each cost flag selects rows with resources of
                                // restype P, R or D for pers_kost, art_kost or div_kost; any other
                                // value adds nothing.
                                if (pq.fieldvalue == "J")
                                {
                                    string sKat = "P";
                                    if (pq.fieldname.ToLower() == "art_kost")
                                    {
                                        sKat = "R";
                                    }
                                    else if (pq.fieldname.ToLower() == "div_kost")
                                    {
                                        sKat = "D";
                                    }
                                    if (s_searchcat == "JOBSPEC") // Jobbspesifikasjon
                                    {
                                        sset = "objectid in (select objectid from t186ant_js_ressurser where restype = '" + sKat + "')";
                                    }
                                    else if (s_searchcat == "JOBPLAN") //Jobbplan
                                    {
                                        sset = "(objectid in (select objectid from t186ant_js_ressurser where restype = '" + sKat + "') "
                                            + "or objectid in (select objectid from t135ressurser where restype = '" + sKat + "'))";
                                    }
                                    else if (s_searchcat == "JOB") //Jobb 
                                    {
                                        sset = "objectid in (select objectid from t135ressurser where restype = '" + sKat + "')";
                                    }
                                }
                            }
                            else if (pq.tablename.ToLower() != "t243individ" && pq.tablename.ToLower() != "t45reserve_del"
                                && pq.tablename.ToLower() != "t51spesial_verktoy"
                                && ((s_searchcat == "EQUIP" && scat == "U" // Utstyrfane - j
                                && pq.fieldname.ToLower() == "utstyr_k")
                                || (pq.fieldname.ToLower() == "fabrikat" || pq.fieldname.ToLower() == "type_bet" || pq.fieldname.ToLower() == "serienr"
                                || pq.fieldname.ToLower() == "fabr_aar" || pq.fieldname.ToLower() == "243_navn")))
                            {
                                // Individual fields, and utstyr_k on the EQUIP tab for category U,
                                // match through t243individ's funksjon_objectid; a "243_" prefix
                                // is stripped from the field name.
                                if (pq.tablename.ToLower() == "t160tilstander")
                                { //Tilstander har kolonne uts_objectid
                                    sset = "uts_objectid in (select funksjon_objectid from t243individ where " + cFunctions.BuildCondition(pq.fieldname, pq.fieldtype, svalue) + ")";
                                }
                                else
                                {
                                    string sSetField = pq.fieldname.Replace("243_", "");
                                    sset = "objid in (select funksjon_objectid from t243individ where " + cFunctions.BuildCondition(sSetField, pq.fieldtype, svalue) + ")";
                                }
                            }
                            else if (pq.fieldname.ToString() == "UTS_NAVN" && (s_searchcat == "JOBPLAN"
                                || s_searchcat == "JOBSPEC" || s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS") || s_searchcat == "JOB" || s_searchcat == "DEFECT" || s_searchcat == "NONCONF"))
                            {
                                // These search categories find rows by the name of their
                                // equipment.
                                sset = "objid in (select objid from utstyr where " + cFunctions.BuildCondition("navn", pq.fieldtype, svalue) + ")";
                            }
                            else if (pq.fieldname.ToString() == "UTSTYR_K" && pq.tablename.ToLower() != "utstyr" && pq.tablename.ToLower() != "t243individ"
                                && pq.tablename.ToLower() != "t45reserve_del" && pq.tablename.ToLower() != "t160tilstander")
                            {
                                sset = "objid in (select funksjon_objectid "
                                    + " from t243individ where " + cFunctions.BuildCondition("utstyr_k", pq.fieldtype, svalue) + ")";
                            }
                            else if (pq.fieldname.ToString() == "UTSTYR_K" && pq.tablename.ToLower() == "t160tilstander")
                            {
                                sset = "uts_objectid in (select funksjon_objectid "
                                    + " from t243individ where " + cFunctions.BuildCondition("utstyr_k", pq.fieldtype, svalue) + ")";
                            }
                            else if (pq.fieldname.ToString() == "KOPI_TIL" && pq.tablename.ToLower() == "t155konteringsbilag")
                            {
                                sset = "objectid in (select objectid "
                                    + " from t183bilag_kopi where " + cFunctions.BuildCondition("person_k", pq.fieldtype, svalue) + ")";
                            }
                            else if (pq.fieldname.ToString() == "EIER" && pq.tablename.ToLower() != "utstyr" && pq.tablename.ToLower() != "t51spesial_verktoy")
                            {
                                sset = "objid in (select objid "
                                    + " from utstyr where " + cFunctions.BuildCondition("eier", pq.fieldtype, svalue) + ")";
                            }
                            else if (pq.fieldname.ToString() == "UTS_NAVN" && s_searchcat == "T")
                            {
                                sset = "uts_objectid in (select objid from utstyr where " + cFunctions.BuildCondition("navn", pq.fieldtype, svalue) + ")";
                            }
                            else if (pq.fieldname.ToString() == "UTS_NAVN" && s_searchcat == "T")
                            {
                                sset = "uts_objectid in (select objid from utstyr where " + cFunctions.BuildCondition("navn", pq.fieldtype, svalue) + ")";
                            }
                            else if (pq.fieldname.ToString() == "UTS_NAVN" && s_searchcat == "EQUIP")
                            {
                                sset = cFunctions.BuildCondition("navn", pq.fieldtype, svalue);
                            }
                            else if (pq.fieldname.ToString().ToUpper() == "REL_OBJECTID" && pq.tablename.ToLower() == "t09bestilling")
                            {
                                // Matches orders whose related object is equipment with a matching
                                // code or name, or a job on such equipment.
                                sset = "rel_objectid in (select objid "
                                    + " from utstyr where upper(k1 || '.' || k2 || '.' || k3 || '.' || k4 || '.' || k5 || '.' || k6 || '.' || k7 || '.' || k8 || '.' || k9 || '.' || k10) " + s_oper + " '" + s_searchparam + "' or upper(navn) " + s_oper + " '" + s_searchparam + "' "
                                    + " union select objectid"
                                    + " from t24jobb_historikk where objid in (select objid "
                                    + " from utstyr where upper(k1 || '.' || k2 || '.' || k3 || '.' || k4 || '.' || k5 || '.' || k6 || '.' || k7 || '.' || k8 || '.' || k9 || '.' || k10) " + s_oper + " '" + s_searchparam + "' or upper(navn) " + s_oper + " '" + s_searchparam + "'))";

                            }
                            else if (s_searchcat == "EQUIP" && pq.tablename.ToLower() == "t243individ")
                            {
                                string sSetField = pq.fieldname.Replace("243_", "");
                                sset = "objid in (select funksjon_objectid from t243individ where " + cFunctions.BuildCondition(sSetField, pq.fieldtype, svalue) + ")";
                            }
                            else if (s_searchcat == "EQUIP" && pq.tablename.ToLower() == "t137uts_tekn" && (scat == "DP" || scat == "BRUKSRETT" || scat == "R"))
                            {
                                sset = "objid in (select objid from t137uts_tekn where upper(tekn_verdi) " + s_oper + " '" + s_searchparam + "')";
                            }
                            else if (s_searchcat == "EQUIP" && pq.tablename.ToLower() == "t137uts_tekn")
                            {
                                sset = "objid in (select funksjon_objectid from t243individ where objectid in (select objid from t137uts_tekn where upper(tekn_verdi) " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if (s_searchcat == "IND" && pq.tablename.ToLower() == "t137uts_tekn")
                            {
                                sset = "objectid in (select objid from t137uts_tekn where upper(tekn_verdi) " + s_oper + " '" + s_searchparam + "')";
                            }
                            else if (s_searchcat == "EQUIP" && pq.tablename.ToLower() == "tekniske_data")
                            {
                                sset = "objid in (select objid from t137uts_tekn where upper(tekn_verdi) " + s_oper + " '" + s_searchparam + "')";
                            }
                            else if (s_searchcat == "DOC" && pq.tablename.ToLower() == "image_org")
                            {
                                sset = cFunctions.BuildCondition(pq.fieldname, pq.fieldtype, svalue);
                                sset = "image_id in (select " + cStartData.ImageFieldName + " from image_org "
                                    + " where " + sset + ")";
                            }
                            else if ((s_searchcat == "JOBPLAN" && pq.fieldname.ToLower() == "jobbspes_k_2") || (s_searchcat == "JOB" && pq.fieldname.ToLower() == "jobbspes_k"))
                            {
                                // This changes only the local struct copy, which the condition
                                // below is built from; the value "JOBSPEC" means any job
                                // specification outside category MAL.
                                pq.fieldname = "jobbspes_k";
                                if (pq.fieldvalue == "JOBSPEC")
                                {
                                    sset = "js_objectid in (select objectid from t29jobb_spesifikasjon where kategori != 'MAL')";
                                }
                                else
                                {
                                    sset = cFunctions.BuildCondition(pq.fieldname, pq.fieldtype, svalue);
                                }
                            }
                            else if (s_searchcat == "JOB" && pq.tablename.ToLower() == "t29jobb_spesifikasjon")
                            {
                                sset = cFunctions.BuildCondition(pq.fieldname, pq.fieldtype, svalue);
                                sset = "js_objectid in (select objectid from t29jobb_spesifikasjon where " + sset + ")";
                            }
                            else if (s_searchcat == "DOC" && pq.fieldname.ToLower() == "tid")
                            {
                                // Image time and camera are matched in image_org, with the date
                                // turned into text by isyDBC before comparing.
                                sset = "image_id in (select " + cStartData.ImageFieldName + " from image_org "
                                    + " where " + isyDBC.isyDateToString("dato") + " " + s_oper + " '" + pq.fieldvalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "DOC" && pq.fieldname.ToLower() == "kamera")
                            {
                                sset = "image_id in (select " + cStartData.ImageFieldName + " from image_org "
                                    + " where upper(modell) " + s_oper + " '" + pq.fieldvalue.ToUpper().Replace("'", "''") + "')";
                            }
                            else if (s_searchcat == "DOC" && pq.fieldname.ToLower() == "ikkeelek")
                            {
                                // "J" keeps physical documents, "N" the others; any other value
                                // adds nothing.
                                if (pq.fieldvalue.ToString() == "J")
                                {
                                    sset = "metatype = 'PHYSICAL'";
                                }
                                else if (pq.fieldvalue.ToString() == "N")
                                {
                                    sset = "metatype != 'PHYSICAL'";
                                }
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && pq.fieldname.ToLower() == "funksjon_navn")
                            {
                                // Names of functions, function faults and fault modes are matched
                                // on the description in the current language and mapped back to
                                // codes.
                                sset = "funksjon in (select kode from t169funksjoner where upper(beskrivelse_" + cStartData.LangSuffix + ") " + s_oper + " '" + s_searchparam + "')";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && pq.fieldname.ToLower() == "funkfeil_navn")
                            {
                                sset = "funkfeil in (select kode from t170funksjonsfeil where upper(beskrivelse_" + cStartData.LangSuffix + ") "
                                    + s_oper + " '" + s_searchparam + "')";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && pq.fieldname.ToLower() == "feilmode_navn")
                            {
                                sset = "feilmode in (select kode from t116feilmode where upper(beskrivelse_" + cStartData.LangSuffix + ") "
                                    + s_oper + " '" + s_searchparam + "')";
                            }
                            else if (s_searchcat == "UTEOBJ" && pq.fieldname.ToLower() == "proland_code")
                            {
                                sset = "proland_code in (select proland_code from proland where "
                                    + " upper(proland_code) " + s_oper + " '" + s_searchparam + "' "
                                    + " or upper(description) " + s_oper + " '" + s_searchparam + "')";
                            }
                            else if (s_searchcat.StartsWith("PROTRANS") && pq.fieldname.ToLower() == "ny_gnrbnr")
                            {
                                // Both "gnr/bnr" and "gnr.bnr" forms are tried, so "12/3" and
                                // "12.3" match the same row.
                                sset = "protrans_id in (select protrans_id from "
                                + "protransrel where ny_gnr || '/' || ny_bnr " + s_oper + " '" + s_searchparam + "' "
                                    + " or ny_gnr || '.' || ny_bnr " + s_oper + " '" + s_searchparam + "' )";

                            }
                            else if (s_searchcat.StartsWith("PROTRANS") && pq.fieldname.ToLower() == "ny_gnr")
                            {
                                sset = "protrans_id in (select protrans_id from "
                                + "protransrel where ny_gnr " + s_oper + " '" + s_searchparam + "')";

                            }
                            else if (s_searchcat.StartsWith("PROTRANS") && pq.fieldname.ToLower() == "ny_bnr")
                            {
                                sset = "protrans_id in (select protrans_id from "
                                + " protransrel where ny_bnr " + s_oper + " '" + s_searchparam + "')";
                            }
                            else if (s_searchcat.StartsWith("PRORETTIGHET") && pq.fieldname.ToLower() == "gnr_avg")
                            {
                                sset = "prorettighet_id in (select objid from t282bruksrett_rel where proground_code in "
                               + " (select proground_code from proground where gnr " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if (s_searchcat.StartsWith("PRORETTIGHET") && pq.fieldname.ToLower() == "bnr_avg")
                            {
                                sset = "prorettighet_id in (select objid from t282bruksrett_rel where proground_code in "
                               + " (select proground_code from proground where bnr " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if (s_searchcat.StartsWith("PRORETTIGHET") && pq.fieldname.ToLower() == "knr_avg")
                            {
                                sset = "prorettighet_id in (select objid from t282bruksrett_rel where proground_code in "
                               + " (select proground_code from proground where komm " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if ((s_searchcat.StartsWith("PROTRANS")) && pq.fieldname.ToLower() == "kontaktperson")
                            {
                                sset = "protrans_id in (select protrans_id from protransrep where ecorep_id in "
                                + " (select ecorep_id from ecorep where upper(name) " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if ((s_searchcat.StartsWith("PRORETTIGHET")) && pq.fieldname.ToLower() == "avg_gnrbnr")
                            {
                                sset = "prorettighet_id in (select objid from t282bruksrett_rel where proground_code in "
                                + " (select proground_code from proground where gnr || '/' || bnr " + s_oper + " '" + s_searchparam + "' "
                                + " or gnr || '.' || bnr " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if ((s_searchcat.StartsWith("DEVCASE")) && pq.fieldname.ToLower() == "ny_gnrbnr")
                            {
                                sset = "t277utviklingssak_id in (select t277utviklingssak_id from t278utvikling_eiendom "
                                + " where ny_gnr || '/' || ny_bnr " + s_oper + " '" + s_searchparam + "' "
                                    + " or ny_gnr || '.' || ny_bnr " + s_oper + " '" + s_searchparam + "')";
                            }
                            else if ((s_searchcat.StartsWith("PRORETTIGHET")) && pq.fieldname.ToLower() == "rhaver")
                            {
                                sset = "prorettighet_id in (select equip_objectid from t276bruksrett "
                                + " where upper(rettighetshaver) " + s_oper + " '" + s_searchparam + "' "
                                    + " or ecorep_id in (select ecorep_id from ecorep where upper(name) " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if ((s_searchcat.StartsWith("LEALEASE")) && pq.fieldname.ToLower() == "knr")
                            {
                                sset = "lealease_id in (select lealease_id from leasepro where proground_code in "
                                + " (select proground_code from proground where komm " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if ((s_searchcat.StartsWith("LEALEASE")) && pq.fieldname.ToLower() == "gnr")
                            {
                                sset = "lealease_id in (select lealease_id from leasepro where proground_code in "
                                + " (select proground_code from proground where gnr " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if ((s_searchcat.StartsWith("LEALEASE")) && pq.fieldname.ToLower() == "bnr")
                            {
                                sset = "lealease_id in (select lealease_id from leasepro where proground_code in "
                                + " (select proground_code from proground where bnr " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if ((s_searchcat.StartsWith("LEALEASE")) && pq.fieldname.ToLower() == "leasepro_code")
                            {
                                sset = "lealease_id in (select lealease_id from leasepro where proground_code "
                                + s_oper + " '" + s_searchparam + "')";
                            }
                            else if ((s_searchcat.StartsWith("LEALEASE")) && pq.fieldname.ToLower() == "leaseadd_description")
                            {
                                sset = "lealease_id in (select lealease_id from leaseadd where "
                                    + "upper(description) " + s_oper + " '" + s_searchparam + "' "
                                    + "union all select lealease_id from leasesub "
                                    + "where upper(description) " + s_oper + " '" + s_searchparam + "')";
                            }
                            else if ((s_searchcat.StartsWith("LEALEASE")) && pq.fieldname.ToLower() == "leasepro_name")
                            {
                                sset = "lealease_id in (select lealease_id from leasepro where proground_code is not null "
                                + "and proground_code in "
                                + " (select proground_code from proground where upper(name) " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if ((s_searchcat.StartsWith("LEALEASE")) && pq.fieldname.ToLower() == "leasepro_adresse")
                            {
                                sset = "lealease_id in (select lealease_id from leasepro where upper(address) " + s_oper + " '" + s_searchparam + "' "
                                    + " or proground_code is not null "
                                    + "and proground_code in "
                                    + " (select proground_code from proground where upper(address) " + s_oper + " '" + s_searchparam + "'))";
                            }
                            else if (s_searchcat == "DEFECT" && pq.fieldname.ToLower() == "nedetidfinnes")
                            {
                                // Only tests that downtime is recorded; the entered value is not
                                // used.
                                sset = "nedetid is not null";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && pq.fieldname.ToLower() == "feilaarsak_navn")
                            {
                                sset = "feilaarsak in (select kode from t117feilaarsak where upper(beskrivelse_" + cStartData.LangSuffix + ") "
                                    + s_oper + " '" + s_searchparam + "')";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && pq.fieldname.ToLower() == "risiko")
                            {
                                // Numeric risk values use a number comparison and others the field
                                // type's comparison, chosen per row by jobt_dbpk.is_number.
                                sset = cFunctions.BuildCondition(pq.fieldname, pq.fieldtype, svalue);
                                string ssubset = cFunctions.BuildCondition(pq.fieldname, "number", svalue);
                                sset = "analyse_id in (select analyse_id from t166rcm_risiko where (jobt_dbpk.is_number(risiko) = 1 and " + ssubset + ") or (jobt_dbpk.is_number(risiko) = 0 and " + sset + "))";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && pq.fieldname.ToLower() == "vedltype")
                            {
                                // Matches the analysis itself or any of its rcm_vedltilt rows.
                                string sOp = cFunctions.BuildCondition(pq.fieldname, pq.fieldtype, svalue);
                                sset = "(" + sOp + " or analyse_id in (select analyse_id from rcm_vedltilt "
                                    + " where " + sOp + "))";
                            }
                            else if ((s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS")) && pq.fieldname.ToLower() == "analyseobjekt") // analyseobjekt
                            {
                                // Matches the analysis object either as equipment or as a parent
                                // in objekter, both by name.
                                string sOp = cFunctions.BuildCondition("navn", pq.fieldtype, svalue);
                                sset = "(objid in (select objid from utstyr where " + sOp + ") or parent_objectid in (select objectid from objekter where " + sOp + "))";
                            }
                            else if (s_searchcat == "JOBPLAN" && pq.fieldname == "forfdato")
                            {
                                //Find status. The status and corr. field for startdate / enddate need to be combined
                                sset = cFunctions.BuildCondition(pq.fieldname, pq.fieldtype, svalue);
                                // The one condition is copied onto three date columns, each paired
                                // with a systemstatus: O uses forf_dato, P plan_dato and L
                                // pabegynt_dato.
                                string sKom = sset;
                                string sOpt = sset;
                                string sPla = sset;
                                sKom = sKom.Replace("forfdato", "forf_dato");
                                sOpt = sOpt.Replace("forfdato", "plan_dato");
                                sPla = sPla.Replace("forfdato", "pabegynt_dato");
                                sset = "((systemstatus = 'O' and " + sKom + ") or (systemstatus = 'P' and " + sOpt + ") or (systemstatus = 'L' and " + sPla + "))";
                            }
                            else if (s_searchcat == "TOOL" && pq.fieldname.ToLower() == "lagerstatus")
                            {
                                // PALAGER keeps tools not lent out, UTLANT tools currently lent;
                                // other values add nothing.
                                if (pq.fieldvalue.ToString() == "PALAGER")
                                {
                                    sset = "utldato is null";
                                }
                                else if (pq.fieldvalue.ToString() == "UTLANT")
                                {
                                    sset = "utldato is not null";
                                }
                            }
                            else if (s_searchcat == "TOOL" && pq.fieldname.IndexOf("UTL_TIL") > -1)
                            {
                                // The _FORRIGE variants match the last borrower of a returned
                                // tool, the others a current loan; _EXT uses the external borrower
                                // column.
                                if (pq.fieldname.ToUpper() == "UTL_TIL")
                                {
                                    sset = "upper(utl_pers) like '" + pq.fieldvalue.ToUpper().Replace("'", "''") + "' and utldato is not null";
                                }
                                else if (pq.fieldname.ToUpper() == "UTL_TIL_FORRIGE")
                                {
                                    sset = "upper(utl_pers) like '" + pq.fieldvalue.ToUpper().Replace("'", "''") + "' and utldato is null";
                                }
                                else if (pq.fieldname.ToUpper() == "UTL_TIL_EXT")
                                {
                                    sset = "upper(ext_utlan) like '" + pq.fieldvalue.ToUpper().Replace("'", "''") + "' and utldato is not null";
                                }
                                else if (pq.fieldname.ToUpper() == "UTL_TIL_EXT_FORRIGE")
                                {
                                    sset = "upper(ext_utlan) like '" + pq.fieldvalue.ToUpper().Replace("'", "''") + "' and utldato is null";
                                }
                            }
                            else if (s_searchcat == "T" && pq.fieldname.ToLower() == "paramnr")
                            {
                                // "0" means any parameter, written as paramnr > 0.
                                if (svalue == "0")
                                {
                                    sset = "paramnr > 0";
                                }
                                else
                                {
                                    sset = cFunctions.BuildCondition(pq.fieldname.ToLower(), pq.fieldtype, svalue, pq.validatetype, pq.validatesql);
                                }
                            }
                            else if (s_searchcat == "LEAOUT" && pq.fieldtext == "Kundenummer")
                            {
                                // LEAOUT matches on the field's display text rather than its name.
                                sset = "ecorep_id IN (select ecorep_id from ecorep where rep_ident LIKE '" + svalue.Replace("'", "''") + "')";
                            }
                            else if (pq.fieldname.ToLower() == "jobspes_t" || pq.fieldname.ToLower() == "tekst" || pq.fieldname.ToLower() == "hms_tekst")
                            {
                                //Fritekstsøk skal ikke inkluderes
                            }
                            else if (pq.fieldtype == "sql")
                            {
                                // A "sql" criterion supplies its own condition through whereno.
                                sset = pq.whereno.Replace("p_value_p", s_searchparam);
                            }
                            else if (pq.fieldtype.ToUpper() == "KODE_BESKR")
                            {
                                // KODE_BESKR turns validatesql into an IN-list subquery with the
                                // operator and search text filled in.
                                sset = pq.fieldname + " in (" + pq.validatesql.Replace("p_oper_p", s_oper).Replace("p_value_p", s_searchparam) + ")";
                            }
                            else if (pq.fieldtype == "dsp")
                                sset = "";
                            else if (ht_fields != null)
                            {
                                // With a field-type table, fields missing from it add no
                                // condition, and the type comes from the table instead of the
                                // criterion.
                                if (ht_fields.ContainsKey(pq.fieldname.ToLower()))
                                {
                                    sset = cFunctions.BuildCondition(pq.fieldname.ToLower(),
                                        ht_fields[pq.fieldname.ToLower()].ToString(), svalue, pq.validatetype, pq.validatesql);
                                }
                            }
                            else
                            {
                                // Default: the lower-cased field name, its type and validation go
                                // to BuildCondition.
                                sset = cFunctions.BuildCondition(pq.fieldname.ToLower(), pq.fieldtype, svalue, pq.validatetype, pq.validatesql);
                            }

                            if (s_searchcat == "T" && pq.tablename.ToLower() == "t160tilstander" && pq.fieldname.ToLower() == "beskrivelse")
                            {
                                // The condition is also tried against the parameter description in
                                // the current language, OR-joined.
                                string ssubset = "paramnr in (select paramnr from t159tilstandsparam par where "
                                    + cFunctions.BuildCondition(pq.fieldname.ToUpper(), pq.fieldtype, svalue).Replace("BESKRIVELSE", "par.beskrivelse_" + cStartData.LangSuffix.ToLower()) + ")";
                                sset = "(" + sset + " or " + ssubset + ")"; //Søk i navn i både utstyrstabellen og tilstandstabellen
                            }
                            else if (s_searchcat == "T" && pq.tablename.ToLower() == "t160tilstander" && pq.fieldname.ToLower() == "plassering")
                            {
                                // For plassering the equipment's name is searched as well.
                                string ssubset = "uts_objectid in (select objid from utstyr uts where "
                                    + cFunctions.BuildCondition(pq.fieldname.ToUpper(), pq.fieldtype, svalue).Replace("PLASSERING", "uts.navn") + ")";
                                sset = "(" + sset + " or " + ssubset + ")"; //Søk i navn i både utstyrstabellen og tilstandstabellen
                            }

                            // Several CHECKEDCOMBOBOX values are OR-joined.
                            if (iva > 0)
                            {
                                locwhere = locwhere + " or " + sset;
                            }
                            else
                            {
                                locwhere = sset;
                            }
                            // The extra "_N" condition is placed inside a trailing ')' so it stays
                            // within an enclosing subquery; for fieldname "kode" the column is
                            // kode_N.
                            if (!string.IsNullOrEmpty(pq.fieldValueName))
                            {
                                var valueNameCondition = cFunctions.BuildCondition(pq.fieldname.ToLower() + "_N", pq.fieldtype, pq.fieldValueName, pq.validatetype, pq.validatesql);
                                if (locwhere.Length > 1 && !string.IsNullOrEmpty(valueNameCondition))
                                {
                                    if (locwhere[locwhere.Length - 1].Equals(')'))
                                        locwhere = locwhere.Remove(locwhere.Length - 1) + " and " + valueNameCondition + ")";
                                    else
                                        locwhere = locwhere + " and " + valueNameCondition;
                                }
                            }
                        }
                    }
                    // Parentheses keep the OR group together when it is AND-joined with other
                    // criteria.
                    if (i_values > 1)
                    {
                        locwhere = "(" + locwhere + ")";
                    }
                    if (locwhere.Length > 0)
                    {
                        // In simple mode, placeholder criteria go into the OR group; fixed values
                        // join the AND group.
                        if (b_simple && s_searchparam.IndexOf("P_SEARCHPARAM_P") > -1)
                        {
                            if (mywhere.Length == 0)
                            {
                                mywhere = locwhere;
                            }
                            else
                            {
                                mywhere = mywhere + " or " + locwhere;
                            }
                        }
                        else
                        {
                            if (mywhere1.Length == 0)
                            {
                                mywhere1 = locwhere;
                            }
                            else
                            {
                                mywhere1 = mywhere1 + " and " + locwhere;
                            }
                        }
                    }
                }
                if (bFindGNRBNR)
                {
                    // One combined land-number condition is added once, however many such fields
                    // were given.
                    string locwhere = GenerateLandAndHoldingNumberCondition(b_simple, qry_list, s_searchcat);
                    if (b_simple)
                    {
                        if (mywhere.Length > 1)
                        {
                            mywhere = mywhere + " or " + locwhere;
                        }
                        else
                        {
                            mywhere = locwhere;
                        }
                    }
                    else
                    {
                        if (mywhere1.Length > 1)
                        {
                            mywhere1 = mywhere1 + " and " + locwhere;
                        }
                        else
                        {
                            mywhere1 = locwhere;
                        }
                    }
                }
            }
            if (mywhere1.Length > 0)
            {
                retstring = mywhere1;
            }
            // Simple mode repeats the parenthesised OR group once for each word DecodeSearchParam
            // returns, with P_SEARCHPARAM_P replaced by the upper-cased, quote-doubled word, and
            // joins the copies with and.
            if (b_simple)
            {
                mywhere = "(" + mywhere + ")";
                ArrayList sparam_list = cFunctions.DecodeSearchParam(s_value);
                for (int i = 0; i < sparam_list.Count; i++)
                {
                    if (retstring.Length > 0)
                    {
                        retstring = retstring + " and " + mywhere.Replace("P_SEARCHPARAM_P", ((string)sparam_list[i]).ToUpper().Replace("'", "''"));
                    }
                    else
                    {
                        retstring = mywhere.Replace("P_SEARCHPARAM_P", ((string)sparam_list[i]).ToUpper().Replace("'", "''"));
                    }
                }
            }
            string sadmwhere = "";
            // EQUIP and JOBPLAN use the area codes for the category; job, condition, job
            // specification, RCM, ROS, defect and some NONCONF searches use the general area list
            // inside an equipment subquery.
            if (s_searchcat == "EQUIP" || s_searchcat == "JOBPLAN")
            {
                sadmwhere = cStartData.ValidAreaCodes(scat);
            }
            else if (s_searchcat == "JOB" || s_searchcat == "T" || s_searchcat == "JOBSPEC" || s_searchcat.StartsWith("RCM") || s_searchcat.StartsWith("ROS") || s_searchcat == "DEFECT" || (s_searchcat == "NONCONF" && cStartData.AdminCodesForNC != "J"))
            {
                sadmwhere = cStartData.ValidAreas;
                if (sadmwhere.Length > 0)
                {
                    sadmwhere = " (objid in (select objectid from t243individ "
                        + "union select objid from utstyr where " + sadmwhere + " or kategori <> 'U') or objid is null or objid > 0)";
                    // Conditions tie to equipment through uts_objectid, so that column replaces
                    // objid.
                    if (s_searchcat == "T")
                    {
                        sadmwhere = " (uts_objectid in (select objectid from t243individ "
                        + "union select objid from utstyr where " + sadmwhere + " or kategori <> 'U') or uts_objectid is null "
                        + "or uts_objectid = 0 or uts_objectid > 0 or 'malepkt' = 'malepkt2')";
                    }
                }
            }
            else if (s_searchcat == "NONCONF" && cStartData.AdminCodesForNC == "J")
            {
                // NONCONF with admin codes enabled limits on the admin areas of the equipment.
                sadmwhere = cStartData.ValidAdmAreas;
                if (sadmwhere.Length > 0)
                {
                    sadmwhere = " objid in (select objid from utstyr where " + sadmwhere + ")";
                }
            }
            if (sadmwhere.Length > 0)
            {
                // Area limits come first and the search conditions follow in parentheses after
                // "and".
                if (retstring.Length > 0)
                {
                    retstring = sadmwhere + " and (" + retstring + ")";
                }
                else
                {
                    retstring = sadmwhere;
                }
            }
            return retstring;
        }

        private static string GenerateLandAndHoldingNumberCondition(bool b_simple, ArrayList qry_list, string searchCategory)
        {
            // Builds one condition on municipality, land and holding numbers and wraps it for the
            // search category. Each part starts as "%"; GRD_MUNIC_CODE or KOMM, GNR and BNR
            // criteria fill it, the last one of a kind winning. Unknown categories give "".
            string[] values = { "%", "%", "%" };
            foreach (PanQuery local_pq in qry_list)
            {
                string strFieldName = local_pq.fieldname.ToUpper();
                switch (strFieldName)
                {
                    case "GRD_MUNIC_CODE":
                        values[0] = local_pq.fieldvalue.ToUpper().Replace("'", "''");
                        break;
                    case "KOMM":
                        values[0] = local_pq.fieldvalue.ToUpper().Replace("'", "''");
                        break;
                    case "GNR":
                        values[1] = local_pq.fieldvalue.ToUpper().Replace("'", "''");
                        break;
                    case "BNR":
                        values[2] = local_pq.fieldvalue.ToUpper().Replace("'", "''");
                        break;
                }
            }

            string result = "";
            string condition = "";
            if (b_simple)
            {
                // Simple mode tries four written forms, komm-gnr/bnr, gnr/bnr, gnr.bnr and
                // komm.gnr.bnr, all with the placeholder that BuildSearchWhere later replaces.
                condition = " prefiks.komm || '-' || prefiks.gnr || '/' || prefiks.bnr like '%P_SEARCHPARAM_P%' or prefiks.gnr || '/' || prefiks.bnr like '%P_SEARCHPARAM_P%' or prefiks.gnr || '.' || prefiks.bnr like '%P_SEARCHPARAM_P%' or prefiks.komm || '.' || prefiks.gnr || '.' || prefiks.bnr like '%P_SEARCHPARAM_P%' ";
            }
            else
            {
                // Advanced mode ANDs only the parts given; a part containing % uses like, others
                // =. Example: gnr "12" and bnr "3%" give "proground.gnr = '12' and proground.bnr
                // like '3%'".
                if (values[0] != "%")
                {
                    condition = condition + (condition.Length > 0 ? " and " : "") + (values[0].Contains("%") ? " prefiks.komm like '" + values[0] + "' " : " prefiks.komm = '" + values[0] + "' ");
                }
                if (values[1] != "%")
                {
                    condition = condition + (condition.Length > 0 ? " and " : "") + (values[1].Contains("%") ? " prefiks.gnr like '" + values[1] + "' " : " prefiks.gnr = '" + values[1] + "' ");
                }
                if (values[2] != "%")
                {
                    condition = condition + (condition.Length > 0 ? " and " : "") + (values[2].Contains("%") ? " prefiks.bnr like '" + values[2] + "' " : " prefiks.bnr = '" + values[2] + "' ");
                }
            }
            // Each category links its rows to proground through its own table; "prefiks" is
            // replaced by proground inside those subqueries.
            switch (searchCategory.ToUpper())
            {
                case "PRO":
                    result = "pro_code in (select proproground.pro_code from proproground inner join proground on proproground.proground_code = proground.proground_code where " + condition.Replace("prefiks", "proground") + ")";
                    break;
                case "PROGROUND":
                    result = condition;
                    break;
                case "PROBLD":
                    result = "(probld_code in (select probld_code from probldproground inner join proground on probldproground.proground_code = proground.proground_code where " + condition.Replace("prefiks", "proground") + ") or proground_code in (select proground_code from proground where " + condition.Replace("prefiks", "proground") + "))";
                    break;
                case "PROTRANS":
                    result = "protrans_id in (select protrans_id from protransrel inner join proground on protransrel.proground_code = proground.proground_code where " + condition.Replace("prefiks", "proground") + ")";
                    break;
                case "PROTRANSK":
                    result = "protrans_id in (select protrans_id from protransrel inner join proground on protransrel.proground_code = proground.proground_code where " + condition.Replace("prefiks", "proground") + ")";
                    break;
                case "PROTRANSS":
                    result = "protrans_id in (select protrans_id from protransrel inner join proground on protransrel.proground_code = proground.proground_code where " + condition.Replace("prefiks", "proground") + ")";
                    break;
                case "DEVCASE":
                    result = "t277utviklingssak_id in (select t277utviklingssak_id from t278utvikling_eiendom inner join proground on t278utvikling_eiendom.proground_code = proground.proground_code where " + condition.Replace("prefiks", "proground") + ")";
                    break;
                case "PRORETTIGHET":
                    result = "prorettighet_id in (select equip_objectid from t276bruksrett inner join proground on t276bruksrett.proground_code = proground.proground_code where " + condition.Replace("prefiks", "proground") + ")";
                    break;
                case "LEALEASE":
                    result = "lealease_id in (select lealease_id from leasepro inner join proground on leasepro.proground_code = proground.proground_code where " + condition.Replace("prefiks", "proground") + ")";
                    break;
            }
            return result;
        }

        #region IDisposable Members

        public void SendEmail()
        {
            // Raises jtsendemail only when a handler is attached and an active row exists, passing
            // a node built from that row and its table.
            if (jtsendemail != null)
            {
                DataRow drobj = ActiveObjectRow;
                if (drobj != null)
                {
                    cNodeType objnode = new cNodeType(activeconn, drobj, drobj.Table.TableName);
                    jtsendemail(this, new cJTEventArgs("SendDefectEmailAuto", objnode));
                }
            }
        }
        public virtual void Dispose()
        {
            // Marks the object invalid first, then disposes the tables, helpers and dataset it
            // owns and drops the handler reference without closing it.
            b_valid = false;
            if (objectrow != null)
            {
                objectrow = null;
            }
            if (objecttable != null)
            {
                objecttable.Dispose();
                objecttable = null;
            }
            if (oRelTables != null)
            {
                oRelTables.Dispose();
                oRelTables = null;
            }
            if (oBudgetCosts != null)
            {
                oBudgetCosts.Dispose();
                oBudgetCosts = null;
            }
            if (ds_object != null)
            {
                ds_object.Dispose();
                ds_object = null;
            }
            activeconn = null;
        }

        #endregion
        public cObject()
        {
            // Plain instance with no handler or dataset; callers must set DSObject and the table
            // names before using data members.
            b_parentchanged = false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        public cObject(DatabaseHandler conn)
        {
            // Keeps the handler but creates no dataset, so ds_object stays null until set through
            // DSObject.
            activeconn = conn;
            b_parentchanged = false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_obj"></param>
        public cObject(DatabaseHandler conn, string s_obj)
            : this()
        {
            // CreateDataSet must run before GetData, which loads into its objekter table; both are
            // virtual, so a subclass override runs before that subclass's own constructor body.
            activeconn = conn;
            CreateDataSet();
            GetData(s_obj);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="scat"></param>
        /// <param name="ilevel"></param>
        public cObject(DatabaseHandler conn, string scat, int ilevel)
            : this()
        {
            // Prepares an empty object for a category and level: dataset first, then the
            // configuration lookup that needs sobjcategory and the level; no row is loaded.
            activeconn = conn;
            CreateDataSet();
            sobjcategory = scat;
            i_objectlevel = ilevel;
            // Marks objects made this way with property type "JTOBJECT".
            sobjproptype = "JTOBJECT";
            GetObjectConfig(scat, ilevel);
        }

    }
}
