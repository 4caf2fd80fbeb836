/*
 * Registers parameterized delete, insert and update commands for a set of configuration tables on
 * a DatabaseHandler, holds the select statements that load those tables, and writes a DataSet's
 * pending changes back through them. SaveSetupData walks every table of the data set and hands
 * each lowercased table name to SaveOneTable. For deleted, added and modified rows in turn,
 * SaveOneTable picks the matching builder, lets it register SQL text and positional parameters on
 * the shared handler, and then asks the handler to apply the whole table. It always calls a
 * builder right before the handler call that applies the table, so the command in use is the one
 * built for that table. Results travel back as the text "OK" or a message, and failures can be
 * logged as rows in an optional error table.
 */
using System;
using System.Data;

using FDVLib;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
	/// <summary>
	/// Holds the command builders and select statements for the configuration tables. Each
	/// Set_..._Command method registers one SQL text with "?" placeholders on the handler, then
	/// registers one parameter per placeholder. Placeholders are positional, so the order of the
	/// New... calls must match the order of "?" in the text exactly. The sel_ strings load the same
	/// tables, with an extra "nokkel" column formed by concatenating the key columns.
	/// </summary>
	public class cObjectConfig
	{
		#region Common declarations
		/// <summary>
		/// The delete matches on all four columns. A row is removed only when rolle_navn,
		/// tabell_navn, felt_navn and rettighet all equal the row's values.
		/// </summary>
		public static void Set_isy_roller_tabeller_DeleteCommand(DatabaseHandler conn)
		{
			// Every builder wraps its registrations in a try with an empty catch. A failure while
			// building is dropped silently, and the caller carries on with whatever was registered
			// before the failure.
			try
			{
				// Four placeholders, bound left to right in the order of the four NewParameter
				// calls below: the first "?" takes rolle_navn and the fourth takes rettighet.
				// Swapping two of those calls would compare each column against the other column's
				// value.
				string s_sql = "Delete from isy_roller_tabeller where rolle_navn = ? and tabell_navn = ? " +
							   "and felt_navn = ? and rettighet = ?";
	
				// The text is registered before its parameters. Each following call passes
				// "Delete" as its first argument, the same kind this call registers, so the
				// parameters join this statement.
				conn.NewDeleteCommand(s_sql);
				// All four key columns are varchar2 of size 60 here, the same sizes the insert and
				// the update give them, so a key value that fits one of the three commands fits
				// the others.
				conn.NewParameter("Delete", "rolle_navn", "varchar2", 60);
				conn.NewParameter("Delete", "tabell_navn", "varchar2", 60);
				conn.NewParameter("Delete", "felt_navn", "varchar2", 60);
				conn.NewParameter("Delete", "rettighet", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// Six columns and six placeholders. An insert has no stored row to match, so every
		/// parameter is a plain NewParameter with no New or Old variant.
		/// </summary>
		public static void Set_isy_roller_tabeller_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// The column list ends with ")" and the next piece starts with "values(", so the
				// text reads ")values(" with no space. SQL accepts that, and the same join appears
				// in most insert texts in this class.
				string s_sql = "Insert into isy_roller_tabeller (rolle_navn, tabell_navn, felt_navn, rettighet, " +
							   "standard, object_type)" +
							   "values(?, ?, ?, ?, ?, ?)";
				
				// The insert text goes in with NewInsertCommand, and the six calls after it pass
				// "Insert", which pairs them with this statement.
				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "rolle_navn", "varchar2", 60);
				conn.NewParameter("Insert", "tabell_navn", "varchar2", 60);
				conn.NewParameter("Insert", "felt_navn", "varchar2", 60);
				conn.NewParameter("Insert", "rettighet", "varchar2", 60);
				// standard is the only size-1 column of this table. Every builder in this class
				// that carries a standard column binds it as varchar2 of size 1.
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				// object_type is sixth in both the column list and the values list, so it must
				// stay the last registration.
				conn.NewParameter("Insert", "object_type", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// The key columns appear twice: once in SET and once in WHERE. That allows a row's key
		/// itself to be changed. The SET side binds the row's new values through NewParameterNew,
		/// and the WHERE side binds the values the row was loaded with through NewParameterOld.
		/// </summary>
		public static void Set_isy_roller_tabeller_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Example of the binding: a row loaded with rettighet "R" and edited to "W" sends
				// "W" to the fourth "?" and "R" to the tenth. The statement therefore finds the
				// stored row by its old key and writes the new key into it.
				string s_sql = "Update isy_roller_tabeller set rolle_navn = ?, tabell_navn = ?, felt_navn = ?, " +
							   "rettighet = ?, standard = ?, object_type = ? " +
							   "where rolle_navn = ? and tabell_navn = ? and felt_navn = ? and rettighet = ?";

				// NewUpdateCommand takes the text before any parameter is added, and the ten
				// following calls all pass "Update".
				conn.NewUpdateCommand(s_sql);
				// NewParameterNew is used for the key columns in SET, and plain NewParameter for
				// the other columns. The WHERE block at the end uses NewParameterOld. This gives 6
				// + 4 = 10 parameters for the 10 placeholders.
				conn.NewParameterNew("Update", "rolle_navn", "varchar2", 60);
				// tabell_navn, felt_navn and rettighet keep the SET order and fill the second,
				// third and fourth placeholders.
				conn.NewParameterNew("Update", "tabell_navn", "varchar2", 60);
				conn.NewParameterNew("Update", "felt_navn", "varchar2", 60);
				conn.NewParameterNew("Update", "rettighet", "varchar2", 60);
				// standard and object_type are not in the WHERE clause, so each has a single
				// registration and fills the fifth and sixth placeholders.
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "object_type", "varchar2", 60);
				// These four must stay last and in the same order as the WHERE clause. They bind
				// the row's original key, so the row is still found after its key was edited.
				conn.NewParameterOld("Update", "rolle_navn", "varchar2", 60);
				// The old-value block repeats the key names with the same types and sizes as the
				// new-value block above, so the WHERE values are bound exactly like the SET
				// values.
				conn.NewParameterOld("Update", "tabell_navn", "varchar2", 60);
				conn.NewParameterOld("Update", "felt_navn", "varchar2", 60);
				conn.NewParameterOld("Update", "rettighet", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// kode alone identifies an isylov row here. The 255 size matches the insert and update
		/// commands.
		/// </summary>
		public static void Set_isylov_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// A single placeholder. Deleting by kode removes every isylov row holding that
				// kode, and a kode that matches no row removes nothing without making the
				// statement itself fail.
				string s_sql = "Delete from isylov where kode = ?";

				// The delete text is registered on the same handler that SaveOneTable then passes
				// the table to through DeleteFromTable.
				conn.NewDeleteCommand(s_sql);
				// kode is the only parameter, so the one registered name must match the column
				// named in the WHERE clause.
				conn.NewParameter("Delete", "kode", "varchar2", 255);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// There are 11 columns and 11 placeholders. Adding a column means adding it to the column
		/// list, the values list and the parameter list at the same position.
		/// </summary>
		public static void Set_isylov_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked position check: kode is the first "?", lovsql the sixth, antkol, kodekol
				// and visningkol the seventh to ninth, and standard the eleventh. The
				// registrations below follow the same sequence.
				string s_sql = "Insert into isylov (kode, tabellnavn, feltnavn, felttype, lovtype, lovsql, " +
							   "antkol, kodekol, visningkol, vistekolonner, standard)" +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

				// Eleven parameters follow, each passing "Insert".
				conn.NewInsertCommand(s_sql);
				// kode, tabellnavn and feltnavn share size 255, and kode keeps that size in the
				// delete and the update as well.
				conn.NewParameter("Insert", "kode", "varchar2", 255);
				conn.NewParameter("Insert", "tabellnavn", "varchar2", 255);
				conn.NewParameter("Insert", "feltnavn", "varchar2", 255);
				// felttype is 60 and lovtype is 30. These sizes repeat unchanged in the update
				// builder below.
				conn.NewParameter("Insert", "felttype", "varchar2", 60);
				conn.NewParameter("Insert", "lovtype", "varchar2", 30);
				// lovsql is the widest column of this table, at 1000.
				conn.NewParameter("Insert", "lovsql", "varchar2", 1000);
				// Numeric parameters are registered with size 0. The size argument only carries a
				// length for varchar2 parameters in these builders.
				conn.NewParameter("Insert", "antkol", "number", 0);
				conn.NewParameter("Insert", "kodekol", "number", 0);
				conn.NewParameter("Insert", "visningkol", "number", 0);
				// vistekolonner follows the three numeric columns, so it is the tenth placeholder
				// even though it is text.
				conn.NewParameter("Insert", "vistekolonner", "varchar2", 255);
				// standard closes the values list as the eleventh placeholder.
				conn.NewParameter("Insert", "standard", "varchar2", 1);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// There are 11 SET placeholders plus 1 WHERE placeholder, so 12 parameters in total, with
		/// kode registered twice: first as its new value, last as its old value.
		/// </summary>
		public static void Set_isylov_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Twelve placeholders: eleven after SET and one after WHERE. Renaming kode from
				// "A" to "B" sends "B" to the first "?" and "A" to the twelfth, so the row still
				// stored under "A" is the one changed.
				string s_sql = "Update isylov set kode = ?, tabellnavn = ?, " +
							   "feltnavn = ?, felttype = ?, lovtype = ?, lovsql = ?, antkol = ?, " +
							   "kodekol = ?, visningkol = ?, vistekolonner = ?, standard = ? " +
							   "where kode = ?";

				// Every call after this passes "Update", and the counting of placeholders starts
				// again from one for this statement.
				conn.NewUpdateCommand(s_sql);
				// kode is the only key column, so it is the only one registered with
				// NewParameterNew.
				conn.NewParameterNew("Update", "kode", "varchar2", 255);
				conn.NewParameter("Update", "tabellnavn", "varchar2", 255);
				conn.NewParameter("Update", "feltnavn", "varchar2", 255);
				conn.NewParameter("Update", "felttype", "varchar2", 60);
				conn.NewParameter("Update", "lovtype", "varchar2", 30);
				conn.NewParameter("Update", "lovsql", "varchar2", 1000);
				// The numeric columns use the type name "number" with size 0, the same as in the
				// insert. Other tables in this class use "int" instead, and each builder passes
				// its own type name through as written.
				conn.NewParameter("Update", "antkol", "number", 0);
				conn.NewParameter("Update", "kodekol", "number", 0);
				conn.NewParameter("Update", "visningkol", "number", 0);
				conn.NewParameter("Update", "vistekolonner", "varchar2", 255);
				// standard, the eleventh placeholder, ends the SET list. The WHERE value follows.
				conn.NewParameter("Update", "standard", "varchar2", 1);
				// Binds the kode the row was loaded with, so renaming kode still updates the
				// original row.
				conn.NewParameterOld("Update", "kode", "varchar2", 255);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// rolle_navn alone is the key of isy_roller. isy_roller_tabeller also uses rolle_navn as
		/// part of its four-column key.
		/// </summary>
		public static void Set_isy_roller_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// One placeholder. The text names only isy_roller, so rows in isy_roller_tabeller
				// that carry the same rolle_navn are not part of this statement.
				string s_sql = "Delete from isy_roller where rolle_navn = ?";
	
				conn.NewDeleteCommand(s_sql);
				// rolle_navn is size 60, matching its size in the isy_roller_tabeller commands.
				conn.NewParameter("Delete", "rolle_navn", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}


		public static void Set_isy_roller_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Five columns and five placeholders, bound in the order rolle_navn, beskrivelse,
				// rettighet, modul, standard.
				string s_sql = "Insert into isy_roller (rolle_navn, beskrivelse, rettighet, modul, standard)" +
							   "values(?, ?, ?, ?, ?)";
				
				// Five "Insert" parameters follow this registration, one for each placeholder.
				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "rolle_navn", "varchar2", 60);
				conn.NewParameter("Insert", "beskrivelse", "varchar2", 255);
				// rettighet is size 30 in this table, while the isy_roller_tabeller commands give
				// their rettighet column size 60.
				conn.NewParameter("Insert", "rettighet", "varchar2", 30);
				conn.NewParameter("Insert", "modul", "varchar2", 30);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// There are 5 SET placeholders and 1 WHERE placeholder. rolle_navn is bound as new in SET
		/// and as old in WHERE.
		/// </summary>
		public static void Set_isy_roller_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Six placeholders in all. A rename from "X" to "Y" binds "Y" first and "X" last.
				string s_sql = "Update isy_roller set rolle_navn = ?, beskrivelse = ?, rettighet = ?, modul = ?, " +
					           "standard = ? " +
					           "where rolle_navn = ?";
	
				conn.NewUpdateCommand(s_sql);
				// rolle_navn is the only column with two registrations. beskrivelse, rettighet,
				// modul and standard use plain NewParameter.
				conn.NewParameterNew("Update", "rolle_navn", "varchar2", 60);
				conn.NewParameter("Update", "beskrivelse", "varchar2", 255);
				conn.NewParameter("Update", "rettighet", "varchar2", 30);
				conn.NewParameter("Update", "modul", "varchar2", 30);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				// The old value fills the WHERE placeholder, the sixth and last.
				conn.NewParameterOld("Update", "rolle_navn", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// kode takes the column's 100 characters here, the same size as in the insert and update
		/// commands.
		/// </summary>
		public static void Set_programtekster_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// One placeholder on kode, and no other column of programtekster takes part in the
				// match.
				string s_sql = "Delete from programtekster where kode = ?";

				conn.NewDeleteCommand(s_sql);
				// kode is size 100 in all three programtekster commands.
				conn.NewParameter("Delete", "kode", "varchar2", 100);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// The text columns follow the language suffixes no, en, se, de, es, fr. The same
		/// six-language pattern appears across most tables in this class.
		/// </summary>
		public static void Set_programtekster_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Eight columns and eight placeholders: kode, the six suffixed text columns, then
				// isytype.
				string s_sql = "Insert into programtekster (kode, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, " +
		                       "tekst_fr, isytype)" +
				               "values(?, ?, ?, ?, ?, ?, ?, ?)";
	
				conn.NewInsertCommand(s_sql);
				// kode is the first "?" of the values list.
				conn.NewParameter("Insert", "kode", "varchar2", 100);
				// Each of the six text columns is varchar2 of size 500, at positions two to seven.
				conn.NewParameter("Insert", "tekst_no", "varchar2", 500);
				conn.NewParameter("Insert", "tekst_en", "varchar2", 500);
				conn.NewParameter("Insert", "tekst_se", "varchar2", 500);
				conn.NewParameter("Insert", "tekst_de", "varchar2", 500);
				conn.NewParameter("Insert", "tekst_es", "varchar2", 500);
				conn.NewParameter("Insert", "tekst_fr", "varchar2", 500);
				// isytype closes the list at size 30. Every builder in this class that carries
				// isytype binds it at that size.
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// kode appears in both SET and WHERE, so a label code can be renamed in place.
		/// </summary>
		public static void Set_programtekster_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Nine placeholders: eight after SET and the WHERE value. The six text columns
				// fill the second to seventh positions.
				string s_sql = "Update programtekster set kode = ?, tekst_no = ?, tekst_en = ?, tekst_se = ?, " +
							   "tekst_de = ?, tekst_es = ?, tekst_fr = ?, isytype = ? where kode = ?";
	
				conn.NewUpdateCommand(s_sql);
				// kode takes the first placeholder as its new value, and the old value is added
				// last.
				conn.NewParameterNew("Update", "kode", "varchar2", 100);
				conn.NewParameter("Update", "tekst_no", "varchar2", 500);
				conn.NewParameter("Update", "tekst_en", "varchar2", 500);
				conn.NewParameter("Update", "tekst_se", "varchar2", 500);
				conn.NewParameter("Update", "tekst_de", "varchar2", 500);
				conn.NewParameter("Update", "tekst_es", "varchar2", 500);
				conn.NewParameter("Update", "tekst_fr", "varchar2", 500);
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				// The old kode, the ninth parameter, fills the WHERE placeholder.
				conn.NewParameterOld("Update", "kode", "varchar2", 100);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// The key is kategori, nivaa and type. nivaa is bound as an integer, so a data set column
		/// holding text for nivaa has to convert.
		/// </summary>
		public static void Set_objektkonfig_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Three placeholders in the order kategori, nivaa, type, and the registrations
				// below keep that order.
				string s_sql = "Delete from objektkonfig where kategori = ? and nivaa = ? and type = ?";
	
				conn.NewDeleteCommand(s_sql);
				// kategori and type are varchar2 of size 60, and nivaa between them is an integer
				// with size 0.
				conn.NewParameter("Delete", "kategori", "varchar2", 60);
				// nivaa uses the type "int" here and in the objektkonfig insert and update.
				conn.NewParameter("Delete", "nivaa", "int", 0);
				conn.NewParameter("Delete", "type", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 28 columns and 28 placeholders, split across two lines of "?". A column added
		/// to the list must get its "?" and its parameter at the matching position.
		/// </summary>
		public static void Set_objektkonfig_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Positions to check against the list below: nivaa is the second "?", beskrivelse
				// the seventh, the four sum_text/sum_sql pairs run from the tenth to the
				// seventeenth, and isytype is the twenty-eighth.
				string s_sql = "Insert into objektkonfig (kategori, nivaa, type, antkoder, detaljtabell, navn, " +
					           "beskrivelse, viskode, vissummering, sum_text1, sum_sql1, sum_text2, sum_sql2, " +
							   "sum_text3, sum_sql3, sum_text4, sum_sql4, vistreobjekter, ekstralisteobjekter, " +
							   "objekttabell, tresql, samlemapper, listenavn, vislisteobjekteritre, standard, " +
							   "listsql, parent_kategori, isytype)" +
						       "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
						       "?, ?, ?, ?, ?)";
		
				// All 28 registrations below pass "Insert".
				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "kategori", "varchar2", 60);
				// nivaa is the second parameter and is bound as "int", like antkoder two positions
				// later.
				conn.NewParameter("Insert", "nivaa", "int", 0);
				conn.NewParameter("Insert", "type", "varchar2", 60);
				conn.NewParameter("Insert", "antkoder", "int", 0);
				// detaljtabell, viskode, vissummering, vistreobjekter, ekstralisteobjekter,
				// vislisteobjekteritre and standard are the seven size-1 columns of this table.
				conn.NewParameter("Insert", "detaljtabell", "varchar2", 1);
				conn.NewParameter("Insert", "navn", "varchar2", 30);
				// beskrivelse and listsql share the largest size in this table, 2000.
				conn.NewParameter("Insert", "beskrivelse", "varchar2", 2000);
				conn.NewParameter("Insert", "viskode", "varchar2", 1);
				conn.NewParameter("Insert", "vissummering", "varchar2", 1);
				// The four sum_text/sum_sql pairs alternate a text column and an SQL column, each
				// at size 255. The registrations must keep that alternation to match the column
				// list.
				conn.NewParameter("Insert", "sum_text1", "varchar2", 255);
				conn.NewParameter("Insert", "sum_sql1", "varchar2", 255);
				conn.NewParameter("Insert", "sum_text2", "varchar2", 255);
				conn.NewParameter("Insert", "sum_sql2", "varchar2", 255);
				conn.NewParameter("Insert", "sum_text3", "varchar2", 255);
				conn.NewParameter("Insert", "sum_sql3", "varchar2", 255);
				conn.NewParameter("Insert", "sum_text4", "varchar2", 255);
				conn.NewParameter("Insert", "sum_sql4", "varchar2", 255);
				conn.NewParameter("Insert", "vistreobjekter", "varchar2", 1);
				conn.NewParameter("Insert", "ekstralisteobjekter", "varchar2", 1);
				conn.NewParameter("Insert", "objekttabell", "varchar2", 30);
				// tresql is 1000, half the size of beskrivelse and listsql.
				conn.NewParameter("Insert", "tresql", "varchar2", 1000);
				conn.NewParameter("Insert", "samlemapper", "varchar2", 255);
				conn.NewParameter("Insert", "listenavn", "varchar2", 30);
				conn.NewParameter("Insert", "vislisteobjekteritre", "varchar2", 1);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				conn.NewParameter("Insert", "listsql", "varchar2", 2000);
				conn.NewParameter("Insert", "parent_kategori", "varchar2", 60);
				// isytype is the twenty-eighth and last parameter.
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 28 SET placeholders and 3 WHERE placeholders, so 31 parameters. The first
		/// three are the new key values, and the last three are the old key values in WHERE order.
		/// </summary>
		public static void Set_objektkonfig_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Thirty-one placeholders: 28 after SET and 3 after WHERE. Example: moving a row
				// from nivaa 1 to nivaa 2 binds 2 at the second "?" and 1 at the thirtieth.
				string s_sql = "Update objektkonfig set kategori = ?, nivaa = ?, type = ?, antkoder = ?, " +
							   "detaljtabell = ?, navn = ?, beskrivelse = ?, viskode = ?, vissummering = ?, " +
							   "sum_text1 = ?, sum_sql1 = ?, sum_text2 = ?, sum_sql2 = ?, sum_text3 = ?, " +
							   "sum_sql3 = ?, sum_text4 = ?, sum_sql4 = ?, vistreobjekter = ?, " +
							   "ekstralisteobjekter = ?, objekttabell = ?, tresql = ?, samlemapper = ?, " +
							   "listenavn = ?, vislisteobjekteritre = ?, standard = ?, listsql = ?, " +
							   "parent_kategori = ?, isytype = ? " +
							   "where kategori = ? and nivaa = ? and type = ?";
	
				// From here every call passes "Update", 31 calls in all.
				conn.NewUpdateCommand(s_sql);
				// kategori, nivaa and type are the three new-value registrations, in SET order.
				conn.NewParameterNew("Update", "kategori", "varchar2", 60);
				conn.NewParameterNew("Update", "nivaa", "int", 0);
				conn.NewParameterNew("Update", "type", "varchar2", 60);
				// antkoder is the first column outside the key, so plain NewParameter takes over
				// from here.
				conn.NewParameter("Update", "antkoder", "int", 0);
				conn.NewParameter("Update", "detaljtabell", "varchar2", 1);
				conn.NewParameter("Update", "navn", "varchar2", 30);
				conn.NewParameter("Update", "beskrivelse", "varchar2", 2000);
				conn.NewParameter("Update", "viskode", "varchar2", 1);
				conn.NewParameter("Update", "vissummering", "varchar2", 1);
				conn.NewParameter("Update", "sum_text1", "varchar2", 255);
				conn.NewParameter("Update", "sum_sql1", "varchar2", 255);
				conn.NewParameter("Update", "sum_text2", "varchar2", 255);
				conn.NewParameter("Update", "sum_sql2", "varchar2", 255);
				conn.NewParameter("Update", "sum_text3", "varchar2", 255);
				conn.NewParameter("Update", "sum_sql3", "varchar2", 255);
				conn.NewParameter("Update", "sum_text4", "varchar2", 255);
				conn.NewParameter("Update", "sum_sql4", "varchar2", 255);
				conn.NewParameter("Update", "vistreobjekter", "varchar2", 1);
				conn.NewParameter("Update", "ekstralisteobjekter", "varchar2", 1);
				conn.NewParameter("Update", "objekttabell", "varchar2", 30);
				conn.NewParameter("Update", "tresql", "varchar2", 1000);
				conn.NewParameter("Update", "samlemapper", "varchar2", 255);
				conn.NewParameter("Update", "listenavn", "varchar2", 30);
				conn.NewParameter("Update", "vislisteobjekteritre", "varchar2", 1);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "listsql", "varchar2", 2000);
				conn.NewParameter("Update", "parent_kategori", "varchar2", 60);
				// isytype, the twenty-eighth SET value, is the last before the old-key block.
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				// The old key follows WHERE order, kategori, nivaa, type, with the same types and
				// sizes as the new values.
				conn.NewParameterOld("Update", "kategori", "varchar2", 60);
				conn.NewParameterOld("Update", "nivaa", "int", 0);
				conn.NewParameterOld("Update", "type", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}
	

		/// <summary>
		/// The key has four columns: kategori, variant, child_kategori and ds_tabellnavn. All four
		/// must match for a row to be removed.
		/// </summary>
		public static void Set_objektklassedefinisjon_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Four placeholders, matched in the order kategori, variant, child_kategori,
				// ds_tabellnavn.
				string s_sql = "Delete from objektklassedefinisjon where kategori = ? and variant = ? and " +
							   "child_kategori = ? and ds_tabellnavn = ?";
	
				conn.NewDeleteCommand(s_sql);
				// kategori, variant and child_kategori are 60 characters, and ds_tabellnavn is
				// 255.
				conn.NewParameter("Delete", "kategori", "varchar2", 60);
				conn.NewParameter("Delete", "variant", "varchar2", 60);
				conn.NewParameter("Delete", "child_kategori", "varchar2", 60);
				// ds_tabellnavn is the last key column and the last parameter of the delete.
				conn.NewParameter("Delete", "ds_tabellnavn", "varchar2", 255);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 25 columns and 25 placeholders. ds_tabellnavn and db_tabellnavn are separate
		/// columns, and both are bound here.
		/// </summary>
		public static void Set_objektklassedefinisjon_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Positions to check against the list below: ds_tabellnavn is fourth, sortering
				// fifteenth, select_kommando seventeenth and modul twenty-fifth.
				string s_sql = "Insert into objektklassedefinisjon (kategori, variant, child_kategori, " +
							   "ds_tabellnavn, db_tabellnavn, parent_felt, pk_felt, rel_felter, navn_felter, " +
							   "hovedtabell, node, detail, kode, dsp_felter, sortering, def_verdier, " +
							   "select_kommando, ikon, listnavn, listsql, samlemapper, orderbyfields, isytype, " +
							   "listtabell, modul)" +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
							   "?)";
		
				// Every parameter below passes "Insert", 25 in all.
				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "kategori", "varchar2", 60);
				conn.NewParameter("Insert", "variant", "varchar2", 60);
				conn.NewParameter("Insert", "child_kategori", "varchar2", 60);
				// ds_tabellnavn and db_tabellnavn are both 255 wide and sit at positions four and
				// five.
				conn.NewParameter("Insert", "ds_tabellnavn", "varchar2", 255);
				conn.NewParameter("Insert", "db_tabellnavn", "varchar2", 255);
				// parent_felt, pk_felt, rel_felter and dsp_felter take 500, and navn_felter takes
				// 255.
				conn.NewParameter("Insert", "parent_felt", "varchar2", 500);
				conn.NewParameter("Insert", "pk_felt", "varchar2", 500);
				conn.NewParameter("Insert", "rel_felter", "varchar2", 500);
				conn.NewParameter("Insert", "navn_felter", "varchar2", 255);
				// hovedtabell, node, detail and kode are single-character columns in this table.
				conn.NewParameter("Insert", "hovedtabell", "varchar2", 1);
				conn.NewParameter("Insert", "node", "varchar2", 1);
				conn.NewParameter("Insert", "detail", "varchar2", 1);
				conn.NewParameter("Insert", "kode", "varchar2", 1);
				conn.NewParameter("Insert", "dsp_felter", "varchar2", 500);
				// sortering is the only integer of this table.
				conn.NewParameter("Insert", "sortering", "int", 0);
				conn.NewParameter("Insert", "def_verdier", "varchar2", 255);
				// select_kommando and listsql are the two 4000-character columns.
				conn.NewParameter("Insert", "select_kommando", "varchar2", 4000);
				conn.NewParameter("Insert", "ikon", "varchar2", 30);
				conn.NewParameter("Insert", "listnavn", "varchar2", 60);
				conn.NewParameter("Insert", "listsql", "varchar2", 4000);
				// samlemapper is 1000 here, while objektkonfig binds its samlemapper column at
				// 255.
				conn.NewParameter("Insert", "samlemapper", "varchar2", 1000);
				conn.NewParameter("Insert", "orderbyfields", "varchar2", 255);
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
				conn.NewParameter("Insert", "listtabell", "varchar2", 60);
				// modul is the twenty-fifth and last value.
				conn.NewParameter("Insert", "modul", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 25 SET placeholders and 4 WHERE placeholders, so 29 parameters. The four key
		/// columns come first as new values and last as old values.
		/// </summary>
		public static void Set_objektklassedefinisjon_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Twenty-nine placeholders. Example: changing variant from "V1" to "V2" binds "V2"
				// at the second "?" and "V1" at the twenty-seventh.
				string s_sql = "Update objektklassedefinisjon set kategori = ?, variant = ?, " +
							   "child_kategori = ?, ds_tabellnavn = ?, db_tabellnavn = ?, parent_felt = ?, " +
					           "pk_felt = ?, rel_felter = ?, navn_felter = ?, hovedtabell = ?, node = ?, " +
				               "detail = ?, kode = ?, dsp_felter = ?, sortering = ?, def_verdier = ?, " +
					           "select_kommando = ?, ikon = ?, listnavn = ?, listsql = ?, samlemapper = ?, " +
					           "orderbyfields = ?, isytype = ?, listtabell = ?, modul = ? " +
					           "where kategori = ? and variant = ? and child_kategori = ? and ds_tabellnavn = ?";
	
				// Twenty-nine "Update" parameters follow.
				conn.NewUpdateCommand(s_sql);
				// The four key columns lead the SET list, so the four NewParameterNew calls come
				// first.
				conn.NewParameterNew("Update", "kategori", "varchar2", 60);
				conn.NewParameterNew("Update", "variant", "varchar2", 60);
				conn.NewParameterNew("Update", "child_kategori", "varchar2", 60);
				conn.NewParameterNew("Update", "ds_tabellnavn", "varchar2", 255);
				// db_tabellnavn is not part of the key, so it is bound plain even though it shares
				// size 255 with ds_tabellnavn.
				conn.NewParameter("Update", "db_tabellnavn", "varchar2", 255);
				conn.NewParameter("Update", "parent_felt", "varchar2", 500);
				conn.NewParameter("Update", "pk_felt", "varchar2", 500);
				conn.NewParameter("Update", "rel_felter", "varchar2", 500);
				conn.NewParameter("Update", "navn_felter", "varchar2", 255);
				conn.NewParameter("Update", "hovedtabell", "varchar2", 1);
				conn.NewParameter("Update", "node", "varchar2", 1);
				conn.NewParameter("Update", "detail", "varchar2", 1);
				conn.NewParameter("Update", "kode", "varchar2", 1);
				conn.NewParameter("Update", "dsp_felter", "varchar2", 500);
				conn.NewParameter("Update", "sortering", "int", 0);
				conn.NewParameter("Update", "def_verdier", "varchar2", 255);
				conn.NewParameter("Update", "select_kommando", "varchar2", 4000);
				conn.NewParameter("Update", "ikon", "varchar2", 30);
				conn.NewParameter("Update", "listnavn", "varchar2", 60);
				conn.NewParameter("Update", "listsql", "varchar2", 4000);
				conn.NewParameter("Update", "samlemapper", "varchar2", 1000);
				conn.NewParameter("Update", "orderbyfields", "varchar2", 255);
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				conn.NewParameter("Update", "listtabell", "varchar2", 60);
				conn.NewParameter("Update", "modul", "varchar2", 30);
				// The four old-value registrations fill the WHERE placeholders, twenty-sixth to
				// twenty-ninth.
				conn.NewParameterOld("Update", "kategori", "varchar2", 60);
				conn.NewParameterOld("Update", "variant", "varchar2", 60);
				conn.NewParameterOld("Update", "child_kategori", "varchar2", 60);
				conn.NewParameterOld("Update", "ds_tabellnavn", "varchar2", 255);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// The table name is objektledetekster with cStartData.KonfTableSuffix appended. Deletes
		/// therefore go to the suffixed table, the same one sel_objektledetekster reads from.
		/// </summary>
		public static void Set_objektledetekster_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Six placeholders. The table name in the text is objektledetekster followed
				// directly by whatever cStartData.KonfTableSuffix holds, with no separator between
				// them.
				string s_sql = "Delete from objektledetekster" + cStartData.KonfTableSuffix + 
					           " where kategori = ? and nivaa = ? and variant = ? and feltnavn = ? " +
							   "and skjermopplosning = ? and brukerid = ?";
	
				// There are six key columns. skjermopplosning and brukerid are part of the key, so
				// the same field can have separate rows per screen resolution and per user.
				conn.NewDeleteCommand(s_sql);
				// The parameters follow the WHERE order: kategori, nivaa, variant, feltnavn,
				// skjermopplosning, brukerid.
				conn.NewParameter("Delete", "kategori", "varchar2", 60);
				// nivaa is bound as "int", as in the insert and the update for this table.
				conn.NewParameter("Delete", "nivaa", "int", 0);
				conn.NewParameter("Delete", "variant", "varchar2", 60);
				conn.NewParameter("Delete", "feltnavn", "varchar2", 60);
				// skjermopplosning and brukerid are both 10 characters.
				conn.NewParameter("Delete", "skjermopplosning", "varchar2", 10);
				conn.NewParameter("Delete", "brukerid", "varchar2", 10);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// The insert text names plain objektledetekster, without the suffix used by the delete and
		/// the select.
		/// </summary>
		public static void Set_objektledetekster_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// The blank lines inside the concatenation only split the six key columns from the
				// rest, and the pieces still join into one statement. Worked positions:
				// ledetekst_no is seventh, sortering twentieth, xpos thirty-sixth and isytype
				// forty-ninth.
				string s_sql = "Insert into objektledetekster (kategori, nivaa, variant, feltnavn, " +
							   "skjermopplosning, brukerid, " +

							   " ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, " +
							   "ledetekst_fr, felttype, tabpage, listtype, lovtype, lovsql, validatetype, " +
							   "validatesql, sortering, visformreport, vis, metadata, tabellnavn, obligatorisk, " +
							   "font, feltlengde, oppdaterbart, standard, tooltip_no, tooltip_en, tooltip_se, " +
							   "tooltip_de, tooltip_es, tooltip_fr, xpos, ypos, bredde, hoyde, ypos_l, bredde_l, " +
							   "hoyde_l, xpos_l, webcol, webrow, defaultverdi, modul, brukerendret, isytype)" +

							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
							   "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";


				// There are 49 columns and 49 placeholders, spread over two "?" lines. The
				// parameter list below must keep exactly this column order.
				conn.NewInsertCommand(s_sql);
				// kategori through brukerid, the six key columns, are the first six parameters.
				conn.NewParameter("Insert", "kategori", "varchar2", 60);
				conn.NewParameter("Insert", "nivaa", "int", 0);
				conn.NewParameter("Insert", "variant", "varchar2", 60);
				conn.NewParameter("Insert", "feltnavn", "varchar2", 60);
				conn.NewParameter("Insert", "skjermopplosning", "varchar2", 10);
				conn.NewParameter("Insert", "brukerid", "varchar2", 10);
				// The six ledetekst columns, each 255, take positions seven to twelve.
				conn.NewParameter("Insert", "ledetekst_no", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_en", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_se", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_de", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_es", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_fr", "varchar2", 255);
				conn.NewParameter("Insert", "felttype", "varchar2", 60);
				conn.NewParameter("Insert", "tabpage", "varchar2", 60);
				conn.NewParameter("Insert", "listtype", "varchar2", 60);
				conn.NewParameter("Insert", "lovtype", "varchar2", 30);
				// lovsql and validatesql are the 4000-character columns, at positions seventeen
				// and nineteen.
				conn.NewParameter("Insert", "lovsql", "varchar2", 4000);
				conn.NewParameter("Insert", "validatetype", "varchar2", 10);
				conn.NewParameter("Insert", "validatesql", "varchar2", 4000);
				// sortering and feltlengde are the integers among the text columns. The layout
				// integers come later, from xpos on.
				conn.NewParameter("Insert", "sortering", "int", 0);
				conn.NewParameter("Insert", "visformreport", "varchar2", 1);
				conn.NewParameter("Insert", "vis", "varchar2", 1);
				conn.NewParameter("Insert", "metadata", "varchar2", 1);
				conn.NewParameter("Insert", "tabellnavn", "varchar2", 255);
				conn.NewParameter("Insert", "obligatorisk", "varchar2", 1);
				conn.NewParameter("Insert", "font", "varchar2", 30);
				conn.NewParameter("Insert", "feltlengde", "int", 0);
				conn.NewParameter("Insert", "oppdaterbart", "varchar2", 1);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				// The tooltip columns are 1000 each, four times the ledetekst size.
				conn.NewParameter("Insert", "tooltip_no", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_en", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_se", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_de", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_es", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_fr", "varchar2", 1000);
				// The ten integers from xpos to webrow run from position thirty-six to forty-five.
				conn.NewParameter("Insert", "xpos", "int", 0);
				conn.NewParameter("Insert", "ypos", "int", 0);
				conn.NewParameter("Insert", "bredde", "int", 0);
				conn.NewParameter("Insert", "hoyde", "int", 0);
				// ypos_l comes before bredde_l, hoyde_l and xpos_l, the order of the column list.
				// The registrations must keep that order rather than an x-first one.
				conn.NewParameter("Insert", "ypos_l", "int", 0);
				conn.NewParameter("Insert", "bredde_l", "int", 0);
				conn.NewParameter("Insert", "hoyde_l", "int", 0);
				conn.NewParameter("Insert", "xpos_l", "int", 0);
				conn.NewParameter("Insert", "webcol", "int", 0);
				conn.NewParameter("Insert", "webrow", "int", 0);
				conn.NewParameter("Insert", "defaultverdi", "varchar2", 30);
				conn.NewParameter("Insert", "modul", "varchar2", 30);
				conn.NewParameter("Insert", "brukerendret", "varchar2", 1);
				// isytype is the forty-ninth and last parameter.
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// The update text names plain objektledetekster, without KonfTableSuffix. The key has six
		/// columns, which appear both in SET as new values and in WHERE as old values.
		/// </summary>
		public static void Set_objektledetekster_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions for this statement: brukerid is the sixth "?", isytype the
				// forty-ninth, and the WHERE values run from the fiftieth (kategori) to the
				// fifty-fifth (brukerid).
				string s_sql = "Update objektledetekster set kategori = ?, nivaa = ?, variant = ?, " +
							   "feltnavn = ?, skjermopplosning = ?, brukerid = ?, ledetekst_no = ?, " +
							   "ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, " +
							   "ledetekst_fr = ?, felttype = ?, tabpage = ?, listtype = ?, lovtype = ?, " +
							   "lovsql = ?, validatetype = ?, validatesql = ?, sortering = ?, " +
							   "visformreport = ?, vis = ?, metadata = ?, tabellnavn = ?, obligatorisk = ?, " +
							   "font = ?, feltlengde = ?, oppdaterbart = ?, standard = ?, tooltip_no = ?, " +
							   "tooltip_en = ?, tooltip_se = ?, tooltip_de = ?, tooltip_es = ?, tooltip_fr = ?, " +
							   "xpos = ?, ypos = ?, bredde = ?, hoyde = ?, ypos_l = ?, bredde_l = ?, " +
							   "hoyde_l = ?, xpos_l = ?, webcol = ?, webrow = ?, defaultverdi = ?, modul = ?, " +
							   "brukerendret = ?, isytype = ? " +
							   "where kategori = ? and nivaa = ? and variant = ? and feltnavn = ? and " +
							   "skjermopplosning = ? and brukerid = ?";
	
				// There are 49 SET placeholders and 6 WHERE placeholders, so 55 parameters.
				conn.NewUpdateCommand(s_sql);
				// The six key columns lead SET, so their six NewParameterNew calls come first.
				conn.NewParameterNew("Update", "kategori", "varchar2", 60);
				conn.NewParameterNew("Update", "nivaa", "int", 0);
				conn.NewParameterNew("Update", "variant", "varchar2", 60);
				conn.NewParameterNew("Update", "feltnavn", "varchar2", 60);
				conn.NewParameterNew("Update", "skjermopplosning", "varchar2", 10);
				conn.NewParameterNew("Update", "brukerid", "varchar2", 10);
				// From ledetekst_no on, the columns are outside the key and use plain
				// NewParameter.
				conn.NewParameter("Update", "ledetekst_no", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_en", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_se", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_de", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_es", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_fr", "varchar2", 255);
				conn.NewParameter("Update", "felttype", "varchar2", 60);
				conn.NewParameter("Update", "tabpage", "varchar2", 60);
				conn.NewParameter("Update", "listtype", "varchar2", 60);
				conn.NewParameter("Update", "lovtype", "varchar2", 30);
				conn.NewParameter("Update", "lovsql", "varchar2", 4000);
				conn.NewParameter("Update", "validatetype", "varchar2", 10);
				conn.NewParameter("Update", "validatesql", "varchar2", 4000);
				conn.NewParameter("Update", "sortering", "int", 0);
				conn.NewParameter("Update", "visformreport", "varchar2", 1);
				conn.NewParameter("Update", "vis", "varchar2", 1);
				conn.NewParameter("Update", "metadata", "varchar2", 1);
				conn.NewParameter("Update", "tabellnavn", "varchar2", 255);
				conn.NewParameter("Update", "obligatorisk", "varchar2", 1);
				conn.NewParameter("Update", "font", "varchar2", 30);
				conn.NewParameter("Update", "feltlengde", "int", 0);
				conn.NewParameter("Update", "oppdaterbart", "varchar2", 1);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "tooltip_no", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_en", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_se", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_de", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_es", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_fr", "varchar2", 1000);
				conn.NewParameter("Update", "xpos", "int", 0);
				conn.NewParameter("Update", "ypos", "int", 0);
				conn.NewParameter("Update", "bredde", "int", 0);
				conn.NewParameter("Update", "hoyde", "int", 0);
				// ypos_l precedes xpos_l here too, matching the SET text.
				conn.NewParameter("Update", "ypos_l", "int", 0);
				conn.NewParameter("Update", "bredde_l", "int", 0);
				conn.NewParameter("Update", "hoyde_l", "int", 0);
				conn.NewParameter("Update", "xpos_l", "int", 0);
				conn.NewParameter("Update", "webcol", "int", 0);
				conn.NewParameter("Update", "webrow", "int", 0);
				conn.NewParameter("Update", "defaultverdi", "varchar2", 30);
				conn.NewParameter("Update", "modul", "varchar2", 30);
				conn.NewParameter("Update", "brukerendret", "varchar2", 1);
				// isytype, the forty-ninth parameter, ends the SET block.
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				// The old-value registrations start here, in WHERE order.
				conn.NewParameterOld("Update", "kategori", "varchar2", 60);
				conn.NewParameterOld("Update", "nivaa", "int", 0);
				conn.NewParameterOld("Update", "variant", "varchar2", 60);
				// feltnavn is registered with size 30 for the old-key binding, while the new-key
				// registration uses 60.
				conn.NewParameterOld("Update", "feltnavn", "varchar2", 30);
				// skjermopplosning and brukerid keep size 10 in both their new and old
				// registrations.
				conn.NewParameterOld("Update", "skjermopplosning", "varchar2", 10);
				conn.NewParameterOld("Update", "brukerid", "varchar2", 10);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// The delete's WHERE order is listnavn, indeks, listtype, brukerprofil, brukerid. The
		/// parameters below follow that order, not the column order used by the insert.
		/// </summary>
		public static void Set_listledetekster_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Five placeholders. The text ends one piece with "and " and starts the next with
				// " brukerid", giving a double space that SQL ignores.
				string s_sql = "Delete from listledetekster where listnavn = ? and indeks = ? and " +
							   "listtype = ? and brukerprofil = ? and " +
							   " brukerid = ?";
		
				conn.NewDeleteCommand(s_sql);
				// listnavn is registered with size 50 here. The insert and the new-key update
				// registration use 60.
				conn.NewParameter("Delete", "listnavn", "varchar2", 50);
				// indeks is the second WHERE placeholder and is bound as "int".
				conn.NewParameter("Delete", "indeks", "int", 0);
				// listtype, brukerprofil and brukerid are each size 10.
				conn.NewParameter("Delete", "listtype", "varchar2", 10);
				conn.NewParameter("Delete", "brukerprofil", "varchar2", 10);
				conn.NewParameter("Delete", "brukerid", "varchar2", 10);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 51 columns and 51 placeholders. The first five columns (listtype, listnavn,
		/// indeks, brukerprofil, brukerid) form the key.
		/// </summary>
		public static void Set_listledetekster_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: listtype is first, indeks third, radindeks seventeenth,
				// overskrift_no thirty-eighth and column_filter_mode fifty-first. There is no
				// space after the comma before column_filter_mode, which SQL accepts.
				string s_sql = "Insert into listledetekster (listtype, listnavn, indeks, brukerprofil, brukerid, " +
							   "tabellnavn, feltnavn, felttype, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, " +
							   "bredde_l, hoyde_l, radindeks, dspsql, listsql, defaultvalue, obligatorisk, " +
							   "kolonne, validatetype, validatesql, lovtype, lovsql, akkumulert, sorteringsindeks, " +
							   "sorteringsretning, maxlength, standard, ikonnavn, calculate, visformreport, " +
							   "vis, modul, brukerendret, overskrift_no, overskrift_en, overskrift_se, " + 
							   "overskrift_de, overskrift_es, overskrift_fr, tooltip_no, tooltip_en, tooltip_se, " +
							   "tooltip_de, tooltip_es, tooltip_fr, isytype,column_filter_mode)" +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
							   "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
	
				conn.NewInsertCommand(s_sql);
				// The insert binds the five key columns first, with listtype leading, while the
				// delete above starts with listnavn.
				conn.NewParameter("Insert", "listtype", "varchar2", 10);
				conn.NewParameter("Insert", "listnavn", "varchar2", 60);
				// indeks is the third value, bound as "int".
				conn.NewParameter("Insert", "indeks", "int", 0);
				conn.NewParameter("Insert", "brukerprofil", "varchar2", 10);
				conn.NewParameter("Insert", "brukerid", "varchar2", 10);
				conn.NewParameter("Insert", "tabellnavn", "varchar2", 255);
				conn.NewParameter("Insert", "feltnavn", "varchar2", 255);
				conn.NewParameter("Insert", "felttype", "varchar2", 60);
				// The eight layout integers from xpos to hoyde_l fill positions nine to sixteen.
				// Here xpos_l comes before ypos_l, unlike in objektledetekster.
				conn.NewParameter("Insert", "xpos", "int", 0);
				conn.NewParameter("Insert", "ypos", "int", 0);
				conn.NewParameter("Insert", "bredde", "int", 0);
				conn.NewParameter("Insert", "hoyde", "int", 0);
				conn.NewParameter("Insert", "xpos_l", "int", 0);
				conn.NewParameter("Insert", "ypos_l", "int", 0);
				conn.NewParameter("Insert", "bredde_l", "int", 0);
				conn.NewParameter("Insert", "hoyde_l", "int", 0);
				// radindeks is one more integer after the layout block, at position seventeen.
				conn.NewParameter("Insert", "radindeks", "int", 0);
				// dspsql and defaultvalue are 1000, and listsql, validatesql and lovsql are 4000.
				conn.NewParameter("Insert", "dspsql", "varchar2", 1000);
				conn.NewParameter("Insert", "listsql", "varchar2", 4000);
				conn.NewParameter("Insert", "defaultvalue", "varchar2", 1000);
				conn.NewParameter("Insert", "obligatorisk", "varchar2", 1);
				conn.NewParameter("Insert", "kolonne", "varchar2", 30);
				conn.NewParameter("Insert", "validatetype", "varchar2", 10);
				conn.NewParameter("Insert", "validatesql", "varchar2", 4000);
				conn.NewParameter("Insert", "lovtype", "varchar2", 30);
				conn.NewParameter("Insert", "lovsql", "varchar2", 4000);
				conn.NewParameter("Insert", "akkumulert", "varchar2", 1);
				conn.NewParameter("Insert", "sorteringsindeks", "int", 0);
				// sorteringsretning is the only size-4 column in this class.
				conn.NewParameter("Insert", "sorteringsretning", "varchar2", 4);
				conn.NewParameter("Insert", "maxlength", "int", 0);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				conn.NewParameter("Insert", "ikonnavn", "varchar2", 50);
				conn.NewParameter("Insert", "calculate", "varchar2", 30);
				conn.NewParameter("Insert", "visformreport", "varchar2", 1);
				conn.NewParameter("Insert", "vis", "varchar2", 1);
				conn.NewParameter("Insert", "modul", "varchar2", 30);
				conn.NewParameter("Insert", "brukerendret", "varchar2", 1);
				conn.NewParameter("Insert", "overskrift_no", "varchar2", 255);
				conn.NewParameter("Insert", "overskrift_en", "varchar2", 255);
				conn.NewParameter("Insert", "overskrift_se", "varchar2", 255);
				conn.NewParameter("Insert", "overskrift_de", "varchar2", 255);
				conn.NewParameter("Insert", "overskrift_es", "varchar2", 255);
				conn.NewParameter("Insert", "overskrift_fr", "varchar2", 255);
				conn.NewParameter("Insert", "tooltip_no", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_en", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_se", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_de", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_es", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_fr", "varchar2", 1000);
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
				// column_filter_mode is the fifty-first and last value, at size 20.
				conn.NewParameter("Insert", "column_filter_mode", "varchar2", 20);

			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 51 SET placeholders and 5 WHERE placeholders, so 56 parameters. In the WHERE
		/// clause, listtype comes first, unlike in the delete.
		/// </summary>
		public static void Set_listledetekster_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Fifty-six placeholders. Example: moving a row from indeks 3 to indeks 4 binds 4
				// at the third "?" and 3 at the fifty-fourth. The text has "tooltip_es= ?" without
				// a space before "=", which SQL accepts.
				string s_sql = "Update listledetekster set listtype = ?, listnavn = ?, indeks = ?, " +
							   "brukerprofil = ?, brukerid = ?, tabellnavn = ?, feltnavn = ?, felttype = ?, " +
							   "xpos = ?, ypos = ?, bredde = ?, hoyde = ?, xpos_l = ?, ypos_l = ?, " +
							   "bredde_l = ?, hoyde_l = ?, radindeks = ?, dspsql = ?, listsql = ?, " +
							   "defaultvalue = ?, obligatorisk = ?, kolonne = ?, validatetype = ?, " +
							   "validatesql = ?, lovtype = ?, lovsql = ?, akkumulert = ?, sorteringsindeks = ?, " +
							   "sorteringsretning = ?, maxlength = ?, standard = ?, ikonnavn = ?, calculate = ?, " +
							   "visformreport = ?, vis = ?, modul = ?, brukerendret = ?, " +
							   "overskrift_no = ?, overskrift_en = ?, overskrift_se = ?, overskrift_de = ?, " +
							   "overskrift_es = ?, overskrift_fr = ?, tooltip_no = ?, tooltip_en = ?, " +
							   "tooltip_se = ?, tooltip_de = ?, tooltip_es= ?, tooltip_fr = ?, isytype = ?, column_filter_mode = ? " +
							   "where listtype = ? and listnavn = ? and indeks = ? and brukerprofil = ? and " +
							   "brukerid = ?";

				// All 56 parameters below pass "Update".
				conn.NewUpdateCommand(s_sql);
				// The five key columns open SET in the same order as in the insert, so the five
				// NewParameterNew calls come first.
				conn.NewParameterNew("Update", "listtype", "varchar2", 10);
				conn.NewParameterNew("Update", "listnavn", "varchar2", 60);
				conn.NewParameterNew("Update", "indeks", "int", 0);
				conn.NewParameterNew("Update", "brukerprofil", "varchar2", 10);
				conn.NewParameterNew("Update", "brukerid", "varchar2", 10);
				// tabellnavn starts the non-key columns, which use plain NewParameter through
				// column_filter_mode.
				conn.NewParameter("Update", "tabellnavn", "varchar2", 255);
				conn.NewParameter("Update", "feltnavn", "varchar2", 255);
				conn.NewParameter("Update", "felttype", "varchar2", 60);
				conn.NewParameter("Update", "xpos", "int", 0);
				conn.NewParameter("Update", "ypos", "int", 0);
				conn.NewParameter("Update", "bredde", "int", 0);
				conn.NewParameter("Update", "hoyde", "int", 0);
				conn.NewParameter("Update", "xpos_l", "int", 0);
				conn.NewParameter("Update", "ypos_l", "int", 0);
				conn.NewParameter("Update", "bredde_l", "int", 0);
				conn.NewParameter("Update", "hoyde_l", "int", 0);
				conn.NewParameter("Update", "radindeks", "int", 0);
				conn.NewParameter("Update", "dspsql", "varchar2", 1000);
				conn.NewParameter("Update", "listsql", "varchar2", 4000);
				conn.NewParameter("Update", "defaultvalue", "varchar2", 1000);
				conn.NewParameter("Update", "obligatorisk", "varchar2", 1);
				conn.NewParameter("Update", "kolonne", "varchar2", 30);
				conn.NewParameter("Update", "validatetype", "varchar2", 10);
				conn.NewParameter("Update", "validatesql", "varchar2", 4000);
				conn.NewParameter("Update", "lovtype", "varchar2", 30);
				conn.NewParameter("Update", "lovsql", "varchar2", 4000);
				conn.NewParameter("Update", "akkumulert", "varchar2", 1);
				conn.NewParameter("Update", "sorteringsindeks", "int", 0);
				conn.NewParameter("Update", "sorteringsretning", "varchar2", 4);
				conn.NewParameter("Update", "maxlength", "int", 0);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "ikonnavn", "varchar2", 50);
				conn.NewParameter("Update", "calculate", "varchar2", 30);
				conn.NewParameter("Update", "visformreport", "varchar2", 1);
				conn.NewParameter("Update", "vis", "varchar2", 1);
				conn.NewParameter("Update", "modul", "varchar2", 30);
				conn.NewParameter("Update", "brukerendret", "varchar2", 1);
				conn.NewParameter("Update", "overskrift_no", "varchar2", 255);
				conn.NewParameter("Update", "overskrift_en", "varchar2", 255);
				conn.NewParameter("Update", "overskrift_se", "varchar2", 255);
				conn.NewParameter("Update", "overskrift_de", "varchar2", 255);
				conn.NewParameter("Update", "overskrift_es", "varchar2", 255);
				conn.NewParameter("Update", "overskrift_fr", "varchar2", 255);
				conn.NewParameter("Update", "tooltip_no", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_en", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_se", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_de", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_es", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_fr", "varchar2", 1000);
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				// column_filter_mode is the fifty-first SET value, just before the old-key block.
				conn.NewParameter("Update", "column_filter_mode", "varchar2", 20);
				
				// The old-key parameters follow the WHERE order: listtype, listnavn, indeks,
				// brukerprofil, brukerid.
				conn.NewParameterOld("Update", "listtype", "varchar2", 10);
				// The old listnavn uses size 50, the same size the delete gives listnavn.
				conn.NewParameterOld("Update", "listnavn", "varchar2", 50);
				conn.NewParameterOld("Update", "indeks", "int", 0);
				conn.NewParameterOld("Update", "brukerprofil", "varchar2", 10);
				conn.NewParameterOld("Update", "brukerid", "varchar2", 10);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// felttype alone is the key of jt_felttyper.
		/// </summary>
		public static void Set_jt_felttyper_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// One placeholder on felttype.
				string s_sql = "Delete from jt_felttyper where felttype = ?";
		
				conn.NewDeleteCommand(s_sql);
				// felttype is size 30 in all three jt_felttyper commands.
				conn.NewParameter("Delete", "felttype", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		public static void Set_jt_felttyper_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Two columns and two placeholders.
				string s_sql = "Insert into jt_felttyper (felttype, navn)" +
							   "values(?, ?)";
	
				conn.NewInsertCommand(s_sql);
				// felttype and navn are both varchar2 of size 30.
				conn.NewParameter("Insert", "felttype", "varchar2", 30);
				conn.NewParameter("Insert", "navn", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 3 parameters: felttype (new), navn, felttype (old).
		/// </summary>
		public static void Set_jt_felttyper_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Three placeholders. Changing felttype from "A" to "B" binds "B" first and "A"
				// third.
				string s_sql = "Update jt_felttyper set felttype = ?, navn = ? " +
							   "where felttype = ?";
	
				conn.NewUpdateCommand(s_sql);
				conn.NewParameterNew("Update", "felttype", "varchar2", 30);
				conn.NewParameter("Update", "navn", "varchar2", 30);
				// The old felttype fills the WHERE placeholder.
				conn.NewParameterOld("Update", "felttype", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// table_name alone is the key of jt_codevalidation.
		/// </summary>
		public static void Set_jt_codevalidation_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// One placeholder on table_name.
				string s_sql = "Delete from jt_codevalidation where table_name = ?";
	
				conn.NewDeleteCommand(s_sql);
				// table_name is size 30 in all three jt_codevalidation commands.
				conn.NewParameter("Delete", "table_name", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		public static void Set_jt_codevalidation_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Five columns and five placeholders.
				string s_sql = "Insert into jt_codevalidation (table_name, fk_msg_no, delete_msg_no, " +
							   "validate_sql, standard)" +
							   "values(?, ?, ?, ?, ?)";

				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "table_name", "varchar2", 30);
				// fk_msg_no and delete_msg_no are bound as text of size 255, not as numbers.
				conn.NewParameter("Insert", "fk_msg_no", "varchar2", 255);
				conn.NewParameter("Insert", "delete_msg_no", "varchar2", 255);
				// validate_sql is the widest column here, at 500.
				conn.NewParameter("Insert", "validate_sql", "varchar2", 500);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// table_name is bound as new in SET and as old in WHERE, so a row can be renamed.
		/// </summary>
		public static void Set_jt_codevalidation_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Six placeholders: five after SET and one after WHERE.
				string s_sql = "Update jt_codevalidation set table_name = ?, fk_msg_no = ?, delete_msg_no = ?, " +
							   "validate_sql = ?, standard = ? where table_name = ?";

				conn.NewUpdateCommand(s_sql);
				// table_name comes first as its new value, and its old value is the sixth
				// parameter.
				conn.NewParameterNew("Update", "table_name", "varchar2", 30);
				conn.NewParameter("Update", "fk_msg_no", "varchar2", 255);
				conn.NewParameter("Update", "delete_msg_no", "varchar2", 255);
				conn.NewParameter("Update", "validate_sql", "varchar2", 500);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameterOld("Update", "table_name", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// objtypeid alone is the key of jt_objsamlemapper.
		/// </summary>
		public static void Set_jt_objsamlemapper_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// One placeholder on objtypeid.
				string s_sql = "Delete from jt_objsamlemapper where objtypeid = ?";
	
				conn.NewDeleteCommand(s_sql);
				// objtypeid is size 60 here and in the insert.
				conn.NewParameter("Delete", "objtypeid", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		public static void Set_jt_objsamlemapper_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Six columns and six placeholders. The column named sql is an ordinary column of
				// this table.
				string s_sql = "Insert into jt_objsamlemapper (objtypeid, navn, sql, standard, isytype, modul)" +
							   "values(?, ?, ?, ?, ?, ?)";
	
				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "objtypeid", "varchar2", 60);
				conn.NewParameter("Insert", "navn", "varchar2", 60);
				// sql is the widest column, at 1000.
				conn.NewParameter("Insert", "sql", "varchar2", 1000);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
				conn.NewParameter("Insert", "modul", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// objtypeid is the only key. The old-key parameter is registered with size 30, while the
		/// new one uses 60.
		/// </summary>
		public static void Set_jt_objsamlemapper_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Seven placeholders. Renaming objtypeid binds the new value first and the old
				// value seventh.
				string s_sql = "Update jt_objsamlemapper set objtypeid = ?, navn = ?, sql = ?, standard = ?, " +
							   "isytype = ?, modul = ? " +
				               "where objtypeid = ?";
	
				conn.NewUpdateCommand(s_sql);
				// objtypeid is bound as its new value at size 60.
				conn.NewParameterNew("Update", "objtypeid", "varchar2", 60);
				conn.NewParameter("Update", "navn", "varchar2", 60);
				conn.NewParameter("Update", "sql", "varchar2", 1000);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				conn.NewParameter("Update", "modul", "varchar2", 30);
				conn.NewParameterOld("Update", "objtypeid", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// The delete binds through NewParameterOld. A deleted DataRow only carries its original
		/// values, so the key is read from those.
		/// </summary>
		public static void Set_brukersporringer_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Three placeholders: brukerid, indeks, kategori.
				string s_sql = "Delete from brukersporringer where brukerid = ? and indeks = ? and kategori = ?";
			
				conn.NewDeleteCommand(s_sql);
				// Unlike most deletes in this class, all three parameters here use NewParameterOld
				// rather than plain NewParameter.
				conn.NewParameterOld("Delete", "brukerid", "varchar2", 30);
				// indeks is bound as "int".
				conn.NewParameterOld("Delete", "indeks", "int", 0);
				conn.NewParameterOld("Delete", "kategori", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}

		/// <summary>
		/// This is the same delete with an added "indeks &gt; 0" condition. Rows whose indeks is 0
		/// or negative are never removed by this command, even when the other keys match.
		/// </summary>
		public static void Set_Default_brukersporringer_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked case: a row with brukerid "U", indeks 0 and kategori "K" matches the
				// three placeholders but fails "indeks > 0", so it stays. The same row with indeks
				// 5 is removed.
				string s_sql = "Delete from brukersporringer where brukerid = ? and indeks = ? and kategori = ? and indeks > 0";
			
				// The parameters bind brukerid, indeks and kategori in WHERE order. The literal
				// "indeks > 0" takes no parameter.
				conn.NewDeleteCommand(s_sql);
				conn.NewParameterOld("Delete", "brukerid", "varchar2", 30);
				conn.NewParameterOld("Delete", "indeks", "int", 0);
				conn.NewParameterOld("Delete", "kategori", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 27 columns and 27 placeholders. xml_id and parent_objectid are bound as
		/// integers.
		/// </summary>
		public static void Set_brukersporringer_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: indeks is second, navn_no fifth, xml_id eleventh, sql_tekst
				// thirteenth, tooltip_fr twenty-sixth and isytype twenty-seventh. The values list
				// has twenty placeholders on its first line and seven on its second.
				string s_sql = "Insert into brukersporringer (brukerid, indeks, kategori, navn, navn_no, " +
							   "navn_en, navn_se, navn_de, navn_es, navn_fr, " +
							   "xml_id, parent_objectid, sql_tekst, objvariant, objtabell, avdeling, " +
							   "parent_category, vistoolbar, apptype, standard, tooltip_no, tooltip_en, " +
							   "tooltip_se, tooltip_de, tooltip_es, tooltip_fr, isytype) " +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
							   "?, ?, ?, ?, ?, ?, ?)";
				
				// Twenty-seven "Insert" parameters follow.
				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "brukerid", "varchar2", 30);
				conn.NewParameter("Insert", "indeks", "int", 0);
				conn.NewParameter("Insert", "kategori", "varchar2", 60);
				// navn and the six suffixed navn columns are each 255.
				conn.NewParameter("Insert", "navn", "varchar2", 255);
				conn.NewParameter("Insert", "navn_no", "varchar2", 255);
				conn.NewParameter("Insert", "navn_en", "varchar2", 255);
				conn.NewParameter("Insert", "navn_se", "varchar2", 255);
				conn.NewParameter("Insert", "navn_de", "varchar2", 255);
				conn.NewParameter("Insert", "navn_es", "varchar2", 255);
				conn.NewParameter("Insert", "navn_fr", "varchar2", 255);
				// xml_id and parent_objectid come right after the navn block, at positions eleven
				// and twelve.
				conn.NewParameter("Insert", "xml_id", "int", 0);
				conn.NewParameter("Insert", "parent_objectid", "int", 0);
				// sql_tekst is the widest column, at 4000.
				conn.NewParameter("Insert", "sql_tekst", "varchar2", 4000);
				conn.NewParameter("Insert", "objvariant", "varchar2", 60);
				conn.NewParameter("Insert", "objtabell", "varchar2", 30);
				conn.NewParameter("Insert", "avdeling", "varchar2", 10);
				conn.NewParameter("Insert", "parent_category", "varchar2", 60);
				conn.NewParameter("Insert", "vistoolbar", "varchar2", 10);
				conn.NewParameter("Insert", "apptype", "varchar2", 30);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				// The tooltip columns come after standard here, while the select statements list
				// them after xml_id. The column order in a select has no effect on the insert's
				// positions.
				conn.NewParameter("Insert", "tooltip_no", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_en", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_se", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_de", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_es", "varchar2", 1000);
				conn.NewParameter("Insert", "tooltip_fr", "varchar2", 1000);
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 27 SET placeholders and 3 WHERE placeholders, so 30 parameters. brukerid,
		/// indeks and kategori are bound first as new values and last as old values.
		/// </summary>
		public static void Set_brukersporringer_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Thirty placeholders. Example: moving a row from indeks 1 to indeks 2 binds 2 at
				// the second "?" and 1 at the twenty-ninth.
				string s_sql = "Update brukersporringer set brukerid = ?, indeks = ?, kategori = ?, navn = ?, " +
							   "navn_no = ?, navn_en = ?, navn_se = ?, navn_de = ?, navn_es = ?, navn_fr = ?, " +
							   "xml_id = ?, parent_objectid = ?, sql_tekst = ?, objvariant = ?, " +
							   "objtabell = ?, avdeling = ?, parent_category = ?, vistoolbar = ?, " +
							   "apptype = ?, standard = ?, tooltip_no = ?, tooltip_en = ?, tooltip_se = ?, " +
							   "tooltip_de = ?, tooltip_es = ?, tooltip_fr = ?, isytype = ? " +
							   "where brukerid = ? and indeks = ? and kategori = ?";

				conn.NewUpdateCommand(s_sql);
				// brukerid, indeks and kategori are bound as new values, in SET order.
				conn.NewParameterNew("Update", "brukerid", "varchar2", 30);
				conn.NewParameterNew("Update", "indeks", "int", 0);
				conn.NewParameterNew("Update", "kategori", "varchar2", 60);
				// navn is the first non-key column, and plain NewParameter runs from here to
				// isytype.
				conn.NewParameter("Update", "navn", "varchar2", 255);
				conn.NewParameter("Update", "navn_no", "varchar2", 255);
				conn.NewParameter("Update", "navn_en", "varchar2", 255);
				conn.NewParameter("Update", "navn_se", "varchar2", 255);
				conn.NewParameter("Update", "navn_de", "varchar2", 255);
				conn.NewParameter("Update", "navn_es", "varchar2", 255);
				conn.NewParameter("Update", "navn_fr", "varchar2", 255);
				conn.NewParameter("Update", "xml_id", "int", 0);
				conn.NewParameter("Update", "parent_objectid", "int", 0);
				conn.NewParameter("Update", "sql_tekst", "varchar2", 4000);
				conn.NewParameter("Update", "objvariant", "varchar2", 60);
				conn.NewParameter("Update", "objtabell", "varchar2", 30);
				conn.NewParameter("Update", "avdeling", "varchar2", 10);
				conn.NewParameter("Update", "parent_category", "varchar2", 60);
				conn.NewParameter("Update", "vistoolbar", "varchar2", 10);
				conn.NewParameter("Update", "apptype", "varchar2", 30);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "tooltip_no", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_en", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_se", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_de", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_es", "varchar2", 1000);
				conn.NewParameter("Update", "tooltip_fr", "varchar2", 1000);
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				// The old key fills placeholders twenty-eight to thirty.
				conn.NewParameterOld("Update", "brukerid", "varchar2", 30);
				conn.NewParameterOld("Update", "indeks", "int", 0);
				conn.NewParameterOld("Update", "kategori", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}
		

		/// <summary>
		/// The key is apptype plus modul. The same modul value can exist once per apptype.
		/// </summary>
		public static void Set_jtmoduler_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Two placeholders, apptype then modul.
				string s_sql = "Delete from jtmoduler where apptype = ? and modul = ?";
		
				conn.NewDeleteCommand(s_sql);
				// Both key columns are size 30.
				conn.NewParameter("Delete", "apptype", "varchar2", 30);
				conn.NewParameter("Delete", "modul", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 19 columns and 19 placeholders.
		/// </summary>
		public static void Set_jtmoduler_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: indeks is third, ikonnavn tenth, startsql fourteenth and
				// isytype nineteenth.
				string s_sql = "Insert into jtmoduler (apptype, modul, indeks, modulnavn_no, modulnavn_en, " +
							   "modulnavn_se, modulnavn_de, modulnavn_es, modulnavn_fr, ikonnavn, jt6modul, " +
							   "starttype, startparam, startsql, standard, detaljvisning, modulrettighet, " +
							   "modulgruppe, isytype)" +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "apptype", "varchar2", 30);
				conn.NewParameter("Insert", "modul", "varchar2", 30);
				// indeks is the only integer of this table.
				conn.NewParameter("Insert", "indeks", "int", 0);
				// The six modulnavn columns take positions four to nine at size 255.
				conn.NewParameter("Insert", "modulnavn_no", "varchar2", 255);
				conn.NewParameter("Insert", "modulnavn_en", "varchar2", 255);
				conn.NewParameter("Insert", "modulnavn_se", "varchar2", 255);
				conn.NewParameter("Insert", "modulnavn_de", "varchar2", 255);
				conn.NewParameter("Insert", "modulnavn_es", "varchar2", 255);
				conn.NewParameter("Insert", "modulnavn_fr", "varchar2", 255);
				conn.NewParameter("Insert", "ikonnavn", "varchar2", 30);
				conn.NewParameter("Insert", "jt6modul", "varchar2", 30);
				conn.NewParameter("Insert", "starttype", "varchar2", 255);
				conn.NewParameter("Insert", "startparam", "varchar2", 255);
				// startsql is the widest column, at 500.
				conn.NewParameter("Insert", "startsql", "varchar2", 500);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				conn.NewParameter("Insert", "detaljvisning", "varchar2", 255);
				conn.NewParameter("Insert", "modulrettighet", "varchar2", 30);
				conn.NewParameter("Insert", "modulgruppe", "varchar2", 30);
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 19 SET placeholders and 2 WHERE placeholders. apptype and modul are bound as
		/// new values first and as old values last.
		/// </summary>
		public static void Set_jtmoduler_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Twenty-one placeholders. Moving a row from modul "M1" to "M2" binds "M2" at the
				// second "?" and "M1" at the twenty-first.
				string s_sql = "Update jtmoduler set apptype = ?, modul = ?, indeks = ?, modulnavn_no = ?, " +
							   "modulnavn_en = ?, modulnavn_se = ?, modulnavn_de = ?, modulnavn_es = ?, " +
					           "modulnavn_fr = ?, ikonnavn = ?, jt6modul = ?, starttype = ?, startparam = ?, " +
					           "startsql = ?, standard = ?, detaljvisning = ?, modulrettighet = ?, " +
					           "modulgruppe = ?, isytype = ? " +
					           "where apptype = ? and modul = ?";

				conn.NewUpdateCommand(s_sql);
				// apptype and modul, the two key columns, are bound as new values.
				conn.NewParameterNew("Update", "apptype", "varchar2", 30);
				conn.NewParameterNew("Update", "modul", "varchar2", 30);
				// indeks is not part of the key here, so it has one plain registration.
				conn.NewParameter("Update", "indeks", "int", 0);
				conn.NewParameter("Update", "modulnavn_no", "varchar2", 255);
				conn.NewParameter("Update", "modulnavn_en", "varchar2", 255);
				conn.NewParameter("Update", "modulnavn_se", "varchar2", 255);
				conn.NewParameter("Update", "modulnavn_de", "varchar2", 255);
				conn.NewParameter("Update", "modulnavn_es", "varchar2", 255);
				conn.NewParameter("Update", "modulnavn_fr", "varchar2", 255);
				conn.NewParameter("Update", "ikonnavn", "varchar2", 30);
				conn.NewParameter("Update", "jt6modul", "varchar2", 30);
				conn.NewParameter("Update", "starttype", "varchar2", 255);
				conn.NewParameter("Update", "startparam", "varchar2", 255);
				conn.NewParameter("Update", "startsql", "varchar2", 500);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "detaljvisning", "varchar2", 255);
				conn.NewParameter("Update", "modulrettighet", "varchar2", 30);
				conn.NewParameter("Update", "modulgruppe", "varchar2", 30);
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				// The old apptype and modul fill WHERE placeholders twenty and twenty-one.
				conn.NewParameterOld("Update", "apptype", "varchar2", 30);
				conn.NewParameterOld("Update", "modul", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// The key is apptype plus modulgruppe.
		/// </summary>
		public static void Set_jtmodulgrupper_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Two placeholders, apptype then modulgruppe.
				string s_sql = "Delete from jtmodulgrupper where apptype = ? and modulgruppe = ?";
	
				conn.NewDeleteCommand(s_sql);
				// Both key columns are size 30.
				conn.NewParameter("Delete", "apptype", "varchar2", 30);
				conn.NewParameter("Delete", "modulgruppe", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 13 columns and 13 placeholders.
		/// </summary>
		public static void Set_jtmodulgrupper_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: indeks is third, the six modulgruppenavn columns are fourth to
				// ninth, and isytype is thirteenth.
				string s_sql = "Insert into jtmodulgrupper (apptype, modulgruppe, indeks, modulgruppenavn_no, " +
							   "modulgruppenavn_en, modulgruppenavn_se, modulgruppenavn_de, modulgruppenavn_es, " +
							   "modulgruppenavn_fr, jt6modul, standard, modulrettighet, isytype)" +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "apptype", "varchar2", 30);
				conn.NewParameter("Insert", "modulgruppe", "varchar2", 30);
				// indeks is bound as "int".
				conn.NewParameter("Insert", "indeks", "int", 0);
				conn.NewParameter("Insert", "modulgruppenavn_no", "varchar2", 255);
				conn.NewParameter("Insert", "modulgruppenavn_en", "varchar2", 255);
				conn.NewParameter("Insert", "modulgruppenavn_se", "varchar2", 255);
				conn.NewParameter("Insert", "modulgruppenavn_de", "varchar2", 255);
				conn.NewParameter("Insert", "modulgruppenavn_es", "varchar2", 255);
				conn.NewParameter("Insert", "modulgruppenavn_fr", "varchar2", 255);
				// jt6modul, standard and modulrettighet come between the name columns and isytype,
				// in column-list order.
				conn.NewParameter("Insert", "jt6modul", "varchar2", 30);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				conn.NewParameter("Insert", "modulrettighet", "varchar2", 30);
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 13 SET placeholders and 2 WHERE placeholders, so 15 parameters.
		/// </summary>
		public static void Set_jtmodulgrupper_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Fifteen placeholders. The old apptype binds at the fourteenth and the old
				// modulgruppe at the fifteenth.
				string s_sql = "Update jtmodulgrupper set apptype = ?, modulgruppe = ?, indeks = ?, " +
							   "modulgruppenavn_no = ?, modulgruppenavn_en = ?, modulgruppenavn_se = ?, " +
							   "modulgruppenavn_de = ?, modulgruppenavn_es = ?, modulgruppenavn_fr = ?, " +
							   "jt6modul = ?, standard = ?, modulrettighet = ?, isytype = ? " +
							   "where apptype = ? and modulgruppe = ?";
	
				conn.NewUpdateCommand(s_sql);
				// The two key columns come first, as new values.
				conn.NewParameterNew("Update", "apptype", "varchar2", 30);
				conn.NewParameterNew("Update", "modulgruppe", "varchar2", 30);
				conn.NewParameter("Update", "indeks", "int", 0);
				conn.NewParameter("Update", "modulgruppenavn_no", "varchar2", 255);
				conn.NewParameter("Update", "modulgruppenavn_en", "varchar2", 255);
				conn.NewParameter("Update", "modulgruppenavn_se", "varchar2", 255);
				conn.NewParameter("Update", "modulgruppenavn_de", "varchar2", 255);
				conn.NewParameter("Update", "modulgruppenavn_es", "varchar2", 255);
				conn.NewParameter("Update", "modulgruppenavn_fr", "varchar2", 255);
				conn.NewParameter("Update", "jt6modul", "varchar2", 30);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "modulrettighet", "varchar2", 30);
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				// The old values follow in WHERE order.
				conn.NewParameterOld("Update", "apptype", "varchar2", 30);
				conn.NewParameterOld("Update", "modulgruppe", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
		
		
		/// <summary>
		/// The key is label plus kategori, each limited to 10 characters.
		/// </summary>
		public static void Set_reslabels_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Two placeholders, label then kategori.
				string s_sql = "Delete from reslabels where label = ? and kategori = ?";
	
				conn.NewDeleteCommand(s_sql);
				// label and kategori are both size 10.
				conn.NewParameter("Delete", "label", "varchar2", 10);
				conn.NewParameter("Delete", "kategori", "varchar2", 10);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 10 columns and 10 placeholders.
		/// </summary>
		public static void Set_reslabels_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: sortering is third, beskrivelse_no fourth and labelfarge
				// tenth.
				string s_sql = "Insert into reslabels (label, kategori, sortering, beskrivelse_no, " +
							   "beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, " +
							   "labelfarge)" +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "label", "varchar2", 10);
				conn.NewParameter("Insert", "kategori", "varchar2", 10);
				// sortering is the only integer of this table.
				conn.NewParameter("Insert", "sortering", "int", 0);
				conn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				conn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				conn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				conn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				conn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				conn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				// labelfarge, at size 30, is the tenth and last value.
				conn.NewParameter("Insert", "labelfarge", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 10 SET placeholders and 2 WHERE placeholders, so 12 parameters.
		/// </summary>
		public static void Set_reslabels_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Twelve placeholders. Changing kategori from "K1" to "K2" binds "K2" at the
				// second "?" and "K1" at the twelfth.
				string s_sql = "Update reslabels set label = ?, kategori = ?, sortering = ?, beskrivelse_no = ?, " +
							   "beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, " +
					           "beskrivelse_fr = ?, labelfarge = ? where label = ? and kategori = ?";
	
				conn.NewUpdateCommand(s_sql);
				// label and kategori, the two key columns, are bound as new values.
				conn.NewParameterNew("Update", "label", "varchar2", 10);
				conn.NewParameterNew("Update", "kategori", "varchar2", 10);
				conn.NewParameter("Update", "sortering", "int", 0);
				conn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				conn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				conn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				conn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				conn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				conn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				conn.NewParameter("Update", "labelfarge", "varchar2", 30);
				// The old label and kategori fill the eleventh and twelfth placeholders.
				conn.NewParameterOld("Update", "label", "varchar2", 10);
				conn.NewParameterOld("Update", "kategori", "varchar2", 10);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// The key is status plus kategori, each limited to 10 characters.
		/// </summary>
		public static void Set_resstatuses_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Two placeholders, status then kategori.
				string s_sql = "Delete from resstatuses where status = ? and kategori = ?";
	
				conn.NewDeleteCommand(s_sql);
				// status and kategori are each size 10.
				conn.NewParameter("Delete", "status", "varchar2", 10);
				conn.NewParameter("Delete", "kategori", "varchar2", 10);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 10 columns and 10 placeholders, the same layout as reslabels with statusfarge
		/// in place of labelfarge.
		/// </summary>
		public static void Set_resstatuses_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: status is first, sortering third and statusfarge tenth.
				string s_sql = "Insert into resstatuses (status, kategori, sortering, beskrivelse_no, " +
							   "beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, " +
							   "statusfarge)" +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "status", "varchar2", 10);
				conn.NewParameter("Insert", "kategori", "varchar2", 10);
				// sortering is bound as "int" at position three.
				conn.NewParameter("Insert", "sortering", "int", 0);
				conn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				conn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				conn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				conn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				conn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				conn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				// statusfarge is size 30, the same as labelfarge in reslabels.
				conn.NewParameter("Insert", "statusfarge", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// There are 10 SET placeholders and 2 WHERE placeholders, so 12 parameters.
		/// </summary>
		public static void Set_resstatuses_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Twelve placeholders, and the WHERE values are the eleventh and twelfth.
				string s_sql = "Update resstatuses set status = ?, kategori = ?, sortering = ?, beskrivelse_no = ?, " +
							   "beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, " +
							   "beskrivelse_fr = ?, statusfarge = ? where status = ? and kategori = ?";
	
				conn.NewUpdateCommand(s_sql);
				// status and kategori are bound as new values.
				conn.NewParameterNew("Update", "status", "varchar2", 10);
				conn.NewParameterNew("Update", "kategori", "varchar2", 10);
				conn.NewParameter("Update", "sortering", "int", 0);
				conn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				conn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				conn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				conn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				conn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				conn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				conn.NewParameter("Update", "statusfarge", "varchar2", 30);
				// The old status and kategori follow, in WHERE order.
				conn.NewParameterOld("Update", "status", "varchar2", 10);
				conn.NewParameterOld("Update", "kategori", "varchar2", 10);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// parametername alone is the key of jtparameters.
		/// </summary>
		public static void Set_jtparameters_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// One placeholder on parametername.
				string s_sql = "Delete from jtparameters where parametername = ?";
	
				conn.NewDeleteCommand(s_sql);
				// parametername is size 60 in all three jtparameters commands.
				conn.NewParameter("Delete", "parametername", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 11 columns and 11 placeholders.
		/// </summary>
		public static void Set_jtparameters_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: parametervalue is second, standard third, description_no
				// fourth and modul eleventh.
				string s_sql = "Insert into jtparameters (parametername, parametervalue, standard, description_no, " +
							   "description_en, description_se, description_de, description_es, description_fr, " +
							   "isytype, modul)" +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "parametername", "varchar2", 60);
				// parametervalue is bound as varchar2 of size 255, second in the list.
				conn.NewParameter("Insert", "parametervalue", "varchar2", 255);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				// The six description columns are 1000 each, at positions four to nine.
				conn.NewParameter("Insert", "description_no", "varchar2", 1000);
				conn.NewParameter("Insert", "description_en", "varchar2", 1000);
				conn.NewParameter("Insert", "description_se", "varchar2", 1000);
				conn.NewParameter("Insert", "description_de", "varchar2", 1000);
				conn.NewParameter("Insert", "description_es", "varchar2", 1000);
				conn.NewParameter("Insert", "description_fr", "varchar2", 1000);
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
				conn.NewParameter("Insert", "modul", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 11 SET placeholders and 1 WHERE placeholder, so 12 parameters.
		/// </summary>
		public static void Set_jtparameters_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Twelve placeholders. Renaming a parameter from "P1" to "P2" binds "P2" first and
				// "P1" twelfth.
				string s_sql = "Update jtparameters set parametername = ?, parametervalue = ?, standard = ?, " +
							   "description_no = ?, description_en = ?, description_se = ?, description_de = ?, " +
							   "description_es = ?, description_fr = ?, isytype = ?, modul = ? " +
							   "where parametername = ?";
	
				conn.NewUpdateCommand(s_sql);
				// parametername is the single key column, so only it gets NewParameterNew.
				conn.NewParameterNew("Update", "parametername", "varchar2", 60);
				conn.NewParameter("Update", "parametervalue", "varchar2", 255);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "description_no", "varchar2", 1000);
				conn.NewParameter("Update", "description_en", "varchar2", 1000);
				conn.NewParameter("Update", "description_se", "varchar2", 1000);
				conn.NewParameter("Update", "description_de", "varchar2", 1000);
				conn.NewParameter("Update", "description_es", "varchar2", 1000);
				conn.NewParameter("Update", "description_fr", "varchar2", 1000);
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				conn.NewParameter("Update", "modul", "varchar2", 30);
				// The old parametername fills the WHERE placeholder.
				conn.NewParameterOld("Update", "parametername", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// The key is kategori plus nivaa.
		/// </summary>
		public static void Set_t200obj_hier_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Two placeholders, kategori then nivaa.
				string s_sql = "Delete from t200obj_hier where kategori = ? and nivaa = ?";
	
				conn.NewDeleteCommand(s_sql);
				// kategori is size 10 in this table, while objektkonfig and objektledetekster give
				// their kategori 60.
				conn.NewParameter("Delete", "kategori", "varchar2", 10);
				// nivaa is bound as "int".
				conn.NewParameter("Delete", "nivaa", "int", 0);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 10 columns and 10 placeholders.
		/// </summary>
		public static void Set_t200obj_hier_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Ten columns and ten placeholders, and the six ledetekst columns fill positions
				// five to ten.
				string s_sql = "Insert into t200obj_hier (kategori, nivaa, objtype, viseikode, ledetekst_no, " +
							   "ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr)" +
				               "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
	
				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "kategori", "varchar2", 10);
				conn.NewParameter("Insert", "nivaa", "int", 0);
				// objtype is text at 255, and viseikode is a single character.
				conn.NewParameter("Insert", "objtype", "varchar2", 255);
				conn.NewParameter("Insert", "viseikode", "varchar2", 1);
				conn.NewParameter("Insert", "ledetekst_no", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_en", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_se", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_de", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_es", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_fr", "varchar2", 255);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 10 SET placeholders and 2 WHERE placeholders, so 12 parameters.
		/// </summary>
		public static void Set_t200obj_hier_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Twelve placeholders. Moving a row from nivaa 1 to nivaa 2 binds 2 at the second
				// "?" and 1 at the twelfth.
				string s_sql = "Update t200obj_hier set kategori = ?, nivaa = ?, objtype = ?, viseikode = ?, " +
							   "ledetekst_no = ?, ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, " +
							   "ledetekst_es = ?, ledetekst_fr = ? where kategori = ? and nivaa = ?";
	
				conn.NewUpdateCommand(s_sql);
				// kategori and nivaa are bound as new values.
				conn.NewParameterNew("Update", "kategori", "varchar2", 10);
				conn.NewParameterNew("Update", "nivaa", "int", 0);
				conn.NewParameter("Update", "objtype", "varchar2", 255);
				conn.NewParameter("Update", "viseikode", "varchar2", 1);
				conn.NewParameter("Update", "ledetekst_no", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_en", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_se", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_de", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_es", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_fr", "varchar2", 255);
				// The old key follows in WHERE order.
				conn.NewParameterOld("Update", "kategori", "varchar2", 10);
				conn.NewParameterOld("Update", "nivaa", "int", 0);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// Registers nothing for dbupdatelog deletes.
		/// </summary>
		public static void Set_dbupdatelog_DeleteCommand(DatabaseHandler conn)
		{
		}
	
	
		/// <summary>
		/// The insert text is registered with NewUpdateCommand, and its parameters with "Update".
		/// It therefore occupies the handler's update slot, not its insert slot. dbupdatelog does
		/// not appear in SaveOneTable's dispatch.
		/// </summary>
		public static void Set_dbupdatelog_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Four columns and four placeholders, in the order dato_oppdatert, gml_dbversjon,
				// ny_dbversjon, appversjon.
				string s_sql = "insert into dbupdatelog (dato_oppdatert, gml_dbversjon, ny_dbversjon, appversjon) " +
                               "values (?, ?, ?, ?)";
	
				conn.NewUpdateCommand(s_sql);
				// dato_oppdatert is bound as a date with size 0.
				conn.NewParameter("Update", "dato_oppdatert", "date", 0);
				// The three remaining columns are text at size 255.
				conn.NewParameter("Update", "gml_dbversjon", "varchar2", 255);
				conn.NewParameter("Update", "ny_dbversjon", "varchar2", 255);
				conn.NewParameter("Update", "appversjon", "varchar2", 255);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// Registers nothing for dbupdatelog updates.
		/// </summary>
		public static void Set_dbupdatelog_UpdateCommand(DatabaseHandler conn)
		{
		}

		
		/// <summary>
		/// The key has four columns: modul, rotnodekode, rotnodekategori and rotnodetype.
		/// rotnodenivaa and rotnodevariant are not part of it.
		/// </summary>
		public static void Set_jtrotnoder_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Four placeholders in the order modul, rotnodekode, rotnodekategori, rotnodetype.
				string s_sql = "Delete from jtrotnoder where modul = ? and " +
		                       "rotnodekode = ? and rotnodekategori = ? and rotnodetype = ?";

				conn.NewDeleteCommand(s_sql);
				// modul is 30, rotnodekode 100, and rotnodekategori and rotnodetype 60. The insert
				// and the update use the same sizes.
				conn.NewParameter("Delete", "modul", "varchar2", 30);
				conn.NewParameter("Delete", "rotnodekode", "varchar2", 100);
				conn.NewParameter("Delete", "rotnodekategori", "varchar2", 60);
				conn.NewParameter("Delete", "rotnodetype", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 20 columns and 20 placeholders.
		/// </summary>
		public static void Set_jtrotnoder_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: rotnodenivaa is fourth, rotnodetype fifth, indeks sixteenth
				// and show_detail_form twentieth.
				string s_sql = "Insert into jtrotnoder (modul, rotnodekode, rotnodekategori, rotnodenivaa, " +
							   "rotnodetype, rotnodevariant, rotnodenavn_no, rotnodenavn_en, rotnodenavn_se, " +
							   "rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, icon1, icon2, canexpand, " +
							   "indeks, userqueryid, standard, modulrettighet, show_detail_form)" +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
		
				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "modul", "varchar2", 30);
				conn.NewParameter("Insert", "rotnodekode", "varchar2", 100);
				conn.NewParameter("Insert", "rotnodekategori", "varchar2", 60);
				// rotnodenivaa is an integer between two key columns, but it is not part of the
				// delete's key.
				conn.NewParameter("Insert", "rotnodenivaa", "int", 0);
				conn.NewParameter("Insert", "rotnodetype", "varchar2", 60);
				conn.NewParameter("Insert", "rotnodevariant", "varchar2", 60);
				// The six rotnodenavn columns are size 60 here, at positions seven to twelve.
				conn.NewParameter("Insert", "rotnodenavn_no", "varchar2", 60);
				conn.NewParameter("Insert", "rotnodenavn_en", "varchar2", 60);
				conn.NewParameter("Insert", "rotnodenavn_se", "varchar2", 60);
				conn.NewParameter("Insert", "rotnodenavn_de", "varchar2", 60);
				conn.NewParameter("Insert", "rotnodenavn_es", "varchar2", 60);
				conn.NewParameter("Insert", "rotnodenavn_fr", "varchar2", 60);
				conn.NewParameter("Insert", "icon1", "varchar2", 30);
				conn.NewParameter("Insert", "icon2", "varchar2", 30);
				// canexpand is text of size 10.
				conn.NewParameter("Insert", "canexpand", "varchar2", 10);
				// indeks is the second integer of this table, after rotnodenivaa.
				conn.NewParameter("Insert", "indeks", "int", 0);
				// userqueryid is bound as text of size 10, not as an integer.
				conn.NewParameter("Insert", "userqueryid", "varchar2", 10);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				conn.NewParameter("Insert", "modulrettighet", "varchar2", 30);
				conn.NewParameter("Insert", "show_detail_form", "varchar2", 1);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 20 SET placeholders and 4 WHERE placeholders, so 24 parameters. The key
		/// columns are bound with NewParameterNew at their SET positions, even where they are not
		/// contiguous: rotnodetype comes after rotnodenivaa.
		/// </summary>
		public static void Set_jtrotnoder_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Twenty-four placeholders. Changing rotnodetype from "T1" to "T2" binds "T2" at
				// the fifth "?" and "T1" at the twenty-fourth.
				string s_sql = "Update jtrotnoder set modul = ?, rotnodekode = ?, rotnodekategori = ?, " +
							   "rotnodenivaa = ?, rotnodetype = ?, rotnodevariant = ?, rotnodenavn_no = ?, " +
							   "rotnodenavn_en = ?, rotnodenavn_se = ?, rotnodenavn_de = ?, rotnodenavn_es = ?, " +
							   "rotnodenavn_fr = ?, icon1 = ?, icon2 = ?, canexpand = ?, indeks = ?, " +
							   "userqueryid = ?, standard = ?, modulrettighet = ?, show_detail_form = ? " +
							   "where modul = ? and rotnodekode = ? and rotnodekategori = ? and rotnodetype = ?";

				conn.NewUpdateCommand(s_sql);
				conn.NewParameterNew("Update", "modul", "varchar2", 30);
				conn.NewParameterNew("Update", "rotnodekode", "varchar2", 100);
				conn.NewParameterNew("Update", "rotnodekategori", "varchar2", 60);
				// rotnodenivaa sits among the key columns in SET but is bound plain, because the
				// WHERE clause does not use it.
				conn.NewParameter("Update", "rotnodenivaa", "int", 0);
				conn.NewParameterNew("Update", "rotnodetype", "varchar2", 60);
				conn.NewParameter("Update", "rotnodevariant", "varchar2", 60);
				conn.NewParameter("Update", "rotnodenavn_no", "varchar2", 60);
				conn.NewParameter("Update", "rotnodenavn_en", "varchar2", 60);
				conn.NewParameter("Update", "rotnodenavn_se", "varchar2", 60);
				conn.NewParameter("Update", "rotnodenavn_de", "varchar2", 60);
				conn.NewParameter("Update", "rotnodenavn_es", "varchar2", 60);
				conn.NewParameter("Update", "rotnodenavn_fr", "varchar2", 60);
				conn.NewParameter("Update", "icon1", "varchar2", 30);
				conn.NewParameter("Update", "icon2", "varchar2", 30);
				conn.NewParameter("Update", "canexpand", "varchar2", 10);
				conn.NewParameter("Update", "indeks", "int", 0);
				conn.NewParameter("Update", "userqueryid", "varchar2", 10);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "modulrettighet", "varchar2", 30);
				conn.NewParameter("Update", "show_detail_form", "varchar2", 1);
				// The old key follows in WHERE order, and rotnodenivaa is absent here.
				conn.NewParameterOld("Update", "modul", "varchar2", 30);
				conn.NewParameterOld("Update", "rotnodekode", "varchar2", 100);
				conn.NewParameterOld("Update", "rotnodekategori", "varchar2", 60);
				conn.NewParameterOld("Update", "rotnodetype", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// The key has three columns: apptype, modul and sokemodul.
		/// </summary>
		public static void Set_jtsokemoduler_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Three placeholders: apptype, modul, sokemodul.
				string s_sql = "Delete from jtsokemoduler where apptype = ? and modul = ? and " +
							   "sokemodul = ?";
	
				conn.NewDeleteCommand(s_sql);
				// All three key columns are size 30.
				conn.NewParameter("Delete", "apptype", "varchar2", 30);
				conn.NewParameter("Delete", "modul", "varchar2", 30);
				conn.NewParameter("Delete", "sokemodul", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 22 columns and 22 placeholders.
		/// </summary>
		public static void Set_jtsokemoduler_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: indeks is fourth, fritekstindeks thirteenth, avansertindeks
				// sixteenth and modulgruppe twenty-second.
				string s_sql = "Insert into jtsokemoduler (apptype, modul, sokemodul, indeks, sokemodulnavn_no, " +
							   "sokemodulnavn_en, sokemodulnavn_se, sokemodulnavn_de, sokemodulnavn_es, " +
							   "sokemodulnavn_fr, fritekstsok, fritekstnavn, fritekstindeks, avansertsok, " +
							   "avansertnavn, avansertindeks, ikonnavn, fritekston, standard, modulrettighet, " + 
							   "isytype, modulgruppe)" +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "apptype", "varchar2", 30);
				conn.NewParameter("Insert", "modul", "varchar2", 30);
				conn.NewParameter("Insert", "sokemodul", "varchar2", 30);
				// indeks, fritekstindeks and avansertindeks are the three integers of this table.
				conn.NewParameter("Insert", "indeks", "int", 0);
				// The six sokemodulnavn columns are 100 each.
				conn.NewParameter("Insert", "sokemodulnavn_no", "varchar2", 100);
				conn.NewParameter("Insert", "sokemodulnavn_en", "varchar2", 100);
				conn.NewParameter("Insert", "sokemodulnavn_se", "varchar2", 100);
				conn.NewParameter("Insert", "sokemodulnavn_de", "varchar2", 100);
				conn.NewParameter("Insert", "sokemodulnavn_es", "varchar2", 100);
				conn.NewParameter("Insert", "sokemodulnavn_fr", "varchar2", 100);
				// fritekstsok, avansertsok, fritekston and standard are single-character columns.
				conn.NewParameter("Insert", "fritekstsok", "varchar2", 1);
				conn.NewParameter("Insert", "fritekstnavn", "varchar2", 30);
				conn.NewParameter("Insert", "fritekstindeks", "int", 0);
				conn.NewParameter("Insert", "avansertsok", "varchar2", 1);
				conn.NewParameter("Insert", "avansertnavn", "varchar2", 30);
				conn.NewParameter("Insert", "avansertindeks", "int", 0);
				conn.NewParameter("Insert", "ikonnavn", "varchar2", 30);
				conn.NewParameter("Insert", "fritekston", "varchar2", 1);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				conn.NewParameter("Insert", "modulrettighet", "varchar2", 30);
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
				// modulgruppe comes last here, after isytype, while in jtmoduler isytype is last.
				conn.NewParameter("Insert", "modulgruppe", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}


		/// <summary>
		/// There are 22 SET placeholders and 3 WHERE placeholders, so 25 parameters.
		/// </summary>
		public static void Set_jtsokemoduler_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Twenty-five placeholders. The old apptype, modul and sokemodul bind at the
				// twenty-third to twenty-fifth.
				string s_sql = "Update jtsokemoduler set apptype = ?, modul = ?, sokemodul = ?, indeks = ?, " +
							   "sokemodulnavn_no = ?, sokemodulnavn_en = ?, sokemodulnavn_se = ?, " +
							   "sokemodulnavn_de = ?, sokemodulnavn_es = ?, sokemodulnavn_fr = ?, " +
							   "fritekstsok = ?, fritekstnavn = ?, fritekstindeks = ?, avansertsok = ?, " +
							   "avansertnavn = ?, avansertindeks = ?, ikonnavn = ?, fritekston = ?, " +
							   "standard = ?, modulrettighet = ?, isytype = ?, modulgruppe = ? " +
							   "where apptype = ? and modul = ? and sokemodul = ?";

				conn.NewUpdateCommand(s_sql);
				// The three key columns are bound as new values, in SET order.
				conn.NewParameterNew("Update", "apptype", "varchar2", 30);
				conn.NewParameterNew("Update", "modul", "varchar2", 30);
				conn.NewParameterNew("Update", "sokemodul", "varchar2", 30);
				conn.NewParameter("Update", "indeks", "int", 0);
				conn.NewParameter("Update", "sokemodulnavn_no", "varchar2", 100);
				conn.NewParameter("Update", "sokemodulnavn_en", "varchar2", 100);
				conn.NewParameter("Update", "sokemodulnavn_se", "varchar2", 100);
				conn.NewParameter("Update", "sokemodulnavn_de", "varchar2", 100);
				conn.NewParameter("Update", "sokemodulnavn_es", "varchar2", 100);
				conn.NewParameter("Update", "sokemodulnavn_fr", "varchar2", 100);
				conn.NewParameter("Update", "fritekstsok", "varchar2", 1);
				conn.NewParameter("Update", "fritekstnavn", "varchar2", 30);
				conn.NewParameter("Update", "fritekstindeks", "int", 0);
				conn.NewParameter("Update", "avansertsok", "varchar2", 1);
				conn.NewParameter("Update", "avansertnavn", "varchar2", 30);
				conn.NewParameter("Update", "avansertindeks", "int", 0);
				conn.NewParameter("Update", "ikonnavn", "varchar2", 30);
				conn.NewParameter("Update", "fritekston", "varchar2", 1);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "modulrettighet", "varchar2", 30);
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				conn.NewParameter("Update", "modulgruppe", "varchar2", 30);
				// The old values follow in WHERE order.
				conn.NewParameterOld("Update", "apptype", "varchar2", 30);
				conn.NewParameterOld("Update", "modul", "varchar2", 30);
				conn.NewParameterOld("Update", "sokemodul", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// The key has six columns: kategori, nivaa, variant, feltnavn, felttype and eierkontroll.
		/// </summary>
		public static void Set_rapportkonfig_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Six placeholders, in the order kategori, nivaa, variant, feltnavn, felttype,
				// eierkontroll.
				string s_sql = "Delete from rapportkonfig where kategori = ? and nivaa = ? and variant = ? and " +
							   "feltnavn = ? and felttype = ? and eierkontroll = ?";

				conn.NewDeleteCommand(s_sql);
				// kategori and variant are 10 here, and feltnavn, felttype and eierkontroll are
				// 30.
				conn.NewParameter("Delete", "kategori", "varchar2", 10);
				// nivaa is the second placeholder, bound as "int".
				conn.NewParameter("Delete", "nivaa", "int", 0);
				conn.NewParameter("Delete", "variant", "varchar2", 10);
				conn.NewParameter("Delete", "feltnavn", "varchar2", 30);
				conn.NewParameter("Delete", "felttype", "varchar2", 30);
				conn.NewParameter("Delete", "eierkontroll", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 31 columns and 31 placeholders. The positions and sizes are bound as double
		/// here, while the other layout tables bind them as int.
		/// </summary>
		public static void Set_rapportkonfig_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: felttype is eleventh, eierkontroll twelfth, xpos sixteenth,
				// hoyde_l twenty-third and standard thirty-first.
				string s_sql = "Insert into rapportkonfig (kategori, nivaa, variant, feltnavn, ledetekst_no, " +
							   "ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, " +
							   "felttype, eierkontroll, sortering, vis, tabellnavn, xpos, ypos, bredde, " +
							   "hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, fontnavn, fontstorrelse, fontstylus, " +
							   "bakgrunnsfarge, orientering, subrapport, obligatorisk, standard)" +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
							   "?, ?, ?, ?, ?, ?, ?)";
		
				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "kategori", "varchar2", 10);
				conn.NewParameter("Insert", "nivaa", "int", 0);
				conn.NewParameter("Insert", "variant", "varchar2", 10);
				conn.NewParameter("Insert", "feltnavn", "varchar2", 30);
				// The six ledetekst columns come before felttype and eierkontroll, so those two
				// key columns are not among the first parameters.
				conn.NewParameter("Insert", "ledetekst_no", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_en", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_se", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_de", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_es", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_fr", "varchar2", 255);
				conn.NewParameter("Insert", "felttype", "varchar2", 30);
				conn.NewParameter("Insert", "eierkontroll", "varchar2", 30);
				// sortering is an integer at position thirteen.
				conn.NewParameter("Insert", "sortering", "int", 0);
				conn.NewParameter("Insert", "vis", "varchar2", 1);
				conn.NewParameter("Insert", "tabellnavn", "varchar2", 255);
				// The eight layout columns from xpos to hoyde_l use "double" with size 0.
				conn.NewParameter("Insert", "xpos", "double", 0);
				conn.NewParameter("Insert", "ypos", "double", 0);
				conn.NewParameter("Insert", "bredde", "double", 0);
				conn.NewParameter("Insert", "hoyde", "double", 0);
				conn.NewParameter("Insert", "xpos_l", "double", 0);
				conn.NewParameter("Insert", "ypos_l", "double", 0);
				conn.NewParameter("Insert", "bredde_l", "double", 0);
				conn.NewParameter("Insert", "hoyde_l", "double", 0);
				conn.NewParameter("Insert", "fontnavn", "varchar2", 30);
				// fontstorrelse is an integer, unlike the layout values before it.
				conn.NewParameter("Insert", "fontstorrelse", "int", 0);
				conn.NewParameter("Insert", "fontstylus", "varchar2", 30);
				conn.NewParameter("Insert", "bakgrunnsfarge", "varchar2", 30);
				conn.NewParameter("Insert", "orientering", "varchar2", 30);
				conn.NewParameter("Insert", "subrapport", "varchar2", 30);
				conn.NewParameter("Insert", "obligatorisk", "varchar2", 1);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 31 SET placeholders and 6 WHERE placeholders, so 37 parameters. felttype and
		/// eierkontroll sit in the middle of SET, yet are still bound with NewParameterNew because
		/// they belong to the key.
		/// </summary>
		public static void Set_rapportkonfig_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Thirty-seven placeholders. Changing eierkontroll from "E1" to "E2" binds "E2" at
				// the twelfth "?" and "E1" at the thirty-seventh.
				string s_sql = "Update rapportkonfig set kategori = ?, nivaa = ?, variant = ?, feltnavn = ?, " +
							   "ledetekst_no = ?, ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, " +
							   "ledetekst_es = ?, ledetekst_fr = ?, felttype = ?, eierkontroll = ?, " +
							   "sortering = ?, vis = ?, tabellnavn = ?, xpos = ?, ypos = ?, bredde = ?, " +
							   "hoyde = ?, xpos_l = ?, ypos_l = ?, bredde_l = ?, hoyde_l = ?, fontnavn = ?, " +
							   "fontstorrelse = ?, fontstylus = ?, bakgrunnsfarge = ?, orientering = ?, " +
							   "subrapport = ?, obligatorisk = ?, standard = ? " +
							   "where kategori = ? and nivaa = ? and variant = ? and feltnavn = ? and " +
							   "felttype = ? and eierkontroll = ?";

				conn.NewUpdateCommand(s_sql);
				// kategori, nivaa, variant and feltnavn, the first four key columns, are bound as
				// new values.
				conn.NewParameterNew("Update", "kategori", "varchar2", 10);
				conn.NewParameterNew("Update", "nivaa", "int", 0);
				conn.NewParameterNew("Update", "variant", "varchar2", 10);
				conn.NewParameterNew("Update", "feltnavn", "varchar2", 30);
				// The ledetekst block is plain, and the remaining two key columns come after it.
				conn.NewParameter("Update", "ledetekst_no", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_en", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_se", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_de", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_es", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_fr", "varchar2", 255);
				conn.NewParameterNew("Update", "felttype", "varchar2", 30);
				conn.NewParameterNew("Update", "eierkontroll", "varchar2", 30);
				// From sortering on, every SET value is plain.
				conn.NewParameter("Update", "sortering", "int", 0);
				conn.NewParameter("Update", "vis", "varchar2", 1);
				conn.NewParameter("Update", "tabellnavn", "varchar2", 255);
				// The layout values are bound as "double", matching the insert.
				conn.NewParameter("Update", "xpos", "double", 0);
				conn.NewParameter("Update", "ypos", "double", 0);
				conn.NewParameter("Update", "bredde", "double", 0);
				conn.NewParameter("Update", "hoyde", "double", 0);
				conn.NewParameter("Update", "xpos_l", "double", 0);
				conn.NewParameter("Update", "ypos_l", "double", 0);
				conn.NewParameter("Update", "bredde_l", "double", 0);
				conn.NewParameter("Update", "hoyde_l", "double", 0);
				conn.NewParameter("Update", "fontnavn", "varchar2", 30);
				conn.NewParameter("Update", "fontstorrelse", "int", 0);
				conn.NewParameter("Update", "fontstylus", "varchar2", 30);
				conn.NewParameter("Update", "bakgrunnsfarge", "varchar2", 30);
				conn.NewParameter("Update", "orientering", "varchar2", 30);
				conn.NewParameter("Update", "subrapport", "varchar2", 30);
				conn.NewParameter("Update", "obligatorisk", "varchar2", 1);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				// The six old-key registrations fill placeholders thirty-two to thirty-seven, in
				// WHERE order.
				conn.NewParameterOld("Update", "kategori", "varchar2", 10);
				conn.NewParameterOld("Update", "nivaa", "int", 0);
				conn.NewParameterOld("Update", "variant", "varchar2", 10);
				conn.NewParameterOld("Update", "feltnavn", "varchar2", 30);
				conn.NewParameterOld("Update", "felttype", "varchar2", 30);
				conn.NewParameterOld("Update", "eierkontroll", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// pos alone is the key of jt_kunde, bound as an integer.
		/// </summary>
		public static void Set_jt_kunde_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// One placeholder on pos.
				string s_sql = "Delete from jt_kunde where pos = ?";
	
				conn.NewDeleteCommand(s_sql);
				conn.NewParameter("Delete", "pos", "int", 0);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 33 columns and 33 placeholders.
		/// </summary>
		public static void Set_jt_kunde_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: pos is first, antlis fourth, lev_epost fifteenth, fak_epost
				// twenty-third and appnavn thirty-third. The pieces ending in "lev_epost," and
				// "fak_epost," have no space before the next name, which SQL accepts.
				string s_sql = "Insert into jt_kunde (pos, kundenr, navn, antlis, lisensid, dbversjon, stdtype, lev_ref_pers, " +
								"lev_adr_t1, lev_adr_t2, lev_adr_t3, lev_adr_t4, lev_tlf, lev_fax, lev_epost," +
	                            "fak_ref_pers, fak_adr_t1, fak_adr_t2, fak_adr_t3, fak_adr_t4, fak_tlf, fak_fax, fak_epost," +
								"lev_adr_t5, lev_adr_t6, lev_adr_t7, lev_adr_t8, fak_adr_t5, fak_adr_t6, fak_adr_t7, fak_adr_t8, " +
								"stdexecutiontxt, appnavn)" +
					
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
	
				conn.NewInsertCommand(s_sql);
				// pos and antlis are the two integers of this table.
				conn.NewParameter("Insert", "pos", "int", 0);
				conn.NewParameter("Insert", "kundenr", "varchar2", 10);
				conn.NewParameter("Insert", "navn", "varchar2", 60);
				conn.NewParameter("Insert", "antlis", "int", 0);
				conn.NewParameter("Insert", "lisensid", "varchar2", 50);
				conn.NewParameter("Insert", "dbversjon", "varchar2", 30);
				conn.NewParameter("Insert", "stdtype", "varchar2", 30);
				// The lev_ and fak_ address and contact columns are each 255.
				conn.NewParameter("Insert", "lev_ref_pers", "varchar2", 255);
				conn.NewParameter("Insert", "lev_adr_t1", "varchar2", 255);
				conn.NewParameter("Insert", "lev_adr_t2", "varchar2", 255);
				conn.NewParameter("Insert", "lev_adr_t3", "varchar2", 255);
				conn.NewParameter("Insert", "lev_adr_t4", "varchar2", 255);
				conn.NewParameter("Insert", "lev_tlf", "varchar2", 255);
				conn.NewParameter("Insert", "lev_fax", "varchar2", 255);
				conn.NewParameter("Insert", "lev_epost", "varchar2", 255);
				conn.NewParameter("Insert", "fak_ref_pers", "varchar2", 255);
				conn.NewParameter("Insert", "fak_adr_t1", "varchar2", 255);
				conn.NewParameter("Insert", "fak_adr_t2", "varchar2", 255);
				conn.NewParameter("Insert", "fak_adr_t3", "varchar2", 255);
				conn.NewParameter("Insert", "fak_adr_t4", "varchar2", 255);
				conn.NewParameter("Insert", "fak_tlf", "varchar2", 255);
				conn.NewParameter("Insert", "fak_fax", "varchar2", 255);
				conn.NewParameter("Insert", "fak_epost", "varchar2", 255);
				// Address lines five to eight come after both contact blocks, matching the column
				// list, and do not sit next to lines one to four.
				conn.NewParameter("Insert", "lev_adr_t5", "varchar2", 255);
				conn.NewParameter("Insert", "lev_adr_t6", "varchar2", 255);
				conn.NewParameter("Insert", "lev_adr_t7", "varchar2", 255);
				conn.NewParameter("Insert", "lev_adr_t8", "varchar2", 255);
				conn.NewParameter("Insert", "fak_adr_t5", "varchar2", 255);
				conn.NewParameter("Insert", "fak_adr_t6", "varchar2", 255);
				conn.NewParameter("Insert", "fak_adr_t7", "varchar2", 255);
				conn.NewParameter("Insert", "fak_adr_t8", "varchar2", 255);
				// stdexecutiontxt is the widest column, at 4000.
				conn.NewParameter("Insert", "stdexecutiontxt", "varchar2", 4000);
				conn.NewParameter("Insert", "appnavn", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 33 SET placeholders and 1 WHERE placeholder, so 34 parameters.
		/// </summary>
		public static void Set_jt_kunde_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Thirty-four placeholders. Renumbering a row from pos 1 to pos 2 binds 2 first
				// and 1 thirty-fourth.
				string s_sql = "Update jt_kunde set pos = ?, kundenr = ?, navn = ?, antlis = ?, lisensid = ?, dbversjon = ?, " +
							   "stdtype = ?, lev_ref_pers = ?, lev_adr_t1 = ?, lev_adr_t2 = ?, lev_adr_t3 = ?, lev_adr_t4 = ?, " +
							   "lev_tlf = ?, lev_fax = ?, lev_epost = ?, fak_ref_pers = ?, fak_adr_t1 = ?, fak_adr_t2 = ?, fak_adr_t3 = ?, fak_adr_t4 = ?, " +
							   "fak_tlf = ?, fak_fax = ?, fak_epost = ?, lev_adr_t5 = ?, lev_adr_t6 = ?, lev_adr_t7 = ?, lev_adr_t8 = ?, " +
							   "fak_adr_t5 = ?, fak_adr_t6 = ?, fak_adr_t7 = ?, fak_adr_t8 = ?, " +
							   "stdexecutiontxt = ?, appnavn = ? where pos = ?";
	
				conn.NewUpdateCommand(s_sql);
				// pos is the single key column, so only it gets NewParameterNew.
				conn.NewParameterNew("Update", "pos", "int", 0);
				conn.NewParameter("Update", "kundenr", "varchar2", 10);
				conn.NewParameter("Update", "navn", "varchar2", 60);
				conn.NewParameter("Update", "antlis", "int", 0);
				conn.NewParameter("Update", "lisensid", "varchar2", 50);
				conn.NewParameter("Update", "dbversjon", "varchar2", 30);
				conn.NewParameter("Update", "stdtype", "varchar2", 30);
				conn.NewParameter("Update", "lev_ref_pers", "varchar2", 255);
				conn.NewParameter("Update", "lev_adr_t1", "varchar2", 255);
				conn.NewParameter("Update", "lev_adr_t2", "varchar2", 255);
				conn.NewParameter("Update", "lev_adr_t3", "varchar2", 255);
				conn.NewParameter("Update", "lev_adr_t4", "varchar2", 255);
				conn.NewParameter("Update", "lev_tlf", "varchar2", 255);
				conn.NewParameter("Update", "lev_fax", "varchar2", 255);
				conn.NewParameter("Update", "lev_epost", "varchar2", 255);
				conn.NewParameter("Update", "fak_ref_pers", "varchar2", 255);
				conn.NewParameter("Update", "fak_adr_t1", "varchar2", 255);
				conn.NewParameter("Update", "fak_adr_t2", "varchar2", 255);
				conn.NewParameter("Update", "fak_adr_t3", "varchar2", 255);
				conn.NewParameter("Update", "fak_adr_t4", "varchar2", 255);
				conn.NewParameter("Update", "fak_tlf", "varchar2", 255);
				conn.NewParameter("Update", "fak_fax", "varchar2", 255);
				conn.NewParameter("Update", "fak_epost", "varchar2", 255);
				conn.NewParameter("Update", "lev_adr_t5", "varchar2", 255);
				conn.NewParameter("Update", "lev_adr_t6", "varchar2", 255);
				conn.NewParameter("Update", "lev_adr_t7", "varchar2", 255);
				conn.NewParameter("Update", "lev_adr_t8", "varchar2", 255);
				conn.NewParameter("Update", "fak_adr_t5", "varchar2", 255);
				conn.NewParameter("Update", "fak_adr_t6", "varchar2", 255);
				conn.NewParameter("Update", "fak_adr_t7", "varchar2", 255);
				conn.NewParameter("Update", "fak_adr_t8", "varchar2", 255);
				conn.NewParameter("Update", "stdexecutiontxt", "varchar2", 4000);
				conn.NewParameter("Update", "appnavn", "varchar2", 30);
				// The old pos fills the WHERE placeholder.
				conn.NewParameterOld("Update", "pos", "int", 0);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// The key has four columns: kategori, nivaa, variant and navn.
		/// </summary>
		public static void Set_jtmenyelementer_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// Four placeholders: kategori, nivaa, variant, navn.
				string s_sql = "Delete from jtmenyelementer where kategori = ? and nivaa = ? and variant = ? and " +
							   "navn = ?";
	
				conn.NewDeleteCommand(s_sql);
				conn.NewParameter("Delete", "kategori", "varchar2", 60);
				// nivaa is bound as "int", and the three text key columns are 60.
				conn.NewParameter("Delete", "nivaa", "int", 0);
				conn.NewParameter("Delete", "variant", "varchar2", 60);
				conn.NewParameter("Delete", "navn", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 23 columns and 23 placeholders. modul is allowed 90 characters here, and
		/// kommando up to 4000.
		/// </summary>
		public static void Set_jtmenyelementer_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: sortering is fifth, ledetekst_no fourteenth, brukerid
				// twentieth and kommando twenty-third.
				string s_sql = "Insert into jtmenyelementer (kategori, nivaa, variant, navn, sortering, tilhorer, " +
							   "hendelse, stortikon, ikon, type, menytype, startgruppe, standard, ledetekst_no, " +
							   "ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, brukerid, " +
							   "modul, isytype, kommando) " +
							   "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "kategori", "varchar2", 60);
				conn.NewParameter("Insert", "nivaa", "int", 0);
				conn.NewParameter("Insert", "variant", "varchar2", 60);
				conn.NewParameter("Insert", "navn", "varchar2", 60);
				// sortering is the only integer outside the key.
				conn.NewParameter("Insert", "sortering", "int", 0);
				conn.NewParameter("Insert", "tilhorer", "varchar2", 60);
				// hendelse is 255, the widest column before the ledetekst block.
				conn.NewParameter("Insert", "hendelse", "varchar2", 255);
				conn.NewParameter("Insert", "stortikon", "varchar2", 30);
				conn.NewParameter("Insert", "ikon", "varchar2", 30);
				conn.NewParameter("Insert", "type", "varchar2", 30);
				conn.NewParameter("Insert", "menytype", "varchar2", 30);
				conn.NewParameter("Insert", "startgruppe", "varchar2", 1);
				conn.NewParameter("Insert", "standard", "varchar2", 1);
				conn.NewParameter("Insert", "ledetekst_no", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_en", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_se", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_de", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_es", "varchar2", 255);
				conn.NewParameter("Insert", "ledetekst_fr", "varchar2", 255);
				// brukerid is size 10 here and is not part of this table's key.
				conn.NewParameter("Insert", "brukerid", "varchar2", 10);
				conn.NewParameter("Insert", "modul", "varchar2", 90);
				conn.NewParameter("Insert", "isytype", "varchar2", 30);
				conn.NewParameter("Insert", "kommando", "varchar2", 4000);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 23 SET placeholders and 4 WHERE placeholders, so 27 parameters.
		/// </summary>
		public static void Set_jtmenyelementer_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Twenty-seven placeholders. Changing navn from "N1" to "N2" binds "N2" at the
				// fourth "?" and "N1" at the twenty-seventh.
				string s_sql = "Update jtmenyelementer set kategori = ?, nivaa = ?, variant = ?, navn = ?, " +
							   "sortering = ?, tilhorer = ?, hendelse = ?, stortikon = ?, ikon = ?, type = ?, " +
							   "menytype = ?, startgruppe = ?, standard = ?, ledetekst_no = ?, ledetekst_en = ?, " +
							   "ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ?, " +
							   "brukerid = ?, modul = ?, isytype = ?, kommando = ? " +
							   "where kategori = ? and nivaa = ? and variant = ? and navn = ?";
	
				conn.NewUpdateCommand(s_sql);
				// The four key columns are bound as new values, in SET order.
				conn.NewParameterNew("Update", "kategori", "varchar2", 60);
				conn.NewParameterNew("Update", "nivaa", "int", 0);
				conn.NewParameterNew("Update", "variant", "varchar2", 60);
				conn.NewParameterNew("Update", "navn", "varchar2", 60);
				// sortering begins the plain SET values.
				conn.NewParameter("Update", "sortering", "int", 0);
				conn.NewParameter("Update", "tilhorer", "varchar2", 60);
				conn.NewParameter("Update", "hendelse", "varchar2", 255);
				conn.NewParameter("Update", "stortikon", "varchar2", 30);
				conn.NewParameter("Update", "ikon", "varchar2", 30);
				conn.NewParameter("Update", "type", "varchar2", 30);
				conn.NewParameter("Update", "menytype", "varchar2", 30);
				conn.NewParameter("Update", "startgruppe", "varchar2", 1);
				conn.NewParameter("Update", "standard", "varchar2", 1);
				conn.NewParameter("Update", "ledetekst_no", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_en", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_se", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_de", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_es", "varchar2", 255);
				conn.NewParameter("Update", "ledetekst_fr", "varchar2", 255);
				conn.NewParameter("Update", "brukerid", "varchar2", 10);
				conn.NewParameter("Update", "modul", "varchar2", 90);
				conn.NewParameter("Update", "isytype", "varchar2", 30);
				conn.NewParameter("Update", "kommando", "varchar2", 4000);
				// The old-key sizes are 50, 10 and 30, while the new-key registrations use 60 for
				// kategori, variant and navn.
				conn.NewParameterOld("Update", "kategori", "varchar2", 50);
				conn.NewParameterOld("Update", "nivaa", "int", 0);
				// variant and navn are registered at 60 as old values, the same size as their
				// new-value registrations.
				conn.NewParameterOld("Update", "variant", "varchar2", 60);
				conn.NewParameterOld("Update", "navn", "varchar2", 60);
			}
			catch(Exception /*e*/)
			{
			}
		}
		
		
		/// <summary>
		/// brukerid alone is the key of t11bruker.
		/// </summary>
		public static void Set_t11bruker_DeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// One placeholder on brukerid.
				string s_sql = "Delete from t11bruker where brukerid = ?";
	
				conn.NewDeleteCommand(s_sql);
				// brukerid is size 10 in all three t11bruker commands.
				conn.NewParameter("Delete", "brukerid", "varchar2", 10);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 6 columns and 6 placeholders.
		/// </summary>
		public static void Set_t11bruker_InsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Six columns and six placeholders.
				string s_sql = "Insert into t11bruker (brukerid, navn, passord, rol_sup, rol_kod, type)" +
							   "values(?, ?, ?, ?, ?, ?)";
		
				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "brukerid", "varchar2", 10);
				conn.NewParameter("Insert", "navn", "varchar2", 255);
				// passord is size 10, like brukerid.
				conn.NewParameter("Insert", "passord", "varchar2", 10);
				// rol_sup, rol_kod and type are single-character columns.
				conn.NewParameter("Insert", "rol_sup", "varchar2", 1);
				conn.NewParameter("Insert", "rol_kod", "varchar2", 1);
				conn.NewParameter("Insert", "type", "varchar2", 1);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 6 SET placeholders and 1 WHERE placeholder, so 7 parameters.
		/// </summary>
		public static void Set_t11bruker_UpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Seven placeholders. Renaming brukerid from "U1" to "U2" binds "U2" first and
				// "U1" seventh.
				string s_sql = "Update t11bruker set brukerid = ?, navn = ?, passord = ?, " +
						       "rol_sup = ?, rol_kod = ?, type = ? " +
						       "where brukerid = ?";
	
				conn.NewUpdateCommand(s_sql);
				conn.NewParameterNew("Update", "brukerid", "varchar2", 10);
				conn.NewParameter("Update", "navn", "varchar2", 255);
				conn.NewParameter("Update", "passord", "varchar2", 10);
				conn.NewParameter("Update", "rol_sup", "varchar2", 1);
				conn.NewParameter("Update", "rol_kod", "varchar2", 1);
				conn.NewParameter("Update", "type", "varchar2", 1);
				// The old brukerid fills the WHERE placeholder.
				conn.NewParameterOld("Update", "brukerid", "varchar2", 10);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// cadillust_code alone is the key of cadillust.
		/// </summary>
		public static void CadIllustDeleteCommand(DatabaseHandler conn)
		{
			try
			{
				// One placeholder on cadillust_code.
				string s_sql = "Delete from cadillust where cadillust_code = ?";
	
				conn.NewDeleteCommand(s_sql);
				// cadillust_code is size 30 in all three cadillust commands.
				conn.NewParameter("Delete", "cadillust_code", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 9 columns and 9 placeholders.
		/// </summary>
		public static void CadIllustInsertCommand(DatabaseHandler conn)
		{
			try
			{
				// Worked positions: cadillust_code is first, command fourth, legendsql sixth and
				// textillustration ninth.
				string s_sql = 
					"Insert into cadillust (cadillust_code, drawing_type, description, command, " +
					"icon, legendsql, namefield, valuefield, textillustration)" +
					"values(?, ?, ?, ?, ?, ?, ?, ?, ?)";
	
				conn.NewInsertCommand(s_sql);
				conn.NewParameter("Insert", "cadillust_code", "varchar2", 30);
				conn.NewParameter("Insert", "drawing_type", "varchar2", 50);
				conn.NewParameter("Insert", "description", "varchar2", 255);
				// command and legendsql are the two 4000-character columns.
				conn.NewParameter("Insert", "command", "varchar2", 4000);
				conn.NewParameter("Insert", "icon", "varchar2", 30);
				conn.NewParameter("Insert", "legendsql", "varchar2", 4000);
				conn.NewParameter("Insert", "namefield", "varchar2", 30);
				conn.NewParameter("Insert", "valuefield", "varchar2", 30);
				// textillustration is a single character.
				conn.NewParameter("Insert", "textillustration", "varchar2", 1);
			}
			catch(Exception /*e*/)
			{
			}
		}
	
	
		/// <summary>
		/// There are 9 SET placeholders and 1 WHERE placeholder, so 10 parameters.
		/// </summary>
		public static void CadIllustUpdateCommand(DatabaseHandler conn)
		{
			try
			{
				// Ten placeholders. Renaming cadillust_code binds the new code first and the old
				// one tenth.
				string s_sql = "Update cadillust set cadillust_code = ?, drawing_type = ?, " +
							   "description = ?, command = ?, icon = ?, legendsql = ?, namefield = ?, " +
							   "valuefield = ?, textillustration = ? " +
					           "where cadillust_code = ?";

				conn.NewUpdateCommand(s_sql);
				conn.NewParameterNew("Update", "cadillust_code", "varchar2", 30);
				conn.NewParameter("Update", "drawing_type", "varchar2", 50);
				conn.NewParameter("Update", "description", "varchar2", 255);
				conn.NewParameter("Update", "command", "varchar2", 4000);
				conn.NewParameter("Update", "icon", "varchar2", 30);
				conn.NewParameter("Update", "legendsql", "varchar2", 4000);
				conn.NewParameter("Update", "namefield", "varchar2", 30);
				conn.NewParameter("Update", "valuefield", "varchar2", 30);
				conn.NewParameter("Update", "textillustration", "varchar2", 1);
				conn.NewParameterOld("Update", "cadillust_code", "varchar2", 30);
			}
			catch(Exception /*e*/)
			{
			}
		}

		
		/// <summary>
		/// The nokkel column concatenates the key columns with "||" and no separator. For example,
		/// "A" and "BC" give the same nokkel as "AB" and "C". SaveOneTable reads this column when
		/// logging updates.
		/// </summary>
		public string sel_isy_roller_tabeller = 
			"select rolle_navn || tabell_navn || felt_navn || rettighet as nokkel, rolle_navn, tabell_navn, felt_navn, " +
			"rettighet, standard, object_type from isy_roller_tabeller";


		/// <summary>
		/// nokkel is kode itself, so for this table it equals the delete key. None of the SQL texts
		/// in this class names nokkel, so the commands never write it back.
		/// </summary>
		public string sel_isylov = 
			"select kode as nokkel, kode, tabellnavn, feltnavn, felttype, lovtype, lovsql, antkol, " +
			"kodekol, visningkol, vistekolonner, standard from isylov";


		/// <summary>
		/// nokkel is rolle_navn, the same value the delete and update match on.
		/// </summary>
		public string sel_isy_roller = 
			"select rolle_navn as nokkel, rolle_navn, beskrivelse, rettighet, modul, standard from isy_roller";


		/// <summary>
		/// nokkel is kode, the single key column of programtekster.
		/// </summary>
		public string sel_programtekster = 
			"select kode as nokkel, kode, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, isytype " +
			"from programtekster";


		/// <summary>
		/// nivaa is numeric, so it is passed through isyDBC.isyNumberToString before concatenation
		/// with the text columns.
		/// </summary>
		public string sel_objektkonfig =
			"select kategori || " + isyDBC.isyNumberToString("nivaa") + " || type as nokkel, kategori, nivaa, type, antkoder, detaljtabell, " +
			"navn, beskrivelse, viskode, vissummering, sum_text1, sum_sql1, sum_text2, sum_sql2, sum_text3, " +
			"sum_sql3, sum_text4, sum_sql4, vistreobjekter, ekstralisteobjekter, objekttabell, tresql, " +
			"samlemapper, listenavn, vislisteobjekteritre, standard, listsql, parent_kategori, isytype " +
			"from objektkonfig";


		/// <summary>
		/// nokkel joins the four key columns of the delete with "||" and no separator, in the
		/// delete's order.
		/// </summary>
		public string sel_objektklassedefinisjon = 
			"select kategori || variant || child_kategori || ds_tabellnavn as nokkel, kategori, variant, " +
			"child_kategori, ds_tabellnavn, db_tabellnavn, parent_felt, pk_felt, rel_felter, navn_felter, " +
			"hovedtabell, node, detail, kode, dsp_felter, sortering, def_verdier, select_kommando, ikon, " +
			"listnavn, listsql, samlemapper, orderbyfields, isytype, listtabell, modul " +
			"from objektklassedefinisjon";


		/// <summary>
		/// This reads from the table with cStartData.KonfTableSuffix appended, the same table the
		/// delete command targets.
		/// </summary>
		public string sel_objektledetekster =
			"select kategori || " + isyDBC.isyNumberToString("nivaa") + " || variant || feltnavn || skjermopplosning || brukerid " +
			"as nokkel, kategori, nivaa, variant, feltnavn, skjermopplosning, brukerid,  ledetekst_no, " +
			"ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, felttype, tabpage, " +
			"listtype, lovtype, lovsql, validatetype, validatesql, sortering, visformreport, vis, metadata, " +
			"tabellnavn, obligatorisk, font, feltlengde, oppdaterbart, standard, tooltip_no, tooltip_en, " +
			"tooltip_se, tooltip_de, tooltip_es, tooltip_fr, xpos, ypos, bredde, hoyde, ypos_l, bredde_l, " +
			"hoyde_l, xpos_l, webcol, webrow, defaultverdi, modul, brukerendret, isytype " +
			"from objektledetekster" + cStartData.KonfTableSuffix;


		/// <summary>
		/// indeks is converted with isyDBC.isyNumberToString before concatenation, because it is
		/// numeric.
		/// </summary>
		public string sel_listledetekster =
			"select listtype || listnavn || " + isyDBC.isyNumberToString("indeks") + " || brukerprofil || brukerid as nokkel, listtype, listnavn, " +
			"indeks, brukerprofil, brukerid, tabellnavn, feltnavn, felttype, xpos, ypos, bredde, hoyde, xpos_l, " +
			"ypos_l, bredde_l, hoyde_l, radindeks, dspsql, listsql, defaultvalue, obligatorisk, kolonne, " +
			"validatetype, validatesql, lovtype, lovsql, akkumulert, sorteringsindeks, sorteringsretning, " +
			"maxlength, standard, ikonnavn, calculate, visformreport, vis, modul, brukerendret, overskrift_no, " +
			"overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, tooltip_no, tooltip_en, " +
			"tooltip_se, tooltip_de, tooltip_es, tooltip_fr, isytype, column_filter_mode " +
			"from listledetekster";


		/// <summary>
		/// nokkel is felttype alone.
		/// </summary>
		public string sel_jt_felttyper = 
			"select felttype as nokkel, felttype, navn from jt_felttyper";


		/// <summary>
		/// nokkel is table_name alone.
		/// </summary>
		public string sel_jt_codevalidation = 
			"select table_name as nokkel, table_name, fk_msg_no, delete_msg_no, validate_sql, standard " +
			"from jt_codevalidation";


		/// <summary>
		/// nokkel is objtypeid alone.
		/// </summary>
		public string sel_jt_objsamlemapper = 
			"select objtypeid as nokkel, objtypeid, navn, sql, standard, isytype, modul from jt_objsamlemapper";


		/// <summary>
		/// There is no space before kategori after "||". SQL accepts this, so the key text is
		/// unaffected.
		/// </summary>
		public string sel_brukersporringer =
			"select brukerid || " + isyDBC.isyNumberToString("indeks") + " ||kategori as nokkel, brukerid, indeks, kategori, navn, " +
			"navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, " +
			"tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, " +
			"parent_objectid, sql_tekst, objvariant, objtabell, avdeling, parent_category, vistoolbar, " +
			"apptype, standard, isytype from brukersporringer";
		/// <summary>
		/// This is the same columns as sel_brukersporringer without the nokkel column. It is
		/// static, so it can be read without an instance.
		/// </summary>
		public static string Select_brukersporringer =
			"select brukerid, indeks, kategori, navn, " +
			"navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, " +
			"xml_id, " +
			"tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, " +
			"parent_objectid, sql_tekst, objvariant, objtabell, avdeling, parent_category, vistoolbar, " +
			"apptype, standard, isytype from brukersporringer";


		/// <summary>
		/// nokkel is apptype followed directly by modul. For apptype "APP" and modul "M1" it is
		/// "APPM1".
		/// </summary>
		public string sel_jtmoduler =
			"select apptype || modul as nokkel, apptype, modul, indeks, modulnavn_no, modulnavn_en, modulnavn_se, " +
			"modulnavn_de, modulnavn_es, modulnavn_fr, ikonnavn, jt6modul, starttype, startparam, startsql, standard, " +
			"detaljvisning, modulrettighet, modulgruppe, isytype " +
			"from jtmoduler";


		/// <summary>
		/// nokkel is apptype followed by modulgruppe, the two delete keys.
		/// </summary>
		public string sel_jtmodulgrupper =
			"select apptype || modulgruppe as nokkel, apptype, modulgruppe, indeks, modulgruppenavn_no, " +
			"modulgruppenavn_en, modulgruppenavn_se, modulgruppenavn_de, modulgruppenavn_es, modulgruppenavn_fr, " +
			"jt6modul, standard, modulrettighet, isytype " +
			"from jtmodulgrupper";


		/// <summary>
		/// For label "L1" and kategori "K1" the nokkel is "L1K1".
		/// </summary>
		public string sel_reslabels =
			"select label || kategori as nokkel, label, kategori, sortering, " +
			"beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, " +
			"labelfarge " +
			"from reslabels";


		/// <summary>
		/// nokkel is status followed by kategori.
		/// </summary>
		public string sel_resstatuses =
			"select status || kategori as nokkel, status, kategori, sortering, " +
			"beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, " +
			"statusfarge " +
			"from resstatuses";


		/// <summary>
		/// nokkel is parametername alone.
		/// </summary>
		public string sel_jtparameters =
			"select parametername as nokkel, parametername, parametervalue, standard, description_no, " +
			"description_en, description_se, description_de, description_es, description_fr, isytype, modul " +
			"from jtparameters";


		/// <summary>
		/// There is no nokkel column here, unlike the other sel_ strings.
		/// </summary>
		public string sel_t200obj_hier =
			"select kategori, nivaa, objtype, viseikode, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, " +
			"ledetekst_es, ledetekst_fr from t200obj_hier";


		/// <summary>
		/// There is no nokkel column, matching the absence of key-based delete and update commands
		/// for dbupdatelog.
		/// </summary>
		public string sel_dbupdatelog = 
			"select dato_oppdatert, gml_dbversjon, ny_dbversjon, appversjon from dbupdatelog";


		/// <summary>
		/// nokkel joins modul, rotnodekode, rotnodekategori and rotnodetype, the four columns of
		/// the delete, and leaves out rotnodenivaa.
		/// </summary>
		public string sel_jtrotnoder =
			"select modul || rotnodekode || rotnodekategori || rotnodetype as nokkel, modul, rotnodekode, " +
			"rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, rotnodenavn_no, rotnodenavn_en, " +
			"rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, icon1, icon2, canexpand, " +
			"indeks, userqueryid, standard, modulrettighet, show_detail_form " +
			"from jtrotnoder";


		/// <summary>
		/// nokkel joins apptype, modul and sokemodul.
		/// </summary>
		public string sel_jtsokemoduler =
			"select apptype || modul || sokemodul as nokkel, apptype, modul, sokemodul, indeks, sokemodulnavn_no, " +
			"sokemodulnavn_en, sokemodulnavn_se, sokemodulnavn_de, sokemodulnavn_es, sokemodulnavn_fr, " +
			"fritekstsok, fritekstnavn, fritekstindeks, avansertsok, avansertnavn, avansertindeks, ikonnavn, " +
			"fritekston, standard, modulrettighet, isytype, modulgruppe " +
			"from jtsokemoduler";


		/// <summary>
		/// There are six key parts, with nivaa converted to text first.
		/// </summary>
		public string sel_rapportkonfig =
			"select kategori || " + isyDBC.isyNumberToString("nivaa") + " || variant || feltnavn || felttype || eierkontroll as nokkel, " +
			"kategori, nivaa, variant, feltnavn, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, " +
			"ledetekst_es, ledetekst_fr, felttype, eierkontroll, sortering, vis, tabellnavn, xpos, ypos, " +
			"bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, fontnavn, fontstorrelse, fontstylus, bakgrunnsfarge, " +
			"orientering, subrapport, obligatorisk, standard " +
			"from rapportkonfig";


		/// <summary>
		/// The numeric pos is converted first, so it can be concatenated with kundenr.
		/// </summary>
		public string sel_jt_kunde =
			"select " + isyDBC.isyNumberToString("pos") + " || kundenr as nokkel, pos, kundenr, navn, antlis, lisensid, " +
			"dbversjon, stdtype, lev_ref_pers, lev_adr_t1, lev_adr_t2, lev_adr_t3, lev_adr_t4, lev_tlf, " +
			"lev_fax, lev_epost,fak_ref_pers, fak_adr_t1, fak_adr_t2, fak_adr_t3, fak_adr_t4, fak_tlf, " +
			"fak_fax, fak_epost, lev_adr_t5, lev_adr_t6, lev_adr_t7, lev_adr_t8,fak_adr_t5, fak_adr_t6, " +
			"fak_adr_t7, fak_adr_t8,stdexecutiontxt, appnavn " +
			"from jt_kunde";


		/// <summary>
		/// nokkel joins kategori, the converted nivaa, variant and navn, the four delete keys.
		/// </summary>
		public string sel_jtmenyelementer =
			"select kategori || " + isyDBC.isyNumberToString("nivaa") + " || variant || navn as nokkel, kategori, nivaa, variant, navn, " +
			"sortering, tilhorer, hendelse, stortikon, ikon, type, menytype, startgruppe, standard, " +
			"ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, " +
			"brukerid, modul, isytype, kommando " +
			"from jtmenyelementer";


		/// <summary>
		/// nokkel is brukerid alone.
		/// </summary>
		public string sel_t11bruker =
			"select brukerid as nokkel, brukerid, navn, passord, rol_sup, rol_kod, type " +
			"from t11bruker";


		/// <summary>
		/// nokkel is cadillust_code alone. The field name does not start with sel_, but the
		/// statement is built the same way.
		/// </summary>
		public string SelectCadIllust = 
			"select cadillust_code as nokkel, cadillust_code, drawing_type, description, command, icon, legendsql, " +
			"namefield, valuefield, textillustration " +
			"from cadillust";


		/// <summary>
		/// The column list includes the field named by cStartData.timestampfieldname, so the actual
		/// column depends on that value at the time the string is built.
		/// </summary>
		public string sel_objekter =
			"select " + isyDBC.isyNumberToString("objectid") + " as nokkel, objectid, parent_objectid, kategori, navn, navn_no, navn_en, navn_se, navn_de, " +
			"navn_es, navn_fr, kode, bilde, brukerid, avdeling, merk, url, standard, " + cStartData.timestampfieldname + ", modul " +
			"from objekter";


		#endregion

		#region Save one table

		/// <summary>
		/// Saves every table of ds into the database through conn and returns "OK" or the message
		/// of the last table that failed. dt_status and dt_errors are passed through to SaveOneTable
		/// and may be null; in that case no status or error rows are written. A DatabaseException
		/// escaping the loop returns its DatabaseMessage, and any other exception returns its
		/// Message.
		/// </summary>
		public string SaveSetupData(DatabaseHandler conn, ref DataSet ds, ref DataTable dt_status, 
								    ref DataTable dt_errors)
		{
			// Starts as "OK" and changes only when a table fails or an exception leaves the loop.
			// With no tables in ds, the method returns "OK" unchanged.
			string s_message = "OK";

			// SaveOneTable catches its own exceptions, so the two handlers below see only errors
			// raised outside its try, such as one from writing a row to dt_errors or from
			// AcceptChanges. Such an error ends the loop, and the tables after it are not saved.
			try
			{
				// Every table in the data set goes through SaveOneTable, one after another. A
				// table that fails leaves its message in s_message, so a later table that saves
				// does not turn the result back to "OK". The failure is also a row in dt_errors.
				foreach (DataTable dt in ds.Tables)
				{
					// The table name is lowercased before dispatch, because SaveOneTable compares
					// it against lowercase literals. A table called "Programtekster" in the data
					// set still matches "programtekster" here. SaveOneTable then looks the table
					// up in ds.Tables with the lowercased name.
					string s_table = SaveOneTable(conn, ref ds, ref dt_status, ref dt_errors, dt.TableName.ToLower());

					// When the save reports "OK", the row states are reset here, so the next pass
					// over the data set no longer sees these rows as pending.
					if (s_table == "OK")
					{
						// AcceptChanges runs per table. After it, this table's rows no longer
						// count in the data set's HasChanges tests that SaveOneTable makes for the
						// later tables.
						dt.AcceptChanges();
					}
					else
					{
						// A failed table keeps its pending rows, because AcceptChanges is not
						// called for it. Example: with three tables where only the second fails,
						// the result is the second table's message, and the third is still saved.
						s_message = s_table;
					}
				}
			}
			catch (DatabaseException ee)
			{
				// For the handler's own exception type, DatabaseMessage is returned in place of
				// Message.
				s_message = ee.DatabaseMessage;
			}
			catch (Exception ee)
			{
				s_message = ee.Message;
			}

			// The caller tells success from failure only by comparing with "OK". The detail for
			// each table is in dt_errors when that table is given.
			return s_message;
		}


		/// <summary>
		/// Writes one table's pending changes in a fixed order: deletes first, then inserts, then
		/// updates. Each step first registers the matching parameterized command on conn, then
		/// hands the whole DataTable to conn. A message other than "OK" from any step is turned
		/// into a DatabaseException, so the remaining steps are skipped. The error is logged to
		/// dt_errors when it is not null, and the message is returned.
		/// </summary>
		public string SaveOneTable(DatabaseHandler conn, ref DataSet ds, ref DataTable dt_status, 
								   ref DataTable dt_errors, string s_tablename)
		{
			// Stays "OK" when no step runs, for example when the data set holds no deleted, added
			// or modified rows at all.
			string s_message = "OK";

			// Every exception inside, including those thrown on purpose after a non-"OK" result,
			// ends in one of the two catches below. The method therefore returns a message rather
			// than throwing, unless writing the error row fails.
			try 
			{
				// s_tablename must be lowercase and must name a table in ds. The dispatch below
				// compares against lowercase names only.
				DataTable dt_mytable = ds.Tables[s_tablename];

				// Deleting changed rows

				if (ds.HasChanges(DataRowState.Deleted))
				{
					// Stays true only when s_tablename matches a known table. An unknown name sets
					// it to false, so nothing is sent for that table, and the method still returns
					// "OK" for it.
					bool b_make_sql = true;

					// ds.HasChanges checks every table of the data set, so this step is entered
					// when any table has deleted rows, and dt_mytable is handed over even if none
					// of its own rows are deleted. The same 26 names appear in the same order in
					// the delete, insert and update chains, so a table added to one chain needs
					// its builder in the other two. objekter is the one entry whose commands come
					// from cObject.
					if (s_tablename == "programtekster")
						Set_programtekster_DeleteCommand(conn);
					else if (s_tablename == "isylov")
						Set_isylov_DeleteCommand(conn);
					else if (s_tablename == "isy_roller")
						Set_isy_roller_DeleteCommand(conn);
					else if (s_tablename == "isy_roller_tabeller")
						Set_isy_roller_tabeller_DeleteCommand(conn);
					else if (s_tablename == "objektklassedefinisjon")
						Set_objektklassedefinisjon_DeleteCommand(conn);
					else if (s_tablename == "objektkonfig")
						Set_objektkonfig_DeleteCommand(conn);
					else if (s_tablename == "objektledetekster")
						Set_objektledetekster_DeleteCommand(conn);
					else if (s_tablename == "listledetekster")
						Set_listledetekster_DeleteCommand(conn);
					else if (s_tablename == "jt_felttyper")
						Set_jt_felttyper_DeleteCommand(conn);
					else if (s_tablename == "jt_codevalidation")
						Set_jt_codevalidation_DeleteCommand(conn);
					else if (s_tablename == "jt_objsamlemapper")
						Set_jt_objsamlemapper_DeleteCommand(conn);
					else if (s_tablename == "brukersporringer")
						Set_brukersporringer_DeleteCommand(conn);
					else if (s_tablename == "jtmoduler")
						Set_jtmoduler_DeleteCommand(conn);
					else if (s_tablename == "jtmodulgrupper")
						Set_jtmodulgrupper_DeleteCommand(conn);
					else if (s_tablename == "reslabels")
						Set_reslabels_DeleteCommand(conn);
					else if (s_tablename == "resstatuses")
						Set_resstatuses_DeleteCommand(conn);
					else if (s_tablename == "jtparameters")
						Set_jtparameters_DeleteCommand(conn);
					else if (s_tablename == "t200obj_hier")
						Set_t200obj_hier_DeleteCommand(conn);
					else if (s_tablename == "jtrotnoder")
						Set_jtrotnoder_DeleteCommand(conn);
					else if (s_tablename == "jtsokemoduler")
						Set_jtsokemoduler_DeleteCommand(conn);
					else if (s_tablename == "rapportkonfig")
						Set_rapportkonfig_DeleteCommand(conn);
					else if (s_tablename == "objekter")
						cObject.SetObject_DeleteCommand(conn);
					else if (s_tablename == "t11bruker")
						Set_t11bruker_DeleteCommand(conn);
					else if (s_tablename == "cadillust")
						CadIllustDeleteCommand(conn);
					else if (s_tablename == "jt_kunde")
						Set_jt_kunde_DeleteCommand(conn);
					else if (s_tablename == "jtmenyelementer")
						Set_jtmenyelementer_DeleteCommand(conn);
					else b_make_sql = false;

					// Deletes run before inserts. A row removed and then re-added with the same
					// key reaches the database as a delete followed by an insert.
					if (b_make_sql)
					{
						// DeleteFromTable receives the whole table. The command registered just
						// above decides which columns bind to the "?" placeholders.
						s_message = conn.DeleteFromTable(dt_mytable);

						// Any text other than exactly "OK" counts as a failure, including a
						// different spelling such as "Ok".
						if (s_message != "OK")
						{
							// Turning the returned text into an exception skips the insert and
							// update steps for this table. It also routes the message into the
							// dt_errors logging below.
							throw new DatabaseException(s_message);
						}
					}
				}

				// Insert new rows

				if (ds.HasChanges(DataRowState.Added))
				{
					// Reset for the insert step, so the name match from the delete step is not
					// reused.
					bool b_make_sql = true;

					// HasChanges(DataRowState.Added) is likewise tested on the whole data set, so
					// this chain runs when any table has added rows.
					if (s_tablename == "programtekster")
						Set_programtekster_InsertCommand(conn);
					else if (s_tablename == "isylov")
						Set_isylov_InsertCommand(conn);
					else if (s_tablename == "isy_roller")
						Set_isy_roller_InsertCommand(conn);
					else if (s_tablename == "isy_roller_tabeller")
						Set_isy_roller_tabeller_InsertCommand(conn);
					else if (s_tablename == "objektklassedefinisjon")
						Set_objektklassedefinisjon_InsertCommand(conn);
					else if (s_tablename == "objektkonfig")
						Set_objektkonfig_InsertCommand(conn);
					else if (s_tablename == "objektledetekster")
						Set_objektledetekster_InsertCommand(conn);
					else if (s_tablename == "listledetekster")
						Set_listledetekster_InsertCommand(conn);
					else if (s_tablename == "jt_felttyper")
						Set_jt_felttyper_InsertCommand(conn);
					else if (s_tablename == "jt_codevalidation")
						Set_jt_codevalidation_InsertCommand(conn);
					else if (s_tablename == "jt_objsamlemapper")
						Set_jt_objsamlemapper_InsertCommand(conn);
					else if (s_tablename == "brukersporringer")
						Set_brukersporringer_InsertCommand(conn);
					else if (s_tablename == "jtmoduler")
						Set_jtmoduler_InsertCommand(conn);
					else if (s_tablename == "jtmodulgrupper")
						Set_jtmodulgrupper_InsertCommand(conn);
					else if (s_tablename == "reslabels")
						Set_reslabels_InsertCommand(conn);
					else if (s_tablename == "resstatuses")
						Set_resstatuses_InsertCommand(conn);
					else if (s_tablename == "jtparameters")
						Set_jtparameters_InsertCommand(conn);
					else if (s_tablename == "t200obj_hier")
						Set_t200obj_hier_InsertCommand(conn);
					else if (s_tablename == "jtrotnoder")
						Set_jtrotnoder_InsertCommand(conn);
					else if (s_tablename == "jtsokemoduler")
						Set_jtsokemoduler_InsertCommand(conn);
					else if (s_tablename == "rapportkonfig")
						Set_rapportkonfig_InsertCommand(conn);
					else if (s_tablename == "objekter")
						cObject.SetObject_InsertCommand(conn);
					else if (s_tablename == "t11bruker")
						Set_t11bruker_InsertCommand(conn);
					else if (s_tablename == "cadillust")
						CadIllustInsertCommand(conn);
					else if (s_tablename == "jt_kunde")
						Set_jt_kunde_InsertCommand(conn);
					else if (s_tablename == "jtmenyelementer")
						Set_jtmenyelementer_InsertCommand(conn);
					else b_make_sql = false;

					if (b_make_sql)
					{
						// Inserts run after deletes and before updates, so an update in the same
						// save never targets a row that this save is still going to insert.
						s_message = conn.InsertIntoTable(dt_mytable);

						// A failed insert throws before the update step, so the modified rows of
						// this table are not sent either.
						if (s_message != "OK")
						{
							throw new DatabaseException(s_message);
						}
					}
				}

				// Update changed rows

				if (ds.HasChanges(DataRowState.Modified))
				{
					// Reset once more for the update step.
					bool b_make_sql = true;

					// This third chain picks the update builders, whose WHERE placeholders take
					// the rows' original key values.
					if (s_tablename == "programtekster")
						Set_programtekster_UpdateCommand(conn);
					else if (s_tablename == "isylov")
						Set_isylov_UpdateCommand(conn);
					else if (s_tablename == "isy_roller")
						Set_isy_roller_UpdateCommand(conn);
					else if (s_tablename == "isy_roller_tabeller")
						Set_isy_roller_tabeller_UpdateCommand(conn);
					else if (s_tablename == "objektklassedefinisjon")
						Set_objektklassedefinisjon_UpdateCommand(conn);
					else if (s_tablename == "objektkonfig")
						Set_objektkonfig_UpdateCommand(conn);
					else if (s_tablename == "objektledetekster")
						Set_objektledetekster_UpdateCommand(conn);
					else if (s_tablename == "listledetekster")
						Set_listledetekster_UpdateCommand(conn);
					else if (s_tablename == "jt_felttyper")
						Set_jt_felttyper_UpdateCommand(conn);
					else if (s_tablename == "jt_codevalidation")
						Set_jt_codevalidation_UpdateCommand(conn);
					else if (s_tablename == "jt_objsamlemapper")
						Set_jt_objsamlemapper_UpdateCommand(conn);
					else if (s_tablename == "brukersporringer")
						Set_brukersporringer_UpdateCommand(conn);
					else if (s_tablename == "jtmoduler")
						Set_jtmoduler_UpdateCommand(conn);
					else if (s_tablename == "jtmodulgrupper")
						Set_jtmodulgrupper_UpdateCommand(conn);
					else if (s_tablename == "reslabels")
						Set_reslabels_UpdateCommand(conn);
					else if (s_tablename == "resstatuses")
						Set_resstatuses_UpdateCommand(conn);
					else if (s_tablename == "jtparameters")
						Set_jtparameters_UpdateCommand(conn);
					else if (s_tablename == "t200obj_hier")
						Set_t200obj_hier_UpdateCommand(conn);
					else if (s_tablename == "jtrotnoder")
						Set_jtrotnoder_UpdateCommand(conn);
					else if (s_tablename == "jtsokemoduler")
						Set_jtsokemoduler_UpdateCommand(conn);
					else if (s_tablename == "rapportkonfig")
						Set_rapportkonfig_UpdateCommand(conn);
					else if (s_tablename == "objekter")
						cObject.SetObject_UpdateCommand(conn);
					else if (s_tablename == "t11bruker")
						Set_t11bruker_UpdateCommand(conn);
					else if (s_tablename == "cadillust")
						CadIllustUpdateCommand(conn);
					else if (s_tablename == "jt_kunde")
						Set_jt_kunde_UpdateCommand(conn);
					else if (s_tablename == "jtmenyelementer")
						Set_jtmenyelementer_UpdateCommand(conn);
					else b_make_sql = false;

					if (b_make_sql)
					{
						// Status rows are written before UpdateTable runs. They therefore record
						// what was about to be updated, not what succeeded. dt_status must have
						// the columns ScriptName, ScriptCommand and ErrorText.
						if(dt_status != null && dt_mytable.Columns.Contains("nokkel"))
						{
							// Rows.Count includes rows in every state. Example: a table with 3
							// modified and 2 added rows gives 5 passes and 3 status rows.
							for (int i = 0; i < dt_mytable.Rows.Count; i++)
							{
								DataRow dr_mydata = dt_mytable.Rows[i];

								// Only Modified rows are logged. Added and Deleted rows in the
								// same table produce no status rows.
								if (dr_mydata.RowState == DataRowState.Modified)
								{
									// NewRow gives a row shaped by dt_status's columns, and the
									// row joins the table only at Rows.Add below.
									DataRow dr = dt_status.NewRow();
									// ScriptName holds the lowercased name passed in, not
									// dt_mytable.TableName.
									dr["ScriptName"] = s_tablename;
									// The row is identified by its "nokkel" column, the
									// concatenated key built by this table's sel_ statement; a
									// table loaded without a nokkel column is not logged. For
									// example, an objektkonfig row with kategori
									// "BYGG", nivaa 2 and type "ROM" is logged as "Update row
									// BYGG2ROM", if the number conversion renders 2 as "2".
									dr["ScriptCommand"] = "Update row " + dr_mydata["nokkel"].ToString();
									// The ErrorText column carries the word "Update" here as a
									// status marker, not as an error.
									dr["ErrorText"] = "Update";
									dt_status.Rows.Add(dr);
								}
							}
						}

						// UpdateTable gets the whole table, as the delete and insert steps did.
						// The status rows above are already in dt_status, whether or not this call
						// succeeds.
						s_message = conn.UpdateTable(dt_mytable);

						// A failure here leaves the status rows in place next to the error row
						// written below.
						if (s_message != "OK")
						{
							throw new DatabaseException(s_message);
						}
					}
				}
			}
			catch (DatabaseException ee)
			{
				// For a DatabaseException, the database's own message is kept and returned. That
				// includes the exceptions thrown above from non-"OK" results.
				s_message = ee.DatabaseMessage;
				// With dt_errors null the message is still returned, only not logged.
				if (dt_errors != null)
				{
					// dt_errors needs the same three columns as dt_status: ScriptName,
					// ScriptCommand and ErrorText. One row is added per failed table, not per
					// failed row.
					DataRow dr = dt_errors.NewRow();
					dr["ScriptName"] = s_tablename;
					// ScriptCommand carries the same fixed text for every failure, whichever step
					// failed. The step can only be told from the message in ErrorText.
					dr["ScriptCommand"] = "Save data to table";
					dr["ErrorText"] = s_message;
					dt_errors.Rows.Add(dr);
				}
			}
			catch (Exception ee)
			{
				// Any other exception, for example a failed lookup of s_tablename in ds, is logged
				// the same way with its plain Message.
				s_message = ee.Message;
				// This is the same logging as for DatabaseException. The two handlers differ only
				// in where the message text comes from.
				if (dt_errors != null)
				{
					DataRow dr = dt_errors.NewRow();
					dr["ScriptName"] = s_tablename;
					dr["ScriptCommand"] = "Save data to table";
					dr["ErrorText"] = s_message;
					dt_errors.Rows.Add(dr);
				}
			}

			// The result is "OK" only when every step that ran returned "OK", or when the table
			// had nothing to send.
			return s_message;
		}

		#endregion
	
	}
}
