/*
 * Builds fixed-layout export lines for invoice batches, storing each line in the leaexport table
 * and, on the table-driven path, also writing it to a text file. GenerateFile is the public entry
 * point: it clears the target file and the batch's leaexport rows, then for each requested filtype
 * calls GenerateData. GenerateData runs an SQL template from fakt_data, turns each result row into
 * a line with GenerateLine using the field layout in fakt_filformat, and recurses for Start/End
 * lines and for the A line types under each H row. Batch identity, line counters, text sequence
 * and line width are instance fields shared by those recursive calls, which reset them at fixed
 * points. create_gardeto, create_c15 and create_lg4 instead build their layouts in code from the
 * lease tables and write only to leaexport.
 */
using System;
using System.Text;
using FDVLib;
using System.IO;
using System.Globalization;
using System.Data;
using System.Linq;
using System.ComponentModel;

namespace RaldaFen
{
    /// <summary>
    /// All generation state lives in instance fields, so one instance should run one GenerateFile
    /// call at a time; a second concurrent call would share the counters and the batch identity.
    /// </summary>
    public class GenererFiler
    {
        /// <summary>
        /// Progress reporter passed to the constructor. It may be null, and every ReportProgress
        /// call is guarded by a null check. The value 1000 marks the start of a file, 2000 the
        /// saving of debug data, and values just above 100 track progress through H rows.
        /// </summary>
        BackgroundWorker bgw_rep_progress;
        /// <summary>
        /// Key of the last linjenrpr group seen by GenerateLine, built as {value}{value}. When a
        /// row's key differs from it, d_linjenr restarts. GenerateData clears it before each
        /// non-empty result set.
        /// </summary>
        private String nullstillinjenr = "";
        /// <summary>
        /// When present it holds one table. GenerateLine adds a row for each field it emits, and
        /// GenerateFile writes the whole table to faktfildebug at the end.
        /// </summary>
        DataSet debugdataset;//Brukes for feilsøking, kan slås på ved å sette en parameter "WriteDebugFaktFil" til true i Jagttegn.
        /// <summary>
        /// Batch identity set by GenerateFile and substituted into the fakt_data SQL templates and
        /// the leaexport inserts. create_gardeto, create_c15 and create_lg4 take parameters of the
        /// same names, which hide these fields inside them.
        /// </summary>
        int v_batch_id;
        String v_batch_source;

        //Nummerering av linjer i filen (presist nummer for hver linje)
        int d_linjenr;              //linjenr
        /// <summary>
        /// Incremented in GenerateData for each A row written.
        /// </summary>
        int d_detaillines;              //no of detaillines
        //Nummerering av linjer i tekst til artikler (teller 1 -> n for hver article, skrives ut i feltet TEXTSEQUENCE_NO)
        int textLines;              
        /// <summary>
        /// Target width of table-driven lines; 0 means not yet known. GenerateFile resets it to 0,
        /// and the first GenerateData call sets it from the largest til of that filtype. After
        /// that, GenerateLine pads shorter lines to this width. With several filtypes in one call,
        /// the value from the first one is kept.
        /// </summary>
        int maxLineLength;

        /// <summary>
        /// Doubles single quotes so a value can sit inside an SQL string literal, and turns null
        /// into an empty string; for example O'Neil becomes O''Neil.
        /// </summary>
        private string SqlText(String s_invalue)
        {
            return s_invalue == null ? "" : s_invalue.Replace("'", "''");
        }

        //Hjelpeklasse til å lage Gardeto-filene og Agresso-filene (fikk for mye rot med felles kode for å lage Agresso filen også i denne (FaktFil-tabellene)
        private double GetIncludeAmount(string v_leaout_id, string v_article)
        {
            //det_amount_correction brukes for å håndtere feilberegninger i Adm.gr og Div.kost (vanligvis vil "det_amount" inneholde differansen man ønsker å belaste)
            String s_sql = "select sum(" + isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") + ") from lealogdet " +
                        " where leaout_id = " + v_leaout_id +
                        "   and incl_article = '" + SqlText(v_article) + "'"; //beløp kun for split separant (med) artikkel
            // Adds up the detail rows of this lease output whose incl_article names the given
            // article, using det_amount_correction where set and det_amount otherwise. The main
            // create_gardeto query skips rows with incl_article set, so this sum is how their
            // amounts are folded into the article they belong to.
            return HelpClasses.GetDBDouble(s_sql);
        }

        /// <summary>
        /// Reads the description of the detail row carrying this article within the lease output.
        /// create_gardeto places it on the LT line, cut or padded to 50 characters.
        /// </summary>
        private string GetDescription(string v_leaout_id, string v_article)
        {
            String s_sql = "select description from lealogdet " +
                        " where leaout_id = " + v_leaout_id +
                        "   and article = '" + SqlText(v_article) + "'";
            return HelpClasses.GetDBText(s_sql).ToString();
        }

        /// <summary>
        /// Finds the rep_ident of the lease representative of type 'Saksbehandler' for the lease
        /// behind this lease output, going from lealog through leaserep to ecorep.
        /// </summary>
        private string GetSaksbehandler(string v_leaout_id)
        {
            String s_sql = "select ecorep.rep_ident " +
                " from lealog, leaserep, ecorep " +
                " where lealog.leaout_id = " + v_leaout_id +
                "   and lealog.lealease_id = leaserep.lealease_id " +
                "   and ecorep.ecorep_id  = leaserep.ecorep_id " +
                "   and ecorep.ecorep_type = 'Saksbehandler'";
            return HelpClasses.GetDBText(s_sql).ToString();
        }
        
        /// <summary>
        /// Returns one row per detail row of the lease output, each holding the lease identifier, a
        /// place description and the invoice period. create_lg4 reads only the first row.
        /// </summary>
        private DataTable GetEbaData(string v_leaout_id)
        {
            // The description comes from the first of proland_code, probld_code and pro_code that
            // is set on the detail row. Within that table it prefers address_1 over the name or
            // description, and it is null when none of the codes is set.
            String s_sql = "select lealease.lease_ident, " +
                            "case " +
                            " when lealogdet.proland_code is not null then (select " + isyDBC.isyNvl("address_1", "description") + " from proland where proland_code=lealogdet.proland_code) " +
                            " when lealogdet.probld_code  is not null then (select " + isyDBC.isyNvl("address_1", "name") + " from probld where probld_code=lealogdet.probld_code) " +
                            " when lealogdet.pro_code  is not null then (select " + isyDBC.isyNvl("address_1", "name") + " from pro where pro_code=lealogdet.pro_code) " +
                            "end description, " +
                            " lealog.inv_period_from, " +
                            " lealog.inv_period_to " +
                        "from lealogdet, lealog, lealease " +
                        "where lealogdet.leaout_id = lealog.leaout_id " +
                        "  and lealog.lealease_id  = lealease.lealease_id " +
                        "  and lealog.leaout_id    =  " + v_leaout_id;

            return HelpClasses.GetDataTable(s_sql);
        }
        #region Agresso-metoder
        /// <summary>
        /// Right-aligns a value in a field of i_length characters. An empty or null value first
        /// becomes a single pad character, so ("", 9, '0') gives 000000000 and ("123", 9, '0')
        /// gives 000000123. A value longer than i_length is returned whole, which lengthens the
        /// line.
        /// </summary>
        private string FormattedLineElementPadLeft(String s_invalue ,int i_length, char s_padchar)
        {
            String s_value = s_invalue;
            if (s_value == null || s_value.Length == 0) s_value = s_padchar.ToString();
            return s_value.PadLeft(i_length, s_padchar); ;
        }

