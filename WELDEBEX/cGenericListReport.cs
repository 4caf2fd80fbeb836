/*
 * Runs a stored report query and keeps its result in DSData. The SQL text comes from the objekter
 * row whose kode is repname, either directly from merk or from a stored document. Each {name}
 * placeholder gets the matching filter value from a_w. Placeholders still left are filled with "%"
 * inside quotes or "0" outside them. The query then fills a table named after repname. Errors are
 * shown to the user, leaving DSData null or empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using JTDBConn;
using JTUserMessage;
using System.Windows.Forms;

namespace WELDEBEX
{
    public class cGenericListReport
    {
        private cDBConn activeconn = null;
        /// <summary>
        /// Stays null when no report row or SQL is found; set to an empty DataSet just before the
        /// query runs.
        /// </summary>
        private DataSet ds = null;
        private List<string> repfields;

        public DataSet DSData
        {
            get
            {
                return this.ds;
            }
        }

        public cGenericListReport(cDBConn conn, string repname, ArrayList a_w, ArrayList a_s)
        {
            string dbres = "OK";

            try
            {
                // A null repname is looked up as "", and quotes are doubled.
                DataTable dtrep = JTLib.HelpClasses.GetDataTable("select * from objekter where kategori = 'RAPPORTER' and kode = '" + (repname ?? "").Replace("'", "''") + "'");
                if (dtrep != null && dtrep.Rows.Count > 0 && dtrep.Rows[0]["merk"].ToString().Length > 0)
                {
                    string repsel = dtrep.Rows[0]["merk"].ToString();

                    
                    if (repsel.StartsWith("SavedInBrukerXML:"))
                    {
                        // 17 is the length of "SavedInBrukerXML:". The rest must be an integer
                        // document id, or Convert throws, which is caught as a general Exception.
                        int docid = Convert.ToInt32(repsel.Substring(17));
                        System.IO.MemoryStream mstr = new System.IO.MemoryStream();
                        JTLib.cDBDoc.GetTextFromDB(JTDBConn.cActiveConn.ActiveConn, ref mstr, docid, "BRUKER_XML");
                        if (mstr.Length > 0)
                        {
                            mstr.Position = 0;
                            System.IO.BinaryReader streamReader = new System.IO.BinaryReader(mstr);
                            // The bytes are copied into chars two at a time, so the stored text is
                            // read as UTF-16 in memory byte order.
                            byte[] data = streamReader.ReadBytes((int)mstr.Length);
                            char[] charData = new char[data.Length / sizeof(char)];
                            System.Buffer.BlockCopy(data, 0, charData, 0, data.Length);
                            repsel = new System.String(charData);
                        }
                    }

                    int spos = 0;
                    int epos = 0;

                    

                    epos = 0;
                    // Collects every {name} except bruker_omrade, for example "a = '{x}' and b =
                    // {y}" gives x and y.
                    spos = repsel.IndexOf("{", 0);
                    epos = repsel.IndexOf("}", spos + 1);

                    if (spos > -1 && epos > -1 && epos > spos)
                    {
                        this.repfields = new List<string>();
                        while (spos > -1 && epos > -1)
                        {
                            if (spos > -1 && epos > -1)
                            {
                                string parsel = repsel.Substring(spos + 1, epos - spos - 1);
                                if (parsel != "bruker_omrade")
                                {
                                    this.repfields.Add(parsel);
                                }
                            }
                            else
                            {
                                spos = -1;
                            }

                            // Each next { is searched after the previous }, and the loop ends as
                            // soon as either brace is missing.
                            spos = repsel.IndexOf("{", epos + 1);
                            epos = repsel.IndexOf("}", spos + 1);
                        }
                    }

                    if (a_w != null && a_w.Count > 0)
                    {
                        for (int i = 0; i < a_w.Count; i++)
                        {
                            cObject.PanQuery qrydef = (cObject.PanQuery)a_w[i];
                            string fieldvalue = qrydef.fieldvalue; 

                            // An empty value for a quoted placeholder becomes "%".
                            if (fieldvalue == null || fieldvalue.Length == 0)
                            {
                                if (repsel.Contains("'{" + qrydef.fieldname + "}'"))
                                {
                                    fieldvalue = "%";
                                }

                            }

                            string placeholder = "{" + qrydef.fieldname + "}";
                            bool unquoted = PlaceholderUnquoted(repsel, placeholder);
                            // An unquoted placeholder with an empty value is left for the final
                            // pass, which puts "0". A non-empty unquoted value must be a number
                            // list, for example "1, 2.5" passes and "abc" throws.
                            if (repsel.Contains(placeholder) && !(unquoted && string.IsNullOrEmpty(fieldvalue)))
                            {
                                if (unquoted && !IsNumberList(fieldvalue))
                                {
                                    throw new cDBException("Invalid numeric value for " + qrydef.fieldname + ": " + fieldvalue);
                                }
                                // Replaces every occurrence, with quotes in the value doubled.
                                repsel = repsel.Replace(placeholder, (fieldvalue ?? "").Replace("'", "''"));
                            }

                            
                        }
                    }


                    if (this.repfields != null && this.repfields.Count > 0)
                    {
                        foreach (string fieldname in this.repfields)
                        {
                            // The quoted form is checked first, so a placeholder that also appears
                            // unquoted gets "%" everywhere.
                            if (repsel.Contains("'{" + fieldname + "}'"))
                            {
                                repsel = repsel.Replace("{" + fieldname + "}", "%");
                            }
                            else if (repsel.Contains("{" + fieldname + "}"))
                            {
                                repsel = repsel.Replace("{" + fieldname + "}", "0");
                            }
                        }
                    }

                    this.ds = new DataSet();
                    // The table name is the text after "{_}". Without it, IndexOf gives -1 and
                    // Substring(2) is taken, so "ABCD" gives "CD".
                    string tname = repname.Substring(repname.IndexOf("{_}") + 3);
                    
                    dbres = conn.GetDataSet(ref this.ds, tname, repsel);
                    if (dbres != "OK")
                    {
                        throw new cDBException(dbres);
                    }

                }
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// True where the placeholder stands outside a quoted SQL literal at least once: an even
        /// number of quotes before it (a doubled quote counts two).
        /// </summary>
        internal static bool PlaceholderUnquoted(string sql, string placeholder)
        {
            for (int pos = sql.IndexOf(placeholder); pos > -1; pos = sql.IndexOf(placeholder, pos + placeholder.Length))
            {
                // For example, in "a = '{x}' or b = {x}" the first match follows one quote (odd),
                // but the second follows two (even), so the result is true.
                if (sql.Substring(0, pos).Count(c => c == '\'') % 2 == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A number or a comma-separated list of numbers, such as "12" or "1, 2.5".
        /// </summary>
        internal static bool IsNumberList(string value)
        {
            // Null, "" and "1," give false; "-3" and "1,2" give true.
            return value != null && System.Text.RegularExpressions.Regex.IsMatch(value, @"^\s*-?\d+(\.\d+)?(\s*,\s*-?\d+(\.\d+)?)*\s*$");
        }
    }
}
