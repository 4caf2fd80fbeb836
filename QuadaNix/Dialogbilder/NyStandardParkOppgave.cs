/*
 * Shows a dialog that creates a new standard task from an existing one in std_taskproc. It works
 * in two modes. Given a taskproc code, it copies that standard's rows under a new code. Given a
 * node, it offers a lookup of standards and saves a row in t29jobb_spesifikasjon with one detail
 * row per field. GenerateFields loads the chosen standard into the shared DataSet ds and builds
 * one label and editor per detail row, keyed by isyindex. Lookup changes rebuild the proposed code
 * and name, and btn_ok_Click writes from ds and the editors. The running y position ypos is shared
 * by the constructor and GenerateFields.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using SeldaNex;

namespace QuadaNix.Dialogbilder
{     
    /// <summary>
    /// Form built in code: controls sit in a label column at x 10 and an editor column at xpos, and
    /// each new row is placed at the running ypos.
    /// </summary>
    public class NyStandardParkOppgave: XtraForm
    {
        // hashtable for felter
        Hashtable ht_fields;

        // hashtable for etiketter
        Hashtable ht_labels;

        // dataset
        DataSet ds;

        // felt i hashtable med kodefelter
        List<int> codefields;

        //  Feltene skal (alle) settes sammen til ny koden
        cJTLabel lab_new_std;
        cJTLabel lab_new_std_name;

        /// <summary>
        /// Created on the first GenerateFields call and kept across later calls, which only move
        /// it. btn_ok_Click reads the new code from here.
        /// </summary>
        cJTTextEdit txb_new_std;
        /// <summary>
        /// Holds the proposed name. It is filled by com_det_EditValueChanged and read on save, and
        /// like txb_new_std it is created only once.
        /// </summary>
        cJTTextEdit txb_new_std_name;

        // kopiert fra
        string orgtaskproc_code;
        /// <summary>
        /// Description of the loaded standard in the current language column, used as the base of
        /// the proposed name.
        /// </summary>
        string orgtaskproc_name;

        // posisjonsvariable for plassering
        int ypos;
        int iwidth;
        /// <summary>
        /// Y where generated fields start. Zero means not yet recorded, and GenerateFields uses
        /// that to tell the first call from a rebuild.
        /// </summary>
        int yposfields;

        DevExpress.XtraEditors.SimpleButton btn_ok;
        DevExpress.XtraEditors.SimpleButton btn_cancel;

        // kopieringsoppgave
        cJTLookUpEdit com_choosetask;
        // kommer fra kode eller node
        bool fromcode;

        /// <summary>
        /// Set only for UTEOBJ nodes. On save a null value becomes "", and the objid column is then
        /// left out of the insert.
        /// </summary>
        string fromobjid;
        /// <summary>
        /// For UTEOBJ nodes this is read from utstyr for the object, and for UTEANL nodes it is the
        /// node code itself.
        /// </summary>
        string fromproland;

        private IContainer components;

        // Generer felter basert på taskproc_code
        private void GenerateFields(string taskproc_code)
        {
            // resetter ypos til opprinnelig
            if (yposfields == 0)
            {
                // The first call records where fields start. Later calls rewind ypos to that point
                // so rebuilt fields take the same rows instead of stacking below the old ones.
                yposfields = ypos;
            }
            else
            {
                ypos = yposfields;
            }

            // fjern eksisterende felter
            if (ht_fields != null)
            {
                // Removes the previous editors and labels from the form before rebuilding, so
                // choosing another standard replaces the fields rather than adding to them.
                foreach (object o in ht_fields.Keys)
                {
                    this.Controls.Remove((Control)ht_fields[o]);
                }

                ht_fields.Clear();
                ht_fields = null;
            }

            if (ht_labels != null)
            {
                foreach (object o in ht_labels.Keys)
                {
                    this.Controls.Remove((Control)ht_labels[o]);
                }

                ht_labels.Clear();
                ht_labels = null;
            }


            // Empties the rows of all three tables but keeps the tables themselves. ds then holds
            // only the current code's rows, which matters because saving in code mode copies every
            // row in ds.
            ds.Clear();

            // Loads header, details and value rows for the code. Details are ordered by isyindex,
            // which fixes the order of the fields on screen and in codefields.
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds,
                "std_taskproc", "select * from std_taskproc where taskproc_code = '" + SqlText(taskproc_code) + "'");

            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds,
                "std_taskproc_det", "select * from std_taskproc_det where taskproc_code = '" + SqlText(taskproc_code) + "' order by isyindex");
            
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds,
                "std_taskproc_det_values", "select * from std_taskproc_det_values where taskproc_code = '" + SqlText(taskproc_code) + "' order by isyindex, description_" + cStartData.LangSuffix);


            // Only code mode shows a read-only "based on" line. In node mode the lookup built in
            // the constructor takes this place. The extra 50 px leaves a gap before the fields.
            if (fromcode)
            {
                // lab base
                cJTLabel lab_based = new cJTLabel();
                lab_based.Location = new System.Drawing.Point(10, ypos);
                lab_based.Width = xpos - 20;
                lab_based.Text = "Basert på standard:";

                this.Controls.Add(lab_based);

                cJTTextEdit txt_based = new cJTTextEdit();
                txt_based.Location = new System.Drawing.Point(xpos, ypos);
                txt_based.EditValue = (HelpClasses.GetDBText("select taskproc_code || ' - ' || description_" + cStartData.LangSuffix + " from std_taskproc where taskproc_code = '" + SqlText(taskproc_code) + "'")).ToString();
                txt_based.Properties.ReadOnly = true;
                txt_based.Width = iwidth;

                this.Controls.Add(txt_based);

                ypos += 50;
            }
            


            // Kjør gjennom std_taskproc_det og generer felter og etiketter
            if (ds.Tables["std_taskproc"].Rows.Count > 0)
            {
                // Fields are built only when the header row exists; without it, ht_fields and
                // ht_labels stay null after the removal above.
                orgtaskproc_name = ds.Tables["std_taskproc"].Rows[0]["description_" + cStartData.LangSuffix].ToString();

                ht_fields = new Hashtable();
                ht_labels = new Hashtable();

                codefields = new List<int>();

                foreach (DataRow rowd in ds.Tables["std_taskproc_det"].Rows)
                {
                    cJTLabel lab_det = new cJTLabel();
                    lab_det.Location = new System.Drawing.Point(10, ypos);
                    lab_det.Width = xpos - 20;
                    lab_det.Text = rowd["description_" + cStartData.LangSuffix].ToString();

                    this.Controls.Add(lab_det);
                    // Hashtable.Add throws ArgumentException if two detail rows share an isyindex.
                    ht_labels.Add(cFunctions.ObjectIdToInt(rowd["isyindex"]), lab_det);
                    
                    // A COMBOBOX row gets a lookup whose keys are value_text and whose display is
                    // the localized description, drawn from the value rows for this code and
                    // isyindex. Only these lookups get the change handler, so only they trigger a
                    // recompute of the code.
                    if (rowd["fieldtype"].ToString() == "COMBOBOX")
                    {
                        string sqlstr = "select value_text kode_skjult, description_" + cStartData.LangSuffix + " from std_taskproc_det_values " +
                                        "where taskproc_code = '" + SqlText(rowd["taskproc_code"].ToString()) + "' and isyindex = " + rowd["isyindex"].ToString() + " order by description_" + cStartData.LangSuffix;

                        cJTLookUpEdit com_det = new cJTLookUpEdit(ActiveDatabase.DatabaseHandler, sqlstr);
                        com_det.Location = new System.Drawing.Point(xpos, ypos);
                        com_det.Width = iwidth;
                        com_det.EditValueChanged += new EventHandler(com_det_EditValueChanged);

                        ht_fields.Add(cFunctions.ObjectIdToInt(rowd["isyindex"]), com_det);
                        this.Controls.Add(com_det);
                    }
                    else
                    {
                        // Any other fieldtype becomes a text editor. NUMBER adds a right-aligned
                        // numeric mask with two decimals (n2) and does not allow null input.
                        cJTTextEdit txb_det = new cJTTextEdit();
                        txb_det.Location = new System.Drawing.Point(xpos, ypos);
                        txb_det.Width = iwidth;

                        if (rowd["fieldtype"].ToString() == "NUMBER")
                        {
                            txb_det.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
                            txb_det.Properties.Appearance.Options.UseTextOptions = true;
                            txb_det.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;

                            txb_det.Properties.NullText = "";

                            txb_det.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                            txb_det.Properties.Mask.EditMask = "n2";
                            txb_det.Properties.Mask.UseMaskAsDisplayFormat = true;
                        }

                        ht_fields.Add(cFunctions.ObjectIdToInt(rowd["isyindex"]), txb_det);
                        this.Controls.Add(txb_det);
                    }

                    // sett felter til kodefelt
                    if (cFunctions.ObjectIdToInt(rowd["isyindex"]) < 10)
                    {
                        codefields.Add(cFunctions.ObjectIdToInt(rowd["isyindex"]));
                    }

                    ypos += 30;
                }
            }

            // Creates the new-code row once. On later calls only its Top is reset so it moves
            // below the regenerated fields.
            if (txb_new_std == null)
            {
                lab_new_std = new cJTLabel();
                lab_new_std.Location = new System.Drawing.Point(10, ypos);
                lab_new_std.Width = xpos - 20;
                lab_new_std.Text = "Ny standardkode:";

                this.Controls.Add(lab_new_std);
                
                txb_new_std = new cJTTextEdit();
                txb_new_std.Location = new System.Drawing.Point(xpos, ypos);
                txb_new_std.EditValue = "";
                txb_new_std.Width = iwidth;

                this.Controls.Add(txb_new_std);
            }

            if (lab_new_std != null)
            {
                lab_new_std.Top = ypos;
            }

            if (txb_new_std != null)
            {
                txb_new_std.Top = ypos;
            }

            ypos += 30;

            // Same create-once pattern for the new-name row, one step of 30 px lower.
            if (txb_new_std_name == null)
            {
                lab_new_std_name = new cJTLabel();
                lab_new_std_name.Location = new System.Drawing.Point(10, ypos);
                lab_new_std_name.Width = xpos - 20;
                lab_new_std_name.Text = "Ny standardkode:";

                this.Controls.Add(lab_new_std_name);

                txb_new_std_name = new cJTTextEdit();
                txb_new_std_name.Location = new System.Drawing.Point(xpos, ypos);
                txb_new_std_name.EditValue = "";
                txb_new_std_name.Width = iwidth;

                this.Controls.Add(txb_new_std_name);
            }

            if (lab_new_std_name != null)
            {
                lab_new_std_name.Top = ypos;
            }

            if (txb_new_std_name != null)
            {
                txb_new_std_name.Top = ypos;
            }

            ypos += 30;

            // sett knappene lenger ned til slutt
            btn_ok.Top = ypos;
            // Moves the buttons below the last row, since the constructor placed them before any
            // fields existed.
            btn_cancel.Top = ypos;
        }


        /// <summary>
        /// With no code and no node, fromcode stays false and no lookup is built, so Save only
        /// reports that a standard must be chosen.
        /// </summary>
        public NyStandardParkOppgave()
            : this(null, null, null)
        {
        }

        // enkel konstruktør
        public NyStandardParkOppgave(string taskproc_code)
            : this(taskproc_code, null)
        {
        }

        // enkel konstruktør
        public NyStandardParkOppgave(string taskproc_code, string s_objid)
            : this(taskproc_code, s_objid, null)
        {
        }

        // enkel konstruktør
        public NyStandardParkOppgave(cNodeType jtnode)
            : this(null, null, jtnode)
        {
        }

        // standard x-posisjon for felter
        int xpos = 200;
        // hovedkonstruktør
        public NyStandardParkOppgave(string taskproc_code, string s_objid, cNodeType jtnode)
        {
            // sett opp formen
            iwidth = 400;
            // Layout defaults: editors are 400 px wide and the first row is at y 25.
            ypos = 25;

            // vis standardkode hvis kommer fra edit form
            if (taskproc_code != null)
            {
                // A code selects code mode; the node argument is then ignored.
                fromcode = true;
                orgtaskproc_code = taskproc_code;
            }
            else
            {
                if (jtnode != null)
                {
                    // Node mode. Categories other than UTEOBJ and UTEANL leave sqlstr empty, so no
                    // lookup is shown and Save refuses.
                    fromcode = false;
                    string sqlstr = "";

                    if (jtnode.ObjectCategory == "UTEOBJ")
                    {
                        // For an object node, only standards whose objgrp_code equals the object's
                        // group in utstyr are listed.
                        sqlstr = "select taskproc_code, taskproc_code || ' - ' || description_lang from std_taskproc where objgrp_code in (select objgrp_code from utstyr where objid = '" + SqlText(jtnode.NodeCode) + "') order by 1";
                        fromobjid = jtnode.NodeCode;
                        fromproland = (HelpClasses.GetDBText("select proland_code from utstyr where objid = '" + SqlText(jtnode.NodeCode) + "'")).ToString();
                    }
                    else if (jtnode.ObjectCategory == "UTEANL")
                    {
                        // For UTEANL every standard is listed; the same query is what btn_showall
                        // loads.
                        sqlstr = "select taskproc_code, taskproc_code || ' - ' || description_lang from std_taskproc order by 1";
                        fromproland = jtnode.NodeCode;
                    }

                    if (sqlstr.Length > 0)
                    {
                        cJTLabel lab_choosetask = new cJTLabel();
                        lab_choosetask.Location = new System.Drawing.Point(10, ypos);
                        lab_choosetask.Width = xpos - 20;
                        lab_choosetask.Text = "Basert på standard:";

                        this.Controls.Add(lab_choosetask);

                        com_choosetask = new cJTLookUpEdit(ActiveDatabase.DatabaseHandler, sqlstr);
                        com_choosetask.Location = new System.Drawing.Point(xpos, ypos);
                        com_choosetask.Width = iwidth;
                        // A selection here drives GenerateFields, so in node mode the fields
                        // appear only after the user picks a standard.
                        com_choosetask.EditValueChanged += new EventHandler(com_choosetask_EditValueChanged);

                        this.Controls.Add(com_choosetask);

                        DevExpress.XtraEditors.SimpleButton btn_showall = new DevExpress.XtraEditors.SimpleButton();

                        btn_showall.Location = new System.Drawing.Point(xpos + iwidth + 20, ypos);
                        btn_showall.Width = 150;
                        btn_showall.Text = "Velg blant alle oppgaver";
                        btn_showall.Click += new EventHandler(btn_showall_Click);
                        this.Controls.Add(btn_showall);

                        ypos += 30;
                    }
                }
            }

            InitializeComponent();


            // lag dataset
            ds = new DataSet();

            // legg inn tabeller i dataset
            ds.Tables.Add(HelpClasses.CreateDataTable("std_taskproc"));
            // All three tables must exist before GenerateFields runs, because it clears ds and
            // indexes its tables by name.
            ds.Tables.Add(HelpClasses.CreateDataTable("std_taskproc_det"));
            ds.Tables.Add(HelpClasses.CreateDataTable("std_taskproc_det_values"));
            
            // knapper
            btn_ok = new DevExpress.XtraEditors.SimpleButton();
            btn_ok.Text = "Lagre";
            // The buttons start at the current ypos, just below the lookup in node mode, and
            // GenerateFields moves them down later.
            btn_ok.Location = new System.Drawing.Point(xpos, ypos);
            btn_ok.Width = 150;

            btn_ok.Click += new EventHandler(btn_ok_Click);

            this.Controls.Add(btn_ok);

            btn_cancel = new DevExpress.XtraEditors.SimpleButton();
            btn_cancel.Text = "Avbryt";
            btn_cancel.Location = new System.Drawing.Point(xpos + 200, ypos);
            btn_cancel.Width = 150;
            // Setting DialogResult on the button closes a modal form with Cancel without any
            // handler.
            btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

            this.Controls.Add(btn_cancel);

            if (taskproc_code != null)
            {
                // Only code mode builds fields here; node mode waits for the lookup.
                GenerateFields(taskproc_code);
            }

            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        }

        private void btn_showall_Click(object sender, EventArgs e)
        {
            if (com_choosetask != null)
            {
                // Replaces the group-filtered list with all standards.
                com_choosetask.UpdateDataFromSQL("select taskproc_code, taskproc_code || ' - ' || description_lang from std_taskproc order by 1");
            }
        }

        // basert på standard endret
        private void com_choosetask_EditValueChanged(object sender, EventArgs e)
        {
            // An empty selection is ignored, so the current fields stay. orgtaskproc_code is set
            // before the rebuild so later code updates start from the new base.
            if (com_choosetask.EditValue != null && com_choosetask.EditValue.ToString().Length > 0)
            {
                orgtaskproc_code = com_choosetask.EditValue.ToString();
                GenerateFields(com_choosetask.EditValue.ToString());
            }
        }

        // et av feltene med kodefelter endret => oppdater kode
        private void com_det_EditValueChanged(object sender, EventArgs e)
        {
            // codefields stays null until a standard with a header row is built, and
            // orgtaskproc_code stays null until a standard is chosen.
            if (codefields != null && orgtaskproc_code != null)
            {
                string code = "";
                string name = "";

                foreach (int codefield in codefields)
                {
                    // Code fields whose editor is missing or whose value is null add nothing. An
                    // empty value adds "-" so the other parts keep their place; for example,
                    // values "A", "", "7" give "A-7".
                    if (ht_fields[codefield] != null && ((BaseEdit)ht_fields[codefield]).EditValue != null)
                    {
                        string thiscode = ((BaseEdit)ht_fields[codefield]).EditValue.ToString();

                        if (thiscode.Length > 0)
                        {
                            code += thiscode;
                        }
                        else
                        {
                            code += "-";
                        }

                        // Only lookup editors add to the name, using the description shown for the
                        // selected key and joining parts with " - ".
                        if (ht_fields[codefield].GetType() == typeof(cJTLookUpEdit))
                        {
                            string thisname = ((cJTLookUpEdit)ht_fields[codefield]).Properties.GetDisplayText(((BaseEdit)ht_fields[codefield]).EditValue);
                            name = (name.Length > 0) ? name + " - " + thisname : thisname;
                        }
                    }
                }

                // TrimEnd strips trailing 'x' and '-' characters from the source code; for
                // example, "PK-xx" with parts "A-7" becomes "PKA-7". This overwrites anything
                // typed into the new-code editor.
                txb_new_std.EditValue = orgtaskproc_code.TrimEnd(new char[] {'x', '-'}) + code;

                // Builds the name the same way: the trimmed source name, a space, and the joined
                // lookup descriptions.
                txb_new_std_name.EditValue = orgtaskproc_name.TrimEnd(new char[] { 'x', '-' }) + " " + name;
                
            }
        }

        // lagre
        private void btn_ok_Click(object sender, EventArgs e)
        {
            if (fromcode)
            {
                // The new code must be non-empty and differ from the source code; otherwise a
                // message is shown and the dialog stays open.
                if (txb_new_std.EditValue != null && txb_new_std.EditValue.ToString().Length > 0 &&
                    txb_new_std.EditValue.ToString() != orgtaskproc_code)
                {
                    // sett inn i tabellene
                    if (ds.Tables["std_taskproc"].Rows.Count > 0)
                    {
                        // feltene er basert på rad 1, kopier ned og sett inn i databasen
                        foreach (DataTable selectTable in ds.Tables)
                        {
                            // The source rows in ds are rewritten in place under the new code and
                            // marked Added, so the copy keeps every other column of the source
                            // rows.
                            foreach (DataRow row in selectTable.Rows)
                            {
                                // marker rad som ny
                                row.SetAdded();

                                // sette std-tekst
                                if (selectTable.TableName == "std_taskproc" && txb_new_std_name.EditValue != null && txb_new_std_name.EditValue.ToString().Length > 0)
                                {
                                    // The description is replaced only when a new name was
                                    // entered; otherwise the source description is kept.
                                    row["description_" + cStartData.LangSuffix] = txb_new_std_name.EditValue.ToString();
                                }

                                // sett ny kode
                                row["taskproc_code"] = txb_new_std.EditValue.ToString();

                                // kopierer evt. felt
                                if (selectTable.TableName == "std_taskproc_det" && ht_fields.ContainsKey(cFunctions.ObjectIdToInt(row["isyindex"])) &&
                                    ((BaseEdit)ht_fields[cFunctions.ObjectIdToInt(row["isyindex"])]).EditValue != null)
                                {
                                    // Detail rows take their default value from the editor with
                                    // the same isyindex. For lookups this is the value_text key,
                                    // not the shown description.
                                    row["def_value"] =  ((BaseEdit)ht_fields[cFunctions.ObjectIdToInt(row["isyindex"])]).EditValue.ToString();
                                }
                            }
                        }

                        // Writes the header first, then details, then value rows.
                        HelpClasses.InsertIntoTable(ds, "std_taskproc");
                        HelpClasses.InsertIntoTable(ds, "std_taskproc_det");
                        HelpClasses.InsertIntoTable(ds, "std_taskproc_det_values");
                    }

                    // Closes with OK once the code check passes, whether or not any rows were
                    // loaded.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    FDVUserMessage.cUserMessage.ShowMessage("Ny oppgavekode må settes til verdi som ikke tidligere er brukt");
                }
            }
            else               
            {
                // Node mode needs a chosen standard whose header row was loaded.
                if (txb_new_std == null || txb_new_std_name == null || com_choosetask == null || com_choosetask.EditValue == null ||
                    ds.Tables["std_taskproc"].Rows.Count == 0)
                {
                    FDVUserMessage.cUserMessage.ShowMessage("Velg en standard først");
                    return;
                }

                // kopierer til parkskjøtselsoppgave
                if (fromobjid == null)
                {
                    // Both the column list and the value list test fromobjid.Length, so an empty
                    // value drops objid from both and they stay aligned.
                    fromobjid = "";
                }

                // hent neste objectid
                string objectid = HelpClasses.NextSequenceId("OBJID_SEQ").ToString();

                // The sequence value becomes this row's objectid and also the objid of its detail
                // rows. Both jobbspes_k and js_taskproc_code get the new code, taskproc_code gets
                // the chosen source, and kommentar gets the source's stdtekst.
                string sqlstr = "insert into t29jobb_spesifikasjon (objectid, kategori, jobbspes_k," + ((fromobjid.Length > 0) ? "objid," : "") + 
                        " proland_code, ovskrift, kommentar, taskproc_code, js_taskproc_code)";
                string valstr = " values (" + objectid + ", 'PRKSKJ', '" + SqlText(txb_new_std.EditValue.ToString()) + "', " + ((fromobjid.Length > 0) ? "'" + SqlText(fromobjid) + "', " : "") +
                                 " '" + SqlText(fromproland) + "', '" + SqlText(txb_new_std_name.EditValue.ToString()) + "', '" + 
                                 SqlText(ds.Tables["std_taskproc"].Rows[0]["stdtekst"].ToString()) + "', '" + SqlText(com_choosetask.EditValue.ToString()) + "', '" + SqlText(txb_new_std.EditValue.ToString()) + "')";

                // kjør sql
                if (HelpClasses.RunInsertCommand(sqlstr + valstr) == "OK")
                {
                    // Detail rows are written only if exactly one row with the new objectid is
                    // found after the insert.
                    if (HelpClasses.GetDBInt("select count(*) from t29jobb_spesifikasjon where objectid = " + objectid) == 1)
                    {
                        // sett inn detaljer
                        if (ds.Tables["std_taskproc_det"].Rows.Count > 0)
                        {
                            foreach (DataRow rowd in ds.Tables["std_taskproc_det"].Rows)
                            {
                                string def_value = "";

                                // kopierer evt. felt
                                if (ht_fields.ContainsKey(cFunctions.ObjectIdToInt(rowd["isyindex"])) && 
                                    ((BaseEdit)ht_fields[cFunctions.ObjectIdToInt(rowd["isyindex"])]).EditValue != null)
                                {
                                    // A detail without an editor or with a null value is stored as
                                    // an empty string.
                                    def_value = ((BaseEdit)ht_fields[cFunctions.ObjectIdToInt(rowd["isyindex"])]).EditValue.ToString();
                                }

                                HelpClasses.RunInsertCommand("insert into t270jobb_det (objid, tek_nr, tekn_verdi) values (" + 
                                    objectid + ", " + rowd["isyindex"].ToString() + ", '" + SqlText(def_value) + "')");
                            }
                        }
                    }

                    // Closes with OK whenever the main insert returns "OK". If it does not, the
                    // dialog stays open and no message is shown.
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        // dobler apostrofer i tekstverdier som settes inn i sql
        private static string SqlText(string value)
        {
            // Doubles single quotes so a value fits inside a '...' SQL literal; for example, it's
            // becomes it''s. Null is returned unchanged, and concatenating it adds nothing to the
            // SQL text.
            return (value == null) ? value : value.Replace("'", "''");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // components holds only the container made in InitializeComponent. Controls added
                // to the form are disposed by base.Dispose through the form's control collection.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets only the container, scaling and title. Every other control is created in the
        /// constructor and in GenerateFields.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "NyStandardParkOppgave";
        }
    }
}
