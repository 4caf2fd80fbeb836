/*
 * Saves edited setup tables from a DataSet back to the database through a cDBConn. SaveSetupData
 * hands each table's lower-cased name to SaveOneTable. For deleted, then added, then modified
 * rows, SaveOneTable looks that name up in a fixed list, calls the matching static Set_ method to
 * build the SQL and its positional parameters on the connection, and then runs DeleteFromTable,
 * InsertIntoTable or UpdateTable on the table. Each Set_ command pairs with a sel_ select string
 * whose columns, usually after a nokkel column that joins the key values, follow the insert's
 * column order. Modified rows of tables with nokkel are logged in dt_status before the update
 * runs, and a failing step adds a row to dt_errors and becomes the returned text instead of "OK".
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

using JTLib;
using JTDBConn;

namespace WELDEBEX
{
    /// <summary>
    /// Builds the parameterised insert, update and delete commands for each setup table on a
    /// cDBConn, and writes a data set's changes back table by table. Each Set_ method replaces the
    /// connection's current command of one kind, so it must run just before the matching write
    /// call.
    /// </summary>
    public class cObjectConfig
    {
        /// <summary>
        /// Same column list as sel_brukersporringer but without the nokkel column, so rows read
        /// with it cannot go through the update logging in SaveOneTable.
        /// </summary>
        public static string Select_brukersporringer = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, parent_objectid, sql_tekst, objvariant, objtabell, avdeling, parent_category, vistoolbar, apptype, standard, isytype from brukersporringer";

        /// <summary>
        /// Builds the delete for isy_roller_tabeller. A row is identified by rolle_navn,
        /// tabell_navn, felt_navn and rettighet together; standard plays no part in matching.
        /// Because the WHERE clause joins the four conditions with and, a deleted row removes only
        /// database rows that agree with it on all four values. SaveOneTable calls this when the
        /// data set holds deleted rows and the table name is isy_roller_tabeller.
        /// </summary>
        public static void Set_isy_roller_tabeller_DeleteCommand(cDBConn conn)
        {
          try {
            // The commands use positional '?' placeholders, as OleDb does. Parameters bind by the
            // order they are added, not by name, so each NewParameter call must follow the
            // placeholder order exactly.
            string deleteCommand = "Delete from isy_roller_tabeller " +
                          "where rolle_navn = ? and tabell_navn = ? and felt_navn = ? and rettighet = ?";

            // The delete command is created first; the parameters added after it attach to it
            // through the "Delete" kind.
            conn.NewDeleteCommand(deleteCommand);

            // Deleting matches on all four columns together, so each of them must be added in the
            // order of the WHERE clause.
            conn.NewParameter("Delete", "rolle_navn", "varchar2", 60);

            // Second WHERE placeholder. All four key parts are declared varchar2 with length 60,
            // so they can be reordered only together with the SQL text.
            conn.NewParameter("Delete", "tabell_navn", "varchar2", 60);

            conn.NewParameter("Delete", "felt_navn", "varchar2", 60);

            // Fourth and last placeholder; a fifth key column would need both a new condition in
            // the WHERE text and a new call after this one.
            conn.NewParameter("Delete", "rettighet", "varchar2", 60);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the five-column insert for isy_roller_tabeller. The columns and their order match
        /// sel_isy_roller_tabeller after its nokkel column, so a row read with that select lines up
        /// with these placeholders column for column. The four key columns come first and standard
        /// last.
        /// </summary>
        public static void Set_isy_roller_tabeller_InsertCommand(cDBConn conn)
        {
          try {
            // The columns come from the table's select, except the nokkel column, which exists
            // only in the data set.
            string insertCommand =
                    "Insert into isy_roller_tabeller " +
                    "(rolle_navn, tabell_navn, felt_navn, rettighet, standard) " +
                    "values(?, ?, ?, ?, ?)";

            conn.NewInsertCommand(insertCommand);

            // The five insert parameters follow the column list one to one. Adding, removing or
            // reordering a column means changing both the SQL and these calls.
            conn.NewParameter("Insert", "rolle_navn", "varchar2", 60);

            conn.NewParameter("Insert", "tabell_navn", "varchar2", 60);

            conn.NewParameter("Insert", "felt_navn", "varchar2", 60);

            conn.NewParameter("Insert", "rettighet", "varchar2", 60);

            // standard is declared one character long here and in every other table of this class
            // that has a standard column.
            conn.NewParameter("Insert", "standard", "varchar2", 1);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the update for isy_roller_tabeller. Every key column may itself change, so the
        /// SET list writes all four key columns and the WHERE clause finds the row by the four key
        /// columns again. With positional binding the nine parameters run: 1 to 4 the key columns
        /// for SET, 5 standard, 6 to 9 the key columns for WHERE. Changing the SQL order without
        /// moving the calls to match would bind values to the wrong columns.
        /// </summary>
        public static void Set_isy_roller_tabeller_UpdateCommand(cDBConn conn)
        {
          try {
            // The key columns appear twice: in the SET list and again in the WHERE clause. The
            // update therefore has nine placeholders for five columns.
            string updateCommand =
                    "Update isy_roller_tabeller set rolle_navn = ?, tabell_navn = ?, felt_navn = ?, rettighet = ?, standard = ? " +
                    "where rolle_navn = ? and tabell_navn = ? and felt_navn = ? and rettighet = ?";

            conn.NewUpdateCommand(updateCommand);

            // The key columns of the SET list are added with NewParameterNew, in SET order, before
            // the ordinary columns.
            conn.NewParameterNew("Update", "rolle_navn", "varchar2", 60);

            // Second SET placeholder, tabell_navn; the SET key columns keep the same order as the
            // WHERE key columns further down.
            conn.NewParameterNew("Update", "tabell_navn", "varchar2", 60);

            conn.NewParameterNew("Update", "felt_navn", "varchar2", 60);

            conn.NewParameterNew("Update", "rettighet", "varchar2", 60);

            // standard is not part of the key, so it appears only once and uses the plain
            // NewParameter.
            conn.NewParameter("Update", "standard", "varchar2", 1);

            // The WHERE placeholders come last in the SQL, so their NewParameterOld calls must
            // stay after every SET parameter and keep the WHERE order.
            conn.NewParameterOld("Update", "rolle_navn", "varchar2", 60);

            // Seventh placeholder overall: tabell_navn in the WHERE clause, right after rolle_navn
            // at position six.
            conn.NewParameterOld("Update", "tabell_navn", "varchar2", 60);

            conn.NewParameterOld("Update", "felt_navn", "varchar2", 60);

            // Ninth and last placeholder, closing the four-part WHERE clause.
            conn.NewParameterOld("Update", "rettighet", "varchar2", 60);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the delete for isylov. Since kode is the whole key, a deleted row with kode ABC
        /// removes every isylov row whose kode is ABC. The kode parameter is declared 255 long, the
        /// same size kode has in the insert and update of this table.
        /// </summary>
        public static void Set_isylov_DeleteCommand(cDBConn conn)
        {
          try {
            // isylov is keyed on kode alone; one row per code.
            string deleteCommand = "Delete from isylov " +
                          "where kode = ?";

            conn.NewDeleteCommand(deleteCommand);

            // Only one parameter is added, matching the single placeholder in the WHERE clause.
            conn.NewParameter("Delete", "kode", "varchar2", 255);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the eleven-column insert for isylov. The order matches sel_isylov after its
        /// nokkel column: kode, three text columns, lovtype and lovsql, three numeric columns,
        /// vistekolonner and standard. A row read with that select therefore maps onto these eleven
        /// placeholders in sequence.
        /// </summary>
        public static void Set_isylov_InsertCommand(cDBConn conn)
        {
          try {
            string insertCommand =
                    "Insert into isylov " +
                    "(kode, tabellnavn, feltnavn, felttype, lovtype, lovsql, antkol, kodekol, visningkol, vistekolonner, standard) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

            conn.NewInsertCommand(insertCommand);

            // First placeholder, kode; it is declared 255 long, like tabellnavn and feltnavn after
            // it.
            conn.NewParameter("Insert", "kode", "varchar2", 255);

            conn.NewParameter("Insert", "tabellnavn", "varchar2", 255);

            conn.NewParameter("Insert", "feltnavn", "varchar2", 255);

            conn.NewParameter("Insert", "felttype", "varchar2", 60);

            conn.NewParameter("Insert", "lovtype", "varchar2", 30);

            // lovsql is the sixth placeholder and the widest column of this table at 1000.
            conn.NewParameter("Insert", "lovsql", "varchar2", 1000);

            // Numeric columns are added with size 0; only the varchar2 parameters carry a length.
            conn.NewParameter("Insert", "antkol", "number", 0);

            // kodekol and visningkol follow antkol as the eighth and ninth placeholders; all three
            // are declared number with size 0.
            conn.NewParameter("Insert", "kodekol", "number", 0);

            conn.NewParameter("Insert", "visningkol", "number", 0);

            // Tenth placeholder. vistekolonner is text, although it comes right after the three
            // numeric columns.
            conn.NewParameter("Insert", "vistekolonner", "varchar2", 255);

            conn.NewParameter("Insert", "standard", "varchar2", 1);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the update for isylov. The twelve parameters run kode, then the ten other columns
        /// in insert order, then kode again. Only the first and last positions are kode, which is
        /// why just those two calls use NewParameterNew and NewParameterOld. Every other call is a
        /// plain NewParameter whose order must follow the SET list.
        /// </summary>
        public static void Set_isylov_UpdateCommand(cDBConn conn)
        {
          try {
            // Twelve placeholders: eleven SET columns, then kode again for the WHERE clause.
            string updateCommand =
                    "Update isylov set kode = ?, tabellnavn = ?, feltnavn = ?, felttype = ?, lovtype = ?, lovsql = ?, antkol = ?, kodekol = ?, visningkol = ?, vistekolonner = ?, standard = ? " +
                    "where kode = ?";

            conn.NewUpdateCommand(updateCommand);

            // kode is the only key column, so it is the only NewParameterNew here. The matching
            // NewParameterOld is the last call.
            conn.NewParameterNew("Update", "kode", "varchar2", 255);

            // Second placeholder, tabellnavn. Everything from here to standard repeats the
            // insert's list, sizes included.
            conn.NewParameter("Update", "tabellnavn", "varchar2", 255);

            conn.NewParameter("Update", "feltnavn", "varchar2", 255);

            conn.NewParameter("Update", "felttype", "varchar2", 60);

            conn.NewParameter("Update", "lovtype", "varchar2", 30);

            conn.NewParameter("Update", "lovsql", "varchar2", 1000);

            // antkol is the seventh SET placeholder and the first of three numeric ones, each
            // declared with size 0.
            conn.NewParameter("Update", "antkol", "number", 0);

            conn.NewParameter("Update", "kodekol", "number", 0);

            conn.NewParameter("Update", "visningkol", "number", 0);

            conn.NewParameter("Update", "vistekolonner", "varchar2", 255);

            // standard is the eleventh and last SET placeholder; the call after it binds the WHERE
            // clause.
            conn.NewParameter("Update", "standard", "varchar2", 1);

            // Binds the final '?' in "where kode = ?".
            conn.NewParameterOld("Update", "kode", "varchar2", 255);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the delete for isy_roller. A single role is matched by rolle_navn, declared 60
        /// long, the same length rolle_navn has in isy_roller_tabeller.
        /// </summary>
        public static void Set_isy_roller_DeleteCommand(cDBConn conn)
        {
          try {
            // isy_roller is keyed on rolle_navn alone.
            string deleteCommand = "Delete from isy_roller " +
                          "where rolle_navn = ?";

            conn.NewDeleteCommand(deleteCommand);

            // The only parameter, matching the one placeholder of the WHERE clause.
            conn.NewParameter("Delete", "rolle_navn", "varchar2", 60);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the five-column insert for isy_roller, in the order of sel_isy_roller after
        /// nokkel: rolle_navn, beskrivelse, rettighet, modul, standard. rettighet is declared 30
        /// long here, while isy_roller_tabeller declares its rettighet column 60 long.
        /// </summary>
        public static void Set_isy_roller_InsertCommand(cDBConn conn)
        {
          try {
            string insertCommand =
                    "Insert into isy_roller " +
                    "(rolle_navn, beskrivelse, rettighet, modul, standard) " +
                    "values(?, ?, ?, ?, ?)";

            conn.NewInsertCommand(insertCommand);

            conn.NewParameter("Insert", "rolle_navn", "varchar2", 60);

            // beskrivelse, the second placeholder, is the widest column of this table at 255.
            conn.NewParameter("Insert", "beskrivelse", "varchar2", 255);

            conn.NewParameter("Insert", "rettighet", "varchar2", 30);

            conn.NewParameter("Insert", "modul", "varchar2", 30);

            conn.NewParameter("Insert", "standard", "varchar2", 1);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the update for isy_roller. rolle_navn binds the first and the sixth placeholder,
        /// and the four other columns fill positions two to five in the same order as in the
        /// insert.
        /// </summary>
        public static void Set_isy_roller_UpdateCommand(cDBConn conn)
        {
          try {
            // Six placeholders: five SET columns, then rolle_navn for the WHERE clause.
            string updateCommand =
                    "Update isy_roller set rolle_navn = ?, beskrivelse = ?, rettighet = ?, modul = ?, standard = ? " +
                    "where rolle_navn = ?";

            conn.NewUpdateCommand(updateCommand);

            conn.NewParameterNew("Update", "rolle_navn", "varchar2", 60);

            conn.NewParameter("Update", "beskrivelse", "varchar2", 255);

            conn.NewParameter("Update", "rettighet", "varchar2", 30);

            conn.NewParameter("Update", "modul", "varchar2", 30);

            conn.NewParameter("Update", "standard", "varchar2", 1);

            // Sixth placeholder: the rolle_navn that the WHERE clause matches on.
            conn.NewParameterOld("Update", "rolle_navn", "varchar2", 60);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the delete for programtekster by kode, declared 50 long in all three
        /// programtekster commands. A deleted row removes every programtekster row with the same
        /// kode.
        /// </summary>
        public static void Set_programtekster_DeleteCommand(cDBConn conn)
        {
          try {
            // programtekster is keyed on kode.
            string deleteCommand = "Delete from programtekster " +
                          "where kode = ?";

            conn.NewDeleteCommand(deleteCommand);

            conn.NewParameter("Delete", "kode", "varchar2", 50);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the eight-column insert for programtekster: kode, the six language texts and
        /// isytype. The order matches sel_programtekster after its nokkel column.
        /// </summary>
        public static void Set_programtekster_InsertCommand(cDBConn conn)
        {
          try {
            string insertCommand =
                    "Insert into programtekster " +
                    "(kode, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, isytype) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?)";

            conn.NewInsertCommand(insertCommand);

            conn.NewParameter("Insert", "kode", "varchar2", 50);

            // The six tekst_ columns share one size, 255. A new language column needs a
            // placeholder in the SQL above, a call here and the same pair of changes in the update
            // command.
            conn.NewParameter("Insert", "tekst_no", "varchar2", 255);

            conn.NewParameter("Insert", "tekst_en", "varchar2", 255);

            conn.NewParameter("Insert", "tekst_se", "varchar2", 255);

            conn.NewParameter("Insert", "tekst_de", "varchar2", 255);

            conn.NewParameter("Insert", "tekst_es", "varchar2", 255);

            conn.NewParameter("Insert", "tekst_fr", "varchar2", 255);

            // isytype is the eighth and last placeholder, declared 30 long.
            conn.NewParameter("Insert", "isytype", "varchar2", 30);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the update for programtekster. The language texts are plain parameters in
        /// positions two to seven, isytype is eighth, and kode is the only column bound twice, at
        /// positions one and nine.
        /// </summary>
        public static void Set_programtekster_UpdateCommand(cDBConn conn)
        {
          try {
            // Nine placeholders: eight SET columns, then kode for the WHERE clause.
            string updateCommand =
                    "Update programtekster set kode = ?, tekst_no = ?, tekst_en = ?, tekst_se = ?, tekst_de = ?, tekst_es = ?, tekst_fr = ?, isytype = ? " +
                    "where kode = ?";

            conn.NewUpdateCommand(updateCommand);

            // First placeholder: the kode written by the SET list.
            conn.NewParameterNew("Update", "kode", "varchar2", 50);

            conn.NewParameter("Update", "tekst_no", "varchar2", 255);

            conn.NewParameter("Update", "tekst_en", "varchar2", 255);

            conn.NewParameter("Update", "tekst_se", "varchar2", 255);

            conn.NewParameter("Update", "tekst_de", "varchar2", 255);

            conn.NewParameter("Update", "tekst_es", "varchar2", 255);

            conn.NewParameter("Update", "tekst_fr", "varchar2", 255);

            conn.NewParameter("Update", "isytype", "varchar2", 30);

            // Binds placeholder nine, the kode in the WHERE clause.
            conn.NewParameterOld("Update", "kode", "varchar2", 50);
          }
          catch (Exception ex) {
             ;
          }
        }
        /// <summary>
        /// Builds the delete for objektkonfig. A row is removed only when kategori, nivaa and type
        /// all match the deleted row's values, in that WHERE order.
        /// </summary>
        public static void Set_objektkonfig_DeleteCommand(cDBConn conn)
        {
          try {
            // The key has three parts. nivaa is numeric, so it is added as int between the two
            // varchar2 parts.
            string deleteCommand = "Delete from objektkonfig " +
                          "where kategori = ? and nivaa = ? and type = ?";

            conn.NewDeleteCommand(deleteCommand);

            // kategori is the first placeholder and declared 60 long, like type at the third.
            conn.NewParameter("Delete", "kategori", "varchar2", 60);

            // nivaa is the second placeholder and the only numeric part of the key.
            conn.NewParameter("Delete", "nivaa", "int", 0);

            conn.NewParameter("Delete", "type", "varchar2", 60);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the 28-column insert for objektkonfig. The column list follows sel_objektkonfig
        /// after nokkel, so a column added to one of them belongs at the same position in the
        /// select, this insert and the update. The key columns kategori, nivaa and type come first.
        /// </summary>
        public static void Set_objektkonfig_InsertCommand(cDBConn conn)
        {
          try {
            // Twenty-eight columns and twenty-eight placeholders, split as 10, 10 and 8. The
            // parameter calls below must stay in this column order.
            string insertCommand =
                    "Insert into objektkonfig " +
                    "(kategori, nivaa, type, antkoder, detaljtabell, navn, beskrivelse, " +
                    "viskode, vissummering, sum_text1, sum_sql1, sum_text2, sum_sql2, " +
                    "sum_text3, sum_sql3, sum_text4, sum_sql4, vistreobjekter, ekstralisteobjekter, " +
                    "objekttabell, tresql, samlemapper, listenavn, vislisteobjekteritre, standard, listsql, parent_kategori, isytype) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?)";

            conn.NewInsertCommand(insertCommand);

            conn.NewParameter("Insert", "kategori", "varchar2", 60);

            // nivaa and antkoder, the second and fourth placeholders, are the only int columns;
            // all others are text.
            conn.NewParameter("Insert", "nivaa", "int", 0);

            conn.NewParameter("Insert", "type", "varchar2", 60);

            conn.NewParameter("Insert", "antkoder", "int", 0);

            // detaljtabell is declared one character long, like viskode, vissummering,
            // vistreobjekter, ekstralisteobjekter, vislisteobjekteritre and standard.
            conn.NewParameter("Insert", "detaljtabell", "varchar2", 1);

            conn.NewParameter("Insert", "navn", "varchar2", 30);

            // beskrivelse, the seventh placeholder, is declared 2000 long, as is listsql near the
            // end.
            conn.NewParameter("Insert", "beskrivelse", "varchar2", 2000);

            conn.NewParameter("Insert", "viskode", "varchar2", 1);

            conn.NewParameter("Insert", "vissummering", "varchar2", 1);

            // The four sum_text/sum_sql pairs run from placeholder 10 to 17, with the text before
            // the query in each pair.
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

            // objekttabell is placeholder 20; tresql follows at 21 with a size of 1000.
            conn.NewParameter("Insert", "objekttabell", "varchar2", 30);

            conn.NewParameter("Insert", "tresql", "varchar2", 1000);

            conn.NewParameter("Insert", "samlemapper", "varchar2", 255);

            conn.NewParameter("Insert", "listenavn", "varchar2", 30);

            conn.NewParameter("Insert", "vislisteobjekteritre", "varchar2", 1);

            conn.NewParameter("Insert", "standard", "varchar2", 1);

            // listsql, parent_kategori and isytype are the last three placeholders, 26 to 28.
            conn.NewParameter("Insert", "listsql", "varchar2", 2000); 
            
            conn.NewParameter("Insert", "parent_kategori", "varchar2", 60); 

            conn.NewParameter("Insert", "isytype", "varchar2", 30);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the update for objektkonfig. Parameters 1 to 3 write the key columns in SET, 4 to
        /// 28 the other columns in insert order, and 29 to 31 bind the key columns of the WHERE
        /// clause. Because the key is in the SET list, a change to kategori, nivaa or type in the
        /// row is written too.
        /// </summary>
        public static void Set_objektkonfig_UpdateCommand(cDBConn conn)
        {
          try {
            // Thirty-one placeholders: twenty-eight SET columns, then the three key columns of the
            // WHERE clause.
            string updateCommand =
                    "Update objektkonfig set kategori = ?, nivaa = ?, type = ?, antkoder = ?, detaljtabell = ?, " +
                    "navn = ?, beskrivelse = ?, viskode = ?, vissummering = ?, sum_text1 =  ?, sum_sql1 = ?, " +
                    "sum_text2 = ?, sum_sql2 = ?, sum_text3 = ?, sum_sql3 = ?, sum_text4 = ?, " +
                    "sum_sql4 = ?, vistreobjekter = ?, ekstralisteobjekter = ?, objekttabell = ?, " +
                    "tresql = ?, samlemapper = ?, listenavn = ?, vislisteobjekteritre = ?, standard = ?, listsql = ?, parent_kategori = ?, isytype = ? " +
                    "where kategori = ? and nivaa = ? and type = ?";

            conn.NewUpdateCommand(updateCommand);

            // The three key columns come first in the SET list, so their NewParameterNew calls
            // come first.
            conn.NewParameterNew("Update", "kategori", "varchar2", 60);

            // nivaa is the second SET placeholder and, like in the delete, is declared int with
            // size 0.
            conn.NewParameterNew("Update", "nivaa", "int", 0);

            conn.NewParameterNew("Update", "type", "varchar2", 60);

            // antkoder is placeholder 4, the first plain column after the key.
            conn.NewParameter("Update", "antkoder", "int", 0);

            conn.NewParameter("Update", "detaljtabell", "varchar2", 1);

            conn.NewParameter("Update", "navn", "varchar2", 30);

            conn.NewParameter("Update", "beskrivelse", "varchar2", 2000);

            conn.NewParameter("Update", "viskode", "varchar2", 1);

            conn.NewParameter("Update", "vissummering", "varchar2", 1);

            // sum_text1 is placeholder 10; the SQL text has two spaces after its equals sign,
            // which does not change the placeholder count.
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

            // listsql keeps the 2000 size of the insert; the two parameter lists agree in order
            // and type column by column.
            conn.NewParameter("Update", "listsql", "varchar2", 2000);
            
            conn.NewParameter("Update", "parent_kategori", "varchar2", 60); 
            
            // isytype is placeholder 28, the last of the SET list.
            conn.NewParameter("Update", "isytype", "varchar2", 30);

            // These three bind the WHERE clause and must stay last, in the order kategori, nivaa,
            // type.
            conn.NewParameterOld("Update", "kategori", "varchar2", 60);

            conn.NewParameterOld("Update", "nivaa", "int", 0);

            conn.NewParameterOld("Update", "type", "varchar2", 60);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the delete for objektklassedefinisjon. All four key columns must match, in the
        /// order kategori, variant, child_kategori, ds_tabellnavn.
        /// </summary>
        public static void Set_objektklassedefinisjon_DeleteCommand(cDBConn conn)
        {
          try {
            // The key has four parts, all text; ds_tabellnavn is the longest at 255.
            string deleteCommand = "Delete from objektklassedefinisjon " +
                          "where kategori = ? and variant = ? and child_kategori = ? and ds_tabellnavn = ?";

            conn.NewDeleteCommand(deleteCommand);

            // The first three key parts are each declared 60 long.
            conn.NewParameter("Delete", "kategori", "varchar2", 60);

            conn.NewParameter("Delete", "variant", "varchar2", 60);

            conn.NewParameter("Delete", "child_kategori", "varchar2", 60);

            conn.NewParameter("Delete", "ds_tabellnavn", "varchar2", 255);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the 23-column insert for objektklassedefinisjon, in the order of
        /// sel_objektklassedefinisjon after nokkel. The four key columns come first, then
        /// db_tabellnavn and the field lists, the one-character columns, sorting, defaults, the
        /// select command, and the list and folder columns.
        /// </summary>
        public static void Set_objektklassedefinisjon_InsertCommand(cDBConn conn)
        {
          try {
            // Twenty-three columns and twenty-three placeholders.
            string insertCommand =
                    "Insert into objektklassedefinisjon " +
                    "(kategori, variant, child_kategori, ds_tabellnavn, db_tabellnavn, parent_felt, pk_felt, " +
                    "rel_felter, navn_felter, hovedtabell, node, detail, kode, dsp_felter, sortering, def_verdier, select_kommando, " +
                    "ikon, listnavn, listsql, samlemapper, orderbyfields, isytype) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

            conn.NewInsertCommand(insertCommand);

            conn.NewParameter("Insert", "kategori", "varchar2", 60);

            conn.NewParameter("Insert", "variant", "varchar2", 60);

            conn.NewParameter("Insert", "child_kategori", "varchar2", 60);

            conn.NewParameter("Insert", "ds_tabellnavn", "varchar2", 255);

            // db_tabellnavn, placeholder 5, has the same 255 size as ds_tabellnavn before it.
            conn.NewParameter("Insert", "db_tabellnavn", "varchar2", 255);

            // parent_felt, pk_felt, rel_felter and dsp_felter share the 500 size; navn_felter in
            // between is 255.
            conn.NewParameter("Insert", "parent_felt", "varchar2", 500);

            conn.NewParameter("Insert", "pk_felt", "varchar2", 500);

            conn.NewParameter("Insert", "rel_felter", "varchar2", 500);

            conn.NewParameter("Insert", "navn_felter", "varchar2", 255);

            // hovedtabell, node, detail and kode, placeholders 10 to 13, are each declared one
            // character long.
            conn.NewParameter("Insert", "hovedtabell", "varchar2", 1);

            conn.NewParameter("Insert", "node", "varchar2", 1);

            conn.NewParameter("Insert", "detail", "varchar2", 1);

            conn.NewParameter("Insert", "kode", "varchar2", 1);

            conn.NewParameter("Insert", "dsp_felter", "varchar2", 500);
                       
            // sortering, placeholder 15, is the only numeric column of this table.
            conn.NewParameter("Insert", "sortering", "int", 0);

            conn.NewParameter("Insert", "def_verdier", "varchar2", 255);
           
            // select_kommando, placeholder 17, is the widest column at 4000.
            conn.NewParameter("Insert", "select_kommando", "varchar2", 4000);

            conn.NewParameter("Insert", "ikon", "varchar2", 30);

            conn.NewParameter("Insert", "listnavn", "varchar2", 60);

            conn.NewParameter("Insert", "listsql", "varchar2", 1000);

            // samlemapper is placeholder 21 and declared 1000 long here, against 255 in
            // objektkonfig.
            conn.NewParameter("Insert", "samlemapper", "varchar2", 1000);

            conn.NewParameter("Insert", "orderbyfields", "varchar2", 255);

            conn.NewParameter("Insert", "isytype", "varchar2", 30);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the update for objektklassedefinisjon. Parameters 1 to 4 write the key, 5 to 23
        /// the remaining columns in insert order, and 24 to 27 find the row by the four key columns
        /// in WHERE order.
        /// </summary>
        public static void Set_objektklassedefinisjon_UpdateCommand(cDBConn conn)
        {
          try {
            // Twenty-seven placeholders: twenty-three SET columns, then the four key columns.
            string updateCommand =
                    "Update objektklassedefinisjon set kategori = ?, variant = ?, child_kategori = ?, ds_tabellnavn = ?, " +
                    "db_tabellnavn = ?, parent_felt = ?, pk_felt = ?, rel_felter = ?, navn_felter = ?, hovedtabell = ?, " +
                    "node = ?, detail = ?, kode = ?, dsp_felter = ?, sortering = ?, def_verdier = ?, select_kommando = ?, " +
                    "ikon = ?, listnavn = ?, listsql = ?, samlemapper = ?, orderbyfields = ?, isytype = ? " +
                    "where kategori = ? and variant = ? and child_kategori = ? and ds_tabellnavn = ?";

            conn.NewUpdateCommand(updateCommand);

            conn.NewParameterNew("Update", "kategori", "varchar2", 60);

            conn.NewParameterNew("Update", "variant", "varchar2", 60);

            conn.NewParameterNew("Update", "child_kategori", "varchar2", 60);

            conn.NewParameterNew("Update", "ds_tabellnavn", "varchar2", 255);

            // db_tabellnavn is placeholder 5, the first column outside the key.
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
       
            // sortering is placeholder 15, as in the insert, since the SET list keeps the insert's
            // column order.
            conn.NewParameter("Update", "sortering", "int", 0);
 
            conn.NewParameter("Update", "def_verdier", "varchar2", 255);

            conn.NewParameter("Update", "select_kommando", "varchar2", 4000);
            
            conn.NewParameter("Update", "ikon", "varchar2", 30);

            conn.NewParameter("Update", "listnavn", "varchar2", 60);

            conn.NewParameter("Update", "listsql", "varchar2", 1000);

            conn.NewParameter("Update", "samlemapper", "varchar2", 1000);

            conn.NewParameter("Update", "orderbyfields", "varchar2", 255);

            // isytype is placeholder 23, the last SET column.
            conn.NewParameter("Update", "isytype", "varchar2", 30);

            // Placeholders 24 to 27 start here; they follow the four-part WHERE clause in order.
            conn.NewParameterOld("Update", "kategori", "varchar2", 60);

            conn.NewParameterOld("Update", "variant", "varchar2", 60);

            conn.NewParameterOld("Update", "child_kategori", "varchar2", 60);

            conn.NewParameterOld("Update", "ds_tabellnavn", "varchar2", 255);
          }
          catch (Exception ex) {
             ;
          }
        }
        /// <summary>
        /// Builds the delete for objektledetekster. The six parameters bind the six-part key in
        /// WHERE order, and nivaa, the second, is the only numeric one. A deleted row removes only
        /// the database row that has the same category, level, variant, field, resolution and user
        /// values.
        /// </summary>
        public static void Set_objektledetekster_DeleteCommand(cDBConn conn)
        {
          try {
            // The key has six parts, including screen resolution and user, so the same field can
            // hold several rows.
            string deleteCommand = "Delete from objektledetekster " +
                          "where kategori = ? and nivaa = ? and variant = ? and feltnavn = ? and skjermopplosning = ? and brukerid = ?";

            conn.NewDeleteCommand(deleteCommand);

            conn.NewParameter("Delete", "kategori", "varchar2", 60);

            conn.NewParameter("Delete", "nivaa", "int", 0);

            conn.NewParameter("Delete", "variant", "varchar2", 60);

            conn.NewParameter("Delete", "feltnavn", "varchar2", 60);

            // skjermopplosning and brukerid, placeholders 5 and 6, are declared 10 long.
            conn.NewParameter("Delete", "skjermopplosning", "varchar2", 10);

            conn.NewParameter("Delete", "brukerid", "varchar2", 10);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the 49-column insert for objektledetekster. The column order equals that of
        /// sel_objektledetekster after nokkel, including the order of the position columns at the
        /// end. The six key columns come first, then labels, field settings, tooltips, layout, and
        /// a few closing columns.
        /// </summary>
        public static void Set_objektledetekster_InsertCommand(cDBConn conn)
        {
          try {
            // Forty-nine columns, with placeholders in groups of ten (the last group has nine).
            // Counting these is the quickest check after editing either list.
            string insertCommand =
                    "Insert into objektledetekster " +
                    "(kategori, nivaa, variant, feltnavn, skjermopplosning, brukerid, " +
                    " ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, felttype, tabpage, listtype, lovtype, lovsql, validatetype, "+
                    "validatesql, sortering, visformreport, vis, metadata, tabellnavn, obligatorisk, font, feltlengde, "+
                    "oppdaterbart, standard, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, xpos, ypos, bredde, hoyde, ypos_l, "+
                    "bredde_l, hoyde_l, xpos_l ,webcol, webrow, defaultverdi, modul, brukerendret, isytype) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "+
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "+
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "+
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "+
                    "?, ?, ?, ?, ?, ?, ?, ?, ?)";

            conn.NewInsertCommand(insertCommand);

            conn.NewParameter("Insert", "kategori", "varchar2", 60);
 
            conn.NewParameter("Insert", "nivaa", "int", 0);

            conn.NewParameter("Insert", "variant", "varchar2", 60);

            conn.NewParameter("Insert", "feltnavn", "varchar2", 60);

            conn.NewParameter("Insert", "skjermopplosning", "varchar2", 10);

            conn.NewParameter("Insert", "brukerid", "varchar2", 10);

            // The six ledetekst_ texts are placeholders 7 to 12, each 255 long.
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

            // lovsql, placeholder 17, is declared 1000 long, like the tooltips.
            conn.NewParameter("Insert", "lovsql", "varchar2", 1000);

            conn.NewParameter("Insert", "validatetype", "varchar2", 10);

            conn.NewParameter("Insert", "validatesql", "varchar2", 255);

            // sortering is placeholder 20; it and feltlengde at 27 are the numeric columns between
            // the key and the position block.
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

            // The tooltip texts, placeholders 30 to 35, are declared 1000 long, against 255 for
            // the label texts.
            conn.NewParameter("Insert", "tooltip_no", "varchar2", 1000);

            conn.NewParameter("Insert", "tooltip_en", "varchar2", 1000);

            conn.NewParameter("Insert", "tooltip_se", "varchar2", 1000);

            conn.NewParameter("Insert", "tooltip_de", "varchar2", 1000);

            conn.NewParameter("Insert", "tooltip_es", "varchar2", 1000);

            conn.NewParameter("Insert", "tooltip_fr", "varchar2", 1000);

            // Placeholders 36 to 45 are all int: the eight position and size columns, then webcol
            // and webrow.
            conn.NewParameter("Insert", "xpos", "int", 0);

            conn.NewParameter("Insert", "ypos", "int", 0);

            conn.NewParameter("Insert", "bredde", "int", 0);

            conn.NewParameter("Insert", "hoyde", "int", 0);

            // The _l columns come in the order ypos_l, bredde_l, hoyde_l, xpos_l, unlike the
            // unsuffixed set, and these calls keep that order.
            conn.NewParameter("Insert", "ypos_l", "int", 0);

            conn.NewParameter("Insert", "bredde_l", "int", 0);

            conn.NewParameter("Insert", "hoyde_l", "int", 0);

            conn.NewParameter("Insert", "xpos_l", "int", 0);

            conn.NewParameter("Insert", "webcol", "int", 0);

            conn.NewParameter("Insert", "webrow", "int", 0);

            // defaultverdi is placeholder 46, followed by modul at 47.
            conn.NewParameter("Insert", "defaultverdi", "varchar2", 30);

            conn.NewParameter("Insert", "modul", "varchar2", 30);

            // brukerendret is placeholder 48 and one character long; isytype closes the list at
            // 49.
            conn.NewParameter("Insert", "brukerendret", "varchar2", 1);

            conn.NewParameter("Insert", "isytype", "varchar2", 30);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the update for objektledetekster. The 55 parameters run: the six key columns as
        /// SET values, 43 further columns in insert order, then the six key columns again for
        /// WHERE. The key columns come first in both the SET list and the WHERE clause, so the
        /// NewParameterNew calls lead and the NewParameterOld calls close the list.
        /// </summary>
        public static void Set_objektledetekster_UpdateCommand(cDBConn conn)
        {
          try {
            // Fifty-five placeholders: forty-nine SET columns, then the six key columns.
            string updateCommand =
                    "Update objektledetekster set kategori = ?, nivaa = ?, variant = ?, feltnavn = ?, skjermopplosning = ?, brukerid = ?, " +
                    "ledetekst_no = ?, ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ?, " +
                    "felttype = ?, tabpage = ?, listtype = ?, lovtype = ?, lovsql = ?, validatetype = ?, validatesql = ?, sortering =  ?, "+
                    "visformreport = ?, vis = ?, metadata = ?, tabellnavn = ?, obligatorisk = ?, font = ?, feltlengde = ?, "+
                    "oppdaterbart = ?, standard = ?, tooltip_no = ?, tooltip_en = ?, tooltip_se = ?, tooltip_de = ?, tooltip_es = ?, tooltip_fr = ?, "+
                    "xpos = ?, ypos = ?, bredde = ?, hoyde = ?, ypos_l = ?, "+
                    "bredde_l = ?, hoyde_l = ?, xpos_l = ?, webcol = ?, webrow = ?, defaultverdi = ?, modul = ? , brukerendret = ?, isytype = ? "+
                    "where kategori = ? and nivaa = ? and variant = ? and feltnavn = ? and skjermopplosning = ? and brukerid = ?";

            conn.NewUpdateCommand(updateCommand);

            // Placeholder 1. kategori through brukerid are the six SET key columns.
            conn.NewParameterNew("Update", "kategori", "varchar2", 60);

            conn.NewParameterNew("Update", "nivaa", "int", 0);

            conn.NewParameterNew("Update", "variant", "varchar2", 60);

            conn.NewParameterNew("Update", "feltnavn", "varchar2", 60);

            conn.NewParameterNew("Update", "skjermopplosning", "varchar2", 10);

            conn.NewParameterNew("Update", "brukerid", "varchar2", 10);

            // ledetekst_no is placeholder 7, the first column after the key.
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

            conn.NewParameter("Update", "lovsql", "varchar2", 1000);

            conn.NewParameter("Update", "validatetype", "varchar2", 10);

            conn.NewParameter("Update", "validatesql", "varchar2", 255);

            // sortering is placeholder 20, matching its place in the insert.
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

            // tooltip_no is placeholder 30; the six tooltip calls run to 35.
            conn.NewParameter("Update", "tooltip_no", "varchar2", 1000);

            conn.NewParameter("Update", "tooltip_en", "varchar2", 1000);

            conn.NewParameter("Update", "tooltip_se", "varchar2", 1000);

            conn.NewParameter("Update", "tooltip_de", "varchar2", 1000);

            conn.NewParameter("Update", "tooltip_es", "varchar2", 1000);

            conn.NewParameter("Update", "tooltip_fr", "varchar2", 1000);

            // xpos is placeholder 36, as in the insert, since the SET list keeps the insert's
            // column order.
            conn.NewParameter("Update", "xpos", "int", 0);

            conn.NewParameter("Update", "ypos", "int", 0);

            conn.NewParameter("Update", "bredde", "int", 0);

            conn.NewParameter("Update", "hoyde", "int", 0);

            conn.NewParameter("Update", "ypos_l", "int", 0);

            conn.NewParameter("Update", "bredde_l", "int", 0);

            conn.NewParameter("Update", "hoyde_l", "int", 0);

            conn.NewParameter("Update", "xpos_l", "int", 0);

            conn.NewParameter("Update", "webcol", "int", 0);

            conn.NewParameter("Update", "webrow", "int", 0);

            conn.NewParameter("Update", "defaultverdi", "varchar2", 30);

            conn.NewParameter("Update", "modul", "varchar2", 30);

            conn.NewParameter("Update", "brukerendret", "varchar2", 1);

            // isytype is placeholder 49, the last SET column; the WHERE parameters begin at 50.
            conn.NewParameter("Update", "isytype", "varchar2", 30);

            // The six WHERE parameters must follow the order of the WHERE clause, which matches
            // the key order in the SET list.
            conn.NewParameterOld("Update", "kategori", "varchar2", 60);

            conn.NewParameterOld("Update", "nivaa", "int", 0);

            conn.NewParameterOld("Update", "variant", "varchar2", 60);

            conn.NewParameterOld("Update", "feltnavn", "varchar2", 30);

            conn.NewParameterOld("Update", "skjermopplosning", "varchar2", 10);

            conn.NewParameterOld("Update", "brukerid", "varchar2", 10);

          }
          catch (Exception ex) {
             ;
          }
        }
        /// <summary>
        /// Builds the delete for listledetekster. indeks is the only numeric part of its five-part
        /// key, and listnavn is declared 50 long here.
        /// </summary>
        public static void Set_listledetekster_DeleteCommand(cDBConn conn)
        {
           try {
              // The WHERE clause lists listnavn before listtype, and the parameters follow that
              // order, not the order of the insert.
              string deleteCommand = "Delete from listledetekster " +
                            "where listnavn = ? and indeks = ? and listtype = ? and brukerprofil = ? and  brukerid = ?";

              conn.NewDeleteCommand(deleteCommand);

              // First placeholder: listnavn, because the WHERE clause puts it before listtype.
              conn.NewParameter("Delete", "listnavn", "varchar2", 50);

              conn.NewParameter("Delete", "indeks", "int", 0);

              // listtype is the third placeholder here, although it is the first column of the
              // insert.
              conn.NewParameter("Delete", "listtype", "varchar2", 10);

              conn.NewParameter("Delete", "brukerprofil", "varchar2", 10);

              conn.NewParameter("Delete", "brukerid", "varchar2", 10);
           } 
           catch (Exception ex) {
              ;
           }
        }
  
        /// <summary>
        /// Builds the 50-column insert for listledetekster, with the same column order as
        /// sel_listledetekster after nokkel: the five key columns, the field and layout columns,
        /// the SQL and validation columns, then headings, tooltips and isytype.
        /// </summary>
        public static void Set_listledetekster_InsertCommand(cDBConn conn)
        {
           try {
              // Fifty columns, with placeholders in five groups of ten. listtype comes first here,
              // unlike in the delete command.
              string insertCommand =
                    "Insert into listledetekster " +
                    "(listtype, listnavn, indeks, brukerprofil, brukerid, " +
                    "tabellnavn, feltnavn, felttype, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, " +
                    "radindeks, dspsql, listsql, defaultvalue, obligatorisk, kolonne, validatetype, validatesql, "+
                    "lovtype, lovsql, akkumulert, sorteringsindeks, sorteringsretning, maxlength, standard, ikonnavn, "+
                    "calculate, visformreport, vis, modul, brukerendret, "+
                    "overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, "+
                    "tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, isytype) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "listtype", "varchar2", 10);

              // listnavn, the second placeholder, is declared 60 long here.
              conn.NewParameter("Insert", "listnavn", "varchar2", 60);

              conn.NewParameter("Insert", "indeks", "int", 0);

              conn.NewParameter("Insert", "brukerprofil", "varchar2", 10);

              conn.NewParameter("Insert", "brukerid", "varchar2", 10);

              conn.NewParameter("Insert", "tabellnavn", "varchar2", 255);

              conn.NewParameter("Insert", "feltnavn", "varchar2", 255);

              conn.NewParameter("Insert", "felttype", "varchar2", 60);

              // Placeholders 9 to 17 are int: the eight position and size columns plus radindeks.
              // Here the _l set runs xpos_l, ypos_l, bredde_l, hoyde_l.
              conn.NewParameter("Insert", "xpos", "int", 0);

              conn.NewParameter("Insert", "ypos", "int", 0);

              conn.NewParameter("Insert", "bredde", "int", 0);

              conn.NewParameter("Insert", "hoyde", "int", 0);

              conn.NewParameter("Insert", "xpos_l", "int", 0);

              conn.NewParameter("Insert", "ypos_l", "int", 0);

              conn.NewParameter("Insert", "bredde_l", "int", 0);

              conn.NewParameter("Insert", "hoyde_l", "int", 0);

              conn.NewParameter("Insert", "radindeks", "int", 0);

              // dspsql is placeholder 18; listsql and defaultvalue follow.
              conn.NewParameter("Insert", "dspsql", "varchar2", 1000);

              // listsql, placeholder 19, is the widest column at 4000.
              conn.NewParameter("Insert", "listsql", "varchar2", 4000);

              conn.NewParameter("Insert", "defaultvalue", "varchar2", 1000);

              conn.NewParameter("Insert", "obligatorisk", "varchar2", 1);

              conn.NewParameter("Insert", "kolonne", "varchar2", 30);

              conn.NewParameter("Insert", "validatetype", "varchar2", 10);

              conn.NewParameter("Insert", "validatesql", "varchar2", 255);

              // lovtype and lovsql are placeholders 25 and 26.
              conn.NewParameter("Insert", "lovtype", "varchar2", 30);

              conn.NewParameter("Insert", "lovsql", "varchar2", 1000);

              conn.NewParameter("Insert", "akkumulert", "varchar2", 1);

              // sorteringsindeks at 28 and maxlength at 30 are int, with the four-character
              // sorteringsretning between them.
              conn.NewParameter("Insert", "sorteringsindeks", "int", 0);

              conn.NewParameter("Insert", "sorteringsretning", "varchar2", 4);

              conn.NewParameter("Insert", "maxlength", "int", 0);

              // standard is placeholder 31 and one character long.
              conn.NewParameter("Insert", "standard", "varchar2", 1);

              conn.NewParameter("Insert", "ikonnavn", "varchar2", 50);

              conn.NewParameter("Insert", "calculate", "varchar2", 30);

              conn.NewParameter("Insert", "visformreport", "varchar2", 1);

              conn.NewParameter("Insert", "vis", "varchar2", 1);

              conn.NewParameter("Insert", "modul", "varchar2", 30);

              conn.NewParameter("Insert", "brukerendret", "varchar2", 1);

              // The overskrift_ headings are placeholders 38 to 43 and the tooltips 44 to 49.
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

              // isytype is placeholder 50, the last of the five groups of ten in the SQL.
              conn.NewParameter("Insert", "isytype", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for listledetekster. Parameters 1 to 5 write the key, 6 to 50 the
        /// other columns in insert order, and 51 to 55 find the row by the five key columns,
        /// starting with listtype as the WHERE clause does.
        /// </summary>
        public static void Set_listledetekster_UpdateCommand(cDBConn conn)
         {
            try {
               // Fifty-five placeholders: fifty SET columns, then the five key columns in the
               // order listtype, listnavn, indeks, brukerprofil, brukerid.
               string updateCommand =
                     "Update listledetekster set listtype = ?, listnavn = ?, indeks = ?, brukerprofil = ?, brukerid = ?, " +
                     "tabellnavn = ?, feltnavn = ?, felttype = ?, xpos = ?, ypos = ?, bredde = ?, hoyde = ?, " +
                     "xpos_l = ?, ypos_l = ?, bredde_l = ?, hoyde_l =  ?, "+
                     "radindeks = ?, dspsql = ?, listsql = ?, defaultvalue = ?, obligatorisk = ?, kolonne = ?, validatetype = ?, " +
                     "validatesql = ?, lovtype = ?, lovsql = ?, akkumulert = ?, sorteringsindeks = ?, sorteringsretning = ?, " +
                     "maxlength = ?, standard = ?, ikonnavn = ?, calculate = ?, visformreport = ?, vis = ?, modul = ?, " +
                     "brukerendret = ?, "+
                     "overskrift_no = ?, overskrift_en = ?, overskrift_se = ?, overskrift_de = ?,overskrift_es = ?, overskrift_fr = ?, "+
                     "tooltip_no = ?, tooltip_en = ?, tooltip_se = ?, tooltip_de = ?, tooltip_es= ?, tooltip_fr = ?, isytype = ? " +
                     "where listtype = ? and listnavn = ? and indeks = ? and brukerprofil = ? and brukerid = ?";

               conn.NewUpdateCommand(updateCommand);
    
               // Placeholder 1: listtype, the first key column of the SET list.
               conn.NewParameterNew("Update", "listtype", "varchar2", 10);

               conn.NewParameterNew("Update", "listnavn", "varchar2", 60);

               conn.NewParameterNew("Update", "indeks", "int", 0);

               conn.NewParameterNew("Update", "brukerprofil", "varchar2", 10);

               conn.NewParameterNew("Update", "brukerid", "varchar2", 10);

               // tabellnavn is placeholder 6, the first column outside the key.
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

               // listsql is placeholder 19 and keeps the insert's 4000 size.
               conn.NewParameter("Update", "listsql", "varchar2", 4000);

               conn.NewParameter("Update", "defaultvalue", "varchar2", 1000);

               conn.NewParameter("Update", "obligatorisk", "varchar2", 1);

               conn.NewParameter("Update", "kolonne", "varchar2", 30);

               conn.NewParameter("Update", "validatetype", "varchar2", 10);

               conn.NewParameter("Update", "validatesql", "varchar2", 255);

               conn.NewParameter("Update", "lovtype", "varchar2", 30);

               conn.NewParameter("Update", "lovsql", "varchar2", 1000);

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

               // overskrift_no is placeholder 38; the headings run to 43.
               conn.NewParameter("Update", "overskrift_no", "varchar2", 255);

               conn.NewParameter("Update", "overskrift_en", "varchar2", 255);

               conn.NewParameter("Update", "overskrift_se", "varchar2", 255);

               conn.NewParameter("Update", "overskrift_de", "varchar2", 255);

               conn.NewParameter("Update", "overskrift_es", "varchar2", 255);

               conn.NewParameter("Update", "overskrift_fr", "varchar2", 255);

              // tooltip_no is placeholder 44; the tooltips run to 49.
              conn.NewParameter("Update", "tooltip_no", "varchar2", 1000);

              conn.NewParameter("Update", "tooltip_en", "varchar2", 1000);

              conn.NewParameter("Update", "tooltip_se", "varchar2", 1000);

              conn.NewParameter("Update", "tooltip_de", "varchar2", 1000);

              conn.NewParameter("Update", "tooltip_es", "varchar2", 1000);

              conn.NewParameter("Update", "tooltip_fr", "varchar2", 1000);

               // isytype is placeholder 50, the last SET column.
               conn.NewParameter("Update", "isytype", "varchar2", 30);

               // The WHERE parameters follow the WHERE clause, starting with listtype.
               conn.NewParameterOld("Update", "listtype", "varchar2", 10);

               conn.NewParameterOld("Update", "listnavn", "varchar2", 50);

               conn.NewParameterOld("Update", "indeks", "int", 0);

               conn.NewParameterOld("Update", "brukerprofil", "varchar2", 10);

               conn.NewParameterOld("Update", "brukerid", "varchar2", 10);
            }
            catch (Exception ex) {
               ;
            }
         }
        /// <summary>
        /// Builds the delete for jt_felttyper by felttype, declared 30 long in all three of its
        /// commands. A deleted row removes every jt_felttyper row with the same felttype.
        /// </summary>
        public static void Set_jt_felttyper_DeleteCommand(cDBConn conn)
         {
           try {
              // jt_felttyper is keyed on felttype.
              string deleteCommand =
                   "Delete from jt_felttyper " +
                   "where felttype = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "felttype", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the two-column insert for jt_felttyper, felttype then navn, as in
        /// sel_jt_felttyper after nokkel.
        /// </summary>
        public static void Set_jt_felttyper_InsertCommand(cDBConn conn)
        {
           try {
              string insertCommand =
                    "Insert into jt_felttyper " +
                    "(felttype, navn) " +
                    "values(?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "felttype", "varchar2", 30);

              conn.NewParameter("Insert", "navn", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for jt_felttyper. felttype binds placeholders 1 and 3 and navn
        /// placeholder 2, so the three calls follow the order SET key, SET navn, WHERE key.
        /// </summary>
        public static void Set_jt_felttyper_UpdateCommand(cDBConn conn)
        {
           try {
              // Three placeholders: felttype and navn in SET, then felttype again for the WHERE
              // clause.
              string updateCommand =
                    "Update jt_felttyper set felttype = ?, navn = ? " +
                    "where felttype = ?";

              conn.NewUpdateCommand(updateCommand);
            
              conn.NewParameterNew("Update", "felttype", "varchar2", 30);
            
              conn.NewParameter("Update", "navn", "varchar2", 30);

              conn.NewParameterOld("Update", "felttype", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }
        /// <summary>
        /// Builds the delete for jt_codevalidation, keyed on table_name, declared 30 long in all
        /// three of its commands.
        /// </summary>
        public static void Set_jt_codevalidation_DeleteCommand(cDBConn conn)
         {
           try {
              // jt_codevalidation is keyed on table_name.
              string deleteCommand =
                   "Delete from jt_codevalidation " +
                   "where table_name = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "table_name", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the five-column insert for jt_codevalidation, in the order of
        /// sel_jt_codevalidation after nokkel. fk_msg_no and delete_msg_no are bound as text of
        /// length 255, not as numbers.
        /// </summary>
        public static void Set_jt_codevalidation_InsertCommand(cDBConn conn)
        {
           try {
              string insertCommand =
                    "Insert into jt_codevalidation " +
                    "(table_name, fk_msg_no, delete_msg_no, validate_sql, standard) " +
                    "values(?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "table_name", "varchar2", 30);

              conn.NewParameter("Insert", "fk_msg_no", "varchar2", 255);

              conn.NewParameter("Insert", "delete_msg_no", "varchar2", 255);

              // validate_sql, the fourth placeholder, is declared 500 long.
              conn.NewParameter("Insert", "validate_sql", "varchar2", 500);

              conn.NewParameter("Insert", "standard", "varchar2", 1);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for jt_codevalidation. table_name binds the first and sixth
        /// placeholders, and the four other columns fill positions two to five.
        /// </summary>
        public static void Set_jt_codevalidation_UpdateCommand(cDBConn conn)
        {
           try {
              // Six placeholders: five SET columns, then table_name for the WHERE clause.
              string updateCommand =
                    "Update jt_codevalidation set table_name = ?, fk_msg_no = ?, delete_msg_no = ?, validate_sql = ?, standard = ? " +
                    "where table_name = ?";

              conn.NewUpdateCommand(updateCommand);
            
              conn.NewParameterNew("Update", "table_name", "varchar2", 30);
            
              conn.NewParameter("Update", "fk_msg_no", "varchar2", 255);
            
              conn.NewParameter("Update", "delete_msg_no", "varchar2", 255);
            
              conn.NewParameter("Update", "validate_sql", "varchar2", 500);
            
              conn.NewParameter("Update", "standard", "varchar2", 1);

              conn.NewParameterOld("Update", "table_name", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the delete for jt_objsamlemapper, matching one row set by objtypeid.
        /// </summary>
        public static void Set_jt_objsamlemapper_DeleteCommand(cDBConn conn)
        {
           try {
              // jt_objsamlemapper is keyed on objtypeid.
              string deleteCommand =
                   "Delete from jt_objsamlemapper " +
                   "where objtypeid = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "objtypeid", "varchar2", 60);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the six-column insert for jt_objsamlemapper. The column order objtypeid, navn,
        /// sql, standard, isytype, modul matches sel_jt_objsamlemapper after nokkel.
        /// </summary>
        public static void Set_jt_objsamlemapper_InsertCommand(cDBConn conn)
        {
           try {
              string insertCommand =
                    "Insert into jt_objsamlemapper " +
                    "(objtypeid, navn, sql, standard, isytype, modul) " +
                    "values(?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "objtypeid", "varchar2", 60);

              conn.NewParameter("Insert", "navn", "varchar2", 60);

              // sql, the third placeholder, is declared 1000 long.
              conn.NewParameter("Insert", "sql", "varchar2", 1000);

              conn.NewParameter("Insert", "standard", "varchar2", 1);

              conn.NewParameter("Insert", "isytype", "varchar2", 30);

              conn.NewParameter("Insert", "modul", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for jt_objsamlemapper: objtypeid as placeholder 1 and again as
        /// placeholder 7 in the WHERE clause, with the five other columns between them in insert
        /// order.
        /// </summary>
        public static void Set_jt_objsamlemapper_UpdateCommand(cDBConn conn)
        {
           try {
              // Seven placeholders: six SET columns, then objtypeid for the WHERE clause.
              string updateCommand =
                    "Update jt_objsamlemapper set objtypeid = ?, navn = ?, sql = ?, standard = ?, isytype = ?, modul = ? " +
                    "where objtypeid = ?";

              conn.NewUpdateCommand(updateCommand);
            
              conn.NewParameterNew("Update", "objtypeid", "varchar2", 60);
            
              conn.NewParameter("Update", "navn", "varchar2", 60);
            
              conn.NewParameter("Update", "sql", "varchar2", 1000);
            
              conn.NewParameter("Update", "standard", "varchar2", 1);
            
              conn.NewParameter("Update", "isytype", "varchar2", 30);
            
              conn.NewParameter("Update", "modul", "varchar2", 30);

              conn.NewParameterOld("Update", "objtypeid", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the delete for brukersporringer, matching one saved query by user, index and
        /// category. SaveOneTable uses this variant and not
        /// Set_Default_brukersporringer_DeleteCommand.
        /// </summary>
        public static void Set_brukersporringer_DeleteCommand(cDBConn conn)
        {
           try {
              // The key has three parts: user, index and category.
              string deleteCommand =
                    "Delete from brukersporringer " +
                    "where brukerid = ? and indeks = ? and kategori = ?";

              conn.NewDeleteCommand(deleteCommand);

              // Here the delete parameters are added with NewParameterOld. In ADO.NET a deleted
              // row keeps only its original values.
              conn.NewParameterOld("Delete", "brukerid", "varchar2", 30);

              // indeks, the second placeholder, is the only numeric part of the key.
              conn.NewParameterOld("Delete", "indeks", "int", 0);

              conn.NewParameterOld("Delete", "kategori", "varchar2", 60);
           }
           catch (Exception ex) {
              ;
           }
        }
        /// <summary>
        /// Builds a delete for brukersporringer with the same three parameters, in the same order,
        /// as Set_brukersporringer_DeleteCommand. The extra condition on indeks needs no parameter,
        /// so the parameter list is unchanged. SaveOneTable does not call this method.
        /// </summary>
        public static void Set_Default_brukersporringer_DeleteCommand(cDBConn conn)
        {
           try {
              // Same key as the plain delete, but "indeks > 0" leaves rows with indeks 0 or below
              // in place even when the key matches.
              string deleteCommand =
                    "Delete from brukersporringer " +
                    "where brukerid = ? and indeks = ? and kategori = ? and indeks > 0";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameterOld("Delete", "brukerid", "varchar2", 30);

              conn.NewParameterOld("Delete", "indeks", "int", 0);

              conn.NewParameterOld("Delete", "kategori", "varchar2", 60);
           }
           catch (Exception ex) {
              ;
           }
        }
        /// <summary>
        /// Builds the 27-column insert for brukersporringer. Select_brukersporringer and
        /// sel_brukersporringer both read all 27 of these columns, the latter with nokkel added.
        /// </summary>
        public static void Set_brukersporringer_InsertCommand(cDBConn conn)
        {
           try {
              // Twenty-seven columns. The order here differs from Select_brukersporringer (the
              // tooltips come last), and the parameters follow this list, not the select.
              string insertCommand =
                    "Insert into brukersporringer (brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, "+
                    "sql_tekst, objvariant, objtabell, avdeling, parent_category, vistoolbar, apptype, standard, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, isytype) "+
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "brukerid", "varchar2", 30);

              conn.NewParameter("Insert", "indeks", "int", 0);

              conn.NewParameter("Insert", "kategori", "varchar2", 60);

              conn.NewParameter("Insert", "navn", "varchar2", 255);

              // The six navn_ language names are placeholders 5 to 10, each 255 long like navn at
              // 4.
              conn.NewParameter("Insert", "navn_no", "varchar2", 255);

              conn.NewParameter("Insert", "navn_en", "varchar2", 255);

              conn.NewParameter("Insert", "navn_se", "varchar2", 255);

              conn.NewParameter("Insert", "navn_de", "varchar2", 255);

              conn.NewParameter("Insert", "navn_es", "varchar2", 255);

              conn.NewParameter("Insert", "navn_fr", "varchar2", 255);

              // xml_id and parent_objectid, placeholders 11 and 12, are int; indeks at 2 is the
              // only other numeric column.
              conn.NewParameter("Insert", "xml_id", "int", 0);

              conn.NewParameter("Insert", "parent_objectid", "int", 0);

              // sql_tekst, placeholder 13, holds up to 4000 characters, the widest column of this
              // table.
              conn.NewParameter("Insert", "sql_tekst", "varchar2", 4000);

              conn.NewParameter("Insert", "objvariant", "varchar2", 60);

              conn.NewParameter("Insert", "objtabell", "varchar2", 30);

              conn.NewParameter("Insert", "avdeling", "varchar2", 10);

              conn.NewParameter("Insert", "parent_category", "varchar2", 60);

              conn.NewParameter("Insert", "vistoolbar", "varchar2", 10);

              conn.NewParameter("Insert", "apptype", "varchar2", 30);

              conn.NewParameter("Insert", "standard", "varchar2", 1);

              // The tooltips are placeholders 21 to 26, just before isytype at 27.
              conn.NewParameter("Insert", "tooltip_no", "varchar2", 1000);

              conn.NewParameter("Insert", "tooltip_en", "varchar2", 1000);

              conn.NewParameter("Insert", "tooltip_se", "varchar2", 1000);

              conn.NewParameter("Insert", "tooltip_de", "varchar2", 1000);

              conn.NewParameter("Insert", "tooltip_es", "varchar2", 1000);

              conn.NewParameter("Insert", "tooltip_fr", "varchar2", 1000);

              conn.NewParameter("Insert", "isytype", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for brukersporringer. Placeholders 1 to 3 write brukerid, indeks and
        /// kategori, 4 to 27 the other columns in insert order, and 28 to 30 find the row by the
        /// same three columns.
        /// </summary>
        public static void Set_brukersporringer_UpdateCommand(cDBConn conn)
        {
           try {
              // Thirty placeholders: twenty-seven SET columns, then brukerid, indeks and kategori
              // for the WHERE clause.
              string updateCommand =
                    "Update brukersporringer  set brukerid = ?, indeks = ?, kategori = ?, navn = ?, navn_no = ?, navn_en = ?, navn_se = ?, navn_de = ?, navn_es = ?, navn_fr = ?, xml_id = ?, " +
                    "parent_objectid = ?, sql_tekst = ?, objvariant = ?, objtabell = ?, avdeling = ?, parent_category = ?, vistoolbar = ?, apptype = ?, standard = ?, "+
                    "tooltip_no = ?, tooltip_en = ?, tooltip_se = ?, tooltip_de = ?, tooltip_es = ?, tooltip_fr = ?, isytype = ? "+
                    "where brukerid = ? and indeks = ? and kategori = ?";

              conn.NewUpdateCommand(updateCommand);

              conn.NewParameterNew("Update", "brukerid", "varchar2", 30);

              conn.NewParameterNew("Update", "indeks", "int", 0);

              conn.NewParameterNew("Update", "kategori", "varchar2", 60);
            
              // navn is placeholder 4, the first column after the key.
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

              // tooltip_no is placeholder 21, as in the insert.
              conn.NewParameter("Update", "tooltip_no", "varchar2", 1000);

              conn.NewParameter("Update", "tooltip_en", "varchar2", 1000);

              conn.NewParameter("Update", "tooltip_se", "varchar2", 1000);

              conn.NewParameter("Update", "tooltip_de", "varchar2", 1000);

              conn.NewParameter("Update", "tooltip_es", "varchar2", 1000);

              conn.NewParameter("Update", "tooltip_fr", "varchar2", 1000);
            
              conn.NewParameter("Update", "isytype", "varchar2", 30);
                 
              conn.NewParameterOld("Update", "brukerid", "varchar2", 10);

              conn.NewParameterOld("Update", "indeks", "int", 0);

              conn.NewParameterOld("Update", "kategori", "varchar2", 60);
           }
           catch (Exception ex) {
              ;
           }
        }

       /// <summary>
       /// Builds the delete for jtmoduler, matching apptype then modul, both declared 30 long. Both
       /// must match for a row to be removed.
       /// </summary>
       public static void Set_jtmoduler_DeleteCommand(cDBConn conn)
        {
           try {
              // jtmoduler is keyed on apptype and modul together.
              string deleteCommand =
                    "Delete from jtmoduler " +
                    "where apptype = ? and modul = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "apptype", "varchar2", 30);

              conn.NewParameter("Delete", "modul", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the 19-column insert for jtmoduler, matching sel_jtmoduler after nokkel: apptype,
        /// modul and indeks, six module names, then the icon, start, display and rights columns and
        /// isytype.
        /// </summary>
        public static void Set_jtmoduler_InsertCommand(cDBConn conn)
        {
           try {
              string insertCommand =
                    "Insert into jtmoduler " +
                    "(apptype, modul, indeks, modulnavn_no, modulnavn_en, modulnavn_se, modulnavn_de, modulnavn_es, " +
                    "modulnavn_fr, ikonnavn, jt6modul, starttype, startparam, startsql, standard, detaljvisning, modulrettighet, modulgruppe, isytype) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "apptype", "varchar2", 30);
            
              conn.NewParameter("Insert", "modul", "varchar2", 30);

              // indeks is placeholder 3 and the only numeric column of this table.
              conn.NewParameter("Insert", "indeks", "int", 0);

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
            
              // startsql is placeholder 14 and the widest column at 500.
              conn.NewParameter("Insert", "startsql", "varchar2", 500);
            
              conn.NewParameter("Insert", "standard", "varchar2", 1);
            
              conn.NewParameter("Insert", "detaljvisning", "varchar2", 255);
            
              conn.NewParameter("Insert", "modulrettighet", "varchar2", 30);

              conn.NewParameter("Insert", "modulgruppe", "varchar2", 30);

              // isytype is placeholder 19, the last one.
              conn.NewParameter("Insert", "isytype", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for jtmoduler. Placeholders 1 and 2 write apptype and modul, 3 to 19
        /// the other columns in insert order, and 20 and 21 find the row by apptype and modul.
        /// </summary>
        public static void Set_jtmoduler_UpdateCommand(cDBConn conn)
        {
           try {
              // Twenty-one placeholders: nineteen SET columns, then apptype and modul.
              string updateCommand =
                    "Update jtmoduler set apptype = ?, modul = ?, indeks = ?, modulnavn_no = ?, modulnavn_en = ?, "+
                    "modulnavn_se = ?, modulnavn_de = ?, modulnavn_es = ?, modulnavn_fr = ?, ikonnavn = ?, jt6modul = ?, starttype = ?, "+
                    "startparam = ?, startsql = ?, standard = ?, detaljvisning = ?, modulrettighet = ?, modulgruppe = ?, isytype = ? " +
                    "where apptype = ? and modul = ?";

              conn.NewUpdateCommand(updateCommand);

              conn.NewParameterNew("Update", "apptype", "varchar2", 30);

              conn.NewParameterNew("Update", "modul", "varchar2", 30);
            
              // indeks is placeholder 3, the first column after the two-part key.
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
            
              conn.NewParameterOld("Update", "apptype", "varchar2", 30);

              conn.NewParameterOld("Update", "modul", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

       /// <summary>
       /// Builds the delete for jtmodulgrupper, matching apptype then modulgruppe, both declared 30
       /// long.
       /// </summary>
       public static void Set_jtmodulgrupper_DeleteCommand(cDBConn conn)
        {
           try {
              // jtmodulgrupper is keyed on apptype and modulgruppe.
              string deleteCommand =
                    "Delete from jtmodulgrupper " +
                    "where apptype = ? and modulgruppe = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "apptype", "varchar2", 30);

              conn.NewParameter("Delete", "modulgruppe", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the 13-column insert for jtmodulgrupper, in the order of sel_jtmodulgrupper after
        /// nokkel. indeks at 3 is the only int column.
        /// </summary>
        public static void Set_jtmodulgrupper_InsertCommand(cDBConn conn)
        {
           try {
              string insertCommand =
                    "Insert into jtmodulgrupper " +
                    "(apptype, modulgruppe, indeks, modulgruppenavn_no, modulgruppenavn_en, modulgruppenavn_se, modulgruppenavn_de, "+
                    "modulgruppenavn_es, modulgruppenavn_fr, jt6modul, standard, modulrettighet, isytype) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "apptype", "varchar2", 30);

              conn.NewParameter("Insert", "modulgruppe", "varchar2", 30);

              conn.NewParameter("Insert", "indeks", "int", 0);

              // The six modulgruppenavn_ names are placeholders 4 to 9, each 255 long.
              conn.NewParameter("Insert", "modulgruppenavn_no", "varchar2", 255);

              conn.NewParameter("Insert", "modulgruppenavn_en", "varchar2", 255);

              conn.NewParameter("Insert", "modulgruppenavn_se", "varchar2", 255);

              conn.NewParameter("Insert", "modulgruppenavn_de", "varchar2", 255);

              conn.NewParameter("Insert", "modulgruppenavn_es", "varchar2", 255);

              conn.NewParameter("Insert", "modulgruppenavn_fr", "varchar2", 255);

              conn.NewParameter("Insert", "jt6modul", "varchar2", 30);

              conn.NewParameter("Insert", "standard", "varchar2", 1);

              conn.NewParameter("Insert", "modulrettighet", "varchar2", 30);

              conn.NewParameter("Insert", "isytype", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for jtmodulgrupper. Placeholders 1 and 2 write the key, 3 to 13 the
        /// other columns in insert order, and 14 and 15 find the row by apptype and modulgruppe.
        /// </summary>
        public static void Set_jtmodulgrupper_UpdateCommand(cDBConn conn)
        {
           try {
              // Fifteen placeholders: thirteen SET columns, then the two key columns.
              string updateCommand =
                    "Update jtmodulgrupper set apptype = ?, modulgruppe = ?, indeks = ?, modulgruppenavn_no = ?, modulgruppenavn_en = ?, "+
                    "modulgruppenavn_se = ?, modulgruppenavn_de = ?, modulgruppenavn_es = ?, modulgruppenavn_fr = ?, jt6modul = ?, standard = ?, "+
                    "modulrettighet = ?, isytype = ? " +
                    "where apptype = ? and modulgruppe = ?";

              conn.NewUpdateCommand(updateCommand);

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

              conn.NewParameterOld("Update", "apptype", "varchar2", 30);

              conn.NewParameterOld("Update", "modulgruppe", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the delete for reslabels, with label as placeholder 1 and kategori as placeholder
        /// 2.
        /// </summary>
        public static void Set_reslabels_DeleteCommand(cDBConn conn)
        {
           try {
              // reslabels is keyed on label and kategori, both up to 10 characters.
              string deleteCommand =
                    "Delete from reslabels " +
                    "where label = ? and kategori = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "label", "varchar2", 10);

              conn.NewParameter("Delete", "kategori", "varchar2", 10);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the ten-column insert for reslabels, matching sel_reslabels after nokkel.
        /// sortering at 3 is the only numeric column, and labelfarge closes the list at 10.
        /// </summary>
        public static void Set_reslabels_InsertCommand(cDBConn conn)
        {
           try {
              string insertCommand =
                    "Insert into reslabels " +
                    "(label, kategori, sortering, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, labelfarge) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "label", "varchar2", 10);

              conn.NewParameter("Insert", "kategori", "varchar2", 10);

              conn.NewParameter("Insert", "sortering", "int", 0);

              // The six beskrivelse_ texts are placeholders 4 to 9, each 255 long.
              conn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);

              conn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);

              conn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);

              conn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);

              conn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);

              conn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);

              conn.NewParameter("Insert", "labelfarge", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for reslabels. Placeholders 1 and 2 write label and kategori, 3 to 10
        /// the other columns, and 11 and 12 find the row by label and kategori.
        /// </summary>
        public static void Set_reslabels_UpdateCommand(cDBConn conn)
        {
           try {
              // Twelve placeholders: ten SET columns, then label and kategori.
              string updateCommand =
                    "Update reslabels set label = ?, kategori = ?, sortering = ?, beskrivelse_no = ?, beskrivelse_en = ?, "+
                    "beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, labelfarge = ? " +
                    "where label = ? and kategori = ?";

              conn.NewUpdateCommand(updateCommand);
            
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

              conn.NewParameterOld("Update", "label", "varchar2", 10);

              conn.NewParameterOld("Update", "kategori", "varchar2", 10);
           }
           catch (Exception ex) {
              ;
           }
        }
        /// <summary>
        /// Builds the delete for resstatuses by status and kategori, in that order.
        /// </summary>
        public static void Set_resstatuses_DeleteCommand(cDBConn conn)
        {
           try {
              // resstatuses has the same layout as reslabels, with status and statusfarge in place
              // of label and labelfarge.
              string deleteCommand =
                    "Delete from resstatuses " +
                    "where status = ? and kategori = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "status", "varchar2", 10);

              conn.NewParameter("Delete", "kategori", "varchar2", 10);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the ten-column insert for resstatuses, matching sel_resstatuses after nokkel;
        /// statusfarge closes the list at 10.
        /// </summary>
        public static void Set_resstatuses_InsertCommand(cDBConn conn)
        {
           try {
              string insertCommand =
                    "Insert into resstatuses " +
                    "(status, kategori, sortering, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, statusfarge) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "status", "varchar2", 10);

              conn.NewParameter("Insert", "kategori", "varchar2", 10);

              conn.NewParameter("Insert", "sortering", "int", 0);

              conn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);

              conn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);

              conn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);

              conn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);

              conn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);

              conn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);

              conn.NewParameter("Insert", "statusfarge", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for resstatuses. Placeholders 1 and 2 and 11 and 12 are status and
        /// kategori; 3 to 10 are the other columns in insert order.
        /// </summary>
        public static void Set_resstatuses_UpdateCommand(cDBConn conn)
        {
           try {
              // Twelve placeholders: ten SET columns, then status and kategori.
              string updateCommand =
                    "Update resstatuses set status = ?, kategori = ?, sortering = ?, beskrivelse_no = ?, beskrivelse_en = ?, "+
                    "beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, statusfarge = ? " +
                    "where status = ? and kategori = ?";

              conn.NewUpdateCommand(updateCommand);
            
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
           
              conn.NewParameterOld("Update", "status", "varchar2", 10);

              conn.NewParameterOld("Update", "kategori", "varchar2", 10);
           }
           catch (Exception ex) {
              ;
           }
        }

       /// <summary>
       /// Builds the delete for jtparameters by parametername, declared 30 long in all three of its
       /// commands.
       /// </summary>
       public static void Set_jtparameters_DeleteCommand(cDBConn conn)
        {
           try {
              // jtparameters is keyed on parametername.
              string deleteCommand =
                    "Delete from jtparameters " +
                    "where parametername = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "parametername", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the ten-column insert for jtparameters, in the order of sel_jtparameters after
        /// nokkel. standard sits third, before the descriptions, and isytype comes last.
        /// </summary>
        public static void Set_jtparameters_InsertCommand(cDBConn conn)
        {
           try {
              string insertCommand =
                    "Insert into jtparameters " +
                    "(parametername, parametervalue, standard, description_no, description_en, description_se, description_de, description_es, description_fr, isytype) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "parametername", "varchar2", 30);

              // parametervalue, the second placeholder, is declared 255 long.
              conn.NewParameter("Insert", "parametervalue", "varchar2", 255);

              conn.NewParameter("Insert", "standard", "varchar2", 1);

              // The six description_ texts are placeholders 4 to 9, each 1000 long.
              conn.NewParameter("Insert", "description_no", "varchar2", 1000);

              conn.NewParameter("Insert", "description_en", "varchar2", 1000);

              conn.NewParameter("Insert", "description_se", "varchar2", 1000);

              conn.NewParameter("Insert", "description_de", "varchar2", 1000);

              conn.NewParameter("Insert", "description_es", "varchar2", 1000);

              conn.NewParameter("Insert", "description_fr", "varchar2", 1000);

              conn.NewParameter("Insert", "isytype", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for jtparameters. parametername binds placeholders 1 and 11, and the
        /// nine other columns fill 2 to 10 in insert order.
        /// </summary>
        public static void Set_jtparameters_UpdateCommand(cDBConn conn)
        {
           try {
              // Eleven placeholders: ten SET columns, then parametername for the WHERE clause.
              string updateCommand =
                    "Update jtparameters set parametername = ?, parametervalue = ?, standard = ?, description_no = ?, description_en = ?, "+
                    "description_se = ?, description_de = ?, description_es = ?, description_fr = ?, isytype = ? " +
                    "where parametername = ?";

              conn.NewUpdateCommand(updateCommand);
            
              conn.NewParameterNew("Update", "parametername", "varchar2", 30);
            
              conn.NewParameter("Update", "parametervalue", "varchar2", 255);
            
              conn.NewParameter("Update", "standard", "varchar2", 1);
            
              conn.NewParameter("Update", "description_no", "varchar2", 1000);
            
              conn.NewParameter("Update", "description_en", "varchar2", 1000);
            
              conn.NewParameter("Update", "description_se", "varchar2", 1000);
            
              conn.NewParameter("Update", "description_de", "varchar2", 1000);
            
              conn.NewParameter("Update", "description_es", "varchar2", 1000);
            
              conn.NewParameter("Update", "description_fr", "varchar2", 1000);
            
              conn.NewParameter("Update", "isytype", "varchar2", 30);

              conn.NewParameterOld("Update", "parametername", "varchar2", 30);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the delete for t200obj_hier by kategori, declared 10 long, and nivaa, declared
        /// int.
        /// </summary>
        public static void Set_t200obj_hier_DeleteCommand(cDBConn conn)
        {
           try {
              // t200obj_hier is keyed on kategori and nivaa.
              string deleteCommand =
                    "Delete from t200obj_hier " +
                    "where kategori = ? and nivaa = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "kategori", "varchar2", 10);

              conn.NewParameter("Delete", "nivaa", "int", 0);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the ten-column insert for t200obj_hier in the order of sel_t200obj_hier. That
        /// select has no nokkel, so its columns map to the placeholders from the first one.
        /// </summary>
        public static void Set_t200obj_hier_InsertCommand(cDBConn conn)
        {
           try {
              string insertCommand =
                    "Insert into t200obj_hier " +
                    "(kategori, nivaa, objtype, viseikode, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "kategori", "varchar2", 10);
            
              conn.NewParameter("Insert", "nivaa", "int", 0);
            
              // objtype, the third placeholder, is declared 255 long; viseikode after it is one
              // character.
              conn.NewParameter("Insert", "objtype", "varchar2", 255);
            
              conn.NewParameter("Insert", "viseikode", "varchar2", 1);

              conn.NewParameter("Insert", "ledetekst_no", "varchar2", 255);

              conn.NewParameter("Insert", "ledetekst_en", "varchar2", 255);

              conn.NewParameter("Insert", "ledetekst_se", "varchar2", 255);

              conn.NewParameter("Insert", "ledetekst_de", "varchar2", 255);

              conn.NewParameter("Insert", "ledetekst_es", "varchar2", 255);

              conn.NewParameter("Insert", "ledetekst_fr", "varchar2", 255);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for t200obj_hier. Placeholders 1 and 2 write kategori and nivaa, 3 to
        /// 10 the other columns, and 11 and 12 find the row by kategori and nivaa.
        /// </summary>
        public static void Set_t200obj_hier_UpdateCommand(cDBConn conn)
        {
           try {
              // Twelve placeholders: ten SET columns, then kategori and nivaa.
              string updateCommand =
                    "Update t200obj_hier set kategori = ?, nivaa = ?, objtype = ?, viseikode = ?, ledetekst_no = ?, "+
                    "ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ? " +
                    "where kategori = ? and nivaa = ?";

              conn.NewUpdateCommand(updateCommand);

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

              conn.NewParameterOld("Update", "kategori", "varchar2", 10);

              conn.NewParameterOld("Update", "nivaa", "int", 0);
           }
           catch (Exception ex) {
              ;
           }
        }

        public static void Set_dbupdatelog_DeleteCommand(cDBConn conn)
        {
           try {
           ;
           }
           catch (Exception ex) {
              ;
           }
        }

        public static void Set_dbupdatelog_InsertCommand(cDBConn conn)
        {
           try {
              // Four columns, no key. dato_oppdatert is bound as a date, and the three version
              // columns are bound as text.
              string insertCommand =
                 "insert into dbupdatelog (dato_oppdatert, gml_dbversjon, ny_dbversjon, appversjon) values (?, ?, ?, ?)";

              conn.NewUpdateCommand(insertCommand);
                     
              conn.NewParameter("Update", "dato_oppdatert", "date", 0);
            
              conn.NewParameter("Update", "gml_dbversjon", "varchar2", 255);
            
              conn.NewParameter("Update", "ny_dbversjon", "varchar2", 255);
            
              conn.NewParameter("Update", "appversjon", "varchar2", 255);

           }
           catch (Exception ex) {
              ;
           }
        }

        public static void Set_dbupdatelog_UpdateCommand(cDBConn conn)
        {
           try {
           ;
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the delete for jtrotnoder, matching modul, rotnodekode, rotnodekategori and
        /// rotnodetype in that order. sel_jtrotnoder joins the same four columns into nokkel.
        /// </summary>
        public static void Set_jtrotnoder_DeleteCommand(cDBConn conn)
        {
          try {
            // The key has four parts. rotnodenivaa is not part of it, although it sits between the
            // key columns in the insert.
            string deleteCommand = "Delete from jtrotnoder " +
                          "where modul = ? and rotnodekode = ? and rotnodekategori = ? and rotnodetype = ?";

            conn.NewDeleteCommand(deleteCommand);

            conn.NewParameter("Delete", "modul", "varchar2", 30);

            // rotnodekode, the second placeholder, is declared 100 long here.
            conn.NewParameter("Delete", "rotnodekode", "varchar2", 100);

            conn.NewParameter("Delete", "rotnodekategori", "varchar2", 60);

            conn.NewParameter("Delete", "rotnodetype", "varchar2", 60);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the 19-column insert for jtrotnoder, matching sel_jtrotnoder after nokkel.
        /// rotnodenivaa at 4 and indeks at 16 are the only int columns.
        /// </summary>
        public static void Set_jtrotnoder_InsertCommand(cDBConn conn)
        {
          try {
            // Nineteen columns and nineteen placeholders.
            string insertCommand =
                    "Insert into jtrotnoder " +
                    "(modul, rotnodekode, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, rotnodenavn_no, rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, "+
                    "rotnodenavn_fr, icon1, icon2, canexpand, indeks, userqueryid, standard, modulrettighet) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

            conn.NewInsertCommand(insertCommand);

            conn.NewParameter("Insert", "modul", "varchar2", 30);

            conn.NewParameter("Insert", "rotnodekode", "varchar2", 10);

            conn.NewParameter("Insert", "rotnodekategori", "varchar2", 60);
           
            // rotnodenivaa is the fourth placeholder, between the third and fourth key columns.
            conn.NewParameter("Insert", "rotnodenivaa", "int", 0);
            
            conn.NewParameter("Insert", "rotnodetype", "varchar2", 60);
            
            conn.NewParameter("Insert", "rotnodevariant", "varchar2", 60);
            
            // The six rotnodenavn_ names are placeholders 7 to 12, each 60 long.
            conn.NewParameter("Insert", "rotnodenavn_no", "varchar2", 60);
            
            conn.NewParameter("Insert", "rotnodenavn_en", "varchar2", 60);
            
            conn.NewParameter("Insert", "rotnodenavn_se", "varchar2", 60);
            
            conn.NewParameter("Insert", "rotnodenavn_de", "varchar2", 60);
            
            conn.NewParameter("Insert", "rotnodenavn_es", "varchar2", 60);
            
            conn.NewParameter("Insert", "rotnodenavn_fr", "varchar2", 60);
            
            // icon1 and icon2 are placeholders 13 and 14, each 30 long.
            conn.NewParameter("Insert", "icon1", "varchar2", 30);
            
            conn.NewParameter("Insert", "icon2", "varchar2", 30);
            
            conn.NewParameter("Insert", "canexpand", "varchar2", 10);
            
            conn.NewParameter("Insert", "indeks", "int", 0);

            conn.NewParameter("Insert", "userqueryid", "varchar2", 10);

            conn.NewParameter("Insert", "standard", "varchar2", 1);

            conn.NewParameter("Insert", "modulrettighet", "varchar2", 30);
          }
          catch (Exception ex) {
             ;
          }
        }

        /// <summary>
        /// Builds the update for jtrotnoder. The 19 SET parameters follow the insert's column
        /// order, and placeholders 20 to 23 find the row by the four key columns.
        /// </summary>
        public static void Set_jtrotnoder_UpdateCommand(cDBConn conn)
        {
          try {
            // Twenty-three placeholders: nineteen SET columns, then four key columns.
            string updateCommand =
                    "Update jtrotnoder set modul = ?, rotnodekode = ?, rotnodekategori = ?, rotnodenivaa = ?, rotnodetype = ?, "+
                    "rotnodevariant = ?, rotnodenavn_no = ?, rotnodenavn_en = ?, rotnodenavn_se = ?, rotnodenavn_de = ?, rotnodenavn_es = ?, rotnodenavn_fr = ?, "+
                    "icon1 = ?, icon2 = ?, canexpand = ?, indeks = ?, userqueryid = ?, standard = ?, modulrettighet = ? " +
                    "where modul = ? and rotnodekode = ? and rotnodekategori = ? and rotnodetype = ?";

            conn.NewUpdateCommand(updateCommand);

            conn.NewParameterNew("Update", "modul", "varchar2", 30);

            conn.NewParameterNew("Update", "rotnodekode", "varchar2", 100);

            conn.NewParameterNew("Update", "rotnodekategori", "varchar2", 60);

            // rotnodenivaa sits among the key columns in the SET list but is not a key, so it uses
            // NewParameter while its neighbours use NewParameterNew.
            conn.NewParameter("Update", "rotnodenivaa", "int", 0);

            conn.NewParameterNew("Update", "rotnodetype", "varchar2", 60);

            // rotnodevariant is placeholder 6, the first SET column after rotnodetype.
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
           
            // Placeholder 20, the first of the four WHERE parameters.
            conn.NewParameterOld("Update", "modul", "varchar2", 30);

            conn.NewParameterOld("Update", "rotnodekode", "varchar2", 100);

            conn.NewParameterOld("Update", "rotnodekategori", "varchar2", 60);

            conn.NewParameterOld("Update", "rotnodetype", "varchar2", 60);
          }
          catch (Exception ex) {
             ;
          }
        }

    /// <summary>
    /// Builds the delete for jtsokemoduler, matching apptype, modul and sokemodul in that order,
    /// each declared 30 long.
    /// </summary>
    public static void Set_jtsokemoduler_DeleteCommand(cDBConn conn)
    {
      try {
        // jtsokemoduler is keyed on apptype, modul and sokemodul.
        string deleteCommand = "Delete from jtsokemoduler " +
                      "where apptype = ? and modul = ? and sokemodul = ?";

        conn.NewDeleteCommand(deleteCommand);

        conn.NewParameter("Delete", "apptype", "varchar2", 30);

        conn.NewParameter("Delete", "modul", "varchar2", 30);

        conn.NewParameter("Delete", "sokemodul", "varchar2", 30);
      }
      catch (Exception ex) {
         ;
      }
    }

    /// <summary>
    /// Builds the 22-column insert for jtsokemoduler, matching sel_jtsokemoduler after nokkel.
    /// fritekstsok, fritekstnavn, fritekstindeks and avansertsok, avansertnavn, avansertindeks,
    /// placeholders 11 to 16, each run as a one-character value, a 30-long name and an int.
    /// </summary>
    public static void Set_jtsokemoduler_InsertCommand(cDBConn conn)
    {
      try {
        // Twenty-two columns and twenty-two placeholders.
        string insertCommand =
                "Insert into jtsokemoduler " +
                "(apptype, modul, sokemodul, indeks, sokemodulnavn_no, sokemodulnavn_en, sokemodulnavn_se, sokemodulnavn_de, sokemodulnavn_es, sokemodulnavn_fr, "+
                "fritekstsok, fritekstnavn, fritekstindeks, avansertsok, avansertnavn, avansertindeks, ikonnavn, fritekston, standard, modulrettighet, isytype, modulgruppe) " +
                "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

        conn.NewInsertCommand(insertCommand);

        conn.NewParameter("Insert", "apptype", "varchar2", 30);

        conn.NewParameter("Insert", "modul", "varchar2", 30);

        conn.NewParameter("Insert", "sokemodul", "varchar2", 30);

        // indeks is placeholder 4; fritekstindeks at 13 and avansertindeks at 16 are the other int
        // columns.
        conn.NewParameter("Insert", "indeks", "int", 0);

        // The six sokemodulnavn_ names are placeholders 5 to 10, each 100 long.
        conn.NewParameter("Insert", "sokemodulnavn_no", "varchar2", 100);

        conn.NewParameter("Insert", "sokemodulnavn_en", "varchar2", 100);

        conn.NewParameter("Insert", "sokemodulnavn_se", "varchar2", 100);

        conn.NewParameter("Insert", "sokemodulnavn_de", "varchar2", 100);

        conn.NewParameter("Insert", "sokemodulnavn_es", "varchar2", 100);

        conn.NewParameter("Insert", "sokemodulnavn_fr", "varchar2", 100);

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

        // modulgruppe is placeholder 22, after isytype, unlike jtmoduler where modulgruppe comes
        // before isytype.
        conn.NewParameter("Insert", "modulgruppe", "varchar2", 30);
      }
      catch (Exception ex) {
         ;
      }
    }

    /// <summary>
    /// Builds the update for jtsokemoduler. Placeholders 1 to 3 write the key, 4 to 22 the other
    /// columns in insert order, and 23 to 25 find the row by apptype, modul and sokemodul.
    /// </summary>
    public static void Set_jtsokemoduler_UpdateCommand(cDBConn conn)
    {
      try {
        // Twenty-five placeholders: twenty-two SET columns, then the three key columns.
        string updateCommand =
                "Update jtsokemoduler set apptype = ?, modul = ?, sokemodul = ?, indeks = ?, sokemodulnavn_no = ?, sokemodulnavn_en = ?, sokemodulnavn_se = ?, "+
                "sokemodulnavn_de = ?, sokemodulnavn_es = ?, sokemodulnavn_fr = ?, fritekstsok = ?, fritekstnavn = ?, fritekstindeks = ?, avansertsok = ?, "+
                "avansertnavn = ?, avansertindeks = ?, ikonnavn = ?, fritekston = ?, standard = ?, modulrettighet = ?, isytype = ?, modulgruppe = ? " +
                "where apptype = ? and modul = ? and sokemodul = ?";

        conn.NewUpdateCommand(updateCommand);
             
        conn.NewParameterNew("Update", "apptype", "varchar2", 30);
             
        conn.NewParameterNew("Update", "modul", "varchar2", 30);
             
        conn.NewParameterNew("Update", "sokemodul", "varchar2", 30);

        // indeks is placeholder 4, the first column after the key.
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

        conn.NewParameterOld("Update", "apptype", "varchar2", 30);

        conn.NewParameterOld("Update", "modul", "varchar2", 30);

        conn.NewParameterOld("Update", "sokemodul", "varchar2", 30);

      }
      catch (Exception ex) {
         ;
      }
    }

    /// <summary>
    /// Builds the delete for rapportkonfig, binding its six key columns in WHERE order; nivaa, the
    /// second, is the only int among them.
    /// </summary>
    public static void Set_rapportkonfig_DeleteCommand(cDBConn conn)
    {
       try {
           // The key has six parts, including felttype and eierkontroll.
           string deleteCommand =
           "Delete from rapportkonfig " +
            "where kategori = ? and nivaa = ? and variant = ? and feltnavn = ? and felttype = ? and eierkontroll = ?";

           conn.NewDeleteCommand(deleteCommand);

           // kategori and variant, placeholders 1 and 3, are declared 10 long here.
           conn.NewParameter("Delete", "kategori", "varchar2", 10);

           conn.NewParameter("Delete", "nivaa", "int", 0);

           conn.NewParameter("Delete", "variant", "varchar2", 10);
         
           conn.NewParameter("Delete", "feltnavn", "varchar2", 30);
         
           conn.NewParameter("Delete", "felttype", "varchar2", 30);
         
           conn.NewParameter("Delete", "eierkontroll", "varchar2", 30);
  }
        catch (Exception ex) {
           ;
        }
    }

    /// <summary>
    /// Builds the 31-column insert for rapportkonfig, matching sel_rapportkonfig after nokkel.
    /// felttype and eierkontroll, two of the key columns, sit at 11 and 12 after the six label
    /// texts.
    /// </summary>
    public static void Set_rapportkonfig_InsertCommand(cDBConn conn)
    {
       try {
           // Thirty-one columns and thirty-one placeholders.
           string insertCommand =
                    "Insert into rapportkonfig " +
                    "(kategori, nivaa, variant, feltnavn, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, "+
                    "felttype, eierkontroll, sortering, vis, tabellnavn, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, fontnavn, "+
                    "fontstorrelse, fontstylus, bakgrunnsfarge, orientering, subrapport, obligatorisk, standard) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

           conn.NewInsertCommand(insertCommand);

           conn.NewParameter("Insert", "kategori", "varchar2", 10);

           conn.NewParameter("Insert", "nivaa", "int", 0);

           conn.NewParameter("Insert", "variant", "varchar2", 10);
         
           conn.NewParameter("Insert", "feltnavn", "varchar2", 30);

           // The six ledetekst_ texts are placeholders 5 to 10.
           conn.NewParameter("Insert", "ledetekst_no", "varchar2", 255);

           conn.NewParameter("Insert", "ledetekst_en", "varchar2", 255);

           conn.NewParameter("Insert", "ledetekst_se", "varchar2", 255);

           conn.NewParameter("Insert", "ledetekst_de", "varchar2", 255);

           conn.NewParameter("Insert", "ledetekst_es", "varchar2", 255);

           conn.NewParameter("Insert", "ledetekst_fr", "varchar2", 255);
                  
           conn.NewParameter("Insert", "felttype", "varchar2", 30);
                  
           conn.NewParameter("Insert", "eierkontroll", "varchar2", 30);
                  
           // sortering is placeholder 13 and int.
           conn.NewParameter("Insert", "sortering", "int", 0);
         
           conn.NewParameter("Insert", "vis", "varchar2", 1);
                  
           conn.NewParameter("Insert", "tabellnavn", "varchar2", 255);
                  
           // The position and size columns are bound as double here, not int as in
           // objektledetekster and listledetekster.
           conn.NewParameter("Insert", "xpos", "double", 0);

           conn.NewParameter("Insert", "ypos", "double", 0);

           conn.NewParameter("Insert", "bredde", "double", 0);

           conn.NewParameter("Insert", "hoyde", "double", 0);

           conn.NewParameter("Insert", "xpos_l", "double", 0);

           conn.NewParameter("Insert", "ypos_l", "double", 0);

           conn.NewParameter("Insert", "bredde_l", "double", 0);

           conn.NewParameter("Insert", "hoyde_l", "double", 0);

           conn.NewParameter("Insert", "fontnavn", "varchar2", 30);
         
           // fontstorrelse, placeholder 25, is int, unlike the double position columns before it.
           conn.NewParameter("Insert", "fontstorrelse", "int", 0);
         
           conn.NewParameter("Insert", "fontstylus", "varchar2", 30);
         
           conn.NewParameter("Insert", "bakgrunnsfarge", "varchar2", 30);
         
           conn.NewParameter("Insert", "orientering", "varchar2", 30);
         
           conn.NewParameter("Insert", "subrapport", "varchar2", 30);

           conn.NewParameter("Insert", "obligatorisk", "varchar2", 1);

           // standard is placeholder 31, the last one.
           conn.NewParameter("Insert", "standard", "varchar2", 1);
       }
       catch (Exception ex) {
           ;
       }
    }

    /// <summary>
    /// Builds the update for rapportkonfig. The six key columns sit at SET positions 1 to 4, 11 and
    /// 12, so the NewParameterNew calls are not contiguous, and placeholders 32 to 37 bind the
    /// WHERE clause.
    /// </summary>
    public static void Set_rapportkonfig_UpdateCommand(cDBConn conn)
    {
       try {
           // Thirty-seven placeholders: thirty-one SET columns, then the six key columns.
           string updateCommand =
               "Update rapportkonfig set kategori = ?, nivaa = ?, variant = ?, feltnavn = ?, ledetekst_no = ?, "+
               "ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ?, felttype = ?, eierkontroll = ?, "+
               "sortering = ?, vis = ?, tabellnavn = ?, xpos = ?, ypos = ?, bredde = ?, hoyde = ?, xpos_l = ?, "+
               "ypos_l = ?, bredde_l = ?, hoyde_l = ?, fontnavn = ?, fontstorrelse = ?, fontstylus = ?, bakgrunnsfarge = ?, orientering = ?, subrapport = ?, "+
               "obligatorisk = ?, standard = ? " +
               "where kategori = ? and nivaa = ? and variant = ? and feltnavn = ? and felttype = ? and eierkontroll = ?";

           conn.NewUpdateCommand(updateCommand);

           conn.NewParameterNew("Update", "kategori", "varchar2", 10);

           conn.NewParameterNew("Update", "nivaa", "int", 0);

           conn.NewParameterNew("Update", "variant", "varchar2", 10);
         
           conn.NewParameterNew("Update", "feltnavn", "varchar2", 30);
         
           // ledetekst_no is placeholder 5, the first column outside the key.
           conn.NewParameter("Update", "ledetekst_no", "varchar2", 255);
         
           conn.NewParameter("Update", "ledetekst_en", "varchar2", 255);
         
           conn.NewParameter("Update", "ledetekst_se", "varchar2", 255);
         
           conn.NewParameter("Update", "ledetekst_de", "varchar2", 255);
         
           conn.NewParameter("Update", "ledetekst_es", "varchar2", 255);
         
           conn.NewParameter("Update", "ledetekst_fr", "varchar2", 255);
         
           // felttype and eierkontroll are key columns, so they use NewParameterNew even though
           // they appear after the label texts in the SET list.
           conn.NewParameterNew("Update", "felttype", "varchar2", 30);
         
           conn.NewParameterNew("Update", "eierkontroll", "varchar2", 30);
         
           // sortering is placeholder 13, after the two key columns at 11 and 12.
           conn.NewParameter("Update", "sortering", "int", 0);
         
           conn.NewParameter("Update", "vis", "varchar2", 1);
         
           conn.NewParameter("Update", "tabellnavn", "varchar2", 255);
         
           // xpos is placeholder 16; the eight double position columns run to 23.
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

           // Placeholder 32, the first of the six WHERE parameters.
           conn.NewParameterOld("Update", "kategori", "varchar2", 10);

           conn.NewParameterOld("Update", "nivaa", "int", 0);

           conn.NewParameterOld("Update", "variant", "varchar2", 10);
         
           conn.NewParameterOld("Update", "feltnavn", "varchar2", 30);
         
           // felttype and eierkontroll close the WHERE list at 36 and 37, in the order of the
           // WHERE clause.
           conn.NewParameterOld("Update", "felttype", "varchar2", 30);
         
           conn.NewParameterOld("Update", "eierkontroll", "varchar2", 30);
         }
         catch (Exception ex) {
           ;
         }
    }
        /// <summary>
        /// Builds the delete for jt_kunde by pos, declared int. A deleted row removes every
        /// jt_kunde row with the same pos.
        /// </summary>
        public static void Set_jt_kunde_DeleteCommand(cDBConn conn)
         {
           try {
              // jt_kunde is keyed on pos alone.
              string deleteCommand =
                   "Delete from jt_kunde " +
                   "where pos = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "pos", "int", 0);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the 33-column insert for jt_kunde, matching sel_jt_kunde after nokkel: the first
        /// seven columns, then the lev_ and fak_ blocks, then stdexecutiontxt and appnavn.
        /// </summary>
        public static void Set_jt_kunde_InsertCommand(cDBConn conn)
        {
           try {
              // Thirty-three columns. There are no spaces after some commas at the joins, which
              // SQL accepts.
              string insertCommand =
                    "Insert into jt_kunde " +
                    "(pos, kundenr, navn, antlis, lisensid, dbversjon, stdtype, lev_ref_pers, lev_adr_t1, "+
                    "lev_adr_t2, lev_adr_t3, lev_adr_t4, lev_tlf, lev_fax, lev_epost,"+
                    "fak_ref_pers, fak_adr_t1, fak_adr_t2, fak_adr_t3, fak_adr_t4, fak_tlf, fak_fax, fak_epost,"+
                    "lev_adr_t5, lev_adr_t6, lev_adr_t7, lev_adr_t8,"+
                    "fak_adr_t5, fak_adr_t6, fak_adr_t7, fak_adr_t8, stdexecutiontxt, appnavn) " +

                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,"+
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "pos", "int", 0);

              conn.NewParameter("Insert", "kundenr", "varchar2", 10);

              conn.NewParameter("Insert", "navn", "varchar2", 60);

              // antlis, placeholder 4, is the only int besides pos.
              conn.NewParameter("Insert", "antlis", "int", 0);

              conn.NewParameter("Insert", "lisensid", "varchar2", 50);

              conn.NewParameter("Insert", "dbversjon", "varchar2", 30);

              conn.NewParameter("Insert", "stdtype", "varchar2", 30);
 
              // lev_ref_pers starts the lev_ block at placeholder 8; it runs to lev_epost at 15.
              conn.NewParameter("Insert", "lev_ref_pers", "varchar2", 255);

              conn.NewParameter("Insert", "lev_adr_t1", "varchar2", 255);

              conn.NewParameter("Insert", "lev_adr_t2", "varchar2", 255);

              conn.NewParameter("Insert", "lev_adr_t3", "varchar2", 255);

              conn.NewParameter("Insert", "lev_adr_t4", "varchar2", 255);

              conn.NewParameter("Insert", "lev_tlf", "varchar2", 255);

              conn.NewParameter("Insert", "lev_fax", "varchar2", 255);

              conn.NewParameter("Insert", "lev_epost", "varchar2", 255);

              // fak_ref_pers starts the fak_ block at placeholder 16; it runs to fak_epost at 23.
              conn.NewParameter("Insert", "fak_ref_pers", "varchar2", 255);

              conn.NewParameter("Insert", "fak_adr_t1", "varchar2", 255);

              conn.NewParameter("Insert", "fak_adr_t2", "varchar2", 255);

              conn.NewParameter("Insert", "fak_adr_t3", "varchar2", 255);

              conn.NewParameter("Insert", "fak_adr_t4", "varchar2", 255);

              conn.NewParameter("Insert", "fak_tlf", "varchar2", 255);

              conn.NewParameter("Insert", "fak_fax", "varchar2", 255);

              conn.NewParameter("Insert", "fak_epost", "varchar2", 255);

              // lev_adr_t5 to t8 come after the whole fak_ block, at placeholders 24 to 27, and
              // fak_adr_t5 to t8 follow at 28 to 31.
              conn.NewParameter("Insert", "lev_adr_t5", "varchar2", 255);

              conn.NewParameter("Insert", "lev_adr_t6", "varchar2", 255);

              conn.NewParameter("Insert", "lev_adr_t7", "varchar2", 255);

              conn.NewParameter("Insert", "lev_adr_t8", "varchar2", 255);

              conn.NewParameter("Insert", "fak_adr_t5", "varchar2", 255);

              conn.NewParameter("Insert", "fak_adr_t6", "varchar2", 255);

              conn.NewParameter("Insert", "fak_adr_t7", "varchar2", 255);

              conn.NewParameter("Insert", "fak_adr_t8", "varchar2", 255);
              
              // stdexecutiontxt, placeholder 32, is the widest column at 4000.
              conn.NewParameter("Insert", "stdexecutiontxt", "varchar2", 4000);

              conn.NewParameter("Insert", "appnavn", "varchar2", 30);

           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for jt_kunde. pos writes placeholder 1 and finds the row at
        /// placeholder 34, and the 32 columns between follow the insert's order.
        /// </summary>
        public static void Set_jt_kunde_UpdateCommand(cDBConn conn)
        {
           try {
              // Thirty-four placeholders: thirty-three SET columns, then pos.
              string updateCommand =
                    "Update jt_kunde set pos = ?, kundenr = ?, navn = ?, antlis = ?, lisensid = ?, dbversjon = ?, stdtype = ?, "+
                    "lev_ref_pers = ?, lev_adr_t1 = ?, lev_adr_t2 = ?, lev_adr_t3 = ?, lev_adr_t4 = ?, lev_tlf = ?, lev_fax = ?, lev_epost = ?, "+
                    "fak_ref_pers = ?, fak_adr_t1 = ?, fak_adr_t2 = ?, fak_adr_t3 = ?, fak_adr_t4 = ?, fak_tlf = ?, fak_fax = ?, fak_epost = ?, "+
                    "lev_adr_t5 = ?, lev_adr_t6 = ?, lev_adr_t7 = ?, lev_adr_t8 = ?, "+
                    "fak_adr_t5 = ?, fak_adr_t6 = ?, fak_adr_t7 = ?, fak_adr_t8 = ?, "+
                    "stdexecutiontxt = ?, appnavn = ? where pos = ?";

              conn.NewUpdateCommand(updateCommand);
            
              conn.NewParameterNew("Update", "pos", "int", 0);

              // kundenr is placeholder 2; it is part of nokkel but not of the key the WHERE clause
              // uses.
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
              
              // stdexecutiontxt is placeholder 32 and appnavn 33, the last SET columns.
              conn.NewParameter("Update", "stdexecutiontxt", "varchar2", 4000);

              conn.NewParameter("Update", "appnavn", "varchar2", 30);

              conn.NewParameterOld("Update", "pos", "int", 0);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the delete for jtmenyelementer. The four parameters follow the WHERE order, with
        /// nivaa second as the only int.
        /// </summary>
        public static void Set_jtmenyelementer_DeleteCommand(cDBConn conn)
        {
           try {
              // The key has four parts: kategori, nivaa, variant and navn.
              string deleteCommand =
                    "Delete from jtmenyelementer " +
                    "where kategori = ? and nivaa = ? and variant = ? and navn = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "kategori", "varchar2", 60);

              conn.NewParameter("Delete", "nivaa", "int", 0);

              conn.NewParameter("Delete", "variant", "varchar2", 60);

              conn.NewParameter("Delete", "navn", "varchar2", 60);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the 23-column insert for jtmenyelementer, matching sel_jtmenyelementer after
        /// nokkel. kommando comes last and is declared 4000 long.
        /// </summary>
        public static void Set_jtmenyelementer_InsertCommand(cDBConn conn)
        {
           try {
              // Twenty-three columns and twenty-three placeholders.
              string insertCommand =
                    "Insert into jtmenyelementer " +
                    "(kategori, nivaa, variant, navn, sortering, tilhorer, hendelse, stortikon, ikon, type, menytype, startgruppe, standard, "+
                    "ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, "+
                    "brukerid, modul, isytype, kommando) " +
                    "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);
            
              conn.NewParameter("Insert", "kategori", "varchar2", 60);
            
              conn.NewParameter("Insert", "nivaa", "int", 0);
            
              conn.NewParameter("Insert", "variant", "varchar2", 60);
            
              conn.NewParameter("Insert", "navn", "varchar2", 60);
            
              // sortering is placeholder 5 and the only int besides nivaa.
              conn.NewParameter("Insert", "sortering", "int", 0);
            
              conn.NewParameter("Insert", "tilhorer", "varchar2", 60);
            
              conn.NewParameter("Insert", "hendelse", "varchar2", 255);
            
              conn.NewParameter("Insert", "stortikon", "varchar2", 30);
            
              conn.NewParameter("Insert", "ikon", "varchar2", 30);
            
              conn.NewParameter("Insert", "type", "varchar2", 30);
            
              conn.NewParameter("Insert", "menytype", "varchar2", 30);
            
              conn.NewParameter("Insert", "startgruppe", "varchar2", 1);
            
              conn.NewParameter("Insert", "standard", "varchar2", 1);
            
              // The six ledetekst_ texts are placeholders 14 to 19.
              conn.NewParameter("Insert", "ledetekst_no", "varchar2", 255);
            
              conn.NewParameter("Insert", "ledetekst_en", "varchar2", 255);
            
              conn.NewParameter("Insert", "ledetekst_se", "varchar2", 255);
            
              conn.NewParameter("Insert", "ledetekst_de", "varchar2", 255);
            
              conn.NewParameter("Insert", "ledetekst_es", "varchar2", 255);
            
              conn.NewParameter("Insert", "ledetekst_fr", "varchar2", 255);
            
              // brukerid at placeholder 20 is an ordinary column here, not part of the key.
              conn.NewParameter("Insert", "brukerid", "varchar2", 10);
            
              conn.NewParameter("Insert", "modul", "varchar2", 30);
            
              conn.NewParameter("Insert", "isytype", "varchar2", 30);
            
              conn.NewParameter("Insert", "kommando", "varchar2", 4000);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for jtmenyelementer. Placeholders 1 to 4 write the key, 5 to 23 the
        /// other columns in insert order, and 24 to 27 find the row by the four key columns.
        /// </summary>
        public static void Set_jtmenyelementer_UpdateCommand(cDBConn conn)
        {
           try {
              // Twenty-seven placeholders: twenty-three SET columns, then the four key columns.
              string updateCommand =
                    "Update jtmenyelementer set kategori = ?, nivaa = ?, variant = ?, navn = ?, sortering = ?, tilhorer = ?, "+
                    "hendelse = ?, stortikon = ?, ikon = ?, type = ?, menytype = ?, startgruppe = ?, standard = ?, "+
                    "ledetekst_no = ?, ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ?, brukerid = ?, modul = ?, "+
                    "isytype = ?, kommando = ? " +
                    "where kategori = ? and nivaa = ? and variant = ? and navn = ?";

              conn.NewUpdateCommand(updateCommand);
            
              conn.NewParameterNew("Update", "kategori", "varchar2", 60);
            
              conn.NewParameterNew("Update", "nivaa", "int", 0);
            
              conn.NewParameterNew("Update", "variant", "varchar2", 60);
            
              conn.NewParameterNew("Update", "navn", "varchar2", 60);
            
              // sortering is placeholder 5, the first column after the key.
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
            
              conn.NewParameter("Update", "modul", "varchar2", 30);
            
              conn.NewParameter("Update", "isytype", "varchar2", 30);
            
              conn.NewParameter("Update", "kommando", "varchar2", 4000);

              // Placeholder 24, the first of the four WHERE parameters.
              conn.NewParameterOld("Update", "kategori", "varchar2", 60);

              conn.NewParameterOld("Update", "nivaa", "int", 0);
            
              conn.NewParameterOld("Update", "variant", "varchar2", 60);
            
              conn.NewParameterOld("Update", "navn", "varchar2", 60);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the delete for t11bruker by brukerid, declared 10 long in all three of its
        /// commands.
        /// </summary>
        public static void Set_t11bruker_DeleteCommand(cDBConn conn)
        {
           try {
              // t11bruker is keyed on brukerid.
              string deleteCommand =
                    "Delete from t11bruker " +
                    "where brukerid = ?";

              conn.NewDeleteCommand(deleteCommand);

              conn.NewParameter("Delete", "brukerid", "varchar2", 10);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the six-column insert for t11bruker, matching sel_t11bruker after nokkel;
        /// rol_sup, rol_kod and type are each one character long.
        /// </summary>
        public static void Set_t11bruker_InsertCommand(cDBConn conn)
        {
           try {
              string insertCommand =
                    "Insert into t11bruker " +
                    "(brukerid, navn, passord, rol_sup, rol_kod, type) " +
                    "values(?, ?, ?, ?, ?, ?)";

              conn.NewInsertCommand(insertCommand);

              conn.NewParameter("Insert", "brukerid", "varchar2", 10);

              conn.NewParameter("Insert", "navn", "varchar2", 255);

              conn.NewParameter("Insert", "passord", "varchar2", 10);

              conn.NewParameter("Insert", "rol_sup", "varchar2", 1);

              conn.NewParameter("Insert", "rol_kod", "varchar2", 1);

              conn.NewParameter("Insert", "type", "varchar2", 1);
           }
           catch (Exception ex) {
              ;
           }
        }

        /// <summary>
        /// Builds the update for t11bruker. brukerid binds placeholders 1 and 7, and the five other
        /// columns fill 2 to 6 in insert order.
        /// </summary>
        public static void Set_t11bruker_UpdateCommand(cDBConn conn)
        {
           try {
              // Seven placeholders: six SET columns, then brukerid for the WHERE clause.
              string updateCommand =
                    "Update t11bruker set brukerid = ?, navn = ?, passord = ?, rol_sup = ?, rol_kod = ?, type = ? " +
                    "where brukerid = ?";

              conn.NewUpdateCommand(updateCommand);

              conn.NewParameterNew("Update", "brukerid", "varchar2", 10);

              conn.NewParameter("Update", "navn", "varchar2", 255);

              conn.NewParameter("Update", "passord", "varchar2", 10);

              conn.NewParameter("Update", "rol_sup", "varchar2", 1);

              conn.NewParameter("Update", "rol_kod", "varchar2", 1);

              conn.NewParameter("Update", "type", "varchar2", 1);

              conn.NewParameterOld("Update", "brukerid", "varchar2", 10);
           }
           catch (Exception ex) {
              ;
           }
        }


    /// <summary>
    /// Functions to save data back to database
    /// </summary>
    /// <param name="conn"></param>
    /// <param name="ds"></param>
    /// <param name="dt_status"></param>
    /// <returns></returns>
    public string SaveSetupData(cDBConn conn, ref DataSet ds, ref DataTable dt_status, ref DataTable dt_errors)
    {
      // Stays "OK" for an empty data set.
      string s_status = "OK";

      // Each table's name is lower-cased before it is passed on. For a table named Programtekster,
      // SaveOneTable receives programtekster, and ds.Tables still finds the table, because
      // DataTableCollection falls back to a case-insensitive match when there is no exact one.
      try {
        // Tables are saved in the order they appear in ds.
        foreach (DataTable dt in ds.Tables) {
          // A table that fails keeps its message in s_status, so a later table that saves does
          // not turn the result back to "OK". The error is also written to dt_errors.
          string s_table = SaveOneTable(conn, ref ds, ref dt_status, ref dt_errors, dt.TableName.ToLower());

          // SaveOneTable returns exactly "OK" on success, so any other text counts as a failure.
          if (s_table == "OK") {
            // Accepting changes clears this table's pending rows. Later tables then call
            // ds.HasChanges, which checks the whole data set, and no longer see them.
            dt.AcceptChanges();
          }
          else {
            // Example: with three tables where the second fails with text E and the others return
            // OK, the method returns E. If the third also failed with text F, F would replace E.
            s_status = s_table;
          }

          dt.AcceptChanges();
        }
      }
      catch (cDBException ex) {
        // An exception here stops the loop, so later tables are not saved.
        s_status = ex.JTMessage;
      }
      catch (Exception ex) {
        // Any other exception, such as a null ds, also ends the loop and returns its message.
        s_status = ex.Message;
      }
      finally {
      }

      // The result is "OK" only when every table returned "OK" and nothing threw.
      return s_status;
    }

    /// <summary>
    /// nokkel joins the key columns into one string used as the row label in the status log. For
    /// example, ADMIN, KUNDE, NAVN and R give "ADMINKUNDENAVNR". Parts are not separated, so
    /// different keys can give the same text.
    /// </summary>
    public string sel_isy_roller_tabeller = "select rolle_navn || tabell_navn || felt_navn || rettighet as nokkel, rolle_navn, tabell_navn, felt_navn, rettighet, standard from isy_roller_tabeller";

    /// <summary>
    /// Here nokkel is kode itself, so a changed row with kode X is logged as Update row X.
    /// </summary>
    public string sel_isylov = "select kode as nokkel, kode, tabellnavn, feltnavn, felttype, lovtype, lovsql, antkol, kodekol, visningkol, vistekolonner, standard from isylov";

    /// <summary>
    /// nokkel is rolle_navn alone, the same single column that the delete and update commands match
    /// on.
    /// </summary>
    public string sel_isy_roller = "select rolle_navn as nokkel, rolle_navn, beskrivelse, rettighet, modul, standard from isy_roller";

    /// <summary>
    /// nokkel is kode, the only key column of programtekster.
    /// </summary>
    public string sel_programtekster = "select kode as nokkel, kode, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, isytype from programtekster";

    /// <summary>
    /// Numeric key parts go through cDBFunctions.to_char so that they can be joined into nokkel.
    /// </summary>
    public string sel_objektkonfig = "select kategori || " + cDBFunctions.to_char("nivaa", "") + " || type as nokkel, kategori, nivaa, type, antkoder, detaljtabell, navn, "+
                                     "beskrivelse, viskode, vissummering, sum_text1, sum_sql1, sum_text2, sum_sql2, sum_text3, sum_sql3, sum_text4, " +
                                     "sum_sql4, vistreobjekter, ekstralisteobjekter, objekttabell, tresql, samlemapper, listenavn, vislisteobjekteritre, standard, listsql, parent_kategori, isytype from objektkonfig";

    /// <summary>
    /// All four key parts are text, so they are joined without a to_char call.
    /// </summary>
    public string sel_objektklassedefinisjon = "select kategori || variant || child_kategori || ds_tabellnavn as nokkel, kategori, variant, child_kategori, ds_tabellnavn, "+
                                               "db_tabellnavn, parent_felt, pk_felt, rel_felter, navn_felter, hovedtabell, node, detail, kode, "+ 
                                               "dsp_felter, sortering, def_verdier, select_kommando, ikon, "+
                                               "listnavn, listsql, samlemapper, orderbyfields, isytype from objektklassedefinisjon";

    /// <summary>
    /// nokkel joins all six key columns in the order of the delete's WHERE clause, with nivaa
    /// converted to text.
    /// </summary>
    public string sel_objektledetekster = "select kategori || " + cDBFunctions.to_char("nivaa", "") + " || variant || feltnavn || skjermopplosning || brukerid as nokkel, kategori, nivaa, variant, feltnavn, skjermopplosning, brukerid, " +
                                          " ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, felttype, tabpage, listtype, lovtype, lovsql, validatetype, "+
                                          "validatesql, sortering, visformreport, vis, metadata, tabellnavn, obligatorisk, font, feltlengde, "+
                                          "oppdaterbart, standard, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, xpos, ypos, bredde, hoyde, ypos_l, "+
                                          "bredde_l, hoyde_l, xpos_l ,webcol, webrow, defaultverdi, modul, brukerendret, isytype  from objektledetekster";

    /// <summary>
    /// indeks is the only numeric key part and goes through to_char. The join order listtype,
    /// listnavn, indeks, brukerprofil, brukerid matches the update's WHERE clause.
    /// </summary>
    public string sel_listledetekster = "select listtype || listnavn || " + cDBFunctions.to_char("indeks", "") + " || brukerprofil || brukerid as nokkel, listtype, listnavn, indeks, brukerprofil, brukerid, " +
                                        "tabellnavn, feltnavn, felttype, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, radindeks, dspsql, listsql, "+ 
                                        "defaultvalue, obligatorisk, kolonne, validatetype, validatesql, lovtype, lovsql, akkumulert, "+
                                        "sorteringsindeks, sorteringsretning, maxlength, standard, ikonnavn, calculate, visformreport, vis ,modul, brukerendret, "+
                                        "overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, "+
                                        "tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, isytype from listledetekster";

    /// <summary>
    /// felttype is read twice: once as nokkel and once as the real column.
    /// </summary>
    public string sel_jt_felttyper = "select felttype as nokkel, felttype, navn from jt_felttyper";

    /// <summary>
    /// table_name is read twice: once as nokkel and once as the column that the commands bind.
    /// </summary>
    public string sel_jt_codevalidation = "select table_name as nokkel, table_name, fk_msg_no, delete_msg_no, validate_sql, standard from jt_codevalidation";

    /// <summary>
    /// objtypeid alone forms nokkel, matching the single-column key of the commands.
    /// </summary>
    public string sel_jt_objsamlemapper = "select objtypeid as nokkel, objtypeid, navn, sql, standard, isytype, modul from jt_objsamlemapper";

    /// <summary>
    /// Apart from the nokkel column in front, this reads the same columns in the same order as
    /// Select_brukersporringer.
    /// </summary>
    public string sel_brukersporringer = "select brukerid || " + cDBFunctions.to_char("indeks", "") + " ||kategori as nokkel, brukerid, indeks, "+
       "kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, "+
       "parent_objectid, sql_tekst, objvariant, objtabell, avdeling, parent_category, vistoolbar, apptype, standard, isytype from brukersporringer";

       /// <summary>
       /// nokkel joins apptype and modul, the two key columns.
       /// </summary>
       public string sel_jtmoduler = "select apptype || modul as nokkel, apptype, modul, indeks, modulnavn_no, modulnavn_en, modulnavn_se, modulnavn_de, "+
                                     "modulnavn_es, modulnavn_fr, ikonnavn, jt6modul, starttype, startparam, startsql, standard, detaljvisning, modulrettighet, modulgruppe, isytype from jtmoduler";
    
       /// <summary>
       /// nokkel joins apptype and modulgruppe, the two key columns.
       /// </summary>
       public string sel_jtmodulgrupper = "select apptype || modulgruppe as nokkel, apptype, modulgruppe, indeks, modulgruppenavn_no, modulgruppenavn_en, modulgruppenavn_se, "+
                                          "modulgruppenavn_de, modulgruppenavn_es, modulgruppenavn_fr, jt6modul, standard, modulrettighet, isytype from jtmodulgrupper";

       /// <summary>
       /// nokkel joins label and kategori, the two key columns.
       /// </summary>
       public string sel_reslabels = "select label || kategori as nokkel, label, kategori, sortering, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, "+
                                     "beskrivelse_es, beskrivelse_fr, labelfarge from reslabels";

       /// <summary>
       /// nokkel joins status and kategori, the two key columns.
       /// </summary>
       public string sel_resstatuses = "select status || kategori as nokkel, status, kategori, sortering, beskrivelse_no, beskrivelse_en, beskrivelse_se, "+
                                       "beskrivelse_de, beskrivelse_es, beskrivelse_fr, statusfarge from resstatuses";

       /// <summary>
       /// nokkel is parametername alone.
       /// </summary>
       public string sel_jtparameters = "select parametername as nokkel, parametername, parametervalue, standard, description_no, description_en, description_se, "+ 
                                        "description_de, description_es, description_fr, isytype from jtparameters";

       /// <summary>
       /// No nokkel column, so modified rows from this select cannot be logged by SaveOneTable.
       /// </summary>
       public string sel_t200obj_hier = "select kategori, nivaa, objtype, viseikode, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr from t200obj_hier";

       /// <summary>
       /// No nokkel column, and dbupdatelog has no key in its commands.
       /// </summary>
       public string sel_dbupdatelog = "select dato_oppdatert, gml_dbversjon, ny_dbversjon, appversjon from dbupdatelog";

       /// <summary>
       /// nokkel joins the four key columns and leaves out rotnodenivaa, which is not part of the
       /// key.
       /// </summary>
       public string sel_jtrotnoder = "select modul || rotnodekode || rotnodekategori || rotnodetype as nokkel, modul, rotnodekode, rotnodekategori, rotnodenivaa, rotnodetype, " +
                                      "rotnodevariant, rotnodenavn_no, rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, icon1, icon2, " +
                                      "canexpand, indeks, userqueryid, standard, modulrettighet from jtrotnoder";

       /// <summary>
       /// nokkel joins apptype, modul and sokemodul, the three key columns.
       /// </summary>
       public string sel_jtsokemoduler = "select apptype || modul || sokemodul as nokkel, apptype, modul, sokemodul, indeks, sokemodulnavn_no, sokemodulnavn_en, " +
                                         "sokemodulnavn_se, sokemodulnavn_de, sokemodulnavn_es, sokemodulnavn_fr, fritekstsok, fritekstnavn, fritekstindeks, avansertsok, " +
                                         "avansertnavn, avansertindeks, ikonnavn, fritekston, standard, modulrettighet, isytype, modulgruppe from jtsokemoduler";

       /// <summary>
       /// nokkel follows the key order of the delete command, even though felttype and eierkontroll
       /// come later in the column list.
       /// </summary>
       public string sel_rapportkonfig = "select kategori || " + cDBFunctions.to_char("nivaa", "") + " || variant || feltnavn || felttype || eierkontroll as nokkel, kategori, nivaa, variant, feltnavn, " +
                                         "ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, felttype, eierkontroll, sortering, vis, tabellnavn, " +
                                         "xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, fontnavn, fontstorrelse, fontstylus, bakgrunnsfarge, " +
                                         "orientering, subrapport, obligatorisk, standard from rapportkonfig";

       /// <summary>
       /// nokkel starts with pos and adds kundenr, one more column than the single-column key that
       /// the jt_kunde commands use.
       /// </summary>
       public string sel_jt_kunde = "select " + cDBFunctions.to_char("pos", "") + " || kundenr as nokkel, pos, kundenr, navn, antlis, lisensid, dbversjon, stdtype, "+
                                    "lev_ref_pers, lev_adr_t1, lev_adr_t2, lev_adr_t3, lev_adr_t4, lev_tlf, lev_fax, lev_epost,fak_ref_pers, fak_adr_t1, fak_adr_t2, fak_adr_t3, fak_adr_t4,"+
                                    "fak_tlf, fak_fax, fak_epost, lev_adr_t5, lev_adr_t6, lev_adr_t7, lev_adr_t8,fak_adr_t5, fak_adr_t6, fak_adr_t7, fak_adr_t8,"+
                                    "stdexecutiontxt, appnavn from jt_kunde";

       /// <summary>
       /// nokkel joins the four key columns, with nivaa through to_char; brukerid is read but is
       /// not part of nokkel.
       /// </summary>
       public string sel_jtmenyelementer = "select kategori || " + cDBFunctions.to_char("nivaa", "") + " || variant || navn as nokkel, kategori, nivaa, variant, navn, sortering, tilhorer, hendelse, stortikon, "+
                                           "ikon, type, menytype, startgruppe, standard,  ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, brukerid, "+
                                           "modul, isytype, kommando from jtmenyelementer";

       /// <summary>
       /// nokkel is brukerid alone.
       /// </summary>
       public string sel_t11bruker = "select brukerid as nokkel, brukerid, navn, passord, rol_sup, rol_kod, type from t11bruker";

       /// <summary>
       /// The commands for objekter come from cObject, not from this class.
       /// </summary>
       public string sel_objekter = "select " + cDBFunctions.to_char("objectid", "") + " as nokkel, objectid, parent_objectid, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, "+
                                    "kode, bilde, brukerid, avdeling, merk, url, standard, timestamp from objekter";

    /// <summary>
    /// Saves one table's deleted, added and modified rows, in that order. Returns "OK" or the error
    /// text, and writes a row to dt_errors on failure.
    /// </summary>
    public string SaveOneTable(cDBConn conn, ref DataSet ds, ref DataTable dt_status, ref DataTable dt_errors, string s_tablename)
    {
      // Stays "OK" when the data set has no deleted, added or modified rows, or when the table
      // name is in none of the three lists.
      string s_status = "OK";
      
        try {
          // s_tablename comes lower-cased from SaveSetupData. The name comparisons below are
          // case-sensitive and rely on that.
          DataTable setupTable = ds.Tables[s_tablename];
          DataRow dr_status, dr_errors;
          DataRow dr;
          // Records whether a command was built for this table; each write call runs only when it
          // is true.
          bool b_status;

          try {
            // HasChanges checks every table in ds, not only setupTable. The command is therefore
            // built whenever any table has deletions, and the write call handles this table's
            // rows.
            if (ds.HasChanges(DataRowState.Deleted)) {
              // Starts as true and is set false by the final else for a name that is not listed.
              b_status = true;

              // Deletes run first, so a row removed and re-added with the same key does not clash
              // with the old row on insert.
              if (s_tablename == "programtekster") {
                  Set_programtekster_DeleteCommand(conn);
              }
              else if (s_tablename == "isylov") {
                  Set_isylov_DeleteCommand(conn);
              }
              else if (s_tablename == "isy_roller") {
                  Set_isy_roller_DeleteCommand(conn);
              }
              else if (s_tablename == "isy_roller_tabeller") {
                Set_isy_roller_tabeller_DeleteCommand(conn);
              }
              else if (s_tablename == "objektklassedefinisjon") {
                Set_objektklassedefinisjon_DeleteCommand(conn);
              }
              else if (s_tablename == "objektkonfig") {
                Set_objektkonfig_DeleteCommand(conn);
              }
              else if (s_tablename == "objektledetekster") {
                Set_objektledetekster_DeleteCommand(conn);
              }
              else if (s_tablename == "listledetekster") {
                Set_listledetekster_DeleteCommand(conn);
              }
              else if (s_tablename == "jt_felttyper") {
                Set_jt_felttyper_DeleteCommand(conn);
              }
              else if (s_tablename == "jt_codevalidation") {
                Set_jt_codevalidation_DeleteCommand(conn);
              }
              else if (s_tablename == "jt_objsamlemapper") {
                Set_jt_objsamlemapper_DeleteCommand(conn);
              }
              else if (s_tablename == "brukersporringer") {
                 Set_brukersporringer_DeleteCommand(conn);
              }
              else if (s_tablename == "jtmoduler") {
                Set_jtmoduler_DeleteCommand(conn);
              }
              else if (s_tablename == "jtmodulgrupper") {
                Set_jtmodulgrupper_DeleteCommand(conn);
              }
              else if (s_tablename == "reslabels") {
                Set_reslabels_DeleteCommand(conn);
              }
              else if (s_tablename == "resstatuses") {
                 Set_resstatuses_DeleteCommand(conn);
              }
              else if (s_tablename == "jtparameters") {
                 Set_jtparameters_DeleteCommand(conn);
              }
              else if (s_tablename == "t200obj_hier") {
                 Set_t200obj_hier_DeleteCommand(conn);
              }
              else if (s_tablename == "jtrotnoder") {
                 Set_jtrotnoder_DeleteCommand(conn);
              }
              else if (s_tablename == "jtsokemoduler") {
                 Set_jtsokemoduler_DeleteCommand(conn);
              }
              else if (s_tablename == "rapportkonfig") {
                 Set_rapportkonfig_DeleteCommand(conn);
              }
              else if (s_tablename == "objekter") {
                // objekter takes its commands from cObject.
                cObject.SetObject_DeleteCommand(conn);
              }
              else if (s_tablename == "t11bruker") {
                // Calling through the class name is the same as the unqualified calls on the other
                // branches, since the method is static in this class.
                cObjectConfig.Set_t11bruker_DeleteCommand(conn);
              }
              else if (s_tablename == "jt_kunde") {
                 Set_jt_kunde_DeleteCommand(conn);
              }
              else if (s_tablename == "jtmenyelementer") {
                 Set_jtmenyelementer_DeleteCommand(conn);
              }
              else {
                  // A table not listed here is skipped without error, and s_status stays "OK".
                  b_status = false;
              }

              if (b_status) {
                // setupTable is passed by reference to the connection's delete call; the other
                // tables of ds are not given to it.
                s_status = conn.DeleteFromTable(ref setupTable);

                if (s_status != "OK") {
                  // Throwing moves to the catch below. The later insert and update steps for this
                  // table are skipped, and the error is logged.
                  throw new cDBException(s_status);
                }
              }
            }

            // Inserts run before updates.
            if (ds.HasChanges(DataRowState.Added)) {
              // Set again for the insert step, since the delete step may have left it false or not
              // run at all.
              b_status = true;

              //Alle kolonnene som finnes i SQL og i setupdata må listes opp her
              if (s_tablename == "programtekster") {
                  Set_programtekster_InsertCommand(conn);
              }
              else if (s_tablename == "isylov") {
                  Set_isylov_InsertCommand(conn);
              }
              else if (s_tablename == "isy_roller") {
                  Set_isy_roller_InsertCommand(conn);
              }
              else if (s_tablename == "isy_roller_tabeller") {
                Set_isy_roller_tabeller_InsertCommand(conn);
              }
              else if (s_tablename == "objektklassedefinisjon") {
                Set_objektklassedefinisjon_InsertCommand(conn);
              }
              else if (s_tablename == "objektkonfig") {
                Set_objektkonfig_InsertCommand(conn);
              }
              else if (s_tablename == "objektledetekster") {
                Set_objektledetekster_InsertCommand(conn);
              }
              else if (s_tablename == "listledetekster") {
                Set_listledetekster_InsertCommand(conn);
              }
              else if (s_tablename == "jt_felttyper") {
                Set_jt_felttyper_InsertCommand(conn);
              }
              else if (s_tablename == "jt_codevalidation") {
                Set_jt_codevalidation_InsertCommand(conn);
              }
              else if (s_tablename == "jt_objsamlemapper") {
                Set_jt_objsamlemapper_InsertCommand(conn);
              }
              else if (s_tablename == "brukersporringer") {
                 Set_brukersporringer_InsertCommand(conn);
              }
              else if (s_tablename == "jtmoduler") {
                Set_jtmoduler_InsertCommand(conn);
              }
              else if (s_tablename == "jtmodulgrupper") {
                Set_jtmodulgrupper_InsertCommand(conn);
              }
              else if (s_tablename == "reslabels") {
                Set_reslabels_InsertCommand(conn);
              }
              else if (s_tablename == "resstatuses") {
                 Set_resstatuses_InsertCommand(conn);
              }
              else if (s_tablename == "jtparameters") {
                 Set_jtparameters_InsertCommand(conn);
              }
              else if (s_tablename == "t200obj_hier") {
                 Set_t200obj_hier_InsertCommand(conn);
              }
              else if (s_tablename == "jtrotnoder") {
                 Set_jtrotnoder_InsertCommand(conn);
              }
              else if (s_tablename == "jtsokemoduler") {
                 Set_jtsokemoduler_InsertCommand(conn);
              }
              else if (s_tablename == "rapportkonfig") {
                 Set_rapportkonfig_InsertCommand(conn);
              }
              else if (s_tablename == "objekter") {
                // objekter takes its insert command from cObject, as in the delete step.
                cObject.SetObject_InsertCommand(conn);
              }
              else if (s_tablename == "t11bruker") {
                 Set_t11bruker_InsertCommand(conn);
              }
              else if (s_tablename == "jt_kunde") {
                 Set_jt_kunde_InsertCommand(conn);
              }
              else if (s_tablename == "jtmenyelementer") {
                 Set_jtmenyelementer_InsertCommand(conn);
              }
              else {
                  // An unknown table is skipped here as well.
                  b_status = false;
              }

              if (b_status) {
                // The insert call works on the rows of setupTable; any text other than "OK" aborts
                // the method before the update step.
                s_status = conn.InsertIntoTable(ref setupTable);

                if (s_status != "OK") {
                  throw new cDBException(s_status);
                }
              }
            }

            // Updates run last. Their WHERE clauses use the key values the row was read with.
            if (ds.HasChanges(DataRowState.Modified)) {
              // Set again for the update step.
              b_status = true;

              //Alle kolonnene som finnes i SQL og i setupdata må listes opp her
              if (s_tablename == "programtekster") {
                Set_programtekster_UpdateCommand(conn);
              }
              else if (s_tablename == "isylov") {
                  Set_isylov_UpdateCommand(conn);
              }
              else if (s_tablename == "isy_roller") {
                  Set_isy_roller_UpdateCommand(conn);
              }
              else if (s_tablename == "isy_roller_tabeller") {
                Set_isy_roller_tabeller_UpdateCommand(conn);
              }
              else if (s_tablename == "objektklassedefinisjon") {
                Set_objektklassedefinisjon_UpdateCommand(conn);
              }
              else if (s_tablename == "objektkonfig") {
                Set_objektkonfig_UpdateCommand(conn);
              }
              else if (s_tablename == "objektledetekster") {
                Set_objektledetekster_UpdateCommand(conn);
              }
              else if (s_tablename == "listledetekster") {
                Set_listledetekster_UpdateCommand(conn);
              }
              else if (s_tablename == "jt_felttyper") {
                Set_jt_felttyper_UpdateCommand(conn);
              }
              else if (s_tablename == "jt_codevalidation") {
                Set_jt_codevalidation_UpdateCommand(conn);
              }
              else if (s_tablename == "jt_objsamlemapper") {
                Set_jt_objsamlemapper_UpdateCommand(conn);
              }
              else if (s_tablename == "brukersporringer") {
                 Set_brukersporringer_UpdateCommand(conn);
              }
              else if (s_tablename == "jtmoduler") {
                Set_jtmoduler_UpdateCommand(conn);
              }
              else if (s_tablename == "jtmodulgrupper") {
                Set_jtmodulgrupper_UpdateCommand(conn);
              }
              else if (s_tablename == "reslabels") {
                Set_reslabels_UpdateCommand(conn);
              }
              else if (s_tablename == "resstatuses") {
                 Set_resstatuses_UpdateCommand(conn);
              }
              else if (s_tablename == "jtparameters") {
                 Set_jtparameters_UpdateCommand(conn);
              }
              else if (s_tablename == "t200obj_hier") {
                 Set_t200obj_hier_UpdateCommand(conn);
              }
              else if (s_tablename == "jtrotnoder") {
                 Set_jtrotnoder_UpdateCommand(conn);
              }
              else if (s_tablename == "jtsokemoduler") {
                 Set_jtsokemoduler_UpdateCommand(conn);
              }
              else if (s_tablename == "rapportkonfig") {
                 Set_rapportkonfig_UpdateCommand(conn);
              }
              else if (s_tablename == "objekter") {
                // objekter takes its update command from cObject as well.
                cObject.SetObject_UpdateCommand(conn);
              }
              else if (s_tablename == "t11bruker") {
                 Set_t11bruker_UpdateCommand(conn);
              }
              else if (s_tablename == "jt_kunde") {
                 Set_jt_kunde_UpdateCommand(conn);
              }
              else if (s_tablename == "jtmenyelementer") {
                 Set_jtmenyelementer_UpdateCommand(conn);
              }
              else {
                  b_status = false;
              }

              if (b_status) {
                // Logging is optional; a null dt_status skips it.
                if (dt_status != null && setupTable.Columns.Contains("nokkel")) {
                  // Every row is checked, so deleted and added rows are passed over and only
                  // Modified ones get a status entry.
                  for (int i = 0; i < setupTable.Rows.Count; i++) { 
                    dr = setupTable.Rows[i];

                    // A table with two modified rows among ten adds exactly two status rows, one
                    // for each modified row.
                    if (dr.RowState == DataRowState.Modified) {
                      dr_status = dt_status.NewRow();

                      // dt_status needs ScriptName, ScriptCommand and ErrorText columns, the same
                      // names dt_errors uses below.
                      dr_status["ScriptName"] = s_tablename;
                      // Only tables with a nokkel column, built by their sel_ query, reach this
                      // point.
                      dr_status["ScriptCommand"] = "Update row " + dr["nokkel"].ToString();
                      dr_status["ErrorText"] = "Update";
                      dt_status.Rows.Add(dr_status);
                    }
                  }
                }

                // The update rows are logged before UpdateTable runs, so they appear in dt_status
                // even if the update then fails.
                s_status = conn.UpdateTable(ref setupTable);

                if (s_status != "OK") {
                  throw new cDBException(s_status);
                }
              }
            }
        }
        catch(cDBException ex) {
          // JTMessage carries the status text that was thrown above.
          s_status = ex.JTMessage;

          // dt_errors may be null, in which case the error is only returned.
          if (dt_errors != null) {
            // The error row names the table and the general step Save data to table, not which of
            // delete, insert or update failed; ErrorText holds the status text.
            dr_errors = dt_errors.NewRow();
            dr_errors["ScriptName"] = s_tablename;
            dr_errors["ScriptCommand"] = "Save data to table";
          
            dr_errors["ErrorText"] = s_status;
          
            dt_errors.Rows.Add(dr_errors);
          }
        }
        catch (Exception ex) {
          // Any other failure, for example a missing table or column, is logged the same way with
          // the exception message.
          s_status = ex.Message;

          if (dt_errors != null) {
            dr_errors = dt_errors.NewRow();
            dr_errors["ScriptName"] = s_tablename;
            dr_errors["ScriptCommand"] = "Save data to table";
          
            dr_errors["ErrorText"] = s_status;
          
            dt_errors.Rows.Add(dr_errors);
          }
        }
      }
      finally {
      }

      // Returns "OK", or the text stored by whichever catch ran.
      return s_status;
    }
  }
}
