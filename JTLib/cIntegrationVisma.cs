/*
 * Writes accounting export files and runs three stored procedures named in settings. sendSupplier,
 * sendInnvoice and sendDepreciationdata each read the export folder and client number from
 * cStartData. Each builds a file name from the current time to the second plus a fixed word, then
 * writes quoted records between @FIRM_BEGIN and @FIRM_END lines. sendWOdata opens a cost file and
 * a payroll file and passes each resource row to sendCostData (comma-separated) or
 * sendPayRollArticles (semicolon-separated); these two throw on bad rows instead of returning
 * text. The GetNISOko methods report outcomes only through user messages and return "OK".
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using JTDBConn;
using JTUserMessage;
using JTLib;


namespace JTLib
{
	/// <summary>
	/// Only static methods and no fields, so nothing is shared between calls. Each method depends
	/// only on its arguments, the cStartData settings and the connection passed in.
	/// </summary>
	public class cIntegrationVisma
	{
        public static string sendSupplier(
            string s_suppcode, 
            string s_suppname, 
            string s_suppaddr1, 
            string s_suppaddr2,
            string s_suppaddr3,
            string s_suppaddr4)
        {
            string s_vismaEDIpath = string.Empty;
            string s_vismaclientnumber = string.Empty;
            string s_filnavn = "Leverandor";
            string s_Response = "OK";           

            // The outer handler turns every exception raised below, including file creation and
            // write errors, into the returned text.
            try
            {

                // A null code, or one of only whitespace, is rejected before any setting is read
                // or any file is touched. Its message reaches the caller through the outer catch.
                if (s_suppcode == null || (s_suppcode != null && s_suppcode.Trim() == String.Empty))
                {
                    throw new Exception("Kunne ikke skrive til fil. Ingen leverandørkode er gitt.");
                }

                // A failure reading either setting returns a fixed message at once; the
                // exception's own text is not returned to the caller.
                try { s_vismaEDIpath = cStartData.VismaEDIPath; }
                catch (Exception er)
                {
                    s_Response = er.Message;
                    return "Kunne ikke skrive til fil. Feil ved henting av filsti for edi - fil.";
                }

                try { s_vismaclientnumber = cStartData.VismaClientNumber; }
                catch (Exception er)
                {
                    s_Response = er.Message;
                    return "Kunne ikke skrive til fil. Visma klientnummer ikke oppgitt!";
                }


                // A null or blank folder is an error. Otherwise a missing trailing backslash is
                // appended, so a setting written with or without the separator yields the same
                // full path.
                if (s_vismaEDIpath != null && s_vismaEDIpath.Trim() != String.Empty)
                {
                    if (s_vismaEDIpath.Substring(s_vismaEDIpath.Length - 1, 1) != "\\")
                    {
                        s_vismaEDIpath = s_vismaEDIpath + "\\";
                    }

                    // The name becomes the local time as yyMMddHHmmss, then "Leverandor", then
                    // ".edi". Because the writer opens in append mode, two calls within the same
                    // second write into the same file, one block after the other.
                    s_filnavn = System.DateTime.Now.ToString("yyMMddHHmmss") + s_filnavn;
                    s_vismaEDIpath = s_vismaEDIpath + s_filnavn + ".edi";

                    // Encoding.Default is the platform's default encoding, not a fixed one. An
                    // exception while writing is caught by the outer handler and returned as the
                    // message.
                    StreamWriter dSw = new StreamWriter(s_vismaEDIpath, true, System.Text.Encoding.Default);
                    // The block is framed by FIRM_BEGIN and FIRM_END lines carrying the client
                    // number. Between them, a header line names the columns and the next line
                    // carries the values in that same order.
                    dSw.WriteLine("@FIRM_BEGIN(" + s_vismaclientnumber + ")");
                    dSw.WriteLine("@Actor (=SupNo, Nm, Ad1, Ad2, Pno, Parea)");
                    dSw.WriteLine("\"" + s_suppcode + "\" \"" + s_suppname + "\" \"" + s_suppaddr1 + "\" \"" + s_suppaddr2 + "\" \"" + s_suppaddr3 + "\" \"" + s_suppaddr4 + "\"");
                    dSw.WriteLine("@FIRM_END(" + s_vismaclientnumber + ")");
                    dSw.Close();
                }
                else
                {
                    throw new Exception("Kunne ikke skrive til fil. Ingen filsti gitt for edi - fil.");
                }

            }
            catch (Exception er)
            {
                s_Response = er.Message;
            }


            return s_Response;
        }

        /// <summary>
        /// Exports every line of one voucher, selected by objectid, as a voucher block and returns
        /// "OK" or an error message. s_filnavn receives the full path of the written file. It stays
        /// empty when anything fails, or when the query returns no lines; then no file is created
        /// and "OK" is still returned.
        /// </summary>
        public static string sendInnvoice(
            int i_objectid,
            string s_voucherno,
            DateTime d_voucherdate,
            DateTime d_duedate,
            string s_supplier,
            cDBConn conn,
            out string s_filnavn)
        {
            string s_vismaEDIpath = string.Empty;
            string s_vismaclientnumber = string.Empty;
            string s_filenavn = "Faktura";
            string s_Response = "OK";

            // Per-line working values, reassigned for every row inside the writing loop.
            string s_acno = string.Empty;
            string s_konto = string.Empty;
            string s_clcd = string.Empty;
            string s_am = string.Empty;
            string s_tp = string.Empty;
            string s_art = string.Empty;
            string s_acnavn = string.Empty;
            string s_avgiftskode = string.Empty;
            string s_sup = string.Empty;
            string s_valsup = string.Empty;
            string s_bestref = string.Empty;
            string s_kostnadssted = string.Empty;
            double d_belop = 0;
            string s_belop = string.Empty;
            string s_interimkonto = string.Empty;
            string s_interimavgkode = string.Empty;


            s_filnavn = "";

            try
            {

                // A null or blank voucher number stops the export before any setting or the
                // database is read.
                if (s_voucherno == null || (s_voucherno != null && s_voucherno.Trim() == String.Empty))
                {
                    throw new Exception("Kunne ikke skrive til fil. Bilagsnummer ikke gitt.");
                }
                if (d_voucherdate.ToString() == null || (d_voucherdate.ToString() != null && d_voucherdate.ToString().Trim() == String.Empty))
                {
                    throw new Exception("Kunne ikke skrive til fil. Bilagsdato ikke gitt.");
                }
                if (i_objectid.ToString() == null || (i_objectid.ToString() != null && i_objectid.ToString().Trim() == String.Empty))
                {
                    throw new Exception("Kunne ikke skrive til fil. Objectid ikke gitt. Systemet er avhengig av denne for å finne bilagslinjer.");
                }
                
                try { s_vismaEDIpath = cStartData.VismaEDIPath; }
                catch (Exception er)
                {
                    s_Response = er.Message;
                    return "Kunne ikke skrive til fil. Feil ved henting av filsti for edi - fil.";
                }
                try { s_vismaclientnumber = cStartData.VismaClientNumber; }
                catch (Exception er)
                {
                    s_Response = er.Message;
                    return "Kunne ikke skrive til fil. Visma klientnummer ikke oppgitt!";
                }

                if (s_vismaEDIpath != null && s_vismaEDIpath.Trim() != String.Empty)
                {

                    if (s_vismaEDIpath.Substring(s_vismaEDIpath.Length - 1, 1) != "\\")
                    {
                        s_vismaEDIpath = s_vismaEDIpath + "\\";
                    }

                    // Same naming scheme as sendSupplier, with "Faktura" as the fixed part of the
                    // name.
                    s_filenavn = System.DateTime.Now.ToString("yyMMddHHmmss") + s_filenavn;
                    s_vismaEDIpath = s_vismaEDIpath + s_filenavn + ".edi";

                    DataSet ds = new DataSet();
                    // Lines come from t156konteringselement joined to t155konteringsbilag on
                    // objectid; the interim account and interim tax code are taken from t155.
                    // GetDataSet reports failure through its string result, which is raised as a
                    // cDBException so the handler below returns it.
                    s_Response = conn.GetDataSet(ref ds, "Bilagslinje", "select t155.interimkonto interimkonto, t155.interimavg_kode interimavg_kode, t156.arts_kode art, t156.aktivitets_kode konto, t156.tekst tekst, t156.belop lokal_belop, t156.avgifts_kode avgift, t156.bestref_k, t156.objekt_kode kostnadssted from t156konteringselement t156, t155konteringsbilag t155 where t156.objectid = t155.objectid and t156.objectid = " + i_objectid);
                    if (s_Response != "OK")
                    {
                        throw new cDBException(s_Response);
                    }
                    // Both an absent table and an empty one skip writing entirely, leaving
                    // s_filnavn empty.
                    if (ds.Tables.Count > 0 && ds.Tables["Bilagslinje"] != null)
                    {
                        if (ds.Tables["Bilagslinje"].Rows.Count > 0)
                        {
                            foreach (DataRow dr in ds.Tables["Bilagslinje"].Rows)
                            {
                                s_art = dr["art"].ToString();
                                d_belop = Convert.ToDouble(dr["lokal_belop"].ToString());

                                if (s_art == null || (s_art != null && s_art.Trim() == String.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Bilagsart ikke gitt.");
                                    
                                }
                                if (d_belop.ToString() == null || (d_belop.ToString() != null && d_belop.ToString().Trim() == String.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Beløp i lokal valuta ikke gitt.");
                                  
                                }
                                
                            }

                            // The band line carries the due date as yyyyMMdd plus fixed literals.
                            // The @WaVo header lists the twenty columns that each voucher line
                            // below supplies in that order.
                            StreamWriter dSw = new StreamWriter(s_vismaEDIpath, true, System.Text.Encoding.Default);
                            dSw.WriteLine("@FIRM_BEGIN(" + s_vismaclientnumber + ")");
                            dSw.WriteLine("@WaBnd (ValDt, Att, Descr, SrcTp)");
                            dSw.WriteLine("\"" + d_duedate.ToString("yyyyMMdd") + "\" \"1\" \"Import av fakturadata fra DravoRia\" \"31\"");
                            dSw.WriteLine("@WaVo  (VoNo, PrevVoNo, VoDt, VoTp, Txt, DbAcNo, DbAcCl, DbTxCd, CrAcNo, CrAcCl, CrTxCd, Am, DueDt, ExtRef3, Sup, Cur, ExRt, CurAm, Pri, R2)");
                            foreach (DataRow dr in ds.Tables["Bilagslinje"].Rows)
                            {
                                // Columns are read again for each row; DBNull values become empty
                                // strings through ToString.
                                s_art = dr["art"].ToString();
                                s_konto = dr["konto"].ToString();
                                d_belop = Convert.ToDouble(dr["lokal_belop"].ToString());
                                s_acnavn = dr["tekst"].ToString();
                                s_avgiftskode = dr["avgift"].ToString();
                                s_bestref = dr["bestref_k"].ToString();
                                s_kostnadssted = dr["kostnadssted"].ToString();
                                s_interimkonto = dr["interimkonto"].ToString();
                                s_interimavgkode = dr["interimavg_kode"].ToString();
                                
                                if (s_art == null || (s_art != null && s_art.Trim() == String.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Bilagsart ikke gitt.");

                                }
                                if (d_belop.ToString() == null || (d_belop.ToString() != null && d_belop.ToString().Trim() == String.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil.     Beløp i lokal valuta ikke gitt.");

                                }

                                // Which account goes on the debit side and which on the credit
                                // side depends on the sign of the amount.
                                s_clcd = string.Empty;
                                s_am = string.Empty;
                                s_tp = string.Empty;
                                s_sup = string.Empty;
                                s_acno = string.Empty;
                                s_valsup = string.Empty;

                                if (d_belop < 0)
                                {
                                    s_acno = s_konto;
                                    s_tp = "3";
                                    s_sup = s_avgiftskode;

                                    d_belop = d_belop * -1;
                                    // Convert.ToString uses the current culture and produces no
                                    // group separators, so only the decimal comma needs replacing:
                                    // 1250,5 becomes 1250.5.
                                    s_belop = System.Convert.ToString(d_belop);
                                    s_belop = s_belop.Replace(',', '.');

                                    s_clcd = s_interimkonto;
                                    s_am = s_interimavgkode;
                                    s_valsup = "3";
                                }
                                
                                else                          
                                    {
                                        // A positive or zero amount debits the line's own account
                                        // with its tax code and credits the interim account with
                                        // the interim tax code. Both account classes are the
                                        // literal "3".
                                        s_clcd = s_konto;
                                        s_valsup = "3";
                                        s_am = s_avgiftskode;
                                        s_belop = System.Convert.ToString(d_belop);
                                        s_belop = s_belop.Replace(',', '.');

                                        s_acno = s_interimkonto;
                                        s_sup = s_interimavgkode;
                                        s_tp = "3";                                     
                                    }
                                // Values follow the @WaVo header. In order: voucher number twice,
                                // voucher date, art, text, then debit account, class and tax code,
                                // then credit account, class and tax code. Then amount, due date,
                                // order reference and supplier; two fixed literals; the amount
                                // again; "1"; and the cost centre. Values are placed inside double
                                // quotes as they are.
                                dSw.WriteLine("\"" + s_voucherno + "\" \"" + s_voucherno + "\" \"" + d_voucherdate.ToString("yyyyMMdd") + "\" \"" + s_art + "\" \"" + s_acnavn + "\" \"" + s_clcd + "\" \"" + s_valsup + "\" \"" + s_am + "\" \"" + s_acno + "\" \"" + s_tp + "\" \"" + s_sup + "\" \"" + s_belop + "\" \"" + d_duedate.ToString("yyyyMMdd") + "\" \"" + s_bestref + "\" \"" + s_supplier + "\" \"47\" \"100\" \"" + s_belop + "\" \"1\" \"" + s_kostnadssted + "\" ");

                            }
                            dSw.WriteLine("@FIRM_END(" + s_vismaclientnumber + ")");
                            dSw.Close();

                            // The out path is set only after Close, so a non-empty path means the
                            // block was written through to FIRM_END.
                            s_filnavn = s_vismaEDIpath;
                            
                        }
                    }
                    ds.Dispose();

                }
                else
                {
                    throw new Exception("Kunne ikke skrive til fil. Ingen filsti gitt for edi - fil.");
                }
            }
            catch (cDBException er)
            {
                // Database errors and all other errors end the same way: the message becomes the
                // return value and s_filnavn stays empty.
                s_Response = er.Message;
            }
            catch (Exception er)
            {
                s_Response = er.Message;
            }
            return s_Response;
        }

        /// <summary>
        /// Exports every asset in t243individ that has a depreciation group. For each asset it
        /// writes a property record and an acquisition voucher under the given voucher number, all
        /// in one FIRM block of one file. Returns "OK" or an error message.
        /// </summary>
        public static string sendDepreciationdata(cDBConn conn, long l_voucherno)
        {
            string s_vismaEDIpath = string.Empty;
            string s_vismaclientnumber = string.Empty;
            string s_filenavn = "Driftsmidler";
            string s_Response = "OK";

            StreamWriter dSw;
            int i_propno = 0;
            string s_propname = string.Empty;
            string s_expensename = string.Empty;
            string s_expenseobjid = string.Empty;
            string s_avsktype = string.Empty;
            string s_lifetm = string.Empty;
            string s_avsksats = string.Empty;
            string s_purcam = string.Empty;
            DateTime d_puren;
            string s_sup = string.Empty;
            string s_propnavn = string.Empty;

            try
            {

                try { s_vismaEDIpath = cStartData.VismaEDIPath; }
                catch (Exception e)
                {
                    s_Response = e.Message;
                    return "Kunne ikke skrive til fil. Feil ved henting av filsti for edi - fil.";
                }
                try { s_vismaclientnumber = cStartData.VismaClientNumber; }
                catch (Exception e)
                {
                    s_Response = e.Message;
                    return "Kunne ikke skrive til fil. Visma klientnummer ikke oppgitt!";
                }

                // Same folder check and path building as sendSupplier, with "Driftsmidler" as the
                // fixed part of the name.
                if (s_vismaEDIpath != null && s_vismaEDIpath.Trim() != String.Empty)
                {
                    if (s_vismaEDIpath.Substring(s_vismaEDIpath.Length - 1, 1) != "\\")
                    {
                        s_vismaEDIpath = s_vismaEDIpath + "\\";
                    }

                    s_filenavn = System.DateTime.Now.ToString("yyMMddHHmmss") + s_filenavn;
                    s_vismaEDIpath = s_vismaEDIpath + s_filenavn + ".edi";

                    DataSet ds = new DataSet();
                    // substr(navn,0,40) keeps the first 40 characters, since Oracle treats start
                    // position 0 as 1. avsksats is 100 divided by levetid, rounded to two
                    // decimals: a lifetime of 3 gives 33.33.
                    s_Response = conn.GetDataSet(ref ds, "Individ", "select objectid, funksjon_objectid, substr(navn,0,40) navn, avskrivning, pris, anskaff_date, lev_k, levetid, round(100/(nvl(levetid,null)),2) avsksats from t243individ where avskrivning is not null");
                    if (s_Response != "OK")
                    {
                        throw new cDBException(s_Response);
                    }

                   
                    // An absent table skips the file. A present but empty table still produces a
                    // file holding only the FIRM_BEGIN and FIRM_END lines.
                    if (ds.Tables.Count > 0 && ds.Tables["Individ"] != null)
                    {
                        // This validation pass runs over all rows before the file is opened. One
                        // asset with a missing or unparseable acquisition date, a blank
                        // depreciation group or a blank lifetime aborts the whole export, with a
                        // message naming that asset.
                        foreach (DataRow dr in ds.Tables["Individ"].Rows)
                        {
                            s_avsktype = string.Empty;
                            i_propno = 0;
                            d_puren = new DateTime();
                            s_avsktype = string.Empty;
                            s_lifetm = string.Empty;

                            s_propname = dr["navn"].ToString();
                            // The property number is the value from cFunctions.ObjectIdToInt
                            // negated, so an id of 1234 becomes -1234.
                            i_propno = cFunctions.ObjectIdToInt(dr["objectid"]);
                            i_propno = i_propno * (-1);
                            s_avsktype = dr["avskrivning"].ToString();
                            s_lifetm = dr["levetid"].ToString();

                            // The name used in error messages comes from cFunctions.EquipmentName
                            // for funksjon_objectid when that call succeeds. Lookup errors are
                            // ignored, and navn is used whenever s_expensename is empty.
                            s_expenseobjid = cFunctions.ObjectIdToString(dr["funksjon_objectid"]);
                            if (s_expenseobjid.Length > 0)
                            {
                                try
                                {
                                    s_expensename = cFunctions.EquipmentName(conn, s_expenseobjid, false);
                                }
                                catch
                                {
                                }
                            }

                            if (s_expensename.Length > 0)
                            {
                                s_propnavn = s_expensename;
                            }
                            else
                            {
                                s_propnavn = s_propname;
                            }

                            // Convert.ToDateTime parses the text with the current culture. A
                            // DBNull date gives an empty string, which fails to parse and is
                            // reported as a missing acquisition date.
                            try { d_puren = Convert.ToDateTime(dr["anskaff_date"].ToString()); }
                            catch
                            {
                                throw new Exception("Kunne ikke skrive til fil. Anskaffelsesdato ikke gitt. (" + s_propnavn + ") ");
                            }

                            if (s_avsktype == null || (s_avsktype != null && s_avsktype.Trim() == String.Empty))
                            {
                                throw new Exception("Kunne ikke skrive til fil. Avskrivningsgruppe ikke gitt. (" + s_propnavn + ")");
                            }
                            if (d_puren.ToString() == null || (d_puren.ToString() != null && d_puren.ToString().Trim() == String.Empty))
                            {
                                throw new Exception("Kunne ikke skrive til fil. Anskaffelsesdato ikke gitt. (" + s_propnavn + ") ");
                            }
                            if (i_propno.ToString() == null || (i_propno.ToString() != null && i_propno.ToString().Trim() == String.Empty))
                            {
                                throw new Exception("Kunne ikke skrive til fil. Objektid ikke gitt. (" + s_propnavn + ") ");
                            }
                            if (s_lifetm == null || (s_lifetm != null && s_lifetm.Trim() == String.Empty))
                            {
                                throw new Exception("Kunne ikke skrive til fil. Levetid ikke gitt. (" + s_propnavn + ") ");
                            }
                        }

                        // The file is opened in append mode only after every row has passed
                        // validation.
                        dSw = new StreamWriter(s_vismaEDIpath, true, System.Text.Encoding.Default);
                        dSw.WriteLine("@FIRM_BEGIN(" + s_vismaclientnumber + ")");

                        // The writing pass repeats the lookups and checks for each asset. It then
                        // writes three header-and-value pairs: the property, a band dated today,
                        // and a voucher dated on the acquisition date.
                        foreach (DataRow dr in ds.Tables["Individ"].Rows)
                        {
                            i_propno = 0;
                            s_propname = string.Empty;
                            s_avsktype = string.Empty;
                            d_puren = new DateTime();
                            s_purcam = string.Empty;
                            s_lifetm = string.Empty;
                            s_avsksats = string.Empty;
                            s_sup = string.Empty;

                            i_propno = cFunctions.ObjectIdToInt(dr["objectid"]);
                            s_propname = dr["navn"].ToString();
                            s_expenseobjid = cFunctions.ObjectIdToString(dr["funksjon_objectid"]);
                            if (s_expenseobjid.Length > 0)
                            {
                                try
                                {
                                    s_expensename = cFunctions.EquipmentName(conn, s_expenseobjid, false);
                                }
                                catch
                                {
                                }
                            }

                            if (s_expensename.Length > 0)
                            {
                                s_propnavn = s_expensename;
                            }
                            else
                            {
                                s_propnavn = s_propname;
                            }
                            s_avsktype = dr["avskrivning"].ToString();
                            // Price, lifetime and rate come from the database values' ToString, so
                            // a decimal comma is swapped for a point: 12500,75 becomes 12500.75.
                            s_purcam = dr["pris"].ToString();
                            s_purcam = s_purcam.Replace(',', '.');
                            s_lifetm = dr["levetid"].ToString();
                            s_avsksats = dr["avsksats"].ToString();
                            s_sup = dr["lev_k"].ToString();
                            try { d_puren = Convert.ToDateTime(dr["anskaff_date"].ToString()); }
                            catch
                            {
                                throw new Exception("Kunne ikke skrive til fil. Anskaffelsesdato ikke gitt. (" + s_propnavn + ") ");
                            }

                            // The negated number is used as PropNo and as both the debit and
                            // credit account of the voucher line.
                            i_propno = i_propno * (-1);

                            if (s_avsktype == null || (s_avsktype != null && s_avsktype.Trim() == String.Empty))
                            {
                                throw new Exception("Kunne ikke skrive til fil. Avskrivningsgruppe ikke gitt. (" + s_propnavn + ")");
                            }
                            if (d_puren.ToString() == null || (d_puren.ToString() != null && d_puren.ToString().Trim() == String.Empty))
                            {
                                throw new Exception("Kunne ikke skrive til fil. Anskaffelsesdato ikke gitt. (" + s_propnavn + ") ");
                            }
                            if (i_propno.ToString() == null || (i_propno.ToString() != null && i_propno.ToString().Trim() == String.Empty))
                            {
                                throw new Exception("Kunne ikke skrive til fil. Objektid ikke gitt. (" + s_propnavn + ") ");
                            }
                            if (s_lifetm == null || (s_lifetm != null && s_lifetm.Trim() == String.Empty))
                            {
                                throw new Exception("Kunne ikke skrive til fil. Levetid ikke gitt. (" + s_propnavn + ") ");
                            }


                            s_lifetm = s_lifetm.Replace(',', '.');
                            s_avsksats = s_avsksats.Replace(',', '.');

                            // Descr here and Txt in the voucher get the row's own navn, not the
                            // equipment-based name used in messages.
                            dSw.WriteLine("@Prop (=PropNo, Descr, PropClNo, PurcAm, PurcDt, LifeTm, WoRt)");
                            dSw.WriteLine("\"" + i_propno + "\" \"" + s_propname + "\" \"" + s_avsktype + "\" \"" + s_purcam + "\" \"" + d_puren.ToString("yyyyMMdd") + "\" \"" + s_lifetm + "\" \"" + s_avsksats + "\" ");
                            dSw.WriteLine("@WaBnd (ValDt, Descr, SrcTp)");
                            dSw.WriteLine("\"" + System.DateTime.Now.ToString("yyyyMMdd") + "\" \"Import av bilagsdata for driftsmidler fra DravoRia\" \"31\"");
                            dSw.WriteLine("@WaVo  (VoNo, VoDt, ValDt, VoTp, Txt, DbAcNo, DbAcCl, CrAcNo, CrAcCl, Am, Sup, PropPrc)");
                            // Every asset's voucher carries the same l_voucherno, the acquisition
                            // date as both voucher and value date, class "4" on both sides, the
                            // purchase price, and the supplier code from lev_k.
                            dSw.WriteLine("\"" + l_voucherno + "\" \"" + d_puren.ToString("yyyyMMdd") + "\" \"" + d_puren.ToString("yyyyMMdd") + "\" \"61\" \"" + s_propname + "\" \"" + i_propno + "\" \"4\" \"" + i_propno + "\" \"4\" \"" + s_purcam + "\" \"" + s_sup + "\" \"1\"");
                        }

                        dSw.WriteLine("@FIRM_END(" + s_vismaclientnumber + ")");
                        dSw.Close();
                    }
                    ds.Dispose();
                }
                else
                {
                    throw new Exception("Kunne ikke skrive til fil. Ingen filsti gitt for edi - fil.");
                }
            }
            catch (Exception er)
            {
                // Any error, including one raised partway through the writing pass, becomes the
                // returned message.
                s_Response = er.Message;
            }
            return s_Response;
        }

        /// <summary>
        /// Exports the resources of one work order into two files: cost lines and payroll lines.
        /// Project, activity type, department, work-order number and name come from the first row
        /// of t24jobb_historikk. Returns "OK", a validation message or a settings message. An empty
        /// folder, a file error or a row-writer exception propagates to the caller instead.
        /// </summary>
        public static string sendWOdata(
            DataSet ds_object
            )
        {
            string s_Response = "OK";
            string s_EDIpath = string.Empty;
            string s_filenavn = "kostnadsdata";
            string s_filenavn2 = "lonn";
            string s_vismaprosjekt = "";
            string s_lonnsart = "";
            string s_department = "";
            string s_woruta = "";
            string s_woname = "";
            StreamWriter oSw;
            StreamWriter oSw1;

            try
            {
                // Any exception here, including a missing t24jobb_historikk table, is returned as
                // its message before any file is opened. With no rows the values stay empty and
                // the export goes on without these checks.
                DataTable dtJobbHist = ds_object.Tables["t24jobb_historikk"];

                if (dtJobbHist.Rows.Count > 0)
                {
                    // prosjekt_k, egenskap1, jobbkat_k and altjobb_k are each required, checked in
                    // that order; the first empty one stops the export.
                    s_vismaprosjekt = dtJobbHist.Rows[0]["prosjekt_k"].ToString();
                    if (s_vismaprosjekt.Length <= 0)
                    {
                        throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for prosjekt ikke oppgitt.");
                    }

                    s_lonnsart = dtJobbHist.Rows[0]["egenskap1"].ToString();
                    if (s_lonnsart.Length <= 0)
                    {
                        throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for aktivitetstype ikke oppgitt.");
                    }

                    s_department = dtJobbHist.Rows[0]["jobbkat_k"].ToString();
                    if (s_department.Length <= 0)
                    {
                        throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for ansvarlig avdeling ikke oppgitt.");
                    }

                    s_woruta = dtJobbHist.Rows[0]["altjobb_k"].ToString();
                    if (s_woruta.Length <= 0)
                    {
                        throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for arbeidsordrenummer ikke oppgitt.");
                    }

                    s_woname = dtJobbHist.Rows[0]["navn"].ToString();

                    // Names longer than 50 characters are cut to their first 48; names of 49 or 50
                    // characters are kept whole.
                    if (s_woname.Length > 50)
                        s_woname = s_woname.Substring(0, 48);
                }
            }
            catch (Exception er)
            {
                return er.Message;
            }

            // Only the folder is read; this export does not use the client number.
            try { s_EDIpath = cStartData.VismaEDIPath; }
            catch (Exception e)
            {
                s_Response = e.Message;
                return "Lagring avbrutt! \n\nKunne ikke skrive filer til Visma - Feil ved henting av filsti for edi - fil.";
            }

            // Unlike the checks above, an empty folder throws out of the method instead of
            // returning a message.
            if (s_EDIpath != null && s_EDIpath.Trim() != String.Empty)
            {
                if (s_EDIpath.Substring(s_EDIpath.Length - 1, 1) != "\\")
                {
                    s_EDIpath = s_EDIpath + "\\";
                }


                // Each name reads the clock separately, so a second boundary between the two calls
                // can give the pair different stamps.
                s_filenavn = System.DateTime.Now.ToString("yyMMddHHmmss") + s_filenavn;
                s_filenavn2 = System.DateTime.Now.ToString("yyMMddHHmmss") + s_filenavn2;

                s_filenavn = s_EDIpath + s_filenavn + ".edi";
                s_filenavn2 = s_EDIpath + s_filenavn2 + ".edi";

                // The cost writer opens before the try; the payroll writer starts as null so the
                // finally block closes only writers that were actually opened. An exception from a
                // row writer propagates after both are closed.
                oSw = new StreamWriter(s_filenavn, true, System.Text.Encoding.Default);
                oSw1 = null;
                try
                {
                oSw1 = new StreamWriter(s_filenavn2, true, System.Text.Encoding.Default);

                // The AllResourcesInOneList setting chooses between one combined resource table
                // and three tables split by kind.
                if (cStartData.GetJTParameterBool("AllResourcesInOneList") == true)
                {

                    DataTable dt3 = ds_object.Tables["t135ressurser"];

                    // Entydig liste over alle ressurser                        
                    if (dt3.Rows.Count > 0)
                    {
                        // Cost lines are written only for rows of type P, R or D. Then every row
                        // of the same table, whatever its type, also gets a payroll line, which
                        // requires person_k on each row.
                        foreach (DataRow dr in dt3.Rows)
                        {
                            string restype = dr["restype"].ToString();
                            if (restype == "P" || restype == "R" || restype == "D")
                            {
                                s_Response = sendCostData(
                                    dr,
                                    s_lonnsart,
                                    s_vismaprosjekt,
                                    s_department,
                                    s_woruta,
                                    s_woname,
                                    restype,
                                    ref oSw);
                            }
                        }
                        foreach (DataRow dr in dt3.Rows)
                        {
                            s_Response = sendPayRollArticles(
                                     dr,
                                     s_lonnsart,
                                     s_vismaprosjekt,
                                     s_woruta,
                                     ref oSw1);
                        }
                    }
                }
                else
                {
                    // All rows of t135ressurser_d, and below all rows of t135ressurser_p, become
                    // cost lines with their own restype.
                    DataTable dt1 = ds_object.Tables["t135ressurser_d"];

                    // Dersom materiell
                    if (dt1.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt1.Rows)
                        {
                            string restype = dr["restype"].ToString();
                            s_Response = sendCostData(
                                dr,
                                s_lonnsart,
                                s_vismaprosjekt,
                                s_department,
                                s_woruta,
                                s_woname,
                                restype,
                                ref oSw);
                        }
                    }

                    DataTable dt = ds_object.Tables["t135ressurser_p"];

                    //Dersom personell
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            string restype = dr["restype"].ToString();
                            s_Response = sendCostData(
                                dr,
                                s_lonnsart,
                                s_vismaprosjekt,
                                s_department,
                                s_woruta,
                                s_woname,
                                restype,
                                ref oSw);

                        }
                    }

                    DataTable dt2 = ds_object.Tables["t135ressurser_r"];

                    // Dersom utstyr
                    if (dt2.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt2.Rows)
                        {
                            // In t135ressurser_r, a kode longer than three characters gives a cost
                            // line. A shorter code, such as "12", gives a payroll line with that
                            // code as the pay type.
                            string kode = dr["kode"].ToString();
                            if (kode.Length > 3)
                            {
                                string restype = dr["restype"].ToString();
                                s_Response = sendCostData(
                                    dr,
                                    s_lonnsart,
                                    s_vismaprosjekt,
                                    s_department,
                                    s_woruta,
                                    s_woname,
                                    restype,
                                    ref oSw);
                            }
                            else
                            {
                                s_Response = sendPayRollArticles(
                                       dr,
                                       s_lonnsart,
                                       s_vismaprosjekt,
                                       s_woruta,
                                       ref oSw1);
                            }
                        }
                    }
                }
                }
                finally
                {
                    oSw.Close();
                    if (oSw1 != null)
                        oSw1.Close();
                }
            }
            else
            {
                throw new Exception("Lagring avbrutt! \n\nKunne ikke skrive filer til Visma - Ingen filsti gitt for edi - fil.");
            }


            // Holds the last row writer's result, or "OK" when no rows were written.
            return s_Response;
            
        }
        /// <summary>
        /// Returnerer personellrader
        /// </summary>
        private static string sendPayRollArticles(DataRow drow, string s_activity, string s_project, string s_wonumber, ref StreamWriter stream)
        {
            // Writes one semicolon-separated payroll line of seventeen fields and returns "OK"; a
            // row without person_k throws instead. Only person_k, kode and antall come from the
            // row. Project and work-order number come from the arguments; every other field is a
            // fixed zero, zero amount or empty quoted string.
            string separator = ";";
            if (!(drow["person_k"].ToString().Length > 0))
            {
                throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for person for lønnsartikkel ikke oppgitt.");
            }
            // 1Soa0
            string fixed1 = "0";
            // 2Soa0
            string fixed2 = "0";

            // 3Person_k
            string empno = drow["person_k"].ToString();
            // 4Lønnsart
            string paycd = drow["kode"].ToString();
            // Timebel
            string baspay = "0,00";
            // The constant amounts go through the same normalisation as the hours: comma to point,
            // whitespace removed, giving "0.00".
            baspay = baspay.Replace(",", ".");
            baspay = System.Text.RegularExpressions.Regex.Replace(baspay, @"\s+", "");

            // Antall
            string hrs = drow["antall"].ToString();
            // An empty antall (DBNull gives an empty string) becomes 0.00; otherwise the value
            // gets two decimals in the current culture. Under a comma-decimal, space-grouping
            // culture, 1234.5 formats as "1 234,50" and the two steps below turn it into
            // "1234.50".
            if (!(hrs.Length > 0))
            {
                hrs = 0.00.ToString("N2");
            }
            else
            {
                hrs = Convert.ToDouble(drow["antall"]).ToString("N2");
            }
            hrs = hrs.Replace(",", ".");
            hrs = System.Text.RegularExpressions.Regex.Replace(hrs, @"\s+", "");

            // Beløp
            string amt = "0,00";
            amt = amt.Replace(",", ".");
            amt = System.Text.RegularExpressions.Regex.Replace(amt, @"\s+", "");

            // Sats
            string rate = "0,00";
            rate = rate.Replace(",", ".");
            rate = System.Text.RegularExpressions.Regex.Replace(rate, @"\s+", "");


            // Kommentar
            string cmnt = "0";
            // Status
            string selected = "0";
            // Beskriv1
            string descr1 = "\"\"";
            // Prosjekt
            string projno = s_project;
            // Jobb
            string jobno = s_wonumber;
            // Beskriv2
            string descr2 = "\"\"";
            // Beskriv3
            string descr3 = "\"\"";
            // Beskriv4
            string descr4 = "\"\"";
            // Dagrapport
            string dayid = "0";




            // Field order differs from declaration order: rate is written before amt.
            stream.WriteLine(
                fixed1 + separator +
                fixed2 + separator +
                empno + separator +
                paycd + separator +
                baspay + separator +
                hrs + separator +
                rate + separator +
                amt + separator +
                cmnt + separator +
                selected + separator +
                descr1 + separator +
                projno + separator +
                jobno + separator +
                descr2 + separator +
                descr3 + separator +
                descr4 + separator +
                dayid);
            return "OK";
        }


        /// <summary>
        /// Returnerer ressurs/kostnadsrader. 
        /// </summary>
        private static string sendCostData(
            DataRow drow,
            string s_activity,
            string s_project,
            string s_department,
            string s_wonumber,
            string s_woname,
            string s_restype,
            ref StreamWriter stream
            )
        {
            // Writes one comma-separated cost line of thirty fields and returns "OK". Type P rows
            // must have person_k. Every row needs a dato that Convert.ToDateTime accepts, since it
            // is converted three times below.
            string separator = ",";
            string empno = drow["person_k"].ToString();
            if (s_restype == "P" && empno.Length <= 0)
            {
                throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for person for personelltimer ikke oppgitt.");
            }
            string fixed1 = "1";    // Soa
            // The date formatted as dd.MM.yyyy fills three fields: dato, the field held in woname,
            // and dato2. The work-order name itself goes into ownerno.
            string dato = Convert.ToDateTime(drow["dato"]).ToString("dd.MM.yyyy");        // Dato
            string jobno = s_wonumber;                              // Jobb
            string woname = Convert.ToDateTime(drow["dato"]).ToString("dd.MM.yyyy");
            string department = "24";
            // The work-order name is the only value from the arguments that is wrapped in double
            // quotes.
            string ownerno = "\"" + s_woname + "\"";
            string woloc = s_department;
            string projno = s_project;         // Prosjekt

            string depr = "1130";

            // Activity type "2" selects 6541 for this field; any other value, including an empty
            // one, keeps 1130.
            if (s_activity == "2")
            {
                depr = "6541";
            }

            string resorg = "2965";
            string acttp = "2";
            string accln = "0";
            string prodno = "0";
            string status = "0";
            string hrrt = "0.000000";                       // Timesats
            // basval_pris gets six decimals and is normalised like the other numbers: 450 becomes
            // "450,000000" under a comma culture and then "450.000000". An empty price stays
            // "0.000000".
            if (drow["basval_pris"].ToString().Length > 0)
            {
                hrrt = Convert.ToDouble(drow["basval_pris"]).ToString("N6");
            }
            hrrt = hrrt.Replace(",", ".");
            hrrt = System.Text.RegularExpressions.Regex.Replace(hrrt, @"\s+", "");



            string rate = "0";                                  // Enhetspris
            string dato2 = Convert.ToDateTime(drow["dato"]).ToString("dd.MM.yyyy");
            string intprice = "0";

            string qty = "";
            // Type D rows always get a quantity of 1.000000. Other types use antall with six
            // decimals, or 0.000000 when it is empty.
            if (s_restype != "D")
            {
                qty = drow["antall"].ToString();
                if (!(qty.Length > 0))
                {
                    qty = 0.00.ToString("N6");
                }
                else
                {
                    qty = Convert.ToDouble(drow["antall"]).ToString("N6");
                }
            }
            else
            {
                qty = 1.00.ToString("N6");
            }
            qty = qty.Replace(",", ".");
            qty = System.Text.RegularExpressions.Regex.Replace(qty, @"\s+", "");
            string transfact = "\"\"";
            string transpred = "1";
            string affact = "0";
            string auto = "\"\"";
            string suppinv = "0";
            // transdisc repeats the activity type and transcr the person code, which is empty for
            // non-P rows without one.
            string transdisc = s_activity;
            string transcr = empno;
            string purcpries = "";
            // P and D rows write "0" here; any other type writes the row's kode.
            if (s_restype == "P" || s_restype == "D")
            {
                purcpries = "0";
            }
            else
            {
                purcpries = drow["kode"].ToString();
            }
            string categ = "0";
            string wrntshp = "0";
            string visalaw = "0";

            stream.WriteLine(
                fixed1 + separator +
                dato + separator +
                jobno + separator +
                woname + separator +
                department + separator +
                ownerno + separator +
                woloc + separator +
                projno + separator +
                depr + separator +
                resorg + separator +
                acttp + separator +
                accln + separator +
                prodno + separator +
                status + separator +
                hrrt + separator +
                rate + separator +
                dato2 + separator +
                intprice + separator +
                qty + separator +
                transfact + separator +
                transpred + separator +
                affact + separator +
                auto + separator +
                suppinv + separator +
                transdisc + separator +
                transcr + separator +
                purcpries + separator +
                categ + separator +
                wrntshp + separator +
                visalaw);

            return "OK";
        }
        /// <summary>
        /// Runs the stored procedure named by the NISOkoStoredProcProjects parameter. Problems are
        /// reported only through user messages; the return value is "OK" whenever the method
        /// returns.
        /// </summary>
        public static string GetNISOkoProjects(cDBConn conn)
        {
            string s_Response = "OK";
            string s_StoredProc = "";

            s_StoredProc = cStartData.GetJTParameter("NISOkoStoredProcProjects");

            // A missing or empty parameter only shows a message; nothing is executed.
            if (s_StoredProc == null || s_StoredProc.Length == 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOCANNOTFETCHPROJECTS"));
            }
            else
            {

                string s_StoredRes = "OK";

                try
                {
                    int i_RcdCnt = 0;

                    // The call has one output parameter, sResult (varchar2, size 500). It succeeds
                    // only when execution returns "OK" and the trimmed output contains "SUCCESS"
                    // anywhere. Output "IMPORT SUCCESS" passes; output "ERROR" is raised as a
                    // cDBException.
                    conn.NewStoredProcedureCommand(s_StoredProc);
                    conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                    s_StoredRes = conn.ExecuteStoredProcedureSQL(ref i_RcdCnt);
                    if (s_StoredRes != "OK")
                    {
                        throw new cDBException(s_StoredRes);
                    }
                    // A null output fails at Trim and is handled by the general exception branch
                    // below.
                    s_StoredRes = (string)conn.GetOutParameter("sResult");
                    s_StoredRes = s_StoredRes.Trim();
                    if (s_StoredRes.IndexOf("SUCCESS") == -1)
                    {
                        throw new cDBException(s_StoredRes);
                    }
                }
                catch (cDBException er)
                {
                    // Database errors are shown with this procedure's own text key followed by the
                    // exception's JTMessage; other exceptions go to
                    // cUserMessage.ExceptionHandling.
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOERRORFETCHPROJECTS") + "\n\n" + er.JTMessage);
                }
                catch (Exception er)
                {
                    cUserMessage.ExceptionHandling(er);
                }
            }


            return s_Response;
        }

        /// <summary>
        /// Same sequence as GetNISOkoProjects, using the NISOkoStoredProcPersons parameter and the
        /// PERSONS message keys.
        /// </summary>
        public static string GetNISOkoPersons(cDBConn conn)
        {
            string s_Response = "OK";
            string s_StoredProc = "";

            s_StoredProc = cStartData.GetJTParameter("NISOkoStoredProcPersons");

            if (s_StoredProc == null || s_StoredProc.Length == 0)
            {

                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOCANNOTFETCHPERSONS"));
            }
            else
            {

                string s_StoredRes = "OK";

                try
                {
                    int i_RcdCnt = 0;

                    // Succeeds only when execution returns "OK" and the trimmed sResult output
                    // contains "SUCCESS"; anything else is shown to the user.
                    conn.NewStoredProcedureCommand(s_StoredProc);
                    conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                    s_StoredRes = conn.ExecuteStoredProcedureSQL(ref i_RcdCnt);
                    if (s_StoredRes != "OK")
                    {
                        throw new cDBException(s_StoredRes);
                    }
                    s_StoredRes = (string)conn.GetOutParameter("sResult");
                    s_StoredRes = s_StoredRes.Trim();
                    if (s_StoredRes.IndexOf("SUCCESS") == -1)
                    {
                        throw new cDBException(s_StoredRes);
                    }
                }
                catch (cDBException er)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOERRORFETCHPERSONS") + "\n\n" + er.JTMessage);
                }
                catch (Exception er)
                {
                    cUserMessage.ExceptionHandling(er);
                }
            }


            return s_Response;
        }

        /// <summary>
        /// Same sequence as GetNISOkoProjects, using the NISOkoStoredProcSpareParts parameter and
        /// the SPAREPARTS message keys.
        /// </summary>
        public static string GetNISOkoSpareParts(cDBConn conn)
        {
            string s_Response = "OK";
            string s_StoredProc = "";

            s_StoredProc = cStartData.GetJTParameter("NISOkoStoredProcSpareParts");

            if (s_StoredProc == null || s_StoredProc.Length == 0)
            {

                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOCANNOTFETCHSPAREPARTS"));
            }
            else
            {

                string s_StoredRes = "OK";

                try
                {
                    int i_RcdCnt = 0;

                    // Succeeds only when execution returns "OK" and the trimmed sResult output
                    // contains "SUCCESS"; a null output reaches the general exception handler.
                    conn.NewStoredProcedureCommand(s_StoredProc);
                    conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                    s_StoredRes = conn.ExecuteStoredProcedureSQL(ref i_RcdCnt);
                    if (s_StoredRes != "OK")
                    {
                        throw new cDBException(s_StoredRes);
                    }
                    s_StoredRes = (string)conn.GetOutParameter("sResult");
                    s_StoredRes = s_StoredRes.Trim();
                    if (s_StoredRes.IndexOf("SUCCESS") == -1)
                    {
                        throw new cDBException(s_StoredRes);
                    }
                }
                catch (cDBException er)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOERRORFETCHSPAREPARTS") + "\n\n" + er.JTMessage);
                }
                catch (Exception er)
                {
                    cUserMessage.ExceptionHandling(er);
                }
            }

            // Always "OK"; callers learn of failures only through the messages shown above.
            return s_Response;
        }
    }
}
