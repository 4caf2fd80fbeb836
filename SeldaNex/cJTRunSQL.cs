/*
 * Provides a dialog where SQL typed into a memo editor is run, with the rows shown in a grid, and
 * where a select statement can be saved as a report definition in objekter or as a datalist query
 * in brukersporringer. The node constructor loads existing text and sets the flags, node and blob
 * id that the two save handlers later read to choose between updating that record and inserting a
 * new one. Text longer than 4000 characters is kept in a BRUKER_XML row, and the column holds
 * "SavedInBrukerXML:" followed by that row's id. ShowData runs select text into a modal grid form
 * whose grid the export handler writes out; any other text runs as a non-query.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid;

using JTLib;

namespace SeldaNex
{
    public class cJTRunSQL : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Holds the grid built by the latest ShowData call. The export button sits on that modal
        /// result form, so btn_xls_Click exports the grid currently on screen.
        /// </summary>
        private DevExpress.XtraGrid.GridControl grid;
        /// <summary>
        /// Category written into a new query or report. The node constructor sets it for built-in
        /// queries. savereport_Click fills it with the new object id when it is empty, and that
        /// value then stays for later saves in the same form.
        /// </summary>
        public string ListName;
        /// <summary>
        /// Table name for new saves. savereport_Click sets it to "ISYTABLENAME" when it is empty.
        /// In savedatalist_Click it also decides the default list name.
        /// </summary>
        public string TableName;
        private DevExpress.XtraEditors.SimpleButton savereport;
        private DevExpress.XtraEditors.SimpleButton savedatalist;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.MemoEdit memoEdit1;
        private DevExpress.XtraEditors.MemoEdit resultat;

        /// <summary>
        /// True only when the form was opened on a RAPPORTER node. savereport_Click then updates
        /// objekter.merk for jtnode instead of inserting a new report.
        /// </summary>
        bool b_updrep = false;
        /// <summary>
        /// True only for a USERQUERY node whose code is at least 1000000000. savedatalist_Click
        /// then updates brukersporringer.sql_tekst for jtnode instead of inserting.
        /// </summary>
        bool b_upddlist = false;
        /// <summary>
        /// Node the form was opened on. The update branches use its NodeCode as the row key. It is
        /// cleared for built-in queries so those saves insert a copy.
        /// </summary>
        WELDEBEX.cNodeType jtnode = null;
        /// <summary>
        /// Id of the BRUKER_XML row the loaded text came from, or -1 when the text was stored
        /// inline. When the id is set, an update saves long text over that row instead of creating
        /// a new one.
        /// </summary>
        int i_xmlidlongtext = -1;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Builds the designer controls, then adds four buttons under the run button, which sits at
        /// y 60. They stack at x 620 at y 90, 120, 150 and 180, and their captions are localized
        /// messages looked up by key.
        /// </summary>
        public cJTRunSQL()
        {
            InitializeComponent();

            savedatalist = new DevExpress.XtraEditors.SimpleButton();
            savedatalist.Location = new System.Drawing.Point(620, 90);
            savedatalist.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            savedatalist.Name = "savedatalist";
            savedatalist.Size = new System.Drawing.Size(300, 28);
            savedatalist.TabIndex = 4;
            savedatalist.Text = cJTApplicationText.GetUserMessage("SAVEUSERDL");
            savedatalist.Click += new System.EventHandler(this.savedatalist_Click);
            this.Controls.Add(savedatalist);

            savereport = new DevExpress.XtraEditors.SimpleButton();
            savereport.Location = new System.Drawing.Point(620, 120);
            savereport.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            savereport.Name = "savereport";
            savereport.Size = new System.Drawing.Size(300, 28);
            savereport.TabIndex = 4;
            savereport.Text = cJTApplicationText.GetUserMessage("SAVESPECREP");
            savereport.Click += new System.EventHandler(this.savereport_Click);
            this.Controls.Add(savereport);

            DevExpress.XtraEditors.SimpleButton btn_ved = new DevExpress.XtraEditors.SimpleButton();
            btn_ved.Location = new System.Drawing.Point(620, 150);
            btn_ved.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btn_ved.Name = "viewparam";
            btn_ved.Size = new System.Drawing.Size(300, 28);
            btn_ved.TabIndex = 4;
            btn_ved.Text = cJTApplicationText.GetUserMessage("SHOWREPPAR");
            btn_ved.Click += new System.EventHandler(this.viewparam_Click);
            this.Controls.Add(btn_ved);

            DevExpress.XtraEditors.SimpleButton btn_hlp = new DevExpress.XtraEditors.SimpleButton();
            btn_hlp.Location = new System.Drawing.Point(620, 180);
            btn_hlp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btn_hlp.Name = "showhelp";
            btn_hlp.Size = new System.Drawing.Size(300, 28);
            btn_hlp.TabIndex = 4;
            btn_hlp.Text = cJTApplicationText.GetUserMessage("SHOWHELP");
            btn_hlp.Click += new System.EventHandler(this.showhelp_Click);
            this.Controls.Add(btn_hlp);
        }


        /// <summary>
        /// Opens the editor with the given SQL already filled in. The save flags stay false, so
        /// both save buttons insert new records.
        /// </summary>
        public cJTRunSQL(string s_sql) : this()
        {
            if (this.memoEdit1 != null)
            {
                memoEdit1.EditValue = s_sql;
            }
        }



        /// <summary>
        /// Loads the stored text for a tree node into the editor and sets the state the save
        /// handlers rely on. Report nodes read objekter.merk and USERQUERY nodes read
        /// brukersporringer.sql_tekst. Any other node opens with an empty editor, with no update
        /// flags set and jtnode kept.
        /// </summary>
        public cJTRunSQL(WELDEBEX.cNodeType in_jtnode) : this()
        {
            string s_sql = "";

            jtnode = in_jtnode;

            //Henter merk fra objekter etter brukerklikk i baumet
            if (jtnode.ObjectCategory == "RAPPORTER")
            {
                // Set before the lookup, so a report with no row or an empty merk still saves as
                // an update of this node.
                b_updrep = true;

                // NodeCode is joined straight into the text of the query, so it is taken to be a
                // numeric object id.
                DataTable dt_tmp = HelpClasses.GetDataTable("select * from objekter where objectid = " + jtnode.NodeCode);
                if (dt_tmp != null && dt_tmp.Rows.Count > 0 && dt_tmp.Rows[0]["merk"].ToString().Length > 0)
                {
                    s_sql = dt_tmp.Rows[0]["merk"].ToString();

                    // A marker value means the real text is in BRUKER_XML. "SavedInBrukerXML:" is
                    // 17 characters long, so "SavedInBrukerXML:42" gives the id 42.
                    if (s_sql.StartsWith("SavedInBrukerXML:"))
                    {
                        i_xmlidlongtext = Convert.ToInt32(s_sql.Substring(17));

                        // The blob is read into a memory stream. An empty result leaves the marker
                        // text itself in the editor, while i_xmlidlongtext is still set.
                        MemoryStream ms = new MemoryStream();
                        cDBDoc.GetTextFromDB(JTDBConn.cActiveConn.ActiveConn, ref ms, i_xmlidlongtext, "BRUKER_XML");
                        if (ms.Length > 0)
                        {
                            ms.Position = 0;
                            BinaryReader br = new BinaryReader(ms);
                            byte[] ba = br.ReadBytes((int)ms.Length);
                            // Turns the bytes back into text two bytes per char, the same raw
                            // layout the save handlers write with Buffer.BlockCopy. For example,
                            // 8002 bytes give a 4001-character string.
                            char[] ca = new char[ba.Length / 2];
                            Buffer.BlockCopy(ba, 0, ca, 0, ba.Length);
                            s_sql = new string(ca);
                        }
                    }
                }

                // Replaces the localized caption with a fixed English one, so the user can see
                // that saving overwrites this report.
                savereport.Text = "Update report definition";
            }
            else if (jtnode.NodeType == "USERQUERY")
            {
                // Starts out as an update. It is turned off below for built-in queries and stays
                // on when no row is found.
                b_upddlist = true;


                // NodeCode is used as the numeric indeks of the query row.
                DataTable dt_tmp = HelpClasses.GetDataTable("select * from brukersporringer where indeks = " + jtnode.NodeCode);
                if (dt_tmp != null && dt_tmp.Rows.Count > 0 && dt_tmp.Rows[0]["sql_tekst"].ToString().Length > 0)
                {
                    s_sql = dt_tmp.Rows[0]["sql_tekst"].ToString();

                    // Same marker and blob decoding as for reports: the id follows the
                    // 17-character prefix, and the stream holds two bytes per char.
                    if (s_sql.StartsWith("SavedInBrukerXML:"))
                    {
                        i_xmlidlongtext = Convert.ToInt32(s_sql.Substring(17));

                        MemoryStream ms = new MemoryStream();
                        cDBDoc.GetTextFromDB(JTDBConn.cActiveConn.ActiveConn, ref ms, i_xmlidlongtext, "BRUKER_XML");
                        if (ms.Length > 0)
                        {
                            ms.Position = 0;
                            BinaryReader br = new BinaryReader(ms);
                            byte[] ba = br.ReadBytes((int)ms.Length);
                            char[] ca = new char[ba.Length / 2];
                            Buffer.BlockCopy(ba, 0, ca, 0, ba.Length);
                            s_sql = new string(ca);
                        }
                    }

                    // Only queries created here get indeks values above 1000000000; see
                    // savedatalist_Click. Lower codes are built-in queries. Their table and
                    // category are copied so a save creates a new user query based on them.
                    // Clearing jtnode and the flag keeps the original row from being changed.
                    if (cFunctions.ObjectIdToInt(jtnode.NodeCode) < 1000000000)
                    {
                        TableName = dt_tmp.Rows[0]["objtabell"].ToString();
                        ListName = dt_tmp.Rows[0]["kategori"].ToString();

                        jtnode = null;
                        b_upddlist = false;
                    }

                }

                // Only a query that stays in update mode gets the "Update" caption. Built-in
                // queries keep the localized save caption.
                if (b_upddlist)
                {
                    savedatalist.Text = "Update datalist query";
                }
            }

            // Filled in last, so the editor shows either the decoded long text, the stored column
            // value, or an empty string.
            if (this.memoEdit1 != null)
            {
                memoEdit1.EditValue = s_sql;
            }
        }

        /// <summary>
        /// Opens the help page in a non-modal, topmost 1000 by 800 browser window. A new window is
        /// created on every click and is not disposed here.
        /// </summary>
        private void showhelp_Click(object sender, System.EventArgs e)
        {
            DevExpress.XtraEditors.XtraForm hlpfrm = new DevExpress.XtraEditors.XtraForm();
            WebBrowser wrb = new WebBrowser();
            wrb.Dock = DockStyle.Fill;

            string s_url = "http://help.example/www/fdv/ISYDravoRia/Rapporter/no/Datalisthelp.htm";

            wrb.Navigate(new Uri(s_url, UriKind.Absolute));
            hlpfrm.Controls.Add(wrb);
            hlpfrm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            hlpfrm.Size = new Size(1000, 800);
            hlpfrm.TopMost = true;
            hlpfrm.Show();
        }

        /// <summary>
        /// Lists the report parameter fields through the normal result grid. The prompt column is
        /// chosen by the current language suffix, for example ledetekst_ plus that suffix, so the
        /// column must exist for every suffix in use.
        /// </summary>
        private void viewparam_Click(object sender, System.EventArgs e)
        {
            this.ShowData("select feltnavn, felttype, ledetekst_" + JTLib.cStartData.LangSuffix + ", lovsql from objektledetekster where kategori = 'RAPPARAM' and visformreport = 'S' order by 1");
        }


        /// <summary>
        /// Saves the editor text as a report. Nodes opened from a report update objekter.merk.
        /// Otherwise the user is asked for a name and a new RAPPORTER row is inserted under parent
        /// 60000. Database errors come back as cDBException and any other exception's message is
        /// shown in a box.
        /// </summary>
        private void savereport_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Only text that begins with "select " passes, compared in lower case. "SELECT *
                // FROM x" is accepted, but " select" with a leading space, or "select" followed by
                // a line break, is rejected.
                if (memoEdit1.EditValue != null && memoEdit1.EditValue.ToString().Length > 0 &&
                    memoEdit1.EditValue.ToString().ToLower().IndexOf("select ") == 0)
                {
                    if (b_updrep)
                    {
                        string s_sql = memoEdit1.EditValue.ToString();

                        // Text over 4000 characters goes to a blob. For example, 4001 chars become
                        // 8002 bytes, written two bytes per char in raw memory order.
                        if (s_sql.Length > 4000)
                        {
                            byte[] b_text = new byte[s_sql.Length * 2];
                            Buffer.BlockCopy(s_sql.ToCharArray(), 0, b_text, 0, b_text.Length);
                            MemoryStream ms = new MemoryStream(b_text);

                            // When the report was loaded from BRUKER_XML, the existing blob is
                            // overwritten and merk is set to its marker again. When the short text
                            // was in merk, a new BRUKER_XML row is created
                            // and merk is rewritten to point at it.
                            if (i_xmlidlongtext > -1)
                            {
                                cDBDoc.UpdateBlobText(JTDBConn.cActiveConn.ActiveConn, ref ms, i_xmlidlongtext, "BRUKER_XML", "DOCUMENT", null);
                                s_sql = "SavedInBrukerXML:" + i_xmlidlongtext;
                            }
                            else
                            {
                                int i_xmlid = -1;
                                cDBDoc.InsertUserXML(JTDBConn.cActiveConn.ActiveConn, ref i_xmlid, ms, "xml", "");
                                s_sql = "SavedInBrukerXML:" + i_xmlid;
                            }

                            // Runs for both blob cases: merk is set to the marker, and quotes are
                            // doubled to fit the string literal.
                            string st_sql = "update objekter set merk = '" + s_sql.Replace("'", "''") + "'" +
                                " where objectid = " + jtnode.NodeCode;
                            string s_err = HelpClasses.RunUpdateCommand(st_sql);
                            if (s_err != "OK")
                            {
                                throw (new JTDBConn.cDBException(s_err));
                            }
                        }
                        else
                        {
                            // Short text is written straight into merk. When the report was stored
                            // in a blob before, that BRUKER_XML row is kept but no longer pointed
                            // to.
                            string st_sql = "update objekter set merk = '" + s_sql.Replace("'", "''") + "'" +
                                " where objectid = " + jtnode.NodeCode;
                            string s_err = HelpClasses.RunUpdateCommand(st_sql);
                            if (s_err != "OK")
                            {
                                throw (new JTDBConn.cDBException(s_err));
                            }
                        }

                    }
                    else
                    {
                        string repname = "";

                        // An empty name or Cancel returns without saving or showing a message.
                        using (cJTInputBox inputbox = new cJTInputBox(cJTApplicationText.GetUserMessage("NAMEYOURREPORT"), repname))
                        {
                            if (inputbox.ShowDialog() == DialogResult.OK)
                            {
                                repname = inputbox.InputValue;

                                if (repname.Length > 0)
                                {
                                    // New report ids are one above the largest id over 2000000000.
                                    // For example, a maximum of 2000000005 gives 2000000006. If
                                    // none is found, the start value 2000000001 is used. This is
                                    // read first and inserted later with no lock between.
                                    int istreetobjid = HelpClasses.GetDBInt("select max(objectid) from objekter where objectid > 2000000000");
                                    if (istreetobjid > 2000000000)
                                    {
                                        istreetobjid++;
                                    }
                                    else
                                    {
                                        istreetobjid = 2000000001;
                                    }

                                    // An empty ListName takes the new id. For example, id
                                    // 2000000003 with no table gives kode
                                    // "LRAP_2000000003{_}ISYTABLENAME" below.
                                    if (ListName == null || ListName.Length == 0)
                                    {
                                        ListName = istreetobjid.ToString();
                                    }

                                    if (TableName == null || TableName.Length == 0)
                                    {
                                        TableName = "ISYTABLENAME";
                                    }

                                    string s_sql = memoEdit1.EditValue.ToString();
                                    // Long text for a new report always gets a new BRUKER_XML row.
                                    // i_xmlidlongtext is not consulted on this path.
                                    if (s_sql.Length > 4000)
                                    {
                                        int i_xmlid = -1;

                                        byte[] b_text = new byte[s_sql.Length * 2];
                                        Buffer.BlockCopy(s_sql.ToCharArray(), 0, b_text, 0, b_text.Length);
                                        MemoryStream ms = new MemoryStream(b_text);

                                        cDBDoc.InsertUserXML(JTDBConn.cActiveConn.ActiveConn, ref i_xmlid, ms, "xml", "");
                                        s_sql = "SavedInBrukerXML:" + i_xmlid;
                                    }

                                    string s_repname = repname.Replace("'", "''");

                                    // The name the user typed is written to navn and to the three
                                    // language columns, with the timestamp set to '0'. kode joins
                                    // list and table name with "{_}".
                                    string st_sql = "insert into objekter (objectid, kategori, parent_objectid, kode, merk, navn, timestamp, navn_no, navn_en, navn_se)" +
                                        " values (" + istreetobjid.ToString() + ", " +
                                        "'RAPPORTER', 60000, " +
                                        "'LRAP_" + ListName.Replace("'", "''") + "{_}" + TableName.Replace("'", "''") + "', " +
                                        "'" + s_sql.Replace("'", "''") + "', " +
                                         "'" + s_repname + "', '0', " +
                                        "'" + s_repname + "', " +
                                        "'" + s_repname + "', " +
                                        "'" + s_repname + "')";

                                    string s_err = HelpClasses.RunInsertCommand(st_sql);
                                    if (s_err != "OK")
                                    {
                                        throw (new JTDBConn.cDBException(s_err));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Not valid sql-command");
                }
            }
            catch (JTDBConn.cDBException cdberr)
            {
                MessageBox.Show(cdberr.JTMessage);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }


        /// <summary>
        /// Saves the editor text as a datalist query. An update rewrites sql_tekst for jtnode.
        /// Otherwise a small dialog asks for a query name, a table and a list name, and a new
        /// brukersporringer row is inserted. Errors are reported the same way as in
        /// savereport_Click.
        /// </summary>
        private void savedatalist_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same "select " prefix rule as for reports, checked in lower case at position 0.
                if (memoEdit1.EditValue != null && memoEdit1.EditValue.ToString().Length > 0 &&
                    memoEdit1.EditValue.ToString().ToLower().IndexOf("select ") == 0)
                {
                    if (b_upddlist)
                    {
                        string s_sql = memoEdit1.EditValue.ToString();

                        // Same 4000-character threshold as reports: the text is copied two bytes
                        // per char into a stream for the blob.
                        if (s_sql.Length > 4000)
                        {
                            byte[] b_text = new byte[s_sql.Length * 2];
                            Buffer.BlockCopy(s_sql.ToCharArray(), 0, b_text, 0, b_text.Length);
                            MemoryStream ms = new MemoryStream(b_text);

                            // This follows the same long-text rule as reports. An existing
                            // BRUKER_XML row is overwritten in place, otherwise a new one is
                            // created; either way sql_tekst is pointed at it with the marker.
                            if (i_xmlidlongtext > -1)
                            {
                                cDBDoc.UpdateBlobText(JTDBConn.cActiveConn.ActiveConn, ref ms, i_xmlidlongtext, "BRUKER_XML", "DOCUMENT", null);
                                s_sql = "SavedInBrukerXML:" + i_xmlidlongtext;
                            }
                            else
                            {
                                int i_xmlid = -1;
                                cDBDoc.InsertUserXML(JTDBConn.cActiveConn.ActiveConn, ref i_xmlid, ms, "xml", "");
                                s_sql = "SavedInBrukerXML:" + i_xmlid;
                            }

                            // Runs for both blob cases: sql_tekst is set to the marker for the
                            // chosen BRUKER_XML id.
                            string st_sql = "update brukersporringer set sql_tekst = '" + s_sql.Replace("'", "''") + "'" +
                                " where indeks = " + jtnode.NodeCode;
                            string s_err = HelpClasses.RunUpdateCommand(st_sql);
                            if (s_err != "OK")
                            {
                                throw (new JTDBConn.cDBException(s_err));
                            }
                        }
                        else
                        {
                            // Short text is stored inline. A blob that was used before is left in
                            // place but no longer referenced.
                            string st_sql = "update brukersporringer set sql_tekst = '" + s_sql.Replace("'", "''") + "'" +
                                " where indeks = " + jtnode.NodeCode;
                            string s_err = HelpClasses.RunUpdateCommand(st_sql);
                            if (s_err != "OK")
                            {
                                throw (new JTDBConn.cDBException(s_err));
                            }
                        }

                    }
                    else
                    {
                        string repname = "";

                        // The naming dialog is built in code inside a using block, so it and its
                        // child controls are disposed when the block ends.
                        using (XtraForm input_form = new XtraForm())
                        {
                            cJTLabel lb_11 = new cJTLabel();
                            lb_11.Location = new System.Drawing.Point(10, 10);
                            lb_11.Width = 290;
                            lb_11.Text = cJTApplicationText.GetUserMessage("NAMEYOURDLIST") + ":";
                            input_form.Controls.Add(lb_11);

                            cJTTextEdit te_11 = new cJTTextEdit();
                            te_11.Location = new System.Drawing.Point(320, 10);
                            te_11.Width = 200;
                            input_form.Controls.Add(te_11);


                            int iy_pos = 40;

                            // Works on copies, so the TableName and ListName fields stay unchanged
                            // in this handler.
                            string s_tablename = TableName;
                            string s_listname = ListName;

                            cJTTextEdit te_21 = null;
                            cJTTextEdit te_22 = null;
                            cJTCheckEdit te_23 = null;

                            // The list name default comes from the table name in upper case, not
                            // from ListName. For example, table "bygg" gives "BYGG", and a null
                            // table gives "USERTABLE".
                            if (s_tablename != null)
                            {
                                s_listname = s_tablename.ToUpper();
                            }
                            else
                            {
                                s_listname = "USERTABLE";
                            }

                            cJTLabel lb_21 = new cJTLabel();
                            lb_21.Location = new System.Drawing.Point(10, iy_pos);
                            lb_21.Width = 290;
                            lb_21.Text = cJTApplicationText.GetUserMessage("ENTERTABLENAME") + ":";
                            input_form.Controls.Add(lb_21);

                            te_21 = new cJTTextEdit();
                            te_21.Location = new System.Drawing.Point(320, iy_pos);
                            te_21.Width = 200;
                            te_21.EditValue = s_tablename;
                            input_form.Controls.Add(te_21);

                            iy_pos += 30;

                            cJTLabel lb_22 = new cJTLabel();
                            lb_22.Location = new System.Drawing.Point(10, iy_pos);
                            lb_22.Width = 290;
                            lb_22.Text = cJTApplicationText.GetUserMessage("ENTERLISTNAME") + ":";
                            input_form.Controls.Add(lb_22);

                            te_22 = new cJTTextEdit();
                            te_22.EditValue = s_listname;
                            te_22.Location = new System.Drawing.Point(320, iy_pos);
                            te_22.Width = 200;
                            input_form.Controls.Add(te_22);

                            iy_pos += 30;

                            // te_21 is always assigned just above, so the standard-layout checkbox
                            // is not created on this path and te_23 stays null.
                            if (te_21 == null)
                            {
                                cJTLabel lb_23 = new cJTLabel();
                                lb_23.Location = new System.Drawing.Point(10, iy_pos);
                                lb_23.Width = 290;
                                lb_23.Text = cJTApplicationText.GetUserMessage("USELISTSTDLAYOUT") + ":";
                                input_form.Controls.Add(lb_23);

                                te_23 = new cJTCheckEdit();
                                te_23.Text = "";
                                te_23.Location = new System.Drawing.Point(320, iy_pos);
                                input_form.Controls.Add(te_23);

                                iy_pos += 30;
                            }


                            // The OK and Cancel buttons close the dialog through their
                            // DialogResult values. No click handlers are needed.
                            DevExpress.XtraEditors.SimpleButton ok_11 = new DevExpress.XtraEditors.SimpleButton();
                            ok_11.Location = new System.Drawing.Point(100, iy_pos + 10);
                            ok_11.Text = cJTApplicationText.GetUserMessage("BtnOK");
                            ok_11.Size = new System.Drawing.Size(60, 30);
                            ok_11.Parent = input_form;
                            ok_11.DialogResult = System.Windows.Forms.DialogResult.OK;
                            input_form.Controls.Add(ok_11);

                            DevExpress.XtraEditors.SimpleButton can_11 = new DevExpress.XtraEditors.SimpleButton();
                            can_11.Location = new System.Drawing.Point(380, iy_pos + 10);
                            can_11.Text = cJTApplicationText.GetUserMessage("BTNCancel");
                            can_11.Size = new System.Drawing.Size(60, 30);
                            can_11.Parent = input_form;
                            can_11.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            input_form.Controls.Add(can_11);

                            input_form.Size = new System.Drawing.Size(540, 500);
                            input_form.StartPosition = FormStartPosition.CenterParent;
                            if (input_form.ShowDialog() == DialogResult.OK)
                            {
                                // An empty editor gives an empty name, and nothing is saved after
                                // that.
                                repname = te_11.EditValue != null ? te_11.EditValue.ToString() : "";

                                s_tablename = te_21 != null && te_21.EditValue != null ? te_21.EditValue.ToString() : s_tablename;
                                s_listname = te_22 != null && te_22.EditValue != null ? te_22.EditValue.ToString() : s_listname;

                                // With te_23 null, i_usestdlist is 0. te_22 is always set here, so
                                // the "USERL_" prefix below is not added.
                                int i_usestdlist = (te_23 != null && te_23.Checked == true) ? 1 : 0;
                                if (i_usestdlist == 0 && te_22 == null)
                                {
                                    s_listname = "USERL_" + s_listname;
                                }

                                if (repname.Length > 0)
                                {
                                    // Query ids follow the report scheme, above 1000000000
                                    // instead. For example, a maximum of 1000000010 gives
                                    // 1000000011, and with none found the start is 1000000001. The
                                    // constructor relies on this range to tell user queries from
                                    // built-in ones.
                                    int iwqobjid = HelpClasses.GetDBInt("select max(indeks) from brukersporringer where indeks > 1000000000");
                                    if (iwqobjid > 1000000000)
                                    {
                                        iwqobjid++;
                                    }
                                    else
                                    {
                                        iwqobjid = 1000000001;
                                    }

                                    // Both names are needed. Clearing either box in the dialog
                                    // ends with the "Can not save definition" message.
                                    if (s_tablename != null && s_tablename.Length > 0 &&
                                        s_listname != null && s_listname.Length > 0)
                                    {
                                        string s_sql = memoEdit1.EditValue.ToString();

                                        // Long text for a new query always gets a new BRUKER_XML
                                        // row.
                                        if (s_sql.Length > 4000)
                                        {
                                            int i_xmlid = -1;

                                            byte[] b_text = new byte[s_sql.Length * 2];
                                            Buffer.BlockCopy(s_sql.ToCharArray(), 0, b_text, 0, b_text.Length);
                                            MemoryStream ms = new MemoryStream(b_text);

                                            cDBDoc.InsertUserXML(JTDBConn.cActiveConn.ActiveConn, ref i_xmlid, ms, "xml", "");
                                            s_sql = "SavedInBrukerXML:" + i_xmlid;
                                        }

                                        string s_repname = repname.Replace("'", "''");

                                        // brukerid is '%', objvariant is 'SEARCH' and apptype
                                        // comes from cStartData.JTAppType. The name is copied to
                                        // all four name columns, and list and table names fill
                                        // kategori and objtabell.
                                        string st_sql = "insert into brukersporringer (indeks, brukerid, sql_tekst, navn, navn_no, navn_en, navn_se, kategori, " +
                                            "objtabell, objvariant, apptype) " +
                                            "values (" + iwqobjid.ToString() + ", '" + "%" + "', '" + s_sql.Replace("'", "''") + "', '" + s_repname + "', " +
                                            "'" + s_repname + "', '" + s_repname + "', '" + s_repname + "', '" + s_listname.Replace("'", "''") + "', " +
                                            "'" + s_tablename.Replace("'", "''") + "', 'SEARCH', '" + cStartData.JTAppType + "')";

                                        string s_err = HelpClasses.RunInsertCommand(st_sql);
                                        if (s_err != "OK")
                                        {
                                            throw (new JTDBConn.cDBException(s_err));
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Can not save definition");
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Not valid sql-command");
                }
            }
            catch (JTDBConn.cDBException cdberr)
            {
                MessageBox.Show(cdberr.JTMessage);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }



        /// <summary>
        /// Disposes the designer component container and then the base form. Grids and result forms
        /// built in ShowData are not held in components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
            this.resultat = new DevExpress.XtraEditors.MemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultat.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton2
            // 
            this.simpleButton2.Location = new System.Drawing.Point(620, 60);
            this.simpleButton2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(300, 28);
            this.simpleButton2.TabIndex = 4;
            this.simpleButton2.Text = JTLib.cJTApplicationText.GetUserMessage("RUNCMD");
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(10, 30);
            this.labelControl2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(90, 16);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = JTLib.cJTApplicationText.GetUserMessage("SQLCMD") + ":";
            // 
            // memoEdit1
            // 
            this.memoEdit1.Location = new System.Drawing.Point(10, 60);
            this.memoEdit1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.memoEdit1.Name = "memoEdit1";
            this.memoEdit1.Size = new System.Drawing.Size(600, 600);
            this.memoEdit1.TabIndex = 7;
            // 
            // resultat
            // 
            this.resultat.Location = new System.Drawing.Point(10, 690);
            this.resultat.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.resultat.Name = "resultat";
            this.resultat.Properties.ReadOnly = true;
            this.resultat.Size = new System.Drawing.Size(600, 90);
            this.resultat.TabIndex = 8;
            // 
            // cJTRunSQL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 790);
            this.Controls.Add(this.resultat);
            this.Controls.Add(this.memoEdit1);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.simpleButton2);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "cJTRunSQL";
            this.Text = "cJTGenerateScript";
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultat.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// The "RUNCMD" button. It passes the editor text to ShowData and does nothing when the
        /// editor value is null.
        /// </summary>
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            if (memoEdit1.EditValue != null)
            {
                string s_sql = memoEdit1.EditValue.ToString();

                this.ShowData(s_sql);
            }
        }


        /// <summary>
        /// Runs one statement on the active connection. Text starting with "select " in lower case
        /// fills a grid in a modal form and adds a timing line to resultat. Any other text runs as
        /// a non-query, and the affected row count is shown in a message box.
        /// </summary>
        private void ShowData(string s_sql)
        {
            int i_count = 0;


            if (s_sql.ToLower().IndexOf("select ") == 0)
            {
                // Timing starts before the query. The end time is taken after the modal result
                // form closes.
                DateTime pred = System.DateTime.Now;

                DataSet source = new DataSet();
                // Rows are loaded under the DataSet table name "isydravoria". The grid binds to
                // Tables[0] below, so only the first result set is shown.
                string s_err = JTDBConn.cActiveConn.ActiveConn.GetDataSet(ref source, "isydravoria", s_sql);
                if (s_err != "OK")
                {
                    MessageBox.Show(s_err);
                }
                else
                {
                    // The result form is modal and is disposed as soon as ShowDialog returns. The
                    // export button therefore only works while the form is open.
                    XtraForm form = new XtraForm();
                    form.Size = new System.Drawing.Size(1000, 1000);

                    DevExpress.XtraEditors.PanelControl bottompanel = new DevExpress.XtraEditors.PanelControl();
                    bottompanel.Height = 40;
                    bottompanel.Dock = DockStyle.Bottom;

                    DevExpress.XtraEditors.LabelControl lb_1 = new DevExpress.XtraEditors.LabelControl();
                    lb_1.Location = new System.Drawing.Point(10, 10);
                    lb_1.Width = 200;
                    // The count is kept for the timing line. When the query fails it stays 0.
                    i_count = source.Tables[0].Rows.Count;
                    lb_1.Text = source.Tables[0].Rows.Count.ToString() + " rows found";
                    bottompanel.Controls.Add(lb_1);

                    DevExpress.XtraEditors.SimpleButton xls_1 = new DevExpress.XtraEditors.SimpleButton();
                    xls_1.Location = new System.Drawing.Point(300, 10);
                    xls_1.Width = 200;
                    xls_1.Text = "Export to excel";
                    xls_1.Click += new System.EventHandler(this.btn_xls_Click);
                    bottompanel.Controls.Add(xls_1);

                    // A new grid is made on every call and replaces the field, so export always
                    // targets the last grid shown.
                    grid = new DevExpress.XtraGrid.GridControl();
                    DevExpress.XtraGrid.Views.Grid.GridView gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
                    // Shows columns at their natural width, with a footer, an auto-filter row, the
                    // row indicator, alternate row colours and group footers always visible, and
                    // adds the group summary items to the menu.
                    gridView.OptionsView.ColumnAutoWidth = false;
                    gridView.OptionsView.ShowFooter = true;
                    gridView.OptionsView.ShowAutoFilterRow = true;
                    gridView.OptionsView.ShowIndicator = true;
                    gridView.OptionsView.EnableAppearanceEvenRow = true;
                    gridView.OptionsMenu.ShowGroupSummaryEditorItem = true;
                    gridView.OptionsMenu.ShowGroupSortSummaryItems = true;
                    gridView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
                    grid.MainView = gridView;
                    grid.DataSource = source;
                    grid.DataMember = source.Tables[0].TableName;
                    grid.Dock = DockStyle.Fill;
                    form.Controls.Add(grid);

                    form.Controls.Add(bottompanel);

                    form.ShowDialog();
                    form.Dispose();
                    form = null;

                }

                DateTime post = System.DateTime.Now;

                string s_ptime = "Brukt tid : " + ((post - pred).TotalMilliseconds).ToString() + " ms, antall rader : " + i_count.ToString();

                // Adds the new line below the earlier ones, so resultat keeps one "Brukt tid" line
                // for each select run in this form.
                resultat.EditValue = resultat.EditValue != null && resultat.EditValue.ToString().Length > 0 ?
                    resultat.EditValue.ToString() + "\r\n" + s_ptime : s_ptime;
            }
            else
            {
                // Non-select text, including blank text, takes this path. The command is prepared
                // first and then executed, and i_numaff receives the affected row count.
                int i_numaff = 0;
                JTDBConn.cActiveConn.ActiveConn.NewNonQueryCommand(s_sql);
                string s_err = JTDBConn.cActiveConn.ActiveConn.ExecuteNonQuerySQL(ref i_numaff);
                if (s_err != "OK")
                {
                    MessageBox.Show(s_err);
                }
                else
                {
                    MessageBox.Show(i_numaff.ToString() + " objekter behandlet");
                }
            }
        }


        /// <summary>
        /// Exports the current grid to the file the user picks. The filter and the export method
        /// follow cStartData.ExcelExtension. For any value other than "XLS" or "XLSX" there is no
        /// filter and nothing is written.
        /// </summary>
        private void btn_xls_Click(object sender, System.EventArgs e)
        {

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            if (cStartData.ExcelExtension == "XLS")
            {
                saveFileDialog1.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
            }
            else if (cStartData.ExcelExtension == "XLSX")
            {
                saveFileDialog1.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
            }

            // Selects the Excel entry, which is the first one in the filter string.
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string s_filname = saveFileDialog1.FileName;

                if (cStartData.ExcelExtension == "XLS")
                {
                    grid.ExportToXls(s_filname);
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    grid.ExportToXlsx(s_filname);
                }
            }

            // The dialog is disposed on every path, whether the user saved or cancelled.
            saveFileDialog1.Dispose();
            saveFileDialog1 = null;
        }
    }
}
