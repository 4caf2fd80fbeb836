/*
 * Builds text export files for an accounting system and starts three import stored procedures. The
 * supplier, invoice and fixed-asset exports each work the same way. They read a folder from
 * cStartData.VismaEDIPath and a client number from cStartData.VismaClientNumber, add a trailing
 * backslash if needed, and name the file with a yyMMddHHmmss stamp plus a fixed word. Each one
 * wraps its records between @FIRM_BEGIN and @FIRM_END lines and hands back "OK" or an error text
 * instead of throwing. The invoice and fixed-asset exports read rows through a DatabaseHandler and
 * check every row in a first pass before the file is opened. sendWOdata writes a cost file and a
 * payroll file through two private helpers and lets their exceptions escape, while the GetNISOko
 * methods report outcomes through cUserMessage.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.IO;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace FDVLib
{
	#region ... cIntegrationVisma ...

    /// <summary>
    /// All members are static and share no fields. The only thing they have in common is the
    /// configuration read from cStartData, so no set-up call is needed before using any of them.
    /// </summary>
    public class cIntegrationVisma
    {
        #region ... sendSupplier ...
            /// <summary>
            /// Method to create Visma EDI-file for suppliers in DravoRia
            /// </summary>
            /// <param name="s_suppcode">Supplier number (Leverandørnummer)</param>
            /// <param name="s_suppname">Supplier name (Leverandørnavn)</param>
            /// <param name="s_suppaddr1">Supppier address1 (Addresse1)</param>
            /// <param name="s_suppaddr2">Supppier address2 (Addresse2)</param>
            /// <param name="s_suppaddr3">Supppier address3 (Postnr)</param>
            /// <param name="s_suppaddr4">Supppier address4 (Postalkode)</param>          
            /// <returns>Return value as string, OK = success, Else failed</returns>
            public static string sendSupplier(string s_suppcode, string s_suppname, string s_suppaddr1, 
                                              string s_suppaddr2, string s_suppaddr3, string s_suppaddr4)
            {
                // Filled from configuration below. A null, empty or blank value leads to the
                // exception in the final else branch, which the outer catch turns into the
                // returned text.
                string EdiPath = string.Empty;
                string VismaClientNr = string.Empty;
                // Base name only. The timestamp is put in front and ".edi" after it, giving a
                // twelve-digit stamp followed by "Leverandor.edi".
                string filename = "Leverandor";
                // Becomes the method's result. It stays "OK" unless the outer catch replaces it
                // with an exception message.
                string s_success = "OK";

                try
                {
                    #region ... control i_variables ...
                    // A null, empty or blank supplier code stops the export before any
                    // configuration is read. The other five values are not checked, and a null one
                    // is written as an empty quoted field because string concatenation treats null
                    // as empty.
                    if (s_suppcode == null || (s_suppcode != null && s_suppcode.Trim() == string.Empty))
                    {
                        throw new Exception("Kunne ikke skrive til fil. Ingen leverandørkode er gitt.");
                    }

                    #endregion

                    #region ... Setting all values ...

                    // Path to edi file
                     try
                    {
                        // A failure while reading this setting returns the fixed text at once
                        // instead of passing through the outer catch. The caller therefore sees
                        // this message, not the underlying exception's.
                        EdiPath = cStartData.VismaEDIPath;
                    }
                    catch (Exception x)
                    {
                        s_success = x.Message;
                        return "Kunne ikke skrive til fil. Feil ved henting av filsti for edi - fil.";
                    }


                    // Client number
                    try
                    {
                        // Uses the same early-return pattern as the path. The client number itself
                        // is not checked for emptiness and is written as read into the @FIRM_BEGIN
                        // and @FIRM_END lines.
                        VismaClientNr = cStartData.VismaClientNumber;
                    }
                    catch (Exception x)
                    {
                        s_success = x.Message;
                        return "Kunne ikke skrive til fil. Visma klientnummer ikke oppgitt!";
                    }

                    #endregion

                    #region ... Creating edi-file and writing data ...

                    // Create file and write in it
                    if (EdiPath != null && EdiPath.Trim() != string.Empty)
                    {
                        // Makes the folder end in a backslash so the file name joins as a child of
                        // it. For example, "C:\edi" becomes "C:\edi\", while "C:\edi\" is left as
                        // it is.
                        if (EdiPath.Substring(EdiPath.Length - 1, 1) != "\\")
                        {
                            EdiPath = EdiPath + "\\";
                        }

                        // The stamp has one-second resolution, so two supplier exports in the same
                        // second get the same name. Because the writer opens in append mode, the
                        // second export then adds its block to the end of the first file.
                        filename = DateTime.Now.ToString("yyMMddHHmmss") + filename;

                        EdiPath = EdiPath + filename + ".edi";
                        // The second argument, true, opens the file in append mode and creates it
                        // if it does not exist. Text is written in the platform's default
                        // encoding.
                        StreamWriter oFile = new StreamWriter(EdiPath, true, System.Text.Encoding.Default);

                        // The record block is a @FIRM_BEGIN line carrying the client number, a
                        // header naming the fields, one data line, and a closing @FIRM_END with
                        // the same client number.
                        oFile.WriteLine("@FIRM_BEGIN(" + VismaClientNr + ")");
                        // Field list for the data line below. The six values must follow the same
                        // order as these six names.
                        oFile.WriteLine("@Actor (=SupNo, Nm, Ad1, Ad2, Pno, Parea)");
                        // Each value is wrapped in double quotes and separated from the next by
                        // one space, e.g. "100" "Name" "" "" "" "".
                        oFile.WriteLine("\"" + s_suppcode + "\" \"" + s_suppname + "\" \"" + s_suppaddr1 + "\" \"" + s_suppaddr2 + "\" \"" + s_suppaddr3 + "\" \"" + s_suppaddr4 + "\"");

                        oFile.WriteLine("@FIRM_END(" + VismaClientNr + ")");
                        oFile.Close();
                    }
                    else
                    {
                        // Reached when the configured folder is null, empty or blank. The message
                        // reaches the caller through the outer catch.
                        throw new Exception("Kunne ikke skrive til fil. Ingen filsti gitt for edi - fil.");
                    }

                    #endregion
                }
                catch (Exception x)
                {
                    // Every exception inside the try ends here, including the validation throws,
                    // and its message becomes the result. Callers must compare the result with
                    // "OK" to detect success.
                    s_success = x.Message;
                }

                return s_success;

            }
            #endregion

        #region ... sendInnvoice ...
            public static string sendInnvoice(int i_objectid, string s_voucherno, DateTime d_voucherdate,
                                                DateTime d_duedate, string s_supplier, DatabaseHandler conn, out string s_filnavn)
            {
                string EdiPath = string.Empty, VismaClientNr = string.Empty;
                string filename = "Faktura";
                string s_success = "OK";

                string s_deb = string.Empty;
                string s_deb_class = string.Empty;
                string s_deb_mva = string.Empty;
                string s_crd = string.Empty;
                string s_crd_class = string.Empty;
                string s_crd_mva = string.Empty;
                string s_act = string.Empty;                
                string s_koststed = string.Empty;
                string s_bilagsart = string.Empty;
                string s_tekst = string.Empty;
                // Parsed amount of the current row. Its sign decides which side is debited, and
                // the column must parse as a number or the whole export stops.
                double s_loc_amount = 0;
                string s_interimsaccno = string.Empty;
                string s_interimsavg = string.Empty;
                string s_referanse = string.Empty;
                string s_avg = string.Empty;
                // Absolute value of s_loc_amount, which is the amount actually written; e.g.
                // -250.5 becomes 250.5.
                double dLocalAmount = 0.0;
                // Text form of dLocalAmount with a period as decimal separator. It is written
                // twice per line, as Am and as CurAm.
                string s_loc_amount_write = string.Empty;

                // An out parameter must be assigned on every path, including the early returns for
                // configuration errors, so it is cleared before anything can fail.
                s_filnavn = "";

                try
                {

                    #region ... control i_variables ...
                    // A null, empty or blank voucher number stops the export before any database
                    // access.
                    if (s_voucherno == null || (s_voucherno != null && s_voucherno.Trim() == string.Empty))
                    {
                        throw new Exception("Kunne ikke skrive til fil. Bilagsnummer ikke gitt.");
                    }

                    if (d_voucherdate.ToString() == null || (d_voucherdate.ToString() != null && d_voucherdate.ToString().Trim() == string.Empty))
                    {
                        throw new Exception("Kunne ikke skrive til fil. Bilagsdato ikke gitt.");
                    }

                    if (i_objectid.ToString() == null || (i_objectid.ToString() != null && i_objectid.ToString().Trim() == string.Empty))
                    {
                        throw new Exception("Kunne ikke skrive til fil. Objectid ikke gitt. Systemet er avhengig av denne for å finne bilagslinjer.");
                    }

                    #endregion

                    #region ... Setting all values ...

                    // Path to edi file
                    try
                    {
                        // As in sendSupplier, a failure reading the folder returns a fixed message
                        // immediately, skipping the outer catch.
                        EdiPath = cStartData.VismaEDIPath;
                    }
                    catch (Exception x)
                    {
                        s_success = x.Message;
                        return "Kunne ikke skrive til fil. Feil ved henting av filsti for edi - fil.";
                    }


                    // Client number
                    try
                    {
                        // Also returns a fixed message at once. The client number goes unchecked
                        // into the @FIRM lines.
                        VismaClientNr = cStartData.VismaClientNumber;
                    }
                    catch (Exception x)
                    {
                        s_success = x.Message;
                        return "Kunne ikke skrive til fil. Visma klientnummer ikke oppgitt!";
                    }

                    #endregion

                    #region ... Creating edi-file and writing data ...

                    // Create file and write in it
                    if (EdiPath != null && EdiPath.Trim() != string.Empty)
                    {
                        // Same trailing-backslash rule as in sendSupplier.
                        if (EdiPath.Substring(EdiPath.Length - 1, 1) != "\\")
                        {
                            EdiPath = EdiPath + "\\";
                        }

                        // One-second stamp, so two exports within the same second share a file
                        // name and the second appends its block to the first file.
                        filename = DateTime.Now.ToString("yyMMddHHmmss") + filename;

                        EdiPath = EdiPath + filename + ".edi";

                        // Receives the query result under the table name "Bilagslinje", which the
                        // code below looks up by that name.
                        DataSet ds_object = new DataSet();

                        // Joins voucher lines (t156) to their voucher (t155) by objectid and keeps
                        // those of i_objectid; because i_objectid is an int, only digits are
                        // concatenated into the SQL. The column aliases are the names each row is
                        // read by below. The returned status text replaces s_success, so a
                        // successful query leaves it "OK".
                        s_success = conn.GetDataSet(ds_object, "Bilagslinje", "select t155.interimkonto interimkonto, t155.interimavg_kode interimavg_kode, "
                                                                                     + "t156.arts_kode art, t156.aktivitets_kode konto, "
                                                                                     + "t156.tekst tekst, t156.belop lokal_belop, t156.avgifts_kode avgift, t156.bestref_k, "
                                                                                     + "t156.objekt_kode kostnadssted from t156konteringselement t156, t155konteringsbilag t155 "
                                                                                     + "where t156.objectid = t155.objectid and t156.objectid = " + i_objectid);

                        // Any status other than "OK" is raised as a DatabaseException, so its text
                        // becomes the result through the matching catch.
                        if (s_success != "OK")
                        {
                            throw (new DatabaseException(s_success));
                        }

                        // With no rows nothing is written and no file is created. s_filnavn stays
                        // empty and the result is still "OK".
                        if (ds_object.Tables.Count > 0 && ds_object.Tables["Bilagslinje"] != null && ds_object.Tables["Bilagslinje"].Rows.Count > 0)
                        {
                            // First pass validates every row before the file exists, so a row
                            // failing these checks leaves no partial file behind.
                            foreach (DataRow row in ds_object.Tables["Bilagslinje"].Rows)
                            {
                                s_bilagsart  = row["art"].ToString();
                                s_loc_amount = Convert.ToDouble(row["lokal_belop"].ToString());

                                #region control of value

                                // A blank voucher type (art) stops the whole export, not just this
                                // row.
                                if (s_bilagsart == null || (s_bilagsart != null && s_bilagsart.Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Bilagsart ikke gitt.");
                                }
                                if (s_loc_amount.ToString() == null || (s_loc_amount.ToString() != null && s_loc_amount.ToString().Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Beløp i lokal valuta ikke gitt.");
                                }
                                #endregion 
                            }

                            // Opened only once every row has passed the checks above.
                            StreamWriter oFile = new StreamWriter(EdiPath, true, System.Text.Encoding.Default);

                            oFile.WriteLine("@FIRM_BEGIN(" + VismaClientNr + ")");
                            // Batch header, followed by its single data line. That line holds the
                            // due date as yyyyMMdd, then the fixed literals "1", a description and
                            // "31" in the Att, Descr and SrcTp positions.
                            oFile.WriteLine("@WaBnd (ValDt, Att, Descr, SrcTp)");
                            oFile.WriteLine("\"" + d_duedate.ToString("yyyyMMdd") + "\" \"1\" \"Import av fakturadata fra DravoRia\" \"31\"");
                            // Declares the twenty fields of every voucher line. The WriteLine in
                            // the loop below supplies exactly twenty quoted values in this order,
                            // so a field added here needs a value at the same position there.
                            oFile.WriteLine("@WaVo  (VoNo, PrevVoNo, VoDt, VoTp, Txt, DbAcNo, DbAcCl, DbTxCd, CrAcNo, CrAcCl, CrTxCd, Am, DueDt, ExtRef3, Sup, Cur, ExRt, CurAm, Pri, R2)");
                            // Second pass reads every column it writes and emits one @WaVo line
                            // per row, in the order the query returned them.
                            foreach (DataRow row in ds_object.Tables["Bilagslinje"].Rows)
                            {
                                s_bilagsart  = row["art"].ToString();
                                s_act = row["konto"].ToString();
                                s_loc_amount = Convert.ToDouble(row["lokal_belop"].ToString());                                
                                s_tekst      = row["tekst"].ToString();
                                s_avg        = row["avgift"].ToString();
                                s_referanse  = row["bestref_k"].ToString();
                                s_koststed   = row["kostnadssted"].ToString();
                                s_interimsaccno = row["interimkonto"].ToString();
                                s_interimsavg = row["interimavg_kode"].ToString();

                                #region control of value

                                if (s_bilagsart == null || (s_bilagsart != null && s_bilagsart.Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Bilagsart ikke gitt.");
                                }
                                if (s_loc_amount.ToString() == null || (s_loc_amount.ToString() != null && s_loc_amount.ToString().Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil.     Beløp i lokal valuta ikke gitt.");
                                }


                                #endregion

                                #region beregning

                                // Cleared for each row so no account or VAT code from the previous
                                // row can carry into this one.
                                s_crd_mva = string.Empty;
                                s_deb_mva = string.Empty;
                                s_deb = string.Empty;
                                s_crd = string.Empty;
                                s_deb_class = string.Empty;
                                s_crd_class = string.Empty;

                                // A negative amount reverses the posting: the interim account is
                                // debited, the line's own account (konto) is credited, each keeps
                                // its own VAT code, and the amount is negated. E.g. -250.5 debits
                                // interimkonto, credits konto, amount 250.5. Both sides always use
                                // class "3".
                                if (s_loc_amount < 0)
                                {
                                    s_deb = s_interimsaccno;
                                    s_deb_class = "3";
                                    s_deb_mva = s_interimsavg;
                                    s_crd = s_act;
                                    s_crd_class = "3";
                                    s_crd_mva = s_avg;
                                    dLocalAmount = s_loc_amount * -1;
                                }
                                else
                                {
                                    // Zero and positive amounts take this branch. The line account
                                    // is debited with its VAT code (avgift) against the interim
                                    // account with interimavg_kode; e.g. 100 debits konto and
                                    // credits interimkonto with amount 100.
                                    s_deb = s_act;
                                    s_deb_class = "3";
                                    s_deb_mva = s_avg;                                    
                                    s_crd = s_interimsaccno;
                                    s_crd_class = "3";
                                    s_crd_mva = s_interimsavg;
                                    dLocalAmount = s_loc_amount;
                                }

                                // Convert.ToString applies the current culture without thousands
                                // grouping, so under a comma-decimal culture "250,5" becomes
                                // "250.5" after the replacement.
                                s_loc_amount_write = Convert.ToString(dLocalAmount);
                                s_loc_amount_write = s_loc_amount_write.Replace(',', '.');

                                #endregion

                                // Values in header order: the voucher number twice (VoNo,
                                // PrevVoNo), voucher date, type, text, then debit account, class
                                // and VAT, then credit account, class and VAT. These are followed
                                // by the amount, due date, order reference and supplier, the
                                // literals "47" and "100" for Cur and ExRt, the amount again as
                                // CurAm, "1" for Pri, and the cost centre (kostnadssted) as R2.
                                oFile.WriteLine("\"" + s_voucherno +
                                                "\" \"" + s_voucherno +
                                                "\" \"" + d_voucherdate.ToString("yyyyMMdd") +
                                                "\" \"" + s_bilagsart +
                                                "\" \"" + s_tekst +
                                                "\" \"" + s_deb +
                                                "\" \"" + s_deb_class +
                                                "\" \"" + s_deb_mva +
                                                "\" \"" + s_crd +
                                                "\" \"" + s_crd_class +
                                                "\" \"" + s_crd_mva +
                                                "\" \"" + s_loc_amount_write +
                                                "\" \"" + d_duedate.ToString("yyyyMMdd") +
                                                "\" \"" + s_referanse +
                                                "\" \"" + s_supplier +
                                                "\" \"47" +
                                                "\" \"100" +
                                                "\" \"" + s_loc_amount_write +
                                                "\" \"1" +
                                                "\" \"" + s_koststed + "\" ");
                              
                            }

                            // Closes the block with the same client number used at the start.
                            oFile.WriteLine("@FIRM_END(" + VismaClientNr + ")");
                            oFile.Close();

                            // Set only here, after the file is closed, so a non-empty value means
                            // a complete file was written.
                            s_filnavn = EdiPath;
                        }
                        // Runs on the success path, including when the query returned no rows.
                        ds_object.Dispose();
                    }
                    else
                    {
                        throw new Exception("Kunne ikke skrive til fil. Ingen filsti gitt for edi - fil.");
                    }

                    #endregion

                }
                catch (DatabaseException x)
                {
                    // Carries the status text from GetDataSet. The result is the same as the
                    // general catch would give; this clause only separates the exception type.
                    s_success = x.Message;
                }
                catch (Exception x)
                {
                    s_success = x.Message;
                }

                return s_success;

            }
            #endregion

        #region ... sendDepreciationdata ...
            public static string sendDepreciationdata(DatabaseHandler conn, Int64 l_voucherno)
            {
                string EdiPath = string.Empty, VismaClientNr = string.Empty;
                string filename = "Driftsmidler";
                string s_success = "OK";

                StreamWriter oFile;
                // Holds the asset's objectid negated. That negative number is written as the
                // property number and as both the debit and credit account.
                int i_adkon_k = 0;
                string s_navn = string.Empty;
                string s_adkon = string.Empty;
                string s_objid = string.Empty;
                string s_name = string.Empty;
                string s_ansk_pris = string.Empty;
                string s_pris = string.Empty;
                // Default DateTime, i.e. DateTime.MinValue, until the row's acquisition date is
                // parsed.
                DateTime d_ansk_date = new DateTime();
                // Display name used only in error messages, chosen between the equipment name and
                // the row name. It is not written to the file.
                string dMeroms = string.Empty;
                // Required lifetime text. Its decimal comma is turned into a period before
                // writing.
                string s_levet = string.Empty;

                try
                {
                    #region ... Setting all values ...

                    // Path to edi file
                    try
                    {
                        // Same fixed-message early return as in the other exports.
                        EdiPath = cStartData.VismaEDIPath;
                    }
                    catch (Exception x)
                    {
                        s_success = x.Message;
                        return "Kunne ikke skrive til fil. Feil ved henting av filsti for edi - fil.";
                    }


                    // Client number
                    try
                    {
                        // A failure here also returns a fixed text without reaching the outer
                        // catch.
                        VismaClientNr = cStartData.VismaClientNumber;
                    }
                    catch (Exception x)
                    {
                        s_success = x.Message;
                        return "Kunne ikke skrive til fil. Visma klientnummer ikke oppgitt!";
                    }      
                    #endregion

                    #region ... Creating edi-file and writing data ...

                    // Create file and write in it
                    if (EdiPath != null && EdiPath.Trim() != string.Empty)
                    {
                        // Ensures the folder ends in a backslash before the file name is appended.
                        if (EdiPath.Substring(EdiPath.Length - 1, 1) != "\\")
                        {
                            EdiPath = EdiPath + "\\";
                        }

                        // One-second stamp followed by "Driftsmidler"; exports in the same second
                        // append to one file.
                        filename = DateTime.Now.ToString("yyMMddHHmmss") + filename;

                        EdiPath = EdiPath + filename + ".edi";

                        // Filled under the table name "Individ", which the code below looks up by
                        // that name.
                        DataSet oDS = new DataSet();

                        // Loads only rows whose avskrivning is not null, with navn shortened by
                        // substr to 40 characters. avsksats is computed in SQL as 100 divided by
                        // the levetid expression, rounded to two decimals; a divisor of 4 gives
                        // 25, a divisor of 3 gives 33.33.
                        s_success = conn.GetDataSet(oDS, "Individ", "select objectid, funksjon_objectid, " +
                                                                       "substr(navn,0,40) navn, " +
                                                                       "avskrivning, " +
                                                                       "pris, " +
                                                                       "anskaff_date, " +
                                                                       "lev_k, " +
                                                                       "levetid, " +
                                                                       "round(100/(" + isyDBC.isyNvl("levetid","null") + "),2) avsksats " +
                                                                       "from t243individ where avskrivning is not null");

                        // A non-OK status is raised as a DatabaseException and handled by the
                        // general catch below.
                        if (s_success != "OK")
                        {
                            throw (new DatabaseException(s_success));
                        }

                        // There is no row-count check here. With zero rows the file is still
                        // created, holding only the @FIRM_BEGIN and @FIRM_END lines, and the
                        // result is "OK".
                        if (oDS.Tables.Count > 0 && oDS.Tables["Individ"] != null)
                        {
                            // First pass: every row must have an acquisition date, a depreciation
                            // group and a lifetime before any output is written.
                            foreach (DataRow row in oDS.Tables["Individ"].Rows)
                            {
                                #region control of value

                                s_ansk_pris = string.Empty;
                                i_adkon_k = 0;
                                d_ansk_date = new DateTime();
                                s_ansk_pris = string.Empty;
                                dMeroms = string.Empty;

                                s_ansk_pris = string.Empty;
                                s_levet = string.Empty;             
             
                               
                                s_navn = row["navn"].ToString();                                            

                                // Converted by cFunctions.ObjectIdToInt and negated on the next
                                // line, e.g. 1234 becomes -1234.
                                i_adkon_k = cFunctions.ObjectIdToInt(row["objectid"]);
                                i_adkon_k = i_adkon_k * -1;
                                s_ansk_pris = row["avskrivning"].ToString();

                                s_levet = row["levetid"].ToString();


                                // If the row links to a function object, that object's equipment
                                // name is looked up for use in error messages.
                                s_objid = cFunctions.ObjectIdToString(row["funksjon_objectid"]);

                                if (s_objid.Length > 0)
                                {
                                    // Lookup failures are ignored, so a missing name only affects
                                    // the message text, never the export.
                                    try
                                    {
                                        s_name = cFunctions.EquipmentName(conn, s_objid, false);
                                    }
                                    catch {}

                                }

                                // dMeroms gets s_name when that holds text, otherwise the row's
                                // navn.
                                if (s_name.Length > 0)
                                {
                                    dMeroms = s_name;
                                }
                                else
                                {
                                    dMeroms = s_navn;
                                }

                                try
                                {
                                    // A null date gives an empty string, which Convert.ToDateTime
                                    // rejects. Any unparsable date becomes a specific message
                                    // naming the asset.
                                    d_ansk_date = Convert.ToDateTime(row["anskaff_date"].ToString());
                                }
                                catch
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Anskaffelsesdato ikke gitt. (" + dMeroms + ") ");
                                }

                                // A blank depreciation group stops the whole export, and the
                                // message names the asset.
                                if (s_ansk_pris == null || (s_ansk_pris != null && s_ansk_pris.Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Avskrivningsgruppe ikke gitt. (" + dMeroms + ")");
                                }
                                if (d_ansk_date.ToString() == null || (d_ansk_date.ToString() != null && d_ansk_date.ToString().Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Anskaffelsesdato ikke gitt. (" + dMeroms + ") ");
                                }
                                if (i_adkon_k.ToString() == null || (i_adkon_k.ToString() != null && i_adkon_k.ToString().Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Objektid ikke gitt. (" + dMeroms + ") ");
                                }
                                // Lifetime is required. A null column gives an empty string and
                                // fails here.
                                if (s_levet == null || (s_levet != null && s_levet.Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Levetid ikke gitt. (" + dMeroms + ") ");
                                }

                                #endregion
                            }

                            // Opened in append mode only after all rows have passed the checks.
                            oFile = new StreamWriter(EdiPath, true, System.Text.Encoding.Default);
                            // Written once; every asset's records follow inside this one block.
                            oFile.WriteLine("@FIRM_BEGIN(" + VismaClientNr + ")");

                            // Second pass: for each asset, writes a @Prop header and record, then
                            // a @WaBnd header and record, then a @WaVo header and record. Each
                            // asset therefore carries all three headers.
                            foreach (DataRow row in oDS.Tables["Individ"].Rows)
                            {
                                i_adkon_k = 0;
                                s_navn = string.Empty;
                                s_ansk_pris = string.Empty;
                                d_ansk_date = new DateTime();
                                dMeroms = string.Empty;
                                // Supplier code (lev_k), written in the Sup field of the voucher.
                                string s_manu = string.Empty;

                                // Read again from the row and negated further down before it is
                                // written.
                                i_adkon_k = cFunctions.ObjectIdToInt(row["objectid"]);
                                s_navn = row["navn"].ToString();

                                s_objid = cFunctions.ObjectIdToString(row["funksjon_objectid"]);

                                if (s_objid.Length > 0)
                                {
                                    try
                                    {
                                        s_name = cFunctions.EquipmentName(conn, s_objid, false);
                                    }
                                    catch { }

                                }

                                if (s_name.Length > 0)
                                {
                                    dMeroms = s_name;
                                }
                                else
                                {
                                    dMeroms = s_navn;
                                }

                                // Depreciation group, written in PropClNo.
                                s_ansk_pris = row["avskrivning"].ToString();
                                // Price text from the row, written twice, as PurcAm and Am. The
                                // comma replacement turns e.g. "1500,50" into "1500.50".
                                s_pris = row["pris"].ToString();
                                s_pris = s_pris.Replace(',','.');

                                s_levet = row["levetid"].ToString();

                                // Rate computed by the query, written as WoRt after its comma is
                                // replaced.
                                s_adkon = row["avsksats"].ToString();

                                s_manu  = row["lev_k"].ToString();

                                try
                                {
                                    // Same parse and same message as in the first pass.
                                    d_ansk_date = Convert.ToDateTime(row["anskaff_date"].ToString());
                                }
                                catch
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Anskaffelsesdato ikke gitt. (" + dMeroms + ") ");
                                }
                                // The written number is negative, e.g. objectid 1234 is exported
                                // as -1234.
                                i_adkon_k = i_adkon_k * -1;

                                if (s_ansk_pris == null || (s_ansk_pris != null && s_ansk_pris.Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Avskrivningsgruppe ikke gitt. (" + dMeroms + ")");
                                }
                                if (d_ansk_date.ToString() == null || (d_ansk_date.ToString() != null && d_ansk_date.ToString().Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Anskaffelsesdato ikke gitt. (" + dMeroms + ") ");
                                }
                                if (i_adkon_k.ToString() == null || (i_adkon_k.ToString() != null && i_adkon_k.ToString().Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Objektid ikke gitt. (" + dMeroms + ") ");
                                }
                                if (s_levet == null || (s_levet != null && s_levet.Trim() == string.Empty))
                                {
                                    throw new Exception("Kunne ikke skrive til fil. Levetid ikke gitt. (" + dMeroms + ") ");
                                }

                                // Decimal commas become periods, e.g. "33,33" becomes "33.33",
                                // matching the price handling above.
                                s_levet = s_levet.Replace(',','.');
                                s_adkon = s_adkon.Replace(',','.');

                                // Seven fields: number, description, group, purchase amount,
                                // purchase date, lifetime and rate. The data line below supplies
                                // them in this order and writes navn, not dMeroms, as the
                                // description.
                                oFile.WriteLine("@Prop (=PropNo, Descr, PropClNo, PurcAm, PurcDt, LifeTm, WoRt)");
                                oFile.WriteLine("\"" + i_adkon_k + 
                                                "\" \"" + s_navn + 
                                                "\" \"" + s_ansk_pris + 
                                                "\" \"" + s_pris + 
                                                "\" \"" + d_ansk_date.ToString("yyyyMMdd") + 
                                                "\" \"" + s_levet + 
                                                "\" \"" + s_adkon + "\" ");

                                // Write file -------------------------------------
                                oFile.WriteLine("@WaBnd (ValDt, Descr, SrcTp)");
                                // The value date is the current date, not the acquisition date.
                                // The description and "31" are fixed literals.
                                oFile.WriteLine("\"" + DateTime.Now.ToString("yyyyMMdd") + "\" \"Import av bilagsdata for driftsmidler fra DravoRia\" \"31\"");
                                // Twelve fields. The data line supplies l_voucherno, the
                                // acquisition date as both VoDt and ValDt, the literal "61" as
                                // VoTp, and the name. It then writes the negated objectid as debit
                                // and credit account with class "4" on both sides, followed by the
                                // price, the supplier and "1" as PropPrc.
                                oFile.WriteLine("@WaVo  (VoNo, VoDt, ValDt, VoTp, Txt, DbAcNo, DbAcCl, CrAcNo, CrAcCl, Am, Sup, PropPrc)");
                                oFile.WriteLine("\"" + l_voucherno +
                                                "\" \"" + d_ansk_date.ToString("yyyyMMdd") +
                                                "\" \"" + d_ansk_date.ToString("yyyyMMdd") +
                                                "\" \"61" +
                                                "\" \"" + s_navn +
                                                "\" \"" + i_adkon_k +
                                                "\" \"4" +
                                                "\" \"" + i_adkon_k +
                                                "\" \"4" +
                                                "\" \"" + s_pris +
                                                "\" \"" + s_manu +
                                                "\" \"1\"");
                            }

                            // Closes the single block opened before the loop.
                            oFile.WriteLine("@FIRM_END(" + VismaClientNr + ")");
                            oFile.Close();
                        }

                        // Disposes the DataSet on the success path, including when the table was
                        // absent.
                        oDS.Dispose();
                    }
                    else
                    {
                        // Reached when no folder is configured; the message is returned through
                        // the catch below.
                        throw new Exception("Kunne ikke skrive til fil. Ingen filsti gitt for edi - fil.");
                    }

                    #endregion
                }
                catch (Exception x)
                {
                    // Every exception becomes the result, including the per-asset validation
                    // messages and database errors.
                    s_success = x.Message;
                }
                

                return s_success;
            }
            #endregion
          
        #region ... sendWOdata ...
            /// <summary>
            /// Writes two files for a work order from ds_object: a comma-separated cost file (stamp
            /// + "kostnadsdata") through sendCostData, and a semicolon-separated payroll file
            /// (stamp + "lonn") through sendPayRollArticles. Mandatory header values come from the
            /// first row of t24jobb_historikk; errors there return a message without creating
            /// files. The AllResourcesInOneList parameter decides which resource tables are read.
            /// Once the files are open, helper exceptions propagate to the caller after both
            /// writers are closed, and a missing folder throws instead of returning text.
            /// </summary>
            public static string sendWOdata(DataSet ds_object)
            {
                // Overwritten by each helper call, so it stays "OK" when no rows are written.
                string return_value = "OK";
                string EdiCost = "";

                // Cost file base name, written through oFile2.
                string filename  = "kostnadsdata";
                // Payroll file base name, written through oFile.
                string filename2 = "lonn";

                string s_project = "";
                string s_activity = "";
                string s_department = "";
                string s_workorder = "";
                string s_workname = "";

                DataTable dTable;

                #region ---------- Setting all variables  ----------
                try
                {
                     // A missing table gives null here. The NullReferenceException on the next
                     // line is then returned as a message by the catch below.
                     dTable = ds_object.Tables["t24jobb_historikk"];
                     // With no rows the mandatory checks are skipped, and all five values stay
                     // empty in the output.
                     if (dTable.Rows.Count > 0)
                     {
                         // Only the first row supplies project, activity, department, work order
                         // and name. A length of 0, which includes a null column, stops the
                         // export.
                         s_project = dTable.Rows[0]["prosjekt_k"].ToString();
                         if (s_project.Length <= 0)
                         {
                             throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for prosjekt ikke oppgitt.");
                         }

                         // Activity type. sendCostData picks a different account when it is "2".
                         s_activity = dTable.Rows[0]["egenskap1"].ToString();
                         if (s_activity.Length <= 0)
                         {
                             throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for aktivitetstype ikke oppgitt.");
                         }

                         s_department = dTable.Rows[0]["jobbkat_k"].ToString();
                         if (s_department.Length <= 0)
                         {
                             throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for ansvarlig avdeling ikke oppgitt.");
                         }

                         s_workorder = dTable.Rows[0]["altjobb_k"].ToString();
                         if (s_workorder.Length <= 0)
                         {
                             throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for arbeidsordrenummer ikke oppgitt.");
                         }

                         s_workname = dTable.Rows[0]["navn"].ToString();
                         // Names longer than 50 characters are cut to their first 48; e.g. 60
                         // characters become 48, while names of 49 or 50 are kept whole.
                         if (s_workname.Length > 50)
                             s_workname = s_workname.Substring(0,48);

                                             
                     }
                }
                catch (Exception x)
                {
                    // Returned before any file is opened.
                    return (x.Message);
                }
                

                try
                {
                    // Only the folder is read; these files use no client number.
                    EdiCost = cStartData.VismaEDIPath;
                }
                catch (Exception x)
                {
                    return_value = x.Message;
                    // Same fixed-message return; no file exists yet.
                    return "Lagring avbrutt! \n\nKunne ikke skrive filer til Visma - Feil ved henting av filsti for edi - fil.";
                }
                #endregion

                // oFile2 writes the cost file and oFile the payroll file, crossed relative to
                // filename and filename2.
                StreamWriter oFile2;
                StreamWriter oFile;

                if (EdiCost != null && EdiCost.Trim() != string.Empty)
                {
                    if (EdiCost.Substring(EdiCost.Length - 1, 1) != "\\")
                    {
                        EdiCost = EdiCost + "\\";
                    }

                    // DateTime.Now is read separately for each name, so the two stamps differ if a
                    // second boundary passes between the calls.
                    filename  = DateTime.Now.ToString("yyMMddHHmmss") + filename;
                    filename2 = DateTime.Now.ToString("yyMMddHHmmss") + filename2;

                    filename     = EdiCost + filename  + ".edi";
                    filename2    = EdiCost + filename2 + ".edi";


                    // Both files are opened in append mode before any row is processed, so both
                    // exist even when nothing is written to them.
                    oFile2 = new StreamWriter(filename, true, System.Text.Encoding.Default);
                    oFile  = new StreamWriter(filename2, true, System.Text.Encoding.Default);
                    try
                    {


                    #region ---------- Writing files  ----------

                    // When true, one table t135ressurser holds all resource rows. When false, the
                    // separate tables with suffixes _d, _p and _r are read.
                    if (cStartData.GetJTParameterBool("AllResourcesInOneList"))
                    {

                        // A missing table throws on the next line. The finally below still closes
                        // both writers before the exception leaves.
                        dTable = ds_object.Tables["t135ressurser"];

                        if (dTable.Rows.Count > 0)
                        {
                            foreach (DataRow dRow in dTable.Rows)
                            {

                                string restyp = dRow["restype"].ToString();

                                // Only types P, R and D reach the cost file in this mode. Rows of
                                // other types go to the payroll file only.
                                if (restyp == "P" || restyp == "R" || restyp == "D")
                                {
                                    // return_value is overwritten by each call, but the helpers
                                    // only ever return "OK" or throw. A throw propagates out after
                                    // both writers are closed.
                                    return_value = sendCostData(dRow, s_activity, s_project, s_department,
                                                               s_workorder, s_workname, restyp, ref oFile2);
                                }
                            }

                            // Every row also goes to the payroll file, whatever its type, so each
                            // needs a person_k or the helper throws.
                            foreach (DataRow dRow in dTable.Rows)
                            {
                                return_value = sendPayRollArticles(dRow, s_activity, s_project, s_workorder, ref oFile);
                            }
                        }
                    }

                    else
                    {

                        // Every row of this table goes to the cost file, with the type taken from
                        // the row.
                        dTable = ds_object.Tables["t135ressurser_d"];

                        if (dTable.Rows.Count > 0)
                        {
                            foreach (DataRow dRow in dTable.Rows)
                            {

                                string restyp = dRow["restype"].ToString();


                                return_value = sendCostData(dRow, s_activity, s_project, s_department,
                                                            s_workorder, s_workname, restyp, ref oFile2);

                            }
                        }

                        // Same handling for the _p table. sendCostData requires person_k when the
                        // type is "P".
                        dTable = ds_object.Tables["t135ressurser_p"];


                        if (dTable.Rows.Count > 0)
                        {
                            foreach (DataRow dRow in dTable.Rows)
                            {
                                string restyp = dRow["restype"].ToString();


                                return_value = sendCostData(dRow, s_activity, s_project, s_department,
                                                            s_workorder, s_workname, restyp, ref oFile2);
                            }

                        }

                        // In the _r table the length of the article code decides the file. Codes
                        // longer than three characters become cost lines and others payroll
                        // articles; e.g. "1234" goes to the cost file and "120" to the payroll
                        // file.
                        dTable = ds_object.Tables["t135ressurser_r"];

                        if (dTable.Rows.Count > 0)
                        {
                            foreach (DataRow dRow in dTable.Rows)
                            {
                                if (dRow["kode"].ToString().Length > 3)
                                {
                                    string restyp = dRow["restype"].ToString();

                                    return_value = sendCostData(dRow, s_activity, s_project, s_department,
                                                                s_workorder, s_workname, restyp, ref oFile2);
                                }
                                else
                                {
                                    return_value = sendPayRollArticles(dRow, s_activity, s_project, s_workorder, ref oFile);

                                }
                            }
                        }
                    }
                    #endregion
                    }
                    finally
                    {
                        // Runs both on success and when a helper throws, closing both writers
                        // before any exception continues to the caller.
                        oFile2.Close();
                        oFile.Close();
                    }
                }
                else
                {
                    // Unlike the other exports, a missing folder is thrown here, not returned as
                    // text.
                    throw new Exception("Lagring avbrutt! \n\nKunne ikke skrive filer til Visma - Ingen filsti gitt for edi - fil.");
                }
                
                // The last helper's "OK", or the initial "OK" when no row was processed.
                return return_value;
            }

            /// <summary>
            /// Method that writes same input as t135ressurser_r object, visma format 3
            /// </summary>
            /// <param name="drow">Datarow with objectdata</param>
            /// <param name="s_activity">Aktivitetstype type</param>
            /// <param name="s_project">Prosjekt nr</param>
            /// <param name="s_wonumber">Arbeidsordre nr</param>
            /// <param name="stream">writer to writing data to Visma</param>
            /// <returns>Status</returns>              
            private static string sendPayRollArticles(DataRow drow,string s_activity, string s_project, string s_wonumber,
                                          ref StreamWriter stream)
            {
                // Fields are joined with semicolons into 17 fields, with no quoting apart from the
                // empty "" placeholders.
                string s_del = ";";

                // A null or empty person code stops the export, and the exception escapes through
                // sendWOdata to its caller.
                if (drow["person_k"].ToString().Length <= 0)
                {
                    throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for person for lønnsartikkel ikke oppgitt.");
                }

                // Fixed values. Only the person, article, quantity, project and work order come
                // from input.
                string s_appcode1_type = "0";
                string s_appcode2_type = "0";
                string s_person_k      = drow["person_k"].ToString();
                string s_article       = drow["kode"].ToString();
                // Zero is formatted as "N2" in the current culture, then commas become periods and
                // whitespace is removed, giving "0.00" under a comma-decimal culture.
                string s_wage_price    = 0.0.ToString("N2");
                s_wage_price           = s_wage_price.Replace(",",".");
                s_wage_price           = Regex.Replace(s_wage_price, @"\s+", "");
                
                string s_quantity;
                // An empty or null quantity is written as 0.00.
                if ( drow["antall"].ToString().Length <= 0 )
                {
                    s_quantity = 0.0.ToString("N2");
                }
                else
                {
                    // Quantity with two decimals. Group separators that are whitespace are
                    // stripped by the regex below, e.g. "1 234,50" becomes "1234.50".
                    s_quantity     = Convert.ToDouble(drow["antall"]).ToString("N2");
                }
                s_quantity         = s_quantity.Replace(",",".");
                s_quantity         = Regex.Replace(s_quantity, @"\s+", "");

                string s_level_price   = 0.0.ToString("N2");
                s_level_price          = s_level_price.Replace(",",".");
                s_level_price          = Regex.Replace(s_level_price, @"\s+", "");

                string s_tax_price     = 0.0.ToString("N2");
                s_tax_price            = s_tax_price.Replace(",",".");
                s_tax_price            = Regex.Replace(s_tax_price, @"\s+", "");

                string s_app_level     = "0";
                string s_app_level_tax = "0";
                // An empty quoted field, written as two double-quote characters.
                string s_caption       = "\"\"";
                // Project and work order fill the two coded account fields.
                string s_modcode       = s_project;
                string s_modaccount    = s_wonumber;
                string s_ext_id        = "\"\"";
                string s_ext_order     = "\"\"";
                string s_ext_desc      = "\"\"";
                string s_plgroup       = "0";

                stream.WriteLine(s_appcode1_type + s_del +
                                 s_appcode2_type + s_del +  
                                 s_person_k      + s_del +       
                                 s_article       + s_del +         
                                 s_wage_price    + s_del +      
                                 s_quantity      + s_del +      
                                 s_level_price   + s_del +      
                                 s_tax_price     + s_del +     
                                 s_app_level     + s_del +     
                                 s_app_level_tax + s_del +
                                 s_caption       + s_del + 
                                 s_modcode       + s_del +        
                                 s_modaccount    + s_del +     
                                 s_ext_id        + s_del +      
                                 s_ext_order     + s_del +      
                                 s_ext_desc      + s_del +      
                                 s_plgroup);

                return "OK";
            }

            /// <summary>
            /// Method that writes t135ressurser_(d/p/r) objects, visma format 2
            /// </summary>
            /// <param name="drow">Datarow with objectdata</param>
            /// <param name="s_activity">Aktivitetstype type</param>
            /// <param name="s_project">Prosjekt nr</param>
            /// <param name="s_department">Avdeling</param>
            /// <param name="s_wonumber">Arbeidsordre nr</param>
            /// <param name="s_woname">Arbeidsordre navn</param>
            /// <param name="s_restype">Restype Kode(P/R/D)</param>
            /// <param name="stream">writer to writing data to Visma</param>
            /// <returns>Status</returns>              
            private static string sendCostData(DataRow drow,string s_activity, string s_project, string s_department, 
                                           string s_wonumber, string s_woname, string s_restype, 
                                           ref StreamWriter stream)
            {
                // Fields are joined with commas into a line of 30 fields.
                string s_del       = ",";

                string s_user_code   = drow["person_k"].ToString();
                // Only personnel rows (type P) need a person code. For other types an empty one is
                // written.
                if ( s_restype == "P" && s_user_code.Length <= 0 )
                {
                    throw new Exception("Lagring avbrutt! \n\nKan ikke generere filer til Visma - Obligatorisk verdi for person for personelltimer ikke oppgitt.");
                }
                string s_execute     = "1";
                // The same date column is converted three times and written as dd.MM.yyyy in the
                // execution, release and transaction date fields. A null date throws and stops the
                // export.
                string s_date_exe    = Convert.ToDateTime(drow["dato"]).ToString("dd.MM.yyyy");
                string s_application = s_wonumber;
                string s_date_rel    = Convert.ToDateTime(drow["dato"]).ToString("dd.MM.yyyy");
                string s_create      = "24";
                // The work-order name is quoted so it forms one field.
                string s_account_name = "\"" + s_woname + "\"";
                string s_account_dept = s_department;
                string s_account_proj = s_project;
                // The default account "1130" is replaced by "6541" only when the activity type is
                // "2".
                string s_account_art  = "1130";
                if (s_activity == "2" )
                {
                    s_account_art  = "6541";
                }
                string s_account_post = "2965";
                string s_rate_nr      = "2";
                string s_qratio       = "0";
                string s_hours_nonb1  = "0";
                string s_hours_nonb2  = "0";
                string s_price_other  = "0.000000";
                // Optional price with six decimals. E.g. 12.5 is written as "12.500000" once
                // commas become periods and spaces are removed; without a value the literal
                // "0.000000" is used.
                if (drow["basval_pris"].ToString().Length > 0)
                {
                   s_price_other = Convert.ToDouble(drow["basval_pris"]).ToString("N6");
                   s_price_other = s_price_other.Replace(",",".");
                   s_price_other = Regex.Replace(s_price_other, @"\s+", ""); 
                }

                string s_fs_id        = "0";
                string s_transdate    = Convert.ToDateTime(drow["dato"]).ToString("dd.MM.yyyy");
                string s_seq_nr       = "0";

                string s_amount;
                // For types other than D the quantity comes from antall, or zero if that is empty.
                // D rows always write 1.000000.
                if (s_restype != "D")
                {
                    if ( drow["antall"].ToString().Length <= 0 )
                    {
                        s_amount = 0.0.ToString("N6");
                    }
                    else
                    {
                        s_amount = Convert.ToDouble(drow["antall"]).ToString("N6");
                    }
                }
                else
                {
                    s_amount = 1.0.ToString("N6");
                }

                s_amount              = s_amount.Replace(",",".");
                s_amount              = Regex.Replace(s_amount, @"\s+", ""); 
                        
                string s_text         = "\"\"";
                string s_doctype      = "1";
                string s_rate_new     = "0";
                string s_text_new     = "\"\"";
                string s_amount_new   = "0";

                string s_actpltype    = s_activity; 
                string s_userid       = s_user_code;
                string s_article;
                // P and D rows use article "0"; other types write their kode.
                if (s_restype == "P" || s_restype == "D")
                {
                    s_article = "0";
                }
                else
                {
                    s_article = drow["kode"].ToString();
                }

                string s_cpc          = "0";
                string s_ext_no       = "0";
                string s_item_no      = "0";


                // Values are written in a fixed order, so adding or moving a field shifts every
                // position after it.
                stream.WriteLine(s_execute      + s_del + 
                                 s_date_exe     + s_del + 
                                 s_application  + s_del + 
                                 s_date_rel     + s_del + 
                                 s_create       + s_del + 
                                 s_account_name + s_del +
                                 s_account_dept + s_del + 
                                 s_account_proj + s_del + 
                                 s_account_art  + s_del + 
                                 s_account_post + s_del + 
                                 s_rate_nr      + s_del + 
                                 s_qratio       + s_del + 
                                 s_hours_nonb1  + s_del + 
                                 s_hours_nonb2  + s_del + 
                                 s_price_other  + s_del + 
                                 s_fs_id        + s_del + 
                                 s_transdate    + s_del + 
                                 s_seq_nr       + s_del + 
                                 s_amount       + s_del + 
                                 s_text         + s_del + 
                                 s_doctype      + s_del + 
                                 s_rate_new     + s_del + 
                                 s_text_new     + s_del + 
                                 s_amount_new   + s_del + 
                                 s_actpltype    + s_del + 
                                 s_userid       + s_del + 
                                 s_article      + s_del + 
                                 s_cpc          + s_del + 
                                 s_ext_no       + s_del + 
                                 s_item_no);

                return "OK";
            }
            #endregion ------------- sendWO -------------

        #region ... GetNISOkoProjects ...

        /// <summary>
        /// Runs the stored procedure whose name is stored in the NISOkoStoredProcProjects
        /// parameter, passing one 500-character varchar2 output named sResult. The call counts as
        /// successful only if that text contains "SUCCESS". Failures are shown to the user, and the
        /// method returns "OK" on every path, so callers cannot detect failures from the result.
        /// </summary>
        public static string GetNISOkoProjects(DatabaseHandler conn)
        {
            string s_success = "OK";
            string s_sperp = "";

            s_sperp = cStartData.GetJTParameter("NISOkoStoredProcProjects");

            // Without a configured procedure name the user is told, and no database call is made.
            if (s_sperp == null || s_sperp.Length == 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOCANNOTFETCHPROJECTS"));
            }
            else
            {
                    string s_ret = "OK";
    
    
                    try
                    {
                        int i_dummy = 0;
    
                        // The order of calls matters: the command is created first, the out
                        // parameter is then added to it, and it is executed before sResult is
                        // read.
                        conn.NewStoredProcedureCommand(s_sperp);
    
                        // Result
                        conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                        

                        // Returns "OK" or an error text.
                        s_ret = conn.ExecuteStoredProcedureSQL(ref i_dummy);
                        
                            // Non-OK execution text becomes a DatabaseException, so it is shown
                            // with the same message as a failed result.
                            if (s_ret != "OK")
                            {
                                throw (new DatabaseException(s_ret));
                            }

                            // A null output would make Trim throw a NullReferenceException, which
                            // the general catch below handles.
                            s_ret = (String)conn.GetOutParameter("sResult");
                            s_ret = s_ret.Trim();

                            // Any text containing "SUCCESS" anywhere counts as success,
                            // case-sensitively. E.g. "SUCCESS 12" passes, while "ERROR" or
                            // "success" is shown as a failure.
                            if (s_ret.IndexOf("SUCCESS") == -1)
                            {
                                throw (new DatabaseException(s_ret));
                            }
                    }
                    catch (DatabaseException x)
                    {
                        // Shows the configured error text, a blank line, and then the exception's
                        // DatabaseMessage.
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOERRORFETCHPROJECTS") + "\n\n" + x.DatabaseMessage);
                        
                    }
                    catch (Exception x)
                    {
                        // Every other exception is handed to cUserMessage.ExceptionHandling.
                        cUserMessage.ExceptionHandling(x);
                    } 

               

            }

            // Always "OK"; the outcome is only reported on screen.
            return s_success;
        }
        #endregion

        #region ... GetNISOkoPersons ...
        /// <summary>
        /// Same flow as GetNISOkoProjects, but uses the NISOkoStoredProcPersons parameter and the
        /// person message keys. It too returns "OK" on every path.
        /// </summary>
        public static string GetNISOkoPersons(DatabaseHandler conn)
        {
            string s_success = "OK";
            string s_sperp = "";

            s_sperp = cStartData.GetJTParameter("NISOkoStoredProcPersons");

            // No configured name means a message and no database call.
            if (s_sperp == null || s_sperp.Length == 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOCANNOTFETCHPERSONS"));
            }
            else
            {
                string s_ret = "OK";


                try
                {
                    int i_dummy = 0;

                    // Create the command, add the out parameter, execute, then read sResult, in
                    // that order.
                    conn.NewStoredProcedureCommand(s_sperp);

                    // Result
                    conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");


                    s_ret = conn.ExecuteStoredProcedureSQL(ref i_dummy);

                    if (s_ret != "OK")
                    {
                        throw (new DatabaseException(s_ret));
                    }

                    s_ret = (String)conn.GetOutParameter("sResult");
                    s_ret = s_ret.Trim();

                    // Success requires "SUCCESS" somewhere in the trimmed output.
                    if (s_ret.IndexOf("SUCCESS") == -1)
                    {
                        throw (new DatabaseException(s_ret));
                    }
                }
                catch (DatabaseException x)
                {
                    // The database text follows the configured person error message.
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOERRORFETCHPERSONS") + "\n\n" + x.DatabaseMessage);
                    
                }
                catch (Exception x)
                {
                    cUserMessage.ExceptionHandling(x);
                }

               

            }

            return s_success;
        }
        #endregion

        #region ... GetNISOkoSpareParts ...
        /// <summary>
        /// Same flow again for spare parts, driven by the NISOkoStoredProcSpareParts parameter and
        /// its own message keys. It returns "OK" on every path.
        /// </summary>
        public static string GetNISOkoSpareParts(DatabaseHandler conn)
        {
            string s_success = "OK";
            string s_sperp = "";

            s_sperp = cStartData.GetJTParameter("NISOkoStoredProcSpareParts");

            // Without a configured procedure the user is informed, and nothing runs.
            if (s_sperp == null || s_sperp.Length == 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOCANNOTFETCHSPAREPARTS"));
            }
            else
            {
                string s_ret = "OK";


                try
                {
                    int i_dummy = 0;

                    // Same order as the other two: command, out parameter, execution, then reading
                    // sResult.
                    conn.NewStoredProcedureCommand(s_sperp);

                    // Result
                    conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");


                    s_ret = conn.ExecuteStoredProcedureSQL(ref i_dummy);

                    if (s_ret != "OK")
                    {
                        throw (new DatabaseException(s_ret));
                    }

                    s_ret = (String)conn.GetOutParameter("sResult");
                    s_ret = s_ret.Trim();

                    // Text without "SUCCESS" is treated as an error and shown to the user.
                    if (s_ret.IndexOf("SUCCESS") == -1)
                    {
                        throw (new DatabaseException(s_ret));
                    }
                }
                catch (DatabaseException x)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NISOKOERRORFETCHSPAREPARTS") + "\n\n" + x.DatabaseMessage);
                }
                catch (Exception x)
                {
                    cUserMessage.ExceptionHandling(x);
                }


            }

            return s_success;
        }
        #endregion

    }
#endregion
}
