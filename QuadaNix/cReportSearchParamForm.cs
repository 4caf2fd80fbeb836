/*
 * Shows a panel of search fields for a report or saved user query tied to a tree node, fills those
 * fields with defaults or stored values, and saves the query. The constructor stores the node's
 * "merk" SQL text and the node itself before it calls SetDetPanel. SetDetPanel uses the base panel
 * or, when that fails, builds one from {name} placeholders in that SQL; it then wires lookups,
 * prompts and pick-list editors and ends by calling SetFields. The ht_fields table, filled in
 * SetDetPanel, is the shared state the change and click handlers use to find the cascading K1..K10
 * lookups, the object group pair and the two comma-separated list editors. GetQuery reads the
 * entered criteria back, and SaveRepDef either stores them under a name the user picks or rewrites
 * the SQL text of an existing report row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using WelriLix;
using FDVLib;
using ElneRel;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    public class cReportSearchParamForm : cForm
    {
        /// <summary>
        /// Component container that Dispose releases when it is set.
        /// </summary>
        private Container components;
        private ContextMenu mnu_doc;
        /// <summary>
        /// The tree node the form was opened for; SetFields reads its SQLText to choose between
        /// configured defaults and values stored on the node.
        /// </summary>
        private cNodeType current;
        /// <summary>
        /// Detached button edit named LOV_OBJECTID; after a pick it shows the equipment name, while
        /// txb_objectid holds the id itself.
        /// </summary>
        private cJTButtonEdit btn_lov;
        /// <summary>
        /// Text control named OBJECTID that receives the id chosen through btn_lov.
        /// </summary>
        private cJTTextEdit txb_objectid;
        /// <summary>
        /// Report SQL taken from the node's "merk" column; its {name} placeholders define the
        /// fields when the base panel cannot be built.
        /// </summary>
        private string s_repsql;
        /// <summary>
        /// Placeholder names found in s_repsql, in order of appearance, leaving out bruker_omrade.
        /// </summary>
        private List<string> repfields;
        /// <summary>
        /// Maps upper-case control names (K1..K10, OBJGRP_CODE, OBJGRP_TYPE, OMRADELISTE,
        /// TILSTPARAMLISTE) to their editors so the handlers can reach sibling fields;
        /// Hashtable.Add throws if two controls share one of these names.
        /// </summary>
        Hashtable ht_fields = new Hashtable();

        public cReportSearchParamForm(DatabaseHandler conn)
        {

        }

        /// <summary>
        /// ds_query, when its first table has rows, preloads the query object; without it a new
        /// record is started for the node or for its parent.
        /// </summary>
        public cReportSearchParamForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_event, DataSet ds_query)
            : base(conn, jtnode, s_category, s_event)
        {
            try
            {
                InitializeComponent();

                // The "merk" column is optional, so s_repsql stays null when the node has no row
                // or the row has no such column.
                if (jtnode != null)
                {
                    if ((jtnode.NodeRow != null) && jtnode.NodeRow.Table.Columns.Contains("merk"))
                    {
                        s_repsql = jtnode.NodeRow["merk"].ToString();
                    }
                }

                // The node's object category becomes the form variant; a value such as
                // "LS_DET_ABC" is cut to "DET_ABC" by dropping the first three characters.
                this.FormObjectVariant = jtnode.ObjectCatType;

                if (FormObjectVariant.StartsWith("LS_DET_"))
                {
                    this.FormObjectVariant = this.FormObjectVariant.Substring(3);
                }

                // current and s_repsql must both be set before SetDetPanel runs, because it reads
                // s_repsql and its final SetFields call reads current.SQLText.
                this.current = jtnode;

                // A panel that cannot be built disposes the form, but the constructor still goes
                // on with the steps below.
                if (SetDetPanel() == false)
                {
                    this.Dispose();
                }
                if (dbval_object != null)
                {
                    // Only the first table of ds_query is checked for rows; an empty or missing
                    // query set falls through to starting a new record.
                    if ((ds_query != null) && (ds_query.Tables[0].Rows.Count > 0))
                    {
                        ((cUserQuery)dbval_object).SetDataSet(ds_query);
                    }
                    else
                    {
                        // A node code that converts to a negative number starts the record under
                        // the parent node's code instead.
                        if (cFunctions.ObjectIdToInt(jtnode.NodeCode) < 0)
                        {
                            NewRecord(jtnode.ParentNodeCode, s_category);
                        }
                        else
                        {
                            NewRecord(jtnode.NodeCode, s_category);
                        }
                    }
                }
                // An empty context menu replaces any inherited one.
                this.mnu_doc = new ContextMenu();
                this.ContextMenu = this.mnu_doc;
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                // These three exception messages are signals: a missing file also rolls back the
                // form's connection, and all three close the form without showing a message.
                if (ex.Message == "FileNotFound")
                {
                    this.formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (ex.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else
                {
                    // Any other failure, including a duplicate key added to ht_fields during
                    // SetDetPanel, goes to the general exception handler.
                    cUserMessage.ExceptionHandling(ex);
                }
            }
        }

        public override string SaveChanges()
        {
            return base.SaveChanges();
        }

        /// <summary>
        /// Clears the panel, then splits the incoming PanQuery list at the first entry whose
        /// fieldtype is "SEPERATOR". For example, [a, b, SEP, c] gives a normal list [a, b] and a
        /// special list [c]. Only the normal list is handed to the panel, and separator entries are
        /// dropped.
        /// </summary>
        public void SetQuery(ArrayList qrylist)
        {
            this.pan_detpanel.ClearControlValues();
            ArrayList normalquerylist = new ArrayList();
            ArrayList specialquerylist = new ArrayList();
            cObject.PanQuery pq;
            bool b_separator = false;

            for (int i = 0; i < qrylist.Count; i++)
            {
                pq = (cObject.PanQuery)qrylist[i];
                if (pq.fieldtype == "SEPERATOR")
                {
                    // Once set, the flag stays on, so every later entry counts as special even
                    // after more separators.
                    b_separator = true;
                }
                else
                { 
                    if(b_separator)
                    {
                        specialquerylist.Add(pq);
                    }
                    else
                    {
                        normalquerylist.Add(pq);
                    }
                }

            }
            this.pan_detpanel.SetQuery(normalquerylist, true);
        }

        /// <summary>
        /// Returns true without writing anything; named reports are stored through SaveRepDef
        /// instead.
        /// </summary>
        public override bool Save()
        {
            return true;
        }
        
        public override void NewRecord(string s_nodecode, string scat)
        {
            
            // A null or empty node code creates no object, which leaves the query object as it
            // was.
            if ((s_nodecode != null) && (s_nodecode.Length > 0))
            {
                this.dbval_object.NewObject(s_nodecode, scat, this.callingnode);
               
            }
        }

        /// <summary>
        /// Builds a label prompt for an equipment level and always ends it with a colon. With
        /// sparam "B" the prompts for category "U" and "PROOBJECT" at the same level are joined:
        /// "A" and "B" give "A/B:", "A" and "" give "A:", and two empty parts give just ":". Any
        /// other sparam uses only the prompt for s_category.
        /// </summary>
        private string GetCommonPrompt(string level, string sparam, string s_category)
        {
            string s_commonprompt = "";

            if (sparam == "B")
            {
                string s_pn_part1 = cCommonSQL.EquipLevelPrompt(formactiveconn, "U", level);
                string s_pn_part2 = cCommonSQL.EquipLevelPrompt(formactiveconn, "PROOBJECT", level);

                if (s_pn_part1.Length > 0 && s_pn_part2.Length > 0)
                {
                    s_commonprompt = s_pn_part1 + "/" + s_pn_part2;
                }
                else
                {
                    s_commonprompt = s_pn_part1 + s_pn_part2;
                }               
            }
            else
            {
                s_commonprompt = cCommonSQL.EquipLevelPrompt(formactiveconn, s_category, level);                
            }

            return s_commonprompt + ":";

        }

        /// <summary>
        /// Sets query panel
        /// </summary>
        protected override Boolean SetDetPanel()
        {
            // The ISYParentColumns setting is passed to every GetCommonPrompt call below and
            // chooses between the single and the combined prompt.
            string s_parentcolumns = cStartData.GetJTParameter("ISYParentColumns");
            s_image_id = null;
            // The base panel is tried first; the placeholder route below runs only when it reports
            // failure.
            Boolean b_ret = base.SetDetPanel();

           DataSet ds_repfields = new DataSet();

           // Reads each {name} pair in the report SQL. For "... a = {K1} and b = {DATO}" the loop
           // yields K1 and then DATO, and for each it appends the matching RAPPARAM field
           // definition, looked up by upper-cased name, into one objektledetekster table.
           if (b_ret == false && s_repsql != null && s_repsql.Length >0)
           {
               int i_startpos = 0;
               int i_endpos = 0;
               i_startpos = 0;

               // Each search for "}" starts one character after the current "{", so "{}" gives an
               // empty name and a "}" with no "{" before it is not paired.
               i_startpos = s_repsql.IndexOf("{", 0);
               i_endpos = s_repsql.IndexOf("}", i_startpos + 1);

               if (i_startpos > -1 && i_endpos > -1 && i_endpos > i_startpos)
               {
                   repfields = new List<string>();

                   while (i_startpos > -1 && i_endpos > -1)
                   {
                       if (i_startpos > -1 && i_endpos > -1)
                       {
                           string s_fname = s_repsql.Substring(i_startpos + 1, i_endpos - i_startpos - 1);

                           // bruker_omrade is never shown as a field, so it gets no definition
                           // row.
                           if(s_fname != "bruker_omrade")
                           {
                               repfields.Add(s_fname);
                               // Single quotes in the name are doubled before it goes into the SQL
                               // literal.
                               string sql = "select * from objektledetekster" + cStartData.KonfTableSuffix + " where kategori = 'RAPPARAM' and visformreport = 'S' and feltnavn = '" + s_fname.ToUpper().Replace("'", "''") + "'";
                               ActiveDatabase.DatabaseHandler.GetDataSet(ds_repfields, "objektledetekster", sql);
                          }
                       }
                       else
                       {
                           i_startpos = -1;
                       }

                       // Moves to the next "{" after the closing brace just used; the loop ends
                       // when no "{" or no following "}" is left.
                       i_startpos = s_repsql.IndexOf("{", i_endpos + 1);
                       i_endpos = s_repsql.IndexOf("}", i_startpos + 1);

                   }

                   if (repfields.Count > 0 && ds_repfields.Tables.Count > 0)
                   {
                       // Stacks the fetched field rows down the panel at 30, 60, 90 and so on, in
                       // the order the rows came back.
                       int i_ypos = 30;
                       foreach(DataRow dr in ds_repfields.Tables[0].Rows)
                       {
                           dr["ypos"] = i_ypos;
                           i_ypos +=30;
                       }
                   }
               }
           }

            // The replacement panel is built only when the lookups produced a table; with no
            // placeholders, or only bruker_omrade, b_ret stays false.
            if (b_ret == false && ds_repfields.Tables.Count > 0)
            {
                this.pan_detpanel = new cDetPanel(ActiveDatabase.DatabaseHandler);
                this.pan_detpanel.Dock = DockStyle.Fill;
                cJTGroupControl panelGroup = new cJTGroupControl();
                panelGroup.Dock = DockStyle.Fill;
                // The field definition rows become editors inside one group control that fills the
                // panel.
                this.pan_detpanel.AddFieldsForGroup(panelGroup, ref ds_repfields);
                this.pan_detpanel.Controls.Add(panelGroup);


                b_ret = true;
            }

            // All wiring below assumes a panel exists; when none was built only SetFields still
            // runs.
            if (b_ret)
            {
                this.pan_detpanel.BorderStyle = BorderStyles.NoBorder;
                this.pan_detpanel.jtdetpaneldataupdated += new EventHandler(this.pan_detpanel_jtdetpaneldataupdated);
                base.Controls.Add(this.pan_detpanel);

                //--- Find objectid as lookupedit
                if (pan_detpanel.TextControlsVal != null)
                {
                    for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                    {
                        // Names are compared in upper case; if more than one control matches, the
                        // last one wins.
                        if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "OBJECTID")
                        {
                            txb_objectid = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        }                       
                    }
                }

                

                //---- Find objectid name edit
                if (pan_detpanel.DetachedButtonEdits != null)
                {
                    for (int i = 0; i < pan_detpanel.DetachedButtonEdits.Count; i++)
                    {
                        if (((Control)pan_detpanel.DetachedButtonEdits[i]).Name.ToUpper() == "LOV_OBJECTID")
                        {
                            btn_lov = (cJTButtonEdit)pan_detpanel.DetachedButtonEdits[i];
                            // The LOV button gets txb_lov_Click, which copies the picked id into
                            // txb_objectid and then shows the equipment name instead.
                            btn_lov.Click += txb_lov_Click;
                            btn_lov.Properties.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
                            btn_lov.Properties.Buttons[0].Image = cFDVImageRes.GetJTImage("LOV");
                        }
                    }
                }


                // Registers the cascading level lookups and the object group pair so
                // cReportSearchParamForm_jtcombochanged can reload the dependent lookup when one
                // of them changes.
                for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                {
                    string s_namecheck = ((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper();
                    if (s_namecheck == "OBJGRP_CODE" || s_namecheck == "OBJGRP_TYPE" || s_namecheck == "K1" ||
                        s_namecheck == "K2" || s_namecheck == "K3" || s_namecheck == "K4" || s_namecheck == "K5" ||
                        s_namecheck == "K6" || s_namecheck == "K7" || s_namecheck == "K8" || s_namecheck == "K9" || s_namecheck == "K10")
                    {
                        this.ht_fields.Add(s_namecheck, pan_detpanel.LookupEdits[i]);
                        ((cJTLookUpEdit)pan_detpanel.LookupEdits[i]).jtcombochanged += new EventHandler(cReportSearchParamForm_jtcombochanged);
                    }
                }

                // Area-level labels below are placed relative to this level. With AreaLevel 2,
                // LABEL_OMR uses level 2, LABEL_GRP 3, LABEL_ENH 4, LABEL_KOMP 5, LABEL_DELKOMP 6
                // and LABEL_DEL 7.
                int i_currentarealevel = cStartData.AreaLevel;
               

                for (int i = 0; i < pan_detpanel.Labels.Count; i++)
                {
                    string s_namecheck = ((Control)pan_detpanel.Labels[i]).Name.ToUpper();
                    // The K labels take their level from the text after "LABEL_K", which is seven
                    // characters long, so "LABEL_K10" gives level "10".
                    if (s_namecheck == "LABEL_K1" || s_namecheck == "LABEL_K2" || s_namecheck == "LABEL_K3" ||
                        s_namecheck == "LABEL_K4" || s_namecheck == "LABEL_K5" || s_namecheck == "LABEL_K6" ||
                        s_namecheck == "LABEL_K7" || s_namecheck == "LABEL_K8" || s_namecheck == "LABEL_K9" ||
                        s_namecheck == "LABEL_K10")
                    {
                        ((cJTLabel)pan_detpanel.Labels[i]).Text = GetCommonPrompt(s_namecheck.Substring(7), s_parentcolumns, "U");
                    }
                    else if (s_namecheck == "LABEL_DEL")
                    {
                        ((cJTLabel)pan_detpanel.Labels[i]).Text = GetCommonPrompt((5 + i_currentarealevel).ToString(), s_parentcolumns, "U");
                    }
                    else if (s_namecheck == "LABEL_DELKOMP")
                    {
                        ((cJTLabel)pan_detpanel.Labels[i]).Text = GetCommonPrompt((4 + i_currentarealevel).ToString(), s_parentcolumns, "U");
                    }
                    else if (s_namecheck == "LABEL_KOMP")
                    {
                        ((cJTLabel)pan_detpanel.Labels[i]).Text = GetCommonPrompt((3 + i_currentarealevel).ToString(), s_parentcolumns, "U");
                    }
                    else if (s_namecheck == "LABEL_ENH")
                    {
                        ((cJTLabel)pan_detpanel.Labels[i]).Text = GetCommonPrompt((2 + i_currentarealevel).ToString(), s_parentcolumns, "U");
                    }
                    else if (s_namecheck == "LABEL_GRP")
                    {
                        ((cJTLabel)pan_detpanel.Labels[i]).Text = GetCommonPrompt((1 + i_currentarealevel).ToString(), s_parentcolumns, "U");
                    }
                    else if (s_namecheck == "LABEL_OMR")
                    {
                        ((cJTLabel)pan_detpanel.Labels[i]).Text = GetCommonPrompt(i_currentarealevel.ToString(), s_parentcolumns, "U");
                    }
                    else if (s_namecheck == "LABEL_OMRADELISTE")
                    {
                        // The list label swaps each colon for "r:" when the prompt ends in "e:"
                        // and for "er:" otherwise, so "Xe:" becomes "Xer:" and "Xy:" becomes
                        // "Xyer:".
                        string s_omradeprompt = GetCommonPrompt(i_currentarealevel.ToString(), s_parentcolumns, "U");
                        s_omradeprompt = s_omradeprompt.Replace(":", s_omradeprompt.EndsWith("e:") ? "r:" : "er:");
                        ((cJTLabel)pan_detpanel.Labels[i]).Text = s_omradeprompt;
                    }

                    else if (s_namecheck == "LABEL_OMR_FRA")
                    {
                        string s_omradeprompt = GetCommonPrompt(i_currentarealevel.ToString(), s_parentcolumns, "U");
                        // Every colon in the prompt is replaced, so "P:" becomes "P fra:".
                        s_omradeprompt = s_omradeprompt.Replace(":", " fra:");
                        ((cJTLabel)pan_detpanel.Labels[i]).Text = s_omradeprompt;
                    }
                    else if (s_namecheck == "LABEL_OMR_TIL")
                    {
                        string s_omradeprompt = GetCommonPrompt(i_currentarealevel.ToString(), s_parentcolumns, "U");
                        s_omradeprompt = s_omradeprompt.Replace(":", " til:");
                        ((cJTLabel)pan_detpanel.Labels[i]).Text = s_omradeprompt;
                    }
                    else if (s_namecheck.StartsWith("LABEL_UPARAM"))
                    {
                        // The level is the last character of the label name, so "LABEL_UPARAM3"
                        // gives 3; a non-digit ending leaves the default of 1.
                        int i_level = 1;
                        try
                        {
                            i_level = Convert.ToInt32(s_namecheck.Substring(s_namecheck.Length - 1, 1));
                        }
                        catch
                        { }
                        string s_uparamprompt = GetCommonPrompt(i_level.ToString(), s_parentcolumns, "U");
                        ((cJTLabel)pan_detpanel.Labels[i]).Text = s_uparamprompt;
                    }
                }


                for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {
                    string s_namecheck = ((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper();
                    // The two list editors lose the panel's default button handler and get their
                    // own pick-list dialogs instead; the value they hold is a comma-separated list
                    // of codes or descriptions.
                    if (s_namecheck == "OMRADELISTE")
                    {
                        this.ht_fields.Add(s_namecheck, pan_detpanel.ButtonEdits[i]);
                        cJTCodeTextEdit jt = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                        pan_detpanel.RemoveButtonClickHandler_txb_detfield(jt);
                        jt.jtbuttoneditclick += new EventHandler(cReportSearchParamForm_jtbuttoneditclick);
                    }
                    else if (s_namecheck == "TILSTPARAMLISTE")
                    {
                        this.ht_fields.Add(s_namecheck, pan_detpanel.ButtonEdits[i]);
                        cJTCodeTextEdit jt = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                        pan_detpanel.RemoveButtonClickHandler_txb_detfield(jt);
                        jt.jtbuttoneditclick += new EventHandler(cReportSearchParamForm2_jtbuttoneditclick);
                    }
                }
               

            }

            // Runs even when no panel was built; SetFields swallows any exception, so in that case
            // no field gets a value.
            SetFields();

            return b_ret;
        }

        /// <summary>
        /// Builds a filter on the values already chosen in lookups K1 up to K(i_level-1). For
        /// i_level 3 with K1 = "A" and K2 empty, it returns " and k1 = 'A'". Levels missing from
        /// ht_fields or left empty are skipped, and i_level 1 or lower returns "".
        /// </summary>
        private string GetParentCodes(int i_level)
        {
            string s_ret = "";
            if (i_level > 1)
            {
                for (int i = 1; i < i_level; i++)
                {
                    if (this.ht_fields.ContainsKey("K" + i.ToString()) &&
                        ((cJTLookUpEdit)ht_fields["K" + i.ToString()]).EditValue != null)
                    {
                        // Single quotes in the chosen value are doubled so the value stays inside
                        // its SQL literal.
                        string s_val = ((cJTLookUpEdit)ht_fields["K" + i.ToString()]).EditValue.ToString().Replace("'", "''");
                        if (s_val.Length > 0)
                        {
                            if (s_ret.Length > 0)
                            {
                                s_ret = s_ret + " and k" + i.ToString() + " = '" + s_val + "'";
                            }
                            else
                            {
                                s_ret = "k" + i.ToString() + " = '" + s_val + "'";
                            }
                        }
                    }
                }
            }

            if (s_ret.Length > 0)
            {
                // The leading " and " lets the result be appended straight after another
                // condition.
                s_ret = " and " + s_ret;
            }

            return s_ret;
        }


        /// <summary>
        /// Opens a two-sided pick list for OMRADELISTE. The source side holds all level codes,
        /// filtered by the parent lookups; the target side holds the codes already in the editor.
        /// On OK, the first column of the chosen rows is written back as a comma-separated string.
        /// </summary>
        private void cReportSearchParamForm_jtbuttoneditclick(object sender, EventArgs e)
        {
            string s_ret = "OK";
            try
            {
                if (this.ht_fields.ContainsKey("OMRADELISTE"))
                {
                    cJTCodeTextEdit bed = (cJTCodeTextEdit)ht_fields["OMRADELISTE"];

                    cJTPickList jtp = new cJTPickList();

                    //--- Fetch selected values from sql
                    string s_nivaa = "1";
                    // The level depends on the code plan: EBL uses NoOfEquipLevels minus 5 (8
                    // levels give 3), EBA uses 1, TFM uses 3 and any other plan uses 1.
                    if (cStartData.CodePlanName == "EBL")
                    {
                        s_nivaa = (cStartData.NoOfEquipLevels - 5).ToString();
                    }
                    else if (cStartData.CodePlanName == "EBA")
                    {
                        s_nivaa = "1";
                    }
                    else if (cStartData.CodePlanName == "TFM")
                    {
                        s_nivaa = "3";
                    }

                    int i_level = Convert.ToInt32(s_nivaa);

                    string s_parentsql = GetParentCodes(i_level);

                    //---- Select those not selected earlier
                    string s_sql = "select k" + s_nivaa + ", k" + s_nivaa + " || ' - ' || navn as navn from utstyr where (valid_objects) and nivaa = " + s_nivaa + " and kategori = 'U' " + s_parentsql + " order by k" + s_nivaa;

                    // The statement, including its "(valid_objects)" token, passes through
                    // ReplaceSQLText before it is run.
                    s_sql = cJTGetDataLists.ReplaceSQLText(this.formactiveconn, s_sql, "", "", "", null);
                    DataTable srctbl = new DataTable();
                    s_ret = this.formactiveconn.GetDataTable(srctbl, s_sql);
                    // GetDataTable reports failure by returning something other than "OK"; that
                    // text becomes a DatabaseException, and the catch below shows it.
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }
                    //----  Fetch selected values from input
                    string s_andwhere = " and 1=2 ";
                    if (bed.EditValue != null && bed.EditValue.ToString().Length > 0)
                    {
                        // Quotes are doubled first and then each comma becomes "','", so "A,B"
                        // gives " and k3 in ('A','B') " at level 3.
                        s_andwhere = " and k" + s_nivaa + " in ('" + bed.EditValue.ToString().Replace("'", "''").Replace(",", "','") + "') ";
                    }
                    s_sql = "select k" + s_nivaa + ", k" + s_nivaa + " || ' - ' || navn as navn from utstyr where (valid_objects) and nivaa = " + s_nivaa + " and kategori = 'U' " + s_parentsql + " " + s_andwhere + " order by k" + s_nivaa;


                    s_sql = cJTGetDataLists.ReplaceSQLText(this.formactiveconn, s_sql, "", "", "", null);

                    DataTable desttbl = new DataTable();
                    s_ret = this.formactiveconn.GetDataTable(desttbl, s_sql);
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }

                    jtp.SetSourceData(srctbl, "navn", "k" + s_nivaa);
                    jtp.SetDestinationData(desttbl, "navn", "k" + s_nivaa);

                    if (jtp.ShowDialog() == DialogResult.OK)
                    {

                        string s_chosen = "";

                        // No chosen rows gives an empty string, which clears the editor.
                        if (jtp.ChosenData.Rows.Count > 0)
                        {
                            foreach (DataRow r in jtp.ChosenData.Rows)
                            {
                                if (s_chosen.Length == 0)
                                {
                                    s_chosen = r[0].ToString();
                                }
                                else
                                {
                                    s_chosen = s_chosen + "," + r[0].ToString();
                                }
                            }
                        }



                        bed.EditValue = s_chosen;

                    }
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }


        /// <summary>
        /// Same pick-list flow as for OMRADELISTE, over condition parameters: each row shows the
        /// description in the current language and has the code "P" followed by the parameter
        /// number. Only parameters numbered -2 or higher are listed, and a null kategori counts as
        /// 'TILST'.
        /// </summary>
        private void cReportSearchParamForm2_jtbuttoneditclick(object sender, EventArgs e)
        {
            string s_ret = "OK";
            try
            {
                if (this.ht_fields.ContainsKey("TILSTPARAMLISTE"))
                {
                    cJTCodeTextEdit bed = (cJTCodeTextEdit)ht_fields["TILSTPARAMLISTE"];

                    cJTPickList jtp = new cJTPickList();


                    //---- Select those not selected earlier
                    string s_sql = "select p.beskrivelse_" + cStartData.LangSuffix + " Navn, 'P' || " + isyDBC.isyNumberToString("p.paramnr") + " Kode from t159tilstandsparam p where p.paramnr >= -2 and " + isyDBC.isyNvl("p.kategori", "'TILST'") + " = 'TILST' order by 1";

                    s_sql = cJTGetDataLists.ReplaceSQLText(this.formactiveconn, s_sql, "", "", "", null);
                    DataTable srctbl = new DataTable();
                    s_ret = this.formactiveconn.GetDataTable(srctbl, s_sql);
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }
                    //----  Fetch selected values from input
                    string s_andwhere = " and 1=2 ";
                    if (bed.EditValue != null && bed.EditValue.ToString().Length > 0)
                    {
                        // Values already in the editor are matched against the description column,
                        // not against the "P" codes.
                        s_andwhere = " and p.beskrivelse_" + cStartData.LangSuffix + " in ('" + bed.EditValue.ToString().Replace("'", "''").Replace(",", "','") + "') ";
                    }
                    s_sql = "select p.beskrivelse_" + cStartData.LangSuffix + " Navn, 'P' || " + isyDBC.isyNumberToString("p.paramnr") + " Kode from t159tilstandsparam p where p.paramnr >= -2 and " + isyDBC.isyNvl("p.kategori", "'TILST'") + " = 'TILST' " + s_andwhere + " order by 1";
                    s_sql = cJTGetDataLists.ReplaceSQLText(this.formactiveconn, s_sql, "", "", "", null);

                    DataTable desttbl = new DataTable();
                    s_ret = this.formactiveconn.GetDataTable(desttbl, s_sql);
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }

                    jtp.SetSourceData(srctbl, "navn", "Kode");
                    jtp.SetDestinationData(desttbl, "navn", "Kode");

                    if (jtp.ShowDialog() == DialogResult.OK)
                    {

                        string s_chosen = "";

                        if (jtp.ChosenData.Rows.Count > 0)
                        {
                            foreach (DataRow r in jtp.ChosenData.Rows)
                            {
                                if (s_chosen.Length == 0)
                                {
                                    s_chosen = r[0].ToString();
                                }
                                else
                                {
                                    s_chosen = s_chosen + "," + r[0].ToString();
                                }
                            }
                        }
                        // On OK the editor receives the first column of each chosen row, joined by
                        // commas.
                        bed.EditValue = s_chosen;
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Reloads the lookup that depends on the one that changed. A K level change refreshes only
        /// the next level, filtered by all levels above it; an OBJGRP_CODE change clears
        /// OBJGRP_TYPE and refills it for that code, or with every type when the code is empty.
        /// </summary>
        private void cReportSearchParamForm_jtcombochanged(object sender, EventArgs e)
        {
            string s_name = ((Control)(BaseEdit)sender).Name;
            int i_level = 0;
            if (s_name == "K1" || s_name == "K2" || s_name == "K3" || s_name == "K4" || s_name == "K5" || s_name == "K6" ||
                s_name == "K7" || s_name == "K8" || s_name == "K9" || s_name == "K10")
            {
                // "K3" gives 4, so K4 is refilled; K10 points at K11, which is never registered,
                // so nothing happens for it.
                i_level = Convert.ToInt32(s_name.Substring(1)) + 1;
                if (this.ht_fields.ContainsKey("K" + i_level.ToString()))
                {
                    string s_extrawhere = "";
                    string s_nivaalevel;
                    string s_sql;
                    if (i_level > 0)
                    {
                        // Collects every non-empty level above the one being refilled, including
                        // the one that just changed. A change of K2 to "B" with K1 = "A" adds "
                        // and k1 = 'A' and k2 = 'B' ".
                        for (int i = 1; i < i_level; i++)
                        {
                            if (this.ht_fields.ContainsKey("K" + i.ToString()))
                            {
                                object o = ((cJTLookUpEdit)this.ht_fields["K" + i.ToString()]).EditValue;
                                if (o != null && o.ToString().Length > 0)
                                {
                                    s_extrawhere = s_extrawhere + " and k" + i.ToString() + " = '" + o.ToString().Replace("'", "''") + "' ";
                                }
                            }
                        }
                    }

                    // Level 2 is restricted by the valid_level2 condition, and deeper levels have
                    // no level-specific condition.
                    s_nivaalevel = "1=1";
                    if (i_level == 1)
                    {
                        s_nivaalevel = "valid_level1";
                    }
                    else if (i_level == 2)
                    {
                        s_nivaalevel = "valid_level2";
                    }

                    // Rows are restricted to kategori 'U' and ordered by code; each row shows its
                    // code followed by " - " and the name.
                    s_sql = "select k" + i_level.ToString() + ", k" + i_level.ToString() + " || ' - ' || navn from utstyr where " + s_nivaalevel + " and kategori = 'U' and nivaa = " + i_level + s_extrawhere + " order by 1";
                    ((cJTLookUpEdit)this.ht_fields["K" + i_level.ToString()]).UpdateDataFromSQL(s_sql);

                }
            }
            else if (s_name == "OBJGRP_CODE" && this.ht_fields.ContainsKey("OBJGRP_TYPE"))
            {
                //--- Ovrige kategorier
                ((cJTLookUpEdit)this.ht_fields["OBJGRP_TYPE"]).EditValue = null;
                // The code is quoted with quotes doubled; a null code removes the filter and lists
                // every object group type.
                string s_code = "";
                if (((BaseEdit)sender).EditValue != null)
                {
                    string s_uresobjgrp = ((BaseEdit)sender).EditValue.ToString();
                    s_code = "select objgrp_type, description_lang from objgrptype where objgrp_code = '" + s_uresobjgrp.Replace("'", "''") + "' order by 2";
                }
                else
                {
                    s_code = "select objgrp_type, description_lang from objgrptype order by 2";
                }
                ((cJTLookUpEdit)this.ht_fields["OBJGRP_TYPE"]).UpdateDataFromSQL(s_code);
            }
        }

        /// <summary>
        /// Runs the list-of-values picker on the LOV button and compares the value before and
        /// after. Only a change, and only when an OBJECTID text control exists, copies the picked
        /// value into txb_objectid and then swaps the button's text for the equipment name of that
        /// id.
        /// </summary>
        private void txb_lov_Click(object sender, EventArgs e)
        {
            string s_oldvalue = "";
            string s_newvalue = "";
            if (btn_lov.EditValue != null)
            {
                s_oldvalue = btn_lov.EditValue.ToString();
            }
            cForm.UseLOV(formactiveconn, new DataSet(), "", (Control)sender, "");
            if (btn_lov.EditValue != null)
            {
                s_newvalue = btn_lov.EditValue.ToString();
            }
            if (s_newvalue != s_oldvalue && this.txb_objectid != null)
            {
                this.txb_objectid.EditValue = btn_lov.EditValue;
                if (txb_objectid.EditValue != null)
                {
                    // From here on the button shows a name, so the next comparison is made against
                    // that name rather than the id.
                    btn_lov.EditValue = cFunctions.EquipmentName(formactiveconn, txb_objectid.EditValue.ToString(), false);
                }
            }
        }

        /// <summary>
        /// Gives the panel's controls their starting values. When the node has no SQLText, each
        /// tagged control gets its configured default. Otherwise the stored PanQuery entries from
        /// the node are matched to controls by field name. Any exception ends the whole pass
        /// silently, leaving the remaining controls untouched.
        /// </summary>
        private void SetFields()
        {
            try
            {
                if (this.current.SQLText == null)
                {
                    int i;
                    if (this.pan_detpanel.TextControlsVal != null)
                    {
                        for (i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++)
                        {
                            if (((Control)this.pan_detpanel.TextControlsVal[i]).Tag != null)
                            {
                                cControl schema = (cControl)((Control)this.pan_detpanel.TextControlsVal[i]).Tag;
                                if (schema.DefaultValue.Length > 0)
                                {
                                    // YEARNOW-2 and YEARNOW give the current year minus two or the
                                    // current year as text, so 2 years back from year Y shows Y-2.
                                    if (schema.DefaultValue == "YEARNOW-2")
                                    {
                                        ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).EditValue = (DateTime.Now.Year-2).ToString();
                                    }
                                    else if (schema.DefaultValue == "YEARNOW")
                                    {
                                        ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).EditValue = DateTime.Now.Year.ToString();
                                    }
                                    else if (schema.DefaultValue == "WEEKNOW-2")
                                    {
                                        int i_weeknumber = 0;
                                        try
                                        {
                                            // The week number uses the configured week rule and
                                            // first weekday; if that call fails the week stays 0.
                                            i_weeknumber = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(DateTime.Now, cStartData.CalendarWeekRule, cStartData.DayOfWeek);
                                        }
                                        catch
                                        { }
                                        ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).EditValue = (i_weeknumber-2).ToString("00");
                                    }
                                    else if (schema.DefaultValue == "WEEKNOW")
                                    {
                                        int i_weeknumber = 0;
                                        try
                                        {
                                            i_weeknumber = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(DateTime.Now, cStartData.CalendarWeekRule, cStartData.DayOfWeek);
                                        }
                                        catch
                                        { }
                                        ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).EditValue = i_weeknumber.ToString("00");
                                    }
                                    else
                                    {
                                        ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).EditValue = schema.DefaultValue;
                                    }
                                }
                            }
                        }
                    }
                    if (this.pan_detpanel.CheckEdits != null)
                    {
                        for (i = 0; i < this.pan_detpanel.CheckEdits.Count; i++)
                        {
                            if (((Control)this.pan_detpanel.CheckEdits[i]).Tag != null)
                            {
                                // Only a default of "J" checks the box; any other default,
                                // including empty, unchecks it.
                                if (((cControl)((Control)this.pan_detpanel.CheckEdits[i]).Tag).DefaultValue == "J")
                                {
                                    ((cJTCheckEdit)this.pan_detpanel.CheckEdits[i]).Checked = true;
                                }
                                else
                                {
                                    ((cJTCheckEdit)this.pan_detpanel.CheckEdits[i]).Checked = false;
                                }
                            }
                        }
                    }
                    if (this.pan_detpanel.DateEdits != null)
                    {
                        for (i = 0; i < this.pan_detpanel.DateEdits.Count; i++)
                        {
                            if (((Control)this.pan_detpanel.DateEdits[i]).Tag != null)
                            {
                                cControl schema = (cControl)((Control)this.pan_detpanel.DateEdits[i]).Tag;
                                try
                                {
                                    if (schema.DefaultValue.Length > 0)
                                    {
                                        // TODAY keeps the current time of day, and FIRSTOFYEAR
                                        // steps back DayOfYear - 1 days, so day 45 goes back 44
                                        // days to January 1 at the current time.
                                        if (schema.DefaultValue == "TODAY")
                                        {
                                            ((cJTDateEdit)this.pan_detpanel.DateEdits[i]).DateTime = DateTime.Now;
                                        }
                                        else if (schema.DefaultValue == "FIRSTOFYEAR")
                                        {
                                            ((cJTDateEdit)this.pan_detpanel.DateEdits[i]).DateTime = DateTime.Now.AddDays((double)(-DateTime.Now.DayOfYear + 1));
                                        }
                                        else
                                        {
                                            ((cJTDateEdit)this.pan_detpanel.DateEdits[i]).EditValue = Convert.ToDateTime(schema.DefaultValue);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                else
                {
                    ArrayList queryal = new ArrayList();
                    ArrayList specialqueryal = new ArrayList();
                    // Reads the stored criteria from the node into queryal; the special list is
                    // filled but not read here.
                    cElneRel.GetParamDetailsFromNode(this.current, ref queryal, ref specialqueryal);
                    if (this.pan_detpanel.TextControlsVal != null)
                    {
                        for (int i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++)
                        {
                            if (((Control)this.pan_detpanel.TextControlsVal[i]).Tag != null)
                            {
                                cControl schema = (cControl)((Control)this.pan_detpanel.TextControlsVal[i]).Tag;
                                for (int j = 0; j < queryal.Count; j++)
                                {
                                    cObject.PanQuery pq = (cObject.PanQuery)queryal[j];
                                    // When several entries match a field name, the last matching
                                    // entry's value is the one that stays.
                                    if (pq.fieldname == schema.FieldName)
                                    {
                                        ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).EditValue = pq.fieldvalue;
                                        // For the resource object id field, the LOV button also
                                        // gets the equipment name, so the id and its name show
                                        // together.
                                        if (schema.FieldName.ToUpper() == "T135RESSURSER.OBJECTID" && this.btn_lov != null)
                                        {
                                            this.btn_lov.EditValue = cFunctions.EquipmentName(this.formactiveconn, pq.fieldvalue, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (this.pan_detpanel.CheckEdits != null)
                    {
                        for (int i = 0; i < this.pan_detpanel.CheckEdits.Count; i++)
                        {
                            if (((Control)this.pan_detpanel.CheckEdits[i]).Tag != null)
                            {
                                cControl schema = (cControl)((Control)this.pan_detpanel.CheckEdits[i]).Tag;
                                for (int j = 0; j < queryal.Count; j++)
                                {
                                    cObject.PanQuery pq = (cObject.PanQuery)queryal[j];
                                    if (pq.fieldname == schema.FieldName)
                                    {
                                        // The stored value "J" checks the box, and any other value
                                        // unchecks it.
                                        if (pq.fieldvalue == "J")
                                        {
                                            ((cJTCheckEdit)this.pan_detpanel.CheckEdits[i]).Checked = true;
                                        }
                                        else
                                        {
                                            ((cJTCheckEdit)this.pan_detpanel.CheckEdits[i]).Checked = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (this.pan_detpanel.DateEdits != null)
                    {
                        for (int i = 0; i < this.pan_detpanel.DateEdits.Count; i++)
                        {
                            if (((Control)this.pan_detpanel.DateEdits[i]).Tag != null)
                            {
                                cControl schema = (cControl)((Control)this.pan_detpanel.DateEdits[i]).Tag;
                                bool b_fieldexists = false;
                                for (int j = 0; j < queryal.Count; j++)
                                {
                                    cObject.PanQuery pq = (cObject.PanQuery)queryal[j];
                                    if (pq.fieldname == schema.FieldName)
                                    {
                                        // An empty stored value clears the date; a value that will
                                        // not parse throws to the outer catch and ends the pass
                                        // for all later controls.
                                        if (pq.fieldvalue.Length > 0)
                                        {
                                            ((cJTDateEdit)this.pan_detpanel.DateEdits[i]).EditValue = Convert.ToDateTime(pq.fieldvalue);
                                        }
                                        else
                                        {
                                            ((cJTDateEdit)this.pan_detpanel.DateEdits[i]).EditValue = null;
                                        }
                                        b_fieldexists = true;
                                    }
                                }
                                // Date fields with no stored entry are cleared, whereas text,
                                // check and lookup fields with no entry keep their current values.
                                if (!b_fieldexists)
                                {
                                    ((cJTDateEdit)this.pan_detpanel.DateEdits[i]).EditValue = null;
                                }
                            }
                        }
                    }
                    if (this.pan_detpanel.LookupEdits != null)
                    {
                        for (int i = 0; i < this.pan_detpanel.LookupEdits.Count; i++)
                        {
                            if (((Control)this.pan_detpanel.LookupEdits[i]).Tag != null)
                            {
                                cControl schema = (cControl)((Control)this.pan_detpanel.LookupEdits[i]).Tag;
                                for (int j = 0; j < queryal.Count; j++)
                                {
                                    cObject.PanQuery pq = (cObject.PanQuery)queryal[j];
                                    if (pq.fieldname == schema.FieldName)
                                    {
                                        ((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]).EditValue = pq.fieldvalue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed when it exists and disposal was requested explicitly.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            // 
            // cSearchForm
            // 
            this.Name = "cSearchForm";

        }

        private void btn_save_Click(object sender, EventArgs e)
        {
            // Save on this form always returns true, and the hosting parent control is disposed
            // whether or not anything was written.
            Save();
            this.Parent.Dispose();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.Parent.Dispose();
        }

        #region ": Query/Search :"

        /// <summary>
        /// Returns the criteria the panel builds from its controls, or null when there is no panel
        /// or the build throws; failures are reported to the user rather than passed on.
        /// </summary>
        internal ArrayList GetQuery()
        {
            ArrayList al = null;
            string s_ret = "OK";
            try
            {
                if (this.pan_detpanel != null)
                {
                    al = this.pan_detpanel.BuildQuery();
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return al;
        }

        /// <summary>
        /// Stores the query list and returns true only when a new or renamed query was saved
        /// through base.Save. An empty list, a cancelled name prompt or any exception returns
        /// false. With editreport set, the row with that index gets the query's SQL text, newsql
        /// receives it, and the return value stays false.
        /// </summary>
        internal bool SaveRepDef(ArrayList al_query, string editreport, ref string newsql)
        {
            bool b_ret = false;

            try
            {
                if (al_query.Count > 0)
                {
                    ((cUserQuery)dbval_object).QryList = al_query;
                    bool b_getnewname = true;
                    string s_name = ((cUserQuery)dbval_object).QueryName;

                    if (s_name == null)
                    {
                        s_name = "";
                    }
                    string s_newname = "";
                    bool b_ok = false;
                    if (editreport == null)
                    {
                        // Prompts until it gets an acceptable name. An empty entry asks again, a
                        // name for which CheckName returns "Exists" shows a message and asks
                        // again, and keeping the current name or giving an unused one is accepted.
                        // Cancel stops the loop and nothing is saved.
                        while (b_getnewname)
                        {
                            cJTInputBox jtib = new cJTInputBox(cJTApplicationText.GetUserMessage("SAVEREPORTNAME"), s_name);
                            if (jtib.ShowDialog() == DialogResult.OK)
                            {
                                s_newname = jtib.InputValue;
                                if (s_newname.Length > 0)
                                {
                                    if (s_newname != s_name)
                                    {
                                        if (((cUserQuery)dbval_object).CheckName(s_newname) == "Exists")
                                        {
                                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEDREPORTEXISTS"));
                                            b_getnewname = true;
                                        }
                                        else
                                        {
                                            b_getnewname = false;
                                            b_ok = true;
                                        }
                                    }
                                    else
                                    {
                                        b_getnewname = false;
                                        b_ok = true;
                                    }
                                }
                                else
                                {
                                    b_getnewname = true;
                                    b_ok = false;
                                }

                            }
                            else
                            {
                                b_getnewname = false;
                                b_ok = false;
                            }
                            // Each prompt is disposed before the next round.
                            jtib.Dispose();
                            jtib = null;
                        }

                        if (b_ok)
                        {
                            if (s_newname != s_name)
                            {
                                ((cUserQuery)dbval_object).QueryName = s_newname;
                            }
                            // A transaction is opened right before base.Save writes the named
                            // query.
                            this.formactiveconn.BeginTransaction();
                            b_ret = base.Save();
                        }
                        else
                        {
                            b_ret = false;
                        }
                    }
                    else
                    {
                        int i_rows = -1;
                        string s_sql = ((cUserQuery)dbval_object).SQLText;
                        long l_indeks;
                        // The report index must be a plain integer; anything else throws, and the
                        // catch below turns it into a false result.
                        if (!long.TryParse(editreport, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out l_indeks))
                        {
                            throw new FormatException("Invalid report index.");
                        }
                        // The SQL text is embedded with its quotes doubled, and a null text is
                        // written as an empty string.
                        string statement = "update brukersporringer set sql_tekst = '" + (s_sql ?? "").Replace("'", "''") + "' where indeks = " + l_indeks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        this.formactiveconn.NewUpdateCommand(statement);
                        this.formactiveconn.ExecuteUpdateSQL(ref i_rows);
                        // This path commits right after the update, so the change is kept even
                        // though the method returns false.
                        formactiveconn.Commit();
                        // The caller gets the new SQL text through newsql.
                        newsql = s_sql;
                    }
                }
            }
            catch (Exception)
            {
                b_ret = false;
            }

            return b_ret;
        }

        #endregion
    }

}
