/*
 * Finds differences between two copies of a lease's invoice data that sit in tables with different
 * name prefixes. GetInvoiceData loads the leaout and lealog header tables and their detail tables
 * for one lease and one prefix into a DataSet. Compare loads one set per prefix and runs
 * CompareOneTable for leaout and then lealog. CompareOneTable pairs each old header row with one
 * new row by a business key, compares each pair and their detail rows column by column through
 * CompareRows, and records rows found on one side only. Every finding goes into one shared list
 * that the public methods return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FDVLib.DataBaseHandling;
using FDVLib;
using CommonLibraries.DatabaseManager;

namespace RaldaFen.LeaseInvoicing
{
    /// <summary>
    /// One finding: either a column whose values differ between a matched old and new row, or, with
    /// an empty ColumnName, a row present on only one side.
    /// </summary>
    public class InvoiceDifference
    {
        public string ColumnName { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public string TableName { get; set; }

        public string OldId { get; set; }
        public string NewId { get; set; }
    }
    public class CompareResultNewAndOldMethods
    {
        /// <summary>
        /// Compares every column of dr1 with the column of the same name in dr2, so dr2 must have
        /// all of dr1's columns. It returns one difference per column that still differs after the
        /// tolerances below, and idfield names the column copied into OldId and NewId.
        /// </summary>
        private static List<InvoiceDifference> CompareRows(DataRow dr1, DataRow dr2, string idfield)
        {
            List<InvoiceDifference> liinv = new List<InvoiceDifference>();

            foreach (DataColumn dc in dr1.Table.Columns)
            {
                
                // Boxed values are compared with Equals, so two DBNulls match and a value never
                // matches DBNull.
                if (!dr1[dc.ColumnName].Equals(dr2[dc.ColumnName]))
                {
                    // Ids, batch data and run, check and due dates are never reported.
                    if (dc.ColumnName == "leaout_id" || dc.ColumnName == "leaoutdet_id" || dc.ColumnName == "batch_id" || dc.ColumnName == "batch_ident" || dc.ColumnName == "check_date" || dc.ColumnName == "check_id" || dc.ColumnName == "date_run" || dc.ColumnName == "date_due")
                    {
                        continue;
                    }
                    // DBNull prints as an empty string, so this test and the next treat zero and
                    // null as the same value in either direction.
                    if (dr1[dc.ColumnName].ToString() == "0" && dr2[dc.ColumnName].ToString() == "")
                    {
                        //debunit.asip_fixed kan være 0 og NULL    
                        continue;
                    }
                    if (dr1[dc.ColumnName].ToString() == "" && dr2[dc.ColumnName].ToString() == "0")
                    {
                        //debunit.asip_fixed kan være 0 og NULL    
                        continue;
                    }
                    bool doit = true;
                    // The amount tolerance applies only when both sides hold a value, because
                    // Convert.ToDecimal fails on DBNull.
                    if (dr1[dc.ColumnName].ToString().Length > 0 && dr2[dc.ColumnName].ToString().Length > 0)
                    {
                        if (dc.ColumnName == "total_amount" || dc.ColumnName == "det_amount" || dc.ColumnName == "det_amount_correction" || dc.ColumnName == "cost_year")
                        {
                            // Each amount is first rounded to a whole number (Math.Round on
                            // decimal rounds halves to even), and gaps under 3 are ignored: 100.4
                            // against 102.4 gives 100 and 102, a gap of 2, so it is dropped, while
                            // 100.4 against 102.6 gives 100 and 103 and is reported.
                            if (Math.Abs(Math.Round(Convert.ToDecimal(dr1[dc.ColumnName])) - Math.Round(Convert.ToDecimal(dr2[dc.ColumnName]))) < 3)
                            {
                                doit = false;
                            }
                        }
                    }
                    if (doit)
                    {
                        InvoiceDifference invdiff = new InvoiceDifference();
                        invdiff.ColumnName = dc.ColumnName;
                        invdiff.TableName = dr1.Table.TableName;
                        invdiff.OldValue = dr1[dc.ColumnName].ToString();
                        invdiff.NewValue = dr2[dc.ColumnName].ToString();
                        invdiff.OldId = dr1[idfield].ToString();
                        invdiff.NewId = dr2[idfield].ToString();
                        liinv.Add(invdiff);
                    }
                }
            }
            return liinv;
        }

        /// <summary>
        /// Treats the tables prefixed testregulation as the old data and the unprefixed tables as
        /// the new data.
        /// </summary>
        public static List<InvoiceDifference> Compare(string lealeaseId)
        {
            return Compare(lealeaseId, "testregulation", "");
        }

        /// <summary>
        /// Each prefix is put directly in front of the table names, so an empty prefix reads the
        /// base tables.
        /// </summary>
        public static List<InvoiceDifference> Compare(string lealeaseId, string oldtablenameprefix, string newtablenameprefix)
        {
            List<InvoiceDifference> liinv = new List<InvoiceDifference>();
            DataSet dsold = GetInvoiceData(lealeaseId, oldtablenameprefix);
            DataSet dsnew = GetInvoiceData(lealeaseId, newtablenameprefix);
            CompareOneTable(liinv, dsold, dsnew, "leaout");            
            CompareOneTable(liinv, dsold, dsnew, "lealog");

            return liinv;
        }

        /// <summary>
        /// Reads the same two prefixes as the one-argument Compare and builds the same result.
        /// </summary>
        public static List<InvoiceDifference> CompareAgainstTestTable(string lealeaseId, bool isOld)
        {
            List<InvoiceDifference> liinv = new List<InvoiceDifference>();
            DataSet dsold = GetInvoiceData(lealeaseId, "testregulation");
            DataSet dsnew = GetInvoiceData(lealeaseId, "");
            CompareOneTable(liinv, dsold, dsnew, "leaout");
            CompareOneTable(liinv, dsold, dsnew, "lealog");

            return liinv;            
        }

        /// <summary>
        /// Appends to invdiff the differences for one header table and its detail table, whose name
        /// is the header name plus det. It adds a funnet column to the new header table to mark
        /// matched rows, so the same dsnew cannot be passed twice for one table:
        /// DataColumnCollection.Add rejects a duplicate name.
        /// </summary>
        private static void CompareOneTable(List<InvoiceDifference> invdiff, DataSet dsold, DataSet dsnew, string table)
        {
            
            
            dsnew.Tables[table].Columns.Add("funnet", typeof(string));
            foreach (DataRow dr in dsold.Tables[table].Rows)
            {
                string where = "";
                // The match key depends on inv_type. F rows match on ecorep_id, period and year,
                // and E rows match on ecorep_id and the quoted description. Any other type, or a
                // missing key part, leaves where empty and leads to the missing-key finding below.
                if (dr["inv_type"].ToString() == "F")
                {
                    if (dr["ecorep_id"].ToString().Length > 0 && dr["period"].ToString().Length > 0 && dr["year"].ToString().Length > 0)
                    {
                        where = "ecorep_id = " + dr["ecorep_id"].ToString() + " and period = " + dr["period"].ToString() + " and year = " + dr["year"].ToString();
                    }
                }
                else
                {
                    if (dr["inv_type"].ToString() == "E")
                    {
                        if ( dr["ecorep_id"].ToString().Length > 0 && dr["description"].ToString().Length > 0)
                        {
                            where = "ecorep_id = " + dr["ecorep_id"].ToString() + " and description = '" + dr["description"].ToString().Replace("'", "''") + "'";
                        }
                    }
                }

                if (where.Length > 0)
                {
                    // Only exactly one match counts. Zero or several matches are reported as
                    // absent from the new table, and this old row marks none of those new rows.
                    DataRow[] drarr = dsnew.Tables[table].Select(where);
                    if (drarr.Length == 1)
                    {
                        drarr[0]["funnet"] = "J";
                        drarr[0].EndEdit();
                        invdiff.AddRange(CompareRows(dr, drarr[0], "leaout_id"));
                        // Old details are found by the old header's leaout_id, and new details by
                        // the matched header's leaout_id, leasedet_type and leasedet_id. An old
                        // detail without exactly one partner is skipped without a finding, and
                        // leftover new details are never reported.
                        DataRow[] drdetsold = dsold.Tables[table+"det"].Select("leaout_id = "+dr["leaout_id"].ToString());
                        for (int i = 0; i < drdetsold.Length;i++ )
                        {
                            DataRow[] drdetsnew = dsnew.Tables[table + "det"].Select("leaout_id = '" + drarr[0]["leaout_id"].ToString() + "' and leasedet_type = '" + drdetsold[i]["leasedet_type"].ToString() + "' and leasedet_id = " + drdetsold[i]["leasedet_id"].ToString());
                            if (drdetsnew.Length == 1)
                            {
                                invdiff.AddRange(CompareRows(drdetsold[i], drdetsnew[0], "leaoutdet_id"));
                            }
                        }
                    }
                    else
                    {
                        InvoiceDifference invdiff2 = new InvoiceDifference();
                        invdiff2.ColumnName = "";
                        invdiff2.TableName = table;
                        invdiff2.OldValue = "";
                        invdiff2.NewValue = "Ekisterer ikke i ny tabell";
                        invdiff2.OldId = dr["lease_ident"].ToString();
                        invdiff2.NewId = "";
                        invdiff.Add(invdiff2);
                    }
                }
                else
                {
                    InvoiceDifference invdiff2 = new InvoiceDifference();
                    invdiff2.ColumnName = "";
                    invdiff2.TableName = table;
                    invdiff2.OldValue = "";
                    invdiff2.NewValue = "Mangler kundeid eller periode/beskrivelse";
                    invdiff2.OldId = dr["lease_ident"].ToString();
                    invdiff2.NewId = "";
                    invdiff.Add(invdiff2);
                }
            }
            // A new row that no old row matched alone still has a DBNull funnet, which prints as
            // empty, so it is reported as absent from the old table.
            foreach(DataRow dr in dsnew.Tables[table].Rows)
            {
                if (dr["funnet"].ToString() != "J")
                {
                    InvoiceDifference invdiff2 = new InvoiceDifference();
                    invdiff2.ColumnName = "";
                    invdiff2.TableName = table;
                    invdiff2.OldValue = "Ekisterer ikke i gammel tabell";
                    invdiff2.NewValue = "";
                    invdiff2.OldId = "";
                    invdiff2.NewId = dr["lease_ident"].ToString();
                    invdiff.Add(invdiff2);
                }
            }

        }

        /// <summary>
        /// Builds a DataSet with the four tables for one lease, reading each from prefixtable plus
        /// its base name. Detail rows are selected through the leaout_id values of their header
        /// table for the same lease.
        /// </summary>
        private static DataSet GetInvoiceData(string lealeaseId, string prefixtable)
        {
            DataTable dtout = HelpClasses.CreateDataTable("leaout");
            DataTable dtlog = HelpClasses.CreateDataTable("lealog");
            DataTable dtoutdet = HelpClasses.CreateDataTable("leaoutdet");
            DataTable dtlogdet = HelpClasses.CreateDataTable("lealogdet");

            // The lease id is always compared as a quoted string literal with any embedded quotes
            // doubled, and null becomes an empty literal.
            string leaseIdLiteral = "'" + (lealeaseId ?? "").Replace("'", "''") + "'";

            DataSet dscompare = new DataSet();
            dscompare.Tables.Add(dtlog);
            dscompare.Tables.Add(dtlogdet);
            dscompare.Tables.Add(dtout);
            dscompare.Tables.Add(dtoutdet);
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtlog, "select * from " + prefixtable + "lealog where lealease_id = " + leaseIdLiteral);
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtlogdet, "select * from " + prefixtable + "lealogdet where leaout_id in (select leaout_id from " + prefixtable + "lealog where lealease_id = " + leaseIdLiteral + ")");
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtout, "select * from " + prefixtable + "leaout where lealease_id = " + leaseIdLiteral);
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtoutdet, "select * from " + prefixtable + "leaoutdet where leaout_id in (select leaout_id from " + prefixtable + "leaout where lealease_id = " + leaseIdLiteral + ")");

            return dscompare;
        }



    }
    
}
