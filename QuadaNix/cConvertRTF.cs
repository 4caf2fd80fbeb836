/*
 * Provides a form for loading stored rich text from a few fixed database tables, viewing it and
 * rewriting it in place. "Hent dataset" runs a query that fills the shared DataSet with the keys
 * of rows whose chosen field is non-empty and does not begin with the fixed value in the query.
 * The next and previous buttons step a shared row index through that result, and FetchText shows
 * the selected text both as rich text and as plain text. "Konverter tekst" loops over every
 * fetched row, wraps each stored text in a fixed RTF header and footer, and saves it back through
 * the same connection.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using FDVUserMessage;
using FDVSQL;
using FDVLib;
using CommonLibraries.DatabaseManager;

using System.Text;
using System.Text.RegularExpressions;

using DevExpress.XtraRichEdit;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using SeldaNex;

namespace QuadaNix
{
    public class cConvertRTF : DevExpress.XtraEditors.XtraForm
    {

        ///<summary>
        /// Definerer RTF-Kontrollen
        ///</summary>
        private cJTRichEditControlRibbon rtf_text;

        /// <summary>
        /// Lower editor: shows the same bytes loaded as plain text.
        /// </summary>
        private cJTRichEditControlRibbon rtf_text_plain;

        private cJTTextEdit txb_table;
        private cJTTextEdit txb_field;

        /// <summary>
        /// Index of the displayed row in the fetched table. It is -1 before the first "next" click,
        /// so that click moves to row 0.
        /// </summary>
        private int i_dsind = -1;

        /// <summary>
        /// Holds the query results. The fetch, navigation and conversion handlers all read it,
        /// looking tables up by the lower-cased table name.
        /// </summary>
        private DataSet ds;

        /// <summary>
        /// One connection, created in the constructor, is shared by the queries, the two editors
        /// and the save calls.
        /// </summary>
        private CommonLibraries.DatabaseManager.DatabaseHandler conn = null;

        private System.ComponentModel.IContainer components;

        public cConvertRTF()
        {

            // The connection is created before InitializeComponent because the rich edit controls
            // built below take it as an argument.
            conn = FDVLib.HelpClasses.CreateNewDatabaseHandler();
            ds = new DataSet();

            this.InitializeComponent();

            // The controls are built in code rather than by the designer. A single label variable
            // is reused for all three captions.
            cJTLabel lbl_table = new cJTLabel();
            lbl_table.Location = new System.Drawing.Point(10, 20);
            lbl_table.Width = 100;
            lbl_table.Text = "Tabellnavn:";
            Controls.Add(lbl_table);
            lbl_table = null;

            txb_table = new cJTTextEdit();
            txb_table.Location = new System.Drawing.Point(120, 20);
            txb_table.Width = 150;
            // Default table and field names. Any other table name matches none of the query
            // branches in btn_fetchds_Click.
            txb_table.EditValue = "T24JOBB_HISTORIKK";
            Controls.Add(txb_table);

            lbl_table = new cJTLabel();
            lbl_table.Location = new System.Drawing.Point(10, 50);
            lbl_table.Width = 100;
            lbl_table.Text = "Feltnavn:";
            Controls.Add(lbl_table);
            lbl_table = null;

            txb_field = new cJTTextEdit();
            txb_field.Location = new System.Drawing.Point(120, 50);
            txb_field.Width = 150;
            txb_field.EditValue = "TEKST";
            Controls.Add(txb_field);

            lbl_table = new cJTLabel();
            lbl_table.Location = new System.Drawing.Point(10, 110);
            lbl_table.Width = 100;
            lbl_table.Text = "Format:";
            Controls.Add(lbl_table);
            lbl_table = null;

            cJTButton btn_fetch = new cJTButton();
            btn_fetch.Location = new System.Drawing.Point(300, 80);
            btn_fetch.Width = 100;
            btn_fetch.Text = "Hent neste tekst";
            btn_fetch.Click += new EventHandler(btn_fetch_Click);
            Controls.Add(btn_fetch);

            cJTButton btn_fetch2 = new cJTButton();
            btn_fetch2.Location = new System.Drawing.Point(420, 80);
            btn_fetch2.Width = 100;
            btn_fetch2.Text = "Hent forrige tekst";
            btn_fetch2.Click += new EventHandler(btn_fetch2_Click);
            Controls.Add(btn_fetch2);

            cJTButton btn_conv = new cJTButton();
            btn_conv.Location = new System.Drawing.Point(600, 80);
            btn_conv.Width = 100;
            btn_conv.Text = "Konverter tekst";
            btn_conv.Click += new EventHandler(btn_conv_Click);
            Controls.Add(btn_conv);

            cJTButton btn_fetchds = new cJTButton();
            btn_fetchds.Location = new System.Drawing.Point(300, 20);
            btn_fetchds.Width = 100;
            btn_fetchds.Text = "Hent dataset";
            btn_fetchds.Click += new EventHandler(btn_fetchds_Click);
            Controls.Add(btn_fetchds);

            rtf_text = new cJTRichEditControlRibbon(conn, "", "", false, false);
            rtf_text.Location = new System.Drawing.Point(10, 150);
            rtf_text.Size = new System.Drawing.Size(900, 400);
            Controls.Add(rtf_text);

            rtf_text_plain = new cJTRichEditControlRibbon(conn, "", "", false, false);
            rtf_text_plain.Location = new System.Drawing.Point(10, 600);
            rtf_text_plain.Size = new System.Drawing.Size(900, 300);
            Controls.Add(rtf_text_plain);

            Size = new System.Drawing.Size(1000, 1000);
       }

        /// <summary>
        /// Checks a name against letters, digits and underscore only. The field name is
        /// concatenated directly into the SQL, so this check is what limits which text can reach
        /// the query.
        /// </summary>
        private static bool IsSafeIdentifier(string name)
        {
            return Regex.IsMatch(name, "^[A-Za-z0-9_]+$");
        }

        private void btn_fetch2_Click(object sender, System.EventArgs e)
        {

            try
            {
                // Only steps back while the index is above 0, so the index never goes below the
                // first row. At -1 or 0 the click does nothing.
                if (i_dsind > 0)
                {
                    i_dsind--;
                    FetchText();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a query for the entered table, fills the DataSet through the connection, and
        /// reports how many rows were found.
        /// </summary>
        private void btn_fetchds_Click(object sender, System.EventArgs e)
        {

            string response = "OK";

            try
            {
                if (txb_table.EditValue != null && txb_table.EditValue.ToString().Length > 0 &&
                    txb_field.EditValue != null && txb_field.EditValue.ToString().Length > 0 &&
                    IsSafeIdentifier(txb_field.EditValue.ToString()))
                {
                    // Clear removes rows from every table in the DataSet, so a new query does not
                    // add to the previous result.
                    ds.Clear();
                    string sql = "";
                    if (txb_table.EditValue.ToString().ToLower() == "t24jobb_historikk")
                    {
                        // The query selects only the key columns for rows whose field has a
                        // non-zero LOB length and whose first two units, read through
                        // dbms_lob.substr, differ from the literal. Each table has its own key
                        // columns.
                        sql = "select objectid from t24jobb_historikk where dbms_lob.getlength(" + txb_field.EditValue.ToString().ToLower() + ") > 0 and " +
                              "dbms_lob.substr(" + txb_field.EditValue.ToString().ToLower() + ", 2, 1) <> '7B5C'";
                    }
                    else if (txb_table.EditValue.ToString().ToLower() == "t29jobb_spesifikasjon")
                    {
                        sql = "select objectid from t29jobb_spesifikasjon where dbms_lob.getlength(" + txb_field.EditValue.ToString().ToLower() + ") > 0 and " +
                              "dbms_lob.substr(" + txb_field.EditValue.ToString().ToLower() + ", 2, 1) <> '7B5C'";
                    }
                    else if (txb_table.EditValue.ToString().ToLower() == "t161tilstander_verdi")
                    {
                        sql = "select tilst_objectid, verdinr from t161tilstander_verdi where dbms_lob.getlength(" + txb_field.EditValue.ToString().ToLower() + ") > 0 and " +
                              "dbms_lob.substr(" + txb_field.EditValue.ToString().ToLower() + ", 2, 1) <> '7B5C'";
                    }
                    else if (txb_table.EditValue.ToString().ToLower() == "t246js_tilstander")
                    {
                        sql = "select tilst_objectid, js_objectid, styring from t246js_tilstander where dbms_lob.getlength(" + txb_field.EditValue.ToString().ToLower() + ") > 0 and " +
                              "dbms_lob.substr(" + txb_field.EditValue.ToString().ToLower() + ", 2, 1) <> '7B5C'";
                    }

                    // When the table name matches no branch, sql is still the empty string when it
                    // is passed here.
                    response = conn.GetDataSet(ds, txb_table.EditValue.ToString(), sql);
                    if (response != "OK")
                        throw new DatabaseException(response);

                    // Reports the row count of the first table in the DataSet, not of a table
                    // looked up by name.
                    cUserMessage.ShowMessage(ds.Tables[0].Rows.Count.ToString() + " rader funnet");

                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ExceptionHandling(ex);
                // Database errors are handled and the method returns. Other exceptions are handled
                // by the next catch.
                return;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        /// <summary>
        /// Rewrites every fetched row. A failed save throws, which ends the loop, so rows after the
        /// failure are not processed.
        /// </summary>
        private void btn_conv_Click(object sender, System.EventArgs e)
        {

            string response = "OK";

            try
            {
                string tn = txb_table.EditValue.ToString().ToLower();
                if (ds != null && ds.Tables[tn] != null && ds.Tables[tn].Rows.Count > 0)
                {
                    string objectid = "";
                    foreach (DataRow dr in ds.Tables[tn].Rows)
                    {
                        // The key is only read for the two job tables. For other tables, objectid
                        // remains the empty string.
                        if (tn.ToLower() == "t24jobb_historikk" || tn.ToLower() == "t29jobb_spesifikasjon")
                        {
                            objectid = dr["objectid"].ToString();
                        }

                        string[] tid = { objectid };

                        MemoryStream msout = new MemoryStream();

                        // henter RTF-Stream
                        RTFFunctions.GetRTFFromDataBase(conn, ref msout, ref tid, null,
                                          txb_table.EditValue.ToString().ToUpper(), txb_field.EditValue.ToString().ToUpper(), objectid);

                        // RTF header that sets font 0 to Courier New at size 20 half-points (10
                        // pt) and opens a paragraph group. The footer closes the paragraph and the
                        // document.
                        string fontline = "{\\rtf1\\deff0{\\fonttbl{\\f0 Courier New;}}{\\pard{\\f0\\fs20 ";
                        string footer = "}\\par}}";
                        byte[] fontbytes = Encoding.UTF8.GetBytes(fontline);
                        byte[] brodtekstbytes = new byte[msout.Length];
                        brodtekstbytes = msout.ToArray();
                        // The fetched bytes go through cFunctions.InsertLineFeed before being
                        // placed between the header and the footer.
                        byte[] endretbrodtekstbytes = cFunctions.InsertLineFeed(ref brodtekstbytes);
                        byte[] avsluttendebytes = Encoding.UTF8.GetBytes(footer);

                        // The stream's capacity is the exact sum of the three parts, for example
                        // 50 + 400 + 7 bytes gives 457.
                        MemoryStream msnew = new MemoryStream(fontbytes.Length + endretbrodtekstbytes.Length + avsluttendebytes.Length);
                        msnew.Write(fontbytes, 0, fontbytes.Length);
                        msnew.Write(endretbrodtekstbytes, 0, endretbrodtekstbytes.Length);
                        msnew.Write(avsluttendebytes, 0, avsluttendebytes.Length);

                        // Rewinds after writing so the save reads from the first byte.
                        msnew.Position = 0;

                        response = cForm.SaveRTFToDatabase(conn, ref msnew, dr, tn.ToUpper(), txb_field.EditValue.ToString().ToUpper(), objectid);
                        if (response != "OK")
                            throw new DatabaseException(response);
                    }
                }
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }

        }

        /// <summary>
        /// Advances while the index is below Count - 1. With 3 rows, clicks move the index through
        /// 0, 1 and 2, then stop.
        /// </summary>
        private void btn_fetch_Click(object sender, System.EventArgs e)
        {

            try
            {
                if (i_dsind < ds.Tables[txb_table.EditValue.ToString().ToLower()].Rows.Count - 1)
                {
                    i_dsind++;
                    FetchText();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the row at i_dsind and displays its stored text in both editors. Both navigation
        /// buttons call this after changing the index.
        /// </summary>
        private void FetchText()
        {

            try
            {
                if (txb_table.EditValue != null && txb_table.EditValue.ToString().Length > 0 &&
                    txb_field.EditValue != null && txb_field.EditValue.ToString().Length > 0)
                {
                    string objectid = "";

                    // Guards the row lookup. With i_dsind at -1 this check passes, but Rows[-1]
                    // throws, and the exception is handled by the catch below.
                    if (ds.Tables[txb_table.EditValue.ToString().ToLower()].Rows.Count > i_dsind)
                    {
                        DataRow dr = ds.Tables[txb_table.EditValue.ToString().ToLower()].Rows[i_dsind];

                        // henter objectid for T24/T29
                        if (txb_table.EditValue.ToString().ToLower() == "t24jobb_historikk" ||
                            txb_table.EditValue.ToString().ToLower() == "t29jobb_spesifikasjon")
                        {
                            objectid = dr["objectid"].ToString();
                        }
                        string[] tid = { objectid };

                        MemoryStream msout = new MemoryStream();

                        // henter RTF-Stream
                        RTFFunctions.GetRTFFromDataBase(conn, ref msout, ref tid, dr,
                                          txb_table.EditValue.ToString().ToUpper(), txb_field.EditValue.ToString().ToUpper(), objectid);

                        if (msout != null && rtf_text != null)
                        {
                            // rtf brutto
                            rtf_text.LoadFile(msout, DevExpress.XtraRichEdit.DocumentFormat.Rtf);
                            // Resets the stream to the start so the plain-text load reads the
                            // whole text again and not from where the RTF load stopped.
                            msout.Position = 0;

                            // plain rtf
                            rtf_text_plain.LoadFile(msout, DevExpress.XtraRichEdit.DocumentFormat.PlainText);

                            // markerer kontrollen som loaded
                            rtf_text.RTFStatus = "Loaded";
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when called from Dispose(), not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "cConvertRTF";
        }
        #endregion
    }
}
