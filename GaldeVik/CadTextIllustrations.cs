/*
 * Builds Oracle queries that return label rows, each pairing a CAD object handle with label text
 * and styling values, plus one report fetch that fills a DataSet. Each label method is
 * self-contained and shares no state with the others: it builds one SELECT, wraps it in an outer
 * filter on building and floor codes, and hands the text to FDVLib.HelpClasses.GetDataTable.
 * Whether a field yields any rows depends on the session user's settings in cadtext and styling
 * row in cadparuser. CheckCadParUser, which creates that styling row, runs only inside
 * GetTextIllustrationValues, and none of the label methods calls it. No query has an ORDER BY, so
 * rows come back in whatever order Oracle returns them, and the sorting column is left for the
 * consumer.
 */
using System;
using System.Linq;
using System.Data;

namespace GaldeVik
{
    /// <summary>
    /// Each public method returns label rows for one table field in the same 17-column layout, and
    /// changing the column list in one method breaks that shared layout. The layout is: CAD handle,
    /// field_desc, the literal 'AREATXT', line_txt, sorting, the nine cadparuser styling columns,
    /// probld_code, probldfloor_code and proland_code. A row appears only when the session user has
    /// a cadtext entry for that table and field with a non-zero show_flag (a NULL show_flag fails
    /// the &lt;&gt; 0 test) and a matching cadtablefield entry. Duplicate cadtext or cadtablefield
    /// rows multiply the output. Oracle's || treats NULL as empty, so a missing value still yields
    /// a label made of just the prefix and suffix. The building and floor filter sits outside the
    /// inner select, so it compares against the inner select's output columns, not against the
    /// joined tables directly.
    /// </summary>
    public class CadTextIllustrations
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal: ab'c becomes
        /// ab''c. A null input is returned as null instead of throwing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Every caller in this class places the result between single quotes, so doubling the
            // quote is the only escaping applied to user and building codes.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Makes sure the current user has a cadparuser row. Every label query in this class
        /// inner-joins cadparuser, so a user without a row gets no label rows at all. The insert
        /// happens only when the count is zero, and it names just fsuser_code, so every styling
        /// column on the new row is left to the table's own handling of an insert that omits it.
        /// </summary>
        private static void CheckCadParUser()
        {
            // Both this lookup and the insert below key on cStartData.JTUser, but every label
            // query joins cadparuser on Oracle's SESSION_USER. The row made here only feeds those
            // queries when the two names are equal under Oracle's default comparison, which is
            // exact and case-sensitive.
            if (FDVLib.HelpClasses.GetDBInt("select count(*) from cadparuser where fsuser_code = '" + EscapeSql(FDVLib.cStartData.JTUser) + "'") == 0) 
            {
                // Sets only the user code; fs_hatch, fs_bcolor and the other styling columns read
                // by the label queries are not given values by this statement.
                FDVLib.HelpClasses.RunInsertCommand("insert into cadparuser (fsuser_code) values ('" + EscapeSql(FDVLib.cStartData.JTUser) + "')");
            }
        }

        /// <summary>
        /// Fills the "cadreport" table of ds_rep from the caller's SQL after CadViewer.FindWhere
        /// has reworked it for jtnode. The method only ever returns "OK", because any other result
        /// from GetDataSet is rethrown as a DatabaseException. ds_rep is passed by ref but never
        /// reassigned here, so the fill lands in the DataSet the caller passed.
        /// </summary>
        public static string GetTextIllustrationValues(ref DataSet ds_rep, FDVSQL.cNodeType jtnode, string s_repsql_in)
        {
            // The starting "OK" is never read. GetDataSet overwrites it before the only
            // comparison, so changing this default affects neither the returned value nor the
            // exception message. It only keeps the variable definitely assigned for the compiler
            // up to that point.
            string s_rep_result = "OK";
            // This is a working copy, so s_repsql_in keeps the caller's unreworked text for the
            // whole method. Only s_repsql is passed on after FindWhere has reworked it. C# strings
            // are immutable, so nothing done to the copy can reach the caller's own variable.
            string s_repsql = s_repsql_in;
            // The return value of FindWhere replaces the working copy and becomes the exact SQL
            // text run by GetDataSet. The same jtnode is passed again in the later call with an
            // empty string, so both calls get the same node and differ only in the SQL argument.
            s_repsql = CadViewer.FindWhere(jtnode, s_repsql);

            // Runs before the fetch so the current user's cadparuser row already exists when the
            // report SQL executes.
            CheckCadParUser();

            // GetDataSet reports failure through its returned text rather than by throwing, so
            // every value other than the exact string "OK" is treated as an error.
            s_rep_result = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_rep, "cadreport", s_repsql);
            // This is an ordinal, case-sensitive string comparison. "ok", "OK " with a trailing
            // space, or a null returned by GetDataSet all differ from "OK", so each of them
            // reaches the throw below instead of being treated as success.
            if (s_rep_result != "OK")
            {
                // The handler's text becomes the exception message unchanged, so the caller sees
                // exactly what GetDataSet reported. Nothing on this path clears or removes the
                // "cadreport" table in ds_rep, so the caller's DataSet is left as GetDataSet left
                // it before the failure was reported.
                throw new CommonLibraries.DatabaseManager.DatabaseException(s_rep_result);
            }
            // FindWhere is called again with an empty string and its return value is discarded, so
            // only what the call does internally matters here. The throw above leaves the method
            // first, so this second call is skipped whenever the fetch fails.
            CadViewer.FindWhere(jtnode, "");
            