        /// <summary>
        /// Left-aligns a value in a field of i_length characters, with the same empty-value rule as
        /// the left-padding helper. ("NO", 3, ' ') gives "NO ", and a longer value is kept whole.
        /// </summary>
        private string FormattedLineElementPadRight(String s_invalue, int i_length, char s_padchar)
        {
            String s_value = s_invalue;
            if (s_value == null || s_value.Length == 0) s_value = s_padchar.ToString(); 
            return s_value.PadRight(i_length, s_padchar);
        }

        /// <summary>
        /// Returns i_length spaces for a length of 1 or more. For 0 or less it still returns one
        /// space, because PadLeft never shortens a string.
        /// </summary>
        private string AddBlank(int i_length)
        {
            return " ".PadLeft(i_length);
        }
        #endregion 

        /// <summary>
        /// Writes the batch as a header record, then an FL line and an LT line for each lease
        /// output and article, then a closing record, all as leaexport rows for this batch and
        /// source. Existing rows for the same batch and source are removed first.
        /// </summary>
        private void create_gardeto(int v_batch_id, String v_batch_source)
        {
            //Start filen
            String v_data;
            // Fixed record codes and numeric texts placed at set positions in the FL and LT lines.
            String st = "ST", gs = "GS", fl = "FL", s0400 = "400", s000000100 = "000000100", s000000000 = "000000000";
            String s_rep = "dummy", s_art = "dummy", lt = "LT", sl = "SL";
            // linjenr is the line number printed on LT lines.
            int linjenr = 1, ii = 2;

            // Returns one row per lease output, article and invoice recipient in the batch, with
            // the summed amount as column 7. Rows with incl_article set are left out here and
            // added back through GetIncludeAmount. Ordering by rep_ident, then article, then
            // leaout_id puts rows of the same recipient and article next to each other, which the
            // part numbering below relies on.
            String sql = "select lealog.leaout_id " +
                             ", lealogdet.article " +
                              ", ecorep.rep_ident " +
                              ", ecorep.name " +
                              ", repaddress.address_1 " +
                              ", repaddress.address_2 " +
                              ", repaddress.prozip_code " +
                              ", sum(" + isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") + ") " +
                           "from lealog " +
                             "inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id " +
                             "inner join ecorep    on lealog.ecorep_id = ecorep.ecorep_id " +
                             "left outer join repaddress on lealog.repaddress_id = repaddress.repaddress_id " +
                           "where lealogdet.incl_article is null " +
                             "and lealog.batch_id = " + v_batch_id.ToString() +
                          " group by lealog.leaout_id " +
                                  ", lealogdet.article " +
                                  ", ecorep.rep_ident " +
                                  ", ecorep.name " +
                                  ", repaddress.address_1 " +
                                  ", repaddress.address_2 " +
                                  ", repaddress.prozip_code " +
                         " order by ecorep.rep_ident, lealogdet.article, lealog.leaout_id";

