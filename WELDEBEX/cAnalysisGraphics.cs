/*
 * Builds and fills an in-memory DataSet that links category rows from t233analysekategori to box
 * rows from t182rcm_besltre, and supplies static helpers that register delete, insert and update
 * commands and build empty table schemas for t182rcm_besltre and t178 to t181. The constructor
 * stores the connection and then builds the DataSet, so activeconn must be set before
 * CreateDataSet runs. GetData fills the shared ds_object table by table in a fixed order, while
 * GetDecisionTree fills a DataSet that the caller passes in. Save writes t253skjema rows, and
 * t254skjemaknapper rows through cRelTables, in three passes: updates, then inserts, then deletes.
 */
using System;
using System.Data; 
using System.Data.SqlClient;
using System.Windows.Forms;
using JTUserMessage;
using JTDBConn; 

namespace WELDEBEX
{
	/// <summary>
	/// Overrides CreateDataSet, GetData, NewObject and Save from cObject. It relies on members it
	/// does not declare here (activeconn, ds_object, sobjectid, oRelTables), so these come from the
	/// base class.
	/// </summary>
	public class cAnalysisGraphics : cObject
	{
        /// <summary>
        /// Unfiltered select of every t182rcm_besltre row. GetDecisionTree and GetData inline the
        /// same column list and add a where clause on kategori, so a change to the columns here
        /// must also be made in those two queries.
        /// </summary>
        public const string sel_t182rcm_besltre= "select id, " +  
            "kategori, " +  
            "tekst_no, " +  
            "tekst_en, " +  
            "tekst_se, " +  
            "tekst_de, " +  
            "tekst_es, " +  
            "tekst_fr, " +  
            "obj_type, " +  
            "obj_verdikode, " +  
            "ja_id, " +  
            "nei_id, " +  
            "koord_x, " +  
            "koord_y, " +  
            "bredde, " +  
            "hoyde, " +  
            "ja_utgang, " +  
            "nei_utgang, " +  
            "oversikt, " +  
            "startboks, " +  
            "farge  from t182rcm_besltre";  
        /// <summary>
        /// Unfiltered select of t271workflow_setup with thirty columns. It repeats the
        /// t182rcm_besltre column list and adds eventtekst, three colour columns and the condition,
        /// click, help and sql text columns.
        /// </summary>
        public const string sel_t271workflow_setup= "select id, " +  
            "kategori, " +  
            "tekst_no, " +  
            "tekst_en, " +  
            "tekst_se, " +  
            "tekst_de, " +  
            "tekst_es, " +  
            "tekst_fr, " +  
            "obj_type, " +  
            "obj_verdikode, " +  
            "ja_id, " +  
            "nei_id, " +  
            "koord_x, " +  
            "koord_y, " +  
            "bredde, " +  
            "hoyde, " +  
            "eventtekst, " +  
            "ja_utgang, " +  
            "nei_utgang, " +  
            "oversikt, " +  
            "startboks, " +  
            "farge1, " +  
            "farge2, " +  
            "farge3, " +  
            "fargebetingelse, " +  
            "viderebetingelse, " +  
            "videreboxidsjekk, " +  
            "klikkhendelse, " +  
            "hjelpetekst, " +  
            "sqltekst  from t271workflow_setup";  
        /// <summary>
        /// Passed unchanged to GetDataSet in GetData, so every t178rcm_risikokonf row is loaded
        /// whichever node is requested.
        /// </summary>
        public const string sel_t178rcm_risikokonf= "select par_nr, " +  
            "type, " +  
            "kategori, " +  
            "ledetekst_no, " +  
            "ledetekst_en, " +  
            "ledetekst_se, " +  
            "ledetekst_de, " +  
            "ledetekst_es, " +  
            "ledetekst_fr, " +  
            "beskrivelse_no, " +  
            "beskrivelse_en, " +  
            "beskrivelse_se, " +  
            "beskrivelse_de, " +  
            "beskrivelse_es, " +  
            "beskrivelse_fr, " +  
            "sikkerhet_k, " +  
            "k1, " +  
            "k2, " +  
            "k3  from t178rcm_risikokonf";  
        /// <summary>
        /// GetData loads this whole table. Its rows are keyed by the pair (risikopar, kode), the
        /// pair the delete and update commands below match on.
        /// </summary>
        public const string sel_t179rcm_konskonf= "select risikopar, " +  
            "kode, " +  
            "beskrivelse_no, " +  
            "beskrivelse_en, " +  
            "beskrivelse_se, " +  
            "beskrivelse_de, " +  
            "beskrivelse_es, " +  
            "beskrivelse_fr  from t179rcm_konskonf";  
        /// <summary>
        /// Same column shape and the same (risikopar, kode) key as the t179rcm_konskonf select, but
        /// it reads t180rcm_sannskonf.
        /// </summary>
        public const string sel_t180rcm_sannskonf= "select risikopar, " +  
            "kode, " +  
            "beskrivelse_no, " +  
            "beskrivelse_en, " +  
            "beskrivelse_se, " +  
            "beskrivelse_de, " +  
            "beskrivelse_es, " +  
            "beskrivelse_fr  from t180rcm_sannskonf";  
        /// <summary>
        /// GetData loads every row of this table. Rows are keyed by the triple (risikopar, kons,
        /// sanns), the triple used by the delete and update commands below.
        /// </summary>
        public const string sel_t181rcm_risikokar= "select risikopar, " +  
            "kons, " +  
            "sanns, " +  
            "karakter, " +  
            "redfaktor  from t181rcm_risikokar";  
		/// <summary>
		/// Holds the most recent row built by NewObject, after it has been added to t253skjema.
		/// </summary>
		DataRow schemarow;
		/// <summary>
		/// Table that NewObject calls NewRow on. DataTable only accepts a row created by that same
		/// table, so the later Rows.Add into ds_object's t253skjema succeeds only when this field
		/// refers to that table.
		/// </summary>
		DataTable dtschema;
		DataRow originalRow;

        
   
