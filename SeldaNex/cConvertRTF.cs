/*
 * Lets a user pick one of four fixed tables and a text field, then load the keys of rows whose
 * field is non-empty and does not begin with the value '7B5C'. The user can step through those
 * rows, previewing each field's content as RTF and as plain text. Conversion rewrites every loaded
 * row by wrapping its stored content in a fixed RTF header and footer and saving it back. All
 * buttons share `ds`, the `i_dsind` cursor and one `conn`, and `ds` is looked up by the lowercased
 * table name, so "Hent dataset" must be clicked before the browse or convert buttons do anything.
 */
namespace SeldaNex
{
    using DevExpress.XtraEditors;
    using JTDBConn;
    using JTLib;
    using QuadaNix;
    using JTUserMessage;
    using JTWin32;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public class cConvertRTF : XtraForm
    {
        private cJTTextEdit txb_table;
        private cJTTextEdit txb_field;
        private cJTRichEditControlRibbon rtf_text;
        private cJTRichEditControlRibbon rtf_text_plain;
        private DataSet ds;
        private cDBConn conn;
        /// <summary>
        /// Index of the row currently previewed; -1 means none, so the first "next" click moves to
        /// row 0.
        /// </summary>
        private int i_dsind = -1;
        private System.ComponentModel.IContainer components = null;

        public cConvertRTF()
        {
            // The one connection used for the query, every read and write, and both rich edit
            // controls.
            this.conn = new cDBConn("DB_USER", "DB_PASSWORD", "DB_SOURCE", null, null);
            this.ds = new DataSet();
            // Runs before any control is added, so `components` exists before the form gets its
            // children.
            this.InitializeComponent();
            cJTLabel label = new cJTLabel {
                Location = new Point(10, 20),
                Width = 100,
                Text = "Tabellnavn:"
            };
            base.Controls.Add(label);
            label = null;
            this.txb_table = new cJTTextEdit {
                Location = new Point(120, 20),
                Width = 150,
                EditValue = "T24JOBB_HISTORIKK"
            };
            base.Controls.Add(this.txb_table);
            label = new cJTLabel {
                Location = new Point(10, 50),
                Width = 100,
                Text = "Feltnavn:"
            };
            base.Controls.Add(label);
            label = null;
            this.txb_field = new cJTTextEdit {
                Location = new Point(120, 50),
                Width = 150,
                EditValue = "TEKST"
            };
            base.Controls.Add(this.txb_field);
            label = new cJTLabel {
                Location = new Point(10, 110),
                Width = 100,
                Text = "Format:"
            };
            base.Controls.Add(label);
            label = null;
            cJTButton btn_fetch = new cJTButton {
                Location = new Point(300, 80),
                Width = 100,
                Text = "Hent neste tekst"
            };
            btn_fetch.Click += new EventHandler(this.btn_fetch_Click);
            base.Controls.Add(btn_fetch);
            cJTButton btn_fetch2 = new cJTButton {
                Location = new Point(420, 80),
                Width = 100,
                Text = "Hent forrige tekst"
            };
            btn_fetch2.Click += new EventHandler(this.btn_fetch2_Click);
            base.Controls.Add(btn_fetch2);
            cJTButton btn_conv = new cJTButton {
                Location = new Point(600, 80),
                Width = 100,
                Text = "Konverter tekst"
            };
            btn_conv.Click += new EventHandler(this.btn_conv_Click);
            base.Controls.Add(btn_conv);
            cJTButton btn_fetchds = new cJTButton {
                Location = new Point(300, 20),
                Width = 100,
                Text = "Hent dataset"
            };
            btn_fetchds.Click += new EventHandler(this.btn_fetchds_Click);
            base.Controls.Add(btn_fetchds);
            // The upper editor shows the fetched content read as RTF; the lower one shows the same
            // bytes read as plain text.
            this.rtf_text = new cJTRichEditControlRibbon(this.conn, "", "", false, false);
            this.rtf_text.Location = new Point(10, 150);
            this.rtf_text.Size = new Size(900, 400);
            base.Controls.Add(this.rtf_text);
            this.rtf_text_plain = new cJTRichEditControlRibbon(this.conn, "", "", false, false);
            this.rtf_text_plain.Location = new Point(10, 600);
            this.rtf_text_plain.Size = new Size(900, 300);
            base.Controls.Add(this.rtf_text_plain);
            // 0x3e8 is 1000, so the form opens at 1000 by 1000 pixels.
            base.Size = new Size(0x3e8, 0x3e8);
        }

        /// <summary>
        /// Steps back one row; the `&gt; 0` guard keeps the index at 0 or above, and any error is
        /// swallowed without a message.
        /// </summary>
        private void btn_fetch2_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.i_dsind > 0)
                {
                    this.i_dsind--;
                    this.FetchText();
                }
            }
            catch
            {
                return;
            }
        }

        private void btn_fetchds_Click(object sender, EventArgs e)
        {
            string response = "OK";
            try
            {
                // Both the table and field boxes must be non-empty, otherwise the click does
                // nothing.
                if (((this.txb_table.EditValue != null) && (this.txb_table.EditValue.ToString().Length > 0)) && ((this.txb_field.EditValue != null) && (this.txb_field.EditValue.ToString().Length > 0)))
                {
                    // The field name is pasted into the SQL text below, so only identifier-shaped
                    // names pass; anything else returns silently.
                    if (!Regex.IsMatch(this.txb_field.EditValue.ToString(), "^[A-Za-z_][A-Za-z0-9_]*$"))
                    {
                        return;
                    }
                    // Empties rows of tables already in `ds` so a reload does not append to the
                    // previous result.
                    this.ds.Clear();
                    string sqlCmd = "";
                    // Table names match case-insensitively against four fixed names; any other
                    // name leaves `sqlCmd` empty, and that empty string is still passed to
                    // `GetDataSet`.
                    if (this.txb_table.EditValue.ToString().ToLower() == "t24jobb_historikk")
                    {
                        // Keeps rows where the field's LOB length is above zero and its first two
                        // units differ from '7B5C'; only `objectid` is selected.
                        sqlCmd = "select objectid from t24jobb_historikk where dbms_lob.getlength(" + this.txb_field.EditValue.ToString().ToLower() + ") > 0 and dbms_lob.substr(" + this.txb_field.EditValue.ToString().ToLower() + ", 2, 1) <> '7B5C'";
                    }
                    else if (this.txb_table.EditValue.ToString().ToLower() == "t29jobb_spesifikasjon")
                    {
                        sqlCmd = "select objectid from t29jobb_spesifikasjon where dbms_lob.getlength(" + this.txb_field.EditValue.ToString().ToLower() + ") > 0 and dbms_lob.substr(" + this.txb_field.EditValue.ToString().ToLower() + ", 2, 1) <> '7B5C'";
                    }
                    else if (this.txb_table.EditValue.ToString().ToLower() == "t161tilstander_verdi")
                    {
                        // This table and the next are keyed by several columns, but the preview
                        // and conversion code only read `objectid` for the first two tables, so
                        // `objectid` stays empty for these.
                        sqlCmd = "select tilst_objectid, verdinr from t161tilstander_verdi where dbms_lob.getlength(" + this.txb_field.EditValue.ToString().ToLower() + ") > 0 and dbms_lob.substr(" + this.txb_field.EditValue.ToString().ToLower() + ", 2, 1) <> '7B5C'";
                    }
                    else if (this.txb_table.EditValue.ToString().ToLower() == "t246js_tilstander")
                    {
                        sqlCmd = "select tilst_objectid, js_objectid, styring from t246js_tilstander where dbms_lob.getlength(" + this.txb_field.EditValue.ToString().ToLower() + ") > 0 and dbms_lob.substr(" + this.txb_field.EditValue.ToString().ToLower() + ", 2, 1) <> '7B5C'";
                    }
                    // The table is stored under the name as typed, while later lookups use the
                    // lowercase form; `DataTableCollection` falls back to a case-insensitive match
                    // when only one table fits.
                    response = this.conn.GetDataSet(ref this.ds, this.txb_table.EditValue.ToString(), sqlCmd);
                    if (response != "OK")
                    {
                        throw new cDBException(response);
                    }
                    // Reports the row count of the first table in `ds`, such as "12 rader funnet".
                    cUserMessage.ShowMessage(this.ds.Tables[0].Rows.Count.ToString() + " rader funnet");
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        /// <summary>
        /// Converts every loaded row in a single pass, not only the one being previewed.
        /// </summary>
        private void btn_conv_Click(object sender, EventArgs e)
        {
            string response = "OK";
            try
            {
                string tablename = this.txb_table.EditValue.ToString().ToLower();
                // Does nothing unless the table was loaded and holds at least one row.
                if (((this.ds != null) && (this.ds.Tables[tablename] != null)) && (this.ds.Tables[tablename].Rows.Count > 0))
                {
                    string objectid = "";
                    foreach (DataRow row in this.ds.Tables[tablename].Rows)
                    {
                        if ((tablename.ToLower() == "t24jobb_historikk") || (tablename.ToLower() == "t29jobb_spesifikasjon"))
                        {
                            objectid = row["objectid"].ToString();
                        }
                        string[] objToSave = new string[] { objectid };
                        MemoryStream stream = new MemoryStream();
                        // Unlike the preview, passes a null row, so the stored content is located
                        // through the table, field and `objectid` alone.
                        cForm.GetRTFFromDataBase(this.conn, ref stream, ref objToSave, null, this.txb_table.EditValue.ToString().ToUpper(), this.txb_field.EditValue.ToString().ToUpper(), objectid);
                        // The header selects Courier New as font 0 at `\fs20`, which is
                        // half-points and so gives 10 pt; the footer closes the paragraph and both
                        // outer groups.
                        string header = @"{\rtf1\deff0{\fonttbl{\f0 Courier New;}}{\pard{\f0\fs20 ";
                        string footer = @"}\par}}";
                        byte[] headerBytes = Encoding.UTF8.GetBytes(header);
                        byte[] bodyBytes = new byte[stream.Length];
                        bodyBytes = stream.ToArray();
                        // The buffer is sized from this processed body, not from the raw
                        // `bodyBytes`.
                        byte[] bodyWithLineFeeds = cFunctions.InsertLineFeed(ref bodyBytes);
                        byte[] footerBytes = Encoding.UTF8.GetBytes(footer);
                        // The capacity is exactly header + body + footer, for example 53 + 400 + 8
                        // = 461 bytes.
                        MemoryStream rtfStream = new MemoryStream(headerBytes.Length + bodyWithLineFeeds.Length + footerBytes.Length);
                        rtfStream.Write(headerBytes, 0, headerBytes.Length);
                        rtfStream.Write(bodyWithLineFeeds, 0, bodyWithLineFeeds.Length);
                        rtfStream.Write(footerBytes, 0, footerBytes.Length);
                        // Rewinds so the save reads from the first header byte rather than from
                        // the end of what was written.
                        rtfStream.Position = 0L;
                        response = cForm.SaveRTFToDatabase(this.conn, ref rtfStream, row, tablename.ToUpper(), this.txb_field.EditValue.ToString().ToUpper(), objectid);
                        // The first failed save throws and ends the loop; rows saved before it
                        // stay converted.
                        if (response != "OK")
                        {
                            throw new cDBException(response);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                cUserMessage.ExceptionHandling(exception);
            }
        }

        /// <summary>
        /// Moves forward one row: with 3 rows, `lastIndex` is 2, so the index stops at 2. If no
        /// dataset is loaded, the table lookup yields null, the `Rows` access throws, and the catch
        /// ignores it.
        /// </summary>
        private void btn_fetch_Click(object sender, EventArgs e)
        {
            try
            {
                int lastIndex = this.ds.Tables[this.txb_table.EditValue.ToString().ToLower()].Rows.Count - 1;
                if (this.i_dsind < lastIndex)
                {
                    this.i_dsind++;
                    this.FetchText();
                }
            }
            catch
            {
                return;
            }
        }

        private void FetchText()
        {
            try
            {
                if (((this.txb_table.EditValue != null) && (this.txb_table.EditValue.ToString().Length > 0)) && ((this.txb_field.EditValue != null) && (this.txb_field.EditValue.ToString().Length > 0)))
                {
                    string objectid = "";
                    // Guards against an index past the end, for example after a reload that
                    // returned fewer rows.
                    if (this.ds.Tables[this.txb_table.EditValue.ToString().ToLower()].Rows.Count > this.i_dsind)
                    {
                        DataRow row = this.ds.Tables[this.txb_table.EditValue.ToString().ToLower()].Rows[this.i_dsind];
                        if ((this.txb_table.EditValue.ToString().ToLower() == "t24jobb_historikk") || (this.txb_table.EditValue.ToString().ToLower() == "t29jobb_spesifikasjon"))
                        {
                            objectid = row["objectid"].ToString();
                        }
                        string[] objToSave = new string[] { objectid };
                        MemoryStream stream = new MemoryStream();
                        // Passes the current row, unlike conversion, along with the uppercased
                        // table and field names.
                        cForm.GetRTFFromDataBase(this.conn, ref stream, ref objToSave, row, this.txb_table.EditValue.ToString().ToUpper(), this.txb_field.EditValue.ToString().ToUpper(), objectid);
                        if ((stream != null) && (this.rtf_text != null))
                        {
                            // Loads the stream as RTF into the upper editor.
                            this.rtf_text.LoadFile(stream, DevExpress.XtraRichEdit.DocumentFormat.Rtf);
                            // Loading advanced the stream, so it is rewound before the same bytes
                            // are loaded as plain text.
                            stream.Position = 0L;
                            this.rtf_text_plain.LoadFile(stream, DevExpress.XtraRichEdit.DocumentFormat.PlainText);
                            this.rtf_text.RTFStatus = "Loaded";
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                cUserMessage.ExceptionHandling(exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the controls added in the constructor
            // are disposed through `base.Dispose` as children of the form.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "cConvertRTF";
        }
    }
}
