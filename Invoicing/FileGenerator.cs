/*
 * Produces invoice export files for one batch from layout and SQL definitions held in the
 * database, and copies layout-built lines into the leaexport table when the provider is not SQL
 * Server. GenerateFile stores the batch id and source and clears the target file and earlier
 * export rows. For each requested file type and line type it then calls GenerateData, which frames
 * the block with Start and End lines and hands the rest to AddContentToFile. AddContentToFile runs
 * the SQL stored in fakt_data with batch and parent-row placeholders filled in, and AddLineToFile
 * turns each result row into a line through GenerateLine, which places fields by the
 * fakt_filformat columns. Header (H) rows recurse into their A line types with the header row as
 * parent, and the line counters, line width and optional debug dataset are fields these calls
 * share within one run. create_isy, create_c15 and create_lg4 instead build fixed records from
 * hard-coded queries and insert them into leaexport directly.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Data;
using FDVLib;
using System.IO;
using System.Globalization;

namespace Invoicing
{
    /// <summary>
    /// Calls on one instance share the batch fields, line counters and line width below, so one
    /// GenerateFile run must finish before the next starts on the same instance.
    /// </summary>
    public class FileGenerator
    {
        /// <summary>
        /// Break key of the last line counted by a "linjenrpr" field, built as "{value}" for each
        /// listed column. When a new row's key differs, d_linjenr restarts. AddContentToFile clears
        /// it to an empty string before each query result.
        /// </summary>
        private string nullstillinjenr = "";
        /// <summary>
        /// Receives progress codes: 1000 when GenerateFile starts, 2000 before debug rows are
        /// stored, and numberOfReport + 100 from AddLineToFile. It may be null, in which case every
        /// progress call is skipped.
        /// </summary>
        private BackgroundWorker bgw_rep_progress;
        /// <summary>
        /// Created in the constructor only when WriteDebugFaktFil is set. While it is non-null,
        /// GenerateLine adds one row per emitted field to Tables[0], and GenerateFile saves them to
        /// faktfildebug at the end of the run.
        /// </summary>
        private DataSet debugdataset;
        /// <summary>
        /// Set by GenerateFile from its arguments. GenerateData, AddContentToFile, AddLineToFile
        /// and GenerateLine read it for SQL placeholders, leaexport rows and debug rows.
        /// </summary>
        int v_batch_id;
        string v_batch_source;
        /// <summary>
        /// Counter for "linjenrpr" fields. It is incremented for each non-T line and reset to 0
        /// when the break key changes. AddLineToFile also reads it to fill the {nooflines,...}
        /// token in endpost text.
        /// </summary>
        int d_linjenr;
        int d_detaillines;
        /// <summary>
        /// Text sequence value for TEXTSEQUENCE_NO fields on T lines. AddLineToFile resets it to 1
        /// for every row, so the T line written after an A line carries 1.
        /// </summary>
        int textLines;
        /// <summary>
        /// Width that non-empty layout lines are right-padded to. GenerateFile sets it to 0, and
        /// the first GenerateData call loads max(til) for that file type. The value is kept for the
        /// rest of the run, including later file types in the same s_filtype list.
        /// </summary>
        int maxLineLength;
        
        /// <summary>
        /// Sums the isyDBC.isyNvl expression over det_amount_correction and det_amount for the
        /// lealogdet rows of one leaout_id whose incl_article equals the given article. v_leaout_id
        /// is placed into the SQL unquoted, so it must be numeric text; the article goes through
        /// SqlText.
        /// </summary>
        private double GetIncludeAmount(string v_leaout_id, string v_article)
        {
            double d = HelpClasses.GetDBDouble("select sum(" + isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") +
                                               ") from lealogdet where leaout_id = " + v_leaout_id + " and incl_article = '" + SqlText(v_article) + "'");
            return d;
        }

        /// <summary>
        /// Reads the description of the lealogdet row with this article for the leaout_id.
        /// create_isy writes it, cut or space-filled to 50 characters, into the LT record.
        /// </summary>
        private string GetDescription(string v_leaout_id, string v_article)
        {
            return HelpClasses.GetDBText("select description from lealogdet where leaout_id = " + v_leaout_id + " and article = '" + SqlText(v_article) + "'").ToString();
        }

        /// <summary>
        /// Finds the rep_ident of the ecorep linked to the lease of this leaout_id through
        /// leaserep, limited to ecorep_type 'Saksbehandler'. create_lg4 writes the result into two
        /// 8-character fields.
        /// </summary>
        private string GetSaksbehandler(string v_leaout_id)
        {
            return HelpClasses.GetDBText("select ecorep.rep_ident from lealog, leaserep, ecorep where lealog.leaout_id = " + v_leaout_id + 
                                          " and lealog.lealease_id = leaserep.lealease_id and ecorep.ecorep_id  = leaserep.ecorep_id and ecorep.ecorep_type = 'Saksbehandler'").ToString();
        }
        /// <summary>
        /// Returns one row per lealogdet row of the leaout_id: lease_ident in column 0, a
        /// description in column 1, then the lealog invoice period. The CASE tests proland_code,
        /// then probld_code, then pro_code, and takes the description from the table of the first
        /// one that is set. If none is set, the description is null.
        /// </summary>
        private DataTable GetEbaData(string v_leaout_id)
        {
            DataTable dt = HelpClasses.GetDataTable("select lealease.lease_ident, " +
                                    "case " +
                                    "when lealogdet.proland_code is not null then (select " + isyDBC.isyNvl("address_1", "description") + 
                                                                                " from proland where proland_code=lealogdet.proland_code) " +
                                    "when lealogdet.probld_code is not null then (select " + isyDBC.isyNvl("address_1", "name") +  
                                                                               " from probld where probld_code=lealogdet.probld_code) " +
                                    "when lealogdet.pro_code is not null then (select " + isyDBC.isyNvl("address_1", "name") +  
                                                                              " from pro where pro_code=lealogdet.pro_code) " +
                                    "end description, lealog.inv_period_from, lealog.inv_period_to " +
                                    "from lealogdet, lealog, lealease " +
                                    "where lealogdet.leaout_id = lealog.leaout_id and lealog.lealease_id  = lealease.lealease_id and lealog.leaout_id    = " + v_leaout_id);

            return dt;
        }

        /// <summary>
        /// Right-aligns a value in a field of i_length. A null or empty value is first replaced by
        /// one pad character, so ("", 4, '0') gives "0000". Longer values are kept whole, so
        /// ("12345", 4, '0') stays "12345" and widens the record.
        /// </summary>
        private string FormattedLineElementPadLeft(string s_invalue, int i_length, char s_padchar)
        {
            string inputstring = s_invalue;
            if ((inputstring == null) || (inputstring.Length == 0))
                inputstring = s_padchar.ToString();
            return inputstring.PadLeft(i_length, s_padchar);       
        }
        /// <summary>
        /// Follows the same rules as FormattedLineElementPadLeft but left-aligns: ("NO", 3, ' ')
        /// gives "NO ". Longer values are not cut.
        /// </summary>
        private string FormattedLineElementPadRight(string s_invalue, int i_length, char s_padchar)
        {
            string inputstring = s_invalue;
            if ((inputstring == null) || (inputstring.Length == 0))
                inputstring = s_padchar.ToString();
            return inputstring.PadRight(i_length, s_padchar);            
        }
        /// <summary>
        /// Returns i_length spaces. For i_length of 0 or less it still returns one space, because
        /// PadLeft never shortens " ".
        /// </summary>
        private string AddBlank(int i_length)
        {
            return " ".PadLeft(i_length);
        }
        /// <summary>
        /// Escapes text for a single-quoted SQL literal by doubling quotes, so it's becomes it''s.
        /// Null becomes an empty string, so callers can concatenate without checks.
        /// </summary>
        private string SqlText(string s_invalue)
        {
            if (s_invalue == null)
                return "";
            return s_invalue.Replace("'", "''");
        }
        
        /// <summary>
        /// Rebuilds the leaexport rows of one batch as an ST header, an FL record and an LT text
        /// record per grouped query row, and an SL trailer. The parameters hide the fields of the
        /// same name, so only the passed values are used.
        /// </summary>
        private void create_isy(int v_batch_id, string v_batch_source)
        {
            string v_fil_data;
            string gL_AddStartRecords = "ST";
            string gL_AddGroupRecords = "GS";
            string gL_AddArticleRecords = "FL";
            string gL_AddArticleContractnumber = "400";
            string gL_AddArticleDuesdateNextPeriod = "000000100";
            string gL_AddArticleContractidentAmount = "000000000";

            string v_rep_ident_og = "dummy";
            string v_article_og = "dummy";
            string gL_AddTextLine = "LT";
            int i_tetxline = 1;
            string gL_AddEndOfFileRecords = "SL";
            int v_test;

            v_test = 2;
            // Groups base lines (incl_article is null) by leaout_id and article, together with the
            // customer's name and address. The unnamed sum is column 7, which is read by index
            // below. The left join keeps rows without a repaddress, leaving their address columns
            // empty. Ordering by rep_ident, then article, lets the contract counter compare each
            // row with the one before it.
            string view_fil_data = "select lealog.leaout_id, lealogdet.article, ecorep.rep_ident, ecorep.name, repaddress.address_1, repaddress.address_2, "+
                                   "repaddress.prozip_code, sum(" + isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") + ") "+
                                   "from lealog "+
                                   "inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id "+
                                   "inner join ecorep on lealog.ecorep_id = ecorep.ecorep_id "+
                                   "left outer join repaddress on lealog.repaddress_id = repaddress.repaddress_id "+
                                   "where lealogdet.incl_article is null " +
                                   "and lealog.batch_id = " + v_batch_id + " "+ 
                                   "group by lealog.leaout_id, lealogdet.article, ecorep.rep_ident, ecorep.name, repaddress.address_1, repaddress.address_2, repaddress.prozip_code "+
                                   "order by ecorep.rep_ident, lealogdet.article, lealog.leaout_id";

            // Earlier export rows of this batch and source are removed first, so a rerun replaces
            // the rows instead of adding to them.
            HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id + " and batch_source = '" + SqlText(v_batch_source) + "'");

            v_fil_data = gL_AddStartRecords + System.DateTime.Now.ToString("yyyyMMdd") + " ISY Eiendom Leie"; // filheader
            HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, " 
                                   + v_batch_id + ", '" + SqlText(v_batch_source) + "', '" + SqlText(v_fil_data) + "')");

            DataTable view_fil_dataArray = HelpClasses.GetDataTable(view_fil_data);
            global::System.Int32 v_No_of_contract = 0;
            double v_amount = 0;
            foreach (DataRow view_fil_dataRecord in view_fil_dataArray.Rows)
            {
                // Rows whose incl_article is set are excluded from the grouped query. Their
                // amounts are fetched here, per leaout_id and article, and added to the base sum.
                double tmp = GetIncludeAmount(view_fil_dataRecord["leaout_id"].ToString(), view_fil_dataRecord["article"].ToString());
                // v_amount is this row's base sum plus the amounts of its included articles.
                v_amount = (view_fil_dataRecord.IsNull(7) ? 0 : Convert.ToDouble(view_fil_dataRecord[7])) + tmp;

                string description = GetDescription(view_fil_dataRecord["leaout_id"].ToString(), view_fil_dataRecord["article"].ToString());

                    v_test = v_test + 1;

                    // Sets the two-digit contract number. It restarts at 1 for a new rep_ident;
                    // for the same rep_ident it counts up while the article repeats, and restarts
                    // at 1 when the article changes. Example for rows (R1,A), (R1,A), (R1,B),
                    // (R2,B): 1, 2, 1, 1. The text line number is 1 in every branch.
                    if (view_fil_dataRecord["rep_ident"].ToString() != v_rep_ident_og)
                    {   // ny LP1+LT1 og førstegangskontrakt 
                        v_No_of_contract = 1;
                        i_tetxline = 1;
                    }
                    else if (view_fil_dataRecord["rep_ident"].ToString() == v_rep_ident_og && view_fil_dataRecord["article"].ToString() == v_article_og)
                    {   // ny kontrakt
                        v_No_of_contract += 1;
                        i_tetxline = 1;
                    }
                    else
                    {   // fortsettelseslinjer
                        v_No_of_contract = 1;
                        i_tetxline = 1;
                    }//End if

                    v_rep_ident_og = view_fil_dataRecord["rep_ident"].ToString(); // lagre verdiene av kundenr og ansvar til neste kontrakt
                    v_article_og = view_fil_dataRecord["article"].ToString();
                    string amount_tmp;
                    // Writes the amount in hundredths as ten zero-padded digits followed by a
                    // sign. For example, 1234.5 gives "0000123450+" and -7.5 gives "0000000750-".
                    // Zero counts as positive. Eleven or more digits are not cut, so they widen
                    // the record.
                    if (v_amount >= 0)
                    {
                        amount_tmp = String.Format("{0}+", ((long)Math.Round(v_amount * 100)).ToString(CultureInfo.InvariantCulture).PadLeft(10, '0'));
                    }
                    else
                    {
                        amount_tmp = String.Format("{0}-", ((long)Math.Round(System.Math.Abs(v_amount * 100))).ToString(CultureInfo.InvariantCulture).PadLeft(10, '0'));
                    }//End if

                    // FL record field order: customer number (11, zero-filled); name, address_1
                    // and address_2 (30 each, right-aligned); zip (4); "GS"; "400"; article (4);
                    // contract number (2); nine zeros; "000000100"; then the signed amount.
                    v_fil_data = gL_AddArticleRecords;
                    // Empty customer and address values are written at the full width. PadLeft
                    // never shortens a value, so longer values widen the record.
                    v_fil_data += view_fil_dataRecord["rep_ident"].ToString().Length == 0 ? "".PadLeft(11, '0')
                            : view_fil_dataRecord["rep_ident"].ToString().PadLeft(11, '0');
                    v_fil_data += view_fil_dataRecord["name"].ToString().Length == 0 ? "".PadLeft(30, ' ')
                            : (view_fil_dataRecord["name"].ToString().PadLeft(30, ' '));
                    v_fil_data += view_fil_dataRecord["address_1"].ToString().Length == 0 ? "".PadLeft(30, ' ')
                            : (view_fil_dataRecord["address_1"].ToString().PadLeft(30, ' '));
                    v_fil_data += view_fil_dataRecord["address_2"].ToString().Length == 0 ? "".PadLeft(30, ' ')
                            : (view_fil_dataRecord["address_2"].ToString().PadLeft(30, ' '));
                    v_fil_data += view_fil_dataRecord["prozip_code"].ToString().Length == 0 ? "".PadLeft(4, ' ')
                            : (view_fil_dataRecord["prozip_code"].ToString().PadLeft(4, ' '));
                    v_fil_data += gL_AddGroupRecords;
                    v_fil_data += gL_AddArticleContractnumber;
                    v_fil_data += view_fil_dataRecord["article"].ToString().Length == 0 ? " "
                            : (view_fil_dataRecord["article"].ToString().PadLeft(4, ' '));
                    v_fil_data += v_No_of_contract.ToString().Length == 0 ? "0"
                            : (v_No_of_contract.ToString().PadLeft(2, '0'));
                    v_fil_data += gL_AddArticleContractidentAmount;
                    v_fil_data += gL_AddArticleDuesdateNextPeriod;
                    v_fil_data += amount_tmp;
                    HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, "
                                           + v_batch_id + " , '" + SqlText(v_batch_source) + "', '" + SqlText(v_fil_data) + "')");
                    // The LT record repeats the customer number, "400", article and contract
                    // number of the FL record just written, then adds the two-digit text line
                    // number and the description.
                    v_fil_data = gL_AddTextLine;
                    v_fil_data += view_fil_dataRecord["rep_ident"].ToString().Length == 0 ? "0"
                            : view_fil_dataRecord["rep_ident"].ToString().PadLeft(11, '0');
                    v_fil_data += gL_AddArticleContractnumber;
                    v_fil_data += view_fil_dataRecord["article"].ToString().Length == 0 ? " "
                            : (view_fil_dataRecord["article"].ToString().PadLeft(4, ' '));
                    v_fil_data += v_No_of_contract.ToString().Length == 0 ? "0"
                            : (v_No_of_contract.ToString().PadLeft(2, '0'));
                    v_fil_data += i_tetxline.ToString().Length == 0 ? "0" : i_tetxline.ToString().PadLeft(2, '0');
                    // PadRight followed by Substring makes the description exactly 50 characters:
                    // shorter text is space-filled and longer text is cut.
                    v_fil_data += description.PadRight(50).Substring(0, 50);  // initielt en kommentarlinje basert på includebeløpet
                    HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, "
                                           + v_batch_id + " , '" + SqlText(v_batch_source) + "', '" + SqlText(v_fil_data) + "')");
            }//End foreach 

            // The trailer is "SL" right-aligned to 8 characters with zeros, which gives
            // "000000SL".
            v_fil_data = gL_AddEndOfFileRecords.PadLeft(8, '0');
            HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, "
                                   + v_batch_id + " , '" + SqlText(v_batch_source) + "', '" + SqlText(v_fil_data) + "')");

        }
        /// <summary>
        /// Exports one fixed-width customer record per ecorep and repaddress pair, for each ecorep
        /// that has a status_flag set on itself or on any of its addresses. Those flags are cleared
        /// afterwards. Because the selection depends on the flags, a later run picks up only
        /// customers flagged again since then.
        /// </summary>
        private void create_c15(int v_batch_id, string v_batch_source)
        {
            string v_fil_data;
            string gL_addCustomer = "1";             
            string gL_addCompany = "R";
            string gL_addCompanyProtection = " ";
            string gL_addFiller1 = "NO";
            string gL_addFiller2 = "BG";               // bankgiro
            string gL_addFiller3 = "N";
            string gL_addFiller4 = "1";
            string gL_addFiller5 = "NO";
            // The UNION subquery collects ecorep_id values flagged in either table. The join then
            // returns every repaddress row of those customers, not only the flagged address. The
            // status_flag column is the isyDBC.isyNvl expression over the ecorep and repaddress
            // flags.
            string view_fil_data = "select " + isyDBC.isyNvl("ecorep.status_flag", "repaddress.status_flag") + " as status_flag, "+
                                   "ecorep.rep_ident, " + 
                                   isyDBC.isyNvl("ecorep.name", "ecorep.last_name||', '||ecorep.first_name") + " as name, "+ 
                                   "ecorep.ecocompany_code, " + isyDBC.isyNvl(isyDBC.isyNvl("ecorep.pers_ident",
                                   "ecorep.org_ident"), "' '") + " as org_ident, "+
                                   "repaddress.address_1, repaddress.address_2, repaddress.address_3, repaddress.address_4, repaddress.prozip_code "+
                                   "from ecorep, repaddress "+
                                   "where ecorep.ecorep_id = repaddress.ecorep_id and ecorep.ecorep_id in "+
                                   "( "+
                                   "select ecorep_id from ecorep where status_flag is not null "+
                                   "union "+
                                   "select ecorep_id from repaddress where status_flag is not null "+
                                   ")";

            HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id + " and batch_source = '" + SqlText(v_batch_source) + "'");

            foreach (DataRow view_fil_dataRecord in HelpClasses.GetDataTable(view_fil_data).Rows)
            {
                // Each of the four address lines becomes exactly 40 characters: longer lines are
                // cut, and shorter ones are right-aligned with leading spaces. Together they form
                // the 160-character address block written further down.
                string tmpAddress = view_fil_dataRecord["address_1"].ToString().Length > 40 ? view_fil_dataRecord["address_1"].ToString().Substring(0, 40) : view_fil_dataRecord["address_1"].ToString().PadLeft(40, ' ');
                tmpAddress = string.Concat(tmpAddress, view_fil_dataRecord["address_2"].ToString().Length > 40 ? view_fil_dataRecord["address_2"].ToString().Substring(0, 40) : view_fil_dataRecord["address_2"].ToString().PadLeft(40, ' '));
                tmpAddress = string.Concat(tmpAddress, view_fil_dataRecord["address_3"].ToString().Length > 40 ? view_fil_dataRecord["address_3"].ToString().Substring(0, 40) : view_fil_dataRecord["address_3"].ToString().PadLeft(40, ' '));
                tmpAddress = string.Concat(tmpAddress, view_fil_dataRecord["address_4"].ToString().Length > 40 ? view_fil_dataRecord["address_4"].ToString().Substring(0, 40) : view_fil_dataRecord["address_4"].ToString().PadLeft(40, ' '));
                // First 10 characters of the name, kept for the 10-character short-name field.
                string shortname = view_fil_dataRecord["name"].ToString().Length > 10 ? view_fil_dataRecord["name"].ToString().Substring(0, 10) : view_fil_dataRecord["name"].ToString();

                // Fields are appended in a fixed order, with blank gaps from AddBlank.
                // FormattedLineElementPadRight pads each field to its width but does not cut it,
                // so a name over 50 characters or an org_ident over 25 moves every later field.
                v_fil_data = FormattedLineElementPadRight(gL_addCustomer, 1, ' ');
                v_fil_data += FormattedLineElementPadRight(view_fil_dataRecord["status_flag"].ToString(), 1, ' ');
                v_fil_data += AddBlank(2);
                v_fil_data += FormattedLineElementPadLeft(view_fil_dataRecord["rep_ident"].ToString(), 9, '0');
                v_fil_data += AddBlank(9);
                v_fil_data += FormattedLineElementPadRight(view_fil_dataRecord["name"].ToString(), 50, ' ');
                v_fil_data += FormattedLineElementPadRight(gL_addCompany, 1, ' ');
                v_fil_data += AddBlank(55);
                v_fil_data += FormattedLineElementPadRight(view_fil_dataRecord["ecocompany_code"].ToString(), 2, ' ');
                v_fil_data += AddBlank(1);
                v_fil_data += FormattedLineElementPadRight(view_fil_dataRecord["org_ident"].ToString(), 25, ' ');
                v_fil_data += FormattedLineElementPadRight(gL_addCompanyProtection, 1, ' ');
                v_fil_data += AddBlank(104);
                v_fil_data += FormattedLineElementPadRight(gL_addFiller1, 2, ' ');
                v_fil_data += AddBlank(92);
                v_fil_data += FormattedLineElementPadRight(gL_addFiller2, 2, ' ');
                v_fil_data += AddBlank(14);
                v_fil_data += FormattedLineElementPadRight(shortname, 10, ' ');
                v_fil_data += FormattedLineElementPadRight(gL_addFiller3, 1, ' ');
                v_fil_data += AddBlank(42);
                v_fil_data += FormattedLineElementPadRight(tmpAddress, 160, ' ');
                v_fil_data += FormattedLineElementPadRight(gL_addFiller4, 1, ' ');
                v_fil_data += AddBlank(261);
                v_fil_data += FormattedLineElementPadRight(gL_addFiller5, 3, ' ');
                v_fil_data += AddBlank(630);
                v_fil_data += FormattedLineElementPadRight(view_fil_dataRecord["prozip_code"].ToString(), 15, ' '); // Postnummer
                v_fil_data += AddBlank(114);

                HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, "
                                       + v_batch_id + " , '" + SqlText(v_batch_source) + "', '" + SqlText(v_fil_data) + "')");
            }

            //update the status_flag after the file has been created
            HelpClasses.RunUpdateCommand("update ecorep set status_flag = null where status_flag is not null ");
            // Both tables are cleared, which matches the two sources of the selection above.
            HelpClasses.RunUpdateCommand("update repaddress set STATUS_FLAG = null where status_flag is not null ");

        }
        /// <summary>
        /// Writes one fixed-layout document line for each leaout_id in the batch, followed by its
        /// detail lines, into leaexport.
        /// </summary>
        private void create_lg4(int v_batch_id, string v_batch_source)
        {
            string v_fil_data;
            int i_sequence2 = 0;
            string gL_addDocument = "1";
            string gL_addBatch = "1";
            string gL_addKreditnota = "--";        //Kreditnota med verdi 900
            string gL_addLCY = "NOK";
            string gL_setSystemBG = "BG";
            string gL_addSubstCode = "N";     //Undertrykk automatisk fordeling 
            string gL_addControlCode = "42";
            int tetx_line = 0;
            int det_line = 0;

            /* join with ecorep */
            string view_fil_data = "select distinct(lealog.leaout_id) leaout_id, ecorep.rep_ident rep_ident, lealog.batch_ident batch_ident, " +
                                   isyDBC.isyDateToString("lealog.date_run") + " date_run, min(lealogdet.credit_ecoorg_code) credit_ecoorg_code, " +
                                   "lealog.your_ref your_ref " +
                                   "from lealog, lealogdet, ecorep " +
                                   "where lealog.leaout_id      = lealogdet.leaout_id " +
                                   "and ecorep.ecorep_id = lealog.ecorep_id " +
                                   "and lealog.batch_id  = v_batch_id " +
                                   "group by lealog.leaout_id, ecorep.rep_ident, lealog.batch_ident, lealog.date_run, lealog.your_ref " +
                                   "order by lealog.leaout_id";
            // Detail query for one leaout_id. It sums the amount expression over lealogdet rows
            // that share the same 35-character description, article, batch, account codes,
            // project, kostnadssted and 60-character note, so identical detail lines merge into
            // one output line. v_leaout_id is a literal placeholder that is replaced for each
            // header row below.
            string det_data = "select sum(" + isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") + ") det_amount, " +
                              "substr(lealogdet.description,1,35), " +
                              "lealogdet.article, lealog.batch_ident, " +
                              "lealogdet.credit_ecoorg_code, lealogdet.credit_ecoserv_code, lealogdet.ecocost_code, lealogdet.prosj_ref, " +
                              "lealogdet.kostnadssted, " +
                              "substr(lealogdet.note,1,60) " +
                              "from lealog, lealogdet " +
                              "where lealog.leaout_id = lealogdet.leaout_id " +
                              "and lealog.leaout_id = v_leaout_id " +       // fra yttre SELECT
                              "group by substr(lealogdet.description,1,35), lealogdet.article, lealog.batch_ident, " +
                              "lealogdet.credit_ecoorg_code, lealogdet.credit_ecoserv_code, lealogdet.ecocost_code, " +
                              "lealogdet.prosj_ref, " +
                              "lealogdet.kostnadssted, substr(lealogdet.note,1,60)";
            // vi må trekke ut ALLE like detlinjene

            HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id + " and batch_source = '" + SqlText(v_batch_source) + "'");

            // The literal v_batch_id in the header query is replaced by the number here. The query
            // gives one row per leaout_id of the batch, ordered by leaout_id, and each row is
            // followed by its detail lines.
            foreach (DataRow view_fil_dataRecord in HelpClasses.GetDataTable(view_fil_data.Replace("v_batch_id", v_batch_id.ToString())).Rows)
            {
                // your_ref is cut to 15 characters to fit its field. Shorter values are padded
                // later by FormattedLineElementPadRight.
                string refvalue = view_fil_dataRecord["your_ref"].ToString().Length > 15 ? view_fil_dataRecord["your_ref"].ToString().Substring(0, 15) : view_fil_dataRecord["your_ref"].ToString();

                string v_cost_account = "";
                if (i_sequence2 == 1)
                {		// Det settes en #OP# på Detaljlinene hvis kreditnota (900)
                    v_cost_account = "900" + gL_addKreditnota;
                }
                else
                    v_cost_account = view_fil_dataRecord["credit_ecoorg_code"].ToString();
                // The case handler's rep_ident fills both the pay code and the text client field.
                // If it is empty, each field becomes 8 spaces.
                string v_paycode = GetSaksbehandler(view_fil_dataRecord["leaout_id"].ToString());
                string v_txtclt = v_paycode;

                // Only the first GetEbaData row is used, giving "Kontrakt: <lease_ident>,
                // <description>". The query must return at least one row for the leaout_id;
                // otherwise Rows[0] throws IndexOutOfRangeException.
                DataTable ebaData = GetEbaData(view_fil_dataRecord["leaout_id"].ToString());
                string contractText = "Kontrakt: " + ebaData.Rows[0][0].ToString() + ", " + ebaData.Rows[0][1].ToString();

                // Document line: "1", then rep_ident right-aligned in 8, batch_ident, the fixed
                // credit-note code, run date, currency, account, reference, text line number,
                // contract text (120), leaout_id zero-filled to 9, and the fixed system, pay,
                // substitution and control codes. Fixed blank gaps separate the fields.
                v_fil_data = gL_addDocument;
                v_fil_data += AddBlank(208);
                v_fil_data += FormattedLineElementPadLeft(view_fil_dataRecord["rep_ident"].ToString(), 8, ' ');
                v_fil_data += AddBlank(129);
                v_fil_data += FormattedLineElementPadRight(view_fil_dataRecord["batch_ident"].ToString(), 12, ' ');
                v_fil_data += FormattedLineElementPadRight(gL_addKreditnota, 2, ' ');
                v_fil_data += AddBlank(2);
                v_fil_data += FormattedLineElementPadRight(view_fil_dataRecord["date_run"].ToString(), 17, ' ');
                v_fil_data += AddBlank(18);
                v_fil_data += FormattedLineElementPadRight(gL_addLCY, 3, ' ');
                v_fil_data += AddBlank(513);
                v_fil_data += FormattedLineElementPadRight(v_cost_account, 12, ' ');
                v_fil_data += AddBlank(123);
                v_fil_data += FormattedLineElementPadRight(refvalue, 15, ' ');
                v_fil_data += AddBlank(6);
                v_fil_data += FormattedLineElementPadLeft(tetx_line.ToString(), 4, '0');
                v_fil_data += AddBlank(4);
                v_fil_data += FormattedLineElementPadRight(contractText, 120, ' ');
                v_fil_data += AddBlank(345);
                v_fil_data += AddBlank(18);

                v_fil_data += FormattedLineElementPadLeft(view_fil_dataRecord["leaout_id"].ToString(), 9, '0');
                v_fil_data += AddBlank(2);
                v_fil_data += FormattedLineElementPadRight(gL_setSystemBG.ToString(), 2, ' ');
                v_fil_data += AddBlank(94);
                v_fil_data += FormattedLineElementPadRight(v_paycode.ToString(), 8, ' ');
                v_fil_data += FormattedLineElementPadRight(v_txtclt.ToString(), 8, ' ');
                v_fil_data += AddBlank(96);
                v_fil_data += FormattedLineElementPadRight(gL_addSubstCode.ToString(), 1, ' ');
                v_fil_data += AddBlank(112);
                v_fil_data += FormattedLineElementPadRight(gL_addControlCode.ToString(), 2, ' ');

                HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, "
                                       + v_batch_id + " , '" + SqlText(v_batch_source) + "', '" + SqlText(v_fil_data) + "')");

                // The detail counter restarts for each document line.
                det_line = 0;

                foreach (DataRow det_dataRecord in HelpClasses.GetDataTable(det_data.Replace("v_leaout_id", view_fil_dataRecord["leaout_id"].ToString())).Rows)
                {
                    /* Regner ut summer */
                    var v_det_amount = "0";
                    // A null sum gives an empty det_amount and leaves "0". Otherwise the
                    // hundredths are written as 17 zero-padded digits, or as "-" followed by 16
                    // digits. For example, 12.5 gives "00000000000001250" and -3 gives
                    // "-0000000000000300". The "0" case is right-aligned to 17 with spaces below.
                    if (det_dataRecord["det_amount"].ToString().Length > 0)
                    {
                        double v_sum = Convert.ToDouble(det_dataRecord["det_amount"]);
                        if (v_sum >= 0)
                        {
                            double v_det_amount_v2 = v_sum * 100;
                            v_det_amount = ((long)Math.Round(v_det_amount_v2)).ToString(CultureInfo.InvariantCulture).PadLeft(17, '0');
                        }
                        else
                        {
                            string sign = "-";
                            v_det_amount = sign + ((long)Math.Round(v_sum * -100)).ToString(CultureInfo.InvariantCulture).PadLeft(16, '0');
                        }//End if
                    }//End if

                    det_line = det_line + 1;

                    // The detail fields start a new line for each detail row, which is inserted
                    // after its fields are added.
                    v_fil_data = AddBlank(191);
                    v_fil_data += FormattedLineElementPadLeft(v_det_amount, 17, ' ');
                    // The remaining detail fields are the constant "1" from gL_addBatch in widths
                    // 1, 35, 15, 12, 2 and 1, each right-aligned with spaces and separated by runs
                    // of blanks.
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += AddBlank(38);
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 35, ' ');
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 15, ' ');
                    v_fil_data += AddBlank(49);
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 12, ' ');
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 2, ' ');
                    v_fil_data += AddBlank(191);
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += AddBlank(191);

                    v_fil_data += AddBlank(191);
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += AddBlank(191);
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += AddBlank(191);
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += AddBlank(191);
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += AddBlank(191);
                    v_fil_data += AddBlank(191);
                    v_fil_data += AddBlank(191);


                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += AddBlank(191);
                    
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += AddBlank(191);
                    
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += AddBlank(191);
                    
                    v_fil_data += FormattedLineElementPadLeft(gL_addBatch, 1, ' ');
                    v_fil_data += AddBlank(191);
                    // One leaexport row is inserted per merged detail line, directly after its
                    // document line and earlier details.
                    HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data) values (leaexport__leaexport_id.nextval, "
                                           + v_batch_id + " , '" + SqlText(v_batch_source) + "', '" + SqlText(v_fil_data) + "')");
                }//End foreach
            }//End foreach
        }
        private void GenerateAgressoFile()
        {
            // ST - header
            "0".PadLeft(1);                  // Record type for logical file A. Bruk kode ST.
            " ".PadRight(8);                        // yyyymmdd
            " ".PadRight(20);                       // File ident. Fys.fil. campo libero
            " ".PadRight(160);                      // Customer comment. Unrestricted. campo libero

            // LP1
            "0".PadLeft(2);                         // Record type for logical file B. Bruk kode LP.
            "0".PadLeft(17);                        // Journal no. (T3). Not in use in financial accounting.
            "0".PadLeft(1);                         // Control type. Blank = standard 1, 2 = flexible.
            "0".PadLeft(8);                         // Invoice date, ISO standard.
            " ".PadRight(30);                       // External invoice no.
            " ".PadRight(35);                       // Trans. text on invoice (T6). Use line "L3" if blank.
            " ".PadRight(15);                       // Date Control, can be blank.Not in function.
            " ".PadRight(2);                        // Interchange text, can be blank. Used with PLG conversion.
            " ".PadRight(2);                        // Approval mark, can be blank. Not in function.
            " ".PadRight(2);                        // Special type can be blank.
            " ".PadRight(2);                        // Budget text, can be blank.
            " ".PadRight(2);                        // External verif text, can be blank.
            " ".PadRight(2);                        // Exch. Rate Indication, can be blank. Not in function.
            " ".PadRight(2);
            " ".PadRight(13);                       // Exchange Rate, can be blank. Not in function.
            " ".PadRight(12);                       // Number, can be blank, internal use.
            " ".PadRight(2);                        // If Be text b3-> The actual user was entered.
            " ".PadRight(2);                        // No in use, can be blank.
            " ".PadLeft(17);                        // No in use, can be blank.
            " ".PadRight(1);                        // Charge flag for Voyage/Jobb.
            " ".PadRight(3);                        // Ledger receipt flag for file import/transfer.
            " ".PadRight(60);                       // Text field used by reporting facility.
            " ".PadRight(60);                       // Sent info, can be blank. Used in PLG for OCR.
            " ".PadRight(255);                      // Sale type. Only in use with type=12560:flex.
            " ".PadRight(50);                       // No in use, can be blank.
            " ".PadRight(3);                        // Invoice mark. Programmed invoices is established.

            // LT1
            " ".PadLeft(17);                        // Exchange Rate, can be blank. Not used in file import.
            " ".PadRight(8);                        // OPU due date. Format: YYYYMMDD, blank =nearest
            " ".PadRight(8);                        // Imp. Date. Import as Impdate into Oebs table. Format: YYYYMMDD.
            " ".PadRight(8);                        // Import as Due Date into OEBS table. Format: YYYYMMDD.
            " ".PadRight(8);                        // Blanks. Filler.
            " ".PadRight(8);                        // Export date. Format: YYYYMMDD, normally not used.
            " ".PadRight(8);                        // Payment date. Format: YYYYMMDD, normally not used. Used in PLG conversion.
            " ".PadRight(12);                       // Reference 5. Not used in PLG conversion.
            " ".PadRight(4);                        // Text line no. for text on invoice. Field T1
            " ".PadRight(4);                        // Text line no. for text on invoice. Field T2
            " ".PadRight(12);                       // Reference 1. Not used in PLG conversion.
            " ".PadRight(12);                       // Reference 2. Not used in PLG conversion.
            " ".PadRight(12);                       // Reference 3. Not used in PLG conversion.
            " ".PadRight(12);                       // Reference 4. Not used in PLG conversion.
            " ".PadRight(12);                       // Reference control. Not used in PLG conversion.
            " ".PadRight(12);                       // Calendar no. Reserved field in PLG conversion.
            " ".PadRight(12);                       // Cost factor 7. Voyage/Job number.
            "0".PadLeft(17);                        // No in use, can be blank.
            "0".PadLeft(17);                        // Currency exchange rate. Normal rate = zero.
            " ".PadRight(15);                       // Client. Not used in PLG conversion. Institution ref.
            " ".PadRight(6);                        // Normally import/export. Not in use. Number of forms per invoice.
            "0".PadLeft(4);                         // Form code. Used in PLG conversion. Max=30 chars = Text.
            " ".PadRight(4);                        // Not used. Filler.
            " ".PadRight(120);                      // Transaction text, line 1. Not used in PLG conversion.
            " ".PadRight(120);                      // Transaction text, line 2. Not used in PLG conversion.
            " ".PadRight(10);                       // Not used, can be blank.
            "0".PadLeft(8);                         // Live date/Duedate OCR.
            " ".PadRight(50);                       // Persons authorized for this company. Sign capability etc.
            " ".PadRight(3);                        // Normally in standard codes. Case management = CM.
            " ".PadRight(120);                      // Used in PLG for Bank giro code validation in ext. file.
            " ".PadLeft(17);                        // Gross amount in relation to Amount_cur. Defined by despatcher.
            " ".PadLeft(17);                        // Gross amount in relation to amount. Defined by despatcher.

            // LT2
            "0".PadLeft(9);                         // No in use. Previous batch no (T1).Main file and for rate differences.
            " ".PadRight(2);                        // Language, analogy with activity code (AC). = AN
            " ".PadRight(2);                        // No in use. Filler.
            "0".PadLeft(8);                         // Due date field, ISO standard.
            " ".PadRight(30);                       // Sender Id. Not in use. OCR.67-96 Sender Id.
            " ".PadRight(40);                       // Communication. Not in use. 
            " ".PadRight(12);                       // No in use. Filler.
            " ".PadRight(8);                        // No in use. Can be blank fth.
            " ".PadRight(8);                        // No in use. Can be blank.
            "0".PadLeft(8);                         // Subledger amount. No in use. Filler.
            "0".PadLeft(8);                         // Subledger amount 2. No in use. Filler.
            " ".PadRight(20);                       // Budget lines ref2. Not in use. Filler.
            " ".PadRight(60);                       // Free text, Clear text message. Not in use. Filler.
            " ".PadRight(1);                        // No in use. Can be blank.
            " ".PadRight(2);                        // Control type rule. Can be blank.
            " ".PadRight(2);                        // Control set rule. Sequential no. within invoice.
            "0".PadLeft(8);                         // Amount control, value can never be negative.
            " ".PadRight(2);                        // No in use. Communication set field 2.
            " ".PadRight(12);                       // No in use. Filler.
            " ".PadRight(12);                       // No in use. Filler.
            " ".PadRight(12);                       // No in use. Filler.
            " ".PadRight(12);                       // No in use. Filler.
            " ".PadRight(2);                        // No in use. Communication set field for case management.
            " ".PadRight(3);                        // Reason code for case management of invoice tracking.
            " ".PadRight(50);                       // No in use. Filler.
            "0".PadLeft(17);                        // No in use. Can be blank.
            "0".PadLeft(8);                         // No in use. Can be blank.
            " ".PadRight(2);                        // No in use. Description field for subledger.
            " ".PadRight(4);                        // No in use.
            " ".PadRight(15);                       // No in use. Can be blank.
        }

        /// <summary>
        /// Only the "FromCodeSyrito" type is dispatched here; any other s_filtype value does
        /// nothing.
        /// </summary>
        private void GenerateFromCode(string s_filtype, int v_batch_id_in, string v_batch_source_in, string s_filename)
        {
            if (s_filtype == "FromCodeSyrito")
                GenerateSyrito(v_batch_id_in, v_batch_source_in, s_filename);
        }

        private void GenerateSyrito(int v_batch_id_in, string v_batch_source_in, string s_filename)
        {
            StreamWriter writer = new StreamWriter(s_filename, true, Encoding.Default);
            writer.Close();
        }
        /// <summary>
        /// Builds one output line for a data row from layout rows of fakt_filformat, already
        /// ordered by nr. A layout row is used only if its flag matches the first letter of the
        /// line type: L needs "P" in kunde_lev, K needs "R" in kunde_lev, H needs header "J", A
        /// needs artdet "J" and T needs tekstdet "J". Any other letter yields an empty line.
        /// </summary>
        private string GenerateLine(DataTable definitions, string lineType, DataRow row, int lineNumber)
        {
            string retVal = "";
            int lastPos = 0;
            int newPos = 0;
            foreach (DataRow r in definitions.Rows)
            {
                string value = "";
                bool doIt = false;
                if (lineType.StartsWith("L") && (r["kunde_lev"].ToString().Contains("P")))
                    doIt = true;
                else if (lineType.StartsWith("K") && (r["kunde_lev"].ToString().Contains("R")))
                    doIt = true;
                else if (lineType.StartsWith("H") && (r["header"].ToString() == "J"))
                    doIt = true;
                else if (lineType.StartsWith("A") && (r["artdet"].ToString() == "J"))
                    doIt = true;
                else if (lineType.StartsWith("T") && (r["tekstdet"].ToString() == "J"))
                    doIt = true;
                
                 if (doIt) // if the line should be generated.
                {
                    // fra is the 1-based start column. If it lies beyond the column after the last
                    // til, spaces fill the gap: with lastPos 10 and fra 15, four spaces fill
                    // columns 11 to 14. A fra at or before lastPos + 1 adds nothing.
                    if (r["fra"].ToString().Length > 0)
                    {
                        newPos = Convert.ToInt32(r["fra"]);
                        
                        if (newPos > lastPos + 1)
                            retVal += " ".PadRight(newPos - lastPos - 1);
                    }
                    
                    // til records the end column of this field for the next gap. Rows without til
                    // leave lastPos unchanged.
                    if (r["til"].ToString().Length > 0)
                        lastPos = Convert.ToInt32(r["til"]);

                    
                    if (r["isyfelt"].ToString().Length > 0)
                    {
                        // v_linjenr takes the line number passed in, which AddContentToFile starts
                        // at 1 for each query result.
                        if (r["isyfelt"].ToString() == "v_linjenr")
                        {
                            value = lineNumber.ToString();
                        }
                        else if (r["isyfelt"].ToString().StartsWith("linjenrpr"))
                        {
                            if (lineType != "T")  // Skal ikke nullstilles eller telles på t-linjene.
                            {
                                // For a field such as linjenrpr{a}{b}, the values of columns a and
                                // b in this row form a key such as "{10}{X}". Lines number 1, 2, 3
                                // within a key group and restart at the next group. Equal keys
                                // therefore have to arrive in consecutive rows.
                                string tmpBreakField = "";
                                string breakFieldList = r["isyfelt"].ToString();
                                // Each pass takes the text between the first { and the first } of
                                // the remaining list, then drops everything up to that }, so
                                // column names are read left to right. A named column that the row
                                // lacks makes the DataRow indexer throw ArgumentException.
                                int colCount = breakFieldList.Count(f => f == '{');
                                for (int i = 0; i < colCount; i++)
                                {
                                    string breakField = breakFieldList.Substring(breakFieldList.IndexOf("{") + 1, breakFieldList.IndexOf("}") - breakFieldList.IndexOf("{") - 1);
                                    tmpBreakField += "{" + row[breakField].ToString() + "}";
                                    breakFieldList = breakFieldList.Substring(breakFieldList.IndexOf("}") + 1);
                                }
                                if (tmpBreakField != nullstillinjenr)
                                {
                                    d_linjenr = 0;
                                }
                                d_linjenr++;
                                nullstillinjenr = tmpBreakField;
                            }
                            value = d_linjenr.ToString();
                        }
                        else if (r["isyfelt"].ToString().ToUpper() == "TEXTSEQUENCE_NO")
                        {
                            // T lines get the current text sequence; every other line type gets
                            // eight zeros.
                            if (lineType == "T")
                            {
                                value = textLines.ToString();
                            }
                            else
                            {
                                value = "00000000";
                            }
                        }
                        else if (row.Table.Columns.Contains(r["isyfelt"].ToString()))
                        {
                            value = row[r["isyfelt"].ToString()].ToString();
                        }
                    }
                    else if (r["verdi"].ToString().Length > 0)
                    {
                        value = r["verdi"].ToString();
                    }

                    int length = 0;
                    if (r["lengde"].ToString().Length > 0)
                    {
                        length = Convert.ToInt32(r["lengde"]);
                    }

                    // With a positive length, the value is cut to fit and then padded. justering
                    // "V" pads on the left; any other or empty value pads on the right. A set
                    // justeringskarakter must be exactly one character, because
                    // Convert.ToChar(string) throws FormatException otherwise; empty means a
                    // space. For example, "42" with length 5, "V" and "0" gives "00042".
                    if (length > 0)
                    {
                        if (value.Length > length)
                        {
                            value = value.Substring(0, length);
                        }
                        string justifyMethod = r["justering"].ToString().Length > 0 ? r["justering"].ToString() : "H";
                        char justifyChar = Convert.ToChar(r["justeringskarakter"].ToString().Length > 0 ? r["justeringskarakter"].ToString() : " ");

                        if (justifyMethod == "V")
                            value = value.PadLeft(length, justifyChar);
                        else
                            value = value.PadRight(length, justifyChar);

                    }
                    else if (r["skilletegn"].ToString().Length > 0)
                    {
                        if (r["skilletegn"].ToString() == "\"\"")
                            value = "\"" + value.Trim() + "\" ";
                        else if (r["skilletegn"].ToString() == "##")
                            value = "\"" + value.Trim() + "\" ";
                        else 
                            value = value.Trim() + r["skilletegn"].ToString();
                    }
                    else
                    {
                        value = value.Trim() + " ";
                    }
                    // In debug mode each emitted field is logged with its layout settings and
                    // final value, but only for rows that have a leaout_id column.
                    if (debugdataset != null)
                    {
                        if (row.Table.Columns.Contains("leaout_id"))
                        {
                            DataRow datarow = debugdataset.Tables[0].NewRow();
                            datarow["batch_id"] = v_batch_id;
                            datarow["bilagnr"] = row["leaout_id"];
                            datarow["Linjetype"] = lineType;
                            datarow["Linjenr"] = lineNumber;
                            datarow["Fra"] = r["fra"];
                            datarow["Til"] = r["til"];
                            datarow["Lengde"] = r["lengde"];
                            datarow["skilletegn"] = r["skilletegn"];
                            datarow["Interntnavn"] = r["internt_navn"];
                            datarow["ISYFelt"] = r["isyfelt"];
                            datarow["ISYBeskrivelse"] = r["isy_beskrivelse"];
                            datarow["Justering"] = r["justering"];
                            datarow["Justeringskarakter"] = r["justeringskarakter"];
                            datarow["Verdi"] = value;
                            datarow["Verdilengde"] = value.Length;
                            debugdataset.Tables[0].Rows.Add(datarow);
                        }
                    }
                    retVal += value;
                }
            }

            // Non-empty lines shorter than maxLineLength are space-padded to that width, and
            // longer lines are left as they are. An empty result stays empty, so AddLineToFile can
            // skip writing it.
            if (retVal.Length > 0 && retVal.Length < maxLineLength)
            {
                retVal = retVal.PadRight(maxLineLength);
            }

            return retVal;
            
        }

        /// <summary>
        /// Writes one line type of one file type. Unless helplines is set, it first calls itself
        /// for "Start"+lineType and afterwards for "End"+lineType, so each block is framed by its
        /// start and end records. Those nested calls pass helplines true and do not recurse
        /// further. parent is the enclosing H row for A line types, or null at top level.
        /// </summary>
        private void GenerateData(string fileType, string lineType, DataRow parent, ISYStreamWriter stream, bool helplines)
        {
            if (!helplines)
                GenerateData(fileType, "Start" + lineType, parent, stream, true);
            // data holds the fakt_data row with the SQL for this line type, and def holds the
            // layout rows ordered by nr. AddContentToFile takes them in this order, so there its
            // definitions parameter is the fakt_data table and content is the layout.
            DataTable data = HelpClasses.GetDataTable("select * from fakt_data where filtype = '" + SqlText(fileType) + "' and linjetype = '" + SqlText(lineType) + "'");
            DataTable def = HelpClasses.GetDataTable("select * from fakt_filformat where filtype = '" + SqlText(fileType) + "' and linjetype = '" + SqlText(lineType) + "' order by nr");
            if (maxLineLength < 1)
            {
                maxLineLength = HelpClasses.GetDBInt(string.Format("select max(til) from fakt_filformat where filtype = '{0}'", SqlText(fileType)));
            }
            // Generere startlinjen i filen
            if (lineType.StartsWith("Start") || lineType.StartsWith("End"))
            {
                foreach (DataRow r in def.Rows)
                {
                    string tmp = r["verdi"].ToString();
                    if (tmp.Contains("yyyymmdd"))
                    {
                        tmp = tmp.Replace("yyyymmdd", DateTime.Now.ToString("yyyyMMdd"));
                    }
                    if (tmp.Contains("BATCHID"))
                    {
                        tmp = tmp.Replace("BATCHID", v_batch_id.ToString());
                    }
                    if (tmp.Contains("BATCHDESCRIPTION"))
                    {
                        tmp = tmp.Replace("BATCHDESCRIPTION", v_batch_source.ToString());
                    }
                    if (tmp.Contains("TOTALLINES"))
                    {
                        // TOTALLINES becomes stream.LinesWritten + 1, the + 1 counting this line.
                        // It is zero-padded to lengde minus the length of the other text when
                        // lengde is larger. For example, verdi "SLTOTALLINES" with lengde 10 and
                        // 41 lines written gives "SL00000042". lengde must hold a number for
                        // Convert.ToInt32.
                        int linjer = stream.LinesWritten + 1;
                        int lengde = Convert.ToInt32(r["lengde"]);
                        if (lengde> tmp.Replace("TOTALLINES", "").Length)
                        {
                            lengde = lengde - tmp.Replace("TOTALLINES", "").Length;
                        }
                        tmp = tmp.Replace("TOTALLINES", linjer.ToString().PadLeft(lengde, '0'));
                    }
                    stream.WriteLine(tmp);
                }
            }
            // Generere linjene som skal genereres fra en tabell ved en select (If.. then...)
            else
            {
                AddContentToFile(fileType, lineType, parent, stream, data, def);
            }
            if (!helplines)
                GenerateData(fileType, "End" + lineType, parent, stream, true);
        }

        /// <summary>
        /// Runs the SQL of the line type and writes one line per result row. Only the first
        /// fakt_data row's sql is used. Nothing is written when the fakt_data row or the layout
        /// rows are missing, or when the query returns no rows.
        /// </summary>
        private void AddContentToFile( string fileType, string lineType, DataRow parent, ISYStreamWriter stream, DataTable definitions, DataTable content)
        {
            if (definitions.Rows.Count > 0)
            {
                if (content.Rows.Count > 0)
                {
                    string sql = definitions.Rows[0]["sql"].ToString();
                    // The literals v_batch_id and v_batch_source are replaced, the source escaped.
                    // {column} tokens, with the column name in lower case, take the parent row's
                    // escaped value, or the bare word Null when it is empty. For example, "where
                    // leaout_id = {leaout_id}" with parent leaout_id 123 becomes "where leaout_id
                    // = 123"; any quotes must come from the SQL text itself.
                    sql = sql.Replace("v_batch_id", v_batch_id.ToString());
                    sql = sql.Replace("v_batch_source", SqlText(v_batch_source));
                    if (parent != null)
                    {
                        foreach (DataColumn c in parent.Table.Columns)
                        {
                            if (sql.Contains("{" + c.ColumnName.ToLower() + "}"))
                            {                                
                                sql = sql.Replace("{" + c.ColumnName.ToLower() + "}", parent[c.ColumnName].ToString().Length > 0 ? SqlText(parent[c.ColumnName].ToString()) : "Null");
                            }
                        }
                    }
                    DataTable totalData = HelpClasses.GetDataTable(sql);
                    if (totalData.Rows.Count > 0)
                    {
                        int lineNumber = 1;
                        int totalNumberOfRows = totalData.Rows.Count;
                        int numberOfRows = 0;
                        int numberOfReport = 1;
                        // Line-number state is reset before each result set, so "linjenrpr"
                        // numbering starts fresh for every block, including each A block under a
                        // new header.
                        nullstillinjenr = "";
                        d_linjenr = 0;
                        String line = "";
                        foreach (DataRow row in totalData.Rows)
                        {
                            AddLineToFile( fileType,  lineType,  stream,  content,  totalData,  lineNumber,  totalNumberOfRows ,  numberOfRows,  numberOfReport,  line,  row);
                            lineNumber++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one result row: the line, its leaexport copy, and then either a T line or the
        /// nested A blocks, depending on the line type. After the last row of the block it writes
        /// the endpost text. lineNumber, numberOfRows and numberOfReport are passed by value, so
        /// changes here do not reach the caller.
        /// </summary>
        private void AddLineToFile( string fileType, string lineType, ISYStreamWriter stream, DataTable definitions, DataTable content, int lineNumber, int totalNumberOfRows , int numberOfRows, int numberOfReport, string line, DataRow row)
        {
            line = "";
            textLines = 1;
            // If the query result has a startpost column, its text is written as it stands for
            // every row, in place of the layout-built line.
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
                // Outside SQL Server the line is also stored in leaexport with its file type and
                // line type. Single quotes become spaces before insertion, so the stored copy
                // differs from the file wherever a quote appeared.
                if (cStartData.DBProvider != "SQLServer")
                {
                    HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data, filtype, linjetype) values (leaexport__leaexport_id.nextval, "
                    + v_batch_id + " , '" + SqlText(v_batch_source) + "', '" + line.Replace("'", " ") + "', '" + SqlText(fileType) + "', '" + SqlText(lineType) + "')");
                }
                // Each A line is followed by a T line built from the same row with the tekstdet
                // layout rows; an empty T line is skipped. textLines is 1 while the T line is
                // built and is raised only afterwards.
                if (lineType == "A")
                {
                    string tmp = GenerateLine(definitions, "T", row, lineNumber);
                    if (tmp.Length > 0)
                    {
                        stream.WriteLine(tmp);
                        textLines++;
                        if (cStartData.DBProvider != "SQLServer")
                        {
                            HelpClasses.RunInsertCommand("insert into leaexport (leaexport_id, batch_id, batch_source, data, filtype, linjetype) values (leaexport__leaexport_id.nextval, "
                   + v_batch_id + " , '" + SqlText(v_batch_source) + "', '" + tmp.Replace("'", " ") + "', '" + SqlText(fileType) + "', 'T')");
                        }
                    }
                    d_detaillines++;
                }
                // After each header line, every distinct A line type in the layout (sorted, for
                // example A before A1) is generated with this row as parent. Its details therefore
                // follow directly below their header, each framed by its own Start and End lines.
                if (lineType == "H")
                {
                    DataTable tables = HelpClasses.GetDataTable("select distinct linjetype from fakt_filformat where filtype = '" + SqlText(fileType) + "' and linjetype like 'A%' order by linjetype");
                    foreach (DataRow t in tables.Rows)
                    {
                        string linetype = t[0].ToString();
                        GenerateData(fileType, linetype, row, stream, false);
                    }

                    if (bgw_rep_progress != null)
                    {
                        // The percentage of rows done is compared with the last reported step. For
                        // example, 25 of 100 rows gives 25, which exceeds a numberOfReport of 3.
                        // The value reported is numberOfReport + 100.
                        if ((numberOfRows / (float)totalNumberOfRows) * 100 > numberOfReport)
                        {
                            numberOfReport++;
                            bgw_rep_progress.ReportProgress(numberOfReport + 100);
                        }//End if
                        numberOfRows++;
                    }//End if
                }
            }
            lineNumber++;
            // The "endpost" text comes from the first result row and is written once per query,
            // after its last row.
            if (content.Rows.Count > 0 && content.Columns.Contains("endpost") && row == content.Rows[content.Rows.Count - 1])
            {
                line = content.Rows[0]["endpost"].ToString();
                // The token has the form {nooflines,N,C offsetK}. tmp is the text after
                // "{nooflines,", which is 11 characters long. N and K are converted with
                // cFunctions.ObjectIdToInt, and C is the single pad character after the comma. If
                // N is 6, C is '0', K is 2 and d_linjenr is 5, the token becomes "000007". Without
                // a comma in tmp, the token is replaced by nothing.
                if (line.Contains("{nooflines,"))
                {
                    string tmp = line.Substring(line.IndexOf("{") + 11);
                    int replineno = 0;
                    if (line.Contains("offset"))
                    {
                        replineno = cFunctions.ObjectIdToInt(line.Substring(line.IndexOf("offset") + 6).Replace("}", ""));
                    }
                    string tmpLinjeNr = "";
                    if (tmp.Contains(","))
                    {
                        int length = cFunctions.ObjectIdToInt(tmp.Substring(0, tmp.IndexOf(",")));
                        if (length > 0)
                        {
                            char justerer = Convert.ToChar(tmp.Substring(tmp.IndexOf(",") + 1, 1));
                            tmpLinjeNr = (d_linjenr + replineno).ToString().PadLeft(length, justerer);
                        }
                        else
                            tmpLinjeNr = (d_linjenr + replineno).ToString();

                    }
                    line = line.Replace(line.Substring(line.IndexOf("{"), line.IndexOf("}") - line.IndexOf("{") + 1), tmpLinjeNr);
                }
                // The endpost line goes to the file only; no leaexport row is stored for it.
                stream.WriteLine(line);
            }

        }

        /// <summary>
        /// Public entry point: s_filtype is a ';'-separated list. An entry "TYPE_HA" runs line
        /// types H and then A for file type TYPE, one character per line type, while an entry
        /// without "_" runs only H. So "INV_HA;CUST" writes INV's H and A blocks and then CUST's H
        /// block into one file.
        /// </summary>
        public void GenerateFile(string s_filtype, int v_batch_id_in, string v_batch_source_in, string s_filename)
        {
            v_batch_id = v_batch_id_in;
            v_batch_source = v_batch_source_in;
            maxLineLength = 0;
            // Progressbar helptext: Creating file
            if (bgw_rep_progress != null)
            {
                bgw_rep_progress.ReportProgress(1000);
            }//End if

            // The old file and, outside SQL Server, the batch's leaexport rows are removed, so the
            // run starts from nothing.
            if (System.IO.File.Exists(s_filename))
            {
                System.IO.File.Delete(s_filename);
            }
            if (cStartData.DBProvider != "SQLServer")
            {
                HelpClasses.RunDeleteCommand("delete from leaexport where batch_id = " + v_batch_id + " and batch_source = '" + SqlText(v_batch_source) + "'");
            }
            ISYStreamWriter sw = new ISYStreamWriter(s_filename);
            // Loope gjennom alle oppgitte linjetyper
            foreach (string t in (s_filtype).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (t.Contains("_"))
                {
                    int pos = t.IndexOf("_");
                    string type = t.Substring(0, pos);
                    string lineTypes = t.Substring(pos + 1);
                    // Each character is one line type, so multi-character types such as "A1"
                    // cannot be named here; they are reached only through H lines.
                    for (int i = 0; i < lineTypes.Length;i++ )
                    {
                        GenerateData(type, lineTypes.Substring(i,1), null, sw, false);
                    }
                }
                else
                {
                    GenerateData(t, "H", null, sw, false); // default is generate Header lines
                }
            }
            sw.Close();
            // A run that wrote nothing leaves a zero-length file, which is deleted.
            if (System.IO.File.Exists(s_filename) && new System.IO.FileInfo(s_filename).Length == 0)
            {
                System.IO.File.Delete(s_filename);
            }
            // Debug rows gathered by GenerateLine during the run are stored in one step after the
            // file is closed.
            if (debugdataset != null)
            {
                // Progressbar helptext: Creating file
                if (bgw_rep_progress != null)
                {
                    bgw_rep_progress.ReportProgress(2000);
                }//End if

                HelpClasses.InsertIntoTable(debugdataset, "faktfildebug");

            }

        }

        /// <summary>
        /// bgw may be null, in which case progress calls are skipped. When WriteDebugFaktFil is
        /// set, the table from HelpClasses.CreateDataTable("faktfildebug") must have the columns
        /// GenerateLine fills, such as batch_id, bilagnr, Linjetype and Verdi.
        /// </summary>
        public FileGenerator(BackgroundWorker bgw)
        {
            this.bgw_rep_progress = bgw;
            string folderPath = cStartData.GetJTParameter("InvoiceFileLocation");
            if (cStartData.GetJTParameterBool("WriteDebugFaktFil"))
            {
                debugdataset = new DataSet();
                DataTable dt = HelpClasses.CreateDataTable("faktfildebug");
                debugdataset.Tables.Add(dt);

            }
        }
    }
}