        /// <summary>
        /// Read-only access to the constant select, for code that holds an instance instead of
        /// using the class name. The four properties below do the same for their own constants.
        /// </summary>
        public string Select_t182rcm_besltre { get { return sel_t182rcm_besltre; } }
        
        
        
        /// <summary>
        /// Returns sel_t178rcm_risikokonf unchanged.
        /// </summary>
        public string Select_t178rcm_risikokonf { get { return sel_t178rcm_risikokonf; } }
        
        
        
        /// <summary>
        /// Returns sel_t179rcm_konskonf unchanged.
        /// </summary>
        public string Select_t179rcm_konskonf { get { return sel_t179rcm_konskonf; } }
        
        
        
        /// <summary>
        /// Returns sel_t180rcm_sannskonf unchanged.
        /// </summary>
        public string Select_t180rcm_sannskonf { get { return sel_t180rcm_sannskonf; } }
        
        
        
        /// <summary>
        /// Returns sel_t181rcm_risikokar unchanged.
        /// </summary>
        public string Select_t181rcm_risikokar { get { return sel_t181rcm_risikokar; } }
        
        
        
        /// <summary>
        /// Building an instance already creates the empty DataSet with its relation, but it reads
        /// no data; GetData or GetDecisionTree must be called to load rows.
        /// </summary>
        public cAnalysisGraphics(cDBConn conn )
        {
            // Must come before CreateDataSet, because CreateDataSet passes activeconn to the
            // cAnalysis it creates.
            activeconn = conn;
            // If building the DataSet fails, ds_object is left null rather than an exception
            // reaching the caller, so later calls that touch ds_object depend on this having
            // succeeded.
            CreateDataSet();
        }




        
        /// <summary>
        /// Registers the delete command for t182rcm_besltre on the connection. A row is matched on
        /// id alone, so id must be unique for a delete to remove only one row.
        /// </summary>
        public static void Set_t182rcm_besltre_DeleteCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="delete from t182rcm_besltre where " +  
                          "id = ?";  
                // The command is created first, so that the parameter registered next is added to
                // it.
                activeconn.NewDeleteCommand(s_sql);
                // The single placeholder in the where clause is bound through NewParameterOld, the
                // same call the update command uses for its where-clause key.
                activeconn.NewParameterOld("Delete","id","int",0);  
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the insert command with one positional placeholder per column. The parameters
        /// below are added in the same order as the column list, because "?" placeholders are
        /// matched by position, not by name.
        /// </summary>
        public static void Set_t182rcm_besltre_InsertCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="insert into t182rcm_besltre " +  
                          "(id, " +  
                          "kategori, " +  
                          "tekst_no, " +  
                          "tekst_en, " +  
                          "tekst_se, " +  
                          "tekst_de, " +  
                          "tekst_es, " +  
                          "tekst_fr, " +  
                          "obj_type, " +  
                          "obj_verdikode, " +  
                          "ja_id, " +  
                          "nei_id, " +  
                          "koord_x, " +  
                          "koord_y, " +  
                          "bredde, " +  
                          "hoyde, " +  
                          "ja_utgang, " +  
                          "nei_utgang, " +  
                          "oversikt, " +  
                          "startboks, " +  
                          "farge) " +  
                          "values " +  
                          "(?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?)";  
                // Creates the insert command before any parameter is added. The 21 registrations
                // that follow pair up, in order, with the 21 columns named in the statement.
                activeconn.NewInsertCommand(s_sql);
                // id is registered like any other column, so the caller must supply it; nothing in
                // this command generates it. Integer parameters pass 0 as their size, while text
                // parameters pass a length such as 10, 255 or 1.
                activeconn.NewParameter("Insert","id","int",0);  
                activeconn.NewParameter("Insert","kategori","varchar2",10);  
                activeconn.NewParameter("Insert","tekst_no","varchar2",255);  
                activeconn.NewParameter("Insert","tekst_en","varchar2",255);  
                activeconn.NewParameter("Insert","tekst_se","varchar2",255);  
                activeconn.NewParameter("Insert","tekst_de","varchar2",255);  
                activeconn.NewParameter("Insert","tekst_es","varchar2",255);  
                activeconn.NewParameter("Insert","tekst_fr","varchar2",255);  
                activeconn.NewParameter("Insert","obj_type","varchar2",4);  
                activeconn.NewParameter("Insert","obj_verdikode","varchar2",10);  
                activeconn.NewParameter("Insert","ja_id","int",0);  
                activeconn.NewParameter("Insert","nei_id","int",0);  
                activeconn.NewParameter("Insert","koord_x","int",0);  
                activeconn.NewParameter("Insert","koord_y","int",0);  
                activeconn.NewParameter("Insert","bredde","int",0);  
                activeconn.NewParameter("Insert","hoyde","int",0);  
                activeconn.NewParameter("Insert","ja_utgang","varchar2",1);  
                activeconn.NewParameter("Insert","nei_utgang","varchar2",1);  
                activeconn.NewParameter("Insert","oversikt","varchar2",30);  
                activeconn.NewParameter("Insert","startboks","varchar2",1);  
                activeconn.NewParameter("Insert","farge","varchar2",30);  
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the update command. Every column, including the key id, is rewritten, and the
        /// row is found by an id in the where clause, so 22 parameters fill 22 placeholders.
        /// </summary>
        public static void Set_t182rcm_besltre_UpdateCommand(cDBConn activeconn)
        {
            try
            {
                // id appears twice: first in the set list as the value to write, and last in the
                // where clause to find the row. This lets an update change a row's id.
                string s_sql="Update t182rcm_besltre set " +  
                          "id = ?, " +  
                          "kategori = ?, " +  
                          "tekst_no = ?, " +  
                          "tekst_en = ?, " +  
                          "tekst_se = ?, " +  
                          "tekst_de = ?, " +  
                          "tekst_es = ?, " +  
                          "tekst_fr = ?, " +  
                          "obj_type = ?, " +  
                          "obj_verdikode = ?, " +  
                          "ja_id = ?, " +  
                          "nei_id = ?, " +  
                          "koord_x = ?, " +  
                          "koord_y = ?, " +  
                          "bredde = ?, " +  
                          "hoyde = ?, " +  
                          "ja_utgang = ?, " +  
                          "nei_utgang = ?, " +  
                          "oversikt = ?, " +  
                          "startboks = ?, " +  
                          "farge = ? " +  
                          "where " +  
                          "id = ?";  
                activeconn.NewUpdateCommand(s_sql);
                // The set-clause id is bound through NewParameterNew, unlike the plain
                // NewParameter used for the other set columns, because the same column is bound a
                // second time below.
                activeconn.NewParameterNew("Update","id","int",0);  
                activeconn.NewParameter("Update","kategori","varchar2",10);  
                activeconn.NewParameter("Update","tekst_no","varchar2",255);  
                activeconn.NewParameter("Update","tekst_en","varchar2",255);  
                activeconn.NewParameter("Update","tekst_se","varchar2",255);  
                activeconn.NewParameter("Update","tekst_de","varchar2",255);  
                activeconn.NewParameter("Update","tekst_es","varchar2",255);  
                activeconn.NewParameter("Update","tekst_fr","varchar2",255);  
                activeconn.NewParameter("Update","obj_type","varchar2",4);  
                activeconn.NewParameter("Update","obj_verdikode","varchar2",10);  
                activeconn.NewParameter("Update","ja_id","int",0);  
                activeconn.NewParameter("Update","nei_id","int",0);  
                activeconn.NewParameter("Update","koord_x","int",0);  
                activeconn.NewParameter("Update","koord_y","int",0);  
                activeconn.NewParameter("Update","bredde","int",0);  
                activeconn.NewParameter("Update","hoyde","int",0);  
                activeconn.NewParameter("Update","ja_utgang","varchar2",1);  
                activeconn.NewParameter("Update","nei_utgang","varchar2",1);  
                activeconn.NewParameter("Update","oversikt","varchar2",30);  
                activeconn.NewParameter("Update","startboks","varchar2",1);  
                activeconn.NewParameter("Update","farge","varchar2",30);  
                // Registered last because the where-clause placeholder is the final "?" in the
                // statement. Moving this line would shift every positional binding.
                activeconn.NewParameterOld("Update","id","int",0);  
            }
            catch (System.Exception )
            {
            }
        }
        /// <summary>
        /// Adds an empty table to ds_object with the t182rcm_besltre columns and their .NET types.
        /// The caller chooses the table name, and CreateDataSet passes "t182rcm_besltre" so that
        /// GetData and the relation can find it by that name.
        /// </summary>
        public static void t182rcm_besltre_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                // The table only takes its name here; it stays detached until it is added to the
                // DataSet below.
                DataTable dt_temp = new DataTable(s_tablename);
                dt_temp.Columns.Add( new DataColumn("id",typeof(int))); 
                dt_temp.Columns.Add( new DataColumn("kategori",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("tekst_no",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("tekst_en",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("tekst_se",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("tekst_de",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("tekst_es",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("tekst_fr",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("obj_type",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("obj_verdikode",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("ja_id",typeof(int))); 
                dt_temp.Columns.Add( new DataColumn("nei_id",typeof(int))); 
                dt_temp.Columns.Add( new DataColumn("koord_x",typeof(int))); 
                dt_temp.Columns.Add( new DataColumn("koord_y",typeof(int))); 
                dt_temp.Columns.Add( new DataColumn("hoyde",typeof(int))); 
                dt_temp.Columns.Add( new DataColumn("bredde",typeof(int))); 
                dt_temp.Columns.Add( new DataColumn("ja_utgang",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("nei_utgang",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("oversikt",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("startboks",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("farge",typeof(string))); 

                // If ds_object already holds a table of this name, or is null, Tables.Add throws
                // and the catch below ends the method with nothing added.
                ds_object.Tables.Add(dt_temp);
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the delete command for t178rcm_risikokonf, matching a row on par_nr alone.
        /// </summary>
        public static void Set_t178rcm_risikokonf_DeleteCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="delete from t178rcm_risikokonf where " +  
                          "par_nr = ?";  
                activeconn.NewDeleteCommand(s_sql);
                activeconn.NewParameterOld("Delete","par_nr","int",0);  
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the insert command. The column order here (k1 to k3 right after kategori)
        /// differs from the order in the select constant; what matters is that the parameter list
        /// below follows this insert's own column order.
        /// </summary>
        public static void Set_t178rcm_risikokonf_InsertCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="insert into t178rcm_risikokonf " +  
                          "(par_nr, " +  
                          "type, " +  
                          "kategori, " +  
                          "k1, " +  
                          "k2, " +  
                          "k3, " +  
                          "ledetekst_no, " +  
                          "ledetekst_en, " +  
                          "ledetekst_se, " +  
                          "ledetekst_de, " +  
                          "ledetekst_es, " +  
                          "ledetekst_fr, " +  
                          "beskrivelse_no, " +  
                          "beskrivelse_en, " +  
                          "beskrivelse_se, " +  
                          "beskrivelse_de, " +  
                          "beskrivelse_es, " +  
                          "beskrivelse_fr, " +  
                          "sikkerhet_k) " +  
                          "values " +  
                          "(?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?)";  
                // Nineteen registrations follow, one per column and in column order: par_nr as an
                // int, short codes as varchar2 of length 10, and the twelve text columns as
                // varchar2 of length 255.
                activeconn.NewInsertCommand(s_sql);
                activeconn.NewParameter("Insert","par_nr","int",0);  
                activeconn.NewParameter("Insert","type","varchar2",10);  
                activeconn.NewParameter("Insert","kategori","varchar2",10);  
                activeconn.NewParameter("Insert","k1","varchar2",10);  
                activeconn.NewParameter("Insert","k2","varchar2",10);  
                activeconn.NewParameter("Insert","k3","varchar2",10);  
                activeconn.NewParameter("Insert","ledetekst_no","varchar2",255);  
                activeconn.NewParameter("Insert","ledetekst_en","varchar2",255);  
                activeconn.NewParameter("Insert","ledetekst_se","varchar2",255);  
                activeconn.NewParameter("Insert","ledetekst_de","varchar2",255);  
                activeconn.NewParameter("Insert","ledetekst_es","varchar2",255);  
                activeconn.NewParameter("Insert","ledetekst_fr","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_no","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_en","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_se","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_de","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_es","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_fr","varchar2",255);  
                activeconn.NewParameter("Insert","sikkerhet_k","varchar2",10);  
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the update command. As with t182rcm_besltre, par_nr is written in the set list
        /// and matched in the where clause, giving 20 placeholders.
        /// </summary>
        public static void Set_t178rcm_risikokonf_UpdateCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="Update t178rcm_risikokonf set " +  
                          "par_nr = ?, " +  
                          "type = ?, " +  
                          "kategori = ?, " +  
                          "k1 = ?, " +  
                          "k2 = ?, " +  
                          "k3 = ?, " +  
                          "ledetekst_no = ?, " +  
                          "ledetekst_en = ?, " +  
                          "ledetekst_se = ?, " +  
                          "ledetekst_de = ?, " +  
                          "ledetekst_es = ?, " +  
                          "ledetekst_fr = ?, " +  
                          "beskrivelse_no = ?, " +  
                          "beskrivelse_en = ?, " +  
                          "beskrivelse_se = ?, " +  
                          "beskrivelse_de = ?, " +  
                          "beskrivelse_es = ?, " +  
                          "beskrivelse_fr = ?, " +  
                          "sikkerhet_k = ? " +  
                          "where " +  
                          "par_nr = ?";  
                activeconn.NewUpdateCommand(s_sql);
                // First placeholder: the new par_nr value for the set list.
                activeconn.NewParameterNew("Update","par_nr","int",0);  
                activeconn.NewParameter("Update","type","varchar2",10);  
                activeconn.NewParameter("Update","kategori","varchar2",10);  
                activeconn.NewParameter("Update","k1","varchar2",10);  
                activeconn.NewParameter("Update","k2","varchar2",10);  
                activeconn.NewParameter("Update","k3","varchar2",10);  
                activeconn.NewParameter("Update","ledetekst_no","varchar2",255);  
                activeconn.NewParameter("Update","ledetekst_en","varchar2",255);  
                activeconn.NewParameter("Update","ledetekst_se","varchar2",255);  
                activeconn.NewParameter("Update","ledetekst_de","varchar2",255);  
                activeconn.NewParameter("Update","ledetekst_es","varchar2",255);  
                activeconn.NewParameter("Update","ledetekst_fr","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_no","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_en","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_se","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_de","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_es","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_fr","varchar2",255);  
                activeconn.NewParameter("Update","sikkerhet_k","varchar2",10);  
                // Last placeholder: the par_nr used to find the row. It must stay the final
                // registration.
                activeconn.NewParameterOld("Update","par_nr","int",0);  
            }
            catch (System.Exception )
            {
            }
        }
        /// <summary>
        /// Adds an empty t178rcm_risikokonf-shaped table to ds_object under the caller's name.
        /// Every column except par_nr is typed string, and a duplicate name makes Tables.Add throw
        /// and the method end without adding anything.
        /// </summary>
        public static void t178rcm_risikokonf_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt_temp = new DataTable(s_tablename);
                dt_temp.Columns.Add( new DataColumn("par_nr",typeof(int))); 
                dt_temp.Columns.Add( new DataColumn("type",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("kategori",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("k1",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("k2",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("k3",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("ledetekst_no",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("ledetekst_en",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("ledetekst_se",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("ledetekst_de",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("ledetekst_es",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("ledetekst_fr",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_no",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_en",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_se",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_de",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_es",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_fr",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("sikkerhet_k",typeof(string))); 

                ds_object.Tables.Add(dt_temp);
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the delete command for t179rcm_konskonf. A row is matched on both risikopar
        /// and kode, so deleting one code leaves the other codes under the same risikopar in place.
        /// </summary>
        public static void Set_t179rcm_konskonf_DeleteCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="delete from t179rcm_konskonf where " +  
                          "risikopar = ? and " +  
                          "kode = ?";  
                activeconn.NewDeleteCommand(s_sql);
                // The two key parameters are added in the order their placeholders appear:
                // risikopar first, then kode.
                activeconn.NewParameterOld("Delete","risikopar","int",0);  
                activeconn.NewParameterOld("Delete","kode","varchar2",10);  
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the insert command with eight positional placeholders, bound below in column
        /// order.
        /// </summary>
        public static void Set_t179rcm_konskonf_InsertCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="insert into t179rcm_konskonf " +  
                          "(risikopar, " +  
                          "kode, " +  
                          "beskrivelse_no, " +  
                          "beskrivelse_en, " +  
                          "beskrivelse_se, " +  
                          "beskrivelse_de, " +  
                          "beskrivelse_es, " +  
                          "beskrivelse_fr) " +  
                          "values " +  
                          "(?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?)";  
                activeconn.NewInsertCommand(s_sql);
                activeconn.NewParameter("Insert","risikopar","int",0);  
                activeconn.NewParameter("Insert","kode","varchar2",10);  
                activeconn.NewParameter("Insert","beskrivelse_no","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_en","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_se","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_de","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_es","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_fr","varchar2",255);  
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the update command. Both key columns can be rewritten, so there are ten
        /// placeholders: eight in the set list and two in the where clause.
        /// </summary>
        public static void Set_t179rcm_konskonf_UpdateCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="Update t179rcm_konskonf set " +  
                          "risikopar = ?, " +  
                          "kode = ?, " +  
                          "beskrivelse_no = ?, " +  
                          "beskrivelse_en = ?, " +  
                          "beskrivelse_se = ?, " +  
                          "beskrivelse_de = ?, " +  
                          "beskrivelse_es = ?, " +  
                          "beskrivelse_fr = ? " +  
                          "where " +  
                          "risikopar = ? and " +  
                          "kode = ?";  
                activeconn.NewUpdateCommand(s_sql);
                // The two key columns are the first two placeholders in the set list, so both go
                // through NewParameterNew before the text columns.
                activeconn.NewParameterNew("Update","risikopar","int",0);  
                activeconn.NewParameterNew("Update","kode","varchar2",10);  
                activeconn.NewParameter("Update","beskrivelse_no","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_en","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_se","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_de","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_es","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_fr","varchar2",255);  
                // The where-clause pair comes after all set columns, so the two NewParameterOld
                // registrations come last, in the order risikopar then kode.
                activeconn.NewParameterOld("Update","risikopar","int",0);  
                activeconn.NewParameterOld("Update","kode","varchar2",10);  
            }
            catch (System.Exception )
            {
            }
        }
        /// <summary>
        /// Adds an empty table with the t179rcm_konskonf columns: risikopar as int and the rest as
        /// string.
        /// </summary>
        public static void t179rcm_konskonf_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt_temp = new DataTable(s_tablename);
                dt_temp.Columns.Add( new DataColumn("risikopar",typeof(int))); 
                dt_temp.Columns.Add( new DataColumn("kode",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_no",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_en",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_se",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_de",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_es",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_fr",typeof(string))); 

                ds_object.Tables.Add(dt_temp);
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the delete command for t180rcm_sannskonf, matching a row on the pair
        /// (risikopar, kode) as t179rcm_konskonf does.
        /// </summary>
        public static void Set_t180rcm_sannskonf_DeleteCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="delete from t180rcm_sannskonf where " +  
                          "risikopar = ? and " +  
                          "kode = ?";  
                activeconn.NewDeleteCommand(s_sql);
                activeconn.NewParameterOld("Delete","risikopar","int",0);  
                activeconn.NewParameterOld("Delete","kode","varchar2",10);  
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the insert command for t180rcm_sannskonf; it has the same eight columns and
        /// binding order as t179rcm_konskonf.
        /// </summary>
        public static void Set_t180rcm_sannskonf_InsertCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="insert into t180rcm_sannskonf " +  
                          "(risikopar, " +  
                          "kode, " +  
                          "beskrivelse_no, " +  
                          "beskrivelse_en, " +  
                          "beskrivelse_se, " +  
                          "beskrivelse_de, " +  
                          "beskrivelse_es, " +  
                          "beskrivelse_fr) " +  
                          "values " +  
                          "(?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?)";  
                activeconn.NewInsertCommand(s_sql);
                activeconn.NewParameter("Insert","risikopar","int",0);  
                activeconn.NewParameter("Insert","kode","varchar2",10);  
                activeconn.NewParameter("Insert","beskrivelse_no","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_en","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_se","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_de","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_es","varchar2",255);  
                activeconn.NewParameter("Insert","beskrivelse_fr","varchar2",255);  
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the update command for t180rcm_sannskonf: two key columns in the set list
        /// through NewParameterNew, six text columns, then the where-clause pair through
        /// NewParameterOld.
        /// </summary>
        public static void Set_t180rcm_sannskonf_UpdateCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="Update t180rcm_sannskonf set " +  
                          "risikopar = ?, " +  
                          "kode = ?, " +  
                          "beskrivelse_no = ?, " +  
                          "beskrivelse_en = ?, " +  
                          "beskrivelse_se = ?, " +  
                          "beskrivelse_de = ?, " +  
                          "beskrivelse_es = ?, " +  
                          "beskrivelse_fr = ? " +  
                          "where " +  
                          "risikopar = ? and " +  
                          "kode = ?";  
                activeconn.NewUpdateCommand(s_sql);
                activeconn.NewParameterNew("Update","risikopar","int",0);  
                activeconn.NewParameterNew("Update","kode","varchar2",10);  
                activeconn.NewParameter("Update","beskrivelse_no","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_en","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_se","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_de","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_es","varchar2",255);  
                activeconn.NewParameter("Update","beskrivelse_fr","varchar2",255);  
                activeconn.NewParameterOld("Update","risikopar","int",0);  
                activeconn.NewParameterOld("Update","kode","varchar2",10);  
            }
            catch (System.Exception )
            {
            }
        }
        /// <summary>
        /// Adds an empty table with the t180rcm_sannskonf columns, typed as in the t179rcm_konskonf
        /// builder.
        /// </summary>
        public static void t180rcm_sannskonf_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt_temp = new DataTable(s_tablename);
                dt_temp.Columns.Add( new DataColumn("risikopar",typeof(int))); 
                dt_temp.Columns.Add( new DataColumn("kode",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_no",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_en",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_se",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_de",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_es",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("beskrivelse_fr",typeof(string))); 

                ds_object.Tables.Add(dt_temp);
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the delete command for t181rcm_risikokar. A row is matched only when all three
        /// of risikopar, kons and sanns agree.
        /// </summary>
        public static void Set_t181rcm_risikokar_DeleteCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="delete from t181rcm_risikokar where " +  
                          "risikopar = ? and " +  
                          "kons = ? and " +  
                          "sanns = ?";  
                activeconn.NewDeleteCommand(s_sql);
                // The three key parameters follow the order of the where clause: risikopar, kons,
                // sanns.
                activeconn.NewParameterOld("Delete","risikopar","int",0);  
                activeconn.NewParameterOld("Delete","kons","varchar2",10);  
                activeconn.NewParameterOld("Delete","sanns","varchar2",10);  
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the insert command for the five t181rcm_risikokar columns, bound below in
        /// column order.
        /// </summary>
        public static void Set_t181rcm_risikokar_InsertCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="insert into t181rcm_risikokar " +  
                          "(risikopar, " +  
                          "kons, " +  
                          "sanns, " +  
                          "karakter, " +  
                          "redfaktor) " +  
                          "values " +  
                          "(?, " +  
                          "?, " +  
                          "?, " +  
                          "?, " +  
                          "?)";  
                activeconn.NewInsertCommand(s_sql);
                activeconn.NewParameter("Insert","risikopar","int",0);  
                activeconn.NewParameter("Insert","kons","varchar2",10);  
                activeconn.NewParameter("Insert","sanns","varchar2",10);  
                activeconn.NewParameter("Insert","karakter","varchar2",10);  
                // redfaktor is the only parameter in this class registered as double; size 0 is
                // passed, as for the int parameters.
                activeconn.NewParameter("Insert","redfaktor","double",0);  
            }
            catch (System.Exception )
            {
            }
        }
        
        
        /// <summary>
        /// Registers the update command. It has eight placeholders: the three key columns and two
        /// value columns in the set list, then the three key columns again in the where clause.
        /// </summary>
        public static void Set_t181rcm_risikokar_UpdateCommand(cDBConn activeconn)
        {
            try
            {
                string s_sql="Update t181rcm_risikokar set " +  
                          "risikopar = ?, " +  
                          "kons = ?, " +  
                          "sanns = ?, " +  
                          "karakter = ?, " +  
                          "redfaktor = ? " +  
                          "where " +  
                          "risikopar = ? and " +  
                          "kons = ? and " +  
                          "sanns = ? ";  
                activeconn.NewUpdateCommand(s_sql);
                // All three key columns come first in the set list, so they are bound through
                // NewParameterNew ahead of karakter and redfaktor.
                activeconn.NewParameterNew("Update","risikopar","int",0);  
                activeconn.NewParameterNew("Update","kons","varchar2",10);  
                activeconn.NewParameterNew("Update","sanns","varchar2",10);  
                activeconn.NewParameter("Update","karakter","varchar2",10);  
                activeconn.NewParameter("Update","redfaktor","double",0);  
                // The where-clause triple is bound last, in the same order the placeholders appear
                // in the statement.
                activeconn.NewParameterOld("Update","risikopar","int",0);  
                activeconn.NewParameterOld("Update","kons","varchar2",10);  
                activeconn.NewParameterOld("Update","sanns","varchar2",10);  
            }
            catch (System.Exception )
            {
            }
        }
        /// <summary>
        /// Adds an empty t181rcm_risikokar table: risikopar as int, the codes and karakter as
        /// string, and redfaktor as a float column.
        /// </summary>
        public static void t181rcm_risikokar_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt_temp = new DataTable(s_tablename);
                dt_temp.Columns.Add( new DataColumn("risikopar",typeof(int))); 
                dt_temp.Columns.Add( new DataColumn("kons",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("sanns",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("karakter",typeof(string))); 
                dt_temp.Columns.Add( new DataColumn("redfaktor",typeof(float))); 

                ds_object.Tables.Add(dt_temp);
            }
            catch (System.Exception )
            {
            }
        }


        /// <summary>
        /// Builds ds_object as two empty tables joined by the relation BESLUTN_KATEGORI. Any
        /// failure at any step sets ds_object to null instead of leaving a half-built set.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
				// Creates a cAnalysis on the same connection; the t233analysekategori schema
				// itself comes from cAnalysis's static builder below.
				cAnalysis myrcm_analysis = new cAnalysis(activeconn); 
                // A new DataSet replaces any earlier ds_object, so calling this again discards
                // rows already loaded.
                ds_object = new DataSet();
                
				// The parent table must be added before the relation is built, because the
				// relation looks up its "kode" column by table name.
				cAnalysis.t233analysekategori_DataSet(ref ds_object, "t233analysekategori"); 

				// The child table is added next; its kategori column is the one the relation ties
				// to.
				t182rcm_besltre_DataSet(ref ds_object, "t182rcm_besltre"); 
                
				// If either table or column is missing, the indexer returns null and building the
				// relation throws, which leads to ds_object being set to null.
				DataColumn[] parentcolumns = {
					ds_object.Tables["t233analysekategori"].Columns["kode"] 
				};
				DataColumn[] childcolumns = {
					ds_object.Tables["t182rcm_besltre"].Columns["kategori"] 
				};
				// This DataRelation constructor creates constraints by default. When the relation
				// is added, parent kode values must be unique, and each child kategori must match
				// an existing kode or be null.
				DataRelation relation = new DataRelation("BESLUTN_KATEGORI",  parentcolumns, childcolumns);

				// Adding the relation puts those constraints in place. Because of this, GetData
				// loads t233analysekategori before t182rcm_besltre: otherwise child rows could
				// arrive before their parent row and be rejected.
				ds_object.Relations.Add(relation);
            }

            catch (System.Exception )
            {
                // Callers that use ds_object after a failed build would meet a null reference, so
                // a null here marks the object as unusable.
                ds_object = null;
            }
        }


		/// <summary>
		/// Prepares a value for placement between single quotes in a SQL string by doubling each
		/// apostrophe. For example, a'b becomes a''b, so the quote does not close the literal
		/// early.
		/// </summary>
		private static string QuoteValue(string s_value)
		{
			// A null value becomes an empty string, so a null category produces the filter
			// kategori = '' rather than an error.
			return s_value == null ? "" : s_value.Replace("'", "''");
		}

		/// <summary>
		/// Loads the t182rcm_besltre rows of one category into the caller's DataSet under the table
		/// name "t182rcm_besltre", leaving ds_object untouched. It returns "OK" on success or an
		/// error message; no exception leaves the method.
		/// </summary>
		public string GetDecisionTree(ref DataSet ds_temp, string s_category)
		{
			string strErr="OK"; 
 
			try  
			{
				// The category is placed in the query through QuoteValue; GetDataSet reports
				// success with the string "OK".
				strErr = activeconn.GetDataSet(ref ds_temp, "t182rcm_besltre","select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, nei_id, koord_x, koord_y, bredde, hoyde, ja_utgang, nei_utgang, oversikt, startboks, farge from t182rcm_besltre where kategori = '" + QuoteValue(s_category) + "'"); 

				// A non-OK result is thrown as cDBException only to reach the catch just below,
				// which turns it into the returned message.
				if (strErr != "OK") 
				{
					throw new cDBException(strErr); 
				}			
				 
			}
 
			catch (cDBException e)
			{
				// Returns the exception's JTMessage in place of the raw status string that was
				// thrown.
				strErr = e.JTMessage; 
			}  
 
			catch(System.Exception e) 
			{ 
				strErr = e.Message; 
			}    
 
			// The value is "OK", the JTMessage of a cDBException, or the Message of any other
			// exception.
			return strErr; 
		} 		

		/// <summary>
		/// Reloads ds_object for one node: the t233analysekategori row whose kode equals
		/// s_nodecode, the t182rcm_besltre rows of that category, and every row of t178 to t181. It
		/// stops at the first call that does not return "OK", shows the message, and keeps the
		/// tables already loaded.
		/// </summary>
		public override void GetData(string s_nodecode)
		{
			try  
			{
				string strErr="OK"; 

				// Loaded first so that the parent row exists before its t182rcm_besltre child rows
				// arrive under the BESLUTN_KATEGORI constraints. For node "A1" the filter is kode
				// = 'A1'.
				strErr = activeconn.GetDataSet(ref ds_object, "t233analysekategori", "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, aks_risiko, uaks_risiko, risiko, beslutn, vedlhold, jobbpakker, kostnader, feilinfo from t233analysekategori where kode = '" + QuoteValue(s_nodecode) + "'"); 
				if (strErr != "OK") 
				{
					throw new cDBException(strErr); 
				}			

				// Uses the same s_nodecode as the filter, so only boxes whose kategori matches the
				// parent row just loaded are read.
				strErr = activeconn.GetDataSet(ref ds_object, "t182rcm_besltre", "select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, nei_id, koord_x, koord_y, bredde, hoyde, ja_utgang, nei_utgang, oversikt, startboks, farge from t182rcm_besltre where kategori = '" + QuoteValue(s_nodecode) + "'"); 

				if (strErr != "OK") 
				{
					throw new cDBException(strErr); 
				}			
				 
				// The four tables from here on use the unfiltered constants, so they hold every
				// row whichever node is requested.
				strErr = activeconn.GetDataSet(ref ds_object, "t178rcm_risikokonf", sel_t178rcm_risikokonf); 
				if (strErr != "OK") 
				{
					throw new cDBException(strErr); 
				}			

				strErr = activeconn.GetDataSet(ref ds_object, "t179rcm_konskonf", sel_t179rcm_konskonf); 
				if (strErr != "OK") 
				{
					throw new cDBException(strErr); 
				}			

				strErr = activeconn.GetDataSet(ref ds_object, "t180rcm_sannskonf", sel_t180rcm_sannskonf); 
				if (strErr != "OK") 
				{
					throw new cDBException(strErr); 
				}			

				// Last load. Reaching the end of the try block means all six loads returned "OK".
				strErr = activeconn.GetDataSet(ref ds_object, "t181rcm_risikokar", sel_t181rcm_risikokar); 
				if (strErr != "OK") 
				{
					throw new cDBException(strErr); 
				}			
	 
			}
 
			catch (cDBException e)
			{
                // GetData returns nothing, so the only sign of failure is the message shown to the
                // user.
                cUserMessage.ShowMessage(e.JTMessage);
			}  
 
			catch(System.Exception e) 
			{ 
                cUserMessage.ShowMessage(e.Message);
			}    
 
		}

		/// <summary>
		/// Adds a new t253skjema row to ds_object. Its skjemaid comes from the MDSKJEMA sequence,
		/// and the same id becomes the object's sobjectid. The sParent, scat and call_node
		/// arguments are not read here.
		/// </summary>
		public override void NewObject(string  sParent, string scat, cNodeType call_node)
		{
			int nmdskjemanr=0;
			string strErr="OK";

			try  
			{
				// NextSequenceId writes the next id into nmdskjemanr through the ref argument. If
				// it fails, nothing is added and the user sees the message.
				strErr = activeconn.NextSequenceId(ref nmdskjemanr, "MDSKJEMA");

				if (strErr != "OK") 
				{
					throw new cDBException(strErr); 
				}			
 
				// Create the master row
				schemarow = dtschema.NewRow();
				// Setting skjemaid now means Save's insert pass finds it filled and does not draw
				// another id for this row.
				schemarow["skjemaid"] = nmdskjemanr;
			

				// Adds the row as Added, which is the state Save's insert pass looks for.
				ds_object.Tables["t253skjema"].Rows.Add(schemarow);
				// The sequence number stored as text, for example 57 becomes "57".
				this.sobjectid = nmdskjemanr.ToString(); 
			}
 
			catch (cDBException e)
			{
                cUserMessage.ShowMessage(e.JTMessage);
			}  
 
			catch(Exception e) 
			{ 
                // Exceptions other than cDBException go to cUserMessage.ExceptionHandling instead
                // of ShowMessage.
                cUserMessage.ExceptionHandling(e);
			} 
			finally
			{
			}							
 
		}
 
		/// <summary>
		/// Writes pending t253skjema changes and their t254skjemaknapper rows in three passes:
		/// modified, added, deleted. It returns "OK" or the first error; later passes are skipped
		/// after an error, but passes already run have written to the database.
		/// </summary>
		public override string Save()
		{
			string strErr="OK";
			DataRow oRow;
			DataTable dt;

			try  
			{
				// ---------------------------------------------------------------------------
				// Line 1 -- update masterrow, is run first in order to generate masterrowid
				// ---------------------------------------------------------------------------
				if (ds_object.HasChanges(DataRowState.Modified))
				{
					// HasChanges in the line above checks every table in ds_object, so this pass
					// runs when any table, not only t253skjema, holds a modified row.
					dt = ds_object.Tables["t253skjema"];

					// UpdateTable receives the table by ref, so its rows can be changed by the
					// call.
					strErr = activeconn.UpdateTable(ref dt);
					if ( strErr != "OK" )
					{
						throw new cDBException(strErr); 
					}    
					
					// A fresh cRelTables on the same connection is created in each pass; it saves
					// the t254skjemaknapper rows found in ds_object.
					this.oRelTables = new cRelTables(this.activeconn); 
					// Runs after the master table update, so the master rows have already been
					// written when the related rows are processed.
					strErr = oRelTables.Save_t254skjemaknapper_update(ref ds_object); 
					if ( strErr != "OK" )
					{
						throw new cDBException(strErr); 
					}		
				}			
 

				// ---------------------------------------------------------------------------
				// Line 2 -- insert new masterrows
				// ---------------------------------------------------------------------------
				if (ds_object.HasChanges(DataRowState.Added))
				{
					// Receives each new sequence value for rows that reach Save without an id.
					int nmasterrowid=0;

					// Only t253skjema rows get ids in this loop; added rows in other tables are
					// left to cRelTables.
					dt = ds_object.Tables["t253skjema"];

					// Walks the rows by index because assigning skjemaid changes a row's values
					// but not the number of rows.
					for (int i = 0; i < dt.Rows.Count; i++)
					{
						oRow = dt.Rows[i]; 

						// Rows in any other state were handled by the update pass or are left to
						// the delete pass.
						if (oRow.RowState == DataRowState.Added) 
						{
							// A DBNull value converts to "", so an empty text form means no id was
							// set. Rows made by NewObject already have one and keep it.
							if (oRow["skjemaid"].ToString().Length==0) 
							{
								// Each row that lacks an id draws its own sequence value; for
								// example, two such rows might receive 58 and 59.
								strErr = activeconn.NextSequenceId(ref nmasterrowid, "MDSKJEMA");	
								if ( strErr != "OK" )
								{
									throw new cDBException(strErr); 
								}			
								 
								// Set before InsertIntoTable so the inserted row carries its id
								// into the database.
								oRow["skjemaid"]= nmasterrowid; 
							}  
							// mark as closed
							oRow.EndEdit(); 
						}

					}
			
					// Inserts the master rows before the t254skjemaknapper inserts below, so
					// related rows are written after the skjemaid they point to.
					strErr = activeconn.InsertIntoTable(ref dt);
					if ( strErr != "OK" )
					{
						throw new cDBException(strErr); 
					}    
					
					// Saves the added t254skjemaknapper rows once their master rows have been
					// inserted.
					this.oRelTables = new cRelTables(this.activeconn); 
					strErr = oRelTables.Save_t254skjemaknapper_insert(ref ds_object); 
					if ( strErr != "OK" )
					{
						throw new cDBException(strErr); 
					}		
				}			

				// ---------------------------------------------------------------------------
				// Line 3 -- delete masterrows
				// ---------------------------------------------------------------------------
				if (ds_object.HasChanges(DataRowState.Deleted))
				{
					// In the delete pass the order is reversed: related t254skjemaknapper rows are
					// removed before the master rows.
					this.oRelTables = new cRelTables(this.activeconn); 
					// Removes the deleted related rows first; if this fails, the master rows are
					// not deleted.
					strErr = oRelTables.Save_t254skjemaknapper_delete(ref ds_object); 
					if ( strErr != "OK" )
					{
						throw new cDBException(strErr); 
					}		
					
					// The master table's deleted rows go last, after their related rows are gone.
					dt = ds_object.Tables["t253skjema"];
					// DeleteFromTable receives t253skjema by ref and returns "OK" on success.
					strErr = activeconn.DeleteFromTable(ref dt);
					if ( strErr != "OK" )
					{
						throw new cDBException(strErr); 
					}    
				}			
			}
 
			catch (cDBException e)
			{
				// A database status error is reported through its JTMessage; any other exception
				// is reported through its Message.
				strErr = e.JTMessage; 
			}
 
			catch(System.Exception e) 
			{ 
				strErr = e.Message; 
			}
			finally
			{  
			}
			// "OK" only when every pass that ran succeeded.
			return strErr; 
		}

		private void EndRowEdit(ref DataTable dt, DataRowState dr_state) 
		{
			// Utility -- not in use 

			DataRow oRow;
			for(int i=0; i < dt.Rows.Count; i++)
			{
				oRow = dt.Rows[i];
				if (oRow.RowState == dr_state)
				{
					if (dr_state == DataRowState.Added)
					{
					}
					oRow.EndEdit(); 
				}
			}     
		} 
	}
}
