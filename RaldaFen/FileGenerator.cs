/*
 * Turns lease invoice batches into export lines, either as fixed-width records written straight
 * into the leaexport table or as a text file laid out by the fakt_filformat and fakt_data tables.
 * The table-driven path starts at GenerateFile, which splits a file-type list and calls
 * GenerateData per line type. GenerateData wraps each type in Start and End literal lines and
 * hands the rest to AddContentToFile, which runs the configured SQL, and to AddLineToFile, which
 * builds each line with GenerateLine. Header lines recurse into their A line types with the header
 * row as parent. Batch id, batch source, line counters and the maximum line length are instance
 * fields that each run sets or overwrites, so their values belong to the run in progress.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Globalization;
using System.Data;
using System.Linq;

using FDVLib;

namespace RaldaFen
{
    /// <summary>
    /// Holds the optional progress worker and debug dataset from construction, plus per-run state
    /// that GenerateFile sets before any line is produced.
    /// </summary>
    public class FileGenerator
    {
        /// <summary>
        /// May be null; each use in this class checks for null before reporting progress.
        /// </summary>
        BackgroundWorker bgw_rep_progress;

        /// <summary>
        /// Stores the worker used for progress reports and, when the WriteDebugFaktFil parameter is
        /// true, prepares the dataset that GenerateLine fills with one row per written field.
        /// </summary>
        public FileGenerator(BackgroundWorker bgw)
        {
            // faktfil fra parameter tabellen

            bgw_rep_progress = bgw; // for å kjøre standard faktura og faktfil 

            String invoicefilelocation = cStartData.GetJTParameter("InvoiceFileLocation");
            if (cStartData.GetJTParameterBool("WriteDebugFaktFil"))
            {
                // Left null otherwise, which is what GenerateLine and GenerateFile test to decide
                // whether to record and save debug rows.
                debugdataset = new DataSet();
                // GenerateLine writes columns such as batch_id, bilagnr and Verdi into this table,
                // so the layout the helper creates has to provide them or the DataRow indexer
                // throws.
                DataTable dt = HelpClasses.CreateDataTable("faktfildebug");
                debugdataset.Tables.Add(dt);
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil; null passes through as null.
        /// </summary>
        private static String SqlText(String s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        #region aggresso
        /// <summary>
        /// Sums, over the detail rows of this leaout whose incl_article names the given article,
        /// the isyNvl expression built from the correction and base amount columns; create_isy adds
        /// the result to the article's own sum.
        /// </summary>
        private Double GetIncludeAmount(String v_leaout_id, String v_article)
        {
            return HelpClasses.GetDBDouble("select sum(" + isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") + ") "
                                           + "from lealogdet "
                                           + "where leaout_id = " + v_leaout_id + " "
                                           + "and incl_article = '" + SqlText(v_article) + "'");
        }

        /// <summary>
        /// Looks up the description stored on the lealogdet row for this leaout and article;
        /// create_isy puts up to 50 characters of it on the LT line.
        /// </summary>
        private String GetDescription(String v_leaout_id, String v_article)
        {
            return HelpClasses.GetDBText("select description "
                           + "from lealogdet "
                           + "where leaout_id = " + v_leaout_id + " "
                           + "and article = '" + SqlText(v_article) + "'").ToString();
        }

        /// <summary>
        /// Finds the rep_ident of the representative of type Saksbehandler attached to the lease
        /// behind this leaout, going from lealog through leaserep to ecorep; create_lg4 writes it
        /// in both reference fields of its header line.
        /// </summary>
        private String GetSaksbehandler(String v_leaout_id)
        {
            return HelpClasses.GetDBText("select ecorep.rep_ident from lealog, leaserep, ecorep where lealog.leaout_id = " + v_leaout_id + " and lealog.lealease_id = leaserep.lealease_id and ecorep.ecorep_id  = leaserep.ecorep_id and ecorep.ecorep_type = 'Saksbehandler'").ToString();
        }

        /// <summary>
        /// Returns one row per detail row of the leaout with the lease identifier, a place
        /// description and the invoice period. The description is read from the land, building or
        /// property row, checked in that order, depending on which detail code is set.
        /// </summary>
        private DataTable GetEbaData(String v_leaout_id)
        {
            return HelpClasses.GetDataTable("select lealease.lease_ident, "
                                            + "case "
                                            + "when lealogdet.proland_code is not null then (select " + isyDBC.isyNvl("address_1", "description") + " from proland where proland_code=lealogdet.proland_code) "
                                            + "when lealogdet.probld_code is not null then (select " + isyDBC.isyNvl("address_1", "name") + " from probld where probld_code=lealogdet.probld_code) "
                                            + "when lealogdet.pro_code is not null then (select " + isyDBC.isyNvl("address_1", "name") + " from pro where pro_code=lealogdet.pro_code) "
                                            + "end description, "
                                            + "lealog.inv_period_from, lealog.inv_period_to "
                                            + "from lealogdet, lealog, lealease "
                                            + "where lealogdet.leaout_id = lealog.leaout_id "
                                            + "and lealog.lealease_id  = lealease.lealease_id and lealog.leaout_id    = " + v_leaout_id);

        }

        /// <summary>
        /// Right-justifies a value in a field of i_length characters. Null or empty input becomes
        /// one pad character first, so it fills the whole width: null with 9 and '0' gives
        /// 000000000. PadLeft never truncates, so a longer value widens the line and shifts every
        /// later field.
        /// </summary>
        private String FormattedLineElementPadLeft(String s_invalue, Int32 i_length, Char s_padchar)
        {
            //right just char
            if (s_invalue == null || s_invalue.Length == 0)
                s_invalue = s_padchar.ToString();
            return s_invalue.PadLeft(i_length, s_padchar);
        }

        /// <summary>
        /// Left-justifies in the same way: AB with 5 and a space gives AB followed by three spaces,
        /// an empty value gives five spaces, and a longer value is kept whole.
        /// </summary>
        private String FormattedLineElementPadRight(String s_invalue, Int32 i_length, Char s_padchar)
        {
            //left just char
            if (s_invalue == null || s_invalue.Length == 0)
                s_invalue = s_padchar.ToString();
            return s_invalue.PadRight(i_length, s_padchar);
        }

        /// <summary>
        /// Returns i_length spaces for any length of one or more; with 0 it still returns one
        /// space, because PadLeft never shortens the string it starts from.
        /// </summary>
        private String AddBlank(Int32 i_length)
        {
            return " ".PadLeft(i_length);
        }


        /// <summary>
        /// Writes one ISY export batch into leaexport. The earlier rows for this batch and source
        /// are removed, an ST start line with today's date goes first, then an FL line and an LT
        /// line for every grouped detail row, and a closing line last. Detail rows that carry an
        /// incl_article are not selected on their own; their amounts are added to the article they
        /// name.
        /// </summary>
        private void create_isy(Int32 v_batch_id, String v_batch_source)
        {
            // fastsette parametre
            String line;
            String v_datatyp = "ST"; // Datatype, fast
            String v_ansvkode = "GS"; // Ansvarssted, fast
            String v_bokorg = "400"; // Bokuort organisasjon, fast
            // Fixed nine-character field written unchanged on every FL line, between the line
            // number and the amount.
            string v_valutabel = "000000100"; // Valutabeløp, fast Nullvalutabeløp, fast
            string v_diat1 = "000000000";
            // Start value for the previous-row comparison; unless a rep_ident is literally dummy,
            // the first row takes the rep-change branch and is numbered 1.
            string v_rep_ident = "dummy";
            String v_artikkel = "dummy";
            String v_datatype2 = "LT";
            int v_antvirkeling = 1;
            String v_datatyparbgiver = "SL";
            int v_linenumbercount = 2;
            // fastsette parametre slutt

            String sqlCommand =
                "select lealog.leaout_id, lealogdet.article, ecorep.rep_ident, ecorep.name, repaddress.address_1, repaddress.address_2, repaddress.prozip_code, "
                + "sum(" + isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") + ") "
                + "from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id "
                + "inner join ecorep on lealog.ecorep_id = ecorep.ecorep_id "
                + "left outer join repaddress on lealog.repaddress_id = repaddress.repaddress_id "
                + "where lealogdet.incl_article is null "
                + "and lealog.batch_id = " + v_batch_id.ToString()
                + " group by lealog.leaout_id, lealogdet.article, ecorep.rep_ident, ecorep.name, repaddress.address_1, repaddress.address_2, repaddress.prozip_code "
                + "order by ecorep.rep_ident, lealogdet.article, lealog.leaout_id";

            // Clears any earlier export of this batch and source first, so rerunning the method
            // replaces its lines instead of adding to them.
            HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id.ToString() + " and batch_source = '" + SqlText(v_batch_source) + "'");

            // Start line: datatype ST, the run date as yyyyMMdd and a fixed label.
            line = v_datatyp + DateTime.Now.ToString("yyyyMMdd") + " ISY Eiendom Leie";
            // Each line becomes its own leaexport row with the next value of the
            // leaexport__leaexport_id sequence; quotes in the line are doubled before it is
            // embedded.
            HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + ", '" + SqlText(v_batch_source) + "', '" + SqlText(line) + "')");

            // Rows arrive grouped per leaout, article and customer with the summed amount as the
            // eighth column (index 7), sorted by rep_ident, article and leaout_id; the line
            // numbering below depends on that order.
            DataTable dt_leaexport = HelpClasses.GetDataTable(sqlCommand);
            int linunr = 0;
            double v_amount_incl = 0;

            foreach (DataRow dr_leaexport in dt_leaexport.Rows)
            {
                Double d_amount_include;
                d_amount_include = GetIncludeAmount(dr_leaexport["leaout_id"].ToString(), dr_leaexport["article"].ToString());
                // This is the current row's base sum plus its included amounts, and the amount
                // field below is built from it.
                v_amount_incl = (dr_leaexport.IsNull(7) ? 0 : Convert.ToDouble(dr_leaexport[7])) + d_amount_include;

                String v_description = GetDescription(dr_leaexport["leaout_id"].ToString(), dr_leaexport["article"].ToString());
                v_linenumbercount++;

                // Line number within a customer: it restarts at 1 on a new rep_ident or a new
                // article and counts up while both repeat. Rows (R1,A,10), (R1,A,11), (R1,B,12),
                // (R2,A,13) get 1, 2, 1, 1.
                if (dr_leaexport["rep_ident"].ToString() != v_rep_ident)
                {
                    linunr = 1;
                    v_antvirkeling = 1;
                }
                else if (dr_leaexport["rep_ident"].ToString() == v_rep_ident && dr_leaexport["article"].ToString() == v_artikkel)
                {
                    linunr++;
                    v_antvirkeling = 1;
                }
                else
                {
                    linunr = 1;
                    v_antvirkeling = 1;
                }
                // Remembered for the comparison with the next row.
                v_rep_ident = dr_leaexport["rep_ident"].ToString();
                v_artikkel = dr_leaexport["article"].ToString();

                //isykode 
                String v_kundetype = "FL"; // Inntekt/faktisat inntkentkontraktinntekt

                string v_valutabelp;
                // The amount field is the absolute value in hundredths, ten digits, followed by
                // its sign: 1234.5 gives 0000123450+ and -12.34 gives 0000001234-. Rounding
                // happens on the scaled value, so fractions of a hundredth are settled before the
                // cast to long.
                if (v_amount_incl >= 0)
                {
                    v_valutabelp = ((long)Math.Round(v_amount_incl * 100)).ToString(CultureInfo.InvariantCulture).PadLeft(10, '0') + '+'; // positiv beløp

                }
                else
                {
                    v_valutabelp = ((long)Math.Round(Math.Abs(v_amount_incl) * 100)).ToString(CultureInfo.InvariantCulture).PadLeft(10, '0') + '-'; //negativt beløp
                }
                // HEADER linje
                line = v_kundetype;
                // Empty customer and address fields are written at their full width.
                line = line + (dr_leaexport["rep_ident"].ToString().Length == 0 ? "".PadLeft(11, '0') : dr_leaexport["rep_ident"].ToString().PadLeft(11, '0')); // Kundeorg.nr                        
                // Names and address parts are right-justified; PadLeft keeps longer values whole,
                // so a name over 30 characters lengthens the line and moves every field after it.
                line = line + (dr_leaexport["name"].ToString().Length == 0 ? "".PadLeft(30, ' ') : dr_leaexport["name"].ToString().PadLeft(30, ' ')); // Kundeorg.navn                            
                line = line + (dr_leaexport["address_1"].ToString().Length == 0 ? "".PadLeft(30, ' ') : dr_leaexport["address_1"].ToString().PadLeft(30, ' ')); // Vegadresse              
                line = line + (dr_leaexport["address_2"].ToString().Length == 0 ? "".PadLeft(30, ' ') : dr_leaexport["address_2"].ToString().PadLeft(30, ' ')); // Vegadresse 2              
                line = line + (dr_leaexport["prozip_code"].ToString().Length == 0 ? "".PadLeft(4, ' ') : dr_leaexport["prozip_code"].ToString().PadLeft(4, ' ')); // Postnr
                line = line + v_ansvkode;
                line = line + v_bokorg;
                //isykode slutt
                line = line + (dr_leaexport["article"].ToString().Length == 0 ? " " : dr_leaexport["article"].ToString().PadLeft(4, ' ')); // agresso kode                                                
                // Two-digit line number from the counter above, e.g. 7 becomes 07.
                line = line + (linunr.ToString().Length == 0 ? "0" : linunr.ToString().PadLeft(2, '0')); // Linjenummer           
                line = line + v_diat1;
                line = line + v_valutabel;
                line = line + v_valutabelp;
                HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(line) + "')");

                // ARTIKKEL LINJE   
                // beskrivelse linje             

                line = v_datatype2;
                // The LT line repeats the customer number, organisation, article and line number
                // of the FL line written just before it; an empty rep_ident is written here as a
                // single 0 rather than eleven.
                line = line + (dr_leaexport["rep_ident"].ToString().Length == 0 ? "0" : dr_leaexport["rep_ident"].ToString().PadLeft(11, '0')); // Kundeorg.nr
                line = line + v_bokorg;
                line = line + (dr_leaexport["article"].ToString().Length == 0 ? " " : dr_leaexport["article"].ToString().PadLeft(4, ' ')); // agresso kode
                line = line + (linunr.ToString().Length == 0 ? "0" : linunr.ToString().PadLeft(2, '0')); // Linjenummer           
                // Written as 01 on every LT line, since v_antvirkeling is set to 1 on each branch
                // above.
                line = line + (v_antvirkeling.ToString().Length == 0 ? "0" : v_antvirkeling.ToString().PadLeft(2, '0')); // Antvirkedager  
                // The description is cut to 50 characters but not padded, so LT lines vary in
                // length.
                line = line + (v_description.Length > 50 ? v_description.Substring(0, 50) : v_description);
                HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(line) + "')");
            }
            // Arbgiver linje
            line = v_datatyparbgiver.PadLeft(8, '0');
            // Closing line, SL padded with zeros to eight characters: 000000SL.
            HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(line) + "')");
        }



        /// <summary>
        /// Exports changed customers. Every address of a rep whose own row or one of whose
        /// addresses has a status_flag becomes one fixed-width line in leaexport, after which all
        /// status flags are cleared, so a later run selects only reps that have been flagged again.
        /// </summary>
        private void create_c15(Int32 v_batch_id, String v_batch_source)
        {
            String line;
            String v_datatype = "1";
            String v_konttype = " ";
            String v_navntype = "R";
            String v_epostsperring = "NO";
            String v_navn2 = "BG";
            String v_bruk = "N";
            String v_adrseqnr = "1";
            String v_adresssperring = "NO";

            // status_flag, name and org_ident are each combined through isyNvl: the rep's flag
            // with the address flag, the name with last name, comma and first name, and the
            // personal or organisation number with a single space.
            String sqlCommand = "select "
                + isyDBC.isyNvl("ecorep.status_flag", "repaddress.status_flag") + " as status_flag, "
                + "ecorep.rep_ident, "
                + isyDBC.isyNvl("ecorep.name", "ecorep.last_name||', '||ecorep.first_name") + " as name, "
                + "ecorep.ecocompany_code, "
                + isyDBC.isyNvl(isyDBC.isyNvl("ecorep.pers_ident", "ecorep.org_ident"), "' '") + " as org_ident, "
                + "repaddress.address_1, repaddress.address_2, repaddress.address_3, repaddress.address_4, repaddress.prozip_code "
                + "from ecorep, repaddress "
                + "where ecorep.ecorep_id = repaddress.ecorep_id "
                + "and ecorep.ecorep_id in ( "
                + "select ecorep_id from ecorep where status_flag is not null "
                + "union "
                + "select ecorep_id from repaddress where status_flag is not null)";

            // Same clearing step as in create_isy, so a rerun replaces this batch's lines.
            HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id.ToString() + " and batch_source = '" + SqlText(v_batch_source) + "'");


            DataTable dt_leaexport = HelpClasses.GetDataTable(sqlCommand);

            foreach (DataRow dr_leaexport in dt_leaexport.Rows)
            {
                // Each of the four address parts is cut to 40 characters or right-justified to 40,
                // giving a block of exactly 160 characters; a null part becomes 40 spaces.
                string address = (dr_leaexport["address_1"].ToString().Length > 40 ? dr_leaexport["address_1"].ToString().Substring(0, 40) : dr_leaexport["address_1"].ToString().PadLeft(40, ' '))
                + (dr_leaexport["address_2"].ToString().Length > 40 ? dr_leaexport["address_2"].ToString().Substring(0, 40) : dr_leaexport["address_2"].ToString().PadLeft(40, ' '))
                + (dr_leaexport["address_3"].ToString().Length > 40 ? dr_leaexport["address_3"].ToString().Substring(0, 40) : dr_leaexport["address_3"].ToString().PadLeft(40, ' '))
                + (dr_leaexport["address_4"].ToString().Length > 40 ? dr_leaexport["address_4"].ToString().Substring(0, 40) : dr_leaexport["address_4"].ToString().PadLeft(40, ' '));
                // Short name: the first ten characters of the name, or the whole name when
                // shorter.
                string adrnavn = dr_leaexport["name"].ToString().Length > 10 ? dr_leaexport["name"].ToString().Substring(0, 10) : dr_leaexport["name"].ToString();



                //new mal

                line = FormattedLineElementPadRight(v_datatype, 1, ' ');                            // Datatype
                // A status flag longer than one character is kept whole and pushes the following
                // fields right.
                line = line + FormattedLineElementPadRight(dr_leaexport["status_flag"].ToString(), 1, ' '); //Aktiv-status statusflag
                line = line + AddBlank(2);  //isydel
                // Customer number right-justified in nine digits with leading zeros, e.g. 4711
                // gives 000004711; an empty value gives nine zeros.
                line = line + FormattedLineElementPadLeft(dr_leaexport["rep_ident"].ToString(), 9, '0'); // Kundenr/orgnr
                line = line + AddBlank(9); // addisidel
                // Padded to 50 but not cut, so a longer name shifts every later field of the line.
                line = line + FormattedLineElementPadRight(dr_leaexport["name"].ToString(), 50, ' '); // Navn
                line = line + FormattedLineElementPadRight(v_navntype, 1, ' '); // Navntype
                // repnorgsnr, 40,31,3
                line = line + AddBlank(55);  //orgnr reknes ikkje med .postad. isydel. vi forenkla og putta navn her isrtt... 
                line = line + FormattedLineElementPadRight(dr_leaexport["ecocompany_code"].ToString(), 2, ' '); // nøkkel for øk_org
                line = line + AddBlank(1);  //isydel
                line = line + FormattedLineElementPadRight(dr_leaexport["org_ident"].ToString(), 25, ' '); // org_ident
                line = line + FormattedLineElementPadRight(v_konttype, 1, ' '); // konttype
                line = line + AddBlank(104);  //isydel
                line = line + FormattedLineElementPadRight(v_epostsperring, 2, ' '); // E-postsperring
                line = line + AddBlank(92);  //isydel
                line = line + FormattedLineElementPadRight(v_navn2, 2, ' '); // navn2 (abreviasjon i agresso)
                line = line + AddBlank(14);  //isydel
                line = line + FormattedLineElementPadRight(adrnavn, 10, ' '); // forkortet navn
                line = line + FormattedLineElementPadRight(v_bruk, 1, ' '); // bruk
                line = line + AddBlank(42);  //adresse_1,adresse_2,adresse_3osv                
                // The block built above is already 160 characters, so this call keeps it
                // unchanged.
                line = line + FormattedLineElementPadRight(address, 160, ' '); // Adresse 1,2,3,4 delvis field kan bruka standard print
                line = line + FormattedLineElementPadRight(v_adrseqnr, 1, ' '); // Adr Seq nr
                line = line + AddBlank(261);                // Periodisering, kontoklasse, basisvaluta
                line = line + FormattedLineElementPadRight(v_adresssperring, 3, ' '); // Adressesperring
                line = line + AddBlank(630);                // Periodisering, kontoklasse, basisvaluta
                line = line + FormattedLineElementPadRight(dr_leaexport["prozip_code"].ToString(), 15, ' '); // postnummeret
                line = line + AddBlank(114);                // Periodisering, kontoklasse, basisvaluta    
                HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(line) + "')");
            }
            // Flags are cleared only after every row has been written, so an exception inside the
            // loop leaves them set and those reps are selected again on the next run.
            HelpClasses.RunUpdateCommand("update ecorep set status_flag = null where status_flag is not null");
            HelpClasses.RunUpdateCommand("update repaddress set status_flag = null where status_flag is not null");
        }

        /// <summary>
        /// Writes one header line per leaout in the batch, each followed by one detail line per
        /// grouped detail row of that leaout, into leaexport after removing the batch's earlier
        /// rows. The detail SQL is a template whose literal text v_leaout_id is replaced for each
        /// header.
        /// </summary>
        private void create_lg4(Int32 v_batch_id, String v_batch_source)
        {
            String line;
            Int32 v_copyletter = 0;
            String v_datatype = "1";
            String v_logic_system = "1";
            String v_transtype = "--";
            String v_currency = "NOK";
            String v_aposted_ledger = "BG";
            String v_nopagetaprint = "N";
            String v_accounting_code1 = "42";
            Int32 v_det_amount;

            Int32 v_det_linenrcount = 0;

            // Grouping yields one row per leaout; the credit organisation code is the smallest
            // among its detail rows, and date_run is turned into text by isyDateToString before it
            // is placed in a 17-character field.
            String v_headerinformation_sql = "select distinct(lealog.leaout_id) leaout_id, "
                + "ecorep.rep_ident rep_ident, "
                + "lealog.batch_ident batch_ident, "
                + isyDBC.isyDateToString("lealog.date_run") + " date_run, "
                + "min(lealogdet.credit_ecoorg_code) credit_ecoorg_code, "
                + "lealog.your_ref your_ref "
                + "from lealog, lealogdet, ecorep "
                + "where lealog.leaout_id = lealogdet.leaout_id "
                + "and ecorep.ecorep_id = lealog.ecorep_id "
                + "and lealog.batch_id  = " + v_batch_id.ToString() + " "
                + "group by lealog.leaout_id, ecorep.rep_ident, lealog.batch_ident, lealog.date_run, lealog.your_ref "
                + "order by lealog.leaout_id";

            // v_leaout_id inside this string is plain text, not a bind parameter; the loop
            // substitutes the header's leaout_id before running it. Amounts are summed per
            // distinct combination of the grouped columns.
            String v_linje_sql = "select sum(" + isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") + ") det_amount, "
                + "substr(lealogdet.description,1,35), "
                + "lealogdet.article, "
                + "lealog.batch_ident, "
                + "lealogdet.credit_ecoorg_code, "
                + "lealogdet.credit_ecoserv_code, "
                + "lealogdet.ecocost_code, "
                + "lealogdet.prosj_ref, "
                + "lealogdet.kostnadssted, "
                + "substr(lealogdet.note,1,60) "
                + "from lealog, lealogdet "
                + "where lealog.leaout_id = lealogdet.leaout_id "
                + "and lealog.leaout_id = v_leaout_id "
                + "group by substr(lealogdet.description,1,35), "
                + "lealogdet.article, "
                + "lealog.batch_ident, "
                + "lealogdet.credit_ecoorg_code, "
                + "lealogdet.credit_ecoserv_code, "
                + "lealogdet.ecocost_code, "
                + "lealogdet.prosj_ref, "
                + "lealogdet.kostnadssted, "
                + "substr(lealogdet.note,1,60)";


            HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id.ToString() + " and batch_source = '" + SqlText(v_batch_source) + "'");

            DataTable dt_leaexport = HelpClasses.GetDataTable(v_headerinformation_sql);

            foreach (DataRow dr_leaexport in dt_leaexport.Rows)
            {
                String v_batch_ident;
                // Holds your_ref cut to 15 characters; it is written in the 15-character field
                // after the warehouse gap, not the batch_ident column.
                v_batch_ident = dr_leaexport["your_ref"].ToString().Length > 15 ? dr_leaexport["your_ref"].ToString().Substring(0, 15) : dr_leaexport["your_ref"].ToString();

                String v_refcode;

                // With a copy letter of 1 the ref code is 900 followed by the transaction type;
                // otherwise it is the header's credit organisation code.
                if (v_copyletter == 1)
                {
                    v_refcode = "900" + v_transtype;
                }
                else
                {
                    v_refcode = dr_leaexport["credit_ecoorg_code"].ToString();
                }

                // The Saksbehandler ident fills both the recipient and your-reference fields of
                // the header.
                String v_recref = GetSaksbehandler(dr_leaexport["leaout_id"].ToString());
                String v_your_ref = v_recref;

                DataTable dt_ebadata;
                dt_ebadata = GetEbaData(dr_leaexport["leaout_id"].ToString());
                // Heading text from the first row returned for the leaout, e.g. Kontrakt: 1001,
                // Building A, later padded to 120 characters but not cut.
                String v_libelle = "Kontrakt: " + dt_ebadata.Rows[0][0].ToString() + ", " + dt_ebadata.Rows[0][1].ToString();

                // 1. header linje

                line = v_datatype;                                                              // Datatype                  
                // Fields are placed by runs of blanks of fixed width, so every position depends on
                // each preceding element keeping its width; a rep_ident over eight characters
                // shifts everything after it.
                line = line + AddBlank(208);
                line = line + FormattedLineElementPadLeft(dr_leaexport["rep_ident"].ToString(), 8, ' '); // Kundenr/orgnr
                line = line + AddBlank(129);
                line = line + FormattedLineElementPadRight(dr_leaexport["batch_ident"].ToString(), 12, ' '); // batch ident
                line = line + FormattedLineElementPadRight(v_transtype, 2, ' '); // _transtype                
                line = line + AddBlank(2);
                line = line + FormattedLineElementPadRight(dr_leaexport["date_run"].ToString(), 17, ' '); // Transdate
                line = line + AddBlank(18);
                line = line + FormattedLineElementPadRight(v_currency, 3, ' '); // currency
                line = line + AddBlank(513);
                line = line + FormattedLineElementPadRight(v_refcode, 12, ' '); // ref code
                line = line + AddBlank(123);
                //varehouse(128,11,4)
                line = line + FormattedLineElementPadRight(v_batch_ident, 15, ' '); // ref code
                line = line + AddBlank(6);
                // Copy letter as four digits with leading zeros, 0000 for the value set above.
                line = line + FormattedLineElementPadLeft(v_copyletter.ToString(), 4, '0'); //(128,223,4) 
                line = line + AddBlank(4);
                line = line + FormattedLineElementPadRight(v_libelle.ToString(), 120, ' '); // (128,227,120)Hovedtekst faktura overskrift
                line = line + AddBlank(345);
                //Classification
                line = line + AddBlank(18);
                // leaout_id right-justified in nine digits, e.g. 123 gives 000000123.
                line = line + FormattedLineElementPadLeft(dr_leaexport["leaout_id"].ToString(), 9, '0'); // (128,231,9)
                line = line + AddBlank(2);
                line = line + FormattedLineElementPadRight(v_aposted_ledger.ToString(), 2, ' '); // aposted ledger 
                line = line + AddBlank(94);
                line = line + FormattedLineElementPadRight(v_recref.ToString(), 8, ' '); // (128,334,8)
                line = line + FormattedLineElementPadRight(v_your_ref.ToString(), 8, ' '); // (128,342,8)
                line = line + AddBlank(96);
                line = line + FormattedLineElementPadRight(v_nopagetaprint.ToString(), 1, ' '); // (128,438,1)
                line = line + AddBlank(112);
                line = line + FormattedLineElementPadRight(v_accounting_code1.ToString(), 2, ' '); // (128,551,2)
                HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(line) + "')");

                v_det_linenrcount = 0;
                // Substitutes this header's id into the template, e.g. and lealog.leaout_id = 123.
                DataTable dt_lineinformation = HelpClasses.GetDataTable(v_linje_sql.Replace("v_leaout_id", dr_leaexport["leaout_id"].ToString()));

                foreach (DataRow dr_lineinformation in dt_lineinformation.Rows)
                {
                    String v_detamount;
                    // Stays 0 when the summed amount is null, which the 17-wide field below writes
                    // as sixteen spaces and a 0.
                    v_detamount = "0";

                    // Detamount
                    if (dr_lineinformation["det_amount"].ToString().Length > 0)
                    {
                        // Amounts are scaled to hundredths and rounded: 1234.5 gives
                        // 00000000000123450 (17 digits), while -7.5 gives -0000000000000750, a
                        // minus sign plus 16 digits, so both cases fill the same 17 characters.
                        Double d_amount = Convert.ToDouble(dr_lineinformation["det_amount"]);
                        Double d_detamountchange;

                        // positive amount
                        if (d_amount >= 0)
                        {
                            d_detamountchange = d_amount * 100;
                            v_detamount = ((long)Math.Round(d_detamountchange)).ToString(CultureInfo.InvariantCulture).PadLeft(17, '0');
                        }
                        // negative amount
                        else
                        {
                            String v_negsign = "-";
                            d_detamountchange = d_amount * (-100);
                            v_detamount = v_negsign + (((long)Math.Round(d_detamountchange)).ToString(CultureInfo.InvariantCulture).PadLeft(16, '0'));

                        }
                    }

                    v_det_linenrcount++;

                    line = "";
                    //Budgetbelastning
                    line = line + AddBlank(191);
                    line = line + FormattedLineElementPadLeft(v_detamount, 17, ' ');
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + AddBlank(38);
                    // The constant is right-justified in wider fields, e.g. 35 wide gives 34
                    // spaces and then 1.
                    line = line + FormattedLineElementPadLeft(v_logic_system, 35, ' ');
                    line = line + FormattedLineElementPadLeft(v_logic_system, 15, ' ');
                    line = line + AddBlank(49);
                    line = line + FormattedLineElementPadLeft(v_logic_system, 12, ' ');
                    line = line + FormattedLineElementPadLeft(v_logic_system, 2, ' ');
                    line = line + AddBlank(191);
                    //Status approved, Status budget
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + AddBlank(191);
                    line = line + AddBlank(191);
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + AddBlank(191);
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + AddBlank(191);
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + AddBlank(191);
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + AddBlank(191);
                    line = line + AddBlank(191);
                    line = line + AddBlank(191);
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + AddBlank(191);
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + AddBlank(191);
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + AddBlank(191);
                    line = line + FormattedLineElementPadLeft(v_logic_system, 1, ' ');
                    line = line + AddBlank(191);
                    HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(line) + "')");
                }
            }
        }
        #endregion

        #region fakturafil


        /// <summary>
        /// Builds one line of the given line type from the field layout and a data row. The first
        /// letter of lineType picks which layout rows apply; each applied row contributes a data
        /// column, a counter or a fixed text, which is cut and padded to its length or wrapped with
        /// its separator. When debugging is on, it also records one debug row per field.
        /// </summary>
        private String GenerateLine(DataTable definitions, String lineType, DataRow row, Int32 lineNumber)
        {
            String line = "";
            // to holds the end position of the last field that had one, so the gap before the next
            // start position can be filled with spaces.
            Int32 to = 0;
            Int32 from = 0;

            foreach (DataRow d in definitions.Rows)
            {
                String generatedValue = "";

                bool v_inkluder = false;
                // L lines take fields whose kunde_lev contains P and K lines those containing R;
                // H, A and T lines take fields whose header, artdet or tekstdet column is J. Any
                // other first letter includes nothing and yields an empty line.
                if (lineType.StartsWith("L") && d["kunde_lev"].ToString().Contains("P"))
                    v_inkluder = true;
                else if (lineType.StartsWith("K") && d["kunde_lev"].ToString().Contains("R"))
                    v_inkluder = true;
                else if (lineType.StartsWith("H") && d["header"].ToString() == "J")
                    v_inkluder = true;
                else if (lineType.StartsWith("A") && d["artdet"].ToString() == "J")
                    v_inkluder = true;
                else if (lineType.StartsWith("T") && d["tekstdet"].ToString() == "J")
                    v_inkluder = true;
                if (v_inkluder)
                {
                    if (d["fra"].ToString().Length > 0)
                    {
                        from = Convert.ToInt32(d["fra"]);
                        // Fills the columns between the previous field's end and this field's
                        // start: after til 9, fra 15 leaves positions 10 to 14 blank, so five
                        // spaces are added. Layout rows without fra get no gap.
                        if (from > to + 1)
                            line += " ".PadRight(from - to - 1);
                    }
                    if (d["til"].ToString().Length > 0)
                        to = Convert.ToInt32(d["til"]);
                    // isyfelt takes precedence over verdi; an isyfelt that is neither a counter
                    // keyword nor a column of the row leaves the value empty.
                    if (d["isyfelt"].ToString().Length > 0)
                    {
                        if (d["isyfelt"].ToString() == "v_linjenr")
                            generatedValue = lineNumber.ToString();
                        else if (d["isyfelt"].ToString().StartsWith("linjenrpr"))
                        {
                            // linjenrpr{a}{b} numbers lines per group: the values of the braced
                            // columns form a key, and the counter restarts when the key differs
                            // from the previous line's. With linjenrpr{leaout_id} and ids 5, 5, 7
                            // the lines get 1, 2, 1. Lines of type T reuse the current number
                            // without counting.
                            if (lineType != "T")
                            {
                                string nullstillsisteverdier = "";
                                string s = d["isyfelt"].ToString();
                                int j = s.Count(f => f == '{');
                                for (int i = 0; i < j; i++)
                                {
                                    // Takes the text between the first { and the first } of the
                                    // remaining string, then drops everything up to that }, so
                                    // each pass reads the next braced name; each name must be a
                                    // column of the row or the DataRow indexer throws.
                                    string felt = s.Substring(s.IndexOf("{") + 1, s.IndexOf("}") - s.IndexOf("{") - 1);
                                    nullstillsisteverdier += "{" + row[felt].ToString() + "}";
                                    s = s.Substring(s.IndexOf("}") + 1);
                                }
                                // d_linjenr and nullstillinjenr are fields, so the count carries
                                // from one line to the next and is reset only here, by a new key,
                                // or by AddContentToFile at the start of a result set.
                                if (nullstillsisteverdier != nullstillinjenr)
                                    d_linjenr = 0;
                                d_linjenr++;
                                nullstillinjenr = nullstillsisteverdier;
                            }
                            generatedValue = d_linjenr.ToString();
                        }
                        else if (d["isyfelt"].ToString().ToUpper() == "TEXTSEQUENCE_NO")
                        {
                            // T lines get the current textLines value, which AddLineToFile sets to
                            // 1 before building the line; every other line type gets eight zeros.
                            if (lineType == "T")
                            {
                                generatedValue = textLines.ToString();
                            }
                            else
                            {
                                generatedValue = "00000000";
                            }
                        }
                        else if (row.Table.Columns.Contains(d["isyfelt"].ToString()))
                            generatedValue = row[d["isyfelt"].ToString()].ToString();
                    }
                    else if (d["verdi"].ToString().Length > 0)
                        generatedValue = d["verdi"].ToString();
                    int length = 0;
                    if (d["lengde"].ToString().Length > 0)
                        length = Convert.ToInt32(d["lengde"]);
                    // Fixed-length fields are cut to length, then padded with justeringskarakter
                    // (default space): justering V pads on the left, anything else, including the
                    // default H, pads on the right. Value 42, length 5, V and 0 gives 00042.
                    if (length > 0)
                    {
                        if (generatedValue.Length > length)
                            generatedValue = generatedValue.Substring(0, length);
                        String justering = d["justering"].ToString().Length > 0 ? d["justering"].ToString() : "H";
                        // A non-empty justeringskarakter must be exactly one character, or
                        // Convert.ToChar throws.
                        Char justeringskarakter = Convert.ToChar(d["justeringskarakter"].ToString().Length > 0 ? d["justeringskarakter"].ToString() : " ");
                        if (justering == "V")
                            generatedValue = generatedValue.PadLeft(length, justeringskarakter);
                        else
                            generatedValue = generatedValue.PadRight(length, justeringskarakter);
                    }
                    else if (d["skilletegn"].ToString().Length > 0)
                    {
                        // Without a length, a separator of two double quotes or ## wraps the
                        // trimmed value in double quotes followed by a space; any other separator
                        // is appended to the trimmed value, and with no separator a single space
                        // is. The separator ; turns a padded 12 into 12;.
                        if (d["skilletegn"].ToString() == "\"\"")
                            generatedValue = "\"" + generatedValue.Trim() + "\" ";
                        else if (d["skilletegn"].ToString() == "##")
                            generatedValue = "\"" + generatedValue.Trim() + "\" ";
                        else
                            generatedValue = generatedValue.Trim() + d["skilletegn"].ToString();
                    }
                    else
                        generatedValue = generatedValue.Trim() + " ";

                    // Debug rows are recorded only for data rows that carry a leaout_id, which
                    // becomes the bilagnr column; the value logged is the final, padded one.
                    if (debugdataset != null && row.Table.Columns.Contains("leaout_id"))
                    {
                        DataRow debugrow = debugdataset.Tables[0].NewRow();
                        debugrow["batch_id"] = v_batch_id;
                        debugrow["bilagnr"] = row["leaout_id"];
                        debugrow["Linjetype"] = lineType;
                        debugrow["Linjenr"] = lineNumber;
                        debugrow["Fra"] = d["fra"];
                        debugrow["Til"] = d["til"];
                        debugrow["Lengde"] = d["lengde"];
                        debugrow["skilletegn"] = d["skilletegn"];
                        debugrow["Interntnavn"] = d["internt_navn"];
                        debugrow["ISYFelt"] = d["isyfelt"];
                        debugrow["ISYBeskrivelse"] = d["isy_beskrivelse"];
                        debugrow["Justering"] = d["justering"];
                        debugrow["Justeringskarakter"] = d["justeringskarakter"];
                        debugrow["Verdi"] = generatedValue;
                        debugrow["Verdilengde"] = generatedValue.Length;
                        debugdataset.Tables[0].Rows.Add(debugrow);
                    }
                    line += generatedValue;
                }
            }
            // A non-empty line shorter than maxLineLength is padded with spaces to it, so
            // generated lines reach at least the highest til of the file type; longer lines stay
            // as they are, and empty lines stay empty, which AddLineToFile uses to skip writing.
            if (line.Length > 0 && line.Length < maxLineLength)
                line = line.PadRight(maxLineLength);
            return line;
        }

        /// <summary>
        /// Writes one line type. Unless helplines is set, it writes the StartX lines before and the
        /// EndX lines after line type X, recursing with helplines true so those wrappers are not
        /// wrapped again. parent is the row whose values fill braces in the configured SQL; it is
        /// null at the top level.
        /// </summary>
        private void GenerateData(String fileType, String lineType, DataRow parent, StreamWriter stream, Boolean helplines)
        {
            if (!helplines)
                GenerateData(fileType, "Start" + lineType, parent, stream, true);

            // content holds the fakt_data rows that carry the SQL, and definitions the field
            // layout in nr order.
            DataTable content = HelpClasses.GetDataTable("select * from fakt_data where filtype = '" + SqlText(fileType) + "' and linjetype = '" + SqlText(lineType) + "'");
            DataTable definitions = HelpClasses.GetDataTable("select * from fakt_filformat where filtype = '" + SqlText(fileType) + "' and linjetype = '" + SqlText(lineType) + "' order by nr");
            // maxLineLength is read from the highest til of the file type on the first call after
            // GenerateFile resets it to 0, and kept for later file types in the same run while it
            // is at least 1.
            if (maxLineLength < 1)
                maxLineLength = HelpClasses.GetDBInt(String.Format("select max(til) from fakt_filformat where filtype = '{0}'", SqlText(fileType)));

            // Start and End types are literal text: each layout row's verdi is written as its own
            // line, with yyyymmdd replaced by today's date in yyyyMMdd form.
            if (lineType.StartsWith("Start") || lineType.StartsWith("End"))
            {
                foreach (DataRow d in definitions.Rows)
                {
                    string tekst = d["verdi"].ToString();
                    if (tekst.Contains("yyyymmdd"))
                        tekst = tekst.Replace("yyyymmdd", System.DateTime.Now.ToString("yyyyMMdd"));
                    stream.WriteLine(tekst);
                }
            }
            else
            {
                // AddContentToFile receives the fakt_data rows in its definitions parameter and
                // the field layout in its content parameter.
                AddContentToFile(fileType, lineType, parent, stream, content, definitions);
            }
            if (!helplines)
                GenerateData(fileType, "End" + lineType, parent, stream, true);
        }

        /// <summary>
        /// Group line counter shared by GenerateLine's linjenrpr fields and the endpost {nooflines}
        /// replacement; reset for each result set in AddContentToFile.
        /// </summary>
        Int32 d_linjenr;
        Int32 d_detaillines;
        /// <summary>
        /// Text line sequence for the current data row; AddLineToFile sets it to 1 and raises it
        /// after a T line.
        /// </summary>
        Int32 textLines;
        /// <summary>
        /// Key of braced column values from the last counted linjenrpr line, compared to detect a
        /// new group.
        /// </summary>
        String nullstillinjenr = "";
        /// <summary>
        /// Width every non-empty generated line is padded to; 0 means it has not been read yet in
        /// this run.
        /// </summary>
        Int32 maxLineLength;

        /// <summary>
        /// Runs the SQL of the first fakt_data row for this file and line type and writes a line
        /// per result row. Nothing happens unless both the fakt_data rows and the field layout
        /// exist for this line type, and nothing is written when the query returns no rows.
        /// </summary>
        private void AddContentToFile(String fileType, String lineType, DataRow parent, StreamWriter stream, DataTable definitions, DataTable content)
        {
            if (definitions.Rows.Count > 0 && content.Rows.Count > 0)
            {
                String sql = definitions.Rows[0]["sql"].ToString();
                // Placeholders are plain text substitutions: v_batch_id and v_batch_source become
                // this run's values, with quotes in the source doubled, so the SQL must supply its
                // own quotes around v_batch_source.
                sql = sql.Replace("v_batch_id", v_batch_id.ToString());
                sql = sql.Replace("v_batch_source", SqlText(v_batch_source));
                if (parent != null)
                {
                    foreach (DataColumn parentDc in parent.Table.Columns)
                    {
                        // Lower-case {column} placeholders take the parent row's value with quotes
                        // doubled, and an empty value is written as the bare word Null. For an A
                        // type under a header row, where leaout_id = {leaout_id} becomes where
                        // leaout_id = 123.
                        if (sql.Contains("{" + parentDc.ColumnName.ToLower() + "}"))
                            sql = sql.Replace("{" + parentDc.ColumnName.ToLower() + "}", parent[parentDc.ColumnName].ToString().Length > 0 ? SqlText(parent[parentDc.ColumnName].ToString()) : "Null");
                    }
                }
                DataTable rows = HelpClasses.GetDataTable(sql);
                if (rows.Rows.Count > 0)
                {
                    Int32 lineNumber = 1;
                    Int32 totalNumberOfRows = rows.Rows.Count;
                    Int32 numberOfRows = 0;
                    Int32 numberOfReport = 1;
                    // Group numbering restarts for every result set, so nested A line types count
                    // from 1 under each header.
                    nullstillinjenr = "";
                    d_linjenr = 0;
                    String line = "";
                    // lineNumber counts rows from 1 within this result set and is what v_linjenr
                    // fields print.
                    foreach (DataRow row in rows.Rows)
                    {
                        //Start på linje i fil, sett kode i metoden AddLineToFile
                        AddLineToFile(fileType, lineType, stream, content, rows, lineNumber, totalNumberOfRows, numberOfRows, numberOfReport, line, row);
                        lineNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the line for one result row and what belongs to it. When the result set has a
        /// startpost column, that column's text is written instead of a generated line. A non-empty
        /// line goes to the file and, unless the provider is SQL Server, to leaexport; A lines get
        /// a following T line, H lines trigger the A line types with this row as parent, and after
        /// the last row the first row's endpost, if present, closes the block.
        /// </summary>
        private void AddLineToFile(String fileType, String lineType, StreamWriter stream, DataTable definitions, DataTable content,
            Int32 lineNumber, Int32 totalNumberOfRows, Int32 numberOfRows, Int32 numberOfReport, String line, DataRow row)
        {
            line = "";
            // Reset per row, so TEXTSEQUENCE_NO starts again for every data row.
            textLines = 1;
            if (content.Columns.Contains("startpost"))
            {
                line = row["startpost"].ToString();
            }
            else
            {
                line = GenerateLine(definitions, lineType, row, lineNumber);
            }
            if (line.Length > 0)
            {
                stream.WriteLine(line);
                // The leaexport copy replaces apostrophes with spaces instead of doubling them, so
                // it can differ from the file line, which keeps them.
                if (cStartData.DBProvider != "SQLServer")
                    HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data, filtype, linjetype) values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + line.Replace("'", " ") + "', '" + SqlText(fileType) + "', '" + SqlText(lineType) + "')");
                if (lineType == "A")
                {
                    // The T line uses the same row and line number; it is written only when some
                    // layout rows have tekstdet J, since otherwise GenerateLine returns an empty
                    // line.
                    String line2 = GenerateLine(definitions, "T", row, lineNumber);
                    if (line2.Length > 0)
                    {
                        stream.WriteLine(line2);
                        textLines++;
                        if (cStartData.DBProvider != "SQLServer")
                            HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data, filtype, linjetype) values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + line2.Replace("'", " ") + "', '" + SqlText(fileType) + "', 'T')");
                    }
                    d_detaillines++;
                }
                if (lineType == "H")
                {
                    // Every A-prefixed line type of this file type, in linjetype order, is
                    // generated beneath this header, each with its own Start and End wrappers and
                    // its SQL filled from this header row. A nested result set that returns rows
                    // resets d_linjenr and nullstillinjenr, so the endpost check below reads the
                    // values it left.
                    DataTable linetypes = HelpClasses.GetDataTable("select distinct linjetype from fakt_filformat where filtype = '" + SqlText(fileType) + "' and linjetype like 'A%' order by linjetype");
                    foreach (DataRow dr in linetypes.Rows)
                    {
                        string linetype = dr[0].ToString();
                        GenerateData(fileType, linetype, row, stream, false);
                    }
                    if (bgw_rep_progress != null)
                    {
                        // Sends the report step plus 100 when the percentage computed from the
                        // counters passed in exceeds that step.
                        if (((Single)numberOfRows / (Single)totalNumberOfRows) * 100 > numberOfReport)
                        {
                            numberOfReport++;
                            bgw_rep_progress.ReportProgress(numberOfReport + 100);
                        }
                        numberOfRows++;
                    }
                }
            }
            // The endpost of the first result row is written once, after the last data line. A
            // {nooflines,width,pad} marker is replaced by the grouped counter plus an optional
            // offset. For example, {nooflines,6,0} with a counter of 42 gives "000042".
            if (content.Rows.Count > 0 && content.Columns.Contains("endpost") && row == content.Rows[content.Rows.Count - 1])
            {
                line = content.Rows[0]["endpost"].ToString();
                // offset is read from the text after the word offset with closing braces removed.
                // Without a comma after the width, the replacement stays empty and the marker is
                // removed; a width of 0 prints the count unpadded.
                if (line.Contains("{nooflines,"))
                {
                    String test = line.Substring(line.IndexOf("{") + 11);
                    Int32 offset = 0;
                    if (line.Contains("offset"))
                        offset = cFunctions.ObjectIdToInt(line.Substring(line.IndexOf("offset") + 6).Replace("}", ""));
                    String replacement = "";
                    if (test.Contains(","))
                    {
                        Int32 length = cFunctions.ObjectIdToInt(test.Substring(0, test.IndexOf(",")));
                        if (length > 0)
                        {
                            // The pad character is the single character right after the width's
                            // comma, so {nooflines,6, } pads with spaces.
                            Char padding = Convert.ToChar(test.Substring(test.IndexOf(",") + 1, 1));
                            replacement = (d_linjenr + offset).ToString().PadLeft(length, padding);
                        }
                        else
                        {
                            replacement = (d_linjenr + offset).ToString();
                        }
                    }
                    // Only the span from the first { to the first } of the line is replaced, so
                    // the marker has to be the first braced part of the endpost text.
                    line = line.Replace(line.Substring(line.IndexOf("{"), line.IndexOf("}") - line.IndexOf("{") + 1), replacement);
                }
                // The endpost line is written as it is, without line-length padding and without a
                // leaexport copy.
                stream.WriteLine(line);
            }
        }

        /// <summary>
        /// Batch id and source of the current run, set by GenerateFile and used in SQL
        /// placeholders, leaexport rows and debug rows.
        /// </summary>
        Int32 v_batch_id;
        String v_batch_source;
        DataSet debugdataset;

        /// <summary>
        /// Entry point for the table-driven file. s_filtype lists entries split on semicolons: an
        /// entry X_HK generates file type X with line types H then K, one character each, and an
        /// entry without an underscore generates only its H lines. A_HK;B runs A/H, A/K and B/H in
        /// that order into one file.
        /// </summary>
        public void GenerateFile(string s_filtype, Int32 v_batch_id_in, String v_batch_source_in, String s_filename)
        {
            v_batch_id = v_batch_id_in;
            v_batch_source = v_batch_source_in;

            // Reset so the first GenerateData call of this run reads the width for its file type.
            maxLineLength = 0;
            // Reports the fixed value 1000 before any line is produced.
            if (bgw_rep_progress != null)
                bgw_rep_progress.ReportProgress(1000);

            // The file is removed first because the writer below opens in append mode; otherwise a
            // rerun would add to the old file.
            if (File.Exists(s_filename))
                File.Delete(s_filename);

            // Earlier leaexport rows of this batch are removed only when the provider is not SQL
            // Server, matching AddLineToFile, which skips its inserts there as well.
            if (cStartData.DBProvider != "SQLServer")
                HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id.ToString() + " and batch_source = '" + SqlText(v_batch_source) + "'");

            // Writes with Encoding.Default, the platform's default encoding.
            StreamWriter stream = new StreamWriter(s_filename,true, Encoding.Default);

            foreach (string s_filt in s_filtype.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (s_filt.Contains("_"))
                {
                    int i_underscore = s_filt.IndexOf("_");
                    string filetype = s_filt.Substring(0, i_underscore);
                    string linetypes = s_filt.Substring(i_underscore + 1);
                    // Each character after the underscore is one line type, generated with a null
                    // parent, so its SQL can use only v_batch_id and v_batch_source.
                    for (int i = 0; i < linetypes.Length; i++)
                        GenerateData(filetype, linetypes.Substring(i, 1), null, stream, false);
                }
                else
                {
                    GenerateData(s_filt, "H", null, stream, false);
                }
            }
            stream.Close();
            // A run that wrote nothing leaves an empty file, which is deleted.
            if (File.Exists(s_filename) && new FileInfo(s_filename).Length == 0)
                File.Delete(s_filename);

            // Debug rows collected by GenerateLine are saved to the faktfildebug table after the
            // file is closed, with progress value 2000 reported first.
            if (debugdataset != null)
            {
                if (bgw_rep_progress != null)
                    bgw_rep_progress.ReportProgress(2000);
                HelpClasses.InsertIntoTable(debugdataset, "faktfildebug");
            }
        }
        #endregion
      
    }
}