            // A normal return happens only after the comparison above saw exactly "OK", so a
            // caller can treat any return from this method as success. Failure always arrives as a
            // DatabaseException, never as a different return value.
            return s_rep_result;
        }

        /// <summary>
        /// One label row per room that has a CAD handle and is not deleted. A NULL delete_flag
        /// counts as not deleted because of nvl.
        /// </summary>
        public static DataTable PROBLDROM_PROBLDROM_CODE(string probld_code, string probldfloor_code)
        {
            // The inner select finds every labelled room of the user's configuration across all
            // buildings; the outer where then keeps only the requested building and floor by the
            // aliased output columns.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||r.probldrom_code||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM probldrom r " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'PROBLDROM' AND " +
                 "ct.cadtable_field = 'PROBLDROM_CODE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null and nvl(r.delete_flag,0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with their description; filter and styling match PROBLDROM_PROBLDROM_CODE.
        /// </summary>
        public static DataTable PROBLDROM_DESCRIPTION(string probld_code, string probldfloor_code)
        {
            // Apart from r.description in line_txt and the cadtext field name 'DESCRIPTION', this
            // query has the same structure as PROBLDROM_PROBLDROM_CODE, so a change to the joins
            // or filters has to be made in both. Example: pre_text 'Room: ', description 'Office'
            // and a NULL post_text give 'Room: Office'. The cadparuser join has no condition on
            // probldrom, so every room row gets the same nine styling values from the session
            // user's one cadparuser row.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||r.description||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM probldrom r " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'PROBLDROM' AND " +
                 "ct.cadtable_field = 'DESCRIPTION' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null and nvl(r.delete_flag,0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the description of their astcls class, falling back to the class code
        /// when the description is NULL.
        /// </summary>
        public static DataTable PROBLDROM_ASTCLS_CODE(string probld_code, string probldfloor_code)
        { 
            // The scalar subquery returns NULL when no astcls row matches, leaving only prefix and
            // suffix. It raises an Oracle error if astcls ever holds two rows for one code.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||(select nvl(description, astcls_code) from astcls where astcls_code = r.astcls_code )||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM probldrom r " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'PROBLDROM' AND " +
                 "ct.cadtable_field = 'ASTCLS_CODE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null and nvl(r.delete_flag,0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }  
      
        /// <summary>
        /// Labels rooms with the astclstype description, matched on both the room's class and type
        /// codes, falling back to the type code when the description is NULL.
        /// </summary>
        public static DataTable PROBLDROM_ASTCLSTYPE_CODE(string probld_code, string probldfloor_code)
        { 
            // Both codes are needed in the subquery because astclstype_code alone is matched
            // within a class here. A missing pair gives NULL, and more than one matching row
            // raises an Oracle error.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||(select nvl(description, astclstype_code) from astclstype where astcls_code = r.astcls_code and astclstype_code = r.astclstype_code)||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM probldrom r " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'PROBLDROM' AND " +
                 "ct.cadtable_field = 'ASTCLSTYPE_CODE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null and nvl(r.delete_flag,0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the raw ASTAREATYPE_CODE value; no lookup to a description is made.
        /// </summary>
        public static DataTable PROBLDROM_ASTAREATYPE_CODE(string probld_code, string probldfloor_code)
        { 
            // The stored code is appended directly, with no join to a type table, so every room
            // with the same area type shows identical text. A room whose ASTAREATYPE_CODE is NULL
            // is still returned, with a label of just prefix and suffix. If probld_code arrives as
            // null, EscapeSql returns null and C# concatenation adds nothing, so the filter reads
            // probld_code= ''. Oracle treats '' as NULL, that comparison is never true, and the
            // table comes back empty.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||r.ASTAREATYPE_CODE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM probldrom r " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'PROBLDROM' AND " +
                 "ct.cadtable_field = 'ASTAREATYPE_CODE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null and nvl(r.delete_flag,0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with net area rounded to two decimals, so an NTA of 12.345 shows as 12.35
        /// and 40 shows as 40 without trailing zeros.
        /// </summary>
        public static DataTable PROBLDROM_NTA(string probld_code, string probldfloor_code)
        { 
            // round keeps NTA a number, and || then converts it with Oracle's default
            // number-to-text rules. Trailing zeros go, and so does the leading zero below one:
            // 0.456 shows as .46, and a negative value keeps its minus sign. The decimal character
            // follows the session's numeric settings, so a session using a comma shows 12,35. A
            // NULL NTA rounds to NULL, so the label is just prefix and suffix.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||round(r.NTA,2)||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM probldrom r " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'PROBLDROM' AND " +
                 "ct.cadtable_field = 'NTA' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null and nvl(r.delete_flag,0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with PERIMETER as stored. Unlike NTA it is not rounded, so every stored
        /// decimal appears in the text.
        /// </summary>
        public static DataTable PROBLDROM_PERIMETER(string probld_code, string probldfloor_code)
        { 
            // Because nothing rounds the value, a computed perimeter such as 18.3333333333 shows
            // every stored digit and makes a long label. A value below one loses its leading zero
            // through the default conversion, so 0.5 shows as .5. Rooms with a NULL PERIMETER stay
            // in the result with prefix and suffix only, because nothing in the WHERE clause tests
            // this column.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||r.PERIMETER||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM probldrom r " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'PROBLDROM' AND " +
                 "ct.cadtable_field = 'PERIMETER' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null and nvl(r.delete_flag,0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels CAD objects in objinf with their own id. The handle and the building and floor
        /// come from objinf itself, not from a room. There is no delete_flag test in this query,
        /// and proland_code is always NULL here.
        /// </summary>
        public static DataTable OBJINF_OBJINF_ID(string probld_code, string probldfloor_code)
        { 
            // Rows come straight from objinf, so an object in no room still appears as long as its
            // own probld_code and probldfloor_code equal the requested pair. An object with a NULL
            // floor code never passes the outer filter. OBJINF_ID goes through the default
            // conversion if it is numeric and is appended as is otherwise. field_desc holds the
            // same cadtablefield description on every row of one call, because that join depends
            // only on the constant table and field names.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT o.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.OBJINF_ID||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, o.probld_code, o.probldfloor_code, " +
            "null as proland_code " +
            "FROM objinf o " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'OBJINF' AND " +
                 "ct.cadtable_field = 'OBJINF_ID' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND o.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels objinf objects with OBJGRP_CODE; unlike OBJINF_OBJINF_ID, this row carries the
        /// object's own proland_code.
        /// </summary>
        public static DataTable OBJINF_OBJGRP_CODE(string probld_code, string probldfloor_code)
        { 
            // Returning o.proland_code does not widen the result. The outer filter still requires
            // a matching building and floor, so an object stored only against a land record, with
            // a NULL probld_code, is dropped even though its proland_code is filled. Of the OBJINF
            // methods, every one from this one on returns o.proland_code, and only
            // OBJINF_OBJINF_ID returns NULL in that column.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT o.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.OBJGRP_CODE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, o.probld_code, o.probldfloor_code, " +
            "o.proland_code " +
            "FROM objinf o " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'OBJINF' AND " +
                 "ct.cadtable_field = 'OBJGRP_CODE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND o.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels objinf objects with OBJGRP_TYPE as stored, using the object's own handle and
        /// location codes.
        /// </summary>
        public static DataTable OBJINF_OBJGRP_TYPE(string probld_code, string probldfloor_code)
        { 
            // This is the OBJINF_OBJGRP_CODE query with only the appended column and the cadtext
            // field name changed. cadtext is matched on 'OBJINF' plus 'OBJGRP_TYPE', so a user who
            // has set up only OBJGRP_CODE gets an empty table here, not an error. No delete or
            // status column of objinf is read, so every objinf row with a handle on the requested
            // floor is a candidate, whatever other flags it carries.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT o.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.OBJGRP_TYPE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, o.probld_code, o.probldfloor_code, " +
            "o.proland_code " +
            "FROM objinf o " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'OBJINF' AND " +
                 "ct.cadtable_field = 'OBJGRP_TYPE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND o.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels objinf objects with OBJ_TAG. KEYINFO_OBJ_TAG shows the same column but places it
        /// on the rooms linked through keyrom instead.
        /// </summary>
        public static DataTable OBJINF_OBJ_TAG(string probld_code, string probldfloor_code)
        { 
            // The handle is the object's own, so the tag is placed on the object, not on a room.
            // Several label methods can return rows for the same handle, and with no ORDER BY the
            // sorting column, which carries ct.sort_order, is the only ordering value in each row.
            // The cadtext pair 'OBJINF'/'OBJ_TAG' is a separate switch from 'KEYINFO'/'OBJ_TAG',
            // so the two ways of showing a tag are turned on independently.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT o.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.OBJ_TAG||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, o.probld_code, o.probldfloor_code, " +
            "o.proland_code " +
            "FROM objinf o " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'OBJINF' AND " +
                 "ct.cadtable_field = 'OBJ_TAG' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND o.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels objinf objects with their DESCRIPTION, placed on the object's own CAD handle.
        /// </summary>
        public static DataTable OBJINF_DESCRIPTION(string probld_code, string probldfloor_code)
        { 
            // Only the selected column differs from OBJINF_OBJ_TAG. PROBLDROM_DESCRIPTION,
            // LEALEASE_DESCRIPTION, MWORDER_DESCRIPTION, MWREQ_DESCRIPTION and KEYINFO_DESCRIPTION
            // also use the cadtext field name 'DESCRIPTION'. Only cadtable_name keeps them apart,
            // so each needs its own cadtext row before it returns anything. KEYINFO_DESCRIPTION
            // reads this same objinf.DESCRIPTION column but places it on rooms reached through
            // keyrom instead of on the object's handle.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT o.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.DESCRIPTION||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, o.probld_code, o.probldfloor_code, " +
            "o.proland_code " +
            "FROM objinf o " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'OBJINF' AND " +
                 "ct.cadtable_field = 'DESCRIPTION' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND o.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels objinf objects with OBJ_AREA rounded to two decimals: 7.005 shows as 7.01.
        /// </summary>
        public static DataTable OBJINF_OBJ_AREA(string probld_code, string probldfloor_code)
        { 
            // ROUND returns a number, and the default conversion then drops trailing zeros and the
            // leading zero below one: 7.10 shows as 7.1 and 0.254 as .25. For a NUMBER column
            // Oracle rounds half away from zero, so -7.005 shows as -7.01. A NULL OBJ_AREA stays
            // NULL after ROUND, so the object still gets a row whose label is just prefix and
            // suffix.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT o.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||ROUND(o.OBJ_AREA,2)||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, o.probld_code, o.probldfloor_code, " +
            "o.proland_code " +
            "FROM objinf o " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'OBJINF' AND " +
                 "ct.cadtable_field = 'OBJ_AREA' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND o.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels objinf objects with OBJ_LENGTH as stored; no rounding is applied, unlike
        /// OBJ_AREA.
        /// </summary>
        public static DataTable OBJINF_OBJ_LENGTH(string probld_code, string probldfloor_code)
        { 
            // With no ROUND, a length stored as 12.5 shows as 12.5, and one stored as 3.141592
            // shows all six decimals. A value below one loses its leading zero through the default
            // conversion, so 0.75 reads .75. A NULL length keeps the row, because nothing in the
            // WHERE clause tests OBJ_LENGTH, and the label is just prefix and suffix.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT o.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.OBJ_LENGTH||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, o.probld_code, o.probldfloor_code, " +
            "o.proland_code " +
            "FROM objinf o " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'OBJINF' AND " +
                 "ct.cadtable_field = 'OBJ_LENGTH' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND o.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels objinf objects with UNIT_DESC as stored on the object row.
        /// </summary>
        public static DataTable OBJINF_UNIT_DESC(string probld_code, string probldfloor_code)
        { 
            // UNIT_DESC is read from the object row itself, and no unit table is joined, so the
            // label shows whatever text was saved on objinf. Enabled next to OBJINF_OBJ_AREA or
            // OBJINF_OBJ_LENGTH, it adds a second row on the same handle, told apart only by
            // field_desc and sorting. Oracle stores an empty string as NULL, so an object saved
            // with an empty unit shows prefix and suffix only.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT o.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.UNIT_DESC||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, o.probld_code, o.probldfloor_code, " +
            "o.proland_code " +
            "FROM objinf o " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'OBJINF' AND " +
                 "ct.cadtable_field = 'UNIT_DESC' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND o.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels objinf objects with OBJCOUNT; a NULL count yields a label of just the prefix and
        /// suffix.
        /// </summary>
        public static DataTable OBJINF_OBJCOUNT(string probld_code, string probldfloor_code)
        { 
            // With pre_text 'Qty: ' and post_text ' pcs', an OBJCOUNT of 3 gives 'Qty: 3 pcs'.
            // KEYINFO_OBJCOUNT shows the same column on rooms through keyrom, while this one
            // places it on the object's own handle. probldrom is not joined here, so no room
            // delete test applies, and a count of 0 prints as 0 rather than dropping the row.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT o.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.OBJCOUNT||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, o.probld_code, o.probldfloor_code, " +
            "o.proland_code " +
            "FROM objinf o " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'OBJINF' AND " +
                 "ct.cadtable_field = 'OBJCOUNT' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND o.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the lease identifier of the invoiced lease on them. A lease is tied to
        /// a room either by the same probldrom_code or by the same probldflat_code, so a flat-level
        /// lease labels every room on that flat. A NULL flat code on either side never matches
        /// through that branch.
        /// </summary>
        public static DataTable LEALEASE_LEASE_IDENT(string probld_code, string probldfloor_code)
        { 
            // A room with more than one invoiced lease shows the literal 'Flere' between the
            // user's prefix and suffix instead of a lease value. The outer join still yields one
            // row per matching lease, so with three leases the room gets three rows that all carry
            // the same 'Flere' text.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "case  when (select count(*) from leasepro inner join lealease on lealease.lealease_id=leasepro.lealease_id " +
                                            "inner join leastatus on leastatus.lea_status=lealease.lea_status and nvl(invoice_flag,0) <> 0 " +
                                            "where probld_code = r.probld_code and (probldrom_code = r.probldrom_code or probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 ) > 1 " +
            "then ct.pre_text||'Flere'||ct.post_text " +
            "else ct.pre_text||l.LEASE_IDENT||ct.post_text end " +
            " as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, r.probldfloor_code, " +
            "lp.proland_code " +
            "FROM lealease l " +
            "INNER JOIN leasepro lp ON l.lealease_id=lp.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code " +
                            "and (lp.probldrom_code = r.probldrom_code or lp.probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEALEASE' AND " +
                 "ct.cadtable_field = 'LEASE_IDENT' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the lease description, or with 'Flere' when more than one invoiced
        /// lease links to the room by room or flat code.
        /// </summary>
        public static DataTable LEALEASE_DESCRIPTION(string probld_code, string probldfloor_code)
        { 
            // Worked case: a room with one invoiced leasepro row shows pre_text, the lease
            // description and post_text. If a second invoiced lease with the same flat code is
            // added, both leases join the room, the count becomes 2, and both rows show 'Flere'. A
            // lease whose status has invoice_flag 0 or NULL is left out of both the join and the
            // count, so it never pushes a room into 'Flere'. Output probld_code and proland_code
            // come from leasepro, and probldfloor_code comes from the room.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "case  when (select count(*) from leasepro inner join lealease on lealease.lealease_id=leasepro.lealease_id " +
                "inner join leastatus on leastatus.lea_status=lealease.lea_status and nvl(invoice_flag,0) <> 0 " +
                "where probld_code = r.probld_code and (probldrom_code = r.probldrom_code or probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 ) > 1 " +
            "then ct.pre_text||'Flere'||ct.post_text else ct.pre_text||l.DESCRIPTION||ct.post_text end " +
            " as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, r.probldfloor_code, " +
            "lp.proland_code " +
            "FROM lealease l " +
            "INNER JOIN leasepro lp ON l.lealease_id=lp.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and (lp.probldrom_code = r.probldrom_code or lp.probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEALEASE' AND " +
                 "ct.cadtable_field = 'DESCRIPTION' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the lease's CONTR_FSUSER_CODE as stored, or 'Flere' for rooms with
        /// several invoiced leases.
        /// </summary>
        public static DataTable LEALEASE_CONTR_FSUSER_CODE(string probld_code, string probldfloor_code)
        { 
            // The contract user code is shown raw. No user table is joined, so the stored code is
            // the whole label content. The output mixes sources: building and proland come from
            // leasepro, the floor from the room, and the outer filter tests that combination. The
            // join already makes the two building codes equal, so the mix changes nothing for the
            // building test.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "case  when (select count(*) from leasepro inner join lealease on lealease.lealease_id=leasepro.lealease_id " +
                "inner join leastatus on leastatus.lea_status=lealease.lea_status and nvl(invoice_flag,0) <> 0 " +
                "where probld_code = r.probld_code and (probldrom_code = r.probldrom_code or probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 ) > 1 " +
            "then ct.pre_text||'Flere'||ct.post_text else ct.pre_text||l.CONTR_FSUSER_CODE||ct.post_text end " +
            " as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, r.probldfloor_code," +
            " lp.proland_code " +
            "FROM lealease l " +
            "INNER JOIN leasepro lp ON l.lealease_id=lp.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and (lp.probldrom_code = r.probldrom_code or lp.probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEALEASE' AND " +
                 "ct.cadtable_field = 'CONTR_FSUSER_CODE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with LEA_TYPE as stored, or 'Flere' when several invoiced leases apply.
        /// </summary>
        public static DataTable LEALEASE_LEA_TYPE(string probld_code, string probldfloor_code)
        { 
            // Type codes are shown as stored, without a description lookup. The 'Flere' decision
            // counts invoiced leases per room and never looks at the lease values. So two invoiced
            // leases of the same type still show 'Flere' instead of that shared type, and each of
            // the two rows carries the same 'Flere' text.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "case  when (select count(*) from leasepro inner join lealease on lealease.lealease_id=leasepro.lealease_id " +
                "inner join leastatus on leastatus.lea_status=lealease.lea_status and nvl(invoice_flag,0) <> 0 " +
                "where probld_code = r.probld_code and (probldrom_code = r.probldrom_code or probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 ) > 1 " +
            "then ct.pre_text||'Flere'||ct.post_text else ct.pre_text||l.LEA_TYPE||ct.post_text end " +
            " as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, r.probldfloor_code," +
            " lp.proland_code " +
            "FROM lealease l " +
            "INNER JOIN leasepro lp ON l.lealease_id=lp.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and (lp.probldrom_code = r.probldrom_code or lp.probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEALEASE' AND " +
                 "ct.cadtable_field = 'LEA_TYPE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the lease's LEA_STATUS code. Only statuses whose
        /// leastatus.invoice_flag is non-zero can appear, because of the join.
        /// </summary>
        public static DataTable LEALEASE_LEA_STATUS(string probld_code, string probldfloor_code)
        { 
            // The join on leastatus requires a non-zero invoice_flag, so only invoicing statuses
            // can reach line_txt. A lease moved to a status without that flag loses its row
            // completely instead of showing the new status code. The code is the raw lea_status
            // value; no description column from leastatus is read, even though that table is
            // already joined.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "case  when (select count(*) from leasepro inner join lealease on lealease.lealease_id=leasepro.lealease_id " +
                "inner join leastatus on leastatus.lea_status=lealease.lea_status and nvl(invoice_flag,0) <> 0 " +
                "where probld_code = r.probld_code and (probldrom_code = r.probldrom_code or probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 ) > 1 " +
            "then ct.pre_text||'Flere'||ct.post_text else ct.pre_text||l.LEA_STATUS||ct.post_text end " +
            " as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, r.probldfloor_code," +
            " lp.proland_code " +
            "FROM lealease l " +
            "INNER JOIN leasepro lp ON l.lealease_id=lp.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and (lp.probldrom_code = r.probldrom_code or lp.probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEALEASE' AND " +
                 "ct.cadtable_field = 'LEA_STATUS' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the name of the economic representative flagged for payment on the
        /// invoiced lease. Only leaserep rows whose pay_flag is non-zero take part; a NULL flag
        /// counts as zero through nvl.
        /// </summary>
        public static DataTable LEALEASE_ECOREP_PAY(string probld_code, string probldfloor_code)
        { 
            // The counting subquery here also joins leaserep rows with pay_flag set, so it counts
            // lease-to-representative pairs rather than leases. One lease with two pay-flagged
            // representatives gives a count of 2, and the room shows 'Flere'. A lease with no such
            // representative drops out of both the count and the main join.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "case  when (select count(*) from leasepro inner join lealease on lealease.lealease_id=leasepro.lealease_id " +
                "inner join leaserep on lealease.lealease_id = leaserep.lealease_id and nvl(leaserep.pay_flag,0) <> 0 " +
                "inner join leastatus on leastatus.lea_status=lealease.lea_status and nvl(invoice_flag,0) <> 0 " +
                "where probld_code = r.probld_code and (probldrom_code = r.probldrom_code or probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 ) > 1 " +
            "then ct.pre_text||'Flere'||ct.post_text else ct.pre_text||e.NAME||ct.post_text end " +
            " as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, r.probldfloor_code, " +
            "lp.proland_code " +
            "FROM lealease l " +
            "INNER JOIN leasepro lp ON l.lealease_id=lp.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and (lp.probldrom_code = r.probldrom_code or lp.probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 " +

            "INNER JOIN leaserep lr ON l.lealease_id = lr.lealease_id AND nvl(lr.pay_flag,0) <> 0 " +
            "INNER JOIN ecorep e ON lr.ecorep_id = e.ecorep_id " +


            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEALEASE' AND " +
                 "ct.cadtable_field = 'ECOREP_PAY' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Same shape as LEALEASE_ECOREP_PAY, but keyed on leaserep.contract_flag instead of
        /// pay_flag. Counting therefore runs over contract-flagged representatives: one lease with
        /// two of them already shows 'Flere'.
        /// </summary>
        public static DataTable LEALEASE_ECOREP_CONTRACT(string probld_code, string probldfloor_code)
        { 
            // The main join and the count both use contract_flag, so the rows and the 'Flere'
            // decision agree. Example: lease A with one contract-flagged representative and lease
            // B with none on the same room give a count of 1 and a single row showing A's
            // representative name. B adds no row and is not counted. A representative flagged for
            // both pay and contract appears both here and in LEALEASE_ECOREP_PAY.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "case  when (select count(*) from leasepro inner join lealease on lealease.lealease_id=leasepro.lealease_id " +
                "inner join leaserep on lealease.lealease_id = leaserep.lealease_id and nvl(leaserep.contract_flag,0) <> 0 " +
                "inner join leastatus on leastatus.lea_status=lealease.lea_status and nvl(invoice_flag,0) <> 0 " +
                "where probld_code = r.probld_code and (probldrom_code = r.probldrom_code or probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 ) > 1 " +
            "then ct.pre_text||'Flere'||ct.post_text else ct.pre_text||e.NAME||ct.post_text end " +
            " as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, r.probldfloor_code, " +
            "lp.proland_code " +
            "FROM lealease l " +
            "INNER JOIN leasepro lp ON l.lealease_id=lp.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and (lp.probldrom_code = r.probldrom_code or lp.probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 " +

            "INNER JOIN leaserep lr ON l.lealease_id = lr.lealease_id AND nvl(lr.contract_flag,0) <> 0 " +
            "INNER JOIN ecorep e ON lr.ecorep_id = e.ecorep_id " +

            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEALEASE' AND " +
                 "ct.cadtable_field = 'ECOREP_CONTRACT' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the lease start date as day.month.four-digit year with zero padding,
        /// or 'Flere' when several invoiced leases apply.
        /// </summary>
        public static DataTable LEALEASE_RENT_START_DATE(string probld_code, string probldfloor_code)
        { 
            // The 'dd.mm.yyyy' format fixes the text whatever the session's date settings are. Day
            // 5 of month 3 becomes 05.03 followed by the four-digit year, and any time of day is
            // dropped. A NULL start date leaves only prefix and suffix. The count and joins are
            // the same as in the other LEALEASE methods, so the same rooms get 'Flere' here as in
            // those methods.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "case  when (select count(*) from leasepro inner join lealease on lealease.lealease_id=leasepro.lealease_id " +
                "inner join leastatus on leastatus.lea_status=lealease.lea_status and nvl(invoice_flag,0) <> 0 " +
                "where probld_code = r.probld_code and (probldrom_code = r.probldrom_code or probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 ) > 1 " +
            "then ct.pre_text||'Flere'||ct.post_text else ct.pre_text||to_char(l.RENT_START_DATE,'dd.mm.yyyy')||ct.post_text end " +
            " as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, r.probldfloor_code, lp.proland_code " +
            "FROM lealease l " +
            "INNER JOIN leasepro lp ON l.lealease_id=lp.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and (lp.probldrom_code = r.probldrom_code or lp.probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +

            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEALEASE' AND " +
                 "ct.cadtable_field = 'RENT_START_DATE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the lease end date in the same dd.mm.yyyy form; an open-ended lease
        /// with a NULL end date shows just prefix and suffix.
        /// </summary>
        public static DataTable LEALEASE_RENT_END_DATE(string probld_code, string probldfloor_code)
        { 
            // The count that decides 'Flere' has no date condition, so a lease whose end date has
            // already passed still counts as long as its status is invoicing. This method and
            // LEALEASE_RENT_START_DATE share the same count and joins, so a room shows 'Flere' in
            // both or in neither. The two methods differ only in the date column passed to to_char
            // and in the cadtext field name.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "case  when (select count(*) from leasepro inner join lealease on lealease.lealease_id=leasepro.lealease_id " +
                "inner join leastatus on leastatus.lea_status=lealease.lea_status and nvl(invoice_flag,0) <> 0 " +
                "where probld_code = r.probld_code and (probldrom_code = r.probldrom_code or probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 ) > 1 " +
            "then ct.pre_text||'Flere'||ct.post_text else ct.pre_text||to_char(l.RENT_END_DATE,'dd.mm.yyyy')||ct.post_text end " +
            " as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, r.probldfloor_code, lp.proland_code " +
            "FROM lealease l " +
            "INNER JOIN leasepro lp ON l.lealease_id=lp.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and (lp.probldrom_code = r.probldrom_code or lp.probldflat_code = r.probldflat_code) and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEALEASE' AND " +
                 "ct.cadtable_field = 'RENT_END_DATE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the leasepro DATE_FROM. Leases here link only by probldrom_code, not
        /// by flat, and there is no 'Flere' collapse, so a room with two invoiced leases gets two
        /// rows on the same handle.
        /// </summary>
        public static DataTable LEASEPRO_DATE_FROM(string probld_code, string probldfloor_code)
        { 
            // The floor filter applies to leasepro's own probldfloor_code, not the room's, so the
            // two must agree for a row to appear on the requested floor.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||to_char(lp.DATE_FROM,'dd.mm.yyyy')||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, lp.probldfloor_code, " +
            "lp.proland_code " +
            "FROM leasepro lp " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and lp.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN lealease l on lp.lealease_id = l.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEASEPRO' AND " +
                 "ct.cadtable_field = 'DATE_FROM' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with leasepro DATE_TO in dd.mm.yyyy form, one row per invoiced lease linked
        /// to the room by room code.
        /// </summary>
        public static DataTable LEASEPRO_DATE_TO(string probld_code, string probldfloor_code)
        { 
            // This has the same join shape as LEASEPRO_DATE_FROM: leasepro drives, the room must
            // match on building and room code and not be deleted, and the lease must have an
            // invoicing status. There is no 'Flere' step, so a room with one lease whose DATE_TO
            // is NULL and one with a date gets two rows. One shows just prefix and suffix and the
            // other shows the dd.mm.yyyy date.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||to_char(lp.DATE_TO,'dd.mm.yyyy')||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, lp.probldfloor_code, " +
            "lp.proland_code " +
            "FROM leasepro lp " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and lp.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN lealease l on lp.lealease_id = l.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEASEPRO' AND " +
                 "ct.cadtable_field = 'DATE_TO' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the leased AREA rounded to two decimals: 25.004 shows as 25.
        /// </summary>
        public static DataTable LEASEPRO_AREA(string probld_code, string probldfloor_code)
        { 
            // ROUND(lp.AREA,2) turns 25.004 into 25, and the default conversion then drops the
            // decimals entirely, while 25.5 stays 25.5. Labels on one floor can therefore show
            // different numbers of decimals. The value is the leased area on the leasepro row,
            // read independently of the room's own NTA that PROBLDROM_NTA shows, so the two labels
            // need not agree.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||ROUND(lp.AREA,2)||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, lp.probldfloor_code, " +
            "lp.proland_code " +
            "FROM leasepro lp " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and lp.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN lealease l on lp.lealease_id = l.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEASEPRO' AND " +
                 "ct.cadtable_field = 'AREA' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with COST_SQ as stored; no rounding, so the full stored precision appears.
        /// </summary>
        public static DataTable LEASEPRO_COST_SQ(string probld_code, string probldfloor_code)
        { 
            // COST_SQ is appended unrounded, so a stored 1234.5678 shows all four decimals. No
            // currency sign or thousands separator is added, so 12500 prints as 12500. Output
            // building and floor come from leasepro, as in every LEASEPRO method, so the outer
            // filter tests leasepro's location codes rather than the room's.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||lp.COST_SQ||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, lp.probldfloor_code, " +
            "lp.proland_code " +
            "FROM leasepro lp " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and lp.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN lealease l on lp.lealease_id = l.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEASEPRO' AND " +
                 "ct.cadtable_field = 'COST_SQ' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with COST_MONTH as stored, one row per invoiced leasepro row on the room.
        /// </summary>
        public static DataTable LEASEPRO_COST_MONTH(string probld_code, string probldfloor_code)
        { 
            // Each invoiced leasepro row gives its own row, so a room covered by two of them shows
            // two monthly amounts on one handle rather than a total. Nothing in the query adds
            // amounts together. A NULL COST_MONTH still gives a row whose label is only prefix and
            // suffix, because nothing in the WHERE clause tests the column.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||lp.COST_MONTH||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, lp.probldfloor_code, " +
            "lp.proland_code " +
            "FROM leasepro lp " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and lp.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN lealease l on lp.lealease_id = l.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEASEPRO' AND " +
                 "ct.cadtable_field = 'COST_MONTH' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with COST_YEAR as stored, one row per invoiced leasepro row on the room.
        /// </summary>
        public static DataTable LEASEPRO_COST_YEAR(string probld_code, string probldfloor_code)
        { 
            // This reads COST_YEAR directly and does not derive it from COST_MONTH. The two labels
            // show whatever each column holds, even if the yearly figure is not twelve times the
            // monthly one. Values are unrounded, and the default conversion drops the leading zero
            // below one, so 0.5 prints as .5.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||lp.COST_YEAR||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, lp.probldfloor_code, " +
            "lp.proland_code " +
            "FROM leasepro lp " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and lp.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN lealease l on lp.lealease_id = l.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEASEPRO' AND " +
                 "ct.cadtable_field = 'COST_YEAR' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with COMMON_PCT as stored; no percent sign is added unless the user's
        /// pre_text or post_text supplies one.
        /// </summary>
        public static DataTable LEASEPRO_COMMON_PCT(string probld_code, string probldfloor_code)
        { 
            // Example: COMMON_PCT 12.5 with pre_text 'Common: ' and post_text ' %' gives 'Common:
            // 12.5 %'. The number is shown exactly as stored, and nothing checks whether it is a
            // fraction or a whole percentage, so 0.125 would print as .125. One row comes back per
            // invoiced leasepro row on the room.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||lp.COMMON_PCT||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, lp.probldfloor_code, " +
            "lp.proland_code " +
            "FROM leasepro lp " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and lp.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN lealease l on lp.lealease_id = l.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEASEPRO' AND " +
                 "ct.cadtable_field = 'COMMON_PCT' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with SHARE_PCT as stored; any percent sign has to come from the user's
        /// prefix or suffix.
        /// </summary>
        public static DataTable LEASEPRO_SHARE_PCT(string probld_code, string probldfloor_code)
        { 
            // This shares its joins and filter with the other LEASEPRO methods. leasepro drives
            // the rows, the lease must have an invoicing status, and the room is matched on room
            // code only. A leasepro row whose probldrom_code is NULL never matches a room, so
            // flat-wide rows without a room code never appear here. An unrounded 33.3333 keeps all
            // its decimals.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||lp.SHARE_PCT||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, lp.probld_code, lp.probldfloor_code, " +
            "lp.proland_code " +
            "FROM leasepro lp " +
            "INNER JOIN probldrom r ON lp.probld_code = r.probld_code and lp.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN lealease l on lp.lealease_id = l.lealease_id " +
            "INNER JOIN leastatus s ON l.lea_status = s.lea_status  AND nvl(s.invoice_flag,0) <> 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'LEASEPRO' AND " +
                 "ct.cadtable_field = 'SHARE_PCT' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the id of each work order placed on them; several orders on one room
        /// give several rows on the same handle. Order status is not filtered.
        /// </summary>
        public static DataTable MWORDER_MWORDER_ID(string probld_code, string probldfloor_code)
        { 
            // A work order must name both the building and the room of a non-deleted probldrom
            // row, so an order with a NULL probldrom_code finds no room and gives no row. Output
            // building and floor come from the room, so the outer filter uses the room's location,
            // while proland_code comes from the order. Each order becomes its own row on the
            // room's handle.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||wo.MWORDER_ID||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "wo.proland_code " +
            "FROM mworder wo " +
            "INNER JOIN probldrom r ON wo.probld_code = r.probld_code and wo.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWORDER' AND " +
                 "ct.cadtable_field = 'MWORDER_ID' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with work order descriptions, one row per mworder row on the room.
        /// </summary>
        public static DataTable MWORDER_DESCRIPTION(string probld_code, string probldfloor_code)
        { 
            // Each order's description is a separate row. With no ORDER BY, the order in which
            // several descriptions on one room come back is not fixed. The sorting column holds
            // the same ct.sort_order for all of them, so it cannot separate them.
            // MWREQ_DESCRIPTION reads a column of the same name on mworder's request counterpart,
            // switched on by a different cadtable_name.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||wo.DESCRIPTION||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "wo.proland_code " +
            "FROM mworder wo " +
            "INNER JOIN probldrom r ON wo.probld_code = r.probld_code and wo.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWORDER' AND " +
                 "ct.cadtable_field = 'DESCRIPTION' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the raw MWORDER_STATUS code of each work order on the room.
        /// </summary>
        public static DataTable MWORDER_MWORDER_STATUS(string probld_code, string probldfloor_code)
        { 
            // The status code is shown raw, with no lookup of a status description. No status
            // value is excluded anywhere in the query, so open and closed orders alike appear, and
            // a room gets one row for every order ever linked to it whose room is still undeleted.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||wo.MWORDER_STATUS||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "wo.proland_code " +
            "FROM mworder wo " +
            "INNER JOIN probldrom r ON wo.probld_code = r.probld_code and wo.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWORDER' AND " +
                 "ct.cadtable_field = 'MWORDER_STATUS' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// The date is concatenated without to_char, so its text follows the session's
        /// NLS_DATE_FORMAT rather than the fixed dd.mm.yyyy used for lease dates.
        /// </summary>
        public static DataTable MWORDER_ORDER_START_DATE(string probld_code, string probldfloor_code)
        { 
            // A time of day appears only if the session date format includes one. Under Oracle's
            // default DD-MON-RR the month abbreviation follows the session language, so the same
            // order can read differently from one client to another. A NULL start date gives
            // prefix and suffix only, and the order keeps its row.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||wo.ORDER_START_DATE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "wo.proland_code " +
            "FROM mworder wo " +
            "INNER JOIN probldrom r ON wo.probld_code = r.probld_code and wo.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWORDER' AND " +
                 "ct.cadtable_field = 'ORDER_START_DATE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Like ORDER_START_DATE, the completion date has no explicit format and renders with the
        /// session's date format; open orders with NULL show only prefix and suffix.
        /// </summary>
        public static DataTable MWORDER_ORDER_COMPLETE_DATE(string probld_code, string probldfloor_code)
        { 
            // This uses the same joins as the other MWORDER methods, so a room with one completed
            // and one open order gets two rows. One shows the session-formatted date and the other
            // shows prefix and suffix only. Nothing filters orders by completion, and no ORDER BY
            // decides which of the two comes first.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||wo.ORDER_COMPLETE_DATE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "wo.proland_code " +
            "FROM mworder wo " +
            "INNER JOIN probldrom r ON wo.probld_code = r.probld_code and wo.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWORDER' AND " +
                 "ct.cadtable_field = 'ORDER_COMPLETE_DATE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the MWORKSHOP_CODE of each work order on them, as stored.
        /// </summary>
        public static DataTable MWORDER_MWORKSHOP_CODE(string probld_code, string probldfloor_code)
        { 
            // Workshop codes are shown raw, with no workshop name looked up.
            // CCROMSERVICE_MWORKSHOP_CODE reads a column of the same name on ccromservice. The two
            // are separate cadtext settings, 'MWORDER' versus 'CCROMSERVICE', so they can be
            // turned on independently, and both can place labels on the same room.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||wo.MWORKSHOP_CODE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "wo.proland_code " +
            "FROM mworder wo " +
            "INNER JOIN probldrom r ON wo.probld_code = r.probld_code and wo.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWORDER' AND " +
                 "ct.cadtable_field = 'MWORKSHOP_CODE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with MWOPRIO_CODE as stored, one row per work order.
        /// </summary>
        public static DataTable MWORDER_MWOPRIO_CODE(string probld_code, string probldfloor_code)
        { 
            // Priority codes are shown as stored. A room with orders of priority 1 and 3 gets two
            // rows, one per order, with no ranking or de-duplication. Two orders with the same
            // priority give two identical label texts on the same handle.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||wo.MWOPRIO_CODE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "wo.proland_code " +
            "FROM mworder wo " +
            "INNER JOIN probldrom r ON wo.probld_code = r.probld_code and wo.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWORDER' AND " +
                 "ct.cadtable_field = 'MWOPRIO_CODE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Despite the field name, the label text is the vendor's VENDOR_NAME. The vendor is
        /// matched on both mvendor_code and ecocompany_code, so orders without a matching vendor in
        /// the same company produce no row.
        /// </summary>
        public static DataTable MWORDER_VENDOR_CODE(string probld_code, string probldfloor_code)
        { 
            // Both vendor columns take part in an equality join, so an order whose mvendor_code or
            // ecocompany_code is NULL never matches, even where a vendor row with a NULL company
            // exists. The cadtext field name stays 'VENDOR_CODE', so that is the setting a user
            // must turn on to see vendor names, and field_desc comes from the cadtablefield row
            // for that name.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||v.VENDOR_NAME||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "wo.proland_code " +
            "FROM mworder wo " +
            "INNER JOIN probldrom r ON wo.probld_code = r.probld_code and wo.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN mvendor v ON wo.mvendor_code = v.mvendor_code AND wo.ecocompany_code = v.ecocompany_code " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWORDER' AND " +
                 "ct.cadtable_field = 'VENDOR_CODE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the id of each mwreq request linked by building and room. Building and
        /// floor for the filter come from the request row, not the room.
        /// </summary>
        public static DataTable MWREQ_MWREQ_ID(string probld_code, string probldfloor_code)
        { 
            // The floor filter uses mwreq.probldfloor_code, so a request stored with a floor code
            // different from its room's floor appears under the request's floor.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||q.MWREQ_ID||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, q.probld_code, q.probldfloor_code, " +
            "q.proland_code " +
            "FROM mwreq q " +
            "INNER JOIN probldrom r ON q.probld_code = r.probld_code and q.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWREQ' AND " +
                 "ct.cadtable_field = 'MWREQ_ID' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with MWREQ_STATUS as stored, one row per request on the room.
        /// </summary>
        public static DataTable MWREQ_MWREQ_STATUS(string probld_code, string probldfloor_code)
        { 
            // Unlike the MWORDER methods, the MWREQ methods take building, floor and proland from
            // the request row. The room join only decides whether the request gets a drawable
            // handle. A request whose room is marked deleted disappears from the result, whatever
            // its own status, and every status value is shown raw.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||q.MWREQ_STATUS||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, q.probld_code, q.probldfloor_code, " +
            "q.proland_code " +
            "FROM mwreq q " +
            "INNER JOIN probldrom r ON q.probld_code = r.probld_code and q.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWREQ' AND " +
                 "ct.cadtable_field = 'MWREQ_STATUS' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with MWREQ_TYPE as stored, one row per request on the room.
        /// </summary>
        public static DataTable MWREQ_MWREQ_TYPE(string probld_code, string probldfloor_code)
        { 
            // Request types are shown raw. With no status or date filter, every request of every
            // type on the room is listed, so three requests of the same type give three identical
            // texts on one handle, in no fixed order.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||q.MWREQ_TYPE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, q.probld_code, q.probldfloor_code, " +
            "q.proland_code " +
            "FROM mwreq q " +
            "INNER JOIN probldrom r ON q.probld_code = r.probld_code and q.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWREQ' AND " +
                 "ct.cadtable_field = 'MWREQ_TYPE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with request descriptions, one row per mwreq row linked to the room.
        /// </summary>
        public static DataTable MWREQ_DESCRIPTION(string probld_code, string probldfloor_code)
        { 
            // The label goes on the room's handle, because requests have no handle of their own in
            // this query. MWORDER_DESCRIPTION reads a column with the same name from mworder; the
            // two are switched on separately through their cadtable_name values, 'MWREQ' and
            // 'MWORDER'. Building and floor for the filter come from the request.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||q.DESCRIPTION||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, q.probld_code, q.probldfloor_code, " +
            "q.proland_code " +
            "FROM mwreq q " +
            "INNER JOIN probldrom r ON q.probld_code = r.probld_code and q.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWREQ' AND " +
                 "ct.cadtable_field = 'DESCRIPTION' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the request NOTES text as stored, with no truncation in the query.
        /// </summary>
        public static DataTable MWREQ_NOTES(string probld_code, string probldfloor_code)
        { 
            // Line breaks stored inside NOTES pass straight into line_txt; the query does not
            // remove or replace them. A request without notes keeps its row, with prefix and
            // suffix only, because || treats the NULL as empty and nothing in the WHERE clause
            // tests the column.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||q.NOTES||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, q.probld_code, q.probldfloor_code, " +
            "q.proland_code " +
            "FROM mwreq q " +
            "INNER JOIN probldrom r ON q.probld_code = r.probld_code and q.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWREQ' AND " +
                 "ct.cadtable_field = 'NOTES' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// REQUEST_CREATED_DATE is concatenated without to_char, so its text follows the session's
        /// NLS date format.
        /// </summary>
        public static DataTable MWREQ_REQUEST_CREATED_DATE(string probld_code, string probldfloor_code)
        { 
            // No format is given, so two sessions with different date settings can render the same
            // request differently, for example with or without a time of day. The rest matches
            // MWREQ_MWREQ_ID: the request drives the rows, its room must exist undeleted with a
            // handle, and the location comes from the request row.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||q.REQUEST_CREATED_DATE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, q.probld_code, q.probldfloor_code, " +
            "q.proland_code " +
            "FROM mwreq q " +
            "INNER JOIN probldrom r ON q.probld_code = r.probld_code and q.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWREQ' AND " +
                 "ct.cadtable_field = 'REQUEST_CREATED_DATE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with REQUEST_BY as stored on each request.
        /// </summary>
        public static DataTable MWREQ_REQUEST_BY(string probld_code, string probldfloor_code)
        { 
            // The requester value is text stored on the request. No user or employee table is
            // joined, so it shows exactly as entered. Each request is its own row, so a room with
            // two requests from the same person shows that name twice on one handle.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||q.REQUEST_BY||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, q.probld_code, q.probldfloor_code, " +
            "q.proland_code " +
            "FROM mwreq q " +
            "INNER JOIN probldrom r ON q.probld_code = r.probld_code and q.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWREQ' AND " +
                 "ct.cadtable_field = 'REQUEST_BY' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with REQUEST_PHONE as stored on each request.
        /// </summary>
        public static DataTable MWREQ_REQUEST_PHONE(string probld_code, string probldfloor_code)
        { 
            // The phone value is concatenated as stored, so its spacing and any prefix are kept
            // exactly. A request with no phone number gives a label of just prefix and suffix
            // rather than being left out, since nothing in the WHERE clause tests REQUEST_PHONE.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||q.REQUEST_PHONE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, q.probld_code, q.probldfloor_code, " +
            "q.proland_code " +
            "FROM mwreq q " +
            "INNER JOIN probldrom r ON q.probld_code = r.probld_code and q.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWREQ' AND " +
                 "ct.cadtable_field = 'REQUEST_PHONE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with FSUSER_CODE_CREAT, the user code stored on the request.
        /// </summary>
        public static DataTable MWREQ_FSUSER_CODE_CREAT(string probld_code, string probldfloor_code)
        { 
            // The creating user's code is shown raw, not a name. It has nothing to do with the
            // session user that selects cadparuser and cadtext: those decide whether and how
            // labels appear, while this column is only label content. Requests created by any user
            // are listed.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||q.FSUSER_CODE_CREAT||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, q.probld_code, q.probldfloor_code, " +
            "q.proland_code " +
            "FROM mwreq q " +
            "INNER JOIN probldrom r ON q.probld_code = r.probld_code and q.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWREQ' AND " +
                 "ct.cadtable_field = 'FSUSER_CODE_CREAT' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with FSUSER_CODE_RESP as stored on the request.
        /// </summary>
        public static DataTable MWREQ_FSUSER_CODE_RESP(string probld_code, string probldfloor_code)
        { 
            // A request with no responsible user still gets a row. || treats the NULL code as
            // empty, so an unassigned request shows only prefix and suffix instead of being
            // filtered out. Example: pre_text 'Resp: ' and code 'ABC' give 'Resp: ABC'.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||q.FSUSER_CODE_RESP||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, q.probld_code, q.probldfloor_code, " +
            "q.proland_code " +
            "FROM mwreq q " +
            "INNER JOIN probldrom r ON q.probld_code = r.probld_code and q.probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'MWREQ' AND " +
                 "ct.cadtable_field = 'FSUSER_CODE_RESP' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the objinf id of each key linked to them. The path is keyinfo to
        /// objinf to keyrom to probldrom, so a key whose object sits in keyrom for three rooms
        /// labels all three.
        /// </summary>
        public static DataTable KEYINFO_OBJINF_ID(string probld_code, string probldfloor_code)
        { 
            // The handle is the room's, not the key object's, so the label is drawn on the room
            // outline.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||k.OBJINF_ID||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyinfo k " +
            "INNER JOIN objinf o ON k.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYINFO' AND " +
                 "ct.cadtable_field = 'OBJINF_ID' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the key object's OBJ_TAG through keyrom; one row per key per room.
        /// </summary>
        public static DataTable KEYINFO_OBJ_TAG(string probld_code, string probldfloor_code)
        { 
            // Unlike OBJINF_OBJ_TAG, this places the text on each room linked through keyrom, and
            // building and floor come from the room. A key object stored on one floor but linked
            // to a room on another is therefore labelled on the room's floor. KEYINFO_OBJ_TAG2
            // reads the same cadtext pair 'KEYINFO'/'OBJ_TAG', so turning that pair on enables
            // both methods.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.OBJ_TAG||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyinfo k " +
            "INNER JOIN objinf o ON k.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYINFO' AND " +
                 "ct.cadtable_field = 'OBJ_TAG' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the key object's DESCRIPTION from objinf, not a keyinfo column.
        /// </summary>
        public static DataTable KEYINFO_DESCRIPTION(string probld_code, string probldfloor_code)
        { 
            // keyinfo joins objinf and objinf joins keyrom, so a keyinfo row without an objinf
            // row, or an objinf row without keyrom rows, yields nothing. If several keyinfo rows
            // share one objinf_id, each of them is multiplied by the keyrom rows, so one room can
            // show the same description more than once.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.DESCRIPTION||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyinfo k " +
            "INNER JOIN objinf o ON k.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYINFO' AND " +
                 "ct.cadtable_field = 'DESCRIPTION' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the key object's OBJCOUNT from objinf, one row per key linked through
        /// keyrom.
        /// </summary>
        public static DataTable KEYINFO_OBJCOUNT(string probld_code, string probldfloor_code)
        { 
            // The number is the stored objinf column, not a count of keys worked out by the query.
            // A key object with OBJCOUNT 5 linked through keyrom to two rooms shows 5 on both
            // rooms. A NULL count leaves prefix and suffix only.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.OBJCOUNT||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyinfo k " +
            "INNER JOIN objinf o ON k.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYINFO' AND " +
                 "ct.cadtable_field = 'OBJCOUNT' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with keyinfo.KEY_DESC for each key linked to the room.
        /// </summary>
        public static DataTable KEYINFO_KEY_DESC(string probld_code, string probldfloor_code)
        { 
            // KEY_DESC comes from keyinfo itself, not from objinf, so two keyinfo rows pointing at
            // one objinf show their own texts on every room that object reaches through keyrom. No
            // keyinfo deletion test is applied here; KEYINFO_DELETE_FLAG is the method that turns
            // that flag into text.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||k.KEY_DESC||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyinfo k " +
            "INNER JOIN objinf o ON k.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYINFO' AND " +
                 "ct.cadtable_field = 'KEY_DESC' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with keyinfo.KEYLOCKER as stored.
        /// </summary>
        public static DataTable KEYINFO_KEYLOCKER(string probld_code, string probldfloor_code)
        { 
            // The locker value is shown raw for each key linked to the room. A key with no locker
            // recorded still produces a row, with prefix and suffix only, because the NULL does
            // not remove the row and nothing in the WHERE clause tests KEYLOCKER.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||k.KEYLOCKER||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyinfo k " +
            "INNER JOIN objinf o ON k.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYINFO' AND " +
                 "ct.cadtable_field = 'KEYLOCKER' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with keyinfo.KEYLOCKER_DRAW as stored.
        /// </summary>
        public static DataTable KEYINFO_KEYLOCKER_DRAW(string probld_code, string probldfloor_code)
        { 
            // This has the same join path as KEYINFO_KEYLOCKER with KEYLOCKER_DRAW appended. With
            // pre_text 'Drawer ' and a value of 4, the label reads 'Drawer 4'. When both locker
            // settings are on, each key gives one row from each method on the same room handle,
            // told apart only by field_desc and sorting.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||k.KEYLOCKER_DRAW||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyinfo k " +
            "INNER JOIN objinf o ON k.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYINFO' AND " +
                 "ct.cadtable_field = 'KEYLOCKER_DRAW' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with keyinfo.LOCKER_POS as stored.
        /// </summary>
        public static DataTable KEYINFO_LOCKER_POS(string probld_code, string probldfloor_code)
        { 
            // Position within the locker is shown as stored. The probldrom join leaves out keys on
            // rooms marked deleted, while keys whose own DELETE_FLAG is set are still listed,
            // since no keyinfo column takes part in any condition.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||k.LOCKER_POS||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyinfo k " +
            "INNER JOIN objinf o ON k.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYINFO' AND " +
                 "ct.cadtable_field = 'LOCKER_POS' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Shows 'Aktiv' when the key's DELETE_FLAG is 0 or NULL and 'Deaktivert' for any other
        /// value. Deactivated keys are still listed, because only the room's delete_flag filters
        /// rows.
        /// </summary>
        public static DataTable KEYINFO_DELETE_FLAG(string probld_code, string probldfloor_code)
        { 
            // nvl turns a NULL flag into 0 before decode, so a key that never had the flag set
            // counts as 'Aktiv'.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||decode (NVL(k.DELETE_FLAG,0), 0, 'Aktiv', 'Deaktivert')||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyinfo k " +
            "INNER JOIN objinf o ON k.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYINFO' AND " +
                 "ct.cadtable_field = 'DELETE_FLAG' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with keyinfo.KEYNUMBER for each key linked through keyrom.
        /// </summary>
        public static DataTable KEYINFO_KEYNUMBER(string probld_code, string probldfloor_code)
        { 
            // Every keyinfo row linked to the room gives a row, and there is no DISTINCT, so
            // several keys sharing one number on the same room repeat that number. A numeric
            // KEYNUMBER goes through the default conversion and gets no padding zeros.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||k.KEYNUMBER||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyinfo k " +
            "INNER JOIN objinf o ON k.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYINFO' AND " +
                 "ct.cadtable_field = 'KEYNUMBER' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels the key's own objinf handle with its OBJ_TAG, reaching a land record through
        /// objrel from the key object (objinf_id_1) to a related object (objinf_id_2) and that
        /// object's proland. probld_code and probldfloor_code come from the key's own objinf row.
        /// </summary>
        public static DataTable KEYINFO_OBJ_TAG2(string probld_code, string probldfloor_code)
        { 
            // One row per objrel link that reaches a proland, so a key object related to two land
            // objects yields two rows on the same handle.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT o.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||o.OBJ_TAG||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, o.probld_code, " +
            "o.probldfloor_code, l.proland_code " +
            "FROM keyinfo k " +
            "INNER JOIN objinf o ON k.objinf_id = o.objinf_id " +
            "INNER JOIN objrel obr ON obr.objinf_id_1 = o.objinf_id " +
            "INNER JOIN objinf obj ON obr.objinf_id_2 = obj.objinf_id " +
            "INNER JOIN proland l ON obj.proland_code = l.proland_code " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYINFO' AND " +
                 "ct.cadtable_field = 'OBJ_TAG' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND o.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the name of each economic representative in keyecorep for a key linked
        /// to the room. Every keyecorep row counts, whatever its checkin state.
        /// </summary>
        public static DataTable KEYECOREP_ECOREP_ID(string probld_code, string probldfloor_code)
        { 
            // Despite the field name, the label is ecorep.name, looked up through the keyecorep
            // row's ecorep_id. The object is reached straight from keyecorep.objinf_id; keyinfo is
            // not joined, so a keyecorep row counts even if no keyinfo row exists for that object.
            // Each keyecorep row is multiplied by the rooms its object reaches through keyrom.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||e.name||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyecorep ke " +
            "INNER JOIN ecorep e ON ke.ecorep_id = e.ecorep_id " +
            "INNER JOIN objinf o ON ke.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYECOREP' AND " +
                 "ct.cadtable_field = 'ECOREP_ID' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with each key checkout time as DD.MM.YYYY; the time of day is dropped by
        /// the format.
        /// </summary>
        public static DataTable KEYECOREP_CHECKOUT_TIME(string probld_code, string probldfloor_code)
        { 
            // The ecorep join stays even though only a keyecorep column is shown, so a checkout
            // whose ecorep_id has no ecorep row gives no row here. Two checkouts on the same day
            // show identical text, because the format keeps only the date.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||to_char(ke.checkout_time, 'DD.MM.YYYY')||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyecorep ke " +
            "INNER JOIN ecorep e ON ke.ecorep_id = e.ecorep_id " +
            "INNER JOIN objinf o ON ke.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYECOREP' AND " +
                 "ct.cadtable_field = 'CHECKOUT_TIME' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with each keyecorep expiry date as DD.MM.YYYY; a NULL date leaves only
        /// prefix and suffix.
        /// </summary>
        public static DataTable KEYECOREP_EXPIRES_DATE(string probld_code, string probldfloor_code)
        { 
            // Expired and current entries alike are listed; nothing compares any date with the
            // current time. 'DD.MM.YYYY' gives the same text as the lowercase 'dd.mm.yyyy' used
            // for lease dates, because case does not change these numeric date elements.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||to_char(ke.expires_date, 'DD.MM.YYYY')||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyecorep ke " +
            "INNER JOIN ecorep e ON ke.ecorep_id = e.ecorep_id " +
            "INNER JOIN objinf o ON ke.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYECOREP' AND " +
                 "ct.cadtable_field = 'EXPIRES_DATE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the key checkin time as DD.MM.YYYY; keys not yet returned have NULL
        /// here and show only prefix and suffix.
        /// </summary>
        public static DataTable KEYECOREP_CHECKIN_TIME(string probld_code, string probldfloor_code)
        { 
            // Every keyecorep row for the key object gives its own row on each room the object
            // reaches through keyrom. Rows with and without a checkin time are mixed together, and
            // nothing in the query picks the latest entry or leaves out returned keys.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||to_char(ke.checkin_time, 'DD.MM.YYYY')||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM keyecorep ke " +
            "INNER JOIN ecorep e ON ke.ecorep_id = e.ecorep_id " +
            "INNER JOIN objinf o ON ke.objinf_id = o.objinf_id " +
            "INNER JOIN keyrom kr ON kr.objinf_id = o.objinf_id " +
            "INNER JOIN probldrom r ON kr.probld_code = r.probld_code AND kr.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'KEYECOREP' AND " +
                 "ct.cadtable_field = 'CHECKIN_TIME' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the cleaning service's MWORKSHOP_CODE, one row per ccromservice row on
        /// the room.
        /// </summary>
        public static DataTable CCROMSERVICE_MWORKSHOP_CODE(string probld_code, string probldfloor_code)
        { 
            // ccromservice drives the rows and is joined to a non-deleted room on building and
            // room code, so a service row without a room code never matches. Every CCROMSERVICE
            // method returns NULL as proland_code and takes building and floor from the room. A
            // room with two services on one workshop shows that code twice.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||cc.MWORKSHOP_CODE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM ccromservice cc " +
            "INNER JOIN probldrom r ON cc.probld_code = r.probld_code AND cc.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'CCROMSERVICE' AND " +
                 "ct.cadtable_field = 'MWORKSHOP_CODE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with CCQAPROFILE_CODE as stored on each ccromservice row.
        /// </summary>
        public static DataTable CCROMSERVICE_CCQAPROFILE_CODE(string probld_code, string probldfloor_code)
        { 
            // The profile code is shown raw, not looked up in a profile table. A room with two
            // service rows on the same profile shows the same code twice on one handle, because
            // the query has no DISTINCT.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||cc.CCQAPROFILE_CODE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM ccromservice cc " +
            "INNER JOIN probldrom r ON cc.probld_code = r.probld_code AND cc.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'CCROMSERVICE' AND " +
                 "ct.cadtable_field = 'CCQAPROFILE_CODE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// The text comes from the room's own PROBLDROMFC_TYPE. ccromservice only decides which
        /// rooms appear and how often: a room with two service rows gets the same label twice.
        /// </summary>
        public static DataTable CCROMSERVICE_PROBLDROMFC_TYPE(string probld_code, string probldfloor_code)
        { 
            // The value is the room's own, so every row for one room carries identical line_txt,
            // sorting and styling. The only difference between such rows is how many service rows
            // produced them. A room with no ccromservice row gets nothing here, even though
            // PROBLDROMFC_TYPE is stored on probldrom.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||r.PROBLDROMFC_TYPE||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM ccromservice cc " +
            "INNER JOIN probldrom r ON cc.probld_code = r.probld_code AND cc.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'CCROMSERVICE' AND " +
                 "ct.cadtable_field = 'PROBLDROMFC_TYPE' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Cleaning minutes are rounded to one decimal: 12.25 shows as 12.3.
        /// </summary>
        public static DataTable CCROMSERVICE_CLEANING_TIME_MIN(string probld_code, string probldfloor_code)
        { 
            // ROUND to one decimal and then the default conversion: 12.04 shows as 12, and 0.35
            // shows as .4 because the leading zero is dropped. A NULL cleaning time gives prefix
            // and suffix only. Each service row gives its own value.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||ROUND(cc.CLEANING_TIME_MIN,1)||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM ccromservice cc " +
            "INNER JOIN probldrom r ON cc.probld_code = r.probld_code AND cc.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'CCROMSERVICE' AND " +
                 "ct.cadtable_field = 'CLEANING_TIME_MIN' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Average weekly frequency is rounded to one decimal: 2.449 shows as 2.4.
        /// </summary>
        public static DataTable CCROMSERVICE_AVG_WEEK_FREQUENCY(string probld_code, string probldfloor_code)
        { 
            // The stored average is read and only rounded; the query does not compute a frequency
            // itself. 5 stays 5, and 0.25 becomes .3 under NUMBER rounding, which goes half away
            // from zero.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||ROUND(cc.AVG_WEEK_FREQUENCY,1)||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM ccromservice cc " +
            "INNER JOIN probldrom r ON cc.probld_code = r.probld_code AND cc.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'CCROMSERVICE' AND " +
                 "ct.cadtable_field = 'AVG_WEEK_FREQUENCY' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Average weekly cleaning hours are rounded to one decimal: 0.95 shows as 1.
        /// </summary>
        public static DataTable CCROMSERVICE_AVG_WEEK_CLS_TIME_HRS(string probld_code, string probldfloor_code)
        { 
            // The weekly hours column is read as stored, not worked out from CLEANING_TIME_MIN and
            // AVG_WEEK_FREQUENCY, so those three labels disagree whenever the stored values do.
            // 1.25 shows as 1.3, and 0.04 rounds to 0 and prints as 0.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||ROUND(cc.AVG_WEEK_CLS_TIME_HRS,1)||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM ccromservice cc " +
            "INNER JOIN probldrom r ON cc.probld_code = r.probld_code AND cc.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'CCROMSERVICE' AND " +
                 "ct.cadtable_field = 'AVG_WEEK_CLS_TIME_HRS' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Average yearly cleaning hours are rounded to one decimal: 103.04 shows as 103.
        /// </summary>
        public static DataTable CCROMSERVICE_AVG_YEAR_CLS_TIME_HRS(string probld_code, string probldfloor_code)
        { 
            // This uses the same rounding as the weekly figure: 52.25 shows as 52.3. The query
            // does not derive yearly hours from weekly ones, so this label reflects
            // AVG_YEAR_CLS_TIME_HRS alone.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||ROUND(cc.AVG_YEAR_CLS_TIME_HRS,1)||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM ccromservice cc " +
            "INNER JOIN probldrom r ON cc.probld_code = r.probld_code AND cc.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
                 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'CCROMSERVICE' AND " +
                 "ct.cadtable_field = 'AVG_YEAR_CLS_TIME_HRS' INNER JOIN cadtablefield ctf ON " +
                 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the mwotask description for the service's task code. There is no
        /// fallback to the code, so a missing or NULL description leaves only prefix and suffix,
        /// and two mwotask rows for one code raise an Oracle error.
        /// </summary>
        public static DataTable CCROMSERVICE_MWOTASK_CODE(string probld_code, string probldfloor_code)
        { 
            // The scalar subquery runs for every service row and matches on mwotask_code only.
            // PROBLDROM_ASTCLS_CODE falls back to the code through nvl, but this one does not, so
            // a task with a NULL description leaves no identifier in the label at all, only prefix
            // and suffix.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            "SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT', " +
            "ct.pre_text||(select description from mwotask where mwotask_code = cc.MWOTASK_CODE)||ct.post_text as line_txt, ct.sort_order as sorting, " +
            "pu.fs_hatch, pu.fs_bstyle, pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale, " +
            "pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code, r.probldfloor_code, " +
            "null as proland_code " +
            "FROM ccromservice cc " +
            "INNER JOIN probldrom r ON cc.probld_code = r.probld_code AND cc.probldrom_code  = r.probldrom_code and nvl(r.delete_flag,0) = 0 " +
            "INNER JOIN cadparuser pu ON pu.fsuser_code = sys_context('USERENV','SESSION_USER') " +
            "INNER JOIN cadtext ct ON " +
 " pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'CCROMSERVICE' AND " +
 "ct.cadtable_field = 'MWOTASK_CODE' INNER JOIN cadtablefield ctf ON " +
 "ct.cadtable_name = ctf.cadtable_name AND ct.cadtable_field = ctf.cadtable_field " +
            "WHERE ct.show_flag <> 0 AND r.cad_object_handle is not null )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the fsemp_code of each employee placed there through fsemploc; one row
        /// per placement. Placement dates are not filtered.
        /// </summary>
        public static System.Data.DataTable FSEMPLOC_FSEMP_CODE(string probld_code, string probldfloor_code)
        {
            // This group is written as verbatim strings. Their line breaks are plain whitespace to
            // Oracle, and the closing ')' runs straight into the outer 'where' with no space,
            // which Oracle accepts. The fsemp join is inner, so a placement whose fsemp_id has no
            // fsemp row gives no row here, unlike the FSEMP methods, whose driving query does not
            // join fsemp.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +

            @"SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT',
   ct.pre_text || e.fsemp_code || ct.post_text AS line_txt,
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN fsemp e ON el.fsemp_id = e.fsemp_id
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code AND NVL (r.delete_flag, 0) = 0
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMPLOC' AND 
ct.cadtable_field = 'FSEMP_CODE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL )" +
                "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Joins first_name, a space and last_name; a missing first name still leaves the leading
        /// space before the last name.
        /// </summary>
        public static System.Data.DataTable FSEMPLOC_FSEMP_FULLNAME(string probld_code, string probldfloor_code)
        {
            // Example: first name A and last name B give 'A B'. A missing last name leaves a
            // trailing space instead, and if both names are NULL the label is prefix, one space
            // and suffix. The row stays in every one of these cases, because nothing in the WHERE
            // clause tests the name columns.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT',
   ct.pre_text || e.first_name||' '||e.last_name || ct.post_text AS line_txt,
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN fsemp e ON el.fsemp_id = e.fsemp_id
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code AND NVL (r.delete_flag, 0) = 0
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMPLOC' AND 
ct.cadtable_field = 'FSEMP_FULLNAME'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with each placed employee's last name, one row per fsemploc row.
        /// FSEMP_LAST_NAME instead builds one combined text per room.
        /// </summary>
        public static System.Data.DataTable FSEMPLOC_FSEMP_LNAME(string probld_code, string probldfloor_code)
        {
            // Each placement gives its own row with a single last name, so two employees in one
            // room give two rows with different texts. This reads the cadtext field 'FSEMP_LNAME'
            // under 'FSEMPLOC', a separate switch from 'FSEMP'/'LAST_NAME', so a user can turn on
            // either form or both.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT',
   ct.pre_text || e.last_name || ct.post_text AS line_txt,
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN fsemp e ON el.fsemp_id = e.fsemp_id
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code AND NVL (r.delete_flag, 0) = 0
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMPLOC' AND 
ct.cadtable_field = 'FSEMP_LNAME'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with each placed employee's work_phone, one row per fsemploc row.
        /// </summary>
        public static System.Data.DataTable FSEMPLOC_FSEMP_WORK_PHONE(string probld_code, string probldfloor_code)
        {
            // This reads the same column as FSEMP_WORK_PHONE, but each row carries one placed
            // employee's phone instead of a combined text. The two use separate cadtext settings,
            // 'FSEMPLOC'/'FSEMP_WORK_PHONE' and 'FSEMP'/'WORK_PHONE', so turning on both places
            // both forms on the room.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT',
   ct.pre_text || e.work_phone || ct.post_text AS line_txt,
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN fsemp e ON el.fsemp_id = e.fsemp_id
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code AND NVL (r.delete_flag, 0) = 0
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMPLOC' AND 
ct.cadtable_field = 'FSEMP_WORK_PHONE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Despite its name, this reads the cadtext setting 'FSEMP_FROMDATE' and renders
        /// fsemploc.occ_from_date as DD.MM.YYYY for each placement on the room.
        /// </summary>
        public static System.Data.DataTable FSEMPLOC_NotFound(string probld_code, string probldfloor_code)
        {
            // to_char with 'DD.MM.YYYY' gives a fixed date text that does not depend on session
            // settings. A NULL occ_from_date shows prefix and suffix only. Placements with dates
            // in the past or the future are all included, because nothing compares the dates with
            // the current time.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT',
   ct.pre_text || to_char(el.occ_from_date, 'DD.MM.YYYY') || ct.post_text AS line_txt,
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN fsemp e ON el.fsemp_id = e.fsemp_id
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code AND NVL (r.delete_flag, 0) = 0
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMPLOC' AND 
ct.cadtable_field =  'FSEMP_FROMDATE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Despite its name, this reads the cadtext setting 'FSEMP_TODATE' and renders
        /// fsemploc.occ_to_date as DD.MM.YYYY; open-ended placements show only prefix and suffix.
        /// </summary>
        public static System.Data.DataTable FSEMPLOC_NotFound2(string probld_code, string probldfloor_code)
        {
            // With FSEMPLOC_NotFound also enabled, a placement gives two rows on the room, one for
            // the start date and one for the end date. Nothing limits the result to current
            // placements, so a finished placement keeps labelling the room with its end date.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT',
   ct.pre_text || to_char(el.occ_to_date, 'DD.MM.YYYY') || ct.post_text AS line_txt,
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN fsemp e ON el.fsemp_id = e.fsemp_id
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code AND NVL (r.delete_flag, 0) = 0
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMPLOC' AND 
ct.cadtable_field =  'FSEMP_TODATE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with the roomname from astrname for the room's astrname_code. No fallback
        /// is used, so an unmatched code leaves only prefix and suffix. Here the delete test sits
        /// in the WHERE clause rather than the join, which gives the same rows for an inner join.
        /// </summary>
        public static System.Data.DataTable PROBLDROM_ASTRNAME_CODE(string probld_code, string probldfloor_code)
        {
            // The scalar subquery matches astrname on astrname_code alone. Two astrname rows with
            // one code raise an Oracle error for the whole query, not just for that room. A room
            // whose astrname_code is NULL matches nothing in the subquery, so its label is prefix
            // and suffix only.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT',
   ct.pre_text || (select roomname from astrname where astrname_code = r.astrname_code) || ct.post_text AS line_txt,
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM  probldrom r
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'PROBLDROM' AND 
ct.cadtable_field = 'ASTRNAME_CODE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE 
    ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
                "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// The count subquery counts astromspec rows for the room; above 1, the room shows 'Flere'.
        /// The main join still returns one row per astromspec row, so two specs give two rows with
        /// the same 'Flere' text.
        /// </summary>
        public static System.Data.DataTable ASTROMSPEC_ASTRNAME_CODE(string probld_code, string probldfloor_code)
        {
            // The roomname is looked up from the spec row's astrname_code, not the room's, so it
            // can differ from PROBLDROM_ASTRNAME_CODE for the same room.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT',
   case  when (select count(*) from astromspec where probld_code = r.probld_code and probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 ) > 1 
         then ct.pre_text||'Flere'||ct.post_text else ct.pre_text || (select roomname from astrname where astrname_code = rs.astrname_code) || ct.post_text end as line_txt,
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM astromspec rs
INNER JOIN probldrom r ON rs.probld_code = r.probld_code 
AND rs.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'ASTROMSPEC' AND 
ct.cadtable_field = 'ASTRNAME_CODE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE 
    ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Shows the roomspec matched on both astrname_code and astrspec_code of the spec row, or
        /// 'Flere' when the room has more than one astromspec row.
        /// </summary>
        public static System.Data.DataTable ASTROMSPEC_ASTRSPEC_CODE(string probld_code, string probldfloor_code)
        {
            // The roomspec lookup uses both codes of the spec row. When the room has only one spec
            // and that pair has no astrspec row, or its roomspec is NULL, the label is prefix and
            // suffix only. With two specs the lookup result is never shown, because 'Flere' takes
            // over. More than one astrspec row for a pair raises an Oracle error.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT',
   case  when (select count(*) from astromspec where probld_code = r.probld_code and probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 ) > 1 
   then ct.pre_text||'Flere'||ct.post_text 
   else ct.pre_text || (select roomspec from astrspec where astrname_code = rs.astrname_code and astrspec_code = rs.astrspec_code) || ct.post_text end  as line_txt,
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM astromspec rs
INNER JOIN probldrom r ON rs.probld_code = r.probld_code 
AND rs.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'ASTROMSPEC' AND 
ct.cadtable_field = 'ASTRSPEC_CODE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE 
    ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Shows the spec row's room_capasity through to_char, or 'Flere' for rooms with several
        /// specs. A NULL capacity gives only prefix and suffix.
        /// </summary>
        public static System.Data.DataTable ASTROMSPEC_ROOM_CAPASITY(string probld_code, string probldfloor_code)
        {
            // to_char without a format gives the same text as the implicit conversion used
            // elsewhere: 12 shows as 12 and 0.5 as .5. A room with one spec row shows that
            // capacity. A room with a second spec row shows 'Flere' on both rows, even when both
            // capacities are equal.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT',
   case  when (select count(*) from astromspec where probld_code = r.probld_code and probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 ) > 1 
   then ct.pre_text||'Flere'||ct.post_text 
   else ct.pre_text || to_char(rs.room_capasity) || ct.post_text end  AS line_txt, ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM astromspec rs
INNER JOIN probldrom r ON rs.probld_code = r.probld_code 
AND rs.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'ASTROMSPEC' AND 
ct.cadtable_field = 'ROOM_CAPASITY'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE 
    ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Shows the spec row's fsunit_type through to_char, or 'Flere' when several astromspec
        /// rows exist for the room.
        /// </summary>
        public static System.Data.DataTable ASTROMSPEC_FSUNIT_TYPE(string probld_code, string probldfloor_code)
        {
            // As in the other ASTROMSPEC methods, astromspec drives the rows, the room must have a
            // handle and not be deleted, and building and floor come from the room. The count
            // behind 'Flere' counts spec rows, not distinct unit types, so two specs with the same
            // unit type still show 'Flere'.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.CAD_OBJECT_HANDLE, ctf.field_desc, 'AREATXT',
   case  when (select count(*) from astromspec where probld_code = r.probld_code and probldrom_code = r.probldrom_code and nvl(r.delete_flag,0) = 0 ) > 1 
   then ct.pre_text||'Flere'||ct.post_text 
   else ct.pre_text || to_char(rs.fsunit_type) || ct.post_text end  AS line_txt, ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM astromspec rs
INNER JOIN probldrom r ON rs.probld_code = r.probld_code 
AND rs.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'ASTROMSPEC' AND 
ct.cadtable_field = 'FSUNIT_TYPE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE 
    ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Labels rooms with employee last names gathered through fs_util.post2string, not a single
        /// column value. Rooms without any fsemploc row get no label, because fsemploc is the
        /// driving table.
        /// </summary>
        public static System.Data.DataTable FSEMP_LAST_NAME(string probld_code, string probldfloor_code)
        {
            // For each row this builds a SQL text with the room's codes spliced in and passes it,
            // with ' / ' as the second argument, to fs_util.post2string. For probld_code 10 and
            // probldrom_code 2 the text ends in "where fsemploc.probld_code='10' and
            // fsemploc.probldrom_code='2'". The driving join is fsemploc to probldrom, so a room
            // with three employee locations yields three rows with identical line_txt.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select fsemp.last_name from fsemp inner join fsemploc on fsemp.fsemp_id=fsemploc.fsemp_id where fsemploc.probld_code='''||replace(r.probld_code,'''','''''')||''' and fsemploc.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMP' AND 
ct.cadtable_field = 'LAST_NAME'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Builds the same kind of per-room SQL text as FSEMP_LAST_NAME, selecting email_address,
        /// and passes it to fs_util.post2string with ' / '. There is one row per fsemploc entry on
        /// the room.
        /// </summary>
        public static System.Data.DataTable FSEMP_EMAIL_ADDRESS(string probld_code, string probldfloor_code)
        {
            // The replace calls double any quote in the room's codes before they are placed in the
            // built text. A room code A'1 appears as 'A''1' inside the built SQL, so the lookup
            // still targets that room. Output building and floor come from the room; fsemploc only
            // needs to match on building and room code.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select email_address from fsemp inner join fsemploc on fsemp.fsemp_id=fsemploc.fsemp_id where fsemploc.probld_code='''||replace(r.probld_code,'''','''''')||''' and fsemploc.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMP' AND 
ct.cadtable_field = 'EMAIL_ADDRESS'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Per-room SQL text for work_phone, handed to fs_util.post2string with ' / '. Rooms with
        /// several placements repeat the same row.
        /// </summary>
        public static System.Data.DataTable FSEMP_WORK_PHONE(string probld_code, string probldfloor_code)
        {
            // The driving query joins fsemploc straight to probldrom, without fsemp. A placement
            // whose employee has no fsemp row therefore still yields a room row, but the built SQL
            // does join fsemp, so that placement adds nothing to the text passed to
            // fs_util.post2string.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select work_phone from fsemp inner join fsemploc on fsemp.fsemp_id=fsemploc.fsemp_id where fsemploc.probld_code='''||replace(r.probld_code,'''','''''')||''' and fsemploc.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMP' AND 
ct.cadtable_field = 'WORK_PHONE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Per-room SQL text for mobile_phone, handed to fs_util.post2string with ' / '. Rooms
        /// without fsemploc rows get no label.
        /// </summary>
        public static System.Data.DataTable FSEMP_MOBILE_PHONE(string probld_code, string probldfloor_code)
        {
            // Example with pre_text 'Mob: ': the label is 'Mob: ', then whatever
            // fs_util.post2string returns for the built text and ' / ', then post_text. The built
            // text filters placements only on building and room code, with no date or status
            // condition.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select mobile_phone from fsemp inner join fsemploc on fsemp.fsemp_id=fsemploc.fsemp_id where fsemploc.probld_code='''||replace(r.probld_code,'''','''''')||''' and fsemploc.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMP' AND 
ct.cadtable_field = 'MOBILE_PHONE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Per-room SQL text for emp_work_pct, handed to fs_util.post2string with ' / '. Any
        /// percent sign comes from the user's prefix or suffix.
        /// </summary>
        public static System.Data.DataTable FSEMP_EMP_WORK_PCT(string probld_code, string probldfloor_code)
        {
            // The built SQL selects emp_work_pct without converting it, so how the values become
            // text is left to fs_util.post2string. The room and building codes travel inside the
            // built text, not as separate arguments, which is why their quotes are doubled first.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select emp_work_pct from fsemp inner join fsemploc on fsemp.fsemp_id=fsemploc.fsemp_id where fsemploc.probld_code='''||replace(r.probld_code,'''','''''')||''' and fsemploc.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMP' AND 
ct.cadtable_field = 'EMP_WORK_PCT'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Per-room SQL text for fsemp_status, handed to fs_util.post2string with ' / '.
        /// </summary>
        public static System.Data.DataTable FSEMP_FSEMP_STATUS(string probld_code, string probldfloor_code)
        {
            // Status is read for every employee placed in the room, whatever it is. No status
            // value is filtered in the driving join or in the built SQL. The setting is the
            // cadtext pair 'FSEMP'/'FSEMP_STATUS', which is separate from the FSEMPLOC switches.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select fsemp_status from fsemp inner join fsemploc on fsemp.fsemp_id=fsemploc.fsemp_id where fsemploc.probld_code='''||replace(r.probld_code,'''','''''')||''' and fsemploc.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMP' AND 
ct.cadtable_field = 'FSEMP_STATUS'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Per-room SQL text for the employees' ecocompany_code, handed to fs_util.post2string with
        /// ' / '.
        /// </summary>
        public static System.Data.DataTable FSEMP_ECOCOMPANY_CODE(string probld_code, string probldfloor_code)
        {
            // Codes come straight from fsemp without any company lookup; FSEMP_ECOCOMPANY_NAME is
            // the variant that joins ecocompany. The built text has no DISTINCT, so two employees
            // of one company each contribute that company's code to what fs_util.post2string
            // receives.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select ecocompany_code from fsemp inner join fsemploc on fsemp.fsemp_id=fsemploc.fsemp_id where fsemploc.probld_code='''||replace(r.probld_code,'''','''''')||''' and fsemploc.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMP' AND 
ct.cadtable_field = 'ECOCOMPANY_CODE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// The built SQL joins ecocompany to fsemp to fsemploc and selects company_name. Employees
        /// whose ecocompany_code has no ecocompany row drop out of that inner text, while the room
        /// row itself still appears.
        /// </summary>
        public static System.Data.DataTable FSEMP_ECOCOMPANY_NAME(string probld_code, string probldfloor_code)
        {
            // The built SQL starts from ecocompany and inner-joins fsemp on ecocompany_code, so an
            // employee with a NULL ecocompany_code never matches there. As in the other FSEMP
            // methods, each fsemploc row on the room gives one row, and all of them carry the same
            // text.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select company_name from ecocompany inner join fsemp on ecocompany.ecocompany_code = fsemp.ecocompany_code inner join fsemploc on fsemp.fsemp_id=fsemploc.fsemp_id where fsemploc.probld_code='''||replace(r.probld_code,'''','''''')||''' and fsemploc.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMP' AND 
ct.cadtable_field = 'ECOCOMPANY_NAME'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Per-room SQL text for the employees' ecoorg_code, handed to fs_util.post2string with ' /
        /// '.
        /// </summary>
        public static System.Data.DataTable FSEMP_ECOORG_CODE(string probld_code, string probldfloor_code)
        {
            // ecoorg_code is read from each fsemp row of the employees placed in the room.
            // ECOORG_ECOORG_CODE reads codes through proorg instead, that is, the organisations
            // linked to the room itself, so the two methods can show different codes for the same
            // room.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select ecoorg_code from fsemp inner join fsemploc on fsemp.fsemp_id=fsemploc.fsemp_id where fsemploc.probld_code='''||replace(r.probld_code,'''','''''')||''' and fsemploc.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMP' AND 
ct.cadtable_field = 'ECOORG_CODE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// The built SQL joins ecoorg to fsemp to fsemploc and selects the organisation name.
        /// Employees without a matching ecoorg row do not contribute to the text.
        /// </summary>
        public static System.Data.DataTable FSEMP_ECOORG_NAME(string probld_code, string probldfloor_code)
        {
            // The built text joins ecoorg to fsemp, so names follow each employee's
            // fsemp.ecoorg_code. The driving query still needs a fsemploc row for the room. A room
            // linked to organisations only through proorg gets nothing from this method, and
            // ECOORG_NAME is the method that covers that link.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select name from ecoorg inner join fsemp on ecoorg.ecoorg_code = fsemp.ecoorg_code inner join fsemploc on fsemp.fsemp_id=fsemploc.fsemp_id where fsemploc.probld_code='''||replace(r.probld_code,'''','''''')||''' and fsemploc.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM fsemploc el
INNER JOIN probldrom r ON el.probld_code = r.probld_code 
AND el.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'FSEMP' AND 
ct.cadtable_field = 'ECOORG_NAME'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Driven by proorg rather than fsemploc: each proorg row for a room gives one label row.
        /// The text comes from per-room SQL over ecoorg joined to proorg, handed to
        /// fs_util.post2string with ' / '.
        /// </summary>
        public static System.Data.DataTable ECOORG_ECOORG_CODE(string probld_code, string probldfloor_code)
        {
            // The built SQL starts from ecoorg and joins proorg, so a proorg row whose ecoorg_code
            // has no ecoorg row adds a driving row but no code to the text. Example: a room with
            // proorg rows for codes X and Y gives two rows, each passing the same built text to
            // fs_util.post2string.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select ecoorg_code from ecoorg inner join proorg on ecoorg.ecoorg_code=proorg.ecoorg_code where proorg.probld_code='''||replace(r.probld_code,'''','''''')||''' and proorg.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM proorg po
INNER JOIN probldrom r ON po.probld_code = r.probld_code 
AND po.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'ECOORG' AND 
ct.cadtable_field = 'ECOORG_CODE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Per-room SQL text for ecoorg.name through proorg; a room with two proorg rows gets two
        /// identical rows.
        /// </summary>
        public static System.Data.DataTable ECOORG_NAME(string probld_code, string probldfloor_code)
        {
            // Only the selected column differs from ECOORG_ECOORG_CODE. cadtext is matched on
            // 'ECOORG'/'NAME', a setting separate from 'FSEMP'/'ECOORG_NAME', which reaches
            // organisation names through employees instead of through proorg.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select name from ecoorg inner join proorg on ecoorg.ecoorg_code=proorg.ecoorg_code where proorg.probld_code='''||replace(r.probld_code,'''','''''')||''' and proorg.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM proorg po
INNER JOIN probldrom r ON po.probld_code = r.probld_code 
AND po.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'ECOORG' AND 
ct.cadtable_field = 'NAME'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Per-room SQL text for parent_ecoorg_code of the organisations linked to the room through
        /// proorg.
        /// </summary>
        public static System.Data.DataTable ECOORG_PARENT_ECOORG_CODE(string probld_code, string probldfloor_code)
        {
            // The parent code is shown raw for each organisation linked to the room. No parent
            // name is looked up, and the built SQL adds no condition on parent_ecoorg_code, so
            // organisations without a parent stay in the selected set.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select parent_ecoorg_code from ecoorg inner join proorg on ecoorg.ecoorg_code=proorg.ecoorg_code where proorg.probld_code='''||replace(r.probld_code,'''','''''')||''' and proorg.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM proorg po
INNER JOIN probldrom r ON po.probld_code = r.probld_code 
AND po.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'ECOORG' AND 
ct.cadtable_field = 'PARENT_ECOORG_CODE'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }

        /// <summary>
        /// Per-room SQL text for the coordinator of the organisations linked through proorg, handed
        /// to fs_util.post2string with ' / '.
        /// </summary>
        public static System.Data.DataTable ECOORG_COORDINATOR(string probld_code, string probldfloor_code)
        {
            // The coordinator value is read as stored on ecoorg. As in every ECOORG method, proorg
            // is the driving table, the delete and handle tests apply to the room, and
            // proland_code is NULL in the output, so only the building and floor filter decides
            // which rooms are labelled.
            return FDVLib.HelpClasses.GetDataTable("select * from (" +
            

            @"SELECT r.cad_object_handle, ctf.field_desc, 'AREATXT',
   ct.pre_text||fs_util.post2string ('select coordinator from ecoorg inner join proorg on ecoorg.ecoorg_code=proorg.ecoorg_code where proorg.probld_code='''||replace(r.probld_code,'''','''''')||''' and proorg.probldrom_code='''||replace(r.probldrom_code,'''','''''')||'''', ' / ')||ct.post_text as line_txt, 
   ct.sort_order AS sorting, pu.fs_hatch, pu.fs_bstyle,
   pu.fs_bcolor, pu.fs_pcolor, pu.fs_layer, pu.fs_scale,
   pu.fs_pstyle, pu.fs_pwidth, pu.fs_alpha, r.probld_code,
   r.probldfloor_code, NULL AS proland_code
  FROM proorg po
INNER JOIN probldrom r ON po.probld_code = r.probld_code 
AND po.probldrom_code = r.probldrom_code
 INNER JOIN cadparuser pu ON pu.fsuser_code =
SYS_CONTEXT ('USERENV', 'SESSION_USER')
 INNER JOIN cadtext ct ON 
pu.fsuser_code = ct.fsuser_code AND ct.cadtable_name = 'ECOORG' AND 
ct.cadtable_field = 'COORDINATOR'
 INNER JOIN cadtablefield ctf ON 
ct.cadtable_name = ctf.cadtable_name AND 
ct.cadtable_field = ctf.cadtable_field
         WHERE ct.show_flag <> 0 AND r.cad_object_handle IS NOT NULL AND NVL (r.delete_flag, 0) = 0 )" +
            "where probld_code= '" + EscapeSql(probld_code) + "' and probldfloor_code= '" + EscapeSql(probldfloor_code) + "'");
        }
    }
}