            //Delete all existing records from this session 
            HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id.ToString() + " and batch_source = '" + SqlText(v_batch_source) + "'");

            //First record 
            //Date YYYYMMDD 
            v_data = st + DateTime.Now.ToString("yyyyMMdd") + " GARDETO Eiendom Leie";
            // The header is inserted before the query runs, so a batch with no rows still gets a
            // header and the closing record.
            HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) " +
                                                            "values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + ", '" + SqlText(v_batch_source) + "', '" + SqlText(v_data) + "')");

            DataTable dt = HelpClasses.GetDataTable(sql);

            Int32 i_part = 0;
            Double inc_amount = 0;

            foreach (DataRow dr in dt.Rows)
            {
                // inc_amount is set for each row, so each FL amount is the base sum plus the
                // included amount of that lease output and article.
                inc_amount = (dr.IsNull(7) ? 0 : Convert.ToDouble(dr[7])) + GetIncludeAmount(dr["leaout_id"].ToString(), dr["article"].ToString());

                // GetDescription looks up the same lease output and article; its text goes on the
                // LT line.
                String desc = GetDescription(dr["leaout_id"].ToString(), dr["article"].ToString());
                
                ii++;

                //FAKTNR, should give unique, ascending values for each new Invoice / claim.
                if (dr["rep_ident"].ToString() != s_rep)
                {
                    // i_part numbers consecutive rows that share recipient and article. It starts
                    // at 1 for a new recipient or a new article and rises by one when both repeat.
                    // With rows (rep 5, art 10), (5, 10), (5, 20), (6, 20) the parts are 1, 2, 1,
                    // 1. linjenr is set to 1 in every branch.
                    i_part = 1;
                    linjenr = 1;
                }
                else if (dr["rep_ident"].ToString() == s_rep && dr["article"].ToString() == s_art)
                {
                    i_part++;
                    linjenr = 1;
                }
                else
                {
                    i_part = 1;
                    linjenr = 1;
                }

                // Remember this row's recipient and article for the comparison on the next row.
                s_rep = dr["rep_ident"].ToString();
                s_art = dr["article"].ToString();

                String beloeb="";

                // The amount is written in hundredths as ten zero-padded digits followed by a
                // sign, so 1234.56 becomes 0000123456+. Math.Round rounds half to even, and a
                // value longer than ten digits is not cut, so the line grows.
                if (inc_amount >= 0)
                {
                    beloeb = ((long)Math.Round(inc_amount * 100)).ToString(CultureInfo.InvariantCulture).PadLeft(10, '0') + "+";
                }
                else
                {
                    // Negative amounts use the absolute value and a trailing minus, so -12.5
                    // becomes 0000001250-.
                    beloeb = ((long)Math.Round(Math.Abs(inc_amount * 100))).ToString(CultureInfo.InvariantCulture).PadLeft(10, '0') + "-";
                }   
                //Legg til en ny linje i filen som inneholder detaljer om: 
                String sline = fl; 
                // PadLeft only pads. A recipient id longer than 11 characters, or a name or
                // address longer than 30, keeps its full length and moves every later field of the
                // FL line.
                sline += dr["rep_ident"].ToString().Length == 0 ? "0".PadLeft(11, '0') : dr["rep_ident"].ToString().PadLeft(11, '0');   //FAkturerings mottaker repident, 11 nummer
                // Text fields here are padded on the left, so a short name ends up right-aligned
                // in its 30 characters.
                sline += dr["name"].ToString().Length == 0 ? " ".PadLeft(30, ' ') : dr["name"].ToString().PadLeft(30, ' ');             // Name en 30 char string, padded
                sline += dr["address_1"].ToString().Length == 0 ? " ".PadLeft(30, ' ') : dr["address_1"].ToString().PadLeft(30, ' ');             // Address 1, 30 char string, padded
                sline += dr["address_2"].ToString().Length == 0 ? " ".PadLeft(30, ' ') : dr["address_2"].ToString().PadLeft(30, ' ');             // Address 2, 30 char string, padded
                sline += dr["prozip_code"].ToString().Length == 0 ? " ".PadLeft(4, ' ') : dr["prozip_code"].ToString().PadLeft(4, ' ');             // Zip code, 4 char string, padded
                sline += gs;                                                                                          // GS - tekst

                sline += s0400;                                                                                          

                sline += dr["article"].ToString().Length == 0 ? " " : dr["article"].ToString().PadLeft(4, ' ');         //art, 4 char string 
                // The part number takes two digits, so 1 becomes 01; from 100 on it takes three.
                sline += i_part.ToString().Length == 0 ? "0" : i_part.ToString().PadLeft(2, '0');                       //Part 2 number
                    
                sline += s000000000;

                sline += s000000100;
                sline += beloeb;     //Beløp plus sign, 11 characters. Needs to be total amount over all Rep_Invoice_IDs
                
                //insert 
                HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) " +
                                            "values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(sline) + "')");

                // The LT line repeats the recipient, code 400, article and part from the FL line,
                // and adds the line number and the description.
                string sline2 = lt;
                sline2 += dr["rep_ident"].ToString().Length == 0 ? "0" : dr["rep_ident"].ToString().PadLeft(11, '0');   //FAkturerings mottaker repident, 11 nummer
                sline2 += s0400;
                sline2 += dr["article"].ToString().Length == 0 ? " " : dr["article"].ToString().PadLeft(4, ' ');         //art, 4 char string 
                sline2 += i_part.ToString().Length == 0 ? "0" : i_part.ToString().PadLeft(2, '0');                       //Part 2 number

                // linjenr is 1 in every branch above, so this field always reads 01.
                sline2 += linjenr.ToString().Length == 0 ? "0" : linjenr.ToString().PadLeft(2, '0');                       //Linjenr 2 number
                // Padding to 50 and then taking the first 50 characters gives exactly 50, whether
                // the description is shorter or longer.
                sline2 += desc.PadRight(50).Substring(0, 50);                       //50 


                HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) " +
                            "values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(sline2) + "')");
                
            }

            // The closing record is "SL" padded on the left with zeros to eight characters, that
            // is 000000SL.
            v_data = sl.PadLeft(8, '0');


            //insert 
            HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) " +
                                        "values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(v_data) + "')");
        }

        /// <summary>
        /// Lager c15-linjer (kundedata) i Agresso-filformatet for alle
        /// kunder/adresser som er merket med status_flag, og nullstiller merkingen etterpå.
        /// </summary>
        /// <param name="v_batch_id">ID til kjøringen</param>
        /// <param name="v_batch_source">Kilden som opprettet kjøringen</param>
        private void create_c15(int v_batch_id, String v_batch_source)
        {
            // Each matching customer address becomes one fixed-layout record in leaexport, after
            // the batch's existing rows are removed. After the loop every status_flag on ecorep
            // and repaddress is cleared, so each flagged customer is exported once per flagging.
            String v_data;

            // s1, s2 and s3 are fixed one-character values written at their positions in every
            // record.
            String s1 = "1";
                String s2 = " ";
                String s3 = "1";

            //Additional data 
            String AGR_T1 = "R";                                //Physical/Moral flag in Org.NO (R for Morale, P for Physicals)
            String short_invname = "NO";
            String GR = "BG";                                   //Invoice instruction id (spesific BG code., Bankgiro number YTBA, or null in Normal invoices paid to bank.
                String AR_EBA = "N";                            //AR_EBA
                String AGR_T3_KZ = "NO";                        //Claim country code
            
            // status_flag is taken from ecorep and falls back to the address; name falls back to
            // last name, comma, first name; org_ident uses pers_ident, then org_ident, then a
            // single space. A rep qualifies when the rep or any of its addresses is flagged. The
            // join gives one row per address, so a rep with two addresses yields two records.
            String sql = "select " + isyDBC.isyNvl("ecorep.status_flag", "repaddress.status_flag") + " as status_flag " +
                        ", ecorep.rep_ident " +
                        ", " + isyDBC.isyNvl("ecorep.name", "ecorep.last_name||', '||ecorep.first_name") + " as name" +
                        ", ecorep.ecocompany_code" +
                        ", " + isyDBC.isyNvl(isyDBC.isyNvl("ecorep.pers_ident","ecorep.org_ident"), "' '") + " as org_ident" +
                        ", repaddress.address_1 " +
                        ", repaddress.address_2 " +
                        ", repaddress.address_3 " +
                        ", repaddress.address_4 " +
                        ", repaddress.prozip_code " +
                        "from ecorep, repaddress " +
                        "where ecorep.ecorep_id = repaddress.ecorep_id" +
                        "  and ecorep.ecorep_id in (" +
                        "select ecorep_id from ecorep where status_flag is not null "+
                        "union " +
                        "select ecorep_id from repaddress where status_flag is not null )";
            

                    // Rows from an earlier run of the same batch and source are removed, so the
                    // records replace them instead of adding to them.
                    HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id.ToString() + " and batch_source = '" + SqlText(v_batch_source) + "'");

                    DataTable dt = HelpClasses.GetDataTable(sql);

                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each of the four address lines is cut to 40 characters or right-aligned
                        // in 40 with spaces, so add is always 160 characters and an empty line
                        // becomes 40 spaces.
                        String add = (dr["address_1"].ToString().Length > 40 ? dr["address_1"].ToString().Substring(0, 40) : dr["address_1"].ToString().PadLeft(40, ' ')) +
                                     (dr["address_2"].ToString().Length > 40 ? dr["address_2"].ToString().Substring(0, 40) : dr["address_2"].ToString().PadLeft(40, ' ')) +
                                     (dr["address_3"].ToString().Length > 40 ? dr["address_3"].ToString().Substring(0, 40) : dr["address_3"].ToString().PadLeft(40, ' ')) +
                                     (dr["address_4"].ToString().Length > 40 ? dr["address_4"].ToString().Substring(0, 40) : dr["address_4"].ToString().PadLeft(40, ' '));

                        // The first ten characters of the name, written further on as a short
                        // name.
                        String snn = dr["name"].ToString().Length > 10 ? dr["name"].ToString().Substring(0, 10) : dr["name"].ToString();

                        // The record is built left to right. When no value is longer than its
                        // width, the widths add up to 1608 characters.
                        v_data = FormattedLineElementPadRight(s1, 1, ' ');
                        v_data += FormattedLineElementPadRight(dr["status_flag"].ToString(), 1, ' ');
                        v_data += AddBlank(2);
                        // The rep identifier is zero-padded to nine digits: 123 gives 000000123,
                        // and an empty value gives 000000000.
                        v_data += FormattedLineElementPadLeft(dr["rep_ident"].ToString(), 9, '0');
                        v_data += AddBlank(9);
                        v_data += FormattedLineElementPadRight(dr["name"].ToString(), 50, ' ');
                        v_data += FormattedLineElementPadRight(AGR_T1, 1, ' ');
                        v_data += AddBlank(55);
                        v_data += FormattedLineElementPadRight(dr["ecocompany_code"].ToString(), 2, ' ');
                        v_data += AddBlank(1);
                        v_data += FormattedLineElementPadRight(dr["org_ident"].ToString(), 25, ' ');
                        v_data += FormattedLineElementPadRight(s2, 1, ' ');
                        v_data += AddBlank(104);
                        v_data += FormattedLineElementPadRight(short_invname, 2, ' ');
                        v_data += AddBlank(92);
                        v_data += FormattedLineElementPadRight(GR, 2, ' ');
                        v_data += AddBlank(14);
                        v_data += FormattedLineElementPadRight(snn, 10, ' ');
                        v_data += FormattedLineElementPadRight(AR_EBA, 1, ' ');
                        v_data += AddBlank(42);
                        // add is already 160 characters long, so this call leaves it unchanged.
                        v_data += FormattedLineElementPadRight(add, 160, ' ');//40+40+40+40
                        v_data += FormattedLineElementPadRight(s3, 1, ' ');
                        v_data += AddBlank(261);
                        v_data += FormattedLineElementPadRight(AGR_T3_KZ, 3, ' ');
                        v_data += AddBlank(630);
                        v_data += FormattedLineElementPadRight(dr["prozip_code"].ToString(), 15, ' ');
                        v_data += AddBlank(114);

                        //insert 
                        HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) " +
                                                    "values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(v_data) + "')");

                    }
                    // The flags are cleared only after the loop. If an insert throws, these
                    // updates are skipped and the flags stay set.
                    HelpClasses.RunUpdateCommand("update ecorep set status_flag = null where status_flag is not null");
                    HelpClasses.RunUpdateCommand("update repaddress set status_flag = null where status_flag is not null");
        }

        /// <summary>
        /// Lager lg4-linjer (fakturahoder med detaljer) i Agresso-filformatet
        /// for alle bilag i kjøringen.
        /// </summary>
        /// <param name="v_batch_id">ID til kjøringen</param>
        /// <param name="v_batch_source">Kilden som opprettet kjøringen</param>
        private void create_lg4(int v_batch_id, string v_batch_source)
        {
            // For each lease output in the batch, writes one header record to leaexport, followed
            // by one detail record per distinct detail grouping.
            String v_data;

            //Småtteri
            int i_yaah = 0;//Ja/Nei på iyah, forelopig satt til nei.
            // emptystring holds "1", which is written at several fixed positions in the header and
            // detail records.
            String emptystring = "1";
            String NULL = "N";
            String sep = "--";
            String NOK = "NOK";
            String s3 = "BG";

            //Lister
            String wid;
            String ogr;
            // linjenr_s stays 0, so the four-digit field built from it reads 0000.
            int linjenr_s = 0;


            // Returns one row per lease output in the batch, with the smallest credit_ecoorg_code
            // of its detail rows. v_batch_id is a text placeholder replaced with the batch number
            // before the query runs.
            String sql1 = "select distinct(lealog.leaout_id) leaout_id " +
                               ", ecorep.rep_ident rep_ident" +
                               ", lealog.batch_ident batch_ident" +
                               ", " + isyDBC.isyDateToString("lealog.date_run") + " date_run" +
                               ", min(lealogdet.credit_ecoorg_code) credit_ecoorg_code" +
                               ", lealog.your_ref your_ref" +
                            " from lealog" +
                               ", lealogdet" +
                               ", ecorep" +
                           " where lealog.leaout_id = lealogdet.leaout_id" +
                             " and ecorep.ecorep_id = lealog.ecorep_id" +
                             " and lealog.batch_id  = v_batch_id" +
                            " group by lealog.leaout_id, ecorep.rep_ident, lealog.batch_ident, lealog.date_run, lealog.your_ref" +
                            " order by lealog.leaout_id";

            // Sums the amounts of a lease output's detail rows for each distinct combination of
            // description prefix, article, credit org and service codes, cost codes and note
            // prefix. v_leaout_id is replaced for each lease output.
            String sql3 = "select sum(" + isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") + ") det_amount " +
                                ", substr(lealogdet.description,1,35)" +
                                ", lealogdet.article" +
                                ", lealog.batch_ident" +
                                ", lealogdet.credit_ecoorg_code" +
                                ", lealogdet.credit_ecoserv_code" +
                                ", lealogdet.ecocost_code" +
                                ", lealogdet.prosj_ref" +
                                ", lealogdet.kostnadssted" +
                                ", substr(lealogdet.note,1,60)" +
                              " from lealog, lealogdet" +
                             " where lealog.leaout_id = lealogdet.leaout_id" +
                               " and lealog.leaout_id = v_leaout_id" +
                          " group by substr(lealogdet.description,1,35)" +
                                  ", lealogdet.article" +
                                  ", lealog.batch_ident" +
                                  ", lealogdet.credit_ecoorg_code" +
                                  ", lealogdet.credit_ecoserv_code" +
                                  ", lealogdet.ecocost_code" +
                                  ", lealogdet.prosj_ref" +
                                  ", lealogdet.kostnadssted" +
                                  ", substr(lealogdet.note,1,60)";

                // Earlier rows of this batch and source are removed, so the new records replace
                // them.
                HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id.ToString() + " and batch_source = '" + SqlText(v_batch_source) + "'");

                DataTable dt = HelpClasses.GetDataTable(sql1.Replace("v_batch_id", v_batch_id.ToString()));

                foreach (DataRow dr in dt.Rows)
                {
                    // your_ref is cut to its first 15 characters.
                    String txtart = dr["your_ref"].ToString().Length > 15 ? dr["your_ref"].ToString().Substring(0, 15) : dr["your_ref"].ToString();//Tekst på fakturaen, men vil av og til overskrives. 
                    
                    String income_org_code = "";
            
                    // i_yaah is 0, so the income org code is the row's credit_ecoorg_code; the 900
                    // branch runs only when i_yaah is 1.
                    if (i_yaah == 1)
                    {
                        income_org_code = "900" + sep;
                    }
                    else
                    {
                        income_org_code = dr["credit_ecoorg_code"].ToString();
                    }

                    
                    // The case handler's rep_ident is used for both wid and ogr, each padded to
                    // eight characters.
                    ogr = GetSaksbehandler(dr["leaout_id"].ToString());

                    wid = ogr;


                    // Only the first returned row is used: its lease identifier and place
                    // description make up the contract text, which goes in a 120-character field.
                    DataTable dt2 = GetEbaData(dr["leaout_id"].ToString());
                        
                    //Kombinasjon av EBA data,
                    String lea_desc1 = "Kontrakt: " + dt2.Rows[0][0].ToString() + ", " + dt2.Rows[0][1].ToString();

                    // The header is built left to right. When no value exceeds its width, the
                    // widths add up to 1894 characters, ending with the fixed text 42.
                    v_data = emptystring;
                    v_data += AddBlank(208);
                    v_data += FormattedLineElementPadLeft(dr["rep_ident"].ToString(), 8, ' ');
                    v_data += AddBlank(129);
                    v_data += FormattedLineElementPadRight(dr["batch_ident"].ToString(), 12, ' ');
                    v_data += FormattedLineElementPadRight(sep, 2, ' ');
                    v_data += AddBlank(2);
                    // date_run arrives as text from the query's date conversion and is padded to
                    // 17 characters.
                    v_data += FormattedLineElementPadRight(dr["date_run"].ToString(), 17, ' ');
                    v_data += AddBlank(18); 
                    v_data += FormattedLineElementPadRight(NOK, 3, ' ');             
                    v_data += AddBlank(513); 
                    v_data += FormattedLineElementPadRight(income_org_code, 12, ' ');
                    v_data += AddBlank(123); 
                    v_data += FormattedLineElementPadRight(txtart, 15, ' ');
                    v_data += AddBlank(6); 
                    v_data += FormattedLineElementPadLeft(linjenr_s.ToString(), 4, '0');
                    v_data += AddBlank(4); 
                    v_data += FormattedLineElementPadRight(lea_desc1.ToString(), 120, ' '); 
                    v_data += AddBlank(345);
                    v_data += AddBlank(18);
                    // The lease output id is zero-padded to nine digits, so 17 gives 000000017.
                    v_data += FormattedLineElementPadLeft(dr["leaout_id"].ToString(), 9, '0');
                    v_data += AddBlank(2);
                    v_data += FormattedLineElementPadRight(s3.ToString(), 2, ' ');
                    v_data += AddBlank(94);
                    v_data += FormattedLineElementPadRight(wid.ToString(), 8, ' ');
                    v_data += FormattedLineElementPadRight(ogr.ToString(), 8, ' ');
                    v_data += AddBlank(96);
                    v_data += FormattedLineElementPadRight(NULL.ToString(), 1, ' ');
                    v_data += AddBlank(112);
                    v_data += FormattedLineElementPadRight("42".ToString(), 2, ' ');
                    

                    // The header is inserted before its detail records, and leaexport_id comes
                    // from a sequence.
                    HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) " +
                                                                "values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(v_data) + "')");

                    //de/kr
                    DataTable dt3 = HelpClasses.GetDataTable(sql3.Replace("v_leaout_id", dr["leaout_id"].ToString()));
                    // One detail record is written per grouped row of sql3.
                    foreach (DataRow dr3 in dt3.Rows)
                    {
                        // A null sum gives an empty string and leaves belop as "0", which the
                        // 17-wide field below turns into sixteen spaces and a 0.
                        String belop = "0";
                        if (dr3["det_amount"].ToString().Length > 0)
                        {
                            Double d_belop = Convert.ToDouble(dr3["det_amount"]);
                            if (d_belop >= 0)
                            {
                                // Amounts go in hundredths: 1234.5 becomes 123450, which is padded
                                // to 00000000000123450.
                                belop = ((long)Math.Round(d_belop * 100)).ToString(CultureInfo.InvariantCulture).PadLeft(17, '0');
                            }
                            else
                            {
                                // A negative amount keeps 17 characters with the sign first, so
                                // -12.34 becomes a minus followed by 0000000000001234.
                                belop = "-" + ((long)Math.Round(d_belop * -100)).ToString(CultureInfo.InvariantCulture).PadLeft(16, '0');
                            }
                        }

                        // The detail fields start a new line for each detail row, which is
                        // inserted after its fields are added.
                        v_data = AddBlank(191);
                        // belop already has 17 characters except in the "0" case, so this padding
                        // only matters there.
                        v_data += FormattedLineElementPadLeft(belop, 17, ' ');
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' ');
                        v_data += AddBlank(38);
                        // The "1" is right-aligned in a 35-character field, and likewise in the
                        // 15, 12 and 2 wide fields that follow.
                        v_data += FormattedLineElementPadLeft(emptystring, 35, ' ');
                        v_data += FormattedLineElementPadLeft(emptystring, 15, ' ');
                        v_data += AddBlank(49);
                        v_data += FormattedLineElementPadLeft(emptystring, 12, ' ');
                        v_data += FormattedLineElementPadLeft(emptystring, 2, ' ');
                        v_data += AddBlank(191);
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' '); 
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' '); 
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' '); 
                        v_data += AddBlank(191); 
                        v_data += AddBlank(191); 
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' ');
                        v_data += AddBlank(191);
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' '); 
                        v_data += AddBlank(191);
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' ');
                        v_data += AddBlank(191);
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' ');
                        v_data += AddBlank(191);
                        v_data += AddBlank(191);
                        v_data += AddBlank(191);
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' ');
                        v_data += AddBlank(191);
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' ');
                        v_data += AddBlank(191); 
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' '); 
                        v_data += AddBlank(191); 
                        v_data += FormattedLineElementPadLeft(emptystring, 1, ' '); 
                        v_data += AddBlank(191);

                        HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) " +
                                                                "values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + SqlText(v_data) + "')");
                    }
                }    
        }

        private void GenerateAgressoFile()
        {   
            AddBlank(1);
            AddBlank(8);

            //c15 pakken starter her
            AddBlank(20);
            AddBlank(160);
            AddBlank(2);
            AddBlank(17);

            
            AddBlank(1);
            AddBlank(8);
           
            AddBlank(30);
            AddBlank(35);
            AddBlank(15);
            AddBlank(2);
            AddBlank(2);
            AddBlank(2);
            AddBlank(2);
            AddBlank(2);
            AddBlank(13);
            AddBlank(12);
            AddBlank(2);
            AddBlank(2);
            AddBlank(17);

            AddBlank(1);
            AddBlank(3);

            AddBlank(60);
            AddBlank(60);
            AddBlank(255);
            AddBlank(50);

            AddBlank(3);
            AddBlank(17);
            
            AddBlank(8);
            AddBlank(8);
            AddBlank(8);
            AddBlank(8);
            AddBlank(8);
            AddBlank(8);
            AddBlank(8);
            AddBlank(12);
            AddBlank(4);
            AddBlank(4);
            AddBlank(12);
            AddBlank(12);
            AddBlank(12);
            AddBlank(12);
            AddBlank(12);
            AddBlank(12);
            AddBlank(12);

            AddBlank(17);
            AddBlank(17);
            AddBlank(15);
            AddBlank(6);
            AddBlank(4);//linjenr
            AddBlank(4);//kontonr
            AddBlank(120);

            AddBlank(120);
            AddBlank(10);

            AddBlank(8);
            AddBlank(50);
            AddBlank(3);

            AddBlank(120);


            AddBlank(17);
            AddBlank(17);

            AddBlank(9);
            AddBlank(2);
            AddBlank(2);
            AddBlank(8);
            AddBlank(30);
            AddBlank(40);
            AddBlank(12);
            AddBlank(8);
            AddBlank(8);
            AddBlank(8);

            AddBlank(8);
            AddBlank(8);
            AddBlank(20);
            AddBlank(60);

            AddBlank(1);
            AddBlank(2);
            AddBlank(2);

            AddBlank(8);
            AddBlank(30);
            AddBlank(40);
            AddBlank(12);

            AddBlank(8);
            AddBlank(8);

            AddBlank(8);
            AddBlank(8);
            AddBlank(20);
            AddBlank(60);
            AddBlank(1);
            AddBlank(2);
            AddBlank(2);
            AddBlank(8);

            AddBlank(2);
            AddBlank(4);
            AddBlank(15);

            AddBlank(120);

        }

        /// <summary>
        /// Metoden lager en linje i outputfilen, til linjetype angitt av 
        /// s_linjetype-variabelen. Linjen som skrives ut består av data 
        /// fra fakt_filformat, hvor datan som skal inn i linjene står angitt.
        /// </summary>
        /// <param name="dtdef">Definisjonstabellen for linjeformatet (f.eks fakt_filformat)</param>
        /// <param name="s_linjetype">Linjetypen som skal skrives ut</param>
        /// <param name="dr">Innsamlet data til output</param>
        /// <param name="i_linjenr">Linjenr i filen</param>
        /// <returns></returns>
        private string GenerateLine(DataTable dtdef, string s_linjetype, DataRow dr, int i_linjenr)
        {

            // Builds one line by walking the field rows of dtdef in their nr order and appending
            // each field chosen for s_linjetype. Each field is placed by its fra/til positions,
            // takes its value from the data row, a counter or a constant, and is then sized and
            // aligned or followed by a delimiter. The finished line is padded with spaces to
            // maxLineLength.
            String lines = "";
            // forfra_nr holds the 1-based start position of the field being placed, and tiltil_nr
            // the end position of the last placed field.
            Int32 forfra_nr = 0;
            Int32 tiltil_nr = 0;
            foreach (DataRow line in dtdef.Rows)
            {
                String prt_data = "";
                Boolean b_velg = false;

                //*START sort for å ta stilling til om det er "P"=Person eller "R"=Foretak, og dermed hvilke verdier det skal spyttes inn på?
                if (s_linjetype.StartsWith("L") && line["kunde_lev"].ToString().Contains("P"))
                {
                    // Field rows are chosen by the first letter of the line type: L takes rows
                    // whose kunde_lev contains P, K those containing R, H rows with header J, A
                    // rows with artdet J, and T rows with tekstdet J. Other line types select
                    // nothing and give a line of spaces.
                    b_velg = true;
                }
                else if (s_linjetype.StartsWith("K") && line["kunde_lev"].ToString().Contains("R"))
                {
                    b_velg = true;
                }
                else if (s_linjetype.StartsWith("H") && line["header"].ToString() == "J")
                {
                    b_velg = true;
                }
                else if (s_linjetype.StartsWith("A") && line["artdet"].ToString() == "J")
                {
                    b_velg = true;
                }
                else if (s_linjetype.StartsWith("T") && line["tekstdet"].ToString() == "J")
                {
                    b_velg = true;
                }
            //SLUTT sort for å ta stilling til om det er "P"=Person eller "R"=Organisasjon, og dermed hvilke verdier det skal spyttes inn på?

                if (b_velg)
                {
                    // Spaces fill the gap between the end of the last field and the start of this
                    // one. After a field ending at 10, a field starting at 15 gets four spaces for
                    // positions 11 to 14. Overlapping or backward positions add nothing.
                    if (line["fra"].ToString().Length > 0)
                    {
                        forfra_nr = Convert.ToInt32(line["fra"]);
                        //Legg til blanke for å komme til riktig posisjon
                        if (forfra_nr > tiltil_nr + 1)
                        {
                            lines += " ".PadRight(forfra_nr - tiltil_nr - 1);
                        }
                    }
                    // til sets the end position used for the next gap; a row without til keeps the
                    // previous end.
                    if (line["til"].ToString().Length > 0)
                    {
                        tiltil_nr = Convert.ToInt32(line["til"]);
                    }

                    if (line["isyfelt"].ToString().Length > 0)
                    {
                        // v_linjenr prints the row number that GenerateData passes in.
                        if (line["isyfelt"].ToString() == "v_linjenr")
                        {
                            prt_data = i_linjenr.ToString();
                        }
                        else if (line["isyfelt"].ToString().StartsWith("linjenrpr"))
                        {
                            // linjenrpr numbers lines within groups. For example,
                            // linjenrpr{leaout_id} on rows with leaout_id 17, 17, 18 builds the
                            // keys {17}, {17}, {18} and prints 1, 2, 1. T lines do not advance the
                            // counter and print its current value.
                            if (s_linjetype != "T")
                            {
                                String varlist = "";
                                String s = line["isyfelt"].ToString();
                                // One column name is read per opening brace, and each brace must
                                // be followed by a closing brace.
                                int ant = s.Count(c => c == '{');
                                for (Int32 i = 0; i < ant; i++)
                                {
                                    // Takes the name between the first { and } of the remaining
                                    // text, then drops everything up to that }, so the names are
                                    // read left to right.
                                    String col = s.Substring(s.IndexOf("{") + 1, s.IndexOf("}") - s.IndexOf("{") - 1);
                                    varlist = varlist + "{" + dr[col].ToString() + "}";

                                    s = s.Substring(s.IndexOf("}") + 1);
                                }

                                // A new key restarts the count. d_linjenr is a field shared with
                                // other calls and with the endpost line count in GenerateData.
                                if (varlist != nullstillinjenr)
                                {
                                    d_linjenr = 0;
                                }
                                d_linjenr += 1;
                                nullstillinjenr = varlist;
                            }

                            prt_data = d_linjenr.ToString();
                        }
                        else if (line["isyfelt"].ToString().ToUpper() == "TEXTSEQUENCE_NO")
                        {
                            // TEXTSEQUENCE_NO, matched in any letter case, prints the text
                            // sequence on T lines and 00000000 on all other lines.
                            if (s_linjetype == "T")
                            {
                                prt_data = textLines.ToString();
                            }
                            else
                            {
                                prt_data = "00000000";
                            }
                        }
                        else if (dr.Table.Columns.Contains(line["isyfelt"].ToString()))
                        {
                            // Any other isyfelt is read as a column of the data row; a name the
                            // row does not have gives an empty value.
                            prt_data = dr[line["isyfelt"].ToString()].ToString();
                        }
                    }
                    else if (line["verdi"].ToString().Length > 0)
                    {
                        // Without isyfelt, the constant in verdi is used.
                        prt_data = line["verdi"].ToString();
                    }
                    // A positive lengde gives a fixed-width field; otherwise the value is written
                    // with a delimiter.
                    int length = 0;
                    if (line["lengde"].ToString().Length > 0)
                    {
                        length = Convert.ToInt32(line["lengde"]);
                    }
                    if (length > 0)
                    {
                        // Values longer than the field are cut to its width.
                        if (prt_data.Length > length)
                        {
                            prt_data = prt_data.Substring(0, length);
                        }
                        // justering V pads on the left, which right-aligns the value. H, the
                        // default, or any other value pads on the right.
                        String jstring = line["justering"].ToString().Length > 0 ? line["justering"].ToString() : "H";
                        // Convert.ToChar of a string needs exactly one character, so
                        // justeringskarakter must be empty or a single character; empty means a
                        // space.
                        char jkarak = Convert.ToChar(line["justeringskarakter"].ToString().Length > 0 ? line["justeringskarakter"].ToString() : " ");

                        if (jstring == "V")
                        {
                            prt_data = prt_data.PadLeft(length, jkarak);
                        }
                        else
                        {
                            prt_data = prt_data.PadRight(length, jkarak);
                        }
                    }
                    else
                    {
                        if (line["skilletegn"].ToString().Length > 0)
                        {
                            // A delimiter of two double quotes, or of ##, wraps the trimmed value
                            // in double quotes and adds a space, so " ab " becomes "ab" followed
                            // by a space.
                            if (line["skilletegn"].ToString() == "\"\"")
                            {
                                prt_data = "\"" + prt_data.Trim() + "\" ";
                            }
                            else if (line["skilletegn"].ToString() == "##")
                            {
                                prt_data = "\"" + prt_data.Trim() + "\" ";
                            }
                            else
                            {
                                // Any other delimiter is placed after the trimmed value: with ;
                                // the value ab becomes ab;.
                                prt_data = prt_data.Trim() + line["skilletegn"].ToString();
                            }
                        }
                        else
                        {
                            // Without a delimiter, the trimmed value is followed by one space.
                            prt_data = prt_data.Trim() + " ";
                        }
                    }


                    //Debug kode
                    if ((debugdataset != null) && (dr.Table.Columns.Contains("leaout_id")))
                    {
                        // One debug row is added per emitted field, but only when the data row has
                        // a leaout_id column. Verdi stores the final formatted text and
                        // Verdilengde its length.
                        DataRow tdr = debugdataset.Tables[0].NewRow();
                        tdr["batch_id"] = v_batch_id;
                        tdr["bilagnr"] = dr["leaout_id"];
                        tdr["Linjetype"] = s_linjetype;
                        tdr["Linjenr"] = i_linjenr;
                        tdr["Fra"] = line["fra"];
                        tdr["Til"] = line["til"];
                        tdr["Lengde"] = line["lengde"];
                        tdr["skilletegn"] = line["skilletegn"];
                        tdr["Interntnavn"] = line["internt_navn"];
                        tdr["GARDETOFelt"] = line["isyfelt"];
                        tdr["GARDETOBeskrivelse"] = line["gardeto_beskrivelse"];
                        tdr["Justering"] = line["justering"];
                        tdr["Justeringskarakter"] = line["justeringskarakter"];
                        tdr["Verdi"] = prt_data;
                        tdr["Verdilengde"] = prt_data.Length;

                        debugdataset.Tables[0].Rows.Add(tdr);
                    }

                    lines += prt_data;
                }
            }

            // Lines shorter than maxLineLength are padded with spaces, and longer ones are kept as
            // they are. With maxLineLength above 0, a line where no field is chosen still comes
            // back as spaces.
            if (lines.Length < maxLineLength)
                lines = lines.PadRight(maxLineLength);
            return lines;
        }

        /// <summary>
        /// Metoden som Populerer output_strindene i Faktura-filformatet. 
        /// For hvert nyeste p_linjetype-startpunkt etter StartH, blir det
        /// spurt i sql-setningen i GenereateLine() etter hvilken informasjon 
        /// som skal legges inn i de forskjellige delene av hver linje.
        /// 
        /// Ved å legge inn en ny linjetype i databasespørringene, vil 
        /// ukjente datatyper agrupperes som filens påtenkte format tilsier.
        /// 
        /// sql hentes ut av fakt_data, og output formatteres til å passe de angitte formatene i FaktKildeFil
        /// </summary>
        /// <param name="s_filtype">Den angitte filtypen som skal lages, og derved tilnærmet datamengden av port trafikk i query</param>
        /// <param name="s_linjetype">Den angitte p_linjetypen i databasen som skal skrives ut i filen</param>
        /// <param name="drparent">Den angitte linjetypen som overskriver den som finnes per nå i s_linjetype</param>
        /// <param name="stream">Stream som skriver data til den nye filen</param>
        /// <param name="helplines">Skal den skrive ut helplines i StartH, og/eller kun i H?</param>
        private void GenerateData(string s_filtype, string s_linjetype, DataRow drparent, StreamWriter stream, Boolean helplines)
        {
            // A top-level call first writes the Start lines of this line type through a nested
            // call with helplines true, and the End lines at the end, so the data rows sit between
            // them. The nested calls do not recurse again.
            if (!helplines)
            {//Print helplines
                GenerateData(s_filtype, "Start" + s_linjetype, drparent, stream, true);
            }

            // fakt_data holds the SQL template for the filtype and line type, and fakt_filformat
            // holds the field layout ordered by nr.
            DataTable dtdata = HelpClasses.GetDataTable("select * from fakt_data where filtype = '" + SqlText(s_filtype) + "' and linjetype = '" + SqlText(s_linjetype) + "'");
            DataTable dtdef = HelpClasses.GetDataTable("select * from fakt_filformat where filtype = '" + SqlText(s_filtype) + "' and linjetype = '" + SqlText(s_linjetype) + "' order by nr");
            // When no format rows exist for this exact data line type, the rows stored under
            // linjetype '%' are used as the default layout for the filtype.
            if (dtdef.Rows.Count == 0 && !s_linjetype.StartsWith("Start") && !s_linjetype.StartsWith("End"))
            {
                dtdef = HelpClasses.GetDataTable("select * from fakt_filformat where filtype = '" + SqlText(s_filtype) + "' and linjetype = '%' order by nr");
            }
            // This is set once per GenerateFile call, from the largest end position of this
            // filtype's layout.
            if (maxLineLength < 1)
            {
                maxLineLength = HelpClasses.GetDBInt(String.Format("select max(til) from fakt_filformat where filtype = '{0}'", SqlText(s_filtype)));
            }

            // Start and End line types write each layout row's verdi as a fixed line, with
            // yyyymmdd replaced by today's date in yyyyMMdd form. The fakt_data SQL is not run,
            // and nothing goes to leaexport.
            if (s_linjetype.StartsWith("Start") || s_linjetype.StartsWith("End"))
            {


                foreach (DataRow dr in dtdef.Rows)
                {
                    String p_data = dr["verdi"].ToString();

                    if (p_data.Contains("yyyymmdd"))
                    {
                        p_data = p_data.Replace("yyyymmdd", DateTime.Now.ToString("yyyyMMdd"));
                    }


                    stream.WriteLine(p_data);
                }
            }
            else if (dtdata.Rows.Count > 0 && dtdef.Rows.Count > 0)
            {
                // Only the SQL of the first fakt_data row is used.
                String sql = dtdata.Rows[0]["sql"].ToString();

                #region Replace all variables in sql 
                // v_batch_id and v_batch_source are replaced as plain text, so the template must
                // put its own quotes around v_batch_source.
                sql = sql.Replace("v_batch_id", v_batch_id.ToString());
                sql = sql.Replace("v_batch_source", SqlText(v_batch_source));

                // Parent placeholders are written as {column} in lower case. With parent column
                // LEAOUT_ID holding 17, {leaout_id} becomes 17; an empty value becomes the word
                // Null.
                if (drparent != null)
                {
                    foreach (DataColumn dc in drparent.Table.Columns)
                    {
                        if (sql.Contains("{" + dc.ColumnName.ToLower() + "}"))
                        {
                            sql = sql.Replace("{" + dc.ColumnName.ToLower() + "}", drparent[dc.ColumnName].ToString().Length > 0 ? SqlText(drparent[dc.ColumnName].ToString()) : "Null");
                        }
                    }
                }
                #endregion

                DataTable dt = HelpClasses.GetDataTable(sql);
                #region Procede with the object for printing (not very well named)
                if (dt.Rows.Count > 0)
                {
                    // i_linjenr counts result rows from 1, while cur_line and i_progress drive
                    // progress reporting for H rows.
                    int i_linjenr = 1;
                    int tot_lines = dt.Rows.Count;
                    int cur_line = 0;
                    int i_progress = 1;
                    // The group key and the line counter start fresh for each non-empty result
                    // set, including the nested ones for A line types.
                    nullstillinjenr = "";
                    d_linjenr = 0;
                    String lines="";

                    //Her printes samme leie data ut
                    foreach (DataRow dr in dt.Rows)
                    {
                        lines = "";
                        // textLines starts at 1 for each row. The T line written below reads it
                        // before it is raised, so that line carries 1.
                        textLines = 1;
                        //Advarsel: Fordi denne raden brukes rot og rav i 38 types oppgaver vedr fakturering skal implementasjon være generell, hente ut korrekt
                        //verdi der SQL spesifiserer den, og hente ut tilsvarende linjetype for alle andre deler av spørringen den gjengis ifra 
                        if (dt.Columns.Contains("startpost"))
                        {
                            // A startpost column is used as the whole line instead of the field
                            // layout.
                            lines = dr["startpost"].ToString();
                        }
                        else
                        {
                            lines = GenerateLine(dtdef, s_linjetype, dr, i_linjenr);
                        }
                        // Empty lines are skipped: they are neither written nor stored.
                        if (lines.Length > 0)
                        {
                            stream.WriteLine(lines);
                            // The stored copy has single quotes replaced by spaces, while the file
                            // keeps them.
                            HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data, filtype, linjetype) values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + lines.Replace("'", " ") + "', '" + SqlText(s_filtype) + "', '" + SqlText(s_linjetype) + "')");

                            //start med Tekst info
                            if (s_linjetype == "A")
                            {
                                // Each A row is followed by its T line, built from the same row
                                // with the T field selection and the same row number.
                                String line = GenerateLine(dtdef, "T", dr, i_linjenr);
                                if (line.Length > 0)
                                {
                                    stream.WriteLine(line);
                                    textLines++;
                                    HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data, filtype, linjetype) values (leaexport__leaexport_id.nextval, " + v_batch_id.ToString() + " , '" + SqlText(v_batch_source) + "', '" + line.Replace("'", " ") + "', '" + SqlText(s_filtype) + "', 'T')");
                                }
                                d_detaillines++;
                            }

                            if (s_linjetype == "H")
                            {
                                // For each H row, every line type starting with A in this
                                // filtype's layout is generated in name order. The H row is passed
                                // as parent, so the A templates can use its columns.
                                DataTable dtd = HelpClasses.GetDataTable("select distinct linjetype from fakt_filformat where filtype = '" + SqlText(s_filtype) + "' and linjetype like 'A%' order by linjetype");
                                foreach (DataRow drart in dtd.Rows)
                                {
                                    String s_artlinjetype = drart[0].ToString();

                                    GenerateData(s_filtype, s_artlinjetype, dr, stream, false);
                                }

                                if (bgw_rep_progress != null)
                                {
                                    // Progress is sent as 100 plus a step that rises by at most
                                    // one per H row. With 200 rows, cur_line 3 gives 1.5, which
                                    // exceeds 1, so 102 is sent.
                                    float f = ((float)cur_line / (float)tot_lines) * 100;
                                    if (f > i_progress)
                                    {
                                        i_progress++;
                                        bgw_rep_progress.ReportProgress(i_progress + 100);
                                    }
                                    cur_line++;
                                }

                            }
                        }
                        // The row number advances for every result row, including rows whose line
                        // was empty.
                        i_linjenr++;

                        // The endpost text is taken from the first row and written once, after the
                        // last row of the result, using the current d_linjenr.
                        if (dt.Rows.Count > 0 && dt.Columns.Contains("endpost") && dr == dt.Rows[dt.Rows.Count - 1])
                        {
                            // After the last row, the endpost text is taken from the first row and
                            // written once, to the file only.
                            DataRow mdr = dt.Rows[0];

                            lines = mdr["endpost"].ToString();

                            // {nooflines,W,P} is replaced by d_linjenr padded to width W with
                            // character P, plus any offset given after the word offset. With
                            // d_linjenr 42, X{nooflines,6,0} becomes X000042 when the width text
                            // converts to 6.
                            if (lines.Contains("{nooflines,"))
                            {
                                String s = lines.Substring(lines.IndexOf("{") + 11);
                                int offset = 0;
                                if (lines.Contains("offset"))
                                {
                                    // The offset is the text after the word offset, with closing
                                    // braces removed.
                                    String os = lines.Substring(lines.IndexOf("offset") + 6).Replace("}", "");
                                    offset = cFunctions.ObjectIdToInt(os);
                                }

                                String len = "";
                                if (s.Contains(","))
                                {
                                    // The width is the text before the first comma after
                                    // nooflines, and the pad character is the single character
                                    // after that comma. A width of 0 or less prints the count
                                    // unpadded.
                                    Int32 i_len = cFunctions.ObjectIdToInt(s.Substring(0, s.IndexOf(",")));
                                    if (i_len > 0)
                                    {
                                        Char cpad = Convert.ToChar(s.Substring(s.IndexOf(",") + 1, 1));
                                        len = (d_linjenr + offset).ToString().PadLeft(i_len, cpad);
                                    }
                                    else
                                    {
                                        len = (d_linjenr + offset).ToString();
                                    }
                                }
                                // The first {...} in the endpost is replaced. Without a comma
                                // after nooflines, len stays empty and the placeholder is simply
                                // removed.
                                lines = lines.Replace(lines.Substring(lines.IndexOf("{"), lines.IndexOf("}") - lines.IndexOf("{") + 1), len);
                            }

                            stream.WriteLine(lines);

                        }
                    }
                }
                #endregion
            }
            // The End lines follow, mirroring the Start lines written at the beginning.
            if (!helplines)
            {//Print End helplines

                GenerateData(s_filtype, "End" + s_linjetype, drparent, stream, true);
            }
        }

        /// <summary>
        /// Metoden som Populerer output_strindene i Faktura-filformat. 
        /// For hvert nyeste p_linjetype-startpunkt etter StartH, blir det
        /// spurt i sql-setningen etter hvilken informasjon som skal 
        /// legges inn i de forskjellige delene av hver linje.
        ///
        /// Ved å legge inn en ny linjetype i databasespørringene, vil 
        /// ukjente datatyper agrupperes som filens påtenkte format tilsier.
        ///
        /// sql plukkes ut av fakt_data, og output formatteres til å passe 
        /// de angitte formatene i FaktKildeFil
        /// </summary>
        /// <param name="s_filtype">Filtypen(e) som skal lages, separert med ';'</param>
        /// <param name="v_batch_id_in">Kjøringens indentifikasjonsnummer</param>
        /// <param name="v_batch_source_in">Kilden til kjøringen</param>
        /// <param name="s_filename">Filen som skal skrives</param>
        public void GenerateFile(string s_filtype, int v_batch_id_in, string v_batch_source_in, string s_filename)
        {
            // Batch identity and line width are set on the instance before any generation starts,
            // because GenerateData reads them from fields.
            v_batch_id = v_batch_id_in;
            v_batch_source = v_batch_source_in;
            maxLineLength = 0;

            if (bgw_rep_progress != null)
            {
                // 1000 signals that file generation has started.
                bgw_rep_progress.ReportProgress(1000);
            }

            // The writer below opens the file in append mode, so an old file has to be removed
            // first or the new lines would be added after it.
            if (File.Exists(s_filename))
            {//Must be deleted before a new file can be made
                File.Delete(s_filename);
            }

            //Delete all existing records from this session 
            HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id.ToString() + " and batch_source = '" + SqlText(v_batch_source) + "'");

            //create the stream to write to stream
            StreamWriter stream = new StreamWriter(s_filename, true, Encoding.Default);

            //Overfører til funksjonene i for beneyttelse i andre kolonner
            foreach (String s in s_filtype.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                //Serial-linjeutskrivning er implementert ved funksjonskall til andre kjøringer av denne rutinen med respektive parametere, når det ønskes to linjetyper som skal skrives ut samtidig (en før en ved en av X antall iterasjoner)
                if (s.Contains("_"))
                {
                    // A filtype written as name_letters, such as X_HA, runs GenerateData for each
                    // letter as a top-level line type with no parent: H first, then A. A plain
                    // name runs the H line type.
                    Int32 i = s.IndexOf("_");
                    String a = s.Substring(0, i);
                    String b = s.Substring(i + 1);
                    for (Int32 j = 0; j < b.Length; j++)
                    {
                        GenerateData(a, b.Substring(j, 1), null, stream, false);
                    }
                }
                else
                {
                    GenerateData(s, "H", null, stream, false);
                }
            }
            //close the outstream for writing
            stream.Close();

            // A run that wrote nothing leaves an empty file, which is removed.
            if (File.Exists(s_filename))
            {//Delete empty files
                long length = new FileInfo(s_filename).Length;
                if (length == 0)
                {
                    File.Delete(s_filename);
                }
            }

            //Debug-data
            if (debugdataset != null)
            {
                if (bgw_rep_progress != null)
                {
                    bgw_rep_progress.ReportProgress(2000);
                }
                // The collected debug rows go to the faktfildebug table after the file is closed.
                HelpClasses.InsertIntoTable(debugdataset, "faktfildebug");
            }
        }


        /// <summary>
        /// Keeps the progress reporter and, when the WriteDebugFaktFil parameter is true, prepares
        /// the debug DataSet using the faktfildebug table layout.
        /// </summary>
        public GenererFiler(BackgroundWorker bgw)
        {
            bgw_rep_progress = bgw;
            cStartData.GetJTParameter("InvoiceFileLocation");//Unused
            if (cStartData.GetJTParameterBool("WriteDebugFaktFil"))
            {
                debugdataset = new DataSet();
                DataTable dt = HelpClasses.CreateDataTable("faktfildebug");
                debugdataset.Tables.Add(dt);
            }
        }
    }
}
